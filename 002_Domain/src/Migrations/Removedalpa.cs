/*
 * Drops the DataSets.Alpa column; Down adds it back as a non-nullable integer, without its earlier
 * values.
 */
namespace Domain.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Removedalpa : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.DataSets", "Alpa");
        }
        
        public override void Down()
        {
            AddColumn("dbo.DataSets", "Alpa", c => c.Int(nullable: false));
        }
    }
}

/*
 * Adds a non-nullable double column Alpa to the DataSets table on upgrade and drops it on
 * downgrade.
 */
namespace Domain.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Addedalpa : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.DataSets", "Alpa", c => c.Double(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.DataSets", "Alpa");
        }
    }
}

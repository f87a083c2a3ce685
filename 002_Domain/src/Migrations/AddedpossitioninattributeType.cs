/*
 * Adds a non-nullable integer Possition column to the AttributeTypes table, and Down drops it
 * again.
 */
namespace Domain.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddedpossitioninattributeType : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AttributeTypes", "Possition", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.AttributeTypes", "Possition");
        }
    }
}

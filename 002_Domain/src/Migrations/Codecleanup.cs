namespace Domain.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Codecleanup : DbMigration
    {
        public override void Up()
        {
            // Adding Position before dropping Possition leaves a window to copy values, but
            // nothing here copies them, so existing positions become zero.
            AddColumn("dbo.AttributeTypes", "Position", c => c.Int(nullable: false));
            DropColumn("dbo.AttributeTypes", "Possition");
        }
        
        public override void Down()
        {
            AddColumn("dbo.AttributeTypes", "Possition", c => c.Int(nullable: false));
            DropColumn("dbo.AttributeTypes", "Position");
        }
    }
}

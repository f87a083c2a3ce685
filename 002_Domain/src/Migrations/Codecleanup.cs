namespace Domain.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Codecleanup : DbMigration
    {
        public override void Up()
        {
            // Position is added before Possition is dropped, so the stored positions are copied
            // across in between.
            AddColumn("dbo.AttributeTypes", "Position", c => c.Int(nullable: false));
            Sql("UPDATE dbo.AttributeTypes SET Position = Possition");
            DropColumn("dbo.AttributeTypes", "Possition");
        }
        
        public override void Down()
        {
            AddColumn("dbo.AttributeTypes", "Possition", c => c.Int(nullable: false));
            Sql("UPDATE dbo.AttributeTypes SET Possition = Position");
            DropColumn("dbo.AttributeTypes", "Position");
        }
    }
}

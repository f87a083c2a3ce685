/*
 * Gives AttributeTypes a nullable, indexed AttributeType_Id column that refers back to
 * AttributeTypes.Id, and adds a non-nullable integer AlgorithmType column to DataSets.
 */
namespace Domain.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddedrelatedAttributesandalgorithmType : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AttributeTypes", "AttributeType_Id", c => c.Int());
            AddColumn("dbo.DataSets", "AlgorithmType", c => c.Int(nullable: false));
            CreateIndex("dbo.AttributeTypes", "AttributeType_Id");
            AddForeignKey("dbo.AttributeTypes", "AttributeType_Id", "dbo.AttributeTypes", "Id");
        }
        
        public override void Down()
        {
            // The foreign key goes before its index and column, because the column can't be
            // dropped while a constraint still uses it.
            DropForeignKey("dbo.AttributeTypes", "AttributeType_Id", "dbo.AttributeTypes");
            DropIndex("dbo.AttributeTypes", new[] { "AttributeType_Id" });
            DropColumn("dbo.DataSets", "AlgorithmType");
            DropColumn("dbo.AttributeTypes", "AttributeType_Id");
        }
    }
}

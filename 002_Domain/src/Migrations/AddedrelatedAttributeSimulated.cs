/*
 * Creates the table for simulated related attributes on upgrade and drops it on rollback.
 */
namespace Domain.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedrelatedAttributeSimulated : DbMigration
    {
        public override void Up()
        {
            // Id is an identity primary key that the database numbers; every other column is
            // non-nullable except the two strings.
            CreateTable(
                "dbo.RelatedAttributesSimulateds",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AttributeTypeId = c.Int(nullable: false),
                        RelatedTop = c.Int(nullable: false),
                        RelatedLeft = c.Int(nullable: false),
                        Weight = c.Double(nullable: false),
                        RelatedAttributeName = c.String(),
                        AttributeOwner = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        /// <summary>
        /// Dropping the table also deletes any rows stored since Up ran.
        /// </summary>
        public override void Down()
        {
            DropTable("dbo.RelatedAttributesSimulateds");
        }
    }
}

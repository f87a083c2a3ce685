/*
 * Replaces the Cases table with a DataCases table of the same shape, keeping each row's Id, and
 * moves the DataAttributes link from Case_Id to DataCase_Id. Up drops the old keys and indexes,
 * builds DataCases, copies the rows, fills the new link, and then drops Case_Id and Cases. Down
 * copies the data back the other way and restores the old indexes and keys last.
 */
namespace Domain.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Updatedmodelnames : DbMigration
    {
        public override void Up()
        {
            // The foreign keys go first, before their indexes and before Cases is dropped, because
            // a table that a foreign key still refers to cannot be dropped.
            DropForeignKey("dbo.DataAttributes", "Case_Id", "dbo.Cases");
            DropForeignKey("dbo.Cases", "DataClass_Id", "dbo.DataClasses");
            DropForeignKey("dbo.Cases", "DataSet_Id", "dbo.DataSets");
            DropIndex("dbo.DataAttributes", new[] { "Case_Id" });
            DropIndex("dbo.Cases", new[] { "DataClass_Id" });
            DropIndex("dbo.Cases", new[] { "DataSet_Id" });
            // DataCases is created as a new table rather than renamed; the rows of Cases and the
            // attribute links are copied into it before Cases goes.
            CreateTable(
                "dbo.DataCases",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DataClass_Id = c.Int(),
                        DataSet_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.DataClasses", t => t.DataClass_Id)
                .ForeignKey("dbo.DataSets", t => t.DataSet_Id)
                .Index(t => t.DataClass_Id)
                .Index(t => t.DataSet_Id);
            // IDENTITY_INSERT lets the copy keep each Id, so Case_Id values in DataAttributes
            // still point at the same row. For example, a case with Id 5 stays Id 5 in DataCases.
            Sql("SET IDENTITY_INSERT dbo.DataCases ON; INSERT INTO dbo.DataCases (Id, DataClass_Id, DataSet_Id) SELECT Id, DataClass_Id, DataSet_Id FROM dbo.Cases; SET IDENTITY_INSERT dbo.DataCases OFF");
            
            // The new link column is nullable, so existing attribute rows get null instead of
            // failing the add, and then take their Case_Id.
            AddColumn("dbo.DataAttributes", "DataCase_Id", c => c.Int());
            CreateIndex("dbo.DataAttributes", "DataCase_Id");
            AddForeignKey("dbo.DataAttributes", "DataCase_Id", "dbo.DataCases", "Id");
            // Runs after the foreign key exists, so each copied value must match a DataCases Id.
            // This holds because the ids were copied unchanged.
            Sql("UPDATE dbo.DataAttributes SET DataCase_Id = Case_Id");
            DropColumn("dbo.DataAttributes", "Case_Id");
            // Cases is dropped last, once no column or key refers to it.
            DropTable("dbo.Cases");
        }
        
        public override void Down()
        {
            // Cases is recreated with only its primary key. Its indexes and foreign keys are added
            // at the end, after DataCases is dropped.
            CreateTable(
                "dbo.Cases",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DataClass_Id = c.Int(),
                        DataSet_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            AddColumn("dbo.DataAttributes", "Case_Id", c => c.Int());
            Sql("SET IDENTITY_INSERT dbo.Cases ON; INSERT INTO dbo.Cases (Id, DataClass_Id, DataSet_Id) SELECT Id, DataClass_Id, DataSet_Id FROM dbo.DataCases; SET IDENTITY_INSERT dbo.Cases OFF");
            Sql("UPDATE dbo.DataAttributes SET Case_Id = DataCase_Id");
            DropForeignKey("dbo.DataCases", "DataSet_Id", "dbo.DataSets");
            DropForeignKey("dbo.DataCases", "DataClass_Id", "dbo.DataClasses");
            DropForeignKey("dbo.DataAttributes", "DataCase_Id", "dbo.DataCases");
            DropIndex("dbo.DataCases", new[] { "DataSet_Id" });
            DropIndex("dbo.DataCases", new[] { "DataClass_Id" });
            DropIndex("dbo.DataAttributes", new[] { "DataCase_Id" });
            DropColumn("dbo.DataAttributes", "DataCase_Id");
            DropTable("dbo.DataCases");
            CreateIndex("dbo.Cases", "DataSet_Id");
            CreateIndex("dbo.Cases", "DataClass_Id");
            CreateIndex("dbo.DataAttributes", "Case_Id");
            AddForeignKey("dbo.Cases", "DataSet_Id", "dbo.DataSets", "Id");
            AddForeignKey("dbo.Cases", "DataClass_Id", "dbo.DataClasses", "Id");
            AddForeignKey("dbo.DataAttributes", "Case_Id", "dbo.Cases", "Id");
        }
    }
}

/*
 * Adds a non-nullable boolean TrainingCase column to the DataCases table, and Down removes it
 * again.
 */
namespace Domain.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddednewfiledinDataCase : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.DataCases", "TrainingCase", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.DataCases", "TrainingCase");
        }
    }
}

/*
 * Adds three non-nullable columns to DataSets: integers Alpa and RetrievelSet and the boolean
 * Global.
 */
namespace Domain.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Addedmorefieldsfordataset : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.DataSets", "Alpa", c => c.Int(nullable: false));
            AddColumn("dbo.DataSets", "RetrievelSet", c => c.Int(nullable: false));
            AddColumn("dbo.DataSets", "Global", c => c.Boolean(nullable: false));
        }
        
        /// <summary>
        /// Drops the same three columns that Up adds, in the reverse of the order Up adds them.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.DataSets", "Global");
            DropColumn("dbo.DataSets", "RetrievelSet");
            DropColumn("dbo.DataSets", "Alpa");
        }
    }
}

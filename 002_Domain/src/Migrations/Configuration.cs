/*
 * Migration settings for DomainDbContext.
 */
namespace Domain.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using Domain.Implementation;

    internal sealed class Configuration : DbMigrationsConfiguration<Domain.Implementation.DomainDbContext>
    {
        public Configuration()
        {
            // Model changes reach the database only through explicit migration classes.
            AutomaticMigrationsEnabled = false;
        }

        /// <summary>
        /// Seed inserts no data after migrating.
        /// </summary>
        protected override void Seed(Domain.Implementation.DomainDbContext context)
        {

        }
    }
}

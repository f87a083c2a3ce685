/*
 * Entity Framework context with one set per domain entity; the repositories create a short-lived
 * instance per call and query these sets.
 */
using System.Data.Entity;
using Domain.DTO;

namespace Domain.Implementation
{
    public class DomainDbContext : DbContext
    {
        public DbSet<DataAttribute> DataAttributes { get; set; }
        public DbSet<AttributeType> AttributeTypes { get; set; }
        public DbSet<DataCase> DataCases { get; set; }
        public DbSet<DataClass> DataClasses { get; set; }
        public DbSet<DataSet> DataSets { get; set; }
        public DbSet<MultiSelect> MultiSelects { get; set; }
        public DbSet<RelatedAttributesSimulated> RelatedAttributesSimulated { get; set; }
    }
}

/*
 * Static reads and writes of stored attribute values and simulated attribute relations. Each call
 * opens and disposes its own DomainDbContext, so no state is shared between calls. Add links a new
 * value to an existing data set and attribute type, and GetAttributeRelations gathers relation
 * rows for a list of attribute ids.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using Domain.DTO;

namespace Domain.Implementation
{
    public static class DataAttributeRepository
    {
        public static DataAttribute GetById(int id)
        {
            // Zero is answered with null without opening a context.
            if (id == 0)
            {
                return null;
            }
            using (var ctx = new DomainDbContext())
            {
                return ctx
                    .DataAttributes
                    .Include(x => x.AttributeType)
                    .FirstOrDefault(x => x.Id == id);
            }
        }

        public static DataAttribute Add(int datasetId, int attributeId, string value)
        {
            // Only the empty string is refused here; null or whitespace values pass this check.
            if (value == "")
            {
                return null;
            }
            using (var ctx = new DomainDbContext())
            {
                // The parents are loaded through this context so the new row references tracked
                // entities rather than inserting copies of them.
                var dataset = ctx.DataSets.FirstOrDefault(x => x.Id == datasetId);
                if (dataset == null)
                {
                    return null;
                }
                var attribute = ctx.AttributeTypes.FirstOrDefault(x => x.Id == attributeId);
                if (attribute == null)
                {
                    return null;
                }
                var dataAttribute = ctx.DataAttributes.Add(new DataAttribute()
                {
                    Value = value,
                    DataSet = dataset,
                    AttributeType = attribute
                });
                ctx.SaveChanges();
                return dataAttribute;
            }
        }

        public static List<RelatedAttributesSimulated> GetAttributeRelations(List<int> attributes)
        {
            if (attributes == null)
            {
                return new List<RelatedAttributesSimulated>();
            }
            if (!attributes.Any())
            {
                return new List<RelatedAttributesSimulated>();
            }
            using (var ctx = new DomainDbContext())
            {
                var retVal = new List<RelatedAttributesSimulated>();
                // Each id runs its own query, so a repeated id adds its rows again.
                foreach (var attr in attributes)
                {
                    retVal.AddRange(ctx.RelatedAttributesSimulated.Where(x => x.AttributeId == attr));
                }
                return retVal;   
            }


        }
    }
}

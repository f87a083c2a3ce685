using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Domain.DTO;

namespace Domain.Implementation
{
    /// <summary>
    /// Static access to question sets; each call uses its own short-lived context.
    /// </summary>
    public static class DatasetRepository
    {
        public static DataSet GetById(int id)
        {
            if (id == 0)
                return null;

            using (var c = new DomainDbContext())
            {
                // Multi-selects, related attributes and classes must be included here because
                // callers use them after the context is gone.
                // The attribute types come in a second query: the SQLite provider cannot translate
                // the APPLY join that one query with these nested includes needs.
                var dataSet = c.DataSets.Include(x => x.DataClasses) //load data classes into dataset
                    .FirstOrDefault(x => x.Id == id);
                if (dataSet == null)
                    return null;
                c.Entry(dataSet).Collection(x => x.AttributeTypes).Query()
                    .Include(y => y.MultiSelects)      //load multiselects into attributes
                    .Include(y => y.RelatedAttributes) //load related attributes into attributes
                    .Load();
                dataSet.AttributeTypes = dataSet.AttributeTypes ?? new List<AttributeType>();
                return dataSet;
            }
        }

        public static List<DataSet> GetAll()
        {
            using (var c = new DomainDbContext())
            {
                // Only the top-level rows are loaded; navigation collections are not filled, so
                // use GetById for a full set.
                return c.DataSets.ToList(); 
            }
        }

        public static DataSet Add(DataSet model)
        {
            if (model.Name == "")
                return null;

            using (var c = new DomainDbContext())
            {
                // Attribute types and classes from the model are attached as new rows together
                // with the set.
                var ds = c.DataSets.Add(new DataSet { Name = model.Name, AttributeTypes = model.AttributeTypes, DataClasses = model.DataClasses });

                c.SaveChanges();
                return ds;
            }
        }
    }
}

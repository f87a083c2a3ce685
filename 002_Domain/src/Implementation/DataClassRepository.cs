/*
 * Looks up and creates data classes, each call opening and disposing its own DomainDbContext.
 */
using System.Linq;
using Domain.DTO;

namespace Domain.Implementation
{
    public static class DataClassRepository
    {
        public static DataClass GetById(int id)
        {
            if (id == 0)
                return null;

            using (var c = new DomainDbContext())
            {
                return c.DataClasses.FirstOrDefault(x => x.Id == id);
            }
        }

        public static DataClass Add(DataClass model)
        {
            // Only an exactly empty name is rejected; a null name passes this check.
            if (model.Name == "")
                return null;

            using (var c = new DomainDbContext())
            {
                // Only Name is copied into a fresh entity, so any other values on the model are
                // not stored.
                var dataClass = c.DataClasses.Add(new DataClass { Name = model.Name });

                c.SaveChanges();
                return dataClass;
            }
        }
    }
}

/*
 * Reads and creates data cases, opening a new DomainDbContext for each call and disposing it
 * before returning. Because the context is gone afterwards, each query eagerly includes the
 * attributes, class and dataset that callers read later. An id of 0 or an unknown dataset yields
 * null instead of an exception.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Domain.DTO;

namespace Domain.Implementation
{
    public static class DataCaseRepository
    {
        public static DataCase GetById(int id)
        {
            // Id 0 short-circuits to null without touching the database; an unknown id also gives
            // null through FirstOrDefault.
            if (id == 0)
                return null;

            using (var c = new DomainDbContext())
            {
                return c.DataCases.Include(x => x.Attributes).Include(x => x.DataClass).FirstOrDefault(x => x.Id == id);
            }
        }

        public static List<DataCase> GetAllForDataset(int datasetId, bool testData)
        {
            if (datasetId == 0)
                return null;
            using (var c = new DomainDbContext())
            {
                // The dataset is looked up first only so that an unknown id returns null rather
                // than an empty list.
                var dataset = c.DataSets.FirstOrDefault(x => x.Id == datasetId);

                if (dataset == null)
                {
                    return null;
                }

                // testData keeps only the test cases, those not flagged as training; without it every
                // case is returned.
                var data = c.DataCases.Include(x => x.Attributes).Include(x => x.Attributes.Select(y => y.AttributeType))
                    .Include(x => x.DataClass).Include(x=>x.DataSet).Where(x => x.DataSet.Id == datasetId && (!testData || !x.TrainingCase)).ToList();

                foreach (var dataCase in data)
                {
                    // Included collections come back in no set order, so each case's attributes
                    // are sorted in memory by their type's Position; positions 3,1,2 become 1,2,3.
                    dataCase.Attributes = dataCase.Attributes.OrderBy(x => x.AttributeType.Position).ToList();
                }

                return data;
            }
        }

        public static DataCase Add(int datasetId, int dataClassId)
        {
            using (var c = new DomainDbContext())
            {
                var dataset = c.DataSets.FirstOrDefault(x => x.Id == datasetId);
                // Only a missing dataset stops the insert; if no class matches, dataClass stays
                // null and the case is saved without one.
                var dataClass = c.DataClasses.FirstOrDefault(x => x.Id == dataClassId);

                if (dataset == null)
                {
                    return null;
                }

                var dataCase = c.DataCases.Add(new DataCase { DataSet = dataset, DataClass = dataClass });
                // SaveChanges must run inside the using block, before the context is disposed, for
                // the new case to be written.
                c.SaveChanges();
                return dataCase;
            }
        }
    }
}

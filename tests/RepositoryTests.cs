/*
 * Checks the static repositories against a fresh database: adding and reading back data sets,
 * classes, cases, attributes and attribute types, updating a type's fields and choices, and
 * refusing invalid input. AddGetAndUpdate passes extra SQL to TestDatabase.Create so the database
 * holds one training case before any query runs. Refusals expects null, no stored row or an empty
 * list rather than an exception.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.DTO;
using Domain.Implementation;
using Xunit;

namespace Tests
{
    public class RepositoryTests
    {
        [Fact]
        public void AddGetAndUpdate()
        {
            TestDatabase.Create("UPDATE DataCases SET TrainingCase = 1 WHERE Id = 1;");
            var dataSet = DatasetRepository.Add(new DataSet { Name = "New", DataClasses = new List<DataClass> { new DataClass { Name = "A" } } });
            Assert.Contains(DatasetRepository.GetAll(), x => x.Id == dataSet.Id && x.Name == "New");
            Assert.Equal("A", DatasetRepository.GetById(dataSet.Id).DataClasses.Single().Name);

            var dataClass = DataClassRepository.Add(new DataClass { Name = "B" });
            Assert.Equal("B", DataClassRepository.GetById(dataClass.Id).Name);
            var dataCase = DataCaseRepository.Add(dataSet.Id, dataClass.Id);
            Assert.Equal(dataClass.Id, DataCaseRepository.GetById(dataCase.Id).DataClass.Id);
            // Only the test cases of data set 10: all but the training case 1.
            Assert.Equal(DataCaseRepository.GetAllForDataset(10, false).Select(x => x.Id).Where(x => x != 1), DataCaseRepository.GetAllForDataset(10, true).Select(x => x.Id));
            // A comma decimal value is accepted and stored against attribute type 1.
            var attribute = DataAttributeRepository.Add(dataSet.Id, 1, "38,5");
            Assert.Equal(1, DataAttributeRepository.GetById(attribute.Id).AttributeType.Id);

            AttributeTypeRepository.Add(new AttributeType { Name = "Weight", Type = 2, MinRange = 1, MaxRange = 200 });
            var type = AttributeTypeRepository.GetById(175);
            type.Name = "Body weight";
            type.MaxRange = 300;
            // Name and MaxRange both change through one Update and must read back as changed.
            AttributeTypeRepository.Update(type);
            Assert.Equal(new object[] { "Body weight", 300 }, new object[] { AttributeTypeRepository.GetById(175).Name, AttributeTypeRepository.GetById(175).MaxRange });

            // Saved choices stay single, a left-out one is unlinked and a new one is added.
            var nausea = AttributeTypeRepository.GetById(2);
            nausea.MultiSelects.RemoveAt(1);
            nausea.MultiSelects.Add(new MultiSelect { Name = "sometimes" });
            AttributeTypeRepository.Update(nausea);
            // The choice at index 1 is unlinked, the first stays single, and "sometimes" is added
            // once.
            Assert.Equal(new[] { "yes", "sometimes" }, AttributeTypeRepository.GetById(2).MultiSelects.Select(x => x.Name));
        }

        [Fact]
        public void Refusals()
        {
            TestDatabase.Create();

            // An empty name makes Add return null.
            Assert.Null(DatasetRepository.Add(new DataSet { Name = "" }));
            Assert.Null(DataClassRepository.Add(new DataClass { Name = "" }));
            Assert.Null(DataAttributeRepository.Add(1, 1, ""));
            // Unknown data set 99 or attribute type 999 also makes Add return null instead of
            // storing a dangling row.
            Assert.Null(DataAttributeRepository.Add(99, 1, "x"));
            Assert.Null(DataAttributeRepository.Add(1, 999, "x"));
            Assert.Null(DataCaseRepository.Add(99, 1));
            // An empty name, MinRange above MaxRange, or no type are each rejected, checked by Id
            // 175 staying free.
            AttributeTypeRepository.Add(new AttributeType { Name = "", Type = 2, MaxRange = 1 });
            AttributeTypeRepository.Add(new AttributeType { Name = "Range", Type = 2, MinRange = 5, MaxRange = 1 });
            AttributeTypeRepository.Add(new AttributeType { Name = "No type", MaxRange = 1 });
            Assert.Null(AttributeTypeRepository.GetById(175));
            // Updating Id 0 or an unknown Id must not create a row.
            AttributeTypeRepository.Update(new AttributeType { Id = 0, Name = "x" });
            AttributeTypeRepository.Update(new AttributeType { Id = 999, Name = "x" });
            Assert.Null(AttributeTypeRepository.GetById(999));

            // Id 0 is never found by any repository.
            Assert.Null(DatasetRepository.GetById(0));
            Assert.Null(DataClassRepository.GetById(0));
            Assert.Null(DataCaseRepository.GetById(0));
            Assert.Null(DataAttributeRepository.GetById(0));
            // An unknown data set gives null, not an empty list, while null ids for relations give
            // an empty list.
            Assert.Null(DataCaseRepository.GetAllForDataset(0, false));
            Assert.Null(DataCaseRepository.GetAllForDataset(99, false));
            Assert.Empty(DataAttributeRepository.GetAttributeRelations(null));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Domain.DTO;

namespace Tests
{
    /// <summary>
    /// Builds in-memory attribute types and cases for the tests that need no database.
    /// </summary>
    public static class Build
    {
        public static AttributeType Attribute(int id, AttributeEnumType type, params string[] options)
        {
            return new AttributeType
            {
                Id = id,
                Type = (int) type,
                MultiSelects = options.Select(x => new MultiSelect { Name = x }).ToList()
            };
        }

        /// <summary>A case of the given class whose i-th value belongs to the i-th attribute.</summary>
        public static DataCase Case(int classId, List<AttributeType> attributes, params string[] values)
        {
            return new DataCase
            {
                DataClass = new DataClass { Id = classId },
                Attributes = values.Select((v, i) => new DataAttribute { AttributeType = attributes[i], Value = v }).ToList()
            };
        }
    }
}

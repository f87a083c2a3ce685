/*
 * Entity for an attribute of a data set, keyed by Id, holding its name, type code, integer range,
 * question text, choices, position and links to other attribute types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Domain.DTO
{
    public class AttributeType
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        /// <summary>
        /// The repository's Add skips a model whose MinRange exceeds MaxRange.
        /// </summary>
        public int MinRange { get; set; }
        public int MaxRange { get; set; }
        public string Question { get; set; }
        public List<MultiSelect> MultiSelects { get; set; }
        public int Position { get; set; }
        public ICollection<AttributeType> RelatedAttributes { get; set; }
    }
}

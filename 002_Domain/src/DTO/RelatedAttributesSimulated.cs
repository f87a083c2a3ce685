/*
 * Links an attribute id to a related attribute id as plain integers, with a probability and the
 * value pair the link concerns.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Domain.DTO
{
    public class RelatedAttributesSimulated
    {
        [Key]
        public int Id { get; set; }
        public int AttributeId { get; set; }
        public int RelatedAttributeId { get; set; }
        public double Probability { get; set; }
        public string Value { get; set; }
        public string RelatedValue { get; set; }
    }
}

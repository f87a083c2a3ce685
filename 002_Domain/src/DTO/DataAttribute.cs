/*
 * Stores one value of a data set, tied to that data set and to the attribute type it fills.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;

namespace Domain.DTO
{
    public class DataAttribute
    {
        [Key]
        public int Id { get; set; }
        public DataSet DataSet { get; set; }
        public AttributeType AttributeType { get; set; }
        public string Value { get; set; }
    }
}

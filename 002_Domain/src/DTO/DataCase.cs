/*
 * Case of a data set, with its attribute values, its class, and whether it is flagged as a
 * training case.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Domain.DTO
{
    public class DataCase
    {
        [Key]
        public int Id { get; set; }
        public DataSet DataSet { get; set; }
        public List<DataAttribute> Attributes { get; set; }
        public DataClass DataClass { get; set; }
        public bool TrainingCase { get; set; }
    }
}

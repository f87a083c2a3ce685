/*
 * Keyed data set grouping its attribute types and classes, with integer AlgorithmType and
 * RetrievelSet settings, a Global flag and a double Alpa value.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Domain.DTO
{
    public class DataSet
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
        public List<AttributeType> AttributeTypes { get; set; }
        public List<DataClass> DataClasses { get; set; }
        public int AlgorithmType { get; set; }
        public int RetrievelSet { get; set; }
        public bool Global { get; set; }
        public double Alpa { get; set; }
    }
}

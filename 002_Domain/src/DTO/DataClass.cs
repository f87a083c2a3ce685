/*
 * Keyed, named class that data sets list and cases carry.
 */
using System.ComponentModel.DataAnnotations;

namespace Domain.DTO
{
    public class DataClass
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

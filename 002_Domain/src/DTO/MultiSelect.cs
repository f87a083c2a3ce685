/*
 * Keyed, named choice that an attribute type can list.
 */
using System.ComponentModel.DataAnnotations;

namespace Domain.DTO
{
    public class MultiSelect
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

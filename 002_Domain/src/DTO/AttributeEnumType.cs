using System;
namespace Domain.DTO
{
    /// <summary>
    /// Each DataAttribute has an attributetype. The attributetype is represented by
    /// an enum where the values are bound to a specific attribute type. Attributetypes
    /// might be Bool, Integer, Double, MulitSelect, etc.
    /// </summary>
    public enum AttributeEnumType
    {
        Bool = 1,
        Integer = 2,
        Double = 3,
        /// <summary>
        /// Values are explicit and 4 is unused; stored numbers depend on these, so never renumber.
        /// </summary>
        MultiSelect = 5,
    }
}

namespace Domain.DTO.DialogueModels
{
    /// <summary>
    /// This enum provide options for the different inference methods. 
    /// Note: Changes to the options need to be documented, especially changes
    /// to the existing.
    /// </summary>
    public enum InferenceMethods
    {
        /// <summary>
        /// None is 0, so an uninitialized setting means no inference.
        /// </summary>
        None = 0,
        RuleBased = 1,
        DataBased = 2
    }
}

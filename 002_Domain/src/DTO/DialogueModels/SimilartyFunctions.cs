namespace Domain.DTO.DialogueModels
{
    /// <summary>
    /// This enum provide options for the different similarity functions. 
    /// Note: Changes to the options need to be documented, especially changes
    /// to the existing.
    /// </summary>
    public enum SimilartyFunctions
    {
        /// <summary>
        /// Explicit values pair iNNk with 0, unlike CcbrAlgorithms where NaCoDAE is 0.
        /// </summary>
        iNNk = 0,
        NaCoDAE = 1,
        Jackard = 2
    }
}

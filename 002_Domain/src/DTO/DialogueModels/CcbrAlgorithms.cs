namespace Domain.DTO.DialogueModels
{
    /// <summary>
    /// Enum of different types of recommenders. 
    /// </summary>
    public enum CcbrAlgorithms
    {
        /// <summary>
        /// No explicit values, so reordering members changes their underlying numbers.
        /// </summary>
        NaCoDAE,
        iNNk
    }
}

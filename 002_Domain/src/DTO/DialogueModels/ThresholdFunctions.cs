namespace Domain.DTO.DialogueModels
{
    /// <summary>
    /// This enum provide options for the different threshold functions. 
    /// Note: Changes to the options need to be documented, especially changes
    /// to the existing.
    /// </summary>
    public enum ThresholdFunctions
    {
        /// <summary>
        /// ScoreThresholdExceeded is 0 and is therefore the value an unset field takes.
        /// </summary>
        ScoreThresholdExceeded = 0,
        ClassDistributionThresholdExceeded = 1,
        AverageThresholdExceeded = 2
    }
}

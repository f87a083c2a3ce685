/*
 * Fixed numeric codes for the attribute selection options; zero is Default.
 */
namespace Domain.DTO.DialogueModels
{
    public enum AttributeSelectionFunctions
    {
        Default = 0,
        InformationGain = 1,
        OccuranceFrequency = 2
    }
}

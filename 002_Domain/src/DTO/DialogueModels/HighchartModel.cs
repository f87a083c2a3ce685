/*
 * Pairs a name with an array of untyped data values.
 */
namespace Domain.DTO.DialogueModels
{
    public class HighchartModel
    {
        public string Name { get; set; }
        public object[] Data { get; set; }
    }
}

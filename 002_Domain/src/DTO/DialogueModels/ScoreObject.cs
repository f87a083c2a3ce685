/*
 * Pairs a data case with a double score given to it.
 */
namespace Domain.DTO.DialogueModels
{
    public class ScoreObject
    {
        public DataCase Case { get; set; }
        public double Score { get; set; }
    }
}

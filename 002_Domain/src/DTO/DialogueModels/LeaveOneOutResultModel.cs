/*
 * Results of a leave-one-out run, with counts, effectiveness, percentages and scores held as
 * doubles. It also records the settings used: alpha, threshold function name and value, attribute
 * selection and similarity function names, K, and local or global mode. The Longest and Shortest
 * integers and the total question count sit beside them.
 */
namespace Domain.DTO.DialogueModels
{
    public class LeaveOneOutResultModel
    {
        public double NumberOfMatchingCases { get; set; }
        public double Effectiveness { get; set; }
        public double NumberOfQuestionsAsked { get; set; }
        public double CaseBaseCount { get; set; }
        public double PercentCorrect { get; set; }
        public double RetrievalSetSize { get; set; }
        public double Score { get; set; }
        public double AverageScore { get; set; }
        public double ScoreOfRetrievelSet { get; set; }
        public int NumberOfQuestionsTotal { get; set; }
        public double Alpha { get; set; }
        public string ThresholdFunction { get; set; }
        public double ThresholdValue { get; set; }
        public string AttributeSelectionFunction { get; set; }
        public string SimilartyFunction { get; set; }
        public int Longest { get; set; }
        public int Shortest { get; set; }
        public int K { get; set; }
        public string LocalOrGlobal { get; set; }
    }
}

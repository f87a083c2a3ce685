using System;
using System.Collections.Generic;
using System.Linq;
using Domain.DTO;
using Domain.DTO.DialogueModels;

namespace Domain.Implementation.Master.Implementation
{
    /// <summary>
    /// Interactive k nearest neighbours: NaCoDAE's scoring with a retrieval set of the k most
    /// similar cases, a question choice that favours the target class, and a dialogue that stops
    /// once all k nearest cases share one class.
    /// </summary>
    public class INNk : NaCoDAE, ICcbrAlgorithm
    {
        private readonly int _k;
        private readonly string _localOrGlobal;

        public INNk(DataSet dataSet, int k, string localOrGlobal, int simFunc,
            int attrSelectFunc, int inferenceMethod)
            : base(dataSet, k, 0.4, (int) ThresholdFunctions.ScoreThresholdExceeded, simFunc, attrSelectFunc, inferenceMethod)
        {
            _k = k;
            _localOrGlobal = localOrGlobal;
        }

        /// <summary>
        /// The k best scored cases, most similar first; empty before any scoring.
        /// </summary>
        private List<ScoreObject> GetNearest()
        {
            return (Scores ?? new List<ScoreObject>())
                .OrderByDescending(x => x.Score)
                .Take(_k)
                .ToList();
        }

        /// <summary>
        /// The class most frequent among the nearest cases; a tie goes to the class of the most
        /// similar of them. Null when there are no nearest cases.
        /// </summary>
        private static DataClass GetTargetClass(List<ScoreObject> nearest)
        {
            var max = nearest
                .GroupBy(x => x.Case.DataClass.Id)
                .Select(x => x.Count())
                .DefaultIfEmpty(0)
                .Max();
            return nearest
                .FirstOrDefault(x => nearest.Count(y => y.Case.DataClass.Id == x.Case.DataClass.Id) == max)
                ?.Case.DataClass;
        }

        private static bool AllOfClass(List<ScoreObject> nearest, DataClass dataClass)
        {
            return nearest.All(x => x.Case.DataClass.Id == dataClass?.Id);
        }

        /// <summary>
        /// With "local" or "global": of the attributes not yet asked, the one whose value in the
        /// most similar case of the target class is held by the most cases of the target class
        /// less the cases of other classes, among the nearest cases or the whole case base. Any
        /// other setting uses the attribute selection function, as NaCoDAE does.
        /// </summary>
        private AttributeType GetQuestion(List<ScoreObject> nearest, DataClass target)
        {
            if (_localOrGlobal != "local" && _localOrGlobal != "global")
                return GetNextQuestionIndex(RetrievalSet, CurrentQuery);

            var lookedAt = _localOrGlobal == "local"
                ? nearest.Select(x => x.Case).ToList()
                : CaseBase.Where(x => x.Id != CurrentCase.Id).ToList();
            var bestCase = nearest.FirstOrDefault(x => x.Case.DataClass.Id == target?.Id)?.Case;

            AttributeType bestAttribute = null;
            var bestScore = int.MinValue;
            foreach (var attributeType in _dataSet.AttributeTypes.Where(x => CurrentQuery.All(q => q.Id != x.Id)))
            {
                var value = bestCase?.Attributes.FirstOrDefault(x => x.AttributeType.Id == attributeType.Id)?.Value;
                var score = 0;
                if (value != null && value != "?")
                {
                    foreach (var dataCase in lookedAt.Where(x =>
                        x.Attributes.Any(y => y.AttributeType.Id == attributeType.Id && y.Value == value)))
                    {
                        score += dataCase.DataClass.Id == target.Id ? 1 : -1;
                    }
                }

                if (score > bestScore)
                {
                    bestScore = score;
                    bestAttribute = attributeType;
                }
            }

            return bestAttribute;
        }

        /// <summary>
        /// Question is null once all k nearest cases belong to the target class, or when no
        /// question is left; DataClass is the target class and ScoreObjects the k nearest.
        /// </summary>
        public new DialogueStateModel GetNextQuestion()
        {
            var state = base.GetNextQuestion();
            var nearest = GetNearest();
            var target = GetTargetClass(nearest);
            state.DataClass = target;
            state.ScoreObjects = nearest;
            state.Question = AllOfClass(nearest, target) ? null : GetQuestion(nearest, target);
            return state;
        }

        /// <summary>
        /// Answers each test case one question at a time until the dialogue stops, and compares
        /// the target class with the case's class.
        /// </summary>
        public new LeaveOneOutResultModel LeaveOneOutTest()
        {
            var leaveOut = TestCaseBase.Any() ? TestCaseBase : CaseBase;
            int correct = 0;
            double questionsAsked = 0;
            int testedCases = 0;
            var longest = 0;
            var shortest = _dataSet.AttributeTypes.Count;
            foreach (var testCase in leaveOut)
            {
                progression = Math.Round((double) testedCases / leaveOut.Count * 100, 2);
                CurrentCase = new DataCase
                {
                    Attributes = new List<DataAttribute>(),
                    DataClass = testCase.DataClass,
                    Id = testCase.Id
                };
                CurrentQuery = new List<AttributeType>();
                RetrievalSet = CaseBase;
                QuerySimilarity(true);
                var nearest = GetNearest();
                var count = 0;
                while (true)
                {
                    var question = GetQuestion(nearest, GetTargetClass(nearest));
                    if (question == null)
                        break;
                    AnswerFromTestedCase(testCase, question);
                    count++;
                    nearest = GetNearest();
                    RetrievalSet = nearest.Select(x => x.Case).ToList();
                    if (AllOfClass(nearest, GetTargetClass(nearest)))
                        break;
                }

                if (GetTargetClass(nearest)?.Id == testCase.DataClass.Id)
                    correct++;
                questionsAsked += count;
                testedCases++;
                longest = Math.Max(longest, count);
                shortest = Math.Min(shortest, count);
            }

            progression = 100;
            return new LeaveOneOutResultModel
            {
                K = _k,
                LocalOrGlobal = _localOrGlobal,
                SimilartyFunction = ((SimilartyFunctions) _similartyFunction).ToString(),
                AttributeSelectionFunction = ((AttributeSelectionFunctions) _attributeSelectionFunction).ToString(),
                CaseBaseCount = leaveOut.Count,
                NumberOfMatchingCases = correct,
                PercentCorrect = Math.Round((double) correct / testedCases, 2),
                NumberOfQuestionsAsked = Math.Round(questionsAsked / testedCases, 2),
                Effectiveness = questionsAsked / (testedCases * _dataSet.AttributeTypes.Count),
                NumberOfQuestionsTotal = _dataSet.AttributeTypes.Count,
                Longest = longest,
                Shortest = shortest
            };
        }
    }
}

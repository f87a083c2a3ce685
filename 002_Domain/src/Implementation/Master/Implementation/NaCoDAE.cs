/*
 * Runs an interactive classifier over stored cases: each answer is added to a query, every stored
 * case is scored against it, the best-scoring cases become the retrieval set, and that set drives
 * the choice of the next question and the predicted class. InitializeDialog must run first because
 * it creates CurrentCase, CurrentQuery and RetrievalSet; SaveAnswer then rescores and records the
 * best class, and GetNextQuestion reports those results with the next question. LeaveOneOutTest
 * drives the same cycle itself, answering from stored cases, ending each dialogue by a threshold
 * rule and scoring its classifications over three shuffled rounds. The rest of the class appends
 * results to a log file and mines value relations between attribute pairs into the database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Domain.DTO;
using Domain.DTO.DialogueModels;

namespace Domain.Implementation.Master.Implementation
{
    /// <summary>
    /// All dialogue state lives in the instance's properties, so InitializeDialog, SaveAnswer and
    /// LeaveOneOutTest on the same instance overwrite each other's CurrentCase, CurrentQuery,
    /// RetrievalSet and Scores.
    /// </summary>
    public class NaCoDAE : ICcbrAlgorithm
    {
        protected DataSet _dataSet;
        /// <summary>
        /// Weight given to the query score in GetUnbiasedScore; the remaining 1 - Alpa weights the
        /// attribute count.
        /// </summary>
        private double Alpa = 0.5;
        private int _retrievalSetSize = 5;
        private double _thresholdValue = 0.4;
        private int _thresholdFunction = 0;
        protected int _similartyFunction;

        public List<DataCase> CaseBase { get; set; }
        public List<DataCase> TestCaseBase { get; set; }
        public int MaxSymptoms { get; set; }
        public DataCase CurrentCase { get; set; }
        public List<DataCase> RetrievalSet { get; set; }
        public List<ScoreObject> Scores { get; set; }
        public List<AttributeType> CurrentQuery { get; set; }
        public List<RelatedAttributesSimulated> AttributeRelations { get; set; }
        /// <summary>
        /// Set only by SaveAnswer, so this and _currentBestScores are null until a saved answer has
        /// produced at least one score.
        /// </summary>
        private DataClass _currentBestClass;
        private List<ScoreObject> _currentBestScores;
        protected int _attributeSelectionFunction;
        /// <summary>
        /// Percentage from 0 to 100, written by LeaveOneOutTest while it runs and read through
        /// GetProgression.
        /// </summary>
        protected double progression = 0;
        private int _inferenceMethod = 0;

        public NaCoDAE(DataSet dataSet, int retrievalSetSize = 5,
            double thresholdValue = 0.4, int thresholdFunction = (int) ThresholdFunctions.ScoreThresholdExceeded,
            int simFunc = (int) SimilartyFunctions.NaCoDAE, int attrSelectFunc = (int) AttributeSelectionFunctions.OccuranceFrequency,
            int inferenceMethod = (int) InferenceMethods.None)
        {
            _dataSet = dataSet;
            // Ordering by a fresh Guid shuffles the cases, and since the later score sorts are
            // stable, this order decides how tied scores are ranked for the life of the instance.
            CaseBase = DataCaseRepository.GetAllForDataset(dataSet.Id, false)
                .OrderBy(x => Guid.NewGuid()).ToList();
            TestCaseBase = new List<DataCase>();
            // The split happens only when some case is marked as training; otherwise TestCaseBase
            // stays empty and CaseBase keeps every case, which LeaveOneOutTest and
            // RunAttributeCombiner then use instead.
            if (CaseBase.Any(x => x.TrainingCase))
            {
                TestCaseBase = CaseBase.Where(x => !x.TrainingCase).ToList();
                CaseBase.RemoveAll(x => !x.TrainingCase);
            }
            MaxSymptoms = _dataSet.AttributeTypes.Count;
            _retrievalSetSize = retrievalSetSize;
            _similartyFunction = simFunc;
            _attributeSelectionFunction = attrSelectFunc;
            _thresholdValue = thresholdValue;
            _thresholdFunction = thresholdFunction;
            _inferenceMethod = inferenceMethod;
            AttributeRelations =
                DataAttributeRepository.GetAttributeRelations(_dataSet
                    .AttributeTypes
                    .Select(x => x.Id).ToList());
        }

        public double GetProgression()
        {
            return progression;
        }

        public void QuerySimilarity(bool leaveCurrentCaseOut = false)
        {
            List<ScoreObject> result = new List<ScoreObject>();
            foreach (var patientCase in CaseBase)
            {
                //Not lewaveCurrentCaseOut and same case = score 1, since the case is queried for it self
                if (patientCase.Id == CurrentCase.Id && leaveCurrentCaseOut)
                    continue;
                // The Jackard branch counts answered, non-empty values of the current case that
                // equal the stored value, divided by the stored case's attribute count; for
                // example 3 matches out of 12 attributes gives 0.25.
                if (_similartyFunction == (int) SimilartyFunctions.Jackard)
                {
                    var matches = CurrentCase.Attributes.Where(attr =>
                            attr.Value != "" && patientCase.Attributes
                                .FirstOrDefault(y =>
                                    y.AttributeType.Id == attr.AttributeType.Id)
                                ?.Value == attr.Value)
                        .Count();
                    result.Add(new ScoreObject()
                    {
                        Case = patientCase,
                        Score = (matches /
                                 (double) patientCase.Attributes.Count())
                    });
                    continue;
                }

                // Agreement and disagreement are counted over the asked attributes only;
                // an attribute that is missing or "?" in the stored case, or unanswered in the
                // current case, adds to neither.
                double agreement = 0;
                double disagreement = 0;
                // Each entry of CurrentQuery is counted, so an attribute that appears twice in the
                // query is scored twice.
                foreach (var attribute in CurrentQuery)
                {
                    var storedAnswer = patientCase.Attributes.FirstOrDefault(x =>
                        x.AttributeType.Id ==
                        attribute.Id);
                    if (storedAnswer == null || storedAnswer.Value == "?")
                        continue;
                    var answer = CurrentCase.Attributes.FirstOrDefault(x =>
                        x.AttributeType.Id ==
                        attribute.Id);
                    if (answer == null)
                        continue;

                    // The type is read from the query entry, and attributes of any type other than
                    // these four add to neither count.
                    if (attribute.Type == (int) AttributeEnumType.Bool ||
                        attribute.Type == (int) AttributeEnumType.MultiSelect)
                    {
                        if (answer.Value == storedAnswer.Value)
                            agreement++;
                        else
                            disagreement++;
                    }
                    else if (attribute.Type == (int) AttributeEnumType.Double ||
                             attribute.Type == (int) AttributeEnumType.Integer)
                    {
                        // With the iNNk similarity function a numeric attribute earns partial
                        // credit scaled by its range. For example, with range 0..100 and values 30
                        // and 45, the credit is 1 - 15/100 = 0.85. This path never adds to
                        // disagreement.
                        if (_similartyFunction == (int) SimilartyFunctions.iNNk)
                        {
                            // When MaxRange equals MinRange, valueRange is zero, and only equal
                            // values earn credit.
                            var valueRange =
                                (attribute.MaxRange - attribute.MinRange);
                            var answerValue = ParseNumber(answer.Value);
                            var storedValue = ParseNumber(storedAnswer.Value);
                            // Values outside MinRange..MaxRange can push the credit below zero,
                            // e.g. range 0..100 with values 0 and 150 gives 1 - 150/100 = -0.5.
                            var subScore = valueRange == 0 ? (answerValue == storedValue ? 1 : 0) : 1 - Math.Abs(answerValue - storedValue) / valueRange;
                            agreement += subScore;
                        }
                        else
                        {
                            if (answer.Value == storedAnswer.Value)
                                agreement++;
                            else
                                disagreement++;
                        }
                    }
                }

                // The divisor is the stored case's full attribute count, not the number asked; for
                // example 4 agreements and 1 disagreement on a case with 10 attributes give (4 -
                // 1) / 10 = 0.3.
                double queryScore = (agreement - disagreement) /
                                    patientCase.Attributes.Count();

                double unbiasedScore = GetUnbiasedScore(
                    queryScore,
                    Math.Max(
                        CurrentQuery.Count(),
                        patientCase.Attributes.Count(
                            x => x.Value != "?")), Alpa);
                // The stored score can be negative, e.g. 1 agreement and 3 disagreements over 10
                // attributes give -0.2.
                result.Add(new ScoreObject()
                {
                    Case = patientCase,
                    Score = queryScore
                });
            }

            // Scores is replaced as a whole and lists cases in CaseBase order; callers sort it
            // themselves.
            Scores = result;
        }

        /// <summary>
        /// Returns 1 for equal values, -1 for different ones and 0 when either value is "?".
        /// Types other than Boolean, categorical and numeric always give 0.
        /// </summary>
        public int CheckIfEqual(int attributeType, string value,
            string value2)
        {
            if (value == "?" || value2 == "?")
                return 0;
            if (attributeType == (int) AttributeEnumType.Bool ||
                attributeType == (int) AttributeEnumType.MultiSelect)
            {
                return value == value2 ? 1 : -1;
            }
            else if (attributeType == (int) AttributeEnumType.Double ||
                     attributeType == (int) AttributeEnumType.Integer)
            {
                // Parsed as in QuerySimilarity, and a 0 on either side returns 0 instead of -1.
                var d2 = ParseNumber(value2);
                var d = ParseNumber(value);
                if (d2 == d)
                    return 1;
                if (d2 == 0 || d == 0)
                    return 0;
                return -1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// A comma is swapped for a point before parsing under the invariant culture, and a value
        /// that fails to parse counts as 0.
        /// </summary>
        private static double ParseNumber(string value)
        {
            double number;
            // NumberStyles.Float permits no group separators, so a value such as "1,234.5" becomes
            // "1.234.5", fails to parse and yields 0.
            double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture,
                out number);
            return number;
        }

        /// <summary>
        /// Negative query scores are clamped to 0 before weighting; for example alpha 0.5,
        /// queryScore 0.3 and maxAttr 10 give (0.15 + 5) / (0.5 + 5) = 5.15 / 5.5, about 0.936.
        /// </summary>
        public double GetUnbiasedScore(double queryScore, int maxAttr,
            double alpha)
        {
            return (alpha * Math.Max(0, queryScore) +
                    (1 - alpha) * maxAttr) /
                   (alpha + (1 - alpha) * maxAttr);
        }

        public AttributeType GetNextQuestionIndex(
            List<DataCase> cases,
            List<AttributeType> query
        )
        {
            // Only a query longer than the attribute list returns null here; with every attribute
            // asked, the remaining list is empty and the outcome is left to the chosen strategy.
            if (query.Count > _dataSet.AttributeTypes.Count)
                return null;
            // Contains uses the type's equality, so an attribute drops out only when the query
            // holds that same object or one equal to it.
            List<AttributeType> attributeTypes = _dataSet.AttributeTypes
                .Where(x => !query.Contains(x)).ToList();
            if (_attributeSelectionFunction ==
                (int) AttributeSelectionFunctions.InformationGain)
            {
                return
                    SelectionStrategies.GetBestAttributeByEntropy(cases,
                        attributeTypes, _dataSet);
            }
            else if (_attributeSelectionFunction ==
                     (int) AttributeSelectionFunctions.OccuranceFrequency)
            {
                // The OccuranceFrequency strategy ignores the arguments and reads the RetrievalSet and
                // CurrentQuery fields instead.
                return
                    SelectionStrategies.GetBestAttributeHeterogenous(_dataSet,
                        RetrievalSet, CurrentQuery);
            }
            else
            {
                // Any selection value other than the two above lands here, and it relies on
                // _currentBestClass and _currentBestScores, which are null before SaveAnswer has
                // stored a best class.
                return SelectionStrategies.GetBestAttributeByMagic(
                    _dataSet,
                    _currentBestClass,
                    _currentBestScores,
                    RetrievalSet, cases, query);
            }
        }


        public DialogueStateModel InitializeDialog(
            List<DataAttribute> answeredQuestions)
        {
            // RetrievalSet starts as the same list object as CaseBase; later steps assign new
            // lists to it rather than changing it, so CaseBase is not altered.
            RetrievalSet = CaseBase;
            CurrentCase = new DataCase() {Attributes = new List<DataAttribute>()};
            CurrentQuery = new List<AttributeType>();

            // An answered question is added once for each dataset attribute found among its
            // RelatedAttributes, and the query gets that related attribute, not the question's own
            // type; an answer whose related list holds none of the dataset's attributes is
            // dropped.
            foreach (var attributeType in _dataSet.AttributeTypes)
            {
                foreach (var answeredQuestion in answeredQuestions)
                {
                    AttributeType relatedAttribute =
                        answeredQuestion.AttributeType.RelatedAttributes.FirstOrDefault(
                            x => x.Id == attributeType.Id);
                    if (relatedAttribute != null)
                    {
                        CurrentQuery.Add(attributeType)   ;
                        CurrentCase.Attributes.Add(answeredQuestion);
                        break;
                    }
                }
            }

            // No scoring is done here, so Scores is left unchanged and the returned state carries
            // no class.
            var nextQuestionIndex =
                GetNextQuestionIndex(RetrievalSet, CurrentQuery);
            DialogueStateModel state = new DialogueStateModel
            {
                Question = nextQuestionIndex,
                DataClass = null,
                CurrentQuery = CurrentCase.Attributes
            };
            return state;
        }

        public void SaveAnswer(DataAttribute question)
        {
            // No check is made for an attribute already asked, so answering it again adds a second
            // entry to both the query and the case.
            CurrentQuery.Add(question.AttributeType);
            if (CurrentCase.Attributes == null)
                CurrentCase.Attributes = new List<DataAttribute>();
            CurrentCase.Attributes.Add(question);
            // The current case is not left out, since a live dialogue case is not stored in
            // CaseBase.
            QuerySimilarity(false);


            // The pairing is built only to pick the cases; the stored best scores are taken
            // again from Scores.
            var temp = Scores
                .OrderByDescending(x => x.Score)
                .Take(_retrievalSetSize)
                .Select(x => new { x.Case, x.Score })
                .ToList();
            // With an empty case base no scores exist, and RetrievalSet and the stored best class
            // keep their previous values.
            if (!temp.Any())
                return;
            // OrderByDescending is stable, so among tied top scores the case earliest in the
            // shuffled CaseBase decides the class.
            _currentBestClass = temp.FirstOrDefault().Case.DataClass;
            _currentBestScores = Scores.OrderByDescending(x => x.Score)
                .Take(_retrievalSetSize).ToList();
            RetrievalSet = temp.Select(x => x.Case).Take(_retrievalSetSize)
                .ToList();
        }

        /// <summary>
        /// Besides the next question, this lists every stored case that matches all asked
        /// attributes exactly under CheckIfEqual.
        /// </summary>
        public DialogueStateModel GetNextQuestion()
        {
            var nextQuestionIndex =
                GetNextQuestionIndex(RetrievalSet, CurrentQuery);
            var stateModel = new DialogueStateModel()
            {
                DataCasesWithSameAttributes = new List<DataCase>()
            };
            var askedQuestions = CurrentQuery.Count;
            stateModel.NumberOfAskedQuestions = askedQuestions;
            // Every case in CaseBase is checked, not just the retrieval set; with no questions
            // asked, askedQuestions is 0 and every case is listed.
            foreach (var dataCase in CaseBase)
            {
                int matchingAnswers = 0;
                foreach (var attributeType in CurrentQuery)
                {
                    var ans = dataCase.Attributes.FirstOrDefault(x =>
                        x.AttributeType.Id == attributeType.Id);
                    var currCaseAns = CurrentCase.Attributes.FirstOrDefault(x =>
                        x.AttributeType.Id == attributeType.Id);
                    // An attribute missing on either side cannot match, so a case that lacks any
                    // asked attribute is never listed.
                    if (currCaseAns != null && ans != null)
                    {
                        var isSame = CheckIfEqual(attributeType.Type, ans.Value,
                            currCaseAns.Value);
                        if (isSame == 1)
                            matchingAnswers++;
                    }
                }

                if (matchingAnswers == askedQuestions)
                    stateModel.DataCasesWithSameAttributes.Add(dataCase);
            }

            stateModel.Question = nextQuestionIndex;
            stateModel.CurrentQuery = CurrentCase.Attributes;
            // Class and scores are those stored by the last SaveAnswer; nothing is rescored here.
            stateModel.DataClass = _currentBestClass;
            stateModel.ScoreObjects = _currentBestScores;
            return stateModel;
        }

        public LeaveOneOutResultModel LeaveOneOutTest()
        {
            LeaveOneOutResultModel model = new LeaveOneOutResultModel();
            // leaveOut stays bound to this list, so when it is CaseBase, reassigning CaseBase in
            // each round changes neither which cases are tested nor their order.
            var leaveOut = TestCaseBase.Any() ? TestCaseBase : CaseBase;

            // These counters are never reset between rounds, so the model built at the end of the
            // last round covers all three rounds.
            int correct = 0;
            double questionsAsked = 0;
            int testedCases = 0;
            var longest = 0;
            var shortest = _dataSet.AttributeTypes.Count();
            for (int round = 0; round < 3; round++)
            {
                // Reshuffling changes which cases win ties in each round.
                CaseBase = CaseBase.OrderBy(y => Guid.NewGuid()).ToList();
                foreach (var patientCase in leaveOut)
                {
                    // testedCases keeps growing across rounds, so the share is divided by 3 to
                    // span all three; with 10 cases and 15 tested it reads 15 / 10 * 100 / 3 = 50.
                    progression = Math.Round((((double)testedCases/leaveOut.Count)*100)/3, 2);
                    // The copied Id lets QuerySimilarity(true) skip the tested case when it is
                    // itself in CaseBase; the answers start empty and are filled one question at a
                    // time.
                    CurrentCase = new DataCase()
                    {
                        Attributes = new List<DataAttribute>(),
                        DataClass = patientCase.DataClass,
                        Id = patientCase.Id
                    };
                    RetrievalSet = CaseBase;
                    CurrentQuery = new List<AttributeType>();
                    bool returnHighestscore = true;
                    var count = 0;
                    while (true)
                    {

                        var nextQuestion =
                            GetNextQuestionIndex(RetrievalSet, CurrentQuery);
                        // A dialogue also ends when the selection gives no further question, which
                        // counts as a full-length dialogue for shortest and longest.
                        if (nextQuestion == null) break;
                        AnswerFromTestedCase(patientCase, nextQuestion);
                        questionsAsked++;
                        count++;
                        var temp = Scores
                            .OrderByDescending(x => x.Score)
                            .Take(
                                _retrievalSetSize).ToList();
                        // The retrieval set narrows to the top-scoring cases after every answer,
                        // and the next question is chosen from it.
                        RetrievalSet = temp.Select(x => x.Case).ToList();

                        if (_thresholdFunction ==
                            (int) ThresholdFunctions.ScoreThresholdExceeded)
                        {
                            if (ScoreThresholdExceeded(_thresholdValue,
                                    temp.FirstOrDefault().Score))
                            {
                                break;
                            }
                        }
                        else if (_thresholdFunction ==
                                 (int) ThresholdFunctions
                                     .ClassDistributionThresholdExceeded)
                        {
                            // Only this rule switches the final classification to a majority vote
                            // over the top cases.
                            if (ClassDistributionThresholdExceeded(RetrievalSet,
                                    _thresholdValue))
                            {
                                returnHighestscore = false;
                                break;
                            }
                        }
                        else
                        {
                            // Any threshold setting other than the two above uses the average of
                            // the top scores.
                            if (AverageThresholdExceeded(_thresholdValue,
                                temp.Select(x => x.Score).ToList()))
                            {
                                break;
                            }
                        }
                    }

                    var topScores = Scores.OrderByDescending(x => x.Score)
                        .Take(_retrievalSetSize)
                        .ToList();
                    var classId = GetClassification(topScores, returnHighestscore);
                    if (classId == CurrentCase.DataClass.Id)
                        correct++;

                    testedCases++;
                    if (count > longest)
                        longest = count;
                    if (count < shortest)
                        shortest = count;
                }

                // Share of all possible questions actually asked; 90 questions over 30 tested
                // cases with 10 attributes give 90 / 300 = 0.3.
                var effectiveness =
                    questionsAsked / (testedCases * _dataSet.AttributeTypes.Count);

                var percentCorrect = Math.Round((double) correct / testedCases, 2);
                // Names are taken by position in each enum's sorted value array, using the stored
                // int as the index.
                var dt = (ThresholdFunctions[])Enum.GetValues(typeof(ThresholdFunctions));
                var at = (AttributeSelectionFunctions[])Enum.GetValues(typeof(AttributeSelectionFunctions));
                var st = (SimilartyFunctions[])Enum.GetValues(typeof(SimilartyFunctions));
                // A new model replaces the previous one every round, and only the one built in the
                // last round is returned.
                model = new LeaveOneOutResultModel
                {
                    NumberOfMatchingCases = correct,
                    CaseBaseCount = leaveOut.Count,
                    Effectiveness = effectiveness,
                    NumberOfQuestionsAsked = Math.Round(questionsAsked / testedCases, 2),
                    PercentCorrect = percentCorrect,
                    RetrievalSetSize = _retrievalSetSize,
                    ThresholdFunction = dt[_thresholdFunction].ToString(),
                    AttributeSelectionFunction = at[_attributeSelectionFunction].ToString(),
                    SimilartyFunction = st[_similartyFunction].ToString(),
                    ThresholdValue = _thresholdValue,
                    NumberOfQuestionsTotal = _dataSet.AttributeTypes.Count,
                    Shortest = shortest,
                    Longest = longest
                };
            }
            progression = 100;
            return model;
        }

        /// <summary>
        /// Asks the tested case the question and rescores. When the tested case has no value for
        /// it, the question counts as asked but no answer is added.
        /// </summary>
        protected void AnswerFromTestedCase(DataCase testedCase, AttributeType nextQuestion)
        {
            DataAttribute question =
                testedCase.Attributes.FirstOrDefault(x =>
                    x.AttributeType.Id == nextQuestion.Id);

            // The attribute is added to the query even when the tested case has no value, which
            // keeps it from being chosen again.
            CurrentQuery.Add(nextQuestion);
            if (question != null)
                CurrentCase.Attributes.Add(question);

            // Inference runs before scoring so that inferred answers already count in the new
            // scores.
            ApplyInference(question);
            QuerySimilarity(true);
        }

        /// <summary>
        /// Adds the answers that the chosen inference method draws from the last answer, and marks
        /// them as asked.
        /// </summary>
        protected void ApplyInference(DataAttribute question)
        {
            if (_inferenceMethod == (int) InferenceMethods.RuleBased)
            {

                // The rule-based inference replaces the answer list, so every inferred
                // attribute is then marked as asked in order to stop it being chosen
                // again.
                CurrentCase.Attributes =
                    InferenceModule.InferAnswers(_dataSet.Id,
                        CurrentCase.Attributes,
                        _dataSet.AttributeTypes);
                foreach (var attr in CurrentCase.Attributes)
                {
                    if (!CurrentQuery.Any(x =>
                            x.Id == attr.AttributeType.Id))
                        CurrentQuery.Add(attr.AttributeType);
                }
            }
            else if (_inferenceMethod == (int) InferenceMethods.DataBased)
            {
                List<DataAttribute> inferedAttributes =
                    InferenceModule.InferAnswersStatisticly(
                        AttributeRelations,
                        CurrentCase.Attributes,
                        _dataSet.AttributeTypes, question);
                foreach (var ans in inferedAttributes)
                {
                    if (!CurrentQuery.Any(x => x.Id == ans.AttributeType.Id))
                    {
                        CurrentQuery.Add(ans.AttributeType);
                        CurrentCase.Attributes.Add(ans);
                    }
                    else
                    {
                        // Answers added from a tested case are the same objects as in that case's
                        // attribute list, so overwriting a value here also changes that case's
                        // value in memory.
                        CurrentCase.Attributes.FirstOrDefault(x => x.AttributeType.Id == ans.AttributeType.Id).Value = ans.Value;
                    }
                }
            }
        }

        public bool ClassDistributionThresholdExceeded(
            List<DataCase> retrievalSet, double threshold)
        {
            var max = 0;
            foreach (var dataClass in _dataSet.DataClasses)
            {
                var count =
                    retrievalSet.Count(dataCase =>
                        dataCase.DataClass.Id == dataClass.Id);
                max = Math.Max(max, count);
            }

            // The largest single-class share must be strictly above the threshold: 3 of 5 cases of
            // one class gives 0.6, which exceeds 0.4; an empty set gives 0 / 0 = NaN, which
            // compares false.
            if (((double) max / retrievalSet.Count()) > threshold)
            {
                return true;
            }

            return false;
        }

        public bool ScoreThresholdExceeded(double threshold,
            double score)
        {
            // The comparison is strict, so a top score equal to the threshold does not end the
            // dialogue.
            if (score > threshold)
                return true;
            return false;
        }

        public bool AverageThresholdExceeded(double threshold,
            List<double> retrievalSetScores)
        {
            // Despite its name, count holds the sum of the scores; a mean of 0.5, 0.3 and 0.4 is
            // 0.4, which meets a threshold of 0.4, while an empty list gives NaN and returns
            // false.
            double count = retrievalSetScores.Sum(x => x);
            double percentSum = count / retrievalSetScores.Count();
            if (percentSum >= threshold)
            {
                return true;
            }

            return false;
        }

        public int GetClassification(List<ScoreObject> topScores,
            bool returnTopScore)
        {
            // The default is the class of the first retrieval case, or 0 when RetrievalSet is
            // empty; with an empty topScores list the vote below never runs and this default is
            // returned.
            var highestscoreclass =
                RetrievalSet.Select(x => x.DataClass.Id).FirstOrDefault();
            // The top case's class is used only when no other case shares its score and the caller
            // asked for it; ties or a false flag fall through to the vote.
            if (topScores.Count(x => x.Score == topScores.FirstOrDefault().Score) <=
                1 && returnTopScore)
            {
                return highestscoreclass;
            }

            int count = 0;
            // Classes are counted in order of first appearance, and only a strictly larger count
            // replaces the leader, so tied classes go to the one listed first; classes A, B, B, A,
            // C give A.
            foreach (var scoreObject in
                topScores.Select(x => x.Case.DataClass.Id).Distinct())
            {
                var tempCount = topScores.Count(x => x.Case.DataClass.Id ==
                                                     scoreObject);
                if (tempCount > count)
                {
                    highestscoreclass = scoreObject;
                    count = tempCount;
                }
            }

            return highestscoreclass;
        }

        public void WriteResultsToFile(string datasetName,
            int retrievalSetSize, string terminationMethod,
            string selectionFunction, string simFunction,
            string inferenceMethod, double threshold,
            double efficiency, double correct, int longest, int shortest)
        {
            var curDir = AppDomain.CurrentDomain.BaseDirectory;
            var result = "";
            // The Logs folder must already exist, since File.CreateText does not create missing
            // directories.
            var filePath = Path.Combine(curDir, "Content/Logs/Nacodae.txt");
            // Reading the old content, deleting the file and writing it back ahead of the new
            // block appends each run to the log.
            if (File.Exists(filePath))
            {
                using (StreamReader readBuffer = File.OpenText(filePath))
                {
                    result = readBuffer.ReadToEnd();
                }

                File.Delete(filePath);
            }

            using (StreamWriter writeBuffer = File.CreateText(filePath))
            {
                writeBuffer.WriteLine(result);
                writeBuffer.WriteLine("DataSet: " + datasetName);
                // The date and the numbers are written in the current culture's format.
                writeBuffer.WriteLine("Date: " + DateTime.Now);
                writeBuffer.WriteLine("Retrievel set size: " + retrievalSetSize);
                writeBuffer.WriteLine("Termination criteria: " + terminationMethod);
                writeBuffer.WriteLine("Attribute selection function: " + selectionFunction);
                writeBuffer.WriteLine("Similarty function: " + simFunction);
                writeBuffer.WriteLine("Inference method: " + inferenceMethod);
                writeBuffer.WriteLine("Threshold value: " + threshold);
                writeBuffer.WriteLine("PercentCorrect: " + correct);
                writeBuffer.WriteLine("Efficiency: " + efficiency);
                writeBuffer.WriteLine("Shortest dialogue: " + shortest);
                writeBuffer.WriteLine("Longest dialogue: " + longest);
                writeBuffer.WriteLine("");
            }
        }

        public List<RelatedAttributesSimulated> CheckForRelatedAttribute(int newQuestionId, string value)
        {
            using (var ctx = new DomainDbContext())
            {
                var inferedValue = ctx.RelatedAttributesSimulated.Where(x =>
                    x.AttributeId == newQuestionId && x.Value == value);
                // ToList runs the deferred query while the context is still open; returning the
                // query itself would run it after the context is disposed.
                return inferedValue.ToList();
            }
        }

        public List<Tuple<AttributeType, AttributeType, int, int, string>> RunAttributeCombiner()
        {
            // Relations are counted over the test cases when there are any, or otherwise over the
            // whole case base.
            var caseBase = TestCaseBase.Any() ? TestCaseBase : CaseBase;
            List<Tuple<AttributeType, AttributeType, int, int, string>> result =
                new List<Tuple<AttributeType, AttributeType, int, int, string>>();
            using (var dbCtx = new DomainDbContext())
            {
                foreach (var attribute in _dataSet.AttributeTypes)
                {
                    // Candidate values come from every stored attribute row of the dataset in the
                    // database, not only from the cases filtered below.
                    var uniqueValues = dbCtx.DataAttributes.Where(x =>
                            x.DataSet.Id == this._dataSet.Id &&
                            x.AttributeType.Id == attribute.Id).Select(x => x.Value)
                        .Distinct().ToList();
                    foreach (var uniqueValue in uniqueValues)
                    {
                        foreach (var attributeType in _dataSet.AttributeTypes)
                        {
                            if (attributeType.Id == attribute.Id)
                                continue;
                            var uniqueValuesInner =
                                dbCtx.DataAttributes
                                    .Where(x => x.DataSet.Id == this._dataSet.Id &&
                                                x.AttributeType.Id == attributeType.Id)
                                    .Select(x => x.Value)
                                    .Distinct().ToList();
                            // Each case must carry a value for the first attribute, since the
                            // lookup reads Value from FirstOrDefault without a null check; the
                            // same holds for the second attribute below.
                            var filteredCases = caseBase.Where(x =>
                                x.Attributes.FirstOrDefault(t =>
                                    t.AttributeType.Id == attribute.Id).Value ==
                                uniqueValue).ToList();
                            var filteredLength = filteredCases.Count;
                            // A value held by one case or none cannot support a relation, so such
                            // pairs are skipped.
                            if (filteredLength <= 1) continue;
                            foreach (var uniqueValueInner in uniqueValuesInner)
                            {
                                var count = 0;
                                foreach (var caseFiltered in filteredCases)
                                {
                                    if (caseFiltered.Attributes.FirstOrDefault(x =>
                                            x.AttributeType.Id ==
                                            attributeType.Id).Value ==
                                        uniqueValueInner)
                                        count++;
                                }

                                // With 20 cases holding the first value, at least 17 must share
                                // the second value, since 17 is 20 * 0.85, and that gives a stored
                                // probability of 0.85.
                                if (count >=
                                    filteredLength * 0.85) //85 % of same
                                {
                                    // The tuple holds both attributes, the match count, the
                                    // filtered count and the first attribute's value, but not the
                                    // matching value of the second attribute.
                                    result.Add(
                                        new Tuple<AttributeType, AttributeType,
                                            int, int, string>(attribute,
                                            attributeType, count,
                                            filteredLength, uniqueValue));
                                    // Only rows already saved in the database are checked here;
                                    // new rows are written by the single SaveChanges after every
                                    // loop.
                                    var storedRelation =
                                        dbCtx.RelatedAttributesSimulated
                                            .FirstOrDefault(x =>
                                                x.AttributeId ==
                                                attribute.Id &&
                                                x.RelatedAttributeId ==
                                                attributeType.Id &&
                                                x.Value == uniqueValue &&
                                                x.RelatedValue ==
                                                uniqueValueInner);
                                    if (storedRelation == null)
                                    {
                                        dbCtx.RelatedAttributesSimulated.Add(
                                            new RelatedAttributesSimulated()
                                            {
                                                AttributeId = attribute.Id,
                                                Probability = Math.Round(
                                                    (double) count /
                                                    filteredLength,
                                                    2),
                                                RelatedAttributeId =
                                                    attributeType.Id,
                                                RelatedValue = uniqueValueInner,
                                                Value = uniqueValue
                                            });
                                    }
                                }
                            }
                        }
                    }
                }

                dbCtx.SaveChanges();
            }

            return result;
        }
    }
}

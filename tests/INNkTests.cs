/*
 * Checks INNk on a small data set written by SQL, where attribute 200 is answered true first, and
 * on the acute inflammations data set by leave-one-out. The single-dialogue tests cover the choice
 * of question under local and global scoring and the stop once the nearest cases share one class.
 * The leave-one-out tests pin the question counts at the two extremes of k.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.DTO;
using Domain.DTO.DialogueModels;
using Domain.Implementation;
using Domain.Implementation.Master.Implementation;
using Xunit;

namespace Tests
{
    public class INNkTests
    {
        // Data set 11: three yes/no attributes (200-202) and six cases of class X (40) or Y (41).
        // After "200 = true" the three nearest are cases 1, 2 (X) and 6 (Y): the target class is X.
        // Among them attribute 201 separates X best; over the whole case base it is 202.
        private const string SmallDataSet = @"
INSERT INTO DataSets VALUES (11, 'Small', 1, 3, 0, 0.5);
INSERT INTO DataClasses VALUES (40, 'X', 11), (41, 'Y', 11);
INSERT INTO AttributeTypes VALUES (200, 'A', 1, 0, 0, 'A?', 0, NULL, 11), (201, 'B', 1, 0, 0, 'B?', 1, NULL, 11), (202, 'C', 1, 0, 0, 'C?', 2, NULL, 11);
INSERT INTO DataCases VALUES (101, 0, 40, 11), (102, 0, 40, 11), (103, 0, 40, 11), (104, 0, 40, 11), (105, 0, 41, 11), (106, 0, 41, 11);
INSERT INTO DataAttributes (Value, AttributeType_Id, DataSet_Id, DataCase_Id) VALUES
 ('true', 200, 11, 101), ('true', 201, 11, 101), ('true', 202, 11, 101),
 ('true', 200, 11, 102), ('true', 201, 11, 102), ('true', 202, 11, 102),
 ('false', 200, 11, 103), ('false', 201, 11, 103), ('true', 202, 11, 103),
 ('false', 200, 11, 104), ('false', 201, 11, 104), ('true', 202, 11, 104),
 ('false', 200, 11, 105), ('true', 201, 11, 105), ('false', 202, 11, 105),
 ('true', 200, 11, 106), ('false', 201, 11, 106), ('true', 202, 11, 106);";

        /// <summary>
        /// Rebuilds the database with the small data set, starts a dialogue with no answers and
        /// answers the first attribute type, 200, with true; similarity function 1, attribute
        /// selection 1 and inference method 0 stay fixed.
        /// </summary>
        private static INNk AnsweredA(int k, string localOrGlobal, out DataSet dataSet)
        {
            TestDatabase.Create(SmallDataSet);
            dataSet = DatasetRepository.GetById(11);
            var innk = new INNk(dataSet, k, localOrGlobal, 1, 1, 0);
            innk.InitializeDialog(new List<DataAttribute>());
            innk.SaveAnswer(new DataAttribute { AttributeType = dataSet.AttributeTypes[0], Value = "true" });
            return innk;
        }

        [Theory]
        [InlineData("local", 201)]
        [InlineData("global", 202)]
        public void NextQuestionFavoursTheTargetClass(string localOrGlobal, int question)
        {
            var state = AnsweredA(3, localOrGlobal, out _).GetNextQuestion();

            // Locally, among 101, 102 and 106, B = true scores +2 for 101 and 102, while C = true
            // scores 2 - 1 = 1 because of 106; over the case base B gives 2 - 1 = 1 (105) and C
            // gives 4 - 1 = 3 (106).
            Assert.Equal(question, state.Question.Id);
            Assert.Equal("X", state.DataClass.Name);
            Assert.Equal(new[] { 101, 102, 106 }, state.ScoreObjects.Select(x => x.Case.Id).OrderBy(x => x));
            // The saved answer to 200 counts as one asked question.
            Assert.Equal(1, state.NumberOfAskedQuestions);
        }

        [Fact]
        public void DialogueStopsWhenAllNearestShareTheTargetClass()
        {
            var innk = AnsweredA(2, "local", out var dataSet);
            innk.SaveAnswer(new DataAttribute { AttributeType = dataSet.AttributeTypes[1], Value = "true" });

            // With k = 2 and A and B both true, the two nearest are 101 and 102, the only cases
            // holding both, and both are X, so no question is left to ask.
            var state = innk.GetNextQuestion();

            Assert.Null(state.Question);
            Assert.Equal("X", state.DataClass.Name);
            Assert.Equal(new[] { 101, 102 }, state.ScoreObjects.Select(x => x.Case.Id).OrderBy(x => x));
        }

        [Theory]
        [InlineData("local")]
        [InlineData("global")]
        [InlineData("model")]
        public void LeaveOneOutAsksUntilTheNearestAgree(string localOrGlobal)
        {
            TestDatabase.Create();
            ImportDataSetRepository.AddAcuteInflammationsDataSet();
            var dataSet = DatasetRepository.GetById(1);

            var one = new INNk(dataSet, 1, localOrGlobal, 0, 2, 0);
            var result = one.LeaveOneOutTest();
            // With k = 1 the single nearest case always agrees with itself, so each tested case
            // stops after exactly one answer.
            Assert.Equal(new[] { 1, 1 }, new[] { result.Shortest, result.Longest });
            Assert.Equal(100, one.GetProgression());
            Assert.Equal(localOrGlobal, result.LocalOrGlobal);
            // Similarity function 0 and attribute selection function 2 print as these enum names.
            Assert.Equal("iNNk", result.SimilartyFunction);
            Assert.Equal("OccuranceFrequency", result.AttributeSelectionFunction);

            var all = new INNk(dataSet, 12, localOrGlobal, (int) SimilartyFunctions.Jackard, 2, 0).LeaveOneOutTest();
            // With k = 12 the nearest cases always mix classes, so each dialogue runs until all
            // six attributes are asked.
            Assert.Equal(new[] { 6, 6, 6 }, new[] { all.Shortest, all.Longest, all.NumberOfQuestionsTotal });
            Assert.Equal(12, all.K);
            Assert.Equal(12, all.CaseBaseCount);
            // With every other case as a neighbour, the target class is the majority of the other
            // eleven: never the tested case's own class in these balanced classes, as long as the
            // tested case is left out of the scoring.
            Assert.Equal(0, all.NumberOfMatchingCases);
        }
    }
}

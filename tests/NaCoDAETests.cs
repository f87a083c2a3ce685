/*
 * Exercises NaCoDAE dialogues on imported data sets through leave-one-out runs, checking dialogue
 * lengths, result fields, inference methods, the attribute combiner and the results log. Each test
 * first calls TestDatabase.Create, which points the data directory at a fresh database, so imports
 * and id lookups such as GetById(1) start from the same stored state. INNk runs alongside NaCoDAE
 * once, on the same damaged case.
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
    public class NaCoDAETests
    {
        [Theory]
        [InlineData(ThresholdFunctions.ScoreThresholdExceeded)]
        [InlineData(ThresholdFunctions.ClassDistributionThresholdExceeded)]
        [InlineData(ThresholdFunctions.AverageThresholdExceeded)]
        public void LeaveOneOutStopsByTheThresholdFunctionUnderEachSelection(ThresholdFunctions thresholdFunction)
        {
            TestDatabase.Create();
            ImportDataSetRepository.AddAcuteInflammationsDataSet();
            var dataSet = DatasetRepository.GetById(1);

            // The int array is cast to AttributeSelectionFunctions by the foreach itself, so every
            // threshold function is tried under selections 0, 1 and 2.
            foreach (AttributeSelectionFunctions selection in new[] { 0, 1, 2 })
            {
                var never = new NaCoDAE(dataSet, 3, 2, (int) thresholdFunction, 1, (int) selection);
                var result = never.LeaveOneOutTest();
                // Shortest, longest and the question count must all be 6, so no dialogue ends
                // early under any pairing.
                Assert.Equal(new[] { 6, 6, 6 }, new[] { result.Shortest, result.Longest, (int) result.NumberOfQuestionsAsked });
                Assert.Equal(12, result.CaseBaseCount);
                Assert.InRange(result.PercentCorrect, 0, 1);
                // The result records the threshold and selection functions by their enum names, so
                // both are compared through ToString.
                Assert.Equal(thresholdFunction.ToString(), result.ThresholdFunction);
                Assert.Equal(selection.ToString(), result.AttributeSelectionFunction);
                // After a completed run, GetProgression on the same instance reports 100.
                Assert.Equal(100, never.GetProgression());

                var always = new NaCoDAE(dataSet, 3, -1, (int) thresholdFunction, 1, (int) selection).LeaveOneOutTest();
                Assert.Equal(new[] { 1, 1 }, new[] { always.Shortest, always.Longest });
            }
        }

        [Fact]
        public void LeaveOneOutAsksPastAValueACaseLacks()
        {
            TestDatabase.Create();
            ImportDataSetRepository.AddAcuteInflammationsDataSet();
            var dataSet = DatasetRepository.GetById(1);
            var nacodae = new NaCoDAE(dataSet, 3, 2, 0, 1, 0);
            var innk = new INNk(dataSet, 12, "global", (int) SimilartyFunctions.Jackard, 2, 0);
            // Removing the first attribute of the first stored case leaves that case without a
            // value, yet the dialogue must still reach six questions rather than stop on the gap.
            nacodae.CaseBase[0].Attributes.RemoveAt(0);
            innk.CaseBase[0].Attributes.RemoveAt(0);

            Assert.Equal(6, nacodae.LeaveOneOutTest().Longest);
            Assert.Equal(6, innk.LeaveOneOutTest().Longest);
        }

        [Fact]
        public void NumericValuesCompareUnderTheInvariantCultureAndAZeroRange()
        {
            TestDatabase.Create();
            // MinRange equals MaxRange, so the numeric range is zero.
            var attribute = new AttributeType { Id = 1, Type = (int) AttributeEnumType.Integer, MinRange = 5, MaxRange = 5 };
            var nacodae = new NaCoDAE(DatasetRepository.GetById(1), simFunc: (int) SimilartyFunctions.iNNk)
            {
                CaseBase = new[] { "5", "6" }.Select(v => Build.Case(1, new List<AttributeType> { attribute }, v)).ToList(),
                CurrentCase = Build.Case(1, new List<AttributeType> { attribute }, "5"),
                CurrentQuery = new List<AttributeType> { attribute }
            };

            nacodae.QuerySimilarity();
            // The equal value "5" must score 1 and "6" must score 0 even though the range is zero.
            Assert.Equal(new[] { 1d, 0d }, nacodae.Scores.Select(x => x.Score));
            // "3.5" and "35" must not compare as equal, which holds when the dot is read as a
            // decimal point rather than a group separator.
            Assert.Equal(-1, nacodae.CheckIfEqual((int) AttributeEnumType.Double, "3.5", "35"));
        }

        [Fact]
        public void RuleBasedInferenceAnswersQuestionsOfDataSetSix()
        {
            TestDatabase.Create();
            ImportDataSetRepository.AddSmokingDataSet();
            var dataSet = DatasetRepository.GetById(6);

            // Without inference, the smoking data set needs eight questions; rule-based inference
            // must answer some of them.
            Assert.Equal(8, new NaCoDAE(dataSet, 3, 2, 0, 1, 0, (int) InferenceMethods.None).LeaveOneOutTest().NumberOfQuestionsAsked);
            Assert.True(new NaCoDAE(dataSet, 3, 2, 0, 1, 0, (int) InferenceMethods.RuleBased).LeaveOneOutTest().NumberOfQuestionsAsked < 8);
        }

        [Fact]
        public void AttributeCombinerStoresTheRelationsThatDataBasedInferenceReads()
        {
            TestDatabase.Create();
            ImportDataSetRepository.AddAcuteInflammationsDataSet();
            var dataSet = DatasetRepository.GetById(1);
            var ids = dataSet.AttributeTypes.Select(x => x.Id).ToList();
            // Before any relations are stored, data-based inference asks all six questions, the
            // same as the baseline.
            Assert.Equal(6, new NaCoDAE(dataSet, 3, 2, 0, 1, 0, (int) InferenceMethods.DataBased).LeaveOneOutTest().NumberOfQuestionsAsked);

            var rules = new NaCoDAE(dataSet).RunAttributeCombiner();
            new NaCoDAE(dataSet).RunAttributeCombiner();

            var stored = DataAttributeRepository.GetAttributeRelations(ids);
            Assert.NotEmpty(rules);
            Assert.Equal(rules.Count, stored.Count);
            // Each kept rule needs Item3 to be at least 85 percent of Item4; with Item4 = 20,
            // Item3 must be 17 or more.
            Assert.All(rules, r => Assert.True(r.Item3 >= r.Item4 * 0.85));
            // Once relations are stored, data-based inference must answer at least one question
            // itself.
            Assert.True(new NaCoDAE(dataSet, 3, 2, 0, 1, 0, (int) InferenceMethods.DataBased).LeaveOneOutTest().NumberOfQuestionsAsked < 6);
            var lumbar = stored.First();
            Assert.Contains(new NaCoDAE(dataSet).CheckForRelatedAttribute(lumbar.AttributeId, lumbar.Value), x => x.Id == lumbar.Id);
        }

        [Fact]
        public void WriteResultsToFileAppends()
        {
            var log = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Content/Logs/Nacodae.txt");
            // The log is cleared first so the text read back comes only from the two writes below.
            System.IO.File.Delete(log);
            TestDatabase.Create();
            var nacodae = new NaCoDAE(DatasetRepository.GetById(1));

            nacodae.WriteResultsToFile("first", 5, "t", "s", "f", "i", 0.4, 0.5, 0.75, 6, 1);
            nacodae.WriteResultsToFile("second", 5, "t", "s", "f", "i", 0.4, 0.5, 0.75, 6, 1);

            var text = System.IO.File.ReadAllText(log);
            // "first" must come before "second", showing the second write appends rather than
            // overwrites.
            Assert.True(text.IndexOf("DataSet: first") < text.IndexOf("DataSet: second"));
            Assert.Contains("PercentCorrect: 0.75", text);
        }
    }
}

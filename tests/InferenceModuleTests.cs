/*
 * Exercises both ways InferenceModule fills in answers: the fixed rules for data set 6 over
 * attributes 120-123, and the statistical chain that follows simulated relations from a new
 * answer. In the chain tests, extra arguments change how many suggestions come back and how far
 * the chain runs.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.DTO;
using Domain.Implementation;
using Xunit;

namespace Tests
{
    public class InferenceModuleTests
    {
        // Data set 6's visualized coefficient, standard error and confidence bounds.
        private static readonly List<AttributeType> Smoking = Enumerable.Range(120, 4).Select(id => Build.Attribute(id, AttributeEnumType.Integer)).ToList();

        private static List<DataAttribute> Answers(params (int id, string value)[] answers)
        {
            // An id outside 120-123 makes First throw.
            return answers.Select(a => new DataAttribute { AttributeType = Smoking.First(x => x.Id == a.id), Value = a.value }).ToList();
        }

        private static string ValueOf(List<DataAttribute> answers, int id)
        {
            // Null when the attribute got no value.
            return answers.FirstOrDefault(x => x.AttributeType.Id == id)?.Value;
        }

        [Fact]
        public void DataSetSixRules()
        {
            var coefficientOne = InferenceModule.InferAnswers(6, Answers((120, "1"), (121, "")), Smoking);
            // Answering 120 with "1" fills 121, 122 and 123 with "0", and the empty 121 reads "0"
            // afterwards.
            Assert.Equal(new[] { "0", "0", "0" }, new[] { 121, 122, 123 }.Select(id => ValueOf(coefficientOne, id)));

            // 120 follows from other answers: 123 = 5 gives 2, 123 = 0 with 121 = 4 gives 3, 122 =
            // 0 gives 1, while a given 120 of 7 stays 7.
            Assert.Equal("2", ValueOf(InferenceModule.InferAnswers(6, Answers((123, "5")), Smoking), 120));
            Assert.Equal("3", ValueOf(InferenceModule.InferAnswers(6, Answers((123, "0"), (121, "4")), Smoking), 120));
            Assert.Equal("1", ValueOf(InferenceModule.InferAnswers(6, Answers((122, "0")), Smoking), 120));
            Assert.Equal("7", ValueOf(InferenceModule.InferAnswers(6, Answers((120, "7"), (123, "5")), Smoking), 120));
            // For data set 5 no rule applies, so only the one answer comes back.
            Assert.Single(InferenceModule.InferAnswers(5, Answers((123, "5")), Smoking));
        }

        [Fact]
        public void StatisticalChainFollowsThresholdLimitAndStop()
        {
            var attributes = Enumerable.Range(1, 4).Select(id => Build.Attribute(id, AttributeEnumType.Bool)).ToList();
            var relations = new List<RelatedAttributesSimulated>
            {
                new RelatedAttributesSimulated { AttributeId = 1, Value = "true", RelatedAttributeId = 2, RelatedValue = "false", Probability = 0.9 },
                new RelatedAttributesSimulated { AttributeId = 1, Value = "true", RelatedAttributeId = 3, RelatedValue = "true", Probability = 0.95 },
                new RelatedAttributesSimulated { AttributeId = 3, Value = "true", RelatedAttributeId = 4, RelatedValue = "false", Probability = 0.86 }
            };
            var answer = new DataAttribute { AttributeType = attributes[0], Value = "true" };
            var query = new List<DataAttribute> { answer };

            var strongest = InferenceModule.InferAnswersStatisticly(relations, query, attributes, answer);
            // Attribute 1 = true points at 2 with 0.9 and at 3 with 0.95; by default only the
            // strongest, 3 = true, is suggested.
            Assert.Equal(3, Assert.Single(strongest).AttributeType.Id);
            Assert.Equal("true", strongest[0].Value);

            // With the extra arguments 0, 1 and 2 both suggestions come back, strongest first.
            Assert.Equal(new[] { 3, 2 }, InferenceModule.InferAnswersStatisticly(relations, query, attributes, answer, 0, 1, 2).Select(x => x.AttributeType.Id));
            // The fifth argument is a minimum probability that admits an equal one: 0.9 keeps the
            // 0.9 relation and 0.91 drops it.
            Assert.Equal(new[] { 2 }, InferenceModule.InferAnswersStatisticly(relations.Take(1).ToList(), query, attributes, answer, 0.9).Select(x => x.AttributeType.Id));
            Assert.Empty(InferenceModule.InferAnswersStatisticly(relations.Take(1).ToList(), query, attributes, answer, 0.91));
            // The chain moves on to attribute 3 and then stops where no relation matches.
            Assert.Equal(new[] { 3, 4 }, InferenceModule.InferAnswersStatisticly(relations, query, attributes, answer, 0, 5).Select(x => x.AttributeType.Id));
            // The next step follows the value just suggested, 3 = false, not the answer's value.
            var chain = new List<RelatedAttributesSimulated>
            {
                new RelatedAttributesSimulated { AttributeId = 1, Value = "true", RelatedAttributeId = 3, RelatedValue = "false", Probability = 0.9 },
                new RelatedAttributesSimulated { AttributeId = 3, Value = "false", RelatedAttributeId = 4, RelatedValue = "true", Probability = 0.9 }
            };
            Assert.Equal(new[] { 3, 4 }, InferenceModule.InferAnswersStatisticly(chain, query, attributes, answer, 0, 2).Select(x => x.AttributeType.Id));
            // No answer gives no suggestion.
            Assert.Empty(InferenceModule.InferAnswersStatisticly(relations, query, attributes, null));
            query.Add(new DataAttribute { AttributeType = attributes[2], Value = "false" });
            // Once attribute 3 is already in the query the strongest suggestion is gone, and
            // attribute 2 is not offered in its place.
            Assert.Empty(InferenceModule.InferAnswersStatisticly(relations, query, attributes, answer));
        }
    }
}

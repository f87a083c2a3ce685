/*
 * Checks SelectionStrategies on small cases built in memory: entropy and information gain, numeric
 * split points, splits on bool, numeric and multiple-choice attributes, and the magic and
 * heterogeneity pickers. No database is used; Build.Case fills values in the order of the
 * attribute list and assigns the class by id, and Classes holds the two class ids shared by the
 * tests.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.DTO;
using Domain.DTO.DialogueModels;
using Domain.Implementation;
using Xunit;

namespace Tests
{
    public class SelectionStrategiesTests
    {
        private static readonly List<DataClass> Classes = new List<DataClass> { new DataClass { Id = 1 }, new DataClass { Id = 2 } };

        [Fact]
        public void EntropyAndGainPickTheAttributeThatSeparatesTheClasses()
        {
            var attributes = new List<AttributeType> { Build.Attribute(1, AttributeEnumType.Bool), Build.Attribute(2, AttributeEnumType.Bool) };
            var cases = new List<DataCase>
            {
                Build.Case(1, attributes, "true", "true"),
                Build.Case(1, attributes, "true", "false"),
                Build.Case(2, attributes, "false", "true"),
                Build.Case(2, attributes, "false", "false")
            };

            // Two cases in each of two classes give entropy -2 × 0.5 × log2(0.5) = 1.
            Assert.Equal(1.0, SelectionStrategies.GetEntropy(cases, Classes), 6);
            // An empty case list gives entropy 0.
            Assert.Equal(0.0, SelectionStrategies.GetEntropy(new List<DataCase>(), Classes));
            // Child entropies are weighted by child size: a split that separates nothing gains 0.
            Assert.Equal(1.0, SelectionStrategies.GetGain(cases, SelectionStrategies.SplitOnAttribute(attributes[0], cases), Classes), 6);
            // Attribute 2 puts one case of each class in each child, so gain stays 0.
            Assert.Equal(0.0, SelectionStrategies.GetGain(cases, SelectionStrategies.SplitOnAttribute(attributes[1], cases), Classes), 6);
            var dataSet = new DataSet { DataClasses = Classes };
            // The candidate list is reversed so the pick cannot come from list order alone.
            Assert.Same(attributes[0], SelectionStrategies.GetBestAttributeByEntropy(cases, attributes.AsEnumerable().Reverse().ToList(), dataSet));
        }

        [Fact]
        public void SplitPointForOneOddAndEvenCounts()
        {
            // A single value is its own split point.
            Assert.Equal(7, SelectionStrategies.GetSplitPoint(new List<double> { 7 }));
            // Five values give 2, the second value, not the middle 3.
            Assert.Equal(2, SelectionStrategies.GetSplitPoint(new List<double> { 1, 2, 3, 4, 5 }));
            // An even count averages the two middle values: (3 + 5) / 2 = 4.
            Assert.Equal(4, SelectionStrategies.GetSplitPoint(new List<double> { 1, 3, 5, 9 }));
        }

        [Fact]
        public void NumericSplitReadsCommaDecimalsAndLeavesOutUnknownValues()
        {
            var attributes = new List<AttributeType> { Build.Attribute(1, AttributeEnumType.Double) };
            var cases = new[] { "1,5", "2.5", "?", "4,5", "3" }.Select(v => Build.Case(1, attributes, v)).ToList();

            // "1,5" and "4,5" read as 1.5 and 4.5, and "?" is left out before sorting.
            Assert.Equal(new List<double> { 1.5, 2.5, 3, 4.5 }, SelectionStrategies.GetSortedValues(attributes[0], cases));
            var split = SelectionStrategies.SplitOnNumeric(attributes[0], cases);
            // The split point of 1.5, 2.5, 3, 4.5 is (2.5 + 3) / 2 = 2.75, so 1.5 and 2.5 go below
            // it, in input order.
            Assert.Equal(new[] { "1,5", "2.5" }, split[0].Select(x => x.Attributes[0].Value));
            Assert.Equal(new[] { "4,5", "3" }, split[1].Select(x => x.Attributes[0].Value));
            // With only unknown values there is no split, and the result is empty.
            Assert.Empty(SelectionStrategies.SplitOnNumeric(attributes[0], cases.Where(x => x.Attributes[0].Value == "?").ToList()));
        }

        [Fact]
        public void BooleanAndMultipleChoiceSplits()
        {
            var attributes = new List<AttributeType> { Build.Attribute(1, AttributeEnumType.Bool), Build.Attribute(2, AttributeEnumType.MultiSelect, "a", "b", "c") };
            var cases = new List<DataCase>
            {
                Build.Case(1, attributes, "true", "a"),
                Build.Case(1, attributes, "True", "a"),
                Build.Case(2, attributes, "false", "c")
            };

            var boolSplit = SelectionStrategies.SplitOnAttribute(attributes[0], cases);
            // Only lowercase "true" matches, so the "True" case lands in neither group.
            Assert.Same(cases[0], Assert.Single(boolSplit[0]));
            Assert.Same(cases[2], Assert.Single(boolSplit[1]));
            var choiceSplit = SelectionStrategies.SplitOnAttribute(attributes[1], cases);
            // Three choices give only two groups, "a" with two cases and "c" with one, so an
            // unused choice gets no group.
            Assert.Equal(new[] { 2, 1 }, choiceSplit.Select(x => x.Count));
        }

        [Fact]
        public void MagicSelectionTakesAnAttributeTheBestScoringCaseLacks()
        {
            var attributes = new List<AttributeType> { Build.Attribute(1, AttributeEnumType.Bool), Build.Attribute(2, AttributeEnumType.Bool) };
            var best = Build.Case(1, attributes, "true");
            var cases = new List<DataCase> { best, Build.Case(2, attributes, "false", "true") };
            var scores = new List<ScoreObject> { new ScoreObject { Case = best, Score = 1 } };

            // The best-scoring case has no value for attribute 2 and attribute 1 was already
            // asked, so attribute 2 is picked.
            Assert.Same(attributes[1], SelectionStrategies.GetBestAttributeByMagic(new DataSet { AttributeTypes = attributes }, best.DataClass, scores, cases, cases, attributes.Take(1).ToList()));
        }

        [Fact]
        public void HeterogeneityCountsKnownValuesOnly()
        {
            var attributes = new List<AttributeType> { Build.Attribute(1, AttributeEnumType.Bool), Build.Attribute(2, AttributeEnumType.Bool), Build.Attribute(3, AttributeEnumType.Bool) };
            var dataSet = new DataSet { AttributeTypes = attributes };
            var cases = new List<DataCase>
            {
                Build.Case(1, attributes, "true", "?", "true"),
                Build.Case(2, attributes, "false", "?", "?")
            };

            // Attribute 1 is known in both cases and differs by class; attribute 2 is never picked
            // because it is known nowhere.
            Assert.Same(attributes[0], SelectionStrategies.GetBestAttributeHeterogenous(dataSet, cases, new List<AttributeType>()));
            Assert.Same(attributes[2], SelectionStrategies.GetBestAttributeHeterogenous(dataSet, cases, new List<AttributeType> { attributes[0] }));
            // With attributes 1 and 3 excluded, only the all-unknown attribute 2 remains, and null
            // is returned.
            Assert.Null(SelectionStrategies.GetBestAttributeHeterogenous(dataSet, cases, new List<AttributeType> { attributes[0], attributes[2] }));
        }
    }
}

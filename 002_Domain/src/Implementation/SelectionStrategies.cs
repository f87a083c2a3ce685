/*
 * Scores the attributes of a set of data cases to pick which one to split on or ask about next.
 * The entropy path splits the cases on each candidate attribute by its type: true/false, two sides
 * of a middle value, or one subset per multi-select option. It weighs each split by information
 * gain in bits and keeps the highest. Two other selectors work from a retrieval set and the
 * attributes already in a query: one looks at values in cases outside the current best class, the
 * other counts known values. No state is kept between calls.
 */
using Domain.DTO;
using Domain.DTO.DialogueModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Implementation
{
    public static class SelectionStrategies
    {
        /// <summary>
        /// Returns the attribute with the highest gain. On equal gains the earlier attribute stays,
        /// and an empty attribute list gives null. Each attribute passed in needs a bool, numeric
        /// or multi-select type, because SplitOnAttribute returns null for any other type and
        /// GetGain iterates its result.
        /// </summary>
        public static AttributeType GetBestAttributeByEntropy(List<DataCase> cases, List<AttributeType> attributes, DataSet dataSet)
        {
            // Starting at Double.MinValue lets the first attribute win even when its gain is zero.
            var max = Double.MinValue;
            AttributeType bestAttribute = null;

            var dataClasses = dataSet.DataClasses;

            foreach (var attribute in attributes)
            {
                var splitOnAttribute = SplitOnAttribute(attribute, cases);
                var gain = GetGain(cases, splitOnAttribute, dataClasses);

                if (gain > max)
                {
                    max = gain;
                    bestAttribute = attribute;
                }
            }

            return bestAttribute;
        }

        /// <summary>
        /// Gain is the parent entropy minus the weighted child entropies. For example, a parent
        /// with 2 cases of class A and 2 of class B has entropy 1. Splitting it into [A,A] and
        /// [B,B] gives children of entropy 0, so the gain is 1. Cases that land in no child add
        /// nothing to the sum, so the weights can total less than one.
        /// </summary>
        public static double GetGain(List<DataCase> cases, List<List<DataCase>> childCases, List<DataClass> dataClasses)
        {
            double sumEntroypChild = 0;

            foreach (var childCase in childCases)
            {
                // Each child's entropy is weighted by its share of the cases.
                sumEntroypChild += (double) childCase.Count / cases.Count * GetEntropy(childCase, dataClasses);
            }

            var entropyParent = GetEntropy(cases, dataClasses);

            return entropyParent - sumEntroypChild;
        }

        /// <summary>
        /// Shannon entropy in bits over the given classes. For 3 cases of A and 1 of B: -(0.75·log2
        /// 0.75 + 0.25·log2 0.25) ≈ 0.811. An empty case list returns 0.
        /// </summary>
        public static double GetEntropy(List<DataCase> dataCases, List<DataClass> dataClasses)
        {
            double sum = 0;
            var dataCount = dataCases.Count;

            foreach (var dataClass in dataClasses)
            {
                // Classes are matched by Id. A case whose class is not in dataClasses still counts
                // in dataCount but adds to no term.
                var count = dataCases.Count(dataCase => dataCase.DataClass.Id == dataClass.Id);
                var quotion = (double)count / dataCount;
                // Skipping absent classes avoids 0·log(0), which would make the sum NaN.
                if (count > 0)
                    sum = sum + (-quotion * Math.Log(quotion, 2));
            }

            return sum;
        }

        /// <summary>
        /// Picks the split method from the attribute's type code.
        /// </summary>
        public static List<List<DataCase>> SplitOnAttribute(AttributeType attribute, List<DataCase> dataCases)
        {
            if (attribute.Type == (int)AttributeEnumType.Bool)
            {
                return SplitOnBoolean(attribute, dataCases);
            }
            else if (attribute.Type == (int)AttributeEnumType.Double || attribute.Type == (int)AttributeEnumType.Integer)
            {
                return SplitOnNumeric(attribute, dataCases);
            }
            else if (attribute.Type == (int)AttributeEnumType.MultiSelect)
            {
                return SplitOnMulitpleChoice(attribute, dataCases);
            }

            return null;
        }

        /// <summary>
        /// Always returns two lists, true first, then false. A case drops out of both if it lacks
        /// the attribute or holds anything other than the exact lowercase strings "true" or
        /// "false".
        /// </summary>
        public static List<List<DataCase>> SplitOnBoolean(AttributeType attribute, List<DataCase> dataCases)
        {
            var trueSet = new List<DataCase>();
            var falseSet = new List<DataCase>();

            foreach (var dataCase in dataCases)
            {
                // Only the first entry with a matching attribute Id is used.
                var attr = dataCase.Attributes.FirstOrDefault(x => x.AttributeType.Id == attribute.Id);
                if (attr != null)
                {
                    if (attr.Value == "true")
                    {
                        trueSet.Add(dataCase);
                    }
                    else if (attr.Value == "false")
                    {
                        falseSet.Add(dataCase);
                    }
                }
            }

            return new List<List<DataCase>>()
            {
                trueSet,
                falseSet
            };
        }

        /// <summary>
        /// Returns the cases at or below the split point first, then those above it.
        /// </summary>
        public static List<List<DataCase>> SplitOnNumeric(AttributeType attribute, List<DataCase> dataCases)
        {
            var values = GetSortedValues(attribute, dataCases);

            if (values.Count == 0)
                return new List<List<DataCase>>();

            var splitPoint = GetSplitPoint(values);

            var smallerSet = new List<DataCase>();
            var largerSet = new List<DataCase>();

            foreach (var dataCase in dataCases)
            {
                var attr = dataCase.Attributes.FirstOrDefault(x => x.AttributeType.Id == attribute.Id);
                // "?" marks an unknown value. Such cases, like cases lacking the attribute, join
                // neither subset.
                if (attr != null && attr.Value != "?")
                {
                    // Replacing the comma lets "2,5" parse as 2.5 under the invariant culture.
                    // Text that is not a number makes Double.Parse throw.
                    var value = Double.Parse(attr.Value.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);

                    // A value equal to the split point goes to the smaller set.
                    if (value <= splitPoint)
                        smallerSet.Add(dataCase);
                    else
                        largerSet.Add(dataCase);
                }
            }

            return new List<List<DataCase>>()
            {
                smallerSet,
                largerSet
            };
        }

        /// <summary>
        /// One subset per option, in the order of attribute.MultiSelects. A case matches when its
        /// value equals the option's Name exactly.
        /// </summary>
        public static List<List<DataCase>> SplitOnMulitpleChoice(AttributeType attribute, List<DataCase> dataCases)
        {
            var liste = new List<List<DataCase>>();

            foreach (var multiSelect in attribute.MultiSelects)
            {
                var set = new List<DataCase>();
                foreach (var dataCase in dataCases)
                {
                    var attr = dataCase.Attributes.FirstOrDefault(x => x.AttributeType.Id == attribute.Id);
                    if (attr != null)
                    {
                        if (attr.Value == multiSelect.Name)
                            set.Add(dataCase);
                    }
                }
                // Options no case holds are left out, so the list can be shorter than MultiSelects
                // or empty.
                if (set.Any())
                    liste.Add(set);
            }

            return liste;
        }

        /// <summary>
        /// Uses the same unknown-value and parsing rules as SplitOnNumeric, so the split point
        /// comes from the values being split.
        /// </summary>
        public static List<double> GetSortedValues(AttributeType attribute, List<DataCase> dataCases)
        {
            var values = new List<double>();
            foreach (var dataCase in dataCases)
            {
                var attr = dataCase.Attributes.FirstOrDefault(x => x.AttributeType.Id == attribute.Id);
                if (attr != null && attr.Value != "?")
                {
                    values.Add(Double.Parse(attr.Value.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture));
                }
            }

            var sortedValues = values.OrderBy(d => d).ToList();
            return sortedValues;
        }

        /// <summary>
        /// Needs at least one value, which SplitOnNumeric's guard ensures. For an odd count of 5,
        /// index floor(2.5)-1 = 1, so [1,2,3,4,5] gives 2. For an even count the two middle values
        /// are averaged, so [1,2,3,4] gives 2.5.
        /// </summary>
        public static double GetSplitPoint(List<double> values)
        {
            int count = values.Count;
            if (count == 1)
            {
                return values.ElementAt(0);
            }
            else if (count % 2 == 1)
            {
                var index = (int)Math.Floor((double)count / 2) - 1;

                return values.ElementAt(index);
            }
            else
            {
                var lower = (int)Math.Floor((double)count / 2) - 1;
                var higher = (int)Math.Floor((double)count / 2);

                var ceiledMean = (values.ElementAt(higher) + values.ElementAt(lower)) / 2;
                return ceiledMean;
            }
        }

        /// <summary>
        /// Considers only attributes outside the query. Returns null if none of them appears in a
        /// retrieval case outside the current best class.
        /// </summary>
        public static AttributeType GetBestAttributeByMagic(DataSet dataSet, DataClass currentBestClass, List<ScoreObject> currentBestScores,
                                                            List<DataCase> retrievalSet, List<DataCase> cases, List<AttributeType> query)
        {
            int min = 0;
            int bestCount = 0;
            int count = 0;
            AttributeType bestAttribute = null;

            //Iterate over all attribute types that are not part of the query
            foreach (var attributeType in dataSet.AttributeTypes.Where(x => !query.Select(q => q.Id).Contains(x.Id)))
            {
                // Both the count and the seen values reset for each attribute.
                count = 0;
                List<string> handledValues = new List<string>();

                //Foreach case in retrieval set (Pick out the ones with the attribute)
                foreach (var caso in retrievalSet.Where(x => x.Attributes.Select(y => y.AttributeType.Id).Contains(attributeType.Id)))
                {
                    // Cases of the current best class are not counted.
                    if (currentBestClass != null && caso.DataClass.Id == currentBestClass.Id)
                        continue;

                    // Never null here, because the loop only visits cases that carry this
                    // attribute.
                    var value = caso.Attributes.FirstOrDefault(x => x.AttributeType.Id == attributeType.Id);

                    // handledValues collects distinct values. When best scores exist, a value
                    // joins only if it differs from the first scoring case's value for this
                    // attribute.
                    if (!handledValues.Contains(value.Value))
                    {
                        //If there are no current best scores
                        if (currentBestScores == null || !currentBestScores.Any())
                        {
                            handledValues.Add(value.Value);
                        }
                        else
                        {
                            //if the attribute examined from the current case, does not match the same attribute from the current best scoring case
                            if (currentBestScores.FirstOrDefault().Case.Attributes.FirstOrDefault(x => x.AttributeType.Id == attributeType.Id)?.Value != value.Value)
                            {
                                handledValues.Add(value.Value);
                            }
                        }
                    }

                    // Counts every visited case, repeated values included.
                    count++;

                }

                if (count < min)
                    continue;

                if (count == min)
                {
                    int max = 0;

                    foreach (var handledValue in handledValues)
                    {
                        //Returns all cases from the casebase which have the attribute type with the value of one of the handled strings
                        var caseCount = cases.Where(x => x.Attributes.FirstOrDefault(y => y.AttributeType.Id == attributeType.Id).Value == handledValue).Count();
                        if (max < caseCount)
                            max = caseCount;
                    }

                    if (max > bestCount)
                    {
                        bestAttribute = attributeType;
                        bestCount = max;
                    }
                }
                else
                {
                    // Among attributes with a nonzero count, one with an equal or higher Position
                    // replaces the current best. Ties in Position go to the attribute met later.
                    if (bestAttribute != null)
                    {
                        if (bestAttribute.Position <= attributeType.Position)
                        {
                            bestAttribute = attributeType;
                        }
                    }
                    else
                    {
                        bestAttribute = attributeType;
                    }
                }
            }

            return bestAttribute;

        }

        public static AttributeType GetBestAttributeHeterogenous(DataSet dataSet, List<DataCase> retrievalSet, List<AttributeType> query)
        {
            // dataSet.AttributeTypes must be non-empty, because First throws otherwise.
            AttributeType bestAttribute = dataSet.AttributeTypes.First();
            int max = 0;

            //Get a random sorted list of attribute types
            var ordered = dataSet.AttributeTypes.OrderBy(x => Guid.NewGuid()).ToList();

            // The order is shuffled with new Guids and only a strictly larger count replaces the
            // best. So among attributes with equal counts, which one is returned can change from
            // call to call.
            foreach (var attr in ordered)
            {
                int newMax = 0;

                // Attributes already in the query are skipped.
                if (query.Any(x => x.Id == attr.Id))
                    continue;

                foreach (var caso in retrievalSet)
                {
                    var value = caso.Attributes.FirstOrDefault(x => x.AttributeType.Id == attr.Id);
                    // Only cases with a known value, one that is present and not "?", are counted.
                    if (value != null && value.Value != "?")
                    {
                        newMax++;
                    }
                }

                if (newMax > max)
                {
                    max = newMax;
                    bestAttribute = attr;
                }
            }

            // Returns null when no attribute outside the query has a known value in any retrieval
            // case.
            return max != 0 ? bestAttribute : null;
        }
    }
}

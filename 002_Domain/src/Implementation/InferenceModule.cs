/*
 * Infers answers for a query's attributes, either by fixed rules or by following stored
 * probability relations. InferAnswers applies hard-coded rules for data set 6 to attribute ids 120
 * to 123. It fills empty values or appends new entries to the caller's list, and adds to a static
 * counter for each entry it appends. InferAnswersStatisticly starts from the last answer and
 * follows the most probable relations for a set number of passes. It returns only the new
 * suggestions and leaves currentQuery unchanged. The two methods share no state apart from the
 * class itself.
 */
using Domain.DTO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;

namespace Domain.Implementation
{
    public static class InferenceModule
    {
        /// <summary>
        /// Goes up by one each time InferAnswers appends an entry. Nothing here resets it, so it
        /// keeps counting across calls for the life of the process.
        /// </summary>
        public static int count = 0;
        /// <summary>
        /// Works on currentQuery in place and returns that same list. For any dataSetId other than
        /// 6 the list comes back untouched. Entries are matched by AttributeType.Id, and an
        /// appended entry takes its AttributeType from attributes by the same id.
        /// </summary>
        public static List<DataAttribute> InferAnswers(int dataSetId, List<DataAttribute> currentQuery, List<AttributeType> attributes)
        {
            if (dataSetId == 6)
            {
                // All four lookups happen once, before any rule runs. An entry appended by a rule
                // is not assigned back to these locals, so later rules still see null for it.
                var visualizedCoefficent = currentQuery.FirstOrDefault(x => x.AttributeType.Id == 120);
                var standardError = currentQuery.FirstOrDefault(x => x.AttributeType.Id == 121);
                var confidenceLowerBound = currentQuery.FirstOrDefault(x => x.AttributeType.Id == 122);
                var confidenceUpperBound = currentQuery.FirstOrDefault(x => x.AttributeType.Id == 123);
                // First rule: when id 120 holds "1", ids 121, 122 and 123 must all have a value.
                // An empty value becomes "0", and a missing id is appended with "0".
                if (visualizedCoefficent != null)
                {
                    if (visualizedCoefficent.Value == "1")
                    {
                        if (standardError != null)
                        {
                            if (string.IsNullOrEmpty(standardError.Value))
                            {
                                standardError.Value = "0";
                            }
                        }
                        else
                        {
                            currentQuery.Add(new DataAttribute { Value = "0", AttributeType = attributes.FirstOrDefault(x => x.Id == 121) });
                            count++;
                        }
                        if (confidenceLowerBound != null)
                        {
                            if (string.IsNullOrEmpty(confidenceLowerBound.Value))
                            {
                                confidenceLowerBound.Value = "0";
                            }
                        }
                        else
                        {
                            currentQuery.Add(new DataAttribute { Value = "0", AttributeType = attributes.FirstOrDefault(x => x.Id == 122) });
                            count++;
                        }

                        if (confidenceUpperBound != null)
                        {
                            if (string.IsNullOrEmpty(confidenceUpperBound.Value))
                            {
                                confidenceUpperBound.Value = "0";
                            }
                        }
                        else
                        {
                            currentQuery.Add(new DataAttribute { Value = "0", AttributeType = attributes.FirstOrDefault(x => x.Id == 123) });
                            count++;
                        }
                    }
                }
                // Second rule: a lower bound of "0" gives id 120 the value "1" when it is empty or
                // missing. A lower bound that the first rule just set from empty to "0" also
                // triggers this, but by then id 120 already holds "1", so nothing changes.
                if (confidenceLowerBound != null)
                {
                    if (confidenceLowerBound.Value == "0")
                    {
                        if (visualizedCoefficent != null)
                        {
                            if (string.IsNullOrEmpty(visualizedCoefficent.Value))
                            {
                                visualizedCoefficent.Value = "1";
                            }
                        }
                        else
                        {
                            currentQuery.Add(new DataAttribute { Value = "1", AttributeType = attributes.FirstOrDefault(x => x.Id == 120) });
                            count++;
                        }
                    }
                }
                // Third rule, driven by id 123: a positive integer gives id 120 the value "2".
                // Exactly "0" gives it "3" when the supporting value is a positive integer. Each
                // branch only fills id 120 when it is empty or missing, so an earlier value is
                // never overwritten.
                if (confidenceUpperBound != null)
                {
                    int confidenceUpperBoundDimention = 0;

                    // Examples: "5" parses to 5 and gives "2". "-1" parses but is not positive and
                    // is not "0", so nothing happens. "abc" fails to parse and also does nothing.
                    if (int.TryParse(confidenceUpperBound.Value, out confidenceUpperBoundDimention) && confidenceUpperBoundDimention > 0)
                    {
                        if (confidenceUpperBoundDimention > 0)
                        {
                            if (visualizedCoefficent != null)
                            {
                                if (string.IsNullOrEmpty(visualizedCoefficent.Value))
                                {
                                    visualizedCoefficent.Value = "2";
                                }
                            }
                            else
                            {
                                currentQuery.Add(new DataAttribute { Value = "2", AttributeType = attributes.FirstOrDefault(x => x.Id == 120) });
                                count++;
                            }
                        }
                    }
                    else if (confidenceUpperBound.Value == "0")
                    {
                        // Id 121 decides this branch whenever its entry existed at the start, even
                        // if its value does not parse. Id 122 is checked only when id 121 was
                        // missing from the start.
                        if (standardError != null)
                        {
                            int standardErrorDimention = 0;
                            if (int.TryParse(standardError.Value, out standardErrorDimention) && standardErrorDimention > 0)
                            {
                                if (visualizedCoefficent != null)
                                {
                                    if (string.IsNullOrEmpty(visualizedCoefficent.Value))
                                    {
                                        visualizedCoefficent.Value = "3";
                                    }
                                }
                                else
                                {
                                    currentQuery.Add(new DataAttribute { Value = "3", AttributeType = attributes.FirstOrDefault(x => x.Id == 120) });
                                    count++;
                                }
                            }
                        }
                        else if (confidenceLowerBound != null)
                        {
                            int confidenceLowerBoundDimention = 0;

                            if (int.TryParse(confidenceLowerBound.Value, out confidenceLowerBoundDimention))
                            {
                                if (confidenceLowerBoundDimention > 0)
                                {
                                    if (visualizedCoefficent != null)
                                    {
                                        if (string.IsNullOrEmpty(visualizedCoefficent.Value))
                                        {
                                            visualizedCoefficent.Value = "3";
                                        }
                                    }
                                    else
                                    {
                                        currentQuery.Add(new DataAttribute { Value = "3", AttributeType = attributes.FirstOrDefault(x => x.Id == 120) });
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                }
                // Writes the running total, which includes additions from earlier calls.
                Debug.WriteLine(count);
                return currentQuery;
            }
            return currentQuery;
        }

        /// <summary>
        /// Builds and returns a new list of suggested attributes; currentQuery and attributes are
        /// only read. If lastAnswer is null, the loop still runs but does nothing, and an empty
        /// list is returned.
        /// </summary>
        public static List<DataAttribute> InferAnswersStatisticly(List<RelatedAttributesSimulated> attributeRelations, List<DataAttribute> currentQuery, List<AttributeType> attributes, DataAttribute lastAnswer, double probabilityThreshold = 0, int numberOfIterationsAhead = 1, int numberOfRelatedRelationsToRun = 1)
        {
            var relatedAttributes = new List<DataAttribute>();
            int i = 0;
            // These two values are the key for each pass. They start from lastAnswer and move to
            // the newest suggestion, which forms a chain.
            int lastAttributeId = lastAnswer != null ? lastAnswer.AttributeType.Id : 0;
            string lastValue = lastAnswer != null ? lastAnswer.Value : null;
            for (; i < numberOfIterationsAhead; i++)
            {

                if (lastAnswer != null)
                {
                    // Selects relations whose source id and value exactly match the key and whose
                    // probability meets the threshold, highest probability first. With the default
                    // threshold of 0, any non-negative probability passes.
                    var matchedRelatedAttribute = attributeRelations
                  .Where(x => x.AttributeId == lastAttributeId && x.Value == lastValue && x.Probability>=probabilityThreshold).OrderByDescending(x => x.Probability);
                    // If no relation matches, the remaining passes are abandoned.
                    if (matchedRelatedAttribute.Any() )
                    {
                        var n = 0;
                        foreach (var relatedAttribute in matchedRelatedAttribute)
                        {
                            // n counts relations examined, not entries added. Example:
                            // numberOfRelatedRelationsToRun = 1 and the top relation's attribute
                            // is already answered. Nothing is added, the key stays the same, and
                            // the next pass repeats the same lookup.
                            if (n >= numberOfRelatedRelationsToRun) break;
                            // An attribute already answered in currentQuery is never suggested.
                            var dataAttribute = currentQuery.FirstOrDefault(x => x.AttributeType.Id == relatedAttribute.RelatedAttributeId);
                            if (dataAttribute == null)
                            {

                                // A relation that points to an id not found in attributes is
                                // skipped without adding anything.
                                var relatedAttributeType = attributes.FirstOrDefault(x => x.Id == relatedAttribute.RelatedAttributeId);
                                if (relatedAttributeType != null)
                                {
                                    relatedAttributes.Add(new DataAttribute
                                    {
                                        AttributeType = relatedAttributeType,
                                        Value = relatedAttribute.RelatedValue
                                    });
                                    // Later passes of the outer loop look up relations by this new
                                    // id and the value just suggested. If several relations add
                                    // types, the last one added decides the next pass.
                                    lastAttributeId = relatedAttributeType.Id;
                                    lastValue = relatedAttribute.RelatedValue;
                                }

                            }
                            n++;
                        }
                    }
                    else
                    {
                        break;
                    }
                    
                }

            }
            // Suggestions are in the order they were found, across all passes.
            return relatedAttributes;
        }
    }
}

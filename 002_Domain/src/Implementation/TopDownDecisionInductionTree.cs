/*
 * Builds decision-tree nodes from active and inactive case lists. Induction hands both lists and
 * the candidate questions to the splitting check, and a leaf merges both lists into one node.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.DTO;

namespace Domain.Implementation
{
    public class TopDownDecisionInductionTree
    {
        public List<DataCase> CaseBase { get; set; }
        public List<Node> Tree { get; set; }
        public void InduceTree(List<DataCase> actives, List<DataCase> inActives, List<AttributeType> questions)
        {
            StopSplitting(actives, inActives, questions);
        }

        public bool StopSplitting(List<DataCase> actives, List<DataCase> inActives, List<AttributeType> questions)
        {
            // Groups the cases by data class, giving one group per class.
            var positiveActiveClasses = actives.GroupBy(x => x.DataClass);
            var positiveInActiveClasses = inActives.GroupBy(x => x.DataClass);
            
            var count = positiveActiveClasses.Count();

            return false;
        }

        public Node MakeLeafNode(List<DataCase> actives, List<DataCase> inActives)
            {
               
                var allCases = new List<DataCase>();
                allCases.AddRange(actives);
                allCases.AddRange(inActives);

                // Distinct keeps a case found in both lists only once, judged by DataCase
                // equality, with actives first in first-seen order.
                allCases = allCases.Distinct().ToList();
                return new Node
                {                   
                    Cases = allCases
                };           
        }

        /// <summary>
        /// Leaf nodes from MakeLeafNode set only Cases, so SelectedQuestion stays null.
        /// </summary>
        public class Node
        {            
            public AttributeType SelectedQuestion { get; set; }
            public List<DataCase> Cases { get; set; }
        }
    }
}

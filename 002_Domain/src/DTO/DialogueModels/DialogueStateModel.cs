/*
 * Dialogue state with an attribute type as question, a data class, scored cases, cases with the
 * same attributes, the asked-question count, a message and the current query's values.
 */
using System.Collections.Generic;

namespace Domain.DTO.DialogueModels
{
    public class DialogueStateModel
    {
        public AttributeType Question { get; set; }
        public DataClass DataClass { get; set; }
        public List<ScoreObject> ScoreObjects { get; set; }
        public List<DataCase> DataCasesWithSameAttributes { get; set; }
        public int NumberOfAskedQuestions { get; set; }
        public string Message { get; set; }
        public List<DataAttribute> CurrentQuery { get; set; }
    }
}

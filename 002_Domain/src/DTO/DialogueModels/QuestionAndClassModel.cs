/*
 * Bundles one dialogue step: the question to ask, the class reached, scores, cases matching the
 * given attributes, the asked-question count, a message and the query.
 */
using System.Collections.Generic;

namespace Domain.DTO.DialogueModels
{
    public  class QuestionAndClassModel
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

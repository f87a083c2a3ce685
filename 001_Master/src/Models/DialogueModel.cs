/*
 * Holds what the dialogue views show after each answer: the next question, the current query,
 * matching cases and their scores.
 */
using System.Collections.Generic;
using System.Web;
using Domain.DTO;
using Domain.DTO.DialogueModels;

namespace Master.Models
{
	public class DialogueModel
	{
		public class QuestionViewModel
		{
			public AttributeType Question { get; set; }
			/// <summary>
			/// 0, with Finished true, when no question remains; otherwise the question's Id.
			/// </summary>
			public int QuestionId { get; set; }
			public string Answer { get; set; }
			public DataClass DataClass { get; set; }
			public bool Finished { get; set; }
			public List<ScoreObject> ScoreObjects { get; set; }
			public List<DataCase> DataCasesWithSameAttributes { get; set; }
			public int NumberOfAskedQuestions { get; set; }
			public string Message { get; set; }
			public List<DataAttribute> CurrentQuery { get; set; }
		}
	}
}

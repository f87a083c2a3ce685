using System.Web;
using System.Web.Mvc;
using Domain.DTO;
using Domain.DTO.DialogueModels;
using Domain.Implementation;
using QuestionViewModel = Master.Models.DialogueModel.QuestionViewModel;

	namespace Master.Controllers
{
	public class DialogueController : Controller
	{
		/// <summary>
		/// Each user's session keeps a consultation of its own.
		/// </summary>
		private DialogueManager Manager => (DialogueManager) (Session["DialogueManager"] ?? (Session["DialogueManager"] = new DialogueManager()));

		// GET: Dialogue
		public ActionResult Index()
		{
			var beginModel = Manager.StartDialogue();

			var viewModel = new QuestionViewModel
			{
				DataClass = beginModel.DataClass,
				Question = beginModel.Question
			};

			return View("StartDialogue", viewModel);
		}

		/// <summary>
		/// Records the answer on the user's dialogue and returns the next question, or the final
		/// state when none remain.
		/// </summary>
		public ActionResult PostAnswer(string value, string extraValue, int attributeValueId)
		{
			// A second input is joined with a dash, e.g. "10" and "20" become "10-20".
			if (!string.IsNullOrEmpty(extraValue))
			{
				value = value + "-" + extraValue;
			}

			Manager.AddAnswerToQuestion(value, attributeValueId);
			var model = Manager.GetNextQuestion();

			var viewModel = new QuestionViewModel
			{
				DataClass = model.DataClass,
				ScoreObjects = model.ScoreObjects,
				DataCasesWithSameAttributes = model.DataCasesWithSameAttributes,
				NumberOfAskedQuestions = model.NumberOfAskedQuestions,
				Message = model.Message,
				CurrentQuery = model.CurrentQuery
			};
			// No further question marks the dialogue as finished; QuestionId 0 then stands for no
			// question.
			if (model.Question == null)
			{
				viewModel.QuestionId = 0;
				viewModel.Finished = true;
			}
			else
			{
				viewModel.Finished = false;
				viewModel.Question = model.Question;
				viewModel.QuestionId = model.Question.Id;
			}

			return PartialView(viewModel);
		}
	}
}

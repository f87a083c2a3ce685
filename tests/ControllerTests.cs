/*
 * Drives the MVC controllers end to end against a freshly created test database holding the
 * imported sample data sets. One test lists DatasetTestController's options and runs leave-one-out
 * tests, reading progress after each run. The other answers DialogueController's questions until
 * the consultation finishes. WithSession gives a controller its own in-memory session, so a second
 * controller in the same test starts with an empty store and leaves the first one's answers alone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Domain.DTO.DialogueModels;
using Domain.Implementation;
using Master;
using Master.Controllers;
using Master.Models;
using Xunit;

namespace Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// Gives the controller a session of its own, as each user's browser has.
        /// </summary>
        private static T WithSession<T>(T controller) where T : Controller
        {
            // The context is new on each call, so each wrapped controller reads and writes its own
            // Session object.
            controller.ControllerContext = new ControllerContext(new SessionContext(), new RouteData(), controller);
            return controller;
        }

        private class Session : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> _items = new Dictionary<string, object>();
            /// <summary>
            /// An unset name reads as null, since TryGetValue leaves value at its default.
            /// </summary>
            public override object this[string name] { get { _items.TryGetValue(name, out var value); return value; } set { _items[name] = value; } }
        }

        private class SessionContext : HttpContextBase
        {
            private readonly HttpSessionStateBase _session = new Session();
            public override HttpSessionStateBase Session => _session;
        }

        [Fact]
        public void DatasetTestListsTheOptionsAndRunsBothAlgorithmsWithProgress()
        {
            TestDatabase.Create();
            MvcApplication.ImportDataSets();
            var controller = new DatasetTestController();

            var options = (DatasetViewModel) ((ViewResult) controller.Index()).Model;
            Assert.Equal(Enumerable.Range(1, 10), options.DataSets.Select(x => x.Id));
            Assert.Equal(new[] { CcbrAlgorithms.NaCoDAE, CcbrAlgorithms.iNNk }, options.Algorithms);
            // Similarity, attribute selection, threshold and inference each offer three choices.
            Assert.Equal(new[] { 3, 3, 3, 3 }, new[] { options.SimilartyFunctions.Length, options.AttributeSelectionFunctions.Length, options.ThresholdFunctions.Length, options.InferenceMethods.Length });

            var nacodae = (LeaveOneOutResultModel) ((PartialViewResult) controller.StartDataSet(1)).Model;
            Assert.Equal(5, nacodae.RetrievalSetSize);
            Assert.Equal(100d, ((JsonResult) controller.GetProgress()).Data);
            var dataBased = (LeaveOneOutResultModel) ((PartialViewResult) controller.StartDataSet(1, inferenceMethod: (int) InferenceMethods.DataBased)).Model;
            Assert.NotEmpty(DataAttributeRepository.GetAttributeRelations(DatasetRepository.GetById(1).AttributeTypes.Select(x => x.Id).ToList()));
            // Data-based inference needs attribute relations for data set 1, and with them the run
            // asks fewer questions on average than the default run above.
            Assert.True(dataBased.NumberOfQuestionsAsked < nacodae.NumberOfQuestionsAsked);
            var innk = (LeaveOneOutResultModel) ((PartialViewResult) controller.StartDataSet(9, 1, k: 3, localOrGlobal: "global")).Model;
            // CaseBaseCount 8 is the number of cases imported for data set 9, and k and the local
            // or global setting pass straight into the result.
            Assert.Equal(new object[] { 3, "global", 8d }, new object[] { innk.K, innk.LocalOrGlobal, innk.CaseBaseCount });
            Assert.Equal(100d, ((JsonResult) controller.GetProgress()).Data);
        }

        [Fact]
        public void DialogueRunsFromTheFirstQuestionToItsResult()
        {
            TestDatabase.Create();
            MvcApplication.ImportDataSets();
            var controller = WithSession(new DialogueController());
            string[] fertility = { "Female", "false", "false", "false", "false", "false", "20", "30", "true", "None" };
            var secondLevel = Domain.Implementation.DataCaseRepository.GetAllForDataset(9, false).First();

            var view = (ViewResult) controller.Index();
            Assert.Equal("StartDialogue", view.ViewName);
            var question = ((DialogueModel.QuestionViewModel) view.Model).Question;
            DialogueModel.QuestionViewModel state = null;
            // The 30-step cap turns a dialogue that never ends into a failed assertion instead of
            // a hang.
            for (var step = 0; step < 30 && question != null; step++)
            {
                // Top-level questions have ids from 165 up and take fertility[id - 165], so 171
                // reads index 6, "20"; lower ids take the stored case's value for that attribute.
                var answer = question.Id >= 165 ? fertility[question.Id - 165] : secondLevel.Attributes.First(x => x.AttributeType.Id == question.Id).Value;
                // Only question 171 gets the second value "30", which with "20" forms the range
                // stored as 171=20 and 172=30.
                state = (DialogueModel.QuestionViewModel) ((PartialViewResult) controller.PostAnswer(answer, question.Id == 171 ? "30" : null, question.Id)).Model;
                // A second user who starts a consultation leaves this one's answers as they were.
                if (step == 0)
                    WithSession(new DialogueController()).Index();
                if (question.Id >= 165 && state.Message == "")
                    Assert.Contains("165=Female", state.CurrentQuery.Select(x => x.AttributeType.Id + "=" + x.Value));
                // When 171 is the last top-level question, the state is already the next dialogue's.
                if (question.Id == 171 && state.Message == "")
                    Assert.Equal(new[] { "171=20", "172=30" }, state.CurrentQuery.Skip(state.CurrentQuery.Count - 2).Select(x => x.AttributeType.Id + "=" + x.Value));
                question = state.Question;
                // QuestionId mirrors the question's id, or 0 once no question is left.
                Assert.Equal(question?.Id ?? 0, state.QuestionId);
            }

            // The fertility answers and the stored case's values end in a finished dialogue with
            // class Normal.
            Assert.True(state.Finished);
            Assert.Equal("Normal", state.DataClass.Name);
        }
    }
}

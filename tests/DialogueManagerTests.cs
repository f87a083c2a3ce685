using System.Collections.Generic;
using System.Linq;
using Domain.DTO;
using Domain.DTO.DialogueModels;
using Domain.Implementation;
using Master;
using Xunit;

namespace Tests
{
    public class DialogueManagerTests
    {
        // First-level answers (attributes 165-174) that lead to the fertility and the urinary
        // data sets; the age range goes to 171.
        private static readonly string[] Fertility = { "Female", "false", "false", "false", "false", "false", "20-30", "30", "true", "None" };
        private static readonly string[] Urinary = { "Female", "true", "true", "false", "false", "false", "20-30", "30", "false", "Lumbar" };

        /// <summary>
        /// Answers the first level from the given answers, then the second level with the values
        /// of the given stored case, until no question is left. Returns every state.
        /// </summary>
        private static List<DialogueStateModel> Consult(string[] firstLevel, DataCase secondLevel)
        {
            var manager = DialogueManager.GetInstance();
            var states = new List<DialogueStateModel> { manager.StartDialogue() };
            Assert.Equal(165, states[0].Question.Id);
            while (states.Last().Question != null && states.Count < 60)
            {
                var question = states.Last().Question;
                manager.AddAnswerToQuestion(question.Id >= 165 ? firstLevel[question.Id - 165] : secondLevel.Attributes.First(x => x.AttributeType.Id == question.Id).Value, question.Id);
                states.Add(manager.GetNextQuestion());
            }
            return states;
        }

        [Fact]
        public void FertilityConsultationSplitsTheAgeRangeAndEndsWhereTheNearestAgree()
        {
            TestDatabase.Create();
            MvcApplication.ImportDataSets();

            var states = Consult(Fertility, DataCaseRepository.GetAllForDataset(9, false).First());

            var switched = states.FindIndex(x => !string.IsNullOrEmpty(x.Message));
            Assert.Equal("We can help you with a Fertility consultation, please answer the questions below", states[switched].Message);
            var query = states[switched - 1].CurrentQuery;
            Assert.Equal(new[] { "20", "30" }, new[] { 171, 172 }.Select(id => query.Last(x => x.AttributeType.Id == id).Value));
            Assert.All(states.Skip(switched + 1).Where(x => x.Question != null), x => Assert.InRange(x.Question.Id, 156, 164));
            // Age (157) stands in the related attributes of 171, so it is never asked.
            Assert.DoesNotContain(states, x => x.Question?.Id == 157);
            var result = states.Last();
            Assert.Equal("Your results are: " + result.DataClass.Name, result.Message);
            Assert.Equal("Normal", result.DataClass.Name);
            Assert.All(result.ScoreObjects, x => Assert.Equal(result.DataClass.Id, x.Case.DataClass.Id));

            // With no algorithm for the Fertility data set, the top-level class is the result.
            TestDatabase.Create("UPDATE DataSets SET AlgorithmType = 2 WHERE Id = 9;");
            Assert.Equal("Your results are: Fertility", Consult(Fertility, null).Last().Message);
        }

        [Fact]
        public void UrinaryConsultationGivesItsResultOrGoesBackForClassFour()
        {
            TestDatabase.Create();
            MvcApplication.ImportDataSets();
            var cases = DataCaseRepository.GetAllForDataset(1, false);

            var states = Consult(Urinary, cases[0]);
            var switched = states.FindIndex(x => !string.IsNullOrEmpty(x.Message));
            Assert.Equal("We beleve your problems relate to: <strong>Acute inflammations</strong>.<br/>Please answer the questions below", states[switched].Message);
            // "Lumbar" marks attribute 4 as answered and 167 stands for 5: neither is asked.
            Assert.Equal(new[] { 1, 2, 3, 6 }, states.Skip(switched).Where(x => x.Question != null).Select(x => x.Question.Id).OrderBy(x => x));
            Assert.Equal(1, states.Last().DataClass.Id);
            Assert.Equal("Your results are: " + states.Last().DataClass.Name, states.Last().Message);

            states = Consult(Urinary, cases[10]);
            Assert.StartsWith("You do not have any unrinal infections.", states.Last().Message);
            Assert.NotEqual(4, states.Last().DataClass.Id);
        }
    }
}

/*
 * Declares what a dialogue algorithm offers: starting from already answered attributes, getting
 * the next question, saving answers, reporting progress and a leave-one-out test.
 */
using System.Collections.Generic;
using Domain.DTO;
using Domain.DTO.DialogueModels;

namespace Domain.Implementation
{
    public interface ICcbrAlgorithm
    {
        DialogueStateModel InitializeDialog(List<DataAttribute> answeredQuestions);

        DialogueStateModel GetNextQuestion();

        void SaveAnswer(DataAttribute question);

        LeaveOneOutResultModel LeaveOneOutTest();

        double GetProgression();
    }
}

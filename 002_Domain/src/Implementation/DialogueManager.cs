using System.Collections.Generic;
using System.Linq;
using Domain.DTO;
using Domain.DTO.DialogueModels;
using Domain.Implementation.Master.Implementation;

namespace Domain.Implementation
{
    /// <summary>
    /// Each instance holds one consultation; callers that share an instance share its dialogue.
    /// </summary>
    public class DialogueManager
    {
        //GetInstance hands out one shared instance
        #region singleton
        static DialogueManager _manager;
        #endregion

        #region fields
        /// <summary>
        /// The bottom entry is always the top-level dialogue; a second entry is the
        /// condition-specific dialogue.
        /// </summary>
        Stack<ICcbrAlgorithm> _goalStack;
        AttributeType _currentQuery;
        List<DataAttribute> _answers;
        DataSet _topLevelDialogue;
        #endregion

        /// <summary>
        /// Get an instance of this class usefull for side effects(global variables)
        /// </summary>
        /// <returns>Instance of DialogueManager</returns>
        public static DialogueManager GetInstance()
        {
            return _manager ?? (_manager = new DialogueManager());
        }

        /// <summary>
        /// Starts a new dialogue and the first question.
        /// </summary>
        /// <returns></returns>
        public DialogueStateModel StartDialogue()
        {
            //Initialize global variables
            _goalStack = new Stack<ICcbrAlgorithm>();
            _answers = new List<DataAttribute>();

            // Dataset 10 is the top-level question set; StartDialogue resets the stack and answers
            // before loading it.
            _topLevelDialogue = DatasetRepository.GetById(10);
            //set topLevel dialogue to NaCoDAE 4-nearest neighbors with a weight of 0
            _goalStack.Push(new NaCoDAE(_topLevelDialogue, 4, 0.00, (int)ThresholdFunctions.AverageThresholdExceeded,
                (int)SimilartyFunctions.NaCoDAE, (int)AttributeSelectionFunctions.OccuranceFrequency, (int)InferenceMethods.None));

            //set current dialogue state, that has been initilised from dialogue
            //call first question
            var currentDialogue = _goalStack.Peek().InitializeDialog(_answers);

            //The first top level attribute is always the first question
            _currentQuery = _topLevelDialogue.AttributeTypes.First();
            // The question returned by InitializeDialog is replaced so the consultation always
            // opens with the first top-level attribute.
            currentDialogue.Question = _topLevelDialogue.AttributeTypes.First();

            return currentDialogue;
        }

        /// <summary>
        /// Called when trying to retrieve the next question or when manually changing goal stack
        /// </summary>
        /// <returns></returns>
        public DialogueStateModel GetNextQuestion()
        {
            //get mext question
            var currentDialogue = _goalStack.Peek().GetNextQuestion();

            //Default message to user
            string message = "";

            //No more questions in the current dialogue
            if (currentDialogue.Question == null)
            {    
                // Only the top-level dialogue is running, so its best class picks the specific
                // dialogue to push next. A class that no dataset continues is the result, given
                // below.
                var nextDialogue = _goalStack.Count == 1 ? GetNewDialogueFromClass(currentDialogue.DataClass) : null;
                if (nextDialogue != null)
                {
                    //Push next goal on the stack
                    _goalStack.Push(nextDialogue);
                    if (currentDialogue.DataClass.Name == "Fertility")
                    {
                        message = "We can help you with a Fertility consultation, please answer the questions below";
                    }
                    else
                    {
                        message = "We beleve your problems relate to: <strong>" + currentDialogue.DataClass.Name + "</strong>.<br/>Please answer the questions below";
                    }
                    // Inferred answers must be added before InitializeDialog so the new dialogue
                    // starts with them.
                    InferAnswers();

                    currentDialogue = _goalStack.Peek().InitializeDialog(_answers);
                }
                else
                {
                    //If urinary tract infection
                    if (currentDialogue.DataClass.Id == 4)
                    {
                        // Class 4 ends the specific dialogue and the user returns to the previous
                        // level.
                        _goalStack.Pop();
                        if (_goalStack.Count == 1)
                        {
                            message = "You do not have any unrinal infections. If you whant you can continue the dialogue by answering the new question below";
                            currentDialogue = _goalStack.Peek().GetNextQuestion();
                            // Scores are sorted ascending and the first non-4 class is taken as
                            // the suggestion; it is null when no such case exists.
                            currentDialogue.DataClass = currentDialogue.ScoreObjects
                                .OrderBy(x => x.Score).FirstOrDefault(x => x.Case.DataClass.Id != 4)?.Case.DataClass;

                            //Ask the first top level attribute that has not been answered yet
                            if (currentDialogue.Question == null)
                            {
                                // When the top-level dialogue has no question left, the first
                                // unanswered top-level attribute is asked instead.
                                var answeredAttributes = _answers.Select(y => y.AttributeType);
                                currentDialogue.Question =
                                    _topLevelDialogue.AttributeTypes.FirstOrDefault(x => !answeredAttributes.Contains(x));
                            }
                        }
                        else
                        {
                           currentDialogue = _goalStack.Peek().GetNextQuestion();
                        }
                    }
                    else
                    {
                        message = "Your results are: " + currentDialogue.DataClass.Name;
                    }

                }
            }
            //set message
            currentDialogue.Message = message;
            // The stored question decides which attribute the next answer is attached to.
            _currentQuery = currentDialogue.Question;
            return currentDialogue;

        }

        /// <summary>
        /// Keeps track of the answers users gave vs the questions
        /// </summary>
        /// <param name="value"></param>
        /// <param name="attributeTypeId"></param>
        public void AddAnswerToQuestion(string value, int attributeTypeId)
        {
            DataAttribute attribute = new DataAttribute();

            // Answers given before StartDialogue are ignored.
            if (_goalStack?.Count > 0)
            {
                // A range answer such as "20-30" to attribute 171 is split: "20" goes to 171 and
                // "30" to top-level attribute 172.
                if (_currentQuery.Id == 171)
                {
                    if (value.Contains('-'))
                    {
                        // Only the first two parts are used; "a-b-c" drops "c", and "-5" gives an
                        // empty lower limit.
                        string[] temp = value.Split('-');

                        var firstLimit = temp[0];
                        var secondLimit = temp[1];

                        attribute = new DataAttribute() { AttributeType = _currentQuery, Value = firstLimit };
                        _goalStack.Peek().SaveAnswer(attribute);
                        _answers.Add(attribute);

                        attribute = new DataAttribute() { AttributeType = _topLevelDialogue.AttributeTypes.FirstOrDefault(x => x.Id == 172), Value = secondLimit };
                        _goalStack.Peek().SaveAnswer(attribute);
                        _answers.Add(attribute);
                        return;
                    }
                }

                // Every answer is sent to the active algorithm and also kept in the shared list
                // for later dialogues.
                attribute = new DataAttribute() {AttributeType = _currentQuery, Value = value};
                _goalStack.Peek().SaveAnswer(attribute);
                _answers.Add(attribute);
            }
        }

        /// <summary>
        /// Get next instance of CBR algorithm, based on case data
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        public ICcbrAlgorithm GetNewDialogueFromClass(DataClass dc)
        {
            // The specific dataset is found by matching its name to the class name, then reloaded
            // with its includes.
            var dialogue = DatasetRepository.GetAll().FirstOrDefault(x => x.Name == dc.Name);
            if (dialogue != null)
                dialogue = DatasetRepository.GetById(dialogue.Id);

            if (dialogue != null)
            {
                if (dialogue.AlgorithmType == (int)CcbrAlgorithms.NaCoDAE)
                {
                    //New NaCoDAR whit default variables
                    return new NaCoDAE(dialogue, dialogue.RetrievelSet, dialogue.Alpa, (int)ThresholdFunctions.ClassDistributionThresholdExceeded,
                        (int)SimilartyFunctions.NaCoDAE, (int)AttributeSelectionFunctions.InformationGain, (int)InferenceMethods.None);
                }
                else if (dialogue.AlgorithmType == (int)CcbrAlgorithms.iNNk)
                {
                    //NEW INNk whit default variables
                    return new INNk(dialogue, dialogue.RetrievelSet, dialogue.Global ? "global" : "local",
                        (int)SimilartyFunctions.NaCoDAE, (int)AttributeSelectionFunctions.InformationGain, (int)InferenceMethods.None);
                   
                }
            }
            // Null is returned for an unknown name or algorithm type.
            return null;
        }
        /// <summary>
        /// Set of simulated cases
        /// </summary>
        public void InferAnswers()
        {

            // A "Lumbar" answer to attribute 174 adds an unsaved placeholder type that relates to
            // attribute 4, marked "true".
            var test = _answers.FirstOrDefault(x => x.AttributeType.Id == 174);
            if (test != null && test.Value == "Lumbar")
            {
                AttributeType add = AttributeTypeRepository.GetById(4);
                AttributeType parentAttributes = new AttributeType();
                parentAttributes.RelatedAttributes = new List<AttributeType>();
                parentAttributes.RelatedAttributes.Add(add);
                _answers.Add(new DataAttribute()
                {
                    Value = "true",
                    AttributeType = parentAttributes
                });
            }

        }
    }
}

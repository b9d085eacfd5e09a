/*
 * Runs a question session driven by an XML curriculum. It queues question objects built from tags,
 * shuffles them and asks them one by one, counting correct and wrong answers. It also plays
 * tag-defined action sequences for instructions, answers, inactivity prompts and step completion.
 * Sequences run one tag at a time through the controller, which must call OnActionComplete after
 * each; when a sequence drains, OnActionsComplete decides what follows from the waiting flags.
 * Update checks an inactivity deadline measured on Time.timeSinceLevelLoad, which is re-armed
 * whenever the player answers or a sequence ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BELVONIACurriculum
{
	public enum InactivityModes
	{
		InactivityModeExhaustive,
		InactivityModeFinite
	};
	
	private List<BELVONIAQuestion> _questions = new List<BELVONIAQuestion>();
	
	private FPLXML _curriculumXML;
	private BELVONIATag _curriculumTag;
	private BELVONIATag _curriculumLevelTag;
	
	private BELVONIACurriculumController _curriculumController;
	
	private BELVONIAQuestion _currentQuestion;
	
	/// <summary>
	/// Correct and wrong answer counts for the current question, reset when each question starts.
	/// </summary>
	private int _currentCA;
	private int _currentWA;
	
	/// <summary>
	/// Absolute deadline in seconds since level load; 0 means no deadline is armed.
	/// </summary>
	private float _inactivitySequenceTime;
	private int _currentInactivity;
	
	private bool _isWaitingForResponseSequence;
	private bool _isWaitingForInactivitySequence;
	
	private List<BELVONIATag> _executingActions = new List<BELVONIATag>();
	private bool _isWaitingForVOInstructions;
	
	private InactivityModes _inactivityMode;
	private bool _askQuestionOnStart = true;
	
	public BELVONIACurriculum (BELVONIACurriculumController curriculumController)
	{
		_curriculumController = curriculumController;
		
		_curriculumXML = new FPLXML(curriculumController.curriculumXMLText);
		_curriculumTag = _curriculumXML.Children["Curriculum"];
		
		if(_curriculumTag.Children.ContainsKey("Levels"))
		{
			// curriculumLevel is 1-based, so level 1 picks the first Level tag. Without a Levels
			// tag the level tag stays null.
			_curriculumLevelTag = _curriculumTag.Children["Levels"].ChildrenList["Level"][curriculumController.curriculumLevel-1];
		}
	}
	
	public InactivityModes CurriculumInactivityMode
	{
		get
		{
			return _inactivityMode;
		}
		set
		{
			_inactivityMode = value;
		}
	}
	
	public BELVONIATag CurriculumTag
	{
		get
		{
			return _curriculumTag;
		}
	}
	
	public int CurrentCA
	{
		get
		{
			return _currentCA;
		}
	}
	
	public int CurrentWA
	{
		get
		{
			return _currentWA;
		}
	}
	
	public BELVONIAQuestion CurrentQuestion
	{
		get
		{
			return _currentQuestion;
		}
	}
	
	public BELVONIACurriculumController CurriculumController
	{
		get
		{
			return _curriculumController;
		}
	}
	
	public bool AskQuestionOnStart
	{
		get
		{
			return _askQuestionOnStart;
		}
		set
		{
			_askQuestionOnStart = value;
		}
	}
	
	public void FillWithQuestionsSetAndType(int questionSet, Type type, int subType, int count)
	{
		// Needs a level tag; questionSet and subType are 1-based list positions. Each created
		// question receives the same tag and this curriculum, so type must have a constructor
		// taking them.
		BELVONIATag questionSetTag = _curriculumLevelTag.Children["QuestionSets"].ChildrenList["QuestionSet"][questionSet-1];
		BELVONIATag questionTag = questionSetTag.ChildrenList["Question"][subType-1];
		
		for(int i=0; i<count; i++)
		{
			BELVONIAQuestion belvoniaQuestion = (BELVONIAQuestion)Activator.CreateInstance(type, questionTag, this);
			_questions.Add(belvoniaQuestion);
		}
	}
	
	public void FillWithQuestionsType(Type type, int count)
	{
		// The question tag is found under Questions by the type's class name.
		BELVONIATag questionTag =  _curriculumTag.Children["Questions"].Children[type.Name];
		for(int i=0; i<count; i++)
		{
			BELVONIAQuestion belvoniaQuestion = (BELVONIAQuestion)Activator.CreateInstance(type, questionTag, this);
			_questions.Add(belvoniaQuestion);
		}
	}
	
	public void Start()
	{
		// Instructions start before the questions so StartFirstQuestion sees the waiting flag and
		// holds back the first Ask until the instructions end.
		PlayInstructions();
		StartQuestions();
	}
	
	public void PlayInstructions()
	{
		bool hasVOInstructions = _curriculumTag.Children.ContainsKey("Instructions");
		if(hasVOInstructions)
		{
			_isWaitingForVOInstructions = true;
			List<BELVONIATag> actions = _curriculumTag.Children["Instructions"].Children["Actions"].ChildrenList["Action"];
			ExecuteActions(actions);
		}
		else
		{
			_isWaitingForVOInstructions = false;
		}
	}
	
	public void StartQuestions()
	{
		ShuffleQuestions();
		StartFirstQuestion();
		RestartInactivity();
	}
	
	private void StartFirstQuestion()
	{
		// The queue is consumed from the front; with no questions left, nothing changes.
		if(_questions.Count > 0)
		{
			_currentCA = 0;
			_currentWA = 0;
			_currentQuestion = _questions[0];
			_questions.RemoveAt(0);
		
			if(!_isWaitingForVOInstructions && _askQuestionOnStart)
			{
				_currentQuestion.Ask();
			}
		}
	}
	
	public void AskCurrentQuestion()
	{
		_currentQuestion.Ask();
	}
	
	public void Update()
	{
		// Fires once per armed deadline: it disarms the timer, marks the inactivity sequence and
		// runs the current entry. Finite mode skips a missing entry, leaving the timer off until
		// restarted.
		if(_inactivitySequenceTime != 0 && Time.timeSinceLevelLoad > _inactivitySequenceTime)
		{
			_inactivitySequenceTime = 0;
			_isWaitingForInactivitySequence = true;
			
			BELVONIATag inactivityTag = GetCurrentInactivity();
			
			if(_inactivityMode == BELVONIACurriculum.InactivityModes.InactivityModeExhaustive)
			{
				ExecuteInactivityActions(inactivityTag);
			}
			else if(_inactivityMode == BELVONIACurriculum.InactivityModes.InactivityModeFinite && inactivityTag != null)
			{
				ExecuteInactivityActions(inactivityTag);
			}
		}
	}
	
	private void ExecuteInactivityActions(BELVONIATag inactivityTag)
	{
		List<BELVONIATag> actions = inactivityTag.Children["Actions"].ChildrenList["Action"];
		ExecuteActions(actions);
	}
	
	public void RestartInactivity()
	{
		_currentInactivity = 0;
		UpdateInactivityTime();
	}
	
	private void UpdateInactivityTime()
	{
		BELVONIATag inactivityTag = GetCurrentInactivity();
		if(inactivityTag != null)
		{
			// The deadline becomes now plus the entry's time attribute; with no entry, the
			// previous deadline is kept.
			_inactivitySequenceTime = Time.timeSinceLevelLoad + inactivityTag.GetFloatAttribute("time");
		}
		_isWaitingForInactivitySequence = false;
	}
	
	private BELVONIATag GetCurrentInactivity()
	{
		BELVONIATag inactivitiesTag = _curriculumController.GetInactivitiesTag(_curriculumTag);
		if(inactivitiesTag != null)
		{
			List<BELVONIATag> inactivityList = inactivitiesTag.ChildrenList["Inactivity"];
			
			BELVONIATag inactivityTag = null;
			int currentInactivityIndex = _currentInactivity;
			
			if(_inactivityMode == BELVONIACurriculum.InactivityModes.InactivityModeExhaustive)
			{
				// Exhaustive mode cycles, so with 3 entries index 4 yields entry 1; in finite
				// mode, index 4 is past the end and null is returned.
				currentInactivityIndex = _currentInactivity % inactivityList.Count;
			}
			
			if(currentInactivityIndex < inactivityList.Count)
			{
				inactivityTag = inactivityList[currentInactivityIndex];
			}	
				
			return inactivityTag;
		}
		else
		{
			return null;
		}
	}
	
	public bool CheckForCA(System.Object selectedOption)
	{
		// Any answer resets the inactivity cycle and ends pending instructions.
		RestartInactivity();
		
		if(_isWaitingForVOInstructions)
		{
			CancelExecutingActions();
			_isWaitingForVOInstructions = false;
		}
		
		if(_currentQuestion.CheckForCA(selectedOption))
		{
			_currentCA++;
			// With response actions, moving on waits for the sequence to end; without them, a
			// complete question advances at once.
			if(_curriculumTag.Children.ContainsKey("OnCAs"))
			{
				_isWaitingForResponseSequence = true;
				ExecuteActions(_curriculumController.GetCAActions(_curriculumTag.Children["OnCAs"]));
			}
			else
			{
				if(_currentQuestion.IsComplete())
				{
					MoveNextQuestion();
				}
			}
			return true;
		}
		else
		{
			_currentWA++;
			if(_curriculumTag.Children.ContainsKey("OnWAs"))
			{
				_isWaitingForResponseSequence = true;
				ExecuteActions(_curriculumController.GetWAActions(_curriculumTag.Children["OnWAs"]));
			}
			else
			{
				if(_currentQuestion.IsComplete())
				{
					MoveNextQuestion();
				}
			}
			return false;
		}
	}
	
	private void OnActionsComplete()
	{
		if(!_isWaitingForVOInstructions)
		{
			// Reached once a sequence drains. After a response sequence the question advances if
			// complete; after an inactivity prompt the next entry is armed, otherwise the cycle
			// restarts from the first entry.
			if(_isWaitingForResponseSequence && _currentQuestion.IsComplete())
			{
				MoveNextQuestion();
				_isWaitingForResponseSequence = false;
			}
			
			if(_isWaitingForInactivitySequence)
			{
				_currentInactivity++;
				UpdateInactivityTime();
			}
			else
			{
				RestartInactivity();
			}
		}
		else
		{
			// Instructions ended, so the question held back by StartFirstQuestion is asked now.
			_isWaitingForVOInstructions = false;
			if(_currentQuestion != null)
			{
				_currentQuestion.Ask();
			}
		}
		
		if(_currentQuestion != null)
		{
			_currentQuestion.OnCurriculumActionsComplete();
		}
	}
	
	public void MoveNextQuestion()
	{
		if(_questions.Count > 0)
		{
			// Advancing reuses StartFirstQuestion, so counts reset and the next question is asked
			// unless instructions are pending or asking on start is off.
			StartFirstQuestion();
			_curriculumController.OnQuestionChanged();
		}
		else
		{
			_curriculumController.OnQuestionsComplete();
			// Without OnStepComplete actions the curriculum completes immediately; with them,
			// their sequence runs first.
			if(_curriculumTag.Children.ContainsKey("OnStepComplete"))
			{
				List<BELVONIATag> actions = _curriculumTag.Children["OnStepComplete"].Children["Actions"].ChildrenList["Action"];
				ExecuteActions(actions);
			}
			else
			{
				_curriculumController.OnCurriculumComplete();
			}
		}
	}

	private void ShuffleQuestions()
	{
		_questions = BELVONIARandom.ShuffleList<BELVONIAQuestion>(_questions);
	}
	
	public virtual void CancelExecutingActions()
	{
		// Clears queued tags only; the action already handed to the controller is not stopped
		// here.
		_executingActions.Clear();
		if(_currentQuestion != null)
		{
			_currentQuestion.OnCurriculumActionsCanceled();
		}
	}
	
	public virtual void ExecuteActions(List<BELVONIATag> actions)
	{
		// Copies the list so that removing executed tags leaves the XML tag list intact.
		_executingActions = new List<BELVONIATag>(actions);
		ExecuteNextAction();
	}
	
	protected virtual void ExecuteNextAction()
	{
		// Requires at least one queued tag; an empty list throws here.
		BELVONIATag action = _executingActions[0];
		_executingActions.RemoveAt(0);
		
		_curriculumController.StartExecuteAction(action);
	}
	
	public virtual void OnActionComplete()
	{
		if(_executingActions.Count == 0)
		{
			OnActionsComplete();
		}
		else
		{
			ExecuteNextAction();
		}
	}
}

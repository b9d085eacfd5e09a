/*
 * One question of a BELVONIACurriculum. The curriculum creates each question by its type with
 * (question tag, curriculum), so a subclass keeps that constructor. By default the correct answer
 * is the question tag's "ca" attribute, an option is correct when its text equals it, and the
 * question is complete once answered correctly. Asking and reacting to the curriculum's action
 * sequences are left to the subclasses (the game's question types).
 */
using UnityEngine;

public class BELVONIAQuestion
{
	protected const string CA_ATTRIBUTE = "ca";

	protected BELVONIATag _questionTag;
	protected BELVONIACurriculum _curriculum;
	protected bool _answeredCorrectly;

	public BELVONIAQuestion(BELVONIATag pQuestionTag, BELVONIACurriculum pCurriculum)
	{
		_questionTag = pQuestionTag;
		_curriculum = pCurriculum;
	}

	public virtual void Ask()
	{
	}

	public virtual bool CheckForCA(object pSelectedOption)
	{
		bool isCorrect = pSelectedOption != null && pSelectedOption.ToString() == _questionTag.GetStringAttribute(CA_ATTRIBUTE);
		if (isCorrect)
		{
			_answeredCorrectly = true;
		}
		return isCorrect;
	}

	public virtual bool IsComplete()
	{
		return _answeredCorrectly;
	}

	public virtual void OnCurriculumActionsComplete()
	{
	}

	public virtual void OnCurriculumActionsCanceled()
	{
	}
}

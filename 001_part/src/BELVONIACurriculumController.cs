/*
 * Host of a BELVONIACurriculum: supplies the curriculum XML and the level to play, gives the
 * actions to run after a correct (OnCAs) or wrong (OnWAs) answer and the inactivity sequences,
 * runs each action and hears the curriculum's progress. Every step is virtual for a game to
 * override. By default an OnCAs/OnWAs tag holds its actions as <Actions><Action .../></Actions>
 * (like Instructions and OnStepComplete), inactivities sit under the curriculum's <Inactivities>
 * tag, and a started action completes on the next frame; a game that plays an action over time
 * overrides StartExecuteAction and calls Curriculum.OnActionComplete when it ends. Each frame the
 * controller also updates the curriculum (its inactivity timer).
 */
using UnityEngine;
using System.Collections.Generic;

public class BELVONIACurriculumController : MonoBehaviour
{
	private const string ACTIONS_TAG = "Actions";
	private const string ACTION_TAG = "Action";
	private const string INACTIVITIES_TAG = "Inactivities";

	public string curriculumXMLText;
	public int curriculumLevel = 1;

	private BELVONIACurriculum _curriculum;
	private BELVONIATag _startedAction;

	/// <summary>
	/// The curriculum this controller hosts, created from curriculumXMLText on first use.
	/// </summary>
	public BELVONIACurriculum Curriculum
	{
		get
		{
			if (_curriculum == null)
			{
				_curriculum = new BELVONIACurriculum(this);
			}
			return _curriculum;
		}
	}

	protected virtual void Update()
	{
		if (_curriculum != null)
		{
			_curriculum.Update();

			// Completing an action may start the next one, which then completes a frame later.
			if (_startedAction != null)
			{
				_startedAction = null;
				_curriculum.OnActionComplete();
			}
		}
	}

	public virtual List<BELVONIATag> GetCAActions(BELVONIATag pTag)
	{
		return pTag.Children[ACTIONS_TAG].ChildrenList[ACTION_TAG];
	}

	public virtual List<BELVONIATag> GetWAActions(BELVONIATag pTag)
	{
		return pTag.Children[ACTIONS_TAG].ChildrenList[ACTION_TAG];
	}

	public virtual BELVONIATag GetInactivitesTag(BELVONIATag pCurriculumTag)
	{
		return pCurriculumTag.Children.ContainsKey(INACTIVITIES_TAG) ? pCurriculumTag.Children[INACTIVITIES_TAG] : null;
	}

	public virtual void StartExecuteAction(BELVONIATag pAction)
	{
		_startedAction = pAction;
	}

	public virtual void OnQuestionChanged()
	{
	}

	public virtual void OnQuestionsComplete()
	{
	}

	public virtual void OnCurriculumComplete()
	{
	}
}

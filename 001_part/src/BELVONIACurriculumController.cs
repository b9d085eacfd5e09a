/*
 * Host of a BELVONIACurriculum: supplies the curriculum XML and the level to play, gives the
 * actions to run after a correct (OnCAs) or wrong (OnWAs) answer and the inactivity sequences,
 * runs each action and hears the curriculum's progress. Every step is virtual for a game to
 * override. By default an OnCAs/OnWAs tag holds its actions as <Actions><Action .../></Actions>
 * (like Instructions and OnStepComplete) and inactivities sit under the curriculum's <Inactivities>
 * tag. A game creates the curriculum with its controller, updates it each frame (its inactivity
 * timer), plays each action in StartExecuteAction and calls the curriculum's OnActionComplete
 * when it ends.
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

	public virtual List<BELVONIATag> GetCAActions(BELVONIATag pTag)
	{
		return pTag.Children[ACTIONS_TAG].ChildrenList[ACTION_TAG];
	}

	public virtual List<BELVONIATag> GetWAActions(BELVONIATag pTag)
	{
		return pTag.Children[ACTIONS_TAG].ChildrenList[ACTION_TAG];
	}

	public virtual BELVONIATag GetInactivitiesTag(BELVONIATag pCurriculumTag)
	{
		return pCurriculumTag.Children.ContainsKey(INACTIVITIES_TAG) ? pCurriculumTag.Children[INACTIVITIES_TAG] : null;
	}

	public virtual void StartExecuteAction(BELVONIATag pAction)
	{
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

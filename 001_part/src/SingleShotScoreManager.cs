/*
 * Shows one shot's score as text on a BELVONIAText found among this object's children in Awake.
 * SetScore and GetScore both go through the property, which logs a warning when no text component
 * was found.
 */
using UnityEngine;

public class SingleShotScoreManager : MonoBehaviour 
{
	private BELVONIAText _textManagerForScore;
	private BELVONIAText TextManagerForScore
	{
		get
		{
			if(_textManagerForScore == null)
			{
				PolarBowlerUtils.PrintWarning ( "Text Manager For Single Score Manager is Null!" );
			}
			return _textManagerForScore;
		}
		set
		{
			_textManagerForScore = value;
		}
	}

	void Awake()
	{
		TextManagerForScore = this.gameObject.GetComponentInChildren<BELVONIAText>();
	}
	
	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <param name="score">Score.</param>
	public void SetScore(string score)
	{
		TextManagerForScore.Text = score;
	}

	public string GetScore()
	{
		return TextManagerForScore.Text;
	}
}

/*
 * Start stores the bear's resting pose and hides it. StartMoving shows the bear and picks a
 * celebration clip matching the current player's last shot rating, stepping through each rating's
 * array with its own counter. It then places the bear at initialPoint and has iTween move it
 * linearly to finalPoint over RETURN_TIME. When the tween completes, iTween calls
 * ReturnAnimationEnded, which runs Reset: that restores the stored pose, removes any tween left
 * behind, restores the camera parent and hides the bear. Update returns the bear to the idle clip
 * once a non-looping clip stops.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Return bear is used to return the _current player back to the throw position and to show a celebration animation
/// corresponding the bowling performance by listing two Animation array assigned from the inspector. Once there's an
/// Event called with a method to align the positions this would return the bear.
/// </summary>
public class ReturnBear : MonoBehaviour 
{
	public UnityEngine.Transform initialPoint;
	public UnityEngine.Transform finalPoint;
	public UnityEngine.Transform middlePoint;
	public UnityEngine.Transform regularBear;
	public UnityEngine.Transform cameraLookPoint;
	public UnityEngine.Transform cameraMovePoint;
	public string[] _goodShootAnimations;
	public string[] _badShootAnimations;
	public string[] _excellentShootAnimation;
	public Renderer bearRenderer;
	private int _badAnimationIndex 			= 	0;
	private int _goodAnimationIndex 		= 	0;
	private int _excellentAnimationIndex;
	private FollowBall _camera;
	private bool _didFinishReturn 			= 	false;
	private ConstantForce _force;
	public const float RETURN_TIME = 12f;
	private float _initTime;
	private Vector3 _initialPosition;
	private Quaternion _initialRotation;
	private const string BEAR_IDLE_ANIM_NAME = "bear_idle_anim";
	private string _currentAnimationName = BEAR_IDLE_ANIM_NAME;

	public FollowBall FollowCamera
	{
		get { return _camera; }
		set { _camera = value; }
	}

	public bool ReturnFinished
	{
		get {return _didFinishReturn;}
		set {_didFinishReturn = value;}
	}

	public void StartMoving()
	{
		Activate ();
		RoundScore.SHOOT_PERFORMANCE performance = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.GetLastShootPerformance ();
		if (performance == RoundScore.SHOOT_PERFORMANCE.BAD_SHOOT) {

			SetAnimation (_badShootAnimations, _badAnimationIndex);
			// Each counter persists across calls, so repeated shots of the same rating play
			// successive clips.
			_badAnimationIndex++;
		} else if (performance == RoundScore.SHOOT_PERFORMANCE.GOOD_SHOOT) {
			SetAnimation (_goodShootAnimations, _goodAnimationIndex);
			_goodAnimationIndex++;
		} else if (performance == RoundScore.SHOOT_PERFORMANCE.EXCELLENT_SHOOT) {
			SetAnimation (_excellentShootAnimation, _excellentAnimationIndex);
			_excellentAnimationIndex++;
		}

		transform.position = initialPoint.position;
		_didFinishReturn = false;
		// iTween reads these keys by name. The oncomplete entries make it call
		// ReturnAnimationEnded on this object when the move ends.
		Hashtable parameters = new Hashtable ();
		parameters.Add ("x", finalPoint.position.x);
		parameters.Add ("y", finalPoint.position.y);
		parameters.Add ("z", finalPoint.position.z);		
		parameters.Add ("time", RETURN_TIME);		
		parameters.Add ("easetype", "linear");				
		parameters.Add ("oncomplete", "ReturnAnimationEnded");
		parameters.Add ("oncompletetarget", gameObject);
		parameters.Add ("oncompleteparams", this);	
		iTween.MoveTo (gameObject, parameters);
		
	}

	public void ReturnAnimationEnded()
	{
		Reset ();
	}

	public void Reset()
	{
		transform.position = _initialPosition;
		transform.rotation = _initialRotation;
		_didFinishReturn = false;
		_didFinishReturn = true;
		// Removing the tween component at once keeps a move that is still running from pushing the
		// bear away from the pose just restored.
		if(gameObject.GetComponent<iTween> ())
		{
			DestroyImmediate(gameObject.GetComponent<iTween>());
		}
		if(_camera)
		{
			_camera.RestoreParent();
		}
		Deactivate ();
	}

	public void Activate()
	{
		gameObject.SetActive (true);
	}

	public void Deactivate()
	{
		gameObject.SetActive (false);
	}

	private void SetAnimation(string[] pAnimationNames, int pIndex)
	{
		if (pAnimationNames != null && pAnimationNames.Length > 0) {
			// The modulo wraps the ever-growing counter into the array: with 3 clips, counter 4
			// picks index 1.
			int animIndex = pIndex % pAnimationNames.Length;
			if(regularBear.animation.GetClip(pAnimationNames[animIndex]))
			{
				_currentAnimationName = pAnimationNames[animIndex];
				regularBear.animation.CrossFade(pAnimationNames[animIndex]);
			}
			else
			{
				PolarBowlerUtils.PrintWarning("There is not animations called " + pAnimationNames[animIndex] + " on the return bear");
			}
		} else {
			PolarBowlerUtils.PrintWarning ("There is a problem with one of the animations array in the return bear");
		}
	}	

	void Start()
	{
		// Reset depends on these values, so Start must have run before the first Reset.
		_initialPosition = transform.position;
		_initialRotation = transform.rotation;
		Deactivate ();
	}

	void Update()
	{
		if (!_didFinishReturn) {
			if(_currentAnimationName != BEAR_IDLE_ANIM_NAME){
				// Only non-looping clips hand back to idle, because a looping clip never stops
				// playing.
				if(regularBear.animation.GetClip(_currentAnimationName).wrapMode != WrapMode.Loop){
					if(!regularBear.animation.isPlaying){
						regularBear.animation.CrossFade(BEAR_IDLE_ANIM_NAME);
						_currentAnimationName = BEAR_IDLE_ANIM_NAME;
					}
				}
			}
		}
	}

	public void ChangePlayerTexture(Texture pPlayerTexture)
	{
		bearRenderer.material.mainTexture = pPlayerTexture;
	}
}

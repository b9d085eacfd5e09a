/*
 * Strike screen: Start records the time and plays the strike sound once per instance, and Update
 * reports the scene ended once WaitTime seconds have passed.
 */
using UnityEngine;

public class StrikeScreen : PolarBowlerMenuScreen {
	
	public float WaitTime;
	public BELVONIAAnimatedSprite strikeAnimation = null;

	protected float _initialTime = 0;
	
	protected bool _animationPlayed = false;

	// Initialization
	public override void Start(){
		_initialTime = Time.time;
		if(!_animationPlayed){
			BELVONIASoundManager.Instance.PlaySFX(Definitions.STRIKE_SHORTER);
			_animationPlayed = true;
		}
		
	}
	
	
	// Main game loop
	public override void Update(){
		// Keeps reporting on every later Update while the screen stays active.
		if(WaitTime + _initialTime < Time.time){
			SceneWillEnd();
		}
	}
	
	// Called when the scene will end
	private void SceneWillEnd(){
		RegularGameplayManager.Singleton.SpareStrikeSceneEnded(true);
	}	
}

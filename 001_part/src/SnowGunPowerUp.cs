/*
 * Same firing loop as the snowball throw boost, but without the character animation call. While
 * active it shoots one snowball every 0.3 seconds at the nearest qualifying pin until
 * numberOfBalls reaches zero, then marks itself done.
 */
using UnityEngine;

public class SnowGunPowerUp : Boost {
	float distanceParameter = 200;
	
	public SnowBallBullet snowBall;
	public int numberOfBalls = 1;
	
	float nextTimeShoot;
	float waitShootTime = 0.3f;
	
	public bool loadFromBulletsFromPrefs = false;

    public override void Start() {
		_type=POWER_TYPE.SNOW_GUN_TYPE;
		
		if(loadFromBulletsFromPrefs){
			if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.SNOWGUN_SHOOTS_KEY.ToString())) {
				numberOfBalls = PlayerPrefs.GetInt(DebugPanel.PREF_KEY.SNOWGUN_SHOOTS_KEY.ToString());
			}
		}
		
        base.Start();
    }

    public override void Update() {
        base.Update();
		
		if(numberOfBalls > 0){
			if(_available){
				if(nextTimeShoot == 0 || nextTimeShoot < Time.time ){
					Shoot();
					nextTimeShoot = Time.time + waitShootTime;
				}
			}
			
		}else{
			_available = false;
            _isDone = true;
		}
    }

    public void Shoot() {
		GameObject[] allPins;
		allPins = GameObject.FindGameObjectsWithTag(Definitions.PIN_TAG);
		GameObject closestPin = null;
		float currDist = 0;
		foreach (GameObject go in allPins) {	
			float dist = Vector3.Distance(_mainCaracter.gameObject.transform.position, go.transform.position);
			float angle = Vector3.Angle(_mainCaracter.transform.forward, _mainCaracter.transform.position - go.transform.position);
			
			Pin pin = go.GetComponent<Pin>();

			if (pin && Mathf.Abs(angle) > 135 && Mathf.Abs(angle) < 235 && !pin.Shooted && dist < distanceParameter){
                // currDist 0 means no pin has been chosen yet; after that only a nearer pin
                // replaces it, e.g. pins at 50 then 20 select the one at 20.
                if (dist < currDist || currDist == 0) {
                    currDist = dist;
					
					closestPin = go;
				}
			}
		}
		if (closestPin != null && snowBall != null) {
			// Marking the pin Shooted excludes it from later picks, and a ball is only used up
			// when a target exists and a bullet prefab is set.
			closestPin.GetComponent<Pin>().Shooted = true;
			numberOfBalls--;
			SnowBallBullet newBullet = (SnowBallBullet)Instantiate(snowBall);
			newBullet.transform.position = _mainCaracter.gunPosition.position;
            newBullet.Shoot(closestPin.transform, _mainCaracter.transform.position);
		}
	}
	
	public void DoneShooting() {
		// Only calls ActivatePower while active; with the base behavior this just sets _available
		// again if not done.
		if (_available) {
			ActivatePower();
		}
	}
	
	public override POWER_TYPE GetPowerType() {
		return POWER_TYPE.SNOW_GUN_TYPE;
	}
}

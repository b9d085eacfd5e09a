/*
 * Implements a one-shot area blast boost: on activation it pushes every collider tagged "Pin" on
 * the "Pins" layer within a sphere around the player character outward. Each such pin that has a
 * Pin component is also credited to the current player's score.
 */
using UnityEngine;

public class BalloonPop : Boost {
    private float _bombForce = 10000;
    private float _bombRange = 7.5f;

    public override void Start() {
        _type = POWER_TYPE.BALLON_POP_TYPE;

        if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.BALLOON_POP_FORCE_KEY.ToString())) {
        }

        base.Start();
    }
    public override POWER_TYPE GetPowerType() {
        return POWER_TYPE.BALLON_POP_TYPE;
    }

    public override void ActivatePower() {
        // Guarded by _isDone, so only the first call has any effect; _available is never set here,
        // so the base timer path is not used.
        if(!_isDone) {

			BELVONIASoundManager.Instance.PlaySFX(Definitions.SPECIAL_BALLOON);

            _mainCaracter.ActivatePowerUp(Character.POWERUPS_TYPE.BALLOON_POP);
            _isDone = true;
            counter --;
            int pinCount = 0;
            Collider[] hitColliders = Physics.OverlapSphere(_mainCaracter.transform.position, _bombRange);
            foreach(Collider col in hitColliders){
                if((col.transform.gameObject.tag == "Pin") && col.gameObject.layer == LayerMask.NameToLayer("Pins")){
                    Pin pin = col.gameObject.GetComponent<Pin>();
                    if (pin)
					{
                        RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.AddPinHitByBoostBonus(POWER_TYPE.BALLON_POP_TYPE, pin.gameObject);
                            pin.OnCollisionWithCharacter(true);
					}
					
                    pinCount++;
                    col.transform.rigidbody.useGravity = true;
                    // The direction is normalized, so each pin gets the full 10000 force whatever
                    // its distance inside the 7.5 radius, e.g. pins 1 or 7 units away are pushed
                    // equally hard.
                    col.transform.rigidbody.AddForce((col.transform.position - _mainCaracter.transform.position).normalized * _bombForce);
                }
            }
        }
    }
}

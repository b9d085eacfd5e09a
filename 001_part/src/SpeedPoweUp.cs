/*
 * Jet-pack boost that turns the character's speed power-up on and off, pairing each activation
 * with one deactivation through _available. The base timer ends it through PowerEnded, which calls
 * this DeactivatePower.
 */
using UnityEngine;

public class SpeedPoweUp : Boost {
	/// <summary>
	/// Static, so a debug pref read by any instance's Start changes the value for all of them.
	/// </summary>
	public static float ACCELERATION = 1.1f;
	
	public override void Start() {
		_type=POWER_TYPE.JET_PACK_TYPE;
		if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.JETPACK_ACCEL_KEY.ToString())) {
			ACCELERATION = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.JETPACK_ACCEL_KEY.ToString());
		}
		base.Start();
	}

    public override void ActivatePower() {
        if (!_available && !_isDone) {
            _available = true;

            if (_mainCaracter) {
                _mainCaracter.ActivatePowerUp(Character.POWERUPS_TYPE.SPEED_POWERUP);
            }
        }
    }

    public override void DeactivatePower() {
        if (_available) {
            _available = false;

            if (_mainCaracter) {
                _mainCaracter.DeactivatePowerUp();
            }
        }
    }

    public override POWER_TYPE GetPowerType() {
        return POWER_TYPE.JET_PACK_TYPE;
    }
}

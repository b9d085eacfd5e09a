/*
 * Boost that, on press, scales the character's bear tube by _scaleValue (1.5 on each axis, or the
 * debug pref value). When PowerEnded runs, it restores the scale saved at press time.
 */
using UnityEngine;

public class InflatePowerUp : Boost {
	Vector3 _oldScale;
	Vector3 _scaleValue = new Vector3(1.5f, 1.5f, 1.5f);

	public override void Start() {
		_type=POWER_TYPE.INFLATE_TYPE;
		if(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.INFLATE_MAX_SIZE.ToString())) {
			float value = PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.INFLATE_MAX_SIZE.ToString());
			_scaleValue = new Vector3(value, value, value);
		}
		base.Start();
	}
	
	public override void OnButtonPressed() {
		if(!_isDone){
			_isDone = true;
			_available = true;
			_oldScale = _mainCaracter.GetBear().regularTube.localScale;
            _mainCaracter.GetBear().Inflate(_scaleValue);
		}
        

	}

    public override void PowerEnded() {
        _mainCaracter.GetBear().Deinflate(_oldScale);
    }

    /// <summary>
    /// Left empty so releasing the button neither clears _available nor undoes the inflation.
    /// </summary>
    public override void OnButtonReleased() {
    }

	public override POWER_TYPE GetPowerType() {
		return POWER_TYPE.INFLATE_TYPE;
	}
}

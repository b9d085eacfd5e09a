/*
 * Counts a displayed number toward a target value. SetValue or AddValue sets a speed that closes
 * the gap in time seconds, and Update steps the value each frame, clamping it at the target. The
 * text shows the value as a truncated integer. If an end report was requested, AnimationEnded
 * becomes true once the target is reached.
 */
using UnityEngine;

public class TextScroller : MonoBehaviour {

    public float _targetValue;
    private float _currentValue;
    private BELVONIAText _text;
    /// <summary>
    /// Since time is 1, every change takes about one second: going from 0 to 300 gives a speed of
    /// 300 per second.
    /// </summary>
    private float time = 1;
    float _velocity = 50;
    bool isGreater;
    bool _needEndReport;
    bool _animationEnded;

    public bool AnimationEnded
    {
        get
        {
            return _animationEnded;
        }
        set
        {
            _animationEnded = value;
        }
    }

    // Use this for initialization
    void Start () {
        _text = gameObject.GetComponent<BELVONIAText>(); 
	}
	
	// Update is called once per frame
	void Update () {
        // Exact comparison works here because the clamps below set _currentValue to exactly
        // _targetValue.
        if (_targetValue != _currentValue )
        {
            _currentValue += _velocity * Time.deltaTime;
            if (_velocity < 0)
            {
                if (_targetValue > _currentValue)
                {
                    _currentValue = _targetValue;
                }
            }
            else
            {
                if (_targetValue < _currentValue)
                {
                    _currentValue = _targetValue;
                }
            }            
        }
        else if (_needEndReport)
        {
            // Set on the first frame after the value settles. Only the AnimationEnded setter
            // clears it again.
            _animationEnded = true;
            _needEndReport = false;            
        }

        if (_text)
        {
            // The cast truncates toward zero, so 12.9 shows as "12".
            _text.Text = ((int)_currentValue).ToString();
        }
    }

    public void SetValue(float pValue)
    {
        _targetValue = pValue;
        _velocity = (_targetValue - _currentValue) / time;
    }

    public void AddValue(float pValue, bool needEndReport = false)
    {
        // Offsets the target, not the shown value, so two quick calls of 50 starting from 0 head
        // for 100.
        _targetValue += pValue;
        _velocity = (_targetValue - _currentValue) / time;
        _needEndReport = needEndReport;
    }

    bool IsFloatEqual(float pValueA, float pValueB, float pPrecision)
    {
        // Both values are scaled by 1/pPrecision and truncated. With a precision of 0.01, both
        // 1.234 and 1.239 become 123 and count as equal.
        int valorA = (int)(pValueA * (1 / pPrecision));
        int valorB = (int)(pValueB * (1 / pPrecision));

        if (valorA == valorB)
            return true;

        return false;
    }


}

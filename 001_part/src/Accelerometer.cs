/*
 * Smooths Input.acceleration with a shared static low-pass filter and returns the device's y axis
 * as a steering value in the x component. Initialize seeds the filter with the current reading,
 * then each UpdateAccelerometer call advances the filter one step.
 */
using System;
using UnityEngine;

public class Accelerometer
{
    #region Constants

    private const float ACCELEROMETER_UPDATE_INTERVAL = 0.033333335f;

    private const float LOWPASSKERNELWIDTHINSECONDS = 0.15f;

    #endregion

    #region Private Attributes

    /// <summary>
    /// 0.0333 / 0.15 ≈ 0.222, so each step moves the stored value about 22% toward the latest
    /// reading; because the step is per call, calling more often than every 1/30 s settles faster
    /// in real time.
    /// </summary>
    private static float _lowPassFilterFactor = ACCELEROMETER_UPDATE_INTERVAL / LOWPASSKERNELWIDTHINSECONDS;

    private static Vector3 _lowPassValue = Vector3.zero;

    private static float _previousMult = -1f;

    #endregion

    #region Public Methods

    public static void Initialize()
    {
        _lowPassValue = Input.acceleration;
    }

    /// <summary>
    /// Returns a vector whose x axis holds the filtered steering acceleration.
    /// </summary>
    /// <returns></returns>
    public static Vector3 UpdateAccelerometer()
    {
        Vector3 _accel = Vector3.zero;
        float _mult = 1f;

        switch (Input.deviceOrientation)
        {
            case DeviceOrientation.LandscapeLeft:
                {
                    _mult = -1f; // Right hand is positive acceleration so this needs to be negated
                    break;
                }
            case DeviceOrientation.LandscapeRight:
                {
                    _mult = 1f;
                    break;
                }
            default:
                {
                    _mult = _previousMult;
                    break;
                }
        }

        // Orientation compensation is disabled since the device is locked to landscape
        _mult = 1f;
        
        _accel.x = LowPassFilterAccelerometer().y * _mult;

        // With only x set, normalizing clamps x to -1 or 1 and keeps its sign, so a filtered y of
        // -1.4 gives -1.
        if (_accel.sqrMagnitude > 1f)
        {
            _accel.Normalize();
        }

        _previousMult = _mult;

        return _accel;
    }

    public static Vector3 LowPassFilterAccelerometer()
    {
        _lowPassValue = Vector3.Lerp(_lowPassValue, Input.acceleration, _lowPassFilterFactor);
        return _lowPassValue;
    }

    #endregion
}

/*
 * Keeps the screen orientation matched to the device's landscape side on the TargetPlatform.Amazon
 * build target, and removes itself on every other target. Awake enables auto-rotation, applies the
 * first correction and keeps the object across scene loads. Update then repeats the correction
 * every frame.
 */
using UnityEngine;

public class ScreenOrientationManager : MonoBehaviour
{
    private bool _isDeviceWithInverseRotation;
    private bool _hasCheckedDeviceModel = false;

    public bool IsDeviceWithInverseRotation
    {
        get 
        {
            if(_hasCheckedDeviceModel == false)
            {
                // The device model is compared once against a fixed list of model strings and the
                // result is cached.
                _isDeviceWithInverseRotation = SystemInfo.deviceModel == "Amazon KFAPWA" ||
                                               SystemInfo.deviceModel == "Amazon KFAPWI" ||
                                               SystemInfo.deviceModel == "Amazon KFTHWA" ||
                                               SystemInfo.deviceModel == "Amazon KFTHWI" ||
                                               SystemInfo.deviceModel == "Amazon KFSOWI";

                _hasCheckedDeviceModel = true;
            }

            return _isDeviceWithInverseRotation; 
        }
    }

    private bool ShouldFixOrientationOnUpdate()
    {
        return BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.Amazon;
    }

    private void Awake()
    {
        if (ShouldFixOrientationOnUpdate())
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            FixScreenOrientation();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // On other targets the whole GameObject is destroyed, so Update never runs there.
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        FixScreenOrientation();
    }

    private void FixScreenOrientation()
    {
        if (!ShouldFixOrientationOnUpdate())
        {
            return;
        }

        if (IsDeviceWithInverseRotation)
        {
            // On listed models the device and screen landscape sides are swapped: a device
            // LandscapeLeft sets screen LandscapeRight, and the reverse.
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
            else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        }
        else
        {
            // Other devices mirror the device side. Portrait, flat or unknown device orientations
            // leave Screen.orientation as it was.
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
            else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
        }
    }
}

/*
 * Lazily created single instance that picks one ControllerReader for whichever controller is
 * found.
 */
using UnityEngine;

public class ControllerReaderFactory
{
    private static ControllerReaderFactory _instance;

    public static ControllerReaderFactory Instance 
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new ControllerReaderFactory();
            }
            return _instance;
        }
    }
    
    /// <summary>
    /// Checks run in a fixed order and the first to report a connection supplies the reader, so
    /// when several report connected the earlier one wins; null means none did, and callers must
    /// handle that.
    /// </summary>
    public ControllerReader ControllerReaderForCurrentController()
    {
        if (ASBController.IsConnected())
        {
            return ASBController.CreateControllerReader();
        }
        if (OUYAController.IsConnected())
        {
            return OUYAController.CreateControllerReader();
        }
        if (MogaAndroidController.IsConnected())
        {
            return MogaAndroidController.CreateControllerReader();
        }
        if (PS3Controller.IsConnected())
        {
            return PS3Controller.CreateControllerReader();
        }
        if (EditorKeyboardController.IsConnected())
        {
            return EditorKeyboardController.CreateControllerReader();
        }
        if (MogaIOSController.IsConnected())
        {
            return MogaIOSController.CreateControllerReader();
        }
        if (GenericController.IsConnected())
        {
            return GenericController.CreateControllerReader();
        }
        return null;
    }

}

/*
 * Menu screen with no behaviour of its own; Start only defers to the base Start.
 */
using UnityEngine;

public class LevelEditorDummyScreen : PolarBowlerMenuScreen {
    #region MonoBehaviour methods
    
    // Use this for initialization
    public override void Start () {
        base.Start();
    }
	#endregion
}

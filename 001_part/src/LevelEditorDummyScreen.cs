using UnityEngine;

public class LevelEditorDummyScreen : PolarBowlerMenuScreen {
    #region Mono Bahevior methods
    
    // Use this for initialization
    public override void Start () {
        base.Start();
    }
	#endregion
}

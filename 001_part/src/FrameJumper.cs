using UnityEngine;

public class FrameJumper : MonoBehaviour 
{
    private ScoreboardManager _singleton;
    public Texture[] _texturesArray;
    void Start()
    {
        _singleton = ScoreboardManager.Singleton;
    }
    void Update()
    {
        gameObject.renderer.material.mainTexture = _texturesArray[_singleton.CurrentFrame];
    }
}

/*
 * Every frame shows the texture indexed by the scoreboard's current frame, so the array must cover
 * each frame value.
 */
using UnityEngine;

public class FrameJumper : MonoBehaviour 
{
    private ScoreboardManager _scoreboardManager;
    public Texture[] _texturesArray;
    void Start()
    {
        _scoreboardManager = ScoreboardManager.Singleton;
    }
    void Update()
    {
        gameObject.renderer.material.mainTexture = _texturesArray[_scoreboardManager.CurrentFrame];
    }
}

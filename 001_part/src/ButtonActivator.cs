/*
 * Waits the given number of frames, then clears the shared FPLUIComponent disable flag. It then
 * destroys its own GameObject, so each instance does this only once.
 */
using UnityEngine;
using System.Collections;

public class ButtonActivator : MonoBehaviour {
    public void EnableUIComponentsAfterFrames(int frames)
    {
        StartCoroutine(EnableUIComponents(frames));
    }

    IEnumerator EnableUIComponents(int waitFrames )
    {
        int i=0;
        while(i<waitFrames)
        {
            yield return null;
            i++;
        }

        FPLUIComponent.AreAllComponentsDisabled = false;
        Destroy(gameObject);
    }
}

/*
 * Waits until the scene fade tween stops, then lets a Fire1 press return to the Menu scene.
 * Presses before that are ignored.
 */
using UnityEngine;
using System.Collections;

public class EndStorySceneLogic : MonoBehaviour {
    bool canSkip = false;

	IEnumerator Start ()
    {
        while (Fader.Instance.tween.enabled)
        {
            yield return null;
        }
        canSkip = true;
	}

    void Update()
    {
        if (canSkip)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                GameManager.Instance.LoadLevel("Menu", true, -1);
            }
        }
    }
}

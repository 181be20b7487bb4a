/*
 * Fades this object out over half a second, then destroys it, on click or automatically three
 * seconds after Start; wasClicked lets only the first trigger run.
 */
using UnityEngine;

public class HeadPhones:MonoBehaviour
{
	bool wasClicked= false;
	// Use this for initialization
	void Start () {
		Invoke ("OnClickHeadphones", 3f);
	}
	
	public void OnClickHeadphones()
	{
		if (wasClicked)
			return;

		wasClicked = true;
		TweenAlpha tAlpha = this.gameObject.AddComponent<TweenAlpha> ();
		tAlpha.from = 1f;
		tAlpha.to = 0f;
		tAlpha.ignoreTimeScale = false;
		tAlpha.duration = 0.5f;
        EventDelegate eDelegate = new EventDelegate(delegate
        {
            Destroy(gameObject);
        });
		eDelegate.oneShot = true;
		tAlpha.onFinished.Add (eDelegate);
	}
}

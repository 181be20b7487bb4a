/*
 * Fades a dialog character in and out with the TweenAlpha found on go, which falls back to this
 * component's own GameObject when unset. The first Show stops the tween at factor 0 and makes the
 * sprite fully transparent before playing.
 */
using UnityEngine;

public class CharacterDialog : MonoBehaviour {
	public string name = "Jane";
	
	public Vector3 position;

    GameObject _go;
	public GameObject go {
		get {
			if(!_go) {
				_go = this.gameObject;
			}
			return _go;
		}
		set {
			_go = value;
		}
	}

    bool wasInit = false;
	
	void Initialize() {
        wasInit = true;

        TweenAlpha tw = go.GetComponent<TweenAlpha>();
        if( tw ) {
            tw.enabled = false;
            tw.tweenFactor = 0f;
        }

        gameObject.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 0);
    }
	
	public void Show(bool instant = false) {
        if (!wasInit) {
            Initialize();
        }

		go.SetActive(true);
       
		TweenAlpha tw = go.GetComponent<TweenAlpha>();
		if( tw ) {
			tw.enabled = true;
			// An instant show jumps the factor to the end, so the forward play finishes at once.
			if(instant) {
				tw.tweenFactor = 1f;
			}
			tw.PlayForward();

		}
	}
	
	/// <summary>
	/// Hide only plays the alpha back and leaves the object active.
	/// </summary>
	public void Hide(bool instant = false) {
		TweenAlpha tw = go.GetComponent<TweenAlpha>();
		if( tw ) {
			tw.enabled = true;
			if(instant) {
				tw.tweenFactor = 0f;
			}
			tw.PlayReverse();
		}
    }
	
	[ContextMenu("Update Pos")]
	void UpdatePosition() {
		position = transform.localPosition;
	}
	
}

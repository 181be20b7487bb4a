using UnityEngine;
using System.Collections.Generic;

// A click area: a tap on its collider runs onClick while it is enabled.
public class OnClickNGUI : MonoBehaviour {
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() {
		if(isEnabled && enabled) {
			EventDelegate.Execute(onClick);
		}
	}
}

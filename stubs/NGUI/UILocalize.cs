// Stands in for NGUI's UILocalize: sets its label's text to its key's text in the chosen language on Start, on OnLocalize
// and when it is enabled again (a label that was hidden while the language changed).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	bool started;

	void OnEnable() { if (started) OnLocalize(); }

	void Start() { started = true; OnLocalize(); }

	void OnLocalize() { GetComponent<UILabel>().text = Localization.Get(key); }
}

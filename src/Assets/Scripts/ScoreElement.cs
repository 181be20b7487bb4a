/*
 * Keeps a TextMesh's colour and sorting layer in step with the inspector fields, in edit mode as
 * well. OnValidate applies the sorting when fields change. Update reapplies the colour each frame.
 * Play turns the animator on and schedules Clean to turn it off 1.5 s later.
 */
using UnityEngine;

[ExecuteInEditMode] 
public class ScoreElement : MonoBehaviour {
	public Animator anim;
	public TextMesh textMesh;
	public string sortingLayerName = "SL_Score";
	public int sortingOrder = 1;
	public Color color = Color.white;

	void Start () {
		textMesh.color = color;
	}
	void OnValidate() {
		if (textMesh == null) { return; }
		Renderer r = textMesh.GetComponent<Renderer> ();
		r.sortingLayerName = sortingLayerName;
		r.sortingOrder = sortingOrder;
	}
	void Update() {
		if (textMesh == null) {
			return;
		}
		textMesh.color = color;
	}
	public void Play(int score) {
		anim.enabled = true;
		Invoke ("Clean", 1.5f);
	}
	void Clean() {
		anim.enabled = false;
	}
}

using UnityEngine;

public class KeepSameAlphaAs : MonoBehaviour {


	public SpriteRenderer sameAs;
	private SpriteRenderer sp;

	// Use this for initialization
	void Start () {
		sp = GetComponent<SpriteRenderer>();
		if(sp == null)
		{
			Debug.LogError("No SpriteRenderer");
			// Disabled so Update never runs against a missing SpriteRenderer.
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(sp.color.a != sameAs.color.a)
		{
			Color c = sp.color;
			c.a = sameAs.color.a;
			sp.color = c;
		}
	}
}

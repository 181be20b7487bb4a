/*
 * Reuses a fixed pool of effect objects in turn. Each call places, scales and rotates the next one
 * about the z axis, keeping its own depth, then activates it and plays the lightning sound.
 */
using UnityEngine;

public class Lightning : ASimpleSingleton<Lightning> 
{
	protected override void Awake()
	{
		base.Awake();
	}

	private int curIndex = 0;
	public DisableAfterTime[] lightnings = new DisableAfterTime[0];

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void PlayLightning(Vector3 pos, Vector3 scale, float rot, float duration)
	{
		// An empty pool or an index past the array end returns before any indexing.
		if (lightnings.Length <= 0 || curIndex > lightnings.Length - 1)
		{
			return;
		}

		DisableAfterTime lightning = lightnings[curIndex];
		
		Vector3 myPos = new Vector3(pos.x, pos.y, lightning.transform.position.z);
		lightning.transform.position = myPos;

		Vector3 myScale = new Vector3(scale.x, scale.y, 1);
		lightning.transform.localScale = myScale;

		lightning.transform.rotation = Quaternion.Euler(0, 0, rot);

		lightning.SetActive();
		
		// Wraps to the start, e.g. with 3 entries the index runs 0, 1, 2, 0.
		curIndex = (curIndex + 1) % lightnings.Length;

        MonoBehaviourSingleton<SndManager>.Instance.PlayLighting();
    }
}

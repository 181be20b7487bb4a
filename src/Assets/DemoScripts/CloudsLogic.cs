/*
 * Moves a set of clouds along the line from startPoint toward endPoint. Each cloud that passes
 * endPoint goes back to a start position kept for it, with a new random scale, a speed that
 * follows that scale and, if rndY is set, a raised height.
 */
using UnityEngine;

public class CloudsLogic : MonoBehaviour {

	[System.Serializable]
	public class CloudElem {
		public Transform transf;
		public float speed = 1f;
		public float speedBase = 1f;

		[System.NonSerialized]
		public Vector3 startPos;
	};

	public Transform startPoint;
	public Transform endPoint;
	
	public bool rndY = true;
	
	public CloudElem[] clouds = new CloudElem[0];
	
	Vector3 moveDir = Vector3.left;


	// Use this for initialization
	void Start () {
		moveDir = (endPoint.localPosition - startPoint.localPosition).normalized;
		
		for (int i = 0; i < clouds.Length; i++) {
			// Sets the respawn point back along the path by the cloud's distance to startPoint.
			// For example, with moveDir (-1,0,0), a cloud at x 2 and startPoint at x 10, the
			// distance is 8 and startPos lands at x 10.
			Vector3 startPos = clouds[i].transf.localPosition + -moveDir*
				(startPoint.localPosition - clouds[i].transf.localPosition).magnitude;
				
			clouds[i].startPos = startPos;
		}

	}
	
	// Update is called once per frame
	void Update () {
		CloudElem elem = null;
		for (int i = 0; i < clouds.Length; i++) {
			elem = clouds[i];
			
			
			elem.transf.localPosition += moveDir*elem.speed*Time.deltaTime;
			
			// The wrap test compares only x, so it expects the path to run toward smaller x.
			if (elem.transf.localPosition.x < endPoint.localPosition.x) {
				Vector3 startPos = elem.startPos;
				if(rndY) {
					// startPos is a copy of the struct, so these random offsets never build up on
					// the stored value.
					startPos.y += Random.Range(0f, 1f);
				}
				
				elem.transf.localScale = Vector3.one*Random.Range(0.85f, 1.5f);
				// Bigger clouds move faster: a scale of 1.2 with speedBase 1 gives speed 1.2.
				elem.speed = elem.speedBase*elem.transf.localScale.y;
				
				elem.transf.localPosition = startPos;
			}
		}
	}
}

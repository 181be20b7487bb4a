using UnityEngine;

/// <summary>
/// Small novel book; all behaviour comes from BookBase.
/// </summary>
public class BookSmallNovel : BookBase {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

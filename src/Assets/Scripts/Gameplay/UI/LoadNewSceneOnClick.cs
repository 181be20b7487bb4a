/*
 * Exposes, for the inspector, a load direction chosen from LoadType and a forceLoad scene name.
 */
using UnityEngine;

public class LoadNewSceneOnClick : MonoBehaviour 
{
    public LoadType loadType;
    public string forceLoad = string.Empty;

	// Use this for initialization
	void Start () {
        
	}
	
    void OnClick()
    {
    }

    public enum LoadType
    {
        None,
        Next,
        Previous,
    }
}

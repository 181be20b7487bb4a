using UnityEngine;

/// <summary>
/// Short story book; all behaviour comes from BookBase.
/// </summary>
public class BookShortStory : BookBase {
    // Use this for initialization
    void Start() {
        
    }
    
    // Update is called once per frame
    void Update() {
        
    }
}

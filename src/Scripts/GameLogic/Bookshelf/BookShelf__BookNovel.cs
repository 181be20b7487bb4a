using UnityEngine;

/// <summary>
/// Novel book; all behaviour comes from BookBase.
/// </summary>
public class BookNovel : BookBase {
    // Use this for initialization
    void Start() {
        
    }
    
    // Update is called once per frame
    void Update() {
        
    }
}

using UnityEngine;

/// <summary>
/// Volume book; it adds volumeLabel to BookBase.
/// </summary>
public class BookVolume : BookBase {
    public UILabel volumeLabel;

    // Use this for initialization
    void Start() {
        
    }
    
    // Update is called once per frame
    void Update() {
        
    }
}

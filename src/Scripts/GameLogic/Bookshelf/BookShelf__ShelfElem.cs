using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One shelf row. books holds the books parented to it, in left-to-right order.
/// </summary>
public class ShelfElem : MonoBehaviour {
    public List<BookBase> books = new List<BookBase>();

    // Use this for initialization
    void Start() {
        
    }
    
    // Update is called once per frame
    void Update() {
        
    }
}

using UnityEngine;

public class IconMebel : MonoBehaviour
{

    public MenuRoomItem roomItem;
    public int level;
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    [ContextMenu("OnClick")]
    public void OnClick()
    {
        // With no room item assigned, the click does nothing.
        if (roomItem)
        {
            roomItem.SetLevel(level);
        }
            
    }
}

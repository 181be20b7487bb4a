/*
 * Turns left mouse button input into board input for GameLogic. Each frame it builds a TouchInfo
 * with finger ID -1 and the mouse position. On press and while held, it raycasts from the main
 * camera up to 100 units against the gem layer and forwards only a hit object. Release is passed
 * on without a raycast, so it reaches GameLogic even when the pointer is off the gems.
 */
using UnityEngine;

public class TouchInfo
{
	public Vector2	Position;
	public int		FingerID;
}

public class InputController : MonoBehaviourSingleton<InputController> 
{
	public GameLogic Game;
	
	private int SelectableMask;
	
	void Start () 
	{
		// A mask with only the gem layer bit set, so raycasts skip every other layer.
		SelectableMask = 1 << GAMELayers.L_GEMS;
	}
	
	void Update () 
	{
		TouchInfo info = new TouchInfo();
		info.FingerID = -1;
		info.Position = Input.mousePosition;
		if(Input.GetMouseButtonDown(0))
		{			
			touchBegunLogic(info, Camera.main.ScreenPointToRay(Input.mousePosition));
		}
		else if(Input.GetMouseButton(0))
		{			
			touchMovedLogic(info, Camera.main.ScreenPointToRay(Input.mousePosition));
		}
		else if(Input.GetMouseButtonUp(0))
		{			
			touchEndLogic(info, Camera.main.ScreenPointToRay(Input.mousePosition));

        }
    }
	
	void touchBegunLogic(TouchInfo info, Ray ray)
	{
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 100, SelectableMask))
		{
			TouchBegan(info,hit.collider.gameObject);
		}
	}
	
	void touchMovedLogic(TouchInfo info, Ray ray)
	{
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 100, SelectableMask))
		{
			TouchMoved(info, hit.collider.gameObject);
		}		
	}
	
	void touchEndLogic(TouchInfo info, Ray ray)
	{				
		TouchEnded(info);
	}	

	public void TouchBegan(TouchInfo info, GameObject go)
	{
		Game.InputCellsBegan(go);
	}

	public void TouchMoved(TouchInfo info, GameObject go)
	{
		Game.InputCellsMoved(go);
	}
    
    public void TouchEnded(TouchInfo info)
	{
		Game.InputCellsEnded();
	}
}

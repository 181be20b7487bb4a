/*
 * Runs the achievements screen, a singleton panel that lays achievement items out on shelves,
 * keeps the wall texture in step with scrolling, and plays reward effects. Initialize runs once,
 * from Start or the first OpenWindow, and builds one item per achievement from presets matched by
 * medal and completion. OpenWindow refreshes every item and scrolls to the first completed but
 * unclaimed achievement. ShowWykrzyknik is handed to the exclamation marker as its condition and
 * reports whether any such achievement exists while the panel is closed.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIAchievements : ASimpleSingleton<UIAchievements>
{
	public Wykrzyknik wykrzyknik;
	public UIRamkaAchivInfo ramkaAchivInfo;
	public ParticleSystem moneyPS;
	public ParticleSystem starsBlowPS;
	public GameResources gameResources;
	public GameObject shelfElemPrefab;
	public GameObject wykrzyknikAchivPrefab;
	public GameObject panelContainer;
	public GameObject bottomElem;
	public UIGrid grid;
	public UIScrollView scrollView;
	public UITexture wall;
	Transform transfShelf;
	Vector3 prevPos;
	bool wasInit = false;

	public List<UIAchivItem> achivPresets = new List<UIAchivItem>();

	public int MIN_SHELVES_COUNT = 2;

	public int MAX_SHELF_WIDTH = 1600;
	public int MAX_PER_SHELF = 5;
	public int SPACE = 40;
	public Vector3 startPos = new Vector3(0, 0, 0);
	[System.NonSerialized]
	public GameObject lastShelf;
	public List<GameObject> shelves = new List<GameObject>();
	public List<UIAchivItem> uiAchivItems = new List<UIAchivItem>();

	List<AchivementBase> allAchivs;

	Transform scrollT;
	Rect uvRect = new Rect(0, 0, 1, 1); 

	protected override void Awake ()
	{
		base.Awake ();
	}


	void Start()
	{
		if (!wasInit)
			Initialize();
	}


	public bool ShowWykrzyknik()
	{
		if(IsOpen())
			return false;

		if (allAchivs == null || allAchivs.Count <= 0)
			allAchivs = GameManager.Instance.achivevementManager.GetAllAchievements();

		if(allAchivs.Count <= 0)
			return false;

		AchivementBase achiv = null;
		bool show = false;
		for(int i = 0; i < allAchivs.Count; i++)
		{
			achiv = allAchivs[i];
			if(achiv.isCompleted && !achiv.isClaimed)
			{
				show = true;
				break;
			}
		}
		return show;
	}


	void Initialize()
	{
		wasInit = true;

		wykrzyknik.condition = ShowWykrzyknik;

		AchievementManager achManager = GameManager.Instance.achivevementManager;
		allAchivs = achManager.GetAllAchievements();

		transfShelf = scrollView.transform;
		prevPos = transfShelf.localPosition;

		// Removes any items already held in the list before rebuilding. DestroyImmediate removes
		// them at once rather than at the end of the frame.
		for(int i = uiAchivItems.Count - 1; i >= 0; i--)
			DestroyImmediate(uiAchivItems[i].gameObject);
		uiAchivItems.Clear();

		// With the defaults 1600 and 5, each slot is 320 units wide, so achievement 7 lands on the
		// second shelf, 550 units lower, at startPos plus 640 on x.
		float shelfStep = (float)MAX_SHELF_WIDTH/MAX_PER_SHELF;
		AchivementBase achiv = null;
		for(int i = 0; i < allAchivs.Count; i++)
		{
			achiv = allAchivs[i];
			if(i % MAX_PER_SHELF == 0)
			{
				lastShelf = NGUITools.AddChild(grid.gameObject, shelfElemPrefab);
				lastShelf.name = "Shelf_" + shelves.Count;
				lastShelf.transform.localPosition += Vector3.down * 550f * shelves.Count;
				shelves.Add(lastShelf);
			}
			Vector3 pos = startPos + Vector3.right * shelfStep * (i % MAX_PER_SHELF);
			// Completed achievements take the non-ghost preset of their medal, and the others take
			// the ghost one.
			UIAchivItem preset = achivPresets.Find((UIAchivItem ach) => {return ach.medal == achiv.medal && ach.isGhost == !achiv.isCompleted;});
			UIAchivItem newItem = NGUITools.AddChild(lastShelf, preset.gameObject).GetComponent<UIAchivItem>();
			newItem.transform.localPosition = pos;
			newItem.Initialize( achiv, this, lastShelf);
			uiAchivItems.Add( newItem );
		}

		// Empty shelves are added until at least MIN_SHELVES_COUNT exist, so the lowest-shelf
		// lookup below has a shelf even with no achievements when that minimum is positive.
		int delta = MIN_SHELVES_COUNT - shelves.Count;
		if(delta > 0 ) 
		{
			for(int i = 0; i < delta;i++)
			{
				GameObject newObj = NGUITools.AddChild(grid.gameObject, shelfElemPrefab);
				newObj.name = "Shelf_" + shelves.Count;
				newObj.transform.localPosition += Vector3.down * shelves.Count * 550f;
				shelves.Add(newObj);
			}
		}

		grid.onCustomSort = delegate(Transform lhs, Transform rhs) {
			return shelves.IndexOf(lhs.gameObject).CompareTo(shelves.IndexOf(rhs.gameObject));
		};
		grid.Reposition();
		bottomElem.transform.localPosition = new Vector3(0, shelves[shelves.Count - 1].transform.localPosition.y - 440f, 0);
	}


	void RefreshAchivs()
	{
		for(int i = 0; i < uiAchivItems.Count; i++)
		{
			UIAchivItem item = uiAchivItems[i];
			item.RefreshState();
		}
	}


	void LateUpdate()
	{
		if(!IsOpen())
			return;

		if(scrollT == null)
			scrollT = scrollView.transform;

		// Beyond 200 units of scroll, the spring that pulls the view back within bounds is turned
		// off; below that, it is on.
		if(scrollT.localPosition.y > 200f)
		{
			if(scrollView.dragEffect != UIScrollView.DragEffect.Momentum)
			{
				scrollView.dragEffect = UIScrollView.DragEffect.Momentum;
			}
		}
		else
		{
			if(scrollView.dragEffect != UIScrollView.DragEffect.MomentumAndSpring)
			{
				scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
			}
		}

		// When the view has moved, the wall texture's UV offset follows the scroll's world y
		// divided by 2.3, shifted by half the current momentum.
		if(prevPos.y != transfShelf.localPosition.y)
		{			
			prevPos.y = transfShelf.localPosition.y;
			uvRect.y = -transfShelf.transform.position.y/2.3f - scrollView.currentMomentum.y * 0.5f;
			wall.uvRect = uvRect;
		}
	}


	public void PlayAwardEffects()
	{
		moneyPS.gameObject.SetActive(true);
		moneyPS.Play();

		starsBlowPS.Stop();
		starsBlowPS.gameObject.SetActive(true);
		starsBlowPS.Play();
		// Only the money effect is stopped later, four seconds on, by StopMoneyPS.
		Invoke("StopMoneyPS", 4f);
	}


	void StopMoneyPS()
	{
		moneyPS.Stop();
	}


	public void OpenWindow ()
	{
		if(ASimpleSingleton<MenuRoomManager>.Instance.IsMenuBusy())
			return;

		panelContainer.SetActive(true);
		if (!wasInit)
			Initialize();

		RefreshAchivs();
		AchivementBase achiv = null;
		bool show = false;
		// After the loop, achiv is the first completed but unclaimed achievement whenever show is
		// true, and the item with its id is centered.
		for(int i = 0; i < allAchivs.Count; i++)
		{
			achiv = allAchivs[i];
			if(achiv.isCompleted && !achiv.isClaimed)
			{
				show = true;
				break;
			}
		}

		if(show)
		{
			CenterMapOnPoint(uiAchivItems.Find((UIAchivItem ach)=>{return ach.id == achiv.id;}).transform.position, false, 8f);
		}
	}


	public void HideWindow()
	{
		if(moneyPS.IsAlive() || moneyPS.isPlaying)
		{
			moneyPS.Clear();
			moneyPS.Stop(true);
		}
		if(starsBlowPS.IsAlive() || starsBlowPS.isPlaying)
		{
			starsBlowPS.Clear();
			starsBlowPS.Stop(true);
		}
		// An info frame that is even partly faded in is hidden, and its alpha tween is rewound to
		// zero.
		if(ramkaAchivInfo.tweenAlpha.tweenFactor > 0)
		{
			ramkaAchivInfo.HideWindow();
			ramkaAchivInfo.tweenAlpha.ResetToBeginning();
			ramkaAchivInfo.tweenAlpha.tweenFactor = 0;
		}
		panelContainer.SetActive(false);
		ASimpleSingleton<MenuRoomHUD>.Instance.RefreshResourcesState( false );
	}


	public bool IsOpen()
	{
		return panelContainer.activeSelf;
	}


	void CenterMapOnPoint(Vector3 worldPos, bool instant = false, float speed = 8f) 
	{
		scrollView.DisableSpring();

		// Negating the target's local position gives the scroll offset that brings it to the panel
		// origin. x is kept, so only vertical scrolling happens.
		Vector3 posOfObjInScrollsSpace = scrollView.transform.InverseTransformPoint(worldPos) * (-1f);
		Vector3 scrollsOriginalPosition = scrollView.transform.localPosition;
		posOfObjInScrollsSpace.x = scrollsOriginalPosition.x;

		scrollView.MoveRelative(posOfObjInScrollsSpace - scrollsOriginalPosition);
		scrollView.RestrictWithinBounds( true );

		// For an animated move, the view is first clamped to find the final position, then moved
		// back and sprung there at the given speed.
		if(!instant) 
		{
			Vector3 finalSVPosition = scrollView.transform.localPosition;
			scrollView.MoveRelative(scrollsOriginalPosition - finalSVPosition);
			SpringPanel.Begin(scrollView.gameObject, finalSVPosition, speed);
		}
	}
}

/*
 * Prepares the menu room each time the scene starts: raises the menu theme, discards the current
 * book draft when it has no genre or no quest is active, and opens or closes HUD panels from flags
 * that GameManager carries between scenes. It then applies each room item's stored level, and
 * either hands control to the tutorial or plays a two-stage character animation. While that
 * animation runs, isBiorkoAnim stays true. A coroutine clears it when the animator returns to its
 * Empty state, so IsMenuBusy can gate input until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuRoomManager : ASimpleSingleton<MenuRoomManager>
{
	public MenuRoomItem[] menuRoomItems = new MenuRoomItem[0];

	public TutorialMenu tutorialMenu;

	public Animator animBiorko;
	/// <summary>
	/// True from the moment the animation is started until Do_WaitBiorkoAnim sees the animator
	/// settle.
	/// </summary>
	private bool isBiorkoAnim;

	public int levelForAll;

	public MenuRoomHUD menuRoomHUD;

    protected override void Awake()
	{
		base.Awake();
	}

    public bool IsMenuBusy()
    {
        return this.isBiorkoAnim;
    }

    // Use this for initialization
    void Start()
	{
		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_MENU, 2f);

		BookInfo b = ASingleton<GameManager>.Instance.gameResources.currentBookInfo;
		QuestInfo quest = ASingleton<GameManager>.Instance.questmanager.curQuest;

		if (b.genre == BookGenre.None || quest == null)
        {
			ASingleton<GameManager>.Instance.gameResources.ResetCurrentBookInfo();
        }

		if (menuRoomHUD.tablicaEvents.IsOpen())
		{
			this.menuRoomHUD.tablicaEvents.HideTablica();
		}

		// Returning after a publish: both flags are cleared, so the map checks below close the map
		// rather than open it, and the first ghost book on the shelf is clicked.
		if (ASingleton<GameManager>.Instance.wasPublishClicked)
		{
			ASingleton<GameManager>.Instance.wasPublishClicked = false;
			ASingleton<GameManager>.Instance.openMap = false;

			this.menuRoomHUD.bookShelf.ShowBookShelf();
			if (this.menuRoomHUD.bookShelf.ghostBooks.Count > 0)
			{
				this.menuRoomHUD.bookShelf.ghostBooks[0].OnClick();
			}
		}

		if (menuRoomHUD.uiMap.IsOpen() && !ASingleton<GameManager>.Instance.openMap)
		{
			this.menuRoomHUD.uiMap.HideMap();
		}

		if (ASingleton<GameManager>.Instance.openMap)
		{
			ASingleton<GameManager>.Instance.openMap = false;

			this.menuRoomHUD.uiMap.ShowMap();
		}

		Debug.Log("Loading Room items");
		RoomItemInfo[] itemInfos = ASingleton<GameManager>.Instance.gameResources.roomItemsInfos;
		for (int i = 0; i < this.menuRoomItems.Length; i++)
		{
			//each item on menu rooom
			MenuRoomItem item = this.menuRoomItems[i];

			//get their info reference
			var info = ASingleton<GameManager>.Instance.GetRoomItemInfo(item.itemType);

			//set their level
			item.SetLevel(info.currLevel);
		}

		// An active tutorial step takes precedence, and both the animation and the first-load flag
		// are left untouched.
		if (this.tutorialMenu.StartFromFirstValid())
        {
			return;
        }

		if (ASingleton<GameManager>.Instance.isFirstLoadMenuScene)
		{
			ASingleton<GameManager>.Instance.isFirstLoadMenuScene = false;

			if (!this.menuRoomHUD.bookShelf.IsOpen())
			{
				this.animBiorko.enabled = true;
				this.animBiorko.Play("Anim_Biorko_Prepare");
				// After one second PlayAnimBiorko replaces the prepare clip with the main clip.
				this.Invoke("PlayAnimBiorko", 1f);
				this.isBiorkoAnim = true;
				StartCoroutine("Do_WaitBiorkoAnim");
			}
		}
		else
		{
			// On later visits the animator is re-enabled only when no HUD panel is open, so it
			// stays off behind any open panel.
			this.animBiorko.enabled = false;

			if (!this.menuRoomHUD.bookShelf.IsOpen() && !this.menuRoomHUD.uiAchievements.IsOpen() && !this.menuRoomHUD.uiMap.IsOpen() && !this.menuRoomHUD.tablicaEvents.IsOpen())
			{
				this.animBiorko.enabled = true;
				this.animBiorko.Play("Anim_Biorko_Prepare");
				this.Invoke("PlayAnimBiorko", 1f);
				this.isBiorkoAnim = true;
				StartCoroutine("Do_WaitBiorkoAnim");
			}
		}
	}

	private IEnumerator Do_WaitBiorkoAnim()
	{
		Debug.Log("Do_WaitBiorkoAnim");
		// Gives the animator a frame to apply the Play call before its state is read. The loop
		// then waits until the Empty state is reached with no transition pending.
		yield return null;
		AnimatorStateInfo animState = this.animBiorko.GetCurrentAnimatorStateInfo(0);
		int EmptyState = Animator.StringToHash("Empty");

		while (animState.shortNameHash != EmptyState || this.animBiorko.IsInTransition(0))
		{
			animState = this.animBiorko.GetCurrentAnimatorStateInfo(0);
			yield return null;
		}

		this.isBiorkoAnim = false;
		Debug.Log("isBiorkoAnim finish");
		yield break;
	}

	private void PlayAnimBiorko()
	{
		this.animBiorko.enabled = true;
		this.animBiorko.Play("Anim_Biorko");
	}

	/// <summary>
	/// Inspector context-menu action that forces every item to levelForAll, bypassing the stored
	/// room item levels.
	/// </summary>
	[ContextMenu("SetRoomLevels")]
	public void SetRoomLevels()
	{
		for (int i = 0; i < this.menuRoomItems.Length; i++)
		{
			this.menuRoomItems[i].SetLevel(this.levelForAll);
		}
	}
}

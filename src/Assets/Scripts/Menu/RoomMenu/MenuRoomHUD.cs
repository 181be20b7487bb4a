/*
 * Drives the room menu's top HUD: a level progress bar, an ink meter, and animated money and
 * diamond counters. It also holds overlay, mask and click-blocker helpers, and button handlers
 * that open windows or load scenes. Start fills the counters and ink from the game resources at
 * once, with no animation. Later changes set a target value, and per-frame coroutines move the
 * shown number toward it; each is restarted by name, so one coroutine per counter writes the
 * field. Do_PlayProgress moves prestige points toward the bar's target, recomputing level bounds
 * from levelThresholds every frame and calling OnLevelUp when the level rises.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;




	
/// <summary>
/// A singleton, so other code, including the quest handlers below, reaches the HUD through
/// MenuRoomHUD.Instance.
/// </summary>
public class MenuRoomHUD : ASimpleSingleton<MenuRoomHUD> {
	
	
	
	/// <summary>
	/// Level bar state: curPrestigePoints is the value on screen and destPrestigePoints is the
	/// target that Do_PlayProgress counts toward.
	/// </summary>
	[System.Serializable]
	public class PlayerBar {
		public UIProgressBar progressBar;
		public int destPrestigePoints;
		public int curPrestigePoints;
		public GameObject indicator;
		public UILabel labelValue;
		public int curLevel=1;

		public void SetValue(int exp, int prevExp, int toNext, int level){
			curLevel=level;
			curPrestigePoints = exp;
			// The fill is the progress inside the current level, (exp - prevExp) / toNext. For
			// example, exp 150, prevExp 100 and toNext 200 give 0.25. Mathf.Lerp clamps t to 0..1.
			progressBar.value = Mathf.Lerp(0, 1, (float)(curPrestigePoints-prevExp)/(float)toNext);
			labelValue.text = ""+level;
		}
		public bool IsFinished(){
			return curPrestigePoints>=destPrestigePoints;
		}
	}
	/// <summary>
	/// A meter showing inspiration points out of a maximum, with one stage GameObject per visual
	/// step.
	/// </summary>
	[System.Serializable]
	public class InkField {
		public UILabel labelValue;
		public UILabel labelMax;
		public GameObject[] levels=new GameObject[0];
		public int MaxLevel=20;

		public void SetLevel(int lvl, int max){
			MaxLevel=max;
			// Lerp clamps lvl to 0..MaxLevel, so an over-max value shows the maximum: lvl 25 with
			// max 20 shows 20.
			int curval=(int)Mathf.Lerp(0, MaxLevel, (float)lvl/(float)MaxLevel);
			// Scales lvl onto the stage indices and truncates. With 5 stages, lvl 10 of 20 gives
			// Lerp(0,4,0.5) = 2, and lvl 19 of 20 gives 3.8, so 3. Only a full meter reaches the
			// last stage.
			int active = (int)Mathf.Lerp(0, levels.Length-1, (float)lvl/(float)MaxLevel);
			// Every stage except the chosen one is switched off, so one stage shows; an empty
			// array toggles nothing.
			for(int i=0; i<levels.Length; i++){
				if(i==active)levels[i].SetActive(true);
				else levels[i].SetActive(false);
			}
			labelValue.text = ""+curval;
			labelMax.text = ""+MaxLevel;
		}
	}
	/// <summary>
	/// An animated number: curValue is what the label shows and destValue is where it should end
	/// up; IsFinished compares the two.
	/// </summary>
	[System.Serializable]
	public class ValuteField {
		public int destValue = 1000;
		public UILabel labelValue;
		public TweenAlpha tweenAlpha;
		public TweenScale tweenScale;
		[HideInInspector]public int curValue=0;
		[HideInInspector]bool isMoney=false;
		public int addStep=10;
		
		public void AddValue(){
			curValue += addStep;
			// Counts upward only and caps at the target: cur 995, step 10, dest 1000 gives 1000.
			curValue = Mathf.Min(curValue, destValue);
			AddEffect();
			if(isMoney){
				labelValue.text = "$"+curValue;
			}else{
				labelValue.text = ""+curValue;
			}

		}
		public void AddEffect(){
			// Uses tweenAlpha.enabled as a busy flag, so calls on consecutive frames don't restart
			// the pulse; the scale tween starts with it but is not checked.
			if(!tweenAlpha.enabled){
				tweenAlpha.enabled=true;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.PlayForward();
				tweenScale.enabled=true;
				tweenScale.ResetToBeginning();
				tweenScale.PlayForward();
			}
		}
		public void DisableEffect(){
			tweenAlpha.enabled=true;
			tweenAlpha.PlayReverse();
			tweenScale.enabled=true;
			tweenScale.PlayReverse();

		}
		/// <summary>
		/// Leaves the label untouched; a following AddValutes animates from curV to destV.
		/// </summary>
		public void SetValues(int curV, int destV){
			curValue=curV;
			destValue=destV;
		}
		public void SetValueAndLabel(int value, bool isMoney=false){
			// Setting both values equal makes IsFinished true, so no counting animation is
			// pending. The isMoney parameter hides the field and only chooses the "$" prefix.
			curValue=destValue=value;
			if(isMoney){
				labelValue.text = "$"+curValue;
			}else{
				labelValue.text = ""+curValue;
			}
		}
		public bool IsFinished(){
			return curValue == destValue;
		}
	}

	
		public PlayerBar playerBar;
		public InkField inkField;
		public ValuteField moneyField, diamondField;
		public UIRamkaBeginMode uiRamkaBeginMode;
		public UIRamkaPlayer uiRamkaPlayer;
		public UIRamkaSettings uiRamkaSettings;
	
		public UIRamkaShop uiRamkaShop;
		public UICustomize uiCustomize;
		public UIRamkaGenre uiRamkaGenre;
		public BookShelf bookShelf;
		public TablicaEvents tablicaEvents;
		public UICheck uiCheck;
		public UIAchievements uiAchievements;
	
	
		public GameResources gameResources;
		public UIRamkaPlayerName uiRamkaPlayerName;
		public UIMap uiMap;
		public UIMapStory uiMapStory;
		public UIButton storyModeBtn,endlessModeBtn;

		/// <summary>
		/// These five objects are switched on and off together by SetAllTopHudElements.
		/// </summary>
		[Header("top hud icons")]
		public GameObject hud_ink, hud_levelbar, hud_valutes, hud_catalog, hud_settings;
		

	protected override void Awake () {
		base.Awake ();
	}
	
	// Use this for initialization
	void Start () {

		// Falls back to the GameManager's resources when none was assigned in the Inspector; later
		// methods use gameResources directly.
		if(gameResources==null)
			gameResources = GameManager.Instance.gameResources;
		
		
		moneyField.SetValueAndLabel(gameResources.playerResources.money, true);
		diamondField.SetValueAndLabel(gameResources.playerResources.diamonds);
		// The level-up indicator starts hidden; OnLevelUp shows it and OnClickPlayerBar hides it.
		playerBar.indicator.SetActive(false);
		inkField.SetLevel(gameResources.playerResources.inspirationPoints, gameResources.playerResources.MAX_INSPIRATION_POINTS);
	}

	[Header("Overlay HUD")]
	public UIPanel overlayPanel_1;
	public UIPanel panelMask;
	public GameObject overlayBlackBg;
	public GameObject overlayBlockClick;


	public void OverlayBlackTween(bool show){
		TweenAlpha tween = overlayBlackBg.GetComponent<TweenAlpha>();
		// Showing restarts the fade-in from zero; hiding plays backward from the current factor.
		// In both cases the object is activated and the tween enabled so the chosen direction
		// actually runs.
		if(show){
			tween.tweenFactor=0f;
			tween.ResetToBeginning();
			tween.PlayForward();
		}else{
			tween.PlayReverse();
		}
		tween.gameObject.SetActive(true);
		tween.enabled=true;
	}
	public void SetGlowStoryBtn(bool value){
		// Passing true includes inactive children, so every descendant except the button itself is
		// toggled as its glow.
		Transform[] trans = storyModeBtn.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in trans){
			if(t!=storyModeBtn.transform){
				t.gameObject.SetActive(value);
			}
		}
	}
	public void SetGlowEndlessBtn(bool value){
		Transform[] trans = endlessModeBtn.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in trans){
			if(t!=endlessModeBtn.transform){
				t.gameObject.SetActive(value);
			}
		}
	}
	public void SetAllTopHudElements(bool value){
		hud_ink.SetActive(value);
		hud_levelbar.SetActive(value);
		hud_valutes.SetActive(value);
		hud_catalog.SetActive(value);
		hud_settings.SetActive(value);
	}
	public void RefreshProgressLvl(){
		if(gameResources==null)
			gameResources = GameManager.Instance.gameResources;

		// levels[n-1] holds the points needed for level n. With levels [0,100,300], level 2 and
		// 180 points: nextLvl 3, toNext 300-100 = 200, prevExp 100, fill 0.4. At the top level
		// nextLvl is clamped to the last entry, so indexing stays in range.
		int level=gameResources.playerResources.level;
		int nextLvl=Mathf.Min(level+1, gameResources.levelThresholds.levels.Count);
		int toNextLvl=gameResources.levelThresholds.levels[nextLvl-1]-gameResources.levelThresholds.levels[Mathf.Min(level, gameResources.levelThresholds.levels.Count)-1];
		// Max(0, …) keeps this index from going negative.
		int prevExp=gameResources.levelThresholds.levels[Mathf.Max(0, Mathf.Min(level, gameResources.levelThresholds.levels.Count)-1)];
		playerBar.SetValue(gameResources.playerResources.prestigePoints, prevExp, toNextLvl, level);
	}
	public void UpdateValutes(){
		// Only the targets change; curValue stays, so the labels count from what they currently
		// show.
		moneyField.destValue = gameResources.playerResources.money;
		diamondField.destValue = gameResources.playerResources.diamonds;
		AddValutes(true, true);
	}
	public void RefreshResourcesState(bool instant){
		// Ink is always refreshed at once; only money and diamonds can animate.
		RefreshHudInk();
		if(instant){
			moneyField.SetValueAndLabel( gameResources.playerResources.money, true);
			diamondField.SetValueAndLabel( gameResources.playerResources.diamonds);
		}else{
			UpdateValutes();
		}
	}
	public void RefreshHudInk(){
		inkField.SetLevel(gameResources.playerResources.inspirationPoints, gameResources.playerResources.MAX_INSPIRATION_POINTS);
	}
	public void RefreshShopInk(){
		// The shop window has its own ink meter, updated from the same resources.
		uiRamkaShop.inkField.SetLevel(gameResources.playerResources.inspirationPoints, gameResources.playerResources.MAX_INSPIRATION_POINTS);
	}
	
	public void AddValutes(bool addMoney, bool addDiamonds){
		if(addMoney){
			// Stopping by name before starting keeps two coroutines from writing the same field.
			// Unity's string StopCoroutine only stops coroutines started with the string overload,
			// which is why both calls use names. A counter already at its target is not restarted.
			StopCoroutine("Do_AddValutesMoney");
			if(!moneyField.IsFinished()){
				StartCoroutine("Do_AddValutesMoney");
			}
		}
		if(addDiamonds){
			StopCoroutine("Do_AddValutesDiamonds");
			if(!diamondField.IsFinished()){
				StartCoroutine("Do_AddValutesDiamonds");
			}
		}
	}
	IEnumerator Do_AddValutesMoney(){
		
		float curVal = moneyField.curValue;
		float destVal = moneyField.destValue;
		// diff is fixed once. Each frame adds diff*deltaTime*0.5, so any gap closes in about two
		// seconds: 0 to 1000 at 60 fps adds about 8.3 per frame.
		float diff = destVal-curVal;
		// An immediate one-unit step. Without it, a gap of 1 would grow by about 0.008 per frame
		// and take about two seconds to show any change; with it, the first loop pass finishes.
		if(diff>0){
			curVal++;
			if(curVal>destVal)curVal=destVal;
		}else if(diff<0){
			curVal--;
			if(curVal<destVal)curVal=destVal;
		}
		// Clamping to destVal means the truncated value eventually equals the target, which ends
		// the loop.
		while(moneyField.curValue!=moneyField.destValue){
			
			curVal += diff*Time.deltaTime*0.5f;
			if(diff>0){
				if(curVal>destVal)curVal=destVal;
			}else if(diff<0){
				if(curVal<destVal)curVal=destVal;
			}
			// The label and pulse update only when the whole-number value changes.
			if(moneyField.curValue!=(int)curVal){
				moneyField.curValue=(int)curVal;
				moneyField.labelValue.text = "$"+moneyField.curValue;
				moneyField.AddEffect();
			}
			
			yield return null;
		}
	}
	/// <summary>
	/// Same counting scheme as the money counter, without the "$" prefix.
	/// </summary>
	IEnumerator Do_AddValutesDiamonds(){
		
		float curVal = diamondField.curValue;
		float destVal = diamondField.destValue;
		float diff = destVal-curVal;
		if(diff>0){
			curVal++;
			if(curVal>destVal)curVal=destVal;
		}else if(diff<0){
			curVal--;
			if(curVal<destVal)curVal=destVal;
		}
		while(diamondField.curValue!=diamondField.destValue){
			
			curVal += Time.deltaTime*diff*0.5f;
			if(diff>0){
				if(curVal>destVal)curVal=destVal;
			}else if(diff<0){
				if(curVal<destVal)curVal=destVal;
			}
			if(diamondField.curValue!=(int)curVal){
				diamondField.curValue=(int)curVal;
				diamondField.labelValue.text = ""+diamondField.curValue;
				diamondField.AddEffect();
			}
			yield return null;
		}
	}
	public void ToggleGO(GameObject go){
		// Null-safe; flips the object's own active flag.
		if(go){
			go.SetActive(!go.activeSelf);
		}
	}

	public void LoadLevel(){
		// Picks the scene from the name of the last NGUI-selected object: "Story" loads
		// Chapters_All and "Play" loads Gameplay; any other name only logs.
		GameObject o=UICamera.selectedObject;
		if(o){
			if(o.name.Equals("Story")){
				GameManager.Instance.LoadLevel("Chapters_All", true);

			}else if(o.name.Equals("Play")){
				GameManager.Instance.LoadLevel("Gameplay", true);
			}
		}
		Debug.Log(UICamera.selectedObject);

	}
	
	
	
	public void OnClickMaszyna(){
		
		// With no book in progress or no current quest, book info is reset. No quest opens the
		// board, or a notice if no board item carries a quest. A book task that can be completed
		// prompts a release through the bookshelf. Otherwise the first task with unfinished
		// gameplays opens the genre window, or a finished quest offers its reward. With a book and
		// a quest, a completable task gives the same release prompt; otherwise gameplay resumes.
		BookInfo bookinfo=gameResources.currentBookInfo;
		QuestInfo qi = GameManager.Instance.questmanager.curQuest;

		if(bookinfo.genre == BookGenre.None || qi == null){
			gameResources.ResetCurrentBookInfo();
			if(qi==null){
				// Counts board items that carry a quest; only those make opening the board
				// worthwhile.
				List<UITablicaItem> quests = MenuRoomHUD.Instance.tablicaEvents.tablicaItems.FindAll(new Predicate<UITablicaItem>(e=>e.questInfo!=null));

				if(quests.Count>0){
					MenuRoomHUD.Instance.tablicaEvents.ShowTablica();
				}else{
					UIRamkaConfirm uir = GameManager.CreateConfirmBoxBig("No quests available at the moment. Continue story to unlock more quests.", MenuRoomHUD.Instance.overlayPanel_1.gameObject, 
                                                     () =>{
						MenuRoomHUD.Instance.tablicaEvents.ShowTablica () ;
					}, () =>{});
					uir.SetRamka(-1, 500);
				}
				return;
			}
			QuestTask_Book qt = qi.GetBookTaskCanBeComlpeted();
			if(qt!=null){
				UIRamkaConfirm uir = GameManager.CreateConfirmBoxBig("You need to release your current book. Do you want to do it now?", MenuRoomHUD.Instance.overlayPanel_1.gameObject, 
                                                 () =>{
					MenuRoomHUD.Instance.bookShelf.ShowBookShelf () ;
					if(MenuRoomHUD.Instance.tablicaEvents.IsOpen())
						MenuRoomHUD.Instance.tablicaEvents.HideTablica();
				}, () =>{});
				uir.SetRamka(-1, 400);

			}else{

				QuestTask_Book qt3 = qi.GetFirstBookTaskNotCompletedGameplays();
				if(qt3==null){

					if(qi.IsCompleted()){

						UIRamkaConfirm uir = GameManager.CreateConfirmBoxBig("Current quest is completed. Do you want to claim a reward now?", MenuRoomHUD.Instance.overlayPanel_1.gameObject, 
                                                 () =>{
							MenuRoomHUD.Instance.tablicaEvents.ShowTablica () ;
						
							// Finds the board item whose quest id matches the current quest, so
							// the reward is claimed on that item.
							UITablicaItem td = MenuRoomHUD.Instance.tablicaEvents.tablicaItems.Find(new Predicate<UITablicaItem>((e)=>{
								return e.questInfo!=null && e.questInfo.id==qi.id;
							}));
							td.OnClaimReward();
							
					}, () =>{});
						uir.SetRamka(-1, 400);

						
					}
				}else{


					// Sagas need at least 4 volumes and novels at least 1; other types use the
					// goal as given. A Saga with goalVolume 2 gets 4.
					bookinfo.volumes=qt3.goalVolume;
					if(qt3.goalBook==BookType.Saga){
						bookinfo.volumes = Mathf.Max(4, qt3.goalVolume);
					}else if(qt3.goalBook==BookType.Novel){
						bookinfo.volumes=Mathf.Max(1, qt3.goalVolume);
					}
					// Restricts the genre toggles to the task's goal genres, then opens the window
					// as a child of the HUD.
					uiRamkaGenre.LockToggles(qt3.goalGenres);

					uiRamkaGenre.transform.SetParent(transform);
					uiRamkaGenre.OpenWindow();

				}
			}
		}else{

			if(qi!=null){
				QuestTask_Book qt = qi.GetBookTaskCanBeComlpeted();
				if(qt!=null){
					UIRamkaConfirm uir = GameManager.CreateConfirmBoxBig("You need to release your current book. Do you want to do it now?", MenuRoomHUD.Instance.overlayPanel_1.gameObject, 
                                            () =>{
						MenuRoomHUD.Instance.bookShelf.ShowBookShelf () ;
						if(MenuRoomHUD.Instance.tablicaEvents.IsOpen())
							MenuRoomHUD.Instance.tablicaEvents.HideTablica();
					}, () =>{});
					uir.SetRamka(-1, 400);

				}else{
	
					QuestTask_Book qt2 = qi.GetFirstBookTaskNotCompletedGameplays();
					if(qt2!=null){
						// Carries over finished gameplays by counting true entries: [true, true,
						// false] gives 2.
						bookinfo.gameplayCount = qt2.gameplaysCompleted.FindAll(g=>g==true).Count;
						bookinfo.type = qt2.goalBook;
						bookinfo.volumes = Mathf.Max(1,qt2.goalVolume);
						
						if(bookinfo.type==BookType.Saga){
							bookinfo.volumes = Mathf.Max(4, qt2.goalVolume);
						}
		
						// Resumes at the task's first unfinished gameplay.
						GameManager.Instance.LoadGameplay(qt2.GetFirstNotComplete());
					}else{
						Debug.LogError("asd - nie powinno tu wejsc - cos pojebalo z questami");
					}
				}
			}
			
		}
	}
	public void OnClickStory(){
		GameManager.Instance.LoadLevel("Map");
	}
	public void OnClickPlayerBar(){
		// Opening the player window clears the level-up indicator.
		playerBar.indicator.SetActive(false);
		uiRamkaPlayer.OpenWindow();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();

	}
	public void OnClickPlayer(){
		uiRamkaPlayer.OpenWindow();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}
	public void OnClickSettings(){
		uiRamkaSettings.OpenWindow();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}
	public void OnClickShop(){
		// Opens only when neither the customize window nor the shop is open, so the click sound
		// plays only then too.
		if(!uiCustomize.isOpen && !uiRamkaShop.isOpen){
			uiRamkaShop.OpenWindow();
			MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		}
	}
	public void OnClickCustomize(){
		uiCustomize.OpenWindow();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}
	public void PlayDestProgress(){
		StopCoroutine("Do_PlayProgress");
		StartCoroutine("Do_PlayProgress");
	}
	public IEnumerator Do_PlayProgress(){
		
		float speed = 1;
		int prevLvl = -1;
		// Counts upward only: if the target is not above the current points, the bar is set once
		// and the loop never runs.
		float curProg = playerBar.curPrestigePoints;
		float destProg = playerBar.destPrestigePoints;
		float diff = destProg-curProg;
		if(gameResources==null)
			gameResources = GameManager.Instance.gameResources;
		int curLvl = gameResources.CheckLevel(playerBar.curPrestigePoints);
		int nextLvl=Mathf.Min(curLvl+1, gameResources.levelThresholds.levels.Count);
		int toNextLvl=gameResources.levelThresholds.levels[nextLvl-1]-gameResources.levelThresholds.levels[curLvl-1];
		int prevExp=gameResources.levelThresholds.levels[Mathf.Max(0, curLvl-1)];
		playerBar.SetValue(playerBar.curPrestigePoints, prevExp, toNextLvl, curLvl);
		while(playerBar.curPrestigePoints<playerBar.destPrestigePoints){

			// speed 1 with the fixed diff closes the whole gap in about one second.
			curProg += (diff)*speed*Time.deltaTime;
			curProg = Mathf.Min(curProg, playerBar.destPrestigePoints);
			// Truncating and capping at the target makes the loop end on the exact value.
			playerBar.curPrestigePoints = Mathf.Min((int)curProg, playerBar.destPrestigePoints);
			curLvl = gameResources.CheckLevel(playerBar.curPrestigePoints);
			nextLvl=Mathf.Min(curLvl+1, gameResources.levelThresholds.levels.Count);
			toNextLvl=gameResources.levelThresholds.levels[nextLvl-1]-gameResources.levelThresholds.levels[curLvl-1];
			prevExp= gameResources.levelThresholds.levels[Mathf.Max(0, curLvl-1)];
			// The old level is read before SetValue overwrites curLevel. Several levels crossed in
			// one frame still trigger OnLevelUp only once.
			int oldLvl = playerBar.curLevel;
			playerBar.SetValue(playerBar.curPrestigePoints, prevExp, toNextLvl, curLvl);

			if(playerBar.curLevel>oldLvl){
				OnLevelUp();
			}

			yield return null;
		}
	}
	public void OnLevelUp(){
		playerBar.indicator.SetActive(true);
		// Refreshes both ink meters, HUD and shop, from the current resources.
		inkField.SetLevel(gameResources.playerResources.inspirationPoints, gameResources.playerResources.MAX_INSPIRATION_POINTS);
		uiRamkaShop.inkField.SetLevel(gameResources.playerResources.inspirationPoints, gameResources.playerResources.MAX_INSPIRATION_POINTS);
	}
	public void SetMaskOverHUDObject(bool show, Vector3 worldPos, float width=-1, float height=-1, Texture2D mask=null){
		Camera cam=UICamera.mainCamera;
		
		
		
		// World point to screen through the UI camera, then to pixel coordinates relative to the
		// mask panel.
		Vector2 pos = cam.WorldToScreenPoint(worldPos);
		pos = NGUIMath.ScreenToParentPixels(pos, panelMask.cachedTransform);
		// A null mask keeps the panel's current clip texture.
		if(mask!=null)panelMask.clipTexture=mask;
		// A negative width keeps the panel's current size and only replays the fade.
		if(width>=0){
			Rect r = new  Rect(pos.x, pos.y, width, height);
			PanelMaskSet(true, r);
		}else{
			PanelMaskSet(true);
		}
	}
	public void PanelMaskSet(bool show, Rect rect = new Rect()){
		// Uses the first TweenAlpha under the mask, inactive ones included. The default Rect has
		// width 0, so the panel size is then left unchanged.
		TweenAlpha tween = panelMask.GetComponentsInChildren<TweenAlpha>(true)[0];
		if(show){
			tween.tweenFactor=0f;
			tween.ResetToBeginning();
			tween.PlayForward();
		}else{
			tween.PlayReverse();
		}
		if(rect.width>0){
			panelMask.SetRect(rect.x, rect.y, rect.width, rect.height);
		}
		// Both branches activate the objects, so hiding is a reverse fade, not a deactivation.
		panelMask.cachedGameObject.SetActive(true);
		tween.gameObject.SetActive(true);
	}
	public void BlockClickSet(bool show, bool clearEvents=true, Action onClick=null, bool oneShot=true){
		// By default earlier handlers are removed first, so only the new callback fires.
		if(clearEvents){
			BlockClickClearEvents();
		}
		if(onClick!=null){

			OnClickNGUI onc = overlayBlockClick.GetComponent<OnClickNGUI>();
			EventDelegate del = new EventDelegate( () =>{
				onClick();
			});
			// With oneShot, NGUI removes the delegate after it fires once.
			del.oneShot=oneShot;
			onc.onClick.Add(del);
		}
		overlayBlockClick.gameObject.SetActive(show);
		
	}
	public void BlockClickClearEvents(){
		OnClickNGUI onc = overlayBlockClick.GetComponent<OnClickNGUI>();
		// Empties the click handler list when the component is present.
		if(onc){
			onc.onClick.Clear();
		}
	}
	
}

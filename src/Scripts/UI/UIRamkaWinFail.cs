/*
 * Drives the end-of-level frame that opens after a win or a loss and routes the player onward.
 * Initialize resets every panel and click guard, then records progress and saves: map stats and
 * unlocks in Story mode, story gameplay completion and unlocks on a win. It then lays out the
 * buttons by game mode (Endless or Story) and shows either the win content (stars, score, rewards,
 * book status) or the fail content (moves or time offer). The click handlers share guard flags so
 * that only one navigation action runs at a time. Several handlers first open the stats window
 * when stars remain to spend, and run their action from its onAccept instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRamkaWinFail : MonoBehaviour
{

	/// <summary>
	/// Inspector-filled groups of references follow; Initialize toggles their GameObjects and
	/// labels to build the win or fail layout.
	/// </summary>
	[Serializable]
	public class OwalField
	{
		public GameObject go;
		public UILabel labelOvalStory;
		
		public UILabel labelChapter;
		public UILabel labelChapterValue;
	}
	[Serializable]
	public class WinTextField
	{
		public GameObject go;
		public UILabel labelChapterFinished;
	}
	[Serializable]
	public class FailTextField
	{
		public GameObject go;
		public UILabel labelOutOfWords;
	}
	[Serializable]
	public class StarsScoreField
	{
		public GameObject go;
		public UIStars uiStars;
		public UIScore uiScore;
	}
	[Serializable]
	public class GetMovesField
	{
		public GameObject go;
		public UIButton addMovesBtn;
		public UILabel labelGetMoreMoves;
		public UILabel labelCost;
	}
	[Serializable]
	public class GetTimeField
	{
		public GameObject go;
		public UIButton addTimeBtn;
		public UILabel labelGetMoreTime;
		public UILabel labelCost;
	}
	[Serializable]
	public class InkDrop
	{
		public GameObject go;
		public UILabel labelValue;
	}

	[Serializable]
	public class WinFailRamkaFill
	{
		public GameObject winFill;
		public GameObject failFill;
	}


	/// <summary>
	/// One reward icon; Do_PlayRewardsAnim awards value * GameLogic.POWERUP_SCORE points for it,
	/// e.g. value 3 gives three times POWERUP_SCORE.
	/// </summary>
	[Serializable]
	public class PowerField
	{
		public GameObject go;
		public UILabel lavelValue;
		public ESpecialPower powerType;
		public int value = 1;
	}
	[Serializable]
	public class RewardFields
	{
		public GameObject go;
		public UIGrid grid;
		public List<PowerField> powerFields = new List<PowerField>();
	}
	

	
	public GameObject ramka;
	public TweenAlpha tweenBG;

	public WinFailRamkaFill winFailRamkaFill;
	public OwalField owalField;
	public WinTextField winTextField;
	public FailTextField failTextField;
	public StarsScoreField starsScoreField;
	public GetMovesField getMovesField;
	public GetTimeField getTimeField;
	public InkDrop inkDropField;
	public UIRamkaDialogbox uiDialogRamka;
	public UIRamkaStatsBtns uiRamkaStats;

	public GameObject homeGo;
	public GameObject continueGo;
	public GameObject nextChaperGo;
	public GameObject publishGo;
	public GameObject replayGo;

	public BookStatusElem bookStatusElem;
	
	public UIGrid gridBtns;
	public RewardFields rewardFields;
	
	public GameObject displayDiamonds;
	
	
	
	/// <summary>
	/// Set by Initialize and read later by the click handlers for the mode and for marking quest
	/// progress.
	/// </summary>
	private GameInfoBase currentGameInfo;
	private MapElemInfo mapInfo;

	/// <summary>
	/// Click guards, all cleared by Initialize; each handler returns early while a conflicting
	/// action is already in progress.
	/// </summary>
	private bool wasReplayClicked;
	private bool wasHomeClicked;
	private bool wasAddMovesClicked;

	/// <summary>
	/// Becomes true only in Endless mode, when the finished gameplay is the last one of the quest's
	/// first unfinished book task.
	/// </summary>
	private bool canPublish;
	
	
	private List<PowerupInfo> leftPowerups = new List<PowerupInfo>();
	private bool isGameWin;
	private bool wasStatsWindowShown;
	private int inkCost;

	/// <summary>
	/// Initialize only ever sets this to true and never clears it; OnClickHome reads it to request
	/// the map on return to the menu.
	/// </summary>
	[NonSerialized]
	public bool isNextLocationUnlocked;
	[NonSerialized]
	public bool isWinOpen;
	[NonSerialized]
	public bool isLoseOpen;

	/// <summary>
	/// Checked by next chapter, publish, home and continue story; replay, add moves and add time do
	/// not check it.
	/// </summary>
	private bool wasClicked;

	/// <summary>
	/// Editor context-menu entry that opens the frame as a win for the gameplay currently loaded,
	/// when one exists.
	/// </summary>
	[ContextMenu("TestOpenWin")]
	private void TestOpenWin()
	{
		if(ASingleton<GameManager>.Instance.currentGameplay==null) return;
		Initialize(ASingleton<GameManager>.Instance.currentGameplay, true);
	}

	/// <summary>
	/// The frame is activated and all its parts are hidden before the null check, so a null
	/// gameInfo still shows an empty frame with the background fade but no content or buttons.
	/// </summary>
	public void Initialize(GameInfoBase gameInfo, bool isWin)
	{
		isWinOpen = isWin;
		isLoseOpen = !isWin;
		
		wasStatsWindowShown = false;
		// Stars are computed from the final score by the in-game star bar; both values feed the
		// map and story stats below.
		int score = ASimpleSingleton<GameLogic>.Instance.score;
		int stars = ASimpleSingleton<GameLogic>.Instance.inGameUIStars.GetFilledCountInGameplay(score);
		leftPowerups.Clear();
		// The grid's child list is emptied and every button is reparented to the grid's parent, so
		// the AddChild calls below rebuild the grid with only the buttons for this mode and in
		// this order.
		gridBtns.GetChildList().Clear();
		
		
		
		var gameRes = ASingleton<GameManager>.Instance.gameResources;
		mapInfo = ASingleton<GameManager>.Instance.mapManager.curMapInfo;
		
		displayDiamonds.SetActive(false);
		canPublish = false;
		isGameWin = isWin;
		ASimpleSingleton<GameLogic>.Instance.state = GameLogic.STATE.ST_INVALID;
		wasHomeClicked = wasReplayClicked = wasAddMovesClicked = wasClicked = false;
		gameObject.SetActive(true);
		currentGameInfo = gameInfo;

		homeGo.SetActive(false);
		continueGo.SetActive(false);
		nextChaperGo.SetActive(false);
		publishGo.SetActive(false);

		publishGo.transform.parent = gridBtns.transform.parent;
		nextChaperGo.transform.parent = gridBtns.transform.parent;
		homeGo.transform.parent = gridBtns.transform.parent;
		replayGo.transform.parent = gridBtns.transform.parent;
		continueGo.transform.parent = gridBtns.transform.parent;

		owalField.labelChapter.gameObject.SetActive(false);
		owalField.labelChapterValue.gameObject.SetActive(false);
		owalField.labelOvalStory.gameObject.SetActive(false);
		winTextField.labelChapterFinished.gameObject.SetActive(false);

		failTextField.labelOutOfWords.gameObject.SetActive(false);
		starsScoreField.go.SetActive(false);
		starsScoreField.uiScore.gameObject.SetActive(false);
		starsScoreField.uiStars.gameObject.SetActive(false);
		
		if(isGameWin)
		{
			// Stars are prepared only on a win; the stars panel stays hidden on a loss.
			starsScoreField.uiStars.Initialize(gameInfo.stars);
		}
		
		getMovesField.go.SetActive(false);
		getTimeField.go.SetActive(false);
		inkDropField.go.SetActive(false);

		
		winFailRamkaFill.failFill.SetActive(false);
		winFailRamkaFill.winFill.SetActive(false);
		
		
		
		ramka.SetActive(true);
		
		tweenBG.enabled = true;
		tweenBG.PlayForward();
		
		// Only runs after the frame and fade are already shown; no progress is recorded and no
		// buttons are laid out.
		if(gameInfo == null)
		{
			Debug.LogError("gameInfo == null");
			return;
		}

		// The next book type is the current type plus one, unless the current type is already
		// Saga, in which case it stays Saga; inkCost is that type's book value.
		if(gameInfo.mode == GameMode.Endless)
		{
			var bookInfo = gameRes.currentBookInfo;
			BookType nextType = BookType.Saga;
			if(bookInfo.type != BookType.Saga)
			{
				nextType = (BookType)((int)bookInfo.type+1); 
			}
			
			inkCost = gameRes.GetBookIP(nextType);
			if(isGameWin)
			{
			}
		}
		else if(gameInfo.mode == GameMode.Story)
		{
			inkCost = gameInfo.inkCost;
			MapManager mapManager = ASingleton<GameManager>.Instance.mapManager;
			// Marks the map complete on a win, and only if it is not already complete.
			if(isGameWin && mapInfo != null && !mapManager.GetCurrentMapComplete())
			{
				mapManager.SetCurrentMapComplete(true);
			}
			
			if(mapInfo != null)
			{
				// A new location counts as unlocked when the map is complete and the last location
				// that can be unlocked differs from the last one unlocked.
				if(mapManager.GetCurrentMapComplete())
					if(mapManager.GetLastLocationCanBeUnlocked() != mapManager.GetLastLocationUnlocked())
					{
						isNextLocationUnlocked = true;
						
						
					}
				
				// Map stats are written and saved on a loss as well as on a win, whenever a map is
				// current.
				mapManager.SetMapStats(mapInfo, score, stars);
				ASingleton<GameManager>.Instance.persistenceData.Save();
			}
			
		}
		
		
		
		GameStoryInfo storyInfo = ASingleton<GameManager>.Instance.currentGameStoryInfo;
		// Story progress is updated only on a win, and only when the story's gameplay is the one
		// currently loaded. Score and stars keep the best result: a stored 1200 is replaced by
		// 1500 but not by 900.
		if(storyInfo!=null && storyInfo.storyGameplay!=null  && storyInfo.storyGameplay.gameplay == ASingleton<GameManager>.Instance.currentGameplay && isWin)
		{
			storyInfo.storyGameplay.isComplete = true;
			if(storyInfo.storyGameplay.score < score)
				storyInfo.storyGameplay.score = score;
			if(storyInfo.storyGameplay.stars < stars)
				storyInfo.storyGameplay.stars = stars;
			
			
			// Unlocks the next gameplay in the same story element; once the element is complete,
			// it is marked and the first gameplay of the following element is unlocked.
			StoryGameplay next = storyInfo.storyElem.GetNextStoryGameplay(storyInfo.storyGameplay);
			if(next != null)
				next.isLocked = false;
			if(storyInfo.storyElem.IsComplete())
			{
				storyInfo.storyElem.isComplete = true;
				var nextElem = storyInfo.chapter.GetNextStoryElem(storyInfo.storyElem);
				if(nextElem != null)
				{
					if(nextElem.gameplays.Count > 0)
					{
						nextElem.gameplays[0].isLocked = false;
					}
				}
				
				
				// The chapter is flagged complete only when this element is the chapter's last
				// story, the chapter is the last one, and IsCompleted agrees.
				if(storyInfo.chapter.IsLastStory(storyInfo.storyElem))
				{
					if(storyInfo.chapter.IsLast())
					{
						if(storyInfo.chapter.IsCompleted())
						{
							storyInfo.chapter.isComplete = true;
							Debug.Log("Completed last Chapter!!");
						}
					}
				}
			}
			ASingleton<GameManager>.Instance.persistenceData.Save();
		}

		
		
		
		// Hidden by default; the win branch below shows it again.
		rewardFields.go.SetActive(false);
		
		if(gameInfo.mode == GameMode.Endless)
		{
			owalField.labelChapter.gameObject.SetActive(true);
			owalField.labelChapterValue.gameObject.SetActive(true);
			// Shows the book's gameplayCount plus one, e.g. 4 when three gameplays have already
			// been recorded in the book.
			owalField.labelChapterValue.text = (ASingleton<GameManager>.Instance.gameResources.currentBookInfo.gameplayCount + 1).ToString();

			nextChaperGo.SetActive(true);
			publishGo.SetActive(true);
			homeGo.SetActive(true);
			replayGo.SetActive(true);

			// Four buttons in a grid of 320x95 cells with two per line: next chapter and publish
			// on the first row, replay and home on the second.
			gridBtns.cellWidth = 320;
			gridBtns.cellHeight = 95;
			gridBtns.maxPerLine = 2;
			gridBtns.transform.localPosition = new Vector3(0, -314, 0);
			
			gridBtns.AddChild(nextChaperGo.transform);
			gridBtns.AddChild(publishGo.transform);
			gridBtns.AddChild(replayGo.transform);
			gridBtns.AddChild(homeGo.transform);
			gridBtns.Reposition();
		}
		else if(gameInfo.mode == GameMode.Story)
		{
			if(mapInfo != null)
			{
				// The map's oval text is shown first; the story gameplay text below, when found,
				// replaces it because it is written afterwards.
				string storyText = Localization.Get(mapInfo.storyInfo.OvalTextID);
				if(!string.IsNullOrEmpty(storyText))
				{
					owalField.labelOvalStory.gameObject.SetActive(true);
					owalField.labelOvalStory.text = storyText;
				}
			}

			GameStoryInfo gameStoryInfo = ASingleton<GameManager>.Instance.currentGameStoryInfo;
			if(gameStoryInfo != null)
			{
				// Uses the oval text key of the first gameplay in the current story element,
				// whichever gameplay was actually played.
				string storyText = Localization.Get(gameStoryInfo.storyElem.gameplays[0].ovalTextKey);
				if(!string.IsNullOrEmpty(storyText))
				{
					owalField.labelOvalStory.gameObject.SetActive(true);
					owalField.labelOvalStory.text = storyText;
				}
			}
			
			
			
			continueGo.SetActive(true);
			homeGo.SetActive(true);
			replayGo.SetActive(true);
			
			gridBtns.cellWidth = 320;
			gridBtns.cellHeight = 112;
			// A maxPerLine of 0 removes the per-line limit in NGUI's UIGrid, so continue, replay
			// and home form a single line of 112-high cells.
			gridBtns.maxPerLine = 0;
			gridBtns.transform.localPosition = new Vector3(0, -158, 0);
			
			gridBtns.AddChild(continueGo.transform);
			gridBtns.AddChild(replayGo.transform);
			gridBtns.AddChild(homeGo.transform);
			gridBtns.Reposition();
		}
		
		

		bookStatusElem.Hide();
		
		if(isWin)
		{
			// The oval sits at y 377 on a win and at y 344 on a loss.
			owalField.go.transform.localPosition = new Vector3(0, 377, 0);
			int level = ASingleton<GameManager>.Instance.gameResources.playerResources.level;
			
			starsScoreField.go.SetActive(true);
			starsScoreField.uiScore.gameObject.SetActive(true);
			starsScoreField.uiStars.gameObject.SetActive(true);
			
			
			starsScoreField.uiScore.SetScore(ASimpleSingleton<GameLogic>.Instance.score, true);
			
			// Stays false when there is no quest or book task, which leaves next chapter disabled
			// and publishing off.
			bool hideInkDrop = false;
			if(currentGameInfo.mode == GameMode.Endless)
			{
				// A copy of the current book with this game added; only its gameplayCount is
				// passed on, so the book status animates from the old count to the new one out of
				// the task's gameplay count.
				BookInfo modInfoBook = new BookInfo(ASingleton<GameManager>.Instance.gameResources.currentBookInfo);
				modInfoBook.gameplayCount++;
				modInfoBook.score += ASimpleSingleton<GameLogic>.Instance.score;
				int starsCount = ASimpleSingleton<GameLogic>.Instance.inGameUIStars.GetFilledCount();
				modInfoBook.stars += starsCount;
				BookType goalBook = BookType.None;
				QuestInfo quest = ASingleton<GameManager>.Instance.questmanager.curQuest;

				if(quest != null)
				{
					var bookTask = quest.GetFirstBookTaskNotCompletedGameplays();
					if(bookTask != null)
					{
						// Publishing is offered only when this gameplay is the last in the task's
						// list; otherwise the player is sent on to the next chapter.
						if(bookTask.gameplays[bookTask.gameplays.Count-1] == currentGameInfo)
						{
							hideInkDrop = false;
							canPublish = true;
							goalBook = bookTask.goalBook;
						}
						else
						{
							hideInkDrop = true;
							canPublish = false;
						}
						
						
						// The book status animation waits while the stars are still animating.
						bookStatusElem.waitUntilNewBookShow = () => {return starsScoreField.uiStars.IsWorking(); };
						bookStatusElem.showPublishMessage = false;
						bookStatusElem.FillPlayAnimStatus_NEW(bookTask.goalBook, 
							ASingleton<GameManager>.Instance.gameResources.currentBookInfo.gameplayCount, 
							modInfoBook.gameplayCount, 
							bookTask.gameplays.Count);
					}
				}
				
				
				if(!hideInkDrop)
				{
					DisableButtonGo(nextChaperGo);
				}
				else
				{
					EnableButtonGo(nextChaperGo);

				}
			}
			
			winFailRamkaFill.winFill.SetActive(true);
			
			// In Story mode canPublish is always false, so publish is disabled; a glow is added
			// only when publishing is available.
			if(!canPublish)
			{
				DisableButtonGo(publishGo);
			}
			else
			{
				if(!hideInkDrop)
				{
					var glowBtn1 = Helpers.AddGlowToButton(publishGo.GetComponent<UIButton>(), "BtnGlow", 0.77f, 0.77f);
				}
				EnableButtonGo(publishGo);
			}
			
			
			
			// Every reward icon starts hidden at zero scale with its Animator off;
			// Do_PlayRewardsAnim turns the Animator on for icons whose GameObject is active.
			rewardFields.go.SetActive(true);
			foreach (var powerField in rewardFields.powerFields)
			{
				powerField.go.SetActive(false);
				powerField.go.GetComponent<Animator>().enabled = false;
				powerField.go.transform.localScale = Vector3.zero;
			}
		}
		else
		{
			owalField.go.transform.localPosition = new Vector3(0, 344, 0);


			winFailRamkaFill.failFill.SetActive(true);

			failTextField.go.SetActive(true);
			failTextField.labelOutOfWords.gameObject.SetActive(true);
		
			// Only one offer is shown: the moves offer takes precedence when the gameplay has both
			// a moves task and a time task.
			if(currentGameInfo.GetTask_MovesLeft()!=null)
			{
				getMovesField.go.SetActive(true);
			}
			else if (currentGameInfo.GetTask_TimeLeft()!=null)
			{
				getTimeField.go.SetActive(true);
			}
			
			
			// Runs after the grid has positioned replay and home, and forces their x to 0 so both
			// sit centred.
			Vector3 pos = replayGo.transform.localPosition;
			pos.x = 0;
			replayGo.transform.localPosition = pos;
			pos = homeGo.transform.localPosition;
			pos.x = 0;
			homeGo.transform.localPosition = pos;
		}
		
		switch(gameInfo.gameplayType)
		{
		case GamePlayType.Zegarki:
			{
				break;
			}
		case GamePlayType.Lupy:
			{
				break;
			}
		case GamePlayType.Standard:
			{
				break;
			}

		}
	}

	/// <summary>
	/// All reward points are added to the score in a first pass, then the icon animations start one
	/// at a time, 0.2 s apart; three active icons start at 0, 0.2 and 0.4 s.
	/// </summary>
	IEnumerator Do_PlayRewardsAnim()
	{
		WaitForSeconds wait = new WaitForSeconds(0.2f);
		
		List<PowerField> powersToAnim = new List<PowerField>();
		
		for (int i = 0; i < rewardFields.powerFields.Count; i++)
		{
			if(rewardFields.powerFields[i].go.activeSelf)
			{
				powersToAnim.Add(rewardFields.powerFields[i]);

				starsScoreField.uiScore.AddScore(rewardFields.powerFields[i].value*GameLogic.POWERUP_SCORE, true, false);
				starsScoreField.uiScore.UpdateScoreLabel(true);
			}
		}
		
		while(powersToAnim.Count>0)
		{
			powersToAnim[0].go.GetComponent<Animator>().enabled = true;
			var scoreLabel =powersToAnim[0].go.transform.FindChild("score").GetComponent<UILabel>();
			scoreLabel.text = (powersToAnim[0].value * GameLogic.POWERUP_SCORE).ToString();
			// Started by name, so the string must match the coroutine's method name exactly.
			StartCoroutine("Do_PlayScoreLabelAnim",scoreLabel);
			
			powersToAnim.RemoveAt(0);
			yield return wait;
		}
	}

	/// <summary>
	/// The label holds full opacity for 0.5 s, then fades at 2 alpha per second (about another 0.5
	/// s) while rising 50 units per second the whole time. A null label ends the coroutine at once.
	/// </summary>
	IEnumerator Do_PlayScoreLabelAnim(UILabel label)
	{
		if(label == null) yield break;
		
		Color col = label.color;
		col.a = 1f;
		label.gameObject.SetActive(true);
		label.color = col;
		label.cachedTransform.localPosition = Vector3.zero;

		float timer = 0.5f;
		while(col.a > 0f)
		{
			if(timer > 0f)
			{
				timer -= Time.deltaTime;
			}
			else
			{
				col.a -= Time.deltaTime*2f;
				label.color = col;
			}
			label.cachedTransform.localPosition += Vector3.up*50*Time.deltaTime;
			yield return null;
		}
	}



	void Start ()
	{
	}
	
	/// <summary>
	/// Polls every frame until both the stars and the book status animations have stopped, then
	/// opens the stats window only if stars remain to spend; while none remain, it keeps polling.
	/// </summary>
	IEnumerator Do_OpenStatsWindow()
	{
		while(!wasStatsWindowShown)
		{
			if(!starsScoreField.uiStars.IsWorking() && !bookStatusElem.isWorking)
			{
				if(uiRamkaStats.GetStarsToSpendCount() > 0)
				{
					wasStatsWindowShown = true;
					uiRamkaStats.allowClicksAfterTime = 1f;
					Helpers.DepthBaseNGUI(uiRamkaStats.gameObject, 101);
					uiRamkaStats.OpenWindow();
					uiRamkaStats.saveOnAccept = false;
					starsScoreField.uiStars.SpeedUpShow(false);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Only acts on active buttons; it assumes a UIButton on the object and a UILabel in its
	/// children, and tints the label darker than EnableButtonGo does.
	/// </summary>
	private void DisableButtonGo(GameObject go)
	{
		if(go.activeSelf)
		{
			go.GetComponent<UIButton>().isEnabled = false;
			go.GetComponentInChildren<UILabel>().color = new Color(120/255f,109/255f, 87/255f);
		}
	}
	private void EnableButtonGo(GameObject go)
	{
		if(go.activeSelf)
		{
			go.GetComponent<UIButton>().isEnabled = true;
			go.GetComponentInChildren<UILabel>().color = new Color(223/255f,197/255f,144/255f);
		}
	}

	
	
	/// <summary>
	/// The frame hides at once while the background fades out in reverse. Old finish handlers are
	/// cleared first so that only the new callback, marked one-shot, runs at the end of the fade.
	/// </summary>
	public void HideRamka(EventDelegate.Callback onFadeFinish = null)
	{
		isWinOpen = isLoseOpen = false;
		ramka.SetActive(false);
		
		
		tweenBG.onFinished.Clear();
		tweenBG.enabled = true;
		if(onFadeFinish != null)
		{
			EventDelegate ev = new EventDelegate(onFadeFinish);
			ev.oneShot = true;
			tweenBG.AddOnFinished(ev);
		}
		tweenBG.PlayReverse();
	}

	/// <summary>
	/// Adds this game's score to SCORE_ALL, records one gameplay with its score and filled stars in
	/// the current book, and marks the gameplay complete in the quest's first unfinished book task,
	/// saving only in that case. Each call adds again, so it depends on the click guards to run
	/// once.
	/// </summary>
	public void AddScoreUpdateBook()
	{
		ASingleton<GameManager>.Instance.gameResources.playerResources.SCORE_ALL += ASimpleSingleton<GameLogic>.Instance.score;
		var book = ASingleton<GameManager>.Instance.gameResources.currentBookInfo;
		int levelId = ASingleton<GameManager>.Instance.gameResources.playerResources.level;
		int starsSum = ASimpleSingleton<GameLogic>.Instance.inGameUIStars.GetFilledCount();
		ASingleton<GameManager>.Instance.gameResources.UpdateCurrentBookInfo(1, ASimpleSingleton<GameLogic>.Instance.score, starsSum);
		QuestInfo quest = ASingleton<GameManager>.Instance.questmanager.curQuest;
		if(quest != null)
		{
			var taskBook = quest.GetFirstBookTaskNotCompletedGameplays();
			if(taskBook != null)
			{
				taskBook.GameplayComplete(currentGameInfo);
				ASingleton<GameManager>.Instance.persistenceData.Save();
			}
		}
	}
	
	
	public void OnClickNextChapter()
	{
		if(wasHomeClicked || wasReplayClicked || wasAddMovesClicked || wasClicked) return;
		
		wasClicked = true;
		
		// With stars to spend, SaveAndPlayNext is deferred to the stats window's accept;
		// saveOnAccept is off because SaveAndPlayNext saves by itself.
		if(!wasStatsWindowShown && uiRamkaStats.GetStarsToSpendCount() > 0)
		{
			wasStatsWindowShown = true;
			uiRamkaStats.allowClicksAfterTime = 1f;
			Helpers.DepthBaseNGUI(uiRamkaStats.gameObject, 101);
			uiRamkaStats.OpenWindow();
			uiRamkaStats.saveOnAccept = false;
			starsScoreField.uiStars.SpeedUpShow(false);
			uiRamkaStats.onAccept = () =>  { SaveAndPlayNext(); };
		}
		else
		{
			SaveAndPlayNext();
		}
	}
	/// <summary>
	/// When set, replaces the quest's next gameplay as the one SaveAndPlayNext loads.
	/// </summary>
	[NonSerialized]
	public GameInfoBase customGameplayToLoad;
	/// <summary>
	/// Records results first, so the task already counts this gameplay as complete before its first
	/// not-complete gameplay is chosen. With no quest or task and no custom gameplay, nothing is
	/// loaded, but progress is still saved.
	/// </summary>
	public void SaveAndPlayNext()
	{
		AddScoreUpdateBook();

		if(customGameplayToLoad==null)
		{
			QuestInfo quest = ASingleton<GameManager>.Instance.questmanager.curQuest;
			if(quest != null)
			{
				var bookTask = quest.GetFirstBookTaskNotCompletedGameplays();
				if(bookTask != null)
				{
					ASingleton<GameManager>.Instance.LoadGameplay(bookTask.GetFirstNotComplete(), true);
					
				}
			}
		}
		else
		{
			ASingleton<GameManager>.Instance.LoadGameplay(customGameplayToLoad, true);
		}
		ASingleton<GameManager>.Instance.persistenceData.Save();
	}
	
	public void OnClickPublish()
	{
		if(wasHomeClicked || wasReplayClicked || wasAddMovesClicked || wasClicked) return;
		
		wasClicked = true;
		// Score and book progress are recorded before the stats window check, so accepting it only
		// saves and returns to the menu.
		AddScoreUpdateBook();
		ASingleton<GameManager>.Instance.wasPublishClicked = true;
		if(!wasStatsWindowShown && uiRamkaStats.GetStarsToSpendCount() > 0)
		{
			wasStatsWindowShown = true;
			uiRamkaStats.allowClicksAfterTime = 1f;
			Helpers.DepthBaseNGUI(uiRamkaStats.gameObject, 101);
			uiRamkaStats.OpenWindow();
			uiRamkaStats.saveOnAccept = false;
			starsScoreField.uiStars.SpeedUpShow(false);
			uiRamkaStats.onAccept = () =>  { 
													ASingleton<GameManager>.Instance.persistenceData.Save();
													ASingleton<GameManager>.Instance.LoadLevel("Menu", true, -1f);
												};
		}
		else
		{
			ASingleton<GameManager>.Instance.LoadLevel("Menu", true, -1f);
			ASingleton<GameManager>.Instance.persistenceData.Save();
		}
	}
	/// <summary>
	/// Reloads the gameplay scene without recording score or book progress.
	/// </summary>
	public void OnClickReplay()
	{
		if(wasHomeClicked || wasReplayClicked || wasAddMovesClicked) return;
		
		wasReplayClicked = true;
		ASingleton<GameManager>.Instance.LoadLevel("Gameplay", true, -1f);
	}
	
	/// <summary>
	/// Costs shopCosts.add5Moves_diamonds. On confirm it deducts the diamonds, saves, hides the
	/// frame, and restarts with 5 extra moves once the fade ends. The third callback clears the
	/// guard; when funds are short, the dialog only shows the counts, e.g. "(3/10)".
	/// </summary>
	public void OnClickAddMoves()
	{
		if(wasHomeClicked || wasReplayClicked || wasAddMovesClicked) return;
		wasAddMovesClicked = true;
		
		
		var gameRes = ASingleton<GameManager>.Instance.gameResources;
		int diamondsCost = gameRes.shopCosts.add5Moves_diamonds;
		if(gameRes.playerResources.diamonds >= diamondsCost)
		{
			var dlgConfirm = GameManager.CreateConfirmBoxBig("Are you sure you want to use diamonds (" + diamondsCost + ")?", 
				gameObject,
				() => 
				{
					gameRes.AddMinusDiamonds(-diamondsCost);
					ASingleton<GameManager>.Instance.persistenceData.Save();
					HideRamka(() => 
					{   
						ASimpleSingleton<GameLogic>.Instance.RestartWithMoves(5);
					}  );
				},
				() => {}, 
				() => 
				{
					wasAddMovesClicked = false;
				}, 
				100, 
				60, "YesNo", 0.1f );
			dlgConfirm.SetRamka(-1,400,-1,-1, true);
		}
		else
		{
			var dlgConfirm = GameManager.CreateConfirmBoxBig("Not enough diamonds (" + gameRes.playerResources.diamonds + "/" + diamondsCost + ")", 
				gameObject,
				() => {},
				() => {}, 
				() => 
				{
					wasAddMovesClicked = false;
				}, 
				100, 
				60, "YesNo", 0.1f );
			dlgConfirm.SetRamka(-1,400,-1,-1, true);
		}
		
	}
	/// <summary>
	/// Same flow as OnClickAddMoves, using add10sec_diamonds and restarting with 10 seconds; it
	/// shares the wasAddMovesClicked guard.
	/// </summary>
	public void OnClickAddTime()
	{
		if(wasHomeClicked || wasReplayClicked || wasAddMovesClicked) return;
		wasAddMovesClicked = true;
		
		
		var gameRes = ASingleton<GameManager>.Instance.gameResources;
		int diamondsCost = gameRes.shopCosts.add10sec_diamonds;
		if(gameRes.playerResources.diamonds >= diamondsCost)
		{
			var dlgConfirm = GameManager.CreateConfirmBoxBig("Are you sure you want to use diamonds (" + diamondsCost + ")?", 
				gameObject,
				() => 
				{
					gameRes.AddMinusDiamonds(-diamondsCost);
					ASingleton<GameManager>.Instance.persistenceData.Save();
					HideRamka(() => 
					{   
						ASimpleSingleton<GameLogic>.Instance.RestartWithTime(10);
					}  );
				},
				() => {}, 
				() => 
				{
					wasAddMovesClicked = false;
				}, 
				100, 
				60, "YesNo", 0.1f );
			dlgConfirm.SetRamka(-1,400,-1,-1, true);
		}
		else
		{
			var dlgConfirm = GameManager.CreateConfirmBoxBig("Not enough diamonds (" + gameRes.playerResources.diamonds + "/" + diamondsCost + ")", 
				gameObject,
				() => {},
				() => {}, 
				() => 
				{
					wasAddMovesClicked = false;
				}, 
				100, 
				60, "YesNo", 0.1f );
			dlgConfirm.SetRamka(-1,400,-1,-1, true);
		}
		
	}
	
	/// <summary>
	/// Sets wasHomeClicked but not wasClicked. A win in Endless mode records the book progress and
	/// goes to the menu, via the stats window when stars remain. A win in Story mode asks first,
	/// then adds the score directly and may request the map. A loss asks, then leaves without
	/// recording.
	/// </summary>
	public void OnClickHome()
	{
		if(wasHomeClicked || wasReplayClicked || wasAddMovesClicked || wasClicked) return;
		
		
		wasHomeClicked = true;
		
		if(isGameWin)
		{
			GameStoryInfo storyInfo = ASingleton<GameManager>.Instance.currentGameStoryInfo;
			ChaptersSO chapterSO =  ASingleton<GameManager>.Instance.chaptersSO;
			
			if(storyInfo != null && storyInfo.storyGameplay != null  
			   && storyInfo.storyGameplay.gameplay == ASingleton<GameManager>.Instance.currentGameplay 
			   && storyInfo.storyElem.IsLastStoryGameplay(storyInfo.storyGameplay)
			   && storyInfo.chapter.IsLast() && storyInfo.chapter.IsCompleted())
			{
				Debug.Log("Finished last gameplay last chapter");
			}
			
			if(currentGameInfo.mode == GameMode.Endless)
			{
				if(!wasStatsWindowShown && uiRamkaStats.GetStarsToSpendCount() > 0)
				{
					wasStatsWindowShown = true;
					uiRamkaStats.allowClicksAfterTime = 1f;
					Helpers.DepthBaseNGUI(uiRamkaStats.gameObject, 101);
					uiRamkaStats.OpenWindow();
					uiRamkaStats.saveOnAccept = false;
					starsScoreField.uiStars.SpeedUpShow(false);
					uiRamkaStats.onAccept = () =>  { 
						AddScoreUpdateBook();
						ASingleton<GameManager>.Instance.persistenceData.Save();
						ASingleton<GameManager>.Instance.LoadLevel("Menu", true, -1f);
					};
				}
				else
				{
					AddScoreUpdateBook();
					ASingleton<GameManager>.Instance.persistenceData.Save();
					ASingleton<GameManager>.Instance.LoadLevel("Menu", true, -1f);
				}
			}
			else
			{
				var dlgConfirm = GameManager.CreateConfirmBoxBig(Localization.Get("EXIT_QUESTION"), 
					gameObject,
					() => 
					{
						// Only SCORE_ALL is increased here; AddScoreUpdateBook is not called in
						// this branch.
						ASingleton<GameManager>.Instance.gameResources.playerResources.SCORE_ALL += ASimpleSingleton<GameLogic>.Instance.score;
						MapManager mapManager = ASingleton<GameManager>.Instance.mapManager;
						if(mapManager.curMapInfo != null)
						{
							mapManager.SetCurrentMapComplete(true);
						}
						if(isNextLocationUnlocked)
						{
							ASingleton<GameManager>.Instance.openMap = true;
						}
						ASingleton<GameManager>.Instance.persistenceData.Save();
						ASingleton<GameManager>.Instance.LoadLevel("Menu", true, -1f);
					}, 
					null, 
					() =>
					{
						// The third callback clears the guard so home can be pressed again.
						wasHomeClicked = false;
					}, 
					100, 
					60, "YesNo", 0.1f
				);
				dlgConfirm.SetRamka(-1,400,-1,-1, true);
			}
		}
		else
		{
			var dlgConfirm = GameManager.CreateConfirmBoxBig(Localization.Get("EXIT_QUESTION"), 
				gameObject,
				() => 
				{
					ASingleton<GameManager>.Instance.LoadLevel("Menu", true, -1f);
				}, 
				null, 
				() => 
				{
					wasHomeClicked = false;
				}, 
				100, 
				60, "YesNo", 0.1f 
			);
			dlgConfirm.SetRamka(-1,400,-1,-1, true);
		}
		
		
	}
	
	/// <summary>
	/// Marks the current story gameplay complete and moves on. When it was the last gameplay of a
	/// completed element, it goes to the next element's scene, or else to the menu after the last
	/// chapter or to the map otherwise. If the story info does not match the gameplay currently
	/// loaded, nothing happens and wasClicked stays set.
	/// </summary>
	public void OnClickContinueStory()
	{
		if(wasHomeClicked || wasReplayClicked || wasAddMovesClicked || wasClicked) return;
		
		wasClicked = true;
		
		bool finish = true;
		GameStoryInfo storyInfo =  ASingleton<GameManager>.Instance.currentGameStoryInfo;
		ChaptersSO chapterSO =  ASingleton<GameManager>.Instance.chaptersSO;
		
		if(storyInfo != null && storyInfo.storyGameplay != null  && storyInfo.storyGameplay.gameplay == ASingleton<GameManager>.Instance.currentGameplay)
		{
			storyInfo.storyGameplay.isComplete = true;
			
			if(storyInfo.storyElem.IsComplete())
			{
				storyInfo.storyElem.isComplete = true;
			}
			
			if(storyInfo.storyElem.IsLastStoryGameplay(storyInfo.storyGameplay) && storyInfo.storyElem.isComplete)
			{
				StoryElem nextElem = storyInfo.chapter.GetNextStoryElem(storyInfo.storyElem);
				
				
				if(nextElem != null)
				{
					storyInfo.storyElem = nextElem;
					if(nextElem.gameplays.Count > 0)
					{
						nextElem.gameplays[0].isLocked = false;
						storyInfo.storyGameplay = nextElem.gameplays[0];
					}
					else storyInfo.storyGameplay = null;
					
					// currentGameplay must point to the new element's first gameplay, or be null,
					// before its scene loads.
					if(storyInfo.storyGameplay != null)
						ASingleton<GameManager>.Instance.currentGameplay = storyInfo.storyGameplay.gameplay;
					else
						ASingleton<GameManager>.Instance.currentGameplay = null;
					
					ASingleton<GameManager>.Instance.persistenceData.Save();
					ASingleton<GameManager>.Instance.LoadLevel(storyInfo.storyElem.sceneName, true, -1f);
					
				}
				else
				{
					if(storyInfo.chapter.IsLast())
					{
						ASingleton<GameManager>.Instance.persistenceData.Save();
						Debug.Log("Congratulations! You' ve just wasted enough time to finish this game!");
						ASingleton<GameManager>.Instance.LoadLevel("Menu", true, -1f);
					}
					else
					{
						ASingleton<GameManager>.Instance.persistenceData.Save();
						Debug.Log("Go Back to StoryMap and unlock next Chapter");
						ASingleton<GameManager>.Instance.LoadLevel("Map", true, -1f);
					}
				}
				
			}
			else
			{
				StoryGameplay next = null;
				
				// When this is the last gameplay but the element is not yet complete, the first
				// incomplete gameplay of the element is replayed instead.
				if(!storyInfo.storyElem.IsLastStoryGameplay(storyInfo.storyGameplay))
				{
					next = storyInfo.storyElem.GetNextStoryGameplay(storyInfo.storyGameplay);
				}
				else
				{
					next = storyInfo.storyElem.gameplays.Find(g => !g.isComplete);
				}
				
				if(next != null)
				{
					storyInfo.storyGameplay = next;
					ASingleton<GameManager>.Instance.persistenceData.Save();
					ASingleton<GameManager>.Instance.LoadGameplay(next.gameplay, true);
				}
				else
				{
					Debug.LogError("WTF");
				}
			}
		}
	}
	
}

/*
 * Drives one story page through a small state machine, Loading, Open, Closing and Closed, which
 * Update ticks every frame. Loading resets the dialogs and fades in. Open plays the dialog at
 * currentDialogIndex. Player clicks go through OnClickSkipDialog, which finishes or hides the
 * current dialog, runs its finish action or advances with PlayNextDialog. After the last dialog,
 * Closing either loads the scene in levelToLoad or fades out, and Closed hides the page and asks
 * PageManager for the next page. Start and finish actions named in the dialog data reach the owner
 * through SendMessage, so names such as ShowChapter, LoadGame or a "cmt:" entry must match public
 * methods of the page.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Collections;

public class BasePage : MonoBehaviour
{
	/// <summary>
	/// Set by State_Open_Enter and PlayNextDialog; OnClickSkipDialog and the SendMessage actions
	/// all act on this dialog.
	/// </summary>
	public DialogInfo currentDialog;
	/// <summary>
	/// Copied into currentDialogIndex each time the page enters Loading, so a page that is enabled
	/// again replays from here.
	/// </summary>
	public int startingDialogIndex=0;
	[NonSerialized]
	public int previousDialogIndex = 0;
	[NonSerialized]
	public int currentDialogIndex=0;
	public TextAsset dialogsCSV;
	public DialogBox dialogBox;
	/// <summary>
	/// Guards InitializePage so the FSM is built and the owners are assigned only once, whether
	/// Awake or PreparePage triggers it.
	/// </summary>
	[NonSerialized]
	public bool wasInit=false;
	public GameInfoBase gameInfo;

	public AnimChapter animChapter;

    /// <summary>
    /// When non-empty on entering Closing, the page loads this scene instead of fading out and
    /// moving to the next page.
    /// </summary>
    protected string levelToLoad = string.Empty;
	/// <summary>
	/// Shared by every running Do_InvokeAfterTime, which clears it at its start and end, so
	/// starting a second wait also drops a pending skip.
	/// </summary>
	[NonSerialized]
	public bool skipWait = false;

	public enum EPageStates {None, Loading, Open, Closing, Closed};
	[System.Serializable]
	public class PageState : SimpleState<EPageStates>
	{
	}
	[System.Serializable]
	public class PageFSM : SimpleFSM<EPageStates, PageState>
	{
	}
	public PageFSM fsm = new PageFSM();

	public List<DialogInfo> dialogs = new List<DialogInfo>();

	public float fadeIn = 1f;
	public float fadeOut = 1f;
	public float closeDuration = 3f;

	/// <summary>
	/// Holds the text of a "cmt:" action with the prefix removed, for CmtAction to log.
	/// </summary>
	[NonSerialized]
	public string cmtAction = string.Empty;

	#region UNITY
	protected virtual void Awake()
	{
		if (dialogBox == null)
		{
			dialogBox = FindObjectOfType<DialogBox>();
		}
		if (!wasInit)
		{
			InitializePage();
		}
	}
	/// <summary>
	/// Passed to fsm.Initialize as the setup callback. None gets no handlers.
	/// </summary>
	protected virtual void CreateFSM()
	{
		fsm.AddState(EPageStates.Loading, State_Load_Enter, State_Load_Update, State_Load_Exit);
		fsm.AddState(EPageStates.Open, State_Open_Enter, State_Open_Update, State_Open_Exit);
		fsm.AddState(EPageStates.Closing, State_Closing_Enter, State_Closing_Update, State_Closing_Exit);
		fsm.AddState(EPageStates.Closed, State_Closed_Enter, State_Closed_Update, State_Closed_Exit);
	}
	/// <summary>
	/// Each enable restarts at Loading, so reactivating the page plays its dialogs again from
	/// startingDialogIndex.
	/// </summary>
	protected virtual void OnEnable()
	{
		fsm.SetState( EPageStates.Loading);
		Debug.Log("OnEnable");
	}
	protected virtual void OnDisable()
	{
		// Marks the page Closed; the random-repeat coroutine in Do_AnimPiorunRepeat checks this
		// state to stop.
		fsm.currentState = EPageStates.Closed;
	}
	// Use this for initialization
	protected virtual void Start()
	{
	}

	public virtual void InitializePage()
	{
		if (!wasInit)
		{
			wasInit = true;
			fsm.Initialize( CreateFSM);
			
			if(dialogBox == null)
			{
				// Falls back to the HUD's dialog box when Awake found none in the scene.
				dialogBox = UIStoryHud.Instance.dialogBox;
			}
			if (dialogs != null)
			{
				for (int i = 0; i < dialogs.Count; i++)
				{
					if (dialogs[i].owner == null)
					{
						// Dialogs without an owner are bound to this page, so their SendMessage
						// actions run on it.
						dialogs[i].owner = this;
					}
				}
			}
		}
	}
	protected virtual void PreparePage()
	{
		if (!wasInit)
		{
			InitializePage();
		}
		for (int i = 0; i < dialogs.Count; i++)
		{
			// Resets every dialog's flags so that the page can be played again after an earlier
			// run.
			dialogs[i].isFinished = false;
			dialogs[i].dialogState = DialogInfo.EDialogState.Hidden;
			dialogs[i].skipWaitBeforeDisplay = false;
		}
		dialogBox.dialogLabel.text = string.Empty;
		// Listeners are cleared before Finish is forced, so no leftover callback from a previous
		// page fires. The typewriter then stays disabled until a dialog is displayed.
		dialogBox.typeWriter.onFinished.Clear();
		dialogBox.typeWriter.Finish();
		dialogBox.typeWriter.enabled = false;
		if (animChapter != null)
		{
			animChapter.Prepare();
		}
		Debug.Log("PreparePage");
	}
	
	// Update is called once per frame
	protected virtual void Update()
	{
		fsm.Update();
	}
	#endregion
	#region  State LOAD
	protected virtual void State_Load_Enter()
	{
		PreparePage();

		currentDialogIndex = startingDialogIndex;
		Fader.Instance.playOnStart = false;
		Fader.Instance.tween.enabled = true;
		Fader.Instance.Play(true, null, 0, fadeIn);
		if (dialogBox.gameObject.activeSelf)
		{
			HideAllElements(true);
		}
		gameObject.SetActive( true);
		// The chapter sound plays only when the first dialog's start action is exactly
		// "ShowChapter".
		if (dialogs.Count > 0 && dialogs[0].ActionOnStart.Equals("ShowChapter"))
		{
			SndManager.Instance.PlayNewChapter();	
		}
	}

	protected virtual void State_Load_Update()
	{
		// Moves to Open only once the fade-in tween has fully finished and the loading clock is
		// closed, so the first dialog never starts under the fade or the loading screen.
		if (Fader.Instance.tween.tweenFactor >= 1F && !GameManager.Instance.loadingClock.isOpen)
        {
			fsm.SetState(EPageStates.Open);
		}
	}

	protected virtual void State_Load_Exit()
	{
		Debug.Log("Base State_Load_Exit");
	}
	#endregion

	#region  State OPEN
	protected virtual void State_Open_Enter()
	{
		dialogBox.gameObject.SetActive(true);
		// Needs an entry at currentDialogIndex, so a page without dialogs cannot be opened.
		currentDialog = dialogs[currentDialogIndex];
		PlayDialog(currentDialog);
	}
	protected virtual void State_Open_Update()
	{
		// Only the first dialog gets this flag, and PreparePage clears it again on the next load.
		if (Input.GetButtonDown("Fire1") && dialogs.Count > 0 && dialogs[0] == currentDialog)
		{
			currentDialog.skipWaitBeforeDisplay = true;
		}

	}
	protected virtual void State_Open_Exit()
	{

	}
	
	#endregion
	#region  State CLOSING
	protected virtual void State_Closing_Enter()
	{
		Debug.Log(levelToLoad);
		if (!string.IsNullOrEmpty(levelToLoad))
		{
			// Scene path: the wait of closeDuration can be skipped with Fire1 after 0.2 s. Then
			// the fader runs, the page sound stops at once, and the level loads 0.5 s later. The
			// state stays Closing, so Closed and GoToNextPage are not reached on this path.
			InvokeAfterTime(closeDuration, () =>
			{
				Fader.Instance.Play(false, null, 0, -1f);
				InvokeAfterTime(0.5f,() =>
				{
					GameManager.Instance.LoadLevel(levelToLoad, true);
				});
				SndManager.Instance.StopPageSnd();
			}, null, true);
		}
		else
		{
			// Page path: elements hide with animation, and the fader callback moves the page to
			// Closed, which advances to the next page.
			HideAllElements(false);
			Fader.Instance.Play(false, delegate
            {
				fsm.SetState(EPageStates.Closed);
			}, closeDuration, fadeOut);
		}
	}
	void stopSnd()
	{
		
	}
	protected virtual void State_Closing_Update()
	{
		// Fire1 here passes 0 to the fader tween's UpdateDelay; the scene-load path relies on its
		// own skip check in Do_InvokeAfterTime instead.
		if (Input.GetButtonDown("Fire1"))
		{
			Fader.Instance.tween.UpdateDelay(0);
		}
	}
	protected virtual void State_Closing_Exit()
	{

	}

	#endregion
	#region  State CLOSED
	protected virtual void State_Closed_Enter()
	{
		HideAllElements(true);
		// Deactivating runs OnDisable and stops this page's coroutines before the next page is
		// requested.
		gameObject.SetActive(false);
		PageManager.Instance.GoToNextPage();
	}

	protected virtual void State_Closed_Update()
	{

	}

	protected virtual void State_Closed_Exit()
	{
	}
	#endregion
	public virtual bool IsPageFinished()
	{
		bool ret = true;
		// True when there are no dialogs or when the last dialog is finished; earlier dialogs are
		// not checked.
		if (dialogs.Count > 0 && dialogs[dialogs.Count - 1].isFinished == false) return false;
		return ret;
	}
	public virtual void HideAllElements(bool instant = true)
	{
		dialogBox.HideAllElements(instant);
		if (instant)
		{
			dialogBox.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Ignored while the current dialog is Pending. Without loop, moving past the last dialog
	/// starts Closing. With loop, the index wraps, e.g. with 3 dialogs index 2 goes to 3 % 3 = 0.
	/// The loop branch sends ActionOnStart unchanged and leaves dialogState and allowDialog as they
	/// are, unlike PlayDialog.
	/// </summary>
	public void PlayNextDialog(bool loop = false)
	{
		if (currentDialog != null && currentDialog.dialogState == DialogInfo.EDialogState.Pending) return;
		previousDialogIndex = currentDialogIndex;
		currentDialogIndex++;
		if (loop == false)
		{
			if (currentDialogIndex >= dialogs.Count)
			{
				Debug.Log("PlayNextDialog -- currentDialogIndex == dialogs.Count");
				fsm.SetState(EPageStates.Closing);
			}
			else
			{
				currentDialogIndex = currentDialogIndex % dialogs.Count;
				currentDialog = dialogs[currentDialogIndex];
				PlayDialog(currentDialog);
			}
		}
		else
		{
			currentDialogIndex = currentDialogIndex % dialogs.Count;
			currentDialog = dialogs[currentDialogIndex];
			if (currentDialog.owner != null &&
			    string.IsNullOrEmpty(currentDialog.ActionOnStart) == false &&
			    currentDialog.ActionOnStart.ToLower() != "null")
			{
				currentDialog.owner.SendMessage(currentDialog.ActionOnStart);
			}			
			if(currentDialog.allowDialog)
			{
				dialogBox.DisplayLetterByLetter(currentDialog);
			}
		}
	}
	public void PlayDialog(DialogInfo dialogToPlay)
	{
		if (dialogToPlay == null || dialogToPlay.dialogState == DialogInfo.EDialogState.Pending)
		{
			Debug.Log("Cant play");
			return;
		}
		// Pending blocks PlayDialog, PlayNextDialog and OnClickSkipDialog for this dialog until
		// its state changes.
		dialogToPlay.dialogState = DialogInfo.EDialogState.Pending;		
		if (dialogToPlay.owner != null &&
		    string.IsNullOrEmpty(dialogToPlay.ActionOnStart) == false &&
		    dialogToPlay.ActionOnStart.ToLower() != "null")
		{
			// Any start action suppresses the text unless it sets allowDialog again; CmtAction
			// does this, and ShowChapter displays the text later itself.
			dialogToPlay.allowDialog = false;
			string actionOnStart = dialogToPlay.ActionOnStart;
			// Example: "cmt:intro" stores "intro" in cmtAction and sends "CmtAction". Because
			// SendMessage runs synchronously, allowDialog is already true again by the check
			// below, so the text displays. Every occurrence of "cmt:" is removed, not only a
			// leading one.
			if (actionOnStart.Contains("cmt:"))
			{
				actionOnStart = actionOnStart.Replace("cmt:", string.Empty);
				cmtAction = actionOnStart;
				actionOnStart = "CmtAction";
			}
			dialogToPlay.owner.SendMessage(actionOnStart);
		}
		if(dialogToPlay.allowDialog)
		{
			dialogBox.DisplayLetterByLetter(dialogToPlay);
		}
	}

	public void DisplayLetterByLetterCurDialog()
	{
		dialogBox.DisplayLetterByLetter(currentDialog);
	}
	/// <summary>
	/// Hides the portrait of the dialog's speaker when the box has a character by that name, then
	/// the text box.
	/// </summary>
	public void HideDialogBox(DialogInfo dialogToHide, bool instant = false)
	{
		CharacterDialog character = dialogBox.GetCharacter(dialogToHide.charName);
		if(character != null)
		{
			character.Hide(instant);
		}		
		dialogBox.HideTextBox(instant);
	}
	/// <summary>
	/// Only acts in Open. Pending dialogs ignore the click. Working text first slides a lowered box
	/// up, otherwise speeds the text up. Complete text first slides a lowered box up; a further
	/// click hides the dialog, skips its voice line, and then runs the finish action or advances.
	/// Hidden dialogs do nothing.
	/// </summary>
	public virtual void OnClickSkipDialog()
	{
		if(fsm.currentState != EPageStates.Open)
		{
			return;
		}
		if (currentDialog.dialogState == DialogInfo.EDialogState.Pending) return;
		
		if (currentDialog.dialogState == DialogInfo.EDialogState.Working)
        {            
			if(dialogBox.isDown)
			{
				dialogBox.OnBtnSlideUp();
			}
			else
			{
				dialogBox.SpeedUpDisplayText(currentDialog);	
			}
		}
        else if (currentDialog.dialogState == DialogInfo.EDialogState.Complete)
        {
			if(dialogBox.isDown)
			{
				dialogBox.OnBtnSlideUp();
				return;
			}
			HideDialogBox(currentDialog);
			currentDialog.dialogState = DialogInfo.EDialogState.Hidden;

			// The "dialog" test is case-insensitive and is checked first, but the "_cond_" test
			// below is case-sensitive.
			if(currentDialog.textKey.ToLower().Contains("dialog"))
			{
				VoiceManager.Instance.SkipDialog(currentDialog.textKey);

				// Certain keys trigger a sound cue when they are skipped.
				if(currentDialog.textKey.Equals("dialog_10_3"))
				{
					SndManager.Instance.PlayKrotkiBieg();
                }
                else if(currentDialog.textKey.Equals("dialog_23_2"))
                {
                    SndManager.Instance.PlayPiskOpon();
                }	
                else if(currentDialog.textKey.Equals("dialog_25_2"))
                {
                    SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_BLUES);
                }	
                else if(currentDialog.textKey.Equals("dialog_36_3"))
                {
                    SndManager.Instance.PlayKrokiChod();
                }	
                else if(currentDialog.textKey.Equals("dialog_52_3"))
                {
                    SndManager.Instance.PlayBrama();
                    SndManager.Instance.PlayKrotkiBieg(1);
                }	
                else if(currentDialog.textKey.Equals("dialog_68_1"))
                {
                    SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_PAROWIEC);
				}	
				else if(currentDialog.textKey.Equals("dialog_78_7"))
				{
					SndManager.Instance.PlayPiskOpon();
				}	
				else if(currentDialog.textKey.Equals("dialog_21_2"))
				{
					SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_POSCIG);
				}
			}
			else if(currentDialog.textKey.Contains("_cond_"))
			{
				VoiceManager.Instance.SkipGameplayDialog(currentDialog.textKey);
			}
			if (currentDialog.owner != null &&
			    string.IsNullOrEmpty(currentDialog.ActionOnFinish) == false &&
			    currentDialog.ActionOnFinish.ToLower() != "null")
			{
				// A finish action blocks automatic advancing. A "cmt:" action re-enables it
				// through CmtAction and advances at once; any other action must advance or close
				// the page itself, as LoadGame does.
				currentDialog.allowNextDialog = false;
				string actionOnFinish = currentDialog.ActionOnFinish;
				
				if (actionOnFinish.Contains("cmt:"))
				{
					actionOnFinish = actionOnFinish.Replace("cmt:", string.Empty);
					cmtAction = actionOnFinish;
					actionOnFinish = "CmtAction";
					currentDialog.owner.SendMessage(actionOnFinish);
					PlayNextDialog();
				}
				else
				{
					currentDialog.owner.SendMessage(actionOnFinish);
				}
			}
			else if (currentDialog.allowNextDialog)
			{
				PlayNextDialog();
			}
		}
	}
	/// <summary>
	/// Runs as a coroutine on this behaviour, so it stops when the page object is deactivated.
	/// </summary>
	public void InvokeAfterTime(float duration, Action onFinish = null, Action onWait = null, bool allowSkip = false)
	{
		StartCoroutine(Do_InvokeAfterTime( duration, onFinish, onWait, allowSkip));
	}

	IEnumerator Do_InvokeAfterTime(float duration, Action onFinish = null, Action onWait = null, bool allowSkip = false)
	{
		float timer = 0;
		skipWait = false;

        // Example: with duration 3 and allowSkip, Fire1 at about 0.3 s sets skipWait, the loop
        // ends and onFinish still runs. Before 0.2 s the button is ignored, so the click that
        // started the wait does not skip it. onWait runs once per frame after each yield.
        while (timer < duration && skipWait == false)
        {
			timer += Time.deltaTime;
			yield return null;
			if(onWait != null)
			{
				onWait();
			}
			if (allowSkip && timer > 0.2f && Input.GetButtonDown("Fire1"))
			{
				skipWait = true;
			}
		}
		skipWait = false;
		if(onFinish != null)
		{
			onFinish ();
		}
		yield break;
	}
	public virtual string GetSceneToLoad()
	{
		string str = string.Empty;

		// The current story gameplay overrides any gameInfo set in the inspector.
		GameStoryInfo gs = GameManager.Instance.currentGameStoryInfo;
		
		if(gs != null && gs.storyGameplay != null)
		{
			gameInfo = gs.storyGameplay.gameplay;
		}

		if (gameInfo != null)
		{
			GameManager.Instance.currentGameplay = gameInfo;
			levelToLoad = "Gameplay";
			str = levelToLoad;
		}
		// Returns empty when there is no gameplay, leaving levelToLoad as it was, for example as
		// set by SetSceneToLoad.
		return str;
	}
	public void SetSceneToLoad(string sceneName)
	{
		levelToLoad = sceneName;
	}
	/// <summary>
	/// Called as a dialog action. With no scene to load, advancing is allowed again, but the page
	/// still enters Closing and so fades out to the next page.
	/// </summary>
	public virtual void LoadGame()
	{
		Debug.Log("GameLoading");
		Debug.Log("gameInfo " + gameInfo);
        currentDialog.allowNextDialog = false;
        
        GetSceneToLoad();
		if(string.IsNullOrEmpty(levelToLoad))
		{
			Debug.Log("fill levelToLoad variable here");
			currentDialog.allowNextDialog = true;
		}

		fsm.SetState(EPageStates.Closing);
    }
	public void WaitForAnimationFinish(Animator anim, string animName, Action onFinish ,int layer = 0)
	{
		StartCoroutine(Do_WaitForAnimationFinish( anim, animName, onFinish, layer));
	}
	/// <summary>
	/// First waits until the layer is in the named state, then until that state passes 91% of its
	/// normalized time or the layer leaves it. Neither loop has a time limit; deactivating the page
	/// stops the coroutine.
	/// </summary>
	public IEnumerator Do_WaitForAnimationFinish(Animator anim, string animName, Action onFinish ,int layer = 0)
	{
		int animId = Animator.StringToHash( animName);
		AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo( layer);
		
		while (animInfo.shortNameHash != animId)
		{
			animInfo = anim.GetCurrentAnimatorStateInfo( layer);
			yield return null;
		}
		while (animInfo.shortNameHash == animId && animInfo.normalizedTime < 0.91f)
		{
			animInfo = anim.GetCurrentAnimatorStateInfo( layer);
			yield return null;
		}
		if (onFinish != null)
		{
			onFinish();
		}
	}

	public void AnimRepeatRndAnim(Animator anim, string animName, int layer = 0, float min = 0f, float max = 10f)
	{
		StartCoroutine(Do_AnimPiorunRepeat(anim, animName, layer, min, max));
	}
	/// <summary>
	/// After the first play finishes, replays the state each time a random timer drawn from [min,
	/// max] runs out, e.g. min 0 and max 10 gives a gap of up to 10 s. The countdown does not
	/// advance while the state is still playing. The loop ends once the page is Closed or the
	/// animator is disabled.
	/// </summary>
	public IEnumerator Do_AnimPiorunRepeat(Animator anim, string animName, int layer = 0, float min = 0f, float max = 10f)
	{
		int animId = Animator.StringToHash( animName);
		AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo( layer);
		yield return Do_WaitForAnimationFinish( anim, animName, null, layer);
		float rndTimer = UnityEngine.Random.Range( min, max);
		while(fsm.currentState != EPageStates.Closed && anim.enabled)
		{
			animInfo = anim.GetCurrentAnimatorStateInfo( layer);
			while (animInfo.shortNameHash == animId && animInfo.normalizedTime < 0.91f && anim.enabled)
			{
				animInfo = anim.GetCurrentAnimatorStateInfo( layer);
				yield return null;
			}
			rndTimer -= Time.deltaTime;
			if (rndTimer <= 0 && anim.enabled)
			{
				anim.Play(animId, layer);
				rndTimer = UnityEngine.Random.Range( min, max);
			}
			yield return null;
		}
		yield break;
	}

	public void AddActionOnFinishTypeWrite(Action action, bool oneShot = true)
	{
		dialogBox.AddActionOnFinishTypeWrite(action, oneShot);
	}
	public void PlayFadeOut(SpriteRenderer sp, float speed = 2f, Action onFinish = null)
	{
		// Started by name, so it can be stopped with StopCoroutine("Do_FadeOut"); the string form
		// passes a single argument, so the three values are packed into an array.
		StartCoroutine("Do_FadeOut", new object[]{sp ,speed, onFinish});
	}
	public IEnumerator Do_FadeOut(object[] vars)
	{
		SpriteRenderer	sp = (SpriteRenderer)vars[0];
		float speed = (float)vars[1];
		Action onFinish = (Action)vars[2];

		if(sp == null)
		{
			if(onFinish != null)
			{
				onFinish();
			}
			yield break;
		}
		Color	col = sp.color;

		// Alpha drops by speed per second, e.g. from 1 at speed 2 it reaches 0 after about 0.5 s,
		// and is then set to exactly 0.
		while(col.a > 0)
		{
			col.a -= Time.deltaTime * speed;
			sp.color = col;
			yield return null;
		}
		col.a = 0;
		sp.color = col;

		if(onFinish != null)
		{
			onFinish();
		}
		yield break;
	}
	/// <summary>
	/// Target of every "cmt:" action; re-enables both flags so PlayDialog shows the text and
	/// OnClickSkipDialog can advance.
	/// </summary>
	public virtual void CmtAction()
	{
		Debug.Log("<color=##aaffcc>Comment: </color>" + cmtAction);
		currentDialog.allowDialog = true;
		currentDialog.allowNextDialog = true;
	}
	public void FinishIntro()
	{
		Debug.Log("FinishIntro - set next gameStoryInfo");
		ChaptersSO chaptersSO = GameManager.Instance.chaptersSO;
		GameStoryInfo gameStoryInfo = GameManager.Instance.currentGameStoryInfo;
		// Runs only when the current story is the last story of the first chapter. It completes
		// that chapter, moves to the first story and gameplay of the next chapter, unlocks it and
		// saves.
		if(gameStoryInfo != null && chaptersSO.IsFirstChapter(gameStoryInfo.chapter) && gameStoryInfo.chapter.IsLastStory(gameStoryInfo.storyElem))
		{
			gameStoryInfo.chapter.isComplete = true;
			gameStoryInfo.storyElem.isComplete = true;
			gameStoryInfo.chapter = chaptersSO.GetNextChapterElem(gameStoryInfo.chapter);
			gameStoryInfo.storyElem = gameStoryInfo.chapter.storyElems[0];
			gameStoryInfo.storyGameplay = gameStoryInfo.storyElem.gameplays[0];
			gameStoryInfo.storyGameplay.isLocked = false;
            GameManager.Instance.persistenceData.Save();
		
		}
	}
	public void FinishChapter7()
	{
		Debug.Log("FinishChapter7 - set next gameStoryInfo");
		ChaptersSO chaptersSO = GameManager.Instance.chaptersSO;
		GameStoryInfo gameStoryInfo = GameManager.Instance.currentGameStoryInfo;
		if(gameStoryInfo != null)
		{
			// Works on the chapter at index 6. Both branches advance the current story in the same
			// way, but only the first completion is saved.
			ChapterElem ch = chaptersSO.chapters[6];
			if(!ch.isComplete)
			{
				ch.isComplete = true;
				ch.storyElems[ch.storyElems.Count -1].isComplete = true;
				gameStoryInfo.chapter = chaptersSO.GetNextChapterElem(ch);
				gameStoryInfo.storyElem = gameStoryInfo.chapter.storyElems[0];
				gameStoryInfo.storyGameplay = gameStoryInfo.storyElem.gameplays[0];
				gameStoryInfo.storyGameplay.isLocked = false;
				GameManager.Instance.persistenceData.Save();
			}
			else
			{
				ch.isComplete = true;
				ch.storyElems[ch.storyElems.Count -1].isComplete = true;
				gameStoryInfo.chapter = chaptersSO.GetNextChapterElem(ch);
				gameStoryInfo.storyElem = gameStoryInfo.chapter.storyElems[0];
				gameStoryInfo.storyGameplay = gameStoryInfo.storyElem.gameplays[0];
				gameStoryInfo.storyGameplay.isLocked = false;				
			}
		}
	}
	public void EndGame()
	{
		Debug.Log("FinishChapter7 - set next gameStoryInfo");
		ChaptersSO chaptersSO = GameManager.Instance.chaptersSO;
		GameStoryInfo gameStoryInfo = GameManager.Instance.currentGameStoryInfo;
		if(gameStoryInfo != null)
		{
			// Works on the chapter at index 7; marks it and its last story complete and saves only
			// the first time, without moving the current story.
			ChapterElem ch = chaptersSO.chapters[7];
			if(!ch.isComplete)
			{
				ch.isComplete = true;
				ch.storyElems[ch.storyElems.Count -1].isComplete = true;
				GameManager.Instance.persistenceData.Save();
			}
		}
	}

	public virtual void ShowChapter()
	{
		// Text is held back until the chapter animation reaches 91%, then the current dialog is
		// typed out.
		currentDialog.allowDialog = false;
		animChapter.Play();
		WaitForAnimationFinish( animChapter.anim, animChapter.GetAnimName(), () =>
		                       {				
				DisplayLetterByLetterCurDialog();
			});
	}

	#region  DEBUG
	[ContextMenu("Create dialogs from file")]
	public void CreateDialogsFromFile()
	{
		dialogs.Clear();
		// The first line is a header. Each later line holds index, name, text key, wait time and
		// optional start and finish actions, with spaces removed. Empty fields are dropped by the
		// split, so every field must be filled or later columns shift left. A key of "null" gives
		// an empty text.
		string[] lines = dialogsCSV.text.Split(new char[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 1; i < lines.Length; i++)
		{
			string[] words = lines[i].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
			int index = int.Parse(words[0]);
			string dialogName = words[1].Replace(" ", string.Empty);
			string dialogKeyText = words[2].Replace(" ", string.Empty);
			float waitTime = float.Parse(words[3]);
			
			string actionOnStart = string.Empty;
			string actionOnFinish = string.Empty;			
			if(words.Length > 4)
			{
				actionOnStart = words[4].Replace(" ", string.Empty);
			}
			if(words.Length > 5)
			{
				actionOnFinish = words[5].Replace(" ", string.Empty);
			}
			if(dialogKeyText.ToLower().Equals("null"))
			{
				dialogKeyText = string.Empty;
			}
			AddToTextBox(this, dialogName,
			             !string.IsNullOrEmpty(dialogKeyText) ? Localization.Get(dialogKeyText) : string.Empty,
			             waitTime, dialogKeyText, actionOnStart, actionOnFinish);
		}
	}
	[ContextMenu("Load localization texts")]
	public void LoadTexts()
	{
		foreach(DialogInfo dialog in dialogs)
		{
			if(string.IsNullOrEmpty(dialog.textKey) == false)
			{
				Debug.Log("__________________     " + dialog.textKey);
				// Refreshes each dialog's text from its localization key; dialogs without a key
				// get empty text.
				dialog.dialog = Localization.Get(dialog.textKey);
			}else
			{
				dialog.dialog = string.Empty;
			}
		}
	}
    public virtual void AddToTextBox(BasePage owner, string charName = "Jane", string dialog = "", float waitBeforeDisplay = -1, string textKey = "", string ActionOnStart = "", string ActionOnFinish = "")
	{
		DialogInfo dialogInfo = new DialogInfo();
		dialogInfo.charName = charName;
		dialogInfo.dialog = dialog;
		dialogInfo.waitBeforeDisplay = waitBeforeDisplay;
		dialogInfo.textKey = textKey;
		dialogInfo.ActionOnStart = ActionOnStart;
		dialogInfo.ActionOnFinish = ActionOnFinish;
		dialogs.Add(dialogInfo);
		// The owner is set after the dialog is added, and it receives the dialog's SendMessage
		// actions.
		dialogInfo.owner = owner;
	}
	[ContextMenu("Add Dialog to Front")]
	public void AddDialogToFront()
	{
		// Inserting at 0 shifts every index, so startingDialogIndex and the index columns of the
		// file no longer line up.
		dialogs.Insert(0, new DialogInfo());
	}
	#endregion
}

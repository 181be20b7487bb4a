/*
 * Runs the chapter story map. Initialize binds each UIChapterElem to the ChaptersSO chapter at the
 * same index, or to null when chapters run out. ShowMapStory opens the panel and scrolls to the
 * right chapter, then marks newly finished chapters complete and unlocks the first gameplay of the
 * following chapter. It hands that chapter to Do_UnlockChapterElem through uiChapterToUnlock, and
 * the coroutine blocks UI input, animates the unlock and can load the chapter's first scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMapStory:ASimpleSingleton<UIMapStory>
{
	public ChaptersSO chaptersSO;
	public GameObject panelContainer;
	public UIScrollView scrollView;
	/// <summary>
	/// Set by ShowMapStory and read by the coroutine; only the latest assignment is animated.
	/// </summary>
	public UIChapterElem uiChapterToUnlock;
	public List<UIChapterElem> uiChapterElems = new List<UIChapterElem>();

	public UIRamkaStoryElems uiRamkaStoryElems;
	public UIRamkaStoryElemInfo uiRamkaStoryElemInfo;

	private GameManager gameManager;

	private bool wasInit = false;
	public bool openOnStart;

	/// <summary>
	/// When true, the unlock coroutine loads the unlocked chapter's first level after its
	/// animation.
	/// </summary>
	public bool autoLoadChapterLevel = true;

	private bool wasFirstOpen;

	protected override void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		if (!this.wasInit)
		{
			this.Initialize();
		}

		// Resets the scroll position before any centring done by ShowMapStory.
		this.scrollView.ResetPosition();

		if (openOnStart)
		{
			ShowMapStory();
		}

		MonoBehaviourSingleton<SndManager>.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_MENU, 2f);
	}

	private void Initialize()
	{
		this.wasInit = true;
		this.gameManager = ASingleton<GameManager>.Instance;
		for (int i = 0; i < uiChapterElems.Count; i++)
		{
			if (chaptersSO.chapters.Count > i)
			{
				uiChapterElems[i].Initialize(chaptersSO.chapters[i]);
			}
			else
			{
				uiChapterElems[i].Initialize(null);
			}
		}
	}

	public bool IsOpen()
	{
		return this.panelContainer.activeSelf;
	}

	[ContextMenu("Show Map")]
	public void ShowMapStory()
	{
		bool saveOnComplete = false;

		if (!this.wasInit)
		{
			this.Initialize();
		}
		this.panelContainer.SetActive(true);

        // Needs at least one chapter; once the last chapter is complete the map only centres on
        // the current story's chapter, or the first, and skips all unlock work.
        bool lastStoryComplete = chaptersSO.chapters[chaptersSO.chapters.Count - 1].isComplete;

        if (lastStoryComplete)
        {
            GameStoryInfo curGameStoryInfo = ASingleton<GameManager>.Instance.currentGameStoryInfo;
            if (curGameStoryInfo != null && curGameStoryInfo.chapter != null)
            {
                UIChapterElem uiCurChapterElem = uiChapterElems[chaptersSO.GetChapterID(curGameStoryInfo.chapter)];
                CenterMapOnPoint(uiCurChapterElem.transform.position, true, 8f);
            }
            else
            {
                CenterMapOnPoint(uiChapterElems[0].transform.position, true, 8f);
            }
            return;
        }

		if (!this.wasFirstOpen)
		{
			UIChapterElem lastUnlockChapterElem = null;
			// If no element is unlocked the loop ends on element 0, still locked, so the check
			// below avoids centring; an empty uiChapterElems list would leave it null.
			for (int i = this.uiChapterElems.Count - 1; i >= 0; i--)
			{
				lastUnlockChapterElem = this.uiChapterElems[i];
				if (lastUnlockChapterElem.isLocked == false)
				{
					break;
				}
			}
			if (!lastUnlockChapterElem.isLocked)
			{
				this.CenterMapOnPoint(lastUnlockChapterElem.transform.position, true, 8f);
			}

			this.wasFirstOpen = true;
		}

		uiChapterToUnlock = null;

        // Unlocks the first gameplay of chapter 0 on the first show that finds it locked, and
        // marks a save.
        if (chaptersSO.chapters[0].storyElems[0].gameplays[0].isLocked)
        {
            chaptersSO.chapters[0].storyElems[0].gameplays[0].isLocked = false;

            uiChapterToUnlock = uiChapterElems[0];
            this.StartCoroutine("Do_UnlockChapterElem");
            saveOnComplete = true;
        }


		bool chapterWasCompleted = false;
		ChapterElem chEnew = null;
		for (int i = 0; i < chaptersSO.chapters.Count; i++)
		{
			chEnew = chaptersSO.chapters[i];
			if (!chEnew.isComplete)
			{
				// isComplete caches IsCompleted, so each chapter is handled once.
				if (chEnew.IsCompleted())
				{
                    chapterWasCompleted = true;
					chEnew.isComplete = true;
					CenterMapOnPoint(uiChapterElems[i].transform.position, true, 8f);
					if (!chEnew.IsLast())
					{
						uiChapterToUnlock = uiChapterElems[i + 1];
						chaptersSO.chapters[i + 1].storyElems[0].gameplays[0].isLocked = false;
						// Restarting keeps one coroutine running, aimed at the chapter after the
						// last newly completed one; if chapters 0 and 1 finish in one pass, only
						// chapter 2 is animated.
						this.StopCoroutine("Do_UnlockChapterElem");
						this.StartCoroutine("Do_UnlockChapterElem");
					}
				}
			}
		}
		if (chapterWasCompleted)
		{
			chapterWasCompleted = false;
			UIChapterElem lastUnlockChapterElem = null;
			for (int i = this.uiChapterElems.Count - 1; i >= 0; i--)
			{
				lastUnlockChapterElem = this.uiChapterElems[i];
				if (lastUnlockChapterElem.isLocked == false)
				{
					break;
				}
			}
		}

		if (saveOnComplete)
		{
			saveOnComplete = false;
			ASingleton<GameManager>.Instance.persistenceData.Save();
		}
	}

	[ContextMenu("Hide Map")]
	public void HideMap()
	{
        // Inside the standalone Map scene, closing returns to the Menu scene; elsewhere it just
        // hides the panel.
        if (Application.loadedLevelName.Equals("Map"))
        {
            ASingleton<GameManager>.Instance.LoadLevel("Menu", true, 0.25f);
        }
        else
        {
            this.panelContainer.SetActive(false);
        }
		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
	}

	IEnumerator Do_UnlockChapterElem()
	{
		if (uiChapterToUnlock == null)
			yield break;

		// A mask of 0 stops NGUI delivering events to any layer, blocking input during the unlock;
		// -1 at the end restores all layers.
		UICamera.eventHandler.eventReceiverMask = 0;

		// Timeline: 0.5 s, slow scroll at speed 1, 1 s, Unlock, 0.5 s, then another 3.5 s before
		// an automatic load, 5.5 s in all.
		yield return new WaitForSeconds(0.5f);
		CenterMapOnPoint(uiChapterToUnlock.transform.position, false, 1f);
		yield return new WaitForSeconds(1f);
		uiChapterToUnlock.Unlock();

		//set is locked
		chaptersSO.chapters[uiChapterElems.IndexOf(uiChapterToUnlock)].storyElems[0].gameplays[0].isLocked = false;

		yield return new WaitForSeconds(0.5f);

		if (autoLoadChapterLevel)
		{
			yield return new WaitForSeconds(3.5f);
			// Builds the current story info from the chapter's first story element and gameplay
			// and saves before loading its scene.
			ChapterElem nextChapterElem = chaptersSO.chapters[uiChapterElems.IndexOf(uiChapterToUnlock)];
			StoryElem nextStoryElem = nextChapterElem.storyElems[0];
			StoryGameplay nextGamePlay = nextStoryElem.gameplays[0];ASingleton<GameManager>.Instance.currentGameStoryInfo = new GameStoryInfo();
			ASingleton<GameManager>.Instance.currentGameStoryInfo.Fill(nextChapterElem, nextStoryElem, nextGamePlay);
			ASingleton<GameManager>.Instance.persistenceData.Save();
			ASingleton<GameManager>.Instance.LoadLevel(nextStoryElem.sceneName, true, -1f);
		}
		// With auto-load, this runs right after LoadLevel is requested.
		UICamera.eventHandler.eventReceiverMask = -1;
	}

	/// <summary>
	/// Same centring as UIMap: jump to the negated scroll-view position of the point, clamp to
	/// bounds, and for animated moves return to the start and spring to the clamped target.
	/// </summary>
	private void CenterMapOnPoint(Vector3 worldPos, bool instant = false, float speed = 8f)
	{
		this.scrollView.DisableSpring();
		Vector3 vector3 = this.scrollView.transform.InverseTransformPoint(worldPos) * -1f;
		Vector3 localPosition = this.scrollView.transform.localPosition;
		this.scrollView.MoveRelative(vector3 - localPosition);
		this.scrollView.RestrictWithinBounds(true);
		if (!instant)
		{
			Vector3 localPosition1 = this.scrollView.transform.localPosition;
			this.scrollView.MoveRelative(localPosition - localPosition1);
			SpringPanel.Begin(this.scrollView.gameObject, localPosition1, speed);
		}
	}
}

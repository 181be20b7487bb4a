/*
 * Map tile for one chapter. Initialize works out the lock state, shows the cover or the chapter
 * image, and sets the burn-fade shader to fully covered or fully cleared. It then writes the stars
 * label. Unlock plays the burn from covered to clear. A click opens the chapter's story list, or
 * plays a refusal sound while the tile is locked.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIChapterElem : MonoBehaviour
{
	public GameObject SP_Cover;
	public GameObject SP_Img;
	public int id;

	[NonSerialized] public ChapterElem chapterElem;

	public bool isLocked = true;
	private UIMapStory uiMapStory;
	public UILabel scoreLabel;
	bool wasInit;

	public void Initialize(ChapterElem chapterElem)
	{
		uiMapStory = ASimpleSingleton<UIMapStory>.Instance;
		wasInit = true;

		this.chapterElem = chapterElem;

		// Traced case by case: with no chapter data the tile is locked. The first chapter is never
		// locked. Any other chapter is locked only when neither it nor the previous chapter is
		// complete. For the first chapter the expression still reads storyElems[0].gameplays[0],
		// so that chapter needs at least one story with one gameplay.
		isLocked = (chapterElem == null) 
			|| (!(chapterElem.IsFirst() && chapterElem.storyElems[0].gameplays[0].isLocked) && 
			(!chapterElem.isComplete && 
			 !chapterElem.IsFirst() && 
			 !uiMapStory.chaptersSO.GetPreviousChapterElem(chapterElem).isComplete));

		if (isLocked)
		{
			SP_Cover.SetActive(true);
			SP_Img.SetActive(false);

			var fade = SP_Cover.GetComponent<NGUIBurnFadeControl>();

			if (fade)
			{
				fade.value = 0.0f;
				fade.UpdateShader();
			}
		}
		else
		{
			var fade = SP_Cover.GetComponent<NGUIBurnFadeControl>();

			if (fade)
			{
				fade.value = 1.0f;
				fade.UpdateShader();
			}

			SP_Cover.SetActive(false);
			SP_Img.SetActive(true);
		}

		if (chapterElem != null)
			scoreLabel.text = chapterElem.GetStarsAll() + "/" + chapterElem.GetStarsPossibleAllAvg();
	}

	void Start()
	{
	}

	public void Unlock()
	{
		SP_Img.SetActive(true);
		Debug.Log(name);
		// Only a locked tile animates. The cover is shown again so the burn starts from fully
		// covered.
		if (isLocked)
		{
			isLocked = false;
			SP_Cover.SetActive(true);
			StartCoroutine("Do_FadeBurn");
		}
	}

	void OnClick()
	{
		if (!wasInit)
		{
			return;
		}

		if (isLocked)
		{
			MonoBehaviourSingleton<SndManager>.Instance.PlayNonActiveBtn();
			return;
		}

		uiMapStory.uiRamkaStoryElems.OpenStoryElems(this);
		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
	}

	IEnumerator Do_FadeBurn()
	{
		var fadeBurn = SP_Cover.GetComponent<NGUIBurnFadeControl>();

		if (fadeBurn == null)
		{
			yield break;
		}
		
		MonoBehaviourSingleton<SndManager>.Instance.PlayNewChapterBurn();
		
		fadeBurn.value = 0.0f;
		fadeBurn.UpdateShader();

		// The value rises by a quarter per second, so the burn takes about four seconds. The last
		// step can pass 1.
		while(fadeBurn.value < 1.0f)
		{
			fadeBurn.value += Time.deltaTime * 0.25f;
			fadeBurn.UpdateShader();
			yield return null;
		}
	}
}

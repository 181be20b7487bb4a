/*
 * Window listing the story entries of one chapter. OpenStoryElems clears the grid, sets the
 * chapter title, adds a UIStoryElem tile per story with per-chapter sprite layouts, repositions
 * the grid and fades in. GetLayout maps chapter ids 0 to 7 to sprite lists set in the inspector.
 * Two test methods count calls in haxTest, which resets on each open. On the fifth call they
 * change chapter completion in the game manager's chapters data and reload the Map scene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprite pair for a story tile: active is used for the normal, hover and pressed states, inactive
/// for the disabled state.
/// </summary>
[System.Serializable]
public class uiStoryElemLayout
{
	public Sprite active;
	public Sprite inactive;
}

public class UIRamkaStoryElems : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public UIScrollView scrollView;

	public UILabel labelOvalValue;
	public UILabel labelOvalName;
	public UIStoryElem uiStoryElemPrefab;
	public UIGrid grid;

	public List<uiStoryElemLayout> uiStoryElemLayouts_0 = new List<uiStoryElemLayout>();
    public List<uiStoryElemLayout> uiStoryElemLayouts_1 = new List<uiStoryElemLayout>();
    public List<uiStoryElemLayout> uiStoryElemLayouts_2 = new List<uiStoryElemLayout>();
    public List<uiStoryElemLayout> uiStoryElemLayouts_3 = new List<uiStoryElemLayout>();
    public List<uiStoryElemLayout> uiStoryElemLayouts_4 = new List<uiStoryElemLayout>();
    public List<uiStoryElemLayout> uiStoryElemLayouts_5 = new List<uiStoryElemLayout>();
    public List<uiStoryElemLayout> uiStoryElemLayouts_6 = new List<uiStoryElemLayout>();
    public List<uiStoryElemLayout> uiStoryElemLayouts_7 = new List<uiStoryElemLayout>();

	public UIMapStory uiMapStory;
	private UIChapterElem uiChapterElem;
	bool wasInit;
	private int haxTest;

	void Initialize()
	{
		wasInit = true;

		if (uiMapStory == null)
		{
			uiMapStory = ASimpleSingleton<UIMapStory>.Instance;
		}

		tweenAlpha.ResetToBeginning();
		tweenAlpha.tweenFactor = 0.0f;
		tweenAlpha.PlayReverse();
		tweenAlpha.enabled = true;
	}

	[ContextMenu("Open Story Elems")]
	public void OpenStoryElems(UIChapterElem uiChapterElem)
	{
		if (!wasInit)
		{
			Initialize();
		}

		haxTest = 0;

		this.uiChapterElem = uiChapterElem;

		// Old tiles are destroyed immediately, so they are gone before the new tiles are added and
		// the grid is repositioned.
		List<Transform> elems = grid.GetChildList();
		for (int i = 0; i < elems.Count; i++)
		{
			if (elems[i] != null)
			{
				DestroyImmediate(elems[i].gameObject);
			}
		}

		// The chapter is looked up with the tile's id as a list index. If the id is at or past the
		// end of the list, the content is skipped and the window still opens empty.
		if (uiMapStory.chaptersSO.chapters.Count > uiChapterElem.id)
		{
			var chapter = uiMapStory.chaptersSO.chapters[uiChapterElem.id];

			// Chapter 0 shows its localized name centred with no number. Other chapters show the
			// localized word for "chapter" shifted left, with the id as the number.
			if (uiChapterElem.id == 0)
			{
				labelOvalName.text = Localization.Get(chapter.chapterName.ToLower());
				labelOvalName.cachedTransform.localPosition = new Vector3(0, 5, 0);
				labelOvalValue.text = string.Empty;
			}
			else
			{
				labelOvalName.text = Localization.Get("chapter");
				labelOvalName.cachedTransform.localPosition = new Vector3(-54, 5, 0);
				labelOvalValue.text = uiChapterElem.id.ToString();
			}

			var storyElems = chapter.storyElems;
			for (int i = 0; i < storyElems.Count; i++)
			{
				var layout = GetLayout(uiChapterElem.id);
				var uiStoryElem = NGUITools.AddChild(grid.gameObject, uiStoryElemPrefab.gameObject).GetComponent<UIStoryElem>();
				// If the layout list is shorter than the chapter's story count, the later tiles
				// get null and keep the prefab's sprites.
				uiStoryElemLayout l = layout.Count > i ? layout[i] : null;
				uiStoryElem.Initialize(chapter, storyElems[i], l);
				uiStoryElem.gameObject.SetActive(true);
			}

			grid.Reposition();
		}

		gameObject.SetActive(true);
		tweenAlpha.PlayForward();
		tweenAlpha.enabled = true;

		scrollView.ResetPosition();
	}

	public void HideWindow()
	{
		tweenAlpha.PlayReverse();
		tweenAlpha.enabled = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}

	public bool IsOpen()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Ids outside 0 to 7 get a new empty list, so every tile in such a chapter keeps the prefab's
	/// sprites.
	/// </summary>
	public List<uiStoryElemLayout> GetLayout (int i)
	{
		switch (i)
		{
			case 0: return uiStoryElemLayouts_0;
			case 1: return uiStoryElemLayouts_1;
			case 2: return uiStoryElemLayouts_2;
			case 3: return uiStoryElemLayouts_3;
			case 4: return uiStoryElemLayouts_4;
			case 5: return uiStoryElemLayouts_5;
			case 6: return uiStoryElemLayouts_6;
            case 7: return uiStoryElemLayouts_7;
		}

		return new List<uiStoryElemLayout>();
	}

	/// <summary>
	/// On the fifth call since the window last opened, this records the chapter id and calls
	/// CompleteChapter. It then sets that chapter's isComplete back to false before reloading the
	/// map.
	/// </summary>
	public void CompleteChapterHAX()
	{
		haxTest++;
		if (haxTest >= 5)
		{
			ASingleton<GameManager>.Instance.chaptersSO.completeChapterID_HAX = uiChapterElem.id;
			ASingleton<GameManager>.Instance.chaptersSO.CompleteChapter();
			ASingleton<GameManager>.Instance.chaptersSO.chapters[uiChapterElem.id].isComplete = false;
			Application.LoadLevel("Map");
		}
	}

	/// <summary>
	/// On the fifth call since the window last opened, this records the chapter id and calls
	/// UnCompleteChapter before reloading the map.
	/// </summary>
	public void UnCompleteChapterHAX()
	{
		haxTest++;
		if (haxTest >= 5)
		{
			ASingleton<GameManager>.Instance.chaptersSO.completeChapterID_HAX = uiChapterElem.id;
			ASingleton<GameManager>.Instance.chaptersSO.UnCompleteChapter();
			Application.LoadLevel("Map");
		}
	}
}

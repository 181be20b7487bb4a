/*
 * Info window for one story entry, opened from a story tile. It shows the tile's sprite, the
 * localized title and an average-stars row, rebuilds the grid of gameplay buttons, then fades in
 * with an alpha tween. HideWindow fades it out. The first open also resets the tween so it starts
 * from its beginning state.
 */
using UnityEngine;

public class UIRamkaStoryElemInfo : MonoBehaviour
{
	public TweenAlpha tweenAlpha;

	public UI2DSprite img;
	public UILabel labelTitle;

	public UIBtnStoryGameplay btnPrefab;
	public UIGrid grid;

	public GameObject stars;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	private UIMapStory uiMapStory;
	private UIStoryElem uiStoryElem;
	bool wasInit;

	void Initialize()
	{
		wasInit = true;

		if (uiMapStory == null)
		{
			uiMapStory = ASimpleSingleton<UIMapStory>.Instance;
		}

		// Resets the tween to factor 0 and plays it in reverse, so the window starts from the
		// tween's beginning state before the first PlayForward.
		tweenAlpha.ResetToBeginning();
		tweenAlpha.tweenFactor = 0.0f;
		tweenAlpha.PlayReverse();
		tweenAlpha.enabled = true;
	}

	[ContextMenu("Open Story Elems")]
	public void OpenInfo(UIStoryElem uiStoryElem)
	{
		if (!wasInit)
		{
			Initialize();
		}

		// The star row is hidden for a story with no gameplays. Otherwise it shows the truncated
		// average; for example, 5 stars over 2 gameplays shows 2.
		int starPosibleAll = uiStoryElem.storyElem.GetStarsAllPossible();
		if (starPosibleAll <= 0)
		{
			stars.SetActive(false);
		}
		else
		{
			stars.SetActive(true);
			SetStars(uiStoryElem.storyElem.GetStarsAvg());
		}

		this.uiStoryElem = uiStoryElem;
		img.sprite2D = uiStoryElem.GetComponent<UIButton>().normalSprite2D;

		Transform gridTrans = grid.transform;
		// DestroyImmediate removes each child at once, so childCount falls on every pass and the
		// loop ends with the grid empty.
		while (gridTrans.childCount != 0)
		{
			Transform child = gridTrans.GetChild(0);
			DestroyImmediate(child.gameObject);
		}

		var storyGameplays = uiStoryElem.storyElem.gameplays;

		var storyGameplaysCount = storyGameplays.Count;
		// Only one button is added even when there are several gameplays. The loop stops after the
		// first gameplay and passes id -1, so the button's label stays empty. A story with no
		// gameplays gets one button with a null gameplay, whose lock depends on the previous
		// story.
		if (storyGameplaysCount > 0)
		{
			for (int i = 0; i < storyGameplaysCount; i++)
			{
				var btn = NGUITools.AddChild(grid.gameObject, btnPrefab.gameObject)
					.GetComponent<UIBtnStoryGameplay>();
				btn.Initialize(uiStoryElem.chepterElem, uiStoryElem.storyElem, storyGameplays[i], -1, storyGameplaysCount);
				btn.gameObject.SetActive(true);

				break;
			}
		}
		else
		{
			var btn = NGUITools.AddChild(grid.gameObject, btnPrefab.gameObject)
				.GetComponent<UIBtnStoryGameplay>();

			btn.Initialize(uiStoryElem.chepterElem, uiStoryElem.storyElem, null, -1, storyGameplaysCount);
			btn.gameObject.SetActive(true);
		}

		labelTitle.text = Localization.Get(uiStoryElem.storyElem.ovalTextKey);

		gameObject.SetActive(true);
		tweenAlpha.PlayForward();
		tweenAlpha.enabled = true;

		grid.enabled = true;
		grid.Reposition();
	}

	public void HideWindow()
	{
		tweenAlpha.PlayReverse();
		tweenAlpha.enabled = true;
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
        MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}
	
	public bool IsOpen()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Shows one star per point up to three. Values above 3 show three stars, and zero or less
	/// shows none.
	/// </summary>
	void SetStars(int stars)
	{
		if (stars >= 3)
		{
			star1.SetActive(true);
			star2.SetActive(true);
			star3.SetActive(true);

		}
		else if (stars >= 2)
		{
			star1.SetActive(true);
			star2.SetActive(true);
			star3.SetActive(false);
		}
		else if (stars >= 1)
		{
			star1.SetActive(true);
			star2.SetActive(false);
			star3.SetActive(false);
		}
		else
		{
			star1.SetActive(false);
			star2.SetActive(false);
			star3.SetActive(false);
		}
	}
}

/*
 * Tile for one story entry in the chapter window. Initialize applies the layout sprites and
 * enables the button for the first story, or when the previous story is complete. It also shows
 * the average stars and a 1-based number. A click opens the info window for this tile.
 */
using UnityEngine;

public class UIStoryElem : MonoBehaviour
{
	public UI2DSprite uiSprite;
	[System.NonSerialized]
	public ChapterElem chepterElem;
	[System.NonSerialized]
	public StoryElem storyElem;
	bool wasInit;

	[System.NonSerialized]
	public uiStoryElemLayout layout;

	public GameObject stars;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	public UILabel numLabel; 

	public void Initialize(ChapterElem chepterElem, StoryElem storyElem, uiStoryElemLayout layout)
	{
		wasInit = true;

		this.chepterElem = chepterElem;
		this.storyElem = storyElem;

		UIButton button = GetComponent<UIButton>();
		this.layout = layout;
		if (layout != null)
		{
			button.normalSprite2D = button.hoverSprite2D = button.pressedSprite2D = layout.active;
			button.disabledSprite2D = layout.inactive;
		}

		var previousStoryElem = chepterElem.GetPreviousStoryElem(storyElem);
		// Short-circuit order matters: for the first story the previous entry is never read. For
		// any other story, previousStoryElem must be non-null. The button is then enabled if
		// either its saved flag is set or all its gameplays are complete.
		if (chepterElem.IsFirstStory(storyElem)  || previousStoryElem.isComplete || previousStoryElem.IsComplete())
		{
			button.isEnabled = true;
		}
		else
		{
			button.isEnabled = false;
		}

		int starPosibleAll = storyElem.GetStarsAllPossible();
		if (starPosibleAll <= 0)
		{
			stars.SetActive(false);
		}
		else
		{
			stars.SetActive(true);
			SetStars(storyElem.GetStarsAvg());
		}

		// The number is the story's position in the chapter plus one; for example, the third story
		// shows 3.
		numLabel.text = (chepterElem.storyElems.IndexOf(storyElem) + 1).ToString();
	}

	public void OnClickElem()
	{
		Debug.Log("Open Elem Info");
		if (!wasInit)
		{
			return;
		}

		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
		ASimpleSingleton<UIMapStory>.Instance.uiRamkaStoryElemInfo.OpenInfo(this);
	}

	void SetStars (int stars)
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

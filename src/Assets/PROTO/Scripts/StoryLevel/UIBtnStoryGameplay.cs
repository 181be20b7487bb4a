/*
 * Button for one gameplay in the story info window. Initialize decides from the story and gameplay
 * data whether the button is enabled and whether clicks go through. OnClick then stores the
 * chapter, story and gameplay on the game manager and loads the story's scene.
 */
using UnityEngine;

public class UIBtnStoryGameplay : MonoBehaviour
{
	public UI2DSprite uiSprite;
	public UIButton button;
	public UILabel labelValue;
	public GameObject complete;

	StoryGameplay storyGameplay;
	StoryElem storyElem;
	ChapterElem chapterElem;
	public bool isLocked;
	bool wasInit;

	public void Initialize(ChapterElem chapterElem, StoryElem storyElem, StoryGameplay storyGameplay, int id, int count)
	{
		wasInit = true;

		this.storyGameplay = storyGameplay;
		this.storyElem = storyElem;
		this.chapterElem = chapterElem;

		// With id -1 or a single gameplay the label is empty. Otherwise id 0 shows "I", and any id
		// of 1 or more shows "II".
		if (id >= 0 && count > 1)
		{
			if (id >= 1)
			{
				labelValue.text = "II";
			}
			else if (id >= 0)
			{
				labelValue.text = "I";
			}
		}
		else
		{
			labelValue.text = string.Empty;
		}

		if (storyGameplay != null)
		{
			// A completed story unlocks its gameplays whatever their own lock flag says.
			isLocked = storyGameplay.isLocked && !storyElem.isComplete;

			if (storyElem.isComplete || storyElem.IsComplete())
			{
				SetCompleteState();
			}
			else if (!storyGameplay.isLocked)
			{
				SetUnlockedUncompleteState();
			}
			else
			{
				SetLockedState();
			}
		}
		else
		{
			// With no gameplay, the story is playable when it is complete or when the previous
			// story in the chapter is complete. A null previous story keeps it locked.
			if (storyElem.isComplete)
			{
				SetCompleteState();
			}
			else
			{
				var previousStoryElem = chapterElem.GetPreviousStoryElem(storyElem);
				
				if (previousStoryElem != null && previousStoryElem.isComplete)
				{
					isLocked = false;
					SetUnlockedUncompleteState();
				}
				else
				{
					SetLockedState();
				}
			}
		}
	}

	void OnClick()
	{
		// Clicks are ignored before Initialize has set the story fields, and also while the button
		// is locked.
		if (!wasInit)
		{
			return;
		}

		if (isLocked)
		{
			return;
		}

		ASingleton<GameManager>.Instance.currentGameStoryInfo = new GameStoryInfo();
		ASingleton<GameManager>.Instance.currentGameStoryInfo.Fill(chapterElem, storyElem, storyGameplay);
		ASingleton<GameManager>.Instance.LoadLevel(storyElem.sceneName, true, -1.0f);
	}

	void SetUnlockedUncompleteState()
	{
		button.isEnabled = true;
		button.SetState(UIButtonColor.State.Normal, true);
		complete.SetActive(false);
	}

	void SetLockedState()
	{
		button.isEnabled = false;
		button.SetState(UIButtonColor.State.Disabled, true);
		complete.SetActive(false);
	}

	void SetCompleteState()
	{
		button.isEnabled = true;
		button.SetState(UIButtonColor.State.Normal, true);
		complete.SetActive(false);
	}
}

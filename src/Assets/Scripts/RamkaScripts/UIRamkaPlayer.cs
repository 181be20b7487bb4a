/*
 * Shows a player profile window that fills its labels from gameResources each time it opens and
 * fades in and out with a TweenAlpha. The isOpen flag tracks the visible state for other code.
 */
using UnityEngine;

public class UIRamkaPlayer : MonoBehaviour {
	public GameResources gameResources;

	public UILabel labelPlayerName;

	public UILabel labelPlayerLvlValue;
	public UILabel labelPPtoNextLvlValue;
	public UILabel labelBookWrittenValue;

	public UILabel labelShortStoryValue;
	public UILabel labelNovellaValue;
	public UILabel labelNovelValue;
	public UILabel labelSagaValue;

	public TweenAlpha tweenAlpha;

	public GameObject ramka;

	[System.NonSerialized]
	public bool isOpen;

	private void Start () {
		tweenAlpha.ResetToBeginning();
		tweenAlpha.tweenFactor = 0;
		// Starting from factor 0 and playing in reverse keeps the panel invisible until OpenWindow
		// fades it in.
		tweenAlpha.PlayReverse();
		tweenAlpha.enabled = true;
	}

	public void OpenWindow() {
		ramka.SetActive(true);
		isOpen = true;

		// The labels are refreshed on every open, so the shown level, the points to the next level
		// and the book counts match the current resources.
		int curLvl = gameResources.playerResources.level;
		labelPlayerName.text = gameResources.playerResources.playerName;
		labelPlayerLvlValue.text = curLvl.ToString();
		labelPPtoNextLvlValue.text = gameResources.GetExpToNextLvl(gameResources.playerResources.prestigePoints).ToString();
		// The books-written figure is the number of entries in booksInfos.
		labelBookWrittenValue.text = gameResources.booksInfos.Count.ToString();

		labelShortStoryValue.text = gameResources.GetBookValue(BookType.ShortStory, 999).ToString();
		labelNovellaValue.text = gameResources.GetBookValue(BookType.Novella, 999).ToString();
		labelNovelValue.text = gameResources.GetBookValue(BookType.Novel, 999).ToString();
		labelSagaValue.text = gameResources.GetBookValue(BookType.Saga, 999).ToString();

		tweenAlpha.PlayForward();
		tweenAlpha.enabled = true;
	}

	/// <summary>
	/// The frame stays active after closing, and only its alpha fades out.
	/// </summary>
	public void HideWindow() {
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();
		isOpen = false;
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}
}

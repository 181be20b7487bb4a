/*
 * A window where the stars filled in uiStars are spent on book stat sliders. Opening resets every
 * slider and sets starsToSpendValue to the filled count. Accept writes each slider's curValue as
 * the current book's stat, saves and hides the window. The sliders are found once, inactive
 * children included, and cached.
 */
using UnityEngine;

// Okno statystyk ksiazki z suwakami (SliderStats): gwiazdki z gameplayu rozdziela sie na statystyki
public class UIRamkaBookStats : MonoBehaviour {

	public GameObject ramka;
	public TweenAlpha tweenBG;
	public UIStars uiStars;
	public UILabel labelStarsToSpend;

	[System.NonSerialized]
	public int starsToSpendValue = 0;

	private SliderStats[] sliders;

	public void OpenWindow () {
		gameObject.SetActive (true);
		ramka.SetActive (true);
		tweenBG.enabled = true;
		tweenBG.PlayForward ();
		// Each opening starts over from the filled star count.
		OnClickReset ();
	}

	public void HideWindow () {
		ramka.SetActive (false);
		tweenBG.enabled = true;
		tweenBG.PlayReverse ();
	}

	public int GetStarsToSpendCount () {
		return uiStars.GetFilledCount ();
	}

	public void RefreshLabelValue () {
		labelStarsToSpend.text = starsToSpendValue.ToString ();
	}

	public void RefreshAllSliders () {
		foreach (SliderStats slider in GetSliders ()) {
			slider.RefreshState ();
		}
	}

	public void OnClickReset () {
		starsToSpendValue = GetStarsToSpendCount ();
		foreach (SliderStats slider in GetSliders ()) {
			slider.ResetStats ();
		}
		RefreshLabelValue ();
	}

	public void OnClickAccept () {
		GameResources gameRes = ASingleton<GameManager>.Instance.gameResources;
		foreach (SliderStats slider in GetSliders ()) {
			gameRes.SetBookStat (gameRes.currentBookInfo, slider.type, slider.curValue);
		}
		// Saved after every stat is set, so the stored data holds them all.
		ASingleton<GameManager>.Instance.persistenceData.Save ();
		HideWindow ();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn ();
	}

	SliderStats[] GetSliders () {
		if (sliders == null) {
			sliders = GetComponentsInChildren<SliderStats> (true);
		}
		return sliders;
	}
}

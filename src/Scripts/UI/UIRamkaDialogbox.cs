/*
 * Shows a character's line when a gameplay level ends and offers the next step. Initialize picks
 * the win or fail dialog of the current map element's story when that element's gameplay is this
 * level, and otherwise the level's own story dialog. It shows Replay after a fail and Continue
 * after a win. Each click handler acts only once after each Initialize: Replay reloads Gameplay,
 * Home opens the Menu scene (with openMap set) for a map-element level and otherwise the Map
 * scene, and Continue passes the level on to the win/fail frame.
 */
using UnityEngine;

// Dialog postaci konczacy poziom story (przegrana): powtorka albo powrot na mape
public class UIRamkaDialogbox : MonoBehaviour
{
	public GameObject ramka;
	public TweenAlpha tweenBG;

	public UILabel labelName;
	public UILabel labelText;

	public GameObject replayGo;
	public GameObject continueGo;

	private GameInfoBase currentGameInfo;
	private bool isGameWin;
	private bool wasClicked;

	public void Initialize(GameInfoBase gameInfo, bool isWin)
	{
		currentGameInfo = gameInfo;
		isGameWin = isWin;
		wasClicked = false;

		gameObject.SetActive(true);
		ramka.SetActive(true);
		tweenBG.enabled = true;
		tweenBG.PlayForward();

		replayGo.SetActive(!isWin);
		continueGo.SetActive(isWin);

		DialogInfo dialog = null;
		MapElemInfo mapInfo = ASingleton<GameManager>.Instance.mapManager.curMapInfo;
		if(mapInfo != null && mapInfo.gameplay == gameInfo && mapInfo.storyInfo != null)
		{
			dialog = isWin ? mapInfo.storyInfo.dialogOnWin : mapInfo.storyInfo.dialogOnFail;
		}
		GameInfoBase_Story storyGameInfo = gameInfo as GameInfoBase_Story;
		if(dialog == null && storyGameInfo != null)
		{
			dialog = isWin ? storyGameInfo.dialogOnWin : storyGameInfo.dialogOnFail;
		}

		if(dialog != null)
		{
			labelName.text = dialog.charName;
			string text = dialog.dialog;
			// With a text key, the localized text for the lowercased key replaces the inline text,
			// and the key is also played as voice. If the resulting text is empty, the label keeps
			// its previous text.
			if(!string.IsNullOrEmpty(dialog.textKey))
			{
				text = Localization.Get(dialog.textKey.ToLower());
				MonoBehaviourSingleton<VoiceManager>.Instance.PlayGameplayDialog(dialog.textKey, true);
			}
			if(!string.IsNullOrEmpty(text))
			{
				labelText.text = text;
			}
		}
	}

	public void OnClickReplay()
	{
		if(wasClicked) return;
		wasClicked = true;

		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		ASingleton<GameManager>.Instance.LoadLevel("Gameplay", true, -1f);
	}

	public void OnClickHome()
	{
		if(wasClicked) return;
		wasClicked = true;

		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		MapManager mapManager = ASingleton<GameManager>.Instance.mapManager;
		if(mapManager.curMapInfo != null && mapManager.curMapInfo.gameplay == currentGameInfo)
		{
			// poziom z mapy lokacji: mapa jest panelem w Menu
			ASingleton<GameManager>.Instance.openMap = true;
			ASingleton<GameManager>.Instance.LoadLevel("Menu", true, -1f);
		}
		else
		{
			ASingleton<GameManager>.Instance.LoadLevel("Map", true, -1f);
		}
	}

	// wygrana: po dialogu okno wyniku
	public void OnClickContinue()
	{
		if(wasClicked || !isGameWin) return;
		wasClicked = true;

		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
		ramka.SetActive(false);
		tweenBG.PlayReverse();
		ASimpleSingleton<GameLogic>.Instance.winFailRamka.Initialize(currentGameInfo, true);
	}
}

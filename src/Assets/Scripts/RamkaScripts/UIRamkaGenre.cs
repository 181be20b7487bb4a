/*
 * Drives a genre-picker window in which each genre toggle sets the genre for the next book.
 * LockToggles can grey out and disable genres that are not allowed, and it preselects one genre.
 * OnClickWrite copies the chosen genre and the current quest's book goal into the current book,
 * then loads a gameplay and saves. The toggles array is filled in Start, so LockToggles must not
 * run before Start.
 */
using UnityEngine;

public class UIRamkaGenre : MonoBehaviour {

	public TweenAlpha tweenAlpha;

	public GameObject ramka;

	public UILabel genreLabel;

	public UIToggle toggleHorror;
	public UIToggle toggleCrime;
	public UIToggle toggleRomance;
	public UIToggle toggleDrama;
	public UIToggle toggleAdventure;
	public UIToggle toggleSF;

	public UIButton btnWrite;
	public UIButton btnCancel;
	public UIButton btnBg;

	[HideInInspector]
	public UIToggle[] toggles;

	[System.NonSerialized]
	public GameInfoBase customGameplayToLoad;

	private bool wasClicked;

	private BookGenre genreType;

	[System.NonSerialized]
	public bool showConfirmOnWrite = true;

	void Start () {
		// This order sets priority. LockToggles preselects the first enabled toggle in this order.
		toggles = new UIToggle[] { toggleHorror, toggleCrime, toggleRomance, toggleDrama, toggleAdventure, toggleSF };
		tweenAlpha.ResetToBeginning();
		tweenAlpha.tweenFactor = 0;
		// Playing in reverse from factor 0 keeps the window transparent until OpenWindow fades it
		// in.
		tweenAlpha.PlayReverse();
		tweenAlpha.enabled = true;
	}

	[ContextMenu("OpenWindow")]
	public void OpenWindow() {
		wasClicked = false;
		ramka.SetActive(true);
		tweenAlpha.PlayForward();
		tweenAlpha.enabled = true;
	}

	public void HideWindow() {
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}

	public void OnToggleGenre(UIToggle toggle) {
		if(toggle == null) {
			return;
		}

		// Only a toggle turning on changes genreType. When a toggle turns off, the last selection
		// stays.
		if(toggle.value) {
			BookInfo currentBook = ASingleton<GameManager>.Instance.gameResources.currentBookInfo;
			if(toggle == toggleCrime) {
				genreType = BookGenre.Mystery;
			}
			else if(toggle == toggleRomance) {
				genreType = BookGenre.Romantic;
			}
			else if(toggle == toggleDrama) {
				genreType = BookGenre.Drama;
			}
			else if(toggle == toggleHorror) {
				genreType = BookGenre.Horror;
			}
			else if(toggle == toggleAdventure) {
				genreType = BookGenre.Adventure;
			}
			else if(toggle == toggleSF) {
				genreType = BookGenre.ScienceFiction;
			}
		}
		else {
			
		}
	}

	public void LockToggles(System.Collections.Generic.List<BookGenre> genresToUnlock) {
		// If the list is empty nothing is locked, and a random genre is preselected instead.
		if(genresToUnlock.Count <= 0) {
			if(toggles.Length > 0) {
				UIToggle togToSet = toggles[UnityEngine.Random.Range(0, toggles.Length)];
				togToSet.startsActive = true;
				togToSet.Set(true);
			}
			return;
		}
		for(int i = 0; i < toggles.Length; i++) {
			// Every toggle is dimmed and made unclickable first. The loop below then restores only
			// the listed genres, so a genre missing from the list stays locked.
			toggles[i].GetComponent<UI2DSprite>().color = new Color(0.35f, 0.35f, 0.35f, 1);
			toggles[i].GetComponent<Collider2D>().enabled = false;
		}
		for(int i = 0; i < genresToUnlock.Count; i++) {
			BookGenre genre = genresToUnlock[i];

			if(genre == BookGenre.Adventure) {
				toggleAdventure.GetComponent<UI2DSprite>().color = Color.white;
				toggleAdventure.GetComponent<Collider2D>().enabled = true;
			} else if(genre == BookGenre.Drama) {
				toggleDrama.GetComponent<UI2DSprite>().color = Color.white;
				toggleDrama.GetComponent<Collider2D>().enabled = true;
			} else if(genre == BookGenre.Horror) {
				toggleHorror.GetComponent<UI2DSprite>().color = Color.white;
				toggleHorror.GetComponent<Collider2D>().enabled = true;
			} else if(genre == BookGenre.Mystery) {
				toggleCrime.GetComponent<UI2DSprite>().color = Color.white;
				toggleCrime.GetComponent<Collider2D>().enabled = true;
			} else if(genre == BookGenre.Romantic) {
				toggleRomance.GetComponent<UI2DSprite>().color = Color.white;
				toggleRomance.GetComponent<Collider2D>().enabled = true;
			} else if(genre == BookGenre.ScienceFiction) {
				toggleSF.GetComponent<UI2DSprite>().color = Color.white;
				toggleSF.GetComponent<Collider2D>().enabled = true;
			}
		}
		// The first toggle still enabled in array order is selected. For example, with Drama and
		// Horror unlocked, Horror is chosen because it comes first in the array.
		for(int i = 0; i < toggles.Length; i++) {
			if(toggles[i].GetComponent<Collider2D>().enabled) {
				toggles[i].startsActive = true;
				toggles[i].Set(true);
				break;
			}
		}
	}

	public void OnClickWrite() {
		if(wasClicked) {
			return;
		}
		// The latch is not cleared on this path, so the Write button stays inert after one use.
		wasClicked = true;

		showConfirmOnWrite = false;

		if(showConfirmOnWrite) {
			UIRamkaConfirm ramkaConfirm = null;
			ramkaConfirm = GameManager.CreateConfirmBoxBig(Localization.Get("StartWriting" + genreType.ToString()) + "?",
			ramka,
			delegate
			{
				QuestInfo curQuest = ASingleton<GameManager>.Instance.questmanager.curQuest;
				BookInfo currentBook = ASingleton<GameManager>.Instance.gameResources.currentBookInfo;
				currentBook.genre = genreType;
				if(curQuest != null) {
					QuestTask_Book qBook = curQuest.GetFirstBookTaskNotCompletedGameplays();
					currentBook.type = qBook.goalBook;
				}

				SaveAndPlay();
			},
			delegate
			{
				AllowClick();
			},
			null, 
			100,
			-1, //fontSize
			"YesNo",
			0.1f);

			ramkaConfirm.SetRamka(-1, 400, -1, -1, true);
		} else {
			BookInfo currentBook = ASingleton<GameManager>.Instance.gameResources.currentBookInfo;
			QuestInfo curQuest = ASingleton<GameManager>.Instance.questmanager.curQuest;
			QuestTask_Book qBook = curQuest.GetFirstBookTaskNotCompletedGameplays();

			customGameplayToLoad = qBook.GetFirstNotComplete();

			currentBook.genre = genreType;
			currentBook.type = qBook.goalBook;
			// The volume count is the goal clamped to at least 0, at least 4 for a Saga, and at
			// least 1 for a Novel. For example, a Saga goal of 2 becomes 4 and a Novel goal of 0
			// becomes 1.
			currentBook.volumes = Mathf.Max(0, qBook.goalVolume);
			if(qBook.goalBook == BookType.Saga) {
				currentBook.volumes = Mathf.Max(4, qBook.goalVolume);
			} else if(qBook.goalBook == BookType.Novel) {
				currentBook.volumes = Mathf.Max(1, qBook.goalVolume);
			}

			SaveAndPlay();
		}
	}

	private void SaveAndPlay() {
		// A gameplay is loaded only when one was found, but the save always runs.
		if(customGameplayToLoad != null) {
			ASingleton<GameManager>.Instance.LoadGameplay(customGameplayToLoad, true);
		}

		ASingleton<GameManager>.Instance.persistenceData.Save();
	}

	public void OnClickCancel() {
		if(wasClicked) {
			return;
		}
		wasClicked = true;
		// The window only fades out and is not destroyed. The latch stays set until OpenWindow or
		// AllowClick clears it.
		HideWindow();
	}

	public void AllowClick() {
		wasClicked = false;
	}
}

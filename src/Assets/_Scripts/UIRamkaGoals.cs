/*
 * Builds the pre-level goals panel from a GameInfoBase. Initialize first hides every goal widget,
 * then turns on and fills the ones matching the level's tasks (moves, time, score, special items,
 * images, gems, puzzle pieces). It lays items out in two UIGrid rows and then positions the grids
 * and the moves/time field in world space. It also sets chapter or story text by game mode and
 * enables or greys out the skip-to-story button. The click handlers use wasPlayClicked and
 * wasHomeClicked to ignore repeat clicks, and Initialize resets both. HideRamka fades the
 * background and runs an optional callback when the tween ends, which OnClickPlay uses to start
 * the game.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIRamkaGoals : MonoBehaviour {

	public GameObject ramka;
	public TweenAlpha tweenBG;
	public OwalField owalField;
	public CollectLupyField collectLupyField;
	public CollectGemsField collectGemsField;
	public CollectImagesField collectImagesField;
	public TimeField timeField;
	public MovesField movesField;
	public ScoreField scoreField;
	public PlayWritingBtn playWritingBtn;
	public InkDrop inkDrop;
	/// <summary>
	/// Each entry is shown when a Task_CollectSpecial has the same type, so two entries sharing a
	/// type are both shown for one task.
	/// </summary>
	public List<SpecialField> specials = new List<SpecialField>();
	public UIGrid gridGems;
	/// <summary>
	/// row_1 takes items while it holds fewer than three children; later items go to row_2.
	/// </summary>
	public UIGrid row_1;
	public UIGrid row_2;
	public UILabel goalLabel;

	public GameObject btnSkipToStory;

	private GameInfoBase currentGameInfo;
	private MapElemInfo mapInfo;

	/// <summary>
	/// Set on the first Play click so later clicks, and Home, are ignored until Initialize runs
	/// again.
	/// </summary>
	private bool wasPlayClicked = false;
	private bool wasHomeClicked = false;

	[Serializable]
	public class OwalField {
		public GameObject go;
		public UILabel labelOvalStory;
		public UILabel labelChapter;
		public UILabel labelChapterValue;
	}
	[Serializable]
	public class GemField {
		public Gem.TYPE type;
		public GameObject go;
		public UILabel labelValue;
	}
	[Serializable]
	public class SpecialField {
		public Task_CollectSpecial.SpecialTaskType type;
		public GameObject go;
		public UILabel labelValue;
	}
	[Serializable]
	public class CollectGemsField {
		public GameObject go;	
		public UILabel labelCollect;
		public UILabel labelRemoveAshMud;
		public UILabel labelRemoveMud;
		public UILabel labelRemoveAsh;
		public UILabel labelLightBulbs;
		public UILabel labelSymbols;
		public UILabel labelKeys;
		public UIGrid grid;
		/// <summary>
		/// Defaults to an empty array so the gem loop does nothing when no fields are assigned.
		/// </summary>
		public GemField[] gemFields = new GemField[0];
	}
	[Serializable]
	public class CollectLupyField {
		public GameObject go;	
	}
	[Serializable]
	public class CollectImagesField {
		public GameObject go;	
		public UILabel labelValue;	
	}
	[Serializable]
	public class TimeField {
		public GameObject go;	
		public UILabel labelValue;	
		public GameObject clockField;	
	}
	[Serializable]
	public class MovesField {
		public GameObject go;
		public UILabel labelValue;
	}
	[Serializable]
	public class PlayWritingBtn {
		public UILabel labelPlay;
		public UILabel labelWriting;
	}

	[Serializable]
	public class InkDrop {
		public GameObject go;
		public UILabel labelValue;
	}

	[Serializable]
	public class ScoreField {
		public GameObject go;
		public UILabel lebelValue;
	}

	public void Initialize(GameInfoBase gameInfo){

		// Read before the gameInfo null check, so it is refreshed even when nothing else is
		// filled.
		mapInfo = GameManager.Instance.mapManager.curMapInfo;

		// Reset so a reused panel accepts Play and Home again.
		wasPlayClicked = wasHomeClicked = false;

		gameObject.SetActive (true);
		ramka.SetActive (true);
		if (inkDrop.go) {
			inkDrop.go.SetActive (false);
		}

		// Rewinds the background fade and leaves it stopped until HideRamka or OnClickPlay enables
		// it.
		tweenBG.ResetToBeginning ();
		tweenBG.enabled = false;

		currentGameInfo = gameInfo;

		// With no game info the frame stays open with its widgets in their previous state.
		if (gameInfo == null) {
			Debug.LogError ("gameInfo == null");
			return;
		}

		//Disable all
		collectGemsField.labelRemoveAshMud.cachedGameObject.SetActive( false );
		collectGemsField.labelCollect.cachedGameObject.SetActive( false );
		collectGemsField.labelRemoveAsh.cachedGameObject.SetActive( false );
		collectGemsField.labelRemoveMud.cachedGameObject.SetActive( false );
		collectGemsField.labelLightBulbs.cachedGameObject.SetActive( false );
		collectGemsField.labelSymbols.cachedGameObject.SetActive( false );
		collectGemsField.labelKeys.cachedGameObject.SetActive( false );

		collectImagesField.go.SetActive( false);
		owalField.labelChapter.gameObject.SetActive( false );
		owalField.labelChapterValue.gameObject.SetActive( false );
		owalField.labelOvalStory.gameObject.SetActive( false );
		movesField.go.SetActive( false );
		timeField.go.SetActive( false );
		timeField.clockField.SetActive (false);
		scoreField.go.SetActive( false );
		foreach( SpecialField specialField in specials ) {
			specialField.go.SetActive( false );
		}


		Task_MovesLeft taskMovesLeft = gameInfo.GetTask_MovesLeft ();
		Task_TimeLeft taskTimeLeft = gameInfo.GetTask_TimeLeft ();
		List<Task_CollectGems> taskGems = gameInfo.GetTask_CollectGems ();
		List<Task_Puzzle> taskPuzzles = gameInfo.GetTask_Puzzles ();
		List<Task_CollectSpecial> taskSpecials = gameInfo.GetTask_CollectSpecials ();
		Task_Score taskScore = gameInfo.GetTask_Score ();
		Task_UncoverImages taskImages = gameInfo.GetTask_UncoverImages ();
		bool hasAsh = false;
		bool hasMud = false;
		bool hasLightbulb = false;
		bool hasPuzzle = false;
		bool hasScore = false;
		if (taskMovesLeft != null) {
			movesField.go.SetActive (true);
			movesField.labelValue.text = taskMovesLeft.reqValue.ToString();
		}
		if (taskTimeLeft != null) {
			timeField.go.SetActive (true);
			timeField.labelValue.text = taskTimeLeft.reqValue.ToString();
		}

		// A score task with a required value of zero or less stays hidden, and hasScore stays
		// false.
		if (taskScore != null && taskScore.reqValue > 0) {
			scoreField.lebelValue.text = taskScore.reqValue.ToString();
			scoreField.go.SetActive (true);
			hasScore = true;
		}


		// For each special task, scans every SpecialField and shows each one whose type matches,
		// putting it in a row.
		if (taskSpecials != null) {
			Task_CollectSpecial taskSpecial = null;
			for (int i = 0; i < taskSpecials.Count; i++) {
				taskSpecial = taskSpecials [i];
				SpecialField specialField = null; 
				for( int j = 0; j<specials.Count; j++){
					specialField = specials [j];
					if (specialField.type == taskSpecial.type) {
						specialField.go.SetActive ( true );
						specialField.labelValue.text = taskSpecial.reqValue.ToString ();
						// Example: after three items are in row_1, the fourth and later items go
						// to row_2.
						if (row_1.GetChildList ().Count < 3) {
							row_1.AddChild (specialField.go.transform);
						} else {
							row_2.AddChild (specialField.go.transform);
						}
					}
				}
			}
		}

		if (taskImages != null) {
			collectImagesField.go.SetActive( true );
			collectImagesField.labelValue.text = taskImages.reqValue.ToString ();
			// Images always go to row_1, even when it already holds three items.
			row_1.AddChild (collectImagesField.go.transform);
		}

		// For each gem field, finds the first gem task of the same type; the ash, mud and
		// lightbulb flags later push gridGems lower.
		foreach (GemField gemField in collectGemsField.gemFields) {

			bool visible = false;

			Task_CollectGems taskType = null;
			if (taskGems != null) {
				for (int i = 0; i < taskGems.Count; i++) {
					taskType = taskGems [i];
					if (gemField.type == taskType.type) {
						if(gemField.type == Gem.TYPE.T_ASH) {
							hasAsh = true;
						}else if(gemField.type == Gem.TYPE.T_MUD) {
							hasMud = true;
						}else if (gemField.type == Gem.TYPE.T_LIGHTBULB) {
							hasLightbulb = true;
						}
						visible = true;
						break;
					}
				}
			}
			// When visible is true, the break leaves taskType on the matching task, so its
			// reqValue is the one shown.
			if (visible) {
				gemField.labelValue.text = taskType.reqValue.ToString ();
				gemField.go.SetActive (true);
				if (row_1.GetChildList ().Count < 3) {
					row_1.AddChild (gemField.go.transform);
				} else {
					row_2.AddChild (gemField.go.transform);
				}
			} else {
				// This also hides unmatched puzzle fields, which the puzzle loop below can turn
				// back on.
				gemField.go.SetActive (false);
			}


		}
		// checkSide values 0 to 3 select the fields named Gem_Puzzle_1 to Gem_Puzzle_4; any other
		// value shows nothing. hasPuzzle is set even when the list is empty.
		if (taskPuzzles != null) {

			hasPuzzle = true;
			for (int i = 0; i < taskPuzzles.Count; i++) {

				Task_Puzzle taskPuzzle = taskPuzzles [i];

				for (int c = 0; c < collectGemsField.gemFields.Length; c++) {
					GemField gemField = collectGemsField.gemFields [c];
					if (taskPuzzle.checkSide == 0 && gemField.go.name.Equals ("Gem_Puzzle_1")) {
						gemField.go.SetActive (true);
						gemField.labelValue.text = taskPuzzle.reqValue.ToString ();
						if (row_1.GetChildList ().Count < 3) {
							row_1.AddChild (gemField.go.transform);
						} else {
							row_2.AddChild (gemField.go.transform);
						}

					} else if (taskPuzzle.checkSide == 1 && gemField.go.name.Equals ("Gem_Puzzle_2")) {
						gemField.go.SetActive (true);
						gemField.labelValue.text = taskPuzzle.reqValue.ToString ();
						if (row_1.GetChildList ().Count < 3) {
							row_1.AddChild (gemField.go.transform);
						} else {
							row_2.AddChild (gemField.go.transform);
						}

					} else if (taskPuzzle.checkSide == 2 && gemField.go.name.Equals ("Gem_Puzzle_3")) {
						gemField.go.SetActive (true);
						gemField.labelValue.text = taskPuzzle.reqValue.ToString ();
						if (row_1.GetChildList ().Count < 3) {
							row_1.AddChild (gemField.go.transform);
						} else {
							row_2.AddChild (gemField.go.transform);
						}

					} else if (taskPuzzle.checkSide == 3 && gemField.go.name.Equals ("Gem_Puzzle_4")) {
						gemField.go.SetActive (true);
						gemField.labelValue.text = taskPuzzle.reqValue.ToString ();
						if (row_1.GetChildList ().Count < 3) {
							row_1.AddChild (gemField.go.transform);
						} else {
							row_2.AddChild (gemField.go.transform);
						}

					}
				}

			}
		}

		// Turned on for every level, whatever tasks it has.
		collectGemsField.labelCollect.cachedGameObject.SetActive( true );

		float offsetY = 0;

		Vector3 localPos = Vector3.zero;

		// A row with no children is hidden, so later layout checks use activeSelf to tell which
		// rows are in use.
		if (row_1.GetChildList ().Count > 0) {
			row_1.gameObject.SetActive (true);
			row_1.Reposition ();
		} else {
			row_1.gameObject.SetActive (false);
		}

		if (row_2.GetChildList().Count > 0) {
			row_2.gameObject.SetActive (true);
			row_2.Reposition ();
		} else {
			row_2.gameObject.SetActive (false);
		}

		// Places gridGems 0.2 below the score field, or 0.06 below labelCollect's first world
		// corner. It goes a further 0.02 lower when puzzle, ash, mud or lightbulb goals appear.
		// Example: score at y 0.5 with an ash goal gives 0.5 - 0.2 - 0.02 = 0.28.
		if (row_1.gameObject.activeSelf || row_2.gameObject.activeSelf) {
			//set position for gridGems
			gridGems.gameObject.SetActive (true);
			gridGems.Reposition ();
			localPos = gridGems.transform.position;

			if (hasPuzzle || hasAsh || hasMud || hasLightbulb) {
				offsetY = -0.02f;
			}
			if (hasScore) {
				localPos.y = scoreField.go.transform.position.y-0.2f;
			}else {
				localPos.y = collectGemsField.labelCollect.worldCorners [0].y - 0.06f;
			}
			localPos.y += offsetY;

			gridGems.transform.position = localPos;
		}

		Transform trans = null;

		offsetY = 0;

		// Time is checked after moves, so when both are active the time field is the one moved.
		if (movesField.go.activeSelf) {
			trans = movesField.go.transform;
			offsetY = 0.07f;
			localPos = trans.position;
		}
		if (timeField.go.activeSelf) {
			trans = timeField.go.transform;
			offsetY = 0.07f;
			localPos = trans.position;
		}

		// Puts the moves/time field midway between the lowest active row (or the score field) and
		// the play label, raised by 0.07. Example: row_2 at -0.3 and the label at -0.7 give -0.5 +
		// 0.07 = -0.43.
		if (row_2.gameObject.activeSelf) {
			localPos.y = (row_2.transform.position.y + playWritingBtn.labelPlay.transform.position.y) / 2 + offsetY;
		} else if (row_1.gameObject.activeSelf) {
			localPos.y = (row_1.transform.position.y + playWritingBtn.labelPlay.transform.position.y) / 2 + offsetY;
		} else if (hasScore) {
			localPos.y = (scoreField.go.transform.position.y + playWritingBtn.labelPlay.transform.position.y) / 2 + offsetY;
		}

		trans.position = localPos;


		// Without a score and with only row_1, row_1 moves 40% of the way from the goal label
		// toward the moves/time field. Example: label at 0.6 and moves at 0.1 give 0.6 + 0.4 ×
		// (0.1 - 0.6) = 0.4.
		if (!scoreField.go.activeSelf) { // no score
			Vector3 goalLabelPos = goalLabel.transform.position;
			Vector3 timeOrMovesPos = movesField.go.activeSelf ? movesField.go.transform.position : timeField.go.transform.position;

			if (row_1.gameObject.activeSelf && !row_2.gameObject.activeSelf ) {
				Vector3 rowPos = row_1.transform.position;
				rowPos.y = Mathf.Lerp (goalLabelPos.y, timeOrMovesPos.y, 0.4f);
				row_1.transform.position = rowPos;
			}
		}

		// All mode-specific labels start hidden, and the mode branch below turns on the right
		// ones.
		collectLupyField.go.SetActive (false);
		playWritingBtn.labelWriting.gameObject.SetActive (false);
		playWritingBtn.labelPlay.gameObject.SetActive (false);

		if (gameInfo.mode == GameMode.Endless) {
			owalField.labelChapter.gameObject.SetActive( true );
			owalField.labelChapterValue.gameObject.SetActive( true );
			// Shows the gameplay count plus one, so a book with no gameplays played shows 1.
			owalField.labelChapterValue.text = (GameManager.Instance.gameResources.currentBookInfo.gameplayCount + 1).ToString();
			playWritingBtn.labelWriting.gameObject.SetActive (true);
		} else if (gameInfo.mode == GameMode.Story) {
			playWritingBtn.labelPlay.gameObject.SetActive (true);
			if (mapInfo != null) {
				string txt = Localization.Get (mapInfo.storyInfo.OvalTextID);
				if (!string.IsNullOrEmpty (txt)) {
					owalField.labelOvalStory.gameObject.SetActive (true);
					owalField.labelOvalStory.text = txt;
				}
			}
			// The current story gameplay's oval text is applied after the map's text, so when it
			// is non-empty it replaces it.
			GameStoryInfo currentGameStoryInfo = GameManager.Instance.currentGameStoryInfo;
			if (currentGameStoryInfo != null && currentGameStoryInfo.storyElem != null && currentGameStoryInfo.storyElem.gameplays.Count > 0) {
				string txt = Localization.Get (currentGameStoryInfo.storyElem.gameplays [0].ovalTextKey);
				if (!string.IsNullOrEmpty (txt)) {
					owalField.labelOvalStory.gameObject.SetActive (true);
					owalField.labelOvalStory.text = txt;
				}
			}
		}

		// Only Lupy changes anything: it shows the images field even without an image task.
		switch( gameInfo.gameplayType ) {
		default:
		case GamePlayType.Zegarki:
			break;
		case GamePlayType.Lupy:
			collectImagesField.go.SetActive( true );
			collectGemsField.labelCollect.cachedGameObject.SetActive( true );
			break;
		case GamePlayType.Standard:
			break;
		}
		GameStoryInfo currentGameStoryInfoExt = GameManager.Instance.currentGameStoryInfo;

		// Skipping is allowed only when the current story gameplay is complete and a further story
		// element or chapter exists.
		bool isSkipToStory = false;
		if (currentGameStoryInfoExt != null && currentGameStoryInfoExt.storyGameplay != null) {
			if (currentGameStoryInfoExt.chapter.IsLast () && currentGameStoryInfoExt.chapter.GetNextStoryElem (currentGameStoryInfoExt.storyElem) == null) {
				isSkipToStory = false;
			} else if (currentGameStoryInfoExt.storyGameplay.isComplete) {
				isSkipToStory = true;
			}
		}
		// The button is always shown; when skipping isn't allowed it is greyed out through
		// Helpers.DisableButton.
		btnSkipToStory.SetActive (true);
		if (!isSkipToStory) {
			Helpers.DisableButton (btnSkipToStory, true, true);
		}
	}

	void Start(){

	}

	/// <summary>
	/// StartGame runs only after the background fade finishes, through HideRamka's one-shot
	/// callback.
	/// </summary>
	public void OnClickPlay() {
		if (wasPlayClicked)
			return;
		wasPlayClicked = true;
		tweenBG.enabled = true;
		HideRamka(delegate() {
			ASimpleSingleton<GameLogic>.Instance.StartGame();
		});
		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}

	/// <summary>
	/// Home is ignored once Play was clicked. The confirm box's first delegate loads the Map scene,
	/// and its last clears wasHomeClicked so Home works again.
	/// </summary>
	public void OnClickHome() {
		if (wasHomeClicked ||  wasPlayClicked)
			return;
		
		wasHomeClicked = true;

		string question = Localization.Get ("EXIT_QUESTION");
		UIRamkaConfirm ramkaConfirm = GameManager.CreateConfirmBoxBig (question,
			gameObject,
			delegate() {
				GameManager.Instance.LoadLevel ("Map");
			}, null, 
			delegate() {
				wasHomeClicked = false;
			});
		ramkaConfirm.SetRamka(-1, 400, -1, -1, true);

		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}

	/// <summary>
	/// Moves the current story info to the next story element, or to the first element of the next
	/// chapter. Nothing happens when there is no story gameplay, no later element in the last
	/// chapter, or the next element's first gameplay is locked.
	/// </summary>
	public void OnClickSkipToStory() {
		GameStoryInfo  gsi = GameManager.Instance.currentGameStoryInfo;
		ChaptersSO chapters = GameManager.Instance.chaptersSO;

		if (gsi == null || gsi.storyGameplay == null) {
			return;
		}

		StoryElem nextStoryElem = gsi.chapter.GetNextStoryElem (gsi.storyElem);
		if (nextStoryElem == null && gsi.chapter.IsLast ()) {
			return;
		}

		ChapterElem nextChapter = gsi.chapter;
		if (nextStoryElem == null) {
			nextChapter = chapters.GetNextChapterElem (gsi.chapter);
			// Takes element zero, so the next chapter must contain at least one story element.
			nextStoryElem = nextChapter.storyElems [0];
		}

		if (nextStoryElem.gameplays.Count > 0 && nextStoryElem.gameplays [0].isLocked) {
			return;
		}
			
		// The shared story info is changed before the scene load so the loaded scene reads the new
		// element and gameplay.
		gsi.storyElem = nextStoryElem;
		gsi.chapter = nextChapter;
		if( nextStoryElem.gameplays.Count > 0 ) {
			gsi.storyGameplay = nextStoryElem.gameplays [0];
		}else {
			gsi.storyGameplay = null;
		}
		if( gsi.storyGameplay != null ) {
			GameManager.Instance.currentGameplay = gsi.storyGameplay.gameplay;
		}else {
			GameManager.Instance.currentGameplay = null;
		}
		GameManager.Instance.LoadLevel( gsi.storyElem.sceneName );

		MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
	}

	/// <summary>
	/// Clearing onFinished drops handlers from earlier calls, so only this call's callback runs,
	/// and oneShot removes it after it fires once.
	/// </summary>
	public void HideRamka( EventDelegate.Callback onFadeFinish = null) {
		ramka.SetActive (false);
		tweenBG.onFinished.Clear ();
		tweenBG.enabled = true;
		if (onFadeFinish != null) {
			EventDelegate evenDelely = new EventDelegate (onFadeFinish);
			evenDelely.oneShot = true;
			tweenBG.AddOnFinished (evenDelely);
		}
		tweenBG.PlayForward();
		MonoBehaviourSingleton<SndManager>.Instance.PlayPaperTab();
	}
}

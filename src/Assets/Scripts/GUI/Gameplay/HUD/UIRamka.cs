/*
 * Shows the level's goal counters and keeps the goal tasks up to date. Initialize must run first:
 * it stores the GameInfoBase and shows only the fields whose task exists. Later, the Update* and
 * Move calls raise a task's curValue, reset its state through RefreshState and rewrite the
 * matching label. Labels show what is left, reqValue − curValue floored at zero, except the time
 * label, which shows the whole seconds left rounded up. Gem and special fields are matched to
 * tasks by type, and puzzle fields by GameObject name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// Ramka w czasie gry: cele poziomu i ich odliczanie (zadania Task_* z GameInfoBase)
public class UIRamka : MonoBehaviour {

	[Serializable]
	public class CollectImagesField {
		public GameObject go;
		public UILabel labelValue;
		public TweenScale tweenScale;
	}
	[Serializable]
	public class ScoreField {
		public GameObject go;
		public UILabel labelValue;
	}
	[Serializable]
	public class MovesField {
		public GameObject go;
		public UILabel labelValue;

		[NonSerialized] public bool isActive;
		[NonSerialized] public int value;

		public void SetValue(int newValue) {
			value = newValue;
			labelValue.text = value.ToString();
		}
	}
	[Serializable]
	public class TimeField {
		public GameObject go;
		public UILabel labelValue;

		[NonSerialized] public bool isActive;
		[NonSerialized] public float value;
		[NonSerialized] public Task_TimeLeft task;

		/// <summary>
		/// Rounds up, so 2.1 s left shows 3 and only a time of exactly 0 shows 0.
		/// </summary>
		public int seconds {
			get { return Mathf.CeilToInt(value); }
		}

		// ustawia pozostaly czas; zadanie liczy zuzyte sekundy
		public void SetTime(float time, bool updateLabel) {
			value = Mathf.Max(0f, time);
			// task must already be set by Initialize. Example: reqValue 60 and 12.4 s left give
			// seconds 13 and curValue 47; the time is clamped to 0 first, so curValue never goes
			// above reqValue.
			task.curValue = task.reqValue - seconds;
			if (updateLabel) {
				labelValue.text = seconds.ToString();
			}
		}

		/// <summary>
		/// Counts down by deltaTime and always rewrites the label.
		/// </summary>
		public void UpdateTime(float deltaTime) {
			SetTime(value - deltaTime, true);
		}

		public bool IsCompleted() {
			return value <= 0f;
		}

		public Task_TimeLeft GetTask() {
			return task;
		}
	}

	public MovesField movesField = new MovesField();
	public TimeField timeField = new TimeField();
	public ScoreField scoreField = new ScoreField();
	public CollectImagesField collectImagesField = new CollectImagesField();
	public UIRamkaGoals.GemField[] gemFields = new UIRamkaGoals.GemField[0];
	public List<UIRamkaGoals.SpecialField> specials = new List<UIRamkaGoals.SpecialField>();
	public UIGrid grid;

	private GameInfoBase currentGameInfo;

	public void Initialize(GameInfoBase gameInfo) {
		currentGameInfo = gameInfo;
		gameObject.SetActive(true);

		Task_MovesLeft taskMoves = gameInfo.GetTask_MovesLeft();
		movesField.isActive = taskMoves != null;
		movesField.go.SetActive(movesField.isActive);
		if (movesField.isActive) {
			UpdateMoveValueFromTask();
		}

		Task_TimeLeft taskTime = gameInfo.GetTask_TimeLeft();
		timeField.isActive = taskTime != null;
		timeField.go.SetActive(timeField.isActive);
		// Assigned before SetTime, which writes curValue through it; a level without a time task
		// leaves it null.
		timeField.task = taskTime;
		if (timeField.isActive) {
			timeField.SetTime(taskTime.reqValue - taskTime.curValue, true);
		}

		Task_Score taskScore = gameInfo.GetTask_Score();
		// The field is hidden when the required score is 0, yet UpdateScoreField still writes the
		// task's curValue.
		scoreField.go.SetActive(taskScore != null && taskScore.reqValue > 0);
		UpdateScoreField(taskScore != null ? taskScore.curValue : 0);

		Task_UncoverImages taskImages = gameInfo.GetTask_UncoverImages();
		collectImagesField.go.SetActive(taskImages != null);
		if (taskImages != null) {
			collectImagesField.labelValue.text = Left(taskImages.curValue, taskImages.reqValue);
		}

		List<Task_CollectGems> taskGems = gameInfo.GetTask_CollectGems();
		List<Task_Puzzle> taskPuzzles = gameInfo.GetTask_Puzzles();
		Task_ClearDarkFields taskDark = gameInfo.GetTask_ClearDarkFields();
		// Every gem field starts hidden and is shown only when a matching task is found.
		foreach (UIRamkaGoals.GemField gemField in gemFields) {
			gemField.go.SetActive(false);
			// Puzzle fields go by name: a task with checkSide 0 shows the field named
			// Gem_Puzzle_1, and checkSide 1 shows Gem_Puzzle_2.
			if (gemField.type == Gem.TYPE.T_PUZZLE) {
				if (taskPuzzles != null) {
					foreach (Task_Puzzle taskPuzzle in taskPuzzles) {
						if (gemField.go.name.Equals("Gem_Puzzle_" + (taskPuzzle.checkSide + 1))) {
							gemField.go.SetActive(true);
							gemField.labelValue.text = Left(taskPuzzle.curValue, taskPuzzle.reqValue);
						}
					}
				}
			} else if (gemField.type == Gem.TYPE.T_DARK && taskDark != null) {
				gemField.go.SetActive(true);
				gemField.labelValue.text = Left(taskDark.curValue, taskDark.reqValue);
			} else if (taskGems != null) {
				// Only the first task of this gem type is used.
				Task_CollectGems taskGem = taskGems.Find(t => t.type == gemField.type);
				if (taskGem != null) {
					gemField.go.SetActive(true);
					gemField.labelValue.text = Left(taskGem.curValue, taskGem.reqValue);
				}
			}
		}

		List<Task_CollectSpecial> taskSpecials = gameInfo.GetTask_CollectSpecials();
		foreach (UIRamkaGoals.SpecialField specialField in specials) {
			Task_CollectSpecial taskSpecial = taskSpecials != null ? taskSpecials.Find(t => t.type == specialField.type) : null;
			// A special task of type None keeps its field hidden, though its label is still
			// written.
			specialField.go.SetActive(taskSpecial != null && taskSpecial.type != Task_CollectSpecial.SpecialTaskType.None);
			if (taskSpecial != null) {
				specialField.labelValue.text = Left(taskSpecial.curValue, taskSpecial.reqValue);
			}
		}

		// Repositioned after the visibility changes so the grid lays out the fields as they are
		// now shown.
		grid.Reposition();
	}

	// ile jeszcze zostalo do zebrania
	private static string Left(int curValue, int reqValue) {
		// Example: reqValue 20 and curValue 23 show 0, never a negative count.
		return Mathf.Max(0, reqValue - curValue).ToString();
	}

	/// <summary>
	/// The state is recomputed from IsCompleted on every call, so a task can go back to InProgress
	/// if it stops being completed.
	/// </summary>
	private static void RefreshState(ATask task) {
		task.state = task.IsCompleted() ? TaskStates.Completed : TaskStates.InProgress;
	}

	/// <summary>
	/// Does nothing when the level has no task for this gem type; otherwise it counts one collected
	/// gem of that type.
	/// </summary>
	public void UpdateGemField(Gem.TYPE type) {
		List<Task_CollectGems> taskGems = currentGameInfo.GetTask_CollectGems();
		Task_CollectGems taskGem = taskGems != null ? taskGems.Find(t => t.type == type) : null;
		if (taskGem == null) {
			return;
		}
		taskGem.curValue++;
		RefreshState(taskGem);
		SetGemLabels(type, taskGem.curValue, taskGem.reqValue);
	}

	/// <summary>
	/// Each call counts one cleared dark field and relabels the fields of type T_DARK.
	/// </summary>
	public void UpdateDarkField() {
		Task_ClearDarkFields taskDark = currentGameInfo.GetTask_ClearDarkFields();
		if (taskDark == null) {
			return;
		}
		taskDark.curValue++;
		RefreshState(taskDark);
		SetGemLabels(Gem.TYPE.T_DARK, taskDark.curValue, taskDark.reqValue);
	}

	// napisy pol celow danego typu
	private void SetGemLabels(Gem.TYPE type, int curValue, int reqValue) {
		foreach (UIRamkaGoals.GemField gemField in gemFields) {
			if (gemField.type == type) {
				gemField.labelValue.text = Left(curValue, reqValue);
			}
		}
	}

	public void UpdateImageField() {
		Task_UncoverImages taskImages = currentGameInfo.GetTask_UncoverImages();
		if (taskImages == null) {
			return;
		}
		taskImages.curValue++;
		RefreshState(taskImages);
		collectImagesField.labelValue.text = Left(taskImages.curValue, taskImages.reqValue);
	}

	/// <summary>
	/// Rewinds first so the scale animation starts over on every call, even mid-play.
	/// </summary>
	public void ImageFiledPlayTweenScale() {
		collectImagesField.tweenScale.ResetToBeginning();
		collectImagesField.tweenScale.enabled = true;
		collectImagesField.tweenScale.PlayForward();
	}

	// puzzle ulozone = puzzle na planszy odwrocone na strone z zadania
	public void UpdatePuzzleField(List<Gem> puzzlesInUse) {
		List<Task_Puzzle> taskPuzzles = currentGameInfo.GetTask_Puzzles();
		if (taskPuzzles == null) {
			return;
		}
		foreach (Task_Puzzle taskPuzzle in taskPuzzles) {
			// Counted afresh from the board each time rather than incremented, so a puzzle that
			// leaves the goal side lowers the count again.
			taskPuzzle.curValue = puzzlesInUse.FindAll(g => g.GetPuzzleSide() == taskPuzzle.checkSide).Count;
			RefreshState(taskPuzzle);
			foreach (UIRamkaGoals.GemField gemField in gemFields) {
				if (gemField.type == Gem.TYPE.T_PUZZLE && gemField.go.name.Equals("Gem_Puzzle_" + (taskPuzzle.checkSide + 1))) {
					gemField.labelValue.text = Left(taskPuzzle.curValue, taskPuzzle.reqValue);
				}
			}
		}
	}

	public void UpdateSpecialFields() {
		List<Task_CollectSpecial> taskSpecials = currentGameInfo.GetTask_CollectSpecials();
		if (taskSpecials == null) {
			return;
		}
		// Special goals copy GameLogic's running destroy counters; task types outside the switch
		// keep their curValue.
		GameLogic gameLogic = ASimpleSingleton<GameLogic>.Instance;
		foreach (Task_CollectSpecial taskSpecial in taskSpecials) {
			switch (taskSpecial.type) {
			case Task_CollectSpecial.SpecialTaskType.Horizontal_Pow:
				taskSpecial.curValue = gameLogic.Horizontal_DestroyedCount;
				break;
			case Task_CollectSpecial.SpecialTaskType.Vertical_Pow:
				taskSpecial.curValue = gameLogic.Vertical_DestroyedCount;
				break;
			case Task_CollectSpecial.SpecialTaskType.Cross_Pow:
				taskSpecial.curValue = gameLogic.Cross_DestroyedCount;
				break;
			case Task_CollectSpecial.SpecialTaskType.Cross_Blow_1_Pow:
				taskSpecial.curValue = gameLogic.Cross_Blow_1_DestroyedCount;
				break;
			case Task_CollectSpecial.SpecialTaskType.Cross_Blow_2_Pow:
				taskSpecial.curValue = gameLogic.Cross_Blow_2_DestroyedCount;
				break;
			case Task_CollectSpecial.SpecialTaskType.Cross_Blow_3_Pow:
				taskSpecial.curValue = gameLogic.Cross_Blow_3_DestroyedCount;
				break;
			}
			RefreshState(taskSpecial);
			foreach (UIRamkaGoals.SpecialField specialField in specials) {
				if (specialField.type == taskSpecial.type) {
					specialField.labelValue.text = Left(taskSpecial.curValue, taskSpecial.reqValue);
				}
			}
		}
	}

	public void UpdateScoreField(int score) {
		// GameLogic.Start zeruje wynik jeszcze przed Initialize
		if (currentGameInfo == null) {
			return;
		}
		Task_Score taskScore = currentGameInfo.GetTask_Score();
		if (taskScore == null) {
			return;
		}
		taskScore.curValue = score;
		RefreshState(taskScore);
		scoreField.labelValue.text = Left(taskScore.curValue, taskScore.reqValue);
	}

	/// <summary>
	/// Requires a moves task; Initialize calls it only when one exists.
	/// </summary>
	public void UpdateMoveValueFromTask() {
		Task_MovesLeft taskMoves = currentGameInfo.GetTask_MovesLeft();
		movesField.SetValue(taskMoves.reqValue - taskMoves.curValue);
	}

	// jeden ruch gracza
	public void Move(bool updateLabel) {
		Task_MovesLeft taskMoves = currentGameInfo.GetTask_MovesLeft();
		taskMoves.curValue++;
		RefreshState(taskMoves);
		// Floored at 0, so moves past the limit still show 0.
		movesField.value = Mathf.Max(0, taskMoves.reqValue - taskMoves.curValue);
		if (updateLabel) {
			movesField.labelValue.text = movesField.value.ToString();
		}
	}
}

/*
 * Scripts a one-state tutorial that first rigs the board with fixed gem colours and spawn rules,
 * then forces two guided selections: a 16-cell path and then a 3-cell line. State_1_Enter places
 * the gems and limits spawning to green. State_1_Update shows a text box and mask for each step
 * and sets customCheckInputEnded so selection ends at the required length. It then hands the path
 * to Do_SelectionFeatherCombo, which gates each gem's collider and plays a feather hint until the
 * board starts blowing. Afterwards it restores colliders, input and the pause button and records
 * the chapter as completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialChapter_2 : TutorialChapterBase
{
	private TutorialState State_1;

	private bool wasConfirmBoxOpen;

	/// <summary>
	/// Indices 0 and 2 are read, so the array needs at least three textures; the default empty
	/// array would throw.
	/// </summary>
	public Texture2D[] textureMasks = new Texture2D[0];

	protected override void Initialize()
	{
		base.Initialize();
		State_1 = new TutorialState(0, "State_1", "StartEndless", State_1_IsValid, State_1_Enter, State_1_Update, State_1_Exit);
		AddState(State_1);
	}

	private bool State_1_IsValid()
	{
		return true;
	}

	private IEnumerator State_1_Enter()
	{
		gameLogic.uiRamkaGoals.Initialize(currentGamePlay);
		hudGameplay.inGameRamka.Initialize(currentGamePlay);
		wasConfirmBoxOpen = false;
		inputController.enabled = false;
		powerupLogic.SetInactiveOthers();
		gameLogic.allowHint = false;
		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
		// Forces the gem at (2,3) to red; AddGemOnBoard's return replaces the reference so cell
		// points at the new gem.
		Gem cell = gameLogic.getCell(2, 3);
		if (cell.Type != Gem.TYPE.T_RED)
		{
			cell = gameLogic.AddGemOnBoard(2, 3, Gem.TYPE.T_RED);
		}
		Gem fixCell = gameLogic.getCell(4, 2);
		if (fixCell.Type != Gem.TYPE.T_RED)
		{
			fixCell = gameLogic.AddGemOnBoard(4, 2, Gem.TYPE.T_RED);
		}
		// (2,5) is forced green, the only colour left spawning below, which matches the green path
		// the player is about to draw.
		fixCell = gameLogic.getCell(2, 5);
		if (fixCell.Type != Gem.TYPE.T_GREEN)
		{
			fixCell = gameLogic.AddGemOnBoard(2, 5, Gem.TYPE.T_GREEN);
		}
		// One frame passes after the board edits before the spawn rules change.
		yield return null;
		// After this only green gems spawn; red and blue are switched off.
		currentGamePlay.SetSpawnLogic(Gem.TYPE.T_GREEN);
		currentGamePlay.SetSpawnLogic(Gem.TYPE.T_RED, isActive: false);
		currentGamePlay.SetSpawnLogic(Gem.TYPE.T_BLUE, isActive: false);
		yield return null;
	}

	private IEnumerator State_1_Update()
	{
		while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
		{
			yield return null;
		}
		UIRamkaConfirm confirmBox = null;
		Gem cell = null;
		List<Gem> goodGems = new List<Gem>();
		List<Gem> wrongGems = new List<Gem>();
		bool wasActionCompleted = false;
		inputController.enabled = false;
		Vector3 maskPos = Vector3.zero;
		wasConfirmBoxOpen = false;
		// Selection input ends as soon as 16 cells are selected, which is exactly the length of
		// the first path.
		gameLogic.customCheckInputEnded = () => gameLogic.GetSelectedCells().Count >= 16;
		lineDrawer.speed = 5f;
		lineDrawer.fadeSpeed = 3f;
		string tutorialText = Localization.Get("tutorial_2_1");
		confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, delegate
		{
		}, delegate
		{
		}, delegate
		{
		}, 0, TutorialBase.fontSize_1, string.Empty, 1E+08f);
		confirmBox.blackBG.enabled = false;
		confirmBox.SetRamka(784, 360, -1, -1, updateSize: true);
		confirmBox.OffsetRamka(new Vector3(-655f, 321f, 0f));
		cell = gameLogic.getCell(2, 3);
		maskPos = cell.transform.position + new Vector3(0f, -0.5f, 0f);
		// The large 820 x 820 mask is centred half a unit below (2,3), roughly the middle of the
		// 16-cell path.
		hudGameplay.SetMaskOverWorldObject(status: true, maskPos, 820f, 820f, textureMasks[2]);
		hudGameplay.BlockClickSet(true);
		inputController.enabled = true;
		// The path snakes up column 0, down column 1, across row 3, and ends going down column 4
		// at (4,2); the coroutine returns only after the selection blows.
		yield return StartCoroutine(Do_SelectionFeatherCombo(new Vector2[16]
		{
			new Vector2(0f, 1f),
			new Vector2(0f, 2f),
			new Vector2(0f, 3f),
			new Vector2(0f, 4f),
			new Vector2(0f, 5f),
			new Vector2(1f, 5f),
			new Vector2(1f, 4f),
			new Vector2(1f, 3f),
			new Vector2(2f, 3f),
			new Vector2(3f, 3f),
			new Vector2(3f, 4f),
			new Vector2(3f, 5f),
			new Vector2(4f, 5f),
			new Vector2(4f, 4f),
			new Vector2(4f, 3f),
			new Vector2(4f, 2f)
		}, goodGems));
		inputController.enabled = false;
		confirmBox.HideWindow();
		hudGameplay.PanelMaskSet(status: false, default(Rect));
		// Clears the 16-cell rule before waiting, so the idle board is not bound by it.
		gameLogic.customCheckInputEnded = null;
		while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		// The second step allows ending the selection at 3 cells, the length of the line below.
		gameLogic.customCheckInputEnded = () => gameLogic.GetSelectedCells().Count >= 3;
		lineDrawer.speed = 5f;
		lineDrawer.fadeSpeed = 3f;
		tutorialText = Localization.Get("tutorial_2_2");
		confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, delegate
		{
		}, delegate
		{
		}, delegate
		{
		}, 0, TutorialBase.fontSize_1, string.Empty, 1E+08f);
		confirmBox.blackBG.enabled = false;
		confirmBox.SetRamka(784, 360, -1, -1, updateSize: true);
		confirmBox.OffsetRamka(new Vector3(-655f, 321f, 0f));
		// The target row depends on useInstantSpawnPower: row 5 when it is set, row 2 otherwise;
		// the mask centre and the path both follow that choice.
		if (gameLogic.useInstantSpawnPower)
		{
			cell = gameLogic.getCell(3, 5);
		}
		else
		{
			cell = gameLogic.getCell(3, 2);
		}
		maskPos = cell.transform.position + new Vector3(0f, 0f, 0f);
		// A 612 x 210 mask spans three cells horizontally, centred on the middle cell of the line.
		hudGameplay.SetMaskOverWorldObject(status: true, maskPos, 612f, 210f, textureMasks[0]);
		hudGameplay.BlockClickSet(true);
		inputController.enabled = true;
		// Board edits only happen in the row-2 case; the row-5 case uses whatever gems are already
		// there.
		if (!gameLogic.useInstantSpawnPower)
		{
			if (gameLogic.getCell(3, 2).Type != Gem.TYPE.T_YELLOW)
			{
				gameLogic.AddGemOnBoard(3, 2, Gem.TYPE.T_YELLOW);
			}
			if (gameLogic.getCell(2, 2).Type != Gem.TYPE.T_YELLOW)
			{
				gameLogic.AddGemOnBoard(2, 2, Gem.TYPE.Y_WHITE);
			}
		}
		if (gameLogic.useInstantSpawnPower)
		{
			yield return StartCoroutine(Do_SelectionFeatherCombo(new Vector2[3]
			{
				new Vector2(4f, 5f),
				new Vector2(3f, 5f),
				new Vector2(2f, 5f)
			}, goodGems));
		}
		else
		{
			yield return StartCoroutine(Do_SelectionFeatherCombo(new Vector2[3]
			{
				new Vector2(4f, 2f),
				new Vector2(3f, 2f),
				new Vector2(2f, 2f)
			}, goodGems));
		}
		inputController.enabled = true;
		confirmBox.HideWindow();
		hudGameplay.PanelMaskSet(status: false, default(Rect));
		gameLogic.customCheckInputEnded = null;
		hudGameplay.BlockClickSet(false);
		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
		// Re-enables the collider on every gem with one; the returned list is not used.
		gameLogic.GetAllGemsOnBoardByCondition(delegate(Gem g)
		{
			if (g && g.col != null)
			{
				g.col.enabled = true;
				return true;
			}
			return false;
		});
		// Records Chapter_2 as done in gameRes once the guided steps have finished.
		gameRes.SetTutorial(TutorialType.Chapter_2, true);
		yield return null;
	}

	private IEnumerator State_1_Exit()
	{
		yield return null;
	}

	/// <summary>
	/// Builds goodCells from board coordinates, disables every other gem's collider and all path
	/// colliders, starts the feather along the path, then enables only the first path cell. Each
	/// frame the feather stops once a selection starts and restarts when it is cleared. Later path
	/// cells unlock as the selection grows, and the loop exits on ST_BLOWING. Unlike the other
	/// chapters, no StartGame call is made here.
	/// </summary>
	private IEnumerator Do_SelectionFeatherCombo(Vector2[] cellBoardPoses, List<Gem> goodCells)
	{
		bool crystalsMoved = false;
		List<Vector3> cellPoses = new List<Vector3>();
		goodCells = new List<Gem>();
		for (int i = 0; i < cellBoardPoses.Length; i++)
		{
			Vector2 boardPos = cellBoardPoses[i];
			goodCells.Add(gameLogic.getCell((int)boardPos.x, (int)boardPos.y));
			cellPoses.Add(goodCells[i].transform.position);
		}
		List<Gem> wrongCells = gameLogic.GetAllGemsOnBoardByCondition(delegate(Gem g)
		{
			if (g != null && !goodCells.Contains(g))
			{
				if (g.col)
				{
					g.col.enabled = false;
				}
				return true;
			}
			return false;
		});
		for (int j = 0; j < goodCells.Count; j++)
		{
			goodCells[j].col.enabled = false;
		}
		lineDrawer.StartMove(cellPoses);
		bool isFeatherMoving = true;
		yield return new WaitForSeconds(0.1f);
		goodCells[0].col.enabled = true;
		List<Gem> selectedCells = gameLogic.GetSelectedCells();
		Gem cell = null;
		while (!crystalsMoved)
		{
			if (gameLogic.selectionCount > 0)
			{
				if (isFeatherMoving)
				{
					isFeatherMoving = false;
					lineDrawer.StopMoveFade();
				}
			}
			else if (!isFeatherMoving)
			{
				isFeatherMoving = true;
				lineDrawer.StartMove();
			}
			if (gameLogic.state == GameLogic.STATE.ST_SELECTING)
			{
				for (int i = 1; i < goodCells.Count; i++)
				{
					cell = goodCells[i];
					// For the 3-cell line, 0 selected keeps cells 1 and 2 off, 1 selected enables
					// cell 1, and 2 selected enables cell 2.
					if (i > selectedCells.Count)
					{
						if (cell)
						{
							cell.col.enabled = false;
						}
					}
					else if (cell)
					{
						cell.col.enabled = true;
					}
				}
			}
			else
			{
				// Outside ST_SELECTING only the first path cell stays clickable, so any drag must
				// begin at the path's start.
				for (int j = 1; j < goodCells.Count; j++)
				{
					cell = goodCells[j];
					if (cell)
					{
						cell.col.enabled = false;
					}
				}
			}
			if (gameLogic.state == GameLogic.STATE.ST_BLOWING)
			{
				crystalsMoved = true;
				break;
			}
			yield return null;
		}
		// Index 0 is skipped because it was already enabled before the loop.
		for (int k = 1; k < goodCells.Count; k++)
		{
			cell = goodCells[k];
			if (cell)
			{
				cell.col.enabled = true;
			}
		}
		for (int l = 0; l < wrongCells.Count; l++)
		{
			cell = wrongCells[l];
			if (cell && cell.col)
			{
				cell.col.enabled = true;
			}
		}
		if (isFeatherMoving)
		{
			isFeatherMoving = false;
			lineDrawer.StopMoveFade();
		}
	}
}

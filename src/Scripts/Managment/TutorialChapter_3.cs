/*
 * Shows a two-step tutorial: first a text box with a mask over an area near (2,5), then a guided
 * three-cell selection. Enter resets every powerup with Init(0), disables hints and the pause
 * collider, and leaves input off. Update waits for the board to go idle, shows the first box and
 * waits for its second callback. It then runs Do_SelectionFeatherCombo over the V-shaped path
 * (1,4),(2,3),(3,4). When the selection blows, it re-enables gem colliders and the pause button
 * and marks Chapter_3 complete in gameRes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialChapter_3 : TutorialChapterBase
{
	private TutorialState State_1;

	private bool wasConfirmBoxOpen;

	/// <summary>
	/// Indices 2 and 3 are read, so at least four textures must be assigned.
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
		// Calls Init(0) on every powerup in powerupLogic.powerups before the tutorial starts.
		foreach (PowerupBase powerup in powerupLogic.powerups)
		{
			powerup.Init(0);
		}
		gameLogic.allowHint = false;
		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
		yield return null;
	}

	private IEnumerator State_1_Update()
	{
		while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
		{
			yield return null;
		}
		UIRamkaConfirm confirmBox = null;
		bool wasActionCompleted = false;
		inputController.enabled = false;
		Vector3 maskPos = Vector3.zero;
		wasConfirmBoxOpen = false;
		Gem cell = null;
		string tutorialText = Localization.Get("tutorial_3_1");
		// Only the second callback sets the flag; the blocking-layer handler below just hides the
		// mask once the box closes, so progress depends on that callback firing.
		confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, delegate
		{
		}, delegate
		{
			wasConfirmBoxOpen = true;
		}, delegate
		{
		});
		cell = gameLogic.getCell(2, 5);
		// The mask side comes from LerpValuesByAspects with the bounds 500 and 550, and the same
		// value is used for width and height.
		float sizeMask = LerpValuesByAspects(500f, 550f);
		confirmBox.SetColliders(isEnabled: false);
		confirmBox.blackBG.enabled = false;
		// The mask is shifted 0.7 right and 1.2 up from (2,5).
		maskPos = cell.transform.position + new Vector3(0.7f, 1.2f, 0f);
		hudGameplay.SetMaskOverWorldObject(status: true, maskPos, sizeMask, sizeMask, textureMasks[3]);
		hudGameplay.BlockClickSet(true, clearEvent: true, delegate
		{
			confirmBox.OnClickCancel();
			if (!confirmBox.IsOpen())
			{
				hudGameplay.PanelMaskSet(status: false, default(Rect));
				hudGameplay.BlockClickClearEvents();
			}
		}, false);
		confirmBox.SetRamka(784, 360, -1, -1, updateSize: true);
		confirmBox.OffsetRamka(new Vector3(-655f, 321f, 0f));
		while (!wasConfirmBoxOpen)
		{
			yield return null;
		}
		// Waits half a second before unblocking clicks and showing the next box.
		yield return new WaitForSeconds(0.5f);
		wasConfirmBoxOpen = false;
		hudGameplay.BlockClickSet(isBlock: false);
		List<Gem> goodCells = new List<Gem>();
		lineDrawer.speed = 5f;
		lineDrawer.fadeSpeed = 2f;
		tutorialText = Localization.Get("tutorial_3_2");
		confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, delegate
		{
		}, delegate
		{
			wasConfirmBoxOpen = true;
		}, delegate
		{
		}, 0, TutorialBase.fontSize_1, string.Empty, 1E+08f);
		confirmBox.blackBG.enabled = false;
		cell = gameLogic.getCell(2, 4);
		maskPos = cell.transform.position + new Vector3(0f, 0.8f, 0f);
		// The second mask is 0.8 above (2,4), with its size taken from bounds 500 and 580.
		sizeMask = LerpValuesByAspects(500f, 580f);
		hudGameplay.SetMaskOverWorldObject(status: true, maskPos, sizeMask, sizeMask, textureMasks[2]);
		hudGameplay.BlockClickSet(true);
		inputController.enabled = true;
		confirmBox.SetRamka(784, 400, -1, -1, updateSize: true);
		confirmBox.OffsetRamka(new Vector3(-655f, 321f, 0f));
		// The coroutine returns only once the game reaches ST_BLOWING after the player selects the
		// three path cells.
		yield return StartCoroutine(Do_SelectionFeatherCombo(new Vector2[3]
		{
			new Vector2(1f, 4f),
			new Vector2(2f, 3f),
			new Vector2(3f, 4f)
		}, goodCells));
		inputController.enabled = false;
		confirmBox.HideWindow();
		hudGameplay.PanelMaskSet(status: false, default(Rect));
		gameLogic.customCheckInputEnded = null;
		yield return null;
		inputController.enabled = true;
		hudGameplay.BlockClickSet(false);
		for (int i = 1; i < goodCells.Count; i++)
		{
			cell = goodCells[i];
			if (cell)
			{
				cell.col.enabled = true;
			}
		}
		// Turns on every gem collider; the predicate always returns false, so the result list is
		// not used.
		gameLogic.GetAllGemsOnBoardByCondition(delegate(Gem g)
		{
			if (g && g.col != null)
			{
				g.col.enabled = true;
			}
			return false;
		});
		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
		// Marks Chapter_3 as completed in gameRes.
		gameRes.SetTutorial(TutorialType.Chapter_3, true);
		yield return null;
	}

	private IEnumerator State_1_Exit()
	{
		yield return null;
	}

	/// <summary>
	/// Unlike Chapter_2's copy, this version calls gameLogic.StartGame after the 0.1 s delay and
	/// before unlocking the first path cell. The rest gates colliders along the path and restores
	/// them after ST_BLOWING.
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
		gameLogic.StartGame();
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
					// With the V path, after (1,4) is selected, (2,3) unlocks. (3,4) unlocks once
					// two cells are selected.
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
		for (int k = 1; k < goodCells.Count; k++)
		{
			cell = goodCells[k];
			if (cell)
			{
				cell.col.enabled = true;
			}
		}
		// Restores every other gem it disabled, skipping any that have no collider.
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

/*
 * Runs a one-state tutorial that waits for the board to settle and for a bomb to appear, then
 * walks the player through three text boxes with a highlight mask over that bomb. Initialize
 * registers State_1, whose Enter sets up the goal panels and whose Update holds the whole script
 * as a coroutine. The wasConfirmBoxOpen field is shared between that coroutine and the click
 * callbacks: a callback sets it and the coroutine polls it to move to the next box. When the last
 * box closes, input, hints, clicks, the pause button and the game timer are handed back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialChapter_14 : TutorialChapterBase
{
	private TutorialState State_1;

	/// <summary>
	/// Set to true by a confirm box's second callback or by the blocking-layer click handler once
	/// the box reports closed; the coroutine resets it before each new box and spins until it turns
	/// true.
	/// </summary>
	private bool wasConfirmBoxOpen;

	/// <summary>
	/// Only index 0 is read here, and the default is an empty array, so at least one texture must
	/// be assigned or the mask step throws.
	/// </summary>
	public Texture2D[] textureMasks = new Texture2D[0];

	protected override void Initialize()
	{
		base.Initialize();
		// State_1 gets ID 0 and its four delegates here, and is registered with the base class
		// only through the AddState call that follows.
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
		yield return null;
	}

	private IEnumerator State_1_Update()
	{
		while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
		{
			yield return null;
		}
		// Waits until at least one bomb has been recorded; this guarantees bombsAdded[0] exists
		// when it is read below.
		while (gameLogic.bombsAdded.Count <= 0)
		{
			yield return null;
		}
		inputController.enabled = false;
		hudGameplay.BlockClickSet(true);
		if (hudGameplay.uiPauseRamka.gameObject.activeSelf)
		{
			hudGameplay.uiPauseRamka.HideRamka();
		}
		UIRamkaConfirm confirmBox = null;
		bool wasActionCompleted = false;
		inputController.enabled = false;
		gameLogic.allowHint = false;
		Vector3 maskPos = Vector3.zero;
		wasConfirmBoxOpen = false;
		Gem cell = null;
		List<Gem> goodGems = new List<Gem>();
		List<Gem> wrongGems = new List<Gem>();
		// Waits again for ST_DONOTHING so the board is idle before the first box is shown.
		while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
		{
			yield return null;
		}
		cell = gameLogic.bombsAdded[0];
		wasConfirmBoxOpen = false;
		string tutorialText = Localization.Get("tutorial_14_1");
		// Only the second of the three callbacks does anything; it sets the flag that lets the
		// coroutine continue.
		confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, delegate
		{
		}, delegate
		{
			wasConfirmBoxOpen = true;
		}, delegate
		{
		});
		confirmBox.blackBG.enabled = false;
		confirmBox.SetRamka(784, 380, -1, -1, updateSize: true);
		confirmBox.SetColliders(isEnabled: false);
		confirmBox.OffsetRamka(new Vector3(-655f, 321f, 0f));
		// The zero offset centres the 210 x 210 mask exactly on the first added bomb.
		maskPos = cell.transform.position + new Vector3(0f, 0f, 0f);
		hudGameplay.SetMaskOverWorldObject(status: true, maskPos, 210f, 210f, textureMasks[0]);
		// Clicks on the blocking layer are routed to the box's cancel action; the lambda captures
		// the confirmBox variable, not its current value, so it always acts on whichever box was
		// assigned last.
		hudGameplay.BlockClickSet(true, clearEvent: true, delegate
		{
			confirmBox.OnClickCancel();
			if (!confirmBox.IsOpen())
			{
				wasConfirmBoxOpen = true;
				hudGameplay.BlockClickClearEvents();
			}
		}, false);
		// Each box blocks here until one of the two paths above sets the flag.
		while (!wasConfirmBoxOpen)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		wasConfirmBoxOpen = false;
		tutorialText = Localization.Get("tutorial_14_2");
		confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, delegate
		{
		}, delegate
		{
			wasConfirmBoxOpen = true;
		}, delegate
		{
		});
		// The second box reuses the mask set for the first box, which stays up until the third box
		// closes.
		confirmBox.blackBG.enabled = false;
		confirmBox.SetRamka(784, 450, -1, -1, updateSize: true);
		confirmBox.SetColliders(isEnabled: false);
		confirmBox.OffsetRamka(new Vector3(-655f, 321f, 0f));
		hudGameplay.BlockClickSet(true, clearEvent: true, delegate
		{
			confirmBox.OnClickCancel();
			if (!confirmBox.IsOpen())
			{
				wasConfirmBoxOpen = true;
				hudGameplay.BlockClickClearEvents();
			}
		}, false);
		while (!wasConfirmBoxOpen)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		wasConfirmBoxOpen = false;
		tutorialText = Localization.Get("tutorial_14_3");
		confirmBox = GameManager.CreateConfirmBoxBig(tutorialText, overlayPanel, delegate
		{
		}, delegate
		{
			wasConfirmBoxOpen = true;
		}, delegate
		{
		});
		confirmBox.blackBG.enabled = false;
		confirmBox.SetRamka(784, 380, -1, -1, updateSize: true);
		confirmBox.SetColliders(isEnabled: false);
		confirmBox.OffsetRamka(new Vector3(-655f, 321f, 0f));
		hudGameplay.BlockClickSet(true, clearEvent: true, delegate
		{
			confirmBox.OnClickCancel();
			if (!confirmBox.IsOpen())
			{
				wasConfirmBoxOpen = true;
				// Only the third box's handler removes the highlight mask, since the first two
				// steps point at the same bomb.
				hudGameplay.PanelMaskSet(status: false, default(Rect));
				hudGameplay.BlockClickClearEvents();
			}
		}, false);
		while (!wasConfirmBoxOpen)
		{
			yield return null;
		}
		// Hands control back: pause collider, hints, normal clicks, game timer and player input
		// are all re-enabled in this order.
		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
		gameLogic.allowHint = true;
		hudGameplay.BlockClickSet(isBlock: false);
		gameLogic.blockTime = false;
		inputController.enabled = true;
	}

	private IEnumerator State_1_Exit()
	{
		yield return null;
	}

	/// <summary>
	/// Highlights a fixed path of cells and only lets the player drag along it in order. Every
	/// other gem's collider is turned off, a feather animation traces the path, and the loop ends
	/// when the game enters ST_BLOWING; afterwards all colliders it touched are restored.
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
					// Cell i becomes clickable only once i cells are selected; with three path
					// cells and one selected, cell 1 is enabled and cell 2 stays off.
					// selectedCells is fetched once before the loop.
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
			// ST_BLOWING means the selection was accepted, which ends the guided step.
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
		for (int l = 0; l < wrongCells.Count; l++)
		{
			cell = wrongCells[l];
			if (cell && cell.col)
			{
				cell.col.enabled = true;
			}
		}
		// Stops the feather only if it is still animating, so StopMoveFade is not called twice.
		if (isFeatherMoving)
		{
			isFeatherMoving = false;
			lineDrawer.StopMoveFade();
		}
	}
}

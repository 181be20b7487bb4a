/*
 * Runs a one-state tutorial step in two phases. First, a text box and a mask highlight the in-game
 * frame until a tap closes the box. Then a second box and a board mask guide a four-cell selection
 * around a 2x2 block. State_1's Enter freezes input, hints and pause. Update chains the phases,
 * using wasConfirmBoxOpen as the handshake that ends the first phase. Do_SelectionFeatherCombo
 * limits gem touch and animates the hint path until ST_BLOWING. Update then restores colliders,
 * pause, hints, click blocking and input.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TutorialChapter_12 : TutorialChapterBase
{
	TutorialState         State_1;

	/// <summary>
	/// Polled by Update to end the first phase. It is set either by the box's second callback or by
	/// the click-blocker handler, and it is reset before reuse.
	/// </summary>
	bool wasConfirmBoxOpen = false;
	/// <summary>
	/// Only element 0 is read, and both masks use it, so at least one texture must be assigned.
	/// </summary>
	public Texture2D[] textureMasks = new Texture2D[0];

	/// <summary>
	/// Registers the single state; its validity check always returns true.
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize ();

		State_1 = new TutorialState (0, "State_1", "StartEndless", 
		                              new System.Func<bool>(State_1_IsValid),
		                              new System.Func<IEnumerator>(State_1_Enter),
		                              new System.Func<IEnumerator>(State_1_Update),
		                              new System.Func<IEnumerator>(State_1_Exit));
		AddState (State_1);
	}
	
	bool State_1_IsValid()
	{
		return true;
	}
	
	IEnumerator State_1_Enter()
	{
		gameLogic.uiRamkaGoals.Initialize(currentGamePlay);
		hudGameplay.inGameRamka.Initialize (currentGamePlay);

		wasConfirmBoxOpen = false;

		inputController.enabled = false;
		gameLogic.allowHint = false;

		yield return null;

		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
	}
	
	IEnumerator State_1_Update()
	{
		// Waits for ST_DONOTHING so that the tutorial starts on a settled board.
		while(gameLogic.state != GameLogic.STATE.ST_DONOTHING)
		{
			yield return null;
		}
		
		UIRamkaConfirm confirmBox = null;
		bool 		   wasActionCompleted = false;
		inputController.enabled = false;
		Vector3 maskPos = Vector3.zero;
		
		wasConfirmBoxOpen = false;
		
		Gem cell = null;

		List<Gem> goodGems = new List<Gem> ();
		List<Gem> wrongGems = new List<Gem> ();

		wasConfirmBoxOpen = false;
		
		string tutorialText = Localization.Get ("tutorial_12_1");
		// The second callback sets wasConfirmBoxOpen, which is one of two ways the wait loop below
		// is released.
		confirmBox = GameManager.CreateConfirmBoxBig (tutorialText, overlayPanel, 
		                                      () => 
		                                      {
			return;
		},
		                                      () => 
		                                      {
			wasConfirmBoxOpen = true;
			return;
		},
		                                      () =>
		                                      { 
			return;
		}, textAlignment, TutorialBase.fontSize_1, "", 0.5f);
		
		confirmBox.blackBG.enabled = false;
		confirmBox.SetRamka (784, 380, -1, -1, true);
		// With the box's colliders off, closing goes through the BlockClickSet handler below,
		// which calls OnClickCancel.
		confirmBox.SetColliders(false);
		confirmBox.OffsetRamka (new Vector3 (-655f, 321f, 0f));

		// The mask height is chosen between 235 and 280 according to the screen aspect.
		float sizeH = LerpValuesByAspects(235f, 280f);
		float posY = LerpValuesByAspects(0f, 0f);
		maskPos = hudGameplay.inGameRamka.transform.position + new Vector3 (0f, posY, 0f);

		hudGameplay.SetMaskOverHUDObject (true, maskPos, 530, sizeH, textureMasks[0]);
		// Each blocked click asks the box to cancel. Only once the box reports it is closed does
		// the handler raise the flag, remove the mask and clear its own events, so later clicks do
		// not call it again.
		hudGameplay.BlockClickSet (true, true, () =>
		                           {
									confirmBox.OnClickCancel();
			
									if(!confirmBox.IsOpen())
									{
										wasConfirmBoxOpen = true;
										hudGameplay.PanelMaskSet (false);
										hudGameplay.BlockClickClearEvents ();
									}
									
									return;
								}, false);
		
		while(!wasConfirmBoxOpen)
		{
			yield return null;
		}

		// The flag is cleared after a half-second pause so that it can be reused and the second
		// phase starts from false.
		yield return new WaitForSeconds (0.5f);

		wasConfirmBoxOpen = false;
		// The input-ended check passes only once at least four cells are selected, which matches
		// the length of the path below.
		gameLogic.customCheckInputEnded = () =>
		{
			return gameLogic.GetSelectedCells ().Count >= 4;
		};
		
		lineDrawer.speed = 4f;
		lineDrawer.fadeSpeed = 2f;
		
		tutorialText = Localization.Get ("tutorial_12_2");
		confirmBox = GameManager.CreateConfirmBoxBig (tutorialText, overlayPanel, 
		                                              () => 
		                                              {
			return;
		},
		                                              () => 
		                                              {
			return;
		},
		                                              () =>
		                                              { 
			return;
		}, textAlignment, TutorialBase.fontSize_1, "", 100000000f);
		
		confirmBox.blackBG.enabled = false;
		confirmBox.SetRamka (784, 360, -1, -1, true);
		confirmBox.OffsetRamka (new Vector3 (-655f, 321f, 0f));
		
		cell = gameLogic.getCell (2, 2);
		Gem cell2 = gameLogic.getCell (3, 3);

		// Halfway between (2,2) and (3,3) is the center of the 2x2 block that the four targets
		// form, so the 420x420 mask covers all of them.
		maskPos = Vector3.Lerp (cell.transform.position, cell2.transform.position, 0.5f) + new Vector3 (0f, 0f, 0f);
		hudGameplay.SetMaskOverWorldObject (true, maskPos, 420, 420, textureMasks[0]);
		hudGameplay.BlockClickSet (true, true);
		
		inputController.enabled = true;
		
		
		// The path runs (2,2) to (2,3) to (3,3) to (3,2), which goes around the block. Update
		// resumes when the board reaches ST_BLOWING.
		yield return StartCoroutine(Do_SelectionFeatherCombo(new Vector2[]{new Vector2(2f, 2f), 
																		   new Vector2(2f, 3f),
																		   new Vector2(3f, 3f),
																		   new Vector2(3f, 2f),
																		    }, goodGems));
		
		inputController.enabled = false;
		
		confirmBox.HideWindow ();
		
		hudGameplay.PanelMaskSet (false);
		
		// Cleared so that later moves are not held to the four-cell rule.
		gameLogic.customCheckInputEnded = null;
		
		yield return null;
		
		
		while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
		{
			yield return null;
		}

		// Switches every gem collider back on; the returned list is discarded.
		gameLogic.GetAllGemsOnBoardByCondition(g => 
		                                       {
			if(g && g.col != null)
			{
				g.col.enabled = true; return true;
			}
			
			return false;
		});

		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
		gameLogic.allowHint = true;

		hudGameplay.BlockClickSet (false, true);
		
		gameLogic.blockTime = false;
		
		inputController.enabled = true;
	}
	
	IEnumerator State_1_Exit()
	{
		yield return null;
	}


	/// <summary>
	/// Resolves the targets, disables touch on every gem, then reopens targets in path order while
	/// the line drawer shows the route. It ends only when the state becomes ST_BLOWING.
	/// </summary>
	IEnumerator Do_SelectionFeatherCombo(Vector2[] cellBoardPoses, List<Gem> goodCells)
	{
		bool crystalsMoved = false;
		
		List<Vector3> cellPoses = new List<Vector3> ();
		
		goodCells = new List<Gem> ();
		
		for(int i = 0; i < cellBoardPoses.Length; i++)
		{
			var boardPos = cellBoardPoses[i];
			goodCells.Add (gameLogic.getCell ((int)boardPos.x, (int)boardPos.y));
			cellPoses.Add(goodCells[i].transform.position);
		}
		
		// Non-target gems lose their colliders and are kept so that they can be switched back on
		// afterwards.
		var wrongCells = gameLogic.GetAllGemsOnBoardByCondition(g =>
		                                                        {
			if(g != null && !goodCells.Contains(g))
			{
				if(g.col)
				{
					g.col.enabled = false;
				}
				
				return true;
			}
			
			return false;
		});
		
		for(int i = 0; i < goodCells.Count; i++)
		{
			goodCells[i].col.enabled = false;
		}
		
		lineDrawer.StartMove (cellPoses);
		
		bool isFeatherMoving = true;
		
		yield return new WaitForSeconds (0.1f);
		
		gameLogic.StartGame ();
		
		// The selection must begin at the first target; the other targets open as the chain grows.
		goodCells [0].col.enabled = true;
		
		var selectedCells = gameLogic.GetSelectedCells ();

		Gem cell = null;
		
		while (!crystalsMoved) 
		{
			// The hint fades while a selection exists and restarts when the selection empties.
			if(gameLogic.selectionCount > 0)
			{
				if(isFeatherMoving)
				{
					isFeatherMoving = false;
					lineDrawer.StopMoveFade();
				}
			}
			else if(!isFeatherMoving)
			{
				isFeatherMoving = true;
				lineDrawer.StartMove(null);
			}
			
			if(gameLogic.state == GameLogic.STATE.ST_SELECTING)
			{
				// While selecting, target i opens when i <= selectedCells.Count. With three gems
				// selected, targets 1 to 3 are open, so (3,2) becomes reachable only after (3,3).
				for(int i = 1; i < goodCells.Count; i++)
				{
					cell = goodCells[i];
					
					if(i > selectedCells.Count)
					{
						if(cell)
						{
							cell.col.enabled = false;
						}
					}
					else
					{
						if(cell)
						{
							cell.col.enabled = true;
						}
					}
				}
			}
			else
			{
				// When not selecting, only target 0 remains touchable.
				for(int i = 1; i < goodCells.Count; i++)
				{
					cell = goodCells[i];
					
					if(cell)
					{
						cell.col.enabled = false;
					}
				}
			}
			
			// ST_BLOWING ends the loop and lets the caller continue.
			if(gameLogic.state == GameLogic.STATE.ST_BLOWING)
			{
				crystalsMoved = true;
				break;
			}
			
			yield return null;
		}
		
		for(int i = 1; i < goodCells.Count; i++)
		{
			cell = goodCells[i];
			if(cell)
			{
				cell.col.enabled = true;
			}
		}
		
		for(int i = 1; i < wrongCells.Count; i++)
		{
			cell = wrongCells[i];
			if(cell && cell.col)
			{
				cell.col.enabled = true;
			}
		}
		
		if(isFeatherMoving)
		{
			isFeatherMoving = false;
			lineDrawer.StopMoveFade();
		}
	}
}

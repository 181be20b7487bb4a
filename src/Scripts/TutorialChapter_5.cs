/*
 * Runs a one-state tutorial on the power-ups. Update shows a chain of message boxes: two
 * tap-to-continue boxes with a mask over the change-colour power, then a guided use of the swap
 * power on cells (1, 0) and (1, 3), then a guided use of the remove-one power on cell (5, 3). Each
 * guided step enables only the colliders the player should tap, polls game and power state every
 * frame and moves the mask as the step advances. At the end colliders, input, hints and pause are
 * restored and each of the two powers gains one charge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region TutorialModel Chapter 5
public class TutorialChapter_5 : TutorialChapterBase
{
    /// <summary>
    /// The single tutorial state; its Update coroutine carries the whole chapter.
    /// </summary>
    TutorialState State_1;

    /// <summary>
    /// Set by the second callback of each tap-to-continue box and polled by Update; reset before
    /// each new box.
    /// </summary>
    private bool wasConfirmBoxOpen = false;
	
	/// <summary>
	/// Index 0 masks gems and the change-colour power, index 1 masks the swap and remove-one
	/// buttons, so the array needs at least two textures.
	/// </summary>
	public Texture2D[] textureMasks = new Texture2D[0];

    protected override void Initialize()
    {
        base.Initialize();
        // Registered as state id 0; the four methods below are its validity check and its enter,
        // update and exit coroutines.
        State_1 = new TutorialState(0, "State_1", "StartEndless", State_1_IsValid, State_1_Enter, this.State_1_Update, State_1_Exit);
        AddState(State_1);
    }

    private bool State_1_IsValid()
    {
        // Always valid, so the state has no entry condition.
        return true;
    }

    private IEnumerator State_1_Enter()
    {
        gameLogic.uiRamkaGoals.Initialize(currentGamePlay);
        hudGameplay.inGameRamka.Initialize(currentGamePlay);        
        wasConfirmBoxOpen = false;
        
        inputController.enabled = false;
        gameLogic.allowHint = false;
        
        yield return null;
        
        // These colliders are disabled one frame after entering; each power button is unlocked
        // only at its own step in Update, and pause only at the end.
        hudGameplay.powerRemoveOne.btn.GetComponent<Collider2D>().enabled = false;
        hudGameplay.powerSwap.btn.GetComponent<Collider2D>().enabled = false;
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
    }
   
    private IEnumerator State_1_Update()
    {	
    	// Waits for the board to settle into ST_DONOTHING before the first message.
    	while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
            yield return null;   	

    	UIRamkaConfirm confirmBox = null;	
    	// Reused as the completion flag for each polling loop below.
    	bool wasActionCompleted = false;
    	
	  inputController.enabled = false;
        Vector3 maskPos = Vector3.zero;
		
		wasConfirmBoxOpen = false;		
		Gem cell = null;
		
		List<Gem> goodGems = new List<Gem>();
		List<Gem> wrongGems = new List<Gem>();
        
        //1 - tap on power to learn about it
        //2 - learn about how power works
        //3 - learn about what should happen on tap on the board
        //4 - performs tap on power, selects crystals, power completes	
        	
        //1
		string tutorialText = Localization.Get ("tutorial_5_1");
	        confirmBox = GameManager.CreateConfirmBoxBig (tutorialText, overlayPanel,
	            delegate
		{			
		},
		delegate
		{
            		wasConfirmBoxOpen = true;		
		},
		delegate
		{			
		},
		0, fontSize_1, string.Empty, 0.5f);
		
		confirmBox.SetRamka (784, 360);
		confirmBox.OffsetRamka (new Vector3 (-655f, 321f, 0f));
						
		confirmBox.SetColliders(false);
                confirmBox.blackBG.enabled = false;
            
            	// The first mask frames the change-colour power; its button is never unlocked
            	// here, so this step only points at it.
            	maskPos = hudGameplay.powerChangeColor.transform.position + new Vector3 (0f, 0f, 0f);
		hudGameplay.SetMaskOverHUDObject (true, maskPos, 340f, 1450f, textureMasks [0]);	
	            	                 			
               	// A tap anywhere cancels the box; once it reports closed the handlers are cleared,
               	// but the mask is kept for the next box.
               	hudGameplay.BlockClickSet( true, true,
	            delegate
	            {
	       		confirmBox.OnClickCancel();                                                                               
	                if (!confirmBox.IsOpen())
	                	hudGameplay.BlockClickClearEvents();
	            }, false);
                              	                       	
		// Advances only after the box's second callback has fired.
		while (!wasConfirmBoxOpen)
			yield return null;
		
		yield return new WaitForSeconds (0.5f);	
		wasConfirmBoxOpen = false;		
		
		//2		
		tutorialText = Localization.Get ("tutorial_5_2");
	        confirmBox = GameManager.CreateConfirmBoxBig (tutorialText, overlayPanel,
	            delegate
		{			
		},
		delegate
		{
            		wasConfirmBoxOpen = true;		
		},
		delegate
		{			
		},
		0, fontSize_1, string.Empty, 0.5f);
		
		confirmBox.SetRamka (784, 360);
		confirmBox.OffsetRamka (new Vector3 (-655f, 321f, 0f));
						
		confirmBox.SetColliders(false);
                confirmBox.blackBG.enabled = false;
            
                // No new mask is set, so the one from the previous step stays until this box
                // closes; this handler clears both the mask and the handlers.
                hudGameplay.BlockClickSet( true, true,
	            delegate
	            {
	       		confirmBox.OnClickCancel();                                                                               
	                if (!confirmBox.IsOpen())
	                {
	                	hudGameplay.PanelMaskSet (false, default(Rect));
	                	hudGameplay.BlockClickClearEvents();
	                }
	            }, false);
                              	                       	
		while (!wasConfirmBoxOpen)
			yield return null;
		
		yield return new WaitForSeconds (0.5f);
		hudGameplay.BlockClickSet( false, true, null, true);	       
		
		//3	
		wasConfirmBoxOpen = false;		
		tutorialText = Localization.Get ("tutorial_5_3");
	        // This box stays up through the whole swap step and is closed by HideWindow once both
	        // gems are chosen.
	        confirmBox = GameManager.CreateConfirmBoxBig (tutorialText, overlayPanel,
	            delegate
		{			
		},
		delegate
		{
            		wasConfirmBoxOpen = true;		
		},
		delegate
		{			
		},
		0, fontSize_1, string.Empty, 100000000f);
		
		confirmBox.SetRamka (784, 360);
		confirmBox.OffsetRamka (new Vector3 (-655f, 321f, 0f));
						
		confirmBox.SetColliders(false);
                confirmBox.blackBG.enabled = false;
                      	                       	                       	               	
		maskPos = hudGameplay.powerSwap.transform.position + new Vector3 (0f, 0f, 0f);
                // The mask moves to the swap button, the only power button unlocked at this point.
                hudGameplay.SetMaskOverHUDObject (true, maskPos, 280f, 280f, textureMasks [1]);	
                
                hudGameplay.powerSwap.btn.GetComponent<Collider2D>().enabled = true;
            
                wasActionCompleted = false;
            	            	
		for (int i = 0; i < wrongGems.Count; ++i)
		{
            	cell = wrongGems[i];
            	if ( (cell != null) && (cell.col != null) )
            		cell.col.enabled = true;
            }
                                    
	            	// The two gems the swap must use; the query below disables every other gem's
	            	// collider and keeps those gems in wrongGems.
	            	goodGems.Add(gameLogic.getCell(1, 0));
	            	goodGems.Add(gameLogic.getCell(1, 3));
		wrongGems = gameLogic.GetAllGemsOnBoardByCondition(
		delegate(Gem g) {
                 	if ( (g) && !goodGems.Contains(g) )
                 	{
                 		if (g.col)
                 		{
					g.col.enabled = false;                                
                		}
                		return true;
                	}
                	return false;
                    });
                
                                        
                wasActionCompleted = false;
                   
                 // Clicks are unblocked so the swap button can be pressed, then blocked again as
                 // soon as the swap power becomes the selected power.
                 hudGameplay.BlockClickSet( false, true, null, true);                                                                                                                                               
                                
                while (!wasActionCompleted)
                {
	                if (gameLogic.selectedPower as PowerSwap != null)
	                {
	                	wasActionCompleted = true;
	                	hudGameplay.BlockClickSet( true, true, null, true);
	                }
	            	yield return null;
            	}
            	
            	inputController.enabled = true;
            	
            	//show 1st to tap on
            	goodGems[0].col.enabled = true;
            	goodGems[1].col.enabled = false;
            	
            	// Frames the first gem to tap.
            	maskPos = goodGems[0].transform.position + new Vector3 (0f, 0f, 0f);
                hudGameplay.SetMaskOverWorldObject (true, maskPos, 210f, 210f, textureMasks [0]);
            	
            	wasActionCompleted = false;
            	PowerSwap poweSwap = hudGameplay.powerSwap as PowerSwap;
            	
            	while (!wasActionCompleted)
                {
	                // Polls the power's selected gems; once the first gem is in, it is locked and
	                // the second unlocked, so the two taps must come in this order.
	                if (poweSwap.GetSelectedGems().Contains(goodGems[0]))
	                {
	                	wasActionCompleted = true;
	                	
	                	goodGems[0].col.enabled = false;
            				goodGems[1].col.enabled = true;
	                }
	            	yield return null;
            	}
				
				maskPos = goodGems[1].transform.position + new Vector3 (0f, 0f, 0f);
                	hudGameplay.SetMaskOverWorldObject (true, maskPos, 210f, 210f, textureMasks [0]);
                	
                wasActionCompleted = false;
                
                while (!wasActionCompleted)
                {
	                // Once the second gem is selected both are re-enabled and the swap step ends.
	                if (poweSwap.GetSelectedGems().Contains(goodGems[1]))
	                {
	                	wasActionCompleted = true;
	                	
	                	goodGems[0].col.enabled = true;
            				goodGems[1].col.enabled = true;
	                }
	            	yield return null;
            	}
            	
            	hudGameplay.PanelMaskSet (false, default(Rect));
            	confirmBox.HideWindow ();
            	
            	hudGameplay.BlockClickSet( false, true, null, true);	
            	
            	// Input stays off while the swap resolves, until the board returns to
            	// ST_DONOTHING.
            	inputController.enabled = false;
            
                while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
			yield return null;	
		
		yield return new WaitForSeconds (0.5f);
		wasConfirmBoxOpen = false;
		//learn about power remove one
		
		tutorialText = Localization.Get ("tutorial_5_4");
	        // This box stays up through the remove-one step and is closed by HideWindow when the
	        // target gem is gone.
	        confirmBox = GameManager.CreateConfirmBoxBig (tutorialText, overlayPanel,
	            delegate
		{			
		},
		delegate
		{
            		wasConfirmBoxOpen = true;		
		},
		delegate
		{			
		},
		0, fontSize_1, string.Empty, 9999999f);
		
		confirmBox.SetRamka (784, 360);
		confirmBox.OffsetRamka (new Vector3 (-655f, 321f, 0f));
						
		confirmBox.SetColliders(false);
        confirmBox.blackBG.enabled = false;
        
      maskPos = hudGameplay.powerRemoveOne.transform.position + new Vector3 (0f, 0f, 0f);
			hudGameplay.SetMaskOverHUDObject (true, maskPos, 280f, 280f, textureMasks [1]);	
                
        hudGameplay.BlockClickSet( false, true, null, true );
        hudGameplay.powerRemoveOne.btn.GetComponent<Collider2D>().enabled = true;
        
        wasActionCompleted = false;
        // Track where the mask sits so it is moved only when the power's state changes, not every
        // frame.
        bool isMaskOnPower = true;
        bool isMaskOnGem = false;

        inputController.enabled = true;        
                                   
	      // Target for remove-one; the query below disables every other gem with a collider and
	      // leaves this gem's collider as it is.
	      cell = gameLogic.getCell(5, 3);
        wrongGems = gameLogic.GetAllGemsOnBoardByCondition(
	        delegate(Gem g) {
	            if ( (g) && (g.col != null) && (g != cell) )
	            {
	                g.col.enabled = false;                                
	                return true;
	            }
	            return false;
	        });
	      wasActionCompleted = false;
                  
         while (!wasActionCompleted)
         {
         	// Clears any selection on the locked gems every frame.
         	for (int i = 0; i < wrongGems.Count; ++i)
				wrongGems[i].Select(false);
         
             // While the remove-one power is not selected, or is selected but back in Ready, the
             // mask points at its button; once it leaves Ready the mask moves to the target gem
             // and that gem's collider is enabled.
             if ( (gameLogic.selectedPower as PowerRemoveOne == null) || (gameLogic.selectedPower.fsm.currentState == PowerupBase.EPowerStates.Ready) )
             {
             	if (isMaskOnGem)
             	{
             		isMaskOnGem = false;
             		isMaskOnPower = true;
             		maskPos = hudGameplay.powerRemoveOne.transform.position + new Vector3 (0f, 0f, 0f);
				hudGameplay.SetMaskOverHUDObject (true, maskPos, 280f, 280f, textureMasks [1]);	
             	}
             }
             else
             {
             	if (isMaskOnPower)
             	{
             		cell.col.enabled = true;
             		isMaskOnPower = false;
             		isMaskOnGem = true;
             		maskPos = cell.transform.position + new Vector3 (0f, 0f, 0f);
				hudGameplay.SetMaskOverWorldObject (true, maskPos, 210f, 210f, textureMasks [0]);
             	}
             	// The step ends when cell (5, 3) is empty or holds a different gem than the one
             	// captured, meaning the target was removed.
             	Gem cellCheck = gameLogic.getCell(5, 3);
             	if ( (cellCheck == null) || (cellCheck != cell) )
	                wasActionCompleted = true;
             }         
             yield return null;
         }
	   		
         confirmBox.HideWindow();
         hudGameplay.PanelMaskSet (false, default(Rect));
         
         inputController.enabled = true;
		hudGameplay.BlockClickSet( false, true, null, true); 
		gameLogic.allowHint = true;         
		
		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
		
		// Re-enables every gem locked by the remove-one query; that list holds only gems whose
		// collider was non-null when queried.
		for (int i = 0; i < wrongGems.Count; ++i)
		{
            	cell = wrongGems[i];
            	cell.col.enabled = true;            	
        }
        
        // After the board goes idle and a short pause, both HUD powers gain one charge.
        while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
			yield return null;	
		
		yield return new WaitForSeconds (0.5f);
		
		// poweSwap is hudGameplay.powerSwap cast to PowerSwap, so this charges the same button
		// used in the swap step.
		poweSwap.AddCharges( 1 );
		hudGameplay.powerRemoveOne.AddCharges( 1 );
    }

    private IEnumerator State_1_Exit()
    {
        yield return null;        
    }
    
    /// <summary>
    /// Guides a selection along cellBoardPoses: gems off the path are locked, an animated line
    /// traces the path, and each frame only the path cells the selection has reached are unlocked,
    /// until the game enters ST_BLOWING.
    /// </summary>
    private IEnumerator Do_SelectionFeatherCombo(Vector2[] cellBoardPoses, List<Gem> goodCells)
	{
		bool crystalsMoved = false;
        List<Vector3> cellPoses = new List<Vector3>();

        goodCells = new List<Gem>();
        for (int i = 0; i < cellBoardPoses.Length; ++i)
        {
			Vector2 boardPos = cellBoardPoses[i];
			goodCells.Add(gameLogic.getCell((int)boardPos.x, (int)boardPos.y));
            cellPoses.Add(goodCells[i].transform.position);
		}
			
		// Collects every gem not on the path and disables its collider.
		List<Gem> wrongCells = gameLogic.GetAllGemsOnBoardByCondition(
		delegate(Gem g) {
			if ( (g != null) && !goodCells.Contains(g) )
			{
				if (g.col)
				{
					g.col.enabled = false;
				}
			return true;
			}
        	return false;       
        	});
		
		// Path cells start disabled; only the first is unlocked after StartGame.
		for (int i = 0; i < goodCells.Count; ++i)
		{
			goodCells[i].col.enabled = false;
        }	
        				
		// The line drawer animates along the path's world positions; it fades out while a
		// selection is in progress and restarts when the selection count drops to 0.
		lineDrawer.StartMove(cellPoses);
        bool isFeatherMoving = true;        
		
		yield return new WaitForSeconds(0.1f);
        
		// StartGame runs after the 0.1s delay and before the first path cell is unlocked.
		gameLogic.StartGame();
        goodCells[0].col.enabled = true;
		
        List<Gem> selectedCells = gameLogic.GetSelectedCells();

		Gem cell = null;
		while (!crystalsMoved)
		{
			if (0 < gameLogic.selectionCount)
            {
				if (isFeatherMoving)
				{
					isFeatherMoving = false;
					lineDrawer.StopMoveFade();
				}
			} 
			else
			{
				if (!isFeatherMoving)
				{
					isFeatherMoving = true;
					lineDrawer.StartMove(null);
				}
			}                     

			if (gameLogic.state == GameLogic.STATE.ST_SELECTING)
			{
			// Cell i (from 1) is enabled only while i <= selectedCells.Count: with 2 selected on a
			// 3-cell path, indices 1 and 2 are on. The list is fetched once before the loop and
			// its Count read every frame.
			for (int i = 1; i < goodCells.Count; ++i)
			{
				cell = goodCells[i];

				if (i > selectedCells.Count)
				{
					if (cell)
						cell.col.enabled = false;
				}
				else
				{
					if (cell)
						cell.col.enabled = true;
				}
				}
			}
			else
			{
				// Outside ST_SELECTING every path cell after the first is locked, so a selection
				// must start at the first cell.
				for (int i = 1; i < goodCells.Count; ++i)
				{
            	cell = goodCells[i];
				if (cell)
					cell.col.enabled = false;
				}
			}
			
            // ST_BLOWING ends the guided selection.
            if (gameLogic.state == GameLogic.STATE.ST_BLOWING)
            {
            	crystalsMoved = true;
            	break;
            }
            yield return null;
        }

		// Restores colliders on path cells after the first and on off-path gems; the first path
		// cell stays enabled, as the loop never locks it.
		for (int i = 1; i < goodCells.Count; ++i)
		{
            cell = goodCells[i];
            if (cell)
					cell.col.enabled = true;
        }

		for (int i = 0; i < wrongCells.Count; ++i)
		{
            cell = wrongCells[i];
            if (cell && cell.col)
					cell.col.enabled = true;
        }
        
        if (isFeatherMoving)
		{
			isFeatherMoving = false;
			lineDrawer.StopMoveFade();
		} 	        
	}
    
    
}

#endregion

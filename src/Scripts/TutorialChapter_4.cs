/*
 * Runs a one-state tutorial that teaches selecting a chain of gems. A first message box points at
 * one board cell and waits for a tap; a second box then stays up while an animated line traces the
 * path the player must select. Initialize registers the state, Enter locks input, hints and the
 * pause button, and Update waits for the board to go idle, drives both steps and then restores
 * everything. Do_SelectionFeatherCombo disables colliders off the path and, each frame, enables
 * only the path cells the selection has reached, returning once the game enters ST_BLOWING.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region TutorialModel Chapter 4
public class TutorialChapter_4 : TutorialChapterBase
{
    /// <summary>
    /// The single tutorial state; its Update coroutine carries the whole chapter.
    /// </summary>
    TutorialState State_1;

    /// <summary>
    /// Set by the first message box's second callback and polled by Update to know when to move on;
    /// reset before each box.
    /// </summary>
    private bool wasConfirmBoxOpen = false;	
	
	/// <summary>
	/// Mask textures for SetMaskOverWorldObject; only index 0 is read, so the array needs at least
	/// one texture before Update runs.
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
        
        // Pause stays unclickable until the last step of Update turns it back on.
        hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = false;
                    
        yield return null;
    }
   
    private IEnumerator State_1_Update()
    {	
    	// Waits for the board to settle into ST_DONOTHING before any message appears.
    	while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
            yield return null;   	

    	UIRamkaConfirm confirmBox = null;	
    	bool wasActionCompleted = false;
    	
	  inputController.enabled = false;
        Vector3 maskPos = Vector3.zero;
		
		wasConfirmBoxOpen = false;		
		Gem cell = null;
		
		List<Gem> goodGems = new List<Gem>();
		List<Gem> wrongGems = new List<Gem>();
                		
		string tutorialText = Localization.Get ("tutorial_4_1");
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
		
		// Cell (3, 3) is the target framed by the first mask.
		cell = gameLogic.getCell (3, 3);
				
		confirmBox.SetColliders(false);
                confirmBox.blackBG.enabled = false;
            
                maskPos = cell.transform.position + new Vector3 (0f, 0f, 0f);
		hudGameplay.SetMaskOverWorldObject (true, maskPos, 220f, 600f, textureMasks [0]);				
               	// A tap anywhere is routed to the box's cancel; once the box reports closed, the
               	// mask and the block-click handlers are removed so later taps do nothing more.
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
						
		confirmBox.SetRamka (784, 360);
		confirmBox.OffsetRamka (new Vector3 (-655f, 321f, 0f));	
            	            	
		// Advances only after the box's second callback has fired.
		while (!wasConfirmBoxOpen)
			yield return null;
		
		yield return new WaitForSeconds (0.5f);	
		hudGameplay.BlockClickSet( false, true, null, true);	
		
		wasConfirmBoxOpen = false;		
		lineDrawer.speed = 5f;
		lineDrawer.fadeSpeed = 3f;
		tutorialText = Localization.Get ("tutorial_4_2");
	        // This box stays up through the whole selection and is closed by the HideWindow call
	        // after it.
	        confirmBox = GameManager.CreateConfirmBoxBig (tutorialText, overlayPanel,
	            delegate
		{			
		},
		delegate
		{
		},
		delegate
		{			
		},
		0, fontSize_1, string.Empty, 100000000f);
				
        		confirmBox.blackBG.enabled = false;
        		
        		confirmBox.SetRamka (784, 360);
			confirmBox.OffsetRamka (new Vector3 (-655f, 321f, 0f));	        				
                	
		cell = gameLogic.getCell (2, 3);
		Gem cell2 = gameLogic.getCell (3, 3);

                // Lerp at 0.5 centres the mask midway between cells (2, 3) and (3, 3).
                maskPos = Vector3.Lerp(cell.transform.position, cell2.transform.position, 0.5f) + new Vector3 (0f, 0f, 0f);
		hudGameplay.SetMaskOverWorldObject (true, maskPos, 420f, 600f, textureMasks [0]);
		
		hudGameplay.BlockClickSet(true, true, null, true);		
		inputController.enabled = true;	
												
		// Blocks until the guided selection over cells (2, 2), (2, 3) and (2, 4) reaches
		// ST_BLOWING.
		yield return StartCoroutine(Do_SelectionFeatherCombo( new Vector2[] { new Vector2(2, 2), new Vector2(2, 3), new Vector2(2, 4)}, goodGems));
		
		inputController.enabled = false;	
        	
        	confirmBox.HideWindow ();        	        	
	        hudGameplay.PanelMaskSet (false, default(Rect));        	              
	        
	        gameLogic.customCheckInputEnded = null;
        	        	
                while (gameLogic.state != GameLogic.STATE.ST_DONOTHING)
			yield return null;
        	
        	// Re-enables the collider of every gem that has one, undoing the narrowing done for
        	// the guided selection.
        	gameLogic.GetAllGemsOnBoardByCondition(
                delegate(Gem g) {
                    if ((g) && (g.col != null))
                    {
                        g.col.enabled = true;
                        return true;
                    }
                    return false;
                   });
                                        	
		hudGameplay.pauseToggle.GetComponent<Collider2D>().enabled = true;
		hudGameplay.BlockClickSet( false, true, null, true);			        			        	
        	
        	inputController.enabled = true;
        	
        	gameLogic.allowHint = true;
        	
        	yield return new WaitForSeconds (0.5f);	       
	        yield return null;	      
    }

    private IEnumerator State_1_Exit()
    {
        yield return null;        
    }
    
    /// <summary>
    /// Each cellBoardPoses entry is cast to int and passed to getCell as its two coordinates; the
    /// path order is the order the player must select in.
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
			
		// Collects every gem not on the path and disables its collider, so only path cells can be
		// tapped.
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
		
		// Path cells also start disabled; only the first is switched on after StartGame.
		for (int i = 0; i < goodCells.Count; ++i)
		{
			goodCells[i].col.enabled = false;
        }	
        				
		// The line drawer animates along the path's world positions as a hint.
		lineDrawer.StartMove(cellPoses);
        bool isFeatherMoving = true;        
		
		yield return new WaitForSeconds(0.1f);
        
		gameLogic.StartGame();
        goodCells[0].col.enabled = true;
		
        List<Gem> selectedCells = gameLogic.GetSelectedCells();

		Gem cell = null;
		// Each frame: fade the hint out while a selection is in progress, restart it when the
		// selection count drops to 0, and gate the path cells.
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
			// Cell i (from 1) is tappable only while i <= selectedCells.Count: with 1 selected,
			// index 1 is on and index 2 off; with 2 selected, both are on. The list is fetched
			// once before the loop and its Count read every frame.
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
				// Outside ST_SELECTING every path cell after the first is locked, so a new
				// selection must start at the first cell.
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

		// Restores colliders on path cells after the first and on every collected off-path gem;
		// the first path cell stays enabled.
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

/*
 * A powerup that removes or weakens one clicked gem. Clicking its button while the game is idle
 * enters Working if charges remain; this gives the board to this power and saturates destroyable
 * gems. A second click on the button cancels. A gem click then picks a branch: a plain destroyable
 * gem is destroyed, mud loses a level or is destroyed at level 0, stone gains a level below 2 or
 * is destroyed, and a bomb is destroyed. Every gem click returns the machine to Ready or
 * NoCharges.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerRemoveOne : PowerupBase 
{	
	private GameLogic gameLogic;
	
	private Gem curClicked = null;
    
	void Awake()
	{
		fsm.SetState(EPowerStates.Ready);
	}
	
	void Start()
	{
		if (gameLogic == null)
		{
			gameLogic = FindObjectOfType<GameLogic>();
		}
	}
	
	public void State_Working_Enter()
	{		
		powerLogic.SetInactiveOthers(this);
		curClicked = null;
		
		gameLogic.state = GameLogic.STATE.ST_POWER_WORKING;
		
		// T_COLORFUL is named here, and it is also the one type that ClickedGem's first branch
		// refuses.
		gameLogic.SaturateAllDestroyable(true, new List<Gem.TYPE>() { Gem.TYPE.T_COLORFUL });
	}
	
	public override void ClickedGem(Gem clickedCell)
	{
		base.ClickedGem(clickedCell);

		if (fsm.currentState == EPowerStates.Working)
		{
			if (clickedCell != null)
            {
				// Set for any gem click, so a gem that matches no branch ends the power without
				// calling Use. The branches that queue a destruction override it with ST_BLOWING.
				gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;
                // Checked first, so a destroyable non-colorful gem always takes this branch,
                // whatever its TypeSolid.
                if (clickedCell.IsDestroyable() && clickedCell.Type != Gem.TYPE.T_COLORFUL)
				{
                    Use();

					clickedCell.SetBackground(false);

					gameLogic.SaturateAllDestroyable(false);
		
					gameLogic.AddGemsToDestroy(clickedCell, null, true);
                    gameLogic.state = GameLogic.STATE.ST_BLOWING;

					gameLogic.blowScreenEffect.PlayBlow(clickedCell.transform.position, 30, 0.25f, 0.15f, 0.45f, 0.2f, 10f);

                    MonoBehaviourSingleton<SndManager>.Instance.PlayGemBlow();
                }
				else if (clickedCell.TypeSolid == Gem.TYPE.T_MUD)
				{
					Use();

					Gem gem = clickedCell;
					
                    // Each use strips one mud level and adds score with a bubble effect. Only at
                    // level 0 is the gem itself destroyed, so a level 2 mud gem takes three uses.
                    if (gem.GetMudLevel() > 0)
                    {
						gem.mud.mudBlow.Play();
                        gem.SetMudLevel(gem.GetMudLevel() - 1);

                        BabelkiEffect babelki = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                        babelki.Init(Gem.TYPE.Y_WHITE, gem.transform.position, gameLogic.inGameUIScore.WorldPosition, true, null, 0.1f);
						gameLogic.inGameUIScore.AddScore(gem.GetScoreValue(), true);
						gameLogic.blowScreenEffect.PlayBlow(clickedCell.transform.position, 30, 0.25f, 0.15f, 0.45f, 0.2f, 10f);
                    }
					else
					{
						gameLogic.blowScreenEffect.PlayBlow(clickedCell.transform.position, 30, 0.25f, 0.15f, 0.45f, 0.2f, 10f);
						gameLogic.AddGemsToDestroy(gem, null, true);
                        gameLogic.state = GameLogic.STATE.ST_BLOWING;
					}

					gameLogic.SaturateAllDestroyable(false);
					MonoBehaviourSingleton<SndManager>.Instance.PlayRemoveMud();
				}
				else if (clickedCell.TypeSolid == Gem.TYPE.T_STONE)
				{
					Use();

					Gem gem = clickedCell;
					
                    // Stone counts upward instead. Levels below 2 go up by one, and at 2 or more
                    // the gem is destroyed, so a level 0 stone takes three uses.
                    if (gem.GetStoneLevel() < 2)
                    {
						gem.stone.stoneBlow.Play();
                        gem.SetStoneLevel(gem.GetStoneLevel() + 1);

                        BabelkiEffect babelki = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                        babelki.Init(Gem.TYPE.Y_WHITE, gem.transform.position, gameLogic.inGameUIScore.WorldPosition, true, null, 0.1f);
						gameLogic.inGameUIScore.AddScore(gem.GetScoreValue(), true);
						gameLogic.blowScreenEffect.PlayBlow(clickedCell.transform.position, 30, 0.25f, 0.15f, 0.45f, 0.2f, 10f);
                    }
					else
					{
						gameLogic.blowScreenEffect.PlayBlow(clickedCell.transform.position, 30, 0.25f, 0.15f, 0.45f, 0.2f, 10f);
						gameLogic.AddGemsToDestroy(gem, null, true);
                        gameLogic.state = GameLogic.STATE.ST_BLOWING;
					}

					gameLogic.SaturateAllDestroyable(false);
					MonoBehaviourSingleton<SndManager>.Instance.PlayRemoveMud();
				}
                else if(clickedCell.TypeSolid == Gem.TYPE.T_BOMB)
                {
                    Use();

                    Gem gem = clickedCell;

                    // A bomb is destroyed at once, with the same blow and sound as the mud branch.
                    gameLogic.blowScreenEffect.PlayBlow(clickedCell.transform.position, 30, 0.25f, 0.15f, 0.45f, 0.2f, 10f);
                    gameLogic.AddGemsToDestroy(gem, null, true);
                    gameLogic.state = GameLogic.STATE.ST_BLOWING;

                    gameLogic.SaturateAllDestroyable(false);
                    MonoBehaviourSingleton<SndManager>.Instance.PlayRemoveMud();
                }
		
				// Runs after every gem click, whether a branch matched or not.
				if (HasCharges())
				{
					fsm.SetState(EPowerStates.Ready);
				}
				else
				{
					fsm.SetState(EPowerStates.NoCharges);
				}
			}
		}
	}
	
	public void State_Working_Update()
	{
		// On game end this leaves Working but, unlike the other exits, does not change GameLogic's
		// state.
		if (gameLogic.IsEndGame())
		{		
			if (HasCharges())
			{
				fsm.SetState(EPowerStates.Ready);
			}
			else
			{
				fsm.SetState(EPowerStates.NoCharges);
			}
		}
	}

	public void State_Working_Exit()
	{
		if (curClicked != null)
		{
			curClicked.SetBackground(false);
		}
		curClicked = null;

		// Counterpart to the SetInactiveOthers call made when entering Working.
		powerLogic.SetProperStates(this);
	}

	// Update is called once per frame
	void Update () 
	{
		fsm.Update();
	}
	
	void OnClick()
	{		
		if (gameLogic.IsEndGame())
		{
			return;
		}

		if (gameLogic.state == GameLogic.STATE.ST_DONOTHING)
		{
			gameLogic.selectedPower = this;
			if (fsm.currentState == EPowerStates.Ready)
			{
				// Plays the click sound even when no charges remain, unlike the color power, which
				// plays it only with charges.
				MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
				if (HasCharges())
				{
					fsm.SetState(EPowerStates.Working);
				}
				else
				{
					fsm.SetState(EPowerStates.NoCharges);
				}
			}
		}
		else if (gameLogic.state == GameLogic.STATE.ST_POWER_WORKING)
		{
			// Cancelling applies only if this power is the one working. It clears the saturation
			// and returns the board to ST_CHECK_GAME.
			if (fsm.currentState == EPowerStates.Working)
			{
				MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
				gameLogic.SaturateAllDestroyable(false);
			
				if (HasCharges())
				{
					fsm.SetState(EPowerStates.Ready);
				}
				else
				{
					fsm.SetState(EPowerStates.NoCharges);
				}
				
				gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;			
			}
		}
	}
}

/*
 * A powerup that recolors gems. Clicking its button while the game is idle opens a color picker
 * and moves its state machine to Working. Picking a color highlights every gem of the other four
 * colors and dims the rest. Clicking a highlighted gem calls Use, keeps only gems of that gem's
 * type, and blows a wave from the board center. Each frame, the wave replaces gems with the picked
 * color as its radius reaches them. Once none are left and 1.5 seconds have passed, the machine
 * returns to Ready or NoCharges and GameLogic goes to ST_CHECK_GAME.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PowerChangeColor : PowerupBase 
{
	public Color colRed = Color.red;
	public Color colGreen = Color.green;
	public Color colBlue = Color.blue;
	public Color colYellow = Color.yellow;
    public Color colWhite = Color.white;

	public UIRamkaChangeColor uiRamkaChangeColor;
	
	private GameLogic gameLogic;
	
	private Gem curClicked = null;
	
	/// <summary>
	/// T_INVALID means no color has been picked yet. OnPickColor accepts a pick only while it holds
	/// this value, and ClickedGem ignores gem clicks until it changes.
	/// </summary>
	private Gem.TYPE colorPicked = Gem.TYPE.T_INVALID;

	/// <summary>
	/// Gems still to be recolored. It first holds every gem of the four unpicked colors, then only
	/// those matching the clicked gem's type, and entries are removed as they are replaced.
	/// </summary>
	private List<Gem> possibleGems = new List<Gem>();

	private bool isChangingColor = false;
    
	public Gem GetCurClicked(){return curClicked;}
	public Gem.TYPE GetColorPicked(){return colorPicked;}
	public bool IsChangingColor(){return isChangingColor;}
	
	/// <summary>
	/// Radius of the recolor wave around posCenter, growing by 15 units per second. Only
	/// State_Working_Exit resets it.
	/// </summary>
	private float distance = 0f;
	private Vector3 posCenter = Vector3.zero;
	private float timerToExit = 0f;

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

		uiRamkaChangeColor.gameObject.SetActive(true);
	}
	
	public void State_Working_Enter()
	{
		// Deactivates the other powers, clears any earlier pick, and gives the board to this power
		// through ST_POWER_WORKING.
		powerLogic.SetInactiveOthers(this);

		colorPicked = Gem.TYPE.T_INVALID;
		isChangingColor = false;
		curClicked = null;
		
		possibleGems.Clear();

		gameLogic.state = GameLogic.STATE.ST_POWER_WORKING;
		
		posCenter = Vector3.zero;
		timerToExit = 0f;
		
		EnableGlow();
	}
	
	public override void ClickedGem(Gem clickedCell)
	{
		base.ClickedGem(clickedCell);

		if (fsm.currentState == EPowerStates.Working)
		{
			// Gem clicks do nothing until a color is picked, and while the picker's alpha tween
			// factor is above zero.
			if (colorPicked == Gem.TYPE.T_INVALID || uiRamkaChangeColor.tweenAlpha.tweenFactor > 0)
			{
				return;
			}

            Debug.Log("Picked " + colorPicked);

            if (clickedCell != null)
            {
				// Only a highlighted gem starts the change, and only once per activation. The
				// isChangingColor flag stops a second click from calling Use again.
				if (possibleGems.Contains(clickedCell) && isChangingColor == false)
				{
                    isChangingColor = true;
                    
                    Use();

					// Gives every destroyable gem its basic look and a white tint, undoing the
					// dimming applied in OnPickColor.
					gameLogic.GetAllGemsOnBoardByCondition(g => {
														   
						if (g != null && g.IsDestroyable()) 
						{                            
                            g.EnableBasic();
                            g.Colorized(Color.white);
                            return true;
						}
														   
                        return false;
					});
					
					// Narrows the targets to the clicked gem's type. For example, picking red and
					// then clicking a blue gem leaves only the blue gems, which will turn red.
					possibleGems.RemoveAll(g => g.Type != clickedCell.Type);

					Vector2 p1 = Camera.main.WorldToViewportPoint(GameLogic.boardCorners[0]);
					Vector2 p2 = Camera.main.WorldToViewportPoint(GameLogic.boardCorners[1]);
					Vector2 p3 = Camera.main.WorldToViewportPoint(GameLogic.boardCorners[2]);
					Vector2 p4 = Camera.main.WorldToViewportPoint(GameLogic.boardCorners[3]);					
					
					// The wave starts at the midpoint of corners 0 and 2.
					posCenter = Vector3.Lerp(GameLogic.boardCorners[0], GameLogic.boardCorners[2], 0.5f);

					// The blow radius is twice the viewport-space distance between corners 0 and
					// 2.
					float dist = (p1-p3).magnitude * 2;

					gameLogic.blowScreenEffect.PlayBlow(posCenter, 20, 0.5f, 0.7f, dist, 0.02f, 10f);

					Color newCol = colWhite;
					// Maps the picked type to its inspector color for the screen tint; any type
					// not listed keeps white.
					switch (colorPicked)
					{
					case Gem.TYPE.T_RED:
						{
							newCol = colRed;
							break;
						}
					case Gem.TYPE.T_GREEN:
						{
							newCol = colGreen;
							break;
						}
					case Gem.TYPE.T_BLUE:
						{
							newCol = colBlue;
							break;
						}
					case Gem.TYPE.T_YELLOW:
						{
							newCol = colYellow;
							break;
						}
					case Gem.TYPE.Y_WHITE:
						{
                            newCol = colWhite;
                            break;
						}
					}

					gameLogic.blowScreenColorChange.PlayBlow(posCenter, 1f, 2f, 0.3f, newCol);
				}
				
				// Reached only when the clicked gem was not a target. It restores every gem and
				// leaves Working without calling Use.
				if (isChangingColor == false)
				{
					gameLogic.GetAllGemsOnBoardByCondition(g => {
														
						if (g != null && g.IsDestroyable()) 
						{
                            g.EnableBasic();
                            g.Colorized(Color.white);
                            return true;
						}
														
                        return false;
					});
		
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

	public void State_Working_Update()
	{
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
			
			return;
		}

		if (isChangingColor)
		{
			// Squared lengths are compared to avoid a square root. With the radius starting at
			// zero, a gem 3 units away (9 squared) is replaced once the radius passes 3, after 0.2
			// seconds.
			distance += 15 * Time.deltaTime;	
			timerToExit += Time.deltaTime;

			Gem cell = null;
			// Iterating backwards keeps RemoveAt from shifting entries not yet visited.
			for (int i = possibleGems.Count - 1; i >= 0; i--)
			{
				cell = possibleGems[i];

				float dist = (cell.transform.position - posCenter).sqrMagnitude;
				if (distance * distance > dist)
				{				
					Gem g = gameLogic.AddGemOnBoard(cell.X, cell.Y, colorPicked);			
                	possibleGems.RemoveAt(i);
                }
			}
			
			// The 1.5-second minimum keeps the power in Working even if the wave has already
			// finished.
			if (possibleGems.Count <= 0 && timerToExit >= 1.5f)
			{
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

	public void State_Working_Exit()
	{
		// Clears every per-use field, stops coroutines on this component and resets the radius, so
		// the next wave starts from zero.
		if (curClicked != null)
		{
			curClicked.SetBackground(false);
		}
		curClicked = null;

		DisableGlow();
		StopAllCoroutines();
		gameLogic.ColorizedSelect(true);
		colorPicked = Gem.TYPE.T_INVALID;
		isChangingColor = false;
		curClicked = null;

		possibleGems.Clear();

		distance = 0f;
		posCenter = Vector3.zero;
		timerToExit = 0f;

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

		// Ignored while a wave is running, so a recolor can't be cancelled part way.
		if (isChangingColor)
		{
			return;
		}
		
		// From idle, this records the power as selected and, with charges left, opens the picker
		// and enters Working. In ST_POWER_WORKING, a click on the power that is working cancels it
		// and returns the board to ST_CHECK_GAME.
		if (gameLogic.state == GameLogic.STATE.ST_DONOTHING)
		{
			gameLogic.selectedPower = this;
			
			if (fsm.currentState == EPowerStates.Ready)
			{
				if (HasCharges())
				{
					MonoBehaviourSingleton<SndManager>.Instance.PlayClickBtn();
					uiRamkaChangeColor.OpenWindow();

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
			if (fsm.currentState == EPowerStates.Working)
			{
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
	
	public void ExirPower()
	{
		// Leaves Working without recoloring and hides the picker; in any other state it does
		// nothing.
		if (fsm.currentState == EPowerStates.Working)
        {            
        	if (HasCharges())
            {
            	fsm.SetState(EPowerStates.Ready);
            }
            else
            {
            	fsm.SetState(EPowerStates.NoCharges);
            }
			
			gameLogic.state = GameLogic.STATE.ST_CHECK_GAME;
            colorPicked = Gem.TYPE.T_INVALID;

			uiRamkaChangeColor.HideWindow();
		}
	}

	public void OnClickColor_Red()
	{
		OnPickColor(Gem.TYPE.T_RED);
	}

	public void OnClickColor_Green()
	{
		OnPickColor(Gem.TYPE.T_GREEN);
	}

	public void OnClickColor_Blue()
	{
		OnPickColor(Gem.TYPE.T_BLUE);
	}

	public void OnClickColor_White()
	{
		OnPickColor(Gem.TYPE.Y_WHITE);
	}

	public void OnClickColor_Yellow()
	{
		OnPickColor(Gem.TYPE.T_YELLOW);
	}

	void OnPickColor(Gem.TYPE pick)
	{
		if (fsm.currentState == EPowerStates.Working)
		{
			if (colorPicked != Gem.TYPE.T_INVALID)
			{
				return;
			}
			
			// Every type except the picked one becomes a target color. For example, picking T_RED
			// targets green, blue, white and yellow gems.
			List<Gem.TYPE> possibleColors = new List<Gem.TYPE>() {Gem.TYPE.T_RED, Gem.TYPE.T_GREEN, Gem.TYPE.T_BLUE, Gem.TYPE.Y_WHITE, Gem.TYPE.T_YELLOW};
			
			colorPicked = pick;
			possibleColors.Remove(colorPicked);

			possibleGems = gameLogic.GetAllGemsOnBoardByTypes(possibleColors);		
			gameLogic.SaturateGems(possibleGems);
			
			// Dims every destroyable gem whose type is not a target, such as those already of the
			// picked color.
			List<Gem> toColorize = gameLogic.GetAllGemsOnBoardByCondition(
				(check) => {
					
				if (check == null || check.IsDestroyable() == false || possibleColors.Contains(check.Type))
				{
					return false;
				}		
					
				if (check != null)
				{
					// dim			
					check.Colorized(Declarations.GEM_OTHER_SEL);
				}
				
				return true;
			});

			uiRamkaChangeColor.HideWindow();
		}
	}
	
	IEnumerator Do_Colorize(List<Gem> toColorize, Color newColor)
	{					
		if (toColorize == null || toColorize.Count <= 0)
		{
			yield break;
		}
		
		float fac = 0f;
		float duration = .5f;		
        
        Gem g = null;		

		// Fades over 0.5 seconds, starting from white, or from the dim color when the target is
		// white. fac is clamped at 1, so the last frame applies the target color exactly.
		Color fromCol = newColor == Color.white ? Declarations.GEM_OTHER_SEL : Color.white;

		while (fac < 1)
		{
			fac += (Time.deltaTime / duration);
			fac = Mathf.Min(fac, 1);
			
			Color col = Color.Lerp(fromCol, newColor, fac);

			for (int i = 0; i < toColorize.Count; i++ )
			{			
				g = toColorize[i];					
				
                g.SetColor(col);
			}

			yield return null;
		}
	}
}

/*
 * Builds, refills and dims the match board held in BoardArr, with dark and ash overlays kept in
 * BoardArrDarks and BoardArrAshes. A level layout from a BoardDrawerSO is turned into gems cell by
 * cell. Each gravity pass then moves gems down or diagonally, detects landings, applies the
 * pending power to the gem landing on the last selected spot and spawns new gems, some of them
 * clocks, keys or bombs. Landing detection depends on fallingCells together with each gem's
 * UpdateFall flag, which every pass sets and then clears. Other helpers count destroyed gems, pick
 * a power from the selection length and tint or saturate gems.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameLogic : ASimpleSingleton<GameLogic>
{
	#region CreateGameBoard
		/// <summary>
		/// Fills every BoardArr cell from the drawer layout. Hole, invalid and dark cells get a
		/// spawn-table gem, and mud and ash cells get the drawer's forced gem or a random one. Any
		/// other type gets a gem of exactly that type. A null boardDrawer leaves the board
		/// untouched.
		/// </summary>
		void CreateGemsFromBoardDrawer(BoardDrawerSO boardDrawer)
		{
			if (boardDrawer == null)
				return;
			for (int i = 0; i < BoardArr.GetLength(0); i++)
			{
				for (int j = 0; j < BoardArr.GetLength(1); j++)
				{
					var curType = boardDrawer.GetCell(i, j);
					Gem randomGem = null;

					// These cell types carry no gem of their own, so the underlying gem comes from
					// currentGamePlay's spawn table, or from GemsManager's default pick when no
					// gameplay is set.
					if (curType == Gem.TYPE.T_HOLE || curType == Gem.TYPE.T_INVALID || curType == Gem.TYPE.T_DARK)
					{
						if (currentGamePlay != null)
						{
							var currSpawn = currentGamePlay.GetRandomSpawn(true);
							
							if (currSpawn != null)
							{
								randomGem = GemsManager.Instance.GetGemByType(currSpawn.gemType);
							}
						}
						else
						{
							randomGem = GemsManager.Instance.GetGem();
						}
					}
					else if (curType == Gem.TYPE.T_MUD || curType == Gem.TYPE.T_ASH)
					{
						var forceType = boardDrawer.GetForceGem(i, j);
						// A forced type of zero or less means "no forced gem" and falls through to
						// the random spawn.
						if (forceType > 0)
							randomGem = GemsManager.Instance.GetGemByType((Gem.TYPE)forceType);
						else if (currentGamePlay != null)
						{
							var currSpawn = currentGamePlay.GetRandomSpawn(true);

							if (currSpawn != null)
							{
								randomGem = GemsManager.Instance.GetGemByType(currSpawn.gemType);
							}
						}
						else
						{
							randomGem = GemsManager.Instance.GetGem();
						}
					}
					else
					{
						randomGem = GemsManager.Instance.GetGemByType(curType);
					}
					BoardArr[i, j] = randomGem;
					// A null gem (no spawn entry) leaves the cell empty and skips initialisation,
					// params and powers.
					if (randomGem == null)
						continue;

					if (curType == Gem.TYPE.T_HOLE)
					{
						BoardArr[i, j].InitHole(i, j);
					}
					else if (curType == Gem.TYPE.T_MUD)
					{
						// The gem under the mud is initialised first, because AddGemOnBoard reads
						// it as prevGem and wraps it in the new mud gem, which then replaces it in
						// BoardArr.
						BoardArr[i, j].InitRegular(i, j, false);
						AddGemOnBoard(i, j, Gem.TYPE.T_MUD);
					}
					else if (curType == Gem.TYPE.T_ASH)
					{
						randomGem.InitRegular(i, j, false);
						// Ash goes to BoardArrAshes, so the regular gem stays in BoardArr beneath
						// it.
						AddGemOnBoard(i, j, Gem.TYPE.T_ASH);
					}
					else if (curType == Gem.TYPE.T_LIGHTBULB)
					{
						BoardArr[i, j].InitLightBulb(i, j, false);
					}
					else if (curType == Gem.TYPE.T_PUZZLE)
					{
						BoardArr[i, j].InitPuzzle(i, j, false, currentGamePlay.GetTask_Puzzles());
					}
					else if (curType == Gem.TYPE.T_BOMB)
					{
						randomGem.InitBomb(i, j, false);
						// Guarding with Contains keeps bombsAdded free of duplicates; its Count is
						// compared to MAX_BOMBS during spawning.
						if (!bombsAdded.Contains(randomGem))
							bombsAdded.Add(randomGem);
					}
					else
					{
						BoardArr[i, j].InitRegular(i, j, false);
					}

					//ADD PARAM
					int param = boardDrawer.GetCellParam(i, j);
					// A param of -1 means the drawer set no level for this cell. For mud, getCell
					// runs after AddGemOnBoard and so reaches the mud gem that call stored, while
					// ash levels go through the ash layer.
					if (param != -1)
					{
						if (curType == Gem.TYPE.T_MUD)
						{
							getCell(i, j).SetMudLevel(param);
						}
						else if (curType == Gem.TYPE.T_STONE)
						{
							getCell(i, j).SetStoneLevel(param);
						}
						else if (curType == Gem.TYPE.T_ASH)
						{
							getCellFromAsh(i, j).SetAshLevel(param);
						}
						else if (curType == Gem.TYPE.T_LIGHTBULB)
						{
							getCell(i, j).SetLightBulbLevel(param);
						}
						else if (curType == Gem.TYPE.T_BOMB)
						{
							getCell(i, j).SetBombLevel(param);
						}
						else if (curType == Gem.TYPE.T_HOLE)
						{
							// For holes the param picks a role instead of a level: 0 marks a
							// teleport, 1 a spawner, and any other value leaves the hole plain.
							if (param == 0)
							{
								getCell(i, j).isTeleport = true;
							}
							else if (param == 1)
							{
								getCell(i, j).isSpawner = true;
							}
						}
					}
				
					//ADD GEM POWER
					GemRenderer.POWER power = (GemRenderer.POWER)boardDrawer.GetGemPower(i, j);
					if (power != GemRenderer.POWER.NONE)
					{
						getCell(i, j).EnablePower(power);
					}
				}
			}
		}
	#endregion
	#region Updates

	/// <summary>
	/// Runs one gravity step. A movable gem that is not mid-move drops to the row GetAvailableY
	/// finds, or else slides diagonally. Y grows downward, so the rows are scanned bottom-up,
	/// letting lower gems vacate cells before the gems above them are tested.
	/// </summary>
	void updateFallingCells()
	{
		for (int X = 0; X < width; X++)
		{
			for (int Y = height - 1; Y >= 0; Y--)
			{
				Gem curCell = getCell(X, Y); // Gets Current Falling Cell
				if (curCell == null)
					continue; // if null Iterate To Next Position
				if (!curCell.IsMoveAble())
					continue;
				if (curCell.Move)
					continue;

				// The gem's own X picks the diagonal preference: columns 0 to 3 try left first,
				// the others try right first. Apart from that order, the two branches do the same
				// work.
				bool isCellEffectedByGravity = curCell.X <= 3;
				if (isCellEffectedByGravity)
				{
					// -1 means nothing below is free. Any other value is the row the gem jumps to
					// in this pass.
					int availableIndex = GetAvailableY(X, Y + 1); // Gets Available Place to Move
					if (availableIndex != -1)
					{
						BoardArr[X, Y] = null;
						BoardArr[X, availableIndex] = curCell;	// Moves Falling Cell To Another Cell if Exists Available Place
						curCell.SetPosition(X, availableIndex, true);
						curCell.ChangePos(X, availableIndex);
						curCell.UpdateFall = true;
						if (!fallingCells.Contains(curCell))
							fallingCells.Add(curCell);
					}
					else
					{
						// The diagonal target must be free, and the cell directly above it must be
						// empty or immovable. A movable gem there would fill the slot by falling
						// straight down, so it takes priority over a slide. Because of the &&, the
						// side cell is read only after isFieldAvailable accepts the diagonal
						// target.
						bool isLeftAvailable = isFieldAvailable(X - 1, Y + 1);
						bool isRightAvailable = isFieldAvailable(X + 1, Y + 1);
						bool canFallLeft = isLeftAvailable && ((BoardArr[X - 1, Y] == null) || (BoardArr[X - 1, Y] != null && !BoardArr[X - 1, Y].IsMoveAble()));
						bool canFallRight = isRightAvailable && ((BoardArr[X + 1, Y] == null) || (BoardArr[X + 1, Y] != null && !BoardArr[X + 1, Y].IsMoveAble()));

						if (canFallLeft)
						{
							BoardArr[X, Y] = null;
							BoardArr[X - 1, Y + 1] = curCell;	// Moves Falling Cell To Another Cell if Exists Available Place
							curCell.ChangePos(X - 1, Y + 1);
							curCell.UpdateFall = true;
							if (!fallingCells.Contains(curCell))
								fallingCells.Add(curCell);
						}
						else if (canFallRight)
						{
							BoardArr[X, Y] = null;
							BoardArr[X + 1, Y + 1] = curCell;	// Moves Falling Cell To Another Cell if Exists Available Place
							curCell.ChangePos(X + 1, Y + 1);
							curCell.UpdateFall = true;
							if (!fallingCells.Contains(curCell))
								fallingCells.Add(curCell);
						}
						else if (curCell.UpdateFall == false && fallingCells.Contains(curCell)) // No Available Field to Move on Y + 1
						{
							curCell.EndMove();
							// A key landing on the bottom row leaves the board and is counted.
							// Example: reqValue 5 and curValue 3 give diffKeys 2, so with two or
							// fewer keys in use on a Keys level, addKeyCount grows and another key
							// is queued for spawning.
							if (curCell.Type == Gem.TYPE.T_KEY && curCell.Y == (height - 1))
							{
								BoardArr[X, Y] = null;
								curCell.EndKeyFall(X, Y + 2);

								inGameRamka.UpdateGemField(Gem.TYPE.T_KEY);
								int curKeysCount = GemsManager.Instance.GetKeysInUse().Count;
								Task_CollectGems keysTask = currentGamePlay.GetTask_CollectGems().Find(t => t.type == Gem.TYPE.T_KEY);
								if (keysTask != null)
								{
									int diffKeys = keysTask.reqValue - keysTask.curValue;
									if (diffKeys > 0 && currentGamePlay.gameplayType == GamePlayType.Keys)
									{
										if (curKeysCount <= diffKeys)
											addKeyCount++;
									}
								}
							}
							else
							{
								curCell.PlayFallDownEffect(UnityEngine.Random.Range(0, 2));
							}
							fallingCells.Remove(curCell);
							// The power earned by the last selection goes only to the gem that
							// lands on the last selected position, and only when at least three
							// gems were selected.
							if (!useInstantSpawnPower)
							{
								if (selectedCellsInfo.Count < 1)
									continue;
								GemInfo lastInfo = selectedCellsInfo[selectedCellsInfo.Count - 1];
								bool condition = false;
								if (currentPower != GemRenderer.POWER.NONE)
								{
									if (curCell.CanHavePower() && selectedCellsInfo.Count >= 3)
									{
										if (curCell.X == lastInfo.pos.x && curCell.Y == lastInfo.pos.y)
										{
											condition = true;
										}
									}
								}

								if (condition)
								{
									if (currentPower == GemRenderer.POWER.COLORFUL)
									{
										// A colorful power replaces the landed gem with a colorful
										// gem, unless that gem is already colorful.
										if (curCell.TypeSolid != Gem.TYPE.T_COLORFUL)
										{
											Gem gem = AddGemOnBoard(curCell.X, curCell.Y, Gem.TYPE.T_COLORFUL);
											gem.PlayFallDownEffect(UnityEngine.Random.Range(0, 2));
										}
									}
									else
									{
										// A gem that already holds a line power is upgraded,
										// because currentPower itself is rewritten to HOR_VER
										// before it is applied.
										if (curCell.PowerType == GemRenderer.POWER.HORIZONTAL || curCell.PowerType == GemRenderer.POWER.VERTICAL)
										{
											currentPower = GemRenderer.POWER.HOR_VER;
										} 
										else if (curCell.PowerType == GemRenderer.POWER.HOR_VER)
										{
											currentPower = GemRenderer.POWER.HOR_VER;
										}								
										curCell.EnablePower(currentPower);
									}
								}
							}
						}
					}
				}
				else
				{
					int availableIndex = GetAvailableY(X, Y + 1); // Gets Available Place to Move
					if (availableIndex != -1)
					{
						BoardArr[X, Y] = null;
						BoardArr[X, availableIndex] = curCell;	// Moves Falling Cell To Another Cell if Exists Available Place
						curCell.SetPosition(X, availableIndex, true);
						curCell.ChangePos(X, availableIndex);
						curCell.UpdateFall = true;
						if (!fallingCells.Contains(curCell))
							fallingCells.Add(curCell);
					}
					else
					{
						bool isLeftAvailable = isFieldAvailable(X - 1, Y + 1);
						bool isRightAvailable = isFieldAvailable(X + 1, Y + 1);
						bool canFallLeft = isLeftAvailable && ((BoardArr[X - 1, Y] == null) || (BoardArr[X - 1, Y] != null && !BoardArr[X - 1, Y].IsMoveAble()));
						bool canFallRight = isRightAvailable && ((BoardArr[X + 1, Y] == null) || (BoardArr[X + 1, Y] != null && !BoardArr[X + 1, Y].IsMoveAble()));

						if (canFallRight)
						{
							BoardArr[X, Y] = null;
							BoardArr[X + 1, Y + 1] = curCell;	// Moves Falling Cell To Another Cell if Exists Available Place
							curCell.ChangePos(X + 1, Y + 1);
							curCell.UpdateFall = true;
							if (!fallingCells.Contains(curCell))
								fallingCells.Add(curCell);
						}
						else if (canFallLeft)
						{
							BoardArr[X, Y] = null;
							BoardArr[X - 1, Y + 1] = curCell;	// Moves Falling Cell To Another Cell if Exists Available Place
							curCell.ChangePos(X - 1, Y + 1);
							curCell.UpdateFall = true;
							if (!fallingCells.Contains(curCell))
								fallingCells.Add(curCell);
						}
						else if (curCell.UpdateFall == false && fallingCells.Contains(curCell)) // No Available Field to Move on Y + 1
						{
							curCell.EndMove();
							if (curCell.Type == Gem.TYPE.T_KEY && curCell.Y == (height - 1))
							{
								BoardArr[X, Y] = null;
								curCell.EndKeyFall(X, Y + 2);
								
								inGameRamka.UpdateGemField(Gem.TYPE.T_KEY);
								int curKeysCount = GemsManager.Instance.GetKeysInUse().Count;
								Task_CollectGems keysTask = currentGamePlay.GetTask_CollectGems().Find(t => t.type == Gem.TYPE.T_KEY);
								if (keysTask != null)
								{
									int diffKeys = keysTask.reqValue - keysTask.curValue;
									if (diffKeys > 0 && currentGamePlay.gameplayType == GamePlayType.Keys)
									{
										if (curKeysCount <= diffKeys)
											addKeyCount++;
									}
								}
							}
							else
							{
								curCell.PlayFallDownEffect(UnityEngine.Random.Range(0, 2));
							}
							fallingCells.Remove(curCell);
							if (!useInstantSpawnPower)
							{
								if (selectedCellsInfo.Count < 1)
									continue;
								GemInfo lastInfo = selectedCellsInfo[selectedCellsInfo.Count - 1];
								bool condition = false;
								if (currentPower != GemRenderer.POWER.NONE)
								{
									if (curCell.CanHavePower() && selectedCellsInfo.Count >= 3)
									{
										if (curCell.X == lastInfo.pos.x && curCell.Y == lastInfo.pos.y)
										{
											condition = true;
										}
									}
								}

								if (condition)
								{
									if (currentPower == GemRenderer.POWER.COLORFUL)
									{
										if (curCell.TypeSolid != Gem.TYPE.T_COLORFUL)
										{
											Gem gem = AddGemOnBoard(curCell.X, curCell.Y, Gem.TYPE.T_COLORFUL);
											gem.PlayFallDownEffect(UnityEngine.Random.Range(0, 2));
										}
									}
									else
									{
										if (curCell.PowerType == GemRenderer.POWER.HORIZONTAL || curCell.PowerType == GemRenderer.POWER.VERTICAL)
										{
											currentPower = GemRenderer.POWER.HOR_VER;
										}
										else if (curCell.PowerType == GemRenderer.POWER.HOR_VER)
										{
											currentPower = GemRenderer.POWER.HOR_VER;
										}								
										curCell.EnablePower(currentPower);
									}
								}
							}
						}
					}
				}
			}
		}

		// Clearing the flags makes next pass's "UpdateFall == false" test mean "did not move since
		// this pass".
		foreach (Gem gem in fallingCells)
		{
			gem.UpdateFall = false;
		}

		// Collects spawn slots as parallel X/Y lists: first the entry cell below each column top,
		// otherwise free cells directly under a spawner gem. A row already present in availableYs,
		// from any column, is not added again.
		var availableXs = new List<int>();
		var availableYs = new List<int>();
		for (int i = 0; i < width; i++)
		{
			int availableSpawnY = GetAvailableY(i, 0);
			if (availableSpawnY != -1)
			{
				availableXs.Add(i);
				availableYs.Add(availableSpawnY);
				continue;
			}
			else
			{
				for (int j = 1; j < height; j++)
				{
					if (isFieldAvailable(i, j) && !availableYs.Contains(j))
					{
						Gem prevGem = BoardArr[i, j - 1];
						if (prevGem != null && prevGem.isSpawner)
						{
							availableXs.Add(i);
							availableYs.Add(j);
						}
					}
				}
			}
		}
		// Shuffles the pairs so the clock, key and bomb placed in the first slots land in random
		// columns. X and Y are swapped together to keep pairs matched, and up to three rerolls
		// avoid swapping an index with itself.
		if (availableXs.Count > 1)
		{
			int iterCount = 0;
			//mix them
			for (int i = 0; i < availableXs.Count; i++)
			{
				int tempX = availableXs[i];
				int newIndex = UnityEngine.Random.Range(0, availableXs.Count);
				while (newIndex == i && iterCount < 3)
				{
					newIndex = UnityEngine.Random.Range(0, availableXs.Count);
					iterCount++;
				}
				availableXs[i] = availableXs[newIndex];
				availableXs[newIndex] = tempX;

				tempX = availableYs[i];
				availableYs[i] = availableYs[newIndex];
				availableYs[newIndex] = tempX;

				iterCount = 0;
			}
		}

		// Once the game has ended, only ordinary gems are spawned.
		if (END_GAME)
		{
			addClock = false;
			canAddKey = false;
			bombLogic.curSpawnCount = 0;
		}

		for (int i = 0; i < availableXs.Count; i++)
		{
			int x = availableXs[i];
			int y = availableYs[i];
			
			// At most one clock is spawned per pass, because addClock is reset once it is placed.
			// Keys continue one per slot until addKeyCount drops to zero.
			if (addClock)
			{
				BoardArr[x, y] = GemsManager.Instance.GetGemByType(Gem.TYPE.T_CLOCK);
				if (!clocksAdded.Contains(BoardArr[x, y]))
					clocksAdded.Add(BoardArr[x, y]);
				addClock = false;
			}
			else if (canAddKey)
			{
				BoardArr[x, y] = GemsManager.Instance.GetGemByType(Gem.TYPE.T_KEY);
				addKeyCount--;
				if (addKeyCount <= 0)
				{
					canAddKey = false;
				}
			}
			else
			{
				// Bombs spawn only while some are pending and bombsAdded is below MAX_BOMBS. While
				// more slots remain than pending bombs, each slot is a near coin flip. Example: 4
				// slots and curSpawnCount 2 give flips at i=0 and i=1, but once remaining slots
				// equal the pending count, every one gets a bomb.
				if (bombLogic.curSpawnCount > 0 && bombsAdded.Count < bombLogic.MAX_BOMBS)
				{
					bool spawnBomb = true;
					if (availableXs.Count - i > bombLogic.curSpawnCount)
					{
						if (UnityEngine.Random.value >= 0.499f)
						{
							spawnBomb = false;
						}
					}
					if (spawnBomb)
					{
						var bomb = GemsManager.Instance.GetGemByType(Gem.TYPE.T_BOMB);
						if (!bombsAdded.Contains(bomb))
							bombsAdded.Add(bomb);
						BoardArr[x, y] = bomb;
						bombLogic.curSpawnCount--;
					}
					else
					{
						if (currentGamePlay != null)
						{
							var currSpawn = currentGamePlay.GetRandomSpawn(false);

							if (currSpawn != null)
							{
								BoardArr[x, y] = GemsManager.Instance.GetGemByType(currSpawn.gemType);
							}
							else
							{
								// An empty spawn result leaves the slot empty for this pass.
								BoardArr[x, y] = null;
							}
						}
						else
						{
							BoardArr[x, y] = GemsManager.Instance.GetGem();
						}
					}
				}
				else
				{
					if (currentGamePlay != null)
					{
						var currSpawn = currentGamePlay.GetRandomSpawn(false);

						if (currSpawn != null)
						{
							BoardArr[x, y] = GemsManager.Instance.GetGemByType(currSpawn.gemType);
						}
						else
						{
							BoardArr[x, y] = null;
						}
					}
					else
					{
						BoardArr[x, y] = GemsManager.Instance.GetGem();
					}
				}
			}

			if (BoardArr[x, y] != null)
			{
				// New gems are initialised at the slot and added to fallingCells, so later passes
				// move them and detect their landing like any other gem. Spawned bombs take the
				// current bombLogic level.
				BoardArr[x, y].InitRegular(x, y, true);
				BoardArr[x, y].ChangePos(x, y);
				if (BoardArr[x, y].TypeSolid == Gem.TYPE.T_BOMB)
					BoardArr[x, y].SetBombLevel(bombLogic.bombLevel);
				fallingCells.Add(BoardArr[x, y]);
			}
		}
	}

	#endregion
	#region DestroyLogic

	/// <summary>
	/// Chooses the power from selectionCount, not from selectedGems.Count. Thresholds are tested
	/// from colorful down to single-line, so the first one reached wins. Fewer than three selected,
	/// or a count below every threshold, gives NONE.
	/// </summary>
	GemRenderer.POWER CheckPowerup(List<Gem> selectedGems)
	{
		if (selectionCount < 3)
		{
			return GemRenderer.POWER.NONE;
		}
		else if (selectionCount >= color_PowerReq)
		{
			return GemRenderer.POWER.COLORFUL;
		}
		else if (selectionCount >= cross_PowerReq)  
		{
			return GemRenderer.POWER.HOR_VER;
		}
		else if (selectionCount >= hor_ver_PowerReq) 
		{
			// A line power follows the direction of the last step. Example: last gem (4,2) after
			// (3,2) gives res (1,0), so HORIZONTAL. These indexes need selectedGems to hold at
			// least two gems, or three when the last step is diagonal.
			Gem lastSelected = selectedGems[selectedGems.Count - 1];
			Gem nmlastSelect = selectedGems[selectedGems.Count - 2];
			var res = new Vector2((float)lastSelected.X, (float)lastSelected.Y) - 
				new Vector2((float)nmlastSelect.X, (float)nmlastSelect.Y);
			res = GemInfo.GetAbsPos(res);
			// A diagonal step has equal extents, so the third-last gem is used instead. Example:
			// (4,3) after (3,2) is diagonal, and against (2,2) the offset is (2,1), so HORIZONTAL.
			// If both are diagonal, the result defaults to HORIZONTAL.
			if (res.x == res.y)
			{
				nmlastSelect = selectedGems[selectedGems.Count - 3];
				res = new Vector2((float)lastSelected.X, (float)lastSelected.Y) -
					new Vector2((float)nmlastSelect.X, (float)nmlastSelect.Y);
				res = GemInfo.GetAbsPos(res);
			}
			
			if (res.x > res.y)
			{
				return GemRenderer.POWER.HORIZONTAL;
			}
			else if (res.x < res.y)
			{
				return GemRenderer.POWER.VERTICAL;
			}

			return GemRenderer.POWER.HORIZONTAL;
		}
		else
		{
			return GemRenderer.POWER.NONE;
		}
	}

	#endregion

	#region Saturate Logic

	/// <summary>
	/// Adds value to the destroy counter for the gem's type. Types without a case are ignored, so
	/// new countable types need a case added here.
	/// </summary>
	public void AddDestroyGemCount(Gem.TYPE type, int value = 1)
	{
		switch (type)
		{
			case Gem.TYPE.T_BLUE:
				BlueDestroyedCount += value;
				break;
			case Gem.TYPE.T_COLORFUL:
				ColorfulDestroyedCount += value;
				break;
			case Gem.TYPE.T_GREEN:
				GreenDestroyedCount += value;
				break;
			case Gem.TYPE.T_MUD:
				MudDestroyedCount += value;
				break;
			case Gem.TYPE.T_RED:
				RedDestroyedCount += value;
				break;
			case Gem.TYPE.T_YELLOW:
				YellowDestroyedCount += value;
				break;
			case Gem.TYPE.Y_WHITE:
				WhiteDestroyedCount += value;
				break;
			case Gem.TYPE.T_DARK:
				DarkDestroyedCount += value;
				break;
			case Gem.TYPE.T_ASH:
				AshDestroyedCount += value;
				break;
			case Gem.TYPE.T_BOMB:
				BombDestroyedCount += value;
				break;
		}
	}

	/// <summary>
	/// Scans only BoardArr, so overlays in the dark and ash layers are not included.
	/// </summary>
	List<Gem> GetDestroyableGemsOnBoard()
	{
		List<Gem> result = new List<Gem>();
		for (int i = 0; i < BOARD_WIDTH; i++)
		{
			for (int j = 0; j < BOARD_HEIGHT; j++)
			{
				Gem curCell = BoardArr[i, j];
				if (curCell != null && curCell.IsDestroyable())
				{
					result.Add(curCell);
				}
			}
		}
		return result;
	}
	/// <summary>
	/// y is used unchecked, so it must be a valid row index.
	/// </summary>
	List<Gem> GetDestroyableHorizontalLine(int y)
	{
		List<Gem> result = new List<Gem>();
		for (int i = 0; i < BOARD_WIDTH; i++)
		{
			Gem curCell = BoardArr[i, y];
			if (curCell != null && curCell.IsDestroyable())
			{
				result.Add(curCell);
			}
		}
		return result;
	}

	/// <summary>
	/// Places a new gem of gemType at (X, Y) and returns it. Out-of-range coordinates return null
	/// and change nothing. The previous gem's power is read before that gem is cleaned, so the
	/// replacement inherits any line power; colorful and NONE are not carried over.
	/// </summary>
	public Gem AddGemOnBoard(int X, int Y, Gem.TYPE gemType)
	{
		if (X < 0 || X >= BOARD_WIDTH)
			return null;
		if (Y < 0 || Y >= BOARD_HEIGHT)
			return null;

		Gem gem = GemsManager.Instance.GetGemByType(gemType);
		Gem prevGem = getCell(X, Y);
		var gemPower = GemRenderer.POWER.NONE;
		if (prevGem != null)
		{
			gemPower = prevGem.PowerType;
		}

		if (gemType == Gem.TYPE.T_COLORFUL)
		{
			if (prevGem != null)
				GemsManager.Instance.CleanGem(prevGem);
			if (gem != null)
				gem.InitColorful(X, Y, false);
		}
		else if (gemType == Gem.TYPE.T_HOLE)
		{
			if (prevGem != null)
				GemsManager.Instance.CleanGem(prevGem);
			if (gem != null)
				gem.InitHole(X, Y);
		}
		else if (gemType == Gem.TYPE.T_MUD)
		{
			// Mud wraps the existing gem instead of cleaning it, so the covered gem stays attached
			// to the mud gem.
			if (gem != null)
			{
				gem.InitMud(X, Y, false);
				if (prevGem != null)
					gem.AddMudOnGem(prevGem);
			}
		}
		else if (gemType == Gem.TYPE.T_DARK)
		{
			// Dark and ash gems are stored in their own layers, so the regular gem at the same
			// cell is left in place and is not cleaned.
			if (gem != null)
			{
				gem.InitDark(X, Y, false);
			}
		}
		else if (gemType == Gem.TYPE.T_ASH)
		{
			if (gem != null)
			{
				gem.InitAsh(X, Y, false);
			}
		}
		else if (gemType == Gem.TYPE.T_CLOCK)
		{
			if (prevGem != null)
				GemsManager.Instance.CleanGem(prevGem);
			if (gem != null)
			{
				gem.InitRegular(X, Y, false);
				if (!clocksAdded.Contains(gem))
					clocksAdded.Add(gem);
			}

			if (gemPower != GemRenderer.POWER.COLORFUL && gemPower != GemRenderer.POWER.NONE)
			{
				gem.EnablePower(gemPower);
			}
		}
		else if (gemType == Gem.TYPE.T_LUPA)
		{
			if (prevGem != null)
				GemsManager.Instance.CleanGem(prevGem);
			if (gem != null)
			{
				gem.InitRegular(X, Y, false);
			}

			// lupyAdded, like clocksAdded and bombsAdded, tracks special gems on the board, and
			// the Contains guard keeps each gem in it only once.
			if (!lupyAdded.Contains(gem))
				lupyAdded.Add(gem);

			if (gemPower != GemRenderer.POWER.COLORFUL && gemPower != GemRenderer.POWER.NONE)
			{
				gem.EnablePower(gemPower);
			}
		}
		else if (gemType == Gem.TYPE.T_BOMB)
		{
			if (prevGem != null)
				GemsManager.Instance.CleanGem(prevGem);
			if (gem != null)
			{
				gem.InitBomb(X, Y, false);
			}

			if (!bombsAdded.Contains(gem))
				bombsAdded.Add(gem);
		}
		else if (gemType == Gem.TYPE.T_PUZZLE)
		{
			if (prevGem != null)
				GemsManager.Instance.CleanGem(prevGem);
			if (gem != null)
			{
				gem.InitPuzzle(X, Y, false, currentGamePlay.GetTask_Puzzles());
			}
		}
		else
		{
			if (prevGem != null)
				GemsManager.Instance.CleanGem(prevGem);
			if (gem != null)
			{
				gem.InitRegular(X, Y, false);
			}

			if (gemPower != GemRenderer.POWER.COLORFUL && gemPower != GemRenderer.POWER.NONE)
			{
				gem.EnablePower(gemPower);
			}
		}

		if (gemType == Gem.TYPE.T_DARK)
			BoardArrDarks[X, Y] = gem;
		else if (gemType == Gem.TYPE.T_ASH)
			BoardArrAshes[X, Y] = gem;
		else
			BoardArr[X, Y] = gem;

		return gem;
	}

	#endregion

	#region Activities

	/// <summary>
	/// Random.Range with int bounds returns 1 to 9, so the next blink comes after 0.1 to 0.9
	/// seconds.
	/// </summary>
	void initBlink()
	{
		blinkTime = UnityEngine.Random.Range(1, 10) * 0.1f;
	}

	/// <summary>
	/// Counts the timer down each frame. On expiry it re-arms the timer and blinks one random gem,
	/// choosing from every non-hole gem on the board.
	/// </summary>
	void updateBlink()
	{
		blinkTime -= Time.deltaTime;
		if (blinkTime <= 0)
		{
			initBlink();
			var gemImages = new List<Gem>();
			for (int i = 0; i < width; i++)
			{
				for (int j = height - 1; j >= 0; j--)
				{
					Gem curCell = getCell(i, j);
					if (curCell == null || curCell.Type == Gem.TYPE.T_HOLE)
						continue;
					gemImages.Add(curCell);
				}
			}
			if (gemImages.Count > 0)
				gemImages[UnityEngine.Random.Range(0, gemImages.Count)].Blink();
		}
	}

	/// <summary>
	/// With disable set, every gem is reset to white. Otherwise, while a regular colour is
	/// selected, gems of other types are dimmed. Colorful, clock, lupa, unicolor and bomb gems get
	/// no tint call there and keep their current colour. Gems matching the selection, and all gems
	/// when a special type is selected, are set to white.
	/// </summary>
	public void ColorizedSelect(bool disable)
	{
		for (int i = 0; i < width; i++)
		{
			for (int j = height - 1; j >= 0; j--)
			{
				Gem curCell = getCell(i, j);
				if (curCell == null)
					continue;
				if (disable)
				{
					curCell.Colorized(Color.white);
				}
				else
				{
					if (!curCell.Type.Equals(selectedType) && (selectedType != Gem.TYPE.T_CLOCK && selectedType != Gem.TYPE.T_COLORFUL && selectedType != Gem.TYPE.T_LUPA && selectedType != Gem.TYPE.T_UNICOLOR))
					{
						if (!curCell.Type.Equals(Gem.TYPE.T_COLORFUL) && selectedType != Gem.TYPE.T_COLORFUL && curCell.Type != Gem.TYPE.T_CLOCK && curCell.Type != Gem.TYPE.T_LUPA && curCell.Type != Gem.TYPE.T_UNICOLOR && curCell.Type != Gem.TYPE.T_BOMB)
							curCell.Colorized(Declarations.GEM_OTHER_SEL);
					}
					else
					{
						curCell.Colorized(Color.white);
					}
				}
			}
		}
	}

	/// <summary>
	/// Switches every destroyable gem that is not excluded between saturated and basic look. It
	/// then tells saturateLogic to start the matching transition.
	/// </summary>
	public void SaturateAllDestroyable(bool value = true, List<Gem.TYPE> excludes = null)
	{
		for (int i = 0; i < width; i++)
		{
			for (int j = height - 1; j >= 0; j--)
			{
				Gem curCell = getCell(i, j);
				if (curCell == null || !curCell.IsDestroyable() || (excludes != null && excludes.Contains(curCell.Type)))
					continue;
				if (value)
				{
					curCell.EnableSaturate();
				}
				else
				{
					curCell.EnableBasic();
				}
			}
		}

		saturateLogic.StartSaturate(value);
	}

	/// <summary>
	/// Null or empty type lists return an empty list. Matching uses Type and scans BoardArr only.
	/// </summary>
	public List<Gem> GetAllGemsOnBoardByTypes(List<Gem.TYPE> typesToFind)
	{ 
		List<Gem> allInfo = new List<Gem>();
		if (typesToFind == null || typesToFind.Count <= 0)
			return allInfo;
		Gem currentGem = null;
		for (int i = 0; i < BOARD_WIDTH; i++)
		{
			for (int j = 0; j < BOARD_HEIGHT; j++)
			{
				currentGem = BoardArr[i, j];
				if (currentGem != null && typesToFind.Contains(currentGem.Type))
				{
					allInfo.Add(currentGem);
				}
			}
		}
		return allInfo;
	}
	/// <summary>
	/// The condition is also called for empty cells with a null gem, so it must handle null.
	/// Without a condition the result is empty.
	/// </summary>
	public List<Gem> GetAllGemsOnBoardByCondition(Func<Gem, bool> condition = null)
	{
		List<Gem> allInfo = new List<Gem>();
		if (condition == null)
			return allInfo;
		Gem currentGem = null;
		for (int i = 0; i < BOARD_WIDTH; i++)
		{
			for (int j = 0; j < BOARD_HEIGHT; j++)
			{
				currentGem = BoardArr[i, j];
				if (condition(currentGem))
				{
					allInfo.Add(currentGem);
				}
			}
		}
		return allInfo;
	}

	/// <summary>
	/// Null entries are skipped. A null or empty list returns before saturateLogic is started, so
	/// no transition begins.
	/// </summary>
	public void SaturateGems(List<Gem> toSaturate, bool value = true)
	{
		if (toSaturate == null || toSaturate.Count <= 0)
			return;

		Gem gemToSaturate = null;
		for (int i = 0; i < toSaturate.Count; i++)
		{
			gemToSaturate = toSaturate[i];

			if (gemToSaturate != null)
			{
				if (value)
					gemToSaturate.EnableSaturate();
				else
					gemToSaturate.EnableBasic();
			}
		}
		saturateLogic.StartSaturate(value);
	}

	#endregion
}

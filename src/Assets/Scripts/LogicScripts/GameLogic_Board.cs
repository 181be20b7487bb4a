/*
 * Board half of GameLogic: bounds-checked reads of the gem, dark and ash grids, a search for gems
 * that can fall, the bomb spawn roll, reshuffling until a move exists, and how lightning hits mud,
 * stone, bombs, light bulbs and puzzles. BoardArr is indexed [x, y] within width × height.
 * ShuffleAll fills gemsToShuffle, and Shuffling empties it once every listed gem has stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameLogic : ASimpleSingleton<GameLogic>
{
	#region Board

	public Gem getCell(int x, int y)
	{
		// Out-of-range reads return null, like an empty cell, so neighbours can be probed without
		// bounds checks.
		if (x < 0 || x >= width || y < 0 || y >= height)
			return null;
		return BoardArr[x, y];
	}

	public Gem getCellFromDark(int x, int y)
	{
		if (BoardArrDarks == null || x < 0 || x >= width || y < 0 || y >= height)
			return null;
		return BoardArrDarks[x, y];
	}

	public Gem getCellFromAsh(int x, int y)
	{
		if (BoardArrAshes == null || x < 0 || x >= width || y < 0 || y >= height)
			return null;
		return BoardArrAshes[x, y];
	}

	bool isFieldAvailable(int x, int y)
	{
		if (x < 0 || x >= width || y < 0 || y >= height)
			return false;
		return BoardArr[x, y] == null;
	}

	/// <summary>
	/// Scans from y toward higher y and returns the row of the first empty cell, passing only
	/// through teleport holes; any other gem, or reaching the board's end, gives -1. Example: with
	/// a teleport hole at 3 and an empty cell at 4, y = 3 gives 4.
	/// </summary>
	int GetAvailableY(int x, int y)
	{
		for (int j = y; j < height; j++)
		{
			if (isFieldAvailable(x, j))
				return j;
			Gem gem = getCell(x, j);
			if (gem == null || gem.Type != Gem.TYPE.T_HOLE || !gem.isTeleport)
				return -1;
		}
		return -1;
	}

	List<Gem> checkEmptySpot()
	{
		List<Gem> result = new List<Gem>();
		for (int i = 0; i < width; i++)
		{
			for (int j = height - 1; j >= 0; j--)
			{
				Gem gem = BoardArr[i, j];
				if (gem == null || !gem.IsMoveAble() || gem.Move)
					continue;
				if (GetAvailableY(i, j + 1) != -1)
					result.Add(gem);
			}
		}
		return result;
	}

	bool CanBombFall()
	{
		// A bomb falls only while placed plus spawned bombs stay below MAX_BOMBS, only on moves
		// divisible by spawnStep (spawnStep 5: moves 0, 5, 10), and then only with probability
		// spwanProbability.
		if (bombsAdded.Count + bombLogic.curSpawnCount >= bombLogic.MAX_BOMBS)
			return false;
		if (MovesCount % bombLogic.spawnStep != 0)
			return false;
		return UnityEngine.Random.value < bombLogic.spwanProbability;
	}

	#endregion
	#region Shuffle

	/// <summary>
	/// Makes up to 100 tries: each one Fisher–Yates shuffles the shufflable gems among their own
	/// cells, and the first layout where GetHint finds a move is kept. Only gems whose cell changed
	/// get ChangePos and go into gemsToShuffle. If no try works, the original layout is restored
	/// and false is returned.
	/// </summary>
	public bool ShuffleAll()
	{
		const int maxTries = 100;

		clearHint();

		List<Gem> original = new List<Gem>();
		List<int> xs = new List<int>();
		List<int> ys = new List<int>();
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				Gem gem = BoardArr[i, j];
				if (gem != null && gem.CanBeShuffled())
				{
					original.Add(gem);
					xs.Add(i);
					ys.Add(j);
				}
			}
		}

		List<Gem> gems = new List<Gem>(original);
		for (int t = 0; t < maxTries; t++)
		{
			for (int k = gems.Count - 1; k > 0; k--)
			{
				int r = UnityEngine.Random.Range(0, k + 1);
				Gem tmp = gems[k];
				gems[k] = gems[r];
				gems[r] = tmp;
			}
			placeShuffled(gems, xs, ys);

			if (GetHint() != null)
			{
				gemsToShuffle.Clear();
				for (int k = 0; k < gems.Count; k++)
				{
					if (gems[k] != original[k])
					{
						gems[k].ChangePos(xs[k], ys[k]);
						gemsToShuffle.Add(gems[k]);
					}
				}
				if (gemsToShuffle.Count > 0)
					MonoBehaviourSingleton<SndManager>.Instance.PlayShuffling();
				return true;
			}
		}

		placeShuffled(original, xs, ys);
		return false;
	}

	void placeShuffled(List<Gem> gems, List<int> xs, List<int> ys)
	{
		for (int k = 0; k < gems.Count; k++)
		{
			BoardArr[xs[k], ys[k]] = gems[k];
			gems[k].X = xs[k];
			gems[k].Y = ys[k];
		}
	}

	/// <summary>
	/// Returns true while any shuffled gem still moves; the first call that finds none clears the
	/// list and ends the shuffle HUD.
	/// </summary>
	public bool Shuffling()
	{
		for (int i = 0; i < gemsToShuffle.Count; i++)
		{
			if (gemsToShuffle[i].Move)
				return true;
		}
		gemsToShuffle.Clear();
		ShufflingHud.End();
		return false;
	}

	#endregion
	#region Hint, line, tweens

	void clearHint()
	{
		if (hintList == null)
			hintList = new List<Gem>();
		for (int i = 0; i < hintList.Count; i++)
		{
			hintList[i].DisableReflection();
		}
		hintList.Clear();
		hintCnt = 0;
	}

	void clearLine()
	{
		SelectLine.Clear();
	}

	void refreshLine(bool add)
	{
		SelectLine.Refresh(add, selectedCells);
	}

	void ResetTweensMoveTime()
	{
		if (TweenTime.enabled)
			MonoBehaviourSingleton<SndManager>.Instance.StopTimeOut();

		TweenMove.enabled = false;
		TweenMove.ResetToBeginning();
		TweenTime.enabled = false;
		TweenTime.ResetToBeginning();
	}

	#endregion
	#region Special gems

	/// <summary>
	/// Each hit lowers the mud by one level, scoring if the gem is worth points; a hit at level 0
	/// queues the gem for destruction. Gems already marked are skipped.
	/// </summary>
	void MudLogic(Gem gem)
	{
		if (gem.isMarkedToDestroy)
			return;

		MonoBehaviourSingleton<SndManager>.Instance.PlayRemoveMud();
		if (gem.GetMudLevel() > 0)
		{
			gem.mud.mudBlow.Play();
			gem.SetMudLevel(gem.GetMudLevel() - 1);

			int scoreValue = gem.GetScoreValue();
			if (scoreValue > 0)
			{
				BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
				babelkiEffect.Init(Gem.TYPE.Y_WHITE, gem.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
				inGameUIScore.AddScore(scoreValue, true);
			}
		}
		else
		{
			AddGemsToDestroy(gem, null, false);
		}
	}

	void StoneLogic(Gem gem)
	{
		if (gem.isMarkedToDestroy)
			return;

		MonoBehaviourSingleton<SndManager>.Instance.PlayRemoveMud();
		// A fresh stone at level 0 cracks on the first two hits and is destroyed on the third.
		if (gem.GetStoneLevel() < 2)
		{
			gem.stone.stoneBlow.Play();
			gem.SetStoneLevel(gem.GetStoneLevel() + 1);
		}
		else
		{
			AddGemsToDestroy(gem, null, false);
		}
	}

	/// <summary>
	/// Turns the puzzle one side only if it has not been hit since wasHit was last cleared; returns
	/// whether it turned.
	/// </summary>
	bool PuzzleLogic(Gem gem)
	{
		if (gem.puzzle.wasHit)
			return false;

		gem.puzzle.wasHit = true;
		gem.SetPuzzleSide(gem.GetPuzzleSide() + 1);
		gem.PlayPuzzleChangeSide();
		return true;
	}

	/// <summary>
	/// Handles a lightning hit by gem type. Destroyable gems that are marked and not selected are
	/// flagged as destroyed by a special. Bombs and completed bulbs are queued once. Puzzles turn
	/// and refresh the puzzle goal unless the game has ended.
	/// </summary>
	void LightningDestroyLogic(Gem gem, Gem source)
	{
		if (gem == null || gem == source)
			return;

		if (gem.IsDestroyable())
		{
			if (gem.isMarkedToDestroy && !gem.isSelected)
				gem.isDestroyedBySpecial = true;
		}
		else if (gem.Type == Gem.TYPE.T_MUD)
		{
			MudLogic(gem);
		}
		else if (gem.Type == Gem.TYPE.T_STONE)
		{
			StoneLogic(gem);
		}
		else if (gem.Type == Gem.TYPE.T_BOMB)
		{
			if (!gem.isMarkedToDestroy)
			{
				gem.isMarkedToDestroy = true;
				toDestroyCells.Add(gem);
			}
		}
		else if (gem.Type == Gem.TYPE.T_LIGHTBULB)
		{
			if (!gem.lightBulb.wasHit)
			{
				gem.lightBulb.wasHit = true;
				gem.SetLightBulbLevel(gem.GetLightBulbLevel() + 1);
				if (gem.lightBulb.IsComplete() && !gem.isMarkedToDestroy)
				{
					gem.isMarkedToDestroy = true;
					toDestroyCells.Add(gem);
				}
			}
		}
		else if (gem.Type == Gem.TYPE.T_PUZZLE && !END_GAME)
		{
			if (PuzzleLogic(gem))
			{
				inGameRamka.UpdatePuzzleField(MonoBehaviourSingleton<GemsManager>.Instance.GetPuzzlesInUse());
			}
		}
	}

	void LupaDestroyLogic(int x, int y)
	{
		Gem dark = getCellFromDark(x, y);
		if (dark != null)
		{
			destroyGem(dark);
		}

		List<Gem> darks = GetNeighboursByType(x, y, Gem.TYPE.T_DARK, true);
		for (int i = 0; i < darks.Count; i++)
		{
			destroyGem(darks[i]);
		}
	}

	/// <summary>
	/// The gem is cleaned only once its destroy animation reports finished, checked every frame.
	/// </summary>
	IEnumerator Do_CleanLightbulb(Gem gem)
	{
		gem.PlayDestroyLightbulb();
		while (!gem.IsLigtbulbDestroyFinished())
		{
			yield return null;
		}
		MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gem);
	}

	#endregion
}

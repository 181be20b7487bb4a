/*
 * Holds the game's shared economy data and player state as one ScriptableObject asset: player
 * resources, cost and reward tables, the list of written books, the book being written, room item
 * levels and award pools. Lookup methods turn a book type, volume count or level into values from
 * these tables, by switch or by scanning an ordered table. Award and resource changes go through
 * the AddMinus methods, which add a signed delta to playerResources with no clamping. The Reset
 * methods restore starting values, and ResetCurrentBookInfo derives the next book id from
 * booksInfos, so it must run after that list changes.
 */
using Spine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class GameResources : ScriptableObject
{
	public PlayerResources playerResources;
	public ShopCosts shopCosts;
	public BooksSettings bookSettings;
	public BooksIP booksIP;
	public BooksPP booksPP;

	public List<BookInfo> booksInfos = new List<BookInfo>();
	/// <summary>
	/// Book in progress; ResetCurrentBookInfo sets its id to the last stored book's id plus one, or
	/// to 0 when no books are stored.
	/// </summary>
	public BookInfo currentBookInfo = new BookInfo();

	/// <summary>
	/// Earnings tiers, each with a minimum level; GetBookValue and CheckBookLevelRequired scan them
	/// by index.
	/// </summary>
	public BookEarnings[] bookEarnings;
	public LevelThresholds levelThresholds;
	public PowerReqs powerReqs;
	public RoomItemInfo[] roomItemsInfos;

	public BookAwardsPool bookAwardsPool_1;
	public BookAwardsPool bookAwardsPool_2;

	public ReviewLogic reviewLogic;

	public int IP_Per_Level = 1;

	void OnEnable()
	{

	}

	public int GetBookIP(BookType bookType)
	{
		int ip = 0;
		switch (bookType)
		{
			case BookType.ShortStory:
				ip = booksIP.shortStory;
				break;
			case BookType.Novella:
				ip = booksIP.novella;
				break;
			case BookType.Novel:
				ip = booksIP.novel;
				break;
			case BookType.Saga:
				ip = booksIP.saga;
				break;
		}
		return ip;
	}

	public int GetBookPP(BookType bookType, int volumes)
	{
		int pp = 0;
		switch (bookType)
		{
			case BookType.ShortStory:
				pp = booksPP.shortStory;
				break;
			case BookType.Novella:
				pp = booksPP.novella;
				break;
			case BookType.Novel:
				// Only novels depend on volume count: 3 or more use novel_vols_3, exactly 2 uses
				// novel_vols_2, and anything else uses novel. A type outside the four cases yields
				// 0.
				if (volumes >= 3)
				{
					pp = booksPP.novel_vols_3;
				}
				else if (volumes >= 2)
				{
					pp = booksPP.novel_vols_2;
				}
				else
				{
					pp = booksPP.novel;
				}
				break;
			case BookType.Saga:
				pp = booksPP.saga;
				break;
		}
		Debug.Log("GetBookPP " + bookType + " volumes:" + volumes + " value:" + pp);
		return pp;
	}

	/// <summary>
	/// Returns the exp still missing for the next level. With levels [0, 100, 250] and 120 exp,
	/// CheckLevel gives 2, and index min(3, 3) - 1 = 2 reads 250, so 130 remains. At the top level
	/// the index stays on the last threshold, so the result is zero or negative.
	/// </summary>
	public int GetExpToNextLvl(int curExp)
	{
		//check what level is current exp in
		int curLvl = CheckLevel(curExp);

		//get exp for next level
		int levelExpToReach = levelThresholds.levels[Mathf.Min(curLvl + 1, levelThresholds.levels.Count) - 1];

		// exp needed for next lvl - current exp
		int expFaltante = levelExpToReach - curExp;

		return expFaltante;
	}

	/// <summary>
	/// The value is a signed delta: pass a negative number to spend. Unknown power types change
	/// nothing.
	/// </summary>
	public void AddMinusPower(ESpecialPower powerType, int value)
	{
		switch (powerType)
		{
			case ESpecialPower.ChangeColor:
				playerResources.powerChangeColor += value;
				break;
			case ESpecialPower.RemoveOne:
				playerResources.powerRemoveOne += value;
				break;
			case ESpecialPower.Shuffle:
				playerResources.powerShuffle += value;
				break;
			case ESpecialPower.Swap:
				playerResources.powerSwap += value;
				break;
			case ESpecialPower.Unicolor:
				playerResources.powerUnicolor += value;
				break;
			default:
				break;
		}
	}

	public void AddMinusMoney(int value)
	{
		playerResources.money += value;
	}

	public void AddMinusDiamonds(int value)
	{
		playerResources.diamonds += value;
	}

	public void AddMinusInspirations(int value)
	{
		playerResources.inspirationPoints += value;
	}

	public void AddMinusPrestige(int value)
	{
		playerResources.prestigePoints += value;
	}

	public void AddMinusScore(int value)
	{
		playerResources.SCORE_ALL += value;
	}

	public void ResetEverything()
	{
		// The list is cleared before ResetCurrentBookInfo runs, so the fresh book gets id 0.
		this.booksInfos.Clear();

		this.ResetCurrentBookInfo();
		this.ResetResources();
		this.ResetRoomInfos();
	}

	public void ResetResources()
	{
		playerResources.level = 1;
		playerResources.prestigePoints = 0;
		playerResources.money = 0;
		playerResources.diamonds = 0;
		// The maximum is set first because inspirationPoints is refilled from it.
		playerResources.MAX_INSPIRATION_POINTS = 10;
		playerResources.inspirationPoints = playerResources.MAX_INSPIRATION_POINTS;
		playerResources.powerSwap = 0;
		playerResources.powerRemoveOne = 0;
		playerResources.powerShuffle = 0;
		playerResources.powerChangeColor = 0;
		playerResources.powerUnicolor = 0;
		playerResources.SCORE_ALL = 0;
	}

	public void ResetTutorial()
	{
		if (playerResources.tutorialStatus != null)
		{
			for (int i = 0; i < playerResources.tutorialStatus.Length; i++)
			{
				playerResources.tutorialStatus[i] = true;
			}
		}
	}

	public void ResetRoomInfos()
	{
		// Every item returns to level 0 with only its first level unlocked and no level bought,
		// and its name is rebuilt from itemType.
		for (int i = 0; i < roomItemsInfos.Length; i++)
		{
			var item = roomItemsInfos[i];
			item.name = item.itemType.ToString();
			item.currLevel = 0;

			for (int j = 0; j < item.levelInfos.Length; j++)
			{
				if (j == 0)
				{
					item.levelInfos[j].locked = false;
					item.levelInfos[j].Buy = false;
				}
				else
				{
					item.levelInfos[j].locked = true;
					item.levelInfos[j].Buy = false;
				}
			}
		}
	}

	public void ResetCurrentBookInfo()
	{
		this.currentBookInfo.type = BookType.None;
		this.currentBookInfo.genre = BookGenre.None;
		this.currentBookInfo.gameplayCount = 0;
		this.currentBookInfo.title = string.Empty;
		this.currentBookInfo.reviewBeginning = string.Empty;
		this.currentBookInfo.reviewFeatureKey_1 = string.Empty;
		this.currentBookInfo.reviewFeatureKey_2 = string.Empty;
		this.currentBookInfo.reviewSummaryKey = string.Empty;
		this.currentBookInfo.volume = -1;
		this.currentBookInfo.cover = -1;
		this.currentBookInfo.score = 0;
		this.currentBookInfo.stars = 0;
		// Six stat slots, read and written through GetBookStat and SetBookStat.
		this.currentBookInfo.bookStatsValues = new int[6];

		for (int i = 0; i < this.currentBookInfo.bookStatsValues.Length; i++)
		{
			this.currentBookInfo.bookStatsValues[i] = 0;
		}

		// The new id follows the id of the last book in the list: with ids 0, 1, 2 stored, the
		// draft gets 3.
		this.currentBookInfo.id = this.booksInfos.Count <= 0 ? 0 : this.booksInfos.Last().id + 1;
	}

	public BookType CheckBookType(int chapterCount)
	{
		// Thresholds are tested from the largest type down, so the first requirement met wins.
		// Fewer chapters than Req_ShortStory leaves None.
		BookType bookType = BookType.None;
		if (chapterCount >= bookSettings.Req_Saga)
		{
			bookType = BookType.Saga;
		}
		else if (chapterCount >= bookSettings.Req_Novel)
		{
			bookType = BookType.Novel;
		}
		else if (chapterCount >= bookSettings.Req_Novella)
		{
			bookType = BookType.Novella;
		}
		else if (chapterCount >= bookSettings.Req_ShortStory)
		{
			bookType = BookType.ShortStory;
		}
		return bookType;
	}

	public void UpdateCurrentBookInfo(int gameplayCountToAdd, int scoreToAdd, int starsToAdd)
	{
		// Negative counters are floored at 0 before the deltas are added.
		if (this.currentBookInfo.gameplayCount < 0)
		{
			this.currentBookInfo.gameplayCount = 0;
		}

		if (this.currentBookInfo.score < 0)
		{
			this.currentBookInfo.score = 0;
		}

		if (this.currentBookInfo.stars < 0)
		{
			this.currentBookInfo.stars = 0;
		}

		this.currentBookInfo.gameplayCount += gameplayCountToAdd;
		this.currentBookInfo.score += scoreToAdd;
		this.currentBookInfo.stars += starsToAdd;
	}

	public int CheckBookLevelRequired(BookType bookType)
	{
		// Finds the lowest-indexed earnings tier at which one volume of the type earns more than 0
		// and returns that tier's level, or -1 if no tier pays.
		for (int i = 0; i < this.bookEarnings.Length; i++)
		{
			int value = GetBookValue(bookType, this.bookEarnings[i].level, 1);
			if (value > 0)
			{
				return this.bookEarnings[i].level;
			}
		}

		Debug.LogError("fucked up");
		return -1;
	}

	public int GetBookValue(BookType bookType, int level, int vols = -1)
	{
		int value = 0;

		BookEarnings earning = null;
		// Scans tiers from the end and stops at the first whose level is at most the given level;
		// with tiers in ascending level order, this is the highest tier reached. If none
		// qualifies, the loop ends on the first entry, so that entry is used.
		for (int i = bookEarnings.Length - 1; i >= 0; i--)
		{
			earning = bookEarnings[i];
			if (level >= earning.level)
			{
				break;
			}
		}

		switch (bookType)
		{
			case BookType.ShortStory:
				value = earning.shortStory;
				break;
			case BookType.Novella:
				value = earning.novella;
				break;
			case BookType.Novel:
				value = earning.novel;
				// Novels and sagas scale with volumes only when vols is positive: a novel tier of
				// 50 with 3 volumes gives 150, while the default -1 gives 50.
				if (vols > 0)
				{
					value = earning.novel * vols;
				}
				break;
			case BookType.Saga:
				value = earning.saga;
				if (vols > 0)
				{
					value = earning.saga * vols;
				}
				break;
		}

		return value;
	}

	public int GetMoneyOnPublish(BookType bookType, int vols)
	{
		int value = 0;

		// Level 999 selects the last tier whose level is at most 999, so the player's own level
		// plays no part. Sagas are always paid as 4 volumes and novels as at least 1.
		if (bookType == BookType.Saga)
		{
			//always 4 vols is max
			vols = 4;
			value = GetBookValue(BookType.Saga, 999, vols);
		}
		else if (bookType == BookType.Novel)
		{
			vols = Mathf.Max(1, vols);
			value = GetBookValue(BookType.Novel, 999, vols);
		}
		else if (bookType == BookType.Novella)
		{
			vols = 1;
			value = GetBookValue(BookType.Novella, 999, 1);
		}
		else if (bookType == BookType.ShortStory)
		{
			vols = 1;
			value = GetBookValue(BookType.ShortStory, 999, 1);
		}

		// A non-positive value only logs an error and is still returned.
		if (value <= 0)
		{
			Debug.LogError("money on publish: " + value + " too low lvl to publish this book?");
		}

		return value;
	}

	public string GetRandomReviewKey(BookInfo bookInfo)
	{
		if (Debug.isDebugBuild) { Debug.Log("GetRandomReviewKey - Stara logika - wyjebac"); }
		if (bookInfo == null)
		{
			return string.Empty;
		}

		var score = (float)bookInfo.stars / (float)bookInfo.gameplayCount;
		BookInfo prevBook = null;

		if (booksInfos != null)
		{
			if (booksInfos.Count > 0)
			{
				prevBook = booksInfos[booksInfos.Count - 1];
			}
		}

		string summaryKey = string.Empty;
		return summaryKey;
	}

	public List<BookAward> PickBookAwards(BookAwardsPool awardPool, int count)
	{
		if (awardPool == null)
		{
			return new List<BookAward>();
		}

		// Works on a copy of the pool, swapping each slot with a randomly chosen one.
		var awardsList = new List<BookAward>(awardPool.awards);
		BookAward temp = null;

		for (int i = 0; i < awardsList.Count; i++)
		{
			int randSwapidx = UnityEngine.Random.Range(0, awardsList.Count);
			temp = awardsList[i];
			awardsList[i] = awardsList[randSwapidx];
			awardsList[randSwapidx] = temp;
		}

		// Each award whose probability beats a fresh random roll is moved to the front, shifting
		// earlier entries back by one, so later winners end up ahead of earlier ones.
		for (int i = 0; i < awardsList.Count; i++)
		{
			temp = awardsList[i];
			float randomP = UnityEngine.Random.value;
			if (temp.probability > randomP)
			{
				for (int j = i - 1; j >= 0; j--)
				{
					awardsList[j + 1] = awardsList[j];
				}
				awardsList[0] = temp;
			}
		}

		// remove awards if needed
		if (awardsList.Count > 0)
		{
			// Only the first count entries are kept. A count of 0 returns an empty list, and a
			// count above the pool size keeps everything.
			for (int i = awardsList.Count - 1; i >= count; i--)
			{
				awardsList.RemoveAt(i);
			}

			return awardsList;
		}

		return new List<BookAward>();
	}

	public void AddBookAward(BookAward award)
	{
		if (award == null)
		{
			return;
		}

		switch (award.type)
		{
			case BookAwardType.PP_Percentage:
				{
					// Percentage of current prestige, truncated: value 10 with 255 prestige gives
					// 25.5, which is cast to 25.
					int percValue = (int)(award.value / 100f * playerResources.prestigePoints);
					AddMinusPrestige(percValue);
				}
				break;
			case BookAwardType.IP:
				{
					AddMinusInspirations((int)award.value);
				}
				break;
			case BookAwardType.Diamond:
				{
					AddMinusDiamonds((int)award.value);
				}
				break;
			case BookAwardType.Pow_ChangeColor:
				{
					AddMinusPower(ESpecialPower.ChangeColor, (int)award.value);
				}
				break;
			case BookAwardType.Pow_RemoveOne:
				{
					AddMinusPower(ESpecialPower.RemoveOne, (int)award.value);
				}
				break;
			case BookAwardType.Pow_Shuffle:
				{
					AddMinusPower(ESpecialPower.Shuffle, (int)award.value);
				}
				break;
			case BookAwardType.Pow_Swap:
				{
					AddMinusPower(ESpecialPower.Swap, (int)award.value);
				}
				break;
			case BookAwardType.Pow_Unicolor:
				{
					AddMinusPower(ESpecialPower.Unicolor, (int)award.value);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Same routing as AddBookAward, keyed by TablicaAwardType.
	/// </summary>
	public void AddTablicaAward(TablicaAwardInfo award)
	{
		if (award == null)
		{
			return;
		}

		switch (award.awardType)
		{
			case TablicaAwardType.PP_Percentage:
				{
					int percValue = (int)(award.value / 100f * playerResources.prestigePoints);
					AddMinusPrestige(percValue);
				}
				break;
			case TablicaAwardType.IP:
				{
					AddMinusInspirations((int)award.value);
				}
				break;
			case TablicaAwardType.Diamond:
				{
					AddMinusDiamonds((int)award.value);
				}
				break;
			case TablicaAwardType.Pow_ChangeColor:
				{
					AddMinusPower(ESpecialPower.ChangeColor, (int)award.value);
				}
				break;
			case TablicaAwardType.Pow_RemoveOne:
				{
					AddMinusPower(ESpecialPower.RemoveOne, (int)award.value);
				}
				break;
			case TablicaAwardType.Pow_Shuffle:
				{
					AddMinusPower(ESpecialPower.Shuffle, (int)award.value);
				}
				break;
			case TablicaAwardType.Pow_Swap:
				{
					AddMinusPower(ESpecialPower.Swap, (int)award.value);
				}
				break;
			case TablicaAwardType.Pow_Unicolor:
				{
					AddMinusPower(ESpecialPower.Unicolor, (int)award.value);
				}
				break;
			default:
				break;
		}
	}

	public int GetBookStat(BookInfo book, BookStatsType type)
	{
		// Stat types map to slots offset by one, so the type with value 1 reads slot 0.
		return book.bookStatsValues[(int)type - 1];
	}

	public void SetBookStat(BookInfo book, BookStatsType type, int value)
	{
		book.bookStatsValues[(int)type - 1] = value;
	}

	public int GetBookDifficultyIndex(BookType bookType, int volume)
	{
		switch (bookType)
		{
			case BookType.None:
				return 0;
			case BookType.ShortStory:
				return 1;
			case BookType.Novella:
				return 2;
			case BookType.Novel:
				// A novel of up to 2 volumes ranks 3, and longer novels rank with sagas at 4.
				if (volume <= 2)
				{
					return 3;
				}
				else
				{
					return 4;
				}
			case BookType.Saga:
				return 4;
			default:
				return 0;
		}
	}

	public int CheckLevel(int exp)
	{
		// Returns the 1-based position of the highest threshold the exp reaches; exp below every
		// threshold also yields 1. With levels [0, 100, 250], 100 exp gives 2.
		for (int i = levelThresholds.levels.Count - 1; i >= 0; i--)
		{
			if (exp >= levelThresholds.levels[i])
			{
				return i + 1;
			}
		}

		return 1;
	}

	public static int MoneyToDiamonds(int money)
	{
		if (money > 0)
		{
			// Integer division by 100, with a floor of 1 for any positive amount: 250 gives 2 and
			// 50 gives 1. Zero or negative money gives 0.
			int diamonds = money / 100;
			diamonds = Mathf.Max(1, diamonds);
			return diamonds;
		}
		return 0;
	}

	public static int DiamondsToMoney(int diamonds)
	{
		if (diamonds > 0)
		{
			// Not an exact inverse of MoneyToDiamonds: 50 money converts to 1 diamond, which
			// converts back to 100.
			int money = diamonds * 100;
			return money;
		}
		return 0;
	}

	public bool GetTutorial(TutorialType tutotial)
	{
		// Indexed directly by the enum value, so the array must hold a slot for each TutorialType.
		return this.playerResources.tutorialStatus[(int)tutotial];
	}

	public void SetTutorial(TutorialType tutotial, bool value)
	{
		this.playerResources.tutorialStatus[(int)tutotial] = value;
	}
}

/*
 * Defines the serializable data for the game's economy and book progression: award pools, room
 * item levels, player resources, diamond costs, book earnings and point tables. BooksSettings
 * holds cumulative gameplay counts at which a book advances, from short story to novella, then
 * novel, volume 2, volume 3 and saga, and after that every Req_Saga_Next further gameplays.
 * BookProgress reads a BookInfo against those counts to find the current and next book type, their
 * volume counts, the gameplays left and the progress fraction for the current step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BookAward
{
    public BookAwardType type;
    public float value;
    public float probability = 1f;
}

[Serializable]
public class BookAwardsPool
{
    public List<BookAward> awards = new List<BookAward>();
}

[Serializable]
public class LevelRoomInfo
{
    public bool locked;
    public bool Buy;
}

[Serializable]
public class RoomItemInfo
{
    public string name;
    public EMenuRoomItem itemType;
    public LevelRoomInfo[] levelInfos;
    public int currLevel;
    public override string ToString()
    {
        return itemType + " " + name + " " + currLevel;
    }
}

[Serializable]
public class PlayerResources
{
    public string playerName = "Player's Name";
    public int level = 0;
    public int inspirationPoints = 0;
    public int prestigePoints = 0;
    public int money = 0;
    public int diamonds = 0;
    public int SCORE_ALL = 0;
    public int MAX_INSPIRATION_POINTS = 20;

    public int powerSwap = 0;
    public int powerRemoveOne = 0;
    public int powerShuffle = 0;
    public int powerChangeColor = 0;
    public int powerUnicolor = 0;

    public bool[] tutorialStatus = new bool[0];
}

[Serializable]
public class ShopCosts
{
    public int powerSwap_diamonds = 2;
    public int powerRemoveOne_diamonds = 1;
    public int powerShuffle_diamonds = 2;
    public int powerChangeColor_diamonds = 3;
    public int powerUnicolor_diamonds = 3;

    public int add5Moves_diamonds = 4;
    public int add10sec_diamonds = 4;

    /// <summary>
    /// Any power type without a case here costs 0 diamonds.
    /// </summary>
    public int GetPowerCost(ESpecialPower powerType)
    {
        switch (powerType)
        {
            case ESpecialPower.ChangeColor:
                return powerChangeColor_diamonds;                
            case ESpecialPower.RemoveOne:
                return powerRemoveOne_diamonds;                
            case ESpecialPower.Shuffle:
                return powerShuffle_diamonds;                
            case ESpecialPower.Swap:
                return powerSwap_diamonds;                
            case ESpecialPower.Unicolor:
                return powerUnicolor_diamonds;                                                                   
        }
        return 0;
    }
}

[Serializable]
public class BookEarnings
{
    public int level = 1;
    public int shortStory;
    public int novella;
    public int novel;
    public int saga;
}

[Serializable]
public class BooksIP
{
    public int shortStory = 2;
    public int novella = 3;
    public int novel = 4;
    public int saga = 5;
}

[Serializable]
public class BooksPP
{
    public int shortStory = 50;
    public int novella = 120;
    public int novel = 280;
    public int novel_vols_2 = 650;
    public int novel_vols_3 = 1500;
    public int saga = 3500;
}

public struct BookProgress
{
	public BookType curBook;
	public BookType nextBook;
	public int gameplaysToNext;
	public float progress;
    public int volumes; //how many volumes in cur book
    public int nextVolumes; //how many volumes in next book
	/// <summary>
	/// Each branch sets _count to the size of the current step and gameplaysToNext to the threshold
	/// minus the count, so progress = (_count - gameplaysToNext) / _count.
	/// </summary>
	public BookProgress(BookInfo checkInfo, BooksSettings bookSettings)
	{
		gameplaysToNext = 0;
		progress = 0;
        volumes = 0;
        nextVolumes = 0;
		nextBook = BookType.None;
		curBook = checkInfo.type;
        int _count = 0;
		if (checkInfo.type == BookType.Saga) {
			int Req_Saga = bookSettings.Req_Saga;
			int Req_Saga_Next = bookSettings.Req_Saga_Next;
			// Expects gameplayCount >= Req_Saga, because C#'s % keeps the dividend's sign. With
			// the defaults, count 14 gives (14-12)%4=2, 2 gameplays to next and progress 0.5.
			int _temp = (checkInfo.gameplayCount - Req_Saga) % Req_Saga_Next;
			gameplaysToNext = Req_Saga_Next - _temp;
			progress = (float)_temp/(float)Req_Saga_Next;
            volumes = 4;
            nextBook = BookType.Saga;
            nextVolumes = 4;
		} 
        else if (checkInfo.type == BookType.Novel && checkInfo.volume > 1) 
        {
			int Req_Volume_3 = bookSettings.Req_Volume_3;
			int Req_Volume_2 = bookSettings.Req_Volume_2;
			int Req_Saga = bookSettings.Req_Saga;
            // With the defaults, count 8 gives volumes 3, _count 6, 4 gameplays to the saga and
            // progress 2/6; count 5 gives volumes 2, _count 2, 1 to next and progress 0.5.
            if (checkInfo.gameplayCount >= Req_Volume_3)
            {
                volumes = 3;
                _count = Req_Saga - Req_Volume_3;
                gameplaysToNext = Req_Saga - checkInfo.gameplayCount;
                progress = ((float)((_count) - (gameplaysToNext))) / (float)_count;
                nextBook = BookType.Saga;
                nextVolumes = 4;
            }
            else
            {
                volumes = 2;
                _count = Req_Volume_3 - Req_Volume_2;
                gameplaysToNext = Req_Volume_3 - checkInfo.gameplayCount;
                progress = ((float)((_count) - (gameplaysToNext))) / (float)_count;
                nextBook = BookType.Novel;
                nextVolumes = 3;
            }
		}
        else if (checkInfo.type == BookType.Novel) 
        {
			int Req_Volume_2 = bookSettings.Req_Volume_2;
			int Req_Novel = bookSettings.Req_Novel;
            volumes = 1;
            nextVolumes = 2;
            // With the defaults, count 3 gives _count 1, 1 gameplay to volume 2 and progress 0.
            _count = Req_Volume_2 - Req_Novel;
			gameplaysToNext = Req_Volume_2 - checkInfo.gameplayCount;
			progress = ((float)((_count) - (gameplaysToNext)))/(float)(_count);
			nextBook = BookType.Novel;
		} 
        else if (checkInfo.type == BookType.Novella) 
        {
			int Req_Novel = bookSettings.Req_Novel;
			int Req_Novella = bookSettings.Req_Novella;
			_count = Req_Novel - Req_Novella;
			gameplaysToNext = Req_Novel - checkInfo.gameplayCount;
			progress = ((float)((_count) - (gameplaysToNext)))/(float)(_count);
			nextBook = BookType.Novel;
            nextVolumes = 1;
		} 
        else if (checkInfo.type == BookType.ShortStory) 
        {
			int Req_Novella = bookSettings.Req_Novella;
			int Req_ShortStory = bookSettings.Req_ShortStory;
			_count = Req_Novella - Req_ShortStory;
			gameplaysToNext = Req_Novella - checkInfo.gameplayCount;
			progress = ((float)((_count) - (gameplaysToNext)))/(float)(_count);
			nextBook = BookType.Novella;
		} 
        else 
        {
			// Any other type, such as None, counts from zero; with Req_ShortStory 1 and count 0
			// this gives 1 to next and progress 0.
			int Req_ShortStory = bookSettings.Req_ShortStory;
            _count = Req_ShortStory;
			gameplaysToNext = Req_ShortStory - checkInfo.gameplayCount;
			progress = ((float)((_count) - (gameplaysToNext)))/(float)(_count);
			nextBook = BookType.ShortStory;
		}
	}
}

/// <summary>
/// The thresholds are cumulative, and BookProgress divides by the gap between neighbouring ones, so
/// each must be strictly greater than the one before.
/// </summary>
[Serializable]
public class BooksSettings
{
    public int Req_ShortStory = 1;
    public int Req_Novella = 2;
    public int Req_Novel = 3;
    public int Req_Volume_2 = 4;
    public int Req_Volume_3 = 6;
    public int Req_Saga = 12;
    public int Req_Saga_Next = 4;

    public int GetReqiredCount(BookType type, int vol)
    {
        switch (type)
        {
            case BookType.ShortStory:
                return Req_ShortStory;
            case BookType.Novella:
                return Req_Novella;
            case BookType.Novel:
                // For a Novel the volume chooses the threshold: 3 or more gives Req_Volume_3, 2
                // gives Req_Volume_2, and 0 or 1 gives Req_Novel.
                if(vol >= 3)
                    return Req_Volume_3;
                else if (vol >= 2)
                    return Req_Volume_2;
                else
                    return Req_Novel;
            case BookType.Saga:
                return Req_Saga;            
        }
        // Any type without a case here, such as None, needs 0 gameplays.
        return 0;
    }
}

[Serializable]
public class LevelThresholds
{
    public List<int> levels = new List<int>();
}

[Serializable]
public class PowerReqs
{
    public int hor_ver = 6;
    public int cross = 11;
    public int color = 16;
}

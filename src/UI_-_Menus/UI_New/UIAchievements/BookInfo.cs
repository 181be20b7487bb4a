/*
 * Describes books and builds their on-screen objects. BookContructInfo holds the prefab, ghost
 * prefab and cover sprites for one size of book, and BookConstructSO keeps one such set per size.
 * CreateBook maps a BookInfo's type to a set, instantiates its prefab under a parent, applies the
 * cover sprite chosen by BookInfo.cover, and optionally swaps in a ghost. BookInfo is the
 * serializable record of a book's type, title, cover, volume, score and review keys, with
 * constructors that copy another record while overriding cover or volume.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BookContructInfo
{
	public GameObject basePrefab;
	public GameObject ghost;
	public List<Sprite> covers = new List<Sprite>();

	/// <summary>
	/// Returns -1 when there are no covers and 0 when there is exactly one. Otherwise Random.Range
	/// with int arguments excludes the upper bound, so with four covers the result is 1, 2 or 3 and
	/// index 0 is not picked.
	/// </summary>
	public int GetRandomCoverIndex()
	{
		if(covers == null || covers.Count <= 0)
			return -1;

		if(covers.Count <= 1)
			return 0;

		return Random.Range(1, covers.Count);
	}
}


[System.Serializable]
public class BookConstructSO : ScriptableObject
{
	public BookContructInfo shortStory;
	public BookContructInfo smallNovel;
	public BookContructInfo novel;
	public BookContructInfo volume;

	void OnEnable () 
	{
		
	}


	/// <summary>
	/// None is treated like ShortStory, and Novel uses the volume set only when isVolume is true.
	/// Any other type returns -1.
	/// </summary>
	public int GetRandomCoverIndex(BookType bookType, bool isVolume)
	{
		BookContructInfo info = null;
		switch (bookType)
		{
		case BookType.None:
		case BookType.ShortStory:
			{
				info = shortStory;
			}
			break;

		case BookType.Novella:
			{
				info = smallNovel;
			}
			break;

		case BookType.Novel:
			{
				if(isVolume)
					info = volume;
				else
					info = novel;
			}
			break;

		case BookType.Saga:
			{
				info = volume;
			}
			break;
		}

		if(info != null)
			return info.GetRandomCoverIndex();
		else
			return -1;
	}


	/// <summary>
	/// Only a ghost may keep type None. A non-ghost None book is given a random type, title and
	/// cover below, which overwrite the passed BookInfo in place.
	/// </summary>
	public BookBase CreateBook(BookInfo bookInfo, GameObject parent, bool isGhost = false, bool isVolume = false)
	{
		BookContructInfo info = null;
		switch (bookInfo.type)
		{
		case BookType.None:
			{
				if(isGhost)
					info = shortStory;
			}
			break;

		case BookType.ShortStory:
			{
				info = shortStory;
			}
			break;

		case BookType.Novella:
			{
				info = smallNovel;
			}
			break;

		case BookType.Novel:
			{
				if(isVolume)
					info = volume;
				else
					info = novel;
			}
			break;

		case BookType.Saga:
			{
				info = volume;
			}
			break;
		}

		if(bookInfo.type == BookType.None && !isGhost)
		{
			bookInfo.title = "Title Title";

			// Each type gets a quarter of the range: a seed of 0.8 gives ShortStory, 0.6 Novella,
			// 0.3 Novel and 0.1 Saga.
			float typeSeed = Random.value;
			if(typeSeed > 0.75f)
				bookInfo.type = BookType.ShortStory;
			else if(typeSeed > 0.5f)
				bookInfo.type = BookType.Novella;
			else if(typeSeed > 0.25f)
				bookInfo.type = BookType.Novel;
			else
				bookInfo.type = BookType.Saga;

			switch (bookInfo.type)
			{
			case BookType.ShortStory:
				{
					info = shortStory;
				}
				break;

			case BookType.Novella:
				{
					info = smallNovel;
				}
				break;

			case BookType.Novel:
				{
					if(isVolume)
						info = volume;
					else
						info = novel;
				}
				break;

			case BookType.Saga:
				{
					info = volume;
				}
				break;
			}

			bookInfo.cover = info.GetRandomCoverIndex();
		}

		GameObject newBook = NGUITools.AddChild(parent, info.basePrefab);
		BookBase book = newBook.GetComponent<BookBase>();
		book.type = bookInfo.type;
		Debug.Log(info);

		// bookInfo.cover indexes the chosen set's covers list directly, so it must lie within that
		// list.
		Sprite cover = info.covers[bookInfo.cover];
		book.bookCover.GetComponent<UI2DSprite>().sprite2D = cover;
		book.isGhost = isGhost;
		// Ghost books hide the real cover and add the ghost prefab as a child of the book.
		if(isGhost)
		{
			book.bookCover.SetActive(false);
			book.ghost = NGUITools.AddChild(book.gameObject, info.ghost);
		}

		if(book.title)
			book.title.text = bookInfo.title;

		// Only BookVolume components show a volume number.
		BookVolume bookVolume = book as BookVolume;
		if(bookVolume != null)
			bookVolume.volumeLabel.text = bookInfo.volume.ToString();
		
		return book;
	}
}


[System.Serializable]
public class BookInfo
{
	public BookType type = BookType.None;
	public BookGenre genre;
	public int id = -1;
	public string title = "Title";
	public string reviewBeginning = string.Empty;
	public string reviewFeatureKey_1 = string.Empty;
	public string reviewFeatureKey_2 = string.Empty;
	public string reviewLinkSummaryKey = string.Empty;
	public string reviewSummaryKey = string.Empty;
	public int cover = -1;
	public int volume = -1;
	public int volumes = 1;
	public int score = -1;
	public int stars = -1;
	public int gameplayCount = -1;
	/// <summary>
	/// There are six stat slots. MAX_BOOK_STAT is marked NonSerialized, so Unity does not save it
	/// and each new instance starts at 9.
	/// </summary>
	public int[] bookStatsValues = new int[6];
	[System.NonSerialized]
	public int MAX_BOOK_STAT = 9;


	public BookInfo(){}


	/// <summary>
	/// Copies only the listed fields. id and bookStatsValues are not copied, so the copy has id -1
	/// and a fresh six-slot array.
	/// </summary>
	public BookInfo(BookInfo clone)
	{
		type = clone.type;
		title = clone.title;
		cover = clone.cover;
		volume = clone.volume;
		volumes = clone.volumes;
		score = clone.score;
		gameplayCount = clone.gameplayCount;
		genre = clone.genre;
		stars = clone.stars;
		reviewBeginning = clone.reviewBeginning;	
		reviewFeatureKey_1 = clone.reviewFeatureKey_1;
		reviewFeatureKey_2 = clone.reviewFeatureKey_2;
		reviewLinkSummaryKey = clone.reviewLinkSummaryKey;	
		reviewSummaryKey = clone.reviewSummaryKey;
	}

	public BookInfo(BookInfo clone, int cover)
	{
		type = clone.type;
		title = clone.title;
		this.cover = cover;
		volume = clone.volume;
		volumes = clone.volumes;
		score = clone.score;
		gameplayCount = clone.gameplayCount;
		genre = clone.genre;
		stars = clone.stars;
		reviewBeginning = clone.reviewBeginning;	
		reviewFeatureKey_1 = clone.reviewFeatureKey_1;
		reviewFeatureKey_2 = clone.reviewFeatureKey_2;
		reviewLinkSummaryKey = clone.reviewLinkSummaryKey;	
		reviewSummaryKey = clone.reviewSummaryKey;
	}

	public BookInfo(BookInfo clone, int cover, int volume)
	{
		type = clone.type;
		title = clone.title;
		this.cover = cover;
		this.volume = volume;
		volumes = clone.volumes;
		score = clone.score;
		gameplayCount = clone.gameplayCount;
		genre = clone.genre;
		stars = clone.stars;
		reviewBeginning = clone.reviewBeginning;	
		reviewFeatureKey_1 = clone.reviewFeatureKey_1;
		reviewFeatureKey_2 = clone.reviewFeatureKey_2;
		reviewLinkSummaryKey = clone.reviewLinkSummaryKey;	
		reviewSummaryKey = clone.reviewSummaryKey;
	}

	public BookInfo(BookType type, string title, int cover)
	{
		this.type = type;
		this.title = title;
		this.cover = cover;
	}

	public BookInfo(BookType type, string title, int cover, int volume)
	{
		this.type = type;
		this.title = title;
		this.cover = cover;
		this.volume = volume;
	}
}

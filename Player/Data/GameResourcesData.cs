// The GameResources asset: money, prices, book settings, level thresholds, room items, awards and review keys.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	static partial class GameData
	{
		/// <summary>
		/// Null until gameResources is first read; later reads return this same object.
		/// </summary>
		static GameResources resources;

		// One asset for the whole run, as Unity keeps one: every scene that names it gets this one.
		public static GameResources gameResources => resources ??= Scenes.Asset<GameResources>("GameResources", r =>
		{
			// One tutorial flag for each TutorialType value, all false at the start.
			r.playerResources = new PlayerResources { tutorialStatus = new bool[Enum.GetValues(typeof(TutorialType)).Length] };
			r.shopCosts = new ShopCosts();
			r.bookSettings = new BooksSettings();
			r.booksIP = new BooksIP();
			r.booksPP = new BooksPP();
			// Rows for levels 1, 2, 3 and 5; each row adds one longer book kind to the one before,
			// from short story up to saga.
			r.bookEarnings = new[]
			{
				new BookEarnings { level = 1, shortStory = 100 },
				new BookEarnings { level = 2, shortStory = 150, novella = 300 },
				new BookEarnings { level = 3, shortStory = 200, novella = 400, novel = 800 },
				new BookEarnings { level = 5, shortStory = 250, novella = 500, novel = 1000, saga = 2000 },
			};
			// Ascending thresholds, starting at 0, eight entries in all.
			r.levelThresholds = new LevelThresholds { levels = new List<int> { 0, 50, 300, 700, 1500, 3000, 6000, 10000 } };
			r.powerReqs = new PowerReqs();
			List<RoomItemInfo> items = new List<RoomItemInfo>();
			// Every EMenuRoomItem value but None gets three levels: level 0 open and levels 1 and
			// 2 locked, as in RoomLevelNames (Old, Cheap, Fine).
			foreach (EMenuRoomItem item in Enum.GetValues(typeof(EMenuRoomItem)))
				if (item != EMenuRoomItem.None)
					items.Add(new RoomItemInfo
					{
						name = item.ToString(),
						itemType = item,
						levelInfos = new[] { new LevelRoomInfo(), new LevelRoomInfo { locked = true }, new LevelRoomInfo { locked = true } },
					});
			r.roomItemsInfos = items.ToArray();
			// Each award lists its own probability; they are not shares of one total.
			r.bookAwardsPool_1 = new BookAwardsPool { awards = new List<BookAward>
			{
				new BookAward { type = BookAwardType.Diamond, value = 1, probability = 0.5f },
				new BookAward { type = BookAwardType.IP, value = 2, probability = 0.5f },
				new BookAward { type = BookAwardType.Pow_Swap, value = 1, probability = 0.3f },
			} };
			r.bookAwardsPool_2 = new BookAwardsPool { awards = new List<BookAward>
			{
				new BookAward { type = BookAwardType.PP_Percentage, value = 10, probability = 0.5f },
				new BookAward { type = BookAwardType.Diamond, value = 2, probability = 0.4f },
				new BookAward { type = BookAwardType.Pow_Shuffle, value = 1, probability = 0.3f },
			} };
			r.reviewLogic = new ReviewLogic();
		});
	}
}

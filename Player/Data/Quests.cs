// QuestManager's quest pool, the state the "Create from CSV" and "ResetAllQuests" context menus leave in the boot prefab.
using System.Collections.Generic;

namespace Player
{
	static partial class GameData
	{
		/// <summary>
		/// gameplaysCompleted gets one false for each gameplay, so it has the same length as
		/// gameplays, and genres is copied into a new list.
		/// </summary>
		static QuestTask_Book BookTask(BookType book, int volume, BookGenre[] genres, params GameInfoBase[] gameplays) =>
			new QuestTask_Book { goalBook = book, goalVolume = volume, goalGenres = new List<BookGenre>(genres), gameplays = new List<GameInfoBase>(gameplays), gameplaysCompleted = new List<bool>(new bool[gameplays.Length]) };

		/// <summary>
		/// Builds new quests on every call. Reading levels builds the level container on first use;
		/// endless[0] to endless[4] need its five numbered endless levels, and quest 3 needs at
		/// least three tutorial levels.
		/// </summary>
		public static List<QuestInfo> Quests()
		{
			List<GameInfoBase> endless = levels.endless;
			// requiredQuestsToUnlock chains the unlocks: quest 1 needs quest 0 and quest 2 needs
			// quest 1. Quests 0 and 3 need none.
			return new List<QuestInfo>
			{
				new QuestInfo
				{
					// Only quest 0 sets idSlot.
					id = 0, locationId = 0, idSlot = 1,
					bookTasks = { BookTask(BookType.ShortStory, 1, new BookGenre[0], endless[0]) },
					awardsStar_1 = new[] { new TablicaAwardInfo(TablicaAwardType.Diamond, 2) },
				},
				new QuestInfo
				{
					id = 1, locationId = 0,
					bookTasks = { BookTask(BookType.Novella, 1, new[] { BookGenre.Mystery, BookGenre.Horror }, endless[1], endless[2]) },
					awardsStar_1 = new[] { new TablicaAwardInfo(TablicaAwardType.IP, 3), new TablicaAwardInfo(TablicaAwardType.Pow_Swap, 1) },
					requiredQuestsToUnlock = { 0 },
				},
				new QuestInfo
				{
					id = 2, locationId = 1,
					bookTasks = { BookTask(BookType.Novel, 1, new[] { BookGenre.Romantic, BookGenre.Drama, BookGenre.Adventure }, endless[2], endless[3], endless[4]) },
					awardsStar_1 = new[] { new TablicaAwardInfo(TablicaAwardType.PP_Percentage, 10), new TablicaAwardInfo(TablicaAwardType.Diamond, 3) },
					requiredQuestsToUnlock = { 1 },
				},
				// The menu tutorial's first book: a short story of the three tutorial levels.
				new QuestInfo
				{
					id = 3, locationId = 0,
					bookTasks = { BookTask(BookType.ShortStory, 1, new BookGenre[0], levels.tutorial_gameplays[0], levels.tutorial_gameplays[1], levels.tutorial_gameplays[2]) },
					awardsStar_1 = new[] { new TablicaAwardInfo(TablicaAwardType.Diamond, 1) },
				},
			};
		}
	}
}

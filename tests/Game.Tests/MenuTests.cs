/*
 * Drives the office and its windows through a PlayerRun, then checks the game's resource and quest
 * rules directly. Each Play call sends text commands to the run: tap, wait, type, chain, show. It
 * returns the screen text, and each "show" adds one snapshot that starts with "scene: ". Tests
 * split on that marker and read the snapshots by index, so index 0 is whatever came before the
 * first show. Calls on one run build on each other: a later Play continues from the state the
 * earlier ones left. The last tests build a GameResources through Resources() and check its
 * numbers with worked cases.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// The office (Menu scene): each feature played through the Player, then the rules they rest on.
	public class MenuTests
	{
		// Takes the first quest from the board, starts its short story and wins its level (the level's debug win button: five taps).
		static readonly string[] WriteFirstBook =
		{
			"tap Board", "tap BtnQuestInfo_1", "tap BtnAcceptQuest", "tap BtnCloseBoard", "tap Typewriter", "tap BtnWriteBook", "wait 3",
			"tap BtnPlay", "wait 2", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "wait 8",
		};
		// Plays a level of the location map: its story scene read through, its level won, then home (to the Menu).
		static string[] MapLevel(int i) => new[] { "tap MapButton", "tap LevelOpen_" + i, "tap BtnAccept", "wait 5" }
			.Concat(Enumerable.Repeat(new[] { "tap SkipArea", "wait 1.5" }, 30).SelectMany(c => c))
			.Concat(new[] { "tap BtnPlay", "wait 2", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "wait 8", "tap BtnHome", "tap BtnAccept", "wait 8" })
			.ToArray();
		// Publishes it from the level's result: the bookshelf, the title, the cheque, then the review.
		static readonly string[] PublishFirstBook = WriteFirstBook.Concat(new[]
		{
			"tap BtnPublish", "wait 6", "show", "tap BtnPublish", "show", "type The Last Clue", "tap BtnAccept", "wait 3", "show", "tap BtnCheque", "wait 3", "show",
		}).ToArray();

		/// <summary>
		/// Every test goes through this helper, so any "Exception:" or "Error:" text anywhere in
		/// the returned screen fails the test, even when the test's own asserts would pass.
		/// </summary>
		static string Play(PlayerRun run, params string[] commands)
		{
			string screen = run.Play(commands);
			Assert.DoesNotContain("Exception:", screen);
			Assert.DoesNotContain("Error:", screen);
			return screen;
		}

		/// <summary>
		/// PlayerRun.Office() starts already past naming, with no money or diamonds and 10 ink.
		/// </summary>
		[Fact]
		public void EnterOfficeShowsRoomHudAndMusic()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				string screen = Play(run, "show");
				Assert.Contains("scene: Menu", screen);
				Assert.Contains("music: ThemeMenu", screen);
				Assert.Contains("label Money: $0", screen);
				Assert.Contains("label Diamonds: 0", screen);
				Assert.Contains("label Ink: 10", screen);
				Assert.Contains("label Look: Dekoracja_Sciana: Old", screen);
				Assert.DoesNotContain("NameWindow", screen);
				// The second map level opens the next location: back home, the office shows the map.
				string map = Play(run, MapLevel(0).Concat(MapLevel(1)).Concat(new[] { "show" }).ToArray());
				// LastIndexOf cuts the text down to the final snapshot, so a map window shown
				// earlier during the two map levels cannot satisfy these asserts.
				Assert.Contains("window: MapPanel", map.Substring(map.LastIndexOf("scene: ")));
				Assert.Contains("label LocationImage_1: Location 2", map.Substring(map.LastIndexOf("scene: ")));
			}
		}

		// A tutorial level won: home from its result, its three stars given to the book, back in the office.
		static readonly string[] HomeWithStars = { "tap BtnHome", "tap Stat_Atmosphere", "tap Stat_Characters", "tap Stat_Logic", "wait 10" };
		// "No time to waste" closed, then the glowing endless button: it starts the next tutorial level of the book.
		static readonly string[] NextTutorialLevel = { "tap BtnAccept", "tap BtnEndless", "wait 3", "tap BtnPlay", "wait 2" };

		/// <summary>
		/// Unlike Office(), a fresh PlayerRun starts at the name window, with no money label yet.
		/// </summary>
		[Fact]
		public void FirstRunTutorialNamesPlaysThreeTutorialLevelsPublishesAndFurnishes()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string first = Play(run, "wait 3", "show", "type Alice", "tap BtnAcceptName", "show", "tap BtnAccept", "wait 3");
				Assert.DoesNotContain("label Money:", first);
				Assert.Contains("window: NameWindow", first);
				Assert.Contains("Welcome Alice.", first);
				// Snapshot indexes in this call: 1 is after the first "wait 6", 2 to 4 follow each
				// tutorial level's "wait 15", 5 is the bookshelf, 6 is after the cheque and
				// catalogue, and 7 is after the level bar.
				string[] shows = Play(run, new[]
				{
					// The first level: the tutorial's book is a quest of the board, the genre window starts it.
					"wait 6", "show", "tap BtnAccept", "tap BtnEndless", "tap BtnQuestInfo_0", "tap BtnAcceptQuest", "tap BtnCloseBoard", "tap BtnEndless", "tap BtnWriteBook",
					"wait 3", "tap BtnPlay", "wait 2", "chain 1,5 2,5 3,5", "wait 3", "chain 0,5 1,5 2,5 1,4 0,3 0,4", "wait 3", "chain 1,4 0,4 0,5", "wait 3",
					"chain 2,3 2,4 2,5 3,5 3,4 3,3 3,2 4,2 4,3 4,4 4,5", "wait 3", "chain 4,5 4,4 3,4", "wait 3", "tap BlockClick", "wait 1", "chain 1,1 2,1 3,1 3,2 2,2 1,2", "wait 15", "show",
				}.Concat(HomeWithStars).Concat(NextTutorialLevel).Concat(new[]
				{
					"chain 0,1 0,2 0,3 0,4 0,5 1,5 1,4 1,3 2,3 3,3 3,4 3,5 4,5 4,4 4,3 4,2", "wait 3", "chain 4,5 3,5 2,5", "wait 15", "show",
				}).Concat(HomeWithStars).Concat(NextTutorialLevel).Concat(new[] { "tap BlockClick", "wait 1", "chain 1,4 2,3 3,4", "wait 15", "show" }).Concat(HomeWithStars).Concat(new[]
				{
					// The bookshelf the tutorial opens: the book published; then the catalogue's wall decoration bought and the level bar tapped.
					"show", "tap BtnPublish", "type The Last Clue", "tap BtnAccept", "wait 3", "tap BtnCheque", "wait 3", "tap BtnCloseReview", "tap BtnCloseShelf", "wait 2",
					"tap BlockClick", "wait 2", "tap BtnCatalog", "wait 1", "show", "tap BtnBuy#1", "wait 3", "tap LevelBar", "wait 2", "show",
				}).ToArray()).Split("scene: ");
				Assert.Contains("No time to waste, you need to train your skills!", shows[1]);
				Assert.DoesNotContain("window: NameWindow", shows[1]);
				// Level n's result lands in shows[1 + n], and its ChapterValue label must equal n,
				// so the three levels must be won in order.
				for (int level = 1; level <= 3; level++)
				{
					Assert.Contains("label WinLabel: Chapter written!", shows[1 + level]);
					Assert.Contains("label ChapterValue: " + level, shows[1 + level]);
				}
				Assert.Contains("label GhostProgress: SHORT STORY (3/3)", shows[5]);
				// The $250 cheque matches the ShortStoryValue of 250 shown on the profile.
				Assert.Contains("label Money: $250", shows[6]);
				Assert.Contains("Buy \"emergency paper\" to cover the broken wall.", shows[6]);
				Assert.Contains("label Look: Dekoracja_Sciana: Cheap", shows[7]);
				// $250 minus $150 means the wall decoration costs $100, the same price the
				// furniture test pays after adding $100.
				Assert.Contains("label Money: $150", shows[7]);
				Assert.Contains("label PlayerName: Alice", shows[7]);
				// Every step was saved: the next start opens the office as it was left, without the tutorial.
				string again = Play(run, "wait 3", "show");
				Assert.DoesNotContain("No time to waste", again);
				Assert.DoesNotContain("window: NameWindow", again);
				Assert.Contains("label Money: $150", again);
				Assert.Contains("label Look: Dekoracja_Sciana: Cheap", again);
				// Reads the save file straight from the run's data folder and requires every
				// tutorialStatus entry to be true.
				Assert.All(((SaveData)EasySerializer.DeserializeObjectFromFile(Path.Combine(run.dataDir, "BestSellerData.dat"))).playerResources.tutorialStatus, Assert.True);
			}
		}

		[Fact]
		public void PlayerNameTooShortIsRefusedAndAcceptedOneKept()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// "Al" has two characters, under the four required, so the refusal message
				// appears; BtnAccept closes it before "Alice" is typed and accepted.
				string screen = Play(run, "wait 3", "type Al", "tap BtnAcceptName", "show", "tap BtnAccept", "type Alice", "tap BtnAcceptName", "tap BtnAccept", "wait 3");
				Assert.Contains("Your name is too short. At least 4 characters required.", screen);
				// SkipTutorial gets past the tutorial; then BtnPlayer opens the profile, which
				// must show the kept name.
				Assert.Contains("label PlayerName: Alice", Play(run, PlayerRun.SkipTutorial.Concat(new[] { "tap BtnPlayer", "show" }).ToArray()));
			}
		}

		[Fact]
		public void ProfileShowsLevelPrestigeBooksAndValues()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// At 0 prestige the player is level 1 and needs 50 points, the same value
				// GetExpToNextLvl(0) gives for the thresholds in Resources().
				string screen = Play(run, "tap LevelBar", "show");
				Assert.Contains("label PlayerLevel: 1", screen);
				Assert.Contains("label PrestigeToNextLevel: 50", screen);
				Assert.Contains("label BooksWritten: 0", screen);
				Assert.Contains("label ShortStoryValue: 250", screen);
				Assert.Contains("label SagaValue: 2000", screen);
			}
		}

		[Fact]
		public void FurnitureIsBoughtWithMoneyPlacedAndKept()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// First buy with $0 (snapshot 1) must be refused. BtnAddMoney gives $100, so the
				// second buy leaves $0 (snapshot 2). BtnUse then takes the item out of the room
				// (snapshot 3). The final BtnUse puts it back.
				string screen = Play(run, "tap BtnCatalog", "tap BtnBuy#1", "show", "tap BtnAccept", "tap BtnCloseCatalog",
					"tap BtnSettings", "tap BtnAddMoney", "tap BtnCloseSettings", "tap BtnCatalog", "tap BtnBuy#1", "tap BtnAccept", "wait 3", "show",
					"tap BtnUse", "show", "tap BtnUse");
				string[] shows = screen.Split("scene: ");
				Assert.Contains("Not enough money to buy this item.", shows[1]);
				Assert.Contains("label Money: $0", shows[1]);
				Assert.Contains("label Look: Dekoracja_Sciana: Cheap", shows[2]);
				Assert.Contains("label InUse: In the room", shows[2]);
				Assert.Contains("label Money: $0", shows[2]);
				Assert.Contains("label Look: Dekoracja_Sciana: Old", shows[3]);
				// A later show still sees the cheap wall, so the last BtnUse restored it.
				Assert.Contains("label Look: Dekoracja_Sciana: Cheap", Play(run, "show"));
			}
		}

		[Fact]
		public void ShopSellsPowerupsForDiamondsOnly()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Snapshots 1 to 4 come from PublishFirstBook. Claiming quest 1 gives 2 diamonds.
				// Snapshot 5 asks to use diamonds for RemoveOne. Snapshot 6 shows it bought for 1
				// diamond. Snapshot 7 refuses Unicolor, which costs 3 diamonds. Snapshot 8 refuses
				// ink at its maximum. Snapshot 9 refuses the ad.
				string screen = Play(run, PublishFirstBook.Concat(new[]
				{
					"tap BtnCloseReview", "tap BtnCloseShelf", "tap Board", "tap BtnQuestClaim_1", "tap BtnClaimReward", "tap BtnCloseBoard", "wait 3",
					"tap BtnShop", "tap BtnBuyRemoveOne", "show", "tap BtnAccept", "wait 3", "show", "tap BtnBuyUnicolor", "show", "tap BtnAccept", "tap BtnBuyInk", "show", "tap BtnAccept", "tap BtnWatchAd", "show",
				}).ToArray());
				string[] shows = screen.Split("scene: ");
				// The doubled backslash matches a literal backslash-n in the screen text, not a
				// line break.
				Assert.Contains("Not enough money.\\nUse diamonds?", shows[5]);
				Assert.Contains("label RemoveOneCount: 1", shows[6]);
				Assert.Contains("label Diamonds: 1", shows[6]);
				Assert.Contains("Not enough resources.", shows[7]);
				Assert.Contains("Max inspiration points reached.", shows[8]);
				Assert.Contains("Not available yet.", shows[9]);
			}
		}

		[Fact]
		public void TypewriterStartsTheQuestBookInGameplay()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Before any quest is taken, the typewriter opens the board (snapshot 1). Once
				// quest 1 is accepted, it opens the genre window, where Horror is toggled
				// (snapshot 2). BtnWriteBook then loads gameplay (snapshot 3).
				string screen = Play(run, "tap Typewriter", "show", "tap BtnQuestInfo_1", "tap BtnAcceptQuest", "tap BtnCloseBoard",
					"tap Typewriter", "tap Horror", "show", "tap BtnWriteBook", "wait 3", "show");
				string[] shows = screen.Split("scene: ");
				Assert.Contains("window: BoardPanel", shows[1]);
				Assert.Contains("toggle Horror: on", shows[2]);
				Assert.Contains("Gameplay", shows[3]);
				// The started quest and its book in progress are kept in the save for the next start.
				string again = Play(run, "tap Board", "show", "tap BtnCloseBoard", "tap Bookshelf", "tap ShortStoryBook", "show");
				Assert.Contains("label QuestActive_1: In progress", again);
				// 0/1 because the level was loaded but not won.
				Assert.Contains("label GhostProgress: SHORT STORY (0/1)", again);
			}
		}

		[Fact]
		public void BookshelfContinueWithNoQuestOpensTheBoardAndWithOneWritesItsBook()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// The same rule as the typewriter: with no quest, BtnContinueWriting opens the
				// board instead of the genre window; after a quest is accepted, it leads on to
				// gameplay.
				string[] shows = Play(run, "tap Bookshelf", "tap BtnContinueWriting", "show", "tap BtnQuestInfo_1", "tap BtnAcceptQuest", "tap BtnCloseBoard",
					"tap BtnContinueWriting", "tap BtnWriteBook", "wait 3", "show").Split("scene: ");
				Assert.Contains("window: BoardPanel", shows[1]);
				Assert.DoesNotContain("window: GenreWindow", shows[1]);
				Assert.Contains("Gameplay", shows[2]);
			}
		}

		[Fact]
		public void QuestBoardShowsAcceptsAndPaysCompletedQuest()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Snapshots 1 and 2 are the board and quest 1's details, 3 to 6 come from
				// PublishFirstBook, and 7 to 9 are the board, the claim window and the board after
				// claiming.
				string screen = Play(run, new[] { "tap Board", "show", "tap BtnQuestInfo_1", "show" }.Concat(PublishFirstBook).Concat(new[]
				{
					"tap BtnCloseReview", "tap BtnCloseShelf", "tap Board", "show", "tap BtnQuestClaim_1", "show", "tap BtnClaimReward", "wait 3", "show",
				}).ToArray());
				string[] shows = screen.Split("scene: ");
				Assert.Contains("label QuestNew_1: New quest", shows[1]);
				// Only quest 1 is offered before it is done; quest 2 first appears in the later
				// locked-genre test, after quest 1 is claimed.
				Assert.DoesNotContain("BtnQuestInfo_2", shows[1]);
				Assert.Contains("label QuestTasks: Short story 0/1", shows[2]);
				Assert.Contains("label QuestRewards: Diamond +2", shows[2]);
				// Publishing the short story completed quest 1's only task, so it now offers a
				// claim button.
				Assert.Contains("button BtnQuestClaim_1", shows[7]);
				Assert.Contains("label QuestRewardList: Diamond +2", shows[8]);
				Assert.Contains("label Diamonds: 2", shows[9]);
				Assert.DoesNotContain("BtnQuestClaim_1", shows[9]);
				// The claimed quest is not offered again after a restart.
				string again = Play(run, "tap Board", "show");
				Assert.DoesNotContain("BtnQuestInfo_1", again);
				Assert.Contains("label Diamonds: 2", again);
			}
		}

		// The taps the game blocks: a genre the quest does not allow (its collider off), a chapter while it unlocks (no events taken).
		[Fact]
		public void LockedGenreAndUnlockingChapterTakeNoTap()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Snapshots 1 to 4 come from PublishFirstBook; snapshot 5 follows the Drama tap
				// and snapshot 6 the Chapter_1 tap.
				string screen = Play(run, PublishFirstBook.Concat(new[]
				{
					"tap BtnCloseReview", "tap BtnCloseShelf", "tap Board", "tap BtnQuestClaim_1", "tap BtnClaimReward", "wait 3", "tap BtnQuestInfo_2", "tap BtnAcceptQuest",
					"tap BtnCloseBoard", "tap Typewriter", "tap Drama", "show", "tap BtnStory", "tap Chapter_1", "show",
				}).ToArray());
				string[] shows = screen.Split("scene: ");
				// The run reports "nothing to tap: X" when a tap finds no target, so these asserts
				// search the whole screen, not one snapshot.
				Assert.Contains("nothing to tap: Drama", screen);
				Assert.Contains("toggle Drama: off", shows[5]);
				Assert.Contains("nothing to tap: Chapter_1", screen);
				Assert.DoesNotContain("StoryElems", shows[6]);
				// Once the chapter has unlocked, the same two taps open its story window.
				Assert.Contains("window: StoryElems", Play(run, "tap BtnStory", "tap Chapter_1", "show"));
			}
		}

		[Fact]
		public void PublishTitlesShelvesPaysAndReviews()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Snapshot 1 is the office with the finished book (1/1), 2 is the title window, 3
				// is the cheque, 4 is the review, and 5 is the office after closing the review and
				// shelf.
				string screen = Play(run, PublishFirstBook.Concat(new[] { "tap BtnCloseReview", "tap BtnCloseShelf", "wait 3", "show" }).ToArray());
				string[] shows = screen.Split("scene: ");
				Assert.Contains("Menu", shows[1]);
				Assert.Contains("label GhostProgress: SHORT STORY (1/1)", shows[1]);
				Assert.Contains("window: TitleBookRamka", shows[2]);
				Assert.Contains("label Title: The Last Clue", shows[3]);
				Assert.Contains("label PayTo: Alice", shows[3]);
				Assert.Contains("label Amount: $250", shows[3]);
				Assert.Contains("label ReviewHeadline: THE LAST CLUE - ", shows[4]);
				// Both features out of their ranges and few stars: no linking phrase before the summary.
				Assert.Contains("There is too little setting.\\n   it is a waste of paper.", shows[4]);
				Assert.Contains("label Money: $250", shows[5]);
				// Ink's maximum is 11 here against 10 at the start of the entry test, so
				// publishing the first book raised it by one.
				Assert.Contains("label InkMax: 11", shows[5]);
			}
		}

		[Fact]
		public void BookshelfShowsPublishedBookCardAndReview()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// The publishing runs in its own call, so the snapshot indexes below count only
				// from the second call.
				Play(run, PublishFirstBook);
				string screen = Play(run, "wait 2", "tap Bookshelf", "tap ShortStoryBook", "show", "tap BtnReview", "wait 2", "show");
				string[] shows = screen.Split("scene: ");
				Assert.Contains("label BookTitle: The Last Clue", shows[1]);
				Assert.Contains("label BookGenre: Short story, ", shows[1]);
				Assert.Contains("label ReviewText: ", shows[2]);
				// The search starts at the ReviewText label, so the name must appear in the review
				// or after it, not in an earlier label.
				Assert.Contains("Alice", shows[2].Substring(shows[2].IndexOf("label ReviewText: ")));
			}
		}

		[Fact]
		public void AchievementsShowMedalsAndPayCompletedOne()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				Play(run, PublishFirstBook);
				string screen = Play(run, "wait 2", "tap Trophies", "show", "tap Medal", "show", "tap BtnClaimAchievement", "wait 3", "show");
				string[] shows = screen.Split("scene: ");
				// Carriage returns are removed and a newline is required, so "button Medal"
				// matches exactly and is not satisfied by "button MedalGhost".
				Assert.Contains("button Medal\n", shows[1].Replace("\r", ""));
				Assert.Contains("button MedalGhost", shows[1]);
				Assert.Contains("label AchievementReward: $100", shows[2]);
				// $350 is the $250 cheque plus the $100 achievement reward.
				Assert.Contains("label Money: $350", shows[3]);
				Assert.DoesNotContain("BtnClaimAchievement", shows[3]);
			}
		}

		[Fact]
		public void SettingsKeepSoundChoicesAndLeadToOtherScenes()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Snapshot 1 shows the changed settings and the $100 from BtnAddMoney. Reset
				// progress then passes through LoadingScene (snapshot 2) and lands back in Menu
				// (snapshot 3).
				string screen = Play(run, "tap BtnSettings", "tap Music", "tap Sound", "tap Windowed", "tap BtnResolutionRight", "tap BtnAddMoney", "wait 3", "show",
					"tap BtnCloseSettings", "wait 3", "tap BtnSettings", "tap BtnResetProgress", "tap BtnAccept", "wait 1", "show", "wait 8", "show");
				string[] shows = screen.Split("scene: ");
				Assert.Contains("toggle Music: off", shows[1]);
				Assert.Contains("music: ThemeMenu (muted)", shows[1]);
				Assert.Contains("toggle Sound: off", shows[1]);
				Assert.Contains("toggle Windowed: on", shows[1]);
				Assert.Contains("label ResolutionValue: 1920x1080", shows[1]);
				Assert.Contains("label Money: $100", shows[1]);
				Assert.StartsWith("LoadingScene", shows[2]);
				Assert.StartsWith("Menu", shows[3]);
				// Both sound toggles are still off after the reset, so those choices survive it.
				// The story-pages button then loads a Scene_1-20 scene.
				string next = Play(run, "tap BtnSettings", "show", "tap BtnStoryPages_1", "wait 3", "show");
				Assert.Contains("toggle Music: off", next);
				Assert.Contains("toggle Sound: off", next);
				Assert.Contains("scene: Scene_1-20", next);
				Assert.Contains("scene: Credits", Play(run, "tap BtnSettings", "tap BtnCredits", "wait 3", "show"));
			}
		}

		[Fact]
		public void LanguageOffersTableLanguagesAndKeepsTheChoice()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Snapshot 1 is the language window, listing only English and Polish with English
				// on. Snapshot 2 is quest text after Polish was chosen.
				string screen = Play(run, "tap BtnSettings", "tap BtnLanguage", "show", "tap Polish", "tap BtnCloseLanguage", "tap BtnCloseSettings",
					"tap Board", "tap BtnQuestInfo_1", "show");
				string[] shows = screen.Split("scene: ");
				Assert.Contains("toggle English: on", shows[1]);
				Assert.Contains("toggle Polish: off", shows[1]);
				Assert.DoesNotContain("toggle German", shows[1]);
				Assert.Contains("label QuestTasks: Opowiadanie 0/1", shows[2]);
				Assert.Contains("label QuestNew_0: Nowe zlecenie", shows[2]);
				// The screen's language line still reads Polish after the windows are closed.
				Assert.Contains("language: Polish", Play(run, "show"));
			}
		}

		[Fact]
		public void TitleScreenShowsHeadphonesOptionsPlayAndExit()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Snapshot 1 is the title screen with its headphones notice. Snapshot 2 has the
				// notice gone and the settings window open. BtnPlay then loads the Map scene
				// (snapshot 3).
				string screen = Play(run, "show", "wait 5", "tap BtnOptions", "show", "tap BtnCloseSettings", "tap BtnPlay", "wait 3", "show");
				string[] shows = screen.Split("scene: ");
				Assert.Contains("label HeadphonesNotice:", shows[1]);
				Assert.DoesNotContain("HeadphonesNotice", shows[2]);
				Assert.Contains("window: SettingsWindow", shows[2]);
				Assert.StartsWith("Map", shows[3]);
				// After BtnExit, a show prints no scene at all.
				Assert.DoesNotContain("scene:", Play(run, "tap BtnExit", "show"));
			}
		}

		[Fact]
		public void OldModePickersLoadTheirScenes()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// A level won, home, then the progress window: its money flies to the HUD.
				string play = Play(run, new[] { "tap Play", "wait 3", "show", "tap BtnPlay", "wait 2" }.Concat(Enumerable.Repeat("tap BtnForceWin", 5))
					.Concat(new[] { "wait 8", "tap BtnHome", "wait 8", "tap BtnShowProgress", "wait 8", "show" }).ToArray());
				Assert.Contains("scene: Gameplay", play);
				// One won level, taken home and collected through the progress window, brings $0
				// up to $35.
				Assert.Contains("label Money: $35", play);
				Assert.Contains("scene: Chapters_All", Play(run, "tap Story", "wait 3", "show"));
				Assert.Contains("scene: Pages_1_2", Play(run, "tap BtnBeginStory", "tap BtnAcceptMode", "wait 3", "show"));
				Assert.Contains("scene: Gameplay", Play(run, "tap BtnShowProgress", "tap BtnAcceptProgress", "wait 3", "show"));
			}
		}
			// The resources asset as the game's data gives it: earnings by level, thresholds, book prices in PP, shop costs.
		static GameResources Resources()
		{
			// The threshold list and earnings rows feed the level and book-value tests below.
			GameResources r = new GameResources
			{
				playerResources = new PlayerResources(),
				shopCosts = new ShopCosts(),
				booksPP = new BooksPP(),
				bookSettings = new BooksSettings(),
				levelThresholds = new LevelThresholds { levels = new List<int> { 0, 50, 300, 700 } },
				bookEarnings = new[]
				{
					new BookEarnings { level = 1, shortStory = 100 },
					new BookEarnings { level = 3, shortStory = 200, novella = 400, novel = 800 },
					new BookEarnings { level = 5, shortStory = 250, novella = 500, novel = 1000, saga = 2000 },
				},
			};
			// Called before returning, so every test starts from the reset state; the award test's
			// 10 inspiration points plus its IP award of 2 make 12.
			r.ResetResources();
			return r;
		}

		[Fact]
		public void LevelsFollowPrestigeThresholds()
		{
			GameResources r = Resources();
			// 0 and 49 are below the 50 threshold, giving level 1; 50 gives level 2 and 300 gives
			// level 3. 5000 is past the last threshold of 700 and gives level 4, the number of
			// thresholds.
			Assert.Equal(new[] { 1, 1, 2, 3, 4 }, new[] { 0, 49, 50, 300, 5000 }.Select(r.CheckLevel));
			Assert.Equal(50, r.GetExpToNextLvl(0));
			// 60 is level 2, whose next threshold is 300, so 300 - 60 = 240.
			Assert.Equal(240, r.GetExpToNextLvl(60));
		}

		[Fact]
		public void BookValuesAndPricesFollowTypeLevelAndVolumes()
		{
			GameResources r = Resources();
			// At level 2, the level 1 row applies, giving a short story 100. The same row has no
			// novel value, so a novel gives 0. At level 4, the level 3 row applies: its novel
			// value of 800 times 2 gives 1600.
			Assert.Equal(100, r.GetBookValue(BookType.ShortStory, 2));
			Assert.Equal(0, r.GetBookValue(BookType.Novel, 2));
			Assert.Equal(1600, r.GetBookValue(BookType.Novel, 4, 2));
			// The publish amounts do not come from the earnings rows: a short story at level 3
			// pays 250, while that row lists 200.
			Assert.Equal(250, r.GetMoneyOnPublish(BookType.ShortStory, 3));
			Assert.Equal(3000, r.GetMoneyOnPublish(BookType.Novel, 3));
			Assert.Equal(8000, r.GetMoneyOnPublish(BookType.Saga, 1));
			Assert.Equal(new[] { 50, 280, 650, 1500, 3500 }, new[] { r.GetBookPP(BookType.ShortStory, 1), r.GetBookPP(BookType.Novel, 1), r.GetBookPP(BookType.Novel, 2), r.GetBookPP(BookType.Novel, 3), r.GetBookPP(BookType.Saga, 4) });
			// Power prices in diamonds from a fresh ShopCosts; RemoveOne's 1 matches the diamond
			// spent in the shop test.
			Assert.Equal(new[] { 1, 2, 2, 3, 3 }, new[] { ESpecialPower.RemoveOne, ESpecialPower.Swap, ESpecialPower.Shuffle, ESpecialPower.ChangeColor, ESpecialPower.Unicolor }.Select(r.shopCosts.GetPowerCost));
		}

		[Fact]
		public void AwardsAddTheirResource()
		{
			GameResources r = Resources();
			r.playerResources.prestigePoints = 200;
			// The percentage awards build on each other: 200 plus 10% is 220, then 220 plus 50% is
			// 330. Applying both to the starting 200 would give 320.
			r.AddBookAward(new BookAward { type = BookAwardType.PP_Percentage, value = 10 });
			r.AddBookAward(new BookAward { type = BookAwardType.IP, value = 2 });
			r.AddTablicaAward(new TablicaAwardInfo(TablicaAwardType.Diamond, 3));
			r.AddTablicaAward(new TablicaAwardInfo(TablicaAwardType.Pow_Swap, 1));
			r.AddTablicaAward(new TablicaAwardInfo(TablicaAwardType.PP_Percentage, 50));
			Assert.Equal(330, r.playerResources.prestigePoints);
			Assert.Equal(12, r.playerResources.inspirationPoints);
			Assert.Equal(3, r.playerResources.diamonds);
			Assert.Equal(1, r.playerResources.powerSwap);
			// A null pool yields an empty list rather than failing.
			Assert.Empty(r.PickBookAwards(null, 2));
			BookAwardsPool pool = new BookAwardsPool { awards = { new BookAward { type = BookAwardType.IP }, new BookAward { type = BookAwardType.Diamond }, new BookAward { type = BookAwardType.Pow_Shuffle } } };
			// A pool of three awards asked for two returns exactly two.
			Assert.Equal(2, r.PickBookAwards(pool, 2).Count);
		}

		[Fact]
		public void QuestMovesFromStartedToCompletedByItsBooks()
		{
			// A task that asks for a horror novella written over two gameplays, both not yet done.
			GameInfoBase level1 = new GameInfo_Standard(), level2 = new GameInfo_Standard();
			QuestTask_Book task = new QuestTask_Book { goalBook = BookType.Novella, goalGenres = { BookGenre.Horror }, gameplays = { level1, level2 }, gameplaysCompleted = { false, false } };
			QuestInfo quest = new QuestInfo { bookTasks = { task } };
			quest.StartQuest();
			Assert.True(quest.isStarted);
			// After StartQuest, the first unfinished task and its first unfinished gameplay are
			// the ones returned.
			Assert.Same(task, quest.GetFirstBookTaskNotCompletedGameplays());
			Assert.Same(level1, task.GetFirstNotComplete());
			Assert.True(task.GameplayComplete(level1));
			// With one of two gameplays done, no task can be completed yet.
			Assert.Null(quest.GetBookTaskCanBeComlpeted());
			task.GameplayComplete(level2);
			Assert.Same(task, quest.GetBookTaskCanBeComlpeted());
			// A novella in the wrong genre does not complete the task; only the horror novella
			// does.
			quest.UpdateCurrentBookTasks(new BookInfo { type = BookType.Novella, genre = BookGenre.Drama });
			Assert.False(quest.IsCompleted());
			quest.UpdateCurrentBookTasks(new BookInfo { type = BookType.Novella, genre = BookGenre.Horror });
			Assert.True(quest.IsCompleted());
			// Once the quest is completed, no task is left waiting to be completed.
			Assert.Null(quest.GetBookTaskCanBeComlpeted());
		}
	}
}

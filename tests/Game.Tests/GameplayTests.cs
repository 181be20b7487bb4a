/*
 * Each test builds one list of Player commands (play, wait, tap, chain, type, show) and runs it
 * through a PlayerRun. It then cuts the returned text into screens at each "scene: ", so shows[k]
 * is the k-th show, and Board reads the gem rows printed under "board:" in one of them. The helper
 * Play fails any run whose output holds an exception text. Some tests also read BestSellerData.dat
 * back with EasySerializer or PlayerPrefs.txt as plain text. The last test skips the Player and
 * checks the goal and fail rules on GameInfo objects built by hand.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// The match-3 (Gameplay scene): each feature played through the Player, then the rules they rest on.
	// The levels' boards are fixed (Player/Data/GameplayLevels.cs): "Standard" has rows B G Y W B G R R from the top,
	// 3 moves, and asks for 3 red gems and 300 points; only the new gems that fall in from the top are random.
	public class GameplayTests
	{
		/// <summary>
		/// This is the Standard board untouched, one string per row from the top and one letter per
		/// gem. Tests compare a whole printed board with it to show that nothing moved.
		/// </summary>
		static readonly string[] Stripes = { "BBBBBBBB", "GGGGGGGG", "YYYYYYYY", "WWWWWWWW", "BBBBBBBB", "GGGGGGGG", "RRRRRRRR", "RRRRRRRR" };

		/// <summary>
		/// It opens a level and lets 3 seconds pass while the goals window is up. It then taps
		/// BtnPlay and waits 1 more second, after which chains can be played.
		/// </summary>
		static string[] Start(string level) => new[] { "play " + level, "wait 3", "tap BtnPlay", "wait 1" };

		// Three chains of other colours than red (one at a time down the left of row 5): the three moves are gone, no red is collected.
		static readonly string[] LoseStandard = { "chain 0,5 1,5 2,5", "wait 1", "chain 0,5 1,5 2,5", "wait 1", "chain 0,5 1,5 2,5", "wait 6" };

		// Play, then the five taps that force the win.
		static readonly string[] ForceWin = { "tap BtnPlay", "wait 2", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "tap BtnForceWin", "wait 8" };

		/// <summary>
		/// Every test goes through here, so an exception text anywhere in the run's output fails it
		/// before the test's own asserts.
		/// </summary>
		static string Play(PlayerRun run, params string[] commands)
		{
			string screen = run.Play(commands);
			Assert.DoesNotContain("Exception:", screen);
			return screen;
		}

		/// <summary>
		/// A prepared array such as Start(...) comes first, then the rest, given one by one or as a
		/// second array, in order. A call with a single array binds to the params overload above
		/// instead.
		/// </summary>
		static string Play(PlayerRun run, string[] first, params string[] then) => Play(run, first.Concat(then).ToArray());

		// The screens printed by each show, in order (shows[1] is the first).
		static string[] Shows(string screen) => screen.Split("scene: ");

		/// <summary>
		/// It starts at the first "board:" in the show, skips that header line, and keeps the
		/// following lines that begin with two spaces, cut off at the first line that does not. A
		/// show without a board throws, because IndexOf gives -1 and Substring rejects it.
		/// </summary>
		static string[] Board(string show) =>
			show.Substring(show.IndexOf("board:", StringComparison.Ordinal)).Split('\n').Skip(1).TakeWhile(l => l.StartsWith("  ")).Select(l => l.Substring(2)).ToArray();

		[Fact]
		public void StartingALevelShowsItsBoardAndGoalsAndHomeGoesToTheMap()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// The first show comes while the goals window is still open, before any BtnPlay.
				// BtnHome is confirmed with BtnAccept, and the 3 seconds let the Map scene load
				// for the second show.
				string[] shows = Shows(Play(run, "play Standard", "wait 3", "show", "tap BtnHome", "tap BtnAccept", "wait 3", "show"));
				Assert.StartsWith("Gameplay", shows[1]);
				Assert.Contains("window: UIRamkaGoals", shows[1]);
				Assert.Contains("label MovesValue: 3", shows[1]);
				Assert.Contains("label ScoreGoalValue: 300", shows[1]);
				Assert.Contains("label Gem_REDValue: 3", shows[1]);
				Assert.Equal(Stripes, Board(shows[1]));
				Assert.StartsWith("Map", shows[2]);
			}
		}

		[Fact]
		public void AChainBlowsScoresTakesAMoveAndTheGemsFallAndRefill()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// A chain pair is column,row with rows counted from the top, as the expected board
				// below shows. Here the three greens of row 5 at columns 0 to 2 are blown.
				string show = Shows(Play(run, Start("Standard"), "chain 0,5 1,5 2,5", "wait 1", "show"))[1];
				Assert.DoesNotContain("window: UIRamkaGoals", show);
				Assert.Contains("label MovesValue: 2", show);
				Assert.Contains("label ScoreValue: 300", show);
				// Columns 0 to 2 drop by one row: rows 1 to 5 there take the colour that was above
				// them (row 5 gets the blue of row 4, and so on). Only row 0 of those columns gets
				// new random gems, so only its columns 3 to 7 are pinned. One chain of three moves
				// the score from 0 to 300 and the moves from 3 to 2. No '.' may be left anywhere
				// in the board.
				string[] board = Board(show);
				Assert.Equal(new[] { "BBBGGGGG", "GGGYYYYY", "YYYWWWWW", "WWWBBBBB", "BBBGGGGG" }, board.Skip(1).Take(5));
				Assert.Equal("BBBBB", board[0].Substring(3));
				Assert.DoesNotContain('.', string.Concat(board));
			}
		}

		[Fact]
		public void GoalsMetWinAndMovesRunOutLoseAndBothGoIntoTheSave()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// The V of reds at (0,7), (1,6) and (2,7) links diagonal neighbours. In one move
				// it meets both goals of Standard: the red counter falls from 3 to 0 and the score
				// reaches 300. A lost Standard and a lost Story_Standard follow, each by
				// LoseStandard, so the save gets one win and then two losses.
				string[] shows = Shows(Play(run, Start("Standard"), new[] { "chain 0,7 1,6 2,7", "wait 12", "show" }.Concat(Start("Standard")).Concat(LoseStandard).Append("show")
					.Concat(Start("Story_Standard")).Concat(LoseStandard).Append("show").ToArray()));
				Assert.Contains("label WinLabel: Chapter written!", shows[1]);
				Assert.Contains("label Gem_REDValue: 0", shows[1]);
				Assert.Contains("label OutOfWords: Out of words!", shows[2]);
				Assert.Contains("label MovesValue: 0", shows[2]);
				Assert.Contains("label Gem_REDValue: 3", shows[2]);
				Assert.Contains("window: UIRamkaDialogbox", shows[3]);
				Assert.Contains("button BtnReplay", shows[3]);
				// The save is read back from the data folder after the run. The history holds the
				// three games in play order, all typed Standard, Story_Standard included. The
				// achievement with id 7 is expected at 1 after this win and these two losses.
				SaveData save = (SaveData)EasySerializer.DeserializeObjectFromFile(Path.Combine(run.dataDir, "BestSellerData.dat"));
				Assert.Equal(new[] { true, false, false }, save.gameplaysHistory.Select(g => g.isWin));
				Assert.All(save.gameplaysHistory, g => Assert.Equal(GamePlayType.Standard, g.gameType));
				Assert.Equal(1, save.achievements.Single(a => a.id == 7).value);
			}
		}

		[Fact]
		public void EachPowerupChangesTheBoardOnceAndNothingWithoutACharge()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// There are five blocks, one per powerup, each ending in a show. PowerRemoveOne is
				// tapped twice, the second time with no charge left. The later blocks are
				// PowerSwap between (2,2) and (2,4), PowerChangeColor with red picked and (3,3)
				// tapped, PowerUnicolor at (4,4), and PowerShuffle.
				string[] shows = Shows(Play(run, Start("Standard"),
					"tap PowerRemoveOne", "chain 0,1", "wait 1", "tap PowerRemoveOne", "chain 1,1", "wait 1", "show",
					"tap PowerSwap", "chain 2,2", "chain 2,4", "wait 1", "show",
					"tap PowerChangeColor", "tap BtnRed", "wait 0.5", "chain 3,3", "wait 3", "show",
					"tap PowerUnicolor", "chain 4,4", "wait 1", "show",
					"tap PowerShuffle", "wait 2", "show"));
				string[] board = Board(shows[1]);
				// Only column 0 of row 1 changed: its green is gone and the blue from row 0 fell
				// into it. So the second removal at (1,1) did nothing, and the charges label reads
				// x.
				Assert.Equal("BGGGGGGG", board[1]);
				Assert.Contains("label PowerRemoveOneCharges: x", shows[1]);
				board = Board(shows[2]);
				// The yellow of (2,2) and the blue of (2,4) swapped places.
				Assert.Equal('B', board[2][2]);
				Assert.Equal('Y', board[4][2]);
				Assert.Contains("label PowerSwapCharges: x", shows[2]);
				// Row 3, all white before, is all red after the colour change at (3,3).
				Assert.Equal("RRRRRRRR", Board(shows[3])[3]);
				Assert.Equal('U', Board(shows[4])[4][4]);
				// Shuffling changed the board, yet no chain was played, so all 3 moves remain.
				Assert.NotEqual(Board(shows[4]), Board(shows[5]));
				Assert.Contains("label PowerShuffleCharges: x", shows[5]);
				Assert.Contains("label MovesValue: 3", shows[5]);
			}
		}

		[Fact]
		public void TheResultWindowReplaysGoesHomeAndSellsMovesAndTimeForDiamonds()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// This part has no diamonds. After the loss, BtnAddMoves only reports the
				// shortfall (0 of 4), and BtnPublish is off. BtnCancel closes that message, and
				// BtnReplay restarts Standard at its goals window. A second loss then goes to the
				// Menu through BtnHome and BtnAccept.
				string[] shows = Shows(Play(run, Start("Standard"), LoseStandard.Concat(new[]
				{
					"tap BtnAddMoves", "show", "tap BtnCancel", "tap BtnReplay", "wait 3", "show",
				}).Concat(Start("Standard")).Concat(LoseStandard).Concat(new[] { "tap BtnNextChapter", "tap BtnHome", "tap BtnAccept", "wait 3", "show" }).ToArray()));
				Assert.Contains("label TextInfo: Not enough diamonds (0/4)", shows[1]);
				Assert.Contains("button BtnPublish (off)", shows[1]);
				Assert.StartsWith("Gameplay", shows[2]);
				Assert.Contains("window: UIRamkaGoals", shows[2]);
				Assert.StartsWith("Menu", shows[3]);

				// Writing 8 diamonds straight into the save pays for two purchases of 4 each.
				string save = Path.Combine(run.dataDir, "BestSellerData.dat");
				SaveData data = (SaveData)EasySerializer.DeserializeObjectFromFile(save);
				data.playerResources.diamonds = 8;
				EasySerializer.SerializeObjectToFile(data, save);
				// Extra moves are bought after a loss. Then the two-gem chain of reds at (0,7) and
				// (1,7) is too short and costs nothing, while the three greens at row 5, columns 3
				// to 5, take a move. After that, Zegarki's time runs out in 12 seconds and extra
				// time is bought.
				shows = Shows(Play(run, Start("Standard"), LoseStandard.Concat(new[]
				{
					"tap BtnAddMoves", "show", "tap BtnAccept", "wait 2", "show", "chain 0,7 1,7", "chain 3,5 4,5 5,5", "wait 1", "show",
				}).Concat(Start("Zegarki")).Concat(new[] { "wait 12", "tap BtnAddTime", "tap BtnAccept", "wait 1", "show" }).ToArray()));
				Assert.Contains("label TextInfo: Are you sure you want to use diamonds (4)?", shows[1]);
				Assert.DoesNotContain("window: UIRamkaWinFail", shows[2]);
				// The purchase closes the result window and leaves 5 moves, and the later chain
				// brings them to 4.
				Assert.Contains("label MovesValue: 5", shows[2]);
				Assert.Contains("label MovesValue: 4", shows[3]);
				// One second after the time purchase the clock reads 9.
				Assert.Contains("label TimeValue: 9", shows[4]);
				// 8 diamonds minus 4 for moves and 4 for time leaves 0 in the save.
				Assert.Equal(0, ((SaveData)EasySerializer.DeserializeObjectFromFile(save)).playerResources.diamonds);
			}
		}

		[Fact]
		public void AQuestsBookIsPublishedFromItsLastLevelAndGoesOnToTheNextChapterFromTheOthers()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// In an Office run, quest 1's book is written and won with ForceWin. It is
				// published, named with type, paid with the cheque and its quest reward claimed.
				// Quest 2 is then accepted, written as Horror and won the same way, and
				// BtnNextChapter goes on from it.
				string[] shows = Shows(Play(run, new[] { "tap Board", "tap BtnQuestInfo_1", "tap BtnAcceptQuest", "tap BtnCloseBoard", "tap Typewriter", "tap BtnWriteBook", "wait 3" }
					.Concat(ForceWin).Concat(new[]
					{
						"show", "tap BtnPublish", "wait 6", "show", "tap BtnPublish", "type The Last Clue", "tap BtnAccept", "wait 3", "tap BtnCheque", "wait 3",
						"tap BtnCloseReview", "tap BtnCloseShelf", "tap Board", "tap BtnQuestClaim_1", "tap BtnClaimReward", "wait 3",
						"tap Board", "tap BtnQuestInfo_2", "tap BtnAcceptQuest", "tap BtnCloseBoard", "tap Typewriter", "tap Horror", "tap BtnWriteBook", "wait 3",
					}).Concat(ForceWin).Concat(new[] { "show", "tap BtnNextChapter", "wait 4", "show" }).ToArray()));
				// A button line that ends right after its name, as "button BtnPublish\n", is
				// printed without "(off)". So after quest 1's win BtnPublish can be tapped and
				// BtnNextChapter cannot.
				Assert.Contains("button BtnPublish\n", shows[1]);
				Assert.Contains("button BtnNextChapter (off)", shows[1]);
				Assert.StartsWith("Menu", shows[2]);
				Assert.Contains("button BtnNextChapter\n", shows[3]);
				Assert.Contains("button BtnPublish (off)", shows[3]);
				Assert.StartsWith("Gameplay", shows[4]);
				Assert.Contains("window: UIRamkaGoals", shows[4]);
				// The next chapter opens at the goals window, and the chapter counter reads 2.
				Assert.Contains("label ChapterValue: 2", shows[4]);
			}
		}

		[Fact]
		public void AStoryLevelDoneSkipsToTheStoryAndAWonOneContinuesIt()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// The story opens with BtnStory and is skipped into its level, where
				// BtnSkipToStory is off at first. After a forced win and a replay, it is on, and
				// it leads to Scene_2. Four SkipArea taps, 1.5 seconds apart, move the story into
				// its next level. There, OvalStory reads Decipher, and a second forced win turns
				// on BtnContinue, which loads Scene_3.
				string[] shows = Shows(Play(run, new[] { "tap BtnStory", "wait 9.5", "tap SkipArea", "tap SkipArea", "wait 8", "show" }.Concat(ForceWin)
					.Concat(new[] { "tap BtnReplay", "wait 3", "show", "tap BtnSkipToStory", "wait 4", "show" })
					.Concat(Enumerable.Repeat(new[] { "tap SkipArea", "wait 1.5" }, 4).SelectMany(c => c)).Concat(new[] { "wait 6", "show" })
					.Concat(ForceWin).Concat(new[] { "show", "tap BtnContinue", "wait 4", "show" }).ToArray()));
				Assert.Contains("button BtnSkipToStory (off)", shows[1]);
				Assert.Contains("button BtnSkipToStory\n", shows[2]);
				Assert.StartsWith("Scene_2", shows[3]);
				Assert.Contains("label OvalStory: Decipher", shows[4]);
				Assert.Contains("button BtnContinue\n", shows[5]);
				Assert.StartsWith("Scene_3", shows[6]);
			}
		}

		[Fact]
		public void TheLevelsStarsGoToTheBooksStatsAndAreAcceptedOnlyWhenAllAreSpent()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// The V of reds wins Standard, and the book stats window is opened by name.
				// Add_Action is tapped twice, Minus_Action once and Add_Setting once: two stars
				// spent and one still to spend. BtnAcceptBookStats with a star left keeps the
				// window open. BtnHome and BtnAcceptStats then bring up UIRamkaStatsBtns, where
				// three more taps go to Action, Action and Logic before the Menu loads.
				string[] shows = Shows(Play(run, Start("Standard"), "chain 0,7 1,6 2,7", "wait 30", "tap UIRamkaBookStats.OpenWindow", "tap Add_Action", "tap Add_Action",
					"tap Minus_Action", "tap Add_Setting", "show", "tap BtnAcceptBookStats", "tap BtnHome", "tap BtnAcceptStats", "show", "tap Stat_Action", "tap Stat_Action", "tap Stat_Logic", "wait 8", "show"));
				Assert.Contains("label StarsToSpend: 1", shows[1]);
				Assert.Contains("label Slider_ActionValue: 1/9", shows[1]);
				Assert.Contains("label Slider_SettingValue: 1/9", shows[1]);
				// Nothing was added to Logic, so its minus button is off.
				Assert.Contains("button Minus_Logic (off)", shows[1]);
				Assert.Contains("window: UIRamkaStatsBtns", shows[2]);
				Assert.Contains("label Stat_ActionValue: 1", shows[2]);
				Assert.Contains("label Stat_SettingValue: 1", shows[2]);
				Assert.StartsWith("Menu", shows[3]);
				SaveData save = (SaveData)EasySerializer.DeserializeObjectFromFile(Path.Combine(run.dataDir, "BestSellerData.dat"));
				// The save's whole stats array is pinned as it stands after all these taps.
				Assert.Equal(new[] { 0, 0, 1, 0, 3, 1 }, save.currentBookInfo.bookStatsValues);
			}
		}

		[Fact]
		public void PauseStopsTheLevelUntilResumedAndKeepsMusicRestartAndHome()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// While paused, the chain has no effect and the board stays as Stripes, but the
				// Music and Sound toggles still work. After BtnResume the same chain takes a move.
				// Restart reloads the level at its goals window with 3 moves, and Home from the
				// pause menu, confirmed with BtnAccept, leads to the Map.
				string[] shows = Shows(Play(run, Start("Standard"), "tap BtnPause", "chain 0,5 1,5 2,5", "wait 1", "tap Music", "tap Sound", "show", "tap BtnResume",
					"chain 0,5 1,5 2,5", "wait 1", "show", "tap BtnPause", "tap BtnRestart", "wait 3", "show", "tap BtnPlay", "tap BtnPause", "tap BtnHome", "tap BtnAccept", "wait 3", "show"));
				Assert.Contains("window: UIRamkaPause", shows[1]);
				Assert.Contains("toggle Music: off", shows[1]);
				Assert.Equal(Stripes, Board(shows[1]));
				Assert.Contains("label MovesValue: 2", shows[2]);
				Assert.Contains("window: UIRamkaGoals", shows[3]);
				Assert.Contains("label MovesValue: 3", shows[3]);
				Assert.StartsWith("Map", shows[4]);
				// The two switches turned off during the pause are kept in the prefs file as int
				// 0.
				string prefs = File.ReadAllText(Path.Combine(run.dataDir, "PlayerPrefs.txt"));
				Assert.Contains("Music\tint\t0", prefs);
				Assert.Contains("Sound\tint\t0", prefs);
			}
		}

		// The English text of a localization key, as the game shows it (the key itself when the table lacks it).
		static string Text(string key)
		{
			// It reads the table copied under StreamingAssets beside the test assembly. A line
			// matches when it starts with the key and a comma, and the first match wins.
			foreach (string line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Localization.csv")))
				if (line.StartsWith(key + ",", StringComparison.Ordinal))
				{
					string rest = line.Substring(key.Length + 1);
					// A quoted field runs to the next quote, so `key,"Hi, you",x` gives Hi, you;
					// an unquoted one runs to the next comma, so `key,Hi,x` gives Hi.
					return rest.StartsWith("\"") ? rest.Substring(1, rest.IndexOf('"', 1) - 1) : rest.Split(',')[0];
				}
			return key;
		}

		[Fact]
		public void ALevelNamingATutorialRunsItsMessagesAndTheChainItAsksFor()
		{
			// Per chapter: what the player does after the first message, and what follows it.
			var chapters = new (string[] steps, string[] expect)[]
			{
				(new[] { "chain 1,5 2,5 3,5" }, new[] { Text("tutorial_1_2"), "label MovesValue: 5" }),
				(new[] { "chain 0,1 0,2 0,3 0,4 0,5 1,5 1,4 1,3 2,3 3,3 3,4 3,5 4,5 4,4 4,3 4,2" }, new[] { Text("tutorial_2_2"), "*" }),
				(new[] { "tap BlockClick", "wait 1", "chain 1,4 2,3 3,4" }, new[] { "label MovesValue: 0" }),
				(new[] { "tap BlockClick", "wait 1", "chain 2,2 2,3 2,4" }, new[] { "label MovesValue: 19" }),
				(new[] { "tap BlockClick", "wait 1", "tap BlockClick", "wait 1", "tap PowerSwap", "chain 1,0", "chain 1,3" }, new[] { Text("tutorial_5_4"), "label PowerSwapCharges: x" }),
				(new[] { "tap PowerUnicolor", "wait 1", "chain 2,3", "wait 1", "chain 0,1 1,2 2,3 3,3 4,2 5,1" }, new[] { Text("tutorial_6_2"), "label MovesValue: 19" }),
				(new[] { "tap BlockClick", "wait 1", "tap PowerChangeColor", "wait 1", "tap BtnBlue", "wait 1", "chain 4,2" }, new[] { "  BBBBBB\n  GGGGGG\n  BBBBBB" }),
				(new[] { "tap BtnCancel" }, new[] { Text("tutorial_8_2") }),
				(new[] { "tap BlockClick" }, new[] { Text("tutorial_9_2") }),
				(new[] { "tap BlockClick", "wait 1", "chain 2,0 3,0 3,1 2,1" }, new[] { "label MovesValue: 19" }),
				(new[] { "chain 1,5 2,5 3,5" }, new[] { "label MovesValue: 19" }),
				(new[] { "tap BlockClick", "wait 1", "show", "chain 2,2 2,3 3,3 3,2" }, new[] { Text("tutorial_12_2"), "label MovesValue: 19" }),
				(new[] { "tap BlockClick", "wait 1", "chain 3,1 3,2 3,3" }, new[] { "label MovesValue: 19" }),
				(new[] { "tap BlockClick", "wait 1", "tap BlockClick" }, new[] { Text("tutorial_14_3") }),
			};
			using (PlayerRun run = new PlayerRun())
			{
				// Each chapter adds "play Tutorial_n", a 3-second wait, BtnPlay, 2 seconds and a
				// show; then its own steps; then 3 seconds and a show. So a chapter prints two
				// shows plus any show among its steps. Chapter 2's 16-gem chain should leave an
				// owl, printed as '*', as the owl test below shows.
				string[] shows = Shows(Play(run, chapters.SelectMany((c, i) => new[] { "play Tutorial_" + (i + 1), "wait 3", "tap BtnPlay", "wait 2", "show" }
					.Concat(c.steps).Concat(new[] { "wait 3", "show" })).ToArray()));
				// k points at the first show of chapter i+1. It must hold the chapter's first
				// message. Chapter 1 takes k = 1 and checks shows[2]. Chapter 12, the only one
				// with a show among its steps, takes k = 23 and checks shows[24] and shows[25]
				// together. Chapter 13 then starts at 26.
				for (int i = 0, k = 1; i < chapters.Length; i++)
				{
					int extraShows = chapters[i].steps.Count(s => s == "show");
					Assert.Contains("label TextInfo: " + Text("tutorial_" + (i + 1) + "_1"), shows[k]);
					// The expected texts may appear in any of the chapter's later shows, so they
					// are searched in them joined.
					string after = string.Concat(shows.Skip(k + 1).Take(1 + extraShows));
					foreach (string expected in chapters[i].expect)
						Assert.Contains(expected, after);
					k += 2 + extraShows;
				}
			}
		}

		[Fact]
		public void FiveTapsForceAWinOrALoss()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// Four BtnForceWin taps change nothing on screen, and the fifth brings the win. In
				// a new Standard, five BtnForceLose taps bring the loss.
				string[] shows = Shows(Play(run, Start("Standard"), Enumerable.Repeat("tap BtnForceWin", 4).Append("show").Append("tap BtnForceWin").Append("wait 3").Append("show")
					.Concat(Start("Standard")).Concat(Enumerable.Repeat("tap BtnForceLose", 5)).Append("wait 3").Append("show").ToArray()));
				Assert.DoesNotContain("window: UIRamkaWinFail", shows[1]);
				Assert.Contains("label WinLabel: Chapter written!", shows[2]);
				Assert.Contains("label OutOfWords: Out of words!", shows[3]);
			}
		}

		// Rules: what makes a chain: three or more neighbours (diagonals too) of one colour, a wildcard joins any colour.
		[Fact]
		public void OnlyAChainOfThreeOrMoreOfOneColourBlowsAndTakesAMove()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// Three chains on Specials are refused and leave the 30 moves: a pair, a
				// three-cell line down column 0 (rows 3 to 1), and a chain that returns to (1,5).
				// The diagonal V of reds then counts, taking one move and bringing the red counter
				// to 96.
				string[] shows = Shows(Play(run, Start("Specials"), "chain 0,5 1,5", "chain 0,3 0,2 0,1", "chain 0,5 1,5 2,5 1,5", "wait 1", "show",
					"chain 0,7 1,6 2,7", "wait 1", "show"));
				Assert.Contains("label MovesValue: 30", shows[1]);
				Assert.Contains("label MovesValue: 29", shows[2]);
				Assert.Contains("label Gem_REDValue: 96", shows[2]);
				// Zegarki asks for 2 reds (see the kinds test), so a chain of three brings it to
				// 0. NoChain's board is fixed while its goals window is up. After BtnPlay it
				// differs, while the 3 moves are untouched.
				shows = Shows(Play(run, Start("Zegarki"), "chain 0,7 1,7 2,7", "wait 1", "show", "play NoChain", "wait 3", "show", "tap BtnPlay", "wait 2", "show"));
				Assert.Contains("label Gem_REDValue: 0", shows[1]);
				Assert.Equal(new[] { "RGBYWRGB", "BYWRGBYW" }, Board(shows[2]).Take(2));
				Assert.NotEqual(Board(shows[2]), Board(shows[3]));
				Assert.Contains("label MovesValue: 3", shows[3]);
			}
		}

		// Rules: a chain of 6 leaves a line special where it ended, 11 a cross, 16 an owl.
		[Fact]
		public void LongerChainsLeaveTheirSpecialWhereTheyEnd()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// Each of the three chains runs on a fresh Specials board: 6 gems along row 7; 11
				// gems that turn back along row 6 and end at (5,6); and 16 gems that cover rows 7
				// and 6 and end at (0,6).
				string[] shows = Shows(Play(run, Start("Specials"), new[] { "chain 0,7 1,7 2,7 3,7 4,7 5,7", "wait 2", "show" }
					.Concat(Start("Specials")).Concat(new[] { "chain 0,7 1,7 2,7 3,7 4,7 5,7 6,7 7,7 7,6 6,6 5,6", "wait 2", "show" })
					.Concat(Start("Specials")).Concat(new[] { "chain 0,7 1,7 2,7 3,7 4,7 5,7 6,7 7,7 7,6 6,6 5,6 4,6 3,6 2,6 1,6 0,6", "wait 2", "show" }).ToArray()));
				// The one lowercase letter sits at column 5, where the six-gem chain ended.
				Assert.Equal("RRRRRrRR", Board(shows[1])[7]);
				// The 11 and 16 gem chains end in row 6. Their special shows in row 7 of the same
				// column, since the cell below it was in the chain too and the column fell by one.
				Assert.Equal("RRRRRrGR", Board(shows[2])[7]);
				Assert.Equal("*GGGGGGR", Board(shows[3])[7]);
			}
		}

		// Rules: a line special blows its row, a cross its row and column, an owl every gem of the chain's colour.
		[Fact]
		public void SpecialsBlowTheirPattern()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// The first part plays a chain across row 5. The second builds the 11-gem special
				// at (5,7) and then plays a chain through it. The third builds the owl at (0,7)
				// and then plays it with the two greens beside it.
				string[] shows = Shows(Play(run, Start("Specials"), new[] { "chain 0,5 1,5 2,5", "wait 2", "show" }
					.Concat(Start("Specials")).Concat(new[] { "chain 0,7 1,7 2,7 3,7 4,7 5,7 6,7 7,7 7,6 6,6 5,6", "wait 2", "chain 3,7 4,7 5,7", "wait 2", "show" })
					.Concat(Start("Specials")).Concat(new[] { "chain 0,7 1,7 2,7 3,7 4,7 5,7 6,7 7,7 7,6 6,6 5,6 4,6 3,6 2,6 1,6 0,6", "wait 2", "chain 0,7 1,7 2,7", "wait 4", "show" }).ToArray()));
				Assert.Equal("BBBBBBBR", Board(shows[1])[5]);
				Assert.Contains("label Gem_REDValue: 98", shows[1]);
				Assert.Contains("label Gem_REDValue: 81", shows[2]);
				// Column 5 of row 7 is cut out before comparing, so that one cell is left
				// unchecked.
				Assert.Equal("gGGGGBR", Board(shows[2])[7].Remove(5, 1));
				// The owl is spent and every green of row 7 is blown. Two chains took two of the
				// 30 moves.
				Assert.DoesNotContain('*', string.Concat(Board(shows[3])));
				Assert.DoesNotContain('G', Board(shows[3])[7]);
				Assert.Contains("label MovesValue: 28", shows[3]);
			}
		}

		// Rules: each level kind is won by its own task (time with a clock, a key brought down, a bulb lit, an image uncovered, a puzzle turned).
		[Fact]
		public void EachKindIsWonByItsOwnTask()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string[] kinds = { "Zegarki", "Keys", "Lightbulbs", "Lupy", "Puzzles" };
				// Each kind takes 8 commands and 2 shows: one at its goals window, and one after a
				// chain of three at row 7 and 14 seconds of waiting.
				string[] shows = Shows(Play(run, kinds.SelectMany(k => new[] { "play " + k, "wait 3", "show", "tap BtnPlay", "wait 1", "chain 0,7 1,7 2,7", "wait 14", "show" }).ToArray()));
				string[] fields = { "Gem_REDValue: ", "Gem_KEYValue: ", "Gem_LIGHTBULBValue: ", "ImagesValue: ", "Gem_Puzzle_2Value: " };
				for (int i = 0; i < kinds.Length; i++)
				{
					// kinds and fields are read in parallel. Each kind's counter shows its first
					// goal, 2 for Zegarki's reds and 1 for the rest, and then 0 at the win.
					Assert.Contains("label " + fields[i] + (i == 0 ? 2 : 1), shows[2 * i + 1]);
					Assert.Contains("label " + fields[i] + 0, shows[2 * i + 2]);
					Assert.Contains("label WinLabel: Chapter written!", shows[2 * i + 2]);
				}
				// Zegarki starts with 10 on its clock.
				Assert.Contains("label TimeValue: 10", shows[1]);
			}
		}

		// Rules: a level is lost when its time runs out; the goals are checked before the fail.
		[Fact]
		public void TimeRunningOutLosesATimedLevel()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// No chain is played, so 12 seconds take all of Zegarki's 10.
				string show = Shows(Play(run, Start("Zegarki"), "wait 12", "show"))[1];
				Assert.Contains("label OutOfWords: Out of words!", show);
				Assert.Contains("label TimeValue: 0", show);
			}
		}

		// Rules: at a win the moves left (200 each) and the unused powerups (500 each) turn into score; many moves left are fired off in several steps.
		[Fact]
		public void MovesLeftAndUnusedPowerupsTurnIntoScore()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string[] shows = Shows(Play(run, Start("Standard"), new[] { "chain 0,5 1,5 2,5", "wait 1", "chain 0,5 1,5 2,5", "wait 1", "chain 0,7 1,7 2,7", "wait 12", "show" }
					.Concat(Start("ManyMoves")).Concat(new[] { "chain 0,7 1,7 2,7", "wait 30", "show" }).ToArray()));
				// Three chains of three at 300 each make 900. The five unused powerups at 500 each
				// add 2500, for 3400, and no moves are left to convert.
				Assert.Contains("label ScoreValue: 3400", shows[1]);
				Assert.Contains("label PowerSwapCharges: x", shows[1]);
				Assert.Contains("label WinLabel: Chapter written!", shows[2]);
				Assert.Contains("label MovesValue: 0", shows[2]);
				int score = int.Parse(shows[2].Split("label ScoreValue: ")[1].Split('\n')[0]);
				// One chain leaves 39 moves on ManyMoves. So the bound is 300 + 39 × 200 + 5 × 500
				// = 10600, and >= allows for extra score from gems blown while the moves are fired
				// off.
				Assert.True(score >= 300 + 39 * 200 + 5 * 500, "score " + score);
			}
		}

		// Rules: the tasks of each level kind, from the level assets themselves.
		[Fact]
		public void EachKindsGoalsAndFailFollowItsTasks()
		{
			GameInfo_Keys keys = new GameInfo_Keys { scoreTask = new Task_Score { reqValue = 100 }, movesLeftTask = new Task_MovesLeft { reqValue = 2 } };
			keys.collectGems.Add(new Task_CollectGems { type = Gem.TYPE.T_KEY, reqValue = 1 });
			// In every block ResetTasks runs once the tasks are set up and before any curValue is
			// set by hand.
			keys.ResetTasks();
			keys.scoreTask.curValue = 100;
			// The score alone is not enough while the key task is short.
			Assert.False(keys.AreGoalsCompleted());
			keys.collectGems[0].curValue = 1;
			Assert.True(keys.AreGoalsCompleted());
			Assert.False(keys.IsFailed());
			// The moves task counts up: the level fails once curValue reaches reqValue, here 2 of
			// 2.
			keys.movesLeftTask.curValue = 2;
			Assert.True(keys.IsFailed());

			GameInfo_Zegarki clock = new GameInfo_Zegarki { scoreTask = new Task_Score { reqValue = 100 }, timeTask = new Task_TimeLeft { reqValue = 10 } };
			clock.ResetTasks();
			clock.timeTask.curValue = 9;
			// The time task works the same way: 9 of 10 seconds is still playing, and 10 of 10
			// fails.
			Assert.False(clock.IsFailed());
			clock.timeTask.curValue = 10;
			Assert.True(clock.IsFailed());

			GameInfo_Lupy lupy = new GameInfo_Lupy { scoreTask = new Task_Score { reqValue = 0 }, movesLeftTask = new Task_MovesLeft(), uncoverImages = new Task_UncoverImages() };
			lupy.ResetTasks();
			// The image count comes from Initialize here, not from a reqValue set on the task.
			lupy.uncoverImages.Initialize(2);
			lupy.uncoverImages.curValue = 1;
			Assert.False(lupy.AreGoalsCompleted());
			lupy.uncoverImages.curValue = 2;
			Assert.True(lupy.AreGoalsCompleted());

			GameInfo_Puzzles puzzles = new GameInfo_Puzzles { scoreTask = new Task_Score { reqValue = 0 }, movesLeftTask = new Task_MovesLeft() };
			// With the score goal at 0, only the puzzle task decides completion: 1 of 2 is not
			// done, 2 of 2 is.
			puzzles.puzzles.Add(new Task_Puzzle { reqValue = 2, checkSide = 1 });
			puzzles.ResetTasks();
			puzzles.puzzles[0].curValue = 1;
			Assert.False(puzzles.AreGoalsCompleted());
			puzzles.puzzles[0].curValue = 2;
			Assert.True(puzzles.AreGoalsCompleted());

			GameInfo_Standard special = new GameInfo_Standard { scoreTask = new Task_Score { reqValue = 0 }, movesLeftTask = new Task_MovesLeft() };
			// A level can also be won by a special task alone: collecting one Cross_Pow completes
			// it.
			special.specialTasks.Add(new Task_CollectSpecial { type = Task_CollectSpecial.SpecialTaskType.Cross_Pow, reqValue = 1 });
			special.ResetTasks();
			Assert.False(special.AreGoalsCompleted());
			special.specialTasks[0].curValue = 1;
			Assert.True(special.AreGoalsCompleted());
		}
	}
}

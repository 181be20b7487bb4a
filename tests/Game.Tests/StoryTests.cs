/*
 * Plays the story features through the Player and checks the screens it prints and the save it
 * leaves behind. Most tests start from PlayerRun.Office, send tap, wait and show commands through
 * Play, and read the screens by their order in the output. Play calls on the same PlayerRun share
 * one data directory, so each call continues the save left by the last. Some tests rewrite that
 * save between calls with Progress, then read it back with SavedChapters to check what the Player
 * stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// The story (chapter map, location map, story pages, intro and demo pages, credits): each feature played through the Player, then the rules they rest on.
	public class StoryTests
	{
		// The screens that the shows printed, each from its "scene:" line on.
		static List<string> Play(PlayerRun run, params string[] commands)
		{
			string output = run.Play(commands);
			// PlayerRun.Play returns standard output followed by standard error, so exception or
			// error text on either stream fails the test.
			Assert.DoesNotContain("Exception:", output);
			Assert.DoesNotContain("Error:", output);
			// Skip(1) drops any text before the first scene line, and the prefix removed by Split
			// is put back: "log scene: A scene: B" gives "scene: A " and "scene: B".
			return output.Split("scene: ").Skip(1).Select(s => "scene: " + s).ToList();
		}

		// Taps on the story's skip area, with time for each dialog and page, and a show after each.
		static string[] Read(int taps) => Enumerable.Repeat(new[] { "tap SkipArea", "wait 1.5", "show" }, taps).SelectMany(c => c).ToArray();

		/// <summary>
		/// Regex.Escape makes characters such as the parentheses in "button StoryElem (off)" match
		/// literally; non-overlapping matches are counted.
		/// </summary>
		static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

		static string SavePath(PlayerRun run) => Path.Combine(run.dataDir, "BestSellerData.dat");

		/// <summary>
		/// Reads the file again on each call, so it reflects whatever the last Player run wrote.
		/// </summary>
		static List<ChapterSaveData> SavedChapters(PlayerRun run) => ((SaveData)EasySerializer.DeserializeObjectFromFile(SavePath(run))).chaptersSaveData.chapters;

		// Sets the saved story progress: the chapters before chapter complete, and in it the story elements before elem (their levels won).
		static void Progress(PlayerRun run, int chapter, int elem)
		{
			SaveData data = (SaveData)EasySerializer.DeserializeObjectFromFile(SavePath(run));
			List<ChapterSaveData> chapters = data.chaptersSaveData.chapters;
			// Chapters after the given one are left as they were saved.
			for (int c = 0; c <= chapter; c++)
			{
				// The target chapter is set incomplete even if the save had it complete, and every
				// earlier chapter is set complete.
				chapters[c].isComplete = c < chapter;
				// Earlier chapters get all their elements, the target only those below elem:
				// Progress(run, 0, 6) completes elements 0 to 5 of chapter 0.
				for (int e = 0; e < chapters[c].storyElems.Count && (c < chapter || e < elem); e++)
				{
					chapters[c].storyElems[e].isComplete = true;
					foreach (GameplaySaveData gameplay in chapters[c].storyElems[e].gameplays)
					{
						// Each level of a completed element is marked won with two stars and
						// unlocked.
						gameplay.isComplete = true;
						gameplay.isLocked = false;
						gameplay.stars = 2;
					}
				}
			}
			// Written back to the same path, where the next Play call loads it.
			EasySerializer.SerializeObjectToFile(data, SavePath(run));
		}

		[Fact]
		public void ChapterMapOpensTheFirstChapterAndPlaysItsStoryElement()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Tapping Chapter_2 opens no StoryElems window, and after the wait Scene_1 has
				// loaded.
				List<string> first = Play(run, "tap BtnStory", "show", "tap Chapter_2", "show", "wait 8", "show");
				Assert.Contains("scene: Map", first[0]);
				Assert.Contains("label Name: Prologue", first[0]);
				Assert.Equal(7, Count(first[0], "label Locked: Locked"));
				Assert.DoesNotContain("window: StoryElems", first[1]);
				Assert.Contains("scene: Scene_1", first[2]);
				Assert.False(SavedChapters(run)[0].storyElems[0].gameplays[0].isLocked);

				// A second run on the same save: Chapter_1 lists its elements with 5 of them off,
				// and BtnPlay on the open one loads Scene_1.
				List<string> next = Play(run, "tap BtnStory", "tap Chapter_1", "show", "tap UIStoryElem.OnClickElem", "show", "tap BtnPlay", "wait 4", "show");
				Assert.Contains("window: StoryElems", next[0]);
				Assert.Contains("label OvalName: Prologue", next[0]);
				Assert.Contains("label Num: 6", next[0]);
				Assert.Equal(5, Count(next[0], "button StoryElem (off)"));
				Assert.Contains("label Title: Investigate", next[1]);
				Assert.Contains("button BtnPlay", next[1]);
				Assert.Contains("scene: Scene_1", next[2]);
			}
		}

		[Fact]
		public void LocationMapLoadsAnOpenLevelAfterTheConfirmAndNamesTheQuestsOfALockedOne()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Each show gives one screen: [0] the map, [1] after the waiting level, [2] after
				// the locked level, [3] the confirm for the open level, [4] after accepting it.
				List<string> screens = Play(run, "tap MapButton", "show", "tap LevelWaiting_1", "show", "tap BtnAccept", "tap LevelLocked_2", "show",
					"tap BtnCancel", "tap LevelOpen_0", "show", "tap BtnAccept", "wait 4", "show");
				Assert.Contains("button LevelOpen_0", screens[0]);
				Assert.Contains("label LocationCover_1: Location 2 (locked)", screens[0]);
				Assert.Contains("Complete previous map to continue.", screens[1]);
				// "\\n" is a backslash and an n in the expected text, not a line break.
				Assert.Contains("To unlock: Quests: \\nid: 0", screens[2]);
				Assert.Contains("label TextInfo: Continue story?", screens[3]);
				Assert.Contains("scene: Scene_1", screens[4]);
			}
		}

		[Fact]
		public void StoryPageTypesItsDialogWithTheSpeakerAndEndsInTheLevel()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// After 9.5 seconds the dialog is only partly typed; the first tap completes the
				// line and the second moves on to the level.
				List<string> screens = Play(run, "tap BtnStory", "wait 9.5", "show", "tap SkipArea", "show", "tap SkipArea", "wait 8", "show");
				Assert.Contains("label Speaker: Inspector", screens[0]);
				Assert.Contains("label DialogLabel: A storm like this", screens[0]);
				Assert.DoesNotContain("Miss Jane.", screens[0]);
				Assert.Contains("label DialogLabel: A storm like this hides every sound. Keep your eyes open, Miss Jane.", screens[1]);
				Assert.Contains("scene: Gameplay", screens[2]);
			}
		}

		[Fact]
		public void IntroPagesEndInTheMenuAndDemoPagesPlay()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Read(25) adds 25 groups of tap, wait and show; the screens are joined into one
				// string.
				string intro = string.Join("", Play(run, new[] { "tap BtnBeginStory", "tap BtnAcceptMode" }.Concat(Read(25)).ToArray()));
				Assert.Contains("label DialogLabel: My name is Jane, and I write detective stories.", intro);
				Assert.Contains("label DialogLabel: Inside I found a journal. Its first page shows a golden owl.", intro);
				// Only the text from the last scene line on, that is the final screen, must be the
				// menu.
				Assert.Contains("scene: Menu", intro.Substring(intro.LastIndexOf("scene: ")));
				// Every Intro_ page action in GameData.pageActions must appear in the output; with
				// none, Assert.All passes.
				Assert.All(Player.GameData.pageActions.Where(a => a.page.StartsWith("Intro_")), a => Assert.Contains("action " + a.page + "." + a.action, intro));

				string demo = string.Join("", Play(run, new[] { "tap BtnSettings", "tap BtnDemoPages" }.Concat(Read(60)).ToArray()));
				Assert.Contains("scene: Pages_All", demo);
				Assert.Contains("label DialogLabel: This is where my story begins.", demo);
				Assert.Contains("label DialogLabel: And that is only the beginning.", demo);
			}
		}

		[Fact]
		public void CreditsListTheTeamAndBackGoesToTheMenu()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				List<string> screens = Play(run, "tap BtnSettings", "tap BtnCredits", "wait 3", "show", "tap BtnBack", "wait 3", "show");
				Assert.Contains("scene: Credits", screens[0]);
				Assert.Contains("label Title: Story and design", screens[0]);
				Assert.Contains("label Title: Thank you for playing!", screens[0]);
				Assert.Contains("scene: Menu", screens[1]);
			}
		}

		[Fact]
		public void TheEndOfTheStoryGoesToTheMenuOnATapAfterItsFade()
		{
			// A fresh PlayerRun without the name step; "load EndStory" opens that scene directly.
			using (PlayerRun run = new PlayerRun())
			{
				List<string> screens = Play(run, "load EndStory", "wait 2", "show", "tap TheEnd", "wait 3", "show");
				Assert.Contains("scene: EndStory", screens[0]);
				Assert.Contains("label TheEnd: The End", screens[0]);
				Assert.Contains("scene: Menu", screens[1]);
			}
		}

		[Fact]
		public void AChapterWhoseStoryElementsAreDoneIsCompletedAndTheNextOneUnlocksAndStarts()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Progress reads the save file, so a run that reaches the story comes first to
				// write it.
				run.Play("tap BtnStory", "wait 8");
				// Chapter 0's first six elements are won but the chapter is not complete; the next
				// story run completes it, unlocks chapter 1 and leaves chapter 2 locked.
				Progress(run, 0, 6);
				List<string> screens = Play(run, "tap BtnStory", "wait 8", "show");
				Assert.Contains("scene: Scene_6_1", screens[0]);
				List<ChapterSaveData> chapters = SavedChapters(run);
				Assert.True(chapters[0].isComplete);
				Assert.False(chapters[1].storyElems[0].gameplays[0].isLocked);
				Assert.True(chapters[2].storyElems[0].gameplays[0].isLocked);
			}
		}

		[Fact]
		public void StoryElementsOpenOneAfterAnotherAndTheLastOneWithoutALevelLeadsIntoTheNextChapter()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				run.Play("tap BtnStory", "wait 8");
				// With one element done, four element buttons are off instead of the five at the
				// start.
				Progress(run, 0, 1);
				Assert.Equal(4, Count(Play(run, "tap BtnStory", "tap Chapter_1", "show")[0], "button StoryElem (off)"));
				// With five elements done, none is off, and playing the sixth runs Scene_6 and
				// Scene_6_1 before the level.
				Progress(run, 0, 5);
				List<string> screens = Play(run, new[] { "tap BtnStory", "tap Chapter_1", "show", "tap StoryElem", "tap BtnPlay", "wait 4" }.Concat(Read(30)).ToArray());
				Assert.DoesNotContain("button StoryElem (off)", screens[0]);
				// The line break after Scene_6 keeps Scene_6_1 from matching.
				Assert.Contains(screens, s => s.Contains("scene: Scene_6\n") && s.Contains("Thunder answered the Inspector's words"));
				Assert.Contains(screens, s => s.Contains("scene: Scene_6_1") && s.Contains("Then write down everything you see"));
				Assert.Contains("scene: Gameplay", screens.Last());
				List<ChapterSaveData> chapters = SavedChapters(run);
				Assert.True(chapters[0].isComplete);
				Assert.True(chapters[0].storyElems[5].isComplete);
				Assert.False(chapters[1].storyElems[0].gameplays[0].isLocked);
			}
		}

		[Fact]
		public void TheLastStoryElementEndsTheStoryInTheCredits()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				run.Play("tap BtnStory", "wait 8");
				// Chapters 0 to 6 complete and the first nine elements of chapter 7, shown as
				// Chapter_8, won.
				Progress(run, 7, 9);
				List<string> screens = Play(run, new[] { "tap BtnStory", "tap Chapter_8", "tap StoryElem", "tap BtnPlay", "wait 4" }.Concat(Read(26)).ToArray());
				Assert.Contains(screens, s => s.Contains("scene: Scene_87") && s.Contains("And so the case of the owl was closed"));
				Assert.Contains("scene: Credits", screens.Last());
				Assert.True(SavedChapters(run)[7].isComplete);
			}
		}

		[Fact]
		public void APageFadesInTypesItsDialogSpeedsUpOnATapAndClosesIntoTheNextPage()
		{
			using (PlayerRun run = PlayerRun.Office())
			{
				// Screens: [0] after the fade, [1] while typing, [2] the full line, [3] the page
				// closing, [4] the next page's dialog.
				List<string> screens = Play(run, "tap BtnSettings", "tap BtnStoryPages_1", "wait 1", "show", "tap SkipArea", "wait 2", "show", "tap SkipArea", "show",
					"tap SkipArea", "show", "wait 7", "show");
				Assert.Contains("scene: Scene_1-20", screens[0]);
				Assert.DoesNotContain("DialogLabel", screens[0]);
				Assert.Contains("label DialogLabel: A storm like", screens[1]);
				Assert.DoesNotContain("Miss Jane.", screens[1]);
				Assert.Contains("Keep your eyes open, Miss Jane.", screens[2]);
				Assert.DoesNotContain("DialogLabel", screens[3]);
				Assert.Contains("label DialogLabel: Lightning tore the sky", screens[4]);
			}
		}

		[Fact]
		public void EveryPageClassRunsInItsPageRangeScene()
		{
			// Captures the scene number of a page class: Scene_12_Page_3 gives 12.
			Regex scenePage = new Regex(@"^Scene_(\d+)_Page_\d+");
			List<string> pages = typeof(BasePage).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BasePage))).Select(t => t.Name).ToList();
			// Counts the page classes whose scene number lies in from to to, both ends included.
			int InRange(int from, int to) => pages.Count(p => scenePage.Match(p) is Match m && m.Success && int.Parse(m.Groups[1].Value) is int n && n >= from && n <= to);
			// Scene 42 falls into both the second and the third range, so its pages are counted
			// twice.
			var scenes = new (string button, int pages)[]
			{
				("BtnStoryPages_1", InRange(1, 20)), ("BtnStoryPages_2", InRange(21, 42)), ("BtnStoryPages_3", InRange(42, 68)),
				("BtnStoryPages_4", InRange(69, 79)), ("BtnStoryPages_5", InRange(80, int.MaxValue)), ("BtnDemoPages", pages.Count(p => p.StartsWith("Demo_Page"))),
			};
			// The groups' total, less that double count of scene 42 and plus the Intro pages no
			// button plays, must equal the number of page classes: with 3 pages in scene 42 they
			// are added twice and subtracted once.
			Assert.Equal(pages.Count, scenes.Sum(s => s.pages) - InRange(42, 42) + pages.Count(p => p.StartsWith("Intro_Page")));
			string all = "";
			using (PlayerRun run = PlayerRun.Office())
				foreach ((string button, int count) in scenes)
				{
					// Six taps with waits per page, so a scene with 20 pages gets 120 taps.
					string output = run.Play(new[] { "tap BtnSettings", "tap " + button }.Concat(Enumerable.Repeat(new[] { "tap SkipArea", "wait 1.5" }, count * 6).SelectMany(c => c)).ToArray());
					Assert.DoesNotContain("Exception:", output);
					Assert.DoesNotContain("Error:", output);
					// Each page played should log at least one GoToNextPage.
					Assert.True(Count(output, "GoToNextPage") >= count, button + ": " + Count(output, "GoToNextPage") + " of " + count + " pages");
					all += output;
				}
			// Page actions other than the intro ones are checked against all runs' output
			// together.
			Assert.All(Player.GameData.pageActions.Where(a => !a.page.StartsWith("Intro_")), a => Assert.Contains("action " + a.page + "." + a.action, all));
			// Demo_Page7's revolver clip sends its events state by state: the room lights up after the match, before the light's end.
			string[] revolver = { "RevolverFinishEvent", "ZapalkaFiredEvent", "LightTheRoom", "RoomLightFinishEvent" };
			// OrderBy is stable and sorts by first occurrence, so the order stays as listed only
			// when the events first appear in that order.
			Assert.Equal(revolver, revolver.OrderBy(e => all.IndexOf(e)));
		}
	}
}

/*
 * Each test drives the game through a PlayerRun, which is disposed when the test ends. The test
 * feeds it command strings and checks two things: the screen text it returns and the files left in
 * its dataDir.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
	// The start (LoadingScene into Menu) and the save file.
	public class BootTests
	{
		[Fact]
		public void StartBootsIntoTheMenuWithTheSaveWrittenAndNoError()
		{
			using (var run = new PlayerRun())
			{
				string screen = run.Play("show");
				Assert.Contains("scene: Menu", screen);
				Assert.Contains("language: English", screen);
				Assert.DoesNotContain("Exception:", screen);
				Assert.DoesNotContain("Error:", screen);
				Assert.True(File.Exists(Path.Combine(run.dataDir, "BestSellerData.dat")));
			}
		}

		[Fact]
		public void LanguageComesFromThePreferences()
		{
			using (var run = new PlayerRun())
			{
				Directory.CreateDirectory(run.dataDir);
				// Each prefs line holds a tab-separated name, type and value. Writing the file
				// before the first Play makes the boot read Polish from it.
				File.WriteAllText(Path.Combine(run.dataDir, "PlayerPrefs.txt"), "Language\tstring\tPolish\n");
				Assert.Contains("language: Polish", run.Play("show"));
			}
		}

		[Fact]
		public void ASaveOfAnotherVersionIsDroppedAndTheGameStartsAnew()
		{
			using (var run = new PlayerRun())
			{
				run.Play();
				// The first Play leaves a save behind. Rewriting the prefs with SaveVersion 0
				// makes the next boot meet a save of another version, which it reports as DELETED:
				// and replaces with a new save file.
				File.WriteAllText(Path.Combine(run.dataDir, "PlayerPrefs.txt"), "SaveVersion\tint\t0\n");
				string screen = run.Play("show");
				Assert.Contains("DELETED: ", screen);
				Assert.Contains("scene: Menu", screen);
				Assert.True(File.Exists(Path.Combine(run.dataDir, "BestSellerData.dat")));
			}
		}

		[Fact]
		public void UnknownCommandsAndTapsOnNothingAreReported()
		{
			using (var run = new PlayerRun())
			{
				// Neither bad input stops the run: both are reported in the screen text, and the
				// following show still finds the Menu.
				string screen = run.Play("fly", "tap Nothing", "show");
				Assert.Contains("unknown command: fly", screen);
				Assert.Contains("nothing to tap: Nothing", screen);
				Assert.Contains("scene: Menu", screen);
			}
		}
	}
}

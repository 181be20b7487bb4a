using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	// Runs the game through the Player as a user would: commands on standard input, the screen on standard output.
	public sealed class PlayerRun : IDisposable
	{
		// The first run's name prompt (the menu tutorial's first step), answered with "Alice".
		public static readonly string[] NameStep = { "wait 3", "type Alice", "tap BtnAcceptName", "tap BtnAccept", "wait 3" };
		// Settings from the title screen, "reset tutorial": every tutorial step counts as done, so the office opens without it.
		public static readonly string[] SkipTutorial = { "tap BtnOptions", "tap BtnResetTutorial", "wait 8" };

		// A save whose office opens without the tutorial, with the player named Alice.
		public static PlayerRun Office()
		{
			// Each step is its own process on the same data folder, so the office state carries
			// over through the save.
			PlayerRun run = new PlayerRun();
			run.Play(NameStep);
			run.Play(SkipTutorial);
			return run;
		}

		/// <summary>
		/// A new folder for each run keeps the saves of tests apart.
		/// </summary>
		public readonly string dataDir = Path.Combine(Path.GetTempPath(), "bestseller-test-" + Guid.NewGuid().ToString("N"));

		public string Play(params string[] commands)
		{
			string player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
			var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			info.ArgumentList.Add("exec");
			info.ArgumentList.Add(player);
			info.ArgumentList.Add("--data");
			info.ArgumentList.Add(dataDir);
			info.ArgumentList.Add("--seed");
			// A fixed seed gives the same screens on every run, which the exact labels checked
			// depend on.
			info.ArgumentList.Add("1");
			using (var process = Process.Start(info))
			{
				// Both pipes are read before any input is written, so a full output buffer cannot
				// block the Player while the test waits.
				var error = process.StandardError.ReadToEndAsync();
				var output = process.StandardOutput.ReadToEndAsync();
				foreach (string command in commands)
					process.StandardInput.WriteLine(command);
				// Closing the input ends the command list.
				process.StandardInput.Close();
				// After two minutes the whole process tree is killed, and the timeout error shows
				// what was printed so far.
				if (!process.WaitForExit(120000))
				{
					process.Kill(true);
					throw new TimeoutException("the Player did not end:\n" + output.Result);
				}
				// Standard error is appended so that MenuTests.Play can fail on it.
				return output.Result + error.Result;
			}
		}

		public void Dispose()
		{
			if (Directory.Exists(dataDir))
				Directory.Delete(dataDir, true);
		}
	}
}

using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	// Runs the game through the Player as a user would: commands on standard input, the screen on standard output.
	public sealed class PlayerRun : IDisposable
	{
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
			info.ArgumentList.Add("1");
			using (var process = Process.Start(info))
			{
				var error = process.StandardError.ReadToEndAsync();
				var output = process.StandardOutput.ReadToEndAsync();
				foreach (string command in commands)
					process.StandardInput.WriteLine(command);
				process.StandardInput.Close();
				if (!process.WaitForExit(120000))
				{
					process.Kill(true);
					throw new TimeoutException("the Player did not end:\n" + output.Result);
				}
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

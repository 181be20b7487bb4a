// The start: sets the paths, loads the boot scene, runs frames and reads commands from standard input until quit or its end.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
	static class Program
	{
		// Game time the boot may take to leave LoadingScene, and the time run after it for the first scene to settle.
		const float BootLimit = 60f, BootSettle = 2f;

		static int Main(string[] args)
		{
			string data = Environment.GetEnvironmentVariable("BESTSELLER_DATA");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out int seed)) { UnityEngine.Random.InitState(seed); i++; }
				else { Console.Error.WriteLine("usage: Player [--data <folder>] [--seed <number>]"); return 2; }
			}
			if (string.IsNullOrEmpty(data)) data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bestseller");
			Directory.CreateDirectory(data);
			Engine.persistentDataPath = Path.GetFullPath(data);
			Engine.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			Engine.systemLanguage = SystemLanguageOf(CultureInfo.CurrentUICulture);
			// The table NGUI's Localization reads from Resources before GameManager loads the StreamingAssets one.
			string table = Path.Combine(Engine.streamingAssetsPath, "Localization.csv");
			if (File.Exists(table)) Resources.Register("Localization", new TextAsset(File.ReadAllText(table)));
			Engine.sceneBuilder = Scenes.Build;

			Application.LoadLevel(Scenes.Boot);
			float end = Time.time + BootLimit;
			while (Application.loadedLevelName == Scenes.Boot && Time.time < end && !Engine.quitRequested) Engine.Frame();
			Engine.Run(BootSettle);

			string line;
			while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
				if (!Commands.Run(line)) break;
			return 0;
		}

		// Unity's Application.systemLanguage: the language of the user's culture, Unknown when it has none.
		static SystemLanguage SystemLanguageOf(CultureInfo culture)
		{
			if (!culture.IsNeutralCulture && !Equals(culture.Parent, CultureInfo.InvariantCulture)) culture = culture.Parent;
			return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
		}
	}
}

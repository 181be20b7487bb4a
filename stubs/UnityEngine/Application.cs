// Stand-in for Unity's Application, Screen, Time and Debug: paths and language set by the Player, a fixed time step, console logging.
using System;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
		English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18,
		Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
		Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
		Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
	}

	public static class Application
	{
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath => Engine.persistentDataPath;
		public static string streamingAssetsPath => Engine.streamingAssetsPath;
		public static SystemLanguage systemLanguage => Engine.systemLanguage;
		public static string loadedLevelName => Engine.loadedLevelName;
		public static void LoadLevel(string name) => Engine.LoadLevel(name);
		public static AsyncOperation LoadLevelAsync(string levelName) => Engine.LoadLevelAsync(levelName);
		public static void Quit() => Engine.quitRequested = true;
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
		/// <summary>
		/// A fixed pair of sizes in this stub; Unity's lists the display's supported modes.
		/// </summary>
		public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
		/// <summary>
		/// Takes effect at once here; Unity applies a resolution switch when the current frame
		/// ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		static float unscaledTime;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		/// <summary>
		/// Advances only with each step, not with wall-clock time as Unity's does.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here; Unity's is true only in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild => true;
		public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
		public static void LogError(object message)
		{
			Engine.errorCount++;
			Console.Out.WriteLine("Error: " + message);
		}
		public static void LogException(Exception exception)
		{
			Engine.errorCount++;
			string stack = string.Join("\n", Array.FindAll((exception.StackTrace ?? "").Split('\n'),
				line => !line.Contains("System.Reflection.") && !line.Contains("InvokeStub_")));
			Console.Out.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + "\n" + stack.TrimEnd());
		}
	}
}

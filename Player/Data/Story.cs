// The story: ChaptersSO (eight chapters of story scenes and their levels), the pages each story scene holds, the pages' dialogs and their voices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Player
{
	static partial class GameData
	{
		// The first scene of each chapter, and one past the last scene.
		static readonly int[] chapterStarts = { 1, 7, 19, 31, 43, 55, 67, 79, 88 };
		// Scenes whose last page leads on by itself (FinishIntro, FinishChapter7, EndGame): that page, whose followers form Scene_<N>_1 opening the next chapter.
		static readonly Dictionary<int, string> scenesLeadingOn = new Dictionary<int, string> { { 6, "Scene_6_Page_3" }, { 78, "Scene_78_Page_2" }, { 87, null } };
		// Scenes with more dialogs than pages (the code cues sounds on some of their keys).
		static readonly Dictionary<int, int> dialogCounts = new Dictionary<int, int> { { 10, 3 }, { 21, 2 }, { 36, 3 }, { 50, 5 }, { 52, 3 }, { 62, 3 }, { 78, 7 } };
		public static readonly string[] speakers = { "Narrator", "Jane", "Inspector" };
		static readonly string[] storyKeys = { "Investigate", "Decipher", "Run", "Magnifiers" };
		static readonly Regex scenePage = new Regex(@"^Scene_(\d+)_Page_(\d+)(.*)$");

		static ChaptersSO chapterAsset;
		static Dictionary<string, Type> pageTypes;

		// The chapters: each story scene a story element with one level, but those whose last page leads on by itself.
		public static ChaptersSO chapters => chapterAsset ??= Scenes.Asset<ChaptersSO>("ChaptersSO", so =>
		{
			for (int c = 0; c + 1 < chapterStarts.Length; c++)
			{
				ChapterElem chapter = new ChapterElem { chapterName = c == 0 ? "Prologue" : "Chapter_" + c };
				List<string> scenes = scenesLeadingOn.Keys.Where(n => n + 1 == chapterStarts[c] && scenesLeadingOn[n] != null).Select(n => "Scene_" + n + "_1").ToList();
				for (int n = chapterStarts[c]; n < chapterStarts[c + 1]; n++) scenes.Add("Scene_" + n);
				foreach (string scene in scenes)
				{
					int n = SceneNumber(scene);
					StoryElem elem = new StoryElem { sceneName = scene, ovalTextKey = storyKeys[(n - 1) % storyKeys.Length] };
					if (SceneLevel(scene) is GameInfoBase level) elem.gameplays.Add(new StoryGameplay { gameplay = level, ovalTextKey = elem.ovalTextKey });
					chapter.storyElems.Add(elem);
				}
				so.chapters.Add(chapter);
			}
		});

		public static int SceneNumber(string scene) => int.Parse(Regex.Match(scene, @"\d+").Value);

		// The level a story scene leads to; none for a scene whose last page leads on by itself.
		public static GameInfoBase SceneLevel(string scene)
		{
			int n = SceneNumber(scene);
			return scenesLeadingOn.ContainsKey(n) && !scene.EndsWith("_1") ? null : levels.story[(n - 1) % levels.story.Count];
		}

		// Every page class of src by name.
		public static Dictionary<string, Type> PageTypes => pageTypes ??= typeof(BasePage).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(BasePage)) && !t.IsAbstract).ToDictionary(t => t.Name);

		// The pages of scene n in order: Scene_<n>_Page_<M>, by M and then the rest of the name.
		public static List<string> ScenePages(int n) => PageTypes.Keys.Select(k => scenePage.Match(k))
			.Where(m => m.Success && int.Parse(m.Groups[1].Value) == n)
			.OrderBy(m => int.Parse(m.Groups[2].Value)).ThenBy(m => m.Groups[3].Value).Select(m => m.Value).ToList();

		// The pages whose names start with prefix, by the number that follows it (Intro_Page_1.., Demo_Page1..).
		public static List<string> PagesStartingWith(string prefix) => PageTypes.Keys.Where(k => k.StartsWith(prefix))
			.OrderBy(k => int.Parse(Regex.Match(k.Substring(prefix.Length), @"\d+").Value)).ToList();

		// A story scene's pages: Scene_<N> up to the page that leads on, Scene_<N>_1 the pages after it.
		public static List<string> StoryScenePages(string scene)
		{
			int n = SceneNumber(scene);
			List<string> pages = ScenePages(n);
			if (!scenesLeadingOn.TryGetValue(n, out string last) || last == null) return pages;
			int split = pages.IndexOf(last) + 1;
			return scene.EndsWith("_1") ? pages.GetRange(split, pages.Count - split) : pages.GetRange(0, split);
		}

		// A page's dialogs: its scene's keys dialog_<scene>_<k>, one a page and the rest on the last page; the speakers take turns.
		public static List<DialogInfo> Dialogs(string page)
		{
			Match m = scenePage.Match(page);
			int n = m.Success ? int.Parse(m.Groups[1].Value) : 0;
			string scene = m.Success ? n.ToString() : page.StartsWith("Intro") ? "intro" : "demo";
			List<string> pages = m.Success ? ScenePages(n) : PagesStartingWith(page.StartsWith("Intro") ? "Intro_Page_" : "Demo_Page");
			int i = pages.IndexOf(page);
			int last = i < pages.Count - 1 ? i + 1 : Math.Max(pages.Count, dialogCounts.TryGetValue(n, out int count) ? count : 0);
			List<DialogInfo> dialogs = new List<DialogInfo>();
			for (int k = i + 1; k <= last; k++)
			{
				string key = "dialog_" + scene + "_" + k;
				dialogs.Add(new DialogInfo { charName = speakers[(n + k) % speakers.Length], textKey = key, dialog = Localization.Get(key) });
			}
			return dialogs;
		}

		// VoiceManager's dialog voices: a sound for every dialog key of the pages.
		public static void FillVoices(VoiceManager voice)
		{
			GameObject dialogs = Scenes.Obj("Dialogs", voice.gameObject);
			foreach (string page in PageTypes.Keys)
				foreach (DialogInfo d in Dialogs(page))
				{
					SoundElement sound = Scenes.Obj<SoundElement>(d.textKey, dialogs);
					sound.clip = Resources.Load<AudioClip>("Voices/" + d.textKey);
					voice.SfxDialogsArry.Add(sound);
				}
		}
	}
}

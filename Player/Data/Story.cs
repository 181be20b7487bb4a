// The story: ChaptersSO (eight chapters of story scenes and their levels), the pages each story scene holds, the pages' dialogs with the actions they name, and their voices.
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

		// When a dialog sends a page's action: Start (ActionOnStart) for one that ends by showing the dialog, Finish (ActionOnFinish) for one that goes on
		// to the next dialog, Alone for a start action that shows no text but skips its dialog (that dialog is one without text, before the page's text).
		internal enum When { Start, Finish, Alone }
		// The story pages' own actions, which their dialogs name, in the order the page's code plays them.
		internal static readonly (string page, string action, When when)[] pageActions =
		{
			("Intro_Page_3", "PlayBiorko", When.Start),
			("Intro_Page_4", "PlaySkrzynia", When.Start),
			("Intro_Page_4", "PlayJournal", When.Finish),
			("Demo_Page2", "ShowDoor", When.Alone),
			("Demo_Page3_4", "BlackScreen", When.Finish),
			("Demo_Page7", "TryOpenDoor", When.Start),
			("Demo_Page7", "OpenSzafy", When.Start),
			("Demo_Page7", "ShowRevolver", When.Finish),
			("Demo_Page7", "ShowZapalki", When.Finish),
			("Demo_Page7", "OpenDoor", When.Finish),
			("Scene_2_Page_1", "PlayLightning", When.Finish),
			("Scene_3_Page_1", "WaitForZoom", When.Finish),
			("Scene_4_Page_1", "OpenDoor", When.Finish),
			("Scene_5_Page_1", "PlayAnimations", When.Start),
			("Scene_6_Page_1", "PlayAnimations", When.Start),
			("Scene_6_Page_1", "PlayPiorunBig", When.Start),
			("Scene_6_Page_2", "PlayTrup", When.Start),
			("Scene_6_Page_4", "PlayFade", When.Finish),
			("Scene_7_Page_1", "PlayPhone", When.Finish),
			("Scene_9_Page_1", "PlayEye", When.Start),
			("Scene_10_Page_1", "PlayBlur", When.Finish),
			("Scene_11_Page_1", "OpenDoor", When.Finish),
			("Scene_11_Page_1", "PlayKoperta", When.Start),
			("Scene_12_Page_2", "ShowKoperta", When.Start),
			("Scene_12_Page_2", "ShowSzyfr", When.Finish),
			("Scene_13_Page_1", "HideSzyfr", When.Start),
			("Scene_15_Page_1", "PlayOpenDoorKoperta", When.Finish),
			("Scene_15_Page_2", "PlayOpenDoorKoperta", When.Finish),
			("Scene_16_Page_1", "PlayHandLookOut", When.Start),
			("Scene_18_Page_1", "PlaySzufladyHand", When.Start),
			("Scene_21_Page_1", "ShowKrzeslo", When.Start),
			("Scene_21_Page_1", "PlayKlamkaAttack", When.Finish),
			("Scene_21_Page_1", "PlayZoomOut", When.Start),
			("Scene_22_Page_1", "PlayRoomLight", When.Start),
			("Scene_22_Page_2", "PlayBlurs", When.Start),
			("Scene_23_Page_2", "PlayRoadLights", When.Start),
			("Scene_26_Page_1", "PlayFade", When.Finish),
			("Scene_31_Page_1", "PlayGazeta", When.Start),
			("Scene_34_Page_1", "PlayShadows", When.Start),
			("Scene_35_Page_2", "FadeBlack", When.Start),
			("Scene_37_Page_2", "PlayHandWytrych", When.Finish),
			("Scene_38_Page_1", "PlayHandWytrychHide", When.Start),
			("Scene_39_Page_1", "PlayHit", When.Finish),
			("Scene_41_Page_1", "PlayMebleRevolver", When.Start),
			("Scene_41_Page_1", "PlayHideRevolver", When.Finish),
			("Scene_42_Page_1", "PlayZapalki", When.Finish),
			("Scene_42_Page_1", "PlayHideLom", When.Finish),
			("Scene_43_Page_1", "PlayDoorOpen", When.Start),
			("Scene_44_Page_1", "PlayShowMeble", When.Start),
			("Scene_45_Page_1", "PlayDywan", When.Start),
			("Scene_45_Page_1", "PlayKlapa", When.Finish),
			("Scene_47_Page_1", "LightenRoom", When.Start),
			("Scene_48_Page_1", "ShowHandKey", When.Start),
			("Scene_48_Page_1", "PlayShowSzuflada", When.Start),
			("Scene_49_Page_1", "PlayHand", When.Start),
			("Scene_51_Page_2", "PlayFireGun", When.Finish),
			("Scene_52_Page_1", "PlayFireGun", When.Finish),
			("Scene_58_Page_1", "PlayHideLodka", When.Start),
			("Scene_60_Page_1", "PlayKrzak", When.Start),
			("Scene_60_Page_1", "PlayHandBut", When.Start),
			("Scene_60_Page_1", "PlayHideHand", When.Start),
			("Scene_61_Page_1", "PlayChaszcze", When.Finish),
			("Scene_63_Page_1", "PlayLighterShow", When.Start),
			("Scene_64_Page_1", "PlayFadeItems", When.Start),
			("Scene_65_Page_1", "PlaySekretnik", When.Finish),
			("Scene_66_Page_1", "PlayShowHand", When.Start),
			("Scene_67_Page_1", "PlaySekretnikHandHide", When.Finish),
			("Scene_68_Page_1", "PlayNotatki", When.Start),
			("Scene_71_Page_1", "PlayShadow2", When.Start),
			("Scene_72_Page_2", "PlayBlack", When.Start),
			("Scene_73_Page_1", "PlayKlamka", When.Start),
			("Scene_75_Page_1", "PlayHand", When.Start),
			("Scene_79_Page_3", "PlayHand", When.Finish),
			("Scene_80_Page_1", "PlayOpenDoor", When.Start),
			("Scene_81_Page_1", "PlayFadeBlack", When.Start),
			("Scene_82_Page_1", "PlayFadeBlack", When.Start),
			("Scene_82_Page_1", "PlayFades", When.Start),
			("Scene_82_Page_1", "PlayHands", When.Finish),
			("Scene_83_Page_1", "PlaySzyfr", When.Start),
			("Scene_83_Page_1", "PlayHandsFade", When.Start),
			("Scene_84_Page_1", "PlayHandsHide", When.Start),
			("Scene_87_Page_1", "PlayBlowWhite", When.Start),
			("Scene_87_Page_2", "PlayHandSowa", When.Start),
		};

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

		// A page's dialogs: its scene's keys dialog_<scene>_<k>, one a page and the rest on the last page; the speakers take turns. Before them, as many
		// without text as its actions need: ShowChapter for a chapter's first page, the page's actions, then LoadGame on the last dialog's finish.
		public static List<DialogInfo> Dialogs(string page, bool chapter = false, bool loadAtEnd = false)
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
			List<(string action, When when)> actions = pageActions.Where(a => a.page == page).Select(a => (a.action, a.when)).ToList();
			if (chapter) actions.Insert(0, ("ShowChapter", When.Start));
			List<DialogInfo> needed = new List<DialogInfo>();
			PlaceActions(needed, loadAtEnd ? actions.Append(("LoadGame", When.Finish)) : actions);
			int textless = Math.Max(needed.Count - dialogs.Count, actions.Count(a => a.when == When.Alone));
			dialogs.InsertRange(0, Enumerable.Range(0, textless).Select(_ => new DialogInfo { charName = speakers[0] }));
			PlaceActions(dialogs, actions);
			if (loadAtEnd) dialogs[dialogs.Count - 1].ActionOnFinish = "LoadGame";
			return dialogs;
		}

		// Puts the actions on the dialogs one after another, a start one on the next dialog that has none yet, a finish one on the next free finish;
		// adds dialogs without text where they run out.
		static void PlaceActions(List<DialogInfo> dialogs, IEnumerable<(string action, When when)> actions)
		{
			int d = 0;
			foreach ((string action, When when) in actions)
			{
				if (d < dialogs.Count && (when == When.Finish ? dialogs[d].ActionOnFinish : dialogs[d].ActionOnStart + dialogs[d].ActionOnFinish) != "") d++;
				if (d == dialogs.Count) dialogs.Add(new DialogInfo { charName = speakers[0] });
				if (when == When.Finish) dialogs[d].ActionOnFinish = action;
				else dialogs[d].ActionOnStart = action;
			}
		}

		// VoiceManager's dialog voices: a sound for every dialog key of the pages.
		public static void FillVoices(VoiceManager voice)
		{
			GameObject dialogs = Scenes.Obj("Dialogs", voice.gameObject);
			foreach (string page in PageTypes.Keys)
				foreach (DialogInfo d in Dialogs(page).Where(d => d.textKey != ""))
				{
					SoundElement sound = Scenes.Obj<SoundElement>(d.textKey, dialogs);
					sound.clip = Resources.Load<AudioClip>("Voices/" + d.textKey);
					voice.SfxDialogsArry.Add(sound);
				}
		}
	}
}

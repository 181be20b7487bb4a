// The story scenes (Scene_<N>, Scene_6_1, Scene_78_1), the settings' page-range scenes, the intro (Pages_1_2) and demo pages (Pages_All), Credits and the end-of-story scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	static partial class Scenes
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, (List<string> paths, HashSet<Type> asked)> lookups = new Dictionary<Type, (List<string>, HashSet<Type>)>();

		// A story scene of ChaptersSO or the code: its pages in the scene, the last one going on to where its code says.
		[Scene("Scene_1", "Scene_2", "Scene_3", "Scene_4", "Scene_5", "Scene_6", "Scene_7", "Scene_8", "Scene_9", "Scene_10", "Scene_11", "Scene_12", "Scene_13", "Scene_14", "Scene_15",
			"Scene_16", "Scene_17", "Scene_18", "Scene_19", "Scene_20", "Scene_21", "Scene_22", "Scene_23", "Scene_24", "Scene_25", "Scene_26", "Scene_27", "Scene_28", "Scene_29", "Scene_30",
			"Scene_31", "Scene_32", "Scene_33", "Scene_34", "Scene_35", "Scene_36", "Scene_37", "Scene_38", "Scene_39", "Scene_40", "Scene_41", "Scene_42", "Scene_43", "Scene_44", "Scene_45",
			"Scene_46", "Scene_47", "Scene_48", "Scene_49", "Scene_50", "Scene_51", "Scene_52", "Scene_53", "Scene_54", "Scene_55", "Scene_56", "Scene_57", "Scene_58", "Scene_59", "Scene_60",
			"Scene_61", "Scene_62", "Scene_63", "Scene_64", "Scene_65", "Scene_66", "Scene_67", "Scene_68", "Scene_69", "Scene_70", "Scene_71", "Scene_72", "Scene_73", "Scene_74", "Scene_75",
			"Scene_76", "Scene_77", "Scene_78", "Scene_79", "Scene_80", "Scene_81", "Scene_82", "Scene_83", "Scene_84", "Scene_85", "Scene_86", "Scene_87", "Scene_6_1", "Scene_78_1")]
		static void StoryScene(string name)
		{
			List<BasePage> pages = StoryPages(GameData.StoryScenePages(name), true);
			pages[pages.Count - 1].gameInfo = GameData.SceneLevel(name);
		}

		// The page-range scenes of the settings (and the legacy Chapters_All, all of them): the pages of those story scenes, one after another, as prefabs loaded when shown.
		[Scene("Scene_1-20", "Scene_21-42", "Scene_42-68", "Scene_69-79", "Scene_80-END", "Scene_PageLoader_All", "Chapters_All")]
		static void PageRangeScene(string name)
		{
			Match m = Regex.Match(name, @"(\d+)-(\d+|END)");
			int from = m.Success ? int.Parse(m.Groups[1].Value) : 1, to = m.Success && m.Groups[2].Value != "END" ? int.Parse(m.Groups[2].Value) : int.MaxValue;
			PrefabPages(GameData.PageTypes.Keys.Where(p => p.StartsWith("Scene_")).Select(GameData.SceneNumber).Distinct()
				.Where(n => n >= from && n <= to).OrderBy(n => n).SelectMany(GameData.ScenePages).ToList());
		}

		// The intro: its pages in the scene; the last one leads to Menu.
		[Scene("Pages_1_2")]
		static void IntroPages() => StoryPages(GameData.PagesStartingWith("Intro_Page_"), true);

		// The demo pages, as prefabs.
		[Scene("Pages_All")]
		static void DemoPages() => PrefabPages(GameData.PagesStartingWith("Demo_Page"));

		// The credits: rows of a localized title and names that scroll up; Back goes to Menu.
		[Scene("Credits")]
		static void Credits()
		{
			Fader();
			UICredits credits = Obj<UICredits>("Credits");
			credits.gameObject.AddComponent<UIPanel>();
			credits.creditPrefab = Prefab("Credit", go =>
			{
				UICredit credit = go.AddComponent<UICredit>();
				go.AddComponent<UIWidget>().height = 120;
				credit.titleLabel = Label("Title", go, "");
				credit.nameLabel = Label("Name", go, "");
				credit.nameLabel.transform.localPosition = new Vector3(0f, -50f, 0f);
			});
			credits.scrollView = Obj<UIScrollView>("ScrollView", credits.gameObject);
			credits.scrollView.movement = UIScrollView.Movement.Vertical;
			credits.scrollView.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 1280f, 720f);
			credits.table = Obj<UITable>("Table", credits.scrollView.gameObject);
			credits.table.columns = 1;
			credits.startPos = Obj("StartPos", credits.gameObject).transform;
			credits.startPos.localPosition = new Vector3(0f, -400f, 0f);
			credits.endPos = Obj("EndPos", credits.gameObject).transform;
			credits.endPos.localPosition = new Vector3(0f, 400f, 0f);
			foreach (string title in new[] { "credits_story", "credits_code", "credits_art", "credits_music", "credits_thanks" })
				credits.creditInfos.Add(new CreditInfo { title = title, name = Localization.Get(title + "_names") });
			Button("BtnBack", credits.gameObject, credits, "ExitCredits");
		}

		// The end-of-story scene (no script of src loads it; its name is the Player's, and the load command opens it): a picture that a tap (Fire1) after the fade leaves for Menu.
		[Scene("EndStory")]
		static void EndStory()
		{
			Fader();
			Obj<SpriteRenderer>("Background", null);
			Label("TheEnd", Obj<UIPanel>("EndStory").gameObject, Localization.Get("the_end"));
			Obj<EndStorySceneLogic>("EndStorySceneLogic");
		}

		// A story scene's HUD and PageManager with the pages in the scene (PageManager hides all but the current one); the last page's last dialog calls LoadGame.
		static List<BasePage> StoryPages(List<string> names, bool loadAtEnd)
		{
			PageManager manager = StoryHud();
			foreach (string name in names)
				manager.pages.Add(Page(Obj(name, manager.gameObject), name, loadAtEnd && name == names[names.Count - 1]));
			return manager.pages;
		}

		// A PageManager that loads the pages from Resources/Pages/ one at a time; they go round.
		static void PrefabPages(List<string> names)
		{
			PageManager manager = StoryHud();
			manager.usePrefabs = true;
			manager.pagesLoaderSO = Asset<StoryPagesLoaderSO>("PagesLoader", so => so.pagesNames.AddRange(names));
			foreach (string name in names)
				if (Resources.Load<BasePage>(manager.pagesLoaderSO.pagesPath + name) == null)
					Resources.Register(manager.pagesLoaderSO.pagesPath + name, Prefab(name, go => Page(go, name, false)));
		}

		// The story HUD (the dialog box: text box, scrolled label with its typewriter, slide buttons; the skip areas) and the PageManager.
		static PageManager StoryHud()
		{
			Fader();
			foreach (string speaker in GameData.speakers)
				if (speaker != "Narrator" && Resources.Load<CharacterDialog>("Characters/" + speaker) == null)
					Resources.Register("Characters/" + speaker, Prefab(speaker, go =>
					{
						CharacterDialog character = go.AddComponent<CharacterDialog>();
						character.name = speaker;
						character.position = new Vector3(-450f, 150f, 0f);
						go.AddComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Characters/" + speaker);
						go.AddComponent<TweenAlpha>().enabled = false;
						Label("Speaker", go, speaker);
					}));
			UIStoryHud hud = Obj<UIStoryHud>("StoryHud");
			hud.gameObject.AddComponent<UIPanel>();
			DialogBox box = hud.dialogBox = Obj<DialogBox>("DialogBox", hud.gameObject);
			box.dialogFont = Resources.Load<Font>("DialogFont");
			box.narratorFont = Resources.Load<Font>("NarratorFont");
			UI2DSprite textBox = Obj<UI2DSprite>("TextBox", box.gameObject);
			textBox.width = 1200;
			textBox.height = 300;
			textBox.alpha = 0f;
			box.textBox = textBox.gameObject;
			TweenAlpha fade = box.textBox.AddComponent<TweenAlpha>();
			fade.from = 0f;
			fade.enabled = false;
			box.tp = box.textBox.AddComponent<TweenPosition>();
			box.tp.from = box.tp.to = new Vector3(0f, -200f, 0f);
			box.tp.enabled = false;
			UIPanel clip = Obj<UIPanel>("ScrollView", box.textBox);
			clip.clipping = UIDrawCall.Clipping.SoftClip;
			clip.baseClipRegion = new Vector4(0f, 0f, 1000f, 160f);
			clip.gameObject.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
			clip.gameObject.AddComponent<SpringPanel>().enabled = false;
			box.dialogLabel = Label("DialogLabel", clip.gameObject, "");
			box.typeWriter = box.dialogLabel.gameObject.AddComponent<TypewriterEffect>();
			box.typeWriter.enabled = false;
			box.btnSlideDown = Button("BtnSlideDown", box.gameObject, box, "OnBtnSlideDown").gameObject;
			box.btnSlideUp = Button("BtnSlideUp", box.gameObject, box, "OnBtnSlideUp").gameObject;
			hud.onClickSkipArea = Obj<OnClickNGUI>("SkipArea", hud.gameObject);
			hud.onClickSkipAreaBig = Obj<OnClickNGUI>("SkipAreaBig", hud.gameObject);
			return Obj<PageManager>("PageManager");
		}

		// A page of that class: its dialogs with its actions, its inspector fields that name objects filled (animators in their default state) and an ActionLog;
		// a chapter's first page shows the chapter first.
		// A page with animation-event methods (...Event) holds the Animator of its first Animator field, whose clip sends them (or the events of its states, where it has them).
		static BasePage Page(GameObject go, string name, bool loadAtEnd)
		{
			Type type = GameData.PageTypes[name];
			BasePage page = (BasePage)go.AddComponent(type);
			string[] events = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
				.Where(m => m.Name.EndsWith("Event") && m.ReturnType == typeof(void) && m.GetParameters().Length == 0).Select(m => m.Name).ToArray();
			if (events.Length > 0)
			{
				string[] stateBound = stateEvents.Where(e => e.StartsWith(name + ".")).Select(e => e.Substring(name.Length + 1)).ToArray();
				go.AddComponent<ClipEvents>().events = stateBound.Length > 0 ? stateBound : events;
				type.GetFields().First(f => f.FieldType == typeof(Animator)).SetValue(page, go.AddComponent<Animator>());
			}
			FillFields(page, 0);
			foreach (KeyValuePair<string, string> state in defaultStates.Where(s => s.Key.StartsWith(name + ".")))
				((Animator)type.GetField(state.Key.Substring(name.Length + 1)).GetValue(page)).Play(state.Value);
			bool chapter = GameData.chapters.chapters.Skip(1).Any(c => GameData.StoryScenePages(c.storyElems[0].sceneName)[0] == name);
			page.dialogs = GameData.Dialogs(name, chapter, loadAtEnd);
			foreach (DialogInfo dialog in page.dialogs) dialog.owner = page;
			go.AddComponent<ActionLog>();
			if (chapter)
			{
				page.animChapter = (AnimChapter)FieldObject("AnimChapter", go, typeof(AnimChapter), new HashSet<Type>(), new List<string>(), 0);
				foreach (string language in new[] { "English", "Polish" })
					page.animChapter.imgLangs.Add(new ChapterImgLang { name = language, sprite = Resources.Load<Sprite>("Chapters/" + name + "_" + language) });
			}
			return page;
		}

		// The default states (data of their Animator Controllers) of the page animators that the code restarts with Play(0) and then waits on by name.
		static readonly Dictionary<string, string> defaultStates = new Dictionary<string, string>
		{
			{ "Scene_3_Page_1.animZoom", "Anim_Zoom" }, { "Scene_4_Page_1.doorAnim", "Anim_DoorScene4" }, { "Scene_6_Page_1.animPiorunBig", "Anim_PiorunBig" },
			{ "Scene_6_Page_4.animSmiec", "Anim_Smiec" }, { "Scene_9_Page_1.animEye", "Anim_JaneEye" },
		};

		// The events of each state's clip (data of the clips), in order, for a page animator whose states send different ones: page.state.event.
		static readonly string[] stateEvents =
		{
			"Demo_Page7.RevolverAnim.RevolverFinishEvent", "Demo_Page7.HideRevolverShowZapalki.StartIskry", "Demo_Page7.HideRevolverShowZapalki.StartZapalkiLightAnimation",
			"Demo_Page7.HideRevolverShowZapalki.ZapalkaFiredEvent", "Demo_Page7.HideFireHands.StopZapalkiLightAnimation", "Demo_Page7.HideFireHands.RoomLightFinishEvent",
		};

		// Fills a component's empty fields that name objects (not BasePage's own): a child named after the field with that component
		// (at depth > 0 the object's own one, if it has it), arrays two of them, materials a blank one; and makes the children its code finds by path.
		static void FillFields(Component c, int depth)
		{
			(List<string> paths, HashSet<Type> asked) = CodeLookups(c.GetType());
			foreach (string path in paths) ChildAt(c.gameObject, path, asked);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType, element = t.IsArray ? t.GetElementType() : null;
				if (f.DeclaringType == typeof(BasePage) || f.GetValue(c) is Object o && o != null || f.GetValue(c) is Array a && a.Length > 0) continue;
				if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					Component own = depth > 0 && t != typeof(GameObject) ? c.GetComponent(t) : null;
					Component made = own != null ? own : FieldObject(f.Name, c.gameObject, t == typeof(GameObject) ? null : t, asked, paths, depth);
					f.SetValue(c, t == typeof(GameObject) ? made.gameObject : made);
				}
				else if (element == typeof(GameObject) || element != null && typeof(Component).IsAssignableFrom(element))
				{
					Array items = Array.CreateInstance(element, 2);
					for (int i = 0; i < items.Length; i++)
					{
						Component made = FieldObject(f.Name + "_" + i, c.gameObject, element == typeof(GameObject) ? null : element, asked, paths, depth);
						items.SetValue(element == typeof(GameObject) ? made.gameObject : made, i);
					}
					f.SetValue(c, items);
				}
				else if (t == typeof(Material)) f.SetValue(c, Resources.Load<Material>(f.Name));
			}
		}

		// A child object with a sprite renderer, the components the code asks for, the children it finds, and that component, filled in turn.
		static Component FieldObject(string name, GameObject parent, Type type, HashSet<Type> asked, List<string> paths, int depth)
		{
			SpriteRenderer sprite = Obj<SpriteRenderer>(name, parent);
			GameObject go = sprite.gameObject;
			foreach (Type t in asked) if (go.GetComponent(t) == null) go.AddComponent(t);
			foreach (string path in paths) ChildAt(go, path, asked);
			Component made = type == null ? sprite : type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
			if (depth < 2) foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m.gameObject == go).ToArray()) FillFields(m, depth + 1);
			return made;
		}

		// The child at path (a/b/c), made where missing, each with a sprite renderer and the components asked for.
		static void ChildAt(GameObject root, string path, HashSet<Type> asked)
		{
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.Find(part);
				if (next == null)
				{
					next = Obj<SpriteRenderer>(part, t.gameObject).transform;
					foreach (Type a in asked) if (next.GetComponent(a) == null) next.gameObject.AddComponent(a);
				}
				t = next;
			}
		}

		// What a class's code looks up, read from its compiled methods and lambdas: the child paths it finds (a string then Transform.Find/FindChild)
		// and the components it gets (GetComponent<T> and the like).
		static (List<string> paths, HashSet<Type> asked) CodeLookups(Type type)
		{
			if (lookups.TryGetValue(type, out var found)) return found;
			List<string> paths = new List<string>();
			HashSet<Type> asked = new HashSet<Type>();
			foreach (Type t in new[] { type }.Concat(type.GetNestedTypes(BindingFlags.NonPublic)))
				foreach (MethodBase m in t.GetMethods(Members).Cast<MethodBase>().Concat(t.GetConstructors(Members)))
				{
					byte[] il = m.GetMethodBody()?.GetILAsByteArray();
					for (int i = 0; il != null && i + 4 < il.Length; i++)
					{
						if ((il[i] != 0x28 && il[i] != 0x6F) || !(CallTarget(m.Module, BitConverter.ToInt32(il, i + 1)) is MethodInfo callee)) continue;
						if (callee.IsGenericMethod && callee.Name.StartsWith("GetComponent") && callee.GetGenericArguments()[0] is Type c && typeof(Component).IsAssignableFrom(c) && !c.IsAbstract)
							asked.Add(c);
						else if (callee.DeclaringType == typeof(Transform) && (callee.Name == "Find" || callee.Name == "FindChild") && i >= 5 && il[i - 5] == 0x72 && il[i - 1] == 0x70)
							paths.Add(m.Module.ResolveString(BitConverter.ToInt32(il, i - 4)));
					}
				}
			return lookups[type] = (paths, asked);
		}

		// The method a call's token names, or null when the bytes are no method token.
		static MethodBase CallTarget(Module module, int token)
		{
			int table = token >> 24 & 0xFF;
			if (table != 0x06 && table != 0x0A && table != 0x2B) return null;
			try { return module.ResolveMethod(token); }
			catch (ArgumentException) { return null; }
		}
	}

	// Prints "action <page class>.<method>" the first time a dialog of its page has sent that action (BasePage sends them by SendMessage): a start one
	// once the dialog is played (Pending), a finish one once it is skipped (allowNextDialog cleared).
	sealed class ActionLog : MonoBehaviour
	{
		readonly HashSet<string> sent = new HashSet<string>();

		void LateUpdate()
		{
			BasePage page = GetComponent<BasePage>();
			foreach (DialogInfo d in page.dialogs)
				foreach (string action in new[] { d.dialogState == DialogInfo.EDialogState.Pending ? d.ActionOnStart : "", d.allowNextDialog ? "" : d.ActionOnFinish })
					if (action != "" && sent.Add(action)) Debug.Log("action " + page.GetType().Name + "." + action);
		}
	}

	// Stands for an animation clip's events (data of the clip): a clip length (a second, as the Animator stand-in takes it) after its object's Animator is enabled
	// or plays another state, it sends them to the object; one named <state>.<event> only when that state plays.
	sealed class ClipEvents : MonoBehaviour
	{
		public string[] events = new string[0];
		float time;
		int state;

		void Update()
		{
			Animator anim = GetComponent<Animator>();
			int playing = anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
			if (!anim.enabled || playing != state) time = 0f;
			state = playing;
			if (anim.enabled && time < 1f && (time += Time.deltaTime) >= 1f)
				foreach (string e in events)
					if (e.IndexOf('.') < 0 || Animator.StringToHash(e.Remove(e.IndexOf('.'))) == playing) SendMessage(e.Substring(e.IndexOf('.') + 1));
		}
	}
}

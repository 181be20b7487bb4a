// The boot scene LoadingScene: the persistent GameManager with its managers and sound, the loaders, and the boot script.
using UnityEngine;

namespace Player
{
	static partial class Scenes
	{
		// PersistenceData.saveVersion: a save written under another PlayerPrefs "SaveVersion" is deleted on load.
		public const int SaveVersion = 1;

		/// <summary>
		/// Builds the boot scene in one pass. First comes a root "GameManager" object that holds
		/// GameManager, PersistenceData and each manager component. Sound and voice objects are
		/// then added as children of that root, and the fader, clock, typewriter and
		/// LoadingSceneLogic are added last.
		/// </summary>
		[Scene(Boot)]
		static void LoadingScene()
		{
			GameObject root = Obj("GameManager");
			GameManager gameManager = root.AddComponent<GameManager>();
			PersistenceData persistence = root.AddComponent<PersistenceData>();
			// Persistence starts from an empty SaveData; nothing in this method fills it.
			persistence.SaveData = new SaveData();
			persistence.saveVersion = SaveVersion;
			// Every manager is added to the same root object, so they all share its lifetime.
			gameManager.questmanager = root.AddComponent<QuestManager>();
			gameManager.questmanager.QuestPool = GameData.Quests();
			gameManager.mapManager = root.AddComponent<MapManager>();
			// FillMap needs the MapManager component that the line above has just added; the same
			// holds for FillAchievements below.
			GameData.FillMap(gameManager.mapManager);
			gameManager.achivevementManager = root.AddComponent<AchievementManager>();
			GameData.FillAchievements(gameManager.achivevementManager);
			gameManager.gameplaysManager = root.AddComponent<GameplaysManager>();
			gameManager.gameResources = GameData.gameResources;
			gameManager.gameplaysContainer = GameData.levels;
			gameManager.chaptersSO = GameData.chapters;
			// Both window prefabs are built once here, and GameManager keeps them for later use.
			gameManager.confirmRamkaBig = ConfirmBoxPrefab();
			gameManager.titleBookRamka = TitleBookPrefab();

			// SndManager is parented to the root, so it stays alive as long as GameManager does.
			SndManager snd = Obj<SndManager>("SndManager", root);
			// Both anchors are only named children; no reference to them is kept here.
			Obj("SfxAnchor", snd.gameObject);
			Obj("SfxStoryAnchor", snd.gameObject);
			// The chained assignment stores the AudioSource both in SndManager.ThemeMenu and in
			// the local variable.
			AudioSource theme = snd.ThemeMenu = Obj<AudioSource>("Theme", snd.gameObject);
			theme.clip = Resources.Load<AudioClip>("ThemeMenu");
			theme.loop = true;
			// With playOnAwake off, the looping menu theme stays silent until something calls Play
			// on it.
			theme.playOnAwake = false;
			Sounds(snd, theme.gameObject);
			// VoiceManager is another child of the root and gets its own "SfxAnchor", separate
			// from SndManager's.
			VoiceManager voice = Obj<VoiceManager>("VoiceManager", root);
			Obj("SfxAnchor", voice.gameObject);
			GameData.FillVoices(voice);

			Fader();
			LoadingClock();
			LoadingMaszyna();
			// LoadingSceneLogic is created last, after every other object in this scene.
			Obj<LoadingSceneLogic>("LoadingSceneLogic");
		}

		// The clock shown while a scene loads: a face and two hands that turn.
		static void LoadingClock()
		{
			LoadingClock clock = Obj<LoadingClock>("LoadingClock");
			clock.clockGo = Obj("Clock", clock.gameObject);
			// The face is not a hand, so it sits directly under Clock, with no anchor of its own.
			SpriteRenderer face = Obj<SpriteRenderer>("Face", clock.clockGo);
			// Each hand sprite is placed under its own anchor transform, so turning an anchor
			// turns its hand.
			clock.tickAnchorBig = Obj("TickAnchorBig", clock.clockGo).transform;
			clock.tickAnchorSmall = Obj("TickAnchorSmall", clock.clockGo).transform;
			// The order of renderers is face, big hand, small hand.
			clock.renderers = new[] { face, Obj<SpriteRenderer>("TickBig", clock.tickAnchorBig.gameObject), Obj<SpriteRenderer>("TickSmall", clock.tickAnchorSmall.gameObject) };
		}

		// The typewriter shown while the game starts: its own camera, keys, a roller moving between two sides, and the paper.
		static void LoadingMaszyna()
		{
			LoadingMaszyna maszyna = Obj<LoadingMaszyna>("LoadingMaszyna");
			GameObject go = maszyna.gameObject;
			maszyna.cam = Obj<Camera>("Camera", go);
			// A z of -10 puts the camera in front of the sprites, which sit at local z 0.
			maszyna.cam.transform.localPosition = new Vector3(0f, 0f, -10f);
			SpriteRenderer body = Obj<SpriteRenderer>("Body", go);
			SpriteRenderer walek = Obj<SpriteRenderer>("Walek", go);
			maszyna.walek = walek.transform;
			maszyna.leftSide = Obj("LeftSide", go).transform;
			// The two side points mirror each other at x = -2.5 and x = 2.5, at the same height of
			// 2.31.
			maszyna.leftSide.localPosition = new Vector3(-2.5f, 2.31f, 0f);
			maszyna.rightSide = Obj("RightSide", go).transform;
			maszyna.rightSide.localPosition = new Vector3(2.5f, 2.31f, 0f);
			SpriteRenderer paper = Obj<SpriteRenderer>("Paper", go);
			// The paper is drawn four times larger in x and y; z stays at 1.
			paper.transform.localScale = new Vector3(4f, 4f, 1f);
			maszyna.paper = paper.transform;
			maszyna.btnSpace = Obj<SpriteRenderer>("BtnSpace", go);
			maszyna.buttons = new SpriteRenderer[8];
			// Keys are named Btn_0 through Btn_7, one per slot of the 8-element array.
			for (int i = 0; i < maszyna.buttons.Length; i++) maszyna.buttons[i] = Obj<SpriteRenderer>("Btn_" + i, go);
			// Holds 12 renderers in this order: body, roller, paper, space key and the eight keys.
			// The key indexes are hard-coded, so changing the size of buttons means editing this
			// list too.
			maszyna.renderers = new[] { body, walek, paper, maszyna.btnSpace, maszyna.buttons[0], maszyna.buttons[1], maszyna.buttons[2], maszyna.buttons[3], maszyna.buttons[4], maszyna.buttons[5], maszyna.buttons[6], maszyna.buttons[7] };
		}

		// GameManager.confirmRamkaBig: the yes/no (or tap) box that GameManager.CreateConfirmBoxBig adds under a window.
		static GameObject ConfirmBoxPrefab() => Prefab("ConfirmRamkaBig", go =>
		{
			UIRamkaConfirm box = Window<UIRamkaConfirm>(go);
			box.blackBG = Obj<UIWidget>("BlackBG", go);
			// The frame is set to 700 by 400.
			box.ramka.GetComponent<UIWidget>().width = 700;
			box.ramka.GetComponent<UIWidget>().height = 400;
			// The collider on the frame catches taps on the box itself.
			box.ramka.AddComponent<Collider2D>();
			box.textInfoLabel = Label("TextInfo", box.ramka, "");
			box.btnAccept = Button("BtnAccept", box.ramka, box, "OnClickAccept");
			box.btnCancel = Button("BtnCancel", box.ramka, box, "OnClickCancel");
			// The tap-to-continue object is built next to the accept and cancel buttons, so one
			// box can serve both styles.
			box.tapToContinueGo = Obj("TapToContinue", box.ramka);
			Localized("TapLabel", box.tapToContinueGo, "tap_to_continue");
		});

		// GameManager.titleBookRamka: the box that asks for a new book's title.
		static GameObject TitleBookPrefab() => Prefab("TitleBookRamka", go =>
		{
			UIRamkaTitleBook box = Window<UIRamkaTitleBook>(go);
			box.blackBG = Obj<UIWidget>("BlackBG", go);
			box.textInfoLabel = Localized("TextInfo", box.ramka, "title_of_your_book");
			box.titleField = Obj<UIWidget>("TitleField", box.ramka).gameObject;
			box.titleLabel = Label("TitleLabel", box.titleField, "");
			// UIInput is placed on the title field, and its label is TitleLabel, so typed text
			// shows in that label.
			box.input = box.titleField.AddComponent<UIInput>();
			box.input.label = box.titleLabel;
			box.btnAccept = Button("BtnAccept", box.ramka, box, "OnClickAccept");
			box.btnCancel = Button("BtnCancel", box.ramka, box, "OnClickCancel");
		});
	}
}

// The office scene Menu: the title screen, the room with its items and desk, the HUD and the menu tutorial; the windows are in MenuWindows.cs.
using System;
using UnityEngine;

namespace Player
{
	static partial class Scenes
	{
		/// <summary>
		/// Registered under the scene name "Menu" through its Scene attribute, so Build finds it by
		/// reflection; it takes no parameter, so Build invokes it with none.
		/// </summary>
		[Scene("Menu")]
		static void Menu()
		{
			Fader();
			Camera cam = Obj<Camera>("UICamera");
			// The MainCamera tag is the one Camera.main looks for, so code that asks for the main
			// camera gets this UI camera.
			cam.gameObject.tag = "MainCamera";
			cam.transform.localPosition = new Vector3(0f, 0f, -10f);
			cam.gameObject.AddComponent<UICamera>();
			MenuUI.RegisterArt();
			GameResources res = GameData.gameResources;

			// Made first so that its Start, not the room's, meets the run's first menu and shows the headphones notice.
			UITitleManager title = Obj<UITitleManager>("TitleScreen");
			title.showHeadphones = true;
			title.gameObject.AddComponent<UIPanel>();
			Button("BtnPlay", title.gameObject, title, "OnPlay");
			Button("BtnOptions", title.gameObject, title, "OnOptions");
			Button("BtnExit", title.gameObject, title, "OnExitApplication");

			MenuRoomManager room = Obj<MenuRoomManager>("Room");
			room.gameObject.AddComponent<UIPanel>();
			// Every EMenuRoomItem value except None gets one MenuRoomItem child of the room, named
			// after the value.
			EMenuRoomItem[] items = Array.FindAll((EMenuRoomItem[])Enum.GetValues(typeof(EMenuRoomItem)), i => i != EMenuRoomItem.None);
			room.menuRoomItems = Array.ConvertAll(items, item =>
			{
				MenuRoomItem ri = Obj<MenuRoomItem>(item.ToString(), room.gameObject);
				ri.itemType = item;
				// Each item starts at level -1, before any level the presets describe.
				ri.level = -1;
				// One preset per room level name, named item then level: for an item X and a level
				// name L the preset is "X_L".
				ri.presets = Array.ConvertAll(GameData.RoomLevelNames, n => new MenuRoomItem.ItemLevelPreset { name = item + "_" + n });
				return ri;
			});
			room.animBiorko = Obj<Animator>("Desk", room.gameObject);
			MenuUI.ClipEnd(room.animBiorko, "Anim_Biorko", "Empty", null, null);
			room.tutorialMenu = Obj<TutorialMenu>("TutorialMenu");

			MenuRoomHUD hud = Obj<MenuRoomHUD>("HUD");
			room.menuRoomHUD = hud;
			GameObject h = hud.gameObject;
			h.AddComponent<UIPanel>();
			hud.gameResources = res;
			hud.hud_levelbar = Obj("LevelBarHud", h);
			hud.playerBar = new MenuRoomHUD.PlayerBar
			{
				progressBar = Obj<UIProgressBar>("LevelBar", hud.hud_levelbar),
				labelValue = Label("Level", hud.hud_levelbar, ""),
				indicator = Localized("LevelUp", hud.hud_levelbar, "level_up").gameObject,
			};
			// The level bar itself becomes clickable and calls OnClickPlayerBar, apart from the
			// BtnPlayer button, which calls OnClickPlayer.
			EventDelegate.Add(hud.playerBar.progressBar.gameObject.AddComponent<UIButton>().onClick, new EventDelegate(hud, "OnClickPlayerBar"));
			Button("BtnPlayer", hud.hud_levelbar, hud, "OnClickPlayer");
			hud.hud_ink = Obj("InkHud", h);
			hud.inkField = new MenuRoomHUD.InkField { labelValue = Label("Ink", hud.hud_ink, ""), labelMax = Label("InkMax", hud.hud_ink, ""), levels = MenuUI.Objs("InkLevel_", 5, hud.hud_ink) };
			hud.hud_valutes = Obj("Valutes", h);
			hud.moneyField = MenuUI.Valute("Money", hud.hud_valutes);
			hud.diamondField = MenuUI.Valute("Diamonds", hud.hud_valutes);
			Button("BtnShop", hud.hud_valutes, hud, "OnClickShop");
			hud.hud_catalog = Button("BtnCatalog", h, hud, "OnClickCustomize").gameObject;
			hud.hud_settings = Button("BtnSettings", h, hud, "OnClickSettings").gameObject;
			hud.storyModeBtn = Button("BtnStory", h, hud, "OnClickStory");
			Obj("Glow", hud.storyModeBtn.gameObject).SetActive(false);
			hud.endlessModeBtn = Button("BtnEndless", h, hud, "OnClickMaszyna");
			Obj<UIWidget>("Glow", hud.endlessModeBtn.gameObject).gameObject.SetActive(false);
			// The typewriter in the room calls the same handler as the endless-mode button, so
			// both lead to the same place.
			Button("Typewriter", room.gameObject, hud, "OnClickMaszyna");

			// Overlay and Mask are made at the scene root, not under the HUD object.
			hud.overlayPanel_1 = Obj<UIPanel>("Overlay");
			hud.panelMask = Obj<UIPanel>("Mask");
			Obj<UIWidget>("MaskTween", hud.panelMask.gameObject).gameObject.AddComponent<TweenAlpha>().enabled = false;
			hud.overlayBlackBg = Obj<UIWidget>("BlackBg", hud.overlayPanel_1.gameObject).gameObject;
			// The black background starts fully transparent, and its disabled tween waits to take
			// it from 0 to 0.7 alpha when enabled.
			hud.overlayBlackBg.GetComponent<UIWidget>().alpha = 0f;
			TweenAlpha blackTween = hud.overlayBlackBg.AddComponent<TweenAlpha>();
			blackTween.from = 0f;
			blackTween.to = 0.7f;
			blackTween.enabled = false;
			hud.overlayBlockClick = Obj<OnClickNGUI>("BlockClick", hud.overlayPanel_1.gameObject).gameObject;
			// The click blocker starts inactive, so clicks reach the room until something turns it
			// on.
			hud.overlayBlockClick.SetActive(false);

			hud.uiRamkaPlayer = MenuUI.PlayerWindow(h, res);
			hud.uiRamkaPlayerName = MenuUI.NameWindow(h);
			// One settings window is shared by the HUD and the title screen, so both open the same
			// object.
			hud.uiRamkaSettings = title.uiRamkaSettings = MenuUI.SettingsWindow(h);
			title.uiRamkalanguage = MenuUI.LanguageWindow(h);
			hud.uiRamkaShop = MenuUI.ShopWindow(h, hud);
			hud.uiCustomize = MenuUI.CatalogWindow(h, room);
			hud.uiRamkaGenre = MenuUI.GenreWindow(h);
			hud.bookShelf = MenuUI.Bookshelf(res);
			// Read from the bookshelf, so Bookshelf must be built on the line above first.
			hud.uiCheck = hud.bookShelf.uiCheck;
			// The room's Bookshelf button toggles the shelf, and the marker made on that button
			// becomes the shelf's exclamation marker.
			hud.bookShelf.wykrzyknik = MenuUI.Marker(Button("Bookshelf", room.gameObject, hud.bookShelf, "ToggleBookShelf").gameObject);
			hud.tablicaEvents = MenuUI.QuestBoard();
			Button("Board", room.gameObject, hud.tablicaEvents, "ShowTablica");
			hud.uiAchievements = MenuUI.Trophies(res);
			hud.uiAchievements.wykrzyknik = MenuUI.Marker(Button("Trophies", room.gameObject, hud.uiAchievements, "OpenWindow").gameObject);
			hud.uiMap = MenuUI.LocationMap();
			Button("MapButton", room.gameObject, hud.uiMap, "ShowMap");
			// Runs last, so the HUD it receives already has every field set above.
			MenuUI.OldModePickers(hud);
		}
	}
}

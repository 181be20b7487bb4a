// The Menu scene's windows and panels (profile, name, settings, language, shop, catalogue, genre, bookshelf, quest board, trophies, map, old mode pickers) and the art they load.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Player.Scenes;
using Object = UnityEngine.Object;

namespace Player
{
	// Stands in for the Menu's Animator Controller: when a clip (one second) has played, goes on to the next state and fires its animation event.
	sealed class AnimatorClip : MonoBehaviour
	{
		/// <summary>
		/// The animator that is watched and, when next is set, switched.
		/// </summary>
		public Animator animator;
		/// <summary>
		/// state limits timing to one layer-0 state, and null means any state; next is the state
		/// played after one second, and message is sent to receiver. Either of these two may be
		/// null, and that step is then skipped.
		/// </summary>
		public string state, next, message;
		public MonoBehaviour receiver;
		/// <summary>
		/// Seconds spent so far in the watched state; it resets whenever the condition breaks or
		/// the event fires.
		/// </summary>
		float time;

		void Update()
		{
			// Resets and waits while the animator is disabled, or while state is set and layer 0
			// is in some other state. For example, with state "Open" and layer 0 in "Idle", time
			// goes back to 0 on every frame.
			if (!animator.enabled || state != null && animator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash(state)) { time = 0f; return; }
			// Adds this frame's time and returns until a full second has built up.
			if ((time += Time.deltaTime) < 1f) return;
			// Resetting here means that, if the animator stays in the same state, the event fires
			// again every second.
			time = 0f;
			if (next != null) animator.Play(next);
			if (message != null) receiver.SendMessage(message);
		}
	}

	/// <summary>
	/// Builders for the Menu scene. Each method creates named objects under a given parent, adds
	/// components and stores them in the fields of the window or manager it returns. Buttons and
	/// toggles are wired to methods of their owner.
	/// </summary>
	static class MenuUI
	{
		/// <summary>
		/// Static, so it stays true for as long as the program runs after the first RegisterArt
		/// call.
		/// </summary>
		static bool registered;

		// The art the Menu loads from Resources: the tutorial's glow, the headphones notice and each room item's look per level.
		public static void RegisterArt()
		{
			// The flag is set before any registration, so any later call returns at once.
			if (registered) return;
			registered = true;
			UnityEngine.Resources.Register("Tutorial/BtnGlow", Prefab("BtnGlow", go => go.AddComponent<UIWidget>()));
			UnityEngine.Resources.Register("Headphones", Prefab("Headphones", go =>
			{
				go.AddComponent<UIWidget>();
				go.AddComponent<HeadPhones>();
				Localized("HeadphonesNotice", go, "headphones");
			}));
			// One prefab is registered per enum value and level name. For an item X and a level L,
			// the path is "Menu/RoomItems/X/X_L", and the count is enum values times
			// RoomLevelNames entries.
			foreach (EMenuRoomItem item in Enum.GetValues(typeof(EMenuRoomItem)))
				foreach (string level in GameData.RoomLevelNames)
					UnityEngine.Resources.Register("Menu/RoomItems/" + item + "/" + item + "_" + level, Prefab(item + "_" + level, go =>
					{
						go.AddComponent<UI2DSprite>();
						// foreach variables are fresh on each pass in C#, so each lambda keeps its
						// own item and level.
						Label("Look", go, item + ": " + level);
					}));
		}

		/// <summary>
		/// Attaches an AnimatorClip to the animator's object. Passing null for state times any
		/// state; null for next or message skips that step.
		/// </summary>
		public static void ClipEnd(Animator animator, string state, string next, MonoBehaviour receiver, string message)
		{
			AnimatorClip clip = animator.gameObject.AddComponent<AnimatorClip>();
			clip.animator = animator;
			clip.state = state;
			clip.next = next;
			clip.receiver = receiver;
			clip.message = message;
		}

		/// <summary>
		/// Creates a named child of parent, then hands it to Scenes.Window.
		/// </summary>
		static T Window<T>(string name, GameObject parent) where T : Component => Scenes.Window<T>(Obj(name, parent));

		/// <summary>
		/// Builds a clickable sprite toggle. In NGUI, toggles that share a nonzero group behave as
		/// one radio set, while group 0 leaves each toggle on its own.
		/// </summary>
		static UIToggle Toggle(string name, GameObject parent, int group, EventDelegate.Callback onChange)
		{
			UIToggle t = Obj<UI2DSprite>(name, parent).gameObject.AddComponent<UIToggle>();
			t.gameObject.AddComponent<Collider2D>();
			t.group = group;
			EventDelegate.Add(t.onChange, new EventDelegate(onChange));
			return t;
		}

		/// <summary>
		/// Creates count children named prefix plus index; for example, "ShopInkLevel_" and 5 give
		/// ShopInkLevel_0 through ShopInkLevel_4.
		/// </summary>
		public static GameObject[] Objs(string prefix, int count, GameObject parent)
		{
			GameObject[] list = new GameObject[count];
			for (int i = 0; i < count; i++) list[i] = Obj(prefix + i, parent);
			return list;
		}

		/// <summary>
		/// Builds a value label whose alpha and scale tweens start disabled. When played, the scale
		/// tween grows the label to 1.2 times its size.
		/// </summary>
		public static MenuRoomHUD.ValuteField Valute(string name, GameObject parent)
		{
			UILabel label = Label(name, parent, "");
			TweenAlpha alpha = label.gameObject.AddComponent<TweenAlpha>();
			alpha.enabled = false;
			TweenScale scale = label.gameObject.AddComponent<TweenScale>();
			scale.to = new Vector3(1.2f, 1.2f, 1f);
			scale.enabled = false;
			return new MenuRoomHUD.ValuteField { labelValue = label, tweenAlpha = alpha, tweenScale = scale };
		}

		// The "!" that a Wykrzyknik shows over a room object while its condition holds.
		public static Wykrzyknik Marker(GameObject parent)
		{
			Wykrzyknik w = Obj<Wykrzyknik>("Mark", parent);
			// The visible "!" is a child label, and the Wykrzyknik keeps it in go.
			w.go = Label("MarkSign", w.gameObject, "!").gameObject;
			return w;
		}

		public static UIRamkaPlayer PlayerWindow(GameObject parent, GameResources res)
		{
			// Every value label starts empty and has to be filled in when the window is shown.
			UIRamkaPlayer w = Window<UIRamkaPlayer>("ProfileWindow", parent);
			GameObject r = w.ramka;
			w.gameResources = res;
			w.labelPlayerName = Label("PlayerName", r, "");
			w.labelPlayerLvlValue = Label("PlayerLevel", r, "");
			w.labelPPtoNextLvlValue = Label("PrestigeToNextLevel", r, "");
			w.labelBookWrittenValue = Label("BooksWritten", r, "");
			w.labelShortStoryValue = Label("ShortStoryValue", r, "");
			w.labelNovellaValue = Label("NovellaValue", r, "");
			w.labelNovelValue = Label("NovelValue", r, "");
			w.labelSagaValue = Label("SagaValue", r, "");
			Button("BtnCloseProfile", r, w, "HideWindow");
			return w;
		}

		public static UIRamkaPlayerName NameWindow(GameObject parent)
		{
			UIRamkaPlayerName w = Window<UIRamkaPlayerName>("NameWindow", parent);
			Localized("NamePrompt", w.ramka, "your_name");
			// Typed text appears in NameLabel because that label is set as the input's label.
			w.input = Obj<UIWidget>("NameField", w.ramka).gameObject.AddComponent<UIInput>();
			w.input.label = Label("NameLabel", w.input.gameObject, "");
			w.btnAccept = Button("BtnAcceptName", w.ramka, w, "OnClickAccept");
			return w;
		}

		public static UIRamkaSettings SettingsWindow(GameObject parent)
		{
			UIRamkaSettings w = Window<UIRamkaSettings>("SettingsWindow", parent);
			GameObject r = w.ramka;
			w.labelLocalizationPath = Label("LocalizationPath", r, "");
			// All four settings toggles use group 0, so each can be switched on or off
			// independently.
			w.musicToggle = Toggle("Music", r, 0, w.OnClickMusicToggle);
			w.soundToggle = Toggle("Sound", r, 0, w.OnClickSoundToggle);
			w.windowedToggle = Toggle("Windowed", r, 0, w.OnClickWindowedToggle);
			w.notificationsToggle = Toggle("Notifications", r, 0, w.OnClickNotificationsToggle);
			w.btnFacebook = Obj("BtnFacebook", r);
			w.btnGameCenter = Obj("BtnGameCenter", r);
			w.resolutionGo = Obj("Resolution", r);
			w.resolutionLabel = Label("ResolutionValue", w.resolutionGo, "");
			Button("BtnResolutionLeft", w.resolutionGo, w, "OnClickResolutionL");
			Button("BtnResolutionRight", w.resolutionGo, w, "OnClickResolutionR");
			// Each row pairs a button name with the name of the method on w that it calls.
			string[,] buttons =
			{
				{ "BtnLanguage", "OnClickLanguages" }, { "BtnResetTutorial", "OnResetTutorial" }, { "BtnResetProgress", "OnResetProgress" },
				{ "BtnCredits", "OnCredits" }, { "BtnHome", "OnClickHome" }, { "BtnRestart", "OnRestart" }, { "BtnReloadTexts", "OnLoadLocalization" },
				{ "BtnAddMoney", "OnAddResources_Hack" }, { "BtnDemoPages", "OnClickDemoPages" }, { "BtnStoryPages", "OnClickStoryPages" },
				{ "BtnStoryPages_1", "OnClickStoryPages_1" }, { "BtnStoryPages_2", "OnClickStoryPages_2" }, { "BtnStoryPages_3", "OnClickStoryPages_3" },
				{ "BtnStoryPages_4", "OnClickStoryPages_4" }, { "BtnStoryPages_5", "OnClickStoryPages_5" }, { "BtnCloseSettings", "HideWindow" },
			};
			// GetLength(0) counts the rows, here 16. The method names are strings resolved on w,
			// so the compiler cannot catch a wrong one.
			for (int i = 0; i < buttons.GetLength(0); i++) Button(buttons[i, 0], r, w, buttons[i, 1]);
			return w;
		}

		public static UIRamkaLanguage LanguageWindow(GameObject parent)
		{
			UIRamkaLanguage w = Window<UIRamkaLanguage>("LanguageWindow", parent);
			w.grid = Obj<UIGrid>("Languages", w.ramka);
			GameObject g = w.grid.gameObject;
			// Group 3 makes the six language toggles a radio set, so only one language stays on.
			w.toggleEN = Toggle("English", g, 3, w.OnToggleEN);
			w.togglePL = Toggle("Polish", g, 3, w.OnTogglePL);
			w.toggleGR = Toggle("German", g, 3, w.OnToggleGR);
			w.toggleRU = Toggle("Russian", g, 3, w.OnToggleRU);
			w.toggleFR = Toggle("French", g, 3, w.OnToggleFR);
			w.toggleSP = Toggle("Spanish", g, 3, w.OnToggleSP);
			Button("BtnCloseLanguage", w.ramka, w, "HideWindow");
			return w;
		}

		public static UIRamkaShop ShopWindow(GameObject parent, MenuRoomHUD hud)
		{
			UIRamkaShop w = Window<UIRamkaShop>("ShopWindow", parent);
			GameObject r = w.ramka;
			w.menuRoomHUD = hud;
			// The ink field shows its level through five objects, ShopInkLevel_0 to
			// ShopInkLevel_4.
			w.inkField = new UIRamkaShop.InkField { labelValue = Label("ShopInk", r, ""), labelMax = Label("ShopInkMax", r, ""), levels = Objs("ShopInkLevel_", 5, r) };
			w.labelValuePowerSwap = Label("SwapCount", r, "");
			w.labelValuePowerRemoveOne = Label("RemoveOneCount", r, "");
			w.labelValuePowerShuffle = Label("ShuffleCount", r, "");
			w.labelValuePowerChangeColor = Label("ChangeColorCount", r, "");
			w.labelValuePowerUnicolor = Label("UnicolorCount", r, "");
			w.labelCostPowerSwap = Label("SwapPrice", r, "");
			w.labelCostPowerRemoveOne = Label("RemoveOnePrice", r, "");
			w.labelCostPowerShuffle = Label("ShufflePrice", r, "");
			w.labelCostPowerChangeColor = Label("ChangeColorPrice", r, "");
			w.labelCostPowerUnicolor = Label("UnicolorPrice", r, "");
			// These three labels start with fixed texts, "3", "1" and "5".
			w.labelDiamondsValue = Label("InkPrice", r, "3");
			w.labelInkBottle1Value = Label("InkBottle", r, "1");
			w.labelInkBottle3Value = Label("InkBottles", r, "5");
			// Each buy button calls the matching method; for example, BtnBuySwap calls
			// OnClickPower_Swap.
			foreach (string power in new[] { "Swap", "RemoveOne", "Shuffle", "ChangeColor", "Unicolor" }) Button("BtnBuy" + power, r, w, "OnClickPower_" + power);
			Button("BtnBuyInk", r, w, "OnClickDiamonds");
			Button("BtnMoney", r, w, "OnClickMoney");
			Button("BtnWatchAd", r, w, "OnClickWatchAd");
			Button("BtnCloseShop", r, w, "HideWindow");
			return w;
		}

		// The catalogue: a tab per kind of furniture, the offers of each (GameData.Catalog) as UICustomItem children of Info<Tab>, and the item card prefab.
		public static UICustomize CatalogWindow(GameObject parent, MenuRoomManager room)
		{
			UICustomize w = Window<UICustomize>("CatalogWindow", parent);
			GameObject r = w.Ramka;
			// tabs and clicks are parallel arrays, with index i pairing a tab with its handler.
			// The names must match w's methods exactly as spelled, "ClickTabel" included.
			string[] tabs = { "Chair", "Lamp", "LampCelling", "Table", "Vase", "Image", "Carpet", "Sculpture", "Closet", "Cabinet" };
			string[] clicks = { "ClickChair", "ClickLamp", "ClickLampCelling", "ClickTabel", "ClickVase", "ClickImage", "ClickCarpet", "ClickSculpture", "ClickCloset", "ClickCabinet" };
			// The Info containers have to exist before the loop below, because each item is placed
			// under one of them by name.
			foreach (string tab in tabs) Obj("Info" + tab, w.gameObject);
			foreach (GameData.CatalogItem c in GameData.Catalog)
			{
				// c.tab must be the exact name of one of the Info children; if FindChild finds
				// none, reading .gameObject throws.
				UICustomItem ci = Obj<UICustomItem>(c.name, w.transform.FindChild(c.tab).gameObject);
				ci.Level = c.level;
				ci.Name = c.name;
				ci.Points = c.points;
				ci.Cost = c.cost;
				ci.Sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Menu/Catalog/" + c.name);
				// This is the index of the first room item with the same type, or -1 when none has
				// it.
				ci.RoomManagerId = Array.FindIndex(room.menuRoomItems, m => m.itemType == c.item);
			}
			// The placeholders are first created as Fake0 through Fake9 and then renamed in the
			// loop to Fake plus the tab name.
			GameObject[] fakes = Objs("Fake", tabs.Length, r);
			UICustomizeBtn[] btns = new UICustomizeBtn[tabs.Length];
			for (int i = 0; i < tabs.Length; i++)
			{
				fakes[i].name = "Fake" + tabs[i];
				btns[i] = Obj<UICustomizeBtn>("Tab" + tabs[i], r);
				UIToggle t = btns[i].gameObject.AddComponent<UIToggle>();
				// Group 4 lets only one catalogue tab be on at a time, and the Image tab starts
				// on.
				t.group = 4;
				t.startsActive = tabs[i] == "Image";
				EventDelegate.Add(t.onChange, new EventDelegate(w, clicks[i]));
			}
			(w.FakeChair, w.FakeLamp, w.FakeLampCelling, w.FakeTable, w.FakeVase, w.FakeImage, w.FakeCarpet, w.FakeSculpture, w.FakeCloset, w.FakeCabinet) =
				(fakes[0], fakes[1], fakes[2], fakes[3], fakes[4], fakes[5], fakes[6], fakes[7], fakes[8], fakes[9]);
			(w.BtnChair, w.BtnLamp, w.BtnLampCelling, w.BtnTable, w.BtnVase, w.BtnImage, w.BtnCarpet, w.BtnSculpture, w.BtnCloset, w.BtnCabinet) =
				(btns[0], btns[1], btns[2], btns[3], btns[4], btns[5], btns[6], btns[7], btns[8], btns[9]);
			w.Scroll = Obj<UIScrollView>("CatalogScroll", r);
			w.Scroll.gameObject.AddComponent<UIPanel>();
			w.ItemAnchor = Obj<UIGrid>("Items", w.Scroll.gameObject).transform;
			w.blackBG = Obj<UIWidget>("CatalogBg", r).gameObject;
			// Tapping the background closes the catalogue, just as the close button does.
			EventDelegate.Add(w.blackBG.AddComponent<OnClickNGUI>().onClick, new EventDelegate(w, "HideWindow"));
			w.btnClose = Button("BtnCloseCatalog", r, w, "HideWindow");
			w.ItemPrefab = Prefab("CatalogItem", go =>
			{
				UIItem item = go.AddComponent<UIItem>();
				item.Image = Obj<UI2DSprite>("Image", go);
				item.TxtName = Label("ItemName", go, "");
				item.TxtPoint = Label("ItemPrestige", go, "");
				item.TxtMoney = Label("ItemPrice", go, "");
				item.Txt = Obj("Txt", go);
				item.Lock = Obj("Lock", go);
				item.Bg = Obj("Bg", go);
				item.BtnBuy = Button("BtnBuy", go, item, "ClickBuy").gameObject;
				item.UIBtnActive = Button("BtnUse", go, item, "ClickActive");
				item.BtnActive = item.UIBtnActive.gameObject;
				item.PresedA = UnityEngine.Resources.Load<UnityEngine.Sprite>("Menu/BtnActiveOn");
				item.PresedNotA = UnityEngine.Resources.Load<UnityEngine.Sprite>("Menu/BtnActiveOff");
				item.Check = Localized("InUse", go, "in_the_room").gameObject;
				item.Select = Localized("Bought", go, "bought").gameObject;
			}).GetComponent<UIItem>();
			return w;
		}

		public static UIRamkaGenre GenreWindow(GameObject parent)
		{
			UIRamkaGenre w = Window<UIRamkaGenre>("GenreWindow", parent);
			GameObject r = w.ramka;
			w.genreLabel = Localized("GenreTitle", r, "choose_genre");
			// t is declared before Toggle returns, so the callback can pass the toggle to
			// OnToggleGenre. The callback only runs on a change, after t has been assigned.
			UIToggle Genre(BookGenre g)
			{
				UIToggle t = null;
				// Group 5 makes the genre toggles exclusive.
				t = Toggle(g.ToString(), r, 5, () => w.OnToggleGenre(t));
				return t;
			}
			w.toggleHorror = Genre(BookGenre.Horror);
			// Mystery is stored in the toggleCrime field, and Romantic in toggleRomance.
			w.toggleCrime = Genre(BookGenre.Mystery);
			w.toggleRomance = Genre(BookGenre.Romantic);
			w.toggleDrama = Genre(BookGenre.Drama);
			w.toggleAdventure = Genre(BookGenre.Adventure);
			w.toggleSF = Genre(BookGenre.ScienceFiction);
			w.btnWrite = Button("BtnWriteBook", r, w, "OnClickWrite");
			w.btnCancel = Button("BtnCancelGenre", r, w, "OnClickCancel");
			w.btnBg = Button("GenreBg", r, w, "OnClickCancel");
			return w;
		}

		// BookConstructSO's book of one kind: a book (cover, title) tapped to open its card, and the ghost shown while it is being written.
		static BookContructInfo Books<T>(string name) where T : BookBase => new BookContructInfo
		{
			// Every book prefab gets a cover and a title, and only BookVolume adds a volume label
			// as well.
			basePrefab = Prefab(name, go =>
			{
				go.AddComponent<UIWidget>();
				go.AddComponent<UIButton>();
				T book = go.AddComponent<T>();
				book.bookCover = Obj<UI2DSprite>("Cover", go).gameObject;
				book.title = Label("Title", go, "");
				if (book is BookVolume v) v.volumeLabel = Label("Volume", go, "");
			}),
			ghost = Prefab("Ghost", go => { go.AddComponent<UIWidget>(); go.AddComponent<Animator>(); }),
			covers = new List<UnityEngine.Sprite> { UnityEngine.Resources.Load<UnityEngine.Sprite>("Books/" + name + "_0"), UnityEngine.Resources.Load<UnityEngine.Sprite>("Books/" + name + "_1"), UnityEngine.Resources.Load<UnityEngine.Sprite>("Books/" + name + "_2") },
		};

		public static BookShelf Bookshelf(GameResources res)
		{
			BookShelf s = Obj<BookShelf>("BookshelfManager");
			s.gameResources = res;
			// The book constructor is filled with one prefab set per book length.
			s.bookCreator = Asset<BookConstructSO>("BookConstruct", b =>
			{
				b.shortStory = Books<BookShortStory>("ShortStoryBook");
				b.smallNovel = Books<BookSmallNovel>("NovellaBook");
				b.novel = Books<BookNovel>("NovelBook");
				b.volume = Books<BookVolume>("VolumeBook");
			});
			s.panelContainer = Obj<UIPanel>("BookshelfPanel", s.gameObject).gameObject;
			// The shelf panel stays hidden until it is shown.
			s.panelContainer.SetActive(false);
			GameObject p = s.panelContainer;
			s.wall = Obj<UITexture>("Wall", p);
			// Tapping the wall hides the shelf.
			EventDelegate.Add(s.wall.gameObject.AddComponent<UIButton>().onClick, new EventDelegate(s, "HideBookShelf"));
			s.scrollView = Obj<UIScrollView>("Shelves", p);
			s.scrollView.gameObject.AddComponent<UIPanel>();
			s.shelfContainer = s.scrollView.gameObject;
			s.grid = Obj<UIGrid>("Grid", s.shelfContainer);
			s.grid.arrangement = UIGrid.Arrangement.Vertical;
			// Shelves are stacked vertically, one every 500 units.
			s.grid.cellHeight = 500f;
			s.bottomElem = Obj("ShelfBottom", s.shelfContainer);
			s.shelfElemPrefab = Prefab("Shelf", go => go.AddComponent<ShelfElem>());
			s.continueGo = Button("BtnContinueWriting", p, s, "OnContinue").gameObject;
			s.btnClose = Button("BtnCloseShelf", p, s, "HideBookShelf");
			s.blockClick = Obj("ShelfBlockClick", p);
			s.tapToContinue = Localized("TapToContinue", p, "tap_to_continue").gameObject;
			s.tapToContinue.AddComponent<TweenAlpha>().enabled = false;
			s.ramki = Obj("ShelfWindows", p);
			// The review window is built first because BookWindow takes it as an argument.
			s.uiRamkaReview = ReviewWindow(s.ramki);
			s.uiRamkaGhost = GhostWindow(s.ramki);
			s.uiRamkaBookPreview = BookWindow(s.ramki, s.uiRamkaReview);
			s.uiCheck = ChequeWindow(s.ramki, res);
			return s;
		}

		static UIRamkaGhost GhostWindow(GameObject parent)
		{
			UIRamkaGhost w = Window<UIRamkaGhost>("BookInProgressWindow", parent);
			GameObject r = w.ramka;
			w.bgBlack = Button("GhostBg", r, w, "HideWindow").gameObject;
			w.uiStars = Stars("GhostStars", r);
			w.scoreLabel = Label("GhostScore", r, "");
			w.curBookLabel = Label("GhostProgress", r, "");
			w.nextBookLabel = Label("GhostNext", r, "");
			w.blockWriteLabel = Label("GhostBlocked", r, "");
			w.progressBar = Obj<UIProgressBar>("GhostProgressBar", r);
			w.btnPublish = Button("BtnPublish", r, w, "OnPublishWork");
			w.btnContinue = Button("BtnContinueBook", r, w, "OnContinue");
			w.btnClose = Button("BtnCloseGhost", r, w, "HideWindow");
			return w;
		}

		static UIRamkaBookPreview BookWindow(GameObject parent, UIRamkaReview review)
		{
			UIRamkaBookPreview w = Window<UIRamkaBookPreview>("BookCardWindow", parent);
			GameObject r = w.ramka;
			w.uiRamkaReview = review;
			w.titleLabel = Label("BookTitle", r, "");
			w.genreLabel = Label("BookGenre", r, "");
			w.uiStars = Stars("BookStars", r);
			w.scoreLabel = Label("BookScore", r, "");
			Button("BtnReview", r, w, "OpenReview");
			Button("BtnCloseCard", r, w, "HideWindow");
			return w;
		}

		static UIRamkaReview ReviewWindow(GameObject parent)
		{
			UIRamkaReview w = Window<UIRamkaReview>("ReviewWindow", parent);
			GameObject r = w.ramka;
			w.bgTween = Obj<UIWidget>("ReviewBg", r).gameObject.AddComponent<TweenAlpha>();
			// The background fades from 0 to 0.7 alpha.
			w.bgTween.from = 0f;
			w.bgTween.to = 0.7f;
			w.anim = Obj<Animator>("ReviewAnim", r);
			// While the animator is disabled, its AnimatorClip keeps resetting its timer.
			w.anim.enabled = false;
			// Because state is null, once the animator is enabled the window gets
			// OnAnimFinishEvent after one second in any state, and again each second after that
			// while it stays enabled.
			ClipEnd(w.anim, null, null, w, "OnAnimFinishEvent");
			w.naglowekLabel = Label("ReviewHeadline", r, "");
			w.textLabel = Label("ReviewText", r, "");
			Button("BtnCloseReview", r, w, "HideWindow");
			return w;
		}

		static UICheck ChequeWindow(GameObject parent, GameResources res)
		{
			UICheck w = Window<UICheck>("ChequeWindow", parent);
			GameObject r = w.ramka;
			w.gameResources = res;
			Button("BtnCheque", r, w, "HideWindow");
			w.playerNameLabel = Label("PayTo", r, "");
			w.moneyLabel = Label("Amount", r, "");
			w.particles = Obj<ParticleSystem>("Particles", r);
			w.particlesMoney = Obj<ParticleSystem>("ParticlesMoney", r);
			w.table = Obj<UITable>("Awards", r);
			// Creates one award entry and labels it by type; for example, Diamond gives
			// "AwardDiamond" with "AwardDiamondValue".
			UIBookAward Award<T>(BookAwardType type) where T : UIBookAward
			{
				T a = Obj<T>("Award" + type, w.table.gameObject);
				a.type = type;
				UILabel value = Label("Award" + type + "Value", a.gameObject, "");
				// The value label goes into the field of whichever award subtype was built.
				if (a is UIBookAwardDiamond d) d.valueLabel = value;
				else if (a is UIBookAwardIP ip) ip.valueLabel = value;
				else if (a is UIBookAwardPP pp) pp.valueLabel = value;
				else if (a is UIBookAwardPower pw) pw.valueLabel = value;
				return a;
			}
			// There are eight awards, and the five power rewards all share UIBookAwardPower.
			w.uiBookAwards = new[]
			{
				Award<UIBookAwardDiamond>(BookAwardType.Diamond), Award<UIBookAwardIP>(BookAwardType.IP), Award<UIBookAwardPP>(BookAwardType.PP_Percentage),
				Award<UIBookAwardPower>(BookAwardType.Pow_Swap), Award<UIBookAwardPower>(BookAwardType.Pow_RemoveOne), Award<UIBookAwardPower>(BookAwardType.Pow_Shuffle),
				Award<UIBookAwardPower>(BookAwardType.Pow_ChangeColor), Award<UIBookAwardPower>(BookAwardType.Pow_Unicolor),
			};
			return w;
		}

		// The quest board: three slots for QuestManager's quests, and the quest info and reward windows.
		public static TablicaEvents QuestBoard()
		{
			TablicaEvents b = Obj<TablicaEvents>("QuestBoard");
			b.panelContainer = Obj<UIPanel>("BoardPanel", b.gameObject).gameObject;
			b.panelContainer.SetActive(false);
			GameObject p = b.panelContainer;
			// Three quest slots, each with child names that end in its index so they stay
			// distinct.
			for (int i = 0; i < 3; i++)
			{
				UITablicaItem slot = Obj<UITablicaItem>("Slot_" + i, p);
				GameObject s = slot.gameObject;
				slot.layout = s.AddComponent<UI2DSprite>();
				slot.btnInfo = Button("BtnQuestInfo_" + i, s, slot, "OnShowInfo");
				slot.btnClaim = Button("BtnQuestClaim_" + i, s, slot, "OnClaimReward");
				slot.stars = Stars("QuestStars_" + i, s);
				slot.wykrzyknik = Label("QuestDone_" + i, s, "!").gameObject;
				slot.glow = Obj("Glow_" + i, s);
				slot.activeGo = Obj("Active_" + i, s);
				// label1 sits under glow and label2 under activeGo, so each one shows and hides
				// with its parent.
				slot.label1 = Localized("QuestNew_" + i, slot.glow, "new_quest");
				slot.label2 = Localized("QuestActive_" + i, slot.activeGo, "in_progress");
				b.tablicaItems.Add(slot);
			}
			Button("BtnCloseBoard", p, b, "HideTablica");
			UIRamkaEventInfo info = Window<UIRamkaEventInfo>("QuestInfoWindow", p);
			info.labelTasks = Label("QuestTasks", info.ramka, "");
			info.labelAwards = Label("QuestRewards", info.ramka, "");
			info.btnAccept = Button("BtnAcceptQuest", info.ramka, info, "OnClickAccept");
			Button("BtnCloseQuestInfo", info.ramka, info, "HideWindow");
			b.ramkaEventInfo = info;
			UIRamkaEventFinish finish = Window<UIRamkaEventFinish>("QuestRewardWindow", p);
			finish.labelAwards = Label("QuestRewardList", finish.ramka, "");
			Button("BtnClaimReward", finish.ramka, finish, "OnClickClaim");
			Button("BtnCloseQuestReward", finish.ramka, finish, "HideWindow");
			b.ramkaEventFinish = finish;
			return b;
		}

		// The trophy shelf: medals (ghost ones for achievements not yet completed) and the achievement window.
		public static UIAchievements Trophies(GameResources res)
		{
			UIAchievements a = Obj<UIAchievements>("TrophyShelf");
			a.gameResources = res;
			a.panelContainer = Obj<UIPanel>("TrophyPanel", a.gameObject).gameObject;
			a.panelContainer.SetActive(false);
			GameObject p = a.panelContainer;
			a.wall = Obj<UITexture>("TrophyWall", p);
			a.scrollView = Obj<UIScrollView>("TrophyScroll", p);
			a.scrollView.gameObject.AddComponent<UIPanel>();
			a.grid = Obj<UIGrid>("TrophyGrid", a.scrollView.gameObject);
			a.bottomElem = Obj("TrophyBottom", a.scrollView.gameObject);
			a.moneyPS = Obj<ParticleSystem>("MoneyParticles", p);
			a.starsBlowPS = Obj<ParticleSystem>("StarParticles", p);
			// The trophy board prefab has no components.
			a.shelfElemPrefab = Prefab("TrophyBoard", go => { });
			a.wykrzyknikAchivPrefab = Prefab("ClaimMark", go => Label("ClaimSign", go, "!"));
			// The presets are added in the order regular medal, then ghost medal, so index 1 holds
			// the ghost.
			foreach (bool ghost in new[] { false, true })
				a.achivPresets.Add(Prefab(ghost ? "MedalGhost" : "Medal", go =>
				{
					UIAchivItem item = go.AddComponent<UIAchivItem>();
					item.medal = AchivMedal.None;
					item.isGhost = ghost;
					EventDelegate.Add(go.AddComponent<UIButton>().onClick, new EventDelegate(item, "OnClickAchiv"));
				}).GetComponent<UIAchivItem>());
			Button("BtnCloseTrophies", p, a, "HideWindow");
			UIRamkaAchivInfo info = Window<UIRamkaAchivInfo>("AchievementWindow", p);
			info.labelInfo = Label("AchievementInfo", info.ramka, "");
			info.labelProgress = Label("AchievementProgress", info.ramka, "");
			info.labelMoney = Label("AchievementReward", info.ramka, "");
			info.btnClaim = Button("BtnClaimAchievement", info.ramka, info, "OnClickClaim");
			Button("BtnCloseAchievement", info.ramka, info, "HideWindow");
			a.ramkaAchivInfo = info;
			return a;
		}

		// The location map panel: a marker per MapManager level (inactive, active, complete, locked) and a cover per location.
		public static UIMap LocationMap()
		{
			UIMap m = Obj<UIMap>("LocationMap");
			m.panelContainer = Obj<UIPanel>("MapPanel", m.gameObject).gameObject;
			m.panelContainer.SetActive(false);
			m.scrollView = Obj<UIScrollView>("MapScroll", m.panelContainer);
			m.scrollView.gameObject.AddComponent<UIPanel>();
			GameObject s = m.scrollView.gameObject;
			// This reads the MapManager that the boot scene put on GameManager, so that scene must
			// already have run.
			MapManager mapManager = GameManager.Instance.mapManager;
			for (int i = 0; i < mapManager.mapElemInfos.Count; i++)
			{
				UIMapElem e = Obj<UIMapElem>("MapElem_" + i, s);
				e.id = i;
				e.inactiveGo = Button("LevelWaiting_" + i, e.gameObject, e, "OnClickInactive").gameObject;
				e.inactiveGo.AddComponent<Collider2D>();
				e.activeGo = Button("LevelOpen_" + i, e.gameObject, e, "OnClickActive").gameObject;
				e.completeGo = Button("LevelDone_" + i, e.gameObject, e, "OnClickComplete").gameObject;
				e.lockedGo = Button("LevelLocked_" + i, e.gameObject, e, "OnClickLock").gameObject;
				// Links neighbours both ways. At i = 2, element 2's prev is element 1, and element
				// 1's next becomes element 2. The first element has no prev, and the last has no
				// next.
				if (i > 0) (e.prevMapElem = m.mapElements[i - 1]).nextMapElem = e;
				m.mapElements.Add(e);
			}
			// One location is built per entry of locationsUnlocked.
			for (int i = 0; i < mapManager.locationsUnlocked.Length; i++)
			{
				UILocationElem l = Obj<UILocationElem>("Location_" + i, s);
				l.id = i;
				l.SP_Cover = Label("LocationCover_" + i, l.gameObject, "Location " + (i + 1) + " (locked)").gameObject;
				TweenAlpha fade = l.SP_Cover.AddComponent<TweenAlpha>();
				// The cover's tween is set to fade to 0 but starts disabled.
				fade.to = 0f;
				fade.enabled = false;
				l.SP_Img = Label("LocationImage_" + i, l.gameObject, "Location " + (i + 1)).gameObject;
				m.locationElems.Add(l);
			}
			Button("BtnCloseMap", m.panelContainer, m, "HideMap");
			return m;
		}

		// The older mode pickers: the "Story" and "Play" buttons of MenuRoomHUD.LoadLevel, the begin-mode and show-progress windows.
		public static void OldModePickers(MenuRoomHUD hud)
		{
			GameObject p = Obj<UIPanel>("OldModes").gameObject;
			// Both the Story and Play buttons call the same LoadLevel method.
			Button("Story", p, hud, "LoadLevel");
			Button("Play", p, hud, "LoadLevel");
			UIRamkaBeginMode mode = Window<UIRamkaBeginMode>("BeginModeWindow", p);
			mode.labelStory = Localized("StoryMode", mode.ramka, "story_mode");
			mode.labelEndless = Localized("EndlessMode", mode.ramka, "endless_mode");
			Button("BtnAcceptMode", mode.ramka, mode, "OnClickAccept");
			Button("BtnCloseMode", mode.ramka, mode, "HideWindow");
			hud.uiRamkaBeginMode = mode;
			// The begin-mode window opens with true for BtnBeginStory and with false for
			// BtnBeginEndless.
			EventDelegate.Add(Obj<UIButton>("BtnBeginStory", p).onClick, new EventDelegate(() => mode.OpenWindow(true)));
			EventDelegate.Add(Obj<UIButton>("BtnBeginEndless", p).onClick, new EventDelegate(() => mode.OpenWindow(false)));
			UIRamkaShowProgress progress = Window<UIRamkaShowProgress>("ProgressWindow", p);
			progress.menuRoomHUD = hud;
			progress.labelScoreValue = Label("ProgressScore", progress.ramka, "");
			progress.labelPPValue = Label("ProgressPrestige", progress.ramka, "");
			progress.labelMoneyValue = Label("ProgressMoney", progress.ramka, "");
			Button("BtnAcceptProgress", progress.ramka, progress, "OnClickAccept");
			EventDelegate.Add(Obj<UIButton>("BtnShowProgress", p).onClick, new EventDelegate(() => progress.OpenWindow(false)));
			FireFinish("FireFinish", p, 2);
		}
	}
}

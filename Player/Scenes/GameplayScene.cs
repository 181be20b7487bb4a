// The match-3 scene Gameplay: the board (camera, GameLogic, GemsManager with the gem prefabs, input, effects) and its HUD:
// score and stars, the task frame, the goals, result, dialog, pause, stats and colour windows, the powerups and the in-level tutorials.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
	// The owl's animator controller: when the state `from` has played to its end, `to` follows (the scripts wait on `to`).
	sealed class AnimatorTransition : MonoBehaviour
	{
		/// <summary>
		/// The animator whose base layer (index 0) is watched; the colourful gem points it at the
		/// gem's fall-down animator.
		/// </summary>
		public Animator animator;
		/// <summary>
		/// State names are compared by their short-name hash, so they are plain state names without
		/// a layer prefix; `to` is played on the same animator.
		/// </summary>
		public string from, to;

		/// <summary>
		/// Checks once per frame, after the Update calls; a disabled component or inactive object
		/// gets no LateUpdate, so then `from` never hands over to `to`.
		/// </summary>
		void LateUpdate()
		{
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
			// The integer part of normalizedTime counts finished plays, so 1 means `from` has
			// played through once. After Play(to) the current state no longer hashes to `from`, so
			// the switch fires once for each pass through `from`, not every frame.
			if (state.shortNameHash == Animator.StringToHash(from) && state.normalizedTime >= 1f) animator.Play(to);
		}
	}

	static partial class Scenes
	{
		/// <summary>
		/// Builders finds this method through the attribute; since it takes no parameter, Build
		/// invokes it with no arguments.
		/// </summary>
		[Scene("Gameplay")]
		static void Gameplay() => GameplayScene.Build();

		// The scene's parts, apart from the other scenes' helpers.
		static class GameplayScene
		{
			/// <summary>
			/// Makes the scene's root objects in a fixed order: the Fader, both cameras and two
			/// Resources entries first, then GemsManager, then one GameLogic. Hud, Board, the input
			/// controller and the board checker all point at that GameLogic, and the tutorials come
			/// last. The two Register calls place prefabs under Resources paths so that lookups of
			/// those paths during the scene find them.
			/// </summary>
			public static void Build()
			{
				Fader();
				Camera cam = Obj<Camera>("Main Camera");
				// The MainCamera tag is what Camera.main searches for, so scripts that reach the
				// camera that way get this one.
				cam.gameObject.tag = "MainCamera";
				// The camera sits ten units back on z, facing +z, so objects at z 0 are in front
				// of it.
				cam.transform.position = new Vector3(0f, 0f, -10f);
				AdjustCameraSize adjust = cam.gameObject.AddComponent<AdjustCameraSize>();
				// These limits are passed to AdjustCameraSize; Board hands the same component to
				// GameLogic as adjustCameraSize.
				adjust.MAX_WIDTH = 3600f;
				adjust.MAX_HEIGHT = 2000f;
				Camera uiCam = Obj<Camera>("UICamera");
				uiCam.orthographicSize = 1f;
				// 1 << 5 is 32, a mask holding only layer 5, Unity's built-in UI layer, so this
				// camera draws nothing else.
				uiCam.cullingMask = 1 << 5;
				// NGUI's UICamera on this camera is what raises touch and click events on the
				// widgets it draws.
				uiCam.gameObject.AddComponent<UICamera>();
				Resources.Register("HiddenImages/HiddenImage_1x1", HiddenImagePrefab());
				// BtnGlow is a prefab holding only a UIWidget.
				Resources.Register("Tutorial/BtnGlow", Prefab("BtnGlow", go => go.AddComponent<UIWidget>()));

				// GemsManager is made before GameLogic exists and gets no link to it here.
				GemsManager();
				GameLogic game = Obj<GameLogic>("GameLogic");
				// Hud runs before Board; both only fill fields of game, and Hud also builds the
				// powerups under the HUD root.
				Hud(game);
				Board(game, adjust);
				// The input controller and the board checker reach the board only through the
				// GameLogic given here.
				Obj<InputController>("InputController").Game = game;
				Obj<BoardChecker>("BoardChecker").GameLogic = game;
				Tutorials();
			}

			// GemsManager: an anchor per pool and the prefabs it clones.
			static void GemsManager()
			{
				// Nineteen empty children, one per pool name, are made before any prefab field is
				// set; the gem prefabs below are not parented to this object.
				GemsManager gems = Obj<GemsManager>("GemsManager");
				foreach (string anchor in new[] { "Red", "Blue", "Yellow", "Green", "White", "Blow", "Colorful", "Mud", "Babelki", "Clock", "Lupa", "Dark", "Ash", "Stone", "Unicolor", "Bomb", "LightBulb", "Key", "Puzzle" })
					Obj(anchor, gems.gameObject);
				// Each plain colour gem is GemPrefab with no fill: a collider, a Gem of the given
				// type, and the shared renderer parts.
				gems.GemRed = GemPrefab("GemRed", Gem.TYPE.T_RED);
				gems.GemBlue = GemPrefab("GemBlue", Gem.TYPE.T_BLUE);
				gems.GemYellow = GemPrefab("GemYellow", Gem.TYPE.T_YELLOW);
				gems.GemGreen = GemPrefab("GemGreen", Gem.TYPE.T_GREEN);
				gems.GemWhite = GemPrefab("GemWhite", Gem.TYPE.Y_WHITE);
				// The colourful gem adds its own animator child and an AnimatorTransition on its
				// root that watches AnimFallDownEffect. GemPrefab sets that field before it calls
				// fill, so the field is already there to read.
				gems.GemColorful = GemPrefab("GemColorful", Gem.TYPE.T_COLORFUL, (go, r) =>
				{
					r.colorfulAnim = Obj<Animator>("ColorfulAnim", go);
					AnimatorTransition owl = go.AddComponent<AnimatorTransition>();
					owl.animator = r.AnimFallDownEffect;
					owl.from = "Anim_Colorful_PreDestroy";
					owl.to = "Anim_Colorful_Destroy";
				});
				// Mud and Stone each get three sprite children (Mud_0 to Mud_2, Stone_0 to
				// Stone_2) and a burst particle system. The new GemRenderer.Mud and Stone objects
				// replace any empty ones Serialized made.
				gems.Mud = GemPrefab("Mud", Gem.TYPE.T_MUD, (go, r) => r.mud = new GemRenderer.Mud { Muds = Children("Mud_", go, 3), mudBlow = Obj<ParticleSystem>("MudBlow", go) });
				gems.Stone = GemPrefab("Stone", Gem.TYPE.T_STONE, (go, r) => r.stone = new GemRenderer.Stone { stones = Children("Stone_", go, 3), stoneBlow = Obj<ParticleSystem>("StoneBlow", go) });
				// Ash and Dark pass collider false, so they get no Collider; Ash's text mesh is
				// named Level, as Bomb's is.
				gems.Ash = GemPrefab("Ash", Gem.TYPE.T_ASH, (go, r) => r.ash = new GemRenderer.Ash { SP_Ash = Obj("SP_Ash", go), textMesh = Obj<TextMesh>("Level", go), blow = Obj<ParticleSystem>("AshBlow", go) }, false);
				gems.Bomb = GemPrefab("Bomb", Gem.TYPE.T_BOMB, (go, r) => r.bomb = new GemRenderer.Bomb { textMesh = Obj<TextMesh>("Level", go), blow = Obj<ParticleSystem>("BombBlow", go) });
				gems.Dark = GemPrefab("Dark", Gem.TYPE.T_DARK, (go, r) =>
				{
					// The dark cover fades its sprite from alpha 1 to 0 in 0.3 s; the tween is
					// left disabled, so it does not start on its own.
					r.dark = new GemRenderer.DarkGem { SP_dark = Obj<SpriteRenderer>("SP_dark", go) };
					r.dark.tweenAlpha = r.dark.SP_dark.gameObject.AddComponent<TweenAlpha>();
					r.dark.tweenAlpha.from = 1f;
					r.dark.tweenAlpha.to = 0f;
					r.dark.tweenAlpha.duration = 0.3f;
					r.dark.tweenAlpha.enabled = false;
				}, false);
				// Two light sprites, Light_0 and Light_1, in that order in the array.
				gems.LightBulbGem = GemPrefab("LightBulb", Gem.TYPE.T_LIGHTBULB, (go, r) => r.lightBulb = new GemRenderer.LightBulb { lights = new[] { Obj<SpriteRenderer>("Light_0", go).gameObject, Obj<SpriteRenderer>("Light_1", go).gameObject }, blow = Obj<ParticleSystem>("BulbBlow", go) });
				gems.PuzzleGem = GemPrefab("Puzzle", Gem.TYPE.T_PUZZLE, (go, r) =>
				{
					// Two sides, Side_0 and Side_1, are both set active, and each gets a disabled
					// TweenAlpha of its own.
					r.puzzle = new GemRenderer.Puzzle { puzzles = Children("Side_", go, 2), blow = Obj<ParticleSystem>("PuzzleBlow", go) };
					foreach (GameObject side in r.puzzle.puzzles)
					{
						side.SetActive(true);
						side.AddComponent<TweenAlpha>().enabled = false;
					}
				});
				// Clock, Lupa, Unicolor and Key need nothing beyond the shared parts.
				gems.Clock = GemPrefab("Clock", Gem.TYPE.T_CLOCK);
				gems.Lupa = GemPrefab("Lupa", Gem.TYPE.T_LUPA);
				gems.Unicolor = GemPrefab("Unicolor", Gem.TYPE.T_UNICOLOR);
				gems.KeyGem = GemPrefab("Key", Gem.TYPE.T_KEY);
				// GemBlow and GemClockBlow are built the same way: a GemBlow with a ParticleSystem
				// on the same object.
				gems.GemBlow = Prefab("GemBlow", go => go.AddComponent<GemBlow>().ps = go.AddComponent<ParticleSystem>());
				gems.GemClockBlow = Prefab("GemClockBlow", go => go.AddComponent<GemBlow>().ps = go.AddComponent<ParticleSystem>());
				// The bubbles effect wires OnArrivedFinish to the end of its move tween; the lupa
				// effect is a single sprite child.
				gems.Babelkieffect = Prefab("BabelkiEffect", go => Babelki(go, "OnArrivedFinish"));
				gems.lupaEffect = Prefab("LupaEffect", go => Obj<SpriteRenderer>("Sprite", go));
			}

			// A gem: a collider on the gems' layer (not for the dark and ash overlays), its renderer with the sprites, power arrows and animators the scripts switch.
			static GameObject GemPrefab(string name, Gem.TYPE type, Action<GameObject, GemRenderer> fill = null, bool collider = true) => Prefab(name, go =>
			{
				// The layer is set on the root only; the children made below keep the default
				// layer 0.
				go.layer = GAMELayers.L_GEMS;
				// A collision box 2 units wide and high and 1 deep.
				if (collider) go.AddComponent<Collider>().size = new Vector3(2f, 2f, 1f);
				Gem gem = go.AddComponent<Gem>();
				gem.TypeSolid = type;
				// Serialized runs before any renderer field is set, so nested serialisable objects
				// and lists start empty rather than null; the fills then overwrite the ones they
				// need.
				GemRenderer r = Serialized(go.AddComponent<GemRenderer>());
				// The four sprites sit under GemAnchor, the Gem's gemAnchor, so that transform
				// carries them together, while the animators and power objects stay on the root.
				gem.gemAnchor = Obj("GemAnchor", go).transform;
				r.SprBasic = Obj<SpriteRenderer>("SprBasic", gem.gemAnchor.gameObject);
				r.SprFrame = Obj<SpriteRenderer>("SprFrame", gem.gemAnchor.gameObject);
				r.SprFrame.gameObject.AddComponent<MaskControl>();
				r.SprSaturate = Obj<SpriteRenderer>("SprSaturate", gem.gemAnchor.gameObject);
				r.SprBackLight = Obj<SpriteRenderer>("SprBackLight", gem.gemAnchor.gameObject);
				r.AnimFallDownEffect = Obj<Animator>("FallDownEffect", go);
				r.AnimReflaction = Obj<Animator>("Reflaction", go);
				r.PowerLeft = Obj("PowerLeft", go);
				r.PowerRight = Obj("PowerRight", go);
				r.PowerUp = Obj("PowerUp", go);
				r.PowerDown = Obj("PowerDown", go);
				// The fill runs last, after every shared field above is set, so it can read them,
				// as the colourful gem's fill does.
				fill?.Invoke(go, r);
			});

			/// <summary>
			/// Names run from prefix+0 to prefix+(count-1), each child holds a SpriteRenderer, and
			/// the array keeps that order; for example, "Mud_" with 3 gives Mud_0, Mud_1 and Mud_2.
			/// </summary>
			static GameObject[] Children(string prefix, GameObject parent, int count)
			{
				GameObject[] children = new GameObject[count];
				for (int i = 0; i < count; i++) children[i] = Obj<SpriteRenderer>(prefix + i, parent).gameObject;
				return children;
			}

			// A flying effect (score bubbles, end-of-level fire): a trail it tints and a tween that moves it; onArrive is wired to the tween's end.
			internal static BabelkiEffect Babelki(GameObject go, string onArrive)
			{
				BabelkiEffect effect = go.AddComponent<BabelkiEffect>();
				effect.colRed = Color.red;
				effect.colGreen = Color.green;
				effect.colBlue = Color.blue;
				effect.colYellow = Color.yellow;
				effect.colWhite = Color.white;
				// Trail gets a SpriteRenderer beside its particle system; Ps is a second, separate
				// system.
				effect.psTrail = Obj<ParticleSystem>("Trail", go);
				effect.psTrail.gameObject.AddComponent<SpriteRenderer>();
				effect.ps = Obj<ParticleSystem>("Ps", go);
				// The move tween lives on the effect's root and starts disabled, so nothing moves
				// until code sets it up and enables it.
				TweenPosition tp = go.AddComponent<TweenPosition>();
				tp.enabled = false;
				// With onArrive null, as FireFinish passes for its trail prefab, nothing is wired
				// and the tween's end calls nothing; otherwise the method is bound by name on the
				// BabelkiEffect.
				if (onArrive != null) EventDelegate.Add(tp.onFinished, new EventDelegate(effect, onArrive));
				return effect;
			}

			/// <summary>
			/// Build registers this prefab under HiddenImages/HiddenImage_1x1: a one-cell image
			/// (cellWidth and cellHeight 1) with image and glow sprites.
			/// </summary>
			static GameObject HiddenImagePrefab() => Prefab("HiddenImage_1x1", go =>
			{
				HiddenImage image = go.AddComponent<HiddenImage>();
				image.cellWidth = image.cellHeight = 1;
				image.image = Obj<SpriteRenderer>("Image", go);
				image.SP_Glow = Obj<SpriteRenderer>("Glow", go);
				// All three tweens are on the root and disabled, so the image neither scales,
				// moves nor fades until they are started.
				image.tweenScale = go.AddComponent<TweenScale>();
				image.tweenScale.enabled = false;
				image.tweenPos = go.AddComponent<TweenPosition>();
				image.tweenPos.enabled = false;
				image.tweenAlpha = go.AddComponent<TweenAlpha>();
				image.tweenAlpha.enabled = false;
			});

			// GameLogic's board: the camera fit, the tile and frame prefabs, the ornaments, the selection line, the effects and the end-of-level fire.
			static void Board(GameLogic game, AdjustCameraSize adjust)
			{
				// SaturateLogic goes on the GameLogic object itself, not on a child.
				game.gameObject.AddComponent<SaturateLogic>();
				game.adjustCameraSize = adjust;
				// The two UIPositionBetween objects and the screen effects are made at the scene
				// root, not under the board or the HUD.
				game.uiLeftPos = Obj<UIPositionBetween>("UILeftPos");
				game.uiRightPos = Obj<UIPositionBetween>("UIRightPos");
				game.blowScreenEffect = Obj<BlowScreenEffect>("BlowScreenEffect");
				game.blowScreenColorChange = Obj<BlowScreenColorChange>("BlowScreenColorChange");
				game.powerGemBlowEffect = Obj<SpriteRenderer>("PowerGemBlowEffect", null).gameObject;
				// BoardAnchor is a plain root object; only the ornaments are placed under it here.
				game.BoardAnchor = Obj("Board").transform;
				// These tile prefabs each hold a single SpriteRenderer and are given to GameLogic;
				// they are not in the scene themselves.
				game.GemHoleBg = Tile("GemHoleBg");
				game.GemCross = Tile("GemCross");
				game.GemCrossHalf = Tile("GemCrossHalf");
				game.GemCrossHalfHalf = Tile("GemCrossHalfHalf");
				game.BoardTile = Tile("BoardTile");
				game.RamkaSmall = Tile("RamkaSmall");
				game.RamkaCorner_1 = Tile("RamkaCorner_1");
				game.RamkaCorner_2 = Tile("RamkaCorner_2");
				game.LacznikCross = Tile("LacznikCross");
				// The four corner ornaments, by contrast, are scene objects under BoardAnchor and
				// start inactive.
				game.Ornament_TL = Ornament("Ornament_TL", game.BoardAnchor);
				game.Ornament_TR = Ornament("Ornament_TR", game.BoardAnchor);
				game.Ornament_BL = Ornament("Ornament_BL", game.BoardAnchor);
				game.Ornament_BR = Ornament("Ornament_BR", game.BoardAnchor);

				SelectLine line = Obj<SelectLine>("SelectLine");
				line.ColRed = Color.red;
				line.ColBlue = Color.blue;
				line.ColGreen = Color.green;
				line.ColYellow = Color.yellow;
				line.ColWhite = Color.white;
				// The line is its own ChainAnchor; the chain template is a child of it made with
				// Obj rather than Prefab, so it sits active in the scene.
				line.ChainAnchor = line.transform;
				Chain chain = Obj<Chain>("Chain", line.gameObject);
				chain.Spr = chain.gameObject.AddComponent<SpriteRenderer>();
				line.ChainPrefab = chain.gameObject;
				game.SelectLine = line;

				ArrowsIndicator arrows = Obj<ArrowsIndicator>("ArrowsIndicator");
				arrows.upArrow = Obj("UpArrow", arrows.gameObject);
				arrows.rightArrow = Obj("RightArrow", arrows.gameObject);
				arrows.downArrow = Obj("DownArrow", arrows.gameObject);
				arrows.leftArrow = Obj("LeftArrow", arrows.gameObject);
				// The animator array follows the order up, right, down, left, one per arrow
				// object.
				arrows.arrowsAnims = new[] { arrows.upArrow.AddComponent<Animator>(), arrows.rightArrow.AddComponent<Animator>(), arrows.downArrow.AddComponent<Animator>(), arrows.leftArrow.AddComponent<Animator>() };
				arrows.owl = Obj("Owl", arrows.gameObject);
				arrows.owlAnim = arrows.owl.AddComponent<Animator>();
				game.arrowIndicator = arrows;

				Lightning lightning = Obj<Lightning>("Lightning");
				// Four flashes, Lightning_0 to Lightning_3, each with DisableAfterTime and each
				// made inactive.
				lightning.lightnings = new DisableAfterTime[4];
				for (int i = 0; i < lightning.lightnings.Length; i++)
				{
					lightning.lightnings[i] = Obj<SpriteRenderer>("Lightning_" + i, lightning.gameObject).gameObject.AddComponent<DisableAfterTime>();
					lightning.lightnings[i].gameObject.SetActive(false);
				}

				// Uses the shared helper with no parent and the default count of zero, so the
				// scene holds no trails of its own.
				FireFinish("FireFinishLogic");
			}

			/// <summary>
			/// A prefab with only a SpriteRenderer.
			/// </summary>
			static GameObject Tile(string name) => Prefab(name, go => go.AddComponent<SpriteRenderer>());

			// A corner ornament of the board frame: its long and short arms.
			static GameObject Ornament(string name, Transform parent)
			{
				OrnamentBoard ornament = Obj<OrnamentBoard>(name, parent.gameObject);
				ornament.bigH = Obj<SpriteRenderer>("BigH", ornament.gameObject).gameObject;
				ornament.bigV = Obj<SpriteRenderer>("BigV", ornament.gameObject).gameObject;
				ornament.smallH = Obj<SpriteRenderer>("SmallH", ornament.gameObject).gameObject;
				ornament.smallV = Obj<SpriteRenderer>("SmallV", ornament.gameObject).gameObject;
				// The ornament is deactivated as soon as it is made and returned as the GameObject
				// that GameLogic's ornament fields take.
				ornament.gameObject.SetActive(false);
				return ornament.gameObject;
			}

			// As Unity's deserialisation does: each serialised field of a [Serializable] class type (and each list or array) left null gets an empty one.
			static T Serialized<T>(T target) where T : class
			{
				// Walks the instance fields, public or not, of the runtime type; private fields
				// declared in base classes are not returned by GetFields, so they are left as they
				// are.
				foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					Type t = f.FieldType;
					// && binds tighter than ||, so a field is skipped when it is private without
					// [SerializeField], marked [NonSerialized], or already holds a value;
					// value-type fields box to non-null and are therefore always skipped.
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsNotSerialized || f.GetValue(target) != null) continue;
					// Only one-dimensional arrays become empty ones, and List<T> gets a new empty
					// list. A class gets an instance only when it is serialisable, concrete, not a
					// delegate, Unity object or string, and has a public parameterless
					// constructor; that instance is then filled the same way in turn.
					if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
					else if (t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(UnityEngine.Object).IsAssignableFrom(t)
						&& t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(target, Serialized(Activator.CreateInstance(t)));
				}
				// Returns the same object, so a call can wrap an AddComponent inline.
				return target;
			}

			/// <summary>
			/// Every tween built this way sits on its own child, runs 0.3 s and is disabled until
			/// started.
			/// </summary>
			static T Tween<T>(string name, GameObject parent) where T : UITweener
			{
				T tween = Obj<T>(name, parent);
				tween.duration = 0.3f;
				tween.enabled = false;
				return tween;
			}

			// A window: the script on a panel, its fading background and its frame, hidden until the script opens it.
			static T Window<T>(string name, GameObject parent, out GameObject ramka, out TweenAlpha bg) where T : Component
			{
				// Serialized runs first, so the nested field holders and lists the callers write
				// into (movesField.go, specials.Add and the like) are not null when they are
				// classes.
				T window = Serialized(Obj<T>(name, parent));
				// Unlike Scenes.Window, the panel keeps its starting alpha; the fade is done by
				// the BG child's tween, from 0 to 1.
				window.gameObject.AddComponent<UIPanel>();
				bg = Tween<TweenAlpha>("BG", window.gameObject);
				bg.from = 0f;
				bg.to = 1f;
				// The frame is an inactive plain child; callers put the window's contents under it
				// and store it in the script's ramka field.
				ramka = Obj("Ramka", window.gameObject);
				ramka.SetActive(false);
				return window;
			}

			// A button with its caption, given by its key (the scripts dim a button's label when they disable it).
			static GameObject Btn(string name, GameObject parent, MonoBehaviour target, string method, string key)
			{
				// The caption is a child named after the button plus Label and set by key through
				// UILocalize; an empty key is passed where the caller adds its own captions, as
				// BtnPlay does.
				UIButton button = Button(name, parent, target, method);
				button.gameObject.AddComponent<UIWidget>();
				Localized(name + "Label", button.gameObject, key);
				// Returns the object, not the UIButton; callers that need the button call
				// GetComponent<UIButton>.
				return button.gameObject;
			}

			static GameObject Field(string name, GameObject parent, string text, out UILabel value)
			{
				// An empty holder with one child label named name+"Value"; the holder is returned
				// and the label is handed out through value.
				GameObject go = Obj(name, parent);
				value = Label(name + "Value", go, text);
				return go;
			}

			static UIScore Score(string name, GameObject parent, UIStars stars)
			{
				// The value label is a child named name+"Value" that starts at "0"; it is not
				// stored in any field here.
				UIScore score = Obj<UIScore>(name, parent);
				Label(name + "Value", score.gameObject, "0");
				// A disabled TweenScale on the score object itself.
				score.gameObject.AddComponent<TweenScale>().enabled = false;
				score.uiStars = stars;
				return score;
			}

			// The HUD: score, stars, the task frame, the windows, the powerups and the overlays the tutorials use.
			static void Hud(GameLogic game)
			{
				HUDGameplay hud = Obj<HUDGameplay>("HUDGameplay");
				GameObject root = hud.gameObject;
				// The HUD root is its own UIPanel; the windows below add panels of their own.
				root.AddComponent<UIPanel>();
				// Each chained assignment gives HUDGameplay and GameLogic the same instance.
				hud.inGameUIStars = game.inGameUIStars = Stars("Stars", root);
				hud.inGameUIScore = game.inGameUIScore = Score("Score", root, game.inGameUIStars);
				hud.inGameRamka = game.inGameRamka = TaskFrame(root, game);
				// The debug labels sit under an inactive object, so they are not shown; the
				// force-win and force-lose buttons next to them stay active on the root.
				GameObject debug = Obj("Debug", root);
				debug.SetActive(false);
				game.labelDebugMoves = Label("DebugMoves", debug, "");
				game.labelDebugLevelName = Label("DebugLevelName", debug, "");
				Button("BtnForceWin", root, game, "Debug_ForceWin");
				Button("BtnForceLose", root, game, "Debug_ForceLose");

				// Dialogbox and StatsBtns are built first because WinFail takes both.
				hud.uiDialogRamka = game.uiDialogRamka = Dialogbox(root);
				hud.uiRamkaStats = StatsBtns(root);
				hud.winFailRamka = game.winFailRamka = WinFail(root, hud.uiDialogRamka, hud.uiRamkaStats);
				// Once WinFail exists, the stats window is pointed at the result window's stars,
				// the same ones BookStats is given next.
				hud.uiRamkaStats.uiStars = hud.winFailRamka.starsScoreField.uiStars;
				hud.uiRamkaGoals = game.uiRamkaGoals = Goals(root);
				BookStats(root, hud.winFailRamka.starsScoreField.uiStars);
				// The pause toggle made inside Pause comes back through hud.pauseToggle.
				hud.uiPauseRamka = Pause(root, out hud.pauseToggle);

				game.powerLogic = Obj<PowerupsLogic>("Powerups", root);
				// The colour picker is built before the change-colour powerup so that it can be
				// given to it.
				UIRamkaChangeColor colors = ChangeColor(root);
				hud.powerRemoveOne = Power<PowerRemoveOne>("PowerRemoveOne", game.powerLogic, ESpecialPower.RemoveOne);
				hud.powerSwap = Power<PowerSwap>("PowerSwap", game.powerLogic, ESpecialPower.Swap);
				PowerChangeColor change = Power<PowerChangeColor>("PowerChangeColor", game.powerLogic, ESpecialPower.ChangeColor);
				change.uiRamkaChangeColor = colors;
				hud.powerChangeColor = change;
				hud.powerUnicolor = Power<PowerUnicolor>("PowerUnicolor", game.powerLogic, ESpecialPower.Unicolor);
				hud.powerShuffle = Power<PowerupShuffle>("PowerShuffle", game.powerLogic, ESpecialPower.Shuffle);
				// The powerups array order here is RemoveOne, Swap, ChangeColor, Unicolor,
				// Shuffle.
				game.powerLogic.powerups = new[] { hud.powerRemoveOne, hud.powerSwap, hud.powerChangeColor, hud.powerUnicolor, hud.powerShuffle };
				// For each colour name, the picker's field "btn"+name is read by reflection and
				// its click is wired to the powerup's "OnClickColor_"+name; for example, Red reads
				// btnRed and calls OnClickColor_Red. The five names match the five fields
				// ChangeColor sets.
				foreach (string color in new[] { "Red", "Green", "Blue", "White", "Yellow" })
					EventDelegate.Add(((UIButton)typeof(UIRamkaChangeColor).GetField("btn" + color).GetValue(colors)).onClick, new EventDelegate(change, "OnClickColor_" + color));
				// Cancel calls the powerup's ExirPower.
				EventDelegate.Add(colors.btnCancel.onClick, new EventDelegate(change, "ExirPower"));

				PowerupsKomety komety = Obj<PowerupsKomety>("PowerupsKomety", root);
				// Each comet prefab is a UI2DSprite with a PS particle child.
				komety.prefab = Prefab("Kometa", go => { go.AddComponent<UI2DSprite>(); Obj<ParticleSystem>("PS", go); });
				komety.sprites = new Sprite[5];
				// Five sprites named Kometa_ plus the ESpecialPower name of i+1, so slot 0 holds
				// value 1's sprite and slot 4 holds value 5's.
				for (int i = 0; i < komety.sprites.Length; i++) komety.sprites[i] = Resources.Load<Sprite>("Kometa_" + (ESpecialPower)(i + 1));
				// A straight line from (0,0) to (1,1).
				komety.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
				game.powerupsKomety = komety;

				ShufflingHud shuffling = Obj<ShufflingHud>("Shuffling", root);
				shuffling.gameObject.AddComponent<UIPanel>();
				Localized("ShufflingLabel", shuffling.gameObject, "shuffling");
				// The animator and tweenAplha are on the Shuffling object itself, and the tween
				// starts disabled.
				shuffling.Anim = shuffling.gameObject.AddComponent<Animator>();
				shuffling.tweenAplha = shuffling.gameObject.AddComponent<TweenAlpha>();
				shuffling.tweenAplha.enabled = false;
				game.ShufflingHud = shuffling;

				hud.overlayPanel = Obj("OverlayPanel", root);
				hud.overlayPanel.AddComponent<UIPanel>();
				// The overlay parts (the black background, its mask and the click blocker) start
				// inactive under OverlayPanel, which stays active.
				hud.overlayBlackBg = Obj<UIWidget>("OverlayBlackBg", hud.overlayPanel).gameObject;
				hud.overlayBlackBg.SetActive(false);
				hud.overlayBlackBgMask = Obj<UIWidget>("OverlayBlackBgMask", hud.overlayPanel).gameObject;
				hud.overlayBlackBgMask.SetActive(false);
				hud.overlayBlockClick = Obj<OnClickNGUI>("BlockClick", hud.overlayPanel).gameObject;
				hud.overlayBlockClick.SetActive(false);
				// The mask panel starts inactive together with its MaskFade child tween.
				hud.panelMask = Obj<UIPanel>("PanelMask", root);
				Tween<TweenAlpha>("MaskFade", hud.panelMask.gameObject);
				hud.panelMask.gameObject.SetActive(false);
			}

			// The task frame during play: moves or time, score, images, a field per collected kind and per special.
			static UIRamka TaskFrame(GameObject root, GameLogic game)
			{
				// Built with Obj, not the local Window, so it gets no Serialized pass, no
				// background tween and no ramka child; the script's field holders and its specials
				// list are written into directly.
				UIRamka ramka = Obj<UIRamka>("TaskFrame", root);
				ramka.gameObject.AddComponent<UIPanel>();
				ramka.movesField.go = Field("Moves", ramka.gameObject, "", out ramka.movesField.labelValue);
				// The moves and time fields each carry a TweenScale that GameLogic keeps as
				// TweenMove and TweenTime; both start disabled.
				game.TweenMove = ramka.movesField.go.AddComponent<TweenScale>();
				ramka.timeField.go = Field("Time", ramka.gameObject, "", out ramka.timeField.labelValue);
				game.TweenTime = ramka.timeField.go.AddComponent<TweenScale>();
				game.TweenMove.enabled = game.TweenTime.enabled = false;
				ramka.scoreField.go = Field("ScoreGoal", ramka.gameObject, "", out ramka.scoreField.labelValue);
				ramka.collectImagesField.go = Field("Images", ramka.gameObject, "", out ramka.collectImagesField.labelValue);
				ramka.collectImagesField.tweenScale = ramka.collectImagesField.go.AddComponent<TweenScale>();
				ramka.collectImagesField.tweenScale.enabled = false;
				// The per-kind fields go under Grid, while the moves, time, score and images
				// fields sit directly under the frame.
				ramka.grid = Obj<UIGrid>("Grid", ramka.gameObject);
				List<UIRamkaGoals.GemField> gems = new List<UIRamkaGoals.GemField>();
				// One field per GoalKinds entry, twenty in all, each with its type set to the kind
				// the entry names.
				foreach (KeyValuePair<string, Gem.TYPE> kind in GoalKinds())
				{
					UIRamkaGoals.GemField field = new UIRamkaGoals.GemField { type = kind.Value };
					field.go = Field(kind.Key, ramka.grid.gameObject, "", out field.labelValue);
					gems.Add(field);
				}
				ramka.gemFields = gems.ToArray();
				// A field for every SpecialTaskType value except None, named Special_ plus the
				// value's name.
				foreach (Task_CollectSpecial.SpecialTaskType type in Enum.GetValues(typeof(Task_CollectSpecial.SpecialTaskType)))
					if (type != Task_CollectSpecial.SpecialTaskType.None)
					{
						UIRamkaGoals.SpecialField field = new UIRamkaGoals.SpecialField { type = type };
						field.go = Field("Special_" + type, ramka.grid.gameObject, "", out field.labelValue);
						ramka.specials.Add(field);
					}
				return ramka;
			}

			// The goal fields by name: the gem kinds a level may ask to collect (the puzzles by the side they show).
			static IEnumerable<KeyValuePair<string, Gem.TYPE>> GoalKinds()
			{
				// A field name is Gem_ plus the type's name without its first two characters:
				// T_RED gives Gem_RED, and Y_WHITE gives Gem_WHITE.
				foreach (Gem.TYPE type in new[] { Gem.TYPE.T_RED, Gem.TYPE.T_BLUE, Gem.TYPE.T_GREEN, Gem.TYPE.T_YELLOW, Gem.TYPE.Y_WHITE, Gem.TYPE.T_COLORFUL, Gem.TYPE.T_MUD, Gem.TYPE.T_ASH, Gem.TYPE.T_STONE, Gem.TYPE.T_BOMB, Gem.TYPE.T_LIGHTBULB, Gem.TYPE.T_KEY, Gem.TYPE.T_DARK, Gem.TYPE.T_CLOCK, Gem.TYPE.T_LUPA, Gem.TYPE.T_UNICOLOR })
					yield return new KeyValuePair<string, Gem.TYPE>("Gem_" + type.ToString().Substring(2), type);
				// Four more entries, Gem_Puzzle_1 to Gem_Puzzle_4, all of type T_PUZZLE, which
				// brings the total to sixteen plus four, or twenty.
				for (int i = 1; i <= 4; i++)
					yield return new KeyValuePair<string, Gem.TYPE>("Gem_Puzzle_" + i, Gem.TYPE.T_PUZZLE);
			}

			// UIRamkaGoals: the level's goals before play, with play, home and skip-to-story.
			static UIRamkaGoals Goals(GameObject root)
			{
				// The frame and background from Window go into the script's ramka and tweenBG.
				UIRamkaGoals goals = Window<UIRamkaGoals>("UIRamkaGoals", root, out GameObject ramka, out TweenAlpha bg);
				goals.ramka = ramka;
				goals.tweenBG = bg;
				goals.goalLabel = Localized("GoalLabel", ramka, "goals");
				goals.owalField.go = Obj("Oval", ramka);
				goals.owalField.labelOvalStory = Label("OvalStory", goals.owalField.go, "");
				goals.owalField.labelChapter = Localized("Chapter", goals.owalField.go, "chapter");
				goals.owalField.labelChapterValue = Label("ChapterValue", goals.owalField.go, "");
				goals.movesField.go = Field("Moves", ramka, "", out goals.movesField.labelValue);
				goals.timeField.go = Field("Time", ramka, "", out goals.timeField.labelValue);
				goals.timeField.clockField = Obj("Clock", goals.timeField.go);
				// lebelValue is the score field's label field, as the script names it.
				goals.scoreField.go = Field("ScoreGoal", ramka, "", out goals.scoreField.lebelValue);
				goals.collectImagesField.go = Field("Images", ramka, "", out goals.collectImagesField.labelValue);
				goals.collectLupyField.go = Obj("Lupy", ramka);
				goals.inkDrop.go = Field("InkDrop", ramka, "", out goals.inkDrop.labelValue);
				goals.gridGems = Obj<UIGrid>("GridGems", ramka);
				goals.row_1 = Obj<UIGrid>("Row_1", goals.gridGems.gameObject);
				goals.row_2 = Obj<UIGrid>("Row_2", goals.gridGems.gameObject);
				// The collect holder carries one localised label per goal wording, plus the same
				// GoalKinds fields as the task frame, here directly under the holder, not under
				// gridGems.
				GameObject collect = goals.collectGemsField.go = Obj("Collect", ramka);
				goals.collectGemsField.labelCollect = Localized("CollectLabel", collect, "collect");
				goals.collectGemsField.labelRemoveAshMud = Localized("RemoveAshMudLabel", collect, "remove_ash_mud");
				goals.collectGemsField.labelRemoveMud = Localized("RemoveMudLabel", collect, "remove_mud");
				goals.collectGemsField.labelRemoveAsh = Localized("RemoveAshLabel", collect, "remove_ash");
				goals.collectGemsField.labelLightBulbs = Localized("LightBulbsLabel", collect, "light_bulbs");
				goals.collectGemsField.labelSymbols = Localized("SymbolsLabel", collect, "turn_symbols");
				goals.collectGemsField.labelKeys = Localized("KeysLabel", collect, "bring_keys_down");
				// grid is the same GridGems that holds Row_1 and Row_2.
				goals.collectGemsField.grid = goals.gridGems;
				List<UIRamkaGoals.GemField> gems = new List<UIRamkaGoals.GemField>();
				foreach (KeyValuePair<string, Gem.TYPE> kind in GoalKinds())
				{
					UIRamkaGoals.GemField field = new UIRamkaGoals.GemField { type = kind.Value };
					field.go = Field(kind.Key, collect, "", out field.labelValue);
					gems.Add(field);
				}
				goals.collectGemsField.gemFields = gems.ToArray();
				foreach (Task_CollectSpecial.SpecialTaskType type in Enum.GetValues(typeof(Task_CollectSpecial.SpecialTaskType)))
					if (type != Task_CollectSpecial.SpecialTaskType.None)
					{
						UIRamkaGoals.SpecialField field = new UIRamkaGoals.SpecialField { type = type };
						field.go = Field("Special_" + type, ramka, "", out field.labelValue);
						goals.specials.Add(field);
					}
				// The play button's own caption has an empty key; its play and start_writing
				// captions are separate labels held in playWritingBtn.
				GameObject play = Btn("BtnPlay", ramka, goals, "OnClickPlay", "");
				goals.playWritingBtn.labelPlay = Localized("PlayLabel", play, "play");
				goals.playWritingBtn.labelWriting = Localized("WritingLabel", play, "start_writing");
				Btn("BtnHome", ramka, goals, "OnClickHome", "home");
				// Only the skip-to-story button is kept in a field; home is wired and left.
				goals.btnSkipToStory = Btn("BtnSkipToStory", ramka, goals, "OnClickSkipToStory", "skip_to_story");
				return goals;
			}

			// UIRamkaWinFail: the result with its score and stars, the book's progress, the rewards and the buttons for what comes next.
			static UIRamkaWinFail WinFail(GameObject root, UIRamkaDialogbox dialog, UIRamkaStatsBtns stats)
			{
				// Keeps the dialog and stats windows it is given in uiDialogRamka and
				// uiRamkaStats.
				UIRamkaWinFail w = Window<UIRamkaWinFail>("UIRamkaWinFail", root, out GameObject ramka, out TweenAlpha bg);
				w.ramka = ramka;
				w.tweenBG = bg;
				w.uiDialogRamka = dialog;
				w.uiRamkaStats = stats;
				// Two fill objects, for win and for fail; only the win one carries a caption.
				w.winFailRamkaFill.winFill = Obj("WinFill", ramka);
				Localized("WinLabel", w.winFailRamkaFill.winFill, "chapter_written");
				w.winFailRamkaFill.failFill = Obj("FailFill", ramka);
				w.owalField.go = Obj("Oval", ramka);
				w.owalField.labelOvalStory = Label("OvalStory", w.owalField.go, "");
				w.owalField.labelChapter = Localized("Chapter", w.owalField.go, "chapter");
				w.owalField.labelChapterValue = Label("ChapterValue", w.owalField.go, "");
				w.winTextField.go = Obj("WinText", ramka);
				w.winTextField.labelChapterFinished = Localized("ChapterFinished", w.winTextField.go, "chapter_finished");
				w.failTextField.go = Obj("FailText", ramka);
				w.failTextField.labelOutOfWords = Localized("OutOfWords", w.failTextField.go, "out_of_words");
				w.starsScoreField.go = Obj("StarsScore", ramka);
				w.starsScoreField.uiStars = Stars("ResultStars", w.starsScoreField.go);
				w.starsScoreField.uiScore = Score("ResultScore", w.starsScoreField.go, w.starsScoreField.uiStars);
				w.getMovesField.go = Obj("GetMoves", ramka);
				// Add moves and add time keep their UIButton, each next to a cost label that
				// starts empty.
				w.getMovesField.addMovesBtn = Btn("BtnAddMoves", w.getMovesField.go, w, "OnClickAddMoves", "add_moves").GetComponent<UIButton>();
				w.getMovesField.labelGetMoreMoves = Localized("GetMoreMoves", w.getMovesField.go, "get_more_moves");
				w.getMovesField.labelCost = Label("MovesCost", w.getMovesField.go, "");
				w.getTimeField.go = Obj("GetTime", ramka);
				w.getTimeField.addTimeBtn = Btn("BtnAddTime", w.getTimeField.go, w, "OnClickAddTime", "add_time").GetComponent<UIButton>();
				w.getTimeField.labelGetMoreTime = Localized("GetMoreTime", w.getTimeField.go, "get_more_time");
				w.getTimeField.labelCost = Label("TimeCost", w.getTimeField.go, "");
				w.inkDropField.go = Field("InkDrop", ramka, "", out w.inkDropField.labelValue);
				w.bookStatusElem = Obj<BookStatusElem>("BookStatus", ramka);
				w.bookStatusElem.curStatusLabel = Label("CurStatus", w.bookStatusElem.gameObject, "");
				w.bookStatusElem.nextStatusLabel = Label("NextStatus", w.bookStatusElem.gameObject, "");
				w.bookStatusElem.blockWriteLabel = Label("BlockWrite", w.bookStatusElem.gameObject, "");
				w.bookStatusElem.progressBar = Obj<UIProgressBar>("Progress", w.bookStatusElem.gameObject);
				// The Buttons grid is separate from the buttons made after it, which go directly
				// under the frame.
				w.gridBtns = Obj<UIGrid>("Buttons", ramka);
				w.nextChaperGo = Btn("BtnNextChapter", ramka, w, "OnClickNextChapter", "next_chapter");
				w.publishGo = Btn("BtnPublish", ramka, w, "OnClickPublish", "publish");
				// Next chapter and Publish start disabled: the window enables them only on a win.
				w.nextChaperGo.GetComponent<UIButton>().isEnabled = w.publishGo.GetComponent<UIButton>().isEnabled = false;
				w.replayGo = Btn("BtnReplay", ramka, w, "OnClickReplay", "replay");
				w.homeGo = Btn("BtnHome", ramka, w, "OnClickHome", "home");
				w.continueGo = Btn("BtnContinue", ramka, w, "OnClickContinueStory", "continue_story");
				w.rewardFields.go = Obj("Rewards", ramka);
				w.rewardFields.grid = Obj<UIGrid>("RewardsGrid", w.rewardFields.go);
				// One reward field per powerup, in the order RemoveOne, Swap, Shuffle,
				// ChangeColor, Unicolor, each with a lavelValue label, an Animator and an extra
				// label named score.
				foreach (ESpecialPower power in new[] { ESpecialPower.RemoveOne, ESpecialPower.Swap, ESpecialPower.Shuffle, ESpecialPower.ChangeColor, ESpecialPower.Unicolor })
				{
					UIRamkaWinFail.PowerField field = new UIRamkaWinFail.PowerField { powerType = power };
					field.go = Field("Reward_" + power, w.rewardFields.grid.gameObject, "", out field.lavelValue);
					field.go.AddComponent<Animator>();
					Label("score", field.go, "");
					w.rewardFields.powerFields.Add(field);
				}
				w.displayDiamonds = Obj("Diamonds", ramka);
				return w;
			}

			// UIRamkaDialogbox: a story character's words at the end of a story level, with replay, continue and home.
			static UIRamkaDialogbox Dialogbox(GameObject root)
			{
				UIRamkaDialogbox d = Window<UIRamkaDialogbox>("UIRamkaDialogbox", root, out GameObject ramka, out TweenAlpha bg);
				d.ramka = ramka;
				d.tweenBG = bg;
				// The name and text labels start with fixed strings.
				d.labelName = Label("Name", ramka, "Jane");
				d.labelText = Label("Text", ramka, "We are not done yet.");
				// Replay and continue are kept in fields; home is only wired.
				d.replayGo = Btn("BtnReplay", ramka, d, "OnClickReplay", "replay");
				d.continueGo = Btn("BtnContinue", ramka, d, "OnClickContinue", "continue");
				Btn("BtnHome", ramka, d, "OnClickHome", "home");
				return d;
			}

			// UIRamkaStatsBtns: the earned stars given to the book's six stats one tap at a time, a flying star for each.
			static UIRamkaStatsBtns StatsBtns(GameObject root)
			{
				UIRamkaStatsBtns s = Window<UIRamkaStatsBtns>("UIRamkaStatsBtns", root, out GameObject ramka, out TweenAlpha bg);
				s.ramka = ramka;
				s.tweenBG = bg;
				s.bookIcon = Obj<UI2DSprite>("BookIcon", ramka);
				// Fills as many icons as bookIcons already holds, named BookIcon_0 upward.
				for (int i = 0; i < s.bookIcons.Length; i++) s.bookIcons[i] = Resources.Load<Sprite>("BookIcon_" + i);
				s.star_1 = Obj<UISlider>("Star_1", ramka);
				s.star_2 = Obj<UISlider>("Star_2", ramka);
				s.star_3 = Obj<UISlider>("Star_3", ramka);
				// The single StatsEffect under Effects serves as effectPrefab and is also the
				// first entry in effects.
				s.effectPrefab = StatsEffect(Obj("Effects", ramka));
				s.effects.Add(s.effectPrefab);
				List<UIStatBtn> buttons = new List<UIStatBtn>();
				// One button per BookStatsType except s_bonus_points, each named Stat_ plus the
				// type.
				foreach (BookStatsType type in Enum.GetValues(typeof(BookStatsType)))
					if (type != BookStatsType.s_bonus_points)
					{
						UIStatBtn stat = Obj<UIStatBtn>("Stat_" + type, ramka);
						stat.type = type;
						stat.button = stat.gameObject.AddComponent<UIButton>();
						stat.gameObject.AddComponent<UIWidget>();
						stat.labelValue = Label("Stat_" + type + "Value", stat.gameObject, "0");
						stat.oneEffectAnim = Obj<Animator>("OneEffect", stat.gameObject);
						// All the buttons share the same four picked and unpicked sprites.
						stat.SP_Picked_Normal = Resources.Load<Sprite>("StatPicked");
						stat.SP_Picked_Pressed = Resources.Load<Sprite>("StatPickedPressed");
						stat.SP_Unpicked_Normal = Resources.Load<Sprite>("StatUnpicked");
						stat.SP_Unpicked_Pressed = Resources.Load<Sprite>("StatUnpickedPressed");
						buttons.Add(stat);
					}
				s.statButtons = buttons.ToArray();
				Btn("BtnAcceptStats", ramka, s, "OnClickAccept", "accept");
				Btn("BtnResetStats", ramka, s, "OnClickReset", "reset");
				return s;
			}

			// A star flying to a stat: its tween's end makes it burst and show the stat's new value.
			static StatsEffect StatsEffect(GameObject parent)
			{
				// Two particle systems, trail and blow, and a move tween (field ta) whose end
				// calls Blow by name.
				StatsEffect effect = Obj<StatsEffect>("StatsEffect", parent);
				effect.trail = Obj<ParticleSystem>("Trail", effect.gameObject);
				effect.blow = Obj<ParticleSystem>("Blow", effect.gameObject);
				effect.ta = effect.gameObject.AddComponent<TweenPosition>();
				effect.ta.enabled = false;
				EventDelegate.Add(effect.ta.onFinished, new EventDelegate(effect, "Blow"));
				effect.label = Label("StatsEffectLabel", effect.gameObject, "");
				// The label component starts disabled, so the effect shows no text while it flies.
				effect.label.enabled = false;
				return effect;
			}

			// UIRamkaBookStats: the same stars spent with a slider per stat (+ and - buttons).
			static void BookStats(GameObject root, UIStars stars)
			{
				// The window is neither stored nor returned; it is linked to the rest only through
				// the stars it is given and through its sliders, which point back at it through
				// uiRamkaBookStats.
				UIRamkaBookStats b = Window<UIRamkaBookStats>("UIRamkaBookStats", root, out GameObject ramka, out TweenAlpha bg);
				b.ramka = ramka;
				b.tweenBG = bg;
				b.uiStars = stars;
				b.labelStarsToSpend = Label("StarsToSpend", ramka, "0");
				foreach (BookStatsType type in Enum.GetValues(typeof(BookStatsType)))
					if (type != BookStatsType.s_bonus_points)
					{
						SliderStats slider = Obj<SliderStats>("Slider_" + type, ramka);
						slider.type = type;
						slider.uiRamkaBookStats = b;
						// The title's localisation key is the stat's enum name itself.
						slider.titleLabel = Localized("Slider_" + type + "Title", slider.gameObject, type.ToString());
						slider.valueLabel = Label("Slider_" + type + "Value", slider.gameObject, "");
						slider.slider = Obj<UISlider>("Slider", slider.gameObject);
						// The + and - buttons call the slider's AddStat and MinusStat, with
						// captions keyed "+" and "-".
						slider.btnAdd = Btn("Add_" + type, slider.gameObject, slider, "AddStat", "+").GetComponent<UIButton>();
						slider.btnMinus = Btn("Minus_" + type, slider.gameObject, slider, "MinusStat", "-").GetComponent<UIButton>();
					}
				Btn("BtnAcceptBookStats", ramka, b, "OnClickAccept", "accept");
				Btn("BtnResetBookStats", ramka, b, "OnClickReset", "reset");
			}

			// UIRamkaPause: the pause toggle on the HUD, and the window with music, sound, the select effect, resume, restart and home.
			static UIRamkaPause Pause(GameObject root, out GameObject toggle)
			{
				UIRamkaPause p = Window<UIRamkaPause>("UIRamkaPause", root, out GameObject ramka, out TweenAlpha bg);
				p.ramka = ramka;
				p.tweenBG = bg;
				// The toggle is on the HUD root, outside the window and its inactive frame, so it
				// is shown while the window is shut.
				p.pauseToggle = Toggle("BtnPause", root, p, "OnClickPauseToggle");
				// It also gets a Collider2D, as the powerup buttons do.
				p.pauseToggle.gameObject.AddComponent<Collider2D>();
				toggle = p.pauseToggle.gameObject;
				p.musicToggle = Toggle("Music", ramka, p, "OnClickMusicToggle");
				p.soundToggle = Toggle("Sound", ramka, p, "OnClickSoundToggle");
				p.selectEffectToggle = Toggle("SelectEffect", ramka, p, "OnSelectEffect");
				// The ink label sits under an Ink holder and is kept in inkValue.
				p.inkValue = Label("InkValue", Obj("Ink", ramka), "");
				Btn("BtnResume", ramka, p, "OnClickExit", "resume");
				Btn("BtnRestart", ramka, p, "OnClickRestart", "restart");
				Btn("BtnHome", ramka, p, "OnClickHome", "home");
				return p;
			}

			static UIToggle Toggle(string name, GameObject parent, MonoBehaviour target, string method)
			{
				// The toggle also gets a UIButton; its change event is wired, not a click handler.
				UIToggle toggle = Obj<UIToggle>(name, parent);
				toggle.gameObject.AddComponent<UIButton>();
				EventDelegate.Add(toggle.onChange, new EventDelegate(target, method));
				return toggle;
			}

			// UIRamkaChangeColor: the colour picker of the change-colour powerup.
			static UIRamkaChangeColor ChangeColor(GameObject root)
			{
				// Uses the shared Scenes.Window, not the local one: the panel starts at alpha 0
				// with a TweenAlpha on the same object, and ramka is set by reflection, which the
				// colour buttons below need as their parent.
				UIRamkaChangeColor c = Scenes.Window<UIRamkaChangeColor>(Obj("UIRamkaChangeColor", root));
				c.blackBg = Obj("BlackBg", c.gameObject);
				c.btnRed = Obj<UIButton>("BtnRed", c.ramka);
				c.btnGreen = Obj<UIButton>("BtnGreen", c.ramka);
				c.btnBlue = Obj<UIButton>("BtnBlue", c.ramka);
				c.btnWhite = Obj<UIButton>("BtnWhite", c.ramka);
				c.btnYellow = Obj<UIButton>("BtnYellow", c.ramka);
				c.btnCancel = Obj<UIButton>("BtnCancel", c.ramka);
				// The whole picker starts inactive.
				c.gameObject.SetActive(false);
				return c;
			}

			// A powerup button: its charges label, its glow, and its state machine's states wired to the script's handlers as in the inspector.
			static T Power<T>(string name, PowerupsLogic logic, ESpecialPower type) where T : PowerupBase
			{
				// Powerup buttons are children of the PowerupsLogic object, which is itself under
				// the HUD root.
				T p = Obj<T>(name, logic.gameObject);
				p.powerType = type;
				p.btn = p.gameObject.AddComponent<UIButton>();
				p.gameObject.AddComponent<Collider2D>();
				p.gameObject.AddComponent<UIWidget>();
				// The charges label is a child named name+"Charges".
				p.label = Label(name + "Charges", p.gameObject, "");
				p.glow = Obj("Glow", p.gameObject);
				p.glow.SetActive(false);
				p.fsm.requireInitialization = false;
				// Ready, NoCharges and Inactive take the script's entry handlers directly; Working
				// takes enter, update and exit methods found by name through Handler.
				p.fsm.AddState(PowerupBase.EPowerStates.Ready, p.OnEnterReady);
				p.fsm.AddState(PowerupBase.EPowerStates.Working, Handler(p, "State_Working_Enter"), Handler(p, "State_Working_Update"), Handler(p, "State_Working_Exit"));
				p.fsm.AddState(PowerupBase.EPowerStates.NoCharges, p.OnEnterNoCharges);
				p.fsm.AddState(PowerupBase.EPowerStates.Inactive, p.OnEnterInactive);
				return p;
			}

			/// <summary>
			/// CreateDelegate binds target's named instance method to a UnityAction and throws
			/// ArgumentException when no method with that name and a matching signature is found.
			/// </summary>
			static UnityEngine.Events.UnityAction Handler(MonoBehaviour target, string method) =>
				(UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), target, method);

			// TutorialsManager: the feather line that draws a forced chain, and a tutorial object per chapter, named as the levels name them.
			static void Tutorials()
			{
				// The manager is a root object; the line drawer and the chapter objects are its
				// children.
				TutorialsManager tutorials = Obj<TutorialsManager>("TutorialsManager");
				LineDrawer line = tutorials.lineDrawer = Obj<LineDrawer>("LineDrawer", tutorials.gameObject);
				// The trail's material comes from Resources "Trail"; the particle system sits on
				// the trail's own object, and lineTransf is that object's transform.
				line.trail = Obj<TrailRenderer>("Trail", line.gameObject);
				line.trail.sharedMaterial = Resources.Load<Material>("Trail");
				line.ps = line.trail.gameObject.AddComponent<ParticleSystem>();
				line.lineTransf = line.trail.transform;
				// featherSptite and featherTransf refer to the same Feather object.
				line.featherSptite = Obj<UI2DSprite>("Feather", line.gameObject);
				line.featherTransf = line.featherSptite.transform;
				// For chapters 1 to 14, each type is looked up by name in GameLogic's assembly
				// (for n 3, "TutorialChapter_3") and added to an object of the same name.
				for (int n = 1; n <= 14; n++)
				{
					TutorialBase chapter = (TutorialBase)Obj("TutorialChapter_" + n, tutorials.gameObject).AddComponent(typeof(GameLogic).Assembly.GetType("TutorialChapter_" + n));
					// Each chapter gets a new five-slot array, TutorialMask_0 to TutorialMask_4,
					// set on its textureMasks field by reflection on the chapter's runtime type.
					Texture2D[] masks = new Texture2D[5];
					for (int i = 0; i < masks.Length; i++) masks[i] = Resources.Load<Texture2D>("TutorialMask_" + i);
					chapter.GetType().GetField("textureMasks").SetValue(chapter, masks);
					// Chapters are appended in order, so in a list that starts empty, index n-1
					// holds chapter n.
					tutorials.tutorials.Add(chapter);
				}
			}
		}
	}
}

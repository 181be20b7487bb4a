// The commands a user (or a test) gives the game on standard input: tap, chain, type, play, load, wait, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	static class Commands
	{
		// Game time run after tap, chain and type, so that what they start (tweens, fades, loads) settles.
		public const float Settle = 0.5f;

		// Runs one command line; false when it is quit.
		public static bool Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0) return true;
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
				case "tap": Tap(arg); Engine.Run(Settle); break;
				case "chain": Chain(arg); Engine.Run(Settle); break;
				case "type": Type(arg); Engine.Run(Settle); break;
				case "play": Play(arg); Engine.Run(Settle); break;
				case "load": Load(arg); Engine.Run(Settle); break;
				case "wait": Wait(arg); break;
				case "show": Show(); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + command); break;
			}
			return true;
		}

		// The active objects, the last made first (a window opened later lies on top).
		static IEnumerable<GameObject> Active()
		{
			List<GameObject> all = new List<GameObject>(Engine.AllObjects());
			for (int i = all.Count - 1; i >= 0; i--)
				if (all[i] && all[i].activeInHierarchy) yield return all[i];
		}

		// tap <Type>.<Method>: calls that handler on the active instance; tap <object name>: a press (Fire1 down for a frame) then OnClick on the last-made shown object of that name.
		static void Tap(string target)
		{
			// A UICamera whose eventReceiverMask is 0 (as while a chapter unlocks) delivers no tap.
			UICamera events = UICamera.eventHandler;
			if (events && events.eventReceiverMask == 0) { Console.WriteLine("nothing to tap: " + target); return; }
			int dot = target.LastIndexOf('.');
			System.Type type = dot > 0 ? FindComponentType(target.Substring(0, dot)) : null;
			if (type != null)
			{
				Object instance = Object.FindObjectOfType(type);
				MethodInfo handler = instance ? FindHandler(type, target.Substring(dot + 1)) : null;
				if (handler == null) { Console.WriteLine("nothing to tap: " + target); return; }
				object[] args = Array.ConvertAll(handler.GetParameters(), p => p.DefaultValue);
				try { handler.Invoke(instance, args.Length > 0 ? args : null); }
				catch (TargetInvocationException e) when (e.InnerException != null) { Debug.LogException(e.InnerException); }
				return;
			}
			// <object name>#<n>: the n-th shown object of that name (as show lists them), when several share it.
			int hash = target.LastIndexOf('#');
			int nth = hash > 0 && int.TryParse(target.Substring(hash + 1), out int n) && n > 0 ? n : 0;
			if (nth > 0) target = target.Substring(0, hash);
			List<GameObject> named = new List<GameObject>();
			foreach (GameObject go in Active())
				if (go.name == target && Visible(go) && Collider2DOn(go)) named.Add(go);
			if (named.Count > 0 && nth <= named.Count)
			{
				GameObject go = named[nth > 0 ? named.Count - nth : 0];
				Engine.PressButton("Fire1");
				Engine.Frame();
				UICamera.selectedObject = go;
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				return;
			}
			Console.WriteLine("nothing to tap: " + target);
		}

		// An object whose Collider2D is disabled (a locked genre) gets no click.
		static bool Collider2DOn(GameObject go)
		{
			Collider2D collider = go.GetComponent<Collider2D>();
			return collider == null || collider.enabled;
		}

		static System.Type FindComponentType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				System.Type t = a.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		// The instance method of that name whose parameters all have defaults, the fewest first.
		static MethodInfo FindHandler(System.Type type, string name)
		{
			MethodInfo best = null;
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == name && !m.IsGenericMethodDefinition && Array.TrueForAll(m.GetParameters(), p => p.HasDefaultValue)
					&& (best == null || m.GetParameters().Length < best.GetParameters().Length))
					best = m;
			return best;
		}

		// chain x,y x,y ...: a drag over those board cells: press on the first gem's screen point, move over each, release.
		static void Chain(string arg)
		{
			GameLogic game = GameLogic.Instance;
			Camera cam = Camera.main;
			if (!game || !cam) { Console.WriteLine("no board to chain on"); return; }
			List<Vector3> points = new List<Vector3>();
			foreach (string cell in arg.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] xy = cell.Split(',');
				if (xy.Length != 2 || !int.TryParse(xy[0], out int x) || !int.TryParse(xy[1], out int y)) { Console.WriteLine("bad cell: " + cell); return; }
				Gem gem = game.getCell(x, y);
				if (!gem) { Console.WriteLine("no gem at " + cell); return; }
				points.Add(cam.WorldToScreenPoint(gem.transform.position));
			}
			if (points.Count == 0) { Console.WriteLine("no cells to chain"); return; }
			Engine.mousePosition = points[0];
			Engine.SetMouseButton(0, true);
			Engine.Frame();
			for (int i = 1; i < points.Count; i++)
			{
				Engine.mousePosition = points[i];
				Engine.Frame();
			}
			Engine.SetMouseButton(0, false);
			Engine.Frame();
		}

		// type <text>: the text becomes the value of the active input field.
		static void Type(string text)
		{
			foreach (GameObject go in Active())
			{
				UIInput input = go.GetComponent<UIInput>();
				if (input != null && input.enabled) { input.value = text; return; }
			}
			Console.WriteLine("nothing to type into");
		}

		// play <level name>: starts that level of the game's levels as the menu, the map and the story do (GameManager.LoadGameplay).
		static void Play(string name)
		{
			GameManager manager = GameManager.Instance;
			if (manager && manager.gameplaysContainer)
				foreach (List<GameInfoBase> list in new[] { manager.gameplaysContainer.endless, manager.gameplaysContainer.story, manager.gameplaysContainer.tutorial_gameplays })
					foreach (GameInfoBase level in list)
						if (level && level.name == name) { manager.LoadGameplay(level); return; }
			Console.WriteLine("no level: " + name);
		}

		// load <scene name>: opens that scene as the game opens one (GameManager.LoadLevel); for a scene that no code loads, such as EndStory.
		static void Load(string name)
		{
			if (Scenes.Has(name) && GameManager.Instance) GameManager.Instance.LoadLevel(name);
			else Console.WriteLine("no scene: " + name);
		}

		// wait <seconds>: runs the frames of that much game time.
		static void Wait(string arg)
		{
			if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0f) Engine.Run(seconds);
			else Console.WriteLine("bad seconds: " + arg);
		}

		// show: the open scene, the language, each window (a UIPanel, else a root object) with its active labels and buttons, and the board.
		static void Show()
		{
			StringBuilder text = new StringBuilder();
			text.Append("scene: ").AppendLine(Application.loadedLevelName);
			text.Append("language: ").AppendLine(Localization.language);
			foreach (AudioSource music in Object.FindObjectsOfType<AudioSource>())
				if (music.isPlaying && music.loop) text.Append("music: ").Append(music.clip ? music.clip.name : music.name).AppendLine(music.mute ? " (muted)" : "");
			List<GameObject> all = new List<GameObject>(Engine.AllObjects());
			Dictionary<GameObject, List<string>> windows = new Dictionary<GameObject, List<string>>();
			List<GameObject> order = new List<GameObject>();
			foreach (GameObject go in all)
			{
				if (!go.activeInHierarchy || !Visible(go)) continue;
				UILabel label = go.GetComponent<UILabel>();
				UIToggle toggle = go.GetComponent<UIToggle>();
				UIButton button = go.GetComponent<UIButton>();
				string line = label != null && label.enabled && !string.IsNullOrEmpty(label.text) ? "  label " + go.name + ": " + label.text.Replace("\n", "\\n")
					: toggle != null ? "  toggle " + go.name + ": " + (toggle.value ? "on" : "off")
					: button != null ? "  button " + go.name + (button.isEnabled ? "" : " (off)") : null;
				if (line == null) continue;
				GameObject window = Window(go);
				if (!windows.TryGetValue(window, out List<string> lines)) { windows[window] = lines = new List<string>(); order.Add(window); }
				lines.Add(line);
			}
			foreach (GameObject window in order)
			{
				text.Append("window: ").AppendLine(window.name);
				foreach (string line in windows[window]) text.AppendLine(line);
			}
			GameLogic game = GameLogic.Instance;
			if (game && GameLogic.BOARD_WIDTH > 0)
			{
				text.AppendLine("board:");
				for (int y = 0; y < GameLogic.BOARD_HEIGHT; y++)
				{
					text.Append("  ");
					for (int x = 0; x < GameLogic.BOARD_WIDTH; x++) text.Append(GemChar(game.getCell(x, y)));
					text.AppendLine();
				}
			}
			Console.Write(text.ToString());
		}

		// Not drawn when it or a panel or widget above it is faded out (alpha 0), as a closed window is.
		static bool Visible(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null && rect.alpha < 0.01f) return false;
			}
			return true;
		}

		// The nearest object up from go (itself included) with a UIPanel; its root when there is none.
		static GameObject Window(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponent<UIPanel>() != null) return t.gameObject;
			return go.transform.root.gameObject;
		}

		// One character per cell: the gem's colour or kind (lower case when it carries a power); '.' for no gem.
		static char GemChar(Gem gem)
		{
			if (!gem) return '.';
			if (gem.PowerType != GemRenderer.POWER.NONE && gem.TypeSolid != Gem.TYPE.T_COLORFUL) return char.ToLower(GemChar(gem.Type));
			return GemChar(gem.Type);
		}

		static char GemChar(Gem.TYPE type)
		{
			switch (type)
			{
				case Gem.TYPE.T_RED: return 'R';
				case Gem.TYPE.T_BLUE: return 'B';
				case Gem.TYPE.T_GREEN: return 'G';
				case Gem.TYPE.T_YELLOW: return 'Y';
				case Gem.TYPE.Y_WHITE: return 'W';
				case Gem.TYPE.T_COLORFUL: return '*';
				case Gem.TYPE.T_HOLE: return ' ';
				case Gem.TYPE.T_MUD: return 'M';
				case Gem.TYPE.T_CLOCK: return 'C';
				case Gem.TYPE.T_LUPA: return 'L';
				case Gem.TYPE.T_DARK: return 'D';
				case Gem.TYPE.T_ASH: return 'A';
				case Gem.TYPE.T_STONE: return 'S';
				case Gem.TYPE.T_UNICOLOR: return 'U';
				case Gem.TYPE.T_BOMB: return 'X';
				case Gem.TYPE.T_LIGHTBULB: return 'O';
				case Gem.TYPE.T_KEY: return 'K';
				case Gem.TYPE.T_PUZZLE: return 'P';
				default: return '?';
			}
		}
	}
}

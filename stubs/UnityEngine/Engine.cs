// Stand-in for Unity's player loop and scene manager, with the host API the Player and tests drive it through (not Unity API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public static Func<string, bool> sceneBuilder;
		public static float frameStep = 1f / 30f;
		public static int errorCount;
		public static bool quitRequested;
		public static string persistentDataPath = "", streamingAssetsPath = "";
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static Vector3 mousePosition;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> behaviours = new List<Component>();
		static readonly List<GameObject> held = new List<GameObject>();
		static int holdDepth, prefabDepth;
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		internal static string loadedLevelName = "";
		static readonly Dictionary<string, int> levelIndex = new Dictionary<string, int> { { "LoadingScene", 0 } };

		// Objects made during make() form a prefab: in no scene, never alive; only their Instantiate copies run.
		public static GameObject Prefab(Func<GameObject> make)
		{
			prefabDepth++;
			try { return make(); }
			finally { prefabDepth--; }
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			objects.RemoveAll(g => g.destroyed);
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.inWorld) yield return go;
		}

		internal static void Register(GameObject go)
		{
			if (prefabDepth > 0) go.isPrefab = true;
			else
			{
				objects.Add(go);
				if (holdDepth > 0) held.Add(go); else go.inWorld = true;
			}
		}

		// Objects made while fn runs stay asleep; afterwards, unless something outer still holds them, they come alive in creation order.
		internal static T Hold<T>(Func<T> fn)
		{
			int start = held.Count;
			holdDepth++;
			try { return fn(); }
			finally
			{
				holdDepth--;
				if (holdDepth == 0) Wake(TakeHeld(start));
			}
		}
		static List<GameObject> TakeHeld(int start)
		{
			List<GameObject> made = held.GetRange(start, held.Count - start);
			held.RemoveRange(start, held.Count - start);
			return made;
		}
		static void Wake(List<GameObject> made)
		{
			foreach (GameObject go in made) go.inWorld = true;
			foreach (GameObject go in made) Refresh(go, false);
		}

		// Brings each component's life state in line with its object: Awake once when active, OnEnable/OnDisable as it goes live or not.
		internal static void Refresh(GameObject go, bool subtree)
		{
			if (go == null || go.destroyed || !go.inWorld) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || go.destroyed) continue;
				bool mono = c is MonoBehaviour;
				if (!c.awoken && go.activeInHierarchy)
				{
					c.awoken = true;
					if (mono) Messages.CallIfDefined(c, "Awake");
				}
				if (c.destroyed || go.destroyed) continue;
				bool shouldLive = go.activeInHierarchy && c.IsEnabled;
				if (shouldLive && !c.live)
				{
					c.live = true;
					if (c is AudioSource audio && audio.playOnAwake && audio.clip != null) audio.Play();
					if (!mono) continue;
					if (!c.queued) { c.queued = true; behaviours.Add(c); }
					Messages.CallIfDefined(c, "OnEnable");
				}
				else if (!shouldLive && c.live)
				{
					c.live = false;
					if (mono) Messages.CallIfDefined(c, "OnDisable");
				}
				if (mono && !go.activeInHierarchy) Coroutines.StopOwnedBy((MonoBehaviour)c);
			}
			if (subtree) foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject, true);
		}

		internal static IEnumerable<Object> FindLive(Type type)
		{
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

		internal static void DestroyNow(Object obj)
		{
			if (obj is Transform t) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (obj is Component c)
			{
				Kill(c, true);
				Kill(c, false);
				c.go.components.Remove(c);
				return;
			}
			if (!(obj is GameObject go)) { obj.destroyed = true; return; }
			List<GameObject> tree = new List<GameObject>();
			foreach (Transform tr in go.GetComponentsInChildren<Transform>(true)) tree.Add(tr.gameObject);
			foreach (GameObject g in tree) foreach (Component comp in g.components.ToArray()) Kill(comp, true);
			foreach (GameObject g in tree) foreach (Component comp in g.components.ToArray()) Kill(comp, false);
			foreach (GameObject g in tree) g.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
		}
		// First pass: OnDisable of live components; second pass: OnDestroy of awoken ones.
		static void Kill(Component c, bool disablePass)
		{
			if (c.destroyed) return;
			bool mono = c is MonoBehaviour;
			if (disablePass)
			{
				if (c.live) { c.live = false; if (mono) Messages.CallIfDefined(c, "OnDisable"); }
				return;
			}
			if (mono) Coroutines.StopOwnedBy((MonoBehaviour)c);
			if (mono && c.awoken) Messages.CallIfDefined(c, "OnDestroy");
			c.destroyed = true;
		}

		public static void Frame()
		{
			// Every frame advances time by the fixed frameStep (a thirtieth of a second unless
			// changed), while Unity's frame time follows real time.
			Time.Advance(frameStep);
			// A queued load runs whole at the start of the next Frame and is marked done right
			// after, whereas Unity loads the scene in the background across frames.
			foreach (AsyncOperation op in pendingOps.ToArray()) { pendingOps.Remove(op); op.work(); op.isDone = true; }
			behaviours.RemoveAll(c => { if (c.live && !c.destroyed) return false; c.queued = false; return true; });
			Component[] now = behaviours.ToArray();
			foreach (Component c in now)
				if (c.live && !c.started)
				{
					c.started = true;
					System.Reflection.MethodInfo start = Messages.Find(c.GetType(), "Start", 0);
					if (start != null && Messages.Invoke(start, c, null) is System.Collections.IEnumerator routine) Coroutines.Start((MonoBehaviour)c, routine, "Start");
				}
			Call(now, "Update");
			Coroutines.Resume(false);
			Call(now, "LateUpdate");
			Coroutines.Resume(true);
			foreach (var d in destroyQueue.ToArray())
				if (d.at <= Time.time + 1e-5f) { destroyQueue.Remove(d); if (d.obj) DestroyNow(d.obj); }
		}
		static void Call(Component[] list, string method)
		{
			foreach (Component c in list)
				if (c.live && c.started && !c.destroyed)
				{
					System.Reflection.MethodInfo m = Messages.Find(c.GetType(), method, 0);
					if (m != null) Messages.Invoke(m, c, null);
				}
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			do Frame(); while (Time.time + 1e-5f < end && !quitRequested);
		}

		public static void SetMouseButton(int button, bool down) => Input.SetButton(button, down);
		public static void PressButton(string buttonName) => Input.Press(buttonName);
		public static void PressKey(KeyCode key) => Input.PressKey(key);

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { work = () => LoadLevel(name) };
			pendingOps.Add(op);
			return op;
		}

		// Closes the open scene (all but DontDestroyOnLoad objects), builds the named one asleep, then brings it alive.
		internal static void LoadLevel(string name)
		{
			int start = held.Count;
			bool ok = false;
			holdDepth++;
			try { ok = sceneBuilder != null && sceneBuilder(name); }
			catch (Exception e) { Debug.LogException(e); }
			finally { holdDepth--; }
			List<GameObject> made = TakeHeld(start);
			if (!ok)
			{
				foreach (GameObject go in made) go.destroyed = true;
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in AllObjects())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			loadedLevelName = name;
			// Scene indices are handed out in order of first load, with LoadingScene fixed at 0,
			// unlike Unity, which takes a scene's index from the build settings list.
			if (!levelIndex.TryGetValue(name, out int level)) levelIndex[name] = level = levelIndex.Count;
			Wake(made);
			foreach (GameObject go in AllObjects())
				if (go.activeInHierarchy) Messages.Send(go, "OnLevelWasLoaded", level, true, SendMessageOptions.DontRequireReceiver);
		}
	}
}

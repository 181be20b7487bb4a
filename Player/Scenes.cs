// The scenes that the code loads by name: a builder per scene makes the objects its scene file would hold; helpers to make them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Player
{
	// Marks a static method of Scenes as the builder of the named scenes; it may take the scene name as its one parameter.
	[AttributeUsage(AttributeTargets.Method)]
	sealed class SceneAttribute : Attribute
	{
		public readonly string[] names;
		public SceneAttribute(params string[] names) { this.names = names; }
	}

	static partial class Scenes
	{
		public const string Boot = "LoadingScene";

		static Dictionary<string, MethodInfo> builders;

		// The builder of each scene name.
		static Dictionary<string, MethodInfo> Builders
		{
			get
			{
				if (builders == null)
				{
					builders = new Dictionary<string, MethodInfo>();
					foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						foreach (SceneAttribute a in m.GetCustomAttributes<SceneAttribute>())
							foreach (string n in a.names) builders[n] = m;
				}
				return builders;
			}
		}

		public static bool Has(string name) => Builders.ContainsKey(name);

		// Engine.sceneBuilder: makes the named scene's objects; false when no builder knows the name.
		public static bool Build(string name)
		{
			if (!Builders.TryGetValue(name, out MethodInfo builder)) return false;
			try { builder.Invoke(null, builder.GetParameters().Length == 1 ? new object[] { name } : null); }
			catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		// An object, under parent when one is given (local position zero).
		public static GameObject Obj(string name, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			return go;
		}

		// An object with one component, returned for its fields to be filled.
		public static T Obj<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

		public static UILabel Label(string name, GameObject parent, string text)
		{
			UILabel label = Obj<UILabel>(name, parent);
			label.text = text;
			return label;
		}

		// A label with a fixed text: its UILocalize sets it to key's text in the chosen language, and again when the language changes.
		public static UILabel Localized(string name, GameObject parent, string key)
		{
			UILabel label = Label(name, parent, "");
			label.gameObject.AddComponent<UILocalize>().key = key;
			return label;
		}

		// A button (on its widget, as NGUI's are) whose onClick calls target's method, as a button wired in the inspector does.
		public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
		{
			UIButton button = Obj<UIWidget>(name, parent).gameObject.AddComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate(target, method));
			return button;
		}

		// The scene's Fader: a full-screen black widget whose FaderTween fades it out on Start (every scene has one).
		public static Fader Fader(GameObject parent = null)
		{
			Fader fader = Obj<Fader>("Fader", parent);
			fader.gameObject.AddComponent<UIWidget>().color = Color.black;
			fader.tween = fader.gameObject.AddComponent<FaderTween>();
			fader.tween.from = 1f;
			fader.tween.to = 0f;
			fader.tween.duration = 0.5f;
			return fader;
		}

		// A prefab: the objects made by fill are in no scene and only their Instantiate copies run.
		public static GameObject Prefab(string name, Action<GameObject> fill) =>
			Engine.Prefab(() => { GameObject go = Obj(name); fill(go); return go; });

		// A window on go: a panel that its TweenAlpha (field tweenAlpha) fades in and out, with its frame (field ramka) shut until the window opens.
		public static T Window<T>(GameObject go) where T : Component
		{
			T w = go.AddComponent<T>();
			go.AddComponent<UIPanel>().alpha = 0f;
			TweenAlpha tween = go.AddComponent<TweenAlpha>();
			tween.from = 0f;
			tween.duration = 0.3f;
			tween.enabled = false;
			GameObject ramka = Obj<UIWidget>("Ramka", go).gameObject;
			ramka.SetActive(false);
			foreach (FieldInfo f in typeof(T).GetFields())
				if (string.Equals(f.Name, "tweenAlpha", StringComparison.OrdinalIgnoreCase)) f.SetValue(w, tween);
				else if (string.Equals(f.Name, "ramka", StringComparison.OrdinalIgnoreCase)) f.SetValue(w, ramka);
			return w;
		}

		// Three stars (UIStars counts its first slider as the third star), each with its scale tween and particles.
		public static UIStars Stars(string name, GameObject parent)
		{
			UIStars s = Obj<UIStars>(name, parent);
			s.sliderStar_1 = Obj<UISlider>("Star_3", s.gameObject);
			s.sliderStar_2 = Obj<UISlider>("Star_2", s.gameObject);
			s.sliderStar_3 = Obj<UISlider>("Star_1", s.gameObject);
			s.ts_1 = s.sliderStar_1.gameObject.AddComponent<TweenScale>();
			s.ts_2 = s.sliderStar_2.gameObject.AddComponent<TweenScale>();
			s.ts_3 = s.sliderStar_3.gameObject.AddComponent<TweenScale>();
			s.ts_1.enabled = s.ts_2.enabled = s.ts_3.enabled = false;
			s.ps1 = Obj<ParticleSystem>("Ps_1", s.gameObject);
			s.ps2 = Obj<ParticleSystem>("Ps_2", s.gameObject);
			s.ps3 = Obj<ParticleSystem>("Ps_3", s.gameObject);
			return s;
		}

		// A FireFinishLogic (the level's end fire, the old progress window) with its trail prefab, and the trails the scene holds made from it (its "Create Trail" menu); GameLogic makes the Gameplay's.
		public static void FireFinish(string name, GameObject parent = null, int trails = 0)
		{
			FireFinishLogic fire = Obj<FireFinishLogic>(name, parent);
			fire.transform.localScale = Vector3.one * (2f / Screen.height); // as under NGUI's UIRoot, a local unit is a screen pixel (the trails time their flights by it)
			fire.trailPrefab = GameplayScene.Babelki(Obj("FireTrail", fire.gameObject), null);
			fire.trailPrefab.gameObject.SetActive(false);
			for (int i = 0; i < trails; i++) fire.CreateNewTrail();
		}

		// A ScriptableObject asset: its fields are filled first, then it gets Awake and OnEnable, as a loaded asset does.
		public static T Asset<T>(string name, Action<T> fill) where T : ScriptableObject, new()
		{
			T asset = new T { name = name };
			fill(asset);
			foreach (string message in new[] { "Awake", "OnEnable" })
				for (Type t = typeof(T); t != typeof(ScriptableObject); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m == null) continue;
					m.Invoke(asset, null);
					break;
				}
			return asset;
		}

		// Fills target's empty AudioClip fields with the clips named after them (blank placeholders: nothing is played),
		// and its AudioSource fields with sources on child objects of sourceParent named after them.
		public static void Sounds(MonoBehaviour target, GameObject sourceParent = null)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(AudioSource) && sourceParent != null && f.GetValue(target) == null)
				{
					AudioSource source = Obj<AudioSource>(f.Name, sourceParent);
					source.clip = Resources.Load<AudioClip>(f.Name);
					source.loop = true;
					source.playOnAwake = false;
					f.SetValue(target, source);
				}
				else if (f.FieldType == typeof(AudioClip) && f.GetValue(target) == null)
					f.SetValue(target, Resources.Load<AudioClip>(f.Name));
				else if (f.FieldType == typeof(AudioClip[]) && f.GetValue(target) is AudioClip[] clips)
					for (int i = 0; i < clips.Length; i++)
						if (clips[i] == null) clips[i] = Resources.Load<AudioClip>(f.Name + "_" + i);
			}
		}
	}
}

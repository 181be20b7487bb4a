// Stand-in for Unity's Resources: what the Player registered under a path, else a blank placeholder for art.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, which gives null for a path with nothing at it, Load here gives a blank for
	/// the listed art types, cached so each path and type always gets the same object; UnloadAsset
	/// and UnloadUnusedAssets free nothing.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
		static readonly Type[] art = { typeof(Sprite), typeof(Texture2D), typeof(Texture), typeof(Material), typeof(AudioClip), typeof(Font) };

		public static void Register(string path, Object asset) => registered[path] = asset;

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (registered.TryGetValue(path, out Object found))
			{
				if (systemTypeInstance.IsInstanceOfType(found)) return found;
				if (found is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
			}
			if (Array.IndexOf(art, systemTypeInstance) < 0) return null;
			if (placeholders.TryGetValue((path, systemTypeInstance), out Object blank)) return blank;
			blank = systemTypeInstance == typeof(Material) ? new Material((Shader)null) : (Object)Activator.CreateInstance(systemTypeInstance);
			blank.name = path;
			return placeholders[(path, systemTypeInstance)] = blank;
		}
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}
}

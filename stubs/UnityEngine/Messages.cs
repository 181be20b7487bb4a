// Stand-in for Unity's calls by method name: player-loop callbacks, SendMessage/BroadcastMessage, Invoke; exceptions are logged and swallowed.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name taking argCount parameters (0 or 1), or for argCount -1 either.
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			if (cache.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (argCount == n || (argCount == -1 && n <= 1)) { found = m; break; }
				}
			return cache[(type, name, argCount)] = found;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		// Calls the method with value when it takes one parameter, without when it takes none.
		internal static object Call(object target, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(target.GetType(), name, hasValue ? 1 : 0) ?? Find(target.GetType(), name, -1);
			if (m == null) return null;
			return Invoke(m, target, m.GetParameters().Length == 1 ? new[] { value } : null);
		}

		internal static bool CallIfDefined(object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			if (m == null) return false;
			Invoke(m, target, null);
			return true;
		}

		// As in Unity, inactive objects get no messages.
		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Find(c.GetType(), name, hasValue ? 1 : 0) ?? Find(c.GetType(), name, -1);
				if (m == null) continue;
				received = true;
				Invoke(m, c, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (Transform t in go.GetComponentsInChildren<Transform>()) all.Add(t.gameObject);
			// The options argument is ignored and a missing receiver is never reported; Unity logs
			// an error for BroadcastMessage with RequireReceiver when no receiver is found.
			foreach (GameObject g in all) Send(g, name, value, hasValue, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// Stand-in for Unity's UnityEngine.Object: identity, name, fake-null of destroyed objects, Destroy, Instantiate, FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int instanceId = NextId();
		internal static int NextId() => ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value ?? ""; }
		public int GetInstanceID() => instanceId;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && !exists.destroyed;
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x, yNull = !y;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
		public override int GetHashCode() => instanceId;

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (obj) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The root of the hierarchy is marked even when the target is a child; Unity only
			// keeps root objects and logs a warning for a child.
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, default, default);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindLive(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(Engine.FindLive(type));
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
	}
}

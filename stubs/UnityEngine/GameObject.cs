// Stand-in for Unity's GameObject: components, active state, name, tag, layer, messages by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, isPrefab, inWorld, keepOnLoad;
		Transform trans;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
		/// Tag Manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			trans = new Transform();
			AttachComponent(trans);
		}

		public Transform transform => trans;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (trans.parent == null || trans.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelfValue == value || destroyed) return;
			activeSelfValue = value;
			Engine.Refresh(this, true);
		}

		internal void AttachComponent(Component c)
		{
			c.go = this;
			components.Add(c);
		}
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return trans;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			Engine.Refresh(this, false);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T GetComponentInChildren<T>() { T[] all = Collect<T>(true, false, false); return all.Length > 0 ? all[0] : default; }
		public T[] GetComponentsInChildren<T>() => Collect<T>(true, false, false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(true, includeInactive, false);
		public T GetComponentInParent<T>() { T[] all = Collect<T>(false, false, true); return all.Length > 0 ? all[0] : default; }

		T[] Collect<T>(bool children, bool includeInactive, bool parents)
		{
			List<T> found = new List<T>();
			if (parents)
			{
				for (Transform t = trans; t != null; t = t.parent)
					if (t.gameObject.activeInHierarchy || includeInactive) Add(t.gameObject, found);
			}
			else if (children) Walk(this, found, includeInactive);
			else Add(this, found);
			return found.ToArray();
		}
		static void Add<T>(GameObject go, List<T> found)
		{
			foreach (Component c in go.components) if (!c.destroyed && c is T t) found.Add(t);
		}
		static void Walk<T>(GameObject go, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			Add(go, found);
			foreach (Transform child in go.trans.children) Walk(child.gameObject, found, includeInactive);
		}

		/// <summary>
		/// Only the object's own name is compared, while Unity also accepts a path such as
		/// "Parent/Child" and matches it against the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.AllObjects())
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}

		public void SendMessage(string methodName) => Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, true, options);
		public void BroadcastMessage(string methodName) => Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Messages.Broadcast(this, methodName, null, false, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Messages.Broadcast(this, methodName, parameter, true, options);
	}
}

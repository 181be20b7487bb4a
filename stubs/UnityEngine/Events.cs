// Stand-in for Unity's UnityEngine.Events: UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public abstract class UnityEventBase { }

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		/// <summary>
		/// Only runtime listeners run here; Unity also calls persistent ones.
		/// </summary>
		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}

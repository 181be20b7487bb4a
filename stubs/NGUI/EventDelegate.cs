// Stands in for NGUI's EventDelegate: a target's method called by name, or a callback; lists of them run when their event happens.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	public bool oneShot = false;

	[NonSerialized] Callback mRawCallback;
	[NonSerialized] MethodInfo mMethod;
	[NonSerialized] Type mMethodType;

	EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target { get => mTarget; set { mTarget = value; mRawCallback = null; mMethod = null; } }
	public string methodName { get => mMethodName; set { mMethodName = value; mRawCallback = null; mMethod = null; } }

	// A callback whose target is a MonoBehaviour is kept as target and method name, as NGUI does; others stay a raw callback.
	void Set(Callback call)
	{
		if (call == null) return;
		if (call.Target is MonoBehaviour mb) { mTarget = mb; mMethodName = call.Method.Name; }
		else mRawCallback = call;
	}

	bool SameAs(EventDelegate other) =>
		mRawCallback != null ? mRawCallback.Equals(other.mRawCallback)
		: other.mRawCallback == null && ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;

	// Runs the callback, or the target's parameterless method of that name; a destroyed target is skipped.
	public bool Execute()
	{
		if (mRawCallback != null) { mRawCallback(); return true; }
		if (!mTarget || string.IsNullOrEmpty(mMethodName)) return false;
		Type type = mTarget.GetType();
		if (mMethod == null || mMethodType != type)
		{
			mMethodType = type;
			mMethod = null;
			for (Type t = type; t != null && mMethod == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == mMethodName && m.GetParameters().Length == 0) { mMethod = m; break; }
			if (mMethod == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + type); return false; }
		}
		try { mMethod.Invoke(mTarget, null); }
		catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	public override string ToString() => mRawCallback != null ? "[delegate]" : (mTarget ? mTarget.GetType().Name : "[none]") + "/" + mMethodName;

	// Runs every delegate of the list (a copy of it, so the handlers may change the list); one-shot ones are removed after their call.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null) continue;
			try { del.Execute(); }
			catch (Exception e) { Debug.LogException(e); }
			if (del.oneShot) list.Remove(del);
		}
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) => Add(list, ev, ev.oneShot);
	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate del in list) if (del != null && del.SameAs(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}
}

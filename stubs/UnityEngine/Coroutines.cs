// Stand-in for Unity's coroutines and yield instructions: WaitForSeconds, WaitForEndOfFrame, nested routines, AsyncOperation, WWW, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Action work;
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1 here; Unity's also reports progress part of the way through a load.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
	}

	public class WWW : CustomYieldInstruction
	{
		/// <summary>
		/// Only a local file is read, all of it in the constructor, so the object is done at once;
		/// a web address fails and sets error, unlike Unity's WWW, which downloads it over the
		/// network across frames.
		/// </summary>
		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; bytes = new byte[0]; }
		}
		public byte[] bytes { get; }
		public string error { get; }
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public bool isDone => true;
		public override bool keepWaiting => false;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal float resumeAt;
		internal int steppedFrame = -1;
		internal bool done;
		internal Coroutine waiter;
	}

	static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		class Invocation { public MonoBehaviour owner; public string method; public float at; }
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running) if (c.owner == (object)owner && !c.done && match(c)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			c.waitFor = null;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			c.waitFor = y;
			if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			else if (y is IEnumerator e && !(y is CustomYieldInstruction))
			{
				Coroutine child = Start(c.owner, e, null);
				c.waitFor = child;
				if (child != null && !child.done) child.waiter = c;
			}
			else if (y is Coroutine child && !child.done) child.waiter = c;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			Coroutine w = c.waiter;
			if (w != null && !w.done && w.waitFor == c) Step(w);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object y = c.waitFor;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.steppedFrame == Time.frameCount) return false;
			switch (y)
			{
				case WaitForSeconds _: return Time.time + 1e-5f >= c.resumeAt;
				case Coroutine child: return child.done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction custom: return !custom.keepWaiting;
				default: return true;
			}
		}

		// Resumes every coroutine whose wait is over (the endOfFrame pass resumes those waiting for WaitForEndOfFrame).
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (!c.done && !c.owner) c.done = true;
				if (!c.done && Ready(c, endOfFrame)) Step(c);
			}
			running.RemoveAll(c => c.done);
			if (endOfFrame) return;
			invokes.RemoveAll(i => !i.owner);
			foreach (Invocation i in invokes.ToArray())
				if (Time.time + 1e-5f >= i.at && invokes.Remove(i)) Messages.Call(i.owner, i.method, null, false);
		}

		// Coroutines of a behaviour end when its object is deactivated or it is destroyed.
		internal static void StopOwnedBy(MonoBehaviour owner) => Stop(owner, c => true);

		// As in Unity, an Invoke still fires while its behaviour is disabled or inactive, not once it is destroyed.
		internal static void Invoke(MonoBehaviour owner, string method, float time) =>
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
	}
}

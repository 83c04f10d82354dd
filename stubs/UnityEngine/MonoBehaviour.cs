// Stand-in for the Unity engine (UnityEngine): MonoBehaviour life cycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		// Is the coroutine due in this phase (endOfFrame: the WaitForEndOfFrame phase)?
		internal bool Due(bool endOfFrame)
		{
			if (done) return false;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is Coroutine c) return c.done;
			return Time.frameCount > frame;
		}

		// Runs to the next yield; nested IEnumerators run inside.
		internal void Step()
		{
			while (!done)
			{
				if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy) { done = true; return; }
				if (stack.Count == 0) { done = true; return; }
				var e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator ie) { stack.Push(ie); continue; }
				wait = y;
				frame = Time.frameCount;
				if (y is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		// Life-cycle message by name (any access); IEnumerator results run as coroutines.
		internal void CallLife(string name, object arg = null, bool hasArg = false)
		{
			if (Messages.Methods(GetType(), name).Length > 0) Messages.Call(this, name, arg, hasArg);
		}

		internal override void Refresh(bool act)
		{
			if (destroyed) return;
			if (act && !awoken) { awoken = true; CallLife("Awake"); if (destroyed) return; act = go.activeInHierarchy; }
			bool should = act && enabledState;
			if (should != live)
			{
				live = should;
				CallLife(should ? "OnEnable" : "OnDisable");
			}
			if (!act) StopAllCoroutines();
		}

		internal override void OnRemoved()
		{
			if (live) { live = false; CallLife("OnDisable"); }
			if (awoken) CallLife("OnDestroy");
			StopAllCoroutines();
		}

		// ---- coroutines
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (go == null || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			coroutines.Add(c);
			EngineHost.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

	}
}

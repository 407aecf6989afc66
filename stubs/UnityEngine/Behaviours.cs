// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour, coroutines, invokes and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledSelf = true;
		public bool enabled
		{
			get => enabledSelf;
			set { if (enabledSelf == value) return; enabledSelf = value; if (this is MonoBehaviour b) Host.EnabledChanged(b); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledState;
		internal Host.Messages msg;
		internal Action update, lateUpdate;
		internal void Init()
		{
			msg = Host.MessagesOf(GetType());
			if (msg.Update != null) update = (Action)msg.Update.CreateDelegate(typeof(Action), this);
			if (msg.LateUpdate != null) lateUpdate = (Action)msg.LateUpdate.CreateDelegate(typeof(Action), this);
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Host.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return Host.StartCoroutine(this, (IEnumerator)Host.Invoke(this, m, args), methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in Host.coroutines) if (c.owner == this && c.name == methodName) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		/// <summary>
		/// When an invoke comes due for a name with no matching method, it is skipped silently,
		/// whereas Unity logs that the method couldn't be called.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Invocation { owner = this, name = methodName, at = Host.time + time, rate = repeatRate });
		public void CancelInvoke() { foreach (Host.Invocation i in Host.invokes) if (i.owner == this) i.dead = true; }
		public void CancelInvoke(string methodName) { foreach (Host.Invocation i in Host.invokes) if (i.owner == this && i.name == methodName) i.dead = true; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// progress is only ever 0 or 1, and a scene load sets isDone at the end of the Step that
		/// runs it; Unity reports gradual progress.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		object wait;
		double at;
		long yieldFrame;

		internal bool Ready() => wait switch
		{
			Coroutine c => c.done,
			AsyncOperation a => a.isDone,
			WaitForSeconds => Host.time >= at - 1e-6,
			_ => Host.frame > yieldFrame
		};

		internal void Resume()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { done = true; Host.Report(e); return; }
			if (!more) { done = true; return; }
			yieldFrame = Host.frame;
			wait = routine.Current;
			if (wait is WaitForSeconds w) at = Host.time + w.seconds;
			else if (wait is IEnumerator e) wait = Host.StartCoroutine(owner, e, null);
		}
	}
}

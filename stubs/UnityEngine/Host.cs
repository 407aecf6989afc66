// Stand-in for the Unity engine (UnityEngine): the host loop (scenes, frames, lifecycle), Time, Application, Screen, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static double time;
		internal static long frame;
		internal static bool building;
		static int pendingLoad = -1;
		static AsyncOperation pendingOp;
		static GameObject[] buffer = new GameObject[64];
		public static int loadedScene = -1;
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal sealed class Invocation { public MonoBehaviour owner; public string name; public double at; public float rate; public bool dead; }
		/// <summary>
		/// Only these eight messages are looked up and dispatched; Unity sends many more, among
		/// them FixedUpdate, collision and application messages, which a script can declare here
		/// but will never receive.
		/// </summary>
		internal sealed class Messages { public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter2D; }

		public static void RegisterScene(int index, Action build) => scenes[index] = build;
		public static IEnumerable<GameObject> AllObjects => objects.ToArray();

		public static void MakeAsset(GameObject go)
		{
			go.transform.SetParent(null, true);
			Unregister(go);
			go.keep = true;
		}
		static void Unregister(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform c in go.transform.children) Unregister(c.go);
		}

		public static void LoadScene(int index)
		{
			if (!scenes.TryGetValue(index, out Action build)) throw new ArgumentException("Scene " + index + " is not registered");
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentT == null && !go.keep) DestroyNow(go);
			int first = objects.Count;
			building = true;
			try { build(); } finally { building = false; }
			loadedScene = index;
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.inScene && go.activeInHierarchy)
					for (int i = 0; i < go.components.Count; i++) if (go.components[i] is MonoBehaviour b) Wake(b);
		}

		/// <summary>
		/// One Step is one frame of fixed length, with no FixedUpdate pass and no rendering as in
		/// Unity: Start for pending behaviours, Physics2D, Update, coroutines, invokes, LateUpdate,
		/// due destroys, then any scene load requested during the frame.
		/// </summary>
		public static void Step()
		{
			frame++;
			time += Time.deltaTime;
			Input.NextFrame();
			int n = Snapshot();
			Each(n, StartMessage);
			Physics2D.Step();
			Each(n, b => { StartMessage(b); if (b.update != null && b.enabledState) Safe(b.update); });
			n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = coroutines[i];
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.inScene) c.done = true;
				else if (c.Ready()) c.Resume();
			}
			coroutines.RemoveAll(c => c.done);
			n = invokes.Count;
			for (int i = 0; i < n; i++)
			{
				Invocation v = invokes[i];
				if (v.dead || time < v.at - 1e-6) continue;
				if (v.owner.destroyed) { v.dead = true; continue; }
				if (v.rate > 0) v.at += v.rate; else v.dead = true;
				CallByName(v.owner, v.name, null);
			}
			invokes.RemoveAll(v => v.dead);
			Each(n = Snapshot(), b => { if (b.lateUpdate != null && b.started) Safe(b.lateUpdate); });
			Array.Clear(buffer, 0, n);
			for (int i = 0; i < destroys.Count; i++)
				if (time >= destroys[i].at - 1e-6) { Object o = destroys[i].obj; destroys.RemoveAt(i--); if (!o.destroyed) DestroyNow(o); }
			if (pendingLoad >= 0)
			{
				int s = pendingLoad; AsyncOperation op = pendingOp;
				pendingLoad = -1; pendingOp = null;
				LoadScene(s);
				if (op != null) op.isDone = true;
			}
		}

		/// <summary>
		/// Frames are counted as seconds × 60, rounded, so Run(0.5f) steps 30 frames; wall-clock
		/// time plays no part.
		/// </summary>
		public static void Run(float seconds) { for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step(); }

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; go.inScene = false; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); exceptions.Clear();
			pendingLoad = -1; pendingOp = null; loadedScene = -1;
			time = 0; frame = 0; Time.timeScale = 1;
			Input.Clear(); Physics2D.Clear();
		}

		static void Each(int n, Action<MonoBehaviour> f)
		{
			for (int i = 0; i < n; i++)
				for (int j = 0; j < buffer[i].components.Count && buffer[i].inScene; j++)
					if (buffer[i].components[j] is MonoBehaviour b && b.enabledState) f(b);
		}

		static int Snapshot()
		{
			int n = objects.Count;
			if (buffer.Length < n) buffer = new GameObject[n * 2];
			objects.CopyTo(buffer);
			return n;
		}

		internal static void RequestLoad(int index, AsyncOperation op) { pendingLoad = index; pendingOp = op; }

		internal static void Register(GameObject go, bool tree = false)
		{
			go.inScene = true;
			objects.Add(go);
			if (tree) foreach (Transform c in go.transform.children) Register(c.go, true);
		}

		internal static void Spawned(GameObject copy)
		{
			Register(copy, true);
			if (!building && copy.activeInHierarchy) Activate(copy);
		}

		internal static void Added(MonoBehaviour b) { if (b.go.inScene && !building && b.go.activeInHierarchy) Wake(b); }

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || !go.inScene) return;
			if (!now) Deactivate(go);
			else if (!building) Activate(go);
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (b.go == null || !b.go.inScene) return;
			if (!b.enabledSelf) { if (b.enabledState) { b.enabledState = false; Call(b, b.msg.OnDisable); } }
			else if (!building && b.go.activeInHierarchy) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.destroyed || !b.go.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, b.msg.Awake); }
			if (b.enabledSelf && !b.enabledState && !b.destroyed && b.go.activeInHierarchy) { b.enabledState = true; Call(b, b.msg.OnEnable); }
		}

		static void Activate(GameObject go)
		{
			for (int i = 0; i < go.components.Count; i++) if (go.components[i] is MonoBehaviour b) Wake(b);
			foreach (Transform c in go.transform.children.ToArray())
				if (c.go.activeSelf && go.activeInHierarchy && c.parentT == go.transform) Activate(c.go);
		}

		static void Deactivate(GameObject go)
		{
			for (int i = 0; i < go.components.Count; i++)
				if (go.components[i] is MonoBehaviour b)
				{
					StopCoroutines(b);
					if (b.enabledState) { b.enabledState = false; Call(b, b.msg.OnDisable); }
				}
			foreach (Transform c in go.transform.children.ToArray()) if (c.go.activeSelf && !c.go.activeInHierarchy) Deactivate(c.go);
		}

		internal static void StopCoroutines(MonoBehaviour b) { foreach (Coroutine c in coroutines) if (c.owner == b) c.done = true; }

		static void StartMessage(MonoBehaviour b)
		{
			if (b.started) return;
			b.started = true;
			if (b.msg.Start != null && Invoke(b, b.msg.Start, null) is IEnumerator e) StartCoroutine(b, e, null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!b.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started: '" + b.name + "' is inactive"); return null; }
			Coroutine c = new Coroutine { owner = b, routine = routine, name = name };
			coroutines.Add(c);
			c.Resume();
			return c;
		}

		internal static void QueueDestroy(Object o, float t) => destroys.Add((o, time + t));

		internal static void DestroyNow(Object o)
		{
			if (o is GameObject go)
			{
				if (go.inScene && go.activeInHierarchy) Deactivate(go);
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				Kill(go);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b) Finish(b);
				c.go?.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}
		static void Kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Finish(b);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			if (go.inScene) objects.Remove(go);
			go.inScene = false;
			foreach (Transform c in go.transform.children.ToArray()) Kill(c.go);
		}
		static void Finish(MonoBehaviour b)
		{
			if (b.destroyed) return;
			StopCoroutines(b);
			foreach (Invocation i in invokes) if (i.owner == b) i.dead = true;
			if (b.enabledState) { b.enabledState = false; Call(b, b.msg.OnDisable); }
			if (b.awoken) Call(b, b.msg.OnDestroy);
			b.destroyed = true;
		}

		// Reflection, cached per type.
		static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static Messages MessagesOf(Type t)
		{
			if (messages.TryGetValue(t, out Messages m)) return m;
			m = new Messages();
			foreach (FieldInfo f in typeof(Messages).GetFields())
			{
				MethodInfo mi = Find(t, f.Name, f.Name == "OnTriggerEnter2D" ? 1 : 0);
				if (mi != null && mi.GetParameters().Length == (f.Name == "OnTriggerEnter2D" ? 1 : 0) &&
					(f.Name == "Start" || mi.ReturnType == typeof(void))) f.SetValue(m, mi);
			}
			return messages[t] = m;
		}

		internal static MethodInfo Find(Type t, string name, int args)
		{
			if (!methods.TryGetValue((t, name), out MethodInfo[] ms))
			{
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
					foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition && !l.Exists(o => o.GetBaseDefinition() == mi.GetBaseDefinition())) l.Add(mi);
				methods[(t, name)] = ms = l.ToArray();
			}
			foreach (MethodInfo mi in ms) if (mi.GetParameters().Length == args) return mi;
			return ms.Length > 0 ? ms[0] : null;
		}

		internal static bool CallByName(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
				args = new[] { arg };
			}
			object r = Invoke(b, m, args);
			if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) StartCoroutine(b, e, null);
			return true;
		}

		static void Call(MonoBehaviour b, MethodInfo m) { if (m != null) Invoke(b, m, null); }

		internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		static void Safe(Action a) { try { a(); } catch (Exception e) { Report(e); } }

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine("[exception] " + e);
		}

		internal static void TriggerEnter(GameObject go, Collider2D other)
		{
			for (int i = 0; i < go.components.Count; i++)
				if (go.components[i] is MonoBehaviour b && !b.destroyed && b.msg.OnTriggerEnter2D != null) Invoke(b, b.msg.OnTriggerEnter2D, new object[] { other });
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// deltaTime is fixed at timeScale / 60, about 0.0167 at scale 1, rather than measured from
		/// the real frame time as in Unity, and smoothDeltaTime simply repeats it.
		/// </summary>
		public static float deltaTime => timeScale / 60f;
		public static float smoothDeltaTime => deltaTime;
		public static float time => (float)Host.time;
	}

	public static class Application
	{
		/// <summary>
		/// These three are settable here, with fixed defaults, while Unity's platform,
		/// systemLanguage and internetReachability are read-only and reflect the device.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// OpenURL only prints the address to standard output; Unity hands it to the system to
		/// open.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
		public static void LoadLevel(int index) => Host.RequestLoad(index, null);
		public static AsyncOperation LoadLevelAsync(int index) { AsyncOperation op = new AsyncOperation(); Host.RequestLoad(index, op); return op; }
	}

	public static class Screen
	{
		/// <summary>
		/// Screen size is a settable 720 × 1280 here, whereas Unity's width and height are
		/// read-only and report the real display.
		/// </summary>
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public static class Input
	{
		static readonly Queue<(Vector3 p, bool press)> queue = new Queue<(Vector3, bool)>();
		static bool down, up;
		public static Vector3 mousePosition { get; private set; }
		public static void QueuePress(Vector3 screen) => queue.Enqueue((screen, true));
		public static void QueueRelease(Vector3 screen) => queue.Enqueue((screen, false));
		/// <summary>
		/// Only one queued press or release is consumed per frame, and mousePosition moves only
		/// when an event is consumed; the button queries answer only for button 0, unlike Unity,
		/// which tracks the live pointer and several buttons.
		/// </summary>
		internal static void NextFrame()
		{
			down = up = false;
			if (queue.Count == 0) return;
			var e = queue.Dequeue();
			mousePosition = e.p;
			down = e.press; up = !e.press;
		}
		internal static void Clear() { queue.Clear(); down = up = false; }
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
	}
}

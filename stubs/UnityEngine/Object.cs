// Stand-in for the Unity engine (UnityEngine): Object (fake null, Instantiate, Destroy), Component and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;
		public virtual string name { get => objName; set => objName = value; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		/// <summary>
		/// Equals is plain reference equality here, so a destroyed object's Equals(null) is false
		/// although == null is true; Unity's Equals treats a destroyed object as equal to null.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj, float t = 0) { if (!IsNull(obj)) Host.QueueDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);

		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { Object o = (Object)original.MemberwiseClone(); o.name = original.name + "(Clone)"; return o; }
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<(Component, Component)> made = new List<(Component, Component)>();
			GameObject copy = CopyTree(src, map, made);
			copy.name = src.name + "(Clone)";
			foreach ((Component a, Component b) in made) CopyFields(map, a, b);
			copy.transform.localPosition = pos ?? src.transform.position;
			copy.transform.localRotation = rot ?? src.transform.rotation;
			Host.Spawned(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> made)
		{
			GameObject go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.activeSelf = src.activeSelf;
			map[src] = go; map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				map[c] = n; made.Add((c, n));
				go.Attach(n, true);
			}
			foreach (Transform ch in src.transform.children)
			{
				GameObject cc = CopyTree(ch.gameObject, map, made);
				cc.transform.parentT = go.transform; go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] CopiedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fs)) return fs;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
						l.Add(f);
			}
			return fieldCache[type] = l.ToArray();
		}

		static void CopyFields(Dictionary<Object, Object> map, Component src, Component dst)
		{
			if (dst is Behaviour b) b.enabledSelf = ((Behaviour)src).enabledSelf;
			foreach (FieldInfo f in CopiedFields(dst.GetType())) f.SetValue(dst, Remap(map, f.GetValue(src)));
		}

		/// <summary>
		/// References to objects inside the copied tree are redirected to their copies, and arrays
		/// and List&lt;T&gt; are copied element by element, but any other reference, such as a
		/// plain class instance or a Dictionary, is shared by original and clone; Unity gives the
		/// clone its own copy of [Serializable] classes and drops types it cannot serialize.
		/// </summary>
		static object Remap(Dictionary<Object, Object> map, object v)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				Array c = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < c.Length; i++) c.SetValue(Remap(map, c.GetValue(i)), i);
				return c;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) c.Add(Remap(map, e));
				return c;
			}
			return v;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public void SendMessage(string m, object arg = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => go.SendMessage(m, arg, o);
		public void SendMessage(string m, SendMessageOptions o) => go.SendMessage(m, o);
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}

// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tags, find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, keep;
		readonly Transform t;
		public Transform transform => t;
		public GameObject gameObject => this;
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (t.parentT == null || t.parentT.go.activeInHierarchy);
		/// <summary>
		/// Any string can be set and compared as a tag here, whereas Unity reports an error for a
		/// tag that is not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			t = new Transform();
			Attach(t, true);
			if (register) Host.Register(this);
		}

		internal void Attach(Component c, bool silent)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour b) { b.Init(); if (!silent) Host.Added(b); }
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) { Component c = (Component)Activator.CreateInstance(type); Attach(c, false); return c; }

		public T GetComponent<T>() { foreach (Component c in components) if (c is T x) return x; return default; }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			Host.ActiveChanged(this, was);
		}
		public bool CompareTag(string tag) => this.tag == tag;

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour b && !b.destroyed) got |= Host.CallByName(b, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}

// Stand-in for Unity's object model (UnityEngine): Object with Unity's null, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	[AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;
		public virtual string name { get => objectName; set => objectName = value; }
		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object obj ? this == obj : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		/// <summary>
		/// Accepts any tag text, unlike Unity, which rejects a tag not defined in the project.
		/// </summary>
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
		// Lets the stand-in's own components copy what MemberwiseClone would share.
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb && go != null && go.inScene && go.activeInHierarchy)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.time + time });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.time + time, rate = repeatRate, repeat = true });
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName));
		public Coroutine StartCoroutine(string methodName, object value) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value, true));
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, activeSelfFlag = true;
		internal Transform tr;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene, bool withTransform = true)
		{
			this.name = name;
			if (withTransform) { tr = new Transform(); tr.go = this; components.Add(tr); }
			if (inScene) { this.inScene = true; Engine.scene.Add(this); }
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => activeSelfFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return default;
		}
		public T GetComponentInChildren<T>()
		{
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in tr.children)
			{
				if (!child.go.activeInHierarchy) continue;
				T found = child.go.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.go = this;
			if (c is RectTransform rt)
			{
				rt.CopyFrom(tr);
				components[components.IndexOf(tr)] = rt;
				tr = rt;
				return c;
			}
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.SerializedDefaults(mb);
				if (inScene && activeInHierarchy) Engine.Wake(mb);
			}
			return c;
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			Dictionary<GameObject, bool> before = Engine.Tree(this).ToDictionary(g => g, g => g.activeInHierarchy);
			activeSelfFlag = value;
			if (!inScene) return;
			foreach (GameObject g in before.Keys.Where(g => g.activeInHierarchy != before[g]))
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (value && !mb.awoken) Engine.Wake(mb);
					else if (mb.enabled) Engine.Call(mb, value ? "OnEnable" : "OnDisable");
				}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (Deliver(methodName, value) == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			int n = 0;
			foreach (GameObject g in Engine.Tree(this)) if (g.activeInHierarchy) n += g.Deliver(methodName, value);
			if (n == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

		int Deliver(string methodName, object value)
		{
			if (destroyed || !activeInHierarchy) return 0;
			int n = 0;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				if (!Engine.Has(mb, methodName)) continue;
				n++;
				if (Engine.Call(mb, methodName, value, value != null) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			return n;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.scene.Where(g => g.tag == tag && g.activeInHierarchy && !g.destroyed).ToArray();
	}
}

// Stand-in for the Unity engine's player loop (UnityEngine): the scene, the frame loop, Invoke, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	/// <summary>The host's handle on the stand-in: the frame loop, the scene and prefabs.</summary>
	public static class Engine
	{
		public const float Step_seconds = 0.02f;
		internal static double time;
		internal static int frame;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		const double Eps = 1e-4;

		internal class Invocation { public MonoBehaviour target; public string method; public double due; public float rate; public bool repeat; }

		/// <summary>A GameObject kept outside the scene: Instantiate puts its copies into the scene.</summary>
		public static GameObject Prefab(string name) => new GameObject(name, false);

		public static void Reset()
		{
			foreach (GameObject g in scene.ToList()) if (!g.destroyed && g.transform.parentT == null) DestroyNow(g);
			scene.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear();
			time = 0; frame = 0;
			Input.Clear(); GUI.labels.Clear(); Application.Clear(); Physics.touching.Clear();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Step_seconds);
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Step()
		{
			foreach (MonoBehaviour mb in Live())
				if (!mb.started)
				{
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
				}
			// FixedUpdate runs exactly once per Step here, each Step lasting Step_seconds; Unity
			// runs FixedUpdate on its own fixed timestep, zero or several times in a frame.
			Broadcast("FixedUpdate");
			Physics.Pass();
			Broadcast("Update");
			foreach (Invocation inv in invokes.ToList())
			{
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				if (inv.due > time + Eps || !Runs(inv.target)) continue;
				if (inv.repeat) inv.due += inv.rate; else invokes.Remove(inv);
				Call(inv.target, inv.method);
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
				// Here an owner whose object is inactive only pauses its coroutines, which resume
				// when the object is active again; Unity stops a MonoBehaviour's coroutines when
				// its GameObject is deactivated.
				if (c.frame < frame && c.owner.gameObject.activeInHierarchy && Ready(c)) Advance(c);
			}
			foreach (Animator a in Components<Animator>()) a.Advance(Step_seconds);
			Broadcast("LateUpdate");
			foreach (Camera cam in Components<Camera>()) foreach (MonoBehaviour mb in cam.gameObject.components.OfType<MonoBehaviour>().Where(Runs)) Call(mb, "OnPreRender");
			GUI.labels.Clear();
			// OnGUI is called once per Step here; Unity can call it several times a frame, once
			// per GUI event such as layout and repaint.
			Broadcast("OnGUI");
			foreach (var d in doomed.ToList()) if (d.due <= time + Eps) { doomed.Remove(d); DestroyNow(d.obj); }
			time += Step_seconds;
			frame++;
		}

		static bool Runs(MonoBehaviour mb) => mb.enabled && !mb.destroyed && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
		static List<MonoBehaviour> Live() => scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Runs).ToList();
		internal static List<T> Components<T>() where T : Component =>
			scene.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !(c is Behaviour b) || b.enabled).ToList();
		static void Broadcast(string method)
		{
			foreach (MonoBehaviour mb in Live()) if (mb.started && Runs(mb)) Call(mb, method);
		}

		// ---- calls by name
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
			return methods[(type, name)] = list.ToArray();
		}
		internal static bool Has(MonoBehaviour mb, string name) => Find(mb.GetType(), name).Length > 0;
		internal static object Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo[] found = Find(mb.GetType(), name);
			MethodInfo withArg = found.FirstOrDefault(m => m.GetParameters().Length == 1 && hasArg &&
				(arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			MethodInfo plain = found.FirstOrDefault(m => m.GetParameters().Length == 0);
			try
			{
				if (withArg != null) return withArg.Invoke(mb, new[] { arg });
				if (plain != null) return plain.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			if (found.Length > 0) Debug.LogError(name + " on " + mb.GetType().Name + " does not take " + arg);
			return null;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static bool Ready(Coroutine c) => c.wait switch
		{
			WaitForSeconds _ => time + Eps >= c.until,
			WWW www => www.isDone,
			Coroutine inner => inner.done,
			_ => true,
		};
		static void Advance(Coroutine c)
		{
			c.frame = frame;
			if (!c.routine.MoveNext()) { c.done = true; return; }
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
		}

		// ---- scene
		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToList()) foreach (GameObject d in Tree(child.go)) yield return d;
		}
		internal static void SetInScene(GameObject g, bool inScene)
		{
			foreach (GameObject d in Tree(g))
			{
				if (d.inScene == inScene) continue;
				d.inScene = inScene;
				if (inScene) scene.Add(d); else scene.Remove(d);
			}
		}
		// As Unity's serializer does: a script's serialized strings, arrays and lists start empty, not null.
		internal static void SerializedDefaults(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(mb) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(mb, string.Empty);
					else if (ft.IsArray) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(ft));
				}
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			// Instantiating a component here returns a shallow copy of that component alone;
			// Unity's Instantiate of a component clones its whole GameObject and returns the
			// copy's matching component.
			if (!(original is GameObject src)) return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(src, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			SetInScene(copy, true);
			foreach (GameObject g in Tree(copy).ToList())
				if (g.activeInHierarchy) foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) if (!mb.awoken) Wake(mb);
			return copy;
		}
		static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, false, false) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
			map[src] = g;
			foreach (Component c in src.components.Where(c => !c.destroyed))
			{
				Component k;
				if (c is Transform t)
				{
					Transform nt = t is RectTransform r ? new RectTransform { sizeDelta = r.sizeDelta } : new Transform();
					nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
					g.tr = nt; k = nt;
				}
				else
				{
					k = (Component)c.ShallowCopy();
					if (k is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
					k.AfterClone();
				}
				k.go = g;
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = Copy(child.go, map);
				cg.tr.parentT = g.tr;
				g.tr.children.Add(cg.tr);
			}
			return g;
		}
		// Fields that point inside the original point inside the copy, lists and arrays too.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			if (c is Transform) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
					else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
					{
						Array na = (Array)arr.Clone();
						for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) na.SetValue(m, i);
						f.SetValue(c, na);
					}
					else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						IList nl = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
						f.SetValue(c, nl);
					}
				}
		}

		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj != null) doomed.Add((obj, time + t));
		}
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb) Finish(mb);
				comp.destroyed = true;
				comp.go.components.Remove(comp);
				return;
			}
			if (!(obj is GameObject g)) { obj.destroyed = true; return; }
			List<GameObject> tree = Tree(g).ToList();
			foreach (GameObject d in tree) foreach (MonoBehaviour mb in d.components.OfType<MonoBehaviour>().ToList()) Finish(mb);
			g.transform.parentT?.children.Remove(g.transform);
			foreach (GameObject d in tree)
			{
				d.destroyed = true;
				foreach (Component c in d.components) c.destroyed = true;
				if (d.inScene) scene.Remove(d);
			}
		}
		static void Finish(MonoBehaviour mb)
		{
			if (!mb.awoken || !mb.gameObject.inScene) return;
			if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
			Call(mb, "OnDestroy");
		}
	}
}

// Stand-in for UnityEngine (the Unity engine): the player loop (stub-only class Engine). It keeps
// the world, runs frames of 0.02 s (Start, FixedUpdate, physics, Update, animators, Invokes, the
// destroys of the frame), sends messages by name and clones hierarchies for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Inv { public MonoBehaviour mb; public string name; public double due; public long seq; }

		internal static readonly List<GameObject> gos = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly Assembly stubs = typeof(Object).Assembly;
		static long seq;
		static bool dirty;

		// Exceptions printed by messages, as Unity's console shows them.
		public static int errors;

		// A new launch: the world, the assets, the invokes and the time are gone, the stored
		// preferences are read again.
		public static void Reset()
		{
			foreach (GameObject g in gos) g.destroyed = true;
			foreach (Component c in comps) c.destroyed = true;
			gos.Clear(); comps.Clear(); invokes.Clear(); doomed.Clear();
			Resources.Clear();
			Time.now = 0; Time.timeScale = 1; Time.deltaTime = 0.02f;
			Input.Clear();
			PlayerPrefs.Drop();
			Social.Reset();
			GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
			errors = 0;
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) Frame();
		}

		public static void Frame()
		{
			float dt = 0.02f * Time.timeScale;
			Time.now += 0.02 * Time.timeScale;
			Time.deltaTime = dt;
			Starts();
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				Guard(() => Physics2DWorld.Step(0.02f));
			}
			Starts();
			Each("Update");
			Guard(() => Animator.StepAll(dt));
			RunInvokes();
			RunDestroys();
			Input.Advance();
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Report(e); }
		}

		// Start, once, for scripts of the scene that are active and enabled (those made meanwhile too).
		static void Starts()
		{
			for (int i = 0; i < comps.Count; i++)
				if (comps[i] is MonoBehaviour m && !m.started && !m.destroyed && m.enabled
					&& m.go.activeInHierarchy && !m.go.IsAsset)
				{
					m.started = true;
					Call(m, "Start", null);
				}
		}

		static void Each(string message)
		{
			for (int i = 0; i < comps.Count; i++)
				if (comps[i] is MonoBehaviour m && m.started && !m.destroyed && m.enabled && m.go.activeInHierarchy)
					Call(m, message, null);
		}

		// Components of type T of the scene (not assets), alive and active in the hierarchy.
		internal static IEnumerable<T> Live<T>()
		{
			for (int i = 0; i < comps.Count; i++)
			{
				Component c = comps[i];
				if (c is T t && !c.destroyed && c.go.activeInHierarchy && !c.go.IsAsset) yield return t;
			}
		}

		// The message to every script on the object, enabled or not (as SendMessage).
		internal static void Send(GameObject go, string message, object arg)
		{
			if (!go) return;
			foreach (Component c in go.comps.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) Call(m, message, arg);
		}

		// Calls the method of that name declared on the most derived class (private or not) with
		// no parameter or the one argument; false when there is none.
		internal static bool Call(MonoBehaviour m, string name, object arg)
		{
			MethodInfo mi = Find(m.GetType(), name, arg != null);
			if (mi == null) return false;
			try
			{
				object[] args = mi.GetParameters().Length == 0 ? null : new[] { arg };
				mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		static MethodInfo Find(Type type, string name, bool hasArg)
		{
			var key = (type, name, hasArg);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t.Assembly != stubs; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance
					| BindingFlags.Public | BindingFlags.NonPublic))
				{
					int n = mi.GetParameters().Length;
					if (mi.Name != name || n > 1 || mi.IsGenericMethodDefinition) continue;
					if (found == null || (n == 1) == hasArg) found = mi;
				}
			return methods[key] = found;
		}

		internal static void Report(Exception e)
		{
			errors++;
			string line = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n  " + line);
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			invokes.Add(new Inv { mb = mb, name = name, due = Time.now + Math.Max(0, time), seq = seq++ });
		}

		static void RunInvokes()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<Inv> due = invokes.Where(x => x.due <= Time.now + 1e-6).OrderBy(x => x.due).ThenBy(x => x.seq).ToList();
				if (due.Count == 0) return;
				foreach (Inv x in due)
				{
					if (!invokes.Remove(x) || x.mb.destroyed) continue;   // cancelled meanwhile
					if (!Call(x.mb, x.name, null))
						Report(new MissingMethodException("Trying to Invoke method: " + x.mb.GetType().Name + "." + x.name + " couldn't be called."));
				}
			}
		}

		static void RunDestroys()
		{
			for (int guard = 0; doomed.Count > 0 && guard < 100; guard++)
			{
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) Kill(o);
			}
			if (!dirty) return;
			dirty = false;
			comps.RemoveAll(c => c.destroyed);
			gos.RemoveAll(g => g.destroyed);
			invokes.RemoveAll(x => x.mb.destroyed);
		}

		// Destroys now: a GameObject with its children (OnDestroy first), or one component.
		internal static void Kill(Object o)
		{
			if (!o) return;
			dirty = true;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Tree(g, all);
				foreach (GameObject x in all)
					foreach (Component c in x.comps.ToArray())
						if (c is MonoBehaviour m && m.started) Call(m, "OnDestroy", null);
				if (g.tr.par != null) g.tr.par.kids.Remove(g.tr);
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					foreach (Component c in x.comps) c.destroyed = true;
				}
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour m && m.started) Call(m, "OnDestroy", null);
				c.go.comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Tree(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform k in g.tr.kids) Tree(k.gameObject, all);
		}

		// Instantiate: every object of the hierarchy new, every component a fresh instance with
		// the original's fields copied; references into the hierarchy point to the counterparts.
		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				Object copy = original.Copy();
				copy.destroyed = false;
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(object, object)>();
			GameObject root = CloneTree(src, null, map, pairs);
			foreach (var (a, b) in pairs) CopyFields(a, b, map);
			root.name = src.name + "(Clone)";
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(object, object)> pairs)
		{
			var g = new GameObject(s.name) { active = s.active };
			map[s] = g;
			foreach (Component c in s.comps)
			{
				Component n = c is Transform ? g.tr : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) g.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			if (parent != null) { g.tr.par = parent; parent.kids.Add(g.tr); }
			foreach (Transform k in s.tr.kids) CloneTree(k.gameObject, g.tr, map, pairs);
			return g;
		}

		// Stand-in types: every field but [NonSerialized]; game types: public or [SerializeField].
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance
					| BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (t.Assembly != stubs && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					f.SetValue(dst, Map(f.GetValue(src), map));
				}
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Type e = t.GetElementType();
				if (e.IsValueType || e == typeof(string)) return a.Clone();
				Array n = Array.CreateInstance(e, a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in (IList)v) n.Add(Map(e, map));
				return n;
			}
			if (t.IsClass && t.Assembly == stubs)
			{
				object n;
				try { n = Activator.CreateInstance(t, true); }
				catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}
}

// Stand-in for UnityEngine (the Unity engine): GameObject, a named holder of components (its
// Transform first, then the others in the order added), active or not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal Transform tr;
		[NonSerialized] internal bool asset;   // the root of a hierarchy registered in Resources
		internal bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.gos.Add(this);
			tr = new Transform();
			Attach(tr);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tr.par == null || tr.par.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes here, while Unity's SetActive also calls OnEnable or OnDisable on
		/// the scripts of the object and its children.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		internal bool IsAsset
		{
			get
			{
				for (Transform t = tr; t != null; t = t.par) if (t.gameObject.asset) return true;
				return false;
			}
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			Engine.comps.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			// Unlike Unity's AddComponent, no Awake or OnEnable runs here; a script only gets
			// Start later, from the player loop's Starts pass.
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}

		// Active objects only, depth first, this one included.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			if (activeInHierarchy) Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found)
		{
			found.AddRange(comps.OfType<T>());
			foreach (Transform k in tr.kids) if (k.gameObject.active) k.gameObject.Collect(found);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.par)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}
}

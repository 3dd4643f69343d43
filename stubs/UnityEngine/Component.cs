// Stand-in for UnityEngine (the Unity engine): Component, Behaviour, MonoBehaviour (the game's
// scripts, with Invoke) and Transform (a 2D hierarchy: world math rotates about z only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		// Calls the method by name after that many seconds of game time.
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(x => ReferenceEquals(x.mb, this)); }
		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(x => ReferenceEquals(x.mb, this) && x.name == methodName);
		}
	}

	public class Transform : Component
	{
		internal Vector3 lp, le, ls = Vector3.one;   // local position, Euler angles, scale
		[NonSerialized] internal Transform par;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();

		internal Transform() { }

		public Transform parent { get { return par; } set { SetParent(value); } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (Transform t = p; t != null; t = t.par) if (t == this) return;
			Vector3 wp = position, we = RawEuler, ws = lossyScale;
			if (par != null) par.kids.Remove(this);
			par = p;
			if (p != null) p.kids.Add(this);
			if (!worldPositionStays) return;
			Vector3 ps = p != null ? p.lossyScale : Vector3.one;
			ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			le = we - (p != null ? p.RawEuler : Vector3.zero);
			position = wp;
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }
		static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }
		static Vector3 Wrap(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }
		Vector3 RawEuler { get { return par == null ? le : le + par.RawEuler; } }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 lossyScale
		{
			get
			{
				if (par == null) return ls;
				Vector3 s = par.lossyScale;
				return new Vector3(s.x * ls.x, s.y * ls.y, s.z * ls.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (par == null) return lp;
				Vector3 s = par.lossyScale;
				// Only the parent's summed z angle turns the offset in this stub. Unity composes
				// full 3D rotations, so a parent's x or y rotation moves a child in Unity but has
				// no effect on world position here.
				Vector3 v = Quaternion.Euler(0, 0, par.RawEuler.z) * new Vector3(lp.x * s.x, lp.y * s.y, lp.z * s.z);
				return par.position + v;
			}
			set
			{
				if (par == null) { lp = value; return; }
				Vector3 s = par.lossyScale;
				Vector3 v = Quaternion.Euler(0, 0, -par.RawEuler.z) * (value - par.position);
				lp = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}

		public Vector3 eulerAngles
		{
			get { return Wrap(RawEuler); }
			set { le = value - (par == null ? Vector3.zero : par.RawEuler); }
		}
		public Vector3 localEulerAngles { get { return Wrap(le); } set { le = value; } }

		/// <summary>
		/// Adds the angles straight to the local Euler angles. Unity composes a rotation in local
		/// space instead, which gives the same result only for turns about z.
		/// </summary>
		public void Rotate(float x, float y, float z) { le += new Vector3(x, y, z); }
		public void Rotate(Vector3 eulers) { le += eulers; }
	}
}

// Stand-in for UnityEngine (the Unity engine): Object, the base of everything in the world and of
// the assets. A destroyed object compares equal to null and tests false, as in Unity.
using System;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// A clone of the whole hierarchy (a component's clone is on the clone of its object).
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
		public static Object Instantiate(Object original) { return Engine.Clone(original); }

		// Destroyed at the end of the frame.
		public static void Destroy(Object obj) { if (obj) Engine.doomed.Add(obj); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.Kill(obj); }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
	}
}

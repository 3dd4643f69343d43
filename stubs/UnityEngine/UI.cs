// Stand-in for UnityEngine.UI (Unity's UI system): Text, Image, Button and Canvas hold their
// state only (nothing is drawn); and UnityEngine.Events.UnityEvent, whose persistent listeners
// name a target object and a method, so that clones of a button call their own counterparts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool IsActive() { return isActiveAndEnabled; }
	}

	public class Text : Graphic { public string text = ""; }

	public class Image : Graphic { public Sprite sprite; }

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		class Call
		{
			public Object target;
			public string method;
			public Object argument;
		}

		List<Call> calls = new List<Call>();

		/// <summary>
		/// Takes a target and a method name, where Unity's AddListener takes a delegate.
		/// </summary>
		public void AddListener(Object target, string methodName, Object argument = null)
		{
			calls.Add(new Call { target = target, method = methodName, argument = argument });
		}

		public void Invoke()
		{
			foreach (Call c in calls.ToList())
			{
				if (c.target is GameObject go) Engine.Send(go, c.method, c.argument);
				else if (c.target is MonoBehaviour m && m && !Engine.Call(m, c.method, c.argument))
					Debug.Log("UnityEvent: no method " + c.method + " on " + m.name);
			}
		}
	}
}

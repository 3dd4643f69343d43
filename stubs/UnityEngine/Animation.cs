// Stand-in for UnityEngine (the Unity engine): animation. An Animator plays one clip of its
// controller at a time; the clip's time runs with the frames, sending the clip's events as it
// passes them; a looping clip starts over, another holds its end. Nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length = 1, frameRate = 60;
		public bool isLooping;
		public AnimationEvent[] events = new AnimationEvent[0];

		public void AddEvent(AnimationEvent e) { events = events.Append(e).ToArray(); }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
		[NonSerialized] AnimationClip current;
		[NonSerialized] float now;
		[NonSerialized] bool fromStart;
		[NonSerialized] int plays;

		public void Play(string state, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			AnimationClip c = runtimeAnimatorController
				? runtimeAnimatorController.animationClips.FirstOrDefault(x => x && x.name == state) : null;
			if (!c)
			{
				Debug.Log("Animator.Play: state " + state + " could not be found on " + name);
				return;
			}
			current = c;
			plays++;
			fromStart = !(normalizedTime > 0);
			now = fromStart ? 0 : normalizedTime * c.length;
			if (now > c.length) now = c.isLooping && c.length > 0 ? now % c.length : c.length;
		}

		internal static void StepAll(float dt)
		{
			foreach (Animator a in Engine.Live<Animator>().ToList())
				if (a && a.enabled && a.current && dt * a.speed > 0) a.Advance(dt * a.speed);
		}

		void Advance(float d)
		{
			AnimationClip c = current;
			int p = plays;
			float t0 = now, t1 = now + d;
			bool first = fromStart;
			fromStart = false;
			while (true)
			{
				float end = Math.Min(t1, c.length);
				now = end;
				foreach (AnimationEvent e in c.events.OrderBy(e => e.time).ToList())
					if ((e.time > t0 || first && e.time == t0) && e.time <= end)
					{
						Engine.Send(gameObject, e.functionName, null);
						if (plays != p) return;
					}
				if (!c.isLooping || t1 <= c.length || c.length <= 0) return;
				t1 -= c.length;
				t0 = 0;
				first = true;
				now = 0;
			}
		}
	}
}

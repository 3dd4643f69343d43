// Stand-in for UnityEngine (the Unity engine): audio. Nothing is heard; a source prints
// `play <clip name>` when it starts a clip, unless it is muted.
using System;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool muted;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		public bool mute
		{
			get { return muted; }
			set
			{
				bool heard = muted && !value && playing && loop;
				muted = value;
				if (heard) Say(clip);
			}
		}

		public void Play()
		{
			playing = clip;
			Say(clip);
		}
		/// <summary>
		/// isPlaying stays false here, unlike Unity during a one-shot.
		/// </summary>
		public void PlayOneShot(AudioClip c) { Say(c); }
		public void Pause() { playing = false; }
		public void UnPause() { playing = clip; }

		void Say(AudioClip c)
		{
			if (c && !muted) Console.WriteLine("play " + c.name);
		}
	}
}

/*
 * Keeps one lazily made audio object for the whole game. On its first call, media() creates it
 * with a looping music source and a source for one-shot sounds, and reads their mute flags from
 * the saver keys muteMusic and muteSound (1 means muted). Clips are loaded from Resources under
 * Music/ and Sounds/. Each mute toggle flips its flag, saves it at once and shows it on the given
 * button as a half-transparent or opaque Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class pMedia : MonoBehaviour
{
	static pMedia MEDIA;

	AudioSource audioMusic;
	AudioSource audioSound;

	public static pMedia media()
	{
		if (!MEDIA)
		{
			GameObject go = new GameObject("pMedia");
			MEDIA = go.AddComponent<pMedia>();

			MEDIA.audioMusic = go.AddComponent<AudioSource>();
			MEDIA.audioMusic.loop = true;
			MEDIA.audioMusic.mute = pSaver.saver().loadInt("muteMusic") == 1;

			MEDIA.audioSound = go.AddComponent<AudioSource>();
			MEDIA.audioSound.mute = pSaver.saver().loadInt("muteSound") == 1;
		}
		return MEDIA;
	}

	public void playMusic(string musicName)
	{
		// Asking for the music that is already playing leaves it running instead of restarting it.
		if (audioMusic.isPlaying && audioMusic.clip && audioMusic.clip.name == musicName) return;

		audioMusic.clip = Resources.Load<AudioClip>("Music/" + musicName);
		audioMusic.Play();
	}

	public void pauseMusic()
	{
		audioMusic.Pause();
	}

	public void continueMusic()
	{
		audioMusic.UnPause();
	}

	public void playSound(GameObject go, string soundName)
	{
		audioSound.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + soundName));
	}

	public void initMutes(Button bMusic, Button bSound)
	{
		showMute(bMusic, audioMusic.mute);
		showMute(bSound, audioSound.mute);
	}

	public void muteMusic(Button bMusic)
	{
		audioMusic.mute = !audioMusic.mute;
		pSaver.saver().saveInt("muteMusic", audioMusic.mute ? 1 : 0);
		showMute(bMusic, audioMusic.mute);
	}

	public void muteSound(Button bSound)
	{
		audioSound.mute = !audioSound.mute;
		pSaver.saver().saveInt("muteSound", audioSound.mute ? 1 : 0);
		showMute(bSound, audioSound.mute);
	}

	void showMute(Button button, bool isMuted)
	{
		if (isMuted)
		{
			button.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
		}
		else
		{
			button.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		}
	}
}

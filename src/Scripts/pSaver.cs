/*
 * One lazily created instance wraps PlayerPrefs for ints and floats; each save or delete writes to
 * disk at once with Save, and a missing key loads as 0.
 */
using UnityEngine;

public class pSaver
{
	static pSaver SAVER;

	public static pSaver saver()
	{
		if (SAVER == null) SAVER = new pSaver();
		return SAVER;
	}

	public int loadInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public void saveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public float loadFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public void saveFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}

	public void clearKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.Save();
	}
}

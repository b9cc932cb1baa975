using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays clips on the sources it is given and keeps those it started, for Pause and Release.
/// </summary>
public static class AudioController
{
	private static List<AudioSource> started = new List<AudioSource> ();

	public static void Init ()
	{
		started.Clear ();
	}

	// Music is on unless a saved setting turns it off.
	public static bool IsMusicEnabled ()
	{
		return PlayerPrefs.GetInt ("Music", 1) == 1;
	}

	public static void PlayMusic (AudioSource source, AudioClip clip, bool loop)
	{
		PlayStream (source, clip, loop);
	}

	public static void PlayStream (AudioSource source, AudioClip clip, bool loop)
	{
		source.clip = clip;
		source.loop = loop;
		source.Play ();
		if (!started.Contains (source))
			started.Add (source);
	}

	public static void StopStream (AudioSource source)
	{
		source.Stop ();
	}

	public static void Pause (bool pause)
	{
		foreach (AudioSource source in started) {
			if (pause)
				source.Pause ();
			else
				source.UnPause ();
		}
	}

	// Stops what was started for the layout being closed.
	public static void Release ()
	{
		foreach (AudioSource source in started)
			source.Stop ();
		started.Clear ();
	}
}

using DG.Tweening;
using UnityEngine;

/// <summary>
/// Drives the DOTween tweens once a frame, and kills them when a layout closes.
/// </summary>
public static class GTransitions
{
	public static void Init ()
	{
		DOTween.KillAll ();
	}

	public static void Update ()
	{
		DOTween.ManualUpdate (Time.deltaTime, Time.unscaledDeltaTime);
	}

	public static void Release ()
	{
		DOTween.KillAll ();
	}
}

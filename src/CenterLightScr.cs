using DG.Tweening;
using UnityEngine;

/// <summary>
/// The light in the centre of the field, faded on and off.
/// </summary>
public class CenterLightScr : MonoBehaviour
{
	public void OnScreen (bool on)
	{
		GetComponent<SpriteRenderer> ().DOFade (on ? 1f : 0f, 0.3f);
	}
}

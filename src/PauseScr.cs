using UnityEngine;

/// <summary>
/// The pause button (Pause set) and the pause screen's resume control (Pause clear).
/// </summary>
public class PauseScr : InputBase
{
	public bool Pause;

	public override bool OnTouchDown (Vector2 point)
	{
		PlaygroundController.Instance.ShowPause (Pause);
		return true;
	}
}

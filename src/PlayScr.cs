using UnityEngine;

/// <summary>
/// The menu's play control: opens the Playground.
/// </summary>
public class PlayScr : InputBase
{
	public override bool OnTouchDown (Vector2 point)
	{
		GameManager.Instance.LayoutTransition (GameManager.Scenes.Playground);
		return true;
	}
}

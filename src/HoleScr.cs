using UnityEngine;

/// <summary>
/// The hole at the top of a lane: lit while the target block is in its lane, and the lane's touch
/// target.
/// </summary>
public class HoleScr : InputBase
{
	public int line;
	private SpriteRenderer rend;
	private Sprite holeSprite;
	private Sprite lightSprite;

	public void Init ()
	{
		rend = GetComponent<SpriteRenderer> ();
	}

	public void Setline (int index)
	{
		line = index;
	}

	public void SetLightSpright (Sprite light)
	{
		lightSprite = light;
		holeSprite = rend.sprite;
	}

	public void SetLight (bool on)
	{
		rend.sprite = on ? lightSprite : holeSprite;
	}

	public override bool OnTouchDown (Vector2 point)
	{
		PlaygroundController.Instance.CheckTheLine (line);
		return true;
	}
}

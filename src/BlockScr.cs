using UnityEngine;

/// <summary>
/// A block rising in its lane at the game's speed; the target block (ClosestObj) that reaches
/// UpperLine while still Active is passed by.
/// </summary>
public class BlockScr : MonoBehaviour
{
	public bool Active;
	public bool Tutorial;
	public GameObject TutorialChild;
	public SpriteRenderer GlowRend;
	private int line;

	public void SetLine (int index)
	{
		line = index;
	}

	public int GetLine ()
	{
		return line;
	}

	public void RandomizeFX ()
	{
		Color c = GlowRend.color;
		c.a = Random.Range (0.5f, 1f);
		GlowRend.color = c;
	}

	void Update ()
	{
		PlaygroundController playground = PlaygroundController.Instance;
		Vector3 pos = transform.position;
		pos.y += Time.deltaTime * playground.Movespeed;
		transform.position = pos;
		TutorialChild.SetActive (Tutorial);

		if (Active && playground.ClosestObj == gameObject && pos.y >= playground.UpperLine) {
			playground.PassedBy ();
		}
	}
}

using System.Linq;
using UnityEngine;

/// <summary>
/// On a new touch, asks the InputBase objects under it from the front back until one claims it.
/// </summary>
public class InputManager : MonoBehaviour
{
	public static InputManager Instance;

	void Awake ()
	{
		Instance = this;
	}

	// A touch or key already pending when the game starts or a layout closes reaches nothing.
	public void Init ()
	{
		Input.ResetInputAxes ();
	}

	public void Release ()
	{
		Input.ResetInputAxes ();
	}

	public void Process ()
	{
		if (!Input.GetMouseButtonDown (0))
			return;
		Vector2 point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		foreach (BoxCollider2D c in Physics2D.OverlapPointAll (point).OrderBy (c => c.transform.position.z)) {
			InputBase target = c.GetComponent<InputBase> ();
			if (target != null && target.OnTouchDown (point))
				break;
		}
	}
}

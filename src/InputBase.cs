using UnityEngine;

/// <summary>
/// A touch target: InputManager asks it about a touch on its collider; true claims the touch.
/// </summary>
public class InputBase : MonoBehaviour
{
	public virtual bool OnTouchDown (Vector2 point)
	{
		return false;
	}
}

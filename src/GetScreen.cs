using UnityEngine;

/// <summary>
/// The main camera's view in world units.
/// </summary>
public static class GetScreen
{
	public static float height { get { return Camera.main.orthographicSize * 2; } }
	public static float width { get { return height * Screen.width / Screen.height; } }
	public static float top { get { return Camera.main.transform.position.y + height * 0.5f; } }
	public static float bottom { get { return Camera.main.transform.position.y - height * 0.5f; } }
	public static float left { get { return Camera.main.transform.position.x - width * 0.5f; } }
	public static float right { get { return Camera.main.transform.position.x + width * 0.5f; } }
}

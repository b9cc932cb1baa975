using UnityEngine;

public delegate void Callback ();

/// <summary>
/// A layout that GameManager opens (Init), runs each frame (Process) and closes (Release).
/// </summary>
public class BaseController : MonoBehaviour
{
	public GameObject self { get { return gameObject; } }

	public virtual void Init () {
	}

	public virtual void Release () {
	}

	public virtual void Process () {
	}
}

using UnityEngine;

/// <summary>
/// Scrolls up at game speed, jumping back to table height once half its height is past the table.
/// </summary>
public class TapeScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		pos.y += Time.deltaTime * PlaygroundController.Instance.Movespeed;
		if (pos.y > PlaygroundController.Instance.Table.transform.position.y + GetComponent<SpriteRenderer> ().bounds.size.y * 0.5f) {
			pos.y = PlaygroundController.Instance.Table.transform.position.y;
		}
		transform.position = pos;
	}
}

using UnityEngine;
using DG.Tweening;

public class breackHeartScr : MonoBehaviour {
	public ParticleSystem Particles;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Shrinks the heart to zero; SetUp restores full scale for the next round.
	/// </summary>
	public void Pop() {
		Particles.Play ();
		transform.DOScale(Vector3.zero, 1).SetEase(Ease.InBack);
	}

	public void SetUp() {
		transform.localScale = Vector3.one;
	}
}

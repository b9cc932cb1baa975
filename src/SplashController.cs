/*
 * Shows the splash for two seconds, then asks GameManager for the menu scene.
 */
using System.Collections;
using UnityEngine;

public class SplashController : BaseController
{
    public static BaseController Instance;

	void Awake()
	{
		Instance = this;
	}

	IEnumerator NextScene()
	{
		yield return new WaitForSeconds(2);

		GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
    }


	public override void Init()
	{
		StartCoroutine(NextScene());
	}
}

using UnityEngine;

public class LightController : MonoBehaviour
{
	public static LightController Instance;
	public CenterLightScr CenterLight;

	void Awake ()
	{
		Instance = this;
	}
}

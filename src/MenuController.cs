public class MenuController : BaseController
{
	public static MenuController Instance;

	void Awake ()
	{
		Instance = this;
	}
}

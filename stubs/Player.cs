// Stand-in for the Unity player and the game's scene: it builds the scene's objects in code, as the
// editor's scene holds them (blank placeholder sprites, silent placeholder clips), runs frames of
// 1/60 s on a 1080 by 1920 screen, and takes typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
	const float FrameTime = 1 / 60f;
	readonly GameObject scene;

	public static void Main ()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Player player = new Player (Environment.TickCount);
		while (player.Command (Console.ReadLine () ?? "quit")) {
		}
	}

	public Player (int seed)
	{
		// A scene built before this one (as in the tests) is closed first.
		foreach (GameObject g in GameObject.all.ToArray ())
			if (g.transform.parent == null)
				g.SetActive (false);
		GameObject.all.Clear ();
		MonoBehaviour.coroutines.Clear ();
		Application.quitting = false;
		UnityEngine.Random.InitState (seed);
		PlayerPrefs.Load ();

		// Everything is built under an inactive root, wired, then woken together as a loaded scene.
		scene = new GameObject ("scene");
		scene.SetActive (false);
		Transform root = scene.transform;
		Camera.main = Make ("camera", root, 0, 0, -10).AddComponent<Camera> ();

		GameObject manager = Make ("game manager", root, 0, 0, 0);
		GameManager game = manager.AddComponent<GameManager> ();
		manager.AddComponent<InputManager> ();
		GameObject fade = Make ("fade", manager.transform, 0, 0, -9, "black", 6, 10, 0, 1);
		Touch<fadeScr> (fade);
		game.fadeScreen = fade.GetComponent<SpriteRenderer> ();
		game.fadeTime = 0.5f;

		GameObject splash = Make ("splash", root, 0, 0, 0);
		splash.AddComponent<SplashController> ();
		Make ("splash logo", splash.transform, 0, 0, 0, "logo", 4, 2);

		GameObject menu = Make ("menu", root, 0, 0, 0);
		menu.AddComponent<MenuController> ();
		Make ("title", menu.transform, 0, 2.5f, 0, "title", 5, 1.5f);
		Touch<PlayScr> (Make ("play", menu.transform, 0, 0, -1, "play", 2.5f, 1.2f));

		GameObject playground = Make ("playground", root, 0, 0, 0);
		Transform field = playground.transform;
		PlaygroundController pc = playground.AddComponent<PlaygroundController> ();
		pc.LinesCount = 4;
		pc.Blocks = new GameObject[0];
		pc.Backgrounds.Add (Make ("background", field, 0, 0, 5, "background", 5, 10));
		pc.Table = Make ("table", field, 0, 4, -1.5f, "table", 5.625f, 1.5f);
		Make ("tape", pc.Table.transform, 0, 0, 0.1f, "tape", 5.625f, 0.5f).AddComponent<TapeScript> ();
		pc.Lives = Make ("lives", field, 0, 0, -2).transform;
		for (int i = 0; i < 3; i++) {
			breackHeartScr heart = Make ("heart" + i, pc.Lives, -0.4f - 0.7f * i, 0, 0, "heart", 0.6f, 0.6f).AddComponent<breackHeartScr> ();
			heart.Particles = Make ("heart particles", heart.transform, 0, 0, 0).AddComponent<ParticleSystem> ();
			pc.Hearts.Add (heart);
			pc.Stars.Add (Make ("star" + i, field, 0, 0, -1).AddComponent<ParticleSystem> ());
		}
		pc.PauseButton = Make ("pause button", field, 0, 0, -2, "pause button", 0.6f, 0.6f);
		Touch<PauseScr> (pc.PauseButton).Pause = true;
		pc.TutorialObj = Make ("tutorial", field, 0, -1, -2, "tutorial", 4, 1);
		pc.BlockParent = Make ("blocks", field, 0, 0, 0).transform;
		pc.HolesParent = Make ("holes", field, 0, 0, 0).transform;
		for (int i = 0; i < 4; i++) {
			pc.HolesObj.Add (Make ("hole" + i, field, 0, 0, 0, "hole", 1.2f, 0.6f));
			Touch<HoleScr> (pc.HolesObj [i]);
			pc.HolesSprites.Add (new Sprite ("hole" + i, 1.2f, 0.6f));
			pc.HolesLightSprites.Add (new Sprite ("lit hole" + i, 1.2f, 0.6f));
			pc.BlockSprites.Add (new Sprite ("block" + i, 1.2f, 1.2f));
		}
		pc.ScoreTxt = Make ("score", field, 0, 3.6f, -2).AddComponent<Text> ();
		pc.AdZap = Make ("ad panel", field, 0, 0, -2, "ad panel", 5.625f, 0.8f).transform;
		pc.Finger = Make ("finger", field, 0, 0, -3, "finger", 0.8f, 0.8f);
		pc.FingerTr = pc.Finger.transform;
		pc.Finger.SetActive (false);

		pc.GameOverFade = Make ("game over fade", field, 0, 0, -5, "black", 6, 10, 0, 0.6f);
		Touch<fadeScr> (pc.GameOverFade);
		pc.GameOverFade.SetActive (false);
		pc.GameOverUI = Make ("game over", field, 0, 0, -6, "game over", 4, 3);
		pc.GameOverScore = Make ("game over score", pc.GameOverUI.transform, 0, -0.5f, -0.1f).AddComponent<Text> ();
		pc.GameOverUI.SetActive (false);
		pc.PauseFade = Make ("pause fade", field, 0, 0, -5, "black", 6, 10, 0, 0);
		Touch<fadeScr> (pc.PauseFade);
		pc.PauseFade.SetActive (false);
		pc.PauseUI = Make ("pause", field, 0, 0, -6, "pause", 4, 3);
		Touch<PauseScr> (Make ("resume", pc.PauseUI.transform, 0, -0.5f, -0.1f, "resume", 2, 1));
		pc.PauseUI.SetActive (false);

		pc.SoundsSource = Make ("sounds", field, 0, 0, 0).AddComponent<AudioSource> ();
		pc.SoundsSource1 = Make ("sounds 1", field, 0, 0, 0).AddComponent<AudioSource> ();
		pc.LifeOver = new AudioClip ("life lost", 0.5f);
		pc.ApploudismentSound = new AudioClip ("applause", 3);
		pc.GameOverSound = new AudioClip ("game over", 2);
		SoundsController sounds = playground.AddComponent<SoundsController> ();
		sounds.MusicSource = Make ("music", field, 0, 0, 0).AddComponent<AudioSource> ();
		sounds.MusicSlow = new [] { new AudioClip ("slow song 1", 40), new AudioClip ("slow song 2", 40) };
		sounds.MusicFast = new [] { new AudioClip ("fast song 1", 30), new AudioClip ("fast song 2", 30) };
		playground.AddComponent<LightController> ().CenterLight = Make ("center light", field, 0, 0, -1, "center light", 3, 3, 1, 0).AddComponent<CenterLightScr> ();
		playground.AddComponent<PlayerSpineSequenceController> ().Skeleton = Make ("player", field, 0, 4.6f, -1.6f).AddComponent<SkeletonAnimation> ();

		// Prefabs are assets: kept under a holder that is never activated.
		Transform prefabs = new GameObject ("prefabs").transform;
		prefabs.gameObject.SetActive (false);
		pc.BlockPrefab = Make ("block", prefabs, 0, 0, 0, "block", 1.2f, 1.2f);
		BlockScr block = pc.BlockPrefab.AddComponent<BlockScr> ();
		block.GlowRend = Make ("glow", pc.BlockPrefab.transform, 0, 0, 0.1f, "glow", 1.2f, 1.2f).GetComponent<SpriteRenderer> ();
		block.TutorialChild = Make ("tap here", pc.BlockPrefab.transform, 0, 0, -0.1f, "tap here", 1, 0.5f);
		block.TutorialChild.SetActive (false);
		pc.HolePrefab = Make ("hole", prefabs, 0, 0, 0, "hole", 1.2f, 0.6f);
		pc.LinePrefab = Make ("line", prefabs, 0, 0, 0, "line", 0.05f, 1);

		scene.SetActive (true);
	}

	static GameObject Make (string name, Transform parent, float x, float y, float z, string sprite = null, float width = 1, float height = 1, float shade = 1, float alpha = 1)
	{
		GameObject g = new GameObject (name);
		g.transform.SetParent (parent);
		g.transform.localPosition = new Vector3 (x, y, z);
		if (sprite != null) {
			SpriteRenderer r = g.AddComponent<SpriteRenderer> ();
			r.sprite = new Sprite (sprite, width, height);
			r.color = new Color (shade, shade, shade, alpha);
		}
		return g;
	}

	// A touch target with a collider the size of its sprite.
	static T Touch<T> (GameObject g) where T : InputBase, new()
	{
		g.AddComponent<BoxCollider2D> ().size = g.GetComponent<SpriteRenderer> ().sprite.size;
		return g.AddComponent<T> ();
	}

	/// <summary>
	/// Runs one typed command; false once the app has closed.
	/// </summary>
	public bool Command (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault ()) {
		case null:
			break;
		case "wait":
			for (int i = (int)Math.Round (float.Parse (words [1], CultureInfo.InvariantCulture) / FrameTime); i > 0 && !Application.quitting; i--)
				Frame ();
			break;
		case "tap":
			Input.mousePosition = new Vector3 (float.Parse (words [1], CultureInfo.InvariantCulture), float.Parse (words [2], CultureInfo.InvariantCulture), 0);
			Input.touching = true;
			Frame ();
			break;
		case "key":
			Input.key = (KeyCode)Enum.Parse (typeof (KeyCode), words [1], true);
			Frame ();
			break;
		case "look":
			Look ();
			break;
		case "background":
		case "foreground":
			Send ("OnApplicationPause", words [0] == "background");
			break;
		case "quit":
			Application.Quit ();
			break;
		default:
			Console.WriteLine ("commands: wait S, tap X Y, key escape, look, background, foreground, quit");
			break;
		}
		if (!Application.quitting)
			return true;
		Send ("OnApplicationQuit");
		scene.SetActive (false);
		return false;
	}

	void Send (string message, params object[] args)
	{
		foreach (MonoBehaviour b in Live ())
			b.Send (message, args);
	}

	static MonoBehaviour[] Live ()
	{
		return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();
	}

	// Start before a behaviour's first Update, then Update, then the coroutines.
	void Frame ()
	{
		Time.unscaledDeltaTime = FrameTime;
		MonoBehaviour[] live = Live ();
		foreach (MonoBehaviour b in live)
			if (!b.started && b.gameObject.activeInHierarchy) {
				b.started = true;
				b.Send ("Start");
			}
		foreach (MonoBehaviour b in live)
			if (b.gameObject.activeInHierarchy)
				b.Send ("Update");
		MonoBehaviour.coroutines.RemoveAll (c => !c.Step (Time.deltaTime));
		Input.ResetInputAxes ();
	}

	/// <summary>
	/// World units to screen pixels, 0,0 at the bottom left.
	/// </summary>
	public static Vector2 Pixels (Vector3 world)
	{
		return new Vector2 ((world.x - GetScreen.left) / GetScreen.width * Screen.width, (world.y - GetScreen.bottom) / GetScreen.height * Screen.height);
	}

	void Look ()
	{
		foreach (GameObject g in GameObject.all.Where (g => g.activeInHierarchy)) {
			Vector2 at = Pixels (g.transform.position);
			SpriteRenderer r = g.GetComponent<SpriteRenderer> ();
			if (r != null) {
				Vector3 size = r.bounds.size * (Screen.width / GetScreen.width);
				Console.WriteLine ("{0}: sprite {1} at {2:F0},{3:F0} size {4:F0}x{5:F0} alpha {6:0.##}", g.name, r.sprite.name, at.x, at.y, size.x, size.y, r.color.a);
			}
			if (g.GetComponent<Text> () is Text text)
				Console.WriteLine ("{0}: text \"{1}\" at {2:F0},{3:F0}", g.name, text.text, at.x, at.y);
			if (g.GetComponent<AudioSource> () is AudioSource source && source.isPlaying)
				Console.WriteLine ("{0}: playing {1}", g.name, source.clip.name);
			if (g.GetComponent<SkeletonAnimation> () is SkeletonAnimation skeleton)
				Console.WriteLine ("{0}: animation {1}", g.name, skeleton.AnimationState.Current);
		}
	}
}

/*
 * The tests drive the game through a Player that takes typed commands (wait, tap, key, look,
 * background, foreground) and check the text the scenes wrote to the console, plus live state read
 * from the controllers' singletons. PlayerTest redirects the console into a buffer and points
 * PlayerPrefs at a new temporary file before creating the Player, then undoes both in Dispose, so
 * each test starts with empty saved preferences. Its helpers turn world positions into tap pixels,
 * step time until the target block is active, and miss on purpose by tapping the next lane.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scripts keep static singletons, so one game runs at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the player's own scene with typed commands, and reads what it printed.
/// </summary>
public abstract class PlayerTest : IDisposable
{
	/// <summary>
	/// Kept so Dispose can put the real console back after the constructor swaps in the buffer.
	/// </summary>
	readonly TextWriter stdout = Console.Out;
	readonly StringWriter output = new StringWriter ();
	protected readonly Player player;

	protected PlayerTest ()
	{
		// GetTempFileName creates an empty file, so no BestScore from an earlier test can leak in;
		// the exit test reads this file directly.
		PlayerPrefs.file = Path.GetTempFileName ();
		Console.SetOut (output);
		// Created after the redirect so anything printed while the Player is built lands in the
		// buffer.
		player = new Player (7);
	}

	public void Dispose ()
	{
		Console.SetOut (stdout);
		File.Delete (PlayerPrefs.file);
	}

	protected static PlaygroundController Field { get { return PlaygroundController.Instance; } }
	protected static string Animation { get { return PlayerSpineSequenceController.Instance.Skeleton.AnimationState.Current; } }

	// Runs the commands and returns what they printed.
	protected string Do (params string[] commands)
	{
		// Clearing first means the result holds only what these commands printed; tests
		// concatenate several results to gather a longer stretch.
		output.GetStringBuilder ().Clear ();
		foreach (string command in commands)
			player.Command (command);
		return output.ToString ();
	}

	protected string Tap (Vector3 world)
	{
		// The invariant culture keeps a dot as the decimal mark in the command whatever the
		// machine's locale.
		Vector2 p = Player.Pixels (world);
		return Do (string.Format (CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	protected string TapLane (int lane)
	{
		return Tap (new Vector3 (Field.LineX [lane]._lineX, 0, 0));
	}

	// Past the splash and the menu's play control, into a round.
	protected void ToPlayground ()
	{
		// Three seconds clears the roughly two-second splash, 540,960 is where the tests find the
		// menu's play control, and one more second lets the round start.
		Do ("wait 3", "tap 540 960", "wait 1");
	}

	// The lane of the target block, once it has risen into play.
	protected int TargetLane ()
	{
		// Steps 0.02 seconds at a time, at most 600 steps or twelve seconds of game time, until a
		// target block exists and is active.
		for (int i = 0; i < 600 && (Field.ClosestObj == null || !Field.ClosestObj.activeSelf); i++)
			Do ("wait 0.02");
		return Field.ClosestObj.GetComponent<BlockScr> ().GetLine ();
	}

	protected string MissThrice ()
	{
		// The lane is looked up again before each tap because the target can change after a miss;
		// (lane + 1) % 4 wraps, so target 3 gives a tap on lane 0, never the target.
		return TapLane ((TargetLane () + 1) % 4) + TapLane ((TargetLane () + 1) % 4) + TapLane ((TargetLane () + 1) % 4);
	}
}

public class LaunchTests : PlayerTest
{
	[Fact]
	public void GetRandomEnumGivesEveryValue ()
	{
		var seen = new System.Collections.Generic.HashSet<GameManager.Scenes> ();
		for (int i = 0; i < 200; i++)
			seen.Add (GameManager.GetRandomEnum<GameManager.Scenes> ());
		// Two hundred draws are expected to produce all five Scenes values.
		Assert.Equal (5, seen.Count);
	}

	[Fact]
	public void LaunchFadesInTheSplashAndReportsTheStart ()
	{
		string said = Do ("wait 1", "look");
		Assert.Contains ("splash logo: sprite logo", said);
		Assert.DoesNotContain ("fade: sprite", said);
		Assert.Contains ("ads: init", said);
		Assert.Contains ("analytics: screen Splash", said);
		Assert.Contains ("analytics: event StartApplication", said);
	}

	[Fact]
	public void SplashGivesWayToTheMenuAfterTwoSecondsWithNoInterstitial ()
	{
		Assert.Contains ("splash logo", Do ("wait 1.9", "look"));
		string said = Do ("wait 1.1", "look");
		Assert.Contains ("play: sprite play", said);
		Assert.DoesNotContain ("splash logo", said);
		Assert.Contains ("ads: small banner hidden", said);
		Assert.DoesNotContain ("interstitial", said);
	}
}

public class RoundTests : PlayerTest
{
	[Fact]
	public void PlayControlOpensThePlaygroundWithBlocksRisingAndTheTargetLaneLit ()
	{
		string said = Do ("wait 3", "tap 540 960", "wait 2", "look");
		Assert.Contains ("ads: interstitial shown", said);
		Assert.Contains ("ads: small banner shown", said);
		int lane = Field.ClosestObj.GetComponent<BlockScr> ().GetLine ();
		Assert.Contains ("hole" + lane + ": sprite lit hole" + lane, said);
		Assert.Single (Regex.Matches (said, "sprite lit hole"));
		float y = Field.ClosestObj.transform.position.y;
		Do ("wait 0.5");
		// Half a second of play raises the block by one unit, compared to two decimal places.
		Assert.Equal (y + 1, Field.ClosestObj.transform.position.y, 2);
	}

	[Fact]
	public void AHitScoresAndAMissCostsAHeartAndSlowsPlay ()
	{
		ToPlayground ();
		Assert.Contains ("particles: star0", TapLane (TargetLane ()));
		Assert.Equal ("5", Field.ScoreTxt.text);

		string said = TapLane ((TargetLane () + 1) % 4) + Do ("wait 0.3");
		Assert.Equal (2, Field.hasLives);
		Assert.Contains ("particles: heart particles", said);
		Assert.Contains ("sound: life lost", said);
		Assert.Equal ("miss", Animation);
		// The first miss drops the speed from its starting 2 to 1.5.
		Assert.Equal (1.5f, Field.Movespeed, 3);
		Assert.Equal (Field.ClosestObj.transform, Field.FingerTr.parent);
	}

	[Fact]
	public void ATargetBlockThatReachesTheTableIsLost ()
	{
		ToPlayground ();
		TargetLane ();
		GameObject target = Field.ClosestObj;
		// Waits until the block's arrival costs a heart.
		for (int i = 0; i < 600 && Field.hasLives == 3; i++)
			Do ("wait 0.02");
		Assert.False (target.activeSelf);
		Assert.True (target.transform.position.y >= Field.UpperLine);
		Assert.Contains ("sound: life lost", Do ("wait 0.3"));
		Assert.Equal ("bad", Animation);
	}

	[Fact]
	public void EveryThirdHitInARowLightsTheCentreAndEveryTenthSpeedsUp ()
	{
		ToPlayground ();
		for (int i = 1; i <= 10; i++) {
			TapLane (TargetLane ());
			if (i == 3) {
				Do ("wait 0.3");
				Assert.Equal (1, LightController.Instance.CenterLight.GetComponent<SpriteRenderer> ().color.a);
				Assert.Equal ("good", Animation);
			}
			// The speed holds at 2 through nine hits and is 2.3 once the tenth lands.
			Assert.Equal (i < 10 ? 2 : 2.3f, Field.Movespeed, 3);
		}
	}
}

public class RoundEndTests : PlayerTest
{
	[Fact]
	public void GameOverShowsTheScoreIgnoresTapsAndTheBestScoreIsSavedOnExit ()
	{
		ToPlayground ();
		TapLane (TargetLane ());
		// One hit scores 5 and three misses use up all three hearts.
		string said = MissThrice () + Do ("wait 1.1", "look");
		Assert.Contains ("game over score: text \"5\"", said);
		Assert.Contains ("sound: applause", said);
		Assert.Contains ("sound: game over", said);
		Assert.DoesNotContain ("music: playing", said);

		// After game over, neither a hit nor a miss changes the score or the hearts.
		TapLane (TargetLane ());
		TapLane ((TargetLane () + 1) % 4);
		Assert.Equal ("5", Field.ScoreTxt.text);
		Assert.Equal (0, Field.hasLives);

		Do ("key escape", "wait 1.5");
		Assert.True (MenuController.Instance.gameObject.activeSelf);
		// At the menu, Command reports that escape was not handled.
		Assert.False (player.Command ("key escape"));
		Assert.Contains ("BestScore=5", File.ReadAllText (PlayerPrefs.file));
	}

	[Fact]
	public void ASecondRoundStartsCleanAndEndsInItsOwnGameOver ()
	{
		ToPlayground ();
		TapLane (TargetLane ());
		MissThrice ();
		// Escape returns to the menu and the play control starts a fresh round.
		string said = Do ("wait 1", "key escape", "wait 1.5", "tap 540 960", "wait 1");
		Assert.Equal (3, Field.hasLives);
		Assert.Equal ("0", Field.ScoreTxt.text);
		Assert.Equal (2, Field.Movespeed);
		Assert.False (Field.GameOverUI.activeSelf);
		Assert.DoesNotContain (Field.Blocks, b => b.activeSelf);
		Assert.Contains ("sound: slow song", said);

		Assert.Contains ("sound: game over", MissThrice ());
	}

	[Fact]
	public void BackFromAPausedRoundGoesToTheMenuAskingForARatingOnce ()
	{
		ToPlayground ();
		Tap (Field.PauseButton.transform.position);
		string said = Do ("wait 0.5", "key escape", "wait 1.5");
		Assert.True (MenuController.Instance.gameObject.activeSelf);
		Assert.Single (Regex.Matches (said, "rate me"));
		Assert.Equal (1, Time.timeScale);
	}
}

public class PauseTests : PlayerTest
{
	[Fact]
	public void PauseStopsPlayThroughTheBackgroundAndResumeMovesOn ()
	{
		ToPlayground ();
		TargetLane ();
		Transform block = Field.ClosestObj.transform;
		Tap (Field.PauseButton.transform.position);
		float y = block.position.y;
		// Going to the background and back while paused must leave play stopped.
		string said = Do ("wait 2", "background", "foreground");
		Assert.Equal (0, Time.timeScale);
		said += Do ("look");
		Assert.Equal (y, block.position.y);
		Assert.Contains ("resume: sprite", said);
		Assert.DoesNotContain ("music: playing", said);

		// The resume control sits half a unit below the pause screen's centre.
		Tap (new Vector3 (0, -0.5f, 0));
		Assert.Contains ("music: playing", Do ("wait 1", "look"));
		Assert.True (block.position.y > y);
	}
}

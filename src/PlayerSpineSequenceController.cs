using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays the player's animations: idle, the good and bad ones queued behind the current one, the
/// miss at once, each going back to idle.
/// </summary>
public class PlayerSpineSequenceController : MonoBehaviour
{
	public static PlayerSpineSequenceController Instance;
	public SkeletonAnimation Skeleton;

	void Awake ()
	{
		Instance = this;
	}

	public void Init ()
	{
		Skeleton.AnimationState.SetAnimation (0, "idle", true);
	}

	public void AddGoodAnimation ()
	{
		AddThenIdle ("good");
	}

	public void AddBadAnimation ()
	{
		AddThenIdle ("bad");
	}

	public void MissClickAnimation ()
	{
		Skeleton.AnimationState.SetAnimation (0, "miss", false);
		Skeleton.AnimationState.AddAnimation (0, "idle", true, 0);
	}

	void AddThenIdle (string animation)
	{
		Skeleton.AnimationState.AddAnimation (0, animation, false, 0);
		Skeleton.AnimationState.AddAnimation (0, "idle", true, 0);
	}
}

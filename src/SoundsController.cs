/*
 * Plays background music from two shuffled playlists, chosen by play speed: the fast list when
 * Movespeed is above 60% of SpeedUpLimt, e.g. above 6 for a limit of 10. Process starts the next
 * song whenever the source stops.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundsController : MonoBehaviour {
	public static SoundsController Instance;

	public AudioClip[] MusicSlow;
	public AudioClip[] MusicFast;
	private AudioClip[] MusicForNowFast;
	private AudioClip[] MusicForNowSlow;
	public AudioSource MusicSource;

	public AudioClip CurrentClip;

	private int SongIndexSlow = 0;
	private int SongIndexFast = 0;

	private void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		SongIndexFast = 0;
		SongIndexSlow = 0;
		MusicForNowSlow = new AudioClip[MusicSlow.Length - 1];
		MusicForNowFast = new AudioClip[MusicFast.Length - 1];
		MusicForNowSlow = Utils.Shuffle (MusicSlow);
		MusicForNowFast = Utils.Shuffle (MusicFast);
		
		// Nothing plays while the game is paused, after game over or with music disabled; Process
		// retries each frame.
		ChangeSong();
	}

	void ChangeSong()
	{
		if (!GameManager.Instance.gPaused )
		{
			if (!PlaygroundController.Instance.gameover) {
				if (AudioController.IsMusicEnabled () == true) {
					CurrentClip = MusicSlow [0];
					if (PlaygroundController.Instance.Movespeed > PlaygroundController.Instance.SpeedUpLimt * 0.6f) {
						CurrentClip = MusicForNowFast [SongIndexFast];
						SongIndexFast++;
						// Each playlist keeps its own index, which wraps to the start after its
						// last clip.
						if (SongIndexFast >= MusicForNowFast.Length) {
							SongIndexFast = 0;
						}
					} else {
						CurrentClip = MusicForNowSlow [SongIndexSlow];
						SongIndexSlow++;
						if (SongIndexSlow >= MusicForNowSlow.Length) {
							SongIndexSlow = 0;
						}
					}

					AudioController.PlayMusic (MusicSource, CurrentClip, false);
				}
			}
		}
	}

	public void Release()
	{
		MusicSource.clip = null;
		SongIndexFast = 0;
		SongIndexSlow = 0;
	}

	public void Process()
	{
		if (!MusicSource.isPlaying)
		{
			ChangeSong();
		}
	}
}

/*
 * Runs one round of a lane-tapping game in which coloured blocks rise up screen columns toward a
 * table and the player must tap the column of the oldest active block. Init lays out the
 * background, column dividers and holes once, resets the round's state and fills a ring of block
 * objects. Process then runs each frame: it adopts the target block, counts down a spawn timer
 * scaled by Movespeed, and recycles the next pooled block into a random column. Taps go through
 * CheckTheLine, and blocks that get past call PassedBy. Both paths change lives, score, combo
 * counters and speed through CorrectSpeed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlaygroundController : BaseController
{
	/// <summary>
	/// One column: _lineX is the world x of its centre, and _color is filled with the column's own
	/// index.
	/// </summary>
	[Serializable]
	public struct line
	{
		public float _lineX;
		public int _color;
	}


	public static PlaygroundController Instance;
	/// <summary>
	/// World units per second by which the spawn timer counts down; CorrectSpeed raises it on
	/// streaks and cuts it on misses, and Init restores the value captured in Awake.
	/// </summary>
	public float Movespeed = 2;
	public float SpeedUpLimt = 10;
	public float SpeedDownLimit = 0.5f;
	public int LinesCount;
	private int preTargetIndex = -1;
	public GameObject ClosestObj;
	public Sprite BlockCustomSprite;
	public Sprite BlockCustomSprite1;
	/// <summary>
	/// Ring of 20 pooled blocks: blockIndex is the next slot to spawn into, and targetIndex is the
	/// oldest block still expected to be tapped.
	/// </summary>
	public GameObject[] Blocks;
	private int targetIndex;
	private int blockIndex;
	public GameObject Table;
	public GameObject GameOverFade;
	public GameObject PauseFade;
	public GameObject PlaygroundUI;
	public GameObject PauseUI;
	public GameObject GameOverUI;
	public GameObject PauseButton;
	public GameObject TutorialObj;
	public GameObject BlockPrefab;
	public GameObject HolePrefab;
	public GameObject LinePrefab;
	public GameObject ScoreObj;
	public Transform Board;
	public Transform PauseBoard;
	public Transform BlockParent;
	public int hasLives;
	public Transform Lives;
	public Transform HolesParent;
	public string package_name;


	public List<GameObject> Backgrounds = new List<GameObject> ();

	/// <summary>
	/// lastLine and sameline let GetNextLine cap runs of the same column.
	/// </summary>
	private int lastLine;
	private int sameline;
	public List<GameObject> HolesObj = new List<GameObject> ();
	public List<Sprite> HolesSprites = new List<Sprite> ();
	public List<Sprite> HolesLightSprites = new List<Sprite> ();
	public List<Sprite> BlockSprites = new List<Sprite> ();
	public List<Color> Colors = new List<Color> ();
	public List<breackHeartScr> Hearts = new List<breackHeartScr> ();
	List<Color> InMass = new List<Color> ();
	List<Color> OutMass = new List<Color> ();
	private int StarsCounter;

	private int HitsInARow = 0;
	private int MissesInARow = 0;

	public List<ParticleSystem> Stars = new List<ParticleSystem> ();
	public List<HoleScr> Holes = new List<HoleScr> ();
	private List<Transform> HolesT = new List<Transform> ();
	private List<SpriteRenderer> HolesRend = new List<SpriteRenderer> ();
	private float counterGood;
	private float counterLaunch;

	private int BlocksGenereted;
	/// <summary>
	/// Set to 3 on a miss; while it is positive, CorrectSpeed keeps the tutorial finger on the
	/// current target.
	/// </summary>
	private int misclickCounter;

	public Text ScoreTxt;
	public Text GameOverScore;

	private float BlockSizeY;
	public float lineLength;
	public float Score;
	public float BestScore;
	public float TableLine;
	public float BlockScale;
	public float UpperLine;
	/// <summary>
	/// Spawn countdown: reset to one block height on each spawn and set to 0 when no pooled block
	/// is left waiting, forcing a spawn on the next Process.
	/// </summary>
	public float timer = 1;
	public bool gameover;

	private bool pauseInProgress;

	public bool showTutorial;
	//ADS
	public Transform AdZap;

	public line[] LineX;

	//SOUNDS
	public AudioSource SoundsSource;
	public AudioSource SoundsSource1;
	public AudioClip GoodSound;
	public AudioClip MiscklicSound;
	public AudioClip ApploudismentSound;
	public AudioClip GameOverSound;
	public AudioClip TableSound;
	public AudioClip LifeOver;
	public AudioClip PassedBySound;

	private bool Activatefinger = false;
	public GameObject Finger;
	public Transform FingerTr;

	private float startSpeed;

	void Awake ()
	{
		Instance = this;
		startSpeed = Movespeed;
	}

	private bool hide_banner_on_dialogs;

	/// <summary>
	/// The layout steps run only on the game's first Init, so later rounds reuse the divider lines
	/// and holes already placed; settingLines must come before settingHoles, which reads LineX.
	/// </summary>
	void SetUpBackgroung() {
		if (!GameManager.Instance.firstInit) {
			GameManager.Instance.firstInit = true;
			counterLaunch++;

			settingBackGroundScales ();
			settingLines ();
			settingHoles ();
		}

		settingLineXwithrandomColors ();
	}

	void settingBackGroundScales() {
		// ScaleMlt widens sprites to fill the screen, e.g. screen width 10 and background width 5
		// give a factor of 2, which is also kept as BlockScale for block x scale.
		float scrWitht = GetScreen.width;
		float sprWidth = Backgrounds [0].GetComponent<SpriteRenderer> ().bounds.size.x;
		float ScaleMlt = scrWitht / sprWidth;

		BlockScale = ScaleMlt;

		Vector3 pos = Backgrounds [0].transform.position;
		pos.z = 5;
		Backgrounds [0].transform.position = pos;
		pos.y = GetScreen.top - Table.GetComponent<SpriteRenderer> ().bounds.size.y + 0.1f;
		pos.z = -1.5f;
		Table.transform.position = pos;
		pos.y = GetScreen.bottom;


		Vector3 TablePos = Lives.position;
		TablePos.x = GetScreen.right;
		// Lives and the pause button are centred vertically on the table's upper half-height line.
		TablePos.y = Table.transform.position.y + Table.GetComponent<SpriteRenderer> ().bounds.size.y * 0.5f;
		Lives.position = TablePos;

		TablePos.x = GetScreen.left + PauseButton.GetComponent<SpriteRenderer> ().bounds.size.x * 0.5f + 0.3f;
		TablePos.y = Table.transform.position.y + Table.GetComponent<SpriteRenderer> ().bounds.size.y * 0.5f;
		PauseButton.transform.position = TablePos;

		TablePos.x += PauseButton.GetComponent<SpriteRenderer> ().bounds.size.x * 0.5f;
		TablePos.y = 0;

		if (showTutorial) {
			TutorialObj.SetActive (true);
			TablePos.x = 0;
			TablePos.y = Table.transform.position.y - Table.GetComponent<SpriteRenderer>().bounds.size.y;
		} 

		for (int i = 0; i < Backgrounds.Count; i++) {
			Vector3 ScalePos = Backgrounds [i].transform.localScale;
			ScalePos.x *= ScaleMlt;
			Backgrounds [i].transform.localScale = ScalePos;
		}
	}

	void settingLines() {
		// Columns split the screen evenly, e.g. width 8 with 4 lines gives lineLength 2, dividers
		// at left+2, 4 and 6, and centres at left+1, 3, 5 and 7.
		lineLength = GetScreen.width/LinesCount;

		float scrWidth = GetScreen.width;
		float sprWidth = Backgrounds [0].GetComponent<SpriteRenderer> ().bounds.size.x;
		float ScaleMlt = scrWidth / sprWidth;

		float lineHeight = LinePrefab.GetComponent<SpriteRenderer> ().bounds.size.y;

		// Stretches each divider from the table down to the bottom edge of the screen, measured
		// against the prefab sprite's height.
		float lineScaleY = (Table.transform.position.y - GetScreen.bottom) / lineHeight;

		// Starts at 1 so only the LinesCount-1 inner boundaries get a divider; DOFade with
		// duration 0 sets their alpha at once.
		for (int i = 1; i < LinesCount; i++) {
			GameObject line = Instantiate (LinePrefab);
			SpriteRenderer tmp = line.GetComponent<SpriteRenderer> ();
			tmp.DOFade (0.1f, 0);
			line.transform.position = new Vector3 (GetScreen.left + lineLength * i, Table.transform.position.y, -1.5f);
			line.transform.parent = HolesParent;

			Vector3 RectScale = line.transform.localScale;
			RectScale.x = ScaleMlt;
			RectScale.y = lineScaleY;
			line.transform.localScale = RectScale;
		}

		LineX = new line[LinesCount];
		for (int i = 0; i < LinesCount; i++) {
			LineX [i]._lineX = GetScreen.left + (lineLength * i) + lineLength * 0.5f;
			LineX [i]._color = i;
		}
	}

	void settingLineXwithrandomColors() {
	}



	void settingHoles() {
		Holes = new List<HoleScr> ();
		HolesT = new List<Transform> ();
		HolesRend = new List<SpriteRenderer> ();
		// HolesObj, HolesSprites and HolesLightSprites each need at least LinesCount entries,
		// indexed by column.
		for (int i = 0; i < LinesCount; i++) {
			GameObject Holeobj = HolesObj [i];
			Holeobj.SetActive (true);
			Holeobj.GetComponent<HoleScr> ().Init ();
			HolesT.Add (Holeobj.transform);
			Holes.Add (Holeobj.GetComponent<HoleScr> ());
			HolesRend.Add (Holeobj.GetComponent<SpriteRenderer> ());
		}

		float holeHeight = HolePrefab.GetComponent<SpriteRenderer> ().bounds.size.y;

		float YholePos = Table.transform.position.y - holeHeight*0.25f;
		float scrWitht = GetScreen.width;
		float sprWidth = Backgrounds [0].GetComponent<SpriteRenderer> ().bounds.size.x;
		float ScaleMlt = scrWitht / sprWidth;

		for (int i = 0; i < HolesT.Count; i++) {
			HolesT [i].position = new Vector3 (LineX [i]._lineX, YholePos, Table.transform.position.z + 0.2f);
			HolesRend [i].sprite = HolesSprites [i];
			Holes [i].SetLightSpright(HolesLightSprites[i]);
			Holes [i].Setline (i);
			HolesT [i].parent = HolesParent;

			Vector3 HoleSize = HolesT [i].localScale;
			HoleSize.x *= ScaleMlt;
			HolesT [i].localScale = HoleSize;

			Vector2 boxSize = HolesT [i].gameObject.GetComponent<BoxCollider2D> ().size;
			Vector2 boxOffset = HolesT [i].gameObject.GetComponent<BoxCollider2D> ().offset;
			// Collider sizes are in local units, so world sizes are divided by the scale; the box
			// is one column wide.
			boxSize.x = lineLength/HolesT [i].localScale.x;
			// Height runs from the hole sprite's top down to the screen bottom.
			boxSize.y = (HolesT [i].position.y + HolesRend [i].bounds.size.y * 0.5f - GetScreen.bottom) / HolesT [i].localScale.y;
			HolesT [i].gameObject.GetComponent<BoxCollider2D> ().size = boxSize;

			// Moves the box centre down so its top edge matches the sprite's top and its bottom
			// reaches the screen bottom.
			boxOffset.y = -boxSize.y * 0.5f + (HolesRend [i].bounds.size.y / HolesT [i].localScale.y) * 0.5f;
			HolesT [i].gameObject.GetComponent<BoxCollider2D> ().offset = boxOffset;
		}
	}

	/// <summary>
	/// Converts the banner's pixel size into world coordinates, measured inward from the screen's
	/// right and top edges by the banner's share of the screen.
	/// </summary>
	private Vector2 CalcAdSize()
	{
		Vector2 size = AdmobAd.Instance ().GetAdSizeInPixels (AdmobAd.BannerAdType.Universal_Banner_320x50);
		float x = GetScreen.right - GetScreen.width * (size.x / Screen.width);
		float y = GetScreen.top - GetScreen.height * (size.y / Screen.height);

		return new Vector2 (x, y);
	}

	private Vector2 GetBannerSize()
	{
		Vector2 size = AdmobAd.Instance ().GetAdSizeInPixels(AdmobAd.BannerAdType.Universal_Banner_320x50);

		if (ManagerGoogle.Instance.IsAdmobDisabled ()) {
			size = Vector2.zero;
		} else {
			size = Vector2.zero;
		}

		return size;
	}

	private void EnableAdsPanel()
	{
		if (!ManagerGoogle.Instance.IsAdmobDisabled()) {
			Vector2 adSize = CalcAdSize ();
			float y = -adSize.y;
			Debug.Log (adSize + " " + y);
			AdZap.gameObject.SetActive (true);
			// Places the ad area using the negated y from CalcAdSize, plus 0.2 units.
			AdZap.position = Vector3.up * (y + 0.2f);
		} else {
			AdZap.gameObject.SetActive (false);
		}
	}


	public override void Init (){
		// A round starts as the first did, whatever the last one left.
		gameover = false;
		// ScoreAdd(0) refreshes the score text after zeroing.
		Score = 0;
		ScoreAdd (0);
		Movespeed = startSpeed;
		HitsInARow = 0;
		MissesInARow = 0;
		misclickCounter = 0;
		ClosestObj = null;
		GameOverUI.SetActive (false);
		GameOverFade.SetActive (false);
		PauseFade.SetActive (false);
		PauseUI.SetActive (false);
		pauseInProgress = false;
		// Pooled blocks left over from the last round are hidden and marked inactive; on the first
		// Init the pool may still be empty, and GeneratePool fills it further down.
		foreach (GameObject block in Blocks) {
			block.GetComponent<BlockScr> ().Active = false;
			block.SetActive (false);
		}

		if (counterLaunch < 5) {
			showTutorial = true;
			TutorialObj.SetActive (true);
		} else {
			showTutorial = false;
			TutorialObj.SetActive (false);

			FingerTr.parent = self.transform;
			Finger.SetActive (false);
		}
		// Holes must exist before LightUpHole runs.
		SetUpBackgroung ();
		EnableAdsPanel ();

		LightUpHole ();

		BestScore = PlayerPrefs.GetFloat ("BestScore", 0f);

		hasLives = 3;
		for (int i = 0; i < Hearts.Count; i++) {
			Hearts [i].SetUp ();
		}

		preTargetIndex = -1;
		timer = 1;
		targetIndex = 0;
		blockIndex = 0;

		// SoundsController.Init comes last because its first song choice reads gameover and
		// Movespeed, which are reset above.
		PlayerSpineSequenceController.Instance.Init ();



		TableLine = Table.transform.position.y;
		BlockSizeY = BlockPrefab.GetComponent<SpriteRenderer> ().bounds.size.y;
		// UpperLine sits half a block height below the table's y.
		UpperLine = TableLine - BlockSizeY * 0.5f;

		LightController.Instance.CenterLight.OnScreen (false);

		GeneratePool ();
		SoundsController.Instance.Init ();

	}
		

	void LightUpHole() {
		// LinesCount matches no hole's column, so with no target every hole is unlit.
		int lightIndex = LinesCount;

		if(ClosestObj!=null)
			lightIndex = ClosestObj.GetComponent<BlockScr> ().GetLine ();

		for (int i = 0; i < Holes.Count; i++) {
			if (Holes [i].line == lightIndex) {
				Holes [i].SetLight (true);
			} else {
				Holes [i].SetLight (false);
			}
		}

	}

	void MinusLife() {

		if (hasLives > 0) {
			// Pops the heart matching the remaining count, so with 3 lives Hearts[2] goes first.
			Hearts [hasLives - 1].Pop ();
			DOVirtual.DelayedCall (0.2f, () => {
				AudioController.PlayStream (SoundsSource, LifeOver, false);
			});
			hasLives--;
			if (hasLives <= 0) {
				// The gameover flag ensures ShowGameOver runs once, even if more misses follow.
				if (!gameover) {
					gameover = true;
					ShowGameOver ();
				} 
			}

		}
	}

	void ShowGameOver()
	{
		AudioController.StopStream (SoundsController.Instance.MusicSource);
        AudioController.PlayStream(SoundsSource, ApploudismentSound, false);
        AudioController.PlayStream(SoundsSource1, GameOverSound, false);

        GameOverUI.SetActive(true);
		GameOverFade.SetActive(true);
		// The final score and any new best, stored under "BestScore", are written after a
		// one-second delay.
		DOVirtual.DelayedCall (1f, () => {
			GameOverScore.text = Score.ToString ();
			if (Score > BestScore) {
				BestScore = Score;
				PlayerPrefs.SetFloat ("BestScore", BestScore);
			}
		}); 

	}

	void ScoreAdd(int n) {
		Score += n;
		ScoreTxt.text = Score.ToString ();
	}

	void GeneratePool() {
		// Builds the 20-block pool only when none exists, so the ring persists across rounds.
		if (Blocks.Length <= 0) {
			Blocks = new GameObject[20];
			for (int i = 0; i < Blocks.Length; i++) {
				Blocks [i] = Instantiate (BlockPrefab);
				Blocks [i].name = "block " + i.ToString ();
				Blocks [i].SetActive (false);
				Blocks [i].transform.parent = BlockParent;
			}
		}
	}

	/// <summary>
	/// The third straight repeat of the previous column is pushed one column right, wrapping to 0.
	/// For example, with 4 columns and draws 2, 2, 2, 2, sameline reaches 3 on the fourth draw,
	/// which becomes 3; further repeats keep shifting until a different column is drawn.
	/// </summary>
	int GetNextLine() {
		int index = UnityEngine.Random.Range (0, LinesCount);

		if (index == lastLine) {
			sameline++;
			if(sameline > 2) {
				index = index + 1;

				if(index >= LinesCount) {
					index = 0;
				}
			}
		} else {
			sameline = 0;
		}

		lastLine = index;

		return index;
	}


	void GenareteBlock() {
		BlocksGenereted++;

		// Reuses the next ring slot even if that block is still showing; DOKill stops any tween
		// left on it.
		GameObject tmp = Blocks[blockIndex];

		int index = GetNextLine();

		SpriteRenderer SpriteRend = tmp.GetComponent<SpriteRenderer> ();
		Transform TmpTransform = tmp.transform;
		BlockScr TmpBlockScr = tmp.GetComponent<BlockScr>();
		TmpBlockScr.Tutorial = false;
		TmpBlockScr.TutorialChild.SetActive (false);
		TmpBlockScr.RandomizeFX ();
	
		blockIndex++;
		if (blockIndex >= Blocks.Length) {
			blockIndex = 0;
		}

		TmpTransform.DOKill ();
		tmp.SetActive (true);
		TmpBlockScr.Active = true;
		TmpBlockScr.SetLine (index);
		TmpTransform.localScale = new Vector3 (BlockScale, 1, 1);
		SpriteRend.sprite = BlockSprites [index];
		TmpBlockScr.GlowRend.sprite = BlockSprites [index];
		// Spawns just below the bottom edge, centred in its column.
		float YBlockStartPos = GetScreen.bottom - SpriteRend.bounds.size.y * 0.5f;
		Vector3 BlockPosition = new Vector3 (LineX [index]._lineX, YBlockStartPos, -0.5f);
		TmpTransform.position = BlockPosition;
		tmp.SetActive (true);
		// The next spawn comes after the countdown has covered one block height at the current
		// speed.
		timer = SpriteRend.bounds.size.y;
		LightUpHole ();
	}

	/// <summary>
	/// Returns true only for a tap on the target's column while the target is still active. A wrong
	/// column or an already-cleared target costs a life, and with no target nothing happens.
	/// </summary>
	public bool CheckTheLine(int tappedLine) {
		if (ClosestObj != null) {
			if (Blocks [targetIndex].GetComponent<BlockScr> ().GetLine () == tappedLine) {
				if (Blocks [targetIndex].GetComponent<BlockScr> ().Active) {
					GoodClick ();
					return true;
				} else {
					// miss click
					MissClick ();
				}
			} else {
				MissClick ();
			}
			
		} 
		return false;
	}

	void MissClick() {
		MinusLife ();
		MissesInARow++;
		HitsInARow = 0;
		// After the miss, the finger stays on the target through this CorrectSpeed call and the
		// next two; the one after that hides it.
		misclickCounter = 3;
		PlayerSpineSequenceController.Instance.MissClickAnimation ();
		CorrectSpeed ();
	}

	void GoodClick() {
		HitsInARow++;
		MissesInARow = 0;
		// GoodEffect must run before ChangeTarget, because it clears the Active flag on
		// ClosestObj, which is still the tapped block here.
		GoodEffect (ClosestObj.transform);
		ChangeTarget ();
		if (showTutorial)
			counterGood++;
		CheckTutorial ();
		CorrectSpeed ();
		ScoreAdd (5);
	}

	public void PassedBy() {
		// Assumes a current target exists.
		ClosestObj.SetActive (false);
		MissesInARow++;
		HitsInARow = 0;
		ChangeTarget ();
		MinusLife ();
		PlayerSpineSequenceController.Instance.AddBadAnimation ();
		CorrectSpeed ();
	}


	void CheckTutorial() {
		// Hides the tutorial whenever the good-tap count is a multiple of 31 below 100; this
		// includes 0, which is the count when the tutorial is off.
		if (counterGood < 100) {
			if (counterGood % 31 == 0) {
				showTutorial = false;
				TutorialObj.SetActive (false);
				FingerTr.parent = self.transform;
				Finger.SetActive (false);
			}
		}
	}

	void cb() {
		FingerTr.DOLocalMove (Vector3.zero, 0.2f);
	}
	void cc() {
		FingerTr.DOLocalMove (Vector3.zero, 0.2f);
	}

	void CheckTutorialFinger() {
		if (showTutorial) {
			if (!Activatefinger) {
				Activatefinger = true;
				Finger.gameObject.SetActive (true);
			}
			FingerTr.DOKill ();
			FingerTr.parent = Blocks [targetIndex].transform;
			// For columns 0 and 1 the finger is mirrored on x; either way it then slides to the
			// block's local origin.
			if (Blocks [targetIndex].GetComponent<BlockScr> ().GetLine () < 2) {
				FingerTr.DOScaleX (-1, 0.1f).OnComplete(()=>{
					FingerTr.DOLocalMove (Vector3.zero, 0.2f);
				}); 
			} else {
				FingerTr.DOScaleX (1, 0.1f).OnComplete(()=>{
					FingerTr.DOLocalMove (Vector3.zero, 0.2f);
				}); 
			}
				
		}
	}

	/// <summary>
	/// Advances the ring; when the target catches up with blockIndex, no spawned block remains
	/// ahead, so timer is set to 0 to spawn at once.
	/// </summary>
	void ChangeTarget() {
		targetIndex++;
		if (targetIndex >= Blocks.Length) {
			targetIndex = 0;
		}
		if (targetIndex == blockIndex) {
			timer = 0;
		}

		ClosestObj = Blocks [targetIndex];
		LightUpHole ();
	}
		

	void GoodEffect(Transform Transf)
	{
		// Deactivated at once so a second tap cannot score the same block again while it shrinks.
		ClosestObj.GetComponent<BlockScr> ().Active = false;

		Stars[StarsCounter].transform.position = Transf.position;
		Stars [StarsCounter].Play ();
		StarsCounter++;
		// After shrinking, the block is moved off screen, hidden, and its scale is restored for
		// reuse from the pool.
		Transf.DOScale (Vector3.zero, 0.3f).SetEase (Ease.InBack).OnComplete(() => {
			Transf.position = Vector3.down * GetScreen.top;
			Transf.gameObject.SetActive (false);
			Transf.localScale = new Vector3 (BlockScale, 1, 1);
		});
		if (StarsCounter >= Stars.Count) {
			StarsCounter = 0;
		} 
	}
		

	void CorrectSpeed () {
		if (misclickCounter > 0) {
			misclickCounter--;
			Blocks [targetIndex].GetComponent<BlockScr> ().Tutorial = true;
			CheckTutorialFinger();
		} else if(Activatefinger){
			Activatefinger = false;
			FingerTr.parent = self.transform;
			Finger.SetActive (false);
		}

		if (HitsInARow != 0) {
			if (HitsInARow % 3 == 0) {
				// Every third consecutive hit turns the centre light on; any miss turns it off
				// below.
				LightController.Instance.CenterLight.OnScreen (true);
			}
		}

		int count = 3;
		float step = 0;
		// Smaller increments at higher speeds, e.g. at 2.0 the step is 0.3, and on the 10th hit in
		// a row the speed rises to 2.3 if that stays under SpeedUpLimt.
		if (Movespeed < 2.5f) {
			step = 0.3f;
		}
		if (Movespeed >= 2.5f && Movespeed <= 4.5f) {
			step = 0.2f;
		}
		if (Movespeed > 4.5f) {
			step = 0.1f;
		}
		if (HitsInARow != 0) {
				
			if (HitsInARow % count == 0) {

				PlayerSpineSequenceController.Instance.AddGoodAnimation ();
			}
		}

		if (HitsInARow != 0) {
			if (HitsInARow%10==0 && Movespeed + step < SpeedUpLimt) {
				Movespeed += step;
			}
		}

		if(MissesInARow != 0) {
			LightController.Instance.CenterLight.OnScreen (false);
			// Each miss or pass cuts speed to 75%, e.g. 2.0 to 1.5, unless the result would not
			// exceed SpeedDownLimit, in which case the speed is left unchanged.
			float toMinusMoveSpeed = Movespeed * 0.75f;
			if(toMinusMoveSpeed > SpeedDownLimit) {
				Movespeed = toMinusMoveSpeed;
			}
		}
	}
	void GetClosestObj()
	{
		// Adopts the target once per index change and only once that block is active; Init sets
		// preTargetIndex to -1 so the first block is picked up.
		if (preTargetIndex != targetIndex)
		{
			if (Blocks[targetIndex].GetComponent<BlockScr>() != null && Blocks[targetIndex].GetComponent<BlockScr>().Active)
			{
				ClosestObj = Blocks[targetIndex];
				preTargetIndex = targetIndex;
				LightUpHole();
				if (showTutorial)
				{
					Blocks[targetIndex].GetComponent<BlockScr>().Tutorial = true;
				}

			}
		}
	}

	public override void Process (){
		GetClosestObj ();

		SoundsController.Instance.Process ();

		timer -= Time.deltaTime * Movespeed;
		if(timer <= 0) {
			GenareteBlock ();
		}

	}

	/// <summary>
	/// Stops or resumes play with the pause screen; its tweens run on unscaled time, as play is stopped.
	/// </summary>
	public void ShowPause(bool show) {
		// Ignores calls while a show or hide tween is running; the fade's completion clears the
		// flag.
		if (pauseInProgress)
			return;
		pauseInProgress = true;
		GameManager.Instance.Pause (show);
		SpriteRenderer fade = PauseFade.GetComponent<SpriteRenderer> ();
		if (show) {
			PauseFade.SetActive (true);
			PauseUI.SetActive (true);
			PauseUI.transform.localScale = Vector3.one;
			fade.DOFade (0.6f, 0.3f).SetUpdate (true).OnComplete (OnPauseShown);
		} else {
			fade.DOFade (0f, 0.3f).SetUpdate (true).OnComplete (OnPauseHidden);
			// The UI is deactivated by the scale tween's completion, separately from the fade that
			// clears the busy flag.
			PauseUI.transform.DOScale (Vector3.zero, 0.3f).SetUpdate (true).OnComplete (HidePauseUI);
		}
	}

    void OnPauseShown()
    {
        pauseInProgress = false;
    }

    void OnPauseHidden()
    {
        PauseFade.SetActive(false);
        pauseInProgress = false;
    }

	void HidePauseUI()
	{
		PauseUI.SetActive (false);
	}
}

/*
 * Runs one match scene. Awake reads saved PlayerPrefs settings for sound, music, steering, team
 * colours, map and mode, then spawns both teams through SetupPositions and freezes time until
 * ResumeGame dismisses the tap-to-start panel. Update and FixedUpdate turn key and button input
 * into boost and jump velocity on the player's Rigidbody. HomeGoal and AwayGoal count goals, flash
 * the net and set the nullable win flag once a side reaches its target. DestroyCars leads to
 * FinishPose and then EndGameCalculation to show the result panel. The fields win, championship,
 * the scores, ball, player and playerRigidbody are shared across all of these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour 
{
	public GameObject tapToStart;
	public GameObject sideCamera;
	public GameObject carCamera;

	public GameObject[] maps;
	public GameObject player;

	public GameObject dynamicsPanel;
	public GameObject controlPanel;
	public GameObject arrowcontrolPanel;
	public GameObject tiltcontrolPanel;

	public GameObject loadingPanel;
	public GameObject replayPanel;
	public GameObject fadePanel;

	public Text pauseMatchTypeText;
	public Text loseMatchTypeText;
	public Text winMatchTypeText;
	public Text hintText;


	Rigidbody playerRigidbody;

	
	public GameObject pausePanel;
	public GameObject WinPanel;
	public GameObject losePanel;

	public Text winMoneyText;
	public Text loseMoneyText;

	public GameObject pauseButton;
	public GameObject cameraButton;

	public GameObject scoreTablePanel;

	public GameObject goalPanel;


	public GameObject gasButtonArrow;
	public GameObject brakeButtonArrow;
	public GameObject leftButtonArrow;
	public GameObject rightButtonArrow;
	public GameObject boostButtonArrow;

	public GameObject gasButtonTilt;
	public GameObject brakeButtonTilt;
	public GameObject boostButtonTilt;

	public Button coindouble;
	public Button coindouble2;


	GameObject ball;

	public Material flagMaterial;

	public Image awayFlag;

	public Text homePauseScoreText;
	public Text homeWinScoreText;
	public Text homeLoseScoreText;
	public Text homeScoreText;

	public Text awayPauseScoreText;
	public Text awayWinScoreText;
	public Text awayLoseScoreText;
	public Text awayScoreText;

	public GameObject roundWonText;
	public GameObject roundLostText;

	GameObject[] myCars;
	GameObject[] enemyCars;

	public Text WinButton;
	public Text LoseButton;
	
	public AudioClip youwinSound;
	public AudioClip youLoseSound;
	public AudioClip whistle;

	public GameObject explosionPrefab;

	public Animator fadeAnim;

	public Material homeFlagGround;
	public Material enemyFlagGround;

	public Texture[] flagsAtlatszo;
	public Texture[] flagsStadium;

	bool championship;

	public GameObject enemyPrefab;
	public GameObject mePrefab;
	public GameObject teamMate1Prefab;

	/// <summary>
	/// Indexed by the same country numbers as flags and flagsAtlatszo, which come from the Opponent
	/// and FriendlyAway prefs.
	/// </summary>
	public Material[] countrymaterials;
	public Texture[] numbers;
	public Material enemyNumber;
	public Material myNumber;

	public GameObject homeGate;
	public GameObject awayGate;
	public Material net;

	public Transform myTeam1;
	public Transform myTeam2;
	public Transform myTeam3;
	public Transform enemyTeam1;
	public Transform enemyTeam2;
	public Transform enemyTeam3;

	/// <summary>
	/// Celebration slots: index 0 is the player, and the following entries are for teammates.
	/// </summary>
	public Transform[] finishPoss;

	VehicleCamera vehicleCamera;

	public GameObject[] ingameCameras;
	public GameObject finishCamera;

	bool videoWatched;

	/// <summary>
	/// Null while the match is running; set to true or false when a side reaches the goal target.
	/// GoalFlash, Replay and NoReplay only call FadeIN while it is still null.
	/// </summary>
	bool? win;


	private bool jump;
	private float jumpCounter;
	bool nitro;

	/// <summary>
	/// ChangeCamera cycles this 1 → 2 → 0 → 1. Each step swaps the active camera object and sets
	/// the follow distance.
	/// </summary>
	int currentCamera = 1;
	/// <summary>
	/// Goal target in friendly mode. In tournament mode a fixed 3 is used instead, and the win
	/// check is an equality test on the running score.
	/// </summary>
	int scoremode;
	/// <summary>
	/// Cars per side in friendly mode (1 to 3). FinishPose overwrites it with the teammate count
	/// for the celebration.
	/// </summary>
	int opponents;
	public int playerCar;

	int homeScore;
	int awayScore;

	public GameObject ballPrefab;

	public Sprite[] flags;

	/// <summary>
	/// Marks that the single mid-air jump has been used. It is cleared by a ground jump and by
	/// JumpReset.
	/// </summary>
	bool twotimesJump;
	//---------------------Awake
	void Awake()
	{
		homeScore = 0;
		homeScoreText.text = "0";
		awayScore = 0;

		awayScoreText.text = "0";
		net.color = Color.white;

		playerCar = PlayerPrefs.GetInt("SelectedCar",0);

		// Earnings restart at zero every match. HomeGoal adds 500 per home goal, and DoubleMyCoin
		// may double the total afterwards.
		PlayerPrefs.SetInt ("MoneyEarned", 0);

		//---------Sound
		if (PlayerPrefs.GetInt ("Sound", 1) == 1)
			AudioListener.volume = 1;
		else
			AudioListener.volume = 0;

		//---------Music
		if (PlayerPrefs.GetInt ("Music", 1) == 1)
			Camera.main.GetComponent<AudioSource> ().mute = false;
		else
			Camera.main.GetComponent<AudioSource> ().mute = true;

		foreach(GameObject map  in maps)
			map.SetActive (false);

		// A Control value of 1 (the default) steers with the on-screen buttons; any other value
		// uses the accelerometer.
		if (PlayerPrefs.GetInt ("Control", 1) == 1)
			RCC_Settings.Instance.useAccelerometerForSteering = false;
		else
			RCC_Settings.Instance.useAccelerometerForSteering = true;

		// These are renderers on the prefab assets, not on instances, so the sharedMaterial set
		// below is carried by every enemy car instantiated later.
		Renderer enemyBody = enemyPrefab.transform.FindChild ("Chassis").transform.FindChild ("CarMiniBody").gameObject.GetComponent<Renderer> ();
			
		Renderer myBody = mePrefab.transform.FindChild ("Chassis").transform.FindChild ("CarMiniBody").gameObject.GetComponent<Renderer> ();
	
		// Mode 1 is a friendly match, and any other value is a tournament. The same mode split
		// decides flags and team sizes in SetupPositions.
		if (PlayerPrefs.GetInt ("Mode", 0) == 1) {
			enemyBody.sharedMaterial = countrymaterials [PlayerPrefs.GetInt ("FriendlyAway")];
			enemyNumber.SetTexture ("_MainTex", numbers [5]);
		} else {
			enemyBody.sharedMaterial = countrymaterials [PlayerPrefs.GetInt ("Opponent")];
			enemyNumber.SetTexture ("_MainTex", numbers [5]);
		}


		// All maps were deactivated above, so only the one at the saved Map index ends up active.
		// The index must be within the maps array.
		maps [PlayerPrefs.GetInt("Map")].SetActive (true);

		int rand = Random.Range(0,4);
		while (rand == playerCar) {
			rand = Random.Range(0,4);
		}

		// ChangeCamera adjusts distance and height on this VehicleCamera, which is found through
		// the parent of the object tagged MainCamera.
		vehicleCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponentInParent<VehicleCamera> ();
	
		// This must run before the first FixedUpdate or Jump, because it assigns player and
		// playerRigidbody.
		SetupPositions ();

		dynamicsPanel.SetActive (true);
		controlPanel.SetActive (true);
		tapToStart.SetActive (true);

		// With timeScale at 0, physics stops and WaitForSeconds in the whistle coroutines stops
		// too, since it uses scaled time. The 1.5 s start delay therefore counts from ResumeGame.
		Time.timeScale = 0f;
	}

	void Start()
	{
		// Besides placing the ball, this starts the Everyplay recording that GoalFlash later
		// stops.
		SpawnBall ();
	}
	// Update is called once per frame
	void Update () 
	{
		// Releasing F ends the boost; the on-screen button sets it with Nitro and NitroOff.
		if (Input.GetKey (KeyCode.F)) {
			nitro = true;
		}
		else if (Input.GetKeyUp (KeyCode.F)) nitro = false;


		// The jump fires on key release, before the counter is cleared, so jumpCounter holds the
		// time the key was held.
		if (Input.GetKeyUp (KeyCode.LeftControl)) {
			Jump ();
		}

		// Holding the key accumulates hold time. Once released, the counter is cleared unless a
		// button press via PreJump is still pending, so key and button timings don't clobber each
		// other.
		if (Input.GetKey (KeyCode.LeftControl)) {
			jumpCounter += Time.deltaTime;
		}
		else if (!jump)
			jumpCounter = 0;

	}

	void FixedUpdate()
	{
		if (nitro) {
			// Each physics step adds 0.25 along the car's forward axis while speed is under 30. At
			// the default 0.02 s step this is about 12.5 units/s² of extra acceleration.
			if (playerRigidbody.velocity.magnitude < 30) {
				Vector3 dir = player.transform.forward;

				playerRigidbody.velocity +=  dir * 0.25f;
			}
		}

		// Times how long the on-screen jump button is held, from PreJump until Jump.
		if (jump) {
			jumpCounter += Time.deltaTime;
		}
	}
		
	public void PreJump()
	{
		jump = true;
	}

	/// <summary>
	/// On the ground, hold time is clamped to 1..2 and scaled by 5. A 0.3 s tap becomes 1 and adds
	/// +5 upward, while a 3 s hold becomes 2 and adds +10. JumpReset clears the counter 2 s later
	/// (scaled time). In the air, one extra push is allowed per ground jump: 15 toward the ball, or
	/// 5 straight up when there is no ball.
	/// </summary>
	public void Jump()
	{
		jump = false;

		// The airborne state is taken from the RCC car controller's isFlying flag.
		if (!player.GetComponent<RCC_CarControllerV3> ().isFlying) {
			
			jumpCounter = Mathf.Clamp (jumpCounter, 1, 2);
			twotimesJump = false;
			playerRigidbody.velocity += Vector3.up * 5 * jumpCounter;
			Invoke ("JumpReset", 2);
			
		} else if (!twotimesJump) {

			Vector3 dir;
			int force;
			if (ball) {
				// Vector3.Normalize returns the zero vector when car and ball share a position, so
				// in that case the push adds nothing.
				dir = Vector3.Normalize (ball.transform.position - player.transform.position);
				force = 15;
			} else {
				dir = Vector3.up;
				force = 5;
			}

			playerRigidbody.velocity += dir * force;
			twotimesJump = true;
		
		}
	}

	public void Nitro()
	{
		nitro = true;

	}

	public void NitroOff()
	{
		nitro = false;
	}

	void JumpReset()
	{
		jumpCounter = 0;
		twotimesJump = false;

	}

	/// <summary>
	/// Only the values 0, 1 and 2 are handled. Any other value of currentCamera would make this a
	/// no-op.
	/// </summary>
	public void ChangeCamera()
	{
		if (currentCamera == 0) {
			carCamera.SetActive (true);
			sideCamera.SetActive (false);
			vehicleCamera.distance = 6f;
			vehicleCamera.height = 1.5f;

			currentCamera = 1;
		} else if (currentCamera == 1) {
			carCamera.SetActive (false);
			sideCamera.SetActive (true);
			vehicleCamera.distance = 2f;
			vehicleCamera.height = 1.5f;

			currentCamera = 2;
		}
		else if (currentCamera == 2) {
			carCamera.SetActive (true);
			sideCamera.SetActive (false);
			vehicleCamera.distance = 4;
			vehicleCamera.height = 1.5f;

			currentCamera = 0;
		}
	}

	/// <summary>
	/// Only home goals earn money. GoalFlash is started before win is set, but it reads win only
	/// after its 1.2 s of flashing (6 × 0.2 s). By then a match-winning goal has already set win,
	/// so no FadeIN follows it.
	/// </summary>
	public void HomeGoal()
	{

		homeScore++;
		PlayerPrefs.SetInt ("MoneyEarned", PlayerPrefs.GetInt ("MoneyEarned", 0) + 500);
		StartCoroutine (GoalFlash (0));
		homeScoreText.text = homeScore.ToString ();

		if (championship) {
			if (homeScore == 3) {
				FinishIN ();
				win = true;
			}
		}
		else if (homeScore == scoremode) {
			FinishIN ();
			win = true;
		}
	}

	/// <summary>
	/// Mirrors HomeGoal for the opposing side, but adds no money.
	/// </summary>
	public void AwayGoal()
	{
		
		awayScore++;
		StartCoroutine (GoalFlash (1));
		awayScoreText.text = awayScore.ToString ();

		if (championship) {
			if (awayScore == 3) {
				FinishIN ();
				win = false;
			}
		}
		else if (awayScore == scoremode) {
			FinishIN ();
			win = false;
		}
	}


	/// <summary>
	/// The ball is deactivated rather than destroyed, so its transform still supplies the explosion
	/// position and the push directions. SpawnBall or AfterGoalReset destroys it later.
	/// </summary>
	public void Goal()
	{
		ball.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		ball.SetActive (false);
		GameObject obj = Instantiate (explosionPrefab, ball.transform.position, ball.transform.rotation) as GameObject;
		GameObject[] m = GameObject.FindGameObjectsWithTag ("MyCar");
		GameObject[] e = GameObject.FindGameObjectsWithTag ("EnemyCar");

		foreach (GameObject car in m) {
			// Cars are thrown away from the ball along the normalized direction, with a fixed
			// upward push.
			Vector3 dir = Vector3.Normalize (car.transform.position - ball.transform.position);
			car.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			car.GetComponent<Rigidbody> ().AddForce (new Vector3 (dir.x * 50000, 20000, dir.z * 50000), ForceMode.Impulse);	
		}

		foreach (GameObject car in e) {
			Vector3 dir = Vector3.Normalize (car.transform.position - ball.transform.position);
			car.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			car.GetComponent<Rigidbody> ().AddForce (new Vector3 (dir.x * 50000, 20000, dir.z * 50000), ForceMode.Impulse);	
		}
	}

	/// <summary>
	/// Turns the net material red and white six times at 0.1 s intervals. The shared net material
	/// is what turns it back to white, and Awake resets it to white at the start of every scene.
	/// </summary>
	IEnumerator GoalFlash(int num)
	{
		for (int i = 0; i < 6; i++) {
			net.color = Color.red;
			yield return new WaitForSeconds (0.1f);
			net.color = Color.white;
			yield return new WaitForSeconds (0.1f);
		}
			

		// If a recording is running, it is stopped, the replay panel is shown and time is paused.
		// Replay or NoReplay then resumes play and does the fade that the else branch would
		// otherwise do.
		if (Everyplay.IsRecording ()) {
			Everyplay.SetMaxRecordingMinutesLength (1);
			Everyplay.StopRecording ();
			replayPanel.SetActive (true);
			Time.timeScale = 0;
		} else {
			if (win == null)
				FadeIN ();
		}
	}

	/// <summary>
	/// Plays back the last recording, reapplies the saved Sound and Music settings the same way
	/// Awake does, and fades only while the match is still undecided.
	/// </summary>
	public void Replay()
	{
		Everyplay.SetMetadata ("Goal", 1);
		Everyplay.PlayLastRecording ();
		Time.timeScale = 1;
		replayPanel.SetActive (false);

		if (PlayerPrefs.GetInt ("Sound", 1) == 1)
			AudioListener.volume = 1;
		else
			AudioListener.volume = 0;
		
		if (PlayerPrefs.GetInt ("Music", 1) == 1)
			Camera.main.GetComponent<AudioSource> ().mute = false;
		else
			Camera.main.GetComponent<AudioSource> ().mute = true;

		if (win == null)
			FadeIN ();

	}

	public void NoReplay()
	{
		replayPanel.SetActive (false);
		Time.timeScale = 1;

		if (win == null)
			FadeIN ();
	}

	void GoalSetDeactive()
	{
		goalPanel.SetActive (false);
	}

	/// <summary>
	/// Reloads the current scene by build index. An interstitial is requested first unless a
	/// rewarded video was watched during this match.
	/// </summary>
	public void Restart()
	{
		loadingPanel.SetActive (true);
		Time.timeScale = 1;
		if (!videoWatched) {
			Ads.GetInstance ().ShowInterstitialFirst ();
		}
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	public void BackToMenu()
	{
		loadingPanel.SetActive (true);
		Time.timeScale = 1;
		if (!videoWatched) {
			Ads.GetInstance ().ShowInterstitialFirst ();
		}
		SceneManager.LoadScene ("Menu");
	}

	/// <summary>
	/// Muting through AudioListener.volume silences everything. ResumeGame restores it from the
	/// Sound and Music prefs rather than from a saved value.
	/// </summary>
	public void PauseGame()
	{
		AudioListener.volume = 0;
		Time.timeScale = 0;
		controlPanel.SetActive (false);
		pausePanel.SetActive (true);

		if (championship)
			pauseMatchTypeText.text = "Tournament";
		else
			pauseMatchTypeText.text = "Friendly Match";

		homePauseScoreText.text = homeScore.ToString ();
		awayPauseScoreText.text = awayScore.ToString ();
	}

	/// <summary>
	/// Also used to leave the frozen start screen, which is why it hides tapToStart and restores
	/// timeScale to 1.
	/// </summary>
	public void ResumeGame()
	{
		tapToStart.SetActive (false);
		if (PlayerPrefs.GetInt ("Sound", 1) == 1)
			AudioListener.volume = 1;
		else
			AudioListener.volume = 0;

		if (PlayerPrefs.GetInt ("Music", 1) == 1)
			Camera.main.GetComponent<AudioSource> ().mute = false;
		else
			Camera.main.GetComponent<AudioSource> ().mute = true;
		

		Time.timeScale = 1;
		controlPanel.SetActive (true);
		pausePanel.SetActive (false);
	}

	public void Continue()
	{
		loadingPanel.SetActive (true);

		if (!videoWatched) {
			Ads.GetInstance ().ShowInterstitialFirst ();
		}

		SceneManager.LoadScene ("Menu");
	}

	/// <summary>
	/// Any win value other than true, including null, shows the lose panel. The money text is 500 ×
	/// homeScore, so a 3–1 win shows "$1500", which equals MoneyEarned before any doubling.
	/// Tournament results are saved in the Win pref (1 for a win, 2 for a loss); friendly wins
	/// increment SimpleWin.
	/// </summary>
	public void EndGameCalculation()
	{
		fadePanel.SetActive (false);

		controlPanel.SetActive (false);

		if (championship) {
			
			if (win == true) {
				
				finishCamera.GetComponent<AudioSource> ().clip = youwinSound;
				finishCamera.GetComponent<AudioSource> ().Play ();

				roundWonText.GetComponent<Text> ().text = "Round Won";
				winMoneyText.text = "$" + (500 * homeScore).ToString ();
				roundWonText.SetActive (true);

				homeWinScoreText.text = homeScore.ToString ();
				awayWinScoreText.text = awayScore.ToString ();
				WinPanel.SetActive (true);
				PlayerPrefs.SetInt ("Win", 1);
				WinButton.text = "Continue";
				winMatchTypeText.text = "Tournament";
			} else {

				finishCamera.GetComponent<AudioSource> ().clip = youLoseSound;
				finishCamera.GetComponent<AudioSource> ().Play ();

				homeLoseScoreText.text = homeScore.ToString ();
				awayLoseScoreText.text = awayScore.ToString ();
				controlPanel.SetActive (false);
				losePanel.SetActive (true);
				roundLostText.GetComponent<Text> ().text = "Round Lost";

				loseMoneyText.text = "$" + (500 * homeScore).ToString ();
				roundLostText.SetActive (true);
				PlayerPrefs.SetInt ("Win", 2);
				LoseButton.text = "Continue";
				loseMatchTypeText.text = "Tournament";
			}
		}

		else {

			if (win == true) {

				finishCamera.GetComponent<AudioSource> ().clip = youwinSound;
				finishCamera.GetComponent<AudioSource> ().Play ();
				roundWonText.GetComponent<Text> ().text = "You Win";
				roundWonText.SetActive (true);
				WinPanel.SetActive (true);

				winMoneyText.text = "$" + (500 * homeScore).ToString ();
				WinButton.text = "Menu";

				homeWinScoreText.text = homeScore.ToString ();
				awayWinScoreText.text = awayScore.ToString ();
				winMatchTypeText.text = "Friendly Match";

				Debug.LogWarning ("LEADERBOARD SIMA WINEK száma / /");
				PlayerPrefs.SetInt ("SimpleWin", PlayerPrefs.GetInt ("SimpleWin", 0) + 1);
			} else {
				finishCamera.GetComponent<AudioSource> ().clip = youLoseSound;
				finishCamera.GetComponent<AudioSource> ().Play ();

				homeLoseScoreText.text = homeScore.ToString ();
				awayLoseScoreText.text = awayScore.ToString ();

				losePanel.SetActive (true);
				loseMoneyText.text = "$" + (500 * homeScore).ToString ();
				controlPanel.SetActive (false);


				roundLostText.GetComponent<Text> ().text = "You lose";
				roundLostText.SetActive (true);
				loseMatchTypeText.text = "Friendly Match";
				LoseButton.text = "Menu";
			}
		}
	}

	/// <summary>
	/// Removes every car tagged MyCar or EnemyCar, leaving the ball and the cameras untouched.
	/// </summary>
	void ResetPos()
	{
		myCars = GameObject.FindGameObjectsWithTag ("MyCar");
		enemyCars = GameObject.FindGameObjectsWithTag ("EnemyCar");


		foreach (GameObject car in myCars) {
			Destroy (car);
		}


		foreach (GameObject car in enemyCars) {
			Destroy (car);
		}
	}

	void FadeIN()
	{
		fadeAnim.SetTrigger ("start");
	}
	void FinishIN()
	{
		fadeAnim.SetTrigger ("finish");
	}

	/// <summary>
	/// Replaces any existing ball at the kick-off point and gives it a small random sideways
	/// impulse. The int overload of Random.Range excludes its upper bound, so z ranges over -5..4.
	/// </summary>
	public void SpawnBall()
	{
		if (ball) {
			Destroy (ball);
		}

		ball = Instantiate (ballPrefab, new Vector3 (-66, 12, 0), Quaternion.identity) as GameObject;

		int rand = UnityEngine.Random.Range (-5, 5);
		ball.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 0, rand), ForceMode.Impulse);

		Everyplay.StartRecording ();
	}

	/// <summary>
	/// Full kick-off reset: cars are removed and respawned through SetupPositions, which restarts
	/// the 1.5 s control delay and the whistle. A new ball follows, and recording restarts.
	/// </summary>
	public void AfterGoalReset()
	{
		myCars = GameObject.FindGameObjectsWithTag ("MyCar");
		enemyCars = GameObject.FindGameObjectsWithTag ("EnemyCar");

		foreach (GameObject car in myCars) {
			Destroy (car);
		}


		foreach (GameObject car in enemyCars) {
			Destroy (car);
		}

		SetupPositions ();

		if (ball) {
			Destroy (ball);
		}

		ball = Instantiate (ballPrefab, new Vector3 (-66, 12, 0), Quaternion.identity) as GameObject;
		int rand = UnityEngine.Random.Range (-5, 5);
		ball.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 0, rand), ForceMode.Impulse);

		Everyplay.StartRecording ();
	}

	/// <summary>
	/// Clears the pitch and then runs the celebration and result sequence.
	/// </summary>
	public void DestroyCars()
	{
		myCars = GameObject.FindGameObjectsWithTag ("MyCar");
		enemyCars = GameObject.FindGameObjectsWithTag ("EnemyCar");


		foreach (GameObject car in myCars) {
			Destroy (car);
		}


		foreach (GameObject car in enemyCars) {
			Destroy (car);
		}

		if (ball) {
			Destroy (ball);
		}
		FinishPose ();
	}


	public void FinishPose()
	{
		
		// All in-game cameras are turned off so that only finishCamera renders the celebration.
		foreach (GameObject go in ingameCameras) {
			go.SetActive (false);
		}

		pauseButton.SetActive (false);
		cameraButton.SetActive (false);
		scoreTablePanel.SetActive (false);

		finishCamera.SetActive (true);
		// In a tournament this gives 2, so the loop below places one teammate at finishPoss[1].
		opponents = championship ? 2 : PlayerPrefs.GetInt ("Opponents");

		// The celebration scene places the player at finishPoss[0] and teammates at
		// 1..opponents-1, the team size (2 in a tournament), so finishPoss needs at least that many
		// entries. Happy gets a different value for each teammate.
		GameObject me = Instantiate (mePrefab, finishPoss [0].position, finishPoss [0].rotation) as GameObject;

		// player is repointed to the celebration car so that the shared player and playerRigidbody
		// refer to an existing object after the match cars are destroyed.
		player = me;
		playerRigidbody = player.GetComponent<Rigidbody> ();
		player.GetComponent<RCC_CarControllerV3> ().DisableAudioSources ();
		player.GetComponent<Animator> ().enabled = true;
		for (int i = 1; i < opponents; i++) {
			GameObject teamMate = Instantiate (teamMate1Prefab, finishPoss [i].position, finishPoss [i].rotation) as GameObject;
			teamMate.GetComponent<Animator> ().enabled = true;
			teamMate.GetComponent<Animator> ().SetInteger ("Happy", i);
			teamMate.GetComponent<ForwardAi> ().DisableAudioSources ();
		}

		EndGameCalculation ();
	}

	/// <summary>
	/// In a friendly match the teams are mirrored: 1v1 uses slot 2, 2v2 uses slots 1–2 and 3v3 uses
	/// slots 1–3. Any other Opponents value spawns no cars and leaves player as it was. A
	/// tournament is always 2v2 with a target of 3. Every AI car and the player gain control
	/// through separate 1.5 s coroutines.
	/// </summary>
	public void SetupPositions()
	{
		if (PlayerPrefs.GetInt ("Mode", 0) == 1) {

			awayFlag.sprite = flags[PlayerPrefs.GetInt ("FriendlyAway")];
			flagMaterial.mainTexture = flagsStadium [PlayerPrefs.GetInt ("FriendlyHome")];
			enemyFlagGround.mainTexture = flagsAtlatszo [PlayerPrefs.GetInt ("FriendlyAway")];
			homeFlagGround.mainTexture = flagsAtlatszo [PlayerPrefs.GetInt ("FriendlyHome")];

			scoremode = PlayerPrefs.GetInt ("ScoreMode");
			opponents = PlayerPrefs.GetInt ("Opponents");
			hintText.text = "SCORE " + scoremode.ToString () + " GOALS TO WIN MATCH";


			if (opponents == 1) {
				
				GameObject e = Instantiate (enemyPrefab, enemyTeam2.position, enemyTeam2.rotation) as GameObject;
				GameObject me = Instantiate (mePrefab, myTeam2.position, myTeam2.rotation) as GameObject;
				e.GetComponent<ForwardAi> ().enemystriker = true;
				player = me;


				StartCoroutine (StartWhistle (e));

			} 

			else if (opponents == 2) {
				GameObject e = Instantiate (enemyPrefab, enemyTeam1.position, enemyTeam1.rotation) as GameObject;
				GameObject e2 = Instantiate (enemyPrefab, enemyTeam2.position, enemyTeam2.rotation) as GameObject;
				GameObject me = Instantiate (mePrefab, myTeam1.position, myTeam1.rotation) as GameObject;
				GameObject me2 = Instantiate (teamMate1Prefab, myTeam2.position, myTeam2.rotation) as GameObject;
				e.GetComponent<ForwardAi> ().enemystriker = true;
				e2.GetComponent<ForwardAi> ().enemystriker = true;
				me2.GetComponent<ForwardAi> ().mystriker = true;
				player = me;

				StartCoroutine (StartWhistle (e));
				StartCoroutine (StartWhistle (e2));
				StartCoroutine (StartWhistle (me2));
			} 

			else if (opponents == 3) {
				GameObject e = Instantiate (enemyPrefab, enemyTeam1.position, enemyTeam1.rotation) as GameObject;
				GameObject e2 = Instantiate (enemyPrefab, enemyTeam2.position, enemyTeam2.rotation) as GameObject;
				GameObject e3 = Instantiate (enemyPrefab, enemyTeam3.position, enemyTeam3.rotation) as GameObject;

				GameObject me = Instantiate (mePrefab, myTeam1.position, myTeam1.rotation) as GameObject;
				GameObject me2 = Instantiate (teamMate1Prefab, myTeam2.position, myTeam2.rotation) as GameObject;
				GameObject me3 = Instantiate (teamMate1Prefab, myTeam3.position, myTeam3.rotation) as GameObject;
				e.GetComponent<ForwardAi> ().enemystriker = true;
				e2.GetComponent<ForwardAi> ().enemystriker = true;
				e3.GetComponent<ForwardAi> ().enemystriker = true;
				me2.GetComponent<ForwardAi> ().mystriker = true;
				me3.GetComponent<ForwardAi> ().mystriker = true;
				player = me;

				StartCoroutine (StartWhistle (e));
				StartCoroutine (StartWhistle (e2));
				StartCoroutine (StartWhistle (e3));
				StartCoroutine (StartWhistle (me2));
				StartCoroutine (StartWhistle (me3));
			}
		} 
		else {

			awayFlag.sprite = flags[PlayerPrefs.GetInt ("Opponent")];
			enemyFlagGround.mainTexture = flagsAtlatszo [PlayerPrefs.GetInt ("Opponent")];
			homeFlagGround.mainTexture = flagsAtlatszo [PlayerPrefs.GetInt ("MyCountry")];
			flagMaterial.mainTexture = flagsStadium [PlayerPrefs.GetInt ("MyCountry")];

			hintText.text = "SCORE 3 GOALS TO WIN MATCH";

			// championship is set only here and is never cleared in this class. It drives the goal
			// target, the pause text and the result panels.
			championship = true;
			GameObject e = Instantiate (enemyPrefab, enemyTeam1.position, enemyTeam1.rotation) as GameObject;
			GameObject e2 = Instantiate (enemyPrefab, enemyTeam2.position, enemyTeam2.rotation) as GameObject;

			GameObject me = Instantiate (mePrefab, myTeam1.position, myTeam1.rotation) as GameObject;
			GameObject me2 = Instantiate (teamMate1Prefab, myTeam2.position, myTeam2.rotation) as GameObject;

			e.GetComponent<ForwardAi> ().enemystriker = true;
			e2.GetComponent<ForwardAi> ().enemystriker = true;
			me2.GetComponent<ForwardAi> ().mystriker = true;

			player = me;

			StartCoroutine (StartWhistle (e));
			StartCoroutine (StartWhistle (e2));
			StartCoroutine (StartWhistle (me2));
		}

		// The player's Rigidbody is taken from whichever car was just assigned to player, for
		// nitro and jumps.
		playerRigidbody = player.GetComponent<Rigidbody>();
		StartCoroutine (StartWhistleForPlayer (player));
	}
	/// <summary>
	/// AI cars stay idle until their canControl flag is set after 1.5 s of scaled time.
	/// </summary>
	IEnumerator StartWhistle(GameObject baller)
	{
		yield return new WaitForSeconds (1.5f);
		baller.GetComponent<ForwardAi>().canControl = true;
	}

	/// <summary>
	/// The player is released at the same moment as the AI cars, and the whistle plays from this
	/// object's own AudioSource.
	/// </summary>
	IEnumerator StartWhistleForPlayer(GameObject baller)
	{
		yield return new WaitForSeconds (1.5f);
		baller.GetComponent<RCC_CarControllerV3>().canControl = true;
		GetComponent<AudioSource> ().clip = whistle;
		GetComponent<AudioSource> ().Play ();
	}

	/// <summary>
	/// Shows a Unity Ads rewarded video when one is ready. Only a Finished result doubles
	/// MoneyEarned (1500 becomes 3000) and updates both money texts. Both double buttons are
	/// disabled so the reward can be claimed once, and videoWatched then skips the interstitial
	/// when leaving the scene.
	/// </summary>
	public void DoubleMyCoin()
	{
		if (UnityEngine.Advertisements.Advertisement.IsReady ()) {
			UnityEngine.Advertisements.Advertisement.Show ("rewardedVideo", 
				new UnityEngine.Advertisements.ShowOptions { resultCallback = (result) => {
					if (result == UnityEngine.Advertisements.ShowResult.Finished) {
						PlayerPrefs.SetInt ("MoneyEarned", PlayerPrefs.GetInt ("MoneyEarned", 0) * 2);
						loseMoneyText.text = "$" + PlayerPrefs.GetInt ("MoneyEarned").ToString ();
						winMoneyText.text = "$" + PlayerPrefs.GetInt ("MoneyEarned").ToString ();
						coindouble.interactable = false;
						coindouble2.interactable = false;
						videoWatched = true;
					}
				}});
		}

	}

}

/*
 * Runs a practice round. Awake spawns the selected car, picks one of four maps, sets the steering
 * mode, attaches ShotScript and freezes time until Resume. FixedUpdate respawns a missing ball and
 * applies nitro; PreJump starts charging a jump that Jump releases. Shot counts down shots, and
 * once none remain, SpawnBall or Animation ends the round, showing "MoneyEarned" and the best
 * score. Animation fades out, then DelayedInstantiate replaces car and ball after 1.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PracticeManager : MonoBehaviour {

	public GameObject player, ball;
	Rigidbody playerRigidbody;

	public Transform[] ballTransform;
	public GameObject ballPrefab;

	public Transform spawnPos;

	public GameObject endPanel, tapToStartPanel, controlPanel, pausePanel, newBest, practicePanel;
	public GameObject arrowcontrolPanel, tiltcontrolPanel;
	public GameObject loadingPanel;
	public Text pausePanelTypeText, pausePanelScoreText; //Pause panel
	public Animator fadeAnim;

	public GameObject goalPanel;
	public Text goalPanelText;

	public int score;
	/// <summary>
	/// Decremented only by Shot, which stops at 0; reaching 0 ends the round on the next SpawnBall
	/// or Animation.
	/// </summary>
	int shotsLeft = 10;
	public ShotScript shotScript;

	public GameObject[] mapPrefabs;
	public Text shotsText, shotsRemainingText, scoreText, finalScoreText, bestScoreText; //EndPanelTexts

	public string[] playerNames;
	public int playerCar;
	public GameObject[] playerCarsPrefab;
	int randomizedMap;

	bool[] slalomPassed = new bool[4];

	float jumpCounter;
	bool isGrounded = true, jump;
	public bool nitro;
	public bool animationisOn;
	bool goal;
	/// <summary>
	/// Cycles 1→2→0→1, so the first ChangeCamera call gives the close view at distance 2.
	/// </summary>
	int currentCamera = 1;

	VehicleCamera vehicleCamera;


	void Awake ()
	{	
		// Muted until Resume reapplies the Sound and Music prefs.
		AudioListener.volume = 0;

		playerCar = PlayerPrefs.GetInt ("SelectedCar", 0);
		// Resets the running total the goal trigger adds to, so each round starts at $0.
		PlayerPrefs.SetInt ("MoneyEarned", 0);

		GameObject car = Instantiate (playerCarsPrefab [playerCar], spawnPos.position, spawnPos.rotation) as GameObject;
		car.GetComponent<RCC_CarControllerV3> ().canControl = true;

		player = GameObject.FindGameObjectWithTag ("MyCar");
		playerRigidbody = player.GetComponent<Rigidbody> ();

		vehicleCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponentInParent<VehicleCamera> ();

		tapToStartPanel.SetActive (true);
		practicePanel.SetActive (true);

		// The integer overload excludes the max, giving 0–3, which indexes both mapPrefabs and
		// ballTransform.
		randomizedMap = Random.Range (0, 4);
		Debug.Log (randomizedMap);

		mapPrefabs [randomizedMap].SetActive (true);
		// Control pref 1 (the default) keeps touch steering; any other value uses the
		// accelerometer.
		if (PlayerPrefs.GetInt ("Control", 1) == 1) {
			RCC_Settings.Instance.useAccelerometerForSteering = false;
		} else {
			RCC_Settings.Instance.useAccelerometerForSteering = true;
		}
		player.AddComponent<ShotScript> ();
		shotScript = player.GetComponent<ShotScript> ();

		// With timeScale 0, physics and FixedUpdate stop until Resume sets it to 1.
		Time.timeScale = 0f;
	}


	void Start ()
	{	
		Everyplay.StartRecording ();
	}


	void FixedUpdate ()
	{
		// A destroyed ball compares equal to null in Unity, so it is respawned here.
		if (ball == null)
		SpawnBall ();

		if (nitro) {
			Vector3 dir = player.transform.forward;
			// Adds 0.25 per physics step; at a 0.02 s fixed step that is 12.5 units/s gained per
			// second held.
			playerRigidbody.velocity += dir * 0.25f;
		}

		if (jump)
		jumpCounter += Time.deltaTime;
	}


	public void Jump () 
	{
		jump = false;
		if (isGrounded == true) {
			Vector3 dir = ball.transform.position - player.transform.position;
			// Charge time is clamped to 1–2, so the upward boost is 5–10: held 0.4 s gives +5,
			// held 1.5 s gives +7.5.
			jumpCounter = Mathf.Clamp (jumpCounter, 1, 2f);
			playerRigidbody.velocity += Vector3.up * 5 * jumpCounter;
			isGrounded = false;
			// isGrounded is timer-based: jumping is re-enabled 2 s later regardless of contact,
			// and a press while airborne discards the charge.
			Invoke ("JumpReset", 2f);
		} 
		else {
			jumpCounter = 0f;	
		}
	}


	public void PreJump () 
	{
		jump = true;
	}


	public void Nitro () 
	{		
		nitro = true;
	}


	public void NitroOff () 
	{		
		nitro = false;
	}


	public void Replay ()
	{
		Everyplay.SetMaxRecordingMinutesLength (1);
		Everyplay.StopRecording ();
		Everyplay.SetMetadata ("Goal", 1);
		Everyplay.PlayLastRecording ();
	}


	public void Pause ()
	{
		Time.timeScale = 0f;
		AudioListener.volume = 0f;

		controlPanel.SetActive (false);
		practicePanel.SetActive (false);

		pausePanel.SetActive (true);
		// Read from the pref because the goal trigger writes money there, not into this field.
		score = PlayerPrefs.GetInt ("MoneyEarned");

		pausePanelTypeText.text = "Score";
		pausePanelScoreText.text = "$" + score.ToString ();
	}


	public void Resume ()
	{
		Time.timeScale = 1f;

		if (PlayerPrefs.GetInt ("Sound", 1) == 1) 
			AudioListener.volume = 1f;
		else 
			AudioListener.volume = 0f;
		
		if (PlayerPrefs.GetInt ("Music", 1) == 1) 
			Camera.main.GetComponent<AudioSource> ().mute = false;
		else 
			Camera.main.GetComponent<AudioSource> ().mute = true;

		// Also serves to start play from the tap-to-start panel.
		tapToStartPanel.SetActive (false);
		controlPanel.SetActive (true);

		pausePanel.SetActive (false);
		practicePanel.SetActive (true);
	}


	void JumpReset () 
	{
		isGrounded = true;
		jumpCounter = 0f;
	}


	public void Shot ()
	{
		if (shotsLeft > 0) {
			shotsLeft--;
			shotsRemainingText.text = shotsLeft.ToString ();
		}
	}


	public void ScoreGained ()
	{
		scoreText.text = score.ToString ();
	}


	public void ChangeCamera ()
	{
		if (currentCamera == 0) {
			vehicleCamera.distance = 6f;
			vehicleCamera.height = 1.5f;
			currentCamera = 1;
		} 
		else if (currentCamera == 1) {
			vehicleCamera.distance = 2f;
			vehicleCamera.height = 1.5f;
			currentCamera = 2;
		}
		else if (currentCamera == 2) {
			vehicleCamera.distance = 4f;
			vehicleCamera.height = 1.5f;
			currentCamera = 0;
		}
	}


	public void Animation ()
	{
		// animationisOn blocks a second fade and reset from being queued during the 1.5 s delay.
		if (animationisOn == false && shotsLeft > 0) {
			fadeAnim.SetTrigger ("start");
			Invoke ("DelayedInstantiate", 1.5f);
			animationisOn = true;
		} 
		else if (shotsLeft <= 0) {
			
			Time.timeScale = 0f;
			AudioListener.volume = 0f;

			endPanel.SetActive (true);

			score = PlayerPrefs.GetInt ("MoneyEarned");
			finalScoreText.text = "$" + score.ToString ();

			// Best score is replaced only when strictly exceeded.
			if (PlayerPrefs.GetInt ("BestPracticeScore", 0) < score) {
				PlayerPrefs.SetInt ("BestPracticeScore", score);
				//LEADERBOARD
				Debug.LogWarning ("PRACTICE LEADERBOARD SCORE : /score/");
				bestScoreText.text = "$" + score.ToString ();
			} 
			else {
				bestScoreText.text = "$" + PlayerPrefs.GetInt ("BestPracticeScore", 0).ToString ();
			}
		}
	}


	public void DelayedInstantiate ()
	{
		Destroy (player);
		GameObject car = Instantiate (playerCarsPrefab [playerCar], spawnPos.position, spawnPos.rotation) as GameObject;
		car.GetComponent<RCC_CarControllerV3> ().canControl = true;
		// player is reassigned after SpawnBall, and the new car gets its own ShotScript.
		playerRigidbody = car.GetComponent<Rigidbody> ();
		animationisOn = false;
		SpawnBall ();
		player = car;
		player.AddComponent<ShotScript> ();
	}


	public void SpawnBall ()
	{	
		if (ball)
		Destroy(ball);
		// Drops a pending delayed push meant for the previous ball so it cannot hit the new one.
		CancelInvoke ("AddForceToBall");

		if (shotsLeft > 0) {
			ball = Instantiate (ballPrefab, ballTransform [randomizedMap].position, Quaternion.identity) as GameObject;
			// Map 3 pushes the ball at once; the other maps wait 4 s.
			if (randomizedMap == 3) {
				AddForceToBall ();
			}
			else {
				Invoke ("AddForceToBall", 4f);
			}
		} 
		else {
			Time.timeScale = 0f;
			AudioListener.volume = 0f;

			endPanel.SetActive (true);

			score = PlayerPrefs.GetInt ("MoneyEarned");
			finalScoreText.text = "$" + score.ToString ();

			if (PlayerPrefs.GetInt ("BestPracticeScore", 0) < score) {
				PlayerPrefs.SetInt ("BestPracticeScore", score);
				//LEADERBOARD
				Debug.LogWarning ("PRACTICE LEADERBOARD SCORE : /score/");
				bestScoreText.text = "$" + score.ToString ();
			} 
			else {
				bestScoreText.text = "$" + PlayerPrefs.GetInt ("BestPracticeScore", 0).ToString ();
			}
		}
	}


	void AddForceToBall () 
	{
		if (randomizedMap == 0) {
		}
		else if (randomizedMap == 1) {
			int forceZ = Random.Range (120, 180);
			// Integer range yields 120–179, applied along the manager's own backward direction,
			// not the ball's.
			ball.GetComponent<Rigidbody> ().AddForce (-transform.forward * forceZ);
		}
		else if (randomizedMap == 2) {
			ball.GetComponent<Rigidbody> ().AddForce(transform.forward * 80f);
		}
		else if (randomizedMap == 3) {
			// Diagonal push of magnitude about 56.6 (40·√2).
			ball.GetComponent<Rigidbody> ().AddForce ((new Vector3 (-1, 0, 1)) * 40f);
		}
	}


	public void Restart ()
	{
		loadingPanel.SetActive (true);
		// timeScale is global and persists across scene loads, so it is restored before reloading.
		Time.timeScale = 1;
		Ads.GetInstance ().ShowInterstitialFirst ();
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}


	public void BackToMenu ()
	{
		loadingPanel.SetActive (true);
		Time.timeScale = 1;
		Ads.GetInstance ().ShowInterstitialFirst ();
		SceneManager.LoadScene ("Menu");
	}

}

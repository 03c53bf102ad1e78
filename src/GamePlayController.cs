/*
 * Runs one mission of a car scene. Start reads the chosen car and mission from PlayerPrefs, spawns
 * the player and a set of AI cars for that mission, then starts ShowIntro, which flies a camera
 * past each AI car and hands control to all cars. Update watches for a win (kill count equals the
 * mission target) and a loss (health slider at zero), copies collision health into the slider, and
 * counts the timer down only while gameStarted is set. The intro ends with Time.timeScale at 0,
 * and SetActiveFalse resumes time and sets gameStarted. Button handlers pause, resume, restart or
 * leave, writing mission progress to PlayerPrefs before loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

public class GamePlayController : MonoBehaviour {
	/// <summary>
	/// Player car prefabs, indexed by the PlayerPrefs key VS read in Start.
	/// </summary>
	public GameObject[] carsObj = new GameObject[0];
	/// <summary>
	/// AI car prefabs; the spawn chain in Start uses indices up to 6, so missions 6 and later need
	/// at least seven entries.
	/// </summary>
	public GameObject[] carsAiObj = new GameObject[0];
	public Slider playerHealth;
	public GameObject DestroyPrefabs;

	public Transform PlayerStartingRef;
	public Transform[] AiStartingRef = new Transform[0];
	/// <summary>
	/// One camera pose per spawned AI car; ShowIntro reads entries 0 to numberofcars - 1.
	/// </summary>
	public GameObject[] carsAiCameraRef = new GameObject[0];
	public GameObject PlayerCameraRef;

	private CollisionManager cM;
	public int CurrentMission;
	public Image fillImage;
	/// <summary>
	/// Static, so the value survives scene loads; Start zeroes it, and Update compares it with the
	/// mission's enemy target.
	/// </summary>
	public static int EnemyKilled;
	public GameObject pausePanal, completePanal, failPanal, loading, gamePlayBtn, objPanal;
	public SmoothFollow smoothFollowCam;

	private bool NosDisabled, NosPressed;

	private GameObject playerCarObj;
	private int playerCarIndex;
	/// <summary>
	/// Starting time per mission, indexed by CurrentMission like missionObjectives and
	/// missionTotalEnemies, so each needs an entry for every reachable mission.
	/// </summary>
	public float[] missionTime = new float[0];
	private float gameTime;
	public Text gameTimeText;
	private bool gameOver;

	/// <summary>
	/// Drives fillImage.fillAmount each frame, whose range is 0 to 1; Start sets it to 0.
	/// </summary>
	private float NosValue;
	public Button nosButton;
	private bool gameover;
	public GameObject cameraIntro;
	public GameObject[] AiCars = new GameObject[0];
	public Text objectTxt;
	public string[] missionObjectives = new string[0];
	public int[] missionTotalEnemies = new int[0];
	/// <summary>
	/// Number of AI cars spawned by Start; it bounds both loops in ShowIntro.
	/// </summary>
	private int numberofcars;
	/// <summary>
	/// Gates the countdown in Update; SetActiveFalse sets it, and the complete and fail paths clear
	/// it.
	/// </summary>
	public bool gameStarted;
	public bool nosEmpty;
	public MapCanvasController MiniMap;
	public FollowTarget MapCamera;

	void Start() {
		loading.SetActive (false);
		gameStarted = false;
		EnemyKilled = 0;
		gameover = false;
		NosValue = 0;
		// GetInt returns 0 for a missing key, so a fresh install starts with car 0 on mission 0.
		playerCarIndex = PlayerPrefs.GetInt ("VS");
		CurrentMission = PlayerPrefs.GetInt ("MS");
		gameTime = missionTime [CurrentMission];
		NosDisabled = false;

		// Format 00.0 pads to two integer digits and one decimal, e.g. 5 becomes 05.0 and 90
		// becomes 90.0.
		gameTimeText.text = gameTime.ToString ("00.0");
		objectTxt.text = missionObjectives [CurrentMission];


		// Missions 10 and up spawn the same cars. The code after this chain needs playerCarObj to be
		// set. AiStartingRef, AiCars and carsAiCameraRef each need at least numberofcars entries.
		if (CurrentMission == 0) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [0], AiStartingRef [0].position, AiStartingRef [0].rotation);
			numberofcars = 1;
		} else if (CurrentMission == 1) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [0], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [0], AiStartingRef [1].position, AiStartingRef [1].rotation);
			numberofcars = 2;
		} else if (CurrentMission == 2) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [0], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [0], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [1], AiStartingRef [2].position, AiStartingRef [2].rotation);
			numberofcars = 3;
		} else if (CurrentMission == 3) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [0], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [1], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [2], AiStartingRef [2].position, AiStartingRef [2].rotation);
			AiCars [3] = Instantiate (carsAiObj [2], AiStartingRef [3].position, AiStartingRef [3].rotation);
			numberofcars = 4;
		}
		else if (CurrentMission == 4) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [2], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [2], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [3], AiStartingRef [2].position, AiStartingRef [2].rotation);
			AiCars [3] = Instantiate (carsAiObj [3], AiStartingRef [3].position, AiStartingRef [3].rotation);
			numberofcars = 4;
		}
		else if (CurrentMission == 5) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [0], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [1], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [2], AiStartingRef [2].position, AiStartingRef [2].rotation);
			AiCars [3] = Instantiate (carsAiObj [3], AiStartingRef [3].position, AiStartingRef [3].rotation);
			AiCars [4] = Instantiate (carsAiObj [4], AiStartingRef [4].position, AiStartingRef [4].rotation);
			numberofcars = 5;
		}
		else if (CurrentMission == 6) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [3], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [4], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [4], AiStartingRef [2].position, AiStartingRef [2].rotation);
			AiCars [3] = Instantiate (carsAiObj [5], AiStartingRef [3].position, AiStartingRef [3].rotation);
			AiCars [4] = Instantiate (carsAiObj [5], AiStartingRef [4].position, AiStartingRef [4].rotation);
			AiCars [5] = Instantiate (carsAiObj [6], AiStartingRef [5].position, AiStartingRef [5].rotation);
			numberofcars = 6;
		}
		else if (CurrentMission == 7) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [3], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [3], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [4], AiStartingRef [2].position, AiStartingRef [2].rotation);
			AiCars [3] = Instantiate (carsAiObj [5], AiStartingRef [3].position, AiStartingRef [3].rotation);
			AiCars [4] = Instantiate (carsAiObj [5], AiStartingRef [4].position, AiStartingRef [4].rotation);
			numberofcars = 5;
		}
		else if (CurrentMission == 8) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [3], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [4], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [4], AiStartingRef [2].position, AiStartingRef [2].rotation);
			AiCars [3] = Instantiate (carsAiObj [5], AiStartingRef [3].position, AiStartingRef [3].rotation);
			AiCars [4] = Instantiate (carsAiObj [5], AiStartingRef [4].position, AiStartingRef [4].rotation);
			AiCars [5] = Instantiate (carsAiObj [5], AiStartingRef [5].position, AiStartingRef [5].rotation);
			numberofcars = 6;
		}
		else if (CurrentMission == 9) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [1], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [5], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [4], AiStartingRef [2].position, AiStartingRef [2].rotation);
			AiCars [3] = Instantiate (carsAiObj [5], AiStartingRef [3].position, AiStartingRef [3].rotation);
			AiCars [4] = Instantiate (carsAiObj [3], AiStartingRef [4].position, AiStartingRef [4].rotation);
			AiCars [5] = Instantiate (carsAiObj [5], AiStartingRef [5].position, AiStartingRef [5].rotation);
			numberofcars = 6;
		}
		else if (CurrentMission >= 10) {
			playerCarObj = Instantiate (carsObj [playerCarIndex], PlayerStartingRef.position, PlayerStartingRef.rotation);
			AiCars [0] = Instantiate (carsAiObj [1], AiStartingRef [0].position, AiStartingRef [0].rotation);
			AiCars [1] = Instantiate (carsAiObj [5], AiStartingRef [1].position, AiStartingRef [1].rotation);
			AiCars [2] = Instantiate (carsAiObj [4], AiStartingRef [2].position, AiStartingRef [2].rotation);
			AiCars [3] = Instantiate (carsAiObj [5], AiStartingRef [3].position, AiStartingRef [3].rotation);
			AiCars [4] = Instantiate (carsAiObj [3], AiStartingRef [4].position, AiStartingRef [4].rotation);
			AiCars [5] = Instantiate (carsAiObj [5], AiStartingRef [5].position, AiStartingRef [5].rotation);
			numberofcars = 6;
		}

		// The minimap and the map camera both follow the spawned player car.
		MiniMap.playerTransform = playerCarObj.transform;
		MapCamera.target = playerCarObj.transform;
		// Stays null if the player prefab has no CollisionManager; Update checks for null and then
		// leaves the health slider unchanged.
		cM = playerCarObj.GetComponent<CollisionManager> ();
		// ShowIntro runs over many frames, so Start returns before the intro ends.
		StartCoroutine (ShowIntro ());
	}

	public IEnumerator ShowIntro() {
		// Each AI car takes 5 seconds: a 3-second tween to its camera pose, then the ThrusterAI
		// virtual axis is held at 1 for 2 seconds before being set to -1. With 4 cars, control is
		// handed over after 4 × 5 + 5 = 25 seconds.
		for (int i = 0; i < numberofcars; i++) {
			LeanTween.move (cameraIntro, carsAiCameraRef [i].transform.position, 3);
			LeanTween.rotate (cameraIntro, carsAiCameraRef [i].transform.rotation.eulerAngles, 3);
			yield return new WaitForSeconds (3f);
			CrossPlatformInputManager.SetAxis ("ThrusterAI", 1);
			yield return new WaitForSeconds (2f);
			CrossPlatformInputManager.SetAxis ("ThrusterAI", -1);
		}
		LeanTween.move (cameraIntro, PlayerCameraRef.transform.position, 3);
		LeanTween.rotate (cameraIntro, PlayerCameraRef.transform.rotation.eulerAngles, 3);
		// Waits 5 seconds, though the tween back to the player pose takes 3.
		yield return new WaitForSeconds (5f);
		cameraIntro.SetActive (false);
		smoothFollowCam.gameObject.SetActive (true);
		smoothFollowCam.target = playerCarObj.transform;
		// Every AiCars slot below numberofcars must hold a spawned car that has an
		// RCC_CarControllerV3.
		for (int c = 0; c < numberofcars; c++) {
			AiCars [c].GetComponent<RCC_CarControllerV3> ().canControl = true;
		}

		playerCarObj.GetComponent<RCC_CarControllerV3> ().canControl = true;
		objPanal.SetActive (true);
		// Freezes time as the objective panel appears; SetActiveFalse sets the scale back to 1.
		Time.timeScale = 0;
	}
	// Update is called once per frame
	void Update () {
		// Completion needs EnemyKilled to equal the target exactly. The gameover flag lets only
		// one of complete or fail run, and because this check comes first, completion wins if both
		// hold in the same frame.
		if (missionTotalEnemies[CurrentMission] == EnemyKilled && !gameover) {
			gameover = true;
			onMissionComplete ();
		}
		// The slider is read here before it is refreshed from cM below, so a drop to zero is seen
		// on the next frame.
		if (playerHealth.value == 0 && !gameover) {
			gameover = true;
			OnMissionFailed ();
		}
		fillImage.fillAmount = NosValue;

		if (cM != null) {
			playerHealth.value = cM.Health;
		}

		if (gameStarted) {
			// The countdown stops once gameTime is at or below 0, and the text keeps the last
			// value shown; running out of time has no effect in this class.
			if (gameTime > 0) {
				gameTimeText.text = gameTime.ToString ("00.0");
				// Time.deltaTime is 0 while timeScale is 0, so pausing also stops the countdown.
				gameTime -= Time.deltaTime;
			}
		}
	}

	void FixedUpdate()
	{
		// Logs NosValue each physics step while the nitro button is held and the value is below 1.
		if (NosPressed && NosValue < 1) {
			print (NosValue);
			if (NosValue > 1) {
				nosEmpty = false;
			}
		}
	}

	public void onMissionComplete()
	{
		// Adds 150 coins to the stored total, which starts from 0 if the key is missing.
		int PlayerCoins = PlayerPrefs.GetInt ("PlayerCoins");
		PlayerCoins += 150;
		PlayerPrefs.SetInt ("PlayerCoins", PlayerCoins);

		// Mission only grows: finishing mission 3 with Mission at 2 stores 4, but with Mission at
		// 6 it stays 6.
		if (CurrentMission + 1 > PlayerPrefs.GetInt ("Mission")) {
			PlayerPrefs.SetInt ("Mission", CurrentMission + 1);
		}
		playerCarObj.GetComponent<RCC_CarControllerV3> ().canControl = false;
		// Invoke looks up the method by name after 5 seconds of scaled time, so renaming
		// showCompletePanal breaks this call silently.
		Invoke ("showCompletePanal", 5);
	}

	public void showCompletePanal()
	{
		gameStarted = false;
		completePanal.SetActive (true);
		CallAndroidUtil.GetInstance.CallAndroid ("chaping");
	}
	public void OnMissionFailed()
	{
		// Unlike completion, failure shows its panel right away with no delay.
		gameStarted = false;
		playerCarObj.GetComponent<RCC_CarControllerV3> ().canControl = false;
		failPanal.SetActive (true);
		CallAndroidUtil.GetInstance.CallAndroid ("chaping");
	}

	public void DestroyCar(GameObject obj)
	{

	}
	public void OnClickNext()
	{
		
		loading.SetActive (true);
		// A value of 0 or a missing ASD119 key hides the banner and requests an ad before the
		// scene loads.
		if (PlayerPrefs.GetInt("ASD119") == 0)
		{
			AdmobScript.Instance.Hidebanner ();
			AdmobScript.Instance.showMidScene1Add();
		}
		// Stores the next mission under MS, which Start reads on the next load, and writes Next as
		// 1 before loading build index 0.
		CurrentMission++;
		PlayerPrefs.SetInt("MS",CurrentMission);
		PlayerPrefs.SetInt("Next",1);
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}
	/// <summary>
	/// The only place in this class that sets gameStarted to true, so the timer does not run until
	/// it is called.
	/// </summary>
	public void SetActiveFalse(GameObject obj)
	{
		obj.SetActive (false);
		Time.timeScale = 1;
		gameStarted = true;
	}
	public void OnClickPause()
	{
		pausePanal.SetActive (true);
		// Time.timeScale 0 also stops FixedUpdate and the countdown until OnClickResume.
		Time.timeScale = 0;
	}

	public void OnClickResume()
	{
		pausePanal.SetActive (false);
		Time.timeScale = 1;
	}

	public void OnClickRestart()
	{
		loading.SetActive (true);
		if (PlayerPrefs.GetInt("ASD119") == 0)
		{
			AdmobScript.Instance.showMidScene2Add();
		}
		// timeScale is global and stays the same across scene loads, so it is reset before loading
		// build index 1.
		Time.timeScale = 1;
		UnityEngine.SceneManagement.SceneManager.LoadScene(1);
	}

	public void OnClickMainMenu()
	{
		loading.SetActive (true);
		Time.timeScale = 1;
		// Matches OnClickNext in loading build index 0, but writes Next as 0 and leaves MS
		// unchanged.
		PlayerPrefs.SetInt("Next",0);
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}

	public void OnNosDown()
	{
		// NosPressed is read only by FixedUpdate; OnNosUp clears it.
		NosPressed = true;

	}

	public void OnNosUp()
	{
		NosPressed = false;
	}
}

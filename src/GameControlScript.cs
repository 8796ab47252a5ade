/*
 * Runs each round of play: it keeps pools of five balls and thirteen ghost segments, then drives a
 * chain of coroutines that wait, spawn balls one at a time, and after a random number of spawns
 * pick a new circle pattern and start again. OnEnable and ResumeGame reset the shared state and
 * start StartEffects, which after a delay starts MainBallSpawnTimer, whose end calls
 * UpdatePatternsAndDifficultyRandom, which starts StartEffects once more. The collision,
 * spawn-timeout, level-complete and start-click events subscribed in OnEnable all call
 * KillCoroutines, which breaks that chain; OnDisable removes those subscriptions. Score changes
 * update the on-screen text and a per-difficulty high score in PlayerPrefs, and filling more than
 * eleven segments either completes the level or awards a bonus and clears the fill.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameControlScript: MonoBehaviour {

	public int score;
	private int highScore;
	private int filledSegments;
	public GameObject Ball;
	public GameObject Segment;
	public GameObject Circle;
	public GameObject ScoreText;
	public GameObject NewHighScoreText;
	public GameObject HighScoreText;
	public GameObject CircleRenderer;
	public GameObject GhostSegment;
	public GameObject GoText;
	public GameObject TutorialWindow;
	public Camera MainCamera;
	public AudioSource musicSource;
	public GameObject CirclePlane;
	CircleScript CircleScriptRef;
	SegmentPatternSetScript SegmentPatternSetScriptRef;
	LineRendererScript CircleLineRendererRef;
	public GameObject TimeController;
	TimeScript TimeScriptRef;
	GameObject[] ballPool;
	Rigidbody2D[] ballRigidBodies;
	GameObject[] ghostSegmentPool;
	/// <summary>
	/// Index of the next ball pool slot; it starts at 5 so the first SpawnBall wraps to 0, and
	/// Update can read slot ballSpawnInt - 1 (slot 4) before any ball has spawned.
	/// </summary>
	int ballSpawnInt;
	int ghostSpawnInt;
	int scoreCompare;
	int random;
	bool firstBall;
	public static bool transitioning;
	int[] resetPattern;
	int currentPatternSelection;
	float transitionTimer;
	bool firstTimeEvent;
	/// <summary>
	/// Number of balls spawned before the pattern changes, rolled by RandomiseScorePatternLength.
	/// </summary>
	int scorePatternLength;
	private bool hasDisplayedText;
	Coroutine MainBallSpawnTimerRoutine;
	Coroutine BallSpawnTimeCheckRoutine;
	Coroutine LineRendererCircleRoutine;
	public float timeOutCheck;
	public float lastTime;
	public float lastInvokeTime;
	public float updateLastTime;

	/// <summary>
	/// The pools are filled before the component references are cached, so they exist before the
	/// first OnEnable runs.
	/// </summary>
	void Awake() {
		ballPool = new GameObject[5];
		ballRigidBodies = new Rigidbody2D[5];
		ghostSegmentPool = new GameObject[13];
		ballSpawnInt = 5;
		ghostSpawnInt = 0;
		FillBallPool();
		FillGhostSegmentPool();
		CircleScriptRef = Circle.GetComponent<CircleScript>();
		TimeScriptRef = TimeController.GetComponent<TimeScript>();
		CircleLineRendererRef = CircleRenderer.GetComponent<LineRendererScript>();
		SegmentPatternSetScriptRef = Circle.GetComponent<SegmentPatternSetScript>();
		TimeScriptRef.TimerDelay(0, TimeScript.GetInstance().ballSpawnTime);
	}
	void OnEnable() {
		firstTimeEvent = true;
		SegmentPatternSetScriptRef.SetSegmentCanColide(true);
		score = 0;
		TimeScript.GetInstance().lastScore = score;
		filledSegments = 0;
		SetScoreText();
		Circle.GetComponent<PatternScript>().scoreCompare = -1;
		MainCamera.GetComponent<CameraControlScript>().cameraVaryTime = 0;
		scoreCompare = 0;
		Time.timeScale = 1;
		if (!PlayerPrefsX.GetBool("seenTutorial")) {
			TutorialWindow.SetActive(true);
		}
		RandomiseScorePatternLength();
		StartCoroutine (CircleScriptRef.ResetTransition());
		SegmentPatternSetScriptRef.ResetSegmentsForPlay();
		// Shortens the timings by difficulty, e.g. difficultyLevel 2 gives a scale argument of
		// -0.055 * 2 * 2 = -0.22.
		TimeScript.GetInstance().ScaleTimes(-0.055f * TimeScript.GetInstance().difficultyLevel * 2);
		StartCoroutine(StartEffects(TimeScript.GetInstance().startTransitionTime, StartingPatternSelectionRandom()));
		hasDisplayedText = false;
		firstBall = true;
		// Each handler added here is removed in OnDisable, so repeated enable and disable cycles
		// do not stack duplicate calls.
		SegmentHitHandlerScript.OnCollision += KillCoroutines;
		TimeScript.OnBallSpawnTimeOut += KillCoroutines;
		OnLevelComplete += KillCoroutines;
		MenuControllerScript.OnStartClick += KillCoroutines; 
		lastTime = Time.time;
		// With a ballSpawnTime of 2 seconds, the go text appears after 0.8 seconds.
		Invoke( "SetGoTextActive", TimeScript.GetInstance().ballSpawnTime / 2.5f);
	}
	void SetGoTextActive() {
		GoText.SetActive(true);
	}
	/// <summary>
	/// Restarts play like OnEnable but keeps the score and does not reset the tutorial, time
	/// scaling or event subscriptions; CircleRenderer is turned off and on so that its components
	/// run their disable and enable logic again.
	/// </summary>
	public void ResumeGame() {
		firstTimeEvent = true;
		TimeScript.GetInstance().lastScore = score;
		SegmentPatternSetScriptRef.SetSegmentCanColide(true);
		Circle.GetComponent<PatternScript>().scoreCompare = -1;
		CircleRenderer.SetActive(false);
		CircleRenderer.SetActive(true);
		MainCamera.GetComponent<CameraControlScript>().cameraVaryTime = 0;
		scoreCompare = 0;
		Time.timeScale = 1;
		RandomiseScorePatternLength();
		StartCoroutine (CircleScriptRef.ResetTransition());
		SegmentPatternSetScriptRef.ResetSegmentsForPlay();
		StartCoroutine(StartEffects(TimeScript.GetInstance().startTransitionTime, StartingPatternSelectionRandom()));
		hasDisplayedText = false;
		firstBall = true;
	}
	void OnDisable() {
		SegmentScript.OnCollision -= KillCoroutines;
		SegmentHitHandlerScript.OnCollision -= KillCoroutines;
		TimeScript.OnBallSpawnTimeOut -= KillCoroutines;
		OnLevelComplete -= KillCoroutines;
		MenuControllerScript.OnStartClick -= KillCoroutines; 
		NewHighScoreText.SetActive(false);
	}

	/// <summary>
	/// Watches the most recently spawned ball, and as soon as it has any velocity the spawn timeout
	/// routine is stopped.
	/// </summary>
	void Update () {
		if((Mathf.Abs(ballRigidBodies [ballSpawnInt - 1].velocity.x) > 0 || Mathf.Abs(ballRigidBodies [ballSpawnInt - 1].velocity.y) > 0)) {

			TimeScript.GetInstance().StopBallSpawnTimeRoutine();
		}
	}

	/// <summary>
	/// Logs the seconds since this method last ran.
	/// </summary>
	void InvokedGameLoop() {
		print("invoke: " + (Time.time - lastInvokeTime));
		lastInvokeTime = Time.time;
	}

	/// <summary>
	/// Raises OnBallSpawnRoutineStart only on the first run after a start or resume, and
	/// OnEveryBallSpawnRoutineStart on every run. With scorePatternLength 6 and a delay of 1.5 s,
	/// it spawns six balls 1.5 s apart, waits another 1.5 s, clears the circle meshes and picks the
	/// next pattern, which starts the next round.
	/// </summary>
	IEnumerator MainBallSpawnTimer(float delayTime) {
		int n = 0;
		if (OnBallSpawnRoutineStart != null && firstTimeEvent) {
			OnBallSpawnRoutineStart();
			firstTimeEvent = false;
		}
		if (OnEveryBallSpawnRoutineStart != null) {
			OnEveryBallSpawnRoutineStart();
		}
		while (n < scorePatternLength) {
			lastTime = Time.time; 
			yield return new WaitForSeconds(delayTime);
			SpawnBall();
			CircleLineRendererRef.StartCircleCoroutine();
			TimeScript.GetInstance().StartBallSpawnTimeRoutine();
			// The first ball after a start or a pattern change does not request a pattern change.
			if(!firstBall) {
				StartCoroutine (Circle.GetComponent<PatternScript>().CanChangePattern());
			}
			firstBall = false;
			n++;
		}
		yield return new WaitForSeconds(delayTime);
		CircleLineRendererRef.ClearBothMeshes();
		UpdatePatternsAndDifficultyRandom();
	}
	/// <summary>
	/// Polls each frame until 0.1 s before ballSpawnTime has passed, then raises
	/// OnBallSpawnTimeOut.
	/// </summary>
	IEnumerator BallSpawnTimeCheck() {
		timeOutCheck = Time.time + TimeScript.GetInstance().ballSpawnTime - 0.1f;
		while (Time.time < timeOutCheck) {
			yield return null;
		}
		if (OnBallSpawnTimeOut != null) {
			OnBallSpawnTimeOut();
		}
	}
	/// <summary>
	/// StopAllCoroutines also stops the coroutines of other scripts that were started through this
	/// component, such as the circle transitions and pattern checks.
	/// </summary>
	public void KillCoroutines() {
		StopAllCoroutines();
		CircleLineRendererRef.StopCircleCoroutine();
		transitioning = true;
	}

	/// <summary>
	/// Maps difficulty levels 0 to 11 to their remainder by 3, e.g. 7 gives 1; any other level
	/// gives 0.
	/// </summary>
	int StartingPatternSelection() {
		int difficultyLevelInt = TimeScript.GetInstance().DifficultyLevelInt();
		int resultInt = 0;
		if(difficultyLevelInt == 0
		   || difficultyLevelInt == 3
		   || difficultyLevelInt == 6
		   || difficultyLevelInt == 9) {
			resultInt = 0;
		} else if(difficultyLevelInt == 1
		          || difficultyLevelInt == 4
		          || difficultyLevelInt == 7
		          || difficultyLevelInt == 10) {
			resultInt = 1;
		} else if(difficultyLevelInt == 2
		          || difficultyLevelInt == 5
		          || difficultyLevelInt == 8
		          || difficultyLevelInt == 11) {
			resultInt = 2;
		}
		return resultInt;
	}
	/// <summary>
	/// The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2; it also
	/// starts the pattern change check as a side effect.
	/// </summary>
	int StartingPatternSelectionRandom() {
		StartCoroutine(Circle.GetComponent<PatternScript>().CanChangePattern());
		int resultInt = Random.Range(0, 3);
		return resultInt;
	}

	/// <summary>
	/// Advances the pattern 0 to 1 to 2 and back to 0 only when the score is a multiple of
	/// scoreAmount and has risen since the last check; scoreAmount must be nonzero.
	/// </summary>
	void UpdatePatternsAndDifficulty(int scoreAmount) {
		if(score % scoreAmount == 0){
			if(score > scoreCompare) {
				switch(currentPatternSelection) 
				{
				case 0:
					SegmentPatternSetScriptRef.currentPatternSelection = 1;
					currentPatternSelection = 1;
					break;
				case 1:
					SegmentPatternSetScriptRef.currentPatternSelection = 2;
					currentPatternSelection = 2;
					break;
				case 2:
					SegmentPatternSetScriptRef.currentPatternSelection = 0;
					currentPatternSelection = 0;
					break;
				}
				transitioning = true;
				StartCoroutine(CircleScriptRef.RotationTransition(15));
				firstBall = true;
			}
			scoreCompare = score;
		}
	}
	/// <summary>
	/// Collects the two pattern numbers other than the current one, e.g. a current pattern of 1
	/// gives {0, 2}, and picks one of them at random, so the same pattern is never chosen twice in
	/// a row.
	/// </summary>
	void UpdatePatternsAndDifficultyRandom() {
		int[] numbers = new int[2];
		int i = 0;
		int count = 0;
		while(i < 2) {
			if(count != currentPatternSelection) {
				numbers[i] = count;
				i++;
			}
			count++;
		}
		int rand = Random.Range(0,2);
		int result = numbers[rand];
		StartCoroutine(CircleScriptRef.RotationTransition(15));
		StartCoroutine(StartEffects(TimeScript.GetInstance().ballSpawnTime, result));
		RandomiseScorePatternLength();
		transitioning = true;
		firstBall = true;
		StartCoroutine (Circle.GetComponent<PatternScript>().CanChangePattern());
		scoreCompare = score;


	}
	/// <summary>
	/// The upper bound is excluded, e.g. DifficultyLevelInt 2 and difficultyLevel 2 give Range(6,
	/// 8), which is 6 or 7 balls.
	/// </summary>
	void RandomiseScorePatternLength() {
		scorePatternLength = Random.Range(8 - TimeScript.GetInstance().DifficultyLevelInt(), 
		                                  9 - Mathf.RoundToInt(TimeScript.GetInstance().difficultyLevel / 2));
	}
	/// <summary>
	/// The camera wobble starts before the wait, and only when the score is above 15 and
	/// difficultyLevel is above 2; spin and pulse are applied after the wait, once the new pattern
	/// is set.
	/// </summary>
	IEnumerator StartEffects(float delayTime, int newPattern) {
		if (score > 15 && TimeScript.GetInstance().difficultyLevel > 2) {
			MainCamera.GetComponent<CameraControlScript>().rotationSpeed = Random.Range(TimeScript.GetInstance().difficultyLevel / 4, TimeScript.GetInstance().difficultyLevel / 2);
			StartCoroutine(MainCamera.GetComponent<CameraControlScript>().CameraRadiusTransition(8));
			if(OnWobbleStart != null) {
				OnWobbleStart();
			}
		}
		yield return new WaitForSeconds(delayTime);
		MainBallSpawnTimerRoutine = StartCoroutine(MainBallSpawnTimer(TimeScript.GetInstance().ballSpawnTime));
		StartCoroutine(SegmentPatternSetScriptRef.TriggerAllHitEffects(0));
		currentPatternSelection = newPattern;
		SegmentPatternSetScriptRef.currentPatternSelection = newPattern;
		if(score > 5) {
			if(TimeScript.GetInstance().difficultyLevel > 0) {
				int direction = -1;
				// Pattern 0 always spins in the negative direction, while the other patterns pick
				// a random sign.
				if(currentPatternSelection != 0) {
					direction = MyMathsScript.randomPlusMinus();
				}
				// For difficultyLevel 2 the speed lies between 70 and 80.
				float speed = Random.Range(60 + TimeScript.GetInstance().difficultyLevel * 5, 60 + TimeScript.GetInstance().difficultyLevel * 10);
				CircleScriptRef.SetRotationSpeed(direction * speed);
				if(OnSpinStart != null) {
					OnSpinStart();
				}
			} 
			if(score > 10 && TimeScript.GetInstance().difficultyLevel > 1) {
				float speed = 2;
				float amplitude = Random.Range(0.2f, 0.4f);
				// The pulsing covers one more than the number of balls in this round.
				StartCoroutine (Circle.GetComponent<SegmentPatternSetScript>().MovingSegments(0, scorePatternLength + 1, speed, amplitude));
				if(OnPulseStart != null) {
					OnPulseStart();
				}
			}
		}
	}
	/// <summary>
	/// Balls are created far from the play area at (100, 100, 100) with their mesh drawn and their
	/// rigidbody cached for Update.
	/// </summary>
	void FillBallPool() {
		for(int i = 0; i < 5; i++) {
			GameObject ball = Instantiate(Ball, new Vector3(100, 100, 100), Quaternion.identity) as GameObject;
			ball.GetComponent<SegmentMeshScript>().DrawMesh();
			ballPool[i] = ball;
			ballRigidBodies[i] = ball.GetComponent<Rigidbody2D>();
		}
		Invoke("SetBallsInactive",0.2f);
	}
	// help prevent null reference exceptions when setting up lineRendererCircle
	void SetBallsInactive() {
		for(int i = 0; i < 5; i++) {
			ballPool[i].SetActive(false);
		}
	}


	void FillGhostSegmentPool() {
		for(int i = 0; i < 13; i++) {
			GameObject ghostSegment = Instantiate(GhostSegment, transform.position, Quaternion.identity) as GameObject;
			ghostSegmentPool[i] = ghostSegment;
		}
	}

	/// <summary>
	/// With two colours each outcome has an even chance, with one colour the ball always gets
	/// colour 0, and any other count leaves the ball's colour unchanged.
	/// </summary>
	void BallSpawnColourRandomise(int n) {
		int random = Random.Range(0,2);
		int noOfColours = Circle.GetComponent<SegmentPatternSetScript>().noOfColours;
		switch(noOfColours) {
		case 2: 
			if(random == 0) {
				ballPool[n].GetComponent<ColourScript>().SetColourInt(0);
			} else {
				ballPool[n].GetComponent<ColourScript>().SetColourInt(1);
			}
			break;
		case 1: 
			ballPool[n].GetComponent<ColourScript>().SetColourInt(0);
			break;
		}
	}

	/// <summary>
	/// Uses the pool in a fixed rotation; an inactive ball is only activated, while a ball still
	/// active is moved back to this object's position and reused. The circle renderer then takes
	/// the new ball's colour.
	/// </summary>
	public void SpawnBall() {
		if(ballSpawnInt > 4) {
			ballSpawnInt = 0;
		}
		BallSpawnColourRandomise(ballSpawnInt);
		if(!ballPool[ballSpawnInt].activeSelf) {
			ballPool[ballSpawnInt].SetActive(true);
		} else {
			ballPool[ballSpawnInt].transform.localPosition = transform.position;
		}

		CircleRenderer.GetComponent<ColourScript>().SetColourInt(ballPool[ballSpawnInt].GetComponent<ColourScript>().GetColour());
		ballSpawnInt++;
	}

	/// <summary>
	/// Rotates through the thirteen ghost segments, so the fourteenth call reuses the first one.
	/// </summary>
	public void SpawnGhostSegment(int Colour, float iniRadius, float rotation, Vector3 iniPosition) {
		if(ghostSpawnInt > 12) {
			ghostSpawnInt = 0;
		}
		ghostSegmentPool[ghostSpawnInt].GetComponent<GhostSegmentScript>().ActivateThis(Colour, iniRadius, rotation, iniPosition);
		ghostSpawnInt++;
	}

	public int GetScore() {
		return score;
	}

	/// <summary>
	/// The threshold is reached on the twelfth filled segment. Below level 5, the max level is read
	/// before setMaxDifficultyLevel runs; if that old max was not above the current level the level
	/// counts as beaten, otherwise 12 bonus points are awarded and the fill is cleared. Level 5
	/// completes only the first time its PlayerPrefsX flag is unset, and levels above 5 do nothing.
	/// </summary>
	public void ChangeFilledSegments(int change) {
		filledSegments += change;
		if(filledSegments > 11) {
			int difficultyLevelInt = TimeScript.GetInstance().DifficultyLevelInt();
			int tempMaxLevelInt = TimeScript.GetInstance().maxDifficultyLevel;
			if(difficultyLevelInt < 5) {
				TimeScript.GetInstance().setMaxDifficultyLevel();
				if(tempMaxLevelInt <= difficultyLevelInt) {
					TimeScript.GetInstance().levelBeaten = true;
					if (OnLevelComplete != null) {
						OnLevelComplete();
					}
				} else {
					ChangeScore(12);
					SegmentPatternSetScriptRef.ResetSegmentsFill();
					if(OnGamePlayResetSegmentFill != null) {
						OnGamePlayResetSegmentFill();
					}
					filledSegments = 0;
				}

			} else if(difficultyLevelInt == 5) {
				if(!PlayerPrefsX.GetBool("levelSixComplete", false)) {
					PlayerPrefsX.SetBool("levelSixComplete", true);
					TimeScript.GetInstance().levelBeaten = true;
					if(OnLevelComplete != null) {
						OnLevelComplete();
					}
				} else {
					ChangeScore(12);
					SegmentPatternSetScriptRef.ResetSegmentsFill();
					filledSegments = 0;
				}
			}
		}
	}
	/// <summary>
	/// These events are static, so they are shared by every instance, and each one is raised only
	/// after a null check.
	/// </summary>
	public delegate void OnBallSpawnTimeOutAction();
	public static event OnBallSpawnTimeOutAction OnBallSpawnTimeOut;

	public delegate void OnLevelCompleteAction();
	public static event OnLevelCompleteAction OnLevelComplete;

	public delegate void OnBallSpawnRoutineStartAction();
	public static event OnBallSpawnRoutineStartAction OnBallSpawnRoutineStart;

	public delegate void OnEveryBallSpawnRoutineStartAction();
	public static event OnEveryBallSpawnRoutineStartAction OnEveryBallSpawnRoutineStart;

	public delegate void OnSpinStartAction();
	public static event OnSpinStartAction OnSpinStart;

	public delegate void OnPulseStartAction();
	public static event OnPulseStartAction OnPulseStart;

	public delegate void OnWobbleAction();
	public static event OnWobbleAction OnWobbleStart;

	public delegate void OnNewHighScoreAction();
	public static event OnNewHighScoreAction NewHighScore;

	public delegate void OnGamePlayResetSegmentFillAction();
	public static event OnGamePlayResetSegmentFillAction OnGamePlayResetSegmentFill;
	/// <summary>
	/// The high score key depends on difficulty, e.g. difficultyLevel 2 uses "PlayerScoreLevel2"; a
	/// missing key reads as 0, so the first positive score counts as a new high score. The banner
	/// shows at most once per start or resume.
	/// </summary>
	public void ChangeScore(int change) {
		score = score + change;
		SetScoreText ();
		TimeScript.GetInstance().lastScore = score;
		string playerScore = "PlayerScoreLevel" + TimeScript.GetInstance().difficultyLevel.ToString ();
		if (score > PlayerPrefs.GetInt (playerScore)) {
			highScore = score;
			PlayerPrefs.SetInt (playerScore, highScore);
			PlayerPrefs.Save ();
			if(!hasDisplayedText) {
				StartCoroutine("SetNewHighScoreText");
			}
		}
	}

	/// <summary>
	/// If KillCoroutines runs during the 1.2 s wait, the text stays visible until OnDisable hides
	/// it.
	/// </summary>
	IEnumerator SetNewHighScoreText() {
		if(NewHighScore != null) {
			NewHighScore();
		}
		hasDisplayedText = true;
		NewHighScoreText.SetActive(true);
		yield return new WaitForSeconds(1.2f);
		NewHighScoreText.SetActive(false);
	}

	void ChangeHighScoreToTarget() {
		HighScoreText.GetComponent<Text>().text = "Goal: " + (20 + TimeScript.GetInstance().difficultyLevel * 5).ToString();
		HighScoreText.GetComponent<Text>().text = string.Empty;
	}

	/// <summary>
	/// Shows the current score prefixed with "score ".
	/// </summary>
	void SetScoreText() {
		ScoreText.GetComponent<Text>().text = "score " + score.ToString();
	}
}

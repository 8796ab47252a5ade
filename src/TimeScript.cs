/*
 * Holds shared timing and difficulty state behind a static instance reached through GetInstance.
 * It times each ball spawn period in a coroutine and raises OnBallSpawnTimeOut when the period
 * ends. It also eases difficultyLevel toward a new value over levelSelectTransitionTime and saves
 * and restores spawn and transition times. A per-slot repeat timer and an elapsed clock advance
 * each frame. The highest unlocked difficulty is loaded from PlayerPrefs and written back to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeScript : MonoBehaviour {
	public delegate void OnBallSpawnTimeOutAction();
	
	public static event OnBallSpawnTimeOutAction OnBallSpawnTimeOut;

	private static TimeScript Instance;
	private List<float> times;
	private int listSize;

	public float copyTime;
	public float difficultyLevel;
	public int maxDifficultyLevel;
	public float ballSpawnTime;
	private float savedBallSpawnTime;
	public float transitionTime;
	private float savedTransitionTime;
	public float resetTransitionTime;
	public float startTransitionTime;
	public float levelSelectTransitionTime;
	public float lastScore;
	public bool levelBeaten;
	
	public float scale;
	
	public float deltaTime;

	public float ballSpawnTimeCounter;

	private Coroutine ballSpawnTimeCoroutine;

	public bool impossibleToLose;

	void Awake () 
	{
		Application.targetFrameRate = 60;
		levelBeaten = false;
		// Only the first instance to wake becomes the shared one; later ones still run but
		// GetInstance never returns them.
		if (Instance == null) 
		{
			Instance = this;
		}
		
		// The inspector values are captured here so that ResetTimes can undo later ScaleTimes
		// calls.
		SaveTimes ();
		
		maxDifficultyLevel = PlayerPrefs.GetInt ("maxDifficultyLevel");
	}
	
	
	// Use this for initialization
	void Start () 
	{
		times = new List<float>();
		listSize = -1;
		
		copyTime = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		increaseCopyTime();
	}

	
	public static TimeScript GetInstance ()
	{
		return Instance;
	}

	public void StartBallSpawnTimeRoutine()
	{
		// A running timer is stopped and its counter zeroed first, so only one spawn period is
		// timed at a time.
		if(ballSpawnTimeCoroutine != null)
		{
			StopBallSpawnTimeRoutine();
		}

		ballSpawnTimeCoroutine = StartCoroutine(BallSpawnTimeRoutine());
	}

	public void StopBallSpawnTimeRoutine()
	{
		StopCoroutine (ballSpawnTimeCoroutine);
		ballSpawnTimeCounter = 0;
	}

	IEnumerator BallSpawnTimeRoutine()
	{
		ballSpawnTimeCounter= 0;

		while(ballSpawnTimeCounter < ballSpawnTime)
		{
			ballSpawnTimeCounter += Time.deltaTime;

			yield return null;
		}

		ballSpawnTimeCounter = 0;

		if(OnBallSpawnTimeOut != null)
		{
			OnBallSpawnTimeOut();
		}
	}

	public void ChangeDifficultylevel(int difficultyChange)
	{
		StartCoroutine(ChangeDifficultyRoutine(MyMathsScript.nthPlusMthInArray(6, DifficultyLevelInt(), difficultyChange)));
	}

	IEnumerator ChangeDifficultyRoutine(int newDifficultyLevel)
	{
		float lerpinTime = 0;
		float startTime = Time.time;
		float T = 0;
		float initialDifficultyLevel = difficultyLevel;
		float finalDifficultyLevel = newDifficultyLevel;
			
			while(lerpinTime < 1)
			{
				difficultyLevel = Mathf.Lerp(initialDifficultyLevel, finalDifficultyLevel, lerpinTime);

				lerpinTime = Mathf.SmoothStep(0, 1, T);
				
				T =  ((Time.time - startTime) / GetInstance().levelSelectTransitionTime);
				
				yield return null;
			}
			
			// Snaps to the exact target, because the eased loop can stop just short.
			difficultyLevel = finalDifficultyLevel;
	}

	public int DifficultyLevelInt()
	{
		int intDifficultyLevel = Mathf.RoundToInt(difficultyLevel);
		return intDifficultyLevel;
	}

	public void SetDifficultyLevelFromScore(int score)
	{
		// Example: score 25 gives 2.4, floored to 2. Scores 1 to 10 give 0, and score 0 gives
		// -0.1, which floors to -1.
		float floatDifficultyLevel = (score - 1) / (float)10;
		difficultyLevel = (int) Mathf.Floor(floatDifficultyLevel);
	}

	
	public void ScaleTimes(float scaleVal)
	{
		ballSpawnTime = ballSpawnTime + scaleVal;
		transitionTime = ballSpawnTime;
	}

	public void ResetTimes()
	{
	
		ballSpawnTime = savedBallSpawnTime;
		transitionTime = savedTransitionTime;
	}
	
	public void SaveTimes()
	{
		savedBallSpawnTime = ballSpawnTime;
		savedTransitionTime = transitionTime;	
	}

	/// <summary>
	/// Each index n has its own accumulator. A call returns true when its slot has gathered more
	/// than delayTime, then restarts from this frame's delta. A call adds at most one slot, so
	/// indices must first be used in order 0, 1, 2 and so on.
	/// </summary>
	public bool TimerDelay(int n, float delayTime)
	{
		if (n > listSize) 
		{
			times.Add(0);
			listSize ++;
		}
		
		if (times[n] > delayTime)
		{
			times[n] = 0;
			times[n] += Time.deltaTime;
			
			return true;
		}
		
		times[n] += Time.deltaTime;
		
		return false;
	}


	public float getCopyTime()
	{
		return copyTime;
	}
	
	public void resetCopyTime()
	{
		copyTime = 0;
	}
	
	private void increaseCopyTime()
	{
		copyTime += Time.deltaTime;
	}

	public void setMaxDifficultyLevel()
	{
		// Levels of 5 or more unlock nothing further. Otherwise the next level is recorded when it
		// beats the stored maximum; for example, level 2 against a stored 1 records 3.
		if(difficultyLevel >= 5)
		{
			return;
		}

		if(PlayerPrefs.GetInt ("maxDifficultyLevel") < difficultyLevel + 1)
		{
			maxDifficultyLevel = DifficultyLevelInt() + 1;
		}
		PlayerPrefs.SetInt ("maxDifficultyLevel", maxDifficultyLevel);
	}
}

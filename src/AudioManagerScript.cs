/*
 * Plays the game's music and sound effects in response to static events from gameplay, timer and
 * menu scripts, which OnEnable subscribes and OnDisable unsubscribes. Level music is layered.
 * StartAllMusicInSync starts a base track at full volume plus up to three silent layers chosen by
 * the difficulty stage, and spin, pulse and wobble events later fade each layer in through its
 * AudioSourceFaderScript. Ending events fade the layers to zero and bring in game-over music. Menu
 * music plays a first-play clip and then a main loop, timed by coroutines. Each effect has its own
 * AudioSource, clips and a flag that gates it.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

/// <summary>
/// With ExecuteInEditMode, OnEnable, OnDisable and Start also run in the editor, so the event
/// subscriptions happen outside play mode too.
/// </summary>
[ExecuteInEditMode]
public class AudioManagerScript : MonoBehaviour
{
	/// <summary>
	/// These are the volumes the faders ramp each music layer up to. PlayLevelMusic itself starts
	/// the base layer at 1, and levelMusicVolume is only used by UpLevelMusicVolume.
	/// </summary>
	public float levelMusicVolume;
	public float spinMusicVolume;
	public float pulseMusicVolume;
	public float wobbleMusicVolume;
	public float mainMenuMusicVolume;

	public AudioSource LevelMusicPlayer;
	/// <summary>
	/// Start caches each fader from the same GameObject as its player, so every music player needs
	/// an AudioSourceFaderScript component.
	/// </summary>
	AudioSourceFaderScript LevelMusicFader;
	/// <summary>
	/// The music arrays are indexed by TimeScript's difficulty stage. Each array needs an entry for
	/// every stage that reaches it: level music from stage 0, spin from 1, pulse from 2 and wobble
	/// from 3.
	/// </summary>
	public AudioClip[] LevelMusic;

	public AudioSource SpinMusicPlayer;
	AudioSourceFaderScript SpinMusicFader;
	public AudioClip[] SpinMusic;

	public AudioSource PulseMusicPlayer;
	AudioSourceFaderScript PulseMusicFader;
	public AudioClip[] PulseMusic;

	public AudioSource WobbleMusicPlayer;
	AudioSourceFaderScript WobbleMusicFader;
	public AudioClip[] WobbleMusic;

	public AudioSource MainMenuMusicPlayer;
	AudioSourceFaderScript MainMenuMusicFader;
	public AudioClip MainMenuMusicFirstPlay;
	public float mainMenuMusicFirstPlayDelay;
	public AudioClip MainMenuMusicMainLoop;
	/// <summary>
	/// This is the wait before the menu main loop starts when PlayStartGameEffects receives effect
	/// number 1.
	/// </summary>
	public float mainMenuMusicMainLoopDelay;

	public AudioSource GameOverMusicPlayer;
	AudioSourceFaderScript GameOverMusicFader;
	public AudioClip GameOverMusic;

	/// <summary>
	/// This flag gates starting music and fading it in. The stop and fade-out paths don't read it,
	/// so music that is already playing can still be silenced.
	/// </summary>
	public bool playMusic;
	public float musicFadeOutDuration;
	public float musicFadeInDuration;
	public float gameOverFadeInDuration;

	public AudioSource TimeOutSoundEffectsPlayer;
	public AudioClip[] TimeOutSoundEffects;
	public bool playTimeOutEffects;

	public AudioSource WrongColourEffectsPlayer;
	public AudioClip[] WrongColourSoundEffects;
	public bool playWrongColourEffects;

	public AudioSource TextEntranceTransitionsAudioPlayer;
	public AudioClip[] TextEntranceTransitionsSoundEffects;

	public AudioSource TextExitTransitionsAudioPlayer;
	public AudioClip[] TextExitTransitionsSoundEffects;
	/// <summary>
	/// Start sets this to false, and only PlayStartMainGameEffectsAudio turns it back on. Until
	/// then, text transitions play silently.
	/// </summary>
	public bool playTextTransitionEffects;

	public AudioSource InGameCircleSpinAudioPlayer;
	public AudioClip[] InGameCircleSpinSoundEffects;
	public bool playInGameCircleSoundEffects;

	public AudioSource LevelSelectEffectsAudioPlayer;
	public AudioClip[] LevelSelectEffects;
	public bool playLevelSelectEffects;

	public AudioSource NewBackgroundUnlockEffectsAudioPlayer;
	public AudioClip NewBackgroundUnlockEffect;
	public bool playNewBackgroundUnlockEffects;

	public AudioSource StartGameEffectsAudioPlayer;
	public AudioClip[] StartGameEffects;
	public bool playStartGameEffects;

	public AudioSource NewHighScoreEffectsAudioPlayer;
	public AudioClip[] NewHighScoreEffects;
	public bool playNewHighScoreEffects;

	public AudioSource BackgroundSelectionEffectsAudioPlayer;
	public AudioClip[] BackgroundSelectionEffects;
	public bool playBackgroundSelectionEffects;

	public AudioSource LevelCompleteEffectsPlayer;
	public AudioClip[] LevelCompleteEffects;
	public bool playLevelCompleteEffects;

	public AudioSource StartMainGameEffectsPlayer;
	public AudioClip[] StartMainGameEffects;
	public bool playStartMainGameEffects;

	public AudioSource MainMenuOpenCloseEffectsPlayer;
	public AudioClip OpenMenuEffect;
	public AudioClip CloseMenuEffect;
	public bool playMainMenuOpenCloseEffects;

	public AudioSource HitSoundEffectsPlayer;
	public AudioClip HitSoundEffect;
	public bool playHitEffects;

	public AudioSource BallLaunchEffectsPlayer;
	public AudioClip BallLaunchEffect;
	public bool playBallLaunchEffects;

	public AudioSource RingShrinkAudioPlayer;
	public AudioClip RingShrinkSoundEffect;
	public bool playRingShrinkEffects;

	public AudioSource SegmentsEmptyEffectAudioPlayer;
	public AudioClip SegmentsEmptyEffect;
	public bool playSegmentEmptyEffect;

	public AudioSource CoinEffectsAudioPlayer;
	public AudioClip CoinEffect;
	public bool playCoinEffects;

	public AudioSource ButtonPressEffectsAudioPlayer;
	public AudioClip ButtonPressEffect;
	public bool playButtonPressEffect;

	void Start ()
	{
		LevelMusicFader = LevelMusicPlayer.GetComponent<AudioSourceFaderScript>();
		SpinMusicFader = SpinMusicPlayer.GetComponent<AudioSourceFaderScript>();
		PulseMusicFader = PulseMusicPlayer.GetComponent<AudioSourceFaderScript>();
		WobbleMusicFader = WobbleMusicPlayer.GetComponent<AudioSourceFaderScript>();
		MainMenuMusicFader = MainMenuMusicPlayer.GetComponent<AudioSourceFaderScript>();
		GameOverMusicFader = GameOverMusicPlayer.GetComponent<AudioSourceFaderScript>();

		// Text transition sounds stay off until the main game starts.
		DisableTextTransitionsAudio();
	}

	/// <summary>
	/// Handlers run in subscription order for each event. On level complete, for example, the
	/// completion effect plays first, then the music stops, then the gameplay effects stop.
	/// </summary>
	void OnEnable ()
	{
		GameControlScript.NewHighScore += PlayNewHighScoreEffects;
		GameControlScript.OnLevelComplete += PlayLevelCompleteEffectsAudio;

		GameControlScript.OnLevelComplete += StopLevelMusic;
		GameControlScript.OnLevelComplete += StopAllGamePlayEffects;

		GameControlScript.OnBallSpawnRoutineStart += StartAllMusicInSync;
		GameControlScript.OnSpinStart += UpSpinMusicVolume;
		GameControlScript.OnPulseStart += UpPulseMusicVolume;
		GameControlScript.OnWobbleStart += UpWobbleMusicVolume;


		BasicTransitionsScript.OnBeginTextTransition += PlayTextTransitionsAudio;
	
		SegmentScript.OnSuccessfulCollision += PlayHitSoundEffectsAudio;
		GameControlScript.OnGamePlayResetSegmentFill += PlaySegmentEmptyEffect;

		TimeScript.OnBallSpawnTimeOut += PlayTimeOutSoundEffectsAudio;

		TimeScript.OnBallSpawnTimeOut += StopLevelMusic;
		TimeScript.OnBallSpawnTimeOut += StopAllGamePlayEffects;

		SegmentHitHandlerScript.OnCollision += StopLevelMusic;
		SegmentHitHandlerScript.OnCollision += PlayWrongColourEffectsAudio;

		SegmentHitHandlerScript.OnCollision += StopAllGamePlayEffects;

		BallScript.OnBallLaunch += PlayBallLaunchEffectsAudio;

		CircleScript.OnCircleSpin += PlayInGameCircleSpinEffects;

		LineRendererScript.OnStartRingShrink += PlayRingShrinkEffectsAudio;

		MoneyScript.OnMoneyChange += PlayCoinEffectsAudio;


		StartScreenMenuScript.OnLevelSelect += PlayLevelSelectEffectsAudio;
		UnlocksWindowScript.OnNewBackgroundUnlock += PlayNewBackgroundUnlockEffects;
		UnlocksWindowScript.OnBackgroundArrowPress += PlayBackgroundSelectionEffectsAudio;
		TutorialWindowScript.OnArrowPress += PlayBackgroundSelectionEffectsAudio;
		StartScreenMenuScript.OnGameStart += PlayStartGameEffects;
		

		StartScreenMenuScript.OnStartMainGame += PlayStartMainGameEffectsAudio;
		// StopAllCoroutines cancels only coroutines started by this component, such as pending
		// PlayMainMenuMusicDelay waits, so the menu loop can't restart after the main game begins.
		// Fades run as coroutines on the fader components, so the fade started by
		// StopMainMenuMusic still completes.
		StartScreenMenuScript.OnStartMainGame += StopAllCoroutines;
	
		StartScreenMenuScript.OnStartMainGame += StopMainMenuMusic;

		StartScreenMenuScript.OnSubmenuOpenClose += PlayMainMenuOpenCloseEffectsAudio;

		MenuControllerScript.OnStartClick += StopLevelMusic;
	
	}

	/// <summary>
	/// Every subscription made in OnEnable is removed here, so the static events keep no reference
	/// to a disabled or destroyed manager. Any handler added there needs a matching removal here.
	/// </summary>
	void OnDisable()
	{
		GameControlScript.NewHighScore -= PlayNewHighScoreEffects;
		GameControlScript.OnLevelComplete -= PlayLevelCompleteEffectsAudio;


		GameControlScript.OnLevelComplete -= StopLevelMusic;
		GameControlScript.OnLevelComplete -= StopAllGamePlayEffects;

		GameControlScript.OnBallSpawnRoutineStart -= StartAllMusicInSync;
		GameControlScript.OnSpinStart -= UpSpinMusicVolume;
		GameControlScript.OnPulseStart -= UpPulseMusicVolume;
		GameControlScript.OnWobbleStart -= UpWobbleMusicVolume;

		BasicTransitionsScript.OnBeginTextTransition -= PlayTextTransitionsAudio;
	
		SegmentScript.OnSuccessfulCollision -= PlayHitSoundEffectsAudio;
		GameControlScript.OnGamePlayResetSegmentFill -= PlaySegmentEmptyEffect;

		TimeScript.OnBallSpawnTimeOut -= PlayTimeOutSoundEffectsAudio;

		TimeScript.OnBallSpawnTimeOut -= StopLevelMusic;
		TimeScript.OnBallSpawnTimeOut -= StopAllGamePlayEffects;


		SegmentHitHandlerScript.OnCollision -= StopLevelMusic;
		SegmentHitHandlerScript.OnCollision -= PlayWrongColourEffectsAudio;

		SegmentHitHandlerScript.OnCollision -= StopAllGamePlayEffects;

		BallScript.OnBallLaunch -= PlayBallLaunchEffectsAudio;

		CircleScript.OnCircleSpin -= PlayInGameCircleSpinEffects;

		LineRendererScript.OnStartRingShrink -= PlayRingShrinkEffectsAudio;

		MoneyScript.OnMoneyChange -= PlayCoinEffectsAudio;


		StartScreenMenuScript.OnLevelSelect -= PlayLevelSelectEffectsAudio;
		UnlocksWindowScript.OnNewBackgroundUnlock -= PlayNewBackgroundUnlockEffects;
		UnlocksWindowScript.OnBackgroundArrowPress -= PlayBackgroundSelectionEffectsAudio;
		TutorialWindowScript.OnArrowPress -= PlayBackgroundSelectionEffectsAudio;
		StartScreenMenuScript.OnGameStart -= PlayStartGameEffects;

		StartScreenMenuScript.OnStartMainGame -= StopAllCoroutines;
		StartScreenMenuScript.OnStartMainGame -= PlayStartMainGameEffectsAudio;

		StartScreenMenuScript.OnStartMainGame -= StopMainMenuMusic;

		StartScreenMenuScript.OnSubmenuOpenClose -= PlayMainMenuOpenCloseEffectsAudio;

		MenuControllerScript.OnStartClick -= StopLevelMusic;

	}

	void SetSoundsOnOff (bool sounds) 
	{
		if(!sounds){
			AudioListener.volume = 1;
		}else{
			AudioListener.volume = 0;
		}
	}

	/// <summary>
	/// Waits delay seconds of scaled game time, then runs the chosen menu music case. This
	/// coroutine is the only caller of PlayMainMenuMusic; it is started by PlayStartGameEffects and
	/// by PlayMainMenuMusic rescheduling itself.
	/// </summary>
	IEnumerator PlayMainMenuMusicDelay(int effectNumber, float delay) 
	{
		yield return new WaitForSeconds(delay);
	
		PlayMainMenuMusic(effectNumber);
	}

	/// <summary>
	/// Case 0 starts the first-play clip silent, fades it in, and schedules case 1 five seconds
	/// later. Case 1 switches the same source to the main loop at full menu volume with no fade and
	/// schedules nothing. Case 2 plays the main loop at once and again schedules case 1 after five
	/// seconds, which restarts the loop. Any other number does nothing.
	/// </summary>
	void PlayMainMenuMusic(int effectNumber)
	{

		if(playMusic == true)
		{
			switch(effectNumber)
			{
			case 0:
				
				// Zeroing the volume first gives the fade a start value of 0, because
				// AudioSourceFade lerps from whatever volume it finds.
				MainMenuMusicPlayer.volume = 0;
				MainMenuMusicPlayer.clip = MainMenuMusicFirstPlay;
				MainMenuMusicPlayer.Play();


				MainMenuMusicFader.StartAudioSourceFade(mainMenuMusicVolume, musicFadeInDuration);
		
				StartCoroutine (PlayMainMenuMusicDelay(1, 5f));

				break;
			case 1:
				MainMenuMusicPlayer.volume = 0;

				MainMenuMusicPlayer.volume = mainMenuMusicVolume;

				MainMenuMusicPlayer.clip = MainMenuMusicMainLoop;
				MainMenuMusicPlayer.Play();
		
				break;
			case 2:
				MainMenuMusicPlayer.volume = 0;

				MainMenuMusicPlayer.volume = mainMenuMusicVolume;

				MainMenuMusicPlayer.clip = MainMenuMusicMainLoop;
				MainMenuMusicPlayer.Play();
				
				
				StartCoroutine (PlayMainMenuMusicDelay(1, 5f));
			
				break;
			}
		}
	}

	/// <summary>
	/// Works like case 1, but fades in from the source's current volume over musicFadeInDuration,
	/// and doesn't check playMusic.
	/// </summary>
	void PlayMainMenuMusicLoopAfterFirstTime()
	{
		MainMenuMusicPlayer.clip = MainMenuMusicMainLoop;
		MainMenuMusicPlayer.Play();

		MainMenuMusicFader.StartAudioSourceFade(mainMenuMusicVolume, musicFadeInDuration);
	}

	void StopMainMenuMusic()
	{
		// A fade that ends at 0 makes the fader call Stop on the source.
		MainMenuMusicFader.StartAudioSourceFade(0, musicFadeOutDuration);
	}


	void PlayLevelMusic()
	{
		if(playMusic == true)
		{
			// The stage selects the clip, e.g. stage 2 plays LevelMusic[2].
			int difficultyStage = TimeScript.GetInstance().DifficultyLevelInt();

			LevelMusicPlayer.volume = 1;
			LevelMusicPlayer.clip = LevelMusic[difficultyStage];

			LevelMusicPlayer.Play();
		}
	}

	void UpLevelMusicVolume()
	{
		if (playMusic == true) 
		{
			LevelMusicFader.StartAudioSourceFade(levelMusicVolume, musicFadeOutDuration);
		}
	}
	
	void PlaySpinMusic()
	{
		if(playMusic == true)
		{
			int difficultyStage = TimeScript.GetInstance().DifficultyLevelInt();

			// The layer starts silent, so it plays in step with the base track but can't be heard
			// until OnSpinStart calls UpSpinMusicVolume.
			SpinMusicPlayer.volume = 0;

			SpinMusicPlayer.clip = SpinMusic[difficultyStage];
			SpinMusicPlayer.Play();
		}
	}

	void UpSpinMusicVolume()
	{
	

		if(playMusic == true)
		{
			// Starting a new fade cancels the fade this fader was running, so it replaces any fade
			// already in progress.
			SpinMusicFader.StartAudioSourceFade(spinMusicVolume, musicFadeInDuration);
		}
	}

	void PlayPulseMusic()
	{
		if(playMusic == true)
		{
			int difficultyStage = TimeScript.GetInstance().DifficultyLevelInt();

			PulseMusicPlayer.volume = 0;

			PulseMusicPlayer.clip = PulseMusic[difficultyStage];
			PulseMusicPlayer.Play();
		}
	}

	void UpPulseMusicVolume()
	{
		if(playMusic == true)
		{
			PulseMusicFader.StartAudioSourceFade(pulseMusicVolume, musicFadeInDuration);
		}
	}

	void PlayWobbleMusic()
	{
		if(playMusic == true)
		{
			int difficultyStage = TimeScript.GetInstance().DifficultyLevelInt();

			WobbleMusicPlayer.volume = 0;

			WobbleMusicPlayer.clip = WobbleMusic[difficultyStage];
			WobbleMusicPlayer.Play();
		}
	}

	void UpWobbleMusicVolume()
	{
		if(playMusic == true)
		{
			WobbleMusicFader.StartAudioSourceFade(wobbleMusicVolume, musicFadeInDuration);
		}
	}

	/// <summary>
	/// Runs on level completion, time-out, wrong-colour collision and the menu start click. Each
	/// layer fades to 0 and its fader then stops it, game-over music starts, and the ring-shrink
	/// sound is cut immediately.
	/// </summary>
	void StopLevelMusic()
	{
		LevelMusicFader.StartAudioSourceFade(0, musicFadeOutDuration);
		SpinMusicFader.StartAudioSourceFade(0, musicFadeOutDuration);
		PulseMusicFader.StartAudioSourceFade(0, musicFadeOutDuration);
		WobbleMusicFader.StartAudioSourceFade(0, musicFadeOutDuration);

		PlayGameOverMusic();

		RingShrinkAudioPlayer.Stop();
	}

	/// <summary>
	/// Runs at the start of each ball spawn routine. It fades out game-over music, then starts
	/// every layer for the current stage in one call so the layers begin together. For example,
	/// stage 2 starts the level, spin and pulse tracks, with spin and pulse silent; stage 0 starts
	/// only the base track.
	/// </summary>
	void StartAllMusicInSync()
	{
		StopGameOverMusic();

		if(playMusic == true)
		{
			int difficultyStage = TimeScript.GetInstance().DifficultyLevelInt();

			PlayLevelMusic();

			if(difficultyStage >= 1)
			{
				PlaySpinMusic();

				if(difficultyStage >= 2)
				{
					PlayPulseMusic();

					if(difficultyStage >= 3)
					{
						PlayWobbleMusic();
					}
				}
			}
		}
	}

	void PlayGameOverMusic()
	{
		if(playMusic == true)
		{
			GameOverMusicPlayer.volume = 0;
			
			GameOverMusicPlayer.clip = GameOverMusic;
			GameOverMusicPlayer.Play();

			// The fade-in here comes from the fader's animation clip, not a timed lerp. It needs
			// an Animation component on the game-over player.
			GameOverMusicFader.StartAudioSourceFadeInAnimation();
		}
	}

	void StopGameOverMusic()
	{
		GameOverMusicFader.StartAudioSourceFade(0, musicFadeOutDuration);
	}

	void PlayTextTransitionsAudio(bool entrance)
	{
		// True selects the entrance player and false the exit player. chosenEffect is fixed at 0,
		// so only the first clip of each array is used. An empty array prints a message instead of
		// indexing.
		bool _entrance = true;

		int chosenEffect = 0;

		if(playTextTransitionEffects == true)
		{
			if(entrance == _entrance)
			{
				if(chosenEffect >= TextEntranceTransitionsSoundEffects.Length)
				{
					print ("No corresponding effect to that int. Check array size");
				}
				else
				{
					TextEntranceTransitionsAudioPlayer.clip = TextEntranceTransitionsSoundEffects[chosenEffect];
					TextEntranceTransitionsAudioPlayer.Play();
				}
			}
			else if(entrance != _entrance)
			{
				if(chosenEffect >= TextExitTransitionsSoundEffects.Length)
				{
					print ("No corresponding effect to that int. Check array size");
				}
				else
				{
					TextExitTransitionsAudioPlayer.clip = TextExitTransitionsSoundEffects[chosenEffect];
					TextExitTransitionsAudioPlayer.Play();
				}
			}
		}
	}

	void DisableTextTransitionsAudio()
	{
		playTextTransitionEffects = false;
	}

	void EnableTextTransitionsAudio()
	{
		playTextTransitionEffects = true;
	}

	void PlayHitSoundEffectsAudio()
	{
		if(playHitEffects == true)
		{
			HitSoundEffectsPlayer.clip = HitSoundEffect;
			
			HitSoundEffectsPlayer.Play();
		}
	}

	void PlayTimeOutSoundEffectsAudio()
	{

		if(playTimeOutEffects == true)
		{
			// Random.Range with ints excludes the upper bound, so 3 clips give index 0, 1 or 2.
			// The array must hold at least one clip.
			int randomIndex = Random.Range(0, TimeOutSoundEffects.Length);

			TimeOutSoundEffectsPlayer.clip = TimeOutSoundEffects[randomIndex];
			
			TimeOutSoundEffectsPlayer.Play();
		}
	}

	void PlayWrongColourEffectsAudio()
	{
		if(playWrongColourEffects == true)
		{
			int randomIndex = Random.Range(0, WrongColourSoundEffects.Length);

			WrongColourEffectsPlayer.clip = WrongColourSoundEffects[randomIndex];
			
			WrongColourEffectsPlayer.Play();
		}
	}

	void PlayBallLaunchEffectsAudio()
	{
		if(playBallLaunchEffects == true)
		{
			BallLaunchEffectsPlayer.clip = BallLaunchEffect;
			
			BallLaunchEffectsPlayer.Play();
		}
	}

	void PlayInGameCircleSpinEffects()
	{
		// The stage indexes the spin sounds, e.g. stage 3 plays InGameCircleSpinSoundEffects[3].
		// This lookup runs even when the flag is off.
		int difficultyStage = TimeScript.GetInstance().DifficultyLevelInt();

		if(playInGameCircleSoundEffects == true)
		{
			InGameCircleSpinAudioPlayer.clip = InGameCircleSpinSoundEffects[difficultyStage];
			
			InGameCircleSpinAudioPlayer.Play();
		}
	}

	void PlayRingShrinkEffectsAudio()
	{
		if(playRingShrinkEffects == true)
		{
			RingShrinkAudioPlayer.clip = RingShrinkSoundEffect;
			
			RingShrinkAudioPlayer.Play();
		}
	}

	void PlaySegmentEmptyEffect()
	{
		if(playSegmentEmptyEffect == true)
		{
			SegmentsEmptyEffectAudioPlayer.clip = SegmentsEmptyEffect;
			
			SegmentsEmptyEffectAudioPlayer.Play();
		}
	}

	/// <summary>
	/// These two sounds stop immediately rather than fading, on the same events that stop the level
	/// music.
	/// </summary>
	void StopAllGamePlayEffects()
	{
		RingShrinkAudioPlayer.Stop();
		InGameCircleSpinAudioPlayer.Stop();

	}

	void PlayCoinEffectsAudio()
	{
		if(playCoinEffects == true)
		{
			CoinEffectsAudioPlayer.clip = CoinEffect;
			
			CoinEffectsAudioPlayer.Play();
		}
	}

	/// <summary>
	/// -1 plays clip 0, while both 1 and 0 play clip 1, so LevelSelectEffects needs at least two
	/// clips. Any other value prints a message and plays nothing.
	/// </summary>
	void PlayLevelSelectEffectsAudio(int direction)
	{
		if(playLevelSelectEffects == true)
		{
			if(direction == -1 || direction == 1 || direction == 0)
			{
				switch(direction)
				{
				case -1:	
					LevelSelectEffectsAudioPlayer.clip = LevelSelectEffects[0];
					break;
				case 1:	
					LevelSelectEffectsAudioPlayer.clip = LevelSelectEffects[1];
					break;
				case 0:	
					LevelSelectEffectsAudioPlayer.clip = LevelSelectEffects[1];
					break;
				}
				LevelSelectEffectsAudioPlayer.Play();
			}
			else
			{
				print ("Incorrect Direction being sent, should be + or - 1 or 0");
			}
		}
	}

	void PlayNewBackgroundUnlockEffects(int effectNumber)
	{
		if(playNewBackgroundUnlockEffects == true)
		{
			NewBackgroundUnlockEffectsAudioPlayer.clip = NewBackgroundUnlockEffect;
			
			NewBackgroundUnlockEffectsAudioPlayer.Play();
		}
	}

	/// <summary>
	/// This also fades out game-over music and starts menu music for effect numbers 0 and 1. Number
	/// 0 goes straight to the first-play case; number 1 goes to the main-loop case after
	/// mainMenuMusicMainLoopDelay. The number also indexes StartGameEffects, so it must be within
	/// that array.
	/// </summary>
	void PlayStartGameEffects(int effectNumber)
	{
		StopGameOverMusic();

		if(playStartGameEffects == true)
		{
			StartGameEffectsAudioPlayer.clip = StartGameEffects[effectNumber];
			
			StartGameEffectsAudioPlayer.Play();
		}

		//play main menu music, this is currently the easiest place to put it all.
		switch(effectNumber)
		{
		case 0:	
			
			StartCoroutine (PlayMainMenuMusicDelay(effectNumber, 0));

			break;
		case 1:	
	
			StartCoroutine (PlayMainMenuMusicDelay(effectNumber, mainMenuMusicMainLoopDelay));

			break;
		}
	}

	void PlayNewHighScoreEffects()
	{
		if(playNewHighScoreEffects == true)
		{
			NewHighScoreEffectsAudioPlayer.clip = NewHighScoreEffects[0];
			
			NewHighScoreEffectsAudioPlayer.Play();
		}
	}

	/// <summary>
	/// Uses the same mapping as level select, except that 0 is rejected. The unlocks window and
	/// tutorial arrow presses both use this handler.
	/// </summary>
	void PlayBackgroundSelectionEffectsAudio(int direction)
	{
		if(playBackgroundSelectionEffects == true)
		{
			if(direction == -1 || direction == 1)
			{
				switch(direction)
				{
				case -1:	
					BackgroundSelectionEffectsAudioPlayer.clip = BackgroundSelectionEffects[0];
					break;
				case 1:	
					BackgroundSelectionEffectsAudioPlayer.clip = BackgroundSelectionEffects[1];
					break;
				}
				BackgroundSelectionEffectsAudioPlayer.Play();
			}
			else
			{
				Debug.Log("Incorrect Direction being sent from background unlocks window", gameObject);
			}
		}
	}

	void PlayLevelCompleteEffectsAudio()
	{
		if(playLevelCompleteEffects == true)
		{
			int randomIndex = Random.Range(0, LevelCompleteEffects.Length);

			LevelCompleteEffectsPlayer.clip = LevelCompleteEffects[randomIndex];
			
			LevelCompleteEffectsPlayer.Play();
		}
	}

	void PlayStartMainGameEffectsAudio()
	{
		// Turning text transition audio on here ends the silence set in Start.
		EnableTextTransitionsAudio();

		if(playStartMainGameEffects == true)
		{
			int randomIndex = Random.Range(0, StartMainGameEffects.Length);

			StartMainGameEffectsPlayer.clip = StartMainGameEffects[randomIndex];
			
			StartMainGameEffectsPlayer.Play();
		}
	}

	void PlayMainMenuOpenCloseEffectsAudio(bool openOrClose)
	{
		if(playMainMenuOpenCloseEffects == true)
		{
			if(openOrClose == true)
			{
				MainMenuOpenCloseEffectsPlayer.clip = OpenMenuEffect;
			
				MainMenuOpenCloseEffectsPlayer.Play();
			}
			else
			{
				MainMenuOpenCloseEffectsPlayer.clip = CloseMenuEffect;
			
				MainMenuOpenCloseEffectsPlayer.Play();
			}
		}
	}

	/// <summary>
	/// This is public and not subscribed to any event here, so callers invoke it directly.
	/// </summary>
	public void PlayButtonPressEffect()
	{
		if(playButtonPressEffect == true)
		{
			ButtonPressEffectsAudioPlayer.clip = ButtonPressEffect;
			
			ButtonPressEffectsAudioPlayer.Play();
		}
	}

}

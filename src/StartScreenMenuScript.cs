/*
 * Runs the start screen in several parts: a timed entrance on first launch, a return sequence each
 * later time the object is enabled, and level selection driven by the game circle's transitions.
 * It also handles the submenu windows and the best, last and level-up score texts. Difficulty,
 * scores and timings come from the TimeScript singleton; best scores come from PlayerPrefs. Static
 * events announce game start, level changes, submenu opening and closing, and the end of the exit
 * transition. savedTime and the button lock in LevelSelectButtonRoutine keep a new level
 * transition from starting while one is still running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartScreenMenuScript : MonoBehaviour
{
    public GameObject highScoreText;
    public GameObject lastScoreText;
    public GameObject levelUpText;

    public GameObject playSegment;
    public GameObject settingsSegment;
    public GameObject quitSegment;
    public GameObject scoresSegment;
    
    public GameObject increaseLevelButton;
    public GameObject decreaseLevelButton;
    public GameObject ControlTextWindow;
    public GameObject QuitGameWindow;
    public GameObject SettingsWindow;
    public GameObject GameCompleteWindow;
    public GameObject moneyText;
    public GameObject backgroundLinesManager;
    public GameObject unlocksWindow;
    public GameObject GooglePlayIntegrationObject;

    public Button[] MainStartScreenButtons;

    /// <summary>
    /// Index order is play, settings, quit, scores; coloursInt uses the same order when segments
    /// are coloured.
    /// </summary>
    private GameObject[] segments;
    /// <summary>
    /// Per-segment state code from UpdateColours: 0 for a positive wave value, 1 for negative, 2
    /// for exactly zero.
    /// </summary>
    private int[] coloursInt;
    private float sinusoidalTime;

    public GameObject Circle;
    public GameObject GameCircle;
    private CircleScript CircleScriptRef;
    private CircleScript GameCircleScriptRef;

    public GameObject MainGameObjects;
    public GameObject levelDisplayText;

    public Camera MainCamera;
    private CameraControlScript CameraControlScriptRef;

    /// <summary>
    /// Blocks the Escape shortcut until the first-launch entrance has finished.
    /// </summary>
    public bool canQuitGame;
    /// <summary>
    /// False until the first OnEnable, which Unity runs before Start, so the return sequence there
    /// is skipped on the initial activation.
    /// </summary>
    private bool gameStarted;

    /// <summary>
    /// Time after which LevelSelectDisplayActive may start another transition; -1 from Start lets
    /// the first call through.
    /// </summary>
    private float savedTime;
    private bool levelSelectTransitioning;

    //Start Game Effect Delegate
    public delegate void OnGameStartAction(int effectNumber);
    /// <summary>
    /// Raised with 0 on first launch and with 1 on each return to this screen.
    /// </summary>
    public static event OnGameStartAction OnGameStart;

    //Level Change Effect Delegate
    public delegate void OnLevelSelectAction(int upOrDown);
    /// <summary>
    /// Receives the direction passed to LevelSelectButton.
    /// </summary>
    public static event OnLevelSelectAction OnLevelSelect;

    //Start Main Game Effect Delegate
    public delegate void OnStartMainGameAction();
    public static event OnStartMainGameAction OnStartMainGame;

    //Submenu Opening Closing Effects Delegate
    public delegate void OnSubmenuOpenCloseAction(bool openingOrClosing);
    /// <summary>
    /// true when a submenu window opens, false when it closes.
    /// </summary>
    public static event OnSubmenuOpenCloseAction OnSubmenuOpenClose;

    //Transition Finish Effects Delegate
    public delegate void OnTransitionFinishAction();
    /// <summary>
    /// Raised only after the exit transition started by GameScreen, not after the return
    /// transition.
    /// </summary>
    public static event OnTransitionFinishAction OnTransitionFinish;

    // Use this for initialization
    void Start()
    {
        //Set segments array
        segments = new GameObject[4];
        segments[0] = playSegment;
        segments[1] = settingsSegment;
        segments[2] = quitSegment;
        segments[3] = scoresSegment;

        //Set colours array
        coloursInt = new int[4];

        // Get High Score Text
        SetHighScoreText();

        // Set money text based on player stats'
        moneyText.SetActive(true);
        moneyText.GetComponent<MoneyScript>().SetText();

        //Set sinusoidal time
        sinusoidalTime = 0.0f;

        //Set segment transition scripts
        CircleScriptRef = Circle.GetComponent<CircleScript>();
        GameCircleScriptRef = GameCircle.GetComponent<CircleScript>();

        //Set camera control script
        CameraControlScriptRef = MainCamera.GetComponent<CameraControlScript>();

        //Set State of Colours
        ColourScript.n = 0;

        savedTime = -1.0f;

        // Start runs only once, so later visits go through OnEnable instead of this timeline.
        StartCoroutine(FirstStartScreenScheduleRoutine());

        //Set complete pattern
        GameCircle.GetComponent<SegmentPatternSetScript>().currentPatternSelection = 4;
    }

    private void OnEnable()
    {
        // Only a re-enable counts as a return from a game: the first OnEnable still has
        // gameStarted false, and the 0.5 s guard skips very early enables.
        if(Time.time > 0.5f && gameStarted)
        {
            GameCircleScriptRef = GameCircle.GetComponent<CircleScript>();

            // Set money text based on player stats'
            moneyText.SetActive(true);
            moneyText.GetComponent<MoneyScript>().SetText();

            GameCircle.SetActive(true);

            // Passing 1 runs the circle transition without raising OnTransitionFinish at its end.
            StartCoroutine("SceneTransition2", 1);
            StartCoroutine(EveryStartScreenScheduleRoutine());
            StartCoroutine(GameCircleScriptRef.ResetToStartTransition());

            //Set complete pattern
            GameCircle.GetComponent<SegmentPatternSetScript>().currentPatternSelection = 4;

            GameCircleScriptRef.SetRotationSpeed(0f);

            SetHighScoreText();
            // Holds off LevelSelectDisplayActive during the reset. Example: resetTransitionTime 2
            // gives savedTime = now + 2. StartScreenMessages then runs at now + 3 through
            // EveryStartScreenScheduleRoutine, past that limit, so its level display goes ahead.
            savedTime = Time.time + TimeScript.GetInstance().resetTransitionTime;

            // Zooms the camera back in if a game left it at a positive radius.
            if(MainCamera.GetComponent<CameraControlScript>().GetRadius() > 0.0f)
            {
                StartCoroutine(MainCamera.GetComponent<CameraControlScript>().CameraRadiusTransition(0.0f));
            }

            //Reset Segment Fill
            GameCircle.GetComponent<SegmentPatternSetScript>().ResetSegmentsFill();

            SetLastScoreText();
        }

        gameStarted = true;        
    }

    IEnumerator FirstStartScreenScheduleRoutine()
    {
        // Escape stays disabled through the whole entrance, about 0.1 + 3 + 0.5 = 3.6 s.
        canQuitGame = false;

        if(OnGameStart != null)
        {
            OnGameStart(0);
        }

        lastScoreText.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        // DrawBackgroundRoutine adds its own 0.1 s, so the lines keep redrawing for the level
        // transition time plus 0.2 s.
        StartCoroutine(DrawBackgroundRoutine(TimeScript.GetInstance().levelSelectTransitionTime + 0.1f));

        yield return new WaitForSeconds(3.0f);

        Circle.SetActive(true);

        //Transition Effects
        Circle.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(false, true, true);
        // savedTime is still -1 on first launch, so this call starts the opening level-select
        // transition.
        LevelSelectDisplayActive();
        highScoreText.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(true, false, false, 0.5f);

        GooglePlayIntegrationObject.SetActive(true);
        GooglePlayIntegrationObject.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();

        moneyText.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(true, false, false, 0.5f);

        yield return new WaitForSeconds(0.5f);

        canQuitGame = true;
    }

    IEnumerator EveryStartScreenScheduleRoutine()
    {
        if(OnGameStart != null)
        {
            OnGameStart(1);
        }

        // Hides the level selector until StartScreenMessages brings it back.
        levelDisplayText.SetActive(false);
        increaseLevelButton.SetActive(false);
        decreaseLevelButton.SetActive(false);

        GooglePlayIntegrationObject.SetActive(true);
        GooglePlayIntegrationObject.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();

        // Transition Effects
        moneyText.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(true, false, false, 0.5f);

        if(TimeScript.GetInstance().levelBeaten)
        {
            lastScoreText.SetActive(false);
            SetLevelUpText();
        }
        
        // Waits one and a half reset times so the circle's reset has finished before messages and
        // level UI appear.
        yield return new WaitForSeconds(TimeScript.GetInstance().resetTransitionTime * 1.5f);

        StartScreenMessages();
    }

    private void StartScreenMessages()
    {
        // A return without a level win shows the last score and then reaches the final else below.
        if(!TimeScript.GetInstance().levelBeaten)
        {
            SetLastScoreText();
        }


        // A win below level 5 shows the unlock text and moves up one level. The flag is cleared
        // here so the next return does not advance again.
        if(TimeScript.GetInstance().levelBeaten && TimeScript.GetInstance().DifficultyLevelInt() < 5)
        {
            lastScoreText.SetActive(false);
            SetLevelUpText();
            TimeScript.GetInstance().levelBeaten = false;

            LevelSelectButton(1);
        }

        else if(TimeScript.GetInstance().levelBeaten && TimeScript.GetInstance().DifficultyLevelInt() == 5)
        {
            // A win at level 5 opens the completion window instead of the unlock text and still
            // calls LevelSelectButton(1).
            lastScoreText.SetActive(false);
            TimeScript.GetInstance().levelBeaten = false;
            GameCompleteWindow.SetActive(true);
            LevelSelectButton(1);
        }

        else
        {
            // No win: direction 0 refreshes the current level's display without changing the
            // level.
            LevelSelectDisplayActive();
        }
    }

    // Called When Start Button Pressed
    public void GameScreen()
    {
        //Start Main Game Effects
        if(OnStartMainGame != null)
        {
            OnStartMainGame();
        }

        levelUpText.SetActive(false);
        ResetStartOnlyTextForGame();

        increaseLevelButton.SetActive(false);
        decreaseLevelButton.SetActive(false);
        levelDisplayText.SetActive(false);

        // Passing 0 makes SceneTransition2 raise OnTransitionFinish once the circle's transition
        // is done.
        StartCoroutine("SceneTransition2", 0);
    }

    // Called When Quit Button Pressed, Quits Game
    public void QuitGame()
    {
        Application.Quit();
    }

    //Set setting windows active
    public void SetQuitGameWindowActive()
    {
        // Each window toggle flips its window and reports the new state through
        // OnSubmenuOpenClose: true on open, false on close.
        if (QuitGameWindow.activeSelf)
        {
            QuitGameWindow.SetActive(false);
            if(OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(false);
            }
        }

        else
        {
            QuitGameWindow.SetActive(true);
            if(OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(true);
            }
        }
    }

    public void SetSettingsWindowActive()
    {
        if (SettingsWindow.activeSelf)
        {
            SettingsWindow.SetActive(false);
            if (OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(false);
            }
        }

        else
        {
            SettingsWindow.SetActive(true);
            if(OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(true);
            }
        }
    }

    public void SetControlWindowActive()
    {
        if(!ControlTextWindow.activeSelf)
        {
            ControlTextWindow.SetActive(true);

            if (OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(true);
            }
        }

        else
        {
            ControlTextWindow.SetActive(false);

            if (OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(false);
            }
        }
    }

    public void SetUnlocksWindowActive()
    {
        if(!unlocksWindow.activeSelf)
        {
            unlocksWindow.SetActive(true);

            if (OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(true);
            }
        }

        else
        {
            unlocksWindow.SetActive(false);

            if(OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(false);
            }
        }
    }

    public void SetGameCompleteWindowActive()
    {
        if(!GameCompleteWindow.activeSelf)
        {
            GameCompleteWindow.SetActive(true);

            if(OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(true);
            }
        }

        else
        {
            GameCompleteWindow.SetActive(false);

            if(OnSubmenuOpenClose != null)
            {
                OnSubmenuOpenClose(false);
            }       
        }
    }

    private void SetStartScreenButtonsInteractable(bool interactable)
    {
        // Cleared during level transitions so a second press cannot start an overlapping one.
        for(int i = 0; i < MainStartScreenButtons.Length; i++)
        {
            MainStartScreenButtons[i].interactable = interactable;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The camera rotates only while its radius is above 0.09, so a camera zoomed fully in
        // stays still.
        if(CameraControlScriptRef.GetRadius() > 0.09f)
        {
            CameraControlScriptRef.RotateCamera(Time.time);
        }
        
        // Quit if Escape Pressed
        if(Input.GetKeyDown(KeyCode.Escape) && QuitGameWindow.activeSelf == false && canQuitGame == true)
        {
            // Escape only opens the quit window; it does nothing while the window is already open
            // or during the first-launch entrance.
            SetQuitGameWindowActive();
        }
    }

    //Increase or decrease difficulty level
    private void SetLevelSelectUIActive()
    {
        int maxlevel = TimeScript.GetInstance().maxDifficultyLevel;
        int curlevel = TimeScript.GetInstance().DifficultyLevelInt();

        //Level number text display
        levelDisplayText.GetComponent<LevelDisplayTextScript>().SetText();
        levelDisplayText.SetActive(true);

        //Disable max level or min level buttons
        if(curlevel >= maxlevel)
        {
            // Increase is hidden at or above the highest unlocked level, decrease at level 0. The
            // activeSelf checks only avoid re-enabling a button that is already shown.
            increaseLevelButton.SetActive(false);
        }

        else if(!increaseLevelButton.activeSelf)
        {
            increaseLevelButton.SetActive(true);
        }

        if(curlevel == 0)
        {
            decreaseLevelButton.SetActive(false);
        }

        else if(!decreaseLevelButton.activeSelf)
        {
            decreaseLevelButton.SetActive(true);
        }

        //Override when max level
        if(maxlevel == 5)
        {
            // With maxDifficultyLevel 5, both buttons are shown whatever the current level,
            // including level 0.
            decreaseLevelButton.SetActive(true);
            increaseLevelButton.SetActive(true);
        }
    }

    // Update Colours Array by going through each value and determine if pos, neg or 0
    void UpdateColours()
    {
        int i = 0;

        // π/2 puts the four segments a quarter cycle apart.
        float[] sinResults = SinusoidalChange(Mathf.PI / 2);

        while (i < 4)
        {
            //Change state to h/o/h
            if(sinResults[i] > 0)
            {
                coloursInt[i] = 0;
            }

            //Change state to h/o/h
            if (sinResults[i] < 0)
            {
                coloursInt[i] = 1;
            }

            //No change
            if (sinResults[i] == 0)
            {
                coloursInt[i] = 2;
            }

            i++;
        }
    }

    //Change colours of all segment parts in game
    public float[] SinusoidalChange(float waveLength)
    {
        float x = 0.0f;
        int i = 0;

        float[] sinResults = new float[4];

        while (i < 4)
        {
            //Position the color
            float c = x * waveLength;  //0 - 1.57 waveLength for 90 deg phase difference
            
            sinResults[i] = Mathf.Sin(c + 1.5f*Time.time);

            if (sinResults[i] == 0)
            {
                sinResults[i] += 0.0001f;
            }

            sinResults[i] = -1.0f;

            i++;
            x++;
        }
        sinusoidalTime += Time.deltaTime;

        return sinResults;
    }

    // Given new colours array, colour segments accordingly
    private void UpdateSegmentColours(GameObject[] segments, int[] coloursInt)
    {
        // Expects at least four segments and four colour codes, one per segment in the order set
        // in Start.
        for (int i = 0; i < 4; i++)
        {
            segments[i].GetComponent<SegmentScript>().SetComponentSegmentsColour(coloursInt[i]);
        }
    }

    //Transition from one menu to another
    IEnumerator SceneTransition2(int transitionLerpStart)
    {
        // Without a circle reference the coroutine neither animates nor waits, and goes straight
        // to the finish check.
        if(CircleScriptRef != null)
        {
            StartCoroutine(CircleScriptRef.EntranceExitTransition(transitionLerpStart));
        }
        

        // Wait for Circle Script to transition
        if (CircleScriptRef != null)
        {
            // Polls once per frame until the circle reports its transition done.
            while (CircleScriptRef.finished == false)
            {
                yield return null;
            }
        }

        //Reset after transition
        if(transitionLerpStart == 0)
        {
            if(OnTransitionFinish != null)
            {
                OnTransitionFinish();
            }
        }
    }

    IEnumerator ResetCamera()
    {
        float lerpinTime = 0.0f;
        float startTime = Time.time;
        float t = 0.0f;
        float initialCameraSize = MainCamera.orthographicSize;
        float finalCameraSize = 5.0f;
        // SmoothStep eases the zoom toward size 5 over levelSelectTransitionTime. t is computed
        // after the lerp, so each frame uses the previous frame's progress.
        while (lerpinTime < 1)
        {
            float cameraSize = Mathf.Lerp(initialCameraSize, finalCameraSize, lerpinTime);
            MainCamera.orthographicSize = cameraSize;
            lerpinTime = Mathf.SmoothStep(0, 1, t);
            t = (Time.time - startTime) / TimeScript.GetInstance().levelSelectTransitionTime;
            yield return null;
        }
    }

    public void LevelSelectButton(int direction)
    {
        if(OnLevelSelect != null)
        {
            OnLevelSelect(direction);
        }

        // The last score stays visible only for a direction-0 refresh.
        if(direction != 0)
        {
            lastScoreText.SetActive(false);
        }

        //Prevent interactions until scene transition finished
        StartCoroutine(LevelSelectButtonRoutine(TimeScript.GetInstance().levelSelectTransitionTime + 0.1f, true));

        // Marks the end of this transition, so LevelSelectDisplayActive calls made before then are
        // ignored.
        savedTime = Time.time + TimeScript.GetInstance().levelSelectTransitionTime;

        //Disable unused levelselect
        levelDisplayText.SetActive(false);
        increaseLevelButton.SetActive(false);
        decreaseLevelButton.SetActive(false);

        //Transition settings
        StartCoroutine(GameCircleScriptRef.LevelSelectTransition(direction));
        StartCoroutine(DrawBackgroundRoutine(TimeScript.GetInstance().levelSelectTransitionTime));

        //Set new level num
        TimeScript.GetInstance().ChangeDifficultylevel(direction);

        // The difficulty has already changed at this point, so the index is the new level plus
        // twice the direction: new level 2 with direction 1 gives 4.
        GameCircle.GetComponent<SegmentPatternSetScript>().ActiveLevelIndicator(TimeScript.GetInstance().DifficultyLevelInt() + (2 * direction));
    }

    private void LevelSelectDisplayActive()
    {
        int direction = 0;

        // Ignored while an earlier transition is still running. With direction 0 the level stays
        // the same, and only the display transition and the button lock run.
        if (savedTime < Time.time)
        {
            // Recalibrate saved Time
            savedTime = Time.time + TimeScript.GetInstance().levelSelectTransitionTime;

            //Prevent interactions until scene transition finished
            StartCoroutine(LevelSelectButtonRoutine(TimeScript.GetInstance().levelSelectTransitionTime + 0.1f, false));

            //Transition settings
            StartCoroutine(GameCircleScriptRef.LevelSelectTransition(direction));

            //Set new level num
            TimeScript.GetInstance().ChangeDifficultylevel(direction);

            GameCircle.GetComponent<SegmentPatternSetScript>().ActiveLevelIndicator(TimeScript.GetInstance().DifficultyLevelInt() + (direction * 2));
        }
    }

    // Wait for scene transition to complete before updating level displays and reenabling buttons
    IEnumerator LevelSelectButtonRoutine(float delay, bool drawLines)
    {
        // Buttons stay locked for the whole delay, which callers set to the transition time plus
        // 0.1 s.
        SetStartScreenButtonsInteractable(false);
        
        yield return new WaitForSeconds(delay);

        SetHighScoreText();
        SetLevelSelectUIActive();
        SetStartScreenButtonsInteractable(true);

        // Only LevelSelectButton asks for this final redraw; LevelSelectDisplayActive passes
        // false.
        if (drawLines)
        {
            backgroundLinesManager.GetComponent<BackGroundLineManagerScript>().DrawBackgroundLines();            
        }
    }

    IEnumerator DrawBackgroundRoutine(float time)
    {
        // Redraws every 0.05 s of scaled time until the deadline; time 1 gives about 1.1 s,
        // roughly 22 redraws.
        float timeCheck = Time.time + time + 0.1f;

        while(Time.time < timeCheck)
        {
            backgroundLinesManager.GetComponent<BackGroundLineManagerScript>().DrawBackgroundLines();
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void StartUnlockPatternsRoutine()
    {
        StartCoroutine(UnlockPatternsRoutine());
    }

    IEnumerator UnlockPatternsRoutine()
    {
        // Opens the unlocks window and fills every segment. After 1 s it spins the circle a full
        // 360, and after another 1 s it marks the pattern for the current level.
        SetUnlocksWindowActive();
        GameCircle.GetComponent<SegmentPatternSetScript>().ResetSegmentsForPlay();
        GameCircle.GetComponent<SegmentPatternSetScript>().FillAllSegments();

        //Disable unused levelselect
        levelDisplayText.SetActive(false);
        increaseLevelButton.SetActive(false);
        decreaseLevelButton.SetActive(false);

        yield return new WaitForSeconds(1.0f);
        StartCoroutine(GameCircleScriptRef.RotationTransition(360.0f));

        yield return new WaitForSeconds(1.0f);
        GameCircle.GetComponent<SegmentPatternSetScript>().PatternUnlockIndicator(TimeScript.GetInstance().DifficultyLevelInt());
    }

    private void ResetStartOnlyTextForGame()
    {
        // Reverses the entrances of the money text and GooglePlayIntegrationObject shown on the
        // start screen.
        moneyText.GetComponent<BasicTransitionsScript>().DisableTranslateDefaultValues(true, false, false, 0.5f);
        GooglePlayIntegrationObject.GetComponent<BasicTransitionsScript>().StartExitAnimation();
    }

    private void SetHighScoreText()
    {
        // One PlayerPrefs key per difficulty, such as PlayerScoreLevel2; GetInt returns 0 for a
        // level with no saved score.
        string level = "PlayerScoreLevel" + (TimeScript.GetInstance().DifficultyLevelInt()).ToString();
        highScoreText.GetComponent<Text>().text = "best " + PlayerPrefs.GetInt(level).ToString();
    }

    private void SetLastScoreText()
    {
        // lastScore comes from the TimeScript singleton; this also makes the text visible.
        lastScoreText.GetComponent<Text>().text = "last " + TimeScript.GetInstance().lastScore.ToString();
        lastScoreText.SetActive(true);
    }

    private void SetLevelUpText()
    {
        // Shown only below level 5. The text names difficultyLevel + 2, so difficultyLevel 0 reads
        // "level 2 unlocked".
        if(TimeScript.GetInstance().DifficultyLevelInt() < 5)
        {
            levelUpText.GetComponent<Text>().text = "level " + (TimeScript.GetInstance().difficultyLevel + 2).ToString() + " unlocked";
            levelUpText.SetActive(true);
        }
    }
}

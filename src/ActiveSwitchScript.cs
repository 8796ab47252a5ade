using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Switches between the start menu and the main game and runs the loss, continue and level-complete
/// screens, using gameEndingEventCalled so only one ending runs per round.
/// </summary>
public class ActiveSwitchScript : MonoBehaviour
{
    public GameObject StartObjects;
    public GameObject MainGameObjects;
    public GameObject GameController;
    public GameObject StartScreenMenuController;

    public GameObject FlashSprite;

    //UI ELEMENTS
    public GameObject GameOverText;
    public GameObject LevelCompleteText;
    public GameObject HomeButton;
    public GameObject TimeOutText;

    public GameObject LossExplanationText;

    public GameObject MoneyText;
    public GameObject MoneyGainedText;

    public GameObject ContinueTitleText;

    public GameObject ContinueButton;
    public Button ContinueButtonButton;

    public GameObject WatchAdContinueButton;
    public Button WatchAdContinueButtonButton;

    //END OF UI ELEMENTS

    bool gameEndingEventCalled = false;
    public bool hasContinued = false;

    public float moneyAdditionDelay;

    private void OnEnable()
    {
        StartScreenMenuScript.OnTransitionFinish += ActivateMainGame;

        SegmentHitHandlerScript.OnCollision += WrongColour;
        // Collisions and time-outs also disable pausing so the pause menu cannot open over the
        // game-over screens.
        SegmentHitHandlerScript.OnCollision += DisablePauseMenu;


        MenuControllerScript.OnStartClick += ReturnToStartFromPause;
        MenuControllerScript.OnStartClick += DisablePauseMenu;

        // TimeOut is subscribed to two time-out events; the gameEndingEventCalled check keeps it
        // from running twice.
        GameControlScript.OnBallSpawnTimeOut += TimeOut;

        TimeScript.OnBallSpawnTimeOut += DisablePauseMenu;

        GameControlScript.OnLevelComplete += LevelComplete;

        TimeScript.OnBallSpawnTimeOut += TimeOut;

    }

    private void OnDisable()
    {
        StartScreenMenuScript.OnTransitionFinish -= ActivateMainGame;

        SegmentHitHandlerScript.OnCollision -= WrongColour;
        SegmentHitHandlerScript.OnCollision -= DisablePauseMenu;


        MenuControllerScript.OnStartClick -= ReturnToStartFromPause;
        MenuControllerScript.OnStartClick -= DisablePauseMenu;

        GameControlScript.OnBallSpawnTimeOut -= TimeOut;

        TimeScript.OnBallSpawnTimeOut -= DisablePauseMenu;

        GameControlScript.OnLevelComplete -= LevelComplete;

        TimeScript.OnBallSpawnTimeOut -= TimeOut;
    }

    //disables the pause function
    void DisablePauseMenu()
    {
        GameController.GetComponent<MenuControllerScript>().enabled = false;
    }

    public void ActivateStart()
    {
        //calls the coroutine that resets the states of the gamemobjects
        StartCoroutine(ActivateStartRoutine());
    }

   
    IEnumerator ActivateStartRoutine()
    {
        
        // The wait matches the UI exit animations so they finish before the balls are cleared and
        // objects switch.
        float delay = 0.5f;

        //calls the reset button which calls the transitions back to off
        ResetAllUI(delay);
        yield return new WaitForSeconds(delay);

        //index of the current ball
        int n = 0;

        //the active balls
        GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");

        //depending on the number of active balls this will execute
        while (n < ballArray.Length)
        {
            // Balls are unparented before being disabled, presumably so that a ball attached to
            // another object is detached from it.
            if (ballArray[n].transform.parent != null)
            {
                ballArray[n].transform.SetParent(null);
            }

            ballArray[n].SetActive(false);
            n++;
        }

        //updates the leaderboard high score
        UpdateLeaderBoardHighScore();

        //performs the transition for the coins gained
        MoneyGainedText.GetComponent<Text>().text = "+" + Mathf.FloorToInt(TimeScript.GetInstance().lastScore).ToString();
        MoneyGainedText.SetActive(true);
        MoneyGainedText.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(true, false, false, 0.5f);

        yield return new WaitForSeconds(0.5f);

        //updates the money and the amount of money previously had and plays the transtition for the money text
        MoneyText.GetComponent<MoneyScript>().StartChangeMoneyRoutine(Mathf.FloorToInt(TimeScript.GetInstance().lastScore));
        

        // moneyAdditionDelay should cover the money count-up before the text is set to its final
        // value.
        yield return new WaitForSeconds(moneyAdditionDelay);

        //sets the text for the amount of money the player now has
        MoneyText.GetComponent<MoneyScript>().SetText();

        //transitions between the showing main menu or the showing game controls
        StartObjects.SetActive(true);
        MainGameObjects.SetActive(false);

        //sets the money gained text back to its starting position
        if (MoneyGainedText.activeSelf)
        {
            MoneyGainedText.SetActive(false);
            // The gained-coins text is moved back to its start so the next entrance animation
            // begins from the right place.
            MoneyGainedText.transform.localPosition = MoneyGainedText.GetComponent<BasicTransitionsScript>().startPosition;
        }

        //resets the timers
        TimeScript.GetInstance().ResetTimes();

    }

    //function to update the leaderboard
    void UpdateLeaderBoardHighScore()
    {
        GooglePlayIntegrationScript.UpdateHighScore(TimeScript.GetInstance().DifficultyLevelInt(), Mathf.FloorToInt(TimeScript.GetInstance().lastScore));
    }

    //adjusts the position of the ui elements so that the exit animations are played
    void ResetAllUI(float duration)
    {
        if (GameOverText.activeSelf)
        {
            GameOverText.GetComponent<BasicTransitionsScript>().StartExitAnimation();
        }

        if (HomeButton.activeSelf)
        {
            HomeButton.GetComponent<BasicTransitionsScript>().StartExitAnimation();
            
        }
        
        if (LevelCompleteText.activeSelf)
        {
            // Level complete text leaves with a translate of the given duration rather than the
            // standard exit animation.
            LevelCompleteText.GetComponent<BasicTransitionsScript>().DisableTranslateDefaultValues(true, false, false, duration);
        }

        if (LossExplanationText.activeSelf)
        {
            LossExplanationText.GetComponent<BasicTransitionsScript>().StartExitAnimation();
        }

        if (ContinueButton.activeSelf)
        {
            ContinueButton.GetComponent<BasicTransitionsScript>().StartExitAnimation();
        }

        if (WatchAdContinueButton.activeSelf)
        {
            WatchAdContinueButton.GetComponent<BasicTransitionsScript>().StartExitAnimation();
        }

        if (ContinueTitleText.activeSelf)
        {
            ContinueTitleText.GetComponent<BasicTransitionsScript>().StartExitAnimation();
        }

    }

    #region LOSS FUNCTIONS
    //the event for when the game runs out of time
    void TimeOut()
    {
        // Only the first ending event in a round shows the loss screen; GameResumed and
        // ActivateMainGame clear the flag.
        if (!gameEndingEventCalled)
        {
            LossExplanationText.SetActive(true);
            LossExplanationText.GetComponent<Text>().text = "time out";
            GameOver();
            gameEndingEventCalled = true;
        }
        
    }

    //what happens when the player collides with the wrong coloured segment
    void WrongColour()
    {
        if (!gameEndingEventCalled)
        {
            LossExplanationText.SetActive(true);
            LossExplanationText.GetComponent<Text>().text = "wrong colour";
            GameOver();
            gameEndingEventCalled = true;
        }
        
    }

    //starts the coroutine for the game over enter animations
    void GameOver()
    {
        StartCoroutine(GameOverRoutine());
    }

    //starts the coroutine for the level complete enter animations
    void LevelComplete()
    {
        StartCoroutine(LevelCompleteRoutine());
        GooglePlayIntegrationScript.UnlockFinishLevelAchievement(TimeScript.GetInstance().DifficultyLevelInt());
        // Set after the routine starts so a later collision or time-out in the same round does not
        // also show a loss.
        gameEndingEventCalled = true;
    }

    void ReturnToStartFromPause()
    {
        // Marks the round ended so a time-out or collision while returning does not open the loss
        // screens.
        gameEndingEventCalled = true;

        MoneyText.SetActive(true);
        MoneyText.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(true, false, false, .5f);

        HomeButton.SetActive(true);
        HomeButton.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();
    }

    //the transitions that are played when the player levels-up
    IEnumerator LevelCompleteRoutine()
    {
        LevelCompleteText.SetActive(true);
        float duration = .5f;

        LevelCompleteText.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(true, false, false, duration);

        yield return new WaitForSeconds(duration);
        MoneyText.SetActive(true);
        MoneyText.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(true, false, false, .5f);

        HomeButton.SetActive(true);
        HomeButton.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();

    }

    //the transitions that are played when the player loses
    IEnumerator GameOverRoutine()
    {
        LossExplanationText.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();

        yield return new WaitForSeconds(1.2f);


        MoneyText.SetActive(true);
        MoneyText.GetComponent<BasicTransitionsScript>().EnableTranslateDefaultValues(true, false, false, 0.5f);



        // The continue choice appears only once per round, when the player has more than 50 coins
        // or a rewarded ad is ready; otherwise the plain game-over text is shown.
        if (!hasContinued && (PlayerPrefs.GetInt("money") > 50 || Advertisement.IsReady("rewardedVideo")))
        {

            ContinueTitleText.SetActive(true);
            ContinueTitleText.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();

            ContinueButton.SetActive(true);
            ContinueButton.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();

            WatchAdContinueButton.SetActive(true);
            WatchAdContinueButton.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();


            //disables depending on what option the player has at the moment
            if (PlayerPrefs.GetInt("money") < 50)
            {
                ContinueButtonButton.interactable = false;
            }
            else
            {
                ContinueButtonButton.interactable = true;
            }

            if (!Advertisement.IsReady("rewardedVideo"))
            {
                WatchAdContinueButtonButton.interactable = false;
            }
            else
            {
                WatchAdContinueButtonButton.interactable = true;
            }
        }
        else
        {
            GameOverText.SetActive(true);
            GameOverText.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();

        }

        HomeButton.SetActive(true);

        HomeButton.GetComponent<BasicTransitionsScript>().StartEntranceAnimation();
    }

    //function for the option to use coins to continue
    public void CoinResume()
    {
        // Continuing costs 50 coins; the coin button is only interactable with at least 50.
        MoneyText.GetComponent<MoneyScript>().ChangeMoney(-50);
        MoneyText.GetComponent<MoneyScript>().SetText();

        GameResumed();

    }

    //called to set the game back to playing
    public void GameResumed()
    {
        int n = 0;

        GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");

        //resets the balls
        while (n < ballArray.Length)
        {
            if (ballArray[n].transform.parent != null)
            {
                ballArray[n].transform.SetParent(null);
            }

            ballArray[n].SetActive(false);
            n++;
        }

        //resets the UI
        ResetAllUI(TimeScript.GetInstance().ballSpawnTime/2);


        MoneyText.SetActive(false);

        

        // Set so the continue choice is not offered again before the next ActivateMainGame.
        hasContinued = true;

        GameController.GetComponent<MenuControllerScript>().enabled = true;

        // Cleared last so a new collision or time-out can end the resumed round.
        gameEndingEventCalled = false;
    }
    #endregion

    //function for the buttons to be active for the main game
    public void ActivateMainGame()
    {
        //saves the times for the next time the player enters the game
        TimeScript.GetInstance().SaveTimes();

        StartObjects.SetActive(false);
        MainGameObjects.SetActive(true);

        MoneyText.SetActive(false);

        // A new game allows one continue again.
        hasContinued = false;

        GameController.GetComponent<MenuControllerScript>().enabled = true;

        gameEndingEventCalled = false;
    }

    //function to start the rewarded ad
    public void ShowRewardedAd()
    {
        Debug.Log("ShowRewardedAd Called");

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {

            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                // Only a fully watched ad resumes play; skipped or failed ads leave the loss
                // screen up.
                GameController.GetComponent<GameControlScript>().ResumeGame();
                GameResumed();

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}

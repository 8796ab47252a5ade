using UnityEngine;

/// <summary>
/// Toggles pause for the whole game. Pausing sets the time scale to 0, pauses audio and shows the
/// pause objects; resuming undoes all three.
/// </summary>
public class MenuControllerScript : MonoBehaviour
{
    public bool paused;
    public GameObject pauseObjects;

    // Pause Effects Delegate
    public delegate void OnPauseAction(bool pauseEffects);
    public static event OnPauseAction OnPause;

    // Start Junk Effects Delegate
    public delegate void OnStartClickAction();
    public static event OnStartClickAction OnStartClick;

    // Use this for initialization
    void Start()
    {
        paused = false;
    }

    void OnEnable()
    {
        paused = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Pausing
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles, so pressing it while paused resumes the game.
            PauseGame();
        }
    }

    //Pause Game Function(On Pause Button)
    public void PauseGame()
    {
        if(paused == false)
        {
            //Stop all keyboard input and time
            Time.timeScale = 0.0f;
            paused = true;

            pauseObjects.SetActive(true);

            AudioListener.pause = true;

            // Pause Effects
            if(OnPause != null)
            {
                OnPause(paused);
            }
        }

        else
        {
            //Resume game and keyboard input
            Time.timeScale = 1.0f;
            paused = false;

            pauseObjects.SetActive(false);

            AudioListener.pause = false;

            // Pause Effects
            if (OnPause != null)
            {
                OnPause(paused);
            }
        }
        
    }

    //Main Menu
    public void MainMenu()
    {
        // Start Junk Effects
        if(OnStartClick != null)
        {
            OnStartClick();
        }

        //Reset time and destroy game state
        PauseGame();
    }
}

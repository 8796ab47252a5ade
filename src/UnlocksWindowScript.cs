using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pattern browser: arrows preview patterns, the select button saves one, and a 100-coin button
/// unlocks a random locked pattern.
/// </summary>
public class UnlocksWindowScript : MonoBehaviour {


    public GameObject BackgroundLineManager;
    BackGroundLineManagerScript BackgroundLineManagerScriptRef;
    public GameObject BackgroundUnlocksManager;
    BackgroundUnlocksScript BackgroundUnlocksScriptRef;
    public GameObject StartScreenMenuController;

    
    public GameObject PatternSelectionText;
    public GameObject LockIcon;
    public GameObject SelectButton;
    public GameObject MoneyManager;

    public GameObject UnlockNewBackgroundButton;
    public GameObject UnlockNewBackgruondButtonBackground;

    public GameObject UnlockGlow;

    int currentSelection;

    public float unlockRoutineLength;

    // Use this for initialization
    void Start () {
        BackgroundLineManagerScriptRef = BackgroundLineManager.GetComponent<BackGroundLineManagerScript>();
        BackgroundUnlocksScriptRef = BackgroundUnlocksManager.GetComponent<BackgroundUnlocksScript>();
    }
	
	void OnEnable () {
        //makes sure it's up to date with the previous script whenver enabled
        BackgroundLineManagerScriptRef = BackgroundLineManager.GetComponent<BackGroundLineManagerScript>();
        BackgroundUnlocksScriptRef = BackgroundUnlocksManager.GetComponent<BackgroundUnlocksScript>();

        // Resumes from the pattern currently drawn, which may differ from the saved one.
        currentSelection = BackgroundLineManagerScriptRef.selection;
        SetPatternSelectionText(currentSelection);
        // The drawn pattern is an unlocked one, so it can be selected.
        SelectButton.GetComponent<Button>().interactable = true;
        LockIcon.SetActive(false);

        if (BackgroundUnlocksScript.allBackgroundsUnlocked) {
            UnlockNewBackgroundButton.SetActive(false);
            UnlockNewBackgruondButtonBackground.SetActive(false);
        }

        int moneyToCheck = PlayerPrefs.GetInt("money");
        // 100 is the unlock cost, repeated in UnlockNewLevel and the routine below.
        if (moneyToCheck < 100) {
            UnlockNewBackgroundButton.GetComponent<Button>().interactable = false;
        } else {
            UnlockNewBackgroundButton.GetComponent<Button>().interactable = true;
        }
    }

    //select a background
    public void ChangeSelection(int direction) {

        if (OnBackgroundArrowPress != null) {
            OnBackgroundArrowPress(direction);
        }

        int numberOfBackgrounds = BackgroundLineManagerScriptRef.backgroundPatterns.Length;

        //Move one forward or backwards, depending on direction parameter
        currentSelection = MyMathsScript.nthPlusMthInArray(numberOfBackgrounds, currentSelection, direction);

        SetPatternSelectionText(currentSelection);

        bool unlocked = BackgroundUnlocksScriptRef.GetUnlockStatus(currentSelection);

        // Locked patterns only show their name; the drawn background and manager selection stay on
        // the last unlocked one.
        if (unlocked == true) {
            BackgroundLineManagerScriptRef.selection = currentSelection;
            BackgroundLineManagerScriptRef.DrawBackgroundLines();

            //make sure our button is interactable and lock is invisible
            if (SelectButton.GetComponent<Button>().interactable == false) {
                SelectButton.GetComponent<Button>().interactable = true;
                LockIcon.SetActive(false);
            }
            
        } else {
            //make sure the button is no longer interactable and the lock is visible
            SelectButton.GetComponent<Button>().interactable = false;
            LockIcon.SetActive(true);
        }
    }

    public delegate void OnBackgroundArrowPressAction(int direction);
    public static event OnBackgroundArrowPressAction OnBackgroundArrowPress;

    public void SetPatternSelectionText(int currentSelection) {
        string selectionName = BackgroundLineManagerScriptRef.backgroundPatterns[currentSelection].GetComponent<BackgroundPatternsScript>().patternName;
        PatternSelectionText.GetComponent<Text>().text = selectionName;
    }

    //this is selecting; we save the selcted pattern for use on reloading the lvl.
    public void SelectionButton() {
        // Only the saved key changes; currentSelection may be a locked pattern if no unlocked
        // check gates the button.
        PlayerPrefs.SetInt("SavedPatternSelection", currentSelection);
    }

    //method to unlock a new level
    public void UnlockNewLevel() {
        int moneyToCheck = PlayerPrefs.GetInt("money");
        if (moneyToCheck >= 100) {
            //Set the correct money temporarily so that the Unlock level check can be accurate on the start screen.
            MoneyManager.GetComponent<MoneyScript>().ChangeMoney(-100);
            moneyToCheck -= 100;
            MoneyManager.GetComponent<MoneyScript>().SetText();
            //unlocks new pattern
            int patternUnlockedNumber = BackgroundUnlocksScriptRef.UnlockPatternPartialRandom();

            if (BackgroundUnlocksScript.allBackgroundsUnlocked) {
                UnlockNewBackgroundButton.SetActive(false);
                UnlockNewBackgruondButtonBackground.SetActive(false);
            }

            //make sure the unlock button is still correctly interactible
            if (moneyToCheck < 100) {
                UnlockNewBackgroundButton.GetComponent<Button>().interactable = false;
            } else {
                UnlockNewBackgroundButton.GetComponent<Button>().interactable = true;
            }

            StartCoroutine(UnlockPatternRoutine(patternUnlockedNumber));
        }
    }

    /// <summary>
    /// Hides the name and select controls during the glow, then switches to and draws the new
    /// pattern.
    /// </summary>
    IEnumerator UnlockPatternRoutine(int patternToUnlock) {
        PatternSelectionText.SetActive(false);
        LockIcon.SetActive(false);
        SelectButton.GetComponent<Button>().interactable = false;

        if (OnNewBackgroundUnlock != null) {
            OnNewBackgroundUnlock(0);
        }

        //make the unlock button non-interactible while this is happening
        UnlockNewBackgroundButton.GetComponent<Button>().interactable = false;
        UnlockGlow.SetActive(true);
        // Together the waits last 95% of unlockRoutineLength.
        yield return new WaitForSeconds(unlockRoutineLength * 0.8f);
        yield return new WaitForSeconds(unlockRoutineLength * 0.15f);
        UnlockGlow.SetActive(false);




        //Set the new pattern selection
        currentSelection = patternToUnlock;
        BackgroundLineManagerScriptRef.selection = currentSelection;

        //go into the window and make the pattern's text visible and the select button interactible.
        PatternSelectionText.SetActive(true);
        SetPatternSelectionText(currentSelection);
        SelectButton.GetComponent<Button>().interactable = true;

        //draw the new pattern
        BackgroundLineManagerScriptRef.DrawBackgroundLines();

        // Rechecked after the wait since money may have changed meanwhile.
        if (PlayerPrefs.GetInt("money") >= 100) {
            UnlockNewBackgroundButton.GetComponent<Button>().interactable = true;
        }
        
        
    }

    public delegate void OnNewBackgroundUnlockAction(int effectNumber);
    public static event OnNewBackgroundUnlockAction OnNewBackgroundUnlock;
}

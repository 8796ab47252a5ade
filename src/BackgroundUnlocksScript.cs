using UnityEngine;

/// <summary>
/// Keeps the saved Unlocks bool array the same length as backgroundPatterns and tracks whether
/// every pattern is unlocked.
/// </summary>
public class BackgroundUnlocksScript : MonoBehaviour {

    public GameObject BackgroundLinesManager;
    public static bool allBackgroundsUnlocked = false;

    /// <summary>
    /// Checking before SetUnlocksArray still works because the check calls SetGetUnlocksArray,
    /// which resizes first.
    /// </summary>
    private void Awake() {
        CheckIfAllPatternsUnlocked();
        SetUnlocksArray();
    }

    static bool[] GetUnlocksArray() {
        return PlayerPrefsX.GetBoolArray("Unlocks");
    }

    public bool[] SetGetUnlocksArray() {
        //quickly run set floats array to check it's the correct number.
        SetUnlocksArray();
        return PlayerPrefsX.GetBoolArray("Unlocks");
    }

    //set unlocks array
    public void SetUnlocksArray() {

        bool[] Unlocks = GetUnlocksArray();

        //number of background patterns.
        int numberOfPatterns = BackgroundLinesManager.GetComponent<BackGroundLineManagerScript>().backgroundPatterns.Length;

        //if it's less than the correct amount...
        //ie adding a background
        if (Unlocks.Length < BackgroundLinesManager.GetComponent<BackGroundLineManagerScript>().backgroundPatterns.Length) {
            //add extra points at the end.
            bool[] longerArray = new bool[numberOfPatterns];
            // Existing unlocks are kept in place; new patterns at the end start locked.
            for (int i = 0; i < Unlocks.Length; i++) {
                longerArray[i] = Unlocks[i];
            }
            Unlocks = longerArray;
        } 
        //otherwise shorten the array by removing blank entries (ie, null)
        //ie removing a background pattern
        else if (Unlocks.Length > BackgroundLinesManager.GetComponent<BackGroundLineManagerScript>().backgroundPatterns.Length) {
            
            int howMany = 0;
            int i = 0;
            int j = 0;

            for (i = 0; i < BackgroundLinesManager.GetComponent<BackGroundLineManagerScript>().backgroundPatterns.Length; i++) {
                if (BackgroundLinesManager.GetComponent<BackGroundLineManagerScript>().backgroundPatterns[i] != null) {
                    howMany++;
                }
            }

            i = 0;
            bool[] shorterUnlocks = new bool[howMany];
            for (i = 0; i < BackgroundLinesManager.GetComponent<BackGroundLineManagerScript>().backgroundPatterns.Length; i++) {
                if (BackgroundLinesManager.GetComponent<BackGroundLineManagerScript>().backgroundPatterns[i] != null) {
                    // Keeps the saved flag of each pattern that is still there, counting only non-null entries.
                    shorterUnlocks[j] = Unlocks[i];
                    j++;
                }
            }
            //if some of the elements are now null, make a new, shorter array plus those elements only
            Unlocks = shorterUnlocks;
        }
        //finally make sure the first pattern is always unlocked, because a noob may get stuck on the first pattern.
        Unlocks[0] = true;
        PlayerPrefsX.SetBoolArray("Unlocks", Unlocks);
    }

    public void UnlockPattern (int patternToUnlock) {
        bool[] Unlocks = GetUnlocksArray();
        Unlocks[patternToUnlock] = true;
        PlayerPrefsX.SetBoolArray("Unlocks", Unlocks);
        // Refreshes the static flag, which is only ever set to true here, never cleared.
        CheckIfAllPatternsUnlocked();
        GooglePlayIntegrationScript.UnlockOneBackgroundAchievement();
    }

    public int UnlockPatternPartialRandom() {
        //gets all the backgrounds and finds which are locked, returns one of those
        //by unlocking one of the locked ones.
        bool[] Unlocks = GetUnlocksArray();
        //uses the length of the number of backgrounds
        int i = 0;
        int backgroundsLeftToUnlock = 0;

        if (allBackgroundsUnlocked == false) {
            //find out how many backgrounds left to unlock
            for (i = 0; i < Unlocks.Length; i++) {
                if (GetUnlockStatus(i) == false) {
                    backgroundsLeftToUnlock++;
                }
            }
            //once this is known, make a shorter array and store the indices of the locked patterns.
            int[] locksIndexRef = new int[backgroundsLeftToUnlock];
            i = 0;
            int j = 0;
            for (i = 0; i < Unlocks.Length; i++) {
                if (GetUnlockStatus(i) == false) {
                    locksIndexRef[j] = i;
                    j++;
                }
            }

            //choose one index of this array, that's the one to unlock, and call the unlockpattern function
            int numberToUnlockIndexRef = Random.Range(0, backgroundsLeftToUnlock);

            UnlockPattern(locksIndexRef[numberToUnlockIndexRef]);
            return locksIndexRef[numberToUnlockIndexRef];
        } else {
            print("All patterns unlocked. Fix unlock window script");//This should never occur; the section button should be unclickable so no window to unlock is even opened. Except when unlocking manually!
            return 0;
        }
    }

    /// <summary>
    /// Starts at 1 because pattern 0 is always unlocked.
    /// </summary>
    void CheckIfAllPatternsUnlocked() {
        bool[] Unlocks = SetGetUnlocksArray();

        int i = 1;
        bool All = true;
        for (i = 1; i < Unlocks.Length; i++) {
            if (!Unlocks[i]) { 
                All = Unlocks[i];
            }
        }
        if (All == true) {
            allBackgroundsUnlocked = true;
        }
    }

    public bool GetUnlockStatus(int patternToCheck) {
        // Every status query re-saves the array, so calling this in a loop writes preferences each
        // time.
        bool[] Unlocks = SetGetUnlocksArray();
        bool unlockStatus = Unlocks[patternToCheck];
        return unlockStatus;
    }


    /// <summary>
    /// Reads the saved array as is, without resizing to the pattern count.
    /// </summary>
    public static int CheckNumberOfUnlocks() {
        bool[] Unlocks = GetUnlocksArray();

        int i = 0;
        int count = 0;
        for (i = 0; i < Unlocks.Length; i++) {
            if (Unlocks[i] == true) {
                count += 1;
            }
        }
        return count;
    }


}

/*
 * Checks core game rules directly on the game's components: index wrapping, circle rotation
 * transitions, tutorial paging and closing, and growth of saved background unlocks. Every test
 * except the maths one begins with NewTimeScript, which resets the engine and creates a
 * TimeController with short transition times. The tests share static state such as Engine,
 * GameControlScript.transitioning and PlayerPrefsX, so the assembly attribute runs them one at a
 * time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules the jobs rest on, through the game's own classes on the engine stand-in.
public class RuleTests
{
    /// <summary>
    /// Builds a fresh engine world holding one TimeController whose four transition times are all 1
    /// second. Engine.Reset comes first so objects from an earlier test are gone before the new one
    /// is added.
    /// </summary>
    static TimeScript NewTimeScript()
    {
        Engine.Reset();
        TimeScript time = new GameObject("TimeController").AddComponent<TimeScript>();
        time.transitionTime = time.startTransitionTime = time.levelSelectTransitionTime = time.resetTransitionTime = 1;
        Engine.Step();
        return time;
    }

    [Fact]
    public void WrappingStaysInsideTheArrayBothWays()
    {
        // Index plus offset wraps modulo the length in both directions: 5+1=6 becomes 0, 0-1
        // becomes 11, 3+16=19 becomes 7, and 3-14=-11 becomes 1.
        Assert.Equal(0, MyMathsScript.nthPlusMthInArray(6, 5, 1));
        Assert.Equal(11, MyMathsScript.nthPlusMthInArray(12, 0, -1));
        Assert.Equal(7, MyMathsScript.nthPlusMthInArray(12, 3, 16));
        Assert.Equal(1, MyMathsScript.nthPlusMthInArray(12, 3, -14));
    }

    [Fact]
    public void CircleTransitionsEndAtTheirAngleAndClearTransitioning()
    {
        TimeScript time = NewTimeScript();
        CircleScript circle = new GameObject("GameCircle").AddComponent<CircleScript>();

        GameControlScript.transitioning = true;
        circle.StartCoroutine(circle.RotationTransition(15));
        // 1.2 seconds outlasts the 1-second transition time set in NewTimeScript, so the coroutine
        // has finished by the time the assertions run.
        Engine.Run(1.2f);
        Assert.Equal(15, circle.transform.eulerAngles.z, 2);
        Assert.False(GameControlScript.transitioning);

        // Level 5 stepped up wraps to level 0, 60 degrees a level.
        time.difficultyLevel = 5;
        // From level 5 the -1 step ends the circle at 240 degrees, and the +1 step after it
        // returns the circle to zero.
        circle.StartCoroutine(circle.LevelSelectTransition(-1));
        Engine.Run(1.2f);
        Assert.Equal(240, circle.transform.eulerAngles.z, 2);
        circle.StartCoroutine(circle.LevelSelectTransition(1));
        Engine.Run(1.2f);
        // Zero can read as just above 0 or just below 360 after wrapping, so both ends are
        // accepted.
        Assert.True(circle.transform.eulerAngles.z < 0.01f || circle.transform.eulerAngles.z > 359.99f);

        // Spinning at 90 for half a second moves the circle off zero, so the reset has real work
        // to do; it then ends at 300 degrees and clears transitioning, as the first transition
        // did.
        circle.SetRotationSpeed(90);
        Engine.Run(0.5f);
        Assert.NotEqual(0, circle.transform.eulerAngles.z, 1);
        GameControlScript.transitioning = true;
        circle.StartCoroutine(circle.ResetToStartTransition());
        Engine.Run(1.2f);
        Assert.Equal(300, circle.transform.eulerAngles.z, 2);
        Assert.False(GameControlScript.transitioning);

        // finished is still false right after the coroutine starts, and it becomes true once the
        // coroutine runs; the circle also ends scaled to zero.
        circle.StartCoroutine(circle.EntranceExitTransition(0));
        Assert.False(circle.finished);
        Engine.Run(1.2f);
        Assert.True(circle.finished);
        Assert.Equal(Vector3.zero, circle.transform.localScale);
    }

    [Fact]
    public void ClosingTheTutorialMarksItSeen()
    {
        NewTimeScript();
        // The window is created inactive so the pages can be assigned before the component is
        // enabled.
        GameObject window = new GameObject("TutorialWindow");
        window.SetActive(false);
        TutorialWindowScript tutorial = window.AddComponent<TutorialWindowScript>();
        tutorial.pages = new[] { new GameObject("TutorialPage0"), new GameObject("TutorialPage1") };
        window.SetActive(true);
        // Going back from the first of two pages wraps to the last, so page 1 shows and page 0
        // hides.
        tutorial.ChangePage(-1);
        Assert.True(tutorial.pages[1].activeSelf);
        Assert.False(tutorial.pages[0].activeSelf);

        // Closing hides the whole window and stores seenTutorial as true in the preferences.
        tutorial.CloseTutorial();
        Assert.False(window.activeSelf);
        Assert.True(PlayerPrefsX.GetBool("seenTutorial"));
    }

    [Fact]
    public void SavedUnlocksGrowToThePatternCountKeepingThemAndPatternZero()
    {
        NewTimeScript();
        // The saved unlocks hold two entries, and only the second is set.
        PlayerPrefsX.SetBoolArray("Unlocks", new[] { false, true });
        BackGroundLineManagerScript lines = new GameObject("BackgroundLinesManager").AddComponent<BackGroundLineManagerScript>();
        lines.backgroundPatterns = new[] { new GameObject("p0"), new GameObject("p1"), new GameObject("p2"), new GameObject("p3") };
        GameObject holder = new GameObject("BackgroundUnlocksManager");
        // The holder stays inactive while BackgroundLinesManager is assigned, so the script
        // already has the four patterns when it is enabled.
        holder.SetActive(false);
        holder.AddComponent<BackgroundUnlocksScript>().BackgroundLinesManager = lines.gameObject;
        holder.SetActive(true);

        // The array grows from 2 to 4 entries to match the patterns. Entry 1 keeps its saved
        // value, entry 0 becomes true and the new entries are false, which gives a count of two
        // unlocks.
        Assert.Equal(new[] { true, true, false, false }, PlayerPrefsX.GetBoolArray("Unlocks"));
        Assert.Equal(2, BackgroundUnlocksScript.CheckNumberOfUnlocks());
    }
}

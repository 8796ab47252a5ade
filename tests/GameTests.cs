/*
 * Plays the game scene end to end through the Play helpers. Each test starts from chosen saved
 * preferences, advances simulated time with "wait" commands, presses named buttons and uses
 * Play.Launch to fire balls frame by frame. It then checks the shown text, PlayerPrefs,
 * Social.Reports and Engine.Errors. The waits are tied to the scene's timings, so changing an
 * animation's length can break them. In these tests, 5.5 seconds from Play.Start reaches the start
 * screen, and 1.5 more lets a level step or the start of a round finish.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the game, played through the host's scenes and commands.
public class GameTests
{
    [Fact]
    public void LaunchSignsInAndLoadsTheGameScene()
    {
        Play.Start();
        Assert.NotNull(Play.Find("GameLoad"));
        Play.Do("wait 1.1");
        Assert.True(Social.localUser.authenticated);
        Assert.Null(Play.Find("GameLoad"));
        Assert.NotNull(Play.Find("GameCircle"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StartScreenShowsBestCoinsAndSavedPatternThenQuits()
    {
        // PlayerScoreLevelN is the best score of the level shown as N+1, so 12 is level 1's best.
        // "money" is the coin count and SavedPatternSelection is the chosen background pattern.
        Play.Start(("PlayerScoreLevel0", 12), ("money", 30), ("SavedPatternSelection", 2));
        Play.Do("wait 5.5");
        Assert.Equal("best 12", Play.Text("HighScoreText"));
        Assert.Equal("coins 30", Play.Text("MoneyText"));
        Assert.True(Play.Shown("MenuCircle"));
        BackGroundLineManagerScript lines = Play.Find("BackgroundLinesManager").GetComponent<BackGroundLineManagerScript>();
        Assert.Equal(2, lines.selection);
        LineMeshScript line = Play.Find("30 BackgroundLine").GetComponent<LineMeshScript>();
        // The saved pattern reached the line manager and was drawn: at least one point of this
        // line has moved off the origin.
        Assert.Contains(line.points, p => p != Vector3.zero);
        // At each bend the strip's edge is as far from the stretch coming in as from the one going out.
        Vector3[] edge = line.GetComponent<MeshFilter>().sharedMesh.vertices;
        // Only interior points have a bend on both sides. The strip's mesh holds two vertices per
        // point, and edge[2*i] is the one on one side of point i.
        for (int i = 1; i < line.points.Length - 1; i++)
        {
            Vector3 offset = edge[2 * i] - line.points[i];
            Vector3 comingIn = (line.points[i] - line.points[i - 1]).normalized, goingOut = (line.points[i + 1] - line.points[i]).normalized;
            // Removing the part along a direction leaves the distance to that stretch's line.
            // Equal distances mean the corner vertex lies on the bend's bisector. Example: a
            // right-angle bend from (1,0) to (0,1) with half-width w gives an offset of length
            // w·√2 along the diagonal, and both remainders are w. The last argument compares to 4
            // decimal places.
            Assert.Equal((offset - Vector3.Dot(offset, comingIn) * comingIn).magnitude, (offset - Vector3.Dot(offset, goingOut) * goingOut).magnitude, 4);
        }

        Play.Do("key escape");
        Assert.True(Play.Shown("QuitGameWindow"));
        Play.Do("press QuitNoButton");
        Assert.False(Play.Shown("QuitGameWindow"));
        // QuitSegment opens the quit window again, and Yes quits. That raises
        // Application.quitting, which Play turns into Play.Quit.
        Play.Do("press QuitSegment", "press QuitYesButton");
        Assert.True(Play.Quit);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LevelSelectStepsWithinTheUnlockedLevels()
    {
        // maxDifficultyLevel 1 unlocks the first two levels, and PlayerScoreLevel1 is the best
        // score of the one shown as "2".
        Play.Start(("maxDifficultyLevel", 1), ("PlayerScoreLevel1", 7));
        Play.Do("wait 5.5");
        Assert.False(Play.Shown("DecreaseLevelButton"));
        // Play.Do returns the command output, and a hidden button can't be pressed at all.
        Assert.Contains("no button or toggle named", Play.Do("press DecreaseLevelButton"));
        Play.Do("press IncreaseLevelButton", "wait 1.5");
        Assert.Equal("2", Play.Text("LevelDisplayText"));
        Assert.Equal("best 7", Play.Text("HighScoreText"));
        Assert.Equal("25 Points Unlocks Next Level ", Play.Text("ScoreTargetText"));
        Assert.False(Play.Shown("IncreaseLevelButton"));
        Assert.True(Play.Shown("DecreaseLevelButton"));
        // Only segments 7, 8 and 9 are marked for level selection at level 2. After this step the
        // circle rests at 60 degrees, checked to one decimal place.
        Assert.Equal(new[] { 7, 8, 9 }, Enumerable.Range(0, 12).Where(i => Play.Segment(i).activeLevelSelection));
        Assert.Equal(60, Play.Find("GameCircle").transform.eulerAngles.z, 1);
    }

    [Fact]
    public void AHitOnItsColourScoresFillsFiveNeighboursEachSideAndSavesTheBest()
    {
        Play.Start();
        Play.IntoRound();
        // Launch swipes each resting ball at a run of its own colour, so the first hit scores 1.
        // That is also a new best, which is saved at once.
        Assert.True(Play.Launch(() => Play.Text("ScoreText") == "score 1", 5));
        Assert.True(Play.Shown("NewHighScoreText"));
        // The hit's ghost, on its pool slot's first use, is drawn opaque in its palette colour.
        GameObject ghost = Engine.LiveObjects().Single(g => g.name == "GhostSegment(Clone)" && g.activeInHierarchy && g.GetComponent<SpriteRenderer>().color.a > 0);
        ColourPaletteScript palette = ColourPaletteScript.GetInstance();
        Assert.Equal(ghost.GetComponent<ColourScript>().GetColour() == 0 ? palette.colour0 : palette.colour1, ghost.GetComponent<SpriteRenderer>().color);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerScoreLevel0"));
        Play.Do("wait 1");
        int hit = Enumerable.Range(0, 12).OrderBy(Play.Fill).Last();
        // Fill scales radiusDiff by -5/3, so a radiusDiff of -0.12 reads as 0.2. The hit segment
        // is the fullest one.
        Assert.Equal(0.2f, Play.Fill(hit), 2);
        Assert.True(Play.Fill((hit + 5) % 12) > 0);
        Assert.True(Play.Fill((hit + 7) % 12) > 0);
        // Five neighbours each side reach (hit+5) and (hit+7) mod 12, and (hit+7) is the same as
        // (hit-5). Only the opposite segment, (hit+6), stays empty. Example: a hit on 3 fills up
        // to 8 one way and 10 the other, and leaves 9 at 0.
        Assert.Equal(0, Play.Fill((hit + 6) % 12));
    }

    [Fact]
    public void TapControlLaunchesByClickAndIgnoresSwipes()
    {
        // controlType 1 is tap control, as the settings test shows, and seenTutorial 1 keeps the
        // tutorial from opening.
        Play.Start(("controlType", 1), ("seenTutorial", 1));
        Play.Do("wait 5.5", "press PlaySegment", "wait 4");
        Assert.Contains("ball: colour", Play.Do("show"));
        Play.Do("swipe 540 960 540 1344");
        // (540, 960) is where the swipes start and where a resting ball is listed, so the ball is
        // still there after the swipe.
        Assert.Contains("at (540, 960)", Play.Do("show"));
        Play.Do("click 540 1344", "wait 0.05");
        // A click anywhere launches under tap control, and 0.05 seconds later the ball has left
        // its resting place.
        Assert.DoesNotContain("at (540, 960)", Play.Do("show"));
    }

    [Fact]
    public void LossesEndTheRoundAndOneContinueAroundResumes()
    {
        Play.Start(("money", 60), ("seenTutorial", 1));
        Play.IntoRound();
        // Aiming at the other colour ends the round with a loss.
        Assert.True(Play.Launch(() => Play.Shown("LossExplanationText"), 10, ownColour: false));
        Assert.Equal("wrong colour", Play.Text("LossExplanationText"));
        Play.Do("wait 2");
        Play.Do("press ContinueButton", "wait 1");
        // Continuing took 50 of the 60 coins.
        Assert.Equal(10, PlayerPrefs.GetInt("money"));
        Assert.False(Play.Shown("LossExplanationText"));
        Play.Do("wait 25");
        // The round resumes, and 25 seconds with no launch gives a second loss, this time by time
        // out.
        Assert.Equal("time out", Play.Text("LossExplanationText"));
        Play.Do("wait 2");
        Assert.Equal("game over", Play.Text("GameOverText"));
        Assert.False(Play.Shown("ContinueButton"));
    }

    [Fact]
    public void TheAdContinuesARound()
    {
        Play.Start(("seenTutorial", 1));
        Play.IntoRound();
        Assert.True(Play.Launch(() => Play.Shown("LossExplanationText"), 10, ownColour: false));
        Play.Do("wait 2");
        // With no coins the continue button is shown but not usable, and the ad is the only way
        // on.
        Assert.Contains("button ContinueButton (can't be used)", Play.Do("show"));
        Play.Do("press WatchAdContinueButton", "wait 1");
        Assert.False(Play.Shown("LossExplanationText"));
        Assert.True(Play.Launch(() => Play.Text("ScoreText") == "score 1", 6));
    }

    [Fact]
    public void FillingEverySegmentCompletesTheLevelAndUnlocksTheNext()
    {
        Play.Start(("seenTutorial", 1));
        Play.IntoRound();
        // Hitting own colours until every segment is full completes the level within 120 seconds
        // of play.
        Assert.True(Play.Launch(() => Play.Shown("LevelCompleteText"), 120));
        // maxDifficultyLevel counts unlocked levels beyond the first, so 1 means level 2 is open.
        Assert.Equal(1, PlayerPrefs.GetInt("maxDifficultyLevel"));
        Play.Do("wait 2", "press HomeButton", "wait 7");
        Assert.Equal("level 2 unlocked", Play.Text("LevelUpText"));
        Assert.Equal("2", Play.Text("LevelDisplayText"));
        Assert.False(Play.Shown("GameCompleteWindow"));
    }

    [Fact]
    public void BeatingTheLastLevelOpensTheGameCompleteWindow()
    {
        Play.StartCannotLose(("maxDifficultyLevel", 5), ("seenTutorial", 1));
        // StartCannotLose already waited 1.1 seconds, so 4.4 more reaches the start screen as 5.5
        // does elsewhere.
        Play.Do("wait 4.4", "press DecreaseLevelButton", "wait 1.5", "press PlaySegment", "wait 1.5");
        Assert.True(Play.Launch(() => Play.Shown("LevelCompleteText"), 150));
        Play.Do("wait 2", "press HomeButton", "wait 7");
        Assert.True(Play.Shown("GameCompleteWindow"));
        // Beating the last level sets the bool levelSixComplete in addition to opening the window.
        Assert.True(PlayerPrefsX.GetBool("levelSixComplete"));
        Play.Do("press GameCompleteCloseButton");
        Assert.False(Play.Shown("GameCompleteWindow"));
    }

    [Fact]
    public void HomeCountsTheScoreIntoCoinsAndReportsIt()
    {
        Play.Start(("money", 5), ("seenTutorial", 1));
        Play.IntoRound();
        Assert.True(Play.Launch(() => Play.Text("ScoreText") == "score 3", 15));
        Assert.True(Play.Launch(() => Play.Shown("LossExplanationText"), 10, ownColour: false));
        Play.Do("wait 2", "press HomeButton", "wait 1.2");
        string counting = Play.Text("MoneyText");
        // Coins count up from 5 over time, so after 1.2 seconds the total is somewhere between 6
        // and 7.
        Assert.True(counting == "coins 6" || counting == "coins 7", counting);
        Play.Do("wait 4");
        // At the end the score of 3 has been added in full: 5 + 3 = 8. It has also been reported
        // to level one's board.
        Assert.Equal("coins 8", Play.Text("MoneyText"));
        Assert.Equal("last 3", Play.Text("LastScoreText"));
        Assert.Contains("score 3 on LEADERBOARD_ID_LEVEL_ONE", Social.Reports);
    }

    [Fact]
    public void PauseStopsTimeAndItsMainMenuEndsTheRound()
    {
        Play.Start(("seenTutorial", 1));
        Play.IntoRound();
        Play.Do("press PauseButton");
        float paused = Time.time;
        Play.Do("wait 2");
        // While paused, Time.time does not move, even over two seconds of waiting.
        Assert.Equal(paused, Time.time);
        Assert.True(Play.Shown("PauseWindow"));
        Play.Do("key escape", "wait 0.1");
        Assert.False(Play.Shown("PauseWindow"));
        Assert.True(Time.time > paused);
        Play.Do("key escape", "press MainMenuButton", "wait 1");
        Assert.False(Play.Shown("PauseWindow"));
        // Main menu from the pause window ends the round and leaves the round-end Home button.
        Assert.True(Play.Shown("HomeButton"));
        Play.Do("press HomeButton", "wait 5");
        // The ended round scored nothing, so the last score shown is 0.
        Assert.Equal("last 0", Play.Text("LastScoreText"));
        Assert.True(Play.Shown("PlaySegment"));
    }

    [Fact]
    public void PastFifteenAtLevelFourTheRoundSpinsPulsesAndWobbles()
    {
        Play.StartCannotLose(("maxDifficultyLevel", 3), ("seenTutorial", 1));
        // maxDifficultyLevel 3 opens four levels, and the three steps go from the first to the
        // last of them.
        Play.Do("wait 4.4", "press IncreaseLevelButton", "wait 1.5", "press IncreaseLevelButton", "wait 1.5",
            "press IncreaseLevelButton", "wait 1.5", "press PlaySegment", "wait 1.5");
        // DifficultyLevelInt counts from 0, so 3 is the fourth level, the one shown as 4.
        Assert.Equal(3, TimeScript.GetInstance().DifficultyLevelInt());
        Play.Do("wait 1");
        SegmentPatternSetScript ring = Play.Find("GameCircle").GetComponent<SegmentPatternSetScript>();
        HashSet<int> patterns = new HashSet<int>();
        Transform camera = Camera.main.transform;
        // Every frame Launch records the current pattern, and it stops once the camera moves off x
        // = 0. Within 90 seconds the patterns must change at least once.
        Assert.True(Play.Launch(() => { patterns.Add(ring.currentPatternSelection); return camera.position.x != 0; }, 90));
        Assert.True(patterns.Count > 1);
        float z = Play.Find("GameCircle").transform.eulerAngles.z;
        Play.Do("wait 2");
        Assert.NotEqual(z, Play.Find("GameCircle").transform.eulerAngles.z);
        // At least one segment's radius differs from 2, which is the pulse.
        Assert.Contains(Enumerable.Range(0, 12), i => Play.Segment(i).radius != 2);
        Assert.True(int.Parse(Play.Text("ScoreText").Split(' ')[1]) > 15);
    }
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's windows and the game service, played through the host's scene and commands.
public class MenuTests
{
    /// <summary>
    /// Reads an exposed parameter of the scene's main mixer. Here -80 is the setting for off and 0
    /// for full volume.
    /// </summary>
    static float Mixer(string name)
    {
        Play.Find("AudioMixer").GetComponent<AudioMixerScript>().MainMixer.GetFloat(name, out float value);
        return value;
    }

    [Fact]
    public void SettingsSwitchControlsSoundMusicQualityAndSignIn()
    {
        Play.Start(("soundsOn", 0), ("qualitySetting", 2));
        Play.Do("wait 5.5");
        // soundsOn 0 leaves sound effects off from the start, and the saved qualitySetting 2 is
        // applied at launch.
        Assert.Equal(-80, Mixer("sfxVolume"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());

        Play.Do("press SettingsSegment", "press ControlTypeButton");
        Assert.Equal("tap", Play.Text("ControlTypeText"));
        // One press switches from the default swipe control to tap, which is saved as 1.
        Assert.Equal(1, SettingsWindowScript.CheckCurrentControlType());
        Play.Do("press SoundToggle", "press MusicToggle");
        // Each toggle flips its setting: sound goes from off to on at 0, and music from on to off
        // at -80.
        Assert.Equal(0, Mixer("sfxVolume"));
        Assert.Equal(-80, Mixer("musicVolume"));
        Assert.False(SettingsWindowScript.CheckCurrentMusicSetting());

        Play.Do("press QualityButton", "set QualitySlider 5", "press QualityBackButton");
        // The slider's value 5 becomes the quality level once the panel is closed.
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.Equal("high quality", Play.Text("QualityText"));
        Play.Do("press QualityButton");
        Assert.Equal(0, PlayerPrefs.GetInt("qualitySetting"));
        Assert.Equal("low quality", Play.Text("QualityText"));

        Assert.Equal("sign out", Play.Text("SignInOutText"));
        Play.Do("press SignInOutButton");
        Assert.False(Social.localUser.authenticated);
        Assert.Equal("sign in", Play.Text("SignInOutText"));
        Play.Do("press SignInOutButton");
        Assert.Equal("sign out", Play.Text("SignInOutText"));

        Play.Do("press CreditsButton");
        Assert.True(Play.Shown("CreditsText"));
        // This press signs out again, so the window's text reads "sign in" before it closes.
        Play.Do("press CreditsBackButton", "press SignInOutButton", "press SettingsCloseButton");
        Assert.False(Play.Shown("SettingsWindow"));

        // A window gone with its scene hears no later sign-in.
        Text gone = Play.Find("SignInOutText").GetComponent<Text>();
        // The new launch signs in again, but the text of the window from the old scene stays as it
        // was.
        Play.Start();
        Play.Do("wait 1.1");
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("sign in", gone.text);
    }

    [Fact]
    public void HelpShowsTheTextOfTheControlType()
    {
        Play.Start();
        Play.Do("wait 5.5", "press HelpButton");
        // With the default swipe control the help window shows only the swipe text.
        Assert.True(Play.Shown("SwipeHelpText"));
        Assert.False(Play.Shown("TapHelpText"));
        Play.Do("press HelpCloseButton", "press SettingsSegment", "press ControlTypeButton", "press SettingsCloseButton", "press HelpButton");
        // After switching to tap in the settings, help shows only the tap text.
        Assert.True(Play.Shown("TapHelpText"));
        Assert.False(Play.Shown("SwipeHelpText"));
        Play.Do("press HelpCloseButton");
        Assert.False(Play.Shown("ControlTextWindow"));
    }

    [Fact]
    public void UnlocksBrowseSpendAndSelectPatterns()
    {
        Play.Start(("money", 250), ("seenTutorial", 1), ("maxDifficultyLevel", 1));
        Play.Do("wait 5.5", "press IncreaseLevelButton", "wait 1.5");
        // Keeps the ring as the show command lists it, between "circle" and the first "button", to
        // compare after the unlocks window closes.
        string ring = Play.Do("show").Split("circle")[1].Split("button")[0];
        // With 250 coins the Backgrounds button shows its can-unlock sprite.
        Assert.Contains("button BackgroundsButton [BackgroundsCanUnlockSprite]", Play.Do("show"));
        Play.Do("press BackgroundsButton", "wait 2.5", "press NextPatternButton");
        Assert.Equal("wave", Play.Text("PatternSelectionText"));
        Assert.True(Play.Shown("LockIcon"));
        // A locked pattern can be browsed but not selected.
        Assert.Contains("SelectPatternButton (can't be used)", Play.Do("show"));

        Play.Do("press UnlockPatternButton");
        Assert.True(Play.Shown("UnlockGlow"));
        // The unlock cost 100 of the 250 coins, and the one-background achievement was reported at
        // full progress.
        Assert.Equal(150, PlayerPrefs.GetInt("money"));
        Assert.Contains("achievement ACHIEVEMENT_ID_UNLOCK_ONE_BACKGROUND at 100", Social.Reports);
        Play.Do("wait 1");
        BackGroundLineManagerScript lines = Play.Find("BackgroundLinesManager").GetComponent<BackGroundLineManagerScript>();
        // The unlocked pattern is now the line manager's selection. Two are unlocked: the one open
        // from the start and this one.
        Assert.Equal(2, BackgroundUnlocksScript.CheckNumberOfUnlocks());
        Assert.True(PlayerPrefsX.GetBoolArray("Unlocks")[lines.selection]);
        Play.Do("press SelectPatternButton");
        Assert.Equal(lines.selection, PlayerPrefs.GetInt("SavedPatternSelection"));

        Play.Do("press UnlockPatternButton", "wait 1");
        Assert.Contains("UnlockPatternButton (can't be used)", Play.Do("show"));
        // After a second unlock the button can't be used, and the Backgrounds button loses its
        // can-unlock sprite.
        Assert.Contains("button BackgroundsButton [BackgroundsSprite]", Play.Do("show"));
        Play.Do("press UnlocksCloseButton", "wait 2");
        Assert.False(Play.Shown("UnlocksWindow"));
        // Closing undoes the unlock animation, so the level select is back and the next round can be completed.
        Assert.Equal(ring, Play.Do("show").Split("circle")[1].Split("button")[0]);
        Assert.Equal("2", Play.Text("LevelDisplayText"));
        Assert.True(Play.Shown("DecreaseLevelButton"));
        Play.Do("press PlaySegment", "wait 1.5");
        Assert.True(Play.Launch(() => Play.Shown("LevelCompleteText"), 120));
    }

    [Fact]
    public void TheLastUnlockTakesTheUnlockButtonAway()
    {
        // 300 coins pay for the two unlocks below at the 100 each seen in the other test.
        Play.Start(("money", 300));
        // Saved when there was a fifth pattern: the four still there keep their flags.
        PlayerPrefsX.SetBoolArray("Unlocks", new[] { true, false, true, false, true });
        Play.Do("wait 5.5");
        Assert.Equal(new[] { true, false, true, false }, PlayerPrefsX.GetBoolArray("Unlocks"));
        Play.Do("press BackgroundsButton", "wait 2.5");
        for (int i = 0; i < 2; i++) Play.Do("press UnlockPatternButton", "wait 1");
        // Two presses unlock the two patterns still locked. Unlocking them sets the static flag,
        // and the button is then hidden.
        Assert.True(BackgroundUnlocksScript.allBackgroundsUnlocked);
        Assert.False(Play.Shown("UnlockPatternButton"));
        Assert.Equal(new[] { true, true, true, true }, PlayerPrefsX.GetBoolArray("Unlocks"));
    }

    [Fact]
    public void TheTutorialPagesClosesAndStaysSeen()
    {
        Play.Start();
        Play.Do("wait 5.5", "press PlaySegment", "wait 1.5");
        Assert.True(Play.Shown("TutorialPage1"));
        Play.Do("press TutorialBackButton");
        // Back from the first page wraps round to the last, the third. Next twice from there goes
        // through page 1 to page 2.
        Assert.True(Play.Shown("TutorialPage3"));
        Play.Do("press TutorialNextButton", "press TutorialNextButton");
        Assert.True(Play.Shown("TutorialPage2"));
        Play.Do("press TutorialCloseButton", "press PauseButton", "press MainMenuButton", "wait 1", "press HomeButton", "wait 6",
            "press PlaySegment", "wait 1.5");
        // Closing the tutorial marks it seen, so the next round, after the menu round trip, opens
        // without it.
        Assert.False(Play.Shown("TutorialWindow"));
    }

    [Fact]
    public void GooglePlayButtonsShowWhatWasReportedOrSignInFirst()
    {
        // maxDifficultyLevel 2 means level two has been beaten, and PlayerScoreLevel1 is its best
        // score.
        Play.Start(("maxDifficultyLevel", 2), ("PlayerScoreLevel1", 9));
        Play.Do("wait 5.5", "press GooglePlaySignOutButton");
        Assert.False(Social.localUser.authenticated);
        // Clearing the list leaves only what is reported after the coming sign-in.
        Social.Reports.Clear();
        Play.Do("press AchievementsButton");
        Assert.True(Social.localUser.authenticated);
        // Pressing a game-service button while signed out signs in first. On sign-in, the beaten
        // level's achievement and its best score are reported.
        Assert.Contains("achievement ACHIEVEMENT_ID_LEVEL_TWO_COMPLETE at 100", Social.Reports);
        Assert.Contains("score 9 on LEADERBOARD_ID_LEVEL_TWO", Social.Reports);

        TextWriter console = Console.Out;
        StringWriter shown = new StringWriter();
        Console.SetOut(shown);
        try { Play.Do("press AchievementsButton", "press LevelLeaderboardButton", "press LeaderboardsButton"); }
        finally { Console.SetOut(console); }
        Assert.Contains("achievements:", shown.ToString());
        // The level leaderboard is level one's, the level the start screen shows here.
        Assert.Contains("leaderboard LEADERBOARD_ID_LEVEL_ONE:", shown.ToString());
        Assert.Contains("leaderboards:", shown.ToString());
    }

    [Fact]
    public void TextHelpersFollowTheirTextAndLevelAndArrowsTakeTheOppositeColour()
    {
        Play.Start(("maxDifficultyLevel", 1));
        Play.Do("wait 5.5");
        Play.Find("HighScoreText").GetComponent<RectTransform>().sizeDelta = new Vector2(320, 90);
        Play.Do("wait 0.1");
        // After one frame the background has taken on the text's new width.
        Assert.Equal(320, Play.Find("HighScoreTextBackground").GetComponent<RectTransform>().sizeDelta.x);

        GameObject arrow = Play.Find("IncreaseLevelButton");
        int segment = arrow.GetComponent<ColourHighLightScript>().objectToMatchColour.GetComponent<SegmentScript>().colour;
        // Each level arrow takes the colour opposite to the segment it matches, and its image
        // shows that palette colour. The red channel is compared to 3 decimal places.
        Assert.Equal(segment == 0 ? 1 : 0, arrow.GetComponent<ColourScript>().GetColour());
        Color expected = segment == 0 ? ColourPaletteScript.GetInstance().colour1 : ColourPaletteScript.GetInstance().colour0;
        Assert.Equal(expected.r, arrow.GetComponent<Image>().color.r, 3);
        Play.Do("press IncreaseLevelButton", "wait 1.5");
        Assert.Equal("2", Play.Text("LevelDisplayText"));
        Assert.Equal("25 Points Unlocks Next Level ", Play.Text("ScoreTargetText"));
    }
}

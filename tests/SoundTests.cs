/*
 * Drives whole play sessions through Play, using starting preferences, timed waits and button
 * presses, and checks which clip each named AudioSource is playing and at what volume. Source and
 * Playing look a player up by object name, so every assertion is keyed by the scene's player
 * names. The tests cover menu music fading, the layered level tracks, the game-over music after a
 * loss, and the one-shot effects tied to buttons and in-round events.
 */
using UnityEngine;
using Xunit;

// The music and effects of AudioManagerScript, read as `show` lists them.
public class SoundTests
{
    static AudioSource Source(string name) => Play.Find(name).GetComponent<AudioSource>();
    /// <summary>
    /// Returns the name of the clip a player is sounding, or null when it is stopped, so a stopped
    /// player and a wrong clip both fail an Equal check.
    /// </summary>
    static string Playing(string name) => Source(name).isPlaying ? Source(name).clip.name : null;

    [Fact]
    public void MenuMusicFadesInLoopsAndFadesOutForARound()
    {
        Play.Start(("seenTutorial", 1));
        // 1.5 seconds in, the first-play clip sounds at a volume between 0.1 and 0.7 while still
        // fading in. Five seconds later the main loop has taken over at its full 0.8.
        Play.Do("wait 1.5");
        Assert.Equal("MainMenuMusicFirstPlay", Playing("MainMenuMusicPlayer"));
        Assert.InRange(Source("MainMenuMusicPlayer").volume, 0.1f, 0.7f);
        Play.Do("wait 5");
        Assert.Equal("MainMenuMusicMainLoop", Playing("MainMenuMusicPlayer"));
        Assert.Equal(0.8f, Source("MainMenuMusicPlayer").volume);
        // Starting a round silences the menu music within 1.5 seconds. Going home through pause
        // and the main menu brings back the main loop rather than the first-play clip.
        Play.Do("press PlaySegment", "wait 1.5");
        Assert.Null(Playing("MainMenuMusicPlayer"));
        Play.Do("press PauseButton", "press MainMenuButton", "wait 1", "press HomeButton", "wait 4");
        Assert.Equal("MainMenuMusicMainLoop", Playing("MainMenuMusicPlayer"));
    }

    [Fact]
    public void LevelLayersStartTogetherAndTheirEventsFadeThemUp()
    {
        Play.StartCannotLose(("maxDifficultyLevel", 3), ("seenTutorial", 1));
        // Each level press is followed by 1.5 seconds so its transition ends before the next
        // press; three presses reach level 3.
        Play.Do("wait 4.4", "press IncreaseLevelButton", "wait 1.5", "press IncreaseLevelButton", "wait 1.5",
            "press IncreaseLevelButton", "wait 1.5", "press PlaySegment", "wait 3");
        Assert.Equal(3, TimeScript.GetInstance().DifficultyLevelInt());
        Assert.Equal("LevelMusic3", Playing("LevelMusicPlayer"));
        // The base level track plays at volume 1, while the three layer tracks start with it at
        // volume 0.
        Assert.Equal(1, Source("LevelMusicPlayer").volume);
        foreach (string layer in new[] { "Spin", "Pulse", "Wobble" })
        {
            Assert.Equal(layer + "Music3", Playing(layer + "MusicPlayer"));
            Assert.Equal(0, Source(layer + "MusicPlayer").volume);
        }
        // Play.Launch must return true for the Wobble layer rising above 0, with 90 as its bound.
        // 1.1 seconds later, all three layers stand at 0.8.
        Assert.True(Play.Launch(() => Source("WobbleMusicPlayer").volume > 0, 90));
        Play.Do("wait 1.1");
        Assert.Equal(0.8f, Source("SpinMusicPlayer").volume);
        Assert.Equal(0.8f, Source("PulseMusicPlayer").volume);
        Assert.Equal(0.8f, Source("WobbleMusicPlayer").volume);
    }

    [Fact]
    public void EndingsFadeTheLayersOutAndStartTheGameOverMusicUntilTheNextRound()
    {
        Play.Start(("maxDifficultyLevel", 1), ("seenTutorial", 1));
        Play.Do("wait 5.5", "press IncreaseLevelButton", "wait 1.5", "press PlaySegment", "wait 3");
        Assert.Equal("SpinMusic1", Playing("SpinMusicPlayer"));
        // The round is expected to end with LossExplanationText shown. The loss plays a
        // wrong-colour effect and the game-over music, and it stops the ring-shrink and
        // circle-spin players.
        Assert.True(Play.Launch(() => Play.Shown("LossExplanationText"), 10, ownColour: false));
        Assert.Contains("WrongColourSoundEffects", Playing("WrongColourEffectsPlayer"));
        Assert.Equal("GameOverMusic", Playing("GameOverMusicPlayer"));
        Assert.Null(Playing("RingShrinkAudioPlayer"));
        Assert.Null(Playing("InGameCircleSpinAudioPlayer"));
        // 1.1 seconds later, the level and Spin tracks have faded out and stopped.
        Play.Do("wait 1.1");
        Assert.Null(Playing("LevelMusicPlayer"));
        Assert.Null(Playing("SpinMusicPlayer"));
        // Continuing through the watch-ad button stops the game-over music and restarts the level
        // 1 track.
        Play.Do("wait 1", "press WatchAdContinueButton", "wait 2.5");
        Assert.Null(Playing("GameOverMusicPlayer"));
        Assert.Equal("LevelMusic1", Playing("LevelMusicPlayer"));
    }

    [Fact]
    public void EffectsPlayOnTheirEvents()
    {
        // Money starts at 200 and seenTutorial is left unset, so the round below opens on the
        // tutorial and is moved through with its buttons.
        Play.StartCannotLose(("money", 200), ("maxDifficultyLevel", 1));
        Assert.Equal("StartGameEffects0", Playing("StartGameEffectsAudioPlayer"));
        Play.Do("wait 4.4", "press IncreaseLevelButton");
        Assert.Equal("LevelSelectEffects1", Playing("LevelSelectEffectsAudioPlayer"));
        Assert.Equal("ButtonPressEffect", Playing("ButtonPressEffectsAudioPlayer"));
        Play.Do("wait 1.5", "press DecreaseLevelButton");
        Assert.Equal("LevelSelectEffects0", Playing("LevelSelectEffectsAudioPlayer"));
        Play.Do("wait 1.5", "press HelpButton");
        Assert.Equal("OpenMenuEffect", Playing("MainMenuOpenCloseEffectsPlayer"));
        Play.Do("press HelpCloseButton");
        Assert.Equal("CloseMenuEffect", Playing("MainMenuOpenCloseEffectsPlayer"));

        Play.Do("press IncreaseLevelButton", "wait 1.5", "press PlaySegment");
        Assert.Contains("StartMainGameEffects", Playing("StartMainGameEffectsPlayer"));
        Play.Do("wait 1.5", "press TutorialNextButton");
        Assert.Equal("BackgroundSelectionEffects1", Playing("BackgroundSelectionEffectsAudioPlayer"));
        Play.Do("press TutorialCloseButton");
        // After the tutorial closes, a ball launch is awaited while the ring-shrink effect plays.
        // The first hit, awaited with a bound of 1, also plays high-score effect 0.
        Assert.True(Play.Launch(() => Playing("BallLaunchEffectsPlayer") != null, 10));
        Assert.Equal("RingShrinkSoundEffect", Playing("RingShrinkAudioPlayer"));
        Assert.True(Play.Launch(() => Playing("HitSoundEffectsPlayer") != null, 1));
        Assert.Equal("NewHighScoreEffects0", Playing("NewHighScoreEffectsAudioPlayer"));
        // Level completion is awaited, and 0.55 seconds later a text-entrance effect sounds.
        Assert.True(Play.Launch(() => Playing("LevelCompleteEffectsPlayer") != null, 120));
        Play.Do("wait 0.55");
        Assert.Contains("TextEntranceTransitionsSoundEffects0", Playing("TextEntranceTransitionsAudioPlayer"));
        Play.Do("wait 1.5", "press HomeButton", "wait 1.5");
        Assert.Equal("CoinEffect", Playing("CoinEffectsAudioPlayer"));
        Play.Do("wait 5");
        // Only the clip name is checked here, since the player may already have stopped; the start
        // effect has moved on to clip 1.
        Assert.Equal("StartGameEffects1", Source("StartGameEffectsAudioPlayer").clip.name);

        Play.Do("wait 2", "press BackgroundsButton", "wait 2.5", "press PreviousPatternButton");
        Assert.Equal("BackgroundSelectionEffects0", Playing("BackgroundSelectionEffectsAudioPlayer"));
        // Unlocking a pattern plays the unlock effect and the coin effect together.
        Play.Do("press UnlockPatternButton");
        Assert.Equal("NewBackgroundUnlockEffect", Playing("NewBackgroundUnlockEffectsAudioPlayer"));
        Assert.Equal("CoinEffect", Playing("CoinEffectsAudioPlayer"));
    }

    [Fact]
    public void FillingABeatenLevelEmptiesTheSegmentsWithItsSound()
    {
        Play.StartCannotLose(("maxDifficultyLevel", 1), ("seenTutorial", 1));
        // The round is played without changing the level, and the segments-empty effect is
        // expected in place of LevelCompleteText.
        Play.Do("wait 4.4", "press PlaySegment", "wait 1.5");
        Assert.True(Play.Launch(() => Playing("SegmentsEmptyEffectAudioPlayer") != null, 120));
        Assert.False(Play.Shown("LevelCompleteText"));
        // The score is the second space-separated word of ScoreText; for example, "Score 12" gives
        // 12, which meets the minimum of 12.
        Assert.True(int.Parse(Play.Text("ScoreText").Split(' ')[1]) >= 12);
    }
}

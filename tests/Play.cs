using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Drives the host's scenes as a player would, through the host's own commands.
static class Play
{
    public static bool Quit;

    static Play() { Application.quitting += () => Quit = true; }

    /// <summary>A fresh start of the program with these saved preferences, the splash then the game scene.</summary>
    public static void Start(params (string key, int value)[] prefs)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Quit = false;
        // The game's statics, as a new program has them.
        BackgroundUnlocksScript.allBackgroundsUnlocked = false;
        GameControlScript.transitioning = false;
        foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
        Scenes.Start();
    }

    /// <summary>As Start, into the game scene with the scene's impossibleToLose on, so any ball scores.</summary>
    public static void StartCannotLose(params (string key, int value)[] prefs)
    {
        Start(prefs);
        Do("wait 1.1");
        Find("TimeController").GetComponent<TimeScript>().impossibleToLose = true;
    }

    public static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string c in commands) Commands.Execute(c, output);
        return output.ToString();
    }

    public static GameObject Find(string name) => Engine.LiveObjects().FirstOrDefault(g => g.name == name);
    public static bool Shown(string name) => Find(name) is GameObject g && g.activeInHierarchy;
    public static string Text(string name) => Shown(name) ? Find(name).GetComponent<Text>().text : null;
    public static SegmentScript Segment(int i) => Find("GameSegment" + i).GetComponent<SegmentScript>();
    public static float Fill(int i) => -Segment(i).FillSegment.GetComponent<SegmentMeshScript>().radiusDiff * 5f / 3f;

    static GameObject[] Balls() =>
        Engine.LiveObjects().Where(g => g.activeInHierarchy && g.GetComponent<BallScript>() != null).ToArray();

    static string Colours() => string.Concat(Enumerable.Range(0, 12).Select(i => Segment(i).colour));

    /// <summary>
    /// Launches each resting ball by swipe at the middle of a run of three segments of its own
    /// colour (or of the other colour), once no ball flies and the colours have held three frames,
    /// until done or the time runs out.
    /// </summary>
    public static bool Launch(Func<bool> done, float seconds, bool ownColour = true)
    {
        string seen = null;
        int steady = 0;
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Engine.Step();
            if (done()) return true;
            GameObject[] balls = Balls();
            GameObject ball = balls.FirstOrDefault(b => b.transform.position.magnitude < 0.01f);
            string colours = Colours() + balls.Length;
            steady = colours == seen ? steady + 1 : 0;
            seen = colours;
            if (ball == null || steady < 3 || balls.Any(b => b.GetComponent<Rigidbody2D>().velocity.magnitude > 0)) continue;
            int colour = ball.GetComponent<ColourScript>().GetColour();
            Func<int, bool> fits = i => (Segment((i + 12) % 12).colour == colour) == ownColour;
            int target = Enumerable.Range(0, 12).FirstOrDefault(i => fits(i) && fits(i - 1) && fits(i + 1), -1);
            if (target < 0) continue;
            Vector2 p = Commands.ToScreen(Segment(target).transform.position);
            Do($"swipe 540 960 {p.x} {p.y}");
            steady = 0;
        }
        return false;
    }

    /// <summary>From the start of the game scene, into a round with the tutorial closed.</summary>
    public static void IntoRound()
    {
        Do("wait 5.5", "press PlaySegment", "wait 1.5");
        if (Shown("TutorialWindow")) Do("press TutorialCloseButton");
    }
}

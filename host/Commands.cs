/*
 * Runs one typed command against the live game. Execute splits the line and tries each command
 * whose guard fits the word count and argument form; anything else gets an unknown-command line.
 * Key, click and swipe queue input through Engine and then step it, so the game reacts before the
 * next command is read. Press and set act on the first active object that has the name and the
 * component, found by OnScreen. Show prints the clock and a line for each visible element it
 * recognises, turning world positions into pixels with ToScreen, which reads the main camera's
 * orthographic size.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands: game time, buttons, toggles, sliders, Escape, clicks, swipes and what the
/// screen shows. The screen is 1080 × 1920 pixels, the origin at its bottom left.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command; false when it asks to quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Splitting on spaces and tabs with empty entries removed lets any run of whitespace
        // separate words. A blank or all-space line gives no words and is accepted silently.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // Every word after the first is parsed as a float up front, and one non-number makes the
        // whole array null. So "click 540 960" yields [540, 960], while "press PlaySegment" yields
        // null; cases that take a name test the words instead.
        float[] numbers = Numbers(words);
        switch (words[0])
        {
            // Each guard checks the argument count, so a command with the wrong arguments, like
            // "quit now" or "click 540", matches no case and reaches the unknown-command line.
            case "quit" when words.Length == 1:
                return false;
            case "show" when words.Length == 1:
                Show(output);
                return true;
            // A negative time is refused, while "wait 0" still reaches Engine.Run.
            case "wait" when numbers != null && numbers.Length == 1 && numbers[0] >= 0:
                Engine.Run(numbers[0]);
                return true;
            case "key" when words.Length == 2 && words[1] == "escape":
                Engine.PressKey(KeyCode.Escape);
                Engine.Step();
                return true;
            case "click" when numbers != null && numbers.Length == 2:
                Engine.MouseDown(new Vector3(numbers[0], numbers[1], 0));
                Engine.Step();
                return true;
            case "swipe" when numbers != null && numbers.Length == 4:
                Swipe(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]));
                return true;
            case "press" when words.Length == 2:
                Press(words[1], output);
                return true;
            // The value is parsed in the guard itself because Numbers fails on the slider name;
            // the name word is never checked for form.
            case "set" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                Set(words[1], value, output);
                return true;
        }
        output.WriteLine("unknown command: " + line.Trim());
        return true;
    }

    static float[] Numbers(string[] words)
    {
        // A command with no arguments gets an empty array, not null, so "wait" alone fails its
        // length test rather than the null test.
        float[] numbers = new float[words.Length - 1];
        for (int i = 1; i < words.Length; i++)
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1])) return null;
        return numbers;
    }

    // A touch that begins at from, moves there over four frames and ends there.
    static void Swipe(Vector2 from, Vector2 to)
    {
        Engine.Touch(TouchPhase.Began, from);
        Engine.Step();
        for (int i = 1; i <= 4; i++)
        {
            // The fraction i / 4 goes 0.25, 0.5, 0.75, 1. A swipe from (0, 0) to (400, 0) moves
            // through x 100, 200, 300 and 400, so the last move already sits on the end point.
            Engine.Touch(TouchPhase.Moved, from + (to - from) * (i / 4f));
            Engine.Step();
        }
        Engine.Touch(TouchPhase.Ended, to);
        Engine.Step();
    }

    /// <summary>
    /// Returns the first match in Engine.LiveObjects order. An object of that name that lacks the
    /// component, or is inactive in its hierarchy, is passed over; null means none fits.
    /// </summary>
    static T OnScreen<T>(string name) where T : Component
    {
        foreach (GameObject g in Engine.LiveObjects())
            if (g.name == name && g.activeInHierarchy && g.GetComponent<T>() != null) return g.GetComponent<T>();
        return null;
    }

    static void Press(string name, TextWriter output)
    {
        Button button = OnScreen<Button>(name);
        Toggle toggle = OnScreen<Toggle>(name);
        // The button and toggle are looked up independently, so a usable button wins, and an
        // unusable button still lets a usable toggle of the same name flip. Setting isOn raises
        // the toggle's onValueChanged in Unity UI, as a tap would.
        if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        else if (toggle != null && toggle.enabled && toggle.interactable) toggle.isOn = !toggle.isOn;
        else if (button != null || toggle != null) output.WriteLine(name + " can't be used now");
        else output.WriteLine("no button or toggle named " + name + " on screen");
    }

    static void Set(string name, float value, TextWriter output)
    {
        Slider slider = OnScreen<Slider>(name);
        // Setting Slider.value clamps it to the slider's range, rounds it when wholeNumbers is on,
        // and raises onValueChanged. "set QualitySlider 7.4" on the quality slider built in Scenes
        // ends at 5.
        if (slider != null && slider.enabled && slider.interactable) slider.value = value;
        else if (slider != null) output.WriteLine(name + " can't be used now");
        else output.WriteLine("no slider named " + name + " on screen");
    }

    /// <summary>The screen pixel that a world point shows at, through the main camera.</summary>
    public static Vector2 ToScreen(Vector3 world)
    {
        Camera camera = Camera.main;
        // Subtracting the camera position and undoing its rotation gives the point in camera
        // space. Its z is then ignored, as in an orthographic view whose half-height is
        // orthographicSize and whose half-width is that times the aspect.
        Vector3 local = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
        float aspect = (float)Screen.width / Screen.height;
        // With the Scenes camera at (0, 0, -10), size 5, on 1080 × 1920: the aspect is 0.5625 and
        // the half-width 2.8125, so world (2, 0, 0) maps to ((2 / 2.8125 + 1) / 2 × 1080, (0 / 5 +
        // 1) / 2 × 1920) = (924, 960).
        return new Vector2((local.x / (camera.orthographicSize * aspect) + 1) / 2 * Screen.width,
                           (local.y / camera.orthographicSize + 1) / 2 * Screen.height);
    }

    static string Pixel(Vector3 world)
    {
        Vector2 p = ToScreen(world);
        return "(" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ")";
    }

    /// <summary>
    /// Adding 0f turns a negative zero into positive zero, so it prints "0", not "-0". The format
    /// keeps at most two decimals, so 2.5 prints "2.5" and 3 prints "3".
    /// </summary>
    static string Number(float f) => (f + 0f).ToString("0.##", CultureInfo.InvariantCulture);

    public static void Show(TextWriter output)
    {
        output.WriteLine("time " + Number(Time.time));
        foreach (GameObject g in Engine.LiveObjects())
        {
            // Inactive objects and objects under an inactive parent are left out, matching what
            // OnScreen can find.
            if (!g.activeInHierarchy) continue;
            if (g.GetComponent<Text>() is Text text && text.enabled) output.WriteLine("text " + g.name + ": " + text.text);
            Image image = g.GetComponent<Image>();
            string sprite = image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "";
            // A button line carries its sprite name. An image without a button gets its own line
            // only when it has a sprite.
            if (g.GetComponent<Button>() is Button button)
                output.WriteLine("button " + g.name + sprite + (button.enabled && button.interactable ? "" : " (can't be used)"));
            else if (sprite != "") output.WriteLine("image " + g.name + sprite);
            // A toggle is marked unusable from interactable alone.
            if (g.GetComponent<Toggle>() is Toggle toggle)
                output.WriteLine("toggle " + g.name + ": " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : " (can't be used)"));
            if (g.GetComponent<Slider>() is Slider slider) output.WriteLine("slider " + g.name + ": " + Number(slider.value));
            if (g.GetComponent<SegmentPatternSetScript>() is SegmentPatternSetScript ring)
            {
                output.WriteLine("circle " + g.name + ": z " + Number(g.transform.eulerAngles.z));
                for (int i = 0; i < ring.segments.Length; i++)
                {
                    SegmentScript s = ring.segments[i].GetComponent<SegmentScript>();
                    // Fill is the fill mesh's radiusDiff negated and scaled by 5/3. A radiusDiff
                    // of -0.6, the segmentThickness Scenes gives each segment, prints 1, and -0.3
                    // prints 0.5.
                    float fill = -s.FillSegment.GetComponent<SegmentMeshScript>().radiusDiff * 5f / 3f;
                    output.WriteLine("  segment " + i + ": colour " + s.colour + ", fill " + Number(fill) + ", at " + Pixel(s.transform.position));
                }
            }
            if (g.GetComponent<BackGroundLineManagerScript>() is BackGroundLineManagerScript lines)
                output.WriteLine("background: " + lines.backgroundPatterns[lines.selection].GetComponent<BackgroundPatternsScript>().patternName);
            if (g.GetComponent<AudioMixerScript>() is AudioMixerScript mixer)
                foreach (var value in mixer.MainMixer.values) output.WriteLine("mixer " + value.Key + ": " + Number(value.Value));
            if (g.GetComponent<BallScript>() != null)
                output.WriteLine("ball: colour " + g.GetComponent<ColourScript>().GetColour() + ", at " + Pixel(g.transform.position));
            // A ghost at alpha 0 is skipped; ghosts are made at alpha 0.
            if (g.GetComponent<GhostSegmentScript>() != null && g.GetComponent<SpriteRenderer>().color is Color c && c.a > 0)
                output.WriteLine("ghost: colour (" + Number(c.r) + ", " + Number(c.g) + ", " + Number(c.b) + "), alpha " + Number(c.a) + ", at " + Pixel(g.transform.position));
            // The world radius becomes pixels by measuring one world unit to the right on screen.
            // With the Scenes camera that unit is 192 pixels, so radius 2 prints 384. An empty
            // mesh prints nothing.
            if (g.GetComponent<LineRendererScript>() != null && g.GetComponent<MeshFilter>().sharedMesh is Mesh shrinking && shrinking.vertices.Length > 0)
                output.WriteLine("shrinking ring: radius " + Number(g.GetComponent<SegmentMeshScript>().radius * (ToScreen(g.transform.position + Vector3.right) - ToScreen(g.transform.position)).magnitude));
            // Only sources playing at this moment print.
            if (g.GetComponent<AudioSource>() is AudioSource source && source.isPlaying)
                output.WriteLine("sound " + g.name + ": " + source.clip.name + ", volume " + Number(source.volume));
        }
    }
}

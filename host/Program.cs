using System;
using UnityEngine;

/// <summary>
/// Plays the game from typed commands, one a line, with PlayerPrefs kept in ./playerprefs.txt.
/// </summary>
public static class Program
{
    public static void Main()
    {
        PlayerPrefs.UseFile("playerprefs.txt");
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            if (!Commands.Execute(line, Console.Out)) break;
        PlayerPrefs.Save();
    }
}

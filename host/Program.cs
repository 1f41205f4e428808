/*
 * Turns lines of text into input for the game. Main reads the two flags, builds the scene through
 * Engine.LoadScene, then splits each non-blank line on spaces and hands it to Run. Run only sets
 * key, button, mouse or touch state for the next frame, with two exceptions: click and tap advance
 * one frame after pressing and one after releasing, and wait advances frames and prints Status,
 * which reads the live scene afresh each time. A malformed number or a missing word is reported on
 * standard error and skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the engine host's part. Loads the scene, reads one command a line from standard
/// input (press, release, click, tap, touch, lift, wait), runs the frames and prints a status line
/// after each wait, until the input ends or the game quits.
/// </summary>
public static class Program {
    /// <summary>
    /// Kept between commands so that lift ends the finger where the last touch or tap put it;
    /// before either of those, it is the origin.
    /// </summary>
    static Vector2 touchPosition;

    public static void Main(string[] args) {
        RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        int skipWaves = 0;
        // The bound i + 1 < args.Length pairs each flag with the word after it, so a flag in last
        // place is ignored; a bad platform name or count throws before any scene exists.
        for (int i = 0; i + 1 < args.Length; i++) {
            if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
            else if (args[i] == "--skip-waves") skipWaves = int.Parse(args[++i]);
        }
        Engine.LoadScene(() => Scene.Build(platform, skipWaves));
        string line;
        // quit is tested before each read, so no input is consumed after the game quits.
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Only parse errors and missing words are caught: "wait" alone indexes words[1], is
            // reported, and the next line still runs.
            try {
                Run(words);
            } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.Error.WriteLine("bad command: " + line);
            }
        }
    }

    static void Run(string[] words) {
        switch (words[0]) {
            case "press":
            case "release":
                KeyCode key;
                // A word that parses as a KeyCode presses a key, and anything else presses a named
                // button; numeric words parse too, so "press 27" is key 27.
                if (Enum.TryParse(words[1], out key)) Input.SetKey(key, words[0] == "press");
                else Input.SetButton(words[1], words[0] == "press");
                break;
            case "click":
                Vector3 point = Point(words);
                // Down and up each last one frame, so scripts see GetMouseButtonDown on the first
                // frame and GetMouseButtonUp on the second.
                Input.SetMouse(point, true);
                Frames(1);
                Input.SetMouse(point, false);
                Frames(1);
                break;
            case "tap":
                touchPosition = Point(words);
                Input.SetTouch(touchPosition, TouchPhase.Began);
                Frames(1);
                Input.SetTouch(touchPosition, TouchPhase.Ended);
                Frames(1);
                break;
            case "touch":
                touchPosition = Point(words);
                // The finger stays down; Input turns Began into Stationary after the next frame,
                // and it stays that way until lift.
                Input.SetTouch(touchPosition, TouchPhase.Began);
                break;
            case "lift":
                Input.SetTouch(touchPosition, TouchPhase.Ended);
                break;
            case "wait":
                Frames(int.Parse(words[1]));
                Console.WriteLine(Status());
                break;
            default:
                Console.Error.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static Vector2 Point(string[] words) {
        // Invariant culture, so "1.5" reads the same under any locale; words after the second are
        // ignored.
        return new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
    }

    static void Frames(int count) {
        // Stops once the game quits, so a long wait ends early.
        for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
    }

    /// <summary>
    /// The frame, the active GUITextures, the texts of the active GUITexts, the Earth's life, the
    /// enemy count, the cat, each enemy and the boss, the music and the sounds started since the
    /// last line.
    /// </summary>
    public static string Status() {
        List<string> parts = new List<string> { "frame " + Engine.frame };
        List<string> names = new List<string>();
        foreach (GUITexture gui in UnityEngine.Object.FindObjectsOfType(typeof(GUITexture))) names.Add(gui.gameObject.name);
        parts.Add("gui: " + string.Join(" ", names));
        List<string> texts = new List<string>();
        foreach (GUIText text in UnityEngine.Object.FindObjectsOfType(typeof(GUIText))) texts.Add("\"" + text.text + "\"");
        parts.Add("text: " + string.Join(" ", texts));
        EarthController earth = (EarthController)UnityEngine.Object.FindObjectsOfType(typeof(EarthController))[0];
        parts.Add("earth " + earth.currentLife);
        parts.Add("enemies " + GameManager.GetEnemyCount());
        GameObject cat = GameObject.Find("Cat");
        // Cast to Vector2 so the depth is left out of the line.
        if (cat) parts.Add("cat " + (Vector2)cat.transform.position);
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            if (go.CompareTag("Enemy") || go.CompareTag("Boss")) parts.Add(go.name + " " + (Vector2)go.transform.position);
        parts.Add("music " + SoundManager.connection);
        parts.Add("sfx: " + string.Join(", ", SoundManager.TakeStarted()));
        return string.Join(" | ", parts);
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in and the scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host's scene as a player would: loads it fresh, sets input through the stand-in and
/// runs frames.
/// </summary>
static class Play {
    public static readonly List<string> sounds = new List<string>();

    public static void Load(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int skipWaves = 0) {
        Engine.LoadScene(() => Scene.Build(platform, skipWaves));
        Frames(1);
        sounds.Clear();
    }

    // Loads the scene and presses the start button.
    public static void Start(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int skipWaves = 0) {
        Load(platform, skipWaves);
        Click(640, 324);
        Frames(1);
    }

    public static void Frames(int count) {
        for (int i = 0; i < count && !Engine.quit; i++) {
            Engine.Frame();
            sounds.AddRange(SoundManager.TakeStarted());
        }
    }

    public static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds * 60)); }

    public static void Click(float x, float y) {
        Input.SetMouse(new Vector3(x, y), true);
        Frames(1);
        Input.SetMouse(new Vector3(x, y), false);
        Frames(1);
    }

    public static void Tap(float x, float y) {
        Input.SetTouch(new Vector2(x, y), TouchPhase.Began);
        Frames(1);
        Input.SetTouch(new Vector2(x, y), TouchPhase.Ended);
        Frames(1);
    }

    // Holds a button for the given seconds, at least one frame.
    public static void Hold(string button, float seconds) {
        Input.SetButton(button, true);
        Frames(Math.Max(1, (int)Math.Ceiling(seconds * 60)));
        Input.SetButton(button, false);
        Frames(1);
    }

    public static void Key(KeyCode key) {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    // Runs frames until the condition holds; fails after the given seconds.
    public static void Until(Func<bool> condition, float seconds) {
        for (int i = 0; i < seconds * 60 && !condition(); i++) Frames(1);
        Assert.True(condition(), "not reached within " + seconds + " s");
    }

    // The Earth is hurt below zero: game over.
    public static void DestroyEarth() {
        Find("Earth").SendMessage("Hurt", 10);
        Frames(2);
    }

    // Degrees round the Earth.
    public static float Angle(Vector3 p) { return (float)(Math.Atan2(p.y, p.x) * 180 / Math.PI); }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static bool Shown(string name) { return GameObject.Find(name) != null; }
    public static Vector3 Cat { get { return Find("Cat").transform.position; } }
    public static EarthController Earth { get { return Find("EarthController").GetComponent<EarthController>(); } }
    public static string Text(string name) { return Find(name).GetComponent<GUIText>().text; }
    public static int Count(string sound) { return sounds.FindAll(s => s == sound).Count; }

    public static GameObject[] Enemies(string name) {
        return Array.FindAll(GameObject.FindGameObjectsWithTag(name == "Boss_Dog" ? "Boss" : "Enemy"), e => e.name == name + "(Clone)");
    }

    // A prefab placed in the scene the way Spawner places it: counted, then created.
    public static GameObject Spawn(string prefab, float x, float y) {
        GameManager.AddEnemyCount();
        return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), new Vector2(x, y), Quaternion.identity);
    }
}

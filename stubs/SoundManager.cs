// Replacement for the sound library's SoundManager: the static members the scripts call, playing
// blank one-second placeholder clips named after the sound or group on AudioSources of one sound
// object, with caps, one music connection, and pause for all. No sound is output. It keeps the
// names started since the host last read them, and the current connection.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager {
    static GameObject soundObject;
    static AudioSource music;
    static readonly Dictionary<string, AudioSource> caps = new Dictionary<string, AudioSource>();
    static readonly List<string> started = new List<string>();

    static string current;

    public static string connection { get { Sources(); return current; } }

    public static AudioSource PlaySFX(string name, bool loop = false) {
        return Play(LoadFromGroup(name), loop);
    }

    public static AudioSource PlaySFX(AudioClip clip) {
        return Play(clip, false);
    }

    // Starts nothing and returns null while a sound of the same cap id still plays.
    public static AudioSource PlayCappedSFX(AudioClip clip, string capId) {
        AudioSource playing;
        if (caps.TryGetValue(capId, out playing) && playing && playing.isPlaying) return null;
        return caps[capId] = Play(clip, false);
    }

    public static AudioClip LoadFromGroup(string group) {
        return new AudioClip { name = group, length = 1 };
    }

    public static void StopSFXObject(AudioSource source) {
        if (source) source.Stop();
    }

    // Switches the current music to that connection.
    public static void PlayConnection(string name) {
        AudioSource next = Play(LoadFromGroup(name), true);
        if (music) music.Stop();
        music = next;
        current = name;
    }

    public static void Pause() {
        foreach (AudioSource source in Sources()) source.Pause();
    }

    public static void UnPause() {
        foreach (AudioSource source in Sources()) source.UnPause();
    }

    // The names started since the last call.
    public static string[] TakeStarted() {
        Sources();
        string[] names = started.ToArray();
        started.Clear();
        return names;
    }

    static AudioSource[] Sources() {
        if (!soundObject) {
            soundObject = new GameObject("SoundManager");
            music = null;
            current = null;
            caps.Clear();
            started.Clear();
        }
        List<AudioSource> sources = new List<AudioSource>();
        foreach (Component c in soundObject.components) if (c is AudioSource) sources.Add((AudioSource)c);
        return sources.ToArray();
    }

    static AudioSource Play(AudioClip clip, bool loop) {
        foreach (AudioSource done in Sources()) if (done.finished) soundObject.components.Remove(done);
        AudioSource source = soundObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.Play();
        started.Add(clip.name);
        return source;
    }
}

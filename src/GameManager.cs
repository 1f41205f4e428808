/*
 * Holds game-wide state in the static GM instance: the score, active enemy count, wave progress
 * text and pause flag, all reached through static methods. State changes spread through
 * BroadcastAll, which sends a message by name to every root object and its children. Components
 * react through methods named Reset, OnPause, OnStartGame and so on. Awake must run before the
 * counter, score, progress and pause methods are called, because they dereference GM.
 */
using UnityEngine;

// Manages all the states of the game.
// Runs not-observable tasks.
public class GameManager : MonoBehaviour {
    public static GameManager GM;

    public float gameSpeed;
    private int score;
    private int activeEnemies;
    private int killCount;
    private string waveProgress;
    private bool pause;

    void Awake() {
        if (GM != null) {
            Destroy(GM);
        } else {
            GM = this;
        }
        DontDestroyOnLoad(this);
        // Records the time scale at startup; Pause restores it when unpausing.
        GM.gameSpeed = Time.timeScale;
    }
    // Functions for meters like score or wave progress.
    public static void AddEnemyCount() {
        GM.activeEnemies++;
    }

    public static void SubtractEnemyCount() {
        GM.activeEnemies--;
    }

    public static int GetEnemyCount() {
        return GM.activeEnemies;
    }

    public static void SetEnemyCount(int count) {
        GM.activeEnemies = count;
    }

    public static void AddScore(int newScore) {
        GM.score += newScore;
    }

    public static int GetScore() {
        return GM.score;
    }

    public static void ResetScore() {
        GM.score = 0;
    }

    public static void SetCurrentProgress(string progress) {
        GM.waveProgress = progress;
    }

    public static string GetCurrentProgress() {
        return GM.waveProgress;
    }
    // Gets timeScale for slow-down effect.
    public static float GetGameSpeed() {
        return GM.gameSpeed;
    }

    public static void Reset() {
        BroadcastAll("Reset", string.Empty);
    }

    /// <summary>
    /// Toggles the pause state. The first call broadcasts OnPause and freezes time by setting
    /// timeScale to 0; the next call broadcasts OnUnpause and restores gameSpeed.
    /// </summary>
    public static void Pause() {
        if (!GM.pause) {
            BroadcastAll("OnPause", string.Empty);
            Time.timeScale = 0f;
            GM.pause = true;
        }
        else if (GM.pause) {
            BroadcastAll("OnUnpause", string.Empty);
            Time.timeScale = GM.gameSpeed;
            GM.pause = false;
        }
        
    }
    // To activate relevant scripts which listens to OnStartGame.
    public static void StartGame() {
        BroadcastAll("OnStartGame", string.Empty);
    }

    // Broadcasts to all scripts which listens to OnSomething call.
    public static void BroadcastAll(string fun, object msg) {
        GameObject[] allObj = (GameObject[])FindObjectsOfType(typeof(GameObject));
        foreach (GameObject obj in allObj) {
            // Only root objects are messaged, because BroadcastMessage already reaches their
            // children; DontRequireReceiver lets objects without the method ignore it.
            if (obj && obj.transform.parent == null) {
                obj.gameObject.BroadcastMessage(fun, msg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

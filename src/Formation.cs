/*
 * An immutable record of one scheduled spawn: the wave number, enemy name, spawn position index
 * and spawn time. It is set once in the constructor and read through getters.
 */
using UnityEngine;

public class Formation {
    private int waveNumber;
    private string enemyName;
    private int spawnPosition;
    private float timeForSpawn;

    public Formation(int waveNumber, string enemyName, int spawnPosition, float timeForSpawn) {
        this.waveNumber = waveNumber;
        this.enemyName = enemyName;
        this.spawnPosition = spawnPosition;
        this.timeForSpawn = timeForSpawn;
    }

    public int GetWaveNumber() {
        return waveNumber;
    }

    public string GetEnemyName() {
        return enemyName;
    }

    public int GetSpawnPosition() {
        return spawnPosition;
    }

    public float GetTimeForSpawn() {
        return timeForSpawn;
    }
}

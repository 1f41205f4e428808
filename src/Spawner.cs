/*
 * Runs the level's waves. Start queues ten wave names, maps numbered SpawnPoint objects to
 * positions, loads four enemy prefabs from Resources and deserializes the Level text asset into a
 * PulseCollection. Update starts the next wave through a coroutine when GameManager reports no
 * enemies, no wave is already starting and play has not ended. GameOver stops pending spawns and
 * Reset refills the queue; both are private and reached through Unity messaging.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;

public class Spawner : MonoBehaviour {
    
    public Pulse activePulse = new Pulse();

    /// <summary>
    /// Number of queued waves that the next Update drops from the front of the queue.
    /// </summary>
    public int skipWaves = 0;
    public float delay = 0;
    public PulseCollection pulseCollection;

    private Dictionary<string, GameObject> enemyList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Spawn point positions, keyed by the number in each SpawnPoint object's name.
    /// </summary>
    private Dictionary<int, Vector2> coordinates = new Dictionary<int, Vector2>();

    private string _FileLocation;
    private string _FileName;
    private string _data;

    private bool waveIsStarted;
    private bool waving = true;
    private int amountOfWaves;

    private Queue<string> spawnOrder = new Queue<string>();

    protected void Start()
    {
        _FileLocation = Application.dataPath + "/Resources/";
        _FileName = "Level.xml";

        // The queue must be filled here, before Update can dequeue from it.
        PrepareWaveOrder();
        PrepareSpawnList();

        //Basic
        LoadEnemy("Asteroid_Basic");
        LoadEnemy("Asteroid_Rubber");
        LoadEnemy("AlienSpaceship");
        LoadEnemy("Boss_Dog");
        
        LoadXML();

        if(_data != string.Empty)
        {
            pulseCollection = (PulseCollection)DeserializeObject(_data);
        }
    }

    protected void Update()
    {
        while(skipWaves > 0)
        {
            spawnOrder.Dequeue();
            skipWaves--;
        }

        // Clamps a count that went below zero back to zero, so the zero test below can still pass.
        if (GameManager.GetEnemyCount() < 0)
            GameManager.SetEnemyCount(0);

        // waveIsStarted blocks a second coroutine during the delay before a wave spawns. waving
        // stays false after GameOver until Reset.
        if(GameManager.GetEnemyCount() == 0 && !waveIsStarted && waving && spawnOrder.Count != 0)
        {
            Debug.Log("Currently starting a new wave while there were " + GameManager.GetEnemyCount() + " enemies actively on screen");
            waveIsStarted = true;
            StartCoroutine(WaitSecondsBeforeNextSpawn());
        }
    }

    private void PrepareSpawnList()
    {
        GameObject[] spawnpoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
        
        foreach (GameObject spawnpoint in spawnpoints)
        {
            // Extracts a number converts it into a int as a key and adds a Vector2 as a value spotting the spawnpoint
            string nrString = Regex.Match(spawnpoint.name, @"\d+").Value;
            // For example, a point named "SpawnPoint12" gets key 12. int.Parse throws if a name
            // has no digits, and Add throws if two points share a number.
            int nr = int.Parse(nrString);
            Vector2 vec = spawnpoint.transform.position;
            coordinates.Add(nr, vec);
        }
    }
    
    public void StartPulse(string pulseName)
    {
        // Each entry becomes a delayed spawn that is counted at once, so the log below shows the
        // whole wave's count before any enemy has appeared.
        activePulse = pulseCollection.GetPulse(pulseName);

        foreach (Spawn spawn in activePulse.spawnList)
        {
            Spawn(spawn.enemyName, new Vector2(spawn.x, spawn.y), spawn.counter);
        }

		Debug.Log(activePulse.pulseName + " started with " + GameManager.GetEnemyCount() + " enemies/projectiles");
    }

    private void PrepareWaveOrder()
    {
        spawnOrder.Enqueue("Wave 1");
        spawnOrder.Enqueue("Wave 2");
        spawnOrder.Enqueue("Wave 3");
        spawnOrder.Enqueue("Wave 4");
        spawnOrder.Enqueue("Wave 5");
        spawnOrder.Enqueue("Wave 6");
        spawnOrder.Enqueue("Wave 7");
        spawnOrder.Enqueue("Wave 8");
        spawnOrder.Enqueue("Wave 9");
        spawnOrder.Enqueue("Wave 10");
        // Shown as the total beside the wave name on the HUD, for example "Wave 3 / 10".
        amountOfWaves = spawnOrder.Count;
    }

    private void GameOver()
    {
        waving = false;
        StopAllCoroutines();
    }

    private void Reset()
    {
        Debug.Log("Spawner spelar upp sin Reset spawnOrder");
        amountOfWaves = 0;
        waveIsStarted = false;
        waving = true;

        // With the count back at zero, Update can start the first wave again once waving is true.
        GameManager.SetEnemyCount(0);

        spawnOrder.Clear();

        // PrepareWaveOrder sets amountOfWaves back to the queue size, 10.
        PrepareWaveOrder();
    }

    /// <summary>
    /// Waits delay seconds, dequeues the next wave name, spawns that wave and updates the HUD and
    /// GameManager progress. Clearing waveIsStarted last lets Update start the following wave once
    /// the enemy count is zero again.
    /// </summary>
    public IEnumerator WaitSecondsBeforeNextSpawn()
    {
        yield return new WaitForSeconds(delay);

        string waveName = spawnOrder.Dequeue();

        StartPulse(waveName);

        HUD.ChangeRightText(waveName + " / " + amountOfWaves);

        GameManager.SetCurrentProgress(waveName);

        waveIsStarted = false;
    }

	private string UTF8ByteArrayToString(byte[] characters)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetString(characters);
    }

    private byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetBytes(pXmlString);
    }

    private object DeserializeObject(string pXmlizedString)
    {
        XmlSerializer xs = new XmlSerializer(typeof(PulseCollection));
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        return xs.Deserialize(memoryStream);
    }



    private void LoadXML()
    {
        var levelAsset = Resources.Load("Level") as TextAsset;
        _data = levelAsset.text;
        Debug.Log("File Read");
    }

    /// <summary>
    /// The count is raised now, before the wait in QueueSpawn, so a wave counts as active from the
    /// moment it is scheduled.
    /// </summary>
    protected void Spawn(string enemyName, Vector2 spawnPosition, float timeTillSpawn)
    {
        GameManager.AddEnemyCount();
        StartCoroutine(QueueSpawn(enemyName, spawnPosition, timeTillSpawn));
    }

    protected void Spawn(string enemyName, Vector2 spawnPosition)
    {
        GameManager.AddEnemyCount();
        Instantiate(enemyList[enemyName], spawnPosition, transform.rotation);
    }

    protected void SpawnRandomPattern()
    {
        // Random.Range with ints excludes the upper bound, so nr runs from 1 to 5 and every case
        // below can be reached.
        int nr = Random.Range(1, 6);
        Debug.Log("Spawn SpawnPattern " + nr);
        switch (nr)
        {
            case 1:
                // These keys require spawn points with those numbers; a missing key throws
                // KeyNotFoundException.
                Spawn("Asteroid_Basic", coordinates[0]);
                Spawn("Asteroid_Basic", coordinates[4], 0.7f);
                Spawn("Asteroid_Rubber", coordinates[10], 1.4f);
                Spawn("Asteroid_Basic", coordinates[17], 2.1f);
                break;
            case 2:
                Spawn("Asteroid_Basic", coordinates[30]);
                Spawn("Asteroid_Basic", coordinates[3], 0.7f);
                Spawn("Asteroid_Rubber", coordinates[13], 1.4f);
                break;
            case 3:
                Spawn("Asteroid_Basic", coordinates[18]);
                Spawn("Asteroid_Basic", coordinates[25], 0.7f);
                Spawn("Asteroid_Rubber", coordinates[30], 1.4f);
                Spawn("Asteroid_Basic", coordinates[2], 2.1f);
                break;
            case 4:
                Spawn("Asteroid_Basic", coordinates[18]);
                Spawn("Asteroid_Basic", coordinates[27], 0.7f);
                Spawn("Asteroid_Rubber", coordinates[31], 1.4f);
                break;
            case 5:
                Spawn("Asteroid_Basic", coordinates[10]);
                Spawn("Asteroid_Rubber", coordinates[19], 0.7f);
                Spawn("Asteroid_Basic", coordinates[26], 1.4f);
                break;
        }

        
    }

    int spawnPositionCounter = 0;

    /// <summary>
    /// Walks the spawn points in key order 0 to 34, one per call, then wraps back to 0.
    /// </summary>
    public void SpawnSpiral(string enemyName)
    {
        Spawn(enemyName, coordinates[spawnPositionCounter], 0f);
        spawnPositionCounter++;
        if (spawnPositionCounter >= 35)
        {
            spawnPositionCounter = 0;
        }
    }

    public void SpawnRandom(string enemyName)
    {
        // Picks a key from 0 to 34, because the upper bound is exclusive.
        int nr = UnityEngine.Random.Range(0, 35);
        Spawn(enemyName, coordinates[nr], 0f);
    }

    protected IEnumerator QueueSpawn(string enemyName, Vector2 spawnPosition, float timeTillSpawn)
    {
        yield return new WaitForSeconds(timeTillSpawn);
        Instantiate(enemyList[enemyName], spawnPosition, transform.rotation);
    }

    protected void LoadEnemy(string enemyName)
    {
        // Resources.Load returns null when no prefab has that name, and adding the same name twice
        // throws.
        enemyList.Add(enemyName, (GameObject)Resources.Load(enemyName, typeof(GameObject)));
    }
}

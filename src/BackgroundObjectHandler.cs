/*
 * Moves one background planet at a time to the right. After a random duration it switches to the
 * next planet in the array, places it at a random spawn point and gives it a new random speed.
 */
using UnityEngine;

public class BackgroundObjectHandler : MonoBehaviour {

	public Transform[] spawnPoints;
	public GameObject[] planets;
	public float minimumSpeed;
	public float maximumSpeed;
	public float minimumDuration;
	public float maximumDuration;
	
	private float currentSpeed;
	private float currentDuration;
	private GameObject activeObject;
	private float timer;
	private int planetNumberTracker = -1;
	
	// Use this for initialization
	void Start () {
		// SetNextPlanet must run before SetRandomSpawnPoint, which positions activeObject.
		SetNextPlanet();
		SetNewFrequency();
		SetNewSpeed();
		SetRandomSpawnPoint();
	}
	
	// Update is called once per frame
	void Update () {

		timer += Time.deltaTime;
		
		activeObject.transform.Translate(Vector3.right * Time.deltaTime * currentSpeed, Space.World);
		
		if (timer > currentDuration)
		{
			timer = 0;
			SetNewSpeed();
			SetNewFrequency();
			SetNextPlanet();
			SetRandomSpawnPoint();
		}
	}
	
	void SetRandomSpawnPoint(){
		activeObject.transform.position  = spawnPoints[Random.Range(0, spawnPoints.Length)].position;
	}
	
	void SetNewSpeed()
	{
		currentSpeed = Random.Range(minimumSpeed, maximumSpeed);
	}
	
	void SetNewFrequency()
	{
		currentDuration = Random.Range(minimumDuration, maximumDuration);
	}
	
	void SetNextPlanet()
	{
		// Wraps the index: with 3 planets it goes 0, 1, 2, then resets to -1 and steps to 0.
		// planets needs at least one entry.
		if (planets.Length == 1 + planetNumberTracker)
		{
			planetNumberTracker = -1;
		}
			planetNumberTracker++;

		activeObject = planets[planetNumberTracker];


		
	}
}

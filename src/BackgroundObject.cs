using UnityEngine;

public class BackgroundObject : MonoBehaviour {

	//Speed at which the object moves
	public float speed;
	public float minFrequency;
	public float maxFrequency;
	
	//the duration of which the object will last until it restart
	private float frequency;
	
	//the timer of the object
	private float timer;

	private Vector2 startPosition;
	private Vector2 movementSpeed;


	// Use this for initialization
	void Start () {
		// Lifetime in seconds, chosen once per object. Every cycle lasts this long.
		frequency = Random.Range (minFrequency, maxFrequency);
		startPosition = gameObject.transform.position;
		movementSpeed = new Vector2 (speed,0);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		
		// After each lifetime the object jumps back to where it started and travels the same path
		// again.
		if (timer > frequency)
		{
			gameObject.transform.position = startPosition;
			timer = 0;
		}
		transform.Translate(movementSpeed*Time.deltaTime);
	}
}

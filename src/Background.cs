using UnityEngine;

public class Background : MonoBehaviour {

	public float rotationSpeed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Rotate();
	}
	
	void Rotate()
	{
		// rotationSpeed is in degrees per second about z.
		transform.Rotate(new Vector3 (0,0,rotationSpeed*Time.deltaTime));
	}
}

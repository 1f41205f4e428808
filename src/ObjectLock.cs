/*
 * Pins this object to its starting position every frame. Damage and 2D collisions are forwarded by
 * name to earthController, so hits on this object are handled there.
 */
using UnityEngine;

public class ObjectLock : MonoBehaviour {

	public GameObject earthController;
	private Vector3 earthLock;

	// Use this for initialization
	void Start () {
		earthLock = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = earthLock;
	}

	private void Hurt(float damage)
	{
		earthController.SendMessage("Hurt", damage);
	}

	private void Hurt(Vector3 vec)
	{
		earthController.SendMessage("Hurt", vec);
	}

	public void OnCollisionEnter2D(Collision2D col) 
	{
		earthController.SendMessage("OnCollisionEnter2D", col);
	}
}

/*
 * Moves a rubber asteroid in a straight line until a cat part bounces it once. It then travels
 * faster and acts as a trigger. The boss reacts to that trigger, and the asteroid and ship trigger
 * handlers react to it by name. Each bounce adds score.
 */
using UnityEngine;


public class AsteroidRubber : AsteroidBasic {

	public bool isBouncing = false;
	public int reflectPower = 100;
	public AudioClip asteroidBounce;
	public float deflectAngle;
	public float speedMultiplier;
	private Vector2 collisionNormal;
	public Vector2 startPoint;
	protected override void Start()
	{
		base.Start ();
	}
	
	protected override void Update()
	{
		if (!pause)
		{
			Spin();
		
			if (!isBouncing)	
			{
				TowardsDirection(direction);
			}
		
			if (isBouncing)
			{
				TowardsDirection(direction*speedMultiplier);
			}

		}
	}
	
	void OnBecameInvisible()
	{
		// Leaving the camera view removes it, bounced or not.
		Destruct();
	}
	
	protected override void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == "Earth")
		{
			col.gameObject.SendMessage("Hurt", damageOutput);
			Destruct();
		}
		
		if (col.gameObject.tag == "CatArm" && isBouncing == false)
		{

			if (isBouncing == false)
			{
				// Add score for bounce
				GameManager.AddScore (scoreValue);
				// Bounce the asteroid
				BounceForward ();
			}
		}
		else if (col.gameObject.tag == "CatLeft" && isBouncing == false)
		{
			if (isBouncing == false)
			{
				// Add score for bounce
				GameManager.AddScore (scoreValue);
				DeflectRight(true, deflectAngle);
			}
		}
		else if (col.gameObject.tag == "CatRight" && isBouncing == false)
		{
			if (isBouncing == false)
			{
				// Add score for bounce
				GameManager.AddScore (scoreValue);
				DeflectRight(false, deflectAngle);
			}
		}
	}

	protected void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Boss")
		{
			col.gameObject.SendMessage("Hurt");
			Destroy(gameObject);
		}
	}	
	
	private void BounceForward()
	{

		direction = -direction;
		SoundManager.PlaySFX("Rubber Asteroid Bounce");
		Explode();
		isBouncing = true;
		// Becoming a trigger ends solid collisions, so later contacts reach OnTriggerEnter2D here
		// and in other enemies. isBouncing already blocks a second bounce.
		collider2D.isTrigger = true;
		gameObject.layer = 12;
		rigidbody2D.isKinematic = false;
	}

	private void DeflectRight(bool isRight, float angle)
	{
		if (isRight == true)
		{
			// Reverses the travel, then rotates it by angle degrees about z. For example,
			// direction (0,-1) with angle 30 gives (-0.5, 0.87). CatRight uses the negative angle.
			direction = (Quaternion.Euler(0,0,angle)) * (-direction);
		}
		else 
		{
			direction = (Quaternion.Euler(0, 0, -angle))*(-direction);
		}

		SoundManager.PlaySFX("Rubber Asteroid Bounce");
		Explode();
		isBouncing = true;
		collider2D.isTrigger = true;
		gameObject.layer = 12;
		rigidbody2D.isKinematic = false;
	}
}

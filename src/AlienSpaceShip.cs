/*
 * Drives an enemy ship that flies toward the center until it enters the Earth perimeter trigger,
 * then charges and fires a laser at Earth again and again. Update reads flags set elsewhere:
 * inVicinity from OnTriggerEnter2D and isFleeing from GameOver. chargeTimer advances only while
 * the ship is parked. StartCharge and ShootEarth form a loop, because each shot restarts the
 * charge at zero. Either Destruct overload sets isDying once, which stops further shots and adds
 * score only once.
 */
using UnityEngine;

public class AlienSpaceShip : Enemy {

	public LayerMask earthMask;

	public float maxCharge = 4.0f;
	public AudioClip chargingLaser;
	public AudioClip shootingLaser;
	public AudioClip flying;
	bool inVicinity;
	float chargeTimer;
	Animator animator;
	bool isDying = false;
	bool isFleeing = false;
	AudioSource flyingSFX;
	bool triggerFlying = false;
	bool chargerTrigger = false;
	AudioSource chargingLaserSFX;

	protected override void Start () 
	{
		base.Start ();
		// Zero gravity means the ship moves only through TowardsCenter and does not fall.
		this.rigidbody2D.gravityScale = 0.0f;
		animator = GetComponentInChildren<Animator>();
	}
	
	public void Update()
	{
		// Fires once chargeTimer passes maxCharge. With maxCharge 4 that is about every 4 seconds,
		// because ShootEarth restarts the charge at zero.
		if (chargeTimer > maxCharge && !isDying)
		{
			ShootEarth();
		}
		
		if (isFleeing)
		{
			TowardsCenter(-speed);
		}
		else if (!inVicinity)
		{
			// The flag starts the flying sound only once, not every frame.
			if (triggerFlying == false)
			{
				flyingSFX = SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup("AlienSpaceShip Flying"), "AlienSpaceShip");
				triggerFlying = true;
			}
			TowardsCenter(speed);
		}
		else if (inVicinity)
		{
			animator.SetBool ("Traversing", false);
			chargeTimer += Time.deltaTime * 1;
			
			
		}
	}
	
	public void FixedUpdate()
	{
		// Cancels any spin from collisions on each physics step.
		this.rigidbody2D.angularVelocity = 0;
	}	
	
	void OnCollisionEnter2D(Collision2D col)
	{		
		if (col.gameObject.tag == "CatAttack" || col.gameObject.tag == "CatArm"
		    || col.gameObject.tag == "CatLeft" || col.gameObject.tag == "CatRight")
		{
			Destruct(col.contacts[0].point);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if (col.gameObject.tag == "EarthPerimeter" && inVicinity == false && !isDying){
			inVicinity = true;
			StartCharge();
		}
		if (col.gameObject.CompareTag("Enemy") && col.gameObject.name == "Asteroid_Rubber(Clone)"){
			Destruct();
		}
	}

	public override void GameOver()
	{
		isFleeing = true;
		animator.SetBool("Charging", false);
		animator.SetBool("Traversing",true);
	}
	
	void StartCharge()
	{
		chargeTimer = 0;
		animator.SetBool("Charging", true);

		SoundManager.StopSFXObject(flyingSFX);
		chargingLaserSFX = SoundManager.PlaySFX("AlienSpaceship Charging Laser", false);
	}
	
	void ShootEarth()
	{
		SoundManager.StopSFXObject(chargingLaserSFX);
		SoundManager.PlaySFX("AlienSpaceship Shooting Laser");


		animator.SetBool("Charging", false);
		animator.SetTrigger("Shooting");
		// The ray is filtered by earthMask. The hit's x and y, plus damageOutput as z, are packed
		// into one Vector3 for Hurt.
		RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, Mathf.Infinity, earthMask);
		Vector3 vec = new Vector3(hit.point.x, hit.point.y, damageOutput);
		earth.SendMessage("Hurt", vec); 
		StartCharge();
	}
	
	protected override void Destruct()
	{
		base.Destruct();
		if (isDying == false)
		{
			isDying = true;

			Explode();
			SoundManager.StopSFXObject(chargingLaserSFX);
			SoundManager.StopSFXObject(flyingSFX);
			
			SoundManager.PlaySFX("Rubber Asteroid Bounce");
			GameManager.AddScore(scoreValue);
			animator.SetTrigger("Destroyed");
			StartCoroutine(DelayDeath(0.665f));
		}
	}
	
	protected override void Destruct(Vector2 vec2)
	{
		base.Destruct();
		if (isDying == false)
		{
			isDying = true;

			Explode(vec2);
			SoundManager.StopSFXObject(chargingLaserSFX);
			SoundManager.StopSFXObject(flyingSFX);

			SoundManager.PlaySFX("Rubber Asteroid Bounce");
			GameManager.AddScore(scoreValue);
			animator.SetTrigger("Destroyed");
			StartCoroutine(DelayDeath(0.665f));
		}
	}
}

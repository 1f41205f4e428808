using UnityEngine;
using System.Collections;

/// <summary>
/// Boss state machine. Update acts on currentState, and coroutines switch states after delays.
/// </summary>
public class BossDog : Enemy {

	public float speedDividerWhenEnteringAndLeaving;

	public int life = 9;
	//Boss Patterns
	public GameObject cat;
	public float waitBeforePhase;
	public float timeAboveCatBeforeStartingCharge;
	public float stunChargeDuration;
	public float stunDuration;
	public float stunDistance;
	public float stunDisruptCooldown;
	public float afterStunWait;
	public float asteroidSpawnFrequency;
	public float timeBeforeFlee;
	public float timeBeforeCelebration;
	public LayerMask catMask;
	public Transform stunPoint;
	public GameObject camera;

	// Transform
	private Transform dogTrans;
	private Transform catTrans;
	private Transform earthTrans;

	private AudioSource tractorBeamSFX;
	private AudioSource tractorBeamCatSFX;
	
	// Attack collection for asteroids
	private float timerBeforeStartCharge;
	private float asteroidTimer;
	private GameObject spawner;
	private bool spawnRubber;
	private int asteroidPositionCounter = 0;
	
	// For the Victory/Finish
	private bool flee = false;
	private bool winning = false;
	
	private EnemyState currentState;
	private Animator animator;
	private bool facingRight = false;
	private Vector3 moveDir;
	private RaycastHit2D hit;
	private bool newlyHurt = false;

	public void Start()
	{
		base.Start();
		// A missing reference fails Unity's object-to-bool test and is looked up by name.
		if (!cat)
		{
			cat = GameObject.Find ("Cat");
		}
		if (!camera)
		{
			camera = GameObject.Find ("MainCamera");
		}
		if (!spawner)
		{
			spawner = GameObject.Find ("Spawner");
		}
		animator = GetComponentInChildren<Animator>();
		currentState = EnemyState.TO_EARTH;
		moveDir = Vector3.forward;
		SoundManager.PlayConnection("BossTheme");
		// Zoom out
		camera.SendMessage ("ZoomOut");

		dogTrans = this.transform;
		catTrans = cat.transform;
		earthTrans = earth.transform;
	}

	void Update()
	{
		// Always checking for Life Check
		if (life == 0)
		{
			// This runs every frame, so once life is 0 it overrides any state a pending coroutine
			// sets.
			currentState = EnemyState.DEFEAT;
		}

		asteroidTimer += 1 * Time.deltaTime;
		// Asteroid waves spawn every asteroidSpawnFrequency seconds in every state. They stop only
		// when fleeing or after GameOver.
		if (asteroidSpawnFrequency < asteroidTimer && !flee && !winning)
		{
			SpawnAsteroids();
		}
		
		switch (currentState)
		{
			//IDLE Circling above Earth standing at center
			case EnemyState.IDLE:
				animator.SetBool("Traversing", true);
				TowardsCenter(0);
				break;
			//Initial entry
			case EnemyState.TO_EARTH:
				animator.SetBool("Traversing", true);
				TowardsCenter (speed/speedDividerWhenEnteringAndLeaving);
				// DelayStateChange switches to TAUNT at once, so this check and the taunt sound
				// fire only once.
				if (Vector3.Distance(earthTrans.position, dogTrans.position) < stunDistance)
				{
					SoundManager.PlaySFX("Dog Taunt");
					StartCoroutine(DelayStateChange(waitBeforePhase, EnemyState.TAUNT, EnemyState.CIRCLE_EARTH));
				}
				break;
			//Taunting phase
			case EnemyState.TAUNT:
				animator.SetBool("Taunting", true);
				break;
				//Circling Earth coninuously, while decreasing charge toward cat
			case EnemyState.CIRCLE_EARTH:
				// newlyHurt is cleared on returning to circling, so a hit from the last cycle
				// can't cancel the next stun.
				newlyHurt = false;
				animator.SetBool("Taunting", false);
				animator.SetBool("Traversing", true);
				MoveClosestTo (catTrans.position);
				// The cat counts as under the boss only while it blocks the line from the boss to
				// Earth on catMask.
				hit = Physics2D.Linecast(dogTrans.position, earthTrans.position, catMask);
				if (hit)
				{
					if (hit.transform.tag == "Cat")
					{
						// The timer grows only while the cat stays on that line, and another hit
						// resets it. If nothing is hit, the timer is kept.
						timerBeforeStartCharge += Time.deltaTime * 1;
						if (timerBeforeStartCharge > timeAboveCatBeforeStartingCharge)
						{
							timerBeforeStartCharge = 0;
							// After stunChargeDuration the state goes to STUN_CHECK. If Hurt ran
							// in the meantime, it goes back to CIRCLE_EARTH.
							StartCoroutine(DelayStateChangeBranch(stunChargeDuration, EnemyState.STUN_CHARGE, EnemyState.STUN_CHECK, EnemyState.CIRCLE_EARTH));
							tractorBeamSFX = SoundManager.PlaySFX("Dog Tractor Beam");
						}
					}
					if (hit.transform.tag != "Cat")
					{
						timerBeforeStartCharge = 0;
					}
				}
				break;
			//Charging Stun with waiting to check if cat is in front of tractor beam delayed
			case EnemyState.STUN_CHARGE:
				animator.SetBool("Stun_Start", true);
				animator.SetBool("Traversing", false);
				break;
			case EnemyState.STUN_CHECK:
				SoundManager.StopSFXObject(tractorBeamSFX);
				// The assignment is intended: RaycastHit2D converts to true when something was
				// hit. If nothing is hit, STUN_CHECK is retried next frame.
				if (hit =  Physics2D.Linecast(dogTrans.position, earthTrans.position, catMask))
				{
					if (hit.transform.tag == "Cat" && newlyHurt == false)
					{
						animator.SetBool("Stunning", true);
						animator.SetBool("Stun_Start", false);
						{
							StartCoroutine(DelayStateChange(stunDuration, EnemyState.STUN, EnemyState.STUN_END));
							tractorBeamCatSFX = SoundManager.PlaySFX("Dog Tractor Beam Lifts Cat", false);
						}
					}
					else
					{
						// Something other than the cat blocked the beam, so the boss idles for
						// stunDisruptCooldown before circling again.
						StartCoroutine(DelayStateChange(stunDisruptCooldown, EnemyState.IDLE, EnemyState.CIRCLE_EARTH));
						animator.SetBool("Stun_Start", false);
					}
				}
				break;
				
			//Stun is checked and cat is beeing pulled back into catching the asteroid
			case EnemyState.STUN:
				if (winning == false)
				{
					// Sent every frame during STUN. The Lerp moves the cat a share of the
					// remaining distance each frame, about 3% at 60 fps, so it eases in.
					cat.SendMessage("Stun");
					//Cat move onto the stun point
					catTrans.position = Vector3.Lerp(catTrans.position, stunPoint.position, Time.deltaTime * 2);
				}


				break;
			//Stunning is over and cat is back in control
			case EnemyState.STUN_END:
				cat.SendMessage("UnStun");
				animator.SetBool("Stunning", false);
				StartCoroutine(DelayStateChange(afterStunWait, EnemyState.IDLE, EnemyState.CIRCLE_EARTH));
				break;

			case EnemyState.HURT:
				animator.SetBool("Stun_Start", false);
				animator.SetBool("Stunning", false);
				break;
			//Defeat the boss and leave
			case EnemyState.DEFEAT:
				// direction is recomputed toward Earth; the negative speed moves the boss
				// straight away from it.
				direction = earthTrans.position - dogTrans.position;
				if (flee)
				{
					TowardsCenter (-speed/speedDividerWhenEnteringAndLeaving);
					// The boss is removed once it is more than 15 units from Earth.
					if (Vector3.Distance(dogTrans.position, earthTrans.position) > 15)
					{
						Destroy(gameObject);
					}
				}
				break;
			
			case EnemyState.FLEE:

				break;
			
			default:
				break;
		}
	}

	public override void GameOver()
	{
		// After GameOver the cat is freed and winning stops both the pull and the asteroid spawns.
		cat.SendMessage("UnStun");
		winning = true;
		StopAllCoroutines();
		currentState = EnemyState.TAUNT;
	}

	public override void LevelEnd()
	{

	}
	
	//Attack Patterns
	void SpawnAsteroids()
	{
		spawner.SendMessage("SpawnRandomPattern");
		asteroidTimer = 0;
	}
	
	//DELAY STATE

	
	IEnumerator DelayCelebration(float t)
	{
		yield return new WaitForSeconds(t);
		// Tells every object the level has ended. Hurt starts this alongside DefeatAndFlee.
		GameManager.BroadcastAll("LevelEnd", string.Empty);
	}
	IEnumerator DefeatAndFlee(float t)
	{
		// DEFEAT is set at once. The boss starts moving away only after t seconds, when flee
		// becomes true.
		GameManager.AddScore (scoreValue);
		animator.SetTrigger("Defeated");
		currentState = EnemyState.DEFEAT;
		yield return new WaitForSeconds(t);
		flee = true;
	}
	IEnumerator DelayStateChange(float t, EnemyState tempState, EnemyState newState)
	{
		// Pending coroutines are stopped only by GameOver. One that ends later can overwrite a state
		// set meanwhile by Hurt.
		currentState = tempState;
		yield return new WaitForSeconds(t);
		currentState = newState;
	}
	IEnumerator DelayStateChangeBranch(float t, EnemyState tempState, EnemyState newState1, EnemyState newState2)
	{
		currentState = tempState;
		yield return new WaitForSeconds(t);
		// Hurt sets newlyHurt, so a hit during the wait takes the second branch.
		if (newlyHurt == false)
		{
			currentState = newState1;
		}
		else if (newlyHurt == true)
		{
			currentState = newState2;
		}
	}
	IEnumerator WaitBeforeState(float t, EnemyState tempState)
	{
		yield return new WaitForSeconds(t);
		currentState = tempState;
	}
	
	//Move Functions
	void MoveClosestTo(Vector3 target)
	{
		// The sign of the cross product's z turns Vector3.Angle into a signed angle around Earth.
		int rotationDirection = Vector3.Cross(target, dogTrans.position).z < 0 ? -1 : 1;
		
		// Within ±1 degree the boss holds still instead of jittering across the cat.
		if (rotationDirection*Vector3.Angle(target, dogTrans.position) > 1)
		{
			MoveClockwise();
		}
		if (rotationDirection*Vector3.Angle(catTrans.position, dogTrans.position) < -1)
		{
			MoveAntiClockwise();
		}
		CheckDirection();
	}	
	
	void MoveClockwise()
	{
		moveDir = Vector3.back;
		// speed * 10 degrees per second around Earth. Speed 3 gives 30°/s.
		dogTrans.RotateAround(earthTrans.position, moveDir, Time.deltaTime * speed * 10);
	}
	
	void MoveAntiClockwise()
	{
		moveDir = Vector3.forward;
		dogTrans.RotateAround(earthTrans.position, moveDir, Time.deltaTime * speed * 10);
	}
	
	void CheckDirection()
	{
		// Flips only when the move direction disagrees with the facing, so the scale changes once
		// per turn.
		if (moveDir.z < 0 && !facingRight)
		{
			Flip ();
		}
		else if (moveDir.z > 0 && facingRight)
		{
			Flip();
		}
	}
	void Hurt()
	{
		// Called by SendMessage from a rubber asteroid. Once defeated the boss takes no more hits;
		// before that it frees the cat and stops the beam sound first, whatever state it is in.
		if (life <= 0)
		{
			return;
		}
		cat.SendMessage("UnStun");
		SoundManager.StopSFXObject(tractorBeamSFX);
		newlyHurt = true;
		Explode();
		SoundManager.PlaySFX("Rubber Asteroid Bounce");
		life = life - 1;
		if (life <= 0)
		{
			SoundManager.PlaySFX("The Dog Defeated");
			StartCoroutine(DefeatAndFlee(timeBeforeFlee));
			StartCoroutine(DelayCelebration(timeBeforeCelebration));
		}
		else
		{
			SoundManager.PlaySFX("Dog Hurt");
			currentState = EnemyState.HURT;
			animator.SetBool("StunCharge", false);
			animator.SetTrigger("Hurt");
			// HURT holds for afterStunWait, then circling resumes.
			StartCoroutine(DelayStateChange(afterStunWait, EnemyState.HURT, EnemyState.CIRCLE_EARTH));
		}
	}
	
	void Flip()
	{
		facingRight = !facingRight;
		Vector3 theScale = dogTrans.localScale;
		// Negating the x scale mirrors the sprite and every child.
		theScale.x *= -1;
		dogTrans.localScale = theScale;
	}
}

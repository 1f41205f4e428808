/*
 * Moves a spinning asteroid toward the center and removes it when it hits Earth, a cat part or a
 * rubber asteroid clone. Hits other than Earth add score.
 */
using UnityEngine;

public class AsteroidBasic : Enemy {

	public float rangeSpin;
	public GameObject animation;
	public Sprite[] sprites;
	private float spinSpeed;
	
	protected virtual void Start()
	{
		base.Start ();
		animation.transform.localScale = transform.localScale;
		animation.transform.position = Vector3.zero;
		// Removed after 150 seconds even if nothing hits it.
		Destroy(this.gameObject, 150);
		spinSpeed = GetRandomRotation();
		direction.Normalize();
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		// The int overload of Random.Range excludes its maximum, so the index runs from 0 to
		// Length-1. sprites must not be empty.
		spriteRenderer.sprite = sprites[Random.Range (0, sprites.GetLength(0))];
		
	}
	
	protected virtual void Update()
	{
		if (!pause)
		{
			Spin ();
			TowardsCenter(speed);
		}
	}
	
	protected virtual void OnCollisionEnter2D(Collision2D col)
	{
		if (col.gameObject.tag == "Earth")
		{
			col.gameObject.SendMessage("Hurt", damageOutput);
			Destruct();
		}
		
		if (col.gameObject.tag == "CatAttack" || col.gameObject.tag == "CatArm"
		    || col.gameObject.tag == "CatLeft" || col.gameObject.tag == "CatRight")
		{
			// Destroy the asteroid
			Explode();
			GameManager.AddScore(scoreValue);
			Destruct();
		}
	}
	
	protected virtual void OnTriggerEnter2D (Collider2D col){
		if (col.gameObject.CompareTag("Enemy") && col.gameObject.name == "Asteroid_Rubber(Clone)"){
			Explode();
			GameManager.AddScore(scoreValue);
			Destruct();
			
		}
	}
	
	protected void Spin ()
	{
		myTrans.Rotate (new Vector3 (0, 0, spinSpeed*Time.deltaTime));
	}
	
	protected float GetRandomRotation()
	{
		return Random.Range(-rangeSpin, rangeSpin);
	}
	
	public void Destruct()
	{	
		base.Destruct();
		
		// Only objects named as a basic asteroid clone spawn the crack animation and sound, so
		// subclasses with other names skip both.
		if (this.gameObject.name == "Asteroid_Basic(Clone)"){
			Instantiate(animation, myTrans.position, myTrans.rotation);
			SoundManager.PlaySFX("Basic Asteroid Crack");
		}
		Destroy(this.gameObject);
	}
}

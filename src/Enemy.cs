using UnityEngine;
using System.Collections;

// Basic enemy controller.
// This is extended to other types of enemy entities.
public class Enemy : MonoBehaviour {
    public int scoreValue;
    public GameObject explosion;

    public int damageOutput = 1;
    public float speed = 0.2f;
    public Vector2 direction;
    protected Transform myTrans;
    protected GameObject earth;
    protected bool pause;

    // One-time call for enemy entities.
    protected virtual void Start () {
        // direction holds the offset from the enemy to the earth at spawn time, not a unit vector;
        // TowardsCenter heads for the earth itself.
        earth = GameObject.FindGameObjectWithTag("Earth");
        direction = earth.transform.position - transform.position;
        myTrans = transform;
	}
    // Moves at vel towards the earth.
    protected void TowardsCenter(float vel) {
        myTrans.position = Vector2.MoveTowards(myTrans.position, earth.transform.position, vel * Time.deltaTime);
    }
    // Moves in a specific direction.
    protected void TowardsDirection(Vector2 dir) {
        // Unlike TowardsCenter, this uses the speed field and a world-space direction. Its
        // distance per second scales with the length of dir.
        myTrans.Translate(speed * dir * Time.deltaTime, Space.World);
    }
    // Dies with seconds delay.
    protected IEnumerator DelayDeath(float seconds) {
        yield return new WaitForSeconds(seconds);
        Destroy(gameObject);
    }
    // Generic explosion effect for the unit.
    protected virtual void Explode() {
        if (explosion) {
            Instantiate(explosion, myTrans.position, myTrans.rotation);
        }
    }

    protected virtual void Explode(Vector2 vec2) {
        if (explosion) {
            Instantiate(explosion, vec2, myTrans.rotation);
        }
    }

    void OnPause() {
        // This runs once per enemy, so pause is sent to SoundManager as many times as there are
        // enemies.
        SoundManager.Pause();
        pause = true;
    }

    void OnUnpause() {
        SoundManager.UnPause();
        pause = false;
    }

    void Reset() {
        Destroy(gameObject);
    }

    public virtual void GameOver() {
        Destroy(gameObject);
    }
    
    public virtual void LevelEnd() {
        Destroy(gameObject);
    }

    protected virtual void Destruct () {

    }

    protected virtual void Destruct (Vector2 vec2) {
        
    }

    /// <summary>
    /// Every destroyed enemy, including those removed on Reset, GameOver and LevelEnd, decrements
    /// the shared enemy count.
    /// </summary>
    void OnDestroy() {
        GameManager.SubtractEnemyCount();
    }

}

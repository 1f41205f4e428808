/*
 * Tracks the earth's life. It spins the globe, regenerates one life after secondsPerRegen of time
 * below full, colours a ring of lifePie sprites, and swaps the globe texture by health band. When
 * life runs out, it explodes the earth and broadcasts GameOver. Damage arrives through the Hurt
 * overloads, and each one re-runs the texture and death check in UpdateEarth. The per-frame work
 * in Update stops while the game is paused.
 */
using UnityEngine;

// Controls the earth.
// Check-up for earth life and makes updates every update call.
// This also detects any enemy rigid body to damage the earth.
public class EarthController : MonoBehaviour {
    public MeshRenderer earthRenderer;
    public GameObject atmosphereRenderer;

    // Customizeable vars.
    public float earthSpin;

    public GameObject fXEarthExplosion;
    public GameObject fXEarthRegen;
    public GameObject fXEarthCompleted;
    public GameObject peopleShatter;
    public Texture green;
    public Texture yellow;
    public Texture red;
    public GameObject fragments;
    public Animator animator;
    /// <summary>
    /// UpdateEarth's texture bands are written for lives 9 down to 1.
    /// </summary>
    public float maxLife = 9;

    private bool pause;
    /// <summary>
    /// Must hold at least maxLife sprites, because UpdateSphere indexes it from 0 to maxLife − 1.
    /// </summary>
    public SpriteRenderer [] lifePie;
    public Color healthy;
    public Color unHealthy;
    public bool isRegenerating = true;
    public float secondsPerRegen;
    public float currentLife;
    /// <summary>
    /// Seconds toward the next regeneration; it also drives the partial fill of the segment
    /// currently regenerating.
    /// </summary>
    private float lifeTimer;
    private Color transition;
    private Collider2D collider;

    // Functions to initiate.
	void Start () {
        if (earthRenderer == null) {
            earthRenderer = GetComponentInChildren<MeshRenderer>();
        }
        fXEarthCompleted.SetActive(false);
        fragments.SetActive(false);
        earthRenderer.material.SetTexture("_MainTex", green);
        collider = GetComponent<Collider2D>();
        transition = TransitionColor(lifeTimer);
        currentLife = maxLife;
        UpdateSphere();
        UpdateEarth();
    }
    // Call these functions every frame of the game.
    void Update() {
        if (!pause) {
            SpinEarth();
            UpdateLife();
            UpdateSphere();
        }
    }
    //Earth rotates everytime.
    private void SpinEarth() {
        earthRenderer.transform.Rotate(Time.deltaTime * Vector3.up * earthSpin);
    }
    // Lifebar manager.
    private void UpdateLife() {
        lifeTimer += 1*Time.deltaTime;
        // At full life the timer is held at 0, so regeneration timing only starts once life drops.
        if (currentLife >= maxLife) {
            lifeTimer = 0;
        }
        // The maxLife − 1 bound stops a regeneration from going past full. With maxLife 9, a life
        // of 8 regenerates to 9, and a life of 9 does nothing.
        if (lifeTimer > secondsPerRegen && isRegenerating && currentLife <= maxLife -1) {
            Regen();
            lifeTimer = 0;
        }
    }
    // Displays lifebar for visual reference.
    private void UpdateSphere() {
        // Segments below currentLife are healthy; the segment whose index equals currentLife fades
        // toward healthy as lifeTimer approaches secondsPerRegen; the rest are unhealthy. For
        // example, with life 6 halfway through a regeneration, indices 0–5 are healthy, 6 is
        // half-blended, and 7–8 are unhealthy.
        for (int i = 0; i < maxLife; i++) {
            if (i < currentLife) {
                lifePie[i].color = healthy;
            }
            else if (i == currentLife) {
                lifePie[i].color = TransitionColor(lifeTimer/secondsPerRegen);
            }
            else {
                lifePie[i].color = unHealthy;
            }
            
        }
    }
    // Updates earth texture based upon damages.
    private void UpdateEarth() {
        if (currentLife == 9 || currentLife == 8 || currentLife == 7) {
            earthRenderer.material.SetTexture("_Diffuse", green);
        } 
        else if (currentLife == 6 || currentLife == 5 || currentLife == 4) {
            earthRenderer.material.SetTexture("_Diffuse", yellow);
        } 
        else if (currentLife == 3 || currentLife == 2 || currentLife == 1) {
            earthRenderer.material.SetTexture("_Diffuse", red);
        } 
        else if (currentLife + (lifeTimer / secondsPerRegen) <= 0){
            DestroyEarth();
        }
    }
    // Transitioning a color between unhealthy and healthy.
    private Color TransitionColor(float progress) {
        // Color.Lerp clamps progress to 0..1, so a timer past secondsPerRegen shows fully healthy.
        transition = Color.Lerp(unHealthy, healthy, progress);
        return transition;
    }
    // For incorporating regeneration effects.
    public void Regen() {
        // Adds exactly one life without checking maxLife; UpdateLife applies that bound before
        // calling this.
        currentLife++;
        SoundManager.PlaySFX("Earth Regenerates");
        Instantiate(fXEarthRegen, transform.position, Quaternion.identity);
        UpdateEarth();
    }
    // For incorporating destroying effects.
    private void DestroyEarth() {
        SoundManager.PlaySFX("Earth Dies Explosion");
        earthRenderer.enabled = false;
        fragments.SetActive(true);
        atmosphereRenderer.SetActive(false);
        collider.enabled = false;
        animator.SetTrigger("Exploded");
        // Goes to every root object, including this one, whose GameOver stops regeneration.
        GameManager.BroadcastAll("GameOver", string.Empty);
        Instantiate(fXEarthExplosion, transform.position, Quaternion.identity);
        
    }
    // Takes a plain amount of damage.
    public void Hurt(int damage) {
        currentLife -= damage;
        UpdateEarth();
    }
    // Function for taking damage.
    public void Hurt(Vector3 positionAndDamage) {
        // The vector packs a world position in x and y and the damage in z, truncated to an int.
        // (2, 3, 1.9) deals 1 damage at (2, 3), with the shatter effect facing away from the
        // earth's centre.
        currentLife -= (int)positionAndDamage.z;
        Vector2 dirShatter = positionAndDamage - transform.position;
        Instantiate(peopleShatter, (Vector2)positionAndDamage, Quaternion.LookRotation(dirShatter));
        UpdateEarth();
    }
    // Earth damages from collider with rigid body.
    public void OnCollisionEnter2D(Collision2D col) {
        // A collision only plays the sound and the shatter effect; life is lost only through Hurt.
        if (col.gameObject.CompareTag("Enemy")) {
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("Earth Impact"));
            Vector2 dirShatter = col.transform.position - transform.position;
            Instantiate(peopleShatter, col.transform.position, Quaternion.LookRotation(dirShatter));
        }
    }

    public void LevelEnd() {
        currentLife = maxLife;
        UpdateEarth();
        fXEarthCompleted.SetActive(true);
        isRegenerating = false;
    }

    public void GameOver() {
        isRegenerating = false;
    }

    /// <summary>
    /// lifeTimer is not cleared here, but UpdateLife zeroes it on the next frame because life is
    /// full again.
    /// </summary>
    public void Reset() {
        fXEarthCompleted.SetActive(false);
        earthRenderer.enabled = true;
        currentLife = maxLife;
        fragments.SetActive(false);
        atmosphereRenderer.SetActive(true);
        isRegenerating = true;
        animator.SetTrigger("Reset");
        collider.enabled = true;
        UpdateEarth();
    }

    private void OnPause() {
        pause = true;
    }

    private void OnUnpause() {
        pause = false;
    }
}

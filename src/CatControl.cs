/*
 * Drives the player cat: its movement direction, a timed swipe attack, its running, idle and
 * floating animation flags, and the star backgrounds it leaves behind as it drifts away after game
 * over. Update does all the work each frame unless paused. It detects leaving or touching the
 * planet with a linecast to groundCheck, and only while grounded (inControl) does it move the cat,
 * attack and count idle time. Whisk only raises a request flag; Update decides whether the
 * cooldown allows a swipe, and the CoolDown coroutine ends it. Start must run first, because it
 * creates the single reused slash object and caches the animator and gravity body.
 */
using UnityEngine;
using System.Collections;

public class CatControl : MonoBehaviour {
    public float moveSpeed = 1.0f;
    public float delaySpeed = 0.1f;
    public float whiskDelay = 1f;
    public float secondsBetweenAttack = 5f;
    public float secondsUntilIdle = 10f;

    public GameObject slash;

    public GameObject armRight;
    public GameObject armLeft;
    public GameObject armMiddle;

    public Transform armOrigin;
    public Transform slashPosition;

    public float repulsionDuringGameOver;
    public float maxVelocity;
    public Transform groundCheck;
    public bool isPacifist;

    public GameObject starBackground;

    private Vector2 earthPosition;
    private GameObject slashInstance;
    private Animator animator;
    private bool isWhisking = false;
    /// <summary>
    /// Starts at 1, so with the default secondsBetweenAttack of 5, the first swipe is refused until
    /// about four seconds of controlled play have passed.
    /// </summary>
    private float attackTimer = 1f;
    private float idleTimer = 0f;
    private Vector3 moveDir;
    private bool activateIdle = false;
    private bool facingRight = true;
    private bool inControl = true;
    private FauxGravityBody fauxBody;
    private Vector2 spawnPoint;
    private Quaternion spawnRotation;
    private bool pause;
    private bool startedFloating = false;
    private bool isGameOver;

    /// <summary>
    /// The earth-to-cat distance at which the next star background appears after game over. Each
    /// spawn moves it out by backgroundSpawnInterval, giving 3, 8.5, 14 and so on; Reset sets it to
    /// 0.
    /// </summary>
    private float nextSpawnBackgroundDistance = 3f;
    private float backgroundSpawnInterval = 5.5f;
    private float destroyAfter = 25f;
    private float perDistance = 8f;
    private int numberOfBackgroundsSpawned = 0;

	void Start () {
        earthPosition = GameObject.Find("Earth").transform.position;
        animator = GetComponent<Animator>();
        groundCheck = transform.Find("GroundCheck");
        fauxBody = GetComponent<FauxGravityBody>();
        // A single slash object is created once and then only toggled and repositioned;
        // SetAttackBoxes keeps it at slashPosition.
        slashInstance = Instantiate(slash, slashPosition.position, transform.rotation) as GameObject;
        slashInstance.SetActive(false);
    }

    /// <summary>
    /// Runs on every controlled frame, so the slash and the three arm objects stay attached to the
    /// cat as it moves and turns.
    /// </summary>
    private void SetAttackBoxes() {
        slashInstance.transform.position = slashPosition.transform.position;
        slashInstance.transform.rotation = transform.rotation;
        armMiddle.transform.position = armOrigin.transform.position;
        armLeft.transform.position = armOrigin.transform.position;
        armRight.transform.position = armOrigin.transform.position;
    }

    void Update() {
        if (!pause) {
            if (isGameOver) {
                GameOverMaintenance();
            }

            // startedFloating makes the floating and landing changes happen once per transition
            // instead of every frame. Leaving the ground also takes away control until the cat
            // lands.
            if (!IsGrounded() && !startedFloating) {
                animator.SetBool("Floating", true);
                animator.SetBool("Running", false);
                startedFloating = true;
                inControl = false;
            } else if (IsGrounded() && startedFloating) {
                animator.SetBool("Floating", false);
                startedFloating = false;
                inControl = true;
            }

            if (inControl) {
                SetAttackBoxes();

                // A request made during the cooldown is dropped. After a swipe, attackTimer is 0,
                // so the next frame's second branch clears isWhisking; the Attacking flag and the
                // slash last until CoolDown ends after whiskDelay. Holding the attack key
                // re-requests every frame, so a swipe fires as soon as attackTimer passes
                // secondsBetweenAttack.
                if (isWhisking && attackTimer > secondsBetweenAttack) {
                    StartCoroutine(CoolDown(whiskDelay));
                    animator.SetBool("Attacking", true);
                    slashInstance.SetActive(true);
                    PlayMeowSound();
                    attackTimer = 0f;
                } else if (isWhisking && attackTimer < secondsBetweenAttack) {
                    isWhisking = false;
                }
                // While attacking, the cat moves at delaySpeed (0.1 by default) instead of
                // moveSpeed (1), which is ten times slower.
                if (animator.GetBool("Attacking")) {
                    idleTimer = 0f;
                    transform.Translate(moveDir * delaySpeed * Time.smoothDeltaTime);
                } else if (!isWhisking || !animator.GetBool("Attacking")) {
                    transform.Translate(moveDir * moveSpeed * Time.smoothDeltaTime);
                }
                // Advances only while the cat is in control, so time spent floating does not count
                // toward the cooldown.
                attackTimer += 1*Time.deltaTime;
                if (moveDir.x < 0 || moveDir.x > 0) {
                    animator.SetBool("Running", true);
                    idleTimer = 0f;
                } else if (moveDir.x == 0) {
                    animator.SetBool("Running", false);
                    idleTimer += 1 * Time.deltaTime;
                }
                // After secondsUntilIdle (10 by default) of standing still, the blink trigger
                // fires and the counter restarts, so the blink repeats every ten seconds.
                if (idleTimer > secondsUntilIdle) {
                    animator.SetTrigger("Blinking");
                    idleTimer = 0f;
                }
            }
            // Facing follows moveDir even while floating, because this check sits outside the
            // inControl block.
            if (moveDir.x > 0 && !facingRight) {
                Flip();
            } else if (moveDir.x < 0 && facingRight) {
                Flip();
            }
        }
    }
    
    private void PlayMeowSound() {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Cat Swipe"));
    }

    public void Whisk() {
        if (!pause && !isPacifist) {
            isWhisking = true;
        }
    }
    
    public void MoveLeft() {
        moveDir = new Vector2(-1, 0);
    }

    public void MoveRight() {
        moveDir = new Vector2(1, 0);
    }

    public void MoveStop() {
        moveDir = new Vector2(0, 0);
    }

    public void GameOver() {
        UnStun();
        isGameOver = true;
        // isPacifist makes Whisk ignore further attack requests for the rest of this game over.
        isPacifist = true;
        // Pushes the cat along its own up direction, away from the planet, with the force applied
        // two units below its position.
        rigidbody2D.AddForceAtPosition(transform.up*repulsionDuringGameOver, transform.position - transform.up*2);
    }
    
    public void GameOverMaintenance() {

        //Probably not the right way to do this, but too bad
        if (Vector3.Distance(earthPosition, transform.position) > nextSpawnBackgroundDistance) {
            nextSpawnBackgroundDistance += backgroundSpawnInterval;
            GameObject background = Instantiate(starBackground, transform.position + transform.up * perDistance, Quaternion.identity) as GameObject;
            numberOfBackgroundsSpawned++;
            background.renderer.sortingOrder -= numberOfBackgroundsSpawned;
            Destroy(background, destroyAfter);
        }
    }

    public void LevelEnd() {
        animator.SetTrigger("Dancing");
    }

    public void Stun() {
        fauxBody.UseGravity(false);
    }

    public void UnStun() {
        fauxBody.UseGravity(true);
    }

    private void OnPause() {
        pause = true;
    }

    private void OnUnpause() {
        pause = false;
    }

    /// <summary>
    /// Returns the cat to the position and rotation captured in OnStartGame and clears the
    /// game-over state.
    /// </summary>
    private void Reset() {
        animator.SetTrigger("Normaling");
        transform.rotation = spawnRotation;
        transform.position = new Vector3(spawnPoint.x, spawnPoint.y, 0);
        rigidbody2D.velocity = Vector2.zero;
        nextSpawnBackgroundDistance = 0;
        animator.SetBool("Floating", false);
        isPacifist = false;
        isGameOver = false;
    }

    private void OnStartGame() {
        spawnRotation = transform.rotation;
        spawnPoint = transform.position;
        isPacifist = false;
    }

    /// <summary>
    /// Mirrors the cat by negating the x scale. It then copies the cat's whole scale onto the slash
    /// and the arms, so they take on the cat's scale, not just the sign.
    /// </summary>
    private void Flip() {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        slashInstance.transform.localScale = theScale;
        transform.localScale = theScale;
        armLeft.transform.localScale = theScale;
        armRight.transform.localScale = theScale;
        armMiddle.transform.localScale = theScale;
    }

    public bool IsWhisking() {
        return isWhisking;
    }

    IEnumerator CoolDown(float delay) {
        yield return new WaitForSeconds(delay);
        animator.SetBool("Attacking", false);
        slashInstance.SetActive(false);
        isWhisking = false;
    }

    private bool IsGrounded() {
        // Draws a line from the cat's pivot to the GroundCheck child and hits only colliders on
        // the layer named "Planet". 1 << layer builds the mask: layer 8, for example, gives 256.
        return Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Planet"));
    }
}

/*
 * Pulls each body toward this object with force gravity, where negative means inward, and turns it
 * so its up axis points away from the centre. GameOver makes gravity positive, pushing bodies
 * away; Reset restores the value saved in Start.
 */
using UnityEngine;

public class FauxGravityAttractor : MonoBehaviour {
    public float gravity = -10f;
    private float originalGravity;
    private Transform myTrans;

    void Start() {
        originalGravity = gravity;
        myTrans = transform;
    }

    public void Attract(Transform body, bool usesGravity) {
        Vector2 gravityVec = (body.position - myTrans.position).normalized;
        Vector2 bodyVec = body.up;

        if (usesGravity) {
            body.rigidbody2D.AddForce(gravityVec * gravity);
        }

        Quaternion targetRotation = Quaternion.FromToRotation(bodyVec, gravityVec) * body.rotation;
        body.rotation = Quaternion.Slerp(body.rotation, targetRotation, 50 * Time.deltaTime);
    }

    public void GameOver() {
        gravity = 1f;
    }

    public void Reset() {
        gravity = originalGravity;
    }
}

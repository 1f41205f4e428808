/*
 * Hands this rigidbody to the attractor every physics step, with built-in gravity and free
 * rotation turned off. usesGravity switches the pull on and off, but not the reorientation.
 */
using UnityEngine;

public class FauxGravityBody : MonoBehaviour {
    public FauxGravityAttractor attractor;
    public bool usesGravity;
    private Transform myTransform;

    void Start() {
        if (attractor == null) {
            FindAttractor();
        }
        rigidbody2D.fixedAngle = true;
        rigidbody2D.gravityScale = 0;
        myTransform = transform;
    }

    void FixedUpdate() {
        attractor.Attract(myTransform, usesGravity);
    }

    private void FindAttractor() {
        GameObject [] attractorObjects = GameObject.FindGameObjectsWithTag("Earth");
        foreach (GameObject go in attractorObjects) {
            // If several objects are tagged Earth, the last one found is used.
            attractor = go.GetComponent<FauxGravityAttractor>();
        }
    }

    public void UseGravity(bool statement) {
        usesGravity = statement;
    }
}

/*
 * Destroys its own game object time seconds after it starts.
 */
using UnityEngine;
using System.Collections;

public class Effect : MonoBehaviour {
    public float time;

    void Start() {
        StartCoroutine(DestroyAfter(time));
    }
    
    IEnumerator DestroyAfter(float t) {
        yield return new WaitForSeconds(t);
        Destroy(gameObject);
    }
}

/*
 * Keeps the camera centred on the earth while the cat is within switchCameraFromEarthAt of it, and
 * otherwise eases it toward the cat. Each frame, Update picks the target again and smooth-damps
 * the camera so that the target lands at the viewport centre. Once the cat is far away and the
 * camera is more than one unit from it, the camera becomes a child of the cat's transform. The
 * zoom methods run LerpTo coroutines on the orthographic size. Start must run before Update,
 * because Update uses the cached transforms.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour {
    public Transform cat;
    public Transform earth;
    public Transform mainMenu;

    private Transform catTrans;
    private Transform earthTrans;
    private Transform camTrans;

    public float dampTime = 0.15f;

    public float zoomTime;

    public float switchCameraFromEarthAt;

    public float maxZoom;
    public float minZoom;
    public float medZoom;
    /// <summary>
    /// Update reassigns target on every frame, so setting it to null below only skips the move for
    /// the rest of that frame.
    /// </summary>
    private Transform target = null;
    /// <summary>
    /// Holds the SmoothDamp velocity between frames; it has to live in a field for the damping to
    /// carry over from one frame to the next.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    private void Start() {
        if (!earth) {
            earth = GameObject.Find("Earth").transform;
        }
        if (!cat) {
            cat = GameObject.Find("Cat").transform;
        }
        catTrans = cat.transform;
        earthTrans = earth.transform;
        camTrans = transform;
    }
    void Update () {
        if (!IsPlayerAndEarthFarAway()) {
            FocusCamera(earthTrans);
        } else {
            FocusCamera(catTrans);
        }
        if (target) {
            // The viewport point keeps the target's depth in point.z, so the viewport centre is
            // projected back at that same depth. delta is how far the target sits from the screen
            // centre in world units: a target at x 3 with the centre at x 1 gives delta x 2.
            Vector3 point = camera.WorldToViewportPoint(target.position);
            Vector3 delta = target.position
                - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            Vector3 destination = camTrans.position + delta;
            
            camTrans.position = Vector3.SmoothDamp(camTrans.position, destination,
                ref velocity, dampTime);

            if (IsPlayerAndEarthFarAway()) {
                float distance = Vector3.Distance(target.gameObject.transform.position,
                    camTrans.position);

                // Vector3.Distance is a full 3D distance, so the camera's z offset from the target
                // counts toward this one-unit threshold.
                if (distance > 1) {
                    // Parenting makes the camera follow the cat's movement and rotation; Reset
                    // clears the parent and the rotation again.
                    transform.parent = target;
                    target = null;
                }
            }
        }
	}
    /// <summary>
    /// Stops every coroutine on this component, including a running zoom, before starting the new
    /// lerp. ZoomIn targets maxZoom, ZoomMedium targets medZoom and ZoomOut targets minZoom.
    /// </summary>
    public void ZoomIn() {
        StopAllCoroutines();
        StartCoroutine(LerpTo(maxZoom, zoomTime));
    }
    public void ZoomMedium() {
        StopAllCoroutines();
        StartCoroutine(LerpTo(medZoom, zoomTime));
    }
    public void ZoomOut() {
        StopAllCoroutines();
        StartCoroutine(LerpTo(minZoom, zoomTime));
    }
    public void FocusCamera(Transform transformNew) {
        target = transformNew;
    }
    public void OnStartGame() {
        FocusCamera(earthTrans);
    }
    public void GameOver() {
        ZoomIn();
    }
    /// <summary>
    /// Snaps to medZoom without lerping, clears the rotation and parent set while following the
    /// cat, and looks at the earth again.
    /// </summary>
    private void Reset() {
        camera.orthographicSize = medZoom;
        camTrans.rotation = Quaternion.identity;
        camTrans.parent = null;
        FocusCamera(earthTrans);
    }

    private void LevelEnd() {
        ZoomMedium();
    }
    
    /// <summary>
    /// Lerps the orthographic size over time seconds and ends at newSize. Each zoom call stops the
    /// earlier zoom first, so only the latest one sets the size.
    /// </summary>
    IEnumerator LerpTo(float newSize, float time) {
        float elapsedTime = 0.0f;
        float startSize = camera.orthographicSize;
        
        while (elapsedTime < time) {
            camera.orthographicSize = Mathf.Lerp(startSize, newSize, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        camera.orthographicSize = newSize;
    }
    /// <summary>
    /// Compares only x and y. For example, the earth at (0,0) and the cat at (3,4) are 5 apart,
    /// which counts as far when switchCameraFromEarthAt is below 5.
    /// </summary>
    private bool IsPlayerAndEarthFarAway() {
        Vector2 earthPosition = earthTrans.position;
        Vector2 catPosition = catTrans.position;
        if (Vector2.Distance(earthPosition, catPosition) > switchCameraFromEarthAt) {
            return true;
        }
        return false;
    }
}

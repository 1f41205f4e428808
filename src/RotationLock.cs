using UnityEngine;

public class RotationLock : MonoBehaviour {

	private Quaternion initialRotation;
	
	private Vector3 theScale;

	// Use this for initialization
	void Start () {
		theScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Puts back the starting scale after all Update calls, so scale changes made elsewhere never
	/// show.
	/// </summary>
	void LateUpdate() 
	 {
		transform.localScale = theScale;
	 }
}

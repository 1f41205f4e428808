/*
 * Enables touch input on Android, or keyboard input on the listed Windows and web players while
 * deactivating every child object. On any other platform neither control is enabled here.
 */
using UnityEngine;

public class PlatformChecker : MonoBehaviour {

	public KeyboardControl keyboard;
	public TouchControl touch;

	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.Android)
			touch.enabled = true;
		else if(Application.platform == RuntimePlatform.WindowsEditor || 
		   Application.platform == RuntimePlatform.WindowsPlayer || 
		   Application.platform == RuntimePlatform.WindowsWebPlayer ||
		   Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			keyboard.enabled = true;
			
			foreach (Transform child in transform) {
				child.gameObject.SetActive(false);
			}
		}
	}
}

/*
 * Turns keyboard buttons into cat commands each frame. A key press sets the direction, releasing
 * both direction keys stops the cat, and holding the attack key requests a swipe every frame. Left
 * wins when both direction keys go down in the same frame.
 */
using UnityEngine;


public class KeyboardControl : MonoBehaviour {
    public CatControl player;

	void Update () {
        if (Input.GetButtonDown("Keyboard_Pause")) {
            GameManager.Pause();
        }
        if (Input.GetButtonDown("Keyboard_Left")) {
            player.MoveLeft();
        }else if (Input.GetButtonDown("Keyboard_Right")) {
            player.MoveRight();
        } else if (!Input.GetButton("Keyboard_Left") && !Input.GetButton("Keyboard_Right")) {
            player.MoveStop();
        }
        if (Input.GetButton("Keyboard_Attack")) {
            player.Whisk();
        }
	}
}

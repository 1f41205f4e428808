/*
 * Shows the quit and try-again buttons after delayButtonTime and handles presses by mouse or
 * touch. Pressing a button swaps it to its pressed texture; releasing over it restores the texture
 * and either quits or calls GameManager.Reset. Both buttons are hidden on start and on Reset, then
 * shown by DelayButtonShow. OnEnable also starts DelayButtonShow, so each time the screen is
 * enabled the buttons reappear after the delay.
 */
using UnityEngine;
using System.Collections;

public class GameOverScreen : MonoBehaviour { 
    
    public GUITexture quitButton;
    public Texture quitButtonUnpressed;
    public Texture quitButtonPressed;
    public GUITexture tryAgainButton;
    public Texture tryAgainButtonUnpressed;
    public Texture tryAgainButtonPressed;
    public float delayButtonTime;
    
    private void Start() {
        quitButton.gameObject.SetActive(false);
        tryAgainButton.gameObject.SetActive(false);
        StartCoroutine(DelayButtonShow(delayButtonTime));
        // Centres quit at nine tenths of the screen width and try-again at one tenth, both at half
        // height, keeping their sizes. The integer division rounds down: a width of 1925 gives
        // 1925/10*9 = 1728, minus half the button width.
        quitButton.pixelInset = new Rect(Screen.width/10*9 - quitButton.pixelInset.width/2, Screen.height/2 - quitButton.pixelInset.height/2, quitButton.pixelInset.width, quitButton.pixelInset.height);
        tryAgainButton.pixelInset = new Rect(Screen.width/10*1 - tryAgainButton.pixelInset.width/2, Screen.height/2 - tryAgainButton.pixelInset.height/2, tryAgainButton.pixelInset.width, tryAgainButton.pixelInset.height);
    }

    private void Update() {
        if (quitButton.HitTest(Input.mousePosition)) {
            if (Input.GetMouseButtonDown(0)) {
                quitButton.texture = quitButtonPressed;
            }
            // A release counts only while the pointer is still over the button; releasing
            // elsewhere leaves the pressed texture showing.
            if (Input.GetMouseButtonUp(0)) {
                quitButton.texture = quitButtonUnpressed;
                Application.Quit();
            }
        }
        if (tryAgainButton.HitTest(Input.mousePosition)) {
            if (Input.GetMouseButtonDown(0)) {
                tryAgainButton.texture = tryAgainButtonPressed;
               
            }
                    
            if (Input.GetMouseButtonUp(0)) {
                tryAgainButton.texture = tryAgainButtonUnpressed;
                GameManager.Reset();
            }
        }
        // Every touch is checked: any touch over a button that is not ending shows it pressed, and
        // any touch whose Ended phase falls over it triggers the action.
        if (Input.touches.Length <= 0) {
            return;
        } else {
            for (int i = 0; i < Input.touchCount; i++) {
                if (quitButton.HitTest(Input.GetTouch(i).position)) { 
                    if (Input.GetTouch(i).phase != TouchPhase.Ended) {
                        quitButton.texture = quitButtonPressed;
                    }

                    if (Input.GetTouch(i).phase == TouchPhase.Ended) {
                        quitButton.texture = quitButtonUnpressed;
                        Application.Quit();
                    }
                }
                if (tryAgainButton.HitTest(Input.GetTouch(i).position)) {
                    if (Input.GetTouch(i).phase != TouchPhase.Ended) {
                        tryAgainButton.texture = tryAgainButtonPressed;
                    }

                    if (Input.GetTouch(i).phase == TouchPhase.Ended) {
                        tryAgainButton.texture = tryAgainButtonUnpressed;
                        GameManager.Reset();
                    }
                }
            }
        }
    }

    void OnEnable() {
        StartCoroutine(DelayButtonShow(delayButtonTime));
    }

    void Reset() {
        quitButton.gameObject.SetActive(false);
        tryAgainButton.gameObject.SetActive(false);
    }

    IEnumerator DelayButtonShow(float t) {
        yield return new WaitForSeconds(t);
        quitButton.gameObject.SetActive(true);
        tryAgainButton.gameObject.SetActive(true);
    }
}

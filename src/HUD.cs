/*
 * Shows the score at the top left, the text set through ChangeRightText at the top right, and the
 * text set through ChangeCenterText at the centre, each placed distanceFromCorner pixels in from
 * the corner. Other code writes these strings through the static hUD instance. Update copies them
 * into the GUITexts every frame, reading the score from GameManager each time, so changes show on
 * the next frame.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
    public static HUD hUD;

    public GameObject hud;
    public GUIText rightText;
    public GUIText leftText;
    public GUIText centerText;

    public int distanceFromCorner;

    private string currentRightText;
    private string currentLeftText;
    private string currentCenterText = string.Empty;

    private void Start() {
        rightText.pixelOffset = new Vector2(Screen.width - distanceFromCorner, Screen.height - distanceFromCorner);
        leftText.pixelOffset = new Vector2(distanceFromCorner, Screen.height - distanceFromCorner);
        centerText.pixelOffset = new Vector2(Screen.width/2, Screen.height/2);
    }

    private void Update() {
        rightText.text = currentRightText;
        currentLeftText = "Score: " + GameManager.GetScore();
        leftText.text = currentLeftText;
        centerText.text = currentCenterText;
    }

    void OnStartGame() {
        hud.SetActive(true);
    }

    void Reset() {
        rightText.gameObject.SetActive(true);
        leftText.gameObject.SetActive(true);
    }

    void OnPause() {

    }

    void OnUnpause() {

    }

    /// <summary>
    /// Hides only the right text; Reset shows it again.
    /// </summary>
    void LevelEnd() {
        rightText.gameObject.SetActive(false);
    }

    public static void ChangeCenterText(string announce) {
        hUD.currentCenterText = announce;
    }

    public static void ChangeRightText(string announce) {
        hUD.currentRightText = announce;
    }

    void Awake() {
        if (hUD != null) {
            Destroy(hUD);
        } else {
            hUD = this;
        }
    }

}

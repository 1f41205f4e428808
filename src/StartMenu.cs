/*
 * Drives three GUITexture buttons on the start menu from mouse input. Each button shows its
 * pressed texture after a press over it and acts on a release over it. Start hands the game over
 * to GameManager. Credits and tutorial each open a screen over the menu and hide buttons, and
 * Update brings all the buttons back once neither screen is active.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour {

    public GUITexture startButton;
    public Texture startButtonUnpressed;
    public Texture startButtonPressed;

    public GUITexture creditButton;
    public Texture creditButtonUnpressed;
    public Texture creditButtonPressed;

    public GUITexture tutorialButton;
    public Texture tutorialButtonUnpressed;
    public Texture tutorialButtonPressed;

    public GameObject creditScreen;
    public GameObject tutorialScreen;

	// Use this for initialization
	void Start () {
        creditScreen.SetActive(false);
        tutorialScreen.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Restores all three buttons in any frame where neither overlay screen is open.
        if (!creditScreen.activeSelf && !tutorialScreen.activeSelf)
        {
            startButton.gameObject.SetActive(true);
            creditButton.gameObject.SetActive(true);
            tutorialButton.gameObject.SetActive(true);
        }

		if(startButton.HitTest(Input.mousePosition))
		{
			// GetMouseButtonDown and GetMouseButtonUp are true only in the frame the mouse button
			// changes, so the pressed texture stays until a release over this button swaps it
			// back.
			if(Input.GetMouseButtonDown(0))
			{
				startButton.texture = startButtonPressed;
			}
			if(Input.GetMouseButtonUp(0))
			{
				startButton.texture = startButtonUnpressed;
				GameManager.StartGame();
			}
		}

        if (creditButton.HitTest(Input.mousePosition) && creditButton.gameObject.activeSelf)
        {
			if(Input.GetMouseButtonDown(0))
			{
				creditButton.texture = creditButtonPressed;
			}
            if(Input.GetMouseButtonUp(0))
            {
                creditButton.texture = creditButtonUnpressed;

                // A release while the credit screen is open closes it; otherwise the release opens
                // it.
                if (creditScreen.activeSelf)
                {
                    creditScreen.SetActive(false);
                    startButton.gameObject.SetActive(true);
                    creditButton.gameObject.SetActive(true);
                    tutorialButton.gameObject.SetActive(true);
                }

                else
                {
                    creditScreen.SetActive(true);
                }

                // Runs in both branches. Hiding the tutorial button also keeps the tutorial check
                // below from handling this same release. The credit button stays while the credit
                // screen is open, so a second click closes it.
                startButton.gameObject.SetActive(false);
                creditButton.gameObject.SetActive(creditScreen.activeSelf);
                tutorialButton.gameObject.SetActive(false);
            }
        }
        
        if (tutorialButton.HitTest(Input.mousePosition) && tutorialButton.gameObject.activeSelf)
        {
			if(Input.GetMouseButtonDown(0))
			{
				tutorialButton.texture = tutorialButtonPressed;
			}
            if(Input.GetMouseButtonUp(0))
            {
                tutorialButton.texture = tutorialButtonUnpressed;

                // When closing, the buttons shown here are hidden again just below, and the next
                // Update shows them, since neither screen is open then. After opening, all three
                // buttons stay hidden until tutorialScreen becomes inactive.
                if (tutorialScreen.activeSelf)
                {
                    tutorialScreen.SetActive(false);
                    startButton.gameObject.SetActive(true);
                    creditButton.gameObject.SetActive(true);
                    tutorialButton.gameObject.SetActive(true);
                }

                else
                {
                    tutorialScreen.SetActive(true);
                }

                startButton.gameObject.SetActive(false);
                creditButton.gameObject.SetActive(false);
                tutorialButton.gameObject.SetActive(false);
            }
        }
	}
}

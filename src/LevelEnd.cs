/*
 * Shows quit and try-again buttons after a delay and handles them by mouse and touch. A press
 * shows the pressed texture. A mouse release, or a touch ending over a button, quits the
 * application or calls GameManager.Reset.
 */
using UnityEngine;
using System.Collections;

public class LevelEnd : MonoBehaviour 
{
	public GUITexture quitButton;
	public Texture quitButtonUnpressed;
	public Texture quitButtonPressed;
	public GUITexture tryAgainButton;
	public Texture tryAgainButtonUnpressed;
	public Texture tryAgainButtonPressed;
	public float delayButtonTime;
	public Transform topText;
	public Transform bottomText;
	
	void Start()
	{
		quitButton.gameObject.SetActive(false);
		tryAgainButton.gameObject.SetActive(false);
		// The buttons are hidden first and shown by DelayButtonShow after delayButtonTime seconds.
		StartCoroutine(DelayButtonShow(delayButtonTime));
		// Centers quit at 90% of screen width and try-again at 10%, both at half height.
		// Screen.width / 10 is integer division, so a width of 800 and an inset width of 100 give
		// x = 720 - 50 = 670.
		quitButton.pixelInset = new Rect(Screen.width / 10 * 9 - quitButton.pixelInset.width/2, Screen.height / 2 - quitButton.pixelInset.height/2, quitButton.pixelInset.width, quitButton.pixelInset.height);
		tryAgainButton.pixelInset = new Rect(Screen.width / 10 * 1 - tryAgainButton.pixelInset.width/2, Screen.height / 2 - tryAgainButton.pixelInset.height/2, tryAgainButton.pixelInset.width, tryAgainButton.pixelInset.height);
	}
	
	void Update()
	{
		if (quitButton.HitTest(Input.mousePosition))
		{
			if (Input.GetMouseButtonDown(0))
			{
				quitButton.texture = quitButtonPressed;
			}
			if (Input.GetMouseButtonUp(0))
			{
				quitButton.texture = quitButtonUnpressed;
				Application.Quit();
			}
		}
		
		if (tryAgainButton.HitTest(Input.mousePosition))
		{
			if (Input.GetMouseButtonDown(0))
			{
				tryAgainButton.texture = tryAgainButtonPressed;
			}
			if (Input.GetMouseButtonUp(0))
			{
				tryAgainButton.texture = tryAgainButtonUnpressed;
				GameManager.Reset();
			}
		}
		
		if (Input.touches.Length <= 0) 
		{
		} 
		else
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (quitButton.HitTest(Input.GetTouch(i).position))
				{
					// Any touch phase other than Ended shows the pressed texture. The Ended phase
					// acts like a mouse release.
					if (Input.GetTouch(i).phase != TouchPhase.Ended)
					{
						quitButton.texture = quitButtonPressed;
					}
					if (Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						quitButton.texture = quitButtonUnpressed;
						Application.Quit();
					}
				}
				
				if (tryAgainButton.HitTest(Input.GetTouch(i).position))
				{
					if (Input.GetTouch(i).phase != TouchPhase.Ended)
					{
						tryAgainButton.texture = tryAgainButtonPressed;
					}
					if (Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						tryAgainButton.texture = tryAgainButtonUnpressed;
						GameManager.Reset();
					}
				}
			}
		}
	}
	
	IEnumerator DelayButtonShow (float t)
	{
		yield return new WaitForSeconds(t);
		quitButton.gameObject.SetActive(true);
		tryAgainButton.gameObject.SetActive(true);
	}
}

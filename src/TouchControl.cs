/*
 * Turns touches on three on-screen GUITexture buttons into player actions. Left and right move the
 * player while touched, and the swipe area triggers a whisk. Start sizes the buttons from the
 * screen width and hides them. The private game-state handlers show the buttons in play and hide
 * them on pause or game over; they are reached by name through Unity messaging.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour {

	public CatControl player;
	public GameObject touch;

	public GUITexture leftTouch;
	public GUITexture rightTouch;
	public GUITexture swipeTouch;
	public float alphaGUI;
	public int distanceFromCorner;
	public float buttonSizeDividedByScreen;

	private bool isSwipe;

	private Vector3 wp;
	private Vector2 touchPos;

	private int leftTouchIndex;
	private int rightTouchIndex;

	// Use this for initialization
	void Start () {
		// Each button is a square with a side of the screen width divided by
		// buttonSizeDividedByScreen. For example, 800 pixels over 8 gives 100-pixel buttons, with
		// left at the corner inset, right beside it and swipe against the right edge.
		leftTouch.pixelInset = new Rect (distanceFromCorner, distanceFromCorner, Screen.width / buttonSizeDividedByScreen, Screen.width / buttonSizeDividedByScreen);
		rightTouch.pixelInset = new Rect (distanceFromCorner + leftTouch.pixelInset.width, distanceFromCorner, Screen.width / buttonSizeDividedByScreen, Screen.width / buttonSizeDividedByScreen);
		swipeTouch.pixelInset = new Rect (Screen.width - leftTouch.pixelInset.width, distanceFromCorner, Screen.width / buttonSizeDividedByScreen, Screen.width / buttonSizeDividedByScreen);
		
		leftTouch.gameObject.SetActive(false);
		rightTouch.gameObject.SetActive(false);
		swipeTouch.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {

		if(Input.touches.Length <= 0)
		   return;
		else
		{
			for (int i = 0; i < Input.touchCount; ++i) 
			{
		        if (leftTouch.HitTest(Input.GetTouch(i).position)) 
				{ 
		       		if(Input.GetTouch(i).phase != TouchPhase.Ended)
					{
						player.MoveLeft();
						leftTouchIndex = i;
					}
				}
				if (rightTouch.HitTest(Input.GetTouch(i).position)) 
				{ 
		       		if(Input.GetTouch(i).phase != TouchPhase.Ended)
					{
						player.MoveRight();
						rightTouchIndex = i;
					}
				}
				if (swipeTouch.HitTest(Input.GetTouch(i).position)) 
				{ 
					// The swipe acts only after a touch's first frame, and IsWhisking keeps it
					// from restarting a whisk already in progress.
					if(Input.GetTouch(i).phase != TouchPhase.Began)
					{
						if(!player.IsWhisking())
							player.Whisk();
					}
				}

				// A touch ending at the index last recorded for either button stops movement and
				// resets both indices to -1.
				if(Input.GetTouch(i).phase == TouchPhase.Ended)
				{
					if(i == leftTouchIndex || i == rightTouchIndex)
					{
						leftTouchIndex = rightTouchIndex = -1;
   						player.MoveStop();
					}
				}
 			}
		}
	}

    private void OnStartGame()
    {
		ShowTouch(true);
    }

    private void GameOver()
    {
		ShowTouch(false);
    }

    private void Reset()
    {
		ShowTouch(true);
    }

    private void OnPause()
    {
		ShowTouch(false);
    }

    private void OnUnpause()
    {
		ShowTouch(true);
    }

	private void ShowTouch(bool b)
	{
		leftTouch.gameObject.SetActive(b);
		rightTouch.gameObject.SetActive(b);
		swipeTouch.gameObject.SetActive(b);
	}
}

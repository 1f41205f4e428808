/*
 * Pages through a sprite sequence on a click or single touch over this object's collider. Once the
 * last page is shown, the next click or touch anywhere hides the screen and returns it to the
 * first page.
 */
using UnityEngine;

public class PopUpScreen : MonoBehaviour {

	public GameObject screen;
	public SpriteRenderer screenRenderer;
	public Sprite[] pages;
	public float perTapTime;
	
	float lastTapTime;
	int pageNumber = 1;
	
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 touchPos = new Vector2(wp.x, wp.y);
			
			// pageNumber counts the pages shown. With 3 pages, a tap shows pages[1], the next
			// shows pages[2], and once it reaches 3 the next tap closes.
			if(pageNumber >= pages.Length && (lastTapTime + perTapTime < Time.realtimeSinceStartup))
			{
				lastTapTime = Time.realtimeSinceStartup;
				screen.SetActive(false);
				pageNumber = 1;
				print ("Hej");
				screenRenderer.sprite = pages[0];
			}
			
			else if(collider2D == Physics2D.OverlapPoint(touchPos) && (lastTapTime + perTapTime < Time.realtimeSinceStartup))
			{
				lastTapTime = Time.realtimeSinceStartup;
				screenRenderer.sprite = pages[pageNumber];
				pageNumber++;
			}
		}
		
		if(Input.touchCount == 1)
		{
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            Vector2 touchPos = new Vector2(wp.x, wp.y);
			
			// This block shares lastTapTime with the mouse block, so with a positive perTapTime
			// one frame cannot advance twice.
			if(pageNumber >= pages.Length && (lastTapTime + perTapTime < Time.realtimeSinceStartup))
			{
				lastTapTime = Time.realtimeSinceStartup;
				screen.SetActive(false);
				pageNumber = 1;
				print ("Hej");
				screenRenderer.sprite = pages[0];
			}
			
			else if(collider2D == Physics2D.OverlapPoint(touchPos) && (lastTapTime + perTapTime < Time.realtimeSinceStartup))
			{
				lastTapTime = Time.realtimeSinceStartup;
				screenRenderer.sprite = pages[pageNumber];
				pageNumber++;
			}
		}
	}
}

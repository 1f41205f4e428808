/*
 * Toggles a two-page credits screen. A single touch on this object's collider shows page 2, and
 * the next one hides the screen and resets it to page 1.
 */
using UnityEngine;

public class CreditScript : MonoBehaviour {

	public GameObject creditScreen;
	public SpriteRenderer creditScreenRenderer;
	public Sprite page1, page2;
	public float perTapTime;
	float lastTapTime;
	int pageNumber = 1;
	
	void Update () {
		if(Input.touchCount == 1)
		{
			Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            Vector2 touchPos = new Vector2(wp.x, wp.y);
			
			if(collider2D == Physics2D.OverlapPoint(touchPos))
			{
				// perTapTime spaces out taps, since a held touch is seen every frame. With 0.5, a
				// flip at 10.0 s ignores touches until after 10.5 s.
				if(pageNumber == 1 && (lastTapTime + perTapTime < Time.realtimeSinceStartup))
				{
					lastTapTime = Time.realtimeSinceStartup;
					creditScreenRenderer.sprite = page2;
					pageNumber = 2;
				}
				else if(pageNumber == 2 && (lastTapTime + perTapTime < Time.realtimeSinceStartup))
				{
					lastTapTime = Time.realtimeSinceStartup;
					creditScreen.SetActive(false);
					creditScreenRenderer.sprite = page1;
					pageNumber = 1;
				}
			}
		}
	}
}

/*
 * Colours a row of sprites as a meter. Slots below currentLife use the healthy colour, and the
 * slot at currentLife fades from unHealthy to healthy as lifeTimer grows. The remaining slots stay
 * unHealthy.
 */
using UnityEngine;

public class LifeMeter : MonoBehaviour {

	public SpriteRenderer[] lifePie;
	public float maxLife = 9f;

	public Color healthy;
	public Color unHealthy;

	private float currentLife;
	
	private float lifeTimer;
	
	private Color transition;
	
	// Use this for initialization
	void Start () {
		transition = TransitionColor(lifeTimer);

		currentLife = maxLife;
		UpdateSphere();
	}
	
	// Update is called once per frame
	void Update () {
		

		// At 0.1 per second the fading slot takes about ten seconds to fill, after which
		// currentLife moves on one slot and the fade restarts from zero.
		lifeTimer += 0.1f*Time.deltaTime;
		UpdateSphere();

		if(lifeTimer > 1)
		{
			lifeTimer = 0;
			currentLife++;
		}
		
	}



	private void UpdateSphere()
	{

		

		for (int i = 0; i < maxLife; i++)
		{
			if(i < currentLife)
				lifePie[i].color = healthy;
			else if(i == currentLife)
				lifePie[i].color = TransitionColor(lifeTimer);
			else
				lifePie[i].color = unHealthy;
		}
	}
	
	private Color TransitionColor(float progress)
	{
		transition = Color.Lerp(unHealthy, healthy, progress);
		
		return transition;
	}
	
	
	
	
}

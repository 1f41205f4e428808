using UnityEngine;

public class ParticleEffectForeground : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Makes the particles draw on the Foreground sorting layer.
        particleSystem.renderer.sortingLayerName = "Foreground";
	}
}

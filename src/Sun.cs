using UnityEngine;

public class Sun : MonoBehaviour {
	
	private float duration = 20.0f;
	
	void Update() {
	 
		// One cycle takes 20 seconds: intensity is 1 at t=0 and 0 at t=10.
		float phi = Time.time / duration * 2 * Mathf.PI;
		float amplitude = Mathf.Cos(phi) * 0.5F + 0.5F;

		GetComponent<Light>().intensity = amplitude;
	}
}

using UnityEngine;

public class cameraShake : MonoBehaviour {

	public float shakeDuration = 0.5f;
	public float shakeAmount = 0.3f;

	Vector3 originalPos;
	float shakeLeft;

	/// <summary>
	/// Starts a shake, or lengthens one under way; the camera then returns to where it stood
	/// before it and this script switches itself off.
	/// </summary>
	public void Shake(){
		if (shakeLeft <= 0) {
			originalPos = transform.localPosition;
		}
		shakeLeft = shakeDuration;
	}

	// Update is called once per frame
	void Update () {
		if (shakeLeft <= 0) {
			return;
		}
		shakeLeft -= Time.deltaTime;
		if (shakeLeft > 0) {
			transform.localPosition = originalPos + new Vector3 (Random.Range (-shakeAmount, shakeAmount), Random.Range (-shakeAmount, shakeAmount), 0);
		} else {
			transform.localPosition = originalPos;
			enabled = false;
		}
	}
}

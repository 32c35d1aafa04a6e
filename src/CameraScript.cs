using UnityEngine;

/// <summary>
/// The main camera: turns once around the goat at the start of a round, then follows it from behind.
/// </summary>
public class CameraScript : MonoBehaviour {
	
	[HideInInspector] public bool startingRotation = true;
	public float rotationTime = 3f, distance = 8f, height = 4f;
	
	private float angle;
	
	void Update () {
		if(startingRotation) {
			angle += 360f * Time.deltaTime / rotationTime;
			if(angle >= 360f) {
				angle = 0f;
				startingRotation = false;
			}
		}
		Transform goat = GoatController.SharedController().transform;
		transform.rotation = goat.rotation * Quaternion.Euler(0f, angle, 0f);
		transform.position = goat.position + transform.rotation * new Vector3(0f, height, -distance);
	}
}

using UnityEngine;

/// <summary>
/// The rocket: the goat touching it starts GameController's countdown; Activate launches it.
/// </summary>
public class RocketScript : MonoBehaviour {
	
	public float speed = 10f;
	private bool isLaunched;
	
	public void Activate () {
		isLaunched = true;
		Destroy(gameObject, 5f);
	}
	
	void Update () {
		if(isLaunched) {
			transform.Translate(Vector3.up * speed * Time.deltaTime);
		}
	}
	
	void OnCollisionEnter (Collision other) {
		if(other.gameObject.CompareTag("Player")) {
			GameController.SharedController().SendMessage("LaunchRocket");
		}
	}
}

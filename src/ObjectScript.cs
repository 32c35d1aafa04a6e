using UnityEngine;

/// <summary>
/// A smashable object. Its name is what missions count and the bonus label shows; it scores its
/// points once.
/// </summary>
public class ObjectScript : MonoBehaviour {
	
	public int points = 10;
	[HideInInspector] public bool isHit;
	
	// Sent by the goat and by bombs: pushes the object away from the blast.
	void AddExplosionForce (Vector3 from) {
		Vector3 away = transform.position - from;
		away.y = 0f;
		transform.position += away.normalized * 2f;
	}
}

/*
 * On contact with the player, plays the shared explosion at this object, which destroys it a
 * second later, and reports the hit.
 */
using UnityEngine;

public class ExplosiveScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter (Collision other) {
		if(other.gameObject.CompareTag("Player")) {
			GameController.SharedController().PlayExplosion(gameObject);
			GoatController.SharedController().Hit(gameObject, false);
		}
	}
	
}

/*
 * Removes its GameObject seven seconds after Start, using a coroutine that waits and then destroys
 * it.
 */
using UnityEngine;
using System.Collections;

public class DestroyEffect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine(DestroyObject());
	}
	
	IEnumerator DestroyObject () {
		yield return new WaitForSeconds(7f);
		Destroy(gameObject);
	}

}

/*
 * Counts a placed bomb down from 3 on the shared counting label, one tick per second through an
 * InvokeRepeating started by GameController, then spawns its explosion effect. The sound follows
 * half a second after zero, and damage half a second after that. The damage hits objects and
 * humans within radius 10, and the bomb then lets GameController place another.
 */
using UnityEngine;
using System.Collections;

public class GoatBombScript : MonoBehaviour {

	[HideInInspector] public UILabel counterLabel;
	public GameObject effect;
	private int counter;
	// Use this for initialization
	public void Set() {
		counter = 3;
		// Uses GameController's countingLabel, so the bomb and rocket countdowns write to the same
		// label.
		counterLabel = GameController.SharedController().countingLabel;
		counterLabel.text = string.Empty + counter;
		effect.SetActive(false);
	}
		
	void StartCount(){
		counter -= 1;
		counterLabel.text = string.Empty + counter;
		
		if(counter == 0){
			counterLabel.text = string.Empty;
			CancelInvoke("StartCount");
			GameObject obj = Instantiate(effect) as GameObject;
			obj.transform.position = transform.position;
			obj.transform.parent = transform.parent;
			obj.SetActive(true);
			
			// Removal at 1.5 seconds must stay after the damage at 1.0 second, because destroying
			// the bomb stops its coroutines; the effect's removal runs on GameController instead.
			StartCoroutine(RemoveObject(1.5f));
			GameController.SharedController().StartCoroutine(EndExplosion(2.5f, obj));
			StartCoroutine(StartExplosion());
		}
		
	}
	
	IEnumerator StartExplosion () {
	yield return new WaitForSeconds(0.5f);
		SoundManager.SharedController().PlayExplosionSound();
		StartCoroutine(ExplosionDamage(collider.bounds.center, 10f));
	}
	
	IEnumerator ExplosionDamage(Vector3 center, float radius)
	{
	yield return new WaitForSeconds(0.5f);
	Collider[] hitColliders = Physics.OverlapSphere(center, radius);
	int i = 0;
	while (i < hitColliders.Length) {
		// Skips the bomb itself and anything tagged as terrain; only colliders carrying
		// ObjectScript or HumanScript are pushed and counted as hits.
		if(hitColliders[i].gameObject.Equals(gameObject) == false && !hitColliders[i].tag.Equals("TerrainTag")){
			if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>()) {
				hitColliders[i].SendMessage("AddExplosionForce",transform.position, SendMessageOptions.DontRequireReceiver);
				GoatController.SharedController().Hit(hitColliders[i].gameObject, true);
			}
		}
		i++;
	}
	}
	
	IEnumerator RemoveObject (float delay) {
		yield return new WaitForSeconds(delay);
		GameController.SharedController().TogglePlaceBomb();
		Destroy(gameObject);
	}
	
	IEnumerator EndExplosion (float delay, GameObject eff) {
		yield return new WaitForSeconds(delay);
		Destroy(eff);
	}
}

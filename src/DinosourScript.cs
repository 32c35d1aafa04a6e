/*
 * Walks a dinosaur sideways at 4 units per second until it touches the player. It then plays a
 * bite or attack animation, reports the hit to the goat controller and resumes walking three
 * seconds later. The type picks both the walking direction and the attack clip.
 */
using UnityEngine;
using System.Collections;

public class DinosourScript : MonoBehaviour {
	
	public enum DinosourType {
		kDinosour1,
		kDinosour2
	}
	
	public DinosourType type;
	
	private bool isHit;
	// Use this for initialization
	void Start() {
		isHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isHit){
		Vector3 fwd = transform.TransformDirection(Vector3.left);
		if(type == DinosourType.kDinosour2)
			fwd = transform.TransformDirection(Vector3.right);
		transform.Translate(fwd*Time.deltaTime*4f);
		}
	}
	
	void OnCollisionEnter(Collision other)
   {
       if(other.gameObject.CompareTag("Player")) {
			isHit = true;
			animation.Stop();
			if(type == DinosourType.kDinosour2){
			animation.Play("attack");
			} else {
			animation.Play("bite");
			}
			StartCoroutine(ToggleHit());
			GoatController.SharedController().Hit(gameObject, false);
	   }
	}
	
	IEnumerator ToggleHit () {
		yield return new WaitForSeconds(3f);
		isHit = false;
		animation.Play("walk");
	}
}

/*
 * Hides an object's child renderers and its collider soon after it leaves the camera view, and
 * restores them when it returns. Becoming visible acts at once, while becoming invisible waits
 * half a second and acts only if still unseen, so brief exits cause no toggling.
 */
using UnityEngine;
using System.Collections;


public class EnableDisable : MonoBehaviour
{
	bool isVisible = true;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnBecameVisible()
	{
		ChangeVisibility(true);
	}
	
	void OnBecameInvisible()
	{
		StartCoroutine(ConfirmChangeVisibility());
	}
	
	IEnumerator ConfirmChangeVisibility () {
		yield return new WaitForSeconds(0.5f);
		if(!renderer.isVisible){
			ChangeVisibility(false);
		}	
	}
	    
	void ChangeVisibility(bool visible)
	{
		if(isVisible != visible){
			isVisible = visible;
		    foreach(Renderer partRenderer in gameObject.GetComponentsInChildren<Renderer>())
	        {
	            partRenderer.enabled = visible;
	        }
	        collider.enabled = visible;
		}
		renderer.enabled = true;
	}
}

/*
 * Loads the main menu scene a tenth of a second after this scene starts.
 */
using UnityEngine;
using System.Collections;

public class FirstScene : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine(ShowMainMenu());
	}
	
	IEnumerator ShowMainMenu () {
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel("MainMenuScene");
	}
	
}

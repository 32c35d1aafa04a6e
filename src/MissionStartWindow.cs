using UnityEngine;

/// <summary>
/// Shows the mission before it starts. GameController holds the clock and the buttons while the
/// loading label is up; the start button takes both away.
/// </summary>
public class MissionStartWindow : MonoBehaviour {
	
	public UILabel titleLabel, messageLabel;
	
	void StartMission () {
		gameObject.SetActive(false);
		GameController.SharedController().loadingLabel.gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// The main menu: energy and rank, free rounds, the environments' missions, buying energy and the
/// profile.
/// </summary>
public class MainMenuScript : MonoBehaviour {
	
	public UILabel energyLabel, rankLabel, messageLabel;
	public UILabel[] missionLabels;
	
	void Start () {
		UpdateEnergy();
		UpdateRank();
	}
	
	public void UpdateEnergy () {
		energyLabel.text = "Energy: " + Controller.SharedController().GetEnergyCount() + "/8";
	}
	
	public void UpdateRank () {
		rankLabel.text = "Rank: " + KTGameCenter.SharedCenter().highScoreRank;
	}
	
	// A free round; levels 2 to 5 must be unlocked first.
	void Play (int level) {
		Controller controller = Controller.SharedController();
		if(level > 1 && !controller.IsLevelUnlocked(level)) {
			messageLabel.text = "Level " + level + " is locked";
			return;
		}
		if(!SpendEnergy()) {
			return;
		}
		controller.StartGamePlay(level);
	}
	
	// A round costs one energy; with none left it says so and starts nothing.
	bool SpendEnergy () {
		if(Controller.SharedController().DecreaseEnergy()) {
			return true;
		}
		messageLabel.text = "No energy left";
		UpdateEnergy();
		return false;
	}
	
	// Shows each mission of the environment as locked or with its stars.
	void SelectEnvironment (int env) {
		Controller controller = Controller.SharedController();
		controller.envNumber = env;
		for(int i = 1; i <= missionLabels.Length; i++) {
			if(controller.IsMissionUnlocked(i)) {
				missionLabels[i-1].text = "Mission " + i + ": " + controller.GetStars(i) + " stars";
			} else {
				missionLabels[i-1].text = "Mission " + i + ": locked";
			}
		}
	}
	
	void PlayMission (int mission) {
		Controller controller = Controller.SharedController();
		if(!controller.IsMissionUnlocked(mission)) {
			messageLabel.text = "Mission " + mission + " is locked";
			return;
		}
		if(!SpendEnergy()) {
			return;
		}
		controller.isMissions = true;
		controller.missionNumber = mission;
		controller.StartGamePlay(controller.envNumber);
	}
	
	void BuyEnergy () {
		Controller.SharedController().PurchaseEnergy();
	}
	
	void Profile () {
		Application.LoadLevel("ProfileScene");
	}
}

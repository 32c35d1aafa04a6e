/*
 * Fills the profile screen's labels once, in Start: level, high score, total score and total kills
 * come from Controller's shared instance, and the three leaderboard ranks come from KTGameCenter's
 * shared instance. UpdateRanks is public, so the ranks can be rewritten later without touching the
 * other four labels.
 */
using UnityEngine;

/// <summary>
/// The profile: level, high score, totals and the three leaderboard ranks.
/// </summary>
public class ProfileScript : MonoBehaviour {
	
	public UILabel levelLabel, highScoreLabel, totalScoreLabel, totalKillsLabel, highScoreRankLabel, killingsRankLabel, totalScoreRankLabel;
	
	void Start () {
		Controller controller = Controller.SharedController();
		levelLabel.text = "Level: " + controller.GetLevel();
		highScoreLabel.text = "High Score: " + controller.GetHighScore();
		totalScoreLabel.text = "Total Score: " + controller.GetTotalScore();
		totalKillsLabel.text = "Total Kills: " + controller.GetTotalKills();
		UpdateRanks();
	}
	
	public void UpdateRanks () {
		highScoreRankLabel.text = "High Score Rank: " + KTGameCenter.SharedCenter().highScoreRank;
		killingsRankLabel.text = "Kills Rank: " + KTGameCenter.SharedCenter().killingsRank;
		totalScoreRankLabel.text = "Total Score Rank: " + KTGameCenter.SharedCenter().totalScoreRank;
	}
}

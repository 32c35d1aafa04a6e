/*
 * Checks missions, leaderboards, sign-in, achievements and stored values against the shared
 * controller and the platform services' recorded results. Missions are started either through menu
 * clicks or by setting envNumber and missionNumber before StartGamePlay, as the Mission helper
 * does. The stored-value checks end by rewriting the saves file directly and reopening it through
 * PlayerPrefs.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static World;

public class ServicesTests
{
	[Fact]
	public void MissionCompletesWhenItsTargetsAreSmashed()
	{
		Start(RuntimePlatform.IPhonePlayer);
		Do("click MainMenu SelectEnvironment 1");
		Assert.Equal("Mission 1: 0 stars", Label("Mission1"));
		Assert.Equal("Mission 2: locked", Label("Mission2"));
		Do("click MainMenu PlayMission 2", "wait 0.2");
		Assert.Equal("Mission 2 is locked", Label("MessageLabel"));

		// Five seconds show the mission window with the clock held at 03:00, and it runs only
		// after StartMission.
		Do("click MainMenu PlayMission 1", "wait 5");
		Assert.Equal("De-Fence\nSmash 20 Fence", Label("MissionMessage"));
		Assert.Equal("03:00", Label("TimeLabel"));
		Do("click MissionStartWindow StartMission", "wait 3.1");
		Assert.Equal("02:56", Label("TimeLabel"));
		Smash("Person", 5);
		// Five people and 19 fences leave the mission open, and the twentieth fence completes it
		// with both side stars and 3 stored stars, and unlocks mission 2.
		Smash("Fence", 19);
		Assert.Null(Label("MissionResult"));
		Smash("Fence", 20);
		Assert.Equal("Mission\nCompleted", Label("MissionResult"));
		Assert.True(Game.missionEndWindow.leftStar.activeSelf && Game.missionEndWindow.rightStar.activeSelf);
		Assert.Equal("People: 5", Label("MissionKilled"));
		Assert.Equal("Objects: 200", Label("MissionObjects"));
		Assert.Equal(3, C.GetStars(1));
		Assert.True(C.IsMissionUnlocked(2));

		C.envNumber = 2;
		C.UnlockMission(12);
		C.missionNumber = 12;
		C.StartGamePlay(2);
		Do("wait 0.2");
		Object.Destroy(AdManager.SharedController().gameObject);
		Do("click MissionStartWindow StartMission");
		int total = C.GetTotalScore();
		Smash("Hydrant", 30);
		Assert.True(C.GetTotalScore() > total);
		Assert.Equal(100f, KTGameCenter.SharedCenter().achievements["com.goat.unlimited.people"]);
	}

	[Fact]
	public void MissionsCountWhatTheirLastLineNames()
	{
		Start();
		C.isMissions = true;
		Mission(1, 3);
		Smash("Fence", 5);
		Smash("Bench", 5);
		Assert.Null(Label("MissionResult"));
		// Only the bench count matters here: five fences and five benches leave the mission open,
		// and the sixth bench completes it.
		Smash("Bench", 6);
		Assert.Equal("Mission\nCompleted", Label("MissionResult"));

		Mission(2, 1);
		Smash("Tree", 5);
		Smash("Person", 10);
		Assert.Equal("Mission\nCompleted", Label("MissionResult"));

		Mission(3, 11);
		Smash("Person", 8);
		Smash("Tree", 40);
		Smash("Crate", 9);
		Assert.Null(Label("MissionResult"));
		Smash("Carrot", 1);
		Assert.Equal("Mission\nCompleted", Label("MissionResult"));
	}

	/// <summary>
	/// Sets environment and mission before StartGamePlay so the round starts as that mission, then
	/// runs 0.2 seconds so the scene is in place before smashing.
	/// </summary>
	static void Mission(int env, int number)
	{
		C.envNumber = env;
		C.missionNumber = number;
		C.StartGamePlay(env);
		Host.Run(0.2f);
	}

	[Fact]
	public void MissionFailsWhenTimeRunsOut()
	{
		Start();
		C.envNumber = 4;
		C.missionNumber = 1;
		C.SetStars(3);
		// 181 seconds pass the 180-second clock, and the failure keeps the stored 3 stars and
		// leaves mission 2 locked.
		Do("click MainMenu PlayMission 1", "wait 0.2", "click MissionStartWindow StartMission", "wait 181");
		Assert.Equal("Mission\nFailed", Label("MissionResult"));
		Assert.False(Game.missionEndWindow.middleStar.activeSelf);
		Assert.Equal(1, Count("Sound: FailTone"));
		Assert.Equal(3, C.GetStars(1));
		Assert.False(C.IsMissionUnlocked(2));
	}

	[Fact]
	public void AndroidSignsInAtLaunchAndRoundsFeedTheLeaderboards()
	{
		Start(RuntimePlatform.Android, run: 0.05f);
		PlayGameServices.leaderboards["board.highscore"] = 100;
		PlayGameServices.leaderboards["board.totalkills"] = 7;
		Host.Run(1f);
		Assert.Equal("Rank: 1", Label("RankLabel"));

		Do("click MainMenu Play 1", "wait 7.2", "button BombButton", "wait 5", "wait 180");
		int score = int.Parse(Label("ScoreLabel")), kills = int.Parse(Label("KillsLabel"));
		Assert.True(score > 100);
		Assert.Equal(score, PlayGameServices.leaderboards["board.highscore"]);
		// The high-score board takes the better score, while the total-kills board adds this
		// round's kills to the 7 already there.
		Assert.Equal(7 + kills, PlayGameServices.leaderboards["board.totalkills"]);
		Assert.Equal(score, PlayGameServices.leaderboards["board.totalscore"]);
		Start(RuntimePlatform.Android, keepSaves: true, run: 1f);
		Assert.Equal("Rank: 1", Label("RankLabel"));

		Start(RuntimePlatform.IPhonePlayer);
		Do("click MainMenu Play 1", "wait 7.2", "button BombButton", "wait 5", "wait 180");
		score = int.Parse(Label("ScoreLabel"));
		kills = int.Parse(Label("KillsLabel"));
		Assert.Equal(score, KTGameCenter.SharedCenter().scores["free.highscore"]);
		Assert.Equal(kills, KTGameCenter.SharedCenter().scores["free.totalkills"]);
		Assert.Equal(score, KTGameCenter.SharedCenter().scores["free.totalscore"]);
	}

	[Fact]
	public void SignInIsRetriedOnceOnlyForAnUnknownError()
	{
		Start(RuntimePlatform.Android, run: 0.05f);
		PlayGameServices.signInError = "Unknown error";
		Host.Run(1f);
		// An unknown error is retried once, so two failures are logged, while a network error is
		// not retried.
		Assert.Equal(2, Count("authenticationFailedEvent: Unknown error"));

		Start(RuntimePlatform.Android, run: 0.05f);
		PlayGameServices.signInError = "Network error";
		Host.Run(1f);
		Assert.Equal(1, Count("authenticationFailedEvent: Network error"));
	}

	[Fact]
	public void AchievementsFollowLevelsKillsAndAThousandPoints()
	{
		Start(RuntimePlatform.IPhonePlayer);
		var achieved = KTGameCenter.SharedCenter().achievements;
		// The assertions imply that totals accumulate: 12000, then 27000, 42000 and 147000 each
		// reach the next score achievement.
		C.SetTotalScore(12000);
		Assert.True(achieved.ContainsKey("com.goat.unlimited.level.five"));
		C.SetTotalScore(15000);
		Assert.True(achieved.ContainsKey("com.goat.unlimited.level.ten"));
		C.SetTotalScore(15000);
		Assert.True(achieved.ContainsKey("com.goat.unlimited.level.fifteen"));
		C.SetTotalScore(105000);
		Assert.True(achieved.ContainsKey("com.goat.unlimited.supergoat"));

		C.SetTotalKills(99);
		// 99 kills add no achievement, leaving the four score ones; one more kill reaches 100, and
		// 400 more reach 500, which also grants the three-hundred one.
		Assert.Equal(4, achieved.Count);
		C.SetTotalKills(1);
		Assert.True(achieved.ContainsKey("com.goat.unlimited.hundred.kills"));
		C.SetTotalKills(400);
		Assert.True(achieved.ContainsKey("com.goat.unlimited.fivehundred.kills"));
		Assert.True(achieved.ContainsKey("com.goat.unlimited.threehundred.kills"));

		Play();
		Game.UpdateScore(1200, "Tower");
		Assert.False(achieved.ContainsKey("com.goat.unlimited.thousand"));
		Game.UpdateScore(-5, "Tower");
		Game.UpdateScore(990, "Bench");
		Assert.False(achieved.ContainsKey("com.goat.unlimited.thousand"));

		Start(RuntimePlatform.Android, run: 1f);
		Play();
		Game.UpdateScore(1000, "Tower");
		C.SetTotalKills(30);
		Host.Step();
		Assert.Contains("ACHIEVEMENT_ID_THOUSAND", PlayGameServices.unlocked);
		// Two step-based achievements receive the running kill total: 30, then 35 after five more.
		Assert.Equal(30, PlayGameServices.steps["CgkI9t63yvISEAIQCA"]);
		C.SetTotalKills(5);
		Assert.Equal(35, PlayGameServices.steps["CgkI9t63yvISEAIQBA"]);
	}

	[Fact]
	public void StoredValuesReadBackAndMalformedOnesReadAsZero()
	{
		Start();
		Assert.Equal(0, C.GetHighScore());
		Assert.Equal(1, C.GetLevel());
		C.SetTotalScore(2999);
		Assert.Equal(1, C.GetLevel());
		C.SetTotalScore(1);
		// SetTotalScore adds to the total: 2999 stays at level 1, and one more point, making 3000,
		// reaches level 2.
		Assert.Equal(2, C.GetLevel());
		Assert.False(C.SetHighScore(0));
		Assert.True(C.SetHighScore(40));
		// SetHighScore returns true only for a score above the stored one, so both 0 and a
		// repeated 40 return false.
		Assert.False(C.SetHighScore(40));

		C.envNumber = 2;
		C.missionNumber = 5;
		C.SetStars(3);
		C.SetStars(0);
		Assert.Equal(3, C.GetStars(5));
		// Stars never drop: setting 0 after 3 leaves mission 5 at 3, and mission 6 has none
		// stored.
		Assert.Equal(0, C.GetStars(6));

		Assert.True(C.SetScore(50));
		Assert.False(C.SetScore(40));
		Assert.Equal(50, C.GetScore());

		C.SetRiderValue(true);
		Assert.True(C.GetRiderValue());
		C.SetRiderValue(false);
		Assert.False(C.GetRiderValue());
		Assert.False(C.IsUnlimitedDynamitePurchased());
		// Purchase 1 unlocks only unlimited dynamite, which the next round shows as 8 bombs.
		GameObject.Find("Controller").SendMessage("CompletePurchase", 1);
		Assert.True(C.IsUnlimitedDynamitePurchased());
		Assert.False(C.IsUnlimitedTimePurchased());
		Do("wait 0.2", "click MainMenu Play 1", "wait 0.1");
		Assert.Equal("8", Label("BombsLabel"));

		SystemInfo.operatingSystem = "iPhone OS 7.0.4";
		Assert.Equal(7f, C.iOSVersion);
		SystemInfo.operatingSystem = "iPhone OS beta";
		Assert.Equal(0f, C.iOSVersion);

		// Every stored text made unreadable, without reading what it says.
		string saves = Path.GetTempFileName();
		PlayerPrefs.Open(saves);
		C.SetHighScore(70);
		C.SetTotalKills(9);
		// Each line keeps everything up to its last tab and gets a replacement value chosen by
		// whether the line length is even; a line with no tab is replaced whole because
		// LastIndexOf returns -1.
		File.WriteAllLines(saves, System.Array.ConvertAll(File.ReadAllLines(saves), l => l.Substring(0, l.LastIndexOf('\t') + 1) + (l.Length % 2 == 0 ? "x$y$z" : "nothing")));
		PlayerPrefs.Open(saves);
		Assert.Equal(0, C.GetHighScore());
		Assert.Equal(0, C.GetTotalKills());
	}
}

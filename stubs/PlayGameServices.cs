// Stand-in for Prime31's Play Game Services plug-in (Android sign-in, leaderboards, achievements):
// one local player, whose leaderboards and achievements outlive the program in a text file, as on
// the server. Answers reach the game on the next frame through GPGManager's events; all but sign-in
// need the player signed in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum GPGLeaderboardTimeScope { AllTime }

public class GPGPlayerInfo
{
	public string playerId;
}

public class GPGScore
{
	public string leaderboardId, playerId;
	public long rank, value;
	public override string ToString() { return leaderboardId + ": " + playerId + " #" + rank + " " + value; }
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent, profileImageLoadedAtPathEvent, finishedSharingEvent;
	public static event Action<string> reloadDataForKeyFailedEvent, reloadDataForKeySucceededEvent, loadCloudDataForKeyFailedEvent, updateCloudDataForKeyFailedEvent;
	public static event Action<string> clearCloudDataForKeyFailedEvent, clearCloudDataForKeySucceededEvent, deleteCloudDataForKeyFailedEvent, deleteCloudDataForKeySucceededEvent;
	public static event Action<string> revealAchievementSucceededEvent;
	public static event Action licenseCheckFailedEvent, userSignedOutEvent;
	public static event Action<int, string> loadCloudDataForKeySucceededEvent, updateCloudDataForKeySucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent, incrementAchievementFailedEvent, revealAchievementFailedEvent, submitScoreFailedEvent, loadScoresFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent, incrementAchievementSucceededEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;

	internal static void SignedIn(string id) { if(authenticationSucceededEvent != null) authenticationSucceededEvent(id); }
	internal static void NotSignedIn(string error) { if(authenticationFailedEvent != null) authenticationFailedEvent(error); }
	internal static void Submitted(string board, Dictionary<string, object> report) { if(submitScoreSucceededEvent != null) submitScoreSucceededEvent(board, report); }
	internal static void NotSubmitted(string board, string error) { if(submitScoreFailedEvent != null) submitScoreFailedEvent(board, error); }
	internal static void Loaded(List<GPGScore> scores) { if(loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
	internal static void NotLoaded(string board, string error) { if(loadScoresFailedEvent != null) loadScoresFailedEvent(board, error); }
	internal static void Unlocked(string id, bool newly) { if(unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(id, newly); }
	internal static void NotUnlocked(string id, string error) { if(unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(id, error); }
	/// <summary>
	/// The second argument is always false here, so a success never reports an achievement as newly
	/// unlocked by its steps. Steps also never add an id to unlocked.
	/// </summary>
	internal static void Incremented(string id) { if(incrementAchievementSucceededEvent != null) incrementAchievementSucceededEvent(id, false); }
	internal static void NotIncremented(string id, string error) { if(incrementAchievementFailedEvent != null) incrementAchievementFailedEvent(id, error); }
}

public static class PlayGameServices
{
	const string playerId = "local-player";
	const string notSignedIn = "The player is not signed in";
	static bool signedIn;
	static string file;
	// Stand-in API: when set, sign-in fails with this error.
	public static string signInError;
	// The local player's best on each leaderboard, unlocked achievements and steps taken.
	public static Dictionary<string, long> leaderboards = new Dictionary<string, long>();
	public static HashSet<string> unlocked = new HashSet<string>();
	public static Dictionary<string, int> steps = new Dictionary<string, int>();

	internal static void Reset()
	{
		signedIn = false;
		signInError = null;
		leaderboards.Clear();
		unlocked.Clear();
		steps.Clear();
		file = null;
	}

	// Stand-in API: the host names the file that keeps the player's boards, achievements and steps.
	public static void Open(string path)
	{
		file = path;
		if(!File.Exists(path)) return;
		foreach(string line in File.ReadAllLines(path)) {
			string[] f = line.Split('\t');
			if(f[0] == "board") leaderboards[f[1]] = long.Parse(f[2]);
			else if(f[0] == "steps") steps[f[1]] = int.Parse(f[2]);
			else unlocked.Add(f[1]);
		}
	}

	static void Save()
	{
		if(file == null) return;
		List<string> lines = new List<string>();
		foreach(KeyValuePair<string, long> kv in leaderboards) lines.Add("board\t" + kv.Key + "\t" + kv.Value);
		foreach(KeyValuePair<string, int> kv in steps) lines.Add("steps\t" + kv.Key + "\t" + kv.Value);
		foreach(string id in unlocked) lines.Add("unlocked\t" + id);
		File.WriteAllLines(file, lines);
	}

	public static void authenticate()
	{
		string error = signInError;
		signedIn = error == null;
		Host.Later(() => { if(error == null) GPGManager.SignedIn(playerId); else GPGManager.NotSignedIn(error); });
	}

	public static bool isSignedIn() { return signedIn; }

	/// <summary>
	/// Only playerId is filled in, whereas the plug-in's player info also carries the player's name
	/// and other details.
	/// </summary>
	public static GPGPlayerInfo getLocalPlayerInfo() { return new GPGPlayerInfo { playerId = playerId }; }

	public static void submitScore(string leaderboardId, long score)
	{
		if(!signedIn) { Host.Later(() => GPGManager.NotSubmitted(leaderboardId, notSignedIn)); return; }
		long best;
		if(!leaderboards.TryGetValue(leaderboardId, out best) || score > best) leaderboards[leaderboardId] = score;
		Save();
		Dictionary<string, object> report = new Dictionary<string, object> { { "leaderboardId", leaderboardId }, { "score", score } };
		Host.Later(() => GPGManager.Submitted(leaderboardId, report));
	}

	/// <summary>
	/// The scope, the social flag and the window choice are ignored. Only the local player comes
	/// back, always at rank 1, whereas Play Game Services also returns other players' scores.
	/// </summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope scope, bool isSocial, bool personalWindow)
	{
		if(!signedIn) { Host.Later(() => GPGManager.NotLoaded(leaderboardId, notSignedIn)); return; }
		List<GPGScore> scores = new List<GPGScore>();
		long best;
		if(leaderboards.TryGetValue(leaderboardId, out best))
			scores.Add(new GPGScore { leaderboardId = leaderboardId, playerId = playerId, rank = 1, value = best });
		Host.Later(() => GPGManager.Loaded(scores));
	}

	/// <summary>
	/// showsCompletionNotification is ignored, so no popup ever appears, unlike the plug-in, which
	/// can show one.
	/// </summary>
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if(!signedIn) { Host.Later(() => GPGManager.NotUnlocked(achievementId, notSignedIn)); return; }
		bool newly = unlocked.Add(achievementId);
		Save();
		Host.Later(() => GPGManager.Unlocked(achievementId, newly));
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		if(!signedIn) { Host.Later(() => GPGManager.NotIncremented(achievementId, notSignedIn)); return; }
		int taken;
		steps.TryGetValue(achievementId, out taken);
		steps[achievementId] = taken + numSteps;
		Save();
		Host.Later(() => GPGManager.Incremented(achievementId));
	}
}

namespace Prime31
{
	public static class Utils
	{
		// Prints obj; a list or dictionary item by item.
		public static void logObject(object obj)
		{
			IEnumerable items = obj as IEnumerable;
			if(items == null || obj is string) { Debug.Log(obj); return; }
			foreach(object item in items) Debug.Log("  " + item);
		}
	}
}

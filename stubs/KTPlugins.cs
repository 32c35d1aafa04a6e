// Stand-ins for the KTGameCenter (iOS Game Center) and KTInApp (iOS in-app purchases) wrappers.
// Game Center keeps, in memory, the best score and the added-up totals of each board and the
// achievements it was sent. The in-app store answers every purchase unpaid; only a test's own call
// to MakeNextPurchasePaid makes the next one paid. Its answers reach the game on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class KTGameCenter
{
	static KTGameCenter shared;
	public int highScoreRank, killingsRank, totalScoreRank;
	public Dictionary<string, int> scores = new Dictionary<string, int>();
	public Dictionary<string, float> achievements = new Dictionary<string, float>();

	public static KTGameCenter SharedCenter() { return shared ?? (shared = new KTGameCenter()); }
	internal static void Reset() { shared = null; }

	public void Authenticate() { Debug.Log("Game Center: local player authenticated"); }

	public void SubmitScore(int score, string leaderboardId)
	{
		int best;
		if(!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
		Debug.Log("Game Center: score " + score + " on " + leaderboardId);
	}

	public void SubmitKillsScore(int amount, string leaderboardId)
	{
		int total;
		scores.TryGetValue(leaderboardId, out total);
		scores[leaderboardId] = total + amount;
		Debug.Log("Game Center: " + amount + " added to " + leaderboardId);
	}

	public void SubmitAchievement(float percent, string achievementId, bool showBanner)
	{
		achievements[achievementId] = percent;
		Debug.Log("Game Center: achievement " + achievementId + " at " + percent + "%");
	}
}

public class KTInApp
{
	static KTInApp shared;
	bool paid;
	public event Action<string> KTPurchaseSuccessful, KTPurchaseFailed, KTRestorePurchaseSuccessful, KTRestorePurchaseFailed;

	public static KTInApp SharedController() { return shared ?? (shared = new KTInApp()); }
	internal static void Reset() { shared = null; }

	public void InitializeInApps(string[] productIds, string[] productNames, bool a, bool b)
	{
		Debug.Log("In-app products: " + string.Join(", ", productIds));
	}

	public void MakeNextPurchasePaid() { paid = true; }

	public void Purchase(string productId)
	{
		bool ok = paid;
		paid = false;
		Host.Later(() => {
			if(ok && KTPurchaseSuccessful != null) KTPurchaseSuccessful(productId);
			else if(!ok && KTPurchaseFailed != null) KTPurchaseFailed("Payment was not made for " + productId);
		});
	}
}

/*
 * Keeps one persistent game controller alive across scenes and uses it to hold the player's saved
 * progress, energy, store purchases, and leaderboard and achievement reporting. On iOS it goes
 * through the KTGameCenter and KTInApp wrappers, and elsewhere through PlayGameServices/GPGManager
 * and OpenIAB, whose callbacks are wired in OnEnable and unwired in OnDisable. Start picks the pro
 * or free identifiers into static fields, and the purchase and leaderboard handlers read those
 * fields later, so Start must run before any of them fire. Most counters are stored in PlayerPrefs
 * through SaveValue/GetValue. Energy is a 0–8 count that refills by one unit per refillTime
 * seconds, measured against a saved Unix timestamp.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using OnePF;
using System.Text;

public class Controller : MonoBehaviour
{
	/// <summary>
	/// Holds the first Controller to run Awake; SharedController returns it, and it stays null
	/// until that first Awake.
	/// </summary>
	private static Controller		sharedInstance = null;
	
	public bool 					isProVersion = false;
	public AudioSource				source = null;
	public AudioListener			listener = null;
	public AudioClip				startingClip = null;
	
	/// <summary>
	/// These static identifiers are empty until Start copies the pro or free set into them. The
	/// purchase, inventory and leaderboard handlers compare against them, so comparisons made
	/// before Start see empty strings.
	/// </summary>
	public static string 			highScoreId = string.Empty;
	public static string			totalScoreId = string.Empty;
	public static string			totalKillingsId = string.Empty;
	public static string			energyRefillId = string.Empty;
	public static string			iosAppId = string.Empty;
	public static string			androidPackageName = string.Empty;
	public static int				swarmLeaderboardId = 0;

	/// <summary>
	/// These inspector fields hold per-edition store identifiers. Only the set chosen in Start by
	/// isProVersion is ever used.
	/// </summary>
	public string 					androidProPackageName = string.Empty;
	public string					iosProAppleId = string.Empty;
	public string 					androidFreePackageName = string.Empty;
	public string					iosFreeAppId = string.Empty;	
	
	public string					freeHighScoreGCId = string.Empty;
	public string					proHighScoreGCId = string.Empty;
	public string					freeTotalScoreGCId = string.Empty;
	public string					proTotalScoreGCId = string.Empty;
	public string					freeTotalKillsGCId = string.Empty;
	public string					proTotalKillsGCId = string.Empty;
	public string					freeEnergyRefillId = string.Empty;
	public string					proEnergyRefillId = string.Empty;
	public string					androidFreeEnergyRefillId = string.Empty;
	public string					androidProEnergyRefillId = string.Empty;
	
	public string					androidHighScore = string.Empty;
	public string					androidTotalScore = string.Empty;
	public string					androidTotalKills = string.Empty;
	
	private string[]				achIds;
	
	[HideInInspector]
	public bool						isMissions = false;
	
	[HideInInspector]
	public bool						isDayMission = false;
			
	[HideInInspector]
	public int						missionNumber = -1;
	
	[HideInInspector]
	public int						envNumber = 0;
	
	/// <summary>
	/// Seconds needed to regain one energy unit. Start overwrites the inspector value with 360 for
	/// pro or 480 for free.
	/// </summary>
	[HideInInspector]
	public int						refillTime = 480;
	
	[HideInInspector]
	public static bool				shouldAdd;
	
	[HideInInspector]
	public static int				killingsScore;
	
	[HideInInspector]
	public static int				totalScore;
	
	[HideInInspector]
	public static string			currentLeaderboardId;
	
	/// <summary>
	/// Limits the automatic sign-in retry in authenticationFailedEvent to one per Awake.
	/// </summary>
	private bool					isChecked;
	
	/// <summary>
	/// These strings are PlayerPrefs names. Most go through SaveValue/GetValue, which wrap both the
	/// name and the value. The level keys and riderKey are used directly.
	/// </summary>
	private string					gasTankKey = "2eldaskdas";
	private string					horsesKey = "Hhalsdk";
	private string					sheepKey = "Soqwekdlask";
	private string					heartsKey = "Clawkdals";
	private string					strawKey = "Stlkslkd";
	private string					pumpkinsKey = "sadpop";
	private string					cabbageKey = "aspdsaldaslk";
	private string					hydrantKey = "zcxlk";
	
	private string					streelightKey = "sa231op";
	private string					cowsKey = "Ccklsadka";
	private string					mailboxesKey = "Maskdas";
	private string					coinsKey = "aslkdwqoeqlk";
	private string					riderKey = "Rider";
	
	private string					level2Key = "Lalsdkas2";
	private string					level3Key = "213lkasldaskd";
	private string					level4Key = "dxasldksaldsak";
	private string					level5Key = "asdaskasldklklk";
	
	private string					missionKey = "Mlksal!";
	
	private string					totalKillsKey = "lkasldklkkl";
	private string					totalScoreKey = "ssaldsdkalkd";
	private string					highScoreKey = "hksakdaslk";
	private string					lastTimeKey = "lTklqwkedaslklk";
	
	private string					energyKey = "Eaksdsahdjhjh";
	private string					rainMakerKey = "aksdjaskjdaskjwioeq";
	private string					snowManKey = "sadlsaldsk";	

	
	void Awake()
	{
		// The first instance survives scene loads. Any later copy, such as one placed in a scene
		// that is loaded again, destroys its own GameObject.
		if(sharedInstance == null)
		{
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// Destroy only takes effect at the end of the frame, so the rest of Awake still runs
			// on the duplicate.
			Destroy(this.gameObject);
		}
		
		isMissions = false;
		isDayMission = false;
		missionNumber = -1;
		isChecked = false;
		// Plays startingClip on a temporary AudioSource that is removed once the clip's length has
		// passed. startingClip must be assigned, because its length is read here.
		AudioSource start = gameObject.AddComponent<AudioSource>();
		start.clip = startingClip;
		start.Play();
		Destroy(start, startingClip.length);
	}
	
	// Use this for initialization
	void Start () 
	{
		// Every edition-specific value is picked here in one place: leaderboard ids, the refill
		// product for the current platform, the refill time and the store app ids.
		if(isProVersion)
		{
			highScoreId = proHighScoreGCId;
			totalScoreId = proTotalScoreGCId;
			totalKillingsId = proTotalKillsGCId;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
				energyRefillId = proEnergyRefillId;
			else
				energyRefillId = androidProEnergyRefillId;
			refillTime = 360;
			iosAppId = iosProAppleId;
			androidPackageName = androidProPackageName;
			
		}
		else
		{
			highScoreId = freeHighScoreGCId;
			totalScoreId = freeTotalScoreGCId;
			totalKillingsId = freeTotalKillsGCId;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
				energyRefillId = freeEnergyRefillId;
			else
				energyRefillId = androidFreeEnergyRefillId;
			refillTime = 480;
			iosAppId = iosFreeAppId;
			androidPackageName = androidFreePackageName;
		}
		
		// Copies the inspector leaderboard ids into statics, which the leaderboard load chain
		// compares against score.leaderboardId.
		androidHighScoreKey = androidHighScore;
		androidTotalKillsKey = androidTotalKills;
		androidTotalScoreKey = androidTotalScore;
		
		SetupSwarm();
		
		// Sign-in is started as a coroutine so it runs after a short delay rather than inside
		// Start.
		StartCoroutine(Authenticate());
		Reset();
	}
	
	void OnEnable()
	{
		// Unity calls OnEnable before Start, so energyRefillId is still empty at this point.
		// SetupInAppIds waits before reading it.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StartCoroutine(SetupInAppIds());
		}
		else
		{
			OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
			OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
			OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

			
			// Inventory is not checked during init. Instead, billingSupportedEvent queries just
			// the energy product once billing is confirmed.
			var options = new Options();
			options.checkInventoryTimeoutMs = 20000;
			options.discoveryTimeoutMs = 10000;
			options.checkInventory = false;
			options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
			options.storeKeys[OpenIAB_Android.STORE_GOOGLE] = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
			
			OpenIAB.init(options);
			
			GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
			GPGManager.authenticationFailedEvent += authenticationFailedEvent;
			GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
			GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
			GPGManager.finishedSharingEvent += finishedSharingEvent;
			GPGManager.userSignedOutEvent += userSignedOutEvent;
			GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
			GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
			GPGManager.loadCloudDataForKeyFailedEvent += loadCloudDataForKeyFailedEvent;
			GPGManager.loadCloudDataForKeySucceededEvent += loadCloudDataForKeySucceededEvent;
			GPGManager.updateCloudDataForKeyFailedEvent += updateCloudDataForKeyFailedEvent;
			GPGManager.updateCloudDataForKeySucceededEvent += updateCloudDataForKeySucceededEvent;
			GPGManager.clearCloudDataForKeyFailedEvent += clearCloudDataForKeyFailedEvent;
			GPGManager.clearCloudDataForKeySucceededEvent += clearCloudDataForKeySucceededEvent;
			GPGManager.deleteCloudDataForKeyFailedEvent += deleteCloudDataForKeyFailedEvent;
			GPGManager.deleteCloudDataForKeySucceededEvent += deleteCloudDataForKeySucceededEvent;
			GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
			GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
			GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
			GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
			GPGManager.revealAchievementFailedEvent += revealAchievementFailedEvent;
			GPGManager.revealAchievementSucceededEvent += revealAchievementSucceededEvent;
			GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
			GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
			GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
			GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
		}
	}
	
	void OnDisable()
	{
		// This runs on every platform. Removing a handler that was never added, as on iOS, leaves
		// the event unchanged.
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
		GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		GPGManager.finishedSharingEvent -= finishedSharingEvent;
		GPGManager.userSignedOutEvent -= userSignedOutEvent;
		GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent -= loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent -= loadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent -= updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent -= updateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent -= clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent -= clearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent -= deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent -= deleteCloudDataForKeySucceededEvent;
		GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent -= revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent -= revealAchievementSucceededEvent;
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}
	
	private void SetupSwarm()
	{		
	}
	
	IEnumerator SetupInAppIds()
	{
		// The one-second wait lets Start fill energyRefillId before it is registered as the only
		// in-app product.
		yield return new WaitForSeconds(1.0f);
		
		string[] inappIds = { energyRefillId };
		string[] names = { "Energy Refill"};
		KTInApp.SharedController().InitializeInApps(inappIds, names, false, false);
		KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
		KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
		KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
		KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
	}

	//Events

	private void billingSupportedEvent() {
		Debug.Log("fenvera billingSupportedEvent");
		// Looks for an energy purchase that was bought but never consumed, for example when the
		// app closed mid-purchase.
		OpenIAB.queryInventory( new[]{energyRefillId});
		
	}

	private void billingNotSupportedEvent( string error ) {
		Debug.Log( "billingNotSupportedEvent: " + error );
	}

	private void queryInventorySucceededEvent( Inventory inventory ) {
		Debug.Log( "queryInventorySucceededEvent: " + inventory );
		if (inventory.HasPurchase(energyRefillId))
		{
			// Consuming the leftover purchase leads to consumePurchaseSucceededEvent, which
			// refills energy. An interrupted purchase therefore still grants energy on the next
			// launch.
			OpenIAB.consumeProduct(inventory.GetPurchase(energyRefillId));
		}
	}

	private void queryInventoryFailedEvent( string error ) {
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}

	private void purchaseSucceededEvent( Purchase purchase ) {
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		print ("fenvera consume it purchase= "+purchase + " sku= "+purchase.Sku);
		// Energy is not granted here. It is granted only after the consume succeeds, so a purchase
		// that fails to consume grants nothing and is found again by the next inventory query.
		OpenIAB.consumeProduct(purchase);
	}
	
	private void purchaseFailedEvent(int errorCode, string errorMessage) 
	{
		Debug.Log( "purchaseFailedEvent: " + errorMessage );
	}
	private void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log( "fenvera consumePurchaseSucceededEvent: " + purchase );
		// Only the energy product refills energy; other consumed SKUs are logged and ignored.
		if(purchase.Sku.Equals(energyRefillId))
		{
			SetFullEnergy();
		}
	}
	
	private void consumePurchaseFailedEvent( string error ) {
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}

	private void PurchaseSuccessful(string productId) 
	{		
		print("purchase success of "+productId);
		// This is the iOS counterpart of the consume handler: a successful purchase of the energy
		// product refills energy at once.
		if(productId == energyRefillId)
		{
			SetFullEnergy();
		}
	}
	
	private void OnPurchaseSucceded(OnePF.Purchase purchase)
	{
		print("on purchase success");
		SetFullEnergy();
	}
	
	private void PurchaseFailed(string error) 
	{
		print("purchase failed with error "+error);
	}
	
	private void RestoreFailed(string error) 
	{
		print("restore failed with error "+error);
	}
	
	private void RestoreSuccessful(string productId) 
	{
		print("restore success of "+productId);
	}

	// Events
	private void authenticationSucceededEvent( string param )
	{
		Debug.Log( "authenticationSucceededEvent: " + param );
		
		shouldAdd = false;
		// Starts the rank fetch chain: high score, then total kills, then total score.
		// loadScoresSucceededEvent moves from each board to the next.
		currentLeaderboardId = androidHighScoreKey;
		PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId, GPGLeaderboardTimeScope.AllTime, false, false);
	}

	private void authenticationFailedEvent( string error )
	{
		Debug.Log( "authenticationFailedEvent: " + error );
		
		// Retries sign-in once, and only for the error text "Unknown error". Any other error, or a
		// second failure, is only logged.
		if (error.Equals("Unknown error") && !isChecked)
		{
			isChecked = true;
			PlayGameServices.authenticate();
		}
	}

	private void licenseCheckFailedEvent()
	{
		Debug.Log( "licenseCheckFailedEvent" );
	}
	
	private void profileImageLoadedAtPathEvent( string path )
	{
		Debug.Log( "profileImageLoadedAtPathEvent: " + path );
	}
	
	
	private void finishedSharingEvent( string errorOrNull )
	{
		Debug.Log( "finishedSharingEvent. errorOrNull param: " + errorOrNull );
	}
	
	
	private void userSignedOutEvent()
	{
		Debug.Log( "userSignedOutEvent" );
	}
	
	
	private void reloadDataForKeyFailedEvent( string error )
	{
		Debug.Log( "reloadDataForKeyFailedEvent: " + error );
	}
	
	
	private void reloadDataForKeySucceededEvent( string param )
	{
		Debug.Log( "reloadDataForKeySucceededEvent: " + param );
	}
	
	
	private void loadCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log( "loadCloudDataForKeyFailedEvent: " + error );
	}
	
	
	private void loadCloudDataForKeySucceededEvent( int key, string data )
	{
		Debug.Log( "loadCloudDataForKeySucceededEvent:" + data );
	}
	
	
	private void updateCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log( "updateCloudDataForKeyFailedEvent: " + error );
	}
	
	
	private void updateCloudDataForKeySucceededEvent( int key, string data )
	{
		Debug.Log( "updateCloudDataForKeySucceededEvent: " + data );
	}
	
	
	private void clearCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log( "clearCloudDataForKeyFailedEvent: " + error );
	}
	
	
	private void clearCloudDataForKeySucceededEvent( string param )
	{
		Debug.Log( "clearCloudDataForKeySucceededEvent: " + param );
	}
	
	
	private void deleteCloudDataForKeyFailedEvent( string error )
	{
		Debug.Log( "deleteCloudDataForKeyFailedEvent: " + error );
	}
	
	
	private void deleteCloudDataForKeySucceededEvent( string param )
	{
		Debug.Log( "deleteCloudDataForKeySucceededEvent: " + param );
	}
	
	
	private void unlockAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log( "unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}
	
	
	private void unlockAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
		Debug.Log( "unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked );
	}
	
	
	private void incrementAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log( "incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}
	
	
	private void incrementAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
		Debug.Log( "incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked );
	}
	
	
	private void revealAchievementFailedEvent( string achievementId, string error )
	{
		Debug.Log( "revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}
	
	
	private void revealAchievementSucceededEvent( string achievementId )
	{
		Debug.Log( "revealAchievementSucceededEvent: " + achievementId );
	}
	
	
	private void submitScoreFailedEvent( string leaderboardId, string error )
	{
		Debug.Log( "submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	
	private void submitScoreSucceededEvent( string leaderboardId, Dictionary<string,object> scoreReport )
	{
		Debug.Log( "submitScoreSucceededEvent" );
		Prime31.Utils.logObject( scoreReport );
	}
	
	
	private void loadScoresFailedEvent( string leaderboardId, string error )
	{
		Debug.Log( "loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	public static string androidHighScoreKey = string.Empty;
	public static string androidTotalScoreKey = string.Empty;
	public static string androidTotalKillsKey = string.Empty;
	
	/// <summary>
	/// Handles one leaderboard load at a time. It records the local player's rank for the board
	/// that answered and, when shouldAdd is set, submits the updated cumulative value. Then it
	/// loads the next board in the chain.
	/// </summary>
	private void loadScoresSucceededEvent( List<GPGScore> scores )
	{
		Debug.Log( "loadScoresSucceededEvent" );
		Prime31.Utils.logObject( scores );
		
		if(scores.Count > 0)
		{
			bool	found = false;
			// Only the first entry whose playerId matches the local player is used; the break
			// stops the scan.
			foreach(GPGScore score in scores)
			{
				if(score.playerId == PlayGameServices.getLocalPlayerInfo().playerId)
				{
					if(score.leaderboardId.Equals(androidTotalScoreKey))
					{
						KTGameCenter.SharedCenter().totalScoreRank = (int)score.rank;
						UpdateRanksInScene();
						if(shouldAdd)
						{
							print ("submit killings add= "+killingsScore);		
							// Leaderboard totals are cumulative: the new value is the player's
							// stored leaderboard value plus this session's amount. For example,
							// stored 9000 plus totalScore 1200 submits 10200.
							PlayGameServices.submitScore(score.leaderboardId, score.value + totalScore);
						}
					}
					else if(score.leaderboardId.Equals(androidTotalKillsKey))
					{
						KTGameCenter.SharedCenter().killingsRank = (int)score.rank;
						UpdateRanksInScene();
						if(shouldAdd)
						{
							print ("submit total add= "+totalScore);		
							PlayGameServices.submitScore(score.leaderboardId, score.value + killingsScore);
						}
					}
					else if(score.leaderboardId.Equals(androidHighScoreKey))
					{
						KTGameCenter.SharedCenter().highScoreRank = (int)score.rank;
						UpdateRanksInScene();
					}
					
					found = true;
					
					break;
				}
			}
			
			// No entry for the local player means no stored value yet, so this session's amount is
			// submitted as the first value. currentLeaderboardId decides which amount is sent, and
			// the high-score board gets nothing.
			if(!found)
			{
				if(shouldAdd)
				{
					if(currentLeaderboardId.Equals(androidTotalKillsKey))
					{
						print ("submit killings 2= "+killingsScore);		
						PlayGameServices.submitScore(currentLeaderboardId, killingsScore);
					}
					else if(currentLeaderboardId.Equals(androidTotalScoreKey))
					{
						print ("submit total 2= "+totalScore);		
						PlayGameServices.submitScore(currentLeaderboardId, totalScore);
					}			
				}
			}			
		}
		else 
		{
			if(shouldAdd)
			{
				if(currentLeaderboardId.Equals(androidTotalKillsKey))
				{
					print ("submit killings= "+killingsScore);		
					PlayGameServices.submitScore(currentLeaderboardId, killingsScore);
				}
				else if(currentLeaderboardId.Equals(androidTotalScoreKey))
				{
					print ("submit total= "+totalScore);		
					PlayGameServices.submitScore(currentLeaderboardId, totalScore);
				}
			}			
		}
		
		// The chain stops after the total-score board, because only the high-score and total-kills
		// boards trigger another load. currentLeaderboardId is updated before each load so the
		// next callback can tell which board answered.
		if(currentLeaderboardId.Equals(androidHighScoreKey))
		{
			currentLeaderboardId = androidTotalKillsKey;
			PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId, GPGLeaderboardTimeScope.AllTime, false, false);
		}
		else if(currentLeaderboardId.Equals(androidTotalKillsKey))
		{
			currentLeaderboardId = androidTotalScoreKey;
			PlayGameServices.loadScoresForLeaderboard(currentLeaderboardId, GPGLeaderboardTimeScope.AllTime, false, false);
		}		
	}
	
	private void UpdateRanksInScene()
	{
		// Refreshes rank labels only in the two scenes that show them. It looks up the UI by
		// GameObject name and skips the update when that object or its script is absent.
		if(Application.loadedLevelName.Equals("MainMenuScene"))
		{
			if((GameObject.Find("MainMenu")&&GameObject.Find("MainMenu").GetComponent<MainMenuScript>()))
			{
				GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateRank();
			}
		}
		else if(Application.loadedLevelName.Equals("ProfileScene"))
		{
			if((GameObject.Find("Profile")&&GameObject.Find("Profile").GetComponent<ProfileScript>()))
			{
				GameObject.Find("Profile").GetComponent<ProfileScript>().UpdateRanks();
			}
		}
	}

	/// <summary>
	/// Runs after a short delay. Start calls it on every platform; it signs in to the platform's
	/// service.
	/// </summary>
	IEnumerator Authenticate()
	{
		yield return new WaitForSeconds(0.2f);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			KTGameCenter.SharedCenter().Authenticate();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			// On Android, sign-in is requested only when the player is not already signed in.
			// Platforms other than iOS and Android do nothing.
			if(!PlayGameServices.isSignedIn())
			{
				PlayGameServices.authenticate();
			}
		}
	}
	
	public void Reset()
	{
	}
	
	public static Controller SharedController()
	{
		return sharedInstance;
	}
	
	//Iab methods
	public void PurchaseEnergy()
	{
		// Starts the purchase of the energy product. The refill itself happens later in the
		// platform's success callback.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			KTInApp.SharedController().Purchase(energyRefillId);
		}
		else
		{
			print ("purchase id= "+energyRefillId);
			OpenIAB.purchaseProduct(energyRefillId, string.Empty);
		}
	}		
	
	public void UnlockLevel(int level)
	{
		// Unlocking only writes a key. IsLevelUnlocked checks whether the key exists, so the
		// stored text is never read. Levels other than 2–5 write nothing but still save.
		if(level == 2)
			PlayerPrefs.SetString(level2Key, "sadsadas");
		else if(level == 3)
			PlayerPrefs.SetString(level3Key, "opopo");
		else if(level == 4)
			PlayerPrefs.SetString(level4Key, "0-0klk");
		else if(level == 5)
			PlayerPrefs.SetString(level5Key, ",cxzlklkk");
		
		PlayerPrefs.Save();
	}
	
	public bool IsLevelUnlocked(int level)
	{
		string	key = string.Empty;
		if(level == 2)
			key = level2Key;
		else if(level == 3)
			key = level3Key;
		else if(level == 4)
			key = level4Key;
		else if(level == 5)
			key = level5Key;
		return PlayerPrefs.HasKey(key);
	}
	
	public int GetScore()
	{
		// This is a plain PlayerPrefs integer, separate from the encoded value behind
		// GetHighScore. It reads 0 when it has never been set.
		return PlayerPrefs.GetInt("HighestScore");
	}	
	
	public bool SetScore(int score)
	{
		// Only a strictly higher score is stored; equal scores return false.
		if(score > GetScore())
		{
			PlayerPrefs.SetInt("HighestScore", score);
			PlayerPrefs.Save();
			return true;
		}
		
		return false;
	}
	
	//Loading Routines
	
	public void StartGamePlay(int level)
	{
		// Frees unused assets before loading the next scene. The scene name is built from the
		// level, so level 3 loads "GamePlayScene3".
		Resources.UnloadUnusedAssets();
		 
		Application.LoadLevel("GamePlayScene"+level);
	}
	
	void CompletePurchase(int index)
	{
		// Index 1 unlocks "DM" and 2 unlocks "TM". IsUnlimitedDynamitePurchased and
		// IsUnlimitedTimePurchased check only whether the key exists, not its value.
		if(index == 1)
		{
			PlayerPrefs.SetString("DM", "true");
		}
		else if(index == 2)
		{
			PlayerPrefs.SetString("TM", "true");
		}
		
		PlayerPrefs.Save();
		
		// Reloads the main menu, if it is showing, so its UI reflects the new purchase.
		if(Application.loadedLevelName == "MainMenuScene")
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	public bool IsUnlimitedTimePurchased()
	{
		if(PlayerPrefs.HasKey("TM"))
		{
			return true;
		}
		return false;
	}
	
	public bool IsUnlimitedDynamitePurchased()
	{
		if(PlayerPrefs.HasKey("DM"))
		{
			return true;
		}
		return false;
	}
	
	private void IncrementAchievementCount(string key, int maxValue, string achId)
	{
		// A missing key reads as 0, so the first call stores 1.
		int count = PlayerPrefs.GetInt(key);
		count++;
		PlayerPrefs.SetInt(key, count);
		PlayerPrefs.Save();
	}
	
	public bool GetRiderValue()
	{
		int val = PlayerPrefs.GetInt(riderKey);
		
		// Only a stored 1 counts as true. A missing key reads 0 and gives false.
		if(val == 1)
			return true;
		else 
			return false;
	}
	
	public void SetRiderValue(bool val)
	{
		if(val)
			PlayerPrefs.SetInt(riderKey, 1);
		else 
			PlayerPrefs.SetInt(riderKey, 0);
		
		PlayerPrefs.Save();
	}
	
	public bool IsMissionUnlocked(int missionNumber)
	{
		bool	val = false;
		// Mission 1 is always open and needs no stored value.
		if(missionNumber == 1)
			return true;
		
		// Int32.GetHashCode returns the integer itself, so for environment 2, mission 3 the name
		// is missionKey followed by "23" and the expected value is 5. A mission counts as unlocked
		// only when the stored value equals that sum.
		string mKey = string.Concat(missionKey, envNumber.GetHashCode(), missionNumber.GetHashCode());
		int mvalue = missionNumber.GetHashCode() + envNumber.GetHashCode();

		if(GetValue(mKey) == mvalue)
		{
			val = true;
		}
		
		return val;
	}
	
	public void UnlockMission(int missionNumber)
	{
		string mKey = string.Concat(missionKey, envNumber.GetHashCode(), missionNumber.GetHashCode());
		int mvalue = missionNumber.GetHashCode() + envNumber.GetHashCode();
		SaveValue(mKey, mvalue);
	}
	
	public int GetStars(int mission)
	{
		// The star record's name joins the environment, the mission and the hash of "stars". It
		// uses the mission passed in, while SetStars writes with the missionNumber field.
		string	mKey = string.Concat(string.Empty, envNumber.GetHashCode(), mission.GetHashCode(), "stars".GetHashCode());

		int val = GetValue(mKey);		
		// The stored value is environment + mission + stars, so subtracting the first two recovers
		// the stars. For example, env 1, mission 4, stored 7 gives 7 − 1 − 4 = 2. A missing record
		// reads 0, gives −5 and maps to 0 stars.
		int	tmp = val - envNumber.GetHashCode() - mission.GetHashCode();

		int three = 3;
		three = three.GetHashCode();
		int two = 2;
		two = two.GetHashCode();
		int one = 1;
		one = one.GetHashCode();
		int zero = 0;
		zero = zero.GetHashCode();

		// The GetHashCode calls above leave 3, 2, 1 and 0 unchanged, so any difference other than
		// 1–3 yields 0 stars.
		int stars = 0;
		if(tmp == three)
		{
			stars= 3;
		}
		else if(tmp == two)
		{
			stars= 2;
		}
		else if(tmp == one)
		{
			stars= 1;
		}
		else
		{
			stars= 0;
		}

		return stars;
	}
	
	public void SetStars(int stars)
	{
		// Reads and writes the current mission from the missionNumber field, not a parameter, so
		// that field must name the mission being rated.
		int	val = GetStars(missionNumber);
		
		if(stars < val)
			return;		//keep the stored rating unless the new one is at least as good
		
		string	mKey = string.Concat(string.Empty, envNumber.GetHashCode(), missionNumber.GetHashCode(), "stars".GetHashCode());
		// Encodes the rating as env + mission + stars, which is the inverse of GetStars. For
		// example, env 1, mission 4 and 3 stars saves 8.
		int mValue = envNumber.GetHashCode() + missionNumber.GetHashCode() + stars.GetHashCode();
		 
		SaveValue(mKey, mValue);
	}
	
	public int GetMissionCount()
	{
		// Returns the smash target for the current environment and mission. Each count matches the
		// number in the GetMissionInfo text for the same pair, so the two tables must be edited
		// together. Unknown pairs return 0.
		int ret = 0;
		if(envNumber == 1)
		{
			switch(missionNumber)
			{
				case 1:
					ret = 20;
					break;
				case 2:
					ret = 20;
					break;
				case 3:
					ret = 6;
					break;
				case 4:
					ret = 12;
					break;
				case 5:
					ret = 10;
					break;
				case 6:
					ret = 20;
					break;
				case 7:
					ret = 30;
					break;
				case 8:
					ret = 30;
					break;
				case 9:
					ret = 5;
					break;
				case 10:
					ret = 10;
					break;
				case 11:
					ret = 20;
					break;
				case 12:
					ret = 40;
					break;
			}
		}
		else if(envNumber == 2)
		{
			switch(missionNumber)
			{
				case 1:
					ret = 10;
					break;
				case 2:
					ret = 10;
					break;
				case 3:
					ret = 20;
					break;
				case 4:
					ret = 5;
					break;
				case 5:
					ret = 10;
					break;
				case 6:
					ret = 30;
					break;
				case 7:
					ret = 10;
					break;
				case 8:
					ret = 10;
					break;
				case 9:
					ret = 15;
					break;
				case 10:
					ret = 30;
					break;
				case 11:
					ret = 40;
					break;
				case 12:
					ret = 30;
					break;
			}			
		}
		else if(envNumber == 3)
		{
			switch(missionNumber)
			{
				case 1:
					ret = 5;
					break;
				case 2:
					ret = 2;
					break;
				case 3:
					ret = 4;
					break;
				case 4:
					ret = 3;
					break;
				case 5:
					ret = 4;
					break;
				case 6:
					ret = 7;
					break;
				case 7:
					ret = 20;
					break;
				case 8:
					ret = 40;
					break;
				case 9:
					ret = 6;
					break;
				case 10:
					ret = 8;
					break;
				case 11:
					ret = 50;
					break;
				case 12:
					ret = 100;
					break;
			}		
		}
		else if(envNumber == 4)
		{
			switch(missionNumber)
			{
				case 1:
					ret = 5;
					break;
				case 2:
					ret = 1;
					break;
				case 3:
					ret = 3;
					break;
				case 4:
					ret = 10;
					break;
				case 5:
					ret = 6;
					break;
				case 6:
					ret = 9;
					break;
				case 7:
					ret = 6;
					break;
				case 8:
					ret = 10;
					break;
				case 9:
					ret = 20;
					break;
				case 10:
					ret = 10;
					break;
				case 11:
					ret = 5;
					break;
				case 12:
					ret = 12;
					break;
			}		
		}		
		
		return ret;
	}
	
	public string GetMissionInfo()
	{
		// Holds a title and a goal line separated by "\n". Unknown environment or mission pairs
		// return an empty string.
		string	ret = string.Empty;
		if(envNumber == 1)
		{
			switch(missionNumber)
			{
				case 1:
					ret = "De-Fence\nSmash 20 Fence";
					break;
				case 2:
					ret = "I saw the Signs\nSmash 20 Signboards";
					break;
				case 3:
					ret = "Do you ever bench\nSmash 6 Benches";
					break;
				case 4:
					ret = "Where's my dude, car?\nSmash 12 Cars";
					break;
				case 5:
					ret = "Hydro yo!\nSmash 10 Hydrants";
					break;
				case 6:
					ret = "Water shortage\nSmash 20 Hydrants";
					break;
				case 7:
					ret = "Overflow\nSmash 30 Hydrants";
					break;
				case 8:
					ret = "Where's wall-yo?\nSmash 30 Walls";
					break;
				case 9:
					ret = "What's that smell?\nSmash 5 Gas Tanks";
					break;
				case 10:
					ret = "Slice it up\nSmash 10 People";
					break;
				case 11:
					ret = "Woodchuck\nSmash 20 Trees";
					break;
				case 12:
					ret = "Termite\nSmash 40 Trees";
					break;
			}
		}
		else if(envNumber == 2)
		{
			switch(missionNumber)
			{
				case 1:
					ret = "Who are you?\nSmash 10 People";
					break;
				case 2:
					ret = "Metallica\nSmash 10 Metal Fences";
					break;
				case 3:
					ret = "Catch me\nSmash 20 People";
					break;
				case 4:
					ret = "Driver\nSmash 5 Cars";
					break;
				case 5:
					ret = "You can't contain me\nSmash 10 Containers";
					break;
				case 6:
					ret = "People slicer\nSmash 30 People";
					break;
				case 7:
					ret = "Lights out\nSmash 10 Streetlights";
					break;
				case 8:
					ret = "Take out the trash\nSmash 10 Trashcans";
					break;
				case 9:
					ret = "Fish in a barrel\nSmash 15 Barrels";
					break;
				case 10:
					ret = "Woodcutter\nSmash 30 Trees";
					break;
				case 11:
					ret = "How many?\nSmash 40 People";
					break;
				case 12:
					ret = "Put out the fire\nSmash 30 Hydrants";
					break;
			}			
		}
		else if(envNumber == 3)
		{
			switch(missionNumber)
			{
				case 1:
					ret = "Carrot top\nSmash 5 Carrots";
					break;
				case 2:
					ret = "Green Machine\nSmash 2 Tractors";
					break;
				case 3:
					ret = "Copter Chopper\nSmash 4 Helicopters";
					break;
				case 4:
					ret = "Sea Biscuit\nSmash 3 Horses";
					break;
				case 5:
					ret = "Jolly Green Giant\nSmash 4 Helicopters";
					break;
				case 6:
					ret = "Preakness\nSmash 7 Horses";
					break;
				case 7:
					ret = "Chop Chop\nSmash 20 Trees";
					break;
				case 8:
					ret = "Double Chop\nSmash 40 Trees";
					break;
				case 9:
					ret = "Who is it?\nSmash 6 People";
					break;
				case 10:
					ret = "Its me\nSmash 8 People";
					break;
				case 11:
					ret = "Any 50\nSmash any 50 Objects";
					break;
				case 12:
					ret = "Any 100\nSmash any 100 Objects";
					break;
			}		
		}
		else if(envNumber == 4)
		{
			switch(missionNumber)
			{
				case 1:
					ret = "Small Package\nSmash 5 Packs";
					break;
				case 2:
					ret = "Train\nSmash 1 Train";
					break;
				case 3:
					ret = "Plane\nSmash 3 Planes";
					break;
				case 4:
					ret = "Big Package\nSmash 10 Packs";
					break;
				case 5:
					ret = "Super Sonic\nSmash 6 Planes";
					break;
				case 6:
					ret = "Contain Me\nSmash 9 Containers";
					break;
				case 7:
					ret = "Gas it up\n Smash 6 Gas Tanks";
					break;
				case 8:
					ret = "Seal it up\nSmash 10 Gas Tanks";
					break;
				case 9:
					ret = "Tree Me\n Smash 20 Trees";
					break;
				case 10:
					ret = "Monkey of Fun\nSmash 10 Barrels";
					break;
				case 11:
					ret = "Cars\nHit 5 Cars";
					break;
				case 12:
					ret = "Takeoff\nSmash 12 Planes";
					break;
			}		
		}
		
		return ret;
	}
	
	public int GetMissionTime()
	{
		// The mission time limit is in seconds: 180 for free and 240 for pro.
		int	ret = 180;
		
		if(isProVersion)
		{
			ret = 240;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Reads the major version, the number after "iPhone OS " up to the first dot. It returns 0
	/// when that is not a number.
	/// </summary>
	public float iOSVersion
	{
		get
		{
			// The −1 is never returned, because float.TryParse always assigns its out value and
			// sets 0 on failure.
			float ver = -1f;
			
			string stringSystem = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			
			// For example, "iPhone OS 7.1.2" becomes "7.1.2", the part before the first dot is
			// "7", and the result is 7.
			float.TryParse(stringSystem.Split('.')[0], out ver);
			return ver;
		}
	}
	
	public int GetHighScore()
	{
		return GetValue(highScoreKey);
	}	
	
	public bool SetHighScore(int score)
	{
		// Zero and negative scores are rejected, as is any score not strictly above the stored
		// one.
		if(score > 0 && score > GetHighScore())
		{
			SaveValue(highScoreKey, score);
			return true;
		}
		return false;
	}
		
	public int GetLevel()
	{
		int	level = 0;
		int	total = GetTotalScore();

		
		if(total == 0)
			return 1;
		
		// Each 3000 total points adds a level. For example, 7500 / 3000 = 2 in integer division,
		// so the level is 3. A total below 3000 stays at level 1.
		level = (total/3000) + 1;
		
		if(level <= 1) level = 1;
		
		return level;
	}
	
	public int GetTotalScore()
	{
		return GetValue(totalScoreKey);
	}
	
	/// <summary>
	/// The score is added to the running total, not a replacement for it. After this addition the
	/// achievement of every milestone level reached so far is sent, so it is sent again on every
	/// later call.
	/// </summary>
	public void SetTotalScore(int score)
	{
		// The running total is saved before GetLevel runs, because GetLevel reads the stored total
		// rather than the sum in this variable.
		score += GetTotalScore();
		SaveValue(totalScoreKey, score);
		
		int level = GetLevel();
		// By the level formula, these thresholds mean totals of at least 12000, 27000, 42000 and
		// 147000 points for levels 5, 10, 15 and 50.
		if(level >= 5)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.level.five", true);
			}
			else 
			{
				PlayGameServices.unlockAchievement("CgkI9t63yvISEAIQCQ", true);
			}
		}
		if(level >= 10)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.level.ten", true);
			}
			else 
			{
				PlayGameServices.unlockAchievement("CgkI9t63yvISEAIQCg", true);
			}
		}
		if(level >= 15)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.level.fifteen", true);
			}
			else 
			{
				PlayGameServices.unlockAchievement("CgkI9t63yvISEAIQCw", true);
			}
		}
		if(level >= 50)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.supergoat", true);
			}
			else 
			{
				PlayGameServices.unlockAchievement("CgkI9t63yvISEAIQEw", true);
			}
		}
	}
	
	public int GetTotalKills()
	{
		return GetValue(totalKillsKey);
	}
	
	/// <summary>
	/// The kills passed in are added to the stored total. On iOS every tier reached so far is
	/// submitted on each call. On Android the kills passed in are added as steps to all five
	/// achievements.
	/// </summary>
	public void SetTotalKills(int kills)
	{
		// From here on, kills is the new cumulative total, not the amount passed in.
		kills += GetTotalKills();
		// The iOS tiers are 5000, 1000, 500, 300 and 100 kills. Each tier already reached is
		// submitted again on every call.
		if(kills >= 5000)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.fivethousand.kills", true);
			}
		}
		if(kills >= 1000)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.thousand.kills", true);
			}
		}
		if(kills >= 500)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.fivehundred.kills", true);
			}
		}
		if(kills >= 300)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.threehundred.kills", true);
			}
		}
		if(kills >= 100)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.hundred.kills", true);
			}
		}
		// These calls must come before SaveValue. Each one measures this call's increment as the
		// new total minus the still-stored old total.
		IncrementAndroidAchievmentCount(kills, "CgkI9t63yvISEAIQBA");
		IncrementAndroidAchievmentCount(kills, "CgkI9t63yvISEAIQBQ");
		IncrementAndroidAchievmentCount(kills, "CgkI9t63yvISEAIQBg");
		IncrementAndroidAchievmentCount(kills, "CgkI9t63yvISEAIQBw");		
		IncrementAndroidAchievmentCount(kills, "CgkI9t63yvISEAIQCA");
		
		SaveValue(totalKillsKey, kills);
	}
	
	private void IncrementAndroidAchievmentCount(int kills, string key)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// For example, a stored total of 250 and 30 new kills gives kills = 280, so each
			// achievement advances by 280 − 250 = 30 steps.
			PlayGameServices.incrementAchievement(key, kills - GetTotalKills());
		}
	}
	
	public int GetTotalRainmaker()
	{
		return GetValue(rainMakerKey);
	}
	
	public void SetTotalRainmaker(int rains)
	{
		// The value saved is the argument plus one, not the stored count plus one. The iOS
		// achievement is sent only on the call where that result is exactly 20.
		rains++;
		print("rains= "+rains);
		if(rains == 20)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.rainmaker", true);
			}
		}
		// The Android achievement advances by one step on every call.
		PlayGameServices.incrementAchievement("CgkI9t63yvISEAIQDg", 1);
		
		SaveValue(rainMakerKey, rains);
	}
	
	public int GetTotalSnowman()
	{
		return GetValue(snowManKey);
	}
	
	public void SetTotalSnowman(int snowMan)
	{
		snowMan++;
		// As with the rainmaker count, the saved value is the argument plus one, and the iOS
		// achievement is sent only when it reaches exactly 20.
		if(snowMan == 20)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.snowman", true);
			}
		}
		if(Application.platform == RuntimePlatform.Android)
		{
			PlayGameServices.incrementAchievement("CgkI9t63yvISEAIQDQ", 1);
		}
		
		SaveValue(snowManKey, snowMan);
	}
	
	////////////////
	
	private void SaveValue(string key, int value)
	{
		// The PlayerPrefs name is the key followed by its hash, and the value is stored as
		// "keyHash$value$valueHash". GetValue must derive the name the same way, so the hash of a
		// key must not change between writing and reading.
		string	tmp = key + key.GetHashCode();
		string 	tmpVal = string.Concat(key.GetHashCode(), "$", value, "$", value.GetHashCode());
		PlayerPrefs.SetString(tmp, tmpVal);
		PlayerPrefs.Save();
	}
	
	private int GetValue(string key)
	{
		string	tmp = key + key.GetHashCode();
		string  str = PlayerPrefs.GetString(tmp);
		// Only the middle field is read back; the two hash fields are not checked.
		string[]	arr = str.Split(new char[1]{'$'});
		
		int	val = 0;
		// A key that was never saved reads as an empty string, which splits into one element, so
		// the result is 0.
		if(arr.Length <= 1)
		{
			val = 0;
		}
		else
		{
			int.TryParse(arr[1], out val);
		}
		
		return val;
	}
	
	public int GetEnergyCount()
	{
		int	count = 0;
		
		// Current time as whole seconds since the Unix epoch in UTC. lastTimeKey stores the same
		// measure.
		TimeSpan ts = DateTime.UtcNow.Subtract(new DateTime(1970,1,1,0,0,0));
		int nowtime = (int)ts.TotalSeconds;
		
		int lastTime = GetValue(lastTimeKey);
		// A missing timestamp means first use, so energy starts full at 8 and the refill clock
		// starts now.
		if(lastTime == 0)
		{
			count = 8;
			SaveValue(energyKey, 8);
			SaveValue(lastTimeKey, nowtime);
		}
		else
		{
			int	timeDiff = nowtime - lastTime;
						
			count = GetValue(energyKey);
			
			// Refills need strictly more than refillTime seconds. For example, with refillTime 480
			// and a gap of 1000 seconds, 2 units are added. The count is capped at 8.
			if(timeDiff > refillTime)
			{
				int toadd = timeDiff/refillTime;
				
				count +=toadd;				
				if(count > 8)
					count = 8;
					
				SaveValue(energyKey, count);
				// The timestamp moves to now, so leftover seconds are dropped. In the example
				// above, 40 of the 1000 seconds do not count toward the next unit.
				SaveValue(lastTimeKey, nowtime);
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Sets energy to 8 and restarts the refill clock, then refreshes whichever UI is showing. The
	/// main menu scene must contain a "MainMenu" object with MainMenuScript, because it is not
	/// null-checked here.
	/// </summary>
	void SetFullEnergy()
	{
		TimeSpan ts = DateTime.UtcNow.Subtract(new DateTime(1970,1,1,0,0,0));
		int nowtime = (int)ts.TotalSeconds;
		
		SaveValue(energyKey, 8);
		SaveValue(lastTimeKey, nowtime);
		
		if(Application.loadedLevelName.Equals("MainMenuScene"))
		{
			GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
		}
		else if(Application.loadedLevelName.Contains("GamePlay"))
		{
			GameController.SharedController().healthBar.value = 1f;
		}
	}
	
	/// <summary>
	/// Values above 8 are capped at 8. The refill clock restarts at the moment of the set.
	/// </summary>
	public void SetCustomEnergy(int energy)
	{
		if(energy > 8) energy = 8;
		
		TimeSpan ts = DateTime.UtcNow.Subtract(new DateTime(1970,1,1,0,0,0));
		int nowtime = (int)ts.TotalSeconds;
		
		SaveValue(energyKey, energy);
		SaveValue(lastTimeKey, nowtime);
		
		if(Application.loadedLevelName.Equals("MainMenuScene"))
		{
			GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
		}
		else if(Application.loadedLevelName.Contains("GamePlay"))
		{
			// The health bar shows energy as a fraction of 8, so 6 units shows 0.75.
			GameController.SharedController().healthBar.value = GetEnergyCount()/8f;
		}
	}
	
	public void UpdateEnergy()
	{
		TimeSpan ts = DateTime.UtcNow.Subtract(new DateTime(1970,1,1,0,0,0));
		int nowtime = (int)ts.TotalSeconds;
		
		int lastTime = GetValue(lastTimeKey);
		int	timeDiff = nowtime - lastTime;
		// Refills here also need strictly more than refillTime seconds since the last timestamp.
		if(timeDiff > refillTime)
		{
			// The timestamp is saved before GetEnergyCount runs. That call then sees a gap near
			// zero and adds nothing itself, so toadd is counted once, here.
			SaveValue(lastTimeKey, nowtime);
			
			int toadd = timeDiff/refillTime;
			
			int count = GetEnergyCount() + toadd;
			
			if(count > 8) 
				count = 8;
			
			SaveValue(energyKey, count);
			SaveValue(lastTimeKey, nowtime);
		}
	}
	
	public bool DecreaseEnergy()
	{
		int count = GetEnergyCount();
		
		// When spending from full, the refill clock starts now. While energy is full, no refill
		// time builds up.
		if(count == 8)
		{
			TimeSpan ts = DateTime.UtcNow.Subtract(new DateTime(1970,1,1,0,0,0));
			int nowtime = (int)ts.TotalSeconds;
			SaveValue(lastTimeKey, nowtime);
		}
		
		count--;
		
		bool	hasEnergy = true;
		// Spending at 0 keeps the count at 0 and returns false, so callers can refuse to start
		// play.
		if(count < 0)
		{
			count = 0;
			hasEnergy = false;
		}
		
		SaveValue(energyKey, count);
		
		// Every spend reschedules the "energy full" notification.
		ScheduleLocalNotification();
		return hasEnergy;
	}
	
	private void ScheduleLocalNotification()
	{
		int	remainingEnergy = GetEnergyCount();
		// Counts the units still missing from a full bar of 8.
		int	availableEnergy = 8 - remainingEnergy;
		
		float time = 0f;
		if(availableEnergy == 1)
		{
			time = refillTime - GetTimeDiff();
		}
		else
		{
			// The first missing unit arrives after whatever remains of the current interval, and
			// each further unit takes a full refillTime. For example, refillTime 480, 2 missing
			// and 100 seconds elapsed gives 480 + 380 = 860 seconds.
			time = (availableEnergy-1) * refillTime;
			time += refillTime - GetTimeDiff();
		}	
		print("add notification for energyRefill= "+availableEnergy+" after time in seconds= "+time);
		AddNotification (time, "You energy level is full. Play now to improve your world ranking!");
	}

	private void AddNotification(float time, String message)
	{
		// All pending local notifications are cancelled first, so at most one scheduled by this
		// method is pending at a time.
		NotificationServices.CancelAllLocalNotifications();
		LocalNotification notification = new LocalNotification();
		notification.fireDate = DateTime.Now.AddSeconds(time);
		notification.alertBody = message;
		NotificationServices.ScheduleLocalNotification(notification);
	}

	//Window manager
		
	public void	CreateWindow(Window.WindowType type, int num)
	{
		// Loads the prefab "Window" + num from Resources, sets it up for the given type, and
		// centres it under the object tagged "CenterAnchor" at 1.3× scale. That prefab and anchor
		// must exist in the current scene.
		GameObject	window = Instantiate(Resources.Load("Window"+num)) as GameObject;
		Window		win = window.GetComponent<Window>();
		win.Init(type);
		window.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		window.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		window.transform.localPosition = Vector3.zero;
	}
		
	public int GetTimeDiff()
	{
		TimeSpan ts = DateTime.UtcNow.Subtract(new DateTime(1970,1,1,0,0,0));
		int nowtime = (int)ts.TotalSeconds;
		
		int lastTime = GetValue(lastTimeKey);
		// Returns the seconds since the last refill timestamp. If no timestamp was ever saved,
		// this equals the full Unix time.
		int	timeDiff = nowtime - lastTime;
		
		return timeDiff;
	}
	
	public void CheckForChartboostVideo()
	{
		StartCoroutine(CheckVideo());
	}
	
	IEnumerator CheckVideo()
	{
		yield return new WaitForSeconds(0.25f);
		// The pro edition shows no ads. For free, a PlayerPrefs counter cycles from 0 to 4. At 0
		// the video-ad window opens; on the other four calls ShowChartboost is called. The first
		// call opens the window, the next four show ads, and then the cycle repeats.
		if(!isProVersion)
		{
			int	val = PlayerPrefs.GetInt("CBVideo");
			if(val == 0)
			{
				CreateWindow(Window.WindowType.kVideoAd, 2);
			}
			else
			{
				AdManager.SharedController().ShowChartboost();
			}	
			
			val++;
			if(val == 5)
			{
				val = 0;
			}
			
			PlayerPrefs.SetInt("CBVideo", val);
			PlayerPrefs.Save();
		}
	}
}

// Stand-in for the ad plug-in's manager (interstitial ads): no ad network; it prints that an
// interstitial was shown.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	static AdManager sharedInstance;

	void Awake() { sharedInstance = this; }

	public static AdManager SharedController() { return sharedInstance; }

	public void ShowChartboost() { Debug.Log("Ad: interstitial shown"); }
}

using UnityEngine;

/// <summary>
/// A message window (prefab "Window" + number in Resources); its close button removes it.
/// </summary>
public class Window : MonoBehaviour {
	
	public enum WindowType {
		kVideoAd
	}
	
	public UILabel messageLabel;
	[HideInInspector] public WindowType type;
	
	public void Init (WindowType windowType) {
		type = windowType;
		if(type == WindowType.kVideoAd) {
			messageLabel.text = "Watch a video to support the goat!";
		}
	}
	
	void Close () {
		Destroy(gameObject);
	}
}

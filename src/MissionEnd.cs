using UnityEngine;

/// <summary>
/// The window at the end of a mission: its result, what was smashed, and the stars.
/// </summary>
public class MissionEnd : MonoBehaviour {
	
	public UILabel titleLabel, killedLabel, objectsLabel, scoreLabel;
	public GameObject leftStar, middleStar, rightStar;
}

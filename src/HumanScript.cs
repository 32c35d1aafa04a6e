using UnityEngine;

/// <summary>
/// A person: smashing one counts a kill worth 15 points.
/// </summary>
public class HumanScript : ObjectScript {
	
	void Awake () {
		points = 15;
	}
}

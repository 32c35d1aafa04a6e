using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// The goat: walks and runs by the joystick, jumps, attacks and breathes fire at what is in front,
/// is thrown by explosions, and scores what it smashes.
/// </summary>
public class GoatController : MonoBehaviour {
	
	public enum GoatState {
		kGoatStateIdle,
		kGoatStateWalking,
		kGoatStateRunning,
		kGoatStateJumping,
		kGoatStateAttacking,
		kGoatStateExploding,
		kGoatStateExplodingDown,
		kGoatStateDying,
		kGoatStateDeath
	}
	
	[HideInInspector] public bool hasDied, isElevating;
	public GameObject rainEffect;
	// Units per second, degrees per second at full stick, and how far attacks and fire reach.
	public float walkSpeed = 3f, runSpeed = 7f, turnSpeed = 120f, attackReach = 2f, fireReach = 5f;
	
	private static GoatController sharedInstance;
	private GoatState state;
	private int missionCount;
	
	void Awake() {
		if (sharedInstance == null) {
			sharedInstance = this;
		}
	}
	
	public static GoatController SharedController()
	{
		return sharedInstance;
	}
	
	public GoatState State {
		get { return state; }
	}
	
	bool CanMove() {
		return !hasDied && state != GoatState.kGoatStateExploding && state != GoatState.kGoatStateExplodingDown;
	}
	
	public void Walk(Vector2 move) {
		Move(move, walkSpeed, GoatState.kGoatStateWalking);
	}
	
	public void Run(Vector2 move) {
		Move(move, runSpeed, GoatState.kGoatStateRunning);
	}
	
	// Turns by the stick's x and moves forward by its y.
	void Move(Vector2 move, float speed, GoatState newState) {
		if(!CanMove()) {
			return;
		}
		state = newState;
		transform.rotation = transform.rotation * Quaternion.Euler(0f, move.x * turnSpeed * Time.deltaTime, 0f);
		transform.Translate(Vector3.forward * move.y * speed * Time.deltaTime);
	}
	
	public void BecomeIdle() {
		if(!hasDied) {
			state = GoatState.kGoatStateIdle;
		}
	}
	
	public void Jump() {
		if(!CanMove() || state == GoatState.kGoatStateJumping) {
			return;
		}
		state = GoatState.kGoatStateJumping;
		transform.position += Vector3.up;
		StartCoroutine(Land());
	}
	
	IEnumerator Land () {
		yield return new WaitForSeconds(0.5f);
		transform.position -= Vector3.up;
		BecomeIdle();
	}
	
	public void Attack() {
		HitInFront(attackReach);
	}
	
	public void BreathFire() {
		HitInFront(fireReach);
	}
	
	void HitInFront(float reach) {
		if(!CanMove()) {
			return;
		}
		state = GoatState.kGoatStateAttacking;
		foreach(Collider hit in Physics.OverlapSphere(transform.position + transform.forward * reach, reach)) {
			if(hit.gameObject.GetComponent<ObjectScript>()) {
				Hit(hit.gameObject, false);
			}
		}
		StartCoroutine(EndAttack());
	}
	
	IEnumerator EndAttack () {
		yield return new WaitForSeconds(0.5f);
		if(state == GoatState.kGoatStateAttacking) {
			BecomeIdle();
		}
	}
	
	// Thrown up and back by an explosion, then down, then idle again.
	public void Explode() {
		if(hasDied) {
			return;
		}
		state = GoatState.kGoatStateExploding;
		transform.position += Vector3.up * 3f - transform.forward * 3f;
		StartCoroutine(FallDown());
	}
	
	IEnumerator FallDown () {
		yield return new WaitForSeconds(1f);
		state = GoatState.kGoatStateExplodingDown;
		transform.position -= Vector3.up * 3f;
		yield return new WaitForSeconds(1f);
		BecomeIdle();
	}
	
	// The round is over: the goat falls and lies dead.
	public void CreateRagdoll() {
		hasDied = true;
		state = GoatState.kGoatStateDying;
		StartCoroutine(Die());
	}
	
	IEnumerator Die () {
		yield return new WaitForSeconds(1f);
		state = GoatState.kGoatStateDeath;
	}
	
	/// <summary>
	/// The goat smashed obj. Only ObjectScript and HumanScript objects count, each once: a person is a
	/// kill, and every object scores its points under its name. A direct hit pushes obj away.
	/// </summary>
	public void Hit(GameObject obj, bool byExplosion) {
		ObjectScript target = obj.GetComponent<ObjectScript>();
		if(!target || target.isHit) {
			return;
		}
		target.isHit = true;
		if(!byExplosion) {
			obj.SendMessage("AddExplosionForce", transform.position, SendMessageOptions.DontRequireReceiver);
		}
		
		GameController game = GameController.SharedController();
		bool isPerson = target is HumanScript;
		if(isPerson) {
			game.IncreaseKillings();
		}
		game.UpdateScore(target.points, obj.name);
		if(obj.name.Equals("Hydrant")) {
			game.IncreaseHydrants();
		} else if(obj.name.Equals("Plane")) {
			game.IncreasePlanes();
		}
		
		Controller controller = Controller.SharedController();
		if(controller && controller.isMissions && !hasDied && IsMissionTarget(obj.name, isPerson, controller.GetMissionInfo())) {
			missionCount += 1;
			if(missionCount == controller.GetMissionCount()) {
				game.EndMissions(true);
			}
		}
	}
	
	// The mission names its target after the number in the last line of its info, e.g. "Smash 20
	// Fence" or "Smash any 50 Objects".
	bool IsMissionTarget(string name, bool isPerson, string info) {
		Match match = Regex.Match(info.Substring(info.LastIndexOf('\n') + 1), @"(any )?\d+ (.+)$");
		string target = match.Groups[2].Value.Trim();
		if(isPerson) {
			return target.Equals("People");
		}
		return match.Groups[1].Success || target.Equals(name) || target.Equals(name + "s") || target.Equals(name + "es");
	}
}

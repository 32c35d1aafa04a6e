/*
 * Runs one round of play: the countdown clock, score, kill count and bomb supply, shown on UI
 * labels. It also turns keyboard, joystick and button input into calls on the goat's shared
 * controller. Start reads the shared Controller (energy, purchases, mission mode) to pick the
 * round length and bomb limit, and Update moves the clock only while the loading label is hidden.
 * Other scripts reach the instance through SharedController to add score, change time, play
 * explosions and end missions. When time runs out or EndMissions is called, it shows the end
 * window or game-over box, ragdolls the goat and submits scores.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	/// <summary>
	/// True while the joystick is touched or moved; set false on release or touch-up.
	/// </summary>
	[HideInInspector] public bool isUsingControls;
	public UILabel scoreLabel, timeLabel, msgLabel, bonusLabel, cheerLabel, loadingLabel, countingLabel, killsLabel, bombsLabel;
	public GameObject explosionEffect, goatBomb, trainGroup, coinsSprite, pausePanel;
	public MissionStartWindow missionStartWindow;
	public MissionEnd missionEndWindow;
	public UISlider healthBar;
	public GameObject gameOverBox;
	public RocketScript rocket;
	public AudioClip successTone, failTone, seconds30Clip;
	public Material nightSkybox;
	
	[HideInInspector] public Material daySkybox;

	/// <summary>
	/// Set in Awake from the first instance and returned by SharedController.
	/// </summary>
	private static GameController sharedInstance;	
	/// <summary>
	/// Remaining round time in seconds, counted down in UpdateTime and shown as mm:ss.
	/// </summary>
	private float time;
	/// <summary>
	/// maxBombCount holds the bombs left this round; PlaceBomb decrements it.
	/// </summary>
	private int score, maxBombCount, rocketCount, totalKillings, totalHydrants, totalPlanes;
	/// <summary>
	/// canPlaceBomb is false while a placed bomb counts down and is reset by TogglePlaceBomb.
	/// </summary>
	private bool canPlaceBomb, isRocketLaunched;
	[HideInInspector] public bool areMissionCompleted, createNewTrain;
	
	/// <summary>
	/// Limits the 30-second warning to one play per round.
	/// </summary>
	private bool is30SecSoundPlayed;
	
	// Use this for initialization
	void Awake() {
		// Keeps the first instance; a later GameController does not replace it.
		if (sharedInstance == null) {
			sharedInstance = this;
		}
	}
	
	void Start () {
		daySkybox = RenderSettings.skybox;
		
		missionEndWindow.gameObject.SetActive(false);
		missionStartWindow.gameObject.SetActive(false);
		pausePanel.SetActive(false);
		isRocketLaunched = false;
		createNewTrain = false;
		isUsingControls = false;
		canPlaceBomb = true;
		// Defaults for an endless round, 180 s and 4 bombs, which purchases and mission mode may
		// change below.
		time = 180.0f;
		maxBombCount = 4;
		rocketCount = 10;
		areMissionCompleted = false;
		is30SecSoundPlayed = false;
		
		if(Controller.SharedController()){
		Controller.SharedController().source.enabled = false;
		Controller.SharedController().listener.enabled = false;
		int energyCount = Controller.SharedController().GetEnergyCount();
		// Energy fills the slider as a fraction of 8, e.g. 4 energy shows a half-full bar.
		healthBar.value = energyCount/8.0f;
		
		int missionNo = Controller.SharedController().missionNumber;
			string missionName = string.Empty;
			if(Controller.SharedController().envNumber == 1 || Controller.SharedController().envNumber == 3) {
				switch(missionNo){
				case 1: missionName = "Shrooms"; break;
				case 2: missionName = "Barrel"; break;
				case 3: missionName = "Horses"; break;
				case 4: missionName = "People"; break;
				case 5: missionName = "Knights"; break;
				case 6: missionName = "Boxes"; break;
				}
			} else {
				switch(missionNo){
				case 1: missionName = "Crates"; break;
				case 2: missionName = "Lamps"; break;
				case 3: missionName = "Horses"; break;
				case 4: missionName = "People"; break;
				case 5: missionName = "Knights"; break;
				case 6: missionName = "Boxes"; break;
				}
			}
		
		// Either purchase raises the round to 240 s and 8 bombs.
		if(Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion){
			time = 240.0f;
			maxBombCount = 8;
		}
			
		
		if(!Controller.SharedController().isMissions){	
			loadingLabel.text = "The more you PLAY,\nthe more you GROW";
		} else {
			// In mission mode the mission's own time replaces 180 or 240, while a raised bomb
			// count stays.
			time = Controller.SharedController().GetMissionTime();
			loadingLabel.text = string.Empty;
			
			missionStartWindow.titleLabel.text = "Mission: " + Controller.SharedController().missionNumber;
			missionStartWindow.messageLabel.text = Controller.SharedController().GetMissionInfo();
			missionStartWindow.gameObject.SetActive(true);
		}
		}
		
		if(explosionEffect){
			explosionEffect.SetActive(false);
		}
				// The cast applies to time before dividing, so the math is integer: 180 gives
				// 03:00, and 95.7 becomes 95 and shows 01:35.
				int minutes = (int)time/60;
		int seconds = (int)time%60;
		string minutesText = minutes.ToString("00");
		string secondsText = seconds.ToString("00");
		
		timeLabel.text = string.Empty + minutesText + ":" + secondsText;
		score = 0;
		msgLabel.gameObject.SetActive(false);
		bonusLabel.gameObject.SetActive(false);
		cheerLabel.gameObject.SetActive(false);
		
		// Only a non-empty loading message is timed out: after 7 s on iPhone or Android, at once
		// elsewhere. In mission mode the text is empty, so the label is left as it is, and Update
		// keeps the clock stopped while it is active.
		if(loadingLabel.gameObject.activeSelf && !loadingLabel.text.Equals(string.Empty)){
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
		StartCoroutine(RemoveLoadingLabel());
			} else {
				loadingLabel.gameObject.SetActive(false);
			}
		}
		countingLabel.text = string.Empty;
		
		totalKillings = 0;
		bombsLabel.text = maxBombCount.ToString();
		killsLabel.text = totalKillings.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		// Keyboard jump and attack are ignored while the goat is exploding, dying or dead.
		if(Input.GetKeyDown(KeyCode.UpArrow) && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying && !GoatController.SharedController().hasDied){
			GoatController.SharedController().Jump();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow) && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying && !GoatController.SharedController().hasDied){
			GoatController.SharedController().Attack();
		}
		// B places a bomb without state checks; PlaceBomb applies its own limits.
		if(Input.GetKeyDown(KeyCode.B)){
			PlaceBomb();
		}
		
		if(!loadingLabel.gameObject.activeSelf) {
			UpdateTime();
		}
	}
	
	public static GameController SharedController()
	{
		return sharedInstance;
	}
	
	public void UpdateScore (int val, string name) {
		// Ignores zero or negative values and any score after time runs out.
		if(time > 0f && val > 0){
			// Names containing "coin" are shown as given; others get the value appended, e.g.
			// ("Barrel", 10) shows "Barrel +10".
			if(name.Contains("coin")) {
				bonusLabel.text = name;
			} else {
				bonusLabel.text = name + " +" + val;
			}
		score += val;
		
		// The thousand-point achievement is sent on each score update that leaves the total
		// between 1000 and 1100 inclusive.
		if(score >= 1000  && score <= 1100){
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.thousand", true);
			} else {
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_THOUSAND", true);
			}
		}
			
		scoreLabel.text = string.Empty + score;
		// The label is shown only for a non-empty name, but the hide timer starts either way.
		if(!name.Equals(string.Empty)) {
			bonusLabel.gameObject.SetActive(true);
		}
		StartCoroutine(HideBonus());
		}
	}
	
	public void IncreaseTime () {
		time += 15.0f;
		msgLabel.text = "Time Extended";
		// Switching the label off then on re-activates it even if already showing; HideMsgLabel
		// hides it one second later.
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideMsgLabel());
		SoundManager.SharedController().PlayTimeIncrementSound();
	}
	
	public void DecreaseTime () {
		// Takes 10 s, clamped at zero; from zero the next UpdateTime subtraction drops below zero
		// and ends the round.
		time -= 10f;
		
		if(time < 0.0f)
			time = 0.0f;
		
		msgLabel.text = "Time Reduced";
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideMsgLabel());
		SoundManager.SharedController().PlayTimeIncrementSound();
	}
	
	public void IncreaseKillings () {
		totalKillings += 1;
		killsLabel.text = totalKillings.ToString();
	}
	
	public void IncreaseHydrants () {
		totalHydrants += 1;
		
		// Rain starts only when the count reaches exactly 20, so once per round, and HideRain
		// stops it after 20 s.
		if(totalHydrants == 20) {
		GoatController.SharedController().rainEffect.SetActive(true);	
		StartCoroutine(HideRain());
		}
		
		if(Controller.SharedController()){
		Controller.SharedController().SetTotalRainmaker(Controller.SharedController().GetTotalRainmaker());
		}
		
	}
	
	IEnumerator HideRain () {
		yield return new WaitForSeconds(20);
		GoatController.SharedController().rainEffect.SetActive(false);
	}
	
	public void IncreasePlanes () {
		totalPlanes += 1;
		if(Controller.SharedController()){
		Controller.SharedController().SetTotalSnowman(Controller.SharedController().GetTotalSnowman());
		}
	}
	
	void LaunchRocket () {
		// The flag makes the countdown start only once, however often this is called.
		if(!isRocketLaunched) {
		isRocketLaunched = true;
		countingLabel.gameObject.SetActive(true);	
		countingLabel.text = string.Empty + rocketCount;
		// StartRocketCount then runs every second; from 10 it reaches 0 after ten ticks, cancels
		// itself, hides the counter and activates the rocket if one is assigned.
		InvokeRepeating("StartRocketCount",1.0f,1.0f);
		}
	}
	
	void StartRocketCount(){
		rocketCount -= 1;
		countingLabel.text = string.Empty + rocketCount;	
		
		if(rocketCount == 0){
			CancelInvoke("StartRocketCount");
			countingLabel.gameObject.SetActive(false);
			ActivateRocket();
		}
	}
	
	public void ActivateRocket(){
		if(rocket){
			rocket.Activate();
		}
	}
	
	IEnumerator HideMsgLabel () {
		yield return new WaitForSeconds(1f);
		msgLabel.gameObject.SetActive(false);
	}
	
	IEnumerator RemoveLoadingLabel () {
		yield return new WaitForSeconds(7f);
		if(loadingLabel.gameObject.activeSelf){
			loadingLabel.gameObject.SetActive(false);
		}
	}
	
	IEnumerator HideBonus() {
		yield return new WaitForSeconds(1f);
		bonusLabel.gameObject.SetActive(false);
	}

	void On_JoystickTouchStart(MovingJoystick move)
    {
		isUsingControls = true;
    }
	
	void UpdateTime() {
		// A completed mission freezes the clock and skips the end checks.
		if(areMissionCompleted) {
			return;
		}
		time -= Time.deltaTime;
		if(time >= 0.0f) {
			int minutes = (int)time/60;
		int seconds = (int)time%60;
		string minutesText = minutes.ToString("00");
		string secondsText = seconds.ToString("00");
		
		timeLabel.text = string.Empty + minutesText + ":" + secondsText;
		
		// (int)time equals 30 on every frame from 31.0 down to 30.0, so the flag limits the cue to
		// one play. A temporary AudioSource is added to the goat's object and destroyed once the
		// clip's length has passed.
		if(!is30SecSoundPlayed && (int)time == 30) {
			is30SecSoundPlayed = true;
			AudioSource source = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
			source.volume = 1f;
			source.playOnAwake = false;
			source.clip = seconds30Clip;
			source.rolloffMode = AudioRolloffMode.Linear;
			source.Play();
			Destroy(source, source.clip.length);
		}
		
		} else {
		// Past zero, mission mode shows a failed mission and other modes the game-over box. This
		// branch is reached every frame, but the activeSelf checks let the ragdoll and score
		// submission happen only once.
		if(Controller.SharedController() && Controller.SharedController().isMissions) {
				if(!missionEndWindow.gameObject.activeSelf){
				ShowMissionEndWindow(0);
				GoatController.SharedController().CreateRagdoll();
				if(Controller.SharedController()){
					
				CalculateAndSubmitScore();
				}
				}
			} else if(!gameOverBox.activeSelf){
			gameOverBox.SetActive(true);
			GoatController.SharedController().CreateRagdoll();
			if(Controller.SharedController()){
			CalculateAndSubmitScore();
			}
		}
			
		}
		
	}
	
	/// <summary>
	/// Zero stars means failure with every star hidden; any other value shows completion with all
	/// three stars. The value is also stored through Controller.SetStars.
	/// </summary>
	void ShowMissionEndWindow(int stars)
	{
		missionEndWindow.gameObject.SetActive(true);
		if(stars == 0) {
			missionEndWindow.titleLabel.text = "Mission\nFailed"; 
			missionEndWindow.middleStar.SetActive(false);
			missionEndWindow.leftStar.SetActive(false);
			missionEndWindow.rightStar.SetActive(false);
		SoundManager.SharedController().effectsSource.PlayOneShot(failTone, 1f);
		} else {
			missionEndWindow.titleLabel.text = "Mission\nCompleted";
			missionEndWindow.middleStar.SetActive(true);
			missionEndWindow.leftStar.SetActive(true);
			missionEndWindow.rightStar.SetActive(true);
		SoundManager.SharedController().effectsSource.PlayOneShot(successTone, 1f);
		}
		Controller.SharedController().SetStars(stars);
		
		missionEndWindow.killedLabel.text = "People: " + totalKillings.ToString();
		// Objects are the score minus 15 per kill, e.g. score 200 with 6 kills shows 110.
		missionEndWindow.objectsLabel.text = "Objects: " + (score - (totalKillings*15)).ToString();
		missionEndWindow.scoreLabel.text = "Total Score: " + score.ToString();
		missionEndWindow.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Stores the high score, total score and kills through Controller, and plays a cheer or
	/// game-over sound in endless mode only. It submits to the platform leaderboards only when the
	/// score is positive.
	/// </summary>
	public void CalculateAndSubmitScore(){
		bool isHighScore = Controller.SharedController().SetHighScore(score);
		Controller.SharedController().SetTotalScore(score);
		Controller.SharedController().SetTotalKills(totalKillings);
		
		if(!Controller.SharedController().isMissions) {
		if(isHighScore){
			SoundManager.SharedController().PlayCheerSound();
		} else {
			SoundManager.SharedController().PlayGameOverSound();
		}
		}
		
		
		if(score > 0) {
			if(Application.platform == RuntimePlatform.IPhonePlayer){
			KTGameCenter.SharedCenter().SubmitScore(score, Controller.highScoreId);
			KTGameCenter.SharedCenter().SubmitKillsScore(totalKillings, Controller.totalKillingsId);
			KTGameCenter.SharedCenter().SubmitKillsScore(score, Controller.totalScoreId);
			} else if(Application.platform == RuntimePlatform.Android) {
			// On Android the totals go into Controller's static fields before the high score is
			// submitted and the leaderboard is loaded.
			Controller.shouldAdd = true;
			Controller.killingsScore = totalKillings;
			Controller.totalScore = score;
			PlayGameServices.submitScore(Controller.androidHighScoreKey, score);
			Controller.currentLeaderboardId = Controller.androidHighScoreKey;
			PlayGameServices.loadScoresForLeaderboard(Controller.androidHighScoreKey, GPGLeaderboardTimeScope.AllTime, false, false);	
			}
		}
		
		// This video check runs only when the round ended by time.
		if(AdManager.SharedController() && time <= 0){
			Controller.SharedController().CheckForChartboostVideo();
		}
		
	}
	
	/// <summary>
	/// Ends a mission as a success: it unlocks the next mission, freezes the clock and sends the
	/// environment's achievement when mission 12 is finished. It then shows three stars, ragdolls
	/// the goat and submits the score.
	/// </summary>
	public void EndMissions(bool playSound){
	
	if(gameObject.GetComponent<AudioSource>()) {	
		gameObject.GetComponent<AudioSource>().mute = false;
		gameObject.GetComponent<AudioSource>().Play();
	}	
		
		int missionNumber = Controller.SharedController().missionNumber;
		int envNumber = Controller.SharedController().envNumber;
		Controller.SharedController().UnlockMission(missionNumber+1);
		
		areMissionCompleted = true;
		
		if((missionNumber == 12) && (envNumber == 1)){
			if(Application.platform == RuntimePlatform.IPhonePlayer){
			} else {
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_HORSE", true);
			}
		} else if((missionNumber == 12) && (envNumber == 2)){
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.people", true);
			} else {
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PEOPLE", true);
			}
		} else if((missionNumber == 12) && (envNumber == 3)){
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.village", true);
			} else {
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_VILLAGE", true);
			}
		} else if((missionNumber == 12) && (envNumber == 4)){
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				KTGameCenter.SharedCenter().SubmitAchievement(100, "com.goat.unlimited.airport", true);
			} else {
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_AIRPORT", true);
			}
		}
		
		
		ShowMissionEndWindow(3);
		GoatController.SharedController().CreateRagdoll();
		if(AdManager.SharedController()){
		Controller.SharedController().CheckForChartboostVideo();
		}
			
		CalculateAndSubmitScore();
	}

    void On_JoystickMoveStart(MovingJoystick move)
    {
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}

	void On_JoystickMove(MovingJoystick move)
    {
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
    }
	
	void On_JoystickMoveEnd(MovingJoystick move)
    {
		// Releasing the joystick idles the goat unless it is exploding or dead.
		if(GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath){
		GoatController.SharedController().BecomeIdle();
		}
		isUsingControls = false;
    }

    void On_JoystickTap(MovingJoystick move)
    {
    }

    void On_JoystickDoubleTap(MovingJoystick move)
    {
    }

    void On_JoystickTouchUp(MovingJoystick move)
    {
		isUsingControls = false;
    }

	void On_ButtonDown(string buttonName)
    {
		// Buttons are ignored while dying or elevating, during the camera's starting rotation and
		// while paused. They are also ignored while the loading label is up, unless the goat is
		// exploding or dead.
		if(GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying || GoatController.SharedController().isElevating){
			return;
		}
		if(Camera.main.GetComponent<CameraScript>().startingRotation){
			return;
		}
		if(SharedController().pausePanel.activeSelf){
			return;
		}
		
		if(loadingLabel.gameObject.activeSelf && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath){
			return;
			}
			
        if(buttonName.Equals("JumpButton") && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath){
			GoatController.SharedController().Jump();
		}
		else if(buttonName.Equals("BombButton")){
			PlaceBomb();
		}
		else if(buttonName.Equals("FireButton")) {
			GoatController.SharedController().BreathFire();
		}
		else if(buttonName.Equals("AttackButton"))
		{
			GoatController.SharedController().Attack();
		}
    }
	
	void ApplyWalkOrRunAnimation(MovingJoystick stick) {
		if (SharedController().pausePanel.activeSelf) {
			return;
		}
		if(Camera.main.GetComponent<CameraScript>().startingRotation){
			return;
		}
		if(loadingLabel.gameObject.activeSelf && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown){
			return;
		}
		// Pushing forward by half or more runs, anything less walks: y 0.7 runs, while 0.3 or a
		// backward push walks.
		if(stick.joystickAxis.y >= 0.5f){
			GoatController.SharedController().Run(stick.joystickValue);
		} else {
			GoatController.SharedController().Walk(stick.joystickValue);
		}
	}
	
	public void PlayExplosion(GameObject obj) {
		// Stopping by name cancels a pending RemoveExplosion from an earlier blast, since that one
		// is started by name, so the reused effect is not hidden early.
		StopCoroutine("RemoveExplosion");
		StopCoroutine("RemoveExplosive");
		GoatController.SharedController().Explode();
		// The single effect is moved to the object and restarted by switching it off and on; it
		// hides after 3 s, and the object is destroyed after 1 s.
		explosionEffect.SetActive(false);
		explosionEffect.transform.position = obj.transform.position;
		explosionEffect.SetActive(true);
		StartCoroutine("RemoveExplosion", 3.0f);
		StartCoroutine(RemoveExplosive(obj, 1f));		
	}

	IEnumerator RemoveExplosion (float delay) {
		yield return new WaitForSeconds(delay);
		explosionEffect.SetActive(false);
	}
	
	IEnumerator RemoveExplosive (GameObject obj, float delay) {
		yield return new WaitForSeconds(delay);
		Destroy(obj);
	}
	
	void PlaceBomb() {
		// A bomb needs both a free slot (no bomb counting down) and bombs left.
		if(canPlaceBomb && maxBombCount > 0){
			maxBombCount -= 1;
			bombsLabel.text = string.Empty + maxBombCount;
			canPlaceBomb = false;	
			// Spawned 0.25 above the goat and scaled like it.
			GameObject obj = Instantiate(goatBomb, new Vector3(GoatController.SharedController().transform.position.x, GoatController.SharedController().transform.position.y+0.25f, GoatController.SharedController().transform.position.z), goatBomb.transform.rotation) as GameObject;
			// Set must run before the repeating StartCount, since it puts the counter at 3;
			// StartCount then ticks every second on the bomb.
			obj.GetComponent<GoatBombScript>().Set();
			
			
			obj.GetComponent<GoatBombScript>().InvokeRepeating("StartCount",1.0f,1.0f);
			obj.transform.localScale = GoatController.SharedController().transform.localScale;
			SoundManager.SharedController().PlayPoopSound();
		} else if(canPlaceBomb){
			countingLabel.text = "Sorry, you only get\n 4 per round";
			if(Controller.SharedController() && (Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion)) {
			countingLabel.text = "Sorry, you only get\n 8 per round";
			}
			StartCoroutine(RemoveMsg());
		}
	}
	
	IEnumerator RemoveMsg () {
	yield return new WaitForSeconds(1f);
	countingLabel.text = string.Empty;	
	}
	
	/// <summary>
	/// Called by the bomb as it is destroyed, which allows the next placement.
	/// </summary>
	public void TogglePlaceBomb() {
		canPlaceBomb = true;
	}
}

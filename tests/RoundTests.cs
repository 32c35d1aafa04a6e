/*
 * Plays rounds through World's helpers and checks the clock, scoring, bombs, scenery objects, the
 * goat's states and totals across rounds. Tests mix scripted commands with direct calls on the
 * shared controllers. They advance time with Host.Run, Host.Step or wait commands, then compare
 * labels, object state and console lines counted by Count.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static World;

public class RoundTests
{
	[Fact]
	public void FreeRoundScoresEndsAndSavesTheBest()
	{
		Start(RuntimePlatform.Android, pro: true);
		Do("click MainMenu Play 1", "wait 1");
		// A pro build gives a four-minute clock and 8 bombs, while the free start below gets three
		// minutes.
		Assert.Equal("04:00", Label("TimeLabel"));
		Assert.Equal("8", Label("BombsLabel"));

		Start(RuntimePlatform.Android);
		Do("click MainMenu Play 1", "wait 6");
		Assert.Equal("03:00", Label("TimeLabel"));
		Assert.Equal("The more you PLAY,\nthe more you GROW", Label("LoadingLabel"));
		// After the loading wait the clock still reads 03:00, and the bomb plus its 4.5-second
		// wait take it to 02:55.
		Do("wait 1.1", "button BombButton", "wait 4.5");
		int score = int.Parse(Label("ScoreLabel")), kills = int.Parse(Label("KillsLabel"));
		Assert.True(kills > 0 && score > kills * 15);
		Assert.Equal("02:55", Label("TimeLabel"));

		// 176 more seconds run the three-minute clock out, so the round ends with one
		// thirty-second warning and one cheer, and its score and kills become the saved best and
		// totals.
		Do("wait 176");
		Assert.Equal("Game Over", Label("GameOverLabel"));
		Assert.Equal(1, Count("Sound: ThirtySecondsLeft"));
		Assert.Equal(1, Count("Sound: Cheer"));
		Assert.True(Goat.hasDied);
		Assert.Equal(score, C.GetHighScore());
		Assert.Equal(score, C.GetTotalScore());
		Assert.Equal(kills, C.GetTotalKills());
		Assert.NotNull(Label("WindowMessage"));

		C.StartGamePlay(1);
		// A second round left idle must neither lower the best nor add to the totals, which still
		// equal the first round's score.
		Host.Run(190f);
		Assert.Equal(1, Count("Sound: GameOver"));
		Assert.Equal(score, C.GetHighScore());
		Assert.Equal(score, C.GetTotalScore());
	}

	[Fact]
	public void BombCountsDownDamagesWithinTenUnitsOneAtATime()
	{
		Start();
		Play();
		Do("key B");
		Assert.Equal("3", Label("CountingLabel"));
		// Pressing the button while the key's countdown runs uses no second bomb: 3 of 4 remain,
		// and three more bombs later bring the count to 0.
		Do("button BombButton");
		Assert.Equal("3", Label("BombsLabel"));
		Do("wait 1");
		Assert.Equal("2", Label("CountingLabel"));
		Do("wait 1");
		Assert.Equal("1", Label("CountingLabel"));
		Do("wait 1");
		Assert.Equal(string.Empty, Label("CountingLabel"));
		Vector3 bomb = GameObject.Find("GoatBomb(Clone)").transform.position;
		ObjectScript[] all = Object.FindObjectsOfType(typeof(ObjectScript)).Cast<ObjectScript>().ToArray();
		// Expected hits are fixed before the blast: objects whose collider bounds lie within
		// squared distance 100, that is 10 units, of the bomb.
		bool[] near = all.Select(o => o.collider.bounds.SqrDistance(bomb) <= 100f).ToArray();
		Assert.DoesNotContain(all, o => o.isHit);
		Do("wait 1.1");
		Assert.Equal(near, all.Select(o => o.isHit).ToArray());
		Assert.True(int.Parse(Label("ScoreLabel")) > 0);
		Do("wait 1.5");
		Assert.Null(GameObject.Find("BombEffect(Clone)"));

		for(int i = 0; i < 3; i++) Do("wait 0.5", "button BombButton", "wait 4.5");
		Assert.Equal("0", Label("BombsLabel"));
		Do("button BombButton");
		Assert.Equal("Sorry, you only get\n 4 per round", Label("CountingLabel"));
	}

	[Fact]
	public void GasTankThrowsTheGoatAndTheDinosaurBites()
	{
		Start();
		Play();
		GameObject tank = Things("Gas Tank")[0];
		Goat.transform.position = tank.transform.position;
		Host.Step();
		Assert.Equal(GoatController.GoatState.kGoatStateExploding, Goat.State);
		Assert.StartsWith("Gas Tank +", Label("BonusLabel"));
		Host.Run(1.1f);
		Assert.True(tank == null);
		Assert.Equal(GoatController.GoatState.kGoatStateExplodingDown, Goat.State);
		Host.Run(1f);
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);

		GameObject dinosaur = GameObject.Find("Dinosaur");
		Goat.transform.position = dinosaur.transform.position + Vector3.left;
		Host.Run(0.1f);
		Animation animation = dinosaur.GetComponent<Animation>();
		Assert.True(animation.IsPlaying("bite"));
		float x = dinosaur.transform.position.x;
		// The dinosaur stands still while biting for 2.8 seconds, then walks left within the next
		// 0.4.
		Host.Run(2.8f);
		Assert.Equal(x, dinosaur.transform.position.x);
		Host.Run(0.4f);
		Assert.True(animation.IsPlaying("walk"));
		Assert.True(dinosaur.transform.position.x < x);
	}

	[Fact]
	public void TwentiethHydrantRainsAndTotalsAddUpAcrossRounds()
	{
		Start();
		Play();
		Smash("Hydrant", 19);
		Assert.False(Goat.rainEffect.activeSelf);
		// The first 19 hydrants are hit again here, and the total of 23 after three hydrants in
		// the next round shows that only the twentieth was added.
		Smash("Hydrant", 20);
		Assert.True(Goat.rainEffect.activeSelf);
		Host.Run(20.1f);
		Assert.False(Goat.rainEffect.activeSelf);

		C.UnlockLevel(4);
		C.StartGamePlay(1);
		Host.Run(0.2f);
		Smash("Hydrant", 3);
		Assert.Equal(23, C.GetTotalRainmaker());
		C.StartGamePlay(4);
		Host.Run(0.2f);
		Smash("Plane", 2);
		C.StartGamePlay(4);
		Host.Run(0.2f);
		Smash("Plane", 2);
		Assert.Equal(4, C.GetTotalSnowman());
	}

	[Fact]
	public void TouchingTheRocketStartsOneCountdownAndLaunchesIt()
	{
		Start();
		Play();
		GameObject rocket = GameObject.Find("Rocket");
		Vector3 start = rocket.transform.position;
		Goat.transform.position = start;
		Host.Step();
		Assert.Equal("10", Label("CountingLabel"));
		Do("wait 2");
		Goat.transform.position = Vector3.zero;
		Host.Step();
		// Leaving and returning after two seconds does not restart the countdown, which reads 8
		// rather than 10.
		Goat.transform.position = start;
		Host.Step();
		Assert.Equal("8", Label("CountingLabel"));
		Do("wait 8.1");
		Assert.Null(Label("CountingLabel"));
		Host.Run(1f);
		Assert.True(rocket.transform.position.y > start.y + 5f);
		Host.Run(4.5f);
		Assert.True(rocket == null);
	}

	[Fact]
	public void ControlsMoveTheGoatOnlyOnceTheRoundIsUnderWay()
	{
		Start();
		Do("click MainMenu Play 1", "wait 1", "button JumpButton");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);

		Start(RuntimePlatform.Android);
		Do("click MainMenu Play 1", "wait 4", "button JumpButton", "stick 0 0.8", "wait 0.5");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		Assert.Equal(0f, Goat.transform.position.z);
		Do("stick 0 0", "wait 4");
		Assert.Null(Label("LoadingLabel"));

		Do("stick 0 0.3", "wait 1");
		Assert.Equal(GoatController.GoatState.kGoatStateWalking, Goat.State);
		float walked = Goat.transform.position.z;
		Do("stick 0 0.6", "wait 1");
		Assert.Equal(GoatController.GoatState.kGoatStateRunning, Goat.State);
		// The second second at 0.6 covers more than twice the first second's distance at 0.3.
		Assert.True(Goat.transform.position.z - walked > walked * 2);
		Do("stick 0 0");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);

		Do("key UpArrow");
		Assert.Equal(GoatController.GoatState.kGoatStateJumping, Goat.State);
		Do("wait 0.6", "key RightArrow");
		Assert.Equal(GoatController.GoatState.kGoatStateAttacking, Goat.State);
		Do("wait 0.6");
		Game.pausePanel.SetActive(true);
		Do("button JumpButton");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
		Game.pausePanel.SetActive(false);
		Do("button JumpButton");
		Assert.Equal(GoatController.GoatState.kGoatStateJumping, Goat.State);
	}

	[Fact]
	public void FarTreesHideAfterHalfASecondAndEffectsGoAfterSeven()
	{
		Start();
		Play();
		GameObject tree = Things("Tree")[0];
		Assert.True(tree.GetComponent<Collider>().enabled);
		Vector3 home = Goat.transform.position;
		Goat.transform.position = new Vector3(0f, 0f, -100f);
		Host.Run(0.3f);
		Assert.True(tree.GetComponent<Collider>().enabled);
		Host.Run(0.4f);
		// The far tree's collider is still on after 0.3 seconds and off by 0.7, then comes back
		// within 0.1 seconds of the goat returning.
		Assert.False(tree.GetComponent<Collider>().enabled);
		Goat.transform.position = home;
		Host.Run(0.1f);
		Assert.True(tree.GetComponent<Collider>().enabled);
		Assert.True(tree.GetComponent<Renderer>().enabled);

		Host.Run(3f);
		Assert.NotNull(GameObject.Find("Dust"));
		Host.Run(0.3f);
		// Counting from the Play click, 3.1 + 0.3 + 0.4 + 0.1 + 3 = 6.9 seconds still shows Dust,
		// and at 7.2 seconds it is gone.
		Assert.Null(GameObject.Find("Dust"));
	}
}

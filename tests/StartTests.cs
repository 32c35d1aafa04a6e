/*
 * Checks that launch passes through FirstScene to the main menu with the same controller instance,
 * and that pro iOS and free Android get their own ids and refill times, 360 and 480.
 */
using UnityEngine;
using Xunit;
using static World;

public class StartTests
{
	[Fact]
	public void FirstSceneLoadsTheMenuAndTheControllerKeepsThePlatformsIds()
	{
		Start(RuntimePlatform.IPhonePlayer, pro: true, run: 0.05f);
		Assert.Equal("FirstScene", Application.loadedLevelName);
		Controller first = C;
		Host.Run(0.15f);
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Assert.Same(first, C);
		Assert.Equal("pro.highscore", Controller.highScoreId);
		Assert.Equal("pro.energyrefill", Controller.energyRefillId);
		Assert.Equal(360, C.refillTime);

		Start(RuntimePlatform.Android);
		Assert.Equal("free.totalkills", Controller.totalKillingsId);
		Assert.Equal("free.android.energyrefill", Controller.energyRefillId);
		Assert.Equal(480, C.refillTime);
	}
}

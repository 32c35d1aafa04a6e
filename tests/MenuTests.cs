/*
 * Drives the main menu through World's command strings and checks energy, purchases, locked
 * levels, the profile, saves that survive a restart and the video-ad window. Each test calls
 * Start, which uses a fresh saves file unless keepSaves is passed. Results are then read back
 * through labels, the shared controller and the services' recorded state.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using OnePF;
using UnityEngine;
using Xunit;
using static World;

public class MenuTests
{
	[Fact]
	public void EnergyIsSpentByRoundsRefillsAndRemindsWhenFull()
	{
		Start();
		Assert.Equal("Energy: 8/8", Label("EnergyLabel"));
		C.SetCustomEnergy(0);
		Do("click MainMenu Play 1", "wait 0.2");
		Assert.Equal("No energy left", Label("MessageLabel"));
		Assert.Equal("MainMenuScene", Application.loadedLevelName);

		C.refillTime = 3;
		// The wait is real time rather than Host.Run, and 4.1 seconds is more than the 3-second
		// refill, so exactly one unit has come back.
		Thread.Sleep(4100);
		Assert.Equal(1, C.GetEnergyCount());
		Do("click MainMenu Play 1", "wait 0.1");
		Assert.Equal("GamePlayScene1", Application.loadedLevelName);
		Assert.Equal(0, C.GetEnergyCount());
		LocalNotification reminder = Assert.Single(NotificationServices.scheduledLocalNotifications);
		double seconds = (reminder.fireDate - DateTime.Now).TotalSeconds;
		// Eight empty units at 3 seconds each put full energy about 24 seconds away, and the lower
		// bound allows for time already spent since the play click.
		Assert.InRange(seconds, 21, 24);
	}

	[Fact]
	public void AndroidEnergyIsBoughtOnlyWhenPaidAndConsumed()
	{
		Start(RuntimePlatform.Android);
		C.SetCustomEnergy(2);
		Do("click MainMenu BuyEnergy", "wait 0.2");
		Assert.Equal("Energy: 2/8", Label("EnergyLabel"));

		OpenIAB.MakeNextPurchasePaid();
		Do("click MainMenu BuyEnergy");
		Assert.Equal(2, C.GetEnergyCount());
		// The paid purchase is applied only on the next frame, so energy still reads 2 until this
		// step.
		Host.Step();
		Assert.Equal("Energy: 8/8", Label("EnergyLabel"));

		// A refill paid while the game was not running is consumed when billing starts.
		C.SetCustomEnergy(3);
		OpenIAB.MakeNextPurchasePaid();
		OpenIAB.purchaseProduct(Controller.energyRefillId, string.Empty);
		// keepSaves reuses the same saves file, so the pending purchase raises the count from 3 to
		// 8 when billing starts.
		Start(RuntimePlatform.Android, keepSaves: true);
		Assert.Equal(8, C.GetEnergyCount());
	}

	[Fact]
	public void IosEnergyIsBoughtOnlyWhenPaid()
	{
		Start(RuntimePlatform.IPhonePlayer, run: 1.5f);
		C.SetCustomEnergy(2);
		Do("click MainMenu BuyEnergy", "wait 0.1");
		Assert.Equal(2, C.GetEnergyCount());
		KTInApp.SharedController().MakeNextPurchasePaid();
		Do("click MainMenu BuyEnergy", "wait 0.1");
		Assert.Equal("Energy: 8/8", Label("EnergyLabel"));
	}

	[Fact]
	public void LockedLevelsDoNotStartAndTheProfileShowsTheSaves()
	{
		Start();
		Do("click MainMenu Play 2", "wait 0.2");
		Assert.Equal("Level 2 is locked", Label("MessageLabel"));
		C.UnlockLevel(2);
		Assert.True(C.IsLevelUnlocked(2));
		Assert.False(C.IsLevelUnlocked(3));
		Do("click MainMenu Play 2", "wait 0.1");
		Assert.Equal("GamePlayScene2", Application.loadedLevelName);

		Start();
		C.SetTotalScore(7500);
		C.SetHighScore(900);
		C.SetTotalKills(12);
		KTGameCenter.SharedCenter().killingsRank = 4;
		Do("click MainMenu Profile", "wait 0.2");
		Assert.Equal("Level: 3", Label("LevelLabel"));
		Assert.Equal("High Score: 900", Label("HighScoreLabel"));
		Assert.Equal("Total Score: 7500", Label("TotalScoreLabel"));
		Assert.Equal("Total Kills: 12", Label("TotalKillsLabel"));
		Assert.Equal("Kills Rank: 4", Label("KillsRankLabel"));
	}

	[Fact]
	public void SavesOutliveARestart()
	{
		Start();
		C.SetHighScore(1234);
		C.envNumber = 3;
		C.UnlockMission(5);
		Start(keepSaves: true);
		Assert.Equal(1234, C.GetHighScore());
		// envNumber is set again after the restart, so the check does not depend on it surviving,
		// and the env 2 check shows that mission unlocks are kept per environment.
		C.envNumber = 3;
		Assert.True(C.IsMissionUnlocked(5));
		C.envNumber = 2;
		Assert.False(C.IsMissionUnlocked(5));
	}

	[Fact]
	public void VideoAdWindowComesFirstInEveryFiveAndProShowsNone()
	{
		Start();
		Play();
		// Of the six checks, the first and sixth open the video window and the four between show
		// interstitials, which gives the count of 4 and leaves the window open at the end.
		for(int i = 0; i < 6; i++) {
			C.CheckForChartboostVideo();
			Host.Run(0.3f);
			if(i == 0) {
				Assert.Equal("Watch a video to support the goat!", Label("WindowMessage"));
				Do("click Window2(Clone) Close");
				Assert.Null(Label("WindowMessage"));
			}
		}
		Assert.Equal(4, Count("Ad: interstitial shown"));
		Assert.NotNull(Label("WindowMessage"));

		Start(pro: true);
		Play();
		C.CheckForChartboostVideo();
		Host.Run(0.3f);
		Assert.Null(Label("WindowMessage"));
		Assert.Equal(0, Count("Ad: interstitial shown"));
	}
}

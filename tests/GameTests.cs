/*
 * The tests drive the program as a player would, through Program.Command, and check saves, visible
 * objects and printed lines. The constructor resets saves and timeScale, captures console output
 * and rebuilds the menu for every test. Run clears the capture, so it returns only what its own
 * lines printed. Play walks from the main menu through the showroom and mission select into scene
 * 1, and Ram repeats collide commands. Parallel runs are turned off because Engine, PlayerPrefs,
 * Time and Console are static and shared by every test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program on empty saves and drives it with the lines a player types.
/// </summary>
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// Saves are cleared before Start so the menu sees a first run. timeScale is static, and a
		// mission test can leave it at 0.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		// Output is redirected before Start so nothing the menu prints reaches the real console.
		Console.SetOut(output);
		Program.Start();
	}

	string Run(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
		{
			Program.Command(line);
		}
		return output.ToString();
	}

	/// <summary>From the main menu through the showroom (bus steps to the right) and mission select into the mission.</summary>
	void Play(int mission, int bus = 0)
	{
		Run("MainMenu OnClickNext");
		for (int i = 0; i < bus; i++)
		{
			Run("Showroom OnClickRight");
		}
		// "wait 0.1" lets the pending scene load happen at the end of a frame and runs the
		// mission's first frames. The mission number arrives as a string because no object carries
		// that name.
		Run("Showroom OnClickNext", "Missions OnClickPlayMission " + mission, "wait 0.1");
	}

	void Ram(string bus, string enemy, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Run("collide " + bus + " " + enemy);
		}
	}

	/// <summary>
	/// These helpers throw NullReferenceException when nothing has the name, which fails the test.
	/// </summary>
	static bool On(string name) => Program.Find(name).activeInHierarchy;
	static string Shown(string name) => Program.Find(name).GetComponent<Text>().text;
	static int Saved(string key) => PlayerPrefs.GetInt(key);
	static bool Controlled(string car) => Program.Find(car).GetComponent<RCC_CarControllerV3>().canControl;

	[Fact]
	public void MenuWritesFirstRunSavesOpensOnceOnTheShowroomAndOpensItsPanels()
	{
		// Six frames are enough for the first-run defaults to be written. Bus 0 is expected to be
		// the only bus unlocked.
		Assert.Contains("saves ASD119=0 Control=0 ML=0 MS=0 Mission=0 PlayerCoins=0 Sound=0 V0L=1 V1L=0 V2L=0 V3L=0 V4L=0 V5L=0 V6L=0 V7L=0 VS=0", Run("wait 0.1", "show"));

		PlayerPrefs.SetInt("PlayerCoins", 700);
		PlayerPrefs.SetInt("Mission", 4);
		// A saved Next of 1 is expected to open the rebuilt menu on the showroom with MissionsAd,
		// once only. The second rebuild is expected to open on the main menu.
		PlayerPrefs.SetInt("Next", 1);
		Program.Start();
		Run("wait 0.1");
		Assert.Equal(700, Saved("PlayerCoins"));
		Assert.Equal(4, Saved("Mission"));
		Assert.True(On("Showroom") && On("MissionsAd"));
		Assert.False(On("MainMenu"));
		Program.Start();
		Run("wait 0.1");
		Assert.True(On("MainMenu"));
		Assert.False(On("Showroom"));

		Run("Menu OnClickSetting", "Menu OnClickExit", "Menu OnClickShop");
		Assert.True(On("Settings") && On("Exit") && On("Shop"));
		// The third word resolves to the Settings object itself, which is passed as the argument.
		Run("Menu DisableGameObject Settings", "Menu OnExitShop");
		Assert.False(On("Settings") || On("Shop"));
		Assert.Contains("Play Click", Run("Menu OnBtnClickSound"));
		// Engine.Quitted stays true afterwards, but only Main checks it, so later commands and
		// tests still run.
		Assert.Contains("Quit", Run("Menu OnClickYes"));
	}

	[Fact]
	public void SettingsReplaySavedChoicesAndApplyEachNewOne()
	{
		// Control 2 is expected to select Gyro and the tilt tick. Sound 1 is expected to mean
		// muted, with volume 0.
		PlayerPrefs.SetInt("Control", 2);
		PlayerPrefs.SetInt("Sound", 1);
		Run("Menu OnClickSetting", "wait 0.1");
		Assert.True(On("TiltTick") && On("SoundOn"));
		Assert.False(On("TouchTick") || On("WheelTick") || On("SoundOff"));
		Assert.Equal(RCC_Settings.MobileController.Gyro, RCC_Settings.Instance.mobileController);
		Assert.Equal(0, AudioListener.volume);

		// The control codes run 0 for touch, 1 for wheel and 2 for tilt. Each choice is expected
		// to be saved and applied at once.
		Run("Settings OnClickSteeringButton");
		Assert.True(On("WheelTick"));
		Assert.False(On("TiltTick"));
		Assert.Equal(1, Saved("Control"));
		Assert.Equal(RCC_Settings.MobileController.SteeringWheel, RCC_Settings.Instance.mobileController);
		Run("Settings OnClickUiButton");
		Assert.True(On("TouchTick"));
		Assert.False(On("WheelTick"));
		Assert.Equal(0, Saved("Control"));
		Assert.Equal(RCC_Settings.MobileController.TouchScreen, RCC_Settings.Instance.mobileController);

		// The names read inversely. OnClickSoundon is expected to show SoundOff, set volume 1 and
		// save Sound 0; OnClickSoundof reverses all three.
		Run("Settings OnClickSoundon");
		Assert.True(On("SoundOff"));
		Assert.False(On("SoundOn"));
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(0, Saved("Sound"));
		Run("Settings OnClickSoundof");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(1, Saved("Sound"));
	}

	[Fact]
	public void PanelFadesInHandsOnToTheShowroomAndOpensAddresses()
	{
		Assert.True(On("BlackScreen"));
		// 0.25 seconds is 15 frames, enough for the black screen to go.
		Run("wait 0.25");
		Assert.False(On("BlackScreen"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", Run("MainMenu OnClickMoreGames"));
		Assert.Contains("OpenURL market://details?id=com.samplestudio.samplegame", Run("MainMenu OnClickRatesUs"));

		Run("MainMenu OnClickNext");
		// Straight after the click, the main menu, the showroom and the black screen are all on
		// together. The main menu goes within 0.1 seconds and the black screen after 0.15 more.
		Assert.True(On("Showroom") && On("BlackScreen") && On("MainMenu"));
		Run("wait 0.1");
		Assert.False(On("MainMenu"));
		Assert.True(On("BlackScreen"));
		Run("wait 0.15");
		Assert.False(On("BlackScreen"));
	}

	[Fact]
	public void ShowroomBrowsesBusesBuysWithCoinsAndMovesOn()
	{
		PlayerPrefs.SetInt("PlayerCoins", 700);
		Run("MainMenu OnClickNext", "Showroom OnClickRight", "wait 2");
		Assert.Equal("700", Shown("Coins"));
		Assert.True(On("Bus1") && On("Lock") && On("Unlock"));
		Assert.False(On("Bus0"));
		Assert.Equal("500", Shown("Price"));
		string[] bars = { "Speed", "Acceleration", "Handling", "Power" };
		float[] stats = { 0.4f, 0.3f, 0.45f, 0.35f };
		for (int i = 0; i < bars.Length; i++)
		{
			// Bus1's stats from the showroom arrays must fall within 0.01 below to 0.02 above each
			// target.
			Assert.InRange(Program.Find(bars[i]).GetComponent<Image>().fillAmount, stats[i] - 0.01f, stats[i] + 0.02f);
		}

		// Bus2 costs 1000 against 700 coins, so the purchase is expected to be refused with
		// nothing saved.
		Run("Showroom OnClickRight", "Showroom OnclickBuy");
		Assert.True(On("Insufficient"));
		Assert.Equal(700, Saved("PlayerCoins"));
		Assert.Equal(0, Saved("V2L"));

		Run("Menu DisableGameObject Insufficient", "Showroom OnClickLeft");
		// "wait 0.02" is one frame (round(1.2) = 1). The buy sound and the new balance of 700 -
		// 500 = 200 are expected a frame after the click, not during it.
		Assert.DoesNotContain("Play Buy", Run("Showroom OnclickBuy"));
		Assert.Contains("Play Buy", Run("wait 0.02"));
		Assert.Equal(200, Saved("PlayerCoins"));
		Assert.Equal(1, Saved("V1L"));
		Assert.Equal("200", Shown("Coins"));
		Assert.False(On("Lock") || On("Unlock"));

		Run("Showroom OnClickBack");
		Assert.True(On("MainMenu"));
		Assert.False(On("Showroom"));
		Run("MainMenu OnClickNext", "Showroom OnClickNext");
		// Moving on from the showroom saves the shown bus, index 1, under VS.
		Assert.Equal(1, Saved("VS"));
		Assert.True(On("Missions"));
		Assert.False(On("Showroom"));
	}

	[Fact]
	public void MissionSelectLocksMissionsPagesAndPlays()
	{
		PlayerPrefs.SetInt("Mission", 3);
		PlayerPrefs.SetInt("PlayerCoins", 450);
		Run("MainMenu OnClickNext", "Showroom OnClickNext", "wait 0.2");
		Assert.Equal("450", Shown("Balance"));
		for (int i = 0; i < 20; i++)
		{
			Transform button = Program.Find("Mission" + i).transform;
			// With Mission at 3, buttons 0 to 3 are expected enabled, and every later button's
			// Locked child (child 1) active.
			Assert.Equal(i <= 3, button.GetComponent<Button>().enabled);
			Assert.Equal(i > 3, button.GetChild(1).gameObject.activeSelf);
		}

		Run("Missions OnClickRight");
		Assert.True(On("Panel2"));
		Assert.False(On("Panel1"));
		Run("Missions OnClickLeft");
		Assert.True(On("Panel1"));
		Assert.False(On("Panel2"));
		Run("Missions OnClickBack");
		Assert.True(On("Showroom"));
		Assert.False(On("Missions"));

		Run("Showroom OnClickNext");
		// LoadScene prints at the click, but the scene only swaps at the end of the next frame, so
		// Loading is still visible here.
		Assert.Contains("LoadScene 1", Run("Missions OnClickPlayMission 2"));
		Assert.True(On("Loading"));
		Assert.Equal(2, Saved("MS"));
		Run("wait 0.05");
		Assert.Equal("Ram all 3 enemy buses to pieces", Shown("Objective"));

		PlayerPrefs.SetInt("Mission", 11);
		Run("Game OnClickMainMenu", "wait 0.05");
		Play(11);
		// 36 seconds is 2160 frames. The test expects at least three Enemy5 clones, and both cars
		// under control.
		Run("wait 36");
		Assert.Equal("Ram all 6 enemy buses to pieces", Shown("Objective"));
		Assert.True(Controlled("Bus0(Clone)") && Controlled("Enemy5(Clone)#3"));
	}

	[Fact]
	public void MissionToursFreezesCountsDownAndIsWonByRammingEveryEnemy()
	{
		Play(1, bus: 1);
		Assert.NotNull(Program.Find("Enemy0(Clone)#2"));
		Assert.Equal("Ram all 2 enemy buses to pieces", Shown("Objective"));
		// The time starts at missionTime[1] = 120, printed with one decimal.
		Assert.Equal("120.0", Shown("Time"));

		Run("wait 16");
		Assert.False(On("IntroCam"));
		Assert.Same(Program.Find("Bus1(Clone)").transform, Program.Find("FollowCam").GetComponent<SmoothFollow>().target);
		Assert.True(Controlled("Bus1(Clone)") && Controlled("Enemy0(Clone)") && Controlled("Enemy0(Clone)#2"));
		Assert.True(On("Objectives"));
		// The objectives panel is expected to freeze play with timeScale 0. The next "wait 1" then
		// runs frames with zero deltaTime and the clock stays at 120.0.
		Assert.Equal(0, Time.timeScale);
		Run("wait 1");
		Assert.Equal("120.0", Shown("Time"));

		Run("Game SetActiveFalse Objectives", "wait 1");
		Assert.False(On("Objectives"));
		// Each unpaused "wait 1" is expected to take one second off the clock; pausing freezes it.
		Assert.Equal("119.0", Shown("Time"));
		Run("Game OnClickPause", "wait 1");
		Assert.True(On("Pause"));
		Assert.Equal("119.0", Shown("Time"));
		Run("Game OnClickResume", "wait 1");
		Assert.Equal("118.0", Shown("Time"));

		// Three rams of 34 wreck each enemy (102 damage against 100 health), and each costs the
		// bus 3*5 = 15.
		Ram("Bus1(Clone)", "Enemy0(Clone)", 3);
		Ram("Bus1(Clone)", "Enemy0(Clone)#2", 3);
		// The win is expected to pay 150 coins, unlock mission 2 and take control away within 4.9
		// seconds. The Complete panel is expected to appear only within 0.2 seconds after that.
		string won = Run("wait 4.9");
		Assert.Equal(150, Saved("PlayerCoins"));
		Assert.Equal(2, Saved("Mission"));
		Assert.False(Controlled("Bus1(Clone)"));
		Assert.False(On("Complete"));
		won += Run("wait 0.2");
		Assert.True(On("Complete"));
		// The Android-bridge line must appear exactly once over both waits.
		Assert.Single(won.Split('\n'), line => line == "Android ad: chaping");

		Assert.Contains("Ad: mid-scene interstitial 1", Run("Game OnClickNext"));
		Assert.Equal(2, Saved("MS"));
		Assert.Equal(1, Saved("Next"));
		Run("wait 0.05");
		Assert.True(On("Showroom"));
	}

	[Fact]
	public void MissionIsLostAtZeroHealthAndCanBeRestartedOrLeft()
	{
		Play(1);
		Run("wait 16", "Game SetActiveFalse Objectives");
		// Twenty rams at Damage 5 bring the bus from 100 to exactly 0, which counts as lost.
		Ram("Bus0(Clone)", "Enemy0(Clone)", 20);
		Run("wait 0.05");
		Assert.True(On("Fail"));
		Assert.False(Controlled("Bus0(Clone)"));
		Assert.Equal(0, Saved("Mission"));

		Assert.Contains("Ad: mid-scene interstitial 2", Run("Game OnClickRestart", "wait 0.05"));
		Assert.False(On("Fail"));
		Assert.Equal(100, Program.Find("Health").GetComponent<Slider>().value);
		// Each of the three frames in 0.05 seconds is expected to print "0" while NOS is held, and
		// none after it is released.
		Assert.Equal("0\n0\n0\n", Run("Game OnNosDown", "wait 0.05"));
		Assert.Equal("", Run("Game OnNosUp", "wait 0.05"));

		PlayerPrefs.SetInt("Next", 1);
		Run("Game OnClickMainMenu", "wait 0.05");
		// Going back to the main menu is expected to clear Next, so the menu opens on MainMenu.
		Assert.Equal(0, Saved("Next"));
		Assert.True(On("MainMenu"));
		Assert.False(On("Showroom"));
	}

	[Fact]
	public void ProgressOnlyGoesUpWhileEveryWinPays()
	{
		PlayerPrefs.SetInt("Mission", 5);
		PlayerPrefs.SetInt("PlayerCoins", 100);
		Play(2);
		Ram("Bus0(Clone)", "Enemy0(Clone)", 3);
		Ram("Bus0(Clone)", "Enemy0(Clone)#2", 3);
		Ram("Bus0(Clone)", "Enemy1(Clone)", 3);
		Run("wait 0.05");
		// Winning mission 2 with Mission saved at 5 is expected to keep 5, yet still pay 150: 100
		// + 150 = 250.
		Assert.Equal(5, Saved("Mission"));
		Assert.Equal(250, Saved("PlayerCoins"));
	}

	[Fact]
	public void ShowroomTakesTheWholeBalanceAndStopsAtBothEnds()
	{
		PlayerPrefs.SetInt("PlayerCoins", 500);
		Run("MainMenu OnClickNext", "Showroom OnClickLeft");
		Assert.True(On("Bus0"));
		Assert.False(On("Lock"));

		Run("Showroom OnClickRight", "Showroom OnclickBuy");
		// A price equal to the balance is allowed: 500 - 500 leaves 0 and shows no warning.
		Assert.Equal(0, Saved("PlayerCoins"));
		Assert.Equal(1, Saved("V1L"));
		Assert.False(On("Insufficient"));

		// From bus 1, seven steps right would pass the last bus. The test expects the showroom to
		// stop at Bus7, priced 5000.
		for (int i = 0; i < 7; i++)
		{
			Run("Showroom OnClickRight");
		}
		Assert.Equal(new[] { 7 }, Enumerable.Range(0, 8).Where(i => On("Bus" + i)));
		Assert.Equal("5000", Shown("Price"));
	}

	[Fact]
	public void NoAdsAreAskedForWhenAdsAreRemoved()
	{
		// With the ASD119 save at 1, restarting and moving on are expected to still load scenes
		// but print no "Ad:" line.
		PlayerPrefs.SetInt("ASD119", 1);
		Play(0);
		string restart = Run("Game OnClickRestart", "wait 0.05");
		string next = Run("Game OnClickNext");
		Assert.Contains("LoadScene 1", restart);
		Assert.Contains("LoadScene 0", next);
		Assert.DoesNotContain("Ad:", restart + next);
	}
}

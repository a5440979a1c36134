/*
 * Each test plays one part of the game through the host's text commands, using the GameTest
 * helpers, and then checks the screen shown, UI texts and transforms, printed sound and open
 * lines, and PlayerPrefs. Tests that need saved data write PlayerPrefs first and then call
 * Restart, so the game loads those values on start.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, played as a player would through the host.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void StartLoadsSavedDataAndShowsTheMainMenuWithMusic()
	{
		// The start should add one to this counter, so the saved 4 becomes 5.
		PlayerPrefs.SetInt("startupCounter", 4);
		PlayerPrefs.SetFloat("musicVol", 0.4f);
		string output = Restart();
		Assert.Equal(5, PlayerPrefs.GetInt("startupCounter", 0));
		Assert.Equal("MainMenu", mainScript.curScreen);
		Assert.False(Shown("Canvas/SelectLevel") || Shown("Canvas/InGame") || Shown("Canvas/MessageBox"));
		Assert.Contains("sound: music", output);
		Assert.Equal(0.4f, Find("music").GetComponent<AudioSource>().volume);
	}

	/// <summary>
	/// With levelsUnlocked at 16, level 17 can be played and level 18 is locked. The assertions fit
	/// level buttons named by zero-based level index: button "15" is level 16, which shows
	/// stars[15] = 2, and button "16" is level 17, which gets the marker.
	/// </summary>
	[Fact]
	public void LevelSelectShowsUnlockedLevelsStarsAndMarkerAndSwipesAPage()
	{
		int[] stars = new int[60];
		stars[15] = 2;
		PlayerPrefsX.SetIntArray("starsGainedArray", stars);
		PlayerPrefs.SetInt("levelsUnlocked", 16);
		Restart();
		Run("switchScreen SelectLevel", "wait 1");
		Assert.True(Find("Canvas/SelectLevel/Parent/Content/Group1/16").GetComponent<Button>().interactable);
		Assert.Contains("locked", Run("level 18"));
		Assert.Equal("stars2", Find("Canvas/SelectLevel/Parent/Content/Group1/15/Star").GetComponent<Image>().sprite.name);
		Assert.Equal("16", Find("CurLevelIndicator").transform.parent.name);
		// The page holding the marker is already scrolled in, at -1000. A swipe of -300 moves the
		// content one page further, to -2000.
		Assert.Equal(-1000f, X("SelectLevel/Parent/Content"), 0);
		Run("swipe -300", "wait 1");
		Assert.Equal(-2000f, X("SelectLevel/Parent/Content"), 0);
	}

	[Fact]
	public void StartingALevelShowsHelpThenTheIntroThenPlay()
	{
		Run("level 1");
		Assert.Equal("Help", mainScript.curScreen);
		// Before the Help screen is closed, the level's balls are not yet all shown.
		Assert.True(RedBalls() < 2);
		Run("tap", "wait 2");
		Assert.Equal("Level - 1\nPocket the Red Balls\n2 More Lives Left", TextOf("InGame/Notification"));
		Assert.True(Shown("Canvas/InGame/Notification") && !Shown("cue/stick1"));
		Run("wait 5");
		Assert.False(Shown("Canvas/InGame/Notification"));
		Assert.True(Shown("cue/stick1") && Shown("ballsParent/11") && !Shown("ballsParent/12"));
		Assert.Equal(2, RedBalls());
		Assert.Equal("5", TextOf("InGame/ShotsDisplayText"));
		// The star-time countdown has run about 7 seconds after the tap, so it must read somewhat
		// below its starting value.
		Assert.InRange(float.Parse(TextOf("InGame/TimeDisplayText"), CultureInfo.InvariantCulture), 26f, 31.5f);
		// The power meter starts hidden at x = -130.
		Assert.Equal(-130f, X("InGame/PowerMeters"), 0);
	}

	[Fact]
	public void DragTurnsTheCueAFlickKeepsTurningAndAVerticalDragTiltsTheCamera()
	{
		Play(1);
		float start = Yaw();
		// Turned measures yaw relative to the start and wraps it into 0..360. A drag of 300 turns
		// the cue by 70 to 100 degrees, and the following second of flick keeps turning it to 150
		// to 250.
		Run("drag 300");
		Assert.InRange(Turned(start), 70f, 100f);
		Run("wait 1");
		Assert.InRange(Turned(start), 150f, 250f);
		Run("drag 0 -400", "wait 2");
		// A vertical drag of -400 tilts the camera to 39 degrees.
		Assert.Equal(39f, Find("cameraParent").transform.eulerAngles.x, 0);
	}

	/// <summary>
	/// The meter fills to about half in 0.5 s. Released after 1.5 s, it gives the cue ball a speed
	/// of 40 to 65, costs one of the 5 shots and hides the stick. The meter slides in while balls
	/// roll, and both stick and meter return after the balls stand.
	/// </summary>
	[Fact]
	public void PowerButtonRunsTheMeterAndShootsAndTheCueComesBackWhenBallsStand()
	{
		Play(1);
		Run("powerMeterOnBtnClick", "wait 0.5");
		Assert.InRange(Find("Canvas/InGame/PowerMeters/Parent/UpDown/MeterBack/PowerFill").GetComponent<Image>().fillAmount, 0.45f, 0.6f);
		Run("wait 1", "powerMeterOnBtnClick");
		Assert.InRange(Find("cueBall").GetComponent<Rigidbody>().velocity.magnitude, 40f, 65f);
		Assert.Equal("4", TextOf("InGame/ShotsDisplayText"));
		Assert.False(Shown("cue/stick1"));
		Run("wait 1");
		Assert.True(X("InGame/PowerMeters") > -20f);
		Run("wait 14");
		Assert.True(Shown("cue/stick1"));
		Assert.Equal(-130f, X("InGame/PowerMeters"), 0);
		// The power display shows the set power as a whole percentage: 0.35 becomes "35%".
		Run("setStrikePowerVal_SetPower 0.35", "showPowerValDisplay true");
		Assert.Equal("35%", TextOf("InGame/PowerValDisplay/Text"));
		Assert.True(Shown("Canvas/InGame/PowerValDisplay"));
	}

	[Fact]
	public void PocketingEveryRedBallWinsWithStarsSavesThemAndUnlocksTheNextLevel()
	{
		Play(1);
		Run("pocket 1");
		Assert.Equal("InGame", mainScript.curScreen);
		// Level 1 has two red balls, so the second pocket ends the level.
		string output = Run("pocket 2", "wait 3");
		Assert.Equal("GameOver", mainScript.curScreen);
		Assert.Equal("LEVEL  1  COMPLETE", TextOf("GameOver/BG/SmallText"));
		Assert.Equal(3, StarsShown());
		Assert.Contains("sound: starSound0\nsound: starSound1\nsound: starSound2", output);
		Assert.True(Shown("Canvas/GameOver/ButtonsParent/NextBtn"));
		// The stars shown are also saved at index level - 1. levelsUnlocked counts completed
		// levels, so it goes from 0 to 1.
		Assert.Equal(3, SavedStars(1));
		Assert.Equal(1, PlayerPrefs.GetInt("levelsUnlocked", 0));
	}

	/// <summary>
	/// Ball 11 is the ball that must not be pocketed, and ball 0 is the cue ball.
	/// </summary>
	[Fact]
	public void ForbiddenBallFailsAndTheCueBallInAPocketCostsALifeUntilNoneIsLeft()
	{
		Play(1);
		Assert.Contains("sound: levelFailed", Run("pocket 11", "wait 1"));
		Assert.Equal("LEVEL  1  FAILED", TextOf("GameOver/BG/SmallText"));
		Assert.False(Shown("Canvas/GameOver/ButtonsParent/NextBtn"));
		Run("onClickPlayAgainBtn", "wait 8");
		Shoot(0.3f);
		// Moving the cue ball off its spot first means the z of -12 checked later shows it was put
		// back.
		Find("cueBall").transform.position = new Vector3(4f, 0.5f, 6f);
		Run("pocket 0");
		Assert.Equal("Scratch!\n1 More Life Left", TextOf("InGame/Notification"));
		Run("wait 15");
		Assert.Equal(-12f, Find("cueBall").transform.position.z);
		Assert.Equal("InGame", mainScript.curScreen);
		Shoot(0.3f);
		// This second scratch fails the level.
		Run("pocket 0", "wait 1");
		Assert.Equal("LEVEL  1  FAILED", TextOf("GameOver/BG/SmallText"));
	}

	/// <summary>
	/// Three games are played: two wins of level 1 and a failed level 2. The expected totals are 3
	/// games and 4 balls, which is two reds from each win; the forbidden ball 11 is not counted.
	/// </summary>
	[Fact]
	public void AfterAGamePlayAgainNextAndTheMenuWithTotalsSavedAndTheRateMessage()
	{
		Play(1);
		Win();
		Run("onClickPlayAgainBtn", "wait 3");
		Assert.Equal("5", TextOf("InGame/ShotsDisplayText"));
		Assert.StartsWith("Level - 1\n", TextOf("InGame/Notification"));
		Run("wait 5");
		Win();
		Run("onClickNextBtn", "wait 3");
		Assert.StartsWith("Level - 2\n", TextOf("InGame/Notification"));
		Run("wait 5", "pocket 11", "wait 1", "escape");
		Assert.Equal("MainMenu", mainScript.curScreen);
		Assert.Equal(3, PlayerPrefs.GetInt("totalGamesPlayed", 0));
		Assert.Equal(4, PlayerPrefs.GetInt("totalBallsPocketed", 0));
		Assert.True(PlayerPrefs.GetInt("totalTimePlayed", 0) >= 20);
		Assert.True(Shown("Canvas/RateGameMsg"));
		Run("disableMessage");
		Assert.False(Shown("Canvas/RateGameMsg"));
	}

	[Fact]
	public void BackKeyAndBackgroundPauseAndRestartAndQuitAskFirst()
	{
		Play(1);
		Behaviour blur = Find("camera").GetComponent<BlurOptimized>();
		Run("escape");
		// Pausing freezes time through timeScale 0 and turns on the camera blur. Resuming undoes
		// both.
		Assert.True(mainScript.curScreen == "Pause" && Time.timeScale == 0f && blur.enabled);
		Run("escape");
		Assert.True(mainScript.curScreen == "InGame" && Time.timeScale == 1f && !blur.enabled);
		Run("background");
		Assert.Equal("Pause", mainScript.curScreen);
		// Escape on a question box only closes it, so the game stays paused.
		Run("askRestartGame", "escape");
		Assert.True(mainScript.curScreen == "Pause" && Time.timeScale == 0f);
		Run("askRestartGame", "messageBoxOnYes", "wait 3");
		Assert.True(mainScript.curScreen == "InGame" && Time.timeScale == 1f);
		Assert.StartsWith("Level - 1\n", TextOf("InGame/Notification"));
		Run("escape", "askQuitGame", "escape");
		Assert.Equal("Pause", mainScript.curScreen);
		Run("askQuitGame", "messageBoxOnYes");
		Assert.Equal("MainMenu", mainScript.curScreen);
	}

	/// <summary>
	/// Settings are saved only when the Settings screen is left, which is why handMode is still
	/// absent before the escape.
	/// </summary>
	[Fact]
	public void SettingsChangeAreSavedOnLeavingAndLastToTheNextStart()
	{
		Run("switchScreen Settings", "onClickHandModeSelect", "onClickTableSelection", "onGuideEnabledToggle false",
			"onSoundEnabledToggle false", "onMusicSliderValueChange 0.3", "onSensitivitySliderValueChange 1.5");
		Assert.False(PlayerPrefs.HasKey("handMode"));
		Run("escape");
		Restart();
		Assert.Equal("Left HANDED", TextOf("Settings/SettingsBg/Group1/HandModeBtn/Text"));
		Assert.Equal("Blue", TextOf("Settings/SettingsBg/Group1/TableBtn/Text"));
		Assert.Equal("tableSelection1", Find("Canvas/Settings/SettingsBg/Group1/TableBtn/Image").GetComponent<Image>().sprite.name);
		Assert.Equal("tableTexture1", Find("table/board").GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal(0.3f, Find("music").GetComponent<AudioSource>().volume);
		Assert.Equal(1.5f, Find("Canvas/Settings/SettingsBg/Group1/SensitivitySlider").GetComponent<Slider>().value);
		Assert.Equal(0.3f, Find("Canvas/Settings/SettingsBg/Group1/MusicSlider").GetComponent<Slider>().value);
		Play(1);
		Assert.False(Shown("cueParent/guideArrow"));
		Assert.DoesNotContain("sound:", Run("pocket 1"));
	}

	[Fact]
	public void TheSelectedCueIsMarkedSavedAndUsedInPlay()
	{
		// The cue index and stick names differ by one: cue 3 is shown as stick4.
		Assert.Contains("sound: buttonClick", Run("goToSelectCue", "onCueSelected 3"));
		Assert.Equal("3", Find("Selected").transform.parent.name);
		Assert.Equal(3, PlayerPrefs.GetInt("selectedCue", 0));
		Restart();
		Play(1);
		Assert.True(Shown("cue/stick4") && !Shown("cue/stick1"));
	}

	[Fact]
	public void StatsShowTheTotalsAndResetAsksFirst()
	{
		Play(1);
		Win();
		Run("escape", "switchScreen Stats");
		// After one win of level 1, the expected totals are 3 stars, 2 balls and 1 game.
		Assert.Equal(new[] { "3", "2", "1" }, new[] { TextOf("Stats/Bg/StarsText"), TextOf("Stats/Bg/BallsText"), TextOf("Stats/Bg/GamesText") });
		Assert.NotEqual("- -", TextOf("Stats/Bg/TimeText"));
		Run("askResetStats");
		Assert.Equal("Are you sure you want to reset the Stats?", TextOf("MessageBox/Bg/Text"));
		Assert.Equal("CANCEL YES", TextOf("MessageBox/Bg/CancelBtn/Text") + " " + TextOf("MessageBox/Bg/YesBtn/Text"));
		Run("escape");
		Assert.Equal("Stats", mainScript.curScreen);
		Assert.Equal("2", TextOf("Stats/Bg/BallsText"));
		Run("askResetStats", "messageBoxOnYes");
		Assert.Equal("Stats", mainScript.curScreen);
		// "- -" is the time text shown when no time has been played.
		Assert.Equal(new[] { "0", "0", "0", "- -" }, new[] { TextOf("Stats/Bg/StarsText"), TextOf("Stats/Bg/BallsText"), TextOf("Stats/Bg/GamesText"), TextOf("Stats/Bg/TimeText") });
		Assert.Equal(0, PlayerPrefs.GetInt("totalGamesPlayed", 1));
	}

	[Fact]
	public void ResetGameAsksFirstThenWipesProgressAndSettings()
	{
		PlayerPrefs.SetInt("levelsUnlocked", 10);
		PlayerPrefs.SetInt("handMode", 1);
		PlayerPrefs.SetInt("totalGamesPlayed", 4);
		Restart();
		Run("askResetGame", "escape");
		Assert.Equal(10, PlayerPrefs.GetInt("levelsUnlocked", 0));
		Run("askResetGame", "messageBoxOnYes");
		Assert.False(PlayerPrefs.HasKey("levelsUnlocked") || PlayerPrefs.HasKey("handMode"));
		// The in-memory total is cleared as well as the saved keys.
		Assert.Equal(0, mainScript.totalGamesPlayed);
		Restart();
		Assert.Contains("locked", Run("level 2"));
		// With handMode gone, the setting falls back to right-handed.
		Assert.Equal("Right HANDED", TextOf("Settings/SettingsBg/Group1/HandModeBtn/Text"));
	}

	[Fact]
	public void LinksOpenTheirAddressesAndBuyAndGameCenterStayHidden()
	{
		string output = Run("switchScreen About", "goToTorvevanGamesSite", "goToFacebook", "goToTwitter", "goToYouTube", "onClickBuyAdFreeGame");
		// Each link command must print an open line for its own mainScript constant, and each line
		// must end in a newline.
		foreach(string url in new[] { mainScript.URL_EG_WEBSITE, mainScript.URL_FB_PAGE, mainScript.URL_TWITTER, mainScript.URL_YOUTUBE, mainScript.URL_PAID_GAME })
		{
			Assert.Contains("open: " + url + "\n", output);
		}
		Assert.False(Find("Canvas/About/BuyAdFreeGame").activeSelf || Find("Canvas/MainMenu/GameCenterBtn").activeSelf);
	}

	[Fact]
	public void BackKeyOnEachMenuScreenAndClosingTheGameFromTheMainMenu()
	{
		foreach((string from, string to) in new[] { ("SelectLevel", "MainMenu"), ("About", "MainMenu"), ("Stats", "MainMenu"), ("Rules", "MainMenu"), ("SelectCue", "Settings"), ("Settings", "MainMenu") })
		{
			Run("switchScreen " + from, "escape");
			Assert.Equal(to, mainScript.curScreen);
		}
		Run("escape");
		Assert.Equal("Are you sure you want to close the game?", TextOf("MessageBox/Bg/Text"));
		Run("escape");
		Assert.Equal("MainMenu", mainScript.curScreen);
		// The first escape asks and the second closes the question. A third escape asks again, and
		// Yes prints quit and sets StandIn.quitCalled.
		Assert.Contains("quit", Run("escape", "messageBoxOnYes"));
		Assert.True(StandIn.quitCalled);
	}

	[Fact]
	public void TenTapsOnTheHiddenButtonUnlockEveryLevel()
	{
		// Nine taps do nothing visible. The tenth shows an OK-only message, and after it level 60
		// opens to its Help screen.
		for(int i = 0; i < 9; i++) Run("onClickCheatBtn");
		Assert.Equal("MainMenu", mainScript.curScreen);
		Run("onClickCheatBtn");
		Assert.Equal("ALL LEVELS UNLOCKED!!!", TextOf("MessageBox/Bg/Text"));
		Assert.True(Shown("Canvas/MessageBox/Bg/OkBtn") && !Shown("Canvas/MessageBox/Bg/YesBtn"));
		Run("escape", "level 60");
		Assert.Equal("Help", mainScript.curScreen);
	}

	[Fact]
	public void BackKeyClosesThePromoFirst()
	{
		// promoActive is static, so it is set before the promo component is added. Escape must
		// close the promo and leave SelectLevel showing; the next escape then goes back to the
		// menu.
		newGamePromo.promoActive = true;
		Find("Canvas/MoreGames").AddComponent<newGamePromo>();
		Run("switchScreen SelectLevel", "escape");
		Assert.False(newGamePromo.promoActive || Shown("Canvas/MoreGames"));
		Assert.Equal("SelectLevel", mainScript.curScreen);
		Run("escape");
		Assert.Equal("MainMenu", mainScript.curScreen);
	}

	[Fact]
	public void ButtonCueBallAndRailSoundsPlayOnlyWhileSoundIsOn()
	{
		Assert.Contains("sound: buttonClick", Run("playButtonClickSound"));
		Play(1);
		Find("ballsParent/1").GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
		// Either ball-hit clip is accepted, so the regex matches ball-hit-1 or ball-hit-2.
		Assert.Matches("sound: ball-hit-[12]\nsound: rail-hit\n", Run("collide 1 2", "collide 1 rail"));
		Find("ballsParent/1").GetComponent<Rigidbody>().velocity = Vector3.zero;
		Shoot(0.5f);
		Assert.Matches("sound: ball-hit-[12]\nsound: rail-hit\nsound: ballPocket", Run("collide 0 1", "collide 0 rail", "pocket 2"));
		Run("onSoundEnabledToggle false");
		// With sound off, none of these actions prints any sound line.
		Assert.DoesNotContain("sound:", Run("collide 1 2", "collide 1 rail", "collide 0 1", "playButtonClickSound", "pocket 1"));
	}
}

/*
 * Each test checks one rule behind the game's jobs: star limits, unlocking, page limits,
 * sensitivity, tilt limits, table cycling, hand mode, time formats and the level layouts. Levels
 * are played through the host's commands, except the layout check, which reads the level arrays
 * directly.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ShotStarIsLostPastTheStarShotsTimeStarPastTheStarTimeAndTheBestIsKept()
	{
		// The first win saves 3 stars. Six shots exceed the level's star shots, and the win then
		// shows 2. Waiting 33 s more runs past the 32 s star time, which hides the timer. The
		// saved 3 is kept, because the best result stays.
		Play(1);
		Win();
		Run("onClickPlayAgainBtn", "wait 8");
		for(int shot = 0; shot < 6; shot++)
		{
			Shoot(0f);
			Run("wait 3");
		}
		Win();
		Assert.Equal(2, StarsShown());
		Run("onClickPlayAgainBtn", "wait 8", "wait 33");
		Assert.False(Shown("Canvas/InGame/TimeDisplayText"));
		Win();
		Assert.Equal(2, StarsShown());
		Assert.Equal(3, SavedStars(1));
	}

	[Fact]
	public void WinningAnEarlierLevelUnlocksNothingAndTheLastLevelHasNoNext()
	{
		// With 59 completed, level 60 can be played. Winning level 3 leaves the count unchanged,
		// while winning level 60 raises it to 60 and removes the level marker.
		PlayerPrefs.SetInt("levelsUnlocked", 59);
		Restart();
		Play(3);
		Win();
		Assert.Equal(59, PlayerPrefs.GetInt("levelsUnlocked", 0));
		Assert.True(Shown("Canvas/GameOver/ButtonsParent/NextBtn"));
		Run("escape");
		Play(60);
		Assert.Equal(challengeArrays.normalPos[59].Length, RedBalls());
		Win();
		Assert.Equal("YOU COMPLETED THE GAME", TextOf("GameOver/BG/SmallText"));
		Assert.False(Shown("Canvas/GameOver/ButtonsParent/NextBtn"));
		Assert.Equal(60, PlayerPrefs.GetInt("levelsUnlocked", 0));
		Run("escape", "switchScreen SelectLevel");
		Assert.False(Shown("CurLevelIndicator"));
	}

	[Fact]
	public void PagesTurnOnlyOnALongEnoughSwipeAndNotPastTheFirstOrLastPage()
	{
		// Content x is -1000 per page. A swipe right on the first page and a swipe of only -15
		// both leave it at 0. Four swipes of -300 stop at the last page, -3000.
		Run("switchScreen SelectLevel", "swipe 300", "wait 1");
		Assert.Equal(0f, X("SelectLevel/Parent/Content"), 0);
		Run("swipe -15", "wait 1");
		Assert.Equal(0f, X("SelectLevel/Parent/Content"), 0);
		Run("swipe -300", "swipe -300", "swipe -300", "swipe -300", "wait 1");
		Assert.Equal(-3000f, X("SelectLevel/Parent/Content"), 0);
		Assert.False(Shown("Canvas/SelectLevel/Parent/Content/Group1"));
	}

	[Fact]
	public void SensitivitySnapsToOneNearOneAndScalesTheDrag()
	{
		Run("switchScreen Settings");
		Slider slider = Find("Canvas/Settings/SettingsBg/Group1/SensitivitySlider").GetComponent<Slider>();
		// The sensitivity value 1.05 snaps to 1. The saved 0.5 then makes a drag of 100 turn the
		// cue only 7.5 to 9.5 degrees.
		slider.value = 1.05f;
		Run("onSensitivitySliderValueChange 1.05");
		Assert.Equal(1f, slider.value);
		Run("onSensitivitySliderValueChange 0.5", "escape");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("sensitivityValue", 0f));
		Play(1);
		float start = Yaw();
		Run("drag 100");
		Assert.InRange(Turned(start), 7.5f, 9.5f);
	}

	[Fact]
	public void CameraTiltStaysWithinItsLimits()
	{
		Play(1);
		// Large drags in either direction clamp the tilt to 70 at the top and 25 at the bottom.
		Run("drag 0 -2000", "drag 0 -2000", "wait 3");
		Assert.Equal(70f, Find("cameraParent").transform.eulerAngles.x, 0);
		Run("drag 0 2000", "drag 0 2000", "wait 3");
		Assert.Equal(25f, Find("cameraParent").transform.eulerAngles.x, 0);
	}

	[Fact]
	public void TablesCycleThroughAllThreeWithTheirAmbientColours()
	{
		string[] names = new string[4];
		Color[] equators = new Color[4];
		for(int i = 0; i < 4; i++)
		{
			names[i] = TextOf("Settings/SettingsBg/Group1/TableBtn/Text") + " " + Find("table/board").GetComponent<Renderer>().material.mainTexture.name;
			equators[i] = RenderSettings.ambientEquatorColor;
			Run("onClickTableSelection");
		}
		Assert.Equal(new[] { "Green tableTexture0", "Blue tableTexture1", "Red tableTexture2", "Green tableTexture0" }, names);
		// Four clicks give three distinct ambient colours, and the fourth matches the first, so
		// the tables cycle with a period of three.
		Assert.Equal(3, equators.Distinct().Count());
		Assert.Equal(equators[0], equators[3]);
	}

	[Fact]
	public void HandModePutsThePowerMeterAndButtonsOnItsSide()
	{
		Play(1);
		RectTransform meters = (RectTransform)Find("Canvas/InGame/PowerMeters").transform;
		// In right-handed mode the meter anchors to the right edge. Left-handed mode mirrors the
		// anchor, the pivot and the button offset, so hidden x becomes 130.
		Assert.True(meters.anchorMin.x == 1f && meters.pivot.x == 0f && X("InGame/LeftSideBtnsParent") == 100f);
		Run("escape", "switchScreen Settings", "onClickHandModeSelect", "escape", "escape", "wait 1");
		Assert.Equal("InGame", mainScript.curScreen);
		Assert.True(meters.anchorMin.x == 0f && meters.pivot.x == 1f && X("InGame/LeftSideBtnsParent") == -100f);
		Assert.Equal(130f, X("InGame/PowerMeters"), 0);
	}

	[Fact]
	public void TimesAreShownAsHoursMinutesSecondsAndTheStarTimeInTenths()
	{
		PlayerPrefs.SetInt("totalTimePlayed", 3725);
		Restart();
		Run("switchScreen Stats");
		// 3725 s is 3600 + 120 + 5, so it shows as 1h 2m 5s.
		Assert.Equal("1h 2m 5s", TextOf("Stats/Bg/TimeText"));
		Run("escape", "level 1", "tap", "wait 0.5");
		Assert.Equal("32.0", TextOf("InGame/TimeDisplayText"));
	}

	[Fact]
	public void EveryLevelHasItsBallsOnTheTableApartAndNoMoreRedBallsThanStarShots()
	{
		// starShotsArray is private, so reflection reads it from the running mainScript.
		int[] starShots = (int[])typeof(mainScript).GetField("starShotsArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<mainScript>());
		Assert.Equal(60, challengeArrays.normalPos.Length);
		for(int level = 0; level < 60; level++)
		{
			// The cue ball spot (0, -12) is added last. It must be at least 2 from every ball, and
			// other pairs at least 1.2 apart; the bounds loop stops before it.
			Vector2[] balls = challengeArrays.normalPos[level].Concat(challengeArrays.enemyPos[level]).Append(new Vector2(0f, -12f)).ToArray();
			Assert.InRange(challengeArrays.normalPos[level].Length, 1, starShots[level]);
			Assert.InRange(challengeArrays.enemyPos[level].Length, 0, 5);
			for(int i = 0; i < balls.Length - 1; i++)
			{
				Assert.True(Mathf.Abs(balls[i].x) <= 9f && Mathf.Abs(balls[i].y) <= 18f);
				for(int j = i + 1; j < balls.Length; j++)
				{
					Assert.True(new Vector2(balls[i].x - balls[j].x, balls[i].y - balls[j].y).magnitude >= (j == balls.Length - 1 ? 2f : 1.2f));
				}
			}
		}
	}
}

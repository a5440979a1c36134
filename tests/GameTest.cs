using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the host does, on a prefs file of its own, and plays it through the
/// host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly string prefsFile = Path.GetTempFileName();
	private readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		Restart();
	}

	public void Dispose() => File.Delete(prefsFile);

	/// <summary>Starts the game again on the same prefs; returns what it printed.</summary>
	protected string Restart()
	{
		StandIn.ResetWorld();
		Host.LoadScene(prefsFile);
		return Run("wait 1");
	}

	/// <summary>Runs the host's commands; returns what they printed.</summary>
	protected string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach(string command in commands) Host.Execute(command);
		return output.ToString();
	}

	/// <summary>Opens the level, closes Help if it shows, and waits out the intro.</summary>
	protected void Play(int level)
	{
		Run("level " + level);
		if(mainScript.curScreen == "Help") Run("tap");
		Run("wait 7");
	}

	/// <summary>Shoots at the power the meter reaches after the given seconds.</summary>
	protected void Shoot(float seconds) => Run("powerMeterOnBtnClick", "wait " + seconds.ToString(CultureInfo.InvariantCulture), "powerMeterOnBtnClick");

	protected void Win() => Run(Enumerable.Range(1, RedBalls()).Select(i => "pocket " + i).Append("wait 3").ToArray());

	protected static int RedBalls() => Enumerable.Range(1, 10).Count(i => Shown("ballsParent/" + i));
	protected static GameObject Find(string path) => GameObject.Find(path);
	protected static bool Shown(string path) => Find(path).activeInHierarchy;
	protected static string TextOf(string path) => Find("Canvas/" + path).GetComponent<Text>().text;
	protected static float X(string path) => ((RectTransform)Find("Canvas/" + path).transform).anchoredPosition.x;
	protected static int StarsShown() => Enumerable.Range(0, 3).Count(i => Shown("Canvas/GameOver/BG/Star" + i));
	protected static int SavedStars(int level) => PlayerPrefsX.GetIntArray("starsGainedArray", 0, 60)[level - 1];
	protected static float Yaw() => Find("cueParent").transform.eulerAngles.y;
	protected static float Turned(float fromYaw) => (Yaw() - fromYaw + 360f) % 360f;
}

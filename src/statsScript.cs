using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Stats screen: writes mainScript's totals into its four Texts each time it shows.
/// </summary>
public class statsScript : MonoBehaviour
{
	private Text starsText;
	private Text ballsText;
	private Text gamesText;
	private Text timeText;

	void Awake()
	{
		starsText = transform.Find("Bg/StarsText").GetComponent<Text>();
		ballsText = transform.Find("Bg/BallsText").GetComponent<Text>();
		gamesText = transform.Find("Bg/GamesText").GetComponent<Text>();
		timeText = transform.Find("Bg/TimeText").GetComponent<Text>();
	}

	void OnEnable()
	{
		starsText.text = mainScript.totalStarsGained + string.Empty;
		ballsText.text = mainScript.totalBallsPocketed + string.Empty;
		gamesText.text = mainScript.totalGamesPlayed + string.Empty;
		timeText.text = mainScript.totalTimeFormated;
	}
}

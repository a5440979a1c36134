using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game notification (level intro, scratches). It shows notifText for timeout seconds of
/// game time, then hides and tells mainScript, which starts play after the level intro.
/// </summary>
public class notificationScript : MonoBehaviour
{
	public static string notifText;
	public static float timeout;
	private Text notifTextComp;
	private float hideTime;

	void Awake()
	{
		notifTextComp = GetComponent<Text>();
	}

	public void showNotification()
	{
		notifTextComp.text = notifText;
		hideTime = Time.time + timeout;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if(Time.time >= hideTime)
		{
			gameObject.SetActive(false);
			FindObjectOfType<mainScript>().onNotificationComplete();
		}
	}
}

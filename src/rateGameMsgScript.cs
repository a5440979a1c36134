using UnityEngine;

/// <summary>
/// The rate-the-game message on the main menu. Its close button calls disableMessage.
/// </summary>
public class rateGameMsgScript : MonoBehaviour
{
	public void askToRate()
	{
		gameObject.SetActive(true);
	}

	public void disableMessage()
	{
		gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// The more-games promo panel. Its content comes from the maker's promo service, which is not part
/// of this project, so no promo shows here; the back key closes one that is up.
/// </summary>
public class newGamePromo : MonoBehaviour
{
	public static bool promoActive;

	public void onClickMoreGamesClose()
	{
		gameObject.SetActive(false);
		promoActive = false;
	}
}

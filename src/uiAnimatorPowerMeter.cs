using UnityEngine;

/// <summary>
/// Slides the power meter in and out. animTarget 0 shows it at targetPosX, 1 hides it at x 0, which
/// switchControls puts just off the screen's edge.
/// </summary>
public class uiAnimatorPowerMeter : MonoBehaviour
{
	public static float animTarget = 1f;
	public static float targetPosX;
	private RectTransform thisRectTrans;
	private float posXVel;

	void Awake()
	{
		thisRectTrans = GetComponent<RectTransform>();
	}

	void Update()
	{
		thisRectTrans.SetAnchoredPositionX(Mathf.SmoothDamp(thisRectTrans.anchoredPosition.x, (animTarget == 0f ? targetPosX : 0f), ref posXVel, 0.15f));
	}
}

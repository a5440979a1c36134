using UnityEngine;

/// <summary>
/// Each changes one component of a transform and keeps the others.
/// </summary>
public static class transformExtensions
{
	public static void SetLocalPositionZ(this Transform thisTransform, float z)
	{
		thisTransform.localPosition = new Vector3(thisTransform.localPosition.x, thisTransform.localPosition.y, z);
	}

	public static void SetScaleY(this Transform thisTransform, float y)
	{
		thisTransform.localScale = new Vector3(thisTransform.localScale.x, y, thisTransform.localScale.z);
	}

	public static void SetAnchoredPositionX(this RectTransform thisRectTransform, float x)
	{
		thisRectTransform.anchoredPosition = new Vector2(x, thisRectTransform.anchoredPosition.y);
	}
}

using UnityEngine;
using UnityEngine.UI;

public enum MESSAGE_TYPE
{
	OK,
	CANCEL_YES
}

/// <summary>
/// The MessageBox screen. mainScript fills the statics before switching to it; each time it shows,
/// it shows the message and the buttons: one OK, or Cancel and Yes labelled from msgBtnsText. The
/// buttons call mainScript's backButtonFunctions (OK, Cancel) and messageBoxOnYes (Yes).
/// </summary>
public class messageBoxScript : MonoBehaviour
{
	public static string msgText = string.Empty;
	public static string msgConfirmCallback1 = string.Empty;
	public static string msgConfirmCallback2 = string.Empty;
	public static string[] msgBtnsText = new string[2];
	public static MESSAGE_TYPE messageType;

	private Text msgTextComp;
	private GameObject okBtnObj;
	private GameObject cancelBtnObj;
	private GameObject yesBtnObj;

	void Awake()
	{
		msgTextComp = transform.Find("Bg/Text").GetComponent<Text>();
		okBtnObj = transform.Find("Bg/OkBtn").gameObject;
		cancelBtnObj = transform.Find("Bg/CancelBtn").gameObject;
		yesBtnObj = transform.Find("Bg/YesBtn").gameObject;
		okBtnObj.transform.Find("Text").GetComponent<Text>().text = "OK";
	}

	void OnEnable()
	{
		msgTextComp.text = msgText;
		okBtnObj.SetActive(messageType == MESSAGE_TYPE.OK);
		cancelBtnObj.SetActive(messageType == MESSAGE_TYPE.CANCEL_YES);
		yesBtnObj.SetActive(messageType == MESSAGE_TYPE.CANCEL_YES);
		cancelBtnObj.transform.Find("Text").GetComponent<Text>().text = msgBtnsText[0];
		yesBtnObj.transform.Find("Text").GetComponent<Text>().text = msgBtnsText[1];
	}
}

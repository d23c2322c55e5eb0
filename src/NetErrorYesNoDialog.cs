/*
 * Retry variant of YesNoDialog that reroutes both buttons to its own handlers. These handlers pass
 * true or false to the dialog's callback and then close it.
 */
using UnityEngine;

public class NetErrorYesNoDialog : YesNoDialog {

	public NetErrorYesNoDialog() : base()
	{}

	protected override void CreateYesNoButton(UILayer lyr, int btnPosY, bool isDisableYes, E_SE se)
	{
		base.CreateYesNoButton (lyr, btnPosY, isDisableYes, se);
		GameObject buttonRoot;
		UIButtonInteract btn;
		// Yes
		buttonRoot = animeRoot.transform.Find ("YesButton").gameObject;
		btn = buttonRoot.GetComponent<UIButtonInteract> ();
		// These strings match the handler methods declared below.
		btn.ClickFunctionName = "PushRetryYesButton";
		// No
		buttonRoot = animeRoot.transform.Find ("NoButton").gameObject;
		btn = buttonRoot.GetComponent<UIButtonInteract> ();
		btn.ClickFunctionName = "PushRetryNoButton";
	}

	void PushRetryYesButton()
	{
		PushRetryYesNoButton(true);
	}
	void PushRetryNoButton()
	{
		PushRetryYesNoButton(false);
	}
	void PushRetryYesNoButton(bool isYes)
	{
		// The callback runs before the mask is destroyed and the close animation starts.
		if (callbackFunc != null) {
			callbackFunc(isYes);
		}
		GameObject.Destroy (bgMsk);
		OnClose(animeType, "CloseAnimeEnd");
	}
}

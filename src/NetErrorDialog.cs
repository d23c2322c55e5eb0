/*
 * Turns a server response pack into a localized error message and opens a matching dialog through
 * UIManager. The dialog kind and its handler depend on the result code and on the current scene:
 * retry yes/no, plain confirm, app-store jump or return to title. The public entry points store
 * the caller's callback in a static field, and CreateDialog then gives UIManager a private CB_
 * handler that forwards to that callback or bypasses it. Only one callback of each kind is held,
 * so a second request made before the first dialog is answered replaces it.
 */
using UnityEngine;

public static class NetErrorDialog {
	/// <summary>
	/// These hold pending caller callbacks until CB_RetryYesNo or CB_Confirm consumes and clears
	/// them.
	/// </summary>
	private static ConfirmDialog.ConfirmDialogCallbackFunc callbackConfirmDialog = null;
	private static YesNoDialog.YesNoDialogCallbackFunc callbackYesNoDialog = null;

	public static bool RetryYesNoDialog(JSONPack pack, YesNoDialog.YesNoDialogCallbackFunc func)
	{
		callbackYesNoDialog = func;
		// For version, maintenance and service-end codes, CreateDialog forces a confirm dialog, so
		// func is not invoked on those paths.
		return CreateDialog(pack, true);
	}


	public static bool NotifyDialog(JSONPack pack, ConfirmDialog.ConfirmDialogCallbackFunc func = null)
	{
		callbackConfirmDialog = func;
		return CreateDialog(pack, false);
	}


	/// <summary>
	/// A null pack produces the network-error text. Example: m_result 7 with bRetry true gives the
	/// ERROR_CODE text formatted with 7, followed by the CONFIRM_RETRY text.
	/// </summary>
	public static string GetErrorMessage(JSONPack pack, bool bRetry = true)
	{
		string errorMsg = string.Empty;
		if (pack == null) {
			errorMsg = NetErrorString.GetString(NetErrorStringDefs.ERROR_WWW);
		} else {
			switch (pack.m_result) {
				case 2:	//	version error
					errorMsg = NetErrorString.GetString(NetErrorStringDefs.UPDATE_ANDROID);
					break;
				case 100:	//	maintenance
					errorMsg = NetErrorString.GetString(NetErrorStringDefs.ERROR_MAINTENANCE);
					break;
				default:
					errorMsg = string.Format(
						NetErrorString.GetString(NetErrorStringDefs.ERROR_CODE), pack.m_result);
					break;
			}
		}

		if (bRetry) {
			errorMsg += NetErrorString.GetString(NetErrorStringDefs.CONFIRM_RETRY);
		}

		return errorMsg;
	}
	public static void ReturnTitleDialog()
	{
		string errorMsg = GetReturnTitleMessage();
		UIManager.Instance.CreateConfirmDialog(
			errorMsg,
			new ConfirmDialog.ConfirmDialogCallbackFunc (CB_ReturnTitle)
		);
	}
	public static string GetReturnTitleMessage()
	{
		return NetErrorString.GetString (NetErrorStringDefs.RETURN_TITLE);
	}

	private static bool CreateDialog(JSONPack pack, bool bRetry)
	{
		// Returns whatever UIManager reports for the dialog it created.
		bool bRet = false;

		string errorMsg = string.Empty;
		if (pack == null) {
			errorMsg = GetErrorMessage(pack, bRetry);
			if (bRetry) {
				bRet = UIManager.Instance.CreateRetryYesNoDialog(
					errorMsg,
					new YesNoDialog.YesNoDialogCallbackFunc (CB_RetryYesNo)
				);
			} else {
				bRet = UIManager.Instance.CreateConfirmDialog(
					errorMsg,
					new ConfirmDialog.ConfirmDialogCallbackFunc (CB_Confirm)
				);
			}
		} else {
			// The explicit cases below set bRetry to false, so they never offer a retry.
			switch ((ProtoResult)pack.m_result)
			{
				case ProtoResult.PRORES_INVALID_VERSION:
					bRetry = false;
					errorMsg = GetErrorMessage(pack, bRetry);
					// On the start scene nothing is appended, because CB_JumpAppStore stays on
					// that scene.
					if (SceneManager.Instance.NowScene != SceneType.ST_START) {
						errorMsg += NetErrorString.GetString(NetErrorStringDefs.RETURN_TITLE);
					}
					bRet = UIManager.Instance.CreateConfirmDialog(
						errorMsg,
						new ConfirmDialog.ConfirmDialogCallbackFunc (CB_JumpAppStore)
					);
					break;
				case ProtoResult.PRORES_SERVICE_END:
				case ProtoResult.PRORES_MAINTENANCE:
					bRetry = false;
					errorMsg = GetErrorMessage(pack, bRetry);
					// On the start scene, the caller's confirm callback runs. Elsewhere, the
					// player is sent to the title and the stored callback is left uncalled.
					if (SceneManager.Instance.NowScene == SceneType.ST_START) {
						bRet = UIManager.Instance.CreateConfirmDialog(
							errorMsg,
							new ConfirmDialog.ConfirmDialogCallbackFunc (CB_Confirm)
						);
					} else {
						errorMsg += NetErrorString.GetString(NetErrorStringDefs.RETURN_TITLE);
						bRet = UIManager.Instance.CreateConfirmDialog(
							errorMsg,
							new ConfirmDialog.ConfirmDialogCallbackFunc (CB_ReturnTitle)
						);
					}
					break;
				default:
					errorMsg = GetErrorMessage(pack, bRetry);
					if (bRetry) {
						bRet = UIManager.Instance.CreateRetryYesNoDialog(
							errorMsg,
							new YesNoDialog.YesNoDialogCallbackFunc (CB_RetryYesNo)
						);
					} else {
						bRet = UIManager.Instance.CreateConfirmDialog(
							errorMsg,
							new ConfirmDialog.ConfirmDialogCallbackFunc (CB_Confirm)
						);
					}
					break;
			}
		}

		return bRet;
	}

	private static void CB_RetryYesNo(bool isYes)
	{
		// Clearing before the call makes each stored callback fire at most once per dialog.
		if (callbackYesNoDialog != null) {
			YesNoDialog.YesNoDialogCallbackFunc func = callbackYesNoDialog;
			callbackYesNoDialog = null;
			func(isYes);
		}
	}
	private static void CB_Confirm(ConfirmDialog.E_BTN btn)
	{
		if (callbackConfirmDialog != null) {
			ConfirmDialog.ConfirmDialogCallbackFunc func = callbackConfirmDialog;
			callbackConfirmDialog = null;
			func(btn);
		}
	}
	private static void CB_ReturnTitle(ConfirmDialog.E_BTN btn)
	{
		// If the title scene is already showing, nothing happens, and the button pressed is
		// ignored.
		if (SceneManager.Instance.NowScene != SceneType.ST_START) {
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, true);
		}
	}
	private static void CB_JumpAppStore(ConfirmDialog.E_BTN btn)
	{
		AppManager.Instance.JumpAppStore();
		if (SceneManager.Instance.NowScene != SceneType.ST_START) {
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, true);
		} else {
			// No scene change happens here, so the caller's confirm callback is forwarded instead,
			// with START as the button.
			CB_Confirm(ConfirmDialog.E_BTN.START);
		}
	}
}

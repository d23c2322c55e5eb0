/*
 * Formats a clear-bonus message from the deck's area and job type with the count 1. It then plays
 * a sound and opens a confirm dialog that calls the callback whichever button closes it.
 */
using UnityEngine;

public class ShowGetHougyoku : MenuBase {

	public delegate void FinishConfirmHougyokuCallbackFunc();

	private FinishConfirmHougyokuCallbackFunc callbackFunc;


	public void SetFinishConfirmHougyokuCallbackFunc(FinishConfirmHougyokuCallbackFunc func)
	{
		callbackFunc = func;
	}
	

	public void Create()
	{
		string areaName	= JobSelectUtil.GetAreaName(DeckManager.Instance.areaID, DeckManager.Instance.JobType);
		string mes		= string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_CLEAR_BONUS), areaName, 1);

		//	SEを鳴らす
		SoundManager.Instance.PlaySE(E_SE.ETC_LVUP, 0.5f);
		UIManager.Instance.CreateConfirmDialog(mes, CloseConfirmWindow);
	}


	private void CloseConfirmWindow(ConfirmDialog.E_BTN btn)
	{
		if (callbackFunc != null) callbackFunc();
	}
}

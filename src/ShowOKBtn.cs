/*
 * Builds an OK button with a confirm label at the horizontal centre of the screen, slides it in
 * from the left, and checks the mitama holding limit when the slide ends. Pressing the button
 * requests the ST_MITAMA scene. If the limit is exceeded, answering the dialog that appears also
 * requests that scene.
 */
using UnityEngine;

public class ShowOKBtn : MenuBase
{
	/// <summary>
	/// Resting position of the button, captured after creation and used as the slide-in target.
	/// </summary>
	Vector3 toPos = Vector3.one;
	
	public void Create()
	{
		int width = UIManager.Instance.ImageWidth;
		
		// OKボタンの作成
		GameObject resultHakuBtnObj = null;
		// The button is centred at half the image width and y 920. The label below uses the same
		// point so it sits on the button.
		int okBtnPosX = width / 2;
		int okBtnPosY = 920;
		UILayoutButton hakuBtnLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", gameObject, "PushOKButton",
		                                                  okBtnPosX, okBtnPosY, 156, 64, E_SE.CMN_CHOICE, string.Empty);
		
		hakuBtnLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		resultHakuBtnObj = UIManager.Instance.CreateButton(hakuBtnLayout, null, UISprite.Type.Sliced);
		
		// OKのラベル
		UILayoutLabel backLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM), 28,
		                                            okBtnPosX, okBtnPosY, UILabelEffect.OUTLINE, Color.black);
		
		GameObject okLabelObj = UIManager.Instance.CreateLabel(backLabel, null);
		UILabel okLabel = okLabelObj.GetComponent<UILabel>();
		okLabel.color = Color.white;
		UIManager.RelateParentChild(resultHakuBtnObj, okLabelObj, false);
		
		// The button is created at its final spot, which is saved in toPos. It is then shifted 600
		// units left so the animation can bring it back.
		toPos = resultHakuBtnObj.transform.localPosition;
		resultHakuBtnObj.transform.localPosition = new Vector3(toPos.x - 600, toPos.y, toPos.z);
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 
		                                                                 0.5f, toPos, this, "FinishOKBtnSlideIn");
		
		// When the 0.5 second slide ends, FinishOKBtnSlideIn is invoked by name on this object.
		UIAnimeManager.Instance.RequestAnime(resultHakuBtnObj, param);
	}
	
	void FinishOKBtnSlideIn()
	{
		// The dialog appears only when NUM is strictly greater than MitamaLimit; equal counts skip
		// it.
		if (DataManager.GetVPlayer().MitamaLimit < DataManager.GetVMitama().NUM)
		{
			ShowOverMitama();
		}
	}

	
	void PushOKButton()
	{
		SceneManager.Instance.RequestChangeScene(SceneType.ST_MITAMA, false);
	}
	
	/// <summary>
	/// 所持上限を超えたことを表示する.
	/// </summary>
	void ShowOverMitama()
	{
		string msg;
		msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ERR_JYOUGEN_OVER);
		
		UIManager.Instance.CreateConfirmDialog(msg, ClickedMitamaScene);
	}
	
	/// <summary>
	/// The pressed button is ignored, so any answer leads to the same scene change as the OK
	/// button.
	/// </summary>
	void ClickedMitamaScene(ConfirmDialog.E_BTN btn)
	{
		SceneManager.Instance.RequestChangeScene(SceneType.ST_MITAMA, false);
	}


}

/*
 * Builds common screen parts for the subclasses: a title banner, a sample message dialog, a back
 * button, a labelled button and a tab-change button. Each part fills a layout object and passes it
 * to the UIManager singleton. Text is made as a separate label object, then placed under its
 * background or button with RelateParentChild, so the returned object carries its label. Button
 * callbacks are passed as method names, with this.gameObject as the target.
 */
using UnityEngine;
using System;

public class ReceptionUIBase : MonoBehaviour
{

	// 独自パーツ ////////////////////////////////////////////////// ここから

	// Title
	protected GameObject CreateTitle(string title, UILayer layer = UILayer.LAYER_MIDDLE)
	{
		// 生成したTitleパーツ
		GameObject createTitle = null;

		// bg
		int titleBgPosX = 62;
		int titleBgPosY = 99;
		UILayoutSprite titleBg = new UILayoutSprite(layer, "com_prt_title_base", titleBgPosX, titleBgPosY, true);
		// With a top-left pivot, (62, 99) is the banner's corner, while the label is placed on its
		// own at (270, 124).
		titleBg.uiPivot = UIWidget.Pivot.TopLeft;	// アンカーを左上に
		createTitle = UIManager.Instance.CreateSprite(titleBg);

		// text
		int titleFontSize = 24;
		int titleLabelX = 270;
		int titleLabelY = 124;
		UILayoutLabel label = new UILayoutLabel(layer, title, titleFontSize, titleLabelX, titleLabelY, UILabelEffect.OUTLINE, Color.white);
		GameObject labelObj = UIManager.Instance.CreateLabel(label);
		UILabel labelTmp = labelObj.GetComponent<UILabel>();
		// This is set after creation and overrides the label's colour, so the title text shows
		// black.
		labelTmp.color = Color.black;

		// 親子関係を追加
		UIManager.RelateParentChild(createTitle, labelObj);

		return createTitle;
	}

	// サンプルのOKダイアログ
	protected GameObject CreateSampleDlg(string msg)
	{
		GameObject createDlg = null;

		// ダイアログ背景
		int diag_center_posX = UIManager.Instance.ImageWidth/2;
		int diag_center_posY = UIManager.Instance.ImageHeight/2;
		int sizeW = 500;
		int sizeH = 500;
		UILayoutActiveSprite dialogBg = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", diag_center_posX, diag_center_posY, sizeW, sizeH);
		dialogBg.uiAtlas = UIManager.Instance.UICommonAtlas;
		// Sliced drawing lets the 500x500 size stretch the window art.
		createDlg = UIManager.Instance.CreateActiveSprite(dialogBg, Type : UISprite.Type.Sliced);

		// メッセージ
		UILayoutLabel messageLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, msg, 20, diag_center_posX, diag_center_posY);
		GameObject labelObj = UIManager.Instance.CreateLabel(messageLabel);

		// 親子関係を追加
		UIManager.RelateParentChild(createDlg, labelObj);

		return createDlg;
	}


	// パーツ ////////////////////////////////////////////////// ここから

	// 戻るボタン
	protected GameObject CreateBackBtn(string callbackFunc, UILayer layer, GameObject parentObj = null)
	{
		GameObject resultGO = null;

		int BackButtonPosX = 42;
		int BackButtonPosY = 126;
		UILayoutButton backBtn = new UILayoutButton(layer, "com_btn_back", this.gameObject, callbackFunc, BackButtonPosX, BackButtonPosY, E_SE.CMN_CHOICE);
		backBtn.uiAtlas = UIManager.Instance.UICommonAtlas;
		resultGO = UIManager.Instance.CreateButton(backBtn);

		// 親があったら設定
		if(parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, resultGO);
		}

		return resultGO;
	}

	// ベースにして文字付きボタン
	protected GameObject CreateStringBtn(UILayer layer, RECTS16 rect, string btnStr, string callbackFunc, GameObject parentObj = null)
	{
		GameObject resultGO = null;

		// The rect sets where the button goes, and its x and y also place the label.
		UILayoutButton backBtn = new UILayoutButton(layer, "com_btn_ys_00", this.gameObject, callbackFunc, rect, true, E_SE.CMN_CHOICE);
		resultGO = UIManager.Instance.CreateButton(backBtn, Type: UISprite.Type.Sliced);
		// 親があったら設定
		if(parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, resultGO);
		}


		// text
		int FontSize = 28;
		UILayoutLabel label = new UILayoutLabel(layer, btnStr, FontSize, (int)rect.x, (int)rect.y, UILabelEffect.OUTLINE, Color.black);
		GameObject labelObj = UIManager.Instance.CreateLabel(label);
		UILabel labelTmp = labelObj.GetComponent<UILabel>();
		// This overrides the colour after creation, so the button text shows white.
		labelTmp.color = Color.white;

		// 親子関係を追加
		UIManager.RelateParentChild(resultGO, labelObj);

		return resultGO;
	}

	// ChangeTab
	protected GameObject CreateChangeTypeBtn(string callbackFunc)
	{
		GameObject resultGO = null;

		int ChangeTypeButtonPosX = 440;
		int ChangeTypeButtonPosY = 112;
		int sizeW = 100;
		int sizeH = 52;
		UILayoutButton ChangeTypeBtn = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", this.gameObject, callbackFunc, 
														  ChangeTypeButtonPosX, ChangeTypeButtonPosY, 
														  sizeW, sizeH, E_SE.CMN_CHOICE);
		ChangeTypeBtn.uiAtlas = UIManager.Instance.UICommonAtlas;
		// Only the plain 100x52 button is returned. No label is added.
		resultGO = UIManager.Instance.CreateButton(ChangeTypeBtn,Type: UISprite.Type.Sliced);

		return resultGO;
	}

}

/*
 * Builds a fixed user-info screen that shows the player's HougyokuCharges and HougyokuFree counts,
 * with a heading, captions and a back button. The counts are read from DataManager while the
 * layout is built, and no server request is made. OnCreate lays everything out under menuRoot and
 * animeRoot, leaves the root hidden and sets START. The caller then polls OnUpdate, which requests
 * the open animation while in START and reports CLOSE once CloseAnimeEnd has set it. PushBack only
 * closes the screen from NORMAL.
 */
using UnityEngine;
using System;

public class OtherMenuUserInfo : OtherMenuUIBase
{
	private GameObject objBase;

	/// <summary>
	/// Same heading colour as the status screen's accuracy-rate label.
	/// </summary>
	private Color colorCode = new Color((float)(0x93 / 255.0f), (float)(0x31 / 255.0f), 0, 1);

	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_REAR)
	{
		// A root left from an earlier OnCreate is destroyed before the layout is rebuilt.
		if (menuRoot != null)
		{
			Destroy(menuRoot);
		}

		//レイヤ配置位置分け.
		DecidePutInfo(title, lyr);
		menuRoot.name = "UserInfoRoot";

		//ソートスタート.
		UIManager uiMgr = UIManager.Instance;

		UILayoutSprite uiLayoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false);
		uiLayoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objSprite = UIManager.Instance.CreateSprite(uiLayoutSprite);

		// The menu root takes the background's parent, then adopts the background, so the screen
		// hangs under menuRoot.
		menuRoot.transform.parent = objSprite.transform.parent;
		menuRoot.transform.localPosition = new Vector3(0, 0, 0);
		menuRoot.transform.localScale = new Vector3(1, 1, 1);

		UIManager.RelateParentChild(menuRoot, objSprite);

		//タイトル.
		int nTitlePsX = 62;
		int nTitlePsY = 99;
		UILayoutSprite uiLayoutSpritePartsTitle = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", nTitlePsX, nTitlePsY, true);
		uiLayoutSpritePartsTitle.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objSpritePartsTitle = UIManager.Instance.CreateSprite(uiLayoutSpritePartsTitle);
		UIManager.RelateParentChild(menuRoot, objSpritePartsTitle);

		int nTitleLblX = 270;
		int nTitleLblY = 124;
		UILayoutLabel uiLayoutLabelTitle = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_USERINFO), 24, nTitleLblX, nTitleLblY, UILabelEffect.OUTLINE, Color.white);
		GameObject objLblTitle = UIManager.Instance.CreateLabel(uiLayoutLabelTitle);
		UIManager.RelateParentChild(menuRoot, objLblTitle);

		//IDグラフ親(_hanyou).
		int nIDBasePsX = 16;
		int nIDBasePsY = 335;
		int nIDBaseW = 508;
		int nIDBaseH = 289;
		// Centre-placed panel: 16 + 508/2 = 270 and 335 + 289/2 = 479 with integer division.
		UILayoutSprite uiIDBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", nIDBasePsX + (nIDBaseW / 2), nIDBasePsY + (nIDBaseH / 2), nIDBaseW, nIDBaseH);
		uiIDBase.uiAtlas = uiMgr.UICommonAtlas;
		objBase = UIManager.Instance.CreateSprite(uiIDBase, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objBase);

		//やっほー 持ち込み(見出し).
		int nYappoMidasiPsX = 36;
		int nYappoMidasiPsY = 360;
		int nYappoMidasiW = 468;
		int nYappoMidasiH = 44;
		// The heading strip and the labels below use LAYER_FRONT, above the LAYER_MIDDLE panel.
		UILayoutSprite uiYappoMidashi = new UILayoutSprite(UILayer.LAYER_FRONT, "com_win_hanyou_midasi", nYappoMidasiPsX + (nYappoMidasiW / 2), nYappoMidasiPsY + (nYappoMidasiH / 2), nYappoMidasiW, nYappoMidasiH);
		uiYappoMidashi.uiAtlas = uiMgr.UICommonAtlas;
		GameObject objYappo = UIManager.Instance.CreateSprite(uiYappoMidashi, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objYappo);

		//ユーザー情報(ラベル).
		int nTrueLblPsX = 78;
		int nTrueLblPsY = 370;
		int nTrueLblW = 384;
		int nTrueLblH = 24;
		UILayoutLabel uiLayoutLabelTrue = new UILayoutLabel(UILayer.LAYER_FRONT, SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_HOUGYOKU_BREAKDOWN), 28, nTrueLblPsX + (nTrueLblW / 2), nTrueLblPsY + (nTrueLblH / 2), nTrueLblW, nTrueLblH);
		uiLayoutLabelTrue.uiPivot = UIWidget.Pivot.Center;
		GameObject objLblTrue = UIManager.Instance.CreateLabel(uiLayoutLabelTrue);
		UILabel lblTrue = objLblTrue.GetComponent<UILabel>();
		lblTrue.color = colorCode;
		// Text labels become children of the panel objBase instead of animeRoot.
		UIManager.RelateParentChild(objBase, objLblTrue);

		//超厳選.
		int nCaption0PosX = 60;
		int nCaption0PosY = 416;
		int nCaption0Width = 420;
		int nCaption0Height = 20;
		UILayoutLabel uiCaption0Label = new UILayoutLabel(
			UILayer.LAYER_FRONT,
			SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_HOUGYOKU_BREAKDOWN_MES_0),
			20,
			nCaption0PosX + (nCaption0Width / 2),
			nCaption0PosY + (nCaption0Height / 2),
			nCaption0Width,
			nCaption0Height);

		uiCaption0Label.uiPivot = UIWidget.Pivot.Center;
		GameObject objCaption0Lbl = UIManager.Instance.CreateLabel(uiCaption0Label);
		UIManager.RelateParentChild(objBase, objCaption0Lbl);

		//精選中のクイズ.
		int nCaption1PosX = 60;
		int nCaption1PosY = 566;
		int nCaption1Width = 420;
		int nCaption1Height = 20;
		UILayoutLabel uiCaption1Label = new UILayoutLabel(
			UILayer.LAYER_FRONT,
			SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_HOUGYOKU_BREAKDOWN_MES_1),
			20,
			nCaption1PosX + (nCaption1Width / 2),
			nCaption1PosY + (nCaption1Height / 2),
			nCaption1Width,
			nCaption1Height);

		uiCaption1Label.uiPivot = UIWidget.Pivot.Center;
		GameObject objCaption1Lbl = UIManager.Instance.CreateLabel(uiCaption1Label);
		UIManager.RelateParentChild(objBase, objCaption1Lbl);

		//このセリフは有料回数にも当てはまる、の図.
		int nCountFixPosX = 150;
		int nCountFixPosY = 470;
		// Caption at x 150, top-left pivot; its count is placed on the same row at 470.
		string nCountFixLbl = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_HOUGYOKU_BREAKDOWN_BUY);
		UILayoutLabel uiCountFixLabel = new UILayoutLabel(UILayer.LAYER_FRONT, nCountFixLbl, 24, nCountFixPosX, nCountFixPosY);
		uiCountFixLabel.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objCountFixLabel = UIManager.Instance.CreateLabel(uiCountFixLabel);
		UIManager.RelateParentChild(objBase, objCountFixLabel);

		//このセリフは通常回数にも当てはまる、の図.
		int nCountNormalPosX = 150;
		int nCountNormalPosY = 508;
		string nCountNormalLbl = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_HOUGYOKU_BREAKDOWN_FREE);
		UILayoutLabel uiCountNormalLabel = new UILayoutLabel(UILayer.LAYER_FRONT, nCountNormalLbl, 24, nCountNormalPosX, nCountNormalPosY);
		uiCountNormalLabel.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objCountNormalLabel = UIManager.Instance.CreateLabel(uiCountNormalLabel);
		UIManager.RelateParentChild(objBase, objCountNormalLabel);

		//有料回数の数.
		int nCountFixNumPosX = 150;
		int nCountFixNumPosY = 470;
		// The unit message is a format string that takes the count as {0}.
		string nCountFixNumLbl = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_HOUGYOKU_BREAKDOWN_UNIT), DataManager.GetVPlayer().HougyokuCharges);
		Debug.Log(DataManager.GetVPlayer().HougyokuCharges);
		// Placed 240 to the right at x 390 with a top-right pivot, so both counts right-align at
		// 390 on the caption rows 470 and 508.
		UILayoutLabel uiCountFixNumLabel = new UILayoutLabel(UILayer.LAYER_FRONT, nCountFixNumLbl, 24, nCountFixNumPosX + 240, nCountFixNumPosY);
		uiCountFixNumLabel.uiPivot = UIWidget.Pivot.TopRight;
		GameObject objCountFixNumLabel = UIManager.Instance.CreateLabel(uiCountFixNumLabel);
		UIManager.RelateParentChild(objBase, objCountFixNumLabel);

		//通常回数の数.
		int nCountNormaNumPosX = 150;
		int nCountNormaNumPosY = 508;
		string nCountNormalNumLbl = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_HOUGYOKU_BREAKDOWN_UNIT), DataManager.GetVPlayer().HougyokuFree);
		Debug.Log(DataManager.GetVPlayer().HougyokuFree);
		UILayoutLabel uiCountNormalNumLabel = new UILayoutLabel(UILayer.LAYER_FRONT, nCountNormalNumLbl, 24, nCountNormaNumPosX + 240, nCountNormaNumPosY);
		uiCountNormalNumLabel.uiPivot = UIWidget.Pivot.TopRight;
		GameObject objCountNormalNumLabel = UIManager.Instance.CreateLabel(uiCountNormalNumLabel);
		UIManager.RelateParentChild(objBase, objCountNormalNumLabel);

		//共通の戻るボタン:PushBack().
		CreateBackBtn("PushBack", menuRoot);


		//ユーザ情報とがめんです.
		menuRoot.SetActive(false);
		// Built hidden; OnUpdate in START requests the open animation.
		menuState = STATE.START;
	}

	//戻る.
	private void PushBack()
	{
		// Presses before the state reaches NORMAL, or after closing has begun, do nothing.
		if (menuState == STATE.NORMAL)
		{
			OnClose(ANIME.INVALID, "CloseAnimeEnd");

		}
	}

	//強制に消す.
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();

		// menuRoot is nulled after destroying, so a later OnCreate skips its own destroy step.
		Destroy(menuRoot);
		menuRoot = null;
	}

	//モジュールのクローズアニメが完了したコールバック.
	//※インスタンスの解放自体はMenu管理マネージャで行っているので、運用上Destroy()する必要は無い.
	//※同じようにMenuROOTの親解放もDestroyしてはいけない.
	protected override void CloseAnimeEnd()
	{
		// Only marks CLOSE; releasing the instance is left to the menu manager, as the note above
		// says.
		UIManager.SetEventNotification(true);
		menuState = STATE.CLOSE;
	}

	//毎フレーム処理.
	public RETCODE OnUpdate()
	{
		RETCODE retCode = RETCODE.START;

		// START calls OnOpen on every poll while the state stays START; with no default case, any
		// other state returns START.
		switch (menuState)
		{
		case STATE.START:
			OnOpen(ANIME.START);
			break;
		case STATE.NORMAL:
			break;
		case STATE.CLOSE:
			retCode = RETCODE.CLOSE;
			break;
		}

		return retCode;
	}
}

/*
 * Builds a password-change screen and runs it as a small state machine. OnCreate lays out a title,
 * a sliced panel, three labels, three masked alphanumeric input fields, a confirm button routed to
 * PushCode and a back button routed to PushBack, then hides the root and sets state START. A
 * caller polls OnUpdate each frame: START triggers OnOpen, and once CloseAnimeEnd sets CLOSE it
 * returns RETCODE.CLOSE. On confirm, ProcessCode reads the three fields, shows a dialog and stops
 * on empty, invalid or mismatched input, otherwise fades out and sends the old and new passwords
 * through NetUtil.Password. One of two callbacks then fades back in and shows a success or failure
 * dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ユーザー詳細パスワード変更
public class OtherMenuAdvancedUserChangePassword : OtherMenuUIBase {

	// =============================================
	// 共通
	// =============================================

	private GameObject objBase;

	// パスワード入力
	private GameObject m_objMailOldPasswordForm;
	/// <summary>
	/// The three form objects are kept as fields because ProcessCode and
	/// RetryAdvancedPasswordSettingsYesNo later look up their UIInput children to read what the
	/// user typed.
	/// </summary>
	private GameObject m_objMailPasswordForm;
	private GameObject m_objMailPasswordConfirmationForm;
	/// <summary>
	/// Passed as the initial text of the input layouts built in OnCreate: strPW for both the
	/// current and new fields, strPWC for the confirmation field.
	/// </summary>
	private string strPW;
	private string strPWC;

	// カラーパターン
	private Color colorCode = new Color(1.0f, 0.7529412f, 0.0f, 1.0f);
	/// <summary>
	/// colorCode becomes the fill of the three field captions, while colorCodeOutline is handed to
	/// their layouts as the outline colour.
	/// </summary>
	private Color colorCodeOutline = new Color(0.2470588f, 0.2078431f, 0.1882353f, 1.0f);
	// ボタン
	private List<UISprite> listBtnSpr = new List<UISprite>();

	// =============================================
	// コンストラクタ
	// =============================================
	public OtherMenuAdvancedUserChangePassword() {
	}

	// 初期化
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_REAR)
	{
		// Runs before any use of menuRoot, which the very next line already dereferences.
		base.DecidePutInfo(title, lyr);
		menuRoot.name = "OtherMenuAdvancedUserChangePasswordRoot";

		// ボタンの初期化
		if (listBtnSpr != null &&
		    listBtnSpr.Count > 0)
		{
			// Empties the button sprite list so that a repeated OnCreate on the same instance
			// starts from an empty list.
			listBtnSpr.Clear();
		}

		// ========================================
		// 背景
		// ========================================
		UILayoutSprite ls0 = new UILayoutSprite(
			UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false
			);
		ls0.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objBg = UIManager.Instance.CreateSprite( ls0 );
		// menuRoot takes the background's parent and, after the identity reset below, the
		// background becomes menuRoot's child, so destroying menuRoot in DeactiveMenu also removes
		// the background.
		menuRoot.transform.parent = objBg.transform.parent;
		menuRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		menuRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		UIManager.RelateParentChild(menuRoot, objBg);

		// 赤リボン
		int iRibbonLayoutX = 62;
		int iRibbonLayoutY = 99;
		UILayoutSprite ls1 = new UILayoutSprite(
			UILayer.LAYER_MIDDLE, "com_prt_title_base", iRibbonLayoutX, iRibbonLayoutY, true
			);
		ls1.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objGachaRibbonBase = UIManager.Instance.CreateSprite( ls1 );
		UIManager.RelateParentChild(menuRoot, objGachaRibbonBase);

		// タイトルテキスト
		int iTitleTextLayoutX = 270;
		int iTitleTextLayoutY = 124;
		UILayoutLabel l5 = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_SUPPORT_PASSWORD),
			24,
			iTitleTextLayoutX,
			iTitleTextLayoutY,
			UILabelEffect.OUTLINE,
			Color.white
			);
		GameObject objEnhanceNumText = UIManager.Instance.CreateLabel(l5);
		UIManager.RelateParentChild(menuRoot, objEnhanceNumText);

		// パーツベース
		int iBaseLayoutX = 16;
		int iBaseLayoutY = 251;
		int iBaseLayoutWidth = 508;
		int iBaseLayoutHeight = 456;
		// Widgets given a size are placed by their centre: here X = 16 + 508/2 = 270 and Y = 251 +
		// 456/2 = 479, the same formula every sized label, field and button below uses.
		UILayoutSprite ls9 = new UILayoutSprite(
			UILayer.LAYER_MIDDLE, "com_win_hanyou", iBaseLayoutX+(iBaseLayoutWidth/2), iBaseLayoutY+(iBaseLayoutHeight/2), iBaseLayoutWidth, iBaseLayoutHeight, true
			);
		objBase = UIManager.Instance.CreateSprite( ls9, null, UISprite.Type.Sliced );
		// The panel hangs under animeRoot rather than menuRoot, and the caption labels below are
		// parented to the panel, so they follow it.
		UIManager.RelateParentChild(animeRoot, objBase);

		// エフェクト黒
		Vector2 v2EffectDistanceBlack = new Vector2(0.8f, 0.8f);

		// 現在のパスワードテキスト
		int iNameTextLayoutX = 78;
		int iNameTextLayoutY = 347;
		int iNameTextWidth = 384;
		int iNameTextHeight = 24;
		string strNameText = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_PASSWORD_PASSWORD_NOW);
		// Same centring rule as the panel: 78 + 384/2 = 270 and 347 + 24/2 = 359, so this caption
		// is horizontally centred with the panel.
		UILayoutLabel l11 = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			strNameText,
			24,
			iNameTextLayoutX+(iNameTextWidth/2),
			iNameTextLayoutY+(iNameTextHeight/2),
			iNameTextWidth,
			iNameTextHeight,
			UILabelEffect.OUTLINE,
			colorCodeOutline
			);
		l11.uiPivot = UIWidget.Pivot.Center;
		GameObject objNameText = UIManager.Instance.CreateLabel(l11);
		UILabel lcNameText = objNameText.GetComponent<UILabel>();
		lcNameText.color = colorCode;
		// The black outline offset shared by all three captions is 0.8 on both axes.
		lcNameText.effectDistance = v2EffectDistanceBlack;
		UIManager.RelateParentChild(objBase, objNameText);

		// 新しいパスワードテキスト
		int iSelfTextLayoutX = 78;
		int iSelfTextLayoutY = 437;
		int iSelfTextWidth = 384;
		int iSelfTextHeight = 24;
		string strSelfText = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_PASSWORD_PASSWORD_NEW);
		UILayoutLabel label16 = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			strSelfText,
			24,
			iSelfTextLayoutX+(iSelfTextWidth/2),
			iSelfTextLayoutY+(iSelfTextHeight/2),
			iSelfTextWidth,
			iSelfTextHeight,
			UILabelEffect.OUTLINE,
			colorCodeOutline
			);
		label16.uiPivot = UIWidget.Pivot.Center;
		GameObject objSelfText = UIManager.Instance.CreateLabel(label16);
		UILabel lcSelfText = objSelfText.GetComponent<UILabel>();
		lcSelfText.color = colorCode;
		lcSelfText.effectDistance = v2EffectDistanceBlack;
		UIManager.RelateParentChild(objBase, objSelfText);

		// 新しいパスワード（確認）テキスト
		int iPasswordTextLayoutX = 78;
		int iPasswordTextLayoutY = 527;
		int iPasswordTextWidth = 384;
		int iPasswordTextHeight = 24;
		string strPasswordText = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_PASSWORD_PASSWORD_NEW_RE);
		UILayoutLabel l21 = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			strPasswordText,
			24,
			iPasswordTextLayoutX+(iPasswordTextWidth/2),
			iPasswordTextLayoutY+(iPasswordTextHeight/2),
			iPasswordTextWidth,
			iPasswordTextHeight,
			UILabelEffect.OUTLINE,
			colorCodeOutline
			);
		l21.uiPivot = UIWidget.Pivot.Center;
		GameObject objPasswordText = UIManager.Instance.CreateLabel(l21);
		UILabel lcPasswordText = objPasswordText.GetComponent<UILabel>();
		lcPasswordText.color = colorCode;
		lcPasswordText.effectDistance = v2EffectDistanceBlack;
		UIManager.RelateParentChild(objBase, objPasswordText);

		// =============================================
		// 中ウィンドウ
		// =============================================
		// 中ウィンドウ
		int iMidWindowLayoutX = 50;
		int iMidWindowLayoutY = 286;
		int iMidWindowWwidth = 440;
		int iMidWindowHeight = 44;
		string strMidWindowText = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_PASSWORD_MES);
		// This explanatory message sits on the front layer and, unlike the captions, uses the
		// default black colour with no outline effect.
		UILayoutLabel l7 = new UILayoutLabel(
			UILayer.LAYER_FRONT,
			strMidWindowText,
			20,
			iMidWindowLayoutX+(iMidWindowWwidth/2),
			iMidWindowLayoutY+(iMidWindowHeight/2),
			iMidWindowWwidth,
			iMidWindowHeight
			);
		l7.uiPivot = UIWidget.Pivot.Center;
		GameObject objNameText2 = UIManager.Instance.CreateLabel(l7);
		UILabel lcNameText2 = objNameText2.GetComponent<UILabel>();
		lcNameText2.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(animeRoot, objNameText2);

		// 現在のパスワード入力
		int iNameInputLayoutX = 66;
		int iNameInputLayoutY = 376;
		int iNameInputWidth = 408;
		int iNameInputHeight = 44;
		int iNameInputLength = 20;
		UILayoutInputForm l13 = new UILayoutInputForm(
			UILayer.LAYER_MIDDLE,
			strPW,
			24,
			"com_win_textarea_1",
			iNameInputLayoutX+(iNameInputWidth/2),
			iNameInputLayoutY+(iNameInputHeight/2),
			iNameInputWidth,
			iNameInputHeight,
			true
			);
		// Limits the field to 20 characters, an ASCII keyboard and alphanumeric validation;
		// ProcessCode still checks the value again with StringUtil.CheckPassword.
		m_objMailOldPasswordForm = UIManager.Instance.CreateInputForm(
			l13,
			null,
			iNameInputLength,
			UIInput.KeyboardType.ASCIICapable,
			UIInput.Validation.Alphanumeric,
			UISprite.Type.Sliced
			);
		UIInput uiNameInput = m_objMailOldPasswordForm.GetComponentInChildren<UIInput>();
		// Masks the typed characters; the new and confirmation fields below repeat this setup with
		// only their Y position changed (466 and 556).
		uiNameInput.inputType = UIInput.InputType.Password;
		UIManager.RelateParentChild(animeRoot, m_objMailOldPasswordForm);

		// 新しいパスワード入力
		int iMailInputLayoutX = 66;
		int iMailInputLayoutY = 466;
		int iMailInputWidth = 408;
		int iMailInputHeight = 44;
		int iMailInputLength = 20;
		UILayoutInputForm l22 = new UILayoutInputForm(
			UILayer.LAYER_MIDDLE,
			strPW,
			24,
			"com_win_textarea_1",
			iMailInputLayoutX+(iMailInputWidth/2),
			iMailInputLayoutY+(iMailInputHeight/2),
			iMailInputWidth,
			iMailInputHeight,
			true
			);
		m_objMailPasswordForm = UIManager.Instance.CreateInputForm(
			l22,
			null,
			iMailInputLength,
			UIInput.KeyboardType.ASCIICapable,
			UIInput.Validation.Alphanumeric,
			UISprite.Type.Sliced
			);
		UIInput uiPwInput = m_objMailPasswordForm.GetComponentInChildren<UIInput>();
		uiPwInput.inputType = UIInput.InputType.Password;
		UIManager.RelateParentChild(animeRoot, m_objMailPasswordForm);

		// 新しいパスワード（確認）入力
		int iMailInputLayoutX3 = 66;
		int iMailInputLayoutY3 = 556;
		int iMailInputWidth3 = 408;
		int iMailInputHeight3 = 44;
		int iMailInputLength3 = 20;
		UILayoutInputForm l35 = new UILayoutInputForm(
			UILayer.LAYER_MIDDLE,
			strPWC,
			24,
			"com_win_textarea_1",
			iMailInputLayoutX3+(iMailInputWidth3/2),
			iMailInputLayoutY3+(iMailInputHeight3/2),
			iMailInputWidth3,
			iMailInputHeight3,
			true
			);
		m_objMailPasswordConfirmationForm = UIManager.Instance.CreateInputForm(
			l35,
			null,
			iMailInputLength3,
			UIInput.KeyboardType.ASCIICapable,
			UIInput.Validation.Alphanumeric,
			UISprite.Type.Sliced
			);
		UIInput uiPwcInput = m_objMailPasswordConfirmationForm.GetComponentInChildren<UIInput>();
		uiPwcInput.inputType = UIInput.InputType.Password;
		UIManager.RelateParentChild(animeRoot, m_objMailPasswordConfirmationForm);

		// ========================================
		// 確認ボタン
		// ========================================
		int iRegistConfirmBtnLayoutX = 190;
		int iRegistConfirmBtnLayoutY = 621;
		int iRegistConfirmBtnWidth = 160;
		int iRegistConfirmBtnHeight = 64;
		GameObject objRegistConfirmBtn = null;
		// The target object and the method name string route clicks to PushCode, so renaming that
		// method also requires changing this string.
		UILayoutButton l31 = new UILayoutButton(
			UILayer.LAYER_MIDDLE,
			"com_btn_ys_00",
			base.gameObject,
			"PushCode",
			iRegistConfirmBtnLayoutX+(iRegistConfirmBtnWidth/2),
			iRegistConfirmBtnLayoutY+(iRegistConfirmBtnHeight/2),
			iRegistConfirmBtnWidth,
			iRegistConfirmBtnHeight,
			E_SE.CMN_CHOICE,
			string.Empty
			);
		l31.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objRegistConfirmBtn = UIManager.Instance.CreateButton(
			l31, null, UISprite.Type.Sliced
			);
		UIManager.RelateParentChild(animeRoot, objRegistConfirmBtn);

		// 確認ボタンテキスト
		int iRegistConfirmTextLayoutX = 0;
		int iRegistConfirmTextLayoutY = 0;
		string strRegistConfirmText = SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM);
		int iRegistConfirmTextFontSize = 28;
		UILayoutLabel l32 = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			strRegistConfirmText,
			iRegistConfirmTextFontSize,
			iRegistConfirmTextLayoutX,
			iRegistConfirmTextLayoutY,
			UILabelEffect.OUTLINE,
			Color.black
			);
		l32.uiPivot = UIWidget.Pivot.Center;
		// Parented to the button at (0, 0) with a Center pivot, so the caption sits in the middle
		// of the button and moves with it.
		GameObject objRegistConfirmBtnText = UIManager.Instance.CreateLabel(l32, objRegistConfirmBtn);
		UILabel lcRegistConfirmBtnText = objRegistConfirmBtnText.GetComponent<UILabel>();
		lcRegistConfirmBtnText.color = UIManager.Instance.defaultWhite;

		// =============================================
		// その他
		// =============================================

		// [戻る]
		CreateBackBtn("PushBack", menuRoot);

		// 非アクティブに設定
		menuRoot.SetActive(false);

		// 開始状態に設定
		menuState = STATE.START;
	}

	// ---------------------------------------------
	// 「戻る」ボタン押したとき
	// ---------------------------------------------
	void PushBack() {
		// Presses in any state other than NORMAL are ignored, so the back button does nothing
		// while the screen is opening or closing.
		if (menuState == STATE.NORMAL) {
			// Closes with ANIME.INVALID and names CloseAnimeEnd as the method to run when the
			// close finishes.
			OnClose(ANIME.INVALID, "CloseAnimeEnd");
		}
	}

	// 決定ボタン押したとき
	void PushCode() {
		// Same NORMAL-only guard as PushBack.
		if (menuState == STATE.NORMAL) {
			// 入力されたパスワードで変更処理
			ProcessCode();
		}
	}


	// =============================================
	// 処理
	// =============================================

	// ---------------------------------------------
	// パスワード変更処理
	// ---------------------------------------------
	void ProcessCode() {
		// 入力値確認
		UIInput inputOldPw = m_objMailOldPasswordForm.GetComponentInChildren<UIInput>();
		// Values are read at press time straight from the UIInput components, not from strPW or
		// strPWC.
		string strOldPw = inputOldPw.value;
		UIInput inputPw = m_objMailPasswordForm.GetComponentInChildren<UIInput>();
		string strPw = inputPw.value;
		UIInput inputPwc = m_objMailPasswordConfirmationForm.GetComponentInChildren<UIInput>();
		string strPwc = inputPwc.value;

		// =============================================
		// エラーチェック
		// =============================================
		if (strOldPw == string.Empty ||
		    strPw == string.Empty ||
		    strPwc == string.Empty)
		{
			// Checks run in a fixed order and stop at the first failure: any blank field, then the
			// current password, then the new one, then the match. Example: "abc123" / "xyz789" /
			// "xyz788" passes the first three checks and is rejected only by the mismatch check.
			UIManager.Instance.CreateOtherMenuConfirmDialog(
				string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_3)),
				null
				);
			return;
		}
		// The current and new passwords share the same CheckPassword rule and the same error
		// message.
		if (!StringUtil.CheckPassword( strOldPw ))
		{
			UIManager.Instance.CreateOtherMenuConfirmDialog(
				string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_4)),
				null
				);
			return;
		}
		if (!StringUtil.CheckPassword( strPw ))
		{
			UIManager.Instance.CreateOtherMenuConfirmDialog(
				string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_4)),
				null
				);
			return;
		}
		// The confirmation field is never passed to CheckPassword itself; because it must equal
		// strPw exactly, it can only get past here if it matches a value that already passed.
		if (strPw != strPwc)
		{
			UIManager.Instance.CreateOtherMenuConfirmDialog(
				string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_6)),
				null
				);
			return;
		}

		// The fade-out before the request is undone by FadeIn in whichever callback runs.
		UIManager.Instance.FadeOut(-1.0f, 0.5f, true);

		// 通信
		NetUtil.Password(strOldPw, strPw, 
						 new TQProtocolManager.CallBackProtocol(CB_ADVANCED_PASSWORD_SETTINGS_SUCCESS),
						 new TQProtocolManager.CallBackProtocol(CB_ADVANCED_PASSWORD_SETTINGS_ERROR));
	}

	//--------------------------------------
	// パスワード変更成功
	//--------------------------------------
	public bool CB_ADVANCED_PASSWORD_SETTINGS_SUCCESS(Proto _proto, System.Object _param)
	{
		// On success the screen fades back in, NetUtil.CB_PASSWORD_SUCCESS gets the response, and
		// a confirmation dialog is shown before returning true.
		UIManager.Instance.FadeIn(-1.0f);
		// 　通信処理
		NetUtil.CB_PASSWORD_SUCCESS( _proto, _param );
		// 確認ダイアログ生成
		UIManager.Instance.CreateOtherMenuConfirmDialog(
			string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_PASSWORD_CORRECT)),
			null
			);
		return true;
	}

	//--------------------------------------
	// パスワード変更失敗
	//--------------------------------------
	public bool CB_ADVANCED_PASSWORD_SETTINGS_ERROR(Proto _proto, System.Object _param)
	{
		UIManager.Instance.FadeIn(-1.0f);
		UIManager.Instance.CreateOtherMenuConfirmDialog(
			string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_PASSWORD_ERROR)),
			null
			);
		// After fading in and showing the failure dialog, the return value comes from
		// NetUtil.CB_PROTO_FAILED rather than a fixed value.
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/// <summary>
	/// Takes a yes/no answer. On yes it fades out and re-sends the values currently in the current
	/// and new fields, with the same callbacks as ProcessCode and without its checks. On no it asks
	/// SceneManager to change to ST_START.
	/// </summary>
	private void RetryAdvancedPasswordSettingsYesNo(bool isYes)
	{
		if( isYes == true )
		{
			UIManager.Instance.FadeOut(-1.0f, 0.5f, true);
			
			// 入力値確認
			UIInput inputOldPw = m_objMailOldPasswordForm.GetComponentInChildren<UIInput>();
			string strOldPw = inputOldPw.value;
			UIInput inputPw = m_objMailPasswordForm.GetComponentInChildren<UIInput>();
			string strPw = inputPw.value;

			// 通信
			NetUtil.Password(strOldPw, strPw, 
							 new TQProtocolManager.CallBackProtocol(CB_ADVANCED_PASSWORD_SETTINGS_SUCCESS),
							 new TQProtocolManager.CallBackProtocol(CB_ADVANCED_PASSWORD_SETTINGS_ERROR));
		}
		else
		{
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}

	// =============================================
	// 基底クラスからのオーバーロード
	// =============================================
	public override void OnOpen(ANIME anime = ANIME.START)
	{
		// Only delegates to the base class with the given animation.
		base.OnOpen(anime);
	}

	public override void DeactiveMenu()
	{
		// Resets the state to START, destroys menuRoot (with the background parented to it) and
		// drops the reference.
		menuState = STATE.START;
		GameObject.Destroy(menuRoot);
		menuRoot = null;
	}

	// 閉じるアニメ終了
	protected override void CloseAnimeEnd()
	{
		// Turns event notification back on and sets CLOSE, so the next OnUpdate reports
		// RETCODE.CLOSE to its caller.
		UIManager.SetEventNotification(true);
		menuState = STATE.CLOSE;
	}

	// 毎フレーム呼び出し
	public RETCODE OnUpdate()
	{
		// RETCODE.START is returned for START, NORMAL and any other state; only CLOSE changes it.
		// OnOpen is called on every frame the state is still START.
		RETCODE retCode = RETCODE.START;
		switch( menuState ) {
			case STATE.START:
				OnOpen(ANIME.START);
				break;

			case STATE.NORMAL:
				break;

			case STATE.CLOSE:
				retCode = RETCODE.CLOSE;
				break;

			default:
				break;
		}

		return retCode;
	}
}

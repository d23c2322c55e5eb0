/*
 * Shows a serial code entry screen with a header, an alphanumeric text field, a confirm button and
 * a caution panel. The confirm button checks the entered text locally, fades out and sends it with
 * NetUtil.Serial. The success and error callbacks fade back in and show the result. Result codes
 * 30 to 33 each get their own message; any other error offers a retry that either resends the
 * field's current text or returns to the start scene. OnUpdate runs the START, NORMAL and CLOSE
 * states, with no per-frame work in NORMAL.
 */
using UnityEngine;

/// <summary>
/// キー入力メニュー.
/// </summary>
public class SerialCodeInputMenu : OtherMenuUIBase
{
	// ベース画像.
	private GameObject objBase;
	// 入力フォーム.
	private GameObject m_objInputForm;

	/// <summary>
	/// Starting text for the input field, which is created with this empty value.
	/// </summary>
	private string strUserID = "";

	/// <summary>
	/// メニュー作成.
	/// </summary>
	public override void
	OnCreate( string title, UILayer lyr = UILayer.LAYER_REAR )
	{
		DecidePutInfo( title, lyr );
		
		// メニュールート.
		menuRoot.name = "SerialCodeInputMenuRoot";
		
		// 背景.
		UILayoutSprite	layoutBack = new UILayoutSprite(
												UILayer.LAYER_MIDDLE,
												"etc_bg",
												0, 0,
												false );
		layoutBack.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject		objBack = UIManager.Instance.CreateSprite( layoutBack );
		
		menuRoot.transform.parent = objBack.transform.parent;
		menuRoot.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		menuRoot.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		UIManager.RelateParentChild( menuRoot, objBack );
		
		// ヘッダ.
		int posSprX = 62;
		int posSprY = 99;
		UILayoutSprite	layoutTitle = new UILayoutSprite(
												UILayer.LAYER_MIDDLE,
												"com_prt_title_base",
												posSprX, posSprY,
												true );
		layoutTitle.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objTitleSpr = UIManager.Instance.CreateSprite( layoutTitle );
		UIManager.RelateParentChild( menuRoot, objTitleSpr );						
		
		int posTitleX = 270;
		int posTitleY = 124;
		
		UILayoutLabel layoutTitleLabel = new UILayoutLabel( 
											UILayer.LAYER_MIDDLE,
											SysMsgManager.GetMsg( E_SYS_MSG.CMD_LABEL_SONOTA_SERIAL ),
											24,
											posTitleX,
											posTitleY,
											UILabelEffect.OUTLINE,
											Color.white );
		GameObject objTitleLabel = UIManager.Instance.CreateLabel( layoutTitleLabel );
		UIManager.RelateParentChild( menuRoot, objTitleLabel );
		
		// 枠
		int posBaseX = 0;
		int posBaseY = 237;
		int baseWidth = 540;
		int baseHeight = 232;
		
		UILayoutSprite	layoutBase = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"etc_win_code",
			posBaseX + baseWidth/2, posBaseY + baseHeight/2,
			baseWidth, baseHeight,
			false );
		// objBase first holds the code frame, which becomes the parent of the input label below.
		// It is reassigned to the caution frame later, so the field ends up pointing there.
		objBase = UIManager.Instance.CreateSprite( layoutBase, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, objBase );
		
		int posInputLabelX = 78;
		int posInputLabelY = 265;
		
		string inputLabel = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_INPUT );
		UILayoutLabel layoutInputLabel = new UILayoutLabel( UILayer.LAYER_FRONT, inputLabel, 24, posInputLabelX, posInputLabelY);
		layoutInputLabel.uiPivot = UIWidget.Pivot.Left;
		GameObject objInputLabel = UIManager.Instance.CreateLabel( layoutInputLabel );
		UILabel inputLabelUILabel = objInputLabel.GetComponent<UILabel>();
		inputLabelUILabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( objBase, objInputLabel );
		
		int inputX = 26;
		int inputY = 295;
		int inputWidth = 488;
		int inputHeight = 54;
		int inputSize = 20;
		
		UILayoutInputForm layoutInput = 
			new UILayoutInputForm( UILayer.LAYER_FRONT, strUserID, 24, "com_win_textarea_1", inputX + inputWidth/2, inputY + inputHeight/2, inputWidth, inputHeight, true );

		// The Alphanumeric validation and the ASCII-capable keyboard limit what can be typed, but
		// ProcessSerialCode still checks the text itself before sending.
		m_objInputForm = UIManager.Instance.CreateInputForm( layoutInput, null, inputSize, UIInput.KeyboardType.ASCIICapable, UIInput.Validation.Alphanumeric, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, m_objInputForm );
		
		// 決定ボタン.
		int posBtnX = 192;
		int posBtnY = 374;
		int width = 156;
		int height = 64;
		
		GameObject objButton = null;
		
		// PushCode is found by name on this object.
		UILayoutButton layoutButton = new UILayoutButton( UILayer.LAYER_MIDDLE, "com_btn_ys_00", gameObject, "PushCode",
		                                                 posBtnX + width/2, posBtnY+height/2, width, height, E_SE.CMN_CHOICE );
		
		layoutButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		
		objButton = UIManager.Instance.CreateButton( layoutButton, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild( animeRoot, objButton );

		int labelPosX = 0;
		int labelPosY = 0;
		string label = SysMsgManager.GetMsg( E_SYS_MSG.BTN_CONFIRM );
		int labelFontSize = 28;
		UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                              label,
		                                              labelFontSize, labelPosX, labelPosY, UILabelEffect.OUTLINE, Color.black);
		layoutLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject objLabel = UIManager.Instance.CreateLabel( layoutLabel, objButton );
		UILabel uiLabel = objLabel.GetComponent<UILabel>();
		uiLabel.color = UIManager.Instance.defaultWhite;
		
		// 警告一言紹介
		int posDescriptionBgX = 16;
		int posDescriptionBgY = 493;
		
		int DescriptionBgWidth = 508;
		int DescriptionBgHeight = 216;
		
		UILayoutSprite descriptionBg = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_win_hanyou",
			posDescriptionBgX + DescriptionBgWidth/2, posDescriptionBgY + DescriptionBgHeight/2,
			DescriptionBgWidth, DescriptionBgHeight,
			true );
		// Reuses the objBase field, so the caution label below is parented to this frame.
		objBase = UIManager.Instance.CreateSprite( descriptionBg, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, objBase );
		
		
		int posDescriptionLabelX = 70;
		int posDescriptionLabelY = 531;
		int descriptionWidth = 384;
		int descriptionHeight = 140;
		
		string descriptionText = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION );
		UILayoutLabel layoutDescriptionLabel = new UILayoutLabel( 
			UILayer.LAYER_FRONT,
			descriptionText,
			20,
			posDescriptionLabelX + descriptionWidth/2,
			posDescriptionLabelY + descriptionHeight/2,
			descriptionWidth, descriptionHeight  );
		
		layoutDescriptionLabel.uiPivot = UIWidget.Pivot.Center;
		
		GameObject objDescriptionLabel = UIManager.Instance.CreateLabel( layoutDescriptionLabel, null );
		UILabel descriptionLabelUILabel = objDescriptionLabel.GetComponent<UILabel>();
		descriptionLabelUILabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( objBase, objDescriptionLabel );
		
		// 戻るボタン作成.
		CreateBackBtn( "PushBack", menuRoot );
		
		// 待機状態にする
		menuRoot.SetActive( false );
		menuState = STATE.START;
	}
	
	/// <summary>
	/// Ignored outside NORMAL; otherwise it starts the close, which ends in CloseAnimeEnd.
	/// </summary>
	private void PushBack()
	{
		if( menuState != STATE.NORMAL )
			return;
		
		OnClose( ANIME.INVALID, "CloseAnimeEnd" );
	}
	
	/// <summary>
	/// 決定ボタン.
	/// </summary>
	private void PushCode()
	{
		// Only NORMAL accepts presses, so a confirm during the open or close animation is dropped.
		if( menuState != STATE.NORMAL )
			return;
		
		ProcessSerialCode();
	}
	
	/// <summary>
	/// シリアルコードで確認をしてサーバにリクエスト.
	/// </summary>
	private void ProcessSerialCode()
	{
		// The text is read from the UILabel under the UIInput, the same way the retry path reads
		// it.
		UIInput uiInput = m_objInputForm.GetComponentInChildren<UIInput>();
		UILabel inputLabel = uiInput.GetComponentInChildren<UILabel>();
		// Every rejection below shows a confirm dialog and returns before any fade or request.
		// Empty input gets its own message.
		if( inputLabel.text == string.Empty )
		{
			UIManager.Instance.CreateOtherMenuConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION_NOINPUT ) );
			return ;
		}
		
		// Text longer than 20 characters is rejected as incorrect; a 21-character paste, for
		// example, stops here.
		if( inputLabel.text.Length <= 0 || 20 < inputLabel.text.Length )
		{
			UIManager.Instance.CreateOtherMenuConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION_NOTCORRECT ) );
			return ;
		}
		
		// U+FF61 to U+FF9F is the halfwidth katakana block, and a single such character rejects
		// the whole code.
		var kanaReg = new System.Text.RegularExpressions.Regex("[\uFF61-\uFF9F]");
		var kanaResult = kanaReg.IsMatch( inputLabel.text );
		if( kanaResult )
		{
			UIManager.Instance.CreateOtherMenuConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION_NOTCORRECT ) );
			return ;
		}
		
		//半角カタカナはバイトチェックで抜けられるので、カタカナも除く
		System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding( "Shift_JIS" );
		// In Shift_JIS, ASCII characters take one byte and full-width characters take two, so a
		// byte count equal to the length means every character is single-byte. Halfwidth katakana
		// are also single-byte, which is why the regex above is needed.
		int iByteCnt = sjisEnc.GetByteCount (inputLabel.text);
		
		if( iByteCnt != inputLabel.text.Length ) 
		{
			UIManager.Instance.CreateOtherMenuConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION_NOTCORRECT ) );
			return ;
		}
		
		// The fade-out covers the request, and both callbacks fade back in.
		UIManager.Instance.FadeOut( -1.0f, 0.5f );

		// The success and error callbacks are passed as delegates, and the retry path reuses the
		// same pair.
		NetUtil.Serial( inputLabel.text, CB_PRESENTS_SERIAL_INPUT_SUCCESS, CB_PRESENTS_SERIAL_INPUT_ERROR );			
	}
	
	/// <summary>
	/// Runs after a successful request: it fades in, passes the response to
	/// NetUtil.CB_SERIAL_SUCCESS, then shows the success message. It always returns true.
	/// </summary>
	public bool CB_PRESENTS_SERIAL_INPUT_SUCCESS( Proto _proto, object _param )
	{		
		UIManager.Instance.FadeIn( -1.0f );
		
		NetUtil.CB_SERIAL_SUCCESS( _proto, _param );
		
		UIManager.Instance.CreateOtherMenuConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CORRECT ) );
		
		return true;
	}
	
	public bool CB_PRESENTS_SERIAL_INPUT_ERROR( Proto _proto, object _param )
	{
		UIManager.Instance.FadeIn( -1.0f );
		
		// A null _param gives a null jpack, which falls through to the retry branch.
		JSONPack jpack = (JSONPack)_param;
		// シリアルコードが不正
		if( jpack != null && jpack.m_result == 30 )
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION_NOTCORRECT ) );
		}
		// シリアルコードがつかわれている
		else if( jpack != null && jpack.m_result == 31 )
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION_USED ) );
		}
		// シリアルコードの有効期間を過ぎている
		else if( jpack != null && jpack.m_result == 32 )
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION_EXPILE ) );
		}
		// 重複している
		else if( jpack != null && jpack.m_result == 33)
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_CAUTION_OVERLAP ) );
		}
		else
		{
			NetErrorDialog.RetryYesNoDialog( jpack, ResultNetErrorSerialInputYesNo );
		}
		// Whichever dialog was shown, the return value comes from NetUtil.CB_PROTO_FAILED.
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}
	
	/// <summary>
	/// NetErrorYesNoリトライの後処理.
	/// </summary>
	private void
	ResultNetErrorSerialInputYesNo( bool isYes )
	{
		// Yes fades out and resends the field's current text with the same callbacks, so another
		// failure comes back through the error callback. No leaves this menu by requesting the
		// start scene.
		if( isYes == true )
		{
			UIManager.Instance.FadeOut( -1.0f, 0.5f );

			UIInput uiInput = m_objInputForm.GetComponentInChildren<UIInput>();
			UILabel inputLabel = uiInput.GetComponentInChildren<UILabel>();
			NetUtil.Serial( inputLabel.text, CB_PRESENTS_SERIAL_INPUT_SUCCESS, CB_PRESENTS_SERIAL_INPUT_ERROR );
			return ;
		}
		else
		{
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
		}
	}
	
	/// <summary>
	/// メニュー非アクティブ化.
	/// </summary>
	public override void
	DeactiveMenu()
	{
		// Only the menu root is destroyed, and the state goes back to START, so a new OnCreate
		// opens the menu from the beginning.
		menuState = STATE.START;
		GameObject.Destroy( menuRoot );
		menuRoot = null;
	}
	
	/// <summary>
	/// 戻るボタン押下(閉).
	/// </summary>
	protected override void
	CloseAnimeEnd()
	{
		// Turns UI event notification on and sets CLOSE, which OnUpdate reports as RETCODE.CLOSE.
		UIManager.SetEventNotification( true );
		menuState = STATE.CLOSE;
	}
	
	/// <summary>
	/// 更新処理.
	/// </summary>
	public new RETCODE
	OnUpdate()
	{
		// START calls OnOpen each frame, NORMAL does nothing because input arrives through button
		// callbacks, and CLOSE returns RETCODE.CLOSE. Every other state returns START.
		RETCODE ret	= RETCODE.START;
		switch( menuState )
		{
		case STATE.START:
			OnOpen( ANIME.START );
			break;
		case STATE.NORMAL:
			break;
		
		case STATE.CLOSE:
			ret = RETCODE.CLOSE;
			break;
		
		default:
			break;
		}
		return( ret );
	}
}

/*
 * Runs a friend search screen: it builds the layout once, takes a numeric player id, sends a
 * search request and then either reports an existing relationship or offers to send a friend
 * request. OnUpdate drives a state machine: START rebuilds the input form and opens the menu,
 * NORMAL waits for an image download and then updates the yes/no dialog, and CLOSE reports that
 * the menu is done. The search success callback and OnUpdate share isAssetBundleLoading. The
 * callbacks, the dialog and the request code all read entry 0 of DataManager.GetVFriend() as the
 * found player. OnCreate must run before OnUpdate, because it creates objYesNoDlg and
 * m_objInputForm.
 */
using UnityEngine;

// フレンド検索
public class FriendMenuSearch : OtherMenuUIBase
{
	//---------------------

	// 招待コードウィンドウベース
	GameObject objBase;

	// 招待コードフォーム
	GameObject m_objInputForm;

	// ユーザー検索の結果
	string strUserID;

	// フレンド申請のダイアログ
	ApprovalYesNoDialog objYesNoDlg;

	/// <summary>
	/// Set true by the search success callback once the image load has started. While it is true,
	/// OnUpdate polls ResourceManager.IsBusy() and does not update the dialog; when loading
	/// finishes, OnUpdate opens the dialog and clears the flag.
	/// </summary>
	bool isAssetBundleLoading;

	//---------------------
	// 帳票系
	Color colorCode = new Color( 0.576470592f, 0.19215687f, 0f, 1f );

	//---------------------

	// フレンド検索結果
	public enum FriendSearchRETCODE
	{
		/// <summary>
		/// START and NORMAL share the value 0, so they compare equal; SEARCH is 1, BACK 2,
		/// MAX_RETCODE 3, and INVALID is -1.
		/// </summary>
		START = 0,
		NORMAL		= 0,
		SEARCH,
		BACK,
		MAX_RETCODE,
		INVALID = -1,
	}

	//---------------------

	// 作成
	public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_REAR )
	{
		DecidePutInfo( title, lyr );

		UIManager Instance = UIManager.Instance;

		// 背景
		UILayoutSprite LayoutBG = new UILayoutSprite( UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false );
		LayoutBG.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject bg = UIManager.Instance.CreateSprite( LayoutBG, null, UISprite.Type.Simple );
			
		// menuRoot is moved under the background's parent, and then the background becomes a child
		// of menuRoot. Hiding menuRoot later therefore hides the background too.
		menuRoot.transform.parent = bg.transform.parent;
		menuRoot.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		menuRoot.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		UIManager.RelateParentChild( menuRoot, bg );

		// タイトルベース
		int nBaseX = 62;
		int nBaseY = 99;
		UILayoutSprite LayoutTitleBG = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_title_base", nBaseX, nBaseY, true );
		LayoutTitleBG.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject titleBg = UIManager.Instance.CreateSprite( LayoutTitleBG, null, UISprite.Type.Simple );
		UIManager.RelateParentChild( menuRoot, titleBg );

		// タイトル文字
		int nTitleX = 270;
		int nTitleY = 124;
		UILayoutLabel LayoutTitleLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_FRIEND_FIND ), 24, nTitleX, nTitleY, UILabelEffect.OUTLINE, Color.white );
		GameObject titleLabel = UIManager.Instance.CreateLabel( LayoutTitleLabel );
		UIManager.RelateParentChild( menuRoot, titleLabel );

		//==基本ウィンドウ, ウィンドウ表示用==
		int nBasePosX = 16;
		int nBasePosY = 288;
		int nBaseWidth = 508;
		int nBaseHeight = 388;

		// 基本ウィンドウ
		UILayoutSprite LayoutBaseInfo = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_win_hanyou", nBasePosX + ( nBaseWidth / 2 ), nBasePosY + ( nBaseHeight / 2 ), nBaseWidth, nBaseHeight, false );
		LayoutBaseInfo.uiAtlas = Instance.UICommonAtlas;
		objBase = UIManager.Instance.CreateSprite( LayoutBaseInfo, null, UISprite.Type.Sliced );
		// The window goes under animeRoot, and the two explanatory labels below become children of
		// objBase rather than of animeRoot.
		UIManager.RelateParentChild( animeRoot, objBase );

		// ラベル　フレンド検索
		int nBasePosLabelX = 36;
		int nBasePosLabelY = 313;
		int nBaseLabelWidth = 466;
		int nBaseLabelHeight = 44;
		UILayoutSprite LayoutBaseMidasiInfo = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_win_hanyou_midasi", nBasePosLabelX, nBasePosLabelY, nBaseLabelWidth, nBaseLabelHeight, false );
		LayoutBaseMidasiInfo.uiAtlas = Instance.UICommonAtlas;
		LayoutBaseMidasiInfo.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject baseMidasiLabelObj = UIManager.Instance.CreateSprite( LayoutBaseMidasiInfo, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, baseMidasiLabelObj );

		// ラベル　フレンド検索
		int nMessagePosLabelX = 73;
		int nMessagePosLabelY = 321;
		int nMessageLabelWidth = 392;
		int nMessageLabelHeight = 28;
		// With the Center pivot, the position is the middle of the 392x28 box: 73+196=269,
		// 321+14=335.
		UILayoutLabel LayoutMessageName = new UILayoutLabel( UILayer.LAYER_MIDDLE , SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_FRIEND_FIND ), 28, nMessagePosLabelX + ( nMessageLabelWidth / 2 ), nMessagePosLabelY + ( nMessageLabelHeight / 2 ), nMessageLabelWidth, nMessageLabelHeight );
		LayoutMessageName.uiPivot = UIWidget.Pivot.Center;
		GameObject MessageNameObj = UIManager.Instance.CreateLabel( LayoutMessageName );
		UILabel MessageNameLabel = MessageNameObj.GetComponent<UILabel>();
		MessageNameLabel.color = colorCode;
		UIManager.RelateParentChild( animeRoot, MessageNameObj );

		// ラベル　ユーザーを検索しよう
		int nMessageLabelPosX = 66;
		int nMessageLabelPosY = 397;
		string Message = SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH );
		UILayoutLabel LayoutFriendName = new UILayoutLabel( UILayer.LAYER_FRONT, Message, 24, nMessageLabelPosX, nMessageLabelPosY );
		LayoutFriendName.uiPivot = UIWidget.Pivot.Left;
		GameObject friendNameObj = UIManager.Instance.CreateLabel( LayoutFriendName );
		UILabel friendNameLabel = friendNameObj.GetComponent<UILabel>();
		friendNameLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( objBase, friendNameObj );

		// ラベル　必ず、ちゃんとユーザーに確認をする
		int nAttentionPosX = 110;
		int nAttentionPosY = 525;
		string Attention = SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH_ATENTION );
		UILayoutLabel LayoutAttention = new UILayoutLabel( UILayer.LAYER_FRONT , Attention, 20, nAttentionPosX, nAttentionPosY );
		LayoutAttention.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject AttentionObj = UIManager.Instance.CreateLabel( LayoutAttention );
		UILabel AttentionLabel = AttentionObj.GetComponent<UILabel>();
		AttentionLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( objBase, AttentionObj );

		// 入力するための型
		// 個別で設定しておく.
		int nFormX = 106;
		int nFormY = 452;
		int nFormWidth = 328;
		int nFormHeight = 54;
		int nFormFontSize = 10;
		// The form starts with empty text. The typed id is later read from the form's label, not
		// from this field.
		strUserID = string.Empty;
		UILayoutInputForm LayoutInputForm = new UILayoutInputForm( UILayer.LAYER_MIDDLE, strUserID, 24, "com_win_hanyou_midasi", nFormX + ( nFormWidth / 2 ), nFormY + ( nFormHeight / 2 ),
															       nFormWidth, nFormHeight );
		// The number pad and integer validation limit entry to integer text.
		// bCheckValidStringToUINT still rejects values too large for uint.
		m_objInputForm = UIManager.Instance.CreateInputForm( LayoutInputForm, null, (int)nFormFontSize, UIInput.KeyboardType.NumberPad, UIInput.Validation.Integer, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, m_objInputForm );

		// 検索ボタン
		int nButtonPosX = 192;
		int nButtonPosY = 593;
		int nButtonWidth = 156;
		int nButtonHeight = 64;
		GameObject buttonObj = null;
		// Pressing the button sends the message "PushCode" to this gameObject and plays
		// CMN_CHOICE. Its center is 192+78=270, 593+32=625.
		UILayoutButton LayoutObjectSearchBtn = new UILayoutButton( UILayer.LAYER_MIDDLE, "com_btn_ys_00", base.gameObject, "PushCode", nButtonPosX + ( nButtonWidth / 2 ), nButtonPosY + ( nButtonHeight / 2 ), nButtonWidth, nButtonHeight, E_SE.CMN_CHOICE );
		LayoutObjectSearchBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		buttonObj = UIManager.Instance.CreateButton( LayoutObjectSearchBtn, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, buttonObj );

		int nPosLabelX = 0;
		int nPosLabelY = 0;
		string Label = SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_FRIEND_FIND );
		int nFontLabelSize = 24;
		UILayoutLabel LayoutObjectLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, Label, nFontLabelSize, nPosLabelX, nPosLabelY, UILabelEffect.OUTLINE, Color.black );
		LayoutObjectLabel.uiPivot = UIWidget.Pivot.Center;
		// The label is parented to the button at 0,0 with a Center pivot, so it sits in the middle
		// of the button.
		GameObject buttonObjLabelObj = UIManager.Instance.CreateLabel( LayoutObjectLabel, buttonObj );
		UILabel buttonObjLabel = buttonObjLabelObj.GetComponent<UILabel>();
		buttonObjLabel.color = UIManager.Instance.defaultWhite;

		// 戻るボタン	 
		CreateBackBtn( "PushBack", menuRoot );

		// ダイアログ
		objYesNoDlg = base.gameObject.GetComponent<ApprovalYesNoDialog>();
		if( objYesNoDlg == null )
		{
			objYesNoDlg = base.gameObject.AddComponent<ApprovalYesNoDialog>();
		}
		// The menu stays hidden in the START state until OnUpdate rebuilds the form and calls
		// OnOpen.
		menuRoot.SetActive( false );
		menuState = MenuBase.STATE.START;
	}

	//----------------------------------------------------------------------------

	// 入力フォームのリメイク作成
	void RemakeInputForm(  )
	{
		//-----------------------
		// 検索用.
		// 削除.
		if( null != m_objInputForm )
		{
			// Unity's Destroy takes effect at the end of the frame, and the replacement form is
			// created right away in the same frame.
			Destroy( m_objInputForm );
		}
		// 作り直し.
		// 入力するための型.
		// 個別で設定しておく.
		int nFormX = 106;
		int nFormY = 452;
		int nFormWidth = 328;
		int nFormHeight = 54;
		int nFormFontSize = 10;
		// Resetting to empty means each opening of the menu starts with a blank field.
		strUserID = string.Empty;
		UILayoutInputForm LayoutInputForm = new UILayoutInputForm( UILayer.LAYER_MIDDLE, strUserID, 24, "com_win_hanyou_midasi", nFormX + ( nFormWidth / 2 ), nFormY + ( nFormHeight / 2 ),
															       nFormWidth, nFormHeight );
		m_objInputForm = UIManager.Instance.CreateInputForm( LayoutInputForm, null, (int)nFormFontSize, UIInput.KeyboardType.NumberPad, UIInput.Validation.Integer, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, m_objInputForm );
		//-----------------------
	}

	// 戻る
	void PushBack()
	{
		// Presses are ignored unless the state is NORMAL.
		if( menuState == MenuBase.STATE.NORMAL )
		{
			// CloseAnimeEnd sets the state to CLOSE, which OnUpdate then returns as RETCODE.CLOSE.
			OnClose( MenuBase.ANIME.INVALID, "CloseAnimeEnd" );
		}
	}

	// 検索
	void PushCode()
	{
		if( menuState == MenuBase.STATE.NORMAL )
		{
			//-----------------------
			// 検索用.
			ProcessSerachFriend();
			//-----------------------
		}
	}

	// str(比較値)がuintに収まるかどうか確認する.
	// true		収まる
	// false	収まらない
	bool bCheckValidStringToUINT( string str )
	{
		// uint.MaxValue is 4294967295, which has 10 digits. Shorter strings always fit and longer
		// ones never do. Strings of equal length are compared digit by digit from the left.
		if( (uint.MaxValue.ToString().Length) > str.Length )
		{
			return true;
		}
		if( (uint.MaxValue.ToString().Length) < str.Length )
		{
			return false;
		}

		// bFlg ends the loop at the first digit that differs, and bRet holds the verdict. If all
		// 10 digits match, bRet stays false, so "4294967295" itself is rejected.
		bool bFlg = true;
		bool bRet = false;
		// uint.MaxValueの文字数分ループ
		int i = 0;
		for ( i = 0; i < uint.MaxValue.ToString().Length; i++ )
		{
			// 検索する招待コードがuintの最大値より、小さい場合.
			// true
			if( int.Parse( string.Format( "{0}", uint.MaxValue.ToString()[i] ) ) > int.Parse( string.Format( "{0}", str[i] ) ) )
			{
				bFlg = false;
				bRet = true;
			}
			else if( int.Parse( string.Format( "{0}",  uint.MaxValue.ToString()[i] ) ) < int.Parse( string.Format( "{0}", str[i] ) ) )
			{
				bFlg = false;
				bRet = false;
			}

			if( false == bFlg )
			{
				break;
			}
		}

		return bRet;
	}

	//-----------------------
	// フレンド検索.
	void ProcessSerachFriend()
	{
		// The entered text is taken from the UILabel inside the UIInput.
		UIInput input = m_objInputForm.GetComponentInChildren<UIInput>();
		UILabel txt = input.GetComponentInChildren<UILabel>();

		// Empty input shows the same error as input that is too long.
		if( txt.text == string.Empty )
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_00 ), null );
			return;
		}

		// DB側.
		// bigintで持ってるらしい..
		// uint型に収めない文字数.
		if( false == bCheckValidStringToUINT( txt.text ) )
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_00 ), null );
			return;
		}

		// An id of zero (for example "0" or "000") and the player's own id are rejected before any
		// request is sent.
		uint friend_id = uint.Parse( txt.text );
		if( friend_id == DataManager.GetVPlayer().PlayerID || 0 == friend_id )
		{
			// 自分の検索も同様.
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_03 ), null );
			return;
		}

		//------------------------------------------

		// フェードアウト.
		UIManager.Instance.FadeOut( -1.0f );

		// 検索
		NetUtil.FriendSearch( friend_id, CB_FRIEND_SEARCH_PLAYER_SUCCESS, CB_FRIEND_SEARCH_PLAYER_ERROR );
	}

	// プロトコル：フレンド検索：成功
	public bool CB_FRIEND_SEARCH_PLAYER_SUCCESS( Proto _proto, System.Object _param )
	{
		// NetUtil handles the response first. Friend entry 0 is then treated as the player that
		// was found.
		NetUtil.CB_FRIEND_SEARCH_SUCCESS( _proto, _param );

		VFriend FriendInfo = DataManager.GetVFriend().GetData( 0 );

		//-------------------------
		// すでに申請をしてる場合.
		if( true == FriendInfo.GetRequestF() )
		{
			// The flags are checked in this order: request already sent, request already received,
			// already friends. The first one that is true decides the message.
			UIManager.Instance.FadeIn( -1.0f );
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUESTED ), null );
		}
		//-------------------------
		// すでに申請を受けてる場合.
		else if( true == FriendInfo.GetApprovalF() )
		{
			UIManager.Instance.FadeIn( -1.0f );
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH_APPROVALED ), null );
		}
		//-------------------------
		// すでにフレンドの場合.
		else if( true == FriendInfo.GetFriendF() )
		{
			UIManager.Instance.FadeIn( -1.0f );
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_REQUEST_DONE_ERROR2 ), null );
		}
		//-------------------------
		else
		{
			//-------------------------
			// 自分のフレンドじゃないので、フレンド申請の申請画像をダウンロードしておく.
			string MitamaAssetName = MitamaUtil.GetMitama_S_FileName( DataManager.GetVFriend().GetData( 0 ).GetFriendMitamaID() );
			// The found player's image is requested so the request dialog can show it. OnUpdate
			// opens that dialog after ResourceManager finishes.
			AtlasManager.Instance.RequestResourceLoadAsync( MitamaAssetName, AtlasManager.ResourceType.TEXTURE );
			// 画像データをダウンロード.
			ResourceManager.Instance.StartLoad( false );
			// The screen stays faded out until OnUpdate opens the dialog and fades in.
			isAssetBundleLoading = true;
			//-------------------------

		}
		// Returns true in every branch.
		return true;
	}

	// プロトコル：フレンド検索：失敗.
	public bool CB_FRIEND_SEARCH_PLAYER_ERROR( Proto _proto, System.Object _param )
	{
		// The fade-in runs before either dialog is shown.
		UIManager.Instance.FadeIn( -1.0f );

		JSONPack response = (JSONPack)_param;
		// Result code 5 shows the same message as invalid input. Any other failure, including a
		// null response, offers a retry.
		if( true == ( response != null && response.m_result == 5 ))
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_00), null );
		}
		else
		{
			// 再度通信をやるかどうか
			NetErrorDialog.RetryYesNoDialog( response, ResultNetErrorSearchYesNo );
		}
		// The value from NetUtil's generic failure handler becomes this callback's return value.
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	// 再試行確認：通信：検索.
	void ResultNetErrorSearchYesNo( bool isYes )
	{
		if( isYes == true )
		{
			UIInput input = m_objInputForm.GetComponentInChildren<UIInput>();
			UILabel txt = input.GetComponentInChildren<UILabel>();
			// The id is parsed again from the label's current text, not from a stored value.
			uint friend_id = uint.Parse( txt.text );

			// フェードアウト.
			UIManager.Instance.FadeOut( -1.0f );

			// 検索
			NetUtil.FriendSearch( friend_id, CB_FRIEND_SEARCH_PLAYER_SUCCESS, CB_FRIEND_SEARCH_PLAYER_ERROR );
		}
		else
		{
			// Declining the retry leaves the menu and changes the scene to ST_START.
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START );
		}
	}

	//-----------------------
	// フレンド申請.
	void CallbackFriendRequestYesNo( bool isYes )
	{
		// Answering no sends nothing. The dialog is closed through its own update in OnUpdate.
		if( isYes == true )
		{
			// プロトコルから
			ProcessRequestFriend();
		}
	}

	// プロトコル_フレンド申請.
	void ProcessRequestFriend()
	{
		// The target id comes from the stored search result, friend entry 0.
		VFriend FriendInfo = DataManager.GetVFriend().GetData( 0 );
		// フレンドID
		// 検索をしていないとここは通らない、つまり値が0以外が決まっている.
		uint DataIDString = FriendInfo.GetFriendPlayerID();

		// フェードアウト.
		UIManager.Instance.FadeOut( -1.0f );

		// 申請
		if( !NetUtil.FriendRequest( DataIDString , CB_FRIEND_REQUEST_SUCCESS, CB_FRIEND_REQUEST_ERROR ) )
		{
			// No callback comes when the request is not sent, so the screen is faded back in here.
			UIManager.Instance.FadeIn( -1.0f );
		}
	}

	// プロトコル：フレンド申請：成功
	public bool CB_FRIEND_REQUEST_SUCCESS( Proto _proto, System.Object _param )
	{
		// The fade-in happens first, then NetUtil processes the response, then the success message
		// is shown.
		UIManager.Instance.FadeIn( -1.0f );
		NetUtil.CB_FRIEND_REQUEST_SUCCESS( _proto, _param );
		UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_REQUEST_DONE ), null );

		return true;
	}

	// プロトコル：フレンド申請：失敗.
	public bool CB_FRIEND_REQUEST_ERROR( Proto _proto, System.Object _param )
	{
		UIManager.Instance.FadeIn( -1.0f );

		JSONPack response = (JSONPack)_param;
		// Result codes 20, 21, 14 and 15 each show a fixed message; code 21 reuses the
		// already-friends message from the search path. Any other code, or a null response, offers
		// a retry.
		if( response != null && response.m_result == 20)
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_REQUEST_DONE_ERROR ), null );
		}
		else if( response != null && response.m_result == 21)
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_REQUEST_DONE_ERROR2 ), null );
		}
		else if( response != null && response.m_result == 14)
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_01 ), null );
		}
		else if( response != null && response.m_result == 15)
		{
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_02 ), null );
		}
		else
		{
			// 再度通信をやるかどうか
			NetErrorDialog.RetryYesNoDialog( response, ResultNetErrorRequestYesNo );
		}
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	// 再試行確認：通信：申請.
	void ResultNetErrorRequestYesNo( bool isYes )
	{
		if( isYes == true )
		{
			// A retry sends the same request as ProcessRequestFriend, again using friend entry 0.
			VFriend FriendInfo = DataManager.GetVFriend().GetData( 0 );
			// フレンドID
			// 検索をしていないとここは通らない、つまり値が0以外が決まっている.
			uint DataIDString = FriendInfo.GetFriendPlayerID();

			// フェードアウト.
			UIManager.Instance.FadeOut( -1.0f );

			// 申請
			if( !NetUtil.FriendRequest( DataIDString , CB_FRIEND_REQUEST_SUCCESS, CB_FRIEND_REQUEST_ERROR ) )
			{
				// No callback comes when the request is not sent, so the screen is faded back in here.
				UIManager.Instance.FadeIn( -1.0f );
			}
		}
	}
	//-----------------------
	// メニューの終了処理
	public override void DeactiveMenu()
	{
		// もともと設定されていた状態を設定
		menuState			= MenuBase.STATE.START;
		// Returning to START makes the next OnUpdate rebuild the input form and reopen the menu.
		menuRoot.SetActive( false );
	}


	/// クローズアニメが終了した時に呼ばれる関数
	protected override void CloseAnimeEnd()
	{
		// event notifyON
		UIManager.SetEventNotification( true );

		// OnUpdate picks up the CLOSE state on its next call and returns RETCODE.CLOSE.
		menuState = MenuBase.STATE.CLOSE;
	}


	// 更新
	public MenuBase.RETCODE OnUpdate()
	{
		// Unless the state is CLOSE, START is returned, and the caller keeps the menu running.
		MenuBase.RETCODE ret = MenuBase.RETCODE.START;


		switch( menuState )
		{
			case MenuBase.STATE.START:
				// This branch runs on every update while the state is START. It rebuilds the form
				// with empty text before the open animation.
				RemakeInputForm();
				OnOpen( ANIME.START );
				break;
			case MenuBase.STATE.NORMAL:
				// assetbundleのダウンロードを待つ
				if( isAssetBundleLoading ) 
				{
					// ダウンロードが終わったら
					if( ResourceManager.Instance.IsBusy() == false ) 
					{
						// The dialog receives friend entry 0 as its data and
						// CallbackFriendRequestYesNo as its answer handler.
						objYesNoDlg.OnCreate( SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_REQUEST_TITLE)
						                     ,SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST)
						                     ,SysMsgManager.GetMsg(E_SYS_MSG.BTN_YES)
						                     ,SysMsgManager.GetMsg(E_SYS_MSG.BTN_NO), CallbackFriendRequestYesNo, DataManager.GetVFriend().GetData( 0 ), true, UILayer.LAYER_FRONT );
						objYesNoDlg.OnOpen( MenuBase.ANIME.START );
						// This fade-in matches the fade-out started in ProcessSerachFriend before
						// the search.
						UIManager.Instance.FadeIn( -1.0f );

						isAssetBundleLoading	= false;
					}
				}
				else
				{
					// ダイアログ更新
					if( MenuBase.RETCODE.CLOSE == objYesNoDlg.OnUpdate() )
					{
						// 終了させる.
						objYesNoDlg.DeactiveMenu();
					}
				}
				break;
			case MenuBase.STATE.CLOSE:
				// Only this state makes OnUpdate report CLOSE to its caller.
				ret = MenuBase.RETCODE.CLOSE;
				break;
		}
		
		return ret;
	}
}

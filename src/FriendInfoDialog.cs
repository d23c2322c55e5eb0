/*
 * Builds and runs a friend detail popup on top of a darkened screen: OnCreate stores the friend,
 * lays out the frame, labels, title, buttons and card art, then makes sure an ApprovalYesNoDialog
 * component exists for later delete confirmation. Favorite and delete buttons start NetUtil
 * requests under a fade; the success handlers report through callbackFunc (true for delete, false
 * for favorite) and close. The error handlers offer a retry, or close and go back to the start
 * scene. OnUpdate must be pumped each frame so the nested confirm dialog can update and the closed
 * menu can be torn down.
 */
using System;
using UnityEngine;

/** 
 * @file  FriendInfoDialog.cs
 * @brief フレンド情報ダイアログクラス
 * @note  フレンド情報ダイアログ（フレンド削除・お気に入り登録Yes/No）
 *        MenuBaseクラスを継承。
 *        ・Scene起動時およびMenu処理で使用します。
 */

/** @class  FriendInfoDialog
 *  @brief  フレンド情報ダイアログ
 *  @note   アイテム情報メニュー基底クラスMenuBaseをEditorのプレハブにアタッチしてSceneで使用
 */
public class FriendInfoDialog : MenuBase
{	
	#region FriendInfoDialog変数

	/** フレンド情報ダイアログ用コールバック */
	public delegate void FriendInfoCallbackFunc(bool isDelete);			// コールバック関数定義

	/*
	 *	 固定値
	 */
	protected const int	defaultFontLine = 3;	//!< フォントの高さ
	
	/// <summary>
	/// Screen position of the back button; CreateBackBtn casts both members to int.
	/// </summary>
	private enum E_LAYOUT
	{
		BACK_BTN_X			= 0,
		BACK_BTN_Y			= 96		//戻るボタン矩形
	};

	/*
	 * 内部変数
	 */
	protected int newLineNum;
	/// <summary>
	/// Result callback: given true after a removal succeeds and false after a favorite change
	/// succeeds; DeactiveMenu sets it to null.
	/// </summary>
	protected FriendInfoCallbackFunc callbackFunc;		/* コールバック関数 */
	/// <summary>
	/// Close notification; OnClose always calls it with false, so it also fires after every
	/// successful request, since those close the dialog.
	/// </summary>
	protected FriendInfoCallbackFunc callbackClose;		/* コールバック関数 */
	/// <summary>
	/// Full-screen dim mask from CreateMask; it is created with no parent, so OnClose destroys it
	/// separately from menuRoot.
	/// </summary>
	protected GameObject			 bgMsk;				/* 背景マスク */
	// 個別情報画面
	protected bool					isDispMitamaInfo;

	// UI定義
	protected int defaultPutPosY		= 1;			// ここから下を描画するようにする＋１
	protected int fontOffsetY			= 2;			// フォントの下を定義

	/// <summary>
	/// Friend record that every builder and request reads; OnCreate sets it first, so nothing else
	/// may run before OnCreate.
	/// </summary>
	protected VFriend m_friend;
	/// <summary>
	/// Overwritten by both CreateDlgLabel and CreateTitle; because CreateTitle runs later in
	/// OnCreate, the title base sprite's depth is the value kept.
	/// </summary>
	protected int m_depth;			/* 基準深度 */

	// 全体メニュー用のオブジェクト
	private	MitamaInformation		mitamaInfo;			/* 情報画面 */
	/// <summary>
	/// Root of the card detail view while it is open; FinishMitamaInfoOutAnime destroys it and sets
	/// it to null.
	/// </summary>
	private GameObject				objMitamaInfo;		/* 魂情報 */
	/// <summary>
	/// Fetched or added in OnCreate after the layout is built; PushDeleteButton and OnUpdate assume
	/// it is already set.
	/// </summary>
	private ApprovalYesNoDialog		objApprovalDlg;		/* フレンド削除 */

	// フレンドApi用のアトラス
	private UIAtlas m_MitamaAtlas;			// 味方魂

	#endregion


	/// <summary>
	/// Builds the back button at BACK_BTN_X, BACK_BTN_Y with a top-left pivot and the common atlas,
	/// names it "BackBtn", and parents it only when parentObj is non-null. The callback is a method
	/// name string resolved on this gameObject.
	/// </summary>
	public GameObject CreateBackBtn( string CallcackFunc, GameObject parentObj = null )
	{
		/* バックボタンはボタン型のアニメを必ずしも使わないのでUIWidget型を使用 */
		UILayoutButton layoutButton = new UILayoutButton(
													UILayer.LAYER_FRONT,	// レイヤー
													"com_btn_back",			// ボタン配置スプライト
													gameObject,				// メニュー
													CallcackFunc,			// コールバック
													(int)E_LAYOUT.BACK_BTN_X,
													(int)E_LAYOUT.BACK_BTN_Y,
													E_SE.CMN_CHOICE,		// 効果音
													string.Empty );			// なし
		layoutButton.uiPivot = UIWidget.Pivot.TopLeft;
		
		UIAtlas uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		layoutButton.uiAtlas	= uiAtlas;
		
		GameObject backBtn = UIManager.Instance.CreateButton( layoutButton );
		backBtn.name = "BackBtn";
		if(parentObj != null)
		{
			UIManager.RelateParentChild( parentObj, backBtn );
		}

		return( backBtn );
	}

	#region FriendDialog用  UI作成

	/** ダイアログ表示用ラベル共通メソッド
	 *  @parame UILayer  生成したUI項目を表示するレイヤー
	 *  @return  -- なし --
	 */
	protected void CreateDlgLabel(UILayer lyr)
	{
		// Builds the static info block under animeRoot: player ID, card name and title, a 2x2 stat
		// grid and its values. It relies on DecidePutInfo having already set putPosX/putPosY and
		// created animeRoot.
		UIManager	uiMgr		= UIManager.Instance;

		GameObject	ret_gameObj = null;

		//################################################
		//### 名前の背景スプライト
		int spPutPosX	= 291;
		// Name plate base, drawn at fixed screen coordinates rather than relative to
		// putPosX/putPosY.
		int spPutPosY	= 338;
		int spWidth		= 210;
		int spHeight	= 26; 
		
		UILayoutSprite layoutSprite = new UILayoutSprite( lyr, 
														  "com_win_hanyou_numerical",
														  spPutPosX,
														  spPutPosY,
														  spWidth,
														  spHeight,
														  false );
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		layoutSprite.uiAtlas	= uiMgr.UICommonAtlas;
		
				// Each created object is reparented under animeRoot so the open/close animation
				// moves it with the window.
				ret_gameObj = UIManager.Instance.CreateSprite( layoutSprite, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, ret_gameObj );


		//################################################
		//### プレイヤーID
		int playerLabelPutPosX	= 309;
		// The player ID text comes from a system message format string filled with the friend's
		// player ID.
		int playerLabelPutPosY	= 335;
		int areaWidth		= 180;
		int fontSize		= 20;
		
		UILayoutLabel layoutLabel = new UILayoutLabel( lyr,
												 string.Format( SysMsgManager.GetMsg( E_SYS_MSG.FRIEND_PLAYER_ID ), m_friend.GetFriendPlayerID() ),
												 fontSize,
												 playerLabelPutPosX,
												 playerLabelPutPosY,
												 areaWidth,
												 fontSize );
		
				layoutLabel.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject friendLbl = UIManager.Instance.CreateLabel( layoutLabel );
		UILabel uiLabel = friendLbl.GetComponent<UILabel>();
		uiLabel.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild( animeRoot, friendLbl );
		
		
		//################################################
		//### 魂情報の背景
		UILayoutSprite mitamaBoad = new UILayoutSprite( lyr, "com_prt_friend_base_01",
													    putPosX + 12, 
													    putPosY + 94,
													    476,
													    179,
													    true );
		mitamaBoad.uiPivot = UIWidget.Pivot.TopLeft;
		
		// Card info board at putPosX+12, putPosY+94; with DecidePutInfo's values that is (32,
		// 372).
		GameObject mitamaBoadObj = UIManager.Instance.CreateSprite( mitamaBoad, null, UISprite.Type.Sliced );
		
		UISprite uiSprite = mitamaBoadObj.GetComponentInChildren<UISprite>();
		// The board's depth is stored as the base depth, and CreateTitle overwrites it later.
		m_depth = uiSprite.depth;

		UIManager.RelateParentChild( animeRoot, mitamaBoadObj );
		
		
		//################################################
		//### 魂の名前
		string mitamaName = DataManager.GetArrayMitama().GetName( m_friend.GetFriendMitamaID() );
		// Card name and title both look up the master data by the friend's card ID.
		int namePosX	= 168;
		int namePosY	= 409;
		areaWidth		= 216;
		fontSize		= 24;
		
		layoutLabel = new UILayoutLabel( lyr, mitamaName, fontSize, namePosX, namePosY, areaWidth, fontSize );
		
		layoutLabel.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject mitamaNameLbl = UIManager.Instance.CreateLabel( layoutLabel );
		UILabel mitamaNameLabel = mitamaNameLbl.GetComponent<UILabel>();
		mitamaNameLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( animeRoot, mitamaNameLbl );
		
		//################################################
		//### 魂のタイトル
		string mitamaTitle = DataManager.GetArrayMitama().GetTitle( m_friend.GetFriendMitamaID() );
		int titlePosX	= 168;
		int titlePosY	= 385;
		areaWidth		= 320;
		fontSize		= 20;
		
		layoutLabel = new UILayoutLabel( lyr, mitamaTitle, 24, titlePosX, titlePosY, areaWidth, fontSize );
		
		layoutLabel.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject mitamaTitleLbl	= UIManager.Instance.CreateLabel( layoutLabel );
		UILabel mitamaTitleLabel	= mitamaTitleLbl.GetComponent<UILabel>();
		mitamaTitleLabel.color		= UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild( animeRoot, mitamaTitleLbl );
		
		//################################################
		//### ステータス項目
				string[] mitamaStatus = {
						"com_status_00",	//レベル:4文字
						"com_status_02",	//体力:２文字
						"com_status_03",	//力：１文字
						"com_status_04",	//速さ:３文字
				};
		// Stat header sprites: index 1 and 3 drop one row (36 px) and index 2 and 3 move right by
		// 175, so the order is level (153,475), stamina (153,511), power (328,475), speed
		// (328,511).
		int statusPosX			= 153;
		int statusPosY			= 475;
		int statusWidth			= 92;
		int statusHeight		= 28;
		int statusDelta			= 175;
		int statusDeltaHeight	= 36;
		for( int i = 0 ; i < mitamaStatus.Length ; ++i )
		{
			UILayoutSprite mitamaStatusObj = 
						new UILayoutSprite( lyr, 
											mitamaStatus[i],
											statusPosX + ( i > 1 ? statusDelta : 0 ),
											statusPosY + ( statusDeltaHeight * (	i % 2 ) ),
											statusWidth,
											statusHeight,
											false );
			
					mitamaStatusObj.uiPivot = UIWidget.Pivot.TopLeft;
					mitamaStatusObj.uiAtlas = uiMgr.UICommonAtlas;
			
			GameObject ok = UIManager.Instance.CreateSprite( mitamaStatusObj, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( animeRoot, ok );
		}

		//################################################
		//### 魂情報のフォント（ステータス項目欄）

		int mitamaPassiveParam1 = MitamaUtil.GetPassiveParam( m_friend.GetFriendMitamaID(), m_friend.GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_02 );
		// Stamina gets the PST_TYPE_02 passive bonus and attack gets PST_TYPE_01, both depending
		// on the friend's awake count; PushInfoButton computes them the same way, so both views
		// show the same totals.
		int mitamaPassiveParam2 = MitamaUtil.GetPassiveParam( m_friend.GetFriendMitamaID(), m_friend.GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_01 );
		// Level is shown as the stored value plus one, so a stored 0 displays as 1; speed is a
		// text label from MitamaUtil rather than a number.
		string[] mitamaParam = {
						string.Format( "{0}", m_friend.GetFriendMitamaLevel() + 1 ),
						string.Format( "{0}", m_friend.GetFriendStamina() + mitamaPassiveParam1 ),
						string.Format( "{0}", m_friend.GetFriendAttack() + mitamaPassiveParam2 ),
						MitamaUtil.GetMitamaSpeedLabel( ( int )m_friend.GetFriendMitamaID() ),
		};
		// Value columns reuse the stat locals with a new grid that sits alongside the header grid.
		statusPosX		= 227;
		statusPosY		= 469;
		statusWidth		= 90;
		statusHeight	= 24;
		statusDelta		= 181;
		statusDeltaHeight = 36;
		for( int i = 0 ; i < mitamaParam.Length ; ++i )
		{
			// X is statusPosX+statusWidth plus 181 for index 2 and 3, which gives 317 or 498; with
			// the TopRight pivot below, each number ends at that x, so values are right-aligned
			// next to their headers. Y is 469 or 505.
			UILayoutLabel mitamaStatusLabel 
				= new UILayoutLabel( lyr, mitamaParam[i],
									 statusHeight,
									 ( statusPosX + statusWidth + ( i < 2 ? 0 : statusDelta ) ),
									 ( statusPosY + ( ( i % 2 == 0 ) ? 0 : statusDeltaHeight ) ),
									 statusWidth,
									 statusHeight,
									 UILabelEffect.OUTLINE,	/* 文字効果 */
									 MitamaInformation.GetMitamaInfoOutlineColor() );	/* outLineカラー */
			mitamaStatusLabel.uiPivot = UIWidget.Pivot.TopRight;
			
			GameObject mitamaStatusLbl	= UIManager.Instance.CreateLabel( mitamaStatusLabel );
			UILabel mitamaStatusUILabel	= mitamaStatusLbl.GetComponent<UILabel>();
			mitamaStatusUILabel.color	= MitamaInformation.GetMitamaInfoMainColor();
			UIManager.RelateParentChild( animeRoot, mitamaStatusLbl );
		}
	}
	#endregion

	#region Override MenuBase メソッド
	
	/**  メニュー基本情報を決める
	 *  @param 	string	title	：	ダイアログタイトル
	 *  @param 	UILayer	lyr		：	UIを表示するレイヤー
	 *  @return	-- なし --
	 */
	override protected void DecidePutInfo( string title, UILayer lyr )
	{
		// 細かい値は引数を参照にして各自ダイアログまたはメニュークラスで実装
		UIManager uiMgr = UIManager.Instance;

		// Sets the layout fields that the later builders read: the window's top-left is (20, 278)
		// and its size is 500x291.
		newLineNum		= GetNewLineNum( title );		// 改行数を含めた文字列高さを取得
		putPosX			= 20;
		menuWidth		= 500;
		menuHeight		= 291;
		putPosY			= 278;

		
		// メニュー生成
		UILayoutBase layoutBase = new UILayoutBase( lyr, 
													UIType.UI_SPRITE, 
													UILayoutBase.ScaleType.SCALE_ROOT, 
													uiMgr.ImageWidth / 2, 
													uiMgr.ImageHeight / 2, 
													4, 
													4,
													false );
		
				layoutBase.uiPivot = UIWidget.Pivot.Center;
		// menuRoot is centered on the screen; animeRoot is created as its child, so everything
		// parented to animeRoot is moved by the menu animation.
		menuRoot = uiMgr.CreateUIWidget( layoutBase );
		menuRoot.name = "FriendInfoDialogRoot";

		// アニメの下地になるものを生成
		layoutBase = new UILayoutBase( lyr,
									   UIType.UI_SPRITE,
									   UILayoutBase.ScaleType.SCALE_ROOT, 
									   2, 
									   2, 
									   4,
									   4,
									   false );
		
				layoutBase.uiPivot = UIWidget.Pivot.Center;
		
		animeRoot = uiMgr.CreateUIWidget( layoutBase, menuRoot );
		animeRoot.name = "MenuWindowRoot";

		// Runs SetDefaultTransform from MenuBase after both roots exist and before the frame is
		// built.
		SetDefaultTransform();
		
		// The frame must come after menuWidth/menuHeight are set and animeRoot exists, because
		// CreateYesNoWindow uses both.
		CreateYesNoWindow(lyr);
	}
	
	/**  メニューをcloseする時の処理
	 *  @param 	 anime					 	:	アニメのタイプ
	 *  @param 	 finishFunc(optional) 		: 	アニメが終わったら呼ぶコールバック
	 *  @return	-- なし --
	 */
	override public void OnClose( MenuBase.ANIME   anime = MenuBase.ANIME.INVALID, 
								  string     finishAnimeCallbackFunc = "CloseAnimeEnd" )
	{
		// コールバックに終了を知らせる
		if(callbackClose != null)
		{
			// The close notice comes before the mask is destroyed and before the base close
			// animation starts.
			callbackClose(false);
		}
		
		Destroy( bgMsk );
		
		// Whatever arguments the caller passes, the base always receives SPREAD and
		// "CloseAnimeEnd".
		base.OnClose( MenuBase.ANIME.SPREAD, "CloseAnimeEnd" );
	}
	#endregion

	/**  お気に入り登録ボタンを押した時のコールバック
	 *  @param 	 -- なし --
	 *  @return	 -- なし --
	 */
	private void PushFavoriteChangeButton()
	{
		// The fade-out covers the screen during the request; each success and error handler fades
		// back in first.
		UIManager.Instance.FadeOut( -1.0f, 0.5f );
		
		NetUtil.FriendFavorite( m_friend.GetFriendPlayerID(),
								new TQProtocolManager.CallBackProtocol( CB_FRIEND_FAVORITE_SUCCESS ),
								new TQProtocolManager.CallBackProtocol( CB_FRIEND_FAVORITE_ERROR ) );
	}


	/**  成功時のコールバック
	 *  @param 	 _proto : json通信用のプロトコルクラス
	 *  @param 	 _param : json通信用のパラメータ
	 *  @return	 -- なし --
	 */
	public bool CB_FRIEND_FAVORITE_SUCCESS( Proto _proto, object _param )
	{
		// NetUtil's shared success handler runs before the owner is told (false = not a delete)
		// and before the dialog closes.
		UIManager.Instance.FadeIn( -1.0f );
		NetUtil.CB_FRIEND_FAVORITE_SUCCESS( _proto, _param );

		// コールバックに終了を知らせる
		if(callbackFunc != null)
		{
			callbackFunc(false);
		}
		OnClose( MenuBase.ANIME.SPREAD, "CloseAnimeEnd" );

		return( true );
	}
	/**  失敗時のコールバック
	 *  @param 	 _proto : json通信用のプロトコルクラス
	 *  @param 	 _param : json通信用のパラメータ
	 *  @return	 -- なし --
	 */
	public bool CB_FRIEND_FAVORITE_ERROR( Proto _proto, object _param )
	{
		// The cast leaves a null _param as null, which the next check handles.
		UIManager.Instance.FadeIn( -1.0f );

		// json通信結果で分岐
		JSONPack pack = ( JSONPack ) _param;
		// A result of 19 shows the "not a friend now" message with no retry; any other failure,
		// including a null pack, goes to the retry dialog.
		if( pack != null && pack.m_result == 19 )	/* 未フレンド */
		{
			/* システムメッセージ表示 */
			UIManager.Instance.CreateConfirmDialog(
				SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_ERROR_NOT_FRIEND_NOW ), null );
		}
		else	/* 上記以外 */
		{
			/* リトライ確認ダイアログ */
			NetErrorDialog.RetryYesNoDialog(pack, ResultNetErrorFavoriteYesNo );
		}

		// The value returned is the one from NetUtil's shared failure handler.
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/**  フレンドお気に入り登録失敗ダイアログのYes/No処理
	 *  @param 	 isYes : YES/NO
	 *  @return	 -- なし --
	 */
	private void ResultNetErrorFavoriteYesNo(bool isYes)
	{
		// リトライ
		if( isYes == true )
		{
			// A retry sends the same request with the same handlers, so repeated failures come
			// back here again.
			UIManager.Instance.FadeOut( -1.0f, 0.5f );
			
			NetUtil.FriendFavorite( m_friend.GetFriendPlayerID(),
									new TQProtocolManager.CallBackProtocol( CB_FRIEND_FAVORITE_SUCCESS ),
									new TQProtocolManager.CallBackProtocol( CB_FRIEND_FAVORITE_ERROR ) );
		}
		// リスタート
		else
		{
			// コールバックに終了を知らせる
			OnClose( MenuBase.ANIME.SPREAD, "CloseAnimeEnd" );
			
			/* スタート画面へ */
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START );
		}
	}

	/**  魂情報ボタンを押した時のコールバック
	 *  @param 	 -- なし --
	 *  @return	 -- なし --
	 */
	private void PushInfoButton()
	{
		// Level is cast to the MitamaLevel enum; stamina and attack include the same passive
		// bonuses shown in the stat grid.
		int mitamaIdx	= m_friend.GetFriendMitamaID();	// 味方魂ＩＤ
		MitamaLevel mitamaLv		= (MitamaLevel)m_friend.GetFriendMitamaLevel();	// 魂レベル

		// 魂情報画面作成
		mitamaInfo = base.gameObject.GetComponent<MitamaInformation>();
		// Reuses a MitamaInformation component if one is already on this object, so repeated opens
		// do not add more components.
		if (mitamaInfo == null) {
			mitamaInfo = base.gameObject.AddComponent<MitamaInformation>();
		}
		int mitamaPassiveParam1 = MitamaUtil.GetPassiveParam( m_friend.GetFriendMitamaID(), m_friend.GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_02 );
		int mitamaPassiveParam2 = MitamaUtil.GetPassiveParam( m_friend.GetFriendMitamaID(), m_friend.GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_01 );
		// The sums are formed as long before the uint conversion; speed, cost and awake count are
		// converted directly.
		objMitamaInfo = mitamaInfo.CreateMitamaInfo(	E_CALLER_SCENE.JOB_SELECT,					// 呼び出し元
														mitamaIdx,													// 味方魂ＩＤ
														mitamaLv,													// 魂のレベル
														( uint )( ( long )m_friend.GetFriendStamina() + mitamaPassiveParam1 ),		// 体力
														( uint )( ( long )m_friend.GetFriendAttack() + mitamaPassiveParam2 ),		// 攻撃力
														( uint )m_friend.GetFriendSpeed(),			// 速さ
														( uint )m_friend.GetFriendCost(),			// コスト
														( uint )m_friend.GetFriendAwakeCount(),	// 覚醒段階
														UILayer.LAYER_FOREFRONT,	/* 表示UIレイヤー */
														true,						/* 背景をダウンスケールするか */
														0,							/* 空間オーブ個数 */
														new MitamaInformation.PushBackButtonCallback(PushBackButton),	/* 戻るボタンコールバック */
														null);							/* お気に入り登録・解除 */

		// Tells PushBackButton to close the detail view instead of the whole dialog.
		isDispMitamaInfo = true;
	}

	/**  フレンド削除ボタンを押した時のコールバック
	 *  @param 	 -- なし --
	 *  @return	 -- なし --
	 */
	private void PushDeleteButton()
	{
		// The confirm dialog shows on LAYER_FRONT and reports to CallBackRemoveFriendYesNo;
		// OnUpdate drives it until it reports CLOSE.
		objApprovalDlg.OnCreate(
			SysMsgManager.GetMsg( E_SYS_MSG.CMD_FRIEND_LIST_DELITE_CONFIRM ),
			SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_DELITE_CONFIRM ),
			SysMsgManager.GetMsg( E_SYS_MSG.CMD_FRIEND_LIST_DELITE ),
			SysMsgManager.GetMsg( E_SYS_MSG.BTN_RETURN ),
			CallBackRemoveFriendYesNo,
			m_friend,
			false,
			UILayer.LAYER_FRONT );
		objApprovalDlg.OnOpen (MenuBase.ANIME.SPREAD);
	}

	/**  フレンド削除ダイアログのYes/No処理
	 *  @param 	 bYes : YES/NO
	 *  @return	 -- なし --
	 */
    void CallBackRemoveFriendYesNo( bool bYes )
	{
		// YES
		if( bYes == true )
		{
			// Only Yes sends a request; No does nothing here and leaves the info dialog open.
			UIManager.Instance.FadeOut( -1.0f, 0.5f );
			
			NetUtil.FriendRemove( m_friend.GetFriendPlayerID(),
								  new TQProtocolManager.CallBackProtocol( CB_FRIEND_REMOVE_SUCCESS ),
								  new TQProtocolManager.CallBackProtocol( CB_FRIEND_REMOVE_ERROR ) );
		}
	}

	/**  成功時のコールバック
	 *  @param 	 _proto : json通信用のプロトコルクラス
	 *  @param 	 _param : json通信用のパラメータ
	 *  @return	 -- なし --
	 */
	public bool CB_FRIEND_REMOVE_SUCCESS( Proto _proto, object _param )
	{
		UIManager.Instance.FadeIn( -1.0f );
		// Runs the shared NetUtil friend success handler, then tells the owner with true so it can
		// treat the friend as removed.
		NetUtil.CB_FRIEND_SUCCESS( _proto, _param );

		// コールバックに終了を知らせる
		if(callbackFunc != null)
		{
			callbackFunc(true);
		}
		OnClose( MenuBase.ANIME.SPREAD, "CloseAnimeEnd" );

		return( true );
	}
	/**  失敗時のコールバック
	 *  @param 	 _proto : json通信用のプロトコルクラス
	 *  @param 	 _param : json通信用のパラメータ
	 *  @return	 -- なし --
	 */
	public bool CB_FRIEND_REMOVE_ERROR( Proto _proto, object _param )
	{
		// Error handling matches the favorite path, but retries go to ResultNetErrorRemoveYesNo.
		UIManager.Instance.FadeIn( -1.0f );

		// json通信結果で分岐
		JSONPack pack = ( JSONPack ) _param;
		if( pack != null && pack.m_result == 19 )	/* 未フレンド */
		{
			/* システムメッセージ表示 */
			UIManager.Instance.CreateConfirmDialog(
				SysMsgManager.GetMsg( E_SYS_MSG.OTHER_FRIEND_ERROR_NOT_FRIEND_NOW ), null );
		}
		else	/* 上記以外 */
		{
			/* リトライ確認ダイアログ */
			NetErrorDialog.RetryYesNoDialog(pack, ResultNetErrorRemoveYesNo );
		}

		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/**  フレンド削除失敗ダイアログのYes/No処理
	 *  @param 	 isYes : YES/NO
	 *  @return	 -- なし --
	 */
	private void ResultNetErrorRemoveYesNo(bool isYes)
	{
		// リトライ
		if( isYes == true )
		{
			// A retry sends the removal again; No closes and requests the start scene.
			UIManager.Instance.FadeOut( -1.0f, 0.5f );
			
			NetUtil.FriendRemove( m_friend.GetFriendPlayerID(),
								  new TQProtocolManager.CallBackProtocol( CB_FRIEND_REMOVE_SUCCESS ),
								  new TQProtocolManager.CallBackProtocol( CB_FRIEND_REMOVE_ERROR ) );
		}
		// リスタート
		else
		{
			// コールバックに終了を知らせる
			OnClose( MenuBase.ANIME.SPREAD, "CloseAnimeEnd" );
			
			/* スタート画面へ */
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START );
		}
	}

	/**  戻るボタンを押した時のコールバック
	 *  @param 	 -- なし --
	 *  @return	 -- なし --
	 */
	private void PushBackButton()
	{
		// The back button has two roles: it closes the card detail view if that is open, otherwise
		// it closes this dialog.
		if (isDispMitamaInfo)
		{
			if (mitamaInfo != null)
			{
				// Cleanup waits for MitamaInformation's exit animation, which then calls
				// FinishMitamaInfoOutAnime.
				mitamaInfo.OnFinalize(FinishMitamaInfoOutAnime);
			}
		}
		else
		{
			// OnClose forwards "CloseAnimeEnd" to the base, not the "CloseCallback" given here.
			OnClose( MenuBase.ANIME.SPREAD, "CloseCallback" );	
		}

	}

	/**  魂の情報を閉じるアニメ終了時に呼ばれる
	 *  @param 	 -- なし --
	 *  @return	 -- なし --
	 */
	private void FinishMitamaInfoOutAnime()
	{
		// Destroys the view and its card atlas, then clears both markers so the next back press
		// closes the dialog.
		Destroy(objMitamaInfo);
		mitamaInfo.DestroyCardAtlas(); // カードアトラス破棄

		objMitamaInfo = null;
		isDispMitamaInfo = false;
	}

	/**  ボタンの作成
	 *  @param 	 lyr : レイヤー
	 *  @return	 -- なし --
	 */
	private void CreateButton(UILayer lyr)
	{
		// The putPosX/putPosY below are locals that hide the fields of the same name; buttons use
		// them as centers, e.g. 168+204/2 = 270 and 600+64/2 = 632.
		UIManager uiMgr = UIManager.Instance;

		/* 戻るボタン */
		CreateBackBtn( "PushBackButton", menuRoot );

		/* お気に入り登録・解除ボタン */
		int putPosX	= 168;
		int putPosY = 600;
		int areaWidth	= 204;
		int areaHeight	= 64;
		// Buttons call their handler by method name on gameObject, so renaming
		// PushFavoriteChangeButton, PushInfoButton or PushDeleteButton breaks the link.
		UILayoutButton favoriteBtn	= new UILayoutButton( lyr,
						"com_btn_ys_00",	// ボタン配置スプライト
						gameObject,			// メニュー
						"PushFavoriteChangeButton",	/* コールバック */
						putPosX + areaWidth / 2,
						putPosY + areaHeight / 2,
						areaWidth,
						areaHeight,
						E_SE.COMMON_END,	// 効果音
						string.Empty );		// なし

		// UISpriteを使う場合は追加
		favoriteBtn.uiAtlas	= uiMgr.UICommonAtlas;

				GameObject favoriteObj = uiMgr.CreateButton( favoriteBtn, null, UISprite.Type.Sliced );
				UIButtonOffset buttonOffset = favoriteObj.GetComponent<UIButtonOffset>();
				// Strips the UIButtonOffset component from each created button.
				Destroy(buttonOffset);
		favoriteObj.name = "Favorite";
		UIManager.RelateParentChild( animeRoot, favoriteObj );

		// The caption shows "reset" when the friend is already a favorite and "register"
		// otherwise; it sits at (0,0) under the button object.
		UILayoutLabel uiLabel	= new UILayoutLabel( lyr,
													 SysMsgManager.GetMsg( m_friend.GetFavoriteF() 
													                       ? E_SYS_MSG.CMD_FRIEND_LIST_FAVORITE_RESET 
													                       : E_SYS_MSG.CMD_FRIEND_LIST_FAVORITE ),
													24,
													0,
													0,
													UILabelEffect.OUTLINE,
													Color.black );
		GameObject labelObj		= UIManager.Instance.CreateLabel( uiLabel, favoriteObj );
		UILabel label			= labelObj.GetComponent<UILabel>();
		label.color = Color.white;
		
		/* 情報ボタン */
		putPosX	= 168;
		// The info button sits 76 px below the favorite button, with its center at (270, 708).
		putPosY = 676;
		areaWidth	= 204;
		areaHeight	= 64;
		UILayoutButton infoBtn	= new UILayoutButton( lyr,
						"com_btn_ys_00",	// ボタン配置スプライト
						gameObject,			// メニュー
						"PushInfoButton",	/* コールバック */
						putPosX + areaWidth / 2,
						putPosY + areaHeight / 2,
						areaWidth,
						areaHeight,
						E_SE.COMMON_END,	// 効果音
						string.Empty );		// なし

		// UISpriteを使う場合は追加
		infoBtn.uiAtlas	= uiMgr.UICommonAtlas;

		GameObject infoObj = uiMgr.CreateButton( infoBtn, null, UISprite.Type.Sliced );
		buttonOffset = infoObj.GetComponent<UIButtonOffset>();
		Destroy(buttonOffset);
		infoObj.name = "MitamaInfo";
		UIManager.RelateParentChild( animeRoot, infoObj );

		uiLabel	= new UILayoutLabel( lyr,
									 SysMsgManager.GetMsg( E_SYS_MSG.BTN_INFOMATION ),
									 28,
									 0,
									 0,
									 UILabelEffect.OUTLINE,
									 Color.black );
		labelObj	= UIManager.Instance.CreateLabel( uiLabel, infoObj );
		label 		= labelObj.GetComponent<UILabel>();
		label.color = Color.white;

		/* フレンド削除ボタン */
		if (!m_friend.GetFavoriteF())
		{
			// The delete button appears only for non-favorite friends, so favorites cannot be
			// removed from this dialog; its center is at (270, 784).
			putPosX = 168;
			putPosY = 752;
			areaWidth = 204;
			areaHeight = 64;
			UILayoutButton deleteBtn = new UILayoutButton(lyr,
																"com_btn_ys_00",	// ボタン配置スプライト
																gameObject,			// メニュー
																"PushDeleteButton", /* コールバック */
																putPosX + areaWidth/2,
																putPosY + areaHeight/2, areaWidth, areaHeight,
																E_SE.COMMON_END,	// 効果音
																string.Empty);		// なし

			// UISpriteを使う場合は追加
			deleteBtn.uiAtlas = uiMgr.UICommonAtlas;

			GameObject deleteObj = uiMgr.CreateButton(deleteBtn, null, UISprite.Type.Sliced);
			buttonOffset = deleteObj.GetComponent<UIButtonOffset>();
			Destroy(buttonOffset);
			deleteObj.name = "DeleteFriend";
			UIManager.RelateParentChild(animeRoot, deleteObj);

			uiLabel = new UILayoutLabel(lyr,
										 SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_LIST_DELITE),
										 28,
										 0,
										 0,
										 UILabelEffect.OUTLINE,
										 Color.black);
			labelObj = UIManager.Instance.CreateLabel(uiLabel, deleteObj);
			label = labelObj.GetComponent<UILabel>();
			label.color = Color.white;
		}
	}

	/**  マスク用レントシートの作成
	 *  @param 	 lyr : 表示レイヤー
	 *  @return	 -- なし --
	 */
	private void CreateMask(UILayer lyr)
	{
		// The mask is twice the screen size in each direction and centered on it, so it covers the
		// screen with margin on every side.
		UIManager	DialogMgr	= UIManager.Instance;
		int			Width		= DialogMgr.ImageWidth*2;
		int			Height		= DialogMgr.ImageHeight*2;
		int			putPosX		= DialogMgr.ImageWidth/2;
		int			putPosY		= DialogMgr.ImageHeight/2;

				UILayoutActiveSprite	layoutConfirmMask = new UILayoutActiveSprite( lyr, 
												"fadeMask",
												putPosX,
												putPosY,
												Width,
												Height );
				layoutConfirmMask.uiAtlas	= DialogMgr.UICommonAtlas;
				
		bgMsk = DialogMgr.CreateActiveSprite( layoutConfirmMask, null, UISprite.Type.Simple );
				
		UISprite confirmuiSprite = bgMsk.GetComponent<UISprite>();
		confirmuiSprite.color = Color.black;
		// The black mask uses UIManager's DisableMaskAlpha for its alpha.
		confirmuiSprite.alpha = UIManager.Instance.DisableMaskAlpha;			/* 背景を黒く隠すアルファ値 */
	}

	/**  選択肢ウィンドウ用ウィンドウ作成
	 *  @param 	 lyr : 表示レイヤー
	 *  @return	 -- なし --
	 */
	private void CreateYesNoWindow( UILayer lyr )
	{
		UIManager	DialogMgr	= UIManager.Instance;
		
		// The center uses literal 20 and 278, which match the putPosX/putPosY set in
		// DecidePutInfo; 500x291 gives (270, 423).
		UILayoutActiveSprite layoutSprite = new UILayoutActiveSprite( lyr, 
				"com_prt_friend_base",
				20 + menuWidth / 2,
				278 + menuHeight / 2,
				menuWidth,
				menuHeight );
				
		layoutSprite.uiAtlas = DialogMgr.UICommonAtlas;
		
		GameObject spriteBase		= DialogMgr.CreateActiveSprite( layoutSprite, null, UISprite.Type.Sliced );
		UISprite frameOhjectSprite	= spriteBase.GetComponentInChildren<UISprite>();

		// 背景の色で属性を分ける
		Color attColor		= FriendUtil.GetAttrColor( m_friend.GetFriendMitamaID() );
		// The frame is tinted by the friend card's attribute color.
		frameOhjectSprite.color = attColor;

		UIManager.RelateParentChild( animeRoot, spriteBase );
	}
	
	/**  タイトルの作成
	 *  @param 	 lyr : 表示レイヤー
	 *  @param 	 title : ダイアログタイトル
	 *  @return	 -- なし --
	 */
	private void CreateTitle( UILayer lyr, string title )
	{
		// タイトル
		UILayoutSprite uiTitleSprite = new UILayoutSprite( lyr, "com_prt_friend_base_01",
			putPosX + 12, 
			putPosY + 11,
			476,
			44,
			true );
		uiTitleSprite.uiPivot = UIWidget.Pivot.TopLeft;
		
		// Title base at putPosX+12, putPosY+11, i.e. (32, 289), the same width as the info board.
		GameObject spriteTitle = UIManager.Instance.CreateSprite( uiTitleSprite, null, UISprite.Type.Sliced );
		UISprite uiSprite = spriteTitle.GetComponentInChildren<UISprite>();
		m_depth = uiSprite.depth;
		UIManager.RelateParentChild( animeRoot, spriteTitle );

		int fontSize = 24;
		int putFontPosX  = 270;
		// Title label center y is 278 + 20 + 24/2 = 310, and x is 270, the window's horizontal
		// center.
		int putFontPosY  = putPosY + 20 + fontSize / 2;
		UILayoutLabel layoutTitle = new UILayoutLabel( lyr, title, fontSize, putFontPosX, putFontPosY );
		
				layoutTitle.uiPivot = UIWidget.Pivot.Center;
		
		GameObject titleObj = UIManager.Instance.CreateLabel( layoutTitle, null );
		UILabel uiLabel = titleObj.GetComponent<UILabel>();
		uiLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( animeRoot, titleObj );
	}
	
	/**  魂の静止絵用の作成
	 *  @param 	 lyr : 表示レイヤー
	 *  @return	 -- なし --
	 */
	private void CreateMitamaStill( UILayer lyr )
	{
		int putPosX			= 44;
		int putPosY			= 383;
		int visibleWidth	= 108;
		int visibleHeight	= 152;
		int[] mitamaIdx	= new int[1]{ m_friend.GetFriendMitamaID() };
		// Any atlas left from an earlier build is destroyed before a new one is made, so
		// rebuilding does not pile up card atlases.
		if (m_MitamaAtlas != null) {
			Destroy(m_MitamaAtlas.gameObject);
		}
		// The atlas holds only this friend's small card, which the sprite below uses by file name.
		m_MitamaAtlas		= AtlasManager.Instance.CreateMitamaCardSmallAtlas( mitamaIdx );
		
		UILayoutSprite layoutMitama = new UILayoutSprite( lyr, 
				MitamaUtil.GetMitamaCard_S_FileName( m_friend.GetFriendMitamaID() ),
				putPosX,
				putPosY,
				visibleWidth,
				visibleHeight,
				false );
		
		layoutMitama.uiPivot = UIWidget.Pivot.TopLeft;
		layoutMitama.uiAtlas	= m_MitamaAtlas;
		
		GameObject spriteMitama = UIManager.Instance.CreateSprite( layoutMitama );
		UIManager.RelateParentChild( animeRoot, spriteMitama );
	}

	/**  CloseAnimeCallback
	 *  @param 	 -- なし --
	 *  @return	 -- なし --
	 */
	private void CloseCallback()
	{
		// Runs the base close-end work, then destroys the whole menu hierarchy.
		base.CloseAnimeEnd();

		Destroy( menuRoot );
	}

	#region UIWidgetデリゲートメソッド

	/* MenuBaseから継承 */
	
	/**  UIWidget描画用
	 *  @param 	lyr			   : 描画レイヤー
	 *  @param 	title          : フレンド削除メッセージ
	 *  @return  -- なし --
	 */
	override public void OnCreate( string title, UILayer lyr = UILayer.LAYER_FRONT )
	{
		// This overload must not be used; callers have to use the overload that takes the
		// callbacks and a friend.
		Debug.LogError("FriendInfoDialog::OnCreate( string, UILayer ) do not call.");
	}

	/**  UIWidget描画用
	 *  @param 	func		   : 終了時コールバック
	 *  @param 	close		   : クローズ時コールバック
	 *  @param 	friend		   : フレンド情報
	 *  @param 	lyr			   : 描画レイヤー
	 *  @return  bool  TRUE : 設定完了
	 */
	public bool OnCreate( FriendInfoCallbackFunc	func,
                          FriendInfoCallbackFunc	close,
						  VFriend					 friend,
	                      UILayer                    lyr = UILayer.LAYER_FRONT )
	{		
		// Rebuilding on the same object first destroys the earlier hierarchy.
		if (menuRoot != null) {
			Destroy (menuRoot);
		}
	
		// The friend and callbacks must be stored before the builders run, because each builder
		// reads m_friend.
		m_friend		= friend;
		callbackFunc	= func;
		callbackClose	= close;
		
		// The mask is built first, then the roots and frame; the builders after DecidePutInfo all
		// parent under animeRoot.
		CreateMask( lyr );
		string title	= SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_FRIEND_CONFIRM);
		// The title text passed to DecidePutInfo is only used to count lines; the visible title is
		// the friend's name from CreateTitle.
		DecidePutInfo( title, lyr );
		CreateDlgLabel( lyr );
		CreateTitle( lyr, m_friend.GetFriendName() );
		CreateButton( lyr );
		CreateMitamaStill( lyr );

		// Gets or adds the confirm dialog component that PushDeleteButton and OnUpdate rely on.
		objApprovalDlg = base.gameObject.GetComponent<ApprovalYesNoDialog>();
		if (objApprovalDlg == null) {
			objApprovalDlg = base.gameObject.AddComponent<ApprovalYesNoDialog>();
		}

		return true;
	}

	/**  フレンド情報を非アクティブにする
	 *  @param 	-- なし --
	 *  @return  -- なし --
	 */
	override public void DeactiveMenu()
	{
		// Destroys menuRoot and clears callbackFunc, so a late network response cannot report to
		// the owner after teardown.
		base.DeactiveMenu();
		Destroy( menuRoot );
		callbackFunc = null;
	}

	/**  フレンド情報定期更新処理用トリガーメソッド
	 *  @param 	-- なし --
	 *  @return  RETCODE : 定期更新次ステータス
	 */
	public RETCODE OnUpdate()
	{
		// The return is always START, whatever the state.
		RETCODE ret = RETCODE.START;

		// menuState comes from MenuBase.
		switch(menuState)
		{
		case STATE.NORMAL:
			// While open, it forwards each update to the delete confirm dialog and deactivates
			// that dialog once it reports CLOSE.
			if (objApprovalDlg.OnUpdate () == RETCODE.CLOSE) {
				objApprovalDlg.DeactiveMenu ();
			}
			break;
		case STATE.CLOSE:
			// Once the menu is in the CLOSE state, each update call runs DeactiveMenu.
			DeactiveMenu();	/* フレンド削除ダイアログ破棄 */
			break;
		default:
			break;
		}

		return( ret );
	}

	#endregion
}

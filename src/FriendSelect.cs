/*
 * Builds and runs a screen that lists the friend entries from DataManager.GetVFriend, one row per
 * entry, and hands the chosen entry to JobSelectManager. Initialize only requests the build.
 * Update calls OnCreate once AtlasManager has no pending loads, and OnCreate builds every widget
 * in CreateFriendList, sorts by the saved order and rebinds rows by index in UpdateSortedUIParts.
 * Per-row widgets sit in parallel lists, and the buttons are named with their row index, so
 * friendList, those lists and the names must stay aligned. Each frame the level label can blink to
 * a sorted stat, FixedUpdate refreshes remaining times once a minute, and the back path either
 * closes the sort popup or tears the screen down over two frames.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//--------------------------------------------------------------------------------------------
//!	@brief	無銘の部所属選択画面クラス
//--------------------------------------------------------------------------------------------
public class FriendSelect : JobSelectUIBase
{
	//--------------------------------------------------------------------------------------------
	//!	@brief	列挙型
	//!			フレーム状態の列挙型List
	//--------------------------------------------------------------------------------------------
	enum E_FADE_STATE
	{
		/// <summary>
		/// FADE_OUT lowers fadeAlpha toward 0 and FADE_IN raises it back past 1; UpdateAlpha
		/// switches between them and flips the shown text at the bottom of each fade-out.
		/// </summary>
		FADE_IN,                                                //!< フェードイン
		FADE_OUT,                                               //!< フェードアウト
	};

	//--------------------------------------------------------------------------------------------
	//!	@brief	列挙型
	//!			固定値の列挙型で使うList
	//--------------------------------------------------------------------------------------------
	private enum E_LAYOUT
	{
		/// <summary>
		/// FRIEND_BASE_0 is the top-left and size of the first row. The other X/Y members are used
		/// as offsets: member minus FRIEND_BASE_0_X or _Y, added to each row's top-left.
		/// </summary>
		FRIEND_BASE_0_X = 20,									//!< 御霊箇所X
		FRIEND_BASE_0_Y = 161,									//!< 御霊箇所Y
		FRIEND_BASE_0_W = 500,									//!< 御霊箇所W
		FRIEND_BASE_0_H = 108,									//!< 御霊箇所H
		
		/// <summary>
		/// The step is 120 and a row is 108 tall, which leaves a 12-pixel gap; row 2's top edge is
		/// at 161 + 240 = 401.
		/// </summary>
		FRIEND_STEP = 120,										//!< 御霊ステップ
		
		/// <summary>
		/// The name strip lands at offset (32 - 20, 173 - 161) = (12, 12) from the row's top-left;
		/// CreateFriendList sizes it with literals 476 by 50, matching these values.
		/// </summary>
		FRIEND_BASE_1_X = 32,									//!< 御霊箇所(中)X
		FRIEND_BASE_1_Y = 173,									//!< 御霊箇所(中)Y
		FRIEND_BASE_1_W = 476,									//!< 御霊箇所(中)W
		FRIEND_BASE_1_H = 50,									//!< 御霊箇所(中)H
		
		/// <summary>
		/// The face button is centered at offset (6 + 52, 2 + 52) = (58, 54) from the row's
		/// top-left and drawn 94 by 94, while the attribute ring uses the full 104.
		/// </summary>
		MITAMA_FACE_X = 26,										//!< 御霊顔X
		MITAMA_FACE_Y = 163,									//!< 御霊顔Y
		MITAMA_FACE_W = 104,									//!< 御霊顔W
		MITAMA_FACE_H = 104,									//!< 御霊顔H
		
		ATTR_X = 26,											//!< 属性X
		ATTR_Y = 163,											//!< 属性Y
		
		LEVEL_STR_X = 45,										//!< レベル用文字列X
		LEVEL_STR_Y = 370,										//!< レベル用文字列Y
		
		MITAMA_PLATE_X = 130,									//!< 御霊プレートX
		MITAMA_PLATE_Y = 300,									//!< 御霊プレートY

		/// <summary>
		/// The friendship marker sits at offset (425, 22) from the row's top-left; the favorite
		/// icon is placed from it, 22 pixels right and 16 up.
		/// </summary>
		FRIEND_MRK_X = 445,										//!< 締結マーカーX
		FRIEND_MRK_Y = 183,										//!< 締結マーカーY

		/// <summary>
		/// USER_LEVEL, POINT and TIME share Y 234, offset 73 from the row top. Adding half the
		/// 18-pixel font gives 82, the vertical middle of the parameter strips that CreateParamBase
		/// draws from 69 to 95.
		/// </summary>
		USER_LEVEL_X = 131,										//!< ユーザーLvX
		USER_LEVEL_Y = 234,										//!< ユーザーLvY

		POINT_X = 235,											//!< 絆ポイントX
		POINT_Y = 234,											//!< 絆ポイントY

		TIME_X = 373,											//!< 残り時間X
		TIME_Y = 234,											//!< 残り時間Y

		USER_NAME_X = 131,										//!< ユーザー名X
		USER_NAME_Y = 187,										//!< ユーザー名Y

		/// <summary>
		/// The sort caption is placed at (350 + 150, 104 + 31) = (500, 135).
		/// </summary>
		DISP_ORDER_STR_X = 350,									//!< 表示順文字列X
		DISP_ORDER_STR_Y = 104,									//!< 表示順文字列Y
		DISP_ORDER_BTN_X = 420,									//!< 表示順ボタンX
		DISP_ORDER_BTN_Y = 112,									//!< 表示順ボタンY
	};

	//--------------------------------------------------------------------------------------------
	//!	@brief	無銘の生成する数
	//--------------------------------------------------------------------------------------------
	private const int MAX_DISP_FRIEND_NUM = 6;

	
	private GameObject objFriendSelectPanel;			//!< GameObject型でのフレンド選択画面
	private GameObject objSortTypeLabel;				//!< GameObject型での表示順
	/// <summary>
	/// Sized to the row count before CreateFriendList fills it. The same UILabel objects are also
	/// in mitamaLvUILabel, and UpdateAlpha and ChangeInfoStr write through this array.
	/// </summary>
	private UILabel[] lvLabel;							//!< UILabel型でのレベル表示
	
	private DeckSelect deck;							//!< DeckSelect型でのデッキ選択画面
	
	private JobSelectManager jobMgr;					//!< JobSelectManager型での部選択画面マネージャ
	/// <summary>
	/// Toggled by ClickedChangeOrderButton; while true, the back path closes the sort popup instead
	/// of leaving the screen.
	/// </summary>
	private bool isDispSort;							//!< bool型でのソートしているかどうか
	/// <summary>
	/// Starts invalid and is loaded in OnCreate before the sort caption is built, because
	/// CreateFriendSelectScene indexes strDispOrder with it.
	/// </summary>
	private FriendSort order = FriendSort.INVALID_FRIEND_SORT;	//!< FriendSort型での表示順

	private MitamaInformation mitamaInfo;				//!< 御霊情報信

	/// <summary>
	/// Row i of every widget list shows friendList[i]. UpdateSortedUIParts swaps in a reordered
	/// list and rewrites the widgets in place, so widgets never move between rows.
	/// </summary>
	private List<VFriend> friendList;					//!< List<VFriend>型での無銘データ(ネットから来たデータ)
	private DispOrderSelect dispSortSelect;				//!< DispOrderSelect型での表示順画面
	
	/// <summary>
	/// Counts one-minute ticks in FixedUpdate and returns to 0 whenever the root panel is gone.
	/// </summary>
	private int	timer;							        //!< int型での経過時間(秒)	
	/// <summary>
	/// Reset to 0 when it passes 60, not reduced by 60, so the time beyond 60 seconds is dropped at
	/// each tick.
	/// </summary>
	private float		oneMinuteTimer;						//!< float型での経過時間(秒オーバー分記録)
	/// <summary>
	/// Set by the back path; Update then destroys the root on one frame and notifies
	/// JobSelectManager on a later one.
	/// </summary>
	private bool isDestroy;								//!< bool型での戻ったか

	/// <summary>
	/// Each list below gains one entry per row in CreateFriendList, except paramBaseUISprite, which
	/// gains three per row. SetPriority and UpdateSortedUIParts index them by row.
	/// </summary>
	private List<UISprite> baseUISprite;				//!< UISprite型での箇所背景
	private List<UISprite> nameBaseUISprite;			//!< UISprite型での名前用背景
	private List<UISprite> attrUISprite;				//!< UISprite型での御霊の属性
	private List<UISprite> stillUISprite;				//!< UISprite型での御霊の顔
	private List<UISprite> friendMrkUISprite;			//!< UISprite型での絆締結マーカー
	private List<UISprite> favoriteMrkUISprite;			//!< UISprite型でのお気に入りマーカー
	private List<UISprite> rarityUISprite;				//!< UISprite型でのレアリティ数値
	private List<UISprite> paramBaseUISprite;			//!< UISprite型でのパラメータ用背景

	private List<UILabel> mitamaLvUILabel;				//!< UILabel型での御魂レベル
	private List<UILabel> userNameUILabel;				//!< UILabel型でのユーザー名
	private List<UILabel> userLvUILabel;				//!< UILabel型でのユーザーレベル　	
	private List<UILabel> friendPtUILabel;				//!< UILabel型での絆締結ポイント
	private List<UILabel> timeUILabel;					//!< UILabel型での絆締結残り時間
	/// <summary>
	/// One entry per row: the limit time's hour, minute and second expressed as seconds within its
	/// day.
	/// </summary>
	private List<int> limitTime;						//!< limitTime(秒変換)
	private	int[] mitamaID;								//!< int[]型での御魂ID

	/// <summary>
	/// isReqInit marks a pending build set by Initialize. isInitialized turns true in OnCreate so
	/// the build runs once, and DestroyObject clears both flags.
	/// </summary>
	bool isInitialized;									//!< bool型での初期化されているかどうか
	bool isReqInit;										//!< bool型での取得リクエストしているかどうか
	/// <summary>
	/// Although this is an int, Time.deltaTime / FADE_TIME is float division, so each fade lasts
	/// about FADE_TIME seconds.
	/// </summary>
	private readonly int FADE_TIME = 1;					//!< int型での文字の点滅スピード
	private E_FADE_STATE fadeState = E_FADE_STATE.FADE_OUT;	//!< E_FADE_STATE型でのフェードの状態
	/// <summary>
	/// Starts at full opacity in FADE_OUT, so the first blink begins by dimming the level text.
	/// </summary>
	private float fadeAlpha = 1.0f;						//!< float型でのアルファ値
	/// <summary>
	/// True while the row label shows the level; flipped at the bottom of each fade-out.
	/// </summary>
	private bool isDispLv = true;						//!< bool型でのレベル表記

	//--------------------------------------------------------------------------------------------
	//!	@brief	プロパティ
	//! 		ソートしているかどうかアクセス用関数
	//--------------------------------------------------------------------------------------------
	public bool IsDispSort
	{
		get { return isDispSort; }
		set { isDispSort = value; }
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	初期化
	//! 		フレンド選択シーン初期化用の関数
	//--------------------------------------------------------------------------------------------
	public void Initialize()
	{
		// Only arms the build: Update calls OnCreate once isReqInit is set and the atlas queue is
		// empty. The empty root created below parents all rows and the sort button, so it must
		// exist before CreateFriendList runs.
		jobMgr = gameObject.GetComponent<JobSelectManager> ();
		isDestroy = false;
		isInitialized = false;
		isReqInit = true;
		objFriendSelectPanel = new GameObject("FriendSelectBase");		
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	生成時関数
	//--------------------------------------------------------------------------------------------
	private void OnCreate()
	{
		// Set first so that Update does not call OnCreate again on the next frame.
		isInitialized = true;

		// Must come before CreateFriendSelectScene, which builds the sort caption from
		// strDispOrder[(int)order].
		order = VConfigData.GetFriendSort();		
		
		CreateFriendSelectScene ();
		deck = gameObject.GetComponent<DeckSelect>();
		if( deck == null )
		{
			deck = gameObject.AddComponent<DeckSelect>();
		}
		
		//--------------------------------------
		dispSortSelect = gameObject.GetComponent<DispOrderSelect>();
		// GetComponent is used without an add fallback, so a DispOrderSelect must already be
		// attached. Its sort callback feeds reordered lists into UpdateSortedUIParts, and its
		// close callback routes into the back logic.
		dispSortSelect.SetApprovalFlag(false);
		dispSortSelect.SetExecSortCallbackFunc(UpdateSortedUIParts);
		dispSortSelect.SetExecCloseCallbackFunc(OrderSelectClose);

		FriendListSort sort = gameObject.GetComponent<FriendListSort>();
		if (sort == null) {
			sort = gameObject.AddComponent<FriendListSort> ();
		}
		
		// The rows were built in raw data order. Sorting with the saved order and direction flag
		// and then rebinding makes the first shown state match the setting.
		List<VFriend> sortedList = sort.ExecFriendListSort(friendList, order, VConfigData.IsFriendOrder());

		UpdateSortedUIParts (sortedList);

		// Starts the friend-selection tutorial step only while the tutorial is active and
		// currently at that step.
		if (TutorialManager.IsTutorial () && TutorialManager.IsCurrentProgress (eTutorial.SEL_FRIEND))
		{
			TutorialManager.Instance.StartTutorial (eTutorial.SEL_FRIEND);
		}
		
		// Fades in only after every widget exists and holds its sorted contents.
		UIManager.Instance.FadeIn ();
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	無銘の部に入れるかどうか
	//--------------------------------------------------------------------------------------------
	public bool IsEnterFriendSelect()
	{
		VFriendData vFriend = DataManager.GetVFriend ();
		// Returns true only when the data holds at least one entry.
		return vFriend.NUM > 0 ? true : false;
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	削除時関数
	//--------------------------------------------------------------------------------------------
	public void DestroyObject()
	{
		// Clearing both flags stops Update from building or blinking; Initialize must run again
		// before the screen can be rebuilt.
		isReqInit = false;
		isInitialized = false;

		//テクスチャの破棄
		if( jobMgr != null )
		{
			// Releases the face atlas held by JobSelectManager, the same one
			// CreateFriendMitamaAtlas returns.
			jobMgr.DestroyMitamaAtlas();
		}
		
		// Unity finishes destroying the object at the end of the frame. Afterwards the field
		// compares equal to null, and Update relies on that to call ClickedBackBtn on a later
		// frame.
		GameObject.Destroy(objFriendSelectPanel);
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	非表示用
	//--------------------------------------------------------------------------------------------
	public void Hide()
	{
		// All rows and the sort button sit under this root, so this hides them all while keeping
		// every widget for Show.
		objFriendSelectPanel.SetActive(false);
	}
	
	//--------------------------------------------------------------------------------------------
	//!	@brief	表示用
	//--------------------------------------------------------------------------------------------
	public void Show()
	{
		// Restores the back handler and title that CreateFriendSelectScene first set, then
		// reactivates the root.
		jobMgr.SetBackBtnCallbackFunc( "ClickedFriendSelectBackButton" );
		
		string strTitle  = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_FRIEND_CHOICE ) ;
		jobMgr.SetTitleLabel(strTitle);


		objFriendSelectPanel.SetActive(true);
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	無銘を表示順でソート
	//--------------------------------------------------------------------------------------------
	public void SortFriendList()
	{
		// Only rewrites the sort caption from the saved setting. Row order changes through
		// UpdateSortedUIParts, which DispOrderSelect calls back.
		UILabel label = objSortTypeLabel.GetComponent<UILabel>();
		label.text = strDispOrder[(int)VConfigData.GetFriendSort()];
	}
	
	//--------------------------------------------------------------------------------------------
	//!	@brief	選択画面作成
	//--------------------------------------------------------------------------------------------
	private void CreateFriendSelectScene()
	{
		//データ構築
		VFriendData vFriend = DataManager.GetVFriend();
		// Copies entries 0 to NUM - 1. The row count is fixed here, and every per-row list follows
		// it.
		friendList = new List<VFriend>();
		for (int i = 0; i < vFriend.NUM; i++) {
			friendList.Add(vFriend.GetData(i));	
		}
		
		//ガジェットを配置
		lvLabel = new UILabel[friendList.Count];
		CreateFriendList();
	    
		string strTitle  = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_FRIEND_CHOICE ) ;
		jobMgr.SetTitleLabel( strTitle );

		jobMgr.SetBackBtnCallbackFunc( "ClickedFriendSelectBackButton" );
		
		GameObject uiSprite = null;
		
		//--------------------------------------
		//表示順ボタン
		const int BUTTON_POS_X = 498;
		// The sort button is centered at (498, 126). Its caption at (500, 115) and the sort-type
		// label at (500, 135) are made its children, stacking both texts on the button.
		const int BUTTON_POS_Y = 100 + 26;
		
		var btn = new UILayoutButton(UILayer.LAYER_FRONT, "com_btn_sub_00", this.gameObject,
		                             "ClickedChangeOrderButton", BUTTON_POS_X, BUTTON_POS_Y, E_SE.CMN_CHOICE, string.Empty);
		btn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		
		uiSprite = UIManager.Instance.CreateButton(btn);
		// Parenting under the root lets Hide, Show and DestroyObject cover the sort button as
		// well.
		UIManager.RelateParentChild(objFriendSelectPanel, uiSprite);
		
		const int SORT_STR_POS_X = 500;
		const int SORT_STR_POS_Y = 115;
		var label = new UILayoutLabel( UILayer.LAYER_FRONT, SysMsgManager.GetMsg( E_SYS_MSG.BTN_SORT), 18,
		                               SORT_STR_POS_X, SORT_STR_POS_Y, UILabelEffect.OUTLINE, Color.black);
		
		GameObject uiLabel = UIManager.Instance.CreateLabel( label, null );
		UILabel btnLabel = uiLabel.GetComponent<UILabel>();
		btnLabel.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild( uiSprite, uiLabel, false );
		
		
		const int ORDER_STR_POS_X = ( int )E_LAYOUT.DISP_ORDER_STR_X + 150;
		const int ORDER_STR_POS_Y = ( int )E_LAYOUT.DISP_ORDER_STR_Y + 31;
		label = new UILayoutLabel( UILayer.LAYER_FRONT, strDispOrder[( int )order], 18,
		                           ORDER_STR_POS_X, ORDER_STR_POS_Y, UILabelEffect.OUTLINE, Color.black);	
		// Kept in a field so that SortFriendList can rewrite its text later.
		objSortTypeLabel = UIManager.Instance.CreateLabel( label, null );
		UILabel typeLabel = objSortTypeLabel.GetComponent<UILabel>();
		typeLabel.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild( uiSprite, objSortTypeLabel, false );
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	選択ボタンコールバック
	//--------------------------------------------------------------------------------------------
	private void ClickedFriendButton( GameObject obj )
	{
		// Button names are row indices set in CreateFriendList, so after a re-sort the index picks
		// the entry that row now shows; int.Parse throws on a name that is not a number.
		int id = int.Parse( obj.name );
		// The friend flag reaches DeckManager before JobSelectManager receives the chosen entry.
		DeckManager.Instance.isFriend = friendList[id].GetFriendF();
		jobMgr.ClickedFriendBtn( friendList[id] );
	}
	
	//--------------------------------------------------------------------------------------------
	//!	@brief	御霊情報表示
	//--------------------------------------------------------------------------------------------
	private void LongTapMitamaStill( GameObject obj )
	{
		// Plays the choice sound here because the face button is created with E_SE.NON_SE.
		SoundManager.Instance.PlaySE( E_SE.CMN_CHOICE, 0.5f );

		int id = int.Parse( obj.name );
		
		//無銘を押した時の影響を受けないように
		DeckManager.Instance.isFriend = friendList[id].GetFriendF();
		
		// Reuses a MitamaInformation on this object or adds one, so repeated long taps share one
		// component.
		mitamaInfo = gameObject.GetComponent<MitamaInformation>();
		if( mitamaInfo == null )
		{
			mitamaInfo = gameObject.AddComponent<MitamaInformation>();
		}

		// PST_TYPE_02 feeds the stamina bonus and PST_TYPE_01 the attack bonus, the same pairing
		// ChangeInfoStr uses, so the popup and the blinking label agree. Example: stamina 1200
		// with a bonus of 150 shows 1350.
		int passiveStaminaBonus	= MitamaUtil.GetPassiveParam((int)friendList[id].GetFriendMitamaID(), (int)friendList[id].GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_02);
		int passiveAttackBonus	= MitamaUtil.GetPassiveParam((int)friendList[id].GetFriendMitamaID(), (int)friendList[id].GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_01);

		// HP and attack include the passive bonus, while speed and cost pass unchanged; closing
		// the popup calls ClickedInfoCloseBtn.
		mitamaInfo.CreateMitamaInfo(E_CALLER_SCENE.JOB_SELECT, (int)friendList[id].GetFriendMitamaID(),
		                            (MitamaLevel)((int)friendList[id].GetFriendMitamaLevel()),
		                            _hitPoint	: (UInt32)friendList[id].GetFriendStamina()+ (UInt32)passiveStaminaBonus,
		                            _attack		: (uint)friendList[id].GetFriendAttack() + (uint)passiveAttackBonus,
		                            _speed		: (uint)friendList[id].GetFriendSpeed(),
		                            _cost		: (uint)friendList[id].GetFriendCost(),
		                            _acquirePassiveNum	: (uint)friendList[id].GetFriendAwakeCount(), 
		                            _layer		: UILayer.LAYER_FRONT,
		                            isFriend	: friendList[id].GetFriendF(), 
		                            funcBack	: ClickedInfoCloseBtn 
		);
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	御霊顔マップ後用
	//--------------------------------------------------------------------------------------------
	private void ClickedMitamaStill()
	{
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	閉じるボタンコールバック
	//--------------------------------------------------------------------------------------------
	private void ClickedInfoCloseBtn()
	{
		// Passes FinalizeMitamaInfo to OnFinalize as its completion callback.
		mitamaInfo.OnFinalize(FinalizeMitamaInfo);
	}
	
	//--------------------------------------------------------------------------------------------
	//!	@brief	閉じるボタン後用
	//--------------------------------------------------------------------------------------------
	private void FinalizeMitamaInfo()
	{
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	並び順変更ボタンコールバック
	//--------------------------------------------------------------------------------------------
	private void ClickedChangeOrderButton()
	{
		// Passes the currently shown order to JobSelectManager, flips isDispSort, and registers
		// the close callback again so that closing the popup runs OrderSelectClose.
		jobMgr.ClickedChangeOrderBtn( friendList );
		isDispSort = ( isDispSort == true ) ? false : true;
		dispSortSelect.SetExecCloseCallbackFunc( OrderSelectClose );
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	表示順でソートした時の再構築
	//--------------------------------------------------------------------------------------------
	private void UpdateSortedUIParts(List<VFriend> sortedList)
	{
		// Rows are not rebuilt: the new list replaces friendList, and each existing row's widgets
		// are rewritten for friendList[i]. The list must not be longer than the row count built in
		// CreateFriendList, because every widget list is indexed by i.
		friendList = sortedList;
		for (int i = 0; i < friendList.Count; ++i)
		{
			baseUISprite[i].color = FriendUtil.GetAttrColor((int)friendList[i].GetFriendMitamaID());			
			attrUISprite[i].spriteName = MitamaUtil.GetMitamaAttributeFrame((int)friendList[i].GetFriendMitamaID());

			// Both the sprite's atlas and the button's sprite switch to the new face, keyed by the
			// same file name.
			stillUISprite[i].atlas = AtlasManager.Instance.GetMitama_S_StillAtlas( MitamaUtil.GetMitama_S_FileName( friendList[i].GetFriendMitamaID() ) );
		    UIManager.Instance.ChangeButtonSprite( MitamaUtil.GetMitama_S_FileName( friendList[i].GetFriendMitamaID() ), stillUISprite[i].transform.parent.GetComponent<UIButton>() );
		    
			// Hidden first, then shown only for an entry that is both a friend and a favorite, the
			// same rule used at creation.
			favoriteMrkUISprite[i].gameObject.SetActive( false );
			if( friendList[i].GetFriendF() == true )
			{
				friendMrkUISprite[i].gameObject.SetActive( true );
			
				if( friendList[i].GetFavoriteF() == true )
				{
					favoriteMrkUISprite[i].gameObject.SetActive( true );
				}
			}else{
				friendMrkUISprite[i].gameObject.SetActive( false );
			}
			
			UpdateMitamaMarker(i);
			
			userNameUILabel[i].text = friendList[i].GetFriendName();
			mitamaLvUILabel[i].text = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_LV) + MitamaUtil.GetLevelString((MitamaLevel)((int)friendList[i].GetFriendMitamaLevel()));
			// Shows the stored level plus 1, so a stored 0 appears as 1.
			userLvUILabel[i].text = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_DANI) + (friendList[i].GetFriendLevel() + 1).ToString();
			
			// A friend gets the KIZUNA_FRIEND value and anyone else gets KIZUNA_TANIN; this text
			// replaces the one CreateFriendList set.
			if( friendList[i].GetFriendF() == true )
			{
				friendPtUILabel[i].text = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT) + DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_FRIEND).ToString();
			}else{
				friendPtUILabel[i].text = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT) + DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_TANIN).ToString();
			}
			
			// The point label is shown only while GetAlreadyF is false.
			if( friendList[i].GetAlreadyF() == true )
			{
				friendPtUILabel[i].gameObject.SetActive(false);
			}else{
				friendPtUILabel[i].gameObject.SetActive(true);
			}
			
			// Only friends show a remaining time. One hour or more shows whole hours; under an
			// hour shows minutes plus 1, so 0:04:10 left shows 5.
			if( friendList[i].GetFriendF() == true )
			{
				DateTime time = GetFriendLimitTime( friendList[i] );
				
				timeUILabel[i].gameObject.SetActive(true);
				if( time.Hour >= 1 )
				{
					timeUILabel[i].text = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_SUKETTO_TIME_00 ), time.Hour) ;
				}else if( time.Hour == 0 ){
					timeUILabel[i].text = String.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_SUKETTO_TIME_01 ), time.Minute + 1) ;
				}
			}else{
				timeUILabel[i].gameObject.SetActive(false);
			}
		}
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	表示順設定画面オーバー
	//--------------------------------------------------------------------------------------------
	private void OrderSelectClose()
	{
		// The back logic sees isDispSort true and only closes the popup, leaving the screen open.
		ClickedFriendSelectBackButton();
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	1分ごとに受ける
	//--------------------------------------------------------------------------------------------
	private void UpdateLimitTime()
	{
		// Runs once a minute from FixedUpdate. An entry at exactly 0:00:00 shows 0 in the minute
		// format; otherwise the hour or minute-plus-one rule applies. Hidden labels of non-friends
		// are updated too.
		for (int i = 0; i < friendList.Count; i++) {
			DateTime time = GetFriendLimitTime( friendList[i] );
				
			if( time.Hour == 0 && time.Minute == 0 && time.Second == 0 )
			{
				timeUILabel[i].text = String.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_SUKETTO_TIME_01 ), time.Minute) ;
			}else if( time.Hour >= 1 ){
				timeUILabel[i].text = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_SUKETTO_TIME_00 ), time.Hour) ;
			}else if( time.Hour == 0 ){
				timeUILabel[i].text = String.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_SUKETTO_TIME_01 ), time.Minute + 1) ;
			}				
		}
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	戻るボタンのコールバック
	//--------------------------------------------------------------------------------------------
	private void ClickedFriendSelectBackButton()
	{
		// While the sort popup is open, a press only closes it and refreshes the caption. Only a
		// press with no popup open sets isDestroy, which Update turns into teardown.
		if (isDispSort) {
			DispOrderSelect orderFriendSelect = gameObject.GetComponent<DispOrderSelect>();
			orderFriendSelect.DestroyObject();

			SortFriendList();						
			isDispSort = false;
		}else{
			isDestroy = true;
		}
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	期限時間を取る
	//--------------------------------------------------------------------------------------------
	private DateTime GetFriendLimitTime(VFriend friend)
	{
		// Returns a DateTime whose hour, minute and second carry the time left until the entry's
		// limit; its date is today's and carries no meaning.
		DateTime LimitTime = friend.GetLimitTime();
		DateTime NowTime =  System.DateTime.Now;
		TimeSpan diffTime = LimitTime - NowTime;

		// A span of zero or less returns 0:00:00. For a negative span the three components are all
		// zero or negative, so this test catches it.
		if( diffTime.Seconds <= 0 && diffTime.Minutes <= 0 && diffTime.Hours <= 0 )
		{
			return new DateTime( NowTime.Year, NowTime.Month, NowTime.Day, 0, 0, 0);
		}
			
		// Only the Hours, Minutes and Seconds components are combined, so whole days in the span
		// are not included. Example: 2:05:30 left gives 7530 seconds, then hour 2, 330 seconds
		// left, min 5, seconds 30.
		int sec = diffTime.Hours * 3600 + diffTime.Minutes * 60 + diffTime.Seconds;
			
		int hour = sec / 3600;
		sec -= hour * 3600;
			
		int min = sec / 60;
		sec -= min * 60;
			
		int seconds = sec;
			
		return new DateTime( NowTime.Year, NowTime.Month, NowTime.Day, hour, min, seconds);
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	御魂IDの配列から番号取得
	//--------------------------------------------------------------------------------------------
	private int GetArrayIndex(int id)
	{
		// Linear search that returns the first match. It returns 0 when nothing matches, which
		// cannot be told apart from a match at index 0.
		for (int i = 0; i < mitamaID.Length; i++) {
			if( mitamaID[i] == id )
			{
				return i; 
			}
		}
		
		return 0;
	}
	
	//--------------------------------------------------------------------------------
	//!	@brief	背景パラメータテーブル
	//--------------------------------------------------------------------------------------------
	private void CreateParamBase(RECTS16 _rect,GameObject parentObj = null)
	{
		// Three strips, 26 pixels tall, sit 69 pixels below the row's top-left. Their widths are
		// 100, 135 and 135 from offsets 106, 210 and 349, leaving 4-pixel gaps (106 + 100 + 4 =
		// 210); the level, point and time labels lie on them.
		RECTS16[] _baseRect = new RECTS16[]
		{
			new RECTS16( (short)( _rect.x + 106 ), ( short )( _rect.y + 69 ), 100 , 26 ),	
			new RECTS16( (short)( _rect.x + 210 ), ( short )( _rect.y + 69 ), 135 , 26 ),	
			new RECTS16( (short)( _rect.x + 349 ), ( short )( _rect.y + 69 ), 135 , 26 ),	
		};

		for( int i=0;i<_baseRect.Length;i++ )
		{
			// Each strip is a white fadeMask sprite at 15 percent alpha, pivoted top-left because
			// the rects hold corners. SetPriority reads them back as index row * 3 + j.
			UILayoutSprite _sprite = new UILayoutSprite(UILayer.LAYER_MIDDLE,"fadeMask",_baseRect[i],true);
			_sprite.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject _obj = UIManager.Instance.CreateSprite(_sprite);
			UISprite _uiSprite = _obj.GetComponent< UISprite >();
			_uiSprite.color = Color.white;
			_uiSprite.alpha = 0.15f;
			paramBaseUISprite.Add( _uiSprite );
			if( parentObj != null )
			{
				UIManager.RelateParentChild(parentObj,_obj,false);
			}
		}
	}

	//--------------------------------------------------------------------------------
	//!	@brief	アルファ値状態を更新
	//--------------------------------------------------------------------------------------------
	private void UpdateAlpha()
	{
		// For orders without a second value, each frame forces full opacity and the level text;
		// fadeAlpha and isDispLv keep their values.
		if( !IsFade() )
		{
			for( int i = 0 ; i < friendList.Count ; i ++ )
			{
				lvLabel[i].alpha = 1.0f;
				SetLevelStr( i );
			}
			return;
		}

		if( fadeState == E_FADE_STATE.FADE_OUT )
		{
			// With FADE_TIME 1, alpha falls by one per second, about 0.016 per frame at 60 fps.
			fadeAlpha -= Time.deltaTime / FADE_TIME;

			for( int i = 0 ; i < friendList.Count ; i ++ )
			{
				lvLabel[i].alpha = fadeAlpha;
			}
			
			// The text flips between level and stat while it is invisible, and the fade-in then
			// reveals it; alpha may dip slightly below 0 before this runs.
			if( fadeAlpha <= 0.0f )
			{
				fadeState = E_FADE_STATE.FADE_IN;
				isDispLv = !isDispLv;
				ChangeInfoStr();
			}
		}
		else
		{
			fadeAlpha += Time.deltaTime / FADE_TIME;

			for( int i = 0 ; i < friendList.Count ; i ++ )
			{
				lvLabel[i].alpha = fadeAlpha;
			}
			
			// Waits until alpha passes 1, so each text takes about two seconds per full cycle.
			if( fadeAlpha > 1.0f )
			{
				fadeState = E_FADE_STATE.FADE_OUT;
			}
		}
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	明滅するかどうか
	//--------------------------------------------------------------------------------------------
	private bool IsFade()
	{
		// Blinking applies only to the five orders for which ChangeInfoStr has a stat; any other
		// order shows only the level.
		FriendSort sort = VConfigData.GetFriendSort();
		
		switch( sort )
		{
		case FriendSort.FS_STAMINA:
		case FriendSort.FS_ATTACK:
		case FriendSort.FS_SPEED:
		case FriendSort.FS_COST:
		case FriendSort.FS_RARITY:
			return true;
		}
		
		return false;
	}
	
	//--------------------------------------------------------------------------------------------
	//!	@brief	データ種類から主に表示する文字列を更新
	//--------------------------------------------------------------------------------------------
	private void ChangeInfoStr( )
	{
		// Re-reads the saved order so the stat follows the current setting, even if it changed
		// after OnCreate.
		order = VConfigData.GetFriendSort();
		
		switch( order )
		{
		case FriendSort.FS_STAMINA:
			// When isDispLv is false this shows the stat half of the blink, here stamina plus its
			// passive bonus; otherwise it shows the level.
			for( int i = 0 ; i < lvLabel.Length ; i ++ )
			{
				if( !isDispLv )
				{
					int passiveStaminaBonus	= MitamaUtil.GetPassiveParam((int)friendList[i].GetFriendMitamaID(), (int)friendList[i].GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_02);
					lvLabel[i].text = ( friendList[i].GetFriendStamina() + passiveStaminaBonus).ToString();
				}else{
					SetLevelStr( i );
				}
			}
			break;
		case FriendSort.FS_ATTACK:
			for( int i = 0 ; i < lvLabel.Length ; i ++ )
			{
				if( !isDispLv )
				{
					int passiveAttackBonus	= MitamaUtil.GetPassiveParam((int)friendList[i].GetFriendMitamaID(), (int)friendList[i].GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_01);
					lvLabel[i].text = ( friendList[i].GetFriendAttack() + passiveAttackBonus).ToString();
				}else{
					SetLevelStr( i );
				}
			}
			break;
		case FriendSort.FS_SPEED:
			for( int i = 0 ; i < lvLabel.Length ; i ++ )
			{
				if( !isDispLv )
				{
					// Speed shows a label string from mitama data by ID, not the entry's own speed
					// value.
					lvLabel[i].text = MitamaUtil.GetMitamaSpeedLabel((int)friendList[i].GetFriendMitamaID());
				}else{
					SetLevelStr( i );
				}
			}
			break;
		case FriendSort.FS_COST:
			for( int i = 0 ; i < lvLabel.Length ; i ++ )
			{
				if( !isDispLv )
				{
					int mitamaId = friendList[i].GetFriendMitamaID();
					// Cost comes from mitama data by ID, not from the entry.
					lvLabel[i].text = DataManager.GetArrayMitama().GetCost(mitamaId).ToString();
				}else{
					SetLevelStr( i );
				}
			}
			break;
		case FriendSort.FS_RARITY:
			for( int i = 0 ; i < lvLabel.Length ; i ++ )
			{
				if( !isDispLv )
				{
					int mitamaId = friendList[i].GetFriendMitamaID();
					// Adds 1 to the stored rarity value, so 0 shows as 1.
					lvLabel[i].text = ( (int)DataManager.GetArrayMitama().GetRarity(mitamaId) + 1).ToString();
				}else{
					SetLevelStr( i );
				}
			}
			break;
		default:
			// Orders without a stat keep showing the level.
			for( int i = 0 ; i < lvLabel.Length ; i ++ )
			{
				SetLevelStr( i );
			}
			break;
		}
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	レベル用文字列を更新
	//--------------------------------------------------------------------------------------------
	private void SetLevelStr( int index )
	{
		// Compares the entry's level with the maximum for its mitama; an exact match shows the
		// max-level message instead of a number.
		int mitamaId = friendList[index].GetFriendMitamaID();
		int maxLevel = DataManager.GetArrayMitama().GetLevelMax(mitamaId);		

		if( maxLevel == friendList[index].GetFriendMitamaLevel() )
		{
			lvLabel[index].text = SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_LV_MAX );	
		}
		else
		{
			string str = MitamaUtil.GetLevelString((MitamaLevel)friendList[index].GetFriendMitamaLevel());
			lvLabel[index].text = SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_SORT_LV ) + str;
		}
	}
	
	//--------------------------------------------------------------------------------------------
	//!	@brief	無銘マップテクスチャ生成
	//--------------------------------------------------------------------------------------------
	private UIAtlas CreateFriendMitamaAtlas()
	{
		// Builds nothing: returns the atlas JobSelectManager holds, which DestroyObject releases.
		return jobMgr.MitamaAtlas;
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	画像リソース用のコンポーネント
	//--------------------------------------------------------------------------------------------
	void InitComponent()
	{
		// Recreates every per-row list empty, so the build starts at index 0 and row i lines up
		// with friendList[i].
		baseUISprite = new List<UISprite>();
		nameBaseUISprite = new List<UISprite>();
		attrUISprite = new List<UISprite>();
		stillUISprite = new List<UISprite>();
		friendMrkUISprite = new List<UISprite>();
		favoriteMrkUISprite = new List<UISprite>();
		rarityUISprite = new List<UISprite>();
		paramBaseUISprite = new List<UISprite>();
		
		mitamaLvUILabel = new List<UILabel>();
		userNameUILabel = new List<UILabel>();
		userLvUILabel = new List<UILabel>();
		friendPtUILabel = new List<UILabel>();
		timeUILabel = new List<UILabel>();
		limitTime = new List<int>();
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	無銘オブジェクト生成
	//--------------------------------------------------------------------------------------------
	private void CreateFriendList()
	{
		InitComponent();

		// More than MAX_DISP_FRIEND_NUM rows, which is 6, switch to a scroll list; six or fewer
		// are placed directly at fixed positions.
		int FRIEND_STEP = ( int )E_LAYOUT.FRIEND_STEP;		
        bool isScroll = friendList.Count > MAX_DISP_FRIEND_NUM ? true : false;
		UIScrollList scrollList = null;

		if( isScroll )
		{
			// The scroll view is 521 by 710, centered at (270, 516), with items of 500 by 108, the
			// size of one row background.
			const int _x = 270;
			const int _y = 516;
			const int _w = 521;
			const int _h = 710;
			
			const int SCROLL_ITEM_W = 500;
			const int SCROLL_ITEM_H = 108;

			var _list = new UILayoutScrollList(UILayer.LAYER_MIDDLE,UIDirection.VERTICAL,
			                                   _x,_y,_w,_h,SCROLL_ITEM_W,SCROLL_ITEM_H);
			GameObject _obj = UIManager.Instance.CreateScrollList(_list);
			
			// The root takes the scroll list's parent at zero offset and unit scale, then the list
			// moves under the root, so hiding or destroying the root covers it.
			objFriendSelectPanel.transform.parent = _obj.transform.parent;
			objFriendSelectPanel.transform.localPosition = Vector3.zero;
			objFriendSelectPanel.transform.localScale = Vector3.one;
			
			_obj.transform.parent = objFriendSelectPanel.transform;
			
			scrollList = _obj.GetComponent< UIScrollList >();
		}

		// Depth of the first row background as created; SetPriority derives every later depth from
		// it.
		int firstDepth = 0;

		for( int i = 0 ; i < friendList.Count ; i ++ )
		{
			//人単位で貼り付けていき、さらに詳細情報をはる
			//箇所背景
			RECTS16 _rect = new RECTS16(
				( short )( (int)E_LAYOUT.FRIEND_BASE_0_X + (int)E_LAYOUT.FRIEND_BASE_0_W / 2 ),
				( short )( ( int )E_LAYOUT.FRIEND_BASE_0_Y + ( int )E_LAYOUT.FRIEND_BASE_0_H / 2 + FRIEND_STEP * i ),
				( int )E_LAYOUT.FRIEND_BASE_0_W,
				( int )E_LAYOUT.FRIEND_BASE_0_H );
			// Top-left of the row, for example (20, 281) for row 1; each part below is placed at p
			// plus its layout value minus FRIEND_BASE_0.
			POINTS16 p = new POINTS16(
				(short)( _rect.x - _rect.w / 2 ),
				(short)( _rect.y - _rect.h / 2 ) );

			GameObject uiSprite = null;
			
			var btn = new UILayoutButton(UILayer.LAYER_MIDDLE,"com_prt_friend_base",this.gameObject,
			                             "ClickedFriendButton",_rect,true,E_SE.CMN_CHOICE, "");
			uiSprite = UIManager.Instance.CreateButton(btn, null, UISprite.Type.Sliced);
			
			UIButtonEffect effect = uiSprite.GetComponent<UIButtonEffect>();
			effect.SetEffectType(UIButtonEffect.EffectType.START);
			
			// ClickedFriendButton parses this name back into the row index.
			uiSprite.name = i.ToString();
			
			UISprite sprite = uiSprite.GetComponentInChildren< UISprite >();
			Color color = FriendUtil.GetAttrColor((int)friendList[i].GetFriendMitamaID());
			sprite.color = color;
			baseUISprite.Add(sprite);

			if( i == 0 )
			{
				firstDepth = sprite.depth;
			}
			
			// Hover and pressed colors equal the attribute color, so touching the row does not
			// change its tint.
			UIButton uiButton = uiSprite.GetComponent< UIButton >();
			uiButton.hover = color;
			uiButton.pressed = color;
			
			// Without a scroll list, the root moves to the first row's parent at zero offset and
			// unit scale, so rows keep their local coordinates under it. Every row, including the
			// first, ends up under the root.
			if( !isScroll && i == 0 )
			{
				objFriendSelectPanel.transform.parent = uiSprite.transform.parent;
				objFriendSelectPanel.transform.localPosition = Vector3.zero;
				objFriendSelectPanel.transform.localScale = Vector3.one;

				uiSprite.transform.parent = objFriendSelectPanel.transform;
			}else{
				uiSprite.transform.parent = objFriendSelectPanel.transform;
			}

			//名前用背景
			UILayoutSprite _nameSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_friend_base_01",
			                                                p.x + ( int )E_LAYOUT.FRIEND_BASE_1_X - ( int )E_LAYOUT.FRIEND_BASE_0_X,
			                                                p.y + ( int )E_LAYOUT.FRIEND_BASE_1_Y - ( int )E_LAYOUT.FRIEND_BASE_0_Y,476,50,true);
			_nameSprite.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject objName = UIManager.Instance.CreateSprite(_nameSprite, null, UISprite.Type.Sliced);
			UISprite _nameSpriteParts = objName.GetComponent<UISprite>();			
			nameBaseUISprite.Add( _nameSpriteParts );
			UIManager.RelateParentChild(uiSprite,objName,false);
			
			//絆締結マーカー
			UILayoutSprite _friendSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_mrk_friend",
			                                                p.x + ( int )E_LAYOUT.FRIEND_MRK_X - ( int )E_LAYOUT.FRIEND_BASE_0_X,
			                                                p.y + ( int )E_LAYOUT.FRIEND_MRK_Y - ( int )E_LAYOUT.FRIEND_BASE_0_Y,true);
			_friendSprite.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject objFriendMarker = UIManager.Instance.CreateSprite(_friendSprite, null, UISprite.Type.Simple);
			UISprite _friendPartsSprite = objFriendMarker.GetComponent<UISprite>();			
			friendMrkUISprite.Add( _friendPartsSprite );
			UIManager.RelateParentChild(uiSprite,objFriendMarker,false);

			// Hidden at creation for non-friends; UpdateSortedUIParts sets it again from the
			// sorted data.
			if( friendList[i].GetFriendF() == false )
			{
				objFriendMarker.SetActive(false);
			}

			//お気に入りマーカー
			UILayoutSprite _favoriteSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_icon_favorite",
			                                                     p.x + ( int )E_LAYOUT.FRIEND_MRK_X - ( int )E_LAYOUT.FRIEND_BASE_0_X + 22,
			                                                     p.y + ( int )E_LAYOUT.FRIEND_MRK_Y - ( int )E_LAYOUT.FRIEND_BASE_0_Y - 16,true);
			_favoriteSprite.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject objFavoriteMarker = UIManager.Instance.CreateSprite(_favoriteSprite, null, UISprite.Type.Simple);
			UISprite _favoritePartsSprite = objFavoriteMarker.GetComponent<UISprite>();
			favoriteMrkUISprite.Add( _favoritePartsSprite );
			UIManager.RelateParentChild(uiSprite,objFavoriteMarker,false);
			
			// Reduces to hiding the icon unless the entry is both a friend and a favorite.
			if( friendList[i].GetFriendF() == false || ( friendList[i].GetFriendF() == true && friendList[i].GetFavoriteF() == false ) )
			{
				objFavoriteMarker.SetActive(false);
			}

			RECTS16 rectBase = new RECTS16( p.x, p.y, _rect.w, _rect.h );
			// Passing the row object as parent keeps the strips attached to this row.
			CreateParamBase( rectBase, uiSprite );

			//ユーザーLv
			string str = String.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEVEL), friendList[i].GetFriendLevel().ToString( ));
			int fontSize = 18;
			POINTS16 _lvP = new POINTS16( (short)( p.x + (int)E_LAYOUT.USER_LEVEL_X - (int)E_LAYOUT.FRIEND_BASE_0_X ), 
			                              (short)( p.y + (int)E_LAYOUT.USER_LEVEL_Y - (int)E_LAYOUT.FRIEND_BASE_0_Y + fontSize / 2 ) );
			var userLvlabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, str, fontSize, _lvP);
			userLvlabel.uiPivot = UIWidget.Pivot.Left;
			GameObject userLvObj = UIManager.Instance.CreateLabel( userLvlabel );
			UILabel userLveLabel = userLvObj.GetComponent<UILabel>();
			userLveLabel.color = Color.white;
			userLvUILabel.Add( userLveLabel );
			userLvObj.transform.parent = uiSprite.transform;
			
			//絆締結ポイント
			string friendStr = String.Empty;
			int pointFontSize = 18;
			// This text is replaced by UpdateSortedUIParts, which OnCreate calls right after the
			// build.
			if( friendList[i].GetFriendF() == false )
			{
				int pt = DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_FRIEND);
				friendStr = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT) + pt.ToString( );
			}else{
				int pt = DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_TANIN);
				friendStr = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT) + pt.ToString( );
			}
			POINTS16 _pointP = new POINTS16( (short)( p.x + (int)E_LAYOUT.POINT_X - (int)E_LAYOUT.FRIEND_BASE_0_X ), 
			                                 (short)( p.y + (int)E_LAYOUT.POINT_Y - (int)E_LAYOUT.FRIEND_BASE_0_Y + pointFontSize / 2 ) );
			var pointLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, friendStr, pointFontSize, _pointP);
			pointLabel.uiPivot = UIWidget.Pivot.Left;
			GameObject pointObj = UIManager.Instance.CreateLabel( pointLabel );
			UILabel pointLabelComponent = pointObj.GetComponent<UILabel>();
			pointLabelComponent.color = Color.white;
			friendPtUILabel.Add( pointLabelComponent );
			pointObj.transform.parent = uiSprite.transform;

			if( friendList[i].GetAlreadyF() == true )
			{
				pointObj.SetActive(false);
			}

			//期限時間
			DateTime time = friendList[i].GetLimitTime();
			int hour = time.Hour;
			int min = time.Minute;
			int sec = time.Second;
			limitTime.Add( hour * 3600 + min * 60 + sec );

			string limitStr = String.Empty;
			if( hour >= 1 )
			{
				limitStr = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_SUKETTO_TIME_00 ), hour) ;
			}else if( hour == 0 ){
				limitStr = String.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_SUKETTO_TIME_01 ), min + 1) ;
			}
			int limitFontSize = 18;
			POINTS16 _limitP = new POINTS16( (short)( p.x + (int)E_LAYOUT.TIME_X - (int)E_LAYOUT.FRIEND_BASE_0_X ), 
			                                 (short)( p.y + (int)E_LAYOUT.TIME_Y - (int)E_LAYOUT.FRIEND_BASE_0_Y + limitFontSize / 2 ) );
			var limitLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, limitStr, limitFontSize, _limitP);
			limitLabel.uiPivot = UIWidget.Pivot.Left;
			GameObject limitObj = UIManager.Instance.CreateLabel( limitLabel );
			UILabel limitLabelComponent = limitObj.GetComponent<UILabel>();
			limitLabelComponent.color = Color.white;
			timeUILabel.Add( limitLabelComponent );
			limitObj.transform.parent = uiSprite.transform;
			
			//ユーザー名
			string userStr = friendList[i].GetFriendName();
			int nameFontSize = 24;
			POINTS16 _nameP = new POINTS16( (short)( p.x + (int)E_LAYOUT.USER_NAME_X - (int)E_LAYOUT.FRIEND_BASE_0_X ), 
			                                (short)( p.y + (int)E_LAYOUT.USER_NAME_Y - (int)E_LAYOUT.FRIEND_BASE_0_Y + nameFontSize / 2 ) );
			var nameLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, userStr, nameFontSize, _nameP);
			nameLabel.uiPivot = UIWidget.Pivot.Left;
			GameObject nameObj = UIManager.Instance.CreateLabel( nameLabel );
			UILabel nameLabelComponent = nameObj.GetComponent<UILabel>();
			userNameUILabel.Add( nameLabelComponent );
			nameObj.transform.parent = uiSprite.transform;

			//御霊描画
			GameObject mitamaButton = null;
			string stillName = MitamaUtil.GetMitama_S_FileName(friendList[i].GetFriendMitamaID());
			
			// A short tap goes to ClickedMitamaStill and a long tap to LongTapMitamaStill, and
			// both are named by string, so renaming a handler needs the string changed too.
			var mBtn = new UILayoutButton(UILayer.LAYER_MIDDLE,stillName,this.gameObject,
			                              "ClickedMitamaStill",p.x + ( int )E_LAYOUT.MITAMA_FACE_X - ( int )E_LAYOUT.FRIEND_BASE_0_X + (int)E_LAYOUT.MITAMA_FACE_W / 2 ,
			                              p.y + ( int )E_LAYOUT.MITAMA_FACE_Y - ( int )E_LAYOUT.FRIEND_BASE_0_Y + (int)E_LAYOUT.MITAMA_FACE_H / 2,94,94,
			                              E_SE.NON_SE, "LongTapMitamaStill");
		    mBtn.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas( stillName );
			mitamaButton = UIManager.Instance.CreateButton(mBtn);

			UIButtonEffect mitamaEffect = mitamaButton.GetComponent<UIButtonEffect>();
			mitamaEffect.SetEffectType(UIButtonEffect.EffectType.NONE);

			// Named with the row index like the row button, so that LongTapMitamaStill can parse
			// it.
			mitamaButton.name = i.ToString() ;
			mitamaButton.transform.parent = uiSprite.transform;

			UISprite mitamaSprite = mitamaButton.GetComponentInChildren< UISprite >();
			stillUISprite.Add( mitamaSprite );

            // ランク数値マーカー
			CreateMitamaMarker ( UILayer.LAYER_MIDDLE, mitamaButton,new POINTS16( (short)( p.x + ( int )E_LAYOUT.MITAMA_FACE_X - ( int )E_LAYOUT.FRIEND_BASE_0_X + ( int )E_LAYOUT.MITAMA_FACE_W / 2 - 47), ( short )( p.y + ( int )E_LAYOUT.MITAMA_FACE_Y - ( int )E_LAYOUT.FRIEND_BASE_0_Y + ( int )E_LAYOUT.MITAMA_FACE_H / 2 - 47)), i );

			// Centered like the face button but 104 by 104, 10 pixels larger, so it frames the
			// 94-pixel face.
			RECTS16 _attrRect = new RECTS16(
				( short )( p.x + ( int )E_LAYOUT.MITAMA_FACE_X - ( int )E_LAYOUT.FRIEND_BASE_0_X + ( int )E_LAYOUT.MITAMA_FACE_W / 2 ),
				( short )( p.y + ( int )E_LAYOUT.MITAMA_FACE_Y - ( int )E_LAYOUT.FRIEND_BASE_0_Y + ( int )E_LAYOUT.MITAMA_FACE_H / 2 ),
				104,
				104);

			FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
			Attribute mitamaAttr = mitamaData.GetAttribute(friendList[i].GetFriendMitamaID() );

			UILayoutSprite attrSprite = null;

			// ATT_START, ATT_TOTSU and ATT_SAI map to circle sprites 00, 01 and 02.
			switch( mitamaAttr )
			{
			case Attribute.ATT_START:
				attrSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_circle_00", _attrRect,true);
				break;
			case Attribute.ATT_TOTSU:
				attrSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_circle_01", _attrRect,true);
				break;
			case Attribute.ATT_SAI:
				attrSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_circle_02", _attrRect,true);
				break;
			default:
				Debug.LogError("Attribute Value Error");
				break;
			}

			GameObject objAttr = UIManager.Instance.CreateSprite(attrSprite);
			UISprite uisprite = objAttr.GetComponent< UISprite >();
			attrUISprite.Add( uisprite );
			
			objAttr.transform.parent = mitamaButton.transform;
			
			// The label's right edge sits at (p.x + 79, p.y + 94), at the lower right of the face,
			// and the label is squeezed to 80 percent width.
			int posX = p.x + 5 + 74;
			int posY = p.y + 94;
			string str1 = SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_SORT_LV ) + MitamaUtil.GetLevelString((MitamaLevel)friendList[i].GetFriendMitamaLevel()).ToString();
			var labelLv = new UILayoutLabel( UILayer.LAYER_MIDDLE, str1, 16, 
			                                 posX, posY, UILabelEffect.OUTLINE, Color.black);
			labelLv.uiPivot = UIWidget.Pivot.Right;
			
			GameObject gameObjeLvLabel = UIManager.Instance.CreateLabel( labelLv );
			UILabel pLabel = gameObjeLvLabel.GetComponent<UILabel>();
			pLabel.color = UIManager.Instance.defaultWhite;
			// The same label goes into lvLabel and mitamaLvUILabel, so blinking and re-sorting
			// write one shared text object.
			lvLabel[i] = pLabel;

			Vector3 _wkvec = gameObjeLvLabel.transform.localScale;
			gameObjeLvLabel.transform.localScale = new Vector3( _wkvec.x * 0.8f, _wkvec.y, _wkvec.z );
			UIManager.RelateParentChild( mitamaButton, gameObjeLvLabel, false );
			mitamaLvUILabel.Add( pLabel );

			if( isScroll )
			{
				// In scroll mode each row is handed to the list after all of its parts exist.
				scrollList.AddItem( uiSprite );
			}
		}

		// Depths are set after all rows exist, because each depth depends on the total row count.
		SetPriority( firstDepth );
		
		if( isScroll )
		{
			// Started only after every item has been added.
			scrollList.DispStart();
		}
	}

	//--------------------------------------------
	//!	@brief	レアリティマーカー生成

	private void CreateMitamaMarker( UILayer layer , GameObject parent, POINTS16 ptOffset ,int index)
	{
		// Starts with the sprite name for argument 1, and UpdateMitamaMarker later sets it from
		// the row's mitama ID. ptOffset is the face button's top-left, and the 28-pixel marker
		// sits one pixel inside it.
		string szSpriteName = MitamaUtil.GetRarityMarkSpriteName(1);
		
		UILayoutSprite markerNum = new UILayoutSprite( layer, szSpriteName, ptOffset.x + 1, ptOffset.y + 1,
		                                              28, 28,true);
		markerNum.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject goMarker = UIManager.Instance.CreateSprite(markerNum);
		UIManager.RelateParentChild( parent, goMarker, false );
		
		UISprite partsSprite = goMarker.GetComponent< UISprite >();
		rarityUISprite.Add( partsSprite );
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	uiの深度を更新し重なりを表現させる
	//--------------------------------------------------------------------------------------------
	private void SetPriority( int firstDepth )
	{
		// Each widget kind gets a band of friendList.Count depths: band * count + firstDepth +
		// row, with bands 0 to 14 in the order below. With 3 rows and firstDepth 10, backgrounds
		// get 10 to 12, name strips 13 to 15, and row 0's rarity marker 14 * 3 + 10 = 52, so each
		// kind draws above every earlier kind in all rows.
		for( int i = 0 ; i < friendList.Count ; i ++ )
		{
			int num = 0;
			baseUISprite[i].depth = num ++ * friendList.Count + firstDepth + i;
			nameBaseUISprite[i].depth = num ++ * friendList.Count + firstDepth + i;
			friendMrkUISprite[i].depth = num ++ * friendList.Count + firstDepth + i;
			favoriteMrkUISprite[i].depth = num ++ * friendList.Count + firstDepth + i;
			
			// Three strips per row, matching CreateParamBase.
			for( int j = 0 ; j < 3 ; j ++ )
			{
				paramBaseUISprite[i * 3 + j].depth = num ++ * friendList.Count + firstDepth + i;
			}
			
			stillUISprite[i].depth = num ++ * friendList.Count + firstDepth + i;
			attrUISprite[i].depth = num ++ * friendList.Count + firstDepth + i;
			userNameUILabel[i].depth = num ++ * friendList.Count + firstDepth + i;
			userLvUILabel[i].depth = num ++ * friendList.Count + firstDepth + i;
			friendPtUILabel[i].depth = num ++ * friendList.Count + firstDepth + i;
			timeUILabel[i].depth = num ++ * friendList.Count + firstDepth + i;
			
			mitamaLvUILabel[i].depth = num ++ * friendList.Count + firstDepth + i;
			rarityUISprite[i].depth = num ++ * friendList.Count + firstDepth + i;
		}
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	レアリティマーカー表示更新
	//--------------------------------------------------------------------------------------------
	private void UpdateMitamaMarker(int index)
	{	
		int mitamaId = friendList[index].GetFriendMitamaID();
		
		// The marker sprite is chosen from the row's current mitama ID, so it follows re-sorts.
		string szSpriteName = MitamaUtil.GetRarityMarkSpriteName( mitamaId );
		
		rarityUISprite[index].spriteName = szSpriteName;
	}
	void Start () {
		
	}
	
	void FixedUpdate()
	{
		if( objFriendSelectPanel != null )
		{	
			// Runs only while the root exists; once more than 60 seconds pass, UpdateLimitTime
			// refreshes the remaining-time labels.
			oneMinuteTimer += Time.fixedDeltaTime;
			if(  oneMinuteTimer > 60f )
			{
				oneMinuteTimer = 0f;
				timer ++;
				UpdateLimitTime();
			}
		}else{
			// With no root, both counters restart so a new screen begins a fresh minute.
			timer = 0;
			oneMinuteTimer = 0f;
		}
	}

	//--------------------------------------------------------------------------------------------
	//!	@brief	毎フレーム処理
	//--------------------------------------------------------------------------------------------	
	void Update () {

		//初期化リクエストかつ画像取得完了
		if( isReqInit && !isInitialized && AtlasManager.Instance.IsRequestLoadEmpty())
		{
			// Runs once, because OnCreate sets isInitialized and this test then fails.
			OnCreate();
		}

		// Blinking runs only after the build and while the root exists.
		if( isInitialized == true && objFriendSelectPanel != null ){
			UpdateAlpha();
		}
		
		//戻るボタンコールバック
		if( isDestroy ){
			// Teardown spans two frames. This one destroys the root, and since destruction
			// completes at frame end, a later frame finds it equal to null, reports to
			// JobSelectManager and clears isDestroy.
			if( objFriendSelectPanel != null )
			{
				
				DestroyObject();
			} else if( objFriendSelectPanel == null )
			{
				jobMgr.ClickedBackBtn( JobSelectManager.E_STATE.FRIEND_SELECT );
				isDestroy = false;
			}
		}
	}
}

/*
 * Drives the title screen as a per-frame state machine: OnUpdate first runs the title animation,
 * then one step of a switch on state, while network, dialog, web-view and animation callbacks
 * assign the next state when their requests finish. The startup path logs in, builds asset-bundle
 * lists and fixed data, loads common resources, builds the title UI and reports a banner display
 * before fading into TITLE. From TITLE a tap plays the start-button animation. Without a login it
 * then leads through the caution and user-agreement dialogs; with one, through player data, login
 * bonus and news to a scene change. BUILD_FIX_DATA is shared by several routes and hands over to
 * whatever reserveState the caller stored, and the bottom buttons open the agreement, a
 * device-change menu, or a multi-step cache clear that ends by quitting the application.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Nothing runs until Initialize moves state from INVALID to START, because OnUpdate has no case
/// for INVALID and UpdateProcessAnimation only acts in TITLE; after that, the frame-based animation
/// triggers count OnUpdate calls.
/// </summary>
public class TitleManager: MonoBehaviour
{
	/**
	 * ステート
	 */
	public enum State
	{
		/// <summary>
		/// Members after START take consecutive values and INVALID is pinned to -1 after MAX_STATE;
		/// every transition assigns a member by name and none steps by arithmetic, so reordering
		/// members changes only their numeric values.
		/// </summary>
		START				=	0,		///< 開始
		LOGIN 				,	///< ログイン
		SYNC_NET 			,		///< サーバ同期
		CREATE_CLOSE_SERVICE,	///< サービス終了通知のダイアログ生成
		CLOSE_SERVICE		,	///< サービス終了
		BUILD_ASSET_BUNDLE_LIST	,	///< アセットバンドルリスト構築
		ASSET_BUNDLE_DOWNLOADIND ,	///< アセットバンドルダウンロード中
		BUILD_ADJUST_PARAM 	,	///< アジャストパラメタ構築
		WAIT_ADJUST_PARAM_BUILD ,	///< アジャストパラメタビルド待ち
		BUILD_MIN_FIX_DATA 	,	///< 最少固定データ構築
		WAIT_MIN_FIX_DATA_BUILD , 	///< 最少固定データ構築待ち
		INIT_CONFIG_DATA,			///< コンフィグデータ初期化
		/// <summary>
		/// BUILD_FIX_DATA is not reached from INIT_CONFIG_DATA, which goes to BUILD_SYS_MSG; it is
		/// entered from CloseNews, YesNoUserAgreement and the restart success callbacks, each of
		/// which also stores the follow-on state in reserveState.
		/// </summary>
		BUILD_FIX_DATA,			///< 固定データ構築
		WAIT_FIX_DATA_BUILD,	///< 固定データ構築を待つ
		BUILD_SYS_MSG,			///< システムメッセージデータ構築
		WAIT_SYS_MSG_BUILD,		///< システムメッセージデータ構築を待つ
		
		DONWLOAD_AB_LAUNCH,		///< アセットバンドルDL開始
		WAIT_DOWNLOAD_AB_LAUNCH,	///< アセットバンドルDLを待つ
		LOAD_COMMON_RESOURCE,	///< コモンリソース読み込み
		WAIT_LOAD_COMMON_RESOURCE,	///< リソース読み込み待ち
		RECREATE_UI,					///< UI再生成
		BUNNER_DISP_COUNT,				///< バナー表示カウントアップ
		WAIT_BUNNER_DISP_COUNT,			///< バナー表示カウントアップ終了を待機
		FADEIN_TITLE	,		///< タイトルへフェードイン
		/// <summary>
		/// TITLE is the only state in which UpdateProcessAnimation advances its frame counter,
		/// TouchScreenFunc accepts a tap and CacheClear starts; several dialog callbacks fall back
		/// to it.
		/// </summary>
		TITLE			,		///< タイトル
		GAME_START		,		///< ゲーム開始
		CREATE_CAUTION_DIALOG	,	///< 注意事項ダイアログ生成
		CAUTION			,		///< 注意事項表示
		USER_AGREEMENT						,	///< ユーザーエージェンメント
		USER_AGREEMENT_COLSE_WAIT				,	///< ユーザーエージェンメントを閉じるまでウェイト.
		USER_AGREEMENT_CONFIRM					,	///< ユーザーエージェンメント確認.
		USER_AGREEMENT_CONFIRM_WAIT				,	///< ユーザーエージェンメント確認待ち.
		USER_AGREEMENT_REFUSE					,	///< ユーザーエージェンメント拒否確認.
		PLAYER_DATA_LOAD			,	///< プレイヤーデータ取得
		PLAYER_DATA_LOADING			,	///< プレイヤーデータ取得中
		PLAYER_DATA_LOAD_SUCESS		,	///< プレイヤーデータ取得完了後処理
		/// <summary>
		/// While CHANGE_KINDS holds, OnUpdate does nothing; CallBackMachineChangeClose returns to
		/// TITLE.
		/// </summary>
		CHANGE_KINDS				,	///< 機種変UI起動中.

		LOGIN_BONUS_CHECK			,//  ログインボーナスの確認.
		LOGIN_BONUS					,//  ログインボーナス報酬を開く.
		
		NEWS			,		///< ニュース
		TO_PROLOGE		,		///< プロローグへ
		TO_SELECT_AREA  ,       ///< エリア選択へ
		
		TO_INTRO		,		///< オープニングイントロダクションへ
		TO_BATTLE		,		///< バトルへ
		TO_TRAINING		,		///< トレーニングへ
		
		PREPARE_BATTLE			,	///< バトル準備処理
		WAIT_PREPARE_BATTLE		,	///< バトル準備処理を待つ
		
		PREPARE_TRAINING		,	///< トレーニング準備処理
		WAIT_PREPARE_TRAINING	,	///< トレーニング準備処理を待つ
		
		/// <summary>
		/// Its case does nothing, so the machine idles once a scene change has been requested.
		/// </summary>
		CHANGE_SCENE	,		///< シーン変更中
		/// <summary>
		/// Set by the build and download wait states when their error flags are raised, and by
		/// restart failures that do not get the dialog; its case retries creating the error dialog
		/// each frame until it succeeds.
		/// </summary>
		OCCUR_ERROR,
		
		DISP_ERROR,				///< エラー表示
		
		CACHE_CLEAR_PRE_DIALOG,
		DISP_CACHE_CLEAR_PRE_DIALOG,
		
		CACHE_CLEAR_DIALOG,
		DISP_CACHE_CLEAR_DLG,			///< キャッシュクリア確認ダイアログ.
		/// <summary>
		/// No case handles DISP_CACHE_CLEAR_CONFIRM_DIALOG, so OnUpdate idles in it until
		/// CacheClearConfirm picks DISP_CACHE_CLEAR_DLG or TITLE.
		/// </summary>
		DISP_CACHE_CLEAR_CONFIRM_DIALOG,///< キャッシュクリア最終確認ダイアログ.
		
		WAIT_CACHE_CLEAR,
		CACHE_CLEAR_FADEOUT,
		EXEC_CACHE_CLEAR,
		END_CACHE_CLEAR,
		
		MAX_STATE			,

	    /// <summary>
	    /// INVALID is the value before Initialize and after Application.Quit has been called; with
	    /// no case for it, OnUpdate does nothing.
	    /// </summary>
	    INVALID = -1,
	};

	// ログインボーナス専用のUI.

	UILoginBonus		uiLoginBonus;
	// 機種変更専用のUI.

	OtherMenuMachineChangeInput uiMCInput;
	/// <summary>
	/// Counts login failures; only CB_TITLE_LOGIN_FAIL changes it and nothing in this class resets
	/// it, so the count carries across retries.
	/// </summary>
	byte loginRetryCount = 0;
	/// 現在のステートと予約しているステート
	State state = State.INVALID;
	/// <summary>
	/// Follow-on state that WAIT_FIX_DATA_BUILD switches to once all fixed data is built; it has to
	/// be assigned together with every move to BUILD_FIX_DATA, or the machine would take a stale
	/// value or INVALID.
	/// </summary>
	State reserveState = State.INVALID;
	
	/// エラー発生フラグ
	bool isOccurError = false;
	
	/// <summary>
	/// Zero means no banner was chosen: DecideTitleBunner only assigns IDs from 1 upward, and
	/// InitializeUI and ClickTitleBanner skip banner work on 0.
	/// </summary>
	ushort titieBannerId = 0;	/// サーバから取得したタイトル表示バナーのID
	
	/// <summary>
	/// Cleared before the EndCacheClear coroutine starts and set at its end; END_CACHE_CLEAR polls
	/// it so the application quits only after the closing sequence.
	/// </summary>
	bool isEndCacheClear = false;
	// オブジェクトポインタ
	UISprite btnSprite;
	/// <summary>
	/// These handles are filled by InitializeUI and read by StartTitleAnimation,
	/// UpdateProcessAnimation and RestartAnimation, so those must not run before the UI is built.
	/// </summary>
	UISprite sprElnedor;
	UISprite sprTenko;
	UISprite sprMitama00;
	UISprite sprMitama01;
	UISprite sprMitama02;
	UISprite sprMitama03;
	UISprite sprMitama04;
	UISprite sprLogo00;
	UISprite sprLogo00Add;
	UISprite sprLogo01;
	
	// 数値
	/// フレームカウンタ(フェードインの進行度表すタイマー的なカウンター)
	int fadeinFrameCounter = 0;
	/// スケール変更アニメーションの終了したか否かのフラグ
	bool isAnimeEnd = false;
	/// <summary>
	/// Root under which InitializeUI parents the title widgets; DestroyUI destroys it.
	/// </summary>
	GameObject titleRoot;
	/// <summary>
	/// The three bottom buttons are kept so ShowButton and HideButton can toggle them together, and
	/// so login callbacks can update the device-change button.
	/// </summary>
	GameObject objAgreement;
	GameObject objChangeKinds;
	GameObject objCacheClear;
	
	/// <summary>
	/// Guards InitializeUI, so passing through RECREATE_UI again after an error restart does not
	/// build a second copy of the title UI.
	/// </summary>
	bool isInitializedUI;
	/// <summary>
	/// Handle returned by EffectManager.RequestEffect in StartTitleAnimation and passed to
	/// RemoveEffectObject when the game starts; -1 until an effect is requested.
	/// </summary>
	int titleEffId = -1;
	
	// 定数テーブル
	/**
	 * パラメータ
	 */
	public enum TitleDispParam
	{
		/// <summary>
		/// Converts frame counts into animation seconds: the start button's first scale step lasts
		/// (38 - 30) / 30 ≈ 0.267 s.
		/// </summary>
		FRAME_PER_SECOND				=	30,			///< 1秒間のフレーム数
		/// <summary>
		/// Upper bound of fadeinFrameCounter; on reaching it UpdateProcessAnimation subtracts
		/// FRAME_PER_SECOND, so the counter cycles between 969 and 999 instead of growing.
		/// </summary>
		FRAME_COUNTER_MAX				=	999,		///< フレームカウンタの最大値
		ELNEDOR_WIDTH					=	608,		///< 暁画像の横幅
		ELNEDOR_HEIGHT					=	768,		///< 暁画像の高さ
		ELNEDOR_POS_X					=	-49,		///< 暁のX位置
		ELNEDOR_POS_Y					=	211,		///< 暁のY位置
		/// <summary>
		/// Matches the hard-coded positions: the sprite is created at x 255 and StartTitleAnimation
		/// moves it to x 260, a shift of 5.
		/// </summary>
		ELNEDOR_MOVE_X					=	5,			///< 暁のX方向の進行量
		ELNEDOR_MOVE_FRAME				=	30,			///< 暁が動き終わるフレーム
		
		TENKO_WIDTH						=	370,		///< tenkoの横幅
		TENKO_HEIGHT					=	516,		///< tenkoの高さ
		TENKO_POS_X						=	218,		///< tenkのX位置
		TENKO_POS_Y						=	457,		///< tenkのY位置
		/// <summary>
		/// Likewise this figure is created at x 403 and moved to 408 over 25/30 s once the frame
		/// counter reaches 5.
		/// </summary>
		TENKO_MOVE_X					=	5,			///< tenkのX方向の進行量
		TENKO_MOVE_FRAME				=	25,			///< tenkが動き終わるフレーム
		TENKO_APPEAR_FRAME				=	5,			///< tenkが表示されるフレーム
		
		STARTBTN_WIDTH					=	340,		///< スタートボタンの横幅
		STARTBTN_HEIGHT					=	48,			///< スタートボタンの高さ
		STARTBTN_POS_X					=	101,		///< スタートボタンのX位置
		STARTBTN_POS_Y					=	584,		///< スタートボタンのY位置
		/// <summary>
		/// Start-button timeline in frames: shown and shrinking from 30, scaled back from 38, fully
		/// opaque by 40; the blink in UpdateProcessAnimation starts at frame 40 with 15-frame
		/// halves.
		/// </summary>
		STARTBTN_APPEAR_FRAME			=	30,			///< スタートボタンが表示されるフレーム
		STARTBTN_SCALE_CHANGE_FRAME_0	=	38,			///< スタートボタンのスケールが変更されるフレーム
		STARTBTN_SCALE_CHANGE_FRAME_1	=	40,			///< スタートボタンのスケールが変更されるフレーム
		STARTBTN_POINT_INTERVAL_FRAME	=	15,			///< スタートボタンのポイントのアニメーション間隔
		
		MITAMA00_WIDTH					=	180,		///< 霊魂00の横幅
		MITAMA00_HEIGHT					=	200,		///< 霊魂00の高さ
		MITAMA00_POS_X					=	-45,		///< 霊魂00のX位置
		MITAMA00_POS_Y					=	69,			///< 霊魂00のY位置
		
		MITAMA01_WIDTH					=	140,		///< 霊魂01の横幅
		MITAMA01_HEIGHT					=	164,		///< 霊魂01の高さ
		MITAMA01_POS_X					=	386,		///< 霊魂01のX位置
		MITAMA01_POS_Y					=	103,		///< 霊魂01のY位置
		
		MITAMA02_WIDTH					=	108,		///< 霊魂02の横幅
		MITAMA02_HEIGHT					=	120,		///< 霊魂02の高さ
		MITAMA02_POS_X					=	264,		///< 霊魂02のX位置
		MITAMA02_POS_Y					=	418,		///< 霊魂02のY位置
		
		MITAMA03_WIDTH					=	144,		///< 霊魂03の横幅
		MITAMA03_HEIGHT					=	172,		///< 霊魂03の高さ
		MITAMA03_POS_X					=	383,		///< 霊魂03のX位置
		MITAMA03_POS_Y					=	482,		///< 霊魂03のY位置
		
		MITAMA04_WIDTH					=	156,		///< 霊魂04の横幅
		MITAMA04_HEIGHT					=	184,		///< 霊魂04の高さ
		MITAMA04_POS_X					=	165,		///< 霊魂04のX位置
		MITAMA04_POS_Y					=	758,		///< 霊魂04のY位置
		/// <summary>
		/// Spirit k (0 to 4) appears at frame 22 + 3k, that is 22, 25, 28, 31 and 34, and grows to
		/// full size over 5/30 s.
		/// </summary>
		MITAMA_APPEAR_FRAME				=	(22),		///< 霊魂が表示されるフレーム
		MITAMA_APPEAR_INTERVAL_FRAME	=	(3),		///< 霊魂の表示間隔
		MITAMA_SCALE_CHANGE_FRAME		=	5,			///< 霊魂のスケールチェンジ時間
		
		LOGO01_WIDTH					=	320,		///< ロゴ01の横幅
		LOGO01_HEIGHT					=	164,		///< ロゴ01の高さ
		LOGO01_POS_X					=	120,		///< ロゴ01の位置X
		LOGO01_POS_Y					=	148,		///< ロゴ01の位置Y
		/// <summary>
		/// Logo 01 is shown and grown at frame 6, dipped at 12 and restored at 14; the logo 00
		/// animations reuse frames 12, 14 and 20 from this group.
		/// </summary>
		LOGO01_APPEAR_FRAME				=	6,			///< ロゴ01が表示されるフレーム
		LOGO01_ALPHA_CHANGE_FRAME		=	6,			///< ロゴ01のアルファチェンジフレーム
		LOGO01_SCALE_CHANGE_FRAME_0		=	12,			///< ロゴ01のスケールが変更されるフレーム
		LOGO01_SCALE_CHANGE_FRAME_1		=	14,			///< ロゴ01のスケールが変更されるフレーム
		LOGO01_SCALE_CHANGE_FRAME_2		=	20,			///< ロゴ01のスケールが変更されるフレーム
		
		LOGO00_WIDTH					=	460,		///< ロゴ00の横幅
		LOGO00_HEIGHT					=	144,		///< ロゴ00の高さ
		LOGO00_POS_X					=	48,			///< ロゴ00の位置X
		LOGO00_POS_Y					=	99,			///< ロゴ00の位置Y
		LOGO00_POS_CHANGE_FRAME			=	6,			///< 位置が変更されるフレーム
		/// <summary>
		/// InitializeUI places logo 00 this many units above its resting y, and StartTitleAnimation
		/// slides it down over 0.2 s.
		/// </summary>
		LOGO00_POS_Y_CHANGE				=	100,		///< 位置のY変化量
		LOGO00_SCALE_CHANGE_FRAME_0		=	12,			///< ロゴ00のスケールが変更されるフレーム
		LOGO00_SCALE_CHANGE_FRAME_1		=	14,			///< ロゴ00のスケールが変更されるフレーム
		LOGO00_SCALE_CHANGE_FRAME_2		=	20,			///< ロゴ00のスケールが変更されるフレーム
		LOGO00_ADD_SCALE_CHANGE_FRAME_0	=	12,			///< ロゴ00加算のスケールが変更されるフレーム
		LOGO00_ADD_SCALE_CHANGE_FRAME_1	=	14,			///< ロゴ00加算のスケールが変更されるフレーム
		LOGO00_ADD_SCALE_CHANGE_FRAME_2	=	20,			///< ロゴ00加算のスケールが変更されるフレーム
		LOGO00_ADD_SCALE_CHANGE_FRAME_3	=	50,			///< ロゴ00加算のスケールが変更されるフレーム
		
		CREDIT_WIDTH					=	520,		///< クレジット画像の横幅
		CREDIT_HEIGHT					=	32,			///< クレジット画像の高さ
		CREDIT_POS_X					=	10,			///< クレジット画像のX位置
		CREDIT_POS_Y					=	862,		///< クレジット画像のY位置
		
		VERSION_WIDTH					=	224,		///< バージョン用領域の横幅
		VERSION_HEIGHT					=	18,			///< バージョン用領域の高さ
		VERSION_POS_X					=	308,		///< バージョン用領域の表示X座標
		VERSION_POS_Y					=	101,		///< バージョン用領域の表示Y座標
		
		AGREEMENT_BTN_W					=	118,		///< ユーザーエージェンメントボタンの幅.
		AGREEMENT_BTN_H					=	48,			///< ユーザーエージェンメントボタンの高さ.
		AGREEMENT_BTN_X					=	479,		///< ユーザーエージェンメントボタンの表示X座標.
		AGREEMENT_BTN_Y					=	841,		///< ユーザーエージェンメントボタンの表示Y座標.
		CHANGE_KINDS_BTN_WIDTH			=	(118),		///< 機種変ボタンの横幅
		CHANGE_KINDS_BTN_HEIGHT			=	(48),		///< 機種変ボタンの高さ
		CHANGE_KINDS_BTN_POS_X			=	(359),		///< 機種変ボタンのX位置
		CHANGE_KINDS_BTN_POS_Y			=	(841),		///< 機種変ボタンのY位置
		/// <summary>
		/// The three bottom buttons share y 841 and height 48; x values 101, 359 and 479 place them
		/// left to right.
		/// </summary>
		CACHE_CLEAR_BTN_WIDTH			=	198,
		CACHE_CLEAR_BTN_HEIGHT			=	48,
		CACHE_CLEAR_BTN_POS_X			=	101,
		CACHE_CLEAR_BTN_POS_Y			=	841,
		TITLE_BANNER_WIDTH				=	540,		///< タイトルバナーの幅
		TITLE_BANNER_HEIGHT				=	64,			///< タイトルバナーの高さ
		TITLE_BANNER_POS_X				=	0,			///< タイトルバナーの表示X座標
		/// <summary>
		/// The banner centre works out to (0 + 540/2, 896 + 64/2) = (270, 928).
		/// </summary>
		TITLE_BANNER_POS_Y				=	896,		///< タイトルバナーの表示Y座標
	} ;		
	
	/// <summary>
	/// Runs when the login request succeeds: NetUtil's common success handling runs first, then the
	/// player's ServiceF flag decides whether loading continues or the service-closed notice is
	/// built; the common handler's result is returned unchanged.
	/// </summary>
	private bool CB_TITLE_LOGIN_SUCCESS (Proto _proto, System.Object _param)
	{
		Debug.Log("Success Login");
		
		// ログイン内部処理
		bool ret = NetUtil.CB_LOGIN_SUCCESS(_proto, _param);
		
		if(DataManager.GetVPlayer().ServiceF) {
			state = State.BUILD_ASSET_BUNDLE_LIST;
			
			// 機種変の描画を更新.
			bool isLogin = TQNetManager.IsLogin();
			// objChangeKinds is still null on the first login because InitializeUI has not run
			// yet; when it exists, the button is hidden once logged in.
			if(objChangeKinds != null) {
				objChangeKinds.SetActive(!isLogin);
			}

			// アセットバンドルバージョンをアプリに保存.
			VPlayerData vd = DataManager.GetVPlayer();
			// Stores the asset version reported for the player as the application's asset-bundle
			// list version.
			AppManager.AssetBundleListVersion = vd.AssetVersion;
		} else {
			// Leaving SYNC_NET here is what ends the wait; without ServiceF no data is loaded and
			// the notice screen is built instead.
			state = State.CREATE_CLOSE_SERVICE;
		}
		return ret;
	}
	
	// ログイン失敗(リトライ)
	private bool CB_TITLE_LOGIN_FAIL (Proto _proto, System.Object _param)
	{
		// Each failure adds one; failures 5, 10, 15 and so on show an error dialog, and all others
		// retry at once. The byte cast wraps 255 + 1 to 0, which is also a multiple of 5.
		Debug.Log("fail Login");

		// ログインリトライカウントを更新.
		this.loginRetryCount = (byte)(this.loginRetryCount + 1);

		// 5回リトライしたらエラーを出す。それ以外はリトライ.
		if (this.loginRetryCount % 5 == 0) {
			// On this path state stays at SYNC_NET, so nothing happens until the dialog's callback
			// sends the machine back to LOGIN.
			UIManager.Instance.FadeIn ();
			NetErrorDialog.NotifyDialog ((JSONPack)_param, ConfirmDialogCallbackFunc);
		}
		else {
			state = State.LOGIN;		// ログインへ遷移.
		}
		
		// The common failure handler runs on both paths and its result is returned.
		return NetUtil.CB_PROTO_FAILED(_proto, _param);	// 共通失敗処理.
	}

	// ネットエラーダイアログのコールバック.
	private void ConfirmDialogCallbackFunc( ConfirmDialog.E_BTN btn )
	{
		// Any button closes the network-error dialog the same way: the next OnUpdate issues a new
		// login request.
		state = State.LOGIN;		// ログインへ遷移.
	}
	
	/// コンポーネントが破棄される時に呼ばれる
	void OnDestroy()
	{
		// Destroying the component also destroys the title UI root.
		DestroyUI();
	}
	
	/**
	 * 初期化
	 */
	public void Initialize()
	{
		// Must be called before OnUpdate does anything; calling it again restarts the flow from
		// login.
		state = State.START;		// 開始へ遷移
	}
	
	/**
	 * タイトル画面の更新
	 */
	public void OnUpdate()
	{	
		// アニメーション処理
		UpdateProcessAnimation();
		
		// オブジェクトUPDATE内で各ステートに対しての処理を行なう
		switch ( state ) {
			// 開始
		case State.START:
			// OnUpdate handles one case per call and a new state takes effect on the following
			// call; states whose case is empty wait for a callback to assign the next state.
			state = State.LOGIN;		// ログインへ遷移
			break;
			
			// ログイン
		case State.LOGIN:
			if (!TQNetManager.IsLogin())
			{
				// Completion is reported through CB_TITLE_LOGIN_SUCCESS or CB_TITLE_LOGIN_FAIL,
				// which move state out of SYNC_NET.
				NetUtil.Login(CB_TITLE_LOGIN_SUCCESS, CB_TITLE_LOGIN_FAIL);
				
				// フェードアウト中でなければ、
				if( ! UIManager.Instance.IsFading() )
				{
					// 画面をフェードアウト
					UIManager.Instance.FadeOut( 0f, 1.0f, false );
				}
				
				state = State.SYNC_NET;	// サーバー同期開始へ
			}
			else
			{
				// Already logged in, for example on a restart after OCCUR_ERROR, so login is
				// skipped.
				state = State.BUILD_ASSET_BUNDLE_LIST;	// アセットバンドルリスト構築へ
			}
			break;

		// ネットの検査中.
		case State.SYNC_NET:
			break;

			// サービス終了
		case State.CREATE_CLOSE_SERVICE:
			UIManager.Instance.FadeIn();
			// A full-screen sprite centred at half the image size covers the title before the
			// notice web view opens.
			int x						= UIManager.Instance.ImageWidth / 2;
			int y						= UIManager.Instance.ImageHeight / 2;
			int w							= UIManager.Instance.ImageWidth;
			int h							= UIManager.Instance.ImageHeight;
			UILayoutActiveSprite layoutS	= new UILayoutActiveSprite(UILayer.LAYER_FRONT, "loa_bg", x, y, w, h);
			layoutS.uiAtlas = AtlasManager.Instance.GetCommonMinAtlas();
			UIManager.Instance.CreateActiveSprite(layoutS, null, UISprite.Type.Simple);
			
			// The notice web view gets no close callbacks, so after CLOSE_SERVICE the machine
			// stays put.
			UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_CLOSE_SERVICE),
													GameString.GetAppString(GameString.AppString.NOTICE),
												    null,
													null,
													UILayer.LAYER_FOREFRONT,
												    false);
			state = State.CLOSE_SERVICE;
			break;

		// Its case does nothing; no further loading happens from here.
		case State.CLOSE_SERVICE:
			break;

		case State.BUILD_ASSET_BUNDLE_LIST:		// アセットバンドルリスト構築へ
		{
			
			// リソースローディング表示Enable
			ResourceManager.Instance.SetLoadingProgressState( ResourceManager.E_LODING_PROGRESS.LOADING, ResourceManager.E_LODING_WARRING.INVALID );
			// The loading indicator switched on here is switched off again in LOAD_COMMON_RESOURCE
			// or in OCCUR_ERROR.
			ResourceManager.Instance.IS_ENABLE_LOADING_PROGRESS = true;
			
			// isOccurError is set only by PushErrorDialogOkButton and is consumed once here.
			if ( isOccurError )
			{
				isOccurError = false;
				
				//! フェードがかかっているとエラーメッセージが出てこないので、フェードをかけ直す。
				UIManager.Instance.FadeOut( -1f, 1.0f, false );
			}
			
			// アセットバンドル初期化
			AssetBundleManager.Instance.Init();
			
			//! エラー発生フラグはクリアして良い
			AssetBundleManager.ClearError();

		    // アセットバンドルリスト構築
			DataManager.Instance.InitAssetBundleList();
			
			state = State.ASSET_BUNDLE_DOWNLOADIND;
		}
		break;
		
			// アセットバンドルダウンロード中
		case State.ASSET_BUNDLE_DOWNLOADIND:
			// エラー検査後にビルドの終了チェック
			if( DataManager.Instance.IsAssetBundleDLError )
			{
				// The error flag is tested before the build flag, so a failed download goes to
				// OCCUR_ERROR even if the build flag is also set.
				state = State.OCCUR_ERROR;
			}
			else if( DataManager.Instance.IsBuild(FixDataType.FDT_ASSET_BUNDLE ) )
			{
				state = State.BUILD_ADJUST_PARAM;
			}
			break;
			
			// アジャストパラメタ構築
		case State.BUILD_ADJUST_PARAM:
			
			//! エラー発生フラグはクリアして良い
			AssetBundleManager.ClearError();
			
			// ClearError runs before each build request so that a flag left over from an earlier
			// step does not fail this one.
			DataManager.Instance.BuildAdjustParam();
			state = State.WAIT_ADJUST_PARAM_BUILD;
			break;
			
			// アジャストパラメタビルド待ち
			
		case State.WAIT_ADJUST_PARAM_BUILD:
			// エラー検査後にビルドの終了チェック
			if( DataManager.Instance.IsAdjustParamABDLError )
			{
				// This wait reads IsAdjustParamABDLError, a different flag from the asset-bundle
				// list wait.
				state = State.OCCUR_ERROR;
			}
			else if( DataManager.Instance.IsBuildAdjustParam() )
			{
				state = State.BUILD_MIN_FIX_DATA;
			}
			break;
			
			// 最少固定データ構築
		case State.BUILD_MIN_FIX_DATA:
			
			//! エラー発生フラグはクリアして良い
			AssetBundleManager.ClearError();
			
			DataManager.Instance.BuildMinFixData();
			state = State.WAIT_MIN_FIX_DATA_BUILD;
			break;
			
			// 最少固定データ構築待ち
		case State.WAIT_MIN_FIX_DATA_BUILD:
			// エラー検査後にビルドの終了チェック
			if( DataManager.Instance.IsAssetBundleDLError )
			{
				// Uses the same IsAssetBundleDLError flag as the asset-bundle list download.
				state = State.OCCUR_ERROR;
			}
			else if( DataManager.Instance.IsFinisihMinFixDataBuild() )
			{
				state	= State.INIT_CONFIG_DATA;
			}
			break;
			
			// コンフィグデータ初期化
		case State.INIT_CONFIG_DATA:
			
			// No completion check follows InitConfigData; the machine moves on in the same call
			// and skips BUILD_FIX_DATA, which runs later once the destination is known.
			DataManager.Instance.InitConfigData();
			
			state = State.BUILD_SYS_MSG;
			break;
			
			// 固定データ構築
		case State.BUILD_FIX_DATA:
			
			//! エラー発生フラグはクリアして良い
			AssetBundleManager.ClearError();
			
			// The full fixed-data build runs behind a fade-out and the now-loading display;
			// WAIT_FIX_DATA_BUILD clears the display on both outcomes and fades back in on error.
			UIManager.Instance.FadeOut( -1f, 1.0f, false );
			UIManager.Instance.SetDispNowLoading( true );
			DataManager.Instance.Init();
			state = State.WAIT_FIX_DATA_BUILD;
			break;
			
			// 固定データ構築を待つ
		case State.WAIT_FIX_DATA_BUILD:
			if( DataManager.Instance.IsAssetBundleDLError )
			{
				UIManager.Instance.FadeIn();
				UIManager.Instance.SetDispNowLoading( false );
				state = State.OCCUR_ERROR;
			}
			else if( DataManager.Instance.IsBuildAllFixData() )
			{
				UIManager.Instance.SetDispNowLoading( false ); 
				// Hands over to the destination stored by whoever entered BUILD_FIX_DATA:
				// TO_INTRO, TO_SELECT_AREA, TO_PROLOGE, TO_BATTLE or TO_TRAINING.
				state = reserveState;
			}
			break;
			
			/// システムメッセージデータ構築
		case State.BUILD_SYS_MSG:
			
			//! エラー発生フラグはクリアして良い
			AssetBundleManager.ClearError();
			
			// System messages are needed before the title UI is built, since its buttons and
			// dialogs take text from SysMsgManager.
			SysMsgManager.Instance.Init();
			state = State.WAIT_SYS_MSG_BUILD;
			break;
			
			/// システムメッセージデータ構築を待つ
		case State.WAIT_SYS_MSG_BUILD:
			// システムメッセージDLのエラー検査
			if( SysMsgManager.Instance.IsAssetBundleDLError )
			{
				state = State.OCCUR_ERROR;
			}
			else if( SysMsgManager.Instance.IsBuild() )
			{
				state = State.DONWLOAD_AB_LAUNCH;
			}			
			break;
			
			/// アセットバンドルDL開始
		case State.DONWLOAD_AB_LAUNCH:	
			// Completion and errors of this download are polled through IsEndDL and IsError in the
			// next state.
			BackDownLoader.Instance.StartDL(true);
			state = State.WAIT_DOWNLOAD_AB_LAUNCH;
			break;
			
			/// アセットバンドルDLを待つ
		case State.WAIT_DOWNLOAD_AB_LAUNCH:
			/// アセットバンドルDLのエラー検査
			if( BackDownLoader.Instance.IsError )
			{
				state	= State.OCCUR_ERROR;
			}
			else if( BackDownLoader.Instance.IsEndDL() )
			{
				state	= State.LOAD_COMMON_RESOURCE;
			}
			break;
			
			/// コモンリソース読み込み
		case State.LOAD_COMMON_RESOURCE:
			
			//! タイトルに必要なリソースだけを先に読み込んでおく
			//! アトラス
			AtlasManager.Instance.LoadReqCommonResource();
			
			// Only the common set, the login atlas, stationary sound effects and sound resources
			// are queued before StartLoad begins loading them.
			string resourceName = AtlasManager.Instance.GetAtlasResourceName(AtlasManager.AtlasType.Type.AT_LOGIN);
			AtlasManager.Instance.RequestResourceLoadAsync( resourceName, AtlasManager.ResourceType.ATLAS, null );
			
			
			//! サウンド
			SoundManager.Instance.LoadRequestStationarySE();
			SoundManager.Instance.RequestResourceLoad();
			
			
			
			//! 読み込み開始
			ResourceManager.Instance.StartLoad( false, false );
			
			state = State.WAIT_LOAD_COMMON_RESOURCE;
			
			
			// The loading indicator is turned off as soon as the load starts.
			ResourceManager.Instance.SetLoadingProgressState( ResourceManager.E_LODING_PROGRESS.INVALID, ResourceManager.E_LODING_WARRING.INVALID );
			ResourceManager.Instance.IS_ENABLE_LOADING_PROGRESS = false;
			
			break;
			
			/// コモンリソース読み込み待ち
			
		case State.WAIT_LOAD_COMMON_RESOURCE:
			
			// Waits until the resource manager is no longer busy; this wait has no error branch.
			if (!ResourceManager.Instance.IsBusy())
			{
				state = State.RECREATE_UI;
			}
			break;
			
			/// UI再生成
		case State.RECREATE_UI:
			// Order matters: InitAfter runs first, then DecideTitleBunner picks titieBannerId,
			// which InitializeUI reads to decide whether to build the banner button.
			UIManager.Instance.InitAfter();
			DecideTitleBunner();
			InitializeUI();
			state = State.BUNNER_DISP_COUNT;	// バナー表示カウントアップへ
			break;

		// バナー表示カウントアップ
		case State.BUNNER_DISP_COUNT:
			// If the request is not accepted, state stays and the request is retried next frame;
			// once accepted, CB_BANNER_DISP_SUCCESS or the failure dialog moves on.
			bool flg = NetUtil.TitleBannerDisp(titieBannerId, CB_BANNER_DISP_SUCCESS, CB_BANNER_DISP_FAILED);
			if(flg == true) {
				state = State.WAIT_BUNNER_DISP_COUNT;	// バナー表示カウントアップ終了待ちへ
			}
			break;

		// バナー表示カウントアップ終了待ち
		case State.WAIT_BUNNER_DISP_COUNT:
			break;
			
			/// フェードインタイトル　
		case State.FADEIN_TITLE:
			
			// フェードイン中でなければ、
			if( !UIManager.Instance.IsFading() )
			{
				// The title animation starts only after the fade has fully lifted;
				// StartTitleAnimation resets the frame counter that the TITLE state then advances.
				state = State.TITLE;					// タイトル表示へ
				StartTitleAnimation();
				SoundManager.Instance.PlayBGM(E_BGM.START);
			}
			break;
			
			// タイトル
		case State.TITLE:
			// Idle; UpdateProcessAnimation and the touch, banner and button callbacks drive what
			// happens next.
			break;
			
			/// ゲーム開始
		case State.GAME_START:
			// 未ログインの時(-> ログイン失敗などネットにつなげなかったとき)は、GAME_STARTした時点でCREATE_CAUTION_DIALOGへ移行
			if ( ! TQNetManager.IsLogin() )
			{
				// Without a login the player passes the caution dialog and the user agreement
				// before the prologue.
				state = State.CREATE_CAUTION_DIALOG;
			}
			else
			{
				state = State.PLAYER_DATA_LOAD;	// プレイヤーデータ取得へ
				Debug.Log("Title => Player Data Load");
			}
			break;
			
			/// 注意事項ダイアログ生成
		case State.CREATE_CAUTION_DIALOG:
			// Dialog creation can be refused; state advances only when it returns true, otherwise
			// creation is retried next frame.
			string msg2 = SysMsgManager.GetMsg(E_SYS_MSG.GAMESTART_CAUTION);
			bool f =UIManager.Instance.CreateConfirmDialog(msg2, CloseCaution );
			if( f )
			{
				state = State.CAUTION;			// 注意事項表示へ
			}
			break;
			
			/// 注意事項表示
		case State.CAUTION:
			break;
			
			/// ユーザーエージェンメント.
		case State.USER_AGREEMENT:
			// Both callbacks are supplied: closing leads to the yes/no confirmation, cancelling to
			// the refusal notice.
			UIManager.Instance.CreateWebViewDialog(
				WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_ETC),
				SysMsgManager.GetMsg(E_SYS_MSG.CMN_SYS_ACCEPTABLEUSEPOLICY),
				CloseUserAgreement,
				CancelRetryUserAgreement,
				UILayer.LAYER_FRONT,
				true);
			// USER_AGREEMENT_COLSE_WAIT is also entered from ShowAgreement; which state follows
			// depends on which web view's callback fires.
			state = State.USER_AGREEMENT_COLSE_WAIT;
			break;
		
		/// ユーザーエージェンメントを閉じるまでウェイト.
		case State.USER_AGREEMENT_COLSE_WAIT:
			break;
		
		/// ユーザーエージェンメント確認.
		case State.USER_AGREEMENT_CONFIRM:
			string msg = SysMsgManager.GetMsg(E_SYS_MSG.TITLE_CONFIRM_AGREEMENT);
			// The answer arrives in YesNoUserAgreement.
			f = UIManager.Instance.CreateYesNoDialog(
				msg,
				YesNoUserAgreement,
				false,
				E_SE.JOB_END,
				MenuBase.ANIME.SPREAD);
			if(f)
			{
				state = State.USER_AGREEMENT_CONFIRM_WAIT;
			}
			break;
	
		/// ユーザーエージェンメント確認待ち.
		case State.USER_AGREEMENT_CONFIRM_WAIT:
			break;
		
		/// ユーザーエージェンメント拒否確認.
		case State.USER_AGREEMENT_REFUSE:
			// The refusal notice has no callback; once it is created the title resumes immediately
			// and RestartAnimation re-arms the start button.
			msg = SysMsgManager.GetMsg(E_SYS_MSG.TITLE_REFUSE_AGREEMENT);
			f = UIManager.Instance.CreateConfirmDialog(msg,null);
			if(f)
			{
				state = State.TITLE;
				RestartAnimation();
			}
			break;
			
			/// プレイヤーデータ取得
		case State.PLAYER_DATA_LOAD:
			// GetPlayerData sends the request; CB_PLAYER_SUCCESS or the failure dialog ends
			// PLAYER_DATA_LOADING.
			GetPlayerData();
			state = State.PLAYER_DATA_LOADING;
			break;
			
			/// プレイヤーデータ取得中
		case State.PLAYER_DATA_LOADING:
			break;
			
			/// プレイヤーデータ取得完了後処理
		case State.PLAYER_DATA_LOAD_SUCESS:
			// The tutorial manager is initialised after player data arrives and before the
			// login-bonus check.
			TutorialManager.Init(); 
			state = State.LOGIN_BONUS_CHECK;
			break;
			
			// 機種変UIを起動中.
		case State.CHANGE_KINDS:
			break;
		
		// ログインボーナスの確認.
		case State.LOGIN_BONUS_CHECK:
			// Priority order: login bonus first, then BattleF, then TrainingF, otherwise the news;
			// after the bonus UI finishes, LOGIN_BONUS makes the same three-way choice.
			if(DataUtil.IsOpenLoginBonus()) {
				state = State.LOGIN_BONUS;

				// ログインボーナスUIの起動.
				uiLoginBonus = this.gameObject.AddComponent<UILoginBonus>();
				// The count is narrowed to ushort for RequestRun.
				ushort loginBonusCount = (ushort)DataManager.GetVPlayer().LoginBonusCount;
				uiLoginBonus.RequestRun(loginBonusCount);
			}
			else if(DataManager.GetVPlayer().BattleF) {
				state = State.PREPARE_BATTLE;
			}
			else if(DataManager.GetVPlayer().TrainingF) {
				state = State.PREPARE_TRAINING;
			}
			else {
				state = State.NEWS;					// ニュースへ
			}
			break;
			
		// ログインボーナス報酬を開く.
		case State.LOGIN_BONUS:
			// Unity's null test on the component also fails once it has been destroyed.
			if(uiLoginBonus) {
				if(!uiLoginBonus.IsRunning()) {
					GameObject.Destroy(uiLoginBonus);
					if(DataManager.GetVPlayer().BattleF) {
						state = State.PREPARE_BATTLE;
					}
					else if(DataManager.GetVPlayer().TrainingF) {
						state = State.PREPARE_TRAINING;
					}
					else {
						state = State.NEWS;					// ニュースへ
					}
				}
			}
			break;
			
			/// ニュース
		case State.NEWS:
			
			// The extra URL argument is 0 once TutorialCounter reaches 5 and 1 below that; a
			// counter of 3 gives 1. Both the close and cancel paths go to CloseNews.
			UIManager.Instance.CreateWebViewDialog(
				WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_START, (uint)((DataManager.GetVPlayer().TutorialCounter >= 5)? 0: 1)),
				SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_NEWS),
				CloseNews,	
				CloseNews,
				UILayer.LAYER_FRONT,
				true);
			
			// TITLE is reused while the news is open, so the title animation keeps running behind
			// it.
			state = State.TITLE;						// ニュースを閉じるまでタイトルへ
			
			break;
			
			/// プロローグへ
		case State.TO_PROLOGE:
			
			// The prologue, area-select and intro routes discard suspend data; the battle and
			// training routes do not.
			BattleSuspendManager.InvalidateSuspendData();
			SceneManager.Instance.RequestChangeScene( SceneType.ST_PROLOGUE );
			
			state = State.CHANGE_SCENE;
			break;
	    /// エリア選択へ
	    case State.TO_SELECT_AREA:
	        BattleSuspendManager.InvalidateSuspendData();
	        SceneManager.Instance.RequestChangeScene(SceneType.ST_AREA);

	        state = State.CHANGE_SCENE;
	        break;
			
			/// オープニングイントロダクションへ
		case State.TO_INTRO:
			BattleSuspendManager.InvalidateSuspendData();
			SceneManager.Instance.RequestChangeScene( SceneType.ST_USER_SETTING );
			state = State.CHANGE_SCENE;
			break;
			
			/// バトルへ
		case State.TO_BATTLE:
			{
				// The deck manager takes the quest ID and job type from the current battle data;
				// SetQuestData gets false here and true on the training route.
				VBattleData vbattle	= DataManager.GetVBattle();
				DeckManager.Instance.questID				= vbattle.JobID;
				DeckManager.Instance.JobType				= vbattle.JobType;
				DeckManager.Instance.SetQuestData( false );
			}
			
			SceneManager.Instance.RequestChangeScene( SceneType.ST_BATTLE );
			state = State.CHANGE_SCENE;
			break;
			
			/// トレーニングへ
		case State.TO_TRAINING:
			{
				VBattleData vbattle	= DataManager.GetVBattle();
				DeckManager.Instance.questID				= vbattle.JobID;
				DeckManager.Instance.JobType				= vbattle.JobType;
				DeckManager.Instance.SetQuestData( true );
			}
			SceneManager.Instance.RequestChangeScene( SceneType.ST_TRAINING_BATTLE);
			state = State.CHANGE_SCENE;
			break;
			
			/// バトル準備処理
		case State.PREPARE_BATTLE:
			
			// The wait state is set before the request, so a callback that assigns state during
			// RestartBattle is not overwritten afterwards.
			state = State.WAIT_PREPARE_BATTLE;
			
			NetUtil.RestartBattle( CB_RESTART_BATTLE_SUCCESS, CB_RESTART_BATTLE_FAILED );
			
			break;
			
			/// バトル準備処理を待つ
		case State.WAIT_PREPARE_BATTLE:
			break;
			
			/// トレーニング準備処理
		case State.PREPARE_TRAINING:
			
			state = State.WAIT_PREPARE_TRAINING;
			
			NetUtil.RestartTraining( CB_RESTART_TRAINING_SUCCESS, CB_RESTART_TRAINING_FAILED );
			
			break;
			
			/// トレーニング準備処理を待つ
		case State.WAIT_PREPARE_TRAINING:
			break;
			/// シーン切り替え中
		case State.CHANGE_SCENE:
			break;
			
			/// エラー発生
		case State.OCCUR_ERROR:
		{
			// Dialog creation is retried each frame until it succeeds; only then is the loading
			// indicator switched off and DISP_ERROR entered.
			string errorTitle = GameString.GetAppString( GameString.AppString.CONNECT_ERROR_TITLE );
			string errorMsg = GameString.GetAppString( GameString.AppString.CONNECT_ERROR );
			if ( UIManager.Instance.CreateErrorDialog(errorTitle, errorMsg, PushErrorDialogOkButton ) )
			{
				state = State.DISP_ERROR;
				
				ResourceManager.Instance.SetLoadingProgressState( ResourceManager.E_LODING_PROGRESS.INVALID, ResourceManager.E_LODING_WARRING.INVALID );
				ResourceManager.Instance.IS_ENABLE_LOADING_PROGRESS = false;
			}
		}
		break;
		
		/// エラー表示
		case State.DISP_ERROR:
			// Waits for PushErrorDialogOkButton.
			break;
			
			/// キャッシュクリア一歩手前ダイアログ表示.
		case State.CACHE_CLEAR_PRE_DIALOG:
			// The warning is a one-button dialog; closing it opens the yes/no confirmation.
			string title = GameString.GetAppString(GameString.AppString.CACHE_CLEAR_WARN);
			string text = GameString.GetAppString(GameString.AppString.CACHE_CLEAR_EXPLAIN);
			if ( UIManager.Instance.CreateConfirmDialog(title, text, CloseCacheClearPreDialog ) )
			{
				state = State.DISP_CACHE_CLEAR_PRE_DIALOG;
			}
			break;
			
		case State.DISP_CACHE_CLEAR_PRE_DIALOG:
			break;
			
		/// キャッシュクリア確認ダイアログ表示.
		case State.CACHE_CLEAR_DIALOG:
			string title2 = GameString.GetAppString(GameString.AppString.CACHE_CLEAR_WARN);
			string text2 = GameString.GetAppString( GameString.AppString.CACHE_CLEAR_ALERT);
			// The answer arrives in CacheClearConfirm.
			if ( UIManager.Instance.CreateYesNoDialog(title2, text2, CacheClearConfirm, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD )) {
				state = State.DISP_CACHE_CLEAR_CONFIRM_DIALOG;
			}
			break;
		
		/// キャッシュクリア確認後、ダイアログが閉じるのを待つ.
		case State.DISP_CACHE_CLEAR_DLG:
			// Waits for the yes/no dialog to be gone before blocking input and fading to black.
			if(!UIManager.Instance.IsActiveYesNoDialog()) {
				UIManager.SetEventNotification(false);
				UIManager.Instance.FadeOut( -1f, 1.0f, false );
				state = State.CACHE_CLEAR_FADEOUT;
			}
			break;
		
		/// キャッシュクリアフェードアウト中.
		case State.CACHE_CLEAR_FADEOUT:
			// Once fully blacked out, unused assets are released and AssetBundleManager.UnloadAll
			// is called before any cache cleaning, then the message dialog is created with its
			// pop-in animation.
			if(UIManager.Instance.IsBlackOut()) {
				// キャッシュクリアの下準備.
				ResourceManager.Instance.UnloadUnusedAssets(true);
				AssetBundleManager.UnloadAll();
				string	message	= GameString.GetAppString(GameString.AppString.CACHE_CLEAR_NOW);
				CreateMessageDialog(message);
				state = State.EXEC_CACHE_CLEAR;
			}
			break;
		
		/// キャッシュクリア入り口.
		case State.EXEC_CACHE_CLEAR:
			// CleanCache waits until FinishMsgDlgInAnime reports the end of the pop-in, so the
			// in-progress message is visible first.
			if(!isMessageDialogAnimating) {
				state = State.WAIT_CACHE_CLEAR;
				Caching.CleanCache();
			}
			break;
		
		/// キャッシュクリア出口ロック.
		case State.WAIT_CACHE_CLEAR:
			// Runs for one frame only: the flag is cleared and the coroutine started once before
			// moving to END_CACHE_CLEAR.
			state = State.END_CACHE_CLEAR;
			isEndCacheClear = false;
			StartCoroutine(EndCacheClear());
			break;
		
		/// キャッシュクリア出口.
		/// 必ず消えるアニメーションを出してから終わらせる.
		case State.END_CACHE_CLEAR:
			// State goes to INVALID after Application.Quit so no case runs again while the
			// application shuts down.
			if(isEndCacheClear) {
				// キャッシュクリア完了後にアプリを終了.
				Application.Quit();
				state = State.INVALID;
			}
			break;
		}
	}
	
	/**
	 * キャッシュ出口コルーチン.
	 */
	private IEnumerator EndCacheClear() {
		
		// Timeline after the clear: the label switches to the done message, after 1 s the black
		// mask fades in over 0.5 s, after another 1 s the dialog is destroyed, and 1 s later
		// isEndCacheClear is set. fadeMask and messageLabel come from CreateMessageDialog, which
		// must have run first.
		ChangeMessageDialogLabel(GameString.GetAppString(GameString.AppString.CACHE_CLEAR_DONE));
		yield return new WaitForSeconds(1.0f);
		this.fadeMask.gameObject.SetActive(true);
		
		UIAnimeRequestParamFloat f = new UIAnimeRequestParamFloat(
			UIAnimeType.UAT_ALPHA, 
			0.5f,
			1.0f);
		UIAnimeManager.Instance.RequestAnime(this.fadeMask.gameObject, f);
		yield return new WaitForSeconds(1.0f);
		CloseMessageDialog();

		yield return new WaitForSeconds(1.0f);
		isEndCacheClear = true;
	}
	
	/**
	 * キャッシュクリア確認.
	 * @param isYes 	YesのときTrue. Noの時はfalse.
	 */
	void CacheClearConfirm( bool isYes)
	{
		// Yes waits for the dialog to close and then fades out; No returns to TITLE.
		state = (isYes? State.DISP_CACHE_CLEAR_DLG: State.TITLE);
	}
	
	/**
	 * キャッシュクリア手前ダイアログが閉じられたら.
	 */
	void CloseCacheClearPreDialog( ConfirmDialog.E_BTN btn )
	{
		// The button pressed is ignored; closing always opens the confirmation.
		state = State.CACHE_CLEAR_DIALOG;
	}
	
	
	/// エラーダイアログのOKボタンを押した場合
	void PushErrorDialogOkButton()
	{
		// The flag makes BUILD_ASSET_BUNDLE_LIST redo the fade-out; returning to START repeats the
		// whole loading flow, skipping login when already logged in.
		isOccurError = true;
		UIManager.Instance.FadeIn();
		state = State.START;	// 開始へ
	}
	
	/// ゲーム開始
	void GameStart()
	{
		// Reached from TouchScreenGameStart after the start-button animation ends.
		state = State.GAME_START;
	}
	
	
	
	/// 注意事項表示終了
	void CloseCaution(ConfirmDialog.E_BTN btn )
	{
		// Any button on the caution dialog proceeds to the agreement web view.
		state = State.USER_AGREEMENT;	// ユーザーエージェンメントへ
	}
	
	/// ユーザーエージェンメントを閉じた.
	void CloseUserAgreement()
	{
		state = State.USER_AGREEMENT_CONFIRM;	// ユーザーエージェンメント確認へ.
	}

	/// 設定拒否でユーザーエージェンメントを閉じた.
	void CancelRetryUserAgreement()
	{
		state = State.USER_AGREEMENT_REFUSE;	// ユーザーエージェンメント拒否確認へ.
	}

	/// ニュースを閉じた
	void CloseNews()
	{
		// A TutorialCounter of 0 builds fixed data and goes to the intro; otherwise BattleF and
		// TrainingF take priority, and only the fall-through builds fixed data for area select.
		if(DataManager.GetVPlayer().TutorialCounter == 0)
		{
			state = State.BUILD_FIX_DATA;
			reserveState = State.TO_INTRO;					// チュートリアル未開始の場合はイントロへ.
		}
		else
		{
			if( DataManager.GetVPlayer().BattleF )
			{
				state = State.PREPARE_BATTLE;
			}
			else if( DataManager.GetVPlayer().TrainingF )
			{
				state = State.PREPARE_TRAINING;
			}
			else
			{
				state = State.BUILD_FIX_DATA;
			}
			
			//! 完了後の遷移先
			if( state == State.BUILD_FIX_DATA )
			{
				// The battle and training routes set reserveState later, in their restart success
				// callbacks.
				reserveState = State.TO_SELECT_AREA;
			}
		}
	}
	
	/// ユーザーエージェンメント確認
	void YesNoUserAgreement(bool isYes)
	{
		// reserveState is set on both answers but is only read after BUILD_FIX_DATA, which only
		// Yes reaches.
		state = (isYes? State.BUILD_FIX_DATA: State.USER_AGREEMENT_REFUSE);
		reserveState = State.TO_PROLOGE;				// 固定データ構築完了後の遷移先.
	}
	
	/// キャッシュクリア
	private void CacheClear()
	{
		// Bound by name to the cache-clear button; a press outside TITLE, such as while a dialog
		// or load is in progress, does nothing.
		if(state == State.TITLE)
		{
			NoahHandler.Instance.CloseBanner();
		
			state = State.CACHE_CLEAR_PRE_DIALOG;
		}
	}
	
	/// 機種変のモードへ
	private void ChangeKinds() {
		
		// Bound by name to the device-change button. The menu component is created once and
		// reused; its close callback returns to TITLE.
		NoahHandler.Instance.CloseBanner();
		
		if(this.uiMCInput == null) {
			this.uiMCInput = this.gameObject.AddComponent<OtherMenuMachineChangeInput>();
		}
		this.uiMCInput.OnCreate(string.Empty, UILayer.LAYER_FOREFRONT, this.CallBackMachineChangeClose);
		this.uiMCInput.OnOpen(MenuBase.ANIME.SPREAD);
		state = State.CHANGE_KINDS;
	}

	// 機種変が続けるか戻って終わったらCallされるもの.
	private void CallBackMachineChangeClose() {

		// Button visibility is recomputed from the current login status.
		state = State.TITLE;
		
		// 機種変の描画を更新.
		if(objChangeKinds != null) {
			objChangeKinds.SetActive(!TQNetManager.IsLogin());
		}
	}	
	
	
	/// ユーザーエージェンメントを表示
	private void ShowAgreement()
	{
		// Bound by name to the agreement button; unlike the start-game route, there is no cancel
		// callback and no confirmation, and closing just returns to TITLE.
		NoahHandler.Instance.CloseBanner();
		UIManager.Instance.CreateWebViewDialog(
			WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_ETC),
			SysMsgManager.GetMsg(E_SYS_MSG.CMN_SYS_ACCEPTABLEUSEPOLICY),
			CallbackAgreemetClose,	
			null,
			UILayer.LAYER_FRONT,
			true);
		state = State.USER_AGREEMENT_COLSE_WAIT;
	}
	
	/// ユーザーエージェンメント表示を閉じた.
	private void CallbackAgreemetClose()
	{
		state = State.TITLE;
	}
	
	
	/**
	 * プレイヤーデータを取得.
	 */
	private void GetPlayerData()
	{
		
		// Input is blocked and the screen faded out while the request runs; both the success and
		// failure callbacks restore them.
		UIManager.Instance.FadeOut( -1f, 1.0f, false );
		UIManager.SetEventNotification( false );
		
		// OS種別を送る。
		OSKind osKind = DataManager.Instance.GetOSKind();
		
		// デバイストークンを送る。
		string devToken = NotificationManager.Instance.GetDevToken();
		
		// isSkip is true whenever a device token was obtained.
		bool isSkip		= (devToken != string.Empty)? true: false;

		NetUtil.Player( isSkip, osKind, devToken, CB_PLAYER_SUCCESS, CB_PLAYER_FAILED );
	}
	
	/**
	 * プレイヤーデータ取得中に成功したら.
	 */
	private bool CB_PLAYER_SUCCESS ( Proto _proto, System.Object _param )
	{
		// 成功したら、取得完了後処理のステートに移行.
		state			= State.PLAYER_DATA_LOAD_SUCESS;
		
		UIManager.Instance.FadeIn();
		UIManager.SetEventNotification( true );
		
		// The common handler runs after state and UI have been updated; its result is passed back.
		bool ret	= NetUtil.CB_PLAYER_SUCCESS( _proto, _param );
		
		// プレイヤーIDを送る.
		NoahHandler.Instance.RequestSetGuid();
		
		return ret;
	}
	
	/**
	 * プレイヤーデータ取得中に失敗したら.
	 */
	private bool CB_PLAYER_FAILED (Proto _proto, System.Object _param)
	{
		// ダイアログを表示.
		JSONPack jsonPack = (JSONPack)_param;
		// On failure state stays PLAYER_DATA_LOADING until the dialog's CB_FAILED_DIALOG returns
		// to TITLE.
		NetErrorDialog.NotifyDialog(jsonPack, CB_FAILED_DIALOG);
		
		// フェードとイベント受け付けを復帰.
		UIManager.Instance.FadeIn();
		UIManager.SetEventNotification( true );
        return NetUtil.CB_PROTO_FAILED(_proto, _param);	// 共通失敗処理.
	}

	// プレイヤーデータ取得中失敗-->エラーコンフォームダイアログ送信.
	// タイトルに戻す.
	private void CB_FAILED_DIALOG(ConfirmDialog.E_BTN btn ) {
		// Also used by the restart failure callbacks; RestartAnimation makes the start button
		// visible and tappable again.
		state = State.TITLE;
		RestartAnimation();
	}
	
	/**
	 * バトル再開準備処理成功.
	 */
	private bool CB_RESTART_BATTLE_SUCCESS( Proto _proto, System.Object _param )
	{
		// 成功したらバトルへ
		state	= State.BUILD_FIX_DATA;
		// The battle scene is requested only after fixed data has been built.
		reserveState = State.TO_BATTLE;
		
		return NetUtil.CB_RESTART_BATTLE_SUCCESS( _proto, _param );
	}
	
	/**
	 * バトル再開準備処理失敗.
	 */
	private bool CB_RESTART_BATTLE_FAILED ( Proto _proto, System.Object _param )
	{
		// 再接続ダイアログの表示.
		JSONPack jsonPack = (JSONPack)_param;
		
		// Only a non-null pack whose m_result is 100 gets the dialog and a return to the title;
		// anything else goes to OCCUR_ERROR and its full restart.
		if ( jsonPack != null && jsonPack.m_result == 100 ) 
		{
			NetErrorDialog.NotifyDialog(jsonPack, CB_FAILED_DIALOG);
		}
		else
		{
			// 再接続失敗でタイトルから再起動を続けた時関係.
			state	= State.OCCUR_ERROR;
		}
		
		// The loading display and input are restored on both branches.
		UIManager.Instance.SetDispNowLoading( false );
		
		// イベントを受け付ける
		UIManager.SetEventNotification( true );
		
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}
	
	/**
	 * トレーニング再開準備処理成功.
	 */
	private bool CB_RESTART_TRAINING_SUCCESS( Proto _proto, System.Object _param )
	{
		// 成功したらトレーニングへ
		state	= State.BUILD_FIX_DATA;
		reserveState = State.TO_TRAINING;
		
		
		return NetUtil.CB_RESTART_TRAINING_SUCCESS( _proto, _param );
	}
	
	/**
	 * トレーニング再開準備処理失敗.
	 */
	private bool CB_RESTART_TRAINING_FAILED ( Proto _proto, System.Object _param )
	{
		// 再接続ダイアログの表示.
		JSONPack jsonPack = (JSONPack)_param;
		
		// Same rule as the battle restart failure: result 100 shows the dialog, anything else
		// restarts through OCCUR_ERROR.
		if ( jsonPack != null && jsonPack.m_result == 100 ) 
		{
			NetErrorDialog.NotifyDialog(jsonPack, CB_FAILED_DIALOG);
		}
		else
		{
			// 再接続失敗でタイトルから再起動を続けた時関係.
			state	= State.OCCUR_ERROR;
		}
		
		UIManager.Instance.SetDispNowLoading( false );
		
		// イベントを受け付ける
		UIManager.SetEventNotification( true );
		
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}
	
	/**
	 * 表示するタイトルバナーを決める
	 */
	void DecideTitleBunner()
	{
		// バナー情報配列を取得
		FArrayTitleBannerData arrayTitleBanner = DataManager.GetArrayTitleBanner();
		
		// 現在時刻を取得
		System.DateTime	dateTimeNow			= System.DateTime.Now;
		
		// Banner IDs are 1-based; each ID from 1 to NUM is kept when it is active and the local
		// time lies between its start and end times, both inclusive.
		List<ushort> displayableBunnerIDList = new List<ushort>();
		
		// バナー配列の数だけ、バナーIDの配列順に表示可能チェック.
		for ( ushort cnt = 1; cnt <= arrayTitleBanner.NUM; cnt++ )
		{
			if ( ! arrayTitleBanner.GetActiveF( cnt ) ) continue;
			if ( dateTimeNow < arrayTitleBanner.GetStartTime( cnt ) ) continue;
			if ( arrayTitleBanner.GetEndTime( cnt ) < dateTimeNow ) continue;
			
			displayableBunnerIDList.Add(cnt);
		}
		
		if(displayableBunnerIDList.Count != 0 )
		{
			// Random.Range with ints excludes the upper bound, so each candidate is equally
			// likely; with candidates [2, 5] the index is 0 or 1. With no candidate, titieBannerId
			// keeps its previous value.
			int randIndex = UnityEngine.Random.Range(0, displayableBunnerIDList.Count);
			titieBannerId = displayableBunnerIDList[randIndex];
		}
	}
	
	/**
	 * タイトルバナーをクリック
	 */
	void ClickTitleBanner()
	{
		// Bound by name to the banner button; with no banner chosen it does nothing.
		if(titieBannerId == 0) {
			return;
		}
		
		// 各OS種別
		NetUtil.PutConnecting( true );
		OSKind osKind = DataManager.Instance.GetOSKind();
		// The connecting indicator is cleared here when the request is not sent, and otherwise in
		// both callbacks.
		bool b = NetUtil.TitleBanner( titieBannerId, osKind, CB_TITLE_BANNER_SUCCESS, CB_TITLE_BANNER_FAILED );
		if( !b )
		{
			NetUtil.PutConnecting( false );
		}
	}
	
	/**
	 * ストアへジャンプ
	 */
	void JumpAppStore()
	{
		// Only iPhone and Android players get a URL; on other platforms, or when the banner's URL
		// is empty, nothing opens.
		string url = string.Empty;
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			url = DataManager.GetTitleBanner( titieBannerId ).URL_iOS;
		}
		else if( Application.platform == RuntimePlatform.Android )
		{
			url = DataManager.GetTitleBanner( titieBannerId ).URL_Android;
		}
		
		if( !string.IsNullOrEmpty(url) )
		{
			Application.OpenURL(url);
		}
	}
	
	/**
	 * タイトルバナーを取得した時のコールバック
	 */
	private bool CB_TITLE_BANNER_SUCCESS ( Proto _proto, System.Object _param )
	{
		// The store jump happens on success and failure alike; the outcome only decides which
		// common handler runs.
		JumpAppStore();
		NetUtil.PutConnecting( false );
		return NetUtil.CB_TITLE_BANNER_SUCCESS( _proto, _param );
	}
	
	/**
	 * タイトルバナーを取得に失敗した時のコールバック
	 */
	private bool CB_TITLE_BANNER_FAILED (Proto _proto, System.Object _param)
	{
		JumpAppStore();
		NetUtil.PutConnecting( false );
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	// バナーの表示カウントアップ成功時.
	private bool CB_BANNER_DISP_SUCCESS( Proto _proto, System.Object _param )
	{
		// Reporting the banner display is the last step before the title: FadeIn starts here and
		// FADEIN_TITLE waits for it to finish.
		UIManager.Instance.FadeIn();
		state = State.FADEIN_TITLE;	// タイトル表示へ
		return NetUtil.CB_TITLE_BANNER_DISP_SUCCESS( _proto, _param );
	}
	
	// バナーの表示カウントアップ失敗時.
	private bool CB_BANNER_DISP_FAILED (Proto _proto, System.Object _param)
	{
		// ダイアログを表示.
		JSONPack jsonPack = (JSONPack)_param;
		// State stays WAIT_BUNNER_DISP_COUNT until the dialog closes.
		NetErrorDialog.NotifyDialog(jsonPack, CB_BUNNER_DISP_FAILED_DIALOG);
		
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	// バナーのカウントアップ失敗時ダイアログ閉じたら呼ばれる.
	// 再トライする.
	private void CB_BUNNER_DISP_FAILED_DIALOG(ConfirmDialog.E_BTN btn )
	{
		// Each close of the failure dialog triggers another attempt, with no limit.
		state = State.BUNNER_DISP_COUNT;		// もう一回カウントアップへ.
	}

	/**
	 * タイトルUIを破棄する。
	 */
	public void DestroyUI()
	{
		// Destroys titleRoot together with the widgets InitializeUI attached under it.
		GameObject.Destroy(titleRoot);
	}

	/**
	 * タイトルUI生成その他の生成処理。
	 */
	public void InitializeUI()
	{
		// 生成済みなら何もしない
		if( isInitializedUI ) return;
		
		
		
		// 各オブジェクトに対してアセットフォルダーからロードする処理
		int bgW = UIManager.Instance.ImageWidth;
		// Positions are in the same units as ImageWidth and ImageHeight and give each sprite's
		// centre; titleRoot is placed under the background's parent and then made the background's
		// parent.
		int bgH = UIManager.Instance.ImageHeight;
		titleRoot							= new GameObject("TitleRoot");
		UILayoutSprite layoutBG				= new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_bg_title", bgW/2, bgH/2, bgW, bgH, false );
		
		GameObject bg						= UIManager.Instance.CreateSprite( layoutBG, null, UISprite.Type.Simple );
		titleRoot.transform.parent			= bg.transform.parent;
		titleRoot.transform.localPosition	= Vector3.zero;
		titleRoot.transform.localScale		= Vector3.one;
		UIManager.RelateParentChild( titleRoot, bg, false );
		
		//-----------------------------------------------
		// 暁画像を生成
		//-----------------------------------------------
		int 					elnedor_w		= (int)TitleDispParam.ELNEDOR_WIDTH;
		int						elnedor_h		= (int)TitleDispParam.ELNEDOR_HEIGHT;
		// Centre (255, 595) is the start point of the 5-unit slide in StartTitleAnimation.
		long					elnedor_cenPosX = 255;
		long						elnedor_cenPosY = 595;
		UILayoutSprite			layoutElnedor	=	new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_elnedor", (int)elnedor_cenPosX, (int)elnedor_cenPosY, (int)elnedor_w, (int)elnedor_h, false );
		GameObject				gameObjectElnedor	=	UIManager.Instance.CreateSprite( layoutElnedor, null, UISprite.Type.Simple );
		sprElnedor				=	gameObjectElnedor.GetComponent<UISprite> ();
		UIManager.RelateParentChild( titleRoot, gameObjectElnedor, false );
		
		//-----------------------------------------------
		// 天光画像を生成
		//-----------------------------------------------
		int 					tenko_w			= (int)TitleDispParam.TENKO_WIDTH;
		int						tenko_h			= (int)TitleDispParam.TENKO_HEIGHT;
		long					tenko_cenPosX	= 403;
		long						tenko_cenPosY	= 715;
		UILayoutSprite			layoutTenko		=	new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_tenko", (int)tenko_cenPosX, (int)tenko_cenPosY, (int)tenko_w, (int)tenko_h, false );
		GameObject				gameObjectTenko	=	UIManager.Instance.CreateSprite( layoutTenko, null, UISprite.Type.Simple );
		sprTenko				=	gameObjectTenko.GetComponent<UISprite> ();
		UIManager.RelateParentChild( titleRoot, gameObjectTenko, false );
		// Unlike the other animated sprites, this one starts active.
		gameObjectTenko.SetActive( true );
		
		//------------------------------------------
		// 霊魂00を生成
		//------------------------------------------
		int				mitama00_w		= (int)TitleDispParam.MITAMA00_WIDTH;
		int				mitama00_h		= (int)TitleDispParam.MITAMA00_HEIGHT;
		long			mitama00_cenPosX= 45;
		long				mitama00_cenPosY= 169;
		UILayoutSprite		layoutMitama00	=	new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_mitama_00", (int)mitama00_cenPosX, (int)mitama00_cenPosY, (int)mitama00_w, (int)mitama00_h, false );
		GameObject		gameObjectMitama00 =	UIManager.Instance.CreateSprite( layoutMitama00, null, UISprite.Type.Simple );
		sprMitama00		=	gameObjectMitama00.GetComponent<UISprite> ();
		// Each spirit sprite is shrunk instantly (duration 0) to 0.001 and kept hidden until its
		// appear frame; the same pattern repeats for all five.
		Vector3 			vScaleMin			= new Vector3 (MITAMA_SCALE_MIN, MITAMA_SCALE_MIN, 1.0f);
		UIAnimeRequestParamVector	req_param_0			= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.0f, vScaleMin);
		UIAnimeManager.Instance.RequestAnime (gameObjectMitama00, req_param_0);
		UIManager.RelateParentChild( titleRoot, gameObjectMitama00, false );
		gameObjectMitama00.SetActive( false );
		
		//------------------------------------------
		// 霊魂01を生成
		//------------------------------------------
		int				mitama01_w		= (int)TitleDispParam.MITAMA01_WIDTH;
		int				mitama01_h		= (int)TitleDispParam.MITAMA01_HEIGHT;
		long			mitama01_cenPosX= 456;
		long				mitama01_cenPosY= 185;
		UILayoutSprite		layoutMitama01		=	new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_mitama_01", (int)mitama01_cenPosX, (int)mitama01_cenPosY, (int)mitama01_w, (int)mitama01_h, false );
		GameObject		gameObjectMitama01	=	UIManager.Instance.CreateSprite( layoutMitama01, null, UISprite.Type.Simple );
		sprMitama01		=	gameObjectMitama01.GetComponent<UISprite> ();
		Vector3 			vScaleMin001			= new Vector3 (MITAMA_SCALE_MIN, MITAMA_SCALE_MIN, 1.0f);
		UIAnimeRequestParamVector	req_param_001			= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.0f, vScaleMin001);
		UIAnimeManager.Instance.RequestAnime (gameObjectMitama01, req_param_001);
		UIManager.RelateParentChild( titleRoot, gameObjectMitama01, false );
		gameObjectMitama01.SetActive( false );
		
		//------------------------------------------
		// 霊魂02を生成
		//------------------------------------------
		int				mitama02_w		= (int)TitleDispParam.MITAMA02_WIDTH;
		int				mitama02_h		= (int)TitleDispParam.MITAMA02_HEIGHT;
		long			mitama02_cenPosX= 318;
		long				mitama02_cenPosY= 478;
		UILayoutSprite		layoutMitama02		= new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_mitama_02", (int)mitama02_cenPosX, (int)mitama02_cenPosY, (int)mitama02_w, (int)mitama02_h, false );
		GameObject		gameObjectMitama02 = UIManager.Instance.CreateSprite( layoutMitama02, null, UISprite.Type.Simple );
		sprMitama02		=	gameObjectMitama02.GetComponent<UISprite> ();
		Vector3 			vScaleMin002			= new Vector3 (MITAMA_SCALE_MIN, MITAMA_SCALE_MIN, 1.0f);
		UIAnimeRequestParamVector	req_param_002			= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.0f, vScaleMin002);
		UIAnimeManager.Instance.RequestAnime (gameObjectMitama02, req_param_002);
		UIManager.RelateParentChild( titleRoot, gameObjectMitama02, false );
		gameObjectMitama02.SetActive( false );
		
		//------------------------------------------
		// 霊魂03を生成
		//------------------------------------------
		int				mitama03_w		= (int)TitleDispParam.MITAMA03_WIDTH;
		int				mitama03_h		= (int)TitleDispParam.MITAMA03_HEIGHT;
		long			mitama03_cenPosX= 455;
		long				mitama03_cenPosY= 568;
		UILayoutSprite		layoutMitama03		= new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_mitama_03", (int)mitama03_cenPosX, (int)mitama03_cenPosY, (int)mitama03_w, (int)mitama03_h, false );
		GameObject		gameObjectMitama03 = UIManager.Instance.CreateSprite( layoutMitama03, null, UISprite.Type.Simple );
		sprMitama03		=	gameObjectMitama03.GetComponent<UISprite> ();
		Vector3 			vScaleMin003			= new Vector3 (MITAMA_SCALE_MIN, MITAMA_SCALE_MIN, 1.0f);
		UIAnimeRequestParamVector	req_param_003			= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.0f, vScaleMin003);
		UIAnimeManager.Instance.RequestAnime (gameObjectMitama03, req_param_003);
		UIManager.RelateParentChild( titleRoot, gameObjectMitama03, false );
		gameObjectMitama03.SetActive( false );
		
		//------------------------------------------
		// 霊魂04を生成
		//------------------------------------------
		int				mitama04_w		= (int)TitleDispParam.MITAMA04_WIDTH;
		int				mitama04_h		= (int)TitleDispParam.MITAMA04_HEIGHT;
		long			mitama04_cenPosX= 243;
		long				mitama04_cenPosY= 850;
		UILayoutSprite		layoutMitama04		= new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_mitama_04", (int)mitama04_cenPosX, (int)mitama04_cenPosY, (int)mitama04_w, (int)mitama04_h, false );
		GameObject		gameObjectMitama04 = UIManager.Instance.CreateSprite( layoutMitama04, null, UISprite.Type.Simple );
		sprMitama04		=	gameObjectMitama04.GetComponent<UISprite> ();
		Vector3 			vScaleMin004			= new Vector3 (MITAMA_SCALE_MIN, MITAMA_SCALE_MIN, 1.0f);
		UIAnimeRequestParamVector	req_param_004			= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.0f, vScaleMin004);
		UIAnimeManager.Instance.RequestAnime (gameObjectMitama04, req_param_004);
		UIManager.RelateParentChild( titleRoot, gameObjectMitama04, false );
		gameObjectMitama04.SetActive( false );
		
		//-----------------------------------
		// ロゴ00を生成
		//-----------------------------------
		int			offset_00			= 99;
		int				logo00_w		= (int)TitleDispParam.LOGO00_WIDTH;
		int				logo00_h		= (int)TitleDispParam.LOGO00_HEIGHT;
		// Centre x is 48 + 460/2 = 278.
		long			logo00_cenPosX	= ((int)TitleDispParam.LOGO00_POS_X) + (460/2);

		// The logo starts 100 units above its resting place: y = 99 - 100 + 144/2 = 71, and
		// StartTitleAnimation moves it to 171.
		int orignalOffset_Y = offset_00 - (int)TitleDispParam.LOGO00_POS_Y_CHANGE;
		
		
		UILayoutSprite		layoutLogo00		= new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_logo_00", (int)logo00_cenPosX, (int)orignalOffset_Y + 144/2, (int)logo00_w, (int)logo00_h, false );
		GameObject		gameObjectLogo00	= UIManager.Instance.CreateSprite( layoutLogo00, null, UISprite.Type.Simple );
		UIManager.RelateParentChild( titleRoot, gameObjectLogo00, false );
		sprLogo00				=	gameObjectLogo00.GetComponent<UISprite> ();
		int						addLogo00_w		= (int)TitleDispParam.LOGO00_WIDTH;
		int						addLogo00_h		= (int)TitleDispParam.LOGO00_HEIGHT;
		long						addLogo00_cenPosX	= ((int)TitleDispParam.LOGO00_POS_X) + (460/2);
		long						addLogo00_cenPosY = ((int)offset_00) + (144/2);
		UILayoutSprite			layoutAddLogo	=	new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_logo_00", (int)addLogo00_cenPosX, (int)addLogo00_cenPosY, (int)addLogo00_w, (int)addLogo00_h, false );
		// The overlay copy uses the same sprite name from the additive atlas paired with the scene
		// atlas and sits directly at the resting y of 171.
		layoutAddLogo.uiAtlas = AtlasManager.Instance.GetAdditiveAtlas( UIManager.Instance.UISceneAtlas );
		GameObject				gameObjectLogo00Add	=	UIManager.Instance.CreateSprite( layoutAddLogo, null, UISprite.Type.Simple );
		
		// Made fully transparent instantly and hidden; UpdateProcessAnimation fades it in at frame
		// 12.
		UIAnimeRequestParamFloat allOpoReq                 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.0f, 0.0f);
		UIAnimeManager.Instance.RequestAnime(gameObjectLogo00Add, allOpoReq);
		UIManager.RelateParentChild( titleRoot, gameObjectLogo00Add, false );
		gameObjectLogo00Add.SetActive( false );
		sprLogo00Add				=	gameObjectLogo00Add.GetComponent<UISprite> ();
		
		//------------------------------------------
		// ロゴ01を生成
		//------------------------------------------
		int			logo01_w		= (int)TitleDispParam.LOGO01_WIDTH;
		int				logo01_h		= (int)TitleDispParam.LOGO01_HEIGHT;
		int				offset_01			= 148;
		// Centre (120 + 320/2, 148 + 164/2) = (280, 230).
		long			logo01_cenPosX	= 120 + 320 / 2;
		long				logo01_cenPosY	= ((int)offset_01) + (164/2);
		UILayoutSprite		layoutLogo01		= new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_logo_01", (int)logo01_cenPosX, (int)logo01_cenPosY, (int)logo01_w, (int)logo01_h, false );
		GameObject		gameObjectLogo01	= UIManager.Instance.CreateSprite( layoutLogo01, null, UISprite.Type.Simple );
		sprLogo01				=	gameObjectLogo01.GetComponent<UISprite> ();
		// Starts at scale 3 and alpha 0, so the frame-6 step by 1/3 brings it to 1 while it fades
		// in.
		Vector3 			vScaleMin005				= new Vector3 (LOGO01_SCALE_00, LOGO01_SCALE_00, 1.0f);
		UIAnimeRequestParamVector	req_param_005		= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.0f, vScaleMin005);
		UIAnimeManager.Instance.RequestAnime (gameObjectLogo01, req_param_005);
		UIAnimeRequestParamFloat	req_param_006		= new UIAnimeRequestParamFloat (UIAnimeType.UAT_ALPHA, 0.0f, 0.0f);
		UIAnimeManager.Instance.RequestAnime (gameObjectLogo01, req_param_006);
		UIManager.RelateParentChild( titleRoot, gameObjectLogo01, false );
		gameObjectLogo01.SetActive( false );
		
		
		//-----------------------------------
		// クレジット表示を生成
		//-----------------------------------
		int					credit_w	= (int)TitleDispParam.CREDIT_WIDTH;
		int					credit_h	= (int)TitleDispParam.CREDIT_HEIGHT;
		// Positions given by corner add half the size to get the centre: the credit centre is (10
		// + 260, 862 + 16) = (270, 878).
		long				credit_cenPosX	= ((int)TitleDispParam.CREDIT_POS_X)+(credit_w/2);
		long				credit_cenPosY	= ((int)TitleDispParam.CREDIT_POS_Y)+(credit_h/2);
		UILayoutSprite		layoutCredit	= new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_stl_credit", (int)credit_cenPosX, (int)credit_cenPosY, (int)credit_w, (int)credit_h, false );
		GameObject			credit_obj	= UIManager.Instance.CreateSprite( layoutCredit, null, UISprite.Type.Simple );
		UIManager.RelateParentChild( titleRoot, credit_obj, false );
		
		//-----------------------------------
		// バージョンの表示を生成
		//-----------------------------------
		int					version_w	= (int)TitleDispParam.VERSION_WIDTH;
		int					version_h	= (int)TitleDispParam.VERSION_HEIGHT;
		int					version_fontSize	= 18;
		// The label is right-pivoted, so x is its right edge, 308 + 224 = 532; the y centre is 101
		// + 9 = 110.
		long				version_posX	= ((int)TitleDispParam.VERSION_POS_X)+version_w;
		long				version_cenPosY	= ((int)TitleDispParam.VERSION_POS_Y)+(version_h/2);
		string				version_txt	= string.Format("Version {0}.{1}.{2}", 1, 1, 2);
		UILayoutLabel		layoutVersion		= new UILayoutLabel(UILayer.LAYER_MIDDLE, version_txt, version_fontSize, (int)version_posX, (int)version_cenPosY );
		layoutVersion.uiPivot			= UIWidget.Pivot.Right;
		GameObject			version_obj	= UIManager.Instance.CreateLabel(layoutVersion,null);
		UIManager.RelateParentChild( titleRoot, version_obj, false );
		
		//-----------------------------------
		// 画面タッチ判定を生成
		//-----------------------------------
		Vector2				bannerSize	= NoahHandler.Instance.GetBannerSize();
		// The box always starts at the banner height; with the banner flag set its height is bgH
		// minus that height, otherwise the full bgH.
		int					touch_h		= NoahHandler.Instance.GetBannerFlag() ? (int)(bgH - bannerSize.y) : bgH;
		UILayoutCollisionBox	layoutTouch	= new UILayoutCollisionBox( UILayer.LAYER_MIDDLE, 0, (int)bannerSize.y, bgW, touch_h );
		layoutTouch.uiPivot				= UIWidget.Pivot.TopLeft;
		GameObject			touch_obj	= UIManager.Instance.CreateCollisionBox( layoutTouch, null );
		// A tap anywhere in the box reaches TouchScreenFunc, which acts only in TITLE after the
		// start button's scale animation has finished.
		ASpriteInteract		touchInteract	= touch_obj.AddComponent<ASpriteInteract>();
		touchInteract.SetPushSpriteCallbackFunc( TouchScreenFunc );
		touchInteract.isEnableBtn		= true;
		
		//-----------------------------------
		// スタートボタンを生成
		//-----------------------------------
		int					startBtn_w	= (int)TitleDispParam.STARTBTN_WIDTH;
		int					startBtn_h	= (int)TitleDispParam.STARTBTN_HEIGHT;
		// Centre (101 + 170, 584 + 24) = (271, 608).
		int					startBtn_cenPosX	= (int)TitleDispParam.STARTBTN_POS_X + (startBtn_w/2);
		int					startBtn_cenPosY	= (int)TitleDispParam.STARTBTN_POS_Y + (startBtn_h/2);
		UILayoutSprite		layoutStartBtn	= new UILayoutSprite( UILayer.LAYER_MIDDLE, "opn_btm_start", startBtn_cenPosX, startBtn_cenPosY, startBtn_w, startBtn_h, false );
		GameObject			gameObjectStartBtn	= UIManager.Instance.CreateSprite( layoutStartBtn, null, UISprite.Type.Simple );
		btnSprite			= gameObjectStartBtn.GetComponent<UISprite> ();
		UIManager.RelateParentChild( titleRoot, gameObjectStartBtn, false );
		// Created at scale 1.4 and alpha 0 and hidden; the frame-30 step multiplies by 0.95/1.4 so
		// it reaches 0.95, and the frame-38 step by 1/0.95 so it ends at 1.
		Vector3				vScaleStartBtn	= new Vector3 (STARTBTN_SCALE_MAX, STARTBTN_SCALE_MAX, 1.0f);
		UIAnimeRequestParamVector	req_param_startBtnScale	= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.0f, vScaleStartBtn);
		UIAnimeManager.Instance.RequestAnime (gameObjectStartBtn, req_param_startBtnScale);
		UIAnimeRequestParamFloat	req_param_startBtnAlpha	= new UIAnimeRequestParamFloat (UIAnimeType.UAT_ALPHA, 0.0f, 0.0f);
		UIAnimeManager.Instance.RequestAnime (gameObjectStartBtn, req_param_startBtnAlpha);
		gameObjectStartBtn.SetActive( false );
		
		//-----------------------------------
		// タイトルバナーを生成
		//-----------------------------------
		if( titieBannerId != 0 )
		{
			int				banner_w	= (int)TitleDispParam.TITLE_BANNER_WIDTH;
			int				banner_h	= (int)TitleDispParam.TITLE_BANNER_HEIGHT;
			int				banner_cenPosX	= (int)TitleDispParam.TITLE_BANNER_POS_X + (banner_w/2);
			int				banner_cenPosY	= (int)TitleDispParam.TITLE_BANNER_POS_Y + (banner_h/2);
			// The sprite name embeds the banner ID as two digits, so ID 3 gives kt_banner_03;
			// ClickTitleBanner is bound by name.
			UILayoutButton	layoutBanner	= new UILayoutButton( UILayer.LAYER_FRONT, string.Format("kt_banner_{0:00}", titieBannerId), gameObject, "ClickTitleBanner", banner_cenPosX, banner_cenPosY, banner_w, banner_h, E_SE.COMMON_END, string.Empty );
			layoutBanner.uiAtlas			= AtlasManager.Instance.GetLoginAtlas();
			GameObject		banner_obj	= UIManager.Instance.CreateButton( layoutBanner, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( titleRoot, banner_obj, false );
		}
		
		// ユーザーエージェンメントボタン生成
		RECTS16 agreeRect = new RECTS16( (short)TitleDispParam.AGREEMENT_BTN_X, (short)TitleDispParam.AGREEMENT_BTN_Y, (short)TitleDispParam.AGREEMENT_BTN_W, (short)TitleDispParam.AGREEMENT_BTN_H );
		// The bottom buttons bind ShowAgreement, ChangeKinds and CacheClear by method name, so
		// renaming those methods must be mirrored in these strings.
		UILayoutButton layoutAgreeButton	= new UILayoutButton( UILayer.LAYER_FRONT, "com_btn_ys_00", gameObject, "ShowAgreement", agreeRect, true, E_SE.COMMON_END, string.Empty );
		objAgreement = UIManager.Instance.CreateButtonWithLabel(
			layoutAgreeButton,
			SysMsgManager.GetMsg( E_SYS_MSG.CMN_SYS_ACCEPTABLEUSEPOLICY ),
			null,
			20,
			UISprite.Type.Sliced );
		UIManager.RelateParentChild( titleRoot, objAgreement, false );
		
		// 機種変ボタン生成.
		RECTS16 changeKindsRect = new RECTS16( (short)TitleDispParam.CHANGE_KINDS_BTN_POS_X, (short)TitleDispParam.CHANGE_KINDS_BTN_POS_Y, (short)TitleDispParam.CHANGE_KINDS_BTN_WIDTH, (short)TitleDispParam.CHANGE_KINDS_BTN_HEIGHT );
		UILayoutButton layoutChagngeKindsButton	= new UILayoutButton( UILayer.LAYER_FRONT, "com_btn_ys_00", gameObject, "ChangeKinds", changeKindsRect, true, E_SE.COMMON_END, string.Empty );
		objChangeKinds = UIManager.Instance.CreateButtonWithLabel(layoutChagngeKindsButton,
			SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_MACHINECHANGE ),
			null,
			20,
			UISprite.Type.Sliced );
		UIManager.RelateParentChild( titleRoot, objChangeKinds, false );
		
		// キャッシュクリアボタン生成.
		RECTS16 cacheClearRect = new RECTS16( (short)TitleDispParam.CACHE_CLEAR_BTN_POS_X, (short)TitleDispParam.CACHE_CLEAR_BTN_POS_Y, (short)TitleDispParam.CACHE_CLEAR_BTN_WIDTH, (short)TitleDispParam.CACHE_CLEAR_BTN_HEIGHT );
		UILayoutButton layoutCacheClearButton	= new UILayoutButton (
			UILayer.LAYER_FRONT, 
			"com_btn_ys_00", 
			gameObject, 
			"CacheClear", 
			cacheClearRect,
			true,
			E_SE.COMMON_END,
			string.Empty );
		objCacheClear = UIManager.Instance.CreateButtonWithLabel(
			layoutCacheClearButton,
			GameString.GetAppString(GameString.AppString.CACHE_CLEAR_BUTTON),
			null,
			20,
			UISprite.Type.Sliced );
		UIManager.RelateParentChild( titleRoot, objCacheClear, false );
		
		// 機種変ボタンの表示と非表示を切り替える.
		bool isLogin = TQNetManager.IsLogin();
		// The device-change button is shown only while not logged in; CB_TITLE_LOGIN_SUCCESS,
		// CallBackMachineChangeClose and ShowButton apply the same rule.
		objChangeKinds.SetActive(!isLogin);
		
		// サーバー名表示
		string serverName = string.Empty;

		// The label text comes from TQNetManager.TYPE: two values map to their own app strings,
		// one value leaves the label empty, and any other value shows the unknown-server string.
		switch(TQNetManager.TYPE) {
			case "81":
			serverName = GameString.GetAppString(GameString.AppString.SERVER_SANDBOX1);
			break;

			case "82":
			serverName = GameString.GetAppString(GameString.AppString.SERVER_SANDBOX2);
			break;

			case "122":
			break;

			default:
			serverName = GameString.GetAppString(GameString.AppString.SERVER_UNKNOWN);
			break;
		}
		// Drawn from the top-left at (0, 101), level with the version label.
		UILayoutLabel serverLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, serverName, 18, 0, 101);
		serverLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject serverVersionObject = UIManager.Instance.CreateLabel(serverLayout, null);
		UIManager.RelateParentChild(titleRoot, serverVersionObject, false);
		
		// StartBtnAnime, CacheClear, ChangeKinds and ShowAgreement close this banner again.
		NoahHandler.Instance.ShowBanner();
		
		// 生成した事にするフラグ
		isInitializedUI = true;
		
		// アニメーション終了フラグを初期化
		isAnimeEnd = false;
	}
	
	
	
	
	
	/// スケール変更アニメーション終了時に送られるメソッド
	private void FinishScaleAnime()
	{
		// アニメーション完了
		isAnimeEnd = true;
	}
	
	
	/**
	 *タイトル画面のアニメーションを開始する
	 */
	public void StartTitleAnimation()
	{
		// フレームカウンタを初期化
		fadeinFrameCounter	= 0;	
		
		//-----------------------------------
		// 暁の動きを開始
		//-----------------------------------
		Vector2					vMoveElnedor	=	new Vector2( 260f, 595f );
		// The large figure slides from x 255 to 260 and scales to 0.95 over 1 s.
		UIAnimeRequestParamVector2D		reqMove			=	new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, 1.0f, vMoveElnedor );
		UIAnimeManager.Instance.RequestAnime( sprElnedor.gameObject, reqMove );
		Vector3					vScaleElnedor	=	new Vector3( ELNEDOR_SCALE, ELNEDOR_SCALE, 1.0f );
		UIAnimeRequestParamVector		reqScale		=	new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 1.0f, vScaleElnedor );
		UIAnimeManager.Instance.RequestAnime( sprElnedor.gameObject, reqScale );
		
		//-----------------------------------
		// ロゴ00の移動を開始
		//-----------------------------------
		Vector2					vMoveLogo00		=	new Vector2( 278f, 171f );
		// Logo 00 moves from its start y of 71 to 171 over 0.2 s.
		UIAnimeRequestParamVector2D		reqMoveLogo00	=	new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, 0.2f, vMoveLogo00 );
		UIAnimeManager.Instance.RequestAnime( sprLogo00.gameObject, reqMoveLogo00 );
		
		//------------------------------------
		// エフェクト生成
		//------------------------------------
		int					width	= UIManager.Instance.ImageWidth;
		int					height	= UIManager.Instance.ImageHeight;
		
		int					x		= width / 2;
		int					y		= height / 2;
		
		// The effect is centred on the screen, and its ID is kept so TouchScreenGameStart can
		// remove it.
		EffectRequestParam	eff		= new EffectRequestParam( EffectID.EFF_TITLE_CHERRY_BLOSSOM, x, y, 0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT );
		
		EffectManager		EffectMgr	= EffectManager.Instance;
		titleEffId = EffectMgr.RequestEffect( eff );
	}
	
	
	/// <summary>
	/// Runs on the tap: over 0.3 s the button fades to alpha 0 while its y scale is multiplied by
	/// scale (2). The scale request names TouchScreenGameStart as its finish callback, which moves
	/// on to GAME_START.
	/// </summary>
	private void StartBtnAnime()
	{
		float btnAlphaTime				=	0.3f;
		UIAnimeRequestParamFloat	btnTarget_alpha			=	new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, btnAlphaTime, 0f );
		UIAnimeManager.Instance.RequestAnime( btnSprite.gameObject, btnTarget_alpha );

		
		Vector3						btnScale				=	new Vector3( 1, scale, 1 );
		UIAnimeRequestParamVector	btnTarget_scale			=	new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, btnAlphaTime, btnScale, this, "TouchScreenGameStart" );
		UIAnimeManager.Instance.RequestAnime( btnSprite.gameObject, btnTarget_scale );
		
		// The bottom buttons and the banner are hidden so nothing else can be pressed while the
		// start plays.
		HideButton();
		
		// バナー広告を非表示にする.
		NoahHandler.Instance.CloseBanner();
	}
	
	/// <summary>
	/// Stretch factor for the start button's y axis; RestartAnimation divides by it to undo
	/// StartBtnAnime. Locals named scale in UpdateProcessAnimation shadow this field.
	/// </summary>
	float	scale	=	2.0f;
	float 	ELNEDOR_SCALE = 0.95f;
	float	TENKO_SCALE		=	0.95f;
	
	/// <summary>
	/// These scales are used as ratios: each animation step multiplies by new over old, so a spirit
	/// goes 0.001 × (1.0 / 0.001) = 1.
	/// </summary>
	float	STARTBTN_SCALE_MAX		=	1.4f;
	float	STARTBTN_SCALE_MIN		=	0.95f;
	
	float	MITAMA_SCALE_MIN			=	0.001f;
	float	MITAMA_SCALE_MAX			=	1.0f;
	
	float LOGO01_SCALE_00			=	3.0f;
	float	LOGO01_SCALE_01			=	1.0f;
	float	LOGO01_SCALE_02			=	0.75f;
	float	LOGO00_SCALE			=	0.75f;
	float	LOGO00ADD_SCALE			=	1.2f;
	
	/// タイトルのアニメーションを更新する
	public void UpdateProcessAnimation()
	{
		// 更新前にステートを確認しオープニング用のアニメーション更新に切り替える
		if( state == State.TITLE )
		{
			// フレームカウンタがオーバーしていなければ、
			if( fadeinFrameCounter < (int)TitleDispParam.FRAME_COUNTER_MAX )
			{
				// フレームカウンタを増やしておく
				++fadeinFrameCounter;
			}
			//もしくはそのまましばらくの間表示させておき、
			else if( fadeinFrameCounter == (int)TitleDispParam.FRAME_COUNTER_MAX )
			{
				// フレームカウンタを戻す
				fadeinFrameCounter -= (int)TitleDispParam.FRAME_PER_SECOND;
			}
			
			
			//--------------------------------------------
			// 天光の動き
			//--------------------------------------------
			// フレームカウンタがTENKO_APPEAR_FRAMEの値なら移動開始
			if( fadeinFrameCounter == (int)TitleDispParam.TENKO_APPEAR_FRAME )
			{
				// Each block below tests the counter for equality, so it fires once at its frame;
				// after the first climb the counter never drops below 969, so these one-shot
				// frames, all below 40, do not repeat.
				GameObject gameObjectTenko = sprTenko.gameObject;
				gameObjectTenko.SetActive( true );
				
				// Moves to (408, 715) and scales to 0.95 over 25/30 s.
				Vector2					vMoveTenko	=	new Vector2( (int)408f, (int)715f ); 
				UIAnimeRequestParamVector2D		reqMove		=	new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, 25.0f / 30.0f, vMoveTenko );
				UIAnimeManager.Instance.RequestAnime( gameObjectTenko, reqMove );
				
				Vector3 vScaleMax				= new Vector3 (TENKO_SCALE,TENKO_SCALE, 1.0f);
				UIAnimeRequestParamVector	req_param_SCALE				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 25.0f / 30.0f, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectTenko, req_param_SCALE);
			}
			//--------------------------------------
			// スタートボタン出しパターンの開始
			//--------------------------------------
			// 表示時間になったら表示開始
			if( fadeinFrameCounter == (int)TitleDispParam.STARTBTN_APPEAR_FRAME )
			{
				GameObject gameObjectBtn = btnSprite.gameObject;
				
				gameObjectBtn.SetActive( true );
				
				
				// Scale ratio 0.95 / 1.4 ≈ 0.679 over (38 - 30)/30 ≈ 0.267 s, while alpha reaches
				// 1 over (40 - 30)/30 ≈ 0.333 s.
				Vector3 scale				= new Vector3 (STARTBTN_SCALE_MIN/STARTBTN_SCALE_MAX ,STARTBTN_SCALE_MIN/STARTBTN_SCALE_MAX , 1.0f);
				UIAnimeRequestParamVector	req_param_SCALE				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, (float)((int)TitleDispParam.STARTBTN_SCALE_CHANGE_FRAME_0 - (int)TitleDispParam.STARTBTN_APPEAR_FRAME)/(float)TitleDispParam.FRAME_PER_SECOND, scale );
				UIAnimeManager.Instance.RequestAnime (gameObjectBtn, req_param_SCALE);
				
				UIAnimeRequestParamFloat req_param_ANIME        = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, (float)((int)TitleDispParam.STARTBTN_SCALE_CHANGE_FRAME_1 - (int)TitleDispParam.STARTBTN_APPEAR_FRAME)/(float)TitleDispParam.FRAME_PER_SECOND , 1.0f);
				UIAnimeManager.Instance.RequestAnime(gameObjectBtn, req_param_ANIME);
			}
			
			

			if( fadeinFrameCounter == (int)TitleDispParam.STARTBTN_SCALE_CHANGE_FRAME_0 )
			{
				GameObject gameObjectBtn = btnSprite.gameObject;
				
				// スケール変更アニメーション終了時にFinishScaleAnimeを呼ぶ
				float scale				= 1.0f / STARTBTN_SCALE_MIN;
				Vector3 vScaleMax				= new Vector3 (scale, scale, 1.0f);
				// Final step 1/0.95 ≈ 1.053 over 2/30 s; its finish callback FinishScaleAnime sets
				// isAnimeEnd, which is what lets a tap start the game.
				UIAnimeRequestParamVector	req_param_SCALE				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, (float)((int)TitleDispParam.STARTBTN_SCALE_CHANGE_FRAME_1 - (int)TitleDispParam.STARTBTN_SCALE_CHANGE_FRAME_0)/(float)TitleDispParam.FRAME_PER_SECOND, vScaleMax, this, "FinishScaleAnime" );
				UIAnimeManager.Instance.RequestAnime (gameObjectBtn, req_param_SCALE);
			}
			
			//--------------------------------------------
			// 霊魂を出すパターンの開始
			//--------------------------------------------
			// 霊魂00の表示時間になったら霊魂00開始
			if( fadeinFrameCounter == (int)TitleDispParam.MITAMA_APPEAR_FRAME + (int)TitleDispParam.MITAMA_APPEAR_INTERVAL_FRAME * 0 )
			{
				GameObject gameObjectMb = sprMitama00.gameObject;
				
				gameObjectMb.SetActive( true );
				
				// Ratio 1.0 / 0.001 = 1000 restores full size over 5/30 s; the same step repeats
				// for each spirit.
				float scale				= MITAMA_SCALE_MAX / MITAMA_SCALE_MIN;
				Vector3 vScaleMax				= new Vector3 (scale,scale, 1.0f);
				UIAnimeRequestParamVector	req_param_SCALE				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, (float)((int)TitleDispParam.MITAMA_SCALE_CHANGE_FRAME - 0)/(float)TitleDispParam.FRAME_PER_SECOND, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectMb, req_param_SCALE);
			}
			
			// 霊魂01の表示時間になったら霊魂01開始
			if( fadeinFrameCounter == (int)TitleDispParam.MITAMA_APPEAR_FRAME + (int)TitleDispParam.MITAMA_APPEAR_INTERVAL_FRAME * 1 )
			{
				GameObject gameObjectMb = sprMitama01.gameObject;
				
				gameObjectMb.SetActive( true );
				
				float scale				= MITAMA_SCALE_MAX / MITAMA_SCALE_MIN;
				Vector3 vScaleMax				= new Vector3 (scale, scale, 1.0f);
				UIAnimeRequestParamVector	req_param_SCALE				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, (float)((int)TitleDispParam.MITAMA_SCALE_CHANGE_FRAME - 0)/(float)TitleDispParam.FRAME_PER_SECOND, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectMb, req_param_SCALE);
			}
			
			// 霊魂02の表示時間になったら霊魂02開始
			if( fadeinFrameCounter == (int)TitleDispParam.MITAMA_APPEAR_FRAME + (int)TitleDispParam.MITAMA_APPEAR_INTERVAL_FRAME * 2 )
			{
				GameObject gameObjectMb = sprMitama02.gameObject;
				
				gameObjectMb.SetActive( true );
				
				float scale				= MITAMA_SCALE_MAX / MITAMA_SCALE_MIN;
				Vector3 vScaleMax				= new Vector3 (scale, scale, 1.0f);
				UIAnimeRequestParamVector	req_param_SCALE				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, (float)((int)TitleDispParam.MITAMA_SCALE_CHANGE_FRAME - 0)/(float)TitleDispParam.FRAME_PER_SECOND, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectMb, req_param_SCALE);
			}
			
			// 霊魂03の表示時間になったら霊魂03開始
			if( fadeinFrameCounter == (int)TitleDispParam.MITAMA_APPEAR_FRAME + (int)TitleDispParam.MITAMA_APPEAR_INTERVAL_FRAME * 3 )
			{
				GameObject gameObjectMb = sprMitama03.gameObject;
				
				gameObjectMb.SetActive( true );
				
				float scale				= MITAMA_SCALE_MAX / MITAMA_SCALE_MIN;
				Vector3 vScaleMax				= new Vector3 (scale, scale, 1.0f);
				UIAnimeRequestParamVector	req_param_SCALE				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, (float)((int)TitleDispParam.MITAMA_SCALE_CHANGE_FRAME - 0) / (float)TitleDispParam.FRAME_PER_SECOND, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectMb, req_param_SCALE);
			}
			
			// 霊魂04の表示時間になったら霊魂04開始
			if( fadeinFrameCounter == (int)TitleDispParam.MITAMA_APPEAR_FRAME + (int)TitleDispParam.MITAMA_APPEAR_INTERVAL_FRAME * 4 )
			{
				GameObject gameObjectMb = sprMitama04.gameObject;
				
				gameObjectMb.SetActive( true );
				
				float scale				= MITAMA_SCALE_MAX / MITAMA_SCALE_MIN;
				Vector3 vScaleMax				= new Vector3 (scale,scale, 1.0f);
				UIAnimeRequestParamVector	req_param_SCALE				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, (float)((int)TitleDispParam.MITAMA_SCALE_CHANGE_FRAME - 0) / (float)TitleDispParam.FRAME_PER_SECOND, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectMb, req_param_SCALE);
			}
			
			//--------------------------------------
			// ロゴ01出す
			//--------------------------------------
			if( fadeinFrameCounter == (int)TitleDispParam.LOGO01_APPEAR_FRAME )
			{
				GameObject gameObjectLogo01 = sprLogo01.gameObject;
				gameObjectLogo01.SetActive( true );
				
				// 1.0 / 3.0 brings the logo from 3 to 1 in 0.2 s while it fades in.
				float scale				= LOGO01_SCALE_01 / LOGO01_SCALE_00;
				Vector3 vScaleMax				= new Vector3 (scale, scale, 1.0f);
				UIAnimeRequestParamVector	req_param_scale				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.2f, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectLogo01, req_param_scale);
				
				UIAnimeRequestParamFloat req_param_ANIME        = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.2f, 1.0f);
				UIAnimeManager.Instance.RequestAnime(gameObjectLogo01, req_param_ANIME);
			}
			// ロゴ01を縮める
			if( fadeinFrameCounter == (int)TitleDispParam.LOGO01_SCALE_CHANGE_FRAME_0 )
			{
				GameObject gameObjectLogo01 = sprLogo01.gameObject;
				// At frame 12 it dips to 0.75 in 2/30 s, and at frame 14 the ratio 1/0.75 returns
				// it to 1 over 0.2 s.
				float scale				=	LOGO01_SCALE_02 / LOGO01_SCALE_01;
				Vector3 vScaleMax				= new Vector3 (scale, scale, 1.0f);
				UIAnimeRequestParamVector	req_param_scale				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 2.0f / 30.0f, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectLogo01, req_param_scale);
			}
			
			// ロゴ01を元の大きさに戻す
			if( fadeinFrameCounter == (int)TitleDispParam.LOGO01_SCALE_CHANGE_FRAME_1 )
			{
				GameObject gameObjectLogo01 = sprLogo01.gameObject;
				float scale				= 1.0f / LOGO01_SCALE_02;
				Vector3 vScaleMax				= new Vector3 (scale, scale, 1.0f);
				UIAnimeRequestParamVector	req_param_scale				= new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, 0.2f, vScaleMax);
				UIAnimeManager.Instance.RequestAnime (gameObjectLogo01, req_param_scale);
			}
			//--------------------------------------
			// ロゴ00出す
			//--------------------------------------
			if( fadeinFrameCounter == (int)TitleDispParam.LOGO01_SCALE_CHANGE_FRAME_0 )
			{
				// Logo 00 and its overlay reuse logo 01's frames 12 and 14 for the same dip to
				// 0.75 and back.
				GameObject gameObjectLogo00 = sprLogo00.gameObject;
				
				Vector3	VScaleMax002	=	new Vector3( LOGO00_SCALE / 1.0f,LOGO00_SCALE / 1.0f,1.0f );
			
				UIAnimeRequestParamVector	req_param	=	new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 2.0f / 30.0f, VScaleMax002 );
				UIAnimeManager.Instance.RequestAnime( gameObjectLogo00, req_param );
			}
			
			// ロゴ00を元の大きさに戻す
			if( fadeinFrameCounter == (int)TitleDispParam.LOGO00_SCALE_CHANGE_FRAME_1 )
			{
				GameObject gameObjectLogo00 = sprLogo00.gameObject;
				Vector3	VScaleMax002	= new Vector3( 1.0f / LOGO00_SCALE,1.0f / LOGO00_SCALE,1.0f );
				UIAnimeRequestParamVector	req_param	=	new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.2f, VScaleMax002 );
				UIAnimeManager.Instance.RequestAnime( gameObjectLogo00, req_param );
			}
			//--------------------------------------
			// ロゴ00加算出す
			//--------------------------------------
			if( fadeinFrameCounter == (int)TitleDispParam.LOGO01_SCALE_CHANGE_FRAME_0 )
			{
				GameObject gameObjectLogoAdd = sprLogo00Add.gameObject;
				
				gameObjectLogoAdd.SetActive( true );
				
				Vector3	VScaleMax002	=	new Vector3( LOGO00_SCALE / 1.0f,LOGO00_SCALE / 1.0f,1.0f );
				
				UIAnimeRequestParamVector	req_param	=	new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 2.0f / 30.0f, VScaleMax002 );
				UIAnimeManager.Instance.RequestAnime( gameObjectLogoAdd, req_param );
				
				// The overlay fades in over 8/30 s; at frame 20 it grows by 1.2 and fades out,
				// both over 1 s.
				UIAnimeRequestParamFloat req_param_COLOR        = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 8.0f / 30.0f, 1.0f);
				UIAnimeManager.Instance.RequestAnime(gameObjectLogoAdd, req_param_COLOR);
			}
			
			// ロゴ00加算を元の大きさに戻す
			if( fadeinFrameCounter == (int)TitleDispParam.LOGO01_SCALE_CHANGE_FRAME_1 )
			{
				GameObject gameObjectLogoAdd = sprLogo00Add.gameObject;
				Vector3	VScaleMax002	=	new Vector3( 1.0f / LOGO00_SCALE,1.0f / LOGO00_SCALE,1.0f );
				UIAnimeRequestParamVector	req_param	=	new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.2f, VScaleMax002 );
				UIAnimeManager.Instance.RequestAnime( gameObjectLogoAdd, req_param );
			}
			
			// 加算アニメーション
			if( fadeinFrameCounter == (int)TitleDispParam.LOGO01_SCALE_CHANGE_FRAME_2 )
			{
				GameObject gameObjectLogoAdd = sprLogo00Add.gameObject;
				
				Vector3	VScaleMax002	=	new Vector3( LOGO00ADD_SCALE / 1.0f,LOGO00ADD_SCALE / 1.0f,1.0f );
				
				UIAnimeRequestParamVector	req_scale	=	new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 30.0f / 30.0f, VScaleMax002 );
				UIAnimeManager.Instance.RequestAnime( gameObjectLogoAdd, req_scale );
				
				UIAnimeRequestParamFloat req_param_color        = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 30.0f / 30.0f, 0f);
				UIAnimeManager.Instance.RequestAnime(gameObjectLogoAdd, req_param_color);
			}
			
			//--------------------------------------
			// スタート部の点滅
			//--------------------------------------
			if( 40 <= fadeinFrameCounter )
			{
				
				// The counter climbs by one per call to 999, then drops by 30 to 969, so it cycles
				// through 969 to 999 and the blink never stops. Alpha ramps in 15-frame halves:
				// even halves fall from 1 toward 1/15, odd halves rise from 0 toward 14/15.
				// Counter 47 gives repFrame 7, repTimes 0, alpha 1 - 7/15 ≈ 0.53; counter 60 gives
				// 5/15 ≈ 0.33.
				int	repFramCounter	=	fadeinFrameCounter - 40;
				
				int repFrame = repFramCounter % 15;
				int repTimes = repFramCounter / 15;
				
				float sinParam = 1f;
				
				if( repTimes % 2 != 0 )
				{
					sinParam = (float)repFrame / 15;
				}
				else
				{
					sinParam = 1f - repFrame / 15f;
				}
				
				btnSprite.alpha = sinParam;
			}
		}
	}
	
	
	/// 画面タッチ入力を貰った場合に呼ばれるメソッド	
	private void TouchScreenFunc()
	{
		// Only TITLE reacts; the tap is ignored until isAnimeEnd is set and consumes it by
		// clearing it, so a second tap during StartBtnAnime does nothing.
		switch ( state )
		{
			/// タイトル表示中の場合
		case State.TITLE:
			
			// アニメーション終了後なら
			if ( isAnimeEnd && null != btnSprite )
			{
				// アルファ値を初期化
				btnSprite.alpha = 1;
				
				// アニメーション終了フラグオフ
				isAnimeEnd = false;
				
				// スタートボタンアニメ動かしその後スタート
				StartBtnAnime();
				
				SoundManager.Instance.PlaySE(E_SE.BTL_END, 0.5f);
			}
			break;
		}
	}
	
	/// タイトルの画面を抜けてゲームスタートへ
	private void TouchScreenGameStart()
	{
		
		// Called by name as the finish callback of StartBtnAnime's scale request; it moves to
		// GAME_START, removes the title effect and hides the button.
		GameStart();
		
		// タイトルのエフェクトを消す
		EffectManager EffectMgr = EffectManager.Instance;
		EffectMgr.RemoveEffectObject( titleEffId ); 
		
		btnSprite.gameObject.SetActive( false );
	}

	
	/// タイトルへ戻って来た場合
	public void RestartAnimation()
	{
		// スタートボタンのスケールアニメを再生
		btnSprite.gameObject.SetActive( true );
		// Undoes StartBtnAnime instantly: multiplying the y scale by 1/2 restores the height, the
		// blink rewrites alpha each frame in TITLE, and isAnimeEnd is set so the next tap works
		// without replaying the intro.
		isAnimeEnd = true;
		Vector3 				toVec3		=	new Vector3( 1.0f, 1.0f / scale, 1.0f );
		UIAnimeRequestParamVector	target		=	new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.0f, toVec3 );
		UIAnimeManager.Instance.RequestAnime( btnSprite.gameObject, target );
		
		ShowButton();
	}
	
	/// <summary>
	/// Device-change visibility follows login status as in InitializeUI; the other two buttons are
	/// shown unconditionally.
	/// </summary>
	void ShowButton() {
		this.objAgreement.SetActive(true);
		this.objChangeKinds.SetActive(!TQNetManager.IsLogin());
		this.objCacheClear.SetActive(true);
	}
	
	void HideButton() {
		this.objAgreement.SetActive(false);
		this.objChangeKinds.SetActive(false);
		this.objCacheClear.SetActive(false);
	}
	
	// メッセージダイアログ.
	UISprite fadeMask;	// 後ろを黒くする.
	/// <summary>
	/// Set true when the pop-in animation is requested and false by its finish callback;
	/// EXEC_CACHE_CLEAR waits on it.
	/// </summary>
	bool isMessageDialogAnimating;
	/// <summary>
	/// Kept for EndCacheClear, which changes the label text and later destroys the panel.
	/// </summary>
	AnimationObject messageDialogRoot;
	UILabel messageLabel;
	/// <summary>
	/// Builds a centred 507 × 232 panel with a label inset from its top-left corner, plus a black
	/// mask twice the screen size that stays hidden until EndCacheClear, then pops the panel in
	/// from 1/100 scale.
	/// </summary>
	void CreateMessageDialog(string msg) {
		UIManager uiMan		= UIManager.Instance;
		
		int x				= uiMan.ImageWidth/2;
		int y				= uiMan.ImageHeight/2;
		
		int w				= 507;
		int h				= 232;
		
		UILayer layer		= UILayer.MAX_LAYER_TYPE;
		GameObject back		= null;
		AtlasManager	atMn			= AtlasManager.Instance;
		// 背景スプライト生成.
		UILayoutSprite layoutSprite = new UILayoutSprite( layer, "com_win_hanyou", x, y, w, h, false );
		layoutSprite.uiPivot = UIWidget.Pivot.Center;
		layoutSprite.uiAtlas		= atMn.GetCommonMinAtlas();
		back		= uiMan.CreateSprite(layoutSprite, null, UISprite.Type.Sliced);
		back.name	= "MessageDialogRoot";

		// The label's top-left corner is 51 right of and 45 below the panel's: x - 253 + 51, y -
		// 116 + 45.
		int pX				= x - w/2 + 51;
		int pY				= y - h/2+ 45;
		int	f				= 24;
		UILayoutLabel layoutLabel = new UILayoutLabel(layer, msg, f, pX, pY);
		layoutLabel.uiPivot = UIWidget.Pivot.TopLeft;
		layoutLabel.uiFont = atMn.GetFontMin();
		GameObject label	= uiMan.CreateLabel(layoutLabel, null);
		this.messageLabel		= label.GetComponent<UILabel>();
		UIManager.RelateParentChild(back, label, false);
		

		
		// 暗くする幕を生成.
		int wF				= uiMan.ImageWidth * 2;
		int hF				= uiMan.ImageHeight * 2;

		UILayoutSprite layoutSpriteF = new UILayoutSprite(layer, "fadeMask", x, y, wF, hF, false);
		layoutSpriteF.uiPivot = UIWidget.Pivot.Center;
		layoutSpriteF.uiAtlas = atMn.GetCommonMinAtlas();
		GameObject maskF			= uiMan.CreateSprite(layoutSpriteF, null, UISprite.Type.Sliced);
		this.fadeMask				= maskF.GetComponent<UISprite>();
		this.fadeMask.color			= Color.black;
		this.fadeMask.alpha			= 0.0f;
		// Created black at alpha 0 and inactive; EndCacheClear activates it and fades alpha to 1.
		maskF.SetActive(false);
		
		
		
		// アニメオブジェクト初期化.
		messageDialogRoot = new AnimationObject();
		messageDialogRoot.Init(back);
		// Scale is set to 1/100 of the default and then multiplied by 100 over 0.2 s, ending at
		// the default size.
		this.messageDialogRoot.AnimeObject.transform.localScale = new Vector3(messageDialogRoot.DefaultScale.x/100.0f, messageDialogRoot.DefaultScale.y/100.0f, messageDialogRoot.DefaultScale.z);
		
		// アニメーション予約.
		isMessageDialogAnimating	= true;
		UIAnimeRequestParamVector target = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, 0.2f, new Vector3(100.0f, 100.0f, 1.0f), this, "FinishMsgDlgInAnime");
		UIAnimeManager.Instance.RequestAnime(back , target);
	}
	
	void FinishMsgDlgInAnime() {
			this.isMessageDialogAnimating		= false;
	}
	
	// メッセージダイアログのラベル文を変更.
	void ChangeMessageDialogLabel(string msg) {
		// Relies on CreateMessageDialog having set messageLabel.
		this.messageLabel.text = msg;
	}
	
	void CloseMessageDialog() {
		// Destroys the panel object that AnimationObject was initialised with; the label was made
		// its child in CreateMessageDialog.
		GameObject.Destroy(this.messageDialogRoot.AnimeObject);
	}
}

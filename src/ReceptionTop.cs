/*
 * Builds and runs the reception top screen: one root object holds every sprite, label and button
 * it creates, so a single SetActive or Destroy call on that root covers the whole screen.
 * Initialize must run before CreateLayout, because the layout reads
 * ReceptionManager.IsOpenCompetition to pick either an outside-hours still with a message or the
 * competition banner, point panels, rank panels and countdown. The rank info, info buttons and
 * training button are added in both cases. Each info button stores its target scene id in its
 * object name, and the click handler parses that name back into ReceptionManager.NextScene. While
 * the countdown label exists, Update runs a small state machine that shows a dialog when the daily
 * time runs out and then asks for the reception scene to reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReceptionTop : ReceptionUIBase {

	/// <summary>
	/// Button indices into the parallel arrays built in the constructor. NORMAL_NUM and TOTAL_ORDER
	/// share the value 4, so the count of buttons shown outside a competition is also the index of
	/// the first competition-only button. NUM (8) is the count shown during a competition.
	/// </summary>
	enum E_BTN {
		RANK_PRIVILEGE		= 0,
		RANKUP_REWARD		= 1,
		MASTERSHIP_REWARD	= 2,
		COMPETITION_HISTORY	= 3,
		NORMAL_NUM			= 4,
		TOTAL_ORDER			= 4,
		DAILY_ORDER			= 5,
		COMPETITION_REWARD	= 6,
		COMPETITION_PT_REWARD	= 7,
		NUM,

		INVALID,
	}

	/// <summary>
	/// Phases of the countdown handling in UpdateCompetitionLimitTime. INVALID means CreateLayout
	/// has not run yet. The WAIT_ states stop the dialog and the scene request from repeating on
	/// later frames.
	/// </summary>
	enum E_UPDATE_TIME_STATE {
		NORMAL,
		DISP_FINISH_DIALOG,
		WAIT_DIALOG,
		REQ_CHANGE_SCENE,
		WAIT_CHANGE_SCENE,
		INVALID,
	}

	/// <summary>
	/// Parallel per-button tables indexed by the E_BTN value. Each must hold NUM entries, because
	/// CreateInfoBtn indexes every one of them up to NUM - 1.
	/// </summary>
	private RECTS16[]	btnPos;
	private POINTS16[]	btnLblPos;
	private string[]	btnString;
	private int[]		btnLblFontSize;
	private string[]	btnSprName;

	/// <summary>
	/// Maps each button to the scene it opens. CreateInfoBtn writes the numeric scene into the
	/// button's name, and ClickedInfoBtn reads it back from there.
	/// </summary>
	private Dictionary<E_BTN, ReceptionManager.E_SCENE>	sceneID;

	/// <summary>
	/// Parent of every object this screen creates. It is null until CreateLayout runs, so SetActive
	/// called before CreateLayout has no object to act on.
	/// </summary>
	private GameObject	rootObj		= null;

	private ReceptionManager	receptionMgr;

	/// <summary>
	/// Set only by CreateCompetitionTime. Update uses a non-null value here as its sign that a
	/// competition layout was built.
	/// </summary>
	private UILabel		compeLimitTimeUILabel		= null;
	private E_UPDATE_TIME_STATE	state				= E_UPDATE_TIME_STATE.INVALID;

	/// <summary>
	/// Holds the texture that CompetitionStillDL downloads. It is destroyed there if the download
	/// fails.
	/// </summary>
	private Texture2D	stillTexture	= null;

	public ReceptionTop () {
		// Rectangles (x, y, width, height) for each button's sprite, in E_BTN order.
		btnPos = new RECTS16[] {
			// 初級特典
			new RECTS16(127, 725, 132, 68),
			// 昇級報酬
			new RECTS16(270, 725, 132, 68),
			// 戦歴報酬
			new RECTS16(413, 725, 132, 68),
			// 戦歴情報
			new RECTS16(384, 489, 140, 93),
			// 総合順位
			new RECTS16(182, 356, 95, 34),
			// 累計
			new RECTS16(182, 243, 95, 34),
			// 日別順位報酬
			new RECTS16( 336, 383, 132, 68 ),
			// 対戦報酬
			new RECTS16( 471, 383, 132, 68 ),
		};

		// Label anchor points for each button. The (0, 0) entries belong to buttons whose
		// btnString is empty, so CreateInfoBtn never creates a label at those points.
		btnLblPos = new POINTS16[] {
			// 初級特典
			new POINTS16( 77, 721 ),
			// 昇級報酬
			new POINTS16( 220, 721 ),
			// 戦歴報酬
			new POINTS16( 363, 721 ),
			// 戦歴情報
			new POINTS16( 0, 0 ),
			// 総合順位
			new POINTS16( 146, 355 ),
			// 累計
			new POINTS16( 146, 242 ),
			// コンペ期間
			new POINTS16( 0, 0 ),
			// コンペ期間
			new POINTS16( 0, 0 ),
		};

		// An empty entry makes CreateInfoBtn skip the text label for that button. Indices 3, 6 and
		// 7 are empty; 6 and 7 get caption sprites instead.
		btnString = new string[] {
			SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_KAIKYUTOKUTEN ),
			SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_SYOUKYUHOUSYU ),
			SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_KAIDENHOUSYU ),
			string.Empty,
			SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_SOUGOUJYUNI ),
			SysMsgManager.GetMsg( E_SYS_MSG.COMPE_DAILY_ORDER_BTN_LABEL ),
			string.Empty,
			string.Empty,
		};

		// A font size is used only where btnString is non-empty, so the zero entries are never
		// read.
		btnLblFontSize = new int[] {
			24,
			24,
			24,
			0,
			18,
			18,
			0,
			0,
		};

		btnSprName = new string[] {
			"tra_prt_prize_base",
			"tra_prt_prize_base",
			"tra_prt_prize_base",
			"tra_prt_record",
			"tra_btn_s",
			"tra_btn_s",
			"tra_prt_prize_base",
			"tra_prt_prize_base",
		};

		// Dictionary.Add throws on a duplicate key, so each E_BTN may be added only once. Every
		// button index below NUM must be present, or the sceneID lookup in CreateInfoBtn throws.
		Dictionary<E_BTN, ReceptionManager.E_SCENE>		dic
			= new Dictionary<E_BTN, ReceptionManager.E_SCENE>();
		dic.Add( E_BTN.RANK_PRIVILEGE,		ReceptionManager.E_SCENE.RANK_PRIVILEGE );
		dic.Add( E_BTN.RANKUP_REWARD,		ReceptionManager.E_SCENE.RANKUP_REWARD );
		dic.Add( E_BTN.MASTERSHIP_REWARD,	ReceptionManager.E_SCENE.MASTERSHIP_REWARD );
		dic.Add( E_BTN.COMPETITION_HISTORY,	ReceptionManager.E_SCENE.COMPETITION_HISTORY );
		dic.Add( E_BTN.TOTAL_ORDER,			ReceptionManager.E_SCENE.TOTAL_ORDER );
		dic.Add( E_BTN.DAILY_ORDER,			ReceptionManager.E_SCENE.DAILY_ORDER );
		dic.Add( E_BTN.COMPETITION_REWARD,	ReceptionManager.E_SCENE.COMPETITION_REWARD );
		dic.Add( E_BTN.COMPETITION_PT_REWARD,	ReceptionManager.E_SCENE.COMPETITION_PT_REWARD );
		sceneID = dic;

		// Keeps Update from starting the countdown logic until CreateLayout sets NORMAL.
		state = E_UPDATE_TIME_STATE.INVALID;
	}

	public void SetActive( bool active ) {
		rootObj.SetActive( active );
	}

	public void Destroy() {
		Object.Destroy( rootObj );
	}

	public void Initialize() {
		// Caches the ReceptionManager on the same GameObject. CreateLayout, CreateInfoBtn,
		// CreateTrainingBtn and both click handlers use it, so this must run first.
		receptionMgr = base.gameObject.GetComponent<ReceptionManager>();
	}

	public void CreateLayout() {
		// The root is created before anything else, and state becomes NORMAL here, so the
		// countdown can run once its label exists.
		rootObj = new GameObject( "ReceptionTopRoot" );
		state = E_UPDATE_TIME_STATE.NORMAL;

		// タイトル
		GameObject obj = CreateTitle( SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_SYUREN ), UILayer.LAYER_MIDDLE );

		// The root takes the title's parent, and the title is then moved under the root, so
		// everything created later hangs under the same UI parent as the title.
		rootObj.transform.parent		= obj.transform.parent;
		rootObj.transform.localPosition	= Vector3.zero;
		rootObj.transform.localScale	= Vector3.one;

		obj.transform.parent			= rootObj.transform;

		// Outside a competition, only the still and message panel fill the upper area. During a
		// competition, the banner, the daily and total panels, and the countdown are created in
		// their place.
		if( !receptionMgr.IsOpenCompetition ) {
			CreateClientStill();
		}else {
			CreateCompeBanner();
			CreateOrderBase();
			CreateTodayCompePt();
			CreateTodayOrder();
			CreateTotalCompePt();
			CreateTotalOrder();
			CreateCompetitionTime();
		}
		CreateRankInfo();
		CreateInfoBtn();
		CreateTrainingBtn();
	}

	public void OnFinalize() {
	}

	//--------------------------------------------------------
	/// 営業時間外
	//--------------------------------------------------------
	private void CreateClientStill() {
		// Negative X lets the still start slightly left of the screen edge, since the pivot is
		// TopLeft.
		int zeroPosX = -27;
		int zeroPosY = 125;

		UILayoutSprite layoutStillSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "stl_cha_event_0012_1", zeroPosX, zeroPosY );
		layoutStillSprite.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject stillObj = UIManager.Instance.CreateSprite( layoutStillSprite );
		Vector3 lossyScale	= stillObj.transform.localScale;
		// Scales the still to 75% of the size CreateSprite gave it, keeping Z at 1.
		stillObj.transform.localScale = new Vector3( lossyScale.x * 0.75f, lossyScale.y * 0.75f, 1.0f );

		UIManager.RelateParentChild( rootObj, stillObj, false );

		int stillBgWidth		= 268;
		int stillBgHeight		= 96;
		int StillBgPosX			= 364;
		int StillBgPosY			= 299;

		UILayoutSprite layoutBgStillSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_tenko_message",
			StillBgPosX, StillBgPosY, stillBgWidth, stillBgHeight, true );

		GameObject stillBgObj = UIManager.Instance.CreateSprite( layoutBgStillSprite, null, UISprite.Type.Sliced );
		// Turns the message background 180 degrees around Z, so the sprite appears upside down and
		// mirrored.
		stillBgObj.transform.localRotation	= Quaternion.Euler( new Vector3( 0f, 0f, 180f ) );
		UIManager.RelateParentChild( rootObj, stillBgObj, false );

		int stillMsgWidth		= 265;
		int StillMsgPosX		= 273;
		int StillMsgPosY		= 265;
		int StillMsgFontSize	= 24;
		string strAdvert		= SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_SYUSUI_MES );

		// The message may come back as several labels, and each one must be parented to the root
		// separately.
		UILabel[] labelStillMsg = UIManager.Instance.CreateMultiColumnString( UILayer.LAYER_MIDDLE, strAdvert, 20,
			StillMsgPosX, StillMsgPosY, StillMsgFontSize );

		for( int i = 0; i < labelStillMsg.Length; i++ ) {
			UIManager.RelateParentChild( rootObj, labelStillMsg[i].gameObject, false );
		}
	}

	//--------------------------------------------------------
	/// 拡張情報
	//--------------------------------------------------------
	// バナー
	private void CreateCompeBanner() {
		short bannerPosX	= 0;
		short bannerPosY	= 92;
		short bannerWidth	= 540;
		short bannerHeight	= 336;

		//バナーの生成
		{
			RECTS16 rect	= new RECTS16( bannerPosX, bannerPosY, bannerWidth, bannerHeight );

			// UVの計算
			UIAtlas atlas	= UIManager.Instance.UICommonAtlas;
			Texture tex		= atlas.texture as Texture;
			int texWid		= tex.width;
			int texHei		= tex.height;
			UISpriteData data	= atlas.GetSprite( "fadeMask" );

			// Full-texture UVs are the fallback used when the fadeMask sprite is missing from the
			// atlas.
			Rect uvRect = new Rect( 0, 0, 1, 1 );

			if( data != null ) {
				// Converts the sprite's pixel rectangle into 0..1 UVs. The Y value is flipped
				// because atlas pixel Y counts down from the top while UV Y counts up from the
				// bottom. For example, with a 1024-high atlas, data.y 0 and data.height 64, height
				// is 0.0625 and y is 1 - 0 - 0.0625 = 0.9375.
				float width		= (float)data.width / (float)texWid;
				float height	= (float)data.height / (float)texHei;
				float x			= (float)data.x / (float)texWid;
				float y			= 1f - (float)data.y / (float)texHei - height;

				uvRect = new Rect( x, y, width, height );
				Debug.Log( string.Format( "texWid :: {0}, texHei :: {1}, uv0 :: {2}, uv1 :: {3}, uv2 :: {4}, uv3 :: {5}",
					texWid, texHei, uvRect.xMin, uvRect.yMin, uvRect.xMax, uvRect.yMax ) );
			}else {
				Debug.LogError( "sprite data is null" );
			}

			UILayoutTexture uiLayout = new UILayoutTexture( UILayer.LAYER_MIDDLE, tex, rect.x, rect.y, rect.w, rect.h, uvRect );
			uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject	bannerObj = UIManager.Instance.CreateTexture( uiLayout, null, true );
			bannerObj.name = "BannerTexture";
			// The banner stays hidden until the download succeeds. CompetitionStillDL then shows
			// it, or destroys it if the download fails.
			bannerObj.SetActive( false );

			UITexture uiTex = bannerObj.GetComponent<UITexture>();

			UIManager.RelateParentChild( rootObj, bannerObj, false );

			// The download runs as a coroutine on this component. If this component is destroyed
			// before the download ends, the coroutine stops with it.
			StartCoroutine( CompetitionStillDL( uiTex ) );
		}
	}

	private IEnumerator CompetitionStillDL( UITexture tex ) {
		string urlRoot	= TQNetManager.HTML;
		string bannerURL = "8_taikaibanner/cmp_banner_000.png";
		string url		= urlRoot + bannerURL;
		// bannerURL is a non-empty constant here, so the download branch is the one taken.
		bool isURLValid	= !string.IsNullOrEmpty( bannerURL );
		Debug.Log( string.Format( "Gacha banner URL is {0}", url ) );
		if( isURLValid ) {
			using( WWW www = new WWW( url ) ) {
				// Polls once per frame until the request finishes. It leaves early as soon as an
				// error string appears.
				while( !www.isDone ) {
					if( !string.IsNullOrEmpty( www.error ) ) {
						Debug.LogError( www.error );
						break;
					}
					yield return null;
				}

				// 画像の生成
				stillTexture = new Texture2D( 1, 1, TextureFormat.ARGB32, false );

				if( string.IsNullOrEmpty( www.error ) ) {
					www.LoadImageIntoTexture( stillTexture );
					tex.gameObject.SetActive( true );

					tex.mainTexture = stillTexture;
					// The UV rectangle is reset to the whole texture, replacing the fadeMask UVs
					// set when the banner was created.
					tex.uvRect		= new Rect( 0, 0, 1, 1 );
					tex.color		= Color.white;
				}else {
					// On error, both the empty texture and the hidden banner object are removed,
					// so no placeholder stays on screen.
					Object.Destroy( stillTexture );
					Object.Destroy( tex.gameObject );
				}
				// Runs on both outcomes, so assets no longer referenced, including anything
				// released by a failed load, are freed.
				Resources.UnloadUnusedAssets();
			}
		}else {
			Resources.UnloadUnusedAssets();
		}
	}

	// 背景
	private void CreateOrderBase() {
		int zeroPosX = -8;
		int zeroPosY = 177;

		int orderBaseWidth	= 253;
		int orderBaseHeight	= 234;

		UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "tra_win_00",
			zeroPosX, zeroPosY, orderBaseWidth, orderBaseHeight );
		layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject orderBaseObj = UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Sliced );

		UISprite sprObj = orderBaseObj.GetComponent<UISprite>();
		// A semi-transparent panel lets the banner behind it show through.
		sprObj.alpha = 0.6f;

		UIManager.RelateParentChild( rootObj, orderBaseObj, false );
	}

	// 日別PT
	private void CreateTodayCompePt() {
		// 枠
		{
			int posX	= 4;
			int posY	= 185;
			int width	= 144;
			int height	= 28;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "tra_prt_rank_00", posX, posY, width, height );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject frameObj		= UIManager.Instance.CreateSprite( layoutObj );
			UIManager.RelateParentChild( rootObj, frameObj, false );
		}

		// 日別PT表示
		{
			int posX				= 180;
			int posY				= 199;

			// Shows the raw daily point count. The frame sprite above is the only caption.
			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, DataManager.GetVPlayer().CompePointDaily.ToString(), 24, posX, posY );
			GameObject	obj			= UIManager.Instance.CreateLabel( layout );

			UILabel label			= obj.GetComponent<UILabel>();
			label.color				= UIManager.Instance.defaultBlack;

			Vector3 lossyScale	= obj.transform.localScale;
			// 14/24の数値はUIの崩れを調整した結果
			obj.transform.localScale	= new Vector3( lossyScale.x * 14.0f / 24.0f, lossyScale.y, lossyScale.z );

			UIManager.RelateParentChild( rootObj, obj, false );
		}
	}

	private void CreateTodayOrder() {
		// 枠
		{
			int posX	= 4;
			int posY	= 230;
			int width	= 144;
			int height	= 28;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "tra_prt_rank_01", posX, posY, width, height );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject frameObj		= UIManager.Instance.CreateSprite( layoutObj );
			UIManager.RelateParentChild( rootObj, frameObj, false );
		}

		// 順位文字列
		{
			int posX				= 210;
			int posY				= 277;

			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.COMPETITION_HISTORY_RANK_STR ), 20, posX, posY );
			layout.uiPivot			= UIWidget.Pivot.Left;
			
			GameObject	strObj		= UIManager.Instance.CreateLabel( layout );

			UILabel strLabel		= strObj.GetComponent<UILabel>();
			strLabel.color			= UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild( rootObj, strObj, false );
		}

		// 順位
		{
			// If the daily points are above zero, the rank is drawn with digit sprites. If they
			// are zero, a not-participating message appears instead, so a rank left over from no
			// play is never shown.
			uint todayOrder		= DataManager.GetVPlayer().CompeOrderDaily;

			if( DataManager.GetVPlayer().CompePointDaily > 0 ) {
				RECTS16 orderSprPos = new RECTS16( 63, 260, 28, 28 );

				CreateCompeOrderSpr( todayOrder, orderSprPos );
			}else {
				int posX = 197;
				int posY = 274;
				int fontSize = 28;

				UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.COMPE_NON_PARTICIPATE_ORDER ), fontSize, posX, posY );
				
				GameObject	nonOrderObj		= UIManager.Instance.CreateLabel( layout );

				UILabel nonOrderLabel		= nonOrderObj.GetComponent<UILabel>();
				nonOrderLabel.color			= UIManager.Instance.defaultBlack;

				UIManager.RelateParentChild( rootObj, nonOrderObj, false );
			}
		}
	}

	// 総合PT
	private void CreateTotalCompePt() {
		// 枠
		{
			int posX	= 4;
			int posY	= 301;
			int width	= 144;
			int height	= 28;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "tra_prt_rank_02", posX, posY, width, height );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject frameObj		= UIManager.Instance.CreateSprite( layoutObj );
			UIManager.RelateParentChild( rootObj, frameObj, false );
		}

		// 総合PT表示
		{
			int posX				= 180;
			int posY				= 315;

			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, DataManager.GetVPlayer().CompePointTotal.ToString(), 24, posX, posY );
			GameObject	obj			= UIManager.Instance.CreateLabel( layout );

			UILabel label			= obj.GetComponent<UILabel>();
			label.color				= UIManager.Instance.defaultBlack;

			Vector3 lossyScale	= obj.transform.localScale;
			// 14/24の数値はUIの崩れを調整した結果
			obj.transform.localScale	= new Vector3( lossyScale.x * 14.0f / 24.0f, lossyScale.y, lossyScale.z );

			UIManager.RelateParentChild( rootObj, obj, false );
		}
	}

	private void CreateTotalOrder() {
		// 枠
		{
			int posX	= 4;
			int posY	= 343;
			int width	= 144;
			int height	= 28;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "tra_prt_rank_03", posX, posY, width, height );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject frameObj		= UIManager.Instance.CreateSprite( layoutObj );
			UIManager.RelateParentChild( rootObj, frameObj, false );
		}
		
		// 順位文字列
		{
			int posX				= 210;
			int posY				= 390;

			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.COMPETITION_HISTORY_RANK_STR ), 20, posX, posY );
			layout.uiPivot			= UIWidget.Pivot.Left;
			
			GameObject	strObj		= UIManager.Instance.CreateLabel( layout );

			UILabel strLabel		= strObj.GetComponent<UILabel>();
			strLabel.color			= UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild( rootObj, strObj, false );
		}


		// 順位
		{
			// Same choice as the daily rank, but driven by the total points and the total rank.
			if( DataManager.GetVPlayer().CompePointTotal > 0 ) {
				uint totalOrder		= DataManager.GetVPlayer().CompeOrderTotal;

				RECTS16 orderSprPos = new RECTS16( 63, 373, 28, 28 );

				CreateCompeOrderSpr( totalOrder, orderSprPos );
			}else {
				int posX = 197;
				int posY = 387;
				int fontSize = 28;

				UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.COMPE_NON_PARTICIPATE_ORDER ), fontSize, posX, posY );
				
				GameObject	nonOrderObj		= UIManager.Instance.CreateLabel( layout );

				UILabel nonOrderLabel		= nonOrderObj.GetComponent<UILabel>();
				nonOrderLabel.color			= UIManager.Instance.defaultBlack;

				UIManager.RelateParentChild( rootObj, nonOrderObj, false );
			}
		}
	}

	/// <summary>
	/// コンペ順位スプライト生成処理
	/// </summary>
	/// <param name="order">Order.</param>
	/// <param name="rect">Rect.</param>
	private void CreateCompeOrderSpr( uint order, RECTS16 rect ) {
		// Draws the rank as seven digit sprites, from the millions place down to the ones place,
		// each 20 pixels to the right of the last. Leading zeros are created but hidden, so they
		// keep their slots without showing. For example, 305 gives 0,0,0,0 (hidden), then 3, 0 and
		// 5, all visible. The zero after the 3 stays visible because isNzOrder has already been
		// set. For 0, every sprite stays hidden.
		bool isNzOrder	= false;
		int incPosX		= 0;
		int incVal		= 20;

		for (int i = 1000000; i >= 1; i /= 10) {
			// Takes the digit at place value i. The line after the sprite is built subtracts that
			// digit's amount, so the next pass sees only the lower digits.
			uint dispOrder = order / (uint)i;

			UILayoutSprite uiOrderSpr = new UILayoutSprite(
				UILayer.LAYER_MIDDLE, "com_status_num_" + System.String.Format("{0:00}", dispOrder),
				rect.x + (incPosX * incVal), rect.y, rect.w, rect.h, true
			);
			uiOrderSpr.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject orderSprObj = UIManager.Instance.CreateSprite( uiOrderSpr );
			if( dispOrder != 0 && !isNzOrder ) {
				isNzOrder = true;
			}

			if( !isNzOrder ) {
				orderSprObj.SetActive( false );
			}

			UIManager.RelateParentChild( rootObj, orderSprObj, false );

			order -= (uint)( i * dispOrder );
			incPosX++;
		}
	}

	private void CreateRankInfo() {
		// 枠
		{
			int posX		= 43;
			int posY		= 424;
			int width		= 454;
			int height		= 130;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_win_stutes", posX, posY, width, height, true );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject frameObj		= UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( rootObj, frameObj, false );
		}

		// 「段位」
		{
			int posX				= 94;
			int posY				= 445;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "tra_status_00", posX, posY );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject sprObj		= UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( rootObj, sprObj, false );
		}

		// 段位アイコン
		{
			// The stored rank number is cast to the TrainingRank enum, which picks the rank icon.
			TrainingRank rank = (TrainingRank)DataManager.GetVPlayer().TrainingRank;
			GameObject rankSpr = TrainingUtil.CreateRankSprite( UILayer.LAYER_MIDDLE, rank, 202, 444, false );
			UIManager.RelateParentChild( rootObj, rankSpr, false );
		}

		// 「研鑽ポイント」
		{
			int posX				= 94;
			int posY				= 482;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "tra_status_01", posX, posY );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject sprObj		= UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( rootObj, sprObj, false );
		}

		// 研鑽ポイント表示
		{
			int posX				= 237;
			int posY				= 497;

			string str				= DataManager.GetVPlayer().TrainingPoint.ToString();

			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, str, 24, posX, posY );
			GameObject	informationObj		= UIManager.Instance.CreateLabel( layout );

			UILabel informationLabel		= informationObj.GetComponent<UILabel>();
			informationLabel.color			= UIManager.Instance.defaultBlack;

			Vector3 lossyScale	= informationObj.transform.localScale;
			// 14/24の数値はUIの崩れを調整した結果
			informationObj.transform.localScale	= new Vector3( lossyScale.x * 14.0f / 24.0f, lossyScale.y, lossyScale.z );

			UIManager.RelateParentChild( rootObj, informationObj, false );
		}

		// 昇級まで
		{
			int posX				= 118;
			int posY				= 526;

			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_NEXTKAIKYU ), 20, posX, posY );
			layout.uiPivot			= UIWidget.Pivot.Left;
			
			GameObject	nextLevelObj		= UIManager.Instance.CreateLabel( layout );

			UILabel nextLevelLabel		= nextLevelObj.GetComponent<UILabel>();
			nextLevelLabel.color		= UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild( rootObj, nextLevelObj, false );
		}

		{
			int posX							= 256;
			int posY							= 526;

			int currentRank						= DataManager.GetVPlayer().TrainingRank;
			uint trainingPoint					= DataManager.GetVPlayer().TrainingPoint;
			// The highest rank id is one less than the adjusted parameter. requestRank is capped
			// at that id, so the point lookup never goes past the top rank.
			int maxRankID						= DataManager.Instance.adjust_param.GetValue( E_PARAM.SYUREN_KAIKYU_NEXT ) - 1;

			int requestRank						= Mathf.Min( currentRank + 1, maxRankID );
			// Points still needed for the next rank. For example, at rank 3 with a requirement of
			// 500 for rank 4 and 320 points held, the label shows 180. At the top rank, the value
			// is forced to 0 and the MAX_RANK message is shown instead.
			uint necessaryPointForNextRank		= DataManager.GetArrayTrainingRank().GetNeedTrainingPoint( requestRank ) - trainingPoint;
			if( currentRank == maxRankID ) {
				necessaryPointForNextRank		= 0;
			}

			string str	= string.Empty;
			if( currentRank == maxRankID ) {
				str		= SysMsgManager.GetMsg( E_SYS_MSG.MAX_RANK );
			}else {
				str		= necessaryPointForNextRank.ToString();
			}

			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, str, 20, posX, posY );
			GameObject	informationObj		= UIManager.Instance.CreateLabel( layout );

			UILabel informationLabel		= informationObj.GetComponent<UILabel>();
			informationLabel.color			= UIManager.Instance.defaultBlack;

			Vector3 lossyScale	= informationObj.transform.localScale;
			// 14/24の数値はUIの崩れを調整した結果
			informationObj.transform.localScale	= new Vector3( lossyScale.x * 14.0f / 24.0f, lossyScale.y, lossyScale.z );

			UIManager.RelateParentChild( rootObj, informationObj, false );
		}

		// 「段位の特典」や獲得の研鑽ポイント
		{
			int posX				= 43;
			int posY				= 549;
			int width				= 454;
			int height				= 140;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_win_stutes", posX, posY, width, height, true );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject frameObj		= UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( rootObj, frameObj, false );
		}

		{
			int posX				= 204;
			int posY				= 565;

			UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_caption_reward_s_02", posX, posY, true );
			layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject sprObj		= UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( rootObj, sprObj, false );
		}

		// 段位特典、キー数
		{
			int[] posX = new int[] {270, 270};
			int[] posY = new int[] {623, 651};

			int currenRank	= DataManager.GetVPlayer().TrainingRank;

			// Up to two privilege rows, one per posX/posY slot. A slot whose type is
			// INVALID_PRIVILEGE_TYPE gets no label at all.
			for( int i = 0; i < 2; i++ ) {
				PrivilegeType type	= DataManager.GetArrayTrainingRank().GetPrivilegeType( currenRank, i );
				if( type == PrivilegeType.INVALID_PRIVILEGE_TYPE ) {
					continue;
				}

				string str = string.Empty;
				int param = DataManager.GetArrayTrainingRank().GetPrivilegeParam( currenRank, i );
				// Only the first slot shows the no-privilege message when its value is zero or
				// below. The second slot is formatted by type whatever its value is.
				if( i == 0 && param <= 0 ) {
					str = SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_KAIKYUTOKUTEN_NO );
				}else {
					// A type not listed below leaves str empty, but an empty label is still
					// created in that slot.
					switch( type ) {
					case PrivilegeType.PRT_HAKU:
						str = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.KAIKYUTOKUTEN_HAKU ), param );
						break;
					case PrivilegeType.PRT_DROP:
						str = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.KAIKYUTOKUTEN_DROP ), param );
						break;
					case PrivilegeType.PRT_EXPERIENCE:
						str = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.KAIKYUTOKUTEN_EXP ), param ); // 経験値
						break;
					}
				}

				UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, str, 24, posX[i], posY[i] );
				GameObject	obj			= UIManager.Instance.CreateLabel( layout );
	
				UILabel label			= obj.GetComponent<UILabel>();
				label.color				= UIManager.Instance.defaultBlack;
		
				UIManager.RelateParentChild( rootObj, obj, false );
			}
		}
	}

	private void CreateInfoBtn() {
		// Outside a competition, only indices 0 to 3 are built (TOTAL_ORDER is 4). During a
		// competition, all NUM (8) are built.
		int btnNum = receptionMgr.IsOpenCompetition ? (int)E_BTN.NUM : (int)E_BTN.TOTAL_ORDER;
		
		for(int i=0; i<btnNum; i++) {
			// 戦歴が無い場合は戦歴情報ボタンを作らない
			if( i == (int)E_BTN.COMPETITION_HISTORY && !DataManager.GetVPlayer().RankingHistoryF ) {
				continue;
			}

			GameObject uiObj = null;

			UILayoutButton layout	= new UILayoutButton( UILayer.LAYER_MIDDLE, btnSprName[i],
											base.gameObject, "ClickedInfoBtn",
											(int)btnPos[i].x, (int)btnPos[i].y,
											(int)btnPos[i].w, (int)btnPos[i].h,
											E_SE.CMN_CHOICE, string.Empty );

			uiObj		= UIManager.Instance.CreateButton( layout,
														null,
														UISprite.Type.Sliced );

			// The scene id goes into the object name as a decimal string, so ClickedInfoBtn can
			// recover it with int.Parse. Renaming these objects would break that click handler.
			uiObj.name = ((int)sceneID[(E_BTN)i]).ToString();

			if( i == 0 ) {
				// The first button built moves the root under that button's parent, then becomes
				// the root's child. This moves every earlier object along with the root. Later
				// buttons are just parented to the root.
				rootObj.transform.parent		= uiObj.transform.parent;
				rootObj.transform.localPosition	= Vector3.zero;
				rootObj.transform.localScale	= Vector3.one;

				uiObj.transform.parent			= rootObj.transform;
			}else {
				UIManager.RelateParentChild( rootObj, uiObj, false );
			}

			// ptが無い場合は順位ボタンを無効化
			if( i == 5 && DataManager.GetVPlayer().CompePointDaily <= 0 ) {
				SetDisableState( uiObj );
			}else if( i == 4 && DataManager.GetVPlayer().CompePointTotal <= 0 ) {
				SetDisableState( uiObj );
			}

			// 背景文字列
			if( !string.IsNullOrEmpty( btnString[i] ) ) {
				POINTS16	btnLblPosTmp = btnLblPos[i];

				UILayoutLabel label	= new UILayoutLabel( UILayer.LAYER_MIDDLE, btnString[i],
										btnLblFontSize[i], (int)btnLblPosTmp.x, (int)btnLblPosTmp.y, 
										UILabelEffect.OUTLINE, Color.black );
				label.uiPivot			= UIWidget.Pivot.Left;

				GameObject lblObj	= UIManager.Instance.CreateLabel( label );

				UILabel lbl			= lblObj.GetComponent<UILabel>();
				lbl.color			= Color.white;
		
				// The label is a child of its button, so it moves and hides with the button.
				UIManager.RelateParentChild( uiObj, lblObj, false );
			}

			// コンペ文字列
			if( i == 6 ) {
				int posX	= 272;
				int posY	= 360;
				int width	= 128;
				int height	= 40;

				UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_btn_practice_moji_00", posX, posY, width, height );
				layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

				GameObject sprObj		= UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Simple );
				UIManager.RelateParentChild( uiObj, sprObj, false );
			}else if( i == 7 ) {
				int posX	= 405;
				int posY	= 360;
				int width	= 128;
				int height	= 40;

				UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_btn_practice_moji_01", posX, posY, width, height );
				layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

				GameObject sprObj		= UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Simple );
				UIManager.RelateParentChild( uiObj, sprObj, false );
			}
		}
	}

	/// <summary>
	/// ボタンを非アクティブなsprを表示し使用不可の状態にするための
	/// sprの色を変更とボタンの無効処理
	/// </summary>
	/// <param name="objBtn">Object button.</param>
	private void SetDisableState( GameObject objBtn ) {
		// GetComponentInChildren also checks the button object itself, so the first UISprite found
		// there or below it turns gray. Setting both the default and disabled button colors to
		// gray keeps the tint from switching back on state changes.
		UISprite slicedObj	= objBtn.GetComponentInChildren<UISprite>();
		slicedObj.color		= Color.gray;

		UIButton uiBtn 		= objBtn.GetComponent<UIButton>();
		uiBtn.defaultColor	= Color.gray;
		uiBtn.disabledColor	= Color.gray;

		BoxCollider boxCol	= objBtn.GetComponent<BoxCollider>() as BoxCollider;
		// With the collider off, the button no longer receives clicks, so ClickedInfoBtn is never
		// reached for it.
		boxCol.enabled		= false;
	}

	private void CreateCompetitionTime() {
		int posX	= 74;
		int posY	= 761;
		int width	= 392;
		int height	= 28;

		UILayoutSprite layoutObj = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_1nare_base", posX, posY, width, height, true );
		layoutObj.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject frameObj		= UIManager.Instance.CreateSprite( layoutObj, null, UISprite.Type.Sliced );
		UISprite sprObj			= frameObj.GetComponent<UISprite>();
		// The frame tint comes from the RGB values 49, 47 and 14.
		sprObj.color			= UIManager.GetColorFromRGB( 49, 47, 14 );

		UIManager.RelateParentChild( rootObj, frameObj, false );

		// 残り時間
		{
			// The label is placed at half the image width, centring it horizontally.
			int labelPosX			= UIManager.Instance.ImageWidth / 2;
			int labelPosY			= 775;

			// The first text is built from CompeTimeDaily as it stands. Update then replaces it
			// with the value minus the seconds since startup.
			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, GetCompetitionLimitTimeString( DataManager.GetVPlayer().CompeTimeDaily ), 18, labelPosX, labelPosY );

			GameObject	obj			= UIManager.Instance.CreateLabel( layout );
			// Keeping this reference is what makes Update start the countdown.
			compeLimitTimeUILabel		= obj.GetComponent<UILabel>();
			compeLimitTimeUILabel.color = Color.white;

			UIManager.RelateParentChild( rootObj, obj, false );
		}
	}


	/// <summary>
	/// 秒数を時間単位、1時間未満は分単位の文字列に変換する処理
	/// </summary>
	/// <returns>The competition limit time string.</returns>
	/// <param name="limitTime">Limit time.</param>
	private string GetCompetitionLimitTimeString( uint limitTime ) {
		// Shows hours when at least one full hour is left, otherwise minutes. For example, 7384
		// seconds gives hour 2, leaving 184, so minute is 3 and the hour message gets 2. An input
		// of 1800 gives hour 0, so the minute message gets 30. Under 60 seconds, the minute
		// message shows 0.
		string ret = string.Empty;

		// 時間取得
		uint hour = limitTime / 3600;

		// 分取得
		limitTime -= hour * 3600;
		uint minute = limitTime / 60;

		if( hour > 0 ) {
			ret = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.COMPETITION_LIMIT_TIME_00 ), hour );
		}else {
			ret = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.COMPETITION_LIMIT_TIME_01 ), minute );
		}

		return ret;
	}

	void ClickedInfoBtn( GameObject obj ) {
		// The name was set in CreateInfoBtn to the numeric scene id. ReceptionManager reads
		// NextScene to switch screens.
		int sceneID		= int.Parse( obj.name );
		receptionMgr.NextScene = (ReceptionManager.E_SCENE)sceneID;
	}

	private void CreateTrainingBtn() {
		int posX	= 270;
		int posY	= 813;

		if( receptionMgr.IsOpenCompetition ) {
			// The training button sits 8 pixels lower during a competition.
			posY	= 821;
		}

		// The button sends its click to ClickedStartTrainingBtn on this component by method name,
		// so that method must keep this name.
		UILayoutButton layout	= new UILayoutButton( UILayer.LAYER_MIDDLE, "tra_btn_syuren",
										base.gameObject,
										"ClickedStartTrainingBtn",
										posX, posY,
										E_SE.CMN_CHOICE, string.Empty );

		GameObject trainingMenuObj	= UIManager.Instance.CreateButton( layout );
		UIManager.RelateParentChild( rootObj, trainingMenuObj, false );
	}

	void ClickedStartTrainingBtn() {
 		receptionMgr.NextScene	= ReceptionManager.E_SCENE.RANK_SELECT;
	}

	//------------------------------------------------------
	// View全般
	//------------------------------------------------------
	/// <summary>
	/// コンペ情報のリミット時間が0の際の更新処理
	/// </summary>
	private void UpdateCompetitionLimitTime() {
		// When the remaining time reaches zero or below, the state moves from NORMAL to
		// DISP_FINISH_DIALOG. Only NORMAL moves here, so a dialog or scene change already in
		// progress is not restarted. If time remains, the state returns to NORMAL.
		if( 0 >= DataManager.GetVPlayer().CompeTimeDaily - Time.realtimeSinceStartup ) {
			if( state == E_UPDATE_TIME_STATE.NORMAL ) {
				state = E_UPDATE_TIME_STATE.DISP_FINISH_DIALOG;
			}
		}else {
			state = E_UPDATE_TIME_STATE.NORMAL;
		}

		switch( state ) {
		case E_UPDATE_TIME_STATE.NORMAL:
			// Remaining seconds, taken from CompeTimeDaily minus the truncated seconds since
			// startup, become the hour or minute text each frame.
			uint limitTime		= DataManager.GetVPlayer().CompeTimeDaily - (uint)Time.realtimeSinceStartup;
			compeLimitTimeUILabel.text	= GetCompetitionLimitTimeString( limitTime );
			break;
		case E_UPDATE_TIME_STATE.DISP_FINISH_DIALOG:
			// The state changes before the dialog opens, so the dialog is created only once. The
			// dialog's callback is what moves the machine on.
			state = E_UPDATE_TIME_STATE.WAIT_DIALOG;
			UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.COMPE_INFO_UPDATE ),
				FinishUpdatingCompeInfoDlg );
			break;
		case E_UPDATE_TIME_STATE.WAIT_DIALOG:
			break;
		case E_UPDATE_TIME_STATE.REQ_CHANGE_SCENE:
			// WAIT_CHANGE_SCENE keeps the scene change from being requested again on later frames.
			state = E_UPDATE_TIME_STATE.WAIT_CHANGE_SCENE;
			SceneManager.Instance.RequestChangeScene( SceneType.ST_RECEPTION, true );
			break;
		case E_UPDATE_TIME_STATE.WAIT_CHANGE_SCENE:
			break;
		case E_UPDATE_TIME_STATE.INVALID:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// コンペ情報の更新ダイアログを閉じた際の処理
	/// </summary>
	/// <param name="btn">Button.</param>
	private void FinishUpdatingCompeInfoDlg( ConfirmDialog.E_BTN btn ) {
		// Every button on the dialog leads to the same result: a reload of the reception scene on
		// the next Update.
		state = E_UPDATE_TIME_STATE.REQ_CHANGE_SCENE;
	}

	void OnDestroy() {
		// Destroys the root, so all UI built by this screen goes away with this component.
		Destroy();
	}

	void Update() {
		// Only competition layouts create the countdown label, so outside a competition the state
		// machine never runs.
		if( compeLimitTimeUILabel != null ) {
			UpdateCompetitionLimitTime();
		}
	}
}

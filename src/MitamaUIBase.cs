/*
 * Builds the shared UI for mitama (御霊) screens: sprites, labels, buttons, a parameter list, a sort
 * button and an owned-count box, and it opens a mitama detail panel when a mitama button is
 * tapped. Most Create methods lay out from fixed POS coordinates or a caller rectangle, turn
 * top-left corners into centres, and put the result under m_objRoot unless a parent is given, so
 * CreateRoot should run first. Every frame, Update advances a fade-in, update and fade-out state
 * machine. It also flashes the count label set by CreatePossessNumInfo and any sprite passed to
 * SetBlinkSprite. Opening the detail panel may first send a read or favourite request to the
 * server. During that request input is turned off and the screen faded out, and the callbacks
 * restore both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 御霊UIベースクラス
/// </summary>
public class MitamaUIBase : MonoBehaviour
{
	/// <summary>
	/// Root panel made by CreateRoot; it is the default parent for almost everything the Create
	/// methods build.
	/// </summary>
	protected GameObject		m_objRoot			= null;
	/// <summary>
	/// Set by CreateBackButton from the button object it creates.
	/// </summary>
	protected UIButton			backButton			= null;
	protected UIButton			sortButton			= null;
	/// <summary>
	/// Number label from CreatePossessNumInfo; while it is non-null, UpdatePossessNumLabel
	/// recolours it every frame.
	/// </summary>
	protected UILabel			mitamaPossessNumLabel = null;
	/// <summary>
	/// Sprite set through SetBlinkSprite; UpdateBlinkSprite recolours it every frame until
	/// ResetBlinkSprite clears it.
	/// </summary>
	protected UISprite			blinkSprite			= null;
	/// <summary>
	/// Lower label of the sort button, written by CreateSortButton and changed by
	/// ChangeSortButtonLabel.
	/// </summary>
	protected UILabel			sortButtonLabel			= null;
	/// <summary>
	/// Callback method names recorded by CreateBackButton and CreateSortButton.
	/// </summary>
	protected string			backButtonCallbackFunc	= string.Empty;
	protected string			sortButtonCallbackFunc	= string.Empty;

	// シーン共通.
	protected STATE				mitamaUIState		= STATE.INVALID;

	// 御霊情報
	protected MitamaButtonInfo	mtmInfo				= null;

	//***********************************************************
	// enum
	//***********************************************************
	protected enum STATE
	{
		/// <summary>
		/// A screen moves through these in declared order: Init sets INITIALIZE, the subclass calls
		/// FinishInitialize for INIT_AFTER, and Update carries it from there to END. INVALID is the
		/// value before Init.
		/// </summary>
		INITIALIZE,
		INIT_AFTER,
		FADEIN,
		UPDATE,
		FADEOUT,
		FINALIZE,
		END,
		MAX_STATE,

		INVALID			= -1,
	}

	//***********************************************************
	// メソッド
	//***********************************************************
	protected enum POS
	{
		/// <summary>
		/// Pixel layout values; each X/Y/W/H group is a rectangle with its top-left at X,Y, and the
		/// methods below add half the size to get a centre, e.g. the back button (0, 96, 84, 60)
		/// becomes centre (42, 126).
		/// </summary>
		BACK_BUTTON_X	=	0,
		BACK_BUTTON_Y	=	96,
		BACK_BUTTON_W	=	84,
		BACK_BUTTON_H	=	60,

		TITLE_X			=	62,
		TITLE_Y			=	99,
		TITLE_W			=	416,
		TITLE_H			=	66,
		/// <summary>
		/// Horizontal centre of the title frame: 62 + 416 / 2 = 270.
		/// </summary>
		TITLE_STR_X		=	TITLE_X + TITLE_W / 2,
		TITLE_STR_Y		=	124,

		PARAM_LINE_W		= 153,
		PARAM_LINE_H		= 28,
		PARAM_LINE_STEP_Y	= 8,

		MAX_MITAMA_LIST_ROW	= 5,

		STOCK_NUM_BASE_X	=	0,
		STOCK_NUM_BASE_Y	=	804,
		STOCK_NUM_BASE_W	=	132,
		STOCK_NUM_BASE_H	=	52,

		STOCK_NUM_TITLE_X	=	10,
		STOCK_NUM_TITLE_Y	=	818,

		STOCK_NUM_X		=	115,
		STOCK_NUM_Y		=	842,

		SORT_BUTTON_X	=	460,
		SORT_BUTTON_Y	=	96,
		SORT_BUTTON_W	=	80,
		SORT_BUTTON_H	=	60,
		SORT_BUTTON_FONT_SIZE		=	18,
		/// <summary>
		/// Label centres inside the sort button: x = 460 + 80 / 2 = 500, name y = 96 + 19 = 115,
		/// type y = 115 + 20 = 135.
		/// </summary>
		SORT_BUTTON_NAME_X			=	SORT_BUTTON_X + SORT_BUTTON_W / 2,
		SORT_BUTTON_NAME_Y			=	SORT_BUTTON_Y + 19,
		SORT_BUTTON_TYPE_X			=	SORT_BUTTON_X + SORT_BUTTON_W / 2,
		SORT_BUTTON_TYPE_Y			=	SORT_BUTTON_NAME_Y + 20,
	}

	/// <summary>
	/// 数値付きラベルを作成.
	/// </summary>
	public GameObject CreateNumInfo(
		string			title,
		POINTS16		putTitle,
		string			num,
		POINTS16		putNum,
		RECTS16			rectBase,
		string			spriteName	= "com_win_hanyou_line_b",
		GameObject		parent		= null
	) {
		// 枠の作成.v
		UILayoutSprite layout = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				spriteName,
				rectBase.x + rectBase.w / 2,
				rectBase.y + rectBase.h / 2,
				(int)rectBase.w,
				(int)rectBase.h,
				true
			);

		// The layout above turns the top-left rectangle into a centre, e.g. (10, 20, 100, 40)
		// gives (60, 40), and the sprite is sliced to that size.
		GameObject ret = UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Sliced );
		// With no parent the frame goes under m_objRoot; both labels get the same parent argument,
		// and CreateStringLabel applies the same null fallback.
		UIManager.RelateParentChild( (parent==null) ? m_objRoot : parent, ret, false );

		int nFontSize = 20;
		Color c = UIManager.GetColorFromRGB( 255,248,200 );
		CreateStringLabel( title, putTitle, c, UIWidget.Pivot.Left, UILabelEffect.OUTLINE, Color.black, parent, nFontSize );
		// The title pivots Left and the number pivots Right, so putTitle is the title's left edge
		// and putNum the number's right edge; only the number label is returned, for callers that
		// update the value.
		GameObject label = CreateStringLabel( num, putNum, Color.white, UIWidget.Pivot.Right, UILabelEffect.OUTLINE, Color.black, parent, nFontSize );

		return label;
	}

	/// <summary>
	/// 所持枠の作成.
	/// </summary>
	public GameObject CreatePossessNumInfo(
		string			title,
		POINTS16		putTitle,
		string			num,
		POINTS16		putNum,
		RECTS16			rectBase,
		string			spriteName	= "mtm_win_own"
	) {
		// 枠の作成.v
		UILayoutSprite layout = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				spriteName,
				rectBase.x + rectBase.w / 2,
				rectBase.y + rectBase.h / 2,
				(int)rectBase.w,
				(int)rectBase.h,
				false
			);

		// Unlike CreateNumInfo, the frame and labels always go under m_objRoot, the labels have no
		// outline, and the sprite layout gets false for its last flag.
		GameObject ret = UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( m_objRoot, ret, false );

		int nFontSize = 20;
		Color c = UIManager.GetColorFromRGB( 200,224,188 );
		CreateStringLabel( title, putTitle, c, UIWidget.Pivot.Left, UILabelEffect.NONE, Color.white, null, nFontSize );
		GameObject label = CreateStringLabel( num, putNum, Color.white, UIWidget.Pivot.Right, UILabelEffect.NONE, Color.white, null, nFontSize );
		
		// Storing the label here makes UpdatePossessNumLabel flash it whenever the owned count is
		// above the limit.
		mitamaPossessNumLabel = label.GetComponent<UILabel>();

		return label;
	}

	/// <summary>
	/// イベントシーンへ戻るボタン作成.
	/// </summary>
	public GameObject CreateBackButton(string CallbackFunc)
	{
		backButtonCallbackFunc = CallbackFunc;

		// The button is placed by its centre: (0 + 84 / 2, 96 + 60 / 2) = (42, 126); CallbackFunc
		// is paired with this component's gameObject as the button target.
		POINTS16 point = new POINTS16( (int)POS.BACK_BUTTON_X + (int)POS.BACK_BUTTON_W / 2, (int)POS.BACK_BUTTON_Y + (int)POS.BACK_BUTTON_H / 2 );
		UILayoutButton layout = new UILayoutButton(	UILayer.LAYER_MIDDLE,
														"com_btn_back",
														gameObject,
														CallbackFunc,
														point, 
														true
													);
		GameObject ret = UIManager.Instance.CreateButton( layout );
		UIManager.RelateParentChild( m_objRoot, ret, false );

		backButton = ret.GetComponent<UIButton>();

		return ret;
	}


	public GameObject CreateTitle( string strTitle )
	{
		// Frame centre is (270, 99 + 66 / 2 = 132); the text is then placed at (270, 124), 8
		// pixels above that centre.
		POINTS16 point = new POINTS16( (int)POS.TITLE_STR_X,
								(int)POS.TITLE_Y + (int)POS.TITLE_H / 2
							);
		UILayoutSprite layout = new UILayoutSprite(	UILayer.LAYER_MIDDLE,
														"com_prt_title_base",
														point, 
														true
													);

		GameObject ret = UIManager.Instance.CreateSprite( layout );
		UIManager.RelateParentChild( m_objRoot, ret, false );

		point.x				= (int)(POS.TITLE_STR_X);
		point.y				= (int)(POS.TITLE_STR_Y);

		UILayoutLabel lblLayout = new UILayoutLabel(	UILayer.LAYER_MIDDLE,
														strTitle,
														24,
														point, 
														UILabelEffect.OUTLINE,
														Color.white
													);
		GameObject lblRet = UIManager.Instance.CreateLabel( lblLayout );
		UIManager.RelateParentChild( m_objRoot, lblRet, false );

		// Returns the frame, not the text label; both sit directly under m_objRoot.
		return ret;
	}

	/// <summary>
	/// 御霊スプライトを表示.
	/// </summary>
	public GameObject CreateMitamaSprite( int nMitamaID, RECTS16 rect, UIAtlas atlasMitama)
	{
		// Keeps the caller's original size, because rect is widened below and the rarity marks are
		// offset by half of the unwidened size.
		RECTS16 shadowRect = new RECTS16( rect.x, rect.y, rect.w, rect.h );

		string strMitamaName = MitamaUtil.GetMitama_S_FileName( nMitamaID );

		// 御霊.
		UILayoutSprite mitamaLayout = new UILayoutSprite(	UILayer.LAYER_MIDDLE,
				strMitamaName,
				rect,
				false
			);

		mitamaLayout.uiAtlas = atlasMitama;

		// The portrait uses the given atlas at exactly the caller's rect.
		GameObject mitamaSprite = UIManager.Instance.CreateSprite( mitamaLayout );
		UIManager.RelateParentChild( m_objRoot, mitamaSprite, false );

		string strAttribute	= MitamaUtil.GetMitamaAttributeFrame( nMitamaID );
		// The attribute frame is 10 pixels larger in each direction than the portrait, at the same
		// x and y.
		rect.w += 10; 
		rect.h += 10; 
		UILayoutSprite attributeLayoutFrame = new UILayoutSprite(	UILayer.LAYER_MIDDLE,
				strAttribute,
				rect,
				true
			);
		GameObject attributeObj			 = UIManager.Instance.CreateSprite( attributeLayoutFrame);
		UIManager.RelateParentChild( m_objRoot, attributeObj, false );

		RECTS16 rareSpriteRect = new RECTS16();
		Rarity rare = DataManager.GetArrayMitama().GetRarity( nMitamaID );
		// Rarity marks scale with the widened frame: an original width of 84 makes the frame 94,
		// so rate is 1 and each mark is 16x16.
		float rate = rect.w / 94f;
		rareSpriteRect.w = (short)(16f * rate);
		rareSpriteRect.h = (short)(16f * rate);
		// (int)rare + 1 marks are drawn, each 10 * rate pixels left of the previous one; for an
		// 84x84 input, mark 0 is at (rect.x + 69 - 42, rect.y + 78 - 42) = (rect.x + 27, rect.y +
		// 36) and mark 1 at rect.x + 17.
		for( int i=0; i<=(int)rare; ++i ) 
		{
			rareSpriteRect.x = (short)( rect.x +  ( 69 - i * 10) * rate - shadowRect.w / 2 );
			rareSpriteRect.y = (short)( rect.y +  78 * rate - shadowRect.h / 2 );
			UILayoutSprite rareSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				"com_mrk_rarelity",
				rareSpriteRect,
				true
			);
			GameObject rareSpriteObj  = UIManager.Instance.CreateSprite( rareSprite );
			UIManager.RelateParentChild( m_objRoot, rareSpriteObj, false );
		}

		// Returns the portrait only; the frame and marks are its siblings under m_objRoot, so
		// moving or destroying the returned object leaves them where they are.
		return mitamaSprite;
	}


	/// <summary>
	/// 御霊スプライトを表示.(座標:左上固定)
	/// </summary>
	public GameObject CreateMitamaSprite( int nMitamaID, POINTS16 point, UIAtlas atlasMitama)
	{
		RECTS16 rect = new RECTS16( point, -1, -1 );
		return CreateMitamaSprite( nMitamaID, rect, atlasMitama);
	}

	/// <summary>
	/// 御霊スプライトを表示.
	/// </summary>
	public GameObject CreateMitamaSprite( ushort mitamaUID, RECTS16 rect, UIAtlas[] atlasMitama, UILayer layer = UILayer.LAYER_MIDDLE )
	{
		// UIDからマスタID、レベルを取得.
		VMitama mitama = MitamaUtil.GetDataFromUID( mitamaUID  );
		// Master ID and level come from the owned record found by UID.
		int nMitamaID  = mitama.MitamaID;

		string strMitamaName = MitamaUtil.GetMitama_S_FileName( nMitamaID );

		// Built as a button with no tap callback; the last argument names this class's
		// ShowMitamaInfo method alongside the target gameObject.
		UILayoutButton layout = new UILayoutButton(	layer,
				strMitamaName,
				gameObject,
				string.Empty,
				rect,
				false,
				E_SE.COMMON_END,
				"ShowMitamaInfo"
			);

		// The atlas is picked from the array by sprite name, so the array must include the atlas
		// that holds this mitama's small image.
		layout.uiAtlas = MitamaUtil.GetMitamaAtlas( atlasMitama, strMitamaName );
		layout.EffectType = UIButtonEffect.EffectType.NONE;

		GameObject ret = UIManager.Instance.CreateButton( layout );
		UIManager.RelateParentChild( m_objRoot, ret, false );

		MitamaButton mitamaButton = ret.AddComponent<MitamaButton>();
		// Marked SPRITE rather than BUTTON, with the owned-list type; the same UID, layer, rect
		// and atlases are passed on.
		mitamaButton.SetupButton( mitamaUID, layer, rect, atlasMitama, MitamaButton.Type.SPRITE, MitamaButton.ListType.POSSESS);

		MitamaButtonInfo mitamaInfo = ret.AddComponent<MitamaButtonInfo>();
		// ShowMitamaInfo reads this info back from the tapped object, and a non-zero UID sends it
		// down the owned path.
		mitamaInfo.Init( nMitamaID, (int)mitama.MitamaLevel, mitamaUID );

		return ret;
	}


	/// <summary>
	/// 御霊ボタン登録.
	/// </summary>
	public GameObject CreateMitamaButton( ushort mitamaUID, RECTS16 rect, UIAtlas[] atlasMitama, string CallbackFunc, UILayer layer = UILayer.LAYER_MIDDLE, GameObject parent = null, MitamaButton.ListType listType = MitamaButton.ListType.INVALID)
	{
		// UIDからマスタID、レベルを取得.
		VMitama mitama = MitamaUtil.GetDataFromUID( mitamaUID  );
		int nMitamaID  = mitama.MitamaID;

		string strMitamaName = MitamaUtil.GetMitama_S_FileName( nMitamaID );

		UILayoutButton layout = new UILayoutButton(	layer,
				strMitamaName,
				gameObject,
				CallbackFunc,
				rect,
				false,
				E_SE.COMMON_END,
				"ShowMitamaInfo"
			);

		layout.uiAtlas = MitamaUtil.GetMitamaAtlas( atlasMitama, strMitamaName );
		layout.EffectType = UIButtonEffect.EffectType.NONE;

		GameObject ret = UIManager.Instance.CreateButton( layout );
		// Differs from the UID sprite overload in that CallbackFunc is wired, the parent can be
		// chosen, and the type is BUTTON with the caller's list type, INVALID when none is given.
		UIManager.RelateParentChild( (parent==null)? m_objRoot : parent, ret, false );

		MitamaButton mitamaButton = ret.AddComponent<MitamaButton>();
		mitamaButton.SetupButton( mitamaUID, layer, rect, atlasMitama, MitamaButton.Type.BUTTON, listType);

		MitamaButtonInfo mitamaInfo = ret.AddComponent<MitamaButtonInfo>();
		mitamaInfo.Init( nMitamaID, (int)mitama.MitamaLevel, mitamaUID );
		
		return ret;
	}

	/// <summary>
	/// 御霊ボタン登録.
	/// </summary>
	public GameObject CreateMitamaButton( int nMitamaID, MitamaLevel eMitamaLevel, RECTS16 rect, UIAtlas[] atlasMitama, string CallbackFunc, UILayer layer = UILayer.LAYER_MIDDLE, GameObject parent = null , MitamaButton.ListType listType = MitamaButton.ListType.INVALID)
	{
		string strMitamaName = MitamaUtil.GetMitama_S_FileName( nMitamaID );

		UILayoutButton layout = new UILayoutButton(	layer,
				strMitamaName,
				gameObject,
				CallbackFunc,
				rect,
				false,
				E_SE.COMMON_END,
				"ShowMitamaInfo"
			);

		layout.uiAtlas = MitamaUtil.GetMitamaAtlas( atlasMitama, strMitamaName );
		layout.EffectType = UIButtonEffect.EffectType.NONE;

		GameObject ret = UIManager.Instance.CreateButton( layout );
		UIManager.RelateParentChild( (parent==null)? m_objRoot : parent, ret, false );

		MitamaButton mitamaButton = ret.AddComponent<MitamaButton>();
		// Without an explicit list type, buttons built from a master ID count as DICTIONARY
		// entries.
		MitamaButton.ListType type = (listType == MitamaButton.ListType.INVALID)?MitamaButton.ListType.DICTIONARY : listType;
		mitamaButton.SetupButton( nMitamaID, (int)eMitamaLevel, layer, rect, atlasMitama, MitamaButton.Type.BUTTON, type);

		MitamaButtonInfo mitamaInfo = ret.AddComponent<MitamaButtonInfo>();
		// No UID is passed, as these buttons are built from a master ID and level rather than from
		// an owned record.
		mitamaInfo.Init( nMitamaID, (int)eMitamaLevel );
		
		return ret;
	}
	
	/// <summary>
	/// 御霊ボタン登録.
	/// </summary>
	public GameObject CreateMitamaButton( int nMitamaID, MitamaLevel eMitamaLevel, POINTS16 point, UIAtlas[] atlasMitama, string CallbackFunc, GameObject parent = null, MitamaButton.ListType listType = MitamaButton.ListType.INVALID )
	{
		// Uses the same -1 size as CreateMitamaSprite's point overload, with the layer fixed at
		// LAYER_MIDDLE.
		RECTS16 rect = new RECTS16( point, -1, -1 );
		return CreateMitamaButton( nMitamaID, eMitamaLevel, rect, atlasMitama, CallbackFunc, UILayer.LAYER_MIDDLE, parent, listType );
	}

	/// <summary>
	/// シルエットスプライト.
	/// </summary>
	public GameObject CreateEmptySprite( RECTS16 rect )
	{
		// Placeholder circle for an empty slot, under m_objRoot, with no button behaviour.
		UILayoutSprite layout = new UILayoutSprite(	UILayer.LAYER_MIDDLE,
				"com_prt_circle_04",
				rect, 
				true
			);

		GameObject ret = UIManager.Instance.CreateSprite( layout );
		UIManager.RelateParentChild( m_objRoot, ret, false );

		return ret;
	}

	/// <summary>
	/// シルエットスプライト.
	/// </summary>
	public GameObject CreateEmptySprite( POINTS16 point )
	{
		RECTS16 rect = new RECTS16( point.x, point.y, -1, -1 );
		return CreateEmptySprite( rect );
	}

	/// <summary>
	/// ボックスコライダ登録.
	/// </summary>
	public GameObject CreateEmptyButton( RECTS16 rect, string CallbackFunc, UILayer layer = UILayer.LAYER_MIDDLE, GameObject parent = null)
	{
		// Tappable placeholder using the same circle sprite and the same ShowMitamaInfo method
		// name as the mitama buttons.
		UILayoutButton layout = new UILayoutButton(	layer,
				"com_prt_circle_04",
				gameObject,
				CallbackFunc,
				rect,
				true,
				E_SE.COMMON_END,
				"ShowMitamaInfo"
			);

		layout.EffectType = UIButtonEffect.EffectType.NONE;


		GameObject ret = UIManager.Instance.CreateButton( layout );
		UIManager.RelateParentChild( (parent==null)? m_objRoot : parent, ret, false );

		MitamaButton mitamaButton = ret.AddComponent<MitamaButton>();
		// Zero ID, zero level and ListType.NONE; initialising with ID 0 matches ShowMitamaInfo's
		// early skip of MitamaID 0.
		mitamaButton.SetupButton( 0, 0, layer, rect, null, MitamaButton.Type.BUTTON, MitamaButton.ListType.NONE );
		
		MitamaButtonInfo mitamaInfo = ret.AddComponent<MitamaButtonInfo>();
		mitamaInfo.Init( 0, 0 );
		
		return ret;
	}

	/// <summary>
	/// ボックスコライダ登録.
	/// </summary>
	public GameObject CreateEmptyButton( POINTS16 point, string CallbackFunc)
	{
		RECTS16 rect = new RECTS16( point.x, point.y, -1, -1 );
		// Always uses LAYER_MIDDLE, and m_objRoot as the parent.
		return CreateEmptyButton( rect, CallbackFunc );
	}

	/// <summary>
	/// ボタンを無効化した色にする
	/// </summary>
	public void SetDisableColor( GameObject obj )
	{
		// Only colours change here; the button's enabled state and collider are left untouched.
		Color disableColor = Color.gray;

		// スプライトの色を変える
		UISprite uiSprite = obj.GetComponentInChildren<UISprite>();
		if( uiSprite != null )
		{
			uiSprite.color = disableColor;
		}

		// UIButtonの色を変える
		UIButton uiButton = obj.GetComponent<UIButton>();
		if( uiButton != null )
		{
			// トグルの色も同じにしておく.
			uiButton.defaultColor = disableColor;
			// defaultColor and disabledColor are both set, so the button stays gray whether it is
			// enabled or not.
			uiButton.disabledColor = disableColor;

			// 注意:Disable状態でトゥイーンを残しておくとイベントが発生しなくなるので切る
			TweenColor tweenColor = TweenColor.Begin( uiButton.tweenTarget , uiButton.duration , disableColor);
			tweenColor.value = tweenColor.to;   // スプライトカラーが残った状態にする
			tweenColor.enabled = false;         // コンポーネントは切る
		}
	}

	/// <summary>
	/// ボタンを有効な色にする
	/// </summary>
	public void SetEnableColor( GameObject obj )
	{
		// Mirror of SetDisableColor using white; calling it after SetDisableColor sets the sprite
		// and both button colours back to white.
		Color enableColor = Color.white;

		// スプライトの色を変える
		UISprite uiSprite = obj.GetComponentInChildren<UISprite>();
		if( uiSprite != null )
		{
			uiSprite.color = enableColor;
		}

		// UIButtonの色を変える
		UIButton uiButton = obj.GetComponent<UIButton>();
		if( uiButton != null )
		{
			// トグルの色も同じにしておく.
			uiButton.defaultColor = enableColor;
			uiButton.disabledColor = enableColor;

			// 注意:Disable状態でトゥイーンを残しておくとイベントが発生しなくなるので切る
			TweenColor tweenColor = TweenColor.Begin( uiButton.tweenTarget , uiButton.duration , enableColor);
			tweenColor.value = tweenColor.to;   // スプライトカラーが残った状態にする
			tweenColor.enabled = false;         // コンポーネントは切る
		}
	}

	/// <summary>
	/// 御霊のパラメータを表示.
	/// </summary>
	public GameObject[] CreateParamLabel( VMitama dataMitama, MitamaParam[] arDispParam, POINTS16 point, int nFontSize, int FontLineWidth = 153, int LineStepY = 8, GameObject parentObj = null, float widthRate = 1.0f )
	{
		// Wraps the raw record in PlayerMitama so that every overload ends in the same
		// PlayerMitama version below.
		PlayerMitama pm = new PlayerMitama( dataMitama );
		return CreateParamLabel( pm,  arDispParam, point, nFontSize, FontLineWidth, LineStepY, parentObj, widthRate );
	}

	/// <summary>
	/// 御霊のパラメータを表示.(色指定)
	/// </summary>
	public GameObject[] CreateParamLabel(
		VMitama		dataMitama,
		MitamaParam[]	arDispParam,
		POINTS16	point,
		Color		labelColor,
		POINTS16	labelPt,
		Color		numColor,
		POINTS16	numPt,
		int			nFontSize,
		int			FontLineWidth = 153,
		int			LineStepY = 8,
		GameObject	parentObj = null,
		float		widthRate = 1.0f
	) {
		// Same wrapping, but with caller-chosen colours and label and number positions.
		PlayerMitama pm = new PlayerMitama( dataMitama );

		return CreateParamLabel( pm,  arDispParam, point, labelColor,  labelPt,
			numColor,  numPt, nFontSize, FontLineWidth, LineStepY, parentObj, widthRate );
	}

	//------------------------------------------------------.
	//	プレイヤーの飾りつけ反映した御霊パラメーター表示用.
	//------------------------------------------------------.
	public GameObject[] CreateParamLabel(
		PlayerMitama			dataMitama,
		MitamaParam[]	arDispParam,
		POINTS16	point,
		int			nFontSize,
		int			FontLineWidth = 153,
		int			LineStepY = 8,
		GameObject	parentObj = null,
		float		widthRate = 1.0f
	) {
		// Default positions put names 6 pixels right of point and ends numbers PARAM_LINE_W (153)
		// pixels right of it, both 14 pixels below; e.g. point (20, 100) puts names at (26, 114)
		// and ends numbers at (173, 114).
		POINTS16	labelPt = new POINTS16( (short)(point.x + 6 ), (short)(point.y + 4 + 10) );
		POINTS16	numPt	= new POINTS16( (short)(point.x + (int)POS.PARAM_LINE_W), (short)(point.y + 4 + 10) );

		// This overload uses one colour for both the names and the numbers.
		Color labelColor = UIManager.GetColorFromRGB( 230,224,188 );

		return CreateParamLabel( dataMitama, arDispParam, 
				point, labelColor, labelPt, labelColor, numPt, nFontSize, FontLineWidth, LineStepY, parentObj, widthRate );
	}

	public GameObject[]	CreateParamLabel(
		PlayerMitama	dataMitama,
		MitamaParam[]	arDispParam,
		POINTS16	point,
		Color		labelColor,
		POINTS16	labelPt,
		Color		numColor,
		POINTS16	numPt,
		int			nFontSize,
		int			FontLineWidth	= 153,
		int			LineStepY		= 8,
		GameObject	parentObj		= null,
		float		widthRate		= 1.0f
	) {
		//-----------------------------------.
		string[] strName = MitamaUtil.GetParamLabelString( dataMitama, arDispParam );
		// Names and values are parallel arrays indexed like arDispParam, so each needs at least
		// arDispParam.Length entries.
		string[] strParam = MitamaUtil.GetParamString( dataMitama, arDispParam );

		int cnt = 0;
		// Without a parent, all labels go under m_objRoot.
		parentObj = (parentObj == null) ? m_objRoot : parentObj;

		GameObject[] numObj = new GameObject[ arDispParam.Length ];

		for ( int i=0; i<arDispParam.Length; ++i )
		{
			// This colour is passed to the layout as the outline colour; the visible text colours
			// come from labelColor and numColor, set afterwards.
			Color c = UIManager.GetColorFromRGB( 64,60,38 );
			
			// 名前.
			UILayoutLabel lblNameLayout = new UILayoutLabel(	UILayer.LAYER_MIDDLE,
					strName[i],
					nFontSize,
					labelPt.x,
					labelPt.y + cnt,
					UILabelEffect.OUTLINE,
					c
				);
			// The name pivots Left at labelPt and the value pivots Right at numPt, so each row
			// fills the span between the two points.
			lblNameLayout.uiPivot = UIWidget.Pivot.Left;

			GameObject lblNameRet = UIManager.Instance.CreateLabel( lblNameLayout );

			UILabel attributeName = lblNameRet.GetComponent<UILabel>();

			attributeName.color = labelColor;

			UIManager.RelateParentChild( parentObj, lblNameRet, false );
			// widthRate scales only x, after parenting; e.g. 0.8 narrows the text to 80% without
			// changing its height.
			Vector3 orgScale = lblNameRet.transform.localScale;
			lblNameRet.transform.localScale = new Vector3( orgScale.x * widthRate, orgScale.y, orgScale.z ) ;
			
			// 数値.
			UILayoutLabel lblParamLayout = new UILayoutLabel(	UILayer.LAYER_MIDDLE,
					strParam[i],
					nFontSize,
					numPt.x,
					numPt.y + cnt,
					UILabelEffect.OUTLINE,
					c
				);
			lblParamLayout.uiPivot = UIWidget.Pivot.Right;

			GameObject lblParamRet = UIManager.Instance.CreateLabel( lblParamLayout );

			UILabel mitamaParam = lblParamRet.GetComponent<UILabel>();

			mitamaParam.color = numColor;

			UIManager.RelateParentChild( parentObj, lblParamRet, false );
			Vector3 orgParamScale = lblParamRet.transform.localScale;
			lblParamRet.transform.localScale = new Vector3( orgParamScale.x * widthRate, orgParamScale.y, orgParamScale.z ) ;

			// Only the value labels are returned, in arDispParam order, so callers can change the
			// numbers later.
			numObj[i] = lblParamRet;

			// Rows step by font size plus gap: 20 + 8 = 28 gives rows at y + 14, y + 42 and y +
			// 70.
			cnt += nFontSize + LineStepY;
		}

		return numObj;
	}

	/// <summary>
	/// 文字列をラベル化.
	/// </summary>
	public GameObject CreateStringLabel( 
			string				str,
			POINTS16			point,
			Color				colorFont,
			UIWidget.Pivot		pivot,
			UILabelEffect		lblEffect,
			Color				effColor,
			GameObject			objParent = null,
			int					nFontSize = 32
		)
	{
		UILayoutLabel layoutLabel = new UILayoutLabel(	UILayer.LAYER_MIDDLE,
				str,
				nFontSize,
				point.x,
				point.y,
				lblEffect,
				effColor
			);

		layoutLabel.uiPivot = pivot;

		GameObject ret = UIManager.Instance.CreateLabel( layoutLabel );

		UILabel label = ret.GetComponent<UILabel>();

		// The layout colour is used as the effect colour, so the text colour is set on the label
		// afterwards.
		label.color = colorFont;

		// Parented after creation, with m_objRoot as the fallback.
		UIManager.RelateParentChild( ((objParent==null) ? m_objRoot : objParent), ret, false );

		return ret;
	}

	/// <summary>
	/// 文字列をラベル化.
	/// </summary>
	public GameObject CreateStringLabel( 
			string				str,
			POINTS16			point,
			GameObject			objParent = null,
			int					nFontSize = 32
		)
	{
		// Default style is black text with a white outline, anchored at its top-left corner.
		return CreateStringLabel( str,
								point,
								Color.black,
								UIWidget.Pivot.TopLeft,
								UILabelEffect.OUTLINE,
								Color.white,
								objParent,
								nFontSize
							);
	}

	/// <summary>
	/// 文字列をラベル化.
	/// </summary>
	public GameObject CreateStringLabelChild( 
			string				str,
			POINTS16			point,
			Color				colorFont,
			UIWidget.Pivot		pivot,
			UILabelEffect		lblEffect,
			Color				effColor,
			GameObject			objParent = null,
			int					nFontSize = 32
		)
	{
		UILayoutLabel layoutLabel = new UILayoutLabel(	UILayer.LAYER_MIDDLE,
				str,
				nFontSize,
				point.x,
				point.y,
				lblEffect,
				effColor
			);

		layoutLabel.uiPivot = pivot;

		// Unlike CreateStringLabel, the parent goes to CreateLabel itself, and RelateParentChild
		// runs only when no parent was given.
		GameObject ret = UIManager.Instance.CreateLabel( layoutLabel, objParent );

		UILabel label = ret.GetComponent<UILabel>();

		label.color = colorFont;

		if( objParent == null )
		{
			UIManager.RelateParentChild( m_objRoot, ret, false );
		}

		return ret;
	}

	/// <summary>
	/// 文字列をラベル化.
	/// </summary>
	public GameObject CreateStringLabelChild( 
			string				str,
			POINTS16			point,
			GameObject			objParent = null,
			int					nFontSize = 32
		)
	{
		return CreateStringLabelChild( str,
								point,
								Color.black,
								UIWidget.Pivot.TopLeft,
								UILabelEffect.OUTLINE,
								Color.white,
								objParent,
								nFontSize
							);
	}

	/// <summary>
	/// 文字列のボタン作成.
	/// </summary>
	public GameObject CreateStringButton( string strButton, RECTS16 rect, string CallbackFunc )
	{
		// Defaults to LAYER_MIDDLE.
		return CreateStringButton( strButton, rect, CallbackFunc, UILayer.LAYER_MIDDLE );
	}
	
	public GameObject CreateStringButton( string strButton, RECTS16 rect, string CallbackFunc, UILayer layer)
	{
		UILayoutButton layout = new UILayoutButton(	layer,	
			"com_btn_ys_00",
			gameObject,
			CallbackFunc,
			rect,
			true,
			E_SE.COMMON_END
			, string.Empty
		);


		// The sliced sprite type lets the button image stretch to the rect's width and height.
		GameObject ret = UIManager.Instance.CreateButton( layout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( m_objRoot, ret, false );

		int nFontSize = 24;
		UILayoutLabel lblLayout = new UILayoutLabel(	layer,
														strButton,
														nFontSize,
														0,
														0,
														UILabelEffect.OUTLINE,
														Color.black
													);
		// The label is created with the button as its parent, with no separate RelateParentChild
		// call; its text colour comes from defaultWhite.
		GameObject lblRet = UIManager.Instance.CreateLabel( lblLayout, ret );
		UILabel label = lblRet.GetComponent<UILabel>();
		label.color = UIManager.Instance.defaultWhite;

		return ret;
	}

	//---------------------------------------------.
	//	御霊画面(左上以外)を消す.
	//---------------------------------------------.
	public GameObject CreateMaskActiveSprite( RECTS16 rect, UILayer eLayer, ASpriteInteract.PushSpriteCallback CallbackFunc )
	{
		const short maskX	=	0;
		const short maskY	=	10;
		const short maskW	=	540;
		// The mask area is fixed: it spans (0, 10) to (540, 852), so its height is 842 and its
		// centre is (270, 431).
		const short maskH	=	(852 - maskY);

		// なのでグリッド. 
		RECTS16 gridRect = new RECTS16( maskX, maskY, maskW, maskH );

		UILayoutCollisionBox layout = new UILayoutCollisionBox(
				eLayer,
				gridRect.x + gridRect.w / 2,
				gridRect.y + gridRect.h /2,
				gridRect.w,
				gridRect.h
			);

		// This is a collision box with an ASpriteInteract that calls CallbackFunc when pressed,
		// and it is not placed under m_objRoot here.
		GameObject ret = UIManager.Instance.CreateCollisionBox( layout );
		ret.name = "MitamaMask";

		ASpriteInteract mitamaButton = ret.AddComponent<ASpriteInteract>();
		mitamaButton.SetPushSpriteCallbackFunc( CallbackFunc );
		mitamaButton.isEnableBtn = true;

		return ret;
	}

	// 御霊情報ボタンが押されたとき(戻るボタンが押したとき)の処理
	protected virtual void PushMitamaInfoBackButton()
	{
		// The favourite success callback calls this to close the panel, so overrides should still
		// close it.
		DestroyMitamaInfo();
	}

	// 御霊お気に入り登録ボタンが押されたとき 
	protected virtual void PushMitamaInfoRegisterFavoriteButton( ulong uid )
	{
		// The request is sent only when the UID maps to an owned record; otherwise the tap does
		// nothing.
		VMitama vMitama = MitamaUtil.GetDataFromUID( uid );
		if( vMitama != null )
		{
			// Input is turned off and the screen faded before the network call;
			// CB_MITAMA_FAVORITE_SUCCESS or CB_MITAMA_FAVORITE_FAILED restores both.
			UIManager.SetEventNotification( false );
			NetUtil.MitamaFavorite( (ushort)uid, CB_MITAMA_FAVORITE_SUCCESS, CB_MITAMA_FAVORITE_FAILED );
			UIManager.Instance.FadeOut( -1, 0, true );
		}
	}
		
	protected bool CB_MITAMA_FAVORITE_SUCCESS( Proto _proto, System.Object _param )
	{
		UIManager.SetEventNotification( true );
		UIManager.Instance.FadeIn( -1 );
		// Input and fade are restored first, and the shared handler's result is kept and returned
		// after the info panel has been closed.
		bool ret = NetUtil.CB_MITAMA_FAVORITE_SUCCESS( _proto, _param );
		PushMitamaInfoBackButton();
		return ret;
	}

	protected bool CB_MITAMA_FAVORITE_FAILED( Proto _proto, System.Object _param )
	{
		UIManager.SetEventNotification( true );
		UIManager.Instance.FadeIn( -1 );
		// On failure the panel stays open; only input and fade are restored before the shared
		// failure handler runs.
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	//-----------------------------------------------------.
	//	御霊情報取得処理
	//-----------------------------------------------------.
	protected bool CB_PROTO_MITAMA_READ_SUCCESS( Proto _proto, System.Object _param )
	{
		// The shared read handler runs first, so the detail view is built only after the read
		// reply has been handled.
		bool retval = NetUtil.CB_MITAMA_READ_SUCCESS( _proto, _param );

		UIManager.Instance.FadeIn( -1 );
		UIManager.SetEventNotification( true );

		// mtmInfo was saved by ShowMitamaInfo before the request and is cleared once it has been
		// used.
		ShowMitamaInfoImpl( mtmInfo );
		mtmInfo = null;

		return retval;
	}

	protected bool CB_PROTO_MITAMA_READ_FAILED( Proto _proto, System.Object _param )
	{
		// On failure the fade-out and disabled input set in ShowMitamaInfo are undone here,
		// and the pending button info is cleared.
		UIManager.Instance.FadeIn( -1 );
		UIManager.SetEventNotification( true );
		mtmInfo = null;
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	// 御霊情報表示
	protected virtual void ShowMitamaInfoImpl( MitamaButtonInfo MitamaInfo )
	{
		// The info passed in must carry a UID that maps to an owned record.
		VMitama mitama = MitamaUtil.GetDataFromUID( MitamaInfo.UniqID );

		MitamaInformation mitamaInfo = this.gameObject.AddComponent<MitamaInformation>() as MitamaInformation;

		// Passive bonuses for this ID and awake count are added, the PST_TYPE_02 value to stamina
		// and the PST_TYPE_01 value to attack; e.g. stamina 1200 with a bonus of 50 shows 1250.
		int passiveHPParam = MitamaUtil.GetPassiveParam( MitamaInfo.MitamaID, mitama.GetAwakeCount(), PassiveSkillType.PST_TYPE_02 );

		int passiveATKParam = MitamaUtil.GetPassiveParam( MitamaInfo.MitamaID, mitama.GetAwakeCount(), PassiveSkillType.PST_TYPE_01 );

		// Opens the panel on LAYER_FOREFRONT with this object's back and favourite handlers,
		// passing the real UID.
		mitamaInfo.CreateMitamaInfo( E_CALLER_SCENE.MITAMA_CMD,
										MitamaInfo.MitamaID,
										(MitamaLevel)(int)mitama.MitamaLevel,
										(uint)mitama.GetStamina() + (uint)passiveHPParam,	//< スキルによるパッシブスキルの適用済み
										(uint)mitama.GetAttack()  + (uint)passiveATKParam,	//< 御霊基本情報に頭に武具を装着すると
										(uint)mitama.GetSpeed(),
										(uint)mitama.GetCost(),
										(uint)mitama.GetAwakeCount(),
										UILayer.LAYER_FOREFRONT,
										false,
										MitamaInfo.UniqID,
										PushMitamaInfoBackButton,
										PushMitamaInfoRegisterFavoriteButton);
	}

	// 御霊情報表示
	protected virtual void ShowMitamaInfo( GameObject obj )
	{
		// Reads the info that the Create methods attached; objects without it, or with MitamaID 0,
		// are ignored.
		MitamaButtonInfo MitamaInfo = obj.GetComponent<MitamaButtonInfo>();
		if( ( MitamaInfo != null ) && ( MitamaInfo.MitamaID != 0 ) )
		{
			// A non-zero UID means an owned mitama; zero takes the unowned branch, which shows
			// minimum stats.
			if( MitamaInfo.UniqID != 0 )	// 所持している御霊.
			{
				VMitama mitama = MitamaUtil.GetDataFromUID( MitamaInfo.UniqID );

				// お気に入り登録ボタンを表示するかどうか
				if( IsDispMitamaInfoRegisterButton( MitamaInfo.UniqID ) == true )
				{
					// NewFならReadを投げる
					if( mitama.GetNewF() == true )
					{
						// For a record flagged new, the read request goes first and the panel
						// opens in CB_PROTO_MITAMA_READ_SUCCESS; mtmInfo carries the tapped info
						// across the call.
						mtmInfo = MitamaInfo;
						UIManager.SetEventNotification( false );
						UIManager.Instance.FadeOut( -1, 0, true );
						NetUtil.MitamaRead( (ushort)MitamaInfo.UniqID, CB_PROTO_MITAMA_READ_SUCCESS, CB_PROTO_MITAMA_READ_FAILED );
					}
					else {
						// Already read, so the panel opens at once.
						ShowMitamaInfoImpl( MitamaInfo );
					}
				}
				else {

					// When the favourite button is hidden, the stats are the same but UID 0 is
					// passed, and no read request is sent even for a new record.
					MitamaInformation mitamaInfo = this.gameObject.AddComponent<MitamaInformation>() as MitamaInformation;

					int passiveHPParam = MitamaUtil.GetPassiveParam( MitamaInfo.MitamaID, mitama.GetAwakeCount(), PassiveSkillType.PST_TYPE_02 );

					int passiveATKParam = MitamaUtil.GetPassiveParam( MitamaInfo.MitamaID, mitama.GetAwakeCount(), PassiveSkillType.PST_TYPE_01 );

					mitamaInfo.CreateMitamaInfo( E_CALLER_SCENE.MITAMA_CMD,
													MitamaInfo.MitamaID,
													(MitamaLevel)(int)mitama.MitamaLevel,
													(uint)mitama.GetStamina() + (uint)passiveHPParam,	//< スキルによるパッシブスキルの適用済み
													(uint)mitama.GetAttack()  + (uint)passiveATKParam,	//< 御霊基本情報に頭に武具を装着すると
													(uint)mitama.GetSpeed(),
													(uint)mitama.GetCost(),
													(uint)mitama.GetAwakeCount(),
													UILayer.LAYER_FOREFRONT,
													false,
													0,
													PushMitamaInfoBackButton,
													PushMitamaInfoRegisterFavoriteButton);
				}
			}
			else	// 未所持御霊.
			{
				Debug.Log("MitamaInfo ID:" + MitamaInfo.MitamaID + " " + "Level:" + MitamaInfo.Level );
				// Unowned: stats are the master minimums for this ID, with the level from the
				// button info and an awake count of 0.
				MitamaInformation mitamaInfo = this.gameObject.AddComponent<MitamaInformation>() as MitamaInformation;

				mitamaInfo.CreateMitamaInfo( E_CALLER_SCENE.MITAMA_CMD,
												MitamaInfo.MitamaID,
												(MitamaLevel)MitamaInfo.Level,	//< 育成度最低時の情報
												MitamaUtil.GetMitamaMinimumStamina( MitamaInfo.MitamaID ),
												MitamaUtil.GetMitamaMinimumAttack( MitamaInfo.MitamaID ),
												MitamaUtil.GetMitamaSpeed( MitamaInfo.MitamaID ),
												MitamaUtil.GetMitamaCost( MitamaInfo.MitamaID ),
												0,
												UILayer.LAYER_FOREFRONT,
												false,
												0,
												PushMitamaInfoBackButton,
												PushMitamaInfoRegisterFavoriteButton);
			}
		}
	}

	// 御霊情報終了時にカードのアトラスを解放してあげる.
	protected void FinishMitamaInfoOutAnime()
	{
		// Handed to OnFinalize as its finish callback; the card atlas is released first, and then
		// the component itself is destroyed.
		MitamaInformation mitamaInfo = this.gameObject.GetComponent<MitamaInformation>();
		if( mitamaInfo != null )
		{
			mitamaInfo.DestroyCardAtlas();

			Destroy( mitamaInfo );
		}
	}

	// 御霊情報終了処理
	protected virtual void DestroyMitamaInfo()
	{
		MitamaInformation mitamaInfo = this.gameObject.GetComponent<MitamaInformation>();
		if( mitamaInfo != null )
		{
			// Does nothing when no panel is open; otherwise the panel finishes and then calls
			// FinishMitamaInfoOutAnime.
			mitamaInfo.OnFinalize( FinishMitamaInfoOutAnime );
		}
	}


	/// <summary>
	/// 所持数を作る.
	/// </summary>
	protected GameObject CreatePossessNum()
	{
		List<VMitama> listMitama = DataManager.GetVMitama().GetDataList();
		// The count is the owned list's length and is shown as count/limit, e.g. 45 owned with a
		// limit of 100 gives 45/100.
		int num = listMitama.Count;

		// Frame at (0, 804, 132, 52), title's left edge at (10, 818), count's right edge at (115,
		// 842).
		RECTS16 rect = new RECTS16( (int)POS.STOCK_NUM_BASE_X,
										(int)POS.STOCK_NUM_BASE_Y,
										(int)POS.STOCK_NUM_BASE_W,
										(int)POS.STOCK_NUM_BASE_H );

		POINTS16 numPoint = new POINTS16( (int)POS.STOCK_NUM_TITLE_X,
									(int)POS.STOCK_NUM_TITLE_Y );

		POINTS16 stockNum = new POINTS16( (int)POS.STOCK_NUM_X,
									(int)POS.STOCK_NUM_Y );

		string numString = num.ToString() + "/" + DataManager.GetVPlayer().MitamaLimit.ToString();

		string stockNumStr = SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_OWN_NUM );


		return CreatePossessNumInfo( stockNumStr,
									 numPoint, 
									 numString, 
									 stockNum, 
									 rect, 
									 "mtm_win_own" ); 
	}

	/// <summary>
	/// ソードボタンを作る
	/// </summary>
	protected GameObject CreateSortButton( string funcName , MitamaSortMenu.SortMenuType _type = MitamaSortMenu.SortMenuType.POSSESS )
	{
		sortButtonCallbackFunc = funcName;

		// Unlike CreateBackButton, the centre is packed into a RECTS16: (460 + 40, 96 + 30, 80,
		// 60) = (500, 126, 80, 60).
		RECTS16 rect = new RECTS16( (int)POS.SORT_BUTTON_X + (int)POS.SORT_BUTTON_W / 2,
									(int)POS.SORT_BUTTON_Y + (int)POS.SORT_BUTTON_H / 2,
									(int)POS.SORT_BUTTON_W,
									(int)POS.SORT_BUTTON_H );

		UILayoutButton layout = new UILayoutButton(	UILayer.LAYER_MIDDLE,
														"com_btn_sub_00",
														this.gameObject,
														funcName,
														rect, 
														true,
														E_SE.COMMON_END
														, string.Empty
													);

		GameObject ret = UIManager.Instance.CreateButton( layout );
		UIManager.RelateParentChild( m_objRoot, ret, false );

		sortButton = ret.GetComponent<UIButton>();

		// ボタン上
		POINTS16 pointName = new POINTS16( (int)POS.SORT_BUTTON_NAME_X,
									(int)POS.SORT_BUTTON_NAME_Y );

		string sortButtonName = SysMsgManager.GetMsg( E_SYS_MSG.BTN_SORT );

		UILayoutLabel nameLblLayout = new UILayoutLabel(	UILayer.LAYER_MIDDLE,
														sortButtonName,
														18,
														pointName,
														UILabelEffect.OUTLINE,
														Color.black
														);
		GameObject nameLblRet = UIManager.Instance.CreateLabel( nameLblLayout );
		// Both labels are children of the button, not of m_objRoot.
		UIManager.RelateParentChild( ret, nameLblRet, false );

		UILabel nameLabel = nameLblRet.GetComponent<UILabel>();
		nameLabel.color = UIManager.Instance.defaultWhite;

		// ボタン下
		POINTS16 pointType = new POINTS16( (int)POS.SORT_BUTTON_TYPE_X,
									(int)POS.SORT_BUTTON_TYPE_Y );

		// Possess screens read the saved mitama sort setting and other screens the dictionary one;
		// either way the result is only used as an index.
		int sortType = 0;
		if( _type == MitamaSortMenu.SortMenuType.POSSESS )
		{
			sortType = (int)MitamaListSort.GetMitamaSortType( VConfigData.GetMitamaSort() );
		}
		else
		{
			sortType = (int)MitamaListSort.GetDictionarySortType( VConfigData.GetDictionarySort() );
		}

		// The sort label is found by offset from MITAMA_SORT_OKINI, so the message IDs must
		// stay in the same order as the sort type values, with the favourite entry first. Both the
		// possess and dictionary sort types share this one run of messages.
		string sortBtnLabel = SysMsgManager.GetMsg( (E_SYS_MSG)(int)(E_SYS_MSG.MITAMA_SORT_OKINI + sortType) );

		UILayoutLabel typeLblLayout = new UILayoutLabel(	UILayer.LAYER_MIDDLE,
														sortBtnLabel,
														18,
														pointType,
														UILabelEffect.OUTLINE,
														Color.black
														);
		GameObject typeLblRet = UIManager.Instance.CreateLabel( typeLblLayout );
		UIManager.RelateParentChild( ret, typeLblRet, false );

		// Stored so ChangeSortButtonLabel can change the text when the sort order changes.
		sortButtonLabel = typeLblRet.GetComponent<UILabel>();
		sortButtonLabel.color = UIManager.Instance.defaultWhite;

		return ret;
	}

	/// <summary>
	/// ソートボタンのラベルを変更
	/// </summary>
	public void ChangeSortButtonLabel( MitamaSortType sortType )
	{
		// Does nothing until CreateSortButton has run; it uses the same MITAMA_SORT_OKINI offset,
		// so sortType's numeric value picks the message.
		if( sortButtonLabel != null )
		{
			sortButtonLabel.text = SysMsgManager.GetMsg( (E_SYS_MSG)(int)(E_SYS_MSG.MITAMA_SORT_OKINI + (int)sortType) );
		}
	}


	//レイヤーパネルを配置する.
	protected void	CreateRoot( UILayer lyr, string name )
	{
		// Only the first call creates the root; later calls keep the existing one, whatever layer
		// or name they pass.
		if( m_objRoot == null )
		{
			// A 1x1 collision box at the origin serves as the panel root; its collider is removed
			// just below.
			UILayoutCollisionBox layout = new UILayoutCollisionBox( lyr, 0, 0, 1, 1 );
			m_objRoot = UIManager.Instance.CreateCollisionBox( layout );
			m_objRoot.name = name;
			m_objRoot.transform.localPosition = Vector3.zero;
			m_objRoot.transform.localScale = Vector3.one;
			
			// 呼び出し元でCollisionBoxをスクリプトから持ってくるので、毎回二度呼ばれるとヤバイ
			BoxCollider coll = m_objRoot.GetComponent<BoxCollider>();
			Destroy( coll );  // 一度BoxColliderを削除しておく　例えば、アジト村とアジトがの切り替えのとき、アジト村のUI Boxを消してアジトのビルボードを再設定するというのが失敗する。ので一度消しておく。
		}
	}


	protected void	StartInitialize()
	{
		// Update does nothing in INITIALIZE, so the screen waits here until FinishInitialize is
		// called.
		mitamaUIState = STATE.INITIALIZE;
	}


	protected void	FinishInitialize()
	{
		// On the next Update this starts the fade-in and calls StartChildCommand.
		mitamaUIState = STATE.INIT_AFTER;
	}


	//初期化.
	public	virtual void	Init()
	{
		// Overrides must still call this or set the state themselves, or Update stays on INVALID,
		// where nothing happens.
		StartInitialize();
	}


	//フェードイン終了通知.
	//ここにきた時点でフェードインは終わっている.
	protected	virtual void	FinishFadeIn()
	{
		// Update calls this once fading has stopped, so input is turned on only after the fade-in
		// has fully ended.
		mitamaUIState = STATE.UPDATE;
		UIManager.SetEventNotification(true);
	}


	/// <summary>
	/// Hook that runs once, in the frame in which the fade-in starts.
	/// </summary>
	protected	virtual void	StartChildCommand()
	{
		
	}

	//フェードアウト開始.
	protected	virtual void	StartFadeOut()
	{
		//イベントラベル取得処理を止める.
		UIManager.SetEventNotification(false);

		// Update waits in FADEOUT until the screen is fully black, then moves to FINALIZE.
		mitamaUIState = STATE.FADEOUT;
		UIManager.Instance.FadeOut( -1, 1, true );
	}


	/// <summary>
	/// Called once from Update in FINALIZE, after blackout and before END.
	/// </summary>
	protected	virtual	void	FinalizeChildCommand()
	{
		//レイヤーパネルのリソース管理は次でやるので、シーンからは消す.
		UIManager.Instance.SetUpdateLayerPanel(true);
	}


	/// <summary>
	/// The state machine and both blink effects run only here, so overrides must call base.Update.
	/// </summary>
	protected virtual void Update()
	{
		// 共通的な処理（常に行われる処理）
		UpdatePossessNumLabel();
		UpdateBlinkSprite();

		//-------------------.
		switch( mitamaUIState )
		{
		case STATE.INITIALIZE:
			break;

		// Each step takes at least one frame: INIT_AFTER to FADEIN here, FADEIN to UPDATE when
		// IsFading is false, FADEOUT to FINALIZE on blackout, and FINALIZE to END after
		// FinalizeChildCommand.
		case STATE.INIT_AFTER:
			UIManager.Instance.FadeIn( -1 );
			mitamaUIState = STATE.FADEIN;
			
			// The state is set before this call, so a subclass may change state from
			// StartChildCommand without it being overwritten.
			StartChildCommand();
			break;

		case STATE.FADEIN:
			if( UIManager.Instance.IsFading() == false )
			{
				FinishFadeIn();
			}
			break;

		case STATE.UPDATE:
			break;

		case STATE.FADEOUT:
			//フェードアウト終了.
			if( UIManager.Instance.IsBlackOut() == true )
			{
				mitamaUIState = STATE.FINALIZE;
			}
			break;

		case STATE.FINALIZE:
			FinalizeChildCommand();

			mitamaUIState = STATE.END;
			break;

		case STATE.END:
			break;

		default:
			break;
		}
	}

	// タイトルシーンへの確認ダイアログコールバック
	protected void ChangeSceneTitle( ConfirmDialog.E_BTN btn )
	{
		// The dialog button is not checked; any button returns to the start scene.
		SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
	}

	//---------------------------------------------.
	// 所持数ラベルを色を点滅させて通知
	//---------------------------------------------.
	protected void UpdatePossessNumLabel()
	{
		if( mitamaPossessNumLabel != null )
		{
			Color warningColor = Color.white;

			// The label flashes only when the owned count is above the limit; at or below it, it
			// is set to white every frame.
			if( DataManager.GetVMitama().NUM > DataManager.GetVPlayer().MitamaLimit )
			{
				// PingPong moves t from 0 to 1 and back every 2 seconds, e.g. t is 0.5 at 0.5 s
				// and 1.5 s, giving a colour halfway between white and red.
				float t = Mathf.PingPong(Time.time, 1.0f);
				
				warningColor = Color.Lerp( Color.white, Color.red, t );
			}

			mitamaPossessNumLabel.color = warningColor;
		}
	}

	//---------------------------------------------.
	// スプライトを点滅させる.
	//---------------------------------------------.
	protected void SetBlinkSprite( UISprite sprite )
	{
		blinkSprite = sprite;
	}

	protected void ResetBlinkSprite()
	{
		SetBlinkSprite( null );
	}

	protected void UpdateBlinkSprite()
	{
		if( blinkSprite != null )
		{
			// Time is doubled, so the white-to-gray cycle takes 1 second.
			float t = Mathf.PingPong( Time.time*2, 1.0f);

			Color Color_Wh = Color.white;
			Color Color_G  = Color.gray ;

			Color dstColor = Color.Lerp( Color_Wh, Color_G, t );

			blinkSprite.color = dstColor;
		}
	}

	// 御霊情報のお気に入り登録ボタンを表示ますか(virtual:基本表示する)
	protected virtual bool IsDispMitamaInfoRegisterButton( ulong uid )
	{
		// Returning true sends every owned tap down the read and favourite path in ShowMitamaInfo;
		// returning false opens the panel with UID 0 and skips the read request.
		return true;
	}
	
}

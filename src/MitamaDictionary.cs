/*
 * Builds and runs the collection dictionary screen, which fetches collection data from the server
 * first and builds the UI only after the fetch succeeds. A failed fetch moves through the
 * DICT_STATE values in Update: a retry dialog first, then a dialog that returns to the title. The
 * screen shows a registered-count line, a sortable list of collected items and a scrollable reward
 * list, and the register and back buttons swap between the item list and the reward list. Every
 * widget is filed into a WidgetLayer list so that SetupPriority can assign draw depths in layer
 * order. Bonus reward popups queued on the player are opened one at a time from Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class MitamaDictionary : MitamaUIBase
{
	/// <summary>
	/// Progress of the data fetch and its error handling. START and NORMAL share the value 0, so
	/// either name reads the same in the switch in Update.
	/// </summary>
	private enum DICT_STATE
	{
		START			= 0,		//	進行中
		NORMAL			= 0,		//	通常
		WAIT_NET		= 1,		//	通信中
		RETRY_CONFIRM	= 2,		//	再試行確認中
		RETRY_CONFIRMING= 3,		//	再試行確認中
		POPUP_ERROR		= 4,		//	エラーポップアップ中
		GOTO_TITLE		= 5,		//	タイトルへ
		MAX_DICT_STATE	,
		INVALID			= -1
	};

	/// <summary>
	/// Screen coordinates and sizes in pixels; each value is cast to int or short where it is used.
	/// </summary>
	protected enum POS
	{
		// mitamaList　表示枠
		MITAMA_LIST_X					= 6,
		MITAMA_LIST_Y					= 234,
		MITAMA_LIST_W					= 520,
		MITAMA_LIST_H					= 625,
		MITAMA_LIST_ROW_NUM				= 6,
		// mitama仕様、幻仕様
		MITAMA_DIC_LINE_X				= -24,
		MITAMA_DIC_LINE_Y				= 157,
		MITAMA_DIC_LINE_W				= 267,
		MITAMA_DIC_LINE_H				= 32,
		MITAMA_DIC_LABEL_X				= 34,
		MITAMA_DIC_LABEL_Y				= 173,
		MITAMA_DIC_NUM_X				= 219,
		MITAMA_DIC_NUM_Y				= 173,
		// 報酬一覧ボタン
		MITAMA_REGISTER_BTN_X			= 372,
		MITAMA_REGISTER_BTN_Y			= 160,
		MITAMA_REGISTER_BTN_W			= 156,
		MITAMA_REGISTER_BTN_H			= 64,
		// 報酬リストアイテム
		MITAMA_REWARD_LIST_ITEM_W		= 464,
		MITAMA_REWARD_LIST_ITEM_H		= 94,
		// 報酬リスト
		MITAMA_REWARD_LIST_VIEW_X		= 25,
		MITAMA_REWARD_LIST_VIEW_Y		= 214,
		MITAMA_REWARD_LIST_VIEW_W		= 505,
		MITAMA_REWARD_LIST_VIEW_H		= 592,
		// 報酬リスト内容
		MITAMA_REWARD_ITEM_START_X		= 47,			// 報酬リストの開始位置
		MITAMA_REWARD_ITEM_START_Y		= 222,			// 報酬リストの開始位置
		MITAMA_REWARD_ITEM_OFFSET_Y		= 98,			// 報酬アイテムのY座標ずれ値
		MITAMA_REWARD_ITEM_WIDTH		= 464,			// 報酬アイテムの幅
		MITAMA_REWARD_ITEM_HEIGHT		= 94,			// 報酬アイテムの高さ
		MITAMA_REWARD_ITEM_FONT_SIZE	= 22,			// 報酬アイテムのフォントサイズ
		MITAMA_REWARD_ITEM_BASE_OFSX	= 13,			// 報酬アイテムベース用offsetX
		MITAMA_REWARD_ITEM_BASE_OFSY	= 9,			//	報酬アイテムベース用offsetY
		MITAMA_REWARD_ITEM_BASE_WIDTH	= 439,			//	報酬アイテムベース用幅
		MITAMA_REWARD_ITEM_BASE_HEIGHT	= 34,			//	報酬アイテムベース用高さ
		MITAMA_REWARD_ITEM_STILL_OFSX	= 4,			// 報酬アイテムの幻静止画用　offsetX
		MITAMA_REWARD_ITEM_STILL_OFSY	= 2,			// 報酬アイテムの幻静止画用　offsetY
		MITAMA_REWARD_ITEM_STILL_WIDTH	= 88,			// 報酬アイテムの幻静止画用　幅
		MITAMA_REWARD_ITEM_STILL_HEIGHT	= 88,			// 報酬アイテムの幻静止画用　高さ
		MITAMA_REWARD_TYPE_LABEL_OFSX	= 98,			// 報酬アイテムの報酬名表示用　offsetX
		MITAMA_REWARD_TYPE_LABEL_OFSY	= 28,			// 報酬アイテムの報酬名表示用　offsetY
		MITAMA_REWARD_REGISTER_LABEL_OFSX= 98,			// 登録数のラベル表示用 offsetX
		MITAMA_REWARD_REGISTER_LABEL_OFSY= 67,			// 登録数のラベル表示用	offsetY	
		MITAMA_REWARD_REGISTER_NUM_OFSX	=	274,			// 登録数の表示用		offsetX
		MITAMA_REWARD_REGISTER_NUM_OFSY	=	67,			// 登録数の表示用		offsetY
		MITAMA_REWARD_CLEAR_ICON_OFSX	=	-22,			// 報酬獲得済みアイコン offsetX
		MITAMA_REWARD_CLEAR_ICON_OFSY	=	-7,			// 報酬獲得済みアイコン offsetY
		MITAMA_REWARD_CLEAR_ICON_W		=	48,			// 報酬獲得済みアイコン 幅
		MITAMA_REWARD_CLEAR_ICON_H		=	48			// 報酬獲得済みアイコン 高さ
	};

	/// <summary>
	/// Draw-order buckets, lowest first. COMMON_UNDER is an alias of START, so both names fill the
	/// same list.
	/// </summary>
	private enum WidgetLayer
	{
		START = 0,
		COMMON_UNDER	= START,						// 名前戦の下半分　デフォルト
		COMMON_UNDER_2,									// 名前戦の下半分　最下位
		MITAMA_STILL,									// 静止画[common_viewport]
		COMMON_TOP,										// 名前戦の上半分
		COMMON_TOP_2,									// 名前戦の上半分 最前面
		FONT,											// フォント
		MAX_WIDGET_LAYER,
	}	

	protected MitamaList			mitamaList;
	protected MitamaSortMenu		sortMenu;
	private	MitamaDictionaryRewardWindow	rewardWindow;
	/// <summary>
	/// One list per WidgetLayer value from START to FONT, six in all, indexed by the layer's int
	/// value.
	/// </summary>
	private List<UIWidget>[]		widgetList =
		new List<UIWidget>[]{
		new List<UIWidget>(),
		new List<UIWidget>(),
		new List<UIWidget>(),
		new List<UIWidget>(),
		new List<UIWidget>(),
		new List<UIWidget>()
	};

	/// <summary>
	/// Number of collection bonuses the player has pending. Update opens one reward window for
	/// each, counting up with nowDispBonusIndex.
	/// </summary>
	private int 					collectionBonusNum;
	private int 					nowDispBonusIndex;
	private UIScrollList			scrollList;
	private GameObject				registerButton;

	/// <summary>
	/// These are method names passed as strings to the button message system, so renaming either
	/// target method breaks the buttons without a compile error.
	/// </summary>
	private string					pushRegisterRewardButtonAtDictionaryCallback = "PushRegisterRewardButtonAtDictionary";
	private string					pushRegisterRewardButtonAtRewardCallback = "PushRegisterRewardButtonAtReward";

	/// <summary>
	/// Filled by the failure callback and shown later by the retry dialog in Update.
	/// </summary>
	private string netErrorString = string.Empty;

	/// <summary>
	/// Stays INVALID until Init starts the fetch, so Update's switch matches no case before then.
	/// </summary>
	private DICT_STATE dictState = DICT_STATE.INVALID;

	private bool IsValidWidgetLayer( WidgetLayer layer )
	{
		return ( ( 0 <= ( int )layer ) && ( ( int )layer < ( int )WidgetLayer.MAX_WIDGET_LAYER ) );
	}

	/// <summary>
	/// Out-of-range layers are dropped without a message, so that widget never gets a depth from
	/// SetupPriority.
	/// </summary>
	private void AddWidgetLayer( WidgetLayer layer, UIWidget wid )
	{
		if( IsValidWidgetLayer( layer ) == true )
		{
			widgetList[ ( int )layer ].Add( wid );
		}
	}
	
	/// <summary>
	/// Does not call base.Init here. The base setup runs inside InitUI, only after the server data
	/// has arrived.
	/// </summary>
	public override void Init()
	{
		StartGetMitamaGetData();
	}

	/// <summary>
	/// The state is set before the request, so Update waits until one of the two callbacks changes
	/// it.
	/// </summary>
	private void StartGetMitamaGetData()
	{
		dictState = DICT_STATE.WAIT_NET;
		NetUtil.MitamaGet( CB_MITAMA_GET_SUCCESS , CB_MITAMA_GET_FAILED );
	}
	
	/// <summary>
	/// The UI is built only after a successful response because InitUI reads counts and bonus data
	/// from DataManager. The state then becomes START.
	/// </summary>
	private bool CB_MITAMA_GET_SUCCESS( Proto _proto , object _param )
	{
		bool ret = NetUtil.CB_MITAMA_GET_SUCCESS( _proto , _param );
		InitUI();
		dictState = DICT_STATE.START;
		return ret;
	}
	
	/// <summary>
	/// Only records the failure and its message. Update opens the retry dialog on a later frame
	/// from RETRY_CONFIRM.
	/// </summary>
	private bool CB_MITAMA_GET_FAILED( Proto _proto , object _param )
	{
		dictState = DICT_STATE.RETRY_CONFIRM;
		
		JSONPack rec = (JSONPack)_param;
		netErrorString = NetErrorDialog.GetErrorMessage( rec, true );
		return NetUtil.CB_PROTO_FAILED( _proto , _param );
	}
	
	/// <summary>
	/// Yes sends the request again and returns to WAIT_NET. No moves to POPUP_ERROR, which leads to
	/// the return-to-title dialog.
	/// </summary>
	private void YesNoDialogCallbackNet( bool isYes )
	{
		if( isYes )
		{
			StartGetMitamaGetData();
		}
		else
		{
			dictState = DICT_STATE.POPUP_ERROR;
		}
	}

	/// <summary>
	/// Order matters: base.Init, then the root object that every widget is parented to, then the
	/// layout, then FinishInitialize.
	/// </summary>
	private void InitUI()
	{
		base.Init();
		
		CreateRoot( UILayer.LAYER_MIDDLE, "MitamaDictionary" );
		CreateLayout();
		
		FinishInitialize();
	}

	/// <summary>
	/// Two boxes cover the areas above and below the item list window. Both are filed in the START
	/// layer, so they take the lowest depths.
	/// </summary>
	private void CreateCollision()
	{
		UILayer						layer	= UILayer.LAYER_MIDDLE;
		UIManager					instance= UIManager.Instance;
		GameObject					obj   = null;

		// 幻リスト上部の当たり判定
		{
			// Runs from x -10 and y -10 at a width of 560 down to the list's top edge at
			// MITAMA_LIST_Y, which is 234.
			UILayoutCollisionBox	param
				= new UILayoutCollisionBox( 
				                           layer,
				                           -10,
				                           -10,
				                           560,
				                           ( int )POS.MITAMA_LIST_Y );

			param.uiPivot	= UIWidget.Pivot.TopLeft;
			obj	= instance.CreateCollisionBox( param );
			UIManager.RelateParentChild( m_objRoot , obj );
			AddWidgetLayer( WidgetLayer.START, obj.GetComponent<UIWidget>() );
		}

		// 幻リスト下部の当たり判定
		{
			// Starts at the list's bottom edge, 234 + 625 = 859, and extends 176 pixels further
			// down.
			UILayoutCollisionBox	param
				= new UILayoutCollisionBox( 
				                           layer,
				                           -10,
				                           ( int )POS.MITAMA_LIST_Y + ( int )POS.MITAMA_LIST_H,
				                           560,
				                           176 );

			param.uiPivot	= UIWidget.Pivot.TopLeft;
			obj	= instance.CreateCollisionBox( param );
			UIManager.RelateParentChild( m_objRoot , obj );
			AddWidgetLayer( WidgetLayer.START, obj.GetComponent<UIWidget>() );
		}
	}

	/// <summary>
	/// SetupPriority must run last because it only assigns depths to widgets that are already in
	/// widgetList.
	/// </summary>
	private void CreateLayout()
	{
		CreateCollision();
		CreateBackButton( "PushDictionaryBackButton" );
		CreateTitle( SysMsgManager.GetMsg( E_SYS_MSG.CMD_MITAMA_MITAMAJITEN ) );
		CreateSortButton( "PushDictionarySortButton", MitamaSortMenu.SortMenuType.DICTIONARY );
		CreateReward();
		CreateRegisterButton();
		CreateDictionaryNum();
		CreateMitamaList();
		CreateRewardList();

		// Snapshot of the pending bonus count. Resetting the index to 0 makes Update show every
		// pending bonus from the first one.
		collectionBonusNum	= DataManager.GetVPlayer().CollectionsBonusNum;
		nowDispBonusIndex	= 0;

		SetupPriority();
	}

	/// <summary>
	/// Hands out consecutive depths layer by layer, starting at the root widget's depth, and leaves
	/// a gap of 10 after each layer. For example, with a root depth of 5, three START widgets get
	/// 5, 6 and 7, and the first COMMON_UNDER_2 widget gets 18.
	/// </summary>
	private void SetupPriority()
	{
		// デフォルト深度を取得して計算する
		int priCount = m_objRoot.GetComponent<UIWidget>().depth;
		
		for( WidgetLayer layer = WidgetLayer.START ; layer < WidgetLayer.MAX_WIDGET_LAYER ; layer ++ )
		{
			int max = widgetList[( int )layer].Count;
			
			for( int i = 0 ; i < max ; i ++ )
			{
				widgetList[( int )layer][i].depth = priCount;
				priCount++;
			}
			priCount += 10;
		}
	}

	// 報酬ウインドウ
	private void CreateReward()
	{
		// Reuses the reward window component if one is already on the object, otherwise adds one.
		// OnFinalize then clears any earlier contents before OnCreate builds it again.
		rewardWindow = gameObject.GetComponent<MitamaDictionaryRewardWindow>();

		if( rewardWindow == null )
		{
			rewardWindow = gameObject.AddComponent<MitamaDictionaryRewardWindow>();
		}
		rewardWindow.OnFinalize();
		rewardWindow.OnCreate( UILayer.LAYER_FOREFRONT );
	}

	// 報酬一覧のアイテムを生成
	private GameObject CreateRewardItem( UILayer lyr ,RECTS16 rect , ushort collectCount , PresentType type , ushort presentParam , uint presentNum )
	{
		// Builds one reward row from a top-left rect. The row has a tinted base, a strip, a
		// picture with a frame for PT_MITAMA, a reward label, a count label and a cleared icon,
		// and every part is parented under the base object that is returned.
		UIManager			instance	= UIManager.Instance;
		// Converts the top-left rect to the center position the button layout takes. For example,
		// (47, 222, 464, 94) becomes a center of (279, 269).
		RECTS16				rectData	= new RECTS16( ( short )( rect.x + rect.w / 2 ) , ( short )( rect.y + rect.h / 2 ) , rect.w , rect.h );
		GameObject			buttonObj   = null;
		
		// アイテムのベースボタン生成
		{
			UILayoutButton				param
				= new UILayoutButton(
				                    lyr,
				                    "com_prt_friend_base",
				                    null ,
				                    string.Empty,
				                    rectData,
				                    true,
				                    E_SE.COMMON_END,
				                    string.Empty );

			buttonObj = instance.CreateButton( param , null , UISprite.Type.Sliced );
			UIButton					button		= buttonObj.GetComponent<UIButton>();
			// The UIButton is removed so the base is only a sprite. Its child sprites are then
			// tinted and filed in the START layer.
			Object.Destroy( button );
			foreach( UISprite	widget in buttonObj.GetComponentsInChildren<UISprite>() )
			{
				widget.color = UIManager.GetColorFromRGB( 144 , 99 , 54 );
				
				AddWidgetLayer( WidgetLayer.START, widget );
			}
		}
		
		// アイテムのベース生成
		{
			// Each sub-part is offset from the row's top-left corner, and half its size is added
			// to get the center passed to the layout.
			int							x			= ( int )( rect.x + POS.MITAMA_REWARD_ITEM_BASE_OFSX );
			int							y			= ( int )( rect.y + POS.MITAMA_REWARD_ITEM_BASE_OFSY );
			int							w			= ( int )POS.MITAMA_REWARD_ITEM_BASE_WIDTH;
			int							h			= ( int )POS.MITAMA_REWARD_ITEM_BASE_HEIGHT;
			UILayoutSprite				param		
				= new UILayoutSprite(
				                     lyr,
				                     "com_prt_friend_base_01",
				                     x + w / 2,
				                     y + h / 2,
				                     w,
				                     h,
				                     true );
	
			GameObject					obj			= instance.CreateSprite( param , null , UISprite.Type.Sliced );
			UIManager.RelateParentChild( buttonObj , obj );
			AddWidgetLayer( WidgetLayer.COMMON_UNDER_2, obj.GetComponent<UISprite>() );
		}

		// アイテムの静止画生成
		{
			int							x			= ( int )( rect.x + POS.MITAMA_REWARD_ITEM_STILL_OFSX );
			int							y			= ( int )( rect.y + POS.MITAMA_REWARD_ITEM_STILL_OFSY );
			int							w			= ( int )POS.MITAMA_REWARD_ITEM_STILL_WIDTH;
			int							h			= ( int )POS.MITAMA_REWARD_ITEM_STILL_HEIGHT;
			GameObject					obj			= null;

			// For PT_MITAMA the picture comes from the command's atlas and is drawn smaller than
			// its frame: 0.90384614 × 88 truncates to 79. The attribute frame is drawn at the full
			// 88 on the COMMON_TOP layer above it.
			if( type == PresentType.PT_MITAMA )
			{
				MitamaCommand				command		= gameObject.GetComponent<MitamaCommand>();
				float						realRate	= 0.90384614f;
				int							realW		= ( int )( realRate * w );
				int							realH		= ( int )( realRate * h );
				string						mitamaName	= MitamaUtil.GetMitama_S_FileName( presentParam );
				UIAtlas						atlas		= MitamaUtil.GetMitamaAtlas( command.MitamaAtals , mitamaName );

				UILayoutSprite				param		
					= new UILayoutSprite(
					                     lyr,
					                     mitamaName,
					                     x + w / 2,
					                     y + h / 2,
					                     realW,
					                     realH,
					                     false );
		
				param.uiAtlas	= atlas;
				obj	= instance.CreateSprite( param , null , UISprite.Type.Simple );
				UIManager.RelateParentChild( buttonObj , obj );
				AddWidgetLayer( WidgetLayer.MITAMA_STILL, obj.GetComponent<UISprite>() );

				// 属性枠
				string						frameName	= MitamaUtil.GetMitamaAttributeFrame( ( int )presentParam );
				UILayoutSprite				frameParam	
					= new UILayoutSprite(
					                     lyr,
					                     frameName,
					                     x + w / 2,
					                     y + h / 2,
					                     w,
					                     h,
					                     true );

				GameObject					frameObj	= instance.CreateSprite( frameParam , null , UISprite.Type.Simple );
				UIManager.RelateParentChild( buttonObj , frameObj );
				AddWidgetLayer( WidgetLayer.COMMON_TOP, frameObj.GetComponent<UISprite>() );
			}
			else
			{
				// Every other reward type takes its picture name from OtherMenuUtil and draws it
				// from the common atlas at full size.
				string						stlName		= OtherMenuUtil.strGetGiftStlName( type , 0 );
				UILayoutSprite				param		
					= new UILayoutSprite(
					                     lyr,
					                     stlName,
					                     x + w / 2,
					                     y + h / 2,
					                     w,
					                     h,
					                     false );
		
				param.uiAtlas	= AtlasManager.Instance.GetCommonAtlas();
				obj	= instance.CreateSprite( param , null , UISprite.Type.Simple );
				UIManager.RelateParentChild( buttonObj , obj );
				AddWidgetLayer( WidgetLayer.MITAMA_STILL, obj.GetComponent<UISprite>() );
			}
		}

		// 報酬ラベルの生成
		{
			string						str			= string.Empty;

			switch( type )
			{
			case PresentType.PT_HAKU:
				str	= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HAKU ) , presentNum );
				break;
			case PresentType.PT_HOUGYOKU:
				str	= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HOUGYOKU ) , presentNum );
				break;
			case PresentType.PT_MITAMA:
				str	= DataManager.GetArrayMitama().GetName( presentParam );
				break;
			case PresentType.PT_POINT:
				str	= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_KIZUNA ) , presentNum );
				break;
			// An unexpected type is logged and then shown with the PT_HAKU text, so the row is
			// still built.
			default:
				Debug.LogError( ( string.Format( "不正なプレゼントタイプです!! {0}" , type ) ) );
				str	= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HAKU ) , presentNum );
				break;
			}

			int				fs		= ( int )POS.MITAMA_REWARD_ITEM_FONT_SIZE;
			int				x		= ( int )( rect.x + POS.MITAMA_REWARD_TYPE_LABEL_OFSX );
			int				y		= ( int )( rect.y + POS.MITAMA_REWARD_TYPE_LABEL_OFSY );
			UILayoutLabel	param	= new UILayoutLabel( lyr , str , fs , x , y );
			param.uiPivot	= UIWidget.Pivot.Left;
			GameObject		obj		= instance.CreateLabel( param , null );
			UILabel			label	= obj.GetComponent<UILabel>();
			label.color		= instance.defaultBlack;
			UIManager.RelateParentChild( buttonObj , obj );
			AddWidgetLayer( WidgetLayer.FONT, label );
		}
		// 「登録数」ラベルの生成
		{
			int				fs		= ( int )POS.MITAMA_REWARD_ITEM_FONT_SIZE;
			int				x		= ( int )( rect.x + POS.MITAMA_REWARD_REGISTER_LABEL_OFSX );
			int				y		= ( int )( rect.y + POS.MITAMA_REWARD_REGISTER_LABEL_OFSY );
			string			str		= SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_TOUROKU_NUM );
			UILayoutLabel	param	= new UILayoutLabel( lyr , str , fs , x , y , UILabelEffect.OUTLINE , Color.black );
			param.uiPivot	= UIWidget.Pivot.Left;
			GameObject		obj		= instance.CreateLabel( param , null );
			UILabel			label	= obj.GetComponent<UILabel>();
			label.color		= UIManager.GetColorFromRGB( 230 , 224 , 188 );
			UIManager.RelateParentChild( buttonObj , obj );
			AddWidgetLayer( WidgetLayer.FONT, label );
		}
		// 登録数の生成
		{
			int				fs		= ( int )POS.MITAMA_REWARD_ITEM_FONT_SIZE;
			int				x		= ( int )( rect.x + POS.MITAMA_REWARD_REGISTER_NUM_OFSX );
			int				y		= ( int )( rect.y + POS.MITAMA_REWARD_REGISTER_NUM_OFSY );
			string			str		= collectCount.ToString();
			UILayoutLabel	param	= new UILayoutLabel( lyr , str , fs , x , y , UILabelEffect.OUTLINE , Color.black );
			param.uiPivot	= UIWidget.Pivot.Right;
			GameObject		obj		= instance.CreateLabel( param , null );
			UILabel			label	= obj.GetComponent<UILabel>();
			label.color		= UIManager.GetColorFromRGB( 255 , 255 , 255 );
			UIManager.RelateParentChild( buttonObj , obj );
			AddWidgetLayer( WidgetLayer.FONT, label );
		}

		// 獲得済みアイコン
		{
			// The TopLeft pivot makes x and y the icon's corner, so no half-size shift is added
			// here, unlike the other sprites.
			int				x		= ( int )( rect.x + POS.MITAMA_REWARD_CLEAR_ICON_OFSX );
			int				y		= ( int )( rect.y + POS.MITAMA_REWARD_CLEAR_ICON_OFSY );
			int				w		= ( int )POS.MITAMA_REWARD_CLEAR_ICON_W;
			int				h		= ( int )POS.MITAMA_REWARD_CLEAR_ICON_H;
			UILayoutSprite	param	= new UILayoutSprite( lyr , "com_icon_clear" , x , y , w , h , false );
			param.uiPivot	= UIWidget.Pivot.TopLeft;
			param.uiAtlas	= instance.UICommonAtlas;
			GameObject		obj		= instance.CreateSprite( param , null , UISprite.Type.Simple );
			// 登録数以上の場合アクティブにする
			VMitamaGetData	get		= DataManager.GetVMitamaGet();
			int				NUM		= get.NUM;
			// The icon shows once the player's count reaches the row's requirement. With a
			// requirement of 30, a count of 30 shows it and 29 hides it.
			obj.SetActive( ( NUM >= collectCount ) );
			UIManager.RelateParentChild( buttonObj , obj );
			AddWidgetLayer( WidgetLayer.COMMON_TOP_2, obj.GetComponent<UISprite>() );
		}
		
		// Removes every BoxCollider on the row and its children.
		foreach( BoxCollider boxCol in buttonObj.GetComponentsInChildren<BoxCollider>() )
		{
			Object.Destroy( boxCol );
		}

		return buttonObj;
	}
	
	// 報酬一覧を生成
	private void CreateRewardList()
	{
		// The scroll list's view is given by its center: 25 + 505 / 2 = 277 and 214 + 592 / 2 =
		// 510.
		UILayer								layer = UILayer.LAYER_FRONT;
		UIManager							inst	= UIManager.Instance;
		int									itemW	= ( int )POS.MITAMA_REWARD_LIST_ITEM_W;
		int									itemH	= ( int )POS.MITAMA_REWARD_LIST_ITEM_H;
		int									viewX	= ( int )POS.MITAMA_REWARD_LIST_VIEW_X;
		int									viewY	= ( int )POS.MITAMA_REWARD_LIST_VIEW_Y;
		int									viewW	= ( int )POS.MITAMA_REWARD_LIST_VIEW_W;
		int									viewH	= ( int )POS.MITAMA_REWARD_LIST_VIEW_H;
		UILayoutScrollList					param			= new UILayoutScrollList( 
		                                                    layer , 
		                                                    UIDirection.VERTICAL , 
		                                                    viewX + viewW / 2 ,viewY + viewH / 2 , 
		                                                    viewW , 
		                                                    viewH ,
		                                                    itemW ,
		                                                    itemH ,
		                                                    false , 
		                                                    0 , 
		                                                    false , 
		                                                    true );
		GameObject							obj				= inst.CreateScrollList( param , null , UISprite.Type.Sliced );
		scrollList											= obj.GetComponent<UIScrollList>();
		UIManager.RelateParentChild( m_objRoot , obj );

		FArrayCollectionsBonusData		data				= DataManager.GetArrayCollectionsBonus();
		int								itemStartX			= ( int )POS.MITAMA_REWARD_ITEM_START_X;
		int								itemStartY			= ( int )POS.MITAMA_REWARD_ITEM_START_Y;
		int								itemOffetY			= ( int )POS.MITAMA_REWARD_ITEM_OFFSET_Y;
		int								itemWidth			= ( int )POS.MITAMA_REWARD_ITEM_WIDTH;
		int								itemHeight			= ( int )POS.MITAMA_REWARD_ITEM_HEIGHT;

		// Entries of type PT_NONE are skipped, but the y position still uses the raw index, so the
		// item at index 2 gets y = 222 + 98 × 2 = 418.
		for( int i = 0 ; i < data.NUM ; i ++ )
		{
			if( data.GetPresentType( i ) == PresentType.PT_NONE )
			{
				continue;
			}
			RECTS16						rect	=
				new RECTS16(
							( short )itemStartX ,
							( short )( itemStartY + itemOffetY * i ) ,
							( short )itemWidth ,
							( short )itemHeight );
			
			GameObject					itemObj		= CreateRewardItem( layer, 
			                                                          rect , 
			                                                          data.GetCollectionsCount( i ) , 
			                                                          data.GetPresentType( i ) , 
			                                                          data.GetPresentParam( i ) , 
			                                                          data.GetPresentCount( i ) );
			scrollList.AddItem( itemObj );
		}
		// BuildList runs once, after every row has been added.
		scrollList.BuildList();
	}

	private void CreateRegisterButton()
	{
		// Converts the button's top-left to its center: 372 + 156 / 2 = 450 and 160 + 64 / 2 =
		// 192.
		RECTS16				rect	=
			new RECTS16(
			            ( short )( ( int )POS.MITAMA_REGISTER_BTN_X + ( int )POS.MITAMA_REGISTER_BTN_W / 2 ) , 
			            ( short )( ( int )POS.MITAMA_REGISTER_BTN_Y + ( int )POS.MITAMA_REGISTER_BTN_H / 2 ) , 
			            ( short )POS.MITAMA_REGISTER_BTN_W ,
			            ( short )POS.MITAMA_REGISTER_BTN_H );
		
		string				msg		= SysMsgManager.GetMsg( E_SYS_MSG.BTN_MITAMA_REGISTRATION );
		registerButton				= CreateStringButton( msg , rect , pushRegisterRewardButtonAtDictionaryCallback );
	}

	/// <summary>
	/// Starts the switch to the reward list. Once the item list has slid out, FinishSlideOutAnime
	/// slides the reward list in.
	/// </summary>
	private void PushRegisterRewardButtonAtDictionary()
	{
		mitamaList.SlideOut( FinishSlideOutAnime );
	}

	/// <summary>
	/// Bound to the back button while the reward list is shown. It slides the reward list out, then
	/// slides the item list back in.
	/// </summary>
	private void PushRegisterRewardButtonAtReward()
	{
		scrollList.SlideOut( FinishRewardListSlideOutCallback );
	}

	private void FinishRewardListSlideOutCallback()
	{
		mitamaList.SlideIn( FinishSlideInAnime );
	}

	/// <summary>
	/// Points the back button at the reward-return handler while keeping its target and long-tap
	/// name. It hides the sort and register buttons so they can't act while the reward list is up.
	/// </summary>
	private void FinishSlideOutAnime()
	{
		UIButtonInteract			button		= backButton.gameObject.GetComponent<UIButtonInteract>();
		GameObject					panelObj	= button.TargetObject;
		string						error		= button.LongTapFunctionName;
		button.SetMessage( panelObj , pushRegisterRewardButtonAtRewardCallback , error );

		sortButton.gameObject.SetActive( false );
		registerButton.SetActive( false );
		scrollList.SlideIn( null );
	}

	/// <summary>
	/// Undoes FinishSlideOutAnime: the back button gets its normal handler again and both hidden
	/// buttons reappear.
	/// </summary>
	private void FinishSlideInAnime()
	{
		UIButtonInteract			button		= backButton.gameObject.GetComponent<UIButtonInteract>();
		GameObject					panelObj	= button.TargetObject;
		string						error		= button.LongTapFunctionName;
		button.SetMessage( panelObj , backButtonCallbackFunc , error );

		sortButton.gameObject.SetActive( true );
		registerButton.SetActive( true );
	}

	private void CreateDictionaryNum()
	{
		// These literals match MITAMA_DIC_LABEL_X/Y and MITAMA_DIC_NUM_X/Y in POS.
		POINTS16			popBasePos	= new POINTS16( 34 , 173 );
		POINTS16			popNumPos	= new POINTS16( 219 , 173 );
		RECTS16				widgetRect	= new RECTS16( ( short )POS.MITAMA_DIC_LINE_X ,( short )POS.MITAMA_DIC_LINE_Y , ( short )POS.MITAMA_DIC_LINE_W , ( short )POS.MITAMA_DIC_LINE_H );
		string				baseLabel	= SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_TOUROKU_NUM );
		
		VMitamaGetData data				= DataManager.GetVMitamaGet();
		int NUM;
		NUM								= data.NUM;

		FArrayMitamaData data2			= DataManager.GetArrayMitama();
		int NUM2;
		NUM2							= data2.NUM;

		// Shows registered over total, for example 12 registered out of 300 reads "12/300".
		string				strNum		= NUM.ToString() + "/" + NUM2.ToString();

		CreateNumInfo( baseLabel , popBasePos , strNum , popNumPos , widgetRect , "com_win_hanyou_line_b" , null );
	}

	/// <summary>
	/// Restores the normal handlers on both the back and sort buttons before closing the menu.
	/// Otherwise they would keep calling this method after the menu is gone.
	/// </summary>
	private void PushSortBackButton()
	{
		UIButtonInteract			button		= backButton.gameObject.GetComponent<UIButtonInteract>();
		string error = button.LongTapFunctionName;
		GameObject panelObj = button.TargetObject;
		button.SetMessage( panelObj , backButtonCallbackFunc , error );

		button	= sortButton.gameObject.GetComponent<UIButtonInteract>();
		error = button.LongTapFunctionName;
		panelObj = button.TargetObject;
		button.SetMessage( panelObj , sortButtonCallbackFunc , error );

		sortMenu.OnClose( MenuBase.ANIME.SLIDE2R, "CloseAnimeEnd" );
	}

	private void PushDictionarySortButton()
	{
		// The sort menu is fetched and configured only on first use. Later presses reuse the same
		// instance.
		if( sortMenu == null )
		{
			sortMenu	= gameObject.GetComponent<MitamaSortMenu>();
			sortMenu.SetMitamaUIBase( this );
			sortMenu.SetMitamaList( mitamaList );
			sortMenu.SetSortMenuType( MitamaSortMenu.SortMenuType.DICTIONARY );
		}

		UIButtonInteract			button		= backButton.gameObject.GetComponent<UIButtonInteract>();
		string error		= button.LongTapFunctionName;
		GameObject panelObj = button.TargetObject;
		// While the menu is open, both the back button and the sort button route to
		// PushSortBackButton, so either one closes it.
		button.SetMessage( panelObj , "PushSortBackButton" , error );

		button	= sortButton.gameObject.GetComponent<UIButtonInteract>();
		error	= button.LongTapFunctionName;
		panelObj = button.TargetObject;
		button.SetMessage( panelObj , "PushSortBackButton" , error );

		sortMenu.OnOpen( PushSortBackButton, MenuBase.ANIME.SLIDE2L );
	}
	
	/// <summary>
	/// Clears the command's next state and then tears this screen down.
	/// </summary>
	protected override void FinalizeChildCommand()
	{
		base.FinalizeChildCommand();

		MitamaCommand				command		= gameObject.GetComponent<MitamaCommand>();
		command.NextState	= MitamaCommand.E_MITAMA_CMD.INVALID;
		DestroyAll();
	}

	private void PushDictionaryBackButton()
	{
		StartFadeOut();
	}
	
	// 全消去
	protected void DestroyAll()
	{
		// The item list belongs to MitamaCommand and is only disabled here, not destroyed. This
		// component is destroyed immediately, after its fields have been used.
		mitamaList.SetEnable( false );
		rewardWindow.OnFinalize();
		Object.Destroy( m_objRoot );
		Object.DestroyImmediate( this );
	}
	
	// “こうれいリスト"生成
	void CreateMitamaList()
	{
		// 幻リストは画面上に高さ625px まで表示される
		RECTS16		rect	=
			new RECTS16(
			            ( short )POS.MITAMA_LIST_X , 
			            ( short )POS.MITAMA_LIST_Y , 
			            ( short )POS.MITAMA_LIST_W ,
			            ( short )POS.MITAMA_LIST_H );

		// The item list is shared through MitamaCommand and reconfigured for this screen: display
		// rect, six rows, DICTIONARY type and ShowMitamaInfo callbacks.
		MitamaCommand	command		= gameObject.GetComponent<MitamaCommand>();
		mitamaList	= command.mitamaList;
		mitamaList.SetEnable( true );
		mitamaList.ChangeCallback( gameObject , "ShowMitamaInfo" , "ShowMitamaInfo" );
		mitamaList.ChangeDispRect( rect , ( int )POS.MITAMA_LIST_ROW_NUM ); 
		mitamaList.ChangeType( MitamaList.Type.DICTIONARY );
		mitamaList.ChangeCallback( gameObject , "ShowMitamaInfo" , "ShowMitamaInfo" );
		mitamaList.CheckButtonEnable( ButtonCheckFuncSelect );
	}

	// ボタンを押して良いかどうか
	private bool ButtonCheckFuncSelect( ushort uid , int mitamaID , ref string exception , ref Color color , ref Color stillColor , ref MitamaButton.InfoType type )
	{
		// A button is enabled only for a nonzero mitamaID, so ID 0 gives false. The ref outputs
		// are reset to their defaults either way.
		bool				ret		= ( mitamaID != 0 );
		MitamaButton.ResetParam( ref exception , ref color , ref stillColor , ref type );

		return ret;
	}

	protected override void Update ()
	{
		base.Update ();

		// ウインドウが有る場合処理する
		if( rewardWindow != null )
		{
			// Opens pending bonus popups one at a time, only while no window is showing. With two
			// pending, index 0 opens, and index 1 opens after that window closes. The null check
			// covers frames before CreateReward has run.
			if( collectionBonusNum > nowDispBonusIndex && (rewardWindow.IsActive() == false) )
			{
				// 幻図鑑、集まった数のボーナス表示
				ushort			id	= DataManager.GetVPlayer().CollectionsBonusID( nowDispBonusIndex );
				rewardWindow.OnOpen( id );
				nowDispBonusIndex++;
			}
			rewardWindow.OnUpdate();
		}

		switch( dictState )
		{
		case DICT_STATE.START :
			break;
		case DICT_STATE.WAIT_NET:
			break;
		case DICT_STATE.RETRY_CONFIRM:
			// Tries every frame until the dialog is created. Only then does the state move on, so
			// the dialog opens once.
			if( UIManager.Instance.CreateYesNoDialog( netErrorString , YesNoDialogCallbackNet , false , E_SE.JOB_END , MenuBase.ANIME.SPREAD ) )
			{
				dictState					= DICT_STATE.RETRY_CONFIRMING;
			}
			break;
		case DICT_STATE.RETRY_CONFIRMING:
			break;
		case DICT_STATE.POPUP_ERROR:
			// The same pattern as the retry dialog: once the confirm dialog opens, GOTO_TITLE
			// stops repeats, and ChangeSceneTitle runs on confirm.
			string sMessage				= NetErrorDialog.GetReturnTitleMessage();
			if( UIManager.Instance.CreateConfirmDialog( sMessage , ChangeSceneTitle ) )
			{
				dictState		= DICT_STATE.GOTO_TITLE;
			}
			break;
		case DICT_STATE.GOTO_TITLE:
			break;
		}
	}
}

/*
 * Builds and runs a sort menu for a list of Mitama entries. OnCreate lays out a dimming mask, a
 * window, fourteen sort-type buttons, a close button and two order buttons, then leaves the menu
 * hidden. SetSortMenuType must run after OnCreate: it picks the sort types for the POSSESS or
 * DICTIONARY screen, shows only that many buttons, labels them and highlights the saved type and
 * order. The button layouts name PushSortTypeButton, PushSortOrderButton and PushXButton as their
 * handlers; the first two save the choice through VConfigData and re-sort the MitamaList given to
 * SetMitamaList only when the choice changed. The close button fires the callback handed to OnOpen
 * once, and OnUpdate reports CLOSE after the close animation ends.
 */
using UnityEngine;
using System;


public class MitamaSortMenu : MenuBase
{
	/// <summary>
	/// START and NORMAL share the value 0, so the START that OnUpdate returns is the same code as
	/// NORMAL; CLOSE follows at 1.
	/// </summary>
	public enum RETCODE
	{
		INVALIDE = -1,

		START = 0,
		NORMAL = 0,
		CLOSE,

		MAX_RECTODE,
	}

	public delegate void XButtonCallbackFunc();

	public enum SortMenuType
	{ 
		INVALID = -1, 

		POSSESS,	// メリナ衛門所持一覧のソートメニュー
		DICTIONARY,	// ミタマ図鑑のソートメニュー
		
		MAX_TYPE
	}

	/// <summary>
	/// Per-slot record of a created sort-type button: SetSortMenuType rewrites sortType and the
	/// label text whenever the menu type changes, and the highlight loops compare against sortType.
	/// </summary>
	private class SortButton
	{
		public UIButton		buttonObject;	// ボタンメインオブジェクト
		public UILabel		buttonLabel;	// ボタンのテキスト
		public MitamaSortType sortType;		// ミタマのソートタイプ
	}

	private MitamaUIBase		mitamaUIBase = null;
	/// <summary>
	/// Indexed by MitamaSortOrder value: slot 0 is the ascending button and slot 1 the descending
	/// one, as built in OnCreate.
	/// </summary>
	private UIButton[]			sortOrderButtonSprites = null;
	private SortMenuType		sortMenuType = SortMenuType.INVALID;
	/// <summary>
	/// Fixed at 14 slots to match the 14 buttons OnCreate creates; entries stay null until OnCreate
	/// runs, so SetSortMenuType and the push handlers depend on it having run first.
	/// </summary>
	private SortButton[]		sortTypeButtons = new SortButton[14];
	private MitamaList			mitamaList = null;
	/// <summary>
	/// Set by OnOpen and cleared by PushXButton after one call, so each open gets at most one close
	/// notification.
	/// </summary>
	private XButtonCallbackFunc	xButtonCallbackFunc = null;


	/// <summary>
	///MitamaListインスタンスを設定
	/// </summary>
	/// <param name="mtmList"></param>
	public void SetMitamaList( MitamaList mtmList )
	{
		mitamaList = mtmList;
	}

	/// <summary>
	/// MitamaUIBaseインスタンスを設定
	/// </summary>
	/// <param name="uiBase"></param>
	public void SetMitamaUIBase( MitamaUIBase uiBase )
	{
		mitamaUIBase = uiBase;
	}

	/// <summary>
	/// ソートするリストを指定し配列を返すメソッド
	/// </summary>
	/// <param name="type">ソートメニューの種類</param>
	/// <returns>ソート対象リスント</returns>
	private MitamaSortType[] GetSortTypeList( SortMenuType type )
	{
		MitamaSortType[] ret = null;

		switch ( type )
		{
			// 「メリナ衛門」所持一覧のときのソートリスト
			case SortMenuType.POSSESS:
				ret = new MitamaSortType[]
					{
						MitamaSortType.START, 
						MitamaSortType.OBTAIN, 
						MitamaSortType.COMPOSITE, 
						MitamaSortType.HITPOINT, 
						MitamaSortType.ATTACK, 
						MitamaSortType.SPEED, 
						MitamaSortType.LEVEL, 
						MitamaSortType.COST, 
						MitamaSortType.RARITY, 
						MitamaSortType.ATTRIBUTE,
						MitamaSortType.MATERIAL, 
						MitamaSortType.EVOLUTION, 
						MitamaSortType.ERA
					};
				break;

			// 「ミタマ図鑑」のときのソートリスト
			case SortMenuType.DICTIONARY:
				ret = new MitamaSortType[]
					{
						MitamaSortType.NAME,
						MitamaSortType.RARITY, 
						MitamaSortType.ATTRIBUTE, 
						MitamaSortType.ERA
					};
				break;

			default:
				Debug.LogError( string.Format( "Invalid sort menu type :: {0}", sortMenuType ) );
				break;
		}

		return ret;
	}

	/// <summary>
	/// ミタマソートメニューボタン全てを非アクティブにする
	/// </summary>
	private void DeactiveAllSortButton()
	{
		// Hides every slot, so switching from POSSESS to DICTIONARY does not leave buttons from
		// the longer list visible.
		for ( int i = 0; i < sortTypeButtons.Length; i++ )
		{
			GameObject go = sortTypeButtons[i].buttonObject.gameObject;
			go.SetActive( false );
		}
	}

	/// <summary>
	/// ソートボタンのテキストを変更
	/// ソートメニューをどこから呼ばれたかで
	/// 表示するソートボタンを変更する
	/// </summary>
	/// <param name="type">ソートメニューの種類（メリナ衛門所持一覧, ミタマ図鑑）</param>
	public void SetSortMenuType( SortMenuType type )
	{
		// Runs first so that slots past the new list's length stay hidden; the loop below turns
		// back on only the first sortTypeList.Length slots.
		DeactiveAllSortButton();

		this.sortMenuType = type;

		MitamaSortType[] sortTypeList = GetSortTypeList( this.sortMenuType );

		MitamaSortType	selectedSortType	= MitamaSortType.START;
		int				selectedSortOrder	= 0;

		// メリナ衛門所持一覧
		if ( type == SortMenuType.POSSESS )
		{
			// 現在選ばれているソートタイプ取得
			selectedSortType = MitamaListSort.GetMitamaSortType( VConfigData.GetMitamaSort() );

			// ソートの昇降順取得
			selectedSortOrder = ( int )MitamaListSort.GetMitamaListSortOrder();
		}
		// ミタマ図鑑
		else
		{
			// 現在选ばれているソートタイプ取得
			selectedSortType = MitamaListSort.GetDictionarySortType( VConfigData.GetDictionarySort() );

			// ソートの昇降順を取得
			selectedSortOrder = ( int )MitamaListSort.GetDictionaryMitamaListSortOrder();
		}
		
		// 変更されるソートボタンの数だけ繰り返す
		for ( int i = 0; i < sortTypeList.Length; i++ )
		{
			GameObject go = sortTypeButtons[i].buttonObject.gameObject;
			go.SetActive( true );

			// PushSortTypeButton reads this component, so it is updated together with the
			// SortButton record to keep the two equal.
			MitamaSortMenuButton sortButton = go.GetComponent<MitamaSortMenuButton>();

			Debug.Log( go.name );

			if ( sortButton != null )
			{
				// ソートボタンにソートタイプ設定
				sortButton.sortType = sortTypeList[i];
			}

			// Stores the type this slot now stands for; the label text below is looked up by
			// adding the type's integer value to a fixed message id.
			sortTypeButtons[i].sortType = sortTypeList[i];

			// ソートボタンにテキスト設定
			sortTypeButtons[i].buttonLabel.text = SysMsgManager.GetMsg( ( E_SYS_MSG )( 355 + ( int )sortTypeList[i] ) );
		}
		
		// ソートボタンを白黒にする
		// 選ばれているものを白、それ以外を黒
		for ( int i = 0; i < sortTypeButtons.Length; i++ )
		{
			// Loops over all 14 slots, hidden ones included; only the slot whose stored type
			// equals the saved one gets com_btn_ys_00.
			string fileName = ( sortTypeButtons[i].sortType == selectedSortType ) ? "com_btn_ys_00" : "com_btn_ys_01";

			UIManager.Instance.ChangeButtonSprite( fileName, sortTypeButtons[i].buttonObject );
		}

		// ソートの昇降順ボタンの切り替え
		for ( int i = 0; i < this.sortOrderButtonSprites.Length; i++ )
		{
			// selectedSortOrder is the integer value of the saved MitamaSortOrder, which matches
			// the button index because slot i was built for (MitamaSortOrder)i.
			string name = ( i == selectedSortOrder )? "com_btn_ys_00" : "com_btn_ys_01";
			UIManager.Instance.ChangeButtonSprite( name, this.sortOrderButtonSprites[i] );
		}
	}



	/// <summary>
	/// ソートメニュー生成処理
	/// </summary>
	/// <param name="title">ウィンドウタイトル</param>
	public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_FRONT )
	{
		// DecidePutInfo must run before any element below, because it sets the menu roots, window
		// position, size and font size that they use.
		UIManager manager = UIManager.Instance;

		/////////////////////////////
		// 座標などを決定
		DecidePutInfo( title, lyr );


		/////////////////////////////
		// フェード用黒オブジェクト
		{
			// The mask is 50 wider than the screen and starts at x = -25, so it overhangs by 25 on
			// each side.
			int width = manager.ImageWidth + 50;
			int height = manager.ImageHeight;
			int x = -25;
			int y = 156;

			UILayoutActiveSprite layout = new UILayoutActiveSprite( lyr, "fadeMask", x, y, width, height );
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			layout.uiAtlas = manager.UICommonAtlas;

			// Parented to menuRoot rather than animeRoot, so it does not move with the window
			// elements built under animeRoot.
			GameObject obj = manager.CreateActiveSprite( layout, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( menuRoot, obj, false );

			// 画面全体にかぶせるスプライトの色は黒に設定
			UISprite activeSprite = obj.GetComponent<UISprite>();
			activeSprite.color = Color.black;
			activeSprite.alpha = UIManager.Instance.DisableMaskAlpha;
		}

		/////////////////////////////
		// 「メニュー」カーテン画像
		{
			int width = menuWidth;
			int height = menuHeight;
			int x = putPosX;
			int y = putPosY;

			UILayoutSprite layout = new UILayoutSprite( lyr, "com_win_hanyou", x, y, width, height );
			layout.uiPivot = UIWidget.Pivot.Center;
			layout.uiAtlas = manager.UICommonAtlas;

			GameObject obj = manager.CreateSprite( layout, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( animeRoot, obj );
		}

		/////////////////////////////
		// 「メニュー」タイトルテキスト
		{
			int xp = putPosX;
			// With defaultFontSize 24 from DecidePutInfo, the title's center lands at y = 285 + 12
			// - 34 = 263.
			int yp = 285 + ( defaultFontSize / 2 ) - 34;

			UILayoutLabel layout = new UILayoutLabel( lyr, title, defaultFontSize, xp, yp );
			layout.uiPivot = UIWidget.Pivot.Center;

			GameObject obj = manager.CreateLabel( layout );
			UILabel label = obj.GetComponent<UILabel>();
			label.color = UIManager.Instance.defaultBlack;
			UIManager.RelateParentChild( animeRoot, obj );
		}

		/////////////////////////////
		// ソートの種類ボタン
		int ofx = 36;
		int ofy = 294;
		int buttonWidth = 156;
		int buttonHeight = 64;
		int wofx = 158;
		int wofy = 68;
		int cellWidth = 3;
		// Taken from the POSSESS setting and used only for the starting sprites; SetSortMenuType
		// later restyles every slot for the chosen menu.
		int nowSortType = ( int )MitamaListSort.GetMitamaSortType( VConfigData.GetMitamaSort() );

		for ( int i = 0; i < 14; i++ )
		{
			// Three buttons per row, 158 apart horizontally and 68 vertically, with positions
			// given as centers; for i = 4: x = 36 + 158*1 + 78 = 272, y = 294 + 68*1 + 32 = 394.
			// Fourteen buttons fill four rows of three and a fifth row of two.
			int xp = ofx + ( wofx * ( i % cellWidth ) ) + ( buttonWidth / 2 );
			int yp = ofy + ( wofy * ( i / cellWidth ) ) + ( buttonHeight / 2 );
			
			UILayoutButton layoutButton = ( i == nowSortType )
				? new UILayoutButton( lyr, "com_btn_ys_01", gameObject, "PushSortTypeButton", xp, yp, buttonWidth, buttonHeight, E_SE.COMMON_END, string.Empty )
				: new UILayoutButton( lyr, "com_btn_ys_00", gameObject, "PushSortTypeButton", xp, yp, buttonWidth, buttonHeight, E_SE.COMMON_END, string.Empty );

			layoutButton.uiAtlas = manager.UICommonAtlas;
			GameObject obj = manager.CreateButton( layoutButton, null, UISprite.Type.Sliced );
			obj.name = "sortButton" + i;
			UIManager.RelateParentChild( animeRoot, obj );

			// 専用のボタンスクリプトを追加
			MitamaSortMenuButton sortButton = obj.AddComponent<MitamaSortMenuButton>();
			// SetSortMenuType later overwrites this with the type from its list for the chosen
			// menu.
			sortButton.sortType = ( MitamaSortType )i;

			// 作成したソートボタンの情報を保存
			SortButton buttonInfo = new SortButton();
			buttonInfo.buttonObject = obj.GetComponent<UIButton>();

			// ソートテキストの設定
			string buttonText = "a";
			// Created as a child of the button at local 0,0 so it centers on it; SetSortMenuType
			// sets the text shown.
			UILayoutLabel tempLayout = new UILayoutLabel( lyr, 
														  buttonText, 
														  defaultFontSize, 
														  0, 
														  0, 
														  UILabelEffect.OUTLINE, 
														  Color.black );

			GameObject labelObject = manager.CreateLabel( tempLayout, obj );

			// ボタンのテキスト情報を保存
			buttonInfo.buttonLabel = labelObject.GetComponent<UILabel>();
			// 文字を白にする
			buttonInfo.buttonLabel.color = manager.defaultWhite;

			// 上で作ったテキスト情報を配列に保存
			sortTypeButtons[i] = buttonInfo;
		}


		//バツボタン
		{
			int xp = 4;		// バツボタンの位置
			int yp = 203;	// バツボタンの位置
			int width2 = 72;	// バツボタンの横サイズ
			int height2 = 72;	// バツボタンの縦サイズ

			// The position is passed as the center, so the 72 by 72 button's top-left corner lands
			// at 4, 203.
			UILayoutButton layoutButton = new UILayoutButton( lyr, "com_btn_batu", gameObject, "PushXButton", xp + ( width2 / 2 ), yp + ( height2 / 2 ), width2, height2, E_SE.COMMON_END, string.Empty );
			layoutButton.uiAtlas = manager.UICommonAtlas;
			GameObject button = UIManager.Instance.CreateButton( layoutButton, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( animeRoot, button );
		}


		/////////////////////////////
		// 線
		{
			int width2 = 472;
			int height2 = 8;
			int xp = 35;
			int yp = 638;

			UILayoutSprite layout = new UILayoutSprite( lyr, "com_prt_line_00", xp + ( width2 / 2 ), yp + ( height2 / 2 ), width2, height2 );
			layout.uiAtlas = manager.UICommonAtlas;
			GameObject obj = manager.CreateSprite( layout, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( animeRoot, obj );
		}

		/////////////////////////////
		// ソートの昇降順ボタン
		int bofx = 109;		// ボタン起点x
		int bofy = 654;		// ボタン起点y
		int bwidth = 156;	// ボタンの横幅
		int bheight = 64;	// ボタンの縦幅
		int bwofx = 172;	// ボタン間の幅
		int bcellWidth = 2;	// ボタンが並ぶ横カウント

		//昇順、降順を設定
		string[] orderString = new string[2];
		orderString[0] = SysMsgManager.GetMsg( E_SYS_MSG.BTN_KYOUTOUSYA_SORT_ASCENDING );
		orderString[1] = SysMsgManager.GetMsg( E_SYS_MSG.BTN_KYOUTOUSYA_SORT_DESCENDING );

		//ボタンの数だけループ
		this.sortOrderButtonSprites = new UIButton[2];

		// The starting highlight uses the POSSESS order flag: true selects slot 1 and false
		// selects slot 0.
		int nowSortOrder = VConfigData.IsMitamaOrder() ? 1 : 0;

		for ( int i = 0; i < 2; i++ )
		{
			//座標を決定する
			int xp = bofx + ( bwofx * ( i % bcellWidth ) );
			int yp = bofy;

			UILayoutButton layoutButton = ( i == nowSortOrder ) 
				? new UILayoutButton( lyr, "com_btn_ys_01", gameObject, "PushSortOrderButton", xp + ( bwidth / 2 ), yp + ( bheight / 2 ), bwidth, bheight, E_SE.COMMON_END, string.Empty )
				: new UILayoutButton( lyr, "com_btn_ys_00", gameObject, "PushSortOrderButton", xp + ( bwidth / 2 ), yp + ( bheight / 2 ), bwidth, bheight, E_SE.COMMON_END, string.Empty );

			layoutButton.uiAtlas = manager.UICommonAtlas;
			GameObject button = manager.CreateButton( layoutButton, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( animeRoot, button );

			// 専用のボタンスクリプトを追加
			MitamaSortMenuButton sortButton = button.AddComponent<MitamaSortMenuButton>();
			// The handler reads this value, and it also serves as the index into
			// sortOrderButtonSprites.
			sortButton.sortOrder = ( MitamaSortOrder )i;

			//ボタンを保存
			this.sortOrderButtonSprites[i] = button.GetComponent<UIButton>();

			//矢印の座標を出す
			int arrowXP = ( bofx + ( bwofx * ( i % bcellWidth ) ) ) + 33;
			int arrowYP = ( bofy ) + 16;

			UILayoutSprite layout = new UILayoutSprite( lyr, "com_prt_tri", arrowXP + ( 32 / 2 ), arrowYP + ( 24 / 2 ), 32, 24 );
			layout.uiAtlas = manager.UICommonAtlas;
			GameObject arrowSpriteObject = manager.CreateSprite( layout, null, UISprite.Type.Simple );
			if ( i == 1 )
			{
				// Turning the second arrow by 180 degrees makes it point the opposite way from the
				// first one.
				arrowSpriteObject.transform.localRotation = Quaternion.Euler( 0, 0, 180f );
			}
			// The arrow and label are created without a parent and then made children of the
			// button, so they follow it.
			UIManager.RelateParentChild( button, arrowSpriteObject );


			//矢印の右側に出す文字を出す
			int sortButtonXP = ( bofx + ( bwofx * ( i % bcellWidth ) ) ) + 36 + 33;
			int sortButtonYP = ( bofy ) + 16;

			// ソートテキストの設定
			UILayoutLabel tempLayout = new UILayoutLabel( lyr,
														  orderString[i],
														  defaultFontSize,
														  sortButtonXP,
														  sortButtonYP + ( defaultFontSize / 2 ),
														  UILabelEffect.OUTLINE,
														  Color.black );
			tempLayout.uiPivot = UIWidget.Pivot.Left;

			GameObject labelObject = manager.CreateLabel( tempLayout, null );

			// ボタンのテキスト情報を取得
			UILabel label = labelObject.GetComponent<UILabel>();
			// 文字を白にする
			label.color = manager.defaultWhite;
			UIManager.RelateParentChild( button, labelObject );
		}
		
		menuRoot.SetActive( false );
		menuState = STATE.START;
	}


	/// <summary>
	/// ソート順を変更するメソッド
	/// </summary>
	/// <param name="obj"></param>
	private void PushSortOrderButton( GameObject obj )
	{
		// Both branches below read the stored order and type before saving the new order, because
		// the comparison at the end needs the value from before this press.
		MitamaSortOrder selectedSortOrder = obj.GetComponent<MitamaSortMenuButton>().sortOrder;

		// 昇順と降順ボタンの背景を変更
		for ( int i = 0; i < sortOrderButtonSprites.Length; i++ )
		{
			string fileName = ( i == ( int )selectedSortOrder ) ? "com_btn_ys_00" : "com_btn_ys_01";
			UIManager.Instance.ChangeButtonSprite( fileName, sortOrderButtonSprites[i] );
		}

		MitamaSortOrder tempSortOrder = MitamaSortOrder.DESCENDING;
		MitamaSortType tempSortType = MitamaSortType.OBTAIN;

		// メリナ衛門所持一覧
		if ( sortMenuType == SortMenuType.POSSESS )
		{
			// 現在保存されている優先度を取得
			tempSortOrder	= MitamaListSort.GetMitamaListSortOrder();
			tempSortType	= MitamaListSort.GetMitamaSortType( VConfigData.GetMitamaSort() );

			// 優先度の保存
			VConfigData.SetMitamaOrder( MitamaListSort.IsSortOrder( selectedSortOrder ) );
		}
		// ミタマ図鑑
		else
		{
			// 現在保存されている優先度を取得
			tempSortOrder	= MitamaListSort.GetDictionaryMitamaListSortOrder();
			tempSortType	= MitamaListSort.GetDictionarySortType( VConfigData.GetDictionarySort() );

			// 優先度の保存
			VConfigData.SetDictionaryOrder( MitamaListSort.IsSortOrder( selectedSortOrder ) );
		}

		// Re-sorts only on a real change and keeps the stored sort type as the key; mitamaList
		// must have been set through SetMitamaList before this runs.
		if ( selectedSortOrder != tempSortOrder )
		{
			// 選ばれた優先度でソートを行う
			mitamaList.SortList( tempSortType, selectedSortOrder );
		}
	}

	/// <summary>
	/// ソートボタンを押した時の処理
	/// </summary>
	/// <param name="obj">ソートの種類</param>
	private void PushSortTypeButton( GameObject obj )
	{
		// 押されたボタンの種類情報取得
		MitamaSortType selectedSortType = obj.GetComponent<MitamaSortMenuButton>().sortType;

		// すべてのボタンの背景を更新する
		for ( int i = 0; i < sortTypeButtons.Length; i++ )
		{
			// The pressed button's type is compared with each slot's stored type, which is why
			// SetSortMenuType keeps SortButton.sortType and the component's sortType equal.
			string fileName = ( sortTypeButtons[i].sortType == selectedSortType ) ? "com_btn_ys_00" : "com_btn_ys_01";

			UIManager.Instance.ChangeButtonSprite( fileName, sortTypeButtons[i].buttonObject );
		}

		MitamaSortType	currentSelectedSortType = MitamaSortType.OBTAIN;
		MitamaSortOrder tempSortOrder = MitamaSortOrder.DESCENDING;

		// メリナ衛門所持一覧
		if ( sortMenuType == SortMenuType.POSSESS )
		{
			// 現在設定中のソートタイプを取得
			currentSelectedSortType = MitamaListSort.GetMitamaSortType( VConfigData.GetMitamaSort() );

			//// セーブデータ保存
			VConfigData.SetMitamaSort( MitamaListSort.GetMitamaSort( selectedSortType ) );

			tempSortOrder = MitamaListSort.GetMitamaListSortOrder();
		}
		// ミタマ図鑑
		else
		{
			// 現在設定中のソートタイプを取得
			currentSelectedSortType = MitamaListSort.GetDictionarySortType( VConfigData.GetDictionarySort() );

			//// セーブデータ保存
			VConfigData.SetDictionarySort( MitamaListSort.GetDictionarySort( selectedSortType ) );

			tempSortOrder = MitamaListSort.GetDictionaryMitamaListSortOrder();
		}

		//// 違う優先度を選択した時、ミタマリスト更新
		if ( currentSelectedSortType != selectedSortType )
		{
			// ミタマリストのソート
			mitamaList.SortList( selectedSortType, tempSortOrder );
		}

		// mitamaUIBaseが対象あること
		if ( mitamaUIBase != null )
		{
			// The caller's sort button label is updated even when the type did not change.
			mitamaUIBase.ChangeSortButtonLabel( selectedSortType );
		}
	}

	/// <summary>
	/// ソートメニューを閉じる
	/// </summary>
	private void PushXButton()
	{
		// Cleared after the call, so further presses before the next OnOpen do nothing.
		if ( xButtonCallbackFunc != null )
		{
			xButtonCallbackFunc();
			xButtonCallbackFunc = null;
		}
	}

	/// <summary>
	/// 座標などの情報を決定する処理
	/// UIScaleRootの子オブジェクトの場合は
	/// UnityEditorでの座標からピクセルの座標を計算するために使用
	/// </summary>
	protected override void DecidePutInfo( string title, UILayer lyr )
	{
		// Fixes the window center at half the screen width and y = 491, the window size at 508 by
		// 538 and the font size. It then creates menuRoot centered on the screen, with animeRoot
		// as its child. Every element that OnCreate builds is parented to one of these two roots.
		UIManager manager = UIManager.Instance;

		// 基本的な情報
		putPosX = ( manager.ImageWidth / 2 );
		putPosY = 491;

		menuWidth = 508;
		menuHeight = 538;
		defaultFontSize = 24;

		// メニューの親オブジェクトを生成
		UILayoutBase temp = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, ( manager.ImageWidth / 2 ), ( manager.ImageHeight / 2 ), 4, 4 );
		temp.uiPivot = UIWidget.Pivot.Center;
		menuRoot = manager.CreateUIWidget( temp );
		menuRoot.name = "SortMenuWindowRoot";

		// メニューのアニメ用オブジェクトを生成
		temp = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4 );
		temp.uiPivot = UIWidget.Pivot.Center;
		animeRoot = manager.CreateUIWidget( temp, menuRoot );
		animeRoot.name = "SortMenuAnimeRoot";

        SetDefaultTransform();
	}
	
	public RETCODE OnUpdate()
	{
		// Returns START, which equals NORMAL, while the menu is open or animating, and CLOSE once
		// CloseAnimeEnd has run.
		RETCODE ret = RETCODE.START;

		switch ( menuState )
		{
			case STATE.CLOSE:
				ret = RETCODE.CLOSE;
				break;
		}

		return ret;
	}

	/// <summary>
	/// Stores the close callback first, then hands the animation choice to the base OnOpen.
	/// </summary>
	public void OnOpen( XButtonCallbackFunc func, ANIME anime = ANIME.START )
	{
		// ソートメニューを閉じるボタンを押したときのコールバック関数取得
		xButtonCallbackFunc = func;

		OnOpen( anime );
	}

	/// <summary>
	/// Hides the menu, turns UI event notification back on and sets CLOSE, which the caller sees on
	/// its next OnUpdate poll.
	/// </summary>
	protected override void CloseAnimeEnd()
	{
		// メニューを非表示にする
		menuRoot.SetActive( false );
		UIManager.SetEventNotification( true );
		menuState = STATE.CLOSE;

		DeactiveMenu();
	}
}

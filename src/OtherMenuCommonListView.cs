/*
 * Builds a vertical scrolling menu with one button per system message ID, then runs it through a
 * state machine shared with the base class. The three-argument OnCreate overload creates the
 * roots, title, scroll list, buttons and back button, and leaves the menu hidden in START. The
 * first OnUpdate opens it with no animation, which moves it straight to NORMAL. While NORMAL,
 * button presses are passed to the caller's delegate with the row index. The back button closes
 * the menu, after which OnUpdate returns CLOSE.
 */
using UnityEngine;

/// <summary>
/// その他—シンプルリストビュー
/// </summary>
public class OtherMenuCommonListView : OtherMenuUIBase
{
	/// <summary>
	/// Lists with this many items or fewer have scrolling and the scrollbar switched off in
	/// CheckListScroll.
	/// </summary>
	private const int MAX_DISP_NUM = 5;		// 最大表示数
    //========================================================================
    // デリゲート
    //========================================================================
    public delegate void CommonListViewCallbackFunc( ushort index );

	// リスト選択時のコールバック関数
	protected CommonListViewCallbackFunc callbackFunc;

	private UIScrollList scrollList = null;

	//========================================================================
	// メソッド
	//========================================================================
	
	// OnCreate (メニューは作成時にこれを呼んで作る)
	public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_FRONT )
	{
		// Only logs; a usable list needs the overload that takes message IDs and a callback.
		Debug.Log( " ERROR!! " )  ;

    }

	public void OnCreate( string title, E_SYS_MSG[] eMsgID, CommonListViewCallbackFunc func, UILayer lyr = UILayer.LAYER_FRONT )
	{
		// すでにMenuRootが作られていたら消す
		if( menuRoot != null ) {
			Destroy( menuRoot );
		}

		// プットセッティング
		DecidePutInfo(title, lyr);
		// DecidePutInfo named this root after the title, and renaming it here leaves animeRoot
		// still named with the title plus "AnimeRoot".
		menuRoot.name = "OtherMenuTutorialRoot";

		// コールバック設定
		this.callbackFunc = func;

		// 背景スプライトを画面中央に作成
		UILayoutSprite mainSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "etc_bg", 0, 0 );
		mainSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject backGround = UIManager.Instance.CreateSprite( mainSprite );
		// Moves menuRoot beside the background and resets it to zero position and unit scale,
		// replacing the centred transform DecidePutInfo gave it; the defPos and defScl recorded
		// there are not updated.
		menuRoot.transform.parent = backGround.transform.parent;
		menuRoot.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		menuRoot.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		// spriteの子にしないと表示順が先使用になる
		UIManager.RelateParentChild( menuRoot, backGround, false );

		// タイトルプレート作成
		int plateX = 62;
		int plateY = 99;
		UILayoutSprite titleSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_title_base", plateX, plateY, true );
		titleSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject go = UIManager.Instance.CreateSprite( titleSprite );
		UIManager.RelateParentChild( menuRoot, go, false );

		// タイトルメッセージを作成
		int strX = 270;
		int strY = 124;
		UILayoutLabel label = new UILayoutLabel( UILayer.LAYER_MIDDLE, title, 24, strX, strY, UILabelEffect.OUTLINE );
		GameObject gl = UIManager.Instance.CreateLabel( label );
		UIManager.RelateParentChild( menuRoot, gl, false );

		// ScrollList の生成
		int ListXsize = 450;
		int ListYsize = 108;
		int ScrollListposX = 30;
		int ScrollListposY = 230;
		// 450 + 40 + 30 gives a width of 520, so the centre passed below lands at 30 + 260 = 290
		// across and 230 + 315 = 545 down.
		int ScrollListWidth = ListXsize + 40 + 30;
		int ScrollListHeight = 630;

		UILayoutScrollList layout = new UILayoutScrollList( UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, ScrollListposX + ScrollListWidth / 2, ScrollListposY + ScrollListHeight / 2, ScrollListWidth, ScrollListHeight, ListXsize, ListYsize, false, -13, false, true );

		GameObject ScrollListGameObj = UIManager.Instance.CreateScrollList( layout );
		scrollList = ScrollListGameObj.GetComponent<UIScrollList>();
		// ScrollListを親子付け
		UIManager.RelateParentChild( animeRoot, ScrollListGameObj, false );

		int num = eMsgID.Length;

		for( int i = 0;i < num;i ++ ) {
			// ボタン位置
			int xBtnSize = 404;
			int yBtnSize = 108; 
			int px = 76;
			// Rows are 106 apart; row 2 has py 442, so its button centre is (76 + 202, 442 + 54) =
			// (278, 496).
			int py = 230 + i * 106;
			GameObject goBtn = null;
			// This string must match the CallbackButton method name below, because presses reach
			// it by name on this component's game object.
			string btnCallbackFunc = "CallbackButton";
			UILayoutButton layButton = new UILayoutButton( UILayer.LAYER_MIDDLE, "com_btn_00_00", gameObject, btnCallbackFunc, px + xBtnSize / 2, py + yBtnSize / 2, xBtnSize, yBtnSize, E_SE.CMN_CHOICE );
			layButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			layButton.EffectType = UIButtonEffect.EffectType.START;
			goBtn = UIManager.Instance.CreateButton(layButton);
			goBtn.name = i.ToString();
			UIManager.RelateParentChild( animeRoot, goBtn, false );

			int btnStrX = 0;
			int btnStrY = 0 - 2;
            string btnStr = SysMsgManager.GetMsg( eMsgID[i] );
			int btnStrSize = 28;
			UILayoutLabel btnLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE, btnStr, btnStrSize, btnStrX, btnStrY );
			btnLabel.uiPivot = UIWidget.Pivot.Center;
			UIManager.Instance.CreateLabel( btnLabel, goBtn );


			int markerX = - (xBtnSize / 2) + 4;
			int markerY = 0;

			// 選択インジケーター
			UILayoutSprite MarkerSprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "etc_mrk_menu_04", markerX, markerY );
			MarkerSprite.uiPivot = UIWidget.Pivot.Center;
			UIManager.Instance.CreateSprite( MarkerSprite, goBtn );


			// The row index travels with the button, so CallbackButton can report it without
			// parsing the object name.
			OtherMenuTutorialBtnIndex btnIndex = goBtn.AddComponent<OtherMenuTutorialBtnIndex>();
			btnIndex.Index = (ushort)i;

            scrollList.AddItem(goBtn);
		}
		scrollList.DispStart();

		CheckListScroll(num);
		// 戻るボタンを作成
		CreateBackBtn( "OnClickedBackButton", menuRoot );

		// Stays hidden in START until OnUpdate calls OnOpen, which reactivates it.
		menuRoot.SetActive( false );
		menuState = STATE.START;
	}

	// ListViewにドラッグ拡大縮小操作禁止させるため[表示項目数/5]
	private void CheckListScroll(int ListNum)
    {
		// Example: three items disable the scroll view and hide both scrollbar sprites, while six
		// items leave everything active.
		if (ListNum <= MAX_DISP_NUM)
		{
			UnityEngine.Transform ScrollViewtransform = scrollList.transform.FindChild("ListView").FindChild("ScrollView");
			if (ScrollViewtransform != null)
			{
				UIScrollView scrollView = ScrollViewtransform.GetComponent<UIScrollView>();
				scrollView.enabled = false;
			}

			UnityEngine.Transform Backgroundtransform = scrollList.transform.FindChild("scrollbar").FindChild("Background");
			UISprite Backgroundsprite = Backgroundtransform.gameObject.GetComponent<UISprite>();
			Backgroundsprite.gameObject.SetActive(false);

			UnityEngine.Transform Foregroundtransform = scrollList.transform.FindChild("scrollbar").FindChild("Foreground");
			UISprite Foregroundsprite = Foregroundtransform.gameObject.GetComponent<UISprite>();
			Foregroundsprite.gameObject.SetActive(false);
		}
	}

	// 戻るボタン
	private void OnClickedBackButton()
	{
		// Ignored while opening, closing or parked in START, so a second press during the close
		// cannot call OnClose again.
		if( menuState == STATE.NORMAL )
		{
			OnClose();
		}
	}


	private void CallbackButton( GameObject obj )
	{
		OtherMenuTutorialBtnIndex btnIndex = obj.GetComponent<OtherMenuTutorialBtnIndex>();
		ushort index = btnIndex.Index;

		// 選択されたときのコールバック
		if( menuState == STATE.NORMAL ) {
			if( callbackFunc != null ) {
				callbackFunc( index );
			}
		}
	}


	/// <summary>
	/// Clearing the delegate stops callbacks into the caller after the tree is destroyed.
	/// </summary>
	public override void DeactiveMenu()
	{
		menuState = STATE.START;
		Destroy( menuRoot );
		menuRoot = null;
		callbackFunc = null;
	}


	private void CallbackFunc( ConfirmDialog.E_BTN btn )
	{

	}

	/// <summary>
	/// Passing false parks the menu in START, so the next OnUpdate runs OnOpen and brings it back
	/// to NORMAL with menuRoot active again.
	/// </summary>
	public void SetMenuRootActive( bool b )
	{
		if( menuRoot != null ) {
			menuRoot.SetActive( b );
		}
		if( b ) {
			menuState = STATE.NORMAL;
		} else {
			menuState = STATE.START;
		}
	}

    //------------------------------------------------------------------------
    //------------------------------------------------------------------------
    // アニメ関連
	/// <summary>
	/// メニューを閉じるアニメの終わりのコールバック
	/// </summary>
	protected override void CloseAnimeEnd()
	{
		// アニメが終わったら戻す
		UIManager.SetEventNotification( true );

		// Unlike the base version, this leaves menuRoot visible; hiding it is left to DeactiveMenu
		// or SetMenuRootActive.
		menuState = STATE.CLOSE;
	}

    //------------------------------------------------------------------------
    //------------------------------------------------------------------------
    // メインメソッド
    //------------------------------------------------------------------------
    /// <summary>
    /// 毎フレームの更新処理
    /// </summary>
	public MenuBase.RETCODE OnUpdate()
	{
		// Returns START in every state but CLOSE; unlike the base OnUpdate, CLOSE does not call
		// DeactiveMenu here, so tearing the menu down is left to the caller.
		MenuBase.RETCODE ret = MenuBase.RETCODE.START;
		switch( menuState )
		{
		case STATE.START:
			// OnOpen with START finishes at once through OpenAnimeEnd, so the state is NORMAL when
			// this call returns.
			OnOpen(ANIME.START);
			break;
		case STATE.NORMAL:
			break;
		case STATE.CLOSE:
			ret = MenuBase.RETCODE.CLOSE;
			break;
		default:
			break;
		}
		return ret;
	}


}

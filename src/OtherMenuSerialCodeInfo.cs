/*
 * Builds and runs a screen that shows the serial code and time stored for one chapter, with a
 * detail button that opens a web view for that chapter and a back button. The int overload of
 * OnCreate builds all the sprites and labels, stores the chapter ID, hides the root and sets the
 * state to START. OnUpdate then drives the state: START calls OnOpen, and CLOSE, which
 * CloseAnimeEnd sets, makes OnUpdate return RETCODE.CLOSE. The back button only starts closing in
 * NORMAL, and the detail button stays hidden while its web view is open.
 */
using UnityEngine;

/// <summary>
/// シリアルコード情報
/// </summary>
public class OtherMenuSerialCodeInfo : OtherMenuUIBase
{
    protected GameObject bgMsk = null;

    // 超極の詳細ボタン用ゲームオブジェクト
    private GameObject objDetailBtn = null;
    
    //シリアルコード_チャプターID
    private int nChapterID = -1;

    /// <summary>
    /// Used as the fill of both heading labels, while colorCodeOutline is passed in as their
    /// outline color.
    /// </summary>
    private Color colorCode = new Color(1.0f, 192.0f/255.0f, 0.0f, 1.0f); // コードの文字の色
    private Color colorCodeOutline = new Color(63.0f / 255.0f, 53.0f / 255.0f, 48.0f / 255.0f, 1.0f); // コードの文字の枠線の色
    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="title">タイトル</param>
    public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_REAR )
    {
        // This overload builds nothing and leaves the state unchanged, so the screen only appears
        // when the int overload below is called.
        Debug.Log("Do not use this function.");
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="nID">チャプターID</param>
    /// <param name="title">タイトル</param>
    public void OnCreate( int nID, string title , UILayer lyr = UILayer.LAYER_REAR )
    {
        // 表示位置の取得
        this.DecidePutInfo(title, lyr);

        // 背景用スプライトの生成
        {
            this.menuRoot.name = "OtherMenuSerialCodeInfoRoot";

            // 選択されたチャプター情報
            this.nChapterID = nID;

            //背景を生成
            UILayoutSprite rootBgLyt = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false);
            // A TopLeft pivot with position 0,0 puts the background's corner at the layout origin.
            rootBgLyt.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject objRootBg = UIManager.Instance.CreateSprite(rootBgLyt, null);

            // ゲームの親子付け
            this.menuRoot.transform.parent = objRootBg.transform.parent;
            // The root takes the background's former parent and is reset to zero position and unit
            // scale, so the background reattached under it next keeps its place in the hierarchy.
            this.menuRoot.transform.localPosition = new Vector3(0, 0, 0);     // 位置
            this.menuRoot.transform.localScale = new Vector3(1, 1, 1);       // 拡大

            UIManager.RelateParentChild(this.menuRoot, objRootBg, false);
        }
        
        //上部枠
        {
            int nCx		= 62;		
            int nCy		= 99;
            
            UILayoutSprite _ArticleBaseLyt = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", nCx, nCy, true);
            _ArticleBaseLyt.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject _ArticleBaseObj = UIManager.Instance.CreateSprite(_ArticleBaseLyt, null);
            UIManager.RelateParentChild(this.menuRoot, _ArticleBaseObj, false);
        }
        
        //記事タイトル
        {
            int nCx		= 270;		
            int nCy		= 124;

            // The chapter ID is zero based, so the format gets nChapterID + 1, and chapter 0 shows
            // as 1.
            UILayoutLabel articleButtonLyt = new UILayoutLabel(UILayer.LAYER_MIDDLE, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.CMD_KIWAMI_CONDITIONS_1), nChapterID + 1), 24, nCx, nCy, UILabelEffect.OUTLINE, Color.white);
            GameObject articleButtonObj = UIManager.Instance.CreateLabel(articleButtonLyt, null);
            UIManager.RelateParentChild(this.menuRoot, articleButtonObj, false);
        }
        
        // 背景
        {
            // Positions are centers, found as the top-left corner plus half the size: 16 + 254 =
            // 270 and 173 + 122 = 295, since 245/2 truncates to 122.
            int nCx		= 16+(508/2);
            int nCy		= 173+(245/2);
            int nCw		= 508;
            int nCh		= 245;
            
            UILayoutSprite objBaseLyt = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", nCx, nCy, nCw, nCh, true);
            GameObject objBaseObj = UIManager.Instance.CreateSprite(objBaseLyt, null, UISprite.Type.Sliced);
            // The title frame and title above go under menuRoot, while this panel and the rest of
            // the content go under animeRoot.
            UIManager.RelateParentChild(this.animeRoot, objBaseObj, false);
        }

        // シリアルコード上の背景
        {
            int nCx		= 66+(408/2);
            int nCy		= 238+(44/2);
            int nCw		= 408;
            int nCh		= 44;

            UILayoutSprite _PlayerNameBaseLyt = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_textarea_1", nCx, nCy, nCw, nCh, true);
            GameObject _PlayerNameBaseObj = UIManager.Instance.CreateSprite( _PlayerNameBaseLyt, null, UISprite.Type.Sliced );
            UIManager.RelateParentChild(this.animeRoot, _PlayerNameBaseObj, false);
        }

        // シリアルコード下の背景
        {
            
            int nCx		= 66+(408/2);
            // Same box as the upper one, moved 90 pixels down, from 238 to 328.
            int nCy		= 328+(44/2);
            int nCw		= 408;
            int nCh		= 44;

            UILayoutSprite _PlayerNameBaseLyt = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_textarea_1", nCx, nCy, nCw, nCh, true);
            GameObject _PlayerNameBaseObj = UIManager.Instance.CreateSprite( _PlayerNameBaseLyt, null, UISprite.Type.Sliced );
            UIManager.RelateParentChild(this.animeRoot, _PlayerNameBaseObj, false);
        }

        // Shared outline offset for both heading labels below.
        Vector2 uiuv = new Vector2(0.8f, 0.8f);

        // シリアルコード上
        {
            // The center x works out to 160 + 14 + 96 = 270, the same as the panel, title, value
            // labels and detail button.
            int nCx     = 160 + 14 + (192/2);
            int nCy     = 196 + 12 + (24/2);
            int nCw     = 192;
            int nCh     = 24;

            string strMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SERIAL_KIWAMI_PRODUCTCODE);

            // The outline color goes into the layout, then the fill color and outline distance are
            // set on the created UILabel.
            UILayoutLabel _FieldNumberLabelLyt = new UILayoutLabel(UILayer.LAYER_FRONT, strMsg, 24, nCx, nCy, nCw, nCh, UILabelEffect.OUTLINE, colorCodeOutline);
            _FieldNumberLabelLyt.uiPivot = UIWidget.Pivot.Center;
            GameObject _dispSerialKeyObj = UIManager.Instance.CreateLabel(_FieldNumberLabelLyt , null);
            UILabel label = _dispSerialKeyObj.GetComponent<UILabel>();
            label.color = colorCode;
            label.effectDistance = uiuv;
            UIManager.RelateParentChild(this.animeRoot, _dispSerialKeyObj, false);
        }
        
        // シリアルコード下
        {
            int nCx     = 160 + 14 + (192/2);
            int nCy     = 287 + 12 + (24/2);
            int nCw     = 192;
            int nCh     = 24;

            string strMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SERIAL_KIWAMI_LIMIT);

            UILayoutLabel _FieldNumberLabelLyt = new UILayoutLabel(UILayer.LAYER_FRONT, strMsg, 24, nCx, nCy, nCw, nCh, UILabelEffect.OUTLINE, colorCodeOutline);
            _FieldNumberLabelLyt.uiPivot = UIWidget.Pivot.Center;
            GameObject _dispSerialKeyObj = UIManager.Instance.CreateLabel(_FieldNumberLabelLyt , null);
            UILabel label = _dispSerialKeyObj.GetComponent<UILabel>();
            label.color = colorCode;
            label.effectDistance = uiuv;
            UIManager.RelateParentChild(this.animeRoot, _dispSerialKeyObj, false);
        }

        // シリアルコード上の値
        {
            int nCx     = 66 + 12 + (384/2);
            // 238 + 10 + 12 = 260 puts the value on the vertical center of the upper box, which
            // spans 238 to 282.
            int nCy     = 238 + 10 + (24/2);
            int nCw     = 384;
            int nCh     = 24;

            // Reads the code stored for this chapter from the player data; this value label has no
            // outline and is drawn black over its text box.
            string strMsg = DataManager.GetVPlayer().SerialCode(nChapterID);

            UILayoutLabel _FieldNumberLabelLyt = new UILayoutLabel(UILayer.LAYER_FRONT, strMsg, 24, nCx, nCy, nCw, nCh);
            _FieldNumberLabelLyt.uiPivot = UIWidget.Pivot.Center;
            GameObject _dispSerialKeyObj = UIManager.Instance.CreateLabel(_FieldNumberLabelLyt , null);
            UILabel uilbl = _dispSerialKeyObj.GetComponent<UILabel>();
            uilbl.color = Color.black;
            UIManager.RelateParentChild(this.animeRoot, _dispSerialKeyObj, false);
        }
        
        // シリアルコード下の値
        {
            int nCx     = 66 + 12 + (384/2);
            // 328 + 10 + 12 = 350 centers the value in the lower box, which spans 328 to 372.
            int nCy     = 328 + 10 + (24/2);
            int nCw     = 384;
            int nCh     = 24;

            // The stored time is shown as year/month/day hour:minute.
            string strMsg = DataManager.GetVPlayer().SerialTime(nChapterID).ToString("yyyy/MM/dd HH:mm");

            UILayoutLabel _FieldNumberLabelLyt = new UILayoutLabel(UILayer.LAYER_FRONT, strMsg, 24, nCx, nCy, nCw, nCh);
            _FieldNumberLabelLyt.uiPivot = UIWidget.Pivot.Center;
            GameObject _dispSerialKeyObj = UIManager.Instance.CreateLabel(_FieldNumberLabelLyt , null);
            UILabel uilbl = _dispSerialKeyObj.GetComponent<UILabel>();
            uilbl.color = Color.black;
            UIManager.RelateParentChild(this.animeRoot, _dispSerialKeyObj, false);
        }

        // 詳細リンクボタン
        {
            int nCx		= 162 + (216/2);
            int nCy		= 460 + (64/2);
            int nCw		= 216;
            int nCh		= 64;

            GameObject objDetailLink = null;
            // Clicks call OnClickedDetail on this component by name and play the common choice
            // sound; the sprite comes from the common atlas set on the next line.
            UILayoutButton _ArticleButtonLyt = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", base.gameObject, "OnClickedDetail", nCx, nCy, nCw, nCh, E_SE.CMN_CHOICE, string.Empty);
            _ArticleButtonLyt.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
            objDetailLink = UIManager.Instance.CreateButton(_ArticleButtonLyt, null, UISprite.Type.Sliced);
            // Kept in a field so OnClickedDetail and RestoreDetailBtn can hide and show it.
            objDetailBtn = objDetailLink;
            UIManager.RelateParentChild(this.animeRoot, objDetailLink, false);
            
            // The caption is created as a child of the button, so 0,0 places it relative to the
            // button.
            nCx 		= 0;
            nCy 		= 0;
            
            string strMsg = SysMsgManager.GetMsg(E_SYS_MSG.BTN_KIWAMI_PRESNT);
            int nFontSize = 28;
            
            //ラベル項目を設定
            UILayoutLabel _ArticleButtonLabelLyt = new UILayoutLabel(UILayer.LAYER_MIDDLE, strMsg, nFontSize, nCx, nCy, UILabelEffect.OUTLINE, Color.black);
            _ArticleButtonLabelLyt.uiPivot = UIWidget.Pivot.Center;
            GameObject _ArticleButtonLabelObj = UIManager.Instance.CreateLabel(_ArticleButtonLabelLyt, objDetailLink);
            UILabel uilbl = _ArticleButtonLabelObj.GetComponent<UILabel>();
            uilbl.color = Color.white;
        }

        //戻るボタン
        this.CreateBackBtn("OnClickedBackButton", this.menuRoot);
        
        //メニュー初期化
        this.menuRoot.SetActive(false);
        
        // The hidden root plus the START state mean nothing shows until the first OnUpdate calls
        // OnOpen.
        this.menuState	= STATE.START;
    }

    /// <summary>
    /// 詳細ボタンを押したら実行される関数
    /// </summary>
    private void OnClickedDetail()
    {
        // The activeSelf check keeps a second dialog from opening while the button is hidden for
        // an open one.
        if (objDetailBtn.activeSelf) {
            // The chapter ID is passed as uint to pick the page for this chapter.
            string _url = WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_KIWAMI, (uint)nChapterID);
            // RestoreDetailBtn is passed as both callbacks, so the button comes back through
            // either one.
            UIManager.Instance.CreateWebViewDialog(_url, SysMsgManager.GetMsg(E_SYS_MSG.BTN_KIWAMI_PRESNT), RestoreDetailBtn, RestoreDetailBtn);
                
            // 詳細ボタンを使用不可能にする
            objDetailBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 詳細ボタンを元に戻す関数
    /// </summary>
    private void RestoreDetailBtn()
    {
        objDetailBtn.SetActive(true);
    }

    /// <summary>
    /// 戻るボタンを押したら実行される関数
    /// </summary>
    private void OnClickedBackButton()
    {
        // Presses in any state other than NORMAL are ignored.
        if ( this.menuState	== STATE.NORMAL ) {
            // Passes CloseAnimeEnd by name together with ANIME.INVALID.
            OnClose(ANIME.INVALID, "CloseAnimeEnd");
        }
    }

    /// <summary>
    /// メニューを非表示
    /// </summary>
    public override void DeactiveMenu() 
    {
        // Going back to START makes the next OnUpdate call OnOpen again.
        this.menuState = STATE.START;
        this.menuRoot.SetActive(false);
    }

    /// <summary>
    /// Close
    /// </summary>
    protected override void CloseAnimeEnd()
    {
        // Turns event notification back on before the state moves to CLOSE.
        UIManager.SetEventNotification( true );
        
        // From here on OnUpdate returns RETCODE.CLOSE.
        this.menuState	= STATE.CLOSE;
    }

	private void OnDestroy()
	{
		// Destruction goes through the same close call as the back button, but without its state
		// check.
		this.OnClose(ANIME.INVALID, "CloseAnimeEnd");
	}
	
    /// <summary>
    /// 毎フレーム処理
    /// </summary>
    public RETCODE OnUpdate()
    {
        // START is returned for both the START and NORMAL states; only CLOSE changes it.
        RETCODE Ret = RETCODE.START;
        
        switch (this.menuState)
        {
        case STATE.START:
            // Called on every frame for as long as the state stays START.
            this.OnOpen(ANIME.START);
            break;
            
        case STATE.NORMAL:
            break;
            
        case STATE.CLOSE:
            Ret	= RETCODE.CLOSE;
            break;
        default:
            break;
        }
        
        return Ret;
    }
}

/*
 * Builds and shows a modal dialog for a serial code earned as a reward. The dialog shows the
 * reason it was earned, a downloaded banner, the title, the code, its expiry and the terms text.
 * CreateUI is the entry point. With an empty code it shows only a confirm dialog saying stock has
 * run out, and calls back when that dialog is answered. Otherwise DecidePutInfo first creates
 * menuRoot and animeRoot, every Create* method parents its widgets under one of them, and the
 * spread-open animation, a ticker-tape effect and a sound follow. The owner must call OnUpdate
 * every frame so that a CLOSE menu state tears the dialog down and runs the callback.
 */
using UnityEngine;
using System.Collections;

// シリアルコードのダイアログ
public class ShowSerialCode : MenuBase
{
	/// <summary>
	/// Signature of the owner's callback, run after the stock-out confirm dialog is answered or
	/// when the menu is deactivated.
	/// </summary>
	public delegate void FinishSerialCodeCallbackFunc();
	/// <summary>
	/// Row ID into the serial info table, cast to int for the title, end time and banner URL
	/// lookups.
	/// </summary>
	private uint serialInfoID;
    private FinishSerialCodeCallbackFunc callbackFunc;
    /// <summary>
    /// Banner downloaded by SerialCodeBannerDL; this component owns it and destroys it on a failed
    /// download or in OnDestroy.
    /// </summary>
    private Texture2D bannerTexture;

    /// <summary>
    /// Every widget of this dialog goes on the middle UI layer.
    /// </summary>
    private UILayer layer = UILayer.LAYER_MIDDLE;

    // 獲得理由
    private string strReason = string.Empty;
    // シリアルコード
    private string serialCode = string.Empty;

    /// <summary>
    /// A null func is allowed; both callback sites check it before calling.
    /// </summary>
    public void CreateUI(uint _serialID, string _strReason, string _serialCode, FinishSerialCodeCallbackFunc func = null)
    {
        callbackFunc = func;
        serialInfoID = _serialID;
        strReason = _strReason;
        serialCode = _serialCode;

        // A null or empty code means no code could be issued, so none of the dialog widgets,
        // animation, effect or sound are created.
        if (string.IsNullOrEmpty(serialCode))
        {
            // 在庫使い果たし中表示
            var msg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SERIAL_CAUTION_RUNNINGOUT);
            UIManager.Instance.CreateConfirmDialog(msg, FinishNonExsitSerialCodeDialog);
        }
        else
        {
            // Must run before the Create* calls, since they all parent to menuRoot or animeRoot,
            // which this creates.
            DecidePutInfo(string.Empty, layer);
            CreateMask();
            CreateBase();
            CreateTitle();
            CreateObtainReason();
            CreateSerialCodeDetail();
            CreateExplain();
            CreateConfirmBtn();

            OnOpen(ANIME.SPREAD);

            // Centres the effect at half the image width and half the image height.
            var effPosX = UIManager.Instance.ImageWidth / 2;
            var effPosY = UIManager.Instance.ImageHeight / 2;
			var reqParam = new EffectRequestParam(EffectID.EFF_CMN_TICKER_TAPE, effPosX, effPosY);
			EffectManager.Instance.RequestEffect(reqParam);

			// Level-up sound at half volume.
			SoundManager.Instance.PlaySE(E_SE.ETC_LVUP, 0.5f);
        }
    }

    // シリアルコードが存在しない場合の確認ダイアログ返答
    private void FinishNonExsitSerialCodeDialog(ConfirmDialog.E_BTN btn)
    {
        // The callback is optional, so a dialog opened without one simply ends here.
        if (callbackFunc != null)
        {
            callbackFunc();
        }
    }

    // 背景マスター生成
    private void CreateMask()
    {
        // 座標指定用
        var basePosX = UIManager.Instance.ImageWidth / 2;
        var basePosY = UIManager.Instance.ImageHeight / 2;

        // サイズ指定用
        var pxWidth = UIManager.Instance.ImageWidth * 2;
        // The size is twice the image size, centred on the screen, so the black mask overhangs
        // every screen edge.
        var pxHeight = UIManager.Instance.ImageHeight * 2;
		var sprBack = new UILayoutActiveSprite(layer, "fadeMask",
		                                       basePosX, basePosY,
		                                       pxWidth, pxHeight);

		sprBack.uiAtlas = UIManager.Instance.UICommonAtlas;
		
		var obj = UIManager.Instance.CreateActiveSprite(sprBack);
		var spr = obj.GetComponent<UISprite>();
		spr.color = Color.black;
		// DisableMaskAlpha sets how much the black sheet dims whatever lies behind the dialog.
		spr.alpha = UIManager.Instance.DisableMaskAlpha;
		
		// The mask goes under menuRoot, not under animeRoot, the root this code sets up for
		// animation.
		UIManager.RelateParentChild(menuRoot, obj, false);
    }
    
    // ベース生成
    private void CreateBase()
    {
        var basePosX = 270;
        var basePosY = 480;
        var pxWidth = 510;
        var pxHeight = 678;
        // The window frame is 510x678, centred at (270,480); the parts after it are placed inside
        // it by absolute coordinates.
        var layoutSpr = new UILayoutSprite(layer, "com_win_hanyou", basePosX, basePosY, pxWidth, pxHeight, true);
        var obj = UIManager.Instance.CreateSprite(layoutSpr);

        UIManager.RelateParentChild(animeRoot, obj, false);
    }

    // タイトル生成
    private void CreateTitle()
    {
        // タイトル
        int titleDetailBasePosX = 36;
        int titleDetailBasePosY = 166;
        int titleDetailSizeX = 466;
        int titleDetailSizeY = 44;
        UILayoutSprite sprTitle = new UILayoutSprite(layer, "com_win_hanyou_midasi",
                                                     titleDetailBasePosX, titleDetailBasePosY,
                                                     titleDetailSizeX, titleDetailSizeY, true);
        // A TopLeft pivot makes the given position the sprite's top-left corner, matching the
        // left-edge coordinates used here.
        sprTitle.uiPivot = UIWidget.Pivot.TopLeft;

        var objTitleBase = UIManager.Instance.CreateSprite(sprTitle);

        UIManager.RelateParentChild(animeRoot, objTitleBase, false);

        // タイトル
        const int TITLE_POS_X = 174;
        const int TITLE_POS_Y = 168;
        const int TITLE_WIDTH = 192;
        const int TITLE_HEIGHT = 40;
        var sprTitleParam = new UILayoutSprite(layer, "com_prt_caption_reward_s_01",
                                               TITLE_POS_X, TITLE_POS_Y,
                                               TITLE_WIDTH, TITLE_HEIGHT,
                                               true);
        sprTitleParam.uiPivot = UIWidget.Pivot.TopLeft;

        // The caption image is drawn as a Simple sprite.
        var objTitle = UIManager.Instance.CreateSprite(sprTitleParam, null, UISprite.Type.Simple);

        UIManager.RelateParentChild(animeRoot, objTitle, false);
    }


    private void CreateObtainReason()
    {
        // Wraps the reason text into labels, 28 wide at font size 24, from the top-left point
        // (66,222), and moves each label under animeRoot.
        var posX = 66;    // 基準位置：左上
        var posY = 222;
        var width = 28;
        var fontSize = 24;

        var labels = UIManager.Instance.CreateMultiColumnString(layer, strReason, fontSize, posX, posY, width);
        for (int i = 0; i < labels.Length; i++)
        {
			UIManager.RelateParentChild(animeRoot, labels[i].gameObject, false);
        }
    }

    // 認証番号生成
    private void CreateSerialCodeDetail()
    {
        // Builds the inner panel: the base, the banner placeholder, the title lines, the code and
        // the expiry line.
        CreateDetailBase();
		CreateDetailSerialBanner();
        CreateDetailTitle();
        CreateDetailSerialCode();
        CreateDetailLimitTime();
    }

    // 認証番号のベース
    private void CreateDetailBase()
    {
        // 座標
        int basePosX = 46;
        int basePosY = 312;
        // サイズ
        int sizeX = 444;
        int sizeY = 244;

        UILayoutSprite sprBase = new UILayoutSprite(layer, "com_win_sub",
                                                     basePosX, basePosY,
                                                     sizeX, sizeY, true);
        sprBase.uiPivot = UIWidget.Pivot.TopLeft;
        
        var obj = UIManager.Instance.CreateSprite(sprBase);
        
        UIManager.RelateParentChild(animeRoot, obj, false);
    }
    
    // 認証番号タイトル生成
    private void CreateDetailTitle()
    {
        // ラベル生成時の座標
        int posX = 270; // 基準位置：上部中央
        int posY = 462;
        int lineHeight = 22;
        // The serial's title is formatted into a system message, and each newline-separated line
        // becomes its own label 22 px lower; two lines land at y 462 and 484.
        var title = DataManager.GetArraySerialInfo().GetTitle((int)serialInfoID);
        var str = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SERIAL_RENDO), title);
        var lines = str.Split('\n');

        for (int i = 0; i < lines.Length; i++)
        {
            UILayoutLabel layaout = new UILayoutLabel(layer, lines[i], 20, posX, posY + lineHeight * i);
            var obj = UIManager.Instance.CreateLabel(layaout);
            var lbl = obj.GetComponent<UILabel>();
            lbl.color = UIManager.Instance.defaultBlack;

            UIManager.RelateParentChild(animeRoot, obj, false);
        }
    }

    // 認証番号生成
    private void CreateDetailSerialCode()
    {
        // ラベル生成時の座標
        int posX = 270; // 基準位置：上部中央
        int posY = 506;

        // The code itself is shown as plain text at font size 20, centred at y 506.
        UILayoutLabel layaout = new UILayoutLabel(layer, serialCode, 20, posX, posY);
        var obj = UIManager.Instance.CreateLabel(layaout);
        var lbl = obj.GetComponent<UILabel>();
        lbl.color = UIManager.Instance.defaultBlack;
        
        UIManager.RelateParentChild(animeRoot, obj, false);
    }

    // 有効期限生成
    private void CreateDetailLimitTime()
    {
        // ラベル生成時の座標
        int posX = 270; // 基準位置：上部中央
        int posY = 528;
        // The end time from the serial table is inserted into the expiry message.
        var time = DataManager.GetArraySerialInfo().GetEndTime((int)serialInfoID);
        UILayoutLabel layaout = new UILayoutLabel(layer, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HOUSYU_SUBTICHKET_YUKOKIGEN), time), 20, posX, posY);
        var obj = UIManager.Instance.CreateLabel(layaout);
        var lbl = obj.GetComponent<UILabel>();
        lbl.color = UIManager.Instance.defaultBlack;

        UIManager.RelateParentChild(animeRoot, obj, false);
    }
	
	/// <summary>
	/// シリアルバナー画像の生成
	/// </summary>
	private void CreateDetailSerialBanner()
	{
		// Creates an invisible placeholder texture widget that the coroutine later fills with the
		// banner or destroys; until then it shows the atlas cropped to fadeMask.
		UIAtlas atlas = UIManager.Instance.UICommonAtlas;
		var tex = atlas.texture;
		int texWidth = tex.width;
		int texHeight = tex.height;
		
		var mask_sprData = atlas.GetSprite("fadeMask");
		// If fadeMask is missing from the atlas, the rect stays as the whole texture and an error
		// is logged.
		Rect uvRect = new Rect(0, 0, 1, 1);
		if(mask_sprData != null)
		{
			// UV値計算
			var texUSize = (float)mask_sprData.width / texWidth;
			var texVSize = (float)mask_sprData.height / texHeight;
			
			var coordOfU = (float)mask_sprData.x / texWidth;
			var coordOfV = 1.0f - (float)mask_sprData.y / texHeight - texVSize;
			uvRect = new Rect(coordOfU, coordOfV, texUSize, texVSize);
		}
		else
		{
			Debug.LogError("sprite data is null");
		}

		// The banner area is 408x100 at (66,328), inside the detail base that starts at (46,312).
		var fixSprRect = new RECTS16((short)66, (short)328, (short)408, (short)100);
		
		var posX = (int)fixSprRect.x;
		var posY = (int)fixSprRect.y;
		var width = (int)fixSprRect.w;
		var height = (int)fixSprRect.h;
		var pivot = UIWidget.Pivot.TopLeft;
		
		var param = new UILayoutTexture(layer, tex, posX, posY, width, height, uvRect);
		param.uiPivot = pivot;

		var obj = UIManager.Instance.CreateTexture(param, null, false);
		obj.name = "SerialCodeBanner";
		var uiTex = obj.GetComponent<UITexture>();
		// Kept fully transparent until a download succeeds.
		uiTex.alpha = 0.0f;

		UIManager.RelateParentChild(animeRoot, obj, false);

		// The widget is handed to the coroutine so it can reveal or remove it.
		StartCoroutine(SerialCodeBannerDL(uiTex));
	}

	/// <summary>
	/// Builds the banner URL as TQNetManager.HTML plus the table's banner path, and skips the
	/// request when that path is empty.
	/// </summary>
	private IEnumerator SerialCodeBannerDL(UITexture tex)
	{
		string urlRoot = TQNetManager.HTML;
		string bannerURL = DataManager.GetArraySerialInfo().GetBannerURL((int)serialInfoID);
		string url = urlRoot + bannerURL;
		bool isURLValid = !string.IsNullOrEmpty(bannerURL);

		Debug.Log(string.Format("SerialCode banner URL is {0}", url));

		if(isURLValid)
		{
			using(WWW www  = new WWW(url))
			{
				// Polls once per frame, and leaves the loop early if an error is reported before
				// the request is done.
				while(www.isDone != true)
				{
					if(string.IsNullOrEmpty(www.error) != true)
					{
						Debug.LogError(www.error);
						break;
					}
					yield return null;
				}

				// A 1x1 texture is enough, because LoadImageIntoTexture resizes it to the
				// downloaded image.
				bannerTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);

				if(string.IsNullOrEmpty(www.error))
				{
					www.LoadImageIntoTexture(bannerTexture);

					tex.alpha = 1.0f;
					tex.mainTexture = bannerTexture;
					// The placeholder was cropped to fadeMask, so the UV rect is reset to show the
					// whole banner, and a white colour applies no tint.
					tex.uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
					tex.color = Color.white;
				}
				else
				{
					// On error both the texture and the placeholder widget are removed, leaving no
					// empty area.
					Destroy(bannerTexture);
					Destroy(tex.gameObject);
				}

				// Runs on every path, including when no URL is set.
				Resources.UnloadUnusedAssets();
			}
		}
		else
		{
			Resources.UnloadUnusedAssets();
		}
	}
    
    // 利用規約生成
    private void CreateExplain()
    {
		var sysMsg = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SERIAL_ATTENTION);
        var posX = 66;    // 基準位置：左上
        var posY = 583;
        var width = 28;
        var fontSize = 24;
        // Terms text uses the same wrapping as the reason text, starting at (66,583).
        var labels = UIManager.Instance.CreateMultiColumnString(layer, sysMsg, fontSize, posX, posY, width);
        for (int i = 0; i < labels.Length; i++)
        {
			UIManager.RelateParentChild(animeRoot, labels[i].gameObject, false);
        }
    }

    // 認証番号終了ダイアログの確定ボタン
    private void CreateConfirmBtn()
    {
        GameObject buttonObject = null;

        // 確定ボタン
        int posX = 270;
        int posY = 758;
        int sizeX = 156;
        int sizeY = 64;
        // The button targets this component's gameObject and names TapSerialCodeConfirmBtn as a
        // string, so renaming that method breaks the tap; it also plays the CMN_CHOICE sound.
        var buttonSpr = new UILayoutButton(layer, "com_btn_ys_00", gameObject, "TapSerialCodeConfirmBtn", posX, posY, sizeX, sizeY, E_SE.CMN_CHOICE);
		buttonSpr.uiAtlas = UIManager.Instance.UICommonAtlas;
        buttonObject = UIManager.Instance.CreateButton(buttonSpr);

        UIManager.RelateParentChild(animeRoot, buttonObject, false);

        // ボタンの文字
        var layoutLabel = new UILayoutLabel(layer, SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM), 28, posX, posY, UILabelEffect.OUTLINE, Color.black);
        var objLabel = UIManager.Instance.CreateLabel(layoutLabel);
        var lbl = objLabel.GetComponent<UILabel>();
        lbl.color = Color.white;

        // The label becomes a child of the button, so it stays with the button.
        UIManager.RelateParentChild(buttonObject, objLabel, false);
    }

    // 認証番号終了ダイアログの確定ボタンを押下
    private void TapSerialCodeConfirmBtn()
    {
        // Plays the spread animation in reverse to close, passing CloseAnimeEnd by name.
        OnClose(ANIME.SPREAD, "CloseAnimeEnd");
    }

    // 座標決定
    protected override void DecidePutInfo(string title, UILayer lyr)
    {
        var ui = UIManager.Instance;

        // MenuRoot生成（RootUIを中心に設定）
        var rootInitInfo = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, ui.ImageWidth / 2, ui.ImageHeight / 2, 4, 4, false);
        rootInitInfo.uiPivot = UIWidget.Pivot.Center;

		menuRoot = ui.CreateUIWidget(rootInitInfo);
		menuRoot.name = "SerialCodeMenuRoot";

        // AnimeRoot生成（アニメーション用のRoot）
        var animeInitInfo = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false);
        animeInitInfo.uiPivot = UIWidget.Pivot.Center;

        animeRoot = ui.CreateUIWidget(animeInitInfo, menuRoot);
		animeRoot.name = "SerialCodeAnimeRoot";

        // BaseObjectからの座標
        SetDefaultTransform();
    }

    /// <summary>
    /// Runs the base teardown, destroys the widget tree, and then notifies the owner.
    /// </summary>
    public override void DeactiveMenu()
    { 
        base.DeactiveMenu();
        Destroy(menuRoot);

        if (callbackFunc != null)
            callbackFunc();
    }

    /// <summary>
    /// Polled by the owner every frame; the returned code is START regardless of state.
    /// </summary>
    public RETCODE OnUpdate()
    {
        var result = RETCODE.START;

        switch (menuState)
        {
            case STATE.CLOSE:
                DeactiveMenu();
                break;
        }

        return result;
    }

    /// <summary>
    /// Also clears the widget tree and the banner texture when the component is destroyed without
    /// having closed.
    /// </summary>
    void OnDestroy()
    {
        Destroy(menuRoot);
		Destroy(bannerTexture);
    }
}

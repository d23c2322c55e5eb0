/*
 * Shows the news screen: a dimming mask, a title bar and a close button, with a web view started
 * on the first OnUpdate. While the menu is NORMAL, OnUpdate polls web view events. Events 0–4
 * close the menu and request a scene change, and event 6 opens an external URL.
 */
using UnityEngine;

public class OtherMenuInformation : MenuBase {

	/// <summary>
	/// Kept so the close paths can destroy the mask before the menu closes.
	/// </summary>
	protected GameObject	bgMsk;

	//	OnCreate.
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
	{
		DecidePutInfo(title, lyr);

		menuRoot.name = "InformationRoot";

		UIManager um = UIManager.Instance;

		CreateMask(lyr);

		int x  = 12;                                                      //UILabel base(不変値)
		int y  = 26;
		int wx = 516;
		int hy = 66;
		UILayoutSprite useTitleBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "web_prt_title", x, y, wx, hy, false);
		useTitleBase.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject titleBase = UIManager.Instance.CreateSprite(useTitleBase, null);	//	インスタンス経由で画像ロード
		UIManager.RelateParentChild(animeRoot, titleBase);

		x         = 125;													//UILabel center(不変値)
		y		  =  48;
		int bx    = 290;													//UILabel size(不変値)
		int by    =  25 - 1;
		UILayoutLabel labelTitle = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_NEWS),
			24,
			x,y, bx,by );

		GameObject titleText = UIManager.Instance.CreateLabel(labelTitle, null);
		UIManager.RelateParentChild(animeRoot, titleText);

		x         = 12;
		y         = 21 ;
		wx		  = 72;
		hy		  = 72;
		// The button is placed by its centre: 12 + 72 / 2 = 48 and 21 + 72 / 2 = 57.
		UILayoutButton useBack = new UILayoutButton(UILayer.LAYER_FOREFRONT,
			"com_btn_batu", base.gameObject, "PushBack", x + wx / 2,y+hy/2, wx, hy, E_SE.COMMON_END, string.Empty);
		useBack.uiAtlas = um.UICommonAtlas;
		GameObject backBtn = um.CreateButton(useBack, null);

		// Removing NGUI's UIButtonOffset keeps the button from shifting when hovered or pressed.
		UIButtonOffset btnOffset = backBtn.GetComponent<UIButtonOffset>();
		Destroy(btnOffset);
		
		UIManager.RelateParentChild(animeRoot, backBtn);

		// The menu starts hidden in START state; OnUpdate opens it.
		menuRoot.SetActive(false);
		this.menuState = STATE.START;
	}

	void CreateMask(UILayer lyr)
	{
		UIManager um = UIManager.Instance;

		// Twice the screen size, centred on it, so the mask still covers the view when the screen
		// is offset.
		int width = um.ImageWidth * 2;
		int height = um.ImageHeight * 2;
		int posX = um.ImageWidth / 2;
		int posY = um.ImageHeight / 2;
		UILayoutActiveSprite setMask = new UILayoutActiveSprite(lyr, "fadeMask", posX, posY, width, height);
		setMask.uiAtlas = um.UICommonAtlas;
		this.bgMsk 		= um.CreateActiveSprite(setMask, null);	//	インスタンス経由で画像ロード
		UISprite mask = bgMsk.GetComponent<UISprite>();
		mask.color  = Color.black;
		mask.alpha  = (float)UIManager.Instance.DisableMaskAlpha;
		UIManager.RelateParentChild(menuRoot, this.bgMsk);
	}

	void ProcessUpdateWebView()
	{
		WebViewManager.Instance.ProcessMessages();

		// The else-if chain handles at most one event per call, and the first active ID wins;
		// events 0 and 4 both go to the gacha scene.
		if(WebViewManager.Instance.bGetEventActive(0))		//ガチャに戻る
		{
			if( menuState == STATE.NORMAL )
			{
				Destroy( bgMsk );
				OnClose(ANIME.INVALID, "CloseAnimeEnd");
				SceneManager.Instance.RequestChangeScene(SceneType.ST_GACHA, true);
			}
		}
		else
		if(WebViewManager.Instance.bGetEventActive(1))		//行く所ゲート
		{
			if( menuState == STATE.NORMAL )
			{
				Destroy( bgMsk );
				OnClose(ANIME.INVALID, "CloseAnimeEnd");
				SceneManager.Instance.RequestChangeScene(SceneType.ST_AREA, true);
			}
		}
		else
		if(WebViewManager.Instance.bGetEventActive(2))		//みたまに戻る
		{
			if( menuState == STATE.NORMAL )
			{
				Destroy( bgMsk );
				OnClose(ANIME.INVALID, "CloseAnimeEnd");
				SceneManager.Instance.RequestChangeScene(SceneType.ST_MITAMA, true);
			}
		}
		else
		if(WebViewManager.Instance.bGetEventActive(3))		//ショップに行く
		{
			if( menuState == STATE.NORMAL )
			{
				Destroy( bgMsk );
				OnClose(ANIME.INVALID, "CloseAnimeEnd");
				SceneManager.Instance.RequestChangeScene(SceneType.ST_SHOP, true);
			}
		}
		else
		if(WebViewManager.Instance.bGetEventActive(4))		//機種変更最後借金返済
		{
			if( menuState == STATE.NORMAL )
			{
				Destroy( bgMsk );
				OnClose(ANIME.INVALID, "CloseAnimeEnd");
				SceneManager.Instance.RequestChangeScene(SceneType.ST_GACHA, true);
			}
		}
		else
		if(WebViewManager.Instance.bGetEventActive(6))		//アプリサイトウィンドウ表示
		{
        // Opens the URL from the message's "url" argument, or a fixed fallback address when the
        // message or that argument is missing.
        WebMediator.WebMediatorMessage webMes = WebViewManager.Instance.cGetWebMes();
        if( null != webMes &&
            !string.IsNullOrEmpty(webMes.args[ "url" ] as string) )
        {
					Application.OpenURL( webMes.args[ "url" ] as string );
        }
				else
				{
					Application.OpenURL( "http://www.google.com" );
				}
		}
	}

	private void CallbackFunc(ConfirmDialog.E_BTN btn){

	}

	void PushBack()
	{
		// Acts only while NORMAL.
		if( menuState == STATE.NORMAL )
		{
			Destroy( bgMsk );
			OnClose(ANIME.INVALID, "CloseAnimeEnd");
		}
	}

	public override void DeactiveMenu()
	{
		base.DeactiveMenu();

		GameObject.Destroy(this.menuRoot);
		this.menuRoot = null;
	}

	public RETCODE OnUpdate()
	{
		RETCODE	retCode = RETCODE.START;

		switch( this.menuState )
		{
		case STATE.START:
				UIManager um = UIManager.Instance;
				int ofsX  = um.ScreenOffsetX;
				float ratio = um.ImageToScreenRatio;
				// Margins are in screen pixels: with offset 0 and ratio 2, x = 70, y = 180 and hy
				// = 104. x fills both the second and fourth margin arguments.
				int x  = (int)((35 + ofsX)*ratio);														//WebMenu base(不変値)
				int y  = (int)((35 + 55 + 0)*ratio);
				int hy = (int)(52*ratio);
				WebViewManager.Instance.StartWebViewByMargin( WebViewManager.Instance.getURLString( WebViewManager.E_URL_TYPE.e_START, 0 ), x, y, x, hy  );
				OnOpen( ANIME.SPREAD );
			break;
		case STATE.NORMAL:
			ProcessUpdateWebView();
			break;
		case STATE.CLOSE:
			retCode = RETCODE.CLOSE;
			break;
		}

		return retCode;
	}
}

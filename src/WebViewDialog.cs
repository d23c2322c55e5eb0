/*
 * Shows an embedded web page framed by sprites, and closes itself when the page asks for another
 * scene or the close button is pressed. OnCreate builds menuRoot and animeRoot, the backdrop mask
 * and the frame parts, then leaves the dialog hidden in START. OnOpen converts the stored margins
 * to screen pixels and starts the web view through WebViewManager. While the menu is NORMAL,
 * OnUpdate polls the web view each frame for a load error and for page events. In CLOSE it
 * destroys the hierarchy and returns CLOSE. A load error ends the web view and shows a confirm
 * dialog, whose answer runs the cancel/retry callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WebViewDialog : OtherMenuUIBase
{
	protected GameObject bgMsk = null;

	protected WebViewDialogCallbackFunc callbackFunc;
	protected WebViewDialogCancelRetryCallbackFunc CRcallbackFunc;

	private string m_strURL = "";

	/// <summary>
	/// Margins around the web view in image units, converted to screen pixels in OnOpen; the
	/// shorter OnCreate overload keeps these defaults.
	/// </summary>
	private int m_nLeftMargin = 25;
	private int m_nRightMargin = 25;
	private int m_nTopMargin = 94;
	private int m_nBottomMargin = 37;
	private Color colorCode = new Color(1.0f, 0.7529412f, 0.5882353f, 1);

	/// <summary>
	/// Holds every frame part, the title and the close button, so SetActiveFrames can show or hide
	/// them together.
	/// </summary>
	private List<GameObject> listObjFrame = new List<GameObject>();

	/// <summary>
	/// Set once a load error has been handled; after that, ProcessUpdateWebView returns at once.
	/// </summary>
	private bool bRetry = false;
	/// <summary>
	/// Chooses which atlas and font the properties below return. They read it on each access, so it
	/// must be set before OnCreate for the parts to use it.
	/// </summary>
	public bool isUseMinResouce = true;

	private UIAtlas useAtlas { get{ return (isUseMinResouce == true ? AtlasManager.Instance.GetCommonMinAtlas(): UIManager.Instance.UICommonAtlas ); } }
	private UIFont useFont { get{ return (isUseMinResouce == true ? AtlasManager.Instance.GetFontMin(): UIManager.Instance.UIMainFont ); } }
	
	public void OnCreate(string url, string title, int left, int top, int right, int bottom, WebViewDialogCallbackFunc func, WebViewDialogCancelRetryCallbackFunc CRfunc, UILayer lyr, bool isEnableClose)
	{
		// The margins are stored before delegating, so OnOpen later uses these values.
		m_nLeftMargin = left;
		m_nRightMargin = right;
		m_nTopMargin = top;
		m_nBottomMargin = bottom;
		OnCreate(url, title, func, CRfunc, lyr, isEnableClose);
	}

	public void OnCreate(string url, string title, WebViewDialogCallbackFunc func, WebViewDialogCancelRetryCallbackFunc CRfunc, UILayer lyr, bool isEnableClose)
	{
		// Must run first: it creates menuRoot and animeRoot, which the mask and every frame part
		// below are parented to.
		DecidePutInformation(lyr);
		UIManager uiManager = UIManager.Instance;

		m_strURL = url;
		callbackFunc = func;
		CRcallbackFunc = CRfunc;
		// A rebuilt dialog starts with error handling armed again.
		bRetry = false;

		if (listObjFrame != null)
		{
			listObjFrame.Clear();	//Listから除外するだけ
		}

		CreateMask(lyr);

		int frameTitlePosX = 15;
		int frameTitlePosY = 84;
		int frameTitleWidth = 510;
		int frameTitleHeight = 40;

		// Frame parts always go on LAYER_FOREFRONT whatever layer is passed in; only the roots and
		// the mask use lyr.
		UILayoutSprite uiLayoutFrameTitle = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "web_prt_base_t",
		                                                       frameTitlePosX, frameTitlePosY , frameTitleWidth, frameTitleHeight);
		uiLayoutFrameTitle.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayoutFrameTitle.uiAtlas = useAtlas;

		GameObject objFrameTitle = UIManager.Instance.CreateSprite(uiLayoutFrameTitle, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objFrameTitle, false);
		listObjFrame.Add(objFrameTitle);

		int frameBottomPosX = 15;
		int frameBottomPosY = 894;
		int frameBottomWidth = 510;
		int frameBottomHeight = 40;
		
		UILayoutSprite uiLayoutFrameBottom = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "web_prt_base_b",
		                                                        frameBottomPosX, frameBottomPosY , frameBottomWidth, frameBottomHeight);
		uiLayoutFrameBottom.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayoutFrameBottom.uiAtlas = useAtlas;
		
		GameObject objFrameBottom = UIManager.Instance.CreateSprite(uiLayoutFrameBottom, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objFrameBottom, false);
		listObjFrame.Add(objFrameBottom);

		int frameLeftPosX = 15;
		int frameLeftPosY = 123; //84 + 40 - 1
		int frameLeftWidth = 16;
		// The sides run from 123 for 771 units and end at 894, exactly where the bottom strip
		// starts.
		int frameLeftHeight = 771;
		
		UILayoutSprite uiLayoutFrameLeft = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "web_prt_base_l",
		                                                      frameLeftPosX, frameLeftPosY , frameLeftWidth, frameLeftHeight);
		uiLayoutFrameLeft.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayoutFrameLeft.uiAtlas = useAtlas;
		
		GameObject objFrameLeft = UIManager.Instance.CreateSprite(uiLayoutFrameLeft, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objFrameLeft, false);
		listObjFrame.Add(objFrameLeft);

		// The right strip ends at 509 + 16 = 525, the same right edge as the 15 + 510 bars.
		int frameRightPosX = 509;
		int frameRightPosY = 123; //84 + 40 - 1
		int frameRightWidth = 16;
		int frameRightHeight = 771;
		
		UILayoutSprite uiLayoutFrameRight = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "web_prt_base_r",
		                                                       frameRightPosX, frameRightPosY , frameRightWidth, frameRightHeight);
		uiLayoutFrameRight.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayoutFrameRight.uiAtlas = useAtlas;
		
		GameObject objFrameRight = UIManager.Instance.CreateSprite(uiLayoutFrameRight, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objFrameRight, false);
		listObjFrame.Add(objFrameRight);

		int frameTitleShadowPosX = 12;
		int frameTitleShadowPosY = 26;
		int frameTitleShadowWidth = 516;
		int frameTitleShadowHeight = 66;
		
		UILayoutSprite uiLayoutFrameTitleShadow = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "web_prt_title",
		                                                             frameTitleShadowPosX, frameTitleShadowPosY , frameTitleShadowWidth, frameTitleShadowHeight);
		uiLayoutFrameTitleShadow.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayoutFrameTitleShadow.uiAtlas = useAtlas;
		
		GameObject objFrameTitleShadow = UIManager.Instance.CreateSprite(uiLayoutFrameTitleShadow, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objFrameTitleShadow, false);
		listObjFrame.Add(objFrameTitleShadow);

		int titlePosX = 125;
		int titlePosY = 48;
		int titleWidth = 290;
		int titleHeight = 24;
		int fontSize = 24;

		// The label is given by its centre: (125 + 145, 48 + 12) = (270, 60).
		UILayoutLabel uiLayoutTitle = new UILayoutLabel(UILayer.LAYER_FOREFRONT, title, fontSize, titlePosX + (titleWidth / 2), titlePosY + (titleHeight/ 2),titleWidth, titleHeight );
		uiLayoutTitle.uiPivot = UIWidget.Pivot.Center;
		uiLayoutTitle.uiFont = useFont;
		
		GameObject objTitle = UIManager.Instance.CreateLabel(uiLayoutTitle);
		UILabel titleLablel = objTitle.GetComponent<UILabel>();
		titleLablel.color = colorCode;
		UIManager.RelateParentChild(animeRoot, objTitle, false);
		listObjFrame.Add(objTitle);

		// Without a close button, the dialog can still close through a page event or the error
		// dialog.
		if(isEnableClose == true)
		{
			int backPosX = 5;
			int backPosY = 21;
			int backWidth = 72;
			int backHeight = 72;
			
			// PushBack is named by string, so the method name and this text must stay the same.
			// The button centre is (5 + 36, 21 + 36) = (41, 57).
			UILayoutButton uiLayoutBack = new UILayoutButton(UILayer.LAYER_FOREFRONT, "com_btn_batu",
			                                                 this.gameObject, "PushBack",
			                                                 backPosX + backWidth/2, backPosY + backHeight/2, backWidth, backHeight, E_SE.COMMON_END);
			// This button always takes UIManager's common atlas, regardless of isUseMinResouce.
			uiLayoutBack.uiAtlas = uiManager.UICommonAtlas;
			
			GameObject objBack = UIManager.Instance.CreateButton(uiLayoutBack, null, UISprite.Type.Simple);
			UIButtonOffset uiButtonOffset = objBack.GetComponent<UIButtonOffset>();
			Destroy(uiButtonOffset);
			UIManager.RelateParentChild(animeRoot, objBack, false);
			listObjFrame.Add(objBack);
		}

		// Stays hidden and in START until OnOpen runs.
		menuRoot.SetActive(false);
		menuState = MenuBase.STATE.START;
	}

	/// <summary>
	/// 表示する際のマスクを作成する
	/// </summary>
	private void CreateMask(UILayer lyr)
	{
		UIManager uiMgr = UIManager.Instance;
		int width = uiMgr.ImageWidth * 2;
		int height = uiMgr.ImageHeight * 2;
		int centerX = uiMgr.ImageWidth / 2;
		int centerY = uiMgr.ImageHeight / 2;
		
		UILayoutActiveSprite uiLayout = new UILayoutActiveSprite(lyr, "fadeMask", centerX, centerY, width, height);
		uiLayout.uiAtlas = useAtlas;
		
		bgMsk = uiMgr.CreateActiveSprite( uiLayout, null, UISprite.Type.Simple );
		UISprite uiSprite = bgMsk.GetComponent<UISprite>();
		uiSprite.color = Color.black;
		uiSprite.alpha = UIManager.Instance.DisableMaskAlpha;
		
		// Parented to menuRoot rather than animeRoot, so it sits beside the window parts instead
		// of among them.
		UIManager.RelateParentChild(menuRoot, bgMsk, false);
	}

	protected void DecidePutInformation(UILayer lyr)
	{
		UIManager uiManager = UIManager.Instance;

		UILayoutBase rootUiLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiManager.ImageWidth / 2, uiManager.ImageHeight / 2, 4, 4);
		rootUiLayout.uiPivot = UIWidget.Pivot.Center;
		menuRoot = uiManager.CreateUIWidget(rootUiLayout);
		menuRoot.name = "WebViewDialogRoot";
		
		//アニメーション用ルートを作成
		UILayoutBase animeUiLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4);
		animeUiLayout.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiManager.CreateUIWidget(animeUiLayout, menuRoot);
		animeRoot.name = "WebViewAnimeRoot";

		SetDefaultTransform();
	}

	/// <summary>
	/// Toggles every collected part; used to hide the frame once an error has ended the web view.
	/// </summary>
	private void SetActiveFrames(bool b)
	{
		foreach(GameObject o in listObjFrame)
		{
			o.SetActive( b );
		}
	}

	/// <summary>
	/// 通信エラー時の再試行用.
	/// </summary>
	/// <param name="btn"></param>
	private void CallBackConfirmDialog(ConfirmDialog.E_BTN btn)
	{
		// The pressed button is ignored. Any answer runs the cancel/retry callback once, clears it
		// so it cannot fire again, destroys the mask and closes the dialog.
		if (CRcallbackFunc != null)
		{
			//ネットエラーを知らせる
			CRcallbackFunc();
			CRcallbackFunc = null;
		}

		Destroy(bgMsk);
		OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");
	}
	
	
	///WebView固有の処理
	private void ProcessUpdateWebView()
	{
		if (bRetry == true)
		{
			return;
		}
		// Once the retry dialog is up, bRetry is set, so this check does not open it again on
		// later updates while the state stays NORMAL.
		if (bRetry == false)
		{
			if (WebViewManager.Instance.IsGetErrorPageFlag() == true)
			{			
				// The web view is ended and the frame hidden before the confirm dialog is created.
				WebViewManager.Instance.EndWebView();
				SetActiveFrames(false);
				//ネットワークエラーが起こったので「再試行」「キャンセル」ダイアログを出し、prevMenuに戻る選択肢を与える
				string strErrorMes = NetErrorString.GetString(NetErrorStringDefs.ERROR_WWW);
				UIManager.Instance.CreateConfirmDialog(strErrorMes, CallBackConfirmDialog);
				bRetry = true;
			}
		}

		// Page messages are processed on every NORMAL frame until an error has been handled; the
		// checks below then read the resulting events.
		WebViewManager.Instance.ProcessMessages();
		
		// Listから指定のイベントを取得する
		if (WebViewManager.Instance.bGetEventActive((int)WebViewManager.E_WEB_EVENT.eGotoGacha))
		{
			//ガチャが選択された場合
			if (menuState == MenuBase.STATE.NORMAL)
			{
				Destroy(bgMsk);

				OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");
				SoundManager.Instance.PlaySE(E_SE.CMN_CHOICE, 0.5f);

				//ガチャページへ表示.
				SceneManager.Instance.RequestChangeScene(SceneType.ST_GACHA, true);
			}
		}
		else if (WebViewManager.Instance.bGetEventActive((int)WebViewManager.E_WEB_EVENT.eGotoJob))
		{
			//クエストが選択された場合
			if (menuState == MenuBase.STATE.NORMAL)
			{
				Destroy(bgMsk);
				
				OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");
				SoundManager.Instance.PlaySE(E_SE.CMN_CHOICE, 0.5f);

				//クエスト選択ページへ表示.
				SceneManager.Instance.RequestChangeScene(SceneType.ST_AREA, true);
				
			}
		}
		else if (WebViewManager.Instance.bGetEventActive((int)WebViewManager.E_WEB_EVENT.eGotoMitama))
		{
			//フュージョンが選択された場合
			if (menuState == MenuBase.STATE.NORMAL)
			{
				Destroy(bgMsk);
				
				OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");
				SoundManager.Instance.PlaySE(E_SE.CMN_CHOICE, 0.5f);
				
				//分魂メニューへ表示.
				SceneManager.Instance.RequestChangeScene(SceneType.ST_MITAMA, true);
			}
		}
		else if (WebViewManager.Instance.bGetEventActive((int)WebViewManager.E_WEB_EVENT.eGotoHougyoku))
		{
			//シャッフルショップが選択された場合
			if (menuState == MenuBase.STATE.NORMAL)
			{
				Destroy(bgMsk);
				
				OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");
				SoundManager.Instance.PlaySE(E_SE.CMN_CHOICE, 0.5f);
				
				//店舗画面へ表示.
				SceneManager.Instance.RequestChangeScene(SceneType.ST_SHOP, true);
			}
			
		}
		else if (WebViewManager.Instance.bGetEventActive((int)WebViewManager.E_WEB_EVENT.eGotoOther))
		{
			//メダルガチャが選択された場合
			if (menuState == MenuBase.STATE.NORMAL)
			{
				Destroy(bgMsk);
				
				OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");
				SoundManager.Instance.PlaySE(E_SE.CMN_CHOICE, 0.5f);
					
				//ガチャ画面へ表示.
				SceneManager.Instance.RequestChangeScene(SceneType.ST_GACHA, true);
			}
		}
		else if (WebViewManager.Instance.bGetEventActive((int)WebViewManager.E_WEB_EVENT.eOpenBrowser))
		{
			//外部ブラウザで開く
			WebMediator.WebMediatorMessage wmes = WebViewManager.Instance.cGetWebMes();
			if ((wmes != null) && (wmes.args["url"] as string) != "")
			{
				Application.OpenURL(wmes.args["url"] as string);
			}
		}
	}
	
	private void PushBack()
	{
		// Presses outside NORMAL are ignored. The close callback runs at most once because it is
		// cleared after use.
		if (menuState == MenuBase.STATE.NORMAL)
		{
			if (callbackFunc != null)
			{
				callbackFunc();
				callbackFunc = null;
			}
			Destroy(bgMsk);
			OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");			
		}
	}

	public override void DeactiveMenu()
	{
		// Destroying menuRoot also destroys every part in listObjFrame, since they all sit under
		// it; the list itself is emptied on the next OnCreate.
		base.DeactiveMenu();
		Destroy(menuRoot);
		menuRoot = null;
	}

	public override void OnOpen(MenuBase.ANIME anime = MenuBase.ANIME.START)
	{
		UIManager uiManager = UIManager.Instance;
		int originX = uiManager.ScreenOffsetX;
		float ratio = uiManager.ImageToScreenRatio;
		
		// Image units scale by ImageToScreenRatio, and only the horizontal margins add
		// ScreenOffsetX. With ratio 2 and offset 10, left 25 becomes 25 * 2 + 10 = 60 and top 94
		// becomes 188. The int cast drops any fraction.
		int left = (int)((float)m_nLeftMargin * ratio + originX);
		int right = (int)((float)m_nRightMargin * ratio + originX);
		int top = (int)((float)m_nTopMargin * ratio);
		int bottom = (int)((float)m_nBottomMargin * ratio);

		// The web view is started before base.OnOpen runs.
		WebViewManager.Instance.StartWebViewByMargin(m_strURL, left, top, right, bottom);

		base.OnOpen(anime);
	}

	public RETCODE OnUpdate()
	{
		RETCODE ret = RETCODE.START;

		switch(menuState)
		{
		case STATE.START:
			break; 
		case STATE.NORMAL:
			ProcessUpdateWebView();
			break;
		case STATE.CLOSE:
			DeactiveMenu();
			// CLOSE is returned only on the frame the hierarchy is destroyed; every other state
			// returns START.
			ret = RETCODE.CLOSE;
			break;

		default:break;
		}

		return (ret);
	}

	/// <summary>
	/// Called with no arguments when the close button is pressed in NORMAL.
	/// </summary>
	public delegate void WebViewDialogCallbackFunc();
	/// <summary>
	/// Called once, after the error dialog is answered.
	/// </summary>
	public delegate void WebViewDialogCancelRetryCallbackFunc();
}

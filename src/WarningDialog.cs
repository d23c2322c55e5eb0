/*
 * Shows one tip inside a fixed-size window and, while the menu is NORMAL, rotates through the tips
 * with a short fade out and fade in. OnCreate picks a random starting tip and builds menuRoot with
 * animeRoot under it. It then parents the window, title and tip label to animeRoot, and tipsLabel
 * keeps the label for the per-frame fade. OnUpdate must be called every frame: it runs the
 * rotation in NORMAL and tears everything down in CLOSE. OnClose only passes through while
 * isActive is set, so a repeated close request is ignored.
 */
using UnityEngine;

/// <summary>
/// 警告画面
/// </summary>
public class WarningDialog : MenuBase
{
	#region Private definition
	protected const int defaultFontLine = 3;
	/// <summary>
	/// Each fade lasts 0.2 s, and a tip stays fully shown for 5 s unless the screen is tapped.
	/// </summary>
	private const float TipsFadeTime = 0.2f;
	private const float TipsDispTime = 5.0f;

	/// <summary>
	/// The field starts as INVALID, which the default branch of UpdateTipsLabel turns into NORMAL
	/// on the first update.
	/// </summary>
	private enum TipsState
	{
		NORMAL,
		FADEOUT,
		FADEIN,
		MAX_STATE,
		INVALID = -1,
	}

	#endregion Definition

	protected int newLineNum;
	/// <summary>
	/// 背景用のマスク.
	/// </summary>
	protected GameObject bgMsk = null;

	// TIPS関連
	private UILabel tipsLabel;
	private TipsState tipsState = TipsState.INVALID;
	/// <summary>
	/// Index of the tip currently on the label, cast to GameString.TipsString to fetch its text.
	/// </summary>
	private int dispTipsNumber;
	/// <summary>
	/// True from a successful OnCreate until the first OnClose.
	/// </summary>
	private bool isActive;
	/// <summary>
	/// Seconds spent in the current tip state; reset to 0 on every state change.
	/// </summary>
	private float tipsTimer = 0;

	protected int defaultPutPosY = 1;
	protected int fontOffsetY	= 4;

	private UIAtlas useAtlas { get{ return (AtlasManager.Instance.GetCommonMinAtlas()); } }
	private UIFont useFont { get{ return (AtlasManager.Instance.GetFontMin()); } }
	
	/// <summary>
	/// Created without a parent and then moved under animeRoot. The label is kept in tipsLabel
	/// because UpdateTipsLabel later rewrites its text and alpha.
	/// </summary>
	protected void CreateConfirmDlgLabel(UILayer lyr, string label, int fontSize, int x, int y)
	{
		UILayoutLabel uiLayout = new UILayoutLabel(lyr, label, fontSize, x, y);
		uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayout.uiFont = useFont;
		
		GameObject obj = UIManager.Instance.CreateLabel(uiLayout);

		tipsLabel = obj.GetComponent<UILabel>();
		tipsLabel.color = UIManager.Instance.defaultBlack;

		//アニメーション用ルートの子にしておく
		UIManager.RelateParentChild(animeRoot, obj, false);
	}
	
	/// <summary>
	/// ダイアログを出す座標を算出.
	/// メニューの大きさを決定する.
	/// </summary>
	protected void DecidePutInformation(string label, UILayer lyr)
	{
		UIManager uiManager = UIManager.Instance;

		newLineNum = label.Split('\n').Length;
		
		const int lineOffsetY = 28;
		putPosX = 15;
		menuWidth = 508;
		
		int defMenuHeight = 218;
		// The window does not grow with the line count: its height is a fixed 218.
		menuHeight = defMenuHeight;
		
		defaultPutPosY = 570;
		// The window top is a fixed 570, so its centre is (15 + 254, 570 + 109) = (269, 679).
		putPosY = (defaultPutPosY);

		// menuRoot is a small widget at the image centre, and animeRoot below it is the node that
		// every dialog part hangs from.
		UILayoutBase rootUiLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiManager.ImageWidth / 2, uiManager.ImageHeight / 2, 4, 4);
		rootUiLayout.uiPivot = UIWidget.Pivot.Center;
		menuRoot = uiManager.CreateUIWidget(rootUiLayout);
		menuRoot.name = "ConfirmDialogRoot";
		
		//アニメーション用ルートを作成
		UILayoutBase animeUiLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4);
		animeUiLayout.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiManager.CreateUIWidget(animeUiLayout, menuRoot);
		animeRoot.name = "MenuWindowRoot";

		SetDefaultTransform();

		//ダイアログ生成
		CreateConfirmWindow(lyr);
	}
	
	/// <summary>
	/// ダイアログを生成.
	/// </summary>
	private void CreateConfirmWindow(UILayer lyr)
	{
		UIManager uiMgr = UIManager.Instance;
		
		UILayoutActiveSprite uiLayout = new UILayoutActiveSprite(lyr, "com_win_hanyou", putPosX + (menuWidth/2), putPosY + (menuHeight/2), menuWidth, menuHeight);
		uiLayout.uiAtlas = useAtlas;
		
		GameObject obj = uiMgr.CreateActiveSprite( uiLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild(animeRoot, obj, false);
	}
	
	
	public bool OnCreate()
	{
		// A dialog that has not been deactivated is not built again; DeactiveMenu clears menuRoot
		// so a new one can be created.
		if (menuRoot != null)
		{
			return (false);
		}

		// This layer is used for the roots, the window, the title and the label.
		UILayer lyr = UILayer.MAX_LAYER_TYPE;
		// The end of Range is exclusive, so the index lies in 0..TIPS_NUM-1.
		dispTipsNumber = UnityEngine.Random.Range(0, (int)GameString.TipsString.TIPS_NUM);;

		string title = GameString.GetAppString(GameString.AppString.TIPS_TITLE);
		// The first tip text becomes the label's starting content; later tips replace it in place.
		string label = GameString.GetTipsString((GameString.TipsString)dispTipsNumber);
		
		DecidePutInformation(label, lyr);

		int labelStartX = 66;
		int labelStartY = putPosY + 81;

		CreateTitle(lyr, title);

		int fontSize = 24;
		CreateConfirmDlgLabel(lyr, label, fontSize, labelStartX, labelStartY);

		isActive = true;

		return (true);
	}


	public override void OnClose(MenuBase.ANIME anime = MenuBase.ANIME.INVALID, string finishAnimeCallbackFunc = "CloseAnimeEnd")
	{
		// Keeps more than one close request from reaching MenuBase.
		if (isActive == true)
		{
			isActive = false;
			base.OnClose(anime, finishAnimeCallbackFunc);
		}
	}


	private void CreateTitle(UILayer lyr, string title)
	{
		//タイトル窓
		{
			UILayoutSprite uiLayout = new UILayoutSprite(lyr, "com_win_hanyou_midasi", putPosX + 21, putPosY + 25, 466, 44);
			uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
			uiLayout.uiAtlas = useAtlas;
			
			GameObject obj = UIManager.Instance.CreateSprite( uiLayout, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild(animeRoot, obj, false);
		}
		
		//タイトル文字
		{
			int fontSize = 32;
			int x = 270;
			// Title centre y = 570 + 25 + 8 + 16 = 619, with x a fixed 270.
			int y = putPosY + 25 + 8 + fontSize/2;
			
			UILayoutLabel uiLayout = new UILayoutLabel(lyr, title, fontSize, x, y);
			uiLayout.uiPivot = UIWidget.Pivot.Center;
			uiLayout.uiFont = useFont;
			
			GameObject obj = UIManager.Instance.CreateLabel(uiLayout);
			
			UILabel uiLabel = obj.GetComponent<UILabel>();
			uiLabel.color = new Color(147f/255f, 49f/255f, 0f);
			UIManager.RelateParentChild(animeRoot, obj, false);
		}
	}

	public bool IsActiveTipsDialog()
	{
		return(isActive);
	}

	/// <summary>
	/// メニューを非表示にして破棄
	/// </summary>
	public override void DeactiveMenu()
	{
		// Event notification is switched back on before the base teardown runs.
		UIManager.SetEventNotification(true);

		base.DeactiveMenu();
		// Destroying menuRoot also removes animeRoot and every part under it. Clearing the field
		// lets OnCreate build again.
		Destroy(menuRoot);
		menuRoot = null;
	}

	public MenuBase.RETCODE OnUpdate()
	{
		// Returns START in every state; callers can use IsActiveTipsDialog to see whether a close
		// was requested.
		MenuBase.RETCODE ret = MenuBase.RETCODE.START;

		switch(menuState)
		{
			case MenuBase.STATE.CLOSE:
				DeactiveMenu();
				break;

			case MenuBase.STATE.NORMAL:
				UpdateTipsLabel();
				break;

			default:
				break;
		}
		return (ret);
	}

	private void UpdateTipsLabel()
	{
		// Frame time is added before the switch, so each state sees a time that includes this
		// frame.
		tipsTimer += Time.deltaTime;
		switch(tipsState)
		{
			case TipsState.NORMAL:
				//一定時間で表示切り替え、若しくはタッチされた場合にはすぐに遷移
				if (tipsTimer > TipsDispTime || Input.GetMouseButtonDown(0))
				{
					tipsState = TipsState.FADEOUT;
					tipsTimer = 0;
				}
				break;

			case TipsState.FADEOUT:
				//フェードアウトで切り替える
				float alpha = Mathf.Max(0, 1 - (tipsTimer / TipsFadeTime));
				// Alpha falls linearly from 1 and is floored at 0: at 0.1 s it is 1 - 0.1 / 0.2 =
				// 0.5.
				tipsLabel.alpha = alpha;
				if (tipsTimer > TipsFadeTime)
				{
					// The next index comes from MathUtil.iLoopAdd with TIPS_NUM as its bound. The
					// new text is set while alpha is 0, so the swap is not visible.
					dispTipsNumber = MathUtil.iLoopAdd(dispTipsNumber, 1,(int)GameString.TipsString.TIPS_NUM);
					tipsLabel.text = GameString.GetTipsString((GameString.TipsString)dispTipsNumber);
					tipsLabel.alpha = 0;
					tipsState = TipsState.FADEIN;
					tipsTimer = 0;
				}
				break;

			case TipsState.FADEIN:
				//フェードイン処理
				float beta = tipsTimer / TipsFadeTime;
				tipsLabel.alpha = beta;
				if (tipsTimer > TipsFadeTime)
				{
					// On the frame that passes TipsFadeTime, tipsTimer / TipsFadeTime is already
					// above 1, so alpha is snapped to exactly 1.
					tipsLabel.alpha = 1;
					tipsState = TipsState.NORMAL;
					tipsTimer = 0;
				}
				break;

			default:
				// Reached from the initial INVALID state; the first update only starts the NORMAL
				// timer.
				tipsState = TipsState.NORMAL;
				tipsTimer = 0;
				break;
		}
	}
}

/*
 * Builds a modal yes/no dialog from sprites and labels under one root object, sizes it to the line
 * count of its body text, and reports the answer through a callback. OnCreate must run first:
 * DecidePutInfoYesNo computes the window rectangle and creates menuRoot. Every later piece (mask,
 * window, title, body label, buttons) is parented to menuRoot and placed from putPosX, putPosY and
 * menuHeight. The dialog is built hidden, and Open and Close only toggle menuRoot. A button press
 * runs callbackFunc without hiding anything, so the caller decides when to call Close.
 */
using System;
using UnityEngine;

public class SoftResetYesNoDialog : MonoBehaviour
{
	/// <summary>
	/// Number of body lines that fit in the base window height; each line beyond this makes the
	/// window taller.
	/// </summary>
	protected const int defaultFontLine = 3;
	/// <summary>
	/// Extra vertical step per added line, on top of lineOffsetY, and also the downward shift
	/// applied to both buttons.
	/// </summary>
	protected const int fontOffsetY = 32;

	/// <summary>
	/// Set by OnCreate and run with true or false when a button is pressed; if it is null, presses
	/// do nothing.
	/// </summary>
	protected SoftResetYesNoDialogCallbackFunc callbackFunc;
	
	/// <summary>
	/// メニューのルート設定用.
	/// </summary>
	protected GameObject menuRoot = null;
	
	/// <summary>
	/// メニュー全体を出す座標.
	/// </summary>
	protected int menuWidth = 1;
	/// <summary>
	/// Window height in layout units, recomputed by DecidePutInfoYesNo from the line count.
	/// </summary>
	protected int menuHeight = 1;
	/// <summary>
	/// Top-left corner of the window; the title, body label and buttons are all offset from
	/// putPosY.
	/// </summary>
	protected int putPosX = 0;
	protected int putPosY = 0;
	/// <summary>
	/// Base top edge before a taller window is centred: 348 with a title, 364 without.
	/// </summary>
	protected int defaultPutPosY = 1;

	/// <summary>
	/// Line count of the text passed to DecidePutInfoYesNo, counted as newline-separated pieces, so
	/// an empty string still counts as one line.
	/// </summary>
	protected int newLineNum;

	/// <summary>
	/// 背景用のマスク.
	/// </summary>
	protected GameObject bgMsk = null;
	
	/// <summary>
	/// Both are looked up from UIManager on each access rather than cached.
	/// </summary>
	private UIAtlas useAtlas { get{ return (UIManager.Instance.UICommonAtlas); } }
	private UIFont useFont { get{ return (UIManager.Instance.UIMainFont); } }

	/// <summary>
	/// Places a body label with its top-left corner at (x, y). The 1x1 rect only carries that
	/// position through AdjustPosition, which sets the final local position after CreateLabel.
	/// </summary>
	protected void CreateYesNoDlgLabel(UILayer lyr, string label, int fontSize, int x, int y)
	{
		UIManager uiMgr = UIManager.Instance;

		Rect rect = new Rect(x, y, 1, 1);

		UILayoutLabel uiLayout = new UILayoutLabel(lyr, label, fontSize, x, y);
		uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayout.uiFont = useFont;

		GameObject obj = UIManager.Instance.CreateLabel(uiLayout, menuRoot);

		UILabel uiLabel = obj.GetComponent<UILabel>();
		uiLabel.color = uiMgr.defaultBlack;

		AdjustPosition(obj, rect);
	}
	

	/// <summary>
	/// YESNOダイアログを出す座標を算出.
	/// メニューの大きさを決定する.
	/// </summary>
	protected void DecidePutInfoYesNo(string title, UILayer lyr, bool isExistTitle)
	{
		UIManager uiManager = UIManager.Instance;
		
		newLineNum = title.Split('\n').Length;

		const int lineOffsetY = 24;

		putPosX = 15;
		menuWidth = 508;

		int defMenuHeight = isExistTitle ? 268 : 232;
		// Up to three lines keep the base height, and each extra line adds 24 + 32 = 56. For five
		// lines with a title: 268 + 2 * 56 = 380.
		menuHeight = (newLineNum <= defaultFontLine) ? defMenuHeight : (defMenuHeight + ((newLineNum - defaultFontLine) * (lineOffsetY + fontOffsetY)));

		defaultPutPosY = isExistTitle ? 348 : 364;
		// A taller window moves up by half its extra height so it stays centred: in the five-line
		// case, 348 - 112 / 2 = 292.
		putPosY = (newLineNum <= defaultFontLine) ? (defaultPutPosY) : (defaultPutPosY - ((menuHeight - defMenuHeight)/2));
		
		GameObject rootObj = uiManager.fadeMaskLayerObject;
		
		// A new root is created on each call and hung under the fade mask layer object, so the
		// whole dialog lives in that object's hierarchy.
		menuRoot = new GameObject("SoftResetYesNoDialogRoot");
		UIManager.RelateParentChild(rootObj, menuRoot, false);
		menuRoot.transform.localPosition = Vector3.zero;

		menuRoot.transform.localScale = Vector3.one;

		// The mask is created before the window, so it is the earlier child of menuRoot.
		CreateMask(lyr);

		//ダイアログ生成
		CreateYesNoWindow(lyr);
	}

	private void AdjustPosition(GameObject obj, Rect src)
	{
		// The layout rect is converted by UIManager.GetScreenSizeRect, and only its x and y are
		// applied, as a local position under the parent with z at 0.
		Rect rect = UIManager.GetScreenSizeRect(src);
		obj.transform.localPosition = new Vector3(rect.x, rect.y, 0);
	}


	/// <summary>
	/// YESNOダイアログを生成.
	/// </summary>
	private void CreateYesNoWindow(UILayer lyr)
	{
		UIManager uiMgr = UIManager.Instance;

		// The window rect is given by its centre. With three lines and a title this is (15 + 254,
		// 348 + 134) = (269, 482).
		Rect src = new Rect(putPosX + (menuWidth / 2), putPosY + (menuHeight / 2), menuWidth, menuHeight);

		UILayoutActiveSprite uiLayout = new UILayoutActiveSprite(lyr, "com_win_hanyou", (int)src.x, (int)src.y, (int)src.width, (int)src.height);
		uiLayout.uiAtlas = useAtlas;

		GameObject obj = uiMgr.CreateActiveSprite( uiLayout, menuRoot, UISprite.Type.Sliced );
		AdjustPosition(obj, src);
	}


	/// <summary>
	/// 表示する際のマスクを作成する.
	/// </summary>
	private void CreateMask(UILayer lyr)
	{
		UIManager uiMgr = UIManager.Instance;
		// The mask is twice the image size in each direction and is placed at half the image size.
		int width = uiMgr.ImageWidth * 2;
		int height = uiMgr.ImageHeight * 2;
		int centerX = uiMgr.ImageWidth / 2;
		int centerY = uiMgr.ImageHeight / 2;

		Rect src = new Rect(centerX, centerY, width, height);

		UILayoutActiveSprite uiLayout = new UILayoutActiveSprite(lyr, "fadeMask", centerX, centerY, width, height);
		uiLayout.uiAtlas = useAtlas;
		
		bgMsk = uiMgr.CreateActiveSprite( uiLayout, menuRoot, UISprite.Type.Simple );
		AdjustPosition(bgMsk, src);
		
		UISprite uiSprite = bgMsk.GetComponent<UISprite>();
		uiSprite.color = Color.black;
		// Drawn black at the alpha that UIManager supplies as DisableMaskAlpha.
		uiSprite.alpha = UIManager.Instance.DisableMaskAlpha;
	}
		
	
	private void CreateTitle(UILayer lyr, string title)
	{
		//タイトル窓
		{
			// Heading bar inset 21 right and 25 down from the window corner, 466 wide and 44 high,
			// anchored top-left.
			Rect src = new Rect(putPosX + 21, putPosY + 25, 466, 44);
			
			UILayoutSprite uiLayout = new UILayoutSprite(lyr, "com_win_hanyou_midasi", (int)src.x, (int)src.y, (int)src.width, (int)src.height, true);
			uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
			uiLayout.uiAtlas = useAtlas;
			
			GameObject obj = UIManager.Instance.CreateSprite( uiLayout, menuRoot, UISprite.Type.Sliced );
			AdjustPosition(obj, src);
		}
		
		//タイトル文字
		{
			int fontSize = 28;
			int titleFontLine = 1;

			// The title x is a fixed 270, not derived from putPosX, and the centre pivot centres
			// the text there. y = putPosY + 25 + 8 + 14, which is 395 when putPosY is 348.
			int x = 270;
			int titleOffset = 8;
			int y = putPosY + 25 + titleOffset + (fontSize*titleFontLine)/2;
 
			Rect src = new Rect(x, y, 1, 1);

			UILayoutLabel uiLayout = new UILayoutLabel(lyr, title, fontSize, x, y);
			uiLayout.uiPivot = UIWidget.Pivot.Center;
			uiLayout.uiFont = useFont;

			GameObject obj = UIManager.Instance.CreateLabel(uiLayout, menuRoot);

			UILabel uiLabel = obj.GetComponent<UILabel>();
			uiLabel.color = new Color(147f/255f, 49f/255f, 0f);
			
			AdjustPosition(obj, src);
		}

	}
	

	public bool OnCreate(string title, string label, SoftResetYesNoDialogCallbackFunc func, UILayer lyr = UILayer.LAYER_FRONT)
	{
		callbackFunc = func;

		// Must come first: it sets putPosY and menuHeight and creates menuRoot, which every call
		// below reads. The body text, not the title, is passed here, so the body decides the
		// window height.
		DecidePutInfoYesNo(label, lyr, true);

		int labelStartX = 66;
		int labelStartY = putPosY + 81;

		// Buttons sit 83 above the window bottom before fontOffsetY is added. By default 348 + 268
		// - 83 = 533, so the button row lands at 565.
		int buttonStartY = putPosY + menuHeight - 83;

		CreateTitle(lyr, title);

		int fontSize = 24;
		CreateYesNoDlgLabel(lyr, label, fontSize, labelStartX, labelStartY);
		CreateYesNoButton(lyr, buttonStartY);

		// Built hidden; the caller shows it with Open.
		menuRoot.SetActive(false);

		return (true);
	}

	private void CreateYesNoButton(UILayer lyr, int btnPosY)
	{
		UIManager uiMgr = UIManager.Instance;

		{
			// Yes button at x 90, 156 wide, left-pivoted; its text label is centred at 90 + 78 =
			// 168 on the same y.
			Rect src = new Rect(90, (int)( btnPosY + fontOffsetY), 156, 64);

			// The handler is named by string, so this text must keep matching the
			// PushSoftResetYesButton method name.
			UILayoutButton uiLayout = new UILayoutButton(lyr, "com_btn_ys_00", this.gameObject, "PushSoftResetYesButton", (int)src.x, (int)src.y, (int)src.width, (int)src.height, E_SE.JOB_END);
			uiLayout.uiAtlas = useAtlas;
			uiLayout.uiPivot = UIWidget.Pivot.Left;
			
			GameObject obj = uiMgr.CreateButton( uiLayout, menuRoot, UISprite.Type.Sliced );
			AdjustPosition(obj, src);

			UIButtonOffset uiBtnOfs = obj.GetComponent<UIButtonOffset>();
			// Unity's Destroy takes effect at the end of the frame, so the component is still
			// attached when this method returns.
			Destroy(uiBtnOfs);
			obj.name = "YesButton";

			Rect msg = new Rect(src.x + (src.width/2), src.y, 1, 1);
			
			UILayoutLabel uiMsgLayout = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BTN_YES), 28, (int)msg.x, (int)msg.y, UILabelEffect.OUTLINE, Color.black);
			uiMsgLayout.uiFont = useFont;
			uiLayout.uiPivot = UIWidget.Pivot.Center;

			GameObject msgObj = UIManager.Instance.CreateLabel(uiMsgLayout, menuRoot);
			
			UILabel uiLabel = msgObj.GetComponent<UILabel>();
			uiLabel.color = Color.white;

			AdjustPosition(msgObj, msg);
		}
		
		{
			// The No button mirrors the Yes button at x 286, which puts its text centre at 364.
			Rect src = new Rect(286, (int)( btnPosY + fontOffsetY), 156, 64);

			UILayoutButton uiLayout = new UILayoutButton(lyr, "com_btn_ys_00", this.gameObject, "PushSoftResetNoButton", (int)src.x, (int)src.y, (int)src.width, (int)src.height, E_SE.CMN_NO);
			uiLayout.uiAtlas = useAtlas;
			uiLayout.uiPivot = UIWidget.Pivot.Left;
			
			GameObject obj = uiMgr.CreateButton( uiLayout, menuRoot, UISprite.Type.Sliced );
			
			UIButtonOffset uiBtnOfs = obj.GetComponent<UIButtonOffset>();
			Destroy(uiBtnOfs);
			obj.name = "NoButton";

			AdjustPosition(obj, src);
			
			Rect msg = new Rect(src.x + (src.width/2), src.y, 1, 1);
			
			UILayoutLabel uiMsgLayout = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BTN_NO), 28, (int)msg.x, (int)msg.y, UILabelEffect.OUTLINE, Color.black);
			uiMsgLayout.uiFont = useFont;
			uiMsgLayout.uiPivot = UIWidget.Pivot.Center;
			
			GameObject msgObj = UIManager.Instance.CreateLabel(uiMsgLayout, menuRoot);
			
			UILabel uiLabel = msgObj.GetComponent<UILabel>();
			uiLabel.color = Color.white;

			AdjustPosition(msgObj, msg);
		}
	}

	// SEはすでに鳴っているのでダイアログの方は鳴らさない
	private void PushSoftResetYesButton()
	{
		PushSoftResetYesNoButton(true);
	}

	private void PushSoftResetNoButton()
	{
		PushSoftResetYesNoButton(false);
	}

	/// <summary>
	/// Shared by both buttons. It does not hide the dialog, so the callback must call Close if the
	/// dialog should disappear.
	/// </summary>
	private void PushSoftResetYesNoButton(bool isYes)
	{
		if (callbackFunc != null)
		{
			callbackFunc(isYes);
		}
	}

	public void Open()
	{
		// menuRoot exists only after OnCreate; calling Open or Close before that throws a
		// NullReferenceException.
		menuRoot.SetActive(true);
	}

	public void Close()
	{
		menuRoot.SetActive(false);
	}

	/// <summary>
	/// Receives true for Yes and false for No.
	/// </summary>
	public delegate void SoftResetYesNoDialogCallbackFunc(bool isYes);
}

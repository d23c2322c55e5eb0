/*
 * Builds a support submenu and then drives it frame by frame through OnUpdate. The menu holds a
 * background, a title, an explanatory message, a label with the player's stored code and a
 * four-button scroll list. OnCreate must run first, because it builds the widgets and adds the
 * three sub-panel components that the buttons open. menuState decides whether OnUpdate plays the
 * open animation, runs UpdateDialog or reports CLOSE. amState records which sub-panel, if any, is
 * active, and bRegistered (derived from SecretCode) decides which buttons respond and how they are
 * drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherMenuAdvancedUserTop : OtherMenuUIBase
{
	private enum ADVANCED_MENU_STATE
	{
		AM_MENU,
		AM_REGISTRATION,
		AM_CHANGE_PASSWORD,
		AM_CHANGE_QUESTION,
		AM_INFORMATION,
	}

	/// <summary>
	/// Lists with at most this many entries get scrolling and the scrollbar turned off in
	/// CheckListScroll; m_aeMsg has four entries, so 4 &lt;= 4 and the list never scrolls.
	/// </summary>
	const int MAX_DISP_NUM = 4;	
	
    /// <summary>
    /// Entry i labels button i and is wired to the method OnClickedListButton_i. Index 0 is treated
    /// as the registration button and indices 1 and 2 as the change buttons, so reordering this
    /// array changes which action each label triggers.
    /// </summary>
    private E_SYS_MSG[] m_aeMsg = new E_SYS_MSG[] {
		E_SYS_MSG.CMD_SONOTA_SUPPORT_REGISTRATION ,
		E_SYS_MSG.CMD_SONOTA_SUPPORT_PASSWORD ,
		E_SYS_MSG.CMD_SONOTA_SUPPORT_SECRET ,
		E_SYS_MSG.CMD_SONTA_REFERENCE ,
	};
	    
    /// <summary>
    /// Starts at AM_MENU, the enum's first value. Every click handler acts only in that state, so
    /// clicks are ignored while a sub-panel is open.
    /// </summary>
    private ADVANCED_MENU_STATE amState;
    
    private OtherMenuAdvancedUserRegistration objRegistration;
    private OtherMenuAdvancedUserChangePassword objPassword;
    private OtherMenuAdvancedUserChangeQuestion objQuestion;
    
    private UIScrollList scrollList;
    
    private GameObject objRegistrationBtn;
    /// <summary>
    /// Holds the buttons at list indices 1 and 2, which UpdateButton enables and disables as a
    /// group. It is cleared in OnCreate so a repeated OnCreate does not keep buttons from an
    /// earlier build.
    /// </summary>
    private List<GameObject> listobjChanges = new List<GameObject>();
    
    private bool bShowCode;
    
    /// <summary>
    /// True when the player's SecretCode is non-empty. It is set in OnCreate and refreshed on every
    /// UpdateDialog call.
    /// </summary>
    private bool bRegistered;
    
    /// <summary>
    /// The label that shows the code or the no-registration message; UpdateDialog rewrites its text
    /// each frame.
    /// </summary>
    private UILabel uiLabelID;
		
    /// <summary>
    /// Builds all widgets, creates the sub-panel components, hides menuRoot and sets menuState to
    /// START so the next OnUpdate plays the open animation.
    /// </summary>
    public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_REAR)
    {
    	DecidePutInfo(title, lyr);

		menuRoot.name = "OtherMenuAdvancedUserTopRoot";
		
		//シリアルキーが登録されているか判定
        bRegistered = DataManager.GetVPlayer().SecretCode != string.Empty;
        
        if((listobjChanges != null) && (listobjChanges.Count > 0))
        {
        	listobjChanges.Clear();
        }
        
        GameObject objback;        
        UILayoutSprite uiParamBack = new UILayoutSprite(
        UILayer.LAYER_MIDDLE
        , "etc_bg"
        , 0
        , 0
        , false
        );
        uiParamBack.uiPivot = UIWidget.Pivot.TopLeft;
        objback = UIManager.Instance.CreateSprite(uiParamBack, null);
		// menuRoot takes the background's parent, and then the background becomes a child of
		// menuRoot, so it moves and hides together with menuRoot.
		menuRoot.transform.parent = objback.transform.parent;
		menuRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		menuRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        UIManager.RelateParentChild( menuRoot, objback, false );

		//タイトル
		int TitleHosei_x = 62;
		int TitleHosei_y = 99;

		GameObject objtitle;
        UILayoutSprite uiParamtitle = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", TitleHosei_x, TitleHosei_y, true);
        uiParamtitle.uiPivot = UIWidget.Pivot.TopLeft;
        objtitle = UIManager.Instance.CreateSprite(uiParamtitle, null);
        UIManager.RelateParentChild( menuRoot, objtitle, false );

        //タイトルテキスト
	    int HonbunHosei_x = 270;
	    int HonbunHosei_y = 124;
        GameObject objnomal;
        UILayoutLabel uiParamnomal = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_SUPPORT),24, HonbunHosei_x, HonbunHosei_y, UILabelEffect.OUTLINE, Color.white);
        objnomal = UIManager.Instance.CreateLabel(uiParamnomal, null);
        UIManager.RelateParentChild(menuRoot, objnomal, false );


        GameObject objDialog;
        int DialogHosei_x = 16;
        int DialogHosei_y = 173;
        int DialogHosei_width = 508;
        int DialogHosei_height = 242;
        // The layout takes a centre point, so the top-left corner (16, 173) plus half the size
        // gives the centre: 16+508/2 = 270 and 173+242/2 = 294.
        UILayoutSprite uiParamDialog = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", DialogHosei_x+DialogHosei_width/2, DialogHosei_y+DialogHosei_height/2, DialogHosei_width, DialogHosei_height, true);
        objDialog = UIManager.Instance.CreateSprite(uiParamDialog, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, objDialog, false );

		{
	        UILayoutLabel uiParamHanyou;             
	        GameObject objHanyou;
	        
	        int hosei_x = 50;
	        int hosei_y = 208;
	        int hosei_width = 440;
	        int hosei_height = 92;
	        
	        string sMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_MES);
	        
	        uiParamHanyou = new UILayoutLabel(UILayer.LAYER_FRONT, sMsg, 20, hosei_x, hosei_y+hosei_height/2, hosei_width, hosei_height);
	        uiParamHanyou.uiPivot = UIWidget.Pivot.Left;
	        
	        objHanyou = UIManager.Instance.CreateLabel(uiParamHanyou, null);
	        UILabel textlab= objHanyou.GetComponent<UILabel>();
	        textlab.color = UIManager.Instance.defaultBlack;
	        UIManager.RelateParentChild(animeRoot, objHanyou, false );
		}
		
		{
	        UILayoutLabel uiParamHanyou;             
	        GameObject objHanyou;
	        
	        int hosei_x = 50;
	        int hosei_y = 328;
	        int hosei_width = 440;
	        int hosei_height = 20;
	        
	        string sMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_YOUR_ACCOUNT);
	        
	        uiParamHanyou = new UILayoutLabel(UILayer.LAYER_FRONT, sMsg, 20, hosei_x+hosei_width/2, hosei_y+hosei_height/2, hosei_width, hosei_height);
	        uiParamHanyou.uiPivot = UIWidget.Pivot.Center;
	        
	        objHanyou = UIManager.Instance.CreateLabel(uiParamHanyou, null);
	        UILabel textlab= objHanyou.GetComponent<UILabel>();
	        textlab.color = UIManager.Instance.defaultBlack;
	        UIManager.RelateParentChild(animeRoot, objHanyou, false );
		}
		
		{
	        UILayoutLabel uiParamK;             
	        GameObject objK;
	        
	        int hosei_x = 40;
	        int hosei_y = 352;
	        int hosei_width = 460;
	        int hosei_height = 20;
	        		
			string sMsg;
			if(DataManager.GetVPlayer().SecretCode == string.Empty)
			{
				// 複数タイトルのため、登録がない時は、文字を変更する
				sMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_YOUR_ACCOUNT_NO_REGISTRATION);
			}
			else
			{
	        	sMsg = DataManager.GetVPlayer().SecretCode;
			}
	        // The label is created with this 33-character placeholder, set to ShrinkContent, and
	        // then given its real text. A code wider than the 440-pixel box shrinks to fit instead
	        // of spilling out.
	        string sMaxMsg =    "012345678901234567890123456789012";        
	        uiParamK = new UILayoutLabel(UILayer.LAYER_FRONT, sMaxMsg, 20, hosei_x+hosei_width/2, hosei_y+hosei_height/2, hosei_width, hosei_height);
	        uiParamK.uiPivot = UIWidget.Pivot.Center;
	        
	        objK = UIManager.Instance.CreateLabel(uiParamK, null);
	        UILabel textlab= objK.GetComponent<UILabel>();
	        textlab.color = UIManager.Instance.defaultBlack;
			textlab.overflowMethod = UILabel.Overflow.ShrinkContent;
			textlab.text = sMsg;
			// The label is kept so UpdateDialog can replace its text after a registration changes
			// SecretCode.
			uiLabelID = textlab;
	        UIManager.RelateParentChild(animeRoot, objK, false );
		}

	    int list_x = 0;
	    int list_y = 420;
		int list_width = 540;
		int list_height = 440; 
		UILayoutScrollList uiParamList;
		GameObject objList;
		
		int fream_height = 450;
		int move_height = 108;
		
		int ListNum = m_aeMsg.Length;
		// Scroll
		//---------------------------
		// Object
        uiParamList = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, list_x+list_width/2, list_y+list_height/2, list_width, list_height, fream_height, move_height, false, 0, false, true);
        objList = UIManager.Instance.CreateScrollList(uiParamList, null, UISprite.Type.Sliced);
        scrollList = objList.GetComponent<UIScrollList>();

        UIManager.RelateParentChild( animeRoot, objList, false );

        for (int i=0; i < ListNum; ++i)
        {
            //Buttonの作成
			int hosei_btn_x = 68 ;
			// Buttons are 108 pixels tall but spaced 106 apart, so neighbours overlap by 2 pixels:
			// i = 0 gives y 340, and i = 3 gives 340 + 3*106 = 658.
			int hosei_btn_y = 340 + i * (108 - 2);
			int hosei_btn_width = 404 + 0;
			int hosei_btn_height = 108 + 0;
			// Button
			//---------------------------
			// Object
			GameObject item = null;

			//// Graphic
			string spriteName      = "com_btn_00_00";
			//// Method
			string OnClickCallback  = "OnClickedListButton_" + i;

			UILayoutButton uiParam = new UILayoutButton(UILayer.LAYER_MIDDLE, spriteName, this.gameObject, OnClickCallback,
		                                                     hosei_btn_x + hosei_btn_width/2, hosei_btn_y + hosei_btn_height/2, hosei_btn_width, hosei_btn_height, E_SE.CMN_CHOICE, "");

			uiParam.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

			uiParam.EffectType = UIButtonEffect.EffectType.START;
			item = UIManager.Instance.CreateButton(uiParam, null);

			// The button's name is its list index as a string.
			item.name = i.ToString();

			// Relation
			UIManager.RelateParentChild( animeRoot, item, false );
	    
			//ここから↓子描画
				int x = 0 ;
				int y =  - 2;
				string text = SysMsgManager.GetMsg( m_aeMsg[i]);
				int fontSize = 28;
				UILayoutLabel uiParamLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE,text,fontSize,x,y);
				uiParamLabel.uiPivot = UIWidget.Pivot.Center;
				UIManager.Instance.CreateLabel(uiParamLabel,item);
			//ここまで↑子

			if(i == 0)
			{
				objRegistrationBtn = item;
			}
			else if( (i == 1 ) || (i ==2 ) )
			{
				listobjChanges.Add(item);
			}
			
	        scrollList.AddItem(item);
        }
        
        scrollList.DispStart();

		//リストの決まった要素数以下の場合非表示にする。
        CheckListScroll(ListNum);
	
		CreateBackBtn("OnClickedBackButton", menuRoot);
				
		// The three sub-panels live as components on this same GameObject. They are only created
		// here; their own OnCreate runs when the matching button is clicked.
		objRegistration = this.gameObject.AddComponent<OtherMenuAdvancedUserRegistration>();
		objPassword = this.gameObject.AddComponent<OtherMenuAdvancedUserChangePassword>();
		objQuestion = this.gameObject.AddComponent<OtherMenuAdvancedUserChangeQuestion>();
		
		menuRoot.SetActive(false);

		menuState = STATE.START;
    }
    
    /// <summary>
    /// When the item count fits without scrolling, this disables the ScrollView component and hides
    /// the scrollbar background and foreground sprites. Longer lists keep scrolling.
    /// </summary>
    private void CheckListScroll(int ListNum)
    {
    	if(ListNum <= MAX_DISP_NUM)
    	{
    		Transform trScrollView = scrollList.transform.FindChild("ListView").FindChild("ScrollView");    		
    		if(trScrollView!=null)
			{			
				UIScrollView scView = trScrollView.GetComponent<UIScrollView>();
				scView.enabled = false;
			}

    		Transform trBack = scrollList.transform.FindChild("scrollbar").FindChild("Background");
    		UISprite scrollBack = trBack.gameObject.GetComponent<UISprite>();
    		scrollBack.gameObject.SetActive(false);
    		
    		Transform trFore = scrollList.transform.FindChild("scrollbar").FindChild("Foreground");
    		UISprite scrollFore = trFore.gameObject.GetComponent<UISprite>();
    		scrollFore.gameObject.SetActive(false);
    	}
    }
    
	/// <summary>
	/// Closes only from the plain menu and when bShowCode is false. During a sub-panel the back
	/// press is ignored, because that sub-panel handles its own close.
	/// </summary>
	private void OnClickedBackButton()
	{
		if( (amState == ADVANCED_MENU_STATE.AM_MENU) && (bShowCode == false) )
		{
			OnClose(ANIME.INVALID, "CloseAnimeEnd");
		}
	}
	
	/// <summary>
	/// Registration opens only while no code is stored. Buttons 1 and 2 use the opposite gate, so
	/// these handlers agree with the enabled and disabled look set by UpdateButton.
	/// </summary>
	private void OnClickedListButton_0()
	{
		if( (amState == ADVANCED_MENU_STATE.AM_MENU) && (bRegistered == false) )
		{
			objRegistration.OnCreate("", UILayer.LAYER_FRONT);
			
			amState = ADVANCED_MENU_STATE.AM_REGISTRATION;
		}
	}
	
	private void OnClickedListButton_1()
	{
		if( (amState == ADVANCED_MENU_STATE.AM_MENU) && (bRegistered == true) )
		{
			objPassword.OnCreate("", UILayer.LAYER_FRONT);
			
			amState = ADVANCED_MENU_STATE.AM_CHANGE_PASSWORD;
		}
	}
	
	private void OnClickedListButton_2()
	{
		if( (amState == ADVANCED_MENU_STATE.AM_MENU) && (bRegistered == true) )
		{
	    	objQuestion.OnCreate("", UILayer.LAYER_FRONT);
	    	
	    	amState = ADVANCED_MENU_STATE.AM_CHANGE_QUESTION;
		}
	}
	
	/// <summary>
	/// Works whether or not a code is registered, and opens the inquiry address from WebViewManager
	/// through Application.OpenURL.
	/// </summary>
	private void OnClickedListButton_3()
	{
		if(amState == ADVANCED_MENU_STATE.AM_MENU )
		{
			Application.OpenURL(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_INQUIRY ));
		}
	}
	
    /// <summary>
    /// Restyles the buttons to match bRegistered. A disabled button gets effect NONE, sound
    /// COMMON_END and sprite com_btn_00_01; an enabled one gets START, CMN_CHOICE and
    /// com_btn_00_00. With a code stored, registration is disabled and buttons 1 and 2 are enabled;
    /// without one, the reverse. Each button's child named Background is the sprite that changes.
    /// </summary>
    private void UpdateButton()
    {
    	if(bRegistered)
    	{
			UIButtonEffect effect = objRegistrationBtn.GetComponent<UIButtonEffect>();
		    effect.SetEffectType(UIButtonEffect.EffectType.NONE);
		    
			UIButtonInteract interact = objRegistrationBtn.GetComponent<UIButtonInteract>();
		    interact.SetSeLabel(E_SE.COMMON_END);

			foreach(Transform tr in objRegistrationBtn.GetComponentsInChildren<Transform>())
			{
				if(tr.gameObject.name == "Background")
				{
					UISprite spBar = tr.gameObject.GetComponent<UISprite>();
					spBar.spriteName = "com_btn_00_01";
				}
			}
			
			foreach(GameObject obj in listobjChanges)
			{		
				UIButtonEffect effectChanges = obj.GetComponent<UIButtonEffect>();
			    effectChanges.SetEffectType(UIButtonEffect.EffectType.START);
			    
				UIButtonInteract interactChanges = obj.GetComponent<UIButtonInteract>();
			    interactChanges.SetSeLabel(E_SE.CMN_CHOICE);

				foreach(Transform tr in obj.GetComponentsInChildren<Transform>())
				{
					if(tr.gameObject.name == "Background")
					{
						UISprite spBar = tr.gameObject.GetComponent<UISprite>();
						spBar.spriteName = "com_btn_00_00";
					}
				}
			}
    	}
    	else
    	{
			UIButtonEffect effect = objRegistrationBtn.GetComponent<UIButtonEffect>();
		    effect.SetEffectType(UIButtonEffect.EffectType.START);
		    
			UIButtonInteract interact = objRegistrationBtn.GetComponent<UIButtonInteract>();
		    interact.SetSeLabel(E_SE.CMN_CHOICE);

			foreach(Transform tr in objRegistrationBtn.GetComponentsInChildren<Transform>())
			{
				if(tr.gameObject.name == "Background")
				{
					UISprite spBar = tr.gameObject.GetComponent<UISprite>();
					spBar.spriteName = "com_btn_00_00";
				}
			}
			
			foreach(GameObject obj in listobjChanges)
			{		
				UIButtonEffect effectChanges = obj.GetComponent<UIButtonEffect>();
			    effectChanges.SetEffectType(UIButtonEffect.EffectType.NONE);
			    
				UIButtonInteract interactChanges = obj.GetComponent<UIButtonInteract>();
			    interactChanges.SetSeLabel(E_SE.COMMON_END);

				foreach(Transform tr in obj.GetComponentsInChildren<Transform>())
				{
					if(tr.gameObject.name == "Background")
					{
						UISprite spBar = tr.gameObject.GetComponent<UISprite>();
						spBar.spriteName = "com_btn_00_01";
					}
				}
			}
    	}
		
    }
    
    /// <summary>
    /// Called every frame in the NORMAL state. It re-reads SecretCode so a code saved by the
    /// registration sub-panel shows at once, updates the label and button styles, and then forwards
    /// the update to the active sub-panel.
    /// </summary>
    private void UpdateDialog()
    {
		//シリアルキーが登録されているか判定
        bRegistered = DataManager.GetVPlayer().SecretCode != string.Empty;
        
        string sMsg;
		if(DataManager.GetVPlayer().SecretCode == string.Empty)
		{
			// 複数タイトルのため、登録がない時は、文字を変更する
			sMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_YOUR_ACCOUNT_NO_REGISTRATION);
		}
		else
		{
	      	sMsg = DataManager.GetVPlayer().SecretCode;
		}
        uiLabelID.text = sMsg;
      		
		UpdateButton();

    	// While a sub-panel is active, menuRoot is hidden each frame. When the sub-panel's
    	// OnUpdate returns CLOSE, menuRoot is shown again, the sub-panel is deactivated and
    	// amState returns to AM_MENU, which lets the list buttons respond again. In AM_MENU
    	// nothing is forwarded.
    	switch(amState)
    	{
    	case ADVANCED_MENU_STATE.AM_REGISTRATION:
    		menuRoot.SetActive(false);
    		
    		MenuBase.RETCODE retcode = objRegistration.OnUpdate();
    		if(retcode == RETCODE.CLOSE)
    		{
    			menuRoot.SetActive(true);
    			objRegistration.DeactiveMenu();
    			
    			amState = ADVANCED_MENU_STATE.AM_MENU;
    		}
    	break;
    	case ADVANCED_MENU_STATE.AM_CHANGE_PASSWORD:
    		menuRoot.SetActive(false);
    		
    		retcode = objPassword.OnUpdate();
    		if(retcode == RETCODE.CLOSE)
    		{
    			menuRoot.SetActive(true);
    			objPassword.DeactiveMenu();
    			
    			amState = ADVANCED_MENU_STATE.AM_MENU;
    		}
    	break;
    	case ADVANCED_MENU_STATE.AM_CHANGE_QUESTION:
    		menuRoot.SetActive(false);
    		
    		retcode = objQuestion.OnUpdate();
    		if(retcode == RETCODE.CLOSE)
    		{
    			menuRoot.SetActive(true);
    			objQuestion.DeactiveMenu();
    			
    			amState = ADVANCED_MENU_STATE.AM_MENU;
    		}
    	break;
    	}
    	
    }

    /// <summary>
    /// Setting START means the next OnUpdate plays the open animation again, so a deactivated menu
    /// can be shown again.
    /// </summary>
    public override void DeactiveMenu()
    {
    	menuState = STATE.START;
    
		menuRoot.SetActive(false);
    }

	/// <summary>
	/// Called by name from OnClose in OnClickedBackButton once the close animation ends. It turns
	/// event notification back on and sets CLOSE, so the next OnUpdate reports the close to the
	/// caller.
	/// </summary>
	protected override void CloseAnimeEnd()
	{
		// 復帰
		UIManager.SetEventNotification(true);
		
		menuState = STATE.CLOSE;
	}


	/// <summary>
	/// Only the CLOSE state returns RETCODE.CLOSE; START, NORMAL and any other state return
	/// RETCODE.START, so the caller keeps updating until the close animation has finished.
	/// </summary>
	public MenuBase.RETCODE OnUpdate()
    {
    	MenuBase.RETCODE retcode = MenuBase.RETCODE.START;
        switch(menuState)
        {
        case STATE.START:
			// メニューを表示するときのアニメーションを行う.
			OnOpen(OtherMenuUIBase.ANIME.START);
        break;

        case STATE.NORMAL:
			UpdateDialog();
        break;

		case STATE.CLOSE:

			retcode = MenuBase.RETCODE.CLOSE;

			break;

        default:
        break;
        }
        
        return retcode;
    }

}

/*
 * Builds and runs the options screen with three ON/OFF rows for sound effects, background music
 * and skill confirmation, whose values live in VConfigData. OnCreate lays out every widget once.
 * Normally it builds a standalone screen with its own background, title and back button. When
 * setBattleFlag(true) was called first, it builds a raised overlay on a front layer with a close
 * button instead. Each button is wired by method name to a Push_Enable_N or Push_Disable_N
 * handler, which writes and saves the setting and then repaints that row through
 * UpdateButtonImage. OnUpdate drives the state: it opens the menu from START and reports CLOSE
 * after the close animation ends.
 */
using UnityEngine;

public class OtherMenuConfig : OtherMenuUIBase
{
	private GameObject objBase;				// ウィンドウ画像
	protected GameObject bgMsk;
	
	private bool m_bOnBattle = false;		// コンフィグ起動したのがバトル中か否か
	
	// 親画像配置用座標情報
	private const int WINDOW_IMAGE_WIDTH = 508;
	private const int WINDOW_IMAGE_HEIGHT = 370;
	
	/// <summary>
	/// Indexed [row, column]. Row 0 is SE, row 1 is BGM and row 2 is skill confirmation, matching
	/// mesID and the Push_ handler suffixes. Column 0 is ON and column 1 is OFF.
	/// </summary>
	private GameObject[,] objButton = new GameObject[3, 2];		// Button
	private GameObject[,] objBtnTxt = new GameObject[3, 2];		// Buttonの文字
	
	private Color colorCode = new Color(172f / 255f, 40f / 255f, 0f);	
	private E_SYS_MSG[]	mesID = new E_SYS_MSG[]						// 表示メッセージ
	{ E_SYS_MSG.CMD_SONOTA_OPTION_SE, E_SYS_MSG.CMD_SONOTA_OPTION_BGM, E_SYS_MSG.CMD_SONOTA_OPTION_SKILL, };

	/// <summary>
	/// Captured in OnCreate from SoundManager and only read again by the debug log in
	/// Push_Enable_1.
	/// </summary>
	private E_BGM		m_eNowPlayingBGMID = E_BGM.INVALID;
	
	/// <summary>
	/// Only changes the layout if called before OnCreate, which reads the flag while building the
	/// widgets.
	/// </summary>
	public void setBattleFlag( bool bOnBattle )
	{
		m_bOnBattle = bOnBattle;
	}
	public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_MIDDLE )
	{
		if (m_bOnBattle)
		{
			this.DecidePutInfo( title, lyr );
		}
		else
		{
			this.DecidePutInfo( title, lyr );
		}
		
		m_eNowPlayingBGMID = SoundManager.Instance.playingBGMID;
		
		UIManager uiMng = UIManager.Instance;

		// In battle, every vertical position below is raised by 134; for example, the window top
		// moves from 295 to 161.
		int topPosAdjust = m_bOnBattle ? 134 : 0;		// ステータス画面上部下げ量
		
		UILayer lyrImage = (m_bOnBattle) ? UILayer.LAYER_FRONT : UILayer.LAYER_MIDDLE;

		// バトル以外（MYROOM）なら背景生成
		if( !m_bOnBattle )
		{
			UILayoutSprite layout = new UILayoutSprite( UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false);
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject objBG = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
			// Places menuRoot under the same parent as the background, at the origin with unit
			// scale, before the background is made its child.
			menuRoot.transform.parent = objBG.transform.parent;
			menuRoot.transform.localPosition = new Vector3( 0, 0, 0 );
			menuRoot.transform.localScale = new Vector3( 1, 1, 1 );

			// MenuRootと背景を親子付け
			UIManager.RelateParentChild( menuRoot, objBG, false );
		}

		// ステータス画面ではないならsplit内のテキストも追加
		if(!m_bOnBattle)
		{
			// スプリット作成
			int splitPosX = 62;
			int splitPosY = 99;
			UILayoutSprite layoutSplit = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_title_base", (int)splitPosX, (int)splitPosY, true );
			layoutSplit.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject objSpl = UIManager.Instance.CreateSprite( layoutSplit, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( menuRoot, objSpl, false );

			// "オプション"
			int label_posX = 270;
			int label_posY = 124;
			UILayoutLabel layoutLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE,
				SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_OPTION ), 24, (int)label_posX, (int)label_posY, UILabelEffect.OUTLINE, Color.white );
			GameObject labelObj = UIManager.Instance.CreateLabel( layoutLabel, null );
			UIManager.RelateParentChild( menuRoot, labelObj, false );
		}


		// 親画像
		int windowPosX = 16;
		int windowPosY = 295 - topPosAdjust;
		int imgWidth = WINDOW_IMAGE_WIDTH;
		int imgHeight = WINDOW_IMAGE_HEIGHT;
		// The top-left corner is shifted by half the size. Outside battle this gives a centre of
		// (16+254, 295+185) = (270, 480).
		UILayoutSprite windowLayout = new UILayoutSprite( lyrImage, "com_win_hanyou",(int)(windowPosX+imgWidth/2), (int)(windowPosY+imgHeight/2), imgWidth, imgHeight, false );
		windowLayout.uiAtlas = uiMng.UICommonAtlas;
		objBase = UIManager.Instance.CreateSprite( windowLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, objBase, false );
		
		// 小画像グレー
		int gray_imgPosX = 36;
		int gray_imgPosY = 320 - topPosAdjust;
		int gray_imgWidth = 466;
		int gray_imgHeight = 44;
		UILayoutSprite gray_windowLayout = new UILayoutSprite( lyrImage, "com_win_hanyou_midasi",(int)(gray_imgPosX+gray_imgWidth/2), (int)(gray_imgPosY+gray_imgHeight/2), gray_imgWidth, gray_imgHeight, false );
		gray_windowLayout.uiAtlas = uiMng.UICommonAtlas;
		objBase = UIManager.Instance.CreateSprite( gray_windowLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, objBase, false );
		
		// メッセージ表示
		int labelPosX = 73;
		int labelPosY = (int)(328 - topPosAdjust);
		int fontSize = 28;												// フォントサイズ
		int labelWidth = 392;											// 配置エリア
		int labelHeight = 28;											
		
		// The heading is centred horizontally in a 392-wide area starting at 73, at x 73+196 =
		// 269.
		UILayoutLabel gameObjLabel = new UILayoutLabel( lyrImage,											// コンフィグと表示
			SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_OPTION ), fontSize, (int)(labelPosX+labelWidth/2), (int)(labelPosY+labelHeight/2) );
		
		GameObject obj = UIManager.Instance.CreateLabel( gameObjLabel, null );
		UILabel label = obj.GetComponent<UILabel>();
		label.color = colorCode;
		UIManager.RelateParentChild( animeRoot, obj, false );
		
		// 左詰め配置
		int meLabelPosX = 46;
		int meLabelPosY = (int)(402 - topPosAdjust);
		int meLabelWidth = 120;
		int offsetY = 24;
		int lineRange = 86;		// １行の幅
		
		// One left-pivoted caption per mesID entry, stepped 86 units apart to line up with the
		// button rows. Outside battle, row 1 is centred at y 402+86+12 = 500.
		for( int cntY = 0; cntY < mesID.GetLength(0); ++cntY ) 
		{
			string messageStr = SysMsgManager.GetMsg( mesID[cntY] );
			int fontSize2 = 24;												// フォントサイズ
			UILayoutLabel layout = new UILayoutLabel( lyrImage, messageStr,
				(int)fontSize2, (int)(meLabelPosX), (int)(meLabelPosY+lineRange*cntY+offsetY/2),
				(int)(meLabelWidth), (int)(offsetY) );
			layout.uiPivot = UIWidget.Pivot.Left;
			GameObject gameObj = UIManager.Instance.CreateLabel( layout, null );
			UILabel mLabel = gameObj.GetComponent<UILabel>();
			mLabel.color = colorCode;
			UIManager.RelateParentChild( animeRoot, gameObj, false );
		}
		
		// ボタン配置
		int btn_x = 180;		// 右側座標
		int btn_y = 385 - topPosAdjust;		// 最上段
		int btn_offsetY = 64;	// オフセットY
		int btn_width = 165;	// ボタンサイズ横
		int btn_lineRange = 86; 	// 1行の幅
		int btn_widthRange = 162;	// 横のずれ具合
		for( int cntTate = 0; cntTate < objButton.GetLength(0); ++cntTate ) 
		{
			bool bEnbale = false;

			// Any row index other than 0 or 1 reads the skill-confirmation setting.
			if ( cntTate == 0 )
				bEnbale = VConfigData.IsOptionEnableSE();
			else if ( cntTate == 1)
				bEnbale = VConfigData.IsOptionEnableBGM();
			else
				bEnbale = VConfigData.IsOptionEnableSkillConfirm();

			// 横のボタン数
			for( int cntYoko = 0; cntYoko < objButton.GetLength(1); ++cntYoko ) 
			{
				string imageName;
				
				// The column that matches the stored setting gets com_btn_ys_00 and the other gets
				// com_btn_ys_01. UpdateButtonImage repeats this rule, so the two must change
				// together.
				if( bEnbale )
				{
					imageName = (cntYoko == 0) ? "com_btn_ys_00" : "com_btn_ys_01";
				}
				else
				{
					imageName = (cntYoko == 1) ? "com_btn_ys_00" : "com_btn_ys_01";
				}
				// Column 0 calls Push_Enable_<row> and column 1 calls Push_Disable_<row> on this
				// object by name, so renaming a handler disconnects its button. Outside battle,
				// row 2 column 1 is centred at (180+162+82, 385+172+32) = (424, 589).
				UILayoutButton layout = new UILayoutButton( lyrImage, imageName, base.gameObject, (cntYoko == 0)?("Push_Enable_" + cntTate):("Push_Disable_" + cntTate), (int)(btn_x+btn_widthRange*cntYoko+btn_width/2), (int)(btn_y+btn_lineRange*cntTate+btn_offsetY/2), (int)(btn_width), (int)(btn_offsetY), E_SE.CMN_CHOICE, string.Empty );
				layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
				objButton[cntTate, cntYoko] = UIManager.Instance.CreateButton( layout, null, UISprite.Type.Sliced );
				UIManager.RelateParentChild( animeRoot, objButton[cntTate, cntYoko], false );
			
				// ボタン中の文字
				int btn_label_posX = 0;
				int btn_label_posY = 0;
				string textMsg = (cntYoko == 0) ? SysMsgManager.GetMsg( E_SYS_MSG.BTN_ON ) : SysMsgManager.GetMsg( E_SYS_MSG.BTN_OFF );
				int btn_font_size = 28;
				UILayoutLabel layout2 = new UILayoutLabel( lyrImage, textMsg,
					(int)btn_font_size, (int)btn_label_posX, (int)btn_label_posY, UILabelEffect.OUTLINE, Color.black );
				layout2.uiPivot = UIWidget.Pivot.Center;
				// Created with the button as parent at (0, 0) and a centre pivot, so the ON/OFF
				// text sits in the button's middle.
				objBtnTxt[cntTate, cntYoko] = UIManager.Instance.CreateLabel( layout2, objButton[cntTate, cntYoko] );
				UILabel stLabel = objBtnTxt[cntTate, cntYoko].GetComponent<UILabel>();
				stLabel.color = uiMng.defaultWhite;
			}
		}
		
		// 戻るボタン 生成
		if( !m_bOnBattle )
		{
			// The standalone screen uses the shared back button under menuRoot, also routed to
			// PushBack.
			this.CreateBackBtn( "PushBack", menuRoot );
		}
		else
		{
			int btn_posX = 4;
			int btn_posY = 140;
			int imgSize = 72;
			UILayoutButton layout = new UILayoutButton( UILayer.LAYER_FOREFRONT, "com_btn_batu", base.gameObject, "PushBack", (int)(btn_posX+imgSize/2), (int)(btn_posY+imgSize/2), imgSize, imgSize, E_SE.COMMON_END, string.Empty );
			layout.uiAtlas = uiMng.UICommonAtlas;
			GameObject gameObj = UIManager.Instance.CreateButton( layout, null, UISprite.Type.Simple );
			
			UIButtonOffset btnOffset = gameObj.GetComponent<UIButtonOffset>();
			// Removes the UIButtonOffset component that the created close button carries.
			Destroy( btnOffset );
			
			UIManager.RelateParentChild( animeRoot, gameObj, false );
		}
		
		// The menu stays hidden until OnUpdate sees STATE.START and calls OnOpen.
		menuRoot.SetActive(false);
		this.menuState = STATE.START;
	}
	
	// マスク作成
	private void CreateMask( UILayer lyr )
	{
		UIManager uiMng = UIManager.Instance;
		int w = uiMng.ImageWidth * 2;
		int h = uiMng.ImageHeight * 2;
		
		int x = uiMng.ImageWidth / 2;
		int y = uiMng.ImageHeight / 2;
		
		UILayoutActiveSprite layout = new UILayoutActiveSprite( lyr, "fadeMask", x, y, w, h );
		layout.uiAtlas = uiMng.UICommonAtlas;
		this.bgMsk = uiMng.CreateActiveSprite( layout, null, UISprite.Type.Simple );
		UISprite bgSpr = this.bgMsk.GetComponent<UISprite>();
		bgSpr.color = Color.black;
		bgSpr.alpha = UIManager.Instance.DisableMaskAlpha;
		UIManager.RelateParentChild(this.menuRoot, this.bgMsk, false);
	}
	
	private void PushBack()
	{
		// Only acts in STATE.NORMAL, so presses while opening or closing are ignored. It saves
		// once more and starts a close animation that finishes in CloseAnimeEnd.
		if (menuState == STATE.NORMAL)
		{
			VConfigData.Save();
			this.OnClose( ANIME.INVALID, "CloseAnimeEnd" );
		}
	}
	
	private void Push_Enable_0()
	{
		VConfigData.SetOptionEnableSE( true );
		VConfigData.Save();
		UpdateButtonImage( 0 );
	}
	private void Push_Enable_1()
	{
		VConfigData.SetOptionEnableBGM( true );
		VConfigData.Save();
		// Logs the ID stored at OnCreate, then restarts whatever BGM ID SoundManager currently
		// reports.
		Debug.Log ( m_eNowPlayingBGMID );
		SoundManager.Instance.PlayBGM( SoundManager.Instance.playingBGMID );
		UpdateButtonImage( 1 );
	}
	private void Push_Enable_2()
	{
		VConfigData.SetOptionEnableSkillConfirm( true );
		VConfigData.Save();
		UpdateButtonImage( 2 );
	}
	
	private void Push_Disable_0()
	{
		VConfigData.SetOptionEnableSE( false );
		VConfigData.Save();
		UpdateButtonImage( 0 );
	}
	private void Push_Disable_1()
	{
		// Music is stopped before the disabled setting is stored and saved.
		SoundManager.Instance.StopBGM();
		VConfigData.SetOptionEnableBGM( false );
		VConfigData.Save();
		UpdateButtonImage( 1 );
	}
	
	private void Push_Disable_2()
	{
		VConfigData.SetOptionEnableSkillConfirm( false );
		VConfigData.Save();
		UpdateButtonImage( 2 );
	}
	
	/// <summary>
	/// nDataIdx must be 0 to 2. Other values fall into the skill-confirmation branch but then index
	/// objButton out of range.
	/// </summary>
	private void UpdateButtonImage(int nDataIdx)
	{
		bool bEnbale = false;
		if ( nDataIdx == 0 ) // SE On/Off
			bEnbale = VConfigData.IsOptionEnableSE();
		else if ( nDataIdx == 1) // BGM On/Off
			bEnbale = VConfigData.IsOptionEnableBGM();
		else // スキル発動確認
			bEnbale = VConfigData.IsOptionEnableSkillConfirm();

		for( int cntYoko = 0; cntYoko < objButton.GetLength(1); ++cntYoko )
		{
			string imageName;

			if( bEnbale )
			{
				imageName = (cntYoko == 0) ? "com_btn_ys_00" : "com_btn_ys_01";
			}
			else
			{
				imageName = (cntYoko == 1) ? "com_btn_ys_00" : "com_btn_ys_01";
			}
			// Takes the first UISprite on the button or its children and swaps only its sprite
			// name, leaving the text untouched.
			UISprite spr = this.objButton[nDataIdx, cntYoko].GetComponentInChildren<UISprite>();
			spr.spriteName = imageName;
		}
	}
	
	private void UpdateAllButton()
	{
		// Repaints all three rows from the current VConfigData values.
		for ( int i = 0 ; i < objButton.GetLength(0) ; i++ )
		{
			UpdateButtonImage( i );
		}
	}

	/// <summary>
	/// Invoked by name from OnClose. It restores event notification and sets CLOSE, which OnUpdate
	/// then reports.
	/// </summary>
	protected override void CloseAnimeEnd()
	{
		UIManager.SetEventNotification( true );
		this.menuState = STATE.CLOSE;
	}
	
	// Rootの削除(UIの再利用に必要)
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();
		Destroy( menuRoot );
		menuRoot = null;
	}
	
	/// <summary>
	/// Returns START in every state except CLOSE. While in START, it calls OnOpen on each call
	/// until the state changes.
	/// </summary>
	public RETCODE OnUpdate()
	{
		RETCODE ret = RETCODE.START;
		switch(this.menuState)
		{
		case STATE.START:
			this.OnOpen( ANIME.START );
			break;
		case STATE.NORMAL:
			
			break;
		case STATE.CLOSE:
			ret = RETCODE.CLOSE;
			break;
		default:break;
		}
		return ret;
	}
};

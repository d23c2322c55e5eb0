/*
 * Builds and runs a screen for registering a secret question and answer. OnCreate builds every
 * widget once, hides menuRoot and sets menuState to START. OnUpdate then calls OnOpen while the
 * state is START, and returns CLOSE once CloseAnimeEnd has set it. A dropdown shows four question
 * rows over a black mask, and picking a row stores its index in nQuestionID and highlights it
 * through listBtnSpr. The confirm button checks the choice and the typed answer, fades out and
 * sends both through NetUtil.Question; the callbacks fade back in and show either a completion
 * dialog or a retry dialog.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

// 秘密の質問登録
public class OtherMenuAdvancedUserChangeQuestion : OtherMenuUIBase
{
	/// <summary>
	/// Gold text colour for the two field captions; it has the same values as colorListSelected.
	/// </summary>
	Color colorCode = new Color( 1f, 0.7529412f ,0f, 1.0f );
	Color colorCodeOutline = new Color( 0.24705882f, 0.20784314f, 0.1882353f, 1.0f );
	
	/// <summary>
	/// Row background when a row is not selected; SetListBtnColor switches each row between this
	/// and colorListSelected.
	/// </summary>
	Color colorListBase = new Color( 0.9411765f, 0.9411765f, 0.9411765f, 1.0f );
	Color colorListSelected = new Color( 1f, 0.7529412f ,0f, 1.0f );
	
	/// <summary>
	/// Window sprite; the two gold captions are parented to it rather than to animeRoot.
	/// </summary>
	GameObject objBase;
	/// <summary>
	/// Input form for the answer; ProcessCode and the retry handler read the UIInput inside it at
	/// send time, so a retry sends whatever the field holds then.
	/// </summary>
	GameObject m_objSecretAnsForm;
	
	/// <summary>
	/// Handed to the input form as its starting text.
	/// </summary>
	string strAns;
	/// <summary>
	/// Chosen question as 0 to 3, or -1 until a row is picked. It is used as the message offset, as
	/// the index into listBtnSpr, and cast to QuestionType when sending.
	/// </summary>
	int nQuestionID;
	
	/// <summary>
	/// Header label of the dropdown; ShowList, CloseList and the PushList handlers rewrite its
	/// text.
	/// </summary>
	UILabel uiQuestionLabel;
	/// <summary>
	/// Arrow label of the dropdown; it switches between the down and up glyphs as the list closes
	/// and opens.
	/// </summary>
	UILabel uiTriangle;
	
	/// <summary>
	/// Full-screen mask and list panel; they are always shown or hidden together and are destroyed
	/// in DeactiveMenu.
	/// </summary>
	GameObject objListMask = null;
	GameObject objListBase = null;

	/// <summary>
	/// Background sprites of the four question rows, in the order the rows are made, so index i is
	/// question i.
	/// </summary>
	List<UISprite> listBtnSpr = new List<UISprite>();
	
	public OtherMenuAdvancedUserChangeQuestion() : base(){}
	
	/// <summary>
	/// Builds all widgets but leaves them inactive; nothing shows until OnUpdate sees START and
	/// calls OnOpen.
	/// </summary>
	public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_REAR )
	{
		DecidePutInfo( title, lyr );
		menuRoot.name = "OtherMenuAdvancedUserRegistrationRoot";

		UIManager mgrUI = UIManager.Instance;

		// No question is selected on a fresh build, so the header shows the placeholder and no row
		// is highlighted.
		nQuestionID = -1;
		
		// Emptied before the rows are rebuilt; leftover sprites from an earlier build would shift
		// the indexes SetListBtnColor relies on.
		if( listBtnSpr != null && listBtnSpr.Count > 0 )
		{
			listBtnSpr.Clear();
		}
		
		// 背景
		var layBG = new UILayoutSprite( UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false );
		layBG.uiPivot = UIWidget.Pivot.TopLeft;
		
		var objBG = UIManager.Instance.CreateSprite( layBG, null );

		// menuRoot is placed beside the background, reset to zero position and unit scale, and
		// then made the background's parent.
		menuRoot.transform.parent = objBG.transform.parent;
		menuRoot.transform.localPosition = new Vector3( 0f, 0f, 0f );
		menuRoot.transform.localScale = new Vector3( 1f, 1f, 1f );

		UIManager.RelateParentChild( menuRoot, objBG );
		
		// タイトルラベル
		int TITLE_TOP = 62;
		int TITLE_LEFT = 99;
		var layTitleBG = new UILayoutSprite(
			UILayer.LAYER_MIDDLE ,
			"com_prt_title_base" ,
			TITLE_TOP ,
			TITLE_LEFT ,
			true );
		layTitleBG.uiPivot = UIWidget.Pivot.TopLeft;
		var objTitleBG = UIManager.Instance.CreateSprite( layTitleBG, null );
		UIManager.RelateParentChild( menuRoot, objTitleBG );
		
		// タイトル
		int TITLE_LABEL_TOP = 270;
		int TITLE_LABEL_LEFT = 124;
		UILayoutLabel layTitleLabel = new UILayoutLabel(
			UILayer.LAYER_MIDDLE, 
			SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_SUPPORT_SECRET ), 
			24, 
			TITLE_LABEL_TOP, 
			TITLE_LABEL_LEFT, 
			UILabelEffect.OUTLINE, 
			Color.white );
		var objTitleLabel = UIManager.Instance.CreateLabel( layTitleLabel, null );
		UIManager.RelateParentChild( menuRoot, objTitleLabel );

		//--------------------------------------------------------------------------
		
		// 以下アニメ対象
		int BASE_TOP = 16;
		int BASE_LEFT = 297;
		int BASE_WIDTH = 508;
		int BASE_HEIGHT = 366;
		// 画像
		var layBase = new UILayoutSprite(
			UILayer.LAYER_MIDDLE ,
			"com_win_hanyou" ,
			BASE_TOP + BASE_WIDTH / 2,
			BASE_LEFT + BASE_HEIGHT / 2,
			BASE_WIDTH,
			BASE_HEIGHT,
			true );
		// Sliced type lets the window frame stretch to 508 by 366 without distorting its corners.
		objBase = UIManager.Instance.CreateSprite( layBase, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, objBase );

		// サポート方法
		int METHOD_MES_TOP  = 50;
		int METHOD_MES_LEFT = 332;
		int METHOD_MES_WIDTH  = 440;
		int METHOD_MES_HEIGHT = 44;
		// サポート方法メッセージ
		string strMethodMes = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_SECRET_MES );
		var layMethodMes = new UILayoutLabel(
			UILayer.LAYER_FRONT ,
			strMethodMes ,
			20 ,
			METHOD_MES_TOP + METHOD_MES_WIDTH / 2 ,
			METHOD_MES_LEFT + METHOD_MES_HEIGHT / 2 ,
			METHOD_MES_WIDTH ,
			METHOD_MES_HEIGHT );
		layMethodMes.uiPivot = UIWidget.Pivot.Center;
		var objMethodMes = UIManager.Instance.CreateLabel( layMethodMes, null );
		UILabel labMethodMes = objMethodMes.GetComponent<UILabel>();
		labMethodMes.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( animeRoot, objMethodMes );



		//影のオフセット
		Vector2 vecOffset = new Vector2( 0.8f , 0.8f );
		
		// 秘密の質問
		int LABEL_QUESTION_TOP = 78;
		int LABEL_QUESTION_LEFT = 392;
		int LABEL_QUESTION_WIDTH = 384;
		int LABEL_QUESTION_HEIGHT = 24;
		string strQuestion = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_Q );
		UILayoutLabel layLabel1 = new UILayoutLabel(
			UILayer.LAYER_MIDDLE ,
			strQuestion ,
			24 ,
			LABEL_QUESTION_TOP + LABEL_QUESTION_WIDTH / 2 ,
			LABEL_QUESTION_LEFT + LABEL_QUESTION_HEIGHT / 2 ,
			LABEL_QUESTION_WIDTH ,
			LABEL_QUESTION_HEIGHT ,
			UILabelEffect.OUTLINE ,
			colorCodeOutline );
		layLabel1.uiPivot = UIWidget.Pivot.Center;
		var objLabel1 = UIManager.Instance.CreateLabel( layLabel1, null );
		UILabel uilabel1 = objLabel1.GetComponent<UILabel>();
		uilabel1.color = colorCode;
		uilabel1.effectDistance = vecOffset;
		UIManager.RelateParentChild( objBase, objLabel1 );

		
		// サポートコード
		int LABEL_CODE_TOP = 78;
		int LABEL_CODE_LEFT = 483;
		int LABEL_CODE_WIDTH = 384;
		int LABEL_CODE_HEIGHT = 24;
		
		string strCODE = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_A );
		UILayoutLabel layLabel2 = new UILayoutLabel(
			UILayer.LAYER_MIDDLE, strCODE, 24,
			LABEL_CODE_TOP + LABEL_CODE_WIDTH / 2,
			LABEL_CODE_LEFT + LABEL_CODE_HEIGHT / 2,
			LABEL_CODE_WIDTH,
			LABEL_CODE_HEIGHT,
			UILabelEffect.OUTLINE, 
			colorCodeOutline );
		layLabel2.uiPivot = UIWidget.Pivot.Center;
		var objLabel2 = UIManager.Instance.CreateLabel( layLabel2, null );
		UILabel uilabel2 = objLabel2.GetComponent<UILabel>();
		uilabel2.color = colorCode;
		uilabel2.effectDistance = vecOffset;
		UIManager.RelateParentChild( objBase, objLabel2 );


		// サポートコード入力
		int CODE_FROM_TOP = 66;
		int CODE_FORM_LEFT = 512;
		int CODE_FORM_WIDTH = 408;
		int CODE_FORM_HEIGHT = 44;
		int FORM_FONT_SIZE = 20;		// フォームのフォントサイズ

		// テキストフォーム
		UILayoutInputForm layForm = new UILayoutInputForm(
			UILayer.LAYER_MIDDLE,
			strAns,
			24,
			"com_win_textarea_1",
			CODE_FROM_TOP + CODE_FORM_WIDTH / 2,
			CODE_FORM_LEFT + CODE_FORM_HEIGHT / 2,
			CODE_FORM_WIDTH,
			CODE_FORM_HEIGHT,
			true );
		m_objSecretAnsForm = UIManager.Instance.CreateInputForm( layForm, null, FORM_FONT_SIZE );
		// 入力欄のラベルオブジェクトから直接UILabelを取ってくる
		UILabel objSecretAnsLabel = m_objSecretAnsForm.GetComponentInChildren<UILabel>();
		objSecretAnsLabel.overflowMethod = UILabel.Overflow.ClampContent;
		UIWidget objSecretAnsLabelWidget = objSecretAnsLabel.gameObject.GetComponent<UIWidget>();
		objSecretAnsLabelWidget.width	 = 250;
		
		
		UIManager.RelateParentChild( animeRoot, m_objSecretAnsForm );
		
		//サポートコード送信
		int BTN_CODE_SEND_TOP = 190;
		int BTN_CODE_SEND_LEFT = 577;
		int BTN_CODE_SEND_WIDTH = 160;
		int BTN_CODE_SEND_HEIGHT = 64;
		GameObject objBtnSecretAns = null;
		// The string names the PushCode method of this class, so it must change if that method is
		// renamed; the same holds for ShowList, CloseList and PushList_0 to PushList_3 below.
		UILayoutButton layBtn1 = new UILayoutButton(
			UILayer.LAYER_MIDDLE,
			"com_btn_ys_00" , 
			gameObject ,
			"PushCode", 
			BTN_CODE_SEND_TOP + BTN_CODE_SEND_WIDTH / 2, 
			BTN_CODE_SEND_LEFT + BTN_CODE_SEND_HEIGHT / 2,
			BTN_CODE_SEND_WIDTH,  
			BTN_CODE_SEND_HEIGHT, 
			E_SE.CMN_CHOICE );
		layBtn1.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objBtnSecretAns = UIManager.Instance.CreateButton( layBtn1, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, objBtnSecretAns );
		
		int BTN_SECRET_ANS_LABEL_TOP = 0;
		int BTN_SECRET_ANS_LABEL_LEFT = 0;
		string strBtnSecretAsnMsg = SysMsgManager.GetMsg( E_SYS_MSG.BTN_CONFIRM );

		UILayoutLabel layBtnLabel = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			strBtnSecretAsnMsg, 
			28, 
			BTN_SECRET_ANS_LABEL_TOP, 
			BTN_SECRET_ANS_LABEL_LEFT, 
			UILabelEffect.OUTLINE, 
			Color.black );
		layBtnLabel.uiPivot = UIWidget.Pivot.Center;
		// Created with the button as parent at offset 0,0 and a centre pivot, so the caption sits
		// in the middle of the button and moves with it.
		var objBtnLabel = UIManager.Instance.CreateLabel( layBtnLabel, objBtnSecretAns );
		UILabel uiBtnLabel = objBtnLabel.GetComponent<UILabel>();
		uiBtnLabel.color = UIManager.Instance.defaultWhite;

		// 戻るボタン
		CreateBackBtn( "PushBack", menuRoot );
		
		//--------------------------------------------------------------------------
		
		// 質問リスト
		int BTN_LIST_LEFT = 66;
		int BTN_LIST_TOP = 422;
		int BTN_LIST_WIDTH = 408;
		int BTN_LIST_HEIGHT = 44;
		
		GameObject objBtnList = null;
		// The dropdown header is a button with no press effect; tapping it opens the list through
		// ShowList.
		UILayoutButton layBtnList = new UILayoutButton(
			UILayer.LAYER_MIDDLE,
			"com_win_textarea_1" , 
			gameObject,
			"ShowList",
			BTN_LIST_LEFT + BTN_LIST_WIDTH / 2,
			BTN_LIST_TOP + BTN_LIST_HEIGHT / 2,
			BTN_LIST_WIDTH, 
			BTN_LIST_HEIGHT, 
			E_SE.CMN_CHOICE);
		layBtnList.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		layBtnList.EffectType = UIButtonEffect.EffectType.NONE;
		objBtnList = UIManager.Instance.CreateButton( layBtnList, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, objBtnList );
		
		// The mask is twice the image size in each direction and is positioned at the image's
		// midpoint, so it reaches past every screen edge while the list is open.
		int BGMASK_LEFT = mgrUI.ImageWidth * 2;
		int BGMASK_TOP = mgrUI.ImageHeight * 2;

		int BGMASK_POSX = mgrUI.ImageWidth / 2 ;
		int BGMASK_POSY = mgrUI.ImageHeight / 2 ;
		
		// 重ね合わせ用の画像
		
		UILayoutActiveSprite layActiveBG = new UILayoutActiveSprite(
			UILayer.LAYER_MIDDLE,
			"fadeMask",
			BGMASK_POSX,
			BGMASK_POSY,
			BGMASK_LEFT,
			BGMASK_TOP);
		layActiveBG.uiAtlas = mgrUI.UICommonAtlas;
		
		objListMask = mgrUI.CreateActiveSprite(layActiveBG, null, UISprite.Type.Simple );
		UISprite uiBGImageCover = objListMask.GetComponent<UISprite>();
		uiBGImageCover.color = Color.black;
		// Black at DisableMaskAlpha dims everything behind the open list.
		uiBGImageCover.alpha = UIManager.Instance.DisableMaskAlpha;
		UIManager.RelateParentChild( animeRoot, objListMask );
		
		
		// The panel height of 210 covers the close row and the four question rows below the
		// header. The rows are 34 high with centres from 449 to 605, so they span 432 to 622.
		int LIST_BASE_HEIGHT = 210;	// 描画用
		UILayoutSprite layListBase = new UILayoutSprite(
			UILayer.LAYER_FRONT,
			"com_win_textarea_1",
			BTN_LIST_LEFT + BTN_LIST_WIDTH / 2,
			BTN_LIST_TOP + LIST_BASE_HEIGHT / 2,
			BTN_LIST_WIDTH,
			LIST_BASE_HEIGHT,
			true);
		objListBase = UIManager.Instance.CreateSprite( layListBase, null, UISprite.Type.Sliced);
		objListBase.GetComponent<UISprite>().alpha = 1f;
		UIManager.RelateParentChild( animeRoot, objListBase );
		
		// Worked values: LIST_CLOSE_TOP = 66 + 12 + 22 - 15 = 85 and LIST_CLOSE_LEFT = 422 + 10 =
		// 432, so the close row is centred at 85 + 185 = 270 and 432 + 17 = 449.
		int LIST_CLOSE_TOP = BTN_LIST_LEFT + 12 + 22 - 15;
		int LIST_CLOSE_LEFT = BTN_LIST_TOP + 10;
		int LIST_CLOSE_WIDTH = 370;
		int LIST_CLOSE_HEIGHT = 34;
		// Gap between rows; each row takes 34 + 5 = 39 units of height.
		int LIST_CLOSE_SPACE = 5;// ボタン未満で何かで代用
		UILayoutButton layCloseBtn = new UILayoutButton(
			UILayer.LAYER_FOREFRONT,
			"fadeMask" , 
			gameObject,
			"CloseList",
			LIST_CLOSE_TOP + LIST_CLOSE_WIDTH / 2,
			LIST_CLOSE_LEFT + LIST_CLOSE_HEIGHT / 2,
			LIST_CLOSE_WIDTH, 
			LIST_CLOSE_HEIGHT, 
			E_SE.CMN_CHOICE);
		layCloseBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		layCloseBtn.EffectType = UIButtonEffect.EffectType.NONE;
		GameObject	objCloseBtn = UIManager.Instance.CreateButton( layCloseBtn, null, UISprite.Type.Simple  );
		// 背景色上書き
		foreach( Transform childCloseBtn in objCloseBtn.GetComponentsInChildren<Transform>() )
		{
			if( childCloseBtn.gameObject.name == "Background" )
			{
				UISprite uisprCloseBase = childCloseBtn.gameObject.GetComponent<UISprite>();
				uisprCloseBase.color = colorListBase;
			}
		}
		UIManager.RelateParentChild( objListBase, objCloseBtn );

		//--------------------------------------------------------------------------
		
		// 質問系ボタンの座標と幅と高さと余白を決める
		for( int iIdx = 0; iIdx < 4; ++iIdx )
		{
			UILayoutButton layListBtn = new UILayoutButton(
				UILayer.LAYER_FOREFRONT,
				"fadeMask" , 
				gameObject,
				"PushList_" + iIdx,
				LIST_CLOSE_TOP + LIST_CLOSE_WIDTH / 2,
				LIST_CLOSE_LEFT + LIST_CLOSE_HEIGHT / 2 + ( LIST_CLOSE_HEIGHT + LIST_CLOSE_SPACE ) * ( iIdx + 1 ),	// 下に並べる
				LIST_CLOSE_WIDTH, 
				LIST_CLOSE_HEIGHT, 
				E_SE.CMN_CHOICE);
			layListBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			layListBtn.EffectType = UIButtonEffect.EffectType.NONE;
			GameObject objListBtn = UIManager.Instance.CreateButton( layListBtn, null, UISprite.Type.Simple );
			// 背景色上書き
			foreach( Transform childList in objListBtn.GetComponentsInChildren<Transform>() )
			{
				if( childList.gameObject.name == "Background" )
				{
					UISprite uisprCloseBase = childList.gameObject.GetComponent<UISprite>();
					uisprCloseBase.color = colorListBase;
					
					// Added in row order, so list position matches iIdx and later nQuestionID.
					listBtnSpr.Add( uisprCloseBase );
				}
			}
			UIManager.RelateParentChild( objListBase, objListBtn );
			
			// The row label shares the row's x centre; its y is one unit above the row centre, as
			// note (1) below explains.
			int LIST_LABEL_LEFT = LIST_CLOSE_TOP + LIST_CLOSE_WIDTH / 2;
			int LIST_LABEL_TOP = LIST_CLOSE_LEFT + LIST_CLOSE_HEIGHT / 2 + ( LIST_CLOSE_HEIGHT + LIST_CLOSE_SPACE ) * ( iIdx + 1 ) - 1;// (1)
			// This relies on the four question messages being consecutive enum values starting at
			// SONOTA_SUPPORT_REGISTRATION_SECRET_1, so that iIdx 0 to 3 reaches each one. The
			// same offset is used in CloseList and PushList_0 to PushList_3.
			string strQuestionListLabel = SysMsgManager.GetMsg( (E_SYS_MSG)( (int)E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_1 + iIdx ));
			UILayoutLabel layListLabel = new UILayoutLabel(
				UILayer.LAYER_FOREFRONT ,
				strQuestionListLabel ,
				24 ,
				LIST_LABEL_LEFT ,
				LIST_LABEL_TOP );
			// (1)
			// 中央揃えとローカル座標から見てのテキストの高さを考慮してずらしておきたい
			// どう対応してもローカル座標から見たらこれ以下の座標の位置にテキストが表示される
			// ローカル座標から見てのテキストの高さが多少違っても指定座標に対して表示上は一応大丈夫
			layListLabel.uiPivot = UIWidget.Pivot.Center;
			GameObject objListLabel = UIManager.Instance.CreateLabel( layListLabel, null );
			UILabel uiListLabel = objListLabel.GetComponent<UILabel>();
			uiListLabel.color = Color.black;
			uiListLabel.alpha = 1f;
			UIManager.RelateParentChild( objListBtn, objListLabel );
		}

		// Header label centred on the dropdown at (270, 444); it shows the placeholder question
		// text until a row is picked.
		int QUESTION_LABEL_LEFT = BTN_LIST_LEFT + BTN_LIST_WIDTH / 2;
		int QUESTION_LABEL_TOP = BTN_LIST_TOP + BTN_LIST_HEIGHT / 2;
		string strSelectedQuestionLabel = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_Q );
		UILayoutLabel layQuestionLabel = new UILayoutLabel(
			UILayer.LAYER_FOREFRONT ,
			strSelectedQuestionLabel ,
			24 ,
			QUESTION_LABEL_LEFT ,
			QUESTION_LABEL_TOP );
		layQuestionLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject objQuestionLabel = UIManager.Instance.CreateLabel( layQuestionLabel, null );
		UILabel uiQuestionLabel_ = objQuestionLabel.GetComponent<UILabel>();
		uiQuestionLabel_.color = Color.black;
		uiQuestionLabel = uiQuestionLabel_;
		UIManager.RelateParentChild( animeRoot, objQuestionLabel );
		
		// Arrow x is 66 + 408 - 12 - 24 = 438, near the dropdown's right edge.
		int OPEN_TRIANGLE_LEFT = BTN_LIST_LEFT + BTN_LIST_WIDTH - 12 - 24;
		int OPEN_TRIANGLE_TOP = BTN_LIST_TOP + BTN_LIST_HEIGHT / 2;
		string strTriangle = "▼";
		UILayoutLabel layTri = new UILayoutLabel(
			UILayer.LAYER_FOREFRONT ,
			strTriangle ,
			24 ,
			OPEN_TRIANGLE_LEFT ,
			OPEN_TRIANGLE_TOP );
		layTri.uiPivot = UIWidget.Pivot.Center;
		GameObject objTri = UIManager.Instance.CreateLabel( layTri, null );
		UILabel uiTri = objTri.GetComponent<UILabel>();
		uiTri.color = Color.black;
		uiTriangle = uiTri;
		UIManager.RelateParentChild( animeRoot, objTri );
		
		// 質問以下が入る部分を非表示状態にして、いったんメニューをfalseにしとく
		objListBase.SetActive( false );
		objListMask.SetActive( false );
		menuRoot.SetActive( false );

		// 表示制御
		menuState = STATE.START;
	}
	
	// 戻るボタン
	void PushBack()
	{
		// Closing passes the name CloseAnimeEnd, which later sets CLOSE so that OnUpdate reports
		// the menu finished.
		if( menuState == STATE.NORMAL )
		{
			OnClose( ANIME.INVALID,  "CloseAnimeEnd" );
		}
	}
	
	// 質問リスト表示
	void ShowList()
	{
		if( menuState == STATE.NORMAL )
		{
			objListBase.SetActive( true );
			objListMask.SetActive( true );
			uiTriangle.text = "▲";// ▼回転させると形が潰れるので文字を変える
			uiQuestionLabel.text = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_Q );
		}
	}
	
	// 質問リスト非表示
	void CloseList()
	{
		if( menuState == STATE.NORMAL )
		{
			objListBase.SetActive( false );
			objListMask.SetActive( false );
			uiTriangle.text = "▼";// ▼回転させると形が潰れるので文字を変える
			
			// -1 means nothing has been chosen yet; adding it to the enum offset would reach the
			// wrong message.
			if( nQuestionID >= 0 )
			{
				uiQuestionLabel.text = SysMsgManager.GetMsg( (E_SYS_MSG)( (int)E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_1 + nQuestionID ));
			}
			else
			{
				uiQuestionLabel.text = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_Q );
			}
		}
	}
	
	// 質問選択ボタンが押されたら次の処理
	void PushList_0()
	{// 質問グループ0
		if( menuState == STATE.NORMAL )
		{
			nQuestionID = 0;
			uiQuestionLabel.text = SysMsgManager.GetMsg( (E_SYS_MSG)( (int)E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_1 + nQuestionID ));
			uiTriangle.text = "▼";
			// Runs after nQuestionID is set, so the newly chosen row is the one highlighted.
			SetListBtnColor();
			
			objListBase.SetActive( false );
			objListMask.SetActive( false );
		}
	}
	
	// 質問選択ボタンが押されたら次の処理
	void PushList_1()
	{// 質問グループ1
		if( menuState == STATE.NORMAL )
		{
			nQuestionID = 1;
			uiQuestionLabel.text = SysMsgManager.GetMsg( (E_SYS_MSG)( (int)E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_1 + nQuestionID ));
			uiTriangle.text = "▼";
			SetListBtnColor();
			
			objListBase.SetActive( false );
			objListMask.SetActive( false );
		}
	}
	
	// 質問選択ボタンが押されたら次の処理
	void PushList_2()
	{// 質問グループ2
		if( menuState == STATE.NORMAL )
		{
			nQuestionID = 2;
			uiQuestionLabel.text = SysMsgManager.GetMsg( (E_SYS_MSG)( (int)E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_1 + nQuestionID ));
			uiTriangle.text = "▼";
			SetListBtnColor();
			
			objListBase.SetActive( false );
			objListMask.SetActive( false );
		}
	}
	
	// 質問選択ボタンが押されたら次の処理
	void PushList_3()
	{// 質問グループ3
		if( menuState == STATE.NORMAL )
		{
			nQuestionID = 3;
			uiQuestionLabel.text = SysMsgManager.GetMsg( (E_SYS_MSG)( (int)E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_1 + nQuestionID ));
			uiTriangle.text = "▼";
			SetListBtnColor();
			
			objListBase.SetActive( false );
			objListMask.SetActive( false );
		}
	}

	// 質問リストのボタン色設定
	void SetListBtnColor()
	{
		for( int i = 0; i < listBtnSpr.Count; ++i )
		{
			if( i == nQuestionID )
			{// 現在選択されている質問
				listBtnSpr[i].color = colorListSelected;
			}
			else
			{
				listBtnSpr[i].color = colorListBase;
			}
		}
	}
	
	/// <summary>
	/// Acts only in NORMAL, so presses during the open or close animation are ignored.
	/// </summary>
	void PushCode()
	{
		if( menuState == STATE.NORMAL )
		{
			ProcessCode();
		}
	}
	
	/// <summary>
	/// コード投げる処理
	/// </summary>
	void ProcessCode()
	{
		// 入力欄のラベルオブジェクトから直接UIInputを取ってくる
		UIInput objSecretAnsLabel= m_objSecretAnsForm.GetComponentInChildren<UIInput>();
		string strTMP = objSecretAnsLabel.value;
		
		// 質問グループID取得
		if( nQuestionID < 0 || nQuestionID >= 4 )
		{// バリデーションに失敗したらダイアログを表示する
			UIManager.Instance.CreateOtherMenuConfirmDialog( string.Format( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_7 ) ), null );
			return;
		}
		
		// An answer that is only spaces is not equal to string.Empty, so it passes this check.
		if( strTMP == string.Empty )
		{// 入力必須チェック
			UIManager.Instance.CreateOtherMenuConfirmDialog( string.Format( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_8 ) ), null );
			return;
		}
		
		if( StringUtil.IsContainUnsupportedFont( strTMP ) )
		{// 使用不可文字
			UIManager.Instance.CreateOtherMenuConfirmDialog( string.Format( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_10 ) ), null );
			return;
		}
		
		// The screen fades out before the request; both callbacks fade it back in.
		UIManager.Instance.FadeOut( -1f, 0.5f, true );
		// nQuestionID has just been checked to lie from 0 to 3 and is cast directly to
		// QuestionType.
		NetUtil.Question( (QuestionType)nQuestionID, strTMP, CB_ADVANCED_QUESTION_SETTINGS_SUCCESS, CB_ADVANCED_QUESTION_SETTINGS_ERROR );
	}
	
	/// <summary>
	/// 秘密の質問登録の送信成功コールバック
	/// </summary>
	public bool CB_ADVANCED_QUESTION_SETTINGS_SUCCESS( Proto _proto, object _param )
	{
		UIManager.Instance.FadeIn( -1f );
		NetUtil.CB_QUESTION_SUCCESS( _proto, _param );

		// 秘密の質問回答登録完了ダイアログ
		UIManager.Instance.CreateOtherMenuConfirmDialog( string.Format( SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SUPPORT_SECRET_CORRECT ) ), null );
		return true;
	}
	
	/// <summary>
	/// 秘密の質問登録の送信失敗コールバック
	/// </summary>
	public bool CB_ADVANCED_QUESTION_SETTINGS_ERROR( Proto _proto, object _param )
	{
		UIManager.Instance.FadeIn( -1f );

		JSONPack	jsonPack = (JSONPack)_param;
		
		NetErrorDialog.RetryYesNoDialog( jsonPack, RetryAdvancedChangeQuestionYesNo );

		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/// <summary>
	/// Yes resends with the stored question and the field's current text without repeating
	/// ProcessCode's checks; No sends the player back to the start scene.
	/// </summary>
	void RetryAdvancedChangeQuestionYesNo( bool isYes )
	{
		if( isYes )
		{
			UIManager.Instance.FadeOut( -1f, 0.5f, true );
			
			// 入力欄のラベルオブジェクトから直接UIInputを取ってくる
			UIInput objSecretAnsLabel= m_objSecretAnsForm.GetComponentInChildren<UIInput>();
			string strTMP = objSecretAnsLabel.value;
			
			NetUtil.Question( (QuestionType)nQuestionID, strTMP, CB_ADVANCED_QUESTION_SETTINGS_SUCCESS, CB_ADVANCED_QUESTION_SETTINGS_ERROR );
		}
		else
		{
			// タイトルに戻す
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
		}
	}
	
	//--------------------------------------------------------------------------------------
	
	/// <summary>
	/// オープン
	/// </summary>
	public override void OnOpen(  MenuBase.ANIME anime = MenuBase.ANIME.START  )
	{
		base.OnOpen( anime );
		
		objListBase.SetActive( false );
		objListMask.SetActive( false );
	}

	/// <summary>
	/// 無効化
	/// </summary>
	public override void DeactiveMenu()
	{
		menuState = STATE.START;
		Destroy( objListBase );
		Destroy( objListMask );
		
		Destroy( menuRoot );
		menuRoot = null;
	}
	
	/// <summary>
	/// 完全に閉じた状態まで移行する場合のオーバーライド関数
	/// </summary>
	protected override  void CloseAnimeEnd()
	{
		UIManager.SetEventNotification( true );
		menuState = STATE.CLOSE;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public MenuBase.RETCODE OnUpdate()
	{
		MenuBase.RETCODE ret = RETCODE.START;
		
		switch( menuState )
		{
			case STATE.START:
				OnOpen( ANIME.START );
				break;
			case STATE.NORMAL:
				break;
			case STATE.CLOSE:
				ret = RETCODE.CLOSE;
				break;
			default:
				break;
		}
		return ret;
	}
}

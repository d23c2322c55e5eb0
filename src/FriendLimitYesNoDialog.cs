/*
 * Builds a modal yes/no dialog with a title, a centered message and two buttons whose captions
 * come from system messages, and reports the player's choice through a callback. OnCreate stores
 * the callback and creates the darkening mask; DecidePutInfo then builds the root, the animation
 * root and the window frame, and the message, title and buttons are attached under animeRoot. A
 * button press calls the callback, destroys the mask and starts the close animation naming
 * CloseCallback. The roots are destroyed only in DeactiveMenu, which OnUpdate calls once menuState
 * reaches CLOSE.
 */
using System;
using UnityEngine;


	public class FriendLimitYesNoDialog : MenuBase 
	{
		protected const int defaultFontLine = 3;
		
		protected int newLineNum;
		
		/// <summary>
		/// The callback receives true from the Yes button and false from the No button; OnCreate
		/// sets it before building anything.
		/// </summary>
		public delegate void YesNoDialogCallbackFunc(bool isYes);
		
		protected YesNoDialogCallbackFunc callbackFunc;
		
		protected int defaultPutPosY = 1;
		protected int fontOffsetY = 2;
		
		/// <summary>
		/// The mask is created with no parent, outside menuRoot, and is destroyed on its own by a
		/// Yes/No press or by DeactiveMenu.
		/// </summary>
		protected GameObject bgMsk;
		
		protected bool m_isApproval = true;
		/// <summary>
		/// CreateTitle fills this field from the title board's sprite depth.
		/// </summary>
		protected int m_depth;
		
		/*
			*	ラベル
			**/
		protected void CreateYesNoDlgLabel(UILayer lyr, string label)
		{
			// The message box is 360x140 with its top-left at (90, 422); the layout takes the
			// center, (90 + 180, 422 + 70) = (270, 492), and the label is given that width and
			// height so the text is laid out within it.
			int labelWidth = 360;
			int labelHeight = 140;
			UIManager uim = UIManager.Instance;	
			int txtPutLeftMargin = 180 / 2;
			
			int posX = txtPutLeftMargin;
			int posY = 422;
			UILayoutLabel uiLayout = new UILayoutLabel(lyr, label, 
			                                           24,
			                                           posX + labelWidth / 2,						// 座標x
			                                           posY + labelHeight / 2,		// 座標y
			                                           labelWidth, labelHeight		// 画像の赤ちゃんサイズ設定
			                                           );		
			uiLayout.uiPivot = UIWidget.Pivot.Center;
			uiLayout.uiAtlas = uim.UICommonAtlas;
			
			var titleObj = uim.CreateLabel(uiLayout, null);
			// The label is parented under animeRoot so it moves with the dialog animation, which
			// requires DecidePutInfo to have run first.
			UIManager.RelateParentChild(this.animeRoot, titleObj, false);
		}
		
		/*
			*	UIの場所, サイズを決める
			*/
		protected override void DecidePutInfo(string title, UILayer lyr)
		{
			UIManager uim = UIManager.Instance;				
			
			// The method stores the line count that GetNewLineNum reports for the title.
			this.newLineNum = GetNewLineNum(title);
			
			// Frame geometry: left 16, width 508, top (168 + 4) * 2 + 3 = 347, height 325;
			// CreateYesNoWindow later shifts the frame up by 6.
			this.putPosX = (32 / 2);
			this.menuWidth = 508;	// 画面端から画面端の横幅
			this.menuHeight = 325;
			this.putPosY = ( 168 + 4) * 2+3;

			
			#region ルート
				// This outer root is centered on the screen image, and everything except the mask
				// is attached below it.
				UILayoutBase lb = new UILayoutBase(lyr,
				                                   UIType.UI_SPRITE, 					// タイプ
				                                   UILayoutBase.ScaleType.SCALE_ROOT,		// ルートサイズ依存						                                     
				                                   ((uim.ImageWidth) / 2),					// 表示位置
				                                   ((uim.ImageHeight) / 2),			// 表示位置
				                                   4,										// 赤ちゃんサイズ
				                                   4,										// 赤ちゃんサイズ
				                                   false);									// ルートかどうか
				
				lb.uiPivot = UIWidget.Pivot.Center;
				this.menuRoot = uim.CreateUIWidget(lb, null);					// ルート
				menuRoot.name = "ApprovalDialogRoot";
				#endregion
			#region アニメルート
				// The animation root is a child of menuRoot, and all the content is parented to
				// it.
				UILayoutBase animeBase = new UILayoutBase(lyr,
				                                          UIType.UI_SPRITE, 				// タイプ
				                                          UILayoutBase.ScaleType.SCALE_ROOT,		// ルートサイズ依存
				                                          
				                                          2,
				                                          2,										// 表示位置															 	
				                                          4,										// 赤ちゃんサイズ
				                                          4,										// 赤ちゃんサイズ
				                                          false);			
				
				
				animeBase.uiPivot = UIWidget.Pivot.Center;	
				animeRoot = uim.CreateUIWidget(animeBase, this.menuRoot);	// アニメルート
				animeRoot.name = "MenuWindowRoot";								// オブジェクト名
				
						
				this.SetDefaultTransform();
				
				#endregion

			// The frame reads the geometry assigned above, so those assignments must stay before
			// this call.
			this.CreateYesNoWindow(lyr);					// ウィンドウ本体を作る
		}			
		
		/*
			*	YesNoウィンドウ
			*/
		
		
		void PushYesButton()
		{
			PushYesNoButton(true);
		}
		
		void PushNoButton()
		{
			PushYesNoButton(false);
		}
		
		
		/*
		 	Yes/Noボタンが押された
		**/
		void PushYesNoButton(bool isYes)
		{				
			// A null callback is skipped, but the mask is still destroyed and the close still
			// starts.
			if(this.callbackFunc != null)
			{				
				this.callbackFunc(isYes);
			}				
			
			GameObject.Destroy(bgMsk);				
			
			// The string names CloseCallback, which only runs the base end-of-animation handling;
			// the roots remain until DeactiveMenu destroys them.
			this.OnClose(ANIME.SPREAD, "CloseCallback");				
		}	
		
		/*
				OK/閉じるボタンが押された
			**/
		void PushOKButton()
		{
			// This closes the same way but neither calls the callback nor destroys the mask.
			this.OnClose(ANIME.SPREAD, "CloseCallback");
		}	
		
		
		/*
			*	ウィンドウに表示するボタン作成
			*/
		
		private void CreateYesNoButton(UILayer lyr)
		{
			//----------------------------------------
			// [Yes]ボタンを作る
			//----------------------------------------	
			UIManager		uim = UIManager.Instance;								
			
			// Yes button box: top-left (98, 572), size 156x63; the layout receives its center, (98
			// + 78, 572 + 31) = (176, 603).
			int posX = 196 /2;
			int posY = 1144/ 2;
			int width = 312/2;
			int height = 126/2;
			
			// The click is bound by its string name to PushYesButton on this object, so renaming
			// that method breaks the binding without a compile error.
			UILayoutButton uiLayout = new UILayoutButton(	lyr,
			                                             "com_btn_ys_00",	// プレハブ名
			                                             this.gameObject,
			                                             "PushYesButton",
			                                             posX + width / 2,			// 座標x
			                                             posY + height / 2,			// 座標y
			                                             width,			// 横幅
			                                             height,			// 縦幅					                                                               				
			                                             E_SE.JOB_END				// SE
			                                             );
			uiLayout.uiAtlas = uim.UICommonAtlas;
			GameObject yesButton = uim.CreateButton(uiLayout, null);
			UIButtonOffset uiOffset = yesButton.GetComponent<UIButtonOffset>();
			// Removing UIButtonOffset stops the button from shifting when it is hovered or
			// pressed.
			UnityEngine.Object.Destroy(uiOffset);
			yesButton.name = "YesButton";	// オブジェクト名を決める
			UIManager.RelateParentChild(this.animeRoot, yesButton, false);
			
			
			//----------------------------------------
			// 文字列表示
			//----------------------------------------	
			UILayoutLabel uiLabel = new UILayoutLabel(lyr,														
			                                          SysMsgManager.GetMsg(E_SYS_MSG.BTN_EXTENSION_YES),								// 表示文字列												      
			                                          24,									// フォントサイズ	
			                                          0,			// 座標x
			                                          0,	// 座標y
			                                          UILabelEffect.OUTLINE,			// 縁取りタイプ
			                                          Color.black	// 縁取色
			                                          );	// UI作成情報
			GameObject yesText = uim.CreateLabel(uiLabel, yesButton);
			
			UILabel titleLabel = yesText.GetComponent<UILabel>();
			titleLabel.color = Color.white;	
			
			
			
			//----------------------------------------
			// [No]ボタンを作る
			//----------------------------------------

			
			int posX3 = 572/2;
			// The No button shares the row and size with its left edge at 286, so its center is
			// (364, 603), mirroring Yes about the center x of 270.
			int posY3 = 1144/ 2;
			int width3 = 312/2;
			int height3 = 126/2;
			
			UILayoutButton uiLayout3 = new UILayoutButton(	lyr,
			                                              "com_btn_ys_00",	// プレハブ名
			                                              this.gameObject,
			                                              "PushNoButton",
			                                              posX3 + width3 / 2,		// 座標x
			                                              posY3 + height3 / 2,		// 座標y
			                                              width3,		// 横幅
			                                              height3,		// 縦幅					                                                               				
			                                              E_SE.CMN_NO			// SE
			                                              );
			uiLayout3.uiAtlas = uim.UICommonAtlas;
			GameObject noButton = uim.CreateButton(uiLayout3, null);
			UIButtonOffset uiOffset2 = noButton.GetComponent<UIButtonOffset>();
			UnityEngine.Object.Destroy(uiOffset2);
			noButton.name = "NoButton";	// オブジェクト名を決める	
			UIManager.RelateParentChild(this.animeRoot, noButton, false);
			
			
			//----------------------------------------
			// 文字列表示
			//----------------------------------------					
			UILayoutLabel uiLabel2 = new UILayoutLabel(lyr,														
			                                           SysMsgManager.GetMsg(E_SYS_MSG.BTN_EXTENSION_NO),								// 表示文字列												      
			                                           24,									// フォントサイズ	
			                                           0,			// 座標x
			                                           0,	// 座標y
			                                           UILabelEffect.OUTLINE,			// 縁取りタイプ
			                                           Color.black	// 縁取色
			                                           );	// UI作成情報
			GameObject noText = uim.CreateLabel(uiLabel2, noButton);
			
			UILabel noTextLabel = noText.GetComponent<UILabel>();
			noTextLabel.color = Color.white;	
		}	
		
		/*
			*	フェード用マスクを作成
			*/
		void CreateMask(UILayer lyr)
		{
			UIManager uim = UIManager.Instance;
			
			// The mask is twice the image size and centered on the image, so it overhangs each
			// edge by half the image size.
			int width = uim.ImageWidth * 2;
			int height = uim.ImageHeight * 2;
			
			int posX = uim.ImageWidth / 2;
			int posY = uim.ImageHeight / 2;
			
			UILayoutActiveSprite lb = new UILayoutActiveSprite(lyr,
			                                                   "fadeMask",
			                                                   posX,				// 座標x				                                                               													
			                                                   posY, 				// 座標y				                 
			                                                   width,				// 横幅				                                                               
			                                                   height				// 縦幅					                                                               				
			                                                   );
			
			lb.uiAtlas = uim.UICommonAtlas;
			// The mask has no parent, so destroying the roots does not remove it.
			this.bgMsk = uim.CreateActiveSprite(lb, null, UISprite.Type.Simple);
			UISprite uiSprIt = bgMsk.GetComponent<UISprite>();
			uiSprIt.color = Color.black;
			// The sprite is tinted black, with its alpha taken from UIManager's DisableMaskAlpha.
			uiSprIt.alpha = UIManager.Instance.DisableMaskAlpha;
		}
		
		
		/*
			*	選択ウィンドウ作成
			*/		
		void CreateYesNoWindow(UILayer lyr)
		{
			UIManager		uim = UIManager.Instance;						
			
			// This shifts the frame up by 6: the center becomes (16 + 508 / 2, 347 - 6 + 325 / 2)
			// = (270, 341 + 162) = (270, 503), using integer division.
			int tmpSave = -6;
			int posX = putPosX + this.menuWidth / 2;
			int posY = putPosY + tmpSave + this.menuHeight / 2;
			int width = this.menuWidth;
			int height = this.menuHeight;
			
			UILayoutActiveSprite lb = new UILayoutActiveSprite(lyr, 
			                                                   "com_win_hanyou", 
			                                                   posX,		// 座標x
			                                                   posY, 		// 座標y
			                                                   width,		// 横幅						                                                               
			                                                   height		// 縦幅					                                                               
			                                                   );
			lb.uiAtlas = uim.UICommonAtlas;
			var windowBack = uim.CreateActiveSprite(lb, null, UISprite.Type.Sliced);
			
			// ペアレントを基準に整列する
			UIManager.RelateParentChild(animeRoot, windowBack, false);
		}
		
		
		/*
		*	表示する題名ウィンドウ作成
		*/
		
		
		void CreateTitle(UILayer lyr, string title)
		{
			// The title board has its top-left at (16 + 20, 347 + 16) = (36, 363) and a size of
			// 468x44.
			UILayoutSprite layoutSprite = new UILayoutSprite(lyr,
			                                                     "com_win_hanyou_midasi",			// プレハブ名
			                                                     this.putPosX + 20,														
			                                                     this.putPosY + 16,
			                                                     468, (int)44,
			                                                     true);		
			layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject titleBack = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Sliced);
			UISprite boardSprite = titleBack.GetComponentInChildren<UISprite>();
			// The depth is read from the first UISprite in the title board's hierarchy.
			this.m_depth = boardSprite.depth;
			UIManager.RelateParentChild(this.animeRoot, titleBack);
			
			int fs = 28;				
			int titlePosX = ((270));
			// The title text is centered at (270, 347 + 26 + 14 = 387), inside the board's y range
			// of 363..407.
			int titlePosY = (this.putPosY + 26 + fs/2);	
			
			
			UILayoutLabel uiLayout = new UILayoutLabel(lyr,
			                                           title,		
			                                           fs,									// フォントサイズ	
			                                           titlePosX,							// ポジションX
			                                           titlePosY							// ポジションY
			                                           );
			uiLayout.uiPivot = UIWidget.Pivot.Center;
			var titleObj = UIManager.Instance.CreateLabel(uiLayout, null);
			UILabel titleLabel = titleObj.GetComponent<UILabel>();
			titleLabel.color = (UIManager.Instance.defaultGeneralHeaderColor);
			UIManager.RelateParentChild(this.animeRoot, titleObj, false);
		}			
		
		/*
		*	閉じるアニメーションが終わった
		*/
		void CloseCallback()
		{						
			// This method only runs the base end-of-animation handling; the mask and both roots
			// are removed elsewhere.
			base.CloseAnimeEnd();
		}								
		
		
		/*
		*	ダイアログを作成
		*/
		public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
		{
			// This overload only logs an error; the dialog is built through the overload below,
			// which takes the message and the callback.
			Debug.LogError("YesNoDialog");
		}
		public bool OnCreate(	string title, 
		                     	string label, 
		                     	YesNoDialogCallbackFunc func, 
		                     	UILayer lyr = UILayer.LAYER_FRONT)
		{

			
			// The callback is stored before any UI is built.
			this.callbackFunc = func;
			
			// テクスチャ作成
			//--------------------------
			this.CreateMask(lyr);		
			this.DecidePutInfo(title, lyr);
			
			this.CreateYesNoDlgLabel(lyr, label);
			this.CreateTitle(lyr, title);
			this.CreateYesNoButton(lyr);	// ウィンドウにはるボタン
			
			
			// The method returns true on every path.
			return true;
		}
		
		
		
		
		/*
			*	終了
			*/
		public override void OnClose(ANIME anime = ANIME.INVALID, string finishAnimeCallbackFunc = "CloseAnimeEnd")
		{
			// menuRoot is left alive here so the close animation can play on it.
			base.OnClose(anime, finishAnimeCallbackFunc);
		}
		
		
		/*
			*	メニュー強制終了→次の画面に移るため
			*/
		public override void DeactiveMenu()
		{
			// This is the only place in the class that destroys menuRoot and animeRoot; it also
			// removes the mask, skipping any close animation.
			base.DeactiveMenu();
			
			GameObject.Destroy(menuRoot); 
			GameObject.Destroy(this.animeRoot);
			GameObject.Destroy(bgMsk);
		}
		
		
		/*
			*	メニュー更新
			*/
		public RETCODE OnUpdate()
		{
			RETCODE res = RETCODE.START;
			
			// The method returns START in every state; its only work is calling DeactiveMenu
			// whenever menuState is CLOSE.
			switch(menuState)
			{
			case STATE.CLOSE:
				{
					this.DeactiveMenu();
				}
				break;
			}
			
			return res;
		}
		
		
		
	}

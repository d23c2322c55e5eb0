/*
 * Builds a modal confirmation dialog showing a title, a message, a friend plate and two buttons,
 * and reports the player's choice through a callback. The caller uses the multi-argument OnCreate,
 * which creates a darkening mask, then the root and animation-root widgets with the window frame,
 * then the message, title, buttons and friend plate, all parented under animeRoot. Either button
 * leads to PushApprovalYesNoButton, which calls the callback, destroys the mask and starts the
 * close animation; CloseAnimeEnd then destroys both roots. OnUpdate tears the dialog down through
 * DeactiveMenu once menuState reaches CLOSE.
 */
using System;
using UnityEngine;


	public class ApprovalYesNoDialog : MenuBase 
	{
		protected const int defaultFontLine = 3;

			protected int newLineNum;

			/// <summary>
			/// The callback receives true from the Yes button and false from the No button;
			/// OnCreate sets it and DeactiveMenu clears it.
			/// </summary>
			public delegate void YesNoDialogCallbackFunc(bool isYes);

			protected YesNoDialogCallbackFunc callbackFunc;

			protected int defaultPutPosY = 1;
			protected int fontOffsetY = 2;

			/// <summary>
			/// The mask is created with no parent, outside menuRoot, so destroying the roots does
			/// not remove it; it is destroyed on its own when a Yes/No button is pressed or the
			/// menu is deactivated.
			/// </summary>
			protected GameObject bgMsk;

			protected bool m_isApproval = true;
			/// <summary>
			/// OnCreate stores this friend before any UI is built, and CreateFriendInfo draws its
			/// plate.
			/// </summary>
			protected VFriend m_friend;
			/// <summary>
			/// CreateTitle captures the depth of the title board sprite here and CreateFriendInfo
			/// hands it to the friend plate, so CreateTitle has to run before CreateFriendInfo.
			/// </summary>
			protected int m_depth;
			/// <summary>
			/// This flag becomes true only as the last step of OnCreate; until then Yes/No presses
			/// are ignored.
			/// </summary>
			protected bool bCreated;

			/*
			*	ラベル
			**/
			protected void CreateYesNoDlgLabel(UILayer lyr, string label)
			{
				// The label is placed with a top-left pivot at (44, 506), which is 40 px right of
				// the window's left edge (putPosX 4) and below the friend plate, whose box ends at
				// y 480.
				int fontSize = 24;
				int posX = 44;
				int posY = 506;
				UIManager uim = UIManager.Instance;	
				
				UILayoutLabel uiLayout = new UILayoutLabel(lyr, label, 
				                                           fontSize,
				                                           posX,						// 座標x
				                                           posY		// 座標y
				                                           );		
				uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
				uiLayout.uiAtlas = uim.UICommonAtlas;

				var titleObj = uim.CreateLabel(uiLayout, null);
				// The label is parented under animeRoot so it moves with the open and close
				// animation, which means DecidePutInfo must already have created animeRoot.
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
				
				// Window geometry: left 4, width 532, top 279 and height (148 + 50) * 2 + 7 = 403,
				// so the frame spans x 4..536 and y 279..682.
				this.putPosX = (8 / 2);
				this.menuWidth = (266 * 2);	// 画面端から画面端の横幅
				this.menuHeight = ((148 + 50) * 2 + 7);
				this.putPosY = 279;

				
				#region ルート
				// This outer root widget is centered on the screen image, and every piece except
				// the mask hangs below it.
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
				// The animation root is created as a child of menuRoot, and all the dialog content
				// is attached to it rather than to menuRoot directly.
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
				
						
				// This runs once both roots exist and before any content is attached to them.
				this.SetDefaultTransform();
				
				#endregion

				// The frame is built from putPosX, putPosY, menuWidth and menuHeight, so the
				// assignments above must come before this call.
				this.CreateYesNoWindow(lyr);					// ウィンドウ本体を作る
			}			

			/*
			*	YesNoウィンドウ
			*/
		

			void PushApprovalYesButton()
			{
				PushApprovalYesNoButton(true);
			}

			void PushApprovalNoButton()
			{
				PushApprovalYesNoButton(false);
			}


			/*
			 	Yes/Noボタンが押された
			**/
			void PushApprovalYesNoButton(bool isYes)
			{
				// Clicks that arrive before OnCreate has finished building the dialog are dropped
				// here.
				if(this.bCreated == false)
				{
					return;
				}
				
				if(this.callbackFunc != null)
				{				
					// The callback runs before the mask is destroyed and before the close
					// animation starts, so the dialog is still on screen while it runs.
					this.callbackFunc(isYes);
				}				
				
				GameObject.Destroy(bgMsk);				
				
				// The string names the method to run when the close animation ends: here the
				// CloseAnimeEnd override, which destroys both roots.
				this.OnClose(ANIME.SPREAD, "CloseAnimeEnd");				
			}	

			/*
				OK/閉じるボタンが押された
			**/
			void PushOKButton()
			{
				// This path closes with the same end handler but neither calls the callback nor
				// destroys the mask.
				this.OnClose(ANIME.SPREAD, "CloseAnimeEnd");
			}	


			/*
			*	ウィンドウに表示するボタン作成
			*/
			
			private void CreateYesNoButton(UILayer lyr, string yes, string no)
			{
				//----------------------------------------
				// [Yes]ボタンを作る
				//----------------------------------------	
				UIManager		uim = UIManager.Instance;								
				
				// Yes button box: top-left (98, 600), size 156x63; the layout takes a center, so
				// it gets (98 + 78, 600 + 31) = (176, 631).
				int posX = 196 / 2;
				int posY = 1200 / 2;
				int width = 312/2;
				int height = 126/2;

				// The target object and the method name bind the click to PushApprovalYesButton by
				// its string name, so renaming that method breaks the binding without a compile
				// error.
				UILayoutButton uiLayout = new UILayoutButton(	lyr,
				                                             "com_btn_ys_00",	// プレハブ名
				                                             this.gameObject,
				                                             "PushApprovalYesButton",
				                                             posX + width / 2,			// 座標x
				                                             posY + height / 2,			// 座標y
				                                             width,			// 横幅
				                                             height,			// 縦幅					                                                               				
				                                             E_SE.JOB_END				// SE
				                                             );
				uiLayout.uiAtlas = uim.UICommonAtlas;
				GameObject yesButton = uim.CreateButton(uiLayout, null);
				UIButtonOffset uiOffset = yesButton.GetComponent<UIButtonOffset>();
				// Removing the UIButtonOffset component stops the button from shifting position
				// when it is hovered or pressed.
				UnityEngine.Object.Destroy(uiOffset);
				yesButton.name = "YesButton";	// オブジェクト名を決める
				UIManager.RelateParentChild(this.animeRoot, yesButton, false);


				//----------------------------------------
				// 文字列表示
				//----------------------------------------	
				UILayoutLabel uiLabel = new UILayoutLabel(lyr,														
				                                          yes,								// 表示文字列												      
				                                          28,									// フォントサイズ	
				                                          0,			// 座標x
				                                          0,	// 座標y
				                                          UILabelEffect.OUTLINE,			// 縁取りタイプ
				                                          Color.black	// 縁取色
				                                          );	// UI作成情報
				// The caption is created as a child of the button at offset (0, 0), so it is
				// positioned relative to the button, in white with a black outline.
				GameObject yesText = uim.CreateLabel(uiLabel, yesButton);
				
				UILabel titleLabel = yesText.GetComponent<UILabel>();
				titleLabel.color = Color.white;	



				//----------------------------------------
				// [No]ボタンを作る
				//----------------------------------------

				
				int posX3 = 572/2;
				// The No button uses the same size and row as Yes with its left edge at 286, so
				// its center is (364, 631); the two centers, 176 and 364, are symmetric about the
				// window's center x of 270.
				int posY3 = 1200/2;
				int width3 = 312/2;
				int height3 = 126/2;
				
				UILayoutButton uiLayout3 = new UILayoutButton(	lyr,
				                                              "com_btn_ys_00",	// プレハブ名
				                                              this.gameObject,
				                                              "PushApprovalNoButton",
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
				                                          no,								// 表示文字列												      
				                                          28,									// フォントサイズ	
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
				
				// The mask is twice the image size and centered on the image center, so it
				// overhangs every edge by half the image size.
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
				// The mask is created with no parent, so it sits outside menuRoot.
				this.bgMsk = uim.CreateActiveSprite(lb, null, UISprite.Type.Simple);
				UISprite uiSprIt = bgMsk.GetComponent<UISprite>();
				uiSprIt.color = Color.black;
				uiSprIt.alpha = UIManager.Instance.DisableMaskAlpha;
			}


			/*
			*	選択ウィンドウ作成
			*/		
			void CreateYesNoWindow(UILayer lyr)
			{
				UIManager		uim = UIManager.Instance;						
				
				// The frame center is derived from the DecidePutInfo geometry with integer
				// division: (4 + 532 / 2, 279 + 403 / 2) = (270, 480).
				int posX = putPosX + this.menuWidth / 2;
				int posY = putPosY + this.menuHeight / 2;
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
			// The title board has its top-left at (4 + 20, 279 + 22) = (24, 301) and a size of
			// 468x44, so it spans x 24..492 and y 301..345.
			UILayoutSprite layoutSprite = new UILayoutSprite(lyr,
			                                                     "com_win_hanyou_midasi",			// プレハブ名
			                                                     this.putPosX + 20,														
			                                                     this.putPosY + 22,
			                                                     468, (int)44,
			                                                     true);		
			layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject titleBack = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Sliced);
			UISprite boardSprite = titleBack.GetComponentInChildren<UISprite>();
			// The depth is read from the first UISprite found in the title board's hierarchy.
			this.m_depth = boardSprite.depth;
			UIManager.RelateParentChild(this.animeRoot, titleBack);
			
			int fs = 28;				
			int titlePosX = ((270));
			// The title text is centered at (270, 279 + 32 + 14 = 325), and 270 is the window's
			// center x.
			int titlePosY = (this.putPosY + 32 + fs / 2);				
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

		void CreateFriendInfo(UILayer lyr)
		{
			int px = 270;
			// The plate is placed at (270, 279 + 294 / 2 = 426) with a size of 500x108; each value
			// is cast to short, so anything outside -32768..32767 would wrap.
			int py = this.putPosY + 294 / 2;
			int width = 500;
			int height = 108;

			RECTS16 fpRect = new RECTS16(
					(short)px, 
					(short)(py), 
					(short)width, 
					(short)height);

			// The plate is always created on LAYER_FRONT, whatever lyr is, and it takes the title
			// board depth captured in CreateTitle.
			GameObject infoPlate = FriendUtil.CreateFriendPlate(			// フレンドプレートの生成.
				UILayer.LAYER_FRONT, 
				FriendUtil.E_TYPE.FRIEND_PLATE, 					// フレンドプレートのタイプ.
				m_friend, 											// 表示するフレンドのクラス.
				0,													// フレンドプレート横幅 (通常なら 0 を渡す).
				1,													// フレンドプレート横幅倍率.					
				m_depth, 											// 深度.
				fpRect, 											// 表示位置.				
				false // フォローマーク表示.
				);

			UIManager.RelateParentChild(this.animeRoot, infoPlate);	// オブジェクト階層整理.
		}
		
		/*
		*	閉じるアニメーションが終わった
		*/
		protected override void CloseAnimeEnd()
		{						
			// The base end-of-animation handling runs first, and then both roots are destroyed;
			// the mask is not touched here.
			base.CloseAnimeEnd();

			// 子供削除
			GameObject.Destroy(animeRoot); 
			GameObject.Destroy(menuRoot);			
		}					
		/*
		*	閉じるアニメーションが終わった
		*/
		void CloseCallback()
		{						
			base.CloseAnimeEnd();
			
			// 子供削除
			GameObject.Destroy(animeRoot); 
			GameObject.Destroy(menuRoot);
		}								
		
		
		/*
		*	ダイアログを作成
		*/
		public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
		{
			// This overload only logs an error; the dialog is built through the overload below,
			// which takes the texts, the callback and the friend.
			Debug.LogError("YesNoDialog");
		}
		public bool OnCreate(	string title, 
		                     	string label, 
		                     	string yes, 
		                     	string no, 
		                     	YesNoDialogCallbackFunc func, 
		                     	VFriend friend,
		                     	bool isApproval = true,
		                     	UILayer lyr = UILayer.LAYER_FRONT)
		{
			// The approval flag, the friend and the callback are stored before any UI is built,
			// because the build steps read m_friend.
			this.m_isApproval = isApproval;
			this.m_friend = friend;

			this.callbackFunc = func;
			
			// テクスチャ作成
			//--------------------------
			this.CreateMask(lyr);		
			this.DecidePutInfo(title, lyr);

			this.CreateYesNoDlgLabel(lyr, label);
			this.CreateTitle(lyr, title);
			this.CreateYesNoButton(lyr, yes, no);	// ウィンドウにはるボタン
			this.CreateFriendInfo(lyr);
			
			// The flag is set last, so the buttons respond only after every element exists.
			this.bCreated = true;			
			
			// The method returns true on every path.
			return true;
		}




		/*
		*	終了
		*/
		public override void OnClose(ANIME anime = ANIME.INVALID, string finishAnimeCallbackFunc = "CloseAnimeEnd")
		{
			// This override forwards the animation and finish method name to the base unchanged;
			// callers here pass ANIME.SPREAD with "CloseAnimeEnd".
			base.OnClose(anime, finishAnimeCallbackFunc);
		}


		/*
		*	メニュー強制終了→次の画面に移るため
		*/
		public override void DeactiveMenu()
		{
			base.DeactiveMenu();

			// A forced teardown skips the close animation, destroys the root and the mask
			// directly, and drops the callback so that any later press reports no choice.
			GameObject.Destroy(menuRoot); 
			GameObject.Destroy(bgMsk);
			
			callbackFunc = null;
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

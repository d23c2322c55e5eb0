//リザルト画面表示スクリプト
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaResult : MenuBase
{
		//デリゲートの定義
		public delegate void FinishGachaResultCallbackFunc();

		private FinishGachaResultCallbackFunc	finishGachaResultCallbackFunc = null;

		//データ格納用-------------------------
		private GameObject			parentObj;

		private ushort[]			drawMitama;				//ガチャ結果得られた魂

		private GameObject[]		getMitamaStill;			//魂の静止画格納用
		private GameObject[]		rarelityObj;			//レアリティスタンプ格納用
		private GameObject[]		centeringObjBase;		//中央揃え用ベース
	
		private GameObject			backBtn;
		private GameObject			okBtn;

		private GameObject			bgMask;

		private List<EffectRequestParam>	effParamList;

		private bool				isFinish = false;

		private bool				isDispInfo;				//個別表示の魂情報がアクティブならtrue

		private MitamaInformation	info;					//魂選択時の個別表示スクリプト格納用

		private int					startIndex = 0;


		//終了時コールバックのセット
		public void SetFinishGachaResultCallbackFunc(FinishGachaResultCallbackFunc func)
		{
				finishGachaResultCallbackFunc = func;
		}

		//{Inherit} ~-DecidePutInfo
		//シーン作成時の情報を入手
		protected override void DecidePutInfo(string title, UILayer lyr)
		{	
				UIManager uiMana = UIManager.Instance;
				
				{
						UILayoutBase rootLay = new UILayoutBase(	lyr,UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 
																	uiMana.ImageWidth/2, uiMana.ImageHeight/2, 
																	4, 4, false);
						rootLay.uiPivot = UIWidget.Pivot.Center;
						menuRoot = uiMana.CreateUIWidget(rootLay, null);
						menuRoot.name ="GachaResultRoot";

						UILayoutBase animeLay = new UILayoutBase(	lyr,UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 
																	2, 2, 
																	4, 4, false);
						animeLay.uiPivot = UIWidget.Pivot.Center;
						animeRoot = uiMana.CreateUIWidget(animeLay, menuRoot);
						animeRoot.name = "MenuWindowRoot";
				}
				SetDefaultTransform();	
		}

		//{Inherit} ~-OpenAnimeEnd
		//オープンアニメ終了時のコールバック
		protected override void OpenAnimeEnd ()
		{
				base.OpenAnimeEnd ();
				StartCoroutine ("StartDispMitama");
		}

		//{Inherit} ~-OnCreate
		public override void OnCreate(string title,UILayer lyr = UILayer.LAYER_FRONT)
		{
				Debug.LogError( "GachaResult");
		}

		//{Inherit} ~-OnOpen
		//リザルト画面のタイトルと戻るボタンを作成して開く
		public override void OnOpen(MenuBase.ANIME anime = default(MenuBase.ANIME))
		{
				parentObj = new GameObject( "GachaResultBase");
				{
						int scrX =62;
						int scrY =99;
						UILayoutSprite	titleLay	= new UILayoutSprite (UILayer.LAYER_MIDDLE, "com_prt_title_base", scrX, scrY, true);
						titleLay.uiPivot = UIWidget.Pivot.TopLeft;
						GameObject titleBase		= UIManager.Instance.CreateSprite (titleLay,null, UISprite.Type.Simple);
						UIManager.RelateParentChild(parentObj, titleBase, true);
				}

				//画面名ラベル作成
				{
						int scrX =270;
						int scrY =124;
						UILayoutLabel ttlLab = new UILayoutLabel (UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.GTYA_RESULT),24,scrX,scrY,UILabelEffect.OUTLINE,UIManager.Instance.defaultWhite);
						GameObject gbj = UIManager.Instance.CreateLabel (ttlLab, null);
						UIManager.RelateParentChild (parentObj, gbj,false);
				}
				
				//戻るボタン作る
				{
						int scrX =0;
						int scrY =96;
						UILayoutButton backButton = new UILayoutButton (UILayer.LAYER_MIDDLE, "com_btn_back", base.gameObject, "ClickedResultBackBtn", scrX, scrY, E_SE.CMN_CHOICE,string.Empty);
						backButton.uiAtlas =AtlasManager.Instance.GetCommonAtlas();
						backButton.uiPivot =UIWidget.Pivot.TopLeft;
						backBtn=UIManager.Instance.CreateButton(backButton, null, UISprite.Type.Simple);
						backBtn.SetActive(false);
						UIManager.RelateParentChild (parentObj, backBtn,false);
				}

				base.OnOpen(anime);
		}

		//魂のセット
		public bool OnCreate( ushort[] _drawMitama,UILayer lyr = UILayer.LAYER_MIDDLE)
		{
				//コマンドを非表示状態にする
				MainCommand cmd = base.gameObject.GetComponent<MainCommand>(); 
				if( cmd != null ) {
					cmd.SetCommandEnable( false );
				}
			
				drawMitama = _drawMitama;

				getMitamaStill= new GameObject[drawMitama.Length];
				rarelityObj = new GameObject[drawMitama.Length];

				//データの取得
				DecidePutInfo(string.Empty, lyr);

				//リザルト画面作成
				CreateResultUI(lyr);

				//描画
				OnOpen(MenuBase.ANIME.SPREAD);

				return true;
		}

		//リザルト画面作成
		private void CreateResultUI( UILayer lyr)
		{
				Debug.Log("DataManager.Instance.GetVMitama().NUM = " + DataManager.GetVMitama().NUM );

				//背景ウィンドウ画像
				int overallWidth =540;
				int overallHeight =70;
				{
						int wndX =0;
						int wndY =200;
						UILayoutSprite	lytWndSpr = new UILayoutSprite (UILayer.LAYER_MIDDLE, "com_prt_gurade_base", wndX, wndY, overallWidth, overallHeight, true);
						lytWndSpr.uiPivot = UIWidget.Pivot.TopLeft;

						GameObject gbj =UIManager.Instance.CreateSprite(lytWndSpr, null, UISprite.Type.Sliced);
						UISprite spr	=gbj.GetComponent<UISprite>();
						spr.alpha = 0.75f;
						UIManager.RelateParentChild(animeRoot, gbj, false);

				}

				//見出しウィンドウ画像
				{
						int wndX =37;
						int wndY =212;
						int wndWidth  =426+40;
						int wndHeight =44;
						UILayoutSprite	lytWndSpr = new UILayoutSprite (UILayer.LAYER_MIDDLE, "com_win_hanyou_midasi", wndX, wndY, wndWidth, wndHeight, true);
						lytWndSpr.uiPivot = UIWidget.Pivot.TopLeft;

						GameObject gbj =UIManager.Instance.CreateSprite(lytWndSpr, null, UISprite.Type.Sliced);
						UIManager.RelateParentChild(animeRoot, gbj, false);
				}

				//文字表示
				{
						int strX =210;
						int strY =235;
						UILayoutLabel lab = new UILayoutLabel (lyr,SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_MITAMA), 24, strX, strY);
						lab.uiPivot = UIWidget.Pivot.Left;

						GameObject gbj =UIManager.Instance.CreateLabel(lab, null);
						UILabel strWgt =gbj.GetComponent<UILabel>();
						strWgt.color =Color.red;

						UIManager.RelateParentChild(animeRoot, gbj,false);
				}

				//取得魂枚数による処理
				{
						//ガチャ（取得魂スタンプ）初期位置格納
						const int INIT_STAMP_Y = 277;

						//スタンプの大きさ設定は共通
						const int STAMP_WIDTH  = 104;
						const int STAMP_HEIGHT = 104;
				
						effParamList = new List<EffectRequestParam>();

						const int NUM = 5;
						int lowNum = (drawMitama.Length / NUM) + 1;
						if( (drawMitama.Length % NUM)==0 ) lowNum--;

						int numLeft = drawMitama.Length;

						for( int i=0; i<lowNum; i++)
						{
								int rowInNumber = ((numLeft >= NUM) ? NUM : (numLeft % NUM));				//1行に表示する個数を求める

								//X方向移動量計算
								int moveWidth = (int)(-STAMP_WIDTH * ((0.5f)*(rowInNumber-1)));
								numLeft -= rowInNumber;

								//内部の要素の大きさはすべて同じにする
								for( int j=0; j<rowInNumber; j++)
								{
										//レアリティスタンプを描画
										{
												string attrSpriteName = MitamaUtil.GetMitamaRarelitySpriteName(drawMitama[i*NUM+j]);	//レアリティ取得
												UILayoutSprite lytspr = new UILayoutSprite(lyr, attrSpriteName,
																							UIManager.Instance.ImageWidth/2 + moveWidth + j * STAMP_WIDTH, 
																							INIT_STAMP_Y + i * STAMP_HEIGHT+STAMP_HEIGHT / 2,
																							STAMP_WIDTH, STAMP_HEIGHT, true);

												rarelityObj[i*NUM+j] = UIManager.Instance.CreateSprite(lytspr, null, UISprite.Type.Simple);
												UIManager.RelateParentChild(animeRoot, rarelityObj[i*NUM+j], false);
										}
										
										//スタンプ登場エフェクトを生成
										{
												EffectRequestParam enpara = new EffectRequestParam(EffectID.EFF_CMN_CHANGE_CARD, UIManager.Instance.ImageWidth/2 + moveWidth + j * STAMP_WIDTH, INIT_STAMP_Y + i * STAMP_HEIGHT+STAMP_HEIGHT / 2,
																									0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
												effParamList.Add(enpara);
										}
										
										//ガチャ結果の魂取得処理
										{
												//魂の静止画を描画
												string fileName = MitamaUtil.GetMitama_S_FileName(drawMitama[i*NUM+j]);
			
												UILayoutButton lytbtn = new UILayoutButton(lyr,fileName,base.gameObject, "ClickedMitamaStill",
															UIManager.Instance.ImageWidth/2 + moveWidth + j * STAMP_WIDTH, 
															INIT_STAMP_Y + i * STAMP_HEIGHT+STAMP_HEIGHT / 2, 
															94 , 94,
															E_SE.CMN_CHOICE, "LongTapMitamaStill");
												lytbtn.uiAtlas =AtlasManager.Instance.GetMitama_S_StillAtlas(fileName);
												getMitamaStill[i*NUM+j] = UIManager.Instance.CreateButton(lytbtn, null);

												getMitamaStill[i*NUM+j].name = (i*NUM+j).ToString();
												//エフェクトなし
												UIButtonEffect btnEffect = getMitamaStill[i*NUM+j].GetComponent<UIButtonEffect>();
												btnEffect.SetEffectType(UIButtonEffect.EffectType.NONE);
												//表示は非アクティブ状態からスタート
												getMitamaStill[i*NUM+j].SetActive(false);
												UIManager.RelateParentChild(animeRoot, getMitamaStill[i*NUM+j], false);

										}
										//属性枠
										{
												UILayoutSprite lytspr = new UILayoutSprite(lyr, MitamaUtil.GetMitamaAttributeFrame((int)drawMitama[i*NUM+j]),
															UIManager.Instance.ImageWidth/2 + moveWidth + j * STAMP_WIDTH, 
															INIT_STAMP_Y + i * STAMP_HEIGHT+STAMP_HEIGHT / 2,
															true );
										
												GameObject attrFrame = UIManager.Instance.CreateSprite(lytspr, null, UISprite.Type.Simple);
												UIManager.RelateParentChild(getMitamaStill[i*NUM+j], attrFrame, false);
												
										}
										
										//新規獲得魂アイコン
										//新規顕現魂であれば新規アイコン表示
										if(!DataManager.GetVLot().GetMitamaGetF(i*NUM+j))
										{
												//新規アイコン描画
												const float offsetX = 34;
												const float offsetY = -35;
												UILayoutSprite lytspr = new UILayoutSprite(lyr,	"com_icon_new_00", 
															UIManager.Instance.ImageWidth/2 + moveWidth + j * STAMP_WIDTH + (int)offsetX, 
															INIT_STAMP_Y+ i * STAMP_HEIGHT +(int)offsetY+STAMP_HEIGHT / 2, 
															true );
												GameObject newMarkSpr = UIManager.Instance.CreateSprite(lytspr, null, UISprite.Type.Simple);
												
												//新規アイコンアニメーション開始
												NewMrkSpriteAnimation	changer = this.gameObject.GetComponent<NewMrkSpriteAnimation>();
												if( changer == null){
														changer = this.gameObject.AddComponent<NewMrkSpriteAnimation>();
												}
												changer.Init(newMarkSpr);
												UIManager.RelateParentChild(getMitamaStill[i*NUM+j], newMarkSpr, false);
										}

										//レアリティ枠
										{
												const int RANK_MARK_SIZE = 76;

												UILayoutSprite lytspr = new UILayoutSprite(lyr, MitamaUtil.GetRarityMarkSpriteName(drawMitama[i*NUM+j]),
															UIManager.Instance.ImageWidth/2 + moveWidth + j * STAMP_WIDTH - RANK_MARK_SIZE / 2, 
															INIT_STAMP_Y + i * STAMP_HEIGHT -(RANK_MARK_SIZE / 2)+STAMP_HEIGHT / 2,
															true );
												
												GameObject getDispRank = UIManager.Instance.CreateSprite(lytspr, null, UISprite.Type.Simple);
												UIManager.RelateParentChild(getMitamaStill[i*NUM+j], getDispRank, false);
										}
								}
						}
				}

				//確認
				{
						const int CON_WIDTH = 156;
						const int CON_HEIGHT= 64;

						int scrX =192;
						int scrY =518;
						UILayoutButton conButton = new UILayoutButton (lyr, "com_btn_ys_00", base.gameObject, "ClickedResultFinish",scrX + CON_WIDTH/2,scrY + CON_HEIGHT/2,CON_WIDTH,CON_HEIGHT, E_SE.CMN_CHOICE, string.Empty);
						conButton.uiAtlas =AtlasManager.Instance.GetCommonAtlas();
						okBtn=UIManager.Instance.CreateButton(conButton, null, UISprite.Type.Sliced);
						okBtn.SetActive(false);
						UIManager.RelateParentChild(animeRoot,okBtn,false);

						//確認ボタンの文字//位置調整
						int wkx =scrX+CON_WIDTH/2;
						int wky =scrY+CON_HEIGHT/2;
						UILayoutLabel lab = new UILayoutLabel (lyr, SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM),28,wkx,wky,UILabelEffect.OUTLINE,Color.black);
						lab.uiPivot = UIWidget.Pivot.Center;

						GameObject gbj = UIManager.Instance.CreateLabel(lab, null);
						UILabel label	=gbj.GetComponent<UILabel>();
						label.color=Color.white;

						UIManager.RelateParentChild(okBtn,gbj,false);	
				}

		}

		//真ん中に持ってくる
		private void CenteringObject(){
				
				const int STAMP_WIDTH = 104;
				const int INIT_STAMP_Y = 277;
				
				for( int i=0; i< centeringObjBase.Length; i++){
						//中央揃えのための設定
						Vector3 moved = UIManager.ScreenToWorldPoint(UIManager.Instance.ImageWidth/2, INIT_STAMP_Y + i * STAMP_WIDTH+STAMP_WIDTH / 2);
						Vector3 befPoint = centeringObjBase[i].transform.localPosition;
						centeringObjBase[i].transform.localPosition = new Vector3(moved.x, befPoint.y, befPoint.z);
				}
				
		}
		
		//真ん中揃えしたときのベースを作る
		private void CreateCenteringObj()
		{
				const int NUM = 5;
				const int STAMP_WIDTH = 104;
				const int STAMP_HEIGHT = 104;
				const int INIT_STAMP_Y = 277;

				centeringObjBase = new GameObject[drawMitama.Length / NUM + 1];
				for(int i=0; i<centeringObjBase.Length; i++){
						
						//中央画面に表示するための設定
						const int INIT_STAMP_X = 10;
						
						const int cenWidth = STAMP_WIDTH * NUM;
						int cenWidthBased;
						if(i != centeringObjBase.Length-1){
								cenWidthBased = cenWidth;
						}else{
								int lastNum = drawMitama.Length - (i * NUM);
								cenWidthBased = lastNum * STAMP_WIDTH;
						}

						int wndX = INIT_STAMP_X;
						int wndY = INIT_STAMP_Y + i * STAMP_HEIGHT;//レイアウトエディタが対応していないので、直書き
						UILayoutCollisionBox	lytCol = new UILayoutCollisionBox (UILayer.LAYER_MIDDLE, wndX+cenWidthBased/2, wndY+STAMP_HEIGHT/2, cenWidthBased, STAMP_HEIGHT);

						centeringObjBase[i] = UIManager.Instance.CreateCollisionBox(lytCol, null);
						UIManager.RelateParentChild(animeRoot, centeringObjBase[i], false);
				}
				
		}

		#region アニメーション用のコルーチン
		//スタンプ取得演出終了後に魂の静止画を表示する
		private IEnumerator StartDispMitama()
		{		
				float animeTime = 0.7f;
				if( startIndex == drawMitama.Length){
					//コマンドを表示状態にする
					MainCommand cmd = base.gameObject.GetComponent<MainCommand>(); 
					cmd.SetCommandEnable( true );

				}
			
				int i =startIndex;
				while( i < drawMitama.Length)
				{
						startIndex++;

						SoundManager.Instance.PlaySE( E_SE.ETC_CNTUP, 0.5f );
						EffectManager.Instance.RequestEffect (effParamList[i]);
						yield return new WaitForSeconds (animeTime);
				
						if(!DataManager.GetVLot().GetMitamaGetF(i))
						{
								PauseAnimation(i);
								yield return null;
						}
						
						//スタンプを消す
						Object.Destroy(rarelityObj[i]);
						
						//魂の静止画を表示する
						getMitamaStill[i].SetActive(true);
						//最後のアニメーションが終わっていたらボタンを表示する
						if(i == drawMitama.Length-1)
						{
								//プレゼントメッセージダイアログ表示
								ShowPresentMessageDialog(); 

								backBtn.SetActive(true);
								okBtn.SetActive(true);

								//コマンドを表示状態にする
								MainCommand cmd = base.gameObject.GetComponent<MainCommand>(); 
								cmd.SetCommandEnable( true );
								
								//全ての演出が終了したらフラグオン
								isFinish = true;
						}

						i++;
				}

				yield break;
				
		}
		#endregion
		
		#region ボタンクリック時コールバック
		//完了ボタンが押された
		private void ClickedResultFinish()
		{
				//魂の静止画のアトラスを削除
				for( int i=0;i<drawMitama.Length;i++){
						string fileName = MitamaUtil.GetMitama_S_FileName(drawMitama[i]);
						ResourceManager.Instance.UnloadAssets(fileName);
				}

				Object.Destroy(info);
				Object.Destroy(parentObj);
				OnClose(animeType,"CloseAnimeEnd");
		}

		//戻るボタンがクリックされた
		private void ClickedResultBackBtn()
		{
				if(isDispInfo){
						RestartAnimation();
				}else{
						ClickedResultFinish();
				}
		}
		#endregion
		
		//{Inherit} ~-CloseAnimeEnd
		//クローズアニメ終了
		protected override void CloseAnimeEnd()
		{
				base.CloseAnimeEnd ();

				OnFinalize();

				Object.Destroy(base.gameObject.GetComponent<GachaResult>());
				//コールバック起こす	
				finishGachaResultCallbackFunc.Invoke();
		}

		#region 追加 魂の静止画クリック時処理(取得を押したところ)
		#region 個別表示魂情報関連の処理
		//閉じるが押された
		private void ClickedInfoCloseBtn()
		{
				//途中のアニメーションをすべて終了させる
				for( int i=0; i<startIndex; i++)
				{
						//スタンプを消す
						Object.Destroy(rarelityObj[i]);
				
						//魂の静止画を表示する
						getMitamaStill[i].SetActive(true);
						//最後のアニメーションが終わっていたらボタンを表示する
						if(i == drawMitama.Length-1)
						{
								//プレゼントメッセージダイアログ表示
								ShowPresentMessageDialog();
								backBtn.SetActive(true);
								okBtn.SetActive(true);

								isFinish = true;
						}
						
				}
				
				info.OnFinalize(FinalizeMitamaInfo);
		}
		//魂の情報、finallize後に呼ばれるコールバック

		private void FinalizeMitamaInfo(){
				RestartAnimation();
		}
		
		//魂の情報表示時の処理。アニメーションを止める。
		private void PauseAnimation(int idx)
		{
				//魂の情報を表示
				info = this.gameObject.GetComponent<MitamaInformation>();
				if( info == null){
						info = this.gameObject.AddComponent<MitamaInformation>();
				}
				info.CreateMitamaInfo(E_CALLER_SCENE.MITAMA_CMD,(int)drawMitama[idx],MitamaLevel.LEVEL_1,MitamaUtil.GetMitamaMinimumStamina(drawMitama[idx]),MitamaUtil.GetMitamaMinimumAttack(drawMitama[idx]),MitamaUtil.GetMitamaSpeed(drawMitama[idx]),MitamaUtil.GetMitamaCost((int)drawMitama[idx]),0,UILayer.LAYER_FRONT,false,0, new MitamaInformation.PushBackButtonCallback(ClickedInfoCloseBtn));
				//アニメーション一時停止
				isDispInfo = true;
				StopCoroutine("StartDispMitama");
		}
		
		//アニメーション再開
		private void RestartAnimation()
		{
				isDispInfo = false;
				
				//魂の情報個別表示用のアトラス削除
				info.DestroyCardAtlas();

				//魂の情報表示とmaskを非表示
				Object.Destroy(info.ObjectRoot);
				Object.Destroy(bgMask);
				//アニメーション再開
				StartCoroutine("StartDispMitama");
		}
		
		private void PushMitamaInfoCollision()
		{
				//魂の情報表示とmaskを非表示
				RestartAnimation();
		}
		#endregion
		
		private void ClickedMitamaStill(GameObject obj)
		{
		}
		
		//ロングタップしたら
		private void  LongTapMitamaStill(GameObject obj)
		{
				if(isFinish)
				{
						int mitamaId = System.Int32.Parse(obj.name);
						//魂初め画面呼び出し
						if(info == null){
								info = this.gameObject.AddComponent<MitamaInformation>();
						}
						info.CreateMitamaInfo(E_CALLER_SCENE.MITAMA_CMD,(int)drawMitama[mitamaId],MitamaLevel.LEVEL_1,MitamaUtil.GetMitamaMinimumStamina(drawMitama[mitamaId]),MitamaUtil.GetMitamaMinimumAttack(drawMitama[mitamaId]),MitamaUtil.GetMitamaSpeed(drawMitama[mitamaId]),MitamaUtil.GetMitamaCost((int)drawMitama[mitamaId]),0,UILayer.LAYER_FRONT,false,0, new MitamaInformation.PushBackButtonCallback(ClickedMitamaInfoCloseBtn));
				}
		}

		//魂のクローズボタンが押された
		private void  ClickedMitamaInfoCloseBtn()
		{
				info.OnFinalize(null);
		}
		//魂選択画面ワンタップ処理終了
		#endregion
		
		//オブジェクト消去時
		void OnDestroy()
		{
				if( parentObj != null ){
						Destroy( parentObj );
				}			
		}

		void Update()
		{
				//アンドロイドバックキー
				#if UNITY_ANDROID
				
				if(Input.GetKeyDown(KeyCode.Escape)){  
						if(isDispInfo){
								ClickedInfoCloseBtn();
						}else{
								if(isFinish){
										ClickedResultFinish();
								}
						}
				}
				
				#endif
		}

		//プレゼントメッセージダイアログ表示
		//メッセージダイアログを表示する
		private void ShowPresentMessageDialog()
		{
				bool isPresentF = DataManager.GetVLot().PresentF;
				if(isPresentF)
				{
						string str = SysMsgManager.GetMsg( E_SYS_MSG.GTYA_OVER_MSG);
						UIManager.Instance.CreateConfirmDialog(str, null);
				}
		}

}

/*
 * Shows a window that slides in and animates the training points gained in a battle and the points
 * still needed for the next rank, with a gauge that follows the counters. The caller sets the
 * finish callback, calls Initialize with the order and then CreateLayout, which builds every panel
 * widget under one root object and starts a slide-in tween whose end releases both counters. Each
 * frame Update refreshes the gauge. When the gain counter reports a rank change, Update swaps the
 * rank digits, plays a sound and shows a rank-up animation component or a rank-down badge with a
 * privilege panel, then waits for a tap that restarts the counters. Once counting is done, a tap
 * either calls the callback at once (competition ID 0) or slides the window out and calls it when
 * that tween ends.
 */
using System;
using UnityEngine;

/// <summary>
/// 修練ポイント取得用ウインドウ
/// </summary>
public class ShowGetTrainingPoint : MonoBehaviour
{
	
	/// <summary>
	/// Field initializers run when the component is constructed, so every panel widget is laid out
	/// at an X equal to the image width, and the slide-in then moves the root to screen X 0.
	/// </summary>
	private int baseInitPosX = UIManager.Instance.ImageWidth;
	
	/// <summary>
	/// Stays invalid until Initialize runs, and CreateOrderSprObj turns its numeric value into a
	/// sprite name, so Initialize must come before CreateLayout.
	/// </summary>
	private TrainingOrder order = TrainingOrder.INVALID_TRAINING_ORDER;
	
	/// <summary>状態遷移可能であるかどうか</summary>
	private bool isEnableNextState = true;
	
	/// <summary>
	/// Used as the AnimeTime of both counter labels.
	/// </summary>
	private const float RANKDOWN_ANIME_TIME = 1f;
	private const float ORDER_ANIME_TIME = 1f;
	
	/// <summary>
	/// Cleared right after it is invoked, so one assignment fires at most once, whichever finish
	/// path runs.
	/// </summary>
	private FinishShowGetTrainingPoint callbackFunc;
	
	private UnityEngine.GameObject rootObj;
	private UnityEngine.GameObject rankDownObj;
	private UnityEngine.GameObject orderSprObj;
	
	private UICountTrainingPt getTrainingPtLabel;
	private UICountTrainingPt needTrainingPtLabel;
	
	private UISlider gauge;
	
	/// <summary>
	/// Points gained in the battle, the after value minus the before value; both counters receive
	/// this same amount.
	/// </summary>
	private int getPoint;
	
	/// <summary>
	/// True while a rank change presentation is on screen; Update returns early while it is set, so
	/// the finishing tap cannot end the window mid-presentation.
	/// </summary>
	private bool isDispChangeRank;
	
	/// <summary>
	/// Set by FinishRankChangeAnimation; a tap dismisses the rank change presentation only after
	/// this is true.
	/// </summary>
	private bool isFinishRankChangeAnime;
	
	private float animeTimer;
	
	/// <summary>
	/// Fetched or added on this GameObject, so repeated rank-ups reuse one component instead of
	/// stacking copies.
	/// </summary>
	private RankChangeAnimation rankChangeAnime;
	
	private RankSprite rankSpr;
	
	/// <summary>
	/// Privilege panel built only for a rank-down; it is not parented under rootObj, so Update
	/// destroys it on its own.
	/// </summary>
	private GameObject rankChangeRoot;
	
	public void SetFinishShowGetTrainingPoint( FinishShowGetTrainingPoint func )
	{
		// Must be set before the finishing tap, or that tap ends the window without notifying
		// anyone.
		this.callbackFunc = func;
	}
	
	public void Initialize(TrainingOrder _order)
	{
		this.order = _order;
	}
	
	public void CreateLayout()
	{
		// The root must exist first because CreateGetTrainingPt reparents it and attaches every
		// widget to it.
		this.rootObj = new GameObject("GetTrainingPointRoot");
		this.rankSpr = new RankSprite();
		// Example: before 320 and after 500 give a gain of 180.
		this.getPoint = (int)(DataManager.GetVBattle().TrainingPointAfter - DataManager.GetVBattle().TrainingPointBefore);
		
		this.CreateGetTrainingPt();
		
		// Tweens the root to screen (0,200) over 0.1 seconds and passes the name of the method to
		// call at the end, so renaming FinishSlideInGetTrainingPtObj would leave the counters
		// waiting.
		Vector3 pos = UIManager.ScreenToWorldPoint(0.0f,200.0f);
		UIAnimeRequestParamVector animeParam = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, 0.1f, pos, this, "FinishSlideInGetTrainingPtObj" );
		UIAnimeManager.Instance.RequestAnime( this.rootObj, animeParam );
	}
	
	public void Destroy()
	{
		// Removes rootObj and every widget parented to it; OnDestroy also routes here.
		UnityEngine.Object.Destroy( this.rootObj );
	}
	
	public void OnFinalize()
	{
	}
	
	private void FinishSlideInGetTrainingPtObj()
	{
		// Both counters hold still until the panel has finished sliding in; clearing IsWait lets
		// them start animating.
		this.getTrainingPtLabel.IsWait = false;
		this.needTrainingPtLabel.IsWait = false;
	}
	
	/// <summary>
	/// 取得修練ポイントを作る
	/// </summary>
	private void CreateGetTrainingPt()
	{
		// 修練ポイントTipを作る
		int posX = this.baseInitPosX;
		int posY = 200;
		int width = 540;
		int height = 129;
		// Base panel, 540 by 129, sliced, top-left anchored at the off-screen X and screen Y 200.
		UILayoutSprite tipJson = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"com_prt_gurade_base",
				posX,
				posY,
				width,
				height,
				true );
		tipJson.uiPivot = UIWidget.Pivot.TopLeft;
		UnityEngine.GameObject tipObj = UIManager.Instance.CreateSprite( tipJson, null, UISprite.Type.Sliced );
		
		// ベースパネルのalpha値を75%に
		UISprite drawSpr = tipObj.GetComponent<UISprite>();
		drawSpr.alpha = 0.75f;
		
		// テキストのTipを作る
		this.rootObj.transform.parent = tipObj.transform.parent;
		this.rootObj.transform.localPosition = UIManager.ScreenToWorldPoint(this.baseInitPosX, posY);
		tipObj.transform.parent = this.rootObj.transform;
		
		// バナーを作る
		posX = this.baseInitPosX + 37;
		posY = 213;
		width = 466;
		height = 44;
		UILayoutSprite label = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_win_hanyou_midasi",
			posX,
			posY,
			width,
			height,
			true );
		label.uiPivot = UIWidget.Pivot.TopLeft;
		UnityEngine.GameObject bannerSprObj = UIManager.Instance.CreateSprite(label, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(this.rootObj, bannerSprObj, false);
		
		// テキストを作る
		posX = this.baseInitPosX + 91;
		posY = 235;
		UILayoutLabel gainLabel = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_KAKUTOKU_SYURENPT),
			24,
			posX,
			posY );
		gainLabel.uiPivot = UIWidget.Pivot.Left;
		UnityEngine.GameObject gainLabelObj = UIManager.Instance.CreateLabel( gainLabel, null );
		UILabel textLabel = gainLabelObj.GetComponent<UILabel>();
		textLabel.color = UIManager.GetColorFromRGB( 172,40,0 );
		UIManager.RelateParentChild(this.rootObj, gainLabelObj, false);
		
		// 取得修練ポイント
		posX = this.baseInitPosX + 464;
		posY = 235;
		// Starts displaying 0; InitRankingParam below feeds it the gain, so the number animates
		// from there.
		UILayoutCounterLabel trainingPtLabel = new UILayoutCounterLabel(
			UILayer.LAYER_MIDDLE,
			0,
      24,
      true,
      false,
			posX,
			posY );
		trainingPtLabel.uiPivot = UIWidget.Pivot.Right;
		trainingPtLabel.AnimeTime = RANKDOWN_ANIME_TIME;
		
		UnityEngine.GameObject trainingPtLabelObj = 
			UIManager.Instance.CreateCounterTrainingPtLabel( trainingPtLabel, null );
		// This counter drives the rank change logic in Update through IsDispChangeRank,
		// ChangeType, PlayerRank and IsFinish.
		this.getTrainingPtLabel = trainingPtLabelObj.GetComponent<UICountTrainingPt>();
		this.getTrainingPtLabel.InitRankingParam(
				this.getPoint, UICountTrainingPt.E_TYPE.GET_POINT, true );
		
		UILabel countLabel = trainingPtLabelObj.GetComponentInChildren<UILabel>();
		countLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.rootObj, trainingPtLabelObj, false);
		
		// ゲージを作る
		posX = this.baseInitPosX + 97;
		posY = 269;
		width = 346;
		height = 16;
		UILayoutGauge json = new UILayoutGauge(
				UILayer.LAYER_MIDDLE,
				"com_bar_exp",
				"com_bar_exp_fr",
				posX,
				posY,
				width,
				height );
		json.uiAtlas = UIManager.Instance.UICommonAtlas;
		json.uiPivot = UIWidget.Pivot.TopLeft;
		UnityEngine.GameObject gaugeObj = UIManager.Instance.CreateGauge(
					json,
					null,
					UISprite.Type.Sliced,
					false,
					false,
					false,
					true);
		this.gauge = gaugeObj.GetComponent<UISlider>();
		// Initial value only; Update calls UpdateGauge every frame and overwrites it.
		this.gauge.value = (float)this.GetNeedTrainingPoint();
		
		// ゲージの色を黄色にする
		UISprite[] uiList = this.gauge.GetComponentsInChildren<UISprite>();
		// Tints only the child sprite named Foreground, leaving the frame sprite untouched.
		for( int i=0; i<uiList.Length; i++ )
		{
			if( uiList[i].gameObject.name == "Foreground" )
			{
				uiList[i].color = new UnityEngine.Color( 255f/255f, 198f/255f, 60f/255f );
			}
		}
		UIManager.RelateParentChild(this.rootObj, gaugeObj, false);
		
		// Lｖテキスト
		posX = this.baseInitPosX + 91;
		posY = 291;
		UILayoutSprite levelSpr = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"res_stetas_lv",
				posX,
				posY,
				false );
		levelSpr.uiPivot = UIWidget.Pivot.TopLeft;
		UnityEngine.GameObject levelSprObj = UIManager.Instance.CreateSprite( levelSpr, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.rootObj, levelSprObj, false);
		
		// Lvの横の数字テキスト
		this.rankSpr.CreateRankSprite(
				this.rootObj,
				DataManager.GetVBattle().TrainingRankBefore
				);

		// 次の階級まで
		posX = this.baseInitPosX + 224;
		posY = 307;
		UILayoutLabel nextRankLabel = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_NEXTKAIKYU),
			20,
			posX,
			posY );
		nextRankLabel.uiPivot = UIWidget.Pivot.Left;
		UnityEngine.GameObject nextRankLabelObj = UIManager.Instance.CreateLabel( nextRankLabel, null );
		UILabel nextRankTextLabel = nextRankLabelObj.GetComponent<UILabel>();
		nextRankTextLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.rootObj, nextRankLabelObj, false);
		
		// 次の階級まで
		uint nowRank = DataManager.GetVBattle().TrainingRankBefore;
		// The next rank is capped at 20, so at rank 20 the threshold looked up is rank 20's own.
		int nextRank = (int)Mathf.Min(nowRank+1, 20);
		uint needPt = DataManager.GetArrayTrainingRank().GetNeedTrainingPoint( nextRank );
		uint nowPt = DataManager.GetVBattle().TrainingPointBefore;
		
		posX = this.baseInitPosX+ 464;
		posY = 307;
		// The conditional keeps the unsigned subtraction from wrapping: a threshold of 500 with
		// 320 points starts the label at 180, and 600 points against 500 starts it at 0.
		UILayoutCounterLabel needTrainingPtLabel = new UILayoutCounterLabel(
				UILayer.LAYER_MIDDLE,
				needPt > nowPt ? (int)(needPt - nowPt) : 0,
      20,
      true,
      false,
			posX,
			posY );
		needTrainingPtLabel.uiPivot = UIWidget.Pivot.Right;
		needTrainingPtLabel.AnimeTime = RANKDOWN_ANIME_TIME;
		
		UnityEngine.GameObject needTrainingPtLabelObj = 
			UIManager.Instance.CreateCounterTrainingPtLabel( needTrainingPtLabel, null );
		this.needTrainingPtLabel = needTrainingPtLabelObj.GetComponent<UICountTrainingPt>();
		// The need counter consumes the same gain as the gain counter, so the two run off one
		// shared amount.
		this.needTrainingPtLabel.InitRankingParam(
			this.getPoint, UICountTrainingPt.E_TYPE.NEED_POINT, true );
		
		UILabel textLabelRight = needTrainingPtLabelObj.GetComponentInChildren<UILabel>();
		textLabelRight.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.rootObj, needTrainingPtLabelObj, false);
		
		// Created last, so it is laid out above the panel at Y 148 and parented to the root like
		// the other widgets.
		this.CreateOrderSprObj();
	}
	
	private uint GetNeedTrainingPoint()
	{
		int nextIndex = DataManager.GetVBattle().TrainingRankAfter;
		// Threshold for the rank held after the battle, from the training rank table.
		uint nextNeedPoint = DataManager.GetArrayTrainingRank().GetNeedTrainingPoint( nextIndex );
		
		// Unsigned subtraction of the before points from that threshold.
		return nextNeedPoint - DataManager.GetVBattle().TrainingPointBefore;
	}
    
	private void UpdateGauge()
	{
		// While the gain counter is showing a rank change the gauge is held full.
		if (this.getTrainingPtLabel.IsDispChangeRank)
		{
			this.gauge.value = 1.0f;
		}
		else
		{
			int playerRank = 0;
			int nextRank = 0;
			
			AdjustParam adjustValues = DataManager.Instance.adjust_param;
			// The next rank is one above the counter's current rank, but no higher than the
			// SYUREN_KAIKYU_NEXT adjust value minus one.
			nextRank = Mathf.Min(this.getTrainingPtLabel.PlayerRank+1, adjustValues.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1);
			playerRank = this.getTrainingPtLabel.PlayerRank;
			
			int needTrainingPtBase = (int)DataManager.GetArrayTrainingRank().GetNeedTrainingPoint(playerRank);
			int needTrainingPtNext = (int)DataManager.GetArrayTrainingRank().GetNeedTrainingPoint(nextRank);
			
			// Fill is the covered share of the span between the two rank thresholds: base 100,
			// next 300 and 50 still needed give (200 - 50) / 200 = 0.75.
			float percentage = (float)( ( needTrainingPtNext - needTrainingPtBase ) - this.needTrainingPtLabel.NowNumber ) / ( (float)( needTrainingPtNext - needTrainingPtBase ) );
			this.gauge.value = percentage;
		}
	}	
	
	private void InitRankDownAnimation()
	{
		int posX = 174;
		int posY = 310;
		UILayoutSprite json = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"res_prt_rankdown",
				posX,
				posY,
				false );
		json.uiPivot = UIWidget.Pivot.TopLeft;
		this.rankDownObj = UIManager.Instance.CreateSprite(
				json,
				null,
				UISprite.Type.Simple);
		
		UISprite rankDownSpr = this.rankDownObj.GetComponent<UISprite>();
		rankDownSpr.alpha = 0.0f;
	}	
	
	private void UpdateRankDownAnimation()
	{
		this.animeTimer += Time.deltaTime;
		if (this.animeTimer >= RANKDOWN_ANIME_TIME)
		{
			UISprite rankDownSpr = this.rankDownObj.GetComponent<UISprite>();
			rankDownSpr.alpha = 1.0f;
			Vector3 pos = UIManager.ScreenToWorldPoint(174.0f,350.0f);
			this.rankDownObj.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
		}
		else
		{
			UISprite rankDownSpr = this.rankDownObj.GetComponent<UISprite>();
            rankDownSpr.alpha = this.animeTimer / RANKDOWN_ANIME_TIME;
			
			int arrowDistance = 40;
			float ratio = UIManager.Instance.ImageToScreenRatio;
			
			float value = ratio * arrowDistance * Time.deltaTime / RANKDOWN_ANIME_TIME;
			Vector3 originPos = this.rankDownObj.transform.localPosition;
			this.rankDownObj.transform.localPosition = new Vector3(originPos.x, originPos.y + value, originPos.z);
		}
	}
    
	private void CreateOrderSprObj()
	{
		int posX = 270 + baseInitPosX;
		int posY = 148;
		// The order's numeric value becomes a two-digit suffix: an order of 3 selects
		// "com_prt_ranking_03".
		UILayoutSprite uils = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"com_prt_ranking_" + string.Format( "{0:00}", (int)this.order ),
				posX,
				posY,
				true );
		this.orderSprObj = UIManager.Instance.CreateSprite( uils, null, UISprite.Type.Simple );
		UISprite orderSpr = this.orderSprObj.GetComponent<UISprite>();
		orderSpr.alpha = 1.0f;
		UIManager.RelateParentChild(this.rootObj, this.orderSprObj, false);
	}
	
	private void UpdateOrderSprite()
	{
	}
	
	private void FinishRankChangeAnimation()
	{
		// Called from two paths: the RankChangeAnimation finish callback on a rank-up and, by
		// name, the alpha tween in StartRankDownAnime on a rank-down.
		this.isFinishRankChangeAnime = true;
	}
	
	/// <summary>
	/// アニメーション開始
	/// </summary>
	private void StartRankDownAnime()
	{
		//ＲＡＮＫダウン表記が出てくる
		int posX = 174;
		int posY = 310;
		UILayoutSprite json = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"res_prt_rankdown",
				posX,
				posY,
				false );
		json.uiPivot = UIWidget.Pivot.TopLeft;
		// The badge is created without a parent under rootObj, so Update destroys it by itself on
		// dismissal.
		this.rankDownObj = UIManager.Instance.CreateSprite(
				json,
				null,
				UISprite.Type.Simple);
		
		UISprite rankDownSpr = this.rankDownObj.GetComponent<UISprite>();
		rankDownSpr.alpha = 1.0f;
		
		// 今回の階級テキストアニメーション
		UIAnimeRequestParamFloat animeParamAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.23333335f, 1.0f, this, "FinishRankChangeAnimation" );
		UIAnimeManager.Instance.RequestAnime( this.rankDownObj, animeParamAlpha );
		
		// Moves the badge from screen Y 310 to 350 over the same time, so it drops 40 pixels while
		// it fades.
		Vector2 goalPos = new Vector2(174, 350);
		UIAnimeRequestParamVector2D animeParam = 
			new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, 0.23333335f, goalPos );
		UIAnimeManager.Instance.RequestAnime(this.rankDownObj,animeParam);
		
		// The privilege panel starts at the image width and slides in to X 43 at the end of this
		// method.
		int rankRootPosX = UIManager.Instance.ImageWidth;
		int rankRootPosY = 513;
		int rankRootWidth = 454;
		int rankRootHeight = 162;
		// 画面Rootの作成
		UILayoutSprite rankRootSprJs = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"com_win_stutes",
				rankRootPosX,
				rankRootPosY,
				rankRootWidth,
				rankRootHeight,
				true );
		rankRootSprJs.uiPivot = UIWidget.Pivot.TopLeft;
		this.rankChangeRoot = UIManager.Instance.CreateSprite(
				rankRootSprJs,
				null,
				UISprite.Type.Sliced);
		
		int posX2 = UIManager.Instance.ImageWidth + 204;
		int posY2 = 530;
		UILayoutSprite hosyo = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"com_prt_caption_reward_s_02",
				posX2,
				posY2,
				true );
		hosyo.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject hosyobase = 
			UIManager.Instance.CreateSprite( hosyo, null, UISprite.Type.Simple );
		UIManager.RelateParentChild(this.rankChangeRoot, hosyobase, false);
		
		// Two privilege slots for the rank the gain counter now holds; each filled slot gets its
		// own line, 28 pixels below the one before.
		for (int hosyoNo = 0; hosyoNo < 2; hosyoNo++)
		{
			PrivilegeType type = DataManager.GetArrayTrainingRank().GetPrivilegeType( this.getTrainingPtLabel.PlayerRank, hosyoNo);
			if (type != PrivilegeType.PRT_NONE)
			{
				string str = string.Empty;

				int param = DataManager.GetArrayTrainingRank().GetPrivilegeParam(this.getTrainingPtLabel.PlayerRank, hosyoNo);
				// 階級上がって何も特典がないなら特典なしを出す
				if (hosyoNo == 0 && param <= 0)
				{
					str = SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_KAIKYUTOKUTEN_NO);
				}
				else if (type == PrivilegeType.PRT_HAKU)
				{
					str = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.KAIKYUTOKUTEN_HAKU), param);
				}
				else if (type == PrivilegeType.PRT_EXPERIENCE)
				{
					str = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.KAIKYUTOKUTEN_EXP), param);
				}
				else if (type == PrivilegeType.PRT_DROP)
				{
					str = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.KAIKYUTOKUTEN_DROP), param);
				}

				// 階級特典テキストを作る
				int hosyoTexPosX = UIManager.Instance.ImageWidth + 78;
				int hosyoTexPosY = 593;
				int offsetY = 28;
				UILayoutLabel hosyoText = new UILayoutLabel(
					UILayer.LAYER_MIDDLE,
					str,
					24,
					hosyoTexPosX,
					hosyoTexPosY + (offsetY * hosyoNo) );
				hosyoText.uiPivot = UIWidget.Pivot.Left;
				GameObject hosyoTextLabel = UIManager.Instance.CreateLabel( hosyoText, null );
				UILabel expHosyoLabel = hosyoTextLabel.GetComponent<UILabel>();
				expHosyoLabel.color = UIManager.Instance.defaultBlack;
				UIManager.RelateParentChild(this.rankChangeRoot, hosyoTextLabel, false);
			}
		}
		
		// RANK ROOTをスライドインさせる
		Vector2 rootPos = new Vector2(43, 513);
		UIAnimeRequestParamVector2D rootPosAnime = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, 0.23333335f, rootPos );
		UIAnimeManager.Instance.RequestAnime( this.rankChangeRoot, rootPosAnime );
	}
	
	// ウィンドウ自体を消す
	private void SlideOutRootObj()
	{
		// Slides the root to X -540, the panel's width, over 0.1 seconds, and
		// FinishSlideOutRootObj is named as the method to run at the end.
		Vector3 pos = UIManager.ScreenToWorldPoint(-540.0f,200.0f);
		UIAnimeRequestParamVector animeParam = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, 0.1f, pos, this, "FinishSlideOutRootObj" );
		UIAnimeManager.Instance.RequestAnime( this.rootObj, animeParam );
	}
	
	private void FinishSlideOutRootObj()
	{
		// 完了時のコールバックを呼ぶ
		if( this.callbackFunc != null )
		{
			// Notifies the owner only after the slide-out has finished, and clears the callback so
			// it cannot fire twice.
			this.callbackFunc();
			this.callbackFunc = null;
		}
	}
	
	void Update()
	{
		// Runs before the rank change checks, so the gauge is pinned full on the same frame a rank
		// change begins.
		this.UpdateGauge();
		
		// Edge trigger: the flag is set inside, so the presentation starts once per rank change
		// even though the counter keeps reporting it.
		if(this.getTrainingPtLabel.IsDispChangeRank && !this.isDispChangeRank)
		{
			this.isDispChangeRank = true;
			
			// The digits take the rank from the need counter, while the privilege lookups in
			// StartRankDownAnime use the gain counter's rank.
			this.rankSpr.UpdateRankSprObject( this.needTrainingPtLabel.PlayerRank );
			
			SoundManager.Instance.PlaySE(E_SE.ETC_LVUP, 0.5f);
			
			// A rank-up uses the RankChangeAnimation component; any other change type takes the
			// rank-down path.
			if(this.getTrainingPtLabel.ChangeType == UICountTrainingPt.E_CHANGE_TYPE.UP)
			{
				rankChangeAnime = gameObject.GetComponent<RankChangeAnimation>();
				if( rankChangeAnime == null )
				{
					rankChangeAnime = gameObject.AddComponent<RankChangeAnimation>();
				}
				rankChangeAnime.Init(RankChangeAnimation.E_TYPE.TRAINING);
				rankChangeAnime.SetFinishRankChangeAnimation(this.FinishRankChangeAnimation);
				rankChangeAnime.Create( this.needTrainingPtLabel.PlayerRank );
			}
			else
			{
				this.StartRankDownAnime();
			}
		}
		
		if(this.isDispChangeRank && this.getTrainingPtLabel.ChangeType == UICountTrainingPt.E_CHANGE_TYPE.UP)
		{
			// The component's own update is driven from here every frame while a rank-up is shown.
			rankChangeAnime.OnUpdate();
		}
		
		// Dismissal: removes the presentation, asks both counters to resume and clears the flag so
		// normal flow continues.
		if(Input.GetMouseButtonDown(0) && this.isDispChangeRank && this.isFinishRankChangeAnime)
		{
			if(this.getTrainingPtLabel.ChangeType == UICountTrainingPt.E_CHANGE_TYPE.UP)
			{
				rankChangeAnime.Destroy();
			}
			else
			{
				UnityEngine.Object.Destroy( rankDownObj );
				UnityEngine.Object.Destroy(this.rankChangeRoot);
			}
			
			getTrainingPtLabel.IsReqRestart = true;
			needTrainingPtLabel.IsReqRestart = true;
			isDispChangeRank = false;
		}
		
		// Runs after the dismiss check, so a tap that has just dismissed a finished animation, and
		// cleared the flag, does not reach this call.
		if(Input.GetMouseButtonDown(0) && this.isDispChangeRank && !this.isFinishRankChangeAnime && this.getTrainingPtLabel.ChangeType == UICountTrainingPt.E_CHANGE_TYPE.UP)
		{
			rankChangeAnime.ForceStopAnime();
		}
		
		// Nothing past here runs while a rank change is on screen.
		if(this.isDispChangeRank)
		{
			return;
		}
		
		// The final tap is accepted only once the gain counter has finished and only once, because
		// the flag below is cleared.
		if(this.getTrainingPtLabel.IsFinish && Input.GetMouseButtonDown(0) && this.isEnableNextState)
		{
			this.isEnableNextState = false;
			
			// Competition ID 0 skips the slide-out and calls the callback at once.
			bool isNone = (DataManager.GetVBattle().CompetitionID == 0);
			if (isNone == true)
			{
				// 完了時のコールバックを呼ぶ
				if( this.callbackFunc != null )
				{
					this.callbackFunc();
					this.callbackFunc = null;
				}
			}
			else
			{
				// The order sprite moves to the root's parent so it stays on screen while the root
				// slides out.
				this.orderSprObj.transform.parent = this.rootObj.transform.parent;
				this.SlideOutRootObj();
			}
		}
	}
	
	private void OnDestroy()
	{
		// Tearing down the component also removes the root and its widgets.
		this.Destroy();
	}
	
	// 数字スプライトを持っておいて数字を切り替える
	private class RankSprite
	{
		/// <summary>
		/// Two digit sets: plain sprites for ranks below 11, and "_k" sprites shifted 14 pixels
		/// right that follow a kiwami or kami prefix for rank 11 and above.
		/// </summary>
		public GameObject kiwamiSpr;
		public GameObject godSpr;
		public GameObject gradeSpr;
		public GameObject onePlaceSpr;
		public GameObject tenPlaceSpr;
		public GameObject oneDigSpr;
		
		public GameObject gradeSpr_k;
		public GameObject onePlaceSpr_k;
		public GameObject tenPlaceSpr_k;
		public GameObject oneDigSpr_k;
		
		public void CreateRankSprite( GameObject rootObj, int rank)
		{
			// Creates every sprite once under the given root; SetActive and ChangeSprite then
			// choose which ones show and which digits they draw.
			int baseRootX = UIManager.Instance.ImageWidth;
			int posX = 150 + baseRootX;
			int posY = 293;
			UILayoutSprite rankSprite = new UILayoutSprite(
					UILayer.LAYER_MIDDLE,
					"com_status_num_kyu",
					posX,
					posY,
					true );
			rankSprite.uiPivot = UIWidget.Pivot.TopLeft;
			gradeSpr = UIManager.Instance.CreateSprite( rankSprite, null, UISprite.Type.Simple );
			UIManager.RelateParentChild(rootObj, gradeSpr, false);
			
			// A lone digit sits at 122, about midway between the tens slot at 114 and the ones
			// slot at 128.
			posX = 122 + baseRootX;
			oneDigSpr = CreateNumSprObj( rootObj, posX );
			posX = 114 + baseRootX;
			tenPlaceSpr = CreateNumSprObj( rootObj, posX );
			posX = 128 + baseRootX;
			onePlaceSpr = CreateNumSprObj( rootObj, posX );
			
			posX = 164 + baseRootX;
			posY = 293;
			UILayoutSprite gradeSprite_k = new UILayoutSprite(
					UILayer.LAYER_MIDDLE,
					"com_status_num_kyu",
					posX,
					posY,
					true );
			gradeSprite_k.uiPivot = UIWidget.Pivot.TopLeft;
			gradeSpr_k = UIManager.Instance.CreateSprite( gradeSprite_k, null, UISprite.Type.Simple );
			UIManager.RelateParentChild(rootObj, gradeSpr_k, false);
			
			posX = 108 + baseRootX;
			posY = 293;
			UILayoutSprite rankSprite_k = new UILayoutSprite(
					UILayer.LAYER_MIDDLE,
					"com_status_num_kiwami",
					posX,
					posY,
					true );
			rankSprite_k.uiPivot = UIWidget.Pivot.TopLeft;
			kiwamiSpr =
				UIManager.Instance.CreateSprite( rankSprite_k, null, UISprite.Type.Simple );
			UIManager.RelateParentChild(rootObj, kiwamiSpr, false);
			
			posX = 108 + baseRootX;
			posY = 293;
			UILayoutSprite rankSprite_k2 = new UILayoutSprite(
					UILayer.LAYER_MIDDLE,
					"com_status_num_kami",
					posX,
					posY,
					true );
			rankSprite_k2.uiPivot = UIWidget.Pivot.TopLeft;
			godSpr = UIManager.Instance.CreateSprite( rankSprite_k2, null, UISprite.Type.Simple );
			UIManager.RelateParentChild(rootObj, godSpr, false);
			
			posX = 136 + baseRootX;
			oneDigSpr_k = CreateNumSprObj( rootObj, posX );
			posX = 128 + baseRootX;
			tenPlaceSpr_k = CreateNumSprObj( rootObj, posX );
			posX = 142 +baseRootX ;
			onePlaceSpr_k = CreateNumSprObj( rootObj, posX );
			
			// それぞれアクティブ設定
			this.SetActive( rank );
			
			// それぞれのスプライトを切り替える
			this.ChangeSprite( rank );
		}
		
		// 更新
		public void UpdateRankSprObject( int nowRank)
		{
			// それぞれアクティブ設定
			this.SetActive( nowRank );
			
			// それぞれのスプライトを切り替える
			this.ChangeSprite( nowRank );
		}
		private GameObject CreateNumSprObj( GameObject rootObj ,int posX)
		{
			// Each digit starts as the 00 sprite at 28 by 28; ChangeSprite sets the real digit.
			int posY = 293;
			int width = 28;
			int height = 28;
			UILayoutSprite oneDigSpr_ = new UILayoutSprite(
					UILayer.LAYER_MIDDLE,
					"btl_prt_num_01_00",
					posX,
					posY,
					width,
					height,
					false );
			oneDigSpr_.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject obj = UIManager.Instance.CreateSprite( oneDigSpr_, null, UISprite.Type.Simple );
			UIManager.RelateParentChild(rootObj, obj, false);
			return obj;
		}
		// それぞれのアクティブ設定
		private void SetActive( int nowRank)
		{
			// The displayed number comes from the rank's name in the training rank table, not from
			// the rank index itself.
			int num = TrainingUtil.GetRankNum( DataManager.GetArrayTrainingRank().GetName( nowRank ) );
					
			// まずは初伝や二段まで
			if (nowRank < 11)
			{
				kiwamiSpr.SetActive(false);
				godSpr.SetActive(false);
				gradeSpr_k.SetActive(false);
				onePlaceSpr_k.SetActive(false);
				tenPlaceSpr_k.SetActive(false);
				oneDigSpr_k.SetActive(false);
				
				this.gradeSpr.SetActive(true);
				if (num/10 == 0)
				{
					oneDigSpr.SetActive(true);
					onePlaceSpr.SetActive(false);
					tenPlaceSpr.SetActive(false);
				}
				else
				{
					oneDigSpr.SetActive(false);
					onePlaceSpr.SetActive(true);
					tenPlaceSpr.SetActive(true);
				}
				
			}
			else
			{
				// 切磋琢磨か練磨か
				if (nowRank >= 11 && nowRank <= 20)
				{
					kiwamiSpr.SetActive(true);
					godSpr.SetActive(false);
				}
				else
				{
					kiwamiSpr.SetActive(false);
					godSpr.SetActive(true);
				}
				gradeSpr.SetActive(false);
				gradeSpr_k.SetActive(true);
				oneDigSpr.SetActive(false);
				onePlaceSpr.SetActive(false);
				tenPlaceSpr.SetActive(false);
				
				if (num/10 == 0)
				{
					oneDigSpr_k.SetActive(true);
					onePlaceSpr_k.SetActive(false);
					tenPlaceSpr_k.SetActive(false);
				}
				else
				{
					oneDigSpr_k.SetActive(false);
					onePlaceSpr_k.SetActive(true);
					tenPlaceSpr_k.SetActive(true);
				}
			}
		}
		
		private void ChangeSprite( int nowRank )
		{
			// Uses the same rank and digit-count branches as SetActive, so only the sprites made
			// visible there are renamed.
			string rankStr = DataManager.GetArrayTrainingRank().GetName( nowRank );
			int num = TrainingUtil.GetRankNum( rankStr );
					
			// まずは初伝や二段まで
			if (nowRank < 11)
			{
				if (num/10 == 0)
				{
					UISprite sprComp = oneDigSpr.GetComponent<UISprite>();
					sprComp.spriteName = "btl_prt_num_01_" + string.Format( "{0:00}", num % 10);
				}
				else
				{
					UISprite sprComp = onePlaceSpr.GetComponent<UISprite>();
					sprComp.spriteName = "btl_prt_num_01_" + string.Format( "{0:00}", num % 10);
					sprComp = tenPlaceSpr.GetComponent<UISprite>();
					// A number of 12 sets the ones sprite to "btl_prt_num_01_02" and the tens
					// sprite to "btl_prt_num_01_01".
					sprComp.spriteName = "btl_prt_num_01_" + string.Format( "{0:00}", num/10);
				}
				
			}
			else
			{
				if (num/10 == 0)
				{
					UISprite sprComp = oneDigSpr_k.GetComponent<UISprite>();
					sprComp.spriteName = "btl_prt_num_01_" + string.Format( "{0:00}", num % 10);
				}
				else
				{
					UISprite sprComp = onePlaceSpr_k.GetComponent<UISprite>();
					sprComp.spriteName = "btl_prt_num_01_" + string.Format( "{0:00}", num % 10);
					sprComp = tenPlaceSpr_k.GetComponent<UISprite>();
					sprComp.spriteName = "btl_prt_num_01_" + string.Format( "{0:00}", num/10);
				}
			}
		}
	}
	
	// このウィンドウの一連の処理が完了したときのコールバック
	public delegate void FinishShowGetTrainingPoint();
}

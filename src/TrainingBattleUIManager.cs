/*
 * Builds and animates the training-battle extras on top of BattleUIManager: a counter with its
 * frame and label, a full-screen black mask, and a two-half banner with a burst effect that plays
 * when the counter reaches one. Initialize calls the base setup and then creates these objects,
 * and UpdateBattleCount then starts either the counter pop-in or the banner sequence. The banner
 * sequence slides the halves in, squashes them, collapses them and raises them. It then resets
 * them and moves the counter and banner to one row. It also creates the training announce, loads
 * atlases by quest ID and stage, and places enemies with a delay between each.
 */
using UnityEngine;
using System.Collections;

//------------------------------------------------------------------------------
/// <summary>
/// 殲滅戦用のバトルUI管理
/// </summary>
public class TrainingBattleUIManager : BattleUIManager
{

	/// <summary>
	/// Used both as the length in seconds of each UIAnimeManager request and as a quarter of the 0
	/// to 1 ratio in the bounce helpers.
	/// </summary>
	private const float counterAnimeTime = 0.25f;
	//カウンタースプライト
	private UISprite btlCountSpr;

	//カウンターの土台スプライト
	private UISprite btlBaseSpr;

	/// <summary>
	/// Left banner half. It starts from layout x -204 during the slide, and
	/// FinishFinalQuestionEffect later rescales and repositions it.
	/// </summary>
	private GameObject btlFinalQuestionL;

	/// <summary>
	/// Right banner half. It starts from layout x 540 during the slide.
	/// </summary>
	private GameObject btlFinalQuestionR;

	/// <summary>
	/// Centred burst sprite from the battle effect atlas. It is visible only during the squash
	/// phase, where it grows and fades.
	/// </summary>
	private GameObject btlFinalQuestionEff;

	/// <summary>
	/// Bound to btlFinalQuestionL in CreateFinalQuestionEffect and used only for ResetTransform in
	/// FinishFinalQuestionEffect.
	/// </summary>
	private AnimationObject btlFinalAnimeL = null;

	private AnimationObject btlFinalAnimeR = null;

	/// <summary>
	/// Label next to the counter. It is moved, faded and shaken together with btlCountSpr.
	/// </summary>
	private GameObject btlCountFont;

	//殲滅演出中判定
	private bool isFinalQuestionEffect = false;

	/// <summary>
	/// True from the start of FinalQuestionAnimeImpl until just before FinishFinalQuestionEffect.
	/// The per-frame helpers return early when it is false.
	/// </summary>
	public bool IsFinalQuestionEffect
	{
		get{ return isFinalQuestionEffect; }
	}

	/// <summary>
	/// Black mask created hidden, shown only while the banner sequence runs.
	/// </summary>
	private GameObject bgMsk;

	/// <summary>
	/// Assigned only in CreateBattleAnnounce, so StartTrainingRankAnnounce and
	/// IsTrainingRankAnnounceEff need that to have run first.
	/// </summary>
	private TrainingBattleAnnounce trainingBattleAnnounce;

	/// <summary>巻物演出終了 </summary>
	protected override void FinishMakimonoAnime () 
	{
		base.FinishMakimonoAnime();
	}
		
	protected override void FinishUpAnime()
	{
		base.FinishUpAnime();
	}	

	public override void DispTrainingEndEffect()
	{
		// Starts the training-end effect on the inherited btlUIEffect.
		btlUIEffect.StartAnime(BattleUIEffect.BTL_EFF_TYPE.BET_TRAINING_END);
	}
		
	//カウンターの判定用
	void CreateBattleCountCollision()
	{
		UIManager uiMgr = UIManager.Instance;

		UILayer layer = UILayer.LAYER_FRONT;

		// The mask is twice the image size and placed at half of it. For example, a 640 by 480
		// image gives a 1280 by 960 mask at (320, 240).
		int width = uiMgr.ImageWidth * 2;
		int height = uiMgr.ImageHeight * 2;
		int posx = uiMgr.ImageWidth / 2;
		int posy = uiMgr.ImageHeight / 2;
			
		//マスク作成
		UILayoutActiveSprite layout = new UILayoutActiveSprite(layer, "fadeMask", posx, posy, width, height);
    	layout.uiAtlas = UIManager.Instance.UICommonAtlas;
		bgMsk = uiMgr.CreateActiveSprite(layout, null, UISprite.Type.Simple);
		UISprite sprite = bgMsk.GetComponent<UISprite>();

		sprite.color = Color.black;
		// The dim level comes from UIManager, and the mask stays inactive until
		// FinalQuestionAnimeImpl turns it on.
		sprite.alpha = UIManager.Instance.DisableMaskAlpha;

		bgMsk.SetActive(false);

	}

	//討伐カウンターのスプライト作成
	void CreateBattleCountSprite()
	{
		UIManager uiMgr = UIManager.Instance;
		UILayer layer = UILayer.LAYER_FRONT;

		UILayoutSprite layoutBase = new UILayoutSprite(layer,"btl_prt_toubatu_base",184,-1,172,32 );
		layoutBase.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject baseObj = uiMgr.CreateSprite(layoutBase, null, UISprite.Type.Simple);
		
		//朱色丸枠を入手しておく(カウンター演出制御
		btlBaseSpr = baseObj.GetComponent<UISprite>() ;
		
		//スプライトの作成
		UILayoutSprite layout = new UILayoutSprite(layer,"btl_prt_num_toubatu_00",266,1,30,28 );
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject obj = uiMgr.CreateSprite(layout, null, UISprite.Type.Simple);
		
		//数値スプライトを取得しておく
		btlCountSpr = obj.GetComponent<UISprite>() ;
		// The number starts invisible, and CounterAnimeImpl fades it in on each update.
		btlCountSpr.alpha = 0.0f;
		
		//スプライトの作成
		UILayoutSprite layoutFont = new UILayoutSprite(layer,"btl_prt_toubatu_font",222,0,100,32 );
		layoutFont.uiPivot = UIWidget.Pivot.TopLeft;
		btlCountFont = uiMgr.CreateSprite(layoutFont, null, UISprite.Type.Simple);

	}
	//殲滅戦開始演出のエフェクト
	void CreateFinalQuestionEffect()
{
		UIManager uiMgr = UIManager.Instance;
		UILayer layer = UILayer.LAYER_FRONT;

		//背景
		UILayoutSprite layoutEff = new UILayoutSprite(layer,"btl_prt_eff_last",274,254,128,128 );

		// This effect sprite takes the battle effect atlas, while the other sprites here keep the
		// layout's default atlas.
		layoutEff.uiAtlas = AtlasManager.Instance.GetBattleEffectAtlas();
		layoutEff.uiPivot = UIWidget.Pivot.Center;
		btlFinalQuestionEff =  uiMgr.CreateSprite(layoutEff, null, UISprite.Type.Simple);
		btlFinalQuestionEff.SetActive(false);
		//左テロップ
		UILayoutSprite layoutL = new UILayoutSprite(layer,"btl_prt_last_00",86,190,204,128 );
		layoutL.uiPivot = UIWidget.Pivot.TopLeft;
		btlFinalQuestionL = uiMgr.CreateSprite(layoutL, null, UISprite.Type.Simple);
		btlFinalAnimeL = new AnimationObject();
		// AnimationObject is bound while the object is still active, and the object is hidden only
		// afterwards.
		btlFinalAnimeL.Init(btlFinalQuestionL);
		btlFinalQuestionL.SetActive(false);

		//右テロップ
		UILayoutSprite layoutR = new UILayoutSprite(layer,"btl_prt_last_01",262,190,204,128 );
		layoutR.uiPivot = UIWidget.Pivot.TopLeft;
		btlFinalQuestionR = uiMgr.CreateSprite(layoutR, null, UISprite.Type.Simple);
		btlFinalAnimeR = new AnimationObject();
		btlFinalAnimeR.Init(btlFinalQuestionR);
		btlFinalQuestionR.SetActive(false);

	}
	
	/// <summary>カウンターの数字を更新(見た目の数を受け取る) </summary>
	public void UpdateBattleCount(int count)
	{
		// Counts 2 to 20 show sprite number count minus one, so count 5 picks
		// "btl_prt_num_toubatu_04" and pops it in. Count 1 starts the banner sequence. Zero,
		// negative values and values above 20 change nothing.
		if(1<count && count<21)
		{
			//スプライトの更新
			string stpriteName = string.Format("btl_prt_num_toubatu_{0:00}",(count-1));
			btlCountSpr.spriteName = stpriteName;
			StartCoroutine(CounterAnimeImpl());
		} else if(count==1){
			StartCoroutine("FinalQuestionAnimeImpl");
		}
	}

	void prepareFinalQuestionEff(GameObject obj, int posX, int posY )
	{
		obj.SetActive(true);
		// Activates the object and moves it to the layout point converted by GetScreenSizeRect,
		// keeping its z.
		Rect rect = new Rect(posX, posY, 0, 0);
		Rect dispArea = UIManager.GetScreenSizeRect(rect);
		obj.transform.localPosition = new Vector3(dispArea.x, dispArea.y, obj.transform.localPosition.z);
	}

	void UpdateFinalQuestionSlide(Vector3 toVecL, Vector3 toVecR, float ratio)
	{
		if (!IsFinalQuestionEffect)
		{
			//演出が終了していたら何もしない
			return;
		}
		//２乗加速して画面外から中心へ寄ってくる
		float ratio2 = ratio * ratio;
		Vector3 vecL = btlFinalQuestionL.transform.localPosition;
		btlFinalQuestionL.transform.localPosition = vecL + ((toVecL - vecL) * ratio2);
		Vector3 vecR = btlFinalQuestionR.transform.localPosition;
		btlFinalQuestionR.transform.localPosition = vecR + ((toVecR - vecR) * ratio2);
	}

	void UpdateFinalQuestionBound0(Vector3 originScale, Vector3 originScaleEff, float ratio)
	{
		if (!IsFinalQuestionEffect)
		{
			//演出が終了していたら何もしない
			return;
		}

		//ratioが0～1で値を返すのでそれをどう扱うか
		//とりあえず中央に到着時
		if (ratio <= counterAnimeTime)
		{
			// Phase one, ratio 0 to 0.25: x goes from 1 to 0.5 and y from 1 to 1.5 times
			// originScale.
			float sizex = 1.0f + -0.5f * ratio / counterAnimeTime;
			float sizey = 1.0f + 0.5f * ratio / counterAnimeTime;

			Vector3 sizeMul = new Vector3(originScale.x * sizex, originScale.y * sizey, originScale.z);
			btlFinalQuestionL.transform.localScale = sizeMul;
			btlFinalQuestionR.transform.localScale = sizeMul;
		}
		//出た後の縮み
		else if (ratio <= 0.5f)
		{
			float range = counterAnimeTime;
			float progress = ratio - counterAnimeTime;
			if (range == 0)
			{
				return;
			}
			// Phase two, ratio 0.25 to 0.5: progress runs 0 to 0.25, giving sizex = 0.5 +
			// ratio*progress and sizey = 1.5 + 0.1*ratio*progress/0.25. At ratio 0.5 that is 0.625
			// and 1.55.
			float sizex = 0.5f + counterAnimeTime * ratio * progress / range;
			float sizey = 1.5f + (1.10f - 1.0f) * ratio * progress / range;

			Vector3 sizeMul = new Vector3(originScale.x * sizex, originScale.y * sizey, originScale.z);
			btlFinalQuestionL.transform.localScale = sizeMul;
			btlFinalQuestionR.transform.localScale = sizeMul;
		}
		//戻る演出
		else if (ratio <= 0.75f)
		{
			float range = counterAnimeTime;
			float progress = ratio - 0.5f;

			if (range == 0)
			{
				return;
			}

			// Phase three, ratio 0.5 to 0.75: sizex = 0.75 + ratio*progress and sizey = 1.6 -
			// 0.6*ratio*progress/0.25. At ratio 0.75 that is 0.9375 and 1.15.
			float sizex = 0.75f + counterAnimeTime * ratio * progress / range;
			float sizey = 1.6f + (1.0f - 1.6f) * ratio * progress / range;

			Vector3 sizeMul = new Vector3(originScale.x * sizex, originScale.y * sizey, originScale.z);
			btlFinalQuestionL.transform.localScale = sizeMul;
			btlFinalQuestionR.transform.localScale = sizeMul;
		}
		else
		{	
			//ここまで進んだら初期化
			btlFinalQuestionL.transform.localScale = originScale;
			btlFinalQuestionR.transform.localScale = originScale;
		}

		//エフェクトの膨張
		//短い間にでかくして消す
		float iniscale = 1.0f;
		// The burst grows linearly from 1 to 3 times its starting scale as ratio goes from 0 to 1.
		float scaleEft = iniscale + 2 * ratio;

		btlFinalQuestionEff.transform.localScale = new Vector3(originScaleEff.x * scaleEft, originScaleEff.y * scaleEft, originScaleEff.z);

		//25%ぐらいのところで弱く
		if (ratio >= 0.75f)
		{
			// Alpha falls from 1 at ratio 0.75 toward 0 at ratio 1. The caller hides the effect
			// once its loop ends.
			float alpha = 1.0f - (ratio - 0.75f) / counterAnimeTime;
			UISprite sprite = btlFinalQuestionEff.GetComponent<UISprite>();
			sprite.alpha = alpha;
		}
	}

	void FinishFinalQuestionEffect()
	{
		// Hides the mask and burst. Alpha is restored because UpdateFinalQuestionBound1 faded the
		// halves, and the pivots are set again as in the squash phase.
		bgMsk.SetActive(false);
		btlFinalQuestionEff.SetActive(false);

		UISprite spriteL = btlFinalQuestionL.GetComponent<UISprite>();
		UISprite spriteR = btlFinalQuestionR.GetComponent<UISprite>();
		//見栄え重視で辻褄合わせ
		spriteL.alpha = 1.0f;
		spriteR.alpha = 1.0f;
		spriteL.pivot = UIWidget.Pivot.Right;
		spriteR.pivot = UIWidget.Pivot.Left;

		btlFinalAnimeL.ResetTransform();
		btlFinalAnimeR.ResetTransform();


		// 51/204 and 32/128 are both 0.25, so each half is shrunk to a quarter in x and y after
		// ResetTransform.
		Vector3 scaleL = new Vector3(btlFinalQuestionL.transform.localScale.x * 51.0f / 204.0f, 
									 btlFinalQuestionL.transform.localScale.y * 32.0f / 128.0f,
									 btlFinalQuestionL.transform.localScale.z);

		Vector3 scaleR = new Vector3(btlFinalQuestionR.transform.localScale.x * 51.0f / 204.0f, 
									 btlFinalQuestionR.transform.localScale.y * 32.0f / 128.0f,
		                             btlFinalQuestionR.transform.localScale.z);
		btlFinalQuestionL.transform.localScale = scaleL;
		btlFinalQuestionR.transform.localScale = scaleR;

		// The halves get separate x values, 274 and 267, both at layout y -18, converted through
		// GetScreenSizeRect.
		Rect srcpos = new Rect(274, -18, 0, 0);
		Rect srcposR  = new Rect(267, -18, 0, 0);

		Rect dstpos = UIManager.GetScreenSizeRect(srcpos);
		Rect dstposR = UIManager.GetScreenSizeRect(srcposR);

		btlFinalQuestionL.transform.localPosition = new Vector3(dstpos.x, dstpos.y, btlFinalQuestionL.transform.localPosition.z);
		btlFinalQuestionR.transform.localPosition = new Vector3(dstposR.x, dstposR.y, btlFinalQuestionR.transform.localPosition.z);
	}

	/// <summary>
	/// 左右が見える位置に来た時から初期状態 UpdateFinalQuestionBound0が終わったとき
	/// </summary>
	/// <param name="originScale">Origin scale.</param>
	void UpdateFinalQuestionBound1(Vector3 originScale, float fromY, float toY, float ratio)
	{
		if (!IsFinalQuestionEffect)
		{
			//演出が終了していたら何もしない
			return;
		}

		// First 20 percent: the y scale collapses from 1 to 0 while x stays unchanged.
		if (ratio <= 0.2f)
		{
			//ここから回転
			float scalex = 1.0f;
			float scaley = 1.0f - ratio / 0.2f;

			Vector3 sizeMul = new Vector3(originScale.x * scalex, originScale.y * scaley, originScale.z);
			btlFinalQuestionL.transform.localScale = sizeMul;
			btlFinalQuestionR.transform.localScale = sizeMul;
		}
		//横に開く
		else if (ratio <= 0.75f)
		{
			float range = 0.55f;
			float progress = ratio - 0.2f;
			if (range != 0)
			{
				// From 0.2 to 0.75, progress runs 0 to 0.55. At ratio 0.75, scalex is 1 - 0.9*0.75
				// = 0.325 and scaley is 4*0.75 = 3. Range is the constant 0.55, so both range
				// checks always pass.
				float scalex = 1.0f + -0.9f * ratio * progress / range;
				float scaley = 4.0f * ratio * progress / range;

				Vector3 sizeMul = new Vector3(originScale.x * scalex, originScale.y * scaley, originScale.z);
				btlFinalQuestionL.transform.localScale = sizeMul;
				btlFinalQuestionR.transform.localScale = sizeMul;			
			}
			//消える
			UISprite spriteL = btlFinalQuestionL.GetComponent<UISprite>();
			UISprite spriteR = btlFinalQuestionR.GetComponent<UISprite>();
			if (range != 0)
			{
				// Alpha is 1 - ratio, so it falls from 0.8 to 0.25 across this phase and then
				// stays there.
				float alpha = 1.0f - ratio;
				spriteL.alpha = alpha;
				spriteR.alpha = alpha;
			}
		}
		//上に戻る
		else
		{
			float range = counterAnimeTime;
			float progress = ratio - 0.75f;

			// Past 0.75, y moves from fromY toward toY, reaching toY at ratio 1. Scale and alpha
			// are left as they are.
			float posY = fromY + (toY - fromY) * ratio * progress / range;
			Vector3 vecL = btlFinalQuestionL.transform.localPosition;
			Vector3 vecR = btlFinalQuestionR.transform.localPosition;

			btlFinalQuestionL.transform.localPosition = new Vector3(vecL.x, posY, vecL.z);
			btlFinalQuestionR.transform.localPosition = new Vector3(vecR.x, posY, vecR.z);
		}

	}
	//殲滅戦開始演出
	IEnumerator FinalQuestionAnimeImpl()
	{
		isFinalQuestionEffect = true;	
		bgMsk.SetActive(true);
		//スタート位置から左右を目標位置へ
		
		//タイムを図る
		float startTime = Time.time;

		//目標位置に滑らせる アニメーションオブジェクトでなく自作にした
		Vector3 toVecL = btlFinalQuestionL.transform.localPosition;
		Vector3 toVecR = btlFinalQuestionR.transform.localPosition;
		
		//とりあえず開始座標を右と左に分ける.
		prepareFinalQuestionEff(btlFinalQuestionL, -204,190);
		prepareFinalQuestionEff(btlFinalQuestionR, 540,190);
	
	
		float diff = 0;
		// Timing uses Time.time, so the slide lasts 0.2 seconds at any frame rate. Only the number
		// of steps changes.
		while ((diff = Time.time - startTime) < 0.2f)
		{
			UpdateFinalQuestionSlide(toVecL, toVecR, diff / 0.2f);

			yield return null;
		}
		UpdateFinalQuestionSlide(toVecL, toVecR, 1);

		//各スプライトのscale初期値を取得
		Vector3 originScale = btlFinalQuestionL.transform.localScale;
		float i = 0;
		
		UISprite uiSprL = btlFinalQuestionL.GetComponent<UISprite>();
		UISprite uiSprR = btlFinalQuestionR.GetComponent<UISprite>();
		// Pivots are switched before scaling, so scaling anchors on the edges where the two halves
		// meet.
		uiSprL.pivot = UIWidget.Pivot.Right;
		uiSprR.pivot = UIWidget.Pivot.Left;
		
		btlFinalQuestionEff.SetActive(true);
		Vector3 originScaleEff = btlFinalQuestionEff.transform.localScale;

		
		//タイムを図る
		float startTimeMain = Time.time;

		// The sound starts together with the squash phase.
		SoundManager.Instance.PlaySE(E_SE.GACHA_END, 0.5f);

		//右と左のブレークが終わるまで
		while ((i = Time.time - startTimeMain) < 0.3f)
		{
			UpdateFinalQuestionBound0(originScale, originScaleEff, i / 0.3f);
			yield return null;
		}

		//エフェクト用を削除
		btlFinalQuestionEff.SetActive(false);
		// Squash phase 0.3 seconds, then the burst is hidden and a one-second hold follows.
		yield return new WaitForSeconds(1.0f);

		float y = 0;
		float timeY = Time.time;
		//テロップ消える演出
		Rect beginposY = new Rect(0, -200, 0, 0);
		// Screen-scaled y for layout y -200. This is where the halves rise to in the last part of
		// UpdateFinalQuestionBound1.
		Rect endposY = UIManager.GetScreenSizeRect(beginposY);

		float originposY = btlFinalQuestionL.transform.localPosition.y;


		// The collapse-and-rise step runs for twice counterAnimeTime, 0.5 seconds.
		while ((y = Time.time - timeY) < counterAnimeTime * 2)
		{
			UpdateFinalQuestionBound1(originScale, originposY, endposY.y, y / (counterAnimeTime * 2));
			yield return null;
		}

		btlFinalQuestionEff.SetActive(false);


		//演出だけさっさと終わる
		isFinalQuestionEffect = false;
		//どうでもいいとこ含めて初期化
		FinishFinalQuestionEffect();
		//カウントとキャラのエフェクト含めて執行終了
		StartCoroutine(CounterAnimeFinalImpl());
		yield return null;
	}

	// 数字とテロップが中央に行って消える演出
	IEnumerator CounterAnimeFinalImpl()
	{
		
		Rect endposY = new Rect(0, 14, 0, 0);
		// disty is how far the left half must move to reach layout y 14. The same offset goes to
		// the number and label so they keep their places relative to it.
		Rect endpos = UIManager.GetScreenSizeRect(endposY);
		
		//中央に合わせる処理。
		float disty = endpos.y - btlFinalQuestionL.transform.localPosition.y;
		
		Vector3 toPosL = new Vector3(btlFinalQuestionL.transform.localPosition.x, endpos.y, btlFinalQuestionL.transform.localPosition.z);
		Vector3 toPosR = new Vector3(btlFinalQuestionR.transform.localPosition.x, endpos.y, btlFinalQuestionR.transform.localPosition.z);
		
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, counterAnimeTime, toPosL);
		// Each banner half gets its own target so only y changes. All moves last counterAnimeTime.
		UIAnimeManager.Instance.RequestAnime(btlFinalQuestionL, param);
		
		param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, counterAnimeTime, toPosR);
		UIAnimeManager.Instance.RequestAnime(btlFinalQuestionR, param);
		
		//数値
		Vector3 toVecNum = new Vector3(btlCountSpr.gameObject.transform.localPosition.x, btlCountSpr.gameObject.transform.localPosition.y + disty, btlCountSpr.gameObject.transform.localPosition.z);
		
		param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, counterAnimeTime, toVecNum);
		UIAnimeManager.Instance.RequestAnime(btlCountSpr.gameObject, param);
		
		//戦闘
		Vector3 toVecFont = new Vector3(btlCountFont.gameObject.transform.localPosition.x, btlCountFont.gameObject.transform.localPosition.y + disty, btlCountFont.gameObject.transform.localPosition.z);
		param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, counterAnimeTime, toVecFont);
		UIAnimeManager.Instance.RequestAnime(btlCountFont, param);
		
		// Number and label fade to 0 while moving. The coroutine only queues requests and yields
		// once.
		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, counterAnimeTime, 0.0f);
		UIAnimeManager.Instance.RequestAnime(btlCountSpr.gameObject, paramAlpha);
		
		UIAnimeRequestParamFloat paramAlpha2 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, counterAnimeTime, 0.0f);
		UIAnimeManager.Instance.RequestAnime(btlCountFont, paramAlpha2);
		
		yield return null;
	}

	//数値が滑ってふるふるしながら出てくる
	IEnumerator CounterAnimeImpl()
	{
		Vector3 normalSscale = btlCountSpr.transform.localScale;
		//デカイ状態からそのまま小さくしたい。
		btlCountSpr.alpha = 0;
		
		//アニメーション時のサイズ
		Vector3 toScale = new Vector3(0.625f, 0.625f, 1);
		
		// The number starts at 1.6 times its scale and alpha 0. The scale request targets the
		// fixed value 0.625, and 1.6 times 0.625 is 1, so a unit-scale sprite returns to unit
		// scale.
		btlCountSpr.transform.localScale = new Vector3(normalSscale.x * 1.6f, normalSscale.y * 1.6f, 1);
		
		//拡縮パラメータ
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, counterAnimeTime, toScale);
		UIAnimeManager.Instance.RequestAnime(btlCountSpr.gameObject, param);
		
		//フェードパラメータ
		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, counterAnimeTime, 1.0f, this, "DoShake");
		UIAnimeManager.Instance.RequestAnime(btlCountSpr.gameObject, paramAlpha);
		//ふるふる
		yield return null;
	}
	void DoShake()
	{
		// Shakes the number, frame and label with the same arguments.
		StartCoroutine(UIManager.ShakeSprite(btlCountSpr.gameObject, 12, 2.0f));
		StartCoroutine(UIManager.ShakeSprite(btlBaseSpr.gameObject, 12, 2.0f));
		StartCoroutine(UIManager.ShakeSprite(btlCountFont, 12, 2.0f));
	}

	/// <summary>ステージの作成 </summary>
	public override void CreateStage( QuestData qd )
	{	
		//殲滅戦ステージ
		btlStage = gameObject.AddComponent<TrainingBattleStage>();
		// TrainingBattleStage is added and initialised with qd before qd is stored.
		btlStage.Init(qd);
		questData = qd;
	}

	//初期化
	public override void Initialize(QuizData[] quizData)
	{
		// The base setup runs first, then the counter, mask and banner. UpdateBattleCount, DoShake
		// and FinalQuestionAnimeImpl use these objects, so they need Initialize to have run.
		base.Initialize(quizData);
		CreateBattleCountSprite();
		CreateBattleCountCollision();
		CreateFinalQuestionEffect();
	}

	public  void StartTrainingRankAnnounce()
	{
		trainingBattleAnnounce.StartTrainingRankAnnounce();
	}

	public  bool IsTrainingRankAnnounceEff()
	{
		return trainingBattleAnnounce.IsBlinkPlayingAnime;
	}

	protected override void CreateBattleAnnounce(UILayer layer)
	{
		// The rank ID is looked up from the current questID. The component is stored both here and
		// in the base's battleAnnounce.
		int trainingBelongID = DataManager.GetArrayTrainingJob().GetBelongTrainingRankID( DeckManager.Instance.questID);
		trainingBattleAnnounce = gameObject.AddComponent<TrainingBattleAnnounce>();
		trainingBattleAnnounce.OnCreate(layer, mitamaUIAtlas, trainingBelongID);
		battleAnnounce = trainingBattleAnnounce;
	}

	/// <summary>「アーキタイプ:殲滅戦用のアトラスを作る」 </summary>
	public override void CreateEnemyAtlas(QuestData qData)
	{
		questData = qData;

		//汎用
		enemyAtlas = AtlasManager.Instance.GetTrainingBattleAtlas(DeckManager.Instance.questID);
		
		//汎用オーラアトラス
		Shader shader = Shader.Find("Custom/AttributeAura");
		string name = "AttributeAura.mat";
		Material mat = new Material(shader);
		mat.name = name;
		// The aura material uses the enemy atlas texture, and the new atlas shares its sprite
		// list, so the same sprite names resolve in both.
		mat.mainTexture = enemyAtlas.spriteMaterial.mainTexture;

		GameObject obj = new GameObject("EnemyAttrAuraAtlas");
		enemyAttrAtlas = obj.AddComponent<UIAtlas>();
		enemyAttrAtlas.spriteMaterial = mat;
		enemyAttrAtlas.spriteList = enemyAtlas.spriteList;
	}
	
	/// <summary>「アーキタイプ:殲滅戦用のボスアトラスの準備」 </summary>
	public override void PrepareBossAtlas()
	{
		// 先頭の敵からボスアトラスを取得する
		UnitEnemy enemy = unitEnemy[0];
		// Reads the first enemy, so unitEnemy must be non-empty and CreateEnemyAtlas must already
		// have set enemyAtlas. The loaded flag is set at once after the call.
		bosAtlas = AtlasManager.Instance.GetBossAtlas(enemy, enemyAtlas);
		btlDeckInfo.SetBossAtlas(bosAtlas);
		isFinishLoadBossAtlas = true;
	}

	/// <summary>「アーキタイプ:殲滅戦用のザコの表示処理」</summary>
	protected override IEnumerator SetupEnemyZakoSprite(BattleController btlctrl)
	{
		//データのアトラス変更後に敵を出現させる
		SoundManager.Instance.PlaySE(E_SE.BTL_ENM_APPEAR, 0.5f);

		int[] index = new int[unitEnemy.Length];
		for (int i = 0; i < index.Length; i++)
		{
			//6体いたら頭を1に。
			if (index.Length == 6)
			{
				// With exactly six enemies the creation order becomes 1, 2, 3, 4, 5, 0, so the
				// first enemy appears last. Any other count keeps the natural order.
				index[i] = (i == 5) ? 0 : i + 1;
			}
			else
			{
				index[i] = i;
			}
		}

		UIWidget[] lockonPosition = new UIWidget[unitEnemy.Length];
		Vector2[] layoutPos = new Vector2[unitEnemy.Length];
		// Ends as the highest depth among non-null lockon widgets, or -1 if none exist.
		int lockonMakerPriority = -1;

		for (int i = 0; i < unitEnemy.Length; i++)
		{
			int idx = 0;
			idx = index[i];
			EnemyStillManager esm = unitEnemy[idx].gameObject.AddComponent<EnemyStillManager>();
			esm.OnCreate(unitEnemy[idx], unitEnemy, btlctrl, enemyAtlas, bosAtlas, enemyAttrAtlas);
			// The arrays are filled by creation step i, so with six enemies slot 0 holds enemy 1's
			// widget and layout position.
			lockonPosition[i] = esm.LockonWidget;
			layoutPos[i] = esm.LayoutPosition;

			if (lockonPosition[i] != null && lockonMakerPriority < lockonPosition[i].depth)
			{
				lockonMakerPriority = lockonPosition[i].depth;
			}

			// Enemies appear 0.2 seconds apart, so six take 1.2 seconds.
			yield return new WaitForSeconds(0.2f);
				
		}

		// The lockon marker is set up only after every enemy has created its widget.
		InitLockonMarker();
		lockonMarker.Init(lockonPosition, layoutPos, unitEnemy, lockonMakerPriority);
		yield return null;
	}
		
	/// <summary>「アーキタイプ:殲滅戦用のQuest前に読み込んでいるリソースの制御」 </summary>
	public override void RequestResourceLoad(QuestData questData)
	{
		AtlasManager am = AtlasManager.Instance;
		
		// クエストIDをもとに殲滅戦用のアトラスを読み込む
		int questID = DeckManager.Instance.questID;
		string teikiAtlasPath = BattleUtil.GetTrainingBattleAtlasPath( questID);
		string battleAtlasName = BattleUtil.GetTrainingBattleAtlasName(questID);
		
		// Path and name are joined into one resource key and queued asynchronously with no
		// callback.
		string atlasName = teikiAtlasPath + battleAtlasName;
		am.RequestResourceLoadAsync(atlasName, AtlasManager.ResourceType.ATLAS, null);
		

		
		// スカイボックス情報を先に読み込む
		FArrayBattleBgData battleBgData = DataManager.GetArrayBattleBg();
		// The background atlas is chosen by the territory and kind of the passed questData's stage
		// ID.
		int territoryID = battleBgData.GetTerritoryID(questData.StageID);
		int kind = battleBgData.GetKind(questData.StageID);
		string battleBgAtlasName = BattleUtil.GetBattleStageAtlasPathName(territoryID, kind);
		am.RequestResourceLoadAsync(battleBgAtlasName, AtlasManager.ResourceType.ATLAS, null);
	}

}

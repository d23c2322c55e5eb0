/*
 * Builds and animates the layered battle background under a root object on the rearmost 3D layer:
 * a far sprite, up to four scroll sprites that cycle through front, middle and back positions, and
 * a set of near sprites in a separate panel. Init must run first, because it fills bgSprites,
 * scrollStg and scrollSpriteIdx, which the animation methods then read. UpdateStageTexture
 * accumulates Time.deltaTime, so it is meant to be called every frame. It steps animeTimer through
 * scale and fade phases, and the final fade-in calls UpdateScrollIndex back by name to rotate
 * which slot is in front and restart the timer. Introduction battles get a single event background
 * instead, and the scroll and near methods return early for them. OnFinalize removes the requested
 * effect and destroys both roots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleStage : MonoBehaviour {

	// // // // // // // // // // // // // // // // // // //
	//スクロール舞台の表現はマスター側から高解像度の
	//アニメスプライト画像が支給される事を前提としている
	//
	//基本的に　舞台奥向こう側背景＞スクロール舞台＞手前背景
	//の構成で表現する
	//

	protected const int MaxScrollSpriteNum = 4 ;
	/// <summary>
	/// Phase boundaries in seconds for UpdateStageTexture: nothing starts before AnimeKeyTime1, the
	/// scale step fires once inside the following AnimeKeyTime2 window, and AnimeKeyTime3 is the
	/// duration given to every scale and alpha tween.
	/// </summary>
	protected const float AnimeKeyTime1 = 0.5f ;
	protected const float AnimeKeyTime2 = 0.5f ;
	protected const float AnimeKeyTime3 = 0.75f ;
	
	/// <summary>
	/// Number of visible positions (TOP, MID, BG); the fourth slot of MaxScrollSpriteNum waits
	/// behind them at the NONE depth offset.
	/// </summary>
	protected const int ScrollSpriteNum = 3 ;
	
	
	/// <summary>
	/// Effect IDs at or above this value are treated as training stages by GetStageEffectID.
	/// </summary>
	protected const int trainingStageEffectIDST = 1000;	///< 修行ステージのエフェクトIDオフセット値
	
	// 背景の固有色
	public enum BG_COLOR_TYPE
	{
		/// <summary>
		/// START and ROUTE share value 0, so both pick the first bgColor entry; the values are used
		/// directly as indexes into bgColor, whose three entries are white and then two grays of
		/// 200,200,200.
		/// </summary>
		START = 0,
		ROUTE = 0,
		BATTLE,
		TAMAHAMI,
		MAX_BG_COLOR_TYPE,
		INVALID = 4,
	};
	
	// 舞台奥から手前にかけての構成物順
	protected enum BgScr
	{
		/// <summary>
		/// Values index BgScrDepth and scrollSpriteIdx, with TOP the frontmost scroll position and
		/// NONE the waiting slot.
		/// </summary>
		TOP = 0,
		MID,
		BG,
		NONE,
	};
	
	/// <summary>
	/// One scroll slot: the sprite widget, its depth as created (the base for every position
	/// offset), and the animation wrapper whose AnimeObject is tweened and reset.
	/// </summary>
	protected class ScrollStage
	{
		public UIWidget 		widget;		///< ウィジェット
		public int 				depth;		///< 深度
		public AnimationObject 	obj = new AnimationObject();
	}
	
	// 背景スプライト変数
	protected float 								animeTimer = 0.0f;
	/// <summary>
	/// Slot index currently at TOP; UpdateScrollIndex advances it modulo MaxScrollSpriteNum, giving
	/// 0, 1, 2, 3, 0 and so on.
	/// </summary>
	protected int 									scrollSpriteNumber = 0;
	/// <summary>
	/// Maps each BgScr position (TOP, MID, BG) to a scrollStg slot index.
	/// </summary>
	protected int[] 								scrollSpriteIdx = new int[ScrollSpriteNum];
	/// <summary>
	/// A slot stays null when the atlas has no matching scr sprite.
	/// </summary>
	protected ScrollStage[] 						scrollStg = new ScrollStage[MaxScrollSpriteNum];
	/// <summary>
	/// isScaleStart makes the scale step fire once per cycle, and isFadeoutStart does the same for
	/// the back-slot fade-in.
	/// </summary>
	protected bool 									isScaleStart = false;
	protected bool 									isFadeoutStart = false;
	protected string 								stgHeaderName = "stg_";
	
	// 背景色
	protected List<UISprite> 						bgSprites = new List<UISprite>();
	/// <summary>
	/// Indexed by BG_COLOR_TYPE in ChangeBgColor; only the RGB is used, because alpha is taken from
	/// each sprite.
	/// </summary>
	protected Color[] 								bgColor = { Color.white, UIManager.GetColorFromRGB(200,200,200), UIManager.GetColorFromRGB(200,200,200) };

	// マサカリ空間向こう
	protected GameObject							stageRoot = null;
	protected GameObject 							nearSprite = null;
	/// <summary>
	/// Holds the state last requested through SetActiveNearBg, so repeated calls with the same
	/// value start no new tween.
	/// </summary>
	protected bool 									isActiveNearBg = false;

	// 背景演出
	protected int 									bgEffectHandle = -1 ;
	
	/// <summary>
	/// Once set, UpdateStageTexture also fades out the MID slot and never starts the back-slot
	/// fade-in, so UpdateScrollIndex is no longer called back and the rotation stops.
	/// </summary>
	protected bool 									isBossBattle = false;
	
	/// <summary>
	/// Depth offsets added to a slot's base depth, indexed by BgScr: TOP +10, MID +5, BG +2 and
	/// waiting -1, so the front slot draws over the others.
	/// </summary>
	protected int[] 								BgScrDepth = { 10,  5,  2, -1, };

	//背景のスケール
	protected float 								minScale = 0.9f;
	/// <summary>
	/// Scroll slots start at midScale (TOP) and minScale (MID, and BG when it fades in); tweens
	/// then use the ratios maxScale/midScale = 1.25 and midScale/minScale ≈ 1.33.
	/// </summary>
	protected float 								midScale = 1.2f;
	protected float 								maxScale = 1.5f;

	// 紹介枠ON/OFF
	protected bool 									isIntroductionBattle = false;
	
	/// <summary>
	/// Cached in Init; OnFinalize removes the effect only once this has been set.
	/// </summary>
	protected EffectManager 						effMgr ;
	
// オーバーライド推奨のメソッド

	/// クエストに応じたステージID取得
	/// @param	id	: ステージID
	///
	protected EffectID GetStageEffectID( int id )
	{
		bool isTrainingStage = false;
		
		// 修行ステージ
		if( id >= trainingStageEffectIDST )
		{
			isTrainingStage = true;
			// Training stage IDs start at 1000; subtracting 999 maps 1000 to offset 1, so the
			// training effect is EFF_TRAINING_STG_EFFECT_ST + 1 for the first training stage, not
			// the start marker itself.
			id -= 999;
		}

		// Regular stages offset from EFF_STG_EFFECT_ST by the raw id, so 0 is no effect. Either branch can land on
		// an END marker, which Init checks before requesting the effect.
		EffectID effId = ( EffectID )( (isTrainingStage == false) ? EffectID.EFF_STG_EFFECT_ST + id : EffectID.EFF_TRAINING_STG_EFFECT_ST + id );
		return effId;
	}
	
	
	/// ステージエフェクト設定可能
	///
	private bool isEnableStageEffect()
	{
		// Always true, so whether Init requests the stage effect depends only on its END-marker
		// check.
		return true;
	}

// 初期化処理

	/// バトル舞台初期化
	/// @param	questData	: クエストデータ
	///
	public virtual void Init( QuestData questData )
	{
		// Init must run before any other method here, because it creates stageRoot and nearSprite,
		// fills bgSprites and scrollStg, and caches effMgr.
		effMgr = EffectManager.Instance ;
		UILayer layer = UILayer.LAYER_REARMOST ;

		stageRoot = new GameObject( "StageRoot" ) ;
		GameObject parentLayer = CameraManager.Instance.Get3DPanelLayer( layer ) ;
		stageRoot.transform.parent = parentLayer.transform ;
		stageRoot.transform.localPosition = Vector3.zero ;
		stageRoot.transform.localScale = Vector3.one ;

		FArrayBattleBgData bgData = DataManager.GetArrayBattleBg() ;
		UIManager uiMgr = UIManager.Instance ;

		// The far background is square and 15% wider than the screen image, with a negative offset
		// that centers the overflow; for ImageWidth 640, bgWidth is 736 and bgPosX and bgPosY are
		// -48.
		int bgWidth = ( int )( uiMgr.ImageWidth * 1.15f ) ;
		int bgHeight = bgWidth ;
		int bgPosX = ( uiMgr.ImageWidth - bgWidth ) / 2 ;
		int bgPosY = bgPosX ;

		// 紹介バトル
		if( DeckManager.Instance.IsIntroduction )
		{
			// Marks the battle so SetActiveNearBg, StartBossBattle and UpdateStageTexture return
			// at once; the early return below leaves bgSprites empty, every scroll slot null and
			// nearSprite unset.
			isIntroductionBattle = true ;
			int eventId = 9999 ;
			UIAtlas eventAtlas = AtlasManager.Instance.GetEventBgAtlas( eventId ) ;
			string eventBgName = EventUtil.GetEventBgName( eventId ) ;
			UILayoutSprite eventLayout = new UILayoutSprite( layer, eventBgName, bgPosX, bgPosY, bgWidth, bgHeight, false ) ;
			eventLayout.uiPivot = UIWidget.Pivot.TopLeft ;
			eventLayout.uiAtlas = eventAtlas ;
			GameObject eventObj = UIManager.Instance.CreateSprite( eventLayout, null, UISprite.Type.Simple ) ;
			eventObj.name = "Background" ;
			UIManager.Instance.Put3DScene( eventObj, eventLayout ) ;
			eventObj.transform.parent = stageRoot.transform ;

			EffectID eventEffId = EffectID.EFF_AREA_04_BG_EFF ;
			EffectRequestParam eventEffParam = new EffectRequestParam( eventEffId, new Vector3( -58.32f, 57.01f, 740.89f ), 0.0f, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.BG_EFFECT, null ) ;
			bgEffectHandle = effMgr.RequestEffect( eventEffParam ) ;
			return ;
		}

		int territoryId = bgData.GetTerritoryID( questData.StageID ) ;
		int kind = bgData.GetKind( questData.StageID ) ;
		int effectId = bgData.GetEffectID( questData.StageID ) ;
		UnitAtlas stageAtlas = AtlasManager.Instance.GetStageAtlas( territoryId, kind ) ;
		// Produces a name template with the part key still open; for territoryId 12 and kind 3 it
		// is "stg_{0}_0012_03", so the far sprite becomes "stg_far_0012_03".
		string spriteNameFormat = stgHeaderName + "{0}" + string.Format( "_{0:0000}", territoryId ) + string.Format( "_{0:00}", kind ) ;

		// 舞台奥向こう側背景
		string farName = string.Format( spriteNameFormat, "far" ) ;
		UILayoutSprite farLayout = new UILayoutSprite( layer, farName, bgPosX, bgPosY, bgWidth, bgHeight, false ) ;
		farLayout.uiPivot = UIWidget.Pivot.TopLeft ;
		farLayout.uiAtlas = stageAtlas.uiAtlas ;
		GameObject farObj = UIManager.Instance.CreateSprite( farLayout, null, UISprite.Type.Simple ) ;
		farObj.name = "Background" ;
		UIManager.Instance.Put3DScene( farObj, farLayout ) ;
		farObj.transform.parent = stageRoot.transform ;
		// Every background sprite goes into bgSprites so that ChangeBgColor can tint them
		// together.
		bgSprites.Add( farObj.GetComponent<UISprite>() ) ;

		// スクロール舞台
		int scrHeight = uiMgr.ImageWidth ;
		int scrPosX = uiMgr.ImageWidth / 2 ;
		int scrPosY = scrHeight / 2 ;
		for( int i = 0 ; i < MaxScrollSpriteNum ; i ++ )
		{
			// Slots alternate between two images: slots 0 and 2 use scr1, and slots 1 and 3 use
			// scr2.
			int scrNo = i % 2 + 1 ;
			string scrKey = string.Format( "scr{0}", scrNo ) ;
			string scrName = string.Format( spriteNameFormat, scrKey ) ;
			UISpriteData spriteData = stageAtlas.uiAtlas.GetSprite( scrName ) ;
			// A missing sprite leaves the slot null, and Init's later loops skip null slots.
			if( spriteData == null )
			{
				continue ;
			}
			UILayoutSprite scrLayout = new UILayoutSprite( layer, scrName, scrPosX, scrPosY, uiMgr.ImageWidth, scrHeight, false ) ;
			scrLayout.uiPivot = UIWidget.Pivot.Center ;
			scrLayout.uiAtlas = stageAtlas.uiAtlas ;
			GameObject scrObj = UIManager.Instance.CreateSprite( scrLayout, null, UISprite.Type.Simple ) ;
			UIManager.Instance.Put3DScene( scrObj, scrLayout ) ;
			scrObj.transform.parent = stageRoot.transform ;
			scrObj.name = "Scroll" + i.ToString() ;
			scrollStg[ i ] = new ScrollStage() ;
			scrollStg[ i ].obj.Init( scrObj ) ;
			UISprite scrSprite = scrObj.GetComponent<UISprite>() ;
			bgSprites.Add( scrSprite ) ;
			scrollStg[ i ].widget = scrSprite ;
			// Stores the depth before any position offset, so each rotation can re-apply an offset
			// without offsets piling up.
			scrollStg[ i ].depth = scrSprite.depth ;
			// Only slots 0 and 1 are visible at start; slots 2 and 3 begin transparent and are
			// faded in when they reach the BG position.
			if( i > 1 )
			{
				scrSprite.alpha = 0.0f ;
			}
		}

		// 手前背景
		int sceneCount = bgData.GetSceneCount( questData.StageID ) ;
		// Rects with zero width or height are dropped and the rest are packed to the front;
		// sceneNo keeps each kept rect's original index for the sprite name, so if only index 2 is
		// valid, entry 0 draws "near3".
		int[] sceneNo = new int[ 4 ] ;
		RECTS16[] sceneRect = new RECTS16[ sceneCount ] ;
		bool[] sceneMove = new bool[ sceneCount ] ;
		int validCount = 0 ;
		for( int i = 0 ; i < 4 ; i ++ )
		{
			int posX = bgData.GetScenePosX( questData.StageID, i ) ;
			int posY = bgData.GetScenePosY( questData.StageID, i ) ;
			int sizeX = bgData.GetSceneSizeX( questData.StageID, i ) ;
			int sizeY = bgData.GetSceneSizeY( questData.StageID, i ) ;
			if( sizeX == 0 || sizeY == 0 )
			{
				continue ;
			}
			sceneRect[ validCount ] = new RECTS16( ( short )posX, ( short )posY, ( short )sizeX, ( short )sizeY ) ;
			sceneMove[ validCount ] = bgData.GetSceneMoveF( questData.StageID, i ) ;
			sceneNo[ validCount ] = i ;
			validCount ++ ;
		}

		nearSprite = new GameObject( "BgNearRoot" ) ;
		UIPanel nearPanel = nearSprite.AddComponent<UIPanel>() ;
		UILayoutSprite nearLayout = null ;
		// Walks the packed entries; sceneCount is expected to equal the number of rects kept
		// above.
		for( int i = 0 ; i < sceneCount ; i ++ )
		{
			int no = sceneNo[ i ] ;
			string nearKey = string.Format( "near{0}", no + 1 ) ;
			string nearName = string.Format( spriteNameFormat, nearKey ) ;
			int width = sceneRect[ i ].w ;
			int height = sceneRect[ i ].h ;
			// Scene rects give a top-left corner, but the sprite is placed by its center: rect
			// (100, 50, 200, 80) centers at (200, 90).
			int centerX = sceneRect[ i ].x + width / 2 ;
			int centerY = sceneRect[ i ].y + height / 2 ;
			// Near sprites go on LAYER_MIDDLE rather than the rearmost layer used for the stage.
			nearLayout = new UILayoutSprite( UILayer.LAYER_MIDDLE, nearName, centerX, centerY, width, height, false ) ;
			nearLayout.uiAtlas = stageAtlas.uiAtlas ;
			GameObject nearObj = UIManager.Instance.CreateSprite( nearLayout, null, UISprite.Type.Simple ) ;
			nearObj.name = "bgNear" + i.ToString() ;
			isActiveNearBg = false ;
			UIManager.Instance.Put3DScene( nearObj, nearLayout ) ;
			// The first sprite created decides where the BgNearRoot panel sits by lending it its
			// parent; every near sprite is then re-parented under the panel.
			if( i == 0 )
			{
				nearSprite.transform.parent = nearObj.transform.parent ;
				nearSprite.transform.localPosition = Vector3.zero ;
				nearSprite.transform.localScale = Vector3.one ;
			}
			// Only scenes flagged as moving get a BattleScenaryController.
			if( sceneMove[ i ] )
			{
				BattleScenaryController controller = nearObj.AddComponent<BattleScenaryController>() ;
				controller.Init() ;
			}
			UIManager.RelateParentChild( nearSprite, nearObj, false ) ;
		}
		// The panel starts hidden, which matches isActiveNearBg being false.
		nearPanel.alpha = 0.0f ;

		// スクロール舞台の初期スケール
		for( int i = 0 ; i < ScrollSpriteNum ; i ++ )
		{
			// Only the first two positions get a starting scale, TOP at midScale and MID at
			// minScale; the BG slot keeps its scale until its fade-in applies minScale.
			if( scrollStg[ i ] != null )
			{
				GameObject obj = scrollStg[ i ].obj.AnimeObject ;
				if( i == 0 )
				{
					Vector3 scale = obj.transform.localScale ;
					obj.transform.localScale = new Vector3( scale.x * midScale, scale.y * midScale, scale.z ) ;
				}
				else if( i == 1 )
				{
					Vector3 scale = obj.transform.localScale ;
					obj.transform.localScale = new Vector3( scale.x * minScale, scale.y * minScale, scale.z ) ;
				}
				scrollSpriteIdx[ i ] = i ;
			}
		}

		// 深度設定
		for( int i = 0 ; i < MaxScrollSpriteNum ; i ++ )
		{
			if( scrollStg[ i ] != null )
			{
				// Applies the starting position offsets, with slot i taking BgScrDepth[i], so slot
				// 3 starts waiting at -1.
				scrollStg[ i ].widget.depth = scrollStg[ i ].depth ;
				scrollStg[ i ].widget.depth += BgScrDepth[ i ] ;
			}
		}

		// ステージエフェクト
		if( isEnableStageEffect() )
		{
			EffectID stageEffId = GetStageEffectID( effectId ) ;
			// When GetStageEffectID lands on either END marker, no effect is requested and
			// bgEffectHandle stays -1.
			if( stageEffId != EffectID.EFF_BTL_EFF_END && stageEffId != EffectID.EFF_STG_EFFECT_END )
			{
				EffectRequestParam stageEffParam = new EffectRequestParam( stageEffId, new Vector3( -58.32f, 57.01f, 740.89f ), 0.0f, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.UI_FG_EFFECT, null ) ;
				bgEffectHandle = effMgr.RequestEffect( stageEffParam ) ;
			}
		}
	}

// 終了処理
	
	public virtual void OnFinalize()
	{
		// effMgr is null only if Init never ran; the handle can still be -1 when no effect was
		// requested.
		if( effMgr != null )
		{
			effMgr.RemoveEffectObject( bgEffectHandle ) ;
		}
		// nearSprite is not under stageRoot, so the two roots are destroyed separately; destroying
		// a root also destroys its child sprites.
		GameObject.Destroy( nearSprite ) ;
		GameObject.Destroy( stageRoot ) ;
		
	}
	
	
// 各種アニメ発動メソッド
	/// バトル舞台背景色変更
	///
	/// @param	type	: 色タイプ
	///
	public virtual void ChangeBgColor( BG_COLOR_TYPE type )
	{
		// The type value indexes bgColor directly.
		int i = ( int )type ;
		
		float animeSpeed = 0.25f ;
		{
			Color[] colors = new Color[ bgSprites.Count ] ;
			for( int j = 0 ; j < bgSprites.Count ; j ++ )
			{
				colors[ j ] = bgColor[ i ] ;
				// Keeps each sprite's current alpha, so the 0.25-second color tween changes only
				// the tint and transparent scroll slots stay hidden.
				colors[ j ].a = bgSprites[ j ].alpha ;
			}
			UIAnimeRequestParamColor[] param = new UIAnimeRequestParamColor[bgSprites.Count];
			for( int j = 0 ; j < bgSprites.Count ; j ++ )
			{
 				param[ j ] = new UIAnimeRequestParamColor( UIAnimeType.UAT_COLOR, animeSpeed, colors[ j ] );
			}
			
			for( int j = 0 ; j < bgSprites.Count ; j ++ )
			{
				GameObject obj = bgSprites[ j ].gameObject ;

				UIAnimeManager.Instance.RequestAnime( obj, param[ j ] ) ;
			}
		}
	}
	
	/// スクロール舞台向こう表示オンオフ
	/// @param	isActive	: true = 表示オン
	/// 
	public virtual void SetActiveNearBg( bool isActive )
	{
		if( isIntroductionBattle )
		{
			return ;
		}
		// Only a change of state starts a tween, which fades the near panel root to 1 or 0 over
		// 0.25 seconds.
		if( isActive != isActiveNearBg )
		{
			isActiveNearBg = isActive;
			
			float animeSpeed = 0.25f ;
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, animeSpeed, ( isActiveNearBg ) ? 1.0f : 0.0f ) ;
			
			UIAnimeManager.Instance.RequestAnime( nearSprite, param ) ;
		}
	}
	
	public virtual void StartBossBattle()
	{
		if( isIntroductionBattle )
		{
			return ;
		}
		// The flag is set first, so the MID fade below runs and UpdateStageTexture stops rotating.
		isBossBattle = true;
		
		// 大一枚目終了
		{
			// Grows the TOP slot by maxScale/midScale (1.5 / 1.2 = 1.25) while fading it out, both
			// over AnimeKeyTime3.
			float scale = maxScale / midScale ;
			GameObject obj = scrollStg[ scrollSpriteIdx[ ( int )BgScr.TOP ] ].obj.AnimeObject;
			Vector3 param = new Vector3( scale, scale, 1.0f ) ;
			
			UIAnimeRequestParamVector param2 = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, AnimeKeyTime3, param );
			UIAnimeManager.Instance.RequestAnime( obj, param2 );
			
			float animeSpeed = AnimeKeyTime3;
			GameObject obj3 = scrollStg[ scrollSpriteIdx[ ( int )BgScr.TOP ] ].obj.AnimeObject;
			UIAnimeRequestParamFloat param3 = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, animeSpeed, 0.0f ) ;
			
			UIAnimeManager.Instance.RequestAnime( obj3, param3 ) ;
		}
		
		// 中一枚目終了
		{
			// The MID slot grows by midScale/minScale (1.2 / 0.9 ≈ 1.33), and because isBossBattle
			// was just set, it also fades out.
			float scale = midScale / minScale ;
			GameObject obj2 = scrollStg[ scrollSpriteIdx[ ( int )BgScr.MID ] ].obj.AnimeObject;
			Vector3 param2 = new Vector3( scale, scale, 1.0f ) ;
			
			UIAnimeRequestParamVector param4 = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, AnimeKeyTime3, param2 );
			UIAnimeManager.Instance.RequestAnime( obj2, param4 );
			
			if( isBossBattle == true )
			{
				float animeSpeed2 = AnimeKeyTime3;
				GameObject obj5 = scrollStg[ scrollSpriteIdx[ ( int )BgScr.MID ] ].obj.AnimeObject;
				UIAnimeRequestParamFloat param5 = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, animeSpeed2, 0.0f ) ;
				
				UIAnimeManager.Instance.RequestAnime( obj5, param5 ) ;
			}
		}
	}

	/// スクロール舞台更新
	///
	public virtual void UpdateStageTexture()
	{
		if( isIntroductionBattle )
		{
			return ;
		}
		// Accumulates frame time; UpdateScrollIndex resets it to zero at the end of each cycle.
		animeTimer += Time.deltaTime ;

		// Any call made while the near background is shown hides it again and restores the START
		// color, so it stays visible only until the next update.
		if( isActiveNearBg )
		{
			SetActiveNearBg( !isActiveNearBg ) ;
			ChangeBgColor( BG_COLOR_TYPE.START ) ;
		}

		// Cycle timeline in seconds: below 0.5 the scale flag is cleared; from 0.5 to 1.0 the
		// scale step fires once; 1.0 to 1.15 does nothing; after 1.15 the BG slot fades in over
		// 0.75 before calling back UpdateScrollIndex.
		if( animeTimer < AnimeKeyTime1 )
		{
			isScaleStart = false ;
		}
		else if( animeTimer < AnimeKeyTime1 + AnimeKeyTime2 )
		{
			if( !isScaleStart )
			{
				// Clearing isFadeoutStart here re-arms the fade-in branch for this cycle.
				isFadeoutStart = false ;
				isScaleStart = true ;

				// 大一枚目終了
				{
					float scale = maxScale / midScale ;
					GameObject obj = scrollStg[ scrollSpriteIdx[ ( int )BgScr.TOP ] ].obj.AnimeObject ;
					Vector3 scaleParam = new Vector3( scale, scale, 1.0f ) ;

					UIAnimeRequestParamVector scaleReq = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, AnimeKeyTime3, scaleParam ) ;
					UIAnimeManager.Instance.RequestAnime( obj, scaleReq ) ;

					float animeSpeed = AnimeKeyTime3 ;
					GameObject alphaObj = scrollStg[ scrollSpriteIdx[ ( int )BgScr.TOP ] ].obj.AnimeObject ;
					UIAnimeRequestParamFloat alphaReq = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, animeSpeed, 0.0f ) ;

					UIAnimeManager.Instance.RequestAnime( alphaObj, alphaReq ) ;
				}

				// 中一枚目終了
				{
					float scale = midScale / minScale ;
					GameObject obj = scrollStg[ scrollSpriteIdx[ ( int )BgScr.MID ] ].obj.AnimeObject ;
					Vector3 scaleParam = new Vector3( scale, scale, 1.0f ) ;

					UIAnimeRequestParamVector scaleReq = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, AnimeKeyTime3, scaleParam ) ;
					UIAnimeManager.Instance.RequestAnime( obj, scaleReq ) ;

					// Outside a boss battle the MID slot only grows, ready to become TOP after the
					// rotation.
					if( isBossBattle )
					{
						float animeSpeed = AnimeKeyTime3 ;
						GameObject alphaObj = scrollStg[ scrollSpriteIdx[ ( int )BgScr.MID ] ].obj.AnimeObject ;
						UIAnimeRequestParamFloat alphaReq = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, animeSpeed, 0.0f ) ;

						UIAnimeManager.Instance.RequestAnime( alphaObj, alphaReq ) ;
					}
				}
			}
		}
		else if( animeTimer > 1.15f && !isFadeoutStart && !isBossBattle )
		{
			// 奥一枚目フェードイン
			isFadeoutStart = true ;
			float animeSpeed = AnimeKeyTime3 ;
			GameObject obj = scrollStg[ scrollSpriteIdx[ ( int )BgScr.BG ] ].obj.AnimeObject ;
			UIWidget widget = scrollStg[ scrollSpriteIdx[ ( int )BgScr.BG ] ].widget ;
			// The incoming back slot is set to alpha 0 and shrunk by minScale before it fades to
			// full alpha.
			widget.alpha = 0.0f ;
			Vector3 scale = obj.transform.localScale ;
			float rate = minScale ;
			obj.transform.localScale = new Vector3( scale.x * rate, scale.y * rate, scale.z ) ;
			// When the tween finishes it calls UpdateScrollIndex on this component by name, which
			// resets animeTimer and starts the next cycle.
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, animeSpeed, 1.0f, this, "UpdateScrollIndex" ) ;
			UIAnimeManager.Instance.RequestAnime( obj, param ) ;
		}
	}

	protected void FadeoutStart()
	{
		// Re-arms the BG fade-in branch of UpdateStageTexture without waiting for the scale step.
		isFadeoutStart = false ;
	}

	/// スクロール舞台の表示順更新
	///
	protected void UpdateScrollIndex()
	{
		// Runs as the fade-in callback, so the next cycle restarts from time zero.
		animeTimer = 0.0f ;
		int prevNumber = scrollSpriteNumber ;
		// Rotates the front slot; going from 0 to 1 gives scrollSpriteIdx {1, 2, 3}, so slots 1, 2
		// and 3 take depth offsets +10, +5 and +2.
		scrollSpriteNumber = ( scrollSpriteNumber + 1 ) % MaxScrollSpriteNum ;
		for( int i = 0 ; i < ScrollSpriteNum ; i ++ )
		{
			scrollSpriteIdx[ i ] = ( scrollSpriteNumber + i ) % MaxScrollSpriteNum ;
		}
		for( int i = 0 ; i < scrollSpriteIdx.Length ; i ++ )
		{
			int idx = scrollSpriteIdx[ i ] ;
			scrollStg[ idx ].widget.depth = scrollStg[ idx ].depth ;
			scrollStg[ idx ].widget.depth += BgScrDepth[ i ] ;
		}
		// The slot that was TOP, already faded out, is moved to offset -1 and its transform reset,
		// so it comes back later as the BG slot.
		scrollStg[ prevNumber ].widget.depth = scrollStg[ prevNumber ].depth ;
		scrollStg[ prevNumber ].widget.depth += BgScrDepth[ ( int )BgScr.NONE ] ;
		scrollStg[ prevNumber ].obj.ResetTransform() ;
	}
}

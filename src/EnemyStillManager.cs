/*
 * Builds and drives the on-screen presentation of one battle enemy, which may be a regular enemy,
 * a boss body or a boss part. OnCreate stores the unit, controller and atlases, then picks one of
 * three builders by unit type. Each builder creates the still sprite, collision, HP gauge,
 * attribute mark, status icons, damage counters and name, and hands the resulting scripts to the
 * UnitEnemy. After that, Update refreshes the status icons every frame and, for a boss body, lays
 * out revival turns from the controller's shared DestroyedParts list, which UpdateEnemyAtkTurn
 * adds to. UpdateHpGauge reports deaths, MovePosition with Sample animates the boss body, and
 * OnFinalize destroys the created roots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 敵情報用UI
/// </summary>
public class EnemyStillManager : MonoBehaviour
{
	// 攻撃ターン更新
	public void UpdateEnemyAtkTurn()
	{
		// A unit is added to the controller's shared DestroyedParts list only if it is a boss part
		// that is no longer alive, is not already in the list, and has a positive breakTurn.
		// Update later reads, sorts and prunes that list to show revival turns. enemyObject stays
		// null until a builder has run and is nulled again by OnFinalize, so before or after those
		// points this call does nothing.
		if( enemyObject != null )
		{
			// オニがパーツだったら
			if( unitEnemy.unitType == UnitBase.UnitType.UT_BOSS_P )
			{
				// オニパーツ情報を生成
				UnitBossParts bossPartsData = (UnitBossParts)unitEnemy;
				
				// 撃破済みのパーツに新しく登録されていなければ
				if( !bossPartsData.IsAlive() )
				{
					// The list is searched by reference, so the same part object is never added
					// twice, however often this runs per turn.
					bool existFlag = false;
					
					// 撃破済みBOSSパーツリストを取り出す
					List<UnitEnemy> enmList = m_btlCtrl.DestroyedParts;
					foreach( UnitEnemy enm in enmList )
					{
						if( unitEnemy == enm )
						{
							// 既に存在しているので終了
							existFlag = true;
							break;
						}
					}
					
					// A breakTurn of zero or less keeps the part out of the list. UpdateHpGauge
					// handles parts with a negative breakTurn through its own death branches.
					if( !existFlag )
					{
						// ターンが設定されている(復活不可って事だから)
						if( bossPartsData.breakTurn > 0 )
						{
							// リストに突っ込む
							enmList.Add( unitEnemy );
						}
					}
				}
			}
		}
	}

	// UI表示切替
	public void SetVisibleUIParts( bool b )
	{
		// 生きてるならば
		if( b  && unitEnemy != null &&  unitEnemy.IsAlive() )
		{
			// The show branch puts each turn label and status icon back into the active state that
			// the hide branch saved, rather than forcing it on. An icon that was off before hiding
			// therefore stays off.
			isVisibleAll = b;
			
			// UI表示処理を動かす
			if( hpGauge != null )
			{
				hpGauge.gameObject.SetActive(true);
			}
			// isVisibleAtkTurnLabel has four entries and attackTurnLbl has three, so only the
			// first three saved states are used.
			for( int i=0; i<attackTurnLbl.Length; ++i )
			{
				if( attackTurnLbl[ i ] != null )
				{
					attackTurnLbl[i].gameObject.SetActive( isVisibleAtkTurnLabel[ i ] );
				}
			}
			for( int i = 0; i < statusSprite.Length; ++i )
			{
				if( statusSprite[ i ] != null )
				{
					statusSprite[ i ].gameObject.SetActive( isVisibleStatusSprite[ i ] );
				}
			}
			if( attrSprite != null )
			{
				attrSprite.gameObject.SetActive( true );
			}
		}
		// 生きてない
		else
		{
			// A call with b true but a null or dead unit also lands here. It stores true in
			// isVisibleAll while hiding every widget.
			isVisibleAll = b;
			
			// UI表示処理を止める
			if( hpGauge != null )
			{
				hpGauge.gameObject.SetActive(false);
			}
			for( int i=0; i<attackTurnLbl.Length; ++i )
			{
				if( attackTurnLbl[ i ] != null )
				{
					// The current activeSelf is saved before the widget is turned off. Two hide
					// calls in a row would therefore save false over the first saved state.
					isVisibleAtkTurnLabel[ i ] = attackTurnLbl[i].gameObject.activeSelf;
					attackTurnLbl[i].gameObject.SetActive( false );
				}
			}
			for( int i = 0; i < statusSprite.Length; ++i )
			{
				if( statusSprite[ i ] != null )
				{
					isVisibleStatusSprite[ i ] = statusSprite[ i ].gameObject.activeSelf;
					statusSprite[ i ].gameObject.SetActive( false );
				}
			}
			if( attrSprite != null )
			{
				attrSprite.gameObject.SetActive( false );
			}
		}
	}


	////////////////////////////////////////////
	// private section
	////////////////////////////////////////////
	// atlases
	private UIAtlas enemyAtlas = null;
	/// <summary>
	/// Atlas for the attribute-colored frame sprites drawn behind a regular enemy's still. It comes
	/// from OnCreate's optional last argument.
	/// </summary>
	private UIAtlas enemyAttrAtlas = null;
	// game objects
	private UnitEnemy unitEnemy;
	/// <summary>
	/// Supplies the boss still name, the part sprite layouts and the part icon names.
	/// CreateAttackTurnLabel and Update index into its partsSprites.
	/// </summary>
	private BossAtlas bossAtlas = null;
	private GameObject nameBaseObj = null;													///< ゲームオブジェクト（名前のベース）
	private GameObject nameObj = null;														///< ゲームオブジェクト（名前）
	/// <summary>
	/// animeMain, animeFrame0 and animeFrame1 wrap the regular enemy's main still and its two
	/// attribute frames. FinishEnemyStillIn resets their transforms once the entrance animation
	/// ends.
	/// </summary>
	private AnimationObject animeMain;
	private AnimationObject animeFrame0;
	private AnimationObject animeFrame1;
	/// <summary>
	/// UpdateEnemyAtkTurn and UpdateHpGauge check this for null, so they do nothing until a builder
	/// creates it and again after OnFinalize.
	/// </summary>
	private GameObject enemyObject = null;													///< ゲームオブジェクト(当たり判定用)
	private GameObject enemySprite = null;													///< ゲームオブジェクト(Sprite配置用)

	private GameObject gauge = null;														///< ゲージオブジェクト
	private UISlider hpGauge;
	/// <summary>
	/// Three slots of two sprites each, filled by CreatePiyoriSprite. The panicSprite property
	/// picks the slot at nDataCount and falls back to slot 0 when nDataCount is 3 or more.
	/// </summary>
	private UISprite[][] _panicSprite = new UISprite[][] { new UISprite[2], new UISprite[2], new UISprite[2] };
	/// <summary>
	/// Three labels that Update fills with the remaining turns of up to three destroyed boss parts.
	/// SetVisibleUIParts saves and restores their active states.
	/// </summary>
	private UILabel[] attackTurnLbl = new UILabel[3];
	/// <summary>
	/// A single label holding the revival message. Update places it to the left of the part icons
	/// while any destroyed part is listed.
	/// </summary>
	private UILabel ReanimateLbl = null;
	/// <summary>
	/// Part icons paired by index with attackTurnLbl; each icon sits 28 layout units left of its
	/// turn label.
	/// </summary>
	private UISprite[] ReanimatePartsSprite = new UISprite[3];
	/// <summary>
	/// uiAllRoot is the parent of uipartsRoot. MovePosition hides both while the boss is near.
	/// </summary>
	private GameObject uiAllRoot = null;
	/// <summary>
	/// Parent of the damage counters. It is kept apart from uipartsRoot, so hiding the gauge and
	/// icons leaves the counters in place.
	/// </summary>
	private GameObject uiDmgRoot = null;
	/// <summary>
	/// Parent of the gauge, attribute mark, status icons and turn labels. CreateHpGauge moves it to
	/// the gauge's position, and AdjustUiPartsRootScale rescales it.
	/// </summary>
	private GameObject uipartsRoot = null;

	/// <summary>
	/// Boss-only root that Sample moves and scales. The body sprite and every part and aura root
	/// hang beneath it.
	/// </summary>
	private GameObject enemyBossBodyRoot = null;
	/// <summary>
	/// The boss body root's scale, captured at the end of CreateBossStill. Sample blends from and
	/// back to this value.
	/// </summary>
	private Vector3 defaultScale = Vector3.one;
	/// <summary>
	/// Four status icons placed 30 layout units apart. additiveSprites holds a twin of each on the
	/// additive atlas, which Update uses for blinking.
	/// </summary>
	private UISprite[] statusSprite = new UISprite[4];
	private UISprite[] additiveSprites = new UISprite[4];

	// varable
	private int enemyNum = 0;																///< エネミー数
	private UISprite attrSprite = null;
	/// <summary>
	/// World position that the boss body returns to. It is first set from the body's viewport
	/// center, overwritten by Sample on every frame of a move toward the near spot, and restored by
	/// QuakeEndFunc.
	/// </summary>
	private Vector3 moveToNearStartPos = Vector3.one;
	private BattleController m_btlCtrl = null;
	/// <summary>
	/// Active states saved when the UI is hidden and replayed when it is shown again. Update also
	/// writes the status entries directly.
	/// </summary>
	private bool[] isVisibleAtkTurnLabel = new bool[4];
	private bool[] isVisibleStatusSprite = new bool[4];
	/// <summary>
	/// Update checks this flag before showing status icons and boss turn labels.
	/// </summary>
	private bool isVisibleAll = true;
	/// <summary>
	/// Number of status icons that Update turned on this frame. It is reset to 0 at the start of
	/// each Update and also selects the panicSprite slot.
	/// </summary>
	private int nDataCount = 0;
	/// <summary>
	/// Marks this enemy's position for targeting. For a boss it is the body sprite, for a regular
	/// enemy a 1x1 box at the still's center, and for a part its marker box.
	/// </summary>
	private UIWidget lockonWidget;
	private Vector2 layoutPosition = Vector2.zero;
	/// <summary>
	/// isMoveStart, isMoveToNearPos and animeStartTime are set together by MovePosition and
	/// consumed by Update and Sample.
	/// </summary>
	private bool isMoveStart = false;
	private bool isMoveToNearPos = false;
	private float animeStartTime = 0;
	/// <summary>
	/// Set true at the start of EnemyStillIn and cleared by the FinishEnemyStillIn callback on the
	/// frames' color animation.
	/// </summary>
	private bool isEnemyStillInAnime = false;
	/// <summary>
	/// Set true by RequestEnemyAttackEff and cleared by the FinishEnemyAtkEff callback attached to
	/// the last blink.
	/// </summary>
	private bool isPlayingEnemyAttackEffect = false;

	//各属性のHPゲージ色
	private Color[] enemyHpColor = new Color[]
	{
		UIManager.GetColorFromRGB( 102, 0, 255 ),
		UIManager.GetColorFromRGB( 102, 0, 255 ),
		UIManager.GetColorFromRGB( 102, 0, 255 )
	};

	// ボス本体の移動用
	private MoveBossBody[] moveBossBody = new MoveBossBody[2];
	/// <summary>
	/// Length of the boss move in seconds. A frame 0.125 s after MovePosition samples with factor
	/// 0.5.
	/// </summary>
	private float moveAnimeTime = 0.25f;
	/// <summary>
	/// World position of the boss body root when MovePosition was called. It is the starting point
	/// of either direction of the move.
	/// </summary>
	private Vector3 moveFromPos = Vector3.zero;

	/// <summary>
	/// 敵スプライトのルート
	/// </summary>
	public GameObject EnemySprite{
		// For a boss part, RequestEnemyAttackEff reads this property from the body's manager so
		// that the whole body flashes.
		get{ return enemySprite; }
	}
	/// <summary>
	/// パニックスプライト
	/// </summary>
	public UISprite[] panicSprite {
		get {
			// With nDataCount 2 the property returns _panicSprite[2]. With 3 or more it returns
			// _panicSprite[0].
			int dataIdx = 0;
			if ( nDataCount < _panicSprite.GetLength( 0 ) ) {
				dataIdx = nDataCount;
			}
			return _panicSprite[ dataIdx ];
		}
	}
	public bool IsVisibleALL{ get{ return isVisibleAll; } }
	public BattleController BtlCtrl{ get{ return m_btlCtrl; } }
	public UIWidget LockonWidget
	{
		get { return lockonWidget; }
	}
	public Vector2 LayoutPosition
	{
		get { return layoutPosition; }
	}

	/// <summary>
	/// UIPartsRootのスケールを調節する処理
	/// </summary>
	public void AdjustUiPartsRootScale()
	{
		// Scales uipartsRoot so that the attribute icon's world height becomes 25 units. It
		// returns early when the icon or the root is missing.
		if( null == attrSprite )
		{
			return;
		}
		if( null == uipartsRoot )
		{
			return;
		}
		
		// NGUI orders worldCorners as bottom-left, top-left, top-right, bottom-right. Corners 0
		// and 1 therefore differ only in y, and their gap is the icon's world height.
		float top = attrSprite.worldCorners[0].y;
		float bottom = attrSprite.worldCorners[1].y;
		float dist = (top < bottom) ? (bottom - top) : (top - bottom);
		if( dist <= 0 )
		{
			return;
		}
		float expect = 25.0f;
		// The factor multiplies the current scale. Because attrSprite is a child of uipartsRoot, a
		// measured height of 50 gives factor 0.5, and a later call then measures 25 and gives
		// factor 1.
		float factor = expect / dist;
		uipartsRoot.transform.localScale = new Vector3( factor * uipartsRoot.transform.localScale.x, factor * uipartsRoot.transform.localScale.y, factor * uipartsRoot.transform.localScale.z );
	}

	/// <summary>
	/// 敵スチル作成
	/// </summary>
	public void OnCreate( UnitEnemy ene, UnitEnemy[] enemys, BattleController btlctrl, UIAtlas eneAtlas, BossAtlas bosAtlas = null, UIAtlas eneAttrAtlas = null )
	{
		// These fields are assigned before the dispatch because every builder reads unitEnemy, the
		// atlases and enemyNum.
		m_btlCtrl = btlctrl;
		unitEnemy = ene;
		enemyAtlas = eneAtlas;
		bossAtlas = bosAtlas;
		enemyNum = enemys.Length;
		enemyAttrAtlas = eneAttrAtlas;

		// Any unit type other than the three enemy kinds logs an error and still gets a regular
		// still.
		switch( ene.unitType )
		{
		case UnitBase.UnitType.UT_BOSS:
			CreateBossStill( enemys );
			break;
		case UnitBase.UnitType.UT_BOSS_P:
			CreateBossPartsStill();
			break;
		case UnitBase.UnitType.UT_ENEMY:
			CreateZakoStill();
			break;
		default:
			Debug.LogError( "敵でないユニットで敵スチル作成が呼ばれました!" );
			CreateZakoStill();
			break;
		}
	}

	/// <summary>
	/// オニ本体用立ち絵作成処理
	/// </summary>
	private void CreateBossStill( UnitEnemy[] enemys )
	{
		// 各レイヤー設定
		UILayer lyrBody = UILayer.LAYER_REAR;
		// Both the body and the UI use the rear layer here. The regular enemy builder puts its UI
		// on the front layer instead.
		UILayer lyrUI = UILayer.LAYER_REAR;

		// The Small position and size set where the boss normally stands. The Normal values
		// further down set the near spot that MovePosition moves toward.
		FArrayOniBossData oniBossData = DataManager.GetArrayOniBoss();
		int bodyIndex = 0;
		int posX = oniBossData.GetSmallPosX( unitEnemy.identify );
		int posY = oniBossData.GetSmallPosY( unitEnemy.identify );
		int sizeX = oniBossData.GetSmallSizeX( unitEnemy.identify );
		int sizeY = oniBossData.GetSmallSizeY( unitEnemy.identify );
		QuakeEffect quakeEffect = null;

		// 登場エフェクト
		int effPosX = posX + sizeX / 2;
		int effPosY = posY + sizeY / 2;
		EffectRequestParam param = new EffectRequestParam(
			EffectID.EFF_APPEAR_BOSS, effPosX, effPosY, 0,
			EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null );
		EffectManager.Instance.RequestEffect( param );

		// Every center is the top-left corner plus half the size. For posX 100 and sizeX 300, the
		// center x is 250.
		layoutPosition = new Vector2( posX + sizeX / 2, posY + sizeY / 2 );

		// 親UIルートを作る
		uipartsRoot = new GameObject( "EnemyUIRoot" );
		uiAllRoot = new GameObject( "EnemyAllUIRoot" );

		// A 1x1 collision box placed at the origin acts as the parent object for the damage
		// counters.
		UILayoutCollisionBox uiColliderDmgRootLayout = new UILayoutCollisionBox( lyrUI, 0, 0, 1, 1 );
		uiDmgRoot = UIManager.Instance.CreateCollisionBox( uiColliderDmgRootLayout, null );
		uiDmgRoot.name = "EnemyDamageRoot";
		uiDmgRoot.transform.localPosition = Vector3.zero;
		uiDmgRoot.transform.localScale = Vector3.one;

		// 親子関係に設定
		UIManager.RelateParentChild( uiAllRoot, uipartsRoot, false );

		int nameX = 0;
		int nameY = 0;
		// bodyObj[0] is the visible body sprite and bodyObj[1] the invisible near-spot box. Both
		// become MoveBossBody entries at the end of this method.
		GameObject[] bodyObj = new GameObject[ 2 ];

		enemySprite = new GameObject( "EnemySpriteRoot" );
		enemyObject = new GameObject( "BossBodyRoot" );
		enemyBossBodyRoot = new GameObject( "EnemyBossBodyRoot" );
		// The resulting hierarchy is enemyObject, then enemySprite, then enemyBossBodyRoot, with
		// the body sprite and the part roots below that.
		UIManager.RelateParentChild( enemySprite, enemyBossBodyRoot, false );

		// 本体立ち絵
		string stillName = bossAtlas.stillSpriteName;
		UILayoutSprite uiBody = new UILayoutSprite( lyrBody, stillName, posX + sizeX / 2, posY + sizeY / 2, sizeX, sizeY, false );
		uiBody.uiAtlas = bossAtlas.uiAtlas;
		bodyObj[ 0 ] = UIManager.Instance.CreateSprite( uiBody, null );
		bodyObj[ 0 ].name = "BossBody" + bodyIndex.ToString();

		// enemyObject takes the body sprite's UI parent before the sprite is moved under the new
		// roots, so the whole tree shares that UI space.
		enemyObject.transform.parent = bodyObj[ 0 ].transform.parent;
		enemyObject.transform.localPosition = Vector3.zero;
		enemyObject.transform.localScale = Vector3.one;
		UIManager.RelateParentChild( enemyObject, enemySprite, false );

		enemySprite.transform.localPosition = Vector3.zero;
		enemySprite.transform.localScale = Vector3.one;

		// The body root takes the sprite's local position and scale before adopting it. Sample
		// then moves and scales the boss through this root.
		enemyBossBodyRoot.transform.localPosition = bodyObj[ 0 ].transform.localPosition;
		enemyBossBodyRoot.transform.localScale = bodyObj[ 0 ].transform.localScale;
		UIManager.RelateParentChild( enemyBossBodyRoot, bodyObj[ 0 ], false );
		lockonWidget = bodyObj[ 0 ].GetComponent< UISprite >();

		// ダメージを受けた時の揺れ
		quakeEffect = enemySprite.AddComponent< QuakeEffect >();
		quakeEffect.Init( QuakeEffect.Type.DAMAGE );
		unitEnemy.SetQuakeEffectScript( quakeEffect );
		// When a shake ends, QuakeEndFunc snaps the body root back to moveToNearStartPos.
		unitEnemy.SetQuakeStartCallbackFunc( new UnitEnemy.QuakeStartCallbackFunc( QuakeStartFunc ) );
		unitEnemy.SetQuakeEndCallbackFunc( new UnitEnemy.QuakeEndCallbackFunc( QuakeEndFunc ) );

		// 接近時の位置と大きさ
		int nearPosX = oniBossData.GetNormalPosX( unitEnemy.identify );
		int nearPosY = oniBossData.GetNormalPosY( unitEnemy.identify );
		int nearSizeX = oniBossData.GetNormalSizeX( unitEnemy.identify );
		int nearSizeY = oniBossData.GetNormalSizeY( unitEnemy.identify );
		// This box only records the near spot's center and size for MoveBossBody; it is never
		// drawn.
		UILayoutCollisionBox moveAim = new UILayoutCollisionBox( lyrBody, nearPosX + nearSizeX / 2, nearPosY + nearSizeY / 2, nearSizeX, nearSizeY );
		bodyObj[ 1 ] = UIManager.Instance.CreateCollisionBox( moveAim, null );
		bodyObj[ 1 ].name = "BossBodyMoveAim";
		UIManager.RelateParentChild( enemyObject, bodyObj[ 1 ], false );
		BoxCollider moveAimCol = bodyObj[ 1 ].GetComponent< BoxCollider >();
		// The collider is removed because this box is only used for its placement.
		Destroy( moveAimCol );

		// HPゲージ
		RECTS16 gaugeRect = new RECTS16( ( short )96, ( short )390, ( short )350, ( short )28 );
		CreateHpGauge( uipartsRoot, lyrUI, gaugeRect, true );
		// The name is placed at these coordinates. CreateName then raises it 12 units, so its
		// center y becomes 386.
		nameX = 271;
		nameY = 398;

		// 属性マーク作成
		RECTS16 attrRect = new RECTS16( ( short )97, ( short )390, ( short )28, ( short )28 );
		CreateAttrMark( uipartsRoot, lyrUI, attrRect );

		// ターン表示
		int turnOffsetX = 16;
		int turnOffsetY = 16;
		int turnBaseX = posX + sizeX / 2 - turnOffsetX;
		int turnBaseY = posY + sizeY - turnOffsetY - 2 - 20;
		int turnPosX = turnBaseX + turnOffsetX + turnOffsetX + 1;
		int turnPosY = turnBaseY - 10;
		CreateAttackTurnLabel( uipartsRoot, lyrUI, turnPosX, turnPosY );

		// ダメージ表示ラベル作成
		int dmgLabelX = posX + sizeX / 2;
		// The damage counters sit 50 layout units above the still's bottom edge, horizontally
		// centered.
		int dmgLabelY = posY + sizeY - 50;
		CreateDamageLabel( uiDmgRoot, lyrUI, dmgLabelX, dmgLabelY );

		// 状態異常マーク作成
		int statusPosX = 118;
		int statusPosY = 371;
		RECTS16 statusRect = new RECTS16( ( short )statusPosX, ( short )statusPosY, ( short )30, ( short )30 );
		CreateStatusMark( uipartsRoot, lyrUI, statusRect );

		// エフェクト位置
		int centerX = posX + sizeX / 2;
		int centerY = posY + sizeY / 2;
		int bottomY = posY + sizeY;
		// enemyPos01 is the still's center and enemyPos02 its bottom middle. The unit stores both
		// along with an attack effect initialized at the center.
		Vector3 enemyPos01 = new Vector3( centerX, centerY, 0 );
		Vector3 enemyPos02 = new Vector3( centerX, bottomY, 0 );
		BattleUIAttackEffect atkEffect = unitEnemy.gameObject.AddComponent< BattleUIAttackEffect >();
		atkEffect.Init( enemyPos01 );
		unitEnemy.SetEnemyPosition( enemyPos01, atkEffect, enemyPos02 );

		// 立ち絵にセットして設定する
		EnemyInteract enemyInteractSet = bodyObj[ 0 ].AddComponent< EnemyInteract >();
		enemyInteractSet.Activate();
		enemyInteractSet.enemySlot = bodyIndex;
		unitEnemy.SetInteractScript( enemyInteractSet );

		// オニパーツの分割画像
		RECTS16 bodyRect = new RECTS16( ( short )posX, ( short )posY, ( short )sizeX, ( short )sizeY );
		CreateBossPartsSprite( lyrBody, enemyBossBodyRoot, bodyObj[ 0 ], bodyRect, enemys );

		// オニパーツも本体と一緒に揺らす
		for( int n = 1; n < enemys.Length; ++n )
		{
			enemys[ n ].SetQuakeEffectScript( quakeEffect );
			enemys[ n ].SetQuakeStartCallbackFunc( new UnitEnemy.QuakeStartCallbackFunc( QuakeStartFunc ) );
			enemys[ n ].SetQuakeEndCallbackFunc( new UnitEnemy.QuakeEndCallbackFunc( QuakeEndFunc ) );
		}

		UIManager.Instance.Put3DScene( enemyObject, uiBody );

		// 移動用の位置情報
		for( int n = 0; n < bodyObj.Length; ++n )
		{
			UIWidget widget = bodyObj[ n ].GetComponent< UIWidget >();
			moveBossBody[ n ] = new MoveBossBody( widget );
		}
		if( moveBossBody[ 0 ] != null )
		{
			var cam = CameraManager.Instance.Get3DSceneCamera;
			// The body's starting world point comes from its viewport center through the 3D scene
			// camera and serves as the first return point.
			moveToNearStartPos = cam.ViewportToWorldPoint( moveBossBody[ 0 ].viewportPosition );
		}

		EnemyStillMesh enemyStillMesh = enemySprite.AddComponent< EnemyStillMesh >();
		// The boss gets EnemyStillMesh with true at creation. A regular enemy only gets it, with
		// false, after its entrance ends.
		enemyStillMesh.Init( true );

		Vector3 bodyScale = enemyBossBodyRoot.transform.localScale;
		// The scale is copied as a new value so that later changes to the root do not alter
		// defaultScale.
		defaultScale = new Vector3( bodyScale.x, bodyScale.y, bodyScale.z );

		// The boss name fades in right away, whereas a regular enemy's name waits for
		// FinishEnemyStillIn.
		CreateName( nameX, nameY );
		StartCoroutine( ShowName() );
	}

	/// <summary>
	/// ボス本体を接近位置と元の位置の間で動かす
	/// </summary>
	public void MovePosition( bool isNear )
	{
		// UI roots are hidden while the boss is near and shown again on return. Only a boss body
		// moves; other units just hide or show their UI.
		if( uipartsRoot != null )
		{
			uipartsRoot.SetActive( !isNear );
		}
		if( uiAllRoot != null )
		{
			uiAllRoot.SetActive( !isNear );
		}
		if( enemyBossBodyRoot != null && unitEnemy.unitType == UnitBase.UnitType.UT_BOSS )
		{
			isMoveStart = true;
			// Starting from the current world position means a call made partway through a move
			// continues from where the body is.
			moveFromPos = enemyBossBodyRoot.transform.position;
			isMoveToNearPos = isNear;
			animeStartTime = Time.time;
		}
	}
	
	/// <summary>
	/// 敵の名前表示を作成する
	/// </summary>
	/// <param name="x">中心x位置</param>
	/// <param name="y">基準y位置</param>
	private void CreateName( int x, int y )
	{
		// 名前取得
		string strName = null;
		// A boss body reads its name from the boss table; every other unit reads from the regular
		// table by identify.
		if( unitEnemy.unitType == UnitBase.UnitType.UT_BOSS )
		{
			FArrayOniBossData oniBossData = DataManager.GetArrayOniBoss();
			if( oniBossData != null )
			{
				strName = oniBossData.GetName( unitEnemy.identify );
			}
		}
		else
		{
			FArrayOniData oniData = DataManager.GetArrayOni();
			if( oniData!=null )
			{
				strName = oniData.GetName( unitEnemy.identify );
			}
		}

		// 名前ベースの色と大きさ
		Color baseColor = new Color( 0.49411765f, 0.2509804f, 0.8627451f );
		// The base width grows by 20 per character plus 32 of padding, so a 5-character name gives
		// 132. strName must be non-null here because its Length is read.
		int nBaseWidth = strName.Length * 20 + 32;
		int nBaseHeight = 36;
		int px = x;
		int py = y - 12;

		// 名前ベース
		UILayoutSprite uiBasePict = new UILayoutSprite( UILayer.LAYER_REAR, "btl_prt_name_base", px, py, nBaseWidth, nBaseHeight, false );
		uiBasePict.uiPivot = UIWidget.Pivot.Center;
		nameBaseObj = UIManager.Instance.CreateSprite( uiBasePict, null, UISprite.Type.Sliced );
		UISprite baseSprite = nameBaseObj.GetComponent< UISprite >();
		baseSprite.color = baseColor;
		// Both name objects start fully transparent. ShowName fades them in and out.
		baseSprite.alpha = 0;

		// テキスト表示枠
		UILayoutLabel uiLabel = new UILayoutLabel( UILayer.LAYER_REAR, "", 18, px, py, UILabelEffect.OUTLINE, Color.black );
		uiLabel.uiPivot = UIWidget.Pivot.Center;
		nameObj = UIManager.Instance.CreateLabel( uiLabel, null );

		// テキストに文字を入力する
		UILabel lbName = nameObj.GetComponent< UILabel >();
		lbName.color = Color.white;
		lbName.alpha = 0;
		lbName.text = strName;
	}
	
	/// <summary>
	/// 立ち絵の属性色の枠を作成する
	/// </summary>
	/// <param name="lyrBody">立ち絵のレイヤー</param>
	/// <param name="width">横幅</param>
	/// <param name="height">縦幅</param>
	/// <param name="PosX">横位置</param>
	/// <param name="PosY">縦位置</param>
	/// <param name="stillName">立ち絵の名前</param>
	GameObject CreateAttrFrame( UILayer lyrBody, int width, int height, int PosX, int PosY, string stillName ){
		// Callers pass the still's vertical center. Adding half the height with a bottom pivot
		// puts the frame's bottom at the still's bottom: for PosY 200 and height 136, the center
		// 268 becomes 336.
		UILayoutSprite uiFramePict = new UILayoutSprite( lyrBody, stillName, PosX, PosY + height / 2, width, height, false );
		uiFramePict.uiAtlas = enemyAttrAtlas;
		uiFramePict.uiPivot = UIWidget.Pivot.Bottom;
		GameObject frameObj = UIManager.Instance.CreateSprite( uiFramePict, null );
		UISprite frameObjSprite = frameObj.GetComponent< UISprite >();
		// The frame starts dark gray and invisible. RequestExtendAnime later animates its color to
		// GetAttrColor.
		frameObjSprite.color = UIManager.GetColorFromRGB( 32, 32, 32 );
		frameObjSprite.alpha = 0;
		return frameObj;
	}

	// 属性ごとの枠の色を決める
	Color GetAttrColor(){

		// Attributes other than the three listed keep gray.
		Color attrColor = Color.gray;

		switch( unitEnemy.attribute )
		{
		case Attribute.ATT_START:
			{
				attrColor = Color.red;
				break;
			}
		case Attribute.ATT_TOTSU:
			{
				attrColor = Color.blue;
				break;
			}
		case Attribute.ATT_SAI:
			{
				attrColor = Color.green;
				break;
			}
		}

		return attrColor;

	}

	// サイズ種類ごとに立ち絵とゲージのサイズを決める
	void GetZakoStillSize(SizeType sizeType , ref int width , ref int height , ref int gaugeWidth){

		// Small keeps the caller's defaults, which are 136 by 136 with a gauge width of 94 in
		// CreateZakoStill. Unknown sizes log an error and also keep them.
		switch(sizeType){
		case SizeType.SZT_SMALL:
			{
				break;
			}
		case SizeType.SZT_MIDDLE:
			{
				height = 176;
				width = 148;
				gaugeWidth = 114;
				break;
			}
		case SizeType.SZT_START:
			{
				height = 196;
				width = 160;
				gaugeWidth = 134;
				break;
			}
		case SizeType.SZT_SPECIAL:
			{
				height = 192;
				width = 136;
				gaugeWidth = 134;
				break;
			}
		default:
			{
				Debug.LogError( "Unknown Still Size !!!" );
				break;
			}
		}
	}
	
	// 雑魚用画像をセットする
	GameObject CreateZakoMainStill( UILayer lyrBody, UILayoutActiveSprite layout ){

		// ゲームオブジェクト作成
		layout.uiPivot = UIWidget.Pivot.Bottom;
		layout.uiAtlas = enemyAtlas;
		GameObject enemyObj = UIManager.Instance.CreateActiveSprite( layout, null );

		// 当たり判定位置修正
		BoxCollider col = enemyObj.GetComponent< BoxCollider >();
		Vector3 size = col.size;
		float rate = 0.75f;
		// The collider's width is cut to 75 percent while its height is unchanged, so a width of
		// 136 becomes 102.
		col.size = new Vector3( size.x * rate, size.y, size.z );
		
		// This method builds enemyObject, then enemySprite, then the main still. CreateZakoStill
		// must therefore create enemyObject and enemySprite before calling it.
		enemyObject.transform.parent = enemyObj.transform.parent;
		enemyObject.transform.localPosition = Vector3.zero;
		enemyObject.transform.localScale = Vector3.one;
		UIManager.RelateParentChild( enemyObject, enemySprite, false );

		enemySprite.transform.localPosition = enemyObj.transform.localPosition;
		enemySprite.transform.localScale = enemyObj.transform.localScale;
		UIManager.RelateParentChild( enemySprite, enemyObj, false );

		// 先に消す
		UISprite sprite = enemyObj.GetComponent<UISprite>();
		// The still starts invisible. RequestExtendAnime fades it to full alpha.
		sprite.alpha = 0;
		
		return enemyObj;


	}
	
	// 雑魚用画像の下に表示される影
	GameObject CreateZakoStillShadow( Vector2 position , UILayer lyrBody){

		// These defaults apply to small stills and to any size without a case, including special.
		int shadowWidth = 120;
		int shadowHeight = 41;

		switch( unitEnemy.stillSize ){
		case SizeType.SZT_SMALL:
			{
				break;
			}
		case SizeType.SZT_MIDDLE:
			{
				shadowWidth = 141;
				shadowHeight = 48;
				break;
			}
		case SizeType.SZT_START:
			{
				shadowWidth = 160;
				shadowHeight = 54;
				break;
			}
		}

		int shadowPosX = (int)position.x;
		// position.y is the still's bottom. Moving the center up by half the shadow height (41 / 2
		// = 20) puts the shadow's lower edge near that line.
		int shadowPosY = (int)position.y - shadowHeight / 2;

		UILayoutSprite shadowSprite = new UILayoutSprite(lyrBody, "enm_shadow", shadowPosX , shadowPosY, shadowWidth, shadowHeight , false);
		GameObject shadowObj = UIManager.Instance.CreateSprite( shadowSprite ,null);
		
		UISprite shadowSpriteSprite = shadowObj.GetComponent<UISprite>();
		shadowSpriteSprite.alpha = 0;

		return shadowObj;
	}
	
	/// <summary>
	/// ロックオン用ゲームオブジェクト作成
	/// </summary>
	/// <param name="PosX">Position x.</param>
	/// <param name="PosY">Position y.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	void CreateLockonTarget( UILayer lyrBody, int PosX , int PosY , int width , int height){

		// A 1x1 box at the still's center whose widget only supplies the lock-on point.
		UILayoutCollisionBox col = new UILayoutCollisionBox( lyrBody, PosX + width / 2, PosY + height / 2, 1, 1 );
		col.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject enemyTargetObj = UIManager.Instance.CreateCollisionBox( col, null );
		enemyTargetObj.name = "EnemyTargetPos";
		lockonWidget = enemyTargetObj.GetComponent< UIWidget >();

		// 位置情報(UIWidget)を取るためだけなので当たり判定は消す
		BoxCollider boxCol = enemyTargetObj.GetComponent< BoxCollider >();
		Destroy( boxCol );
		// The target hangs under enemyObject, so it is destroyed together with the still.
		UIManager.RelateParentChild( enemyObject, enemyTargetObj, false );

	}

	// エフェクトの場所を決める
	void SetEffectPos(int PosX , int PosY , int width , int height){

		// enemyPos01 is the still's center and enemyPos02 its bottom middle. The unit keeps both
		// together with the attack effect.
		Vector3 enemyPos01 = new Vector3( PosX + width / 2, PosY + height / 2, 0 );
		Vector3 enemyPos02 = new Vector3( PosX + width / 2, PosY + height, 0 );
		
		BattleUIAttackEffect atkEffect = unitEnemy.gameObject.AddComponent< BattleUIAttackEffect >();
		atkEffect.Init( enemyPos01 );
		unitEnemy.SetEnemyPosition( enemyPos01, atkEffect, enemyPos02 );
		
	}

	/// <summary>
	/// 雑魚用の作るパーツ.
	/// </summary>
	/// <param name="lyrUI">Lyr user interface.</param>
	/// <param name="position">Position.</param>
	/// <param name="gaugeWidth">Gauge width.</param>
	/// <param name="PosX">Position x.</param>
	/// <param name="PosY">Position y.</param>
	/// <param name="gaugeRect">Gauge rect.</param>
	void CreateZakoParts( UILayer lyrUI , Vector2 position , int gaugeWidth , int PosX, int PosY , out RECTS16 gaugeRect ){

		// HPゲージ
		int gaugePosX = (int)position.x - gaugeWidth / 2;
		// The gauge is centered on position.x with its top 8 layout units above position.y: with
		// position.x 270 and width 94, x is 223.
		int gaugePosY = (int)position.y + 2 - 10; // 下にさげる
		gaugeRect = new RECTS16( (short)gaugePosX , (short)gaugePosY , (short)gaugeWidth , (short)28 );

		CreateHpGauge( uipartsRoot, lyrUI, gaugeRect );

		// 属性表示
		RECTS16 attrRect = new RECTS16( (short)gaugePosX , (short)(position.y - 9) , (short)28 , (short)28 );
		CreateAttrMark( uipartsRoot, lyrUI, attrRect );
		
		// ダメージ表示
		int dmgLabelX = PosX + 10;
		int dmgLabelY = PosY + 10;
		CreateDamageLabel( uiDmgRoot, lyrUI, dmgLabelX, dmgLabelY );

		// デバフアイコン用
		int xPos = (int)position.x - gaugeWidth / 2 + 24;
		int yPos = (int)position.y - 28;
		RECTS16 statusRect = new RECTS16( ( short )xPos, ( short )yPos, ( short )28, ( short )28 );
		CreateStatusMark( uipartsRoot, lyrUI, statusRect );

	}

	// 雑魚用画像を作る処理
	void CreateZakoStill(){
		
		// 死んでいる敵なら処理を終了する。
		if( unitEnemy.IsAlive() == false ){
			// A dead unit gets no still at all, so enemyObject stays null and the null-guarded
			// methods do nothing.
			return;
		}
		
		// エネミーが三魂かそうでないかで処理を分ける
		Vector2 position = (unitEnemy.isEnemyMitama) ? GetEnemyMitamaPosition( unitEnemy.enemyIndex ) : GetEnemyPosition( unitEnemy.enemyIndex );
		
		// 各レイヤー設定
		UILayer lyrBody = UILayer.LAYER_REAR;
		UILayer lyrUI = UILayer.LAYER_FRONT;
		
		int enemyIndex = unitEnemy.enemyIndex;
		int width = 136;
		int height = 136;
		int gaugeWidth = 94;
		// This name is used only to name enemyObject.
		string fileName = string.Format( "enemy{0}", enemyIndex );
		
		// 立ち絵のサイズを取得
		GetZakoStillSize( unitEnemy.stillSize , ref width ,ref height , ref gaugeWidth );
		
		// 各パーツの大きさなどを決める
		int PosX = (int)( position.x - width / 2 );
		int PosY = (int)( position.y - height );
		
		// オブジェクトの立ち絵を作成してセットする処理
		// ゲームオブジェクト作成
		enemyObject = new GameObject( fileName );
		enemySprite = new GameObject( "enemySpriteRoot" );
		// layoutPosition is the still's center: (270, 328) in the same example.
		layoutPosition = new Vector2( position.x , position.y - height / 2 );
		
		// 立ち絵.
		string stillName = ( unitEnemy.isEnemyMitama ) ? BattleUtil.GetEnemyMitamaStillName( unitEnemy.identify ) : BattleUtil.GetEnemyStillName( unitEnemy.identify );
		UILayoutActiveSprite uiPict = new UILayoutActiveSprite( lyrBody, stillName, PosX + width / 2, PosY + height, width, height );
		
		// 立ち絵下に表示される影
		GameObject shadowObjSprite = CreateZakoStillShadow( position , lyrBody );

		// 立ち絵の属性色の枠
		GameObject subEnemyObject = CreateAttrFrame( lyrBody, width, height, PosX + width / 2 + 1, PosY + height / 2 + 1, stillName );
		GameObject mainEnemyObject = CreateAttrFrame( lyrBody, width, height, PosX + width / 2 - 1, PosY + height / 2 - 1, stillName );
		
		// The main still is created after both frames and the shadow, all of which hang under
		// enemySprite.
		GameObject enemyObj = CreateZakoMainStill( lyrBody, uiPict );
		UIManager.RelateParentChild( enemySprite, subEnemyObject, false);
		UIManager.RelateParentChild( enemySprite, mainEnemyObject, false);
		UIManager.RelateParentChild( enemySprite, shadowObjSprite, false);

		animeFrame0 = new AnimationObject();
		animeFrame0.Init( subEnemyObject );

		animeFrame1 = new AnimationObject();
		animeFrame1.Init( mainEnemyObject );

		animeMain = new AnimationObject();
		animeMain.Init( enemyObj );

		// ロックオン用当たり判定
		CreateLockonTarget( lyrBody, PosX, PosY, width, height );

		// エフェクト
		SetEffectPos( PosX, PosY, width, height );
		
		// 前方のＵＩのパーツ作成
		// 親オブジェクト
		uipartsRoot = new GameObject( "EnemyUIRoot" );
		uiAllRoot = new GameObject( "EnemyAllUIRoot" );

		UILayoutCollisionBox uiColliderDmgRootLayout = new UILayoutCollisionBox(lyrUI, 0, 0, 1, 1);
		uiDmgRoot = UIManager.Instance.CreateCollisionBox( uiColliderDmgRootLayout, null );
		uiDmgRoot.name = "EnemyDamageRoot";
		uiDmgRoot.transform.localPosition = Vector3.zero;
		uiDmgRoot.transform.localScale = Vector3.one;
		
		// root系のオブジェクトの親子関係を設定する
		UIManager.RelateParentChild( uiAllRoot, uipartsRoot, false );

		// 実際のパーツ作成
		RECTS16 gaugeRect;
		// CreateZakoParts builds the gauge, attribute mark, counters and status icons, and returns
		// the gauge rectangle used below to place the name.
		CreateZakoParts( lyrUI, position, gaugeWidth, PosX, PosY + height / 2, out gaugeRect );

		// いろいろ設定
		EnemyInteract enemyInteractSet = enemyObj.AddComponent< EnemyInteract >();
		enemyInteractSet.enemySlot = enemyIndex;
		enemyInteractSet.Activate();
		unitEnemy.SetInteractScript( enemyInteractSet );
		
		UIManager.Instance.Put3DScene( enemyObject, uiPict );
		UIManager.Instance.Put3DScene( uipartsRoot, uiPict );
		UIManager.Instance.Put3DScene( uiAllRoot, uiPict );
		UIManager.RelateParentChild( uiAllRoot, uipartsRoot, false );
		GameObject panelLyr = CameraManager.Instance.Get3DPanelLayer( lyrUI );
		// uiAllRoot is moved under the 3D panel for the UI layer, taking uipartsRoot with it.
		uiAllRoot.transform.parent = panelLyr.transform;
		
		// 登場演出が終わるまでは表示しない
		uipartsRoot.SetActive( false );
		
		// ダメージを受けると揺れるようにする
		QuakeEffect quakeEffectInit = enemyObj.AddComponent< QuakeEffect >();
		unitEnemy.SetQuakeEffectScript( quakeEffectInit );
		quakeEffectInit.Init( QuakeEffect.Type.DAMAGE );
		
		// The name is centered over the gauge: with gauge x 223 and width 94 its x is 270, and its
		// y is the gauge top + 10 before CreateName's 12-unit lift.
		CreateName( gaugeRect.x + (int)( gaugeRect.w / 2 ), gaugeRect.y + 10);

		// The coroutine receives the feet x and position.y + height, so its own vertical offsets
		// are measured from one still height below the feet.
		StartCoroutine( EnemyStillIn( enemyObj, subEnemyObject, mainEnemyObject, shadowObjSprite, ( int )position.x, ( int )position.y + height, height ) );
	}

	// 斜めスライドのアニメーションをリクエストする処理
	void RequestSlideAnime( float animeTime , GameObject frame , int PosX , int PosY  )
	{
		// The layout point is scaled to screen size, the frame jumps there, and its alpha is set
		// to 0.05. The coroutine then eases it back to its creation position while its alpha rises
		// to 0.4.
		Rect frameSize = new Rect(PosX , PosY , 0 , 0);
		Rect afterEnemyFrameRect = UIManager.GetScreenSizeRect( frameSize ); // 実際の画面サイズに拡大した大きさを持つRect

		// The frame's current spot is saved first because it is the slide's destination.
		Vector3 newFramePos = frame.transform.localPosition;

		// 開始位置に移動
		frame.transform.localPosition = new Vector3( afterEnemyFrameRect.x, afterEnemyFrameRect.y, 0 );
		UISprite frameSprite = frame.GetComponent< UISprite >();
		frameSprite.alpha = 0.05f;
		
		StartCoroutine( SlideAnimation( frame, newFramePos, 0.4f, animeTime ) );

	}

	// スライドのアニメーション表示処理
	IEnumerator SlideAnimation( GameObject obj, Vector3 toVec, float toAlpha, float animeTime )
	{
		// restTime drops by a fixed 0.033 per frame, so a 0.25 s slide always runs 8 frames, while
		// the position follows real elapsed time. The assignments after the loop snap to the exact
		// target.
		float restTime = animeTime;				// アニメーション残り時間を締める変数
		float startTime = Time.time;				// アニメーションの起動時間を格納する変数
		Vector3 fromPos = obj.transform.localPosition;	// 移動量を取得する
		float fromAlpha = obj.GetComponent< UISprite >().alpha;
		
		// アニメーション終了まで実行
		while( restTime > 0 )
		{
			float duration = Mathf.Min( ( Time.time - startTime ), animeTime );	// アニメーション実行時間を取得(アニメーション時間を超えないように制限)
			// Position eases in quadratically, so halfway through the factor is 0.25. Alpha moves
			// linearly with elapsed time.
			float factor = duration * duration / ( animeTime * animeTime );	// アニメーション時間を補正
			Vector3 currentPos = fromPos + ( toVec - fromPos ) * factor;		// セットする移動量
			float currentAlpha = fromAlpha + ( toAlpha - fromAlpha ) * duration / animeTime;
			obj.transform.localPosition = currentPos;						// 移動量をセット
			obj.GetComponent< UISprite >().alpha = currentAlpha;
			restTime -= 0.033f;										// 残り時間を更新
			yield return 0;											// ループ待機
		}
		// 位置ズレを防ぐために、最終的な移動量を保持
		obj.GetComponent< UISprite >().alpha = toAlpha;
		obj.transform.localPosition = toVec;

		yield return 0;
	}

	// 縮小アニメーションをリクエストする処理
	void RequestShrinkAnime( GameObject mainObj, GameObject frameObj0, GameObject frameObj1, float animeTime, float shrinkFactor )
	{
		// 縮小アニメーションを回す
		UISprite frameSpr = mainObj.GetComponent<UISprite>();
		// The target is computed from mainObj's scale but requested only for the two frames. With
		// a scale of 1 and factor 0.8, the frames shrink to 0.8.
		Vector3 shrinkTarget = frameSpr.transform.localScale;
		Vector3 shrinkScale = new Vector3( shrinkTarget.x * shrinkFactor, shrinkTarget.y * shrinkFactor, shrinkTarget.z );
		UIAnimeRequestParamVector paramScaleZero = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, animeTime, shrinkScale );
		
		UIAnimeManager.Instance.RequestAnime( frameObj0, paramScaleZero );
		UIAnimeManager.Instance.RequestAnime( frameObj1, paramScaleZero );
	}

	// 拡大アニメーションをリクエストする処理
	void RequestExtendAnime( GameObject mainObj, GameObject frameObj0, GameObject frameObj1, GameObject shadowObj, float animeTime, float shrinkFactor, int PosX, int PosY )
	{
		// 拡大アニメーションを回す
		if (shrinkFactor != 0) {
			// With a scale of 1 and factor 0.8, mainObj jumps to 0.8 and then grows to 1.25
			// together with both frames. A factor of 0 skips the whole animation.
			Vector3 extendScale = mainObj.transform.localScale;
			Vector3 extendOrg = new Vector3( extendScale.x / shrinkFactor, extendScale.y / shrinkFactor, extendScale.z );
			mainObj.transform.localScale = new Vector3( extendScale.x * shrinkFactor, extendScale.y * shrinkFactor, extendScale.z );
			UIAnimeRequestParamVector paramScaleOrg = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, animeTime, extendOrg );

			UIAnimeManager.Instance.RequestAnime( mainObj, paramScaleOrg );
			UIAnimeManager.Instance.RequestAnime( frameObj0, paramScaleOrg );
			UIAnimeManager.Instance.RequestAnime( frameObj1, paramScaleOrg );

			UIAnimeRequestParamFloat paramFadeIn = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, animeTime, 1.0f );
			UIAnimeManager.Instance.RequestAnime( mainObj, paramFadeIn );
			UIAnimeManager.Instance.RequestAnime( shadowObj, paramFadeIn );
			
			// 枠を属性色に変える
			Color extendColor = GetAttrColor();
			// The attribute-color animation on the frames carries the FinishEnemyStillIn callback
			// that ends the entrance.
			UIAnimeRequestParamColor paramColorOrg = new UIAnimeRequestParamColor( UIAnimeType.UAT_COLOR, animeTime, extendColor, this, "FinishEnemyStillIn" );
			UIAnimeManager.Instance.RequestAnime( frameObj0, paramColorOrg );
			UIAnimeManager.Instance.RequestAnime( frameObj1, paramColorOrg );

		
		}
	}
	
	public bool IsEnemyStillInAnime
	{
		get
		{
			return isEnemyStillInAnime;
		}
	}
	
	void FinishEnemyStillIn()
	{
		// Ends the entrance: clears the flag, resets the three animated transforms, adds the mesh
		// component, starts the name fade, and shows the gauge root that CreateZakoStill hid.
		isEnemyStillInAnime = false;
		
		animeFrame0.ResetTransform();
		animeFrame1.ResetTransform();
		animeMain.ResetTransform();
		
		EnemyStillMesh enemyStillMesh = enemySprite.AddComponent<EnemyStillMesh>();
		enemyStillMesh.Init(false);
		
		StartCoroutine( ShowName() );

		ShowGauge();
	}
	
	void ShowGauge()
	{
		uipartsRoot.SetActive(true);
	}

	// 敵スチルイン挙動
	IEnumerator EnemyStillIn( GameObject mainObj, GameObject frameObj0, GameObject frameObj1, GameObject shadowObj, int PosX, int PosY, int height )
	{
		// 開始
		isEnemyStillInAnime = true;
		
		// 0.25秒かけて斜め方向にスライド
		RequestSlideAnime( 0.25f, frameObj0, (int)( PosX +38 ) , (int)( PosY +38 - height / 2 ) ); // 右上
		// The two frames slide in from 38 units down-right and up-left of the still's center. For
		// feet y 396 and height 136, that is 38 units either side of y 464.
		RequestSlideAnime( 0.25f, frameObj1, (int)( PosX -38 ) , (int)( PosY -38 - height / 2 ) ); // 左下


		// Timeline: 0.25 s slide, 0.12 s shrink, then the appear effect and a 0.18 s grow and
		// fade-in. The coroutine ends without waiting for the last step.
		yield return new WaitForSeconds( 0.25f );
		
		// 0.12秒縮小
		RequestShrinkAnime( mainObj, frameObj0, frameObj1, 0.12f, 0.8f );

		yield return new WaitForSeconds( 0.12f );
		
		int effPosX = PosX;
		// PosY here is feet y plus height, so subtracting 1.5 heights gives the still's center:
		// 532 - 204 = 328 for feet y 396.
		int effPosY = PosY - height * 3 / 2;
		EffectRequestParam param = new EffectRequestParam(
			EffectID.EFF_APPEAR_ZAKO, effPosX, effPosY, 0,
			EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null );
		EffectManager.Instance.RequestEffect( param );
		// 0.18秒かけて拡大。
		RequestExtendAnime( mainObj, frameObj0, frameObj1, shadowObj, 0.18f, 0.8f, PosX, PosY );

		yield return 0;

	}

	/// <summary>
	/// 名前表示
	/// </summary>
	/// <returns>The name.</returns>
	IEnumerator ShowName()
	{
		// 表示
		UIAnimeRequestParamFloat paramFadeIn = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.2f, 1 );
		// Fades both name objects in over 0.2 s, holds them for 1.5 s, then fades them out over
		// 0.5 s. CreateName must already have created them.
		UIAnimeManager.Instance.RequestAnime( nameBaseObj, paramFadeIn );
		UIAnimeManager.Instance.RequestAnime( nameObj, paramFadeIn );
		
		// 1.5秒表示したままにする
		yield return new WaitForSeconds( 1.5f );
		
		// 非表示
		UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.5f, 0 );
		UIAnimeManager.Instance.RequestAnime( nameBaseObj, param );
		UIAnimeManager.Instance.RequestAnime( nameObj, param );
	}

	// UIパーツ作成
	// ━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━
	// - HPゲージ - ここから - ━━━━━━━━━━━━
	/// <summary>
	/// HPゲージを生成する
	/// </summary>
	/// <param name="parentObj">親ゲームオブジェクト</param>
	/// <param name="rect">幅・高さ</param>
	/// <returns>UILayout</returns>
	UILayoutBase CreateHpGauge( GameObject parentObj, UILayer lyr, RECTS16 rect, bool isBoss = false )
	{
		UILayoutGauge layoutBase = new UILayoutGauge( lyr, "btl_prt_hpbar_e_01", "btl_prt_hpbar_e",
			rect.x, rect.y, rect.w, rect.h );
		layoutBase.uiPivot = UIWidget.Pivot.TopLeft;

		// The created gauge becomes the global anchor for this enemy's UI roots.
		gauge = UIManager.Instance.CreateGauge( layoutBase, null, UISprite.Type.Sliced, false, true, isBoss, true);
		// Both roots move under the gauge's UI parent, and uipartsRoot goes to the gauge's
		// position, so the gauge rectangle's corner becomes the roots' origin.
		uiAllRoot.transform.parent = gauge.transform.parent;
		uipartsRoot.transform.parent = gauge.transform.parent;
		uipartsRoot.transform.localPosition = gauge.transform.localPosition;
		uipartsRoot.transform.localScale = Vector3.one;
		uiAllRoot.transform.localPosition = Vector3.zero;
		uiAllRoot.transform.localScale = Vector3.one;
		
		//色の指定
		UIManager.SetGaugeColor( gauge, enemyHpColor[ ( int )unitEnemy.attribute ] );

		UIManager.RelateParentChild( uiAllRoot, uipartsRoot, false );
		// The gauge is placed under parentObj, which every builder passes as uipartsRoot.
		UIManager.RelateParentChild( parentObj, gauge, false );

		hpGauge = gauge.GetComponent< UISlider >();

		BattleHpGauge hpGaugeScript = gauge.AddComponent<BattleHpGauge>();
		// The gauge script starts full at 1.0 and is handed to the unit, which updates it from
		// then on.
		hpGaugeScript.Init(hpGauge, 1.0f);

		unitEnemy.SetHpGaugeScript(hpGaugeScript);
		
		return layoutBase;
	}
	// - HPゲージ - ここまで - ━━━━━━━━━━━━
	// ━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━━
	
	// 属性ロゴを作る処理
	void CreateAttrMark( GameObject parentObj, UILayer lyr, RECTS16 rect )
	{
		// The sprite name carries the attribute number as two digits: attribute 1 gives the suffix
		// 01.
		string fileName = string.Format( "com_mrk_circle_{0:00}", ( int )unitEnemy.attribute );
		
		UILayoutSprite uiAttributeIcon = new UILayoutSprite( lyr, fileName, ( int )rect.x, ( int )rect.y, ( int )rect.w, ( int )rect.h, true );
		uiAttributeIcon.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject attrIconObj = UIManager.Instance.CreateSprite( uiAttributeIcon, null );
		// attrSprite is kept for AdjustUiPartsRootScale and SetVisibleUIParts.
		attrSprite = attrIconObj.GetComponent< UISprite >();
		
		UIManager.RelateParentChild( parentObj, attrIconObj, false );
	}
	
	// 状態異常を表示する状態マークを作る処理
	void CreateStatusMark( GameObject parentObj, UILayer lyr, RECTS16 rect )
	{
		string fileName = "btl_mrk_ticket_e_00";
		int width = 30;
		
		// The additive atlas is looked up from the battle atlas so that each icon can get an
		// additive twin in the same spot.
		UIAtlas nowAtlas = AtlasManager.Instance.GetAtlas( SceneType.ST_BATTLE );
		UIAtlas addAtlas = AtlasManager.Instance.GetAdditiveAtlas( nowAtlas );

		for( int i = 0; i < statusSprite.Length; ++i )
		{
			// Icon i sits 30 units right of icon i - 1: from rect.x 118, the icons land at 118,
			// 148, 178 and 208. All start hidden.
			UILayoutSprite statusIcon = new UILayoutSprite( lyr, fileName, ( int )rect.x + (width * i), ( int )rect.y, ( int )rect.w, ( int )rect.h , false);
			statusIcon.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject statusIconObj = UIManager.Instance.CreateSprite( statusIcon, null );
			statusSprite[ i ] = statusIconObj.GetComponent< UISprite >();
			statusSprite[ i ].gameObject.SetActive( false );
			
			UIManager.RelateParentChild( parentObj, statusIconObj, false );
			
			
			// The same layout is reused with the additive atlas. The twin keeps alpha 0 until
			// Update copies a sprite name into it and blinks it.
			statusIcon.uiAtlas = addAtlas;
			
			GameObject addStatusObj = UIManager.Instance.CreateSprite(statusIcon, null );
			additiveSprites[i] = addStatusObj.GetComponent<UISprite>();

			UIManager.RelateParentChild( parentObj, addStatusObj, false );

			additiveSprites[i].alpha = 0;

		}  
		
	}

	// ターンラベル作る処理
	void CreateAttackTurnLabel( GameObject parentObj, UILayer lyrUI , int dPosX , int dPosY )
	{
		// 攻撃までのターン表示
		
		// ターン数置き換えを行う
		string strRestAttackTurn = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.BATTLE_REST_ATTACK_TURN ),
		                                 unitEnemy.attackTurn.ToString() );

		// The message is formatted with the unit's attackTurn. All three labels share this text
		// and position and start hidden until Update rewrites and moves them.
		UILayoutLabel uiTurnLabel = new UILayoutLabel( lyrUI, strRestAttackTurn, 18, dPosX, dPosY, UILabelEffect.OUTLINE, Color.black );
		uiTurnLabel.uiPivot = UIWidget.Pivot.TopLeft;

		for( int i=0; i<attackTurnLbl.Length; ++i )
		{
			GameObject attackTurnLabelObj = UIManager.Instance.CreateLabel( uiTurnLabel, null );
			attackTurnLbl[i] = attackTurnLabelObj.GetComponent< UILabel >();
			attackTurnLbl[ i ].gameObject.SetActive( false );
			attackTurnLbl[ i ].effectColor = Color.white;

			UIManager.RelateParentChild( parentObj, attackTurnLabelObj, false );
		}


		// 復活文言
		string strReanimate = SysMsgManager.GetMsg( E_SYS_MSG.BATTLE_UI_REANIMATE_STR );
		
		// The revival label starts at the same spot as the turn labels and stays hidden until
		// Update shows and moves it.
		UILayoutLabel uiTurnReanimateLabel = new UILayoutLabel( lyrUI, strReanimate, 18, dPosX, dPosY, UILabelEffect.OUTLINE, Color.black );
		uiTurnReanimateLabel.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject attackReanimateTurnLabelObj = UIManager.Instance.CreateLabel( uiTurnReanimateLabel, null );
		ReanimateLbl = attackReanimateTurnLabelObj.GetComponent< UILabel >();
		ReanimateLbl.gameObject.SetActive( false );
		ReanimateLbl.effectColor = Color.white;
		
		UIManager.RelateParentChild( parentObj, attackReanimateTurnLabelObj, false );

		// Reads bossAtlas.partsSprites[0], so bossAtlas must be set with at least one part. Update
		// swaps in each destroyed part's icon.
		string partsSpriteName = bossAtlas.partsSprites[ 0 ].partsIconName;
		int width = 30;
		
		for( int i = 0; i < ReanimatePartsSprite.Length; ++i )
		{
			// The icons are placed 30 units apart at 28 by 28 and start hidden.
			UILayoutSprite partsIcon = new UILayoutSprite( lyrUI, partsSpriteName, ( int )dPosX + ( width * i ), ( int )dPosY, 28, 28 , false);
			partsIcon.uiPivot = UIWidget.Pivot.TopLeft;
			partsIcon.uiAtlas = bossAtlas.uiAtlas;
			GameObject statusIconObj = UIManager.Instance.CreateSprite( partsIcon, null );
			ReanimatePartsSprite[ i ] = statusIconObj.GetComponent< UISprite >();
			ReanimatePartsSprite[ i ].gameObject.SetActive( false );
			ReanimatePartsSprite[ i ].atlas = bossAtlas.uiAtlas;
			
			UIManager.RelateParentChild( parentObj, statusIconObj, false );
			
		}
		
	}
		
	// ダメージ表示作る処理
	void CreateDamageLabel( GameObject parentObj, UILayer lyrUI , int posx , int posy)
	{
		// The main counter is registered with SetDamageLabel. The four below are added with
		// AddSubDamageLabel.
		UILayoutCounterLabel uiDmg = new UILayoutCounterLabel( lyrUI, -1, 32, false, true, posx, posy, UILabelEffect.OUTLINE, Color.black );
		uiDmg.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject dmgLabelObject = UIManager.Instance.CreateCounterLabel( uiDmg );
		dmgLabelObject.name = "damageLabel";
		unitEnemy.SetDamageLabel( dmgLabelObject.GetComponent< UICountNumber >() );
		UIManager.RelateParentChild( parentObj, dmgLabelObject, false );


		// Adds four more counters at +50, -50, +100 and -100 from posx, registered in that order.
		bool alternativeSystemCount = true;

		if( alternativeSystemCount == true ){

			// ━━━━━━ 右
			{
				int life = posx + (int) (50);
				UILayoutCounterLabel uiDmg2 = new UILayoutCounterLabel( lyrUI, -1, 32, false, true, life, posy, UILabelEffect.OUTLINE, Color.black );
				uiDmg2.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject dmgLabelObject2 = UIManager.Instance.CreateCounterLabel( uiDmg2 );
				dmgLabelObject2.name = "damageLabel";

				unitEnemy.AddSubDamageLabel( dmgLabelObject2.GetComponent< UICountNumber >() );

				UIManager.RelateParentChild( parentObj, dmgLabelObject2, false );

			}

			// ━━━━━━ 左
			{
				int life = posx - (int) (50);
				UILayoutCounterLabel uiDmg2 = new UILayoutCounterLabel( lyrUI, -1, 32, false, true, life, posy, UILabelEffect.OUTLINE, Color.black );
				uiDmg2.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject dmgLabelObject2 = UIManager.Instance.CreateCounterLabel( uiDmg2 );
				dmgLabelObject2.name = "damageLabel";
				unitEnemy.AddSubDamageLabel( dmgLabelObject2.GetComponent< UICountNumber >() );
				UIManager.RelateParentChild( parentObj, dmgLabelObject2, false );
			}
		
			// ━━━━━━ 右#2
			{
				int life = posx + (int) (100);
				UILayoutCounterLabel uiDmg2 = new UILayoutCounterLabel( lyrUI, -1, 32, false, true, life, posy, UILabelEffect.OUTLINE, Color.black );
				uiDmg2.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject dmgLabelObject2 = UIManager.Instance.CreateCounterLabel( uiDmg2 );
				dmgLabelObject2.name = "damageLabel";
				unitEnemy.AddSubDamageLabel( dmgLabelObject2.GetComponent< UICountNumber >() );
				UIManager.RelateParentChild( parentObj, dmgLabelObject2, false );
			}
		
			// ━━━━━━ 左#2
			{
				int life = posx - (int) (100);
				UILayoutCounterLabel uiDmg2 = new UILayoutCounterLabel( lyrUI, -1, 32, false, true, life, posy, UILabelEffect.OUTLINE, Color.black );
				uiDmg2.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject dmgLabelObject2 = UIManager.Instance.CreateCounterLabel( uiDmg2 );
				dmgLabelObject2.name = "damageLabel";
				unitEnemy.AddSubDamageLabel( dmgLabelObject2.GetComponent< UICountNumber >() );
				UIManager.RelateParentChild( parentObj, dmgLabelObject2, false );
			}
		}
		// ━━━━━
	}

	/// <summary>
	/// Builds three pairs of sprites 30 units apart. In each pair the second sprite is shifted 8
	/// units in both directions, and both are 8 units smaller than rect and start at alpha 0.
	/// </summary>
	void CreatePiyoriSprite( GameObject parentObj, UILayer lyrUI, RECTS16 rect	)
	{
		int width = 30;
		
		for( int i = 0; i < _panicSprite.GetLength( 0 ); ++i )
		{
			UILayoutSprite stunIcon = new UILayoutSprite( lyrUI, "btl_mrk_yasumi", ( int )rect.x + ( width * i ), ( int )rect.y, ( int )rect.w - 8, ( int )rect.h - 8 , false);
			stunIcon.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject stunIconObj = UIManager.Instance.CreateSprite( stunIcon, null );
			stunIconObj.name = "PanicSprite0";
			UIManager.RelateParentChild( parentObj, stunIconObj, false );
			_panicSprite[i][0] = stunIconObj.GetComponent< UISprite >();
			_panicSprite[i][0].alpha = 0;
			
			UILayoutSprite blackIcon = new UILayoutSprite( lyrUI, "btl_mrk_yasumi", ( int )rect.x + 8 + ( width * i ), ( int )rect.y + 8, ( int )rect.w - 8, ( int )rect.h - 8 , false );
			blackIcon.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject blackIconObj = UIManager.Instance.CreateSprite( blackIcon, null );
			blackIconObj.name = "PanicSprite1";
			UIManager.RelateParentChild( parentObj, blackIconObj, false );
			_panicSprite[i][1] = blackIconObj.GetComponent< UISprite >();
			_panicSprite[i][1].alpha = 0;
		}
		
		// The unit receives the slot that panicSprite selects for the current nDataCount.
		unitEnemy.SetPanicSprite( panicSprite );

	}

	// 敵が攻撃した時の立ち絵演出をリクエストする処理
	public void RequestEnemyAttackEff()
	{
		// For a boss part, the flash goes to the boss body's enemySprite, found through the body's
		// own manager, so a part's attack flashes the whole boss.
		isPlayingEnemyAttackEffect = true;
		GameObject spriteObj = enemySprite;
		if( unitEnemy.unitType == UnitBase.UnitType.UT_BOSS_P )
		{
			// オニパーツユニット情報を生成
			UnitBossParts bossPartsData = ( UnitBossParts )unitEnemy;
			EnemyStillManager bossBodyStillMgr = bossPartsData.BossBody.gameObject.GetComponent< EnemyStillManager >();
			spriteObj = bossBodyStillMgr.EnemySprite;
		}
		// Every UISprite under the root gets its own blink coroutine, including the part sprites
		// under the boss body.
		UISprite[] objSprite = spriteObj.GetComponentsInChildren< UISprite >();
		foreach(UISprite enemyAttackEffSprite in objSprite)
		{
			StartCoroutine( EnemyAttackEff( enemyAttackEffSprite.gameObject ) );
		}
	}
	
	public bool IsPlayingEnemyAttackEffect()
	{
		return isPlayingEnemyAttackEffect;
	}

	// 敵が攻撃した時の立ち絵演出する処理
	IEnumerator EnemyAttackEff( GameObject obj )
	{
		// Three gray flashes, each 0.125 s out and 0.125 s back, take 0.75 s. The color read at
		// the start is the one restored.
		UIAnimeManager anmMgr = UIAnimeManager.Instance;
		float animeTime = 0.125f;
		Color BlinkM = Color.gray;
		Color BlinkL = obj.GetComponent< UISprite >().color;

		// 1回目明るい色に変える
		UIAnimeRequestParamColor param = new UIAnimeRequestParamColor( UIAnimeType.UAT_COLOR, animeTime, BlinkM );
		anmMgr.RequestAnime( obj, param );
		
		yield return new WaitForSeconds( animeTime );
		
		// 1回目明るい色から戻す
		param = new UIAnimeRequestParamColor( UIAnimeType.UAT_COLOR, animeTime, BlinkL );
		anmMgr.RequestAnime( obj, param );
		
		yield return new WaitForSeconds( animeTime );
		
		// 2回目明るい色に変える
		param = new UIAnimeRequestParamColor( UIAnimeType.UAT_COLOR, animeTime, BlinkM );
		anmMgr.RequestAnime( obj, param );
		
		yield return new WaitForSeconds( animeTime );
		
		// 2回目明るい色から戻す
		param = new UIAnimeRequestParamColor( UIAnimeType.UAT_COLOR, animeTime, BlinkL );
		anmMgr.RequestAnime( obj, param );
		
		yield return new WaitForSeconds( animeTime );
		
		// 3回目明るい色に変える
		param = new UIAnimeRequestParamColor( UIAnimeType.UAT_COLOR, animeTime, BlinkM );
		anmMgr.RequestAnime( obj, param );
		
		yield return new WaitForSeconds( animeTime );
		
		// 3回目明るい色から戻す(最後は演出が残らないように明示的に色を戻す)
		param = new UIAnimeRequestParamColor( UIAnimeType.UAT_COLOR, animeTime, BlinkL, this, "FinishEnemyAtkEff");
		anmMgr.RequestAnime( obj, param );
	}
	
	/// <summary>
	/// Named as the callback on the last color request of each blink coroutine.
	/// </summary>
	void FinishEnemyAtkEff()
	{
		isPlayingEnemyAttackEffect = false;
	}

	/// <summary>
	/// Update Hps the gauge.
	/// </summary>
	public EnemyDeadState UpdateHpGauge( ref DropDataList.DropData dropData, int battleCount, QuestData questData)
	{
		// dropData is cleared first and set only when a defeat is recorded.
		dropData = null;
		EnemyDeadState state = EnemyDeadState.ALIVE;
		// isDead prevents a second report for a unit already handled. A part that takes the
		// revival branch does not set it.
		if( enemyObject != null && !unitEnemy.isDead)
		{
			if( !unitEnemy.IsAlive() )
			{
				// 倒したのでターゲットクリア
				DeckManager.Instance.InvalidateEnemyTarget( unitEnemy.enemyIndex );

				switch( unitEnemy.unitType )
				{
				// オニパーツの場合
				case UnitBase.UnitType.UT_BOSS_P:
					{
						// オニパーツユニット情報を生成
						UnitBossParts bossPartsData = ( UnitBossParts )unitEnemy;

						// 倒されると破壊されたオニパーツに追加
						if( bossPartsData.breakTurn < 0 )	// 全滅により倒されるオニパーツ対応
						{
							// A part with reviveTurn above 0 is marked broken, its UI is hidden,
							// and DEAD is returned. Otherwise the part is destroyed, flagged dead,
							// plays its effect on uipartsRoot, and BREAK is returned.
							if( bossPartsData.reviveTurn > 0 )
							{
								bossPartsData.SetBreak();
								
								SetVisibleUIParts( false );
								
								state = EnemyDeadState.DEAD;
							}
							else
							{
								bossPartsData.DestroyParts();

								// 倒したフラグを立てる
								unitEnemy.isDead = true;
								// 倒された時の演出を行う
								unitEnemy.DeadEffect( enemyObject, uipartsRoot, uiDmgRoot );
								state = EnemyDeadState.BREAK;
							}
							
							// シナリオ用にオニが倒された事を記録する
							dropData = questData.SetDefeatEnemyIdx( battleCount, bossPartsData.partsIndex, true );
						}
						// A dead part with breakTurn of 0 or more falls through here and is
						// reported as ALIVE.
						break;
					}
				// Regular enemies and the boss body play the death effect on uiAllRoot and add one
				// to the controller's defeat count.
				default:
					{
						// 倒したフラグを立てる
						unitEnemy.isDead = true;
						// 倒された時の演出を行う
						unitEnemy.DeadEffect( enemyObject, uiAllRoot, uiDmgRoot );

						// シナリオ用にオニが倒された事を記録する
						dropData = questData.SetDefeatEnemyIdx( battleCount, unitEnemy.enemyIndex, false );
						state = EnemyDeadState.DEAD;
						m_btlCtrl.AddDefeatNum();

						break;
					}
				}
			}

		}

		return state;

	}

	public void SetDeadEffect()
	{
		// Only boss parts react: the unit is flagged dead, plays its effect on its own roots, and
		// has its lock-on target cleared.
		if( unitEnemy.unitType == UnitBase.UnitType.UT_BOSS_P)
		{
			// 倒したフラグを立てる
			unitEnemy.isDead = true;
			// 倒された時の演出を行う
			unitEnemy.DeadEffect( enemyObject, uipartsRoot, uiDmgRoot );
			
			DeckManager.Instance.InvalidateEnemyTarget( unitEnemy.enemyIndex );
		}

	}

	// 破棄
	public void OnFinalize()
	{
		// Each root is destroyed and its field nulled, so UpdateEnemyAtkTurn and UpdateHpGauge do
		// nothing afterwards.
		Destroy( enemyObject );
		enemyObject = null;
		Destroy( enemySprite );
		enemySprite = null;
		Destroy( uipartsRoot );
		uipartsRoot = null;
		Destroy( uiAllRoot );
		uiAllRoot = null;
	}

	/// <summary>
	/// ボスパーツ管理の初期化処理
	/// </summary>
	public void InitializeBossPartsCtrl()
	{
		// ボスかどうかで処理を分ける
		if( ( unitEnemy ).unitType == UnitBase.UnitType.UT_BOSS )
		{
			// Only a boss body sets up its parts manager.
			UnitBoss uBoss = (UnitBoss)unitEnemy;

			if( uBoss != null )
			{
				uBoss.InitializeBossPartsManager();
			}
		}
	}
	
	// デストロイドパーツに追加されたオニパーツの破壊順に並び替える
	private static int compareDestroyedParts(UnitBossParts a, UnitBossParts b)
	{
		// 破壊ターン順
		if( a.breakTurn > b.breakTurn )
		{
			// Sorts by breakTurn ascending, then by partsIndex. Parts written as (breakTurn,
			// partsIndex) (3,1), (2,0) and (3,0) sort to (2,0), (3,0), (3,1).
			return 1;
		}
		else if( b.breakTurn > a.breakTurn )
		{
			return -1;
		}
		else
		{
			if( a.partsIndex > b.partsIndex )
			{
				return 1;
			}
			else if( b.partsIndex > a.partsIndex )
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}

	// オニパーツの分割画像をセットする
	private void CreateBossPartsSprite( UILayer lyrBody, GameObject parentObj, GameObject body, RECTS16 rect , UnitEnemy[] enemys )
	{
		// Builds one root per atlas part under the body root, fills each with the part's split
		// sprites, adds the aura sprites, and then reassigns every depth in priority order.
		GameObject[] partsObj = new GameObject[bossAtlas.PartsNum];

		// プライオリティ管理用LIST
		SortedList< int , UISprite > spritePriority = new SortedList< int , UISprite >();

		// 本体のプライオリティ
		UISprite bodySprite = body.GetComponent< UISprite >();
		
		// The body is registered at priority 100. After the final depth pass, sprites with a lower
		// priority are drawn behind it and those with a higher priority in front.
		int bodyPriority = 100;
		// リストに登録
		spritePriority.Add( bodyPriority, bodySprite );
		
		// オニパーツ設定
		for( int n = 0; n < bossAtlas.PartsNum; ++n )
		{
			Debug.Log (bossAtlas.partsSprites[n].partsIconName);
			// オニパーツ親子管理ルートオブジェクト作成
			partsObj[ n ] = new GameObject( "BossPartsRoot" + n.ToString() );
			
			UIManager.RelateParentChild( parentObj, partsObj[ n ], false );
			
			partsObj[ n ].transform.localPosition = Vector3.zero;
			partsObj[ n ].transform.localScale = Vector3.one;

			// オニパーツ分割画像データ作成
			List< BossAtlas.BodyParts > data = bossAtlas.partsSprites[ n ].partsBodySpritesInfo;
			BossPartsCtrl[] bossPartsBodyObject = new BossPartsCtrl[ data.Count ];

			// 分割画像分繰り返す
			for( int j = 0; j < data.Count; ++j )
			{
				// クラス生成
				bossPartsBodyObject[ j ] = new BossPartsCtrl();

				// 分割画像をオニパーツに登録
				UnitBossParts partsData = ( UnitBossParts )( ( n + 1 < enemys.Length ) ? enemys[ n + 1 ] : null );

				// 撃破状態と撃破されてない状態の画像で出し分ける
				string spriteName = (partsData != null && partsData.breakTurn > 0) ? data[ j ].breakPartsName : data[ j ].partsName;

				// Part n belongs to enemys[n + 1]. A part whose breakTurn is positive starts on
				// its broken image, and a part with no unit uses the normal image.
				UILayoutSprite bodyPartsSprite =
					new UILayoutSprite( lyrBody, spriteName, ( int )data[ j ].putPos.x, ( int )data[ j ].putPos.y, ( int )data[ j ].putPos.w, ( int )data[ j ].putPos.h , false);
				bodyPartsSprite.uiPivot = UIWidget.Pivot.TopLeft;
				bodyPartsSprite.uiAtlas = bossAtlas.uiAtlas;
				GameObject bodyPartsSpriteObj = UIManager.Instance.CreateSprite( bodyPartsSprite, null );
				bodyPartsSpriteObj.name = "BossParts" + n.ToString() + "_" + j.ToString();
				bossPartsBodyObject[ j ].uiSprite = bodyPartsSpriteObj.GetComponent< UISprite >();
				// 情報登録
				bossPartsBodyObject[ j ].partsSpriteName = data[ j ].partsName;
				bossPartsBodyObject[ j ].breakSpriteName = data[ j ].breakPartsName;
				// The part's center is its top-left corner plus half its size, in layout
				// coordinates.
				float spriteCenterX = ( int )data[ j ].putPos.x + ( int )data[ j ].putPos.w / 2;
				float spriteCenterY = ( int )data[ j ].putPos.y + ( int )data[ j ].putPos.h / 2;
				// A clashing priority is raised one step at a time until it is free: with 100 and
				// 101 taken, a request for 100 gets 102. The BodyParts entry itself keeps the
				// raised value.
				bossPartsBodyObject[ j ].spritePosition = new Vector2( spriteCenterX, spriteCenterY );
				
				// 被ったプライオリティだったときの処理
				while( spritePriority.ContainsKey( data[ j ].priority ) )
				{
					// 別の被ってないプライオリティを探す
					++data[ j ].priority;
				}

				// リストに登録
				spritePriority.Add( data[ j ].priority, bodyPartsSpriteObj.GetComponent< UISprite >() );

				// 親子管理
				UIManager.RelateParentChild( partsObj[ n ], bodyPartsSpriteObj, false );
			}

			// エフェクト位置
			int centerX = rect.x + rect.w / 2;
			// Every part shares the body's center and bottom as its effect positions.
			int centerY = rect.y + rect.h / 2;
			int bottomY = rect.y + rect.h;
			
			Vector3 enemyPos01 = new Vector3( centerX, centerY , 0 );
			Vector3 enemyPos02 = new Vector3( centerX, bottomY, 0);
			
			// １を足して参照先配列がずれないように調整
			int unitIndex = n + 1;
			// A part without a matching unit gets sprites but no effect position or BossPartsCtrl
			// array.
			if( unitIndex < enemys.Length )
			{
				BattleUIAttackEffect atkEffect = enemys[ unitIndex ].gameObject.AddComponent< BattleUIAttackEffect >();
				atkEffect.Init( enemyPos01 );
				enemys[ unitIndex ].SetEnemyPosition( enemyPos01, atkEffect, enemyPos02 );
				// ボスパーツユニット情報を生成
				UnitBossParts bossPartsData = ( UnitBossParts )enemys[ unitIndex ];
				// 情報登録
				bossPartsData.SetPartsObjects( bossPartsBodyObject );
			}
		}
		
		// オーラ用
		BossAtlas.PartsSprite data2 = bossAtlas.AuraSprite;
		
		// Aura sprites join the same priority list but are not attached to any unit.
		if( data2 != null )
		{
			// 親子管理ルートオブジェクト作成
			GameObject partsObj2 = new GameObject( "BossAuraRoot" );
			
			UIManager.RelateParentChild( parentObj, partsObj2, false );
			
			partsObj2.transform.localPosition = Vector3.zero;
			partsObj2.transform.localScale = Vector3.one;

			// 分割画像分繰り返す
			List< BossAtlas.BodyParts > dataBody = data2.partsBodySpritesInfo;

			for( int j = 0; j < dataBody.Count; ++j )
			{
				string spriteName = dataBody[ j ].partsName;

				UILayoutSprite bodyPartsSprite2 = new UILayoutSprite(lyrBody, spriteName, (int)dataBody[j].putPos.x, (int)dataBody[j].putPos.y, (int)dataBody[j].putPos.w, (int)dataBody[j].putPos.h , false);
				bodyPartsSprite2.uiPivot = UIWidget.Pivot.TopLeft;
				bodyPartsSprite2.uiAtlas = bossAtlas.uiAtlas;

				GameObject bodyPartsSpriteObj = UIManager.Instance.CreateSprite(bodyPartsSprite2, null);
				bodyPartsSpriteObj.name = "BossAura" + j.ToString();
				UISprite twinSprite = bodyPartsSpriteObj.GetComponent<UISprite>();

				// 被ったプライオリティだったときの処理
				while( spritePriority.ContainsKey( dataBody[ j ].priority ) )
				{
					// 別の被ってないプライオリティを探す
					++dataBody[ j ].priority;
				}

				// リストに登録
				spritePriority.Add( dataBody[ j ].priority, twinSprite );

				// 親子管理
				UIManager.RelateParentChild( partsObj2, bodyPartsSpriteObj, false );
			}
		}


		// 本体スプライトのデプスを基準にプライオリティ順でデプスを振り直す
		int repDepth = bodySprite.depth;
		// bodyPriorityに対するindex番号＝bodySpriteの地点を探す
		var index = spritePriority.IndexOfKey ( bodyPriority );
		// Depths are renumbered around the body: the sprite at sorted index k gets bodyDepth -
		// (bodyIndex - k). With keys 50, 100 and 120 and a body depth of 10, they get 9, 10 and
		// 11.
		int n2 = 0;
		foreach ( KeyValuePair<int , UISprite > entry in spritePriority )
		{
			// そのスプライトのデプス設定
			UISprite sprite = entry.Value;
			sprite.depth = repDepth - ( index - n2 );
			
			++n2;
		}


	}


	/// <summary>
	/// オニパーツ用立ち絵設置処理
	/// </summary>
	private void CreateBossPartsStill()
	{
		// 各レイヤー設定
		UILayer lyrBody = UILayer.LAYER_FRONT;
		
		// 敵の論理番号
		int identify = unitEnemy.identify;

		// 敵情報から敵の表示位置などを取得する処理
		FArrayOniBossPartsData oniBossPartsInfo = DataManager.GetArrayOniBossParts();
		
		// The part's marker rectangle from the parts table gives both the collision box and the
		// anchor for its UI.
		RECTS16 markerPos = new RECTS16( oniBossPartsInfo.GetMarkerPosX( identify ), oniBossPartsInfo.GetMarkerPosY( identify ),
		                                 ( short )oniBossPartsInfo.GetMarkerSizeX( identify ), ( short )oniBossPartsInfo.GetMarkerSizeY( identify ) );

		string fileName = "BosPanelRoot";
		enemyObject = new GameObject( fileName );
		
		UnitBossParts bossPartsData = ( UnitBossParts )unitEnemy;

		// A partsIndex outside the atlas's part count falls back to 0. The value is used only for
		// the object name and the interact slot.
		int partsNum = bossPartsData.partsIndex;
		if( partsNum >= bossAtlas.PartsNum )
		{
			partsNum = 0;
		}
		
		// オニパーツの当たり判定(受け皿)生成
		UILayoutCollisionBox striteOni = new UILayoutCollisionBox( UILayer.LAYER_REAR, markerPos.x, markerPos.y, markerPos.w, markerPos.h );
		striteOni.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject battleEnemyNameObject = UIManager.Instance.CreateCollisionBox( striteOni, null );
		lockonWidget = battleEnemyNameObject.GetComponent< UIWidget >();

		layoutPosition = new Vector2( markerPos.x + markerPos.w / 2, markerPos.y + markerPos.h / 2 );

		
		battleEnemyNameObject.name = "BossPanel" + partsNum.ToString();
		
		enemyObject.transform.parent = battleEnemyNameObject.transform.parent;
		enemyObject.transform.localPosition = Vector3.zero;
		enemyObject.transform.localScale = Vector3.one;

		UIManager.RelateParentChild( enemyObject, battleEnemyNameObject, false );
		
		// px is the marker's left edge and py its vertical middle.
		int px = markerPos.x;
		int py = markerPos.y + markerPos.h / 2;

		int width = 80;


		// 親UIルートを作る
		// HPゲージや他のパーツの親
		// オブジェクト作成
		uipartsRoot = new GameObject( "EnemyUIRoot" );
		uiAllRoot = new GameObject( "EnemyAllUIRoot" );

		// dameRoot追加
		UILayoutCollisionBox uiColliderDmgRootLayout = new UILayoutCollisionBox(lyrBody, 0, 0, 1, 1);
		uiDmgRoot = UIManager.Instance.CreateCollisionBox( uiColliderDmgRootLayout, null );
		uiDmgRoot.name = "EnemyDamageRoot";
		uiDmgRoot.transform.localPosition = Vector3.zero;
		uiDmgRoot.transform.localScale = Vector3.one;
		
		// 親子関係に設定
		UIManager.RelateParentChild( uiAllRoot, uipartsRoot, false );


		// 子UIオブジェクト作成
		// ゲージサイズ
		int gaugeWidth = 28;
		int gaugeHeight = 28;
		
		// The gauge x is px + 14 - 13 = px + 1, its y is py - 9, and its width is 80.
		RECTS16 gaugeRect = new RECTS16( (short)( px + gaugeWidth / 2 - 13 ), (short)( py -9 ), (short)width, (short)28 );
		CreateHpGauge( uipartsRoot, lyrBody, gaugeRect, false );
		
		// 属性マーク作成
		RECTS16 attrRect = new RECTS16( (short)(px + 1), (short)(py - gaugeHeight / 2 + 5), (short)gaugeWidth, (short)gaugeHeight );
		CreateAttrMark( uipartsRoot, lyrBody, attrRect );
		
		// 状態異常マーク作成
		short xPos = (short)( px + 23 );
		short yPos = (short)( py - 29 );
		RECTS16 statusRect = new RECTS16( xPos, yPos, ( short )28, ( short )28 );
		CreateStatusMark( uipartsRoot, lyrBody, statusRect );

		// ダメージ表示ラベル作成
		int dmgLabelX = px;
		int dmgLabelY = py;
		CreateDamageLabel( uiDmgRoot, lyrBody, dmgLabelX, dmgLabelY );
		
		// 当たり判定にセットして設定する
		EnemyInteract enemyInteractSet = battleEnemyNameObject.AddComponent< EnemyInteract >();
		enemyInteractSet.Activate();
		// The slot is partsIndex + 1 because slot 0 is the boss body's.
		enemyInteractSet.enemySlot = partsNum + 1;
		unitEnemy.SetInteractScript( enemyInteractSet );
		
		UIManager.Instance.Put3DScene( enemyObject, striteOni );
		UIManager.Instance.Put3DScene( uipartsRoot, striteOni );
		UIManager.Instance.Put3DScene( uiAllRoot, striteOni );
		UIManager.RelateParentChild( uiAllRoot, uipartsRoot, false );
		
		GameObject panelLyr = CameraManager.Instance.Get3DPanelLayer( lyrBody );
		// uiAllRoot goes under the 3D panel for the front layer, taking uipartsRoot with it.
		uiAllRoot.transform.parent = panelLyr.transform;

		// 倒されている場合
		if( !unitEnemy.IsAlive() )
		{
			// 当たり判定停止
			unitEnemy.SetCollisionEnable( false );
			// ＵＩ非表示
			SetVisibleUIParts( false );
			// 既に死亡済みならスプライトを破棄する
			if( unitEnemy.isDead )
			{
				// A part that is already down when built starts with collision off and UI hidden.
				// Its sprites are removed only when isDead is also set.
				unitEnemy.DestroySprite( enemyObject, uipartsRoot, uiDmgRoot );
			}
		}
	}

	/// <summary>
	/// 三魂の立ち絵位置を返す
	/// </summary>
	/// <returns>三魂の立ち絵位置情報</returns>
	/// <param name="enemyIndex"> The enemy index.</param>
	Vector2 GetEnemyMitamaPosition( int enemyIndex )
	{
		// Returns the still's bottom-center point in layout coordinates for a given enemy count
		// and slot. An unlisted slot for a count leaves (0, 0), and a count outside 1 to 5 logs an
		// error and also returns (0, 0).
		Vector2 position = Vector2.zero;

		switch( enemyNum )
		{
		// 敵1匹
		case 1:
			{
				position.x = 270;
				position.y = 396;
				break;
			}
		// 敵2匹
		case 2:
		{
			// With two enemies, every slot other than 0 goes to the right-hand spot.
			switch( enemyIndex )
			{
			case 0:
				position.x = 170;
				position.y = 372;
				break;
			default:
				position.x = 370;
				position.y = 372;
				break;
			}
			break;
		}
		// 敵3匹
		case 3:
		{
			switch( enemyIndex )
			{
			case 0:
				position.x = 270;
				position.y = 372;
				break;
			case 1:
				position.x = 114;
				position.y = 372;
				break;
			case 2:
				position.x = 426;
				position.y = 372;
				break;
			}
			break;
		}
		// 敵4匹
		case 4:
		{
			switch( enemyIndex )
			{
			case 0:
				position.x = 200;
				position.y = 347;
				break;
			case 1:
				position.x = 339;
				position.y = 347;
				break;
			case 2:
				position.x = 71;
				position.y = 372;
				break;
			case 3:
				position.x = 469;
				position.y = 372;
				break;
			}
			break;
		}
		// 敵5匹
		case 5:
		{
			switch( enemyIndex )
			{
			case 0:
				position.x = 270;
				position.y = 372;
				break;
			case 1:
				position.x = 200;
				position.y = 347;
				break;
			case 2:
				position.x = 339;
				position.y = 347;
				break;
			case 3:
				position.x = 71;
				position.y = 372;
				break;
			case 4:
				position.x = 469;
				position.y = 372;
				break;
			}
			break;
		}
		default:
		{
			string errMsg = string.Format( "敵数の指定に誤りがあります -- eneNum :: {0} --", enemyNum );
			Debug.LogError( errMsg );
			break;
		}
		}

		return position;
	}

	/// <summary>
	/// 雑魚の立ち絵を作るメソッド用の位置情報を返すだけのメソッドです。基本的に手打ち。
	/// </summary>
	/// <returns>敵の位置情報</returns>
	/// <param name="enemyIndex">Enemy index.</param>
	Vector2 GetEnemyPosition(int enemyIndex)
	{
		// Same shape as the mitama table, with its own coordinates. Unknown slots return (0, 0),
		// and unknown counts log an error.
		Vector2 position = Vector2.zero;

		switch (enemyNum)
		{
		// 敵1匹
		case 1:
			{
				position.x = 270;
				position.y = 396;
				break;
			}
		case 2:

		{
			switch( enemyIndex )
			{
			case 0:
				position.x = 175;
				position.y = 376;	
				break;
			default:
				position.x = 365;
				position.y = 376;	
				break;
			}
			break;
		}
		case 3:
		{
			switch( enemyIndex )
			{
			case 0:
				position.x = 270;
				position.y = 376;	
				break;
			case 1:
				position.x = 115;
				position.y = 376;	
				break;
			case 2:
				position.x = 425;
				position.y = 376;	
				break;
			}
			break;
		}
		case 4:
		{
			switch( enemyIndex )
			{
			case 0:
				position.x = 200;
				position.y = 351;
				break;
			case 1:
				position.x = 340;
				position.y = 351;
				break;
			case 2:
				position.x = 115;
				position.y = 376;
				break;
			case 3:
				position.x = 425;
				position.y = 376;
				break;
			}
			break;
		}
		case 5:
		{
			switch( enemyIndex )
			{
			case 0:
				position.x = 270;
				position.y = 376;
				break;
			case 1:
				position.x = 170;
				position.y = 351;
				break;
			case 2:
				position.x = 370;
				position.y = 351;
				break;
			case 3:
					position.x = 115;
					position.y = 376;
				break;
			case 4:
					position.x = 425;
					position.y = 376;
				break;
			}
			break;
		}
		default:
		{
			string errMsg = string.Format( "敵数の指定に誤りがあります -- eneNum :: {0} --", enemyNum );
			Debug.LogError( errMsg );
			break;
		}
		}

		return position;
	}

	/// <summary>
	/// Registered as the quake-start callback; it does nothing.
	/// </summary>
	private void QuakeStartFunc()
	{
	}

	// 揺れ終了時にボス本体の位置を戻す
	private void QuakeEndFunc()
	{
		// Only boss bodies and parts react. CreateBossStill registers the body manager's delegate
		// on the parts, so the root reset here is the body's, put back at moveToNearStartPos after
		// shaking.
		if( unitEnemy.unitType != UnitBase.UnitType.UT_BOSS && unitEnemy.unitType != UnitBase.UnitType.UT_BOSS_P )
		{
			return;
		}
		var trans = enemyBossBodyRoot.transform;
		trans.position = moveToNearStartPos;
	}

	/// <summary>
	/// Snapshot of a widget's placement in the 3D scene camera's viewport, taken once at
	/// construction: its top-left and bottom-right corners, its center, and the diagonal between
	/// the two corners.
	/// </summary>
	public class MoveBossBody
	{
		public MoveBossBody( UIWidget wid )
		{
			widget = wid;
			var cam = CameraManager.Instance.Get3DSceneCamera;
			var array = wid.worldCorners;
			// NGUI corner 1 is top-left and corner 3 is bottom-right, so their viewport distance
			// is the widget's diagonal.
			topLeftPos = cam.WorldToViewportPoint( array[ 1 ] );
			btmRightPos = cam.WorldToViewportPoint( array[ 3 ] );
			viewportPosition = cam.WorldToViewportPoint( widget.gameObject.transform.position );
			crossLength = Vector3.Distance( topLeftPos, btmRightPos );

			Debug.Log( crossLength );
		}
		public UIWidget widget;
		public Vector3 topLeftPos = Vector3.zero;
		public Vector3 btmRightPos = Vector3.zero;
		public Vector3 viewportPosition = Vector3.zero;
		/// <summary>
		/// Defaults to 1 but is always overwritten by the constructor. Sample divides by the body's
		/// value.
		/// </summary>
		public float crossLength = 1;
	}
	// --- update
	
	private void Update()
	{
		if( unitEnemy != null )
		{
			List< BattleStatus > validStatusList = unitEnemy.ValidStatus;

			// デバフアイコン表示
			int nCountOfValidSprite = 0;
			// MaxIcon counts the five status types tried in turn, not the four icon slots.
			const int MaxIcon = 5;
			nDataCount = 0;
			bool paraFlag = false;
			// Slot i takes the first status that matches the type for nCountOfValidSprite. If none
			// matches, i is stepped back so the same slot tries the next type. For statuses
			// DEFENSIVE and PANIC, slot 0 gets DEFENSIVE, slot 1 gets PANIC, and slots 2 and 3 are
			// hidden.
			for( int i = 0; i < statusSprite.Length; ++i )
			{
				if( statusSprite[ i ] != null )
				{
					bool useSprite = false;
					// When the unit is dead or isVisibleAll is false, no status matches, so the
					// tries run out after five types and every slot is hidden.
					if( nCountOfValidSprite < MaxIcon && unitEnemy.IsAlive() )
					{
						bool validSprite = false;
						for( int j = 0; j < validStatusList.Count; ++j )
						{
							bool isOverWriteValue = false;
							BattleStatus.Type chkBuff = BattleStatus.Type.ALL_INVALID;
							switch( nCountOfValidSprite )
							{
							case 0:	chkBuff = BattleStatus.Type.START;	break;
							case 1:	chkBuff = BattleStatus.Type.ALL_ATK_UP;		break;
							case 2:	chkBuff = BattleStatus.Type.DEFENSIVE;		break;
							case 3:
								isOverWriteValue = true;
								chkBuff = BattleStatus.Type.PARALYZE;
								break;
							case 4:
								isOverWriteValue = true;
								chkBuff = BattleStatus.Type.PANIC;
								break;
							}
							//立ち絵のバフアイコンを表示する条件
							if( validStatusList[ j ].statusType == chkBuff && isVisibleAll == true)
							{
								// PARALYZE and PANIC share one spot: once either is shown, the
								// other is skipped for the rest of this frame.
								if( !isOverWriteValue || (isOverWriteValue && !paraFlag) )
								{
									if( isOverWriteValue )
									{
										paraFlag = true;
									}
									statusSprite[ i ].gameObject.SetActive( true );
									isVisibleStatusSprite[ i ] = true;
									statusSprite[ i ].spriteName = GetEnemyStatusSpriteName( validStatusList[ j ] );
									validSprite = true;
									useSprite = true;
									++nDataCount;
									break;
								}
							}
						}
						// 有効なスプライトではない場合は位置が不正になるのでデクリメント
						if( !validSprite )
						{
							--i;
						}
						++nCountOfValidSprite;
					}
					else
					{
						statusSprite[ i ].gameObject.SetActive( false );
						isVisibleStatusSprite[ i ] = false;
					}

					// When the unit's blink flag for slot i is set and the slot was filled this
					// frame, the additive twin takes the same sprite and blinks. The flag is then
					// cleared so each blink starts once.
					if( unitEnemy.isBlinkStatusFlagON( i ) && useSprite == true )
					{
						// 加算スプライトに同じ画像を設定して点滅させる
						additiveSprites[i].spriteName = statusSprite[i].spriteName;
					
						// Blink
						StartCoroutine( BattleDeckInfo.BlinkStatusSprite( additiveSprites[i] ) );

						unitEnemy.SetBlinkStatusFlagOFF( i );
					}

				}

			}
			
			// 攻撃ターンラベル表示
			if( unitEnemy.unitType == UnitBase.UnitType.UT_BOSS && isVisibleAll == true )
			{
				// Fixed layout coordinates for the revival row. Each entry is a 28-wide icon
				// followed by a 12-wide turn number.
				int bossPartsTurnLazelPosX = 431;
				int bossPartsReanimatePosY = 372;
				int bossPartsTurnPosY = 371;
				int partsTurnWidth = 12;
				int ReanimateTurnWidth = 72;
	
				int partsSpriteWidth = 28;
				
				int bossPartsTurnLazelExPosX = 0;

				// 撃破済みBOSSパーツリストを取り出す
				List<UnitBossParts> destroyedPartsList = new List<UnitBossParts>();
				
				// A sorted copy is iterated, so removing entries from DestroyedParts inside the
				// loop below leaves the iteration intact.
				foreach( UnitEnemy enm in m_btlCtrl.DestroyedParts )
				{
					UnitBossParts enmParts = enm as UnitBossParts;
					
					destroyedPartsList.Add( enmParts );
				}
				
				destroyedPartsList.Sort( compareDestroyedParts );

				// 有効なターン数のオニパーツを撃破していたら
				if( destroyedPartsList.Count > 0
				    && destroyedPartsList.Count <= attackTurnLbl.Length )
				{
					// 撃破パーツの分だけリストに表示する
					int nCounter = 0;
					// Walks from the highest breakTurn down, so label 0 sits furthest right and
					// each later label moves 40 units (12 + 28) to the left.
					for( int i = destroyedPartsList.Count - 1; i >= 0; --i )
					{
						// リストからパーツ情報を取得
						UnitBossParts bossPartsData = destroyedPartsList[ i ];
						
						// 残りターン数取得
						int restTurn = bossPartsData.breakTurn;
						
						// パーツアイコン名取得
						string partIconName = bossAtlas.partsSprites[ bossPartsData.partsIndex ].partsIconName;
						
						// 10以上は数値の表示幅が広がるのでx座標をずらす
						if( restTurn > 9 )
						{
							// Each entry with two-digit turns shifts all later entries 12 units
							// further left.
							++bossPartsTurnLazelExPosX;
						}
						
						if( attackTurnLbl[ nCounter ] != null )
						{
							// ターンラベルの更新
							attackTurnLbl[ nCounter ].text = restTurn.ToString();
							
							// ターンラベルを表示にする
							attackTurnLbl[ nCounter ].gameObject.SetActive( true );

							// ターンラベルの表示位置
							int pPxBoss = bossPartsTurnLazelPosX - ( partsTurnWidth + partsSpriteWidth ) * nCounter - partsTurnWidth * bossPartsTurnLazelExPosX;
							int pPy = bossPartsReanimatePosY;

							// 表示位置取得のためだけのLabelを作る
							UILayoutLabel uiTurnBossLabel = new UILayoutLabel( UILayer.LAYER_REAR, "", ( int )18, pPxBoss, pPy );
							uiTurnBossLabel.uiPivot = UIWidget.Pivot.TopLeft;
							GameObject attackTurnLabelObj = UIManager.Instance.CreateLabel( uiTurnBossLabel, null );

							attackTurnLabelObj.transform.parent = attackTurnLbl[ nCounter ].transform.parent;
							attackTurnLbl[ nCounter ].transform.localPosition = attackTurnLabelObj.transform.localPosition;
							
							// 表示位置取得のためだけのGameObjectを削除
							Destroy( attackTurnLabelObj );
						}

						// 復活予告アイコン
						if( ReanimatePartsSprite[nCounter] != null )
						{
							// スプライトの更新
							ReanimatePartsSprite[nCounter].spriteName = partIconName;
							ReanimatePartsSprite[nCounter].gameObject.SetActive( true );
							
							// Each icon sits 28 units left of its turn number.
							int pPxBossReanimate1 = bossPartsTurnLazelPosX - partsSpriteWidth - ( partsTurnWidth + partsSpriteWidth ) * ( nCounter ) - partsTurnWidth * bossPartsTurnLazelExPosX;
							int pPyBossReanimate1 = bossPartsTurnPosY;
							
							// 表示位置取得のためだけのLabelを作る
							UILayoutLabel uiReanimateLabel = new UILayoutLabel( UILayer.LAYER_REAR, "", ( int )18, pPxBossReanimate1, pPyBossReanimate1 );
							uiReanimateLabel.uiPivot = UIWidget.Pivot.TopLeft;
							GameObject attackTurnLabelObj = UIManager.Instance.CreateLabel( uiReanimateLabel, null );
							
							attackTurnLabelObj.transform.parent = attackTurnLbl[ nCounter ].transform.parent;
							ReanimatePartsSprite[ nCounter ].transform.localPosition = attackTurnLabelObj.transform.localPosition;
							
							// 表示位置取得のためだけのGameObjectを削除
							Destroy( attackTurnLabelObj );
						}

						++nCounter;
						
						// まだ復活予定があるか
						if( destroyedPartsList[ i ].IsAlive() || restTurn <= 0 )
						{
							// 復活表示対象から外す
							m_btlCtrl.DestroyedParts.Remove( destroyedPartsList[ i ] );
						}
					}

					
					// 復活文言の表示
					if( ReanimateLbl != null )
					{
						ReanimateLbl.gameObject.SetActive( true );
						
						// 親座標( 立ち絵の左上座標 )
						int pPx = bossPartsTurnLazelPosX - ReanimateTurnWidth - ( partsTurnWidth + partsSpriteWidth ) * ( nCounter -1 ) - partsSpriteWidth - partsTurnWidth * bossPartsTurnLazelExPosX;
						int pPy = bossPartsTurnPosY+1;
						
						// 子座標( 親オブジェクトの左上座標 )
						int pCx = pPx;
						int pCy = pPy;
						
						// 表示位置取得のためだけのLabelを作る
						UILayoutLabel uiTurnLabel = new UILayoutLabel( UILayer.LAYER_REAR, "", ( int )18, pCx, pCy );
						uiTurnLabel.uiPivot = UIWidget.Pivot.TopLeft;
						GameObject attackTurnLabelObj = UIManager.Instance.CreateLabel( uiTurnLabel, null );
						
						attackTurnLabelObj.transform.parent = ReanimateLbl.transform.parent;

						ReanimateLbl.transform.localPosition = attackTurnLabelObj.transform.localPosition;
						
						// 表示位置取得のためだけのGameObjectを削除
						Destroy( attackTurnLabelObj );
					}

					// まだ余ったリストが存在していたら
					for( int i = destroyedPartsList.Count; i < attackTurnLbl.Length; ++i )
					{
						if( attackTurnLbl[ i ] != null )
						{
							// 非表示にする
							attackTurnLbl[i].gameObject.SetActive( false );
						}
						if( ReanimatePartsSprite[ i ] != null )
						{
							// 非表示にする
							ReanimatePartsSprite[i].gameObject.SetActive( false );
						}
					}
				}
				else
				{
					// Reached when no part is listed or more than three are listed. All revival
					// widgets are hidden.
					if( ReanimateLbl != null )
					{
						ReanimateLbl.gameObject.SetActive( false );
					}
					// まだ余ったリストが存在していたら
					for( int i = attackTurnLbl.Length - 1; i >= 0; --i )
					{
						if( attackTurnLbl[ i ] != null )
						{
							// 非表示にする
							attackTurnLbl[i].gameObject.SetActive( false );
						}
						if( ReanimatePartsSprite[ i ] != null )
						{
							// 非表示にする
							ReanimatePartsSprite[i].gameObject.SetActive( false );
						}
					}

				}

			}
			else
			{
				// Units other than a boss body, and a boss body with its UI hidden, never show the
				// revival row.
				if( ReanimateLbl != null )
				{
					ReanimateLbl.gameObject.SetActive( false );
				}
				// まだ余ったリストが存在していたら
				for( int i = attackTurnLbl.Length-1; i >= 0; --i )
				{
					if( attackTurnLbl[ i ] != null )
					{
						// 非表示にする
						attackTurnLbl[i].gameObject.SetActive( false );
					}
					if( ReanimatePartsSprite[ i ] != null )
					{
						// 非表示にする
						ReanimatePartsSprite[i].gameObject.SetActive( false );
					}
				}
			}
		}
		else
		{
			// デバフアイコン非表示
			for( int i = 0; i < statusSprite.Length; ++i )
			{
				if( statusSprite[ i ] != null )
				{
					// With no unit, every status icon is hidden and its saved state is cleared.
					statusSprite[ i ].gameObject.SetActive( false );
					isVisibleStatusSprite[ i ] = false;
				}
			}
			
			
			// 復活パーツ非表示
			if( ReanimateLbl != null )
			{
				ReanimateLbl.gameObject.SetActive( false );
			}
			
			// まだ余ったリストが存在していたら
			for( int i = attackTurnLbl.Length-1; i >=0; --i )
			{
				if( attackTurnLbl[ i ] != null )
				{
					// 非表示にする
					attackTurnLbl[i].gameObject.SetActive( false );
				}
				if( ReanimatePartsSprite[ i ] != null )
				{
					// 非表示にする
					ReanimatePartsSprite[i].gameObject.SetActive( false );
				}
			}
		}
		
		if( isMoveStart )
		{
			// The factor is elapsed time over 0.25 s. On the frame where time runs out it is
			// clamped to 1 and the move ends.
			float elapsed = Time.time - animeStartTime;
			float factor = elapsed / moveAnimeTime;
			if( elapsed >= moveAnimeTime )
			{
				isMoveStart = false;
				factor = 1;
			}
			Sample( factor );
		}

	}

	void Sample( float factor )
	{
		{
			// Requires enemyBossBodyRoot and both MoveBossBody entries, which only CreateBossStill
			// creates.
			var trans = enemyBossBodyRoot.transform;
			var cam = CameraManager.Instance.Get3DSceneCamera;
			if( isMoveToNearPos )
			{
				// 接近位置へ移動して拡大
				Vector3 v2 = cam.ViewportToWorldPoint( moveBossBody[ 1 ].viewportPosition );
				// Moving near records the starting point as the return point, then blends the
				// position toward the near box and the scale toward defaultScale times the
				// diagonal ratio. A near diagonal of 0.4 over a body diagonal of 0.2 doubles the
				// scale.
				Vector3 v1 = moveFromPos;
				moveToNearStartPos = v1;
				trans.position = v1 * ( 1 - factor ) + v2 * factor;

				Vector3 vv1 = defaultScale;
				Vector3 vv2 = defaultScale * (moveBossBody[ 1 ].crossLength / moveBossBody[ 0 ].crossLength);
				trans.localScale = vv1 * (1 - factor) + vv2 * factor;
			}
			else
			{
				// 元の位置へ戻して縮める
				Vector3 v1 = moveToNearStartPos;
				// Moving back blends from where the move began to the recorded return point, and
				// from the enlarged scale back to defaultScale.
				Vector3 v2 = moveFromPos;
				trans.position = v2 * ( 1 - factor ) + v1 * factor;

				Vector3 vv1 = defaultScale;
				Vector3 vv2 = defaultScale * (moveBossBody[ 1 ].crossLength / moveBossBody[ 0 ].crossLength);
				trans.localScale = vv2 * (1 - factor) + vv1 * factor;
			}

		}
	}

	/// <summary>
	/// Result of UpdateHpGauge: ALIVE when nothing happened, DEAD for a defeated regular enemy, a
	/// boss body or a part that will revive, and BREAK for a part destroyed for good.
	/// </summary>
	public enum EnemyDeadState
	{
		ALIVE,
		DEAD,
		BREAK,
		MAX_STATE
	}

	private enum EnemyPosition
	{
		UL,
		UR,
		DL,
		DM,
		DR,
		MAX
	}

    #region  ステータスアイコン名
    private string GetEnemyStatusSpriteName( BattleStatus sts )
    {
        // START and ALL_ATK_UP share one icon, and any type without a case returns an empty
        // string.
        string partsSpriteName = string.Empty;

	switch( sts.statusType )
	{
        case BattleStatus.Type.START:
        // 攻撃バフ
        case BattleStatus.Type.ALL_ATK_UP:
            {
                partsSpriteName = "btl_mrk_ticket_03";
                break;
            }
        // 防御バフ
        case BattleStatus.Type.DEFENSIVE:
            {
                partsSpriteName = "btl_mrk_ticket_35";
                break;
            }
        // 麻痺
        case BattleStatus.Type.PARALYZE:
            {
                partsSpriteName = "btl_mrk_hp_01";
                break;
            }
        // パニック
        case BattleStatus.Type.PANIC:
            {
                partsSpriteName = "btl_mrk_ticket_e_02";
                break;
            }
        default:
            {
                break;
            }
	}  
		return partsSpriteName;
    }

    #endregion
}

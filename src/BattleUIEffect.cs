/*
 * Builds and plays the battle screen's answer and result effects: a drawn circle or cross for
 * four-choice answers, OX correct and incorrect effects, quest clear, quest miss and training end
 * screens, and two character sprites that jump, spin or cry. Init creates each sprite group once
 * under a root that starts hidden, and OnFinalize destroys the main roots. StartAnime records the
 * type and start time, resets shared sprites and starts that type's coroutines, which swap frames
 * and send tweens to UIAnimeManager. While isPlayAnime holds, Update calls the type's function
 * each frame for time-based fills and fades. The isAnimeFinish and isAnimeEndStart flags hand
 * control between those coroutines and functions.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// バトル演出クラス
/// </summary>
public class BattleUIEffect : MonoBehaviour {
	/// <summary>
	/// バトルの演出の種類
	/// </summary>
	public enum BTL_EFF_TYPE {
		/// <summary>
		/// Each value is also an index into execBtlUIEffectFunc, whose entries in Awake are listed
		/// in this same order. A new type therefore needs a value here before MAX_BET_TYPE and a
		/// matching function at the same position in Awake.
		/// </summary>
		BET_MARU,			/// < 正解の◯
		BET_BATSU,			/// < 不正解の✕
		BET_QUEST_CLEAR,	/// < クエストクリア
		BET_QUEST_MISS,		/// < 解けませんでした
		BET_OX_CORRECT,		/// < 正解の◯
		BET_OX_DISCORRECT,	/// < 不正解の✕
		BET_TRAINING_END,	/// < トレーニング終了
		MAX_BET_TYPE,		/// < MAX
		/// <summary>
		/// Value held by btlEffectType before the first StartAnime. Update indexes the function
		/// array with the type, so StartAnime must never be passed this value or MAX_BET_TYPE.
		/// </summary>
		INVALID_BTL_EFF_TYPE = -1,
	};

	/// <summary>
	/// 連続正解を表示するスプライトの種類
	/// </summary>
	private enum ContCorrectSpriteType {
		/// <summary>
		/// These values index both continuousCorrect and continuousCorrectAnime. DispCorrectEff
		/// reveals the sprites in this order, the tens digit first and the RENZOKU sprite last.
		/// </summary>
		TEN_PLACE,		/// < 10の位
		ONE_PLACE,		/// < 1の位
		PLUS,			/// < プラス
		RENZOKU,		/// < 連続
		MAX_SPRITE_TYPE
	};

	/// <summary>
	/// バトルの演出にたいしての処理
	/// </summary>
	delegate void ExecBtlUIEffectFunc();

	/// <summary>
	/// Per-type update functions, filled in Awake and indexed by (int)btlEffectType in Update.
	/// OnDestroy sets every entry and then the array itself to null.
	/// </summary>
	ExecBtlUIEffectFunc[] execBtlUIEffectFunc;

	/// <summary>
	/// Type chosen by the last StartAnime. Update picks its per-frame function by this value, and
	/// the StartAnime branches use it too.
	/// </summary>
	BTL_EFF_TYPE btlEffectType = BTL_EFF_TYPE.INVALID_BTL_EFF_TYPE;
	/// <summary>
	/// The two strokes of the cross, built by CreateDiscorrectEff as Filled sprites. UpdateBatsuEff
	/// fills index 0 first, then index 1, and fades both together.
	/// </summary>
	UISprite[] uiBatsuSprite = new UISprite[2];
	UISprite uiMaruSprite;

	/// <summary>
	/// Tens digit, ones digit, plus sign and RENZOKU sprites of the four-choice streak counter,
	/// indexed by ContCorrectSpriteType. UpdateContCorrectSprite chooses which are active and which
	/// digit image each shows.
	/// </summary>
	UISprite[] continuousCorrect = new UISprite[(int)ContCorrectSpriteType.MAX_SPRITE_TYPE];
	AnimationObject[] continuousCorrectAnime = new AnimationObject[(int)ContCorrectSpriteType.MAX_SPRITE_TYPE];

	/// <summary>
	/// Three rings of the quest clear screen, all built from the same layout values.
	/// UpdateQuestClear0, 1 and 2 each animate one of them with its own time window.
	/// </summary>
	AnimationObject[] questClearSprite = new AnimationObject[3];

	/// <summary>
	/// Four sprites shown in place of the OX number once the OX streak reaches ten. They are named
	/// btl_prt_num_01_migoto_00 to _03 and faded in one after another.
	/// </summary>
	UISprite[] greatEffect = new UISprite[4];

	// ジャンプのスプライト
	string[] tenkoJumpAnimeSprName = new string[] {
		"btl_anime_jump_l_00",
		"btl_anime_jump_l_01",
		"btl_anime_jump_l_02",
		"btl_anime_jump_l_03",
		"btl_anime_jump_l_00",
	};

	/// <summary>
	/// Read by the same index as tenkoJumpAnimeSprName, so both characters always show the same
	/// frame step. The coroutines step through indices 0 to 3 and then set index 0 again.
	/// </summary>
	string[] elnedorJumpAnimeSprName = new string[] {
		"btl_anime_jump_r_00",
		"btl_anime_jump_r_01",
		"btl_anime_jump_r_02",
		"btl_anime_jump_r_03",
		"btl_anime_jump_r_00",
	};

	// くるくるのスプライト
	string[] tenkoSpinAnimeSprName = new string[] {
		"btl_anime_spin_l_00",
		"btl_anime_spin_l_01",
		"btl_anime_spin_l_02",
		"btl_anime_spin_l_03",
		"btl_anime_spin_l_00",
	};

	string[] elnedorSpinAnimeSprName = new string[] {
		"btl_anime_spin_r_00",
		"btl_anime_spin_r_01",
		"btl_anime_spin_r_02",
		"btl_anime_spin_r_03",
		"btl_anime_spin_r_00",
	};

	// 泣いているパタパタスプライト
	string[] elnedorCryAnimeSprName = new string[] {
		"btl_anime_cry_r_00",
		"btl_anime_cry_r_01",
		"btl_anime_cry_r_02",
		"btl_anime_cry_r_03",
		"btl_anime_cry_r_00",
	};

	// 泣いているのスプライト
	string[] tenkoCry2AnimeSprName = new string[] {
		"btl_anime_cry2_l_00",
		"btl_anime_cry2_l_01",
		"btl_anime_cry2_l_02",
		"btl_anime_cry2_l_03",
		"btl_anime_cry2_l_04",
	};

	/// <summary>
	/// Set false when a quest clear, quest miss, training end or four-choice correct coroutine
	/// starts, and true when its sequence ends. UpdateMaruEff, UpdateQuestClearEff and
	/// UpdateQuestMissEff begin their fade-out only once it is true.
	/// </summary>
	bool isAnimeFinish;
	/// <summary>
	/// Holds back the close of the four-choice correct effect. StartAnime sets it at once when the
	/// answer was not a quick response; otherwise DispCorrectTenkoAnime sets it after its jump
	/// frames, and UpdateMaruEff fades nothing until then.
	/// </summary>
	bool isAnimeEndStart;

	BattleController btlCtrl;
	UIAtlas		battleEffectAtlas;
	/// <summary>
	/// True from StartAnime until one of the finish paths clears it. Update runs the per-type
	/// function only while it is true.
	/// </summary>
	public bool isPlayAnime { get; protected set; }

	/// <summary>
	/// Time.time recorded by StartAnime. The per-frame functions measure elapsed time from it, so
	/// each StartAnime restarts their clock.
	/// </summary>
	float startTimer;

	GameObject correctEff;
	GameObject discorrectEff;

	GameObject tenkoAndElnedor;

	GameObject questClear;
	GameObject questMiss;

	GameObject oxCorrectEff;
	AnimationObject oxCorrectLabel;			// 正解エフェクト
	AnimationObject oxCorrectFireFlower;	// 花火エフェクト
	GameObject oxDiscorrectEff;
	AnimationObject oxDiscorrectLabel;		// 不正解エフェクト
	AnimationObject oxDiscorrectLine;		// 波線エフェクト

	UISprite seikai_00;
	UISprite seikai_01;

	AnimationObject seikaiAnime0;
	AnimationObject seikaiAnime1;
	AnimationObject tenkoAnime;
	AnimationObject elnedorAnime;
	AnimationObject correctAnime;

	// 正解エフェクトに使うオブジェクト
	GameObject continuousCorrectRoot;		// 連続正解のルートオブジェクト
	UISprite fuseikai_00;
	UISprite fuseikai_01;
	UISprite fuseikai_02;
	UISprite tenkoSprite;
	UISprite elnedorSprite;

	AnimationObject questClearLightSprite;
	AnimationObject questClearStrSprite0;
	AnimationObject questClearStrSprite1;
	UISprite questMissSprite0;
	UISprite questMissSprite1;

	AnimationObject oxCorrectNumRoot;
	GameObject oxCorrectNum;
	UISprite oxCorrectNumSprite;
	AnimationObject oxCorrectBase;
	GameObject oxCorrectGreat;

	/// <summary>
	/// Base duration in seconds, editable in the inspector, default 0.3. Many waits, fills and
	/// tween times are fractions or multiples of it; for example each character frame step is
	/// MaxAnimeTime / 3, which is 0.1 s at the default.
	/// </summary>
	[SerializeField]
	float MaxAnimeTime = 0.3f;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init() {
		// BattleController must sit on the same GameObject. Its streak counts, quick-response flag
		// and continue-confirmation state steer the effects.
		btlCtrl = this.gameObject.GetComponent<BattleController>();

		// The atlas must be fetched before any Create call, because those builders assign
		// battleEffectAtlas into their sprite layouts as they run.
		SetAtlas();

		CreateCorrectEff();
		CreateDiscorrectEff();
		// CreateQuestClear has to run before CreateQuestClearLight, which parents the light sprite
		// under the questClear root created here.
		CreateQuestClear();
		CreateQuestMiss();
		CreateTenkoAnatsuki();
		CreateQuestClearLight();
		CreateOxCorrect();
		CreateOxDiscorrect();
		CreateOxCorrectNum();

		startTimer = 0;
		isPlayAnime = false;
	}

	private void SetAtlas()
	{
		battleEffectAtlas = AtlasManager.Instance.GetBattleEffectAtlas();
	}

	/// <summary>
	/// テン子とアかつきのアニメーションオブジェクト
	/// </summary>
	private void CreateTenkoAnatsuki(){
		UIManager uiManager = UIManager.Instance;
		UILayer uiLayer = UILayer.LAYER_FOREFRONT;

		// Empty root for both character sprites. It is placed under whatever parent CreateSprite
		// gave the first sprite, with zero position and unit scale, and that sprite is then made
		// its child; the other builders follow the same pattern.
		tenkoAndElnedor = new GameObject("TenkoAndElnedor");

		// てんこ
		UILayoutSprite uiLayout_01 = new UILayoutSprite( uiLayer, tenkoJumpAnimeSprName[0], 14, 263, 132, 160, false );
        uiLayout_01.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout_01.uiAtlas = battleEffectAtlas;
		// The first jump frame is the initial image. The coroutines later change only spriteName
		// on this same UISprite to animate it.
		GameObject sprite_01 = uiManager.CreateSprite( uiLayout_01, null );
		tenkoAndElnedor.transform.parent = sprite_01.transform.parent;
		tenkoAndElnedor.transform.localPosition = Vector3.zero;
		tenkoAndElnedor.transform.localScale = Vector3.one;
		UIManager.RelateParentChild( tenkoAndElnedor, sprite_01 );

		tenkoSprite = sprite_01.GetComponent<UISprite>();
		// The characters start fully transparent; each Disp coroutine fades them to 1 over 0.05 s
		// before showing the first frame.
		tenkoSprite.alpha = 0;

		tenkoAnime = new AnimationObject();
		// Wrapped in an AnimationObject so ResetAllAnimeTransform can restore its transform after
		// the correct-answer hop.
		tenkoAnime.Init( sprite_01 );

		// あかつき
		UILayoutSprite uiLayout_02 = new UILayoutSprite( uiLayer, elnedorJumpAnimeSprName[0], 395, 263, 132, 160, false );
        uiLayout_02.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout_02.uiAtlas = battleEffectAtlas;
		// The second character uses the same size and top edge as the first, at x 395 instead of
		// 14, and joins the same root.
		GameObject sprite_02 = uiManager.CreateSprite( uiLayout_02, null );
		UIManager.RelateParentChild( tenkoAndElnedor, sprite_02 );

		elnedorSprite = sprite_02.GetComponent<UISprite>();
		elnedorSprite.alpha = 0;

		elnedorAnime = new AnimationObject();
		elnedorAnime.Init( sprite_02 );

		// Hidden until UpdateMaruEff (on a quick response) or the quest clear and miss update
		// functions activate the root each frame.
		tenkoAndElnedor.SetActive( false );
	}

	/// <summary>
	/// 正解の◯を作成する
	/// </summary>
	private void CreateCorrectEff() {
		UIManager uiManager = UIManager.Instance;


		// トムソンオブジェクトの作成
		int bsWidth = 360;		// 横長さ
		int bsHeight = 360;		// 高さ

		// スプライトの左下が(0,0)
		int tomsonX = 90;		// 中心位置X
		int tomsonY = 159;		// 中心位置Y

		// Root for the circle, the two character sprites beneath it and the streak counter;
		// UpdateMaruEff shows it each frame of a four-choice correct effect.
		correctEff = new GameObject("CorrectEffect");

		// 正解の◯のスプライト
		UILayoutSprite uiLayout_01 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_seikai_maru", tomsonX, tomsonY, bsWidth, bsHeight, false );
        uiLayout_01.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout_01.uiAtlas = battleEffectAtlas;
		// The Filled type is needed so fillAmount can draw the circle progressively in
		// UpdateMaruEff.
		GameObject sprite_01 = uiManager.CreateSprite( uiLayout_01, null, UISprite.Type.Filled );
		sprite_01.name = "fudemaru";
		correctEff.transform.parent = sprite_01.transform.parent;
		correctEff.transform.localPosition = Vector3.zero;
		correctEff.transform.localScale = Vector3.one;
		UIManager.RelateParentChild( correctEff, sprite_01 );

		// Switching the pivot to Center after layout makes the 160 degree rotation and the later
		// shrink and rotation tweens act around the circle's middle. The rotation also sets where
		// the radial fill begins.
		sprite_01.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		sprite_01.transform.localRotation = Quaternion.Euler( 0, 0, 160);

		uiMaruSprite = sprite_01.GetComponent<UISprite>();
		uiMaruSprite.fillDirection = UISprite.FillDirection.Radial360;
		// An inverted Radial360 fill starting at 0 is empty; UpdateMaruEff raises fillAmount to 1
		// over MaxAnimeTime.
		uiMaruSprite.invert = true;
		uiMaruSprite.fillAmount = 0;

		correctAnime = new AnimationObject();
		correctAnime.Init( sprite_01 );

		// 「正解」2文字の画像
		UILayoutSprite uiLayout_02 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_seikai_00", 117, 254, 160, 160, false );
        uiLayout_02.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout_02.uiAtlas = battleEffectAtlas;
		GameObject sprite_02 = uiManager.CreateSprite( uiLayout_02, null );
		UIManager.RelateParentChild( correctEff, sprite_02 );
		seikai_00 = sprite_02.GetComponent<UISprite>();
		// The Center pivot lets DispCorrectEff spin each character from 180 degrees back to 0 and
		// squash it horizontally around its middle.
		seikai_00.pivot = UIWidget.Pivot.Center;

		// 「正解」2文字の画像
		UILayoutSprite uiLayout_03 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_seikai_01", 263, 254, 160, 160, false );
        uiLayout_03.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout_03.uiAtlas = battleEffectAtlas;
		GameObject sprite_03 = uiManager.CreateSprite( uiLayout_03, null );
		UIManager.RelateParentChild( correctEff, sprite_03 );
		seikai_01 = sprite_03.GetComponent<UISprite>();
		seikai_01.pivot = UIWidget.Pivot.Center;

		seikaiAnime0 = new AnimationObject();
		seikaiAnime0.Init( sprite_02 );

		seikaiAnime1 = new AnimationObject();
		seikaiAnime1.Init( sprite_03 );

		// 30連続 
		continuousCorrectRoot = new GameObject( "ContCorrectNumRoot" );
		continuousCorrectRoot.transform.parent = correctEff.transform;
		continuousCorrectRoot.transform.localPosition = Vector3.zero;
		continuousCorrectRoot.transform.localScale = Vector3.one;

		// 1の位のスプライト

		int onePlaceX = 143, 
			onePlaceY = 181;
		int onePlaceWidth = 52, 
			onePlaceHeight = 60;
		// The layout takes a centre point, so top-left coordinates are shifted by half the size:
		// the ones digit centres on (143 + 26, 181 + 30) = (169, 211).
		UILayoutSprite uiLayout_04 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_num_01_00", onePlaceX + onePlaceWidth / 2, onePlaceY + onePlaceHeight / 2, onePlaceWidth, onePlaceHeight, false );
		GameObject sprite_04 = uiManager.CreateSprite( uiLayout_04, null );
		// All four counter sprites get the same 15 degree tilt so the digits, plus sign and
		// RENZOKU sprite line up along one slant.
		sprite_04.transform.localRotation = Quaternion.Euler(0, 0, 15);
		UIManager.RelateParentChild( continuousCorrectRoot, sprite_04 );

		continuousCorrect[(int)ContCorrectSpriteType.ONE_PLACE] = sprite_04.GetComponent<UISprite>();

		int tenPlaceX = 100, 
			tenPlaceY = 195;
		int tenPlaceWidth = 52, 
			tenPlaceHeight = 60;
		UILayoutSprite uiLayout_05 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_num_01_00", tenPlaceX + tenPlaceWidth / 2, tenPlaceY + tenPlaceHeight / 2, tenPlaceWidth, tenPlaceHeight, false );
		GameObject sprite_05 = uiManager.CreateSprite( uiLayout_05, null );
		sprite_05.transform.localRotation = Quaternion.Euler(0, 0, 15);
		UIManager.RelateParentChild( continuousCorrectRoot, sprite_05 );
		continuousCorrect[(int)ContCorrectSpriteType.TEN_PLACE] = sprite_05.GetComponent<UISprite>();

		// 連続のスプライト
		int renzokuX = 182, 
			renzokuY = 166;
		int renzokuWidth = 108, 
			renzokuHeight = 60;
		UILayoutSprite uiLayout_06 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_num_01_renzoku", renzokuX + renzokuWidth / 2, renzokuY + renzokuHeight / 2, renzokuWidth, renzokuHeight, false );
		GameObject sprite_06 = uiManager.CreateSprite( uiLayout_06, null );
		sprite_06.transform.localRotation = Quaternion.Euler(0, 0, 15);
		UIManager.RelateParentChild( continuousCorrectRoot, sprite_06 );
		continuousCorrect[(int)ContCorrectSpriteType.RENZOKU] = sprite_06.GetComponent<UISprite>();

		// プラススプライト
		int plusX = 159, 
			plusY = 161;
		int plusWidth = 62, 
			plusHeight = 60;
		UILayoutSprite uiLayout_07 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_num_01_10", plusX + plusWidth / 2, plusY + plusHeight / 2, plusWidth, plusHeight, false );
		GameObject sprite_07 = uiManager.CreateSprite( uiLayout_07, null );
		sprite_07.transform.localRotation = Quaternion.Euler(0, 0, 15);
		UIManager.RelateParentChild( continuousCorrectRoot, sprite_07 );
		continuousCorrect[(int)ContCorrectSpriteType.PLUS] = sprite_07.GetComponent<UISprite>();

		// Runs after all four slots are filled, so every index of continuousCorrect has a sprite
		// to wrap.
		for( int i = 0; i < continuousCorrect.Length; ++i )
		{
			continuousCorrectAnime[i] = new AnimationObject();
			continuousCorrectAnime[i].Init( continuousCorrect[i].gameObject );
		}

		// Hidden here; UpdateMaruEff activates the root on each frame while a circle effect plays.
		correctEff.SetActive( false );

	}

	/// <summary>
	/// 不正解のXを作成する
	/// </summary>
	private void CreateDiscorrectEff() {
		UIManager uiManager = UIManager.Instance;

		// 100%サイズのスプライトの大きさ
		int bsWidth = 460;		// 横長さ
		int bsHeight = 128;		// 高さ長さ

		// 100%サイズのスプライト位置は左下が(0,0)
		int[] bsPoX = new int[] {
			(int)(57),			//右側▰
			(int)(26)			//左側▱
		};
		// Top-left positions of the two strokes. With the 460 by 128 size they give centres (57 +
		// 230, 287 + 64) = (287, 351) and (256, 351).
		int[] bsPoY = new int[] {
			(int)(287),				//右側▰
			(int)(287)				//左側▱
		};

		discorrectEff = new GameObject("DiscorrectEffect");

		// Stroke angles in degrees, 142 and 38, so the two bars cross.
		float[] ragz = new float[] {
			142f,	//右側▰
			38f		//左側▱
		};
		for( int i = 0; i < 2; i++ )
		{
			string atlasName = "btl_prt_fuseikai_batu_00";

			UILayoutSprite uiLayout = new UILayoutSprite( UILayer.LAYER_FRONT, atlasName, bsPoX[i] + bsWidth / 2, bsPoY[i] + bsHeight / 2, bsWidth, bsHeight, false );
			uiLayout.uiAtlas = battleEffectAtlas;
			// Filled sprites let UpdateBatsuEff draw each stroke from one end by raising
			// fillAmount.
			GameObject sprite = uiManager.CreateSprite( uiLayout, null, UISprite.Type.Filled );

			// The root is positioned once, beside the first stroke; the second stroke is only
			// reparented under it.
			if( i == 0 )
			{
				discorrectEff.transform.parent = sprite.transform.parent;
				discorrectEff.transform.localPosition = Vector3.zero;
				discorrectEff.transform.localScale = Vector3.one;
			}
			sprite.transform.localRotation = Quaternion.Euler(0, 0, ragz[i]);
			UIManager.RelateParentChild( discorrectEff, sprite );

			sprite.name = "fudebatsu" + i;
			uiBatsuSprite[i] = sprite.GetComponent<UISprite>();
			uiBatsuSprite[i].fillDirection = UISprite.FillDirection.Horizontal;
			// The second stroke's fill runs from the opposite end of its horizontal axis.
			uiBatsuSprite[i].invert = (i == 1);
			uiBatsuSprite[i].fillAmount = 0;
		}

		// 「不正解」3文字
		int spriteWidth = 128, 
			spriteHeight = 128;
		// The three character sprites share a 128 px size and sit 97 px apart at x 109, 206 and
		// 303, each switched to a Center pivot after layout.
		UILayoutSprite uiLayout_fu00 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_fuseikai_00", 109, 281, spriteWidth, spriteHeight, false );
        uiLayout_fu00.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout_fu00.uiAtlas = battleEffectAtlas;
		GameObject sprite_fu00 = uiManager.CreateSprite( uiLayout_fu00, null );
		UIManager.RelateParentChild( discorrectEff, sprite_fu00 );
		fuseikai_00 = sprite_fu00.GetComponent<UISprite>();
		fuseikai_00.pivot = UIWidget.Pivot.Center;
		
		UILayoutSprite uiLayout_fu01 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_fuseikai_01", 206, 281, spriteWidth, spriteHeight, false );
        uiLayout_fu01.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout_fu01.uiAtlas = battleEffectAtlas;
		GameObject sprite_fu01 = uiManager.CreateSprite( uiLayout_fu01, null );
		UIManager.RelateParentChild( discorrectEff, sprite_fu01 );
		fuseikai_01 = sprite_fu01.GetComponent<UISprite>();
		fuseikai_01.pivot = UIWidget.Pivot.Center;

		UILayoutSprite uiLayout_fu02 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_fuseikai_02", 303, 281, spriteWidth, spriteHeight, false );
        uiLayout_fu02.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout_fu02.uiAtlas = battleEffectAtlas;
		GameObject sprite_fu02 = uiManager.CreateSprite( uiLayout_fu02, null );
		UIManager.RelateParentChild( discorrectEff, sprite_fu02 );
		fuseikai_02 = sprite_fu02.GetComponent<UISprite>();
		fuseikai_02.pivot = UIWidget.Pivot.Center;

		// Hidden until UpdateBatsuEff activates it for a BET_BATSU effect.
		discorrectEff.SetActive( false );
	}

	private void CreateQuestClearLight() {

		UIManager uiManager = UIManager.Instance;
		UILayer uiLayer = UILayer.LAYER_FOREFRONT;


		int width = 576,					// 横長さ
			height = 576;					// 高さ長さ
		// Top-left of the 576 px square is (-18, 51), so the layout centre is (-18 + 288, 51 +
		// 288) = (270, 339).
		int x = (int)-18,					// SpX
			y = (int)51;					// SpY

		UILayoutSprite uiLayout = new UILayoutSprite( uiLayer, "com_prt_seikai_light", x + width / 2, y + height / 2, width, height, false );
		// Taken from the shared UI atlas, not battleEffectAtlas.
		uiLayout.uiAtlas = uiManager.UICommonAtlas;
		GameObject sprite = uiManager.CreateSprite( uiLayout, null );
		questClearLightSprite = new AnimationObject();
		questClearLightSprite.Init( sprite );

		// Parented under questClear, which CreateQuestClear must already have built, so it shows
		// and hides with the clear screen.
		UIManager.RelateParentChild( questClear, sprite );
		UISprite t_sprite = sprite.GetComponent<UISprite>();
		// Drawn at half alpha; FinishQuestClearAnime sets this alpha to 0.
		t_sprite.alpha = 0.5f;
	}

	private void CreateQuestClear()
	{
		UIManager uiManager = UIManager.Instance;

		UILayer uiLayer = UILayer.LAYER_FOREFRONT;

		// GameObject追加
		questClear = new GameObject("QuestClear");
		// The UIWidget on this root is what UpdateQuestClearEff fades to hide the whole clear
		// screen at once.
		questClear.AddComponent<UIWidget>();

		// 背景マスク追加
		int screenWidth = uiManager.ImageWidth;
		int screenHeight = uiManager.ImageHeight;
		// Full-screen black mask sized ImageWidth by ImageHeight, at UIManager's DisableMaskAlpha,
		// behind the clear graphics.
		UILayoutActiveSprite uiLayout01 = new UILayoutActiveSprite(uiLayer, "fadeMask", 0, 0, screenWidth, screenHeight);
		uiLayout01.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayout01.uiAtlas = uiManager.UICommonAtlas;
		GameObject maskTex = UIManager.Instance.CreateActiveSprite(uiLayout01, null, UISprite.Type.Simple);
		maskTex.GetComponent<UISprite>().color = Color.black;
		maskTex.GetComponent<UISprite>().alpha = UIManager.Instance.DisableMaskAlpha;

		// GameObject追加の続き・紐づけ
		questClear.transform.parent = maskTex.transform.parent;
		questClear.transform.localPosition = Vector3.zero;
		questClear.transform.localScale = Vector3.one;
		UIManager.RelateParentChild(questClear, maskTex);

		// 紫丸
		int maruWidth = 378;	// 横長さ
		int maruHeight = 408;	// 高さ
		int maruX = 81;			// 位置X
		int maruY = 102;			// 位置Y
		// All three rings share one 378 by 408 layout centred at (81 + 189, 102 + 204) = (270,
		// 306); they differ only in how their update functions animate them.
		for( int i = 0; i < questClearSprite.Length; ++i )
		{
			UILayoutSprite uiLayout = new UILayoutSprite( uiLayer, "btl_prt_result_00_base", maruX + maruWidth / 2, maruY + maruHeight / 2, maruWidth, maruHeight, false );
			uiLayout.uiAtlas = battleEffectAtlas;
			GameObject t_sprite = uiManager.CreateSprite( uiLayout, null );
			questClearSprite[i] = new AnimationObject();
			questClearSprite[i].Init( t_sprite );

			UIManager.RelateParentChild( questClear, t_sprite );
		}

		// 0:てん
		int tenWidth = 144;		// 横長さ
		int tenHeight = 144;	// 高さ
		int tenX = 153;			// 位置X
		int tenY = 182;			// 位置Y
		UILayoutSprite uiLayout0 = new UILayoutSprite( uiLayer, "btl_prt_result_00_00", tenX + tenWidth / 2, tenY + tenHeight / 2, tenWidth, tenHeight, false );
		uiLayout0.uiAtlas = battleEffectAtlas;
		GameObject t_spriteTen = uiManager.CreateSprite( uiLayout0, null );
		questClearStrSprite0 = new AnimationObject();
		questClearStrSprite0.Init( t_spriteTen );

		UIManager.RelateParentChild( questClear, t_spriteTen );

		// Both text sprites start transparent; UpdateQuestClearStr0 and UpdateQuestClearStr1 fade
		// them in after 0.5 s.
		UISprite t_sprite0 = t_spriteTen.GetComponent<UISprite>();
		t_sprite0.alpha = 0;


		// 1:いん
		int inWidth = 144;		// 横長さ
		int inHeight = 144;		// 高さ
		int inX = 244;			// 位置X
		int inY = 271;			// 位置Y
		UILayoutSprite uiLayout1 = new UILayoutSprite( uiLayer, "btl_prt_result_00_01", inX + inWidth / 2, inY + inHeight / 2, inWidth, inHeight, false );
		uiLayout1.uiAtlas = battleEffectAtlas;
		GameObject t_spriteIn = uiManager.CreateSprite( uiLayout1, null );
		questClearStrSprite1 = new AnimationObject();
		questClearStrSprite1.Init( t_spriteIn );

		UIManager.RelateParentChild( questClear, t_spriteIn );

		UISprite t_sprite1 = t_spriteIn.GetComponent<UISprite>();
		t_sprite1.alpha = 0;

		questClear.SetActive( false );
	}

	/// <summary>
	/// RETRYを作成する
	/// </summary>
	private void CreateQuestMiss() {

		UIManager uiManager = UIManager.Instance;

		// GameObject追加
		questMiss = new GameObject("QuestMiss");

		// 背景マスク追加
		UILayoutActiveSprite uiLayout01 = new UILayoutActiveSprite(UILayer.LAYER_FRONT, "fadeMask", 0, 0, uiManager.ImageWidth, uiManager.ImageHeight);
        uiLayout01.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout01.uiAtlas = uiManager.UICommonAtlas;
		// Same full-screen black mask as the clear screen, but on LAYER_FRONT.
		GameObject maskTex = UIManager.Instance.CreateActiveSprite(uiLayout01, null, UISprite.Type.Simple);
		maskTex.GetComponent<UISprite>().color = Color.black;
		maskTex.GetComponent<UISprite>().alpha = UIManager.Instance.DisableMaskAlpha;

		// GameObject追加の続き・紐づけ
		questMiss.transform.parent = maskTex.transform.parent;
		questMiss.transform.localPosition = Vector3.zero;
		questMiss.transform.localScale = Vector3.one;
		UIManager.RelateParentChild( questMiss, maskTex );

		// 0:KAN_NA
		int kn02Width = 144;		// 横長さ
		int kn02Height = 144;		// 高さ
		int kn02X = 153;			// 位置X
		int kn02Y = 182;			// 位置Y
		// Unlike the clear text, these use a TopLeft pivot, so (153, 182) and (244, 271) are
		// top-left corners rather than centres.
		UILayoutSprite uiLayout0 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_result_01_00", kn02X, kn02Y, kn02Width, kn02Height, false );
        uiLayout0.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout0.uiAtlas = battleEffectAtlas;
		GameObject t_sprite0 = uiManager.CreateSprite( uiLayout0, null );
		// Kept so StartAnime can reset their alpha to 1 and UpdateQuestMissEff can fade them out.
		questMissSprite0 = t_sprite0.GetComponent<UISprite>();

		UIManager.RelateParentChild( questMiss, t_sprite0 );

		// 1:KAN_ZEN
		int kn01Width = 144;		// 横長さ
		int kn01Height = 144;		// 高さ
		int kn01X = 244;			// 位置X
		int kn01Y = 271;			// 位置Y
		UILayoutSprite uiLayout1 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_result_01_01", kn01X, kn01Y, kn01Width, kn01Height, false );
        uiLayout1.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout1.uiAtlas = battleEffectAtlas;
		GameObject t_sprite1 = uiManager.CreateSprite( uiLayout1, null );
		questMissSprite1 = t_sprite1.GetComponent<UISprite>();

		UIManager.RelateParentChild( questMiss, t_sprite1 );

		questMiss.SetActive( false );
	}

	/// <summary>
	/// OX正解を作成する
	/// </summary>
	private void CreateOxCorrect()
	{
		UIManager uiManager = UIManager.Instance;

		oxCorrectEff = new GameObject( "OxCorrectEffectRoot" );


		// 花火
		int fireFlowerWidth = 304,
			fireFlowerHeight = 154;
		int fireFlowerX = 251,
			fireFlowerY = 547;

		oxCorrectFireFlower = new AnimationObject();
		// A Bottom pivot with y = 547 + 154 = 701 and x = 251 + 152 = 403 anchors the firework at
		// its bottom edge, so the 1.5 scale tween in DispOXCorrectEff grows it upward.
		UILayoutSprite uiLayout = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_seikai_eff", fireFlowerX + fireFlowerWidth / 2, fireFlowerY + fireFlowerHeight, fireFlowerWidth, fireFlowerHeight, false );
		uiLayout.uiPivot = UIWidget.Pivot.Bottom;
		GameObject fireFlower = uiManager.CreateSprite( uiLayout, null );
		fireFlower.name = "FireFlower";
		oxCorrectEff.transform.parent = fireFlower.transform.parent;
		// The root starts over the right-hand answer; SetOxCorrectEffPosition moves it to screen x
		// 136 or 404 on each OX correct StartAnime.
		oxCorrectEff.transform.localPosition = UIManager.ScreenToWorldPoint(404, 791);
		oxCorrectEff.transform.localScale = Vector3.one;

		UIManager.RelateParentChild( oxCorrectEff, fireFlower );

		oxCorrectFireFlower.Init( fireFlower );

		// 正解ラベル
		oxCorrectLabel = new AnimationObject();

		// Both label characters share one root so DispOXCorrectEff can drop them as a unit.
		GameObject labelRoot = new GameObject( "OxCorrectLabelRoot" );
		labelRoot.transform.parent = oxCorrectEff.transform;
		labelRoot.transform.localPosition = Vector3.zero;
		labelRoot.transform.localScale = Vector3.one;

		int labelSeX = 362,
			labelSeY = 659;
		int labelOkX = 458,
			labelOkY = 659;
		int sideWidth = 96;
		int sideHeight = 96;

		UILayoutSprite uiLayout1 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_seikai_00", labelSeX, labelSeY, sideWidth, sideHeight, false );
		uiLayout1.uiAtlas = battleEffectAtlas;
		GameObject label1 = uiManager.CreateSprite( uiLayout1, null );
		UIManager.RelateParentChild( labelRoot, label1);

		UILayoutSprite uiLayout2 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_seikai_01", labelOkX, labelOkY, sideWidth, sideHeight, false );
		uiLayout2.uiAtlas = battleEffectAtlas;
		GameObject label2 = uiManager.CreateSprite( uiLayout2, null );
		UIManager.RelateParentChild( labelRoot, label2 );

		oxCorrectLabel.Init( labelRoot );

		oxCorrectEff.SetActive( false );
	}

	private void CreateOxCorrectNum()
	{
		UIManager uiManager = UIManager.Instance;

		GameObject baseRoot = null;
		// A 1 by 1 collision box serves only as a positioned root at (246, 207); its BoxCollider
		// is destroyed right after creation.
		UILayoutCollisionBox box = new UILayoutCollisionBox(UILayer.LAYER_FRONT, 246, 207, 1, 1);
		baseRoot = uiManager.CreateCollisionBox(box, null);
		baseRoot.name = "OxCorrectNumRoot";
		BoxCollider collision = baseRoot.GetComponent<BoxCollider>();
		GameObject.Destroy(collision);

		// 筆
		UILayoutSprite uiLayout = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_fude_01", 130, 167, 232, 80, false );
        uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout.uiAtlas = battleEffectAtlas;
		GameObject total = uiManager.CreateSprite( uiLayout, null );
		// The brush base is tilted 10 degrees; DispOXCorrectNumEff slides it in along the same
		// slope using tan 10 degrees.
		total.transform.localRotation = Quaternion.Euler( 0, 0, 10 );
		UIManager.RelateParentChild( baseRoot, total );

		oxCorrectBase = new AnimationObject();
		oxCorrectBase.Init( total );
		// Hidden here; DispOXCorrectNumEff shows it again on each OX correct answer.
		oxCorrectBase.AnimeObject.SetActive( false );


		oxCorrectNum = new GameObject( "OxCorrectNum" );
		oxCorrectNum.transform.parent = baseRoot.transform;
		oxCorrectNum.transform.localPosition = Vector3.zero;
		oxCorrectNum.transform.localScale = Vector3.one;

		// Single digit sprite whose spriteName DispOXCorrectNumEff rewrites with the OX streak
		// count.
		UILayoutSprite uiLayout1 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_num_01_01", 183, 148, 78, 90, false );
		uiLayout1.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject sprite3 = uiManager.CreateSprite( uiLayout1, null );

		UIManager.RelateParentChild( oxCorrectNum, sprite3 );


		oxCorrectNumSprite = sprite3.GetComponent<UISprite>();

		UILayoutSprite uiLayout2 = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_num_01_kon", 243, 174, 60, 60, false );
        uiLayout2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject sprite4 = uiManager.CreateSprite( uiLayout2, null );

		UIManager.RelateParentChild( oxCorrectNum, sprite4 );

		oxCorrectNum.SetActive( false );


		oxCorrectGreat = new GameObject( "OxCorrectGreat" );
		oxCorrectGreat.transform.parent = baseRoot.transform;
		oxCorrectGreat.transform.localPosition = Vector3.zero;
		oxCorrectGreat.transform.localScale = Vector3.one;

		// Four 56 px sprites are placed every 46 px, at x 161, 207, 253 and 299, so neighbours
		// overlap by 10 px.
		int greatStartX = 161;
		int greatStartY = 170;
		int greatWidth = 56;
		int greatHeight = 60;
		int addX = 46;

		for (int i = 0; i < greatEffect.Length; i++)
		{
			string texName = string.Format("btl_prt_num_01_migoto_{0:00}", i);
			UILayoutSprite uiLayout3 = new UILayoutSprite( UILayer.LAYER_FRONT, texName, greatStartX, greatStartY, greatWidth, greatHeight, false );
			uiLayout3.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject great = uiManager.CreateSprite( uiLayout3, null );
			UIManager.RelateParentChild( oxCorrectGreat, great );
			greatEffect[i] =great.GetComponent<UISprite>();

			greatStartX += addX;
		}

		oxCorrectGreat.SetActive( false );

		// This AnimationObject is what DispOXCorrectNumEff resets, scales and fades, and what
		// FinishDispOxCorrectNum hides.
		oxCorrectNumRoot = new AnimationObject();
		oxCorrectNumRoot.Init(baseRoot);
		oxCorrectNumRoot.AnimeObject.SetActive( false );
	}

	/// <summary>
	/// OX不正解を作成する
	/// </summary>
	private void CreateOxDiscorrect()
	{
		UIManager uiManager = UIManager.Instance;

		int fireFlowerWidth = 120,
			fireFlowerHeight = 236;
		int fireFlowerX = 281,
			fireFlowerY = 634;

		// Unnamed root, placed like oxCorrectEff at screen point (404, 791) and moved by
		// SetOxDiscorrectEffPosition.
		oxDiscorrectEff = new GameObject();
		oxDiscorrectLine = new AnimationObject();
		UILayoutSprite uiLayout = new UILayoutSprite( UILayer.LAYER_FRONT, "btl_prt_fuseikai_eff", fireFlowerX, fireFlowerY, fireFlowerWidth, fireFlowerHeight, false );
		uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
        uiLayout.uiAtlas = battleEffectAtlas;
		GameObject lineAnime = uiManager.CreateSprite( uiLayout, null );
		lineAnime.name = "OxDisCorrectLine";
		oxDiscorrectEff.transform.parent = lineAnime.transform.parent;
		oxDiscorrectEff.transform.localPosition = UIManager.ScreenToWorldPoint(404, 791);
		oxDiscorrectEff.transform.localScale = Vector3.one;

		UIManager.RelateParentChild( oxDiscorrectEff, lineAnime );
		oxDiscorrectLine.Init( lineAnime );

		// 不正解ラベル
		oxDiscorrectLabel = new AnimationObject();

		GameObject labelRoot = new GameObject( "OxDiscorrectLabelRoot" );
		labelRoot.transform.parent = oxDiscorrectEff.transform;
		labelRoot.transform.localPosition = Vector3.zero;
		labelRoot.transform.localScale = Vector3.one;

		int spriteStartX = 291;
		int spriteStartY = 613;
		int spriteWidth = 96;
		int spriteHeight = 96;
		// Each label character is centred half its width right of its start, giving centres at x
		// 339, 410 and 481 and y 661.
		int addX = 71;

		for( int i = 0; i < 3; i++ )
		{
			string texName = string.Format( "btl_prt_fuseikai_{0:00}", i );
			UILayoutSprite uiLayout1 = new UILayoutSprite( UILayer.LAYER_FRONT, texName, spriteStartX + spriteWidth / 2, spriteStartY + spriteHeight / 2, spriteWidth, spriteHeight, false );
			uiLayout1.uiAtlas = battleEffectAtlas;
			GameObject sprite = uiManager.CreateSprite( uiLayout1, null );
			UIManager.RelateParentChild( labelRoot, sprite );

			spriteStartX += addX;
		}

		oxDiscorrectLabel.Init( labelRoot );
		oxDiscorrectEff.SetActive( false );
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public void OnFinalize() {
		// Destroys these seven roots built by Init; their child sprites, including the quest clear
		// light under questClear, go with them. The null checks let it run even if Init stopped
		// partway.
		if( correctEff != null )
        {
			GameObject.Destroy( correctEff );
		}

		if( oxCorrectEff != null )
		{
			GameObject.Destroy( oxCorrectEff );
		}

		if( discorrectEff != null ) {
			GameObject.Destroy( discorrectEff );
		}

		if( oxDiscorrectEff != null )
		{
			GameObject.Destroy( oxDiscorrectEff );
		}

		// テン子とアかつき
		if( tenkoAndElnedor != null )
		{
			GameObject.Destroy( tenkoAndElnedor );
		}

		if( questClear != null )
		{
			GameObject.Destroy( questClear );
		}

		if( questMiss != null )
        {
			GameObject.Destroy( questMiss );
		}
	}

	/// <summary>
	/// アニメ開始
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="option">OXクエスト用オプション</param>
	public void StartAnime( BTL_EFF_TYPE type, int option = 0) {
		// Every call restarts the clock, even when an earlier effect is still playing.
		isPlayAnime = true;
		startTimer = Time.time;
		// Resets the circle, miss text and cross strokes that earlier runs left filled or faded,
		// whatever type is starting.
		uiMaruSprite.alpha = 1;
		uiMaruSprite.fillAmount = 0;

		questMissSprite0.alpha = 1;
		questMissSprite1.alpha = 1;

		for( int i = 0; i < 2; i ++)
        {
			uiBatsuSprite[i].fillAmount = 0;
			uiBatsuSprite[i].alpha = 1;
		}
		// Must be set before Update runs again, since Update picks the per-type function from it.
		btlEffectType = type;
		// BET_BATSU matches none of these branches; its cross is drawn only by UpdateBatsuEff from
		// startTimer.
		if( btlEffectType == BTL_EFF_TYPE.BET_MARU )
		{
			this.StartCoroutine( DispCorrectEff() );
			// A quick response adds the character jump; otherwise isAnimeEndStart is set at once
			// so nothing waits for it.
			if( btlCtrl.IsQuickRespond )
			{
				this.StartCoroutine( DispCorrectTenkoAnime() );
			}
			else
			{
				isAnimeEndStart = true;
			}
			// SE設定
			this.StartCoroutine( PlaySeFourSel() );
		}
		else if( btlEffectType == BTL_EFF_TYPE.BET_OX_CORRECT )
		{
			// 前回のOX問題のSEを止める
			this.StopCoroutine( "PlaySeTwoSel" );
			this.StopCoroutine( "DispOXCorrectEff" );
			this.StopCoroutine( "DispOXCorrectNumEff" );

			// 連続正解数によるSEの再生
			this.StartCoroutine( "PlaySeTwoSel" );

			// option > 0 places the effect over the left answer (screen x 136), otherwise over the
			// right one (x 404).
			SetOxCorrectEffPosition(option > 0 );
			this.StartCoroutine( "DispOXCorrectEff" );

			this.StartCoroutine( "DispOXCorrectNumEff" );
		}
		else if( btlEffectType == BTL_EFF_TYPE.BET_OX_DISCORRECT )
		{
			this.StopCoroutine( "DispOXDiscorrectEff" );
			SetOxDiscorrectEffPosition(option > 0 );
			this.StartCoroutine( "DispOXDiscorrectEff" );
		}
		else if( btlEffectType == BTL_EFF_TYPE.BET_QUEST_CLEAR ) {
			this.StartCoroutine( DispQuestClearEff() );
		}
		else if( btlEffectType == BTL_EFF_TYPE.BET_QUEST_MISS )
		{
			this.StartCoroutine( DispQuestMissEff() );
		}
		else if( btlEffectType == BTL_EFF_TYPE.BET_TRAINING_END )
		{
			// Training end reuses the quest clear screen and timing with different text sprites.
			this.StartCoroutine( DispTrainingEndEff() );
		}
	}

	// クリアのエフェクト終了
	private void FinishDispQuestClearAnime()
	{
		// Hides the characters and the clear root and clears isPlayAnime.
		tenkoAndElnedor.SetActive( false );
		questClear.SetActive( false );
		isPlayAnime = false;
	}

	private IEnumerator DispOXCorrectNumEff()
	{
		// Each run starts from the root's reset transform, visible, with the brush base shown and
		// the ten-streak sprites hidden.
		oxCorrectNumRoot.ResetTransform();
		oxCorrectNumRoot.AnimeObject.SetActive( true );
		oxCorrectBase.AnimeObject.SetActive( true );
		oxCorrectGreat.SetActive( false );

		// OX streak count from BattleController; exactly 1, ten or more, and everything else take
		// different branches.
		int correctNum = btlCtrl.OxContinuousCorrectNum;

		if( correctNum == 1 )
		{
			// The {0:00} format gives btl_prt_num_01_01; the same pattern names digits 00 to 09 in
			// the last branch.
			oxCorrectNumSprite.spriteName = string.Format("btl_prt_num_01_{0:00}", 1);
			oxCorrectBase.ResetTransform();
			oxCorrectNum.SetActive( true );
			int moveX = 300;
			// Slides along the brush's 10 degree tilt: moveY = (int)(300 × tan 10°) = (int)52.9 =
			// 52, so the base starts at screen point (130 - 300, 167 + 52) = (-170, 219).
			int moveY = (int)(moveX * Mathf.Tan( 10 * Mathf.Deg2Rad));
			POINTS16 fromPos = new POINTS16( (short)( 130 - moveX ), (short)( 167 + moveY ) );
			oxCorrectBase.AnimeObject.transform.localPosition = UIManager.ScreenToWorldPoint(fromPos.x, fromPos.y) - oxCorrectBase.AnimeObject.transform.parent.position;
			Vector2 toPos = (Vector2)oxCorrectBase.DefaultPosition;

			// Tweens the base back to its stored default position in MaxAnimeTime / 2, 0.15 s at
			// the default.
			UIAnimeRequestParamVector param = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, MaxAnimeTime / 2, toPos );
			UIAnimeManager.Instance.RequestAnime( oxCorrectBase.AnimeObject, param );
		}
		else if( correctNum >= 10 )
		{
			oxCorrectNumRoot.ResetTransform();
			for(int i = 0; i < greatEffect.Length; i ++)
			{
				// The four sprites start transparent and are faded in one by one below.
				greatEffect[i].alpha = 0;
			}
			oxCorrectNum.SetActive( false );
			oxCorrectGreat.SetActive( true );

			for( int i = 0; i < greatEffect.Length; ++i )
			{
				UIAnimeRequestParamFloat paramF0 = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, MaxAnimeTime / 2, 1.0f );
				UIAnimeManager.Instance.RequestAnime( greatEffect[i].gameObject, paramF0 );
				// Each fade starts MaxAnimeTime / 4 after the last, so at the default the fourth
				// starts 0.225 s after the first.
				yield return new WaitForSeconds(MaxAnimeTime / 4);
			}
			Vector3 toScl = new Vector3( 1.5f, 1.5f, 1.0f );
			UIAnimeRequestParamVector paramS = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, MaxAnimeTime / 2, toScl );
			// After the four fades, the whole root grows to 1.5 and, MaxAnimeTime / 3 later, fades
			// to 0; that fade request names FinishDispOxCorrectNum, which hides the root and
			// restores its alpha.
			UIAnimeManager.Instance.RequestAnime( oxCorrectNumRoot.AnimeObject, paramS );

			yield return new WaitForSeconds(MaxAnimeTime / 3);

			UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, MaxAnimeTime / 2, 0.0f, this, "FinishDispOxCorrectNum" );
			UIAnimeManager.Instance.RequestAnime( oxCorrectNumRoot.AnimeObject, paramF );
		}
		else
		{

			// Counts of 0 and 2 to 9 land here; negative counts are clamped to 0 so the name stays
			// within _00 to _09.
			correctNum = Mathf.Clamp( correctNum, 0, 9 );
			oxCorrectNumSprite.spriteName = string.Format("btl_prt_num_01_{0:00}", correctNum);
			oxCorrectNum.SetActive( true );
			oxCorrectGreat.SetActive( false );

			float scale = 1.5f;
			oxCorrectNumSprite.alpha = 0;
			Vector3 nowScl = oxCorrectNumSprite.gameObject.transform.localScale;
			// The digit is enlarged by 1.5 and hidden, then tweened toward a scale of (1 / 1.5, 1
			// / 1.5, 1) ≈ 0.667 and alpha 1 over MaxAnimeTime / 2.
			oxCorrectNumSprite.gameObject.transform.localScale = new Vector3( nowScl.x * scale, nowScl.y * scale, nowScl.z );

			Vector3 toScl = new Vector3( 1 / scale, 1 / scale, 1.0f );
			UIAnimeRequestParamVector paramS = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, MaxAnimeTime / 2, toScl );
			UIAnimeManager.Instance.RequestAnime( oxCorrectNumSprite.gameObject, paramS );

			UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, MaxAnimeTime / 2, 1.0f );
			UIAnimeManager.Instance.RequestAnime( oxCorrectNumSprite.gameObject, paramF );
		}
	}

	private void FinishDispOxCorrectNum()
	{
		// Step named in the fade requests of the ten-streak branch and of FadeOutOXCorrect. It
		// hides and resets the root and puts its widget alpha back to 1 so the next run does not
		// start transparent.
		oxCorrectNumRoot.AnimeObject.SetActive( false );
		oxCorrectNumRoot.ResetTransform();

		UIWidget widget = oxCorrectNumRoot.AnimeObject.GetComponent<UIWidget>();
		widget.alpha = 1.0f;
	}

	private IEnumerator DispOXCorrectEff()
	{
		// Hides every other effect root so only the OX correct effect shows; the firework stays
		// hidden until the label has begun moving.
		discorrectEff.SetActive(false);
        tenkoAndElnedor.SetActive(false);
        correctEff.SetActive(false);
        questClear.SetActive(false);
        questMiss.SetActive(false);
		oxCorrectEff.SetActive( true );
		oxDiscorrectEff.SetActive( false );
		oxCorrectFireFlower.AnimeObject.SetActive( false );

		// ①ラベルを上から元の位置へ移動
		Transform tran = oxCorrectLabel.AnimeObject.transform;
		// The label drops from 47 units above its root to 0 over MaxAnimeTime / 2.
		tran.localPosition = new Vector3( 0, 47, 0 );
		Vector3 toPos = Vector3.zero;
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, MaxAnimeTime / 2, toPos );
		UIAnimeManager.Instance.RequestAnime( oxCorrectLabel.AnimeObject, param );

		// The firework starts MaxAnimeTime / 3 after the label, 0.1 s at the default.
		yield return new WaitForSeconds( MaxAnimeTime / 3 );

		// ②花火を拡大
		oxCorrectFireFlower.AnimeObject.SetActive( true );
		oxCorrectFireFlower.ResetTransform();
		Vector3 toScale = new Vector3( 1.5f, 1.5f, 1.0f );
		// Scales the firework to 1.5 over MaxAnimeTime. The request names FinishOxCorrectEffect,
		// which hides the effect and clears isPlayAnime for this type, since UpdateOxMaruEff does
		// nothing.
		UIAnimeRequestParamVector paramS = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, MaxAnimeTime, toScale, this, "FinishOxCorrectEffect" );
		UIAnimeManager.Instance.RequestAnime( oxCorrectFireFlower.AnimeObject, paramS );

		yield return null;
	}

	private void FinishOxCorrectEffect()
	{
		// Hides the OX correct root and ends playback; the OX number root is hidden separately by
		// FinishDispOxCorrectNum.
		oxCorrectEff.SetActive( false );
		isPlayAnime = false;
	}

	private IEnumerator DispOXDiscorrectEff()
	{
		// Same sequence as DispOXCorrectEff: other roots hidden, the label dropped from 47 units,
		// and the wavy line started MaxAnimeTime / 3 later.
		discorrectEff.SetActive( false );
        tenkoAndElnedor.SetActive( false );
        correctEff.SetActive( false );
        questClear.SetActive( false );
		questMiss.SetActive( false );
		oxCorrectEff.SetActive( false );
		oxDiscorrectEff.SetActive( true );
		oxDiscorrectLine.AnimeObject.SetActive( false );

		Transform tran = oxDiscorrectLabel.AnimeObject.transform;
		tran.localPosition = new Vector3( 0, 47, 0 );
		Vector3 toPos = Vector3.zero;
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, MaxAnimeTime / 2, toPos );
		UIAnimeManager.Instance.RequestAnime( oxDiscorrectLabel.AnimeObject, param );

		yield return new WaitForSeconds( MaxAnimeTime / 3 );

		oxDiscorrectLine.AnimeObject.SetActive( true );
		oxDiscorrectLine.ResetTransform();
		Vector3 nowScl = oxDiscorrectLine.AnimeObject.transform.localScale;
		// The line is halved vertically before tweening toward a y scale of 2 over MaxAnimeTime.
		// FinishOxDiscorrectEffect, named in the request, ends this type because UpdateOxBatsuEff
		// does nothing.
		oxDiscorrectLine.AnimeObject.transform.localScale = new Vector3( nowScl.x, nowScl.y/2, nowScl.z );
		Vector3 toScale = new Vector3( 1.0f, 2.0f, 1.0f );
		UIAnimeRequestParamVector paramS = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, MaxAnimeTime, toScale, this, "FinishOxDiscorrectEffect" );
		UIAnimeManager.Instance.RequestAnime( oxDiscorrectLine.AnimeObject, paramS );

		yield return null;
	}

	private void FinishOxDiscorrectEffect()
	{
		// Hides the OX incorrect root and clears isPlayAnime.
		oxDiscorrectEff.SetActive( false );
		isPlayAnime = false;
	}

	/// <summary>
	/// SE 4択用演出時のSE
	/// </summary>
	IEnumerator PlaySeFourSel()
	{
		// The sound starts 0.55 s after StartAnime, independent of MaxAnimeTime.
		yield return new WaitForSeconds( 0.55f );
		E_SE seID = E_SE.COMMON_END;

		// Picks the highest threshold reached: 12 gives the 10-chain sound, 7 the 5-chain sound, 3
		// or 4 the 3-chain sound, and 0 to 2 leave COMMON_END, which plays nothing.
		int correctNum = btlCtrl.FourSelContinuousCorrectNum;
		if( correctNum >= 10 )
		{
			seID = E_SE.BTL_UI_10CHAIN;
		}
		else if( correctNum >= 5 )
		{
			seID = E_SE.BTL_UI_5CHAIN;
		}
		else if( correctNum >= 3 )
		{
			seID = E_SE.BTL_UI_3CHAIN;
		}

		if( seID != E_SE.COMMON_END )
		{
			SoundManager.Instance.PlaySE( seID, 0.5f );
		}

		yield return new WaitForSeconds( 0.08f );
		yield return null;
	}

	IEnumerator PlaySeTwoSel()
	{
		yield return new WaitForSeconds( 0.55f );
		E_SE seID = E_SE.COMMON_END;

		// Same thresholds as PlaySeFourSel, applied to the OX streak; StartAnime stops any earlier
		// run by name before starting this one.
		int correctNum = btlCtrl.OxContinuousCorrectNum;
		if( correctNum >= 10 )
		{
			seID = E_SE.BTL_UI_10CHAIN;
		}
		else if( correctNum >= 5 )
		{
			seID = E_SE.BTL_UI_5CHAIN;
		}
		else if( correctNum >= 3 )
		{
			seID = E_SE.BTL_UI_3CHAIN;
		}

		if( seID != E_SE.COMMON_END )
		{
			SoundManager.Instance.PlaySE( seID, 0.5f );
		}

		yield return null;
	}

	/// <summary>
	/// 2択正解演出の位置設定
	/// </summary>
	/// <param name="isLeft"></param>
	private void SetOxCorrectEffPosition( bool isLeft )
	{
		// Screen x 136 for the left answer and 404 for the right, both at y 791;
		// SetOxDiscorrectEffPosition uses the same points.
		oxCorrectEff.transform.localPosition = isLeft ? UIManager.ScreenToWorldPoint(136, 791) : UIManager.ScreenToWorldPoint(404, 791);
	}

	private void SetOxDiscorrectEffPosition( bool isLeft )
	{
		oxDiscorrectEff.transform.localPosition = isLeft ? UIManager.ScreenToWorldPoint(136, 791) : UIManager.ScreenToWorldPoint(404, 791);
	}

	void Awake() {
		// The array size is MAX_BET_TYPE, and C# rejects an initializer whose count differs, so
		// adding an enum value without an entry here fails to compile. Entries must follow the
		// enum order because Update indexes by the enum value.
		execBtlUIEffectFunc = new ExecBtlUIEffectFunc[(int)BTL_EFF_TYPE.MAX_BET_TYPE] {
			UpdateMaruEff,
			UpdateBatsuEff,
			UpdateQuestClearEff,
			UpdateQuestMissEff,
			UpdateOxMaruEff,
			UpdateOxBatsuEff,
			UpdateTrainingEndEff,
		};
	}

	void Update() {
		if( isPlayAnime ) {
			int index = (int)btlEffectType;
			// Runs the current type's function every frame while playing; a type of -1 or
			// MAX_BET_TYPE would index outside the array.
			execBtlUIEffectFunc[index]();
		}
	}

	void OnDestroy() {
		// Clears each delegate and then the array, so Update must not run after this.
		if( execBtlUIEffectFunc != null ) {
			for( int i = 0 ; i < execBtlUIEffectFunc.Length; ++i ) {
				execBtlUIEffectFunc[ i ] = null;
			}
		}

		execBtlUIEffectFunc = null;
	}


	public IEnumerator FadeOutOXCorrect()
	{
		// Public coroutine: after 1.4 s it fades the OX number root to 0 over 0.5 s and then runs
		// FinishDispOxCorrectNum, the same ending the ten-streak branch uses.
		yield return new WaitForSeconds( 1.4f );

		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.5f, 0.0f, this, "FinishDispOxCorrectNum" );
		UIAnimeManager.Instance.RequestAnime( oxCorrectNumRoot.AnimeObject, paramF );

		yield return null;
	}

	/// <summary>
	/// Finalizes the tenko.
	/// </summary>
	public void FinalizeTenko()
	{
		// Puts the character root back at its origin and hides it.
		tenkoAndElnedor.transform.localPosition = Vector3.zero;
        tenkoAndElnedor.SetActive(false);
	}

	private IEnumerator DispCorrectTenkoAnime()
	{
		// Holds the circle's close in DispCorrectEff and UpdateMaruEff until the jump frames below
		// are done.
		isAnimeEndStart = false;
		int i = 0;

		// One alpha request is shared by both characters, fading them in over 0.05 s.
		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.05f, 1.0f );
		UIAnimeManager.Instance.RequestAnime( tenkoSprite.gameObject, paramF );
		UIAnimeManager.Instance.RequestAnime( elnedorSprite.gameObject, paramF );

		// 最初の間
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		// Five steps of MaxAnimeTime / 3 show jump frames 0, 1, 2, 3 and then 0 again.
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 1枚目 たーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 2枚目 だーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 3枚目 たーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 最後の間
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		i = 0;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// アニメ遷移
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		// Reached after six waits of MaxAnimeTime / 3, 0.6 s at the default, releasing the
		// circle's close.
		isAnimeEndStart = true;

		Vector3 shrinkVec = new Vector3( 1, 0.8f, 1 );
		// A 0.066 s squash to y 0.8, then a 0.132 s stretch to y 1.25 with a fade to 0 and a 20
		// unit rise, makes the characters hop out.
		UIAnimeRequestParamVector paramShrink = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.066f, shrinkVec );
		UIAnimeManager.Instance.RequestAnime( tenkoSprite.gameObject, paramShrink );
		UIAnimeManager.Instance.RequestAnime( elnedorSprite.gameObject, paramShrink );

		yield return new WaitForSeconds( 0.066f );
		
		Vector3 extendVec = new Vector3( 1, 1.25f, 1);
		UIAnimeRequestParamVector paramExtend = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.132f, extendVec );
		UIAnimeManager.Instance.RequestAnime(tenkoSprite.gameObject, paramExtend );
		UIAnimeManager.Instance.RequestAnime(elnedorSprite.gameObject, paramExtend );

		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.132f, 0.0f );
		UIAnimeManager.Instance.RequestAnime( tenkoSprite.gameObject, paramAlpha );
		UIAnimeManager.Instance.RequestAnime( elnedorSprite.gameObject, paramAlpha );

		// Targets are taken from the current positions, so the rise is 20 units above wherever the
		// sprites are; ResetAllAnimeTransform puts them back later.
		Vector3 akToVec = ( elnedorSprite.gameObject.transform.localPosition + new Vector3( 0, 20, 0 ) );
		Vector3 tkToVec = ( tenkoSprite.gameObject.transform.localPosition + new Vector3( 0, 20, 0 ) );

		UIAnimeRequestParamVector elnedorParamJump = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, 0.132f, akToVec );
		UIAnimeRequestParamVector tenkoParamJump = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, 0.132f, tkToVec );
		UIAnimeManager.Instance.RequestAnime( tenkoSprite.gameObject, tenkoParamJump );
		UIAnimeManager.Instance.RequestAnime( elnedorSprite.gameObject, elnedorParamJump );

		yield return new WaitForSeconds( 0.132f );
	}

	private IEnumerator DispQuestClearEff()
	{
		// Jump frames as in the correct effect, then the spin frames twice: 13 waits of
		// MaxAnimeTime / 3, 1.3 s at the default, before isAnimeFinish lets UpdateQuestClearEff
		// fade out.
		isAnimeFinish = false;
		int i = 0;

		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.05f, 1.0f );
		UIAnimeManager.Instance.RequestAnime( tenkoSprite.gameObject, paramF );
		UIAnimeManager.Instance.RequestAnime( elnedorSprite.gameObject, paramF );

		// 最初の間
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 1枚目 たーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 2枚目 だーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 3枚目 たーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 最後の間
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		i = 0;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
        elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// くるくる
		for( int j = 0; j < 2; ++j )
		{
			// 最初の間
			yield return new WaitForSeconds( MaxAnimeTime / 3 );
			i = 0;
			tenkoSprite.spriteName = tenkoSpinAnimeSprName[i];
			elnedorSprite.spriteName = elnedorSpinAnimeSprName[i];

			// 1枚目 たーん
			yield return new WaitForSeconds( MaxAnimeTime / 3 );
			++i;
			tenkoSprite.spriteName = tenkoSpinAnimeSprName[i];
			elnedorSprite.spriteName = elnedorSpinAnimeSprName[i];

			// 2枚目 だーん
			yield return new WaitForSeconds( MaxAnimeTime / 3 );
			++i;
			tenkoSprite.spriteName = tenkoSpinAnimeSprName[i];
			elnedorSprite.spriteName = elnedorSpinAnimeSprName[i];

			// 3枚目 たーん
			yield return new WaitForSeconds( MaxAnimeTime / 3 );
			++i;
			tenkoSprite.spriteName = tenkoSpinAnimeSprName[i];
			elnedorSprite.spriteName = elnedorSpinAnimeSprName[i];
		}

		// UpdateQuestClearEff and UpdateTrainingEndEff wait for this before starting their fade.
		isAnimeFinish = true;
	}

	private IEnumerator DispQuestMissEff()
	{
		// Five frame steps of MaxAnimeTime / 3, 0.5 s at the default, mixing the tenkoCry2 and
		// elnedorCry frame lists; UpdateQuestMissEff waits for isAnimeFinish before fading.
		isAnimeFinish = false;
		int i = 0;

		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.05f, 1.0f );
		UIAnimeManager.Instance.RequestAnime( tenkoSprite.gameObject, paramF );
		UIAnimeManager.Instance.RequestAnime( elnedorSprite.gameObject, paramF );

		// 最初の間
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		tenkoSprite.spriteName = tenkoCry2AnimeSprName[i];
		elnedorSprite.spriteName = elnedorCryAnimeSprName[i];

		// 1枚目 たーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoCry2AnimeSprName[i];
		elnedorSprite.spriteName = elnedorCryAnimeSprName[i];

		// 2枚目 だーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoCry2AnimeSprName[i];
		elnedorSprite.spriteName = elnedorCryAnimeSprName[i];

		// 3枚目 たーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoCry2AnimeSprName[i];
		elnedorSprite.spriteName = elnedorCryAnimeSprName[i];

		// 4枚目
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		// Only the first character gets a fifth frame; the second stays on its frame 3.
		++i;
		tenkoSprite.spriteName = tenkoCry2AnimeSprName[i]; // Last

		isAnimeFinish = true;
	}

	private IEnumerator DispTrainingEndEff()
	{
		// Switches the clear screen's two text sprites to the training end images before the same
		// clear animation plays.
		UISprite sprite0 = questClearStrSprite0.AnimeObject.GetComponent<UISprite>();
		sprite0.spriteName = "btl_prt_result_02_00";

		UISprite sprite1 = questClearStrSprite1.AnimeObject.GetComponent<UISprite>();
		sprite1.spriteName = "btl_prt_result_02_01";


		// From here the timing matches DispQuestClearEff: 13 frame steps before isAnimeFinish.
		isAnimeFinish = false;
		int i = 0;

		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.05f, 1.0f );
		UIAnimeManager.Instance.RequestAnime( tenkoSprite.gameObject, paramF );
		UIAnimeManager.Instance.RequestAnime( elnedorSprite.gameObject, paramF );

		// 最初の間
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
		elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 1枚目 たーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
		elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 2枚目 だーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
		elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 3枚目 たーん
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		++i;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
		elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// 最後の間
		yield return new WaitForSeconds( MaxAnimeTime / 3 );
		i = 0;
		tenkoSprite.spriteName = tenkoJumpAnimeSprName[i];
		elnedorSprite.spriteName = elnedorJumpAnimeSprName[i];

		// くるくる
		for( int j = 0; j < 2; ++j )
		{
			// 最初の間
			yield return new WaitForSeconds( MaxAnimeTime / 3 );
			i = 0;
			tenkoSprite.spriteName = tenkoSpinAnimeSprName[i];
			elnedorSprite.spriteName = elnedorSpinAnimeSprName[i];

			// 1枚目 たーん
			yield return new WaitForSeconds( MaxAnimeTime / 3 );
			++i;
			tenkoSprite.spriteName = tenkoSpinAnimeSprName[i];
			elnedorSprite.spriteName = elnedorSpinAnimeSprName[i];

			// 2枚目 だーん
			yield return new WaitForSeconds( MaxAnimeTime / 3 );
			++i;
			tenkoSprite.spriteName = tenkoSpinAnimeSprName[i];
			elnedorSprite.spriteName = elnedorSpinAnimeSprName[i];

			// 3枚目 たーん
			yield return new WaitForSeconds( MaxAnimeTime / 3 );
			++i;
			tenkoSprite.spriteName = tenkoSpinAnimeSprName[i];
			elnedorSprite.spriteName = elnedorSpinAnimeSprName[i];
		}

		isAnimeFinish = true;
	}

	private void UpdateContCorrectSprite()
	{
		// Counts of 100 or more show both digits with the digit-9 image, plus the PLUS sprite, so
		// the counter reads as 99 with a plus.
		const int SHOW_MAX_REN = 100; // 表示できる連続数の最大数

		int num = btlCtrl.FourSelContinuousCorrectNum;

		if( num >= SHOW_MAX_REN )
		{
			continuousCorrect[(int)ContCorrectSpriteType.ONE_PLACE].spriteName = "btl_prt_num_01_09";
			continuousCorrect[(int)ContCorrectSpriteType.ONE_PLACE].gameObject.SetActive( true );

			continuousCorrect[(int)ContCorrectSpriteType.TEN_PLACE].spriteName = "btl_prt_num_01_09";
			continuousCorrect[(int)ContCorrectSpriteType.TEN_PLACE].gameObject.SetActive( true );

			continuousCorrect[(int)ContCorrectSpriteType.PLUS].gameObject.SetActive( true );
			continuousCorrect[(int)ContCorrectSpriteType.RENZOKU].gameObject.SetActive( true );
		}
		else if( num == 1 )
		{
			// A streak of exactly one shows no counter at all.
			continuousCorrect[(int)ContCorrectSpriteType.ONE_PLACE].gameObject.SetActive( false );
			continuousCorrect[(int)ContCorrectSpriteType.TEN_PLACE].gameObject.SetActive( false );
			continuousCorrect[(int)ContCorrectSpriteType.PLUS].gameObject.SetActive( false );
			continuousCorrect[(int)ContCorrectSpriteType.RENZOKU].gameObject.SetActive( false );
		}
		else
		{
			// Example: 23 gives tens 2 (btl_prt_num_01_02) and ones 3; 7 gives tens 0, so the tens
			// sprite is hidden and only _07 shows. A count of 0 also lands here and shows _00.
			int tenPlaceNum = num / 10;
			int onePlaceNum = num % 10;

			if( tenPlaceNum > 0 )
			{
				string texName = string.Format( "btl_prt_num_01_{0:00}", tenPlaceNum );
				continuousCorrect[(int)ContCorrectSpriteType.TEN_PLACE].spriteName = texName;
				continuousCorrect[(int)ContCorrectSpriteType.TEN_PLACE].gameObject.SetActive( true );
			}
			else
			{
				continuousCorrect[(int)ContCorrectSpriteType.TEN_PLACE].gameObject.SetActive( false );
			}

			string texName1 = string.Format( "btl_prt_num_01_{0:00}", onePlaceNum );
			continuousCorrect[(int)ContCorrectSpriteType.ONE_PLACE].spriteName = texName1;
			continuousCorrect[(int)ContCorrectSpriteType.ONE_PLACE].gameObject.SetActive( true );

			continuousCorrect[(int)ContCorrectSpriteType.PLUS].gameObject.SetActive( false );
			continuousCorrect[(int)ContCorrectSpriteType.RENZOKU].gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// 正解演出用の処理
	/// </summary>
	private IEnumerator DispCorrectEff() {
		isAnimeFinish = false;

		// The ticker tape effect is requested at x = ImageWidth / 2 and y = ImageHeight / 2 - 50.
		int posX = UIManager.Instance.ImageWidth / 2;
		int posY = UIManager.Instance.ImageHeight / 2 - 50;
		EffectRequestParam param = new EffectRequestParam( EffectID.EFF_CMN_TICKER_TAPE, posX, posY, 0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT );
		EffectManager.Instance.RequestEffect( param );

		seikai_00.alpha = 0;
		// Both characters start transparent and turned 180 degrees; each then fades in over 0.05 s
		// while rotating back to 0 over 0.15 s.
		seikai_00.gameObject.transform.localRotation = Quaternion.Euler( 0, 0 , 180 );
		seikai_01.alpha = 0;
		seikai_01.gameObject.transform.localRotation = Quaternion.Euler( 0, 0 , 180 );

		// The counter root stays hidden until the second character appears, while
		// UpdateContCorrectSprite chooses its digits.
		continuousCorrectRoot.SetActive( false );

		UpdateContCorrectSprite();

		// Steps of MaxAnimeTime / 4, 0.075 s at the default, separate the first character, the
		// second one and each counter sprite.
		yield return new WaitForSeconds( MaxAnimeTime / 4 );
		// 「正」現れる
		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.05f, 1.0f );
		UIAnimeManager.Instance.RequestAnime( seikai_00.gameObject, paramF );

		const float ROTATE_TIME = 0.15f;
		UIAnimeRequestParamQuaternion paramQ = new UIAnimeRequestParamQuaternion( UIAnimeType.UAT_ROTATION, ROTATE_TIME, 0.0f );
		UIAnimeManager.Instance.RequestAnime( seikai_00.gameObject, paramQ );

		yield return new WaitForSeconds( MaxAnimeTime / 4 );

		// 「解」現れる
		UIAnimeManager.Instance.RequestAnime( seikai_01.gameObject, paramF );
		UIAnimeManager.Instance.RequestAnime( seikai_01.gameObject, paramQ );
		continuousCorrectRoot.SetActive( true );

		// Sets alpha 1 on all four counter sprites in enum order, undoing the last fade by
		// UpdateMaruEff; sprites deactivated by UpdateContCorrectSprite stay hidden.
		foreach( UISprite sprite in continuousCorrect ) {
			sprite.alpha = 1;
			yield return new WaitForSeconds( MaxAnimeTime / 4 );
		}


		// クイック応答正解なら0秒スタート
		float startTime = btlCtrl.IsQuickRespond ? 0.0f : Time.time;
        const float STATEMENT_BASE_TIME = 0.66f;
        // With a quick response startTime is 0, so the elapsed value is the whole Time.time and
        // the loop ends once Time.time passes 0.66 s or isAnimeEndStart is set; without one,
        // StartAnime has already set isAnimeEndStart and the loop ends at once.
        while( !isAnimeEndStart && ((Time.time-startTime) <= STATEMENT_BASE_TIME) )
		{
			yield return null;
		}

		// Close, all over 0.264 s: the characters squash to 1% width, fade out and rise 20 units,
		// while the circle rotates to 0, fades and shrinks to 1%.
		Vector3 shrinkVec = new Vector3( 0.01f, 1, 1 );
		UIAnimeRequestParamVector paramShrink = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.264f, shrinkVec );
		UIAnimeManager.Instance.RequestAnime( seikai_00.gameObject, paramShrink );
		UIAnimeManager.Instance.RequestAnime( seikai_01.gameObject, paramShrink );

		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.264f, 0.0f );
		UIAnimeManager.Instance.RequestAnime( seikai_00.gameObject, paramAlpha );
		UIAnimeManager.Instance.RequestAnime( seikai_01.gameObject, paramAlpha );

		Vector3 toVecLeft = ( seikai_00.gameObject.transform.localPosition + new Vector3( 0, 20, 0 ) );
		Vector3 toVecRight = ( seikai_01.gameObject.transform.localPosition + new Vector3( 0, 20, 0 ) );

		UIAnimeRequestParamVector leftParamJump = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, 0.264f, toVecLeft );
		UIAnimeRequestParamVector rightParamJump = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, 0.264f, toVecRight );
		UIAnimeManager.Instance.RequestAnime( seikai_00.gameObject, leftParamJump );
		UIAnimeManager.Instance.RequestAnime( seikai_01.gameObject, rightParamJump );

		Vector3 shrinkCircleVec = new Vector3( 0.01f, 0.01f, 1 );
		UIAnimeRequestParamQuaternion paramRotation = new UIAnimeRequestParamQuaternion( UIAnimeType.UAT_ROTATION, 0.264f, 0.0f );
		UIAnimeRequestParamVector paramShrinkCircle = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.264f, shrinkCircleVec );
		UIAnimeManager.Instance.RequestAnime( correctAnime.AnimeObject, paramRotation );
		UIAnimeManager.Instance.RequestAnime( correctAnime.AnimeObject, paramAlpha );
		UIAnimeManager.Instance.RequestAnime( correctAnime.AnimeObject, paramShrinkCircle );

		yield return new WaitForSeconds( 0.264f );
		// Lets UpdateMaruEff end the effect once the counter has also faded.
		isAnimeFinish = true;
	}

	private void ResetAllAnimeTransform()
	{
		// Calls ResetTransform on the five AnimationObjects that the correct-answer coroutines
		// rotate, scale and move, so the next run starts from the built layout.
		seikaiAnime0.ResetTransform();
		seikaiAnime1.ResetTransform();
		elnedorAnime.ResetTransform();
		tenkoAnime.ResetTransform();
		correctAnime.ResetTransform();
	}

	private void UpdateMaruEff() {
		// Re-applied every frame: only correctEff is shown, plus the characters when the answer
		// was a quick response.
		discorrectEff.SetActive( false );
        tenkoAndElnedor.SetActive(btlCtrl.IsQuickRespond );
        correctEff.SetActive( true );
		questClear.SetActive( false );
		questMiss.SetActive( false );
		oxCorrectEff.SetActive( false );
		oxDiscorrectEff.SetActive( false );
		
        

		// 適当に2秒で止める
		float tim = (Time.time - startTimer) / MaxAnimeTime;
		if(tim > 2 && isAnimeEndStart ) {
			// The counter alpha falls from 1 at 0.6 s elapsed to 0 at 1.2 s: at 0.9 s, alpha = -1
			// / 0.6 × 0.3 + 1 = 0.5.
			float alpha = (-1)/( MaxAnimeTime * 2 ) * ((Time.time-startTimer) - 0.6f ) + 1;
			alpha = Mathf.Clamp( alpha, 0, 1 );
            for( int i = 0; i < continuousCorrect.Length; ++i )
            {
                continuousCorrect[i].alpha = alpha;
            }

			// Ends when the counter alpha is at most 0.1, at 1.14 s with the default, and
			// DispCorrectEff has finished its close; transforms are reset first so the next circle
			// starts from its built state.
			if( alpha <= 0.1f && isAnimeFinish )
			{
				ResetAllAnimeTransform();
				isPlayAnime = false;
        		correctEff.SetActive( false );
        		tenkoAndElnedor.SetActive( false );
			}
		}
		else {
			// If tim is past 2 but isAnimeEndStart is still false, this branch keeps the fill at
			// 1.
			tim = Mathf.Min(tim, 1);
			uiMaruSprite.fillAmount = tim;
		}
	}

	/// <summary>
	/// 不正解演出用の処理
	/// </summary>
	private void UpdateBatsuEff() {
		// Re-applied every frame so only the cross root shows.
		correctEff.SetActive( false );
		discorrectEff.SetActive( true );
        tenkoAndElnedor.SetActive( false );
		questClear.SetActive( false );
		questMiss.SetActive( false );
		oxCorrectEff.SetActive( false );
		oxDiscorrectEff.SetActive( false );
		
		// With MaxAnimeTime 0.3, stroke 0 fills over 0 to 0.15 s, stroke 1 over 0.15 to 0.3 s,
		// both hold until 0.6 s, then fade together.
		float tim = (Time.time - startTimer) / MaxAnimeTime;
		if(tim < 0.5f) {
			uiBatsuSprite[0].fillAmount = tim * 2;
		}
		else if( tim > 2 ) {
			uiBatsuSprite[0].fillAmount = 1;
			uiBatsuSprite[1].fillAmount = 1;
			// Alpha falls from 1 at 2 × MaxAnimeTime to 0 one MaxAnimeTime later: at 0.75 s, 1 -
			// 0.15 / 0.3 = 0.5. The effect ends on the first frame where it is negative.
			float alpha = 1 - ( Time.time - startTimer - (MaxAnimeTime * 2) ) / ( MaxAnimeTime);
			uiBatsuSprite[0].alpha = alpha;
			uiBatsuSprite[1].alpha = alpha;
			if( alpha < 0 ) {
				isPlayAnime = false;
				discorrectEff.SetActive( false );
			}
		}
		else {
			// Stroke 0 is clamped full here, and tim × 2 - 1 maps tim 0.5 to 0 and tim 1.0 to 1
			// for stroke 1.
			uiBatsuSprite[0].fillAmount = Mathf.Min(tim*2, 1);
			float alpha = Mathf.Min(tim*2 - 1, 1);
			uiBatsuSprite[1].fillAmount = alpha;
		}
	}

	// クエストクリア演出処理
	private void UpdateQuestClear0( float diffTime ) {
		// Times in seconds since StartAnime, compared against diffTime.
		const float START_TIME = 0.16666667f;
		const float MUST_DISPLAYED_END_TIME = 0.36666667f;
		const float END_TIME = 0.46666667f;

		const float MIN_ALPHA = 0.3f;
		GameObject sprite = questClearSprite[0].AnimeObject;

		UISprite t_sprite = sprite.GetComponent<UISprite>();

		if( diffTime < START_TIME ) 
		{
			// Ring 0 fades in to 0.3 over the first 0.1667 s, keeps that alpha until 0.3667 s,
			// then is set to 1 and falls to 0 by 0.4667 s: at 0.4167 s, 1 - 0.05 / 0.1 = 0.5.
			t_sprite.alpha = MIN_ALPHA * ( diffTime / START_TIME );
		}
		else if( diffTime >= MUST_DISPLAYED_END_TIME )
		{
			float time = diffTime - MUST_DISPLAYED_END_TIME;
			t_sprite.alpha = 1 - ( time / ( END_TIME - MUST_DISPLAYED_END_TIME ) );
		}

		Vector3 min = questClearSprite[0].DefaultScale;
		Vector3 max = questClearSprite[0].DefaultScale * 2.0f;
		if( diffTime < MUST_DISPLAYED_END_TIME )
		{
			float time = diffTime / MUST_DISPLAYED_END_TIME;
			// Shrinks from twice the default scale to the default over 0.3667 s: at 0.1833 s, t =
			// 0.5 gives 1.5 times.
			sprite.transform.localScale = ( ( 1 - time ) * max ) + ( time * min );
		}
		else
		{
			sprite.transform.localScale = min;
		}
	}

	private void UpdateQuestClear1( float diffTime ) {
		// Ring 1 is untouched for 0.1 s, fades in to 0.3 by 0.2667 s, then goes from 1 to 0
		// between 0.4667 and 0.5667 s.
		const float START_TIME = 0.1f;
		const float MUST_DISPLAYED_START_TIME = 0.26666668f;
		const float MUST_DISPLAYED_END_TIME = 0.46666667f;
		const float END_TIME = 0.56666666f;

		const float MIN_ALPHA = 0.3f;
		GameObject sprite = questClearSprite[1].AnimeObject;
		UISprite t_sprite = sprite.GetComponent<UISprite>();

		if( diffTime < START_TIME ) 
		{
		}
		else if( diffTime < MUST_DISPLAYED_START_TIME )
		{
			float time = diffTime - START_TIME;
			t_sprite.alpha = MIN_ALPHA * ( time / ( MUST_DISPLAYED_START_TIME - START_TIME ) );
		}
		else if( diffTime >= MUST_DISPLAYED_END_TIME )
		{
			float time = diffTime - MUST_DISPLAYED_END_TIME;
			t_sprite.alpha = 1 - ( time / ( END_TIME - MUST_DISPLAYED_END_TIME ) );
		}


		// Scale bounds come from ring 0's DefaultScale; all three rings were built from the same
		// layout values in CreateQuestClear.
		Vector3 min = questClearSprite[0].DefaultScale;
		Vector3 max = questClearSprite[0].DefaultScale * 2.0f;
		if( diffTime < START_TIME ) 
		{
		}
		else if( diffTime < MUST_DISPLAYED_END_TIME )
		{
			float time = diffTime - START_TIME;
			// Shrinks from 2× to 1× between 0.1 and 0.4667 s: at 0.2833 s, t = 0.5 gives 1.5×.
			float t = time / ( MUST_DISPLAYED_END_TIME - START_TIME );
			sprite.transform.localScale = ( ( 1 - t ) * max ) + ( t * min );
		}
		else
		{
			sprite.transform.localScale = min;
		}
	}

	private void UpdateQuestClear2( float diffTime ) {
		// Ring 2 fades in to 0.4 between 0.1667 and 0.4 s, then keeps rising: at 0.5333 s alpha is
		// 0.4 + 0.1333 / 0.2667 = 0.9.
		const float START_TIME = 0.16666667f;
		const float MUST_DISPLAYED_START_TIME = 0.4f;
		const float MUST_DISPLAYED_END_TIME = 0.53333336f;
		const float END_TIME = 0.6666667f;
		const float MIN_ALPHA = 0.4f;

		GameObject sprite = questClearSprite[2].AnimeObject;
		UISprite t_sprite = sprite.GetComponent<UISprite>();

		if( diffTime < START_TIME ) 
		{
		}
		else if( diffTime < MUST_DISPLAYED_START_TIME )
		{
			float time = diffTime - START_TIME;
			t_sprite.alpha = MIN_ALPHA * ( time / ( MUST_DISPLAYED_START_TIME - START_TIME ) );
		}
		else
		{
			const float maxAlpha = 1.0f;
			float time = diffTime - MUST_DISPLAYED_START_TIME;
			t_sprite.alpha = MIN_ALPHA + ( maxAlpha * ( time / ( END_TIME - MUST_DISPLAYED_START_TIME ) ) );
		}

		if( diffTime < START_TIME ) 
		{
		}
		else if( diffTime < MUST_DISPLAYED_START_TIME )
		{
			// Scale eases down in three stages: 2× to 1.2× by 0.4 s, 1.2× to 1.05× by 0.5333 s,
			// then 1.05× to 1× by 0.6667 s.
			Vector3 min = questClearSprite[0].DefaultScale * 1.2f;
			Vector3 max = questClearSprite[0].DefaultScale * 2.0f;

			float time = diffTime - START_TIME;
			float t = time / ( MUST_DISPLAYED_START_TIME - START_TIME );
			sprite.transform.localScale = ( ( 1 - t ) * max ) + ( t * min );
		}
		else if( diffTime < MUST_DISPLAYED_END_TIME )
		{
			Vector3 min = questClearSprite[0].DefaultScale * 1.05f;
			Vector3 max = questClearSprite[0].DefaultScale * 1.2f;

			float time = diffTime - MUST_DISPLAYED_START_TIME;
			float t = time / ( MUST_DISPLAYED_END_TIME - MUST_DISPLAYED_START_TIME );
			sprite.transform.localScale = ( ( 1 - t ) * max ) + ( t * min );
		}
		else
		{
			Vector3 min = questClearSprite[0].DefaultScale;
			Vector3 max = questClearSprite[0].DefaultScale * 1.05f;

			float time = diffTime - MUST_DISPLAYED_END_TIME;
			float t = time / ( END_TIME - MUST_DISPLAYED_END_TIME );
			sprite.transform.localScale = ( ( 1 - t ) * max ) + ( t * min );
		}

	}

	private void UpdateQuestClearLight( float diffTime ) {
		const float START_TIME = 0.5f;

		// Grows from 0.5× to 1.5× its default scale over the first 0.5 s, then holds at 1.5×.
		Vector3 min = questClearLightSprite.DefaultScale * 0.5f;
		Vector3 max = questClearLightSprite.DefaultScale * 1.5f;
		GameObject sprite = questClearLightSprite.AnimeObject;

		if( diffTime < START_TIME )
		{
			float t = diffTime / START_TIME;
			sprite.transform.localScale = ( ( 1 - t ) * min ) + ( t * max );
		}
		else
		{
			sprite.transform.localScale = max;
		}

		// Turns at 30 degrees per second about z: at 1 s it sits at -30 degrees.
		sprite.transform.localRotation = Quaternion.Euler( 0, 0, -diffTime * 30 );
	}

	private void UpdateQuestClearStr0( float diffTime )
	{
		const float START_TIME = 0.5f;
		const float MIN_ALPHA_START_TIME = 1.0f;
		const float MIN_ALPHA_END_TIME = 1.0333333f;

		const float MIN_ALPHA = 0.4f;

		GameObject sprite = questClearStrSprite0.AnimeObject;
		UISprite t_sprite = sprite.GetComponent<UISprite>();
		// Each frame first moves the text to screen point (5, 39), keeping its z; once 0.5 s has
		// passed the branches below replace that position, so before then it waits there.
		Vector3 toPos = UIManager.ScreenToWorldPoint( new Vector3( 5, 39, sprite.transform.localPosition.z ) );
		sprite.transform.localPosition = toPos;
		Vector3 defaultPos = questClearStrSprite0.DefaultPosition;

		Vector3 min = questClearStrSprite0.DefaultScale;
		Vector3 max = questClearStrSprite0.DefaultScale * 2.0f;
		// Alpha is left as it is for 0.5 s (0 after creation or FinishQuestClearAnime), rises to
		// 0.4 by 1.0 s, jumps toward full over the next 0.0333 s, and is 1 after that.
		if( diffTime < START_TIME )
		{
		}
		else if( diffTime < MIN_ALPHA_START_TIME )
		{
			float time = diffTime - START_TIME;
			const float maxAlpha = MIN_ALPHA;
			t_sprite.alpha = maxAlpha * ( time / ( MIN_ALPHA_START_TIME - START_TIME ) );
		}
		else if( diffTime < MIN_ALPHA_END_TIME )
		{
			float time = diffTime - MIN_ALPHA_START_TIME;
			const float maxAlpha = 1.0f;
			t_sprite.alpha = MIN_ALPHA + ( maxAlpha * ( time / ( MIN_ALPHA_END_TIME - MIN_ALPHA_START_TIME ) ) );
		}
		else
		{
			t_sprite.alpha = 1.0f;
		}

		if( diffTime < START_TIME )
		{
		}
		else if( diffTime < MIN_ALPHA_END_TIME )
		{

			// Between 0.5 and 1.0333 s it shrinks from 2× to 1× and slides from the start point to
			// its default position: at 0.7667 s, t = 0.5, so it is 1.5× and halfway there.
			float time = diffTime - START_TIME;
			float t = time / ( MIN_ALPHA_END_TIME - START_TIME );
			sprite.transform.localScale = ( ( 1 - t ) * max ) + ( t * min );
		}
		else
		{
			sprite.transform.localScale = min;
		}

		if( diffTime < START_TIME )
		{
		}
		else if( diffTime < MIN_ALPHA_END_TIME )
		{
			float time = diffTime - START_TIME;
			float t = time / ( MIN_ALPHA_END_TIME - START_TIME );
			sprite.transform.localPosition = ( ( 1 - t ) * toPos ) + ( t * defaultPos );
		}
		else
		{
			sprite.transform.localPosition = defaultPos;
		}
	}

	private void UpdateQuestClearStr1( float diffTime )
	{
		const float START_TIME = 0.5f;
		const float MIN_ALPHA_START_TIME = 1.0f;
		const float MIN_ALPHA_END_TIME = 1.0333333f;

		const float MIN_ALPHA = 0.4f;

		GameObject sprite = questClearStrSprite1.AnimeObject;
		UISprite t_sprite = sprite.GetComponent<UISprite>();
		// Same timing as UpdateQuestClearStr0, but the second text enters from screen point (535,
		// 442).
		Vector3 toPos = UIManager.ScreenToWorldPoint( new Vector3( 535, 442, sprite.transform.localPosition.z ) );
		sprite.transform.localPosition = toPos;
		Vector3 defaultPos = questClearStrSprite1.DefaultPosition;

		Vector3 min = questClearStrSprite1.DefaultScale;
		Vector3 max = questClearStrSprite1.DefaultScale * 2.0f;
		if( diffTime < START_TIME )
		{
		}
		else if( diffTime < MIN_ALPHA_START_TIME )
		{
			float time = diffTime - START_TIME;
			const float maxAlpha = MIN_ALPHA;
			t_sprite.alpha = maxAlpha * ( time / ( MIN_ALPHA_START_TIME - START_TIME ) );
		}
		else if( diffTime < MIN_ALPHA_END_TIME )
		{
			float time = diffTime - MIN_ALPHA_START_TIME;
			const float maxAlpha = 1.0f;
			t_sprite.alpha = MIN_ALPHA + ( maxAlpha * ( time / ( MIN_ALPHA_END_TIME - MIN_ALPHA_START_TIME ) ) );
		}
		else
		{
			t_sprite.alpha = 1.0f;
		}

		if( diffTime < START_TIME )
		{
		}
		else if( diffTime < MIN_ALPHA_END_TIME )
		{

			float time = diffTime - START_TIME;
			float t = time / ( MIN_ALPHA_END_TIME - START_TIME );
			sprite.transform.localScale = ( ( 1 - t ) * max ) + ( t * min );
		}
		else
		{
			sprite.transform.localScale = min;
		}

		if( diffTime < START_TIME )
		{
		}
		else if( diffTime < MIN_ALPHA_END_TIME )
		{
			float time = diffTime - START_TIME;
			float t = time / ( MIN_ALPHA_END_TIME - START_TIME );
			sprite.transform.localPosition = ( ( 1 - t ) * toPos ) + ( t * defaultPos );
		}
		else
		{
			sprite.transform.localPosition = defaultPos;
		}
	}

	private void FinishQuestClearAnime()
	{

		// Returns the clear screen to the state the update functions expect at time 0: rings and
		// texts transparent at twice their default scale, the light at half scale with its default
		// rotation.
		for( int i = 0; i < questClearSprite.Length; ++i )
		{
			UISprite sprite = questClearSprite[i].AnimeObject.GetComponent<UISprite>();
			sprite.alpha = 0;
			Vector3 defScale = questClearSprite[i].DefaultScale;
			questClearSprite[i].AnimeObject.transform.localScale = new Vector3( defScale.x * 2, defScale.y * 2, defScale.z );
		}

		Vector3 defScale1 = questClearLightSprite.DefaultScale;
		questClearLightSprite.AnimeObject.GetComponent<UISprite>().alpha = 0;
		questClearLightSprite.AnimeObject.transform.localScale = new Vector3( defScale1.x * 0.5f, defScale1.y * 0.5f, defScale1.z );
		questClearLightSprite.AnimeObject.transform.localRotation = questClearLightSprite.DefaultRotation;

		Vector3 defScale2 = questClearStrSprite0.DefaultScale;
		questClearStrSprite0.AnimeObject.GetComponent<UISprite>().alpha = 0;
		questClearStrSprite0.AnimeObject.transform.localScale = new Vector3( defScale2.x * 2, defScale2.y * 2, defScale2.z );

		Vector3 defScale3 = questClearStrSprite1.DefaultScale;
		questClearStrSprite1.AnimeObject.GetComponent<UISprite>().alpha = 0;
		questClearStrSprite1.AnimeObject.transform.localScale = new Vector3( defScale3.x * 2, defScale3.y * 2, defScale3.z );

		// 終了のフラグ
		isPlayAnime = false;
        // Both roots are hidden here, so the next clear starts hidden until its update function
        // shows them.
        questClear.SetActive(false);
        tenkoAndElnedor.SetActive(false);
	}

	private void UpdateQuestClearEff() {
		discorrectEff.SetActive( false );
        // Re-applied every frame: the characters and questClear are shown, the other roots hidden.
        tenkoAndElnedor.SetActive( true );
		correctEff.SetActive( false );
		questClear.SetActive( true );
		questMiss.SetActive( false );
		oxCorrectEff.SetActive( false );
		oxDiscorrectEff.SetActive( false );

		// After 1.5 s, and only once the frame coroutine has set isAnimeFinish, the whole screen
		// fades through the root widget over 0.3 s: at 1.65 s alpha is 0.5.
		float startTime = 1.5f;
		const float FINISH_TIME = 0.3f;
		float diffTime = Time.time - startTimer;

		if( diffTime > startTime && isAnimeFinish )
		{
			float alpha = 1.0f - ( ( diffTime - startTime ) / FINISH_TIME );
			UIWidget widget = questClear.GetComponent<UIWidget>();
			widget.alpha = alpha;

			// Once alpha drops below 0, the widget alpha is restored to 1 before the reset so the
			// next showing is not transparent.
			if( alpha < 0 )
			{
				widget.alpha = 1.0f;
				FinishQuestClearAnime();
                tenkoAndElnedor.SetActive( false );
			}
		}
		// 1篇目の演出 白から透明に☆がデカくなりながら円が見える
		else
		{
			// Until the fade starts, all six parts are driven from the same diffTime, each within
			// its own time window.
			UpdateQuestClear0( diffTime );

			// 2枚目 大きな☆が透明になりながら点滅
			UpdateQuestClear1( diffTime );

			// 3枚目 大きな☆が透明の間が残りながら上から青い光
			UpdateQuestClear2( diffTime );

			// ★点滅エフェクト
			UpdateQuestClearLight( diffTime );

			// 文字1エフェクト
			UpdateQuestClearStr0( diffTime );

			// 文字2エフェクト
			UpdateQuestClearStr1( diffTime );
		}
	}

	private void UpdateQuestMissEff() {
		discorrectEff.SetActive( false );
        tenkoAndElnedor.SetActive( true );
		correctEff.SetActive( false );
		questClear.SetActive( false );
		oxCorrectEff.SetActive( false );
		oxDiscorrectEff.SetActive( false );
		// Re-applied every frame: the characters and questMiss are shown, the other roots hidden.
		questMiss.SetActive( true );

		// コンティニュー確認中は更新しない
		if( !btlCtrl.IsContinueConfirming() )
		{
			// 適当に2秒で止める
			float tim = ( Time.time - startTimer ) / MaxAnimeTime;
			// While the continue prompt is shown nothing here updates, but startTimer is not
			// moved, so elapsed time keeps counting; if the prompt lasted past 0.9 s at the
			// default, the first update afterwards computes a negative alpha and ends at once.
			if( tim > 2 && isAnimeFinish )
			{
				questMissSprite0.fillAmount = 1;
				questMissSprite1.fillAmount = 1;
				// Fade matches UpdateBatsuEff: alpha 1 at 2 × MaxAnimeTime, 0 one MaxAnimeTime
				// later, ending on the first negative value.
				float alpha = 1 - ( Time.time - startTimer - ( MaxAnimeTime * 2 ) ) / ( MaxAnimeTime);
				questMissSprite0.alpha = alpha;
				questMissSprite1.alpha = alpha;
				if( alpha < 0 )
				{
					isPlayAnime = false;
					questMiss.SetActive( false );
	                		tenkoAndElnedor.SetActive( false );
				}
			}
			else
			{
				// Before the fade, fillAmount follows tim up to 1 on both text sprites.
				tim = Mathf.Min(tim, 1);
				questMissSprite0.fillAmount = tim;
				questMissSprite1.fillAmount = tim;
			}
		}
	}

	/// <summary>
	/// OX correct playback is driven by DispOXCorrectEff and ended by FinishOxCorrectEffect, so
	/// this per-frame slot does nothing.
	/// </summary>
	private void UpdateOxMaruEff() {
	}

	/// <summary>
	/// OX incorrect playback is driven by DispOXDiscorrectEff and ended by
	/// FinishOxDiscorrectEffect, so this per-frame slot does nothing.
	/// </summary>
	private void UpdateOxBatsuEff() {
	}

	private void UpdateTrainingEndEff() {
		// Training end shares the quest clear timing and root; only the text sprites differ, set
		// by DispTrainingEndEff.
		UpdateQuestClearEff();
	}
}

/*
 * Builds and runs an interim ranking overlay for a training battle. It shows the player's row plus
 * one row per ghost from the training play data, and each row tracks defeats, answer time and
 * correct answers. Callers queue texture loads with RequestResourceLoad, call OnCreate to build
 * the atlas and every row widget under a hidden root, then pass per-question results to
 * UpdateInterimData or UpdateInterimDataFromSuspendData. Each update re-sorts interimReportList
 * and writes the sorted items into fixed UI slots in interimUIParts, so the widgets stay in place
 * while their contents move. DispList slides the rows in, and Update lets a tap skip the slide-in
 * or slide the whole list out and hide it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ランキング情報表示項目
/// </summary>
public class TrainingBattleInterimReportItem
{
    public string			name = string.Empty;
    public int				level			= 0;
    public int				mitamaID		= 0;
    public int				defeatNum		= 0;
    public uint				answerTime		= 0;
    public int				correctNum		= 0;
    /// <summary>
    /// The player's row has -1 (USER_INTERIM_LIST_INDEX) and ghost rows have 0..NUM-1. This
    /// identifies a row across re-sorts and breaks the final tie in sorting.
    /// </summary>
    public int				index			= 0;
    /// <summary>
    /// The constructor does not set this, so it stays 0 until an update computes it as a
    /// percentage.
    /// </summary>
    public float			correctRatio	= 0.0f;
    
    /// <summary>
    /// Holds the slot the row had after the previous UpdateListUI. -1 means the row has not been
    /// placed yet, which keeps its up/down arrow hidden.
    /// </summary>
    public int				prePlacing		= -1;

    public TrainingBattleInterimReportItem(string str, int lvl, int mtmID, int defeat, uint ansTime, int num, int idx, int pre)
    {
        name		= str;
        level		= lvl;
        mitamaID	= mtmID;
        defeatNum	= defeat;
        answerTime	= ansTime;
        correctNum	= num;
        index		= idx;
        prePlacing	= pre;
    }
}

/// <summary>
/// 中間ランキング表示
/// </summary>
public class TrainingBattleInterimReport : MonoBehaviour
{
	/// <summary>
	/// 自ユーザーIndex
	/// </summary>
	private const int USER_INTERIM_LIST_INDEX = -1;

	/// <summary>
	/// ルートオブジェクト
	/// </summary>
	private GameObject rootObject;

	/// <summary>
	/// アニメーションルート
	/// </summary>
	private AnimationObject animationRoot;

	/// <summary>
	/// UIアトラス
	/// </summary>
	private UIAtlas mitamaStillAtlas;

	/// <summary>
	/// ランキング情報リスト
	/// </summary>
	private List<TrainingBattleInterimReportItem> interimReportList = new List<TrainingBattleInterimReportItem>();

	/// <summary>
	/// UIリスト配列
	/// </summary>
	private List<BattleInterimListUIParts> interimUIParts = new List<BattleInterimListUIParts>();

	/// <summary>
	/// ミタマ画像名リスト配列
	/// </summary>
	private List<string> mitamaSpriteNames = new List<string>();

        /// <summary>
        /// スライドイン・アウトアニメ時間
        /// </summary>
        private float slideAnimeWaitTime = 0.1f;

        /// <summary>
        /// アニメーション再生中かどうか
        /// </summary>
        private bool isInAnimating = false;

        /// <summary>
        /// アニメーション再生中かどうか
        /// </summary>
        private bool isOutAnimating = false;

	/// <summary>
	/// ミタマIDリストの取得
	/// </summary>
	/// <returns>int[] ミタマIDリスト</returns>
	private int[] GetMitamaIDs()
	{
		// The player's slot-0 member comes first, then ghosts 0..NUM-1, giving NUM+1 IDs in all.
		List<int> mitamaIDs = new List<int>();

		// プレイヤーの状態
		VBattleData vBattleData = DataManager.GetVBattle();
		mitamaIDs.Add((int)vBattleData.MemberMitamaID(0));

		// トレーニングのゴーストデータ
		VTrainingPlayData vTrainingData = DataManager.GetVTrainingPlay();
		for (int i = 0; i < vTrainingData.NUM; i++)
		{
			mitamaIDs.Add((int)vTrainingData.GetPlayerMitamaID(i));
		}

		return mitamaIDs.ToArray();
	}

        /// <summary>
        /// リソース読み込み要求
        /// </summary>
        public void RequestResourceLoad()
	{
		// Builds a texture path for each mitama ID from GetMitamaIDs and requests an asynchronous
		// load for each one.
		int[] mitamaIDs = GetMitamaIDs();

		//atlasファイル名
		string stillPath = "bundle/texture/card/";

		foreach (int mitamaID in mitamaIDs)
		{
			// ミタマスチル画像の読み込みと、アトラスの作成
			string stillSpriteName = stillPath + "mtm_s/" +  MitamaUtil.GetMitama_S_FileName(mitamaID);
			// Appends to the shared mitamaSpriteNames field, the same list GetMitamaStillNames
			// appends to.
			mitamaSpriteNames.Add(stillSpriteName);
		}

		// Walks the whole field list, so names added by any earlier call are requested again too.
		foreach (string stillSpriteName in mitamaSpriteNames)
		{
			AtlasManager.Instance.RequestResourceLoadAsync(stillSpriteName, AtlasManager.ResourceType.TEXTURE, null);
		}
	}

        /// <summary>
        /// 読み込みが終わったリソースで再度アトラスを作りなおす
        /// </summary>
        /// <returns>string[] ミタマスチル名リスト</returns>
        private string[] GetMitamaStillNames()
	{
		// Rebuilds the same path names as RequestResourceLoad, for OnCreate to pass to the atlas
		// builder.
		int[] mitamaIDs = GetMitamaIDs();

		//atlasファイル名
		string stillPath = "bundle/texture/card/";

		foreach (int mitamaID in mitamaIDs)
		{
			// ミタマスチルの作成
			string stillSpriteName = stillPath + "mtm_s/" + MitamaUtil.GetMitama_S_FileName(mitamaID);
			mitamaSpriteNames.Add(stillSpriteName);
		}

		// Returns the whole shared list, which includes every entry appended by earlier calls as
		// well as this one.
		return mitamaSpriteNames.ToArray();
	}

	/// <summary>
	/// ユーザーの順位を取得する
	/// </summary>
	/// <returns>int:ユーザー順位 0が1位</returns>
	public int GetUserPlacing()
	{
		// Returns -1 when no row carries the player's index, for example before OnCreate has
		// filled the list.
		int userPlacing = -1;
		// The position in the list is the placing, so the result only reflects current standings
		// after SortList has run.
		for (int i = 0; i < interimReportList.Count; i++)
		{
			if (interimReportList[i].index == USER_INTERIM_LIST_INDEX)
			{
				// 自分
				userPlacing = i;
				break;
			}
		}
		return userPlacing;
	}

        /// <summary>
        /// 表示中一覧かどうか
        /// </summary>
        public bool IsDispList { get; protected set; }

        /// <summary>
        /// ランキング情報一覧を作成
        /// </summary>
        public void OnCreate()
	{
		// ミタマスチルの作成
		mitamaStillAtlas = AtlasManager.Instance.CreateBattleMitamaAtlas(GetMitamaStillNames());

		// mitamaStillAtlas is built just above, before any row exists, because every row's still
		// sprite takes its sprites from it.
		UILayer lyr = UILayer.LAYER_FOREFRONT;
		UIManager UIMgr = UIManager.Instance;

		// 作成物はLAYER_FOREFRONT以下に作成する
		UILayoutCollisionBox collisionLayout = new UILayoutCollisionBox(lyr, 0, 0, 2, 2);
		// The collision box serves only as a positioned container; its BoxCollider is destroyed
		// right after creation.
		rootObject = UIMgr.CreateCollisionBox(collisionLayout, null);
		rootObject.transform.localPosition = Vector3.zero;
		rootObject.transform.localScale = Vector3.one;
		GameObject.Destroy(rootObject.GetComponent<BoxCollider>());

		// 常時表示背景
		int posX = UIMgr.ImageWidth / 2;
		int posY = UIMgr.ImageHeight / 2;
		// The mask is centred on the image and made twice its size in each direction. A 640x960
		// image, for example, gives a 1280x1920 mask centred at (320,480).
		int width = UIMgr.ImageWidth * 2;
		int height = UIMgr.ImageHeight * 2;
		UILayoutActiveSprite maskSpriteLayout = new UILayoutActiveSprite(lyr, "fadeMask", posX, posY, width, height);
		maskSpriteLayout.uiAtlas = UIMgr.UICommonAtlas;
		GameObject maskSprite = UIMgr.CreateActiveSprite(maskSpriteLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObject, maskSprite);

		UISprite uiSprite = maskSprite.GetComponent<UISprite>();
		uiSprite.color = Color.black;
		uiSprite.alpha = UIManager.Instance.DisableMaskAlpha;

		// アニメーション用ルートオブジェクトの作成
		UILayoutCollisionBox animationLayout = new UILayoutCollisionBox(lyr, 0, 0, 2, 2);
		// A second container. All rows and the header hang under it, so SlideOutAnime can move
		// them as one while the mask stays in place.
		GameObject rootAnimationObject = UIMgr.CreateCollisionBox(animationLayout, null);
		rootAnimationObject.name = "AnimationRoot";
		UIManager.RelateParentChild(rootObject, rootAnimationObject);
		rootAnimationObject.transform.localPosition = Vector3.zero;
		rootAnimationObject.transform.localScale = Vector3.one;
		GameObject.Destroy(rootAnimationObject.GetComponent<BoxCollider>());
		animationRoot = new AnimationObject();
		// Init records this object's starting transform, which SlideOutAnime reads as
		// DefaultPosition.
		animationRoot.Init(rootAnimationObject);

		// リストを作成する
		short BASE_WIDTH		= 443;
		short BASE_HEIGHT		= 94;
		short BASE_OFFSET_X		= 82;
		short BASE_OFFSET_Y		= 107;
		
		// Rows are stacked 99 units apart (94 high plus a 5 gap): slot 0 at y=107, slot 1 at 206,
		// slot 2 at 305, and so on.
		short BASE_ADD_OFFSET_Y	= (short)(BASE_HEIGHT + 5);
		short currentOffsetY	= BASE_OFFSET_Y;

		VBattleData vBattleData = DataManager.GetVBattle();

		// プレイヤー N 0 番固定
		VPlayerData vPlayerData = DataManager.GetVPlayer();
		RECTS16 layoutRect = new RECTS16(BASE_OFFSET_X, currentOffsetY, BASE_WIDTH, BASE_HEIGHT);
		ushort userLevelStr	= vPlayerData.PlayerLevel;
		ushort defeatNum	= 0;
		uint answerTime		= 0;
		int mitamaID		= vBattleData.MemberMitamaID(0);
		string name			= vPlayerData.Name;
		// The last argument, 0, is the slot number and picks the first-place frame and rank
		// graphics. The list item gets index -1 instead, which marks it as the player's.
		GameObject uiParts	= CreateTrainingBattleInterimReport(lyr, layoutRect, name, userLevelStr, mitamaID, defeatNum, 0);
		UIManager.RelateParentChild(animationRoot.AnimeObject, uiParts);
		// Starts with zero defeats, time and correct answers, and prePlacing -1 so no arrow shows
		// on the first refresh.
		interimReportList.Add(new TrainingBattleInterimReportItem(name, (int)userLevelStr, mitamaID, (int)defeatNum, (uint)answerTime, (int)0, USER_INTERIM_LIST_INDEX, -1));

		currentOffsetY += BASE_ADD_OFFSET_Y;

		// トレーニングデータ 
		VTrainingPlayData playerStatus = DataManager.GetVTrainingPlay();
		for (int i = 0; i < playerStatus.NUM; i++)
		{
			ushort dNum	= 0;
			uint AnsTime= 0;
			layoutRect	= new RECTS16(BASE_OFFSET_X, currentOffsetY, BASE_WIDTH, BASE_HEIGHT);
			// Ghost i gets slot i+1 for its graphics but list index i, so for ghosts the slot and
			// the list index differ by one.
			GameObject uint_Parts = CreateTrainingBattleInterimReport(lyr, layoutRect, playerStatus.GetPlayerName(i), playerStatus.GetPlayerLevel(i), playerStatus.GetPlayerMitamaID(i), dNum, i + 1);
			UIManager.RelateParentChild(animationRoot.AnimeObject, uint_Parts);

			currentOffsetY += BASE_ADD_OFFSET_Y;

			interimReportList.Add(new TrainingBattleInterimReportItem(playerStatus.GetPlayerName(i), playerStatus.GetPlayerLevel(i), playerStatus.GetPlayerMitamaID(i), (int)dNum, AnsTime, 0, i, -1));
		}

		// ヘッダー
		int labelPosX		= 161;
		int labelPosY		= 41;
		int labelWidth		= 217;
		int labelHeight		= 68;
		// The header layout is given a centre computed from its top-left corner: (161+108, 41+34)
		// = (269, 75).
		UILayoutSprite layout = new UILayoutSprite(lyr, "com_caption_reward_00", labelPosX + (labelWidth / 2), labelPosY + (labelHeight / 2), labelWidth, labelHeight, true);
		GameObject headerObj = UIMgr.CreateSprite(layout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animationRoot.AnimeObject, headerObj);

		// The overlay is built hidden; DispList activates it.
		rootObject.SetActive(false);

		return;
	}

	/// <summary>
	/// 一覧に表示するデータを作成して、返します
	/// </summary>
        /// <param name="_lyr">レイヤー</param>
        /// <param name="rect">長方形</param>
        /// <param name="_name">名前</param>
        /// <param name="_level">レベル</param>
        /// <param name="_mitamaID">ミタマID</param>
        /// <param name="_defeatNum">成果</param>
        /// <param name="_index">index</param>
        private GameObject CreateTrainingBattleInterimReport(UILayer _lyr, RECTS16 rect, string _name, ushort _level, int _mitamaID, ushort _defeatNum, int _index)
	{
		UIManager UIMgr					= UIManager.Instance;

		// Layouts take centre points, so the top-left rect is shifted by half its size. For
		// example, rect (82,107,443,94) gives centre (303,154).
		RECTS16 buttonRect				= new RECTS16((short)(rect.x + (rect.w / 2)), (short)(rect.y + (rect.h / 2)), rect.w, rect.h);

		BattleInterimListUIParts uiParts= new BattleInterimListUIParts();
		GameObject rootObject			= null;

		// ベース
		UILayoutButton layout			= new UILayoutButton(_lyr, "com_win_runking_00", null, string.Empty, buttonRect, true, E_SE.COMMON_END, string.Empty);
		// This local rootObject is the row's own base object, not the overlay root field.
		rootObject						= UIMgr.CreateButton(layout, null, UISprite.Type.Sliced);

		UIButton uiButton				= rootObject.GetComponent<UIButton>();

		uiParts.baseSprite				= rootObject.GetComponentInChildren<UISprite>();

		// Removing the UIButton component leaves only the sliced base sprite, which baseSprite
		// keeps for UpdateListUI to swap.
		GameObject.Destroy(uiButton);

		// 名前ベース画像
		int namePosX		= rect.x + 18;
		int namePosY		= rect.y + 10;
		int nameWidth		= 407;
		int nameHeight		= 30;
		UILayoutSprite nameBaseLayout = new UILayoutSprite(_lyr, "com_prt_friend_base_01", namePosX + (nameWidth / 2), namePosY + (nameHeight / 2), nameWidth, nameHeight, true);
		GameObject nameBaseObj		= UIMgr.CreateSprite(nameBaseLayout, null, UISprite.Type.Sliced);

		UIManager.RelateParentChild(rootObject, nameBaseObj);

		// ミタマアイコン
		int miX				= rect.x + 9;
		int miY				= rect.y + 3;
		int miWidth			= 88;
		int miHeight		= 88;

		// att : フレームより小さい
		UIAtlas atlas		= mitamaStillAtlas;
		// The still is drawn at about 90% of the 88-unit frame: 0.90384614 * 88 = 79.54, truncated
		// to 79. It sits inside the attribute frame created next.
		float ratio			= 0.90384614f;
		int   stillWidth	= (int)(ratio * miWidth);
		int   stillHeight	= (int)(ratio * miHeight);
		string stillName	= MitamaUtil.GetMitama_S_FileName(_mitamaID);
		UILayoutSprite miLayout = new UILayoutSprite(_lyr, stillName, miX + (miWidth / 2), miY + (miHeight / 2), stillWidth, stillHeight, false);
		miLayout.uiAtlas	= atlas;
		GameObject miObj	= UIMgr.CreateSprite(miLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObject, miObj);

		uiParts.mitamaStill	= miObj.GetComponent<UISprite>();

		string mAttrFrame	= MitamaUtil.GetMitamaAttributeFrame(_mitamaID);
		// The attribute frame uses the same centre as the still but at the full 88x88 size, so it
		// surrounds it.
		UILayoutSprite mAttrLayout = new UILayoutSprite(_lyr, mAttrFrame, miX + (miWidth / 2), miY + (miHeight / 2), miWidth, miHeight, true);
		GameObject mAttrObj	= UIMgr.CreateSprite(mAttrLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObject, mAttrObj);

		uiParts.attributeStill	= mAttrObj.GetComponent<UISprite>();

		// ユーザー名
		int nameLabelHeight	= 22;
		string name			= _name;
		int nameLabelPosX	= rect.x + 101;
		// The label is centred vertically at rect.y + 14 + 11 with a left pivot, so its x position
		// marks where the text starts.
		int nameLabelPosY	= rect.y + 14 + (nameLabelHeight / 2);
		UILayoutLabel labelLayout = new UILayoutLabel(_lyr, name, nameLabelHeight, nameLabelPosX, nameLabelPosY);
		labelLayout.uiPivot	= UIWidget.Pivot.Left;
		GameObject label	= UIMgr.CreateLabel(labelLayout, null);

		UILabel uiLabel		= label.GetComponent<UILabel>();
		uiLabel.color		= UIMgr.defaultBlack;

		UIManager.RelateParentChild(rootObject, label);

		uiParts.nameLabel	= uiLabel;

		// 境界線
		int lineHeight		= 18;
		int linePosX		= rect.x + 100;
		int linePosY		= rect.y + 43;
		int lineWidth		= 198;
		int lineLength		= 20;
		UILayoutSprite lineLayout = new UILayoutSprite(_lyr, "com_win_hanyou_line", linePosX + (lineWidth / 2), linePosY + (lineLength / 2), lineWidth, lineLength, true);
		GameObject lineObj	= UIMgr.CreateSprite(lineLayout, null, UISprite.Type.Sliced);

		UIManager.RelateParentChild(rootObject, lineObj);

		// 正解率
		int successLabelPosX= rect.x + 111;
		int successLabelPosY= rect.y + 44 + (lineHeight / 2);
		string staminaStr	= SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_CORRECT_PARCENT);
		UILayoutLabel successLabelLayout = new UILayoutLabel(_lyr, staminaStr, lineHeight, successLabelPosX, successLabelPosY, UILabelEffect.OUTLINE, Color.black);
		successLabelLayout.uiPivot	= UIWidget.Pivot.Left;
		GameObject successLabel		= UIMgr.CreateLabel(successLabelLayout, null);

		UILabel successUILabel		= successLabel.GetComponent<UILabel>();
		successUILabel.color		= UIManager.GetColorFromRGB(230, 224, 188);

		UIManager.RelateParentChild(rootObject, successLabel);

		// 78.3%
		int successShowLabelPosX	= rect.x + 309;
		int successShowLabelPosY	= rect.y + 44 + (lineHeight / 2);
		// The value label starts out showing _defeatNum (0 from OnCreate); UpdateListUI replaces
		// it with the correct-ratio percentage.
		UILayoutLabel successShowLabelLayout = new UILayoutLabel(_lyr, _defeatNum.ToString(), lineHeight, successShowLabelPosX, successShowLabelPosY, UILabelEffect.OUTLINE, Color.black);
		successShowLabelLayout.uiPivot	= UIWidget.Pivot.Right;
		GameObject successShowLabel		= UIMgr.CreateLabel(successShowLabelLayout, null);

		UILabel successShowUILabel		= successShowLabel.GetComponent<UILabel>();
		successShowUILabel.color		= UIManager.GetColorFromRGB(255, 255, 255);

		UIManager.RelateParentChild(rootObject, successShowLabel);

		uiParts.correctRatioLabel		= successShowUILabel;

		int staminaLabelHeight	= 18;
		int staminaLabelPosX	= rect.x + 100;
		// This second divider and label pair repeats the first one 22 units lower, for the answer
		// time.
		int staminaLabelPosY	= rect.y + 43 + 22;
		int staminaWidth		= 198;
		int staminaHeight		= 20;
		UILayoutSprite staminaLayout = new UILayoutSprite(_lyr, "com_win_hanyou_line", staminaLabelPosX + (staminaWidth / 2), staminaLabelPosY + (staminaHeight / 2), staminaWidth, staminaHeight, true);
		GameObject staminaObj	= UIMgr.CreateSprite(staminaLayout, null, UISprite.Type.Sliced);

		UIManager.RelateParentChild(rootObject, staminaObj);

		int staminaResultLabelPosX	= rect.x + 111;
		int staminaResultLabelPosY	= rect.y + 44 + (staminaLabelHeight / 2) + 22;
		string staminaResultStr = SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_ANSWER_TIME);
		UILayoutLabel staminaResultLabelLayout = new UILayoutLabel(_lyr, staminaResultStr, staminaLabelHeight, staminaResultLabelPosX, staminaResultLabelPosY, UILabelEffect.OUTLINE, Color.black);
		staminaResultLabelLayout.uiPivot = UIWidget.Pivot.Left;
		GameObject staminaResultLabel	= UIMgr.CreateLabel(staminaResultLabelLayout, null);

		UILabel staminaResultUILabel	= staminaResultLabel.GetComponent<UILabel>();
		staminaResultUILabel.color		= UIManager.GetColorFromRGB(230, 224, 188);

		UIManager.RelateParentChild(rootObject, staminaResultLabel);

		int staminaResultShowLabelPosX	= rect.x + 309;
		int staminaResultShowLabelPosY	= rect.y + 44 + (staminaLabelHeight / 2) + 22;;

		// Also starts out as _defeatNum text; UpdateListUI overwrites it with the formatted answer
		// time.
		UILayoutLabel staminaResultLabelShowLayout = new UILayoutLabel(_lyr, _defeatNum.ToString(), staminaLabelHeight, staminaResultShowLabelPosX, staminaResultShowLabelPosY, UILabelEffect.OUTLINE, Color.black);
		staminaResultLabelShowLayout.uiPivot	= UIWidget.Pivot.Right;
		GameObject staminaResultShowLabel		= UIMgr.CreateLabel(staminaResultLabelShowLayout, null);

		UILabel staminaResultShowUILabel		= staminaResultShowLabel.GetComponent<UILabel>();
		staminaResultShowUILabel.color			= UIManager.GetColorFromRGB(255, 255, 255);

		UIManager.RelateParentChild(rootObject, staminaResultShowLabel);

		uiParts.answerTimeLabel					= staminaResultShowUILabel;

		int killBasePosX	= rect.x + 339;
		int killBasePosY	= rect.y + 10;
		int killBaseWidth	= 92;
		int killBaseHeight	= 80;
		UILayoutSprite killBaseLayout = new UILayoutSprite(_lyr, "com_prt_gekihabase", killBasePosX + (killBaseWidth / 2), killBasePosY + (killBaseHeight / 2), killBaseWidth, killBaseHeight, true);
		GameObject killBaseObj	= UIMgr.CreateSprite(killBaseLayout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObject, killBaseObj);

		// UpdateListUI fills [0] with the ones digit and [1] with the tens digit.
		uiParts.defeatNumSprite = new UISprite[2];

		//１桁目
		int killNum10Width		= 44;
		int killNum10Height		= 51;
		// The ones digit's centre works out to rect.x + 383 - 22 + 22 = rect.x + 383.
		int killNum10PosX		= rect.x + 383 - (killNum10Width / 2);
		int killNum10PosY		= rect.y + 25;
		UILayoutSprite killNum10Layout = new UILayoutSprite(_lyr, "btl_prt_num_01_00", killNum10PosX + killNum10Width / 2, killNum10PosY + killNum10Height / 2, killNum10Width, killNum10Height, false);
		killNum10Layout.uiAtlas	= UIMgr.UISceneAtlas;
		GameObject killNum10Obj	= UIMgr.CreateSprite(killNum10Layout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObject, killNum10Obj);

		uiParts.defeatNumSprite[0]	= killNum10Obj.GetComponent<UISprite>();

		//10桁目 非表示
		int killNum1Width		= 44;
		int killNum1Height		= 51;
		int killNum1PosX		= rect.x + 345;
		int killNum1PosY		= rect.y + 25;
		// The tens digit is centred at rect.x + 367, left of the ones digit. It stays hidden until
		// UpdateListUI finds a non-zero tens digit.
		UILayoutSprite killNum1Layout = new UILayoutSprite(_lyr, "btl_prt_num_01_00", killNum1PosX + killNum1Width / 2, killNum1PosY + killNum1Height / 2, killNum1Width, killNum1Height, false);
		killNum1Layout.uiAtlas	= UIMgr.UISceneAtlas;
		GameObject killNum1Obj	= UIMgr.CreateSprite(killNum1Layout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObject, killNum1Obj);

		uiParts.defeatNumSprite[1]	= killNum1Obj.GetComponent<UISprite>();
		
		killNum1Obj.SetActive(false);

		//kill文字
		int killPosX		= rect.x + 403;
		int killPosY		= rect.y + 62;
		int killWidth		= 28;
		int killHeight		= 28;
		UILayoutSprite killLayout = new UILayoutSprite(_lyr, "btl_prt_num_01_tou", killPosX + killWidth / 2, killPosY + killHeight / 2, killWidth, killHeight, false);
		killLayout.uiAtlas	= UIMgr.UISceneAtlas;
		GameObject killObj	= UIMgr.CreateSprite(killLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObject, killObj);

		// Only slots 0 to 2 get a framed background. The {0:00} format pads the number, so slot 1
		// gives "com_prt_runking_frame_01".
		if (_index < 3)
		{
			// 背景
			int rankOfsX		= -46;
			int rankOfsY		= -20;
			int rankWidth		= 504;
			int rankHeight		= 128;
			string rankFrameName	= string.Format("com_prt_runking_frame_{0:00}", _index);
			UILayoutSprite rankFameLayout = new UILayoutSprite(_lyr, rankFrameName, rect.x + rankOfsX + rankWidth / 2, rect.y + rankOfsY + rankHeight / 2 , rankWidth, rankHeight, true);
			GameObject rankFrameObj	= UIMgr.CreateSprite(rankFameLayout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(rootObject, rankFrameObj);
		}

		// 順位
		int rankLabelOfsX	= -73;
		int rankLabelOfsY	=  27;
		int rankLabelWidth	=  50;
		int rankLabelHeight	=  41;

		int rankBaseOfsX	= -88;
		int rankBaseOfsY	=   4;
		int rankBaseWidth	=  80;
		int rankBaseHeight	=  80;

		

		if (_index < 3)
		{
			string rankBaseName		= string.Format("com_prt_ranking_base_{0:00}", _index);
			UILayoutSprite rankBaseLayout = new UILayoutSprite(_lyr, rankBaseName, rect.x + rankBaseOfsX + rankBaseWidth / 2, rect.y + rankBaseOfsY + rankBaseHeight / 2, rankBaseWidth, rankBaseHeight, true);
			GameObject rankBaseObj	= UIMgr.CreateSprite(rankBaseLayout, null, UISprite.Type.Simple);
			UIManager.RelateParentChild(rootObject, rankBaseObj);
		}
		// Every slot gets a rank sprite named from its slot number; slot 3, for example, gives
		// "com_prt_ranking_03".
		string rankName				= string.Format("com_prt_ranking_{0:00}", _index);
		UILayoutSprite rankLayout	= new UILayoutSprite(_lyr, rankName, rect.x + rankLabelOfsX + rankLabelWidth / 2, rect.y + rankLabelOfsY + rankLabelHeight / 2, rankLabelWidth, rankLabelHeight, true);
		GameObject rankObj			= UIMgr.CreateSprite(rankLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObject, rankObj);

		// 上下表示
		int arrowOfsX			= -29;
		int arrowOfsY			=  23;
		int arrowWidth			=  44;
		int arrowHeight			=  48;
		UILayoutSprite arrowLayout	= new UILayoutSprite(_lyr, "btl_prt_runking_arrow_00", rect.x + arrowOfsX + arrowWidth / 2, rect.y + arrowOfsY + arrowHeight / 2, arrowWidth, arrowHeight, false);
		GameObject arrowObj			= UIMgr.CreateSprite(arrowLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObject, arrowObj);

		uiParts.arrowSprite			= arrowObj.GetComponent<UISprite>();
		// The arrow stays hidden until UpdateListUI finds the row had a previous placing.
		uiParts.arrowSprite.gameObject.SetActive(false);

		// デフォルト位置保持
		AnimationObject animeObject	= new AnimationObject();
		// Later code reads DefaultPosition from this object as the slide-in target and calls
		// ResetTransform on it when skipping the slide-in.
		animeObject.Init(rootObject);
		uiParts.animeObject			= animeObject;

		// The order of this list fixes the slot order: the Nth row created is slot N, and
		// UpdateListUI pairs it with the Nth sorted item.
		interimUIParts.Add(uiParts);

		// BoxCollider消したい
		foreach(BoxCollider boxCollider in rootObject.GetComponentsInChildren<BoxCollider>())
		{
			GameObject.Destroy(boxCollider);
		}

		return rootObject;
	}

        /// <summary>
        /// ユーザの戦闘結果を更新する
        /// </summary>
        /// <param name="qstNo">問題番号</param>
        /// <param name="addDefeat">加算する討伐数</param>
        /// <param name="addAnsTime">加算する解答時間</param>
        /// <param name="correctNum">正答数</param>
        /// <param name="isDispList">一覧を表示するかどうか</param>
        public void UpdateInterimData(int qstNo, int addDefeat, uint addAnsTime, int correctNum, bool isDispList = true)
	{
		// インデックスが-1
		TrainingBattleInterimReportItem targetItem = GetListItem(USER_INTERIM_LIST_INDEX);

		if (targetItem != null)
		{
			// Defeats and time build up across calls, but correctNum replaces the stored count, so
			// the caller passes the player's running total.
			targetItem.defeatNum	+= addDefeat;
			targetItem.answerTime	+= addAnsTime;
			targetItem.correctNum	=  correctNum;
			// qstNo counts from zero. After question index 2 with 2 correct, the ratio is 2 / 3 *
			// 100, about 66.7.
			targetItem.correctRatio= ((float)correctNum / (float)(qstNo+1)) * 100.0f;
		}

		Debug.Log(string.Format("問題 No :: {0}, 討伐数 :: {1}, 解答時間 :: {2}, 正答数 :: {3}", qstNo, addDefeat, addAnsTime, correctNum));

		VTrainingPlayData playerStatus = DataManager.GetVTrainingPlay();
		for (int i = 0; i < playerStatus.NUM; i++)
		{
			// インデックスが0, 1, 2
			targetItem = GetListItem(i);

			if (targetItem != null)
			{
				// Each ghost adds only its result for question qstNo, so calling once per question
				// in order builds its running totals.
				targetItem.defeatNum	+= playerStatus.GetDefeatCount(i, qstNo);
				targetItem.answerTime	+= playerStatus.GetQuestionTime(i, qstNo);
				targetItem.correctNum   += playerStatus.GetCorrectF(i, qstNo) ? 1 : 0;
				targetItem.correctRatio	 = ((float)targetItem.correctNum / (float)(qstNo + 1)) * 100.0f;

				Debug.Log(string.Format("================= ゴーストデータ設定 =================\n討伐数 :: {0}, 解答時間 :: {1} msec, 正答率 :: {2} %", targetItem.defeatNum, targetItem.answerTime, targetItem.correctRatio));
			}
		}
		// SortList also refreshes the widgets, so the rows are up to date even when isDispList is
		// false.
		SortList();
		if (isDispList)
		{
			// Shows the overlay and starts the staggered slide-in.
			DispList();
		}
	}

	/// <summary>
	/// ユーザの戦闘結果を更新する( 強制終了した時用 )
	/// </summary>
	/// <param name="qstNo">問題番号</param>
	/// <param name="addDefeat">加算する討伐数</param>
	/// <param name="addAnsTime">加算する解答時間</param>
	/// <param name="correctNum">正答数</param>
	public void UpdateInterimDataFromSuspendData(int qstNo, int addDefeat, uint addAnsTime, int correctNum)
	{
		// インデックスが-1
		TrainingBattleInterimReportItem targetItem = GetListItem(USER_INTERIM_LIST_INDEX);

		if (targetItem != null)
		{
			// Same player update as UpdateInterimData: defeats and time are added, and the correct
			// count and ratio are replaced.
			targetItem.defeatNum	+= addDefeat;
			targetItem.answerTime	+= addAnsTime;
			targetItem.correctNum	=  correctNum;
			targetItem.correctRatio= ((float)correctNum / (float)(qstNo + 1)) * 100.0f;
		}

		Debug.Log(string.Format("問題 No :: {0}, 討伐数 :: {1}, 解答時間 :: {2}, 正答数 :: {3}", qstNo, addDefeat, addAnsTime, correctNum));

		VTrainingPlayData playerStatus = DataManager.GetVTrainingPlay();
		for (int i = 0; i < playerStatus.NUM; i++)
		{
			// インデックスが0, 1, 2
			targetItem = GetListItem(i);

			if (targetItem != null)
			{
				// Replays ghost questions 0 to qstNo-1, not qstNo itself; with qstNo 0 nothing is
				// added. For qstNo 3, questions 0, 1 and 2 are summed and the final ratio is
				// correct / 3 * 100.
				for(int qNo = 0;qNo < qstNo; qNo++)
				{
					targetItem.defeatNum	+= playerStatus.GetDefeatCount(i, qNo);
					targetItem.answerTime	+= playerStatus.GetQuestionTime(i, qNo);
					targetItem.correctNum   += playerStatus.GetCorrectF(i, qNo) ? 1 : 0;
					targetItem.correctRatio	 = ((float)targetItem.correctNum / (float)(qNo + 1)) * 100.0f;

					Debug.Log(string.Format("================= ゴーストデータ設定 =================\n討伐数 :: {0}, 解答時間 :: {1} msec, 正答率 :: {2} %", targetItem.defeatNum, targetItem.answerTime, targetItem.correctRatio));
				}
			}
		}
		// Sorts and refreshes the widgets but never calls DispList, so the overlay's visibility is
		// left as it was.
		SortList();
	}

	/// <summary>
	/// 取得情報を一覧に反映します
	/// </summary>
	private void UpdateListUI()
	{
		// Each sorted item i is written into slot i, up to the shorter of the two lists.
		int maxIndex = Mathf.Min(interimReportList.Count, interimUIParts.Count);

		for (int i = 0; i < maxIndex; i++)
		{
			TrainingBattleInterimReportItem targetItem	= interimReportList[i];
			BattleInterimListUIParts targetUI			= interimUIParts[i];

			// ミタマ
			targetUI.mitamaStill.spriteName		= MitamaUtil.GetMitama_S_FileName(targetItem.mitamaID);
			targetUI.attributeStill.spriteName	= MitamaUtil.GetMitamaAttributeFrame(targetItem.mitamaID);

			// 名前
			targetUI.baseSprite.spriteName	= (targetItem.index == USER_INTERIM_LIST_INDEX) ? "com_win_runking_01" : "com_win_runking_00";
			targetUI.nameLabel.text			= targetItem.name;

			// 上下矢印表示
			if (i < targetItem.prePlacing)
			{
				// A lower slot number than last time means the row climbed. A row going from
				// prePlacing 2 to slot 0 gets arrow_00, a drop gets arrow_01 and no change gets
				// arrow_02.
				targetUI.arrowSprite.spriteName = "btl_prt_runking_arrow_00";
			}
			else if (i > targetItem.prePlacing)
			{
				targetUI.arrowSprite.spriteName = "btl_prt_runking_arrow_01";
			}
			else
			{
				targetUI.arrowSprite.spriteName = "btl_prt_runking_arrow_02";
			}
			// The arrow shows only when the row has a previous slot, so the first refresh after
			// OnCreate shows no arrows. The new slot is then saved for the next comparison.
			targetUI.arrowSprite.gameObject.SetActive((targetItem.prePlacing >= 0));
			targetItem.prePlacing			= i;

			// 解答時間
			float answerTimeSec	= ((float)targetItem.answerTime) / 100.0f;
			targetUI.answerTimeLabel.text	= string.Format("{0:f2}秒", answerTimeSec);
			
			// 正解率
			int showCorrectRatio= (int)targetItem.correctRatio;
			targetUI.correctRatioLabel.text= string.Format("{0}%", showCorrectRatio);

                        // 10の位と1の位に分ける
                        int defeatNum10th   = targetItem.defeatNum / 10;
                        int defeatNum1st    = targetItem.defeatNum % 10;

                        targetUI.defeatNumSprite[0].spriteName = string.Format("btl_prt_num_01_{0:00}", defeatNum1st);
                        targetUI.defeatNumSprite[1].spriteName = string.Format("btl_prt_num_01_{0:00}", defeatNum10th);

                        // 10の位がある場合は、座標を変えて表示
                        if (defeatNum10th > 0)
                        {
                            int targetPosX = 487;
                            // The target screen point moves down 99 per slot, matching the row
                            // spacing in OnCreate; slot 1 gives (487, 256).
                            int targetPosY = 157 + (i * 99);

                            GameObject targetObj = targetUI.defeatNumSprite[0].gameObject;
                            Vector3 currentPos = targetObj.transform.localPosition;
                            Vector3 screenPos = UIManager.ScreenToWorldPoint(targetPosX, targetPosY);

                            Vector3 newPos = new Vector3(
                                screenPos.x,
                                screenPos.y,
                                currentPos.z
                            );
                            // The converted point is made relative to the row by subtracting the
                            // parent's local position, keeping the sprite's own z.
                            targetObj.transform.localPosition = newPos - targetObj.transform.parent.localPosition;
                            targetObj.SetActive(true);

                            GameObject rightObj = targetUI.defeatNumSprite[1].gameObject;
                            // The tens digit is shown only on this path, where the count is 10 or
                            // more.
                            rightObj.SetActive(true);
                        }
		}
	}

	/// <summary>
	/// 一覧データをソートする
	/// </summary>
	private void SortList()
	{
		// ソートする
		interimReportList.Sort(SortByDefeatNum);

		// Sorting has to come first, because UpdateListUI writes items into slots by their sorted
		// position.
		UpdateListUI();

		return;
	}

	/// <summary>
	/// ソート関数引き渡し用
	/// </summary>
	/// <param name="lhs"></param>
	/// <param name="rhs"></param>
	/// <returns></returns>
	private int SortByDefeatNum(TrainingBattleInterimReportItem lhs, TrainingBattleInterimReportItem rhs)
	{
		// The full order is: defeats descending, then correct count descending, then answer time
		// ascending, then index ascending. So with equal results the player (-1) comes before
		// ghost 0, and ghost 0 before ghost 1.
		int dir = 0;

		if (lhs.defeatNum > rhs.defeatNum)
		{
			// A negative return puts lhs first, so more defeats rank higher.
			dir = -1;
		}
		else if (lhs.defeatNum < rhs.defeatNum)
		{
			dir = 1;
		}
		else
		{
			// 正解率でソート
			dir = SortByCorrectRatio(lhs, rhs);
		}

		return dir;
	}

	/// <summary>
	/// ソート関数引き渡し用 : 正解率
	/// </summary>
	/// <param name="lhs"></param>
	/// <param name="rhs"></param>
	/// <returns></returns>
	private int SortByCorrectRatio(TrainingBattleInterimReportItem lhs, TrainingBattleInterimReportItem rhs)
	{
		int dir = 0;

		// Compares the correctNum counts rather than the stored correctRatio.
		if (lhs.correctNum > rhs.correctNum)
		{
			dir = -1;
		}
		else if (lhs.correctNum < rhs.correctNum)
		{
			dir = 1;
		}
		else
		{
			 // 解答時間でソート
			dir = SortByAnsTime(lhs, rhs);
		}

		return dir;
	}

	/// <summary>
	/// ソート関数引き渡し用 : 解答時間
	/// </summary>
	/// <param name="lhs"></param>
	/// <param name="rhs"></param>
	/// <returns></returns>
	private int SortByAnsTime(TrainingBattleInterimReportItem lhs, TrainingBattleInterimReportItem rhs)
	{
		int dir = 0;

		if (lhs.answerTime < rhs.answerTime)
		{
			// Less total answer time ranks higher.
			dir = -1;
		}
		else if (lhs.answerTime > rhs.answerTime)
		{
			dir = 1;
		} else {
			dir = SortByIndex(lhs, rhs);
		}

		return dir;
	}

	/// <summary>
	/// ソート関数引き渡し用 : index
	/// </summary>
	/// <param name="lhs"></param>
	/// <param name="rhs"></param>
	/// <returns></returns>
	private int SortByIndex(TrainingBattleInterimReportItem lhs, TrainingBattleInterimReportItem rhs)
	{
		int dir = 0;

		// Never returns 0; equal indexes give 1.
		if (lhs.index < rhs.index)
		{
			dir = -1;
		} else {
			dir = 1;
		}

		return dir;
	}

	/// <summary>
	/// リストを表示する
	/// </summary>
	private void DispList()
	{
		IsDispList				= true;
		isInAnimating			= true;
		// Clears isOutAnimating, which the previous slide-out left true, so Update reacts to taps
		// again.
		isOutAnimating			= false;

		// The rows are moved off screen before the root is activated, so they first appear at
		// their start positions.
		SetScreenOutPosition();

		rootObject.SetActive(IsDispList);

		// Started by name so that StopCoroutine("SlideInAnime") in SkipSlideInAnime can stop it;
		// Unity's string overload only stops coroutines started by string.
		StartCoroutine("SlideInAnime");
	}

	/// <summary>
	/// 指定したインデックスのリスト項目情報を取得する
	/// </summary>
	/// <returns>取得したInfoクラス</returns>
	/// <param name="index">データインデックス</param>
	private TrainingBattleInterimReportItem GetListItem(int index)
	{
		// Looks up by the item's index field, not by list position, so it finds the row wherever
		// sorting has moved it.
		TrainingBattleInterimReportItem targetItem = interimReportList.Find(tbir => tbir.index == index);

		if (targetItem == null)
		{
			// Logs an error and returns null when no row has this index, for example before
			// OnCreate; both update methods skip null items.
			Debug.LogError(string.Format("index {0} is not found in list", index));
		}

		return targetItem;
	}
        /// <summary>
        /// タップしたらスライドアウトする処理
        /// </summary>
        private void Update()
        {
            // Acts only after OnCreate has built the root and while the list is shown.
            if (rootObject != null)
            {
                if (IsDispList)
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        // 出力中はスルー
                        if (isOutAnimating) return;

                        if (isInAnimating)
                        {
                            // スライドイン中にタップされた
                            isInAnimating = false;
                            // A tap during the slide-in snaps the rows into place; only a later
                            // tap starts the slide-out.
                            SkipSlideInAnime();
                        }
                        else
                        {
                            isOutAnimating = true;
                            // isOutAnimating stays true after the coroutine ends and is cleared
                            // only by DispList.
                            StartCoroutine(SlideOutAnime());
                        }
                    }
                }
            }
        }

	/// <summary>
	/// ユーザーの段位を表示用文字列に変換
	/// </summary>
	/// <returns>表示用文字列</returns>
	/// <param name="level">ユーザーの級位</param>
	private string GetUserLevelString(int level)
	{
		// The stored level is shown plus one: level 4 gives "<label>:5".
		string retString = string.Format("{0}:{1}", SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_DANI), (level + 1));

		return retString;
	}

	/// <summary>
	/// 一覧項目を画面外に移動させる
	/// </summary>
	private void SetScreenOutPosition()
	{
		// Resets the root before offsetting the rows, as SlideOutAnime also does after hiding.
		animationRoot.ResetTransform();

		UIManager uiMgr = UIManager.Instance;

		foreach(BattleInterimListUIParts item in interimUIParts)
		{
			Vector3 itemPos	= item.animeObject.DefaultPosition;

			// Each row starts one image width, in screen units, to the right of its default
			// position and slides back in horizontally.
			float ofsX		= uiMgr.ImageWidth * uiMgr.ImageToScreenRatio;

			item.animeObject.AnimeObject.transform.localPosition = new Vector3(itemPos.x + ofsX, itemPos.y, itemPos.z);
		}
	}

	/// <summary>
	/// リスト項目を個別にスライドイン
	/// </summary>
	private IEnumerator SlideInAnime()
	{
		// Rows animate in slot order. Each one starts 0.1 / 3 ≈ 0.033 s after the previous one,
		// and each move takes 0.1 s.
		for (int i = 0; i < interimUIParts.Count; i++)
		{
			Vector3 toPos = interimUIParts[i].animeObject.DefaultPosition;

			if (i < interimUIParts.Count - 1)
			{
				// 最後以外はコールバックを指定しない
				UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, slideAnimeWaitTime, toPos);
				UIAnimeManager.Instance.RequestAnime(interimUIParts[i].animeObject.AnimeObject, param);
				yield return new WaitForSeconds(slideAnimeWaitTime / 3.0f);
			} else {
				// Only the last row's request names FinishSlideInAnime as a callback, so
				// isInAnimating clears when that row's animation completes. The method is passed
				// by string, so renaming it means changing this call too.
				UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, slideAnimeWaitTime, toPos, this, "FinishSlideInAnime");
				UIAnimeManager.Instance.RequestAnime(interimUIParts[i].animeObject.AnimeObject, param);
			}
		}

		yield return null;
	}

	/// <summary>
	/// スライドイン完了
	/// </summary>
	private void FinishSlideInAnime()
	{
		// Clearing this lets the next tap in Update start the slide-out instead of a skip.
		isInAnimating = false;
	}

	/// <summary>
	/// リスト項目を一括下にスライドアウト
	/// </summary>
	private IEnumerator SlideOutAnime()
	{
		UIManager uiMgr = UIManager.Instance;

		// Moves the whole animation root, rows and header together, by one image height in screen
		// units along y from its default position.
		Vector3 nowPos = animationRoot.DefaultPosition;
		float ofsy		= uiMgr.ImageHeight * uiMgr.ImageToScreenRatio;
		Vector3 toPos	= new Vector3(nowPos.x, nowPos.y + ofsy, nowPos.z);

		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, slideAnimeWaitTime, toPos);
		UIAnimeManager.Instance.RequestAnime(animationRoot.AnimeObject, param);

		// Waits the 0.1 s animation plus a 0.1 s margin before hiding.
		yield return new WaitForSeconds(slideAnimeWaitTime + 0.1f);

		// Hides the overlay and resets the root, so the next DispList starts from the root's
		// default placement.
		IsDispList				= false;
		rootObject.SetActive(IsDispList);
		animationRoot.ResetTransform();

		yield return null;
	}

        /// <summary>
        /// スライドインのアニメーションをスキップして指定位置まで戻す
        /// </summary>
        private void SkipSlideInAnime()
	{
		// Stops any row requests not yet issued; the rows already animating are then forced to
		// their end below.
		StopCoroutine("SlideInAnime");

		for (int i = 0; i < interimUIParts.Count; i++)
		{
			UITweener[] tweeners = interimUIParts[i].animeObject.AnimeObject.GetComponentsInChildren<UITweener>();

			for (int j = 0; j < tweeners.Length; j++)
			{
				// A tweenFactor of 1.0 puts each running tween at its end state.
				tweeners[j].tweenFactor = 1.0f;
			}
			// Resets each row's transform through its AnimationObject.
			interimUIParts[i].animeObject.ResetTransform();
		}

		isInAnimating = false;
	}

        /// <summary>
        /// Holds one slot's widgets, created by CreateTrainingBattleInterimReport and rewritten by
        /// UpdateListUI. defeatNumSprite[0] is the ones digit and [1] the tens digit.
        /// </summary>
        private class BattleInterimListUIParts
        {
            public AnimationObject animeObject;
            public UISprite baseSprite;
            public UISprite mitamaStill;
            public UISprite attributeStill;
            public UILabel nameLabel;
            public UILabel correctRatioLabel;
            public UILabel answerTimeLabel;
            public UISprite[] defeatNumSprite;
            public UISprite arrowSprite;
        }
}

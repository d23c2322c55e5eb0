/*
 * Builds and runs a deck-selection screen for a training job on top of DeckSelect, which owns the
 * shared selection fields, the scroll pager and the arrow and index helpers. Initialize and then
 * CreateLayout must be called first: they fetch the ReceptionManager on the same GameObject, copy
 * the job ID and reset the selection state. Update waits until AtlasManager has no pending load
 * requests, then builds the whole layout once through OnCreate. After the first scroll movement it
 * recenters on the last-used deck, and from then on it runs the base-class index checks, the arrow
 * animation and any deferred dialogs each frame. Confirming the sortie writes the selected deck
 * index and the next scene into ReceptionManager and fades the screen out.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
/// <summary>
/// 隊列選択
/// </summary>
public class TrainingDeckSelect : DeckSelect
{
    private GameObject rootObj = null;
    private ReceptionManager receptionMgr = null;
    /// <summary>
    /// Training job ID, copied from DeckManager's questID in CreateLayout and used for the rank and
    /// reward-point lookups.
    /// </summary>
    private int jobID;

    /// <summary>
    /// Set by ResultUseHougyokuYesNo when there is not enough Hougyoku. Update clears it and opens
    /// the purchase prompt once no yes/no dialog is active, so the prompt never opens on top of the
    /// dialog that set the flag.
    /// </summary>
    private bool isReqPurchaseYS = false;
    /// <summary>
    /// Consumed by Update, which reopens the sortie confirmation once no yes/no dialog is showing.
    /// Initialize resets it to false.
    /// </summary>
    private bool isReqSallyYS = false;

    /// <summary>
    /// GetRootObj
    /// </summary>
    public GameObject RootObj
    {
        get { return rootObj; }
    }

    /// <summary>
    /// Method_表示制御
    /// </summary>
    /// <param name="active"></param>
    public void SetActive(bool active)
    {
        // Toggles only the panel root that every widget of this screen is parented to, not this
        // component's own GameObject.
        objDeckPanel.SetActive(active);
    }

    /// <summary>
    /// Method_自ら削除
    /// </summary>
    public void Destroy()
    {
        // Tears the screen down through the base-class DestroyObject. OnDestroy also routes here.
        DestroyObject();
    }

    public void Initialize()
    {
        // ReceptionManager must sit on the same GameObject, because the back, sortie and recovery
        // handlers all write their next scene into it.
        this.receptionMgr = base.gameObject.GetComponent<ReceptionManager>();
        this.isReqPurchaseYS = false;
        this.isReqSallyYS = false;
    }

    public void CreateLayout()
    {
        // Init does not build any widgets. It only flags isReqInit, and Update performs the real
        // construction once the atlases have finished loading.
        this.jobID = DeckManager.Instance.questID;
        Init();
    }

    public void OnFinalizeTrainingDeckSelect()
    {

    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        // インデックス
        selectedDeckIdx = -1;
        // Both indices start at -1 so that no deck counts as selected until the base-class index
        // checks pick one up from the scroll position.
        newSelectedDeckIdx = -1;
        isScroll = true;
        // A fresh empty root is created on each Init. CreateRankInformation later moves it under
        // the UI parent, and every other widget is attached to it.
        objDeckPanel = new GameObject("DeckSelectBase");
        isInitialized = false;
        // isReqInit together with isInitialized false is the condition Update tests before calling
        // OnCreate. Setting isFinishFirstSet to false re-arms the one-time recenter step.
        isReqInit = true;
        isFinishFirstSet = false;
    }

    /// <summary>
    /// 生成処理
    /// </summary>
    private void OnCreate()
    {
        // 画面作成
        CreateDeckSelectScene();
        // Setting this flag stops Update from calling OnCreate again, and it enables the per-frame
        // logic that depends on objDeckPanel and deckInfo existing.
        isInitialized = true;   // 初期化完了
    }

    /// <summary>
    /// 隊列選択シーン生成
    /// </summary>
    private void CreateDeckSelectScene()
    {
        // 使用したデッキをインデックスの初期値にする
        firstDeckIdx = DataManager.GetVPlayer().LastUsedDeckID;

        // 階級お知らせ
        CreateRankInformation();

        // デッキインデックス
        CreateDeckIndex();

        // デッキリスト
        CreateDeckList();

        // 出撃ボタン
        CreateSallyBtn();

        // The title text is a system message looked up by key. The back button is wired by method
        // name, so ClickedDeckBackButton must keep that exact name.
        string stTitle = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SALLY_CONFIRM);

        // タイトル
        this.CreateTitle(stTitle, objDeckPanel);

        // 戻るボタン
        this.CreateBackBtn("ClickedDeckBackButton", objDeckPanel);

        // The centre item's transform is captured and its hasChanged flag cleared. The first time
        // the pager moves that transform, Update sees the flag, recenters on firstDeckIdx (the
        // last-used deck) and starts the HP fade.
        firstSelectedTrans = scrollList.GetCenterObject().transform;
        firstSelectedTrans.hasChanged = false;
    }

    /// <summary>
    /// Draws the header: a rank banner, the job's rank icon, the question count, and a reward strip
    /// with three rank tiers, each showing an icon, a point value and a unit.
    /// </summary>
    private void CreateRankInformation()
    {
        // バナー
        int nX = 112;
        int nY = 152;
        int nWidth = 316;
        int nHeight = 96;
        // 背景
        UILayoutSprite uiInfoSpriteLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_stutes", nX, nY, nWidth, nHeight, true);
        uiInfoSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
        // 生成
        GameObject objBase = UIManager.Instance.CreateSprite(uiInfoSpriteLayout, null, UISprite.Type.Sliced);
        // The banner sprite is created without a parent, so the panel root is first moved under
        // whatever parent the banner received. The banner is then moved under the panel, which
        // lets the panel inherit the UI hierarchy with zero position and unit scale.
        this.objDeckPanel.transform.parent = objBase.transform.parent;
        this.objDeckPanel.transform.localPosition = Vector3.zero;
        this.objDeckPanel.transform.localScale = Vector3.one;
        objBase.transform.parent = this.objDeckPanel.transform;

        // The job's rank ID is cast to the TrainingRank enum, which selects the rank sprite drawn
        // at 168x168.
        TrainingRank rank = (TrainingRank)DataManager.GetArrayTrainingJob().GetBelongTrainingRankID(jobID);
        GameObject objRank = TrainingUtil.CreateRankSprite(UILayer.LAYER_MIDDLE, rank, 168, 168, false);
        UIManager.RelateParentChild(this.objDeckPanel, objRank, false);

        // 設問数（学力診断テスト）
        int questionNumPosX = 152 + 130;
        int questionNumPosY = 152 + 30;
        UILayoutLabel uiQuestionNumLabelLayout1 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_QUESTION_NUM), 20, questionNumPosX, questionNumPosY);
        uiQuestionNumLabelLayout1.uiPivot = UIWidget.Pivot.Left;
        GameObject objQuestionNumLabel1 = UIManager.Instance.CreateLabel(uiQuestionNumLabelLayout1, null);
        UILabel labelQuestionNum1 = objQuestionNumLabel1.GetComponent<UILabel>();
        labelQuestionNum1.color = UIManager.Instance.defaultBlack;
        UIManager.RelateParentChild(this.objDeckPanel, objQuestionNumLabel1, false);
        int questionNumPosX2 = 152 + 200;
        int questionNumPosY2 = 152 + 30;
        // The caption and the count are separate left-pivot labels at x 282 and x 352 on the same
        // row (y 182), so the number follows the caption.
        int iQuestionCount = DataManager.GetArrayTrainingJob().GetQuestionCount(DeckManager.Instance.questID);
        UILayoutLabel uiQuestionNumLabelLayout2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, iQuestionCount.ToString(), 20, questionNumPosX2, questionNumPosY2);
        uiQuestionNumLabelLayout2.uiPivot = UIWidget.Pivot.Left;
        GameObject objQuestionNumLabel2 = UIManager.Instance.CreateLabel(uiQuestionNumLabelLayout2, null);
        UILabel labelQuestionNum2 = objQuestionNumLabel2.GetComponent<UILabel>();
        labelQuestionNum2.color = UIManager.Instance.defaultBlack;
        UIManager.RelateParentChild(this.objDeckPanel, objQuestionNumLabel2, false);

        // クリア報酬
        int spriteX = 9;
        int spriteY = 152 + 39;
        int spriteWidth = 318 + 204;
        int spriteHeight = 96;
        // 背景
        UILayoutSprite uiClearRewardSpriteLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_stutes", spriteX, spriteY, spriteWidth, spriteHeight, true);
        uiClearRewardSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
        // 生成
        GameObject objClearRewardBase = UIManager.Instance.CreateSprite(uiClearRewardSpriteLayout, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(this.objDeckPanel, objClearRewardBase, false);

        // Resolves to x 55, y 219, which places the reward caption inside the reward strip that
        // starts at y 191 and is 96 high.
        int positionX = (152 + 10) - 107;
        int positionY = (152 + 39 + 28);
        UILayoutLabel uiClearRewardTitleLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_KAKUTOKU_SYURENPT), 20, positionX, positionY);
        uiClearRewardTitleLayout.uiPivot = UIWidget.Pivot.Left;
        GameObject objLabel = UIManager.Instance.CreateLabel(uiClearRewardTitleLayout, null);
        UILabel label = objLabel.GetComponent<UILabel>();
        label.color = UIManager.Instance.defaultBlack;
        UIManager.RelateParentChild(this.objDeckPanel, objLabel, false);

        // Index i in RankPos, RankValuePos, RankValue and UnitPos describes the same tier. All
        // four arrays must keep the same length as RankPos, because the loop indexes them by that
        // count.
        POINTS16[] RankPos = new POINTS16[]
		{
        new POINTS16((short)71, (short)233),
        new POINTS16((short)214, (short)233),
        new POINTS16((short)361, (short)233)
		};
        POINTS16[] RankValuePos = new POINTS16[]
		{
        new POINTS16((short)168, (short)250),
		new POINTS16((short)311, (short)250),
        new POINTS16((short)458, (short)250)
		};
        // Reward points for tiers 0, 1 and 2 of this job, in the same order as the tier icons.
        int[] RankValue = new int[]
		{
		DataManager.GetArrayTrainingRank().GetGetTrainingPoint(this.jobID, 0),
		DataManager.GetArrayTrainingRank().GetGetTrainingPoint(this.jobID, 1),
		DataManager.GetArrayTrainingRank().GetGetTrainingPoint(this.jobID, 2)
		};

        // Only the x component is used, to squeeze the value and unit labels horizontally to about
        // 58% of their width. The y and z components are ignored.
        Vector3 TextScale = new Vector3(0.5833333f, 0.5f, 1.0f);
        // These coordinates match RankValuePos. The value label is right-pivoted and the unit
        // label left-pivoted, so at (168,250) the number ends exactly where the unit text begins.
        POINTS16[] UnitPos = new POINTS16[]
		{
        new POINTS16((short)168, (short)250),
		new POINTS16((short)311, (short)250),
        new POINTS16((short)458, (short)250)
		};

        for (int i = 0; i < RankPos.Length; i++)
        {
            // The sprite name carries the tier index padded to two digits, so i = 2 selects
            // "com_prt_ranking_02".
            UILayoutSprite uiClearRewardRankSpriteLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_ranking_" + string.Format("{0:00}", i), (int)RankPos[i].x, (int)RankPos[i].y, true);
            uiClearRewardRankSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject objClearRewardRankSprite = UIManager.Instance.CreateSprite(uiClearRewardRankSpriteLayout, null, UISprite.Type.Simple);
            Vector3 scale = objClearRewardRankSprite.transform.localScale;
            // The tier icon is shrunk to 45% on x and y, and z is forced to 1.
            objClearRewardRankSprite.transform.localScale = new Vector3(scale.x * 0.45f, scale.y * 0.45f, 1.0f);
            UIManager.RelateParentChild(this.objDeckPanel, objClearRewardRankSprite, false);

            UILayoutLabel uiRankValueLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, RankValue[i].ToString(), 24, (int)RankValuePos[i].x, (int)RankValuePos[i].y);
            uiRankValueLayout.uiPivot = UIWidget.Pivot.Right;
            GameObject objRankValue = UIManager.Instance.CreateLabel(uiRankValueLayout, null);
            UILabel rankValue = objRankValue.GetComponent<UILabel>();
            rankValue.color = UIManager.Instance.defaultBlack;
            scale = objRankValue.transform.localScale;
            objRankValue.transform.localScale = new Vector3(TextScale.x * scale.x, scale.y, scale.z);
            UIManager.RelateParentChild(this.objDeckPanel, objRankValue, false);

            UILayoutLabel uiRankValueUnitLabelLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.UNIT_KIZUNA_POINT), 24, (int)UnitPos[i].x, (int)UnitPos[i].y);
            uiRankValueUnitLabelLayout.uiPivot = UIWidget.Pivot.Left;
            GameObject objRankValueUnit = UIManager.Instance.CreateLabel(uiRankValueUnitLabelLayout, null);
            UILabel rankValueUnit = objRankValueUnit.GetComponent<UILabel>();
            rankValueUnit.color = UIManager.Instance.defaultBlack;
            scale = objRankValueUnit.transform.localScale;
            objRankValueUnit.transform.localScale = new Vector3(TextScale.x * scale.x, scale.y, scale.z);
            UIManager.RelateParentChild(this.objDeckPanel, objRankValueUnit, false);
        }

    }


    /// <summary>
    /// デッキ数表示
    /// </summary>
    protected void CreateDeckIndex()
    {
        // 左矢印
        int posX = 41;
        int posY = 309;
        // The arrow buttons call ClickedArrowL and ClickedArrowR on this GameObject by name. Their
        // starting local positions are copied into arrowLDefPos and arrowRDefPos as the reference
        // positions kept by the base class.
        UILayoutButton uiArrowLLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_prt_arrow_00", this.gameObject, "ClickedArrowL", posX, posY, E_SE.CMN_CHOICE, string.Empty);
        uiArrowLLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
        objArrowL = UIManager.Instance.CreateButton(uiArrowLLayout, null, UISprite.Type.Simple);
        Vector3 arrowLeftPos = objArrowL.transform.localPosition;
        arrowLDefPos = new Vector3(arrowLeftPos.x, arrowLeftPos.y, arrowLeftPos.z);
        UIManager.RelateParentChild(objDeckPanel, objArrowL, false);

        // 右矢印
        int posX2 = 499;
        int posY2 = 309;
        UILayoutButton uiArrowRLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_prt_arrow_01", this.gameObject, "ClickedArrowR", posX2, posY2, E_SE.CMN_CHOICE, string.Empty);
        uiArrowRLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
        objArrowR = UIManager.Instance.CreateButton(uiArrowRLayout, null, UISprite.Type.Simple);
        Vector3 arrowRightPos = objArrowR.transform.localPosition;
        arrowRDefPos = new Vector3(arrowRightPos.x, arrowRightPos.y, arrowRightPos.z);
        UIManager.RelateParentChild(objDeckPanel, objArrowR, false);

        // デッキ番号
        deckIdxBaseSprite = new UISprite[6];
        deckIdxLabel = new UILabel[6];
        int deckSpriteOffsetX = 53;  // デフォルトのデッキインデックスアイコンのオフセットX座標
        int basePosX = 137;
        int basePosY = 404 - 94;
        for (int i = 0; i < deckIdxBaseSprite.Length; i++)
        {
            GameObject buttonObj = null;
            string spriteName = DataManager.GetVPlayer().LastUsedDeckID == i ? "com_prt_page_on" : "com_prt_page_off";
            // Marker i sits at x = 137 + 53 * i, so the six markers span x 137 to 402. Only the
            // marker for the player's LastUsedDeckID gets the "on" sprite, and every marker calls
            // PushDeckIndex when pressed.
            UILayoutButton uiDeckIdxLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, spriteName, this.gameObject, "PushDeckIndex", basePosX + i * deckSpriteOffsetX, basePosY, true, E_SE.COMMON_END, string.Empty);
            buttonObj = UIManager.Instance.CreateButton(uiDeckIdxLayout, null, UISprite.Type.Simple);
            // The button object is named with its deck index as a string, from "0" to "5".
            buttonObj.name = System.Convert.ToString(i);
            deckIdxBaseSprite[i] = buttonObj.GetComponentInChildren<UISprite>();
            UIManager.RelateParentChild(objDeckPanel, buttonObj, false);

            // The label shows a one-based number (i + 1) and is parented to its button so that it
            // moves with it. It is black on the highlighted marker and white on the others.
            UILayoutLabel uiDeckIdxLabelLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, System.Convert.ToString(i + 1), 20, basePosX + i * deckSpriteOffsetX, basePosY);
            GameObject idxLabel = UIManager.Instance.CreateLabel(uiDeckIdxLabelLayout, null);
            deckIdxLabel[i] = idxLabel.GetComponent<UILabel>();
            deckIdxLabel[i].color = DataManager.GetVPlayer().LastUsedDeckID == i ? UIManager.Instance.defaultBlack : UIManager.Instance.defaultWhite;
            UIManager.RelateParentChild(buttonObj, idxLabel, false);
        }
    }

    /// <summary>
    /// デッキリストを生成する
    /// </summary>
    private void CreateDeckList()
    {
        // Creates one scroll page per deck (six in total). Each page shows its members, the
        // leader's skills, the total HP with an optional bonus and sixteen counter icons. The
        // widgets that later need updating are collected into a DeckInfo for each deck.
        deckInfo = new List<DeckInfo>();
        // These label references are declared outside the deck loop and are assigned only while
        // the leader slot (i == 0) is being built. Each DeckInfo then receives whatever they hold
        // at the end of its deck.
        UInt32 skillNameColor = 0;
        UILabel _skillPointVal = null;
        UILabel dskillExpText = null;
        UILabel bskillText = null;
        UILabel dskillText = null;
        UILabel bskillConsumeVal = null;
        UILabel bskillExpText = null;
        GameObject triObj = null;
        // Paired lists for FadeUILabel: total-HP labels go into uiLabelPlusList, and the matching
        // bonus labels go into uiLabelPlusList2. Both receive an entry only when a deck's bonus is
        // positive, so index k refers to the same deck in each.
        List<UILabel> uiLabelPlusList = new List<UILabel>();
        List<UILabel> uiLabelPlusList2 = new List<UILabel>();
        int itemWidth = 540;
        int itemHeight = 456;
        int itemStartX = 0;
        int itemStartY = 334;
        int layoutX = itemWidth;
        int layoutY = itemHeight;
        // スクロールリストボックス生成
        UILayoutScrollList uiScrollListLayout = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.HORIZONTAL, itemStartX, itemStartY, layoutX, layoutY, itemWidth, itemHeight,
                    false, 960, true, true);
        uiScrollListLayout.uiPivot = UIWidget.Pivot.TopLeft;
        // オブジェクト生成
        GameObject objScrollListBox = UIManager.Instance.CreateScrollPager(uiScrollListLayout, null, UISprite.Type.Sliced);
        scrollList = objScrollListBox.GetComponent<UIScrollPager>();
        UIManager.RelateParentChild(objDeckPanel, objScrollListBox, false);
        int posX = 0;
        for (int now = 0; now < 6; now++)
        {
            // Mitama画像
            GameObject objMitamaSprite = null;
            GameObject objLayoutBase = null;
            //　背景ボタン
            UILayoutCollisionBox uiBackBtnLayout = new UILayoutCollisionBox(UILayer.LAYER_MIDDLE, posX + 270, itemStartY, layoutX, layoutY);
            uiBackBtnLayout.uiPivot = UIWidget.Pivot.TopLeft;
            objLayoutBase = UIManager.Instance.CreateCollisionBox(uiBackBtnLayout, null);
            objLayoutBase.name = "Deck_" + now;
            // コリジョンボックスにデッキ番号をもたせておく
            DeckSelectIndex dsi = objLayoutBase.AddComponent<DeckSelectIndex>();
            dsi.deckIndex = now;
            // コリジョンボックスを使用不可状態に
            BoxCollider layoutBsse_bc = objLayoutBase.GetComponent<BoxCollider>();
            // With the collider disabled, taps on the page background register nothing, while the
            // member buttons parented to it keep their own colliders.
            layoutBsse_bc.enabled = false;
            // 背景
            int skillBaseX = posX;
            int skillBaseY = itemStartY;
            UILayoutActiveSprite uiSkillBaseSpriteLayout = new UILayoutActiveSprite(layer, "qst_prt_leaderskill_base", skillBaseX, skillBaseY);
            uiSkillBaseSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject objSkillSprite = UIManager.Instance.CreateActiveSprite(uiSkillBaseSpriteLayout, null, UISprite.Type.Sliced);
            objSkillSprite.transform.parent = objLayoutBase.transform;
            // The base class supplies the slots for deck "now". Slot 0 is treated as the leader
            // throughout the inner loop.
            List<DispMitamaInfo> dispMitamaInfo = CreateDispMitamaList(now);
            for (int i = 0; i < dispMitamaInfo.Count; i++)
            {
                int bgwidth = 104;
                // Each slot is 104 wide and starts 60 in from the page, so on the first page slot
                // 2 lands at x = 60 + 208 = 268. Its y is fixed at 402.
                int mitamaX = 60 + posX + bgwidth * i;
                int mitamaY = 334 + 56 + 12;
                int battleOnY = 540;
                int bgHeight = 104;
                if (i == 0)
                {
                    // The leader frame is drawn even when slot 0 is empty, because this check
                    // comes before the MitamaID test.
                    UILayoutSprite leaderFrameSpriteLayout = new UILayoutSprite(layer, "qst_prt_mitama_fr_leader"
                    , mitamaX - 10, mitamaY - 8, false);
                    leaderFrameSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
                    GameObject objLeaderFrameSprite = UIManager.Instance.CreateSprite(leaderFrameSpriteLayout, null, UISprite.Type.Simple);
                    UIManager.RelateParentChild(objLayoutBase, objLeaderFrameSprite, false);
                }
                // A MitamaID of 0 marks an empty slot. Such a slot gets no button, attribute frame
                // or leader mark, but its order sprite below is still drawn.
                if (dispMitamaInfo[i].playerMitama.MitamaID != 0)
                {
                    // The button position is offset by 52 from the slot's corner, which is half of
                    // the 94-pixel button plus a margin. This is presumably because the button is
                    // placed by its centre while the surrounding sprites use a top-left pivot.
                    int btnPosX = mitamaX + 47 + 5;
                    int btnPosY = mitamaY + 47 + 5;
                    string mitamaFileName = MitamaUtil.GetMitama_S_FileName(dispMitamaInfo[i].playerMitama.MitamaID);
                    // Tapping a member calls ClickedMitama, and a long tap calls LongTapMitama.
                    // The icon's atlas is looked up per file name.
                    UILayoutButton uiMitamaBtnLayout = new UILayoutButton(layer, mitamaFileName, this.gameObject, "ClickedMitama", btnPosX, btnPosY
                        , 94, 94, E_SE.CMN_CHOICE, "LongTapMitama");
                    uiMitamaBtnLayout.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(mitamaFileName);
                    GameObject objMitamaBtn = UIManager.Instance.CreateButton(uiMitamaBtnLayout, null, UISprite.Type.Simple);
                    UIButtonEffect btnScript = objMitamaBtn.GetComponent<UIButtonEffect>();
                    btnScript.SetEffectType(UIButtonEffect.EffectType.NONE);
                    if (i == 0)
                    {
                        // The leader's button is kept so that UpdateSkillUIParts can be given it
                        // once the deck's DeckInfo exists.
                        objMitamaSprite = objMitamaBtn;
                    }
                    if (i == 0)
                    {
                        // 矢印
                        UILayoutSprite uiArrowSpriteLayout = new UILayoutSprite(layer, "com_prt_leaderskill_arrow", btnPosX, battleOnY, false);
                        uiArrowSpriteLayout.uiAtlas = AtlasManager.Instance.GetCommonUncompAtlas();
                        GameObject objArrowSprite = UIManager.Instance.CreateSprite(uiArrowSpriteLayout, null, UISprite.Type.Simple);
                        UIManager.RelateParentChild(objLayoutBase, objArrowSprite, false);
                        // triObj holds the leader's arrow sprite and is handed to DeckInfo. It is
                        // assigned only when a leader is present.
                        triObj = objArrowSprite;
                    }
                    DeckSelectMitamaInfo dsmi = objMitamaBtn.AddComponent<DeckSelectMitamaInfo>();
                    // If the component cannot be added, an error is logged, but SetBtnComponent is
                    // still called with the result.
                    if (dsmi == null)
                    {
                        Debug.LogError("dsmi = null");
                    }
                    // Attaches the slot's data and the deck number to the button, so its tap
                    // handlers can tell which deck and which member was pressed.
                    SetBtnComponent(dsmi, dispMitamaInfo[i], now);
                    objMitamaBtn.name = System.Convert.ToString(i);
                    UIManager.RelateParentChild(objLayoutBase, objMitamaBtn, false);

                    // The slot rectangle is narrowed to 16-bit values for the attribute-frame
                    // layout. The frame is chosen from the MitamaID and parented to the button.
                    RECTS16 bounds = new RECTS16((short)mitamaX, (short)mitamaY, (short)bgwidth, (short)bgHeight);
                    UILayoutSprite uiAttrFrameSpriteLayout = CreateAttrFrameLayout(dispMitamaInfo[i].playerMitama.MitamaID, bounds, layer);
                    uiAttrFrameSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
                    GameObject objAttrFrameSprite = UIManager.Instance.CreateSprite(uiAttrFrameSpriteLayout, null, UISprite.Type.Simple);
                    objAttrFrameSprite.transform.parent = objMitamaBtn.transform;
                    if (i == 0)
                    {
                        UILayoutSprite leaderMarkSpriteLayout = new UILayoutSprite(layer, "com_mrk_leader"
                        , mitamaX - 10, mitamaY - 28, true);
                        leaderMarkSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
                        GameObject leaderMarkSprite = UIManager.Instance.CreateSprite(leaderMarkSpriteLayout, null, UISprite.Type.Simple);
                        UIManager.RelateParentChild(objMitamaBtn, leaderMarkSprite, false);
                    }
                }
                // 並び順表記(左上から順に0～)
                UILayoutSprite uiOrderSpriteLayout = new UILayoutSprite(layer, "com_win_order", mitamaX + 3, mitamaY + 94 + 10, true);
                uiOrderSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject objOrderSprite = UIManager.Instance.CreateSprite(uiOrderSpriteLayout, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(objLayoutBase, objOrderSprite, false);

                int orderNumSpriteX = mitamaX + 67;
                int orderNumSpriteY = mitamaY + 104;
                // The order number sprite is chosen by slot index padded to two digits, so slot 3
                // selects "com_win_order_num_03".
                UILayoutSprite uiOrderNumSpriteLayout = new UILayoutSprite(layer, "com_win_order_num_" + string.Format("{0:00}", i), orderNumSpriteX, orderNumSpriteY, true);
                uiOrderNumSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject objOrderNumSprite = UIManager.Instance.CreateSprite(uiOrderNumSpriteLayout, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(objLayoutBase, objOrderNumSprite, false);

                // Only the leader's skills are described. Their IDs are resolved from the leader's
                // MitamaID whether or not slot 0 holds a member.
                if (i == 0)
                {
                    int skillTextX = 48 + 16 + posX;
                    int skillTextY = itemStartY + 255;
                    int skillId = DataManager.GetArrayMitama().GetAnswerSkillID(dispMitamaInfo[i].playerMitama.MitamaID);
                    string answerSkillName = DataManager.GetArrayAnswerSkill().GetName(skillId);
                    // The skill name is inserted into a system-message format string, and the
                    // label is tinted RGB(255,192,0).
                    UILayoutLabel uiASkillNameLayout = new UILayoutLabel(layer, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HAYAHURI), answerSkillName), 20
                                            , skillTextX, skillTextY);
                    uiASkillNameLayout.uiPivot = UIWidget.Pivot.Left;
                    GameObject askillName = UIManager.Instance.CreateLabel(uiASkillNameLayout, null);
                    bskillText = askillName.GetComponent<UILabel>();
                    bskillText.color = new Color(1f, 192f / 255f, 0f);
                    UIManager.RelateParentChild(objLayoutBase, askillName, false);

                    int askillExpX = 48 + 16 + posX;
                    int askillExpY = itemStartY + 274;
                    string angelBy = string.Empty;
                    angelBy = DataManager.GetArrayAnswerSkill().GetExplanation(skillId);
                    UILayoutLabel uiASkillExplanationLayout = new UILayoutLabel(layer, angelBy, 20
                                            , askillExpX, askillExpY);
                    uiASkillExplanationLayout.uiPivot = UIWidget.Pivot.TopLeft;
                    GameObject askillExp = UIManager.Instance.CreateLabel(uiASkillExplanationLayout, null);
                    bskillExpText = askillExp.GetComponent<UILabel>();
                    bskillExpText.color = UIManager.Instance.defaultBlack;
                    UIManager.RelateParentChild(objLayoutBase, askillExp, false);
                }



                if (i == 0)
                {
                    // スキル値
                    int skillID2 = DataManager.GetArrayMitama().GetSkillID(dispMitamaInfo[i].playerMitama.MitamaID);
                    string skillName = DataManager.GetArraySkill().GetName(skillID2);
                    int skillTextX2 = 48 + 16 + posX;
                    int skillTextY2 = itemStartY + 347;
                    UILayoutLabel uiSkillNameLayout = new UILayoutLabel(layer, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_TAMAFURI_SKILL), skillName), 20
                                            , skillTextX2, skillTextY2);
                    uiSkillNameLayout.uiPivot = UIWidget.Pivot.Left;
                    GameObject skillName2 = UIManager.Instance.CreateLabel(uiSkillNameLayout, null);
                    dskillText = skillName2.GetComponent<UILabel>();
                    dskillText.color = new Color(1f, 192f / 255f, 0f);
                    UIManager.RelateParentChild(objLayoutBase, skillName2, false);
                    // 消費ポイント
                    int skillPointX = 412 + posX;
                    int skillPointY = itemStartY + 347;
                    // The text of this caption label is stored in _skillPointVal, but that field
                    // is reassigned to the value label a few lines below, so DeckInfo receives the
                    // value label.
                    UILayoutLabel uiSkillPointLabelLayout = new UILayoutLabel(layer, SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_USE_SKILL_POINT), 20
                                            , skillPointX, skillPointY);
                    uiSkillPointLabelLayout.uiPivot = UIWidget.Pivot.Left;
                    GameObject pointLabel = UIManager.Instance.CreateLabel(uiSkillPointLabelLayout, null);
                    _skillPointVal = pointLabel.GetComponent<UILabel>();
                    _skillPointVal.color = UIManager.GetColorFromRGB(255, 192, 0);
                    UIManager.RelateParentChild(objLayoutBase, pointLabel, false);
                    // 現在保有スキルポイント（通常の表示）
                    int skillPointX2 = 452 + posX;
                    int skillPointY2 = itemStartY + 347;
                    // Shows the leader's current SkillPoint to the right of the caption, at x 452
                    // on the same row as the caption and skill name (itemStartY + 347).
                    int useSkillPoint = dispMitamaInfo[i].playerMitama.SkillPoint;
                    UILayoutLabel uiSkillPointValueLayout = new UILayoutLabel(layer, useSkillPoint.ToString(), 20
                                            , skillPointX2, skillPointY2);
                    uiSkillPointValueLayout.uiPivot = UIWidget.Pivot.Left;
                    GameObject skillPoint = UIManager.Instance.CreateLabel(uiSkillPointValueLayout, null);
                    _skillPointVal = skillPoint.GetComponent<UILabel>();
                    _skillPointVal.color = UIManager.GetColorFromRGB(255, 192, 0);
                    UIManager.RelateParentChild(objLayoutBase, skillPoint, false);
                    // 現在保有スキルポイント（一時的な表示）
                    int skillPointX3 = 452 + posX;
                    int skillPointY3 = itemStartY + 347;
                    // Starts with empty text at the same position as the normal skill-point value,
                    // using a red outline. Anything later written into it, through the
                    // bskillConsumeVal reference held by DeckInfo, overlays that value.
                    UILayoutLabel uiTemporarySkillPointValueLayout = new UILayoutLabel(layer, string.Empty, 20
                                            , skillPointX3, skillPointY3, UILabelEffect.OUTLINE, Color.red);
                    uiTemporarySkillPointValueLayout.uiPivot = UIWidget.Pivot.Left;
                    GameObject skillTemporaryValue = UIManager.Instance.CreateLabel(uiTemporarySkillPointValueLayout, null);
                    bskillConsumeVal = skillTemporaryValue.GetComponent<UILabel>();
                    bskillConsumeVal.color = UIManager.GetColorFromRGB(255, 220, 220);
                    UIManager.RelateParentChild(objLayoutBase, skillTemporaryValue, false);
                    // タップしてスキル効果を適用できる
                    int skillExplanationX = 48 + 16 + posX;
                    int skillExplanationY = itemStartY + 366;
                    string skillExp = string.Empty;
                    // Explanation text for the leader's second skill ID, placed on the row below
                    // its name.
                    skillExp = DataManager.GetArraySkill().GetExplanation(skillID2);
                    UILayoutLabel uiSkillExplanationLayout = new UILayoutLabel(layer, skillExp, 20
                                            , skillExplanationX, skillExplanationY);
                    uiSkillExplanationLayout.uiPivot = UIWidget.Pivot.TopLeft;
                    GameObject skillExpO = UIManager.Instance.CreateLabel(uiSkillExplanationLayout, null);
                    dskillExpText = skillExpO.GetComponent<UILabel>();
                    dskillExpText.color = UIManager.Instance.defaultBlack;
                    UIManager.RelateParentChild(objLayoutBase, skillExpO, false);
                }
            }


            //-----------------------
            //  トータルHP
            //-----------------------
            int hpPosX = posX + 343;
            int hpPosY = itemStartY + 16;
            // 背景
            int hpBaseX = hpPosX;
            int hpBaseY = hpPosY;
            // The HP strip is 182 wide and 28 high, starting at y 350. The labels below use y =
            // 364, which with their Left and Right pivots places them at the strip's vertical
            // middle.
            int hpBaseWidth = 181 + 1;
            int hpBaseHeight = 28;
            UILayoutSprite uiTotalHpBaseSpriteLayout = new UILayoutSprite(layer, "com_win_hanyou_line", hpBaseX, hpBaseY, hpBaseWidth, hpBaseHeight, true);
            uiTotalHpBaseSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject objTotalHpBaseSprite = UIManager.Instance.CreateSprite(uiTotalHpBaseSpriteLayout, null, UISprite.Type.Sliced);
            UIManager.RelateParentChild(objLayoutBase, objTotalHpBaseSprite, false);

            int x = 349 + posX;
            int y = 380 - 16;
            UILayoutLabel uiTotalHp = new UILayoutLabel(layer, SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_TOTAL_HP), 20, x, y, UILabelEffect.OUTLINE, Color.black);
            uiTotalHp.uiPivot = UIWidget.Pivot.Left;
            GameObject objLbl1 = UIManager.Instance.CreateLabel(uiTotalHp, null);
            UILabel lbl1 = objLbl1.GetComponent<UILabel>();
            lbl1.color = UIManager.GetColorFromRGB(255, 248, 200);
            UIManager.RelateParentChild(objLayoutBase, objLbl1, false);

            // The bonus label exists only when the deck's computed HP bonus is positive. A value
            // of zero or less leaves that deck out of the fade lists.
            int hpPlusVal = GetDeckHpPlusValue(dispMitamaInfo);
            bool useDummyHpUpLabel = false;
            if (hpPlusVal > 0)
            {
                int x1 = posX + 519;
                int y1 = 380 - 16;
                int width1 = 15;
                int height1 = 20;
                string hpPlusText = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_PLUS) + hpPlusVal.ToString();
                // Sits at the same right-pivoted x (posX + 519) as the total HP value. Because it
                // starts at alpha 0, only the total is visible at first.
                UILayoutLabel uiPlusHpVal = new UILayoutLabel(layer, hpPlusText, 20, x1, y1, width1, height1, UILabelEffect.OUTLINE, Color.red);
                uiPlusHpVal.uiPivot = UIWidget.Pivot.Right;
                GameObject objMitamaPlusValLbl = UIManager.Instance.CreateLabel(uiPlusHpVal, null);
                float scale1_x = objMitamaPlusValLbl.transform.localScale.x;
                float scale1_y = objMitamaPlusValLbl.transform.localScale.y;
                float scale1_z = objMitamaPlusValLbl.transform.localScale.z;
                objMitamaPlusValLbl.transform.localScale = new Vector3(scale1_x, scale1_y, scale1_z);
                UILabel mitamaPlusValLbl = objMitamaPlusValLbl.GetComponent<UILabel>();
                mitamaPlusValLbl.color = UIManager.GetColorFromRGB(255, 220, 220);
                mitamaPlusValLbl.alpha = 0f;
                UIManager.RelateParentChild(objLayoutBase, objMitamaPlusValLbl, false);
                uiLabelPlusList2.Add(mitamaPlusValLbl);
                useDummyHpUpLabel = true;
            }

            int totalHp = 0;
            // The total HP shown is the sum of GetStamina over every slot that
            // CreateDispMitamaList returns.
            for (int totalHpLoop = 0; totalHpLoop < dispMitamaInfo.Count; totalHpLoop++)
            {
                totalHp += dispMitamaInfo[totalHpLoop].playerMitama.GetStamina();
            }
            int x2 = posX + 519;
            int y2 = 380 - 16;
            UILayoutLabel uiTotalHpVal = new UILayoutLabel(layer, totalHp.ToString(), 20, x2, y2, UILabelEffect.OUTLINE, Color.black);
            uiTotalHpVal.uiPivot = UIWidget.Pivot.Right;
            GameObject objMitamaVallbl = UIManager.Instance.CreateLabel(uiTotalHpVal, null);
            //ここで表示数値のスケールを上書き
            float sx = objMitamaVallbl.transform.localScale.x;
            float sy = objMitamaVallbl.transform.localScale.y;
            float sz = objMitamaVallbl.transform.localScale.z;
            objMitamaVallbl.transform.localScale = new Vector3(sx, sy, sz);

            UILabel mitamaVallbl = objMitamaVallbl.GetComponent<UILabel>();
            mitamaVallbl.color = Color.white;
            UIManager.RelateParentChild(objLayoutBase, objMitamaVallbl, false);
            if (useDummyHpUpLabel)
            {
                uiLabelPlusList.Add(mitamaVallbl);
            }

            // はんてい残量スプライト
            int positionX = 488 + posX;
            int positionY = 733;
            int width = 32;
            int height = 32;
            int widthDiff = -32;
            List<UISprite> uiBltCountSpriteList = new List<UISprite>();
            // Sixteen 32x32 icons are placed right to left: icon 0 is at x posX + 488 and icon 15
            // at posX + 8, all on y 733. Their sprites are handed to DeckInfo as a list.
            for (int i2 = 0; i2 < 16; i2++)
            {
                UILayoutSprite qbCountLayout = new UILayoutSprite(layer, "com_mrk_bltskill_00", positionX + i2 * widthDiff, positionY, width, height, true);
                qbCountLayout.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject objBltCountSprite = UIManager.Instance.CreateSprite(qbCountLayout, null, UISprite.Type.Simple);
                UISprite uiBltCountSprite = objBltCountSprite.GetComponent<UISprite>();
                uiBltCountSpriteList.Add(uiBltCountSprite);
                UIManager.RelateParentChild(objLayoutBase, objBltCountSprite, false);
            }
            // skillNameColor is passed as 0 to every deck.
            DeckInfo dInfo = new DeckInfo(dispMitamaInfo, skillNameColor, bskillText, bskillExpText, dskillText, _skillPointVal, dskillExpText, bskillConsumeVal, triObj, uiBltCountSpriteList);
            deckInfo.Add(dInfo);
            // UpdateSkillUIParts runs only when the deck has a leader button, with that button,
            // the deck index and slot 0.
            if (objMitamaSprite != null)
                deckInfo[now].UpdateSkillUIParts(objMitamaSprite, now, 0, true);

            // Each deck's widgets are offset by one image width, so deck n's x coordinates are all
            // shifted by n times ImageWidth.
            posX += UIManager.Instance.ImageWidth;
            // リストボックスに追加
            scrollList.AddItem(objLayoutBase);
        }
        // DispStart is called only after all six pages have been added.
        scrollList.DispStart();

        if (uiLabelPlusList2.Count > 0)
        {
            // The fade component is reused if the panel already has one. It is created only when
            // at least one deck shows an HP bonus, and its fade starts from Update after the first
            // recenter.
            fadeUILabel = objDeckPanel.GetComponent<FadeUILabel>();
            if (fadeUILabel == null)
            {
                fadeUILabel = objDeckPanel.AddComponent<FadeUILabel>();
            }
            fadeUILabel.Init(uiLabelPlusList, uiLabelPlusList2);
        }
    }

    private void CreateSallyBtn()
    {
        // The sortie button is centred at (270, 825) and sized 396x82. It calls ClickedSallyButton
        // by name.
        int buttonX = 45 + 225;
        int buttonY = 886 - 61;
        UILayoutButton uiButtonLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "qst_btn_syutugeki", this.gameObject, "ClickedSallyButton", buttonX, buttonY, 396, 82, E_SE.CMN_CHOICE, string.Empty);
        sallyBtn = UIManager.Instance.CreateButton(uiButtonLayout, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(objDeckPanel, sallyBtn, false);

        int labelPositionX = 225 + 55;
        int labelPositionY = 839 - 29;
        UILayoutLabel uiLabelLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_CONSUME_PLAY_POINT), 20, labelPositionX, labelPositionY, UILabelEffect.OUTLINE, Color.black);
        uiLabelLayout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject objLabel = UIManager.Instance.CreateLabel(uiLabelLayout, null);
        UILabel teamText = objLabel.GetComponent<UILabel>();
        teamText.color = Color.white;
        UIManager.RelateParentChild(objDeckPanel, objLabel, false);

        int labelPositionX2 = 420;
        int labelPositionY2 = 810;
        int labelWidth2 = 40;
        int labelHeight2 = 20;
        // The play-point cost is shown right-aligned at x 420, next to the consumption caption.
        int spmin2 = DataManager.GetArrayTrainingJob().GetPlaypointCost(DeckManager.Instance.questID);
        UILayoutLabel uiLabelLayout2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, spmin2.ToString(), 20, labelPositionX2, labelPositionY2,
            labelWidth2, labelHeight2, UILabelEffect.OUTLINE, Color.black);
        uiLabelLayout2.uiPivot = UIWidget.Pivot.TopRight;
        GameObject objLabel2 = UIManager.Instance.CreateLabel(uiLabelLayout2, null);
        UILabel teamText2 = objLabel2.GetComponent<UILabel>();
        teamText2.color = Color.white;
        UIManager.RelateParentChild(objDeckPanel, objLabel2, false);

        SetSallyBtnState();
    }

    private void SetSallyBtnState()
    {
        // 出撃可能な体力・花代を持っているか
        int costPoint = DataManager.GetArrayTrainingJob().GetPlaypointCost(DeckManager.Instance.questID);

        // 足りていないなら、ボタンを押せない状態にする.
        if (costPoint > DataManager.GetVPlayer().PlaypointLimit)
        {
            // ボタン全体を押せない状態に見せる.
            UISprite sprite = sallyBtn.GetComponentInChildren<UISprite>();
            sprite.color = Color.gray;
            UIButton button = sallyBtn.GetComponent<UIButton>();
            button.defaultColor = Color.gray;
            button.disabledColor = Color.gray;

            //ボタン自体も押下できない状態にする.
            BoxCollider collider = sallyBtn.GetComponent<BoxCollider>();
            collider.enabled = false;
        }
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    private void ClickedDeckBackButton()
    {
        // Only the scene request is written here. ReceptionManager decides when to switch to rank
        // selection.
        receptionMgr.NextScene = ReceptionManager.E_SCENE.RANK_SELECT;
    }

    private void ClickedSallyButton()
    {
        string stTitle = SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_SYUTUGEKI_KAKUNIN);
        // ResultSallyConfirmYesNo receives the player's answer.
        UIManager.Instance.CreateYesNoDialog(stTitle, new YesNoDialog.YesNoDialogCallbackFunc(this.ResultSallyConfirmYesNo), false, E_SE.GACHA_END, MenuBase.ANIME.SPREAD);
    }

    private bool IsPossibleExecTraining()
    {
        int cost = DataManager.GetArrayTrainingJob().GetPlaypointCost(DeckManager.Instance.questID);
        // Returns true when the current play points are at least the job cost; for example, a cost
        // of 10 with 10 points passes.
        return DataManager.GetVPlayer().GetPlaypoint() >= cost;
    }

    private void ResultSallyConfirmYesNo(bool isYes)
    {
        // A "no" answer leaves the screen as it is.
        if (isYes == false) { return; }

        // Hands the deck chosen through the base-class selection to ReceptionManager before
        // requesting the entry list, then fades out.
        receptionMgr.DeckID = this.selectedDeckIdx;
        receptionMgr.NextScene = ReceptionManager.E_SCENE.ENTRY_LIST;
        UIManager.Instance.FadeOut(-1f, 1f, true);
    }

    private void ConfirmUseHougyoku()
    {
        // The adjust parameter and the player's current Hougyoku count are both inserted into the
        // confirmation text. ResultUseHougyokuYesNo handles the answer.
        int spShine = DataManager.Instance.adjust_param.GetValue(E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX);
        string stMessage = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SHP_RECOVER_KOUDOURYOKU_YN), spShine, DataManager.GetVPlayer().Hougyoku);
        UIManager.Instance.CreateYesNoDialog(stMessage, new YesNoDialog.YesNoDialogCallbackFunc(this.ResultUseHougyokuYesNo), false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
    }


    private void ResultUseHougyokuYesNo(bool isYes)
    {
        if (isYes == false) { return; }

        int cost = DataManager.Instance.adjust_param.GetValue(E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX);

        // When play points are already at or above the limit, an error dialog is shown and nothing
        // else happens.
        if (DataManager.GetVPlayer().GetPlaypoint() >= DataManager.GetVPlayer().PlaypointLimit)
        {
            string message = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_KOUDOURYOKU_KAIFUKU_ERR_MAX);
            UIManager.Instance.CreateConfirmDialog(message, null);
            return;
        }

        // If the player holds at least as much Hougyoku as the adjust parameter, IsRecovery is set
        // and the flow continues to the entry list with the selected deck. If not, only a flag is
        // raised, and Update shows the shortage prompt once this dialog has closed.
        if (cost <= DataManager.GetVPlayer().Hougyoku)
        {
            this.receptionMgr.IsRecovery = true;
            this.receptionMgr.DeckID = this.selectedDeckIdx;
            this.receptionMgr.NextScene = ReceptionManager.E_SCENE.ENTRY_LIST;
            UIManager.Instance.FadeOut(-1f, 1f, true);
        }
        else
        {
            this.isReqPurchaseYS = true;
        }
    }

    private void ResultPurchaseYesNo(bool isYes)
    {
        if (isYes)
        {
            // A "yes" opens the purchase menu with ClickedPurchaseBtn as its callback.
            UIManager.Instance.CreatePurchaseMenu(new PurchaseHougyokuMenu.ClickedPurchaseBtnCallbackFunc(ClickedPurchaseBtn), null);
        }
    }

    private void ClickedPurchaseBtn()
    {
    }

    /// <summary>
    /// リカバリデータ取得コールバック
    /// </summary>
    private bool CB_RECOVERY_SUCCESS(Proto _proto, object _param)
    {
        // The connecting indicator is cleared before the scene is queued, and the return value of
        // NetUtil's own success handler is passed back.
        NetUtil.PutConnecting(false);
        this.receptionMgr.NextScene = ReceptionManager.E_SCENE.ENTRY_LIST;
        return NetUtil.CB_RECOVERY_SUCCESS(_proto, _param);
    }

    private bool CB_RECOVERY_FAILED(Proto _proto, object _param)
    {
        NetUtil.PutConnecting(false);
        // Offers a retry on failure. ResultRecoveryNetErrorYesNo reissues the recovery request
        // with these same two callbacks, so a "yes" repeats the attempt until it succeeds or the
        // player declines.
        NetErrorDialog.RetryYesNoDialog((JSONPack)_param, new YesNoDialog.YesNoDialogCallbackFunc(this.ResultRecoveryNetErrorYesNo));
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    private void ResultRecoveryNetErrorYesNo(bool isYes)
    {
        if (isYes)
        {
            NetUtil.PutConnecting(true);
            NetUtil.Recovery(
                    new TQProtocolManager.CallBackProtocol(this.CB_RECOVERY_SUCCESS),
                    new TQProtocolManager.CallBackProtocol(this.CB_RECOVERY_FAILED));
        }
        else
        {
            // Declining the retry shows the return-to-title dialog.
            NetErrorDialog.ReturnTitleDialog();
        }
    }

    /// <summary>
    /// フレーム更新
    /// </summary>
    private void Update()
    {
        // 各リソースの取得完了後に画面を生成する処理
        if (isReqInit == true && this.isInitialized == false && AtlasManager.Instance.IsRequestLoadEmpty() == true)
        {
            // The layout is built only after every atlas request has finished, so the sprites it
            // creates can resolve their atlases. isInitialized then keeps this from running again.
            OnCreate();
        }
        if (this.objDeckPanel != null && this.isInitialized == true)
        {
            if (false == this.isFinishFirstSet)
            {
                // This runs once: the first movement of the captured centre transform triggers a
                // recenter on the last-used deck and starts the HP bonus fade.
                if (null != this.firstSelectedTrans && this.firstSelectedTrans.hasChanged)
                {
                    this.isFinishFirstSet = true;
                    this.firstSelectedTrans.hasChanged = false;

                    this.scrollList.Recenter(this.firstDeckIdx);

                    if (null != this.fadeUILabel)
                    {
                        this.fadeUILabel.StartFade();
                    }
                }
            }

            // The base-class helpers run every frame after initialization to track the centred
            // deck, refresh the page markers and animate the arrows.
            CheckDeckIndex();
            UpdateDeckIndex();
            ArrowAnimation();

            // Deferred prompts are opened only when no yes/no dialog is active, so they never
            // stack on the dialog that raised them.
            if (this.isReqPurchaseYS && UIManager.Instance.IsActiveYesNoDialog() == false)
            {
                this.isReqPurchaseYS = false;

                string stMessage = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HOUGYOKUFUSOKU_YN);
                UIManager.Instance.CreateYesNoDialog(stMessage, new YesNoDialog.YesNoDialogCallbackFunc(this.ResultPurchaseYesNo), false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
            }
            if (this.isReqSallyYS && UIManager.Instance.IsActiveYesNoDialog() == false)
            {
                this.isReqSallyYS = false;
                this.ClickedSallyButton();
            }

            if (null != this.fadeUILabel)
            {
                this.fadeUILabel.OnUpdate();
            }

            // Indexes deckInfo with the current selectedDeckIdx and updates that deck's own fade
            // label if it has one.
            if (null != this.deckInfo[selectedDeckIdx].FadeUILabel)
            {
                this.deckInfo[selectedDeckIdx].FadeUILabel.OnUpdate();
            }
        }
    }

    /// <summary>
    /// 自動破棄
    /// </summary>
    private void OnDestroy()
    {
        // Runs when Unity destroys the component, sending teardown through the same path as an
        // explicit Destroy call.
        Destroy();
    }
}

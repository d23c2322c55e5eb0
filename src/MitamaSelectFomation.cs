/*
 * Shows the player's six party decks as pages of a horizontal scroll pager, each page with up to
 * four member slots, a leader mark, the deck's total cost against the cost limit and its total HP,
 * plus page dots, left and right arrows and a button to edit the centred deck. Init packs each
 * deck's members into four-slot arrays, applies passive skill bonuses, sorts the non-leader
 * members by speed and only then builds the layout, because every layout step reads those arrays.
 * After that, Update first copies the pager's centred deck into selectedMitamaDeckIndex, and the
 * dot sprites, arrow visibility, cost blinking and passive label cycling all read that one shared
 * index. Leaving the screen goes through nextPhase and StartFadeOut, after which
 * FinalizeChildCommand destroys the widgets and either adds MitamaSetFormation for the chosen deck
 * or resets the command's NextState. PushDeckMitamaButton does its handoff at once, with no fade.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Uses inherited members such as m_objRoot, StartFadeOut, CreateRoot, CreateNumInfo,
/// CreateMitamaButton and CreateParamLabel, and overrides the Init, Update, StartChildCommand and
/// FinalizeChildCommand hooks that drive this screen.
/// </summary>
public class MitamaSelectFomation : MitamaUIBase
{
    /// <summary>
    /// 表示位置の列挙型です
    /// </summary>
    private enum E_POSITION
    {
        /// <summary>
        /// These are top-left pixel values within one deck page. The code adds half the width or
        /// height to get the centre it passes to the layout constructors. For example, the window
        /// frame centre is 19 + 504/2 = 271 and 252 + 391/2 = 447.
        /// </summary>
        BASE_WIN_X = 19,                        // バーの座標X
        BASE_WIN_Y = 252,                       // バーの座標Y
        BASE_WIN_W = 504,                       // バーの横幅
        BASE_WIN_H = 391,                       // バーの縦幅

        LEADER_BASE_X = 0,                      // リーダーマーク基準の座標X
        LEADER_BASE_Y = 332,                    // リーダーマーク基準の座標Y
        LEADER_BASE_W = 49,
        LEADER_BASE_H = 60,

        COST_LINE_X      = 43,                  //コスト横線X
        COST_LINE_Y      = 268,                 //コスト横線Y
        COST_LINE_W      = 231,                 //コスト横線W   
        COST_LINE_H      = 28,                  //コスト横線H

        COST_LABEL_X     = 49,                  //右揃えの位置です
        COST_LABEL_Y     = 282,

        COST_NUM_X       = 269,                 //左揃えの位置です
        COST_NUM_Y       = 282,

        HP_LINE_X = 317,                        //ＨＰ横線X
        HP_LINE_Y = 268,                        //ＨＰ横線Y
        HP_LINE_W = 182,                        //ＨＰ横線W   
        HP_LINE_H = 28,                         //ＨＰ横線H

        HP_LABEL_X = 323,                       //右揃えの位置です
        HP_LABEL_Y = 282,

        HP_NUM_X   = 493,                       //左揃えの位置です
        HP_NUM_Y   = 282,

        MITAMA_BASE_X   = 1,                    // 御魂の基準の座標X
        MITAMA_BASE_Y   = 318,                  // 御魂の基準の座標Y
        MITAMA_BASE_W   = 136,
        MITAMA_BASE_H   = 284,
        /// <summary>
        /// This step is shared by the base panels, the icons and the order badges, so slot k sits
        /// 134 * k to the right of slot 0. Slot 3's base panel centre is 1 + 402 + 68 = 471.
        /// </summary>
        MITAMA_BASE_STEP_X = 134,               // 複数表示する際の座標加算

        MITAMA_X    = 70,                       // 御魂の座標X
        MITAMA_Y    = 408,                      // 御魂の座標Y
        MITAMA_W    = 94,
        MITAMA_H    = 94,                       // 御魂の縦幅

        MITAMA_MARGIN_X = 104,                  // 御魂の座標X(間隔で取る)

        MEMBER_COST_BG_X = 21,
        MEMBER_COST_BG_Y = 137,
        MEMBER_COST_BG_W = 90,
        MEMBER_COST_BG_H = 24,
        MEMBER_COST_X    = 28,                  //右揃えの位置です
        MEMBER_COST_Y    = 140,

        MEMBER_COST_NUM_X= 108,                 //左揃えの位置です
        MEMBER_COST_NUM_Y= 140,

        MITAMA_ACTION_ORDER_X = 21,             // 順位の座標X
        MITAMA_ACTION_ORDER_Y = 8,              // 順位の座標Y
        MITAMA_ACTION_ORDER_W = 96,
        MITAMA_ACTION_ORDER_H = 24,
        MITAMA_ACTION_ORDER_NUM_X = 85,         // 順位の座標X
        MITAMA_ACTION_ORDER_NUM_Y = 8,          // 順位の座標Y
        MITAMA_ACTION_ORDER_NUM_W = 20,
        MITAMA_ACTION_ORDER_NUM_H = 24,

        /// <summary>
        /// Also anchors the cost row, which is drawn at 479 - 24/2 = 467, just above the level, HP,
        /// attack and speed rows.
        /// </summary>
        MITAMA_PARAM_Y      = 479,              // 体力、攻撃力、速さの表示座標

        LEADER_SKILL_BASE_X = 35,               // リーダースキル説明文基準の座標X
        LEADER_SKILL_BASE_Y = 616,              // リーダースキル説明文基準の座標Y
        LEADER_SKILL_BASE_W = 472,
        LEADER_SKILL_BASE_H = 95,
        LEADER_SKILL_X      = 55,               // リーダースキルタイトルの座標X
        LEADER_SKILL_Y      = 634,              // リーダースキルタイトルの座標Y
        LEADER_SKILL_EXP_X  = 55,               // リーダースキル説明文の座標X
        LEADER_SKILL_EXP_Y  = 664,              // リーダースキル説明文の座標Y

        /// <summary>
        /// The button centre works out to 108 + 324/2 = 270 and 664 + 63/2 = 695, using integer
        /// division.
        /// </summary>
        CHANGE_FORMATION_BUTTON_X = 108,        // 編成を変更 の座標X
        CHANGE_FORMATION_BUTTON_Y = 664,        // 編成を変更 の座標Y
        CHANGE_FORMATION_BUTTON_W = 324,
        CHANGE_FORMATION_BUTTON_H = 63
    }

    /// <summary>
    /// FinalizeChildCommand branches on this value. SET_FORM opens the formation editor, and every
    /// other value, including MTM_CMD from the back button and the initial INVALID, sets the
    /// command's NextState to INVALID.
    /// </summary>
    private enum NextPhase
    {
        KEEP = 0,
        MTM_CMD,
        SET_FORM,
        MAX_PHASE,
        INVALID = -1
    }

    /// <summary>
    /// Starts as INVALID. PushSelectChangeFormationButton and PushBackButton set it just before
    /// they start the fade-out.
    /// </summary>
    private NextPhase       nextPhase = NextPhase.INVALID;      // 次のシーン
    /// <summary>
    /// Each row holds what MitamaUtil.GetDeckMitama returned for that deck, kept as is with its
    /// null gaps. The rows are assigned in Init.
    /// </summary>
    private VMitama[][]     m_arDeckVMitama = new VMitama[6][]; // [Deck][Member]
    /// <summary>
    /// Each row has four slots. Non-null members are packed to the front, the row is then replaced
    /// by the passive-skill result and re-sorted by speed. Slot 0 is kept in place by the sort and
    /// is drawn on the leader panel.
    /// </summary>
    private PlayerMitama[][] m_arDeckMitama = new PlayerMitama[6][]; // [Deck][Member]

    /// <summary>
    /// Holds one collision box per deck, and that box is the parent of all of the deck's widgets.
    /// Each box carries a DeckSelectIndex and is added to the pager in deck order, so page k is
    /// deck k.
    /// </summary>
    private GameObject[] deckIndexRoot = new GameObject[6];
    private UIAtlas[] m_MitamaAtlas;                        // 御魂のアトラス

    private MitamaButton[] mitamaButton;

    private TutorialArrow tutorialArrow;
    /// <summary>
    /// Set once a tutorial event build and resource load have been requested. Update waits until
    /// ResourceManager is no longer busy, then clears this flag and calls StartTutorial.
    /// </summary>
    private bool isRequestTutorialStart = false;            // チュートリアル開始を要求した

    /// <summary>
    /// Filled by SetMitamaLayout only for slots with a valid member, so other entries stay null.
    /// SetDispDefaultParam and SetDispPassiveParam skip any slot whose attack or HP label is null.
    /// </summary>
    private UILabel[][] mitamaAttackLabel = new UILabel[6][];  // 攻撃力のラベル
    private UILabel[][] mitamaStaminaLabel = new UILabel[6][]; // 体力のラベル

    /// <summary>
    /// Holds each deck's total HP number label. The passive display cycle overwrites its text with
    /// either the total or a "+N" bonus.
    /// </summary>
    private UILabel[] deckStaminaLabel = new UILabel[6];

    protected MitamaList _mitamaList;
    /// <summary>
    /// Fetched lazily from the MitamaCommand component on the same GameObject. It is only read for
    /// its listSorter in DeckMitamaSortBySpeed.
    /// </summary>
    protected MitamaList mitamaList
    {
        get
        {
            if (_mitamaList == null)
            {
                MitamaCommand command = base.gameObject.GetComponent<MitamaCommand>();
                _mitamaList = command.mitamaList;
            }
            return _mitamaList;
        }
    }
    /// <summary>
    /// Created in CreateDeckList, so it stays null until CreateLayout has run. StartChildCommand
    /// checks for null, while the per-frame and button handlers assume it exists.
    /// </summary>
    private UIScrollPager scrollList = null;
    /// <summary>
    /// Holds the deck the page dots were last drawn for. DeckIndexSpriteCheck compares it with
    /// selectedMitamaDeckIndex so the sprite names are only rewritten when the selection changes.
    /// </summary>
    private int deckIndex = 0;          // 現在選択されてるインデックス

    private UISprite[] deckIndexSprite = null;
    private GameObject changeFormationButton = null;    //編成を変更したボタン

    /// <summary>
    /// Holds the UILabel found on each deck's cost info object. CheckDeckCost recolours it every
    /// frame.
    /// </summary>
    private UILabel[]   costLabel = null;    //コストのラベル

    /// <summary>
    /// This is the current deck, from 0 to 5, shared by all per-frame display code. It is seeded
    /// from EditFormationIndex and moved by the arrows and dots, but CheckDeckIndex overwrites it
    /// every frame from the pager's centred page.
    /// </summary>
    private int selectedMitamaDeckIndex = 0;

    private MitamaCommand _mitamaCommand = null;
    /// <summary>
    /// Cached lazily on first use. It is read in Init before anything else, to seed the selection
    /// and fetch the atlas.
    /// </summary>
    private MitamaCommand mitamaCommand
    {
        get
        {
            if (_mitamaCommand == null)
            {
                _mitamaCommand = base.gameObject.GetComponent<MitamaCommand>();
            }
            return _mitamaCommand;
        }
    }

    /// <summary>
    /// Index 0 is the left arrow and index 1 the right. Each AnimationObject keeps the arrow's
    /// default position, so ArrowAnimation can offset from it every frame without drift.
    /// </summary>
    private AnimationObject[] deckSelectArrow = new AnimationObject[2];

    /// <summary>
    /// The order of steps matters. Deck arrays must be packed, passive-adjusted and sorted before
    /// CreateLayout, because the layout reads costs, HP and slot contents from them, and the atlas
    /// must be set before SetMitamaLayout passes it on.
    /// </summary>
    public override void Init()
    {
        base.Init();

        isRequestTutorialStart = false;
        // Makes the pager and the page dots open on the deck the command last edited.
        selectedMitamaDeckIndex = mitamaCommand.EditFormationIndex;

        int idx = 0;
        for ( int ii=0 ; ii<6 ; ii++ )
        {
            m_arDeckVMitama[ii] = MitamaUtil.GetDeckMitama(ii);
            // Packs non-null entries to the front of four slots. For example, a source of [A,
            // null, B, C] becomes [A, B, C, null].
            m_arDeckMitama[ii] = new PlayerMitama[4];
            idx = 0;
            for (int jj=0 ; jj < m_arDeckVMitama[ii].Length ; jj++)
            {
                if( m_arDeckVMitama[ii] != null && m_arDeckVMitama[ii][jj] != null )
                {
                    m_arDeckMitama[ii][idx] = new PlayerMitama( m_arDeckVMitama[ii][jj] );
                    idx += 1;
                }
            }

            // These label rows are allocated here and filled later by SetMitamaLayout, so every
            // deck has a row even if it has no members.
            mitamaAttackLabel[ii] = new UILabel[4];
            mitamaStaminaLabel[ii] = new UILabel[4];
        }

        //★パッシブスキルの加算
        PassiveSkillManager passiveSkillManager = base.gameObject.GetComponent<PassiveSkillManager>();
        // Reuses an existing PassiveSkillManager on this object, or adds one, and InitFunc runs
        // before any deck is passed to it.
        if (passiveSkillManager == null)
        {
            passiveSkillManager = base.gameObject.AddComponent<PassiveSkillManager>();
        }
        passiveSkillManager.InitFunc();

        for ( int ii=0 ; ii<6 ; ii++ )
        {
            // Each deck row is replaced by the returned array. The passive stamina and attack
            // values read later by the label cycle come from these objects.
            m_arDeckMitama[ii] = passiveSkillManager.GetActuatePassiveSkillUnits(m_arDeckMitama[ii]);
        }
        //★パッシブスキルの加算


        //リーダ以外を速度でソート
        DeckMitamaSortBySpeed();





        // Must be assigned before CreateLayout, because SetMitamaLayout hands this atlas to
        // CreateMitamaButton.
        m_MitamaAtlas = mitamaCommand.MitamaAtals;

        CreateLayout();

        // Only a newly added arrow is given OnCreate with the UP direction; an arrow that already
        // exists is reused as it is.
        tutorialArrow = base.gameObject.GetComponent<TutorialArrow>();
        if (tutorialArrow == null)
        {
            tutorialArrow = base.gameObject.AddComponent<TutorialArrow>();
            tutorialArrow.OnCreate(TutorialArrow.ArrowDirection.UP);
        }

        // Requests the event build and an asynchronous resource load here. The tutorial itself is
        // started later from Update, once ResourceManager reports it is no longer busy.
        // SetTutorialTreat only acts on MITAMA_RETURN, so this call reaches its default branch.
        if ( TutorialManager.IsCurrentProgress( eTutorial.MITAMA_EV_FORMATION ) )  // 編成のチュートリアル
        {
            isRequestTutorialStart = true;
            TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_EV_FORMATION);

            EventManager.Instance.RequestResourceLoad();
            ResourceManager.Instance.StartLoad(false, false);

            this.SetTutorialTreat(eTutorial.MITAMA_EV_FORMATION);
        }

        this.FinishInitialize();
    }

    /// <summary>
    /// リーダ以外を速度でソートするメソッド
    /// </summary>
    private void DeckMitamaSortBySpeed(){
        // For each deck this collects the members from slot 1 on, sorts them by speed in
        // descending order, clears slots 1 to the end and writes them back from slot 1. Slot 0 is
        // untouched and any gaps move to the end.
        for ( int ii=0 ; ii<6 ; ii++ )
        {
            List<PlayerMitama> tmpMitamladeList = new List<PlayerMitama>();
            MitamaListSort sorter = mitamaList.listSorter;

            // Slot 0 is left out of the sort. For example, [L, A speed 5, null, B speed 9] becomes
            // [L, B, A, null].
            for (int jj = 1; jj < m_arDeckMitama[ii].Length; jj++)
            {
                if( m_arDeckMitama[ii][jj] != null )
                {
                    tmpMitamladeList.Add(m_arDeckMitama[ii][jj]);
                }
            }

            // If slot 0 is the only member, or the deck is empty, the sort is skipped and the row
            // is left exactly as it is.
            if(tmpMitamladeList.Count > 0){
                tmpMitamladeList = sorter.ExecuteSort(tmpMitamladeList, MitamaSortType.SPEED, MitamaSortOrder.DESCENDING);

                // Clears every follower slot first, so that after writing the sorted list back
                // from slot 1 the remaining slots are null.
                for(int jj = 1;jj < m_arDeckMitama[ii].Length;jj++)
                {
                    m_arDeckMitama[ii][jj] = null;
                }

                for(int jj = 0;jj < tmpMitamladeList.Count; jj++)
                {
                    int tmpCount = jj+1;

                    m_arDeckMitama[ii][tmpCount] = tmpMitamladeList[jj];
                }
            }

            tmpMitamladeList.Clear();
        }
    }

    /// <summary>
    /// チュートリアルのシーンごとの処理
    /// </summary>
    /// <param name="tut">処理を行うチュートリアル番号</param>
    private void SetTutorialTreat(eTutorial tut)
    {
        // Only MITAMA_RETURN changes anything. It points the arrow at (42, 126), disables every
        // member button in all decks and greys out the change-formation button, so the tutorial
        // controls what the player can press.
        switch (tut)
        {
            case eTutorial.MITAMA_RETURN:
                {
                    this.tutorialArrow.SetArrowAnimeType(TutorialArrow.AnimeType.RT2LB);
                    this.tutorialArrow.SetArrowPosition(new Vector2(42, 126));
                    this.tutorialArrow.SetEnable(true);

                    // Passing true to GetComponentsInChildren includes inactive children, so
                    // buttons in deck pages that are not visible are disabled as well.
                    foreach (GameObject root in this.deckIndexRoot)
                    {
                        foreach (MitamaButton button in root.GetComponentsInChildren<MitamaButton>(true))
                        {
                            button.SetEnable(false, string.Empty, Color.white, MitamaButton.InfoType.LEVEL);
                            button.SetStillColor(Color.white);
                        }
                    }

                    // Needs changeFormationButton from CreateLayout, so this branch must not run
                    // before Init has built the layout.
                    UIButton btn = this.changeFormationButton.GetComponent<UIButton>();
                    btn.defaultColor = Color.gray;
                    btn.disabledColor = Color.gray;
                    btn.isEnabled = false;
                    Debug.Log("MitamaFormation SetTutorialTreat");
                }
                break;

            default:
                break;
        }
    }

    private void CreateLayout()
    {   //スマホ用
        // The root comes first because every later widget is parented to m_objRoot.
        // CreateDeckIndex must run after CreateDeckList, because its depth pass reorders every
        // label already under the root, including the cost and HP labels. The change button label
        // is created afterwards and is left out of that pass.
        CreateRoot(UILayer.LAYER_MIDDLE, "MitamaFormRoot");   // 背景画像

        // Pressing this button sends the PushBackButton message, which leads to the MTM_CMD exit
        // path.
        CreateBackButton("PushBackButton");

        // タイトル文字を作成
        CreateTitle(SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_HENSEI));

        CreateDeckList();
        CreateDeckIndex();

        CreateChangeFormationButton();
    }

    /// <summary>
    /// パーティチェンジボタン
    /// </summary>
    private void CreateChangeFormationButton()
    {
        UILayer layer                   = UILayer.LAYER_MIDDLE;
        UIManager manager               = UIManager.Instance;

        // The button is placed by its centre, (270, 695). Its press message,
        // PushSelectChangeFormationButton, works on whichever deck the pager has centred.
        int xbase                       = (int)E_POSITION.CHANGE_FORMATION_BUTTON_X;
        int ybase                       = (int)E_POSITION.CHANGE_FORMATION_BUTTON_Y;

        int buttonW                     = (int)E_POSITION.CHANGE_FORMATION_BUTTON_W;       // ボタンの横幅
        int buttonH                     = (int)E_POSITION.CHANGE_FORMATION_BUTTON_H;       // ボタンの縦幅

        // 編成を変更するボタン
        UILayoutButton layoutButton     = new UILayoutButton(
            layer,
            "com_btn_ys_00",
            base.gameObject,
            "PushSelectChangeFormationButton",    //◇四角押したあとの動作メソッド
            xbase + buttonW / 2,
            ybase + buttonH / 2,
            buttonW,
            buttonH,
            E_SE.COMMON_END,
            string.Empty
        );
        layoutButton.uiAtlas = manager.UICommonAtlas;
        changeFormationButton = manager.CreateButton(layoutButton, null, UISprite.Type.Sliced);
        // Parenting the button to m_objRoot means DestroyAll and OnDestroy remove it together with
        // the rest of the screen.
        UIManager.RelateParentChild(m_objRoot, changeFormationButton, false);


        // ボタンの文字
        int profileFontSize = 28;
        string profileText = SysMsgManager.GetMsg(E_SYS_MSG.BTN_MITAMA_HENSEIHENKOU);
        UILayoutLabel layoutProfileLabel = new UILayoutLabel(
        layer,
        profileText,
        profileFontSize,
        0, 0,       // この値は無視される
        UILabelEffect.OUTLINE,
        Color.black
        );
        // Created as a child of the button, so the label moves with it and is destroyed with it.
        GameObject label = manager.CreateLabel(layoutProfileLabel, changeFormationButton);
        UILabel profileLabel = label.GetComponent<UILabel>();
        profileLabel.color = manager.defaultWhite;
    }


    /// <summary>
    /// デッキの矢印と丸を表示
    /// </summary>
    private void CreateDeckIndex()
    {
        // Builds the two page arrows at centres (41, 223) and (499, 223), six page dots with
        // number labels, and then raises the depth of every label under the root.
        UILayer layer                   = UILayer.LAYER_MIDDLE;
        UIManager manager               = UIManager.Instance;

        int arrowXbase                          = 23;       //矢印の表示座標X
        int arrowYbase                          = 205;      //矢印の表示座標Y
        int arrowW                              = 36;       //矢印の横幅
        int arrowH                              = 36;       //矢印の縦幅

        //左カーソル作成処理
        UILayoutButton layoutLeftButton         = new UILayoutButton(
                                                layer,
                                                "com_prt_arrow_00",    // 画像ファイル名
                                                base.gameObject,
                                                "PushSelectFormationArrowL",    // 押下した時に SendMessage される先のメソッド
                                                arrowXbase + arrowW / 2,
                                                arrowYbase + arrowH / 2,
                                                arrowW,
                                                arrowH,
                                                E_SE.COMMON_END,      // 押下した時に鳴らすSE
                                                string.Empty          //次のシーンに送るパラメータ
            );
        layoutLeftButton.EffectType             = UIButtonEffect.EffectType.NONE;
        layoutLeftButton.uiAtlas                = manager.UICommonAtlas;

        GameObject leftArrow                    = manager.CreateButton(layoutLeftButton, null, UISprite.Type.Simple);

        // 選択中アイコンを点滅させるためのクラス生成
        deckSelectArrow[0]                      = new AnimationObject();
        // AnimationObject keeps the arrow object and its starting position, which ArrowAnimation
        // later shows, hides and slides.
        deckSelectArrow[0].Init(leftArrow);

        UIManager.RelateParentChild(m_objRoot, leftArrow, false);

        int arrowRXbase                         = 481;       //矢印の表示座標X
        int arrowRYbase                         = 205;      //矢印の表示座標Y
        int arrowRW                             = 36;       //矢印の横幅
        int arrowRH                             = 36;       //矢印の縦幅

        //右カーソル作成処理
        UILayoutButton layoutRightButton        = new UILayoutButton(
                                                layer,
                                                "com_prt_arrow_01",    // 画像ファイル名
                                                base.gameObject,
                                                "PushSelectFormationArrowR",    // 押下した時に SendMessage される先のメソッド
                                                arrowRXbase + arrowRW / 2,
                                                arrowRYbase + arrowRH / 2,
                                                arrowRW,
                                                arrowRH,
                                                E_SE.COMMON_END,      // 押下した時に鳴らすSE
                                                string.Empty          //次のシーンに送るパラメータ
            );
        layoutRightButton.EffectType            = UIButtonEffect.EffectType.NONE;
        layoutRightButton.uiAtlas               = manager.UICommonAtlas;

        GameObject rightArrow                   = manager.CreateButton(layoutRightButton, null, UISprite.Type.Simple);

        // 選択中アイコンを点滅させるためのクラス生成
        deckSelectArrow[1]                      = new AnimationObject();
        deckSelectArrow[1].Init(rightArrow);

        UIManager.RelateParentChild(m_objRoot, rightArrow, false);


        // デッキ郡の 丸 作成
        int xbase = 116;            //丸の表示座標X
        int ybase = 200;            //丸の表示座標Y
        // Dot centres are 116 + cnt * 53 + 24 in x and 224 in y. Dot 0 sits at x 140 and dot 5 at
        // x 405.
        int xOffset = 53;
        int WH = 48;                //丸の幅
        int Y = ybase + WH / 2;

        deckIndexSprite = new UISprite[6];
        GameObject[] deckButton = new GameObject[6];
        for (int cnt = 0; cnt < 6; cnt++)
        {
            // Sets the initial on or off sprite from EditFormationIndex. From then on
            // DeckIndexSpriteCheck swaps the sprite names.
            string spName = (cnt == mitamaCommand.EditFormationIndex) ? "com_prt_page_on" : "com_prt_page_off";
            int X = xbase + cnt * xOffset + WH / 2;
            UILayoutButton layoutButton = new UILayoutButton(
                layer,
                spName,    // 画像ファイル名
                base.gameObject,
                "PushFormationIndexButton",    // 押下した時に SendMessage される先のメソッド
                X, Y,
                WH, WH,
                E_SE.COMMON_END,      // 押下した時に鳴らすSE
                string.Empty          // 次のシーンに送るパラメータ
            );
            layoutButton.EffectType = UIButtonEffect.EffectType.NONE;
            layoutButton.uiAtlas = manager.UICommonAtlas;

            deckButton[cnt] = manager.CreateButton(layoutButton, null, UISprite.Type.Simple);

            UIManager.RelateParentChild(m_objRoot, deckButton[cnt], false);

            // The DeckSelectIndex on each dot holds its deck number, which
            // PushFormationIndexButton reads from the pressed object.
            DeckSelectIndex component = deckButton[cnt].AddComponent<DeckSelectIndex>();
            component.deckIndex = cnt;

            // Keeps the dot's first child UISprite so its spriteName can be switched later without
            // searching again.
            deckIndexSprite[cnt] = deckButton[cnt].GetComponentInChildren<UISprite>();
        }

        // カウンターの作成
        int highestDepth = 0;
        // Each number label, 1 to 6, is placed at its dot's centre and parented to that dot. The
        // depth of the last label created is recorded as the base for the pass below.
        for (int cnt = 0; cnt < 6; cnt++)
        {
            int X = xbase + cnt * xOffset + WH / 2;
            string label = (cnt + 1).ToString();
            int fontSize = 20;
            UILayoutLabel layoutLabel = new UILayoutLabel(
                layer,
                label,
                fontSize,
                X,
                Y,
                UILabelEffect.OUTLINE,
                Color.black
                );
            GameObject labelObj = manager.CreateLabel(layoutLabel, null);
            UIManager.RelateParentChild(deckButton[cnt], labelObj, false);
            UILabel labelComp = labelObj.GetComponent<UILabel>();
            labelComp.color = Color.white;

            if (cnt == 5)
            {
                highestDepth = labelComp.depth;
            }
        }

        //数字が埋もれないように調整（丸の上にある数字は一番手前に移す）
        UILabel[] labelList = m_objRoot.GetComponentsInChildren<UILabel>();
        // Every active UILabel under the root, in hierarchy order, gets the depth highestDepth +
        // cnt + 1. With a base of 30 and 40 labels, the depths become 31 to 70, so all of them sit
        // above that base.
        for (int cnt = 0; cnt < labelList.Length; cnt++ )
        {
            labelList[cnt].depth = highestDepth + cnt + 1;

        }
    }

    /// <summary>
    /// Takes the deck from the pager's centred page rather than from the cached index. It stores
    /// that deck in the command for later and sets SET_FORM, and FinalizeChildCommand performs the
    /// switch after the fade.
    /// </summary>
    private void PushSelectChangeFormationButton()  //編成変更ボタン押したとき
    {
        mitamaCommand.CommandRoot.SetActive(false);

        GameObject centerObject = scrollList.GetCenterObject();
        DeckSelectIndex component = centerObject.GetComponentInChildren<DeckSelectIndex>();

        selectedMitamaDeckIndex = component.deckIndex;
        mitamaCommand.EditFormationIndex = component.deckIndex;

        nextPhase = NextPhase.SET_FORM;
        StartFadeOut();
    }

    private void PushSelectFormationArrowL()
    {
        // This method does not clamp the index. ArrowAnimation hides the left arrow at index 0 and
        // the right one at 5, and CheckDeckIndex re-reads the real centred page on the next frame.
        selectedMitamaDeckIndex--;
        scrollList.Recenter(selectedMitamaDeckIndex);
    }
    private void PushSelectFormationArrowR()
    {
        selectedMitamaDeckIndex++;
        scrollList.Recenter(selectedMitamaDeckIndex);
    }

    /// <summary>
    /// Builds the pager and six deck pages, each 540 pixels wider than the last. It then registers
    /// the pages in deck order and centres the pager on the selected deck.
    /// </summary>
    private void CreateDeckList()//6つのデッキ作成
    {
        UILayer layer = UILayer.LAYER_MIDDLE;
        UIManager manager = UIManager.Instance;

        /// ウインドウ ///
        int baseW = 540;
        // Each page is 540 by 704 and is stepped by the same amount, so each deck occupies one
        // full page at y 252.
        int baseH = 704;
        int offsetX = 0;
        int offsetY = (int)E_POSITION.BASE_WIN_Y;
        int stepX = 540;
        int stepY = 704;
        UILayoutScrollList layoutDeckWindow = new UILayoutScrollList(layer, UIDirection.HORIZONTAL, offsetX, offsetY, stepX, stepY, baseW, baseH, false, 0, true,true);
        layoutDeckWindow.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject deckWindowObj = manager.CreateScrollPager(layoutDeckWindow, null, UISprite.Type.Sliced);

        UIScrollPager deckWindowComp = deckWindowObj.GetComponent<UIScrollPager>();

        scrollList = deckWindowComp;

        UIManager.RelateParentChild(m_objRoot, deckWindowObj, true);

        // ウインドウオフセット調整用
        int addOffsetX1 = (int)E_POSITION.BASE_WIN_W * 0 / 2;
        // BASE_WIN_W * 0 / 2 is always 0, so every per-deck offset starts at zero and grows by
        // stepX. Deck 2's window centre x is 271 + 1080 = 1351.
        int addOffsetX = addOffsetX1;

        /// ウインドウ枠 ///
        int xWinFrame = (int)E_POSITION.BASE_WIN_X + (int)E_POSITION.BASE_WIN_W / 2;
        int yWinFrame = (int)E_POSITION.BASE_WIN_Y + (int)E_POSITION.BASE_WIN_H / 2;
        int hWinFrame = (int)E_POSITION.BASE_WIN_H;

        int deckWindowW = (int)E_POSITION.BASE_WIN_W;
        int deckWindowH = (int)E_POSITION.BASE_WIN_H;
        int deckWindowOffsetX = addOffsetX;

        // The collision box is centred at y 447 - 195 = 252, while the frame sprite is centred at
        // 447. Both are shifted 540 to the right per deck.
        for (int finCnt = 0; finCnt < 6; finCnt++)
        {
            UILayoutCollisionBox layoutBox = new UILayoutCollisionBox(UILayer.LAYER_MIDDLE,
                xWinFrame + deckWindowOffsetX,
                yWinFrame - hWinFrame / 2,
                deckWindowW,
                deckWindowH);
            deckIndexRoot[finCnt] = manager.CreateCollisionBox(layoutBox, null);
            deckIndexRoot[finCnt].name = "DeckIndexRoot" + finCnt;

            // Tags the page root with its deck number, so CheckDeckIndex and the push handlers can
            // read which deck the pager has centred.
            DeckSelectIndex component = deckIndexRoot[finCnt].AddComponent<DeckSelectIndex>();
            component.deckIndex = finCnt;

            UILayoutActiveSprite layoutWinFrame = new UILayoutActiveSprite(
                layer,
                "com_win_status",
                xWinFrame + deckWindowOffsetX,
                yWinFrame,
                deckWindowW,
                deckWindowH);
            layoutWinFrame.uiAtlas  = manager.UICommonAtlas;
            GameObject windowFrameObject = manager.CreateActiveSprite(layoutWinFrame, null, UISprite.Type.Sliced);
            
            //この1行を追加してやると、ついてくる
            UIManager.RelateParentChild(deckIndexRoot[finCnt], windowFrameObject, true);

            deckWindowOffsetX += stepX;
        }

        /// ウインドウ枠(ウインドウ枠に紐付ける) ///
        int winFrameOffsetX = addOffsetX1;
        // SetMitamaLayout receives offsets 0, 540, 1080 and so on, so each deck's slots line up
        // with its own frame.
        for (int finCnt = 0; finCnt < 6; finCnt++)
        {
            SetMitamaLayout(deckIndexRoot[finCnt], winFrameOffsetX, finCnt);

            // 次のウインドウを表示するためにずらす
            winFrameOffsetX += stepX;
        }

        int addOffsetX2 = (int)E_POSITION.BASE_WIN_W * 0 / 2;
        addOffsetX = addOffsetX2;

        /// リーダーマーク ///
        int xLeaderMark = (int)E_POSITION.LEADER_BASE_X + (int)E_POSITION.LEADER_BASE_W / 2 + addOffsetX;
        // The leader mark is centred at (24, 362) for deck 0 and shifts 540 to the right for each
        // following deck.
        int yLeaderMark = (int)E_POSITION.LEADER_BASE_Y + (int)E_POSITION.LEADER_BASE_H / 2;
        int wLeaderMark = (int)E_POSITION.LEADER_BASE_W;
        int hLeaderMark = (int)E_POSITION.LEADER_BASE_H;

        for (int finCnt = 0; finCnt < 6; finCnt++)
        {
            UILayoutSprite layoutLeader = new UILayoutSprite(
                layer,
                "com_mrk_leader",
                xLeaderMark,
                yLeaderMark,
                wLeaderMark,
                hLeaderMark,
                false);
            layoutLeader.uiAtlas = manager.UICommonAtlas;

            GameObject leaderObject = manager.CreateSprite(layoutLeader, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(deckIndexRoot[finCnt], leaderObject, false);

            xLeaderMark += stepX;
        }

        // 下の 部隊コスト ////////////////////////////////////////////////////////
        int addOffsetX3 = (int)E_POSITION.BASE_WIN_W * 0 / 2;
        addOffsetX = addOffsetX3;

        int xCostLine = (int)E_POSITION.COST_LINE_X;
        int yCostLine = (int)E_POSITION.COST_LINE_Y;
        int wCostLine = (int)E_POSITION.COST_LINE_W;
        int hCostLine = (int)E_POSITION.COST_LINE_H;

        int xCostLabel = (int)E_POSITION.COST_LABEL_X;
        int yCostLabel = (int)E_POSITION.COST_LABEL_Y;

        int xCostNum = (int)E_POSITION.COST_NUM_X;
        int yCostNum = (int)E_POSITION.COST_NUM_Y;

        int winCostOffsetX = addOffsetX3;
        costLabel = new UILabel[6];
        // For each deck, this shows the summed member cost against the player's cost limit. A cost
        // of 38 with a limit of 40 shows as "38/40". All positions are narrowed to short for
        // POINTS16 and RECTS16.
        for (int finCnt = 0; finCnt < 6; finCnt++)
        {
            POINTS16 posLabel = new POINTS16((short)(xCostLabel + (short)winCostOffsetX), (short)yCostLabel);
            POINTS16 posNumL = new POINTS16((short)(xCostNum + (short)winCostOffsetX), (short)yCostNum);
            RECTS16 posLine = new RECTS16((short)(xCostLine + (short)winCostOffsetX), (short)yCostLine, (short)wCostLine, (short)hCostLine);

            string strLabel = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_TOTAL_COST);

            int intCost = MitamaUtil.GetMitamaCost(m_arDeckMitama[finCnt]);

            string strNum = intCost.ToString() + "/" + DataManager.GetVPlayer().CostLimit.ToString();

            GameObject objNumInfoBase = CreateNumInfo(strLabel, posLabel, strNum, posNumL, posLine, "com_win_hanyou_line", deckIndexRoot[finCnt]);
            costLabel[finCnt] = objNumInfoBase.GetComponent<UILabel>();

            winCostOffsetX += stepX;
        }
        //////

        // 下の ＨＰ ////////////////////////////////////////////////////////
        int addOffsetX4 = (int)E_POSITION.BASE_WIN_W * 0 / 2;
        addOffsetX = addOffsetX4;

        int xLine = (int)E_POSITION.HP_LINE_X;
        int yLine = (int)E_POSITION.HP_LINE_Y;
        int wLine = (int)E_POSITION.HP_LINE_W;
        int hLine = (int)E_POSITION.HP_LINE_H;

        int xLabel = (int)E_POSITION.HP_LABEL_X;
        int yLabel = (int)E_POSITION.HP_LABEL_Y;

        int xNum = (int)E_POSITION.HP_NUM_X;
        int yNum = (int)E_POSITION.HP_NUM_Y;

        int winHPOffsetX = addOffsetX4;
        for (int finCnt = 0; finCnt < 6; finCnt++)
        {
            POINTS16 pos1 = new POINTS16((short)(xLabel + (short)winHPOffsetX), (short)yLabel);
            POINTS16 pos2 = new POINTS16((short)(xNum + (short)winHPOffsetX), (short)yNum);
            RECTS16 pos3 = new RECTS16((short)(xLine + (short)winHPOffsetX), (short)yLine, (short)wLine, (short)hLine);

            string str1 = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_TOTAL_HP);

            uint totalHP = 0;
            // Sums GetStamina over the non-null members of the deck, after the passive-skill pass,
            // as an unsigned total. This text is later overwritten by the passive label cycle for
            // decks that have HP passives.
            for (int tmCnt = 0; tmCnt < m_arDeckMitama[finCnt].Length; tmCnt++)
            {
                if ( m_arDeckMitama[finCnt][tmCnt] != null )
                {
                    totalHP += (uint)m_arDeckMitama[finCnt][tmCnt].GetStamina();
                }
            }
            string str2 = totalHP.ToString();

            GameObject numInfoObj = CreateNumInfo(str1, pos1, str2, pos2, pos3, "com_win_hanyou_line", deckIndexRoot[finCnt]);
            deckStaminaLabel[finCnt] = numInfoObj.GetComponent<UILabel>();

            winHPOffsetX += stepX;
        }
        //////

        /// 各ウインドウをスクロールリストに登録 ///
        for (int finCnt = 0; finCnt < 6; finCnt++)
        {
            // Pages are added in deck order, so page index k matches deck k. That is why Recenter
            // can take a deck index directly.
            scrollList.AddItem(deckIndexRoot[finCnt]);
        }

        // DispStart runs after every page has been added, and the pager is then centred on the
        // deck seeded in Init.
        scrollList.DispStart();
        scrollList.Recenter(selectedMitamaDeckIndex);
        scrollList.SetMomentumAmount(120);
    }

    /// <summary>
    /// Builds one deck's slots under parent, shifted by ofsx. It creates the base panels, the
    /// member or empty buttons, the depth priorities, and then for each valid member an order
    /// badge, a cost row and the level, HP, attack and speed labels.
    /// </summary>
    private void SetMitamaLayout(GameObject parent, int ofsx, int index)
    {
        POINTS16 pos1;   // 位置指定用
        pos1 = new POINTS16();
        RECTS16 rect1;
        rect1 = new RECTS16();

        // This field is rebuilt for every deck, so once the layout is done it holds only the last
        // deck's buttons. The tutorial treatment disables the buttons of every deck.
        mitamaButton = new MitamaButton[m_arDeckMitama[index].Length];

        // Slot base panels are centred at 1 + cnt * 134 + 68 + ofsx and 318 + 142 = 460.
        for (int cnt = 0; cnt < m_arDeckMitama[index].Length; cnt++)    //御魂作成(土台)
        {
            rect1.x = (short)((int)E_POSITION.MITAMA_BASE_X + cnt * (int)E_POSITION.MITAMA_BASE_STEP_X + (int)E_POSITION.MITAMA_BASE_W / 2 + ofsx);
            rect1.y = (short)((int)E_POSITION.MITAMA_BASE_Y + (int)E_POSITION.MITAMA_BASE_H / 2);
            rect1.w = (int)E_POSITION.MITAMA_BASE_W;
            rect1.h = (int)E_POSITION.MITAMA_BASE_H;

            // Slot 0 gets the leader panel sprite, which matches the speed sort leaving slot 0 in
            // place.
            string spName = (cnt == 0) ? "mtm_win_hensei_l" : "mtm_win_hensei";
            UILayoutSprite layoutMitamaBaseDefine = new UILayoutSprite(
                UILayer.LAYER_MIDDLE,
                spName,
                rect1.x,
                rect1.y,
                rect1.w,
                rect1.h,
                false
            );
            GameObject mitamaBaseObj = UIManager.Instance.CreateSprite(layoutMitamaBaseDefine, null, UISprite.Type.Sliced);

            UIManager.RelateParentChild(parent, mitamaBaseObj, true);
        }

        for (int cnt = 0; cnt < m_arDeckMitama[index].Length; cnt++)    //御魂作成
        {
            // Unlike the base panels, the icon rectangle is not shifted by half its width. Slot 1
            // in deck 0 gets x 70 + 134 = 204.
            rect1.x = (short)((int)E_POSITION.MITAMA_X + cnt * (int)E_POSITION.MITAMA_BASE_STEP_X + ofsx);
            rect1.y = (int)E_POSITION.MITAMA_Y;
            rect1.w = (int)E_POSITION.MITAMA_W;
            rect1.h = (int)E_POSITION.MITAMA_H;

            //  御魂の制御の作成
            if ( m_arDeckMitama[index][cnt] != null && MitamaUtil.IsValidMitamaID(m_arDeckMitama[index][cnt].MitamaID))
            {
                // A slot with a valid member gets a real button whose info is initialised from the
                // PlayerMitama. Each button is named after its slot index, which
                // PushDeckMitamaButton parses back.
                GameObject mitamaBaseObj = CreateMitamaButton(m_arDeckMitama[index][cnt].MitamaUniqID, rect1, m_MitamaAtlas, "ShowMitamaInfo", UILayer.LAYER_MIDDLE, parent, MitamaButton.ListType.NONE);
                mitamaBaseObj.name = cnt.ToString();

                mitamaButton[cnt] = mitamaBaseObj.GetComponent<MitamaButton>();
                MitamaButtonInfo info = mitamaBaseObj.GetComponent<MitamaButtonInfo>();
                info.Init(m_arDeckMitama[index][cnt]);
            }
            else
            {
                // Empty or invalid slots still get a disabled button, so every slot has a
                // MitamaButton and mitamaButton[0] is always set for the depth step below.
                GameObject mitamaBaseObj = CreateEmptyButton(rect1, "ShowMitamaInfo", UILayer.LAYER_MIDDLE, parent);
                mitamaButton[cnt] = mitamaBaseObj.GetComponent<MitamaButton>();
                mitamaButton[cnt].SetEnable(false, string.Empty, Color.white, MitamaButton.InfoType.LEVEL);
                mitamaBaseObj.name = cnt.ToString();
            }
        }

        // Depths are based on slot 0's still image. Other widgets are layered in bands above it.
        int highestDepth = mitamaButton[0].MitamaStill.depth;

        for (int cnt = 0; cnt < mitamaButton.Length; cnt++)    //御魂作成
        {
            if (mitamaButton[cnt] != null)
            {
                // With four buttons and a base h, stills get h to h+3, rings h+5 to h+8, levels
                // h+10 to h+13 and numbers h+15 to h+18. Each kind of part therefore stays above
                // the kind below it in every slot; with h = 10, slot 2 gets 12, 17, 22 and 27.
                int priStill = highestDepth + cnt;
                int priRing  = highestDepth + mitamaButton.Length + 1 + cnt;
                int priLevel = highestDepth + (mitamaButton.Length + 1) * 2 + cnt;
                int priNum   = highestDepth + (mitamaButton.Length + 1) * 3 + cnt;
                MitamaButton comp = mitamaButton[cnt];
                comp.SetPriority(priStill, priRing, priLevel, priNum);
            }
        }

        // 御魂の順位作成
        for (int cnt = 0; cnt < m_arDeckMitama[index].Length; cnt++)    //御魂作成
        {
            // rect1.x is the slot centre here. The code below subtracts 68 again to get the slot's
            // left edge, 1 + cnt * 134 + ofsx.
            rect1.x = (short)((int)E_POSITION.MITAMA_BASE_X + cnt * (int)E_POSITION.MITAMA_BASE_STEP_X + (int)E_POSITION.MITAMA_BASE_W / 2 + ofsx);
            rect1.y = (short)((int)E_POSITION.MITAMA_Y + (int)E_POSITION.MITAMA_W / 2);
            rect1.w = (int)E_POSITION.MITAMA_W;
            rect1.h = (int)E_POSITION.MITAMA_W;

            //  御魂の制御の作成(枠)
            if (m_arDeckMitama[index][cnt] != null && MitamaUtil.IsValidMitamaID(m_arDeckMitama[index][cnt].MitamaID))
            {
                //戦闘順用
                pos1.x = (short)(rect1.x - (int)E_POSITION.MITAMA_BASE_W / 2);
                pos1.y = (short)E_POSITION.MITAMA_BASE_Y;

                // The order badge is centred at left + 21 + 48 and 318 + 8 + 12 = 338. The number
                // sprite goes at left + 85 + 10 on the same y.
                RECTS16 rectCostBG = new RECTS16((short)(pos1.x + (short)E_POSITION.MITAMA_ACTION_ORDER_X + (short)E_POSITION.MITAMA_ACTION_ORDER_W / 2),
                                                 (short)(pos1.y + (short)E_POSITION.MITAMA_ACTION_ORDER_Y + (short)E_POSITION.MITAMA_ACTION_ORDER_H / 2),
                                                 (short)E_POSITION.MITAMA_ACTION_ORDER_W,
                                                 (short)E_POSITION.MITAMA_ACTION_ORDER_H);

                UILayoutSprite layoutActionOrderBGSel = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_order", rectCostBG, true);
                GameObject actionOrderSelBG = UIManager.Instance.CreateSprite(layoutActionOrderBGSel, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(parent, actionOrderSelBG, false);

                //戦闘順数字用
                RECTS16 rectCostNum = new RECTS16((short)(pos1.x + (short)E_POSITION.MITAMA_ACTION_ORDER_NUM_X + (short)E_POSITION.MITAMA_ACTION_ORDER_NUM_W / 2),
                                                  (short)(pos1.y + (short)E_POSITION.MITAMA_ACTION_ORDER_NUM_Y + (short)E_POSITION.MITAMA_ACTION_ORDER_NUM_H / 2),
                                                  (short)E_POSITION.MITAMA_ACTION_ORDER_NUM_W,
                                                  (short)E_POSITION.MITAMA_ACTION_ORDER_NUM_H);
                // The sprite is chosen by slot position and formatted with two digits, so slot 0
                // uses "com_win_order_num_00". After the speed sort, slot position is the order
                // that the 戦闘順 comment refers to.
                string numberImage = string.Format("com_win_order_num_{0:00}", cnt);
                UILayoutSprite layoutCostBG = new UILayoutSprite(UILayer.LAYER_MIDDLE, numberImage, rectCostNum, true);
                GameObject costBGObject = UIManager.Instance.CreateSprite(layoutCostBG, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(parent, costBGObject, false);

                // Only the cost row is requested, so element 0 of the label and value arrays below
                // is the cost text.
                MitamaParam[] rowMatama = new MitamaParam[]{
                    MitamaParam.COST
                };
                string[] vLabel = MitamaUtil.GetParamLabelString(m_arDeckMitama[index][cnt], rowMatama);
                string[] obj = MitamaUtil.GetParamString(m_arDeckMitama[index][cnt], rowMatama);

                //コスト用
                pos1.x = (short)(rect1.x - (int)E_POSITION.MITAMA_BASE_W / 2);
                pos1.y = (int)E_POSITION.MITAMA_PARAM_Y - (int)E_POSITION.MEMBER_COST_BG_H / 2;

                // The cost background is 90 by 24, with its x at left + 21 + 45 and its y at 467.
                RECTS16 F = new RECTS16(
                    (short)(pos1.x + (short)E_POSITION.MEMBER_COST_BG_X+45),
                      pos1.y,       // 上揃え
                    90, (short)24);

                UILayoutSprite layoutGB = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_cost", F, true);
                GameObject w = UIManager.Instance.CreateSprite(layoutGB, null, UISprite.Type.Sliced);
                UIManager.RelateParentChild(parent, w, false);

                int Llabel_w = 18;

                // The cost label is left-pivoted at left + 28 and the value is right-pivoted at
                // left + 108, on the same row.
                POINTS16 Lpos1 = new POINTS16((short)(pos1.x + E_POSITION.MEMBER_COST_X      ), pos1.y);
                POINTS16 Lpos2 = new POINTS16((short)(pos1.x + E_POSITION.MEMBER_COST_X + 80), pos1.y);

                Color superLabelColor  = UIManager.GetColorFromRGB(255, 255, 217);
                Color superLabelColor2 = UIManager.GetColorFromRGB(255, 255, 217);
                // Scales each cost label's x axis by about 0.72 and leaves y unchanged, which
                // narrows the text without making it shorter.
                float rate = 26.0f / 36.0f;
                Color effect_color = UIManager.GetColorFromRGB(64, 60, 38);

                UILayoutLabel layout01L = new UILayoutLabel(UILayer.LAYER_MIDDLE, vLabel[0], Llabel_w, Lpos1.x, Lpos1.y, UILabelEffect.OUTLINE, effect_color);
                layout01L.uiPivot = UIWidget.Pivot.Left;
                GameObject obj01L = UIManager.Instance.CreateLabel(layout01L, null);
                UILabel labelL = obj01L.GetComponent<UILabel>();
                labelL.color = superLabelColor;
                UIManager.RelateParentChild(parent, obj01L, false);
                Vector3 sc1 = obj01L.transform.localScale;
                obj01L.transform.localScale = new Vector3(sc1.x * rate, sc1.y, sc1.z);

                UILayoutLabel layout01R = new UILayoutLabel(UILayer.LAYER_MIDDLE, obj[0], Llabel_w, Lpos2.x, Lpos2.y, UILabelEffect.OUTLINE, effect_color);
                layout01R.uiPivot = UIWidget.Pivot.Right;
                GameObject obj01R = UIManager.Instance.CreateLabel(layout01R, null);
                UILabel labelR = obj01R.GetComponent<UILabel>();
                labelR.color = superLabelColor2;
                UIManager.RelateParentChild(parent, obj01R, false);
                Vector3 sc2 = obj01R.transform.localScale;
                obj01R.transform.localScale = new Vector3(sc2.x * rate, sc2.y, sc2.z);

                // 体力、力、速さ調整用のオフセット
                MitamaParam[] rows = new MitamaParam[]{
				    MitamaParam.LEVEL,
				    MitamaParam.HP,
				    MitamaParam.ATTACK,
				    MitamaParam.SPEED
			    };

                // The four parameter rows start at the slot's left edge and y 479. Labels go at
                // left + 10 and values at left + 126, starting 10 pixels down, with y_offset
                // passed as the row spacing and a scale of 0.9.
                pos1.x = (short)(rect1.x - (int)E_POSITION.MITAMA_BASE_W / 2);
                pos1.y = (int)E_POSITION.MITAMA_PARAM_Y;

                int y_offset = 20;
                int w_offset = 116;
                POINTS16 pos11 = new POINTS16((short)(pos1.x + 10), (short)(pos1.y + y_offset / 2));
                POINTS16 pos12 = new POINTS16((short)(pos1.x + 10 + w_offset), (short)(pos1.y + y_offset / 2));

                Color defaultColor  = UIManager.GetColorFromRGB(255, 192, 0);
                Color defaultColor2 = Color.white;
                GameObject[] obj2   =  CreateParamLabel(m_arDeckMitama[index][cnt], rows, pos1, defaultColor, pos11, defaultColor2, pos12, y_offset, w_offset, 4, parent, 0.9f);

                // This assumes CreateParamLabel returns one object per row in the order of rows.
                // Index 1 is then HP and index 2 is ATTACK, and these are the labels the passive
                // display cycle rewrites.
                for (int kk=0 ; kk<obj2.Length ; kk++)
                {
                    //体力・攻撃力を記録しておく
                    if(kk == 1) mitamaStaminaLabel[index][cnt]          = obj2[kk].GetComponent<UILabel>();
                    if(kk == 2) mitamaAttackLabel[index][cnt]           = obj2[kk].GetComponent<UILabel>();
                }
            }
        }
    }

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so callers can still add the next
    /// component and read fields after calling this.
    /// </summary>
    private void DestroyAll()
    {
        UnityEngine.Object.Destroy(m_objRoot);
        UnityEngine.Object.Destroy(this);
    }

    /// <summary>
    /// Hides the tutorial arrow and schedules this screen for destruction, then continues according
    /// to nextPhase.
    /// </summary>
    protected override void FinalizeChildCommand()
    {
        base.FinalizeChildCommand();

        if (tutorialArrow != null)
        {
            tutorialArrow.SetEnable(false);
        }

        // 自分自身を Destroy する
        this.DestroyAll();

        switch (nextPhase)
        {
            case NextPhase.SET_FORM:
                {
                    MitamaSetFormation setFormation = base.gameObject.AddComponent<MitamaSetFormation>();
                    // Passes -1 as the member index, unlike PushDeckMitamaButton which passes a
                    // slot, so the editor opens on the deck without a chosen member.
                    setFormation.Init(-1, this.selectedMitamaDeckIndex);
                }
                break;

            default:
                {
                    // Reached through the back button's MTM_CMD as well as any other phase.
                    mitamaCommand.NextState = MitamaCommand.E_MITAMA_CMD.INVALID;
                }
                break;
        }
    }

    /// <summary>
    /// Leaves via the fade-out. FinalizeChildCommand then takes its default branch for MTM_CMD.
    /// </summary>
    private void PushBackButton()
    {
        nextPhase = NextPhase.MTM_CMD;
        StartFadeOut();
    }

    private void PushDeckMitamaButton(GameObject obj)
    {
        Debug.Log("PushDeckMitamaButton");
        // obj.name is the slot index assigned in SetMitamaLayout. int.Parse throws if the name is
        // anything else.
        int idx = int.Parse(obj.name);
        mitamaCommand.CommandRoot.SetActive(false);

        GameObject centerObject = scrollList.GetCenterObject();
        DeckSelectIndex component = centerObject.GetComponentInChildren<DeckSelectIndex>();
        mitamaCommand.EditFormationIndex = component.deckIndex;

        // Switches directly to the editor with both the slot and the centred deck, with no fade.
        // Unlike the change button path, selectedMitamaDeckIndex is not updated here.
        MitamaSetFormation setFormation = base.gameObject.AddComponent<MitamaSetFormation>();
        setFormation.Init(idx, component.deckIndex);

        this.DestroyAll();
    }

    private void OnDestroy()
    {
        // Unity's overloaded null check also treats an already destroyed root as null, so a root
        // removed by DestroyAll is not destroyed a second time here.
        if (this.m_objRoot != null)
        {
            UnityEngine.Object.Destroy(this.m_objRoot);
        }
    }

    private void CheckTutorial()
    {
        // Runs every frame. When the return tutorial is current and EventManager reports
        // destroyed, it repeats Init's request and load sequence and applies the MITAMA_RETURN
        // restrictions.
        if (TutorialManager.IsCurrentProgress(eTutorial.MITAMA_RETURN) &&    // チュートリアルシナリオ
            EventManager.IsDestroy())        // EventManagerの初期化が終わってる
        {
            isRequestTutorialStart = true;
            TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_RETURN);

            EventManager.Instance.RequestResourceLoad();
            ResourceManager.Instance.StartLoad(false, false);

            this.SetTutorialTreat(eTutorial.MITAMA_RETURN);
        }
    }

    protected override void Update()
    {
        // CheckDeckIndex runs before the display steps, so the cost blink, dots, arrows and
        // passive labels all use this frame's centred deck.
        base.Update();
        CheckTutorial();
        CheckDeckIndex();
        CheckDeckCost();
        DeckIndexSpriteCheck();
        ArrowAnimation();
        UpdatePassiveLabel();

        // Starts the tutorial only once the resource load requested by Init or CheckTutorial has
        // finished. The flag is cleared first so StartTutorial runs a single time.
        if (isRequestTutorialStart && !(ResourceManager.Instance.IsBusy()))// Event用リソースロード完了
        {
            isRequestTutorialStart = false;

            this.StartTutorial();
        }
    }

    /// <summary>
    /// チュートリアル開始処理
    /// </summary>
    private void StartTutorial()
    {
        // The formation tutorial is checked first, so if both were current, MITAMA_RETURN would
        // not start from here.
        if (TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_FORMATION))
        {// 編成のチュートリアル
            TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_EV_FORMATION);
        }
        else if (TutorialManager.IsCurrentProgress(eTutorial.MITAMA_RETURN))
        {// シーンに戻ってきたときのチュートリアル
            TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_RETURN);
        }
    }

    /// <summary>
    /// コストが限界を超えてたら、ラベルの色を点滅させるメソッド
    /// </summary>
    private void CheckDeckCost(){
        // Every deck's cost label is white unless MitamaUtil reports that deck over the cost
        // limit.
        for ( int ii=0 ; ii<6 ; ii++ )
        {
            Color tmpColor = Color.white;//点滅させるための一時記憶ステート

            if ( MitamaUtil.IsDeckCostOver(ii) )
            {
                // PingPong with a length of 1 rises from 0 to 1 and falls back, so the label fades
                // to red over one second and back over the next. At t = 0.5 the colour is (1, 0.5,
                // 0.5).
                float t = Mathf.PingPong(Time.time, 1.0f);//1秒かけて点滅
                tmpColor = Color.Lerp(Color.white,Color.red, t);
            }
            costLabel[ii].color = tmpColor;
        }
    }


    /// <summary>
    /// デッキインデックスチェック
    /// </summary>
    private void CheckDeckIndex()
    {
        // While the pager is being dragged or recentred, this keeps the selection in step with
        // whichever page it reports as centred. Arrow and dot changes are overwritten by this
        // value every frame.
        GameObject centerObject = scrollList.GetCenterObject();
        if (centerObject != null)
        {
            DeckSelectIndex component = centerObject.GetComponentInChildren<DeckSelectIndex>();
            if (component != null)
            {
                selectedMitamaDeckIndex = component.deckIndex;
            }
        }
    }

    private void DeckIndexSpriteCheck()
    {
        // Rewrites all six dot sprites only when the selection has changed since the last draw.
        if (deckIndex != selectedMitamaDeckIndex)
        {
            deckIndex = selectedMitamaDeckIndex;
            for (int cnt = 0; cnt < 6; cnt++)
            {
                deckIndexSprite[cnt].spriteName = (cnt == deckIndex) ? "com_prt_page_on" : "com_prt_page_off";
            }
        }
    }

    private void ArrowAnimation()
    {
        ///矢印アニメーション
        if (selectedMitamaDeckIndex == 0)
        {
            // At the first deck only the right arrow shows, at deck 5 only the left, and in
            // between both show.
            deckSelectArrow[0].AnimeObject.SetActive(false);
            deckSelectArrow[1].AnimeObject.SetActive(true);
        }
        else if (selectedMitamaDeckIndex == 5)
        {
            deckSelectArrow[0].AnimeObject.SetActive(true);
            deckSelectArrow[1].AnimeObject.SetActive(false);
        }
        else
        {
            deckSelectArrow[0].AnimeObject.SetActive(true);
            deckSelectArrow[1].AnimeObject.SetActive(true);
        }

        // scale rises from 0 to 1 twice per second, so the arrows slide outward by up to 18 image
        // pixels, converted by ImageToScreenRatio, and then snap back. At a ratio of 1 and scale
        // 0.5 the offset is 9.
        float scale = Mathf.Repeat(Time.time * 2.0f, 1.0f);
        float speed = UIManager.Instance.ImageToScreenRatio * scale * 18.0f;

        // The left arrow moves left and the right arrow moves right, both from the positions
        // AnimationObject recorded at creation.
        Vector3 pos1 = deckSelectArrow[0].DefaultPosition;
        deckSelectArrow[0].AnimeObject.transform.localPosition = new Vector3(
                                                        pos1.x - speed,
                                                        pos1.y,
                                                        pos1.z
        );
        Vector3 pos2 = deckSelectArrow[1].DefaultPosition;
        deckSelectArrow[1].AnimeObject.transform.localPosition = new Vector3(
                                                        pos2.x + speed,
                                                        pos2.y,
                                                        pos2.z
        );
    }

    /// <summary>
    /// Re-centres the pager on the remembered deck when the screen becomes active again.
    /// </summary>
    protected override void StartChildCommand()
    {
        if (scrollList != null)
        {
            scrollList.Recenter(selectedMitamaDeckIndex);
        }
    }

    private void PushFormationIndexButton(GameObject obj)
    {
        // The DeckSelectIndex added in CreateDeckIndex identifies the dot. The selection is set
        // before recentring so the visuals follow at once.
        DeckSelectIndex component = obj.GetComponent<DeckSelectIndex>();
        selectedMitamaDeckIndex = component.deckIndex;

        scrollList.Recenter(component.deckIndex);
    }

    /// <summary>
    /// Always returns true, so ShowMitamaInfo takes its new-flag branch for every button that has a
    /// unique ID.
    /// </summary>
    protected override bool IsDispMitamaInfoRegisterButton(ulong uid)
    {
        return true;
    }

    /// <summary>
    /// 切り替え表示を必要とするかどうか.
    /// </summary>
    private bool IsNeedSwitchDispParam(int deckIdx)
    {
        // Returns true if any member of the deck has a positive passive HP or attack bonus. An
        // index outside 0 to 5 is logged and treated as false.
        bool retIsNeedDispPassive = false;

        if (0 <= deckIdx && deckIdx < 6 )
        {
            foreach (PlayerMitama mitama in m_arDeckMitama[deckIdx])
            {
                if (mitama != null &&
                    (mitama.GetStaminaPassive() > 0 ||
                    mitama.GetAttackPassive() > 0))
                {
                    retIsNeedDispPassive = true;
                    break;
                }
            }
        }
        else
        {
            Debug.LogError( string.Format("Invalid deck ID :: {0}", deckIdx));
        }
        return retIsNeedDispPassive;
    }

    //--------------------------------
    // 表示変更用.
    //--------------------------------
    private float animeTime = 0.0f;
    /// <summary>
    /// labelIndex 0 shows base values and any other value shows passive bonuses. animeTime keeps
    /// the previous position within the cycle, so a wrap can be detected.
    /// </summary>
    private int labelIndex = 0;
    private float labelDispTime = 0.25f;  //0.25秒 Fadein, 0.75秒表示, 0.25秒 FadeOut
    private int MaxLabelIndex = 2;

    /// <summary>
    /// Each cycle lasts five labelDispTime steps, 1.25 seconds: a fade in over 0 to 0.25, full
    /// alpha from 0.25 to 1.0, and a fade out from 1.0 to 1.25. At time 1.1 the alpha is 1 - 0.1 /
    /// 0.25 = 0.6.
    /// </summary>
    private void UpdatePassiveLabel()
    {
        if (IsNeedSwitchDispParam(selectedMitamaDeckIndex))
        {
            float time  = Mathf.Repeat(Time.time, labelDispTime * 5);

            float alpha = 1.0f;
            if (time < labelDispTime)
            {
                float scale = time / labelDispTime;
                alpha = scale;
            }
            else if (time < labelDispTime*4)
            {
                alpha = 1.0f;
            }
            else if (time < labelDispTime *5 )
            {
                float scale = 1.0f - (time - labelDispTime * 4)/ labelDispTime;
                alpha = scale;
            }
            if (animeTime > time)
            {//ラベルの表示を切り替える.
                // The time dropping below the previous value means the cycle has wrapped, so the
                // display switches between base and passive values at the point where alpha is
                // lowest.
                labelIndex = MathUtil.iLoopAdd(labelIndex, 1, MaxLabelIndex);
            }
            animeTime = time;

            if (labelIndex == 0 )//通常表示
            {
                SetDispDefaultParam(alpha);
            }
            else//パッシブ用表示
            {
                SetDispPassiveParam(alpha);
            }
        }
        else
        {
            // Decks without passive bonuses always show base values at full alpha.
            SetDispDefaultParam(1.0f);
        }
    }

    /// <summary>
    /// Only touches labels of members with a positive passive bonus, showing the full value in
    /// white with a black outline. The deck total is rewritten only if some member has an HP
    /// passive.
    /// </summary>
    private void SetDispDefaultParam(float alpha)
    {
        var mitamaList = m_arDeckMitama[selectedMitamaDeckIndex];

        bool isChangeStamina = false;
        int totalStamina = 0;
        for (int ii=0 ; ii< mitamaList.Length;++ii)
        {
            if (mitamaList[ii] == null)
            {
                continue;
            }

            if (mitamaStaminaLabel[selectedMitamaDeckIndex][ii] == null || mitamaAttackLabel[selectedMitamaDeckIndex][ii] == null)
            {
                continue;
            }

            PlayerMitama PM = mitamaList[ii];

            // Only members that have both HP and attack labels are counted. A member whose ID
            // failed validation in SetMitamaLayout is therefore left out of this total.
            totalStamina += PM.GetStamina();

            if (PM.GetStaminaPassive() > 0)
            {
                mitamaStaminaLabel[selectedMitamaDeckIndex][ii].text = PM.GetStamina().ToString();
                mitamaStaminaLabel[selectedMitamaDeckIndex][ii].color = UIManager.GetColorFromRGB(255, 255, 255);
                mitamaStaminaLabel[selectedMitamaDeckIndex][ii].effectColor = UIManager.GetColorFromRGB(0, 0, 0);
                mitamaStaminaLabel[selectedMitamaDeckIndex][ii].alpha = alpha;
                isChangeStamina = true;
            }

            if (PM.GetAttackPassive() > 0)
            {
                mitamaAttackLabel[selectedMitamaDeckIndex][ii].text = PM.GetAttack().ToString();
                mitamaAttackLabel[selectedMitamaDeckIndex][ii].color = UIManager.GetColorFromRGB(255, 255, 255);
                mitamaAttackLabel[selectedMitamaDeckIndex][ii].effectColor = UIManager.GetColorFromRGB(0, 0, 0);
                mitamaAttackLabel[selectedMitamaDeckIndex][ii].alpha = alpha;
            }
        }

        if (isChangeStamina)
        {//表示が変わるものには表示変更
            deckStaminaLabel[selectedMitamaDeckIndex].text = totalStamina.ToString();
            deckStaminaLabel[selectedMitamaDeckIndex].color = UIManager.GetColorFromRGB(255, 255, 255);
            deckStaminaLabel[selectedMitamaDeckIndex].effectColor = UIManager.GetColorFromRGB(0, 0, 0);
            deckStaminaLabel[selectedMitamaDeckIndex].alpha = alpha;
        }
    }

    /// <summary>
    /// Works like SetDispDefaultParam but shows the bonus itself as "+N" with a red outline.
    /// Bonuses of 30, 0 and 15 make the deck total "+45".
    /// </summary>
    private void SetDispPassiveParam(float alpha)
    {
        var mitamaList = m_arDeckMitama[selectedMitamaDeckIndex];

        bool isChangeStamina = false;
        int totalStaminaPassive = 0;
        for (int ii = 0; ii < mitamaList.Length; ++ii)
        {
            if (mitamaList[ii] == null)
            {
                continue;
            }

            if (mitamaStaminaLabel[selectedMitamaDeckIndex][ii] == null || mitamaAttackLabel[selectedMitamaDeckIndex][ii] == null)
            {
                continue;
            }

            PlayerMitama PM = mitamaList[ii];

            totalStaminaPassive += PM.GetStaminaPassive();
            if (PM.GetStaminaPassive() > 0)
            {
                mitamaStaminaLabel[selectedMitamaDeckIndex][ii].text = string.Format("+{0}", PM.GetStaminaPassive());
                mitamaStaminaLabel[selectedMitamaDeckIndex][ii].color = UIManager.GetColorFromRGB(255, 255, 255);
                mitamaStaminaLabel[selectedMitamaDeckIndex][ii].effectColor = UIManager.GetColorFromRGB(255, 0, 0);
                mitamaStaminaLabel[selectedMitamaDeckIndex][ii].alpha = alpha;
                isChangeStamina = true;
            }

            if (PM.GetAttackPassive() > 0)
            {
                mitamaAttackLabel[selectedMitamaDeckIndex][ii].text = string.Format("+{0}",PM.GetAttackPassive());
                mitamaAttackLabel[selectedMitamaDeckIndex][ii].color = UIManager.GetColorFromRGB(255, 255, 255);
                mitamaAttackLabel[selectedMitamaDeckIndex][ii].effectColor = UIManager.GetColorFromRGB(255, 0, 0);
                mitamaAttackLabel[selectedMitamaDeckIndex][ii].alpha = alpha;
            }
        }
        if (isChangeStamina)
        {//表示が変わるものには表示変更
            deckStaminaLabel[selectedMitamaDeckIndex].text = string.Format("+{0}", totalStaminaPassive);
            deckStaminaLabel[selectedMitamaDeckIndex].color = UIManager.GetColorFromRGB(255, 255, 255);
            deckStaminaLabel[selectedMitamaDeckIndex].effectColor = UIManager.GetColorFromRGB(255, 0, 0);
            deckStaminaLabel[selectedMitamaDeckIndex].alpha = alpha;
        }
    }

    /// <summary>
    /// Adds a MitamaInformation panel on the forefront layer for the member behind the pressed
    /// button, wired to the inherited back and favourite callbacks.
    /// </summary>
    protected override void ShowMitamaInfoImpl(MitamaButtonInfo MitamaInfo)
    {
        MitamaInformation info = base.gameObject.AddComponent<MitamaInformation>();
        PlayerMitama player_mitama = MitamaInfo.playerMitama;
        info.CreateMitamaInfo(E_CALLER_SCENE.MITAMA_CMD, player_mitama, UILayer.LAYER_FOREFRONT, false, MitamaInfo.UniqID, new MitamaInformation.PushBackButtonCallback(PushMitamaInfoBackButton), new MitamaInformation.PushRegisterFavoriteButtonCallback(PushMitamaInfoRegisterFavoriteButton));
    }

	protected override void ShowMitamaInfo(GameObject obj)
	{
		MitamaButtonInfo comp = obj.GetComponent<MitamaButtonInfo>();
		// Buttons reporting a MitamaID of 0 open nothing.
		if (comp != null && comp.MitamaID != 0)
		{
			if (comp.UniqID != 0)
			{
				VMitama vMitama = MitamaUtil.GetDataFromUID(comp.UniqID);

				if ( IsDispMitamaInfoRegisterButton( comp.UniqID ) )
				{
					// For a mitama flagged as new, the button info is kept in mtmInfo,
					// notifications are turned off and the screen fades before the read request is
					// sent. The panel is not opened directly in this case.
					if (vMitama.GetNewF())
					{
						mtmInfo = comp;
						UIManager.SetEventNotification(false);
						UIManager.Instance.FadeOut(-1f, 0f, true);
						NetUtil.MitamaRead((ushort)comp.UniqID, CB_PROTO_MITAMA_READ_SUCCESS, CB_PROTO_MITAMA_READ_FAILED);
					}
					else
					{
						this.ShowMitamaInfoImpl(comp);
					}
				}
				else
				{

					MitamaInformation info = base.gameObject.AddComponent<MitamaInformation>();
					PlayerMitama player_mitama = comp.playerMitama;
					info.CreateMitamaInfo(E_CALLER_SCENE.MITAMA_CMD, player_mitama, UILayer.LAYER_FOREFRONT, false, comp.UniqID, new MitamaInformation.PushBackButtonCallback(PushMitamaInfoBackButton), new MitamaInformation.PushRegisterFavoriteButtonCallback(PushMitamaInfoRegisterFavoriteButton));
				}
			}
			else
			{
				// Without a unique ID there is no owned instance, so the panel is built from the
				// master data's minimum HP and attack, speed and cost at the button's level.
				Debug.Log("MitamaInfo ID:" + comp.MitamaID + " Level:" + comp.Level);
				MitamaInformation info = base.gameObject.AddComponent<MitamaInformation>();
				info.CreateMitamaInfo(E_CALLER_SCENE.MITAMA_CMD, comp.MitamaID, (MitamaLevel)comp.Level, MitamaUtil.GetMitamaMinimumStamina(comp.MitamaID), MitamaUtil.GetMitamaMinimumAttack(comp.MitamaID), MitamaUtil.GetMitamaSpeed(comp.MitamaID), MitamaUtil.GetMitamaCost(comp.MitamaID), 0, UILayer.LAYER_FOREFRONT, false, 0, new MitamaInformation.PushBackButtonCallback(PushMitamaInfoBackButton), new MitamaInformation.PushRegisterFavoriteButtonCallback(PushMitamaInfoRegisterFavoriteButton));
			}
		}
	}
}

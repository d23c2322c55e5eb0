/*
 * Builds and runs the mitama main menu: six command buttons with campaign badges, a capacity
 * label, background, title, a tenko message window and a sort menu, all laid out by Init, which
 * must run before OnUpdate is called each frame. A button press starts a fade-out and records the
 * wanted command in m_eNextState. OnUpdate waits for the blackout, attaches the matching child
 * command component and copies the command into m_eCurrentState. When m_eNextState returns to
 * INVALID while m_eCurrentState still holds a command, OnUpdate fades back in, reshows the menu
 * and clears the current state. The capacity button instead opens dialogs over the menu and tracks
 * their progress in extendBoxState. Tutorial steps request an event build and resource load, and
 * OnUpdate starts them once loading is idle.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

/*
 * @brief	御霊コマンド
 */
public class MitamaCommand : MonoBehaviour
{
    // 御霊のメインメニュー
    //------------------------------
    public enum E_MITAMA_CMD
    {
        /// <summary>
        /// Each value's integer doubles as a button index, so this order fixes the button's row
        /// from top to bottom, its label text, its icon sprite name and the public handler
        /// MitamaCmd_N that its button name matches.
        /// </summary>
        FORMATION,      // 編成メニューに移行
        REINFORCEMENT,  // 強化コマンド
        EVOLUTION,      // 進化コマンド
        REALIZATION,    // 売却コマンド
        COLLECTION,     // 図鑑メニューに移行
        /// <summary>
        /// Must stay the last entry before COUNT, because InitLayout treats index COUNT-1 as the
        /// capacity button and gives it a second label.
        /// </summary>
        LIMIT_UP,       // 御霊コマンド（上限数拡張）

        /// <summary>
        /// Six commands, so COUNT is 6; it sizes m_ObjCmd, the position table and the text table.
        /// </summary>
        COUNT,
        /// <summary>
        /// As a next state, INVALID means the top menu is wanted. Passed to
        /// SetDisableCommandButton, it matches no index, so every button is greyed.
        /// </summary>
        INVALID = -1,
    };

    // 御霊拡張時の状態
    //------------------------------
    private enum EXTEND_BOX
    {
        /// <summary>
        /// MitamaCmd_5 enters DISABLE_EXTEND, SHORTAGE_HOUGYOKU or NORMAL. Answering yes in the
        /// shortage dialog moves to PURCHASE_HOUGYOKU, which OnUpdate polls. Every callback and the
        /// no-hougyoku path return to INVALID.
        /// </summary>
        SHORTAGE_HOUGYOKU = 0,	//「宝玉不足」メッセージ表示中
        PURCHASE_HOUGYOKU,		//宝玉購入中
        NORMAL,					//通常
        DISABLE_EXTEND,			//拡張不可
        MAX_EXTEND_BOX,

        INVALID = -1,
    };
    /// <summary>
    /// OnUpdate only reads this to detect the PURCHASE_HOUGYOKU case; the other states are set only
    /// so the callbacks can reset them.
    /// </summary>
    private EXTEND_BOX extendBoxState = EXTEND_BOX.INVALID;


    /// <summary>
    /// Init writes this field directly from the over-cost deck ID, so that value skips the setter's
    /// range check.
    /// </summary>
    private int editFormationIndex = 0;
    public int EditFormationIndex
    {
        get
        {
            return editFormationIndex;
        }
        // An out-of-range value is logged and dropped, and the previous index is kept; for
        // example, setting 6 logs "Invalid deck index :: 6" and leaves the index unchanged.
        set
        {
            //0~5の値しか対応しない
            if (0 <= value && value < 6)
            {
                editFormationIndex = value;
            }
            else
            {
                Debug.LogError(String.Format("Invalid deck index :: {0}", value));
            }
        }
    }

    // Member :
    private MitamaList _mitamaList = null;
    /// <summary>
    /// Filled in InitLayout from the list UIManager owns, so it is null until Init runs.
    /// </summary>
    public MitamaList mitamaList { get { return _mitamaList; } }

    private MitamaFormationList _mitamaFormationList = null;
    public MitamaFormationList mitamaFormationList { get { return _mitamaFormationList; } }

    /// <summary>
    /// Taken from the same GameObject when one already exists; only a newly added arrow gets
    /// OnCreate.
    /// </summary>
    private TutorialArrow tutorialArrow = null;

    /// <summary>
    /// Filled by InitLayout with one button per E_MITAMA_CMD value, indexed by the enum integer.
    /// The enable and disable loops need Init to have run first.
    /// </summary>
    private GameObject[] m_ObjCmd = new GameObject[(int)E_MITAMA_CMD.COUNT];

    /// <summary>
    /// Parent of the command buttons and the tenko window, so hiding it hides the menu in one call.
    /// InitLayout creates it, and the setter replaces only the reference.
    /// </summary>
    private GameObject m_objCmdRoot = null;
    public GameObject CommandRoot
    {
        get
        {
            return m_objCmdRoot;
        }
        set
        {
            m_objCmdRoot = value;
        }
    }

    /// <summary>
    /// The command whose child component is active, or the dialog that is open; INVALID means the
    /// top menu is live.
    /// </summary>
    private E_MITAMA_CMD m_eCurrentState = E_MITAMA_CMD.INVALID;
    public E_MITAMA_CMD CurrentState
    {
        get
        {
            return m_eCurrentState;
        }
        set
        {
            m_eCurrentState = value;
        }
    }

    /// <summary>
    /// The command requested by a handler. OnUpdate acts only while this differs from CurrentState.
    /// </summary>
    private E_MITAMA_CMD m_eNextState = E_MITAMA_CMD.INVALID;
    public E_MITAMA_CMD NextState
    {
        get
        {
            return m_eNextState;
        }
        set
        {
            m_eNextState = value;
        }
    }

    /// <summary>
    /// Must run before InitLayout, which hands these atlases to the mitama list.
    /// </summary>
    private void CreateAtlas()
    {
        mitamaAtlas = AtlasManager.Instance.GetMitamaStillAtlases();
    }


    private UIAtlas[] mitamaAtlas = null;
    public UIAtlas[] MitamaAtals { get { return this.mitamaAtlas; } }

    /// <summary>
    /// Added as a component in InitLayout, so it stays null until Init runs.
    /// </summary>
    private MitamaSortMenu _mitamaSortMenu = null;
    public MitamaSortMenu mitamaSortMenu { get { return _mitamaSortMenu; } }


    /// <summary>
    /// These two are hidden whenever a child command or the capacity dialog takes over, and shown
    /// again on return.
    /// </summary>
    private SceneTenkoManager tenkoMgr = null;
    private GameObject tenkoSerihuObj = null;

    /// <summary>
    /// Set once a tutorial's event build and resource load have been requested. OnUpdate starts the
    /// tutorial when ResourceManager is no longer busy, and then clears this flag.
    /// </summary>
    private bool isRequestTutorialStart = false;

    /// <summary>
    /// The second label on the LIMIT_UP button; UpdatePossessLabel rewrites it every frame, so it
    /// must exist before the first OnUpdate.
    /// </summary>
    private UILabel possesNumLabel = null;


    //----------
	// @brief	初期化
	//----------
	public void Init()
	{
        //アトラス生成
        CreateAtlas();
		// Layout comes after the atlases so the list can receive them, and before the arrow and
		// tutorial steps, which need the buttons and the tenko objects to exist.
		InitLayout();    

        //チュートリアル矢印作成
        isRequestTutorialStart = false;
        // Reuses an arrow left on this GameObject; only a freshly added one is given its UP
        // direction through OnCreate.
        this.tutorialArrow = this.gameObject.GetComponent<TutorialArrow>();
        if (this.tutorialArrow == null)
        {
            this.tutorialArrow = this.gameObject.AddComponent<TutorialArrow>();
            this.tutorialArrow.OnCreate(TutorialArrow.ArrowDirection.UP);
        }


        // The event tutorial only queues its build and load here; StartTutorial runs later from
        // OnUpdate once loading finishes.
        if ( TutorialManager.IsCurrentProgress( eTutorial.MITAMA_EV_INTRO ) )
        {
            //イベントチュートリアルに入ってきた場合
            MainCommand mainCmd = this.gameObject.GetComponent<MainCommand>();
            // Assumes a MainCommand component sits on the same GameObject; its buttons stay
            // disabled for the event.
            mainCmd.SetButtonEnable(false);
            isRequestTutorialStart = true;

            TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_EV_INTRO);
            EventManager.Instance.RequestResourceLoad();
            ResourceManager.Instance.StartLoad(false, false);
        }

        //コスト超過の編成があれば、編成メニューへ直接移行する
        int formationDeck = MitamaUtil.GetCostOverDeckID();
        // Any value other than -1 is an over-cost deck, and it skips the menu. The root and tenko
        // are hidden, a formation child is added at once with no fade, and both states become
        // FORMATION, so OnUpdate sees no pending transition.
        if (formationDeck != -1)
        {
            if (this.tutorialArrow != null)
            {
                this.tutorialArrow.SetEnable(false);
            }
            this.editFormationIndex = formationDeck;
            m_objCmdRoot.SetActive(false);

            // InitLayout has already set tenkoMgr by now, so this check and the window toggle run
            // together.
            if (this.tenkoMgr != null)
            {
                this.tenkoMgr.SetActive(false);
                this.tenkoSerihuObj.SetActive(false);
            }

            MitamaSelectFomation cmd = this.gameObject.AddComponent<MitamaSelectFomation>();
            cmd.Init();
            m_eNextState = E_MITAMA_CMD.FORMATION;
            m_eCurrentState = E_MITAMA_CMD.FORMATION;
        }

        ///正規のチュートの場合、ボタンを無効化
        if ( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_INTRO))
        {
            // Runs after the over-cost branch, so the buttons are greyed even if the menu was just
            // hidden.
            SetTutorialTreat( eTutorial.MITAMA_EV_INTRO );
        }
    }


    //----------
    // @brief   マニュアルチュートリアルのチェック
    //----------
    private void CheckManualTutorial()
    {
        // Called from OnUpdate while the screen is still blacked out on the way back to the top
        // menu, so the button state is set before the fade-in ends.
        if (TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_KYOUKA) == true)
        {
            //御霊カーソル表示を教えるチュートリアル
            isRequestTutorialStart = true;

            TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_SEL_KYOUKA);
            EventManager.Instance.RequestResourceLoad();
            ResourceManager.Instance.StartLoad(false, false);

            // Resets every button to white and enabled first, so greying left by an earlier
            // tutorial does not stay on the kyouka button.
            SetEnableAllCommandButton();
            SetTutorialTreat(eTutorial.MITAMA_SEL_KYOUKA);
        }
        else if (TutorialManager.IsTutorial() == true)
        {
            //御霊編成メニュー、御霊解説のチュートリアルを消化中
            //コマンドボタンは何もせず有効にするのみ
            SetEnableAllCommandButton();
        }
    }



    //----------
    // @brief   オートチュートリアルのチェック
    //----------
    private void CheckAutoTutorial()
    {
        //御霊編成メニューのチュートリアル
        //※始まってしまうと御霊コマンドメニュー遷移によるチュートリアルを進められないので
        //御霊強化のチュートリアル後に続けて強制再生

        //※MitamaCommandがDestroyされ周りのガードが掛かって、チュートリアルが始められなくなるので時間差で再生

        if (TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_FORMATION) == true)
        {
            // Reached on each frame that OnUpdate sees a tutorial running with EventManager
            // destroyed and this tutorial current. It disables the main command buttons and queues
            // the formation tutorial's load.
            MainCommand mainCmd = this.gameObject.GetComponent<MainCommand>();
            mainCmd.SetButtonEnable(false);

            isRequestTutorialStart = true;

            TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_SEL_FORMATION);
            EventManager.Instance.RequestResourceLoad();
            ResourceManager.Instance.StartLoad(false, false);


            // Enabling all buttons before SetTutorialTreat means only the formation button remains
            // active afterwards.
            SetEnableAllCommandButton();

            SetTutorialTreat(eTutorial.MITAMA_SEL_FORMATION);
        }
    }


    
    //----------
    // @brief   御霊コマンドボタン全てを有効に設定
    //----------
    private void SetEnableAllCommandButton()
    {
        // White is used for both the default and disabled colours, so the button looks the same
        // however it was last toggled.
        Color color = Color.white;

        for (int i = 0; i < m_ObjCmd.Length; i++)
        {
            //UISprite.colorを指定すると、子BtnSpriteのcolorが反映されないので部分的に指定
            foreach (UISprite sprite in m_ObjCmd[i].GetComponentsInChildren<UISprite>())
            {
                sprite.color = color;
            }                       

            UIButton btn = m_ObjCmd[i].GetComponent<UIButton>();
            btn.defaultColor    = color;
            btn.disabledColor   = color;
            btn.isEnabled = true;
        }
    }

    //----------
    // @brief   指定した御霊コマンド以外を無効に設定
    // イベント中はタッチガードに任せておけばよいが、チュートリアルでは
    // タッチガード問い合わせを行わないので、目的以外のボタンはここでbtn.isEnabled=falseにしている
    // isEnabled=false設定にした場合、同時にdefaultColor,dissableColorも設定しないと、色がデフォルトに戻るため、
    // ここで一緒に指定している
    //----------
    private void SetDisableCommandButton(E_MITAMA_CMD cmd)
    {
        // Grey goes into the sprite colours and into both button colours, so a redraw does not
        // reset the look.
        Color color = Color.gray;

        for (int i = 0; i < m_ObjCmd.Length; i++)
        {
            // The target command is left untouched; for INVALID (-1) no index matches, so all six
            // buttons are disabled.
            if(i == (int)cmd)
            {
                //指定したコマンドのボタンは有効のまま
                continue;
            }

            //UISprite.colorを指定すると、子BtnSpriteのcolorが反映されないので部分的に指定
            foreach (UISprite sprite in m_ObjCmd[i].GetComponentsInChildren<UISprite>())
            {
                sprite.color = color;
            }

            UIButton btn = m_ObjCmd[i].GetComponent<UIButton>();

            //btn.isEnabled = falseにしたとき、カラーパラメータも指定しないと、
            //動的に描画された時にdefalut時のcolorに戻ってしまう為、合わせて設定
            btn.defaultColor = color;
            btn.disabledColor = color;
            btn.isEnabled = false;
        }


    }


    //----------
    // @brief   チュートリアルに合わせて、ボタンとチュートリアルバルーンの初期設定を行う
    //----------
    private void SetTutorialTreat( eTutorial tut )
    {
        // Only the three cases below change anything; any other tutorial falls through with the
        // buttons as they are.
        switch( tut )
        {
            case eTutorial.MITAMA_EV_INTRO:
                //イベントのため、ここで設定するボタンはない
                //タッチガードを信じる
                SetDisableCommandButton(E_MITAMA_CMD.INVALID);

                break;

            case eTutorial.MITAMA_SEL_FORMATION:
                {
                    //御霊編成メニューの誘導矢印をボタン位置に表示
                    tutorialArrow.SetArrowAnimeType( TutorialArrow.AnimeType.RT2LB );
                    // The rows are 106 apart, with tops at 230 and 336, so the arrow's y values of
                    // 284 and 390 sit 106 apart as well, one for the formation row and one for the
                    // reinforcement row.
                    tutorialArrow.SetArrowPosition( new Vector2(278F, 284F) );
                    tutorialArrow.SetEnable(true);

                    //編成メニューのみ有効
                    SetDisableCommandButton(E_MITAMA_CMD.FORMATION);
                }
                break;

            case eTutorial.MITAMA_SEL_KYOUKA:
                {
                    //御霊強化コマンドの誘導矢印をボタン位置に表示
                    tutorialArrow.SetArrowAnimeType(TutorialArrow.AnimeType.RT2LB);
                    tutorialArrow.SetArrowPosition(new Vector2(278F, 390F));
                    tutorialArrow.SetEnable(true);

                    //御霊強化コマンドのみ有効
                    SetDisableCommandButton(E_MITAMA_CMD.REINFORCEMENT);
                }
                break;


            //----------
            //以下のチュートリアルは誘導矢印が出ないか、
            //メインメニューからはアクセスできないものなので、何もしない
            //----------
            default:
                break;
        };
    }

    //タイトル作成
    private void CreateTitle() {
        // Title plate with a top-left pivot at (62,99), sized 416x66, attached under m_objCmdRoot
        // as the code states.
        UILayoutSprite layoutTitlecomu = new UILayoutSprite(
            UILayer.LAYER_MIDDLE, "com_prt_title_base", 62, 99, 416, 66, true);
            layoutTitlecomu.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject headertitle = UIManager.Instance.CreateSprite(layoutTitlecomu);
        UIManager.RelateParentChild(m_objCmdRoot , headertitle , true);

        int x2 = 270 ;
        int y2 = 124;
        //タイトルの文字
        string sono = SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_WORD_MITAMA );
        // Size 24 outlined label drawn at (270,124) over the title plate.
        UILayoutLabel labelsono = new UILayoutLabel(UILayer.LAYER_MIDDLE, sono , 24, x2 , y2 , UILabelEffect.OUTLINE);
        GameObject msg = UIManager.Instance.CreateLabel(labelsono);
        UIManager.RelateParentChild(m_objCmdRoot, msg, true);

    }


	//-----------
	// @brief	レイアウト
	//-----------
    private void InitLayout()
	{
        //キャンペーンで得た御霊情報
        Dictionary<E_MITAMA_CMD, int> campaigns = new Dictionary<E_MITAMA_CMD, int>();
        
        // A campaign badge is drawn later on each command that appears in campaigns.
        VMitamaData vmdata = DataManager.GetVMitama();

        //所持御霊のキャンペーン対象を調べる
        for (int i = 0, mitamaNum = vmdata.NUM; i < mitamaNum; i++)
        {
            // Each owned mitama is checked; only the first index that has a given campaign is
            // recorded, and its parameter drives the badge digits.
            CampaignTarget target = vmdata.GetCampaignTarget(i);

            switch (target)
            {
                case CampaignTarget.CAT_SALE:
                    // Only the first matching index per command is kept; later items marked for
                    // a sale campaign are skipped.
                    if (!campaigns.ContainsKey(E_MITAMA_CMD.REALIZATION))
                        campaigns.Add(E_MITAMA_CMD.REALIZATION, i);
                    Debug.Log("売却キャンペーン中");
                    break;
                case CampaignTarget.CAT_COMPOSITION:
                    // Same rule as the sale case: a second composition-campaign item is
                    // skipped.
                    if (!campaigns.ContainsKey(E_MITAMA_CMD.REINFORCEMENT))
                        campaigns.Add(E_MITAMA_CMD.REINFORCEMENT, i);
                    Debug.Log("合成キャンペーン中");
                    break;

                default:
                    break;
            };
        }

        // 背景
        UILayer layer = UILayer.LAYER_REARMOST;
	    // The background sprite is centred on the image size, with each half cast to short; on an
	    // odd width the integer division drops the half pixel.
	    int screenW = UIManager.Instance.ImageWidth;
	    int screenH = UIManager.Instance.ImageHeight;
	    POINTS16 bg_pos = new POINTS16( (short)( screenW / 2 ), (short)( screenH / 2 ) );
        UILayoutSprite layoutBg = new UILayoutSprite(layer, "bg_mtm_0000", bg_pos);
        GameObject objBg = UIManager.Instance.CreateSprite(layoutBg);
        objBg.name = "MitamaBg";

        // The effect and title are created before the root exists, and the buttons are created
        // after.
        this.CreateBGEffect();

        this.CreateTitle();
        
        // コマンドボタンのポジション
        POINTS16 BtnSize = new POINTS16(356 , 96);
        // Every centre x is 92 + 356/2 = 270. Each centre y is a top edge plus 48, with tops
        // stepping by 106 from 230 to 760, so FORMATION sits at (270,278) and LIMIT_UP at
        // (270,808).
        POINTS16[] CmdPos = new POINTS16[(int)E_MITAMA_CMD.COUNT]{

            //左
            new POINTS16( (short)(92 + BtnSize.x / 2) , (short)(230 + BtnSize.y / 2)  ),//編成
            new POINTS16( (short)(92 + BtnSize.x / 2) , (short)(336 + BtnSize.y / 2) ),
            new POINTS16( (short)(92 + BtnSize.x / 2) , (short)(442 + BtnSize.y / 2) ),
            new POINTS16( (short)(92 + BtnSize.x / 2) , (short)(548 + BtnSize.y / 2) ),
            new POINTS16( (short)(92 + BtnSize.x / 2) , (short)(654 + BtnSize.y / 2) ),
            new POINTS16( (short)(92 + BtnSize.x / 2) , (short)(760 + BtnSize.y / 2) )
        };


        //メニュー配置
        m_objCmdRoot = new GameObject("MitamaCmdRoot");

        // Each button is named "MitamaCmd_" + i with this GameObject as target, matching the
        // public MitamaCmd_0 to MitamaCmd_5 handlers below.
        for (int i = 0; i < (int)E_MITAMA_CMD.COUNT; i++)
        {
            UILayoutButton layoutBtn = new UILayoutButton(
                layer, "com_btn_00_00", this.gameObject, "MitamaCmd_" + i, (int)CmdPos[i].x, (int)CmdPos[i].y, true, E_SE.COMMON_END);
            m_ObjCmd[i] = UIManager.Instance.CreateButton(layoutBtn);
            
            // The root adopts the first button's parent with a zero offset and unit scale, so
            // moving the buttons under it keeps their layout coordinates.
            if(i == 0){
                m_objCmdRoot.transform.parent = m_ObjCmd[i].transform.parent;
                m_objCmdRoot.transform.localPosition = Vector3.zero;
                m_objCmdRoot.transform.localScale = Vector3.one;
            }

            m_ObjCmd[i].transform.parent = m_objCmdRoot.transform;


            E_MITAMA_CMD cmpCmd = (E_MITAMA_CMD)i;
            // Only REALIZATION and REINFORCEMENT can be keys, so at most those two buttons get a
            // badge.
            if (campaigns.ContainsKey(cmpCmd))
            {
                //キャンペーン対象の御霊のインデックスを取得
                int mitamaIdx = campaigns[cmpCmd];


                //キャンペーンで得た御霊情報を表示
                ushort campDispNo = vmdata.GetCampaignParam(mitamaIdx);
                // The 128x60 success sprite is centred at x = 351 + 64 = 415 on the button's
                // centre line.
                int spriteWidth = 128;
                int spriteHeight = 60;
                int spritePosX = 351;
                int spritePosY = CmdPos[i].y;

                string imgNmSucc = "mtm_prt_success_00";
                UILayoutSprite campaignSucc = new UILayoutSprite(layer, imgNmSucc,
                    spritePosX + spriteWidth / 2, spritePosY, spriteWidth, spriteHeight);
                GameObject campaignImgSucc = UIManager.Instance.CreateSprite(campaignSucc);
                UIManager.RelateParentChild(m_ObjCmd[i], campaignImgSucc);


                //キャンペーン番号表示(１桁目) mtm_prt_no_0(スプライト番号＝値
                spriteWidth = 20;
                // The three digit sprites are 20x28. Their left edges are 398, 407 and 419, giving
                // centres at 408, 417 and 429; each centre y is the button's y - 7 + 14, which is
                // 7 below the button centre.
                spriteHeight = 28;
                spritePosX = 397 + 1;
                spritePosY = CmdPos[i].y - 7;
                // The code reads entries 0, 1 and 2 of this array, so the helper must return at
                // least three sprite names for any campDispNo.
                string[] stillImgs = MitamaUtil.GetMitamaCampaignStillName(campDispNo);

                UILayoutSprite campaignNo_100 = new UILayoutSprite(layer, stillImgs[0],
                    spritePosX + spriteWidth / 2, spritePosY + spriteHeight / 2, spriteWidth, spriteHeight );
                GameObject campaignImgNoMost = UIManager.Instance.CreateSprite(campaignNo_100);
                UIManager.RelateParentChild(m_ObjCmd[i], campaignImgNoMost);

                // The second digit's left edge at 407 is only 9 past the first digit's left edge
                // of 398, so these 20-wide sprites overlap.
                int imgDigit10W = 20, imgDigit10H = 28, imgDigit10X = 407 , imgDigit10Y = CmdPos[i].y - 7;
                UILayoutSprite campaignNo_10 = new UILayoutSprite(layer, stillImgs[1],
                    imgDigit10X + imgDigit10W / 2, imgDigit10Y + imgDigit10H / 2, imgDigit10W, imgDigit10H);
                GameObject campaignImgNoSecond = UIManager.Instance.CreateSprite(campaignNo_10);
                UIManager.RelateParentChild(m_ObjCmd[i], campaignImgNoSecond);

                int imgDigit1W = 20, imgDigit1H = 28, imgDigit1X = 411 + 8, imgDigit1Y = CmdPos[i].y - 7;
                UILayoutSprite campaignNo_1 = new UILayoutSprite(layer, stillImgs[2],
                    imgDigit1X + imgDigit1W / 2, imgDigit1Y + imgDigit1H / 2, imgDigit1W, imgDigit1H);
                GameObject campaignImgNoLast = UIManager.Instance.CreateSprite(campaignNo_1);
                UIManager.RelateParentChild(m_ObjCmd[i], campaignImgNoLast);
            }
        }

        // ボタンのアイコン
        int iconX = -198;
        // Icons are created as children of each button, 100x100, at local offset (-198,0), which
        // puts them left of the label.
        int iconY = 0;
        int iconW = 100;
        int iconH = 100;

        for (int i = 0; i < (int)E_MITAMA_CMD.COUNT; i++)
        {
            // The {0:00} format pads the index to two digits, so button 5 uses "mtm_mrk_menu_05".
            string imgNm = string.Format("mtm_mrk_menu_{0:00}", i);
            UILayoutSprite icon = new UILayoutSprite(layer, imgNm, iconX, iconY, iconW, iconH);
            UIManager.Instance.CreateSprite(icon, m_ObjCmd[i]);
        }

        // ボタンのメッセージ
        string[] texts = new string[(int)E_MITAMA_CMD.COUNT] {
    	SysMsgManager.GetMsg( E_SYS_MSG.CMD_MITAMA_HENSEI	  ),
    	SysMsgManager.GetMsg( E_SYS_MSG.CMD_MITAMA_KYOUKAGOUSEI  ),
    	SysMsgManager.GetMsg( E_SYS_MSG.CMD_MITAMA_SHINKAGOUSEI  ),
    	SysMsgManager.GetMsg( E_SYS_MSG.CMD_MITAMA_HAKUNIKOUKAN  ),
        SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_MITAMAJITEN),
        SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_MITAMAUP),
        };

        // The texts array follows the enum order, so texts[i] labels button i.
        for (int i = 0; i < (int)E_MITAMA_CMD.COUNT; i++)
        {
            string text = texts[i];

            // Index COUNT-1 is LIMIT_UP. Its title moves up 14, and a size 18 capacity label sits
            // 14 below the centre.
            if (i == (int)E_MITAMA_CMD.COUNT-1)
            {
                // 上限拡張btnには所持数と上限数を表示
                UILayoutLabel textLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, text, 28, 0, -14);
                UIManager.Instance.CreateLabel(textLabel, m_ObjCmd[i]);

                // The message template is filled with the owned mitama count and the player's
                // mitama limit; UpdatePossessLabel repeats this same formatting each frame.
                string strMaxNumOfMitama = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_UP_NOW_CAPACITY)
                                                         ,DataManager.GetVMitama().NUM
                                                         ,DataManager.GetVPlayer().MitamaLimit );

                UILayoutLabel maxNumOfMitama = new UILayoutLabel(UILayer.LAYER_MIDDLE, strMaxNumOfMitama, 18, 0, 14 );
                GameObject objDispPossessNum = UIManager.Instance.CreateLabel(maxNumOfMitama, m_ObjCmd[i]);
                // The label is stored so OnUpdate and CallbackFuncBoxExtend can refresh the counts
                // without rebuilding the button.
                possesNumLabel = objDispPossessNum.GetComponent<UILabel>();

            }
            else
            {

                UILayoutLabel textLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, text, 28, 0, 0);
                UIManager.Instance.CreateLabel(textLabel, m_ObjCmd[i]);
            }
        }

        // Reuses an existing SceneTenkoManager on this GameObject, otherwise adds one, and
        // initialises it at (478,235).
        tenkoMgr = this.gameObject.GetComponent<SceneTenkoManager>();
        if (tenkoMgr == null) {
            tenkoMgr = this.gameObject.AddComponent<SceneTenkoManager>();
        }
        tenkoMgr.Init(478, 235);


        int x = 62;
        int y = 155;
        // Sliced window with a top-left pivot at (62,155), 368 wide and 72 tall, parented under
        // the root.
        int width = (354 + 14),height = 72;

        UILayoutSprite layoutSerihuWindow = new UILayoutSprite(
            UILayer.LAYER_MIDDLE, "com_prt_tenko_message", x, y, width, height, true);
        layoutSerihuWindow.uiPivot = UIWidget.Pivot.TopLeft;
        tenkoSerihuObj = UIManager.Instance.CreateSprite(layoutSerihuWindow, null, UISprite.Type.Sliced);

        UIManager.RelateParentChild(m_objCmdRoot,tenkoSerihuObj, false);

        //テロップメッセージ
        int msgX = 96;
        // Left-pivoted line at (96,191), size 20, coloured black and placed inside the tenko
        // window.
        int msgY = 191;
        string msgSerihu = SysMsgManager.GetMsg( E_SYS_MSG.MENU_TENKO_MITAMA );
        UILayoutLabel layoutMsg = new UILayoutLabel(UILayer.LAYER_MIDDLE, msgSerihu, 20,msgX,msgY);
        layoutMsg.uiPivot = UIWidget.Pivot.Left;
        GameObject serihuMsg = UIManager.Instance.CreateLabel(layoutMsg);

        //黒でカラー指定
        UILabel labelComp = serihuMsg.GetComponent<UILabel>();
        labelComp.color = UIManager.Instance.defaultBlack;


        UIManager.RelateParentChild( tenkoSerihuObj , serihuMsg, false);

        // The shared list is fetched only once and given the still atlases that CreateAtlas
        // loaded.
        if ( _mitamaList == null ) {
            _mitamaList = UIManager.Instance.mitamaList;
			_mitamaList.SetMitamaAtlas( this.mitamaAtlas );
		}


        //ソートメニューを追加
        string sortMsg = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_MES );
        // The sort menu is added in the front layer, so it draws over the rear-layer buttons and
        // background.
        _mitamaSortMenu = this.gameObject.AddComponent<MitamaSortMenu>();
        _mitamaSortMenu.OnCreate(sortMsg,UILayer.LAYER_FRONT);

	}

    //----------
	// @brief	破棄
	//----------
	private void DestroyAll()
	{
        // Destroys each created button and the tenko objects; the root GameObject itself is left
        // alone.
        for (int i = 0; i < (int)E_MITAMA_CMD.COUNT; i++)
        {
            if( m_ObjCmd[i] != null )
            {
                GameObject.Destroy(m_ObjCmd[i]);
            }
        }


        if( tenkoMgr != null )
        {
            tenkoMgr.DestroyObject();
        }



	}

	//----------
	// @brief	毎フレーム更新
	//----------
	public void OnUpdate()
	{
		// Only INVALID is handled. When CurrentState still holds a command, the return runs in two
		// phases. While the screen is blacked out, each frame calls FadeIn, shows the root and
		// tenko and checks the manual tutorial. Once the blackout and the fade have ended, event
		// notification is re-enabled and CurrentState becomes INVALID, which stops this branch.
		switch( m_eNextState )
		{
		case E_MITAMA_CMD.INVALID:
            if(m_eCurrentState == m_eNextState)
            {
                break;
            }
            else
            {
                if (UIManager.Instance.IsBlackOut() == false)
                {
                    if (UIManager.Instance.IsFading() == false)
                    {
                        // 上位コマンド
					    UIManager.SetEventNotification( true );
                        m_eCurrentState = E_MITAMA_CMD.INVALID;	
                    }

                }
                else
                {
                    UIManager.Instance.FadeIn();
                    m_objCmdRoot.SetActive(true);

                    if (this.tenkoMgr != null)
                    {
                        this.tenkoMgr.SetActive(true);
                        this.tenkoSerihuObj.SetActive(true);
                    }

                    //マニュアルチュートリアルのチェック
                    CheckManualTutorial();
                }
            }
			break;
		}

        //暗転したら子コマンドへ遷移
        if (m_eNextState != E_MITAMA_CMD.INVALID && m_eNextState != m_eCurrentState)
        {
            if ( UIManager.Instance.IsBlackOut() == true )
            {
                switch (m_eNextState)
                {
                case E_MITAMA_CMD.FORMATION:
                    ChangeChildCommandFormation();
                    break;

                case E_MITAMA_CMD.REINFORCEMENT:
                    ChangeChildCommandStrength();
                    break;

                case E_MITAMA_CMD.EVOLUTION:
                    ChangeChildCommandEvolution();
                    break;

                case E_MITAMA_CMD.REALIZATION:
                    ChangeChildCommandDisposal();
                    break;

                case E_MITAMA_CMD.COLLECTION:
                    ChangeChildCommandDictionary();
                    break;

                // No value here has a child, so the code just fades back in. MitamaCmd_5 sets both
                // states to LIMIT_UP, so that path never reaches this block.
                default:
                    UIManager.Instance.FadeIn();
                    break;
                };
            }
        }

        // Polled every frame while the purchase menu, opened from the shortage dialog, is up.
        if(m_eCurrentState == E_MITAMA_CMD.LIMIT_UP && extendBoxState == EXTEND_BOX.PURCHASE_HOUGYOKU)
        {
            //御霊拡張BOX
            if(UIManager.Instance.IsActivePurchaseMenu() == false)
            {
                //宝玉購入メニューが閉じられた

                //宝玉を持っているかどうか
                if (DataManager.GetVPlayer().Hougyoku > 0)
                {
                    UIManager.Instance.CreateIncreasePossessMitama(CallbackFuncBoxExtend);
                    extendBoxState = EXTEND_BOX.NORMAL;
                }
                else
                {
                    extendBoxState = EXTEND_BOX.INVALID;
                    m_eNextState = E_MITAMA_CMD.INVALID;

                    if (this.tenkoMgr != null)
                    {
                        this.tenkoMgr.SetActive(true);
                        this.tenkoSerihuObj.SetActive(true);
                    }

                }
            }
        }


        // Runs each frame while these conditions hold, so the formation tutorial can be picked up
        // after an event ends.
        if (TutorialManager.IsTutorial() == true &&
            EventManager.IsDestroy() == true)
        {
            //イベント再生が終わって、チュートリアルが続いていた場合
            CheckAutoTutorial();
        }



        // Both run every frame: the capacity button turns grey at the cap, and the counts stay
        // current after purchases or child commands.
        UpdateButtonEnable();
        UpdatePossessLabel();


        //チュートリアルを始めるまで少し待ち
        if( isRequestTutorialStart == true &&
            ResourceManager.Instance.IsBusy() == false )
        {
            // The flag is cleared before the call, so a tutorial is started only once per request.
            isRequestTutorialStart = false;
            this.StartTutorial();
        }

    }


    //----------
    // @brief   チュートリアル開始
    //----------
    private void StartTutorial()
    {
        // The checks run in this order and only the first current tutorial is started.
        if ( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_INTRO) )
        {
            TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_EV_INTRO);
        }
        else if ( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_KYOUKA) )
        {
            TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_SEL_KYOUKA);
        }
        else if ( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_FORMATION) )
        {
            TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_SEL_FORMATION);
        }
    }

	//----------
	// @brief	御霊フォーメーション配置のイベント発生
	//----------
	public void MitamaCmd_0()
    {
        // Hides the menu and begins the fade; the formation child is attached later by OnUpdate.
        PrepareChildCommand(E_MITAMA_CMD.FORMATION);
    }
    //----------
    //	御霊フォーメーション配置に遷移
    //----------
    private void ChangeChildCommandFormation()
    {
        // A new MitamaSelectFomation component is added each time, whereas the strength command
        // reuses an existing one.
        MitamaSelectFomation msf = this.gameObject.AddComponent<MitamaSelectFomation>();
        msf.Init();
    	m_eCurrentState = E_MITAMA_CMD.FORMATION;
        
    }


	//----------
	// @brief	強化コマンドのイベント発生
	//----------
	public void MitamaCmd_1()
	{
        PrepareChildCommand(E_MITAMA_CMD.REINFORCEMENT);
    }
    //----------
    //	強化コマンドに遷移
    //----------
    private void ChangeChildCommandStrength()
	{
        // Reuses an existing MitamaStrength on this GameObject if one is there; either way Init
        // runs again.
        MitamaStrength mitamaStrength = this.gameObject.GetComponent<MitamaStrength>();
        if (mitamaStrength == null) {
            mitamaStrength = this.gameObject.AddComponent<MitamaStrength>();
        }

        mitamaStrength.Init();
		m_eCurrentState = E_MITAMA_CMD.REINFORCEMENT;
	}


    //----------
    // @brief	進化コマンドのイベント発生
    //----------
    public void MitamaCmd_2()
    {
        PrepareChildCommand(E_MITAMA_CMD.EVOLUTION);
    }
    //----------
    //	進化コマンドに遷移
    //----------
    private void ChangeChildCommandEvolution()
    {
        // Evolution, sell and dictionary each add a new component and Init it, then mark their
        // command current.
        MitamaEvolution Evostate = this.gameObject.AddComponent<MitamaEvolution>();
        Evostate.Init();
        m_eCurrentState = E_MITAMA_CMD.EVOLUTION;
    }
	//----------
	// @brief	売却コマンドのイベント発生
	//----------
	public void MitamaCmd_3()
	{
        PrepareChildCommand(E_MITAMA_CMD.REALIZATION);
    }
    //----------
    //	売却コマンドに遷移
    //----------
    private void ChangeChildCommandDisposal()
    {
        MitamaSell MitamaDisposalCommand = this.gameObject.AddComponent<MitamaSell>();
        MitamaDisposalCommand.Init();
        m_eCurrentState = E_MITAMA_CMD.REALIZATION;
        
    }
	//----------
	// @brief	図鑑コマンドのイベント発生
	//----------
	public void MitamaCmd_4()
	{
        PrepareChildCommand(E_MITAMA_CMD.COLLECTION);
    }
    //----------
    //	図鑑コマンドに遷移
    //----------
    private void ChangeChildCommandDictionary()
    {
        MitamaDictionary MitamaDictionaryCommand = this.gameObject.AddComponent<MitamaDictionary>();
        MitamaDictionaryCommand.Init();
        m_eCurrentState = E_MITAMA_CMD.COLLECTION;

    }

    //----------
    // @brief    子メニュー前準備
    //----------
    private void PrepareChildCommand(E_MITAMA_CMD cmd)
    {
        // The arrow is hidden, the screen fades out and event notification is turned off. The root
        // and tenko are then hidden and NextState is set, and OnUpdate waits for the blackout
        // before the child is created.
        if (this.tutorialArrow != null)
        {
            this.tutorialArrow.SetEnable(false);
        }

        UIManager.Instance.FadeOut();
        UIManager.SetEventNotification(false);
        m_objCmdRoot.SetActive(false);


        if (this.tenkoMgr != null)
        {
            this.tenkoMgr.SetActive(false);
            this.tenkoSerihuObj.SetActive(false);
        }

        m_eNextState = cmd;
    }

	//----------
	// @brief	コールバック関数
	//----------
	private void CallbackFunc( ConfirmDialog.E_BTN btn )
	{
        // Clearing both states leaves OnUpdate with no transition and no return phase to run.
        m_eCurrentState	= E_MITAMA_CMD.INVALID;
		m_eNextState 	= E_MITAMA_CMD.INVALID;		
	}
    //----------
    //	御霊制限数を上回っているかのチェック
    //----------
    private bool CheckBoxLimit() {
        // Returns true once the player's limit is at or above the cap; for example, a cap of 500
        // with a limit of 500 counts as full.
        AdjustParam param = DataManager.Instance.adjust_param;
        int max = param.GetValue( E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI );
        int now = DataManager.GetVPlayer().MitamaLimit;

        if (now >= max)
        {
            return true;
        }

        return false;

    }

    private void UpdateButtonEnable()
    {
        // At the cap, the first UISprite found under the LIMIT_UP button turns grey; this method
        // never sets it back to white.
        if( CheckBoxLimit() )
        {
            if (m_ObjCmd != null && m_ObjCmd[(int)E_MITAMA_CMD.LIMIT_UP] != null)
            {
                UISprite sprite = m_ObjCmd[(int)E_MITAMA_CMD.LIMIT_UP].GetComponentInChildren<UISprite>();
                if (sprite != null)
                {
                    sprite.color = Color.gray;
                }
            }
        }
    }

    //----------
    // @brief    コマンドメニュー御霊BOX拡張
    //----------
    public void MitamaCmd_5()
    {

        // This path has no fade. The dialogs open over the menu, and only the tenko window is
        // hidden while they are up.
        if( this.tenkoMgr != null )
        {
            this.tenkoMgr.SetActive(false);
            this.tenkoSerihuObj.SetActive(false);
        }

        //御霊限界数に達しているかどうか
        if( CheckBoxLimit() )
        {
            //キャンセルを押したときは親メニュー扱いになる
            extendBoxState = EXTEND_BOX.DISABLE_EXTEND;
            // At the cap, only an attention dialog is shown, and its callback resets every state.
            string sSetMsg = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_ATTENTION);
            UIManager.Instance.CreateConfirmDialog(sSetMsg, CallbackFuncDisabelBoxExtend);
        }
        else
        {
            //宝玉は足りているかどうか
            if(DataManager.GetVPlayer().Hougyoku == 0)
            {
                extendBoxState = EXTEND_BOX.SHORTAGE_HOUGYOKU;

                string strMessage = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SYOJIJYOUGEN_HOUGYOKUFUSOKU);
                UIManager.Instance.CreateYesNoDialog(strMessage, SelectedYesNoBoxExtend, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
            }
            else
            {
                UIManager.Instance.CreateIncreasePossessMitama(CallbackFuncBoxExtend);
                extendBoxState = EXTEND_BOX.NORMAL;
            }
        }

        // Setting both states to LIMIT_UP keeps OnUpdate's transition and return branches idle
        // while the dialogs are open.
        m_eCurrentState = E_MITAMA_CMD.LIMIT_UP;
        m_eNextState = E_MITAMA_CMD.LIMIT_UP;
    }

    private void SelectedYesNoBoxExtend(bool isYes)
    {
        // A yes opens the purchase menu, and OnUpdate polls for it to close. A no resets
        // everything and shows the tenko window again.
        if(isYes)
        {
            extendBoxState = EXTEND_BOX.PURCHASE_HOUGYOKU;
            UIManager.Instance.CreatePurchaseMenu(ClickedPurchaseBtn, null);
            
        }
        else
        {
            m_eCurrentState = E_MITAMA_CMD.INVALID;
            m_eNextState = E_MITAMA_CMD.INVALID;
            extendBoxState = EXTEND_BOX.INVALID;

            //シーン天幕が残っていたら再表示
            if (this.tenkoMgr != null)
            {
                this.tenkoMgr.SetActive(true);
                this.tenkoSerihuObj.SetActive(true);
            }
        }
    }

    private void ClickedPurchaseBtn()
    {

    }


    /// <summary>
    /// Called by the extension dialog; it resets all three states. The capacity label is refreshed
    /// only inside the tenko branch, and OnUpdate refreshes it on the next frame anyway.
    /// </summary>
    private void CallbackFuncBoxExtend()
    {
        m_eCurrentState = E_MITAMA_CMD.INVALID;
        m_eNextState = E_MITAMA_CMD.INVALID;
        extendBoxState = EXTEND_BOX.INVALID;

        //シーン天幕が残っていたら再表示
        if (this.tenkoMgr != null)
        {
            this.tenkoMgr.SetActive(true);
            this.tenkoSerihuObj.SetActive(true);

            this.UpdatePossessLabel();
        }
    }

    /// <summary>
    /// possesNumLabel must already have been created by InitLayout; this rebuilds the text from the
    /// current owned count and limit.
    /// </summary>
    private void UpdatePossessLabel()
    {
        possesNumLabel.text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_UP_NOW_CAPACITY)
                                                         , DataManager.GetVMitama().NUM
                                                         , DataManager.GetVPlayer().MitamaLimit);
    }

    /// <summary>
    /// Closing the attention dialog returns straight to the top menu with no fade.
    /// </summary>
    private void CallbackFuncDisabelBoxExtend(ConfirmDialog.E_BTN btn)
    {
        m_eCurrentState = E_MITAMA_CMD.INVALID;
        m_eNextState = E_MITAMA_CMD.INVALID;
        extendBoxState = EXTEND_BOX.INVALID;
    }

	/// <summary>
	/// Adds a UIEffect that plays the two mitama background effect keys from the additive atlas
	/// that goes with the scene atlas.
	/// </summary>
	private void CreateBGEffect()
	{
        UIEffect uiEffect = this.gameObject.AddComponent<UIEffect>();

		UIAtlas effAtlas = AtlasManager.Instance.GetAdditiveAtlas( UIManager.Instance.UISceneAtlas );	
			
        string[] uiEffectKeys = new string[2];
        uiEffectKeys[0] = "bg_mtm_eff1_0000";
        uiEffectKeys[1] = "bg_mtm_eff2_0000";

        uiEffect.StartUIEffect(UIEffect.E_SCENE_TYPE.MITAMA , effAtlas , uiEffectKeys );
 	}

   /// <summary>
   /// Destroying the root also removes the command buttons and the tenko window parented under it;
   /// the tenko manager is destroyed separately first.
   /// </summary>
   void OnDestroy()
    {
        if( tenkoMgr != null )
        {
            tenkoMgr.DestroyObject();
        }

        GameObject.Destroy(m_objCmdRoot);

        //これで破棄時に表示も消してしまう
        if(_mitamaList != null)
        {
            _mitamaList.SetInvalidList();
        }
    }
};

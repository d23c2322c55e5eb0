/*
 * Builds and drives a ranking screen: one row for the local player plus one per entry in the
 * training play data, all parented under a single root object. There are two modes. Calling
 * SetEntryList before CreateLayout gives an unsorted entry list with placeholder portraits, names
 * and levels. Otherwise the screen shows sorted training results with percentages, answer times,
 * defeat counts and rank badges, and a RankingResultAnimation plays. CreateLayout must run first,
 * because every later step reads the root object and orderList it creates. Update then handles
 * deferred portrait loading, the entry-mode slide-in, and the teardown and callback once the Next
 * button's fade reaches blackout.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowRanking : MonoBehaviour {

    /// <summary>
    /// Callback signature invoked once from Update, after the Next button's fade-out has reached
    /// blackout and the root object has been destroyed.
    /// </summary>
    public delegate void FinishShowRankingCallbackFunc();
    private FinishShowRankingCallbackFunc callbackFunc;
    public void SetFinishShowRankingCallbackFunc(FinishShowRankingCallbackFunc func){
        callbackFunc = func;
    }


    /// <summary>
    /// One ranking row. registerIdx records insertion order (0 for the local player, then 1, 2, ...
    /// for play data entries) and is the final tie-breaker when sorting.
    /// </summary>
    private class OrderList {
        private int defeatNum;
        private int answerTime;
        private int correctParcentage;
        private bool isPlayer;
        private int registerIdx;
        private int mitamaID;
        private string userName = string.Empty;
        public OrderList(int _defeatNum, int _answerTime, int _correctParcentage, bool _isPlayer, int _registerIdx, string _userName, int _mitamaID) {
            defeatNum = _defeatNum;
            answerTime = _answerTime;
            correctParcentage = _correctParcentage;
            isPlayer = _isPlayer;
            registerIdx = _registerIdx;
            userName = _userName;
            mitamaID = _mitamaID;
        } //OrderList();
        public int DefeatNum {get{return defeatNum;}}
        public int AnswerTime {get{return answerTime;}}
        public int CorrectParcentage {get{return correctParcentage;}}
        public bool IsPlayer {get{return isPlayer;}}
        public int RegisterIdx {get{return registerIdx;}}
        public string UserName { get { return userName; } }
        public int MitamaID { get { return mitamaID; } }
    };

    /// <summary>
    /// Parent of every widget this class creates, so one Destroy in Update removes the whole
    /// screen.
    /// </summary>
    private GameObject rootObj;
    private List<OrderList> orderList;

    private RankingResultAnimation resAnim;
    /// <summary>
    /// Chooses entry-list mode. It only takes effect if set before CreateLayout, because layout,
    /// sorting and animation all branch on it there.
    /// </summary>
    private bool isEntryList = false;
    public void SetEntryList() { isEntryList = true; }
    /// <summary>
    /// Allocated only in entry mode. Its indices match orderList because that list is left unsorted
    /// in entry mode, which UpdateLayoutImpl relies on.
    /// </summary>
    private List<UISprite> mitamaStill;

    /// <summary>
    /// Set by UpdateLayout; Update consumes it once the atlas load queue is empty.
    /// </summary>
    private bool isUpdateGoastList = false;

    // Use this for initialization
    public void Initialize () {
	}


    /// <summary>
    /// Creates rootObj first, because CreateTitleObj attaches it to the UI hierarchy.
    /// CreateOrderList must fill orderList before CreateListObj reads it to lay out the rows.
    /// </summary>
    public void CreateLayout(){
        orderList = new List<OrderList>();

        rootObj = new GameObject("ShowRankingRoot");  
        
        if(isEntryList) {
            mitamaStill = new List<UISprite>();
        }
        
        CreateTitleObj();
        CreateRankObj();
        CreateOrderList ();
        CreateNextBtn ();
        CreateListObj();

        // Result mode only: the animation component is driven manually from Update and reports
        // back through FinishRankingResultAnime.
        if(!isEntryList) {
            resAnim = this.gameObject.AddComponent<RankingResultAnimation>();
            resAnim.SetFinishRankingResultAnimation(FinishRankingResultAnime);
            // The player's stored training order is passed to the animation as an int.
            resAnim.StartRankingAnimation((int)DeckManager.Instance.trainingData.order);            
        }
        // Clears any pending teardown so an earlier Next press cannot destroy the new layout.
        isPrepareNextState = false;
    }
    /// <summary>
    /// Vertical offset added to every widget's y and to the root's start position; it is
    /// ImageHeight + 100 when the component is created. FinishRankingResultAnime later moves the
    /// root to screen (0, 0).
    /// </summary>
    private int initPosY = UIManager.Instance.ImageHeight + 100;


    public void OnFinalize () {
    }

    /// <summary>
    /// Shows the rank sprite of the training rank that the current quest belongs to, looked up
    /// through the training job table.
    /// </summary>
    private void CreateRankObj () {
        int questID = DeckManager.Instance.questID;
        int rankID = DataManager.GetArrayTrainingJob().GetBelongTrainingRankID(questID);
        const int POS_X = 227;
        int posY = 23 + initPosY;
        GameObject obj = TrainingUtil.CreateRankSprite(UILayer.LAYER_MIDDLE, (TrainingRank)rankID, POS_X, posY);
        UIManager.RelateParentChild(rootObj, obj);
    }

    /// <summary>
    /// Title caption at a mode-specific position and texture. Besides drawing, it gives rootObj the
    /// same parent as the sprite, places it at the initPosY screen offset, and then moves the
    /// sprite under it.
    /// </summary>
    private void CreateTitleObj () {

        int posX = isEntryList ? 172:161;
        int posY = (isEntryList ? 53:41) + initPosY;
        UILayoutSprite spr = new UILayoutSprite(UILayer.LAYER_MIDDLE, isEntryList ? "tra_caption_reward_00":"com_caption_reward_01", posX, posY, isEntryList?false:true);
        spr.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = UIManager.Instance.CreateSprite(spr);

        // Without this reparenting rootObj would stay a loose scene object, and the later
        // RelateParentChild calls would hang the rows off something outside the UI hierarchy.
        rootObj.transform.parent = obj.transform.parent;
        rootObj.transform.localPosition = UIManager.ScreenToWorldPoint(0, initPosY);
        rootObj.transform.localScale = Vector3.one;
        obj.transform.parent = rootObj.transform;


    }

    /// <summary>
    /// Next button. The button targets this.gameObject with the method name string "ClikedNextBtn",
    /// so renaming that method breaks the click.
    /// </summary>
    private void CreateNextBtn() {

        const int POS_X = 270;
        int posY = 925 + initPosY;

        const int WIDTH = 156;
        const int HEIGHT = 64;
        GameObject obj = null;
        UILayoutButton btn = new UILayoutButton (UILayer.LAYER_MIDDLE, "com_btn_ys_00", this.gameObject, "ClikedNextBtn", POS_X, posY, WIDTH, HEIGHT, E_SE.CMN_CHOICE);
        btn.uiAtlas = UIManager.Instance.UICommonAtlas;

        obj = UIManager.Instance.CreateButton (btn);
        
        UIManager.RelateParentChild(rootObj, obj);

        // Caption text from the system message table, made a child of the button so it moves and
        // is destroyed with it.
        UILayoutLabel label = new UILayoutLabel (UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg (E_SYS_MSG.SYUREN_NEXT_BTN), 28, POS_X, posY, UILabelEffect.OUTLINE, Color.black);
        GameObject labelObj = UIManager.Instance.CreateLabel (label);
        UILabel uLabel = labelObj.GetComponent<UILabel> ();
        uLabel.color = Color.white;
        
        UIManager.RelateParentChild(obj, labelObj);
        
    }

    /// <summary>
    /// Lays out one row per orderList entry, 99 pixels apart. For example, row 2's background top
    /// is 107 + 99 * 2 + initPosY = 305 + initPosY. Every other widget in a row uses the same stepY
    /// * i term with its own base offset.
    /// </summary>
    private void CreateListObj() {

        int stepY = 99;

        for (int i = 0; i < orderList.Count; i++) {

            //リストを生成
            int LIST_POS_X = 62;
            int listPosY = 107 + stepY * i + initPosY;
            int WIDTH = 443;
            int HEIGHT = 96;
            // The local player's row uses a different background texture from the other rows.
            string listTexName = (orderList[i].IsPlayer ? "com_win_runking_01" : "com_win_runking_00");
            UILayoutSprite listSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, listTexName, LIST_POS_X, listPosY, WIDTH, HEIGHT, true);
            listSprite.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject listObj = UIManager.Instance.CreateSprite(listSprite, null, UISprite.Type.Sliced);
            UIManager.RelateParentChild(rootObj, listObj);
            
            //プレイヤー名の帯を生成
            int FRIEND_BASE_POS_X = 80;
            int friendBasePosY = 117 + stepY * i + initPosY;
            int friendBaseWidth = 407;
            int friendBaseHeight = 30;

            UILayoutSprite friendBase = new UILayoutSprite (UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", FRIEND_BASE_POS_X, friendBasePosY, friendBaseWidth, friendBaseHeight, true);
            friendBase.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject friendBaseObj = UIManager.Instance.CreateSprite (friendBase, null, UISprite.Type.Sliced);
            
            UIManager.RelateParentChild (rootObj, friendBaseObj);

            //下地
            CreateBase( i, stepY );

            // Percentage, answer time and defeat count widgets exist only in result mode.
            if( !isEntryList ) {
                //各パーセンテージとかアンサータイム
                CreateCorrectRatioAndTime( i, stepY );

                //パーセンテージ
                int PARCENT_POS_X = 343;
                int parcentPosY = 160 + stepY * i + initPosY;
                // Right-pivoted at x 343 so the number plus the percent suffix ends flush,
                // whatever the digit count.
                UILayoutLabel parcentLabel = new UILayoutLabel (UILayer.LAYER_MIDDLE, orderList[i].CorrectParcentage.ToString()+SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_PARCENT), 18, PARCENT_POS_X, parcentPosY);
                parcentLabel.uiPivot = UIWidget.Pivot.Right;
                GameObject parcentObj = UIManager.Instance.CreateLabel(parcentLabel);
                UILabel parcentuLabel = parcentObj.GetComponent<UILabel> ();
                parcentuLabel.color = Color.white;
                UIManager.RelateParentChild(rootObj, parcentObj);

                //アンサータイム
                int ANSWER_POS_X = 343;
                int answerPosY = 182 + stepY * i + initPosY;
                // AnswerTime is shown divided by 100 as a float. For example, 1234 becomes "12.34"
                // followed by the seconds suffix.
                UILayoutLabel answerLabel = new UILayoutLabel (UILayer.LAYER_MIDDLE, (((float)orderList[i].AnswerTime) / 100).ToString()+SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_SECOND), 18, ANSWER_POS_X, answerPosY);
                answerLabel.uiPivot = UIWidget.Pivot.Right;
                GameObject ansewrObj = UIManager.Instance.CreateLabel(answerLabel);
                UILabel answeruLabel = ansewrObj.GetComponent<UILabel> ();
                answeruLabel.color = Color.white;
                UIManager.RelateParentChild(rootObj, ansewrObj);

                //撃破数
                const int DEFEAT_BG_POS_X = 401;
                int defeatBgPosY = 117 + stepY * i + initPosY;
                UILayoutSprite defeatBg = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_gekihabase", DEFEAT_BG_POS_X, defeatBgPosY, true);
                defeatBg.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject defeatBgObj = UIManager.Instance.CreateSprite(defeatBg);
                UIManager.RelateParentChild(rootObj, defeatBgObj);

                //撃破数小テキストバック
                const int DEFET_TO_POS_X = 471;
                int defeatTOPosY = 169 + stepY * i + initPosY;
                UILayoutSprite defeatTOText = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_num_01_tou", DEFET_TO_POS_X, defeatTOPosY, true);
                defeatTOText.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject defeatTOTextObj = UIManager.Instance.CreateSprite(defeatTOText);
                UIManager.RelateParentChild(rootObj, defeatTOTextObj);

                // The defeat digits sit 15 pixels below the top of their background plate.
                int defeatNumSprPosy = 132 + stepY * i + initPosY;
                CreateDefeatNumSpr(i, defeatNumSprPosy);
            }

            //モンジュラ
            int mitamaPosX = 76;
            int mitamaPosY = 115 + stepY * i + initPosY;
            int mitamaWidth = 94;
            int mitamaHeight = 94;
            // Entry mode shows the common "fadeMask" sprite as a placeholder; UpdateLayoutImpl
            // later swaps in the real portrait atlas and sprite.
            string spriteName = isEntryList ? "fadeMask" : MitamaUtil.GetMitama_S_FileName(orderList[i].MitamaID);
            UILayoutSprite mitamaSpr = new UILayoutSprite(UILayer.LAYER_MIDDLE, spriteName, mitamaPosX, mitamaPosY, mitamaWidth, mitamaHeight, false);
            mitamaSpr.uiPivot = UIWidget.Pivot.TopLeft;
            UIAtlas atlas = null;
            if(!isEntryList) {
                atlas = AtlasManager.Instance.GetMitama_S_StillAtlas(spriteName);
            } else {
                atlas = AtlasManager.Instance.GetCommonAtlas();
            }
            mitamaSpr.uiAtlas = atlas;
            GameObject mitamaObj = UIManager.Instance.CreateSprite(mitamaSpr);
            // Keeps the UISprite so UpdateLayoutImpl can replace the placeholder in place.
            if(isEntryList) mitamaStill.Add(mitamaObj.GetComponent<UISprite>());
            Vector3 mitamaScale = mitamaObj.transform.localScale;
            // Portrait and frame are both scaled to 85% so they stay aligned with each other.
            mitamaObj.transform.localScale = new Vector3(mitamaScale.x * 0.85f, mitamaScale.y * 0.85f, mitamaScale.z);
            UIManager.RelateParentChild(rootObj, mitamaObj);

            //モンジュラ枠
            int MITAMA_FRAME_X = 71;
            int mitamaFramePosY = 110 + stepY * i + initPosY;
            // The attribute frame is picked from MitamaID in both modes, so it shows even while
            // the portrait is a placeholder.
            UILayoutSprite mitamaFrame = new UILayoutSprite(UILayer.LAYER_MIDDLE, MitamaUtil.GetMitamaAttributeFrame(orderList[i].MitamaID), MITAMA_FRAME_X, mitamaFramePosY, true);
            mitamaFrame.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject mitamaFrameObj = UIManager.Instance.CreateSprite(mitamaFrame);
            Vector3 mitamaFrameScale = mitamaFrameObj.transform.localScale;
            mitamaFrameObj.transform.localScale = new Vector3(mitamaFrameScale.x * 0.85f, mitamaFrameScale.y * 0.85f, mitamaFrameScale.z);
            UIManager.RelateParentChild(rootObj, mitamaFrameObj);

            if(!isEntryList) {
                //ランク枠
                if(i <= 2) {
                    string rankFrameTexName = "com_prt_runking_frame_" + string.Format("{0:00}", i);;
                    int RANK_FRAME_X = 16;
                    int rankFramePosY = 87 + stepY * i + initPosY;
                    const int RANFK_FRAME_WIDTH = 508;
                    const int RANKF_FRAME_HEIGHT = 128;
                    UILayoutSprite rankFrame = new UILayoutSprite (UILayer.LAYER_MIDDLE, rankFrameTexName, RANK_FRAME_X, rankFramePosY, RANFK_FRAME_WIDTH, RANKF_FRAME_HEIGHT, true);
                    rankFrame.uiPivot = UIWidget.Pivot.TopLeft;
                    GameObject rankFrameObj = UIManager.Instance.CreateSprite (rankFrame, null, UISprite.Type.Sliced);
                    
                    UIManager.RelateParentChild (rootObj, rankFrameObj);
                }

                //個別背景
                if(i <= 2) {
                    // Per-place background for the same top three rows, named the same way.
                    string rankTopTexName = "com_prt_ranking_base_"+string.Format("{0:00}", i);
                    int rankTopPosX = 4;
                    int rankTopPosY = 111 + stepY * i + initPosY;
                    UILayoutSprite rankTop = new UILayoutSprite (UILayer.LAYER_MIDDLE, rankTopTexName, rankTopPosX, rankTopPosY, true);
                    rankTop.uiPivot = UIWidget.Pivot.TopLeft;
                    GameObject rankTopObj = UIManager.Instance.CreateSprite (rankTop);
                    
                    UIManager.RelateParentChild (rootObj, rankTopObj);
                }

                //順位
                string rankTexName = "com_prt_ranking_"+string.Format("{0:00}", i);
                int RANK_POS_X = 16;
                int rankPosY = 135 + stepY * i + initPosY;
                UILayoutSprite rankObj = new UILayoutSprite (UILayer.LAYER_MIDDLE, rankTexName, RANK_POS_X, rankPosY, true);
                rankObj.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject rankGameObj = UIManager.Instance.CreateSprite (rankObj);
                Vector3 rankS = rankGameObj.transform.localScale;
                rankGameObj.transform.localScale = new Vector3(rankS.x * 0.6f, rankS.y * 0.6f, rankS.z);
                UIManager.RelateParentChild (rootObj, rankGameObj);
            }

            //プレイヤー名テキスト
            int NAME_POS_X = 163;
            int namePoxY = 132 + stepY * i + initPosY;
            // Name label is left-pivoted at x 163, just right of the portrait, on the name band
            // drawn above.
            UILayoutLabel nameLabel = new UILayoutLabel (UILayer.LAYER_MIDDLE, orderList[i].UserName, 22, NAME_POS_X, namePoxY);
            nameLabel.uiPivot = UIWidget.Pivot.Left;

            GameObject nameObj = UIManager.Instance.CreateLabel (nameLabel);
            UILabel nameuLabel = nameObj.GetComponent<UILabel> ();
            nameuLabel.color = UIManager.Instance.defaultBlack;
            
            UIManager.RelateParentChild(rootObj, nameObj);


            //playerlevel
            if(isEntryList) {
                // Entry mode shows a level where result mode shows statistics.
                CreatePlayerLevel (i, stepY);    
            }
            

            
        }


    }


    /// <summary>
    /// Draws translucent white stripes (alpha 0.15) behind the text rows. Result mode draws two
    /// 188-wide stripes 22 pixels apart, one for each statistic. Entry mode draws one 112-wide
    /// stripe behind the level.
    /// </summary>
    private void CreateBase (int _index, int _stepY) {

        //帯
        const int POS_X = 159;
        int posY = 150 + _stepY * _index + initPosY;
        const int STEP_Y = 22;
        const int WIDTH = 188;
        const int ENTRY_WIDTH = 112;
        const int HEIGHT = 20;
        for( int i = 0; i < (isEntryList?1:2); i++ ) {

            UILayoutSprite baseSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", POS_X, posY + STEP_Y * i, isEntryList?ENTRY_WIDTH:WIDTH, HEIGHT, true);
            baseSprite.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject baseObj = UIManager.Instance.CreateSprite(baseSprite, null, UISprite.Type.Sliced);
            UISprite baseuSprite = baseObj.GetComponent<UISprite>();
            baseuSprite.color = Color.white;
            baseuSprite.alpha = 0.15f;
            
            UIManager.RelateParentChild(rootObj, baseObj);
        }

        
    }

    /// <summary>
    /// Captions for the two statistics, left-pivoted at x 163. Their y values (160 and 182 plus the
    /// row offset) match the value labels drawn on the same lines in CreateListObj.
    /// </summary>
    private void CreateCorrectRatioAndTime( int _index, int _stepY ) {

        const int BASE_POS_X = 163;
        int basePosY = 160 + _stepY * _index + initPosY;
        const int STEP_Y = 22;
        

        string[] textArray = {
            SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_CORRECT_PARCENT),
            SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_ANSWER_TIME)

        };
        for( int i = 0; i < textArray.Length; i++ ) {

            UILayoutLabel label = new UILayoutLabel(UILayer.LAYER_MIDDLE, textArray[i], 18, BASE_POS_X, basePosY + STEP_Y * i);
            label.uiPivot = UIWidget.Pivot.Left;
            GameObject labelObj = UIManager.Instance.CreateLabel(label);
            UILabel labelu = labelObj.GetComponent<UILabel>();
            labelu.color = Color.white;
            
            UIManager.RelateParentChild(rootObj, labelObj);
        }

        
    }

    /// <summary>
    /// Index 0 reads the local player's level; any other index reads play data entry index - 1.
    /// This matches orderList's insertion order, which holds here because entry mode never sorts.
    /// </summary>
    private void CreatePlayerLevel(int _index, int _stepY ) {
        const int BASE_POS_X = 200;
        int  POS_Y = 158 +_stepY * _index + initPosY;
        const int STEP_X = 60;
        int level = -1;
        if(_index == 0) {
            level = DataManager.GetVPlayer().PlayerLevel;
        }else{
            VTrainingPlayData playData = DataManager.GetVTrainingPlay();
            level = playData.GetData( _index-1 ).GetPlayerLevel();
        } // if

        // Displays the stored level plus one, padded to width 3. A stored 4 is shown as "  5".
        string[] lvTextArray = {
            SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS_LEVEL),
            string.Format("{0,3}",level+1)
        };
        // Caption and value are right-pivoted 60 pixels apart.
        for( int i = 0; i < lvTextArray.Length; i++ ) {
            UILayoutLabel label = new UILayoutLabel (UILayer.LAYER_MIDDLE, lvTextArray[i], 18, BASE_POS_X + STEP_X * i, POS_Y);
            label.uiPivot = UIWidget.Pivot.Right;
            GameObject labelObj = UIManager.Instance.CreateLabel (label);
            UILabel labelu = labelObj.GetComponent<UILabel>();
            labelu.color = Color.white;
            
            UIManager.RelateParentChild (rootObj, labelObj);
        }
    }

    /// <summary>
    /// Draws the defeat count with digit sprites 44 by 51. Counts of 10 or more use two sprites.
    /// For example, 27 gives "btl_prt_num_01_02" at x 407 and "btl_prt_num_01_07" at x 445. Counts
    /// below 10 use a single digit at x 421, between those two positions.
    /// </summary>
    private void CreateDefeatNumSpr(int _index, int _posY) {
        const int WIDTH = 44;
        const int HEIGHT = 51;
        if(orderList[_index].DefeatNum >= 10) {
            int D_NUM_POS_X = 407;
            string spriteName =  "btl_prt_num_01_"+string.Format("{0:00}",orderList[_index].DefeatNum/10);
            UILayoutSprite numSpr = new UILayoutSprite (UILayer.LAYER_MIDDLE, spriteName, D_NUM_POS_X, _posY, WIDTH, HEIGHT, false);
            numSpr.uiPivot = UIWidget.Pivot.TopLeft;
            UnityEngine.GameObject numObj = UIManager.Instance.CreateSprite (numSpr);
            
            UIManager.RelateParentChild (rootObj, numObj);

            const int O_NUM_POS_X = 445;
            spriteName =  "btl_prt_num_01_"+string.Format("{0:00}",orderList[_index].DefeatNum%10);
            numSpr = new UILayoutSprite (UILayer.LAYER_MIDDLE, spriteName, O_NUM_POS_X, _posY, WIDTH, HEIGHT, false);
            numSpr.uiPivot = UIWidget.Pivot.TopLeft;
            numObj = UIManager.Instance.CreateSprite (numSpr);
            
            UIManager.RelateParentChild (rootObj, numObj);


        }else{
            const int O_NUM_POS_X = 421;
            string spriteName =  "btl_prt_num_01_"+string.Format("{0:00}",orderList[_index].DefeatNum%10);
            UILayoutSprite numSpr = new UILayoutSprite (UILayer.LAYER_MIDDLE, spriteName, O_NUM_POS_X, _posY, WIDTH, HEIGHT, false);
            numSpr.uiPivot = UIWidget.Pivot.TopLeft;
            UnityEngine.GameObject numObj = UIManager.Instance.CreateSprite (numSpr);
            
            UIManager.RelateParentChild (rootObj, numObj);
        }
    }

    /// <summary>
    /// The first row is the local player, built from DeckManager's training data. Each play data
    /// entry then gets a row whose totals are summed over every question of the current quest.
    /// </summary>
    private void CreateOrderList () {

        VTrainingPlayData trainingPlay = DataManager.GetVTrainingPlay();
        int questionNum = DataManager.GetArrayTrainingJob().GetQuestionCount(DeckManager.Instance.questID);
        int index = 0;

        DeckManager.TrainingData data = DeckManager.Instance.trainingData;
        int defeatNum = data.defeatNum;
        int answerTime = data.answerTime;
        // Integer percentage, truncated. For example, 2 correct of 3 questions gives 200 / 3 = 66.
        int correctP = (100 * data.correctNum) / questionNum;
        OrderList oList = new OrderList(defeatNum, answerTime, correctP, true, index++, DataManager.GetVPlayer().Name, DataManager.GetVBattle().MemberMitamaID(0));
        orderList.Add(oList);
        
        for (int i = 0; i < trainingPlay.NUM; i++) {

            int d_nums = 0;
            int a_times = 0;
            int success_nums = 0;

            for (int j = 0; j < questionNum; j++) {
                d_nums += trainingPlay.GetDefeatCount(i, j);
                // Only the time of correctly answered questions is added to the total; wrong
                // answers add 0.
                a_times += trainingPlay.GetCorrectF(i, j) ? trainingPlay.GetQuestionTime(i, j) : 0;
                // Counts correct answers for this entry's percentage.
                success_nums = trainingPlay.GetCorrectF(i, j) ? success_nums+1 : success_nums;
            }
            int n_correctP = (100 * success_nums) / questionNum;
            
            OrderList nList = new OrderList(d_nums, a_times, n_correctP, false, index++, trainingPlay.GetPlayerName(i), trainingPlay.GetPlayerMitamaID(i));
            orderList.Add(nList);
        }

        // Rows are ranked only in result mode; entry mode keeps insertion order.
        if(!isEntryList) {
            //順位付け
            orderList.Sort( SortByDefeatNum );
        }
    }

    //撃破数が多いほうが順位が上
    private int SortByDefeatNum ( OrderList lList, OrderList rList) {
        // First key of a comparator chain: more defeats ranks higher. Each tie falls through to
        // the next key, ending at registration order.
        if( lList.DefeatNum > rList.DefeatNum ) {
            return -1;
        }else if( lList.DefeatNum < rList.DefeatNum ) {
            return 1;
        }

        return SortByParcentage( lList, rList );
    } // func 

    //解答率高いほうが順位が上
    private int SortByParcentage ( OrderList lList, OrderList rList) {
        // Second key: a higher correct percentage ranks higher.
        if( lList.CorrectParcentage > rList.CorrectParcentage ) {
            return -1;
        }else if( lList.CorrectParcentage < rList.CorrectParcentage ) {
            return 1;
        }

        return SortByAnswerTime( lList, rList );
    } // func 

    //解答にかかった合計時間が少ないほうが上
    private int SortByAnswerTime ( OrderList lList, OrderList rList ) {
        // Third key: a smaller total answer time ranks higher.
        if( lList.AnswerTime < rList.AnswerTime ) {
            return -1;
        }else if( lList.AnswerTime > rList.AnswerTime ) {
            return 1;
        }

        return SortByPlayer( lList, rList );
    } // func 

    //プレイヤーを上に
    private int SortByPlayer ( OrderList lList, OrderList rList ) {
        // Fourth key: when all statistics tie, the local player is placed above the other entries.
        if( lList.IsPlayer == true && rList.IsPlayer == false ) {
            return -1;
        }else if( lList.IsPlayer == false && rList.IsPlayer == true ) {
            return 1;
        }

        return SortByRegister( lList, rList );
    } // func 

    //先に登録されたやつが上に
    private int SortByRegister( OrderList lList, OrderList rList ) {
        // Last key: earlier insertion ranks higher. Every row has its own registerIdx, so only a
        // row compared with itself returns 0, and the final order is fully determined.
        if( lList.RegisterIdx < rList.RegisterIdx ) {
            return -1;
        }else if( lList.RegisterIdx > rList.RegisterIdx ) {
            return 1;
        }else{
            return 0;
        }
    } // func 

    /// <summary>
    /// Invoked by the Next button. It starts the fade-out, and Update finishes the teardown once
    /// the screen reports blackout.
    /// </summary>
    private void ClikedNextBtn () {
        // The third fade argument is false in entry mode and true in result mode.
        UIManager.Instance.FadeOut(-1.0f, 1.0f, isEntryList ? false : true);
        isPrepareNextState = true;
    }

    /// <summary>
    /// Slides rootObj to screen position (0, 0) over 0.3 seconds. Result mode calls it when
    /// RankingResultAnimation finishes; entry mode calls it from Update after the wait.
    /// </summary>
    public void FinishRankingResultAnime() {
        UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, 0.3f, new Vector2(0, 0));
        UIAnimeManager.Instance.RequestAnime(rootObj, param);
    }

    /// <summary>
    /// Only sets a flag; the portrait swap waits in Update until the atlas loader has no pending
    /// requests.
    /// </summary>
    public void UpdateLayout() {
        isUpdateGoastList = true;
    }

    /// <summary>
    /// Returns at once unless a ReceptionManager is on the same GameObject. It replaces each
    /// placeholder with the real small portrait atlas and sprite, matching mitamaStill and
    /// orderList by index. In entry mode it then requests the slide-in.
    /// </summary>
    private void UpdateLayoutImpl() {
        ReceptionManager receptionManager = this.gameObject.GetComponent<ReceptionManager> ();
        if (receptionManager == null) { return; }

        for(int i=0;i<orderList.Count;i++) {
            string spriteName = MitamaUtil.GetMitama_S_FileName(orderList[i].MitamaID);
            mitamaStill[i].atlas = AtlasManager.Instance.GetMitama_S_StillAtlas(spriteName);
            mitamaStill[i].spriteName = spriteName;
        }

        if(isEntryList){
            isReqSlideIn = true;
        }
    }

    /// <summary>
    /// Slide-in state: isReqSlideIn starts the frame count, waitFrame counts frames while no fade
    /// runs, and isFinishWait means the wait has ended.
    /// </summary>
    private bool isReqSlideIn = false;
    private int waitFrame = 0;
    private bool isFinishWait = false;
    /// <summary>
    /// Per-frame driver. It advances the result animation, applies deferred portraits, runs the
    /// entry-mode slide-in wait, and tears down after blackout.
    /// </summary>
    void Update() {
        if(resAnim != null) {
            resAnim.OnUpdate();
        }

        if (isUpdateGoastList && AtlasManager.Instance.IsRequestLoadEmpty()) {
            isUpdateGoastList = false;
            UpdateLayoutImpl();
        }

        // Frames are counted only while no fade is running, so the slide-in does not start during
        // the transition.
        if ( !UIManager.Instance.IsFading() && isEntryList && isReqSlideIn) {
            waitFrame ++;
        }

        if(!isFinishWait) {
            // After two counted frames the request becomes a finished wait and the counter resets.
            if(waitFrame >= 2) {
                isReqSlideIn = false;
                isFinishWait = true;
                waitFrame = 0;
            }
        }
        
        if(isFinishWait){
            // Fires the slide-in once, when the screen is not fading in entry mode, and then
            // clears both flags.
            if(!UIManager.Instance.IsFading() && isEntryList) {
                isFinishWait = false;
                isReqSlideIn = false;

                FinishRankingResultAnime();
            }
        }

        if (isPrepareNextState) {
            // Waits until the fade-out from ClikedNextBtn reaches blackout. It then destroys the
            // whole screen, notifies the owner if a callback was set, and clears the flag so this
            // runs only once.
            if (UIManager.Instance.IsBlackOut()) {
                GameObject.Destroy(rootObj);
                if(callbackFunc != null) { callbackFunc(); }
                isPrepareNextState = false;
            } 
        } 
    }

    /// <summary>
    /// Set by ClikedNextBtn and cleared by CreateLayout or after teardown.
    /// </summary>
    private bool isPrepareNextState = false;
}

/*
 * Slides in a panel listing the current job's sub-quests with a stamp per row. It then shows a
 * reward for each sub-quest first cleared in this battle, playing that row's stamp animation
 * before each reward dialog. After the last one it may show the job-wide and then the area-wide
 * completion rewards. FinishRewardDialog is the callback of every reward dialog and steps through
 * E_STATE, while dispIndex walks the cleared sub-quests and picks the reward data from
 * DataManager.GetVBattle(). When nothing is left, isFinishSubQuestState is set, and the next
 * mouse-button press seen in OnUpdate slides the panel off screen and runs the owner's callback.
 * The owner must call Create once and OnUpdate every frame; OnUpdate also drives the child reward
 * and serial-code dialogs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowSubQuestResult : MonoBehaviour
{
    /// <summary>
    /// Owner callback, run once after the panel has slid off screen.
    /// </summary>
    public delegate void FinishSubQuestResultState();

    /// <summary>
    /// Reward phases in the order they occur; the state machine does not act on NUM or INVALID.
    /// </summary>
    enum E_STATE
    {
        EACH_SUB_QUEST = 0,
        ALL_CLEAR_IN_JOB,
        ALL_CLEAR_IN_AREA,
        NUM,
        INVALID,
    }

    private FinishSubQuestResultState callbackFunc;
    private GameObject rootObj;                            // 最上部の親オブジェクト
    /// <summary>
    /// Set when the slide-in ends with at least one new clear; the next OnUpdate uses it to start
    /// the first stamp animation.
    /// </summary>
    private bool isReqClearAnime;
    /// <summary>
    /// This list and attainObjList hold entries only for sub-quests first cleared in this battle,
    /// in row order, so index n is the nth new clear, matching dispIndex.
    /// </summary>
    private List<GameObject> handObjList;                  // ハンコ（アニメーション用）
    private List<GameObject> attainObjList;                // 「達成」のイメージ
    /// <summary>
    /// The panel is built starting at x = ImageWidth, just past the right edge, and then slides in.
    /// </summary>
    private int baseInitPosX = UIManager.Instance.ImageWidth;    // Root生成初期地点
    /// <summary>
    /// Which new clear is being shown; advanced in FinishRewardDialog.
    /// </summary>
    private int dispIndex;                                 // 獲得ダイアログ表示番号
    private int clearSubQuestNum;
    private bool isAllClearInJob;
    private bool isAllClearInArea;
    /// <summary>
    /// While true, the next mouse-button press starts the slide-out.
    /// </summary>
    private bool isFinishSubQuestState;
    private E_STATE state = E_STATE.INVALID;
    private ShowReward showReward;
    private ShowSerialCode showSerialCode;

    /// <summary>
    /// Init and the lists must come before CreateSubQuest, which fills the lists and counts clears.
    /// The root then slides to (0,200) in 0.1 s and calls FinishSubQuestRootSlideIn by name.
    /// </summary>
    public void Create(FinishSubQuestResultState func = null)
    {
        callbackFunc = func;

        Init();
        handObjList = new List<GameObject>();
        attainObjList = new List<GameObject>();

        rootObj = new GameObject("SubQuestRoot");

        CreateBase();
        CreateSubQuest();

        // ベースの初期値から指定地点まで移動する
        const int CHECK_POINT_X = 0;
        const int CHECK_POINT_Y = 200;
        var movePos = UIManager.ScreenToWorldPoint(CHECK_POINT_X, CHECK_POINT_Y);
        UIAnimeRequestParamVector animeParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.1f, movePos, this, "FinishSubQuestRootSlideIn");
        UIAnimeManager.Instance.RequestAnime(rootObj, animeParam);
    }

    private void Init()
    {
        isReqClearAnime = false;
        isFinishSubQuestState = false;
        // A job or area completion bonus exists when its reward type differs from PT_START.
        isAllClearInJob = (DataManager.GetVBattle().RewardBonusJobType != PresentType.PT_START);
        isAllClearInArea = (DataManager.GetVBattle().RewardBonusAreaType != PresentType.PT_START);
        clearSubQuestNum = 0;
        dispIndex = 0;
        state = E_STATE.EACH_SUB_QUEST;
    }

    private void FinishSubQuestRootSlideIn()
    {
        // With no new clears, the panel skips straight to waiting for a tap.
        isReqClearAnime = (clearSubQuestNum > 0);
        if (clearSubQuestNum == 0)
        {
            isFinishSubQuestState = true;
        }
    }

    private void StartIconAnime()
    {
        // The animation component is added on first use and reused after that.
        SubQuestClearAnimation subQuestClearAnime = rootObj.GetComponent<SubQuestClearAnimation>();
        if (subQuestClearAnime == null)
        {
            subQuestClearAnime = rootObj.AddComponent<SubQuestClearAnimation>();
        }

        // Animates the stamp and the "achieved" mark for the current new clear, then calls
        // FinishIconAnime.
        subQuestClearAnime.StartSubQuestClearAnimation(handObjList[dispIndex], attainObjList[dispIndex], FinishIconAnime);
    }

    private void FinishIconAnime()
    {
        // The reward type at dispIndex decides whether a serial code dialog or a generic reward
        // dialog is shown.
        PresentType type = DataManager.GetVBattle().RewardBonusType(dispIndex);
        if (type == PresentType.PT_SERIAL_INFO)
        {
            // 職業名
            var jobID = DataManager.GetVBattle().JobID;
            var jobType = DataManager.GetVBattle().JobType;
            var jobName = JobSelectUtil.GetJobName(jobID, jobType);
            var strReason = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_HOUSYU00), jobName);

            uint serialInfoID = DataManager.GetVBattle().RewardBonusParam(dispIndex);
            string serialCode = DataManager.GetVBattle().RewardBonusString(dispIndex);

            DispSerialCodeDialog(serialInfoID, strReason, serialCode);
        }
        else
        {
            DispNonSerialCodeDialog();
        }
    }

    private void DispSerialCodeDialog(uint serialID, string strReason, string serialCode)
    {
        // One ShowSerialCode per root is reused for every serial reward.
        if (showSerialCode == null)
        {
            showSerialCode = rootObj.AddComponent<ShowSerialCode>();
        }

        showSerialCode.CreateUI(serialID, strReason, serialCode, FinishRewardDialog);
    }

    private void DispNonSerialCodeDialog()
    {
        // ShowReward is re-initialised each time, and SubQuestRewardIndex tells it which new
        // clear's reward to show.
        showReward = rootObj.GetComponent<ShowReward>();
        if (showReward == null)
        {
            showReward = rootObj.AddComponent<ShowReward>();
        }

        showReward.Init();
        showReward.SubQuestRewardIndex = dispIndex;
        showReward.SetFinishRewardAnimationCallbackFunc(FinishRewardDialog);
        showReward.Create(ShowReward.E_JOB_TYPE.SUB_QUEST, 1);
    }

    /// <summary>
    /// Example with 2 new clears and only a job bonus: the first call sets dispIndex to 1 and
    /// animates row 2; the next sets it to 2, which equals the count, so the job reward is shown
    /// and the state becomes ALL_CLEAR_IN_JOB; the call after that finds no area bonus and
    /// finishes.
    /// </summary>
    private void FinishRewardDialog()
    {
        switch (state)
        {
            case E_STATE.EACH_SUB_QUEST:
                dispIndex++;
                // Once every new clear has been shown, the job completion reward is next, if there
                // is one.
                if (dispIndex == clearSubQuestNum)
                {
                    if (isAllClearInJob)
                    {
                        PresentType jobType = DataManager.GetVBattle().RewardBonusJobType;
                        if (jobType == PresentType.PT_SERIAL_INFO)
                        {
                            if (showSerialCode == null)
                            {
                                showSerialCode = rootObj.AddComponent<ShowSerialCode>();
                            }

                            // 職業名
                            var jobID = DataManager.GetVBattle().JobID;
                            var jobType2 = DataManager.GetVBattle().JobType;
                            var jobName = JobSelectUtil.GetJobName(jobID, jobType2);
                            var strReason = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_ALL_HOUSYU00), jobName);
                                            
                            uint serialInfoID = DataManager.GetVBattle().RewardBonusJobParam;
                            string serialCode = DataManager.GetVBattle().RewardBonusJobString;
                            DispSerialCodeDialog(serialInfoID, strReason, serialCode);
                        }
                        else
                        {
                            if (showReward == null)
                            {
                                showReward = rootObj.AddComponent<ShowReward>();
                            }

                            showReward.Init();
                            showReward.SetFinishRewardAnimationCallbackFunc(FinishRewardDialog);
                            showReward.Create(ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB, 1);
                        }

                        // The callback from the job reward dialog is then handled in the
                        // ALL_CLEAR_IN_JOB case.
                        state = E_STATE.ALL_CLEAR_IN_JOB;
                    }
                    else
                    {
                        isFinishSubQuestState = true;
                    }
                }
                else
                {
                    StartIconAnime();
                }

                break;
            
            case E_STATE.ALL_CLEAR_IN_JOB:
                if (isAllClearInArea)
                {
                    PresentType areaType = DataManager.GetVBattle().RewardBonusAreaType;
                    if (areaType == PresentType.PT_SERIAL_INFO)
                    {
                        if (showSerialCode == null)
                        {
                            showSerialCode = rootObj.AddComponent<ShowSerialCode>();
                        }

                        // エリア名
                        var jobID = DataManager.GetVBattle().JobID;
                        var jobType = DataManager.GetVBattle().JobType;
                        // The area shown is the one the current job belongs to, named through
                        // JobSelectUtil.
                        var belongArea = JobSelectUtil.GetBelongAreaID(jobID, jobType);
                        var areaName = JobSelectUtil.GetAreaName(belongArea, jobType);
                        // Uses the same system message as the job-wide reward, with the area name
                        // inserted.
                        var strReason = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_ALL_HOUSYU00), areaName);

                        uint serialInfoID = DataManager.GetVBattle().RewardBonusAreaParam;
                        string serialCode = DataManager.GetVBattle().RewardBonusAreaString;
                        DispSerialCodeDialog(serialInfoID, strReason, serialCode);
                    }
                    else
                    {
                        if (showReward == null)
                        {
                            showReward = rootObj.AddComponent<ShowReward>();
                        }

                        showReward.Init();
                        showReward.SetFinishRewardAnimationCallbackFunc(FinishRewardDialog);
                        showReward.Create(ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA, 1);
                    }

                    // The callback from the area reward dialog then ends the sequence.
                    state = E_STATE.ALL_CLEAR_IN_AREA;
                }
                else
                {
                    isFinishSubQuestState = true;
                }
                break;

            case E_STATE.ALL_CLEAR_IN_AREA:
                isFinishSubQuestState = true;
                break;
            
            default:
                break;
        }
    }

    private void StartRootSlideOut()
    {
        const int CHECK_POINT_Y = 200;
        // Slides to x = -ImageWidth, fully off the left edge, and calls FinishRootSlideOut by
        // name.
        var movePos = UIManager.ScreenToWorldPoint(-1 * UIManager.Instance.ImageWidth, CHECK_POINT_Y);
        UIAnimeRequestParamVector animeParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.1f, movePos, this, "FinishRootSlideOut");
        UIAnimeManager.Instance.RequestAnime(rootObj, animeParam);
    }

    private void FinishRootSlideOut()
    {
        // Nulling the callback afterwards means the owner is notified only once.
        if (callbackFunc != null)
        {
            // Destroy時でShowRewardのFinish()でisEndBGMを上書きしないように事前にインスタンスを消す
            Destroy(rootObj.GetComponent<ShowReward>());
            Destroy(rootObj.GetComponent<ShowSerialCode>());
            callbackFunc();
            callbackFunc = null;
        }
    }

    private void CreateBase()
    {
        // 座標
        int basePosX = baseInitPosX;
        int basePosY = 200;
        // サイズ
        int sizeX = 540;
        int sizeY = 257;

        UILayoutSprite sprBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_gurade_base",
                                                     basePosX, basePosY,
                                                     sizeX, sizeY);
        sprBase.uiPivot = UIWidget.Pivot.TopLeft;

        GameObject objBase = UIManager.Instance.CreateSprite(sprBase);
        UISprite uiSpr = objBase.GetComponent<UISprite>();
        uiSpr.alpha = 0.75f;

        // 親の登録処理
        rootObj.transform.parent = objBase.transform.parent;
        rootObj.transform.localPosition = UIManager.ScreenToWorldPoint(baseInitPosX, basePosY);
        rootObj.transform.localScale = Vector3.one;

        objBase.transform.parent = rootObj.transform;
    }

    /// <summary>
    /// Makes one row per sub-quest, 80 px apart from y 248, so row index 2 sits at 408. Each row
    /// shows an unstamped stamp, an animated new stamp, or a stamp carried over from an earlier
    /// clear, plus its text.
    /// </summary>
    private void CreateSubQuest()
    {
        var jobID = DataManager.GetVBattle().JobID;
        var jobType = DataManager.GetVBattle().JobType;
        var subQuestNum = JobSelectUtil.GetSubQuestNum(jobID, jobType);
        var subQuestStr = JobSelectUtil.GetJobBonusExplanation(jobType, jobID);

        var battleResult = gameObject.GetComponent<BattleResultUIManager>();

        for (int i = 0; i < subQuestNum; ++i)
        {
            const int INIT_VERTICAL_POS = 248;
            const int COL_FOR_ONE = 80;

            // クリア済フラグ
            bool isClear = battleResult.IsFirstClearSubQuest(i);
            if (isClear)
            {
                clearSubQuestNum++;
            }

            // X positions add baseInitPosX because the rows are laid out at the panel's off-screen
            // start.
            int posX = 59 + baseInitPosX;    // 基準位置：左上
            int posY = INIT_VERTICAL_POS + (i * COL_FOR_ONE);
            int sizeX = 84;
            int sizeY = 72;

            if (isClear)
            {
                // ハンコ（ベースの子）
                {
                    RECTS16 rect = new RECTS16((short)posX, (short)posY, (short)sizeX, (short)sizeY);
                    CreateSprite("res_prt_hand_00", rect, rootObj);
                }
                
                // ハンコ（アニメーション用）
                {
                    RECTS16 rect = new RECTS16((short)posX, (short)posY, (short)sizeX, (short)sizeY);
                    GameObject handHit = CreateSprite("res_prt_hand_01", rect, rootObj);
                    handObjList.Add(handHit);
                    // The stamp and the mark are created inactive; StartIconAnime passes them to
                    // the clear animation.
                    handHit.SetActive(false);

                    // 「達成」マーク（最初は消しておく）
                    const int INIT_ATTAIN_X = 62;
                    const int INIT_ATTAIN_Y = 255;
                    const int INIT_ATTAIN_W = 68;
                    const int INIT_ATTAIN_H = 52;
                    var attainPosX = (short)(INIT_ATTAIN_X + baseInitPosX);
                    var attainPosY = (short)(INIT_ATTAIN_Y + (COL_FOR_ONE * i));
                    var attainSizeX = (short)INIT_ATTAIN_W;
                    var attainSizeY = (short)INIT_ATTAIN_H;
                    RECTS16 rectAttain = new RECTS16(attainPosX, attainPosY, attainSizeX, attainSizeY);
                    GameObject attain = CreateSprite("res_prt_tassei", rectAttain, rootObj);
                    attainObjList.Add(attain);
                    attain.SetActive(false);
                }
            }
            else
            {
                // Cleared in an earlier battle: shown already stamped and marked, with no
                // animation or reward.
                if (IsClearedSubQuest(i))
                {
                    // ハンコ（前編から引き継ぎ）
                    {
                        RECTS16 rect = new RECTS16((short)posX, (short)posY, (short)sizeX, (short)sizeY);
                        CreateSprite("res_prt_hand_01", rect, rootObj);

                        const int INIT_ATTAIN_X = 62;
                        const int INIT_ATTAIN_Y = 255;
                        const int INIT_ATTAIN_W = 68;
                        const int INIT_ATTAIN_H = 52;
                        var attainPosX = (short)(INIT_ATTAIN_X + baseInitPosX);
                        var attainPosY = (short)(INIT_ATTAIN_Y + (COL_FOR_ONE * i));
                        var attainSizeX = (short)INIT_ATTAIN_W;
                        var attainSizeY = (short)INIT_ATTAIN_H;
                        RECTS16 rectAttain = new RECTS16(attainPosX, attainPosY, attainSizeX, attainSizeY);
                        CreateSprite("res_prt_tassei", rectAttain, rootObj);
                    }
                }
                else
                {
                    // ハンコ（未クリア）
                    {
                        RECTS16 rect = new RECTS16((short)posX, (short)posY, (short)sizeX, (short)sizeY);
                        CreateSprite("res_prt_hand_00", rect, rootObj);
                    }
                }
            }

            const int INIT_EXPLAN_X = 45 + 59;
            int explanPosX = INIT_EXPLAN_X + baseInitPosX;
            int explanPosY = INIT_VERTICAL_POS + (i * COL_FOR_ONE);

            // subQuestStr is indexed by row, so it needs at least subQuestNum entries.
            UILayoutLabel layoutSubQuestExplan3 = new UILayoutLabel(UILayer.LAYER_MIDDLE, subQuestStr[i], 20, explanPosX, explanPosY);
            layoutSubQuestExplan3.uiPivot = UIWidget.Pivot.Left;

            GameObject objLabel = UIManager.Instance.CreateLabel(layoutSubQuestExplan3, null);
            UILabel uiLabel = objLabel.GetComponent<UILabel>();
            uiLabel.color = UIManager.Instance.defaultBlack;

            UIManager.RelateParentChild(rootObj, objLabel, false);
        }
    }

    private bool IsClearedSubQuest(int _index)
    {
        // Reads the sub-quest's clear status from before this battle.
        bool retFlag = DataManager.GetVBattle().BonusStatusBefore(_index);
        return retFlag;
    }

    /// <summary>
    /// Creates a Simple sprite on the middle layer from a rect and optionally parents it.
    /// </summary>
    private GameObject CreateSprite(string sprName, RECTS16 rect, GameObject parentObj = null)
    {
        var initInfoSubBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, sprName, rect, false);
        GameObject objSubBase = UIManager.Instance.CreateSprite(initInfoSubBase, null, UISprite.Type.Simple);

        if (parentObj != null)
        {
            UIManager.RelateParentChild(parentObj, objSubBase, false);
        }

        return objSubBase;
    }

    /// <summary>
    /// Starts a pending stamp animation, advances the child dialogs, and starts the slide-out on a
    /// mouse-button press once all rewards are done.
    /// </summary>
    public void OnUpdate()
    {
        if (isReqClearAnime == true)
        {
            StartIconAnime();
            isReqClearAnime = false;
        }

        if (showReward != null)
        {
            showReward.OnUpdate();
        }

        if (showSerialCode != null)
        {
            showSerialCode.OnUpdate();
        }

        if ((isFinishSubQuestState == true) && Input.GetMouseButtonDown(0))
        {
            isFinishSubQuestState = false;
            StartRootSlideOut();
        }
    }

    /// <summary>
    /// Destroying the root also removes the panel and everything parented under it.
    /// </summary>
    void OnDestroy()
    {
        Destroy(rootObj);
    }
}

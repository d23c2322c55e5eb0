/*
 * Builds a battle result panel and refreshes it with the current battle's figures. OnCreate places
 * every widget under animeRoot with placeholder values: a framed window, a close button, and a
 * title. It also adds caption/value rows for battle number, haku, experience, correct ratio,
 * average answer time and answer count, up to three sub-quest rows, and an eight-slot icon grid.
 * It then hides the menu and sets the state to START. Each OnUpdate call made while the state is
 * START refreshes the figures from the BattleAnnounce and BattleController components on the same
 * GameObject and opens the menu. Once the close button has moved the state to CLOSE, OnUpdate
 * returns CLOSE.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BattleObtainMitamaMenu : MenuBase
{
    /// <summary>
    /// START and NORMAL both have the value 0, so the START that OnUpdate returns by default is the
    /// same value as NORMAL; CLOSE is 1.
    /// </summary>
    public enum RETCODE
    {
        START = 0,

        //野良バトル・トレーニングバトル
        NORMAL = 0,
        CLOSE,

        MAX_RETCODE,
        INVALID_RETCODE = -1
    }
    /// <summary>
    /// Sets the size of the icon grid and of obtainMitamaSprite; UpdateObtainObject drops any
    /// obtained IDs past this count.
    /// </summary>
    private const int MaxObtainMitamaNum = 8;
    /// <summary>
    /// These five labels are kept as fields because the update methods rewrite their text; every
    /// other label stays local to OnCreate.
    /// </summary>
    private UILabel obtainHakuLabel;
    private UILabel stageLabel;
    private UILabel correctRatioLabel;
    private UILabel averageAnswerTimeLabel;
    private UILabel answerCountLabel;
    /// <summary>
    /// Set in OnCreate before the battle-number text is built, and fetched again in
    /// UpdateObtainObject.
    /// </summary>
    private BattleController btlCtrl;

    /// <summary>
    /// Pairs the stamp sprite and description label of one displayed sub-quest row; a row is added
    /// only for sub-quests that have a description.
    /// </summary>
    private class SubQuestInfo
    {
        public UISprite handStamp;
        public UILabel subQuestLabel;
        public void Init(UISprite stamp, UILabel label)
        {
            this.handStamp = stamp;
            this.subQuestLabel = label;
        }
    }

    private UISprite[] obtainMitamaSprite = new UISprite[MaxObtainMitamaNum];
    private List<SubQuestInfo> subQuestInfoList = new List<SubQuestInfo>();

    /// <summary>
    /// The layout constructors take a center point, so each element adds half its size to its
    /// top-left corner. The background, for example, is centered at (16 + 254, 166 + 326) = (270,
    /// 492).
    /// </summary>
    public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
    {
        // Must be fetched before BattleNo is read for the initial battle-number text.
        btlCtrl = this.gameObject.GetComponent<BattleController>();

        //表示位置を決める
        DecidePutInfo(title, lyr);
        menuRoot.name = "BattleObtainMitamaMenuRoot";

        UIManager UIMng = UIManager.Instance;

        int dlg_w = 508;
        int dlg_h = 652;
        int dlg_ix = 16;
        int dlg_iy = 166;
        UILayoutSprite layoutBg = new UILayoutSprite(lyr, "com_win_hanyou", (dlg_ix + (dlg_w / 2)), dlg_iy + (dlg_h / 2), dlg_w, dlg_h, false);
        layoutBg.uiAtlas = UIMng.UICommonAtlas;
        GameObject bg = UIMng.CreateSprite(layoutBg, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, bg, false);

        int btn_w = 72;
        int btn_h = 72;
        int btn_ix = 5;
        int btn_iy = 124;
        UILayoutButton layoutBackBtn = new UILayoutButton(lyr, "com_btn_batu", gameObject, "PushBackObtainMitamaMenu",
                                            btn_ix + (btn_w / 2), btn_iy + (btn_h / 2), btn_w, btn_h, E_SE.COMMON_END);
        layoutBackBtn.uiAtlas = UIMng.UICommonAtlas;
        GameObject backBtn = UIManager.Instance.CreateButton(layoutBackBtn);
        UIButtonOffset bo = backBtn.GetComponent<UIButtonOffset>();
        // Removing the NGUI UIButtonOffset component keeps the close button from shifting position
        // when it is pressed or hovered.
        GameObject.Destroy(bo);
        UIManager.RelateParentChild(animeRoot, backBtn, false);

        int title_line_w = 468;
        int title_line_h = 44;
        int title_line_ix = 36;
        int title_line_iy = 188;
        UILayoutSprite layoutLine = new UILayoutSprite(lyr, "com_win_hanyou_midasi", (title_line_ix + (title_line_w / 2)), title_line_iy + (title_line_h / 2), title_line_w, title_line_h, true);
        GameObject line = UIMng.CreateSprite(layoutLine, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, line, false);

        //メニュータイトル作成
        int titleMenuFontSize = 28;
        UILayoutLabel layoutTitleLabel = new UILayoutLabel(lyr, title, titleMenuFontSize,
                        title_line_ix + (title_line_w / 2), title_line_iy + (title_line_h / 2));
        GameObject menuObj = UIMng.CreateLabel(layoutTitleLabel);
        UILabel menuLabel = menuObj.GetComponent<UILabel>();
        menuLabel.color = UIManager.Instance.defaultGeneralHeaderColor;
        // The title is parented to the header line rather than to animeRoot, so it follows the
        // line's transform.
        UIManager.RelateParentChild(line, menuObj, false);

        //--Barレイアウト--
        int ratio_y = 254;
        int ansnum_y = 404;
        int bar_ix = 140;

        // バトル数
        UILayoutLabel layoutText = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.RESULT_BATTLE_NUM), 20, bar_ix, 254);
        layoutText.uiPivot = UIWidget.Pivot.Left;
        GameObject stage = UIMng.CreateLabel(layoutText);
        UIManager.RelateParentChild(animeRoot, stage, false);

        UILabel lblstage = stage.GetComponent<UILabel>();
        lblstage.color = Color.red;

        int text_x2 = 400;
        QuestData qdata = DeckManager.Instance.GetQuestData();
        // Initial text in the form "current/total"; UpdateObtainObject rewrites it with the same
        // format.
        string stage_str = string.Format("{0}/{1}", btlCtrl.BattleNo, qdata.BattleCount);

        UILayoutLabel layoutStage = new UILayoutLabel(lyr, stage_str, 20, text_x2, ratio_y);
        layoutStage.uiPivot = UIWidget.Pivot.Right;

        GameObject targetPeople = UIMng.CreateLabel(layoutStage);
        UIManager.RelateParentChild(animeRoot, targetPeople, false);

        stageLabel = targetPeople.GetComponent<UILabel>();
        stageLabel.color = UIMng.defaultBlack;

        int getHaku_y = 284;

        // 獲得ハク
        UILayoutLabel layout_text3 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_HAKU), 20, bar_ix, getHaku_y);
        layout_text3.uiPivot = UIWidget.Pivot.Left;
        GameObject text3 = UIMng.CreateLabel(layout_text3);
        UIManager.RelateParentChild(animeRoot, text3, false);

        UILabel lbl3 = text3.GetComponent<UILabel>();
        lbl3.color = Color.red;

        int text_x4 = 400;
        // The haku value starts as "0" and is replaced by BattleAnnounce.GetHakuNum on refresh.
        UILayoutLabel layout_text4 = new UILayoutLabel(lyr, String.Format("{0}", 0), 20, text_x4, getHaku_y);
        layout_text4.uiPivot = UIWidget.Pivot.Right;
        GameObject text4 = UIMng.CreateLabel(layout_text4);
        UIManager.RelateParentChild(animeRoot, text4, false);

        obtainHakuLabel = text4.GetComponent<UILabel>();
        obtainHakuLabel.color = UIManager.Instance.defaultBlack;


        // 経験値
        int getExp_y = 314;

        UILayoutLabel layout_text5 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_EXP), 20, bar_ix, getExp_y);
        layout_text5.uiPivot = UIWidget.Pivot.Left;
        GameObject text5 = UIMng.CreateLabel(layout_text5);
        UIManager.RelateParentChild(animeRoot, text5, false);

        UILabel lbl5 = text5.GetComponent<UILabel>();
        lbl5.color = Color.red;

        int text_x6 = 400;
        // The experience value is read once here; neither update method rewrites this label.
        QuestData wrote_qdata = DeckManager.Instance.GetQuestData();
        string exp_str = String.Format("{0}", wrote_qdata.GetExp);
        UILayoutLabel layout_text6 = new UILayoutLabel(lyr, exp_str, 20, text_x6, getExp_y);
        layout_text6.uiPivot = UIWidget.Pivot.Right;
        GameObject text6 = UIMng.CreateLabel(layout_text6);
        UIManager.RelateParentChild(animeRoot, text6, false);

        UILabel lblget_exp = text6.GetComponent<UILabel>();
        lblget_exp.color = UIManager.Instance.defaultBlack;


        // 正解率
        int text_x7 = 20;
        int ratio_y2 = 344;

        // text_x7 is passed in the font-size position that the other rows fill with 20; its value
        // is also 20.
        UILayoutLabel layout_text7 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_SEIKAIRITSU), text_x7, bar_ix, ratio_y2);
        layout_text7.uiPivot = UIWidget.Pivot.Left;
        GameObject text7 = UIMng.CreateLabel(layout_text7);
        UIManager.RelateParentChild(animeRoot, text7, false);

        UILabel lbl7 = text7.GetComponent<UILabel>();
        lbl7.color = Color.red;

        int text_x8 = 400;
        // Each of the three statistic values starts from a zero placeholder, and UpdateSubQuest
        // replaces it.
        string ratio_str = GetCorrectRatioLabel(0);
        UILayoutLabel layout_text8 = new UILayoutLabel(lyr, ratio_str, text_x7, text_x8, ratio_y2);
        layout_text8.uiPivot = UIWidget.Pivot.Right;
        GameObject text8 = UIMng.CreateLabel(layout_text8);
        UIManager.RelateParentChild(animeRoot, text8, false);

        correctRatioLabel = text8.GetComponent<UILabel>();
        correctRatioLabel.color = UIManager.Instance.defaultBlack;

        // 平均回答時間
        int text_x9 = 20;
        int average_y2 = 374;

        UILayoutLabel layout_text9 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_HEIKIN_KAITOU_JIKAN), text_x9, bar_ix, average_y2);
        layout_text9.uiPivot = UIWidget.Pivot.Left;
        GameObject text9 = UIMng.CreateLabel(layout_text9);
        UIManager.RelateParentChild(animeRoot, text9, false);

        UILabel lbl9 = text9.GetComponent<UILabel>();
        lbl9.color = Color.red;

        int text_x10 = 400;
        UILayoutLabel layout_text10 = new UILayoutLabel(lyr, GetAverageAnswerTimeLabel(0.0f), text_x9, text_x10, average_y2);
        layout_text10.uiPivot = UIWidget.Pivot.Right;
        GameObject text10 = UIMng.CreateLabel(layout_text10);
        UIManager.RelateParentChild(animeRoot, text10, false);

        averageAnswerTimeLabel = text10.GetComponent<UILabel>();
        averageAnswerTimeLabel.color = UIManager.Instance.defaultBlack;

        // 解答数
        int text_x11 = 20;

        UILayoutLabel layout_text11 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_KAITOU_SUU), text_x11, bar_ix, ansnum_y);
        layout_text11.uiPivot = UIWidget.Pivot.Left;
        GameObject text11 = UIMng.CreateLabel(layout_text11);
        UIManager.RelateParentChild(animeRoot, text11, false);

        UILabel lbl11 = text11.GetComponent<UILabel>();
        lbl11.color = Color.red;

        int text_x12 = 400;
        UILayoutLabel layout_text12 = new UILayoutLabel(lyr, GetAnswerNumLabel(0), text_x11, text_x12, ansnum_y);
        layout_text12.uiPivot = UIWidget.Pivot.Right;
        GameObject text12 = UIMng.CreateLabel(layout_text12);
        UIManager.RelateParentChild(animeRoot, text12, false);

        answerCountLabel = text12.GetComponent<UILabel>();
        answerCountLabel.color = UIManager.Instance.defaultBlack;

        // 成長タスク
        CreateSubQuestInfo(lyr);

        //ミタマアイコン作成
        CreateObtainMitama(lyr);

        // The menu is built hidden; the START state makes the next OnUpdate fill in the figures
        // and open it.
        menuRoot.SetActive(false);
        menuState = MenuBase.STATE.START;
    }

    /// <summary>
    /// Inserts the integer percentage into the message template; the caller truncates the ratio
    /// before passing it in.
    /// </summary>
    private string GetCorrectRatioLabel(int ratio)
    {
        return string.Format(SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_SEIKAIRITSU_FORMAT), ratio);
    }

    private string GetAverageAnswerTimeLabel(float sec)
    {
        return string.Format(SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_HEIKIN_KAITOU_JIKAN_FORMAT), sec);
    }

    private string GetAnswerNumLabel(int num)
    {
        return string.Format(SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_KAITOU_SUU_FORMAT), num);
    }

    // 成長タスク説明文生成
    private void CreateSubQuestInfo(UILayer lyr)
    {
        int handw = 32;
        int handh = 32;
        int hand_ix = 84;
        int hand_iy = 443;

        int letter = 16;
        int letter_ix = 115;
        // With a 16-point font this gives 449 + 8 = 457, the vertical center of the first text
        // row.
        int letter_iy = 449 + letter / 2;

        int offset = 28;

        UIManager UIMng = UIManager.Instance;

        VBattleData vbtl = DataManager.GetVBattle();
        JobType vbJobType = vbtl.JobType;
        int vbJobId = vbtl.JobID;

        FArrayJobBonusData ajbData = DataManager.GetArrayJobBonus();
        // Reads the same battle data again; the bonus lookup uses vbJobType and vbJobId, and the
        // clear check uses these copies.
        JobType battleJobType = DataManager.GetVBattle().JobType;
        int battleJobId = DataManager.GetVBattle().JobID;

        int subQuestCount = 3;
        for (int i = 0; i < subQuestCount; i++)
        {
            // ジョブランクに紐付いたボーナスIDを取得
            int bonusID = JobSelectUtil.GetJobBonusID(vbJobType, vbJobId, i);

            // ボーナスIDから成長タスク説明文を取得
            string bonusEx = ajbData.GetExplanation(bonusID);

            // とれてないなら次へ
            if (string.IsNullOrEmpty(bonusEx))
                continue;

            // クリアしているかしていないか
            bool isClear = JobSelectUtil.IsClearSubQuest(battleJobId, battleJobType, i);
            // A cleared sub-quest shows the _01 stamp and an uncleared one shows the _00 stamp.
            string handSpriteName = isClear ? "com_prt_hand_s_01" : "com_prt_hand_s_00";

            // 手形スタンプ作る
            UILayoutSprite layoutHand = new UILayoutSprite(lyr, handSpriteName,
                hand_ix + (handw / 2), hand_iy + (offset * i) + (handh / 2), handw, handh, true);
            GameObject handObj = UIMng.CreateSprite(layoutHand);
            UIManager.RelateParentChild(animeRoot, handObj, false);

            // 成長タスク説明文作る
            UILayoutLabel layoutLabel = new UILayoutLabel(lyr, bonusEx, letter, letter_ix, letter_iy + (offset * i));
            layoutLabel.uiPivot = UIWidget.Pivot.Left;
            GameObject bonusObj = UIMng.CreateLabel(layoutLabel);
            UIManager.RelateParentChild(animeRoot, bonusObj, false);

            UILabel bonusLabel = bonusObj.GetComponent<UILabel>();
            bonusLabel.color = UIMng.defaultBlack;

            // 情報まとめる
            SubQuestInfo info = new SubQuestInfo();
            info.Init(handObj.GetComponent<UISprite>(), bonusLabel);
            subQuestInfoList.Add(info);
        }
    }

    //ミタマのアイコンを作る
    private void CreateObtainMitama(UILayer lyr)
    {
        int mx = 53;        //手帳の内部の左上のx座標
        int my = 561;       //手帳の内部の左上のy座標
        int w = 104;        //1つのアイコンの幅
        int h = 104;        //1つのアイコンの高さ
        int gapW = 110;
        int gapH = 110;
        int max_line = 4;

        int line;
        int pos;


        for (int i = 0; i < MaxObtainMitamaNum; i++)
        {
            line = i / max_line;        //行数
            pos = i % max_line;     //列数

            Rarity rarity = Rarity.RARITY_START;
            string spriteName = GetMiatmaRareIcon(rarity);

            UILayoutSprite layoutMitama = new UILayoutSprite(lyr, spriteName, mx + gapW * pos + w / 2, my + gapH * line + h / 2, w, h, true);
            GameObject mitama = UIManager.Instance.CreateSprite(layoutMitama);
            UIManager.RelateParentChild(animeRoot, mitama, false);

            obtainMitamaSprite[i] = mitama.GetComponent<UISprite>();
            this.obtainMitamaSprite[i].gameObject.SetActive(false);
        }
    }

    //獲得したミタマの更新
    private void UpdateObtainObject()
    {
        //非表示にしておく
        for (int i = 0; i < MaxObtainMitamaNum; i++)
        {
            this.obtainMitamaSprite[i].gameObject.SetActive(false);
        }

        //獲得ミタマバー追加
        BattleAnnounce ann = this.gameObject.GetComponent<BattleAnnounce>();
        List<int> mtama_id = ann.MitamaGetID;

        FArrayMitamaData arrayMData = DataManager.GetArrayMitama();

        // Slot i receives the rarity icon of the i-th obtained ID, so at most MaxObtainMitamaNum
        // icons are shown, in list order.
        for (int i = 0; i < mtama_id.Count; i++)
        {
            if (i >= MaxObtainMitamaNum)
            {
                break;
            }

            Rarity mitama_rarity = arrayMData.GetRarity(mtama_id[i]);
            string spriteName = GetMiatmaRareIcon(mitama_rarity);
            obtainMitamaSprite[i].spriteName = spriteName;

            this.obtainMitamaSprite[i].gameObject.SetActive(true);
        }

        btlCtrl = this.gameObject.GetComponent<BattleController>();
        QuestData qdata = DeckManager.Instance.GetQuestData();
        string stage_str = string.Format("{0}/{1}", btlCtrl.BattleNo, qdata.BattleCount);
        this.stageLabel.text = stage_str;

        uint gethaku = ann.GetHakuNum;
        this.obtainHakuLabel.text = gethaku.ToString();
    }

    /// <summary>
    /// The ratio is correct answers over all answers, truncated to an integer percentage: 7 of 9
    /// gives 0.777… × 100 = 77.7, shown as 77. With no answers it shows 0.
    /// </summary>
    private void UpdateSubQuest()
    {
        // 正解率
        int correctNum = btlCtrl.Quiz4SelCorrectNum;
        int answerNum = btlCtrl.Quiz4SelAnswerNum;
        float rateRatio = 0.0f;
        if (answerNum > 0)
            rateRatio = (float)correctNum / answerNum;
        int correctRatio = (int)(rateRatio * 100.0f);
        this.correctRatioLabel.text = GetCorrectRatioLabel(correctRatio);

        // 平均回答時間
        int totalAveraeTime = btlCtrl.Quiz4SelSupendTime;
        int totalCorrectNum = btlCtrl.Quiz4SelCorrectNum;
        float averageTime = 0.0f;
        if (totalCorrectNum > 0)
            averageTime = (float)totalAveraeTime / totalCorrectNum;
        float averageSec = averageTime / 1000;
        this.averageAnswerTimeLabel.text = GetAverageAnswerTimeLabel(averageSec);

        // 解答数
        int totalAnswer = btlCtrl.Quiz4SelAnswerNum;
        this.answerCountLabel.text = GetAnswerNumLabel(totalAnswer);
    }

    private string GetMiatmaRareIcon(Rarity rarity)
    {
        return MitamaUtil.GetRarityIconSpriteName(rarity);
    }

    //メニューを終わらせる
    private void PushBackObtainMitamaMenu()
    {
        OnClose(ANIME.INVALID, "CloseAnimeEnd");
    }

    /// <summary>
    /// Returns START (equal to NORMAL) in every state except CLOSE, which returns CLOSE.
    /// </summary>
    public RETCODE OnUpdate()
    {
        RETCODE ret = RETCODE.START;

        switch (this.menuState)
        {
            case STATE.START:
                UpdateObtainObject();
                UpdateSubQuest();
                OnOpen(ANIME.SPREAD);
                break;

            case STATE.CLOSE:
                ret = RETCODE.CLOSE;
                break;
        }

        return ret;
    }
}

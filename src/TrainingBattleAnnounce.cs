/*
 * Shows the training rank announcement at the start of a training battle. OnCreate stores the rank
 * and builds the rank display hidden under btlNumAnnounceRoot: an optional prefix icon, one or two
 * digit sprites, and the kyu character. StartTrainingRankAnnounce runs a coroutine that shows the
 * display, sets the camera vortex's center and radius, starts the decoration animation, and then
 * calls UpdateTwirlAnimation every frame. Each call moves the vortex angle from 350 toward 0 over
 * 1000 ms, using the timing fields that StartVortexAnimation sets. FinishDecoAnime hides the
 * display, clears the blink flag and turns off the twirl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// トレーニングバトルのお知らせ
public class TrainingBattleAnnounce : BattleAnnounce
{
    // 接頭辞で「極」「神」表示する为に使用する列挙
    private enum E_TRAINING_RANK_PREFIX
    {
        START = 0,

        TR_PREFIX_NONE = 0,
        TR_PREFIX_KIWAMI,	// 極
        TR_PREFIX_KAMI,		// 神

        NUM_TR_PREFIX,

        INVALID_TR_PREFIX = -1
    }

    private int rankNo = 0;     // 代入されると固定
    /// <summary>
    /// These vortex fields are written by StartVortexAnimation and read each frame by
    /// UpdateTwirlAnimation.
    /// </summary>
    private DateTime dStartAnimeTime;
    private float fStartAnimeAngle;
    private bool bNowVortexAnimation = false;
    private int nEndAnimeTime;
    private float fEndAnimeAngle;
    private bool bEndEffectWithAnime = false;

    // 点滅アニメ再生中かどうか
    public bool IsBlinkPlayingAnime { get { return isBlinkPlayingAnime; } }

    void Start()
    {
        // エラー回避用空白
    }

    void Update()
    {
        // エラー回避用空白
    }

    public override void OnCreate(UILayer layer, UIAtlas atlas, int rank)
    {
        // Must be stored before CreateTrainingRank, which derives the prefix and number from it.
        rankNo = rank;
        mitamaAtlas = atlas;

        // メニューバー部分
        CreateMenuBar(layer);

        // トレーニングランク部分
        CreateTrainingRank(layer);

        // tips
        CreateTips(UILayer.LAYER_FOREFRONT);
    }

    private void CreateTrainingRank(UILayer lyr)
    {
        UIManager UIMng = UIManager.Instance;

        // 数字アナウンス用根元となるオブジェクト
        btlNumAnnounceRoot = new GameObject("TrainingRankAnnounce");
        UIManager.RelateParentChild(battleAnnounceRoot, btlNumAnnounceRoot, false);
        btlNumAnnounceRoot.transform.localPosition = Vector3.zero;
        btlNumAnnounceRoot.transform.localScale = Vector3.one;

        // 元画像
        CreateNumDeco(lyr);

        // 表示させる数字の計算の前に、必要かどうかの判定
        E_TRAINING_RANK_PREFIX nPrefixTRNumber = (E_TRAINING_RANK_PREFIX)((rankNo - 1) / 10);
        bool bNeedPrefix = !(nPrefixTRNumber == E_TRAINING_RANK_PREFIX.START);

        // 表示する數字の計算
        int nDispRankNuumber = (rankNo - 1) % 10;
        // Counts down from 10 to 1 within each block of ten ranks, so it is 10 only for ranks 1,
        // 11, 21 and so on.
        int nDispRankNumberNext = 10 - nDispRankNuumber;

        // 「極」「神」アイコン作成
        if (bNeedPrefix)
        {
            string strPrefixSpriteName = (nPrefixTRNumber == E_TRAINING_RANK_PREFIX.TR_PREFIX_KIWAMI) ? "btl_prt_route_kiwami"
                                         : (nPrefixTRNumber == E_TRAINING_RANK_PREFIX.TR_PREFIX_KAMI) ? "btl_prt_route_kami"
                                         : string.Empty;
            UILayoutSprite layoutKiwami = new UILayoutSprite(lyr, strPrefixSpriteName, 207, 177, 76, 76, false);
            GameObject kiwami = UIMng.CreateSprite(layoutKiwami);
            UIManager.RelateParentChild(btlNumAnnounceRoot, kiwami, false);
        }

        // 10台の数字表示が必要ならつくる（リッチな表示をしたかった）
        if (nDispRankNumberNext >= 10)
        {
            int layout_big_x = (bNeedPrefix == true) ? 221 : 195;
            string strBigNumberSpriteName = string.Format("btl_prt_num_00_{0:00}", nDispRankNumberNext / 10);

            UILayoutSprite layout_Bigdata = new UILayoutSprite(lyr, strBigNumberSpriteName, layout_big_x + 26, 172, 53, 65, false);
            GameObject Bigdata = UIMng.CreateSprite(layout_Bigdata);
            UIManager.RelateParentChild(btlNumAnnounceRoot, Bigdata, false);
        }

        // 一の位
        int smallOffset = 0;
        // The units digit shifts right when a prefix or a tens digit comes before it.
        if (bNeedPrefix == true)
            smallOffset = (nDispRankNumberNext >= 10) ? 256 : 244;
        else
            smallOffset = (nDispRankNumberNext >= 10) ? 230 : 209;

        string strSmallNumberSpriteName = string.Format("btl_prt_num_00_{0:00}", nDispRankNumberNext % 10);
        UILayoutSprite layout_Smalldata = new UILayoutSprite(lyr, strSmallNumberSpriteName, smallOffset + 26, 172, 53, 65, false);
        GameObject smalldata = UIMng.CreateSprite(layout_Smalldata);
        UIManager.RelateParentChild(btlNumAnnounceRoot, smalldata, false);

        // 「級」の字
        int kyu_big_x;
        if (bNeedPrefix == true)
            kyu_big_x = 296;
        else
            kyu_big_x = (nDispRankNumberNext >= 10) ? 269 : 261;

        UILayoutSprite layout_Kyu_Bigdata = new UILayoutSprite(lyr, "btl_prt_route_kyu", kyu_big_x + 38, 177, 76, 76, false);
        GameObject Kyu_Bigdata = UIMng.CreateSprite(layout_Kyu_Bigdata);
        UIManager.RelateParentChild(btlNumAnnounceRoot, Kyu_Bigdata, false);

        // 非表示にしておく
        btlNumAnnounceRoot.SetActive(false);
    }

    // アニメ終了
    protected override void FinishDecoAnime()
    {
        btlNumAnnounceRoot.SetActive(false);
        isBlinkPlayingAnime = false;
        ResetDecoSprite();

        // 変な歪みは消す
        CameraManager.Instance.SetTwirlEnable(false);
    }

    // 開始アーニメ
    public void StartTrainingRankAnnounce()
    {
        isBlinkPlayingAnime = true;
        StartCoroutine(TrainingBattleStartEffectImpl());
    }

    // ジワーッと歪曲アーニメ実装（バトルシーン開始）
    private IEnumerator TrainingBattleStartEffectImpl()
    {
        float fStartAngle = 350.0f;	// 始めの角度（これが大き過ぎると黒く滲んだような画像になる、それでも大きい場合画面外から歪ませていくようになる）
        float fStartPosX = 0.5f;	// 開始位置（第n歪み）
        float fStartPosY = 0.75f;	// 開始位置

        float fAreaX = 0.375f;		// 影響X範囲
        float fAreaY = 0.25f;		// 影響Y範囲

        int nTime = 1000;           // 歪み切るまでの時間（ミリ秒）

        StartVortexAnimation(fStartAngle, 0f, nTime, true, false);

        CameraManager.Instance.SetVortexCenterX(fStartPosX);
        CameraManager.Instance.SetVortexCenterY(fStartPosY);
        CameraManager.Instance.SetVortexRadiusX(fAreaX);
        CameraManager.Instance.SetVortexRadiusY(fAreaY);

        btlNumAnnounceRoot.SetActive(true);
        SoundManager.Instance.PlaySE(E_SE.SE_CMN_BTLCHANGE, 0.5f);

        yield return null;

        StartDecoAnime();

        while (UpdateTwirlAnimation())
            yield return null;
    }

    /// <summary>
    /// Records the angles, duration and start wall-clock time that UpdateTwirlAnimation
    /// interpolates between, then turns the vortex on at the start angle.
    /// </summary>
    public void StartVortexAnimation(float fStartAngle, float fEndAngle, int nAnimationTime, bool bEndEffect = true, bool bResetParams = true)
    {
        if (bResetParams)
            CameraManager.Instance.SetVortexParamDefault();

        bEndEffectWithAnime = bEndEffect;
        fStartAnimeAngle = fStartAngle;
        fEndAnimeAngle = fEndAngle;
        nEndAnimeTime = nAnimationTime;
        dStartAnimeTime = System.DateTime.Now;
        bNowVortexAnimation = true;

        CameraManager.Instance.SetVortexEnable(true);
        CameraManager.Instance.SetVortexAngle(fStartAngle);
    }

    /// <summary>
    /// Interpolates linearly from the start angle to the end angle by remaining time. At 250 ms of
    /// a 1000 ms run from 350 to 0, the angle is 350 × 0.75 = 262.5. Returns true while the
    /// animation is running. Once time runs out, it zeroes the vortex parameters and returns false,
    /// and it also returns false when no animation is active.
    /// </summary>
    public bool UpdateTwirlAnimation()
    {
        if (bNowVortexAnimation)
        {
            TimeSpan timeSpan = (System.DateTime.Now - dStartAnimeTime);

            // 一定時間経過後に処理を止める
            double fFinTime = nEndAnimeTime - timeSpan.TotalMilliseconds;
            if (fFinTime <= 0)
            {
                bNowVortexAnimation = false;
                if (bEndEffectWithAnime)
                    CameraManager.Instance.SetVortexEnable(false);

                CameraManager.Instance.SetVortexParamZero();
                return false;
            }

            // 超過分考慮した計算式
            float fOutputAngle = ((fStartAnimeAngle - fEndAnimeAngle) * (((float)(nEndAnimeTime - timeSpan.TotalMilliseconds) / nEndAnimeTime))) + fEndAnimeAngle;

            // 歪み角度設定
            CameraManager.Instance.SetVortexAngle(fOutputAngle);

            return true;
        }

        return false;
    }
}

/*
 * Shows the mitama gained in a battle as a panel that slides in, reveals each one in turn with a
 * sound and an effect, and then either reports completion or slides out. Create builds every
 * sprite under one root object and starts the slide-in. The slide-in's end callback starts the
 * StartMitamaAnime coroutine, which walks the items using startIndex. A mitama flagged as not
 * previously obtained stops the coroutine and opens a MitamaInformation panel; closing that panel
 * restarts the coroutine from the saved index. Update turns the isStartSlideOut flag into the Wait
 * coroutine, which for NORMAL only calls the finish callback and otherwise slides the root out,
 * destroys it and then calls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowGetMitama : MenuBase
{
    // アニメーション終了時のﾀｲﾐﾝｸﾞで呼ばれる関数
    public delegate void FinishGetMitamaAnimationCallbackFunc();

    public enum E_TYPE
    {
        NORMAL = 0, // 通常
        TRAINING,   // 修練場
        INVALID,    // 未使用
    }

    /// <summary>
    /// Called by FinishGetMitamaSlideOut after the root is destroyed, or by Wait after 0.5 seconds
    /// for NORMAL; when null, no caller is notified.
    /// </summary>
    private FinishGetMitamaAnimationCallbackFunc callbackFunc = null;

    private GameObject rootObj;

    //レアリティ表示用
    private List<ushort> getMitamaID;
    private int getMitamaNum;  //取得したミタマの個数
    /// <summary>
    /// These three arrays are indexed by item position (row * 5 + column) in getMitamaID order, and
    /// Create allocates them only when at least one mitama was obtained.
    /// </summary>
    private UISprite[] uiSpriteMitama;
    /// <summary>
    /// Each entry is destroyed once its item is revealed, leaving the still button in its place.
    /// </summary>
    private GameObject[] rarelityObj; //レアリティ表示用オブジェ
    /// <summary>
    /// Each button is named with its index string, so LongTapMitamaStill can parse the index back
    /// from the object it receives.
    /// </summary>
    private GameObject[] getMitamaSprite;
    private GameObject[] centeringObject;

    private Vector3 toPos = Vector3.one;
    /// <summary>
    /// Starting screen X of the base sprite and the root, so the panel begins off to the right; the
    /// header parts are offset from it, and the slide-in moves the root to X 0.
    /// </summary>
    private int initPosX = 540;

    private GameObject bgMask = null;

    private MitamaInformation info = null;

    //----------------------

    //lowerPanel
    private bool isStartSlideOut;   //true になってから１フレームガード後にStartSlideOutする
    /// <summary>
    /// Advanced before each wait, so a coroutine stopped on a New item and started again resumes at
    /// the next item; ClickedInfoCloseBtn also uses it as the count of items already shown.
    /// </summary>
    private int startIndex;         //演出中のミタマ番号
    /// <summary>
    /// Holds one entry per item in the same order, so effParamList[i] belongs to getMitamaID[i].
    /// </summary>
    private List<EffectRequestParam> effParamList;
    /// <summary>
    /// Stays INVALID until Create sets it; Wait treats every value other than NORMAL like TRAINING
    /// and slides out.
    /// </summary>
    private ShowGetMitama.E_TYPE type = E_TYPE.INVALID;

    /// <summary>
    /// Reparented under the root when the slide-in ends, so these sprites leave together with the
    /// panel.
    /// </summary>
    private List<GameObject> titleSpr = null;
    /// <summary>
    /// Gates LongTapMitamaStill; it is set by FinishMitamaAnime for TRAINING and by Wait for
    /// NORMAL.
    /// </summary>
    private bool isFinish = false;
    /// <summary>
    /// Created only for TRAINING, and FinishMitamaAnime touches it only in that branch.
    /// </summary>
    private GameObject objConfirmBtn = null;
    

    public void SetFinishGetMitamaAnimationCallbackFunc(FinishGetMitamaAnimationCallbackFunc func)
    {
        callbackFunc = func;
    }

    /// <summary>
    /// Must run before every other method, because it fills getMitamaID, the item arrays and
    /// effParamList that the later steps index.
    /// </summary>
    public void Create(List<ushort> _getMitamaID, E_TYPE _type = E_TYPE.NORMAL, List<UnityEngine.GameObject> _titleSpr = null)
    {
        titleSpr = _titleSpr;
        type = _type;

        //ゲットめたんのID
        int num = DataManager.GetVBattle().GetMitamaNum;
        getMitamaID = new List<ushort>();
        for (int i = 0; i < num; i++)
        {
            int uid = DataManager.GetVBattle().GetGetMitamaUID(i);
            int idx = DataManager.GetVMitama().FindID(uid);
            getMitamaID.Add(DataManager.GetVMitama().GetMitamaID(idx));
        }

        effParamList = new List<EffectRequestParam>();

        //ルートオブジェ生成
        rootObj = new GameObject("GetMitamaBase");

        //下地生成S

        //ベース生成
        int width = 540;
        int height = 70;
        int posX = this.initPosX;
        int posY = 200;
        UILayoutSprite layoutSpriteNo = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_gurade_base", posX, posY, width, height, true);
        layoutSpriteNo.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject spReward = UIManager.Instance.CreateSprite(layoutSpriteNo, null, UISprite.Type.Sliced);
        // The root takes the base sprite's parent, and the sprite is then moved under the root, so
        // the whole panel sits in the same UI hierarchy and moves as one.
        rootObj.transform.parent = spReward.transform.parent;
        rootObj.transform.localPosition = UIManager.ScreenToWorldPoint(posX, posY);
        rootObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        spReward.transform.parent = rootObj.transform;

        //「作戦結果」
        posX = (int)this.initPosX + 37;
        posY = 212;
        width = 466;
        height = 44;
        UILayoutSprite layoutSprite1 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_midasi", posX, posY, width, height, true);
        layoutSprite1.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject spMidasi = UIManager.Instance.CreateSprite(layoutSprite1, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(rootObj, spMidasi, false);

        //「取得」
        posX = (int)this.initPosX + 210;
        posY = 235;
        UILayoutLabel labelGetter = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_MITAMA), 24, posX, posY);
        labelGetter.uiPivot = UIWidget.Pivot.Left;

        var resultGetter = UIManager.Instance.CreateLabel(labelGetter, null);
        var resultLabel = resultGetter.GetComponent<UILabel>();
        UIManager.RelateParentChild(rootObj, resultGetter, false);
        resultLabel.color = new Color(172.0f / 255.0f, 40.0f / 255.0f, 0.0f / 255.0f);
        //下地生成E

        //レアリティ表示用のスプライト ------------------------

        uint startPosY = 277;
        int offsetWidth = 104;
        int offsetHeight = 104;
        
        //ゲットめたん数
        getMitamaNum = getMitamaID.Count;

        //ゲットめたん処理
        if (getMitamaNum > 0)
        {
            uiSpriteMitama = new UISprite[getMitamaNum];
            getMitamaSprite = new GameObject[getMitamaNum];
            rarelityObj = new GameObject[getMitamaNum];
        }
        else
        {
            posX = (int)this.initPosX + 270;
            posY = 329;
            string msg = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_RESULT_NOMITAMA);
            UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, msg, 28, posX, posY, UILabelEffect.OUTLINE, UIManager.Instance.defaultBlack);
            layoutLabel.uiPivot = UIWidget.Pivot.Center;
            GameObject label = UIManager.Instance.CreateLabel(layoutLabel, null);
            UILabel uilabel = label.GetComponent<UILabel>();
            uilabel.color = UIManager.Instance.defaultWhite;
            UIManager.RelateParentChild(rootObj, label, false);
        }
        //ゲットめたん処理終了

        //透明オブジェクトの作成
        int itemNum = 5;
        offsetWidth = 104;
        offsetHeight = 104;
        // Rows = count / 5 + 1. For example, 7 items give 2 rows of width 5 and then 2. Exactly 5
        // items also give 2 rows, but the second has width 0 % 5 = 0 and is skipped. Zero items
        // give one empty row.
        int mitamaNum = getMitamaNum / itemNum + 1;
        int tmpNum = getMitamaNum;
        for (int i = 0; i < mitamaNum; i++)
        {
            int wid = tmpNum >= itemNum ? 5 : tmpNum % itemNum;
            // Centres the row on the offset origin: a width of 5 gives -208, so the columns sit at
            // -208, -104, 0, 104 and 208; a width of 2 gives -52 and 52.
            int startPosX = (int)(-offsetWidth * (0.5f * (wid - 1)));
            tmpNum -= wid;
            //ミタマごとの設定
            for (int k = 0; k < wid; k++)
            {
                //レアリティ表示用背景
                string rarelitySpriteName = GetRarelitySpriteName(getMitamaID[i * 5 + k]);
                UILayoutSprite layoutSpriteRarelity = new UILayoutSprite(UILayer.LAYER_MIDDLE, rarelitySpriteName,
                                                                    (int)UIManager.Instance.ImageWidth + UIManager.Instance.ImageWidth / 2 + startPosX + k * offsetWidth,
                                                                    (int)startPosY + i * offsetHeight + offsetHeight / 2, offsetWidth, offsetHeight, true);
                rarelityObj[i * 5 + k] = UIManager.Instance.CreateSprite(layoutSpriteRarelity, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(rootObj, rarelityObj[i * 5 + k], false);

                uiSpriteMitama[i * 5 + k] = rarelityObj[i * 5 + k].GetComponent<UISprite>();

                // The effect's X lacks the leading ImageWidth term that the sprites carry, and the
                // effect is requested only after the slide-in has finished.
                EffectRequestParam param = new EffectRequestParam(EffectID.EFF_CMN_CHANGE_CARD,
                                                                    UIManager.Instance.ImageWidth / 2 + startPosX + k * offsetWidth,
                                                                    (int)startPosY + i * offsetHeight + offsetHeight / 2, 0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
                effParamList.Add(param);

                //スチル
                int stillImageSizeWidth = 94;
                int stillImageSizeHeight = 94;
                string mitamaStillFileName = MitamaUtil.GetMitama_S_FileName(getMitamaID[i * 5 + k]);
                // Taps on the button go to ClickedMitamaStill and long taps go to
                // LongTapMitamaStill on this component.
                UILayoutButton layoutButton = new UILayoutButton(UILayer.LAYER_MIDDLE, mitamaStillFileName, gameObject, "ClickedMitamaStill",
                                                                    (int)UIManager.Instance.ImageWidth + UIManager.Instance.ImageWidth / 2 + startPosX + k * offsetWidth,
                                                                    (int)startPosY + i * offsetHeight + stillImageSizeHeight / 2 + 5,
                                                                    (int)stillImageSizeWidth, (int)stillImageSizeHeight, E_SE.NON_SE, "LongTapMitamaStill");
                layoutButton.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(mitamaStillFileName);
                getMitamaSprite[i * 5 + k] = UIManager.Instance.CreateButton(layoutButton, null, UISprite.Type.Simple);
                UIButtonEffect uibEffect = getMitamaSprite[i * 5 + k].GetComponent<UIButtonEffect>();
                uibEffect.SetEffectType(UIButtonEffect.EffectType.NONE);
                getMitamaSprite[i * 5 + k].name = (i * 5 + k).ToString();
                UIManager.RelateParentChild(rootObj, getMitamaSprite[i * 5 + k], false);

                // The button stays hidden while the rarity background stands in for it, until the
                // coroutine or ClickedInfoCloseBtn reveals it.
                getMitamaSprite[i * 5 + k].SetActive(false);

                //屬性枠表示
                UILayoutSprite layoutSpriteAttributeFrame = new UILayoutSprite(UILayer.LAYER_MIDDLE, MitamaUtil.GetMitamaAttributeFrame(getMitamaID[i * 5 + k]),
                                                                    (int)UIManager.Instance.ImageWidth + UIManager.Instance.ImageWidth / 2 + startPosX + k * offsetWidth,
                                                                    (int)startPosY + i * offsetHeight + offsetHeight / 2, true);
                GameObject SpAttributeFrame = UIManager.Instance.CreateSprite(layoutSpriteAttributeFrame, null, UISprite.Type.Simple);
                // The frame, the New mark and the rarity mark are children of the still button, so
                // they hide and show with it.
                UIManager.RelateParentChild(getMitamaSprite[i * 5 + k], SpAttributeFrame, false);

                // A false flag marks a mitama that was not obtained before; this adds the New mark
                // here and, through the same flag, pauses the reveal in StartMitamaAnime.
                if (!DataManager.GetVBattle().GetGetMitamaGetF(i * 5 + k))
                {
                    //New表示
                    UILayoutSprite layoutSpriteNew = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_icon_new_00",
                        (int)UIManager.Instance.ImageWidth + UIManager.Instance.ImageWidth / 2 + startPosX + 34 + k * offsetWidth,
                        (int)startPosY + i * offsetHeight - 35 + offsetHeight / 2, true);
                    GameObject SpNew = UIManager.Instance.CreateSprite(layoutSpriteNew, null, UISprite.Type.Simple);

                    // One NewMrkSpriteAnimation component on this object is reused, and Init is
                    // called for each New sprite.
                    var anime = gameObject.GetComponent<NewMrkSpriteAnimation>();
                    if (anime == null)
                    {
                        anime = gameObject.AddComponent<NewMrkSpriteAnimation>();
                    }
                    anime.Init(SpNew);
                    UIManager.RelateParentChild(getMitamaSprite[i * 5 + k], SpNew, false);
                }

                //レアリティ表示
                string raritySpriteName = MitamaUtil.GetRarityMarkSpriteName(getMitamaID[i * 5 + k]);
                UILayoutSprite layoutSpriteRarity = new UILayoutSprite(UILayer.LAYER_MIDDLE, raritySpriteName,
                                                                    (int)UIManager.Instance.ImageWidth + UIManager.Instance.ImageWidth / 2 + startPosX - 38 + k * offsetWidth,
                                                                    (int)startPosY + i * offsetHeight - 38 + offsetHeight / 2, true);
                GameObject SpRarity = UIManager.Instance.CreateSprite(layoutSpriteRarity, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(getMitamaSprite[i * 5 + k], SpRarity, false);
            }
        }



        //------------------------------------

        //OKボタンの作成
        if (type == E_TYPE.TRAINING)
        {
            this.CreateConfirmButton();
        }


        //スライドイン開始
        toPos = UIManager.ScreenToWorldPoint((float)0, 195);
        UIAnimeRequestParamVector param2 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.1f, toPos, this, "FinishGetMitamaSlideIn");
        UIAnimeManager.Instance.RequestAnime(rootObj, param2);
    }

    /// <summary>
    /// Sets the flag that the next Update consumes, and disables the collider so a second click
    /// cannot start another Wait and slide-out.
    /// </summary>
    private void ClickedGetMitamaConfirmBtn(GameObject obj)
    {
        this.isStartSlideOut = true;        // スライドアウト開始
        
        var collider = obj.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = false;
        }
    }

    private void CreateConfirmButton()
    {
        //ボタン生成
        int width = 150;
        int height = 64;
        // The button is placed at fixed screen coordinates, independent of initPosX.
        int posX = 270;
        int posY = 750;
        UILayoutButton layoutButton = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", gameObject, "ClickedGetMitamaConfirmBtn",
                                                    (int)posX, (int)posY, width, height, E_SE.CMN_CHOICE, string.Empty);
        layoutButton.uiAtlas = UIManager.Instance.UICommonAtlas;
        this.objConfirmBtn = UIManager.Instance.CreateButton(layoutButton, null, UISprite.Type.Sliced);
        //ボタンラベル
        UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM), 28, posX, posY,
                                                    UILabelEffect.OUTLINE, Color.black);
        GameObject objLabel = UIManager.Instance.CreateLabel(layoutLabel, null);
        UILabel uiLabel = objLabel.GetComponent<UILabel>();
        uiLabel.color = Color.white;

        // ルート登録
        UIManager.RelateParentChild(this.objConfirmBtn, objLabel, false);
  
        this.objConfirmBtn.SetActive(false);
    }

    // スライドイン終了時のアニメーション終了通知を受け取る関数
    private void FinishGetMitamaSlideIn()
    {
        //動かす処理
        StartCoroutine("StartMitamaAnime");
        if (this.titleSpr != null)
        {
            for (int i = 0; i < this.titleSpr.Count; i++)
            {
                UIManager.RelateParentChild(this.rootObj, this.titleSpr[i], false);
            }
        }
    }

    /// <summary>
    /// Moves row k's collision box to X = ImageWidth / 2 + initPosX with zero duration, keeping its
    /// current y and z; the target row Y is 277 + k * 104 + 52.
    /// </summary>
    private void CenteringObject()
    {
        //タップするようのやつ
        uint startPosY = 277;
        int offsetWidth = 104;
        for (int k = 0; k < centeringObject.Length; k++)
        {
            Vector3 pos = UIManager.ScreenToWorldPoint((int)UIManager.Instance.ImageWidth / 2 + initPosX,
                (int)startPosY + k * offsetWidth + offsetWidth / 2);

            Vector3 localPos = centeringObject[k].transform.localPosition;
            Vector3 setPos = new Vector3(pos.x, localPos.y, localPos.z);

            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.0f, setPos);
            UIAnimeManager.Instance.RequestAnime(centeringObject[k], param);
        }
    }

    /// <summary>
    /// Builds one collision box per centeringObject slot. Full rows are 5 * 104 = 520 wide, and the
    /// last row is the remaining count times 104: with 7 items and 2 slots the last row is (7 - 5)
    /// * 104 = 208. Each box is centred at initPosX + 10 + width / 2.
    /// </summary>
    private void CreateCenteringObject()
    {
        int itemNum = 5;
        int offsetWidth = 104;
        int offsetHeight = 104;
        for (int k = 0; k < centeringObject.Length; k++)
        {
            int width = 280;
            int posX = initPosX + 10;
            int posY = 277 + k * offsetWidth;
            int lenght = 0;
            if (k != centeringObject.Length - 1)
            {
                lenght = itemNum * 104;
            }
            else
            {
                int wtmp = getMitamaNum - k * itemNum;
                lenght = wtmp * offsetHeight;
            }
            width = lenght;

            UILayoutCollisionBox layoutCol = new UILayoutCollisionBox(UILayer.LAYER_MIDDLE, posX + width / 2, posY + offsetWidth / 2, width, offsetWidth);
            centeringObject[k] = UIManager.Instance.CreateCollisionBox(layoutCol, null);
            UIManager.RelateParentChild(this.rootObj, centeringObject[k], false);
        }
    }


    // めたん取得時の演出処理 
    IEnumerator StartMitamaAnime()
    {
        // Each item plays a sound, requests its effect, waits 0.7 seconds and then swaps its
        // rarity background for the still button.
        float animeTime = 0.7f;

        for (int i = startIndex; i < getMitamaNum; i++)
        {
            startIndex += 1;
            SoundManager.Instance.PlaySE(E_SE.ETC_CNTUP, 0.5f);
            EffectManager.Instance.RequestEffect(effParamList[i]);
            yield return new WaitForSeconds(animeTime);

            //Newの場合は演出を止める
            if (!DataManager.GetVBattle().GetGetMitamaGetF(i))
            {
                PauseAnimation(i);
                yield return null;
            }

            Destroy(rarelityObj[i]);
            getMitamaSprite[i].SetActive(true);

            //最後の演出が終わった時の処理は、終了演出を呼び出す。
            if (i == getMitamaID.Count - 1)
            {
                FinishMitamaAnime();
            }
        }

        FinishMitamaAnime();
    }

    /// <summary>
    /// For TRAINING, this attaches and shows the confirm button and enables long taps, so slide-out
    /// waits for the user; any other type sets the flag so that Update starts Wait.
    /// </summary>
    private void FinishMitamaAnime()
    {
        if (type == E_TYPE.TRAINING)
        {
            UIManager.RelateParentChild(this.rootObj, this.objConfirmBtn, false);
            this.objConfirmBtn.SetActive(true);
            isFinish = true;
        }
        else
        {
            isStartSlideOut = true;
        }
    }

    //スライドアウト開始
    private void StartSlideOut()
    {
        Vector3 pos = UIManager.ScreenToWorldPoint(-540, 200);
        UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.1f, pos, this, "FinishGetMitamaSlideOut");
        UIAnimeManager.Instance.RequestAnime(rootObj, param);
    }

    //FinishGetMitamaSlideOut
    private void FinishGetMitamaSlideOut()
    {
        // The root, and with it every item sprite, is destroyed before the callback runs.
        Destroy(rootObj);

        //必殺技枠コマンドなどの処理
        if (callbackFunc != null)
        {
            callbackFunc();
        }
    }

    //ミタマの基礎パラメータ表示画面が閉じられた
    private void ClickedInfoCloseBtn()
    {
        for (int i = 0; i < startIndex; i++)
        {
            Destroy(rarelityObj[i]);
            getMitamaSprite[i].SetActive(true);
        }
        info.OnFinalize(FinalizeMitamaInfo);
    }

    //MitamaInfoの消去終了
    private void FinalizeMitamaInfo()
    {
        RestartAnimation();
    }

    //現在表示しているものない
    private void PauseAnimation(int idx)
    {
        info = gameObject.GetComponent<MitamaInformation>();
        if (info == null)
        {
            info = gameObject.AddComponent<MitamaInformation>();
        }
        info.CreateMitamaInfo(E_CALLER_SCENE.MITAMA_CMD, getMitamaID[idx], MitamaLevel.LEVEL_1, 
            MitamaUtil.GetMitamaMinimumStamina(getMitamaID[idx]),
            MitamaUtil.GetMitamaMinimumAttack(getMitamaID[idx]),
            MitamaUtil.GetMitamaSpeed(getMitamaID[idx]),
            MitamaUtil.GetMitamaCost(getMitamaID[idx]), 0,
            UILayer.LAYER_FRONT, DeckManager.Instance.isFriend, 0,
            new MitamaInformation.PushBackButtonCallback(ClickedInfoCloseBtn), null);

        //Getアニメーションを閉じる。
        StopCoroutine("StartMitamaAnime");
    }

    //現在表示していたミタマの情報表示の消去（new表示中に実行）
    private void PushMitamaInfoCollision()
    {
        RestartAnimation();
    }


    //アニメーション再開
    private void RestartAnimation()
    {
        //内容の削除
        info.DestroyCardAtlas();
        Destroy(info.ObjectRoot);
        Destroy(bgMask);

        StartCoroutine("StartMitamaAnime");
    }

    // 指定時間まちはなしてSlideOutを呼ぶ
    IEnumerator Wait()
    {
        if (type == E_TYPE.NORMAL)
        {
            yield return new WaitForSeconds(0.5f);
            isFinish = true;
            if (callbackFunc != null)
            {
                callbackFunc();
            }
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartSlideOut();
        }
    }

    //ミタマがクリックされた
    private void ClickedMitamaStill(GameObject obj)
    {
    }

    //ミタマの詳細を閉じるボタンが押された
    private void ClickedMitamaInfoCloseBtn()
    {
        info.OnFinalize(null);
    }

    /// <summary>
    /// Works only after isFinish is set. The index comes from the button's name, and this call
    /// passes false where PauseAnimation passes DeckManager's isFriend.
    /// </summary>
    private void LongTapMitamaStill(GameObject obj)
    {
        //　長押しで最大表示
        if (isFinish)
        {
            SoundManager.Instance.PlaySE(E_SE.CMN_CHOICE, 0.5f);
            int index = int.Parse(obj.name);
            info = gameObject.GetComponent<MitamaInformation>();
            if (info == null)
            {
                info = gameObject.AddComponent<MitamaInformation>();
            }
            info.CreateMitamaInfo(E_CALLER_SCENE.MITAMA_CMD, getMitamaID[index], MitamaLevel.LEVEL_1,
                                    MitamaUtil.GetMitamaMinimumStamina(getMitamaID[index]),
                                    MitamaUtil.GetMitamaMinimumAttack(getMitamaID[index]),
                                    MitamaUtil.GetMitamaSpeed(getMitamaID[index]),
                                    MitamaUtil.GetMitamaCost(getMitamaID[index]), 0,
                                    UILayer.LAYER_FRONT, false, 0,
                                    new MitamaInformation.PushBackButtonCallback(ClickedMitamaInfoCloseBtn), null);
        }
    }

    //ID からレアリティ表示用スプライト名の取得
    private string GetRarelitySpriteName(int id)
    {
        FArrayMitamaData FarrayMitama = DataManager.GetArrayMitama();
        Rarity rari = FarrayMitama.GetRarity(id);
        string spritename = MitamaUtil.GetRarityIconSpriteName(rari);
        return spritename;
    }

    // Update is called once per frame
    void Update()
    {
        // スライドアウト開始
        if (isStartSlideOut)
        {
            // The flag is cleared before Wait starts, so each setting of the flag starts exactly
            // one Wait.
            isStartSlideOut = false;
            StartCoroutine(Wait());
        }
    }//Update

    //ノードが消える時に呼ばれる
    void OnDestroy()
    {
        Destroy(rootObj);   //ルート消去
    }
}

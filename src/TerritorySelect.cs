/*
 * Builds and runs the territory selection screen. It shows a draggable panel with a background,
 * one button per active territory plus a special territory, status and campaign marks, an optional
 * downloaded banner and animated clouds. Initialize creates the panel and scene, then
 * CreateTerritory lays out the buttons and picks at most one release or clear effect. That
 * effect's finish callback removes the input blocker and sets the flag read through
 * IsFinishReleaseAnimation, either at once or after a click on the coming-soon image. Update runs
 * the campaign sprite flip-book and crossfade and moves and pulses the clouds every frame.
 * Clicking a button sends a territory or special-command request; on success the clouds stop and
 * control passes to JobSelectManager, and on failure the player can retry or go back to the start
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Must sit on the same GameObject as JobSelectManager, which Initialize fetches with GetComponent.
/// The effect components and ReleaseFlagCheck are added to this GameObject as well, and button
/// clicks come back here through the method name ClickedTerritoryButton.
/// </summary>
public class TerritorySelect : JobSelectUIBase {
    private const float SEC_PER_SPR = 0.1f; //何秒間隔でスプライトを切り替えるか
    private const float WAIT_TIME = 2.0f; //スプライトアニメと次のアニメの間の待機時間

    private const string NullObjPrefab = "prefab/UIparts/NullObject";               //空のObjectのPrefabファイル

    private const int BONUS_SPR_NUM = 7;    //ボーナススプライトの枚数

    /// <summary>
    /// Half a second, used both for the coming-soon fade-in and for each half of the special
    /// campaign sprite crossfade, so changing it affects both.
    /// </summary>
    private const float FADE_TIME = 0.5f;

    private const float SEC_PER_FRAME = 0.033333335f;
    /// <summary>
    /// Compared against scaleTimer, which Update advances by Time.deltaTime, so these bounds work
    /// out as seconds: the clouds grow up to 3 and shrink until 6.
    /// </summary>
    private const float SCALE_KEY_FRAME  = 3.0f; //拡縮処理の折り返し開始フレーム
    private const float SCALE_ANIMATION_END = 6.0f; //拡縮処理が終了するフレーム数

    /// <summary>
    /// Horizontal cloud speeds in screen pixels per second, in order for cloudObj entries 2 to 6.
    /// UpdateCloudPosition converts them to world units with CalcDiffPerDot.
    /// </summary>
    private const float DOT_PER_SEC_3 = 16.0f;
    private const float DOT_PER_SEC_4 =  8.0f;
    private const float DOT_PER_SEC_5 = 13.0f;
    private const float DOT_PER_SEC_6 = 16.0f;
    private const float DOT_PER_SEC_7 = 13.0f;

    private GameObject objTerritoryPanel;
    private GameObject bgObj;
    private JobSelectManager jobMgr;

    /// <summary>
    /// Horizontal drag bounds in world x, set at the end of Initialize from screen x 0 (right
    /// bound) and screen x -158 (left bound).
    /// </summary>
    private float LIMIT_RIGHT_POS_X;
    private float LIMIT_LEFT_POS_X;

    /// <summary>
    /// Set by CreateTerritory and cleared by DestroyObject. It gates the campaign sprite animation
    /// in Update, because the sprite lists are only filled while the buttons are built.
    /// </summary>
    private bool isStartSprAnime = false;

    /// <summary>
    /// Becomes true once the coming-soon image has finished fading in. From then on, Update waits
    /// for a click to dismiss it.
    /// </summary>
    private bool isDispContinued;
    private GameObject objContinueStl;

    /// <summary>
    /// Full-image collision box on the front layer that swallows input while a release or clear
    /// effect plays. Each finish callback destroys it.
    /// </summary>
    private GameObject collisionBoxObj;

    /// <summary>
    /// True during the pause between flip-book cycles of the campaign sprites.
    /// </summary>
    private bool isWait;

    /// <summary>
    /// Campaign sprites of the ordinary territories, filled by CreateBonus; all of them are
    /// animated on the same frame.
    /// </summary>
    private List<UISprite> normalTerrBonusSpr;
    private int normalBonusSprIdx;
    /// <summary>
    /// Total time spent in the current flip-book cycle, counting both run and pause.
    /// normalSprDispTimer counts only toward the next frame step.
    /// </summary>
    private float normalAnimeTimer = 0.0f;
    private float normalSprDispTimer = 0.0f;

    /// <summary>
    /// Campaign sprite of the special territory, or null when it has no campaign. It either follows
    /// the flip-book or crossfades between two images.
    /// </summary>
    private UISprite specialTerrBonusSpr;

    /// <summary>
    /// Flipped at each crossfade swap to choose the next image.
    /// </summary>
    private bool isDispGuerrilla;

    enum E_FADE_STATE {
        FADE_OUT,
        FADE_IN
    };

    /// <summary>
    /// Starts at FADE_OUT, the enum's first value, so the crossfade begins by fading the sprite
    /// out.
    /// </summary>
    private E_FADE_STATE fadeState;

    /// <summary>
    /// Set by CreateBonus for the special territory. When both are true, the special sprite
    /// crossfades instead of following the flip-book.
    /// </summary>
    private bool isExistBonus;
    private bool isExistGuerrilla;

    /// <summary>
    /// Status mark of the special territory during its tutorial. It is handed to the release
    /// effect, while its button is kept in specialJobBtn and shown again in
    /// FinishSpecialJobRelease.
    /// </summary>
    private GameObject specialJobNewMrkObj;
    private GameObject newMrkObj;

    /// <summary>
    /// Button of a territory whose clear mark has not been shown yet. If several territories
    /// qualify, the last one in list order is kept.
    /// </summary>
    private GameObject latestTerrBtn;

    private GameObject specialJobBtn;

    /// <summary>
    /// Button and ID of a newly opened territory whose appearance effect has not run yet. As with
    /// latestTerrBtn, the last qualifying territory wins.
    /// </summary>
    private GameObject releasedTerrBtn;
    private int releaseTerrID;

    /// <summary>
    /// ID of the territory behind latestTerrBtn. It is passed to the release effect when a release
    /// and a clear happen together, and it decides whether the coming-soon image appears.
    /// </summary>
    private int preLatestTerrID;

    /// <summary>
    /// Read by other code through IsFinishReleaseAnimation. It stays false from Initialize until
    /// the chosen effect, or the dismissal of the coming-soon image, completes.
    /// </summary>
    private bool isFinishReleaseAnimation;

    /// <summary>
    /// True when the newly cleared territory has a higher, still inactive territory after it. That
    /// makes FinishClearMrkAnimation show the coming-soon image.
    /// </summary>
    private bool isToBeContinued;

    /// <summary>
    /// The seven cloud sprites: entries 0 and 1 pulse in scale, and entries 2 to 6 drift right. The
    /// start and end position lists have five entries, so index i - 2 belongs to cloud i.
    /// </summary>
    private List<GameObject> cloudObj;
    private List<Vector3> cloudDefScale;
    private List<Vector3> cloudDefPos;
    private List<Vector3> cloudStartPos;
    private List<Vector3> cloudEndPos;
    private bool isCloudAnime = true;
    /// <summary>
    /// Seconds into the current pulse cycle; UpdateCloudScale resets it once it passes 6.
    /// </summary>
    private float scaleTimer;

    /// <summary>
    /// Texture created for the downloaded banner; it is destroyed again if the download fails.
    /// </summary>
    private Texture2D bannerTexture;

    /// <summary>
    /// Cleared by both request success callbacks, so the clouds freeze once a territory has been
    /// chosen.
    /// </summary>
    public bool IsCloudAnime {
        get {
            return isCloudAnime;
        }
        set {
            isCloudAnime = value;
        }
    }

    /// <summary>
    /// Lets the caller wait until any release, clear or special tutorial effect on this screen is
    /// over.
    /// </summary>
    public bool IsFinishReleaseAnimation {
        get {
            return isFinishReleaseAnimation;
        }
    }

    /// <summary>
    /// Must run before any other member, because it creates objTerritoryPanel, which every layout
    /// step parents to. With bDispTerritory false, only the background, item panel, clouds and
    /// banner are built, and CreateTerritory can be called later. The drag limits are set last in
    /// either case.
    /// </summary>
    public void Initialize(bool bDispTerritory = true) {        
        jobMgr = gameObject.GetComponent<JobSelectManager>();

        int layoutX = (int)0;
        int layoutY = (int)0;
        int width = (int)698;
        int height = (int)960;

		// Root panel of 698 by 960 from the top-left. The background, buttons and banner are
		// parented to it, so Drag moves them together and Hide, Show and DestroyObject act on all
		// of them at once.
		UILayoutCollisionBox layoutCollisionBox = new UILayoutCollisionBox(UILayer.LAYER_MIDDLE, layoutX, layoutY, width, height);
		//基準位置左上から
		layoutCollisionBox.uiPivot = UIWidget.Pivot.TopLeft;
		
		//衝突判定ボックスオブジェクトの作成
		objTerritoryPanel = UIManager.Instance.CreateCollisionBox(layoutCollisionBox, null);
        objTerritoryPanel.name = "TerritoryBase";

        // Must exist before CreateTerritory, because its CreateBonus calls add to this list.
        normalTerrBonusSpr = new List<UISprite>();

        isDispContinued = false;

        isFinishReleaseAnimation = false;

        CreateTerritoryScene();

        if (bDispTerritory) {
            CreateTerritory();
        }

        // These two world points become the right and left bounds that Drag clamps to.
        LIMIT_RIGHT_POS_X = UIManager.ScreenToWorldPoint(0, 0).x;
        LIMIT_LEFT_POS_X = UIManager.ScreenToWorldPoint(-158, 0).x;
    }


    //オブジェクト破棄
    public void DestroyObject() {
		// Destroying the panel also removes its child buttons, banner and background. The clouds
		// are not children and are destroyed separately below.
		Destroy( objTerritoryPanel );
        
        if( gameObject != null )
        {
            // The effect components added by CreateTerritory live on this GameObject, not on the
            // panel, so they must be removed one by one.
            Destroy(gameObject.GetComponent<NewMrkEffect>());
            Destroy(gameObject.GetComponent<ClearMrkEffect>());
            Destroy(gameObject.GetComponent<ReleaseNewTerritoryEffect>());
        }

        if (cloudObj != null) {
            for (int i = 0; i < cloudObj.Count; i++) {
                Destroy(cloudObj[i]);
            }
        }

        // Stops Update from touching campaign sprites that have just been destroyed.
        isStartSprAnime = false;
    }

    public void Hide() {
        objTerritoryPanel.SetActive(false);
    }

    public void Show() {
        objTerritoryPanel.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the whole screen when a newly released job belongs to the area currently shown, so
    /// the new territory and its effects appear. A job from another area, or a call before
    /// Initialize, changes nothing.
    /// </summary>
    public void ReleaseJob(int releasedJobID) {
        FArrayJobData jobData = DataManager.GetArrayJob();
        int belongAreaID = jobData.GetBelongAreaID(releasedJobID);
        int currentAreaID = DeckManager.Instance.areaID;

        if(objTerritoryPanel != null && currentAreaID == belongAreaID) {

            // Remembered so the rebuilt panel keeps the hidden or shown state of the old one.
            bool isActive = objTerritoryPanel.activeSelf;
            
            Destroy(objTerritoryPanel);            
            if (cloudObj != null) {
                for (int i = 0; i < cloudObj.Count; i++) {
                    Destroy(cloudObj[i]);
                }
            }
            // The old clouds are removed before Initialize creates new ones, and it adds a new item
            // handler each time.
            Initialize();

            objTerritoryPanel.SetActive(isActive);
        }
        
    }

    /// <summary>
    /// Moves the panel sideways by delta.x within the drag bounds. The loop finds the highest
    /// territory ID in the player's territory data; while that is below FILTHY_STAIRS, dragging is
    /// disabled and the panel stays where it is.
    /// </summary>
    public void Drag(Vector2 delta) {

        int largestTerrID = 0; //今までクリアした最大の地域ID

        for(int i = 0; i < DataManager.GetVTerritory().NUM; i++) {
            if(DataManager.GetVTerritory().GetData(i).GetTerritoryID() > largestTerrID) {
                largestTerrID = DataManager.GetVTerritory().GetData(i).GetTerritoryID();
            }
        }

        if(largestTerrID < (int)TerritoryID.FILTHY_STAIRS) {
            return;
        }

        Vector3 currentPos = objTerritoryPanel.transform.localPosition;
        float newPosX = currentPos.x + delta.x;

        // Only the bound in the direction of travel is checked. For example, with a left bound of
        // -0.3, a panel at -0.25 and a delta.x of -0.1 gives -0.35, which is clamped to -0.3.
        if(delta.x < 0) {
            if(newPosX <= LIMIT_LEFT_POS_X) {
                newPosX = LIMIT_LEFT_POS_X;
            }
        }
        else {
            if(newPosX >= LIMIT_RIGHT_POS_X) {
                newPosX = LIMIT_RIGHT_POS_X;
            }
        }

        objTerritoryPanel.transform.localPosition = new Vector3(newPosX, currentPos.y, currentPos.z);
    }

    //地域選択画面作成
    private void CreateTerritoryScene() {

		// The background spans the full image height but only the panel's width of 698.
		int layoutY = UIManager.Instance.ImageHeight;

        UILayoutSprite layoutBg = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_stl_00", 0, 0, 698, layoutY, false);
        layoutBg.uiPivot = UIWidget.Pivot.TopLeft;
        bgObj = UIManager.Instance.CreateSprite(layoutBg, null, UISprite.Type.Simple);
        bgObj.transform.parent = objTerritoryPanel.transform;

        int itemPanelX = (int)0;
        int itemPanelY = (int)0;
        int itemPanelWidth = (int)698;
        int itemPanelHeight = (int)960;
		// A second collision box covering the whole panel, carrying its own TerritorySelectItem
		// bound to this screen, so the panel area away from the buttons also has a handler.
		UILayoutCollisionBox itemPanelCollisionBox = new UILayoutCollisionBox(UILayer.LAYER_MIDDLE, itemPanelX, itemPanelY, itemPanelWidth, itemPanelHeight);
		//基準位置左上から
		itemPanelCollisionBox.uiPivot = UIWidget.Pivot.TopLeft;
		
		//衝突判定ボックスオブジェクトの作成
        GameObject itemPanelObj = UIManager.Instance.CreateCollisionBox(itemPanelCollisionBox, null);
        TerritorySelectItem scScript = itemPanelObj.AddComponent<TerritorySelectItem>();
        scScript.Init(this);

        UIManager.RelateParentChild(objTerritoryPanel, itemPanelObj, false);

        // CreateCloud also fills the cloud lists that Update checks, so the cloud animation can
        // run from the first frame after this.
        CreateCloud();

        CreateTerritoryBanner();
    }

    /// <summary>
    /// Shown only when the player data holds a banner path and TerritoryBanner allows it. The base
    /// frame is drawn right away; the image widget starts hidden, and BannerTexDL reveals it once
    /// the download succeeds.
    /// </summary>
    private void CreateTerritoryBanner() {
        if (DataManager.GetVPlayer().TerritoryBannerURL != string.Empty && TerritoryBanner.IsDispTerritoryBanner() == true) {
            int layoutX = (int)67;
            int layoutY = (int)104;
            int width = (int)411;
            int height = (int)100;

            UILayoutSprite layoutLogo = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_bannarbase", layoutX, layoutY, width, height, false);

            layoutLogo.uiPivot = UIWidget.Pivot.TopLeft;

            GameObject objLogo = UIManager.Instance.CreateSprite(layoutLogo, null, UISprite.Type.Sliced);
            UIManager.RelateParentChild(objTerritoryPanel, objLogo, false);

            UIAtlas atlas = UIManager.Instance.UICommonAtlas;

            Texture texture = atlas.texture;
            int texWid = texture.width;
            int texHei = texture.height;

            // Until the download arrives, the widget samples the fadeMask sprite of the shared
            // atlas. Atlas sprite coordinates count y from the top in pixels, while UV counts from
            // the bottom in 0 to 1, hence the flip. Example: in a 1024 by 1024 atlas, a sprite at
            // x 512, y 0, 256 wide and 128 high gives x0 0.5, width 0.25, height 0.125 and y0 1 -
            // 0 - 0.125 = 0.875.
            UISpriteData spriteData = atlas.GetSprite("fadeMask");

            // Whole texture, used only when the sprite is missing from the atlas.
            Rect uvRect = new Rect(0, 0, 1, 1);
            if (spriteData != null) {
                float wW = (float)spriteData.width / (float)texWid;
                float hH = (float)spriteData.height / (float)texHei;
                float x0 = (float)spriteData.x / (float)texWid;
                float y0 = 1.0f - (float)spriteData.y / (float)texHei - hH;

                uvRect = new Rect(x0, y0, wW, hH);
                Debug.Log(string.Format("texWid :: {0}, texHei :: {1}, uv0 :: {2}, uv1 :: {3}, uv2 :: {4}, uv3 :: {5}", texWid, texHei, uvRect.xMin, uvRect.yMin, uvRect.xMax, uvRect.yMax));
            } else {
                Debug.LogError("sprite data is null");
            }


            RECTS16 rect = new RECTS16(115, 110, 306, 75);
            UILayoutTexture layoutTexture = new UILayoutTexture(UILayer.LAYER_MIDDLE, texture, rect.x, rect.y, rect.w, rect.h, uvRect);
            layoutTexture.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject obj = UIManager.Instance.CreateTexture(layoutTexture, null, true);
            obj.name = "BannerTexture";

            obj.SetActive(false);

            UITexture uiTexture = obj.GetComponent<UITexture>();

            UIManager.RelateParentChild(objTerritoryPanel, obj, false);
            StartCoroutine(BannerTexDL(uiTexture));
        }
    }

    //バナーをダウンロード
    private IEnumerator BannerTexDL(UITexture tex) {
        string urlRoot = TQNetManager.HTML;         //HTML保存場所
        string bannerURL = DataManager.GetVPlayer().TerritoryBannerURL;

        string url = urlRoot + bannerURL;           //取得するバナー画像のURL

        bool isURLValid = (!string.IsNullOrEmpty(bannerURL)) ? true : false;

        Debug.Log(string.Format("Gacha banner URL is {0}", url));

        if (isURLValid == true) {

            using (WWW www = new WWW(url)) {
                //ダウンロード完了まで待機
                while (www.isDone == false) {
                    if (string.IsNullOrEmpty(www.error) == false) {
                        Debug.LogError(www.error);
                        break;
                    }
                    yield return null;
                }

                // A 1 by 1 ARGB32 texture without mipmaps; LoadImageIntoTexture resizes it to
                // match the downloaded image.
                bannerTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);

                if (string.IsNullOrEmpty(www.error) == true) {

                    www.LoadImageIntoTexture(bannerTexture);

                    tex.gameObject.SetActive(true);
                    tex.mainTexture = bannerTexture;

                    tex.uvRect = new Rect(0, 0, 1, 1);
                    tex.color = Color.white;

                    // The banner component is given the JobSelectManager it needs.
                    TerritoryBanner banner = tex.gameObject.AddComponent<TerritoryBanner>();
                    banner.SetJobMgrInstance(this.jobMgr);
                }
                else {
                    Destroy(bannerTexture);
                    Destroy(tex.gameObject);
                }

                //テクスチャが広い面積を消化していた場合に廃棄。
                Resources.UnloadUnusedAssets();
            }
        }
        else {
            //テクスチャが広い面積を消化していた場合に廃棄。
            Resources.UnloadUnusedAssets();
        }
    }

    //地域選択ボタン作成
    public void CreateTerritory() {
        // Builds one button per entry of GetTerritoryList, skipping inactive territories but never
        // the special entry 0. It then chooses at most one effect for a release or clear the
        // player has not seen yet. The release flag is read and reset here, so it only affects the
        // first build after it was raised.
        isStartSprAnime = true;
        bool isReleaseNewTerritory = JobReleaseManager.Instance.IsReleaseNewTerritory;
        JobReleaseManager.Instance.IsReleaseNewTerritory = false;

        int latestTerrID = GetLatestTerritoryID(isReleaseNewTerritory);

        bool isDispNewMrk = false;
        bool isDispCleared = false;
        RECTS16 rect = new RECTS16(); //クリアマークの座標と幅・高さ
        Vector3 btnPos = Vector3.zero; //クリアマークのボタンでの座標

        isToBeContinued = false;

        // The four arrays are parallel: index i of each one describes territoryList[i].
        int[] territoryList = GetTerritoryList(latestTerrID);
        POINTS16[] positions = GetTerritoryPos(territoryList);
        short[] btnWidth = GetBtnWidth(territoryList);
        short[] btnHeight = GetBtnHeight(territoryList);

        for(int i = 0; i < territoryList.Length; ++i)
        {
            //地域がアクティブかどうか
            if (territoryList[i] != 0 && DataManager.GetArrayTerritory().GetActiveF(territoryList[i]) == false) continue;

            //ボタン作成
            GameObject obj = null;

            // The button's center is the table's top-left corner plus a 19 pixel x offset plus
            // half the button size. For a territory at (100, 200) sized 114 by 114, the center is
            // (176, 257).
            int btnX = 19;
            int btnY = 0;
            UILayoutButton layoutBtn = new UILayoutButton(UILayer.LAYER_MIDDLE,
                                                        "qst_btn_area_"+territoryList[i].ToString("D2"), 
                                                        gameObject, "ClickedTerritoryButton",
                                                        positions[i].x + btnX + btnWidth[i] / 2, positions[i].y + btnY + btnHeight[i] / 2,
                                                        E_SE.CMN_CHOICE, string.Empty);

            obj = UIManager.Instance.CreateButton(layoutBtn, null, UISprite.Type.Simple);
            // The special territory is listed as 0 but named 1000, because ClickedTerritoryButton
            // reads the ID back from the name and treats 1000 as special.
            if (territoryList[i] == 0)
            {
                obj.name = 1000.ToString();
            }
            else
            {
                obj.name = territoryList[i].ToString();
            }

            obj.transform.parent = objTerritoryPanel.transform;

            // Each button also carries a TerritorySelectItem bound to this screen.
            TerritorySelectItem item = obj.AddComponent<TerritorySelectItem>();
            item.Init(this);

            // The name plate sits 102 pixels below the button's corner, and its sprite name uses
            // the two-digit territory ID; for example, 5 gives qst_btn_area_name_base_05.
            int nameX = 0;
            int nameY = 102;
            UILayoutSprite layoutBg = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_btn_area_name_base_" + string.Format("{0:00}", territoryList[i]), 
                                                        positions[i].x + nameX, positions[i].y + nameY, false);
            layoutBg.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject nameBg = UIManager.Instance.CreateSprite(layoutBg, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(obj, nameBg, false);

            //ボーナス表示作成
            CreateBonus(positions[i], i, obj);

            // An empty name means the territory is neither new nor cleared and gets no status
            // mark.
            string statusSprName = GetStatusSprName(territoryList[i]);

            if(statusSprName != string.Empty) {
                // The 48 by 48 mark sits 54 pixels below the button corner and is laid out from
                // its center, hence the half-size offsets.
                int statusSprX = 0;
                int statusSprY = 54;
                int statusSprW = 48;
                int statusSprH = 48;
                UILayoutSprite layoutStatusSpr = new UILayoutSprite(UILayer.LAYER_MIDDLE, statusSprName, 
                                                                    positions[i].x + statusSprX + statusSprW / 2,
                                                                    positions[i].y + statusSprY + statusSprH / 2, true);
                GameObject objSttSpr = UIManager.Instance.CreateSprite(layoutStatusSpr, null, UISprite.Type.Simple);

                UIManager.RelateParentChild(obj, objSttSpr, false);

                // Special territory tutorial: the button stays hidden, and its mark is kept for
                // the release effect chosen below.
                if (jobMgr.IsSpecialTerrTut == true && territoryList[i] == 0 && jobMgr.ConfigTutFlag == false) {
                    specialJobNewMrkObj = objSttSpr;
                    obj.SetActive(false);
                    specialJobBtn = obj;
                    isReleaseNewTerritory = true;
                }

                // A new territory whose appearance is not yet recorded in the config is hidden and
                // queued for the release effect. Recording it here means later builds take the
                // else branch and only animate the mark. The special entry 0 never takes this
                // path.
                if (statusSprName == "com_icon_new_00" && VConfigData.IsDirectAppearTerritory(territoryList[i]) == false && territoryList[i] != 0) { //ボタンを消して、後に演出後に出現するように
                    if (territoryList[i] != 0) {
                        newMrkObj = objSttSpr;
                        newMrkObj.name = "CreatedInTerritorySelect";
                        obj.SetActive(false);
                        releasedTerrBtn = obj;
                        releaseTerrID = territoryList[i];
                        isReleaseNewTerritory = true;
                        VConfigData.SetDirectAppearTerritory(territoryList[i], true);
                        isDispNewMrk = true;
                    }
                } else if (statusSprName == "com_icon_new_00") { //アニメのみ
                    
                    NewMrkSpriteAnimation script = objSttSpr.AddComponent<NewMrkSpriteAnimation>();
                    script.Init(objSttSpr);
                }

                // Same pattern for a clear mark not yet shown: the config records it,
                // isToBeContinued is worked out, and the mark's rectangle and world position are
                // kept for ClearMrkEffect.
                if (statusSprName == "com_icon_clear" && VConfigData.IsDirectClearTerritory(territoryList[i]) == false && territoryList[i] != 0) {
                    latestTerrBtn = obj;
                    latestTerrBtn.SetActive(false);

                    preLatestTerrID = territoryList[i];

                    isToBeContinued = IsToBeCotinuedAnimation(preLatestTerrID);

                    VConfigData.SetDirectClearTerritory(territoryList[i], true);
                    isDispCleared = true;

                    rect.x = (short)(positions[i].x + statusSprX);
                    rect.y = (short)(positions[i].y + statusSprY);
                    rect.w = (short)48;
                    rect.h = (short)48;
                    btnPos = objSttSpr.transform.position;
                }
            }
        }

        // Any pending effect needs input blocked; the finish callback removes this full-image
        // collision box again.
        if(isDispCleared || isDispNewMrk || jobMgr.IsSpecialTerrTut) {

            //疑似ボタンの作成
            int colX = 0;
            int colY = 0;
            int width = UIManager.Instance.ImageWidth;
            int height = UIManager.Instance.ImageHeight;
            UILayoutCollisionBox pseBtnCol = new UILayoutCollisionBox(UILayer.LAYER_FOREFRONT,	colX, colY, width, height);
            pseBtnCol.uiPivot = UIWidget.Pivot.TopLeft;
            collisionBoxObj = UIManager.Instance.CreateCollisionBox(pseBtnCol, null);
        }

        // Only the first matching branch runs. A clear alone uses ClearMrkEffect, with the panel
        // as parent, and shows the button at once. A release alone, or a release together with a
        // clear, uses ReleaseNewTerritoryEffect and passes -1 or the cleared ID. The special
        // tutorial branch comes before the combined one, so it wins when a release, a clear and
        // the tutorial all apply. With nothing to show, the screen is marked finished at once.
        if(isDispCleared && !isDispNewMrk) { //クリアアニメのみ

            // Only this clear-only path records the continue flag for the cleared territory.
            VConfigData.SetDirectContinueTerritory(preLatestTerrID, true);
            latestTerrBtn.SetActive(true);
            ClearMrkEffect script = gameObject.AddComponent<ClearMrkEffect>();
            script.SetFinishClearMrkAnimationCallbackFunc(FinishClearMrkAnimation);

            script.StartClearMrkAnimation(UILayer.LAYER_MIDDLE, rect, latestTerrBtn.transform.parent.gameObject, btnPos);
        } else if(isDispNewMrk && !isDispCleared) { //新規アニメのみ

            ReleaseNewTerritoryEffect script = gameObject.AddComponent<ReleaseNewTerritoryEffect>();
            script.SetFinishReleaseTerritoryCallbackFunc(FinishReleaseTerritory);
            script.RequestReleaseTerritoryEffect(releaseTerrID, objTerritoryPanel, newMrkObj, -1);
        } else if (jobMgr.IsSpecialTerrTut) {
            //特殊地域の解放演出
            ReleaseNewTerritoryEffect spScript = gameObject.AddComponent<ReleaseNewTerritoryEffect>();
            spScript.SetFinishReleaseTerritoryCallbackFunc(FinishSpecialJobRelease);
            spScript.RequestReleaseTerritoryEffect(0, objTerritoryPanel, specialJobNewMrkObj, -1);
            // Cleared here as well as in FinishSpecialJobRelease, so a rebuild before the effect
            // ends does not pick the tutorial branch again.
            jobMgr.IsSpecialTerrTut = false;
        } else if(isDispNewMrk && isDispCleared) { //リリースとクリアの両方
            ReleaseNewTerritoryEffect script = gameObject.AddComponent<ReleaseNewTerritoryEffect>();
            script.SetFinishReleaseTerritoryCallbackFunc(FinishReleaseTerritory);
            script.RequestReleaseTerritoryEffect(releaseTerrID, objTerritoryPanel, newMrkObj, preLatestTerrID);
        } else if (!isDispNewMrk && !isDispCleared) {
            isFinishReleaseAnimation = true;
        }
    }


    //ニューマークの演出終了時に呼び出す関数
    private void FinishReleaseTerritory() {
        // Finish callback of the release effect, also used in the combined case. It shows the new
        // button, shows the cleared button if one was hidden, and lifts the input block.
        releasedTerrBtn.SetActive(true);
        isFinishReleaseAnimation = true;

        if(latestTerrBtn != null) {
            latestTerrBtn.SetActive(true);
        }
        
        if(collisionBoxObj != null) {
            Destroy(collisionBoxObj);
        }
    }


    /// <summary>
    /// Finish callback of the special territory effect. It reveals the hidden special button, or
    /// logs an error if there is none, and lifts the input block.
    /// </summary>
    private void FinishSpecialJobRelease() {
        if(specialJobBtn == null) {
            Debug.LogError("specialJobBtn = null!!");
        } else {
            specialJobBtn.SetActive(true);
        }

        jobMgr.IsSpecialTerrTut = false;

        isFinishReleaseAnimation = true;

        if (collisionBoxObj != null) {
            Destroy(collisionBoxObj);
        }
    }

    
    //クリアのマークの演出終了時に呼び出す関数
    private void FinishClearMrkAnimation() {
        // Finish callback of the clear-only effect. Without a coming-soon image, the screen counts
        // as finished now. Otherwise the image fades in from alpha 0 over FADE_TIME, and the
        // finish flag waits for a click in Update.
        Destroy(collisionBoxObj);

        if(isToBeContinued) {
            int contX = (int)0;
            int contY = (int)0;

            UILayoutActiveSprite layoutActiveSpr = new UILayoutActiveSprite(UILayer.LAYER_FOREFRONT, "qst_stl_comingsoon", contX, contY);
            layoutActiveSpr.uiPivot = UIWidget.Pivot.TopLeft;
            objContinueStl = UIManager.Instance.CreateActiveSprite( layoutActiveSpr, null, UISprite.Type.Simple );
            UISprite sprite = objContinueStl.GetComponent<UISprite>();
            sprite.alpha = 0;

            // The callback is passed by name as a string, so renaming FinishContinuedAnimation
            // also requires changing this text.
            UIAnimeRequestParamFloat param
                = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, FADE_TIME, 1.0f, this,
                    "FinishContinuedAnimation");
            UIAnimeManager.Instance.RequestAnime(objContinueStl, param);
        }
        else {
            isFinishReleaseAnimation = true;
        }
    }

    /// <summary>
    /// Called when the fade-in ends; only after this does Update accept the dismissing click.
    /// </summary>
    private void FinishContinuedAnimation() {
        isDispContinued = true;
    }

    /// <summary>
    /// True when any territory in the player data is inactive and has an ID above the one just
    /// cleared. For example, clearing 3 while 4 is inactive gives true. Every entry is checked, so
    /// the order of the data does not matter.
    /// </summary>
    private bool IsToBeCotinuedAnimation(int _clearedTerrID) {
        VTerritoryData vData = DataManager.GetVTerritory();

        for (int i = 0; i < vData.NUM; i++) {
            int tempTerrID = vData.GetTerritoryID(i);
            if (DataManager.GetArrayTerritory().GetActiveF(tempTerrID) == false && tempTerrID > _clearedTerrID) {
                return true;
            }
        }

        return false;
    }

    //ボーナス表示があるのなら、作成
    private void CreateBonus(POINTS16 pos, int index, GameObject parent) {
        //スプライト生成
        List<string> parentList = new List<string>();

        // index equals NUM only for the special entry that GetTerritoryList appends after all
        // territories. There, a guerrilla event adds campaign00 and any of the four special
        // campaigns adds campaign01. Only the first name is drawn, and when both exist Update
        // crossfades between them. An ordinary territory gets campaign01 when any of its four
        // campaign flags, read at this list index, is set.
        if (index == DataManager.GetVTerritory().NUM) {
            if (DataManager.GetVTerritory().SpecialGuerrillaF) {
                parentList.Add("qst_btn_area_campaign00_00");
                isExistGuerrilla = true;
            }
            bool special = DataManager.GetVTerritory().SpecialPlaypointF;
            bool special2 = DataManager.GetVTerritory().SpecialHakuF;
            bool special3 = DataManager.GetVTerritory().SpecialDropF;
            bool special4 = DataManager.GetVTerritory().SpecialExperienceF;

            if (special || special2 || special3 || special4) {
                parentList.Add("qst_btn_area_campaign01_00");
                isExistBonus = true;
            }
        }
        else {
            bool playPoint = DataManager.GetVTerritory().GetCampaignPlaypointF(index);
            bool haku = DataManager.GetVTerritory().GetCampaignHakuF(index);
            bool drop = DataManager.GetVTerritory().GetCampaignDropF(index);
            bool experience = DataManager.GetVTerritory().GetCampaignExperienceF(index);

            if (playPoint || haku || drop || experience) {
                parentList.Add("qst_btn_area_campaign01_00");
            }
        }

        // The sprite is kept so Update can animate it: ordinary sprites go into the shared list,
        // and the special one into its own field.
        if(parentList.Count > 0)
        {
            UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, parentList[0], pos.x, pos.y, false);
            layout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject obj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(parent, obj, false);

            if(index == DataManager.GetVTerritory().NUM)
            {
                specialTerrBonusSpr = obj.GetComponent<UISprite>();
            }
            else
            {
                normalTerrBonusSpr.Add(obj.GetComponent<UISprite>());
            }
        }
    }

    /// <summary>
    /// Linear search for a territory's position in the player data. With duplicates the last match
    /// wins; with no match it returns 0, which is the first entry's index.
    /// </summary>
    private int GetTerritoryDataIndex(int _territoryID) {
        int territoryDataIndex = 0;
        for (int i = 0; i < DataManager.GetVTerritory().NUM; i++) {
            if (DataManager.GetVTerritory().GetTerritoryID(i) == _territoryID) {
                territoryDataIndex = i;
            }
        }

        return territoryDataIndex;
    }

    //ステータススプライト名の取得
    private string GetStatusSprName(int _territoryID) {

        // ID 0 is the special territory, whose status is stored separately.
        StatusType status = StatusType.INVALID_STATUS_TYPE;

        if(_territoryID == 0) {
            status = DataManager.GetVTerritory().SpecialStatus;
        }
        else {
            status = DataManager.GetVTerritory().GetStatus(GetTerritoryDataIndex(_territoryID));
        }

        string sprName = string.Empty;

        //表示スプライト
        switch(status) {
        case StatusType.STT_CLEARED:
            sprName = "com_icon_clear";
            break;
        case StatusType.STT_NEW:
            sprName = "com_icon_new_00";
            break;
        default:
            break;
        }

        return sprName;
    }

    /// <summary>
    /// Start and end points for the five drifting clouds, in the order cloudObj 2 to 6. Only the y
    /// of each cloudPos is used. Start x is half the cloud's width left of the screen edge and end
    /// x is half its width past the image width, so a cloud wraps around fully off screen. For
    /// width 325, integer division gives a start of -162 and an end of ImageWidth + 162.
    /// </summary>
    private void InitCloudAnimation() {
        cloudObj = new List<GameObject>();
        cloudDefScale = new List<Vector3>();
        cloudDefPos = new List<Vector3>();
        cloudStartPos = new List<Vector3>();
        cloudEndPos = new List<Vector3>();

        UIManager ins = UIManager.Instance;

        int[] cloudWidth = new int[]{
            325,
            670,
            143,
            287,
            217
        };

        POINTS16[] cloudPos = new POINTS16[] {
            new POINTS16(539, 799),
            new POINTS16(309, 888),
            new POINTS16(276, 635),
            new POINTS16(0, 748),
            new POINTS16(11, 229)
        };

        for(int i = 0; i < cloudPos.Length; i++) {
            Vector3 sPos = UIManager.ScreenToWorldPoint(-cloudWidth[i] / 2, cloudPos[i].y);
            cloudStartPos.Add(new Vector3(sPos.x, sPos.y, sPos.z));
        }

        for(int i = 0; i < cloudPos.Length; i++) {
            Vector3 ePos = UIManager.ScreenToWorldPoint(ins.ImageWidth + cloudWidth[i] / 2, cloudPos[i].y);
            cloudEndPos.Add(new Vector3(ePos.x, ePos.y, ePos.z));
        }
    }

    /// <summary>
    /// Creates seven clouds, none of them parented to objTerritoryPanel, so they stay put while the
    /// panel is dragged and are destroyed separately. The first two are enlarged and pulse; the
    /// first is also mirrored by a 180 degree turn about y. Each default scale is recorded after
    /// enlargement, so pulsing multiplies the enlarged size.
    /// </summary>
    private void CreateCloud() {

        InitCloudAnimation();

        int cloudLayoutX = (int)523;
        int cloudLayoutY = (int)137;

        UILayoutSprite layoutCloud = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_area_cloud_03", cloudLayoutX, cloudLayoutY, false);

        GameObject objCloud = UIManager.Instance.CreateSprite(layoutCloud, null, UISprite.Type.Simple);

        objCloud.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Vector3 defCloudScale = objCloud.transform.localScale;
        objCloud.transform.localScale = new Vector3(defCloudScale.x * 1.8f,
                                                    defCloudScale.y * 1.8f,
                                                    defCloudScale.z);

        // The order of the Add calls fixes each cloud's index, which UpdateCloudScale and
        // UpdateCloudPosition depend on.
        cloudObj.Add(objCloud);
        cloudDefScale.Add(objCloud.transform.localScale);
        cloudDefPos.Add(objCloud.transform.localPosition);

        int cloudLayoutX2 = (int)257;
        int cloudLayoutY2 = (int)80;
        UILayoutSprite layoutCloud2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_area_cloud_03", cloudLayoutX2, cloudLayoutY2, false);

        GameObject objCloud2 = UIManager.Instance.CreateSprite(layoutCloud2, null, UISprite.Type.Simple);

        Vector3 defCloud2Scale = objCloud2.transform.localScale;
        objCloud2.transform.localScale = new Vector3(defCloud2Scale.x * 2.0f,
                                                    defCloud2Scale.y * 2.0f,
                                                    defCloud2Scale.z);
        cloudObj.Add(objCloud2);
        cloudDefScale.Add(objCloud2.transform.localScale);
        cloudDefPos.Add(objCloud2.transform.localPosition);

        int cloudLayoutX3 = (int)539;
        int cloudLayoutY3 = (int)799;

        UILayoutSprite layoutCloud3 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_area_cloud_01", cloudLayoutX3, cloudLayoutY3, false);

        GameObject objCloud3 = UIManager.Instance.CreateSprite(layoutCloud3, null, UISprite.Type.Simple);

        Vector3 defCloud3Scale = objCloud3.transform.localScale;
        objCloud3.transform.localScale = new Vector3(defCloud3Scale.x * 1.5f,
                                                    defCloud3Scale.y * 1.5f,
                                                    defCloud3Scale.z);
        cloudObj.Add(objCloud3);
        cloudDefScale.Add(objCloud3.transform.localScale);
        cloudDefPos.Add(objCloud3.transform.localPosition);

        int cloudLayoutX4 = (int)309;
        int cloudLayoutY4 = (int)888;

        UILayoutSprite layoutCloud4 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_area_cloud_02", cloudLayoutX4, cloudLayoutY4, false);

        GameObject objCloud4 = UIManager.Instance.CreateSprite(layoutCloud4, null, UISprite.Type.Simple);

        Vector3 defCloud4Scale = objCloud4.transform.localScale;
        objCloud4.transform.localScale = new Vector3(defCloud4Scale.x * 2.0f,
                                                    defCloud4Scale.y * 2.0f,
                                                    defCloud4Scale.z);

        cloudObj.Add(objCloud4);
        cloudDefScale.Add(objCloud4.transform.localScale);
        cloudDefPos.Add(objCloud4.transform.localPosition);

        int cloudLayoutX5 = (int)276;
        int cloudLayoutY5 = (int)635;

        UILayoutSprite layoutCloud5 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_area_cloud_00", cloudLayoutX5, cloudLayoutY5, false);

        GameObject objCloud5 = UIManager.Instance.CreateSprite(layoutCloud5, null, UISprite.Type.Simple);

        Vector3 defCloud5Scale = objCloud5.transform.localScale;
        objCloud5.transform.localScale = new Vector3(defCloud5Scale.x * 0.75f,
                                                    defCloud5Scale.y * 0.75f,
                                                    defCloud5Scale.z);

        cloudObj.Add(objCloud5);
        cloudDefScale.Add(objCloud5.transform.localScale);
        cloudDefPos.Add(objCloud5.transform.localPosition);

        int cloudLayoutX6 = (int)0;
        int cloudLayoutY6 = (int)748;

        UILayoutSprite layoutCloud6 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_area_cloud_00", cloudLayoutX6, cloudLayoutY6, false);

        GameObject objCloud6 = UIManager.Instance.CreateSprite(layoutCloud6, null, UISprite.Type.Simple);

        Vector3 defCloud6Scale = objCloud6.transform.localScale;
        objCloud6.transform.localScale = new Vector3(defCloud6Scale.x * 1.5f,
                                                    defCloud6Scale.y * 1.5f,
                                                    defCloud6Scale.z);

        cloudObj.Add(objCloud6);
        cloudDefScale.Add(objCloud6.transform.localScale);
        cloudDefPos.Add(objCloud6.transform.localPosition);

        int cloudLayoutX7 = (int)11;
        int cloudLayoutY7 = (int)229;

        UILayoutSprite layoutCloud7 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_area_cloud_01", cloudLayoutX7, cloudLayoutY7, false);

        GameObject objCloud7 = UIManager.Instance.CreateSprite(layoutCloud7, null, UISprite.Type.Simple);

        cloudObj.Add(objCloud7);
        cloudDefScale.Add(objCloud7.transform.localScale);
        cloudDefPos.Add(objCloud7.transform.localPosition);

        isCloudAnime = true;
    }

    /// <summary>
    /// Table positions for each territory. The special entry 0 is not in the table and uses a fixed
    /// (45, 515).
    /// </summary>
    private POINTS16[] GetTerritoryPos(int[] territoryList)
    {
        List<POINTS16> posList = new List<POINTS16>();
        FArrayTerritoryData tData = DataManager.GetArrayTerritory();

        for (int i = 0; i < territoryList.Length; ++i) {
            if (territoryList[i] != 0) {
                short posX = (short)tData.GetPosX(territoryList[i]);
                short posY = (short)tData.GetPosY(territoryList[i]);

                POINTS16 points = new POINTS16(posX, posY);
                posList.Add(points);
            }
            else {
                POINTS16 pos = new POINTS16(45, 515);
                posList.Add(pos);
            }
        }
        

        return posList.ToArray();
    }

    /// <summary>
    /// Button widths from the table, with 114 for the special entry; GetBtnHeight works the same
    /// way for heights.
    /// </summary>
    private short[] GetBtnWidth(int[] territoryList)
    {
        FArrayTerritoryData tData = DataManager.GetArrayTerritory();

        List<short> widList = new List<short>();

        for(int i = 0; i < territoryList.Length; ++i)
        {
            if (territoryList[i] != 0)
            {
                short btnWid = (short)tData.GetSizeX(territoryList[i]);
                widList.Add(btnWid);
            }
            else
            {
                widList.Add((short)114);
            }
            
        }

        return widList.ToArray();
    }

    private short[] GetBtnHeight(int[] territoryList)
    {
        FArrayTerritoryData tData = DataManager.GetArrayTerritory();

        List<short> heightList = new List<short>();

        for (int i = 0; i < territoryList.Length; ++i)
        {
            if (territoryList[i] != 0)
            {
                short btnHeight = (short)tData.GetSizeY(territoryList[i]);
                heightList.Add(btnHeight);
            }
            else
            {
                heightList.Add((short)114);
            }
        }

        return heightList.ToArray();
    }

    //NewMarkを表示するかどうか
    private bool IsDispNewMrk(int _territoryID) {
        // Reads the highest released area and job. Any territory below the one that owns that area
        // never shows the mark. Otherwise the mark shows only while the highest released job does
        // not exceed the first job of that territory's first area; for example, if that first job
        // is 40 and job 41 is released, it returns false.
        int maxAreaID = JobReleaseManager.Instance.AreaID;
        int belongTerritoryID = DataManager.GetArrayArea().GetBelongTerritoryID(maxAreaID);

        if(belongTerritoryID > _territoryID) {
            return false; //現在解放中の地域の地域IDよりも大きい場合は表示しない
        } else {
            int maxJobID = JobReleaseManager.Instance.JobID;
            int minAreaID = DataManager.GetArrayTerritory().GetEntryAreaID(belongTerritoryID, 0);
            int entryMaxJobID = DataManager.GetArrayArea().GetEntryJobID(minAreaID, 0);

            if(maxJobID > entryMaxJobID) { //もし100%解放後だとしたら次の地域開放の演出になるのでここでは開放しない

                return false;

            } else {
                return true;
            }
        }
    }

    /// <summary>
    /// Territory IDs are sorted ascending and, once the tutorial has ended, 0 is added at
    /// the end for the special territory. That puts it at index NUM, the position CreateBonus
    /// checks for.
    /// </summary>
    private int[] GetTerritoryList(int latestTerritoryID) {
        List<int> territoryList = new List<int>();
        //解放されている地域一覧を取得
        for(int i = 0; i  < DataManager.GetVTerritory().NUM; i++) {
            territoryList.Add((int)DataManager.GetVTerritory().GetTerritoryID(i));
        }

        // Sorting makes the button order independent of the order of the data.
        territoryList.Sort();

        List<int> resultList = new List<int>(territoryList);

        if(TutorialManager.TutorialProgress > eTutorial.EV_MITAMA_END) { //特殊地域解放時は地域が一つ多くなる
            resultList.Add(0);
        }

        return resultList.ToArray();
    }

    //最後に解放した地域のIDの取得
    private int GetLatestTerritoryID(bool isRelease) {
        // Takes the ID at the last data index, in data order rather than sorted order, so NUM must
        // be at least 1 for the index to be valid. The isRelease argument does not change the
        // result.
        int last = DataManager.GetVTerritory().NUM;
        int id = DataManager.GetVTerritory().GetTerritoryID(last - 1);

        return id;
    }

    //クリックしたときに呼ばれる関数
    private void ClickedTerritoryButton(GameObject obj) {
        // The button name carries the territory ID (see CreateTerritory), so renaming the buttons
        // would break this parse.
        int territoryID = int.Parse(obj.name);

        // 特殊地域の地域ID(1000)の場合
        if(territoryID == 1000) {
            DeckManager.Instance.territoryID = territoryID;
            DeckManager.Instance.JobType = JobType.JT_SPECIAL;
        }
        else {
            DeckManager.Instance.JobType = JobType.JT_NORMAL;
            DeckManager.Instance.territoryID = territoryID;
        }

        // Fades out, shows the loading mark and turns event notification off while the request
        // runs; the callbacks undo all three.
        UIManager.Instance.FadeOut(-1.0f, 1.0f, false);
        UIManager.Instance.SetDispNowLoading(true);
        UIManager.SetEventNotification(false);

        // 通常地域の場合
        if(territoryID != 1000)
        {
            NetUtil.Territory((ushort)territoryID,
                new TQProtocolManager.CallBackProtocol(CB_TERRITORY_SUCCESS),
                new TQProtocolManager.CallBackProtocol(CB_PROTO_FAILED));
        }
        else if(territoryID == 1000)
        {
            NetUtil.SpecialCommand(new TQProtocolManager.CallBackProtocol(CB_SPECIAL_COMMAND_SUCCESS),
                new TQProtocolManager.CallBackProtocol(CB_SPECIAL_COMMAND_FAILED));
        }
    }

    #region 通常の地域選択プロトコル
    /// <summary>
    /// Reply for a normal territory: stops the clouds, restores the UI and lets NetUtil handle the
    /// reply. It then checks whether machines in the area changed, setting the area release flag
    /// for the chosen territory if so, before handing over to JobSelectManager. The check component
    /// is reused if it is present and added otherwise.
    /// </summary>
    private bool CB_TERRITORY_SUCCESS( Proto _proto, object _param)
    {
        isCloudAnime = false;

        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);
        
        NetUtil.CB_TERRITORY_SUCCESS( _proto, _param );

        //戻ってくるステージによっては登録した編成を無視して変更されている場合がある。
        ReleaseFlagCheck checkScript = gameObject.GetComponent<ReleaseFlagCheck>();
        if(checkScript == null)
        {
            checkScript = gameObject.AddComponent<ReleaseFlagCheck>();
        }

        if(checkScript.IsChangeMachineInArea() == true)
        {
            checkScript.SetAreaReleaseFlag(DeckManager.Instance.territoryID);
        }

        jobMgr.ClickedTerritoryBtn();

        return true;
    }

    /// <summary>
    /// Fades back in and opens a retry dialog. _param is cast to JSONPack, so any other type throws
    /// here.
    /// </summary>
    private bool CB_PROTO_FAILED( Proto _proto, object _param)
    {
        UIManager.Instance.FadeIn(-1.0f);
        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);

        JSONPack pack = (JSONPack)_param;
        NetErrorDialog.RetryYesNoDialog(pack, new YesNoDialog.YesNoDialogCallbackFunc(ResultNetErrorYesNo));

        return NetUtil.CB_PROTO_FAILED( _proto, _param );
    }

    /// <summary>
    /// Yes resends the request with the territory ID stored in DeckManager at click time; No
    /// returns to the start scene.
    /// </summary>
    private void ResultNetErrorYesNo(bool isYes) {
        if(isYes) {
            UIManager.SetEventNotification(false);

            UIManager.Instance.FadeOut(-1.0f, 1.0f, false);
            UIManager.Instance.SetDispNowLoading(true);
            NetUtil.Territory((ushort)DeckManager.Instance.territoryID,
                new TQProtocolManager.CallBackProtocol(CB_TERRITORY_SUCCESS),
                new TQProtocolManager.CallBackProtocol(CB_PROTO_FAILED));
        }
        else {
            
            SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
        }
    }
    #endregion

    #region 特殊地域選択プロトコル
    /// <summary>
    /// Reply for the special territory: the same steps as the normal reply, without the machine
    /// check.
    /// </summary>
    private bool CB_SPECIAL_COMMAND_SUCCESS(Proto _proto, object _param) {

        isCloudAnime = false;

        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);        

        NetUtil.CB_SPECIAL_COMMAND_SUCCESS(_proto, _param);

        jobMgr.ClickedTerritoryBtn();
        
        return true;
    }

    private bool CB_SPECIAL_COMMAND_FAILED(Proto _proto, object _param) {
        UIManager.Instance.FadeIn(-1.0f);
        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);

        JSONPack pack = (JSONPack)_param;
        NetErrorDialog.RetryYesNoDialog(pack, new YesNoDialog.YesNoDialogCallbackFunc(ResultNetErrorSpecialYesNo));
        

        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// Retry path for the special command, following ResultNetErrorYesNo.
    /// </summary>
    private void ResultNetErrorSpecialYesNo(bool isYes) {
        if(isYes) {
            UIManager.Instance.FadeOut(-1.0f, 1.0f, false);
            UIManager.Instance.SetDispNowLoading(true);
            UIManager.SetEventNotification(false);

            NetUtil.SpecialCommand(new TQProtocolManager.CallBackProtocol(CB_SPECIAL_COMMAND_SUCCESS),
                new TQProtocolManager.CallBackProtocol(CB_SPECIAL_COMMAND_FAILED));
        }
        else {
            
            SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
        }
    }
    #endregion

    /// <summary>
    /// Flip-book for the campaign sprites at one frame per SEC_PER_SPR. Frames run from 01 to 06;
    /// the seventh step wraps to 00 and starts a pause. normalAnimeTimer runs through both run and
    /// pause, so the pause ends 7 × 0.1 + 2.0 = 2.7 seconds into the cycle, which leaves about 2
    /// seconds of rest. The special sprite follows the same frames unless it is crossfading.
    /// </summary>
    private void UpdateNormalTerrBonusSpr() {
        normalAnimeTimer += Time.deltaTime;

        if(!isWait) {

            normalSprDispTimer += Time.deltaTime;
            if(normalSprDispTimer >= SEC_PER_SPR) {

                normalBonusSprIdx++;

                if(normalBonusSprIdx == BONUS_SPR_NUM) {

                    normalBonusSprIdx = 0;
                    isWait = true;
                }

                normalSprDispTimer = 0.0f;

                for(int i = 0; i < normalTerrBonusSpr.Count; i++) {
                    normalTerrBonusSpr[i].spriteName = "qst_btn_area_campaign01_" + string.Format("{0:00}", normalBonusSprIdx);
                }

                if(!IsFadeBonusSpr() && specialTerrBonusSpr != null) {
                    string baseName = isExistBonus ? "qst_btn_area_campaign01_" : "qst_btn_area_campaign00_";
                    specialTerrBonusSpr.spriteName = baseName + string.Format("{0:00}", normalBonusSprIdx);
                }
            }
        } else {
            // During the pause, every sprite is set back to frame 00 on each frame.
            normalBonusSprIdx = 0;

            for(int i = 0; i < normalTerrBonusSpr.Count; i++) {
                normalTerrBonusSpr[i].spriteName = "qst_btn_area_campaign01_" + string.Format("{0:00}", normalBonusSprIdx);
            }
            // This hold tests the guerrilla flag directly instead of IsFadeBonusSpr.
            if(!DataManager.GetVTerritory().SpecialGuerrillaF && specialTerrBonusSpr != null) {
                string baseName = isExistBonus ? "qst_btn_area_campaign01_" : "qst_btn_area_campaign00_";
                specialTerrBonusSpr.spriteName = baseName + string.Format("{0:00}", normalBonusSprIdx);
            }

            if(normalAnimeTimer >= (SEC_PER_SPR * BONUS_SPR_NUM) + WAIT_TIME) {
                isWait = false;
                normalAnimeTimer = 0.0f;
            }
        }
    }

    /// <summary>
    /// Crossfade mode: the special territory has both a guerrilla event and a campaign.
    /// </summary>
    private bool IsFadeBonusSpr() {
        return isExistBonus && isExistGuerrilla;
    }

    /// <summary>
    /// Fades the special sprite out over FADE_TIME, swaps its image at alpha 0, fades it back in
    /// and repeats, so a full round trip takes one second. Each swap flips isDispGuerrilla to
    /// choose the next image.
    /// </summary>
    private void UpdateSpecialTerrBonusSpr() {
        if(specialTerrBonusSpr != null) {
            if(fadeState == E_FADE_STATE.FADE_OUT) {
                specialTerrBonusSpr.alpha -= Time.deltaTime / FADE_TIME;
                if(specialTerrBonusSpr.alpha <= 0.0f) {
                    fadeState = E_FADE_STATE.FADE_IN;

                    if(isDispGuerrilla) {
                        specialTerrBonusSpr.spriteName = "qst_btn_area_campaign01_00";
                        isDispGuerrilla = false;
                    } else {
                        specialTerrBonusSpr.spriteName = "qst_btn_area_campaign00_00";
                        isDispGuerrilla = true;
                    }
                }
            } else {
                specialTerrBonusSpr.alpha += Time.deltaTime / FADE_TIME;
                if(specialTerrBonusSpr.alpha >= 1.0f) {
                    fadeState = E_FADE_STATE.FADE_OUT;
                }
            }
        }
        
    }

    //拡縮処理
    private void UpdateCloudScale() {

        //一定フレーム間は拡縮を行い、残りのフレーム間は何もしない
        if(scaleTimer <= SCALE_KEY_FRAME) {

            // From 0 to 3 seconds, cloud 0 grows by 1/60 and cloud 1 by 1/54 of its default scale
            // per second, reaching 1.05 and about 1.056 at 3.
            float scaleNum = (1.0f * scaleTimer / 60.0f) + 1.0f;

            Vector3 cloud0DefScale = cloudDefScale[ 0 ];
            cloudObj[0].transform.localScale = new Vector3(cloud0DefScale.x * scaleNum,
                                                        cloud0DefScale.y * scaleNum,
                                                        cloud0DefScale.z);

            float scaleNum2 = (1.0f * scaleTimer / 54.0f) + 1.0f;

            Vector3 cloud1DefScale = cloudDefScale[1];
            cloudObj[1].transform.localScale = new Vector3(cloud1DefScale.x * scaleNum2,
                                                        cloud1DefScale.y * scaleNum2,
                                                        cloud1DefScale.z);
        } else if(scaleTimer > SCALE_KEY_FRAME && scaleTimer <= SCALE_ANIMATION_END) {

            // From 3 to 6 seconds, the same slopes run downward from those peaks, so both clouds
            // are back to 1.0 at 6; for example, at 4.5 cloud 0 is at 1.05 - 0.025 = 1.025.
            float scaleNum = (-1.0f * (scaleTimer - SCALE_KEY_FRAME) / 60.0f) + 1.0f + (SCALE_KEY_FRAME / 60.0f);

            Vector3 cloud0DefScale = cloudDefScale[ 0 ];
            cloudObj[ 0 ].transform.localScale = new Vector3( cloud0DefScale.x * scaleNum,
                                                        cloud0DefScale.y * scaleNum,
                                                        cloud0DefScale.z );

            float scaleNum2 = (-1.0f * (scaleTimer - SCALE_KEY_FRAME) / 54.0f) + 1.0f + (SCALE_KEY_FRAME / 54.0f);
            Vector3 cloud1DefScale = cloudDefScale[1];
            cloudObj[1].transform.localScale = new Vector3(cloud1DefScale.x * scaleNum2,
                                                        cloud1DefScale.y * scaleNum2,
                                                        cloud1DefScale.z);
        } else if(scaleTimer > SCALE_ANIMATION_END) {
            // Past 6 seconds the timer restarts, and the scales are left as they are on that
            // frame.
            scaleTimer = 0;
        }
    }

    //左から右に流れるアニメーション
    private void UpdateCloudPosition() {
        float t = Time.deltaTime;

        float[] moveSpeed = new float[]{
            DOT_PER_SEC_3,
            DOT_PER_SEC_4,
            DOT_PER_SEC_5,
            DOT_PER_SEC_6,
            DOT_PER_SEC_7
        };

        // World units per screen pixel, which turns speeds given in pixels per second into world
        // distances. Each frame a cloud moves diff × speed × deltaTime; at 16 pixels per second
        // and 30 frames per second, that is about 0.53 pixels per frame.
        float diff = CalcDiffPerDot();

        for(int i = 2; i < 7; i++) {

            float diffByFrame = diff * moveSpeed[i - 2];
            float movePosX = diffByFrame * t;

            Vector3 currentPos = cloudObj[i].transform.localPosition;
            cloudObj[i].transform.localPosition = new Vector3(currentPos.x + movePosX, currentPos.y, currentPos.z);

            // A cloud past its end point jumps back to its start point, which also resets its y
            // and z.
            if(cloudObj[i].transform.localPosition.x > cloudEndPos[i-2].x) {
                cloudObj[i].transform.localPosition = new Vector3(cloudStartPos[i-2].x, cloudStartPos[i-2].y, cloudStartPos[i-2].z);
            } 
        }

    }

    /// <summary>
    /// World x distance between screen x 0 and screen x 1, that is, the width of one screen pixel.
    /// </summary>
    private float CalcDiffPerDot() {
        Vector3 zeroDotPos = UIManager.ScreenToWorldPoint(0, 0);
        return (UIManager.ScreenToWorldPoint(1, 0).x - zeroDotPos.x);
    }

	// Update is called once per frame
    private void Update() {

        // The campaign animation runs only once the buttons exist, and the crossfade only when the
        // special sprite holds both images.
        if(isStartSprAnime) {
            UpdateNormalTerrBonusSpr();

            if(IsFadeBonusSpr()) {
                UpdateSpecialTerrBonusSpr();
            }
        }

        // The clouds need both the flag and the built lists. scaleTimer advances only here, so
        // stopping the clouds also freezes the pulse.
        if(isCloudAnime && cloudObj != null) {
            scaleTimer += Time.deltaTime;

            UpdateCloudScale();

            UpdateCloudPosition();
        }

        // After the coming-soon image has faded in, the first left mouse button press dismisses it
        // and ends the screen's release sequence.
        if(isDispContinued && Input.GetMouseButtonDown(0)) {
            isFinishReleaseAnimation = true;
            Destroy(objContinueStl);
        }
    }
}

/*
 * Builds and runs a screen-sized detail panel for one mitama. CreateMitamaInfo places the
 * background, the name and title bars, the cost and level block, the card image, the rarity stars,
 * the passive-skill icons, a two-page swipeable detail pager and the close and favorite buttons
 * under one root object, then starts an entry animation. The card texture loads asynchronously
 * behind a spinning placeholder, and UIManager event notification stays off until both the entry
 * animation and the load have finished. Update drives the page arrows, the spinner, bonus-label
 * fading and the high-rarity star flicker each frame. OnFinalize plays the exit animation;
 * FinishOutAnime then invokes the caller's callback, frees the card atlas and texture, and
 * destroys the root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MitamaInformation : MonoBehaviour
{
    /// <summary>
    /// Invoked by FinishOutAnime once the exit animation has ended, before the root object is
    /// destroyed.
    /// </summary>
    public delegate void FinishOutAnimeCallback();

    /// <summary>
    /// Invoked with no arguments when the close button is pressed.
    /// </summary>
    public delegate void PushBackButtonCallback();

    /// <summary>
    /// Receives the unique ID given to CreateMitamaInfo when the favorite button is pressed. That
    /// button exists only when the ID is non-zero and resolves to a VMitama.
    /// </summary>
    public delegate void PushRegisterFavoriteButtonCallback(ulong uniqId);

    /// <summary>
    /// Pairs a cost-off star sprite with the local scale it had when CreateCostStar created it.
    /// </summary>
    private class CostRarity
    {
        public GameObject spriteObject;

        public Vector3 defaultScale;

        public CostRarity(GameObject obj, Vector3 scl)
        {
            spriteObject = obj;
            defaultScale = scl;
        }
    }

    /// <summary>
    /// Mitama master table. Init fills it, and SetEffect and CreateHighRareEffect fetch it again if
    /// it is null.
    /// </summary>
    private FArrayMitamaData mitama_data;

    private const int MITAMA_CARD_SMALL_WIDTH = 314;

    private const int MITAMA_CARD_SMALL_HEIGHT = 444;

    private const int MITAMA_CARD_LARGE_WIDTH = 514;

    private const int MITAMA_CARD_LARGE_HEIGHT = 730;

    private const float SpreadTime = 0.1f;

    private const int HighRareAnimeTexNum = 5;

    private const float HighRareAnimeSpan = 0.5f;

    private FinishOutAnimeCallback finishOutAnimeCallback;

    private PushBackButtonCallback pushBackButtonCallback;

    private PushRegisterFavoriteButtonCallback pushRegisterButtonCallback;

    /// <summary>
    /// Master-table ID of the mitama shown; it stays -1 until Init stores the caller's value.
    /// </summary>
    private int mitamaID = -1;

    private MitamaLevel level;

    private uint attack;

    private uint hitPoint;

    private uint cost;

    /// <summary>
    /// Number of awakened passive skills. It decides which passive icons are lit and feeds the
    /// skill-point and bonus lookups when no PlayerMitama is given.
    /// </summary>
    private uint acquirePassiveNum;

    private UIAtlas mitamaCardUIAtlas;

    /// <summary>
    /// Zero means there is no owned-instance ID. In that case the favorite button and the
    /// remaining-experience lines are skipped, and the close button moves to the centre position.
    /// </summary>
    private ulong mitamaUniqID;

    /// <summary>
    /// Each AnimationObject wrapper remembers a group's default position and scale. The entry and
    /// exit animations offset from these values and return to them.
    /// </summary>
    private AnimationObject mitamaInfoBg;

    private AnimationObject mitamaInfoNameBase00;

    private AnimationObject mitamaInfoNameBase01;

    private AnimationObject mitamaInfoCard;

    private AnimationObject mitamaInfoParam;

    private AnimationObject mitamaInfoOther;

    /// <summary>
    /// The card texture widget. Its BoxCollider is disabled at exit, and its scale is animated when
    /// it is tapped.
    /// </summary>
    private GameObject uiMitamaBtn;

    private AnimationObject mitamaInfoMitamaBtn;

    private GameObject paramRoot;

    private GameObject passiveSkillRoot;

    /// <summary>
    /// True while the card is enlarged. UpdateArrowAnime then hides the pager, the parameter block
    /// and the passive panel.
    /// </summary>
    private bool isLarge;

    private GameObject backButton;

    private GameObject registerButton;

    private UILabel registerButtonLabel;

    /// <summary>
    /// Set by ChangeCardStill. Together with isDispArrow it decides when event notification comes
    /// back on.
    /// </summary>
    private bool isFinishStillLoad;

    /// <summary>
    /// Text and outline colors for value labels, exposed through the static getters below.
    /// </summary>
    private static readonly Color strMainColor = UIManager.GetColorFromRGB(64, 49, 14);

    private static readonly Color outlineColor = UIManager.GetColorFromRGB(186, 131, 68);

    private UILayer layer = UILayer.INVALID_LAYER;

    /// <summary>
    /// Root of every object this panel creates, so destroying it in FinishOutAnime removes the
    /// whole panel.
    /// </summary>
    private GameObject objRoot;

    /// <summary>
    /// Star sprites and the high-rarity overlay. FinishCardSpreadAnime resets their scales and
    /// UpdateHighRareEffect animates them.
    /// </summary>
    private List<CostRarity> costRaritySprites = new List<CostRarity>();

    private UISprite highRareSprite;

    private List<UISprite> highRareStars = new List<UISprite>();

    /// <summary>
    /// Spinner placed on the card. Update rotates it while it exists, and ChangeCardStill hides it.
    /// </summary>
    private GameObject nowLoadingObject;

    /// <summary>
    /// Index of the visible detail page, 0 or 1. The arrow buttons set it, and CheckPageIndex syncs
    /// it from the scroll pager.
    /// </summary>
    private int dispPage;

    private UIScrollPager scrollList;

    /// <summary>
    /// Becomes true when the entry animation finishes and false when the exit starts. It gates the
    /// per-frame arrow and page updates and the notification re-enable in Update.
    /// </summary>
    private bool isDispArrow;

    private MitamaPassiveSkillList skillList;

    private FadeUILabel fadeUILabel;

    /// <summary>
    /// headLabel[i] is a base value label and tailLabel[i] is the bonus label drawn at the same
    /// spot; FadeUILabel receives both lists. Each bonus adds one entry to each list, so the
    /// indices stay paired.
    /// </summary>
    private List<UILabel> headLabel;

    private List<UILabel> tailLabel;

    /// <summary>
    /// Set only by the PlayerMitama overload. Bonus values and skill points then come from that
    /// PlayerMitama instead of passive-skill lookups.
    /// </summary>
    private bool isPlyrMitamaMode;

    private PlayerMitama playerMitama;

    /// <summary>
    /// Tap handler on the card. Its callback switches between MitamaCardExtend, MitamaCardShrink
    /// and null as the card toggles.
    /// </summary>
    private ASpriteInteract mitamaCardInteract;

    /// <summary>
    /// Seconds into the current 2.5 s high-rarity flicker cycle.
    /// </summary>
    private float highRareAnimeTime;

    /// <summary>
    /// Index 0 is the left arrow, which goes to page 0; index 1 is the right arrow, which goes to
    /// page 1.
    /// </summary>
    private AnimationObject[] changePageArrow = new AnimationObject[2];

    /// <summary>
    /// Resource name of the card image. RequestResourceLoad sets it, and it is reused to fetch the
    /// texture and later to unload it.
    /// </summary>
    private string cardStillName = string.Empty;

    /// <summary>
    /// EffectManager handle of the rainbow frame effect. MitamaCardExtend sets it to -1, which
    /// tells FinishCardShrinkAnime to request the effect again.
    /// </summary>
    private int mitamaFrameEffectHandle = -1;

    public GameObject ObjectRoot => objRoot;

    /// <summary>
    /// Returns the text color this panel uses for its value labels; the outline counterpart
    /// follows.
    /// </summary>
    public static Color GetMitamaInfoMainColor()
    {
        return strMainColor;
    }

    public static Color GetMitamaInfoOutlineColor()
    {
        return outlineColor;
    }

    /// <summary>
    /// Builds the whole panel in a fixed order and returns its root. Init must come first because
    /// it creates objRoot and the label lists, and CreateMask reparents objRoot. CreateName creates
    /// the name group that CreatePassiveSkill attaches to. CreateNowLoading creates the card widget
    /// used by CreateCostStar, CreateHighRareEffect and the load callback ChangeCardStill. The
    /// buttons are built last, and PlayInAnimation hides them until the entry sequence shows them.
    /// </summary>
    public GameObject CreateMitamaInfo(E_CALLER_SCENE _scene, int _mitamaID, MitamaLevel _level, uint _hitPoint, uint _attack, uint _speed, uint _cost, uint _acquirePassiveNum, UILayer _layer = UILayer.LAYER_FRONT, bool isFriend = false, ulong uniqID = 0uL, PushBackButtonCallback funcBack = null, PushRegisterFavoriteButtonCallback funcRegister = null)
    {
        Init(_scene, _mitamaID, _level, _attack, _hitPoint, _speed, _cost, _acquirePassiveNum, _layer, uniqID, funcBack, funcRegister);
        CreateMask();
        CreateName();
        CreateCost();
        CreateDetailInfo(isFriend);
        RequestResourceLoad();
        CreateNowLoading();
        CreateCostStar();
        CreateHighRareEffect();
        CreatePassiveSkill();
        CreateArrow();
        CreateBackButton();
        CreateRegisterFavoriteButton();
        // The root is deactivated here; PlayInAnimation sets each group's start pose and then
        // reactivates it.
        objRoot.SetActive(false);
        PlayInAnimation();
        return objRoot;
    }

    /// <summary>
    /// Overload that reads the ID, level, stamina, attack, speed, cost and awake count from a
    /// PlayerMitama and turns on player mode, so CreateParam and CreateMitamaSkill show that
    /// instance's own bonuses and skill points. A null argument is logged and returns null without
    /// building anything.
    /// </summary>
    public GameObject CreateMitamaInfo(E_CALLER_SCENE _scene, PlayerMitama _plyrMitama, UILayer _layer = UILayer.LAYER_FRONT, bool isFriend = false, ulong uniqID = 0uL, PushBackButtonCallback funcBack = null, PushRegisterFavoriteButtonCallback funcRegister = null)
    {
        if (_plyrMitama == null)
        {
            Debug.LogError("plyrMitama is null");
            return null;
        }
        // These fields must be set before delegating, because the create steps read them while
        // building.
        isPlyrMitamaMode = true;
        playerMitama = _plyrMitama;
        return CreateMitamaInfo(_scene, playerMitama.MitamaID, (MitamaLevel)playerMitama.MitamaLevel, (uint)playerMitama.GetStamina(), (uint)playerMitama.GetAttack(), (uint)playerMitama.GetSpeed(), (uint)playerMitama.GetCost(), (uint)playerMitama.AwakeCount(), _layer, isFriend, uniqID, funcBack, funcRegister);
    }

    /// <summary>
    /// Renumbers every UILabel under objRoot with consecutive depths from the given value, in
    /// GetComponentsInChildren order. For example, a start of 10 over three labels gives depths 10,
    /// 11 and 12.
    /// </summary>
    private void SetupPriority(int depth)
    {
        UILabel[] componentsInChildren = objRoot.GetComponentsInChildren<UILabel>();
        foreach (UILabel uILabel in componentsInChildren)
        {
            uILabel.depth = depth;
            depth++;
        }
    }

    /// <summary>
    /// Starts the asynchronous card-image load, and ChangeCardStill runs when it completes. Event
    /// notification is turned off here and is restored only once isFinishStillLoad and isDispArrow
    /// are both true. ChangeCardStill writes into mitamaInfoCard and nowLoadingObject, which
    /// CreateNowLoading creates right after this call.
    /// </summary>
    private void RequestResourceLoad()
    {
        cardStillName = MitamaUtil.GetMitamaCardFileName(mitamaID);
        AtlasManager.Instance.RequestResourceLoadAsync(cardStillName, AtlasManager.ResourceType.TEXTURE, ChangeCardStill);
        UIManager.SetEventNotification(_enable: false);
        ResourceManager.Instance.StartLoad(false, false);
        isFinishStillLoad = false;
    }

    /// <summary>
    /// Creates the card widget as a gray UITexture that shows the common atlas's fadeMask region
    /// until the real image arrives. It also makes the card tappable to enlarge and adds a loading
    /// spinner on it.
    /// </summary>
    private void CreateNowLoading()
    {
        // Card top-left in image pixels. The texture is top-pivoted, so its x is shifted by half
        // the 314 width (114 + 157 = 271), and the spinner sits at the card's vertical middle (126
        // + 222 = 348).
        int num = 114;
        int num2 = 126;
        UIManager instance = UIManager.Instance;
        UIAtlas uICommonAtlas = instance.UICommonAtlas;
        Texture texture = uICommonAtlas.texture;
        int width = texture.width;
        int height = texture.height;
        UISpriteData sprite = uICommonAtlas.GetSprite("fadeMask");
        Rect uvRect = new Rect(0f, 0f, 1f, 1f);
        // Converts the sprite's pixel rectangle into normalized UVs, flipping y because the UV
        // origin is bottom-left while atlas y counts from the top. For a 1024x1024 atlas and a
        // 32x32 sprite at (64, 0), uvRect becomes (0.0625, 0.96875, 0.03125, 0.03125). If the
        // sprite is missing, the whole texture is used.
        if (sprite != null)
        {
            float single = (float)sprite.width / (float)width;
            float num3 = (float)sprite.height / (float)height;
            float single1 = (float)sprite.x / (float)width;
            float single2 = 1f - ((float)sprite.y / (float)height);
            uvRect = new Rect(single1, single2 - num3, single, num3);
            Debug.Log(string.Format("texWid :: {0}, texHei :: {1}, uv0 :: {2}, uv1 :: {3}, uv2 :: {4}, uv3 :: {5}", width, height, uvRect.xMin, uvRect.yMin, uvRect.xMax, uvRect.yMax));
        }
        else
        {
            Debug.LogError("sprite data is null");
        }
        UILayoutTexture layout = new UILayoutTexture(layer, texture, num + 157, num2, 314, 444, uvRect);
        layout.uiPivot = UIWidget.Pivot.Top;
        uiMitamaBtn = instance.CreateTexture(layout, null, true);
        uiMitamaBtn.name = "MitamaCard";
        UITexture component = uiMitamaBtn.GetComponent<UITexture>();
        // The gray tint marks the placeholder; ChangeCardStill switches it to white.
        component.color = Color.gray;
        mitamaCardInteract = uiMitamaBtn.AddComponent<ASpriteInteract>();
        mitamaCardInteract.SetPushSpriteCallbackFunc(MitamaCardExtend);
        UIManager.RelateParentChild(objRoot, uiMitamaBtn);
        // Both wrappers point at the same object. mitamaInfoCard drives the spread and fade
        // animations, and mitamaInfoMitamaBtn is restored by ResetTransform after shrinking.
        mitamaInfoCard = new AnimationObject();
        mitamaInfoCard.Init(component.gameObject);
        mitamaInfoMitamaBtn = new AnimationObject();
        mitamaInfoMitamaBtn.Init(uiMitamaBtn);
        int width2 = 72;
        int height2 = 72;
        int posx = num + 157;
        int posy = num2 + 222;
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_prt_loading_s", posx, posy, width2, height2, _isAlignPixel: false);
        layout2.uiAtlas = UIManager.Instance.UICommonAtlas;
        nowLoadingObject = UIManager.Instance.CreateSprite(layout2, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(uiMitamaBtn, nowLoadingObject);
    }

    /// <summary>
    /// Only forwards the press; the panel stays until OnFinalize is called.
    /// </summary>
    private void PushMitamaInfoBackButton()
    {
        pushBackButtonCallback?.Invoke();
    }

    /// <summary>
    /// Runs the caller's favorite handler first, then re-reads the favorite flag from VMitama and
    /// relabels the button from it. With a zero ID or no VMitama the label is left unchanged.
    /// </summary>
    private void PushMitamaInfoRegisterButton()
    {
        pushRegisterButtonCallback?.Invoke(mitamaUniqID);
        if (mitamaUniqID != 0L)
        {
            VMitama vMitama = MitamaUtil.GetDataFromUID(mitamaUniqID);
            if (vMitama != null)
            {
                registerButtonLabel.text = (vMitama.GetFavoriteF() ? SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_LIST_FAVORITE) : SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_LIST_FAVORITE_RESET));
            }
        }
    }

    /// <summary>
    /// The arrow handlers set the page directly and recenter the pager; CheckPageIndex then keeps
    /// the value in line with whichever page is centered.
    /// </summary>
    private void PushChangePageArrowL()
    {
        dispPage = 0;
        scrollList.Recenter(dispPage);
    }

    private void PushChangePageArrowR()
    {
        dispPage = 1;
        scrollList.Recenter(dispPage);
    }

    /// <summary>
    /// Builds the left and right page arrows under their own root. Each button gets a UIPanel whose
    /// depth is one above its sprite's, and each starts inactive. After the entry animation,
    /// UpdateArrowAnime shows only the arrow that points to the other page.
    /// </summary>
    private void CreateArrow()
    {
        GameObject gameObject = new GameObject("ChangePageArrowRoot");
        UIManager.RelateParentChild(objRoot, gameObject);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        UIManager instance = UIManager.Instance;
        int posX = 11;
        int posY = 699;
        int width = 36;
        int height = 36;
        // Layout coordinates are centers: (11 + 18, 699 + 18) = (29, 717) for the left arrow and
        // (513, 717) for the right arrow.
        UILayoutButton layout = new UILayoutButton(layer, "com_prt_arrow_00", base.gameObject, "PushChangePageArrowL", posX + width / 2, posY + height / 2, width, height, E_SE.COMMON_END);
        layout.EffectType = UIButtonEffect.EffectType.NONE;
        layout.uiAtlas = instance.UICommonAtlas;
        GameObject gameObject2 = instance.CreateButton(layout, null, UISprite.Type.Simple);
        UIPanel uIPanel = gameObject2.AddComponent<UIPanel>();
        UISprite componentInChildren = gameObject2.GetComponentInChildren<UISprite>();
        uIPanel.depth = componentInChildren.depth + 1;
        changePageArrow[0] = new AnimationObject();
        changePageArrow[0].Init(gameObject2);
        changePageArrow[0].AnimeObject.SetActive(false);
        UIManager.RelateParentChild(gameObject, gameObject2);
        int posX2 = 495;
        int posY2 = 699;
        int width2 = 36;
        int height2 = 36;
        UILayoutButton layout2 = new UILayoutButton(layer, "com_prt_arrow_01", base.gameObject, "PushChangePageArrowR", posX2 + width2 / 2, posY2 + height2 / 2, width2, height2, E_SE.COMMON_END);
        layout2.EffectType = UIButtonEffect.EffectType.NONE;
        layout2.uiAtlas = instance.UICommonAtlas;
        GameObject gameObject3 = instance.CreateButton(layout2, null, UISprite.Type.Simple);
        UIPanel uIPanel2 = gameObject3.AddComponent<UIPanel>();
        UISprite componentInChildren2 = gameObject3.GetComponentInChildren<UISprite>();
        uIPanel2.depth = componentInChildren2.depth + 1;
        changePageArrow[1] = new AnimationObject();
        changePageArrow[1].Init(gameObject3);
        changePageArrow[1].AnimeObject.SetActive(false);
        UIManager.RelateParentChild(gameObject, gameObject3);
    }

    private void CreateBackButton()
    {
        // With a favorite button present, the close button moves right to x 324..492, which leaves
        // 41..321 for the 280-wide favorite button. Otherwise it spans 185..353, centered near x
        // 270 in the 540-wide layout.
        int posX = ((mitamaUniqID != 0L) ? 324 : 185);
        int posY = 877;
        int width = 168;
        int height = 64;
        UILayoutButton layout = new UILayoutButton(layer, "com_btn_ys_00", base.gameObject, "PushMitamaInfoBackButton", posX + width / 2, posY + height / 2, width, height, E_SE.COMMON_END);
        layout.uiAtlas = UIManager.Instance.UICommonAtlas;
        backButton = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(objRoot, backButton);
        int fontSize = 28;
        int posX2 = 0;
        int posY2 = 0;
        string msg = SysMsgManager.GetMsg(E_SYS_MSG.BTN_CLOSE);
        UILayoutLabel layout2 = new UILayoutLabel(layer, msg, fontSize, posX2, posY2, UILabelEffect.OUTLINE, Color.black);
        GameObject gameObject = UIManager.Instance.CreateLabel(layout2, backButton);
        UILabel component = gameObject.GetComponent<UILabel>();
        component.color = UIManager.Instance.defaultWhite;
    }

    /// <summary>
    /// Adds the favorite toggle only for a non-zero unique ID that MitamaUtil resolves. Its label
    /// shows the reset message when the mitama is already a favorite. SetupPriority then renumbers
    /// every label under objRoot, starting from the new label's depth.
    /// </summary>
    private void CreateRegisterFavoriteButton()
    {
        if (mitamaUniqID == 0L)
        {
            return;
        }
        VMitama vMitama = MitamaUtil.GetDataFromUID(mitamaUniqID);
        if (vMitama != null)
        {
            int posX = 41;
            int posY = 877;
            int width = 280;
            int height = 64;
            UILayoutButton layout = new UILayoutButton(layer, "com_btn_ys_00", base.gameObject, "PushMitamaInfoRegisterButton", posX + width / 2, posY + height / 2, width, height, E_SE.COMMON_END);
            layout.uiAtlas = UIManager.Instance.UICommonAtlas;
            registerButton = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Sliced);
            UIManager.RelateParentChild(objRoot, registerButton);
            int fontSize = 28;
            int posX2 = 0;
            int posY2 = 0;
            string text = (vMitama.GetFavoriteF() ? SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_LIST_FAVORITE_RESET) : SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_LIST_FAVORITE));
            UILayoutLabel layout2 = new UILayoutLabel(layer, text, fontSize, posX2, posY2, UILabelEffect.OUTLINE, Color.black);
            GameObject gameObject = UIManager.Instance.CreateLabel(layout2, registerButton);
            registerButtonLabel = gameObject.GetComponent<UILabel>();
            UIManager.RelateParentChild(registerButton, gameObject);
            UILabel component = gameObject.GetComponent<UILabel>();
            component.color = UIManager.Instance.defaultWhite;
            SetupPriority(component.depth);
        }
    }

    /// <summary>
    /// Starts teardown. It removes the frame effect, keeps the callback for FinishOutAnime, and
    /// turns event notification off for the exit animation; the root is destroyed only at the end
    /// of that sequence.
    /// </summary>
    public void OnFinalize(FinishOutAnimeCallback func)
    {
        EffectManager.Instance.RemoveEffectObject(mitamaFrameEffectHandle);
        finishOutAnimeCallback = func;
        UIManager.SetEventNotification(_enable: false);
        StartCoroutine(StartOutAnime());
    }

    /// <summary>
    /// Exit sequence, the reverse of the entry. The parameter block slides 140 image px left and
    /// the pager 140 px right, both fading over 0.2 s. After 0.05 s the name and title bars slide
    /// right and fade over 0.25 s while the card squeezes to 1% width. After a further 0.25 s the
    /// card turns transparent and the background moves up one image height, and that move calls
    /// FinishOutAnime when it completes.
    /// </summary>
    private IEnumerator StartOutAnime()
    {
        // The card collider is disabled and the arrows and buttons are hidden first, so taps
        // cannot start enlarge, page or button actions mid-exit.
        BoxCollider col = uiMitamaBtn.GetComponent<BoxCollider>();
        col.enabled = false;
        // Clearing isDispArrow stops Update from showing the arrows and from turning event
        // notification back on.
        isDispArrow = false;
        changePageArrow[0].AnimeObject.SetActive(false);
        changePageArrow[1].AnimeObject.SetActive(false);
        backButton.SetActive(false);
        if (registerButton != null)
        {
            registerButton.SetActive(false);
        }
        UIAnimeManager anmMgr = UIAnimeManager.Instance;
        UIManager uiMgr = UIManager.Instance;
        if (mitamaInfoParam != null)
        {
            GameObject paramObj = mitamaInfoParam.AnimeObject;
            Vector3 pos2 = mitamaInfoParam.DefaultPosition;
            // ImageToScreenRatio converts the 140 image-pixel slide into local units, matching the
            // offset PlayInAnimation used.
            float num = uiMgr.ImageToScreenRatio * 140f;
            Vector3 toPos2 = new Vector3(pos2.x - num, pos2.y, pos2.z);
            float time = 0.2f;
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time, toPos2);
            anmMgr.RequestAnime(paramObj, param);
            UIAnimeRequestParamFloat paramF3 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time, 0f);
            anmMgr.RequestAnime(paramObj, paramF3);
        }
        if (mitamaInfoOther != null)
        {
            GameObject descObj = mitamaInfoOther.AnimeObject;
            Vector3 pos2 = mitamaInfoOther.DefaultPosition;
            float num2 = uiMgr.ImageToScreenRatio * 140f;
            Vector3 toPos2 = new Vector3(pos2.x + num2, pos2.y, pos2.z);
            float time2 = 0.2f;
            UIAnimeRequestParamVector param2 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time2, toPos2);
            anmMgr.RequestAnime(descObj, param2);
            UIAnimeRequestParamFloat paramF4 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time2, 0f);
            anmMgr.RequestAnime(descObj, paramF4);
        }
        yield return new WaitForSeconds(0.05f);
        if (mitamaInfoNameBase00 != null)
        {
            GameObject nameObj = mitamaInfoNameBase00.AnimeObject;
            Vector3 pos2 = mitamaInfoNameBase00.DefaultPosition;
            float num3 = uiMgr.ImageToScreenRatio * 140f;
            Vector3 toPos2 = new Vector3(pos2.x + num3, pos2.y, pos2.z);
            float time3 = 0.25f;
            UIAnimeRequestParamVector param3 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time3, toPos2);
            anmMgr.RequestAnime(nameObj, param3);
            UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time3, 0f);
            anmMgr.RequestAnime(nameObj, paramF);
        }
        if (mitamaInfoNameBase01 != null)
        {
            GameObject nameObj2 = mitamaInfoNameBase01.AnimeObject;
            Vector3 pos2 = mitamaInfoNameBase01.DefaultPosition;
            float num4 = uiMgr.ImageToScreenRatio * 140f;
            Vector3 toPos2 = new Vector3(pos2.x + num4, pos2.y, pos2.z);
            float time4 = 0.25f;
            UIAnimeRequestParamVector param4 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time4, toPos2);
            anmMgr.RequestAnime(nameObj2, param4);
            UIAnimeRequestParamFloat paramF2 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time4, 0f);
            anmMgr.RequestAnime(nameObj2, paramF2);
        }
        if (mitamaInfoCard != null)
        {
            GameObject anmObject = mitamaInfoCard.AnimeObject;
            float animeTime = 0.25f;
            Vector3 toScl = new Vector3(0.01f, 1f, 1f);
            UIAnimeRequestParamVector scaleParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, animeTime, toScl);
            anmMgr.RequestAnime(anmObject, scaleParam);
        }
        yield return new WaitForSeconds(0.25f);
        if (mitamaInfoCard != null)
        {
            GameObject anmObject2 = mitamaInfoCard.AnimeObject;
            anmObject2.GetComponent<UIWidget>().alpha = 0f;
        }
        if (mitamaInfoBg != null)
        {
            GameObject bgObj = mitamaInfoBg.AnimeObject;
            Vector3 pos = mitamaInfoNameBase00.DefaultPosition;
            float num = uiMgr.ImageToScreenRatio * (float)uiMgr.ImageHeight;
            Vector3 toPos = new Vector3(pos.x, pos.y + num, pos.z);
            float time = 0.2f;
            UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time, toPos, this, "FinishOutAnime");
            anmMgr.RequestAnime(bgObj, param);
        }
    }

    /// <summary>
    /// Completion handler for the exit's last animation. It resets per-panel state and turns event
    /// notification back on, then calls the caller's callback. After that it frees the card atlas
    /// and the loaded card texture, finalizes the fade labels and destroys the root, so the
    /// callback runs while the root still exists.
    /// </summary>
    private void FinishOutAnime()
    {
        costRaritySprites.Clear();
        highRareSprite = null;
        highRareStars.Clear();
        isPlyrMitamaMode = false;
        playerMitama = null;
        UIManager.SetEventNotification(_enable: true);
        if (finishOutAnimeCallback != null)
        {
            finishOutAnimeCallback();
        }
        DestroyCardAtlas();
        ResourceManager.Instance.UnloadAssets(cardStillName, false);
        // A non-null tailLabel means the lists still exist. Setting them to null lets the next
        // Init allocate fresh ones.
        if (tailLabel != null)
        {
            if (fadeUILabel != null)
            {
                fadeUILabel.OnFinalize();
            }
            tailLabel.Clear();
            headLabel.Clear();
            tailLabel = null;
            headLabel = null;
        }
        Object.Destroy(objRoot);
    }

    /// <summary>
    /// Puts every group in its entry start pose before the root is activated. The background is
    /// raised one image height. The name bars and the pager shift 140 image px right and turn
    /// transparent, and the parameters shift 140 px left and turn transparent. The card drops to
    /// 1/100 of its default width and turns transparent, and the buttons stay hidden until
    /// StartInAnime shows them.
    /// </summary>
    private void PlayInAnimation()
    {
        UIManager.SetEventNotification(_enable: false);
        UIManager instance = UIManager.Instance;
        if (mitamaInfoBg != null)
        {
            GameObject animeObject = mitamaInfoBg.AnimeObject;
            Vector3 defaultPosition = mitamaInfoBg.DefaultPosition;
            float num = (float)instance.ImageHeight * instance.ImageToScreenRatio;
            animeObject.transform.localPosition = new Vector3(defaultPosition.x, defaultPosition.y + num, defaultPosition.z);
        }
        if (mitamaInfoNameBase00 != null)
        {
            GameObject animeObject2 = mitamaInfoNameBase00.AnimeObject;
            animeObject2.GetComponent<UIWidget>().alpha = 0f;
            Vector3 defaultPosition2 = mitamaInfoNameBase00.DefaultPosition;
            float num2 = instance.ImageToScreenRatio * 140f;
            animeObject2.transform.localPosition = new Vector3(defaultPosition2.x + num2, defaultPosition2.y, defaultPosition2.z);
        }
        if (mitamaInfoNameBase01 != null)
        {
            GameObject animeObject3 = mitamaInfoNameBase01.AnimeObject;
            animeObject3.GetComponent<UIWidget>().alpha = 0f;
            Vector3 defaultPosition3 = mitamaInfoNameBase01.DefaultPosition;
            float num3 = instance.ImageToScreenRatio * 140f;
            animeObject3.transform.localPosition = new Vector3(defaultPosition3.x + num3, defaultPosition3.y, defaultPosition3.z);
        }
        if (mitamaInfoCard != null)
        {
            GameObject animeObject4 = mitamaInfoCard.AnimeObject;
            animeObject4.GetComponent<UIWidget>().alpha = 0f;
            Vector3 defaultScale = mitamaInfoCard.DefaultScale;
            // Width becomes default / 100; for example a scale of 1 becomes 0.01, the same squeeze
            // StartOutAnime ends with.
            animeObject4.transform.localScale = new Vector3(defaultScale.x / 100f, defaultScale.y, defaultScale.z);
        }
        if (mitamaInfoParam != null)
        {
            GameObject animeObject5 = mitamaInfoParam.AnimeObject;
            animeObject5.GetComponent<UIWidget>().alpha = 0f;
            Vector3 defaultPosition4 = mitamaInfoParam.DefaultPosition;
            float num4 = instance.ImageToScreenRatio * 140f;
            animeObject5.transform.localPosition = new Vector3(defaultPosition4.x - num4, defaultPosition4.y, defaultPosition4.z);
        }
        if (mitamaInfoOther != null)
        {
            GameObject animeObject6 = mitamaInfoOther.AnimeObject;
            animeObject6.GetComponent<UIWidget>().alpha = 0f;
            Vector3 defaultPosition5 = mitamaInfoOther.DefaultPosition;
            float num5 = instance.ImageToScreenRatio * 140f;
            animeObject6.transform.localPosition = new Vector3(defaultPosition5.x + num5, defaultPosition5.y, defaultPosition5.z);
        }
        backButton.SetActive(value: false);
        if (registerButton != null)
        {
            registerButton.SetActive(value: false);
        }
        objRoot.SetActive(value: true);
        StartCoroutine(StartInAnime());
    }

    /// <summary>
    /// Entry sequence. The background drops into place in 0.2 s. The name bars then slide and fade
    /// in over 0.25 s while the card widens. After SpreadTime (0.1 s), the parameters and the pager
    /// slide and fade in over 0.2 s, and the pager's alpha animation calls FinishInAnime. The
    /// buttons and the rainbow effect appear right after these requests, not when they finish.
    /// </summary>
    private IEnumerator StartInAnime()
    {
        UIAnimeManager anmMgr = UIAnimeManager.Instance;
        GameObject bgObj = mitamaInfoBg.AnimeObject;
        Vector3 toPos = mitamaInfoBg.DefaultPosition;
        float time = 0.2f;
        UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time, toPos);
        anmMgr.RequestAnime(bgObj, param);
        yield return new WaitForSeconds(time);
        GameObject nameObj = mitamaInfoNameBase00.AnimeObject;
        Vector3 toPos2 = mitamaInfoNameBase00.DefaultPosition;
        float time2 = 0.25f;
        UIAnimeRequestParamVector param2 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time2, toPos2);
        anmMgr.RequestAnime(nameObj, param2);
        UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time2, 1f);
        anmMgr.RequestAnime(nameObj, paramF);
        GameObject nameObj2 = mitamaInfoNameBase01.AnimeObject;
        Vector3 toPos3 = mitamaInfoNameBase01.DefaultPosition;
        float time3 = 0.25f;
        UIAnimeRequestParamVector param3 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time3, toPos3);
        anmMgr.RequestAnime(nameObj2, param3);
        UIAnimeRequestParamFloat paramF2 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time3, 1f);
        anmMgr.RequestAnime(nameObj2, paramF2);
        if (mitamaInfoCard != null)
        {
            GameObject cardObj3 = mitamaInfoCard.AnimeObject;
            // The card becomes opaque at once and then widens; FinishCardSpreadAnime runs when the
            // widen completes.
            cardObj3.GetComponent<UIWidget>().alpha = 1f;
            float animeTime = 0.25f;
            Vector3 toScl = new Vector3(100f, 1f, 1f);
            UIAnimeRequestParamVector scaleParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, animeTime, toScl, this, "FinishCardSpreadAnime");
            anmMgr.RequestAnime(cardObj3, scaleParam);
        }
        yield return new WaitForSeconds(SpreadTime);
        GameObject paramObj = mitamaInfoParam.AnimeObject;
        Vector3 toPos4 = mitamaInfoParam.DefaultPosition;
        float time4 = 0.2f;
        UIAnimeRequestParamVector param4 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time4, toPos4);
        anmMgr.RequestAnime(paramObj, param4);
        UIAnimeRequestParamFloat paramF3 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time4, 1f);
        anmMgr.RequestAnime(paramObj, paramF3);
        GameObject descObj = mitamaInfoOther.AnimeObject;
        Vector3 toPos5 = mitamaInfoOther.DefaultPosition;
        float time5 = 0.2f;
        UIAnimeRequestParamVector param5 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, time5, toPos5);
        anmMgr.RequestAnime(descObj, param5);
        UIAnimeRequestParamFloat paramF4 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time5, 1f, this, "FinishInAnime");
        anmMgr.RequestAnime(descObj, paramF4);
        backButton.SetActive(value: true);
        if (registerButton != null)
        {
            registerButton.SetActive(value: true);
        }
        SetEffect();
    }

    /// <summary>
    /// Requests the rainbow frame effect for rarity 6 and above at (271, 348), the center of the
    /// card (x 114 + 157, y 126 + 444 / 2). The handle is stored so OnFinalize, MitamaCardExtend
    /// and PushPassiveSkillDetailBtn can remove the effect. Lower rarities leave the handle
    /// unchanged.
    /// </summary>
    private void SetEffect()
    {
        if (mitama_data == null)
        {
            mitama_data = DataManager.GetArrayMitama();
        }
        Rarity rarity = mitama_data.GetRarity(mitamaID);
        if ((int)rarity >= 6)
        {
            int posx = 271;
            int posy = 348;
            EffectRequestParam param = new EffectRequestParam(EffectID.EFF_CMN_MITAMA_RARE_RAINBOW_SP, posx, posy, 0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_EFFECT_TOP);
            mitamaFrameEffectHandle = EffectManager.Instance.RequestEffect(param);
        }
    }

    /// <summary>
    /// Runs when the card's widen animation ends and sets the star sprites and the high-rarity
    /// overlay, which are children of the card, back to unit local scale.
    /// </summary>
    private void FinishCardSpreadAnime()
    {
        foreach (CostRarity costRaritySprite in costRaritySprites)
        {
            costRaritySprite.spriteObject.transform.localScale = Vector3.one;
        }
        foreach (UISprite highRareStar in highRareStars)
        {
            highRareStar.gameObject.transform.localScale = Vector3.one;
        }
        if (highRareSprite != null)
        {
            highRareSprite.gameObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Entry completion. Notification comes back here only if the card image has already loaded;
    /// otherwise ChangeCardStill or Update restores it. Bonus labels start fading only when at
    /// least one pair was registered. tailLabel is read without a null check, so this relies on
    /// Init having created the list.
    /// </summary>
    private void FinishInAnime()
    {
        if (isFinishStillLoad)
        {
            UIManager.SetEventNotification(_enable: true);
        }
        isDispArrow = true;
        if (tailLabel.Count > 0)
        {
            fadeUILabel = objRoot.GetComponent<FadeUILabel>();
            if (fadeUILabel == null)
            {
                fadeUILabel = objRoot.AddComponent<FadeUILabel>();
            }
            fadeUILabel.Init(headLabel, tailLabel);
            fadeUILabel.StartFade();
        }
    }

    /// <summary>
    /// Builds the horizontal two-page pager below the card, with evolution, stats and skills on
    /// page 0 and the biography on page 1. Each page carries a MitamaInformationDetailPage with its
    /// index, which CheckPageIndex reads to keep dispPage in line with swipes. The whole pager is
    /// wrapped as mitamaInfoOther so it animates as one group.
    /// </summary>
    private void CreateDetailInfo(bool isFriend)
    {
        int width = 540;
        int height = 308;
        int posX = 0;
        int posY = 569;
        int width2 = 540;
        int height2 = 310;
        UILayoutScrollList layout = new UILayoutScrollList(layer, UIDirection.HORIZONTAL, posX, posY, width2, height2, width, height, false, 0, true, false);
        layout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject gameObject = UIManager.Instance.CreateScrollPager(layout, null, UISprite.Type.Sliced);
        scrollList = gameObject.GetComponent<UIScrollPager>();
        UIManager.RelateParentChild(objRoot, gameObject, null_mask: true);
        gameObject.AddComponent<UIWidget>();
        GameObject gameObject2 = CreateOtherInfo(isFriend);
        MitamaInformationDetailPage mitamaInformationDetailPage = gameObject2.AddComponent<MitamaInformationDetailPage>();
        mitamaInformationDetailPage.pageIndex = 0;
        scrollList.AddItem(gameObject2);
        GameObject gameObject3 = CreateBiography();
        MitamaInformationDetailPage mitamaInformationDetailPage2 = gameObject3.AddComponent<MitamaInformationDetailPage>();
        mitamaInformationDetailPage2.pageIndex = 1;
        scrollList.AddItem(gameObject3);
        scrollList.DispStart();
        scrollList.SetMomentumAmount(200f);
        mitamaInfoOther = new AnimationObject();
        mitamaInfoOther.Init(scrollList.gameObject);
    }

    /// <summary>
    /// Builds the biography page inside a collision box whose collider is destroyed, so the box
    /// only serves as a container. The page has a header window with the seibotsu text centered at
    /// x 270, and a body window with the retsuden text wrapped to 20 characters per line.
    /// </summary>
    private GameObject CreateBiography()
    {
        GameObject gameObject = null;
        int posx = 6;
        int posy = 569;
        int width = 530;
        int height = 274;
        UILayoutCollisionBox layout = new UILayoutCollisionBox(layer, posx + width / 2, posy, width, height);
        layout.uiPivot = UIWidget.Pivot.Top;
        gameObject = UIManager.Instance.CreateCollisionBox(layout);
        gameObject.name = "BiographyRoot";
        UIManager.RelateParentChild(objRoot, gameObject);
        Object.Destroy(gameObject.GetComponent<BoxCollider>());
        int posx2 = 140;
        int posy2 = 569;
        int width2 = 262;
        int height2 = 92;
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_win_stutes", posx2 + width2 / 2, posy2, width2, height2, _isAlignPixel: true);
        layout2.uiPivot = UIWidget.Pivot.Top;
        GameObject gameObject2 = UIManager.Instance.CreateSprite(layout2, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(gameObject, gameObject2);
        int posx3 = 6;
        int posy3 = 604;
        int width3 = 530;
        int height3 = 274;
        UILayoutSprite layout3 = new UILayoutSprite(layer, "com_win_stutes", posx3 + width3 / 2, posy3, width3, height3, _isAlignPixel: true);
        layout3.uiPivot = UIWidget.Pivot.Top;
        GameObject gameObject3 = UIManager.Instance.CreateSprite(layout3, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(gameObject, gameObject3);
        int charaID = mitama_data.GetCharaID(mitamaID);
        FArrayCharaData arrayChara = DataManager.GetArrayChara();
        int fontSize = 18;
        int posX = 270;
        int posY = 588 + fontSize / 2;
        string seibotsu = arrayChara.GetSeibotsu(charaID);
        UILayoutLabel layout4 = new UILayoutLabel(layer, seibotsu, fontSize, posX, posY);
        GameObject gameObject4 = UIManager.Instance.CreateLabel(layout4);
        UILabel component = gameObject4.GetComponent<UILabel>();
        component.color = UIManager.Instance.defaultBlack;
        UIManager.RelateParentChild(gameObject, gameObject4);
        int posX2 = 89;
        int posY2 = 624;
        string retsuden = arrayChara.GetRetsuden(charaID);
        // Each wrapped line is a left-pivoted label 24 px below the previous one: line i sits at y
        // 624 + 9 + 24i, so the third line (i = 2) is at y 681.
        string[] splitString = GetSplitString(retsuden, 20);
        int num = 24;
        for (int i = 0; i < splitString.Length; i++)
        {
            int posY3 = posY2 + fontSize / 2 + num * i;
            UILayoutLabel layout5 = new UILayoutLabel(layer, splitString[i], fontSize, posX2, posY3);
            layout5.uiPivot = UIWidget.Pivot.Left;
            GameObject gameObject5 = UIManager.Instance.CreateLabel(layout5);
            UILabel component2 = gameObject5.GetComponent<UILabel>();
            component2.color = UIManager.Instance.defaultBlack;
            UIManager.RelateParentChild(gameObject, gameObject5);
        }
        return gameObject;
    }

    /// <summary>
    /// Returns true when ch is one of the fifteen listed closing punctuation and bracket
    /// characters. GetSplitString lets these characters stay on a full line instead of starting the
    /// next one.
    /// </summary>
    private bool IsKinsoku(char ch)
    {
        string[] array = new string[15]
        {
            "、",
            "。",
            "’",
            "”",
            "）",
            "〕",
            "］",
            "｝",
            "〉",
            "》",
            "」",
            "』",
            "】",
            "？",
            "！"
        };
        string value = ch.ToString();
        // Matching is done on one-character strings; a character not in the table gives index -1
        // and therefore false.
        return System.Array.IndexOf(array, value) >= 0;
    }

    private string[] GetSplitString(string src, int num)
    {
        List<string> list = new List<string>();
        int length = src.Length;
        string text = string.Empty;
        for (int i = 0; i < length; i++)
        {
            char c = src[i];
            if (c == '\n')
            {
                list.Add(text);
                text = string.Empty;
            }
            else if (text.Length < num || IsKinsoku(c))
            {
                text += c.ToString();
            }
            else
            {
                list.Add(text);
                text = c.ToString();
            }
        }
        list.Add(text);
        return list.ToArray();
    }

    /// <summary>
    /// Builds page 0: a container collision box with its collider removed and the framing window,
    /// followed by the evolution row, the HP, attack and speed row, CreateMitamaSkill and
    /// CreateMitamaHayafuriSkill, in that order.
    /// </summary>
    private GameObject CreateOtherInfo(bool isFriend)
    {
        GameObject gameObject = null;
        int posx = 6;
        int posy = 569;
        int width = 530;
        int height = 274;
        UILayoutCollisionBox layout = new UILayoutCollisionBox(layer, posx + width / 2, posy, width, height);
        layout.uiPivot = UIWidget.Pivot.Top;
        gameObject = UIManager.Instance.CreateCollisionBox(layout);
        UIManager.RelateParentChild(objRoot, gameObject);
        Object.Destroy(gameObject.GetComponent<BoxCollider>());
        int posx2 = 6;
        int posy2 = 604;
        int width2 = 530;
        int height2 = 274;
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_win_stutes", posx2 + width2 / 2, posy2, width2, height2, _isAlignPixel: true);
        layout2.uiPivot = UIWidget.Pivot.Top;
        GameObject gameObject2 = UIManager.Instance.CreateSprite(layout2, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(gameObject, gameObject2);
        CreateMitamaEvolution(gameObject);
        CreateParam(gameObject);
        CreateMitamaSkill(gameObject);
        CreateMitamaHayafuriSkill(isFriend, gameObject);
        return gameObject;
    }

    /// <summary>
    /// Destroys the card atlas's GameObject when one exists; FinishOutAnime calls this during
    /// teardown.
    /// </summary>
    public void DestroyCardAtlas()
    {
        if (mitamaCardUIAtlas != null)
        {
            Object.Destroy(mitamaCardUIAtlas.gameObject);
        }
    }

    /// <summary>
    /// Stores the display values, resets isLarge and creates the root object. isPlyrMitamaMode is
    /// not touched, so the PlayerMitama overload's setting survives. The label lists are created
    /// only when null, so after FinishOutAnime sets them to null a later call starts with new
    /// lists.
    /// </summary>
    private void Init(E_CALLER_SCENE _scene, int _mitamaID, MitamaLevel _level, uint _attack, uint _hitPoint, uint _speed, uint _cost, uint _acquirePassiveNum, UILayer _layer, ulong uid, PushBackButtonCallback funcBack, PushRegisterFavoriteButtonCallback funcRegister)
    {
        isLarge = false;
        mitama_data = DataManager.GetArrayMitama();
        mitamaID = _mitamaID;
        level = _level;
        hitPoint = _hitPoint;
        attack = _attack;
        cost = _cost;
        acquirePassiveNum = _acquirePassiveNum;
        layer = _layer;
        mitamaUniqID = uid;
        pushBackButtonCallback = funcBack;
        pushRegisterButtonCallback = funcRegister;
        objRoot = new GameObject("MitamaInfoRoot");
        if (headLabel == null)
        {
            headLabel = new List<UILabel>();
        }
        if (tailLabel == null)
        {
            tailLabel = new List<UILabel>();
        }
    }

    /// <summary>
    /// Creates a 540x960 collision box at the image origin, gives objRoot that box's parent, then
    /// makes the box objRoot's first child. This places objRoot wherever UIManager puts objects of
    /// this layer.
    /// </summary>
    private void CreateMask()
    {
        int posx = 0;
        int posy = 0;
        int width = 540;
        int height = 960;
        UILayoutCollisionBox layout = new UILayoutCollisionBox(layer, posx, posy, width, height);
        layout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = UIManager.Instance.CreateCollisionBox(layout);
        objRoot.transform.parent = obj.transform.parent;
        objRoot.transform.localPosition = Vector3.zero;
        objRoot.transform.localScale = Vector3.one;
        UIManager.RelateParentChild(objRoot, obj);
    }

    /// <summary>
    /// Builds three groups that animate separately. The first is the background (mitamaInfoBg). The
    /// second is the name bar with its decorations, division icon, reading, name and type label
    /// (mitamaInfoNameBase01). The third is the title strip (mitamaInfoNameBase00). Each group root
    /// gets a UIWidget because PlayInAnimation and the fade animations set alpha through that
    /// component.
    /// </summary>
    private void CreateName()
    {
        GameObject gameObject = new GameObject("BgObjectRoot");
        UIManager.RelateParentChild(objRoot, gameObject);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;
        gameObject.AddComponent<UIWidget>();
        // The tinted fadeMask fill is centered and is 100 px larger than the image in each
        // dimension, so it reaches 50 px past every edge.
        int num = UIManager.Instance.ImageWidth / 2;
        int num2 = UIManager.Instance.ImageHeight / 2;
        int num3 = UIManager.Instance.ImageWidth + 100;
        int num4 = UIManager.Instance.ImageHeight + 100;
        UILayoutSprite layout = new UILayoutSprite(layer, "fadeMask", num, num2, num3, num4, _isAlignPixel: false);
        layout.uiAtlas = AtlasManager.Instance.GetCommonUncompAtlas();
        GameObject gameObject2 = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
        gameObject2.name = "mitamaInfoBgCenter";
        UIManager.RelateParentChild(gameObject, gameObject2);
        UISprite component = gameObject2.GetComponent<UISprite>();
        component.color = UIManager.GetColorFromRGB(236, 227, 208);
        int posx = -5;
        int posy = -5;
        int width = 74;
        int height = 485;
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_bg_card_states_00", posx + width / 2, posy + height / 2, width, height, _isAlignPixel: false);
        layout2.uiAtlas = AtlasManager.Instance.GetCommonUncompAtlas();
        GameObject gameObject3 = UIManager.Instance.CreateSprite(layout2, null, UISprite.Type.Simple);
        gameObject3.name = "mitamaInfoBgLeftUp";
        UIManager.RelateParentChild(gameObject, gameObject3);
        int posx2 = -5;
        int posy2 = 479;
        int width2 = 74;
        int height2 = 485;
        UILayoutSprite layout3 = new UILayoutSprite(layer, "com_bg_card_states_01", posx2 + width2 / 2, posy2 + height2 / 2, width2, height2, _isAlignPixel: false);
        layout3.uiAtlas = AtlasManager.Instance.GetCommonUncompAtlas();
        GameObject gameObject4 = UIManager.Instance.CreateSprite(layout3, null, UISprite.Type.Simple);
        gameObject4.name = "mitamaInfoBgLeftDown";
        UIManager.RelateParentChild(gameObject, gameObject4);
        int width3 = 74;
        int height3 = 485;
        // Right-side pieces mirror the left ones: x = 540 - 74 + 5 = 471, so they span 471..545
        // against -5..69 on the left, and a 180° Y rotation flips the art horizontally.
        int posx3 = 540 - width3 + 5;
        int posy3 = -5;
        UILayoutSprite layout4 = new UILayoutSprite(layer, "com_bg_card_states_00", posx3 + width3 / 2, posy3 + height3 / 2, width3, height3, _isAlignPixel: false);
        layout4.uiAtlas = AtlasManager.Instance.GetCommonUncompAtlas();
        GameObject gameObject5 = UIManager.Instance.CreateSprite(layout4, null, UISprite.Type.Simple);
        gameObject5.name = "mitamaInfoBgRightUp";
        gameObject5.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        UIManager.RelateParentChild(gameObject, gameObject5);
        int width4 = 74;
        int height4 = 485;
        int posx4 = 540 - width4 + 5;
        int posy4 = 479;
        UILayoutSprite layout5 = new UILayoutSprite(layer, "com_bg_card_states_01", posx4 + width4 / 2, posy4 + height4 / 2, width4, height4, _isAlignPixel: false);
        layout5.uiAtlas = AtlasManager.Instance.GetCommonUncompAtlas();
        GameObject gameObject6 = UIManager.Instance.CreateSprite(layout5, null, UISprite.Type.Simple);
        gameObject6.name = "mitamaInfoBgRightDown";
        gameObject6.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        UIManager.RelateParentChild(gameObject, gameObject6);
        mitamaInfoBg = new AnimationObject();
        mitamaInfoBg.Init(gameObject);
        GameObject gameObject7 = new GameObject("NameRoot");
        UIManager.RelateParentChild(objRoot, gameObject7);
        gameObject7.transform.localPosition = Vector3.zero;
        gameObject7.transform.localScale = Vector3.one;
        gameObject7.AddComponent<UIWidget>();
        int posx5 = 0;
        int posy5 = 0;
        int width5 = 92;
        int height5 = 208;
        UILayoutSprite layout6 = new UILayoutSprite(layer, "com_status_deco_00", posx5 + width5 / 2, posy5 + height5 / 2, width5, height5, _isAlignPixel: true);
        GameObject gameObject8 = UIManager.Instance.CreateSprite(layout6, null, UISprite.Type.Simple);
        gameObject8.name = "NameDecoL";
        UIManager.RelateParentChild(gameObject7, gameObject8);
        int posx6 = 448;
        int posy6 = 0;
        int width6 = 92;
        int height6 = 208;
        UILayoutSprite layout7 = new UILayoutSprite(layer, "com_status_deco_00", posx6 + width6 / 2, posy6 + height6 / 2, width6, height6, _isAlignPixel: true);
        GameObject gameObject9 = UIManager.Instance.CreateSprite(layout7, null, UISprite.Type.Simple);
        gameObject9.name = "NameDecoR";
        gameObject9.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        UIManager.RelateParentChild(gameObject7, gameObject9);
        int posx7 = 10;
        int posy7 = 39;
        int width7 = 262;
        int height7 = 77;
        UILayoutSprite layout8 = new UILayoutSprite(layer, "com_win_name_02", posx7 + width7 / 2, posy7 + height7 / 2, width7, height7, _isAlignPixel: true);
        GameObject gameObject10 = UIManager.Instance.CreateSprite(layout8, null, UISprite.Type.Simple);
        gameObject10.name = "NameBaseL";
        UIManager.RelateParentChild(gameObject7, gameObject10);
        int posx8 = 269;
        int posy8 = 39;
        int width8 = 266;
        int height8 = 77;
        UILayoutSprite layout9 = new UILayoutSprite(layer, "com_win_name_02", posx8 + width8 / 2, posy8 + height8 / 2, width8, height8, _isAlignPixel: true);
        GameObject gameObject11 = UIManager.Instance.CreateSprite(layout9, null, UISprite.Type.Simple);
        gameObject11.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        gameObject11.name = "NameBaseR";
        UIManager.RelateParentChild(gameObject7, gameObject11);
        int posx9 = -16;
        int posy9 = 32;
        int width9 = 466;
        int height9 = 92;
        UILayoutSprite layout10 = new UILayoutSprite(layer, "com_win_name_00", posx9 + width9 / 2, posy9 + height9 / 2, width9, height9, _isAlignPixel: true);
        GameObject gameObject12 = UIManager.Instance.CreateSprite(layout10, null, UISprite.Type.Sliced);
        gameObject12.name = "NameBaseFrameL";
        UIManager.RelateParentChild(gameObject7, gameObject12);
        int posx10 = 447;
        int posy10 = 32;
        int width10 = 115;
        int height10 = 92;
        UILayoutSprite layout11 = new UILayoutSprite(layer, "com_win_name_00", posx10 + width10 / 2, posy10 + height10 / 2, width10, height10, _isAlignPixel: true);
        GameObject gameObject13 = UIManager.Instance.CreateSprite(layout11, null, UISprite.Type.Sliced);
        gameObject13.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        gameObject13.name = "NameBaseFrameR";
        UIManager.RelateParentChild(gameObject7, gameObject13);
        string divisionSpriteName = GetDivisionSpriteName();
        int posx11 = 9;
        int posy11 = 34;
        int width11 = 88;
        int height11 = 84;
        UILayoutSprite layout12 = new UILayoutSprite(layer, divisionSpriteName, posx11 + width11 / 2, posy11 + height11 / 2, width11, height11, _isAlignPixel: true);
        GameObject obj = UIManager.Instance.CreateSprite(layout12, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(gameObject7, obj);
        int fontSize = 18;
        int posX = 270;
        int posY = 52 + fontSize / 2;
        string rubi = mitama_data.GetRubi(mitamaID);
        UILayoutLabel layout13 = new UILayoutLabel(layer, rubi, fontSize, posX, posY);
        layout13.uiPivot = UIWidget.Pivot.Center;
        GameObject gameObject14 = UIManager.Instance.CreateLabel(layout13);
        UILabel component2 = gameObject14.GetComponent<UILabel>();
        component2.color = UIManager.Instance.defaultWhite;
        UIManager.RelateParentChild(gameObject7, gameObject14);
        int fontSize2 = 24;
        int posX2 = 270;
        int posY2 = 74 + fontSize2 / 2;
        string name = mitama_data.GetName(mitamaID);
        UILayoutLabel layout14 = new UILayoutLabel(layer, name, fontSize2, posX2, posY2);
        layout14.uiPivot = UIWidget.Pivot.Center;
        GameObject gameObject15 = UIManager.Instance.CreateLabel(layout14);
        UILabel component3 = gameObject15.GetComponent<UILabel>();
        component3.color = UIManager.Instance.defaultWhite;
        UIManager.RelateParentChild(gameObject7, gameObject15);
        // A mitama type of 0 gets no type label.
        if (mitama_data.GetMitamaType(mitamaID) != 0)
        {
            string mitamaTypeString = MitamaUtil.GetMitamaTypeString(mitama_data.GetMitamaType(mitamaID));
            int fontSize3 = 18;
            int posX3 = 395;
            int posY3 = 80 + fontSize3 / 2;
            UILayoutLabel layout15 = new UILayoutLabel(layer, mitamaTypeString, fontSize3, posX3, posY3);
            layout15.uiPivot = UIWidget.Pivot.Left;
            GameObject obj2 = UIManager.Instance.CreateLabel(layout15);
            UILabel component4 = obj2.GetComponent<UILabel>();
            component4.color = UIManager.Instance.defaultMidashiColor;
            UIManager.RelateParentChild(gameObject7, obj2);
        }
        mitamaInfoNameBase01 = new AnimationObject();
        mitamaInfoNameBase01.Init(gameObject7);
        GameObject gameObject16 = new GameObject("StatusRoot");
        UIManager.RelateParentChild(objRoot, gameObject16);
        gameObject16.transform.localPosition = Vector3.zero;
        gameObject16.transform.localScale = Vector3.one;
        gameObject16.AddComponent<UIWidget>();
        int posx12 = 63;
        int posy12 = 10;
        int width12 = 206;
        int height12 = 27;
        UILayoutSprite layout16 = new UILayoutSprite(layer, "com_win_name_02", posx12 + width12 / 2, posy12 + height12 / 2, width12, height12, _isAlignPixel: true);
        GameObject gameObject17 = UIManager.Instance.CreateSprite(layout16, null, UISprite.Type.Simple);
        gameObject17.name = "MitamaStatusBaseL";
        UIManager.RelateParentChild(gameObject16, gameObject17);
        int posx13 = 268;
        int posy13 = 10;
        int width13 = 206;
        int height13 = 27;
        UILayoutSprite layout17 = new UILayoutSprite(layer, "com_win_name_02", posx13 + width13 / 2, posy13 + height13 / 2, width13, height13, _isAlignPixel: true);
        GameObject gameObject18 = UIManager.Instance.CreateSprite(layout17, null, UISprite.Type.Simple);
        gameObject18.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        gameObject18.name = "MitamaStatusBaseR";
        UIManager.RelateParentChild(gameObject16, gameObject18);
        int posx14 = 48;
        int posy14 = 6;
        int width14 = 370;
        int height14 = 36;
        UILayoutSprite layout18 = new UILayoutSprite(layer, "com_win_name_01", posx14 + width14 / 2, posy14 + height14 / 2, width14, height14, _isAlignPixel: true);
        GameObject gameObject19 = UIManager.Instance.CreateSprite(layout18, null, UISprite.Type.Sliced);
        gameObject19.name = "MitamaStatusFrameL";
        UIManager.RelateParentChild(gameObject16, gameObject19);
        int posx15 = 418;
        int posy15 = 6;
        int width15 = 72;
        int height15 = 36;
        UILayoutSprite layout19 = new UILayoutSprite(layer, "com_win_name_01", posx15 + width15 / 2, posy15 + height15 / 2, width15, height15, _isAlignPixel: true);
        GameObject gameObject20 = UIManager.Instance.CreateSprite(layout19, null, UISprite.Type.Sliced);
        gameObject20.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        gameObject20.name = "MitamaStatusFrameR";
        UIManager.RelateParentChild(gameObject16, gameObject20);
        int fontSize4 = 20;
        int posX4 = 270;
        int posY4 = 15 + fontSize4 / 2;
        string title = mitama_data.GetTitle(mitamaID);
        UILayoutLabel layout20 = new UILayoutLabel(layer, title, fontSize4, posX4, posY4);
        GameObject gameObject21 = UIManager.Instance.CreateLabel(layout20);
        UILabel component5 = gameObject21.GetComponent<UILabel>();
        component5.color = new Color(0.9019608f, 0.8784314f, 0.7372549f);
        UIManager.RelateParentChild(gameObject16, gameObject21);
        mitamaInfoNameBase00 = new AnimationObject();
        mitamaInfoNameBase00.Init(gameObject16);
    }

    private string GetDivisionSpriteName()
    {
        return MitamaUtil.GetDivisionSpriteName(mitamaID);
    }

    /// <summary>
    /// Builds the left parameter block under paramRoot: cost, level and maximum level, plus
    /// remaining experience for owned instances. The block is wrapped as mitamaInfoParam so it
    /// slides as one group.
    /// </summary>
    private void CreateCost(bool isOld = true)
    {
        paramRoot = new GameObject("ParamRoot");
        UIManager.RelateParentChild(objRoot, paramRoot);
        paramRoot.transform.localPosition = Vector3.zero;
        paramRoot.transform.localScale = Vector3.one;
        paramRoot.AddComponent<UIWidget>();
        UIManager instance = UIManager.Instance;
        int posX = -2;
        int posY = 165;
        int width = 116;
        int height = 208;
        UILayoutSprite layout = new UILayoutSprite(layer, "com_win_stutes", posX, posY, width, height, _isAlignPixel: true);
        layout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = instance.CreateSprite(layout, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(paramRoot, obj);
        int posX2 = 32;
        int posY2 = 364;
        int width2 = 48;
        int height2 = 48;
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_status_deco_01", posX2, posY2, width2, height2, _isAlignPixel: true);
        layout2.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj2 = instance.CreateSprite(layout2, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(paramRoot, obj2);
        int posX3 = 0;
        int posY3 = 129;
        int width3 = 120;
        int height3 = 80;
        UILayoutSprite layout3 = new UILayoutSprite(layer, "com_prt_cost", posX3, posY3, width3, height3, _isAlignPixel: true);
        layout3.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj3 = instance.CreateSprite(layout3, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(paramRoot, obj3);
        int posX4 = 5;
        int posY4 = 142;
        int width4 = 88;
        int height4 = 28;
        UILayoutSprite layout4 = new UILayoutSprite(layer, "com_status_01", posX4, posY4, width4, height4, _isAlignPixel: true);
        layout4.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj4 = instance.CreateSprite(layout4, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(paramRoot, obj4);
        int fontSize = 24;
        int posX5 = 62;
        int posY5 = 173 + fontSize / 2;
        UILayoutLabel layout5 = new UILayoutLabel(layer, cost.ToString(), fontSize, posX5, posY5, UILabelEffect.OUTLINE, outlineColor);
        GameObject gameObject = instance.CreateLabel(layout5);
        UILabel component = gameObject.GetComponent<UILabel>();
        component.color = strMainColor;
        UIManager.RelateParentChild(paramRoot, gameObject);
        int posX6 = 17;
        int posY6 = 210;
        int width5 = 88;
        int height5 = 28;
        UILayoutSprite layout6 = new UILayoutSprite(layer, "com_status_00", posX6, posY6, width5, height5, _isAlignPixel: true);
        layout6.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj5 = instance.CreateSprite(layout6, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(paramRoot, obj5);
        string levelStr = GetLevelStr();
        int fontSize2 = 24;
        int posX7 = 55;
        int posY7 = 241 + fontSize2 / 2;
        UILayoutLabel layout7 = new UILayoutLabel(layer, levelStr, fontSize2, posX7, posY7, UILabelEffect.OUTLINE, outlineColor);
        GameObject gameObject2 = instance.CreateLabel(layout7);
        UILabel component2 = gameObject2.GetComponent<UILabel>();
        component2.color = strMainColor;
        UIManager.RelateParentChild(paramRoot, gameObject2);
        string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_MAX);
        int fontSize3 = 20;
        int posX8 = 20;
        int posY8 = 274 + fontSize3 / 2;
        UILayoutLabel layout8 = new UILayoutLabel(layer, msg, fontSize3, posX8, posY8);
        layout8.uiPivot = UIWidget.Pivot.Left;
        GameObject boxCollider = instance.CreateLabel(layout8);
        UILabel component3 = boxCollider.GetComponent<UILabel>();
        component3.color = instance.defaultBlack;
        UIManager.RelateParentChild(paramRoot, boxCollider);
        string maxLevelStr = GetMaxLevelStr();
        int fontSize4 = 18;
        int posX9 = 86;
        // (18 + 2) / 2 = 10 puts this right-pivoted value on the same centerline (274 + 10 = 284)
        // as the 20 px left-pivoted caption before it.
        int posY9 = 274 + (fontSize4 + 2) / 2;
        UILayoutLabel layout9 = new UILayoutLabel(layer, maxLevelStr, fontSize4, posX9, posY9);
        layout9.uiPivot = UIWidget.Pivot.Right;
        GameObject gameObject3 = instance.CreateLabel(layout9);
        UILabel component4 = gameObject3.GetComponent<UILabel>();
        component4.color = instance.defaultBlack;
        UIManager.RelateParentChild(paramRoot, gameObject3);
        CreateNextLv(paramRoot);
        mitamaInfoParam = new AnimationObject();
        mitamaInfoParam.Init(paramRoot);
    }

    /// <summary>
    /// Casts the stored hit points to int; in an unchecked context a value above int.MaxValue would
    /// wrap to a negative number.
    /// </summary>
    private int GetLife()
    {
        return (int)hitPoint;
    }

    private int GetAttack()
    {
        return (int)attack;
    }

    private string GetLevelStr()
    {
        return MitamaUtil.GetLevelString(level);
    }

    /// <summary>
    /// Converts the table's maximum level to MitamaLevel so the same helper formats it as the
    /// current level.
    /// </summary>
    private string GetMaxLevelStr()
    {
        int levelMax = mitama_data.GetLevelMax(mitamaID);
        return MitamaUtil.GetLevelString((MitamaLevel)levelMax);
    }

    /// <summary>
    /// The speed text comes from the mitama ID through MitamaUtil, not from a stored speed value.
    /// </summary>
    private string GetSpeed()
    {
        return MitamaUtil.GetMitamaSpeedLabel(mitamaID);
    }

    /// <summary>
    /// Adds the remaining-experience caption and value under parent, only for a non-zero unique ID
    /// that resolves to a VMitama.
    /// </summary>
    private void CreateNextLv(GameObject parent)
    {
        if (mitamaUniqID == 0L)
        {
            return;
        }
        VMitama vMitama = MitamaUtil.GetDataFromUID(mitamaUniqID);
        if (vMitama != null)
        {
            UIManager instance = UIManager.Instance;
            int fontSize = 20;
            int posX = 38;
            int posY = 298 + fontSize / 2;
            string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_INFO_REMAIN_EXP);
            UILayoutLabel layout = new UILayoutLabel(layer, msg, fontSize, posX, posY);
            layout.uiPivot = UIWidget.Pivot.Left;
            GameObject obj = instance.CreateLabel(layout);
            UILabel component = obj.GetComponent<UILabel>();
            component.color = instance.defaultBlack;
            UIManager.RelateParentChild(parent, obj);
            int fontSize2 = 18;
            int posX2 = 55;
            int posY2 = 318 + fontSize2 / 2 + 2;
            uint nextLevelExp = MitamaUtil.GetNextLevelExp(vMitama);
            string text = nextLevelExp.ToString();
            UILayoutLabel layout2 = new UILayoutLabel(layer, text, 20, posX2, posY2);
            GameObject gameObject = instance.CreateLabel(layout2);
            UILabel component2 = gameObject.GetComponent<UILabel>();
            component2.color = instance.defaultBlack;
            UIManager.RelateParentChild(parent, gameObject);
        }
    }

    /// <summary>
    /// Load callback. It shows the loaded texture at full UV with a white tint in place of the gray
    /// placeholder, hides the spinner and marks the load as done. Notification comes back here only
    /// if the entry animation has already finished; otherwise FinishInAnime handles it. The as-cast
    /// yields null when the object is not a Texture2D, which leaves the widget without a texture.
    /// </summary>
    private void ChangeCardStill()
    {
        Texture2D texture2D = ResourceManager.Instance.GetLoadedContentsObject(cardStillName, false, ResourceManager.E_TYPE.TEXTURE) as Texture2D;
        UITexture component = mitamaInfoCard.AnimeObject.GetComponent<UITexture>();
        component.mainTexture = texture2D;
        component.uvRect = new Rect(0f, 0f, 1f, 1f);
        component.color = Color.white;
        nowLoadingObject.SetActive(value: false);
        if (isDispArrow)
        {
            UIManager.SetEventNotification(_enable: true);
        }
        isFinishStillLoad = true;
    }

    /// <summary>
    /// Draws one cost-off sprite for each point by which the current cost is below the table cost,
    /// as children of the card in a row from x 125 spaced 24 px apart. For a table cost of 8 and a
    /// cost of 6 it draws two, centered at x 139 and 163. When the cost is at or above the table
    /// value, the loop draws nothing.
    /// </summary>
    private void CreateCostStar()
    {
        int num = mitama_data.GetCost(mitamaID) - (int)cost;
        GameObject gameObject = mitamaInfoCard.AnimeObject;
        int posx = 125;
        int posy = 536;
        int width = 28;
        int height = 28;
        int num2 = 24;
        for (int i = 0; i < num; i++)
        {
            int posx2 = posx + i * num2;
            UILayoutSprite layout = new UILayoutSprite(layer, "com_prt_costoff", posx2 + width / 2, posy + height / 2, width, height, _isAlignPixel: true);
            GameObject gameObject2 = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(gameObject, gameObject2);
            costRaritySprites.Add(new CostRarity(gameObject2, gameObject2.transform.localScale));
        }
    }

    /// <summary>
    /// For rarity 6 and up, lays rarity + 1 star-effect sprites along the cost-off row and adds the
    /// additive-atlas overlay at the card's top-left (114, 126). Below rarity 6 nothing is created
    /// and highRareSprite stays null, which turns UpdateHighRareEffect into a no-op.
    /// </summary>
    private void CreateHighRareEffect()
    {
        if (mitama_data == null)
        {
            mitama_data = DataManager.GetArrayMitama();
        }
        Rarity rarity = mitama_data.GetRarity(mitamaID);
        if ((int)rarity >= 6)
        {
            GameObject gameObject = mitamaInfoCard.AnimeObject;
            // Rarity 6 gives 7 stars, centered at x 139, 163, and so on up to 283.
            int num = (int)rarity + 1;
            int posx = 125;
            int posy = 536;
            int width = 28;
            int height = 28;
            int num2 = 24;
            for (int i = 0; i < num; i++)
            {
                int posx2 = posx + i * num2;
                UILayoutSprite layout = new UILayoutSprite(layer, "com_prt_star_eff_0_0", posx2 + width / 2, posy + height / 2, width, height, _isAlignPixel: true);
                GameObject gameObject2 = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(gameObject, gameObject2);
                highRareStars.Add(gameObject2.GetComponent<UISprite>());
            }
            UILayoutSprite uILayoutSprite = new UILayoutSprite(layer, "com_prt_star7_00", 114, 126, 66, 66, _isAlignPixel: false);
            uILayoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
            UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(UIManager.Instance.UICommonAtlas);
            uILayoutSprite.uiAtlas = additiveAtlas;
            GameObject gameObject3 = UIManager.Instance.CreateSprite(uILayoutSprite, null, UISprite.Type.Simple);
            highRareSprite = gameObject3.GetComponent<UISprite>();
            UIManager.RelateParentChild(gameObject, gameObject3);
        }
    }

    private void CreateMitamaCard()
    {
        int x = 114;
        int y = 126;
        int[] idArray = new int[1] { mitamaID };
        if (mitamaCardUIAtlas != null)
        {
            Object.Destroy(mitamaCardUIAtlas.gameObject);
        }
        mitamaCardUIAtlas = AtlasManager.Instance.CreateMitamaCardAtlas(idArray);
        UILayoutButton layout = new UILayoutButton(layer, MitamaUtil.GetMitamaCardFileName(mitamaID), base.gameObject, "MitamaCardExtend", x + 157, y, 314, 444, E_SE.COMMON_END, "");
        layout.uiAtlas = mitamaCardUIAtlas;
        layout.uiPivot = UIWidget.Pivot.Top;
        uiMitamaBtn = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Simple);
        uiMitamaBtn.name = "MitamaCard";
        UIManager.RelateParentChild(objRoot, uiMitamaBtn);
        UIButton component = uiMitamaBtn.GetComponent<UIButton>();
        UIButtonEffect component2 = component.GetComponent<UIButtonEffect>();
        component2.SetEffectType(UIButtonEffect.EffectType.NONE);
        UISprite componentInChildren = component2.GetComponentInChildren<UISprite>();
        mitamaInfoCard = new AnimationObject();
        mitamaInfoCard.Init(componentInChildren.gameObject);
        mitamaInfoMitamaBtn = new AnimationObject();
        mitamaInfoMitamaBtn.Init(uiMitamaBtn);
        mitamaCardInteract = uiMitamaBtn.AddComponent<ASpriteInteract>();
    }

    /// <summary>
    /// Enlarges the card. The tap callback is cleared so repeated taps are ignored during the 0.1 s
    /// animation, and isLarge makes UpdateArrowAnime hide the side panels. The rainbow effect is
    /// removed and its handle reset to -1 so the shrink path requests it again. The scale factors
    /// are the large-to-small card size ratios, 514 / 314 = 1.6369 and 730 / 444 = 1.6441.
    /// </summary>
    private void MitamaCardExtend()
    {
        mitamaCardInteract.SetPushSpriteCallbackFunc(null);
        isLarge = true;
        Vector3 toScl = new Vector3(1.6369426f, 1.6441442f, 1f);
        UIAnimeManager.Instance.RequestAnime(uiMitamaBtn, new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, 0.1f, toScl, this, "FinishCardExtendAnime"));
        EffectManager.Instance.RemoveEffectObject(mitamaFrameEffectHandle);
        mitamaFrameEffectHandle = -1;
        UIManager.SetEventNotification(_enable: false);
    }

    /// <summary>
    /// Enlarging has finished, so the next tap shrinks the card and event notification resumes.
    /// </summary>
    private void FinishCardExtendAnime()
    {
        mitamaCardInteract.SetPushSpriteCallbackFunc(MitamaCardShrink);
        UIManager.SetEventNotification(_enable: true);
    }

    /// <summary>
    /// Reverse of MitamaCardExtend; the targets are the inverse ratios 314 / 514 = 0.6109 and 444 /
    /// 730 = 0.6082, with taps cleared during the 0.1 s animation.
    /// </summary>
    private void MitamaCardShrink()
    {
        mitamaCardInteract.SetPushSpriteCallbackFunc(null);
        Vector3 toScl = new Vector3(0.6108949f, 0.6082192f, 1f);
        UIAnimeManager.Instance.RequestAnime(uiMitamaBtn, new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, 0.1f, toScl, this, "FinishCardShrinkAnime"));
        UIManager.SetEventNotification(_enable: false);
    }

    /// <summary>
    /// Requests the frame effect again only when extend cleared it, and restores the card's saved
    /// transform through ResetTransform. It then re-arms tap-to-extend and clears isLarge, so the
    /// side panels return on the next Update.
    /// </summary>
    private void FinishCardShrinkAnime()
    {
        if (mitamaFrameEffectHandle < 0)
        {
            SetEffect();
        }
        mitamaInfoMitamaBtn.ResetTransform();
        mitamaCardInteract.SetPushSpriteCallbackFunc(MitamaCardExtend);
        isLarge = false;
        UIManager.SetEventNotification(_enable: true);
    }

    /// <summary>
    /// Draws the evolution row: a window that widens 24 px per step beyond four, a heading sprite,
    /// one off mark per possible step, and on marks drawn over them from the left for the steps
    /// reached. For EvolutionMax 5 there are 6 marks and the window is 262 + 24 * 2 = 310 wide. The
    /// heading sits at 271 - 155 + 35 = 151, and the marks start at x 228, spaced 24 px apart.
    /// EvolutionRank 2 lights the first 3 marks.
    /// </summary>
    private void CreateMitamaEvolution(GameObject parent)
    {
        UIManager instance = UIManager.Instance;
        int num = 0;
        int num2 = 271;
        int num3 = mitama_data.GetEvolutionMax(mitamaID) + 1;
        int num4 = num3;
        int num5 = 569;
        int width = 262 + 24 * Mathf.Max(0, num4 - 4);
        num = width;
        int height = 92;
        UILayoutSprite layout = new UILayoutSprite(layer, "com_win_stutes", num2, num5, width, height, _isAlignPixel: true);
        layout.uiPivot = UIWidget.Pivot.Top;
        GameObject gameObject = instance.CreateSprite(layout, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(parent, gameObject);
        UISprite component = gameObject.GetComponent<UISprite>();
        // Places the window one depth below the first UISprite found under parent.
        component.depth = parent.GetComponentInChildren<UISprite>().depth - 1;
        int width2 = 88;
        int height2 = 28;
        int posX = num2 - num / 2 + 35;
        int posY = 580;
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_status_06", posX, posY, width2, height2, _isAlignPixel: true);
        layout2.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = instance.CreateSprite(layout2, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parent, obj);
        int num6 = num2 - num / 2 + 112;
        int num7 = num6;
        int y = 582;
        int num8 = 24;
        int num9 = mitama_data.GetEvolutionRank(mitamaID) + 1;
        int num10 = num3;
        string idName = "com_mrk_evo_off";
        for (int i = 0; i < num10; i++)
        {
            UILayoutSprite layout3 = new UILayoutSprite(layer, idName, num7, y, false);
            layout3.uiPivot = UIWidget.Pivot.TopLeft;
            layout3.uiAtlas = instance.UICommonAtlas;
            GameObject gameObject2 = instance.CreateSprite(layout3, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(parent, gameObject2);
            num7 += num8;
        }
        num7 = num6;
        string idName2 = "com_mrk_evo_on";
        for (int j = 0; j < num9; j++)
        {
            UILayoutSprite layout4 = new UILayoutSprite(layer, idName2, num7, y, false);
            layout4.uiPivot = UIWidget.Pivot.TopLeft;
            layout4.uiAtlas = instance.UICommonAtlas;
            GameObject gameObject3 = instance.CreateSprite(layout4, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(parent, gameObject3);
            num7 += num8;
        }
    }

    /// <summary>
    /// Builds the skill block: a bar, an icon, the formatted skill name, a cost caption with its
    /// value, an optional reduction label, and the explanation laid out by CreateMultiColumnString
    /// with width 24 from y 800.
    /// </summary>
    private void CreateMitamaSkill(GameObject parent)
    {
        UIManager instance = UIManager.Instance;
        int posX = 48;
        int posY = 764;
        int width = 456;
        int height = 28;
        UILayoutSprite layout = new UILayoutSprite(layer, "com_win_tamafuri", posX, posY, width, height, _isAlignPixel: true);
        layout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = instance.CreateSprite(layout, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(parent, obj);
        int posX2 = 27;
        int posY2 = 759;
        int width2 = 28;
        int height2 = 34;
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_icon_tamafuri", posX2, posY2, width2, height2, _isAlignPixel: true);
        layout2.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj2 = instance.CreateSprite(layout2, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parent, obj2);
        int skillID = mitama_data.GetSkillID(mitamaID);
        FArraySkillData arraySkill = DataManager.GetArraySkill();
        int fontSize = 20;
        int posX3 = 64;
        int posY3 = 768 + fontSize / 2;
        string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_TAMAFURI_SKILL);
        string text = string.Format(msg, arraySkill.GetName(skillID));
        UILayoutLabel layout3 = new UILayoutLabel(layer, text, fontSize, posX3, posY3);
        layout3.uiPivot = UIWidget.Pivot.Left;
        GameObject gameObject = instance.CreateLabel(layout3);
        UILabel component = gameObject.GetComponent<UILabel>();
        component.color = instance.defaultMidashiColor;
        UIManager.RelateParentChild(parent, gameObject);
        int posX4 = 412;
        int posY4 = 768 + fontSize / 2;
        string msg2 = SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_USE_SKILL_POINT);
        string text2 = msg2 + MitamaUtil.GetMitamaSpecialSkillPointCost(mitamaID, (int)acquirePassiveNum);
        UILayoutLabel layout4 = new UILayoutLabel(layer, msg2, fontSize, posX4, posY4);
        layout4.uiPivot = UIWidget.Pivot.Left;
        GameObject obj3 = instance.CreateLabel(layout4);
        UILabel component2 = obj3.GetComponent<UILabel>();
        component2.color = instance.defaultMidashiColor;
        UIManager.RelateParentChild(parent, obj3);
        UILabel component3 = null;
        int posX5 = 452;
        int posY5 = 768 + fontSize / 2;
        int num = 0;
        // Player mode shows the PlayerMitama's own skill points; otherwise the cost is computed
        // from the mitama ID and the awake count.
        num = ((!isPlyrMitamaMode) ? MitamaUtil.GetMitamaSpecialSkillPointCost(mitamaID, (int)acquirePassiveNum) : playerMitama.SkillPoint);
        UILayoutLabel layout5 = new UILayoutLabel(layer, num.ToString(), fontSize, posX5, posY5);
        layout5.uiPivot = UIWidget.Pivot.Left;
        GameObject gameObject2 = UIManager.Instance.CreateLabel(layout5);
        UILabel component4 = gameObject2.GetComponent<UILabel>();
        component4.color = instance.defaultMidashiColor;
        component3 = component4;
        UIManager.RelateParentChild(parent, gameObject2);
        int num2 = 0;
        num2 = ((!isPlyrMitamaMode) ? MitamaUtil.GetMitamaSpecialSkillReduction(mitamaID, (int)acquirePassiveNum) : playerMitama.SkillPointMinus);
        // A positive reduction adds a red minus label on top of the value, starting transparent.
        // Registering the value and minus labels as a head and tail pair lets FinishInAnime hand
        // them to FadeUILabel.
        if (num2 > 0)
        {
            int posX6 = 452;
            int posY6 = 768 + fontSize / 2;
            string text3 = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_MINUS) + num2;
            UILayoutLabel layout6 = new UILayoutLabel(layer, text3, fontSize, posX6, posY6, UILabelEffect.OUTLINE, Color.red);
            layout6.uiPivot = UIWidget.Pivot.Left;
            GameObject gameObject3 = instance.CreateLabel(layout6);
            UILabel component5 = gameObject3.GetComponent<UILabel>();
            component5.color = UIManager.GetColorFromRGB(255, 220, 220);
            component5.alpha = 0f;
            UIManager.RelateParentChild(parent, gameObject3);
            headLabel.Add(component3);
            tailLabel.Add(component5);
        }
        int posX7 = 64;
        int posY7 = 800;
        int maxWidth = 24;
        string explanation = arraySkill.GetExplanation(skillID);
        UILabel[] array = instance.CreateMultiColumnString(layer, explanation, fontSize, posX7, posY7, maxWidth);
        UILabel[] array2 = array;
        foreach (UILabel uILabel in array2)
        {
            uILabel.color = instance.defaultBlack;
            UIManager.RelateParentChild(parent, uILabel.gameObject);
        }
    }

    /// <summary>
    /// Builds the answer-skill block. The bar and icon are always drawn; when the answer skill ID
    /// is 0, the method returns before the name and explanation.
    /// </summary>
    private void CreateMitamaHayafuriSkill(bool _isFriend, GameObject parent)
    {
        UIManager instance = UIManager.Instance;
        int posX = 48;
        int posY = 672;
        int width = 456;
        int height = 28;
        UILayoutSprite layout = new UILayoutSprite(layer, "com_win_tamafuri", posX, posY, width, height, _isAlignPixel: true);
        layout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = instance.CreateSprite(layout, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(parent, obj);
        int posX2 = 27;
        int posY2 = 667;
        int width2 = 28;
        int height2 = 34;
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_icon_hayafuri", posX2, posY2, width2, height2, _isAlignPixel: true);
        layout2.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj2 = instance.CreateSprite(layout2, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parent, obj2);
        int answerSkillID = mitama_data.GetAnswerSkillID(mitamaID);
        FArrayAnswerSkillData arrayAnswerSkill = DataManager.GetArrayAnswerSkill();
        if (answerSkillID == 0)
        {
            return;
        }
        int fontSize = 20;
        int posX3 = 64;
        int posY3 = 676 + fontSize / 2;
        string msg = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEADERSKILL);
        string text = msg + arrayAnswerSkill.GetName(answerSkillID);
        UILayoutLabel layout3 = new UILayoutLabel(layer, text, fontSize, posX3, posY3);
        layout3.uiPivot = UIWidget.Pivot.Left;
        GameObject gameObject = instance.CreateLabel(layout3);
        UILabel component = gameObject.GetComponent<UILabel>();
        component.color = instance.defaultMidashiColor;
        UIManager.RelateParentChild(parent, gameObject);
        int posX4 = 64;
        int posY4 = 708;
        int maxWidth = 24;
        string explanation = arrayAnswerSkill.GetExplanation(answerSkillID);
        UILabel[] array = instance.CreateMultiColumnString(layer, explanation, fontSize, posX4, posY4, maxWidth);
        UILabel[] array2 = array;
        foreach (UILabel uILabel in array2)
        {
            uILabel.color = instance.defaultBlack;
            UIManager.RelateParentChild(parent, uILabel.gameObject);
        }
    }

    /// <summary>
    /// Builds the HP, attack and speed row of page 0. The HP and attack values are right-aligned
    /// and squeezed to 75% width. Each gets a transparent red plus label at the same spot when its
    /// bonus is positive, registered as a fade pair. Speed is a left-aligned text label with no
    /// bonus.
    /// </summary>
    private void CreateParam(GameObject parentObj)
    {
        UIManager instance = UIManager.Instance;
        UILabel uILabel = null;
        UILabel uILabel2 = null;
        UILabel uILabel3 = null;
        UILabel uILabel4 = null;
        int posX = 23;
        int posY = 629;
        int width = 88;
        int height = 28;
        UILayoutSprite layout = new UILayoutSprite(layer, "com_status_02", posX + width / 2, posY + height / 2, width, height, _isAlignPixel: true);
        GameObject obj = instance.CreateSprite(layout, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parentObj, obj);
        int fontSize = 24;
        int posX2 = 187;
        int posY2 = 631 + fontSize / 2;
        string text = GetLife().ToString();
        UILayoutLabel layout2 = new UILayoutLabel(layer, text, fontSize, posX2, posY2, UILabelEffect.OUTLINE, outlineColor);
        layout2.uiPivot = UIWidget.Pivot.Right;
        GameObject gameObject = instance.CreateLabel(layout2);
        Vector3 localScale = gameObject.transform.localScale;
        float num = 0.75f;
        gameObject.transform.localScale = new Vector3(localScale.x * num, localScale.y, localScale.z);
        UIManager.RelateParentChild(parentObj, gameObject);
        UILabel component = gameObject.GetComponent<UILabel>();
        component.color = strMainColor;
        uILabel2 = component;
        int num2 = 0;
        // In player mode the bonus is current minus base; otherwise it is the passive-skill
        // contribution for this awake count. For example, stamina 1200 over a base of 1000 shows
        // +200, while a zero or negative bonus adds no label.
        num2 = ((!isPlyrMitamaMode) ? MitamaUtil.GetPassiveParam(mitamaID, (int)acquirePassiveNum, PassiveSkillType.PST_TYPE_02) : (playerMitama.GetStamina() - playerMitama.MitamaBaseHitPoint));
        if (num2 > 0)
        {
            int fontSize2 = 24;
            int posX3 = 187;
            int posY3 = 631 + fontSize2 / 2;
            string text2 = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_PLUS) + num2;
            UILayoutLabel layout3 = new UILayoutLabel(layer, text2, fontSize2, posX3, posY3, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(255, 166, 166));
            layout3.uiPivot = UIWidget.Pivot.Right;
            GameObject gameObject2 = instance.CreateLabel(layout3);
            Vector3 localScale2 = gameObject2.transform.localScale;
            float num3 = 0.75f;
            gameObject2.transform.localScale = new Vector3(localScale2.x * num3, localScale2.y, localScale2.z);
            gameObject2.name = "hpPlus";
            UIManager.RelateParentChild(parentObj, gameObject2);
            UILabel component2 = gameObject2.GetComponent<UILabel>();
            component2.color = Color.red;
            component2.alpha = 0f;
            uILabel4 = component2;
            headLabel.Add(uILabel2);
            tailLabel.Add(component2);
            // Makes sure a FadeUILabel exists on objRoot; FinishInAnime also adds one if none is
            // found.
            fadeUILabel = objRoot.GetComponent<FadeUILabel>();
            if (fadeUILabel == null)
            {
                fadeUILabel = objRoot.AddComponent<FadeUILabel>();
            }
        }
        int posX4 = 198;
        int posY4 = 629;
        int width2 = 88;
        int height2 = 28;
        UILayoutSprite layout4 = new UILayoutSprite(layer, "com_status_03", posX4 + width2 / 2, posY4 + height2 / 2, width2, height2, _isAlignPixel: true);
        GameObject obj2 = instance.CreateSprite(layout4, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parentObj, obj2);
        int fontSize3 = 24;
        int posX5 = 350;
        int posY5 = 631 + fontSize3 / 2;
        string text3 = GetAttack().ToString();
        UILayoutLabel layout5 = new UILayoutLabel(layer, text3, fontSize3, posX5, posY5, UILabelEffect.OUTLINE, outlineColor);
        layout5.uiPivot = UIWidget.Pivot.Right;
        GameObject gameObject3 = instance.CreateLabel(layout5);
        Vector3 localScale3 = gameObject3.transform.localScale;
        float num4 = 0.75f;
        gameObject3.transform.localScale = new Vector3(localScale3.x * num4, localScale3.y, localScale3.z);
        UIManager.RelateParentChild(parentObj, gameObject3);
        UILabel component3 = gameObject3.GetComponent<UILabel>();
        component3.color = strMainColor;
        uILabel = component3;
        int num5 = 0;
        num5 = ((!isPlyrMitamaMode) ? MitamaUtil.GetPassiveParam(mitamaID, (int)acquirePassiveNum, PassiveSkillType.PST_TYPE_01) : (playerMitama.GetAttack() - playerMitama.MitamaBaseAttackPoint));
        if (num5 > 0)
        {
            int fontSize4 = 24;
            int posX6 = 350;
            int posY6 = 631 + fontSize4 / 2;
            string text4 = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_PLUS) + num5;
            UILayoutLabel layout6 = new UILayoutLabel(layer, text4, fontSize4, posX6, posY6, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(255, 166, 166));
            layout6.uiPivot = UIWidget.Pivot.Right;
            GameObject gameObject4 = instance.CreateLabel(layout6);
            Vector3 localScale4 = gameObject4.transform.localScale;
            float num6 = 0.75f;
            gameObject4.transform.localScale = new Vector3(localScale4.x * num6, localScale4.y, localScale4.z);
            gameObject4.name = "atkPlus";
            UIManager.RelateParentChild(parentObj, gameObject4);
            UILabel component4 = gameObject4.GetComponent<UILabel>();
            component4.color = Color.red;
            component4.alpha = 0f;
            uILabel3 = component4;
            // These are added tail first here but head first for HP; only the matching index
            // matters, not the order of the two calls.
            tailLabel.Add(component4);
            headLabel.Add(uILabel);
            fadeUILabel = objRoot.GetComponent<FadeUILabel>();
            if (fadeUILabel == null)
            {
                fadeUILabel = objRoot.AddComponent<FadeUILabel>();
            }
        }
        int posX7 = 371;
        int posY7 = 629;
        int width3 = 88;
        int height3 = 28;
        UILayoutSprite layout7 = new UILayoutSprite(layer, "com_status_04", posX7 + width3 / 2, posY7 + height3 / 2, width3, height3, _isAlignPixel: true);
        GameObject obj3 = instance.CreateSprite(layout7, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parentObj, obj3);
        int fontSize5 = 24;
        int posX8 = 451;
        int posY8 = 631 + fontSize5 / 2;
        string speed = GetSpeed();
        UILayoutLabel layout8 = new UILayoutLabel(layer, speed, fontSize5, posX8, posY8, UILabelEffect.OUTLINE, outlineColor);
        layout8.uiPivot = UIWidget.Pivot.Left;
        GameObject obj4 = instance.CreateLabel(layout8);
        UIManager.RelateParentChild(parentObj, obj4);
        UILabel component5 = obj4.GetComponent<UILabel>();
        component5.color = strMainColor;
    }

    /// <summary>
    /// Builds the passive-skill panel under the name group so it slides with mitamaInfoNameBase01,
    /// and builds nothing when the mitama has no passive skills. The window and the detail button
    /// move 18 px per skill beyond the first. The icons sit in two columns, 36 px per row, with the
    /// second column 18 px lower.
    /// </summary>
    private void CreatePassiveSkill()
    {
        int mitamaPassiveSkillNum = MitamaUtil.GetMitamaPassiveSkillNum(mitamaID);
        if (mitamaPassiveSkillNum <= 0)
        {
            return;
        }
        passiveSkillRoot = new GameObject("PassiveRoot");
        UIManager.RelateParentChild(mitamaInfoNameBase01.AnimeObject, passiveSkillRoot);
        int posx = 463;
        int posy = 254 + (mitamaPassiveSkillNum - 1) * 18;
        int width = 48;
        int height = 48;
        UILayoutSprite layout = new UILayoutSprite(layer, "com_win_stutes_deco", posx, posy, width, height, _isAlignPixel: true);
        layout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(passiveSkillRoot, obj);
        int posx2 = 432;
        int posy2 = 145;
        int width2 = 106;
        int height2 = 118 + 18 * (mitamaPassiveSkillNum - 1);
        UILayoutSprite layout2 = new UILayoutSprite(layer, "com_win_skill2", posx2, posy2, width2, height2, _isAlignPixel: true);
        layout2.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj2 = UIManager.Instance.CreateSprite(layout2, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(passiveSkillRoot, obj2);
        int posx3 = 420;
        int posy3 = 129;
        int width3 = 120;
        int height3 = 48;
        UILayoutSprite layout3 = new UILayoutSprite(layer, "com_prt_skill", posx3, posy3, width3, height3, _isAlignPixel: true);
        layout3.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj3 = UIManager.Instance.CreateSprite(layout3, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(passiveSkillRoot, obj3);
        int posx4 = 447;
        int posy4 = 141;
        int width4 = 88;
        int height4 = 28;
        UILayoutSprite layout4 = new UILayoutSprite(layer, "com_status_07", posx4, posy4, width4, height4, _isAlignPixel: true);
        layout4.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj4 = UIManager.Instance.CreateSprite(layout4, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(passiveSkillRoot, obj4);
        int num = 0;
        int num2 = 0;
        int width5 = 38;
        int height5 = 38;
        for (int i = 0; i < mitamaPassiveSkillNum; i++)
        {
            // An even index goes to x 457, y 173 + 36 * (i / 2), and an odd index to x 476, y 191
            // + 36 * (i / 2); for i = 3 that is (476, 227).
            int num3 = i % 2;
            num = ((num3 == 0) ? 457 : 476);
            num2 = ((num3 != 0) ? (191 + i / 2 * 36) : (173 + i / 2 * 36));
            string idName = string.Empty;
            // Indices at or above acquirePassiveNum use icon 01. Awakened ones use 02 when
            // IsAwakeAllPassiveSkill reports all awakened, and 00 otherwise.
            idName = ((!(i < acquirePassiveNum)) ? "com_prt_icon_skill_01" : ((!MitamaUtil.IsAwakeAllPassiveSkill(mitamaID, (int)acquirePassiveNum)) ? "com_prt_icon_skill_00" : "com_prt_icon_skill_02"));
            UILayoutSprite layout5 = new UILayoutSprite(layer, idName, num, num2, width5, height5, _isAlignPixel: true);
            layout5.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject obj5 = UIManager.Instance.CreateSprite(layout5, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(passiveSkillRoot, obj5);
        }
        int posx5 = 484;
        int posy5 = 227 + (mitamaPassiveSkillNum - 1) * 18;
        int width6 = 77;
        int height6 = 39;
        GameObject obj6 = null;
        UILayoutButton layout6 = new UILayoutButton(layer, "com_btn_sub_00", base.gameObject, "PushPassiveSkillDetailBtn", posx5, posy5, width6, height6, E_SE.CMN_CHOICE);
        layout6.uiAtlas = UIManager.Instance.UICommonAtlas;
        obj6 = UIManager.Instance.CreateButton(layout6, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(passiveSkillRoot, obj6);
        UILayoutLabel layout7 = new UILayoutLabel(layer, SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_PASSIVE_SKILL_BTN_LBL), 18, posx5, posy5, UILabelEffect.OUTLINE, Color.black);
        GameObject gameObject = UIManager.Instance.CreateLabel(layout7);
        UILabel component = gameObject.GetComponent<UILabel>();
        component.color = Color.white;
        UIManager.RelateParentChild(obj6, gameObject);
    }

    /// <summary>
    /// Close callback for the passive list; it brings back the rainbow frame effect that was
    /// removed when the list opened.
    /// </summary>
    private void FinishPassiveSkillMenuCloseAnimeCallback()
    {
        SetEffect();
    }

    /// <summary>
    /// Opens the passive-skill list on the forefront layer. The frame effect is removed first, an
    /// existing list component is reused, and OnOpen runs only if OnCreate succeeds. Update then
    /// drives the list through OnUpdate each frame.
    /// </summary>
    private void PushPassiveSkillDetailBtn()
    {
        EffectManager.Instance.RemoveEffectObject(mitamaFrameEffectHandle);
        skillList = base.gameObject.GetComponent<MitamaPassiveSkillList>();
        if (skillList == null)
        {
            skillList = base.gameObject.AddComponent<MitamaPassiveSkillList>();
        }
        if (skillList.OnCreate(mitamaID, acquirePassiveNum, UILayer.LAYER_FOREFRONT, FinishPassiveSkillMenuCloseAnimeCallback))
        {
            skillList.OnOpen(MenuBase.ANIME.SPREAD);
        }
    }

    /// <summary>
    /// Keeps dispPage in line with swipes by reading the page index from the pager's centered item.
    /// Nothing changes when no item is centered or the item has no page component.
    /// </summary>
    private void CheckPageIndex()
    {
        GameObject centerObject = scrollList.GetCenterObject();
        if (centerObject != null)
        {
            MitamaInformationDetailPage componentInChildren = centerObject.GetComponentInChildren<MitamaInformationDetailPage>();
            if (componentInChildren != null)
            {
                dispPage = componentInChildren.pageIndex;
            }
        }
    }

    /// <summary>
    /// While the card is enlarged, hides both arrows, the pager, the parameter block and the
    /// passive panel. Otherwise it shows only the arrow toward the other page, restores those
    /// panels, and moves the arrows outward in a sawtooth of 0 to 18 image px every half second.
    /// </summary>
    private void UpdateArrowAnime()
    {
        if (isLarge)
        {
            changePageArrow[0].AnimeObject.SetActive(false);
            changePageArrow[1].AnimeObject.SetActive(false);
            scrollList.gameObject.SetActive(false);
            paramRoot.gameObject.SetActive(false);
            if (passiveSkillRoot != null)
            {
                passiveSkillRoot.SetActive(false);
            }
            return;
        }
        if (dispPage == 0)
        {
            changePageArrow[0].AnimeObject.SetActive(false);
            changePageArrow[1].AnimeObject.SetActive(true);
        }
        else
        {
            changePageArrow[0].AnimeObject.SetActive(true);
            changePageArrow[1].AnimeObject.SetActive(false);
        }
        scrollList.gameObject.SetActive(true);
        paramRoot.gameObject.SetActive(true);
        if (passiveSkillRoot != null)
        {
            passiveSkillRoot.SetActive(true);
        }
        // Mathf.Repeat(time * 2, 1) ramps from 0 to 1 twice a second. At Time.time 10.3 it gives
        // 0.6, an offset of 10.8 image px times ImageToScreenRatio.
        float num = Mathf.Repeat(Time.time * 2f, 1f);
        float num2 = UIManager.Instance.ImageToScreenRatio * num * 18f;
        Vector3 defaultPosition = changePageArrow[0].DefaultPosition;
        changePageArrow[0].AnimeObject.transform.localPosition = new Vector3(defaultPosition.x - num2, defaultPosition.y, defaultPosition.z);
        Vector3 defaultPosition2 = changePageArrow[1].DefaultPosition;
        changePageArrow[1].AnimeObject.transform.localPosition = new Vector3(defaultPosition2.x + num2, defaultPosition2.y, defaultPosition2.z);
    }

    /// <summary>
    /// Runs a 2.5 s cycle (0.5 s x 5) and does nothing without the overlay. Everything stays hidden
    /// for the first 2.0 s. The last 0.5 s shows five frames of 0.1 s each, and then the timer
    /// resets; at 2.23 s the phase is 0.23, which gives frame 2.
    /// </summary>
    private void UpdateHighRareEffect()
    {
        if (!(highRareSprite != null))
        {
            return;
        }
        int num = 0;
        highRareAnimeTime += Time.deltaTime;
        bool flag = true;
        int num2 = 5;
        // Past 2.5 s the timer resets and the sprites are hidden for this frame.
        if (highRareAnimeTime > 0.5f * (float)num2)
        {
            flag = false;
            highRareAnimeTime = 0f;
        }
        else if (highRareAnimeTime > 0.5f * (float)(num2 - 1))
        {
            float num3 = highRareAnimeTime - 0.5f * (float)(num2 - 1);
            num = ((!(num3 < 0.1f)) ? ((!(num3 < 0.2f)) ? ((!(num3 < 0.3f)) ? ((!(num3 < 0.4f)) ? 4 : 3) : 2) : 1) : 0);
        }
        else
        {
            // Before the last 0.5 s of the cycle, the overlay and the stars stay hidden.
            flag = false;
        }
        if (flag)
        {
            highRareSprite.gameObject.SetActive(value: true);
            // The overlay uses two-digit frame names (frame 2 gives com_prt_star7_02). Stars whose
            // index is below the cost-off count use the eff_1 set, and the rest use eff_0.
            highRareSprite.spriteName = $"com_prt_star7_{num:00}";
            int count = costRaritySprites.Count;
            for (int i = 0; i < highRareStars.Count; i++)
            {
                highRareStars[i].gameObject.SetActive(value: true);
                highRareStars[i].spriteName = ((i < count) ? $"com_prt_star_eff_1_{num}" : $"com_prt_star_eff_0_{num}");
            }
            return;
        }
        highRareSprite.gameObject.SetActive(value: false);
        for (int j = 0; j < highRareStars.Count; j++)
        {
            highRareStars[j].gameObject.SetActive(value: false);
        }
    }

    /// <summary>
    /// Per-frame driver that does nothing once objRoot is gone. After the entry animation it syncs
    /// the page and animates the arrows. It re-enables event notification every frame while the
    /// entry is done and the image is loaded. It also spins the loading indicator and updates the
    /// passive list, the fade labels and the rarity flicker.
    /// </summary>
    private void Update()
    {
        if (!(objRoot != null))
        {
            return;
        }
        if (isDispArrow)
        {
            CheckPageIndex();
            UpdateArrowAnime();
        }
        if (isDispArrow && isFinishStillLoad)
        {
            UIManager.SetEventNotification(_enable: true);
        }
        if (nowLoadingObject != null)
        {
            // One full turn every 2 s; at Time.time 1 the angle is 180°.
            float z = Time.time / 2f * 360f;
            nowLoadingObject.transform.localRotation = Quaternion.Euler(0f, 0f, z);
        }
        if (skillList != null)
        {
            skillList.OnUpdate();
        }
        if (fadeUILabel != null)
        {
            fadeUILabel.OnUpdate();
        }
        UpdateHighRareEffect();
    }
}

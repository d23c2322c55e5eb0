/*
 * Builds and maintains one list button for a mitama: a still image plus an attribute frame, a
 * new/favorite mark, a rarity mark, a sort label and an info label, all created as children in
 * SetupStill. One of the two SetupButton overloads must run first. It fixes the ID, level, list
 * type and button type, and then SetupStill copies the click and long-tap message names out of
 * UIButtonInteract so later enable and disable calls can blank and restore them. UpdateStill swaps
 * the shown mitama in place, and UpdateMitamaButtonClickedFunc applies an external check delegate
 * to colour, label and messages. Update rewrites the sort label each frame from values held by the
 * parent MitamaList.
 */
using System;
using UnityEngine;

/// <summary>
/// 心珠ボタン用
/// </summary>
public class MitamaButton : MonoBehaviour
{

    /// <summary>
    /// NORMAL shares the value 0 with LEVEL, so both select the first slot of infoLabelPosition;
    /// MAX_INFO_TYPE equals 4 and sizes that array, so only the values 0 to 3 are valid indexes.
    /// </summary>
    public enum InfoType
    {
        LEVEL = 0,
        COST_OVER,
        EVOLUTION,
        SELECT,
        MAX_INFO_TYPE,
        NORMAL = 0,
        INVALID = -1
    }

    /// <summary>
    /// SPRITE makes both message-enable helpers force the click message off, so such a button only
    /// displays.
    /// </summary>
    public enum Type
    {
        BUTTON = 0,
        SPRITE,
        MAX_TYPE,

        INVALID = -1,
    }

    /// <summary>
    /// NONE hides the sort label and the new/favorite mark, and DICTIONARY also hides the info
    /// label. POSSESS and FORMATION read the owned-list sort setting, while every other value reads
    /// the dictionary sort setting. INVALID passed to UpdateStill means keep the current list type.
    /// </summary>
    public enum ListType
    {
        NONE = 0,
        POSSESS,
        DICTIONARY,
        FORMATION,
        MAX_LIST_TYPE,

        INVALID = -1,
    }

    /// <summary>
    /// Zero when the button was built or updated from an ID and level rather than a uniq ID; the
    /// sort label and new/favorite mark are looked up by this value.
    /// </summary>
    private ushort mitamaUniqID;
    /// <summary>
    /// Zero marks an empty button: most visuals stay hidden, SetStillColor does nothing and the
    /// click check returns early.
    /// </summary>
    private int mitamaID;
    /// <summary>
    /// Used for the level sort label when the lookup by mitamaUniqID yields null.
    /// </summary>
    private int mitamaLevel;
    /// <summary>
    /// ボタンの情報ラベルの座標
    /// </summary>
    private Vector3[] infoLabelPosition = new Vector3[(int)InfoType.MAX_INFO_TYPE];
    /// <summary>
    /// ボタン画像用アトラス
    /// </summary>
    private UIAtlas[] mitamaAtlas;
    /// <summary>
    /// ボタンの属性枠
    /// </summary>
    private UISprite attrSprite;
    /// <summary>
    /// ボタンの静止画
    /// </summary>
    private UISprite mitamaStill;
    /// <summary>
    /// ボタンのソート情報ラベル
    /// </summary>
    private UILabel sortInfoLabel;
    /// <summary>
    /// ボタンの情報ラベル
    /// </summary>
    private UILabel infoLabel;
    /// <summary>
    /// new、favoriteマーク
    /// </summary>
    private UISprite newAndFavoriteSprite;
    /// <summary>
    /// 静止画の下にある背景画像
    /// </summary>
    private UISprite raritySprite;
    /// <summary>
    /// ボタン情報ラベル用文字列
    /// </summary>
    private string infoLabelString = string.Empty;

    /// <summary>
    /// ボタン選択 or ボタン表示のみ
    /// </summary>
    private Type buttonType = Type.INVALID;
    /// <summary>
    /// ボタンコールバック用ターゲット
    /// </summary>
    private GameObject btnCallbackTargetObject;
    /// <summary>
    /// ボタンの押下時の動作
    /// </summary>
    private string clickCallbackFuncName = string.Empty;
    /// <summary>
    /// ボタンの長押し時の動作
    /// </summary>
    private string longTapCallbackFuncName = string.Empty;

    /// <summary>
    /// Filled in Awake and used by SetInvalid for its mask sprite.
    /// </summary>
    private UIAtlas uiCommonAtlas;  //!< 共通サブメニューアトラス

    /// <summary>
    /// ステータスの情報を表示する時に参照するソート条件
    /// </summary>
    private MitamaSortType sortType = MitamaSortType.INVALID;
    /// <summary>
    /// 強制的に無効なステータスを表示する時に立てるフラグ
    /// </summary>
    private bool isForceInvalid;
    /// <summary>
    /// 使用先のリスト
    /// </summary>
    private ListType mitamaListType = ListType.INVALID;
    /// <summary>
    /// Read by Update; while true the sort label is rewritten every frame.
    /// </summary>
    private bool _isUpdateButtonLabel = true;

    /// <summary>
    /// Set by SetMitamaList; while null, UpdateSortLabel leaves the label untouched.
    /// </summary>
    private MitamaList mitamaList; //!< 親リスト
    /// <summary>
    /// One-element array reused by GetSortLabel for each parameter query; only index 0 of the
    /// returned strings is read.
    /// </summary>
    private MitamaParam[] sortLabelParam = new MitamaParam[1];

    /// <summary>
    /// 属性枠を返す
    /// </summary>
    public UISprite AttributeSprite
    {
        get { return attrSprite; }
    }
    /// <summary>
    /// 静止画を返す
    /// </summary>
    public UISprite MitamaStill
    {
        get { return mitamaStill; }
    }
    /// <summary>
    /// ソート情報用ラベルを返す
    /// </summary>
    public UILabel SortInfoLabel
    {
        get { return sortInfoLabel; }
    }
    /// <summary>
    /// 情報用ラベルを返す
    /// </summary>
    public UILabel InfoLabel
    {
        get { return infoLabel; }
    }
    /// <summary>
    /// new、favoriteマークを返す
    /// </summary>
    public UISprite NewAndFavoriteSprite
    {
        get { return newAndFavoriteSprite; }
    }

    /// <summary>
    /// 静止画の下にある背景画像を返す
    /// </summary>
    public UISprite RaritySprite
    {
        get { return raritySprite; }
    }


    /// <summary>
    /// 親リストのセッター
    /// </summary>
    /// <param name="_list">親リスト</param>
    public void SetMitamaList(MitamaList _list)
    {
        mitamaList = _list;
    }


    /// <summary>
    /// 無効なボタン画像をセット。
    /// </summary>
    public void SetInvalid()
    {
        mitamaAtlas = null;    //!< ステータスを持ってないので、アトラスもすておける
        mitamaStill.atlas = uiCommonAtlas;
        mitamaStill.spriteName = "fadeMask";
        // Only the stored fields change here; the UIButtonInteract component keeps its current
        // messages until SetButtonMessage or one of the enable helpers pushes new ones.
        btnCallbackTargetObject = null; //!< ステータスを持たないボタンなので、メッセージ送信先もなくす
        clickCallbackFuncName = string.Empty;   //!< ステータスを持たないボタンなので、コールバック先はなくす
        longTapCallbackFuncName = string.Empty; //!< ステータスを持たないボタンなので、コールバック先はなくす
    }

    /// <summary>
    /// チェック用パラメータを初期値に戻す。
    /// </summary>
    public static void ResetParam(ref string str, ref Color color, ref Color stillColor, ref InfoType type)
    {
        // Returns the four check outputs to their defaults: empty text, white label and still
        // colours, and the LEVEL slot, which is also the NORMAL slot.
        str = string.Empty;
        color = Color.white;
        stillColor = Color.white;
        type = InfoType.LEVEL;
    }

    // ゲッター群

    /// <summary>
    /// ステータスのユニークを取得する。
    /// </summary>
    public ushort GetMitamaButtonUniqId()
    {
        return mitamaUniqID;
    }
    /// <summary>
    /// ステータスIDを取得する。
    /// </summary>
    public int GetMitamaId()
    {
        return mitamaID;
    }

    // セッター群
    /// <summary>
    /// ステータスのアトラスをセットする
    /// </summary>
    public void SetMitamaAtlas(UIAtlas[] atlas)
    {
        // Only stores the array; the still changes on the next valid UpdateStill, which picks an
        // atlas from it by sprite name.
        mitamaAtlas = atlas;
    }

    // 基本ボタンを作る
    public void SetupButton(ushort uid, UILayer layer, RECTS16 rect, UIAtlas[] atlas, Type type = Type.BUTTON, ListType listType = ListType.POSSESS, bool isInvalidForce = false)
    {
        mitamaUniqID = uid;
        mitamaAtlas = atlas;
        buttonType = type;
        mitamaListType = listType;

        // The lookup result is read without a null check, so uid must resolve to an instance; ID
        // and level are set before SetupStill because it branches on mitamaID.
        VMitama vMtm = MitamaUtil.GetDataFromUID(uid);
        mitamaID = vMtm.MitamaID;
        mitamaLevel = vMtm.GetLevel();

        SetupStill(layer, rect, isInvalidForce);
    }

    /// <summary>
    /// レベルから作成する場合
    /// </summary>
    public void SetupButton(int mtmID, int mtmLv, UILayer layer, RECTS16 rect, UIAtlas[] atlas, Type type = Type.BUTTON, ListType listType = ListType.POSSESS, bool isInvalidForce = false)
    {
        // Uniq ID 0 marks a button built from ID and level alone; GetSortLabel and
        // SetNewAndFavoriteSprite still look it up, and when that lookup yields null the level
        // label uses mitamaLevel and the mark is hidden.
        mitamaUniqID = 0;
        mitamaAtlas = atlas;
        buttonType = type;
        mitamaListType = listType;

        mitamaID = mtmID;
        mitamaLevel = mtmLv;

        SetupStill(layer, rect, isInvalidForce);
    }

    /// <summary>
    /// listTypeに対応したソート情報を参照するように設定
    /// </summary>
    private void SetSortType()
    {
        // Example: a DICTIONARY or NONE button takes its sortType from the dictionary sort
        // setting, and IsNeedChangeSortLabel then returns false for it anyway.
        if (mitamaListType == ListType.POSSESS || mitamaListType == ListType.FORMATION)
        {
            sortType = MitamaListSort.GetMitamaSortType(VConfigData.GetMitamaSort());
        }
        else
        {
            sortType = MitamaListSort.GetDictionarySortType(VConfigData.GetDictionarySort());
        }

    }

    /// <summary>
    /// 静止画部分を作成。
    /// </summary>
    private void SetupStill(UILayer layer, RECTS16 rect, bool isInvalidForce)
    {
        // Re-reads the sort setting on every setup, so the button follows the configuration
        // current at that moment.
        SetSortType();
        UIManager UIMgr = UIManager.Instance;

        isForceInvalid = isInvalidForce;
        // The component's message names are copied into fields before any blanking, so
        // SetButtonEnableOnly and SetButtonAllFuncEnableOnly can later restore them.
        UIButtonInteract btnInteract = gameObject.GetComponent<UIButtonInteract>();
        btnCallbackTargetObject = btnInteract.TargetObject;
        clickCallbackFuncName = btnInteract.ClickFunctionName;
        longTapCallbackFuncName = btnInteract.LongTapFunctionName;

        // Forced-invalid buttons blank both messages on the component but keep the copied names,
        // so a later enable call can bring them back.
        if (isInvalidForce)
        {
            UIButtonInteract invalidInteract = gameObject.GetComponent<UIButtonInteract>();
            invalidInteract.SetMessage(btnCallbackTargetObject, string.Empty, string.Empty);
        }


        // ステータスの静止画
        UIButtonScale floatObj = gameObject.GetComponent<UIButtonScale>();
        // Removes the UIButtonScale component from this button; Unity's Destroy takes effect at
        // the end of the frame.
        Destroy(floatObj);
        // Fetched before any child sprite is created below, since GetComponentInChildren returns
        // the first UISprite on this object or its children and the frame, mark and rarity sprites
        // made later would also qualify.
        mitamaStill = gameObject.GetComponentInChildren<UISprite>();
        if (isInvalidForce)
        {
            mitamaStill.atlas = UIManager.Instance.UISceneAtlas;
            mitamaStill.spriteName = "mtm_prt_circle_q";
        }

        // True whenever mitamaID is nonzero; then the frame sprite comes from the mitama's
        // attribute, otherwise a common circle is used and the frame is hidden.
        bool isMissMitama = (mitamaID != 0);
        // Scale against a base width of 94: a 94-wide rect gives 1.0 and a 104x104 frame, while a
        // 47-wide rect gives 0.5 and a 52x52 frame; the icon, rarity and label sizes below scale
        // the same way.
        float w_multi = (float)rect.w / 94;
        short attrWidth = (short)(104 * w_multi);
        short attrHight = (short)(104 * w_multi);

        RECTS16 attrRect = new RECTS16(0, 0, attrWidth, attrHight);
        string attrSpriteName = isMissMitama ? MitamaUtil.GetMitamaAttributeFrame(mitamaID) : "com_prt_circle_04";
        UILayoutSprite attLayoutSprite = new UILayoutSprite(layer, attrSpriteName, attrRect);
        GameObject tmpObj = UIManager.Instance.CreateSprite(attLayoutSprite, this.gameObject);
        attrSprite = tmpObj.GetComponent<UISprite>();

        if (!isMissMitama)
        {
            attrSprite.gameObject.SetActive(false);
        }

        // new&favoriteマーク
        {
            short iconWidth = (short)(36 * w_multi);
            short iconHight = (short)(36 * w_multi);

            // With a 94x94 rect and w_multi 1.0, the 36-unit icon gets addX 11 and addY -47, so
            // its centre is (29, -29) and its edges reach the rect's edges at x 47 and y -47.
            short addX = (short)(rect.w / 2 - iconWidth);
            short addY = (short)(-rect.h / 2);

            RECTS16 iconRect = new RECTS16((short)(addX + iconWidth / 2), (short)(addY + iconHight / 2), iconWidth, iconHight);
            string iconSpriteName = "com_icon_new_00";
            UILayoutSprite iconBackLayoutSprite = new UILayoutSprite(layer, iconSpriteName, iconRect);
            GameObject iconTmpObj = UIManager.Instance.CreateSprite(iconBackLayoutSprite, this.gameObject);
            newAndFavoriteSprite = iconTmpObj.GetComponent<UISprite>();

            SetNewAndFavoriteSprite();
        }

        // レアリティ背景
        {
            short spriteWidth = (short)(28 * w_multi);
            short spriteHight = (short)(28 * w_multi);

            // Same rule on the opposite x side: for a 94x94 rect the 28-unit mark spans x -47 to
            // -19, with its centre at (-33, -33).
            short addX = (short)(-rect.w / 2);
            short addY = (short)(-rect.h / 2);

            RECTS16 spriteRect = new RECTS16((short)(addX + spriteWidth / 2), (short)(addY + spriteHight / 2), spriteWidth, spriteHight);
            string spriteName = MitamaUtil.GetRarityMarkSpriteName(mitamaID);
            UILayoutSprite rarityBackLayoutSprite = new UILayoutSprite(layer, spriteName, spriteRect);
            GameObject spriteTmpObj = UIManager.Instance.CreateSprite(rarityBackLayoutSprite, this.gameObject);
            raritySprite = spriteTmpObj.GetComponent<UISprite>();

            // Empty buttons hide the rarity mark; UpdateStillImpl re-activates it for a valid
            // mitama.
            if (mitamaID == 0)
            {
                raritySprite.gameObject.SetActive(false);
            }

        }

        // ソート用ラベル
        int LABEL_X = 20;
        {
            // ボタンのレイアウトがずれていなければ全て同じ位置に表示されるはず。
            int LABEL_FONT = 21;
            // Half the rect height minus 10, for example 37 for a 94-high rect.
            int LABEL_Y = rect.h / 2 - 10;
            // 位置、フォントはボタンにあわせて調整する.
            int fontOffset = (int)(16 * w_multi);
            // Starts with the level text; Update and UpdateStillImpl replace it when the parent
            // list asks for the sort value.
            string str = GetSortLabel(MitamaSortType.LEVEL);
            UILayoutLabel layout = new UILayoutLabel(layer, str, fontOffset, LABEL_FONT, LABEL_Y, UILabelEffect.OUTLINE, Color.black);
            layout.uiPivot = UIWidget.Pivot.Right;
            var obj = UIMgr.CreateLabel(layout, gameObject);
            var scale = obj.transform.localScale;
            // Squeezes only the horizontal scale to 80 percent, keeping the height.
            obj.transform.localScale = new Vector3(scale.x * 0.8f, scale.y, scale.z);
            sortInfoLabel = obj.GetComponent<UILabel>();
            sortInfoLabel.color = Color.white;

            // Hidden for empty buttons and NONE lists; UpdateStillImpl applies the same NONE rule
            // again after each swap.
            if (mitamaID == 0 || mitamaListType == ListType.NONE)
            {
                sortInfoLabel.gameObject.SetActive(false);
            }
            else
            {
                sortInfoLabel.gameObject.SetActive(true);
            }
        }   // !ソート用ラベル

        // 情報ラベル作成
        // ボタンのレイアウトがずれていなければ全て同じ位置に表示されるはず。
        int SET_LABEL_X = 0;
        int SET_LABEL_Y = 0;
        // Scaled from LABEL_X of 20: 20 for a 94-wide rect, 10 for a 47-wide one.
        int fontOff = (int)(LABEL_X * w_multi);
        UILayoutLabel setLayout = new UILayoutLabel(layer, "0", fontOff, SET_LABEL_X, SET_LABEL_Y, UILabelEffect.OUTLINE, Color.black);
        GameObject setObj = UIMgr.CreateLabel(setLayout, gameObject);
        // 位置、フォントはボタンにあわせて調整する.
        infoLabel = setObj.GetComponent<UILabel>();
        infoLabel.color = Color.white;
        // The info label stays hidden until SetInfoLabelString receives a non-empty string.
        setObj.SetActive(false);
        // Every info slot starts at the info label's spawn position; only the EVOLUTION slot is
        // overwritten below.
        for (int i = 0; i < infoLabelPosition.Length; ++i)
        {
            infoLabelPosition[i] = infoLabel.gameObject.transform.localPosition;
        }

        // ボタンのレイアウトがずれていなければ全て同じ位置に表示されるはず。
        int NUM_LABEL_X = 0;
        int NUM_LABEL_FONT_Y = rect.h / 2 - 10;
        int NUM_LABEL_Y = (int)(LABEL_X * w_multi);
        UILayoutLabel numLayout = new UILayoutLabel(layer, "0", NUM_LABEL_Y, NUM_LABEL_X, NUM_LABEL_FONT_Y, UILabelEffect.OUTLINE, Color.black);
        // 位置、フォントはボタンにあわせて調整する.
        GameObject numObj = UIMgr.CreateLabel(numLayout, gameObject);
        // This label exists only to measure where UILayoutLabel places these values; its local
        // position is read into the EVOLUTION slot before Destroy removes the object.
        infoLabelPosition[(int)InfoType.EVOLUTION] = numObj.transform.localPosition;
        Destroy(numObj);

        // Empty or display-only buttons lose the click message but keep the long-tap message,
        // since SetButtonEnableOnly always passes the stored long-tap name.
        if ((mitamaID == 0) || (buttonType == Type.SPRITE))
        {
            SetButtonEnableOnly(false);
        }

        if (mitamaListType == ListType.NONE)
        {
            newAndFavoriteSprite.gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// 全作成が終了した後、見えるもの同士の位置を補間する。
    /// </summary>
    public void SetPriority(int stillPrio, int attrPrio, int iconPrio, int labelPrio)
    {
        // All six widgets must exist, so call this after SetupButton; the new/favorite and rarity
        // marks share one depth, as do the two labels.
        mitamaStill.depth = stillPrio;
        attrSprite.depth = attrPrio;
        newAndFavoriteSprite.depth = iconPrio;
        raritySprite.depth = iconPrio;
        sortInfoLabel.depth = labelPrio;
        infoLabel.depth = labelPrio;
    }

    /// <summary>
    /// 情報ラベルのテキストを変更
    /// </summary>
    public void SetInfoLabelString(string str, Color color, InfoType type = InfoType.NORMAL)
    {
        // A null or empty string only hides the label. Text, colour and position change only for a
        // non-empty string, and because type indexes infoLabelPosition, it must lie between 0 and
        // 3.
        infoLabelString = str;
        if (string.IsNullOrEmpty(infoLabelString))
        {
            infoLabel.gameObject.SetActive(false);
        }
        else
        {
            infoLabel.gameObject.SetActive(true);
            infoLabel.text = str;
            infoLabel.color = color;
            infoLabel.gameObject.transform.localPosition = infoLabelPosition[(int)type];
        }
    }

    /// <summary>
    /// ボタンの選択不可時に使用する。説明文を変更して色を灰色にする。
    /// </summary>
    public void SetEnable(bool isEnable, string info, Color color, InfoType type = InfoType.NORMAL)
    {
        // Whitens or grays the still and sets the click message, then shows or hides the info
        // text.
        SetButtonEnable(isEnable);
        SetInfoLabelString(info, color, type);
    }

    /// <summary>
    /// 静止画部分を差し替える。
    /// </summary>
    public void UpdateStill(int mtmID, int mtmLv, ListType listType = ListType.INVALID, bool isInvalidMitamaForce = false)
    {
        // Starts valid and turns invalid for ID 0 or a forced-invalid call; the uniq ID is cleared
        // because this overload has no instance. Example: UpdateStill(5, 3) keeps the current list
        // type and shows ID 5 at level 3.
        bool isMitamaButtonValid = true;

        mitamaUniqID = 0;
        isForceInvalid = isInvalidMitamaForce;
        mitamaID = mtmID;
        mitamaLevel = mtmLv;
        if (listType != ListType.INVALID)
        {
            mitamaListType = listType;
        }

        if ((mitamaID == 0) || (isInvalidMitamaForce))
        {
            isMitamaButtonValid = false;
        }

        UpdateStillImpl(isMitamaButtonValid);
    }
    public void SetStillColor(Color color)
    {
        // Does nothing on an empty button; the attribute frame is tinted together with the still.
        if (mitamaID != 0)
        {
            mitamaStill.color = color;
            attrSprite.color = color;
        }
    }


    /// <summary>
    /// 静止画部分を差し替える。
    /// </summary>
    public void UpdateStill(ushort uid, ListType listType = ListType.INVALID)
    {
        // Starts invalid, and only a nonzero uid whose instance has a nonzero ID makes it valid. A
        // uid of 0 leaves mitamaID at 0 and keeps the previous mitamaLevel and isForceInvalid.
        bool isMitamaButtonValid = false;

        mitamaUniqID = uid;
        if (listType != ListType.INVALID)
        {
            mitamaListType = listType;
        }

        mitamaID = 0;
        if (uid != 0)
        {
            // A nonzero uid must resolve, since the result is read without a null check.
            VMitama vMtm = MitamaUtil.GetDataFromUID(uid);
            mitamaID = vMtm.MitamaID;
            mitamaLevel = vMtm.MitamaLevel;

            if (mitamaID != 0)
            {
                isMitamaButtonValid = true;
            }
        }

        UpdateStillImpl(isMitamaButtonValid);
    }

    /// <summary>
    /// ボタンに登録されているメッセージを変更する。
    /// </summary>
    public void SetButtonMessage(GameObject obj, string clickFunc, string longTapFunc)
    {
        // The stored names become the ones that later enable calls restore, and the component
        // receives them immediately.
        btnCallbackTargetObject = obj;
        clickCallbackFuncName = clickFunc;
        longTapCallbackFuncName = longTapFunc;

        UIButtonInteract btn = gameObject.GetComponent<UIButtonInteract>();
        btn.SetMessage(btnCallbackTargetObject, clickCallbackFuncName, longTapCallbackFuncName);
    }

    private void UpdateStillImpl(bool isValid)
    {
        // Sort type is re-read so IsNeedChangeSortLabel matches the current config after a swap.
        SetSortType();
        // ソートラベルの色は常に白
        sortInfoLabel.color = Color.white;

        if (isValid)
        {
            // 静止画を更新する
            string spriteName = MitamaUtil.GetMitama_S_FileName(mitamaID);
            // The atlas is picked from mitamaAtlas by sprite name, so SetupButton or
            // SetMitamaAtlas must have supplied an array that holds it.
            mitamaStill.atlas = MitamaUtil.GetMitamaAtlas(mitamaAtlas, spriteName);
            mitamaStill.spriteName = spriteName;

            // 複合で見た目をさしかえ
            var btn = gameObject.GetComponent<UIButton>();
            // ChangeButtonSprite gets the same name so the UIButton's sprites match the still.
            UIManager.Instance.ChangeButtonSprite(spriteName, btn);


            // 属性枠を作る
            attrSprite.spriteName = MitamaUtil.GetMitamaAttributeFrame(mitamaID);
            attrSprite.gameObject.SetActive(true);
            raritySprite.gameObject.SetActive(true);

            // Restores the white colour and the stored click message, undoing any earlier disable.
            SetButtonEnable(true);
            // Shown for every list type except NONE; the dictionary rule at the end of this method
            // hides it again.
            sortInfoLabel.gameObject.SetActive(mitamaListType != ListType.NONE);
            SetNewAndFavoriteSprite();
            // Index 0 shows the level text in white at full alpha until Update selects another
            // label.
            SetSortLabel(0, 1.0f);

        }
        else
        {
            // Dictionary entries clear both the click and long-tap messages; other lists clear
            // only the click message and keep long tap.
            if (mitamaListType == ListType.DICTIONARY)
            {
                string spriteName = "mtm_prt_circle_q";
                mitamaStill.spriteName = spriteName;
                mitamaStill.atlas = UIManager.Instance.UISceneAtlas;
                // Colour is set directly because SetStillColor ignores buttons whose mitamaID is
                // 0.
                mitamaStill.color = Color.white;

                var btn = gameObject.GetComponent<UIButton>();
                UIManager.Instance.ChangeButtonSprite(spriteName, btn);

                SetButtonAllFuncEnableOnly(false);
            }
            else
            {
                string spriteName = "com_prt_circle_04";
                mitamaStill.spriteName = spriteName;
                mitamaStill.atlas = UIManager.Instance.UICommonAtlas;
                mitamaStill.color = Color.white;

                var btn = gameObject.GetComponent<UIButton>();
                UIManager.Instance.ChangeButtonSprite(spriteName, btn);

                SetButtonEnableOnly(false);
            }

            // その他パラメータを無効にする.
            attrSprite.gameObject.SetActive(false);
            sortInfoLabel.gameObject.SetActive(false);
            infoLabel.gameObject.SetActive(false);
            newAndFavoriteSprite.gameObject.SetActive(false);
            raritySprite.gameObject.SetActive(false);
        }

        // Runs in both branches; for an empty button it is given ID 0.
        UpdateRarityStill();

        // Applied after both branches so the list-type rules override the activation done for a
        // valid mitama: dictionary buttons never show the sort, info or new marks, and NONE
        // buttons never show the sort label or the new mark.
        if (mitamaListType == ListType.DICTIONARY)
        {
            sortInfoLabel.gameObject.SetActive(false);
            infoLabel.gameObject.SetActive(false);
            newAndFavoriteSprite.gameObject.SetActive(false);
        }
        else if (mitamaListType == ListType.NONE)
        {
            sortInfoLabel.gameObject.SetActive(false);
            newAndFavoriteSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ボタンの押下メッセージ、プレスメッセージを全部の機能を有効/無効にする。
    /// </summary>
    private void SetButtonAllFuncEnableOnly(bool isEnable)
    {
        // SPRITE buttons are always disabled. Disabling swaps the names for empty strings on the
        // component only; the stored names remain, so enabling again restores them.
        if (buttonType == Type.SPRITE)
        {
            isEnable = false;
        }

        var clickMsg = isEnable ? clickCallbackFuncName : string.Empty;
        var longTapMsg = isEnable ? longTapCallbackFuncName : string.Empty;

        UIButtonInteract btn = gameObject.GetComponent<UIButtonInteract>();
        btn.SetMessage(btnCallbackTargetObject, clickMsg, longTapMsg);
    }

    /// <summary>
    /// ボタンの押下メッセージ、プレスメッセージを有効/無効にする。
    /// </summary>
    private void SetButtonEnableOnly(bool isEnable)
    {
        // Works like SetButtonAllFuncEnableOnly, but only the click message toggles; long tap
        // always receives the stored name.
        if (buttonType == Type.SPRITE)
        {
            isEnable = false;
        }

        var clickMsg = isEnable ? clickCallbackFuncName : string.Empty;

        UIButtonInteract btn = gameObject.GetComponent<UIButtonInteract>();
        btn.SetMessage(btnCallbackTargetObject, clickMsg, longTapCallbackFuncName);
    }

    /// <summary>
    /// ボタンの色と押下メッセージを有効/無効にする。
    /// </summary>
    private void SetButtonEnable(bool isEnable)
    {
        // SetStillColor ignores empty buttons, so for them only the message side changes.
        SetStillColor(isEnable ? Color.white : Color.gray);

        SetButtonEnableOnly(isEnable);
    }

    /// <summary>
    /// ボタン押下時の情報を更新する
    /// </summary>
    /// <param name="checkFunc"></param>
    public void UpdateMitamaButtonClickedFunc(MitamaButtonCheck.enableCheckFunc checkFunc)
    {
        //押下してウィンドウ開く系のボタンじゃないなら何もしない。
        //空状態で選択不能になったら、押下不能のはず。
        if (buttonType == Type.SPRITE || mitamaID == 0)
        {
            return;
        }


        // Without a delegate, the button keeps its current colour, label and messages.
        if (checkFunc == null)
        {
            return;
        }

        //テクスチャの色、ラベル、文字
        string str = string.Empty;
        Color labelColor = Color.white;
        Color stillColor = Color.white;
        // type starts at INVALID, which is not a valid slot, so the delegate must set it whenever
        // it returns a non-empty string. Because str starts empty, a delegate that leaves it alone
        // hides the label.
        InfoType type = InfoType.INVALID;

        //ボタンの見た目用の色をチェック
        var isEnableButton = checkFunc(mitamaUniqID, isForceInvalid ? 0 : mitamaID, ref str, ref labelColor, ref stillColor, ref type);

        // Forced-invalid buttons are checked with ID 0. The returned flag drives only the
        // messages: dictionary buttons toggle click and long tap, while the others toggle click
        // only. The still colour and label come from the ref outputs.
        if (mitamaListType == ListType.DICTIONARY)
        {
            SetButtonAllFuncEnableOnly(isEnableButton);
        }
        else
        {
            SetButtonEnableOnly(isEnableButton);
        }
        SetStillColor(stillColor);
        SetInfoLabelString(str, labelColor, type);
    }

    /// <summary>
    /// 関係ないタイミングでTweenColor壊すの怖いからもう
    /// </summary>
    private void OnEnable()
    {
        // Any TweenColor on the still is removed on both enable and disable, so a tint animation
        // does not carry over an activation change.
        RemoveTweenColor();
    }
    private void OnDisable()
    {
        RemoveTweenColor();
    }
    private void RemoveTweenColor()
    {
        // OnEnable can run before SetupStill assigns this, since Unity calls it right after Awake
        // for an active object.
        if (mitamaStill != null)
        {
            var tween = mitamaStill.gameObject.GetComponent<TweenColor>();
            if (tween != null)
            {
                GameObject.Destroy(tween);
            }
        }

    }

    private void Update()
    {
        // Runs every frame while enabled; clear IsUpdateButtonLabel to freeze the current text.
        if (_isUpdateButtonLabel)
        {
            UpdateSortLabel();
        }
    }

    /// <summary>
    /// ラベルの切り替えを可能にする。Update参照。
    /// </summary>
    public bool IsUpdateButtonLabel
    {
        get { return _isUpdateButtonLabel; }
        set { _isUpdateButtonLabel = value; }
    }

    /// <summary>
    /// ソート表示状態のラベルの色を変える必要があるかどうかを判断する
    /// </summary>
    /// <returns> true : 色を変える  false : 色を変えない</returns>
    private bool IsNeedChangeSortLabel()
    {
        bool flag = false;

        // Only POSSESS and FORMATION lists alternate labels, and FORMATION excludes COST; every
        // other list or sort type returns false and keeps the level label.
        if (mitamaListType == ListType.POSSESS)
        {
            switch (sortType)
            {
                case MitamaSortType.COMPOSITE:
                case MitamaSortType.HITPOINT:
                case MitamaSortType.ATTACK:
                case MitamaSortType.SPEED:
                case MitamaSortType.COST:
                    flag = true;
                    break;
                default:
                    break;
            }
        }
        else if (mitamaListType == ListType.FORMATION)
        {
            switch (sortType)
            {
                case MitamaSortType.COMPOSITE:
                case MitamaSortType.HITPOINT:
                case MitamaSortType.ATTACK:
                case MitamaSortType.SPEED:
                    flag = true;
                    break;
                default:
                    break;
            }
        }

        return flag;
    }

    /// <summary>
    /// typeにあった文字列をreturnする
    /// </summary>
    /// <param name="type">ソートのタイプ</param>
    /// <returns>Labelに設定する文字列</returns>
    private string GetSortLabel(MitamaSortType type)
    {
        string strLabel = string.Empty;
        // Looked up by uniq ID. When the lookup returns null, only LEVEL produces text, built from
        // mitamaLevel, and every other case returns an empty string.
        VMitama mitama = MitamaUtil.GetDataFromUID(mitamaUniqID);
        switch (type)
        {
            case MitamaSortType.LEVEL:
                string msgMitamaSortLv = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV);
                if (mitama != null)
                {
                    strLabel = msgMitamaSortLv + MitamaUtil.GetLevelString(mitama);
                }
                else
                {
                    strLabel = msgMitamaSortLv + MitamaUtil.GetLevelString((MitamaLevel)mitamaLevel);
                }
                break;
            case MitamaSortType.COMPOSITE:
                if (mitama != null)
                {
                    strLabel = mitama.GetCollaboCount().ToString();
                }
                break;
            case MitamaSortType.HITPOINT:
                if (mitama != null)
                {
                    sortLabelParam[0] = MitamaParam.HP;
                    var paramStr = MitamaUtil.GetParamString(mitama, sortLabelParam);
                    strLabel = paramStr[0];
                }
                break;
            case MitamaSortType.ATTACK:
                if (mitama != null)
                {
                    sortLabelParam[0] = MitamaParam.ATTACK;
                    var paramStr = MitamaUtil.GetParamString(mitama, sortLabelParam);
                    strLabel = paramStr[0];
                }
                break;
            case MitamaSortType.SPEED:
                if (mitama != null)
                {
                    sortLabelParam[0] = MitamaParam.SPEED;
                    var paramStr = MitamaUtil.GetParamString(mitama, sortLabelParam);
                    strLabel = paramStr[0];
                }
                break;
            case MitamaSortType.COST:
                if (mitama != null)
                {
                    sortLabelParam[0] = MitamaParam.COST;
                    var paramStr = MitamaUtil.GetParamString(mitama, sortLabelParam);
                    strLabel = paramStr[0];
                }
                break;
            case MitamaSortType.RARITY:
                if (mitama != null)
                {
                    sortLabelParam[0] = MitamaParam.RARITY;
                    var paramStr = MitamaUtil.GetParamString(mitama, sortLabelParam);
                    strLabel = paramStr[0];
                }
                break;
            default:
                break;
        }

        return strLabel;
    }

    /// <summary>
    /// Labelのテキスト・色・αをセットする
    /// </summary>
    /// <param name="alpha">設定するα</param>
    private void SetSortLabel(int labelIndex, float alpha)
    {
        // Index 0 always means the level text in white; any other index shows the sortType value
        // in green. Example: index 1, sortType ATTACK and alpha 0.5 give the attack value in green
        // at half alpha.
        sortInfoLabel.text = GetSortLabel(labelIndex == 0 ? MitamaSortType.LEVEL : sortType);
        sortInfoLabel.color = labelIndex == 0 ? Color.white : Color.green;
        sortInfoLabel.alpha = alpha;
    }


    /// <summary>
    /// 表示するLabelを状況に応じて切り替える。
    /// </summary>
    private void UpdateSortLabel()
    {
        // Skipped when there is no parent list or the button is empty, leaving the label as last
        // set.
        if (mitamaList != null && mitamaID != 0)      //パシアスは変更しない
        {
            if (IsNeedChangeSortLabel())
            {
                // Index and alpha come from the parent list, so buttons that share a list show the
                // same label at the same alpha.
                int index = mitamaList.LabelIndex;
                float alpha = mitamaList.ListButtonSortLabelAlpha;

                //テキスト、色、αをセット
                SetSortLabel(index, alpha);
            }
            else
            {
                SetSortLabel(0, 1.0f);
            }
        }
    }

    /// <summary>
    /// new、favoriteマークを正しいものにする
    /// </summary>
    private void SetNewAndFavoriteSprite()
    {
        VMitama vMtm = MitamaUtil.GetDataFromUID(mitamaUniqID);

        if (vMtm != null)
        {
            // The new flag takes precedence over favorite; with neither flag set, or with no
            // instance found, the mark is hidden.
            if (vMtm.GetNewF())
            {
                newAndFavoriteSprite.gameObject.SetActive(true);
                newAndFavoriteSprite.spriteName = "com_icon_new_00";
            }
            else if (vMtm.GetFavoriteF())
            {
                newAndFavoriteSprite.gameObject.SetActive(true);
                newAndFavoriteSprite.spriteName = "com_icon_favorite";
            }
            else
            {
                newAndFavoriteSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            newAndFavoriteSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// レアリティ符号を正しいものにする
    /// </summary>
    private void UpdateRarityStill()
    {
        var spriteName = MitamaUtil.GetRarityMarkSpriteName(mitamaID);
        raritySprite.spriteName = spriteName;
    }


    void Awake()
    {
        this.uiCommonAtlas = AtlasManager.Instance.GetCommonMinAtlas();         //!< 共通サブメニューアトラス
    }
}

/// <summary>
/// Holds the selection check handed to UpdateMitamaButtonClickedFunc. Given a uniq ID and a mitama
/// ID, the delegate returns whether the button may be clicked and fills the label text, label
/// colour, still colour and info slot through its ref parameters.
/// </summary>
public class MitamaButtonCheck : MonoBehaviour
{
    //選択可能な心珠ですか？
    public delegate bool enableCheckFunc(ushort uid, int mitamaID, ref string exception, ref Color strColor, ref Color stillColor, ref MitamaButton.InfoType type);
    public enableCheckFunc checkFunc;
}

/*
 * Builds and runs the account-transfer registration screen: an email field, a password field
 * entered twice, a four-item secret-question dropdown and a secret-answer field. OnCreate builds
 * every widget once, hides the dropdown, its mask and the whole menu, and sets the state to START,
 * so OnUpdate calls OnOpen. Each button handler acts only while menuState is NORMAL. PushCode runs
 * ProcessCode, which checks the fields in a fixed order and then sends them through
 * NetUtil.Account with the success and error callbacks below. The dropdown shares its state
 * through nQuestionID (-1 means nothing chosen), uiQuestionLabel, uiTriangle and listBtnSpr.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// その他: 引継ぎ設定登録
/// </summary>
public class OtherMenuAdvancedUserRegistration : OtherMenuUIBase
{
    /// <summary>
    /// 基準オブジェクト
    /// </summary>
    private GameObject objBase;

    /// <summary>
    /// メールアドレス入力フォーム
    /// </summary>
    private GameObject m_objMailAdressInputForm;

    /// <summary>
    /// メールアドレスパスワード入力フォーム
    /// </summary>
    private GameObject m_objMailPasswordForm;

    /// <summary>
    /// メールパスワード確認入力フォーム
    /// </summary>
    private GameObject m_objMailPasswordConfirmationForm;

    /// <summary>
    /// シークレット回答入力フォーム
    /// </summary>
    private GameObject m_objSecretAnsForm;

    /// <summary>
    /// メールアドレス入力文字列
    /// </summary>
    private string strAdress;

    /// <summary>
    /// メールパスワード入力文字列
    /// </summary>
    private string strPW;

    /// <summary>
    /// メールパスワード確認入力文字列
    /// </summary>
    private string strPWC;

    /// <summary>
    /// シークレット回答入力文字列
    /// </summary>
    private string strAns;

    /// <summary>
    /// 秘密の質問Number
    /// </summary>
    private int nQuestionID;

    /// <summary>
    /// 秘密の質問Label
    /// </summary>
    private UILabel uiQuestionLabel;

    /// <summary>
    /// ▲▼マーク
    /// </summary>
    private UILabel uiTriangle;

    /// <summary>
    /// List用マスク
    /// </summary>
    private GameObject objListMask;

    /// <summary>
    /// List用ベース
    /// </summary>
    private GameObject objListBase;

    /// <summary>
    /// テキスト色（引き継ぎコード表示）
    /// </summary>
    private Color colorCode = new Color(1.0f, 0.7529412f, 0.0f, 1.0f);

    /// <summary>
    /// テキストアウトライン色（引き継ぎコード表示）
    /// </summary>
    private Color colorCodeOutline = new Color(0.24705882f, 0.20784314f, 0.1882353f, 1);

    /// <summary>
    /// リストベースの初期色
    /// </summary>
    private Color colorListBase = new Color(0.9411765f, 0.9411765f, 0.9411765f, 1.0f);

    /// <summary>
    /// リストで選択されている色
    /// </summary>
    private Color colorListSelected = new Color(1.0f, 0.7529412f, 0.0f, 1.0f);

    /// <summary>
    /// リストボタンのスプライト一覧
    /// </summary>
    private List<UISprite> listBtnSpr = new List<UISprite>();

    /// <summary>
    /// 生成
    /// </summary>
    public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_REAR)
    {
        // Runs before menuRoot is first used on the next line, so it has to stay at the top of
        // OnCreate.
        base.DecidePutInfo(title, lyr);
        menuRoot.name = "OtherMenuAdvancedUserRegistrationRoot";

        // UIManager
        UIManager uiMng = UIManager.Instance;

        // 秘密の質問 初期化
        nQuestionID = -1;

        // Emptied so that a repeated OnCreate does not append four more sprites after the old
        // ones. SetListBtnColor treats a sprite's list index as the question index, so with eight
        // entries index 0 would still point at the stale first row.
        if (listBtnSpr != null && listBtnSpr.Count > 0) {
            listBtnSpr.Clear();
        }

        // 背景
        UILayoutSprite layoutBg = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg", 0, 0);
        layoutBg.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject objBg = UIManager.Instance.CreateSprite(layoutBg);
        // menuRoot is moved under the background's parent, and then the background is made a child
        // of menuRoot. As a result the background and everything else attached to menuRoot are
        // shown and hidden together by menuRoot.SetActive.
        menuRoot.transform.parent = objBg.transform.parent;
        menuRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        menuRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        UIManager.RelateParentChild(menuRoot, objBg);

        // タイトルバー
        int titleBarX = 62;
        int titleBarY = 99;
        UILayoutSprite layoutTitle = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", titleBarX, titleBarY, true);
        layoutTitle.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject objTitle = UIManager.Instance.CreateSprite(layoutTitle);
        UIManager.RelateParentChild(menuRoot, objTitle);

        // 引継ぎコード ラベル
        int CodeX = 278 - 8;
        int CodeY = 112 + 12;
        UILayoutLabel layoutCode = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_SUPPORT_REGISTRATION), 24, CodeX, CodeY, UILabelEffect.OUTLINE, Color.white);
        GameObject objCode = UIManager.Instance.CreateLabel(layoutCode);
        UIManager.RelateParentChild(menuRoot, objCode);

        // 基本枠
        int CodeBaseX = 16;
        int CodeBaseY = 193;
        int CodeBaseWidth = 508;
        int CodeBaseHeight = 576;
        // The layout takes a centre point, so the top-left corner plus half the size is passed.
        // For this frame that is 16 + 254 = 270 across and 193 + 288 = 481 down.
        UILayoutSprite layoutCodeBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", CodeBaseX + (CodeBaseWidth / 2), CodeBaseY + (CodeBaseHeight / 2), CodeBaseWidth, CodeBaseHeight);
        objBase = UIManager.Instance.CreateSprite(layoutCodeBase, null, UISprite.Type.Sliced);
        // The frame goes under animeRoot, while the title pieces above sit directly under
        // menuRoot. The five caption labels below are children of objBase, so they follow the
        // frame.
        UIManager.RelateParentChild(animeRoot, objBase);

        // テキスト・シャドウ設定
        Vector2 shadowPos = new Vector2(0.8f, 0.8f);

        // ラベル1
        int labelMailX = 78;
        int labelMailY = 193 + 35;
        int labelMailWidth = 384;
        int labelMailHeight = 24;
        string strMail = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_MAIL);
        // The caption uses a centre pivot at the computed centre: 78 + 192 = 270 across and 228 +
        // 12 = 240 down. The outline colour comes from the layout, and the text colour is replaced
        // with colorCode on the following lines.
        UILayoutLabel layoutMail = new UILayoutLabel(UILayer.LAYER_MIDDLE, strMail, 24, labelMailX + (labelMailWidth / 2), labelMailY + (labelMailHeight / 2), labelMailWidth, labelMailHeight, UILabelEffect.OUTLINE, colorCodeOutline);
        layoutMail.uiPivot = UIWidget.Pivot.Center;
        GameObject objMail = UIManager.Instance.CreateLabel(layoutMail);
        UILabel uiMail = objMail.GetComponent<UILabel>();
        uiMail.color = colorCode;
        uiMail.effectDistance = shadowPos;
        UIManager.RelateParentChild(objBase, objMail);

        // ラベル2
        int labelPassX = 78;
        int labelPassY = 319;
        int labelPassWidth = 384;
        int labelPassHeight = 24;
        string strPass = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_PASSWORD);
        UILayoutLabel layoutPass = new UILayoutLabel(UILayer.LAYER_MIDDLE, strPass, 24, labelPassX + (labelPassWidth / 2), labelPassY + (labelPassHeight / 2), labelPassWidth, labelPassHeight, UILabelEffect.OUTLINE, colorCodeOutline);
        layoutPass.uiPivot = UIWidget.Pivot.Center;
        GameObject objPass = UIManager.Instance.CreateLabel(layoutPass);
        UILabel uiPass = objPass.GetComponent<UILabel>();
        uiPass.color = colorCode;
        uiPass.effectDistance = shadowPos;
        UIManager.RelateParentChild(objBase, objPass);

        // ラベル3
        int labelPassConfirmX = 78;
        int labelPassConfirmY = 409;
        int labelPassConfirmWidth = 384;
        int labelPassConfirmHeight = 24;
        string strPassConfirm = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_PASSWORD_RE);
        UILayoutLabel layoutPassConfirm = new UILayoutLabel(UILayer.LAYER_MIDDLE, strPassConfirm, 24, labelPassConfirmX + (labelPassConfirmWidth / 2), labelPassConfirmY + (labelPassConfirmHeight / 2), labelPassConfirmWidth, labelPassConfirmHeight, UILabelEffect.OUTLINE, colorCodeOutline);
        layoutPassConfirm.uiPivot = UIWidget.Pivot.Center;
        GameObject objPassConfirm = UIManager.Instance.CreateLabel(layoutPassConfirm);
        UILabel uiPassConfirm = objPassConfirm.GetComponent<UILabel>();
        uiPassConfirm.color = colorCode;
        uiPassConfirm.effectDistance = shadowPos;
        UIManager.RelateParentChild(objBase, objPassConfirm);

        // ラベル4
        int labelQuestionX = 78;
        int labelQuestionY = 499;
        int labelQuestionWidth = 384;
        int labelQuestionHeight = 24;
        string strQuestion = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_Q);
        UILayoutLabel layoutQuestion = new UILayoutLabel(UILayer.LAYER_MIDDLE, strQuestion, 24, labelQuestionX + (labelQuestionWidth / 2), labelQuestionY + (labelQuestionHeight / 2), labelQuestionWidth, labelQuestionHeight, UILabelEffect.OUTLINE, colorCodeOutline);
        layoutQuestion.uiPivot = UIWidget.Pivot.Center;
        GameObject objQuestion = UIManager.Instance.CreateLabel(layoutQuestion);
        UILabel uiQuestion = objQuestion.GetComponent<UILabel>();
        uiQuestion.color = colorCode;
        uiQuestion.effectDistance = shadowPos;
        UIManager.RelateParentChild(objBase, objQuestion);

        // ラベル5
        int labelSecretX = 78;
        int labelSecretY = 589;
        int labelSecretWidth = 384;
        int labelSecretHeight = 24;
        string strSecret = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_A);
        UILayoutLabel layoutSecret = new UILayoutLabel(UILayer.LAYER_MIDDLE, strSecret, 24, labelSecretX + (labelSecretWidth / 2), labelSecretY + (labelSecretHeight / 2), labelSecretWidth, labelSecretHeight, UILabelEffect.OUTLINE, colorCodeOutline);
        layoutSecret.uiPivot = UIWidget.Pivot.Center;
        GameObject objSecret = UIManager.Instance.CreateLabel(layoutSecret);
        UILabel uiSecret = objSecret.GetComponent<UILabel>();
        uiSecret.color = colorCode;
        uiSecret.effectDistance = shadowPos;
        UIManager.RelateParentChild(objBase, objSecret);

        // InputMail
        int sampleX = 66;
        int sampleY = 258;
        int sampleWidth = 408;
        int sampleHeight = 44;
        int sampleCenterX = 50;
        // The input box's centre is 66 + 204 = 270 across and 258 + 22 = 280 down. It uses the
        // email keyboard and no character validation, so any characters get through here and are
        // only checked later in ProcessCode.
        UILayoutInputForm layoutInput = new UILayoutInputForm(UILayer.LAYER_MIDDLE, strAdress, 24, "com_win_textarea_1", sampleX + (sampleWidth / 2), sampleY + (sampleHeight / 2), sampleWidth, sampleHeight, true);
        m_objMailAdressInputForm = UIManager.Instance.CreateInputForm(layoutInput,
                                                              null,
                                                              sampleCenterX,
                                                              UIInput.KeyboardType.EmailAddress,
                                                              UIInput.Validation.None,
                                                              UISprite.Type.Sliced);
        {
            // The text label inside the form is clamped and narrowed to 250, so a long address is
            // cut off inside the 408-wide box instead of spilling past it.
            UILabel inputLabel = m_objMailAdressInputForm.GetComponentInChildren<UILabel>();
            inputLabel.overflowMethod = UILabel.Overflow.ClampContent;
            UIWidget uiWidget = inputLabel.gameObject.GetComponent<UIWidget>();
            uiWidget.width = 250;
        }
        UIManager.RelateParentChild(animeRoot, m_objMailAdressInputForm);

        // InputPassWord
        int mailpassX = 66;
        int mailpassY = 348;
        int mailpassWidth = 408;
        int mailpassHeight = 44;
        int mailpassCenterX = 20;
        UILayoutInputForm layoutMailPass = new UILayoutInputForm(UILayer.LAYER_MIDDLE, strPW, 24, "com_win_textarea_1", mailpassX + (mailpassWidth / 2), mailpassY + (mailpassHeight / 2), mailpassWidth, mailpassHeight, true);
        m_objMailPasswordForm = UIManager.Instance.CreateInputForm(layoutMailPass,
                                                            null,
                                                            mailpassCenterX,
                                                            UIInput.KeyboardType.ASCIICapable,
                                                            UIInput.Validation.Alphanumeric,
                                                            UISprite.Type.Sliced);
        {
            // Password mode masks the typed characters. Together with Alphanumeric validation,
            // this means the field only takes letters and digits before ProcessCode runs
            // CheckPassword on them.
            UIInput pinput = m_objMailPasswordForm.GetComponentInChildren<UIInput>();
            pinput.inputType = UIInput.InputType.Password;
        }
        UIManager.RelateParentChild(animeRoot, m_objMailPasswordForm);

        // InputPassWordConfirmation
        int mailpassconfirmX = 66;
        // The confirmation field is built the same way as the password field, 90 pixels lower, so
        // both mask and validate their input identically.
        int mailpassconfirmY = 438;
        int mailpassconfirmWidth = 408;
        int mailpassconfirmHeight = 44;
        int mailpassconfirmCenterX = 20;
        UILayoutInputForm layoutMailPassConfirm = new UILayoutInputForm(UILayer.LAYER_MIDDLE, strPWC, 24, "com_win_textarea_1", mailpassconfirmX + (mailpassconfirmWidth / 2), mailpassconfirmY + (mailpassconfirmHeight / 2), mailpassconfirmWidth, mailpassconfirmHeight, true);
        m_objMailPasswordConfirmationForm = UIManager.Instance.CreateInputForm(layoutMailPassConfirm,
                                                             null,
                                                             mailpassconfirmCenterX,
                                                             UIInput.KeyboardType.ASCIICapable,
                                                             UIInput.Validation.Alphanumeric,
                                                             UISprite.Type.Sliced);
        {
            UIInput pinput = m_objMailPasswordConfirmationForm.GetComponentInChildren<UIInput>();
            pinput.inputType = UIInput.InputType.Password;
        }
        UIManager.RelateParentChild(animeRoot, m_objMailPasswordConfirmationForm);

        // Secret
        int secretX = 66;
        int secretY = 618;
        int secretWidth = 408;
        int secretHeight = 44;
        int secretCenterX = 20;
        // The answer field uses the default keyboard and no validation. Emoji and other
        // unsupported characters are therefore only caught by IsContainUnsupportedFont in
        // ProcessCode.
        UILayoutInputForm layoutSecret2 = new UILayoutInputForm(UILayer.LAYER_MIDDLE, strAns, 24, "com_win_textarea_1", secretX + (secretWidth / 2), secretY + (secretHeight / 2), secretWidth, secretHeight, true);
        m_objSecretAnsForm = UIManager.Instance.CreateInputForm(layoutSecret2,
                                                               null,
                                                               secretCenterX,
                                                               UIInput.KeyboardType.Default,
                                                               UIInput.Validation.None,
                                                               UISprite.Type.Sliced);
        {
            UILabel inputLabel = m_objSecretAnsForm.GetComponentInChildren<UILabel>();
            // 長文を入が入ったとき切る
            inputLabel.overflowMethod = UILabel.Overflow.ClampContent;
            // It gets the same 250 label width as the email field, so both clamp at the same
            // point.
            UIWidget uiWidget = inputLabel.gameObject.GetComponent<UIWidget>();
            uiWidget.width = 250;
        }
        UIManager.RelateParentChild(animeRoot, m_objSecretAnsForm);

        // 引継ぎボタン
        int btnBuyX = 190;
        int btnBuyY = 683;
        int btnBuyWidth = 160;
        int btnBuyHeight = 64;
        GameObject btnBuy = null;
        // The string names the method on this gameObject that the button triggers, so it must
        // match PushCode exactly. The centre works out to 190 + 80 = 270 across and 683 + 32 = 715
        // down.
        UILayoutButton layoutBuyBtn = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", gameObject, "PushCode", btnBuyX + (btnBuyWidth / 2), btnBuyY + (btnBuyHeight / 2), btnBuyWidth, btnBuyHeight, E_SE.CMN_CHOICE);
        layoutBuyBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
        btnBuy = UIManager.Instance.CreateButton(layoutBuyBtn, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, btnBuy);

        // label
        int buyLabelX = 0;
        int buyLabelY = 0;
        string strBuy = SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM);
        int buyLabelSize = 28;
        // Position 0,0 is relative to the button, because the label is created with btnBuy as its
        // parent. The black passed here is the outline, and the text colour is then set to
        // defaultWhite.
        UILayoutLabel layoutBuy = new UILayoutLabel(UILayer.LAYER_MIDDLE, strBuy, buyLabelSize, buyLabelX, buyLabelY, UILabelEffect.OUTLINE, Color.black);
        layoutBuy.uiPivot = UIWidget.Pivot.Center;
        GameObject objBuy = UIManager.Instance.CreateLabel(layoutBuy, btnBuy);
        UILabel uiBuy = objBuy.GetComponent<UILabel>();
        uiBuy.color = uiMng.defaultWhite;

        // 戻るボタン
        CreateBackBtn("PushBack", menuRoot);

        // 秘密の質問タブ
        int listQuestionX = 66;
        int listQuestionY = 528;
        int listQuestionWidth = 408;
        int listQuestionHeight = 44;
        GameObject btnListMaster = null;
        GameObject btnListBase = null;
        // The dropdown header is a button that opens the list through ShowList. Its press effect
        // is turned off so the header does not animate like the confirm button.
        UILayoutButton layoutQuestion2 = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_win_textarea_1", gameObject, "ShowList", listQuestionX + (listQuestionWidth / 2), listQuestionY + (listQuestionHeight / 2), listQuestionWidth, listQuestionHeight, E_SE.CMN_CHOICE);
        layoutQuestion2.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
        layoutQuestion2.EffectType = UIButtonEffect.EffectType.NONE;
        btnListMaster = UIManager.Instance.CreateButton(layoutQuestion2, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, btnListMaster);

        // リストマスク用のスプライト
        int maskWidth = uiMng.ImageWidth * 2;
        int maskHeight = uiMng.ImageHeight * 2;
        int maskCenterX = uiMng.ImageWidth / 2;
        int maskCenterY = uiMng.ImageHeight / 2;
        UILayoutActiveSprite layoutMask = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "fadeMask", maskCenterX, maskCenterY, maskWidth, maskHeight);
        layoutMask.uiAtlas = uiMng.UICommonAtlas;
        objListMask = uiMng.CreateActiveSprite(layoutMask);
        UISprite uiMask = objListMask.GetComponent<UISprite>();
        uiMask.color = Color.black;
        uiMask.alpha = UIManager.Instance.DisableMaskAlpha;
        UIManager.RelateParentChild(animeRoot, objListMask);

        // リスト：ベース
        int baseHeight = 210;
        // The list panel sits on LAYER_FRONT with its top edge at the header's top (528). Its
        // centre is 528 + 105 = 633, so it spans down to 738 and covers the answer field and the
        // confirm button while it is open.
        UILayoutSprite layoutListBase = new UILayoutSprite(UILayer.LAYER_FRONT, "com_win_textarea_1", listQuestionX + (listQuestionWidth / 2), listQuestionY + (baseHeight / 2), listQuestionWidth, baseHeight, true);
        btnListBase = UIManager.Instance.CreateSprite(layoutListBase, null, UISprite.Type.Sliced);
        objListBase = btnListBase;
        UISprite uiListBase = btnListBase.GetComponent<UISprite>();
        uiListBase.alpha = 1.0f;
        UIManager.RelateParentChild(animeRoot, btnListBase);

        // リスト：選択肢覆い隠し用のボタン
        int opacityListX = listQuestionX + 12 + 22 - 15;
        int opacityListY = listQuestionY + 10;
        int opacityListWidth = 370;
        int opacityListHeight = 34;
        int opacityListInterval = 5;
        // This row lies over the header position inside the open panel and routes to CloseList, so
        // tapping it collapses the list without changing the choice. Its Background child is
        // tinted with the same base colour as the real rows.
        UILayoutButton layoutOpacity = new UILayoutButton(UILayer.LAYER_FOREFRONT, "fadeMask", gameObject, "CloseList", opacityListX + (opacityListWidth / 2), opacityListY + (opacityListHeight / 2), opacityListWidth, opacityListHeight, E_SE.CMN_CHOICE);
        layoutOpacity.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
        layoutOpacity.EffectType = UIButtonEffect.EffectType.NONE;
        GameObject btnListOpacity = UIManager.Instance.CreateButton(layoutOpacity, null, UISprite.Type.Simple);
        {
            Transform[] dummys = btnListOpacity.GetComponentsInChildren<Transform>();
            foreach (Transform child in dummys) {
                if (child.gameObject.name == "Background") {
                    UISprite childSprite = child.gameObject.GetComponent<UISprite>();
                    childSprite.color = colorListBase;
                }
            }
        }
        // Parenting to objListBase means this row, and the four rows below, are shown and hidden
        // with the panel alone.
        UIManager.RelateParentChild(objListBase, btnListOpacity);

        // リスト生成
        for (int i = 0; i < 4; i++) {
            UILayoutButton layoutList = new UILayoutButton(UILayer.LAYER_FOREFRONT, "fadeMask", gameObject, "PushList_" + i, opacityListX + (opacityListWidth / 2), opacityListY + (opacityListHeight / 2) + ((opacityListHeight + opacityListInterval) * (i + 1)), opacityListWidth, opacityListHeight, E_SE.CMN_CHOICE);
            layoutList.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
            layoutList.EffectType = UIButtonEffect.EffectType.NONE;
            GameObject btnListQ = UIManager.Instance.CreateButton(layoutList, null, UISprite.Type.Simple);

            {
                Transform[] dummys = btnListQ.GetComponentsInChildren<Transform>();
                foreach (Transform child in dummys) {
                    if (child.gameObject.name == "Background") {
                        UISprite childSprite = child.gameObject.GetComponent<UISprite>();
                        childSprite.color = colorListBase;
                        // Sprites are added in row order, one per button, so listBtnSpr[i] belongs
                        // to row i and to question index i. A second child named Background would
                        // shift every later index.
                        listBtnSpr.Add(childSprite);
                    }
                }
            }
            UIManager.RelateParentChild(objListBase, btnListQ);

            // リストのラベル
            int listLabelX = opacityListX + (opacityListWidth / 2);
            // The label is centred on its row and raised by 1 pixel. Its text is message ID 852 +
            // i, so row 2 shows message 854; CloseList and the PushList_ handlers use the same
            // formula.
            int listLabelY = opacityListY + (opacityListHeight / 2) + ((opacityListHeight + opacityListInterval) * (i + 1)) - 1;
            string strLabel = SysMsgManager.GetMsg((E_SYS_MSG)(852 + i));
            int listLabelSize = 24;
            UILayoutLabel layoutList2 = new UILayoutLabel(UILayer.LAYER_FOREFRONT, strLabel, listLabelSize, listLabelX, listLabelY);
            layoutList2.uiPivot = UIWidget.Pivot.Center;
            GameObject objList2 = UIManager.Instance.CreateLabel(layoutList2, null);
            UILabel uiList2 = objList2.GetComponent<UILabel>();
            uiList2.color = Color.black;
            uiList2.alpha = 1.0f;
            UIManager.RelateParentChild(btnListQ, objList2);
        }

        // 選択しているリストのラベル
        int registerListLabelX = listQuestionX + (listQuestionWidth / 2);
        int registerListLabelY = listQuestionY + (listQuestionHeight / 2);
        string registerStrLabel = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_Q);
        int registerListLabelSize = 24;
        UILayoutLabel layoutListOfOpacity = new UILayoutLabel(UILayer.LAYER_FOREFRONT, registerStrLabel, registerListLabelSize, registerListLabelX, registerListLabelY);
        layoutListOfOpacity.uiPivot = UIWidget.Pivot.Center;
        GameObject objListOfOpacity = UIManager.Instance.CreateLabel(layoutListOfOpacity, null);
        UILabel uiListOfOpacity = objListOfOpacity.GetComponent<UILabel>();
        uiListOfOpacity.color = Color.black;
        uiQuestionLabel = uiListOfOpacity;
        UIManager.RelateParentChild(animeRoot, objListOfOpacity);

        // 選択しているリストの▲(▼)
        int registerOfTriangleX = listQuestionX + listQuestionWidth - 12 - 24;
        int registerOfTriangleY = listQuestionY + (listQuestionHeight / 2);
        string registerOfStringTriangle = "▼";
        int registerListTriangleSize = 24;
        UILayoutLabel layoutTriangleOfOpacity = new UILayoutLabel(UILayer.LAYER_FOREFRONT, registerOfStringTriangle, (int)registerListTriangleSize, registerOfTriangleX, registerOfTriangleY);
        layoutTriangleOfOpacity.uiPivot = UIWidget.Pivot.Center;
        GameObject objTriangealOfOpacity = UIManager.Instance.CreateLabel(layoutTriangleOfOpacity, null);
        UILabel uiTriangleOfOpacity = objTriangealOfOpacity.GetComponent<UILabel>();
        uiTriangleOfOpacity.color = Color.black;
        uiTriangle = uiTriangleOfOpacity;
        UIManager.RelateParentChild(animeRoot, objTriangealOfOpacity);

        // Everything starts hidden, and the START state makes OnUpdate call OnOpen to bring the
        // menu up.
        objListBase.SetActive(false);
        objListMask.SetActive(false);
        menuRoot.SetActive(false);

        menuState = STATE.START;
    }

    /// <summary>
    /// 戻る
    /// </summary>
    private void PushBack()
    {
        // The state check ignores presses outside NORMAL, for example during the open or close
        // animation. OnClose is given CloseAnimeEnd by name as the method to run when the close
        // animation ends.
        if (menuState == STATE.NORMAL) {
            OnClose(ANIME.INVALID, "CloseAnimeEnd");
        }
    }

    /// <summary>
    /// リスト展開
    /// </summary>
    private void ShowList()
    {
        // Opening shows the panel and mask, and resets the header to the prompt even if a question
        // was already chosen. CloseList or a row press then writes the header text back.
        if (menuState == STATE.NORMAL) {
            objListBase.SetActive(true);
            objListMask.SetActive(true);
            uiTriangle.text = "▲";
            uiQuestionLabel.text = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_Q);
        }
    }

    /// <summary>
    /// リスト閉じる
    /// </summary>
    private void CloseList()
    {
        if (menuState == STATE.NORMAL) {
            objListBase.SetActive(false);
            objListMask.SetActive(false);
            uiTriangle.text = "▼";

            // The header is rebuilt from nQuestionID. -1 brings back the prompt, and an index such
            // as 1 shows message 853, the same text that row showed.
            if (nQuestionID >= 0) {
                uiQuestionLabel.text = SysMsgManager.GetMsg((E_SYS_MSG)(852 + nQuestionID));
            } else {
                uiQuestionLabel.text = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SECRET_Q);
            }
        }
    }

    /// <summary>
    /// 選択肢0 ボタン処理
    /// </summary>
    private void PushList_0()
    {
        // Records the choice first, so SetListBtnColor can highlight row 0 and the header shows
        // message 852. It then collapses the list just as CloseList does.
        if (menuState == STATE.NORMAL) {
            nQuestionID = 0;
            uiQuestionLabel.text = SysMsgManager.GetMsg((E_SYS_MSG)(852 + nQuestionID));
            uiTriangle.text = "▼";
            SetListBtnColor();
            objListBase.SetActive(false);
            objListMask.SetActive(false);
        }
    }

    /// <summary>
    /// 選択肢1 ボタン処理
    /// </summary>
    private void PushList_1()
    {
        // Same flow as PushList_0, with index 1 and message 853.
        if (menuState == STATE.NORMAL) {
            nQuestionID = 1;
            uiQuestionLabel.text = SysMsgManager.GetMsg((E_SYS_MSG)(852 + nQuestionID));
            uiTriangle.text = "▼";
            SetListBtnColor();
            objListBase.SetActive(false);
            objListMask.SetActive(false);
        }
    }

    /// <summary>
    /// 選択肢2 ボタン処理
    /// </summary>
    private void PushList_2()
    {
        // Same flow as PushList_0, with index 2 and message 854.
        if (menuState == STATE.NORMAL) {
            nQuestionID = 2;
            uiQuestionLabel.text = SysMsgManager.GetMsg((E_SYS_MSG)(852 + nQuestionID));
            uiTriangle.text = "▼";
            SetListBtnColor();
            objListBase.SetActive(false);
            objListMask.SetActive(false);
        }
    }

    /// <summary>
    /// 選択肢3 ボタン処理
    /// </summary>
    private void PushList_3()
    {
        // Same flow as PushList_0, with index 3 and message 855.
        if (menuState == STATE.NORMAL) {
            nQuestionID = 3;
            uiQuestionLabel.text = SysMsgManager.GetMsg((E_SYS_MSG)(852 + nQuestionID));
            uiTriangle.text = "▼";
            SetListBtnColor();
            objListBase.SetActive(false);
            objListMask.SetActive(false);
        }
    }

    /// <summary>
    /// リストボタンの色変更
    /// </summary>
    private void SetListBtnColor()
    {
        // Only the sprite whose index equals nQuestionID gets the selected colour, and all the
        // others go back to the base colour. With nQuestionID = 2, sprite 2 is highlighted and 0,
        // 1 and 3 are reset; with -1, none are highlighted.
        for (int i = 0; i < listBtnSpr.Count; i++) {            
            if (i == nQuestionID) {
                listBtnSpr[i].color = colorListSelected;
            } else {
                listBtnSpr[i].color = colorListBase;
            }
        }
    }

    /// <summary>
    /// コード送信
    /// </summary>
    private void PushCode()
    {
        // The state guard keeps a submit from starting while the menu is opening or closing.
        if (menuState == STATE.NORMAL) {
            ProcessCode();
        }
    }
    #region function

    /// <summary>
    /// コード送信
    /// </summary>
    private void ProcessCode()
    {
        //  メールアドレス:入力チェック
        UIInput adressInput = m_objMailAdressInputForm.GetComponentInChildren<UIInput>();
        // The checks run in a fixed order, and each one shows one dialog and returns at the first
        // failure. The order is: empty address, then an address that fails the format check or has
        // unsupported characters, then the password checks, then the question choice and the
        // answer.
        string adress = adressInput.value;
        if (adress == string.Empty) {
            UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_1)), null);
            return;
        }
        if (!StringUtil.CheckAdress(adress) || StringUtil.IsContainUnsupportedFont(adress)) {
            UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_9)), null);
            return;
        }

        // パスワード:入力チェック
        UIInput passInput = m_objMailPasswordForm.GetComponentInChildren<UIInput>();
        string pass = passInput.value;
        UIInput passconfirmInput = m_objMailPasswordConfirmationForm.GetComponentInChildren<UIInput>();
        string passconfirm = passconfirmInput.value;

        // Either field being empty gives the same message. Only the first password goes through
        // CheckPassword, and the confirmation is checked only by exact equality with it.
        if (pass == string.Empty || passconfirm == string.Empty) {
            UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_3)), null);
            return;
        }
        if (!StringUtil.CheckPassword(pass)) {
            UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_4)), null);
            return;
        }
        if (pass != passconfirm) {
            UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_6)), null);
            return;
        }

        // シークレット回答:入力チェック
        UIInput ansInput = m_objSecretAnsForm.GetComponentInChildren<UIInput>();
        string ans = ansInput.value;
        // This keeps the cast to QuestionType and the message IDs within the four rows. It also
        // catches the -1 that OnCreate sets when no row has been chosen.
        if (nQuestionID < 0 || nQuestionID >= 4) {
            UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_7)), null);
            return;
        }
        if (ans == string.Empty) {
            UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_8)), null);
            return;
        }
        if (StringUtil.IsContainUnsupportedFont(ans)) {
            // 絵文字などの未対応文字が入っているためエラー
            UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_10)), null);
            return;
        }

        //  入力情報の送信
        UIManager.Instance.FadeOut();
        NetUtil.Account(adress,
                        pass,
                        (QuestionType)nQuestionID,
                        ans,
                        CB_ADVANCED_ACCOUNT_SETTINGS_SUCCESS, CB_ADVANCED_ACCOUNT_SETTINGS_ERROR);
    }

    /// <summary>
    /// 成功
    /// </summary>
    public bool CB_ADVANCED_ACCOUNT_SETTINGS_SUCCESS(Proto _proto, object _param)
    {
        // This undoes the FadeOut done by ProcessCode or by the retry before the request was sent.
        UIManager.Instance.FadeIn();

        // 引き継ぎ設定成功コールバック
        NetUtil.CB_ACCOUNT_SUCCESS(_proto, _param);

        // メッセージ出して戻る. 
        UIManager.Instance.CreateOtherMenuConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_SUCCESS)), NotifyAdvancedUserSettingsCallback);

        // Returns true after showing the success dialog. That dialog's callback,
        // NotifyAdvancedUserSettingsCallback, closes the menu through OnClose whichever button is
        // pressed.
        return true;
    }

    /// <summary>
    /// エラー
    /// </summary>
    public bool CB_ADVANCED_ACCOUNT_SETTINGS_ERROR(Proto _proto, object _param)
    {
        UIManager.Instance.FadeIn();

        // _param must be null or a JSONPack, because the direct cast throws for any other type. A
        // result of 0x26 shows a single plain dialog with no retry, while a null pack or any other
        // result goes to the retry prompt.
        JSONPack pack = (JSONPack)_param;

        // 別アカウントに登録済みのアカウント情報を入力されていた場合
        if (pack != null && pack.m_result == 0x26) {
            UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_ERROR_2), null);
        } else {
            // Both answers to this prompt go to RetryAdvancedUserSettingsYesNo, so a second
            // failure comes back here again.
            NetErrorDialog.RetryYesNoDialog(pack, RetryAdvancedUserSettingsYesNo);
        }
        // Whatever branch was taken above, the return value is left to NetUtil.CB_PROTO_FAILED.
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// OKだった場合にコールバック
    /// </summary>
    private void NotifyAdvancedUserSettingsCallback(OtherMenuConfirmDialog.E_BTN btn)
    {
        // 戻る
        OnClose(ANIME.INVALID, "CloseAnimeEnd");
    }

    /// <summary>
    /// はい/いいえ
    /// </summary>
    private void RetryAdvancedUserSettingsYesNo(bool isYes)
    {
        // On yes, the current field values are read again and sent with the same two callbacks, so
        // the retry can lead back to this prompt. Only the first password is sent, so the
        // confirmation field is not read. On no, the scene switches to ST_START.
        if (isYes) {
            //  入力情報の送信
            UIManager.Instance.FadeOut();
            // メールアドレス:入力取得
            UIInput adressInput = m_objMailAdressInputForm.GetComponentInChildren<UIInput>();
            string adress = adressInput.value;
            // パスワード:入力取得
            UIInput passInput = m_objMailPasswordForm.GetComponentInChildren<UIInput>();
            string pass = passInput.value;
            // シークレット回答:入力取得
            UIInput ansInput = m_objSecretAnsForm.GetComponentInChildren<UIInput>();
            string ans = ansInput.value;
            //  入力情報の送信
            NetUtil.Account(adress,
                            pass,
                            (QuestionType)nQuestionID,
                            ans,
                           CB_ADVANCED_ACCOUNT_SETTINGS_SUCCESS, CB_ADVANCED_ACCOUNT_SETTINGS_ERROR);
        } else {
            // タイトル画面に戻る
            SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
        }
    }
    #endregion

    /// <summary>
    /// 開く
    /// </summary>
    public override void OnOpen(ANIME anime = ANIME.START)
    {
        // ベースクラスのOnOpenを呼ぶ.
        base.OnOpen(anime);
        // リストは非表示
        objListBase.SetActive(false);
        // The panel and mask are hidden after base.OnOpen, so the menu always opens with the list
        // collapsed. The header text and nQuestionID keep whatever value they had.
        objListMask.SetActive(false);
    }

    /// <summary>
    /// 非アクティブ化
    /// </summary>
    public override void DeactiveMenu()
    {
        // メニューステートを更新する.
        menuState = STATE.START;

        // 生成物を削除
        Destroy(objListBase);
        // The list panel and mask are destroyed on their own as well as menuRoot. After this the
        // fields point at destroyed objects, so OnCreate has to run again before the menu is used.
        Destroy(objListMask);
        Destroy(menuRoot);

        // menuRoot is set to null after being destroyed, and the state goes back to START.
        menuRoot = null;
    }

    /// <summary>
    /// 閉じるアニメーション終了コールバック関数
    /// </summary>
    protected override void CloseAnimeEnd()
    {
        // Event notification is turned back on before the state becomes CLOSE, which OnUpdate then
        // reports to its caller.
        UIManager.SetEventNotification(true);
        // MenuBase終了状態に変更
        menuState = STATE.CLOSE;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public MenuBase.RETCODE OnUpdate()
    {
        // Only the CLOSE state changes the result, to RETCODE.CLOSE; every other state returns
        // START. OnOpen is called on every update for as long as the state stays START.
        MenuBase.RETCODE retcode = RETCODE.START;
        switch (menuState) {
        // 開く
        case STATE.START:
            OnOpen(ANIME.START);
            break;

        // 通常(入力受付状態)
        case STATE.NORMAL:
            break;

        // 閉じる
        case STATE.CLOSE:
            retcode = RETCODE.CLOSE;
            break;
        default:
            break;
        }

        return retcode;
    }
}

/*
 * Builds a name-entry window from a background sprite, a prompt label, a text input form and a
 * confirm button, all passed to RelateParentChild with a shared root object. Start creates the
 * root and then lays out the widgets. Input text is cleaned by OnInputFormSubmit, both when the
 * field submits and when the button is pressed. The button rejects empty names and names that fail
 * the NG-word check with a message dialog, and otherwise asks a yes/no question. Other code can
 * poll IsDecide and read PlayerName once the player answers yes.
 */
using UnityEngine;

public class InputName : MonoBehaviour {
    private GameObject m_objRoot;
    private GameObject m_objInputForm;
    private UIInput m_uiInput;
    private bool m_bDecide;
    private string m_strName = string.Empty;

    /// <summary>
    /// Returns the last value taken from the field by the button, even if the player later answered
    /// no.
    /// </summary>
    public string PlayerName { get { return m_strName; } }
    public bool IsDecide { get { return m_bDecide; } }

    // Use this for initialization
    void Start () {
        // Created before SetLayout, which parents every widget to this root.
        m_objRoot = new GameObject ("InputNameRoot");
        SetLayout ();
    }

    private void SetLayout () {
        // Rectangles are written as top-left position plus size, then passed through
        // ConvTopLeftToCenter before use.
        RECTS16 rcParam = new RECTS16 (0, 141, 540, 340);
        rcParam.ConvTopLeftToCenter ();

        UILayoutSprite layout = new UILayoutSprite (
            UILayer.LAYER_MIDDLE,
            "com_win_agreement",
            rcParam,
            true
        );

        GameObject objSprite = UIManager.Instance.CreateSprite (
            layout);

        // The root takes the sprite's parent with zero offset and unit scale, so widgets attached
        // to it stay where they were laid out.
        m_objRoot.transform.parent = objSprite.transform.parent;
        m_objRoot.transform.localPosition = new Vector3 (0, 0, 0);
        m_objRoot.transform.localScale = new Vector3 (1, 1, 1);

        UIManager.RelateParentChild (m_objRoot, objSprite, false);

        string strMsg = SysMsgManager.GetMsg (E_SYS_MSG.INPUT_USER_NAME);

        rcParam = new RECTS16 (78, 178, 384, 24);
        rcParam.ConvTopLeftToCenter ();

        UILayoutLabel layout2 = new UILayoutLabel (
            UILayer.LAYER_MIDDLE,
            strMsg,
            24,
            rcParam
        );
        GameObject objLabel = UIManager.Instance.CreateLabel (
            layout2);

        UIManager.RelateParentChild (m_objRoot, objLabel, false);

        rcParam = new RECTS16 (26, 208, 488, 54);
        rcParam.ConvTopLeftToCenter ();

        UILayoutInputForm layout3 = new UILayoutInputForm (
            UILayer.LAYER_MIDDLE,
            m_strName,
            24,
            "com_win_hanyou_midasi",
            rcParam,
            true
        );

        m_objInputForm = UIManager.Instance.CreateInputForm (layout3,
                                                             null,
                                                             20);

        UIManager.RelateParentChild (m_objRoot, m_objInputForm, false);

        // Kept so the handlers can read and rewrite the field's text.
        m_uiInput = m_objInputForm.GetComponentInChildren<UIInput> ();


        // Set replaces any existing handlers on these events rather than adding to them.
        EventDelegate.Set (m_uiInput.onSubmit, OnInputFormSubmit);
        EventDelegate.Set (m_uiInput.onChange, OnInputFormChange);

        rcParam = new RECTS16 (192, 387, 156, 64);
        rcParam.ConvTopLeftToCenter ();

        UILayoutButton layout4 = new UILayoutButton (
            UILayer.LAYER_MIDDLE,
            "com_btn_ys_00",
            this.gameObject,
            "PushDecisionButton",
            rcParam,
            true
        );
        layout4.uiAtlas = AtlasManager.Instance.GetCommonAtlas ();

        GameObject objBtn = UIManager.Instance.CreateButtonWithLabel (
            layout4,
            SysMsgManager.GetMsg (E_SYS_MSG.BTN_CONFIRM)
        );

        UIManager.RelateParentChild (m_objRoot, objBtn, false);
    }



    private void PushDecisionButton () {
        // Cleans the field first, so the checks below see the trimmed and filtered text, e.g. "  "
        // becomes "" and hits the empty branch.
        OnInputFormSubmit ();
        m_strName = m_uiInput.value;

        if (string.IsNullOrEmpty (m_strName)) {
            string strMsg = SysMsgManager.GetMsg (E_SYS_MSG.INPUT_USER_NAME_EMPTY);
            UIManager.Instance.CreateConfirmDialog (strMsg);
        } else if (!DataUtil.CheckNGWordsName (m_strName)) {
            string strMsg = SysMsgManager.GetMsg (E_SYS_MSG.INPUT_USER_NAME_NG_WORD);
            UIManager.Instance.CreateConfirmDialog (strMsg);
        } else {
            // The question shown is the name followed by the confirm message.
            string strMsg = m_strName + SysMsgManager.GetMsg (E_SYS_MSG.CMN_CONFIRM);
            UIManager.Instance.CreateYesNoDialog (
                strMsg,
                SelectNameYesNoDialog,
                false,
                E_SE.JOB_END,
                MenuBase.ANIME.SPREAD);
        }
    }

    void SelectNameYesNoDialog (bool bYes) {
        // Answering no leaves IsDecide false, so the window stays open for another try.
        if (bYes) {
            m_bDecide = true;
            DataManager.GetVPlayer().SetPlayerName(m_strName);
        }
    }

    void OnInputFormSubmit () {
        string strInput = m_uiInput.value.Trim ();
        StringUtil.ReplaceUnsupportedFont (ref strInput);
        StringUtil.RemoveNewLine (ref strInput);
        // Writing the result back makes the field show the same text that will be saved.
        StringUtil.ReductionString (ref strInput, 10);
        m_uiInput.value = strInput;

    }

    void OnInputFormChange () {
    }


    void OnDestroy () {
        // Tears down the form, the root and the input component, and clears each reference.
        Destroy (m_objInputForm);
        m_objInputForm = null;

        Destroy (m_objRoot);
        m_objRoot = null;

        Destroy (m_uiInput);
        m_uiInput = null;

        Destroy (this);
    }
}

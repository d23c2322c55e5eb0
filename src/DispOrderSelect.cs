/*
 * Builds a popup panel where the player picks which key the friend list is sorted by and whether
 * the result is reversed, then re-sorts the list and saves the choice. A caller sets the callbacks
 * and the approval flag, then calls Initialize. Initialize reads the saved sort kind and order
 * from VConfigData and builds a grid of kind buttons, two order buttons and a close button. Each
 * click handler parses the clicked button's name back into a kind index or an order flag and moves
 * the highlight sprite. It then sorts through the FriendListSort component on the same GameObject
 * and passes the sorted copy to the sort callback. DestroyObject tears down the created objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class DispOrderSelect : JobSelectUIBase
{
    /// <summary>
    /// Receives a newly sorted copy after each kind or order change, because FriendListSort copies
    /// its input; the list given to Initialize keeps its own order.
    /// </summary>
    public delegate void ExecSortCallbackFunc(List<VFriend> friendDataList);

    public delegate void ExecCloseCallbackFunc();

    private enum E_LAYOUT
    {
        WINDOW_X = 16,
        WINDOW_Y = 256,
        WINDOW_W = 508,
        WINDOW_H = 470,
        EXPLANATION_X = 270,
        EXPLANATION_Y = 296,
        LEFT_TOP_BTN_X = 36,
        LEFT_TOP_BTN_Y = 328,
        BTN_W = 156,
        BTN_H = 64,
        BTN_STEP_X = 158,
        BTN_STEP_Y = 68,
        SORT_TYPE_BTN_X = 109,
        SORT_TYPE_BTN_Y = 620,
        SORT_TYPE_BTN_W = 156,
        SORT_TYPE_BTN_H = 64,
        TYPE_BTN_STEP = 172
    }

    private const int BTN_NUM_PER_COL = 3;

    private const string SELECTED_SPRITE_NAME = "com_btn_ys_00";

    private const string NON_SELECTED_SPRITE_NAME = "com_btn_ys_01";

    private ExecSortCallbackFunc callbackFunc;

    private ExecCloseCallbackFunc closeCallbackFunc;

    private GameObject objDispOrderPanel;

    /// <summary>
    /// Kind button that currently shows the selected sprite; the click handlers switch it back to
    /// the non-selected sprite before highlighting the clicked button.
    /// </summary>
    private GameObject preSelectedKindBtn;

    /// <summary>
    /// Order button that currently shows the selected sprite, compared by reference in
    /// ClickedSortOrder.
    /// </summary>
    private GameObject preSelectedTypeBtn;

    /// <summary>
    /// In normal mode this is compared with button indices and cast straight to FriendSort. In
    /// approval mode it holds the int value of an entry taken from ceFriendSortTable.
    /// </summary>
    private int selectedKindID;

    /// <summary>
    /// true highlights the second order button, whose label is the descending message, and is
    /// passed to FriendListSort as its order flag.
    /// </summary>
    private bool selectedSortTypeID;

    private List<VFriend> friendList;

    private FriendListSort friendSort;

    /// <summary>
    /// Must be set before Initialize, because CreateDispOrderSelectScene reads it to choose the
    /// button labels and the click handler. DestroyObject resets it to false.
    /// </summary>
    private bool bFriendApprovalMode;

    /// <summary>
    /// Every button the scene creates (kind, order and close) goes in here so DestroyObject can
    /// destroy them.
    /// </summary>
    private List<GameObject> listBtn;

    /// <summary>
    /// Maps an approval-mode button index to a sort kind, in the same order as the labels in
    /// strDispOrderApproval; both arrays hold 9 entries.
    /// </summary>
    private FriendSort[] ceFriendSortTable = new FriendSort[9]
    {
        FriendSort.FS_PLAYTIME,
        FriendSort.FS_STAMINA,
        FriendSort.FS_ATTACK,
        FriendSort.FS_SPEED,
        FriendSort.FS_LEVEL,
        FriendSort.FS_COST,
        FriendSort.FS_RARITY,
        FriendSort.FS_ATTRIBUTE,
        FriendSort.FS_RANK
    };

    private string[] strDispOrderApproval = new string[9]
    {
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_PLAY),
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_TAIRYOKU),
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_KOUGEKI),
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_SUBAYASA),
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_LV),
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_COST),
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_RARE),
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_ZOKUSEI),
        SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_DANI)
    };

    /// <summary>
    /// Sort kind passed to the sorter on every click; Initialize loads it from the saved setting.
    /// </summary>
    private FriendSort sortType = FriendSort.INVALID_FRIEND_SORT;

    public void SetExecSortCallbackFunc(ExecSortCallbackFunc func)
    {
        callbackFunc = func;
    }

    public void SetExecCloseCallbackFunc(ExecCloseCallbackFunc func)
    {
        closeCallbackFunc = func;
    }

    public void SetApprovalFlag(bool b)
    {
        bFriendApprovalMode = b;
    }

    /// <summary>
    /// Removes the panel, its buttons, the sorter component and menuRoot; callers need Initialize
    /// again before the panel can be shown.
    /// </summary>
    public void DestroyObject()
    {
        if (listBtn != null && listBtn.Count > 0)
        {
            // Walks backwards so RemoveAt never shifts an entry that has not been visited yet.
            for (int num = listBtn.Count - 1; num >= 0; num--)
            {
                GameObject gameObject = listBtn[num];
                listBtn.RemoveAt(num);
                Object.Destroy(gameObject);
            }
        }
        Object.Destroy(objDispOrderPanel);
        Object.Destroy(friendSort);
        Object.Destroy(menuRoot);
        // Reset so a later Initialize builds the normal layout unless SetApprovalFlag is called
        // again first.
        bFriendApprovalMode = false;
    }

    /// <summary>
    /// Stores the list by reference and sorts copies of it later. isUseDivision only affects normal
    /// mode, where it keeps the last entry of strDispOrder.
    /// </summary>
    public void Initialize(List<VFriend> _friendList, bool isUseDivision = false)
    {
        friendList = _friendList;
        // Reuses an existing FriendListSort on this GameObject, so repeated Initialize calls don't
        // stack components.
        friendSort = base.gameObject.GetComponent<FriendListSort>();
        if (friendSort == null)
        {
            friendSort = base.gameObject.AddComponent<FriendListSort>();
        }
        // The saved kind is read twice: once as an int for matching against buttons, and once as
        // the enum handed to the sorter.
        selectedKindID = (int)VConfigData.GetFriendSort();
        sortType = VConfigData.GetFriendSort();
        selectedSortTypeID = VConfigData.IsFriendOrder();
        CreateDispOrderSelectScene(isUseDivision);
    }

    /// <summary>
    /// Builds, in this order, the mask, window, caption, separator line, kind buttons, order
    /// buttons with labels and arrows, and the close button, then starts the open animation.
    /// </summary>
    private void CreateDispOrderSelectScene(bool isUseDivision)
    {
        objDispOrderPanel = new GameObject("DispOrderSelect");
        UILayoutActiveSprite lp = new UILayoutActiveSprite(UILayer.LAYER_FRONT, "fadeMask", 0, 156, 540, 908)
        {
            uiPivot = UIWidget.Pivot.TopLeft,
            uiAtlas = AtlasManager.Instance.GetCommonAtlas()
        };
        GameObject gameObject = CreateMask(lp);
        // The panel takes the mask's place under the mask's parent, and the mask then moves under
        // the panel, so destroying the panel also removes the mask.
        objDispOrderPanel.transform.parent = gameObject.transform.parent;
        objDispOrderPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        objDispOrderPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        gameObject.transform.parent = objDispOrderPanel.transform;
        DecidePutInfo("DispOrderSelectRoot", UILayer.LAYER_FRONT);
        UIManager.RelateParentChild(animeRoot, objDispOrderPanel);
        UILayoutActiveSprite lp2 = new UILayoutActiveSprite(UILayer.LAYER_FRONT, "com_win_hanyou", 16, 256, 508, 470)
        {
            uiPivot = UIWidget.Pivot.TopLeft,
            uiAtlas = AtlasManager.Instance.GetCommonAtlas()
        };
        GameObject obj = UIManager.Instance.CreateActiveSprite(lp2, null);
        UIManager.RelateParentChild(objDispOrderPanel, obj);
        UILayoutLabel lp3 = new UILayoutLabel(UILayer.LAYER_FRONT, SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_MES), 24, 270, 296);
        GameObject gameObject2 = UIManager.Instance.CreateLabel(lp3);
        UILabel component = gameObject2.GetComponent<UILabel>();
        component.color = UIManager.Instance.defaultBlack;
        UIManager.RelateParentChild(objDispOrderPanel, gameObject2);
        int x = 34;
        int y = 604;
        int lineWidth = 472;
        int depth = 8;
        UILayoutSprite lp4 = new UILayoutSprite(UILayer.LAYER_FRONT, "com_prt_line_00", x, y, lineWidth, depth)
        {
            uiPivot = UIWidget.Pivot.TopLeft
        };
        GameObject obj2 = UIManager.Instance.CreateSprite(lp4, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(objDispOrderPanel, obj2);
        listBtn = new List<GameObject>();
        string[] array;
        if (bFriendApprovalMode)
        {
            array = strDispOrderApproval;
        }
        else
        {
            // Without isUseDivision the last label is dropped, so that entry gets no button.
            int num = isUseDivision ? strDispOrder.Length : (strDispOrder.Length - 1);
            array = new string[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = strDispOrder[i];
            }
        }
        for (int j = 0; j < array.Length; j++)
        {
            // Three buttons per row: column is j % 3 and row is j / 3. For example, j = 4 gives
            // column 1, row 1, so x = 36 + 158 = 194 and y = 328 + 68 = 396.
            int num2 = j % 3;
            int num3 = j / 3;
            RECTS16 rects = new RECTS16((short)(36 + num2 * 158), (short)(328 + num3 * 68), 156, 64);
            // Appending "Approval" routes clicks to ChangeFriendSortApproval instead of
            // ChangeFriendSort.
            GameObject gameObject3 = CreateStringBtn(array[j], rects, UILayer.LAYER_FRONT, "ChangeFriendSort" + (bFriendApprovalMode ? "Approval" : string.Empty), objDispOrderPanel, E_SE.CMN_CHOICE, 24, "com_btn_ys_01");
            // The index becomes the object name so the click handlers can recover it with
            // int.Parse.
            gameObject3.name = j.ToString();
            listBtn.Add(gameObject3);
            if (bFriendApprovalMode)
            {
                // Falls back to the first button so preSelectedKindBtn is set even when the saved
                // kind is not in ceFriendSortTable; a later match replaces it.
                if (preSelectedKindBtn == null)
                {
                    preSelectedKindBtn = gameObject3;
                }
                if ((int)ceFriendSortTable[j] == selectedKindID)
                {
                    preSelectedKindBtn = gameObject3;
                    UISprite componentInChildren = preSelectedKindBtn.GetComponentInChildren<UISprite>();
                    componentInChildren.spriteName = "com_btn_ys_00";
                }
                else
                {
                    UISprite componentInChildren2 = gameObject3.GetComponentInChildren<UISprite>();
                    componentInChildren2.spriteName = "com_btn_ys_01";
                }
            }
            else if (j == selectedKindID)
            {
                // In normal mode the button index itself is compared with the saved FriendSort
                // value, so button j stands for the FriendSort whose value is j.
                preSelectedKindBtn = gameObject3;
                UISprite componentInChildren3 = preSelectedKindBtn.GetComponentInChildren<UISprite>();
                componentInChildren3.spriteName = "com_btn_ys_00";
            }
            else
            {
                UISprite componentInChildren4 = gameObject3.GetComponentInChildren<UISprite>();
                componentInChildren4.spriteName = "com_btn_ys_01";
            }
        }
        string[] array2 = new string[2]
        {
            SysMsgManager.GetMsg(E_SYS_MSG.BTN_KYOUTOUSYA_SORT_ASCENDING),
            SysMsgManager.GetMsg(E_SYS_MSG.BTN_KYOUTOUSYA_SORT_DESCENDING)
        };
        // A saved true highlights button 1 (descending label); false highlights button 0
        // (ascending label).
        int num4 = selectedSortTypeID ? 1 : 0;
        GameObject gameObject4 = null;
        for (int k = 0; k < 2; k++)
        {
            RECTS16 rects2 = new RECTS16((short)(109 + k * 172), 620, 156, 64);
            // The layout takes a center point. For k = 1: x = 109 + 172 = 281, center 281 + 156/2
            // = 359; y center 620 + 64/2 = 652.
            UILayoutButton lp5 = new UILayoutButton(UILayer.LAYER_FRONT, "com_btn_ys_00", base.gameObject, "ClickedSortOrder", rects2.x + rects2.w / 2, rects2.y + rects2.h / 2, rects2.w, rects2.h, E_SE.CMN_CHOICE)
            {
                uiAtlas = UIManager.Instance.UICommonAtlas
            };
            gameObject4 = UIManager.Instance.CreateButton(lp5, null, UISprite.Type.Sliced);
            // The names are exactly what bool.Parse in ClickedSortOrder expects: "false" for
            // ascending, "true" for descending.
            gameObject4.name = ((k == 0) ? "false" : "true");
            listBtn.Add(gameObject4);
            if (k == num4)
            {
                preSelectedTypeBtn = gameObject4;
                UISprite componentInChildren5 = gameObject4.GetComponentInChildren<UISprite>();
                componentInChildren5.spriteName = "com_btn_ys_00";
            }
            else
            {
                UISprite componentInChildren6 = gameObject4.GetComponentInChildren<UISprite>();
                componentInChildren6.spriteName = "com_btn_ys_01";
            }
            UIManager.RelateParentChild(objDispOrderPanel, gameObject4);
            int x2 = 178;
            int y2 = 648;
            int step = 172;
            // The label sits to the right of each button's left part, 172 pixels apart like the
            // buttons, and is parented to the button.
            UILayoutLabel lp6 = new UILayoutLabel(UILayer.LAYER_FRONT, array2[k], 24, x2 + k * step, y2, UILabelEffect.OUTLINE, Color.black)
            {
                uiPivot = UIWidget.Pivot.Left
            };
            GameObject gameObject5 = UIManager.Instance.CreateLabel(lp6);
            UILabel component2 = gameObject5.GetComponent<UILabel>();
            component2.color = UIManager.Instance.defaultWhite;
            UIManager.RelateParentChild(gameObject4, gameObject5);
            // The ascending button's arrow points one way; the descending button's arrow, built
            // just below, is the same sprite rotated 180 degrees.
            if (k == 0)
            {
                int x3 = 142;
                int y3 = 636;
                int width = 32;
                int height = 24;
                UILayoutSprite lp7 = new UILayoutSprite(UILayer.LAYER_FRONT, "com_prt_tri", x3, y3, width, height)
                {
                    uiPivot = UIWidget.Pivot.TopLeft
                };
                GameObject obj3 = UIManager.Instance.CreateSprite(lp7, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(gameObject4, obj3);
            }
            if (k == 1)
            {
                int x4 = 330;
                int y4 = 648;
                int width2 = 32;
                int height2 = 24;
                UILayoutSprite lp8 = new UILayoutSprite(UILayer.LAYER_FRONT, "com_prt_tri", x4, y4, width2, height2);
                GameObject obj4 = UIManager.Instance.CreateSprite(lp8, null, UISprite.Type.Simple);
                obj4.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
                UIManager.RelateParentChild(gameObject4, obj4);
            }
        }
        int x5 = 4;
        int y5 = 237;
        int width3 = 72;
        int height3 = 72;
        // Center point is 4 + 72/2 = 40, 237 + 72/2 = 273.
        UILayoutButton lp9 = new UILayoutButton(UILayer.LAYER_FRONT, "com_btn_batu", base.gameObject, "PushOrderSelectXButton", x5 + width3 / 2, y5 + height3 / 2, width3, height3, E_SE.COMMON_END)
        {
            uiAtlas = UIManager.Instance.UICommonAtlas
        };
        GameObject gameObject6 = UIManager.Instance.CreateButton(lp9, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(objDispOrderPanel, gameObject6);
        // Added to listBtn so DestroyObject also removes the close button.
        listBtn.Add(gameObject6);
        OnOpen(ANIME.START);
    }

    /// <summary>
    /// Normal-mode kind click: the button name is the index, cast directly to FriendSort.
    /// </summary>
    private void ChangeFriendSort(GameObject obj)
    {
        // Clicking the kind that is already selected does nothing: no sort, no callback, no save.
        if (selectedKindID != int.Parse(obj.name))
        {
            selectedKindID = int.Parse(obj.name);
            sortType = (FriendSort)selectedKindID;
            UISprite componentInChildren = preSelectedKindBtn.GetComponentInChildren<UISprite>();
            componentInChildren.spriteName = "com_btn_ys_01";
            UISprite componentInChildren2 = obj.GetComponentInChildren<UISprite>();
            componentInChildren2.spriteName = "com_btn_ys_00";
            preSelectedKindBtn = obj;
            // Uses the currently selected order, so only the key changes.
            List<VFriend> list = friendSort.ExecFriendListSort(friendList, sortType, selectedSortTypeID);
            if (callbackFunc != null)
            {
                callbackFunc(list);
            }
            // Persisted only after the callback has received the new order.
            VConfigData.SetFriendSort((FriendSort)selectedKindID);
            VConfigData.Save();
        }
    }

    /// <summary>
    /// Order click: both the highlight and the saved setting follow the parsed button name.
    /// </summary>
    private void ClickedSortOrder(GameObject obj)
    {
        // Compares button objects, so clicking the highlighted button does nothing.
        if (!(preSelectedTypeBtn == obj))
        {
            selectedSortTypeID = bool.Parse(obj.name);
            UISprite componentInChildren = preSelectedTypeBtn.GetComponentInChildren<UISprite>();
            componentInChildren.spriteName = "com_btn_ys_01";
            UISprite componentInChildren2 = obj.GetComponentInChildren<UISprite>();
            componentInChildren2.spriteName = "com_btn_ys_00";
            preSelectedTypeBtn = obj;
            List<VFriend> list = friendSort.ExecFriendListSort(friendList, sortType, selectedSortTypeID);
            if (callbackFunc != null)
            {
                callbackFunc(list);
            }
            // Saves only the order flag; the kind setting is unchanged.
            VConfigData.SetFriendOrder(selectedSortTypeID);
            VConfigData.Save();
        }
    }

    /// <summary>
    /// Approval-mode kind click. For example, button "0" maps through ceFriendSortTable to
    /// FS_PLAYTIME, and its int value is what is compared, stored and saved.
    /// </summary>
    private void ChangeFriendSortApproval(GameObject obj)
    {
        int num = int.Parse(obj.name);
        if (selectedKindID != (int)ceFriendSortTable[num])
        {
            sortType = ceFriendSortTable[num];
            selectedKindID = (int)sortType;
            UISprite componentInChildren = preSelectedKindBtn.GetComponentInChildren<UISprite>();
            componentInChildren.spriteName = "com_btn_ys_01";
            UISprite componentInChildren2 = obj.GetComponentInChildren<UISprite>();
            componentInChildren2.spriteName = "com_btn_ys_00";
            preSelectedKindBtn = obj;
            List<VFriend> list = friendSort.ExecFriendListSort(friendList, sortType, selectedSortTypeID);
            if (callbackFunc != null)
            {
                callbackFunc(list);
            }
            VConfigData.SetFriendSort((FriendSort)selectedKindID);
            VConfigData.Save();
        }
    }

    /// <summary>
    /// The close callback runs right after OnClose returns, passing "CloseAnimeEnd" as the
    /// animation-end handler name.
    /// </summary>
    private void PushOrderSelectXButton()
    {
        OnClose(ANIME.START, "CloseAnimeEnd");
        if (closeCallbackFunc != null)
        {
            closeCallbackFunc();
        }
    }
}

/*
 * Builds a scrollable grid of mitama buttons, five per row, with a cost bar (background sprite,
 * caption and number) under each button. The button list and the cost-label list grow in step, so
 * index i in mitamaButtonList and mitamaCostLabel always refers to the same grid cell.
 * CreateListImpl creates the root and every cell, then assigns draw depths in sorted order.
 * UpdateListImpl relies on that first build: it reuses the first button's click target and base
 * depth, and it grows or shrinks the visible count by creating or toggling cells. It then
 * refreshes each visible cell's image and stored info from the new list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 御霊リストを操作するコンポーネント.
/// </summary>
public class MitamaFormationList : MitamaList
{
    /// <summary>
    /// Groups the three widgets that make up one cell's cost bar, so that depth and visibility can
    /// be changed together.
    /// </summary>
    protected class CostLabel
    {
        public UISprite costBgSprite;
        public UILabel costLabel;
        public UILabel costNumLabel;
    };
    /// <summary>
    /// One entry per created button, appended by CreateCostLabel. Lookups use the same index as
    /// mitamaButtonList, so every CreateMitamaButton call must be paired with exactly one
    /// CreateCostLabel call.
    /// </summary>
    protected List<CostLabel> mitamaCostLabel = new List<CostLabel>();

    //////////////////////////////////////////////////////////////////////////
    // 内部メソッド.
    //////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 御霊ボタン作成.
    /// </summary>
    protected override void CreateMitamaButton(
        PlayerMitama mtm,
        RECTS16 rect,
        GameObject targetObj,
        string funcName,
        string longTapFunc,
        bool isRelate = true,
        bool isInvalidForce = false)
    {
        UIManager uiManager = UIManager.Instance;

        // 御霊STILL名
        int mitamaID = mtm.MitamaID;
        // The still name serves two purposes: it is the button's sprite name, and it selects the
        // atlas on the next lines.
        string still = MitamaUtil.GetMitama_S_FileName(mitamaID);

        // 御霊ボタンスプライト作成
        UILayoutButton layoutButton = new UILayoutButton(
            UILayer.LAYER_LIST,
            still,
            targetObj,
            funcName,
            rect,
            false,
            E_SE.COMMON_END,
            longTapFunc);

        // The atlas is picked from mitamaAtlas by the still name, so different mitama may be drawn
        // from different atlases.
        layoutButton.uiAtlas = MitamaUtil.GetMitamaAtlas(mitamaAtlas, still);
        layoutButton.EffectType = UIButtonEffect.EffectType.NONE;

        GameObject gameObj = uiManager.CreateButton(layoutButton);

        // 親子関係の再構築.
        if (isRelate == true)
        {
            // UpdateListImpl passes false here and parents the button to scrollRoot itself after
            // creation.
            UIManager.RelateParentChild(scrollRoot, gameObj);
        }

        // 御霊ボタンコンポーネント追加
        //--------------------------------------------------
        // 御霊育成:御霊配置リスト専用処理
        //--------------------------------------------------
        MitamaButton mitamaButton = gameObj.AddComponent<MitamaButton>();
        // The possess list sets up the icon from the unique ID in FORMATION mode. All other list
        // types use ID plus level in DICTIONARY mode.
        if (mitamaListType == Type.POSSESS)
        {
            // 御霊アイコン描画(御霊配置リスト専用処理)
            mitamaButton.SetupButton(mtm.MitamaUniqID,
                                     layer: UILayer.LAYER_LIST,
                                     rect: rect,
                                     atlas: mitamaAtlas,
                                     type: MitamaButton.Type.BUTTON,
                                     listType: MitamaButton.ListType.FORMATION,
                                     isInvalidForce: isInvalidForce);
        }
        else
        {
            int mitamaLevel = mtm.MitamaLevel;
            mitamaButton.SetupButton(mitamaID,
                                     mitamaLevel,
                                     layer: UILayer.LAYER_LIST,
                                     rect: rect,
                                     atlas: mitamaAtlas,
                                     type: MitamaButton.Type.BUTTON,
                                     listType: MitamaButton.ListType.DICTIONARY,
                                     isInvalidForce: isInvalidForce);
        }
        // The button is appended at the end, so the newest button is always the last element.
        // CreateListImpl and UpdateListImpl both depend on this ordering.
        mitamaButtonList.Add(mitamaButton);

        // 御霊ボタンの情報.
        MitamaButtonInfo mitamaButtonInfo = gameObj.AddComponent<MitamaButtonInfo>();
        // Stores the ID, level and unique ID (cast to ulong) on the button object, so click
        // handlers can read which mitama it shows.
        mitamaButtonInfo.Init(
            mitamaID,
            mtm.MitamaLevel,
            (ulong)mtm.MitamaUniqID
        );

        // 御霊リスト内に配置する要素.
        MitamaListItem mitamaListItem = gameObj.AddComponent<MitamaListItem>();
        mitamaListItem.Init(this);
    }

    /// <summary>
    /// 御霊に対するCOST表示生成.
    /// </summary>
    protected void CreateCostLabel(PlayerMitama mitama, int ofsx, int ofsy, int width, int height, bool isRelate = true)
    {
        UIManager uiManager = UIManager.Instance;
        CostLabel costLabel = new CostLabel();

        // COSTバー表示
        int barWidth = width;
        // With width and height of 94, the bar's centre is at layoutRect.x + ofsx + 47 and
        // layoutRect.y + ofsy + 101 (94 - 5 + 12). The bar is as wide as the button.
        int barHeight = 24;
        RECTS16 rectBar = new RECTS16(
            (short)(layoutRect.x + ofsx + width / 2),
            (short)(layoutRect.y + ofsy + height - 5 + barHeight / 2),
            (short)barWidth,
            (short)barHeight
        );
        UILayoutSprite layoutBar = new UILayoutSprite(UILayer.LAYER_LIST, "com_win_cost", rectBar, true);
        var gameObjBar = uiManager.CreateSprite(layoutBar, null, UISprite.Type.Sliced);
        costLabel.costBgSprite = gameObjBar.GetComponent<UISprite>();

        if (isRelate == true)
        {
            UIManager.RelateParentChild(scrollRoot, gameObjBar);
        }

        /*
         * COST表示
         */

        // COSTテキスト.
        int fontSize = 18;
        // The caption is left-pivoted 7 units in from the cell's left edge. The number is
        // right-pivoted at 87 units. Both sit on the bar's vertical centre, so they fill the bar
        // from opposite ends.
        int textOfsX = layoutRect.x + ofsx + 7;
        int textOfsY = layoutRect.y + ofsy + height - 5 + barHeight / 2;
        string costText = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_COST);

        UILayoutLabel layoutText = new UILayoutLabel(UILayer.LAYER_LIST, costText, fontSize, textOfsX, textOfsY);
        layoutText.uiPivot = UIWidget.Pivot.Left;
        GameObject objText = uiManager.CreateLabel(layoutText);

        // 0.7222222 = 26/36
        Vector3 s = objText.transform.localScale;
        // Only the x scale is shrunk, to 26/36 of its value; the height stays unchanged.
        float sx = 0.7222222f;
        objText.transform.localScale = new Vector3(s.x * sx, s.y, s.z);

        costLabel.costLabel = objText.GetComponent<UILabel>();
        costLabel.costLabel.color = UIManager.GetColorFromRGB(255, 255, 217);

        if (isRelate == true)
        {
            UIManager.RelateParentChild(scrollRoot, objText);
        }

        // COST数値.
        textOfsX = layoutRect.x + ofsx + 87;
        textOfsY = layoutRect.y + ofsy + height - 5 + barHeight / 2;
        // The number is fixed when the label is created. The refresh loop in UpdateListImpl
        // rewrites images and info but does not touch this text.
        int cost = mitama.GetCost();
        string costString = cost.ToString();

        UILayoutLabel layoutNumText = new UILayoutLabel(UILayer.LAYER_LIST, costString, fontSize, textOfsX, textOfsY);
        layoutNumText.uiPivot = UIWidget.Pivot.Right;
        GameObject objNumText = uiManager.CreateLabel(layoutNumText);

        // 0.7222222 = 26/36
        Vector3 s1 = objNumText.transform.localScale;
        float sx1 = 0.7222222f;
        objNumText.transform.localScale = new Vector3(s1.x * sx1, s1.y, s1.z);

        costLabel.costNumLabel = objNumText.GetComponent<UILabel>();
        costLabel.costNumLabel.color = UIManager.GetColorFromRGB(255, 255, 217);

        if (isRelate == true)
        {
            UIManager.RelateParentChild(scrollRoot, objNumText);
        }

        // Appending here keeps this list index-aligned with mitamaButtonList.
        mitamaCostLabel.Add(costLabel);
    }

    /// <summary>
    /// 御霊リスト生成.
    /// </summary>
    protected override void CreateListImpl(List<PlayerMitama> mtmList, GameObject targetObj, string funcName, string longTapFunc)
    {
        // スクロールルートオブジェクト作成
        scrollRoot = new GameObject("ScrollRoot");
        // A new root is created on every call and placed under listRootObject at the default
        // scroll position. All buttons and cost widgets are parented to it.
        scrollRoot.transform.parent = listRootObject.transform;
        scrollRoot.transform.localPosition = defaultScrollRootPos;
        scrollRoot.transform.localScale = Vector3.one;

        // 配列を走査して,御霊のボタンを生成
        int ofsx = 0;
        int ofsy = 0;
        // Buttons are 94 square. Cells step 104 across (a 10-unit gap) and 124 down, which leaves
        // room for the 24-high cost bar below each button.
        int buttonWidth = 94;
        int buttonHeight = 94;
        // Counts grid rows, starting at 1. Because the count increases after every fifth item, 10
        // items give 3 rows even though the third row is empty.
        int buttonNumVertically = 1;
        int depth = 0;

        for (int i = 0; i < mtmList.Count; i++)
        {
            RECTS16 rectSmSize = new RECTS16
                (
                    (short)(layoutRect.x + ofsx + buttonWidth / 2),
                    (short)(layoutRect.y + ofsy + buttonHeight / 2),
                    (short)buttonWidth,
                    (short)buttonHeight
                );
            // A mitama not yet registered in the dictionary is drawn in its forced-invalid state.
            CreateMitamaButton(mtmList[i], rectSmSize, targetObj, funcName, longTapFunc, true, !mtmList[i].IsRegisteredDictionary);

            // 最初の配置のDepthを取得
            if (i == 0)
            {
                // Reading index i only yields the button just created if mitamaButtonList was
                // empty before this call. The base depth is taken from that button's still.
                MitamaButton mitamaButtonTmp = mitamaButtonList[i];
                UISprite buttonStill = mitamaButtonTmp.MitamaStill;
                depth = buttonStill.depth;
            }

            CreateCostLabel(mtmList[i], ofsx, ofsy, buttonWidth, buttonHeight);

            ofsx += 104;

            // Wraps after items 4, 9, 14, and so on: x resets and y moves down one row.
            if ((i % 5) == 4)
            {
                ofsx = 0;
                ofsy += 124;
                buttonNumVertically++;
            }
            // Once the row count exceeds listRowNum, the list becomes draggable. This flag is only
            // ever set to true here.
            if (buttonNumVertically > listRowNum)
            {
                isDraggable = true;
            }
        }

        // ソートした順に重ねる.
        for (int i = 0; i < mtmList.Count; i++)
        {
            // Depths are arranged in bands spaced N+1 apart, where N is the item count. For N=3
            // and base d: backs are d..d+2, cost backgrounds d+4..d+6, frames d+8..d+10, icon
            // overlays d+12..d+14, and icons d+16..d+18. Within each band, later items draw over
            // earlier ones.
            int backDepth = depth + i;
            int frameDepth = depth + (mtmList.Count + 1) * 2 + i;
            int iconAddDepth = depth + (mtmList.Count + 1) * 3 + i;
            int iconDepth = depth + (mtmList.Count + 1) * 4 + i;

            MitamaButton mitamaButtonTmp = mitamaButtonList[i];
            mitamaButtonTmp.SetPriority(backDepth, frameDepth, iconAddDepth, iconDepth);

            //COST描画.
            int costBgDepth = depth + mtmList.Count + 1 + i;
            // The cost text shares the icon band, so it draws over the cost background and frame
            // of the same cell.
            int costDepth = depth + (mtmList.Count + 1) * 4 + i;

            mitamaCostLabel[i].costBgSprite.depth = costBgDepth;
            mitamaCostLabel[i].costLabel.depth = costDepth;
            mitamaCostLabel[i].costNumLabel.depth = costDepth;
        }

        // Records how many cells are visible. UpdateListImpl compares this count with the new list
        // length.
        maxMitamaButtonNum = mtmList.Count;
    }

    /// <summary>
    /// 御霊リスト更新
    /// </summary>
    protected override void UpdateListImpl(List<PlayerMitama> mtmList, CreateButtonFunc func = null)
    {
        // Without a creation callback, the list is left exactly as it was: no cells are resized
        // and none are refreshed.
        if (func == null)
        {
            Debug.LogError("CreateButtonFunc is null !!!");
            return;
        }

        // If the count is unchanged, no cells are added or hidden. Only the drag flag and the
        // per-cell refresh below run.
        if (maxMitamaButtonNum == mtmList.Count)
        {
            // 何もせずにリターン
        }  
        else if (maxMitamaButtonNum < mtmList.Count) 
        {
            // 必要な数の御霊ボタンを生成して頭出し
            int mitamaButtonNum = mitamaButtonList.Count;

            // This rect only seeds the new button's creation. Its final position is copied from an
            // existing cell further down.
            int buttonWidth = 94;
            int buttonHeight = 94;
            int ofsx = buttonWidth * (mitamaButtonNum % 5);
            int ofsy = buttonHeight * (mitamaButtonNum / 5);

            int ofsGrid = 104;
            int ofsRow = 124;
            // Requires at least one existing button. New buttons reuse its click target and its
            // click and long-tap function names.
            UIButtonInteract interactComponent = mitamaButtonList[0].gameObject.GetComponent<UIButtonInteract>();
            GameObject interactObj = interactComponent.TargetObject;
            string interactLabel = interactComponent.ClickFunctionName;
            string longTapLabel = interactComponent.LongTapFunctionName;

            // Each pass makes one more cell visible. A new cell is created only when all existing
            // ones are already in use; otherwise a previously hidden cell is re-shown.
            while (maxMitamaButtonNum != mtmList.Count)
            {
                maxMitamaButtonNum++;

                // 新しく御霊ボタンを作成
                if (mitamaButtonList.Count < mtmList.Count)
                {
                    // 位置調整(先に座標を移動したほうが計算しやすい)
                    RECTS16 rectSmSize = new RECTS16
                        (
                            (short)(layoutRect.x + ofsx + buttonWidth / 2),
                            (short)(layoutRect.y + ofsy + buttonHeight / 2),
                            (short)buttonWidth,
                            (short)buttonHeight
                        );
                    // mtmList[0] is placeholder content. The refresh loop at the end replaces
                    // every visible cell's image and info with the correct entry.
                    func(mtmList[0], rectSmSize, interactObj, interactLabel, longTapLabel, false, false);

                    // Unlike the button, the cost widgets use the default isRelate and are
                    // parented to scrollRoot immediately.
                    CreateCostLabel(mtmList[0], ofsx, ofsy, buttonWidth, buttonHeight);

                    // The button just created is the last element, as CreateMitamaButton appends
                    // to the list.
                    MitamaButton mitamaButtonTmp = mitamaButtonList[mitamaButtonList.Count - 1];
                    GameObject gameObj = mitamaButtonTmp.gameObject;
                    UIManager.RelateParentChild(scrollRoot, gameObj);

                    // COSTバー表示.
                    CostLabel costLabel = mitamaCostLabel[mitamaCostLabel.Count - 1];

                    // COSTバー表示更新.
                    int ofsYTmp = (mitamaButtonNum / 5) * 5;
                    // 5の倍数に合わせて挿入しようとしている場合、  
                    // 5個前にずらす.
                    if ((mitamaButtonNum % 5) == 0)
                    {
                        // Index 10 starts a new row, so the source moves back one row: for
                        // mitamaButtonNum 10, the source index is 5.
                        ofsYTmp -= 5;
                    }

                    // The source is the first cell of the row being filled. For mitamaButtonNum 7,
                    // the source is index 5.
                    MitamaButton srcMtmButton = mitamaButtonList[ofsYTmp];
                    CostLabel srcCostLabel = mitamaCostLabel[ofsYTmp];

                    // 5の倍数に合わせて挿入しようとしている場合、  
                    // 縦移動のみする.
                    if ((mitamaButtonNum % 5) == 0)
                    {   
                        // For a new row, the cell copies its source's x and z and moves down by
                        // ImageToScreenRatio times 124, which is one row pitch in screen units.
                        float ofsGridPosYTmp = srcMtmButton.gameObject.transform.localPosition.y - UIManager.Instance.ImageToScreenRatio * ofsRow;
                        float ofsGridPosZTmp = srcMtmButton.gameObject.transform.localPosition.z;
                        float ofsGridPosXTmp = srcMtmButton.gameObject.transform.localPosition.x;
                        gameObj.transform.localPosition = new Vector3(ofsGridPosXTmp, ofsGridPosYTmp, ofsGridPosZTmp);

                        // COSTバー表示更新(背景).
                        ofsGridPosYTmp = srcCostLabel.costBgSprite.gameObject.transform.localPosition.y - UIManager.Instance.ImageToScreenRatio * ofsRow;
                        ofsGridPosZTmp = srcCostLabel.costBgSprite.gameObject.transform.localPosition.z;
                        ofsGridPosXTmp = srcCostLabel.costBgSprite.gameObject.transform.localPosition.x;
                        costLabel.costBgSprite.gameObject.transform.localPosition = new Vector3(ofsGridPosXTmp, ofsGridPosYTmp, ofsGridPosZTmp);

                        // COSTバー表示更新(テキスト).
                        ofsGridPosYTmp = srcCostLabel.costLabel.gameObject.transform.localPosition.y - UIManager.Instance.ImageToScreenRatio * ofsRow;
                        ofsGridPosZTmp = srcCostLabel.costLabel.gameObject.transform.localPosition.z;
                        ofsGridPosXTmp = srcCostLabel.costLabel.gameObject.transform.localPosition.x;
                        costLabel.costLabel.gameObject.transform.localPosition = new Vector3(ofsGridPosXTmp, ofsGridPosYTmp, ofsGridPosZTmp);

                        // COSTバー表示更新(数値).
                        ofsGridPosYTmp = srcCostLabel.costNumLabel.gameObject.transform.localPosition.y - UIManager.Instance.ImageToScreenRatio * ofsRow;
                        ofsGridPosZTmp = srcCostLabel.costNumLabel.gameObject.transform.localPosition.z;
                        ofsGridPosXTmp = srcCostLabel.costNumLabel.gameObject.transform.localPosition.x;
                        costLabel.costNumLabel.gameObject.transform.localPosition = new Vector3(ofsGridPosXTmp, ofsGridPosYTmp, ofsGridPosZTmp);
                    }
                    else
                    {
                        // Within a row, the cell moves right from the row's first cell by
                        // ImageToScreenRatio × 104 × column. For mitamaButtonNum 7, that is 208
                        // layout units.
                        float ofsGridPosYTmp = srcMtmButton.gameObject.transform.localPosition.y;
                        float ofsGridPosZTmp = srcMtmButton.gameObject.transform.localPosition.z;
                        float ofsGridPosXTmp = srcMtmButton.gameObject.transform.localPosition.x + UIManager.Instance.ImageToScreenRatio * (ofsGrid * (mitamaButtonNum % 5));
                        gameObj.transform.localPosition = new Vector3(ofsGridPosXTmp, ofsGridPosYTmp, ofsGridPosZTmp);

                        // COSTバー表示更新(背景).
                        ofsGridPosYTmp = srcCostLabel.costBgSprite.gameObject.transform.localPosition.y;
                        ofsGridPosZTmp = srcCostLabel.costBgSprite.gameObject.transform.localPosition.z;
                        ofsGridPosXTmp = srcCostLabel.costBgSprite.gameObject.transform.localPosition.x + UIManager.Instance.ImageToScreenRatio * (ofsGrid * (mitamaButtonNum % 5));
                        costLabel.costBgSprite.gameObject.transform.localPosition = new Vector3(ofsGridPosXTmp, ofsGridPosYTmp, ofsGridPosZTmp);

                        // COSTバー表示更新(テキスト).
                        ofsGridPosYTmp = srcCostLabel.costLabel.gameObject.transform.localPosition.y;
                        ofsGridPosZTmp = srcCostLabel.costLabel.gameObject.transform.localPosition.z;
                        ofsGridPosXTmp = srcCostLabel.costLabel.gameObject.transform.localPosition.x + UIManager.Instance.ImageToScreenRatio * (ofsGrid * (mitamaButtonNum % 5));
                        costLabel.costLabel.gameObject.transform.localPosition = new Vector3(ofsGridPosXTmp, ofsGridPosYTmp, ofsGridPosZTmp);

                        // COSTバー表示更新(数値).
                        ofsGridPosYTmp = srcCostLabel.costNumLabel.gameObject.transform.localPosition.y;
                        ofsGridPosZTmp = srcCostLabel.costNumLabel.gameObject.transform.localPosition.z;
                        ofsGridPosXTmp = srcCostLabel.costNumLabel.gameObject.transform.localPosition.x + UIManager.Instance.ImageToScreenRatio * (ofsGrid * (mitamaButtonNum % 5));
                        costLabel.costNumLabel.gameObject.transform.localPosition = new Vector3(ofsGridPosXTmp, ofsGridPosYTmp, ofsGridPosZTmp);
                    }


                    ofsx += 104;

                    if ((mitamaButtonNum % 5) == 4)
                    {
                        ofsx = 0;
                        ofsy += 104;
                    }

                    // This counter always holds the index of the next button to be created, so
                    // each later pass places its cell one slot further on.
                    mitamaButtonNum++;
                }

                // 非表示にしていたボタンとCOST表示を再表示.
                mitamaButtonList[maxMitamaButtonNum - 1].gameObject.SetActive(true);
                // The index is the cell just counted in. Newly created cells are already active,
                // so this matters mainly for cells hidden by an earlier shrink.
                mitamaCostLabel[maxMitamaButtonNum - 1].costBgSprite.gameObject.SetActive(true);
                mitamaCostLabel[maxMitamaButtonNum - 1].costLabel.gameObject.SetActive(true);
                mitamaCostLabel[maxMitamaButtonNum - 1].costNumLabel.gameObject.SetActive(true);
            }

            // 御霊ボタンのdepthを更新.
            int depth = mitamaButtonList[0].MitamaStill.depth;
            // Depths are reassigned for the whole list because the band spacing (N+1) changes with
            // the item count. The same formula as CreateListImpl is used, with the base taken from
            // the first button's still.
            for (int i = 0; i < mtmList.Count; i++)
            {
                int backDepth = depth + i;
                int frameDepth = depth + (mtmList.Count + 1) * 2 + i;
                int iconAddDepth = depth + (mtmList.Count + 1) * 3 + i;
                int iconDepth = depth + (mtmList.Count + 1) * 4 + i;

                MitamaButton mitamaButtonTmp = mitamaButtonList[i];
                mitamaButtonTmp.SetPriority(backDepth, frameDepth, iconAddDepth, iconDepth);

                //COST描画.
                int costBgDepth = depth + mtmList.Count + 1 + i;
                int costDepth = depth + (mtmList.Count + 1) * 4 + i;

                mitamaCostLabel[i].costBgSprite.depth = costBgDepth;
                mitamaCostLabel[i].costLabel.depth = costDepth;
                mitamaCostLabel[i].costNumLabel.depth = costDepth;
            }
        }
        else
        {
            // 余分なオブジェクトを消去
            while (maxMitamaButtonNum != mtmList.Count)
            {
                // Excess buttons are deactivated, not destroyed, so the list keeps its size and
                // can be reused on a later grow. Cost labels are deactivated the same way.
                mitamaButtonList[maxMitamaButtonNum - 1].gameObject.SetActive(false);
                mitamaCostLabel[maxMitamaButtonNum - 1].costBgSprite.gameObject.SetActive(false);
                mitamaCostLabel[maxMitamaButtonNum - 1].costLabel.gameObject.SetActive(false);
                mitamaCostLabel[maxMitamaButtonNum - 1].costNumLabel.gameObject.SetActive(false);

                // The loop stops when the visible count matches the list length. An empty list
                // hides every cell.
                maxMitamaButtonNum--;
            }
        }

        // スクロールの可否が変わったかを確認.
        int horizontalNum = (mtmList.Count / 5) + 1;
        // This recomputes the row count the same way CreateListImpl counts it: 9 items give 2 rows
        // and 10 items give 3. Unlike the create path, it can also turn dragging off.
        isDraggable = (horizontalNum > listRowNum);

        // 御霊ボタンを更新.
        for (int i = 0; i < maxMitamaButtonNum; i++)
        {
            // Visible cells are refreshed in list order, so cell i always shows mtmList[i] after
            // sorting or filtering. Hidden cells beyond the visible count are left as they are.
            MitamaButton mitamaButtonTmp = mitamaButtonList[i];
            PlayerMitama mtmTmp = mtmList[i];

            //--------------------------------------------------
            // 御霊育成:御霊配置リスト専用処理
            //--------------------------------------------------
            if (mitamaListType == Type.POSSESS)
            {
                // 御霊ボタンを更新(御霊配置リスト専用処理)
                mitamaButtonTmp.UpdateStill(mtmTmp.MitamaUniqID, MitamaButton.ListType.FORMATION);
            }
            else
            {
                // In dictionary mode, an unregistered mitama is shown in its invalid state,
                // matching the flag used at creation.
                mitamaButtonTmp.UpdateStill(mtmTmp.MitamaID, mtmTmp.MitamaLevel, MitamaButton.ListType.DICTIONARY, !mtmTmp.IsRegisteredDictionary);
            }

            // ボタン側に持たせた情報も更新.
            MitamaButtonInfo MitamaButtonInfoTmp = mitamaButtonTmp.gameObject.GetComponent<MitamaButtonInfo>();
            // Info is re-initialised so that clicks on a reused cell report the mitama it now
            // shows, not the one it was created for.
            MitamaButtonInfoTmp.Init(
                mtmTmp.MitamaID,
                mtmTmp.MitamaLevel,
                (ulong)mtmTmp.MitamaUniqID
            );
        }

        // ソートした順に重ねる.
        AdjustTopFit();
    }
}

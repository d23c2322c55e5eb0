/*
 * Scrolls a looping list by one grid cell per drag: the drag moves this object's local position
 * and the UIPanel clip center, then moves one item from one end of the list to the other. Press
 * arms dragging, and Drag picks the plus or minus direction. ScrollPlus or ScrollMinus records the
 * start and end values and picks the finish callback. Update then advances factor over duration,
 * calls Sample each frame, and runs the callback at the end. Until Init supplies a grid, scroll
 * requests return false. While a tween runs, isRequestMove blocks new scrolls and UIManager event
 * notification is off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 旧UILoopListクラスに代わる、新しいLoop型のリストインターフェースです。
/// 【制約】
/// ・ 与えられたLoop要素数よりも、表示領域の利用サイズが小さいこと
/// ・素材は1枚絵で半透明素材を使用
/// </summary>
public class UILoopList : MonoBehaviour
{
    private delegate void FinishAnimeCallback();            /**< アニメーション終了時のコールバック */
	#region 変数
	private UIGrid uiGrid = null;
    private List<GameObject> listItem = new List<GameObject>();     /**< リスト要素 */
	private GameObject moveRootObject;					    /**< スクロール対象のRootオブジェクト　*/
    /// <summary>
    /// Stays INVALID_DIRECTION until Init; the scroll code treats any value other than HORIZONTAL
    /// as vertical.
    /// </summary>
    private UIDirection listDirection = UIDirection.INVALID_DIRECTION;
    private bool isRequestMove = false;                     /**< スクロールアニメ中かどうか */
    private UIPanel uiPanel = null;

    /// <summary>
    /// Reset to 0 for each scroll and raised by deltaTime / duration each frame; the tween ends on
    /// the first frame it exceeds 1.
    /// </summary>
    private float factor = 0;                               /**< アニメーション切り替わりの補正係数 */
    private Vector3 fromPos = Vector3.one;                  /**< 移動前の座標 */
    private Vector3 toPos = Vector3.one;                    /**< 移動後の座標 */
    /// <summary>
    /// Uses the same units as RealTime.deltaTime. With 0.05 per frame, factor reaches 1.0 after
    /// four frames, so the tween ends on the fifth at 1.25.
    /// </summary>
    private float duration = 0.2f;                          /**< 移動にかかる時間 */

    /// <summary>
    /// Only the x and y of the panel clip region are tweened; Sample keeps z and w as they were.
    /// </summary>
    private Vector2 fromClipRange = Vector2.zero;               /**< 移動前のクリッピング範囲 */
    private Vector2 toClipRange = Vector2.zero;                 /**< 移動後のクリッピング範囲 */
    private bool isDraggable = false;
    private FinishAnimeCallback callbackFunc;               /**< アニメーション終了時のコールバック関数 */
	#endregion

	#region パブリック メソッド
	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="grid">画面要素の等間隔アラインメント調整コンポーネント</param>
	/// <param name="dir">リストのスクロール方向</param>
    /// <param name="panel">クリッピング調整用のUIPanel</param>
	/// <param name="bounds">当コンポーネントで扱うリスト要素の内側矩形情報</param>
	public void Init(UIGrid grid, UIDirection dir, UIPanel panel, Bounds bounds)
	{
		moveRootObject = this.gameObject;

        uiGrid = grid;
        listDirection = dir;
        isRequestMove = false;
        uiPanel = panel;
	}
		
	/***
	 * @fn	
	 * リスト要素を加える
	 * @param [in] obj 要素のGameObject
	 * @return なし
	 ***/
	public void AddItem(GameObject obj)
	{
        // Index 0 must be the first cell on screen and the last index the last cell, because the
        // finish callbacks place recycled items relative to the ends.
        listItem.Add(obj);
	}

    /***
	 * @fn	
	 * Updateを置き換えたスクロール処理
	 * @return なし
	 ***/
    void Update()
    {
		float time = RealTime.deltaTime;
        if (isRequestMove)
        {
            factor += time / duration;
            Sample(factor, false);

            if (factor > 1)
            {

                FinishAnimeCommon();
                // Every scroll sets callbackFunc, so this runs at the end of each tween. The
                // Sample call above may have passed the target with factor above 1, and Sample(1,
                // true) sets the exact end values before the items are moved.
                if (callbackFunc != null)
                {
                    Sample(1f, true);
                    callbackFunc();
                }
            }
        }
    }

    /***
	 * @fn	
	 * tweenを切り替わりの係数から、アニメーションの内挿値を算出する
	 * @param [in] factor 切り替わりの係数
	 * @param [in] isFinish 中途ではなく、終了か
	 * @return なし
	 ***/
    private void Sample(float factor, bool isFinish)
    {
        Transform trans = moveRootObject.transform;
        // Copies the current region so that z and w survive the reassignments below.
        Vector4 clip = new Vector4(uiPanel.baseClipRegion.x, uiPanel.baseClipRegion.y, uiPanel.baseClipRegion.z, uiPanel.baseClipRegion.w);
        if (isFinish)
        {
            trans.localPosition = toPos;
            uiPanel.baseClipRegion = new Vector4(toClipRange.x, toClipRange.y, clip.z, clip.w);
        }
        else
        {
            // Linear blend, for example fromPos.x 0, toPos.x 100 and factor 0.25 give x 25; the
            // clip center uses the same weights.
            trans.localPosition = fromPos * (1 - factor) + toPos * factor;
            Vector2 tmpClip = fromClipRange * (1 - factor) + toClipRange * factor;
            uiPanel.baseClipRegion = new Vector4(tmpClip.x, tmpClip.y, clip.z, clip.w);
        }
    }

    /***
	 * @fn	
	 * アニメーション内挿値のリセット
	 * @return なし
	 ***/
    private void ResetAnimeValue()
    {
        isRequestMove = true;
        // Stays off until FinishAnimeCommon turns it back on when the tween ends.
        UIManager.SetEventNotification(false);
        factor = 0;
    }

    /***
	 * @fn	
	 * 共通のアニメーションステートの終了処理
	 * @return なし
	 ***/
    private void FinishAnimeCommon()
    {
        isRequestMove = false;
        UIManager.SetEventNotification(true);
    }

    /***
	 * @fn	
	 * 加算方向にスクロールします。
	 * @return スクロールを開始したか
	 ***/
    private bool ScrollPlus()
    {
        // Returns false while a tween runs, so a stream of drag deltas starts at most one scroll
        // at a time.
        if (uiGrid == null || isRequestMove)
        {
            return false;
        }


        ResetAnimeValue();
        Vector3 tmpVec = moveRootObject.transform.localPosition;
        fromPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
        toPos = listDirection == UIDirection.HORIZONTAL ?
            new Vector3(fromPos.x + uiGrid.cellWidth, fromPos.y, fromPos.z) :
            new Vector3(fromPos.x, fromPos.y + uiGrid.cellHeight, fromPos.z);
        fromClipRange = new Vector2(uiPanel.baseClipRegion.x, uiPanel.baseClipRegion.y);
        toClipRange = listDirection == UIDirection.HORIZONTAL ?
            new Vector2(fromClipRange.x + uiGrid.cellWidth, fromClipRange.y) :
            new Vector2(fromClipRange.x, fromClipRange.y - uiGrid.cellHeight);

        // Update reads this once factor passes 1.
        callbackFunc = FinishPlusAnime;
        return true;
    }

    /***
	 * @fn	
	 * 減算方向にスクロールします。
	 * @return スクロールを開始したか
	 ***/
    private bool ScrollMinus()
    {
        if (uiGrid == null || isRequestMove)
        {
            return false;
        }
        ResetAnimeValue();

        Vector3 tmpVec = moveRootObject.transform.localPosition;
        fromPos = new Vector3(tmpVec.x, tmpVec.y, tmpVec.z);
        toPos = listDirection == UIDirection.HORIZONTAL ?
            new Vector3(fromPos.x - uiGrid.cellWidth, fromPos.y, fromPos.z) :
            new Vector3(fromPos.x, fromPos.y - uiGrid.cellHeight, fromPos.z);
        fromClipRange = new Vector2(uiPanel.baseClipRegion.x, uiPanel.baseClipRegion.y);
        toClipRange = listDirection == UIDirection.HORIZONTAL ?
            new Vector2(fromClipRange.x - uiGrid.cellWidth, fromClipRange.y) :
            new Vector2(fromClipRange.x, fromClipRange.y + uiGrid.cellHeight);
        callbackFunc = FinishMinusAnime;

		return true;
    }

    /***
	 * @fn	
	 * 加算方向にスクロールアニメが終わった後に呼ばれるコールバック
	 * @return なし
	 ***/
    private void FinishPlusAnime()
    {
        // Moves index 0 to the end and places it one cell beyond the item that was last. For
        // example, with horizontal items at x 0, 100, 200 and cellWidth 100, the order becomes 1,
        // 2, 0 and item 0 moves to x 300. Vertically it goes one cellHeight lower. An empty list
        // throws on this index.
        GameObject lastObj = listItem[0];
        GameObject firstObj = listItem[listItem.Count - 1];

        listItem.RemoveAt(0);
        listItem.Add(lastObj);
        Vector3 lastPos = firstObj.transform.localPosition;
        lastObj.transform.localPosition = listDirection == UIDirection.HORIZONTAL ?
            new Vector3(lastPos.x + uiGrid.cellWidth, lastPos.y, lastPos.z) :
            new Vector3(lastPos.x, lastPos.y - uiGrid.cellHeight, lastPos.z);

        Debug.Log("Call finish Plus Anime");
    }

    /***
	 * @fn	
	 * 減算方向にスクロールアニメが終わった後に呼ばれるコールバック
	 * @return なし
	 ***/
    private void FinishMinusAnime()
    {
        // Mirrors FinishPlusAnime: the last item moves to index 0, one cell before the old first
        // item. With x 0, 100, 200 and cellWidth 100, it lands at x -100.
        GameObject firstObj = listItem[0];
        GameObject lastObj = listItem[listItem.Count - 1];

        listItem.RemoveAt(listItem.Count - 1);
        listItem.Insert(0, lastObj);
        Vector3 firstPos = firstObj.transform.localPosition;
        lastObj.transform.localPosition = listDirection == UIDirection.HORIZONTAL ?
            new Vector3(firstPos.x - uiGrid.cellWidth, firstPos.y, firstPos.z) :
            new Vector3(firstPos.x, firstPos.y + uiGrid.cellHeight, firstPos.z);

        Debug.Log("Call finish Minus Anime");
    }
    #endregion


    #region UIイベント

    /***
	 * @fn	
	 * ドラッグされているか判定する
	 *		- Draggable Panelはコリダーを使用するため、コライダーの設定と、UIManager.csで操作する
	 *		- ドラッグされている間UIManager.csでメッセージを定期受信する
	 * @return なし
	 ***/
    public void Press(bool isPress)
    {
        // A release (false) leaves isDraggable as it was.
        if (isPress)
        {
            isDraggable = true;
        }
    }

    /***
	 * @fn	
	 * 詳しくは、Press関数付近の説明を参照してください。
	 * ドラッグ方向を判定して、処理を行う。
	 * @return なし
	 ***/
    public void Drag(Vector2 delta)
    {
        if (isDraggable)
        {
            // The delta along the list's scroll axis picks the direction. Zero counts as the minus
            // direction.
            float axisDelta = listDirection == UIDirection.HORIZONTAL ? delta.x : delta.y;
            if (axisDelta > 0)
            {
                ScrollPlus();
            }
            else
            {
                ScrollMinus();
            }
        }
    }
    #endregion

}

/*
 * Turns an NGUI scroll view into a pager that moves one item per flick. Drag only records that a
 * drag began. On release, Press compares the release position with the press position; if a drag
 * began over a UIDragScrollView, ScrollPage picks a direction. GetNextGameObject finds the
 * centered item in the list and returns its neighbour, which is centered before the callback
 * fires.
 */
using UnityEngine;
using System.Collections.Generic;

// スクロール可能なビューの拡張クラス
public class UIScrollPagerView : UIScrollView {

	public delegate void FlickCallbackFunc();

	/// <summary>
	/// CenterOn moves between pages and centeredObject marks the current one; when this is null,
	/// paging never happens.
	/// </summary>
	protected UICenterOnChild centerlizeScript;

	private FlickCallbackFunc flickCallbackFunc;

	private Vector2 dragStartPos = Vector2.zero;

	private List<GameObject> listItem = new List<GameObject>();

	public void Init(List<GameObject> items, UICenterOnChild center, FlickCallbackFunc func)
	{
		this.listItem = items;
		this.centerlizeScript = center;
		this.flickCallbackFunc = func;
	}

	// ドラッグ処理
	public override void Drag()
	{
		// This override applies no content movement. It only claims the touch and marks the drag
		// as started, so pages change only on release.
		if (enabled && NGUITools.GetActive(gameObject) && mShouldMove)
		{
			if (mDragID == -10) mDragID = UICamera.currentTouchID;

			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

			// ドラッグ開始
			if (!mDragStarted)
			{
				mDragStarted = true;
				mDragStartOffset = UICamera.currentTouch.totalDelta;
			}
		}
	}

	// 押されたとき/離したとき
	public override void Press (bool pressed)
	{
		// These flags are reset before the enabled check, so a drag from a previous gesture cannot
		// trigger paging on this release.
		if (pressed) {
			mDragStarted = false;
			mDragStartOffset = Vector2.zero;
		}

		if (enabled && NGUITools.GetActive(gameObject))
		{
			if (!pressed && mDragID == UICamera.currentTouchID) mDragID = -10;

			mCalculatedBounds = false;
			mShouldMove = shouldMove;
			if (!mShouldMove) return;
			mPressed = pressed;

			// 押されたとき
			if (pressed)
			{
				dragStartPos = UICamera.currentTouch.pos;

				mMomentum = Vector3.zero;
				mScroll = 0f;
				DisableSpring();

				mLastPos = UICamera.lastHit.point;
				mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos);

				// 位置を整数に丸める
				Vector2 co = mPanel.clipOffset;
				co.x = Mathf.Round(co.x);
				co.y = Mathf.Round(co.y);
				mPanel.clipOffset = co;

				Vector3 lp = mTrans.localPosition;
				lp.x = Mathf.Round(lp.x);
				lp.y = Mathf.Round(lp.y);
				mTrans.localPosition = lp;
			}
			else // 離されたとき
			{
				if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None && dragEffect == DragEffect.MomentumAndSpring)
					RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);

				// ドラッグ終了
				if (onDragFinished != null)
					onDragFinished();

				// ドラッグ中のページめくり判定
				if (mDragStarted && IsDragObject()) {
					this.ScrollPage(UICamera.currentTouch.pos);
				}
			}
		}
	}

	// ドラッグ関連の判定
	private bool IsDragObject()
	{
		GameObject obj = UICamera.currentTouch.last;
		bool ret = false;
		if( obj != null )
		{
			
			UIDragScrollView[] drag_script = obj.GetComponentsInChildren<UIDragScrollView>();
			if( drag_script.Length > 0 )
			{
				ret = true;
			}
		}
		return ret;
	}

	// ドラッグ判定処理
	private void ScrollPage(Vector2 nowPos)
	{

		// Example: press at (100, 200) and release at (40, 205) give (-60, 5); with Horizontal
		// movement this calls ScrollHorizontal(false), moving to the next index.
		Vector2 diffDragPos = nowPos - this.dragStartPos;

		if (diffDragPos.magnitude < 0.001f)
			return;

		switch (movement)
		{
			case Movement.Horizontal:
				if (diffDragPos.x != 0)
					this.ScrollHorizontal((diffDragPos.x > 0 ));
				break;
			case Movement.Vertical:
				if (diffDragPos.y != 0)
					this.ScrollVertical((diffDragPos.y > 0 ));
				break;
			case Movement.Unrestricted:
				break;
			case Movement.Custom:
				// Pages along the dominant axis of customMovement; a zero component on that axis
				// counts as negative.
				if (Mathf.Abs(customMovement.x) > Mathf.Abs(customMovement.y))
					this.ScrollHorizontal((diffDragPos.x > 0));
				else
					this.ScrollVertical((diffDragPos.y > 0));
				break;
		}

	}

	private bool ScrollHorizontal(bool isToPlus)
	{
		GameObject nextItem = GetNextGameObject(isToPlus);
		if( nextItem != null )
		{
			this.centerlizeScript.CenterOn(nextItem.transform);
			if (this.flickCallbackFunc != null)
			{
				this.flickCallbackFunc();
			}
		}
		
		return true;
	}
	
	
	private bool ScrollVertical(bool isToPlus)
	{
		GameObject nextItem = GetNextGameObject(isToPlus);
		if( nextItem != null )
		{
			this.centerlizeScript.CenterOn(nextItem.transform);
			if (this.flickCallbackFunc != null)
			{
				this.flickCallbackFunc();
			}
		}
		
		return true;
	}

	private GameObject GetNextGameObject(bool isPlus)
	{
		int centerIdx = -1;
		for (int i = 0; i < listItem.Count; i++) {
			// Items are matched through their parent, so the centered object must be an item's
			// parent; no match leaves -1 and the method returns null.
			if (this.centerlizeScript != null && this.centerlizeScript.centeredObject == listItem[i].transform.parent.gameObject) {
 				centerIdx = i;
 				break;
			}
		}

		GameObject ret = null;
		
		if (centerIdx >= 0) {
 			// Positive moves to the previous index and negative to the next. With 5 items centered
 			// on 2, positive gives 1 and negative gives 3; positive on 0 or negative on 4 gives
 			// null.
 			if (centerIdx == 0 && isPlus) {
 				;
			}
 			else if (centerIdx == listItem.Count - 1 && !isPlus) {
 				;
			}
 			else {
 				ret = (isPlus) ? listItem[centerIdx-1].transform.parent.gameObject : listItem[centerIdx+1].transform.parent.gameObject;
			}
		}
		return ret;
	}

}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スクロールリスト
/// Put by UIManager.CreateScrollList on the ScrollList part, whose children are
/// "ListView/ScrollView" (the clipped UIPanel with its UIScrollView, holding "UIGrid") and
/// "scrollbar". The screen builds its rows where they should first show, hands them over with
/// AddItem, then calls DispStart (shown in place) or BuildList (built beside the screen, to come
/// in with SlideIn). Either one moves the rows under the scroll view's grid, keeping their
/// positions, and makes every collider in them drag the list.
/// </summary>
public class UIScrollList : MonoBehaviour
{
	/// <summary>
	/// スライドアニメ終了時のコールバック
	/// </summary>
	public delegate void SlideAnimeFinishCallback();

	private const float SlideDuration = 0.25f;		// スライド時間

	private List<GameObject>		listItem = new List<GameObject>();		// リスト要素
	private UIScrollView			scrollView = null;
	private Transform				content = null;							// 要素の親
	private UIScrollBar				scrollBar = null;
	private Vector3					defaultPos = Vector3.zero;				// 表示位置
	private bool					isBuild = false;
	private bool					isAnimating = false;
	private bool					isSlideOut = false;
	private SlideAnimeFinishCallback finishCallback = null;

	/// <summary>
	/// 初期化 (UIManager, once the part is laid out): finds the scroll view and its grid, and keeps
	/// the scroll bar that the layout shows.
	/// </summary>
	public void Init(UILayoutScrollList lyt)
	{
		scrollView = transform.FindChild("ListView").FindChild("ScrollView").GetComponent<UIScrollView>();
		content = scrollView.transform.FindChild("UIGrid");
		if (lyt.IsDispScrollBar)
		{
			scrollBar = transform.FindChild("scrollbar").GetComponent<UIScrollBar>();
		}
	}

	/// <summary>
	/// 要素の追加
	/// </summary>
	public void AddItem(GameObject item)
	{
		listItem.Add(item);
	}

	/// <summary>
	/// 要素追加後に呼ぶ: builds the list and shows it in place.
	/// </summary>
	public void DispStart()
	{
		Build();
		isSlideOut = false;
		transform.localPosition = defaultPos;
	}

	/// <summary>
	/// 要素追加後に呼ぶ: builds the list slid out beside the screen; SlideIn brings it in.
	/// </summary>
	public void BuildList()
	{
		Build();
		isSlideOut = true;
		transform.localPosition = GetSlideOutPos();
	}

	/// <summary>
	/// 要素の破棄
	/// </summary>
	public void Clear()
	{
		foreach (GameObject item in listItem)
		{
			if (item != null)
			{
				Destroy(item);
			}
		}
		listItem.Clear();
	}

	/// <summary>
	/// ドラッグの有効/無効
	/// </summary>
	public void SetDragEnabled(bool isEnable)
	{
		scrollView.enabled = isEnable;
	}

	/// <summary>
	/// 画面内へスライド. Ignored while animating or when already in.
	/// </summary>
	public void SlideIn(SlideAnimeFinishCallback func = null)
	{
		if (!isAnimating && isSlideOut)
		{
			StartSlide(defaultPos, "FinishSlideInAnime", func);
		}
	}

	/// <summary>
	/// 画面外へスライド. Ignored while animating or when already out.
	/// </summary>
	public void SlideOut(SlideAnimeFinishCallback func = null)
	{
		if (!isAnimating && !isSlideOut)
		{
			StartSlide(GetSlideOutPos(), "FinishSlideOutAnime", func);
		}
	}

	private void Build()
	{
		// The first build takes the place UIManager and the screen gave the list.
		if (!isBuild)
		{
			isBuild = true;
			defaultPos = transform.localPosition;
		}

		foreach (GameObject item in listItem)
		{
			if (item == null)
			{
				continue;
			}
			item.transform.parent = content;
			foreach (Collider col in item.GetComponentsInChildren<Collider>(true))
			{
				UIDragScrollView drag = col.gameObject.GetComponent<UIDragScrollView>();
				if (drag == null)
				{
					drag = col.gameObject.AddComponent<UIDragScrollView>();
				}
				drag.scrollView = scrollView;
			}
		}

		if (scrollBar != null)
		{
			if (scrollView.movement == UIScrollView.Movement.Horizontal)
			{
				scrollView.horizontalScrollBar = scrollBar;
			}
			else
			{
				scrollView.verticalScrollBar = scrollBar;
			}
		}
		scrollView.ResetPosition();
	}

	// Two image widths to the right, as MitamaList slides its list.
	private Vector3 GetSlideOutPos()
	{
		Vector3 pos = UIManager.ScreenToWorldPoint(UIManager.Instance.ImageWidth * 2, 0);
		return new Vector3(pos.x, defaultPos.y, defaultPos.z);
	}

	private void StartSlide(Vector3 targetPos, string finishFunc, SlideAnimeFinishCallback func)
	{
		finishCallback = func;
		isAnimating = true;
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, SlideDuration, targetPos, (MonoBehaviour)this, finishFunc);
		UIAnimeManager.Instance.RequestAnime(gameObject, param);
	}

	private void FinishSlideInAnime()
	{
		isSlideOut = false;
		FinishSlide();
	}

	private void FinishSlideOutAnime()
	{
		isSlideOut = true;
		FinishSlide();
	}

	private void FinishSlide()
	{
		isAnimating = false;
		// Cleared before the call, so one request fires it once.
		SlideAnimeFinishCallback func = finishCallback;
		finishCallback = null;
		if (func != null)
		{
			func();
		}
	}
}

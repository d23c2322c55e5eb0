using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ページ送りのスクロールリスト
/// Put by UIManager.CreateScrollPager on the ScrollList part. The screen builds each page where
/// it first shows (page n usually n screen widths to the right) and hands it over with AddItem;
/// DispStart wraps every page in a holder under "ListView/ScrollView/UIGrid", where a
/// UICenterOnChild keeps one holder centred and the UIScrollPagerView on ScrollView flips to the
/// next or previous one on a drag. Every collider in a page, however deep, drags the pager.
/// </summary>
public class UIScrollPager : MonoBehaviour
{
	private UILayoutScrollList	listLayout = null;						// 配置情報
	private List<GameObject>	listItem = new List<GameObject>();		// ページ
	private List<GameObject>	listHolder = new List<GameObject>();	// ページの親(センタリング対象)
	private UIScrollPagerView	pagerView = null;
	private UICenterOnChild		centerOnChild = null;

	/// <summary>
	/// 初期化 (UIManager): the direction the pages run.
	/// </summary>
	public void Init(UILayoutScrollList lyt)
	{
		listLayout = lyt;
	}

	/// <summary>
	/// ページの追加
	/// </summary>
	public void AddItem(GameObject item)
	{
		listItem.Add(item);
	}

	/// <summary>
	/// ページ追加後に呼ぶ: builds the pager and centres the first page. Calling it again takes in
	/// the pages added since and keeps the centred one.
	/// </summary>
	public void DispStart()
	{
		if (!SetupView())
		{
			return;
		}

		for (int i = listHolder.Count; i < listItem.Count; ++i)
		{
			GameObject item = listItem[i];
			GameObject holder = new GameObject("Page" + i);
			holder.transform.parent = centerOnChild.transform;
			holder.transform.position = item.transform.position;
			holder.transform.localScale = Vector3.one;
			item.transform.parent = holder.transform;
			listHolder.Add(holder);

			foreach (Collider col in item.GetComponentsInChildren<Collider>(true))
			{
				UIDragScrollView drag = col.gameObject.GetComponent<UIDragScrollView>();
				if (drag == null)
				{
					drag = col.gameObject.AddComponent<UIDragScrollView>();
				}
				drag.scrollView = pagerView;
			}
		}

		pagerView.Init(listItem, centerOnChild, null);
		if (centerOnChild.centeredObject == null && listHolder.Count > 0)
		{
			Recenter(0);
		}
	}

	/// <summary>
	/// 指定ページを中央へ. An index outside the pages is ignored.
	/// </summary>
	public void Recenter(int index)
	{
		if (centerOnChild != null && 0 <= index && index < listHolder.Count)
		{
			centerOnChild.CenterOn(listHolder[index].transform);
		}
	}

	/// <summary>
	/// 中央のページ(の親). Null before DispStart.
	/// </summary>
	public GameObject GetCenterObject()
	{
		return (centerOnChild != null) ? centerOnChild.centeredObject : null;
	}

	/// <summary>
	/// 離した後の慣性の強さ
	/// </summary>
	public void SetMomentumAmount(float amount)
	{
		if (SetupView())
		{
			pagerView.momentumAmount = amount;
		}
	}

	public bool isDragging()
	{
		return pagerView != null && pagerView.isDragging;
	}

	/// <summary>
	/// ドラッグの有効/無効
	/// </summary>
	public void SetDragEnabled(bool isEnable)
	{
		if (SetupView())
		{
			pagerView.enabled = isEnable;
		}
	}

	/// <summary>
	/// Finds the part's scroll view and grid, adding the UIScrollPagerView (a plain UIScrollView
	/// there is switched off for it), the grid and its UICenterOnChild where the part lacks them.
	/// </summary>
	private bool SetupView()
	{
		if (pagerView != null)
		{
			return true;
		}

		Transform listView = transform.FindChild("ListView");
		Transform view = (listView != null) ? listView.FindChild("ScrollView") : null;
		if (view == null)
		{
			Debug.LogError("UIScrollPager : ListView/ScrollView not found");
			return false;
		}

		UIScrollView scrollView = view.GetComponent<UIScrollView>();
		pagerView = scrollView as UIScrollPagerView;
		if (pagerView == null)
		{
			pagerView = view.gameObject.AddComponent<UIScrollPagerView>();
			if (scrollView != null)
			{
				pagerView.movement = scrollView.movement;
				scrollView.enabled = false;
			}
		}

		if (listLayout != null)
		{
			pagerView.movement = (listLayout.listDirection == UIDirection.VERTICAL) ? UIScrollView.Movement.Vertical : UIScrollView.Movement.Horizontal;
		}

		Transform grid = view.FindChild("UIGrid");
		if (grid == null)
		{
			grid = new GameObject("UIGrid").transform;
			grid.parent = view;
			grid.localPosition = Vector3.zero;
			grid.localScale = Vector3.one;
		}
		centerOnChild = grid.GetComponent<UICenterOnChild>();
		if (centerOnChild == null)
		{
			centerOnChild = grid.gameObject.AddComponent<UICenterOnChild>();
		}
		return true;
	}
}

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
	private List<GameObject>	listItem = new List<GameObject>();		// ページ
	private List<GameObject>	listHolder = new List<GameObject>();	// ページの親(センタリング対象)
	private UIScrollPagerView	pagerView = null;
	private UICenterOnChild		centerOnChild = null;

	/// <summary>
	/// 初期化 (UIManager, once the part is laid out): finds the pager's scroll view and the
	/// centring on its grid.
	/// </summary>
	public void Init(UILayoutScrollList lyt)
	{
		Transform view = transform.FindChild("ListView").FindChild("ScrollView");
		pagerView = view.GetComponent<UIScrollPagerView>();
		centerOnChild = view.FindChild("UIGrid").GetComponent<UICenterOnChild>();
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
		if (0 <= index && index < listHolder.Count)
		{
			centerOnChild.CenterOn(listHolder[index].transform);
		}
	}

	/// <summary>
	/// 中央のページ(の親). Null before DispStart.
	/// </summary>
	public GameObject GetCenterObject()
	{
		return centerOnChild.centeredObject;
	}

	/// <summary>
	/// 離した後の慣性の強さ
	/// </summary>
	public void SetMomentumAmount(float amount)
	{
		pagerView.momentumAmount = amount;
	}

	public bool isDragging()
	{
		return pagerView.isDragging;
	}

	/// <summary>
	/// ドラッグの有効/無効
	/// </summary>
	public void SetDragEnabled(bool isEnable)
	{
		pagerView.enabled = isEnable;
	}
}

/*
 * Builds a drum-style list in which each character position of the added strings becomes its own
 * looping scroll column. The caller runs Init (which hides the object), SetSprite, SetListNum,
 * AddItem for each string, and then DispStart. DispStart needs at least three items; it builds the
 * columns and shows the object. After that AddItem is refused until SetListNum reopens editing.
 */
using UnityEngine;
using System.Collections.Generic;

// 告知用のドラムタイプのリスト。
// 押しても、反応しない。ずる
//

public class UIDrumList : MonoBehaviour {

	private UILayoutDrumList	listLayout;			// 配置情報
	
	private bool isEditable;
	
	private string gridPrefabName			= "prefab/UIparts/ScrollView";
	
	private UIDirection	listDirection		= UIDirection.INVALID_DIRECTION;
	private List<string>	listItem		= new List<string>();					// くるくる回すリストに乗るアイテム

	private UISprite uiSprite;															// 枠の設定

	int dispFontSize = 18;

	/// <summary>
	/// Init the specified lyt.
	/// </summary>
	/// <param name="lyt">Lyt.</param>
	public void Init(UILayoutDrumList lyt)
	{
		// Overrides the field default of 18. SetGrid derives the cell size from this value, so
		// Init must run before DispStart.
		dispFontSize = 40;
		listLayout = lyt;																// 配置情報
		listDirection = lyt.listDirection;												// くるくる回るのは縦か横か
		
		// 初期化前は、非表示にしといて、生成後OnPressしないと、表示されないようにするのです。地味にハマったから備忘録
		GameObject obj = gameObject;
		obj.SetActive(false);
		
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		isEditable = true;
	}

	/// <summary>
	/// 枠の表示
	/// </summary>
	/// <param name="sprite">Sprite.</param>
	public void SetSprite(UISprite sprite)
	{
		uiSprite = sprite;

		// 枠は最初非表示である。
		uiSprite.alpha = 0;
	}
	
	/// <summary>
	/// Sets the list number.
	/// </summary>
	/// <param name="num">Number.</param>
	public void SetListNum(int num)
	{
		// Clears the strings and destroys the children of ListView, so a rebuild starts from an
		// empty container.
		gameObject.SetActive(false);
		if (listItem != null)
		{
			listItem.Clear();
			
			// WindowNameは、リストにもあるので、リストのみ削除する
			GameObject windowNameObj = gameObject.transform.Find("ListView").gameObject;
			foreach (Transform child in windowNameObj.GetComponentsInChildren<Transform>(true))
			{
				// GetComponentsInChildren includes ListView's own transform, which must not be
				// destroyed.
				if (child == windowNameObj.transform)
				{
					continue;
				}
				GameObject.Destroy(child.gameObject);
			}
			
		}
		isEditable = true;
	}
	
	/// <summary>
	/// Adds the item.
	/// </summary>
	/// <param name="str">String.</param>
	public bool AddItem(string str)
	{
		if (listItem == null)
		{
			Debug.LogError("要素追加前に'SetListNum'でリスト数を決めてください.");
			return false;
		}
		
		// Every string must match the first one's length, because each character becomes one
		// column. A shorter string is padded with "あ" and a longer one is cut; with "ABC" first,
		// "AB" becomes "ABあ" and "ABCD" becomes "ABC".
		if (listItem.Count > 0)
		{
			if (listItem[0].Length > str.Length)
			{
				Debug.LogError(string.Format("{0}の文字数が足りていません!!!\n必要文字数::{1}", str, listItem[0].Length));
				for (; str.Length != listItem[0].Length;)
				{
					str = str + "あ";
				}
			}
			else if (listItem[0].Length < str.Length)
			{
				Debug.LogError(string.Format("{0}の文字数が多いです!!!\n文字数::{1}", str, listItem[0].Length));
				str = str.Substring(0, listItem[0].Length);
			}
		}
		
		// The length fixes run before this check, so a string is adjusted and logged even when it
		// is then refused after DispStart.
		if ( !isEditable)
		{
			Debug.LogError("'SetListNum'から'DispStart'の間だけ要素追加は可能です.");
			return false;
		}
		
		listItem.Add(str);
		
		return true;
	}
	
	/// <summary>
	/// 要素追加後, 最後に呼んで下さい.
	/// </summary>
	public bool DispStart()
	{
		bool isCreate = false;
		// With fewer than three items, DispStart logs an error, leaves the object hidden and
		// returns false.
		if (listItem.Count > 2)
		{
			BuildDrumList();
			gameObject.SetActive(true);
			isEditable = false;
			isCreate = true;
		}
		else
		{
			Debug.LogError("要素数は最低でも３つ必要です!");
		}
		return isCreate;
	}

	/// <summary>
	/// ドラムリストを構築する
	/// </summary>
	void BuildDrumList()
	{
		// ドラムリストの進み方向
		bool isHorizontal = (listDirection == UIDirection.HORIZONTAL);
		// listVec is the scroll axis of each column; gridVec is the axis along which the columns
		// sit side by side.
		Vector3 listVec = (isHorizontal) ? new Vector3(1,0,0) : new Vector3(0,1,0);
		Vector3 gridVec = (isHorizontal) ? new Vector3(0,1,0) : new Vector3(1,0,0);
		
		GameObject mainList = gameObject.transform.Find("ListView").gameObject;
		
		// One column per character of the first string; AddItem keeps every string at this length.
		int maxSubList =listItem[0].Length;
		for (int j = 0; j < maxSubList; ++j)
		{
			GameObject subList = Instantiate(Resources.Load(gridPrefabName)) as GameObject;
			subList.name = "ScrollView" + j;

			GameObject gridObj = subList.transform.Find("UIGrid").gameObject;
			
			UIPanel baseSubListPanel = subList.GetComponent<UIPanel>();
			UILoopList uiLoopList = subList.AddComponent<UILoopList>();
			
			
			UIGrid baseUIGrid = gridObj.GetComponent<UIGrid>();
			SetGrid(baseUIGrid);
			
			float gridSize = (isHorizontal) ? baseUIGrid.cellWidth : baseUIGrid.cellHeight;
			
			gridObj.name = "Grid" + j;
			
			// The clip shows three cells along the scroll axis and one across, offset half a cell
			// to match the labels' top-left pivot. The panel depth is one above uiSprite, so
			// SetSprite must be called before DispStart.
			baseSubListPanel.baseClipRegion = new Vector4(gridSize/2.0f, -gridSize/2.0f, (isHorizontal) ? gridSize*3 : gridSize*1, (isHorizontal) ? gridSize*1 : gridSize*3);
			// 4つ分の深さが必要だけど、ドラッグでリスト制御しているから、これだけで良い。
			baseSubListPanel.depth = (int)uiSprite.depth+1;
			
			UIManager.RelateParentChild(mainList, subList, false);		// depthを変えるとポジションがずれる。
			Bounds limitArea	= new Bounds(new Vector3(gridSize/2.0f, -gridSize/2.0f, 0.0f), (isHorizontal) ? new Vector3(gridSize*3, gridSize, 1) : new Vector3(gridSize, gridSize*3, 1));
			uiLoopList.Init(baseUIGrid, listDirection, baseSubListPanel, limitArea);
			
			// 真ん中に配置
			Vector3 centeringPoint = gridVec * (gridSize * maxSubList / 2.0f) - listVec * gridSize / 2.0f;
			// Columns are spaced one cell apart across and shifted back by half the total width
			// and half a cell along the scroll axis, so the set is centered on the layout
			// position; 4 columns of 40 put the first column 80 before the centre.
			subList.transform.localPosition = (((float)j) * gridSize * gridVec) - centeringPoint
				+ UIManager.ScreenToWorldPoint(listLayout.PosX, listLayout.PosY);
			subList.transform.localScale = Vector3.one;
			gridObj.transform.localPosition = (gridSize * 4.0f) * listVec;
			
			int participateCount = 0;
			// Each column holds three copies of the list, and idx cycles through 0..Count-1; 3
			// items give 0,1,2,0,1,2,0,1,2.
			int sumLength = (listItem.Count * 3);
			for (int i = 0; i < sumLength; ++i)
			{
				if (i != 0 && 0 == (i % listItem.Count))
				{
					participateCount++;
				}

				int idx = i - (listItem.Count * participateCount);
				GameObject item = new GameObject("item"+i);
				item.transform.parent = gridObj.transform;
				
				// Column j shows only character j of each string.
				string str = listItem[idx].Substring(j, 1);
				UILayoutLabel styleBitmapTextFarvus = new UILayoutLabel(
					listLayout.layer, str, dispFontSize,
					0, 0);
				
				styleBitmapTextFarvus.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject uiLabel	= UIManager.Instance.CreateLabel(styleBitmapTextFarvus, null);
				
				// ドラッグ機能の追加
				UIDragItem uiDragItem = item.AddComponent<UIDragItem>();
				uiDragItem.Init(uiLoopList);
				
				// 全部見えるようにする
				Transform tr = item.transform;
				tr.localPosition = i * gridSize * listVec;
				tr.localScale = Vector3.one;
				
				UIManager.RelateParentChild(item, uiLabel, false);
				uiLabel.transform.localPosition	= Vector3.zero;
				
				// 当たり判定を設定
				BoxCollider collider	= item.AddComponent<BoxCollider>();
				// The collider covers one cell, offset down and right to match the top-left pivot,
				// so a press or drag on any character reaches UIDragItem.
				collider.center			= new Vector3(baseUIGrid.cellWidth/2.0f, -baseUIGrid.cellHeight/2.0f, 0.0f);
				collider.size			= new Vector3(baseUIGrid.cellWidth, baseUIGrid.cellHeight, 0.0f);
				
				// リストに表示情報を追加
				uiLoopList.AddItem(item);
			}
		}
		
		ResizeBackground();
	}
	
	void ResizeBackground()
	{
	}
	
	/// <summary>
	/// Sets the grid.
	/// </summary>
	/// <param name="uiGrid">User grid.</param>
	void SetGrid(UIGrid uiGrid)
	{
		// Cells are sized from the font size scaled to the screen, with 10 extra on the height; a
		// font size of 40 gives cells 40 × ratio wide and 50 × ratio tall.
		uiGrid.cellWidth = dispFontSize * UIManager.Instance.ImageToScreenRatio;
		uiGrid.cellHeight = (dispFontSize+10) * UIManager.Instance.ImageToScreenRatio;
		
		switch (listDirection) {
		case UIDirection.HORIZONTAL:
			uiGrid.arrangement = UIGrid.Arrangement.Horizontal;
			break;
		case UIDirection.VERTICAL:
			uiGrid.arrangement = UIGrid.Arrangement.Vertical;
			break;
		default:
			Debug.LogError("不明なリスト方向です!!!");
			break;
		}
	}
}

/*
 * Relays NGUI drag and press events on a drum item to the UILoopList given in Init; before Init
 * both handlers do nothing.
 */
using UnityEngine;
[AddComponentMenu("MyNGUI/UIDragItem")]
public class UIDragItem : MonoBehaviour
{
	// ドラッグ処理を行う場所
	UILoopList loopList;
	bool isEnabled;

	public void Init(UILoopList lpList)
	{
		loopList = lpList;
		isEnabled = true;
	}

	//名前はNGUIのルールにのっとっています。
	//NGUIにてドラッグされたとき、OnDragメソッドが呼ばれるそうです。
	void OnDrag(Vector2 delta)  
	{
		if (isEnabled && loopList != null)
		{
			loopList.Drag(delta);
		}
	}

	void OnPress( bool isPress )
	{
		// 押している間初期化
		if (isEnabled && loopList != null)
		{
			loopList.Press(isPress);
		}
	}
}

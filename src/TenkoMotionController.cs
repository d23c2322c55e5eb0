/*
 * Stores one callback and runs it when EndTenkoGachaMotion is triggered by name, as from an
 * animation event.
 */
using UnityEngine;

public class TenkoMotionController : MonoBehaviour 
{
	//デリゲートの定義
	public delegate void EndTenkoGachaMotionCallbackFunc();

	//コールバック関数
	private EndTenkoGachaMotionCallbackFunc callbackFunc;

	//コールバック関数のセット
	public void SetEndTenkoGachaMotionCallbackFunc(EndTenkoGachaMotionCallbackFunc func)
	{
		// Replaces any earlier callback; passing null turns the notification off.
		callbackFunc = func;
	}

	//こいつをAnimationEventから呼ぶことで、
	//ガチャ結果演出に進む
	private void EndTenkoGachaMotion()
	{
		// The event may fire before any callback is set, so nothing happens then.
		if(callbackFunc != null)
		{
			callbackFunc();
		}
	}
}

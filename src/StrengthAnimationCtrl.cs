/*
 * Stores one completion callback and forwards to it when FinishStrengthCardMainMotion runs. That
 * method is private and no member here calls it.
 */
using UnityEngine;

/// <summary>
/// 強化アニメーション制御クラス.
/// 
/// </summary>
public class StrengthAnimationCtrl : MonoBehaviour {
	public delegate void FinishCardMainMotionCallbackFunc();	/// <summary>エフェクト動作完了コールバック用デリゲート</summary>

	private FinishCardMainMotionCallbackFunc callbackFunc;	/// <summary>カードメインモーション完了コールバック関数</summary>

	//---------------------------------------------------------------------------
	/**
	* コールバック設定
	*/
	//---------------------------------------------------------------------------
	public void SetFinishCardMainMotionCallbackFunc( FinishCardMainMotionCallbackFunc func ) {
		callbackFunc = func;
	}

	//---------------------------------------------------------------------------
	/**
	* メインモーション完了コールバック
	*/
	//---------------------------------------------------------------------------
	void FinishStrengthCardMainMotion() {
		// With no callback set, the call does nothing.
		if( callbackFunc != null ) {
			callbackFunc();
		}
	}

}

using UnityEngine;

/// <summary>
/// Relays animation events to registered callbacks; each event is a no-op until its callback is
/// set, and registering again replaces the previous one.
/// </summary>
public class EvolutionAnimationCtrl : MonoBehaviour
{
	/// <summary>
	/// 進化後テクスチャ切り替えコールバック関数
	/// </summary>
	public delegate void AfterEvolutionCallbackFunc();
	/// <summary>
	/// 進化アニメーション終了時のコールバック関数
	/// </summary>
	public delegate void FinishEvolutionAnimationCallbackFunc();

	/// <summary>
	/// 進化後テクスチャ切り替え処理
	/// </summary>
	private EvolutionAnimationCtrl.AfterEvolutionCallbackFunc afterEvoCallbackFunc = null;

	/// <summary>
	/// 進化時アニメーション終了時の処理
	/// </summary>
	private EvolutionAnimationCtrl.FinishEvolutionAnimationCallbackFunc finishCallbackFunc = null;

	/// <summary>
	/// 進化後のテクスチャ切替処理コールバック関数を登録する
	/// </summary>
	/// <param name="func"></param>
	public void SetAfterEvolutionCallbackFunc(AfterEvolutionCallbackFunc func)
	{
		afterEvoCallbackFunc = func;
	}

	/// <summary>
	/// 進化アニメーション終了時のコールバック関数を登録する
	/// </summary>
	/// <param name="func"></param>
	public void SetFinishAnimationCallbackFunc(FinishEvolutionAnimationCallbackFunc func)
	{
		finishCallbackFunc = func;
	}

	/// <summary>
	/// 進化後テクスチャ切り替え
	/// </summary>
	void SetAfterEvolutionTexture()
	{
		// Invoked by name from the animation, so an unregistered callback is skipped instead of
		// throwing.
		if(afterEvoCallbackFunc != null) {
			afterEvoCallbackFunc();
		}
    }

	/// <summary>
	/// 進化アニメーションを終了する
	/// </summary>
	void FinishEvolutionAnimation()
	{
		if(finishCallbackFunc != null) {
			finishCallbackFunc();
		}
	}
}

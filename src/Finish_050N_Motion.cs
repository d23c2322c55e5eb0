using UnityEngine;

/// <summary>
/// モーション終了時のコールバック通知用
/// </summary>
public class Finish_050N_Motion : MonoBehaviour {

    public delegate void FinishMotion();

    private FinishMotion callbackFunc;

    /// <summary>
    /// 終了時のコールバックを設定
    /// </summary>
    /// <param name="func"></param>
    public void SetFinishMotion(FinishMotion func) {
        callbackFunc = func;
    }

    /// <summary>
    /// アニメーションイベントから呼ばれる
    /// </summary>
    private void FinishSlideInTenkoMotion() {
        // Called by name from an animation event on the motion clip, so renaming it silently
        // breaks the callback; nothing happens if no callback was set.
        if (callbackFunc != null) {
            callbackFunc();
        }
    }
}

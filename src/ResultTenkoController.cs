/*
 * Stores one callback and invokes it, if one is set, when ChangeToTenkoIdleMotion runs; each
 * SetFinishTenkoJumpMotion call replaces the previous callback.
 */
using UnityEngine;


public class ResultTenkoController : MonoBehaviour
{
    public delegate void FinishTenkoJumpMotion();
    FinishTenkoJumpMotion callbackFunc;

    /// <summary>
    /// TenkoJump－>TenkoIdleの
    /// Changeタイミングでのコールバック
    /// </summary>
    public void SetFinishTenkoJumpMotion(FinishTenkoJumpMotion func)
    {
        callbackFunc = func;
    }

    private void ChangeToTenkoIdleMotion()
    {
        if (null != callbackFunc)
        {
            callbackFunc();
        }
    }

}

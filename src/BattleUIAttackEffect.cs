/*
 * Plays one attack hit effect through EffectManager at a stored UI position and tracks whether it
 * is still running. Init records the position, RequestEff picks the effect from the attribute and
 * keeps the returned handle, and Update polls that handle each frame to clear the playing flag.
 */
using UnityEngine;
using System;

/// <summary>
/// 攻撃エフェクト演出.
/// </summary>
public class BattleUIAttackEffect : MonoBehaviour
{
    #region 定数.
    #endregion

    #region 変数

    private bool _isPlayAnime = false;

    private Vector2 dispPosition = Vector2.zero;

    private bool isPlayAnime
    {
        get { return _isPlayAnime; }
        set { _isPlayAnime = value; }
    }

    // エフェクトハンドル.
    int effectHandle = -1;

    #endregion

    #region 内部

    /// <summary>
    /// Only x and y are kept. Call this before RequestEff, or the effect appears at (0, 0).
    /// </summary>
    public void Init(Vector3 effPos)
    {
        dispPosition = new Vector2(effPos.x, effPos.y);
    }

    EffectID GetAttrEffect(Attribute attr)
    {
        // ZAN is the fallback, so any attribute other than TOTSU or SAI gets it.
        EffectID resultEff = EffectID.EFF_ATK_STR_ZAN;

        switch (attr)
        {
            case Attribute.ATT_TOTSU:
                resultEff = EffectID.EFF_ATK_STR_TOTSU;
                break;
            case Attribute.ATT_SAI:
                resultEff = EffectID.EFF_ATK_STR_SAI;
                break;
		}
        return resultEff;
    }

    /// <summary>
    /// ゲームオブジェクトの削除
    /// </summary>
    public void OnFinalize()
    {
    }
    #endregion


    #region 演出再生
    public void RequestEff(Attribute attr)
    {
        // Requests made while one is playing are dropped, not queued.
        if (isPlayAnime == false)
        {
            isPlayAnime = true;
            var requester = new EffectRequestParam(GetAttrEffect(attr), (int)dispPosition.x, (int)dispPosition.y, 0.0f, 
                                                   EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);

            effectHandle = EffectManager.Instance.RequestEffect(requester);
        }
    }

    /// <summary>
    /// 再生中かどうか
    /// </summary>
    /// <returns></returns>
    public bool IsPlayAnime()
    {
        return isPlayAnime;
    }
    #endregion

    #region Unityステージ
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        if (isPlayAnime == true)
        {
            // ハンドラがまだ有効であればエフェクトマネージャ側でロジック実行中とみなす.
            isPlayAnime = EffectManager.Instance.IsPlayingEffect(effectHandle);
            if (isPlayAnime == false)
            {
				// -1 marks that no handle is live.
				effectHandle = -1;
                isPlayAnime = false;
            }
        }
    }
    #endregion
}

/*
 * Cross-fades two parallel groups of labels, the head list and the tail list, showing one group at
 * a time. After Init and StartFade, each OnUpdate call from the owner runs a cycle: hold for 1 s,
 * fade the shown group out over 0.5 s, switch groups, fade the other in over 0.5 s, then hold
 * again. StopFade freezes on a chosen group, and OnFinalize drops the lists so later updates do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// クエストの名前欄、ナレーションを交互に表示するものを管理するためのクラス
/// フェードアウトしていき、交互に表示させる
/// </summary>
public class FadeUILabel : MonoBehaviour
{
    private enum E_FADE_STATE
    {
        FADE_IN = 0,
        FADE_OUT,
        NON_FADE,

        NUM,

        INVALID,
    }

    private const float FADE_TIME = 0.5f;
    private const float NON_FADE_TIME = 1.0f;

    private E_FADE_STATE fadeState = E_FADE_STATE.INVALID;
    private float fadeTimer = 0.0f;

    // クエスト名前欄、ナレーションエリアのラベルUI
    // 常に順番表示する前提
    // 名前欄、ナレーション1、ナレーション2、・・・、
    private List<UILabel> headUILabel;
    private List<UILabel> tailUILabel;
    private bool isDispHeadUILabel = true;
    private bool isFade = false;
    public bool IsFade
    {
        get { return isFade; }
    }

    /// <summary>
    /// Starts in NON_FADE with the head group shown; only the tail labels are forced to 0, and the
    /// head alphas are left as they are.
    /// </summary>
    public void Init(List<UILabel> _headUILabel, List<UILabel> _tailUILabel)
    {
        headUILabel = _headUILabel;
        tailUILabel = _tailUILabel;

        fadeTimer = 0.0f;
        fadeState = E_FADE_STATE.NON_FADE;
        isDispHeadUILabel = true;
        isFade = false;

        for (int i = 0; i < tailUILabel.Count; ++i)
        {
            tailUILabel[i].alpha = 0.0f;
        }
    }

    public void StartFade()
    {
        if (IsValidUILabel())
        {
            isFade = true;
        }
    }

    /// <summary>
    /// Pairs the two lists by index, so it relies on equal counts; fadeState and the shown group
    /// stay as they were, so a later StartFade resumes the cycle from there.
    /// </summary>
    public void StopFade(bool _isDispHeadUILabel)
    {
        isFade = false;

        if (_isDispHeadUILabel)
        {
            for (int i = 0; i < headUILabel.Count; ++i)
            {
                headUILabel[i].alpha = 1.0f;
                tailUILabel[i].alpha = 0.0f;
            }
        }
        else
        {
            for (int i = 0; i < headUILabel.Count; ++i)
            {
                headUILabel[i].alpha = 0.0f;
                tailUILabel[i].alpha = 1.0f;
            }
        }
    }

    public void OnUpdate()
    {
        if (isFade && IsValidUILabel())
        {
            if (isDispHeadUILabel)
            {
                for (int i = 0; i < headUILabel.Count; ++i)
                {
                    UpdateAlphaVal(headUILabel[i]);
                }
                // Alphas move before the state check, and the group's first label stands for all
                // of them because every label gets the same step.
                UpdateFadeState(headUILabel[0]);
            }
            else
            {
                for (int i = 0; i < tailUILabel.Count; ++i)
                {
                    UpdateAlphaVal(tailUILabel[i]);
                }
                UpdateFadeState(tailUILabel[0]);
            }
        }
    }

    private void UpdateAlphaVal(UILabel label)
    {
        // Fraction of a full fade per call. At 60 fps deltaTime ≈ 0.0167, so each step is ≈0.033
        // and a fade takes about 30 calls; results are clamped to [0, 1].
        float deltaTime = Time.deltaTime / FADE_TIME;

        switch (fadeState)
        {
            case E_FADE_STATE.FADE_OUT:
                label.alpha = Mathf.Max(label.alpha - deltaTime, 0.0f);
                break;

            case E_FADE_STATE.FADE_IN:
                label.alpha = Mathf.Min(label.alpha + deltaTime, 1.0f);
                break;

            case E_FADE_STATE.NON_FADE:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// When the fade-out reaches 0, the other group becomes the shown one and starts fading in from
    /// its current alpha on the next call. The hold timer counts only in NON_FADE.
    /// </summary>
    private void UpdateFadeState(UILabel label)
    {
        if (fadeState == E_FADE_STATE.FADE_OUT && label.alpha <= 0.0f)
        {
            fadeState = E_FADE_STATE.FADE_IN;
            isDispHeadUILabel = !isDispHeadUILabel;
        }
        else if (fadeState == E_FADE_STATE.FADE_IN && label.alpha >= 1.0f)
        {
            fadeState = E_FADE_STATE.NON_FADE;
        }
        else if (fadeState == E_FADE_STATE.NON_FADE)
        {
            fadeTimer += Time.deltaTime;
            if (fadeTimer >= NON_FADE_TIME)
            {
                fadeTimer = 0.0f;
                fadeState = E_FADE_STATE.FADE_OUT;
            }
        }
    }

    public void OnFinalize()
    {
        isFade = false;
        headUILabel = null;
        tailUILabel = null;
    }

    /// <summary>
    /// Requires both lists to exist with equal counts; for example, 3 head labels and 2 tail labels
    /// keep fading from starting.
    /// </summary>
    private bool IsValidUILabel()
    {
        if (headUILabel == null || tailUILabel == null)
        {
            return false;
        }

        if (headUILabel.Count != tailUILabel.Count)
        {
            return false;
        }

        return true;
    }
}

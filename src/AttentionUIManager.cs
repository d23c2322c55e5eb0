/*
 * Shows a full-screen attention image, waits for the screen fade to finish, then moves to the
 * start scene after five seconds or on a tap. Init must run first: it builds the sprite, registers
 * the touch callback and sets the state to INIT. UpdateAttention is then called repeatedly to
 * advance the state machine. The touch callback only sets a flag, which the NORMAL state reads.
 */
using UnityEngine;

public class AttentionUIManager : MonoBehaviour
{
    private UIManager uiMgr;
    private const float fadeTime = 0.5f;
    private ASpriteInteract ASprite;
    private bool isScreenTouch;
    private STATE attentionState = STATE.INVALID;
    private const float attentionDispTime = 5f;
    private float startTime;

    public void Init()
    {
        uiMgr = UIManager.Instance;

        int x = UIManager.Instance.ImageWidth;
        int y = UIManager.Instance.ImageHeight;

        // Centred at half width and height and sized to the full image, so the sprite covers the
        // screen.
        UILayoutActiveSprite layout = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "opn_bg_attention", x / 2, y / 2, x, y);
        GameObject spriteObj = uiMgr.CreateActiveSprite(layout, null, UISprite.Type.Simple);
        ASprite = spriteObj.AddComponent<ASpriteInteract>();
        ASprite.SetPushSpriteCallbackFunc(TouchScreenFunc);
        // Taps are ignored until the fade-in ends; the FADEIN state turns the button back on.
        ASprite.isEnableBtn = false;
        attentionState = STATE.INIT;
        uiMgr.FadeOut(-1f, 1f, true);
        isScreenTouch = false;

        // Turned off while fading and turned back on in the FADEIN state.
        UIManager.SetEventNotification(false);
    }

    private void TouchScreenFunc()
    {
        isScreenTouch = true;
    }

    public void UpdateAttention()
    {
        switch (attentionState)
        {
            case STATE.INIT:
                if (uiMgr.IsFading())
                {
                    uiMgr.FadeIn(fadeTime);
                    attentionState = STATE.FADEIN;
                }
                else
                {
                    attentionState = STATE.FADEIN;
                }
                break;

            case STATE.FADEIN:
                if (!uiMgr.IsFading())
                {
                    UIManager.SetEventNotification(true);

                    // The five-second timer counts from the end of the fade, not from Init.
                    startTime = Time.time;
                    attentionState = STATE.NORMAL;
                    ASprite.isEnableBtn = true;
                }
                break;

            case STATE.NORMAL:
                // ちょっと時間たったら、TOPに行きます
                float disptime = Time.time - startTime;
                if (disptime > attentionDispTime || isScreenTouch)
                {
                    // The state changes before the request, so the scene change is requested only
                    // once.
                    attentionState = STATE.CHANGE_SCENE;
                    SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
                }
                break;

            case STATE.CHANGE_SCENE:
                break;
        }
    }

    private enum STATE
    {
        INIT,
        FADEIN,
        NORMAL,
        FADEOUT,
        CHANGE_SCENE,
        MAX_STATE,
        INVALID = -1
    }
}

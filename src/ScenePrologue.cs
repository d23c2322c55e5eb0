/*
 * Runs the prologue through PrologueManager and requests the user-setting scene once the
 * introduction is finished.
 */
using UnityEngine;

public class ScenePrologue : SceneBase {

    private enum STATE
    {
        /// <summary>
        /// START and NORMAL are both 0, so InitScene's START puts UpdateScene in the NORMAL case.
        /// </summary>
        START = 0,
        NORMAL = 0,
        CHANGE_SCENE,

        MAX_STATE,
        INVALID = -1,
    };

    private PrologueManager prMgr;

    private STATE prologueState = STATE.INVALID;

    override protected void RequestLoad()
    {
        prMgr = this.gameObject.AddComponent<PrologueManager>();
    }

    /// <summary>
    /// シーンの初期化
    /// </summary>
    override protected void InitScene()
    {
        prMgr.Init();
        prologueState = STATE.START;

        base.InitScene();
    }

    override protected void UpdateScene()
    {
        prMgr.OnUpdate();

        switch (prologueState)
        {
            case STATE.NORMAL :
                if (prMgr.IsFinishIntroduction())
                {
                    SceneManager.Instance.RequestChangeScene(SceneType.ST_USER_SETTING);
                    // Moving to CHANGE_SCENE stops the request from being sent again on later
                    // frames.
                    prologueState = STATE.CHANGE_SCENE;
                }
            break;
        }
    }

    void OnDestory()
    {
        prMgr.OnFinalize();
    }
}

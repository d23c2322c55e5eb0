/*
 * Builds the other-menu screen from the main command, user status and other-menu UI components
 * plus the shop-keeper. Resources load in RequestLoad, the components initialize in InitScene, and
 * all three update each frame.
 */
using UnityEngine;

public class SceneOtherMenu : SceneBase {

    private OtherMenuUIManager otherMenuMgr;
    private MainCommand mainCommand;
    private UserStatus userStatus;

    /// <summary>
    /// リソースロードの実行関数
    /// </summary>
    override protected void RequestLoad()
    {
        mainCommand = this.gameObject.AddComponent<MainCommand>();
        userStatus = this.gameObject.AddComponent<UserStatus>();
        otherMenuMgr = this.gameObject.AddComponent<OtherMenuUIManager>();

        otherMenuMgr.RequestResourceLoad();

        // 店オバチャン
        SceneTenkoManager tenkoMgr = this.gameObject.GetComponent<SceneTenkoManager>();
        // An existing SceneTenkoManager is reused instead of being added twice.
        if (tenkoMgr == null)
        {
            tenkoMgr = this.gameObject.AddComponent<SceneTenkoManager>();
        }

        tenkoMgr.RequestResourceLoad();
    }

    /// <summary>
    /// シーンの初期化
    /// </summary>
    override protected void InitScene()
    {
        // OnCreate runs on the menu manager before any component's Initialize.
        otherMenuMgr.OnCreate();
        mainCommand.Initialize();
        userStatus.Initialize();
        otherMenuMgr.Initialize();

        base.InitScene();
    }

    /// <summary>
    /// 更新関数
    /// </summary>
    override protected void UpdateScene()
    {
        mainCommand.OnUpdate();
        userStatus.OnUpdate();
        otherMenuMgr.OnUpdate();
    }
}

/*
 * Builds the shop screen. RequestLoad adds the shop UI, main command and user status components,
 * starts the main BGM and loads the shop-keeper. InitScene initializes the three components, and
 * each frame updates the main command and user status.
 */
using UnityEngine;

public class SceneShop : SceneBase {

    private ShopUIManager shopMgr;
    private MainCommand mainCommand;
    private UserStatus userStatus;

    override protected void RequestLoad()
    {
        shopMgr = this.gameObject.AddComponent<ShopUIManager>();
        mainCommand = this.gameObject.AddComponent<MainCommand>();
        userStatus = this.gameObject.AddComponent<UserStatus>();

        SoundManager.Instance.PlayBGM(E_BGM.MAIN);
        // 店オバチャン
        SceneTenkoManager tenkoMgr = this.gameObject.GetComponent<SceneTenkoManager>();
        // An existing SceneTenkoManager is reused.
        if (tenkoMgr == null)
        {
            tenkoMgr = this.gameObject.AddComponent<SceneTenkoManager>();
        }

        tenkoMgr.RequestResourceLoad();

    }
    override protected void InitScene()
    {
        shopMgr.Initialize();
        mainCommand.Initialize();
        userStatus.Initialize();

        base.InitScene();

    }
    override protected void UpdateScene()
    {
        mainCommand.OnUpdate();
        userStatus.OnUpdate();
    }
}

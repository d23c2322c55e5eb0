/*
 * Shows the battle result through BattleResultController, forwarding both frame and physics
 * updates to it.
 */
using UnityEngine;

public class SceneResult : SceneBase {

    BattleResultController resultCtrl = null;

    /// <summary>
    /// リソースロードの実行関数
    /// </summary>
    override protected void RequestLoad()
    {
        resultCtrl = this.gameObject.AddComponent<BattleResultController>();
        resultCtrl.RequestResourceLoad();
    }

    /// <summary>
    /// シーンの初期化
    /// </summary>
    override protected void InitScene()
    {
        // Still atlases are fetched before the controller is created and initialized, and the
        // asset-bundle check flag is set after base initialization.
        AtlasManager.Instance.GetMitamaStillAtlases();  // 静止画アトラス取得
        resultCtrl.Create();
        resultCtrl.Initialize();
		base.InitScene();
		AppManager.IsCheckAssetBundle = true;
    }

    /// <summary>
    /// 更新関数
    /// </summary>
    override protected void UpdateScene()
    {
        resultCtrl.OnUpdate();
    }

    /// <summary>
    /// 物理挙動の更新
    /// </summary>
    override protected void FixedUpdateScene()
    {
        resultCtrl.OnFixedUpdate();
    }
}

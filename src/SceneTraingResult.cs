/*
 * Thin result scene that hands all work to a TrainingBattleResultManager: the manager is added and
 * loads in RequestLoad, is initialised and built in InitScene before the base initialisation, and
 * is updated each frame after the base update.
 */
using UnityEngine;


/// <summary>
/// 対戦結果シーン.
/// </summary>
public class SceneTraingResult : SceneBase
{

    //──────────────────────────────────────────────────────
    // 変数.

    private TrainingBattleResultManager resultMgr;


    //──────────────────────────────────────────────────────
    // 関数.

    //最初のリクエストロード.
    protected override void RequestLoadFirst()
    {
        base.RequestLoadFirst();
    }

    //最初のロードが終わったか.
    protected override bool IsFinishFirstLoad()
    {
        return base.IsFinishFirstLoad();
    }


    //リクエストロード.
    protected override void RequestLoad()
    {
        resultMgr = gameObject.AddComponent<TrainingBattleResultManager>();
        resultMgr.RequestLoad();
    }

    //初期化.
    protected override void InitScene()
    {
        resultMgr.Initialize();
        resultMgr.Create();

        base.InitScene();
    }

    //アップデート.
    protected override void UpdateScene()
    {
        base.UpdateScene();

        // Runs after the base update on every frame.
        resultMgr.OnUpdate();
    }

    //固定アップデート.
    protected override void FixedUpdateScene()
    {
    }
}

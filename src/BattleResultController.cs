using UnityEngine;

/// <summary>
/// 戦闘リザルトのレベルごと処理
/// </summary>
public class BattleResultController : MonoBehaviour {

    private BattleResultUIManager uiMgr = null;

    //--------------------------------
	
	/// <summary>
	/// リソースの読込み要求
	/// </summary>
	public void RequestResourceLoad()
	{
        // The UI manager is created here, so Initialize and OnUpdate need this method to run
        // first.
        uiMgr = gameObject.AddComponent<BattleResultUIManager>();
        uiMgr.RequestLoad();
	}

	/// <summary>
	/// コンポーネントアタッチ
	/// </summary>
	public void Create()
	{

	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
        uiMgr.Init();
	}
	
	/// <summary>
    /// 更新
	/// </summary>
	public void OnUpdate()
	{
        uiMgr.OnUpdate();
	}

	/// <summary>
    /// 固定更新
	/// </summary>
	public void OnFixedUpdate()
	{

	}
}

/*
 * Title scene built directly on SceneFoundation, which creates its TitleManager at Awake and
 * updates it each frame.
 */
using UnityEngine;

public class SceneTitle : SceneFoundation {

    private TitleManager titleMgr = null;

	/// <summary>
	/// Awakeのアプリ内処理
	/// </summary>
    override protected void AwakeApp()
	{
        titleMgr = this.gameObject.AddComponent<TitleManager>();
        // SceneManager's Init is empty, so this call only makes sure the singleton exists.
        SceneManager.Instance.Init();
		AtlasManager.Instance.PrepareChangeScene();
		UIManager.Instance.InitSync();
		Debug.Log("Awake scene");
	}


	/// <summary>
	/// シーンの初期化
	/// </summary>
    override protected void InitScene()
	{
        titleMgr.Initialize();

        // Skips SceneFoundation's fade-in and WAIT_INITIALIZE step by going straight to UPDATE,
        // and reports the build without a fade.
        foundationState = STATE.UPDATE;

        SceneManager.Instance.FinishBuildScene(this, false);
		Debug.Log("Init scene");
	}

    /// <summary>
    /// シーン更新関数
    /// </summary>
    override protected void UpdateScene()
    {
        titleMgr.OnUpdate();

        base.UpdateScene();
    }
}

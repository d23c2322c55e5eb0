/*
 * Runs the user-setting screen through UserSettingManager.
 */
using UnityEngine;

public class SceneUserSetting : SceneBase {
	UserSettingManager m_mgrUserSetting = null;

	/// <summary>
	/// リソースロードの実行関数
	/// </summary>
    override protected void RequestLoad()
	{
		m_mgrUserSetting = this.gameObject.AddComponent<UserSettingManager>();
    }

	/// <summary>
	/// シーンの初期化
	/// </summary>
    override protected void InitScene()
	{
		// The manager is told whether the player came from the title scene.
		bool isStart = SceneManager.Instance.PrevScene == SceneType.ST_START;
		m_mgrUserSetting.Initialize(isStart);
		base.InitScene();
    }

    /// <summary>
    /// 更新関数
    /// </summary>
    override protected void UpdateScene()
    {
		m_mgrUserSetting.OnUpdate();
    }
}

/*
 * Builds a scene that shows attention content directly on SceneFoundation, without the SceneBase
 * load sequence. It creates its UI manager at wake, reports the scene built on init, and advances
 * the UI every update.
 */
using UnityEngine;

public class SceneAttention : SceneFoundation 
{
	private AttentionUIManager attentionUIMgr;

	protected override void AwakeApp()
	{
		attentionUIMgr = gameObject.AddComponent<AttentionUIManager>();

		UIManager.Instance.InitSync();
		base.AwakeApp();
	}
	
	protected override void InitScene()
	{
		attentionUIMgr.Init();

		SceneManager.Instance.FinishBuildScene( this, true );

		base.InitScene();
	}

	protected override void UpdateScene()
	{
		attentionUIMgr.UpdateAttention();
		base.UpdateScene();
	}
}

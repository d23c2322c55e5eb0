using UnityEngine;

/// <summary>
/// アプリ全体の管理
/// The flags that outlive scene changes: whether the one-time setup of the first scene has run,
/// whether the next scene checks the asset bundles, and the asset bundle list version in use.
/// </summary>
public class AppManager : MonoBehaviour
{
	/// <summary>
	/// 初回初期化済みか. Set by SceneFoundation.Awake in the first scene that wakes.
	/// </summary>
	public static bool IsInitializedFirst { get; set; }

	/// <summary>
	/// 次のシーンでアセットバンドルの更新を確認するか. Set after a result screen, cleared by
	/// SceneBase.Awake when it starts the download.
	/// </summary>
	public static bool IsCheckAssetBundle { get; set; }

	/// <summary>
	/// 構築済みアセットバンドルリストのバージョン. The version of T_ASSET_BUNDLE, taken from the
	/// server's asset version at login; a scene that sees another version rebuilds the list.
	/// </summary>
	public static uint AssetBundleListVersion { get; set; }

	private static AppManager _instance = null;

	public static AppManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (AppManager)FindObjectOfType(typeof(AppManager));
				if (_instance == null)
				{
					GameObject obj = new GameObject(typeof(AppManager).ToString());
					_instance = obj.AddComponent<AppManager>();

					GameObject goManagers = GameObject.Find("Managers");
					if (goManagers == null)
					{
						goManagers = new GameObject("Managers");
					}
					DontDestroyOnLoad(goManagers);
					_instance.transform.parent = goManagers.transform;
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// 初期化. Called by every scene on waking; the state is the static flags above, so there is
	/// nothing to reset per scene.
	/// </summary>
	public void Init()
	{
	}

	/// <summary>
	/// ストアへジャンプ. Opens this app's page in the store (Android, the only OS the client
	/// reports); elsewhere nothing is opened.
	/// </summary>
	public void JumpAppStore()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
		}
	}
}

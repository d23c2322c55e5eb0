using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アセットバンドル管理
/// Downloads bundles from the asset server (TQNetManager.ASSET + name + extension) and keeps the
/// opened ones by name and version until they are unloaded. A versioned bundle goes through the
/// engine's cache (WWW.LoadFromCacheOrDownload); version -1 is fetched every time. Requests run
/// alongside the frame: the callers register one, then poll GetAssetBundle and IsError each
/// frame. Any failed download sets IsError, which stays set until ClearError.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	/// <summary>
	/// ダウンロードリクエストの種類
	/// </summary>
	public enum E_AB_REQUEST
	{
		SYNC = 0,		// 登録時に読み込み完了まで待つ
		ASYNC,			// フレーム毎に進める

		MAX_AB_REQUEST,
	}

	/// <summary>
	/// ダウンロード中のリクエスト
	/// </summary>
	private class S_AB_REQUEST
	{
		public string	key;
		public string	url;
		public WWW		www;
	}

	private Dictionary<string, AssetBundle>	loadedBundle = new Dictionary<string, AssetBundle>();	// 読み込み済み
	private List<S_AB_REQUEST>				requestList = new List<S_AB_REQUEST>();				// ダウンロード中

	private static bool isError = false;

	private static AssetBundleManager _instance = null;

	public static AssetBundleManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (AssetBundleManager)FindObjectOfType(typeof(AssetBundleManager));
				if (_instance == null)
				{
					GameObject obj = new GameObject(typeof(AssetBundleManager).ToString());
					_instance = obj.AddComponent<AssetBundleManager>();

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
	/// ダウンロードエラーが起きたか
	/// </summary>
	public static bool IsError
	{
		get { return isError; }
	}

	public static void ClearError()
	{
		isError = false;
	}

	/// <summary>
	/// 初期化. Drops the downloads in progress and every opened bundle, and clears the error.
	/// </summary>
	public void Init()
	{
		foreach (S_AB_REQUEST req in requestList)
		{
			req.www.Dispose();
		}
		requestList.Clear();
		UnloadAll();
		ClearError();
	}

	/// <summary>
	/// 読み込み済みのアセットバンドルを返す. Null while it is not (yet) loaded.
	/// </summary>
	public static AssetBundle GetAssetBundle(string name, int ver)
	{
		AssetBundle bundle = null;
		Instance.loadedBundle.TryGetValue(GetKey(name, ver), out bundle);
		return bundle;
	}

	/// <summary>
	/// ダウンロードリクエストの登録. A bundle already loaded or already on its way is not
	/// requested again. SYNC returns only once the bundle is loaded or has failed.
	/// </summary>
	public static void RegDLRequest(string name, int ver, string ext, E_AB_REQUEST req = E_AB_REQUEST.ASYNC)
	{
		AssetBundleManager mgr = Instance;
		string key = GetKey(name, ver);
		if (mgr.loadedBundle.ContainsKey(key) || mgr.requestList.Exists(r => r.key == key))
		{
			return;
		}

		S_AB_REQUEST request = new S_AB_REQUEST();
		request.key = key;
		request.url = GetURL(name, ext);
		request.www = (ver < 0) ? new WWW(request.url) : WWW.LoadFromCacheOrDownload(request.url, ver);

		if (req == E_AB_REQUEST.SYNC)
		{
			while (!request.www.isDone)
			{
				System.Threading.Thread.Sleep(1);
			}
			mgr.FinishRequest(request);
		}
		else
		{
			mgr.requestList.Add(request);
		}
	}

	/// <summary>
	/// アセットバンドルの解放
	/// </summary>
	public static void Unload(string name, int ver, bool unloadAllLoadedObjects)
	{
		AssetBundleManager mgr = Instance;
		string key = GetKey(name, ver);
		AssetBundle bundle = null;
		if (mgr.loadedBundle.TryGetValue(key, out bundle))
		{
			bundle.Unload(unloadAllLoadedObjects);
			mgr.loadedBundle.Remove(key);
		}
	}

	/// <summary>
	/// 全アセットバンドルの解放. Objects already loaded from them stay alive.
	/// </summary>
	public static void UnloadAll()
	{
		AssetBundleManager mgr = Instance;
		foreach (AssetBundle bundle in mgr.loadedBundle.Values)
		{
			bundle.Unload(false);
		}
		mgr.loadedBundle.Clear();
	}

	/// <summary>
	/// キャッシュ済みか. Only versioned bundles are cached.
	/// </summary>
	public static bool IsAssetBundleCached(string name, string ext, int ver)
	{
		if (ver < 0)
		{
			return false;
		}
		return Caching.IsVersionCached(GetURL(name, ext), ver);
	}

	void Update()
	{
		for (int i = 0; i < requestList.Count; )
		{
			S_AB_REQUEST request = requestList[i];
			if (request.www.isDone)
			{
				requestList.RemoveAt(i);
				FinishRequest(request);
			}
			else
			{
				++i;
			}
		}
	}

	/// <summary>
	/// ダウンロード完了: keeps the opened bundle, or raises the error.
	/// </summary>
	private void FinishRequest(S_AB_REQUEST request)
	{
		AssetBundle bundle = null;
		if (string.IsNullOrEmpty(request.www.error))
		{
			bundle = request.www.assetBundle;
		}

		if (bundle != null)
		{
			loadedBundle[request.key] = bundle;
		}
		else
		{
			Debug.LogError("AssetBundle download error : " + request.url + " " + request.www.error);
			isError = true;
		}
		request.www.Dispose();
	}

	private static string GetKey(string name, int ver)
	{
		return name + "@" + ver;
	}

	private static string GetURL(string name, string ext)
	{
		return TQNetManager.ASSET + name + ext;
	}
}

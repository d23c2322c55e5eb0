using UnityEngine;
using System.Collections;

/// <summary>
/// アセットバンドルの一括ダウンロード
/// Fetches, one after another through AssetBundleManager, the bundles that the asset bundle list
/// (T_ASSET_BUNDLE) marks for download ahead of use: rows flagged as asset bundles whose timing
/// is not TT_NONE. Each one is unloaded again once it has arrived, so what stays is the engine's
/// cache; the scenes then load them from there.
/// </summary>
public class BackDownLoader : MonoBehaviour
{
	private bool isEndDL = true;		// ダウンロード完了
	private bool isError = false;		// ダウンロードエラー

	private static BackDownLoader _instance = null;

	public static BackDownLoader Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (BackDownLoader)FindObjectOfType(typeof(BackDownLoader));
				if (_instance == null)
				{
					GameObject obj = new GameObject(typeof(BackDownLoader).ToString());
					_instance = obj.AddComponent<BackDownLoader>();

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

	public bool IsError
	{
		get { return isError; }
	}

	public bool IsEndDL()
	{
		return isEndDL;
	}

	/// <summary>
	/// ダウンロード開始. With _isSkipCached, bundles already cached at their listed version are
	/// not fetched again.
	/// </summary>
	public void StartDL(bool _isSkipCached)
	{
		StopAllCoroutines();
		isEndDL = false;
		isError = false;
		StartCoroutine(DownloadImpl(_isSkipCached));
	}

	private IEnumerator DownloadImpl(bool _isSkipCached)
	{
		FArrayAssetBundleData list = DataManager.GetArrayAssetBundle();
		// IDs run 1..NUM, as DataManager.GetAssetBundleVersion reads them.
		for (int i = 1; i < list.NUM + 1; ++i)
		{
			if (!list.GetAssetBundleF(i) || list.GetTimingType(i) == TimingType.TT_NONE)
			{
				continue;
			}

			string name = list.GetPrefabName(i);
			int ver = (int)list.GetVersion(i);
			string ext = GetExtension(list.GetExtensionType(i));
			if ((_isSkipCached && AssetBundleManager.IsAssetBundleCached(name, ext, ver))
				|| AssetBundleManager.GetAssetBundle(name, ver) != null)
			{
				continue;
			}

			AssetBundleManager.RegDLRequest(name, ver, ext, AssetBundleManager.E_AB_REQUEST.ASYNC);
			while (AssetBundleManager.GetAssetBundle(name, ver) == null)
			{
				if (AssetBundleManager.IsError)
				{
					isError = true;
					yield break;
				}
				yield return null;
			}
			AssetBundleManager.Unload(name, ver, false);
		}
		isEndDL = true;
	}

	private static string GetExtension(ExtensionType type)
	{
		switch (type)
		{
		case ExtensionType.EXT_BYTES:		return ".bytes";
		case ExtensionType.EXT_UNITY_3D:	return ResourceManager.BANDLE_EXT;
		}
		return string.Empty;
	}
}

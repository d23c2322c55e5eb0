/*
 * Loads a binary parameter table from an AssetBundle and serves 32-bit integer values from it by
 * index. Init clears the built flag and starts a coroutine. The coroutine requests the bundle
 * through AssetBundleManager and polls each frame until the bundle arrives or the manager reports
 * an error. It then loads the TextAsset, drops the 24-byte header and keeps the rest in
 * param_data. The data appears frames after Init returns, so callers poll IsBuild and
 * IsAssetBundleDLError before calling GetValue.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// パラメータデータ
/// </summary>
public class AdjustParam : MonoBehaviour {
	long data_size;			// ファイルのサイズ

	byte[] param_data;		// ファイルから読み込んだデータ

	bool isBuildData;		// データ構築が成功したか

	bool isAbDLError;		// AssetBundleがダウンロードできなかったか

	/// <summary>
	/// Leading bytes skipped in the loaded file; param_data starts right after them, so GetValue
	/// offsets count from the end of this header.
	/// </summary>
	int header_size = 24;	// ヘッダのサイズ

	/// <summary>
	/// 各パラメータのindex
	/// </summary>
	public enum E_PARAM : int
	{
		// パラメータ名			// index

		BASE_TOUCHX,			// 0  タッチ座標X値補正
		BASE_TOUCHY,			// 1  タッチ座標Y値補正
		GAUGE_SPEEDX,			// 2  ゲージの速度（※マイナス値で上から下に変化）
		GAUGE_SPEEDY,			// 3  ゲージの速度（※マイナス値で上から下に変化）
		FLASH_PERCENT,			// 4  発光率
		FRAME_RATE,				// 5  フレームレート
		TOUCH_RADIUS,			// 6  タッチ判定円の半径
		HIT_INTERVAL_TIMING,	// 7  ヒットインターバル個数（※ヒットタイミング用）
		HIT_INTERVAL_SWING,		// 8  ヒットインターバル個数（※スイング用）
		N_HIT_INTERVAL_NUM,		// 9  ヒットインターバル個数（※ネフテームレース用）
		N_HIT_RANGE,			// 10 ヒット範囲
		HIT_RANGE_PERFECT,		// 11 ヒット範囲（PERFECT）
		HIT_RANGE_GOOD,			// 12 ヒット範囲（GOOD）
		EFFECT_POWER,			// 13 エフェクトの倍率
		EFFECT_ANGRY,			// 14 怒りエフェクト倍率
		EFFECT_COMIC,			// 15 コミックエフェクト倍率
		EFFECT_SHAKE_SIZE,		// 16 振幅
		EFFECT_SHAKE_SIZE_MIN,	// 17 振幅（下限値）
		EFFECT_SHAKE_FREQ,		// 18 振動数
		EFFECT_SHAKE_FREQ_MIN,	// 19 振動数（下限値）

		TOTAL					// -  総数
	};

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init()
	{
		isBuildData = false;

		LoadFromAssetBundle();
	}

	/// <summary>
	/// 取得処理
	/// </summary>
	public int GetValue(global::E_PARAM param)
	{
		if (param_data == null)
		{
			Debug.LogError("param_data = null");
			return -1;
		}

		// Each parameter occupies an 8-byte slot, and its value is the 4 bytes at offset 4 within
		// the slot, read in machine byte order; for example, index 2 reads bytes 20 to 23 of
		// param_data. BitConverter throws for a slot that runs past the array end.
		return System.BitConverter.ToInt32(param_data, (8 * (int)param) + 4);
	}

	/// <summary>
	/// Assetsフォルダ内からの読み込み
	/// </summary>
	void LoadFromAssetsFolder()
	{
		// ファイルパス
		string path = "bundle/param/AdjustParam";

		// ファイル読み込み
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		byte[] t = asset.bytes;					// データ列

		// データの解析
		int data_size = t.Length;				// データサイズの取得

		// param_data is allocated only on the first load, and later loads copy into that same
		// array, so new data must fit in it. A file shorter than 24 bytes gives a negative size
		// and throws.
		if (param_data == null)
		{
			param_data = new byte[data_size - header_size];
		}
		System.Buffer.BlockCopy(t, header_size, param_data, 0, (int)(data_size - header_size));

		Resources.UnloadAsset(asset);

		isBuildData = true;
	}

	/// <summary>
	/// データ構築が成功したか取得
	/// </summary>
	public bool IsBuild()
	{
		return isBuildData;
	}

	/// <summary>
	/// AssetBundle内からの読み込み
	/// </summary>
	void LoadFromAssetBundle()
	{
		StartCoroutine(LoadFromAssetBundleImpl());
	}

	/// <summary>
	/// AssetBundleがダウンロードできなかったか取得
	/// </summary>
	public bool IsAssetBundleDLError
	{
		get
		{
			return isAbDLError;
		}
	}

	/// <summary>
	/// AssetBundle内からの読み込み(コルーチン)
	/// </summary>
	IEnumerator LoadFromAssetBundleImpl()
	{
		isAbDLError = false;

		// アセットバンドルのファイル名だけを切り出してdatファイルのパスにする(次回起動時読み込み用)
		string strExt = ".unity3d";
		string _bundleName = "AdjustParam";

		// バージョン指定あり(アセットバンドルを取ってくる・あったらスルー)
		// バージョン指定なし(バージョン指定なしで取れる)
		int _ver = -1;

		// ダウンロード準備
		AssetBundle _bundle = AssetBundleManager.GetAssetBundle(_bundleName, _ver);

		if (_bundle == null)
		{
			// ダウンロードリクエストを投げる
			AssetBundleManager.RegDLRequest(_bundleName, _ver, strExt, AssetBundleManager.E_AB_REQUEST.ASYNC);

			// Yields first, then asks the manager again; the loop ends when the bundle is returned
			// or the manager's error flag is set, and the error path sets isAbDLError so the load
			// below is skipped.
			while (_bundle == null)
			{
				yield return null;

				// アセットバンドルの再起チェック
				_bundle = AssetBundleManager.GetAssetBundle(_bundleName, _ver);

				// 途中でエラーが起きた場合はループを抜ける
				if (AssetBundleManager.IsError)
				{
					isAbDLError = true;

					break;
				}
			}
		}

		// ダウンロードエラーの際は処理を抜ける
		if (isAbDLError == false)
		{
			// ロード開始
			AssetBundleRequest _request = _bundle.LoadAsync(_bundleName, typeof(TextAsset));

			// Yielding the request suspends the coroutine until Unity finishes the asynchronous
			// load.
			while (!_request.isDone)
			{
				yield return _request;
			}

			// データの解析
			TextAsset _text = _request.asset as TextAsset;
			byte[] top = _text.bytes;
			int data_size = top.Length;				// データサイズの取得

			if (param_data == null)
			{
				param_data = new byte[data_size - header_size];
			}
			System.Buffer.BlockCopy(top, header_size, param_data, 0, (int)(data_size - header_size));

			// Set only after the copy, so IsBuild reports true only once param_data is filled.
			isBuildData = true;

			// アセットバンドルとデータを開放
			AssetBundleManager.Unload(_bundleName, _ver, false);
		}

		yield return null;
	}
}

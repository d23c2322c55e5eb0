/*
 * Loads a list of system messages from an asset bundle and serves them by enum index.
 * SysMsgManager.Instance finds or creates one persistent manager. Init starts a coroutine that
 * waits for the bundle, reads its text asset line by line into an FSysMsgArrayData and then marks
 * the data built. Each line becomes an FSysMsgData whose index is its line position and whose
 * message is its second tab-separated field. Until the coroutine finishes, or if the download
 * reports an error, the list is empty and GetMsg returns an empty string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// スクリプト以外のシステムメッセージ用の共通データ設定
/// </summary>
public class FSysMsgData {
	/// <summary>
	/// インデックスID
	/// </summary>
	protected int m_nIndex;

	/// <summary>
	/// メッセージ
	/// </summary>
	protected string m_strMes = string.Empty;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_strMsg"></param>
	/// <param name="_nIndex"></param>
	public FSysMsgData(string _strMsg, int _nIndex) {

		// A null string leaves the index at 0 and the message empty.
		if(_strMsg != null) {
			//タブで分割
			string[] msg = _strMsg.Split("\t"[0]);
			m_nIndex = _nIndex;
			// Only the field after the first tab is kept, so "A\tHello" gives "Hello". The first
			// field is discarded, and the index comes from the caller rather than the text.
			m_strMes = msg[1];
		}
	}

	/// <summary>
	/// インデックス
	/// </summary>
	public int INDEX {
		get { return m_nIndex; }
	}

	/// <summary>
	/// メッセージ
	/// </summary>
	public string MES {
		get { return m_strMes; }
	}
}

/// <summary>
/// フィールド相互イベント等の共通データ相当配列
/// </summary>
public class FSysMsgArrayData {
	/// <summary>
	/// データ配列
	/// </summary>
	protected List<FSysMsgData> m_arData;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public FSysMsgArrayData() {
		m_arData = new List<FSysMsgData>();
	}

	/// <summary>
	/// データ行数取得
	/// </summary>
	public int NUM {
		get { return m_arData.Count; }
	}

	/// <summary>
	/// 指定番号のデータを返す
	/// </summary>
	/// <param name="_nIndex"></param>
	/// <returns></returns>
	public FSysMsgData GetData(int _nIndex) {

		//範囲チェック
		if(_nIndex < 0 || NUM <= _nIndex) {
			// Out-of-range indexes log and return null instead of throwing.
			Debug.Log("Message Index Invalid : "+_nIndex);
			return null;
		}

		return m_arData[_nIndex];
	}

    // メッセージのIDから、セットされているメッセージを取得
    public FSysMsgData FindByID(int _nIndex)
    {
        // Linear search by INDEX that returns the first match or null. Because SetData numbers
        // entries by position, this finds the same entry as GetData for data loaded through
        // SetData.
        return m_arData.Find(k => k.INDEX == _nIndex);
    }

    /// <summary>
	/// データ作成
	/// </summary>
	/// <param name="_strMsg"></param>
	/// <param name="_nIndex"></param>
	/// <returns></returns>
	protected FSysMsgData CreateData(string _strMsg, int _nIndex) {
		return new FSysMsgData(_strMsg,_nIndex);
	}

	/// <summary>
	/// データ設定
	/// </summary>
	/// <param name="_text"></param>
	public void SetData(TextAsset _text) {
		List<string> lsData = new List<string>();

		//テキストデータを分解
		string str = string.Empty;
		// In each line, a backslash followed by n becomes a newline character before parsing.
		StringReader sr = new StringReader(_text.text);

		//1行ずつ分解
		while((str = sr.ReadLine()) != null) {

			//取り込んでいる改行記号を置換して標準のに合わせる
			lsData.Add(str.Replace("\\n","\n"));
		}

		// Entries are appended after any existing ones and numbered from 0 by line, so a second
		// call on the same instance adds a second set that also starts at 0.
		for(int i = 0; i < lsData.Count; ++i){
			//データ作成
			FSysMsgData data = CreateData(lsData[i],i);
		
			//登録
			m_arData.Add(data);
		}
	}

	/// <summary>
	/// データ設定
	/// </summary>
	/// <param name="_text"></param>
	public void SetData(string[] _text) {

		//取り込んでいる改行記号を置換して標準のに合わせる
		for(int i = 0; i < _text.Length; ++i) {
			// The caller's array elements are rewritten in place.
			_text[i] = _text[i].Replace("\\n","\n");
		}

		for(int i = 0; i < _text.Length; ++i) {
			//データ作成
			FSysMsgData data = CreateData(_text[i],i);

			//登録
			m_arData.Add(data);
		}
	}
}

/// <summary>
/// メッセージマネージャー
/// クラス定義
/// </summary>
[DisallowMultipleComponent]
public class SysMsgManager : MonoBehaviour {
    //====================================================
    //変数
	/// <summary>
	/// メッセージデータ
	/// </summary>
	protected FSysMsgArrayData m_msgData;
    /// <summary>
    /// True only after the coroutine has parsed the bundle; Init checks it so it does not load
    /// again.
    /// </summary>
    private bool _isDataBuild;


    /// <summary>
    /// Set when AssetBundleManager reports an error while this manager waits for the download; it
    /// is reset at the start of each load.
    /// </summary>
    private bool isAbDLError;


    //----------------------------------------------------
    //プロパティ
    /// <summary>
    /// static property
    /// </summary>
    private static SysMsgManager m_instance = null;
    public static SysMsgManager Instance {
        get {
            // Lookup order is an existing SysMsgManager in the scene, then an instance of the
            // prefab at prefab/script/SysMsgManager, then a new GameObject with the component
            // added.
            if (m_instance == null) {
                m_instance = (SysMsgManager)FindObjectOfType(typeof(SysMsgManager));

                if (m_instance == null) {
                    string filepath = "prefab/script/" + typeof(SysMsgManager).ToString();
                    Object res = Resources.Load(filepath);
                    GameObject prefab = (res != null) ? Instantiate(res) as GameObject : null;
                    if (prefab != null) {
                        m_instance = prefab.GetComponent<SysMsgManager>();
                    }
                    if (m_instance == null) {
                        prefab = new GameObject(typeof(SysMsgManager).ToString());
                        m_instance = prefab.AddComponent<SysMsgManager>();
                    }
                    // The instance is parented under a Managers object marked DontDestroyOnLoad,
                    // so it persists across scene loads.
                    GameObject manager = GameObject.Find("Managers");
                    if (manager == null) {
                        manager = new GameObject("Managers");
                    }
                    DontDestroyOnLoad(manager);
                    m_instance.transform.parent = manager.transform;
                }
                // Runs whenever the cached reference was null, including when an existing scene
                // object was found, and resets its data to empty and unbuilt.
                m_instance.InitInternal();
            }
            return m_instance;
        }
    }

    //----------------------------------------------------
    //メソッド

    /// <summary>
    /// 共通的な初期化
    /// </summary>
    void InitInternal() {
        m_msgData = new FSysMsgArrayData();
        _isDataBuild = false;
    }

    public bool IsBuild() {
        return _isDataBuild;
    }

    /// <summary>
    /// Clearing the flag first makes Init start a fresh load even after a successful one.
    /// </summary>
    public void Rebuild() {
        _isDataBuild = false;
        Init();
    }

    /// <summary>
    /// メッセージ初期化
    /// </summary>
    public void Init() {
        if(!_isDataBuild) {

            string bundleName = "T_SYS_MSG";
            // The same name and version are used for the cache lookup, the download request and
            // the unload.
            int version = DataManager.GetAssetBundleVersion(bundleName);
            StartCoroutine(SetDataFromAssetBundle(bundleName, version));
        }
    }

	/// <summary>
	/// 指定番号のメッセージを返す
	/// </summary>
	/// <param name="_nIndex"></param>
	/// <returns></returns>
	protected FSysMsgData GetDataInternal(int _nIndex) {

		//範囲チェック
		if(_nIndex < 0 || m_msgData.NUM <= _nIndex) {
			// Before any data is loaded, NUM is 0, so every index ends up here.
			Debug.Log("Message Index Invalid : "+_nIndex);
			return null;
		}

		return m_msgData.GetData(_nIndex);
	}

	/// <summary>
	/// 指定番号のメッセージを返す
	/// </summary>
	/// <param name="_eMsg"></param>
	/// <returns></returns>
	static public string GetMsg(E_SYS_MSG _eMsg) {
		// The enum's integer value is the line position in the message file, so a value of 3 reads
		// the fourth line.
		FSysMsgData data = Instance.GetDataInternal((int)_eMsg);
		if(data == null) {
			Debug.LogError("No Message Data : "+(_eMsg) + " count :"+(int)_eMsg);
            return string.Empty;
		}
		return data.MES;
	}

    public bool IsAssetBundleDLError
    {
        get
        {
            return isAbDLError;
        }
    }

    IEnumerator SetDataFromAssetBundle(string _bundleName, int _ver)
    {
        isAbDLError = false;
        string strExt = ".unity3d";

        //ＤＬ済の場合、ＤＬを実行するとエラーに
        AssetBundle _bundle = AssetBundleManager.GetAssetBundle(_bundleName, _ver);
        // A cached bundle is used directly. Otherwise one download request is registered, and the
        // bundle is polled once per frame until it appears or the manager's error flag is set.
        if(_bundle == null)
        {
            AssetBundleManager.RegDLRequest(_bundleName, _ver, strExt);
            while(_bundle == null)
            {
                yield return null;
                _bundle = AssetBundleManager.GetAssetBundle(_bundleName, _ver);
                if(AssetBundleManager.IsError)
                {
                    isAbDLError = true;
                    break;
                }
            }//while
        }
        // On error the data stays unbuilt and IsAssetBundleDLError reports it; a later Rebuild
        // starts another load.
        if(!isAbDLError)
        {
            // The text asset inside the bundle has the same name as the bundle.
            AssetBundleRequest _request = _bundle.LoadAsync(_bundleName, typeof(TextAsset));
            while(!_request.isDone)
            {
                yield return _request;
            }
            TextAsset _text = _request.asset as TextAsset;
            // A fresh list replaces the old one, so a rebuild does not append to the previous
            // messages.
            m_msgData = new FSysMsgArrayData();
            m_msgData.SetData(_text);

            AssetBundleManager.Unload(_bundleName, _ver, false);
            // Set only after parsing and unloading, so IsBuild returns true only once the messages
            // can be read.
            _isDataBuild = true;
        }//!isAbDLError

        yield return null;
    }
}

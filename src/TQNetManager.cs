/*
 * Holds the client's network settings, session ID and player ID in one persistent Unity object,
 * and fills the settings from config text. Every static property reads or writes through Instance,
 * so the first access finds or creates the object and keeps it across scene loads. Init must come
 * after that access: it reads the built-in config, then the file under the persistent data path,
 * then makes sure a device UUID is stored. Login and user-data state are worked out from the
 * session ID and player ID rather than kept as separate flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// このゲームの独自拡張ネットワークマネージャ
/// </summary>
public class TQNetManager : MonoBehaviour
{
    public TQNetManager()
    {
    }

    /// <summary>
    /// Both the setter and ReadConfig write each setting, so whichever runs last wins, and every
    /// setting stays empty until one of them runs.
    /// </summary>
    string m_strURL = string.Empty;
    string m_strSSL = string.Empty;
    string m_strKEY = string.Empty;
    string m_strASSET = string.Empty;
    string m_strHTML = string.Empty;

    public void SetURL(string strURL)
    {
        m_strURL = strURL;
    }

    /// <summary>
    /// Going through Instance means this static getter can create the manager, but it does not call
    /// Init, so it returns empty until something sets the value.
    /// </summary>
    public static string URL
    {
        get { return TQNetManager.Instance.m_strURL; }
    }

    public void SetSSL(string strSSL)
    {
        m_strSSL = strSSL;
    }

    public static string SSL
    {
        get { return TQNetManager.Instance.m_strSSL; }
    }

    public void SetKEY(string strKEY)
    {
        m_strKEY = strKEY;
    }

    public static string KEY
    {
        get { return TQNetManager.Instance.m_strKEY; }
    }

    public void SetASSET(string strASSET)
    {
        m_strASSET = strASSET;
    }

    public static string ASSET
    {
        get { return TQNetManager.Instance.m_strASSET; }
    }

    public void SetHTML(string strHTML)
    {
        m_strHTML = strHTML;
    }

    public static string HTML
    {
        get { return TQNetManager.Instance.m_strHTML; }
    }

    string m_strTYPE = string.Empty;

    public void SetServerType(string strTYPE)
    {
        m_strTYPE = strTYPE;
    }

    public static string TYPE
    {
        get { return TQNetManager.Instance.m_strTYPE; }
    }

    string m_strClientIP = string.Empty;

    public void SetClientIP(string strClientIP)
    {
        m_strClientIP = strClientIP;
    }

    public static string ClientIP
    {
        get { return TQNetManager.Instance.m_strClientIP; }
    }

    string m_strSessionID = string.Empty;
    /// <summary>
    /// IsLogin counts any non-empty value here as logged in, so assigning string.Empty is what
    /// marks the session as ended.
    /// </summary>
    public static string SID
    {
        get { return TQNetManager.Instance.m_strSessionID; }
        set { TQNetManager.Instance.m_strSessionID = value; }
    }

    uint m_player_id = 0;
    /// <summary>
    /// Zero means there is no player yet, and IsExistUserData reports false until a nonzero ID is
    /// assigned.
    /// </summary>
    public static uint PID
    {
        get { return TQNetManager.Instance.m_player_id; }
        set { TQNetManager.Instance.m_player_id = value; }
    }

    public static bool IsLogin()
    {
        return TQNetManager.Instance.m_strSessionID != string.Empty ? true : false;
    }

    public static bool IsExistUserData()
    {
        return TQNetManager.Instance.m_player_id != 0 ? true : false;
    }

    /// <summary>
    /// Generates a UUID only when VConfigData returns an empty one, then stores and saves it; Init
    /// calls this after the config has been read.
    /// </summary>
    public static void MakeUUID()
    {
        string uuid = VConfigData.GetUUID();
        if (uuid == string.Empty)
        {
            // GUID作成
            uuid = System.Guid.NewGuid().ToString("N"); // ハイフンなし 32 文字
            VConfigData.SetUUID(uuid);
            VConfigData.Save();

            Debug.Log("UUID: " + uuid);
        }



    }

    bool m_bInitialized = false;

    /// <summary>
    /// Only the Instance getter fills this cache, and Init checks it, so Init does nothing until
    /// Instance has been read at least once.
    /// </summary>
    static TQNetManager _instance = null;

    public static TQNetManager Instance
    {
        get
        {
            // Lookup order is an existing component in the scene, then the prefab at Resources
            // path prefab/script/TQNetManager, then a new empty GameObject with the component
            // added.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType(typeof(TQNetManager)) as TQNetManager;
                if (_instance == null)
                {
                    string Exp = "prefab/script/" + (typeof(TQNetManager)).ToString();
                    UnityEngine.Object Prefab = Resources.Load(Exp);
                    GameObject GObj = Prefab != null ? GameObject.Instantiate(Prefab) as GameObject : null;
                    if (GObj != null)
                    {
                        _instance = GObj.GetComponent<TQNetManager>();
                    }

                    if (_instance == null)
                    {
                        // いまだ見つからなかった時は強制的に作る。
                        GObj = new GameObject((typeof(TQNetManager)).ToString());
                        _instance = GObj.AddComponent<TQNetManager>();
                    }

                    // The manager is placed under a shared Managers object, which is created if it
                    // does not exist, and that object is kept across scene loads.
                    GameObject Parent = GameObject.Find("Managers");
                    if (Parent == null)
                    {
                        Parent = new GameObject("Managers");
                    }
                    DontDestroyOnLoad(Parent);

                    _instance.transform.parent = Parent.transform;

                }
                // InitImpl runs whenever the cache was empty, including when the component was
                // already in the scene.
                _instance.InitImpl();
            }
           
            return _instance;
        }
    }

    /// 初期化
    public void Init()
    {
        if (_instance != null)
        {
            // Repeat calls return here, so the config is read and the UUID checked at most once
            // per instance.
            if (m_bInitialized)
            {
                return;
            }

            // 念のために設定ファイルが無くてもいいようにコンパイル時に組込んでおく
            TextAsset textAsset = (Resources.Load("net/NetConfig")) as TextAsset;
            // The built-in asset is read first so that the file read next overrides any key it
            // repeats; keys the file leaves out keep their built-in values.
            if (textAsset != null)
            {
                ReadConfig(textAsset.text);
            }

            // 読み込む
            string path = Application.persistentDataPath + "/Net/NetConfig.txt";
            if (System.IO.File.Exists(path))
            {
                string setting = System.IO.File.ReadAllText(path);
                ReadConfig(setting);
            }

            MakeUUID();

            m_bInitialized = true;
        }
    }

    public  void Update()
    {

    }

    public bool IsConnecting()
    {
        // The connection state lives in TQProtocolManager, and this method only forwards the
        // query.
        return TQProtocolManager.Instance.IsConnecting();
    }

    void InitImpl()
    {
        // マネージャ群は，プロジェクト中で１つ
        DontDestroyOnLoad(this.gameObject);
    }

    void ReadConfig(string text)
    {
        System.IO.StringReader reader = new System.IO.StringReader(text);

        string line = string.Empty;
        while ((line = reader.ReadLine()) != null)
        {
            // 項目と値に分割
            string[] tokens = line.Split('=');
            // Lines without '=' are skipped, and only the first two parts are used, so "KEY=ab=c"
            // sets KEY to "ab". Keys are matched exactly with no trimming, so "URL =x" falls to
            // the error case.
            if (tokens.Length < 2)
            {
                continue;
            }

            string setting = tokens[0];
            string valuestr = tokens[1];

            switch (setting)
            {
                case "URL":
                    m_strURL = valuestr;
                    Debug.Log("set URL :[" + m_strURL + "]");
                    break;
                case "SSL":
                    m_strSSL = valuestr;
                    Debug.Log("set SSL :[" + m_strSSL + "]");
                    break;
                case "KEY":
                    m_strKEY = valuestr;
                    Debug.Log("set KEY :[" + m_strKEY + "]");
                    break;
                case "ASSET":
                    m_strASSET = valuestr;
                    Debug.Log("set ASSET:[" + m_strASSET + "]");
                    break;
                case "HTML":
                    m_strHTML = valuestr;
                    Debug.Log("set HTML :[" + m_strHTML + "]");
                    break;
                case "TYPE":
                    m_strTYPE = valuestr;
                    Debug.Log("set TYPE :[" + m_strTYPE + "]");
                    break;
                default:
                    // An unknown key is logged and skipped, and reading continues with the next
                    // line.
                    Debug.LogError("No Valid Config : " + setting);
                    break;
            }
        }
    }

    static Dictionary<string, int> jq;

}

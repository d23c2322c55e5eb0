/*
 * Singleton that owns scene transitions. Callers reserve a scene with RequestChangeScene, and
 * Update turns the reservation into nextScene through SetNextInternal. ChangeScene then fades out,
 * rotates the previous, current and next scene types and starts the asynchronous level load. The
 * loaded scene reports back through FinishBuildScene, which stores its script for deactivation on
 * the next change, restores vSync and optionally fades in. One dictionary both validates requested
 * scenes and supplies the level name to load.
 */
using UnityEngine;
using System.Collections.Generic;


public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// シーンチェンジ時下の処理
    /// </summary>
    private enum ChangeSceneState
    {
        /// <summary>
        /// ロード待ち
        /// </summary>
        REQ_LOAD,            
        /// <summary>
        /// ロード中
        /// </summary>
        WAIT_LOAD,			
        /// <summary>
        /// シーン変更リクエスト
        /// </summary>
        REQ_CHANGE_SCENE,	
        
        /// <summary>
        /// シーンチェンジ最大値
        /// </summary>
        MAX_STATE,			
        /// <summary>
        /// 無効値
        /// </summary>
        INVALID = -1,
    };

    /// <summary>
    /// Fields are filled in the constructor so the name map exists before InitImpl reads it on
    /// first access to Instance.
    /// </summary>
    public SceneManager()
    {
        sceneName = new Dictionary<SceneType, string>();
        // Each value must equal a level name, because InitImpl compares it with the loaded level's
        // name and ChangeScene loads by it.
        sceneName.Add(SceneType.ST_START, "title");
        sceneName.Add(SceneType.ST_USER_SETTING, "user_setting");
        sceneName.Add(SceneType.ST_AREA, "area");
        sceneName.Add(SceneType.ST_BATTLE, "battle");
        sceneName.Add(SceneType.ST_RESULT, "result");
        sceneName.Add(SceneType.ST_EVENT, "event");
        sceneName.Add(SceneType.ST_MITAMA, "mitama");
        sceneName.Add(SceneType.ST_GACHA, "gacha");
        sceneName.Add(SceneType.ST_SHOP, "shop");
        sceneName.Add(SceneType.ST_OTHER_MENU, "other");
        sceneName.Add(SceneType.ST_KYOUTOU, "kyoutou");
        sceneName.Add(SceneType.ST_ATTENTION, "attention");
        sceneName.Add(SceneType.ST_PROLOGUE, "prologue");
        sceneName.Add(SceneType.ST_TRAINING_BATTLE, "TrainingBattle");
        sceneName.Add(SceneType.ST_RECEPTION, "Reception");
        sceneName.Add(SceneType.ST_TRAINING_RESULT, "TrainingResult");

        nowScene = SceneType.INVALID_SCENE_TYPE;
        nextScene = SceneType.INVALID_SCENE_TYPE;
        prevScene = SceneType.INVALID_SCENE_TYPE;
        reserveScene = SceneType.INVALID_SCENE_TYPE;
        bannerType = TerritoryBannerType.INVALID_TERRITORY_BANNER_TYPE;

        changeSceneState = ChangeSceneState.INVALID;
    }


    ////////////////////////////////////////

    /// シングルトン実装

    static private SceneManager _instance = null;

    ////////////////////////////////////////

    /// <summary>
    /// 今のシーンタイプ
    /// </summary>
    public SceneType NowScene
    {
        get
        {
            return nowScene;
        }
    }

    /// <summary>
    /// 前回のシーンタイプ
    /// </summary>
    public SceneType PrevScene
    {
        get
        {
            return prevScene;
        }
    }

    /// <summary>
    /// バナータイプ
    /// </summary>
    public TerritoryBannerType BannerType
    {
        get
        {
            return bannerType;
        }
        set
        {
            bannerType = value;
        }
    }

    /// <summary>
    /// インスタンス取得
    /// </summary>
    static public SceneManager Instance
    {
        get
        {
            // The first access looks for an existing SceneManager, then for a prefab under
            // Resources at prefab/script/SceneManager, and finally creates a bare GameObject. Only
            // a newly created or instantiated manager is put under the persistent Managers object;
            // one found in the scene keeps its own parent.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SceneManager)) as SceneManager;

                if (_instance == null)
                {
                    string path = "prefab/script/" + typeof(SceneManager).ToString();

                    var prefab = Resources.Load(path);
                    var obj = prefab != null ? Instantiate(prefab) as GameObject : null;
                    if (obj != null)
                    {
                        _instance = obj.GetComponent<SceneManager>();
                    }

                    if (_instance == null)
                    {
                        obj = new GameObject(typeof(SceneManager).ToString());
                        _instance = obj.AddComponent<SceneManager>();
                    }

                    GameObject mgrs = GameObject.Find("Managers");
                    if (mgrs == null)
                    {
                        mgrs = new GameObject("Managers");
                    }
                    DontDestroyOnLoad(mgrs);

                    _instance.transform.parent = mgrs.transform;
                }

                // InitImpl runs once, on whichever path first set the instance.
                _instance.InitImpl();
            }

            return _instance;
        }
    }

	/// <summary>
	/// Has no body, so calling it only makes the Instance getter create the singleton.
	/// </summary>
	public	void	Init()
	{
	}

    /// <summary>
    /// 引数で指定したシーンがあるかどうか調べる
    /// </summary>
    /// <param name="scene">調べたいシーンタイプ</param>
    /// <returns>true:指定したシーンがある false:指定したシーンはない</returns>
    static public bool IsValidScene(SceneType scene)
    {
        // Checks only the integer range 0 to 15. SetNextInternal separately checks whether the
        // scene has a level name.
        return (0 <= (int)scene) && ((int)scene < 16);
    }

    /// <summary>
    /// シーン変更リクエスト
    /// </summary>
    public void RequestChangeScene(SceneType scene, bool isForce = false)
    {
        // Notifications stay off until the next scene calls FinishBuildScene. The request is only
        // stored here: Update acts on it on a later frame, and a newer request made before then
        // replaces it.
        UIManager.SetEventNotification(false);

        reserveScene = scene;
        isForceChangeScene = isForce;
    }

    /// <summary>
    /// シーンの初期化が終わったときに呼ばれる関数
    /// </summary>
    /// <param name="nowScene">今のシーン</param>
    public void FinishBuildScene(SceneFoundation nowScene, bool isFadeIn = true)
    {
        // Restores the vSync count that ChangeScene sets to 0 while loading, and the second log
        // measures time from the start of that load.
        QualitySettings.vSyncCount = 2;
        Debug.Log(string.Format("################################ end change scene time :: {0} ################################", Time.realtimeSinceStartup));
        Debug.Log(string.Format("################################ change scene time :: {0} ################################", Time.realtimeSinceStartup - changeSceneStartTime));

        // Kept so the next ChangeScene can deactivate this scene's GameObject before fading out.
        nowSceneScript = nowScene;

        // Passing false leaves the fade-in to the caller, as the title and ticket-gacha paths do.
        if (isFadeIn)
        {
            UIManager.Instance.FadeIn(-1f);
        }

        UIManager.SetEventNotification(true);
    }

    public bool IsWaitingSceneChange()
    {
        return isWaitingSceneChange;
    }

    public void SetWaitingSceneChange(bool flag)
    {
        isWaitingSceneChange = flag;
    }


    /// <summary>
    /// 毎フレーム呼ばれる
    /// </summary>
    void Update()
    {
        // 予約シーンがあるかどうか
        if (IsValidScene(reserveScene))
        {
            // シーン変えていいか
            SetNextInternal(reserveScene);
            // Cleared even when SetNextInternal rejects the scene, so a bad request is not retried
            // every frame.
            reserveScene = SceneType.INVALID_SCENE_TYPE;
        }

        // シーンを変えるかどうか
        if (IsNeedChangeScene())
        {
            // Called on each frame while IsNeedChangeScene holds, because the fade and the load
            // are spread over several frames.
            ChangeScene();
        }
    }

    /// <summary>
    /// 初期化関数
    /// </summary>
    private void InitImpl()
    {

        // Matches the loaded level's name against the map. With no match, nowScene stays
        // INVALID_SCENE_TYPE and only the invalid message is logged.
        string curSceneName = Application.loadedLevelName;
        foreach (var scene in sceneName)
        {
            if (scene.Value.Equals(curSceneName))
            {
                nowScene = scene.Key;
            }
        }

        if (IsValidScene(nowScene))
        {
            Debug.Log("Initialized Scene name => " + sceneName[nowScene]);
        }
        else
        {
            Debug.Log("Initialized Scene Invalid => " + nowScene);
        }
    }

    /// <summary>
    /// シーン変更処理
    /// </summary>
    private void ChangeScene()
    {
        // シーン変更実行

        if (!UIManager.Instance.IsFading())
        {
            // The first call hides the current scene and starts the fade-out. Loading waits for a
            // frame where UIManager is fading, fully blacked out and showing no touch effect.
            if (nowSceneScript != null)
            {
                nowSceneScript.gameObject.SetActive(false);
            }

            UIManager.Instance.FadeOut();
        }
        else if (UIManager.Instance.IsBlackOut() && !UIManager.Instance.IsActiveTouchEffect())
        {
            // FadeOutの最後まで

            switch (changeSceneState)
            {
                case ChangeSceneState.REQ_LOAD:     // ロード待ち

                    // カメラを消す
                    isForceChangeScene = false;
                    
                    CameraManager.Instance.DetachSceneCamera();
                    
                    // Scene types rotate here. For example, going from area to battle gives
                    // prevScene area, nowScene battle and a cleared nextScene, which
                    // IsNeedChangeScene then reads as nothing pending.
                    prevScene = nowScene;
                    nowScene = nextScene;
                    nextScene = SceneType.INVALID_SCENE_TYPE;

                    UIManager.Instance.ChangeScene();

                    Debug.Log("Change Scene:" + sceneName[nowScene]);

                    nowSceneScript = null;

                    changeSceneStartTime = Time.realtimeSinceStartup;
                    QualitySettings.vSyncCount = 0;

                    Debug.Log(string.Format("################################ start change scene time :: {0} ################################", Time.realtimeSinceStartup));

                    // nowScene already holds the target, so its level name is loaded, and the
                    // operation is kept for the WAIT_LOAD check.
                    asyncOperation = Application.LoadLevelAsync(sceneName[nowScene]);

                    changeSceneState = ChangeSceneState.WAIT_LOAD;

                    break;

                case ChangeSceneState.WAIT_LOAD:    // ロード中
                    if (asyncOperation.isDone)
                    {
                        changeSceneState = ChangeSceneState.REQ_CHANGE_SCENE;
                    }
                    break;

                case ChangeSceneState.REQ_CHANGE_SCENE:	// シーン変更
                    changeSceneState = ChangeSceneState.INVALID;

                    asyncOperation = null;
                    Debug.Log(string.Format("################################ end LoadLevel time :: {0} ################################", Time.realtimeSinceStartup));


                    break;
            }
        }
    }

    /// <summary>
    /// シーン変更判定
    /// </summary>
    /// <returns>trueでシーン呼び出し</returns>
    private bool IsNeedChangeScene()
    {
        // 変更するシーンがあるかどうか
        if (nextScene == SceneType.INVALID_SCENE_TYPE)
        {
            return false;
        }

        // A request for the current scene is ignored unless it was forced. For example, now area
        // and next area returns false, while now area and next battle returns true.
        if (nowScene == nextScene && !isForceChangeScene)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 内部的にシーンを設定する
    /// </summary>
    /// <param name="scene">次のシーン</param>
    /// <returns>true:設定に成功 false:設定に失敗</returns>
    protected bool SetNextInternal( SceneType scene )
    {
        // A scene with no level name is refused with an error and leaves nextScene as it was.
        if (!sceneName.ContainsKey(scene))
        {
            Debug.LogError("No Exist Scene [" + scene + "]");
            return false;
        }

        nextScene = scene;

        // Restarts the transition steps from the beginning for the new target.
        changeSceneState = ChangeSceneState.REQ_LOAD;


        Debug.Log("Reserve Scene:" + sceneName[nextScene]);

        return true;
    }

    Dictionary<SceneType, string> sceneName;        // シーンの名前,外部公開は考えていないので、直接ここに追加する
    SceneType nowScene;                             // 今のシーン
    SceneType nextScene;                            // 次のシーン
    SceneType prevScene;                            // 前のシーン
    SceneType reserveScene;                         // 予約されているシーン

    /// <summary>
    /// Only stored and returned through its two accessors in this class.
    /// </summary>
    bool isWaitingSceneChange;

    TerritoryBannerType bannerType = TerritoryBannerType.INVALID_TERRITORY_BANNER_TYPE;    // バナータイプ

    bool isForceChangeScene = false;    // 無理やりシーンを切り替えるかどうか

    float changeSceneStartTime = 0.0f;

    SceneFoundation nowSceneScript = null;    // 今のシーンの処理

    ChangeSceneState changeSceneState = ChangeSceneState.INVALID;      // シーンチェンジの状態
    AsyncOperation asyncOperation;
}

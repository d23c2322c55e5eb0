/*
 * Queues resource requests by file name, loads them from Resources or from asset bundles through
 * coroutines, keeps the results in a cache, and drives a loading window with a percent label and a
 * gauge. Callers reserve paths with ReserveLoad or ReserveLoadList, then call StartLoad. StartLoad
 * swaps the two request queues and starts one coroutine per request. Each coroutine raises the
 * finished counter when it ends, whatever the outcome. Every frame, Update calls SyncLoad, which
 * sets the state back to WAIT once the finished count reaches the started count, and then calls
 * UpdateLoadingProgress, which shows or hides the window from that state and those counters.
 * Loaded objects stay cached under their file name until UnloadAssets or UnloadUnusedAssets
 * removes them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// Unity calls Update on this component every frame, so loading only moves forward while an
/// instance is active in the scene; Instance finds or creates that instance.
/// </summary>
public class ResourceManager : MonoBehaviour {
    public enum E_TYPE
    {
        PREFAB,
        TEXTURE,
        TEXT,
        SOUND
    }

    /// <summary>
    /// One pending request, stored in a queue under its file name, so two paths ending in the same
    /// file name count as one request.
    /// </summary>
    public class S_LOAD_QUEUE
    {
        public string pstrPath;
        public string pstrName;
        public AssetBundle asset;
        public bool bLocalResource;
        public bool bExistUpdate;
        public bool bStatic;
        public E_TYPE eType;
        public S_LOAD_QUEUE( string _pstrPath, bool _bLocalResource, bool _bStatic = false, E_TYPE _eType = E_TYPE.PREFAB )
        {
            pstrPath = _pstrPath;
            // The key is only the last path segment, so "UI/Icons/star" and "FX/star" both become
            // "star".
            pstrName = GetPathToName( _pstrPath );
            bStatic = _bStatic;
            bLocalResource = _bLocalResource;
            bExistUpdate = false;
            asset = null;
            eType = _eType;
        }
    }
    /// <summary>
    /// One cache entry. bStatic keeps it through UnloadUnusedAssets(false) and through UnloadAssets
    /// without bStaticRelease; bLocal false means unloading also releases its bundle through
    /// AssetBundleManager.Unload.
    /// </summary>
    public class S_CONTENTS
    {
        public UnityEngine.Object goSource;
        public string pstrPath;
        public string strName;
        public int nVer;
        public bool bStatic;
        public bool bLocal;
        public E_TYPE eType;
        public S_CONTENTS(UnityEngine.Object _goSource, E_TYPE _eType, string _pstrPath, int _nVer, bool _bLocal , bool _bStatic)
        {
            goSource = _goSource;
            eType = _eType;
            pstrPath = _pstrPath;
            strName = GetPathToName( _pstrPath );
            bStatic = _bStatic;
            bLocal = _bLocal;
            nVer = _nVer;
        }
    }

    /// <summary>
    /// Double buffer of requests: m_iLoadList picks the front list, which StartLoad consumes, and
    /// the other list is the back one, which ReserveLoad fills.
    /// </summary>
    Dictionary<string, S_LOAD_QUEUE>[] m_listQueue = { new  Dictionary<string, S_LOAD_QUEUE>(), new Dictionary<string, S_LOAD_QUEUE>() };
    /// <summary>
    /// Keyed by file name without folders, like the queues, so IsLoaded and the getters accept
    /// either a full path or a bare name.
    /// </summary>
    Dictionary<string, S_CONTENTS> m_listLoadContents = new Dictionary<string, S_CONTENTS>();
   
    enum E_LOAD_STATE
    {
        WAIT,
        DOWNLOADING,
        LOADING
    }

    /// <summary>
    /// Counts coroutines that have ended in the current batch; IsBusy compares it with
    /// m_iLoadContentsNum.
    /// </summary>
    private int m_iLoadedContentsNum
    {
        get
        {
            return _m_iLoadedContentsNum;
        }

        set
        {
            _m_iLoadedContentsNum = value;
        }
    }
    private E_LOAD_STATE m_eLoadState = E_LOAD_STATE.WAIT;
    /// <summary>
    /// Only ever 0 or 1; SwapList flips it.
    /// </summary>
    private int m_iLoadList = 0;
    /// <summary>
    /// Number of coroutines started by the last non-blocking StartLoad; it is the divisor of the
    /// built-in progress rate.
    /// </summary>
    private int m_iLoadContentsNum = 0;
    private int _m_iLoadedContentsNum = 0;


    /// <summary>
    /// Copied into every entry created from now on, through S_LOAD_QUEUE for queued loads and
    /// directly in LoadOneFile.
    /// </summary>
    private bool m_bStatic = false;
    private bool m_bBlock = false;

    public int ID_BUFF_QUEUE_FRONT
    {
        get { return m_iLoadList; }
    }

    /// <summary>
    /// The opposite index of the front: with m_iLoadList 0 the back list is 1, and with 1 it is 0.
    /// </summary>
    public int ID_BUFF_QUEUE_BACK
    {
        get { return (m_iLoadList == 0) ? 1 : 0; }
    }

    public Dictionary<string, S_LOAD_QUEUE> LIST_QUEUE_FRONT
    {
        get { return m_listQueue[ID_BUFF_QUEUE_FRONT]; }
    }

    public Dictionary<string, S_LOAD_QUEUE> LIST_QUEUE_BACK
    {
        get { return m_listQueue[ID_BUFF_QUEUE_BACK]; }
    }

    public enum E_LODING_PROGRESS
    {
        SIMPLE_LOADING,
        SIMPLE_CONNECTING,
        LOADING,
        DOWNLOADING,
        CONNETCTING,
        INVALID,        
    }

    public enum E_LODING_WARRING
    {
        BATTLE_WARNING,
        DL_WARNING,
        CONNECT_WARNING,
        INVALID,
    }

    E_LODING_PROGRESS m_eLoadingProgress = E_LODING_PROGRESS.INVALID;
    bool m_bEnableProgress = true;

    /// <summary>
    /// When a batch runs with no progress that can be measured, this decides whether the window and
    /// the tips dialog are still shown.
    /// </summary>
    public bool IS_CHECK_LOADING_PROGRESS
    {
        get { return m_bCheckLoadingProgress; }
        set { this.m_bCheckLoadingProgress = value; }
    }
    bool m_bCheckLoadingProgress = false;

    public bool IS_ENABLE_LOADING_PROGRESS
    {
        get { return m_bEnableProgress; }
        set { this.m_bEnableProgress = value; }
    }

    /// <summary>
    /// Sets the mode that UpdateLoadingProgress reads and flags the change, so the next frame
    /// redraws the window for the new mode.
    /// </summary>
    public void SetLoadingProgressState(E_LODING_PROGRESS eProgressMode, E_LODING_WARRING eWarring = E_LODING_WARRING.INVALID )
    {
        m_eLoadingProgress = eProgressMode;
        m_bProgressStateChange = true;
    }

    bool m_bProgressStateChange;
    

    public const string BANDLE_EXT = ".unity3d";
    public bool IS_ERROR
    {
        get { return m_IsError; }
    }
    private bool m_IsError = false;
    

    /// <summary>
    /// SyncLoad runs first, so a batch that finished during this frame is already back in WAIT when
    /// the progress window is evaluated.
    /// </summary>
    void Update()
    {
        SyncLoad(false);
        UpdateLoadingProgress();
    }

    int m_nProgressCurrent = 0;
    int m_nProgressMax = 0;
    /// <summary>
    /// True once SetProgress has been called; the gauge then shows the caller's current/max pair
    /// instead of the batch counters, and nothing in this class sets it back to false.
    /// </summary>
    bool m_bProgressOuter = false;
    

    void UpdateLoadingProgress()
    {
        // Idle with progress disabled: hide the window and close any tips dialog left open.
        if ( m_eLoadState == E_LOAD_STATE.WAIT && IS_ENABLE_LOADING_PROGRESS == false )
        {
            baseWindowObjectRoot.SetActive(false);

            if (UIManager.Instance.IsActiveTipsDialog())
            {
                UIManager.Instance.CloseTipsDialog();
            }
        }

        if (m_eLoadState != E_LOAD_STATE.WAIT && IS_ENABLE_LOADING_PROGRESS == true)
        {
            // With no mode set, or no divisor (a max of 0 for the caller's values, no started
            // items for the batch counters), only the bare window is shown, and only when checking
            // is on; this branch also keeps the rate divisions below from dividing by zero.
            if (m_eLoadingProgress == E_LODING_PROGRESS.INVALID || (m_bProgressOuter == true && m_nProgressMax == 0) || ( m_bProgressOuter == false && m_iLoadContentsNum == 0 ))
            {
                if (IS_CHECK_LOADING_PROGRESS)
                {
                    baseWindowObjectRoot.SetActive(true);
                    if (UIManager.Instance.IsActiveTipsDialog() == false)
                    {
                        UIManager.Instance.CreateTipsDialog();
                    }
                }
             }
            else
            {                
                // A hidden window counts as a change too, so the redraw step runs again until the
                // window is visible.
                bool bProgressStateChange = m_bProgressStateChange;
                if(baseWindowObjectRoot.activeSelf == false)
                {
                    bProgressStateChange = true;
                }

                if (bProgressStateChange == true)
                {
                    if (baseWindowObjectRoot != null)
                    {
                        switch (m_eLoadingProgress)
                        {
                            case E_LODING_PROGRESS.SIMPLE_LOADING:
                                break;
                            case E_LODING_PROGRESS.SIMPLE_CONNECTING:
                                break;

                            case E_LODING_PROGRESS.LOADING:
                                break;
                            case E_LODING_PROGRESS.DOWNLOADING:
                                break;
                            case E_LODING_PROGRESS.CONNETCTING:
                                break;
                            case E_LODING_PROGRESS.INVALID:
                                baseWindowObjectRoot.SetActive(false);
                                UIManager.Instance.CloseTipsDialog();
                            break;
                        }

                        // After the switch every mode ends with the window hidden and the dialog
                        // closed; the LOADING and DOWNLOADING block below reopens both in the same
                        // frame, so other modes stay hidden.
                        baseWindowObjectRoot.SetActive(false);
                        UIManager.Instance.CloseTipsDialog();

                    }
                    // Cleared only after the redraw, so a new SetLoadingProgressState call made
                    // later triggers exactly one more redraw.
                    m_bProgressStateChange = false;
                }

                if (m_eLoadingProgress == E_LODING_PROGRESS.LOADING || m_eLoadingProgress== E_LODING_PROGRESS.DOWNLOADING)
                {

                    if (UIManager.Instance.IsActiveTipsDialog() == false)
                    {
                        UIManager.Instance.CreateTipsDialog();
                    }

                    baseWindowObjectRoot.SetActive(true);

                    if (m_bProgressOuter == true)
                    {
                        // Example: SetProgress(3, 4) gives a rate of 0.75, the label "75 %" and a
                        // gauge value of 0.75; the int cast truncates, so 2 of 3 shows "66 %".
                        float fGaugeRate = (float)m_nProgressCurrent / (float)m_nProgressMax;
                        float fRatePercentage = fGaugeRate * 100;
                        percentLabel.text = string.Format(progressPercentStringFormat, (int)fRatePercentage);
                        progressGauge.value = fGaugeRate;
                    }
                    else
                    {
                        // Example: 2 of 5 coroutines finished gives 0.4 and "40 %".
                        float fGaugeRate = (float)m_iLoadedContentsNum / (float)m_iLoadContentsNum;
                        float fRatePercentage = fGaugeRate * 100;
                        percentLabel.text = string.Format(progressPercentStringFormat, (int)fRatePercentage);
                        progressGauge.value = fGaugeRate;
                    }
                    Debug.Log("Update progress #######################");
                }
            }

        }
    }

    /// <summary>
    /// Also switches the gauge to these caller-supplied values for all later updates.
    /// </summary>
    public void SetProgress(int nCurrent, int nMax)
    {
        m_bProgressOuter = true;
        m_nProgressCurrent = nCurrent;
        m_nProgressMax = nMax;
    }



    /// <summary>
    /// Affects only requests reserved and files loaded after this call; entries already cached keep
    /// their flag.
    /// </summary>
    public void SetLoadModeStatic(bool bStatic)
    {
        m_bStatic = bStatic;
    }

    public static string GetPathToName(string sPath)
    {
        // "/"[0] is the char '/'. "a/b/c" gives "c", a path with no slash is returned as is, and a
        // trailing slash gives an empty name.
        string[] names = sPath.Split(new[] { "/"[0] });
        return names[names.Length - 1];
    }

    /// <summary>
    /// Adds the path to the back queue, which the next StartLoad consumes. Returns false when the
    /// file name is already cached or already queued there, so repeated reservations are harmless.
    /// </summary>
    public bool ReserveLoad(string pstrPath, bool bLocal = true, E_TYPE eType = E_TYPE.PREFAB)
    {
        string pstrName = GetPathToName(pstrPath);
        
        

        if (IsLoaded(pstrName, eType))
            return false;

        // Only the back list is checked, because StartLoad clears the front list before it
        // returns.
        if (LIST_QUEUE_BACK.ContainsKey(pstrName) == true)
            return false;
        


        S_LOAD_QUEUE tempLoadQueue = new S_LOAD_QUEUE( pstrPath, bLocal, m_bStatic, eType);
        
        LIST_QUEUE_BACK.Add(tempLoadQueue.pstrName, tempLoadQueue);

        Debug.Log(string.Format("load request :: {0}", tempLoadQueue.pstrName));
        return true;
    }

    /// <summary>
    /// Always returns true; the false results of single reservations for duplicates are dropped.
    /// </summary>
    public bool ReserveLoadList(List<string> listName, bool bLocal = true, E_TYPE eType = E_TYPE.PREFAB)
    {
        foreach (string strName in listName)
        {
            ReserveLoad(strName, bLocal, eType);
        }
        return true;
    }

    /// <summary>
    /// Consumes everything reserved so far. Returns false and does nothing while a non-blocking
    /// batch is still in LOADING state; the state goes back to WAIT only through SyncLoad.
    /// </summary>
    public bool StartLoad(bool bBlock = false, bool bOnlyDL = false)
    {
        if (m_eLoadState !=  E_LOAD_STATE.WAIT)
            return false;

        IS_ENABLE_LOADING_PROGRESS = true;

        // A new batch starts with a clear error flag, which the coroutines set and which IS_ERROR
        // reports.
        m_IsError = false;

        // Swaps the buffers: the list ReserveLoad filled becomes the front, and new reservations
        // made while the batch runs go to the other list.
        SwapList();
        
        // The blocking branch changes neither the state nor the counters, so IsBusy stays false
        // and the progress window does not track these coroutines.
        if (bBlock)
        {
            m_bBlock = true;

            // Download-only requests skip files already in the bundle cache; full loads skip files
            // already in m_listLoadContents.
            if (bOnlyDL)
            {
                foreach (string pKey in LIST_QUEUE_FRONT.Keys)
                {
                    S_LOAD_QUEUE tempLoadQueue = LIST_QUEUE_FRONT[pKey];
                    if (IsChached(tempLoadQueue.pstrName, E_TYPE.PREFAB) == false)
                    {
                        // In the blocking branch the procs are started as coroutines too. LoadProc
                        // below is started the same way.
                        StartCoroutine(DownloadProc(tempLoadQueue));
                    }
                }
            }
            else
            {
                foreach (string pKey in LIST_QUEUE_FRONT.Keys)
                {
                    S_LOAD_QUEUE tempLoadQueue = LIST_QUEUE_FRONT[pKey];
                    if (IsLoaded(tempLoadQueue.pstrName, E_TYPE.PREFAB) == false)
                    {
                        StartCoroutine(LoadProc(tempLoadQueue));
                    }
                }
            }

            LIST_QUEUE_FRONT.Clear();
            m_bBlock = false;

        }
        else
        {
            // The counters restart for each non-blocking batch. An empty front list leaves both at
            // 0, so IsBusy is false and the next Update returns the state to WAIT.
            m_iLoadContentsNum = 0;
            m_iLoadedContentsNum = 0;

            m_eLoadState = E_LOAD_STATE.LOADING;

            if (bOnlyDL)
            {
                foreach (string pKey in LIST_QUEUE_FRONT.Keys)
                {
                    S_LOAD_QUEUE tempLoadQueue = LIST_QUEUE_FRONT[pKey];
                    m_iLoadContentsNum++;
                    StartCoroutine(DownloadProc(tempLoadQueue));
                }
            }
            else
            {
                foreach (string pKey in LIST_QUEUE_FRONT.Keys)
                {
                    S_LOAD_QUEUE tempLoadQueue = LIST_QUEUE_FRONT[pKey];
                    m_iLoadContentsNum++;
                    StartCoroutine(LoadProc(tempLoadQueue));
                }
            }
        }


        // Empties the consumed list, so it is clean when a later swap turns it into the back list
        // again.
        LIST_QUEUE_FRONT.Clear();
        return true;
    }

    public bool SyncLoad(bool bBlock = false)
    {
        // Coroutines only advance between frames, so a batch still running cannot finish while
        // the caller waits here: with bBlock true too it returns false, and the caller asks again
        // on a later frame.
        while (true)
        {
            if (!IsBusy())
            {
                if (m_eLoadState != E_LOAD_STATE.WAIT)
                {
                    m_eLoadState = E_LOAD_STATE.WAIT;
                }

                return true;

            }

            return false;

        }
    }

    /// <summary>
    /// Busy only in a non-WAIT state while fewer coroutines have finished than started; for
    /// example, with 3 started and 3 finished it returns false.
    /// </summary>
    public bool IsBusy()
    {
        if ((m_eLoadState != E_LOAD_STATE.WAIT) && (m_iLoadContentsNum > m_iLoadedContentsNum))
            return true;

        return false;
    }

    /// <summary>
    /// Passes the bundle extension and the version to AssetBundleManager; the default version is
    /// -1. The eType argument does not change the result.
    /// </summary>
    public bool IsChached(string key, E_TYPE eType = E_TYPE.PREFAB, int _ver = (-1))
    {
        return AssetBundleManager.IsAssetBundleCached(key, BANDLE_EXT, _ver);
    }

    /// <summary>
    /// The key is reduced to its file name first, so a full path and a bare name match the same
    /// entry.
    /// </summary>
    public bool IsLoaded(string key , E_TYPE eType = E_TYPE.PREFAB)
    {
        string strName = GetPathToName(key);
        if ( m_listLoadContents.ContainsKey(strName) == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The `as` cast yields null for cached textures, text or sounds, so callers use
    /// GetLoadedContentsObject for those types. A missing name logs an error and returns null.
    /// </summary>
    public GameObject GetLoadedContentsGameObject(string pstrPath, bool bLocal,  E_TYPE eType = E_TYPE.PREFAB)
    {
        string strName = GetPathToName(pstrPath);
        if (m_listLoadContents.ContainsKey(strName) == true)
        {
            S_CONTENTS contents = m_listLoadContents[strName];
            // An entry can exist with a null object, for example after a failed Resources.Load, so
            // this logs and still returns it.
            if (contents.goSource == null)
            {
                Debug.LogError("######### ResourceLoadManager.GetLoadedContents - Not loaded resource : " + strName);
            }
            return contents.goSource as GameObject;
        }

        Debug.LogError( string.Format( "Don't Load object :: {0}", pstrPath ));
        return null;
    }

    public UnityEngine.Object GetLoadedContentsObject(string pstrPath, bool bLocal = true, E_TYPE eType = E_TYPE.PREFAB)
    {
        string strName = GetPathToName(pstrPath);
        if (m_listLoadContents.ContainsKey(strName) == true)
        {
            S_CONTENTS contents = m_listLoadContents[strName];
            if (contents.goSource == null)
            {
                Debug.LogError("######### ResourceLoadManager.GetLoadedContents - NULL:" + strName);
            }
            return contents.goSource;
        }

        Debug.LogError(string.Format("Don't Load object :: {0}", pstrPath));
        return null;
    }

    /// <summary>
    /// Keys are collected first because removing entries from a Dictionary while enumerating it
    /// throws. With bAll false, static entries survive.
    /// </summary>
    public void UnloadUnusedAssets(bool bAll = false)
    {
        List<string> listDeleteKey = new List<string>();
        foreach (string key in m_listLoadContents.Keys)
        {
            S_CONTENTS contents = m_listLoadContents[key];
            if (!contents.bStatic || bAll)
            {
                contents.goSource = null;
                if (!contents.bLocal)
                {
                    AssetBundleManager.Unload(contents.strName, contents.nVer, false);
                }
                // strName comes from the same GetPathToName as the key, so it removes the same
                // entry.
                listDeleteKey.Add(contents.strName);
            }
        }

        foreach (string key in listDeleteKey)
        {
            m_listLoadContents.Remove(key);
        }

        // Once the cache no longer holds them, Unity can free assets that nothing else references.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Drops one entry and, for bundle entries, releases its bundle; a static entry is kept unless
    /// bStaticRelease is true, and an unknown name does nothing.
    /// </summary>
    public void UnloadAssets(string strPath, bool bStaticRelease = false )
    {
        string strName = GetPathToName(strPath);

        if (m_listLoadContents.ContainsKey(strName) == true)
        {
            S_CONTENTS contents = m_listLoadContents[strName];
            if (contents.bStatic == false || bStaticRelease == true)
            {
                contents.goSource = null;
                if (!contents.bLocal)
                {
                    AssetBundleManager.Unload(contents.strName, contents.nVer, false);
                }
                
                m_listLoadContents.Remove(strName);
                
            }

        }
    }

    /// <summary>
    /// Loads one file right away, outside the queue and the counters, and caches it. Dictionary.Add
    /// throws if the file name is already cached, so callers check IsLoaded first.
    /// </summary>
    public UnityEngine.Object LoadOneFile(string pstrPath, bool bLocal = true, E_TYPE eType = E_TYPE.PREFAB)
    {
        int nVer = -1;
        string fileName = GetPathToName(pstrPath);
        UnityEngine.Object goResource = null;

        if (bLocal)
        {
            // The local entry is cached even when Resources.Load returns null, and that null is
            // returned.
            goResource = Resources.Load(pstrPath);
            S_CONTENTS contents = new S_CONTENTS(goResource, eType, pstrPath, nVer, true , m_bStatic);
            m_listLoadContents.Add(contents.strName, contents);
        }
        else
        {
            AssetBundle asset = AssetBundleManager.GetAssetBundle(fileName, nVer);
            if (asset == null)
            {
                // Registers a synchronous request and then polls on this same call until
                // AssetBundleManager returns the bundle; no frame passes in between.
                AssetBundleManager.RegDLRequest(fileName, nVer, BANDLE_EXT, AssetBundleManager.E_AB_REQUEST.SYNC);

                while (asset == null)
                {
                    asset = AssetBundleManager.GetAssetBundle(fileName, nVer);
                }
            }
            // Loads the bundle with the type matching eType, as LoadProc does.
            UnityEngine.Object goObj = asset.Load(fileName, GetLoadType(eType));
            if (goObj != null)
            {
                S_CONTENTS contents = new S_CONTENTS(goObj, eType, fileName, nVer, false, m_bStatic);
                m_listLoadContents.Add(contents.strName, contents);
                return contents.goSource;
            }
            else
            {
                Debug.LogError("bundleload error " + fileName);
            }

        }
        return goResource;
    }

    /// <summary>
    /// Makes sure the bundle is fetched without caching any object from it; local requests and
    /// cached bundles only raise the finished counter.
    /// </summary>
    IEnumerator DownloadProc(S_LOAD_QUEUE tempLoadQueue)
    {
        if (IsChached(tempLoadQueue.pstrName, E_TYPE.PREFAB) == false)
        {
            int nVer = -1;
            if (tempLoadQueue.bLocalResource)
            {
            }
            else
            {
                // The version comes from DataManager per file name and is used both to look up the
                // bundle and to request it.
                nVer = DataManager.GetAssetBundleVersion(tempLoadQueue.pstrName);

                AssetBundle asset = AssetBundleManager.GetAssetBundle(tempLoadQueue.pstrName, nVer);
                if (asset == null)
                {
                    AssetBundleManager.RegDLRequest(tempLoadQueue.pstrName, nVer, BANDLE_EXT, AssetBundleManager.E_AB_REQUEST.ASYNC);

                    while (asset == null)
                    {
                        // Yields before each poll, so the download always takes at least one
                        // frame; an AssetBundleManager error ends the wait with asset still null.
                        yield return null;
                        asset = AssetBundleManager.GetAssetBundle(tempLoadQueue.pstrName, nVer);
                        if (AssetBundleManager.IsError)
                        {
                            m_IsError = true;
                            break;
                        }
                    }

                    // Only the bundle that has just been fetched is unloaded, with false, after it
                    // has been obtained.
                    AssetBundleManager.Unload(tempLoadQueue.pstrName, nVer, false);
                }

                tempLoadQueue.asset = asset;
            }
        }
        // Reached on every path, including errors, so IsBusy clears even when a download fails.
        m_iLoadedContentsNum++;
    }


    /// <summary>
    /// Loads one queued file into the cache: local files through Resources.Load, remote ones from
    /// their bundle, with the bundle fetched first if AssetBundleManager does not return it yet.
    /// </summary>
    IEnumerator LoadProc( S_LOAD_QUEUE tempLoadQueue )
    {
        int nVer = -1;

        // Another request in the same batch, or an earlier batch, may already have cached the
        // name, so it is not loaded twice.
        if (IsLoaded(tempLoadQueue.pstrName, E_TYPE.PREFAB) == true)
        {
        }
        else
        {

            nVer = DataManager.GetAssetBundleVersion(tempLoadQueue.pstrName);

            if (tempLoadQueue.bLocalResource)
            {
            }
            else
            {

                tempLoadQueue.asset = AssetBundleManager.GetAssetBundle(tempLoadQueue.pstrName, nVer);
                if (tempLoadQueue.asset == null)
                {
                    AssetBundleManager.RegDLRequest(tempLoadQueue.pstrName, nVer, BANDLE_EXT, AssetBundleManager.E_AB_REQUEST.ASYNC);

                    // Polls before yielding, so the loop ends on the poll that first returns the
                    // bundle; an AssetBundleManager error breaks out and skips the object load
                    // below.
                    while (tempLoadQueue.asset == null)
                    {
                        tempLoadQueue.asset = AssetBundleManager.GetAssetBundle(tempLoadQueue.pstrName, nVer);
                        
                        yield return null;

                        if (AssetBundleManager.IsError)
                        {
                            m_IsError = true;
                            break;
                        }
                    }
                }
            }

            // m_IsError is shared by every coroutine of the batch, so after one failure, later
            // coroutines in that batch cache nothing until StartLoad clears the flag.
            if (m_IsError == false)
            {
                if (tempLoadQueue.bLocalResource)
                {
                    UnityEngine.Object goResource = Resources.Load(tempLoadQueue.pstrPath);
                    if (goResource == null)
                    {
                        Debug.LogError("################# not exist file.");
                    }
                    S_CONTENTS sContents = new S_CONTENTS(goResource, tempLoadQueue.eType, tempLoadQueue.pstrPath, nVer, true, tempLoadQueue.bStatic);
                    m_listLoadContents.Add(sContents.strName, sContents);
                }
                else if (m_bBlock == true || m_bBlock == false)
                {
                    UnityEngine.Object goObj =  null ;
                    // The Unity type asked for follows eType, the same mapping as GetLoadType;
                    // SOUND loads as a plain Object.
                    switch (tempLoadQueue.eType)
                    {
                        case E_TYPE.PREFAB:
                            goObj = tempLoadQueue.asset.Load(tempLoadQueue.pstrName, typeof(GameObject));
                            break;
                        case E_TYPE.TEXTURE:
                            goObj = tempLoadQueue.asset.Load(tempLoadQueue.pstrName, typeof(Texture2D));
                            break;
                        case E_TYPE.TEXT:
                            goObj = tempLoadQueue.asset.Load(tempLoadQueue.pstrName, typeof(TextAsset));
                            break;
                        case E_TYPE.SOUND:
                            goObj = tempLoadQueue.asset.Load(tempLoadQueue.pstrName, typeof(UnityEngine.Object));
                            break;
                    }


                    if (goObj != null)
                    {
                        S_CONTENTS sContents = new S_CONTENTS(goObj, tempLoadQueue.eType, tempLoadQueue.pstrPath, nVer, false, tempLoadQueue.bStatic);
                        m_listLoadContents.Add(sContents.strName, sContents);
                    }
                    else
                    {
                        Debug.LogError("################# ResourceLoadManager: Fail to load asset[" + tempLoadQueue.pstrName + "]");
                    }
                }
                else
                {
                    AssetBundleRequest request = null;
                    switch (tempLoadQueue.eType)
                    {
                        case E_TYPE.PREFAB:
                            request = tempLoadQueue.asset.LoadAsync(tempLoadQueue.pstrName, typeof(GameObject));
                            break;
                        case E_TYPE.TEXTURE:
                            request = tempLoadQueue.asset.LoadAsync(tempLoadQueue.pstrName, typeof(Texture2D));
                            break;
                        case E_TYPE.TEXT:
                            request = tempLoadQueue.asset.LoadAsync(tempLoadQueue.pstrName, typeof(TextAsset));
                            break;
                        case E_TYPE.SOUND:
                            request = tempLoadQueue.asset.LoadAsync(tempLoadQueue.pstrName, typeof(UnityEngine.Object));
                            yield return request;
                            break;
                    }


                    yield return request;

                    if (request.isDone)
                    {
                        S_CONTENTS sContents = new S_CONTENTS(request.asset, tempLoadQueue.eType, tempLoadQueue.pstrPath, nVer, false, tempLoadQueue.bStatic);
                        m_listLoadContents.Add(sContents.strName, sContents);
                    }
                    else
                    {
                        Debug.LogError("################# ResourceLoadManager: Fail to load asset[" + tempLoadQueue.pstrName + "]");
                    }
                }
            }
        }
        // Counted on every path, whether the object was skipped, loaded, missing or failed, so the
        // batch always reaches its expected count.
        m_iLoadedContentsNum++;
    }

    /// <summary>
    /// Flips 0 to 1 and 1 to 0, which exchanges the front and back lists without copying any
    /// entries.
    /// </summary>
    void SwapList()
    {
        m_iLoadList = (m_iLoadList == 0) ? 1 : 0;
    }

    /// <summary>
    /// Maps a content type to the Unity type asked from a bundle; PREFAB and any other value fall
    /// to GameObject.
    /// </summary>
    private static Type GetLoadType(E_TYPE eType)
    {
        switch (eType)
        {
            case E_TYPE.TEXTURE: return typeof(Texture2D);
            case E_TYPE.TEXT: return typeof(TextAsset);
            case E_TYPE.SOUND: return typeof(UnityEngine.Object);
            default: return typeof(GameObject);
        }
    }

    //싱글톤 처리
    private static ResourceManager _instance = null;

    /// <summary>
    /// Resolves the instance lazily: an existing component in the scene is used first; otherwise a
    /// new GameObject named after the class is created and placed under "Managers".
    /// </summary>
    public static ResourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (ResourceManager)FindObjectOfType(typeof(ResourceManager));
                if (_instance == null)
                {
                    GameObject obj = new GameObject(typeof(ResourceManager).ToString());
                    _instance = obj.AddComponent<ResourceManager>();

                    GameObject goManagers = GameObject.Find("Managers");
                    if (goManagers == null)
                    {
                        goManagers = new GameObject("Managers");
                    }
                    // DontDestroyOnLoad is set on the parent, so the created manager outlives
                    // scene changes as its child.
                    DontDestroyOnLoad(goManagers);
                    _instance.transform.parent = goManagers.transform;

                }
                // Runs once each time the static reference is resolved from null, whether the
                // component was found or created.
                _instance.InitImpl();
            }
            return _instance;
        }
    }

    void InitImpl()
    {


        
    }


    /// <summary>
    /// Assigned only by CreateLoadingUI; UpdateLoadingProgress reads them every frame.
    /// </summary>
    GameObject baseWindowObjectRoot;
    UILabel percentLabel;
    UISlider progressGauge;
    string progressPercentStringFormat = "{0} %";

    /// <summary>
    /// Builds the loading window under the UIManager fade mask layer: a caption label, a percent
    /// label and a gauge. The root is left hidden for UpdateLoadingProgress to show.
    /// </summary>
    public void CreateLoadingUI()
    {

        UIManager instance = UIManager.Instance;
        GameObject parentsObject = instance.fadeMaskLayerObject;
        
        baseWindowObjectRoot = new GameObject( "LoadingProgressWindowBase" );
        UIManager.RelateParentChild(parentsObject, baseWindowObjectRoot, false);
        baseWindowObjectRoot.transform.localPosition = Vector3.zero;
        baseWindowObjectRoot.transform.localScale = Vector3.one;

        // "접속중, 전환중, 로딩중, 다운로드중.." 
        {
            UILayer uiLayer = UILayer.LAYER_FOREFRONT;
            int fontSize = 24;
            int x = 42;
            int y = 874;

            string str = GameString.GetAppString( GameString.AppString.CONNECT_WARNING );
            UILayoutLabel layoutLabel = new UILayoutLabel(uiLayer, str, fontSize, x, y);
            layoutLabel.uiPivot = UIWidget.Pivot.BottomLeft;
            layoutLabel.uiFont = AtlasManager.Instance.GetFontMin();
            GameObject labelObject = instance.CreateLabel(layoutLabel, baseWindowObjectRoot);
            UIManager.RelateParentChild(baseWindowObjectRoot, labelObject, false);
            Rect labelRect = new Rect(x, y, 1f, 1f);
            // The layout coordinates are passed through UIManager.GetScreenSizeRect, and the
            // converted x and y become the label's local position.
            Rect screenRect = UIManager.GetScreenSizeRect(labelRect);
            labelObject.transform.localPosition = new Vector3(screenRect.x, screenRect.y, 0f);
            UILabel label = labelObject.GetComponent<UILabel>();
            label.color = UIManager.Instance.defaultBlack;
        }

        // n %
        {
            UILayer uiLayer = UILayer.LAYER_FOREFRONT;
            int fontSize = 24;
            int x = 498;
            // 906 + 24 / 2 gives 918, half a font height lower, so the percent label's vertical
            // centre lines up with that offset.
            int y = 906 + fontSize / 2;

            string str = string.Format( progressPercentStringFormat, 0 );
            UILayoutLabel layoutLabel = new UILayoutLabel(uiLayer, str, fontSize, x, y);
            // With a right pivot, x 498 is where the text ends, so a longer percentage grows to
            // the left.
            layoutLabel.uiPivot = UIWidget.Pivot.Right;
            layoutLabel.uiFont = AtlasManager.Instance.GetFontMin();
            GameObject labelObject = instance.CreateLabel(layoutLabel, baseWindowObjectRoot);
            // Kept so UpdateLoadingProgress can rewrite the text; it starts as "0 %" from the same
            // format string.
            percentLabel = labelObject.GetComponent<UILabel>();
            UIManager.RelateParentChild(baseWindowObjectRoot, labelObject, false);
            Rect labelRect = new Rect(x, y, 1f, 1f);
            Rect screenRect = UIManager.GetScreenSizeRect(labelRect);
            labelObject.transform.localPosition = new Vector3(screenRect.x, screenRect.y, 0f);
            UILabel label = labelObject.GetComponent<UILabel>();
            label.color = UIManager.Instance.defaultBlack;
        }

        {
            UILayer uiLayer = UILayer.LAYER_FOREFRONT;
            int width = 479;
            int height = 20;
            int x = 30;
            int y = 882;

            UILayoutGauge layoutGauge = new UILayoutGauge(uiLayer, 
                "com_bar_exp", "com_bar_exp_fr",
                x, y, width, height);
            layoutGauge.uiPivot = UIWidget.Pivot.TopLeft;
            layoutGauge.uiAtlas = AtlasManager.Instance.GetCommonMinAtlas();
            GameObject gaugeObject = instance.CreateGauge(layoutGauge, baseWindowObjectRoot,
                                                            UISprite.Type.Sliced, false, false, false, false);
            // The UISlider from the gauge object receives the 0 to 1 rate on each progress update.
            progressGauge = gaugeObject.GetComponent<UISlider>();

            UIManager.RelateParentChild(baseWindowObjectRoot, gaugeObject, false);

            Rect labelRect = new Rect(x, y, width, height);
            Rect screenRect = UIManager.GetScreenSizeRect(labelRect);

            gaugeObject.transform.localPosition = new Vector3( screenRect.x, screenRect.y, 0f);
            UIManager.SetGaugeColor(gaugeObject, UIManager.GetColorFromRGB(75, 204, 252));
        }

        // Hidden until a batch with progress runs.
        baseWindowObjectRoot.SetActive(false);
    }
}

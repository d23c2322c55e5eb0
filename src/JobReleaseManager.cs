/*
 * Tracks which job and area the player has unlocked, advancing to the next job when one is
 * finished and raising flags when that move enters a new area or territory. A lazily created
 * singleton, either found in the scene or built under a persistent "Managers" object, starts at
 * job 1 in area 1. ReleaseNewJob first asks EnableRelease whether a next job exists; if none does,
 * it marks the game cleared instead. Callers read and reset the release flags through the
 * properties.
 */
using System.Xml.Schema;
using System.Collections.Generic;
using UnityEngine;

public class JobReleaseManager : MonoBehaviour
{
    private int areaID;
    private int jobID;
    private bool isPlay;
    private bool isReleaseNewArea;
    private bool isReleaseNewTerritory;
    private bool isReleaseNewJob;
    private bool isClear;
    private bool isMainCmdClick;
    private List<SpecialJobReleaseInfo> specialJobInfo = new List<SpecialJobReleaseInfo>();

    #region シングルトン

    //参照
    private static JobReleaseManager _instance = null;

    public int AreaID { get { return areaID; } set { areaID = value; } }

    public int JobID { get { return jobID; } set { jobID = value; } }

    public bool IsPlay { get { return isPlay; } set { isPlay = value; } }

    public bool IsClear { get { return isClear; } }

    public bool IsReleaseNewArea { get { return isReleaseNewArea; } set { isReleaseNewArea = value; } }

    public bool IsReleaseNewTerritory { get { return isReleaseNewTerritory; } set { isReleaseNewTerritory = value; } }

    public bool IsReleaseNewJob { get { return isReleaseNewJob; } set { isReleaseNewJob = value; } }

    public bool IsMainCmdClick { get { return isMainCmdClick; } set { isMainCmdClick = value; } }

    public static JobReleaseManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // The lookup runs only while _instance is null, so later calls return the cached
                // component.
                _instance = FindObjectOfType(typeof(JobReleaseManager)) as JobReleaseManager;

                if (_instance == null)
                {
                    // 新規作成
                    GameObject obj = new GameObject(typeof(JobReleaseManager).ToString());
                    _instance = obj.AddComponent<JobReleaseManager>();

                    GameObject managers = GameObject.Find("Managers");

                    if (managers == null)
                        managers = new GameObject("Managers");

                    // Marking the parent as DontDestroyOnLoad keeps the child manager alive across
                    // scene loads.
                    DontDestroyOnLoad(managers);

                    _instance.transform.parent = managers.transform;
                }

                // InitImpl runs on first access whether the component was found or created, so a
                // scene-placed instance is also reset to job 1 in area 1.
                _instance.InitImpl();
            }

            return _instance;
        }
    }

    #endregion

    /// <summary>
    /// ジョブを開放するのに使用
    /// </summary>
    public void ReleaseNewJob(int _jobID)
    {
        // Pass the ID of the job just finished; if job _jobID + 1 has no area, EnableRelease sets
        // isClear and none of this state changes.
        if (EnableRelease(_jobID) == true)
        {
            //次のジョブIDをセット
            this.jobID = _jobID + 1;

            //プレイ中フラグをOFF
            this.isPlay = false;

            //クリアフラグはOFF
            this.isClear = false;

            FArrayJobData jobData = DataManager.GetArrayJob();
            FArrayAreaData areaData = DataManager.GetArrayArea();

            //避けておいてから開放判定をする
            int tmpAreaID = this.areaID;
            // The old territory is read before areaID is overwritten, because both the old and new
            // values are needed for the comparison.
            int tmpTerritoryID = areaData.GetBelongTerritoryID(this.areaID);

            //エリアIDがかわっていたら
            this.areaID = jobData.GetBelongAreaID(this.jobID);
            if (this.areaID != tmpAreaID)
            {
                this.isReleaseNewArea = true;
            }

            //エリアIDから属部族IDを特定
            int areaTerritoryID = areaData.GetBelongTerritoryID(this.areaID);

            //属部族IDが変わっていたら
            if (areaTerritoryID != tmpTerritoryID)
            {
                // These flags are only ever set true here, so callers clear them through the
                // setters.
                this.isReleaseNewTerritory = true;
            }
        }
    }

    public void ReleaseNewSpecialJob(int _jobID)
    {
    }

    private void InitImpl()
    {
        //強制的につかえるようにする
        this.areaID = 1;
        this.jobID = 1;

        //isPlayフラグ初期化
        this.isPlay = false;

        SpecialJobReleaseInfo info = new SpecialJobReleaseInfo(1, 1, false);
        specialJobInfo.Add(info);
    }

    /// <summary>
    /// 解放が可能かどうかをチェックする
    /// jobIDは解放済みのJOBのIDを引数で投げること
    /// </summary>
    private bool EnableRelease(int _jobID)
    {
        //オーバーしていたら解放しない
        if (DataManager.GetArrayJob().GetBelongAreaID(_jobID + 1) == 0)
        {
            this.isClear = true;
            return false;
        }

        return true;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

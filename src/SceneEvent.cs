/*
 * Plays a story event chosen from the previous scene and the current deck's job, then hands
 * control to a follow-up scene. RequestLoadFirst builds event data for the ID from GetEventID, and
 * IsFinishFirstLoad waits for that build. InitScene fixes the next scene and network state before
 * starting the event. UpdateScene waits for the event to finish, then drives the end-of-event
 * exchange through EventManager.NetState. GetEventID and SetNextScnene branch on the same
 * previous-scene cases, so a start event leads to battle and an end event leads to the result
 * scene.
 */
using UnityEngine;

/// <summary>
/// イベントシーン用
/// </summary>
public class SceneEvent : SceneBase
{
    private SceneType m_eNextScene = SceneType.INVALID_SCENE_TYPE;

    /// <summary>
    /// イベント再生データ取得
    /// </summary>
    private ushort GetEventID()
    {
        // Returned unchanged when the previous scene matches no case, or when the title-scene case
        // finds no pending event.
        ushort wEventID = 0;

        JobType jobType = DeckManager.Instance.JobType;
        int nJobID = DeckManager.Instance.questID;
        var prevScene = SceneManager.Instance.PrevScene;
        switch (prevScene)
        {
            case SceneType.ST_AREA:
                // エリアシーンの場合
                wEventID = DataUtil.GetJobStartEventID(jobType, nJobID);
                break;
            // From battle, quest ID 0 takes the fixed event ID 5, and any other quest takes that
            // job's end event.
            case SceneType.ST_BATTLE:
                // バトルシーンの場合
                if( DeckManager.Instance.questID == 0 )
                {
                    // クエストさんかんバトルの場合
                    wEventID = 5;
                }
                else
                {
                    wEventID = DataUtil.GetJobEndEventID(jobType, nJobID);
                }
                break;
            case SceneType.ST_START:
                // The start event is checked before the end event, so a job with both pending
                // plays its start event.
                if (EventUtil.IsOccurringJobStartEvent(jobType, nJobID))
                {
                    wEventID = DataUtil.GetJobStartEventID(jobType, nJobID);
                }
                else if (EventUtil.IsOccurringJobEndEvent(jobType, nJobID))
                {
                    wEventID = DataUtil.GetJobEndEventID(jobType, nJobID);
                }
                else
                {
                    Debug.LogError("GetEventID Error Type:"
                                         + jobType + " ID :" + nJobID);
                }
                break;
        }

        return wEventID;
    }

    /// <summary>
    /// 次ぎのシーンを設定
    /// </summary>
    private void SetNextScnene()
    {
        // Mirrors GetEventID's cases: area leads to battle, battle leads back to area for quest 0
        // or to the result scene otherwise, and title leads to battle or result depending on which
        // event is pending. Each of those paths sets NetState to READY, so UpdateScene sends the
        // event-end message before changing scene.
        var prevScene = SceneManager.Instance.PrevScene;
        switch (prevScene)
        {
            case SceneType.ST_AREA:
                // エリアシーンの場合
                m_eNextScene = SceneType.ST_BATTLE;
                EventManager.Instance.NetState = EventManager.E_NET_STATE.READY;
                break;
            case SceneType.ST_BATTLE:
                // バトルシーンの場合
                if (DeckManager.Instance.questID == 0)
                {
                    // おつかいのバトルだった場合
                    m_eNextScene = SceneType.ST_AREA;
                    EventManager.Instance.NetState = EventManager.E_NET_STATE.READY;
                }
                else
                {
                    m_eNextScene = SceneType.ST_RESULT;
                    EventManager.Instance.NetState = EventManager.E_NET_STATE.READY;
                }
                break;
            case SceneType.ST_START:
                JobType jobType = DeckManager.Instance.JobType;
                int nJobID = DeckManager.Instance.questID;

                if( EventUtil.IsOccurringJobStartEvent( jobType, nJobID ) )
                {
                    m_eNextScene = SceneType.ST_BATTLE;
                    EventManager.Instance.NetState = EventManager.E_NET_STATE.READY;
                }
                else if( EventUtil.IsOccurringJobEndEvent( jobType, nJobID ) )
                {
                    m_eNextScene = SceneType.ST_RESULT;
                    EventManager.Instance.NetState = EventManager.E_NET_STATE.READY;
                }
                else
                {
                    Debug.LogError("SetNextScnene Error Type:"
                                                  + jobType + " ID :" + nJobID);
                    // With no pending event the fallback is the area scene, and NetState is left
                    // as it was.
                    m_eNextScene = SceneType.ST_AREA;
                }
                break;
        }
    }

    /// <summary>
    /// 最初のリソースロード
    /// </summary>
    override protected void RequestLoadFirst()
    {
        // The same ID is computed again in InitScene, and both calls agree only while the deck and
        // previous scene stay unchanged between loading and initialization.
        ushort wEventID = GetEventID();
        EventManager.Instance.BuildEventData(wEventID);
        base.RequestLoadFirst();
    }

    /// <summary>
    /// 最初のリソース読み込みが終わったかどうか
    /// </summary>
    /// <returns>true:終わった false:終わってない</returns>
    override protected bool IsFinishFirstLoad()
    {
        return EventManager.Instance.IsFinishBuild();
    }

    /// <summary>
    /// リソースロードの実行関数
    /// </summary>
    override protected void RequestLoad()
    {
        EventManager.Instance.RequestResourceLoad();
    }

    /// <summary>
    /// シーンの初期化
    /// </summary>
    override protected void InitScene()
    {
        // Runs before EventStart so that m_eNextScene and NetState are set before the event can
        // finish.
        SetNextScnene();

        ushort wEventID = GetEventID();
        EventManager.Instance.Init(wEventID);
        EventManager.Instance.EventStart();

        base.InitScene();
    }

    /// <summary>
    /// 更新関数
    /// </summary>
    override protected void UpdateScene()
    {
        // Nothing happens until the event reports finished, and after that the NetState switch
        // runs every frame.
        if (EventManager.Instance.IsEventFinish())
        {
            switch (EventManager.Instance.NetState)
            {
                case EventManager.E_NET_STATE.NONE:
                case EventManager.E_NET_STATE.FINISH:
                    EventManager.Instance.ChangeScene(m_eNextScene);
                    // Setting WAIT after requesting the change stops the request from repeating on
                    // later frames, because WAIT falls into the case that does nothing.
                    EventManager.Instance.NetState = EventManager.E_NET_STATE.WAIT;
                    break;
                case EventManager.E_NET_STATE.READY:
                    // READY means the end-of-event message is still to be sent; the scene changes
                    // only once NetState reaches NONE or FINISH.
                    EventManager.Instance.SendEventEnd();
                    break;
                case EventManager.E_NET_STATE.RETURN_TITLE:
                    EventManager.Instance.ChangeScene(SceneType.ST_START);
                    EventManager.Instance.NetState = EventManager.E_NET_STATE.WAIT;
                    break;
                // ネットワーク処理中
                case EventManager.E_NET_STATE.RUNNING:
                case EventManager.E_NET_STATE.WAIT:
                    break;
            }
        }
    }
}

/// <summary>
/// イベント関連のユーティリティ
/// The names of the event art (atlases load from asset bundles, named by the last path segment,
/// like the stage and boss atlases of BattleUtil; the tutorial atlases ship in Resources) and the
/// checks whether a job's start or end event is still to be played.
/// </summary>
public static class EventUtil
{
	private const string EventAtlasPath		= "bundle/atlas/event/";
	private const string TutorialAtlasPath	= "atlas/tutorial/";

	/// <summary>
	/// イベント背景のスプライト名. Background 9999 gives "evt_bg_9999".
	/// </summary>
	public static string GetEventBgName(int bgID)
	{
		return "evt_bg_" + string.Format("{0:0000}", bgID);
	}

	/// <summary>
	/// イベント背景のアトラスパス. One atlas per background, named like its sprite:
	/// "bundle/atlas/event/bg/evt_bg_9999".
	/// </summary>
	public static string GetEventBgAtlasName(int bgID)
	{
		return EventAtlasPath + "bg/" + GetEventBgName(bgID);
	}

	/// <summary>
	/// イベント人物静止画のアトラスパス. The atlas of one character still holds its faces,
	/// "stl_cha_event_0012_0" to "_3" (EventCharaController, JobSelect): still 12 gives
	/// "bundle/atlas/event/chara/stl_cha_event_0012".
	/// </summary>
	public static string GetEventCharaStillName(int stillID)
	{
		return EventAtlasPath + "chara/stl_cha_event_" + string.Format("{0:0000}", stillID);
	}

	/// <summary>
	/// ミニイラストのスプライト名. Still 3 gives "stl_mini_event_0003".
	/// </summary>
	public static string GetEventMiniStillName(int stillID)
	{
		return "stl_mini_event_" + string.Format("{0:0000}", stillID);
	}

	/// <summary>
	/// ミニイラストのアトラスパス: "bundle/atlas/event/mini_still/stl_mini_event_0003".
	/// </summary>
	public static string GetEventMiniStillAtlasName(int stillID)
	{
		return EventAtlasPath + "mini_still/" + GetEventMiniStillName(stillID);
	}

	/// <summary>
	/// チュートリアル画像のアトラスパス (Resources). It holds the sprite "stl_tutorial_005" that
	/// EventStillController shows: still 5 gives "atlas/tutorial/stl_tutorial_005".
	/// </summary>
	public static string GetTutorialAtlasName(int stillID)
	{
		return TutorialAtlasPath + "stl_tutorial_" + string.Format("{0:000}", stillID);
	}

	/// <summary>
	/// ジョブ開始時イベントが発生するか: the job has a start event and its status has not yet
	/// recorded it as played.
	/// </summary>
	public static bool IsOccurringJobStartEvent(JobType jobType, int jobID)
	{
		if (DataUtil.GetJobStartEventID(jobType, jobID) == 0)
		{
			return false;
		}
		return DataUtil.GetJobEventStatus(jobType, jobID) < EventStatusType.EST_OCCURRED_START;
	}

	/// <summary>
	/// ジョブ終了時イベントが発生するか: the job has an end event and its status has not yet
	/// recorded it as played.
	/// </summary>
	public static bool IsOccurringJobEndEvent(JobType jobType, int jobID)
	{
		if (DataUtil.GetJobEndEventID(jobType, jobID) == 0)
		{
			return false;
		}
		return DataUtil.GetJobEventStatus(jobType, jobID) < EventStatusType.EST_OCCURRED_END;
	}
}

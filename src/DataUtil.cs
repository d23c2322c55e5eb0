/*
 * Static lookups that send an area or job query to one of four data tables chosen by JobType, so
 * callers can read names, rewards, battle layouts and flags without knowing which table holds the
 * record. Each lookup is a switch that passes the id to the matching DataManager accessor. For a
 * type with no case, it returns a fixed default such as an empty string, 0, false or the enum's
 * START member. Branch-job battle data is read from a separate dispose table keyed by a dispose id
 * rather than the job id. The remaining helpers read player, tutorial and tuning state for NG word
 * filtering, age-banded purchase limits, campaign rounding and feature-open checks.
 */
using UnityEngine;
using System;

public class DataUtil
{
	/// <summary>
	/// "エリア"の名前を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static string GetAreaName(JobType _type, int _area_id)
	{
		// Each JobType has its own area table (Area, SArea, EArea, BArea). An id is looked up only
		// in the table of the type passed, so an id and type taken from different kinds of area
		// read a record of the wrong table.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetName(_area_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySArea().GetName(_area_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEArea().GetName(_area_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBArea().GetName(_area_id);
		}
		// Reached only for a JobType value with no case above. The other string lookups in this
		// class use the same empty-string fallback.
		return string.Empty;
	}
	/// <summary>
	/// "エリア"の説明を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static string GetAreaExplanation(JobType _type, int _area_id)
	{
		// Uses the same four-way table routing as GetAreaName, so _type and _area_id must come
		// from the same kind of area.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetExplanation(_area_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySArea().GetExplanation(_area_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEArea().GetExplanation(_area_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBArea().GetExplanation(_area_id);
		}
		return string.Empty;
	}
	/// <summary>
	/// "エリア"の自然物（住処）を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static ushort GetAreaStillID(JobType _type, int _area_id)
	{
		// Only normal areas have a still ID here. Special, event and branch areas fall through to
		// 0, so a 0 result does not tell a missing still apart from an unsupported type.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetStillID(_area_id);
		}
		return 0;
	}
	/// <summary>
	/// "エリア"のクライアント静止画を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static ushort GetAreaClientStillID(JobType _type, int _area_id)
	{
		// Unlike GetAreaStillID, the client still is available for all four area tables.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetClientStillID(_area_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySArea().GetClientStillID(_area_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEArea().GetClientStillID(_area_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBArea().GetClientStillID(_area_id);
		}
		return 0;
	}
	/// <summary>
	/// クライアントの表情を取得
	/// </summary>
	/// <param name="_type">_type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static ExpressionType GetAreaClientExpressionType(JobType _type, int _area_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetClientExpressionType(_area_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySArea().GetClientExpressionType(_area_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEArea().GetClientExpressionType(_area_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBArea().GetClientExpressionType(_area_id);
		}
		// An unhandled type yields ET_START, the enum's START member, rather than raising an
		// error.
		return ExpressionType.ET_START;
	}
	/// <summary>
	/// クライアント名を取得
	/// </summary>
	/// <param name="_type">_type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static string GetAreaClientName(JobType _type, int _area_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetClientName(_area_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySArea().GetClientName(_area_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEArea().GetClientName(_area_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBArea().GetClientName(_area_id);
		}
		return string.Empty;
	}
	/// <summary>
	/// 地域への所属IDを取得する
	/// </summary>
	/// <returns>The area belong territory I.</returns>
	/// <param name="_type">_type.</param>
	/// <param name="_area_id">_area_id.</param>

	public static ushort GetAreaBelongTerritoryID(JobType _type, int _area_id)
	{
		// Territory membership is read only for normal areas; every other type returns 0.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetBelongTerritoryID(_area_id);
		}
		return 0;
	}
	/// <summary>
	/// "エリア"に登録されているジョブ数を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static byte GetAreaEntryJobCount(JobType _type, int _area_id)
	{
		// Each table exposes its count under its own accessor name. Together with
		// GetAreaEntryJobID, the count lets a caller walk an area's jobs by index from 0 to count
		// - 1.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetEntryJobCount(_area_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySArea().GetEntrySpecialJobCount(_area_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEArea().GetEntryEventJobCount(_area_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBArea().GetEntryBranchJobCount(_area_id);
		}
		return 0;
	}
	/// <summary>
	/// "エリア"に登録されているジョブIDを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	/// <param name="_index">_index.</param>
	public static ushort GetAreaEntryJobID(JobType _type, int _area_id, int _index)
	{
		// This wrapper passes _index straight through, so keep it below the count that
		// GetAreaEntryJobCount returns for the same type and area.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetEntryJobID(_area_id, _index);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySArea().GetEntrySpecialJobID(_area_id, _index);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEArea().GetEntryEventJobID(_area_id, _index);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBArea().GetEntryBranchJobID(_area_id, _index);
		}
		return 0;
	}
	/// <summary>
	/// "エリア"のposXを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static short GetAreaPosX(JobType _type, int _area_id)
	{
		// Map position and size (PosX/PosY here, SizeX/SizeY below) are read only for normal
		// areas. Other types get 0 for every coordinate.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetPosX(_area_id);
		}
		return 0;
	}
	/// <summary>
	/// "エリア"のposYを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static short GetAreaPosY(JobType _type, int _area_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetPosY(_area_id);
		}
		return 0;
	}
	/// <summary>
	/// "エリア"のsizeXを返す
	/// </summary>
	/// <returns>The area size x.</returns>
	/// <param name="_type">_type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static ushort GetAreaSizeX(JobType _type, int _area_id)
	{
		// Like the position lookups, size is normal-area only; any other type gets 0.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetSizeX(_area_id);
		}
		return 0;
	}
	/// <summary>
	/// "エリア"のsizeYを返す
	/// </summary>
	/// <returns>The area size y.</returns>
	/// <param name="_type">_type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static ushort GetAreaSizeY(JobType _type, int _area_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetSizeY(_area_id);
		}
		return 0;
	}
	/// <summary>
	/// "エリア"のフラグを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_area_id">_area_id.</param>
	public static bool GetAreaActiveF(JobType _type, int _area_id)
	{
		// Active flags exist in all four area tables. An unhandled type reports the area as
		// inactive.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayArea().GetActiveF(_area_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySArea().GetActiveF(_area_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEArea().GetActiveF(_area_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBArea().GetActiveF(_area_id);
		}
		return false;
	}

	/// <summary>
	/// "ジョブ"の名前を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static string GetJobName(JobType _type, int _job_id)
	{
		// The job lookups mirror the area ones but read the job tables (Job, SJob, EJob, BJob) by
		// job id. The same rule applies: the id must belong to the table chosen by _type.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetName(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetName(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetName(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetName(_job_id);
		}
		return string.Empty;
	}
	/// <summary>
	/// "ジョブ"の消費プレイポイントを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static byte GetJobPlaypointCost(JobType _type, int _job_id)
	{
		// Returns 0 for an unhandled type, which reads the same as a job that costs nothing.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetPlaypointCost(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetPlaypointCost(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetPlaypointCost(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetPlaypointCost(_job_id);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"のゲットハクを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static uint GetJobGetHaku(JobType _type, int _job_id)
	{
		// The reward lookups here and below (GetHaku, experience, Mitama experience) all return
		// uint and fall back to 0.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetGetHaku(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetGetHaku(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetGetHaku(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetGetHaku(_job_id);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"のゲット経験値を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static uint GetJobGetExperience(JobType _type, int _job_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetGetExperience(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetGetExperience(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetGetExperience(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetGetExperience(_job_id);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"のゲット経験値(御霊)を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static uint GetJobGetExperienceMitama(JobType _type, int _job_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetGetExperienceMitama(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetGetExperienceMitama(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetGetExperienceMitama(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetGetExperienceMitama(_job_id);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"の難易度を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static DifficultyType GetJobDifficultyType(JobType _type, int _job_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetDifficultyType(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetDifficultyType(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetDifficultyType(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetDifficultyType(_job_id);
		}
		// For an unhandled type, DT_START is returned. Limit category, attribute and oni type use
		// the same START-member fallback.
		return DifficultyType.DT_START;
	}
	/// <summary>
	/// ジョブが制限カテゴリーを返す
	/// </summary>
	/// <returns>The job limit category.</returns>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">Job identifier.</param>
	public static LimitCategory GetJobLimitCategory(JobType _type, int _job_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetLimitCategory(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetLimitCategory(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetLimitCategory(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetLimitCategory(_job_id);
		}
		return LimitCategory.LC_START;
	}
	/// <summary>
	/// ジョブの属性を返す
	/// </summary>
	/// <returns>The job job attribute.</returns>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">Job identifier.</param>
	public static JobAttribute GetJobJobAttribute(JobType _type, int _job_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetJobAttribute(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetJobAttribute(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetJobAttribute(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetJobAttribute(_job_id);
		}
		return JobAttribute.JA_START;
	}
	/// <summary>
	/// "ジョブ"の戦いの背景IDを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static ushort GetJobBattleBgID(JobType _type, int _job_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetBattleBgID(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetBattleBgID(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetBattleBgID(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetBattleBgID(_job_id);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"の開始時イベントIDを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static ushort GetJobStartEventID(JobType _type, int _job_id)
	{
		// The start and end event IDs share the same routing, and both give 0 for an unhandled
		// type.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetStartEventID(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetStartEventID(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetStartEventID(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetStartEventID(_job_id);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"の終了時イベントIDを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static ushort GetJobEndEventID(JobType _type, int _job_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetEndEventID(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetEndEventID(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetEndEventID(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetEndEventID(_job_id);
		}
		return 0;
	}
    /// <summary>
    /// Event status is not read from the job tables by id. It is found by a linear scan over
    /// per-player job records (the V data from DataManager), comparing each record's stored job id
    /// with _job_id.
    /// </summary>
    public static EventStatusType GetJobEventStatus(JobType _type, int _job_id)
    {
        // EST_START is the result when the type keeps no status or when no record matches.
        EventStatusType state = EventStatusType.EST_START;
        switch (_type)
        {
            case JobType.JT_NORMAL:
                {
                    VJobData pJobData = DataManager.GetVJob();
                    // The loop does not stop at a match, so when the same job id appears in
                    // several records the last one wins. For example, records with statuses 1 and
                    // then 3 for the same id yield 3.
                    for (int i = 0; i < pJobData.NUM; ++i)
                    {
                        if (pJobData.GetJobID(i) == _job_id)
                        {
                            state = (EventStatusType)pJobData.GetEventStatus(i);
                        }
                    }
                }
                break;
            // Special jobs keep no event status here, so state stays EST_START.
            case JobType.JT_SPECIAL:
                {
                    //このジョブには用意されていない
                }
                break;
            case JobType.JT_EVENT:
                {
                    // Event and branch records are matched on their own id columns (GetEventJobID,
                    // GetBranchJobID) instead of GetJobID.
                    VEventJobData pEventJobData = DataManager.GetVEventJob();
                    for (int i = 0; i < pEventJobData.NUM; ++i)
                    {
                        if (pEventJobData.GetEventJobID(i) == _job_id)
                        {
                            state = (EventStatusType)pEventJobData.GetEventStatus(i);
                        }
                    }
                }
                break;
            case JobType.JT_BRANCH:
                {
                    VBranchJobData pBranchJobData = DataManager.GetVBranchJob();
                    for (int i = 0; i < pBranchJobData.NUM; ++i)
                    {
                        if (pBranchJobData.GetBranchJobID(i) == _job_id)
                        {
                            state = (EventStatusType)pBranchJobData.GetEventStatus(i);
                        }
                    }
                }
                break;
        }

        return state;
    }
	/// <summary>
	/// "ジョブ"の所属エリアを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static ushort GetJobBelongArea(JobType _type, int _job_id)
	{
		// Each job table exposes the owning area under its own accessor name (BelongAreaID,
		// BelongSpecialAreaID and so on).
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetBelongAreaID(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetBelongSpecialAreaID(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetBelongEventAreaID(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetBelongBranchAreaID(_job_id);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"のバトル回数を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static byte GetJobBattleCount(JobType _type, int _job_id, int _dispose_id = 0)
	{
		// For branch jobs the count comes from the dispose table indexed by _dispose_id, and
		// _job_id is not used. For every other type _dispose_id is not used, which is why it
		// defaults to 0.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetBattleCount(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetBattleCount(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetBattleCount(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBranchDispose().GetBattleCount(_dispose_id);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"の鬼種類を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	/// <param name="_battle">_battle.</param>
	public static OniType GetJobBattleOniType(JobType _type, int _job_id, int _battle, int _dispose_id = 0)
	{
		// _battle selects which battle of the job to read. Branch jobs are redirected to the
		// dispose table in the same way as in GetJobBattleCount.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetBattleOniType(_job_id, _battle);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetBattleOniType(_job_id, _battle);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetBattleOniType(_job_id, _battle);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBranchDispose().GetBattleOniType(_dispose_id, _battle);
		}
		return OniType.OT_START;
	}
	/// <summary>
	/// "ジョブ"の鬼の数を返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	/// <param name="_battle">_battle.</param>
	public static byte GetJobOniNum(JobType _type, int _job_id, int _battle, int _dispose_id = 0)
	{
		// Counts the occupied enemy slots by reading slots 0 to 4 of the given battle and counting
		// every non-zero oni id. Gaps are allowed: ids {12, 0, 7, 0, 0} give 2.
		int iOniNum = 0;
		switch(_type)
		{
		case JobType.JT_NORMAL:
			for(int i=0; i<5; i++)
			{
				int iOniID = DataManager.GetArrayJob().GetBattleOniID(_job_id, _battle, i);
				if(iOniID != 0)
					iOniNum++;
			}
			break;
		case JobType.JT_SPECIAL:
			for(int i=0; i<5; i++)
			{
				int iOniID = DataManager.GetArraySJob().GetBattleOniID(_job_id, _battle, i);
				if(iOniID != 0)
					iOniNum++;
			}
			break;
		case JobType.JT_EVENT:
			for(int i=0; i<5; i++)
			{
				int iOniID = DataManager.GetArrayEJob().GetBattleOniID(_job_id, _battle, i);
				if(iOniID != 0)
					iOniNum++;
			}
			break;
		// Branch jobs count slots in the dispose layout chosen by _dispose_id.
		case JobType.JT_BRANCH:
			for(int i=0; i<5; i++)
			{
				int iOniID = DataManager.GetArrayBranchDispose().GetBattleOniID(_dispose_id, _battle, i);
				if(iOniID != 0)
					iOniNum++;
			}
			break;
		}
		// The count can reach at most 5, so the byte cast keeps the exact value. An unhandled type
		// returns 0.
		return (byte)iOniNum;
	}
	/// <summary>
	/// "ジョブ"の鬼IDを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	/// <param name="_battle">_battle.</param>
	/// <param name="_index">_index.</param>
	public static ushort GetJobBattleOniID(JobType _type, int _job_id, int _battle, int _index, int _dispose_id = 0)
	{
		// _index is one of the slots that GetJobOniNum scans. A 0 id here marks an empty slot.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetBattleOniID(_job_id, _battle, _index);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetBattleOniID(_job_id, _battle, _index);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetBattleOniID(_job_id, _battle, _index);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBranchDispose().GetBattleOniID(_dispose_id, _battle, _index);
		}
		return 0;
	}
	/// <summary>
	/// "ジョブ"の鬼レベルを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	/// <param name="_battle">_battle.</param>
	/// <param name="_index">_index.</param>
	public static byte GetJobBattleOniLevel(JobType _type, int _job_id, int _battle, int _index, int _dispose_id = 0)
	{
		// Pass the same arguments as to GetJobBattleOniID so the level belongs to the same slot as
		// the id.
		switch(_type)
		{
		case JobType.JT_NORMAL:
			return DataManager.GetArrayJob().GetBattleOniLevel(_job_id, _battle, _index);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetBattleOniLevel(_job_id, _battle, _index);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetBattleOniLevel(_job_id, _battle, _index);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBranchDispose().GetBattleOniLevel(_dispose_id, _battle, _index);
		}
		return 0;
	}
	/// <summary>
	/// ジョブ「Active」フラグを返す
	/// </summary>
	/// <param name="_type">Job type.</param>
	/// <param name="_job_id">_job_id.</param>
	public static bool GetJobActiveF(JobType _type, int _job_id)
	{
		switch(_type)
		{
		case JobType.JT_NORMAL:
			// Like the area flag, an unhandled type reports the job as inactive.
			return DataManager.GetArrayJob().GetActiveF(_job_id);
		case JobType.JT_SPECIAL:
			return DataManager.GetArraySJob().GetActiveF(_job_id);
		case JobType.JT_EVENT:
			return DataManager.GetArrayEJob().GetActiveF(_job_id);
		case JobType.JT_BRANCH:
			return DataManager.GetArrayBJob().GetActiveF(_job_id);
		}
		return false;
	}
	/// <summary>
	/// ドロップアイテム（常に-1を返す）
	/// </summary>
	/// <returns>The drop item.</returns>
	/// <param name="_drop_id">_drop_id.</param>
	public static int GetDropItem(int _drop_id)
	{
		return -1;
	}


	/// <summary>
	/// NGワードチェック(名前用：部分一致)
	/// </summary>
	/// <returns>The NBG 説明文チェック.</returns>
	/// <param name="_name">_name.</param>
	public static bool CheckNGWordsName(string _name)
	{
		// Returns false as soon as any active word flagged for names matches, and true only when
		// the name passes every entry. Words with the parts flag match anywhere through IndexOf;
		// others match only when the whole name is equal. For example, "abc" with the flag rejects
		// "xabcx", but without it rejects only "abc".
		FArrayNGWordsData _pArray = DataManager.GetArrayNGWords();
		for(int i = 0; i < _pArray.NUM; ++i)
		{
			if(_pArray.GetActiveF(i) == false) continue;
			if(_pArray.GetNameF(i) == false) continue;
			string _word = _pArray.GetWord(i);
			if( _pArray.GetPartsF(i) == true )
			{
				if(_name.IndexOf(_word) != -1) return false;
			}
			else
			{
				if(_name == _word) return false;
			}
		}
		return true;
	}
	/// <summary>
	/// NGワードチェック(メッセージ用：部分一致)
	/// </summary>
	/// <returns>The NBG 説明文チェック.</returns>
	/// <param name="_msg">_msg.</param>
	public static bool CheckNGWordsMessage(string _msg)
	{
		// Uses the same loop as CheckNGWordsName but filtered by the message flag, so one word
		// list can apply to names, messages or both.
		FArrayNGWordsData _pArray = DataManager.GetArrayNGWords();
		for(int i = 0; i < _pArray.NUM; ++i)
		{
			if(_pArray.GetActiveF(i) == false) continue;
			if(_pArray.GetMessageF(i) == false) continue;
			string _word = _pArray.GetWord(i);
			if(_pArray.GetPartsF(i) == true )
			{
				if(_msg.IndexOf(_word) != -1) return false;
			}
			else
			{
				if(_msg == _word) return false;
			}
		}
		return true;
	}
	/// <summary>
	/// 購入制限超えているかどうか
	/// </summary>
	/// <param name="age">年齢.</param>
	/// <param name="purchase">購入額.</param>
	public static bool IsOverPurchaseLimit(int age, uint purchase)
	{
		// Age bands are checked in order. Below the AGETYPE_A age, limit A applies; otherwise
		// below the AGETYPE_B age, limit B applies; at or above the AGETYPE_B age, no limit
		// applies. If A's age is not below B's, the B band is never used.
		if(age < DataManager.Instance.adjust_param.GetValue(E_PARAM.SHP_AGETYPE_A))
		{
			int LIMIT = DataManager.Instance.adjust_param.GetValue(E_PARAM.SHP_MONEYLIMITTYPE_A);
			// Both sides compare as long, so any uint purchase is handled. Over means strictly
			// greater: a purchase of 5000 against a limit of 5000 is not over.
			return LIMIT < (long)purchase;
		}
		else if(age < DataManager.Instance.adjust_param.GetValue(E_PARAM.SHP_AGETYPE_B))
		{
			int LIMIT = DataManager.Instance.adjust_param.GetValue(E_PARAM.SHP_MONEYLIMITTYPE_B);
			return LIMIT < (long)purchase;
		}

		return false;
	}
	/// <summary>
	/// キャンペーン適用後の値を計算
	/// </summary>
	/// <returns>The campaign value.</returns>
	/// <param name="_value">_value.</param>
	public static int CalcCampaignValue(int _value, int _rate)
	{
		// _rate is a percentage, and adding 0.5 before the int cast rounds non-negative results to
		// nearest. For example, 150 at rate 80 gives 120.0 + 0.5, which becomes 120; 3 at rate 50
		// gives 1.5 + 0.5 = 2.0, which becomes 2.
		return (int)((float)_value * (float)_rate / 100f + 0.5);
	}
	/// <summary>
	/// おたのしみボックスが出せるかどうか
	/// </summary>
	public static bool IsOpenLoginBonus()
	{
		// Open whenever the player's LoginBonusNum is not 0.
		bool Result = (0 != DataManager.GetVPlayer().LoginBonusNum);
		return Result;
	}
	/// <summary>
	/// ヘルプ履歴を出せるかどうか
	/// </summary>
	public static bool IsDispHelpHistry()
	{
		// Shown if either the friend help count or the other help count is above 0; it is hidden
		// when neither is.
		bool Result = 0 < DataManager.GetVPlayer().HelpFriendCount || 0 < DataManager.GetVPlayer().HelpOtherCount;
		return Result;
	}
	/// <summary>
	/// 発生したチュートリアルかどうか
	/// </summary>
	/// <param name="nTutoID"></param>
	/// <returns></returns>
	public static bool IsOccurredTutorial(TutorialFlagID nTutoID)
	{
		// The enum value is cast to int and used as the flag index in VConfigData.
		return VConfigData.GetTutorialFlag((int)nTutoID);
	}
	/// <summary>
	/// 特訓が開放されているかどうか
	/// </summary>
	/// <returns></returns>
	public static bool IsOpenedTraining()
	{
		// Training counts as opened whenever TutorialManager reports that no tutorial is running,
		// whatever tutorial flags are set.
		return !TutorialManager.IsTutorial();
	}
}

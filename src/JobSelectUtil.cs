/*
 * Static lookup helpers for the job-select screen, keyed by an id and a JobType. Most methods
 * branch on the four job types: normal, special, event and branch. Each branch reads either that
 * type's master table or that type's player-side record from DataManager, and falls back to an
 * empty, zero or invalid value for any other type. The campaign helpers take no type and read
 * DeckManager.Instance.JobType instead, so the deck's job type must be set before they are called,
 * including through GetPlayCost. Player-side reads first turn a master id into a list position
 * with GetVAreaIndex or GetVJobIndex. GetBossStillIDs chains GetBattleNum, IsBossJob and GetBossID
 * to collect boss still ids for an area.
 */
using UnityEngine;
using System.Collections.Generic;

public class JobSelectUtil
{
    /// <summary>
    /// Territory id that the background helpers treat specially: it replaces the table's still id
    /// in the atlas name and skips the table lookup in the still name.
    /// </summary>
    public const int SPECIAL_AREA_ID = 1000;
    public const int START_NEXT_TERRITORY_ID = 7;

	/* --------------------------- */
	/*        static method        */
	/* --------------------------- */

	public static string GetAreaName( int id, JobType type )
	{
		// The same id value is read from whichever of the four area tables the type selects, so an
		// id means nothing without its type.
		FArrayAreaData           ArrayArea           = DataManager.GetArrayArea();
		FArraySpecialAreaData    ArraySArea          = DataManager.GetArraySArea();
		FArrayEventAreaData      ArrayEArea          = DataManager.GetArrayEArea();
		FArrayBranchAreaData     ArrayBArea          = DataManager.GetArrayBArea();

		if( type == JobType.JT_NORMAL ) {
			return ArrayArea.GetName(id);
		} else if( type == JobType.JT_SPECIAL ) {
			return ArraySArea.GetName(id);
		} else if( type == JobType.JT_EVENT ) {
			return ArrayEArea.GetName(id);
		} else if( type == JobType.JT_BRANCH ) {
			return ArrayBArea.GetName(id);
		}

		// Any type outside the four gets an empty string and no table is read.
		return string.Empty;
	}
	
	public static string GetTerritoryName( int id, JobType type )
	{
		// Only normal jobs have a name from the territory table. Special, event and branch all
		// return the same system message and ignore id.
		FArrayTerritoryData      ArrayTerritory      = DataManager.GetArrayTerritory();

		if( type == JobType.JT_NORMAL ) {
			return ArrayTerritory.GetName( id );
		} else if( type == JobType.JT_SPECIAL ) {
			return SysMsgManager.GetMsg( E_SYS_MSG.BTN_SPECIAL_NINMU );
		} else if( type == JobType.JT_EVENT ) {
			return SysMsgManager.GetMsg( E_SYS_MSG.BTN_SPECIAL_NINMU );
		} else if( type == JobType.JT_BRANCH ) {
			return SysMsgManager.GetMsg( E_SYS_MSG.BTN_SPECIAL_NINMU );
		}
		
		return string.Empty;
	}

   	public static string GetJobName( int id, JobType type )
   	{
		// Job names come from the per-type job tables, not the area tables used by GetAreaName.
		FArrayJobData            ArrayJob            = DataManager.GetArrayJob();
		FArraySpecialJobData     ArraySJob           = DataManager.GetArraySJob();
		FArrayEventJobData       ArrayEJob           = DataManager.GetArrayEJob();
		FArrayBranchJobData      ArrayBJob           = DataManager.GetArrayBJob();

		if( type == JobType.JT_NORMAL ) {
			return ArrayJob.GetName(id);
		} else if( type == JobType.JT_SPECIAL ) {
			return ArraySJob.GetName(id);
		} else if( type == JobType.JT_EVENT ) {
			return ArrayEJob.GetName(id);
		} else if( type == JobType.JT_BRANCH ) {
			return ArrayBJob.GetName(id);
		}
		
		// Unknown types give an empty name.
		return string.Empty;
	}

    public static int GetPlayCost( int id, JobType type )
    {
        FArrayJobData ArrayJob = DataManager.GetArrayJob();
        FArraySpecialJobData ArraySJob = DataManager.GetArraySJob();
        FArrayEventJobData ArrayEJob = DataManager.GetArrayEJob();
        FArrayBranchJobData ArrayBJob = DataManager.GetArrayBJob();

        // The starting value of 1 is returned only when type matches none of the four branches.
        // Each branch overwrites it.
        int cost = 1;
        if (type == JobType.JT_NORMAL)
        {
            // The campaign percentage comes from the deck's current job type, read inside
            // GetCampaignParam, not from the type argument. A param of 0 means no play-point
            // campaign, and the table cost stays unchanged.
            ushort param = GetCampaignParam(CampaignType.CT_PLAYPOINT);
            int playPointCost = ArrayJob.GetPlaypointCost(id);
            cost = playPointCost;                       // 消費AP = Job.PlaypointCost
            if (param != 0)
            {
                // isInt is computed in integer arithmetic before the float division, so an exact
                // result is detected without float error. Example: cost 4 at param 50 gives 200 %
                // 100 = 0, so the result is exactly 2 and is not rounded up.
                bool isInt = playPointCost * param % 100 == 0;
                // Scaled cost is truncated here. Example: cost 5 at param 50 gives 2.5, truncated
                // to 2; 250 % 100 is 50, so isInt is false.
                cost = (int)(playPointCost * param / 100.0f);   // キャンペーンで増減する場合もある
                if(isInt == false)
                {
                    // Rounds up only when isInt is false. Example: cost 3 at param 70 gives 210 %
                    // 100 = 10, not zero, so 2.1 becomes 2 and then 3.
                    cost++;                             // 繰り上げ
                }
            }
			// The first-clear-free check runs after the campaign scaling, so a zero-cost first
			// play overrides any campaign result.
			if( ArrayJob.GetFirstZeroF( id ) ) {
				// The master job id is mapped to a position in the player's job list. The free
				// cost applies only while that record's clear counter is 0.
				int vJobIndex = GetVJobIndex( id, type );
				if( DataManager.GetVJob().GetCounter( vJobIndex ) == 0 ) {
					cost = 0;                       	// 初回無料
				}
			}

			return cost;
        }
		else if (type == JobType.JT_SPECIAL)
        {
            // Same arithmetic as the normal branch, but reading the special job table and the
            // player's special job counters.
            ushort param = GetCampaignParam(CampaignType.CT_PLAYPOINT);
            int playPointCost = ArraySJob.GetPlaypointCost(id);
            cost = playPointCost;                           // 消費AP = Job.PlaypointCost
            if (param != 0)
            {
                bool isInt = playPointCost * param % 100 == 0;
                cost = (int)(playPointCost * param / 100.0f);   // キャンペーンで増減する場合もある
                if (isInt == false)
                {
                    cost++;                                 // 繰り上げ
                }
            }
			if( ArraySJob.GetFirstZeroF( id ) ) {
				int vJobIndex = GetVJobIndex( id, type );
				// The first-free test reads the special job counters, matching the special table
				// used for the flag.
				if( DataManager.GetVSpecialJob().GetCounter( vJobIndex ) == 0 ) {
					cost = 0;                       	    // 初回無料
				}
			}

			return cost;
        }
		else if (type == JobType.JT_EVENT)
        {
            // Event jobs use the event job table and the event job counters, with the same
            // campaign rounding and first-free rule.
            ushort param = GetCampaignParam(CampaignType.CT_PLAYPOINT);
            int playPointCost = ArrayEJob.GetPlaypointCost(id);
            cost = playPointCost;                       // 消費AP = Job.PlaypointCost
            if (param != 0)
            {
                bool isInt = playPointCost * param % 100 == 0;
                cost = (int)(playPointCost * param / 100.0f);   // キャンペーンで増減する場合もある
                if (isInt == false)
                {
                    cost++;                             // 繰り上げ
                }
            }
			if( ArrayEJob.GetFirstZeroF( id ) ) {
				int vJobIndex = GetVJobIndex( id, type );
				if( DataManager.GetVEventJob().GetCounter( vJobIndex ) == 0 ) {
					cost = 0;                       	// 初回無料
				}
			}

			return cost;
        }
        else if (type == JobType.JT_BRANCH)
        {
            // Branch jobs use the branch job table and the branch job counters, with the same
            // campaign rounding and first-free rule.
            ushort param = GetCampaignParam(CampaignType.CT_PLAYPOINT);
            int playPointCost = ArrayBJob.GetPlaypointCost(id);
            cost = playPointCost;                       // 消費AP = Job.PlaypointCost
            if (param != 0)
            {
                bool isInt = playPointCost * param % 100 == 0;
                cost = (int)(playPointCost * param / 100.0f);   // キャンペーンで増減する場合もある
                if (isInt == false)
                {
                    cost++;                             // 繰り上げ
                }
            }
			if( ArrayBJob.GetFirstZeroF( id ) ) {
				int vJobIndex = GetVJobIndex( id, type );
				if( DataManager.GetVBranchJob().GetCounter( vJobIndex ) == 0 ) {
					cost = 0;                       	// 初回無料
				}
			}

			return cost;
        }

        // Reached only for an unknown type, returning the initial cost of 1.
        return cost;
    }

	public static int GetBattleNum( int id, JobType type )
	{
		FArrayJobData            ArrayJob            = DataManager.GetArrayJob();
		FArraySpecialJobData     ArraySJob           = DataManager.GetArraySJob();
		FArrayEventJobData       ArrayEJob           = DataManager.GetArrayEJob();
		FArrayBranchDisposeData	 ArrayDispose		 = DataManager.GetArrayBranchDispose();
		FArrayBranchJobData      ArrayBJob           = DataManager.GetArrayBJob();

		// Normal, special and event jobs store their battle count directly on the job row.
		if( type == JobType.JT_NORMAL ) {
			return ArrayJob.GetBattleCount(id);
		} else if( type == JobType.JT_SPECIAL ) {
			return ArraySJob.GetBattleCount(id);
		} else if( type == JobType.JT_EVENT ) {
			return ArrayEJob.GetBattleCount(id);
		} else if( type == JobType.JT_BRANCH ) {
			// Branch jobs hold no battle count themselves. The count is read from the dispose
			// entry in slot 0 of the branch job.
			return ArrayDispose.GetBattleCount( ArrayBJob.GetBranchDisposeID(id,0) );
		}

		// Unknown types report 1 battle, not 0, so a loop over the result still runs once.
		return 1;
	}

	public static uint GetGetHaku( int id, JobType type )
	{
		FArrayJobData            ArrayJob            = DataManager.GetArrayJob();
		FArraySpecialJobData     ArraySJob           = DataManager.GetArraySJob();
		FArrayEventJobData       ArrayEJob           = DataManager.GetArrayEJob();
		FArrayBranchJobData      ArrayBJob           = DataManager.GetArrayBJob();

		// The value is read unchanged from the per-type job table, with no campaign scaling
		// applied here.
		if( type == JobType.JT_NORMAL ) {
			return ArrayJob.GetGetHaku(id);
		} else if( type == JobType.JT_SPECIAL ) {
			return ArraySJob.GetGetHaku(id);
		} else if( type == JobType.JT_EVENT ) {
			return ArrayEJob.GetGetHaku(id);
		} else if( type == JobType.JT_BRANCH ) {
			return ArrayBJob.GetGetHaku(id);
		}
		
		// Unknown types give 0.
		return 0;
	}

   	public static uint GetGetExp( int id, JobType type )
   	{
		FArrayJobData            ArrayJob            = DataManager.GetArrayJob();
		FArraySpecialJobData     ArraySJob           = DataManager.GetArraySJob();
		FArrayEventJobData       ArrayEJob           = DataManager.GetArrayEJob();
		FArrayBranchJobData      ArrayBJob           = DataManager.GetArrayBJob();

		// The experience reward is read unchanged from the per-type job table.
		if( type == JobType.JT_NORMAL ) {
			return ArrayJob.GetGetExperience(id);
		} else if( type == JobType.JT_SPECIAL ) {
			return ArraySJob.GetGetExperience(id);
		} else if( type == JobType.JT_EVENT ) {
			return ArrayEJob.GetGetExperience(id);
		} else if( type == JobType.JT_BRANCH ) {
			return ArrayBJob.GetGetExperience(id);
		}
		
		// Unknown types give 0 experience.
		return 0;
	}

	public static UIAtlas GetJobClientAtlas( int _areaID, JobType type )
	{
		FArrayAreaData           ArrayArea           = DataManager.GetArrayArea();
		FArraySpecialAreaData    ArraySArea          = DataManager.GetArraySArea();
		FArrayEventAreaData      ArrayEArea          = DataManager.GetArrayEArea();
		FArrayBranchAreaData     ArrayBArea          = DataManager.GetArrayBArea();

		if( type == JobType.JT_NORMAL ) {
			// The area's client still id is looked up in the chosen area table and passed to the
			// AtlasManager singleton to get the atlas.
			return AtlasManager.Instance.GetJobClientAtlas( ArrayArea.GetClientStillID( _areaID ) );
		} else if( type == JobType.JT_SPECIAL ) {
			return AtlasManager.Instance.GetJobClientAtlas( ArraySArea.GetClientStillID( _areaID ) );
		} else if( type == JobType.JT_EVENT ) {
			return AtlasManager.Instance.GetJobClientAtlas( ArrayEArea.GetClientStillID( _areaID ) );
		} else if( type == JobType.JT_BRANCH ) {
			return AtlasManager.Instance.GetJobClientAtlas( ArrayBArea.GetClientStillID( _areaID ) );
		}
		// Unknown types return null, so callers must check before using the atlas.
		return null;
	}

	public static List<string> GetJobClientStillNameList( int _areaID, JobType type )
	{
		FArrayAreaData           ArrayArea           = DataManager.GetArrayArea();
		FArraySpecialAreaData    ArraySArea          = DataManager.GetArraySArea();
		FArrayEventAreaData      ArrayEArea          = DataManager.GetArrayEArea();
		FArrayBranchAreaData     ArrayBArea          = DataManager.GetArrayBArea();

		// The list always ends up with exactly one entry.
		List<string> stillNameList = new List<string>();

		// stillID stays 0 for an unknown type, and a name for still 0 is still added to the list.
		int stillID = 0;
		if( type == JobType.JT_NORMAL ) {
			stillID = ArrayArea.GetClientStillID( _areaID );
		} else if( type == JobType.JT_SPECIAL ) {
			stillID = ArraySArea.GetClientStillID( _areaID );
		} else if( type == JobType.JT_EVENT ) {
			stillID = ArrayEArea.GetClientStillID( _areaID );
		} else if( type == JobType.JT_BRANCH ) {
			stillID = ArrayBArea.GetClientStillID( _areaID );
		}

		// EventUtil turns the still id into a sprite or texture name.
		stillNameList.Add( EventUtil.GetEventCharaStillName( stillID ) );

		return stillNameList;
	}

    public static int GetClientStillID(int _areaID, JobType type)
    {
        FArrayAreaData ArrayArea = DataManager.GetArrayArea();
        FArraySpecialAreaData ArraySArea = DataManager.GetArraySArea();
        FArrayEventAreaData ArrayEArea = DataManager.GetArrayEArea();
        FArrayBranchAreaData ArrayBArea = DataManager.GetArrayBArea();

        // The same lookup as GetJobClientAtlas, but it returns the raw still id instead of an
        // atlas.
        if (type == JobType.JT_NORMAL)
        {
            return ArrayArea.GetClientStillID(_areaID);
        }
        else if (type == JobType.JT_SPECIAL)
        {
            return ArraySArea.GetClientStillID(_areaID);
        }
        else if (type == JobType.JT_EVENT)
        {
            return ArrayEArea.GetClientStillID(_areaID);
        }
        else if (type == JobType.JT_BRANCH)
        {
            return ArrayBArea.GetClientStillID(_areaID);
        }

        // Unknown types give still id 0.
        return 0;
    }

    public static ExpressionType GetExpressionType(int _areaID, JobType type)
    {
        FArrayAreaData ArrayArea = DataManager.GetArrayArea();
        FArraySpecialAreaData ArraySArea = DataManager.GetArraySArea();
        FArrayEventAreaData ArrayEArea = DataManager.GetArrayEArea();
        FArrayBranchAreaData ArrayBArea = DataManager.GetArrayBArea();

        if (type == JobType.JT_NORMAL)
        {
            // The client expression type is stored per area in each area table.
            return ArrayArea.GetClientExpressionType(_areaID);
        }
        else if (type == JobType.JT_SPECIAL)
        {
            return ArraySArea.GetClientExpressionType(_areaID);
        }
        else if (type == JobType.JT_EVENT)
        {
            return ArrayEArea.GetClientExpressionType(_areaID);
        }
        else if (type == JobType.JT_BRANCH)
        {
            return ArrayBArea.GetClientExpressionType(_areaID);
        }
        // Unknown types return the explicit invalid expression value.
        return ExpressionType.INVALID_EXPRESSION_TYPE;
    }

    public static bool IsBossJob(int id, int index, JobType type)
    {
        FArrayJobData ArrayJob = DataManager.GetArrayJob();
        FArraySpecialJobData ArraySJob = DataManager.GetArraySJob();
        FArrayEventJobData ArrayEJob = DataManager.GetArrayEJob();
        FArrayBranchDisposeData ArrayDispose = DataManager.GetArrayBranchDispose();

        // For normal, special and event, id is a job id. For branch, id is a dispose id, which is
        // what GetBossStillIDs passes. index selects the battle within that record.
        if (type == JobType.JT_NORMAL)
        {
            OniType oniType = ArrayJob.GetBattleOniType(id, index);
            // The range test counts every OniType whose value lies between OT_LARGE and
            // OT_LARGE_SKILL_6 as a boss, so it depends on the declaration order of that enum.
            // GetTrainingEnemyType lists the same members one by one.
            return (oniType >= OniType.OT_LARGE && oniType <= OniType.OT_LARGE_SKILL_6);
        }
        else if (type == JobType.JT_SPECIAL)
        {
            OniType oniType = ArraySJob.GetBattleOniType(id, index);
            return (oniType >= OniType.OT_LARGE && oniType <= OniType.OT_LARGE_SKILL_6);
        }
        else if (type == JobType.JT_EVENT)
        {
            OniType oniType = ArrayEJob.GetBattleOniType(id, index);
            return (oniType >= OniType.OT_LARGE && oniType <= OniType.OT_LARGE_SKILL_6);
        }
        else if (type == JobType.JT_BRANCH)
        {
            // The branch lookup reads the dispose table, not the branch job table.
            OniType oniType = ArrayDispose.GetBattleOniType(id, index);
            return (oniType >= OniType.OT_LARGE && oniType <= OniType.OT_LARGE_SKILL_6);
        }

        return false;
    }

    public static EnemyType GetTrainingEnemyType(int id, int index)
    {
        // Any OniType not listed below, such as an invalid one, leaves the result INVALID.
        EnemyType enemyType = EnemyType.INVALID;
        FArrayTrainingJobData ArrayJob = DataManager.GetArrayTrainingJob();
        // Training jobs have their own table and are not dispatched on JobType. The oni type of
        // battle index in job id decides the enemy category.
        switch (ArrayJob.GetBattleEnemyType(id, index))
        {
            case OniType.OT_SMALL:
            case OniType.OT_SMALL_SKILL:
                enemyType = EnemyType.ZAKO;
                break;
            case OniType.OT_LARGE:
            case OniType.OT_LARGE_SKILL_1:
            case OniType.OT_LARGE_SKILL_2:
            case OniType.OT_LARGE_SKILL_3:
            case OniType.OT_LARGE_SKILL_4:
            case OniType.OT_LARGE_SKILL_5:
            case OniType.OT_LARGE_SKILL_6:
                // All seven large variants, with or without a skill, count as boss.
                enemyType = EnemyType.BOSS;
                break;
            case OniType.OT_MITAMA:
            case OniType.OT_MITAMA_SKILL:
                enemyType = EnemyType.MITAMA;
                break;
            default:
                break;
        }

        return enemyType;
    }

    public static List<int> GetBossStillIDs(int area_id, JobType type)
    {
        FArrayAreaData ArrayArea = DataManager.GetArrayArea();
        FArraySpecialAreaData ArraySArea = DataManager.GetArraySArea();
		FArrayEventAreaData ArrayEArea = DataManager.GetArrayEArea();
		FArrayBranchAreaData ArrayBArea = DataManager.GetArrayBArea();

        // The number of jobs registered in this area for the given type. Each one is fetched by
        // position below.
        int occure_count = DataUtil.GetAreaEntryJobCount(type, area_id);

		List<int> pushStillIDList = new List<int>();
		// A fixed still id that is appended after all boss stills, so the returned list is never
		// empty.
		int USER_JOB_STILL_ID = 9999;
        for (int i = 0; i < occure_count; ++i)
        {
            int job_id = DataUtil.GetAreaEntryJobID(type, area_id, i);
            // For branch jobs this count comes from dispose slot 0, through GetBattleNum.
            int battleCount = GetBattleNum(job_id, type);
			Debug.Log( "battleCount = " + battleCount );
			
			// 何か発生する任務はボスに置き換えてしまう
			if( type == JobType.JT_BRANCH ) {
				// Branch jobs that reference more than one dispose entry are skipped entirely.
				// Only jobs with at most one entry are scanned for bosses.
				int num = DataManager.GetArrayBJob().GetBranchDisposeCount( job_id );
				if( num > 1 ) {
					continue;
				}
			}

				for (int j = 0; j < battleCount; ++j)
            {
                int battle_job_id = job_id;
                if (type == JobType.JT_BRANCH)
                {
                    // 01.小分岐の敵情報(FBranchJob)でなく、DisposeID(FBranchDispose)から、敵情報を引っ張ってくる
                    battle_job_id = DataManager.GetArrayBJob().GetBranchDisposeID(job_id, 0);
                }
                // j is the battle index within the job or dispose record. Each battle found to be
                // a boss adds one still id.
                bool isBoss = IsBossJob(battle_job_id, j, type);
                if (isBoss)
                {
                    Debug.Log("Find Boss( i = " + job_id + ", j = " + j);
                    // The boss id is the oni in slot 0 of that battle.
                    int boss_id = GetBossID(battle_job_id, j, type);

                    FArrayOniBossData ArrayOBs = DataManager.GetArrayOniBoss();
                    // Boss ids map to still ids through the oni boss table. Duplicates are not
                    // removed, so two battles with the same boss add the same still twice.
                    int still_id = ArrayOBs.GetStillID(boss_id);

					pushStillIDList.Add ( still_id );
                }
            }
        }

		// The fixed still is appended last, after every boss still.
		pushStillIDList.Add( USER_JOB_STILL_ID );

		return pushStillIDList;
    }

	public static string GetBossStillPath()
	{
		// Shared path prefix that GetBossStillNameList puts in front of every boss still name.
		return "bundle/texture/job_select/boss/";
	}

	public static List<string> GetBossStillNameList( int id, JobType type )
	{
		List<int> stillIDs = GetBossStillIDs( id, type );
		List<string> result = new List<string>();
		for( int i = 0; i < stillIDs.Count; ++i ) {
			// Ids are zero-padded to at least four digits. Example: still 12 gives
			// "qst_cha_boss_0012" after the path prefix.
			string name = GetBossStillPath() + "qst_cha_boss_" + string.Format( "{0:0000}", stillIDs[i] );
			result.Add( name );
		}
		// For branch areas, one more fixed boss still name is added after the list.
		if( type == JobType.JT_BRANCH && result.Contains( "qst_cha_boss_10000" ) == false ) {
			result.Add( GetBossStillPath() + "qst_cha_boss_10000" );
		}

		return result;
    }

    public static UIAtlas CreateBossStillAtlas(int id, JobType type)
    {
		// The atlas is built from the same id list as GetBossStillNameList, including the fixed
		// last id, but without the extra branch entry.
		List<int> stillIDs = GetBossStillIDs( id, type );

		return AtlasManager.Instance.CreateBossStillAtlas( stillIDs.ToArray() );
    }

    public static int GetBossID(int id, int index, JobType type)
    {
        FArrayJobData ArrayJob = DataManager.GetArrayJob();
        FArraySpecialJobData ArraySJob = DataManager.GetArraySJob();
        FArrayEventJobData ArrayEJob = DataManager.GetArrayEJob();
        FArrayBranchDisposeData ArrayDispose = DataManager.GetArrayBranchDispose();

        if (type == JobType.JT_NORMAL)
        {
            // The third argument 0 selects the first oni of battle index.
            return ArrayJob.GetBattleOniID(id, index, 0);
        }
        else if (type == JobType.JT_SPECIAL)
        {
            return ArraySJob.GetBattleOniID(id, index, 0);
        }
        else if (type == JobType.JT_EVENT)
        {
            return ArrayEJob.GetBattleOniID(id, index, 0);
        }
        else if (type == JobType.JT_BRANCH)
        {
            // For branch, id is a dispose id, matching IsBossJob.
            return ArrayDispose.GetBattleOniID(id, index, 0);
        }

        return 0;
    }

    public static string GetOrnerName(int id, JobType type)
    {
        FArrayAreaData ArrayArea = DataManager.GetArrayArea();
        FArraySpecialAreaData ArraySArea = DataManager.GetArraySArea();
        FArrayEventAreaData ArrayEArea = DataManager.GetArrayEArea();
        FArrayBranchAreaData ArrayBArea = DataManager.GetArrayBArea();

        if (type == JobType.JT_NORMAL)
        {
            // The client name is stored per area in each area table.
            return ArrayArea.GetClientName(id);
        }
        else if (type == JobType.JT_SPECIAL)
        {
            return ArraySArea.GetClientName(id);
        }
        else if (type == JobType.JT_EVENT)
        {
            return ArrayEArea.GetClientName(id);
        }
        else if (type == JobType.JT_BRANCH)
        {
            return ArrayBArea.GetClientName(id);
        }
        // Unknown types give an empty name.
        return string.Empty;
    }

	public static string GetAreaExplanation( int id, JobType type )
	{
		FArrayAreaData ArrayArea = DataManager.GetArrayArea();
		FArraySpecialAreaData ArraySArea = DataManager.GetArraySArea();
		FArrayEventAreaData ArrayEArea = DataManager.GetArrayEArea();
		FArrayBranchAreaData ArrayBArea = DataManager.GetArrayBArea();
		
		if( type == JobType.JT_NORMAL ) {
			// The explanation text is read from the chosen area table by area id.
			return ArrayArea.GetExplanation( id );
		} else if( type == JobType.JT_SPECIAL ) {
			return ArraySArea.GetExplanation( id );
		} else if( type == JobType.JT_EVENT ) {
			return ArrayEArea.GetExplanation( id );
		} else if( type == JobType.JT_BRANCH ) {
			return ArrayBArea.GetExplanation( id );
		}
		// Unknown types give an empty explanation.
		return string.Empty;
	}

	public static string[] GetJobAttrTextureName( int id,  JobType type )
	{
		FArrayJobData            ArrayJob            = DataManager.GetArrayJob();
		FArraySpecialJobData     ArraySJob           = DataManager.GetArraySJob();
		FArrayEventJobData       ArrayEJob           = DataManager.GetArrayEJob();
		FArrayBranchJobData      ArrayBJob           = DataManager.GetArrayBJob();

		// Starting at INVALID makes an unknown type fall through to the default case below.
		JobAttribute    attr  =  JobAttribute.INVALID_JOB_ATTRIBUTE;

		if( type == JobType.JT_NORMAL ) {
			attr = ArrayJob.GetJobAttribute(id);
		} else if( type == JobType.JT_SPECIAL ) {
			attr = ArraySJob.GetJobAttribute(id);
		} else if( type == JobType.JT_EVENT ) {
			attr = ArrayEJob.GetJobAttribute(id);
		} else if( type == JobType.JT_BRANCH ) {
			attr = ArrayBJob.GetJobAttribute(id);
		}

		// Each attribute maps to a subset of three circle marks. Combined attributes always list
		// marks in the order 02, 01, 00, and JA_START shows all three.
		switch( attr ) {
			case JobAttribute.JA_START:		// 魂・疎・慙
			{
				return new string[] { "com_mrk_circle_02", "com_mrk_circle_01", "com_mrk_circle_00" };
			}

			case JobAttribute.JA_SAI:
			{
				return new string[] { "com_mrk_circle_02" };
			}

			case JobAttribute.JA_TOTSU:
			{
				return new string[] { "com_mrk_circle_01" };
			}

			case JobAttribute.JA_ZAN:
			{
				return new string[] { "com_mrk_circle_00" };
			}

			case JobAttribute.JA_ZAN_TOTSU:
			{
				return new string[] { "com_mrk_circle_01", "com_mrk_circle_00" };
			}

			case JobAttribute.JA_ZAN_SAI:
			{
				return new string[] { "com_mrk_circle_02", "com_mrk_circle_00" };
			}

			case JobAttribute.JA_TOTSU_SAI:
			{
				return new string[] { "com_mrk_circle_02", "com_mrk_circle_01" };
			}

			// Attributes not listed here, including INVALID, are logged as errors.
			default :
			{
				Debug.LogError( "Invalid JobAttribute" );
				// Returns a one-element array holding an empty string rather than an empty array,
				// so callers that read element 0 still get a value.
				return new string[] { string.Empty };
			}
		}
	}

	public static DifficultyType GetQuizDifficultyType( int id, JobType type )
    {
		FArrayJobData            ArrayJob            = DataManager.GetArrayJob();
		FArraySpecialJobData     ArraySJob           = DataManager.GetArraySJob();
		FArrayEventJobData       ArrayEJob           = DataManager.GetArrayEJob();
		FArrayBranchJobData      ArrayBJob           = DataManager.GetArrayBJob();

		if( type == JobType.JT_NORMAL ) {
			// The difficulty is read per job from the chosen job table.
			return ArrayJob.GetDifficultyType(id);
		} else if( type == JobType.JT_SPECIAL ) {
			return ArraySJob.GetDifficultyType(id);
		} else if( type == JobType.JT_EVENT ) {
			return ArrayEJob.GetDifficultyType(id);
		} else if( type == JobType.JT_BRANCH ) {
			return ArrayBJob.GetDifficultyType(id);
		}

		// Unknown types get DT_START as the difficulty.
		return DifficultyType.DT_START;
	}

    public static string GetLimitTimeStr(uint limit)
    {
        string strLimit = string.Empty;
        // limit must be on the same clock as Time.realtimeSinceStartup, counted in whole seconds.
        // The fractional part of the current time is dropped.
        uint current = (uint)Time.realtimeSinceStartup;
        // The uint subtraction wraps when limit is already past, but that case is taken by the
        // first branch before realLimit is used.
        int realLimit = (int)(limit - current);
        // A limit at or before now leaves the string empty. Callers use the empty result to skip
        // entries.
        if (limit <= current)
        {
            /* NOP */
        }
        else if (realLimit >= DateTimeUtil.SECOND_IN_DAY)
        {
            // Remaining time of a day or more is shown in whole days, rounded down.
            strLimit = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_TIME_00), realLimit / DateTimeUtil.SECOND_IN_DAY);
        }
        else if (realLimit >= DateTimeUtil.SECOND_IN_HOUR)
        {
            // Between one hour and one day, the time is shown in whole hours, rounded down.
            strLimit = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_TIME_01), realLimit / DateTimeUtil.SECOND_IN_HOUR);
        }
        else
        {
            // Under one hour, minutes are rounded up by adding 1. Exactly two minutes left shows
            // 3, and any time under a minute shows 1.
            int min = realLimit / DateTimeUtil.SECOND_IN_MIN;
            strLimit = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_TIME_02), min + 1);
        }
        return strLimit;
    }

    #region CAMPAIGN
    public static CampaignType GetCampaignType(int index)
    {
        // Stays INVALID if the deck's job type is none of the four.
        CampaignType type = CampaignType.INVALID_CAMPAIGN_TYPE;
        // The campaign slot is read from the player's job data for the deck's current type. There
        // is no type parameter.
        switch (DeckManager.Instance.JobType)
        {
            case JobType.JT_NORMAL:
                type = DataManager.GetVJob().GetCampaignType(index);
                break;
            case JobType.JT_EVENT:
                type = DataManager.GetVEventJob().GetCampaignType(index);
                break;
            case JobType.JT_SPECIAL:
                type = DataManager.GetVSpecialJob().GetCampaignType(index);
                break;
            case JobType.JT_BRANCH:
                type = DataManager.GetVBranchJob().GetCampaignType(index);
                break;
            default:
                break;
        }
        return type;
    }

    public static uint GetCampaignTimeLimit(CampaignType type)
    {
        // Slots with no campaign get the fixed default limit, and the player data is not read.
        if (type == CampaignType.CT_NODATA || type == CampaignType.INVALID_CAMPAIGN_TYPE)
        {
            return 0x01E13380;  // 365日
        }

        // The current time is kept only if the deck type is unknown. GetLimitTimeStr then treats
        // it as already expired.
        uint timelimit = (uint)Time.realtimeSinceStartup;
        switch (DeckManager.Instance.JobType)
        {
            case JobType.JT_NORMAL:
                timelimit = DataManager.GetVJob().GetCampaignTime(type);
                break;
            case JobType.JT_EVENT:
                timelimit = DataManager.GetVEventJob().GetCampaignTime(type);
                break;
            case JobType.JT_SPECIAL:
                timelimit = DataManager.GetVSpecialJob().GetCampaignTime(type);
                break;
            case JobType.JT_BRANCH:
                timelimit = DataManager.GetVBranchJob().GetCampaignTime(type);
                break;
            default:
                break;
        }

        return timelimit;
    }

    public static ushort GetCampaignParam(CampaignType type)
    {
        // 0 is returned for an unknown deck type. GetPlayCost treats 0 as no campaign.
        ushort param = 0;
        switch (DeckManager.Instance.JobType)
        {
            case JobType.JT_NORMAL:
                param = DataManager.GetVJob().GetCampaignParam(type);
                break;
            case JobType.JT_EVENT:
                param = DataManager.GetVEventJob().GetCampaignParam(type);
                break;
            case JobType.JT_SPECIAL:
                param = DataManager.GetVSpecialJob().GetCampaignParam(type);
                break;
            case JobType.JT_BRANCH:
                param = DataManager.GetVBranchJob().GetCampaignParam(type);
                break;
            default:
                break;
        }
        return param;
    }

    public static string GetBonusStringJobScene()
    {
        List<string> bonusCandidateList = new List<string>();
        // Campaign slots 0 through 2 are checked in order. Each active slot adds one text entry.
        for (int i = 0; i < 3; ++i)
        {
            CampaignType type = JobSelectUtil.GetCampaignType(i);
            // Empty or invalid slots add nothing.
            if (type == CampaignType.CT_NODATA || type == CampaignType.INVALID_CAMPAIGN_TYPE)
            {
                continue;
            }
            uint timelimit = JobSelectUtil.GetCampaignTimeLimit(type);

            // 期限切れは省く
            if (timelimit < (uint)Time.realtimeSinceStartup)
            {
                continue;
            }

            string strLimitTime = JobSelectUtil.GetLimitTimeStr(timelimit);
            // A second check catches a limit that passes between the two clock reads, because
            // GetLimitTimeStr returns empty then.
            if (string.IsNullOrEmpty(strLimitTime))
            {
                continue;
            }

            // パーセント
            ushort param = JobSelectUtil.GetCampaignParam(type);
            // Most campaigns show param as a multiplier. Example: param 150 gives 1.5.
            float percent = param / 100.0f;
            if (type == CampaignType.CT_PLAYPOINT)
            {
                // The play-point campaign is shown inverted. Example: param 50, which halves the
                // cost in GetPlayCost, gives 100 / 50 = 2.
                percent = 100.0f / param;
            }

            // Campaign types other than these three pass the filters above but add no text.
            switch (type)
            {
                case CampaignType.CT_PLAYPOINT:
                    bonusCandidateList.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_01), percent));
                    break;
                case CampaignType.CT_HAKU:
                    bonusCandidateList.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_04), percent));
                    break;
                case CampaignType.CT_DROP_RATE:
                    bonusCandidateList.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_02), percent));
                    break;
            }
        }

        string strBonus = string.Empty;
        // Entries are joined with the NINMU_BONUS_AND message between them, with none after the
        // last one.
        for (int i = 0; i < bonusCandidateList.Count; ++i)
        {
            strBonus += bonusCandidateList[i];
            if (i != bonusCandidateList.Count - 1)
            {
                strBonus += SysMsgManager.GetMsg(E_SYS_MSG.NINMU_BONUS_AND);
            }
        }

        return strBonus;
    }

    public static string GetDispBonusTime( bool isIncludePlayableTime = true, bool isIncludeBranch = true )
    {
        // Starts at the fixed default limit. Each active campaign with an earlier limit replaces
        // it, so the loop ends with the soonest limit.
        uint timelimit = 0x01E13380;    // 365日

        int candidateNum = 0;
        // The same three campaign slots are scanned as in GetBonusStringJobScene.
        for (int i = 0; i < 3; ++i)
        {
            // 種別を調べて365日であれば表示しない
            CampaignType type = JobSelectUtil.GetCampaignType(i);
            if (type == CampaignType.CT_NODATA || type == CampaignType.INVALID_CAMPAIGN_TYPE)
            {
                continue;
            }

			// When isIncludeBranch is false, branch campaigns are left out of the soonest-limit
			// search.
			if( isIncludeBranch == false &&
				type == CampaignType.CT_BRANCH
			) {
				continue;
			}

		    uint comparisonTimeLimit= JobSelectUtil.GetCampaignTimeLimit(type);

            // 期限切れは省く
            if (comparisonTimeLimit < (uint)Time.realtimeSinceStartup)
            {
                continue;
            }

            string strLimitTime = JobSelectUtil.GetLimitTimeStr(comparisonTimeLimit);
            if (string.IsNullOrEmpty(strLimitTime))
            {
                continue;
            }

            // candidateNum counts how many times a new minimum was found. Below, it is only tested
            // for zero.
            if (comparisonTimeLimit < timelimit)
            {
                ++candidateNum;
                timelimit = comparisonTimeLimit;
            }
        }

		// Without the playable-time fallback, no active campaign yields an empty string instead of
		// a time.
		if( isIncludePlayableTime == false ) {
			if( candidateNum == 0 ) {
				return string.Empty;
			} else {
				return JobSelectUtil.GetLimitTimeStr( timelimit );
			}
		}

        DeckManager deck = DeckManager.Instance;
   		// With no active campaign, special, event and branch decks fall back to the current area's
   		// playable time. Normal decks keep the default limit.
   		if (candidateNum == 0 )
        {
			if( deck.JobType == JobType.JT_SPECIAL || deck.JobType == JobType.JT_EVENT || deck.JobType == JobType.JT_BRANCH ) {
	            // The area is taken from the deck, not from a parameter.
	            int vAreaIndex = JobSelectUtil.GetVAreaIndex(deck.areaID, deck.JobType);
	            if (deck.JobType == JobType.JT_EVENT)
	            {
	                timelimit = DataManager.GetVEventArea().GetData(vAreaIndex).GetPlayableTime();
	            }
	            else if (deck.JobType == JobType.JT_SPECIAL)
	            {
	                timelimit = DataManager.GetVSpecialArea().GetData(vAreaIndex).GetPlayableTime();
	            }
	            else if (deck.JobType == JobType.JT_BRANCH)
	            {
	                timelimit = DataManager.GetVBranchArea().GetData(vAreaIndex).GetPlayableTime();
	            }
			}
        }

        return JobSelectUtil.GetLimitTimeStr(timelimit);
    }
    #endregion


    public static int GetVAreaIndex(int _areaID, JobType _type)
    {
        // Returns the first matching position. A missing id also returns 0, which cannot be told
        // apart from a match at position 0.
        int index = 0;
        if (_type == JobType.JT_NORMAL)
        {
            for (int i = 0; i < DataManager.GetVArea().NUM; i++)
            {
                if (DataManager.GetVArea().GetAreaID(i) == _areaID)
                {
                    index = i;
                    break;
                }
            }
        }
        else if (_type == JobType.JT_EVENT)
        {
            // Each area type compares against its own id getter on its own list.
            for (int i = 0; i < DataManager.GetVEventArea().NUM; i++)
            {
                if (DataManager.GetVEventArea().GetEventAreaID(i) == _areaID)
                {
                    index = i;
                    break;
                }
            }
        }
        else if (_type == JobType.JT_SPECIAL)
        {
            for (int i = 0; i < DataManager.GetVSpecialArea().NUM; i++)
            {
                if (DataManager.GetVSpecialArea().GetSpecialAreaID(i) == _areaID)
                {
                    index = i;
                    break;
                }
            }
        }
        else if (_type == JobType.JT_BRANCH)
        {
            for (int i = 0; i < DataManager.GetVBranchArea().NUM; i++)
            {
                if (DataManager.GetVBranchArea().GetBranchAreaID(i) == _areaID)
                {
                    index = i;
                    break;
                }
            }
        }

        return index;
    }

    public static int GetVJobIndex(int _jobID, JobType _type)
    {
        // Same scan as GetVAreaIndex over the player's job lists. An unmatched job id returns
        // position 0.
        int index = 0;
        if (_type == JobType.JT_NORMAL)
        {
            for (int i = 0; i < DataManager.GetVJob().NUM; i++)
            {
                if (DataManager.GetVJob().GetJobID(i) == _jobID)
                {
                    index = i;
                    break;
                }
            }
        }
        else if (_type == JobType.JT_EVENT)
        {
            // Event, special and branch lists each use their own job id getter.
            for (int i = 0; i < DataManager.GetVEventJob().NUM; i++)
            {
                if (DataManager.GetVEventJob().GetEventJobID(i) == _jobID)
                {
                    index = i;
                    break;
                }
            }
        }
        else if (_type == JobType.JT_SPECIAL)
        {
            for (int i = 0; i < DataManager.GetVSpecialJob().NUM; i++)
            {
                if (DataManager.GetVSpecialJob().GetSpecialJobID(i) == _jobID)
                {
                    index = i;
                    break;
                }
            }
        }
        else if (_type == JobType.JT_BRANCH)
        {
            for (int i = 0; i < DataManager.GetVBranchJob().NUM; i++)
            {
                if (DataManager.GetVBranchJob().GetBranchJobID(i) == _jobID)
                {
                    index = i;
                    break;
                }
            }
        }

        return index;
    }

    public static string GetTerritoryBgAtlasName(int territoryID)
    {
        FArrayTerritoryData ArrayTerritory = DataManager.GetArrayTerritory();
        // The table still id is looked up even for the special territory, and is then replaced
        // below.
        int stillID = ArrayTerritory.GetStillID(territoryID);

        // Example: territory 1000 gives "bg_territory_1000". A territory whose still id is 3 gives
        // "bg_territory_0003".
        if (territoryID == SPECIAL_AREA_ID)
        {
            stillID = SPECIAL_AREA_ID;
        }

        string atlasName = "bundle/atlas/job_select/bg_territory/bg_territory_" + string.Format("{0:0000}", stillID);
        return atlasName;
    }

    public static string GetTerritoryBgStillName(int territoryID)
    {
        int stillID = 0;
        string stillName = string.Empty;

        // Ordinary territories take their still from the table and are formatted with four digits.
        // The special territory uses a fixed name and no table lookup.
        if (territoryID != SPECIAL_AREA_ID)
        {
            FArrayTerritoryData ArrayTerritory = DataManager.GetArrayTerritory();

            stillID = ArrayTerritory.GetStillID(territoryID);
            stillName = "bg_qst_" + string.Format("{0:0000}", stillID); ;
        }
        else
        {
            stillID = SPECIAL_AREA_ID;
            stillName = "bg_jit_0000";
        }

        return stillName;
    }

    /// <summary>
    /// エリアの雰囲気・ボスのBGMラベル取得
    /// </summary>
    /// <param name="_areaID"></param>
    /// <param name="type"></param>
    /// <param name="isBoss">ボスのBGMを取得する場合は、trueを指定する</param>
    /// <returns></returns>
    public static E_BGM GetAreaBGMLabel(int _areaID, JobType type, bool isBoss = false)
    {
        // Stays INVALID for an unknown type.
        E_BGM bgmLabel = E_BGM.INVALID;

        FArrayAreaData ArrayArea = DataManager.GetArrayArea();
        FArraySpecialAreaData ArraySArea = DataManager.GetArraySArea();
        FArrayEventAreaData ArrayEArea = DataManager.GetArrayEArea();
        FArrayBranchAreaData ArrayBArea = DataManager.GetArrayBArea();

        switch (type)
        {
            case JobType.JT_NORMAL:
                {
                    // The table stores a byte that is cast directly to E_BGM, so the enum values
                    // must line up with the ids in the table.
                    byte bgmID = isBoss ? ArrayArea.GetBossBGMID(_areaID) : ArrayArea.GetNormalBGMID(_areaID);
                    bgmLabel = (E_BGM)bgmID;
                    break;
                }
            case JobType.JT_SPECIAL:
                {
                    byte bgmID = isBoss ? ArraySArea.GetBossBGMID(_areaID) : ArraySArea.GetNormalBGMID(_areaID);
                    bgmLabel = (E_BGM)bgmID;
                    break;
                }
            case JobType.JT_EVENT:
                {
                    byte bgmID = isBoss ? ArrayEArea.GetBossBGMID(_areaID) : ArrayEArea.GetNormalBGMID(_areaID);
                    bgmLabel = (E_BGM)bgmID;
                    break;
                }
            case JobType.JT_BRANCH:
                {
                    byte bgmID = isBoss ? ArrayBArea.GetBossBGMID(_areaID) : ArrayBArea.GetNormalBGMID(_areaID);
                    bgmLabel = (E_BGM)bgmID;
                    break;
                }
            default:
                break;
        }

        return bgmLabel;
    }

    public static bool CheckPlayerState()
    {
        string message = string.Empty;
        // The checks run in this order and stop at the first failure. The player sees a single
        // dialog, whose callback changes to the mitama scene.
        if (MitamaUtil.IsExistNonLeaderDeck())
        {
            // リーダー常設
            message = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_ERR_LEADER_MISETTEI);
            UIManager.Instance.CreateConfirmDialog(message, ChangeToMitamaScene);
            return false;
        }

        // -1 means no deck is over its cost limit. Any other value is a deck id.
        if( MitamaUtil.GetCostOverDeckID() != -1 ) {
            // コスト超過
            message = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_ERR_COST_OVER);
            UIManager.Instance.CreateConfirmDialog(message, ChangeToMitamaScene);
            return false;
        }

        // Fails when the number of stored mitama exceeds the player's limit.
        if (DataManager.GetVPlayer().MitamaLimit < DataManager.GetVMitama().NUM)
        {
            // 御魂収納数オーバー
            message = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ERR_JYOUGEN_OVER);
            UIManager.Instance.CreateConfirmDialog(message, ChangeToMitamaScene);
            return false;
        }

        return true;
    }

    private static void ChangeToMitamaScene(ConfirmDialog.E_BTN btn)
    {
        // The button argument is ignored, so any dialog button leads to the mitama scene.
        SceneManager.Instance.RequestChangeScene(SceneType.ST_MITAMA, false);
    }

	/* ------------------------------ */
	/* 遊んだ結果のサブクエストビュー */
	/* ------------------------------ */

	public static bool IsOpenCompetitionResult()
	{
		// Either condition on its own is enough to open the result view. The daily count is tested
		// before the total competition id.
		VPlayerData vPlayerData = DataManager.GetVPlayer();

		// 日間競争報酬を受け取っていないなら
		if( vPlayerData.RewardDailyNum > 0 )					return true;

		// 総合競争報酬を受け取っていないなら
		if( vPlayerData.RewardTotalCompetitionID != 0 )			return true;

		return false;
	}

	public static bool IsExistSubQuestInJob( int _jobID, JobType _type )
	{
		// True when at least one of the job's three prize slots is valid.
		return GetSubQuestNum( _jobID, _type ) > 0;
	}

	public static int GetSubQuestNum( int _jobID, JobType _type )
	{
		int num = 0;

		switch( _type ) {
		case JobType.JT_NORMAL:
		{
			// Three prize slots per job. Invalid slots are skipped, so gaps are allowed. Example:
			// valid, invalid, valid gives 2.
			for( int subQuestIndex = 0; subQuestIndex < 3; ++subQuestIndex ) {
				PresentType presentType = DataManager.GetArrayJob().GetPrizeJobBonusType( _jobID, subQuestIndex );
				if( presentType == PresentType.INVALID_PRESENT_TYPE )           continue;

				++num;
			}

			break;
		}
		
		case JobType.JT_SPECIAL:
		{
			for( int subQuestIndex = 0; subQuestIndex < 3; ++subQuestIndex ) {
				PresentType presentType = DataManager.GetArraySJob().GetPrizeJobBonusType( _jobID, subQuestIndex );
				if( presentType == PresentType.INVALID_PRESENT_TYPE )           continue;

				++num;
			}

			break;
		}
		
		case JobType.JT_EVENT:
		{
			for( int subQuestIndex = 0; subQuestIndex < 3; ++subQuestIndex ) {
				PresentType presentType = DataManager.GetArrayEJob().GetPrizeJobBonusType( _jobID, subQuestIndex );
				if( presentType == PresentType.INVALID_PRESENT_TYPE )           continue;

				++num;
			}

			break;
		}
		
		case JobType.JT_BRANCH:
		{
			for( int subQuestIndex = 0; subQuestIndex < 3; ++subQuestIndex ) {
				PresentType presentType = DataManager.GetArrayBJob().GetPrizeJobBonusType( _jobID, subQuestIndex );
				if( presentType == PresentType.INVALID_PRESENT_TYPE )           continue;

				++num;
			}

			break;
		}
		}

		// Unknown types give 0 sub-quests.
		return num;
	}

	public static bool IsExistSubQuestInArea( int _areaID, JobType _type )
	{
		// Returns true at the first valid prize slot of any job in the area. No jobs, no valid
		// slots or an unknown type give false.
		int jobCount = DataUtil.GetAreaEntryJobCount( _type, _areaID );
		switch( _type ) {
		case JobType.JT_NORMAL:
		{
		    for (int j = 0; j < jobCount; ++j)
		    {
				int jobID = DataUtil.GetAreaEntryJobID( _type, _areaID, j );
				for( int subQuestIndex = 0; subQuestIndex < 3; ++subQuestIndex ) {
					PresentType type = DataManager.GetArrayJob().GetPrizeJobBonusType( jobID, subQuestIndex );
					if( type == PresentType.INVALID_PRESENT_TYPE )              continue;

					return true;
				}
		    }

		    break;
		}

		case JobType.JT_SPECIAL:
		{
		    for (int j = 0; j < jobCount; ++j)
		    {
				int jobID = DataUtil.GetAreaEntryJobID( _type, _areaID, j );
				for( int subQuestIndex = 0; subQuestIndex < 3; ++subQuestIndex ) {
					PresentType type = DataManager.GetArraySJob().GetPrizeJobBonusType( jobID, subQuestIndex );
					if( type == PresentType.INVALID_PRESENT_TYPE )              continue;

					return true;
				}
		    }

		    break;
		}

		case JobType.JT_EVENT:
		{
		    for (int j = 0; j < jobCount; ++j)
		    {
				int jobID = DataUtil.GetAreaEntryJobID( _type, _areaID, j );
				for( int subQuestIndex = 0; subQuestIndex < 3; ++subQuestIndex ) {
					PresentType type = DataManager.GetArrayEJob().GetPrizeJobBonusType( jobID, subQuestIndex );
					if( type == PresentType.INVALID_PRESENT_TYPE )              continue;

					return true;
				}
		    }

		    break;
		}

		case JobType.JT_BRANCH:
		{
		    for (int j = 0; j < jobCount; ++j)
		    {
				int jobID = DataUtil.GetAreaEntryJobID( _type, _areaID, j );
				for( int subQuestIndex = 0; subQuestIndex < 3; ++subQuestIndex ) {
					PresentType type = DataManager.GetArrayBJob().GetPrizeJobBonusType( jobID, subQuestIndex );
					if( type == PresentType.INVALID_PRESENT_TYPE )              continue;

					return true;
				}
		    }

		    break;
		}
		}

		return false;
	}

	public static int GetJobBonusID( JobType _type, int _jobID, int _index )
	{
		// Unknown types give 0, which GetJobBonusExplanation treats as an empty slot.
		int jobBonusID = 0;

		switch( _type ) {
		case JobType.JT_NORMAL:
		{
			// The row found by FindByID is used directly to read the bonus id at slot _index.
			FJobData jobData = DataManager.GetArrayJob().FindByID( _jobID );
			jobBonusID = jobData.JobBonusID( _index );
			break;
		}

		case JobType.JT_SPECIAL:
		{
			FSpecialJobData jobData = DataManager.GetArraySJob().FindByID( _jobID );
			jobBonusID = jobData.JobBonusID( _index );
			break;
		}

		case JobType.JT_EVENT:
		{
			FEventJobData jobData = DataManager.GetArrayEJob().FindByID( _jobID );
			jobBonusID = jobData.JobBonusID( _index );
			break;
		}

		case JobType.JT_BRANCH:
		{
			FBranchJobData jobData = DataManager.GetArrayBJob().FindByID( _jobID );
			jobBonusID = jobData.JobBonusID( _index );
			break;
		}
		}

		return jobBonusID;
	}

	public static List<string> GetJobBonusExplanation( JobType _type, int _jobID )
	{
		List<string> explanationList = new List<string>();

		// All four types use three slots. An unknown type leaves num at 0 and returns an empty
		// list.
		int num = 0;
		switch( _type ) {
		case JobType.JT_NORMAL:		num = 3;		break;
		case JobType.JT_SPECIAL:	num = 3;		break;
		case JobType.JT_EVENT:		num = 3;		break;
		case JobType.JT_BRANCH:		num = 3;		break;
		}

		for( int i = 0; i < num; ++i ) {
			int jobBonusID = GetJobBonusID( _type, _jobID, i );
			// Slots whose bonus id is 0 are skipped, so the list can be shorter than three and
			// loses slot positions.
			if( jobBonusID == 0 )       continue;

			string explanation = DataManager.GetArrayJobBonus().GetExplanation( jobBonusID );
			explanationList.Add( explanation );
		}

		return explanationList;
	}

	public static bool IsClearSubQuest( int _jobID, JobType _type, int _index )
	{
		bool bIsClearSubQuest = false;

		// The player record is found by a linear scan. An unmatched job id reads the record at
		// position 0.
		int vIndex = GetVJobIndex( _jobID, _type );
		switch( _type ) {
		case JobType.JT_NORMAL:
		{
			VJob vJob = DataManager.GetVJob().GetData( vIndex );
			// _index picks one of the job's bonus slots in the player record, the same slots
			// counted by GetSubQuestNum.
			bIsClearSubQuest = vJob.GetBonusStatus( _index );
			break;
		}

		case JobType.JT_SPECIAL:
		{
            VSpecialJob vSJob = DataManager.GetVSpecialJob().GetData(vIndex);
			bIsClearSubQuest = vSJob.GetBonusStatus( _index );
			break;
		}

		case JobType.JT_EVENT:
		{
            VEventJob vEJob = DataManager.GetVEventJob().GetData(vIndex);
			bIsClearSubQuest = vEJob.GetBonusStatus( _index );
			break;
		}

		case JobType.JT_BRANCH:
		{
            VBranchJob vBJob = DataManager.GetVBranchJob().GetData(vIndex);
			bIsClearSubQuest = vBJob.GetBonusStatus( _index );
			break;
		}
		}

		return bIsClearSubQuest;
	}

	public static int GetBelongAreaID( int _jobID, JobType _type )
	{
		int belongAreaID = 0;

		switch( _type ) {
		// Each job table has its own getter for the area that owns the job. Unknown types give
		// area 0.
		case JobType.JT_NORMAL:			belongAreaID = DataManager.GetArrayJob().GetBelongAreaID( _jobID );				break;
		case JobType.JT_SPECIAL:		belongAreaID = DataManager.GetArraySJob().GetBelongSpecialAreaID( _jobID );		break;
		case JobType.JT_EVENT:			belongAreaID = DataManager.GetArrayEJob().GetBelongEventAreaID( _jobID );		break;
		case JobType.JT_BRANCH:			belongAreaID = DataManager.GetArrayBJob().GetBelongBranchAreaID( _jobID );		break;
		}

		return belongAreaID;
	}

	public static uint GetJobClearNum( int _jobID, JobType _type )
	{
		uint jobClearNum = 0;

		// Reads the same player counter that GetPlayCost compares to 0 for the first-free rule.
		int vIndex = GetVJobIndex( _jobID, _type );
		switch( _type ) {
		case JobType.JT_NORMAL:			 jobClearNum = DataManager.GetVJob().GetCounter( vIndex );				break;
		case JobType.JT_SPECIAL:		 jobClearNum = DataManager.GetVSpecialJob().GetCounter( vIndex );		break;
		case JobType.JT_EVENT:			 jobClearNum = DataManager.GetVEventJob().GetCounter( vIndex );			break;
		case JobType.JT_BRANCH:			 jobClearNum = DataManager.GetVBranchJob().GetCounter( vIndex );		break;
		}

		return jobClearNum;
	}

	public static bool IsCreateClearNum()
	{
		// Reads the deck's type, not a parameter. It is true only for branch and event decks.
		JobType type = DeckManager.Instance.JobType;

		return ( type == JobType.JT_BRANCH || type == JobType.JT_EVENT );
	}

	public static bool IsValidFirstZeroF( int _jobID, JobType _type )
	{
		// The same table flag that GetPlayCost checks before making a first play free. Unknown
		// types give false.
		bool firstZeroF = false;

		switch( _type ) {
		case JobType.JT_NORMAL:
		{
			firstZeroF = DataManager.GetArrayJob().GetFirstZeroF( _jobID );
			break;
		}

		case JobType.JT_SPECIAL:
		{
			firstZeroF = DataManager.GetArraySJob().GetFirstZeroF( _jobID );
			break;
		}

		case JobType.JT_EVENT:
		{
			firstZeroF = DataManager.GetArrayEJob().GetFirstZeroF( _jobID );
			break;
		}

		case JobType.JT_BRANCH:
		{
			firstZeroF = DataManager.GetArrayBJob().GetFirstZeroF( _jobID );
			break;
		}
		}

		return firstZeroF;
	}
}

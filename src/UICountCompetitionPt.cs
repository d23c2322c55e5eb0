/*
 * Counts competition points on screen as a sequence of number ranges, one for each reward
 * threshold crossed in this battle plus a final range. InitCompetitionPt sets the count type and
 * sign, records the reward already cleared before the battle, builds the range list with
 * RegisterKeyValue and starts counting through the base class. Each time StopNumberProc runs it
 * takes the next range off the front of the list and moves the cleared reward ID up by one, capped
 * at the competition's last reward ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICountCompetitionPt : UICountTrainingPt 
{
	private int clearedRewardID = 0;
	private int rewardIndex = 0;


	public int				ClearedRewardID	{ get { return clearedRewardID;	} }
	public int				RewardIndex { get { return rewardIndex; } }


	/// <summary>
	/// For GET_POINT a non-negative gain counts upward; for NEED_POINT the remaining points
	/// shrink, so a non-negative gain is treated as not plus.
	/// </summary>
	public void	InitCompetitionPt(int _getPt, UICountTrainingPt.E_TYPE _type, bool _isWait)
	{
		type =_type;
		getPoint = _getPt;
		// Must come before RegisterKeyValue, which moves the separate rewardIndex field on as it
		// builds the rows.
		clearedRewardID = GetClearedRewardID();

		// Set plus or minus.
		if(type == UICountTrainingPt.E_TYPE.GET_POINT)
		{
			isPlus = (getPoint >= 0) ? true : false;
		}
		else if(type == UICountTrainingPt.E_TYPE.NEED_POINT)
		{
			isPlus = (getPoint >= 0) ? false : true;
		}

		RegisterKeyValue();

		SetTrainingPt(getPoint, isPlus, _isWait);
	}

	
	/// <summary>
	/// Walks every threshold and keeps the ID of the last index whose threshold is at or below the
	/// pre-battle total; 0 means none was met. For example, thresholds 100, 300 and 600 with a
	/// total of 350 return the ID at index 1.
	/// </summary>
	private int	GetClearedRewardID()
	{
		int	returnRewardID = 0;
		uint	currentTotalPt = DataManager.GetVBattle().CompePointTotalBefore;
		List<uint> listNeedCompetitionPoint = TrainingUtil.GetNeedCompePtList (false, true);

		for(int rewardIndex = 0; rewardIndex < listNeedCompetitionPoint.Count; ++rewardIndex)
		{
			if(currentTotalPt >= listNeedCompetitionPoint[rewardIndex])
			{
				FArrayCompetitionData competition = DataManager.GetArrayCompetition();
				int competitionID = DataManager.GetVBattle().CompetitionID;

				// Get raward id that got reward.
				returnRewardID = competition.GetEntryRewardPointID(competitionID, rewardIndex);
			}
		}

		return returnRewardID;
	}


	/// <summary>
	/// With no reward crossed there is one row. GET_POINT counts 0 up to the gain; NEED_POINT
	/// counts the remaining need down, so a need of 200 and a gain of 50 gives 200 to 150. With
	/// rewards crossed, each GET_POINT row adds the current need to the running start, so a need of
	/// 100 and a gain of 250 gives 0 to 100 and then 100 to 250. Each NEED_POINT row runs down to
	/// 0, and the last row ends at the need after the battle.
	/// </summary>
	private void	RegisterKeyValue()
	{
		VBattleData current_data = DataManager.GetVBattle();

		// Set each parameters.
		numMgr = new List<NumberManager>();
		uint	baseNeedCompetitionPt = TrainingUtil.GetNeedCompePoint(current_data.CompePointTotalBefore, true);
		int		rewardPointNum = current_data.RewardPointNum;
		if(rewardPointNum == 0)
		{
			uint fromNum = (uint)((type == UICountTrainingPt.E_TYPE.GET_POINT) ? 0 : baseNeedCompetitionPt);
			uint toNum = (uint)((type == UICountTrainingPt.E_TYPE.GET_POINT) ? getPoint : (baseNeedCompetitionPt - getPoint));
			// A need of zero means nothing is left to count, so a hyphen is shown instead of a
			// number.
			if (baseNeedCompetitionPt == 0 && type == E_TYPE.NEED_POINT)
			{
				isDispHyphen = true;
				toNum = 0;
			}

			numMgr.Add(new NumberManager((int)fromNum, (int)toNum));
		}
		else
		{
			uint fromNum = (uint)((type == UICountTrainingPt.E_TYPE.GET_POINT) ? 0 : baseNeedCompetitionPt);
			uint toNum = 0;
			// Set each needed counts each bonus-rewarded rows.
			for(int rewardIndex = 0; rewardIndex < rewardPointNum; ++rewardIndex)
			{
				uint compePointNum = current_data.GetRewardPointPoint(this.rewardIndex);
				toNum = (type == UICountTrainingPt.E_TYPE.GET_POINT) ? (fromNum + baseNeedCompetitionPt) : 0;
				numMgr.Add(new NumberManager((int)fromNum, (int)toNum));

				// Set next be needed training point.
				baseNeedCompetitionPt = TrainingUtil.GetNeedCompePoint(compePointNum, true);
				fromNum = (type == UICountTrainingPt.E_TYPE.GET_POINT) ? toNum : TrainingUtil.GetNeedCompePoint(compePointNum, true);
				this.rewardIndex++;

				if (baseNeedCompetitionPt == 0 && type == E_TYPE.NEED_POINT)
				{
					isDispHyphen = true;
				}
			}
			
			// Register final row.
			if(type == UICountTrainingPt.E_TYPE.GET_POINT)
			{
				numMgr.Add(new NumberManager((int)fromNum, (int)getPoint));
			}
			else if(type == UICountTrainingPt.E_TYPE.NEED_POINT)
			{
				toNum = TrainingUtil.GetNeedCompePoint(current_data.CompePointTotalAfter, true);
				numMgr.Add(new NumberManager((int)fromNum, (int)toNum));
			}
		}

		for( int i = 0; i < numMgr.Count; ++i )
		{
			Debug.LogWarning("=======numMgr[ "+i+" ].From = "+numMgr[i].NewFromNumber);
			Debug.LogWarning("=======numMgr[ "+i+" ].To   = "+numMgr[i].NewToNumber);
		}
	}

	// 次の報酬という表現は間違いである。受け取っていない過去の報酬を含めた次の報酬を受け取れるならtrueを返却する
	private bool	IsReachNextReward( int _getPt, uint nowCompePt, int nowRewardID )
	{
		if( TrainingUtil.IsGetAllCompePtReward( nowCompePt, true ) )
		{
			return false;
		}
		
		int nextNeedPt = (int)TrainingUtil.GetNeedCompePoint( nowCompePt, true );
		if( nextNeedPt <= _getPt )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Moves on one reward per finished range but never past the last reward ID in the competition
	/// data; for example, cleared 5 with a last ID of 5 stays at 5.
	/// </summary>
	void	UpdateClearedCompePtReward()
	{ 
		int competitionID = DataManager.GetVBattle().CompetitionID;
		int numMax = DataManager.GetArrayCompetition().GetEntryRewardPointNum(competitionID);		// もらえる報酬数
		int lastID = DataManager.GetArrayCompetition().GetEntryRewardPointID(competitionID, numMax - 1);	// DB上の最大ID
		clearedRewardID = Mathf.Min( clearedRewardID + 1, lastID ); 
	}

	/// <summary>
	/// numMgr must still hold a row here, since index 0 is read and then removed.
	/// </summary>
	protected override void	StopNumberProc()
	{
		isDispChangeRank = true;
		fromNumber	= numMgr[0].NewFromNumber;
		toNumber	= numMgr[0].NewToNumber;
		nowNumber	= fromNumber;
		
		if(type == UICountTrainingPt.E_TYPE.NEED_POINT && isPlus)
		{
			label.text = nowNumber.ToString();
		}

		numMgr.RemoveAt(0);
		UpdateClearedCompePtReward();
	}
}

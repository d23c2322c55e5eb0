/*
 * Animates a label that counts training points for a battle result, splitting the count into one
 * segment for each rank boundary crossed. InitRankingParam works out the points still needed for
 * the next rank and the count direction. RegisterKeyValue queues the segments in numMgr as from/to
 * pairs, and SetTrainingPt takes the first one and starts counting. When a segment ends with more
 * queued, StopNumberProc raises IsDispChangeRank, which pauses Update until a caller sets
 * IsReqRestart. IsFinish becomes true once the last segment reaches its target.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICountTrainingPt : MonoBehaviour
{
	protected UILabel label;
	protected int nowNumber;
	protected int toNumber;
	protected int fromNumber;
	protected int getPoint;
	protected bool isAnimating;
	protected bool isPlus;
	protected bool isWait;
	protected int addNumber;
	protected float maxAnimeTime;
	protected bool isDispChangeRank;
	protected bool isFinish;
	protected int needPtToNextRank;
	protected int playerRank;
	protected List<NumberManager> numMgr;
	protected bool isReqRestart;
	protected bool isDispHyphen;
	protected UICountTrainingPt.E_TYPE type = E_TYPE.INVALID;
	protected E_CHANGE_TYPE changeType = E_CHANGE_TYPE.INVALID;

	public enum E_CHANGE_TYPE
	{
		UP,
		DOWN,
		INVALID
	}

	public enum E_TYPE
	{
		GET_POINT,
		NEED_POINT,
		INVALID
	}

	public bool IsWait
	{
		get
		{
			return this.isWait;
		}
		set
		{
			this.isWait = value;
		}
	}

	public bool IsDispChangeRank
	{
		get
		{
			return this.isDispChangeRank;
		}
		set
		{
			this.isDispChangeRank = value;
		}
	}

	public bool IsFinish
	{
		get
		{
			return this.isFinish;
		}
	}

	public int PlayerRank
	{
		get
		{
			return this.playerRank;
		}
		set
		{
			this.playerRank = value;
		}
	}

	public int NowNumber
	{
		get
		{
			return this.nowNumber;
		}
	}

	public UICountTrainingPt.E_CHANGE_TYPE ChangeType
	{
		get
		{
			return this.changeType;
		}
	}

	public bool IsReqRestart
	{
		get
		{
			return this.isReqRestart;
		}
		set
		{
			this.isReqRestart = value;
		}
	}

	public void Init(UILabel lbl, int num, float animeTime, bool isSkip)
	{
		// Shows the starting number on a fully transparent label; counting begins only once
		// SetTrainingPt sets isAnimating.
		this.label = lbl;
		this.label.text = num.ToString();
		this.label.alpha = 0f;
		this.maxAnimeTime = animeTime;
		this.isAnimating = false;
	}

	public void SetTrainingPt(int _getPt, bool _isPlus, bool _isWait)
	{
		this.getPoint = _getPt;
		this.isPlus = _isPlus;
		this.isWait = _isWait;
		this.playerRank = (int)DataManager.GetVBattle().TrainingRankBefore;
		// Needs at least one queued segment, which RegisterKeyValue always adds; the first one is
		// removed as it becomes current.
		this.fromNumber = this.numMgr[0].NewFromNumber;
		this.toNumber = this.numMgr[0].NewToNumber;
		this.nowNumber = this.fromNumber;
		this.numMgr.RemoveAt(0);
		this.isAnimating = true;
	}

	public void InitRankingParam(int _getPt, UICountTrainingPt.E_TYPE _type, bool _isWait)
	{
		AdjustParam adjust_param = DataManager.Instance.adjust_param;
		this.type = _type;
		this.getPoint = _getPt;
		byte trainingRankBefore = DataManager.GetVBattle().TrainingRankBefore;
		// The next rank is capped at SYUREN_KAIKYU_NEXT - 1, the highest rank used here. With rank
		// 3 before, 500 needed for rank 4 and 420 points held, needPtToNextRank is 80. It is
		// clamped to 0 if the points already pass that threshold.
		byte tr_id = (byte)Mathf.Min((int)(trainingRankBefore + 1), (int)(adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1));
		int needTrainingPoint = (int)DataManager.GetArrayTrainingRank().GetNeedTrainingPoint(tr_id);
		this.needPtToNextRank = needTrainingPoint - (int)DataManager.GetVBattle().TrainingPointBefore;
		if (this.needPtToNextRank < 0)
		{
			this.needPtToNextRank = 0;
		}
		this.playerRank = (int)DataManager.GetVBattle().TrainingRankBefore;
		// GET_POINT shows points gained and counts up for gains. NEED_POINT shows points still
		// needed and counts up only when points were lost.
		if (this.type == UICountTrainingPt.E_TYPE.GET_POINT)
		{
			this.isPlus = (_getPt >= 0);
		}
		else if (this.type == UICountTrainingPt.E_TYPE.NEED_POINT)
		{
			this.isPlus = (_getPt < 0);
		}
		this.RegisterKeyValue();
		if (this.type == UICountTrainingPt.E_TYPE.GET_POINT)
		{
			// For NEED_POINT the direction is reversed, because a falling need counts as UP.
			this.changeType = ((!this.isPlus) ? E_CHANGE_TYPE.DOWN : E_CHANGE_TYPE.UP);
		}
		else
		{
			this.changeType = ((!this.isPlus) ? E_CHANGE_TYPE.UP : E_CHANGE_TYPE.DOWN);
		}
		this.SetTrainingPt(_getPt, this.isPlus, _isWait);
	}

	protected void UpdateTrainingPt()
	{
	}

	protected void RegisterKeyValue()
	{
		this.numMgr = new List<NumberManager>();
		FArrayTrainingRankData arrayTrainingRank = DataManager.GetArrayTrainingRank();
		VBattleData vBattle = DataManager.GetVBattle();
		uint num = vBattle.TrainingPointBefore;
		int num2 = (int)vBattle.TrainingRankBefore;
		int num3 = this.getPoint;
		int num4 = this.needPtToNextRank;
		// num is the running point total, num2 the running rank, num3 the gain still to spend, and
		// num4 the need shown after the last rank change. num5 is where the next segment starts: 0
		// for GET_POINT, the current need for NEED_POINT.
		int num5 = (this.type != UICountTrainingPt.E_TYPE.GET_POINT) ? this.needPtToNextRank : 0;
		int toNumber = 0;
		// A rank-up challenge that did not succeed gets a single segment with no rank change:
		// NEED_POINT stays at the current need, and GET_POINT runs from 0 to the gain.
		if (this.IsRankUpChallenge() && !this.IsSuccessRankUp())
		{
			if (this.type == UICountTrainingPt.E_TYPE.NEED_POINT)
			{
				toNumber = num5;
			}
			else if (this.type == UICountTrainingPt.E_TYPE.GET_POINT)
			{
				toNumber = this.getPoint;
			}
			NumberManager item = new NumberManager(num5, toNumber);
			this.numMgr.Add(item);
		}
		else
		{
			// flag means the starting rank is already the top one; for a NEED_POINT gain, it
			// switches on the max-rank message.
			bool flag = num2 == DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1;
			if (flag && this.getPoint >= 0 && this.type == UICountTrainingPt.E_TYPE.NEED_POINT)
			{
				this.isDispHyphen = true;
			}
			while (this.IsChangeRank((int)num, num2, num3))
			{
				toNumber = 0;
				if (this.type == UICountTrainingPt.E_TYPE.GET_POINT)
				{
					int num6 = (this.getPoint < 0) ? -1 : 0;
					int num7 = this.GetNextRank(num2);
					// For a gain, the segment ends at the next rank's threshold. Gaining 150 at
					// rank 3 with 420 points and 500 needed for rank 4 gives a segment from 0 to
					// 80, leaving 70 to spend from 500 points at rank 4. For a loss, num6 of -1
					// puts the end one point below the current rank's threshold. Losing 50 with
					// 320 points and a threshold of 300 gives 0 to -21, leaving -29 to spend from
					// 299 points.
					toNumber = num5 + (int)((ulong)arrayTrainingRank.GetNeedTrainingPoint(num7) - (ulong)num + (ulong)((long)num6));
					NumberManager item2 = new NumberManager(num5, toNumber);
					this.numMgr.Add(item2);
					num5 = toNumber;
					if (this.getPoint >= 0)
					{
						num2 = num7;
					}
					else
					{
						num2 = Mathf.Max(num2 - 1, 1);
					}
					num3 -= (int)((ulong)arrayTrainingRank.GetNeedTrainingPoint(num7) - (ulong)num + (ulong)((long)num6));
					num = (uint)((ulong)arrayTrainingRank.GetNeedTrainingPoint(num7) + (ulong)((long)num6));
				}
				else
				{
					int num7 = this.GetNextRank(num2);
					// On a gain the need counts down to 0, and the next segment starts at the gap
					// between the next two thresholds. With a need of 80, a gain of 150 and
					// thresholds 500 and 700, the segments are 80 to 0 and then 200 onward, with
					// 70 left to spend.
					if (num3 >= 0)
					{
						toNumber = 0;
						NumberManager item3 = new NumberManager(num5, toNumber);
						this.numMgr.Add(item3);
						int num8 = this.GetNextRank(num7);
						num5 = (int)(arrayTrainingRank.GetNeedTrainingPoint(num8) - arrayTrainingRank.GetNeedTrainingPoint(num7));
						num2 = num7;
						num3 -= (int)(arrayTrainingRank.GetNeedTrainingPoint(num7) - num);
						num = arrayTrainingRank.GetNeedTrainingPoint(num7);
						num4 = num5;
						if (num2 == DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1)
						{
							flag = true;
							this.isDispHyphen = true;
						}
					}
					else
					{
						// On a loss the need counts up to one more than the gap between this
						// rank's threshold and the next one, and the next segment starts from 1.
						int num9 = Mathf.Min(num2 + 1, DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1);
						toNumber = (int)(arrayTrainingRank.GetNeedTrainingPoint(num9) - arrayTrainingRank.GetNeedTrainingPoint(num2)) + 1;
						NumberManager item4 = new NumberManager(num5, toNumber);
						this.numMgr.Add(item4);
						num5 = 1;
						num2 = Mathf.Max(num2 - 1, 1);
						num3 -= (int)(arrayTrainingRank.GetNeedTrainingPoint(num7) - num) - 1;
						num = arrayTrainingRank.GetNeedTrainingPoint(num7) - 1u;
						num4 = num5;
					}
				}
			}
			// The final segment ends at the whole gain for GET_POINT and at 0 for the top rank.
			// Otherwise it ends at the need minus the remaining gain, which is 200 - 70 = 130 in
			// the example above.
			toNumber = 0;
			if (this.type == UICountTrainingPt.E_TYPE.GET_POINT)
			{
				toNumber = this.getPoint;
			}
			else if (flag)
			{
				toNumber = 0;
			}
			else
			{
				toNumber = num4 - num3;
			}
			NumberManager item5 = new NumberManager(num5, toNumber);
			this.numMgr.Add(item5);
		}
	}

	protected bool IsChangeRank(int nowTrainingPt, int nowRank, int getPt)
	{
		AdjustParam adjust_param = DataManager.Instance.adjust_param;
		// A gain crosses a boundary when it covers the distance to the next rank's threshold, and
		// never at the top rank. A loss crosses one when it is larger than the points held above
		// the current rank's threshold.
		if (getPt >= 0)
		{
			int num = Mathf.Min(nowRank + 1, adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1);
			int num2 = (int)DataManager.GetArrayTrainingRank().GetNeedTrainingPoint(num);
			return nowRank != adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1 && num2 - nowTrainingPt <= getPt;
		}
		int num3 = (int)DataManager.GetArrayTrainingRank().GetNeedTrainingPoint(nowRank);
		return nowTrainingPt - num3 < -getPt;
	}

	protected void UpdatePlayerRank()
	{
		AdjustParam adjust_param = DataManager.Instance.adjust_param;
		// Moves one rank in the direction that matches the count, clamped between 1 and
		// SYUREN_KAIKYU_NEXT - 1.
		int num = adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1;
		int num2 = 1;
		if (this.type == UICountTrainingPt.E_TYPE.GET_POINT)
		{
			if (this.isPlus)
			{
				this.playerRank = Mathf.Min(this.playerRank + 1, num);
			}
			else
			{
				this.playerRank = Mathf.Max(this.playerRank - 1, num2);
			}
		}
		else if (this.type == UICountTrainingPt.E_TYPE.NEED_POINT)
		{
			if (this.isPlus)
			{
				this.playerRank = Mathf.Max(this.playerRank - 1, num2);
			}
			else
			{
				this.playerRank = Mathf.Min(this.playerRank + 1, num);
			}
		}
	}

	protected int GetNextRank(int nowRank)
	{
		// On a loss, the boundary crossed is the current rank's own threshold, so the rank passed
		// back is unchanged.
		if (this.getPoint < 0)
		{
			return nowRank;
		}
		AdjustParam adjust_param = DataManager.Instance.adjust_param;
		return Mathf.Min(nowRank + 1, adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1);
	}

	protected void SetChangeRankType()
	{
		if (this.type == UICountTrainingPt.E_TYPE.GET_POINT)
		{
			if (this.getPoint >= 0)
			{
				this.changeType = E_CHANGE_TYPE.UP;
			}
			else
			{
				this.changeType = E_CHANGE_TYPE.DOWN;
			}
		}
		else if (this.getPoint >= 0)
		{
			this.changeType = E_CHANGE_TYPE.UP;
		}
		else
		{
			this.changeType = E_CHANGE_TYPE.DOWN;
		}
	}

	protected virtual void StopNumberProc()
	{
		// Runs when a segment ends with more queued: setting isDispChangeRank holds Update until
		// IsReqRestart is set. For NEED_POINT counting up, the label jumps to the new starting
		// value at once.
		this.isDispChangeRank = true;
		this.UpdatePlayerRank();
		this.fromNumber = this.numMgr[0].NewFromNumber;
		this.toNumber = this.numMgr[0].NewToNumber;
		this.nowNumber = this.fromNumber;
		if (this.type == UICountTrainingPt.E_TYPE.NEED_POINT && this.isPlus)
		{
			this.label.text = this.nowNumber.ToString();
		}
		this.SetChangeRankType();
		this.numMgr.RemoveAt(0);
	}

	/// <summary>
	/// True only from TR_RANK_K10 upward, below the top rank, exactly 1 point short, and at the rank
	/// the battle's job belongs to.
	/// </summary>
	private bool IsRankUpChallenge()
	{
		bool result = false;
		VBattleData vBattle = DataManager.GetVBattle();
		TrainingRank trainingRankBefore = (TrainingRank)vBattle.TrainingRankBefore;
		if (trainingRankBefore < TrainingRank.TR_RANK_K10)
		{
			return result;
		}
		AdjustParam adjust_param = DataManager.Instance.adjust_param;
		int value = adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT);
		if (value - 1 == (int)trainingRankBefore)
		{
			return result;
		}
		TrainingRank rankId = (TrainingRank)DataManager.GetArrayTrainingJob().GetBelongTrainingRankID((ushort)vBattle.JobID);
		if (this.needPtToNextRank == 1 && trainingRankBefore == rankId)
		{
			result = true;
		}
		return result;
	}

	private bool IsSuccessRankUp()
	{
		bool result = false;
		// Only the TO_FIRST training order counts as a successful rank-up.
		TrainingOrder order = (TrainingOrder)DeckManager.Instance.trainingData.order;
		if (order == TrainingOrder.TO_FIRST)
		{
			result = true;
		}
		return result;
	}

	protected void Update()
	{
		// A restart request is consumed here and clears the rank-change pause, so counting resumes
		// on the next frame.
		if (this.isReqRestart)
		{
			this.isReqRestart = false;
			this.isDispChangeRank = false;
			return;
		}
		if (!this.isAnimating)
		{
			return;
		}
		if (this.isWait)
		{
			return;
		}
		if (this.isDispChangeRank)
		{
			return;
		}
		if (this.isFinish)
		{
			return;
		}
		// A click jumps the current segment straight to its target.
		if (Input.GetMouseButtonDown(0))
		{
			this.nowNumber = this.toNumber;
		}
		int num = this.nowNumber;
		if (this.isPlus)
		{
			// The step is the segment's span times the frame time over maxAnimeTime, cut to an
			// int, and is at least 1 (or -1 when counting down), so the count never stalls. A span
			// of 1500 over 1.5 seconds at 0.016 seconds per frame moves 16 each frame.
			this.addNumber = (int)Mathf.Max(Time.deltaTime / this.maxAnimeTime * (float)(this.toNumber - this.fromNumber), 1f);
			this.nowNumber = Mathf.Min(this.nowNumber + this.addNumber, this.toNumber);
		}
		else
		{
			this.addNumber = (int)Mathf.Min(Time.deltaTime / this.maxAnimeTime * (float)(this.toNumber - this.fromNumber), -1f);
			this.nowNumber = Mathf.Max(this.nowNumber + this.addNumber, this.toNumber);
		}
		if (num != this.nowNumber)
		{
			SoundManager.Instance.PlaySE(E_SE.CMN_CNTUP, 0.5f);
		}
		this.label.text = this.nowNumber.ToString();
		// Once the last segment is current and the top rank applies, the label shows the max-rank
		// message instead of the number.
		if (this.numMgr != null && this.numMgr.Count == 0 && this.isDispHyphen)
		{
			this.label.text = SysMsgManager.GetMsg(E_SYS_MSG.MAX_RANK);
		}
		if (this.nowNumber == this.toNumber)
		{
			if (this.numMgr.Count == 0)
			{
				this.isFinish = true;
			}
			else
			{
				this.StopNumberProc();
			}
		}
	}

	/// <summary>
	/// One queued stretch of the count: the value it starts at and the value it ends at.
	/// </summary>
	protected class NumberManager
	{
		private int newFromNumber;

		private int newToNumber;

		public NumberManager(int from, int to)
		{
			this.newFromNumber = from;
			this.newToNumber = to;
		}

		public int NewFromNumber
		{
			get
			{
				return this.newFromNumber;
			}
		}

		public int NewToNumber
		{
			get
			{
				return this.newToNumber;
			}
		}
	}
}

//=============================================================================
//	DBMasterEnumExtend2.cs
//  マスター用拡張列挙定義
//=============================================================================

//-----------------------------------------------------------------------------
// 御魂関連
//-----------------------------------------------------------------------------
public enum MitamaType {
	/// <summary>
	/// MT_NORMAL shares 0 with MT_START, so the four variants below it take 1 to 4 and
	/// MAX_MITAMA_TYPE is 5.
	/// </summary>
	MT_START = 0,
	MT_NORMAL = MT_START,

	MT_COLLABO,				// コラボ
	MT_EVOLUTION,			// 進化
	MT_AWAKE,				// 覚醒
	MT_LIMIT_AWAKE,			// 極限覚醒

	MAX_MITAMA_TYPE,
	INVALID_MITAMA_TYPE = -1,
}


//-----------------------------------------------------------------------------
// トレーニングの順番
//-----------------------------------------------------------------------------
public enum TrainingOrder
{
	TO_START = 0,
	TO_FIRST = TO_START,


	/// <summary>
	/// Each step adds one to the previous entry, so the orders run 0 to 7; MAX_TRAINING_ORDER is 8,
	/// and TO_RETIRE shares 8, so a comparison against the maximum also matches retirement.
	/// </summary>
	TO_SECOND = TO_FIRST + 1,
	TO_THIRD = TO_SECOND + 1,
	TO_FOURTH = TO_THIRD + 1,
	TO_FIFTH = TO_FOURTH + 1,
	TO_SIXTH = TO_FIFTH + 1,
	TO_SEVENTH = TO_SIXTH + 1,
	TO_LAST = TO_SEVENTH + 1,

	MAX_TRAINING_ORDER,
	TO_RETIRE = MAX_TRAINING_ORDER,	// 離脱
	INVALID_TRAINING_ORDER = -1,
}


public enum TrainingRank
{
	TR_START = 0,
	
	TR_NONE = TR_START,

	/// <summary>
	/// Values rise as the rank number falls: TR_RANK_10 is 1 and TR_RANK_1 is 10, then K10 to K1
	/// take 11 to 20, so MAX_TRAINING_RANK is 21.
	/// </summary>
	TR_RANK_10,
	TR_RANK_9,
	TR_RANK_8,
	TR_RANK_7,
	TR_RANK_6,
	TR_RANK_5,
	
	TR_RANK_4,
	TR_RANK_3,
	TR_RANK_2,
	TR_RANK_1,
	
	TR_RANK_K10,
	TR_RANK_K9,
	TR_RANK_K8,
	TR_RANK_K7,
	TR_RANK_K6,
	TR_RANK_K5,
	
	TR_RANK_K4,
	TR_RANK_K3,
	TR_RANK_K2,
	TR_RANK_K1,

	MAX_TRAINING_RANK,
	INVALID_TRAINING_RANK = -1,
}

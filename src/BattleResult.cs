//-----------------------------------------------------------------------------
//	戦闘結果 (S_SEND_END_BATTLE_DATA.m_battle_result)
//-----------------------------------------------------------------------------
public enum BattleResult {
	BR_START = 0,
	BR_LOSE = BR_START,		// 敗北
	BR_CLEAR,				// 勝利

	/// <summary>
	/// BR_MAX is 2, the count of results, because BR_LOSE shares 0 with BR_START.
	/// </summary>
	BR_MAX,
}

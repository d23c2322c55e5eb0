/// <summary>
/// 鬼の数値定義
/// </summary>
public static class OniValues
{
	/// <summary>
	/// 1戦あたりの鬼の枠数. The slot count of EnemyList (5 enemies from the job table plus one slot),
	/// so the arrays QuestData builds fit EnemyList.Set.
	/// </summary>
	public const int MAX_ONI_COUNT = EnemyList.MAX_ENEMY_NUM;
}

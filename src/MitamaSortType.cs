public enum MitamaSortType
{
	/// <summary>
	/// OBTAIN is fixed at 1, and DEFAULT aliases it. MAX_TYPE is 14 but UNIQ_ID follows at 15, so
	/// UNIQ_ID lies beyond MAX_TYPE and is outside any 0..MAX_TYPE - 1 range.
	/// </summary>
	START = 0,
	FAVORITE = START,	// お気に入り
	OBTAIN = 1,			// 入手
	COMPOSITE,			// 合成

	HITPOINT,			// 体力
	ATTACK,				// 攻撃
	SPEED,				// 速さ
	LEVEL,				// レベル
	COST,				// コスト
	RARITY,				// 稀有度
	ATTRIBUTE,			// 属性
	MATERIAL,			// 素材
	NAME,				// 名前
	ERA,				// 時代
	EVOLUTION,			// 進化
	MAX_TYPE,			// 最大
	UNIQ_ID,			// ユニークID

	DEFAULT = OBTAIN,
	INVALID = -1
}

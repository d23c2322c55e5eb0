//=============================================================================
//	DBMasterEnumExtend.cs
//  マスター用拡張列挙定義
//=============================================================================

//-----------------------------------------------------------------------------
// 基本データ関連
//-----------------------------------------------------------------------------
// 稀有度
public enum Rarity
{
	/// <summary>
	/// RARITY_1 shares 0 with RARITY_START, so the seven rarities take 0 to 6 and MAX_RARITY is 7,
	/// usable as a count or an exclusive bound; INVALID_RARITY is given -1 explicitly, so declaring
	/// it after MAX_RARITY does not shift any other value.
	/// </summary>
	RARITY_START = 0,
	RARITY_1 = RARITY_START,
	RARITY_2,
	RARITY_3,
	RARITY_4,
	RARITY_5,
	RARITY_6,
	RARITY_7,

	MAX_RARITY,
	INVALID_RARITY = -1,
}

// サイズ
public enum SizeType
{
	/// <summary>
	/// SZT_LARGE is 0 and SZT_SPECIAL is 3, so MAX_SIZE_TYPE is 4.
	/// </summary>
	SZT_START = 0,
	SZT_LARGE = SZT_START,	// 大
	SZT_MIDDLE,				// 中
	SZT_SMALL,				// 小
	SZT_SPECIAL,			// 特殊

	MAX_SIZE_TYPE,
	INVALID_SIZE_TYPE = -1,
}

// イベントID
public enum eEventID {
	/// <summary>
	/// IDs are explicit and grouped by topic, not by value: BTL_SPEED is 29 between 7 and 8, and 0
	/// marks no event.
	/// </summary>
	INVALID = 0,

	OPENING_1 = 1,
	OPENING_2 = 2,
	OPENING_3 = 3,

	BTL_INTRO = 4,
	BTL_INTRO_END = 5,
	TERRITORY_EVENT = 37,
	FRIEND = 41,

	BTL_HAYAFURI = 7,
	BTL_SPEED = 29,
	BTL_TAMAFURI = 8,
	BTL_TAMAFURI_AFTER = 38,
	BTL_MUSUHII = 9,
	BTL_MUSUHII_AFTER = 39,
	BTL_ATTRIBUTE = 40,
	BTL_BOSS = 10,
	BTL_BOSS_BREAK = 11,

	GACHA_INTRO = 13,
	GACHA_EV = 35,
	GACHA_END = 36,

	MITAMA_INTRO = 14,
	MITAMA_FORMATION = 30,
	MITAMA_SEL_BASE = 31,
	MITAMA_SEL_MATERIAL = 32,
	MITAMA_SEL_DECISION = 33,
	MITAMA_END = 34,

	SPECIAL_JOB = 43,
	TRAINING = 100,
}

//=============================================================================
//	DBMasterEnumExtend3.cs
//  マスター用拡張列挙定義（マスターとサーバーが数値で持つもの）
//=============================================================================

//-----------------------------------------------------------------------------
// 御魂関連
//-----------------------------------------------------------------------------
// 属性
public enum Attribute
{
	ATT_START = 0,			// 斬
	ATT_TOTSU,				// 突
	ATT_SAI,				// 砕

	MAX_ATTRIBUTE,			// 無属性としても使う
	INVALID_ATTRIBUTE = -1,
}

// 時代（兵種）
public enum Division
{
	DIV_START = 0,			// 時代なし
	DIV_KO,					// 古
	DIV_GA,					// 雅
	DIV_BU,					// 武
	DIV_SEN,				// 戦
	DIV_AN,					// 安
	DIV_RAN,				// 乱

	DIV_MAX,
	INVALID_DIVISION = -1,
}

// 戦闘スタイル
public enum BattleStyle
{
	BS_START = 0,
}

// 基礎売却額の種類
public enum BasePriceType
{
	BPT_START = 0,			// 基本
}

// 基礎経験値の種類
public enum BaseExperienceType
{
	BET_START = 0,			// 初期当選のみたま
	BET_SPECIAL,			// 特殊なみたま
}

//-----------------------------------------------------------------------------
// 鬼関連
//-----------------------------------------------------------------------------
// 防御属性
public enum DefenceAttribute
{
	DA_START = 0,
}

// 部位の破壊種類
public enum DestroyType
{
	DET_START = 0,
}

//-----------------------------------------------------------------------------
// 任務関連
//-----------------------------------------------------------------------------
// 難易度
public enum DifficultyType
{
	DT_START = 0,			// 二択のみ
	BEGINNER,				// 四択は BEGINNER から ETERNITY まで
	ETERNITY,

	INVALID_DIFFICULTY_TYPE = -1,
}

// キャンペーン種類（種類 0 は空き）
public enum CampaignType
{
	CT_START = 0,
	CT_NODATA = CT_START,	// 無
	CT_PLAYPOINT,			// 行動力
	CT_DROP_RATE,			// ドロップ率
	CT_EXPERIENCE,			// 経験値
	CT_HAKU,				// 霊白
	CT_BRANCH,				// 転生率

	INVALID_CAMPAIGN_TYPE = -1,
}

// キャンペーン対象
public enum CampaignTarget
{
	CAT_START = 0,			// 無
	CAT_SALE,				// 売却
	CAT_COMPOSITION,		// 合成
}

// ドロップ種類（INVALID と ITEM の間のものだけが戦闘中のドロップになる）
public enum DropType
{
	DRT_START = 0,
	DRT_HAKU = DRT_START,	// 霊白
	DRT_MITAMA,				// 御霊
	ITEM,					// アイテム

	INVALID = -1,
}

//-----------------------------------------------------------------------------
// スキル関連
//-----------------------------------------------------------------------------
// 解答（リーダー）スキルの効果種類：LeaderSkillManager の関数表の並び
public enum AnswerSkillType
{
	AST_START = 0,						// スキル無し
	AST_TYPE_ZENTAI_KOUGEKI = 31,		// 全体アタック
	AST_TYPE_FUKUGOU_SKILL,				// 2回リーダースキル（効果値1番目のスキルを参照する）

	MAX_ANSWER_SKILL_TYPE,
}

//-----------------------------------------------------------------------------
// 課金関連
//-----------------------------------------------------------------------------
// 追加特典の種類（0 は特典なし）
public enum AdditionType
{
	AT_FIRST = 1,			// 初回購入
	AT_REGULAR,				// 通常
}

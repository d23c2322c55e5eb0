//voice_index
public enum E_VOICE
{
	/// <summary>
	/// START and ANSWER_NORMAL both equal 0, so the members after them run from ANSWER_CHEERFUL = 1
	/// to INVALID = 6. Unlike most enums below, INVALID here is a positive value inside the counted
	/// range rather than -1.
	/// </summary>
	START=0,
	ANSWER_NORMAL = 0,
	ANSWER_CHEERFUL,
	SPOILT,
	LONELY,
	QUESTION,
	ANGRY,
	INVALID,
	/// <summary>
	/// COUNT is set explicitly instead of following INVALID, so it stays correct only while the
	/// members above keep their current number. Adding one before INVALID would give INVALID the
	/// value 7 as well.
	/// </summary>
	COUNT=7
}

/// <summary>
/// Effect identifiers are grouped into contiguous ranges, each opened by an *_ST or *_START member
/// and closed by an *_END member. Each range's start is assigned the previous range's end, so the
/// numbering has no gaps. Because of these aliases, several names share one value, and
/// Enum.ToString on such a value may return any of them. A range test reads id &gt;= ST &amp;&amp;
/// id &lt; END.
/// </summary>
public enum EffectID : int
{
	EFFECT_ID_START = 0,
	EFF_CMN_EFF_START = 0,
	/// <summary>
	/// Worked example: EFF_CMN_TOUCH is 0 and the common members count up to
	/// EFF_CMN_MITAMA_RARE_RAINBOW_SP = 7. So EFF_CMN_EFF_END, EFF_BTL_EFFECT_ST and
	/// EFF_ATK_HIT_ZAN_U are all 8.
	/// </summary>
	EFF_CMN_TOUCH = EFF_CMN_EFF_START,
	EFF_CMN_TOUCH_RELEASE,
	EFF_CMN_CHANGE_CARD,
	EFF_CMM_MAX_GAUGE,
	EFF_CMN_FIRE_WORKS,
	EFF_CMN_BRILLIANTLY,
	EFF_CMN_TICKER_TAPE,
	EFF_CMN_MITAMA_RARE_RAINBOW_SP,
	EFF_CMN_EFF_END,
	
	EFF_BTL_EFFECT_ST = EFF_CMN_EFF_END,
	EFF_ATK_HIT_ZAN_U = EFF_BTL_EFFECT_ST,
	EFF_ATK_HIT_ZAN_M,
	EFF_ATK_HIT_ZAN_D,
	EFF_ATK_HIT_TOTSU_U,
	EFF_ATK_HIT_TOTSU_M,
	EFF_ATK_HIT_TOTSU_D,
	EFF_ATK_HIT_SAI_U,
	EFF_ATK_HIT_SAI_M,
	EFF_ATK_HIT_SAI_D,
	EFF_ATK_HIT_UNATTR,
	EFF_ATTACK_ZAN,
	EFF_ATTACK_TOTSU,
	EFF_ATTACK_SAI,
	EFF_ATTACK_UNATTR,
	EFF_HEAL,

	EFF_SUFFER_DMG,

	EFF_PARTS_BREAK,
	EFF_PARTS_RECOVER,

	EFF_APPEAR_ZAKO,
	EFF_APPEAR_BOSS,
	EFF_DEFEAT_ZAKO,
	EFF_DEFEAT_BOSS,


	EFF_EMBODY_ZAN,
	EFF_EMBODY_TOTSU,
	EFF_EMBODY_SAI,
	EFF_EMBODY_ZAN_S,
	EFF_EMBODY_TOTSU_S,
	EFF_EMBODY_SAI_S,
	EFF_EMBODY_HAKU,

	EFF_ENABLE_FEVER,
	EFF_FEVER_ATTACK,

	EFF_OFFENSIVE_STANCE_ZAN,
	EFF_OFFENSIVE_STANCE_TOTSU,
	EFF_OFFENSIVE_STANCE_SAI,

	EFF_ATK_STR_ZAN,
	EFF_ATK_STR_TOTSU,
	EFF_ATK_STR_SAI,

	EFF_RATE_ATK,

	EFF_ADD_FEVER_PT_ATTENSION,
	EFF_ENABLE_FEVER_ATTENSION,

	EFF_FEVER_FRAME_0,
	EFF_FEVER_FRAME_1,
	EFF_FEVER_FRAME_2,
	EFF_FEVER_FRAME_3,
	EFF_FEVER_CORRECT,

	EFF_SKILL_ZAN,
	EFF_SKILL_TOTSU,
	EFF_SKILL_SAI,

	EFF_DOT_DMG_FIRE,
	EFF_SKILL_PARALYZE,

	EFF_BROKEN_PARTS_INDICATION,
	EFF_BROKEN_PARTS_SPLASH,

	EFF_DEAD_INDICATION,

	EFF_ATK_ZAN_DECO,
	EFF_ATK_TOTSU_DECO,
	EFF_ATK_SAI_DECO,

	EFF_ATK_COMBAT_IN,

	EFF_FEVER_EFFECT_ALL,

	EFF_INVALIDATE_DMG,

	/// <summary>
	/// EFF_ENEMY_SKILL_ST takes the next value after EFF_INVALIDATE_DMG, and EFF_ENEMY_NONE aliases
	/// it, so this block begins on a "none" entry. EFF_ENEMY_SKILL_DMG_ST below follows the same
	/// pattern and itself marks where this block stops.
	/// </summary>
	EFF_ENEMY_SKILL_ST,
	EFF_ENEMY_NONE = EFF_ENEMY_SKILL_ST,
	EFF_ENEMY_ZAN_SET,
	EFF_ENEMY_TOTSU_SET,
	EFF_ENEMY_SAI_SET,
	EFF_ENEMY_ZAN_SINSTER,
	EFF_ENEMY_TOTSU_SINSTER,
	EFF_ENEMY_SAI_SINSTER,
	EFF_ENEMY_ENFORCE,
	EFF_ENEMY_ROCK_BALL,
	EFF_ENEMY_STRING_BALL,
	EFF_ENEMY_ICE_BALL,
	EFF_ENEMY_SLEEP_BALL,
	EFF_ENEMY_POISON_BALL,
	EFF_ENEMY_FIRE_BALL,
	EFF_ENEMY_SEAL_SKILL_BALL,
	EFF_ENEMY_LIGHTNING_BALL,
	EFF_ENEMY_DEFENSIVE,

	EFF_ENEMY_SKILL_DMG_ST,
	EFF_ENEMY_DMG_NONE = EFF_ENEMY_SKILL_DMG_ST,
	EFF_ENEMY_DMG_SKIL_GENERIC,
	EFF_ENEMY_DMG_FORCE_SHUFFLE,
	EFF_ENEMY_DMG_SPIDER_NET,
	EFF_ENEMY_DMG_FREEZE,
	EFF_ENEMY_DMG_SLEEP,
	EFF_ENEMY_DMG_POISON,
	EFF_ENEMY_DMG_FIRE,
	EFF_ENEMY_DMG_SEAL_SKILL,
	EFF_ENEMY_DMG_BREAK_ARMOR,
	EFF_ENEMY_DMG_LIGHTNING,

	EFF_BTL_EFF_END,

	EFF_STG_EFFECT_ST = EFF_BTL_EFF_END,

	/// <summary>
	/// The stage background block begins with a "none" entry equal to its start, so
	/// EFF_AREA_00_BG_EFF is start + 1. Area n's effect is EFF_AREA_00_BG_EFF + n for n from 0 to
	/// 15; for example, area 3 is start + 4. The training block below repeats this layout for
	/// stages 00 to 04.
	/// </summary>
	EFF_BG_EFFECT_NONE = EFF_STG_EFFECT_ST,
	EFF_AREA_00_BG_EFF,
	EFF_AREA_01_BG_EFF,
	EFF_AREA_02_BG_EFF,
	EFF_AREA_03_BG_EFF,
	EFF_AREA_04_BG_EFF,
	EFF_AREA_05_BG_EFF,
	EFF_AREA_06_BG_EFF,
	EFF_AREA_07_BG_EFF,
	EFF_AREA_08_BG_EFF,
	EFF_AREA_09_BG_EFF,
	EFF_AREA_10_BG_EFF,
	EFF_AREA_11_BG_EFF,
	EFF_AREA_12_BG_EFF,
	EFF_AREA_13_BG_EFF,
	EFF_AREA_14_BG_EFF,
	EFF_AREA_15_BG_EFF,

	EFF_STG_EFFECT_END,

	EFF_TRAINING_STG_EFFECT_ST = EFF_STG_EFFECT_END,
	
	EFF_TRAINING_BG_EFFECT_NONE = EFF_TRAINING_STG_EFFECT_ST,
	EFF_TRAINING_STG_00_BG_EFF,
	EFF_TRAINING_STG_01_BG_EFF,
	EFF_TRAINING_STG_02_BG_EFF,
	EFF_TRAINING_STG_03_BG_EFF,
	EFF_TRAINING_STG_04_BG_EFF,
	EFF_TRAINING_STG_EFFECT_END,

	EFF_MTM_EFFECT_ST = EFF_TRAINING_STG_EFFECT_END,
	EFF_MTM_STRENGTH = EFF_MTM_EFFECT_ST,
	EFF_MTM_EVOLUTION,
	EFF_MTM_EVOLUTION_LIGHTNING,
	EFF_MTM_CARD_BRILLIANTLY,
	EFF_MTM_STRENGTH_FRAME_BRILLIANTLY,
	EFF_MTM_MATERIAL_LIGHT,
	EFF_MTM_FRAME_BRONZE,
	EFF_MTM_FRAME_SILVER,
	EFF_MTM_FRAME_GOLD,
	EFF_MTM_FRAME_RAINBOW,
	EFF_MTM_FRAME_RAINBOW_SP,
	EFF_MTM_APPEAR_MITAMA_SHORT,
	EFF_MTM_CHANGE_SUCCESS_TYPE_BRONZE_S,
	EFF_MTM_CHANGE_SUCCESS_TYPE_BRONZE_L,
	EFF_MTM_CHANGE_SUCCESS_TYPE_SILVER_S,
	EFF_MTM_CHANGE_SUCCESS_TYPE_SILVER_L,
	EFF_MTM_CHANGE_SUCCESS_TYPE_GOLD_S,
	EFF_MTM_CHANGE_SUCCESS_TYPE_GOLD_L,
	EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_S,
	EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_L,
	EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_SP_S,
	EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_SP_L,
	EFF_MTM_COVER_BRONZE,
	EFF_MTM_COVER_SILVER,
	EFF_MTM_COVER_GOLD,
	EFF_MTM_COVER_RAINBOW,
	EFF_MTM_EFFECT_END,

	/// <summary>
	/// Unlike the common, battle and mitama blocks, the first named gacha effect is not aliased to
	/// EFF_GTY_EFFECT_ST, so EFF_GTY_FREE_BRILLIANTLY is start + 1. The start value itself is named
	/// only by EFF_MTM_EFFECT_END. The area, title and event blocks below use this same layout,
	/// with their first member one past their start.
	/// </summary>
	EFF_GTY_EFFECT_ST = EFF_MTM_EFFECT_END,
	EFF_GTY_FREE_BRILLIANTLY,
	EFF_GTY_FREE_CONCENTRATED_LINEWORK,
	EFF_GTY_CHARGED_BRILLIANTLY,
	EFF_GTY_CHARGED_CONCENTRATED_LINEWORK,
	EFF_GTY_APPEAR_MITAMA,
	EFF_GTY_APPEAR_LAST_MITAMA,
	EFF_GTY_APPEAR_SILVER_SHORT,
	EFF_GTY_APPEAR_SILVER_LONG,
	EFF_GTY_APPEAR_GOLD_SHORT,
	EFF_GTY_APPEAR_GOLD_LONG,
	EFF_GTY_APPEAR_RAINBOW_SHORT,
	EFF_GTY_APPEAR_RAINBOW_LONG,
	EFF_GTY_APPEAR_RAINBOW_SP_SHORT,
	EFF_GTY_APPEAR_RAINBOW_SP_LONG,
	EFF_GTY_APPEAR_MITAMA_SHORT,

	EFF_GTY_EFFECT_END,

	EFF_AREA_EFFECT_ST = EFF_GTY_EFFECT_END,

	EFF_AREA_APPEAR_NEW_AREA,

	EFF_AREA_EFFECT_END,

	EFF_TITLE_EFFECT_ST = EFF_AREA_EFFECT_END,

	EFF_TITLE_CHERRY_BLOSSOM,

	EFF_TITLE_EFFECT_END,

	EFF_EVENT_EFFECT_ST = EFF_TITLE_EFFECT_END,

	EFF_EVENT_ELNEDOR_SEED,

	EFF_EVENT_EFFECT_END,

	/// <summary>
	/// MAX_EFFECT_ID is one past EFF_EVENT_EFFECT_END. INVALID_EFFECT_ID is declared after it with
	/// -1, so it does not shift the count.
	/// </summary>
	MAX_EFFECT_ID,
	INVALID_EFFECT_ID = -1,
}

/// <summary>
/// Many enums in this file follow this pattern: members count up from 0, and a MAX_* member after
/// the last one equals the member count (3 here), usable to size arrays or bound loops. An INVALID
/// member of -1 comes after MAX, so it takes no slot.
/// </summary>
public enum EnemyType : int
{
	ZAKO = 0,
	BOSS = 1,
	MITAMA = 2,

	MAX_ENEMY_TYPE,
	INVALID = -1,
}

public static class EventDefs
{
	/// <summary>
	/// These background values are explicit and not consecutive, so they cannot serve as array
	/// indexes or be bounded by a count member.
	/// </summary>
	public enum eBG : int
	{
		ELNEDOR = 9999,//アカツキ設定及び広報部文書の左下の背景
		HEAD_OFFICE = 1001,//広報部新設
	}

	public enum ePriority : int
	{
		/// <summary>
		/// Priorities are consecutive from 60000 to 60004 in declaration order. Every value is
		/// written explicitly, so an entry inserted between existing ones means renumbering the
		/// rest by hand.
		/// </summary>
		BG_MASK = 60000,
		BG = 60001,
		CHARA_FACE_NON_SPEAKER = 60002,	// 話者以外
		CHARA_FACE_SPEAKER = 60003,		// 話者
		MINI_STILL = 60004,
		
	}
	
	public enum eCharaPos : int
	{
		CENTER = 0,
		LEFT,
		RIGHT,
		/// <summary>
		/// NUM follows the last position and equals 3, the number of positions; NUM in the face and
		/// animation enums below works the same way, giving 4 and 3.
		/// </summary>
		NUM
	}
	
	public enum eCharaFaceID : int
	{
		NORMAL = 0,
		JOY,
		ANGER,
		SORROW,
		NUM
	}
	
	public enum eCharaAnime : int
	{
		SLIDE = 0,
		IMMEDIATE,
		FADE,
		NUM
	}
	
	/// <summary>
	/// INVALID is given -1 first, so SHAKE takes the next value 0, BLACK_OUT 1 and BLACK_IN 2.
	/// </summary>
	public enum eScreenEffect : int
	{
		INVALID = -1,
		SHAKE,
		BLACK_OUT,
		BLACK_IN
	}
	
	public enum eDispSpakerName : int
	{
		NAME = 0,
		UNKNOWN,
		ALIAS
	}
	/// <summary>
	/// NUM is 2, the number of choices. INVALID comes after it with -1, so it does not change that
	/// count.
	/// </summary>
	public enum eChoices : int
	{
		CHOICE_1 = 0,
		CHOICE_2,
		NUM,
		INVALID	= -1
	}
	/// <summary>
	/// Only NARRATOR (0) and INVALID (-1) are defined here.
	/// </summary>
	public enum CharaID : int	// キャラ番号　ゲーム側と数値一致させる事
	{
		INVALID		= -1,
		
		NARRATOR = 0,	// ナレーション

	}


}

/// <summary>
/// EK_NONE aliases EK_START at 0, so EK_NORMAL is 1, EK_EVENT_AREA is 2 and MAX_EVENT_KIND is 3.
/// </summary>
public enum EventKind : int
{
	EK_START = 0,
	EK_NONE = EK_START,
	EK_NORMAL,
	EK_EVENT_AREA,


	MAX_EVENT_KIND,
	INVALID_EVENT_KIND = -1,
}

public enum EventStatusType : int
{
	EST_START = 0,
	EST_NONE = EST_START,
	EST_OCCURRED_START,
	EST_OCCURRED_END,
	

	MAX_EVENT_STATUE_TYPE,
	INVALID_EVENT_STATUE_TYPE = -1,
}

public enum EvolutionHakuType : int
{
	EHT_START = 0,
	EHT_NORMAL = EHT_START,
	EHT_EXPENSIVE,
	
	MAX_EVOLUTION_HAKU_TYPE,
	INVALID_EVOLUTION_HAKU_TYPE = -1,
}
	
public enum ExpressionType : int
{
	ET_START = 0,
	ET_NORMAL = ET_START,
	ET_LAUGH,
	ET_ANGER,
	ET_SAD,
	
	MAX_EXPRESSION_TYPE,
	INVALID_EXPRESSION_TYPE = -1,
}
	

/// <summary>
/// ExtensionType and FileType have no INVALID member; their MAX_* members are 3 and 7.
/// </summary>
public enum ExtensionType : int
{
	EXT_START = 0,
	EXT_NONE = EXT_START,
	EXT_BYTES,
	EXT_UNITY_3D,
	
	MAX_EXTENSION_TYPE
}

public enum FileType : int
{
	FT_START = 0,
	FT_NONE = FT_START,
	FT_PREFAB,
	FT_TEXTURE,
	FT_TEXT,
	FT_SOUND,
	FT_BINARY,
	FT_THUMBNAIL,
	
	MAX_FILE_TYPE
}
	

/// <summary>
/// No member has an explicit value, so the list starts at 0 and each entry's number is its
/// position, up to FDT_SERIAL_INFO = 68. Inserting or removing one shifts every later value,
/// including the ones noted at FDT_ANSWER_SKILL and FDT_QUIZ_2SEL_SPORTS.
/// </summary>
public enum FixDataType : int
{
	FDT_TERRITORY,
	FDT_AREA,
	FDT_JOB,
	FDT_SPECIAL_AREA,
	FDT_SPECIAL_JOB,
	FDT_EVENT_AREA,
	FDT_EVENT_JOB,
	FDT_TRAINING_RANK,
	FDT_TRAINING_JOB,
	FDT_BATTLE_BG,
	FDT_LEVEL_USER_PARAM,
	FDT_LEVEL_USER,
	FDT_MITAMA,
	FDT_CHARA,
	FDT_LEVEL_MITAMA_PARAM,
	FDT_LEVEL_MITAMA,
	FDT_LEADER_SKILL,
	FDT_SKILL,
	FDT_ANSWER_SKILL,	// FDT_ANSWER_SKILL = 18
	FDT_ONI_SKILL,
	FDT_ONI,
	FDT_ONI_BOSS,
	FDT_ONI_BOSS_PARTS,
	/// <summary>
	/// Each quiz format lists eight categories in the same order as LimitCategory's LC_SPORTS to
	/// LC_EVENT. 4SEL spans 23 to 30, MULTI 31 to 38 and 2SEL 39 to 46; for example,
	/// FDT_QUIZ_MULTI_HISTORY is 31 + 3 = 34.
	/// </summary>
	FDT_QUIZ_4SEL_SPORTS,
	FDT_QUIZ_4SEL_ENTERTAINMENT,
	FDT_QUIZ_4SEL_LIFE,
	FDT_QUIZ_4SEL_HISTORY,
	FDT_QUIZ_4SEL_SOCIETY,
	FDT_QUIZ_4SEL_LITERARY,
	FDT_QUIZ_4SEL_SCIENCE,
	FDT_QUIZ_4SEL_EVENT,
	FDT_QUIZ_MULTI_SPORTS,
	FDT_QUIZ_MULTI_ENTERTAINMENT,
	FDT_QUIZ_MULTI_LIFE,			
	FDT_QUIZ_MULTI_HISTORY,
	FDT_QUIZ_MULTI_SOCIETY,
	FDT_QUIZ_MULTI_LITERARY,
	FDT_QUIZ_MULTI_SCIENCE,			
	FDT_QUIZ_MULTI_EVENT,
	FDT_QUIZ_2SEL_SPORTS,	// FDT_QUIZ_2SEL_SPORTS = 39
	FDT_QUIZ_2SEL_ENTERTAINMENT,
	FDT_QUIZ_2SEL_LIFE,
	FDT_QUIZ_2SEL_HISTORY,
	FDT_QUIZ_2SEL_SOCIETY,
	FDT_QUIZ_2SEL_LITERARY,
	FDT_QUIZ_2SEL_SCIENCE,
	FDT_QUIZ_2SEL_EVENT,
	FDT_LOGIN_BONUS,
	FDT_COLLECTIONS_BONUS,
	FDT_CHARGE,
	FDT_NG_WORDS,
	FDT_COMPETITION,
	FDT_COMPE_POINT,
	FDT_REWARD_POINT,
	FDT_REWARD_DAILY,
	FDT_REWARD_TOTAL,
	FDT_DIC_ONI_BOSS,
	FDT_DIC_ONI,
	FDT_DIC_OUTLINE,
	FDT_NPC,
	FDT_ASSET_BUNDLE,
	FDT_PASSIVE_SKILL,
	FDT_BRANCH_AREA,
	FDT_BRANCH_JOB,
	FDT_BRANCH_DISPOSE,
	FDT_TITLE_BANNER,
	FDT_JOB_BONUS,
	FDT_TICKET,
	FDT_SERIAL_INFO
}

/// <summary>
/// FS_FAVORITE aliases FS_START at 0 and FS_DIVISION is 11, so MAX_FRIEND_SORT is 12.
/// </summary>
public enum FriendSort : int
{
	FS_START = 0,
	FS_FAVORITE = FS_START,
	FS_PLAYTIME,
	FS_ENTRY,
	FS_STAMINA,
	FS_ATTACK,
	FS_SPEED,
	FS_LEVEL,
	FS_COST,
	FS_RARITY,
	FS_ATTRIBUTE,
	FS_RANK,
	FS_DIVISION,
	MAX_FRIEND_SORT,
	INVALID_FRIEND_SORT = -1
}

public enum GrowthType : int
{
	GT_START = 0,
	GT_STRAIGHT = GT_START,
	GT_AHEAD,
	GT_LATE,
	
	MAX_GROWTH_TYPE,
	INVALID_GROWTH_TYPE = -1
}

/// <summary>
/// The single attributes JA_ZAN, JA_TOTSU and JA_SAI take 1 to 3, and the paired ones take 4 to 6;
/// MAX_JOB_ATTRIBUTE is 7.
/// </summary>
public enum JobAttribute : int
{
	JA_START = 0,
	JA_NORMAL = JA_START,
	JA_ZAN,
	JA_TOTSU,
	JA_SAI,
	JA_ZAN_TOTSU,
	JA_ZAN_SAI,
	JA_TOTSU_SAI,
	
	MAX_JOB_ATTRIBUTE,
	INVALID_JOB_ATTRIBUTE = -1
}
	
/// <summary>
/// JBT_NONE is 0 and the ten named bonuses take 1 to 10. From JBT_TYPE_11 on, each numeric suffix
/// equals the member's value, up to JBT_TYPE_36 = 36, so MAX_JOB_BONUS_TYPE is 37.
/// </summary>
public enum JobBonusType : int
{
	JBT_START = 0,
	JBT_NONE = JBT_START,
	JBT_SEITOU_RITSU,
	JBT_HEIKIN_KAITOU_JIKAN,
	JBT_ZOKUSEI_TOUITSU_HENSEI,
	JBT_JIDAI_TOUITSU_HENSEI,
	JBT_SUBAYASA_TOUITSU_HENSEI,
	JBT_ZEN_BUI_HAKAI,
	JBT_ZOKUSEI_JOGAI_HENSEI,
	JBT_SHOUSUU_HENSEI,
	JBT_RENZOKU_SEIKAI,
	JBT_KAITOU_SUU,
	JBT_TYPE_11,
	JBT_TYPE_12,
	JBT_TYPE_13,
	JBT_TYPE_14,
	JBT_TYPE_15,
	JBT_TYPE_16,
	JBT_TYPE_17,
	JBT_TYPE_18,
	JBT_TYPE_19,
	JBT_TYPE_20,
	JBT_TYPE_21,
	JBT_TYPE_22,
	JBT_TYPE_23,
	JBT_TYPE_24,
	JBT_TYPE_25,
	JBT_TYPE_26,
	JBT_TYPE_27,
	JBT_TYPE_28,
	JBT_TYPE_29,
	JBT_TYPE_30,
	JBT_TYPE_31,
	JBT_TYPE_32,
	JBT_TYPE_33,
	JBT_TYPE_34,
	JBT_TYPE_35,
	JBT_TYPE_36,

	MAX_JOB_BONUS_TYPE,
	INVALID_JOB_BONUS_TYPE = -1,
}
	

public enum JobType : int
{
	JT_START = 0,
	JT_NONE = JT_START,
	JT_NORMAL,
	JT_SPECIAL,
	JT_EVENT,
	JT_TRAINING,
	JT_BRANCH,

	MAX_JOB_TYPE,
	INVALID_JOB_TYPE = -1,
}
	
/// <summary>
/// BTL_INIT aliases START at 0, and the battle timings run in declared order to BTL_AFT_ATK = 4,
/// giving MAX_TYPE = 5.
/// </summary>
public enum LSTiming : int
{
	START					= 0,
	BTL_INIT				= START,
	BTL_INIT_ONE			,
	BTL_BEF_ATK				,
	BTL_ON_ATK				,
	BTL_AFT_ATK				,

	MAX_TYPE,
	INVALID					= -1
}

/// <summary>
/// LST_TYPE_NONE is 0, and the blank line before LST_TYPE_MUSUHI_G_SOKUDO_JOUSHOU does not affect
/// numbering. LST_TYPE_TAIRYOKU_HANGEN_NO_KYOU_KOUGEKI is 19 and the next member is 20.
/// LST_TYPE_SEIKAI_KAIFUKU_CATEGORY is 32, so MAX_LEADER_SKILL_TYPE is 33.
/// </summary>
public enum LeaderSkillType : int
{
	LST_START	=	0,
	LST_TYPE_NONE					=	LST_START,
	
	LST_TYPE_ZOKUSEI_KOUGEKI_JOUSHOU				,
	LST_TYPE_ZOKUSEI_TAIRYOKU_JOUSHOU				,
	LST_TYPE_ZOKUSEI_KOUGEKI_TAIRYOKU_JOUSHOU		,
	LST_TYPE_SOKUTOU_ZOKUSEI_KOUGEKI_JOUSHOU		,
	LST_TYPE_SOKUTOU_ZOKUSEI_KOUGEKI_TAIRYOKU_JOUSHOU		,
	LST_TYPE_ZOKUSEI_DAMAGE_GENSHOU					,
	LST_TYPE_RENZOKU_SEIKAI_ZOKUSEI_DAMAGE_GENSHOU	,
	LST_TYPE_DAMAGE_GENSHOU							,
	LST_TYPE_RENZOKU_SEIKAI_DAMAGE_GENSHOU			,
	LST_TYPE_BUI_HAKAI_KYOUKA						,
	LST_TYPE_SOKUTOU_BUI_HAKAI_KYOUKA				,
	LST_TYPE_HAISUI_NO_JIN_ZOKUSEI					,
	LST_TYPE_SOKUTOU_HAISUI_NO_JIN_ZOKUSEI			,
	LST_TYPE_MANTAN_KYOUKA_ZOKUSEI					,
	LST_TYPE_SOKUTOU_MANTAN_KYOUKA_ZOKUSEI			,
	LST_TYPE_SOKUTOU_KOUGEKI_JOUSHOU				,
	LST_TYPE_RENZOKU_SEIKAI_KAIFUKU					,
	LST_TYPE_SEIKAI_KAIFUKU							,
	LST_TYPE_TAIRYOKU_HANGEN_NO_KYOU_KOUGEKI		,

	LST_TYPE_MUSUHI_G_SOKUDO_JOUSHOU				,
	LST_TYPE_RENZOKU_SEIKAI_MUSUHI_G_SOKUDO_JOUSHOU	,
	LST_TYPE_KONJOU									,
	LST_TYPE_DO_KONJOU								,
	LST_TYPE_RENZOKU_SEIKAISUU_KAIFUKU				,
	LST_TYPE_MONDAISUU_KAIFUKU						,
	LST_TYPE_SHOKI_MUSUHI_G_ZOUKA					,
	LST_TYPE_SHOKI_TAMAFURI_P_ZOUKA					,
	LST_TYPE_SUBAYASA_JOUSHOU_ZOKUSEI				,
	LST_TYPE_SEIKAI_KOUGEKI_JOUSHOU_CATEGORY		,
	LST_TYPE_SEIKAI_HAISUI_NO_JIN_CATEGORY			,
	LST_TYPE_SEIKAI_MANTAN_KYOUKA_CATEGORY			,
	LST_TYPE_SEIKAI_KAIFUKU_CATEGORY				,

	MAX_LEADER_SKILL_TYPE,
	INVALID_LEADER_SKILL_TYPE						= -1
}
	
/// <summary>
/// LC_NONE is 0, so the eight categories take 1 to 8 and MAX_LIMIT_CATEGORY is 9.
/// </summary>
public enum LimitCategory : int
{
	LC_START = 0,
	LC_NONE = LC_START,
	LC_SPORTS,
	LC_ENTERTAINMENT,
	LC_LIFE,
	LC_HISTORY,
	LC_SOCIETY,
	LC_LITERARY,
	LC_SCIENCE,
	LC_EVENT,
	
	MAX_LIMIT_CATEGORY,
	INVALID_LIMIT_CATEGORY = -1
}
	

/// <summary>
/// These members hold layout sizes, positions and frame counts in an int enum rather than a set of
/// choices, so each use needs a cast to int. Several members share a value, such as ICON_BASE_WIDTH
/// and ICON_BASE_HEIGHT (both 92), so converting a number back to a name is ambiguous.
/// </summary>
public enum LoginBonusParam : int
{
	FRAME_PER_SECOND = 30,			// ログインボーナスUIのフレームレート
	FRAME_COUNTER_MAX = 999,		// フレームカウンタが取る値の最大値
	FADE_FRAME = 3,					//フェードイン,アウトにかかるフレーム数
	FADE01_APPEAR_FRAME = 36,		//FADE_FRAME呼んだ後表示するフレーム数
	ICON_COUNT = 10,				// アイコン数
	ICON_LINE_COUNT = 2,			// アイコンの列数
	ICON_BASE_WIDTH = 92,			// アイコン土台の幅
	ICON_BASE_HEIGHT = 92,			// アイコン土台の高さ
	ICON00_BASE_POS_X = 39,			// 1番目のアイコンを配置する土台x座標
	ICON00_BASE_POS_Y = 321,		// 1番目のアイコンを配置する土台y座標
	/// <summary>
	/// Worked example: with ICON00_BASE_POS_X = 39 and ICON_INTERVAL_X = 93, the second icon base
	/// in a row starts at x = 132 and the third at 225.
	/// </summary>
	ICON_INTERVAL_X = 93,			// 次のアイコンを配置する土台x座標の間隔
	ICON_INTERVAL_Y = 97,			// 次のアイコンを配置する土台y座標の間隔
	ICON_WIDTH = 73,				// アイコンの幅
	ICON_HEIGHT = 73,				// アイコンの高さ
	ICON_NUMBER01_POS_X_OFFSET = -11,	// 番号の1桁目は2桁目を元にオフセットを設定
	ICON00_POS_X = 54,				// 1番目のアイコンを配置するx座標
	ICON00_POS_Y = 336,				// 1番目のアイコンを配置するy座標
	ICON_NUMBER_WIDTH = 24,			// アイコンにつける番号の幅
	ICON_NUMBER_HEIGHT = 28,		// アイコンにつける番号の高さ
	ICON00_NUMBER01_POS_X = 57,		// 1番目のアイコンにつける2桁目の番号を配置するx座標
	ICON00_NUMBER01_POS_Y = 325,	// 1番目のアイコンにつける2桁目の番号を配置するy座標
	ICON00_NUMBER10_POS_X = 39,		// 1番目のアイコンにつける1桁目の番号を配置するx座標
	ICON00_NUMBER10_POS_Y = 325,	// 1番目のアイコンにつける1桁目の番号を配置するy座標
	ICON_STAMP_WIDTH = 80,			// 処理後スタンプの幅
	ICON_STAMP_HEIGHT = 75,			// 処理後スタンプの高さ
	ICON00_STAMP_POS_X = 48,		// 1番のスタンプを配置するx座標
	ICON00_STAMP_POS_Y = 329,		// 1番のスタンプを配置するy座標
	/// <summary>
	/// The four stamp frames ascend: 12, 17, 22, 27. At FRAME_PER_SECOND = 30, the last one falls
	/// 0.9 seconds in.
	/// </summary>
	STAMP_SCALE_CHANGE_START_FRAME = 12,	//スタンプの拡大を始めるフレーム
	STAMP_SCALE_CHANGE_FRAME01 = 17,		//縮小し始めるフレーム
	STAMP_SCALE_CHANGE_FRAME02 = 22,		//縮小し終えるフレーム
	STAMP_SCALE_CHANGE_FRAME03 = 27,		//表示を終了するフレーム

	GOT_ICON_BASE_WIDTH = 92,		// 土台アイコンの幅
	GOT_ICON_BASE_HEIGHT = 92,		// 土台アイコンの高さ
	GOT_ICON_BASE_POS_X = 225,		// 土台アイコンを配置するx座標
	GOT_ICON_BASE_POS_Y = 379,		// 土台アイコンを配置するy座標
	GOT_ICON_SCALE_CHANGE_FRAME = 3, // スケールを変更し終えるフレーム
	GOT_ICON_WIDTH = 73,			// アイコンの幅
	GOT_ICON_HEIGHT = 73,			// アイコンの高さ
	GOT_ICON_POS_X = 240,			// アイコンを配置するx座標
	GOT_ICON_POS_Y = 394,			// アイコンを配置するy座標
	GOT_ICON_NUMBER_WIDTH = 24,		// 日数の幅
	GOT_ICON_NUMBER_HEIGHT = 28,	// 日数の高さ
	GOT_ICON_NUMBER01_POS_X = 243,	// 1の位を配置するx座標
	GOT_ICON_NUMBER01_POS_Y = 383,	// 1の位を配置するy座標
	GOT_ICON_NUMBER10_POS_X = 225,	// 10の位を配置するx座標
	GOT_ICON_NUMBER10_POS_Y = 383,	// 10の位を配置するy座標
	DAY_COUNT_MAX = 99999,

	FADE_MASK_WIDTH = 540,			// フェードマスクの幅
	FADE_MASK_HEIGHT = 960,			// フェードマスクの高さ
	FADE_MASK_POS_X = 0,			// フェードマスクを配置するx座標
	FADE_MASK_POS_Y = 0,			// フェードマスクを配置するy座標
	BASE_WIDTH = 540,				// 背景土台の幅
	BASE_HEIGHT = 500,				// 背景土台の高さ
	BASE_POS_X = 0,					// 背景土台を配置するx座標
	BASE_POS_Y = 103,				// 背景土台を配置するy座標
	BASE_APPEAR_FRAME = 3,			// 背景土台が表示され始めるまでのフレーム
	BASE_SCALE_CHANGE_FRAME = 9,	// 透過を解除しスケールを変更し終えるフレーム
	ELNEDOR_SAMA_WIDTH = 496,		// 暁さんの幅
	ELNEDOR_SAMA_HEIGHT = 802,		// 暁さんの高さ
	ELNEDOR_SAMA_POS_X = -124,		// 暁さんを配置するx座標
	ELNEDOR_SAMA_POS_Y = 494,		// 暁さんを配置するy座標
	ELNEDOR_SAMA_APPEAR_FRAME = 27, //暁さんが表示され始めるまでのフレーム
	CAPTION_WIDTH = 420,			// 表題の幅
	CAPTION_HEIGHT = 76,			// 表題の高さ
	CAPTION_POS_X = 66,				// 表題を配置するx座標
	CAPTION_POS_Y = 142,			// 表題を配置するy座標
	FONT01_WIDTH = 299,				// ログインボーナスの文字の幅
	FONT01_HEIGHT = 24,				// ログインボーナスの文字の高さ
	FONT01_POS_X = 120,				// ログインボーナスの文字を配置するx座標
	FONT01_POS_Y = 222,				// ログインボーナスの文字を配置するy座標
	FONT02_WIDTH = 96,				// 暁だよりの文字の幅
	FONT02_HEIGHT = 32,				// 暁だよりの文字の高さ
	FONT02_POS_X = 222,				// 暁だよりの文字を配置するx座標
	FONT02_POS_Y = 257,				// 暁だよりの文字を配置するy座標
	SAKURA_WIDTH = 44,				// 桜の幅
	SAKURA_HEIGHT = 44,				// 桜の高さ
	SAKURA_POS_X = 315,				// 桜を配置するx座標
	SAKURA_POS_Y = 250,				// 桜を配置するy座標

	MES_BASE_WIDTH = 374,			// メッセージ土台の幅
	MES_BASE_HEIGHT = 122,			// メッセージ土台の高さ
	MES_BASE_POS_X = 162,			// メッセージ土台を配置するx座標
	MES_BASE_POS_Y = 750,			// メッセージ土台を配置するy座標
	MES_SCALE_CHANGE_FRAME = 9,		// スケール変更の終わるフレーム
	MES_FONT_WIDTH = 312,			// メッセージ文字の幅
	MES_FONT_HEIGHT = 90,			// メッセージ文字の高さ
	MES_FONT_POS_X = 203,			// メッセージ文字のx座標
	MES_FONT_POS_Y = 769,			// メッセージ文字のy座標

	ICON_EFFECT_WIDTH = 576,		// アイコンをタッチした時に出るエフェクトの幅
	ICON_EFFECT_HEIGHT = 576,		// アイコンをタッチした時に出るエフェクトの高さ
	ICON_EFFECT_POS_X = -18,		// アイコンをタッチした時に出るエフェクトを配置するx座標
	ICON_EFFECT_POS_Y = 137,		// アイコンをタッチした時に出るエフェクトを配置するy座標

	FADEOUT_END_FRAME = 6,			//フェードアウトが終了するフレーム
	FADEOUT_END_FRAME_FINISH = 12 //最後のフェードアウトが終了するフレーム
}

/// <summary>
/// LBT_NORMAL aliases LBT_START at 0. With no INVALID member, MAX_LOGIN_BONUS_TYPE is 3.
/// </summary>
public enum LoginBonusType : int
{
	LBT_START = 0,
	LBT_NORMAL = LBT_START,
	LBT_10TH,
	LBT_50TH,

	MAX_LOGIN_BONUS_TYPE
}

/// <summary>
/// LOC_NONE aliases LOC_START at 0, so LOC_NORMAL is 1, LOC_TEN is 2 and MAX_LOT_COMMAND is 3.
/// </summary>
public enum LotCommand : int
{
	LOC_START = 0,
	LOC_NONE = LOC_START,
	LOC_NORMAL,
	LOC_TEN,	//10連ガチャ
	
	MAX_LOT_COMMAND,
	INVALID_LOT_COMMAND = -1,
}

/// <summary>
/// The values are explicit and far apart, so this enum cannot index an array or be bounded by a
/// count.
/// </summary>
public enum MitamaGosanke : int
{
	KAGUYA		= 88,
	YUKIMURA	= 164,
	SAIGOU		= 253,
}

/// <summary>
/// The member named LEVEL_1 has the value 0.
/// </summary>
public enum MitamaLevel : int
{
	LEVEL_1 = 0,
}

/// <summary>
/// COUNT is 7, the number of parameters from LEVEL to RARITY, and can size a per-parameter array.
/// </summary>
public enum MitamaParam : int
{
	LEVEL = 0,
	MAX_LEVEL,
	COST,
	HP,
	ATTACK,
	SPEED,
	RARITY,
	
	COUNT
}

/// <summary>
/// MS_FAVORITE aliases MS_START at 0 and MS_DIVISION is 12, so MAX_MITAMA_SORT is 13.
/// </summary>
public enum MitamaSort : int
{
	MS_START = 0,
	MS_FAVORITE = MS_START,
	MS_OBTAIN,
	MS_COMPOSITION,
	MS_STAMINA,
	MS_ATTACK,
	MS_SPEED,
	MS_LEVEL,
	MS_COST,
	MS_RARITY,
	MS_ATTRIBUTE,
	MS_COLLABO,
	MS_EVOLUTION,
	MS_DIVISION,
	
	MAX_MITAMA_SORT,
	INVALID_MITAMA_SORT = -1
}
	
public enum MitamaSortOrder : int
{
	START = 0,
	ASCENDING = START,
	DESCENDING,
	
	MAX_ORDER,
	/// <summary>
	/// DEFAULT is declared after MAX_ORDER and aliases DESCENDING, so it equals 1 and adds no slot;
	/// MAX_ORDER stays 2.
	/// </summary>
	DEFAULT = DESCENDING,
	INVALID = -1
}

//=============================================================================
//	PlayerDynamicData.cs
//  プロトコル・バトル関連の列挙
//=============================================================================
// ======================================================================
// プロトコル列挙
// ======================================================================
public enum Proto
{
	/// <summary>
	/// PROTO_NONE shares 0 with PROTO_START, and the implicit entries run from PROTO_LOGIN at 1 to
	/// PROTO_TITLE_BANNER_DISP at 82, so MAX_PROTO is 83; any insertion shifts every later value.
	/// </summary>
	PROTO_START = 0,
	PROTO_NONE = PROTO_START,
	PROTO_LOGIN,
	PROTO_CREATE_PLAYER,
	PROTO_PLAYER,
	PROTO_PLAYER_DETAIL,
	PROTO_CHARGE_STATUS,
	PROTO_ACCOUNT,
	PROTO_PASSWORD,
	PROTO_QUESTION,
	PROTO_DECK_UPDATE,
	PROTO_MITAMA_COMMAND,
	PROTO_SALE_MITAMA,
	PROTO_MITAMA_GET,
	PROTO_COLLABO,
	PROTO_EVOLUTION,
	PROTO_MITAMA_READ,
	PROTO_MITAMA_FAVORITE,
	PROTO_FREE_LOT,
	PROTO_CHARGE_LOT,
	PROTO_UNITE_LOT,
	PROTO_EVENT_LOT,
	PROTO_CHARGE_PREPARE,
	PROTO_CHARGE,
	PROTO_FRIEND_GAIN,
	PROTO_FRIEND_REMOVE,
	PROTO_FRIEND_APPROVAL,
	PROTO_FRIEND_SEARCH,
	PROTO_FRIEND_REQUEST,
	PROTO_FRIEND_PERMIT,
	PROTO_FRIEND_REFUSE,
	PROTO_PRIEND_READ,
	PROTO_FRIEND_FAVORITE,
	PROTO_PRESENTS_GAIN,
	PROTO_PRESENTS_RECEIVE,
	PROTO_PRESENTS_RECEIVE_PARTS,
	PROTO_PRESENTS_RECEIVE_ALL,
	PROTO_MESSAGE_GAIN,
	PROTO_MESSAGE_REMOVE,
	PROTO_MESSAGE_REMOVE_ALL,
	PROTO_MESSAGE_PROTECT,
	PROTO_MESSAGE_READ,
	PROTO_MESSAGE_SEND,
	PROTO_JOB_COMMAND,
	PROTO_SPECIAL_COMMAND,
	PROTO_TERRITORY,
	PROTO_AREA,
	PROTO_JOB,
	PROTO_SPECIAL_AREA,
	PROTO_SPECIAL_JOB,
	PROTO_EVENT_AREA,
	PROTO_EVENT_JOB,
	PROTO_TUTORIAL,
	PROTO_EVENT,
	PROTO_START_BATTLE,
	PROTO_MIDDLE_BATTLE,
	PROTO_END_BATTLE,
	PROTO_RESTART_BATTLE,
	PROTO_INVITE_INFO,
	PROTO_INVITE,
	PROTO_SERIAL,
	PROTO_SERIAL_KIWAMI,
	PROTO_CHANGE,
	PROTO_RECOVERY,
	PROTO_CONTINUE,
	PROTO_MITAMA_LIMIT,
	PROTO_FRIEND_LIMIT,
	PROTO_TRAINING,
	PROTO_EXEC_TRAINING,
	PROTO_START_TRAINING,
	PROTO_END_TRAINING,
	PROTO_RESTART_TRAINING,
	PROTO_RANKING_HISTORY,
	PROTO_RANKING_TOTAL,
	PROTO_RANKING_DAILY,
	PROTO_BANNER_URL,
	PROTO_BRANCH_AREA,
	PROTO_BRANCH_JOB,
	PROTO_TITLE_BANNER,
	PROTO_TICKET_LOT,
	PROTO_TICKET_BANNER_URL,
	PROTO_PUSH_NOTICE,
	PROTO_SERIAL_LINK,
	PROTO_TITLE_BANNER_DISP,

	MAX_PROTO,

	/// <summary>
	/// The DB group restarts explicitly at 900, outside the 0 to MAX_PROTO range, and counts on
	/// from there: PROTO_DB_PLAYER_LEVEL is 901 and PROTO_DB_TICKET_GET is 913.
	/// </summary>
	PROTO_DB_RESET = 900,
	PROTO_DB_PLAYER_LEVEL,
	PROTO_DB_PLAYER_HAKU,
	PROTO_DB_PLAYER_HOUGYOKU,
	PROTO_DB_PLAYER_FRIENDSHIP,
	PROTO_DB_MITAMA_LEVEL,
	PROTO_DB_MITAMA_PARTS,
	PROTO_DB_MITAMA_ALL,
	PROTO_DB_JOB_OPEN,
	PROTO_DB_TRAINING_OPEN,
	PROTO_DB_MITAMA_AWAKE,
	PROTO_DB_MITAMA_GET,
	PROTO_DB_LOT,
	PROTO_DB_TICKET_GET,
}

// ----------------------------------------------------------------------
// オニTYPE
// ----------------------------------------------------------------------
public enum OniType
{
	/// <summary>
	/// OT_LARGE is 3 and its six skill variants follow at 4 to 9, then OT_MITAMA is 10,
	/// OT_MITAMA_SKILL is 11 and MAX_ONI_TYPE is 12.
	/// </summary>
	OT_START = 0,
	OT_NONE = OT_START,	// 無
	OT_SMALL,			// 小オニ

	OT_SMALL_SKILL,		// 小オニ(スキル)

	OT_LARGE,			// 大オニ
	OT_LARGE_SKILL_1,
	OT_LARGE_SKILL_2,
	OT_LARGE_SKILL_3,
	OT_LARGE_SKILL_4,
	OT_LARGE_SKILL_5,
	OT_LARGE_SKILL_6,

	OT_MITAMA,			// 魂
	OT_MITAMA_SKILL,	// 魂(スキル)

	MAX_ONI_TYPE,		// 最大
	INVALID_ONI_TYPE = -1,	// 無効
}

// スキルを所持する大オニ
public enum OniSkillType
{
	/// <summary>
	/// OST_TYPE_NONE is 0 and also serves as the invalid value per its own comment, although
	/// INVALID_ONI_SKILL_TYPE is separately -1.
	/// </summary>
	OST_START = 0,
	OST_TYPE_NONE = OST_START,						// 無(無効)

	OST_TANTAI_KOUGEKI_JOUSHOU,						// 単体攻撃上昇
	OST_ZENTAI_KOUGEKI_JOUSHOU,						// 全体攻撃上昇
	OST_BOUGYO_TAISEI,								// 防御態勢

	OST_KOUDOU_CHIEN,								// 行動遅延

	/// <summary>
	/// Each status effect comes as a pair, the plain effect and then its PLUS_KOUDOU_CHIEN form,
	/// from 5 and 6 for KIZETSU up to 17 and 18 for HAGAI.
	/// </summary>
	OST_KIZETSU_KOUDOU_FUNOU,						// 気絶行動不能
	OST_KIZETSU_KOUDOU_FUNOU_PLUS_KOUDOU_CHIEN,		// 気絶行動不能＋行動遅延
	OST_TOUKETSU_KOUDOU_FUNOU,						// 凍結行動不能
	OST_TOUKETSU_KOUDOU_FUNOU_PLUS_KOUDOU_CHIEN,	// 凍結行動不能＋行動遅延
	OST_SUIMIN_KOUDOU_FUNOU,						// 睡眠行動不能
	OST_SUIMIN_KOUDOU_FUNOU_PLUS_KOUDOU_CHIEN,		// 睡眠行動不能＋行動遅延
	OST_DOKU_DOT,									// 毒
	OST_DOKU_DOT_PLUS_KOUDOU_CHIEN,					// 毒＋行動遅延
	OST_ENJOU_DOT,									// 炎上
	OST_ENJOU_DOT_PLUS_KOUDOU_CHIEN,				// 炎上＋行動遅延
	OST_TAMAFURI_FUUJI,								// 霊封
	OST_TAMAFURI_FUUJI_PLUS_KOUDOU_CHIEN,			// 霊封＋行動遅延
	OST_HAGAI,										// 破壊
	OST_HAGAI_PLUS_KOUDOU_CHIEN,					// 破壊＋行動遅延

	OST_KYOU_KOUGEKI,								// 強攻撃
	OST_RENZOKU_KOUGEKI,							// 連続攻撃

	OST_KYOUSEI_SHUFFLE,							// 強制入替え

	OST_SUBAYASA_GENTEI_JYOUTAI_IJYOU,				// 素早さ減退状態異常

	/// <summary>
	/// OST_SUBAYASA_GENTEI_JYOUTAI_IJYOU is 22, so the numbered OST_TYPE_23 to OST_TYPE_31 names
	/// equal their values, and MAX_ONI_SKILL_TYPE is 32.
	/// </summary>
	OST_TYPE_23,
	OST_TYPE_24,
	OST_TYPE_25,
	OST_TYPE_26,
	OST_TYPE_27,
	OST_TYPE_28,
	OST_TYPE_29,
	OST_TYPE_30,
	OST_TYPE_31,

	MAX_ONI_SKILL_TYPE,
	INVALID_ONI_SKILL_TYPE = -1,					// 無効
}

//-----------------------------------------------------------------------------
// オニランク
//-----------------------------------------------------------------------------
public enum OniRank {
	/// <summary>
	/// OR_LOWER is 0 and OR_UPPER is 1, so MAX_ONI_RANK is 2.
	/// </summary>
	OR_START = 0,
	OR_LOWER = OR_START,// 下
	OR_UPPER,			// 上

	MAX_ONI_RANK,
	INVALID_ONI_RANK = -1,
}
	
//-------------------------------------------------------------
// オニ種別
public enum OniKind {
	/// <summary>
	/// OK_NORMAL takes 0 and the three other kinds take 1 to 3, so MAX_ONI_KIND is 4.
	/// </summary>
	OK_START = 0,
	OK_NORMAL = OK_START,	// 通常
	OK_FUJOU,			// 不浄
	OK_YOMI,			// 黄泉
	OK_OBORO,			// 朧

	MAX_ONI_KIND,
	INVALID_ONI_KIND = -1,
}

//-----------------------------------------------------------------------------
// スキルタイプ
//-----------------------------------------------------------------------------
public enum SkillType {
	/// <summary>
	/// ST_START here belongs to SkillType and is separate from SceneType's ST_START, since each
	/// name is scoped to its own enum; the single-target and all-target strengthened attacks take 1
	/// and 2.
	/// </summary>
	ST_START = 0,
	ST_TYPE_NONE = ST_START,			// 無

	ST_TYPE_TANTAI_KYOUKA_KOUGEKI,		// 強化攻撃(単体)
	ST_TYPE_ZENTAI_KYOUKA_KOUGEKI,		// 強化攻撃(全体)

	ST_TYPE_TANTAI_KOUGEKI,				// 攻撃(単体)
	ST_TYPE_ZENTAI_KOUGEKI,				// 攻撃(全体)
	ST_TYPE_TANTAI_MUZOKUSEI_KOUGEKI,	// 無属性攻撃(単体)
	ST_TYPE_ZENTAI_MUZOKUSEI_KOUGEKI,	// 無属性攻撃(全体)
	ST_TYPE_ZENTAI_WARIAI_DAMAGE,		// 割合ダメージ(全体)

	/// <summary>
	/// Implicit numbering runs from ST_TYPE_RENZOKU_KOUGEKI at 8 to ST_TYPE_MUSUHI_HENNKAN at 37.
	/// </summary>
	ST_TYPE_RENZOKU_KOUGEKI,			// 連続攻撃
	ST_TYPE_TAIRYOKU_KYUUSHUU,			// ライフ吸収
	ST_TYPE_ZOKUSEI_KOUGEKIRYOKU_JOUSHOU,
	ST_TYPE_KOUGEKIRYOKU_JOUSHOU,
	ST_TYPE_TAIRYOKU_KOTEICHI_KAIFUKU,
	ST_TYPE_TAIRYOKU_KAIFUKU,
	ST_TYPE_ZOKUSEI_DAMAGE_KEIGEN,		// 属性を指定してダメージ減少
	ST_TYPE_DAMAGE_KEIGEN,				// ダメージ減少
	ST_TYPE_ZOKUSEI_DAMAGE_MUKOU,		// 属性を指定してダメージを0化
	ST_TYPE_DAMAGE_MUKOU,				// ダメージを0化
	ST_TYPE_TANTAI_KOUGEKI_HINDO_TEIKA,
	ST_TYPE_JOUTAI_IJOU_KAIFUKU,
	ST_TYPE_RANDOM_KYOUKA,				// ランダム強化
	ST_TYPE_SHUFFLE,					// 入れ替え
	ST_TYPE_KOUDOU_PANEL_KYOUKA,		// 行動パネル強化
	ST_TYPE_RANDOM_RENZOKU_KOUGEKI,		// ランダム連続攻撃
	ST_TYPE_ZENRYOKU_KOUGEKI,			// 全力攻撃
	ST_TYPE_PANEL_KYOUKA,				// パネルの強化
	ST_TYPE_SEIKAI_ZENTAI_KOUGEKI,		// 正解全体攻撃
	ST_TYPE_KAITOU_SENTAKUSHI_SAKUGEN,	// 回答選択肢削減
	ST_TYPE_JUNBAN_IREKAE,				// 行動順序入替
	ST_TYPE_ZEN_KOUDOUJUN_IREKAE,		// 全員行動順入替
	ST_TYPE_ONI_KOUDOUJUN_IREKAE,		// オニ行動順入替
	ST_TYPE_MITAMA_KOUDOUJUN_IREKAE,	// 御魂行動順入替
	ST_TYPE_MAHI,
	ST_TYPE_TAIRYOKU_KAIFUKU_KIKAN,		// 体力継続回復
	ST_TYPE_COUNTER,					// カウンター
	ST_TYPE_NIOU_DACHI,					// 仁王立ち
	ST_TYPE_ANKOKU,						// 暗黒
	ST_TYPE_MUSUHI_HENNKAN,				// 結び変換

	/// <summary>
	/// ST_TYPE_FUKUGOU_SKILL is 38, the last real entry, so MAX_SKILL_TYPE is 39.
	/// </summary>
	ST_TYPE_FUKUGOU_SKILL,				// 複合スキル

	MAX_SKILL_TYPE,
	INVALID_SKILL_TYPE = -1,
};

//-----------------------------------------------------------------------------
// ステータス
//-----------------------------------------------------------------------------
public enum StatusType {
	/// <summary>
	/// STT_NONE is 0, followed by new, working and cleared at 1 to 3, so MAX_STATUS_TYPE is 4.
	/// </summary>
	STT_START = 0,

	STT_NONE = STT_START,	// 無
	STT_NEW,				// 新
	STT_WORKING,			// 稼働
	STT_CLEARED,			// 消化済

	MAX_STATUS_TYPE,
	INVALID_STATUS_TYPE = -1,
}

//-----------------------------------------------------------------------------
// 成功演出のタイプ
//-----------------------------------------------------------------------------
public enum SuccessType {
	/// <summary>
	/// The three effect strengths take 0 to 2, and MAX_SUCCESS_TYPE is 3.
	/// </summary>
	SCT_START = 0,

	SCT_NORMAL = SCT_START,	// 通常
	SCT_BIG,				// 大
	SCT_SUPER,				// 超

	MAX_SUCCESS_TYPE,
	INVALID_SUCCESS_TYPE = -1,
}


//-----------------------------------------------------------------------------
// パッシブスキルの発動タイミング
//-----------------------------------------------------------------------------
public enum PSTiming
{
	/// <summary>
	/// BTL_INIT shares 0 with START, and the seven timings take 0 to 6, so MAX_TYPE is 7.
	/// </summary>
	START = 0,
	
	BTL_INIT = START,			//	バトル開始時処理
	BTL_ON_SKILL,				//	スキル発動時に処理を得る
	BTL_ON_DMG,					//	ダメージを受ける時に処理を得る
	BTL_ON_STATUS,				//	ステータス異常を受ける時に処理を得る
	BTL_ON_MUSUHI,				//	結びの種チェック時に処理を得る
	BTL_ON_BREAK_PARTS,			//	ブレイク部位チェック時に処理を得る
	BTL_ON_MUSUHI_EXCELLENT,	//	結び大成功時に処理を得る
	
	MAX_TYPE,
	INVALID = -1,
}

//-----------------------------------------------------------------------------
// パッシブスキル
//-----------------------------------------------------------------------------
public enum PassiveSkillType
{
	/// <summary>
	/// PST_TYPE_NONE is 0, so PST_TYPE_01 is 1 and every numbered name equals its value up to
	/// PST_TYPE_40 at 40; MAX_PASSIVE_SKILL_TYPE is 41.
	/// </summary>
	PST_START = 0,

	PST_TYPE_NONE = PST_START,	// 無

	PST_TYPE_01,
	
	PST_TYPE_02,
	PST_TYPE_03,
	PST_TYPE_04,
	PST_TYPE_05,
	PST_TYPE_06,
	PST_TYPE_07,
	PST_TYPE_08,
	PST_TYPE_09,
	PST_TYPE_10,
	PST_TYPE_11,
	PST_TYPE_12,
	PST_TYPE_13,
	PST_TYPE_14,
	PST_TYPE_15,
	PST_TYPE_16,
	PST_TYPE_17,
	PST_TYPE_18,
	PST_TYPE_19,
	PST_TYPE_20,
	PST_TYPE_21,
	PST_TYPE_22,
	PST_TYPE_23,
	PST_TYPE_24,
	PST_TYPE_25,
	PST_TYPE_26,
	PST_TYPE_27,
	PST_TYPE_28,
	PST_TYPE_29,
	PST_TYPE_30,
	PST_TYPE_31,
	PST_TYPE_32,
	PST_TYPE_33,
	PST_TYPE_34,
	PST_TYPE_35,
	PST_TYPE_36,
	PST_TYPE_37,
	PST_TYPE_38,
	PST_TYPE_39,
	PST_TYPE_40,

	MAX_PASSIVE_SKILL_TYPE,
	INVALID_PASSIVE_SKILL_TYPE = -1,
};


//-----------------------------------------------------------------------------
// パッシブスキルの対象
//-----------------------------------------------------------------------------
public enum PassiveTarget
{
	/// <summary>
	/// PAT_MITAMA is 0 and PAT_PARTY is 1, so MAX_PASSIVE_TARGET is 2.
	/// </summary>
	PAT_START = 0,
	
	PAT_MITAMA = PAT_START,	// 御魂
	
	PAT_PARTY,				// パーティ

	MAX_PASSIVE_TARGET,
	INVALID_PASSIVE_TARGET = -1,
}

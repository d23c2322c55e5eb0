//-----------------------------------------------------------------------------
//	パラメータ種類
//-----------------------------------------------------------------------------
public enum ParamKind {
	/// <summary>
	/// Only two kinds, 0 and 1, so MAX_PARAM_KIND is 2.
	/// </summary>
	PK_START = 0,
	PK_STAMINA = PK_START,	// スタミナ
	PK_ATTACK,				// 攻撃力

	MAX_PARAM_KIND,
	INVALID_PARAM_KIND = -1,
}

//-----------------------------------------------------------------------------
//	タイミングタイプ
//-----------------------------------------------------------------------------
public enum TimingType {
	/// <summary>
	/// TT_NONE shares 0 with TT_START, TT_TUTORIAL falls at 5 between the first and second
	/// sections, and MAX_TIMING_TYPE is 14; this enum declares no -1 invalid member.
	/// </summary>
	TT_START = 0,
	TT_NONE = TT_START,	// 無
	TT_ALL,				// 全項目
	TT_STARTUP,			// 起動時
	TT_USER_SETUP,		// ユーザー毎セットアップ時
	TT_SECTION_1,
	TT_TUTORIAL,		// チュートリアル
	TT_SECTION_2,
	TT_SECTION_3,
	TT_SECTION_4,
	TT_SECTION_5,
	TT_SECTION_6,
	TT_SECTION_7,
	TT_SECTION_8,
	TT_SECTION_9,
	MAX_TIMING_TYPE
};


//-----------------------------------------------------------------------------
// ボスのステータス
//-----------------------------------------------------------------------------
public enum OniBossStatus
{
	/// <summary>
	/// The three statuses take 0 to 2, so MAX_ONI_BOSS_STATUS is 3.
	/// </summary>
	OBS_START = 0,
	OBS_NORMAL = OBS_START, // 通常
	OBS_TAMAHAMI,           // 玉波
	OBS_HIGH_TAMAHAMI,      // 高玉波

	MAX_ONI_BOSS_STATUS,
	INVALID_ONI_BOSS_STATUS = -1,
}

//-----------------------------------------------------------------------------
// 通信エラー文字列
//-----------------------------------------------------------------------------
public enum NetErrorStringDefs {
	/// <summary>
	/// ERROR shares 0 with START and the entries run to 9, so NUM is 10, the count of entries; no
	/// invalid member is declared.
	/// </summary>
	START = 0,
	ERROR = START,
	ERROR_CODE,
	ERROR_WWW,
	ERROR_MAINTENANCE,
	ERROR_CREATE_PLAYER,
	CONFIRM_RETRY,
	RETURN_TITLE,
	UPDATE_IOS,
	UPDATE_ANDROID,
	CONFIRM_RETURN_TITLE,
	NUM,
}

//-----------------------------------------------------------------------------
// OS種類
//-----------------------------------------------------------------------------
public enum OSKind {
	/// <summary>
	/// OSK_NONE takes 0, so the three platforms are 1 to 3, MAX_OS_KIND is 4 and INVLID_OS_KIND is
	/// -1.
	/// </summary>
	OSK_START = 0,
	OSK_NONE = OSK_START,	// 無
	OSK_IOS,
	OSK_ANDROID,
	OSK_WIN,

	MAX_OS_KIND,
	INVLID_OS_KIND = -1,
}

//-----------------------------------------------------------------------------
// プレゼント種類
//-----------------------------------------------------------------------------
public enum PresentType {
	/// <summary>
	/// PT_NONE takes 0, so the seven present kinds run 1 to 7 and MAX_PRESENT_TYPE is 8.
	/// </summary>
	PT_START = 0,
	PT_NONE = PT_START,	// 無
	PT_HAKU,
	PT_MITAMA,			// 御魂
	PT_ITEM,			// アイテム
	PT_HOUGYOKU,
	PT_POINT,			// ポイント
	PT_TICKET,			// チケット
	PT_SERIAL_INFO,

	MAX_PRESENT_TYPE,
	INVALID_PRESENT_TYPE = -1,
}

//-----------------------------------------------------------------------------
// 特典種類
//-----------------------------------------------------------------------------
public enum PrivilegeType {
	/// <summary>
	/// PRT_NONE takes 0, the three privileges take 1 to 3, and MAX_PRIVILEGE_TYPE is 4.
	/// </summary>
	PRT_START = 0,
	PRT_NONE = PRT_START,	// 無
	PRT_HAKU,
	PRT_DROP,				// ドロップ
	PRT_EXPERIENCE,			// 経験値

	MAX_PRIVILEGE_TYPE,
	INVALID_PRIVILEGE_TYPE = -1,
}

//-----------------------------------------------------------------------------
// 質問種類
//-----------------------------------------------------------------------------
public enum QuestionType {
	/// <summary>
	/// QT_MITAMA itself is 0 rather than a none value, so all four question kinds are real entries
	/// 0 to 3, MAX_QUESTION_TYPE is 4 and INVALID_QUESTION_TIME is -1.
	/// </summary>
	QT_START = 0,
	QT_MITAMA = QT_START,
	QT_FIRST_LOVE,
	QT_DREAM,
	QT_MOTTO,

	MAX_QUESTION_TYPE,
	INVALID_QUESTION_TIME = -1,
}

//-----------------------------------------------------------------------------
// クイズカテゴリ
//-----------------------------------------------------------------------------
public enum QuizCategory {
	/// <summary>
	/// The eight categories take 0 to 7, so MAX_QUIZ_CATEGORY is 8.
	/// </summary>
	QC_START = 0,
	QC_SPORTS = QC_START,
	QC_ENTERTAINMENT,
	QC_LIFE,
	QC_HISTORY,
	QC_SOCIETY,
	QC_LITERARY,
	QC_SCIENCE,
	QC_EVENT,

	MAX_QUIZ_CATEGORY,
	INVALID_GUIZ_CATEGORY = -1,
}

//-----------------------------------------------------------------------------
// クイズ難易度
//-----------------------------------------------------------------------------
public enum QuizDifficulty {
	/// <summary>
	/// The three difficulties take 0 to 2, and MAX_QUIZ_DIFFICULTY is 3.
	/// </summary>
	QD_START = 0,
	QD_BEGINNER = QD_START,
	QD_MEDIUM,
	QD_HIGH,

	MAX_QUIZ_DIFFICULTY,
	INVALID_QUIZ_DIFFICULTY = -1,
}

//-----------------------------------------------------------------------------
// ランキング種類
//-----------------------------------------------------------------------------
public enum RankingType {
	/// <summary>
	/// RAT_TOP is 0 and RAT_PLAYER is 1, so MAX_RANKING_TYPE is 2.
	/// </summary>
	RAT_START = 0,
	RAT_TOP = RAT_START,
	RAT_PLAYER,

	MAX_RANKING_TYPE,
	INVALID_RANKING_TYPE = -1,
}

//-----------------------------------------------------------------------------
// 付与理由
//-----------------------------------------------------------------------------
public enum ReasonType {
	/// <summary>
	/// Values are implicit, so inserting an entry mid-list renumbers every later one:
	/// RT_LOGIN_BONUS is 1, RT_COMEBACK is 41 and MAX_REASON_TYPE is 42.
	/// </summary>
	RT_START = 0,
	RT_NONE = RT_START,
	RT_LOGIN_BONUS,
	RT_COLLECTIONS_BONUS,
	RT_JOB_CLEAR,
	RT_S_JOB_CLEAR,
	RT_E_JOB_CLEAR,
	RT_AREA_CLEAR,
	RT_S_AREA_CLEAR,
	RT_E_AREA_CLEAR,
	RT_LOT,
	RT_JOINT_STRUGGLE,
	RT_TROUBLE,
	RT_DOWNLOAD,
	RT_ANNIVERSARY,
	RT_USE_STRING,
	RT_SERIAL,
	RT_INVITE,
	RT_TRAINING_RANKUP,
	RT_TRAINING_MASTER,
	RT_ADDITION,
	RT_REWARD_POINT,
	RT_REWARD_DAILY,
	RT_REWARD_TOTAL,
	RT_NOAHPASS_OFFER,
	RT_NOAHPASS_REWARD,
	/// <summary>
	/// The B variants of job and area clear take 25 and 26, away from the S and E variants at 4 to
	/// 8.
	/// </summary>
	RT_B_JOB_CLEAR,
	RT_B_AREA_CLEAR,
	RT_BONUS,
	RT_S_BONUS,
	RT_E_BONUS,
	RT_B_BONUS,
	RT_BONUS_JOB,
	RT_S_BONUS_JOB,
	RT_E_BONUS_JOB,
	RT_B_BONUS_JOB,
	RT_BONUS_AREA,
	RT_S_BONUS_AREA,
	RT_E_BONUS_AREA,
	RT_B_BONUS_AREA,
	RT_LOT_ADDITION,
	RT_NEWLY,
	RT_COMEBACK,

	MAX_REASON_TYPE,
	INVALID_REASON_TYPE = -1,
}

//-----------------------------------------------------------------------------
// シーン種類
//-----------------------------------------------------------------------------
public enum SceneType {
	/// <summary>
	/// ST_TITLE shares 0 with ST_START, and the scenes run to ST_TRAINING_RESULT at 15, so
	/// MAX_SCENE_TYPE is 16.
	/// </summary>
	ST_START = 0,
	ST_TITLE = ST_START,
	ST_USER_SETTING,
	ST_AREA,
	ST_BATTLE,
	ST_RESULT,
	ST_EVENT,
	ST_MITAMA,
	ST_GACHA,
	ST_SHOP,
	ST_OTHER_MENU,
	ST_KYOUTOU,
	ST_ATTENTION,
	ST_PROLOGUE,
	ST_TRAINING_BATTLE,
	ST_RECEPTION,
	ST_TRAINING_RESULT,

	MAX_SCENE_TYPE,
	INVALID_SCENE_TYPE = -1,
}

//-----------------------------------------------------------------------------
// 領土バナー種類
//-----------------------------------------------------------------------------
public enum TerritoryBannerType {
	/// <summary>
	/// TBT_NONE takes 0 and TBT_ANNOUNCE is 10, so MAX_TERRITORY_BANNER_TYPE is 11.
	/// </summary>
	TBT_START = 0,
	TBT_NONE = TBT_START,
	TBT_SPECIAL_AREA,
	TBT_EVENT_AREA,
	TBT_BRANCH_AREA,
	TBT_HOUGYOKU,
	TBT_HOUGYOKU_BUY,
	TBT_LOT,
	TBT_CHARGE_LOT,
	TBT_TICKECT_LOT,
	TBT_COMPETITION,
	TBT_ANNOUNCE,

	MAX_TERRITORY_BANNER_TYPE,
	INVALID_TERRITORY_BANNER_TYPE = -1,
}

//-----------------------------------------------------------------------------
// 領土ID
//-----------------------------------------------------------------------------
public enum TerritoryID {
	/// <summary>
	/// IDs start at 1 with no start, max or invalid member, so 0 matches no named territory.
	/// </summary>
	INISHIE = 1,
	MIYABI = 2,
	FILTHY_STAIRS = 3,	// ここから地域一覧をドラッグできる
}

//-----------------------------------------------------------------------------
// チュートリアルフラグID
//-----------------------------------------------------------------------------
public enum TutorialFlagID {
	/// <summary>
	/// OPEN_SPECIAL_JOB shares 0 with START, giving flags 0 to 2 with no max or invalid member.
	/// </summary>
	START = 0,
	OPEN_SPECIAL_JOB = START,
	OPEN_TRAINING,
	FIRST_TRAINING,
}

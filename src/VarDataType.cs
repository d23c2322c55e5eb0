public enum VarDataType
{
	/// <summary>
	/// Values are explicit and have no count member, so reordering the lines keeps each number.
	/// </summary>
	VDT_PLAYER				= 0,	// プレイヤー
	VDT_MITAMA				= 1,	// 御魂
	VDT_MITAMA_GET			= 2,	// 御魂取得
	VDT_DECK				= 3,	// デッキ
	VDT_TERRITORY			= 4,	// 領土
	VDT_AREA				= 5,	// エリア
	VDT_JOB					= 6,	// ジョブ
	VDT_SPECIAL_AREA		= 7,	// 特別エリア
	VDT_SPECIAL_JOB			= 8,	// 特別ジョブ
	VDT_EVENT_AREA			= 9,	// イベントエリア
	VDT_EVENT_JOB			= 10,	// イベントジョブ
	VDT_BATTLE				= 11,	// バトル
	VDT_MESSAGE				= 12,	// メッセージ
	VDT_FRIEND				= 13,	// フレンド
	VDT_PRESENTS			= 14,	// プレゼントボックス
	VDT_LOT					= 15,	// ガチャ
	VDT_TRAINING_RANK		= 16,	// 育成ランク
	VDT_TRAINING_JOB		= 17,	// 育成ジョブ
	VDT_TRAINING_PLAY		= 18,	// 育成プレイ
	VDT_CHARGE				= 19,	// 課金情報

	VDT_RANKING_HISTORY		= 20,	// ランキング履歴
	VDT_RANKING				= 21,	// ランキング

	VDT_BRANCH_AREA			= 22,	// 分岐エリア
	VDT_BRANCH_JOB			= 23,	// 分岐ジョブ
};

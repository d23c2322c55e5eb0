/*
 * Holds the signed-in player's state on the client. Values arrive only through the many SetData
 * overloads. Each overload takes one server response object, ignores null and copies just the
 * fields that response carries, so the most recent response of any kind wins for the fields it
 * touches. Reads go through read-only properties and index accessors. The index accessors check
 * stored count fields rather than the lists' own Count, so each count must be written together
 * with its list, as every list-filling SetData here does. Countdowns from the server are stored as
 * absolute seconds on Unity's realtimeSinceStartup clock, and GetPlaypoint turns them back into a
 * current value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//************************************************************
//
// ユーザー情報の保存を行うクラス
//
//************************************************************
public class VPlayerData : VarBase
{
	//************************************************************
	// 変数
	//************************************************************

	S_PLAYER_DATA m_player;
	/// <summary>
	/// Action point ceiling. GetPlaypoint returns it unchanged once the deadline in
	/// m_playpoint_time has passed, and subtracts the points still missing from it otherwise.
	/// </summary>
	byte m_playpoint_limit;
	/// <summary>
	/// An absolute deadline in whole seconds on the realtimeSinceStartup clock, not a remaining
	/// duration. Every SetData that writes it adds the server's remaining seconds to the truncated
	/// current time. For example, at 120.7 s with 600 remaining it stores 720. Because that clock
	/// restarts with the app, a stored value only means something within the session that set it.
	/// </summary>
	uint m_playpoint_time;
	uint m_haku;
	/// <summary>
	/// Total stone balance. Most purchase, lot and job responses overwrite it with the server's
	/// figure rather than adding to it.
	/// </summary>
	uint m_hougyoku;
	/// <summary>
	/// The free-only part of the balance, written only by the charge-status response.
	/// </summary>
	uint m_hougyoku_free;
	/// <summary>
	/// Written by both the login response and the charge-status response, whichever arrives last.
	/// </summary>
	uint m_hougyoku_charges;
	/// <summary>
	/// Cumulative experience on the same scale as the level table's Experience values, which is why
	/// the level helpers subtract table values from it directly.
	/// </summary>
	uint m_experience;
	byte m_training_rank;
	uint m_training_point;
	uint m_friendship;
	ushort m_mitama_limit;
	ushort m_cost_limit;
	byte m_friend_limit;
	byte m_age;
	/// <summary>
	/// Holds the construction time until a create-player or player-data response parses the
	/// server's date string into it.
	/// </summary>
	DateTime m_birth_date = DateTime.Now;
	uint m_month_charges;
	byte m_last_used_deck_id;
	uint m_help_friend_num;
	uint m_help_other_num;
	uint m_help_friendship;
	string m_invite_code = String.Empty;
	ushort m_invite_count;
	bool m_invite_f;
	string m_invite_username = String.Empty;
	byte m_tutorial_counter;
	string m_secret_code = String.Empty;
	/// <summary>
	/// Eight slots indexed by QuizCategory cast to int. Both quiz accessors reject indices outside
	/// 0 to 7 instead of indexing past the array.
	/// </summary>
	uint[] m_quiz_total_count;
	uint[] m_quiz_correct_count;
	ushort m_territory_banner_id;
	/// <summary>
	/// Kept as the raw byte from the banner response and only cast to TerritoryBannerType when the
	/// property is read.
	/// </summary>
	byte m_territory_banner_type;
	uint m_territory_banner_param;
	string m_territory_banner_url = String.Empty;
	uint m_command_uid;
	bool m_ranking_history_f;
	ushort m_competition_id;
	/// <summary>
	/// The daily and total competition points and orders are written together by the training and
	/// end-training responses.
	/// </summary>
	uint m_compe_point_daily;
	uint m_compe_point_total;
	uint m_compe_order_daily;
	uint m_compe_order_total;
	/// <summary>
	/// Same absolute-deadline form as m_playpoint_time: current truncated realtime seconds plus the
	/// server's remaining seconds until the daily ranking refreshes.
	/// </summary>
	uint m_compe_time_daily;
	/// <summary>
	/// Count that bounds every RewardDaily accessor. It is written in the same step that rebuilds
	/// m_reward_daily, so the two stay in step.
	/// </summary>
	byte m_reward_daily_num;
	/// <summary>
	/// Rebuilt from scratch only by the job-command response, one SRewardDaily per index of the
	/// response's three parallel arrays.
	/// </summary>
	List<SRewardDaily> m_reward_daily;
	ushort m_reward_total_competition_id;
	uint m_reward_total_order;
	ushort m_cleared_job_id;
	ushort m_presents_num;
	ushort m_new_message_num;
	/// <summary>
	/// Current friend count. The gain, remove, approval and permit responses overwrite it.
	/// </summary>
	byte m_friend_num;
	byte m_new_friend_num;
	byte m_friend_request_num;
	bool m_serial_code_f;
	bool m_serial_code_kiwami_f;
	bool m_friend_invite_f;
	uint m_change_id;
	/// <summary>
	/// Bounds LoginBonusID. The three responses that carry login bonuses set it and then rebuild
	/// m_login_bonus_id to exactly that length.
	/// </summary>
	ushort m_login_bonus_num;
	List<ushort> m_login_bonus_id;
	/// <summary>
	/// Bounds CollectionsBonusID and sizes m_collections_bonus_id, both set only from the
	/// mitama-get response.
	/// </summary>
	ushort m_collections_bonus_num;
	List<ushort> m_collections_bonus_id;
	ushort m_login_bonus_count;
	/// <summary>
	/// One count for two parallel lists. Entry i of m_serial_code and entry i of m_serial_time
	/// describe the same code, so SerialCode and SerialTime share this bound.
	/// </summary>
	byte m_serial_code_num;
	List<string> m_serial_code;
	List<DateTime> m_serial_time;
	/// <summary>
	/// One count for the parallel m_serial_info_id and m_serial_link_code lists, both rebuilt only
	/// from the serial-link response.
	/// </summary>
	ushort m_serial_link_num;
	List<ushort> m_serial_info_id;
	List<string> m_serial_link_code;
	uint m_area_clear_hougyoku;
	uint m_invite_hougyoku;
	bool m_increase_f;
	bool m_lot_collection_f;
	byte m_guerrilla_type;
	uint m_asset_version;
	/// <summary>
	/// Tutorial gate for ending a battle. Login and player data set it from the server byte
	/// (non-zero means true), and the end-battle response clears it locally.
	/// </summary>
	bool m_battle_f;
	/// <summary>
	/// Tutorial gate for ending training. Login and player data set it from the server byte, and
	/// the end-training response clears it locally.
	/// </summary>
	bool m_training_f;
	bool m_service_f;

	//************************************************************
	// コンストラクタ
	//************************************************************

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VPlayerData()
	{
		// Every list and array is created here so that Clear, Add and indexing in SetData and the
		// accessors never meet null, even before any response has arrived.
		m_player = new S_PLAYER_DATA();
		// Eight matches the upper bound used by QuizTotalCount and QuizCorrectCount.
		m_quiz_total_count = new uint[8];
		m_quiz_correct_count = new uint[8];
		m_login_bonus_id = new List<ushort>();
		m_collections_bonus_id = new List<ushort>();
		m_serial_code = new List<string>();
		m_serial_time = new List<DateTime>();
		m_serial_info_id = new List<ushort>();
		m_serial_link_code = new List<string>();
		m_reward_daily = new List<SRewardDaily>();
	}

	//************************************************************
	// プロパティ
	//************************************************************

	/// <summary>
	/// プレイヤーID
	/// </summary>
	public uint PlayerID
	{
		get
		{
			return m_player.m_player_id;
		}
	}

	/// <summary>
	/// プレイヤー名
	/// </summary>
	public string Name
	{
		get
		{
			return m_player.m_player_name;
		}
	}

	/// <summary>
	/// 行動AP限界値
	/// </summary>
	public byte PlaypointLimit
	{
		get
		{
			return m_playpoint_limit;
		}
	}

	/// <summary>
	/// 行動AP回復時間
	/// </summary>
	public uint PlaypointTime
	{
		get
		{
			// Returns the stored absolute deadline in realtime seconds, not the seconds left.
			// Callers wanting a countdown must subtract the current truncated
			// Time.realtimeSinceStartup themselves.
			return m_playpoint_time;
		}
	}

	/// <summary>
	/// 栄養素保有量
	/// </summary>
	public uint Haku
	{
		get
		{
			return m_haku;
		}
	}

	/// <summary>
	/// 勾玉保有量
	/// </summary>
	public uint Hougyoku
	{
		get
		{
			return m_hougyoku;
		}
	}

	/// <summary>
	/// 勾玉保有量(無料のみ)
	/// </summary>
	public uint HougyokuFree
	{
		get
		{
			return m_hougyoku_free;
		}
	}

	/// <summary>
	/// 今月の課金総額
	/// </summary>
	public uint HougyokuCharges
	{
		get
		{
			return m_hougyoku_charges;
		}
	}

	/// <summary>
	/// プレイヤーレベル
	/// </summary>
	public ushort PlayerLevel
	{
		get
		{
			return m_player.m_player_level;
		}
	}

	/// <summary>
	/// 経験値
	/// </summary>
	public uint Experience
	{
		get
		{
			return m_experience;
		}
	}

	/// <summary>
	/// 修行ランク
	/// </summary>
	public byte TrainingRank
	{
		get
		{
			return m_training_rank;
		}
	}

	/// <summary>
	/// 修行ポイント
	/// </summary>
	public uint TrainingPoint
	{
		get
		{
			return m_training_point;
		}
	}

	/// <summary>
	/// 絆ポイント
	/// </summary>
	public uint Friendship
	{
		get
		{
			return m_friendship;
		}
	}

	/// <summary>
	/// 御霊所持限界
	/// </summary>
	public ushort MitamaLimit
	{
		get
		{
			return m_mitama_limit;
		}
	}

	/// <summary>
	/// コスト限界値
	/// </summary>
	public ushort CostLimit
	{
		get
		{
			return m_cost_limit;
		}
	}

	/// <summary>
	/// 絆相方限界値
	/// </summary>
	public byte FriendLimit
	{
		get
		{
			return m_friend_limit;
		}
	}

	/// <summary>
	/// 年齢
	/// </summary>
	public byte Age
	{
		get
		{
			return m_age;
		}
	}

	/// <summary>
	/// 誕生日
	/// </summary>
	public DateTime BirthDate
	{
		get
		{
			return m_birth_date;
		}
	}

	/// <summary>
	/// 今月の課金額
	/// </summary>
	public uint MonthCharges
	{
		get
		{
			return m_month_charges;
		}
	}

	/// <summary>
	/// 最後に使った御霊隊ID
	/// </summary>
	public byte LastUsedDeckID
	{
		get
		{
			return m_last_used_deck_id;
		}
	}

	/// <summary>
	/// 援助受諾回数
	/// </summary>
	public uint HelpFriendCount
	{
		get
		{
			return m_help_friend_num;
		}
	}

	/// <summary>
	/// 援助発射回数
	/// </summary>
	public uint HelpOtherCount
	{
		get
		{
			return m_help_other_num;
		}
	}

	/// <summary>
	/// 援助獲得絆ポイント
	/// </summary>
	public uint HelpFriendship
	{
		get
		{
			return m_help_friendship;
		}
	}

	/// <summary>
	/// 自分の招待コード
	/// </summary>
	public string InviteCode
	{
		get
		{
			return m_invite_code;
		}
	}

	/// <summary>
	/// 招待数
	/// </summary>
	public ushort InviteCount
	{
		get
		{
			return m_invite_count;
		}
	}

	/// <summary>
	/// 未入力の招待コードがあるか
	/// </summary>
	public bool InviteF
	{
		get
		{
			return m_invite_f;
		}
	}

	/// <summary>
	/// 招待者の名前
	/// </summary>
	public string InviteUserName
	{
		get
		{
			return m_invite_username;
		}
	}

	/// <summary>
	/// チュートリアルカウンター
	/// </summary>
	public byte TutorialCounter
	{
		get
		{
			return m_tutorial_counter;
		}
	}

	/// <summary>
	/// シリアルコード
	/// </summary>
	public string SecretCode
	{
		get
		{
			return m_secret_code;
		}
	}

	/// <summary>
	/// 領地看板ID
	/// </summary>
	public ushort TerritoryBannerID
	{
		get
		{
			return m_territory_banner_id;
		}
	}

	/// <summary>
	/// 領地看板種類
	/// </summary>
	public TerritoryBannerType TerritoryBannerType
	{
		get
		{
			// A plain enum cast, so a byte with no matching TerritoryBannerType member still comes
			// back as that numeric value without any error.
			return (TerritoryBannerType)m_territory_banner_type;
		}
	}

	/// <summary>
	/// 領地看板パラメータ
	/// </summary>
	public uint TerritoryBannerParam
	{
		get
		{
			return m_territory_banner_param;
		}
	}

	/// <summary>
	/// 領地看板URL
	/// </summary>
	public string TerritoryBannerURL
	{
		get
		{
			return m_territory_banner_url;
		}
	}

	/// <summary>
	/// 式神駆動ID
	/// </summary>
	public uint CommandUID
	{
		get
		{
			return m_command_uid;
		}
	}

	/// <summary>
	/// 祭事場ランキング報酬取得フラグ
	/// </summary>
	public bool RankingHistoryF
	{
		get
		{
			return m_ranking_history_f;
		}
	}

	/// <summary>
	/// 今開催している神事ID
	/// </summary>
	public ushort CompetitionID
	{
		get
		{
			return m_competition_id;
		}
	}

	/// <summary>
	/// 当日の神事ポイント
	/// </summary>
	public uint CompePointDaily
	{
		get
		{
			return m_compe_point_daily;
		}
	}

	/// <summary>
	/// 神事トータルポイント
	/// </summary>
	public uint CompePointTotal
	{
		get
		{
			return m_compe_point_total;
		}
	}

	/// <summary>
	/// 当日の順位
	/// </summary>
	public uint CompeOrderDaily
	{
		get
		{
			return m_compe_order_daily;
		}
	}

	/// <summary>
	/// トータルランキング順位
	/// </summary>
	public uint CompeOrderTotal
	{
		get
		{
			return m_compe_order_total;
		}
	}

	/// <summary>
	/// 当日ランキングの次回更新時間
	/// </summary>
	public uint CompeTimeDaily
	{
		get
		{
			// Like PlaypointTime, this is an absolute realtime-seconds deadline rather than a
			// remaining duration.
			return m_compe_time_daily;
		}
	}

	/// <summary>
	/// 過去の日間報酬取得対象数
	/// </summary>
	public byte RewardDailyNum
	{
		get
		{
			return m_reward_daily_num;
		}
	}

	/// <summary>
	/// 総合報酬神事ID
	/// </summary>
	public ushort RewardTotalCompetitionID
	{
		get
		{
			return m_reward_total_competition_id;
		}
	}

	/// <summary>
	/// 総合報酬取得順位
	/// </summary>
	public uint RewardTotalOrder
	{
		get
		{
			return m_reward_total_order;
		}
	}

	/// <summary>
	/// リーダー御霊ID
	/// </summary>
	public ushort MitamaID
	{
		get
		{
			return m_player.m_mitama.m_mitama_id;
		}
	}

	/// <summary>
	/// リーダー御霊レベル
	/// </summary>
	public byte Level
	{
		get
		{
			return m_player.m_mitama.m_level;
		}
	}

	/// <summary>
	/// リーダー御霊限界突破レベル
	/// </summary>
	public byte AwakeCount
	{
		get
		{
			return m_player.m_mitama.m_awake_count;
		}
	}

	/// <summary>
	/// リーダー御霊体力
	/// </summary>
	public uint Stamina
	{
		get
		{
			// The base stamina as the server sent it. GetStamina adds the growth bonus on top.
			return m_player.m_mitama.m_stamina;
		}
	}

	/// <summary>
	/// リーダー御霊攻撃力
	/// </summary>
	public uint Attack
	{
		get
		{
			// The base attack as the server sent it. GetAttack adds the growth bonus on top.
			return m_player.m_mitama.m_attack;
		}
	}

	/// <summary>
	/// リーダー御霊伸び値体力
	/// </summary>
	public byte StaminaPlus
	{
		get
		{
			return m_player.m_mitama.m_stamina_plus;
		}
	}

	/// <summary>
	/// リーダー御霊伸び値攻撃力
	/// </summary>
	public byte AttackPlus
	{
		get
		{
			return m_player.m_mitama.m_attack_plus;
		}
	}

	/// <summary>
	/// リーダー御霊コスト軽減
	/// </summary>
	public byte CostMinus
	{
		get
		{
			return m_player.m_mitama.m_cost_minus;
		}
	}

	/// <summary>
	/// クリア使命ID
	/// </summary>
	public ushort ClearedJobID
	{
		get
		{
			return m_cleared_job_id;
		}
	}

	/// <summary>
	/// 新着贈り物数
	/// </summary>
	public ushort PresentsNum
	{
		get
		{
			return m_presents_num;
		}
	}

	/// <summary>
	/// 新着メッセージ件数
	/// </summary>
	public ushort NewMessageNum
	{
		get
		{
			return m_new_message_num;
		}
	}

	/// <summary>
	/// 相方数
	/// </summary>
	public byte FriendNum
	{
		get
		{
			return m_friend_num;
		}
	}

	/// <summary>
	/// 未読申請相方件数
	/// </summary>
	public byte NewFriendNum
	{
		get
		{
			return m_new_friend_num;
		}
	}

	/// <summary>
	/// 未読式神申請件数
	/// </summary>
	public byte FriendRequestNum
	{
		get
		{
			return m_friend_request_num;
		}
	}

	/// <summary>
	/// 入力待ちのシリアルコードがあるか
	/// </summary>
	public bool SerialCodeF
	{
		get
		{
			return m_serial_code_f;
		}
	}

	/// <summary>
	/// 入力待ちの玄上シリアルコードがあるか
	/// </summary>
	public bool SerialCodeKiwamiF
	{
		get
		{
			return m_serial_code_kiwami_f;
		}
	}

	/// <summary>
	/// まだ式神申請をしたことがない
	/// </summary>
	public bool FriendInviteF
	{
		get
		{
			return m_friend_invite_f;
		}
	}

	/// <summary>
	/// 機種変更コード
	/// </summary>
	public uint ChangeCode
	{
		get
		{
			return m_change_id;
		}
	}

	/// <summary>
	/// ログインボーナス取得日数
	/// </summary>
	public ushort LoginBonusNum
	{
		get
		{
			return m_login_bonus_num;
		}
	}

	/// <summary>
	/// 連続ログイン取得日数
	/// </summary>
	public ushort LoginBonusCount
	{
		get
		{
			return m_login_bonus_count;
		}
	}

	/// <summary>
	/// コレクションボーナス御霊数
	/// </summary>
	public ushort CollectionsBonusNum
	{
		get
		{
			return m_collections_bonus_num;
		}
	}

	/// <summary>
	/// シリアルコード送信数
	/// </summary>
	public byte SerialCodeNum
	{
		get
		{
			return m_serial_code_num;
		}
	}

	/// <summary>
	/// 他端末連動コード件数
	/// </summary>
	public ushort SerialLinkNum
	{
		get
		{
			return m_serial_link_num;
		}
	}

	/// <summary>
	/// 初回領地報酬で取得した勾玉
	/// </summary>
	public uint AreaClearHougyoku
	{
		get
		{
			return m_area_clear_hougyoku;
		}
	}

	/// <summary>
	/// 招待ボーナス
	/// </summary>
	public uint InviteHougyoku
	{
		get
		{
			return m_invite_hougyoku;
		}
	}

	/// <summary>
	/// リーダー御霊成長許可
	/// </summary>
	public bool IncreaseF
	{
		get
		{
			return m_increase_f;
		}
	}

	/// <summary>
	/// 自動ロット集めをする
	/// </summary>
	public bool LotCollectionF
	{
		get
		{
			return m_lot_collection_f;
		}
	}

	/// <summary>
	/// ゲリラミッションの種類
	/// </summary>
	public byte GuerrillaType
	{
		get
		{
			return m_guerrilla_type;
		}
	}

	/// <summary>
	/// アセットバンドルバージョン
	/// </summary>
	public uint AssetVersion
	{
		get
		{
			return m_asset_version;
		}
	}

	/// <summary>
	/// チュートリアル上で、戦闘を終わらせても良い状態かどうか
	/// True：戦闘が始まり、文学ボーナスによる攻撃が終わるまで
	/// </summary>
	public bool BattleF
	{
		get
		{
			return m_battle_f;
		}
	}

	/// <summary>
	/// チュートリアル上で修行を終わらせても良い状態かどうか
	/// True：修行が始まったら
	/// </summary>
	public bool TrainingF
	{
		get
		{
			return m_training_f;
		}
	}

	/// <summary>
	/// 運営からのお知らせを日付に関係なく、表示するかどうか
	/// </summary>
	public bool ServiceF
	{
		get
		{
			return m_service_f;
		}
	}

	//***********************************************************
	// メソッド
	//***********************************************************

	/// <summary>
	/// クイズ総回数
	/// </summary>
	/// <param name="_category">クイズ分類</param>
	/// <returns>総回数</returns>
	public uint QuizTotalCount( QuizCategory _category )
	{
		// The cast to int lets negative enum values be caught too. Any category outside 0 to 7
		// yields 0 instead of an exception.
		if( (int)_category < 0 ||
			8 <= (int)_category )
		{
			return (uint)0;
		}

		return m_quiz_total_count[(int)_category];
	}

	/// <summary>
	/// クイズ累計正解数
	/// </summary>
	/// <param name="_category">クイズ分類</param>
	/// <returns>累計正解数</returns>
	public uint QuizCorrectCount( QuizCategory _category )
	{
		// The same 0 to 7 guard as QuizTotalCount, yielding 0 for an out-of-range category.
		if( (int)_category < 0 ||
			8 <= (int)_category )
		{
			return (uint)0;
		}

		return m_quiz_correct_count[(int)_category];
	}

	/// <summary>
	/// 過去の日間報酬の神事ID
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合った神事ID</returns>
	public ushort RewardDailyCompetitionID( int _index )
	{
		// Bounded by m_reward_daily_num rather than the list's Count. A negative index or one at
		// or past the count gives 0.
		if( _index < 0 ||
			(int)m_reward_daily_num <= _index )
		{
			return (ushort)0;
		}

		return m_reward_daily[_index].m_competition_id;
	}

	/// <summary>
	/// 過去の日間報酬の日付
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合った日付</returns>
	public DateTime RewardDailyDays( int _index )
	{
		if( _index < 0 ||
			(int)m_reward_daily_num <= _index )
		{
			// An out-of-range index yields the current time, not a sentinel, so callers cannot
			// tell a miss from a real date by value alone.
			return DateTime.Now;
		}

		return m_reward_daily[_index].m_days;
	}

	/// <summary>
	/// 過去の日間報酬の順位
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合った順位</returns>
	public uint RewardDailyOrder( int _index )
	{
		// An index at or past m_reward_daily_num, or a negative one, gives order 0.
		if( _index < 0 ||
			(int)m_reward_daily_num <= _index )
		{
			return (uint)0;
		}

		return m_reward_daily[_index].m_order;
	}

	/// <summary>
	/// ログインボーナスIDリストの数値
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合ったID</returns>
	public ushort LoginBonusID( int _index )
	{
		// Valid indices run from 0 to m_login_bonus_num minus 1. For example, with a count of 3,
		// index 3 returns 0.
		if( _index < 0 ||
			(int)m_login_bonus_num <= _index )
		{
			return (ushort)0;
		}

		return m_login_bonus_id[_index];
	}

	/// <summary>
	/// コレクションボーナスの御霊IDリスト
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合ったID</returns>
	public ushort CollectionsBonusID( int _index )
	{
		// Bounded by m_collections_bonus_num, with 0 returned for a miss.
		if( _index < 0 ||
			(int)m_collections_bonus_num <= _index )
		{
			return (ushort)0;
		}

		return m_collections_bonus_id[_index];
	}

	/// <summary>
	/// シリアルコードリストの数値
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合ったコード</returns>
	public string SerialCode( int _index )
	{
		// Shares m_serial_code_num with SerialTime, and an empty string is returned for a miss.
		if( _index < 0 ||
			(int)m_serial_code_num <= _index )
		{
			return string.Empty;
		}

		return m_serial_code[_index];
	}

	/// <summary>
	/// シリアルコードリストの限界時刻
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合った限界時刻</returns>
	public DateTime SerialTime( int _index )
	{
		if( _index < 0 ||
			(int)m_serial_code_num <= _index )
		{
			// As with RewardDailyDays, a miss returns the current time.
			return DateTime.Now;
		}

		return m_serial_time[_index];
	}

	/// <summary>
	/// 他端末連動コードリストのID
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合ったID</returns>
	public ushort SerialInfoID( int _index )
	{
		// Bounded by m_serial_link_num, shared with SerialLinkCode. A miss gives 0.
		if( _index < 0 ||
			(int)m_serial_link_num <= _index )
		{
			return (ushort)0;
		}

		return m_serial_info_id[_index];
	}

	/// <summary>
	/// 他端末連動コードリストのコード
	/// </summary>
	/// <param name="_index">数値</param>
	/// <returns>数値に合ったコード</returns>
	public string SerialLinkCode( int _index )
	{
		if( _index < 0 ||
			(int)m_serial_link_num <= _index )
		{
			return string.Empty;
		}

		return m_serial_link_code[_index];
	}

	/// <summary>
	/// ログイン情報から数値を代入する
	/// </summary>
	/// <param name="_param">ログインから受け取った値</param>
	public void SetData( S_RECV_LOGIN_DATA _param )
	{
		// The login response refreshes only the tutorial flags, the asset version, the notice flag
		// and the charge total. Everything else keeps whatever earlier responses stored.
		if( _param != null )
		{
			// Server flags arrive as numbers, and any value above zero counts as true.
			m_battle_f = ( _param.m_battle_f > 0 ? true : false );
			m_training_f = ( _param.m_training_f > 0 ? true : false );
			m_asset_version = _param.m_asset_version;
			m_service_f = ( _param.m_service_f > 0 ? true : false );
			m_hougyoku_charges = _param.m_hougyoku_charges;
		}
	}

	/// <summary>
	/// プレイヤーデータ作成情報から数値を代入する
	/// </summary>
	/// <param name="_param">プレイヤーデータ作成から受け取った値</param>
	public void SetData( S_RECV_CREATE_PLAYER_DATA _param )
	{
		if( _param != null )
		{
			// The create-player response fills the core profile and leader data, but it leaves the
			// help counters, message and present counts, the tutorial counter and every list as
			// they were.
			m_player.m_player_id = _param.m_player_id;
			m_player.m_player_name = _param.m_player_name;
			m_playpoint_limit = _param.m_playpoint_limit;
			// Converts the server's remaining seconds into an absolute realtime deadline, the form
			// GetPlaypoint expects.
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_haku = _param.m_haku;
			m_hougyoku = _param.m_hougyoku;
			m_player.m_player_level = _param.m_player_level;
			m_player.m_mitama.m_mitama_id = _param.m_leader_mitama_id;
			m_player.m_mitama.m_level = _param.m_leader_level;
			m_player.m_mitama.m_awake_count = _param.m_leader_awake_count;
			m_player.m_mitama.m_stamina = _param.m_leader_stamina;
			m_player.m_mitama.m_attack = _param.m_leader_attack;
			m_player.m_mitama.m_stamina_plus = _param.m_leader_stamina_plus;
			m_player.m_mitama.m_attack_plus = _param.m_leader_attack_plus;
			m_player.m_mitama.m_cost_minus = _param.m_leader_cost_minus;
			m_experience = _param.m_player_experience;
			m_training_rank = _param.m_training_rank;
			m_training_point = _param.m_training_point;
			m_friendship = _param.m_friendship;
			m_mitama_limit = _param.m_mitama_limit;
			m_cost_limit = _param.m_cost_limit;
			m_friend_limit = _param.m_friend_limit;
			// ParseExact throws a FormatException when the string does not match this pattern
			// exactly. Fields assigned above would already hold new values, and those below would
			// not.
			m_birth_date = DateTime.ParseExact( _param.m_birth_date, "yyyy-MM-dd HH:mm:ss", null );
			m_last_used_deck_id = _param.m_last_used_deck_id;
			m_secret_code = _param.m_secret_code;
			m_command_uid = _param.m_command_uid;
			m_cleared_job_id = _param.m_cleared_job_id;
			m_serial_code_f = ( _param.m_serial_code_f > 0 ? true : false );
			m_serial_code_kiwami_f = ( _param.m_serial_code_kiwami_f > 0 ? true : false );
			m_competition_id = _param.m_competition_id;
			m_increase_f = ( _param.m_increase_f > 0 ? true : false );
			m_lot_collection_f = ( _param.m_lot_collection_f > 0 ? true : false );
			m_guerrilla_type = _param.m_guerrilla_type;
			m_asset_version = _param.m_asset_version;
			m_friend_invite_f = ( _param.m_friend_invite_f > 0 ? true : false );
		}
	}

	/// <summary>
	/// プレイヤーデータから数値を代入する
	/// </summary>
	/// <param name="_param">プレイヤーデータから受け取った値</param>
	public void SetData( S_RECV_PLAYER_DATA _param )
	{
		if( _param != null )
		{
			// The fullest refresh. It covers the core profile, leader data, counters, flags and
			// the login bonus list.
			m_player.m_player_id = _param.m_player_id;
			m_player.m_player_name = _param.m_player_name;
			m_playpoint_limit = _param.m_playpoint_limit;
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_haku = _param.m_haku;
			m_hougyoku = _param.m_hougyoku;
			m_player.m_player_level = _param.m_player_level;
			m_player.m_mitama.m_mitama_id = _param.m_leader_mitama_id;
			m_player.m_mitama.m_level = _param.m_leader_level;
			m_player.m_mitama.m_awake_count = _param.m_leader_awake_count;
			m_player.m_mitama.m_stamina = _param.m_leader_stamina;
			m_player.m_mitama.m_attack = _param.m_leader_attack;
			m_player.m_mitama.m_stamina_plus = _param.m_leader_stamina_plus;
			m_player.m_mitama.m_attack_plus = _param.m_leader_attack_plus;
			m_player.m_mitama.m_cost_minus = _param.m_leader_cost_minus;
			m_experience = _param.m_player_experience;
			m_training_rank = _param.m_training_rank;
			m_training_point = _param.m_training_point;
			m_friendship = _param.m_friendship;
			m_mitama_limit = _param.m_mitama_limit;
			m_cost_limit = _param.m_cost_limit;
			m_friend_limit = _param.m_friend_limit;
			m_birth_date = DateTime.ParseExact( _param.m_birth_date, "yyyy-MM-dd HH:mm:ss", null );
			m_month_charges = _param.m_month_charges;
			m_last_used_deck_id = _param.m_last_used_deck_id;
			m_help_friend_num = _param.m_help_friend_num;
			m_help_other_num = _param.m_help_other_num;
			m_help_friendship = _param.m_help_friendship;
			m_tutorial_counter = _param.m_tutorial_counter;
			m_secret_code = _param.m_secret_code;
			m_command_uid = _param.m_command_uid;
			m_cleared_job_id = _param.m_cleared_job_id;
			m_presents_num = _param.m_presents_num;
			m_new_message_num = _param.m_new_message_num;
			m_new_friend_num = _param.m_new_friend_num;
			m_friend_request_num = _param.m_friend_request_num;
			m_serial_code_f = ( _param.m_serial_code_f > 0 ? true : false );
			m_serial_code_kiwami_f = ( _param.m_serial_code_kiwami_f > 0 ? true : false );
			m_login_bonus_num = _param.m_login_bonus_num;
			// Clearing before the loop keeps the list exactly m_login_bonus_num long, so
			// LoginBonusID's count check matches the list.
			m_login_bonus_id.Clear();
			// The response's ID collection must hold at least m_login_bonus_num entries, or
			// indexing it throws partway through the update.
			for( int i = 0; i < (int)m_login_bonus_num; i++ )
			{
				m_login_bonus_id.Add( _param.m_login_bonus_id[i] );
			}
			m_login_bonus_count = _param.m_login_bonus_count;
			m_competition_id = _param.m_competition_id;
			m_increase_f = ( _param.m_increase_f > 0 ? true : false );
			m_lot_collection_f = ( _param.m_lot_collection_f > 0 ? true : false );
			m_guerrilla_type = _param.m_guerrilla_type;
			m_asset_version = _param.m_asset_version;
			m_battle_f = ( _param.m_battle_f > 0 ? true : false );
			m_training_f = ( _param.m_training_f > 0 ? true : false );
			m_friend_invite_f = ( _param.m_friend_invite_f > 0 ? true : false );
		}
	}

	/// <summary>
	/// 詳細プレイヤーデータから数値を代入する
	/// </summary>
	/// <param name="_param">詳細プレイヤーデータから受け取った値</param>
	public void SetData( S_RECV_PLAYER_DETAIL_DATA _param )
	{
		if( _param != null )
		{
			// The detail response updates the profile, the leader and the quiz statistics only. It
			// does not touch currency, limits or timers.
			m_player.m_player_id = _param.m_player_id;
			m_player.m_player_name = _param.m_player_name;
			m_player.m_player_level = _param.m_player_level;
			m_player.m_mitama.m_mitama_id = _param.m_leader_mitama_id;
			m_player.m_mitama.m_level = _param.m_leader_level;
			m_player.m_mitama.m_awake_count = _param.m_leader_awake_count;
			m_player.m_mitama.m_stamina = _param.m_leader_stamina;
			m_player.m_mitama.m_attack = _param.m_leader_attack;
			m_player.m_mitama.m_stamina_plus = _param.m_leader_stamina_plus;
			m_player.m_mitama.m_attack_plus = _param.m_leader_attack_plus;
			m_player.m_mitama.m_cost_minus = _param.m_leader_cost_minus;
			m_experience = _param.m_player_experience;
			for( int i = 0; i < 7; i++ )
			{
				m_quiz_total_count[i] = _param.m_quiz_total_count[i];
				m_quiz_correct_count[i] = _param.m_quiz_correct_count[i];
			}
		}
	}

	/// <summary>
	/// 課金状態確認データから数値を代入する
	/// </summary>
	/// <param name="_param">課金状態確認データから受け取った値</param>
	public void SetData( S_RECV_CHARGE_STATUS_DATA _param )
	{
		if( _param != null )
		{
			// Both the free balance and the charge total come from this response. The total stone
			// balance m_hougyoku is left alone.
			m_hougyoku_free = _param.m_hougyoku_free;
			m_hougyoku_charges = _param.m_hougyoku_charges;
		}
	}

	/// <summary>
	/// アカウント情報から数値を代入する
	/// </summary>
	/// <param name="_param">アカウント情報から受け取った値</param>
	public void SetData( S_RECV_ACCOUNT_DATA _param )
	{
		if( _param != null )
		{
			m_secret_code = _param.m_secret_code;
		}
	}

	/// <summary>
	/// 御霊売却データから数値を代入する
	/// </summary>
	/// <param name="_param">御霊売却データから受け取った値</param>
	public void SetData( S_RECV_SALE_MITAMA_DATA _param )
	{
		if( _param != null )
		{
			m_haku = _param.m_haku;
		}
	}

	/// <summary>
	/// 御霊獲得データから数値を代入する
	/// </summary>
	/// <param name="_param">御霊獲得データから受け取った値</param>
	public void SetData( S_RECV_MITAMA_GET_DATA _param )
	{
		if( _param != null )
		{
			m_presents_num = _param.m_presents_num;
			// The count is stored first so the loop below copies exactly that many IDs after
			// clearing the old list.
			m_collections_bonus_num = _param.m_collections_bonus_num;
			m_collections_bonus_id.Clear();
			for( int i = 0; i < (int)m_collections_bonus_num; i++ )
			{
				m_collections_bonus_id.Add( _param.m_collections_bonus_id[i] );
			}
		}
	}

	/// <summary>
	/// コラボ勧誘データから数値を代入する
	/// </summary>
	/// <param name="_param">コラボ勧誘データから受け取った値</param>
	public void SetData( S_RECV_COLLABO_DATA _param )
	{
		if( _param != null )
		{
			// The response's after-value replaces the balance outright, with no subtraction done
			// here.
			m_haku = _param.m_after_haku;
			m_tutorial_counter = _param.m_tutorial_counter;
		}
	}

	/// <summary>
	/// 進化データから数値を代入する
	/// </summary>
	/// <param name="_param">進化データから受け取った値</param>
	public void SetData( S_RECV_EVOLUTION_DATA _param )
	{
		if( _param != null )
		{
			m_haku = _param.m_after_haku;
		}
	}

	/// <summary>
	/// 無料ロット集めから数値を代入する
	/// </summary>
	/// <param name="_param">無料ロット集めから受け取った値</param>
	public void SetData( S_RECV_FREE_LOT_DATA _param )
	{
		if( _param != null )
		{
			// Free lots change friendship points and the command UID but not the stone balance.
			m_friendship = _param.m_friendship;
			m_command_uid = _param.m_command_uid;
		}
	}

	/// <summary>
	/// 課金ロット集めから数値を代入する
	/// </summary>
	/// <param name="_param">課金ロット集めから受け取った値</param>
	public void SetData( S_RECV_CHARGE_LOT_DATA _param )
	{
		if( _param != null )
		{
			// The charged, united, event and ticket lot responses all overwrite the stone balance,
			// command UID and present count. The charged one also updates the tutorial counter.
			m_hougyoku = _param.m_hougyoku;
			m_tutorial_counter = _param.m_tutorial_counter;
			m_command_uid = _param.m_command_uid;
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// 無料・課金ロット集めから数値を代入する
	/// </summary>
	/// <param name="_param">無料・課金ロット集めから受け取った値</param>
	public void SetData( S_RECV_UNITE_LOT_DATA _param )
	{
		if( _param != null )
		{
			m_hougyoku = _param.m_hougyoku;
			m_command_uid = _param.m_command_uid;
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// 期間限定ロット集めから数値を代入する
	/// </summary>
	/// <param name="_param">期間限定ロット集めから受け取った値</param>
	public void SetData( S_RECV_EVENT_LOT_DATA _param )
	{
		if( _param != null )
		{
			m_hougyoku = _param.m_hougyoku;
			m_command_uid = _param.m_command_uid;
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// 課金準備から数値を代入する
	/// </summary>
	/// <param name="_param">課金準備から受け取った値</param>
	public void SetData( S_RECV_CHARGE_PREPARE_DATA _param )
	{
		if( _param != null )
		{
			// Age and the month's charges arrive before a purchase. The charge response later
			// replaces m_month_charges again.
			m_age = _param.m_age;
			m_month_charges = _param.m_month_charges;
		}
	}

	/// <summary>
	/// 課金データから数値を代入する
	/// </summary>
	/// <param name="_param">課金データから受け取った値</param>
	public void SetData( S_RECV_CHARGE_DATA _param )
	{
		if( _param != null )
		{
			m_hougyoku = _param.m_hougyoku;
			m_month_charges = _param.m_month_charges;
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// 相方申請受理から数値を代入する
	/// </summary>
	/// <param name="_param">相方申請受理から受け取った値</param>
	public void SetData( S_RECV_FRIEND_GAIN_DATA _param )
	{
		if( _param != null )
		{
			m_friend_num = _param.m_friend_num;
			m_new_friend_num = _param.m_new_friend_num;
		}
	}

	/// <summary>
	/// 相方関係解消から数値を代入する
	/// </summary>
	/// <param name="_param">相方関係解消から受け取った値</param>
	public void SetData( S_RECV_FRIEND_REMOVE_DATA _param )
	{
		if( _param != null )
		{
			m_friend_num = _param.m_friend_num;
			m_new_friend_num = _param.m_new_friend_num;
		}
	}

	/// <summary>
	/// 相方申請承認から数値を代入する
	/// </summary>
	/// <param name="_param">相方申請承認から受け取った値</param>
	public void SetData( S_RECV_FRIEND_APPROVAL_DATA _param )
	{
		if( _param != null )
		{
			// The current friend count comes from m_now_friend_num, while the response's
			// m_friend_num becomes the pending request count.
			m_friend_num = _param.m_now_friend_num;
			m_friend_request_num = _param.m_friend_num;
		}
	}

	/// <summary>
	/// 相方申請許可から数値を代入する
	/// </summary>
	/// <param name="_param">相方申請許可から受け取った値</param>
	public void SetData( S_RECV_FRIEND_PERMIT_DATA _param )
	{
		if( _param != null )
		{
			m_friend_num = _param.m_now_friend_num;
			m_friend_request_num = _param.m_friend_num;
		}
	}

	/// <summary>
	/// 相方申請却下から数値を代入する
	/// </summary>
	/// <param name="_param">相方申請却下から受け取った値</param>
	public void SetData( S_RECV_FRIEND_REFUSE_DATA _param )
	{
		if( _param != null )
		{
			// A refusal only changes the pending request count. The friend count stays as it was.
			m_friend_request_num = _param.m_friend_num;
		}
	}

	/// <summary>
	/// 贈り物獲得から数値を代入する
	/// </summary>
	/// <param name="_param">贈り物獲得から受け取った値</param>
	public void SetData( S_RECV_PRESENTS_GAIN_DATA _param )
	{
		if( _param != null )
		{
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// 贈り物受取から数値を代入する
	/// </summary>
	/// <param name="_param">贈り物受取から受け取った値</param>
	public void SetData( S_RECV_PRESENTS_RECEIVE_DATA _param )
	{
		if( _param != null )
		{
			// The three present-receipt responses write the same four fields, each replacing the
			// stored value with the server's total.
			m_haku = _param.m_haku;
			m_hougyoku = _param.m_hougyoku;
			m_friendship = _param.m_friendship;
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// お守り受取から数値を代入する
	/// </summary>
	/// <param name="_param">お守り受取から受け取った値</param>
	public void SetData( S_RECV_PRESENTS_RECEIVE_PARTS_DATA _param )
	{
		if( _param != null )
		{
			m_haku = _param.m_haku;
			m_hougyoku = _param.m_hougyoku;
			m_friendship = _param.m_friendship;
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// 贈り物一括受取から数値を代入する
	/// </summary>
	/// <param name="_param">贈り物一括受取から受け取った値</param>
	public void SetData( S_RECV_PRESENTS_RECEIVE_ALL_DATA _param )
	{
		if( _param != null )
		{
			m_haku = _param.m_haku;
			m_hougyoku = _param.m_hougyoku;
			m_friendship = _param.m_friendship;
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// メッセージ獲得から数値を代入する
	/// </summary>
	/// <param name="_param">メッセージ獲得から受け取った値</param>
	public void SetData( S_RECV_MESSAGE_GAIN_DATA _param )
	{
		if( _param != null )
		{
			m_new_message_num = _param.m_new_message_num;
		}
	}

	/// <summary>
	/// メッセージ削除から数値を代入する
	/// </summary>
	/// <param name="_param">メッセージ削除から受け取った値</param>
	public void SetData( S_RECV_MESSAGE_REMOVE_DATA _param )
	{
		if( _param != null )
		{
			m_new_message_num = _param.m_new_message_num;
		}
	}

	/// <summary>
	/// メッセージ一括削除から数値を代入する
	/// </summary>
	/// <param name="_param">メッセージ一括削除から受け取った値</param>
	public void SetData( S_RECV_MESSAGE_REMOVE_ALL_DATA _param )
	{
		if( _param != null )
		{
			m_new_message_num = _param.m_new_message_num;
		}
	}

	/// <summary>
	/// 式神駆動から数値を代入する
	/// </summary>
	/// <param name="_param">式神駆動から受け取った値</param>
	public void SetData( S_RECV_JOB_COMMAND_DATA _param )
	{
		if( _param != null )
		{
			// The job-command response is a broad refresh. It covers the AP deadline, help stats,
			// rewards, login bonuses, flags and the territory banner.
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_friendship = _param.m_friendship;
			m_help_friend_num = _param.m_help_friend_num;
			m_help_other_num = _param.m_help_other_num;
			m_help_friendship = _param.m_help_friendship;
			m_command_uid = _param.m_command_uid;
			// The stored count must be written before the rebuild, since it is both the loop bound
			// and the later accessor bound.
			m_reward_daily_num = _param.m_reward_daily_num;
			m_reward_daily.Clear();
			for( int i = 0; i < (int)m_reward_daily_num; i++ )
			{
				// Takes element i from three parallel response arrays. Those arrays must each hold
				// at least m_reward_daily_num entries.
				m_reward_daily.Add( new SRewardDaily( _param.m_reward_daily_competition_id[i], _param.m_reward_daily_days[i], _param.m_reward_daily_order[i] ) );
			}
			m_reward_total_competition_id = _param.m_reward_total_competition_id;
			m_reward_total_order = _param.m_reward_total_order;
			m_presents_num = _param.m_presents_num;
			m_friend_request_num = _param.m_friend_request_num;
			m_login_bonus_num = _param.m_login_bonus_num;
			m_login_bonus_id.Clear();
			for( int i = 0; i < (int)m_login_bonus_num; i++ )
			{
				m_login_bonus_id.Add( _param.m_login_bonus_id[i] );
			}
			m_login_bonus_count = _param.m_login_bonus_count;
			m_competition_id = _param.m_competition_id;
			m_increase_f = ( _param.m_increase_f > 0 ? true : false );
			m_lot_collection_f = ( _param.m_lot_collection_f > 0 ? true : false );
			m_guerrilla_type = _param.m_guerrilla_type;
			m_asset_version = _param.m_asset_version;
			// The banner fields are refreshed only here, so TerritoryBanner properties reflect the
			// last job-command response.
			m_territory_banner_id = _param.m_territory_banner_id;
			m_territory_banner_type = _param.m_territory_banner_type;
			m_territory_banner_param = _param.m_territory_banner_param;
			m_territory_banner_url = _param.m_territory_banner_url;
		}
	}

	/// <summary>
	/// 特別な式神駆動から数値を代入する
	/// </summary>
	/// <param name="_param">特別な式神駆動から受け取った値</param>
	public void SetData( S_RECV_SPECIAL_COMMAND_DATA _param )
	{
		if( _param != null )
		{
			m_friend_request_num = _param.m_friend_request_num;
		}
	}

	/// <summary>
	/// 領地取得から数値を代入する
	/// </summary>
	/// <param name="_param">領地取得から受け取った値</param>
	public void SetData( S_RECV_TERRITORY_DATA _param )
	{
		if( _param != null )
		{
			m_friend_request_num = _param.m_friend_request_num;
		}
	}

	/// <summary>
	/// 修行から数値を代入する
	/// </summary>
	/// <param name="_param">修行から受け取った値</param>
	public void SetData( S_RECV_JOB_DATA _param )
	{
		if( _param != null )
		{
			// The job, special job, event job, recovery, start-training and branch-job responses
			// all reset just the AP deadline and the stone balance.
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_hougyoku = _param.m_hougyoku;
		}
	}

	/// <summary>
	/// 限界穴使命から数値を代入する
	/// </summary>
	/// <param name="_param">限界穴使命から受け取った値</param>
	public void SetData( S_RECV_SPECIAL_JOB_DATA _param )
	{
		if( _param != null )
		{
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_hougyoku = _param.m_hougyoku;
		}
	}

	/// <summary>
	/// 期間限定使命から数値を代入する
	/// </summary>
	/// <param name="_param">期間限定使命から受け取った値</param>
	public void SetData( S_RECV_EVENT_JOB_DATA _param )
	{
		if( _param != null )
		{
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_hougyoku = _param.m_hougyoku;
		}
	}

	/// <summary>
	/// チュートリアル完了から数値を代入する
	/// </summary>
	/// <param name="_param">チュートリアル完了から受け取った値</param>
	public void SetData( S_RECV_TUTORIAL_DATA _param )
	{
		if( _param != null )
		{
			m_tutorial_counter = _param.m_tutorial_counter;
		}
	}

	/// <summary>
	/// 戦闘終了から数値を代入する
	/// </summary>
	/// <param name="_param">戦闘終了から受け取った値</param>
	public void SetData( S_RECV_END_BATTLE_DATA _param )
	{
		if( _param != null )
		{
			// Uses the post-battle values the server reports for limits, level, experience and
			// currency, replacing the stored ones rather than adding gains.
			m_playpoint_limit = _param.m_playpoint_limit_after;
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_haku = _param.m_haku_after;
			m_hougyoku = _param.m_hougyoku;
			m_friendship = _param.m_friendship;
			m_last_used_deck_id = _param.m_last_used_deck_id;
			m_player.m_player_level = _param.m_level_after;
			m_experience = _param.m_experience_after;
			m_cost_limit = _param.m_cost_limit_after;
			m_friend_limit = _param.m_friend_limit_after;
			m_tutorial_counter = _param.m_tutorial_counter;
			m_cleared_job_id = _param.m_cleared_job_id;
			m_presents_num = _param.m_presents_num;
			m_area_clear_hougyoku = _param.m_area_clear_hougyoku;
			// Cleared locally instead of taken from the response, so after any battle result the
			// battle tutorial gate reads false until login or player data sets it again.
			m_battle_f = false;
		}
	}

	/// <summary>
	/// 祭事場招待情報から数値を代入する
	/// </summary>
	/// <param name="_param">祭事場招待情報から受け取った値</param>
	public void SetData( S_RECV_INVITE_INFO_DATA _param )
	{
		if( _param != null )
		{
			// Only this response writes the player's own invite code and count. The property
			// defaults stay empty and zero until it arrives.
			m_invite_code = _param.m_invite_code;
			m_invite_count = _param.m_invite_count;
			m_invite_f = ( _param.m_invite_f > 0 ? true : false );
		}
	}

	/// <summary>
	/// 祭事場招待入力から数値を代入する
	/// </summary>
	/// <param name="_param">祭事場招待入力から受け取った値</param>
	public void SetData( S_RECV_INVITE_DATA _param )
	{
		if( _param != null )
		{
			// Records the bonus stones and the inviter's name from entering an invite code, and
			// refreshes the present count.
			m_invite_hougyoku = _param.m_invite_hougyoku;
			m_presents_num = _param.m_presents_num;
			m_invite_username = _param.m_invite_username;
		}
	}

	/// <summary>
	/// シリアルコード入力情報から数値を代入する
	/// </summary>
	/// <param name="_param">シリアルコード入力情報から受け取った値</param>
	public void SetData( S_RECV_SERIAL_DATA _param )
	{
		if( _param != null )
		{
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// 玄上シリアルコード入力情報から数値を代入する
	/// </summary>
	/// <param name="_param">玄上シリアルコード入力情報から受け取った値</param>
	public void SetData( S_RECV_SERIAL_KIWAMI_DATA _param )
	{
		if( _param != null )
		{
			// Both serial lists are cleared and refilled together under one count, so index i
			// always pairs a code with its deadline.
			m_serial_code_num = _param.m_serial_code_num;
			m_serial_code.Clear();
			m_serial_time.Clear();
			for( int i = 0; i < (int)m_serial_code_num; i++ )
			{
				m_serial_code.Add( _param.m_serial_code[i] );
				// Each deadline string must match the same pattern as the birth date, or
				// ParseExact throws and leaves the lists partly filled.
				DateTime tReturnTime = DateTime.ParseExact( _param.m_serial_time[i], "yyyy-MM-dd HH:mm:ss", null );
				m_serial_time.Add( tReturnTime );
			}
		}
	}

	/// <summary>
	/// 体力回復から数値を代入する
	/// </summary>
	/// <param name="_param">体力回復から受け取った値</param>
	public void SetData( S_RECV_RECOVERY_DATA _param )
	{
		if( _param != null )
		{
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_hougyoku = _param.m_hougyoku;
		}
	}

	/// <summary>
	/// コンティニューから数値を代入する
	/// </summary>
	/// <param name="_param">コンティニューから受け取った値</param>
	public void SetData( S_RECV_CONTINUE_DATA _param )
	{
		if( _param != null )
		{
			m_hougyoku = _param.m_hougyoku;
			m_command_uid = _param.m_command_uid;
		}
	}

	/// <summary>
	/// 御霊所持限界拡張から数値を代入する
	/// </summary>
	/// <param name="_param">御霊所持限界拡張から受け取った値</param>
	public void SetData( S_RECV_MITAMA_LIMIT_DATA _param )
	{
		if( _param != null )
		{
			m_hougyoku = _param.m_hougyoku;
			m_mitama_limit = _param.m_mitama_limit;
			m_command_uid = _param.m_command_uid;
		}
	}

	/// <summary>
	/// 絆相方設定上限拡張から数値を代入する
	/// </summary>
	/// <param name="_param">絆相方設定上限拡張から受け取った値</param>
	public void SetData( S_RECV_FRIEND_LIMIT_DATA _param )
	{
		if( _param != null )
		{
			m_hougyoku = _param.m_hougyoku;
			m_friend_limit = _param.m_friend_limit;
			m_command_uid = _param.m_command_uid;
		}
	}

	/// <summary>
	/// 祭事場から数値を代入する
	/// </summary>
	/// <param name="_param">祭事場から受け取った値</param>
	public void SetData( S_RECV_TRAINING_DATA _param )
	{
		if( _param != null )
		{
			// Both timers are converted to absolute realtime deadlines. For example, at 50.2 s a
			// daily refresh 3600 s away becomes 3650.
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_ranking_history_f = ( _param.m_ranking_history_f > 0 ? true : false );
			m_compe_point_daily = _param.m_compe_point_daily;
			m_compe_order_daily = _param.m_compe_order_daily;
			m_compe_point_total = _param.m_compe_point_total;
			m_compe_order_total = _param.m_compe_order_total;
			// Stored in the same absolute form as m_playpoint_time, so CompeTimeDaily minus the
			// current truncated realtime gives the seconds left.
			m_compe_time_daily = (uint)Time.realtimeSinceStartup + _param.m_compe_time_daily;
		}
	}

	/// <summary>
	/// 神事駆動から数値を代入する
	/// </summary>
	/// <param name="_param">神事駆動から受け取った値</param>
	public void SetData( S_RECV_START_TRAINING_DATA _param )
	{
		if( _param != null )
		{
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_hougyoku = _param.m_hougyoku;
		}
	}

	/// <summary>
	/// 神事終了から数値を代入する
	/// </summary>
	/// <param name="_param">神事終了から受け取った値</param>
	public void SetData( S_RECV_END_TRAINING_DATA _param )
	{
		if( _param != null )
		{
			// The end-of-training counterpart to the end-battle update, which also carries
			// post-run training rank, points and competition standings.
			m_playpoint_limit = _param.m_playpoint_limit_after;
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_haku = _param.m_haku_after;
			m_hougyoku = _param.m_hougyoku;
			m_last_used_deck_id = _param.m_last_used_deck_id;
			m_player.m_player_level = _param.m_level_after;
			m_experience = _param.m_experience_after;
			m_training_rank = _param.m_training_rank_after;
			m_training_point = _param.m_training_point_after;
			m_cost_limit = _param.m_cost_limit_after;
			m_friend_limit = _param.m_friend_limit_after;
			m_compe_point_daily = _param.m_compe_point_daily_after;
			m_compe_order_daily = _param.m_compe_order_daily_after;
			m_compe_point_total = _param.m_compe_point_total_after;
			m_compe_order_total = _param.m_compe_order_total_after;
			m_compe_time_daily = (uint)Time.realtimeSinceStartup + _param.m_compe_time_daily;
			m_presents_num = _param.m_presents_num;
			m_competition_id = _param.m_competition_id;
			// Cleared locally, just as m_battle_f is after a battle.
			m_training_f = false;
		}
	}

	/// <summary>
	/// 道中
	/// </summary>
	/// <param name="_param">道中</param>
	public void SetData( S_RECV_BRANCH_JOB_DATA _param )
	{
		if( _param != null )
		{
			m_playpoint_time = (uint)Time.realtimeSinceStartup + _param.m_playpoint_time;
			m_hougyoku = _param.m_hougyoku;
		}
	}

	/// <summary>
	/// 御霊降臨
	/// </summary>
	/// <param name="_param">御霊降臨</param>
	public void SetData( S_RECV_TICKET_LOT_DATA _param )
	{
		if( _param != null )
		{
			m_hougyoku = _param.m_hougyoku;
			m_command_uid = _param.m_command_uid;
			m_presents_num = _param.m_presents_num;
		}
	}

	/// <summary>
	/// 端末移行時の確認データから数値を代入する
	/// </summary>
	/// <param name="_param">端末移行時の確認データから受け取った値</param>
	public void SetData( S_RECV_SERIAL_LINK_DATA _param )
	{
		if( _param != null )
		{
			// The count is set first, then both parallel lists are rebuilt to that length from
			// matching response indices.
			m_serial_link_num = _param.m_serial_link_num;
			m_serial_info_id.Clear();
			m_serial_link_code.Clear();
			for( int i = 0; i < (int)m_serial_link_num; i++ )
			{
				m_serial_info_id.Add( _param.m_serial_info_id[i] );
				m_serial_link_code.Add( _param.m_serial_link_code[i] );
			}
		}
	}

	/// <summary>
	/// プレイヤーレベルから数値を代入する
	/// </summary>
	/// <param name="_param">プレイヤーレベルから受け取った値</param>
	public void SetData( S_RECV_DB_PLAYER_LEVEL_DATA _param )
	{
		if( _param != null )
		{
			// These five values move together on a level change, so they come from one response.
			m_player.m_player_level = _param.m_player_level;
			m_experience = _param.m_player_experience;
			m_playpoint_limit = _param.m_playpoint_limit;
			m_cost_limit = _param.m_cost_limit;
			m_friend_limit = _param.m_friend_limit;
		}
	}

	/// <summary>
	/// プレイヤー栄養素から数値を代入する
	/// </summary>
	/// <param name="_param">プレイヤー栄養素から受け取った値</param>
	public void SetData( S_RECV_DB_PLAYER_HAKU_DATA _param )
	{
		if( _param != null )
		{
			m_haku = _param.m_haku;
		}
	}

	/// <summary>
	/// プレイヤー勾玉から数値を代入する
	/// </summary>
	/// <param name="_param">プレイヤー勾玉から受け取った値</param>
	public void SetData( S_RECV_DB_PLAYER_HOUGYOKU_DATA _param )
	{
		if( _param != null )
		{
			m_hougyoku = _param.m_hougyoku;
		}
	}

	/// <summary>
	/// プレイヤー絆ポイントから数値を代入する
	/// </summary>
	/// <param name="_param">プレイヤー絆ポイントから受け取った値</param>
	public void SetData( S_RECV_DB_PLAYER_FRIENDSHIP_DATA _param )
	{
		if( _param != null )
		{
			m_friendship = _param.m_friendship;
		}
	}

	/// <summary>
	/// 使命解放から数値を代入する
	/// </summary>
	/// <param name="_param">使命解放から受け取った値</param>
	public void SetData( S_RECV_DB_JOB_OPEN_DATA _param )
	{
		if( _param != null )
		{
			// Updates help stats, the tutorial counter, presents and the login bonus list when a
			// job opens.
			m_friendship = _param.m_friendship;
			m_help_friend_num = _param.m_help_friend_num;
			m_help_other_num = _param.m_help_other_num;
			m_help_friendship = _param.m_help_friendship;
			m_tutorial_counter = _param.m_tutorial_counter;
			m_presents_num = _param.m_presents_num;
			m_login_bonus_num = _param.m_login_bonus_num;
			m_login_bonus_id.Clear();
			for( int i = 0; i < (int)m_login_bonus_num; i++ )
			{
				m_login_bonus_id.Add( _param.m_login_bonus_id[i] );
			}
			m_login_bonus_count = _param.m_login_bonus_count;
		}
	}

	/// <summary>
	/// 神事勝利から数値を代入する
	/// </summary>
	/// <param name="_param">神事勝利から受け取った値</param>
	public void SetData( S_RECV_DB_TRAINING_OPEN_DATA _param )
	{
		if( _param != null )
		{
			// Records the training rank and points after a training victory, replacing the stored
			// values.
			m_training_rank = _param.m_training_rank;
			m_training_point = _param.m_training_point;
		}
	}

	/// <summary>
	/// 次のレベルまでに必要な 経験値を取得する
	/// </summary>
	/// <returns>必要経験値</returns>
	public uint GetNextLevelExperience()
	{
		// At level 998 or higher no further threshold is looked up, and the result is 0.
		if( 998 <= (int)m_player.m_player_level )
		{
			return (uint)0;
		}

		// The table entry for the next level is read as the cumulative experience needed to reach
		// it.
		uint nextExperience = DataManager.GetLevelUser( m_player.m_player_level + 1 ).Experience;
		// For example, with a threshold of 1200 and 1000 stored, the result is 200. If stored
		// experience already meets or passes the threshold, the code returns 0 instead of
		// underflowing the uint.
		if( m_experience <= nextExperience )
		{
			return (uint)nextExperience - m_experience;
		}
		
		return (uint)0;
	}

	/// <summary>
	/// 現在のレベルで 獲得している経験値を取得する
	/// </summary>
	/// <returns>経験値</returns>
	public uint GetExperience()
	{
		if( 998 <= (int)m_player.m_player_level )
		{
			return (uint)0;
		}

		// Looks up the current level's starting threshold so that progress within the level can be
		// measured from it.
		uint levelExperience = DataManager.GetLevelUser( m_player.m_player_level ).Experience;
		// For example, with a threshold of 900 and 1000 stored, the result is 100. Experience
		// below the threshold returns 0.
		if( levelExperience <= m_experience )
		{
			return (uint)m_experience - levelExperience;
		}
		
		return (uint)0;
	}

	/// <summary>
	/// 現在の行動ＡＰを取得する
	/// </summary>
	/// <returns>行動ＡＰ</returns>
	public int GetPlaypoint()
	{
		// 回復時刻を過ぎていれば満タン
		uint now = (uint)Time.realtimeSinceStartup;
		// Strict comparison: at exactly the deadline the code falls through, and a zero span below
		// also yields the full limit.
		if( m_playpoint_time < now )
		{
			return m_playpoint_limit;
		}
		
		// 回復までの残り時間から現在の行動ＡＰを求める
		AdjustParam adjust = DataManager.Instance.adjust_param;
		// The seconds still left until AP is full. Both values are cast to int so the subtraction
		// is signed.
		int recoverySpan = (int)m_playpoint_time - (int)now;
		int recoverySec = adjust.GetValue( E_PARAM.KOUDOURYOKU_KAIFUKU_TANI );
		// Rounds the remaining time up to whole recovery units and subtracts them from the limit.
		// For example, with a limit of 50, 300 s per point and 700 s left, (700 + 299) / 300 = 3
		// points are still missing, so 47 is returned.
		return (int)m_playpoint_limit - ( ( recoverySpan + recoverySec - 1 ) / recoverySec );
	}

	/// <summary>
	/// 体力を取得する
	/// </summary>
	/// <returns>現在の体力</returns>
	public uint GetStamina()
	{
		AdjustParam adjust = DataManager.Instance.adjust_param;
		// The adjust parameter gives the stamina added per growth point. For example, base 1000
		// with 5 growth points at 10 each gives 1050.
		uint addStamina = (uint)adjust.GetValue( E_PARAM.MITAMA_TAIRYOKU_PLUS_KISO );
		// Combines the base stat with growth points times the per-point amount, all in uint
		// arithmetic.
		return m_player.m_mitama.m_stamina + ( m_player.m_mitama.m_stamina_plus * addStamina );
	}

	/// <summary>
	/// 攻撃力を取得する
	/// </summary>
	/// <returns>現在の攻撃力</returns>
	public uint GetAttack()
	{
		AdjustParam adjust = DataManager.Instance.adjust_param;
		// The attack counterpart of GetStamina. For example, base 300 with 4 growth points at 5
		// each gives 320.
		uint addAttack = (uint)adjust.GetValue( E_PARAM.MITAMA__KOUGEKI_PLUS_KISO );
		return m_player.m_mitama.m_attack + ( m_player.m_mitama.m_attack_plus * addAttack );
	}

	/// <summary>
	/// スピードを取得する
	/// </summary>
	/// <returns>現在のスピード</returns>
	public ushort GetSpeed()
	{
		// Speed is not stored per player. It is looked up in the mitama table by the leader's ID,
		// and 0 is returned when the table is unavailable.
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
		if( mitamaData != null )
		{
			return mitamaData.GetSpeed( m_player.m_mitama.m_mitama_id );
		}

		return (ushort)0;
	}

	/// <summary>
	/// コストを取得する
	/// </summary>
	/// <returns>現在のコスト</returns>
	public byte GetCost()
	{
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
		if( mitamaData != null )
		{
			// Takes the table cost for the leader and subtracts the leader's cost reduction. For
			// example, a table cost of 12 with a reduction of 2 gives 10.
			return (byte)( mitamaData.GetCost( m_player.m_mitama.m_mitama_id ) - m_player.m_mitama.m_cost_minus );
		}

		return (byte)0;
	}

	/// <summary>
	/// ユーザー名をセットする
	/// </summary>
	/// <param name="_value">ユーザー名</param>
	public void SetPlayerName( string _value )
	{
		// Changes only the local copy of the name. The next response that carries a name, such as
		// player data or create-player, overwrites it.
		m_player.m_player_name = _value;
	}
}

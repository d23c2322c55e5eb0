/*
 * Holds the data for one battle or training run and hands it out through read-only properties and
 * index-checked getters. Five SetData overloads copy fields from the S_RECV_* structures into the
 * same private fields. The start and restart overloads fill the drop table, member slots and
 * helper. The end overloads fill rewards, before/after values and result lists. Each getter checks
 * its index against a fixed size or a count set by SetData and returns 0, false, an empty string
 * or a *_START enum value when out of range; some getters also combine stored values with
 * DataManager's adjust parameters or its mitama master table.
 */
using System;
using System.Collections.Generic;

// ************************************************************
// バトルデータクラス
// ************************************************************
public class VBattleData : VarBase
{
	// 修行クエストのバトル数
	public const int	BATTLE_TRAINING_NUM	= 20;
	// 通常クエストのバトル数
	public const int	BATTLE_NORMAL_NUM	= 10;
	// 1バトルのドロップ数
	public const int	DROP_NUM			= 2;
	// 所持隊数
	public const int	MEMBER_NUM			= 4;
	// 報酬数
	public const int	REWARD_NUM			= 16;
	// 追加報酬数
	public const int	REWARD_BONUS_NUM	= 3;

	// クエスト情報
	private byte		m_job_type;					// 職種
	/// <summary>
	/// Written by every SetData overload, so it always reflects the most recent data set, whether
	/// start or end.
	/// </summary>
	private ushort		m_job_id;					// クエストID
	/// <summary>
	/// The two training overloads set this to 0, not a received value.
	/// </summary>
	private ushort		m_branch_dispose_id;		// 分岐予兆クエストID

	// バトル報酬
	private uint		m_get_haku;
	/// <summary>
	/// Only the end-battle and end-training overloads write these; start and restart overloads
	/// leave the previous run's values in place.
	/// </summary>
	private uint		m_get_experience;
	private uint		m_get_experience_mitama;

	// メンバーのドロップデータ
	private byte[,]		m_battle_drop_type;
	/// <summary>
	/// All three drop tables are indexed [battle, slot] and sized BATTLE_TRAINING_NUM x DROP_NUM,
	/// so one allocation serves both quest kinds. Normal-quest overloads write only rows
	/// 0..BATTLE_NORMAL_NUM-1, and training writes all rows; rows a call does not write keep their
	/// earlier contents.
	/// </summary>
	private ushort[,]	m_battle_drop_param;
	private byte[,]		m_battle_drop_target;

	// メンバーの隊データ
	private S_MITAMA_DATA[]	m_member_mitama;

	// 戦闘終了後の報酬データ
	private byte	m_reward_num;				// 報酬数
	private byte	m_reward_times;				// 報酬連数
	/// <summary>
	/// These REWARD_NUM-slot arrays are allocated once in the constructor. The end-battle overload
	/// writes only the first m_reward_num entries, and the Reward* getters stop at that count, so
	/// older entries past it cannot be reached.
	/// </summary>
	private byte[]	m_reward_type;				// 報酬種類
	private uint[]	m_reward_param;				// 報酬パラメータ
	/// <summary>
	/// Allocated here rather than in the constructor; each element stays null until the end-battle
	/// overload writes it.
	/// </summary>
	private string[]m_reward_string = new string[REWARD_NUM];				// 報酬文字列
	private uint[]	m_reward_count;				// 報酬個数

	// エリアクリア報酬
	private byte			m_area_reward_type;			// 報酬種類
	/// <summary>
	/// Single area-clear reward, copied as a unit by the end-battle overload and exposed through
	/// the AreaReward* properties.
	/// </summary>
	private uint			m_area_reward_param;		// 報酬パラメータ
	private string			m_area_reward_string = string.Empty;		// 報酬文字列
	private uint			m_area_reward_count;		// 報酬個数

	// 追加報酬データ
	private byte			m_reward_bonus_area_type;	// 報酬種類(エリア)
	/// <summary>
	/// The area and quest bonus rewards are single values. The indexed bonus list below is gated by
	/// m_reward_bonus_num.
	/// </summary>
	private uint			m_reward_bonus_area_param;	// 報酬パラメータ(エリア)
	private string			m_reward_bonus_area_string	= string.Empty;	// 報酬文字列(エリア)
	private uint			m_reward_bonus_area_count;	// 報酬個数(エリア)
	private byte			m_reward_bonus_job_type;	// 報酬種類(クエスト)
	private uint			m_reward_bonus_job_param;	// 報酬パラメータ(クエスト)
	private string			m_reward_bonus_job_string	= string.Empty;	// 報酬文字列(クエスト)
	private uint			m_reward_bonus_job_count;	// 報酬個数(クエスト)
	/// <summary>
	/// Count that bounds RewardBonusType/Param/String/Count. Only the end-battle overload sets it;
	/// the constructor starts it at 0.
	/// </summary>
	private byte            m_reward_bonus_num;			// 報酬数
	/// <summary>
	/// The constructor allocates the type, param and count arrays again, but the string array is
	/// allocated only here.
	/// </summary>
	private byte[]          m_reward_bonus_type = new byte[REWARD_BONUS_NUM];    // 報酬種類
	private uint[]          m_reward_bonus_param = new uint[REWARD_BONUS_NUM];   // 報酬パラメータ
	private string[]        m_reward_bonus_string = new string[REWARD_BONUS_NUM];	// 報酬文字列
	private uint[]          m_reward_bonus_count = new uint[REWARD_BONUS_NUM];   // 報酬個数

	// ヘルパーのデータ
	private S_PLAYER_DATA	m_help_player;
	/// <summary>
	/// Each flag is true when the received byte is greater than 0. The training overloads set
	/// m_help_friend_f to false, and only the end-battle overload writes the request and already
	/// flags.
	/// </summary>
	private bool			m_help_friend_f;
	private bool			m_help_friend_request_f;
	private bool			m_help_already_f;

	// 隊データ(レベルアップ前後用)
	private byte[]		m_before_level;
	private uint[]		m_before_experience;
	private uint[]		m_before_stamina;
	private uint[]		m_before_attack;
	private byte[]		m_after_level;
	private uint[]		m_after_experience;
	private uint[]		m_after_stamina;
	private uint[]		m_after_attack;
	/// <summary>
	/// Mitama ID per slot after the run. It is kept separate from m_member_mitama, which holds the
	/// values set at start.
	/// </summary>
	private ushort[]	m_after_mitama_id;

	// プレイヤーデータ(レベルアップ前後用)
	private uint	m_haku_before;
	/// <summary>
	/// Player totals before and after the run. Both end overloads write them, and the properties
	/// pair them for display.
	/// </summary>
	private uint	m_haku_after;
	private ushort	m_level_before;
	private ushort	m_level_after;
	private uint	m_experience_before;
	private uint	m_experience_after;
	private byte	m_playpoint_limit_before;
	private byte	m_playpoint_limit_after;
	private ushort	m_cost_limit_before;
	private ushort	m_cost_limit_after;
	private byte	m_friend_limit_before;
	private byte	m_friend_limit_after;

	// 追加報酬ステータス
	private byte    m_bonus_status_before;   // 戦闘前
	/// <summary>
	/// Bit i of each byte is the state of bonus slot i (0..REWARD_BONUS_NUM-1), read by
	/// BonusStatusBefore/After. The end-training overload sets both to 0, so every slot then reads
	/// false.
	/// </summary>
	private byte    m_bonus_status_after;    // 戦闘後

	// 魂獲得データ
	private ushort	m_get_mitama_num;
	/// <summary>
	/// Cleared by every overload that has _param. The end overloads rebuild it with
	/// m_get_mitama_num entries in received order.
	/// </summary>
	private System.Collections.Generic.List<S_GET_MITAMA_DATA> m_get_mitama = new System.Collections.Generic.List<S_GET_MITAMA_DATA>();

	// 修行のランク
	private byte	m_training_rank_before;
	/// <summary>
	/// Only the end-training overload writes the training rank and point fields; battle overloads
	/// leave them unchanged.
	/// </summary>
	private byte	m_training_rank_after;
	private uint	m_training_point_before;
	private uint	m_training_point_after;

	// 開放リスト
	private ushort m_open_territory_id;				// テリトリーの開放
	/// <summary>
	/// Only the end-battle overload writes the open IDs. The training and start overloads leave the
	/// last values in place.
	/// </summary>
	private ushort m_open_area_id;					// 地域の開放
	private ushort m_open_job_id;					// クエストの開放
	private ushort m_open_event_area_id;			// イベント地域の開放
	private ushort m_open_event_job_id;				// イベントクエストの開放
	private ushort m_open_branch_area_id;			// 分岐予兆地域の開放
	private ushort m_open_branch_job_id;			// 分岐予兆クエストの開放

	// ランキングデータ
	private uint		m_compe_point_daily_before;
	/// <summary>
	/// Only the end-training overload writes the ranking fields.
	/// </summary>
	private uint		m_compe_point_daily_after;
	private uint		m_compe_order_daily_before;
	private uint		m_compe_order_daily_after;
	private uint		m_compe_point_total_before;
	private uint		m_compe_point_total_after;
	private uint		m_compe_order_total_before;
	private uint		m_compe_order_total_after;

	// ランクマスター報酬
	private byte            m_reward_rankup_type;
	/// <summary>
	/// Only the end-training overload writes the rank-up and master rewards; the properties cast
	/// the type bytes to PresentType.
	/// </summary>
	private uint            m_reward_rankup_param;
	private uint            m_reward_rankup_count;
	private byte            m_reward_master_type;
	private uint            m_reward_master_param;
	private uint            m_reward_master_count;

	// 修行の報酬ポイント
	private byte						m_reward_point_num;
	/// <summary>
	/// Reset to empty with a count of 0 by every overload except end-training, which rebuilds it
	/// from the received arrays.
	/// </summary>
	private List<S_REWARD_POINT_DATA>	m_reward_point = new List<S_REWARD_POINT_DATA>();

	// ランキング開催大会
	private ushort	m_training_competition_id;

	// ======== プロパティ ========

	// 職種
	public JobType JobType	{ get { return (JobType)m_job_type; } }
	// クエストID
	public ushort JobID	{ get { return m_job_id; } }
	// 分岐予兆クエストID
	public ushort BranchDisposeID	{ get { return m_branch_dispose_id; } }

	// 獲得した蜂蜜
	public uint GetHaku { get { return m_get_haku; } }
	// 獲得経験値(装備経験値)
	public uint GetExperience { get { return m_get_experience; } }
	// 獲得経験値(魂経験値)
	public uint GetExperienceMitama { get { return m_get_experience_mitama; } }

	public byte	RewardNum {	get { return m_reward_num;	} }
	public byte	RewardTimes {	get { return m_reward_times; } }
	/// <summary>
	/// The stored byte is cast to PresentType without a range check.
	/// </summary>
	public PresentType AreaRewardType { get { return (PresentType)m_area_reward_type; } }
	public uint AreaRewardParam { get { return m_area_reward_param; } }
	public string	AreaRewardString { get { return m_area_reward_string; } }
	public uint AreaRewardCount { get { return m_area_reward_count; } }

	// 追加報酬(エリア)
	public PresentType RewardBonusAreaType { get { return (PresentType)m_reward_bonus_area_type; } }
	public uint RewardBonusAreaParam { get { return m_reward_bonus_area_param; } }
	public string RewardBonusAreaString { get { return m_reward_bonus_area_string; } }
	public uint RewardBonusAreaCount { get { return m_reward_bonus_area_count; } }

	// 追加報酬(クエスト)
	public PresentType RewardBonusJobType { get { return (PresentType)m_reward_bonus_job_type; } }
	public uint RewardBonusJobParam { get { return m_reward_bonus_job_param; } }
	public string RewardBonusJobString { get { return m_reward_bonus_job_string; } }
	public uint RewardBonusJobCount { get { return m_reward_bonus_job_count; } }

	public byte	RewardBonusNum { get { return m_reward_bonus_num; } }

	// ヘルパープレイヤー
	public uint HelpPlayerID { get { return m_help_player.m_player_id; } }
	public string HelpPlayerName { get { return m_help_player.m_player_name; } }
	public ushort HelpPlayerLevel { get { return m_help_player.m_player_level; } }
	/// <summary>
	/// This timestamp was fixed when SetData ran; it is not recomputed on read.
	/// </summary>
	public DateTime HelpPlayerPlayTime { get { return m_help_player.m_login_time; } }
	// ヘルパー魂
	public ushort HelpMitamaID { get { return m_help_player.m_mitama.m_mitama_id; } }
	public byte HelpMitamaLevel { get { return m_help_player.m_mitama.m_level; } }
	public byte HelpAwakeCount { get { return m_help_player.m_mitama.m_awake_count; } }
	public uint HelpStaminaBase { get { return m_help_player.m_mitama.m_stamina; } }
	public uint HelpAttackBase { get { return m_help_player.m_mitama.m_attack; } }
	public byte HelpStaminaPlus { get { return m_help_player.m_mitama.m_stamina_plus; } }
	public byte HelpAttackPlus { get { return m_help_player.m_mitama.m_attack_plus; } }
	public byte HelpCostMinus { get { return m_help_player.m_mitama.m_cost_minus; } }

	// ヘルパー情報
	public bool HelpFriendF { get { return m_help_friend_f; } }
	public bool HelpFriendRequestF { get { return m_help_friend_request_f; } }
	public bool HelpAlreadyF { get { return m_help_already_f; } }

	// 蜂蜜レベルアップ前後
	public uint HakeBefore {	get { return m_haku_before; } }
	public uint HakuAfter {	get { return m_haku_after; } }

	// クリアレベルアップ前後
	public ushort LevelBefore {	get { return m_level_before; } }
	public ushort LevelAfter {	get { return m_level_after; } }

	// クリア経験値前後
	public uint ExperienceBefore {	get { return m_experience_before; } }
	public uint ExperienceAfter {	get { return m_experience_after; } }

	// 再戦ポイント前後
	public byte	PlaypointLimitBefore { get { return m_playpoint_limit_before; } }
	public byte	PlaypointLimitAfter { get { return m_playpoint_limit_after; } }

	// 編成コスト前後
	public ushort CostLimitBefore { get { return m_cost_limit_before; } }
	public ushort CostLimitAfter { get { return m_cost_limit_after; } }

	// 編成友達数前後
	public byte FriendLimitBefore { get { return m_friend_limit_before; } }
	public byte FriendLimitAfter { get { return m_friend_limit_after; } }

	// 修行ランク前後
	public byte TrainingRankBefore { get { return m_training_rank_before; } }
	public byte TrainingRankAfter { get { return m_training_rank_after; } }
	public uint TrainingPointBefore { get { return m_training_point_before; } }
	public uint TrainingPointAfter { get { return m_training_point_after; } }

	// 獲得できる魂の数
	public ushort GetMitamaNum	{ get { return m_get_mitama_num; } }

	// テリトリー開放
	public ushort OpenTerritoryID { get { return m_open_territory_id; } }

	// 地域開放
	public ushort OpenAreaID { get { return m_open_area_id; } }

	// クエスト開放
	public ushort OpenJobID { get { return m_open_job_id; } }

	// イベント地域開放
	public ushort OpenEventAreaID { get { return m_open_event_area_id; } }

	// イベントクエスト開放
	public ushort OpenEventJobID { get { return m_open_event_job_id; } }

	// 分岐予兆の地域開放
	public ushort OpenBranchAreaID { get { return m_open_branch_area_id; } }

	// 分岐予兆のクエスト開放
	public ushort OpenBranchJobID { get { return m_open_branch_job_id; } }

	// ランキング本日ポイント前後
	public uint CompePointDailyBefore { get { return m_compe_point_daily_before; } }
	public uint CompePointDailyAfter { get { return m_compe_point_daily_after; } }

	// ランキング本日順位前後
	public uint CompeOrderDailyBefore { get { return m_compe_order_daily_before; } }
	public uint CompeOrderDailyAfter { get { return m_compe_order_daily_after; } }

	// ランキング累計ポイント前後
	public uint CompePointTotalBefore { get { return m_compe_point_total_before; } }
	public uint CompePointTotalAfter { get { return m_compe_point_total_after; } }

	// ランキング累計順位前後
	public uint CompeOrderTotalBefore { get { return m_compe_order_total_before; } }
	public uint CompeOrderTotalAfter { get { return m_compe_order_total_after; } }

	// ランクマスター(ランクアップ報酬)
	public PresentType RewardRankupType { get { return (PresentType)m_reward_rankup_type; } }
	public uint RewardRankupParam { get { return m_reward_rankup_param; } }
	public uint RewardRankupCount { get { return m_reward_rankup_count; } }

	public PresentType RewardMasterType { get { return ( PresentType ) m_reward_master_type; } }
	public uint RewardMasterParam { get { return m_reward_master_param; } }
	public uint RewardMasterCount { get { return m_reward_master_count; } }

	// 修行の報酬ポイント
	public byte RewardPointNum { get { return m_reward_point_num; } }

	// 大会ID
	public ushort CompetitionID { get { return m_training_competition_id; } }

	// ======== 関数 ========

	// ************************************************************
	// 構築
	// ************************************************************
	public VBattleData() : base()
	{
		// 初期化
		m_battle_drop_type = new byte[BATTLE_TRAINING_NUM,DROP_NUM];
		// Drop tables get the training row count so that any overload can write its rows without
		// reallocating.
		m_battle_drop_param = new ushort[BATTLE_TRAINING_NUM,DROP_NUM];
		m_battle_drop_target = new byte[BATTLE_TRAINING_NUM,DROP_NUM];

		// Reward arrays use the fixed maximum REWARD_NUM. The received count in m_reward_num
		// decides how many slots are live.
		m_reward_type = new byte[REWARD_NUM];
		m_reward_param = new uint[REWARD_NUM];
		m_reward_count = new uint[REWARD_NUM];

		m_reward_bonus_num = 0;
		m_reward_bonus_type = new byte[REWARD_BONUS_NUM];
		m_reward_bonus_param = new uint[REWARD_BONUS_NUM];
		m_reward_bonus_count = new uint[REWARD_BONUS_NUM];

		// Before/after arrays hold one entry per member slot, matching the bounds in
		// IsValidMember.
		m_before_level = new byte[MEMBER_NUM];
		m_before_experience = new uint[MEMBER_NUM];
		m_before_stamina = new uint[MEMBER_NUM];
		m_before_attack = new uint[MEMBER_NUM];
		m_after_level = new byte[MEMBER_NUM];
		m_after_experience = new uint[MEMBER_NUM];
		m_after_stamina = new uint[MEMBER_NUM];
		m_after_attack = new uint[MEMBER_NUM];
		m_after_mitama_id = new ushort[MEMBER_NUM];

		// Every slot is populated here so the SetData overloads and member getters can read and
		// write fields of m_member_mitama[index] directly.
		m_member_mitama = new S_MITAMA_DATA[MEMBER_NUM];
		for ( int index = 0 ; index < MEMBER_NUM ; ++index )
		{
			m_member_mitama[index] = new S_MITAMA_DATA();
		}

		// SetData writes into m_help_player and its m_mitama member field by field, so this object
		// must exist before the first call.
		m_help_player = new S_PLAYER_DATA();
	}

	// ************************************************************
	// 情報セット
	// ************************************************************
	public void SetData( S_RECV_START_BATTLE_DATA _param )
	{
		// A null _param leaves every field as it was; nothing is reset.
		if ( _param != null )
		{
			// 職種
			m_job_type = _param.m_job_type;
			// クエストID
			m_job_id = _param.m_job_id;
			// 分岐予兆クエストID
			m_branch_dispose_id = _param.m_branch_dispose_id;

			// ドロップ設定
			for ( int battle = 0 ; battle < BATTLE_NORMAL_NUM ; ++battle )
			{
				// Only the first BATTLE_NORMAL_NUM rows are copied. Each row pairs drop slot 0
				// with the *1 arrays and slot 1 with the *2 arrays.
				m_battle_drop_type[battle, 0] = _param.m_drop_type1[battle];
				m_battle_drop_type[battle, 1] = _param.m_drop_type2[battle];
				m_battle_drop_param[battle, 0] = _param.m_drop_param1[battle];
				m_battle_drop_param[battle, 1] = _param.m_drop_param2[battle];
				m_battle_drop_target[battle, 0] = _param.m_drop_target1[battle];
				m_battle_drop_target[battle, 1] = _param.m_drop_target2[battle];
			}

			// メンバー設定
			for ( int member = 0 ; member < MEMBER_NUM ; ++member )
			{
				// Copies the eight stored fields of each of the MEMBER_NUM slots from parallel
				// arrays indexed by the same member slot.
				m_member_mitama[member].m_mitama_id = _param.m_member_mitama_id[member];
				m_member_mitama[member].m_level = _param.m_member_level[member];
				m_member_mitama[member].m_awake_count = _param.m_member_awake_count[member];
				m_member_mitama[member].m_stamina = _param.m_member_stamina[member];
				m_member_mitama[member].m_attack = _param.m_member_attack[member];
				m_member_mitama[member].m_stamina_plus = _param.m_member_stamina_plus[member];
				m_member_mitama[member].m_attack_plus = _param.m_member_attack_plus[member];
				m_member_mitama[member].m_cost_minus = _param.m_member_cost_minus[member];
			}

			// ヘルパー設定
			m_help_player.m_player_id = _param.m_help_player_id;
			m_help_player.m_player_name = _param.m_help_player_name;
			m_help_player.m_player_level = _param.m_help_player_level;
			// The received value is negated and added to the current time, so 3600 gives a login
			// time one hour before this call.
			m_help_player.m_login_time = DateTime.Now.AddSeconds( -_param.m_help_login_time );
			m_help_player.m_mitama.m_mitama_id = _param.m_help_mitama_id;
			m_help_player.m_mitama.m_level = _param.m_help_level;
			m_help_player.m_mitama.m_awake_count = _param.m_help_awake_count;
			m_help_player.m_mitama.m_stamina = _param.m_help_stamina;
			m_help_player.m_mitama.m_attack = _param.m_help_attack;
			m_help_player.m_mitama.m_stamina_plus = _param.m_help_stamina_plus;
			m_help_player.m_mitama.m_attack_plus = _param.m_help_attack_plus;
			m_help_player.m_mitama.m_cost_minus = _param.m_help_cost_minus;
			// Any nonzero byte maps to true.
			m_help_friend_f =( _param.m_help_friend_f>0 )? true : false;

			// データリセット
			m_get_mitama.Clear();
			// Reward-point state is reset here. The reward and bonus counts are not reset, so
			// those getters still return the values from the last end-battle call.
			m_reward_point_num = 0;
			m_reward_point.Clear();
		}
	}

	// ************************************************************
	// 情報セット
	// ************************************************************
	public void SetData( S_RECV_END_BATTLE_DATA _param )
	{
		// Null input leaves all fields unchanged.
		if ( _param != null )
		{
			// 職種
			m_job_type = _param.m_job_type;
			// クエストID
			m_job_id = _param.m_job_id;
			// 分岐予兆クエストID
			m_branch_dispose_id = _param.m_branch_dispose_id;

			// バトル報酬
			m_get_haku = _param.m_get_haku;
			m_get_experience = _param.m_get_experience;
			m_get_experience_mitama = _param.m_get_experience_mitama;
			// The count is stored before the loop, and the loop copies exactly that many entries
			// from each parallel reward array.
			m_reward_num = _param.m_reward_num;
			m_reward_times = _param.m_reward_times;
			for ( int i = 0 ; i < m_reward_num ; ++i )
			{
				m_reward_type[i] = _param.m_reward_type[i];
				m_reward_param[i] = _param.m_reward_param[i];
				m_reward_string[i] = _param.m_reward_string[i];
				m_reward_count[i] = _param.m_reward_count[i];
			}
			m_area_reward_type = _param.m_area_reward_type;
			m_area_reward_param = _param.m_area_reward_param;
			m_area_reward_string = _param.m_area_reward_string;
			m_area_reward_count = _param.m_area_reward_count;

			// 追加報酬
			m_reward_bonus_area_type = _param.m_reward_bonus_area_type;
			m_reward_bonus_area_param = _param.m_reward_bonus_area_param;
			m_reward_bonus_area_string = _param.m_reward_bonus_area_string;
			m_reward_bonus_area_count = _param.m_reward_bonus_area_count;
			m_reward_bonus_job_type = _param.m_reward_bonus_job_type;
			m_reward_bonus_job_param = _param.m_reward_bonus_job_param;
			m_reward_bonus_job_string = _param.m_reward_bonus_job_string;
			m_reward_bonus_job_count = _param.m_reward_bonus_job_count;
			m_reward_bonus_num = _param.m_reward_bonus_num;
			// Copies m_reward_bonus_num entries. The arrays here have REWARD_BONUS_NUM slots.
			for( int i = 0; i < m_reward_bonus_num; ++i )
			{
				m_reward_bonus_type[ i ] = _param.m_reward_bonus_type[ i ];
				m_reward_bonus_param[ i ] = _param.m_reward_bonus_param[ i ];
				m_reward_bonus_string[ i ] = _param.m_reward_bonus_string[ i ];
				m_reward_bonus_count[ i ] = _param.m_reward_bonus_count[ i ];
			}

			// プレイヤー設定
			m_haku_before = _param.m_haku_before;
			m_haku_after = _param.m_haku_after;
			m_level_before = _param.m_level_before;
			m_level_after = _param.m_level_after;
			m_experience_before = _param.m_experience_before;
			m_experience_after = _param.m_experience_after;
			m_playpoint_limit_before = _param.m_playpoint_limit_before;
			m_playpoint_limit_after = _param.m_playpoint_limit_after;
			m_cost_limit_before = _param.m_cost_limit_before;
			m_cost_limit_after = _param.m_cost_limit_after;
			m_friend_limit_before = _param.m_friend_limit_before;
			m_friend_limit_after = _param.m_friend_limit_after;
			// Raw bitmask bytes, decoded per slot by BonusStatusBefore/After.
			m_bonus_status_before = _param.m_bonus_status_before;
			m_bonus_status_after = _param.m_bonus_status_after;

			// メンバー設定
			for ( int member = 0 ; member < MEMBER_NUM ; ++member )
			{
				// Copies before/after values for all MEMBER_NUM slots from received arrays indexed
				// by the same slot.
				m_before_level[member] = _param.m_before_level[member];
				m_before_experience[member] = _param.m_before_experience[member];
				m_before_stamina[member] = _param.m_before_stamina[member];
				m_before_attack[member] = _param.m_before_attack[member];
				m_after_level[member] = _param.m_after_level[member];
				m_after_experience[member] = _param.m_after_experience[member];
				m_after_stamina[member] = _param.m_after_stamina[member];
				m_after_attack[member] = _param.m_after_attack[member];
				m_after_mitama_id[member] = _param.m_after_mitama_id[member];
			}

			// ヘルパー設定
			m_help_player.m_player_id = _param.m_help_player_id;
			m_help_friend_f =( _param.m_help_friend_f>0 )? true : false;
			m_help_friend_request_f =( _param.m_help_friend_request_f>0 )? true : false;
			m_help_already_f =( _param.m_help_already_f>0 )? true : false;

			// 獲得魂リスト設定
			m_get_mitama_num = _param.m_mitama_num;
			// データリセット
			m_get_mitama.Clear();
			// Each entry pairs m_unique_id[i] with m_mitama_get_f[i]. GetGetMitamaUID and
			// GetGetMitamaGetF read them back by the same index.
			for ( int i = 0 ; i < m_get_mitama_num ; ++i )
			{
				m_get_mitama.Add( new S_GET_MITAMA_DATA(
						_param.m_unique_id[i],
						_param.m_mitama_get_f[i]
				) );
			}

			// データリセット
			m_reward_point_num = 0;
			// Battle results carry no reward points, so the list is emptied and its count set to
			// 0.
			m_reward_point.Clear();

			// 開放リスト設定
			m_open_territory_id = _param.m_open_territory_id;
			// These IDs are copied as received, and the Open* properties return them unchanged.
			m_open_area_id = _param.m_open_area_id;
			m_open_job_id = _param.m_open_job_id;
			m_open_event_area_id = _param.m_open_event_area_id;
			m_open_event_job_id = _param.m_open_event_job_id;
			m_open_branch_area_id = _param.m_open_branch_area_id;
			m_open_branch_job_id = _param.m_open_branch_job_id;
		}
	}

	// ************************************************************
	// 情報セット
	// ************************************************************
	public void SetData( S_RECV_RESTART_BATTLE_DATA _param )
	{
		// Restart data is applied the same way as start data: quest IDs, the first
		// BATTLE_NORMAL_NUM drop rows, members, the full helper, then reset of the lists.
		if ( _param != null )
		{
			// 職種
			m_job_type = _param.m_job_type;
			// クエストID
			m_job_id = _param.m_job_id;
			// 分岐予兆クエストID
			m_branch_dispose_id = _param.m_branch_dispose_id;

			// ドロップ設定
			for ( int battle = 0 ; battle < BATTLE_NORMAL_NUM ; ++battle )
			{
				// Same row layout as the start overload: slot 0 from the *1 arrays, slot 1 from
				// the *2 arrays.
				m_battle_drop_type[battle, 0] = _param.m_drop_type1[battle];
				m_battle_drop_type[battle, 1] = _param.m_drop_type2[battle];
				m_battle_drop_param[battle, 0] = _param.m_drop_param1[battle];
				m_battle_drop_param[battle, 1] = _param.m_drop_param2[battle];
				m_battle_drop_target[battle, 0] = _param.m_drop_target1[battle];
				m_battle_drop_target[battle, 1] = _param.m_drop_target2[battle];
			}

			// メンバー設定
			for ( int member = 0 ; member < MEMBER_NUM ; ++member )
			{
				m_member_mitama[member].m_mitama_id = _param.m_member_mitama_id[member];
				m_member_mitama[member].m_level = _param.m_member_level[member];
				m_member_mitama[member].m_awake_count = _param.m_member_awake_count[member];
				m_member_mitama[member].m_stamina = _param.m_member_stamina[member];
				m_member_mitama[member].m_attack = _param.m_member_attack[member];
				m_member_mitama[member].m_stamina_plus = _param.m_member_stamina_plus[member];
				m_member_mitama[member].m_attack_plus = _param.m_member_attack_plus[member];
				m_member_mitama[member].m_cost_minus = _param.m_member_cost_minus[member];
			}
			// ヘルパー設定
			m_help_player.m_player_id = _param.m_help_player_id;
			m_help_player.m_player_name = _param.m_help_player_name;
			m_help_player.m_player_level = _param.m_help_player_level;
			// Converts the received seconds to an absolute time the same way as the start
			// overload.
			m_help_player.m_login_time = DateTime.Now.AddSeconds( -_param.m_help_login_time );
			m_help_player.m_mitama.m_mitama_id = _param.m_help_mitama_id;
			m_help_player.m_mitama.m_level = _param.m_help_level;
			m_help_player.m_mitama.m_awake_count = _param.m_help_awake_count;
			m_help_player.m_mitama.m_stamina = _param.m_help_stamina;
			m_help_player.m_mitama.m_attack = _param.m_help_attack;
			m_help_player.m_mitama.m_stamina_plus = _param.m_help_stamina_plus;
			m_help_player.m_mitama.m_attack_plus = _param.m_help_attack_plus;
			m_help_player.m_mitama.m_cost_minus = _param.m_help_cost_minus;
			m_help_friend_f =( _param.m_help_friend_f>0 )? true : false;

			// データリセット
			m_get_mitama.Clear();
			// The reward and bonus counts are left untouched here as well.
			m_reward_point_num = 0;
			m_reward_point.Clear();
		}
	}

	// ************************************************************
	// 情報セット
	// ************************************************************
	public void SetData( S_RECV_START_TRAINING_DATA _param )
	{
		// Training start fills all BATTLE_TRAINING_NUM drop rows and clears the helper.
		if ( _param != null )
		{
			// 職種
			m_job_type = _param.m_job_type;
			// クエストID
			m_job_id = _param.m_job_id;
			// 分岐予兆クエストID
			m_branch_dispose_id = 0;

			// ドロップ設定
			for ( int battle = 0 ; battle < BATTLE_TRAINING_NUM ; ++battle )
			{
				// Covers every drop row, so no row keeps data from an earlier call.
				m_battle_drop_type[battle, 0] = _param.m_drop_type1[battle];
				m_battle_drop_type[battle, 1] = _param.m_drop_type2[battle];
				m_battle_drop_param[battle, 0] = _param.m_drop_param1[battle];
				m_battle_drop_param[battle, 1] = _param.m_drop_param2[battle];
				m_battle_drop_target[battle, 0] = _param.m_drop_target1[battle];
				m_battle_drop_target[battle, 1] = _param.m_drop_target2[battle];
			}

			// メンバー設定
			for ( int member = 0 ; member < MEMBER_NUM ; ++member )
			{
				m_member_mitama[member].m_mitama_id = _param.m_member_mitama_id[member];
				m_member_mitama[member].m_level = _param.m_member_level[member];
				m_member_mitama[member].m_awake_count = _param.m_member_awake_count[member];
				m_member_mitama[member].m_stamina = _param.m_member_stamina[member];
				m_member_mitama[member].m_attack = _param.m_member_attack[member];
				m_member_mitama[member].m_stamina_plus = _param.m_member_stamina_plus[member];
				m_member_mitama[member].m_attack_plus = _param.m_member_attack_plus[member];
				m_member_mitama[member].m_cost_minus = _param.m_member_cost_minus[member];
			}

			// ヘルパー設定
			m_help_player.m_player_id = 0;
			m_help_player.m_player_name = string.Empty;
			m_help_player.m_player_level = 0;
			// The login time is set to the current time instead of being derived from a received
			// offset.
			m_help_player.m_login_time = DateTime.Now;
			m_help_player.m_mitama.m_mitama_id = 0;
			m_help_player.m_mitama.m_level = 0;
			m_help_player.m_mitama.m_awake_count = 0;
			m_help_player.m_mitama.m_stamina = 0;
			m_help_player.m_mitama.m_attack = 0;
			m_help_player.m_mitama.m_stamina_plus = 0;
			m_help_player.m_mitama.m_attack_plus = 0;
			m_help_player.m_mitama.m_cost_minus = 0;
			// The request and already flags are not touched here.
			m_help_friend_f = false;

			// データリセット
			m_get_mitama.Clear();
			m_reward_point_num = 0;
			m_reward_point.Clear();
		}
	}

	// ************************************************************
	// 情報セット
	// ************************************************************
	public void SetData( S_RECV_END_TRAINING_DATA _param )
	{
		// Training end writes haku/experience totals, training rank, ranking, rank-up/master
		// rewards and the reward-point list. It does not write the battle reward arrays or the
		// open list.
		if ( _param != null )
		{
			// 職種
			m_job_type = _param.m_job_type;
			// クエストID
			m_job_id = _param.m_job_id;
			// 分岐予兆クエストID
			m_branch_dispose_id = 0;

			// バトル報酬
			m_get_haku = _param.m_get_haku;
			m_get_experience = _param.m_get_experience;
			m_get_experience_mitama = _param.m_get_experience_mitama;

			// プレイヤー設定
			m_haku_before = _param.m_haku_before;
			m_haku_after = _param.m_haku_after;
			m_level_before = _param.m_level_before;
			m_level_after = _param.m_level_after;
			m_experience_before = _param.m_experience_before;
			m_experience_after = _param.m_experience_after;
			// The training rank and point fields are written only here.
			m_training_rank_before = _param.m_training_rank_before;
			m_training_rank_after = _param.m_training_rank_after;
			m_training_point_before = _param.m_training_point_before;
			m_training_point_after = _param.m_training_point_after;
			m_playpoint_limit_before = _param.m_playpoint_limit_before;
			m_playpoint_limit_after = _param.m_playpoint_limit_after;
			m_cost_limit_before = _param.m_cost_limit_before;
			m_cost_limit_after = _param.m_cost_limit_after;
			m_friend_limit_before = _param.m_friend_limit_before;
			m_friend_limit_after = _param.m_friend_limit_after;
			// No bonus status comes with training results, so both masks are cleared and every
			// BonusStatus* query returns false.
			m_bonus_status_before = 0;
			m_bonus_status_after = 0;

			// メンバー設定
			for ( int member = 0 ; member < MEMBER_NUM ; ++member )
			{
				// Same per-slot copy as the end-battle overload.
				m_before_level[member] = _param.m_before_level[member];
				m_before_experience[member] = _param.m_before_experience[member];
				m_before_stamina[member] = _param.m_before_stamina[member];
				m_before_attack[member] = _param.m_before_attack[member];
				m_after_level[member] = _param.m_after_level[member];
				m_after_experience[member] = _param.m_after_experience[member];
				m_after_stamina[member] = _param.m_after_stamina[member];
				m_after_attack[member] = _param.m_after_attack[member];
				m_after_mitama_id[member] = _param.m_after_mitama_id[member];
			}

			// 獲得魂リスト設定
			m_get_mitama_num = _param.m_mitama_num;
			// データリセット
			m_get_mitama.Clear();
			// Rebuilds the acquired list in received order, with m_get_mitama_num entries.
			for ( int i = 0 ; i < m_get_mitama_num ; ++i )
			{
				m_get_mitama.Add( new S_GET_MITAMA_DATA(
						_param.m_unique_id[i],
						_param.m_mitama_get_f[i]
				) );
			}

			// ランキング設定
			m_compe_point_daily_before = _param.m_compe_point_daily_before;
			m_compe_point_daily_after = _param.m_compe_point_daily_after;
			m_compe_order_daily_before = _param.m_compe_order_daily_before;
			m_compe_order_daily_after = _param.m_compe_order_daily_after;
			m_compe_point_total_before = _param.m_compe_point_total_before;
			m_compe_point_total_after = _param.m_compe_point_total_after;
			m_compe_order_total_before = _param.m_compe_order_total_before;
			m_compe_order_total_after = _param.m_compe_order_total_after;

			// Stored as raw bytes and uints; the properties cast the type to PresentType.
			m_reward_rankup_type = _param.m_reward_rankup_type;
			m_reward_rankup_param = _param.m_reward_rankup_param;
			m_reward_rankup_count = _param.m_reward_rankup_count;

			m_reward_master_type = _param.m_reward_master_type;
			m_reward_master_param = _param.m_reward_master_param;
			m_reward_master_count = _param.m_reward_master_count;

			// The count is stored first, and the loop below adds exactly that many entries.
			m_reward_point_num = _param.m_reward_point_num;
			// データリセット
			m_reward_point.Clear();
			for ( int i = 0 ; i < m_reward_point_num ; ++i )
			{
				// Argument order is point, type, param, count, matching the fields read by
				// GetRewardPointPoint/Type/Param/Count.
				m_reward_point.Add( new S_REWARD_POINT_DATA(
						_param.m_reward_point[i],
						_param.m_reward_point_type[i],
						_param.m_reward_point_param[i],
						_param.m_reward_point_count[i]
				) );
			}

			// Exposed as CompetitionID. Battle overloads do not change it.
			m_training_competition_id = _param.m_training_competition_id;
		}
	}

	// ************************************************************
	// メンバーのスタミナ(装備あり)
	// ************************************************************
	public uint MemberStamina( int _index )
	{
		// Out-of-range indices return 0 without touching DataManager.
		if ( IsValidMember( _index ) == true )
		{
			// +1の体力(キソ) を取得
			AdjustParam adjust = DataManager.Instance.adjust_param;
			// Per-point stamina bonus from the adjust parameters, cast to uint.
			uint plus = ( uint )adjust.GetValue( E_PARAM.MITAMA_TAIRYOKU_PLUS_KISO );

			// Base plus the stamina_plus count times the bonus: base 1000, plus 3, bonus 10 gives
			// 1030.
			return m_member_mitama[_index].m_stamina + m_member_mitama[_index].m_stamina_plus * plus;
		}
		return 0;
	}

	// ************************************************************
	// メンバーの攻撃力(装備あり)
	// ************************************************************
	public uint MemberAttack( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			// +1の攻撃力(キソ) を取得
			AdjustParam adjust = DataManager.Instance.adjust_param;
			// Per-point attack bonus, read under this E_PARAM key as spelled.
			uint plus = ( uint )adjust.GetValue( E_PARAM.MITAMA__KOUGEKI_PLUS_KISO );

			// Base plus the attack_plus count times the bonus: base 500, plus 2, bonus 5 gives
			// 510.
			return m_member_mitama[_index].m_attack + m_member_mitama[_index].m_attack_plus * plus;
		}
		return 0;
	}

	// ************************************************************
	// メンバーのスピード(装備なし)
	// ************************************************************
	public ushort MemberSpeed( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			// Speed is not stored in this class. It is looked up in the mitama master table by ID,
			// and 0 is returned when the table is null.
			FArrayMitamaData array = DataManager.GetArrayMitama();
			if ( array != null )
			{
				// The stored stat modifiers (plus/minus counts) are not applied to speed.
				return array.GetSpeed( m_member_mitama[_index].m_mitama_id );
			}
		}
		return 0;
	}

	// ************************************************************
	// メンバーのコスト(装備あり)
	// ************************************************************
	public byte MemberCost( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			// The master cost comes from the mitama table by ID, and 0 is returned when the table
			// is null.
			FArrayMitamaData array = DataManager.GetArrayMitama();
			if ( array != null )
			{
				// The master cost minus the cost_minus count, cast to byte: cost 12 with
				// cost_minus 2 gives 10.
				return ( byte )( array.GetCost( m_member_mitama[_index].m_mitama_id ) - m_member_mitama[_index].m_cost_minus );
			}
		}
		return 0;
	}

	// ************************************************************
	// ヘルパーのスタミナ(装備あり)
	// ************************************************************
	public uint HelpStamina()
	{
		// +1の体力(キソ) を取得
		AdjustParam adjust = DataManager.Instance.adjust_param;
		// No index check is needed, since there is a single helper. Values are whatever the last
		// SetData left in m_help_player.
		uint plus = ( uint )adjust.GetValue( E_PARAM.MITAMA_TAIRYOKU_PLUS_KISO );

		// Same formula as MemberStamina, using the helper's stamina and stamina_plus.
		return m_help_player.m_mitama.m_stamina + m_help_player.m_mitama.m_stamina_plus * plus;
	}

	// ************************************************************
	// ヘルパーの攻撃力(装備あり)
	// ************************************************************
	public uint HelpAttack()
	{
		// +1の攻撃力(キソ) を取得
		AdjustParam adjust = DataManager.Instance.adjust_param;
		// Same adjust key as MemberAttack.
		uint plus = ( uint )adjust.GetValue( E_PARAM.MITAMA__KOUGEKI_PLUS_KISO );

		// Base attack plus attack_plus times the per-point bonus.
		return m_help_player.m_mitama.m_attack + m_help_player.m_mitama.m_attack_plus * plus;
	}

	// ************************************************************
	// ヘルパーのスピード(装備なし)
	// ************************************************************
	public ushort HelpSpeed()
	{
		// Speed comes from the master table by helper mitama ID, and 0 is returned when the table
		// is null.
		FArrayMitamaData array = DataManager.GetArrayMitama();
		if ( array != null )
		{
			return array.GetSpeed( m_help_player.m_mitama.m_mitama_id );
		}
		return 0;
	}

	// ************************************************************
	// ヘルパーのコスト(装備あり)
	// ************************************************************
	public byte HelpCost()
	{
		// Same master-cost lookup as MemberCost, using the helper's mitama ID.
		FArrayMitamaData array = DataManager.GetArrayMitama();
		if ( array != null )
		{
			// The master cost minus the helper's cost_minus, cast to byte.
			return ( byte )( array.GetCost( m_help_player.m_mitama.m_mitama_id ) - m_help_player.m_mitama.m_cost_minus );
		}
		return 0;
	}

	// ************************************************************
	// ドロップ情報
	// ************************************************************
	public DropType GetDropType( int _battle,int _drop )
	{
		// Bounds are the full BATTLE_TRAINING_NUM x DROP_NUM table whichever overload filled it,
		// so after a normal quest rows 10..19 still return their earlier contents.
		if ( IsValidData( _battle, _drop ) == true )
		{
			return ( DropType )m_battle_drop_type[_battle,_drop];
		}
		// Out-of-range indices return DRT_START.
		return DropType.DRT_START;
	}
	public ushort DropParam( int _battle,int _drop )
	{
		if ( IsValidData( _battle, _drop ) == true )
		{
			// Same bounds check as GetDropType. Out-of-range returns 0.
			return m_battle_drop_param[_battle,_drop];
		}
		return 0;
	}
	public byte DropTarget( int _battle,int _drop )
	{
		if ( IsValidData( _battle, _drop ) == true )
		{
			// Same bounds check. Out-of-range returns 0.
			return m_battle_drop_target[_battle,_drop];
		}
		return 0;
	}

	// 報酬情報
	public PresentType RewardType( int _index )
	{
		// Valid indices run from 0 to m_reward_num-1, not to REWARD_NUM-1. With m_reward_num 3,
		// index 3 already returns the default.
		if ( IsValidReward( _index ) == true )
		{
			return ( PresentType )m_reward_type[_index];
		}
		// PT_START is returned for out-of-range indices.
		return PresentType.PT_START;
	}

	public uint RewardParam( int _index )
	{
		if ( IsValidReward( _index ) == true )
		{
			return m_reward_param[_index];
		}
		return 0;
	}

	public string RewardString( int _index )
	{
		if ( IsValidReward( _index ) == true )
		{
			// This may be null if the received string entry was null.
			return m_reward_string[_index];
		}
		// Out-of-range indices return an empty string.
		return string.Empty;
	}

	public uint RewardCount( int _index )
	{
		if ( IsValidReward( _index ) == true )
		{
			return m_reward_count[_index];
		}
		return 0;
	}

	// 追加報酬
	public PresentType RewardBonusType( int _index )
	{
		// Valid indices run from 0 to m_reward_bonus_num-1. Indices outside that range return
		// PT_START, 0 or an empty string.
		if( IsValidRewardBonus( _index ) == true )
		{
			return ( PresentType )m_reward_bonus_type[ _index ];
		}
		return PresentType.PT_START;
	}

	// 追加報酬
	public uint RewardBonusParam( int _index )
	{
		if( IsValidRewardBonus( _index ) == true )
		{
			return m_reward_bonus_param[ _index ];
		}
		return 0;
	}

	// 追加報酬
	public string RewardBonusString( int _index )
	{
		if( IsValidRewardBonus( _index ) == true )
		{
			return m_reward_bonus_string[ _index ];
		}
		return string.Empty;
	}

	// 追加報酬
	public uint RewardBonusCount( int _index )
	{
		if( IsValidRewardBonus( _index ) == true )
		{
			return m_reward_bonus_count[ _index ];
		}
		return 0;
	}

	// メンバー情報

	// 魂ID
	public ushort MemberMitamaID( int _index )
	{
		// The member getters below all check against MEMBER_NUM and read the values set by the
		// last start or restart call.
		if( IsValidMember( _index ) == true )
		{
			return m_member_mitama[ _index ].m_mitama_id;
		}
		return 0;
	}

	// レベル
	public ushort MemberLevel( int _index )
	{
		if( IsValidMember( _index ) == true )
		{
			return m_member_mitama[ _index ].m_level;
		}
		return 0;
	}

	// 覚醒度
	public byte MemberAwakeCount( int _index )
	{
		if( IsValidMember( _index ) == true )
		{
			return m_member_mitama[ _index ].m_awake_count;
		}
		return 0;
	}

	// 基礎体力
	public uint MemberStaminaBase( int _index )
	{
		if( IsValidMember( _index ) == true )
		{
			return m_member_mitama[ _index ].m_stamina;
		}
		return 0;
	}

	// 基礎攻撃力
	public uint MemberAttackBase( int _index )
	{
		if( IsValidMember( _index ) == true )
		{
			return m_member_mitama[ _index ].m_attack;
		}
		return 0;
	}

	// +体力設定数
	public byte MemberStaminaPlus( int _index )
	{
		if( IsValidMember( _index ) == true )
		{
			return m_member_mitama[ _index ].m_stamina_plus;
		}
		return 0;
	}

	// +攻撃設定数
	public byte MemberAttackPlus( int _index )
	{
		if( IsValidMember( _index ) == true )
		{
			return m_member_mitama[ _index ].m_attack_plus;
		}
		return 0;
	}

	// コスト-設定数
	public byte MemberCostMinus( int _index )
	{
		if( IsValidMember( _index ) == true )
		{
			return m_member_mitama[ _index ].m_cost_minus;
		}
		return 0;
	}

	// 追加報酬ステータス(戦闘前)
	public bool BonusStatusBefore( int _index )
	{
		if( IsValidBonusStatus( _index ) == true )
		{
			// Builds a one-bit mask for the slot: index 2 gives 4, so a status of 5 (bits 0 and 2)
			// yields true for 0 and 2 and false for 1.
			byte mask = ( byte )( 1 << _index );
			// True only when the slot's bit is set.
			return ( ( m_bonus_status_before & mask ) == mask ) ? true : false;
		}
		return false;
	}

	// 追加報酬ステータス(戦闘後)
	public bool BonusStatusAfter( int _index )
	{
		if( IsValidBonusStatus( _index ) == true )
		{
			// Same bit test on the after mask: status 6 yields true for slots 1 and 2 only.
			byte mask = ( byte )( 1 << _index );
			return ( ( m_bonus_status_after & mask ) == mask ) ? true : false;
		}
		return false;
	}

	// 隊レベルアップ前後
	public byte MemberBeforeLevel( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			// Before/after getters share the MEMBER_NUM bound and return 0 outside it.
			return m_before_level[_index];
		}
		return 0;
	}

	public uint MemberBeforeExperience( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			return m_before_experience[_index];
		}
		return 0;
	}

	public uint MemberBeforeStamina( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			return m_before_stamina[_index];
		}
		return 0;
	}

	public uint MemberBeforeAttack( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			return m_before_attack[_index];
		}
		return 0;
	}

	public byte MemberAfterLevel( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			return m_after_level[_index];
		}
		return 0;
	}

	public uint MemberAfterExperience( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			return m_after_experience[_index];
		}
		return 0;
	}

	public uint MemberAfterStamina( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			return m_after_stamina[_index];
		}
		return 0;
	}

	public uint MemberAfterAttack( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			return m_after_attack[_index];
		}
		return 0;
	}

	public ushort MemberAfterMitamaID( int _index )
	{
		if ( IsValidMember( _index ) == true )
		{
			return m_after_mitama_id[_index];
		}
		return 0;
	}

	// 獲得した魂データ
	public ushort GetGetMitamaUID( int _index )
	{
		// Bounded by m_get_mitama_num, the received count, not by the list's own Count.
		if( IsValidMitama( _index ) == true )
		{
			// Returns the unique ID stored from m_unique_id.
			return m_get_mitama[ _index ].m_mitama_uid;
		}
		return 0;
	}

	public bool GetGetMitamaGetF( int _index )
	{
		if( IsValidMitama( _index ) == true )
		{
			return m_get_mitama[ _index ].m_mitama_get_f;
		}
		return false;
	}

	// 修行の報酬ポイント
	public uint GetRewardPointPoint( int _index )
	{
		// Bounded by m_reward_point_num. That count is nonzero only after an end-training call.
		if ( IsValidRewardPoint( _index ) == true )
		{
			return m_reward_point[_index].m_reward_point;
		}
		return 0;
	}

	public PresentType GetRewardPointType( int _index )
	{
		if ( IsValidRewardPoint( _index ) == true )
		{
			// The stored type is cast to PresentType. Out-of-range indices return PT_START.
			return (PresentType)m_reward_point[_index].m_reward_point_type;
		}
		return PresentType.PT_START;
	}

	public uint GetRewardPointParam( int _index )
	{
		if ( IsValidRewardPoint( _index ) == true )
		{
			return m_reward_point[_index].m_reward_point_param;
		}
		return 0;
	}

	public uint GetRewardPointCount( int _index )
	{
		if ( IsValidRewardPoint( _index ) == true )
		{
			return m_reward_point[_index].m_reward_point_count;
		}
		return 0;
	}

	// ======== 内部関数 ========

	// ************************************************************
	// 配列チェック
	// ************************************************************
	private bool IsValidData( int _battle, int _drop )
	{
		// The battle index is checked against the training row count for every quest kind; the
		// drop slot must be 0 or 1.
		if ( _battle < 0 || BATTLE_TRAINING_NUM <= _battle )
		{
			return false;
		}
		if ( _drop < 0 || DROP_NUM <= _drop )
		{
			return false;
		}
		return true;
	}

	private bool IsValidReward( int _index )
	{
		// m_reward_num is a byte, so at most 255 indices can pass this check.
		if ( _index < 0 || m_reward_num <= _index )
		{
			return false;
		}
		return true;
	}

	private bool IsValidRewardBonus( int _index )
	{
		// Gate for the indexed bonus arrays, based on the count from the last end-battle call.
		if( _index < 0 || m_reward_bonus_num <= _index )
		{
			return false;
		}
		return true;
	}

	private bool IsValidMember( int _index )
	{
		// Fixed bound of MEMBER_NUM, shared by the member, before/after and derived stat getters.
		if ( _index < 0 || MEMBER_NUM <= _index )
		{
			return false;
		}
		return true;
	}

	private bool IsValidMitama( int _index )
	{
		// Gate for the acquired-mitama getters, based on the stored count.
		if( _index < 0 || m_get_mitama_num <= _index )
		{
			return false;
		}
		return true;
	}

	// 配列チェック
	private bool IsValidBonusStatus( int _index )
	{
		// Fixed at REWARD_BONUS_NUM, so only bits 0..2 of the status bytes can be queried and
		// higher bits are ignored.
		if( _index < 0 || REWARD_BONUS_NUM <= _index )
		{
			return false;
		}
		return true;
	}

	private bool IsValidRewardPoint( int _index )
	{
		// Gate for the reward-point getters, based on the count from the last end-training call.
		if ( _index < 0 || m_reward_point_num <= _index )
		{
			return false;
		}
		return true;
	}
}

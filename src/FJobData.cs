/*
 * Parses one tab-separated row per job into FJobData using the same column layout as
 * FEventJobData. That layout is 14 scalars, ten oni types and two 10-by-5 grids of oni ids and
 * levels, then the active flag, reward data, job bonus ids, the first-zero flag and the reward
 * counts. Accessors return stored values, casting byte fields to their enums. Indexed accessors
 * return 0 or a *_START value for out-of-range indexes. The area id is exposed as BelongAreaID.
 */
using System;
using UnityEngine;

// ライブ情報
public class FJobData : FixBase
{
	// ライブの戦闘数
	public const int BATTLE_NUM = 10;
	// 敵の数
	public const int ENEMY_NUM = 5;
	// ドロップアイテムの数
	public const int DROP_NUM = 2;
	public const int JOB_BONUS_NUM = 3;
	
	private string		m_name = string.Empty;					// 名前
	private byte		m_playpoint_cost;						// 開始に必要なプレイポイント
	private uint		m_get_haku;								// 獲得魂
	private uint		m_get_experience;						// 獲得経験値
	private uint		m_get_experience_mitama;				// 獲得御霊経験値
	private byte		m_difficulty_type;						// 難易度（DifficultyType）
	private byte		m_limit_category;						// 制限カテゴリ（LimitCategory）
	private byte		m_job_attribute;						// ライブ属性（JobAttribute）
	private ushort		m_battle_bg_id;							// バトル背景ID
	private ushort		m_start_event_id;						// 開始時イベントID
	private ushort		m_end_event_id;							// 終了時イベントID
	private ushort		m_belong_area_id;						// 出現する侵域ID
	private byte		m_battle_count;							// 戦闘数
	private byte[]		m_battle_oni_type;						// 戦闘する鬼の種類（OniType）（[BATTLE_NUM]）
	private ushort[,]	m_battle_oni_id;						// 戦闘する鬼ID（[BATTLE_NUM][ENEMY_NUM]）
	private byte[,]		m_battle_oni_level;						// 戦闘する鬼の強さ（[BATTLE_NUM][ENEMY_NUM]）
	private byte		m_prize_job_bonus_all_type;				// 全制覇賞のｼﾞｮﾌﾞﾎﾞｰﾅｽ報酬の種類（PresentType）
	private uint		m_prize_job_bonus_all_param;			// 全制覇賞のｼﾞｮﾌﾞﾎﾞｰﾅｽ報酬のアイテムの項目の値。スキルなら技ID、升スキルなら升ID
	private uint		m_prize_job_bonus_all_count;			// 全制覇賞更新時のご褒美の数
	private ushort[]	m_job_bonus_id;							// ジョブボーナスID（[JOB_BONUS_NUM]）
	private byte[]		m_prize_job_bonus_type;					// ジョブボーナス報酬の種類（PresentType）（[JOB_BONUS_NUM]）
	private uint[]		m_prize_job_bonus_param;				// ジョブボーナス報酬のアイテムの項目の値。スキルなら技ID、升スキルなら升ID（[JOB_BONUS_NUM]）
	private bool		m_first_zero_f;							// 初回はドロップ無しフラグ（制覇賞更新時のみ）
	private bool		m_active_f;								// アクティブフラグ
	private uint[]		m_prize_job_bonus_count;				// ジョブボーナス報酬挑むごとのごほうびの数（[JOB_BONUS_NUM]）

	// コンストラクタ
	public FJobData(string _line)
	{
		// With a null line every array stays null and scalars keep their defaults, so indexed
		// accessors only work on rows built from text.
		if(_line != null)
		{
			string[] line = _line.Split('\t');

			// 文字情報
			m_id								= ParseInt32(line, 0);
			// Taken as is from column 1; unlike the explanation texts elsewhere, no backslash-n
			// replacement is applied.
			m_name								= line[1];
			m_playpoint_cost					= ParseByte(line, 2);
			m_get_haku							= ParseUInt32(line, 3);
			m_get_experience					= ParseUInt32(line, 4);
			m_get_experience_mitama				= ParseUInt32(line, 5);
			m_difficulty_type					= ParseByte(line, 6);
			m_limit_category					= ParseByte(line, 7);
			m_job_attribute						= ParseByte(line, 8);
			m_battle_bg_id						= ParseUInt16(line, 9);
			m_start_event_id					= ParseUInt16(line, 10);
			m_end_event_id						= ParseUInt16(line, 11);
			m_belong_area_id					= ParseUInt16(line, 12);
			m_battle_count						= ParseByte(line, 13);

			// 配列類
			m_battle_oni_type					= new byte[BATTLE_NUM];
			for(int i = 0; i < BATTLE_NUM; ++i)
			{
				// One oni type per battle slot in columns 14-23, read for all ten slots whatever
				// m_battle_count holds.
				m_battle_oni_type[i]			= ParseByte(line, 14+i);
			}
			m_battle_oni_id						= new ushort[BATTLE_NUM, ENEMY_NUM];
			for(int i = 0; i < BATTLE_NUM; ++i)
			{
				for(int j = 0; j < ENEMY_NUM; ++j)
				{
					// Enemy-major layout at column 24+i+j*10, e.g. battle 7, enemy 4 reads column
					// 24+7+40=71.
					m_battle_oni_id[i, j]		= ParseUInt16(line, 24+i+j*BATTLE_NUM);
				}
			}
			m_battle_oni_level					= new byte[BATTLE_NUM, ENEMY_NUM];
			for(int i = 0; i < BATTLE_NUM; ++i)
			{
				for(int j = 0; j < ENEMY_NUM; ++j)
				{
					// Same layout shifted by 50 columns: battle 7, enemy 4 reads column
					// 74+7+40=121.
					m_battle_oni_level[i, j]	= ParseByte(line, 74+i+j*BATTLE_NUM);
				}
			}
			// 124 equals 74 plus the 50 level columns; these literals do not follow BATTLE_NUM or
			// ENEMY_NUM, so the constants and offsets must change together.
			m_active_f							= ParseBool(line, 124);
			m_prize_job_bonus_all_type			= ParseByte(line, 125);
			m_prize_job_bonus_all_param			= ParseUInt32(line, 126);
			m_job_bonus_id						= new ushort[JOB_BONUS_NUM];
			for(int i = 0; i < JOB_BONUS_NUM; ++i)
			{
				m_job_bonus_id[i]				= ParseUInt16(line, 127+i);
			}
			m_prize_job_bonus_type				= new byte[JOB_BONUS_NUM];
			for(int i = 0; i < JOB_BONUS_NUM; ++i)
			{
				m_prize_job_bonus_type[i]		= ParseByte(line, 130+i);
			}
			m_prize_job_bonus_param				= new uint[JOB_BONUS_NUM];
			for(int i = 0; i < JOB_BONUS_NUM; ++i)
			{
				// Param k in columns 133-135 pairs with type k in 130-132 and bonus id k in
				// 127-129.
				m_prize_job_bonus_param[i]		= ParseUInt32(line, 133+i);
			}
			m_first_zero_f						= ParseBool(line, 136);
			
			// 後から追加
			m_prize_job_bonus_all_count			= ParseUInt32(line, 137);
			m_prize_job_bonus_count				= new uint[JOB_BONUS_NUM];
			for(int i = 0; i < JOB_BONUS_NUM; ++i)
			{
				// Per-bonus counts fill columns 138-140 after the all-clear count at 137, so the
				// highest column read is 140.
				m_prize_job_bonus_count[i]		= ParseUInt32(line, 138+i);
			}
		}
	}

	// 名前
	public string Name
	{
		get {return m_name;}
	}

	// 開始に必要なプレイポイント
	public byte PlaypointCost
	{
		get {return m_playpoint_cost;}
	}

	// 獲得魂
	public uint GetHaku
	{
		get {return m_get_haku;}
	}

	// 獲得経験値
	public uint GetExperience
	{
		get {return m_get_experience;}
	}

	// 獲得御霊経験値
	public uint GetExperienceMitama
	{
		get {return m_get_experience_mitama;}
	}

	// 難易度
	public DifficultyType DifficultyType
	{
		get {return (DifficultyType)m_difficulty_type;}
	}

	// 制限カテゴリ
	public LimitCategory LimitCategory
	{
		get {return (LimitCategory)m_limit_category;}
	}

	// ライブ属性
	public JobAttribute JobAttribute
	{
		get {return (JobAttribute)m_job_attribute;}
	}

	// バトル背景ID
	public ushort BattleBgID
	{
		get {return m_battle_bg_id;}
	}

	// 開始時イベントID
	public ushort StartEventID
	{
		get {return m_start_event_id;}
	}

	// 終了時イベントID
	public ushort EndEventID
	{
		get {return m_end_event_id;}
	}

	// 出現する侵域ID
	public ushort BelongAreaID
	{
		get {return m_belong_area_id;}
	}
	
	// 戦闘数
	public byte BattleCount
	{
		get {return m_battle_count;}
	}

	// 全制覇賞のｼﾞｮﾌﾞﾎﾞｰﾅｽ報酬の種類
	public PresentType PrizeJobBonusAllType
	{
		get { return (PresentType)m_prize_job_bonus_all_type; }
	}

	// 全制覇賞のｼﾞｮﾌﾞﾎﾞｰﾅｽ報酬のアイテムの項目の値。スキルなら技ID、升スキルなら升ID
	public uint PrizeJobBonusAllParam
	{
		get { return m_prize_job_bonus_all_param; }
	}

	// 全制覇賞更新時のご褒美の数
	public uint PrizeJobBonusAllCount
	{
		get { return m_prize_job_bonus_all_count; }
	}

	// 初回はドロップ無しフラグ
	public bool FirstZeroF
	{
		get {return m_first_zero_f;}
	}

	// アクティブフラグ取得
	public bool ActiveF
	{
		get {return m_active_f;}
	}

	// 戦闘する鬼の種類取得
	public OniType BattleOniType(int _battle)
	{
		// Bounds use BATTLE_NUM rather than BattleCount, so an index past the battle count still
		// reads a parsed slot.
		if(_battle < 0 || BATTLE_NUM <= _battle)return OniType.OT_START;
		return (OniType)m_battle_oni_type[_battle];
	}

	// 戦闘する鬼ID
	public ushort BattleOniID(int _battle, int _index)
	{
		// Returns 0 if either index is outside its range, which cannot be told apart from a stored
		// id of 0.
		if(_battle < 0 || BATTLE_NUM <= _battle || _index < 0 || ENEMY_NUM <= _index)return 0;
		return m_battle_oni_id[_battle, _index];
	}

	// 戦闘する鬼の強さ
	public byte BattleOniLevel(int _battle, int _index)
	{
		if(_battle < 0 || BATTLE_NUM <= _battle || _index < 0 || ENEMY_NUM <= _index)return 0;
		return m_battle_oni_level[_battle, _index];
	}
	
	// 前半クリアジョブボーナスID
	public ushort JobBonusID(int _index)
	{
		// The bonus arrays share the 0-2 range, so index k here pairs with PrizeJobBonusType,
		// PrizeJobBonusParam and PrizeJobBonusCount at k.
		if(_index < 0 || JOB_BONUS_NUM <= _index)return 0;
		return m_job_bonus_id[_index];
	}

	// 全最後までクリアしたご褒美のｼﾞｮﾌﾞﾎﾞｰﾅｽの種類
	public PresentType PrizeJobBonusType(int _index)
	{
		if(_index < 0 || JOB_BONUS_NUM <= _index)return PresentType.PT_START;
		// The raw byte is cast without checking, so values outside PresentType's declared members
		// pass through.
		return (PresentType)m_prize_job_bonus_type[_index];
	}

	// 全最後までクリアしたご褒美のｼﾞｮﾌﾞﾎﾞｰﾅｽ報酬のアイテムの項目の値。スキルなら技ID、升スキルなら升ID
	public uint PrizeJobBonusParam(int _index)
	{
		if(_index < 0 || JOB_BONUS_NUM <= _index)return 0;
		return m_prize_job_bonus_param[_index];
	}
	
	// 全最後までクリアしたご褒美のｼﾞｮﾌﾞﾎﾞｰﾅｽの数
	public uint PrizeJobBonusCount(int _index)
	{
		if(_index < 0 || JOB_BONUS_NUM <= _index)return 0;
		// Reads from columns 138-140; PrizeJobBonusAllCount holds the separate all-clear count
		// from column 137.
		return m_prize_job_bonus_count[_index];
	}
}

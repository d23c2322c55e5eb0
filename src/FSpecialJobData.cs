/*
 * Parses special job rows of 141 tab-separated columns into records and serves their fields by ID.
 * Each record holds costs, rewards, display IDs, the owning special area, per-battle enemy setups
 * for ten battles of five slots, three job bonus rewards, an all-clear reward and two flags. The
 * constructor walks the row with a moving column cursor, so each block's position depends on the
 * sizes of every block before it. FArraySpecialJobData resolves records through FindByID, and each
 * getter returns 0, false, an empty string or an enum's START member when the ID is absent.
 */
using System;
using UnityEngine;

// ============================================================
// スペシャルジョブ一つ名データ
// ============================================================
public class FSpecialJobData : FixBase
{
	/// <summary>
	/// The constants below size both the arrays and the column blocks in the row, so changing any
	/// one shifts every later column of the table format.
	/// </summary>
	public const int BATTLE_NUM				= 10;	// 戦闘数

	public const int ENEMY_NUM				= 5;	// １戦闘で出現する最大数
	public const int DROP_NUM				= 2;	// ドロップアイテム数
	public const int JOB_BONUS_NUM			= 3;	// jobボーナス数

	private byte			m_playpoint_cost		= 0;		// 消費プレイポイント
	private uint			m_get_haku				= 0;		// クリアしたら手に入る白数
	private uint			m_get_experience		= 0;		// クリアしたら手に入れられる経験値		
	private uint			m_get_experience_mitama	= 0;		// クリアしたら手に入れられる御霊経験値	
	private byte			m_difficulty_type		= 0;		// 挑戦難易度
	private byte			m_limit_category		= 0;		// 制限カテゴリー
	private byte			m_job_attribute			= 0;		// jobの属性
	private ushort			m_battle_bg_id			= 0;		// 戦闘画面背景画像ID
	private ushort			m_start_event_id		= 0;		// 戦闘前に発生するイベントID
	private ushort			m_end_event_id			= 0;		// 戦闘後に発生するイベントID
	private ushort			m_belong_special_area_id= 0;		// 所属スペシャルエリアID

	/// <summary>
	/// Read from column 13; the per-battle arrays are still filled for all BATTLE_NUM battles,
	/// whatever this count is.
	/// </summary>
	private byte			m_battle_count			= 0;		// 戦闘数
	private byte[]			m_battle_oni_type		= null;		// 戦闘毎の鬼種別
	/// <summary>
	/// Indexed as [battle, enemy slot], while the row stores these values enemy slot first (see the
	/// constructor).
	/// </summary>
	private ushort [,]		m_battle_oni_id			= null;		// 戦闘毎出現するモンスターID
	private byte [,]		m_battle_oni_level		= null;		// 戦闘毎出現するモンスターレベル

	private byte			m_prize_job_bonus_all_type	= 0;	// 全クリ報酬 効果種別
	private uint			m_prize_job_bonus_all_param	= 0;	// 全クリ報酬 パラメータ
	private uint			m_prize_job_bonus_all_count	= 0;	// 全クリ報酬 数
	private ushort [] 		m_job_bonus_id				= null;	// スペシャルジョブ報酬
	private byte []			m_prize_job_bonus_type		= null; // スペシャルジョブ報酬 効果種別
	private uint []			m_prize_job_bonus_param		= null; // スペシャルジョブ報酬 パラメータ
	private uint []			m_prize_job_bonus_count		= null; // スペシャルジョブ報酬 数

	private bool			m_first_zero_f				= false;// 初回挑戦無料フラグ
	private bool			m_active_f					= false;// 有効フラグ

	private string			m_name				= string.Empty;		// 名前

	// コンストラクタ
	public FSpecialJobData( string _line )
	{
		if ( _line != null ) {
			string[] work = _line.Split('\t');
			// A column cursor: each scalar read advances it by one, and each array block advances
			// it by its size. After the last block it reaches 141, the total column count.
			int work_index = 0;

			// 値の設定
			m_id					= ParseInt32( work, work_index++ );
			m_name					= work[work_index++];
			m_playpoint_cost		= ParseByte( work, work_index++ );
			m_get_haku				= ParseUInt32( work, work_index++ );
			m_get_experience		= ParseUInt32( work, work_index++ );
			m_get_experience_mitama	= ParseUInt32( work, work_index++ );
			m_difficulty_type		= ParseByte( work, work_index++ );
			m_limit_category		= ParseByte( work, work_index++ );
			m_job_attribute			= ParseByte( work, work_index++ );
			m_battle_bg_id			= ParseUInt16( work, work_index++ );
			m_start_event_id		= ParseUInt16( work, work_index++ );
			m_end_event_id			= ParseUInt16( work, work_index++ );
			m_belong_special_area_id= ParseUInt16( work, work_index++ );
			m_battle_count			= ParseByte( work, work_index++ );

			// Oni types occupy columns 14 to 23, one per battle.
			m_battle_oni_type		= new byte[BATTLE_NUM];
			for( int i = 0; i < BATTLE_NUM; i++ ) {
				m_battle_oni_type[i] = ParseByte( work, work_index+i );
			}
			work_index+=BATTLE_NUM;
			
			m_battle_oni_id			= new ushort [BATTLE_NUM, ENEMY_NUM];
			for( int j = 0; j < BATTLE_NUM; j++ ) {
				for( int i = 0; i < ENEMY_NUM; i++ ) {
					// The row is laid out by enemy slot: slot 0 for battles 0 to 9, then slot 1
					// for all ten battles, and so on. For example, battle 2 and enemy 3 read
					// column 24 + 2 + 3*10 = 56.
					m_battle_oni_id[j,i] = ParseUInt16( work, work_index+j+i*BATTLE_NUM );
				}
			}
			// Advances past the 50 ID columns, 24 to 73, so the level block starts at 74.
			work_index+=ENEMY_NUM*BATTLE_NUM;

			m_battle_oni_level		= new byte [BATTLE_NUM, ENEMY_NUM];
			for( int j = 0; j < BATTLE_NUM; j++ ) {
				for( int i = 0; i < ENEMY_NUM; i++ ) {
					// Uses the same slot-major layout as the IDs; battle 2 and enemy 3 read column
					// 74 + 2 + 30 = 106.
					m_battle_oni_level[j,i] = ParseByte( work, work_index+j+i*BATTLE_NUM );
				}
			}
			work_index+=ENEMY_NUM*BATTLE_NUM;

			// Columns 124 to 126 hold the active flag, the all-clear type and the all-clear param.
			// The all-clear count is not read here but at column 137, after the bonus blocks.
			m_active_f				= ParseBool(work, work_index++); 
			m_prize_job_bonus_all_type	= ParseByte( work, work_index++ );
			m_prize_job_bonus_all_param	= ParseUInt32( work, work_index++ );

			// Bonus IDs come from columns 127 to 129, types from 130 to 132 and params from 133 to
			// 135, each as a block of JOB_BONUS_NUM values.
			m_job_bonus_id			= new ushort [JOB_BONUS_NUM];
			for( int i = 0; i < JOB_BONUS_NUM; i++ ) {
				m_job_bonus_id[i] = ParseUInt16( work, work_index+i );
			}
			work_index+=JOB_BONUS_NUM;
			
			m_prize_job_bonus_type	= new byte [JOB_BONUS_NUM];
			for( int i = 0; i < JOB_BONUS_NUM; i++ ) {
				m_prize_job_bonus_type[i] = ParseByte( work, work_index+i );
			}
			work_index+=JOB_BONUS_NUM;

			m_prize_job_bonus_param	= new uint [JOB_BONUS_NUM];
			for( int i = 0; i < JOB_BONUS_NUM; i++ ) {
				m_prize_job_bonus_param[i] = ParseUInt32( work, work_index+i );
			}
			work_index+=JOB_BONUS_NUM;

			// Column 136 is the first-try-free flag, placed between the bonus params and the
			// all-clear count.
			m_first_zero_f = ParseBool(work, work_index++);

			// Column 137 holds the all-clear count, read apart from the all-clear type and param
			// at 125 and 126.
			m_prize_job_bonus_all_count	= ParseUInt32( work, work_index++ );

			// Bonus counts come from columns 138 to 140, matching bonus slots 0 to 2 by position.
			m_prize_job_bonus_count	= new uint [JOB_BONUS_NUM];
			for( int i = 0; i < JOB_BONUS_NUM; i++ ) {
				m_prize_job_bonus_count[i] = ParseUInt32( work, work_index+i );
			}
			work_index+=JOB_BONUS_NUM;
		}
	}

	// スペシャルジョブ名取得
	public string Name {
		get { return m_name; }
	}
	// 消費プレイポイント取得
	public byte PlaypointCost {
		get { return m_playpoint_cost; }
	}
	// クリアしたら手に入る白数取得
	public uint GetHaku {
		get { return m_get_haku; }
	}
	// クリアしたら手に入れられる経験値取得
	public uint GetExperience {
		get { return m_get_experience; }
	}
	// クリアしたら手に入れられる御霊経験値取得
	public uint GetExperienceMitama {
		get { return m_get_experience_mitama; }
	}
	// 挑戦難易度取得
	public DifficultyType DifficultyType {
		get { return (DifficultyType)m_difficulty_type; }
	}
	// 制限カテゴリー取得
	public LimitCategory LimitCategory {
		get { return (LimitCategory)m_limit_category; }
	}
	// jobの属性取得
	public JobAttribute JobAttribute {
		get { return (JobAttribute)m_job_attribute; }
	}
	// 戦闘画面背景画像ID取得
	public ushort BattleBgID {
		get { return m_battle_bg_id; }
	}
	// 戦闘前に発生するイベントID取得
	public ushort StartEventID {
		get { return m_start_event_id; }
	}
	// 戦闘後に発生するイベントID取得
	public ushort EndEventID {
		get { return m_end_event_id; }
	}
	// 所属スペシャルエリアID取得
	public ushort BelongSpecialAreaID {
		get { return m_belong_special_area_id; }
	}
	// 戦闘数取得
	public byte BattleCount {
		get { return m_battle_count; }
	}
	// 全クリ報酬 効果種別取得
	public PresentType PrizeJobBonusAllType {
		get { return (PresentType)m_prize_job_bonus_all_type; }
	}
	// 全クリ報酬 パラメータ取得
	public uint PrizeJobBonusAllParam {
		get { return m_prize_job_bonus_all_param; }
	}
	// 全クリ報酬 数取得
	public uint PrizeJobBonusAllCount {
		get { return m_prize_job_bonus_all_count; }
	}
	// 初回挑戦無料フラグ取得
	public bool FirstZeroF {
		get { return m_first_zero_f; }
	}
	// 有効フラグ取得
	public bool ActiveF {
		get { return m_active_f; }
	}
	// 戦闘毎の鬼種別取得
	public OniType BattleOniType( int _battle )
	{
		// Battles outside 0 to 9 return OT_START instead of throwing.
		if (_battle < 0 || BATTLE_NUM <= _battle ){
			return OniType.OT_START;
		}
		return (OniType)m_battle_oni_type[_battle];
	}
	// 戦闘毎出現するモンスターID取得
	public ushort BattleOniID( int _battle, int _index )
	{
		// Both indexes are bounds-checked, so any battle outside 0 to 9 or slot outside 0 to 4
		// yields 0.
		if (_battle < 0 || BATTLE_NUM <= _battle || _index < 0 || ENEMY_NUM <= _index ){
			return 0;
		}
		return m_battle_oni_id[_battle,_index];
	}
	// 戦闘毎出現するモンスターレベル取得
	public byte BattleOniLevel( int _battle, int _index )
	{
		if (_battle < 0 || BATTLE_NUM <= _battle || _index < 0 || ENEMY_NUM <= _index ){
			return 0;
		}
		return m_battle_oni_level[_battle,_index];
	}
	// jobボーナス取得
	public ushort JobBonusID( int _index )
	{
		if (_index < 0 || JOB_BONUS_NUM <= _index ){
			return 0;
		}
		return m_job_bonus_id[_index];
	}
	// スペシャルジョブ報酬 効果種別取得
	public PresentType PrizeJobBonusType( int _index )
	{
		// Indexes outside 0 to 2 return PT_START; the param and count accessors below return 0 for
		// the same indexes.
		if (_index < 0 || JOB_BONUS_NUM <= _index ){
			return PresentType.PT_START;
		}
		return (PresentType)m_prize_job_bonus_type[_index];
	}
	// スペシャルジョブ報酬 パラメータ取得
	public uint PrizeJobBonusParam( int _index )
	{
		if (_index < 0 || JOB_BONUS_NUM <= _index ){
			return 0;
		}
		return m_prize_job_bonus_param[_index];
	}
	// スペシャルジョブ報酬 数取得
	public uint PrizeJobBonusCount( int _index )
	{
		if (_index < 0 || JOB_BONUS_NUM <= _index ){
			return 0;
		}
		return m_prize_job_bonus_count[_index];
	}
};

// ============================================================
// スペシャルジョブテーブル 管理クラス
// ============================================================
public class FArraySpecialJobData : FixArrayBase
{
	// コンストラクタ
	public FArraySpecialJobData()
	{
	}

	// テーブル検索
	public FSpecialJobData FindByID( int _id )
	{
		if (m_htData.ContainsKey(_id) == false)
		{
			return null;
		}
		return m_htData[_id] as FSpecialJobData;
	}

	// スペシャルジョブ名取得
	public string GetName( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.Name;
		}
		return	string.Empty;
	}
	// 消費プレイポイント取得
	public byte GetPlaypointCost( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.PlaypointCost;
		}
		return	0;
	}
	// クリアしたら手に入る白数取得
	public uint GetGetHaku( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.GetHaku;
		}
		return	0;
	}
	// クリアしたら手に入れられる経験値取得
	public uint GetGetExperience( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.GetExperience;
		}
		return	0;
	}
	// クリアしたら手に入れられる御霊経験値取得
	public uint GetGetExperienceMitama( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.GetExperienceMitama;
		}
		return	0;
	}
	// 挑戦難易度取得
	public DifficultyType GetDifficultyType( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.DifficultyType;
		}
		return	DifficultyType.DT_START;
	}
	// 制限カテゴリー取得
	public LimitCategory GetLimitCategory( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.LimitCategory;
		}
		return	LimitCategory.LC_START;
	}
	// jobの属性取得
	public JobAttribute GetJobAttribute( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.JobAttribute;
		}
		return	JobAttribute.JA_START;
	}
	// 戦闘画面背景画像ID取得
	public ushort GetBattleBgID( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.BattleBgID;
		}
		return	0;
	}
	// 戦闘前に発生するイベントID取得
	public ushort GetStartEventID( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.StartEventID;
		}
		return	0;
	}
	// 戦闘後に発生するイベントID取得
	public ushort GetEndEventID( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.EndEventID;
		}
		return	0;
	}
	// 所属スペシャルエリアID取得
	public ushort GetBelongSpecialAreaID( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.BelongSpecialAreaID;
		}
		return	0;
	}
	// 戦闘数取得
	public byte GetBattleCount( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.BattleCount;
		}
		return	0;
	}
	// 戦闘毎の鬼種別取得
	public OniType	GetBattleOniType( int _id, int _battle )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			// The battle index is checked by the record, so both a bad battle and an unknown ID
			// end in OT_START.
			return data.BattleOniType( _battle );
		}
		return	OniType.OT_START;
	}
	// 戦闘毎出現するモンスターID取得
	public ushort	GetBattleOniID( int _id, int _battle, int _index )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			// An unknown ID and an out-of-range battle or slot both return 0, which is
			// indistinguishable from an empty slot stored as 0.
			return data.BattleOniID( _battle, _index );
		}
		return	0;
	}
	// 戦闘毎出現するモンスターレベル取得
	public byte	GetBattleOniLevel( int _id, int _battle, int _index )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.BattleOniLevel( _battle, _index );
		}
		return	0;
	}
	// 全クリ報酬 効果種別取得
	public PresentType GetPrizeJobBonusAllType( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.PrizeJobBonusAllType;
		}
		return	PresentType.PT_START;
	}
	// 全クリ報酬 パラメータ取得
	public uint GetPrizeJobBonusAllParam( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if (data != null) {
			return data.PrizeJobBonusAllParam;
		}
		return	0;
	}
	// 全クリ報酬 数取得
	public uint GetPrizeJobBonusAllCount( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if (data != null) {
			return data.PrizeJobBonusAllCount;
		}
		return	0;
	}
	// スペシャルジョブ報酬 効果種別取得
	public PresentType GetPrizeJobBonusType( int _id, int _index )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			// The index is checked by the record, so this returns PT_START for either an unknown
			// ID or a bad index.
			return data.PrizeJobBonusType( _index );
		}
		return	PresentType.PT_START;
	}
	// スペシャルジョブ報酬 パラメータ取得
	public uint GetPrizeJobBonusParam( int _id, int _index )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.PrizeJobBonusParam( _index );
		}
		return	0;
	}
	// スペシャルジョブ報酬 数取得
	public uint GetPrizeJobBonusCount( int _id, int _index )
	{
		FSpecialJobData data = FindByID( _id );
		if ( data != null ) {
			return data.PrizeJobBonusCount( _index );
		}
		return	0;
	}
	// 初回挑戦無料フラグ取得
	public bool GetFirstZeroF( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if (data != null) {
			return data.FirstZeroF;
		}
		return	false;
	}
	// 有効フラグ取得
	public bool GetActiveF( int _id )
	{
		FSpecialJobData data = FindByID( _id );
		if (data != null) {
			return data.ActiveF;
		}
		return	false;
	}

	// データ生成
	protected override FixBase CreateData( string _line )
	{
		return new FSpecialJobData( _line );
	}
};

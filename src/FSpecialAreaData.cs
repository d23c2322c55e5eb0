/*
 * Parses special-area rows of 21 tab-separated columns into records and looks them up by ID. Each
 * record holds a name, an explanation, client display data, two BGM IDs, up to eight entry special
 * job IDs with their count, a consecutive-battle reward and an active flag. FArraySpecialAreaData
 * stores the records in m_htData. Every getter calls FindByID and returns a fixed default when the
 * ID is missing. GetSpecialJobIndex maps a special job ID to its slot within an area, searching
 * only the first EntrySpecialJobCount slots.
 */
using System;
using UnityEngine;

// ============================================================
// 二つ名スペシャルエリアテーブルデータ
// ============================================================
public class FSpecialAreaData : FixBase
{
	public const int ENTRY_SPECIAL_JOB_NUM	= 8;	// スペシャルミッション挑戦可能回数

	private ushort			m_client_still_id					= 0;	// クライアント表示画像ID
	private byte			m_client_expression_type			= 0;	// クライアント表示表情種別
	private byte			m_normal_bgm_id						= 0;	// 通常戦闘で使うBGMのID
	private byte			m_boss_bgm_id						= 0;	// BOSS戦闘で使うBGMのID
	/// <summary>
	/// Read from column 8 independently of the eight ID columns; only this count bounds the search
	/// in GetSpecialJobIndex.
	/// </summary>
	private byte			m_entry_special_job_count			= 0;	// エントリーできるスペシャルミッション数
	/// <summary>
	/// Holds eight slots filled from columns 9 to 16 whenever the line is non-null, whatever the
	/// count in m_entry_special_job_count.
	/// </summary>
	private ushort[]		m_entry_special_job_id;						// エントリーできるスペシャルミッションID
	private	byte			m_reward_job_bonus_type				= 0;	// 連戦報酬 ボーナス種別
	private uint			m_reward_job_bonus_param			= 0;	// 連戦報酬 パラメータ
	private uint			m_reward_job_bonus_count			= 0;	// 連戦報酬 ボーナス数
	private bool			m_active_f							= false;// 有効フラグ

	private string			m_name				= string.Empty;	// スペシャルエリアの名前
	private string			m_explanation		= string.Empty;	// スペシャルエリアの説明
	private string			m_client_name		= string.Empty;	// クライアント名

	// コンストラクタ
	public FSpecialAreaData( string _line )
	{
		if ( _line != null ) {
			string[] work = _line.Split('\t');
			
			// 値の設定
			m_id				= ParseInt32( work, 0 );
			m_name				= work[1];
			// Turns the two-character sequence backslash-n in the table text into a real line
			// break.
			m_explanation		= work[2].Replace("\\n", "\n");
			m_client_still_id	= ParseUInt16( work, 3 );
			m_client_expression_type	= ParseByte( work, 4 );
			m_client_name		= work[5];
			m_normal_bgm_id		= ParseByte( work, 6 );
			m_boss_bgm_id		= ParseByte( work, 7 );
			m_entry_special_job_count	= ParseByte( work, 8 );

			// The length here is the literal 8, while the loop below uses ENTRY_SPECIAL_JOB_NUM,
			// so these two must change together.
			m_entry_special_job_id = new ushort[8];
			for( int i = 0; i < ENTRY_SPECIAL_JOB_NUM; i++ ) {
				m_entry_special_job_id[i] = ParseUInt16( work, 9+i );
			}

			// Column 17 is the active flag and comes before reward columns 18 to 20, so the column
			// order differs from the field order above.
			m_active_f			= this.ParseBool( work, 17 );

			m_reward_job_bonus_type		= ParseByte( work, 18 );
			m_reward_job_bonus_param	= ParseUInt32( work, 19 );
			m_reward_job_bonus_count	= ParseUInt32( work, 20 );
		}
	}

	// 名前取得
	public string Name {
		get { return m_name; }
	}

	// 説明取得
	public string Explanation {
		get { return m_explanation; }
	}

	// クライアント表示画像ID取得
	public ushort ClientStillID {
		get { return m_client_still_id; }
	}

	// クライアント表示表情種別取得
	public ExpressionType ClientExpressionType {
		// The cast has no range check, so an undefined byte value passes through as a raw
		// ExpressionType number.
		get { return (ExpressionType)m_client_expression_type; }
	}

	// クライアント名の取得
	public string ClientName {
		get { return m_client_name; }
	}

	// 通常戦闘で使うBGMのIDの取得
	public byte NormalBGMID {
		get { return m_normal_bgm_id; }
	}

	// BOSS戦闘で使うBGMのIDの取得
	public byte BossBGMID {
		get { return m_boss_bgm_id; }
	}

	// エントリーできるスペシャルミッション数取得
	public byte EntrySpecialJobCount {
		get { return m_entry_special_job_count; }
	}

	// 連戦報酬 ボーナス種別取得
	public PresentType RewardJobBonusType {
		// The byte is cast straight to PresentType; the meanings of param and count depend on this
		// type.
		get { return (PresentType)m_reward_job_bonus_type; }
	}

	// 連戦報酬 パラメータ取得
	public uint RewardJobBonusParam {
		get { return m_reward_job_bonus_param; }
	}

	// 連戦報酬 ボーナス数取得
	public uint RewardJobBonusCount {
		get { return m_reward_job_bonus_count; }
	}

	// 有効フラグ取得
	public bool ActiveF {
		get { return m_active_f; }
	}

	// エントリーできるスペシャルミッションID
	public ushort EntrySpecialJobID( int _index )
	{
		// Indexes outside 0 to 7 return 0 instead of throwing.
		if (_index < 0 || ENTRY_SPECIAL_JOB_NUM <= _index ){
			return 0;
		}
		return m_entry_special_job_id[_index];
	}

	/// <summary>
	/// Returns the first slot below EntrySpecialJobCount whose ID matches, or -1 when none does.
	/// For example, with a count of 3 and IDs 40, 41, 42, asking for 42 returns 2, while an ID
	/// stored only in slot 5 returns -1. Slots at 8 and above read as 0 through EntrySpecialJobID,
	/// so a count above 8 never indexes past the array.
	/// </summary>
	public int GetSpecialJobIndex( int _special_job_id )
	{
		for( int i = 0; i < EntrySpecialJobCount; i++ ) {
			if( EntrySpecialJobID(i) == _special_job_id ) {
				return i;
			}
		}
		return -1;
	}
};

// ============================================================
// 二つ名スペシャルエリアテーブル管理クラス
// ============================================================
public class FArraySpecialAreaData : FixArrayBase
{
	// コンストラクタ
	public FArraySpecialAreaData()
	{
	}

	// テーブル検索
	public FSpecialAreaData FindByID( int _id )
	{
		if (m_htData.ContainsKey(_id) == false)
		{
			return null;
		}
		return m_htData[_id] as FSpecialAreaData;
	}

	// 名前取得
	public string GetName( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.Name;
		}
		return	string.Empty;
	}
	// 説明取得
	public string GetExplanation( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.Explanation;
		}
		return	string.Empty;
	}
	// クライアント表示画像ID取得
	public ushort GetClientStillID( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.ClientStillID;
		}
		return	0;
	}
	// クライアント表示表情種別取得
	public ExpressionType GetClientExpressionType( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.ClientExpressionType;
		}
		// Unknown areas report ET_START as their expression type.
		return	ExpressionType.ET_START;
	}

	// クライアント名の取得
	public string GetClientName( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.ClientName;
		}
		return string.Empty;
	}

	// 通常戦闘BGM取得
	public byte GetNormalBGMID( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.NormalBGMID;
		}
		return 0;
	}

	// BOSS戦闘BGM取得
	public byte GetBossBGMID( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.BossBGMID;
		}
		return 0;
	}

	// エントリーできるスペシャルミッション数取得
	public byte GetEntrySpecialJobCount( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.EntrySpecialJobCount;
		}
		return	0;
	}
	// エントリーできるスペシャルミッションID
	public ushort GetEntrySpecialJobID( int _id, int _index )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.EntrySpecialJobID( _index );
		}
		return	0;
	}

	// 連戦報酬 ボーナス種別取得
	public PresentType GetRewardJobBonusType( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.RewardJobBonusType;
		}
		// Unknown areas report PT_START as their reward type, alongside a param and count of 0.
		return	PresentType.PT_START;
	}
	// 連戦報酬 パラメータ取得
	public uint GetRewardJobBonusParam( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.RewardJobBonusParam;
		}
		return	0;
	}
	// 連戦報酬 ボーナス数取得
	public uint GetRewardJobBonusCount( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.RewardJobBonusCount;
		}
		return	0;
	}

	// 有効フラグ取得
	public bool GetActiveF( int _id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.ActiveF;
		}
		return	false;
	}
	/// <summary>
	/// Returns -1 both for an unknown area ID and for a job that is not in the area, so the result
	/// alone does not tell these cases apart.
	/// </summary>
	public int GetSpecialJobIndex( int _id, int _special_job_id )
	{
		FSpecialAreaData data = FindByID( _id );
		if ( data != null ) {
			return data.GetSpecialJobIndex( _special_job_id );
		}
		return	-1;
	}

	// データ生成
	protected override FixBase CreateData( string _line )
	{
		return new FSpecialAreaData( _line );
	}
};

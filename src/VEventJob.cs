using UnityEngine;

/*=============================================================================
 * クラス     : VEventJob
 * ファイル名 : VEventJob.cs
 * 概要       : イベントクエストデータクラス
 * 作成日     : 2014/12/2
 * 更新日     : 2014/12/2
 * 更新内容   : 作成
 =============================================================================*/
public class VEventJob
{
	/// <summary> クエストID </summary>
	private ushort m_event_job_id = 0;
	/// <summary> ステータス </summary>
	private byte m_status = 0;
	/// <summary> ステータス(イベント用) </summary>
	private byte m_event_status = 0;
	/// <summary> ステータス(ボーナス用) </summary>
	private byte m_bonus_status = 0;
	/// <summary> クエストカウンタ </summary>
	private uint m_counter = 0;
	/// <summary> 固定データアクセッサ </summary>
	private FEventJobData m_fix = null;


	/// <summary> コンストラクタ </summary>
	public VEventJob( S_RECV_EVENT_AREA_DATA _param, int _id )
	{
		// A null _param leaves m_fix null, so every getter then returns its default.
		if ( _param != null )
		{
			m_event_job_id    = _param.m_event_job_id[_id];
			m_status          = _param.m_event_job_status[_id];
			m_event_status    = _param.m_event_job_event_status[_id];
			m_bonus_status    = _param.m_event_job_bonus_status[_id];
			m_counter		  = _param.m_event_job_counter[_id];
			// Every getter and SetEventStatus depend on this lookup; a null result makes the entry
			// read as empty and ignore writes.
			m_fix             = DataManager.GetEventJob( m_event_job_id );
		}

		return;
	}

	/// <summary> コンストラクタ </summary>
	public VEventJob( S_RECV_RESTART_BATTLE_DATA _param )
	{
		if ( _param != null )
		{
			m_event_job_id    = _param.m_job_id;
			m_status          = _param.m_status;
			m_event_status    = _param.m_event_status;
			m_bonus_status    = _param.m_bonus_status;
			m_counter		  = _param.m_counter;
			m_fix             = DataManager.GetEventJob( m_event_job_id );
		}
		return;
	}


	/// <summary> クエストID </summary>
	public ushort GetEventJobID()
	{
		if ( IsValidData() == true ) return ( m_event_job_id );
		return ( 0 );
	}

	/// <summary> ステータス </summary>
	public StatusType GetStatus()
	{
		if ( IsValidData() == true ) return ( (StatusType)m_status );
		return ( StatusType.STT_START );
	}

	/// <summary> ステータス(イベント用) </summary>
	public byte GetEventStatus()
	{
		if ( IsValidData() == true ) return ( m_event_status );
		return ( 0 );
	}

	/// <summary> ステータス(イベント用)を設定 </summary>
	public void SetEventStatus( byte _value )
	{
		// While m_fix is null the value is discarded.
		if ( IsValidData() == true ) m_event_status =  _value;
	}

	/// <summary> ステータス(ボーナス用) </summary>
	public bool GetBonusStatus( int _index )
	{
		if ( IsValidData( _index ) == true )
		{
			// Each _index selects one bit of the bonus byte. Example: a byte of 5 (binary 101)
			// gives true for 0 and 2 and false for 1.
			byte status = (byte)( 1 << _index );
			// Only bits 0 to 2 can be read, since IsValidData rejects other indexes.
			return ( ( m_bonus_status & status ) == status ) ? ( true ) : ( false );
		}
		return ( false );
	}

	/// <summary> イベントクエストカウンタ </summary>
	public uint GetCounter()
	{
		if ( IsValidData() == true ) return ( m_counter );
		return ( 0 );
	}

	/// <summary> クエスト名称 </summary>
	public string GetName()
	{
		if ( IsValidData() == true ) return ( m_fix.Name );
		return ( string.Empty );
	}

	/// <summary> プレイポイント消費量 </summary>
	public byte GetPlaypointCost()
	{
		if ( IsValidData() == true ) return ( m_fix.PlaypointCost );
		return ( 0 );
	}

	/// <summary> 獲得ハク量 </summary>
	public uint GetGetHaku()
	{
		if ( IsValidData() == true ) return ( m_fix.GetHaku );
		return ( 0 );
	}

	/// <summary> 獲得経験値 </summary>
	public uint GetGetExperience()
	{
		if ( IsValidData() == true ) return ( m_fix.GetExperience );
		return ( 0 );
	}

	/// <summary> 難易度種別 </summary>
	public DifficultyType GetDifficultyType()
	{
		if ( IsValidData() == true ) return ( m_fix.DifficultyType );
		return ( DifficultyType.DT_START );
	}

	/// <summary> 推奨レベルカテゴリ </summary>
	public LimitCategory GetLimitCategory()
	{
		if ( IsValidData() == true ) return ( m_fix.LimitCategory );
		return ( LimitCategory.LC_START );
	}

	/// <summary> 属性 </summary>
	public JobAttribute GetJobAttribute()
	{
		if ( IsValidData() == true ) return ( m_fix.JobAttribute );
		return ( JobAttribute.JA_START );
	}

	/// <summary> 所属イベントエリアID </summary>
	public ushort GetBelongEventAreaID()
	{
		if ( IsValidData() == true ) return ( m_fix.BelongEventAreaID );
		return ( 0 );
	}

	/// <summary> クエストバトル開始数 </summary>
	public byte GetBattleCount()
	{
		if ( IsValidData() == true ) return ( m_fix.BattleCount );
		return ( 0 );
	}

	/// <summary> クエストバトル鬼種別 </summary>
	public OniType GetBattleOniType( int _battle )
	{
		// _battle is not range-checked here; it goes to the fixed data as is.
		if ( IsValidData() == true ) return ( m_fix.BattleOniType( _battle ) );
		return ( OniType.OT_START );
	}

	/// <summary> クエストバトル鬼ID </summary>
	public ushort GetBattleOniID( int _battle, int _index )
	{
		if ( IsValidData() == true ) return ( m_fix.BattleOniID( _battle, _index ) );
		return ( 0 );
	}

	/// <summary> クエストバトル鬼レベル </summary>
	public byte GetBattleOniLevel( int _battle, int _index )
	{
		if ( IsValidData() == true ) return ( m_fix.BattleOniLevel( _battle, _index ) );
		return ( 0 );
	}


	/// <summary> データ正常判定 </summary>
	private bool IsValidData( int _index = 0 )
	{
		if ( m_fix == null ) return ( false );
		// 3 bounds the bonus bit index used by GetBonusStatus.
		if ( ( _index < 0 ) || ( 3 <= _index ) ) return ( false );
		return ( true );
	}
}

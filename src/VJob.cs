/// <summary>
/// Holds one job's server-side state (ID, status bytes and counter) and pairs it with the job's
/// master record from DataManager.GetJob. Every getter first calls IsValidData, which fails when no
/// master record was found, so a job whose ID is missing from the master data returns default
/// values even for the server fields. Bonus status is a bit field read one bit at a time, for
/// indices 0 to 2.
/// </summary>
public class VJob
{
	public													VJob( S_RECV_AREA_DATA _param, int _id )
	{
		if( _param != null )
		{
			// Reads column `_id` of the area packet's parallel job arrays.
			m_job_id											= _param.m_job_id[ _id ];
			m_status											= _param.m_job_status[ _id ];
			m_event_status										= _param.m_job_event_status[ _id ];
			m_bonus_status										= _param.m_job_bonus_status[ _id ];
			m_counter											= _param.m_job_counter[ _id ];
			// Must come after `m_job_id` is set, since the lookup uses it. If this returns null,
			// every getter falls back to its default.
			m_fix												= DataManager.GetJob( m_job_id );
		}
	}
	/// <summary>
	/// Builds the job from a single resumed-battle packet, with no index.
	/// </summary>
	public													VJob( S_RECV_RESTART_BATTLE_DATA _param )
	{
		if( _param != null )
		{
			m_job_id											= _param.m_job_id;
			m_status											= _param.m_status;
			m_event_status										= _param.m_event_status;
			m_bonus_status										= _param.m_bonus_status;
			m_counter											= _param.m_counter;
			m_fix												= DataManager.GetJob( m_job_id );
		}
	}

	/// <summary>
	/// Returns 0 when the master record is missing, even though `m_job_id` holds the packet value.
	/// </summary>
	public												ushort GetJobID()
	{
		if( IsValidData() )
		{
			return m_job_id;
		}
		return 0;
	}
		/// <summary>
		/// The raw status byte is cast straight to StatusType; STT_START is the fallback.
		/// </summary>
		public												StatusType GetStatus()
		{
			if( IsValidData() )
			{
				return ( StatusType )m_status;
			}
			return StatusType.STT_START;
		}
		public												byte GetEventStatus()
		{
			if( IsValidData() )
			{
				return m_event_status;
			}
			return 0;
		}
			public											void SetEventStatus( byte _value )
			{
				if( IsValidData() )
				{
					m_event_status								= _value;
				}
			}
		/// <summary>
		/// The index must be 0, 1 or 2 and selects one bit of `m_bonus_status`.
		/// </summary>
		public												bool GetBonusStatus( int _index )
		{
			if( IsValidData( _index ) )
			{
				// For example, index 2 gives mask 4, so a status of 5 (binary 101) returns true
				// and a status of 3 returns false.
				byte mask										= ( byte )( ( byte )1 << _index );
				return ( ( m_bonus_status & mask ) == mask ) ? ( true ) : ( false );
			}
			return false;
		}
		public												uint GetCounter()
		{
			if( IsValidData() )
			{
				return m_counter;
			}
			return 0;
		}
	/// <summary>
	/// The getters from here on read the master record instead of the packet fields.
	/// </summary>
	public												string GetName()
	{
		if( IsValidData() )
		{
			return m_fix.Name;
		}
		return string.Empty;
	}
	public												byte GetPlaypointCost()
	{
		if( IsValidData() )
		{
			return m_fix.PlaypointCost;
		}
		return 0;
	}
	public												uint GetGetHaku()
	{
		if( IsValidData() )
		{
			return m_fix.GetHaku;
		}
		return 0;
	}
	public												uint GetGetExperience()
	{
		if( IsValidData() )
		{
			return m_fix.GetExperience;
		}
		return 0;
	}
	public												DifficultyType GetDifficultyType()
	{
		if( IsValidData() )
		{
			return m_fix.DifficultyType;
		}
		return DifficultyType.DT_START;
	}
	public												LimitCategory GetLimitCategory()
	{
		if( IsValidData() )
		{
			return m_fix.LimitCategory;
		}
		return LimitCategory.LC_START;
	}
	public												JobAttribute GetJobAttribute()
	{
		if( IsValidData() )
		{
			return m_fix.JobAttribute;
		}
		return JobAttribute.JA_START;
	}
	public												ushort GetBelongAreaID()
	{
		if( IsValidData() )
		{
			return m_fix.BelongAreaID;
		}
		return 0;
	}
	public												byte GetBattleCount()
	{
		if( IsValidData() )
		{
			return m_fix.BattleCount;
		}
		return 0;
	}
	/// <summary>
	/// `_battle` and `_index` are passed to the master record unchecked; only the existence of the
	/// record is tested here.
	/// </summary>
	public												OniType GetOniType( int _battle )
	{
		if( IsValidData() )
		{
			return m_fix.BattleOniType( _battle );
		}
		return OniType.OT_START;
	}
	public												ushort GetBattleOniID( int _battle, int _index )
	{
		if( IsValidData() )
		{
			return m_fix.BattleOniID( _battle, _index );
		}
		return 0;
	}
	public												byte GetBattleOniLevel( int _battle, int _index )
	{
		if( IsValidData() )
		{
			return m_fix.BattleOniLevel( _battle, _index );
		}
		return 0;
	}

	/// <summary>
	/// The default index 0 lets the calls without an argument check only that the master record
	/// exists.
	/// </summary>
	private												bool IsValidData( int _index = 0 )
	{
		if( m_fix == null )
		{
			return false;
		}
		if( _index < 0 || 3 <= _index )
		{
			return false;
		}
		return true;
	}

	private 											ushort					m_job_id;
	private  											byte					m_status;
	private  											byte					m_event_status;
	private 											byte					m_bonus_status;
	private 											uint             		m_counter;
	private												FJobData				m_fix;
}

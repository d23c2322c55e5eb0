/*
 * Turns one tab-separated text line into a branch job record and keeps those records in a
 * collection looked up by integer ID. A record holds costs, rewards and event and area IDs, plus
 * fixed-size slot arrays of dispose IDs and job bonuses. FArrayBranchJobData builds each record
 * through its CreateData override and answers queries by ID. Each of its getters calls FindByID
 * and falls back to zero, false, an empty string or an enum's *_START member when no record has
 * that ID. The indexed accessors add a second fallback for indexes outside the fixed slot counts,
 * so an out-of-range index yields the same kind of default rather than an array exception.
 */
using System;

public class FBranchJobData : FixBase
{
	/// <summary>
	/// Fixed number of dispose-ID slots; the constructor reads this many columns, 14 through 18,
	/// whatever m_branch_dispose_count says.
	/// </summary>
	public const int BRANCH_DISPOSE_NUM = 5;
	/// <summary>
	/// Number of per-bonus slots; each of the four bonus arrays holds this many entries, read from
	/// consecutive column blocks starting at 22, 25, 28 and 33.
	/// </summary>
	public const int JOB_BONUS_NUM      = 3;

	private string m_name = string.Empty;
	
	private byte m_playpoint_cost;
	private uint m_get_haku;
	private uint m_get_experience;
	private uint m_get_experience_mitama;
	private byte m_difficulty_type;
	private byte m_limit_category;
	private byte m_job_attribute;
	private ushort m_battle_bg_id;
	private ushort m_start_event_id;
	private ushort m_end_event_id;
	private ushort m_belong_branch_area_id;
	private byte m_branch_dispose_count;
	private ushort[] m_branch_dispose_id;
	/// <summary>
	/// Single "all" prize, parsed from columns 20, 21 and 32; its count sits after the per-bonus
	/// blocks, not beside its type and param.
	/// </summary>
	private byte m_prize_job_bonus_all_type;
	private uint m_prize_job_bonus_all_param;
	private uint m_prize_job_bonus_all_count;

	/// <summary>
	/// Parallel arrays: index i across these four describes the same bonus slot.
	/// </summary>
	private ushort[] m_job_bonus_id;
	private byte[] m_prize_job_bonus_type;
	private uint[] m_prize_job_bonus_param;
	private uint[] m_prize_job_bonus_count;

	private bool m_first_zero_f;
	private bool m_active_f;


	/// <summary>
	/// Builds the record from one line by fixed column position, so inserting or reordering a
	/// column in the source data shifts every later field. A null line leaves every field at its
	/// default and the arrays null, so the indexed accessors only work on records built from a real
	/// line.
	/// </summary>
	public FBranchJobData( string _line )
	{
		if( _line != null )
		{
			// "\t"[0] is the tab character, so Split gets a single char separator; empty columns
			// between adjacent tabs are kept, which preserves column positions.
			string[] data = _line.Split("\t"[0]);
			
			m_id   = ParseInt32( data, 0 );
			// The name is stored raw, without trimming; reading data[1] throws
			// IndexOutOfRangeException when the line has no second column.
			m_name = data[1];
			
			m_playpoint_cost         = ParseByte( data, 2 );
			m_get_haku               = ParseUInt32( data, 3 );
			m_get_experience         = ParseUInt32( data, 4 );
			m_get_experience_mitama  = ParseUInt32( data, 5 );
			m_difficulty_type        = ParseByte( data, 6 );
			m_limit_category         = ParseByte( data, 7 );
			m_job_attribute          = ParseByte( data, 8 );
			m_battle_bg_id           = ParseUInt16( data, 9 );
			m_start_event_id         = ParseUInt16( data, 10 );
			m_end_event_id           = ParseUInt16( data, 11 );
			m_belong_branch_area_id  = ParseUInt16( data, 12 );
			
			// The count of used dispose slots is stored on its own; the loop below still fills all
			// five slots.
			m_branch_dispose_count = ParseByte( data, 13 );
			
			m_branch_dispose_id = new ushort[BRANCH_DISPOSE_NUM];
			for( int i = 0; i < BRANCH_DISPOSE_NUM; i++ )
			{
				// Slot i comes from column 14 + i, e.g. slot 4 from column 18, which is why the
				// active flag follows at column 19.
				m_branch_dispose_id[i] = ParseUInt16( data, 14 + i );
			}
			
			m_active_f               = ParseBool( data, 19 );
			
			m_prize_job_bonus_all_type  = ParseByte( data, 20 );
			m_prize_job_bonus_all_param = ParseUInt32( data, 21 );

			m_job_bonus_id = new ushort[JOB_BONUS_NUM];
			for( int i = 0; i < JOB_BONUS_NUM; i++ )
			{
				m_job_bonus_id[i] = ParseUInt16( data, 22 + i );
			}

			m_prize_job_bonus_type = new byte[JOB_BONUS_NUM];
			for( int i = 0; i < JOB_BONUS_NUM; i++ )
			{
				m_prize_job_bonus_type[i] = ParseByte( data, 25 + i );
			}
			
			m_prize_job_bonus_param = new uint[JOB_BONUS_NUM];
			for( int i = 0; i < JOB_BONUS_NUM; i++ )
			{
				m_prize_job_bonus_param[i] = ParseUInt32( data, 28 + i );
			}
			
			// The first-zero flag sits at column 31, between the bonus params (columns 28–30) and
			// the all-count (column 32).
			m_first_zero_f = ParseBool( data, 31 );
			
			m_prize_job_bonus_all_count = ParseUInt32( data, 32 );
			
			m_prize_job_bonus_count = new uint[JOB_BONUS_NUM];
			for( int i = 0; i < JOB_BONUS_NUM; i++ )
			{
				// Counts use columns 33–35, the last ones this constructor reads.
				m_prize_job_bonus_count[i] = ParseUInt32( data, 33 + i );
			}
		}
	}
	
	public	string		Name
	{
		get{ return m_name; }
	}
	
	public	byte		PlaypointCost
	{
		get{ return m_playpoint_cost; }
	}
	
	public	uint		GetHaku
	{
		get{ return m_get_haku; }
	}
	
	public	uint		GetExperience
	{
		get{ return m_get_experience; }
	}

	public	uint		GetExperienceMitama
	{
		get{ return m_get_experience_mitama; }
	}

	public	DifficultyType	DifficultyType
	{
		// Unchecked cast: a byte with no matching DifficultyType member still converts without
		// error, and the same holds for the other enum properties here.
		get{ return (DifficultyType)m_difficulty_type; }
	}

	public	LimitCategory	LimitCategory
	{
		get{ return (LimitCategory)m_limit_category; }
	}

	public	JobAttribute	JobAttribute
	{
		get{ return (JobAttribute)m_job_attribute; }
	}
	
	public	ushort		BattleBgID
	{
		get{ return m_battle_bg_id; }
	}
	
	public	ushort		StartEventID
	{
		get{ return m_start_event_id; }
	}
	
	public	ushort		EndEventID
	{
		get{ return m_end_event_id; }
	}
	
	public	ushort		BelongBranchAreaID
	{
		get{ return m_belong_branch_area_id; }
	}
	
	public	byte		BranchDisposeCount
	{
		get{ return m_branch_dispose_count; }
	}

	public	PresentType	PrizeJobBonusAllType
	{
		get{ return (PresentType)m_prize_job_bonus_all_type; }
	}
	
	public	uint		PrizeJobBonusAllParam
	{
		get{ return m_prize_job_bonus_all_param; }
	}
	
	public	uint		PrizeJobBonusAllCount
	{
		get{ return m_prize_job_bonus_all_count; }
	}

	public	bool		FirstZeroF
	{
		get{ return m_first_zero_f; }
	}

	public	bool		ActiveF
	{
		get{ return m_active_f; }
	}

	/// <summary>
	/// Bounds are the fixed five slots, not BranchDisposeCount, so slots past the count still
	/// return whatever the line held there; index -1 or 5 returns 0.
	/// </summary>
	public ushort BranchDisposeID( int _index )
	{
		if( _index < 0 || BRANCH_DISPOSE_NUM <= _index )
		{
			return 0;
		}
		
		return m_branch_dispose_id[_index];
	}
	
	public ushort JobBonusID( int _index )
	{
		if( _index < 0 || JOB_BONUS_NUM <= _index )
		{
			return 0;
		}

		return m_job_bonus_id[_index];
	}
	
	/// <summary>
	/// Out-of-range indexes return PresentType.PT_START, the same value FArrayBranchJobData returns
	/// for a missing ID.
	/// </summary>
	public PresentType PrizeJobBonusType( int _index )
	{
		if( _index < 0 || JOB_BONUS_NUM <= _index )
		{
			return PresentType.PT_START;
		}

		return (PresentType)m_prize_job_bonus_type[_index];
	}

	public uint PrizeJobBonusParam( int _index )
	{
		if( _index < 0 || JOB_BONUS_NUM <= _index )
		{
			return 0;
		}
		
		return m_prize_job_bonus_param[_index];
	}

	public uint PrizeJobBonusCount( int _index )
	{
		if( _index < 0 || JOB_BONUS_NUM <= _index )
		{
			return 0;
		}
		
		return m_prize_job_bonus_count[_index];
	}
}

public class FArrayBranchJobData : FixArrayBase
{
	public FArrayBranchJobData()
	{}
	
	/// <summary>
	/// Checks ContainsKey before indexing, so a missing ID yields null instead of a failed lookup;
	/// the as cast also yields null if the stored object is not an FBranchJobData.
	/// </summary>
	public FBranchJobData FindByID( int _id )
	{
		if( !m_htData.ContainsKey( _id ) )
		{
			return null;
		}
		
		return m_htData[_id] as FBranchJobData;
	}
	
	public string GetName( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.Name;
		}
		
		return string.Empty;
	}
	
	public byte GetPlaypointCost( int _id )
	{
		FBranchJobData data = FindByID( _id );

		if ( data != null )
		{
			return data.PlaypointCost;
		}
		
		return 0;
	}
	
	public uint GetGetHaku( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.GetHaku;
		}
		
		return 0;
	}
	
	public uint GetGetExperience( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.GetExperience;
		}
		
		return 0;
	}
	
	public uint GetGetExperienceMitama( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.GetExperienceMitama;
		}
		
		return 0;
	}
	
	public	DifficultyType		GetDifficultyType( int _id )
	{
		FBranchJobData data = FindByID( _id );

		if( data != null )
		{
			return data.DifficultyType;
		}

		return DifficultyType.DT_START;
	}

	public	LimitCategory		GetLimitCategory( int _id )
	{
		FBranchJobData data = FindByID( _id );

		if( data != null )
		{
			return data.LimitCategory;
		}
		
		return LimitCategory.LC_START;
	}
	
	public	JobAttribute		GetJobAttribute( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if( data != null )
		{
			return data.JobAttribute;
		}
		
		return JobAttribute.JA_START;
	}

	public ushort GetBattleBgID( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.BattleBgID;
		}
		
		return 0;
	}
	
	public ushort GetStartEventID( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.StartEventID;
		}
		
		return 0;
	}
	
	public ushort GetEndEventID( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.EndEventID;
		}
		
		return 0;
	}
	
	public ushort GetBelongBranchAreaID( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.BelongBranchAreaID;
		}
		
		return 0;
	}
	
	public byte GetBranchDisposeCount( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.BranchDisposeCount;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Two fallbacks stack here: an unknown ID and an out-of-range index both give 0, and the
	/// result alone cannot tell either apart from a stored 0.
	/// </summary>
	public ushort GetBranchDisposeID( int _id, int _index )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.BranchDisposeID( _index );
		}
	
		return 0;
	}

	public PresentType GetPrizeJobBonusAllType( int _id )
	{
		FBranchJobData data = FindByID( _id );

		if ( data != null )
		{
			return data.PrizeJobBonusAllType;
		}

		return PresentType.PT_START;
	}
	
	public uint GetPrizeJobBonusAllParam( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.PrizeJobBonusAllParam;
		}

		return 0;
	}

	public uint GetPrizeJobBonusAllCount( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.PrizeJobBonusAllCount;
		}
		
		return 0;
	}
	
	public PresentType GetPrizeJobBonusType( int _id, int _index )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.PrizeJobBonusType( _index );
		}

		return PresentType.PT_START;
	}
	
	public uint GetPrizeJobBonusParam( int _id, int _index )
	{
		FBranchJobData data = FindByID( _id );

		if ( data != null )
		{
			return data.PrizeJobBonusParam( _index );
		}

		return 0;
	}
	
	public uint GetPrizeJobBonusCount( int _id, int _index )
	{
		FBranchJobData data = FindByID( _id );

		if ( data != null )
		{
			return data.PrizeJobBonusCount( _index );
		}
		
		return 0;
	}
	
	public bool GetFirstZeroF( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.FirstZeroF;
		}
		
		return false;
	}
	
	public bool GetActiveF( int _id )
	{
		FBranchJobData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.ActiveF;
		}
		
		return false;
	}
	
	/// <summary>
	/// Factory override that lets the base collection build this record type from one text line.
	/// </summary>
	protected override FixBase CreateData( string _line )
	{
		return new FBranchJobData( _line );
	}
}

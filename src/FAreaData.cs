/// <summary>
/// Holds per-area settings read from one tab-separated line of 27 columns (0 to 26) and lets
/// callers query them by area ID. FAreaData parses the columns in a fixed order into typed fields.
/// It keeps eight entry-job slots plus a separate count of how many are in use, and GetJobIndex
/// searches only that many. FArrayAreaData finds a record through FindByID. Each GetX wrapper
/// forwards to the record, or returns a default (empty string, 0, false, ET_START, PT_START or -1)
/// when the ID is missing.
/// </summary>
public class FAreaData : FixBase
{
	/// <summary>
	/// Fixed number of entry-job slots; columns 11 to 18 are always read into them, whatever the
	/// entry count says.
	/// </summary>
	public const int ENTRY_JOB_NUM = 8;

	private				string					m_name							=string.Empty;
	private				string					m_explanation					=string.Empty;
	private				string					m_client_name					=string.Empty;
	private	ushort		m_still_id;
	private	ushort		m_client_still_id;
	private	byte		m_client_expression_type;
	private	byte		m_normal_bgm_id;
	private	byte		m_boss_bgm_id;
	private	ushort		m_belong_territory_id;
	/// <summary>
	/// How many of the eight slots are in use; GetJobIndex searches only this many.
	/// </summary>
	private	byte		m_entry_job_count;
	private	ushort[]	m_entry_job_id				=null;
	private short m_pos_x;
	private short m_pos_y;
	private ushort m_size_x;
	private ushort m_size_y;
	private byte m_reward_job_bonus_type;
	private uint m_reward_job_bonus_param;
	private uint m_reward_job_bonus_count;
	private bool		m_active_f;

	public FAreaData( string _line )
	{
		if( _line != null )
		{
			string[] split_array = _line.Split( '\t' );

			m_id			=ParseInt32( split_array, 0 );
			m_name			=split_array[1];
			// Literal backslash-n pairs in the explanation become real line breaks.
			m_explanation	=split_array[2].Replace( "\\n", "\n" );
			m_still_id		=ParseUInt16( split_array, 3 );
			m_client_still_id =ParseUInt16( split_array, 4 );
			m_client_expression_type =ParseByte( split_array, 5 );
			m_client_name	=split_array[6];
			m_normal_bgm_id =ParseByte( split_array, 7 );
			m_boss_bgm_id =ParseByte( split_array, 8 );
			m_belong_territory_id =ParseUInt16( split_array, 9 );
			m_entry_job_count =ParseByte( split_array, 10 );

			m_entry_job_id	=new ushort[ENTRY_JOB_NUM];
			for( int i = 0;i < ENTRY_JOB_NUM;++i )
			{
				// Slot i comes from column 11+i, so slot 7 is column 18 and the position fields
				// start right after, at column 19.
				m_entry_job_id[i] =ParseUInt16( split_array, 11+i );
			}

			m_pos_x			=ParseInt16(split_array, 19);
			m_pos_y			=ParseInt16(split_array, 20);
			m_size_x		=ParseUInt16(split_array, 21);
			m_size_y		=ParseUInt16(split_array, 22);
			// The active flag is read from column 23, before the three reward columns 24 to 26,
			// which is not the order the fields are declared in. Keep these indices in step with
			// the data layout, not with the field list.
			m_active_f		=ParseBool( split_array, 23 );
			m_reward_job_bonus_type	=ParseByte(split_array, 24);
			m_reward_job_bonus_param	=ParseUInt32(split_array, 25);
			m_reward_job_bonus_count	=ParseUInt32(split_array, 26);
		}
	}

	public string		Name					{ get{ return m_name; } }
	public string		Explanation				{ get{ return m_explanation; } }
	public ushort StillID { get{ return m_still_id; } }
	public ushort ClientStillID { get{ return m_client_still_id; } }
	/// <summary>
	/// Casts the stored byte directly to ExpressionType; any byte value passes through unchanged.
	/// </summary>
	public ExpressionType		ClientExpressionType	{ get{ return (ExpressionType)m_client_expression_type; } }
	public string ClientName { get{ return m_client_name; } }
	public byte NormalBGMID { get{ return m_normal_bgm_id; } }
	public byte BossBGMID { get{ return m_boss_bgm_id; } }
	public ushort BelongTerritoryID { get{ return m_belong_territory_id;} }
	public byte EntryJobCount { get{ return m_entry_job_count; } }
	public short PosX { get{ return m_pos_x; } }
	public short PosY { get{ return m_pos_y; } }
	public ushort SizeX { get{ return m_size_x;} }
	public ushort SizeY { get{ return m_size_y;} }
	public PresentType RewardJobBonusType { get{ return (PresentType)m_reward_job_bonus_type;} }
	public uint RewardJobBonusParam { get{ return m_reward_job_bonus_param;} }
	public uint RewardJobBonusCount { get{ return m_reward_job_bonus_count;} }
	public bool ActiveF { get{ return m_active_f; } }

	/// <summary>
	/// Returns 0 for indexes outside 0 to 7 instead of throwing.
	/// </summary>
	public ushort EntryJobID( int _index )
	{
		if( _index < 0 || ENTRY_JOB_NUM <= _index )
		{
			return 0;
		}

		return m_entry_job_id[_index];
	}

	/// <summary>
	/// Linear search over slots 0 to EntryJobCount-1 that returns the first match. For example,
	/// with count 3 and slots {5, 9, 12, 20, ...}, job 9 gives 1 and job 12 gives 2. Job 20 gives
	/// -1, because slot 3 lies beyond the count.
	/// </summary>
	public int GetJobIndex(int _job_id)
	{
		for(int i = 0; i < EntryJobCount; ++i)
		{
			if(EntryJobID(i) == _job_id)
			{
				return i;
			}
		}
		return -1;
	}
}

public class FArrayAreaData : FixArrayBase
{
	public FArrayAreaData()
	{
	}

	/// <summary>
	/// Returns null when no record has this ID; every getter below relies on that null check to
	/// fall back to its default.
	/// </summary>
	public FAreaData FindByID( int _id )
	{
		if( m_htData.ContainsKey( _id ) == false )
		{
			return null;
		}
		return (FAreaData)m_htData[_id];
	}

	//KeyをIDとして、Nameを返す.
	public string GetName( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.Name;
		}

		return string.Empty;
	}

	//KeyをIDとして、Explanationを返す.
	public string GetExplanation( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.Explanation;
		}

		return string.Empty;
	}

	//KeyをIDとして、StillIDを返す.
	public ushort GetStillID( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.StillID;
		}

		return 0;
	}

	//KeyをIDとして、ClientStillIDを返す.
	public ushort GetClientStillID( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.ClientStillID;
		}

		return 0;
	}

	//KeyをIDとして、ClientExpressionTypeを返す.
	public ExpressionType GetClientExpressionType( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.ClientExpressionType;
		}

		// An unknown ID yields ET_START, which looks the same as a record whose stored byte casts
		// to ET_START.
		return ExpressionType.ET_START;
	}

	//KeyをIDとして、ClientNameを返す.
	public string GetClientName( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.ClientName;
		}

		return string.Empty;
	}

	//KeyをIDとして、NormalBGMIDを返す.
	public byte GetNormalBGMID( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.NormalBGMID;
		}

		return 0;
	}

	//KeyをIDとして、BossBGMIDを返す.
	public byte GetBossBGMID( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.BossBGMID;
		}

		return 0;
	}

	//KeyをIDとして、BelongTerritoryIDを返す.
	public ushort GetBelongTerritoryID( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.BelongTerritoryID;
		}

		return 0;
	}
	
	//KeyをIDとして、EntryJobCountを返す.
	public byte GetEntryJobCount( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.EntryJobCount;
		}

		return 0;
	}

	//KeyをIDとして、EntryJobIDを返す.
	public ushort GetEntryJobID( int _id, int _index )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			// Forwards the index unchecked because the record clamps it, so an out-of-range index
			// and an unknown ID both give 0.
			return area_data.EntryJobID( _index );
		}

		return 0;
	}

	//KeyをIDとして、PosXを返す.
	public short GetPosX( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.PosX;
		}

		return 0;
	}

	//KeyをIDとして、PosYを返す.
	public short GetPosY( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.PosY;
		}

		return 0;
	}

	//KeyをIDとして、SizeXを返す.
	public ushort GetSizeX( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.SizeX;
		}

		return 0;
	}

	//KeyをIDとして、SizeYを返す.
	public ushort GetSizeY( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.SizeY;
		}

		return 0;
	}

	//KeyをIDとして、RewardJobBonusTypeを返す.
	public PresentType GetRewardJobBonusType( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.RewardJobBonusType;
		}

		return PresentType.PT_START;
	}

	//KeyをIDとして、RewardJobBonusParamを返す.
	public uint GetRewardJobBonusParam( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.RewardJobBonusParam;
		}

		return 0;
	}

	//KeyをIDとして、RewardJobBonusCountを返す.
	public uint GetRewardJobBonusCount( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.RewardJobBonusCount;
		}

		return 0;
	}

	//KeyをIDとして、ActiveFを返す.
	public bool GetActiveF( int _id )
	{
		FAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.ActiveF;
		}

		return false;
	}

	//KeyをIDとして、JobIndexを返す.
	public int GetJobIndex(int _id, int _job_id)
	{
		// Returns -1 both for an unknown area ID and for a job that is not among the area's
		// counted slots.
		FAreaData area_data =FindByID( _id );
		if(area_data != null)
		{
			return area_data.GetJobIndex(_job_id);
		}
		return -1;
	}

	/// <summary>
	/// Supplies FAreaData as the record type built from each line, matching the cast in FindByID.
	/// </summary>
	protected override FixBase CreateData( string _line )
	{
		return new FAreaData( _line );
	}
}

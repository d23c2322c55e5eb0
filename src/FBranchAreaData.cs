/// <summary>
/// Holds per-branch-area settings parsed from a 21-column tab-separated line and exposes them by
/// ID. It follows the area record but has no still ID, territory, position or size columns, so the
/// later columns shift. The client still ID is column 3, the eight branch-job slots are columns 9
/// to 16, the active flag is 17, and the reward type, parameter and count are 18 to 20.
/// GetBranchJobIndex searches only the first EntryBranchJobCount slots. FArrayBranchAreaData
/// forwards each query through FindByID, returning a default (empty string, 0, false, ET_START,
/// PT_START or -1) for unknown IDs.
/// </summary>
public class FBranchAreaData : FixBase
{
	/// <summary>
	/// Eight slots are always allocated and read from columns 9+i, independent of the count in
	/// column 8.
	/// </summary>
	public const int ENTRY_BRANCH_JOB_NUM = 8;
	private				string					m_name									=string.Empty;
	private				string					m_explanation							=string.Empty;
	private				string					m_client_name					=string.Empty;
	private	ushort		m_client_still_id;
	private	byte		m_client_expression_type;
	private	byte		m_normal_bgm_id;
	private	byte		m_boss_bgm_id;
	private	byte		m_entry_branch_job_count;
	private	ushort[]	m_entry_branch_job_id			=null;
	private byte m_reward_job_bonus_type;
	private uint m_reward_job_bonus_param;
	private uint m_reward_job_bonus_count;
	private bool		m_active_f;

	public FBranchAreaData( string _line )
	{
		if( _line != null )
		{
			string[] split_array = _line.Split( '\t' );

			m_id			=ParseInt32( split_array, 0 );
			m_name			=split_array[1];
			// Literal backslash-n pairs in the explanation become real line breaks.
			m_explanation	=split_array[2].Replace( "\\n", "\n" );
			m_client_still_id =ParseUInt16( split_array, 3 );
			m_client_expression_type =ParseByte( split_array, 4 );
			m_client_name	=split_array[5];
			m_normal_bgm_id =ParseByte( split_array, 6 );
			m_boss_bgm_id =ParseByte( split_array, 7 );
			m_entry_branch_job_count =ParseByte( split_array, 8 );

			m_entry_branch_job_id	=new ushort[ENTRY_BRANCH_JOB_NUM];
			for( int i = 0;i < ENTRY_BRANCH_JOB_NUM;++i )
			{
				m_entry_branch_job_id[i] =ParseUInt16( split_array, 9+i );
			}

			// Here the active flag comes before the rewards, at column 17, right after the last
			// job slot at column 16.
			m_active_f		=ParseBool( split_array, 17 );

			m_reward_job_bonus_type =ParseByte( split_array, 18 );
			m_reward_job_bonus_param =ParseUInt32( split_array, 19 );
			m_reward_job_bonus_count =ParseUInt32( split_array, 20 );
		}
	}

	public string		Name					{ get{ return m_name; } }
	public string		Explanation				{ get{ return m_explanation; } }
	public ushort ClientStillID { get{ return m_client_still_id; } }
	public ExpressionType		ClientExpressionType	{ get{ return (ExpressionType)m_client_expression_type; } }
	public string ClientName { get{ return m_client_name; } }
	public byte NormalBGMID { get{ return m_normal_bgm_id; } }
	public byte BossBGMID { get{ return m_boss_bgm_id; } }
	public byte EntryBranchJobCount { get{ return m_entry_branch_job_count; } }
	public bool ActiveF { get{ return m_active_f; } }
	public PresentType RewardJobBonusType { get{ return (PresentType)m_reward_job_bonus_type; } }
	public uint RewardJobBonusParam { get{ return m_reward_job_bonus_param; } }
	public uint RewardJobBonusCount { get{ return m_reward_job_bonus_count; } }

	/// <summary>
	/// Indexes outside 0 to 7 return 0 instead of throwing.
	/// </summary>
	public ushort EntryBranchJobID( int _index )
	{
		if( _index < 0 || ENTRY_BRANCH_JOB_NUM <= _index )
		{
			return 0;
		}

		return m_entry_branch_job_id[_index];
	}

	/// <summary>
	/// Scans slots 0 to EntryBranchJobCount-1 and returns the first matching index. With count 2
	/// and slots {4, 7, 7, ...}, id 7 gives 1, and an id found only in slot 2 or later gives -1.
	/// </summary>
	public int GetBranchJobIndex(int _branch_job_id)
	{
		for(int i = 0; i < EntryBranchJobCount; ++i)
		{
			if(EntryBranchJobID(i) == _branch_job_id)
			{
				return i;
			}
		}
		return -1;
	}
}

public class FArrayBranchAreaData : FixArrayBase
{
	public FArrayBranchAreaData()
	{
	}

	/// <summary>
	/// Returns null for an unknown ID; the getters below map that to their defaults.
	/// </summary>
	public FBranchAreaData FindByID( int _id )
	{
		if( m_htData.ContainsKey( _id ) == false )
		{
			return null;
		}
		return (FBranchAreaData)m_htData[_id];
	}

	//KeyをIDとして、Nameを返す.
	public string GetName( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.Name;
		}

		return string.Empty;
	}

	//KeyをIDとして、Explanationを返す.
	public string GetExplanation( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.Explanation;
		}

		return string.Empty;
	}

	//KeyをIDとして、ClientStillIDを返す.
	public ushort GetClientStillID( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.ClientStillID;
		}

		return 0;
	}

	//KeyをIDとして、ClientExpressionTypeを返す.
	public ExpressionType GetClientExpressionType( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.ClientExpressionType;
		}

		return ExpressionType.ET_START;
	}

	//KeyをIDとして、ClientNameを返す.
	public string GetClientName( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.ClientName;
		}

		return string.Empty;
	}

	//KeyをIDとして、NormalBGMIDを返す.
	public byte GetNormalBGMID( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.NormalBGMID;
		}

		return 0;
	}

	//KeyをIDとして、BossBGMIDを返す.
	public byte GetBossBGMID( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.BossBGMID;
		}

		return 0;
	}
	
	//KeyをIDとして、EntryBranchJobCountを返す.
	public byte GetEntryBranchJobCount( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.EntryBranchJobCount;
		}

		return 0;
	}

	//KeyをIDとして、EntryBranchJobIDを返す.
	public ushort GetEntryBranchJobID( int _id, int _index )
	{
		// An unknown ID and an out-of-range index both give 0.
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.EntryBranchJobID( _index );
		}

		return 0;
	}

	//KeyをIDとして、RewardJobBonusTypeを返す.
	public PresentType GetRewardJobBonusType( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.RewardJobBonusType;
		}

		return PresentType.PT_START;
	}

	//KeyをIDとして、RewardJobBonusParamを返す.
	public uint GetRewardJobBonusParam( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.RewardJobBonusParam;
		}

		return 0;
	}

	//KeyをIDとして、RewardJobBonusCountを返す.
	public uint GetRewardJobBonusCount( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.RewardJobBonusCount;
		}

		return 0;
	}

	//KeyをIDとして、ActiveFを返す.
	public bool GetActiveF( int _id )
	{
		FBranchAreaData area_data =FindByID( _id );
		if( area_data != null )
		{
			return area_data.ActiveF;
		}

		return false;
	}

	//KeyをIDとして、BranchJobIndexを返す.
	public int GetBranchJobIndex(int _id, int _event_job_id)
	{
		// The second argument is the branch job ID to search for. -1 covers both an unknown area
		// and a job that is not among its counted slots.
		FBranchAreaData area_data =FindByID( _id );
		if(area_data != null)
		{
			return area_data.GetBranchJobIndex(_event_job_id);
		}
		return -1;
	}

	/// <summary>
	/// Supplies FBranchAreaData as the record built from each line, matching the cast in FindByID.
	/// </summary>
	protected override FixBase CreateData( string _line )
	{
		return new FBranchAreaData( _line );
	}
}

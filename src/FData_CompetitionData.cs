/*
 * Parses a tab-separated line into a competition record: a name, a still ID, a table of
 * point-table IDs, three reward ID lists (point, daily and total) each with its own count, and an
 * active flag. FArrayCompetitionData keeps these records by integer ID and forwards indexed
 * queries to the record, returning 0, false or an empty string when the ID is missing. The reward
 * lists are parsed into fixed-size arrays but are indexed only up to the count read from the line.
 */
using System;

public class FCompetitionData : FixBase
{
	public const int COMPETITION_DAY_NUM = 4;

	/// <summary>
	/// Capacity of each reward list; the constructor reads exactly this many ID columns per list
	/// whatever the matching count says.
	/// </summary>
	public const int COMPETITION_REWARD_POINT_NUM = 50;
	public const int COMPETITION_REWARD_DAILY_NUM = 25;
	public const int COMPETITION_REWARD_TOTAL_NUM = 25;

	private string m_name = string.Empty;
	private ushort m_still_id;
	private ushort[] m_get_compe_point_id;
	private byte m_entry_reward_point_num;
	private ushort[] m_entry_reward_point_id;
	private byte m_entry_reward_daily_num;
	private ushort[] m_entry_reward_daily_id;
	private byte m_entry_reward_total_num;
	private ushort[] m_entry_reward_total_id;
	private bool m_active_f;

	public FCompetitionData( string _line )
	{
		if( _line != null )
		{
			string[] data = _line.Split("\t"[0]);
			
			m_id   = ParseInt32( data, 0 );
			m_name = data[1];

			m_still_id = ParseUInt16( data, 2 );

			// Slot 0 is fixed at 0 and never read from the line; slots 1–20 are parsed, so
			// GetCompePointID accepts 0–20 and index 0 always returns 0.
			m_get_compe_point_id = new ushort[21];
			m_get_compe_point_id[0] = 0;
			for( int i = 1; i < 21; i++ )
			{
				m_get_compe_point_id[i] = ParseUInt16( data, 3 + i );
			}

			// Column layout of the reward lists: point count at 23 with IDs in 24–73, daily count
			// at 74 with IDs in 75–99, total count at 100 with IDs in 101–125; the active flag at
			// column 126 ends the line.
			m_entry_reward_point_num = ParseByte( data, 23 );
			m_entry_reward_point_id = new ushort[COMPETITION_REWARD_POINT_NUM];
			for( int i = 0; i < COMPETITION_REWARD_POINT_NUM; i++ )
			{
				m_entry_reward_point_id[i] = ParseUInt16( data, 24 + i );
			}

			m_entry_reward_daily_num = ParseByte( data, 74 );
			m_entry_reward_daily_id = new ushort[COMPETITION_REWARD_DAILY_NUM];
			for( int i = 0; i < COMPETITION_REWARD_DAILY_NUM; i++ )
			{
				m_entry_reward_daily_id[i] = ParseUInt16( data, 75 + i );
			}

			m_entry_reward_total_num = ParseByte( data, 100 );
			m_entry_reward_total_id = new ushort[COMPETITION_REWARD_TOTAL_NUM];
			for( int i = 0; i < COMPETITION_REWARD_TOTAL_NUM; i++ )
			{
				m_entry_reward_total_id[i] = ParseUInt16( data, 101 + i );
			}

			m_active_f = ParseBool( data, 126 );
		}
	}
	
	public	string		Name
	{
		get{ return m_name; }
	}

	public	ushort		StillID
	{
		get{ return m_still_id; }
	}
	
	public	byte		EntryRewardPointNum
	{
		get{ return m_entry_reward_point_num; }
	}
	
	public	byte		EntryRewardDailyNum
	{
		get{ return m_entry_reward_daily_num; }
	}

	public	byte		EntryRewardTotalNum
	{
		get{ return m_entry_reward_total_num; }
	}
	
	public	bool		ActiveF
	{
		get{ return m_active_f; }
	}

	public ushort GetCompePointID( int _index )
	{
		if( _index < 0 || 21 <= _index )
		{
			return 0;
		}

		return m_get_compe_point_id[_index];
	}
	
	/// <summary>
	/// Bounds come from the parsed count, not the array length: with a count of 3, indexes 0–2
	/// return stored IDs and index 3 returns 0 even though slot 3 was filled.
	/// </summary>
	public ushort EntryRewardPointID( int _index )
	{
		if( _index < 0 || m_entry_reward_point_num <= _index )
		{
			return 0;
		}
		
		return m_entry_reward_point_id[_index];
	}
	
	public ushort EntryRewardDailyID( int _index )
	{
		if( _index < 0 || m_entry_reward_daily_num <= _index )
		{
			return 0;
		}
		
		return m_entry_reward_daily_id[_index];
	}
	
	public ushort EntryRewardTotalID( int _index )
	{
		if( _index < 0 || m_entry_reward_total_num <= _index )
		{
			return 0;
		}
		
		return m_entry_reward_total_id[_index];
	}
}

public class FArrayCompetitionData : FixArrayBase
{
	public FArrayCompetitionData()
	{}
	
	public FCompetitionData FindByID( int _id )
	{
		if( !m_htData.ContainsKey( _id ) )
		{
			return null;
		}
		
		return m_htData[_id] as FCompetitionData;
	}
	
	public string GetName( int _id )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.Name;
		}
		
		return string.Empty;
	}

	public ushort GetStillID( int _id )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.StillID;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Forwards to the record; an unknown ID and an out-of-range index both return 0.
	/// </summary>
	public ushort GetGetCompePointID( int _id, int _index )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.GetCompePointID( _index );
		}

		return 0;
	}

	public byte GetEntryRewardPointNum( int _id )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.EntryRewardPointNum;
		}
		
		return 0;
	}
	
	public ushort GetEntryRewardPointID( int _id, int _index )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.EntryRewardPointID( _index );
		}
		
		return 0;
	}
	
	public byte GetEntryRewardDailyNum( int _id )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.EntryRewardDailyNum;
		}
		
		return 0;
	}
	
	public ushort GetEntryRewardDailyID( int _id, int _index )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.EntryRewardDailyID( _index );
		}

		return 0;
	}

	public byte GetEntryRewardTotalNum( int _id )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.EntryRewardTotalNum;
		}
		
		return 0;
	}
	
	public ushort GetEntryRewardTotalID( int _id, int _index )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.EntryRewardTotalID( _index );
		}

		return 0;
	}

	public bool GetActiveF( int _id )
	{
		FCompetitionData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.ActiveF;
		}
		
		return false;
	}
	
	protected override FixBase CreateData( string _line )
	{
		return new FCompetitionData( _line );
	}
}

/*
 * Parses a tab-separated line into a reward record that pairs a collections count with one present
 * (type, param, count), and stores these records in a collection whose getters look them up by
 * integer ID and return 0 or PresentType.PT_START when the ID is absent.
 */
using System;

public class FCollectionsBonusData : FixBase
{
	private ushort m_collections_count;
	private byte m_present_type;
	private ushort m_present_param;
	private uint m_present_count;

	/// <summary>
	/// Reads columns 0–4 by position: ID, collections count, present type as a byte, present param
	/// and present count.
	/// </summary>
	public FCollectionsBonusData(string _line)
	{
		if( _line != null )
		{
			string[] data = _line.Split("\t"[0]);
			
			m_id               = ParseInt32( data, 0 );
			m_collections_count = ParseUInt16( data, 1 );
			m_present_type     = ParseByte( data, 2 );
			m_present_param    = ParseUInt16( data, 3 );
			m_present_count    = ParseUInt32( data, 4 );
		}
	}

	public	ushort		CollectionsCount
	{
		get{ return m_collections_count; }
	}

	public	PresentType	PresentType
	{
		// The stored byte is cast unchecked, so a value with no PresentType member still comes
		// through as that number.
		get{ return (PresentType)m_present_type; }
	}

	public	ushort	PresentParam
	{
		get{ return m_present_param; }
	}

	public	uint	PresentCount
	{
		get{ return m_present_count; }
	}
}

public class FArrayCollectionsBonusData : FixArrayBase
{
	public FArrayCollectionsBonusData()
	{}
	
	public FCollectionsBonusData FindByID( int _id )
	{
		if( !m_htData.ContainsKey( _id ) )
		{
			return null;
		}
		
		return m_htData[_id] as FCollectionsBonusData;
	}

	public ushort GetCollectionsCount( int _id )
	{
		FCollectionsBonusData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.CollectionsCount;
		}
		
		return 0;
	}

	public PresentType GetPresentType( int _id )
	{
		FCollectionsBonusData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.PresentType;
		}
		
		return PresentType.PT_START;
	}

	public ushort GetPresentParam( int _id )
	{
		FCollectionsBonusData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.PresentParam;
		}
		
		return 0;
	}
	
	public uint GetPresentCount( int _id )
	{
		FCollectionsBonusData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.PresentCount;
		}

		return 0;
	}

	protected override FixBase CreateData( string _line )
	{
		return new FCollectionsBonusData( _line );
	}
}

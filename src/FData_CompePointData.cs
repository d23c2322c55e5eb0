/*
 * Parses a tab-separated line into a point table for one competition, eight indexed point values
 * plus a retire value, and keeps these tables in a collection looked up by integer ID.
 */
using System;

public class FCompePointData : FixBase
{
	private ushort m_belong_competition_id;
	private uint[] m_get_compe_point;
	private uint m_get_compe_point_retire;

	public FCompePointData( string _line )
	{
		if( _line != null )
		{
			string[] data = _line.Split("\t"[0]);
			
			m_id   = ParseInt32( data, 0 );

			m_belong_competition_id = ParseUInt16( data, 1 );

			m_get_compe_point = new uint[8];
			// Slot i is read from column 2 + i, so the eight slots take columns 2–9 and the retire
			// value follows at column 10.
			for( int i = 0; i < 8; i++ )
			{
				m_get_compe_point[i] = ParseUInt32( data, 2 + i );
			}
			m_get_compe_point_retire = ParseUInt32( data, 10 );
		}
	}

	public	ushort		BelongCompetitionID
	{
		get{ return m_belong_competition_id; }
	}

	public	uint		GetCompePointRetire
	{
		get{ return m_get_compe_point_retire; }
	}

	/// <summary>
	/// Indexes 0–7 are valid; any other index returns 0, as GetGetCompePoint also does for an
	/// unknown ID.
	/// </summary>
	public uint GetCompePoint( int _index )
	{
		if( _index < 0 || 8 <= _index )
		{
			return 0;
		}

		return m_get_compe_point[_index];
	}
}

public class FArrayCompePointData : FixArrayBase
{
	public FArrayCompePointData()
	{}
	
	public FCompePointData FindByID( int _id )
	{
		if( !m_htData.ContainsKey( _id ) )
		{
			return null;
		}
		
		return m_htData[_id] as FCompePointData;
	}

	public ushort GetBelongCompetitionID( int _id )
	{
		FCompePointData data = FindByID( _id );

		if ( data != null )
		{
			return data.BelongCompetitionID;
		}
		
		return 0;
	}
	
	public uint GetGetCompePointRetire( int _id )
	{
		FCompePointData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.GetCompePointRetire;
		}
		
		return 0;
	}
	
	public uint GetGetCompePoint( int _id, int _index )
	{
		FCompePointData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.GetCompePoint( _index );
		}

		return 0;
	}

	protected override FixBase CreateData( string _line )
	{
		return new FCompePointData( _line );
	}
}

/*
 * Parses a tab-separated line into a small record holding a progression number and a folder
 * string, and keeps these records in a collection looked up by integer ID.
 */
using System;

public class FDicOniBossData : FixBase
{
	private ushort m_progression;
	private string m_folder = string.Empty;

	public FDicOniBossData(string _line)
	{
		if( _line != null )
		{
			string[] data = _line.Split("\t"[0]);
			
			m_id   = ParseInt32( data, 0 );
			m_progression = ParseUInt16( data, 1 );
			// The folder is stored exactly as the third column holds it; GetFolder returns an
			// empty string for an unknown ID.
			m_folder = data[2];
		}
	}

	public	ushort		Progression
	{
		get{ return m_progression; }
	}

	public	string		Folder
	{
		get{ return m_folder; }
	}
}

public class FArrayDicOniBossData : FixArrayBase
{
	public FArrayDicOniBossData()
	{}
	
	public FDicOniBossData FindByID( int _id )
	{
		if( !m_htData.ContainsKey( _id ) )
		{
			return null;
		}
		
		return m_htData[_id] as FDicOniBossData;
	}

	public	ushort		GetProgression( int _id )
	{
		FDicOniBossData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.Progression;
		}
		
		return 0;
	}

	public	string		GetFolder( int _id )
	{
		FDicOniBossData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.Folder;
		}
		
		return string.Empty;
	}

	protected override FixBase CreateData( string _line )
	{
		return new FDicOniBossData( _line );
	}
}

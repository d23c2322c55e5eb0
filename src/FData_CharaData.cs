/*
 * Parses one tab-separated line into a character text record holding a voice ID and several
 * strings, and stores such records in a collection keyed by integer ID whose string getters fall
 * back to an empty string when the ID is missing.
 */
using System;

public class FCharaData : FixBase
{
	private string m_seibotsu 		= string.Empty;
	private ushort m_voice_id;
	private string m_retsuden		= string.Empty;
	private string m_defeat_comment	= string.Empty;
	private string m_evolution_comment	= string.Empty;
	private string m_gain_comment		= string.Empty;

	/// <summary>
	/// Columns are fixed: ID, then Seibotsu, the voice ID, Retsuden, and the defeat, evolution and
	/// gain comments in columns 4–6. Strings are stored as they are, and a line with fewer than
	/// seven columns throws IndexOutOfRangeException.
	/// </summary>
	public FCharaData(string _line)
	{
		if( _line != null )
		{
			string[] data = _line.Split("\t"[0]);
			
			m_id			= ParseInt32( data, 0 );
			m_seibotsu 		= data[1];
			m_voice_id		= ParseUInt16( data, 2 );
			m_retsuden		= data[3];
			m_defeat_comment	= data[4];
			m_evolution_comment	= data[5];
			m_gain_comment		= data[6];
		}
	}

	public	string	Seibotsu
	{
		get { return m_seibotsu; }
	}

	public	ushort	VoiceID
	{
		get { return m_voice_id; }
	}

	public	string	Retsuden
	{
		get { return m_retsuden; }
	}

	public	string	DefeatComment
	{
		get { return m_defeat_comment; }
	}

	public	string	EvolutionComment
	{
		get { return m_evolution_comment; }
	}

	public	string	GainComment
	{
		get { return m_gain_comment; }
	}
}

public class FArrayCharaData : FixArrayBase
{
	public FArrayCharaData()
	{}
	
	public FCharaData FindByID( int _id )
	{
		if( !m_htData.ContainsKey( _id ) )
		{
			return null;
		}
		
		return m_htData[_id] as FCharaData;
	}
	
	public	string	GetSeibotsu( int _id )
	{
		FCharaData data = FindByID( _id );

		if( data != null )
		{
			return data.Seibotsu;
		}

		return string.Empty;
	}

	public	ushort	GetVoiceID( int _id )
	{
		FCharaData data = FindByID( _id );
		
		if( data != null )
		{
			return data.VoiceID;
		}
		
		// Unlike the other getters, a missing ID gives 65535 (ushort.MaxValue) rather than 0, so
		// callers can tell a missing record from one whose voice ID is 0, unless a row itself
		// holds 65535.
		return 65535;
	}

	public	string	GetRetsuden( int _id )
	{
		FCharaData data = FindByID( _id );
		
		if( data != null )
		{
			return data.Retsuden;
		}
		
		return string.Empty;
	}

	public	string	GetDefeatComment( int _id )
	{
		FCharaData data = FindByID( _id );
		
		if( data != null )
		{
			return data.DefeatComment;
		}
		
		return string.Empty;
	}
	
	public	string	GetEvolutionComment( int _id )
	{
		FCharaData data = FindByID( _id );
		
		if( data != null )
		{
			return data.EvolutionComment;
		}
		
		return string.Empty;
	}
	
	public	string	GetGainComment( int _id )
	{
		FCharaData data = FindByID( _id );
		
		if( data != null )
		{
			return data.GainComment;
		}
		
		return string.Empty;
	}

	protected override FixBase CreateData( string _line )
	{
		return new FCharaData( _line );
	}
}

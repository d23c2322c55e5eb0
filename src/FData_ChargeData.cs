/*
 * Parses one tab-separated line into a purchase item record and keeps these records in a
 * collection looked up by integer ID. A record holds a name, a Hougyoku amount and price,
 * per-store product ID strings, an end time, flags and two present bundles, first and regular.
 * AdditionType selects between the two bundles, both on the record and through the ID-based
 * wrappers in FArrayChargeData. Each collection getter goes through FindByID and returns 0, false,
 * an empty string, PT_START or the current time when the ID is absent.
 */
using System;

public class FChargeData : FixBase
{
	public const int SPECIAL_TIME_NUM = 2;

	private string m_name = string.Empty;
	private byte m_hougyoku_ios;
	private byte m_hougyoku;
	private ushort m_price_ios;
	private ushort m_price;
	private string m_product_id_ios = string.Empty;
	private string m_product_id_android = string.Empty;
	/// <summary>
	/// Starts as the construction time and is replaced by the parsed column 6 when a line is given.
	/// </summary>
	private DateTime m_end_time = DateTime.Now;
	private byte m_first_present_type_ios;
	private ushort m_first_present_param_ios;
	private uint m_first_present_count_ios;
	private byte m_reqular_present_type_ios;
	private ushort m_reqular_present_param_ios;
	private uint m_reqular_present_count_ios;
	private byte m_first_present_type;
	private ushort m_first_present_param;
	private uint m_first_present_count;
	private byte m_reqular_present_type;
	private ushort m_reqular_present_param;
	private uint m_reqular_present_count;
	private byte m_overwrite_id;
	private bool m_default_f;
	private bool m_increase_f;
	private bool m_active_f;

	/// <summary>
	/// Reads columns 0–24 by fixed position; columns 17–24 hold the _ios counterparts of the
	/// Hougyoku, price and present columns and come after the active flag at column 16.
	/// </summary>
	public FChargeData(string _line)
	{
		if( _line != null )
		{
			string[] data = _line.Split("\t"[0]);
			
			m_id   = ParseInt32( data, 0 );
			m_name = data[1];
			
			m_hougyoku         = ParseByte( data, 2 );
			m_price            = ParseUInt16( data, 3 );
			m_product_id_ios   = data[4];
			m_product_id_android = data[5];
			// Requires exactly the pattern yyyy-MM-dd HH:mm:ss with a 24-hour clock; ParseExact
			// throws FormatException on any other form, the null provider means the current
			// culture's settings apply, and the result has DateTimeKind.Unspecified.
			m_end_time         = DateTime.ParseExact( data[6], "yyyy-MM-dd HH:mm:ss", null );
			
			m_first_present_type   = ParseByte( data, 7 );
			m_first_present_param  = ParseUInt16( data, 8 );
			m_first_present_count  = ParseUInt32( data, 9 );
			m_reqular_present_type = ParseByte( data, 10 );
			m_reqular_present_param = ParseUInt16( data, 11 );
			m_reqular_present_count = ParseUInt32( data, 12 );

			m_overwrite_id     = ParseByte( data, 13 );
			m_default_f        = ParseBool( data, 14 );
			m_increase_f       = ParseBool( data, 15 );
			m_active_f         = ParseBool( data, 16 );
			
			m_hougyoku_ios     = ParseByte( data, 17 );
			m_price_ios       = ParseUInt16( data, 18 );
			
			m_first_present_type_ios   = ParseByte( data, 19 );
			m_first_present_param_ios  = ParseUInt16( data, 20 );
			m_first_present_count_ios  = ParseUInt32( data, 21 );
			m_reqular_present_type_ios = ParseByte( data, 22 );
			m_reqular_present_param_ios = ParseUInt16( data, 23 );
			m_reqular_present_count_ios = ParseUInt32( data, 24 );
		}
	}

	public	string		Name
	{
		get{ return m_name; }
	}
	
	public	byte		Hougyoku
	{
		get{ return m_hougyoku; }
	}
	
	public	ushort		Price
	{
		get{ return m_price; }
	}

	public	string		ProductIDforiOS
	{
		get{ return m_product_id_ios; }
	}

	public	string		ProductIDforAndroid
	{
		get{ return m_product_id_android; }
	}

	public	DateTime	EndTime
	{
		get{ return m_end_time; }
	}
	
	public	PresentType	FirstPresentType
	{
		get{ return (PresentType)m_first_present_type; }
	}
	
	public	ushort		FirstPresentParam
	{
		get{ return m_first_present_param; }
	}
	
	public	uint		FirstPresentCount
	{
		get{ return m_first_present_count; }
	}
	
	public	PresentType	RegularPresentType
	{
		get{ return (PresentType)m_reqular_present_type; }
	}
	
	public	ushort		RegularPresentParam
	{
		get{ return m_reqular_present_param; }
	}
	
	public	uint		RegularPresentCount
	{
		get{ return m_reqular_present_count; }
	}

	public	byte		OverwriteID
	{
		get{ return m_overwrite_id; }
	}
	
	public	bool		DefaultF
	{
		get{ return m_default_f; }
	}
	
	public	bool		IncreaseF
	{
		get{ return m_increase_f; }
	}
	
	public	bool		ActiveF
	{
		get{ return m_active_f; }
	}

	/// <summary>
	/// Maps AdditionType to one of the two bundles; any other value, including an undefined number
	/// cast to the enum, gets PT_START, and the param and count versions below return 0 in that
	/// case.
	/// </summary>
	public PresentType GetPresentType( AdditionType _type )
	{
		switch( _type )
		{
		case AdditionType.AT_FIRST:
			return FirstPresentType;
		case AdditionType.AT_REGULAR:
			return RegularPresentType;
		default:
			return PresentType.PT_START;
		}
	}
	
	public ushort GetPresentParam( AdditionType _type )
	{
		switch( _type )
		{
		case AdditionType.AT_FIRST:
			return FirstPresentParam;
		case AdditionType.AT_REGULAR:
			return RegularPresentParam;
		default:
			return 0;
		}
	}
	
	public uint GetPresentCount( AdditionType _type )
	{
		switch( _type )
		{
		case AdditionType.AT_FIRST:
			return FirstPresentCount;
		case AdditionType.AT_REGULAR:
			return RegularPresentCount;
		default:
			return 0;
		}
	}
}

public class FArrayChargeData : FixArrayBase
{
	public FArrayChargeData()
	{}
	
	/// <summary>
	/// ContainsKey guards the lookup so a missing ID yields null; the as cast also gives null if
	/// the stored object is not an FChargeData.
	/// </summary>
	public FChargeData FindByID( int _id )
	{
		if( !m_htData.ContainsKey( _id ) )
		{
			return null;
		}
		
		return m_htData[_id] as FChargeData;
	}
	
	public string GetName( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.Name;
		}
		
		return string.Empty;
	}
	
	public byte GetHougyoku( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.Hougyoku;
		}
		
		return 0;
	}
	
	public ushort GetPrice( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.Price;
		}
		
		return 0;
	}

	public string GetProductIDforiOS( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.ProductIDforiOS;
		}
		
		return string.Empty;
	}
	
	public string GetProductIDforAndroid( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.ProductIDforAndroid;
		}
		
		return string.Empty;
	}

	public DateTime GetEndTime( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.EndTime;
		}
		
		// A missing ID returns DateTime.Now at call time, a value that changes on each call; use
		// FindByID to detect absence.
		return DateTime.Now;
	}

	public PresentType GetFirstPresentType( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.FirstPresentType;
		}
		
		return PresentType.PT_START;
	}
	
	public ushort GetFirstPresentParam( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.FirstPresentParam;
		}
		
		return 0;
	}
	
	public uint GetFirstPresentCount( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.FirstPresentCount;
		}
		
		return 0;
	}
	
	public PresentType GetRegularPresentType( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.RegularPresentType;
		}
		
		return PresentType.PT_START;
	}
	
	public ushort GetRegularPresentParam( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.RegularPresentParam;
		}
		
		return 0;
	}
	
	public uint GetRegularPresentCount( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.RegularPresentCount;
		}
		
		return 0;
	}

	public byte GetOverwriteID( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.OverwriteID;
		}
		
		return 0;
	}
	
	public bool GetDefaultF( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.DefaultF;
		}
		
		return false;
	}
	
	public bool GetIncreaseF( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.IncreaseF;
		}
		
		return false;
	}
	
	public bool GetActiveF( int _id )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.ActiveF;
		}
		
		return false;
	}

	/// <summary>
	/// Combines two fallbacks: an unknown ID and an unrecognised AdditionType both give PT_START.
	/// </summary>
	public PresentType GetPresentType( int _id, AdditionType _type )
	{
		FChargeData data = FindByID( _id );

		if ( data != null )
		{
			return data.GetPresentType( _type );
		}
		
		return PresentType.PT_START;
	}

	public ushort GetPresentParam( int _id, AdditionType _type )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.GetPresentParam( _type );
		}

		return 0;
	}
	
	public uint GetPresentCount( int _id, AdditionType _type )
	{
		FChargeData data = FindByID( _id );
		
		if ( data != null )
		{
			return data.GetPresentCount( _type );
		}

		return 0;
	}

	/// <summary>
	/// Factory override that lets the base collection build this record type from one text line.
	/// </summary>
	protected override FixBase CreateData( string _line )
	{
		return new FChargeData( _line );
	}
}

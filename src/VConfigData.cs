/*
 * Persists client settings and progress flags in Unity PlayerPrefs through static accessors. Plain
 * settings (sort keys, sort directions, and the sound and skill-confirm options) are stored as
 * ints. The UUID is stored as a BinaryFormatter-serialized string encoded in Base64. Progress
 * flags are packed bitfields: one Base64 byte array per territory, per special area and per event
 * area, plus one tutorial array, each read or written whole through GetBinary/SetBinary. Getters
 * create and store a zeroed record when none exists, and setters start from zeros in that case.
 * Writes stay in PlayerPrefs memory until Save is called, and Init is the only method here that
 * calls it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Every member except the parameterless constructor is static, so instances carry no state.
/// </summary>
public class VConfigData
{
	/// <summary>
	/// PlayerPrefs key names. Each setting has its own key, and Init checks each one for existence.
	/// </summary>
	private const string	c_qbt_uuid				= "QBT_UUID";

	/// <summary>
	/// Sort keys hold the enum's int value. Order keys hold 1 or 0.
	/// </summary>
	private const string	c_friend_sort			= "FRIEND_SORT";
	private const string	c_friend_order			= "FRIEND_ORDER";

	private const string	c_mitama_sort			= "MITAMA_SORT";
	private const string	c_mitama_order			= "MITAMA_ORDER";

	private const string	c_dictionary_sort		= "DICTIONARY_SORT";
	private const string	c_dictionary_order		= "DICTIONARY_ORDER";

	/// <summary>
	/// Option keys hold 1 for enabled and 0 for disabled.
	/// </summary>
	private const string	c_option_se				= "OPTION_SE";
	private const string	c_option_bgm			= "OPTION_BGM";
	private const string	c_option_skill_confirm	= "OPTION_SKILL_CONFIRM";

	//------------------------------------------------
	//                   DIRECT
	//------------------------------------------------

	private const string	c_direct_flag			= "DIRECT_";
	/// <summary>
	/// Record keys are the prefix followed by the decimal id, so special area 3 uses
	/// DIRECT_SPECIAL_3. Territory keys put a number directly after DIRECT_, so they never begin
	/// with DIRECT_SPECIAL_ or DIRECT_EVENT_.
	/// </summary>
	private const string	c_direct_special_flag	= "DIRECT_SPECIAL_";
	private const string	c_direct_event_flag		= "DIRECT_EVENT_";
	/// <summary>
	/// This single key holds the whole tutorial bit array. Init does not create it.
	/// </summary>
	private const string	c_tutorial_flag			= "TUTORIAL_FLAG";

	/// <summary>
	/// Territory record layout (37 bytes). Byte 0 holds the territory's own appear, continue and
	/// clear bits.
	/// </summary>
	private const int		c_direct_territory_top	=  0;

	/// <summary>
	/// Bit masks within byte 0 of a territory record.
	/// </summary>
	private const byte		c_direct_territory_appear	= (1 << 0);
	private const byte		c_direct_territory_continue	= (1 << 1);
	private const byte		c_direct_territory_clear	= (1 << 2);

	/// <summary>
	/// Area appear bits sit in bytes 1-2 and area clear bits in bytes 3-4, one bit per area index.
	/// Two bytes cover area indices 0-15.
	/// </summary>
	private const int		c_direct_area_appear_top	=  1;
	private const int		c_direct_area_clear_top		=  3;

	/// <summary>
	/// Job bits use one byte per area index: appear bytes 5-20 and clear bytes 21-36, one bit per
	/// job within that byte.
	/// </summary>
	private const int		c_direct_job_appear_top	=  5;
	private const int		c_direct_job_clear_top	= 21;

	/// <summary>
	/// 21 + 16 = 37: the job-clear block plus one byte for each of 16 area indices.
	/// </summary>
	private const int		c_direct_size			= 37;	// direct_job_clear_top + TERRITORY::AREA_NUM

	/// <summary>
	/// Special area record (3 bytes): byte 0 holds area appear (bit 0) and clear (bit 1), byte 1
	/// holds job appear bits, and byte 2 holds job clear bits.
	/// </summary>
	private const int		c_direct_special_area_top		= 0;

	private const byte		c_direct_special_area_appear	= (1 << 0);
	private const byte		c_direct_special_area_clear		= (1 << 1);

	private const int		c_direct_special_job_appear_top	= 1;
	private const int		c_direct_special_job_clear_top	= 2;

	private const int		c_direct_special_size			= 3;

	/// <summary>
	/// Event area records use the same 3-byte layout as special area records.
	/// </summary>
	private const int		c_direct_event_area_top			= 0;

	private const byte		c_direct_event_area_appear		= (1 << 0);
	private const byte		c_direct_event_area_clear		= (1 << 1);

	private const int		c_direct_event_job_appear_top	= 1;
	private const int		c_direct_event_job_clear_top	= 2;

	private const int		c_direct_event_size				= 3;

	/// <summary>
	/// Four bytes give 32 bits, covering tutorial numbers 0-31.
	/// </summary>
	private const int		c_tutorial_flag_size	= 4;	// 32bit = 4byte

	public VConfigData() {
	}

	/// <summary>
	/// Writes a default for each setting key that is missing and leaves existing values as they
	/// are. It calls Save only when at least one default was written. The defaults are: empty UUID,
	/// FS_ENTRY with order 1, MS_OBTAIN with order 1, DS_START with order 0, and SE, BGM and skill
	/// confirm enabled. Progress records are not created here; their getters create them on first
	/// use.
	/// </summary>
	public static void	Init()
	{
		//------------------------------------------------
		//                  管理
		//------------------------------------------------

		bool	is_save = false;

		// Each key is checked on its own, so a store with only some keys receives only the missing
		// defaults.
		if( !IsExist( c_qbt_uuid ) )
		{
			//設定値を保存する
			SetUUID( string.Empty );

			is_save = true;
		}

		if( !IsExist( c_friend_sort ) )
		{
			//設定値を保存する
			SetFriendSort( FriendSort.FS_ENTRY );

			is_save = true;
		}

		if( !IsExist( c_friend_order ) )
		{
			//設定値を保存する
			SetFriendOrder( true );

			is_save = true;
		}

		if( !IsExist( c_mitama_sort ) )
		{
			//設定値を保存する
			SetMitamaSort( MitamaSort.MS_OBTAIN );

			is_save = true;
		}

		if( !IsExist( c_mitama_order ) )
		{
			//設定値を保存する
			SetMitamaOrder( true );

			is_save = true;
		}

		if( !IsExist( c_dictionary_sort ) )
		{
			//設定値を保存する
			SetDictionarySort( DictionarySort.DS_START );

			is_save = true;
		}

		if( !IsExist( c_dictionary_order ) )
		{
			//設定値を保存する
			SetDictionaryOrder( false );

			is_save = true;
		}

		if( !IsExist( c_option_se ) )
		{
			//設定値を保存する
			SetOptionEnableSE( true );

			is_save = true;
		}

		if( !IsExist( c_option_bgm ) )
		{
			//設定値を保存する
			SetOptionEnableBGM( true );

			is_save = true;
		}

		if( !IsExist( c_option_skill_confirm ) )
		{
			//設定値を保存する
			SetOptionEnableSkillConfirm( true );

			is_save = true;
		}

		// Flush once, after all defaults are written, rather than after each key.
		if( is_save )
		{
			VConfigData.Save();
		}
	}

	/// <summary>
	/// Commits all pending PlayerPrefs writes, including the zeroed records that flag getters
	/// store.
	/// </summary>
	public static void	Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// PlayerPrefs.DeleteAll removes every key, not only the ones named here. A later Init restores
	/// the setting defaults, and progress records come back as zeros when first read.
	/// </summary>
	public static void	DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}

	//------------------------------------------------
	//                  管理
	//------------------------------------------------

	public static string	GetUUID()
	{
		// Decodes through GetString, so a missing or empty entry yields an empty string.
		return GetString( c_qbt_uuid );
	}

	public static void	SetUUID( string strUUID )
	{
		strUUID.Replace( "-", string.Empty );

		// Stored serialized and Base64-encoded by SetString, not as plain text.
		SetString( c_qbt_uuid, strUUID );
	}

	public static FriendSort	GetFriendSort()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so Init must run first for the intended
		// default to apply.
		return (FriendSort)GetInt( c_friend_sort );
	}

	public static void	SetFriendSort( FriendSort sort )
	{
		// Accepts only FS_START <= sort < MAX_FRIEND_SORT. An out-of-range value is logged and the
		// stored value is left unchanged.
		if( sort < FriendSort.FS_START || FriendSort.MAX_FRIEND_SORT <= sort  )
		{
			Debug.LogError( "SetFriendSort FriendSort( " + (int)sort + " ) Invalid!" );

			return;
		}

		SetInt( c_friend_sort, (int)sort );
	}

	public static bool	IsFriendOrder()
	{
		// Any positive stored int reads as true. The setters write only 1 or 0.
		return (GetInt( c_friend_order ) > 0) ? true : false;
	}

	public static void	SetFriendOrder( bool descend )
	{
		// true is stored as 1 and false as 0.
		SetInt( c_friend_order, descend ? 1 : 0 );
	}

	public static MitamaSort	GetMitamaSort()
	{
		return (MitamaSort)GetInt( c_mitama_sort );
	}

	public static void	SetMitamaSort( MitamaSort sort )
	{
		// Same range rule as SetFriendSort, bounded by MS_START and MAX_MITAMA_SORT (exclusive).
		if( sort < MitamaSort.MS_START || MitamaSort.MAX_MITAMA_SORT <= sort  )
		{
			Debug.LogError( "SetMitamaSort MitamaSort( " + (int)sort + " ) Invalid!" );

			return;
		}

		SetInt( c_mitama_sort, (int)sort );
	}

	public static bool	IsMitamaOrder()
	{
		return (GetInt( c_mitama_order ) > 0) ? true : false;
	}

	public static void	SetMitamaOrder( bool descend )
	{
		SetInt( c_mitama_order, descend ? 1 : 0 );
	}

	public static DictionarySort GetDictionarySort()
	{
		return (DictionarySort)GetInt( c_dictionary_sort );
	}

	public static void	SetDictionarySort( DictionarySort sort )
	{
		// The exclusive upper bound here is DS_NUM.
		if( sort < DictionarySort.DS_START || DictionarySort.DS_NUM <= sort  )
		{
			Debug.LogError( "SetDictionarySort DictionarySort( " + (int)sort + " ) Invalid!" );

			return;
		}

		SetInt( c_dictionary_sort, (int)sort );
	}

	public static bool	IsDictionaryOrder()
	{
		return (GetInt( c_dictionary_order ) > 0) ? true : false;
	}

	public static void	SetDictionaryOrder( bool descend )
	{
		SetInt( c_dictionary_order, descend ? 1 : 0 );
	}

	public static bool	IsOptionEnableSE()
	{
		// Option flags use the same 1/0 int encoding as the sort-order flags.
		return (GetInt( c_option_se ) > 0) ? true : false;
	}

	public static void	SetOptionEnableSE( bool descend )
	{
		SetInt( c_option_se, descend ? 1 : 0 );
	}

	public static bool	IsOptionEnableBGM()
	{
		return (GetInt( c_option_bgm ) > 0) ? true : false;
	}

	public static void	SetOptionEnableBGM( bool descend )
	{
		SetInt( c_option_bgm, descend ? 1 : 0 );
	}

	public static bool	IsOptionEnableSkillConfirm()
	{
		return (GetInt( c_option_skill_confirm ) > 0) ? true : false;
	}

	public static void	SetOptionEnableSkillConfirm( bool descend )
	{
		SetInt( c_option_skill_confirm, descend ? 1 : 0 );
	}

	//------------------------------------------------
	//                   DIRECT
	//------------------------------------------------

	//------------------------------------------------
	//                 TERRITORY
	//------------------------------------------------

	public static bool	IsDirectAppearTerritory( int territory_id )
	{
		// Each territory has its own record keyed by id, so territory 4 reads key DIRECT_4.
		string		flag = c_direct_flag + territory_id;

		byte[]		data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Tests bit 0 of byte 0.
			return ( (data[c_direct_territory_top] & c_direct_territory_appear) == c_direct_territory_appear ) ? true : false;
		}
		else
		{
			// No record yet: store a zeroed one so later reads find the key, then report the flag
			// as unset. This write is not flushed until Save.
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未出現
			return false;
		}
	}

	/// <summary>
	/// Read-modify-write of the whole record. It loads the existing bytes or starts from zeros,
	/// changes one bit, then stores all bytes back, so the other flags in the record are kept.
	/// </summary>
	public static void	SetDirectAppearTerritory( int territory_id, bool flag )
	{
		string		flag_str = c_direct_flag + territory_id;

		byte[]		data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		// SetData first clears the mask bits in the target byte, then ORs in n times the lowest
		// set bit of the mask. With byte 0b101 and mask 0b100, false gives 0b001 and true gives
		// 0b101. Only 0 or 1 is passed as n.
		SetData( ref data[c_direct_territory_top], (byte)(flag ? 1 : 0), c_direct_territory_appear );

		SetBinary( flag_str, data );
	}



	public static bool	IsDirectContinueTerritory( int territory_id )
	{
		string		flag = c_direct_flag + territory_id;

		byte[]		data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Tests bit 1 of byte 0.
			return ( (data[c_direct_territory_top] & c_direct_territory_continue) == c_direct_territory_continue ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未出現
			return false;
		}
	}

	public static void	SetDirectContinueTerritory( int territory_id, bool flag )
	{
		string		flag_str = c_direct_flag + territory_id;

		byte[]		data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		// Same as the appear setter, but for bit 1 of byte 0.
		SetData( ref data[c_direct_territory_top], (byte)(flag ? 1 : 0), c_direct_territory_continue );

		SetBinary( flag_str, data );
	}



	public static bool	IsDirectClearTerritory( int territory_id )
	{
		string		flag = c_direct_flag + territory_id;

		byte[]		data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Tests bit 2 of byte 0.
			return ( (data[c_direct_territory_top] & c_direct_territory_clear) == c_direct_territory_clear ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未クリア
			return false;
		}
	}

	public static void	SetDirectClearTerritory( int territory_id, bool flag )
	{
		string		flag_str = c_direct_flag + territory_id;

		byte[]		data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		SetData( ref data[c_direct_territory_top], (byte)(flag ? 1 : 0), c_direct_territory_clear );

		SetBinary( flag_str, data );
	}



	//------------------------------------------------
	//                    AREA
	//------------------------------------------------

	public static bool	IsDirectAppearArea( int area_id )
	{
		// Area flags live in the owning territory's record, so the territory is looked up from the
		// area's data.
		int		territory_id = DataManager.GetArea( area_id ).BelongTerritoryID;
		// The area's position within its territory picks the bit here and the job byte in the job
		// methods.
		int		area_index = DataManager.GetTerritory( territory_id ).GetAreaIndex( area_id );

		string	flag = c_direct_flag + territory_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Area index 10 gives byte 1 + 10 / 8 = 2 and mask 1 << (10 % 8) = 4.
			int		index = c_direct_area_appear_top + area_index / 8;		// TopIndex + ＝(area_index / 8) の商部分
			byte	mask = (byte)(1 << (area_index % 8));					// 2^1clear_area_num

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未出現
			return false;
		}
	}

	/// <summary>
	/// Uses the same lookup and bit position as IsDirectAppearArea, and writes the bit back along
	/// with the rest of the territory record.
	/// </summary>
	public static void	SetDirectAppearArea( int area_id, bool flag )
	{
		int		territory_id = DataManager.GetArea( area_id ).BelongTerritoryID;
		int		area_index = DataManager.GetTerritory( territory_id ).GetAreaIndex( area_id );

		string	flag_str = c_direct_flag + territory_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= c_direct_area_appear_top + area_index / 8;		// TopIndex + ＝(area_index / 8) の商部分
		byte	mask	= (byte)(1 << (area_index % 8));					// 2^1clear_area_num

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}



	public static bool	IsDirectClearArea( int area_id )
	{
		int		territory_id = DataManager.GetArea( area_id ).BelongTerritoryID;
		int		area_index = DataManager.GetTerritory( territory_id ).GetAreaIndex( area_id );

		string	flag = c_direct_flag + territory_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Clear bits start at byte 3, so area index 10 gives byte 3 + 1 = 4 and mask 4.
			int		index = c_direct_area_clear_top + area_index / 8;		// TopIndex + ＝(area_index / 8) の商部分
			byte	mask = (byte)(1 << (area_index % 8));					// 2^1dir_area_num

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未クリア
			return false;
		}
	}

	/// <summary>
	/// Mirrors SetDirectAppearArea, writing into the clear block that starts at byte 3.
	/// </summary>
	public static void	SetDirectClearArea( int area_id, bool flag )
	{
		int		territory_id = DataManager.GetArea( area_id ).BelongTerritoryID;
		int		area_index = DataManager.GetTerritory( territory_id ).GetAreaIndex( area_id );

		string	flag_str = c_direct_flag + territory_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= c_direct_area_clear_top + area_index / 8;		// TopIndex + ＝(area_index / 8) の商部分
		byte	mask	= (byte)(1 << (area_index % 8));					// 2^1dir_area_num

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}



	//------------------------------------------------
	//                    JOB
	//------------------------------------------------

	public static bool	IsDirectAppearJob( int job_id )
	{
		// Job flags are stored in the territory record, reached through job, then area, then
		// territory.
		int		area_id = DataManager.GetJob( job_id ).BelongAreaID;
		int		territory_id = DataManager.GetArea( area_id ).BelongTerritoryID;
		// The area index selects which job byte to use.
		int		area_index = DataManager.GetTerritory( territory_id ).GetAreaIndex( area_id );
		// The job's index within its area selects the bit in that byte.
		int		job_index = DataManager.GetArea( area_id ).GetJobIndex( job_id );

		string	flag = c_direct_flag + territory_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Area index 2 with job index 3 gives byte 5 + 2 = 7 and mask 1 << 3 = 8. Only
			// job_index % 8 reaches the mask, so each area byte offers eight bits.
			int		index = c_direct_job_appear_top + area_index;		// TopIndex + Area_index;
			byte	mask = (byte)(1 << (job_index % 8));				// 2^1dir_job_num

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未出現
			return false;
		}
	}

	/// <summary>
	/// Same position rule as IsDirectAppearJob, applied to the territory record through
	/// read-modify-write.
	/// </summary>
	public static void	SetDirectAppearJob( int job_id, bool flag )
	{
		int		area_id = DataManager.GetJob( job_id ).BelongAreaID;
		int		territory_id = DataManager.GetArea( area_id ).BelongTerritoryID;
		int		area_index = DataManager.GetTerritory( territory_id ).GetAreaIndex( area_id );
		int		job_index = DataManager.GetArea( area_id ).GetJobIndex( job_id );

		string	flag_str = c_direct_flag + territory_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= c_direct_job_appear_top + area_index;		// TopIndex + Area_index;
		byte	mask	= (byte)(1 << (job_index % 8));				// 2^1dir_job_num

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}



	public static bool	IsDirectClearJob( int job_id )
	{
		int		area_id = DataManager.GetJob( job_id ).BelongAreaID;
		int		territory_id = DataManager.GetArea( area_id ).BelongTerritoryID;
		int		area_index = DataManager.GetTerritory( territory_id ).GetAreaIndex( area_id );
		int		job_index = DataManager.GetArea( area_id ).GetJobIndex( job_id );

		string	flag = c_direct_flag + territory_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// The clear block starts at byte 21, so area index 2 gives byte 23.
			int		index = c_direct_job_clear_top + area_index;		// TopIndex + Area_index;
			byte	mask = (byte)(1 << (job_index % 8));				// 2^1dir_job_num

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未クリア
			return false;
		}
	}

	/// <summary>
	/// Mirrors SetDirectAppearJob, writing into the clear block that starts at byte 21.
	/// </summary>
	public static void	SetDirectClearJob( int job_id, bool flag )
	{
		int		area_id = DataManager.GetJob( job_id ).BelongAreaID;
		int		territory_id = DataManager.GetArea( area_id ).BelongTerritoryID;
		int		area_index = DataManager.GetTerritory( territory_id ).GetAreaIndex( area_id );
		int		job_index = DataManager.GetArea( area_id ).GetJobIndex( job_id );

		string	flag_str = c_direct_flag + territory_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= c_direct_job_clear_top + area_index;		// TopIndex + Area_index;
		byte	mask	= (byte)(1 << (job_index % 8));				// 2^1dir_job_num

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}

	//------------------------------------------------
	//               SpecialArea
	//------------------------------------------------

	//------------------------------------------------
	//                   Area
	//------------------------------------------------

	public static bool	IsDirectAppearSpecialArea( int special_area_id )
	{
		// Special areas have their own 3-byte record, keyed DIRECT_SPECIAL_ plus the special area
		// id, separate from territory records.
		string	flag = c_direct_special_flag + special_area_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Tests bit 0 of byte 0. The clear flag uses bit 1.
			return ( (data[c_direct_special_area_top] & c_direct_special_area_appear) == c_direct_special_area_appear ) ? true : false;
		}
		else
		{
			// Missing record: store three zero bytes and report the flag as unset.
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未出現
			return false;
		}
	}

	/// <summary>
	/// Read-modify-write of the 3-byte special record, changing bit 0 of byte 0.
	/// </summary>
	public static void	SetDirectAppearSpecialArea( int special_area_id, bool flag )
	{
		string	flag_str = c_direct_special_flag + special_area_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		SetData( ref data[c_direct_special_area_top], (byte)(flag ? 1 : 0), c_direct_special_area_appear );

		SetBinary( flag_str, data );
	}



	public static bool	IsDirectClearSpecialArea( int special_area_id )
	{
		string	flag = c_direct_special_flag + special_area_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			return ( (data[c_direct_special_area_top] & c_direct_special_area_clear) == c_direct_special_area_clear ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未クリア
			return false;
		}
	}

	/// <summary>
	/// Same as the appear setter, but for bit 1 of byte 0.
	/// </summary>
	public static void	SetDirectClearSpecialArea( int special_area_id, bool flag )
	{
		string	flag_str = c_direct_special_flag + special_area_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		SetData( ref data[c_direct_special_area_top], (byte)(flag ? 1 : 0), c_direct_special_area_clear );

		SetBinary( flag_str, data );
	}

	//------------------------------------------------
	//                   Job
	//------------------------------------------------

	public static bool	IsDirectAppearSpecialJob( int special_job_id )
	{
		// Special jobs map to their special area's record. All jobs of that area share byte 1 for
		// appear and byte 2 for clear.
		int		special_area_id = DataManager.GetSpecialJob( special_job_id ).BelongSpecialAreaID;
		int		job_index = DataManager.GetSpecialArea( special_area_id ).GetSpecialJobIndex( special_job_id );

		string	flag = c_direct_special_flag + special_area_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			int		index = c_direct_special_job_appear_top;			// TopIndex;
			// Job index 5 gives mask 1 << 5 = 32 in byte 1.
			byte	mask = (byte)(1 << (job_index % 8));				// 2^1dir_job_num

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未出現
			return false;
		}
	}

	public static void	SetDirectAppearSpecialJob( int special_job_id, bool flag )
	{
		int		special_area_id = DataManager.GetSpecialJob( special_job_id ).BelongSpecialAreaID;
		int		job_index = DataManager.GetSpecialArea( special_area_id ).GetSpecialJobIndex( special_job_id );

		string	flag_str = c_direct_special_flag + special_area_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= c_direct_special_job_appear_top;			// TopIndex;
		byte	mask	= (byte)(1 << (job_index % 8));				// 2^1dir_job_num

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}



	public static bool	IsDirectClearSpecialJob( int special_job_id )
	{
		int		special_area_id = DataManager.GetSpecialJob( special_job_id ).BelongSpecialAreaID;
		int		job_index = DataManager.GetSpecialArea( special_area_id  ).GetSpecialJobIndex( special_job_id );

		string	flag = c_direct_special_flag + special_area_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Byte 2 uses the same bit numbering as the appear byte.
			int		index = c_direct_special_job_clear_top;				// TopIndex;
			byte	mask = (byte)(1 << (job_index % 8));				// 2^1dir_job_num

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未クリア
			return false;
		}
	}

	public static void	SetDirectClearSpecialJob( int special_job_id, bool flag )
	{
		int		special_area_id = DataManager.GetSpecialJob( special_job_id ).BelongSpecialAreaID;
		int		job_index = DataManager.GetSpecialArea( special_area_id  ).GetSpecialJobIndex( special_job_id );

		string	flag_str = c_direct_special_flag + special_area_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= c_direct_special_job_clear_top;				// TopIndex;
		byte	mask	= (byte)(1 << (job_index % 8));				// 2^1dir_job_num

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}

	//------------------------------------------------
	//               EventArea
	//------------------------------------------------

	//------------------------------------------------
	//                   Area
	//------------------------------------------------

	public static bool	IsDirectAppearEventArea( int event_area_id )
	{
		// Event areas use DIRECT_EVENT_ plus the event area id, with the same 3-byte layout as
		// special areas.
		string	flag = c_direct_event_flag + event_area_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			return ( (data[c_direct_event_area_top] & c_direct_event_area_appear) == c_direct_event_area_appear ) ? true : false;
		}
		else
		{
			// Missing record: store three zero bytes and report the flag as unset.
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未出現
			return false;
		}
	}

	/// <summary>
	/// Read-modify-write of the event record, changing bit 0 of byte 0.
	/// </summary>
	public static void	SetDirectAppearEventArea( int event_area_id, bool flag )
	{
		string	flag_str = c_direct_event_flag + event_area_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		SetData( ref data[c_direct_event_area_top], (byte)(flag ? 1 : 0), c_direct_event_area_appear );

		SetBinary( flag_str, data );
	}



	public static bool	IsDirectClearEventArea( int event_area_id )
	{
		string	flag = c_direct_event_flag + event_area_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			return ( (data[c_direct_event_area_top] & c_direct_event_area_clear) == c_direct_event_area_clear ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未クリア
			return false;
		}
	}

	/// <summary>
	/// Same as the appear setter, but for bit 1 of byte 0.
	/// </summary>
	public static void	SetDirectClearEventArea( int event_area_id, bool flag )
	{
		string	flag_str = c_direct_event_flag + event_area_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_special_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		SetData( ref data[c_direct_event_area_top], (byte)(flag ? 1 : 0), c_direct_event_area_clear );

		SetBinary( flag_str, data );
	}

	//------------------------------------------------
	//                   Job
	//------------------------------------------------

	public static bool	IsDirectAppearEventJob( int event_job_id )
	{
		// Event jobs resolve to their event area's record, with bits in byte 1 for appear and byte
		// 2 for clear.
		int		event_area_id = DataManager.GetEventJob( event_job_id ).BelongEventAreaID;
		int		job_index = DataManager.GetEventArea( event_area_id ).GetEventJobIndex( event_job_id );

		string	flag = c_direct_event_flag + event_area_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			int		index = c_direct_event_job_appear_top;			// TopIndex;
			// Job index 2 gives mask 1 << 2 = 4 in byte 1.
			byte	mask = (byte)(1 << (job_index % 8));				// 2^1dir_job_num

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_event_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未出現
			return false;
		}
	}

	public static void	SetDirectAppearEventJob( int event_job_id, bool flag )
	{
		int		event_area_id = DataManager.GetEventJob( event_job_id ).BelongEventAreaID;
		int		job_index = DataManager.GetEventArea( event_area_id ).GetEventJobIndex( event_job_id );

		string	flag_str = c_direct_event_flag + event_area_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_event_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= c_direct_event_job_appear_top;			// TopIndex;
		byte	mask	= (byte)(1 << (job_index % 8));				// 2^1dir_job_num

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}



	public static bool	IsDirectClearEventJob( int event_job_id )
	{
		int		event_area_id = DataManager.GetEventJob( event_job_id ).BelongEventAreaID;
		int		job_index = DataManager.GetEventArea( event_area_id  ).GetEventJobIndex( event_job_id );

		string	flag = c_direct_event_flag + event_area_id;

		byte[]	data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// Byte 2 uses the same bit numbering as the appear byte.
			int		index = c_direct_event_job_clear_top;				// TopIndex;
			byte	mask = (byte)(1 << (job_index % 8));				// 2^1dir_job_num

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			data = new byte[ c_direct_event_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未クリア
			return false;
		}
	}

	public static void	SetDirectClearEventJob( int event_job_id, bool flag )
	{
		int		event_area_id = DataManager.GetEventJob( event_job_id ).BelongEventAreaID;
		int		job_index = DataManager.GetEventArea( event_area_id  ).GetEventJobIndex( event_job_id );

		string	flag_str = c_direct_event_flag + event_area_id;

		byte[]	data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_direct_event_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= c_direct_event_job_clear_top;				// TopIndex;
		byte	mask	= (byte)(1 << (job_index % 8));				// 2^1dir_job_num

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}

	//------------------------------------------------
	//               TUTORIAL
	//------------------------------------------------

	public static bool	GetTutorialFlag( int tutorial_no )
	{
		// All tutorial flags share one key, unlike the per-id direct records.
		string		flag = c_tutorial_flag;

		byte[]		data = null;

		if( IsExist( flag ) )
		{
			data = GetBinary( flag );

			// tutorial_no 13 gives byte 13 / 8 = 1 and mask 1 << (13 % 8) = 32.
			int		index = tutorial_no / 8;						// ＝(tutorial_no / 8) の商部分
			byte	mask = (byte)(1 << (tutorial_no % 8));			// 2^1tutorial_no

			return ( (data[index] & mask) == mask ) ? true : false;
		}
		else
		{
			// Missing record: store four zero bytes and report the tutorial as not done.
			data = new byte[ c_tutorial_flag_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );

			SetBinary( flag, data );

			//未完了
			return false;
		}
	}

	/// <summary>
	/// Same read-modify-write as the direct setters, applied to the single tutorial record.
	/// </summary>
	public static void	SetTutorialFlag( int tutorial_no, bool flag )
	{
		string		flag_str = c_tutorial_flag;

		byte[]		data = null;

		if( IsExist( flag_str ) )
		{
			data = GetBinary( flag_str );
		}
		else
		{
			data = new byte[ c_tutorial_flag_size ];

			//初期化
			System.Array.Clear( data, 0, data.Length );
		}

		int		index	= tutorial_no / 8;						// ＝(tutorial_no / 8) の商部分
		byte	mask	= (byte)(1 << (tutorial_no % 8));			// 2^1tutorial_no

		SetData( ref data[index], (byte)(flag ? 1 : 0), mask );

		SetBinary( flag_str, data );
	}

	/// <summary>
	/// Tells an absent key apart from a stored 0 or an empty value.
	/// </summary>
	private static bool	IsExist( string str )
	{
		return PlayerPrefs.HasKey( str );
	}

	private static void	SetInt( string str, int value )
	{
		PlayerPrefs.SetInt( str, value );
	}

	/// <summary>
	/// PlayerPrefs.GetInt yields 0 for a missing key.
	/// </summary>
	private static int	GetInt( string str )
	{
		return PlayerPrefs.GetInt( str );
	}

	/// <summary>
	/// Serializes the string with BinaryFormatter and stores the bytes as Base64 text, so the
	/// stored value is not the raw string.
	/// </summary>
	private static void	SetString( string str, string value )
	{
		string	new_value = value;
		
		// null and empty are both stored as a serialized empty string.
		if( string.IsNullOrEmpty( value ) )
		{
			new_value = string.Empty;
		}
		
		try
		{
			BinaryFormatter	bf = new BinaryFormatter();
			MemoryStream	ms = new MemoryStream();
			string			data = string.Empty;
		
			bf.Serialize( ms, new_value );
			// Base64 lets the binary serialization bytes fit in a PlayerPrefs string.
			data = System.Convert.ToBase64String( ms.ToArray() );
			
			PlayerPrefs.SetString( str, data );
		}
		catch
		{
			// A failure here is only logged and is not rethrown to the caller.
			Debug.Log( "SetString Exception! str:[" + str + "]" );
		}
	}
	
	/// <summary>
	/// Reverses SetString by decoding the Base64 and then deserializing the string. A missing key
	/// or empty stored text returns string.Empty.
	/// </summary>
	private static string	GetString( string str )
	{
		if( PlayerPrefs.HasKey( str ) )
		{
			string	encoded_str = PlayerPrefs.GetString( str );
		
			if( !string.IsNullOrEmpty( encoded_str ) )
			{
				BinaryFormatter	bf = new BinaryFormatter();
				string			data = string.Empty;
		
				try
				{
					MemoryStream	ms = new MemoryStream( System.Convert.FromBase64String( encoded_str ) );
		
					// The cast expects the stored object to be a string, as SetString writes.
					data = (string)bf.Deserialize( ms );
				}
				catch
				{
					// On bad Base64 or a failed deserialize the error is logged and data stays
					// string.Empty.
					Debug.Log( "GetString Exception! str:[" + str + "]" );
				}
				
				return data;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Stores a byte array as Base64 text, the format every flag record uses.
	/// </summary>
	private static void	SetBinary( string str, byte[] value )
	{
		try
		{
			string	data = System.Convert.ToBase64String( value );
			
			PlayerPrefs.SetString( str, data );
		}
		catch
		{
			Debug.Log( "SetBinary Exception! str:[" + str + "]" );
		}
	}
	
	/// <summary>
	/// Returns the decoded bytes, or null when the key is missing, its text is empty, or the text
	/// is not valid Base64 (which is logged).
	/// </summary>
	private static byte[]	GetBinary( string str )
	{
		if( PlayerPrefs.HasKey( str ) )
		{
			string	encoded_str = PlayerPrefs.GetString( str );
			
			if( !string.IsNullOrEmpty( encoded_str ) )
			{
				byte[]	value = null;
		
				try
				{
					value = System.Convert.FromBase64String( encoded_str );
				}
				catch
				{
					Debug.Log( "GetBinary Exception! str:[" + str + "]" );
				}
				
				return value;
			}
		}
		
		return null;
	}
	
	//	1bit のデータを セットする
	// _mask	... 上書き先(_data)データをどのbitを書き換えるか指定する (2^n_bit) 例) 2^2 = 4bit目 = 0000 1000 (先頭を0bitとして数える)
	// _n		... 上書きするデータ　[0, 1] のみ (1byte)
	private static	void	SetData( ref byte _data, byte _n, byte _mask )
	{
		//_data から mask (1bit) だけ抽出
		_data = (byte)( _data & (~_mask) );

		//_n から (_mask & (~_mask + 1)) 抽出
		_data = (byte)(_data | (_n * (~_mask + 1 & _mask)));
	}
}

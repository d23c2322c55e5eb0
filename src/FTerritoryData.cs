/*
 * Parses territory rows of 25 tab-separated columns into records and looks them up by ID. Each
 * record holds a name, an image ID, up to 16 registered special area IDs with their count, a map
 * position, a size and an active flag. FArrayTerritoryData stores the records in m_htData and
 * answers each getter through FindByID, returning 0, false, an empty string or -1 for unknown IDs.
 * GetAreaIndex finds where an area ID sits among a territory's registered areas.
 */
using System;
using UnityEngine;

// ============================================================
// 二つ名テリトリーデータ
// ============================================================
public class FTerritoryData : FixBase
{
	public const int ENTRY_AREA_NUM			= 16;	// 登録エリア数

	private ushort			m_still_id				= 0;	// 画像ID
	/// <summary>
	/// Read from column 3; only this count, not the array length, bounds the search in
	/// GetAreaIndex.
	/// </summary>
	private byte			m_entry_area_count		= 0;	// スペシャルエリア登録数
	/// <summary>
	/// Sized to ENTRY_AREA_NUM in the constructor, with slot i taken from column 4+i, so slots 0 to
	/// 15 span columns 4 to 19.
	/// </summary>
	private ushort[]		m_entry_area_id							;	// スペシャルエリアID
	/// <summary>
	/// Signed, unlike the sizes, so positions can be negative on the map.
	/// </summary>
	private short			m_pos_x					= 0;	// 地図表示位置X
	private short			m_pos_y					= 0;	// 地図表示位置Y
	private ushort			m_size_x				= 0;	// X方向のサイズ
	private ushort			m_size_y				= 0;	// Y方向のサイズ
	private bool			m_active_f				= false;// 有効フラグ

	private string			m_name				= string.Empty;	// 地点の名前

	// コンストラクタ
	public FTerritoryData( string _line )
	{
		if ( _line != null ) {
			string[] work = _line.Split('\t');
			
			// 値の設定
			m_id				= ParseInt32( work, 0 );
			m_name				= work[1];
			m_still_id			= ParseUInt16( work, 2 );
			m_entry_area_count	= ParseByte( work, 3 );
			m_entry_area_id		= new ushort[ENTRY_AREA_NUM];
			for( int i = 0; i < ENTRY_AREA_NUM; i++ ) {
				m_entry_area_id[i] = ParseUInt16( work, 4+i );
			}
			// Columns 20 to 24 are hard-coded right after the 16 area columns, so changing
			// ENTRY_AREA_NUM alone would not move them.
			m_pos_x				= ParseInt16( work, 20 );
			m_pos_y				= ParseInt16( work, 21 );
			m_size_x			= ParseUInt16( work, 22 );
			m_size_y			= ParseUInt16( work, 23 );
			m_active_f			= ParseBool( work, 24 );
		}
	}

	// 名前取得
	public string Name {
		get { return m_name; }
	}

	// 画像ID取得
	public ushort StillID {
		get { return m_still_id; }
	}

	// スペシャルエリア登録数取得
	public byte EntryAreaCount {
		get { return m_entry_area_count; }
	}

	// 地図表示位置X
	public short PosX {
		get { return m_pos_x; }
	}

	// 地図表示位置Y
	public short PosY {
		get { return m_pos_y; }
	}

	// X方向のサイズ
	public ushort SizeX {
		get { return m_size_x; }
	}

	// Y方向のサイズ
	public ushort SizeY {
		get { return m_size_y; }
	}
	// スペシャルエリアID
	public ushort EntryAreaID( int _index )
	{
		// Indexes outside 0 to 15 return 0 instead of throwing.
		if (_index < 0 || ENTRY_AREA_NUM <= _index ){
			return 0;
		}
		return m_entry_area_id[_index];
	}

	// 有効フラグ取得
	public bool ActiveF {
		get { return m_active_f; }
	}

	/// <summary>
	/// Returns the first slot below EntryAreaCount holding the area ID, or -1 when none does. For
	/// example, with a count of 2 and areas 7 and 9, asking for 9 returns 1, while an area stored
	/// only in slot 3 returns -1.
	/// </summary>
	public int GetAreaIndex( int _area_id )
	{
		for( int i = 0; i < EntryAreaCount; i++ ) {
			if( EntryAreaID(i) == _area_id ) {
				return i;
			}
		}
		return -1;
	}
};

// ============================================================
// 二つ名テリトリーテーブル管理クラス
// ============================================================
public class FArrayTerritoryData : FixArrayBase
{
	// コンストラクタ
	public FArrayTerritoryData()
	{
	}

	// テーブル検索
	public FTerritoryData FindByID( int _id )
	{
		if (m_htData.ContainsKey(_id) == false)
		{
			return null;
		}
		return m_htData[_id] as FTerritoryData;
	}

	// 名前取得
	public string GetName( int _id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.Name;
		}
		return	string.Empty;
	}

	// テリトリー画像ID取得
	public ushort GetStillID( int _id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.StillID;
		}
		return	0;
	}

	// スペシャルエリア登録数取得
	public byte GetEntryAreaCount( int _id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.EntryAreaCount;
		}
		return	0;
	}
	// スペシャルエリアID
	public ushort GetEntryAreaID( int _id, int _index )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.EntryAreaID( _index );
		}
		return	0;
	}

	// 地図表示位置X
	public short GetPosX( int _id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.PosX;
		}
		return	0;
	}

	// 地図表示位置Y
	public short GetPosY( int _id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.PosY;
		}
		return	0;
	}

	// X方向のサイズ
	public ushort GetSizeX( int _id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.SizeX;
		}
		return	0;
	}

	// Y方向のサイズ
	public ushort GetSizeY( int _id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.SizeY;
		}
		return	0;
	}

	// 有効フラグ取得
	public bool GetActiveF( int _id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.ActiveF;
		}
		return	false;
	}

	/// <summary>
	/// Returns -1 both for an unknown territory and for an area that is not registered in it.
	/// </summary>
	public int GetAreaIndex( int _id, int _area_id )
	{
		FTerritoryData data = FindByID( _id );
		if ( data != null ) {
			return data.GetAreaIndex( _area_id );
		}
		return	-1;
	}

	// データ生成
	protected override FixBase CreateData( string _line )
	{
		return new FTerritoryData( _line );
	}
};

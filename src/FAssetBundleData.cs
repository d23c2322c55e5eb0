/// <summary>
/// Describes one asset entry parsed from an eight-column tab-separated line and offers lookups of
/// it by ID. FAssetBundleData keeps the path and prefab name as raw strings and the version as an
/// unsigned number. It stores three byte codes, exposed as TimingType, ExtensionType and FileType,
/// and a flag from column 7. FArrayAssetBundleData resolves an ID through FindByID. Each getter
/// returns the record's value or a default: empty string, 0, false, or the START member of the
/// matching enum.
/// </summary>
public class FAssetBundleData : FixBase
{
	private				string					m_path						=string.Empty;
	private				string					m_prefab_name				=string.Empty;
	private uint m_version;
	private byte m_timing_type;
	private byte m_extension_type;
	private byte m_file_type;
	private bool m_asset_bundle_f=false;

	public FAssetBundleData( string _line )
	{
		if( _line != null )
		{
			string[] split_array = _line.Split( '\t' );

			m_id				=ParseInt32( split_array, 0 );
			// Path and prefab name are taken verbatim; unlike the explanation columns in other
			// records, they get no backslash-n conversion.
			m_path				=split_array[1];
			m_prefab_name		=split_array[2];
			m_version			=ParseUInt32( split_array, 3 );
			m_timing_type		=ParseByte( split_array, 4 );
			m_extension_type	=ParseByte( split_array, 5 );
			m_file_type			=ParseByte( split_array, 6 );
			m_asset_bundle_f	=ParseBool( split_array, 7 );
		}
	}

	public string		Path				{ get{ return m_path; } }
	public string		PrefabName			{ get{ return m_prefab_name; } }
	public uint			Version				{ get{ return m_version; } }
	/// <summary>
	/// These properties cast the stored bytes to their enums on every read, with no range check.
	/// </summary>
	public TimingType	TimingType			{ get{ return (TimingType)m_timing_type; } }
	public ExtensionType ExtensionType { get{ return (ExtensionType)m_extension_type; } }
	public FileType	FileType			{ get{ return (FileType)m_file_type; } }
	public bool	AssetBundleF			{ get{ return m_asset_bundle_f; } }
}

public class FArrayAssetBundleData : FixArrayBase
{
	public FArrayAssetBundleData()
	{
	}

	/// <summary>
	/// Returns null for an unknown ID, which the getters below turn into their defaults.
	/// </summary>
	public FAssetBundleData FindByID( int _id )
	{
		if( m_htData.ContainsKey( _id ) == false )
		{
			return null;
		}
		return (FAssetBundleData)m_htData[_id];
	}

	//KeyをIDとして、Pathを返す.
	public string GetPath( int _id )
	{
		FAssetBundleData asset_bundle_data =FindByID( _id );
		if( asset_bundle_data != null )
		{
			return asset_bundle_data.Path;
		}

		return string.Empty;
	}

	//KeyをIDとして、PrefabNameを返す.
	public string GetPrefabName( int _id )
	{
		FAssetBundleData asset_bundle_data =FindByID( _id );
		if( asset_bundle_data != null )
		{
			return asset_bundle_data.PrefabName;
		}

		return string.Empty;
	}

	//KeyをIDとして、Versionを返す.
	public uint GetVersion( int _id )
	{
		FAssetBundleData asset_bundle_data =FindByID( _id );
		if( asset_bundle_data != null )
		{
			return asset_bundle_data.Version;
		}

		return 0;
	}

	//KeyをIDとして、TimingTypeを返す.
	public TimingType GetTimingType( int _id )
	{
		FAssetBundleData asset_bundle_data =FindByID( _id );
		if( asset_bundle_data != null )
		{
			return asset_bundle_data.TimingType;
		}

		return TimingType.TT_START;
	}

	//KeyをIDとして、ExtensionTypeを返す.
	public ExtensionType GetExtensionType( int _id )
	{
		FAssetBundleData asset_bundle_data =FindByID( _id );
		if( asset_bundle_data != null )
		{
			return asset_bundle_data.ExtensionType;
		}

		return ExtensionType.EXT_START;
	}

	//KeyをIDとして、FileTypeを返す.
	public FileType GetFileType( int _id )
	{
		FAssetBundleData asset_bundle_data =FindByID( _id );
		if( asset_bundle_data != null )
		{
			return asset_bundle_data.FileType;
		}

		return FileType.FT_START;
	}

	//KeyをIDとして、AssetBundleFを返す.
	public bool GetAssetBundleF( int _id )
	{
		FAssetBundleData asset_bundle_data =FindByID( _id );
		if( asset_bundle_data != null )
		{
			return asset_bundle_data.AssetBundleF;
		}

		return false;
	}

	/// <summary>
	/// Supplies FAssetBundleData as the record built from each line, matching the cast in FindByID.
	/// </summary>
	protected override FixBase CreateData( string _line )
	{
		return new FAssetBundleData( _line );
	}

}

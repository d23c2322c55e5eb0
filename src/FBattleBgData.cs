/// <summary>
/// Holds battle-background layout for up to four scenes, parsed from a 26-column tab-separated
/// line, and serves it by ID. Each per-scene attribute is kept in its own four-slot array, read
/// from a block of four consecutive columns. Scene i's X position, Y position, width, height and
/// move flag therefore come from columns 4+i, 8+i, 12+i, 16+i and 20+i. SceneCount is stored
/// separately and does not limit which slots can be read. FArrayBattleBgData finds a record through
/// FindByID and forwards each call, returning 0 or false for an unknown ID.
/// </summary>
public class FBattleBgData : FixBase
{
	/// <summary>
	/// Fixed slot count for every scene array; each record allocates and parses all four slots
	/// regardless of SceneCount.
	/// </summary>
	public const int SCENE_NUM = 4;

	private ushort m_territory_id;
	private byte m_kind;
	private byte m_scene_count;
	private short[] m_scene_pos_x;
	private short[] m_scene_pos_y;
	private ushort[] m_scene_size_x;
	private ushort[] m_scene_size_y;
	private bool[] m_scene_move_f;
	private ushort m_effect_id;
	private bool m_active_f;

	public FBattleBgData( string _line )
	{
		if( _line != null )
		{
			string[] split_array = _line.Split( '\t' );

			m_id			 =ParseInt32(split_array, 0);
			m_territory_id	 =ParseUInt16(split_array, 1);
			m_kind			 =ParseByte(split_array, 2);
			m_scene_count	 =ParseByte(split_array, 3);
			
			m_scene_pos_x	=new short[SCENE_NUM];
			for( int i = 0;i < SCENE_NUM;++i )
			{
				// Scene i reads column 4+i, so scene 2's X position is column 6.
				m_scene_pos_x[i] =ParseInt16( split_array, 4+i );
			}

			m_scene_pos_y	=new short[SCENE_NUM];
			for( int i = 0;i < SCENE_NUM;++i )
			{
				m_scene_pos_y[i] =ParseInt16( split_array, 8+i );
			}

			m_scene_size_x	=new ushort[SCENE_NUM];
			for( int i = 0;i < SCENE_NUM;++i )
			{
				m_scene_size_x[i] =ParseUInt16( split_array, 12+i );
			}

			m_scene_size_y	=new ushort[SCENE_NUM];
			for( int i = 0;i < SCENE_NUM;++i )
			{
				m_scene_size_y[i] =ParseUInt16( split_array, 16+i );
			}

			m_scene_move_f	=new bool[SCENE_NUM];
			for( int i = 0;i < SCENE_NUM;++i )
			{
				m_scene_move_f[i] =ParseBool( split_array, 20+i );
			}

			// The effect ID and active flag follow the five four-column blocks, at columns 24 and
			// 25.
			m_effect_id		 = ParseUInt16(split_array, 24);
			m_active_f	 =ParseBool(split_array, 25);
		}
	}

	public ushort TerritoryID { get{ return m_territory_id; } }
	public byte Kind { get{ return m_kind; } }
	public byte SceneCount { get{ return m_scene_count; } }

	/// <summary>
	/// The test (SCENE_NUM-1) &lt; _index accepts 0 to 3, like the other accessors; index 4 or -1
	/// yields 0 rather than throwing.
	/// </summary>
	public short ScenePosX( int _index )
	{
		if( _index < 0 || ( SCENE_NUM-1 ) < _index )
		{
			return 0;
		}
		
		return m_scene_pos_x[_index];
	}

	public short ScenePosY( int _index )
	{
		if( _index < 0 || ( SCENE_NUM-1 ) < _index )
		{
			return 0;
		}
		
		return m_scene_pos_y[_index];
	}

	public ushort SceneSizeX( int _index )
	{
		if( _index < 0 || ( SCENE_NUM-1 ) < _index )
		{
			return 0;
		}
		
		return m_scene_size_x[_index];
	}

	public ushort SceneSizeY( int _index )
	{
		if( _index < 0 || ( SCENE_NUM-1 ) < _index )
		{
			return 0;
		}
		
		return m_scene_size_y[_index];
	}

	/// <summary>
	/// Out-of-range indexes give false, the same result as a stored false.
	/// </summary>
	public bool SceneMoveF( int _index )
	{
		if( _index < 0 || ( SCENE_NUM-1 ) < _index )
		{
			return false;
		}
		
		return m_scene_move_f[_index];
	}
	public ushort EffectID{ get{ return m_effect_id; } }
	public bool ActiveF { get{ return m_active_f; } }
}

public class FArrayBattleBgData : FixArrayBase
{
	public FArrayBattleBgData()
	{
	}

	/// <summary>
	/// Returns null for an unknown ID; every wrapper below checks for it before forwarding.
	/// </summary>
	public FBattleBgData FindByID( int _id )
	{
		if( m_htData.ContainsKey( _id ) == false )
		{
			return null;
		}
		return (FBattleBgData)m_htData[_id];
	}

	//KeyをIDとして、TerritoryIDを返す.
	public ushort GetTerritoryID( int _id )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.TerritoryID;
		}

		return 0;
	}

	//KeyをIDとして、Kindを返す.
	public byte GetKind( int _id )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.Kind;
		}

		return 0;
	}

	//KeyをIDとして、SceneCountを返す.
	public byte GetSceneCount( int _id )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.SceneCount;
		}

		return 0;
	}

	//KeyをIDとして、ScenePosXを返す.
	public short GetScenePosX( int _id, int _index )
	{
		// An unknown ID and an out-of-range index both give 0, so callers cannot tell either apart
		// from a stored 0 position.
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.ScenePosX( _index );
		}

		return 0;
	}

	//KeyをIDとして、ScenePosYを返す.
	public short GetScenePosY( int _id, int _index )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.ScenePosY( _index );
		}

		return 0;
	}

	//KeyをIDとして、SceneSizeXを返す.
	public ushort GetSceneSizeX( int _id, int _index )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.SceneSizeX( _index );
		}

		return 0;
	}

	//KeyをIDとして、SceneSizeYを返す.
	public ushort GetSceneSizeY( int _id, int _index )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.SceneSizeY( _index );
		}

		return 0;
	}

	//KeyをIDとして、SceneMoveFを返す.
	public bool GetSceneMoveF( int _id, int _index )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.SceneMoveF( _index );
		}

		return false;
	}

	//KeyをIDとして、EffectIDを返す.
	public ushort GetEffectID( int _id )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.EffectID;
		}

		return 0;
	}
	public bool GetActiveF( int _id )
	{
		FBattleBgData battle_bg_data =FindByID( _id );
		if( battle_bg_data != null )
		{
			return battle_bg_data.ActiveF;
		}

		return false;
	}

	/// <summary>
	/// Supplies FBattleBgData as the record built from each line, matching the cast in FindByID.
	/// </summary>
	protected override FixBase CreateData( string _line )
	{
		return new FBattleBgData( _line );
	}
}

/// <summary>
/// Holds up to ten battles of up to five enemies each, parsed from a 113-column tab-separated line,
/// and serves them by ID. Column 1 gives the battle count and columns 2 to 11 one type per battle.
/// Columns 12 to 61 hold the enemy IDs, 62 to 111 their levels, and column 112 the active flag.
/// FArrayBranchDisposeData forwards each query through FindByID and returns 0, false or OT_START
/// for unknown IDs.
/// </summary>
public class FBranchDisposeData : FixBase
{
	public const int BATTLE_NUM = 10;
	public const int ENEMY_NUM = 5;
	public const int DROP_NUM = 2;

	private byte m_battle_count;
	private byte[] m_battle_oni_type;
	private ushort[,] m_battle_oni_id;
	private byte[,] m_battle_oni_level;
	private bool m_active_f;

	public FBranchDisposeData( string _line )
	{
		if( _line != null )
		{
			string[] split_array = _line.Split( '\t' );

			m_id	=ParseInt32( split_array, 0 );
			m_battle_count =ParseByte(split_array, 1);

			int split_array_num =2;
			m_battle_oni_type	=new byte[BATTLE_NUM];
			for( int i = 0;i < BATTLE_NUM;++i )
			{
				m_battle_oni_type[i] =ParseByte( split_array, split_array_num+i );
			}

			split_array_num =12;
			// Enemy columns are grouped by enemy slot, not by battle: battle i, enemy j sits at
			// 12+i+j*10. Battle 2's fourth enemy (j=3) is therefore column 44, and the last,
			// battle 9 enemy 4, is column 61.
			m_battle_oni_id	=new ushort[BATTLE_NUM,ENEMY_NUM];
			for( int i = 0;i < BATTLE_NUM;++i )
			{
				for( int j = 0;j < ENEMY_NUM;++j )
				{
					m_battle_oni_id[i,j] =ParseUInt16( split_array, split_array_num+i+(j*BATTLE_NUM) );
				}
			}

			split_array_num =62;
			m_battle_oni_level	=new byte[BATTLE_NUM,ENEMY_NUM];
			for( int i = 0;i < BATTLE_NUM;++i )
			{
				for( int j = 0;j < ENEMY_NUM;++j )
				{
					// Levels use the same layout starting at column 62, so battle 2 enemy 3 is
					// column 94 and the block ends at 111, just before the active flag.
					m_battle_oni_level[i,j] =ParseByte( split_array, split_array_num+i+(j*BATTLE_NUM) );
				}
			}

			m_active_f =ParseBool(split_array, 112);
		}
	}
	public byte BattleCount{get{ return m_battle_count;}}
	public bool ActiveF { get{ return m_active_f;}}

	/// <summary>
	/// Battle indexes outside 0 to 9 give OT_START rather than throwing; BattleCount is not
	/// consulted.
	/// </summary>
	public OniType BattleOniType( int _battle )
	{
		if( _battle < 0 || BATTLE_NUM <= _battle )
		{
			return OniType.OT_START;
		}
		return (OniType)m_battle_oni_type[_battle];
	}

	/// <summary>
	/// Both indexes are range-checked, and either one out of range gives 0.
	/// </summary>
	public ushort BattleOniID( int _battle, int _index )
	{
		if( _battle < 0 || BATTLE_NUM <= _battle 
			|| _index < 0 || ENEMY_NUM <= _index )
		{
			return 0;
		}
		return m_battle_oni_id[_battle,_index];
	}

	public byte BattleOniLevel( int _battle, int _index )
	{
		if( _battle < 0 || BATTLE_NUM <= _battle 
			|| _index < 0 || ENEMY_NUM <= _index )
		{
			return 0;
		}
		return m_battle_oni_level[_battle,_index];
	}
}

public class FArrayBranchDisposeData : FixArrayBase
{
	public FArrayBranchDisposeData()
	{
	}

	public FBranchDisposeData FindByID( int _id )
	{
		if( m_htData.ContainsKey( _id ) == false )
		{
			return null;
		}
		return (FBranchDisposeData)m_htData[_id];
	}

	 //KeyをIDとして、BattleCountを返す.
	 public byte GetBattleCount( int _id )
	 {
		 FBranchDisposeData branch_dispose_data =FindByID( _id );
		 if( branch_dispose_data != null )
		 {
			return branch_dispose_data.BattleCount;
		 }
	 	return 0;
	 }

	//KeyをIDとして、BattleOniTypeを返す.
	public OniType GetBattleOniType( int _id, int _battle )
	{
		FBranchDisposeData branch_dispose_data =FindByID( _id );
		if( branch_dispose_data != null )
		{
			return branch_dispose_data.BattleOniType( _battle );
		}

		return OniType.OT_START;
	}

	//KeyをIDとして、BattleOniIDを返す.
	public ushort GetBattleOniID( int _id, int _battle, int _index )
	{
		FBranchDisposeData branch_dispose_data =FindByID( _id );
		if( branch_dispose_data != null )
		{
			return branch_dispose_data.BattleOniID( _battle, _index );
		}

		return 0;
	}

	//KeyをIDとして、BattleOniLevelを返す.
	public byte GetBattleOniLevel( int _id, int _battle, int _index )
	{
		FBranchDisposeData branch_dispose_data =FindByID( _id );
		if( branch_dispose_data != null )
		{
			return branch_dispose_data.BattleOniLevel( _battle, _index );
		}

		return 0;
	}

	//KeyをIDとして、ActiveFを返す.
	public bool GetActiveF( int _id )
	{
		FBranchDisposeData branch_dispose_data =FindByID( _id );
		if( branch_dispose_data != null )
		{
			return branch_dispose_data.ActiveF;
		}
		return false;
	}

	/// <summary>
	/// Supplies FBranchDisposeData as the record built from each line, matching the cast in
	/// FindByID.
	/// </summary>
	protected override FixBase CreateData( string _line )
	{
		return new FBranchDisposeData( _line );
	}
}

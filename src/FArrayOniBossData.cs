/*
 * Parses two tab-separated tables, bosses and their parts, into records with fixed column
 * positions, and exposes each table through an id-keyed collection. Record constructors split a
 * line on tabs and copy the columns into typed fields, filling fixed-size arrays in loops. The
 * array accessors check the index against the array size and return 0 outside it. The collection
 * classes resolve an id with FindByID and forward to the record, returning 0 or an enum's *_START
 * member when the id is absent. Byte columns are stored raw and cast to their enum types only when
 * read.
 */
using UnityEngine;

public class FOniBossData : FixBase
{
	/// <summary>
	/// Both sizes set the array lengths and the accessor bounds. The column indices after each loop
	/// are literals, though, so changing either constant also means moving every later column
	/// number.
	/// </summary>
	public const int SKILL_NUM = 3;
	public const int PARTS_NUM = 5;

	/// <summary>
	/// Column layout: 0 id, 1 name, 2 attribute, 3 defence attribute, 4 still id, 5 stamina, 6
	/// attack, 7 speed, 8 status, 9 to 11 skills, 12 parts count, 13 to 17 parts ids, 18 to 25
	/// marker positions and sizes. A null line leaves both arrays null and every other field
	/// declared here at its initializer.
	/// </summary>
	public FOniBossData(string _line)
	{
		if(_line != null)
		{
			string[] column = _line.Split('\t');

			m_id						= ParseInt32(column, 0);
			m_name						= column[1];
			m_attribute					= ParseByte(column, 2);
			m_defence_attribute			= ParseByte(column, 3);
			m_still_id					= ParseUInt16(column, 4);
			m_stamina					= ParseUInt32(column, 5);
			m_attack					= ParseUInt32(column, 6);
			m_speed						= ParseUInt16(column, 7);
			m_oni_boss_status			= ParseByte(column, 8);
			
			m_skill_id = new ushort[SKILL_NUM];
			// Skill i comes from column 9+i, so with SKILL_NUM 3 the loop reads columns 9, 10 and
			// 11, which is why the parts count sits at column 12.
			for(int i=0; i<SKILL_NUM; ++i){ m_skill_id[i] = ParseUInt16(column, 9+i); }

			m_parts_count				= ParseByte(column, 12);
			
			m_parts_id = new ushort[PARTS_NUM];
			// Parts id i is column 13+i, so PARTS_NUM 5 covers columns 13 to 17 and leaves 18 as
			// the first marker column.
			for(int i=0; i<PARTS_NUM; ++i){ m_parts_id[i] = ParseUInt16(column, 13+i); }
			
			// 鬼ボスマーカー
			m_normal_pos_x				= ParseInt16(column, 18);
			// Positions are parsed as Int16 and may be negative, while sizes are UInt16.
			// Normal-piece values take columns 18 to 21 and small-piece values take 22 to 25.
			m_normal_pos_y				= ParseInt16(column, 19);
			m_normal_size_x				= ParseUInt16(column, 20);
			m_normal_size_y				= ParseUInt16(column, 21);
			m_small_pos_x				= ParseInt16(column, 22);
			m_small_pos_y				= ParseInt16(column, 23);
			m_small_size_x				= ParseUInt16(column, 24);
			m_small_size_y				= ParseUInt16(column, 25);
		}
	}
	
	public string Name
	{
		get{ return m_name; }
	}
	
	/// <summary>
	/// The byte is cast without validation, so a column value with no matching Attribute member
	/// still comes back as that number.
	/// </summary>
	public Attribute Attribute
	{
		get{ return (Attribute)m_attribute; }
	}
	
	public DefenceAttribute DefenceAttribute
	{
		get{ return (DefenceAttribute)m_defence_attribute; }
	}
	
	public ushort StillID
	{
		get{ return m_still_id; }
	}
	
	public uint Stamina
	{
		get{ return m_stamina; }
	}
	
	public uint Attack
	{
		get{ return m_attack; }
	}

	public ushort Speed
	{
		get{ return m_speed; }
	}

	public OniBossStatus OniBossStatus
	{
		get{ return (OniBossStatus)m_oni_boss_status; }
	}
	
	/// <summary>
	/// Stored independently of the parts id columns; nothing here ties it to PARTS_NUM or to how
	/// many PartsID entries are non-zero.
	/// </summary>
	public byte PartsCount
	{
		get{ return m_parts_count; }
	}
	
	// 鬼ボスマーカー
	public short NormalPosX
	{
		get{ return m_normal_pos_x; }
	}

	public short NormalPosY
	{
		get{ return m_normal_pos_y; }
	}
	
	public ushort NormalSizeX
	{
		get{ return m_normal_size_x; }
	}

	public ushort NormalSizeY
	{
		get{ return m_normal_size_y; }
	}
	
	public short SmallPosX
	{
		get{ return m_small_pos_x; }
	}

	public short SmallPosY
	{
		get{ return m_small_pos_y; }
	}
	
	public ushort SmallSizeX
	{
		get{ return m_small_size_x; }
	}

	public ushort SmallSizeY
	{
		get{ return m_small_size_y; }
	}

	/// <summary>
	/// Out-of-range indices, negative ones included, return 0, the same as a stored 0, so 0 alone
	/// cannot mark an invalid index. In-range reads rely on the constructor having run with a
	/// non-null line; otherwise the array is null.
	/// </summary>
	public ushort SkillID(int _index)
	{
		if(_index < 0 || SKILL_NUM <= _index){ return 0; }
		return m_skill_id[_index];
	}
	/// <summary>
	/// Bounded by PARTS_NUM (5), not by PartsCount: with PartsCount 2, PartsID(3) still returns
	/// whatever column 16 held.
	/// </summary>
	public ushort PartsID(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_parts_id[_index];
	}
	
	private string					m_name = string.Empty;
	private byte					m_attribute = 0;
	private byte					m_defence_attribute = 0;
	private ushort					m_still_id = 0;
	private uint					m_stamina = 0;
	private uint					m_attack = 0;
	private ushort					m_speed = 0;
	private byte					m_oni_boss_status = 0;
	/// <summary>
	/// Has length SKILL_NUM once the constructor has run with a line, and stays null otherwise.
	/// </summary>
	private ushort[]				m_skill_id = null;
	private byte					m_parts_count = 0;
	private ushort[]				m_parts_id = null;
	private short					m_normal_pos_x = 0;					// 左上X（ノーマルピース）
	private short					m_normal_pos_y = 0;					// 左上Y
	private ushort					m_normal_size_x = 0;				// サイズX
	private ushort					m_normal_size_y = 0;				// サイズY
	private short					m_small_pos_x = 0;					// 左上X（スモールピース）
	private short					m_small_pos_y = 0;					// 左上Y
	private ushort					m_small_size_x = 0;					// サイズX
	private ushort					m_small_size_y = 0;					// サイズY
}

public class FArrayOniBossData : FixArrayBase
{
	public FArrayOniBossData()
	{
	}
	
	/// <summary>
	/// Returns null for an unknown id or for an entry that is not an FOniBossData; every getter
	/// below relies on this null to choose its fallback.
	/// </summary>
	public FOniBossData FindByID(int _id)
	{
		if(m_htData.ContainsKey(_id) == false){ return null; }
		return m_htData[_id] as FOniBossData;
	}
	
	public string GetName(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.Name; }
		return string.Empty;
	}
	
	/// <summary>
	/// A missing id yields ATT_START, the same fallback that FArrayMitamaData uses for its
	/// Attribute getter.
	/// </summary>
	public Attribute GetAttribute(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.Attribute; }
		return Attribute.ATT_START;
	}
	
	public DefenceAttribute GetDefenceAttribute(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.DefenceAttribute; }
		return DefenceAttribute.DA_START;
	}
	
	public ushort GetStillID(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.StillID; }
		return 0;
	}
	
	public uint GetStamina(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.Stamina; }
		return 0;
	}
	
	public uint GetAttack(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.Attack; }
		return 0;
	}

	public ushort GetSpeed(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.Speed; }
		return 0;
	}

	public OniBossStatus GetOniBossStatus(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.OniBossStatus; }
		return OniBossStatus.OBS_START;
	}

	/// <summary>
	/// A missing id and an out-of-range _index both end in 0, the first through FindByID and the
	/// second through SkillID.
	/// </summary>
	public ushort GetSkillID(int _id, int _index)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.SkillID(_index); }
		return 0;
	}
	
	public byte GetPartsCount(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.PartsCount; }
		return 0;
	}
	
	/// <summary>
	/// Like GetSkillID, returns 0 both for an absent boss and for an index outside 0 to 4.
	/// </summary>
	public ushort GetPartsID(int _id, int _index)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.PartsID(_index); }
		return 0;
	}
	
	// 鬼ボスマーカー
	public short GetNormalPosX(int _id)
	{
		// Marker getters return 0 for an absent id, which is also a usable coordinate and size, so
		// check FindByID first when absence matters.
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.NormalPosX; }
		return 0;
	}

	public short GetNormalPosY(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.NormalPosY; }
		return 0;
	}
	
	public ushort GetNormalSizeX(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.NormalSizeX; }
		return 0;
	}

	public ushort GetNormalSizeY(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.NormalSizeY; }
		return 0;
	}
	
	public short GetSmallPosX(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.SmallPosX; }
		return 0;
	}

	public short GetSmallPosY(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.SmallPosY; }
		return 0;
	}
	
	public ushort GetSmallSizeX(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.SmallSizeX; }
		return 0;
	}

	public ushort GetSmallSizeY(int _id)
	{
		FOniBossData data = FindByID(_id);
		if(data != null){ return data.SmallSizeY; }
		return 0;
	}

	/// <summary>
	/// Override that turns one line into an FOniBossData using the column layout in its
	/// constructor.
	/// </summary>
	protected override FixBase CreateData(string _line)
	{
		return (new FOniBossData(_line));
	}
}

/// <summary>
/// Part record: a set of scalars and one marker, followed by ten parallel arrays of PARTS_NUM
/// entries each.
/// </summary>
public class FOniBossPartsData : FixBase
{
	public const int SKILL_NUM = 3;
	/// <summary>
	/// PARTS_NUM here is 3, not FOniBossData's 5, and it sizes all ten per-entry arrays. The block
	/// start columns 17, 20, 23 and onward up to 44 are literals spaced by 3, so changing the
	/// constant means moving every start column.
	/// </summary>
	public const int PARTS_NUM = 3;

	/// <summary>
	/// Layout: 0 id, 1 name, 2 attribute, 3 defence attribute, 4 stamina, 5 attack, 6 speed, 7
	/// status, 8 to 10 skills, 11 recovery turn, 12 destroy type, 13 to 16 part marker, then ten
	/// blocks of three from 17 to 46. Unlike the boss row, there is no scalar still id; still ids
	/// are kept per entry.
	/// </summary>
	public FOniBossPartsData(string _line)
	{
		if(_line != null)
		{
			string[] column = _line.Split('\t');

			m_id						= ParseInt32(column, 0);
			m_name						= column[1];
			m_attribute					= ParseByte(column, 2);
			m_defence_attribute			= ParseByte(column, 3);
			m_stamina					= ParseUInt32(column, 4);
			m_attack					= ParseUInt32(column, 5);
			m_speed						= ParseUInt16(column, 6);
			m_oni_boss_status			= ParseByte(column, 7);
			
			m_skill_id = new ushort[SKILL_NUM];
			// Skill i is column 8+i, giving columns 8, 9 and 10 and leaving 11 for the recovery
			// turn.
			for(int i=0; i<SKILL_NUM; ++i){ m_skill_id[i] = ParseUInt16(column, 8+i); }
			
			m_recovery_turn				= ParseByte(column, 11);
			m_destroy_type				= ParseByte(column, 12);
			
			// 部位マーカー
			m_marker_pos_x				= ParseInt16(column, 13);
			// The single part marker occupies columns 13 to 16, ahead of the per-entry blocks.
			m_marker_pos_y				= ParseInt16(column, 14);
			m_marker_size_x				= ParseUInt16(column, 15);
			m_marker_size_y				= ParseUInt16(column, 16);
			
			// 鬼ボス
			m_still_id = new ushort[PARTS_NUM];
			// Each block reads entry i from its start column plus i: still ids sit at 17 to 19, so
			// entry 1's still id is column 18.
			for(int i=0; i<PARTS_NUM; ++i){ m_still_id[i] = ParseUInt16(column, 17+i); }
			
			m_priority = new byte[PARTS_NUM];
			for(int i=0; i<PARTS_NUM; ++i){ m_priority[i] = ParseByte(column, 20+i); }
			
			m_normal_pos_x = new short[PARTS_NUM];
			// Position and size blocks continue in steps of three: normal X at 23, normal Y at 26,
			// normal size X at 29 and normal size Y at 32. For example, entry 2's normal Y is
			// column 28.
			for(int i=0; i<PARTS_NUM; ++i){ m_normal_pos_x[i] = ParseInt16(column, 23+i); }
			m_normal_pos_y = new short[PARTS_NUM];
			for(int i=0; i<PARTS_NUM; ++i){ m_normal_pos_y[i] = ParseInt16(column, 26+i); }
			
			m_normal_size_x = new ushort[PARTS_NUM];
			for(int i=0; i<PARTS_NUM; ++i){ m_normal_size_x[i] = ParseUInt16(column, 29+i); }
			m_normal_size_y = new ushort[PARTS_NUM];
			for(int i=0; i<PARTS_NUM; ++i){ m_normal_size_y[i] = ParseUInt16(column, 32+i); }
			
			m_small_pos_x = new short[PARTS_NUM];
			// The small-piece blocks mirror the normal ones from column 35. The last block, small
			// size Y, ends at column 46, so a full row has 47 columns.
			for(int i=0; i<PARTS_NUM; ++i){ m_small_pos_x[i] = ParseInt16(column, 35+i); }
			m_small_pos_y = new short[PARTS_NUM];
			for(int i=0; i<PARTS_NUM; ++i){ m_small_pos_y[i] = ParseInt16(column, 38+i); }
			
			m_small_size_x = new ushort[PARTS_NUM];
			for(int i=0; i<PARTS_NUM; ++i){ m_small_size_x[i] = ParseUInt16(column, 41+i); }
			m_small_size_y = new ushort[PARTS_NUM];
			for(int i=0; i<PARTS_NUM; ++i){ m_small_size_y[i] = ParseUInt16(column, 44+i); }
		}
	}
	
	public string Name
	{
		get{ return m_name; }
	}
	
	public Attribute Attribute
	{
		get{ return (Attribute)m_attribute; }
	}
	
	public DefenceAttribute DefenceAttribute
	{
		get{ return (DefenceAttribute)m_defence_attribute; }
	}
	
	public uint Stamina
	{
		get{ return m_stamina; }
	}
	
	public uint Attack
	{
		get{ return m_attack; }
	}

	public ushort Speed
	{
		get{ return m_speed; }
	}

	public OniBossStatus OniBossStatus
	{
		get{ return (OniBossStatus)m_oni_boss_status; }
	}
	
	public byte RecoveryTurn
	{
		get{ return m_recovery_turn; }
	}
	
	/// <summary>
	/// Unchecked cast: any byte in column 12 comes back as a DestroyType value, whether or not that
	/// value is defined.
	/// </summary>
	public DestroyType DestroyType
	{
		get{ return (DestroyType)m_destroy_type; }
	}
	
	// 部位マーカー
	public short MarkerPosX
	{
		get{ return m_marker_pos_x; }
	}

	public short MarkerPosY
	{
		get{ return m_marker_pos_y; }
	}
	
	public ushort MarkerSizeX
	{
		get{ return m_marker_size_x; }
	}

	public ushort MarkerSizeY
	{
		get{ return m_marker_size_y; }
	}
	
	/// <summary>
	/// Returns 0 for indices outside 0 to 2; the per-entry accessors below apply the same rule
	/// using PARTS_NUM.
	/// </summary>
	public ushort SkillID(int _index)
	{
		if(_index < 0 || SKILL_NUM <= _index){ return 0; }
		return m_skill_id[_index];
	}
	
	// 鬼ボス
	public ushort StillID(int _index)
	{
		// All ten per-entry arrays share this index. Entry i read through StillID, Priority and
		// the position and size accessors comes from the same offset i within each block.
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_still_id[_index];
	}

	public byte Priority(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_priority[_index];
	}

	public short NormalPosX(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_normal_pos_x[_index];
	}

	public short NormalPosY(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_normal_pos_y[_index];
	}
	
	public ushort NormalSizeX(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_normal_size_x[_index];
	}

	public ushort NormalSizeY(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_normal_size_y[_index];
	}
	
	public short SmallPosX(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_small_pos_x[_index];
	}

	public short SmallPosY(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_small_pos_y[_index];
	}
	
	public ushort SmallSizeX(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_small_size_x[_index];
	}

	public ushort SmallSizeY(int _index)
	{
		if(_index < 0 || PARTS_NUM <= _index){ return 0; }
		return m_small_size_y[_index];
	}

	private string					m_name = string.Empty;
	private byte					m_attribute = 0;
	private byte					m_defence_attribute = 0;
	private uint					m_stamina = 0;
	private uint					m_attack = 0;
	private ushort					m_speed = 0;
	private byte					m_oni_boss_status = 0;
	private ushort[]				m_skill_id = null;
	private byte					m_recovery_turn = 0;
	private byte					m_destroy_type = 0;
	private short					m_marker_pos_x = 0;						// 左上X
	private short					m_marker_pos_y = 0;						// 左上Y
	private ushort					m_marker_size_x = 0;					// サイズX
	private ushort					m_marker_size_y = 0;					// サイズY
	private ushort[]				m_still_id = null;
	private byte[]					m_priority = null;						//０始まりで設定する事
	private short[]					m_normal_pos_x = null;					// 左上X（ノーマルピース）
	private short[]					m_normal_pos_y = null;					// 左上Y
	private ushort[]				m_normal_size_x = null;					// サイズX
	private ushort[]				m_normal_size_y = null;					// サイズY
	private short[]					m_small_pos_x = null;					// 左上X（スモールピース）
	private short[]					m_small_pos_y = null;					// 左上Y
	private ushort[]				m_small_size_x = null;					// サイズX
	private ushort[]				m_small_size_y = null;					// サイズY
}

public class FArrayOniBossPartsData : FixArrayBase
{
	public FArrayOniBossPartsData()
	{
	}
	
	/// <summary>
	/// Returns null for an unknown id or for an entry that is not an FOniBossPartsData, which sends
	/// each getter to its fallback.
	/// </summary>
	public FOniBossPartsData FindByID(int _id)
	{
		if(m_htData.ContainsKey(_id) == false){ return null; }
		return m_htData[_id] as FOniBossPartsData;
	}
	
	public string GetName(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.Name; }
		return string.Empty;
	}
	
	public Attribute GetAttribute(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.Attribute; }
		return Attribute.ATT_START;
	}
	
	public DefenceAttribute GetDefenceAttribute(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.DefenceAttribute; }
		return DefenceAttribute.DA_START;
	}
	
	public uint GetStamina(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.Stamina; }
		return 0;
	}
	
	public uint GetAttack(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.Attack; }
		return 0;
	}

	public ushort GetSpeed(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.Speed; }
		return 0;
	}

	public OniBossStatus GetOniBossStatus(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.OniBossStatus; }
		return OniBossStatus.OBS_START;
	}

	public ushort GetSkillID(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.SkillID(_index); }
		return 0;
	}

	public byte GetRecoveryTurn(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.RecoveryTurn; }
		return 0;
	}
	
	public DestroyType GetDestroyType(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.DestroyType; }
		return DestroyType.DET_START;
	}
	
	// 部位マーカー
	public short GetMarkerPosX(int _id)
	{
		// The scalar marker getters take only the id; the per-entry getters further down also need
		// an index.
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.MarkerPosX; }
		return 0;
	}

	public short GetMarkerPosY(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.MarkerPosY; }
		return 0;
	}
	
	public ushort GetMarkerSizeX(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.MarkerSizeX; }
		return 0;
	}

	public ushort GetMarkerSizeY(int _id)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.MarkerSizeY; }
		return 0;
	}
	
	// 鬼ボス
	public ushort GetStillID(int _id, int _index)
	{
		// Returns 0 both for an unknown id and for an index outside 0 to 2, because StillID
		// applies its own bound.
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.StillID(_index); }
		return 0;
	}

	public byte GetPriority(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.Priority(_index); }
		return 0;
	}

	public short GetNormalPosX(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.NormalPosX(_index); }
		return 0;
	}

	public short GetNormalPosY(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.NormalPosY(_index); }
		return 0;
	}
	
	public ushort GetNormalSizeX(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.NormalSizeX(_index); }
		return 0;
	}

	public ushort GetNormalSizeY(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.NormalSizeY(_index); }
		return 0;
	}
	
	public short GetSmallPosX(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.SmallPosX(_index); }
		return 0;
	}

	public short GetSmallPosY(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.SmallPosY(_index); }
		return 0;
	}
	
	public ushort GetSmallSizeX(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.SmallSizeX(_index); }
		return 0;
	}

	public ushort GetSmallSizeY(int _id, int _index)
	{
		FOniBossPartsData data = FindByID(_id);
		if(data != null){ return data.SmallSizeY(_index); }
		return 0;
	}

	/// <summary>
	/// Override that creates one FOniBossPartsData per line using the 47-column layout.
	/// </summary>
	protected override FixBase CreateData(string _line)
	{
		return (new FOniBossPartsData(_line));
	}
}

/*
 * Holds one row of tab-separated oni master data, parsed by column position into stats, type bytes
 * and three skill IDs, and exposes them as typed properties. FArrayOniData keeps these records in
 * the inherited m_htData table, looked up by int ID. It offers one getter per field that finds the
 * record and falls back to a fixed default when the ID is absent: an empty string, zero, or an
 * enum's *_START member.
 */
using UnityEngine;
using System;

/// <summary>
/// 鬼マスターデータ クラス
/// </summary>
public class FOniData : FixBase
{
	//--------------------------------------------------------------
	// 定数
	//--------------------------------------------------------------
	public	const	int		SKILL_NUM			= 3;

	//--------------------------------------------------------------
	// 変数(fix)
	//--------------------------------------------------------------
	private	byte			m_attribute;					// 属性
	private	byte			m_defence_attribute;			// 迎撃属性
	private	byte			m_size_type;					// 大きさ
	private	byte			m_oni_rank;						// 鬼ランク
	private	byte			m_oni_kind;						// 鬼種
	private	ushort			m_still_id;						// ペットグラフィックID
	private	uint			m_stamina;						// 基礎HP
	private	uint			m_attack;						// 基礎攻撃力
	private	ushort			m_speed;						// 基礎スピード
	private	byte			m_oni_boss_status;				// ボスステータス
	private ushort[]		m_skill_id;						// スキルID

	// 文字列
	private	string			m_name						= string.Empty;					// 名称
	
	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FOniData(string _line)
	{
		if (_line != null)
		{
			// Columns are split on the tab character, and each field below is read from a fixed
			// column index, so the row layout must match this order exactly.
			string[] ar	= _line.Split("\t"[0]);
	
			m_id					= ParseInt32(ar, 0);
			m_name					= ar[1];
			m_attribute				= ParseByte(ar, 2);
			m_defence_attribute		= ParseByte(ar, 3);
			m_size_type				= ParseByte(ar, 4);
			m_oni_rank				= ParseByte(ar, 5);
			m_oni_kind				= ParseByte(ar, 6);
			m_still_id				= ParseUInt16(ar, 7);
			m_stamina				= ParseUInt32(ar, 8);
			m_attack				= ParseUInt32(ar, 9);
			m_speed					= ParseUInt16(ar, 10);
			m_oni_boss_status		= ParseByte(ar, 11);
			// Skill IDs follow the boss status. SKILL_NUM sets both the array length and the
			// column span, so skill i comes from column 12 + i and SkillID(1) returns column 13.
			m_skill_id				= new ushort[SKILL_NUM];
			for (int i = 0; i < SKILL_NUM; i++)
			{
				m_skill_id[i]		= ParseUInt16(ar, 12 + i);
			}
		}
	}

	//--------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------
	public string Name
	{
		get
		{
			return m_name;
		}
	}

	/// <summary>
	/// The stored byte is cast straight to the enum without a range check, so a column value with
	/// no matching member still comes through as that number.
	/// </summary>
	public Attribute Attribute
	{
		get
		{
			return (Attribute)m_attribute;
		}
	}

	public DefenceAttribute DefenceAttribute
	{
		get
		{
			return (DefenceAttribute)m_defence_attribute;
		}
	}

	public SizeType SizeType
	{
		get
		{
			return (SizeType)m_size_type;
		}
	}

	public OniRank OniRank
	{
		get
		{
			return (OniRank)m_oni_rank;
		}
	}

	public OniKind OniKind
	{
		get
		{
			return (OniKind)m_oni_kind;
		}
	}
	
	public ushort StillID
	{
		get
		{
			return m_still_id;
		}
	}

	public uint Stamina
	{
		get
		{
			return m_stamina;
		}
	}

	public uint Attack
	{
		get
		{
			return m_attack;
		}
	}

	public ushort Speed
	{
		get
		{
			return m_speed;
		}
	}

	public OniBossStatus OniBossStatus
	{
		get
		{
			return (OniBossStatus)m_oni_boss_status;
		}
	}

	public ushort SkillID( int _index )
	{
		// Indices outside 0 to SKILL_NUM - 1 yield 0 instead of throwing, which is the same value
		// GetSkillID returns for an unknown oni ID.
		if( _index < 0 || SKILL_NUM <= _index ){
			return 0;
		}

		return m_skill_id[ _index ];
	}
}

//##############################################################################
//
//								鬼マスターデータ管理用クラス
//
//##############################################################################
public class FArrayOniData : FixArrayBase
{
	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FArrayOniData()
	{
	}
	
	//--------------------------------------------------------------
	// FixBase継承メソッド
	//--------------------------------------------------------------
	public FOniData FindByID( int _id )
	{
		// Returns null both when the ID is absent and when the stored entry is not an FOniData,
		// because of the as cast.
		return ( m_htData.ContainsKey( _id ) ) ? ( m_htData[ _id ] as FOniData ) : null;
	}

	public string GetName( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? string.Empty : data.Name;
	}

	public Attribute GetAttribute( int _id )
	{
		FOniData data	= FindByID( _id );
		// A missing ID maps to ATT_START, and the getters below follow the same pattern with their
		// own defaults.
		return ( data == null ) ? Attribute.ATT_START : data.Attribute;
	}

	public DefenceAttribute GetDefenceAttribute( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? DefenceAttribute.DA_START : data.DefenceAttribute;
	}

	public SizeType GetSizeType( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? SizeType.SZT_START : data.SizeType;
	}

	public OniRank GetOniRank( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? OniRank.OR_START : data.OniRank;
	}
	
	public OniKind GetOniKind( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? OniKind.OK_START : data.OniKind;
	}
	
	public ushort GetStillID( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? (ushort)0 : data.StillID;
	}
	
	public uint GetStamina( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? (uint)0 : data.Stamina;
	}
	
	public uint GetAttack( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? (uint)0 : data.Attack;
	}

	public ushort GetSpeed( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? (ushort)0 : data.Speed;
	}

	public OniBossStatus GetOniBossStatus( int _id )
	{
		FOniData data	= FindByID( _id );
		return ( data == null ) ? OniBossStatus.OBS_START : data.OniBossStatus;
	}
	
	public ushort GetSkillID( int _id, int _index )
	{
		FOniData data	= FindByID( _id );
		// The index check happens inside SkillID, so an unknown ID and a bad index both end up as
		// 0.
		return ( data == null ) ? (ushort)0 : data.SkillID( _index );
	}
	
	/// <summary>
	/// Supplies the record type for this table: each line handed to it becomes an FOniData parsed
	/// by the constructor above.
	/// </summary>
	protected override FixBase CreateData(string _line)
	{
		return new FOniData(_line);
	}
}

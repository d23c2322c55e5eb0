/*
 * Parses one tab-separated row per oni skill into a name, a point cost, two effect IDs, an effect
 * type and four integer parameters. FArrayOniSkillData looks records up by int ID and returns an
 * empty string, 0 or OST_START when the ID is absent.
 */
using UnityEngine;
using System;

/// <summary>
/// 鬼スキルデータ クラス
/// </summary>
public class FOniSkillData : FixBase
{
	//--------------------------------------------------------------
	// 定数
	//--------------------------------------------------------------
	public	const	int		EFFECT_NUM			= 2;
	/// <summary>
	/// Sets both the parameter array length and the column span, so parameters come from columns 6
	/// through 9.
	/// </summary>
	public	const	int		EFFECT_PARAM_NUM	= 4;

	//--------------------------------------------------------------
	// 変数(fix)
	//--------------------------------------------------------------
	private	byte			m_point_cost;					// 消費ポイント
	private ushort[]		m_effect_id;					// エフェクトID
	private	ushort			m_effect_type;					// 鬼スキル技能タイプ
	private int[]			m_effect_param;					// 鬼スキル技能パラメータ

	// 文字列
	private	string			m_name						= string.Empty;					// 名称
	
	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FOniSkillData(string _line)
	{
		if (_line != null)
		{

			string[] ar	= _line.Split("\t"[0]);

			m_id					= ParseInt32(ar, 0);
			m_name					= ar[1];
			m_point_cost			= ParseByte(ar, 2);
			// Effect IDs are read from columns 3 and 4, so EffectID(1) returns column 4.
			m_effect_id				= new ushort[EFFECT_NUM];
			for (int i = 0; i < EFFECT_NUM; i++)
			{
				m_effect_id[i]		= ParseUInt16(ar, 3 + i);
			}
			// The type column is parsed as a byte and widened into the ushort field.
			m_effect_type			= ParseByte(ar, 5);
			m_effect_param			= new int[EFFECT_PARAM_NUM];
			// Parameter i comes from column 6 + i, so EffectParam(2), for example, returns column
			// 8.
			for (int i = 0; i < EFFECT_PARAM_NUM; i++)
			{
				m_effect_param[i]	= ParseInt32(ar, 6 + i);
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
	
	public byte PointCost
	{
		get
		{
			return m_point_cost;
		}
	}

	public OniSkillType EffectType
	{
		get
		{
			return (OniSkillType)m_effect_type;
		}
	}
	
	public ushort EffectID( int _index )
	{
		// Out-of-range indices return 0, which matches the result GetEffectID gives for an unknown
		// skill ID.
		if( _index < 0 || EFFECT_NUM <= _index ){
			return 0;
		}

		return m_effect_id[ _index ];
	}

	public int EffectParam( int _index )
	{
		// Valid indices are 0 to EFFECT_PARAM_NUM - 1, and anything else returns 0 rather than
		// throwing.
		if( _index < 0 || EFFECT_PARAM_NUM <= _index ){
			return 0;
		}

		return m_effect_param[ _index ];
	}
}

//##############################################################################
//
//								鬼スキルデータ管理用クラス
//
//##############################################################################
public class FArrayOniSkillData : FixArrayBase
{
	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FArrayOniSkillData()
	{
	}
	
	//--------------------------------------------------------------
	// FixBase継承メソッド
	//--------------------------------------------------------------
	public FOniSkillData FindByID( int _id )
	{
		// The as cast gives null for an entry of another type, so such an entry reads the same as
		// a missing ID.
		return ( m_htData.ContainsKey( _id ) ) ? ( m_htData[ _id ] as FOniSkillData ) : null;
	}

	public string GetName( int _id )
	{
		FOniSkillData data	= FindByID( _id );
		return ( data != null ) ? data.Name : string.Empty;
	}
	
	public byte GetPointCost( int _id )
	{
		FOniSkillData data	= FindByID( _id );
		return ( data != null ) ? data.PointCost : (byte)0;
	}

	public ushort GetEffectID( int _id, int _index )
	{
		FOniSkillData data	= FindByID( _id );
		return ( data != null ) ? data.EffectID( _index ) : (ushort)0;
	}

	public OniSkillType GetEffectType( int _id )
	{
		FOniSkillData data	= FindByID( _id );
		return ( data != null ) ? data.EffectType : OniSkillType.OST_START;
	}
	
	public int GetEffectParam( int _id, int _index )
	{
		FOniSkillData data	= FindByID( _id );
		return ( data != null ) ? data.EffectParam( _index ) : 0;
	}
	
	/// <summary>
	/// Each line handed to this factory becomes an FOniSkillData.
	/// </summary>
	protected override FixBase CreateData(string _line)
	{
		return new FOniSkillData(_line);
	}
}

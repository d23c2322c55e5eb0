/*
 * Parses one tab-separated row per passive skill into a name, a multi-line explanation, an effect
 * type, a duplication flag, a target and eight integer parameters that the row stores in two
 * separate groups. FArrayPassiveSkillData looks records up by int ID. When the ID is absent it
 * falls back to empty strings, 0, false or the enums' *_START members.
 */
using UnityEngine;
using System;

/// <summary>
/// パッシブスキルデータ クラス
/// </summary>
public class FPassiveSkillData : FixBase
{
	//--------------------------------------------------------------
	// 定数
	//--------------------------------------------------------------
	public	const	int		EFFECT_PARAM_NUM	= ( EFFECT_PARAM_A_NUM + EFFECT_PARAM_B_NUM );
	/// <summary>
	/// C# constants may be referenced before their declaration, so EFFECT_PARAM_NUM above evaluates
	/// to 4 + 4 = 8.
	/// </summary>
	public	const	int		EFFECT_PARAM_A_NUM	= 4;
	public	const	int		EFFECT_PARAM_B_NUM	= 4;

	//--------------------------------------------------------------
	// 変数(fix)
	//--------------------------------------------------------------
	private ushort			m_effect_type;					// パッシブスキル技能タイプ
	private int[]			m_effect_param;					// パッシブスキル技能パラメータ
	private bool			m_repetition_f;					// スキル重複フラグ
	private	byte			m_target;						// ターゲット
	
	// 文字列
	private	string			m_name						= string.Empty;					// 名称
	private	string			m_explanation				= string.Empty;					// 説明
	
	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FPassiveSkillData(string _line)
	{
		if (_line != null)
		{

			string[] ar	= _line.Split("\t"[0]);
			
			m_id					= ParseInt32(ar, 0);
			m_name					= ar[1];
			// The explanation column stores line breaks as the two characters backslash and n, and
			// they are turned into real newlines here.
			m_explanation			= ar[2].Replace( "\\n", "\n" );
			m_effect_type			= ParseUInt16(ar, 3);
			m_effect_param			= new int[EFFECT_PARAM_NUM];
			// Group A: columns 4 to 7 fill parameter slots 0 to 3.
			for (int i = 0; i < EFFECT_PARAM_A_NUM; i++)
			{
				m_effect_param[i]	= ParseInt32(ar, 4 + i);
			}
			// The flag and the target sit between the two parameter groups, in columns 8 and 9.
			m_repetition_f			= ParseBool(ar, 8);
			m_target				= ParseByte(ar, 9);
			for (int i = 0; i < EFFECT_PARAM_B_NUM; i++)
			{
				// Group B: columns 10 to 13 fill slots 4 to 7, after group A, so EffectParam(5)
				// returns column 11.
				m_effect_param[i + EFFECT_PARAM_A_NUM]	= ParseInt32(ar, 10 + i);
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
	
	public string Explanation
	{
		get
		{
			return m_explanation;
		}
	}
	
	public PassiveSkillType EffectType
	{
		get
		{
			return (PassiveSkillType)m_effect_type;
		}
	}
	
	public bool RepetitionF
	{
		get
		{
			return m_repetition_f;
		}
	}
	
	public PassiveTarget Target
	{
		get
		{
			return (PassiveTarget)m_target;
		}
	}
	
	public int EffectParam( int _index )
	{
		// Any index outside 0 to 7 returns 0, which cannot be told apart from a stored 0.
		if( _index < 0 || EFFECT_PARAM_NUM <= _index ){
			return 0;
		}

		return m_effect_param[ _index ];
	}
}

//##############################################################################
//
//								パッシブスキルデータ管理用クラス
//
//##############################################################################
public class FArrayPassiveSkillData : FixArrayBase
{
	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FArrayPassiveSkillData()
	{
	}
	
	//--------------------------------------------------------------
	// FixBase継承メソッド
	//--------------------------------------------------------------
	public FPassiveSkillData FindByID( int _id )
	{
		return ( m_htData.ContainsKey( _id ) ) ? ( m_htData[ _id ] as FPassiveSkillData ) : null;
	}

	public string GetName( int _id )
	{
		FPassiveSkillData data	= FindByID( _id );
		return ( data != null ) ? data.Name : string.Empty;
	}

	public string GetExplanation( int _id )
	{
		FPassiveSkillData data	= FindByID( _id );
		return ( data != null ) ? data.Explanation : string.Empty;
	}
	
	public PassiveSkillType GetEffectType( int _id )
	{
		FPassiveSkillData data	= FindByID( _id );
		return ( data != null ) ? data.EffectType : PassiveSkillType.PST_START;
	}
	
	public int GetEffectParam( int _id, int _index )
	{
		FPassiveSkillData data	= FindByID( _id );
		return ( data != null ) ? data.EffectParam( _index ) : 0;
	}

	public bool GetRepetitionF( int _id )
	{
		FPassiveSkillData data	= FindByID( _id );
		// An unknown ID reads as false, the same as a row whose duplication flag is off.
		return ( data != null ) ? data.RepetitionF : false;
	}
	
	public PassiveTarget GetTarget( int _id )
	{
		FPassiveSkillData data	= FindByID( _id );
		return ( data != null ) ? data.Target : PassiveTarget.PAT_START;
	}
	
	/// <summary>
	/// Each line handed to this factory becomes an FPassiveSkillData.
	/// </summary>
	protected override FixBase CreateData(string _line)
	{
		return new FPassiveSkillData(_line);
	}
}

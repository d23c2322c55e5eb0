/*
 * Builds skill records from tab-separated rows and exposes them by ID through FArraySkillData.
 * Each record holds a name, an explanation, a point cost, an effect type and four effect
 * parameters. Each table getter resolves the record with FindByID and falls back to an empty
 * string, 0 or SkillType.ST_START when the ID is absent.
 */
using System;
using UnityEngine;

// ============================================================
// 二つ名スキルデータ
// ============================================================
public class FSkillData : FixBase
{
	public const int		EFFECT_PARAM_NUM	= 4;	// エフェクトパラメータ数

	private byte			m_point_cost		= 0;	// 二つ名ポイント消費数
	private ushort			m_effect_type		= 0;	// エフェクト種別
	/// <summary>
	/// Allocated with EFFECT_PARAM_NUM slots in the constructor; slot i comes from column 5+i, so
	/// parameter 2 is read from column 7.
	/// </summary>
	private int[]			m_effect_param;				// エフェクトパラメータ

	private string			m_name				= string.Empty;	// 名前
	private string			m_explanation		= string.Empty;	// 説明

	// コンストラクタ
	public FSkillData( string _line )
	{
		if ( _line != null ) {
			string[] work = _line.Split('\t');
			
			// 値の設定
			m_id				= ParseInt32( work, 0 );
			m_name				= work[1];
			// The pattern "\\n" is the two characters backslash and n, so table text written as
			// a\nb becomes two lines in the explanation.
			m_explanation		= work[2].Replace("\\n", "\n");
			m_point_cost		= ParseByte( work, 3 );
			m_effect_type		= ParseUInt16( work, 4 );
			
			m_effect_param		= new int[EFFECT_PARAM_NUM];
			for( int i = 0; i < EFFECT_PARAM_NUM; i++ ) {
				m_effect_param[i] = ParseInt32( work, 5+i );
			}
		}
	}

	// 名前取得
	public string Name {
		get { return m_name; }
	}
	// 説明取得
	public string Explanation {
		get { return m_explanation; }
	}
	// 二つ名ポイント消費数取得
	public byte PointCost {
		get { return m_point_cost; }
	}
	// エフェクト種別取得
	public SkillType EffectType {
		// The stored ushort is cast with no range check, so a value that is not one of SkillType's
		// declared members passes through as a raw number.
		get { return (SkillType)m_effect_type; }
	}
	// エフェクトパラメータ取得
	public int EffectParam( int _index )
	{
		// Out-of-range indexes such as -1 or 4 return 0 instead of throwing.
		if (_index < 0 || EFFECT_PARAM_NUM <= _index ){
			return 0;
		}
		return m_effect_param[_index];
	}
};

// ============================================================
// 二つ名スキルテーブル 管理クラス
// ============================================================
public class FArraySkillData : FixArrayBase
{
	// コンストラクタ
	public FArraySkillData()
	{
	}

	// テーブル検索
	public FSkillData FindByID( int _id )
	{
		if (m_htData.ContainsKey(_id) == false)
		{
			return null;
		}
		return m_htData[_id] as FSkillData;
	}

	// 名前取得
	public string GetName( int _id )
	{
		FSkillData data = FindByID( _id );
		if ( data != null ) {
			return data.Name;
		}
		return	string.Empty;
	}
	// 説明取得
	public string GetExplanation( int _id )
	{
		FSkillData data = FindByID( _id );
		if ( data != null ) {
			return data.Explanation;
		}
		return	string.Empty;
	}
	// 二つ名ポイント消費数取得
	public byte GetPointCost( int _id )
	{
		FSkillData data = FindByID( _id );
		if ( data != null ) {
			return data.PointCost;
		}
		return	0;
	}
	// エフェクト種別取得
	public SkillType GetEffectType( int _id )
	{
		FSkillData data = FindByID( _id );
		if ( data != null ) {
			return data.EffectType;
		}
		// A missing ID yields ST_START, and callers that branch on the effect type receive this
		// value for unknown skills.
		return	SkillType.ST_START;
	}
	// エフェクトパラメータ取得
	public int GetEffectParam( int _id, int _index )
	{
		FSkillData data = FindByID( _id );
		if ( data != null ) {
			// Index bounds are checked by the record, so an unknown ID and a bad index both end in
			// 0.
			return data.EffectParam( _index );
		}
		return	0;
	}

	// データ生成
	protected override FixBase CreateData( string _line )
	{
		return new FSkillData( _line );
	}
};

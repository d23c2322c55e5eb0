/// <summary>
/// Parses one tab-separated line into a skill record and answers lookups by ID over the loaded set.
/// FAnswerSkillData reads column 0 as the ID, 1 as the name, 2 as the explanation, 3 as the effect
/// type and 4 to 7 as four effect parameters. FArrayAnswerSkillData casts entries of its base table
/// back to that type through FindByID. Each GetX wrapper returns a fixed default (empty string, 0
/// or AST_START) when the ID is absent.
/// </summary>
public class FAnswerSkillData : FixBase
{
	public const int EFFECT_PARAM_NUM = 4;

	private				string					m_name						=string.Empty;
	private				string					m_explanation				=string.Empty;
	private	ushort		m_effect_type;
	private	int[]		m_effect_param				=null;

	public FAnswerSkillData( string _line )
	{
		if( _line != null )
		{
			string[] split_array = _line.Split( '\t' );

			m_id				=ParseInt32( split_array, 0 );
			m_name				=split_array[1];
			// Each literal backslash-n pair stored in the text column becomes a real line break.
			m_explanation		=split_array[2].Replace( "\\n", "\n" );
			m_effect_type		=ParseUInt16( split_array, 3 );

			m_effect_param		=new int[EFFECT_PARAM_NUM];
			for( int i = 0;i < EFFECT_PARAM_NUM;++i )
			{
				m_effect_param[i] =ParseInt32( split_array, 4+i );
			}
		}
	}

	public string		Name			{ get{ return m_name; } }
	public string		Explanation		{ get{ return m_explanation; } }
	public AnswerSkillType	EffectType		{ get{ return (AnswerSkillType)m_effect_type; } }

	/// <summary>
	/// Indexes outside 0 to 3 give 0 rather than throwing, so callers may probe past the four fixed
	/// slots.
	/// </summary>
	public int EffectParam( int _index )
	{
		if( _index < 0 || EFFECT_PARAM_NUM <= _index )
		{
			return 0;
		}

		return m_effect_param[_index];
	}
}

public class FArrayAnswerSkillData : FixArrayBase
{
	public FArrayAnswerSkillData()
	{
	}

	public FAnswerSkillData FindByID( int _id )
	{
		if( m_htData.ContainsKey( _id ) == false )
		{
			return null;
		}
		return (FAnswerSkillData)m_htData[_id];
	}

	//KeyをIDとして、Nameを返す.
	public string GetName( int _id )
	{
		FAnswerSkillData answer_skill_data =FindByID( _id );
		if( answer_skill_data != null )
		{
			return answer_skill_data.Name;
		}

		return string.Empty;
	}

	//KeyをIDとして、Explanationを返す.
	public string GetExplanation( int _id )
	{
		FAnswerSkillData answer_skill_data =FindByID( _id );
		if( answer_skill_data != null )
		{
			return answer_skill_data.Explanation;
		}

		return string.Empty;
	}

	//KeyをIDとして、EffectTypeを返す.
	public AnswerSkillType GetEffectType( int _id )
	{
		FAnswerSkillData answer_skill_data =FindByID( _id );
		if( answer_skill_data != null )
		{
			return answer_skill_data.EffectType;
		}

		return AnswerSkillType.AST_START;
	}

	//KeyをIDとして、EffectParamを返す.
	public int GetEffectParam( int _id, int _index )
	{
		FAnswerSkillData answer_skill_data =FindByID( _id );
		if( answer_skill_data != null )
		{
			return answer_skill_data.EffectParam( _index );
		}

		return 0;
	}

	/// <summary>
	/// Supplies FAnswerSkillData as the record type built from a line, which is the type the cast
	/// in FindByID expects.
	/// </summary>
	protected override FixBase CreateData( string _line )
	{
		return new FAnswerSkillData( _line );
	}
}

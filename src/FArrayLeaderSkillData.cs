/*
 * Defines a leader-skill record parsed from one tab-separated line, plus a table class that finds
 * records by id and returns an empty string, LST_START or 0 when the id is absent.
 */
using UnityEngine;

public class FLeaderSkillData : FixBase {

	public const int EFFECT_PARAM_NUM = 4;

	public string		Name			{ get { return m_name; } }
	public string		Explanation		{ get { return m_explanation; } }
	public LeaderSkillType	EffectType		{ get { return (LeaderSkillType)m_effect_type; } }

	private string	m_name = string.Empty;
	private string	m_explanation = string.Empty;
	private ushort	m_effect_type;
	private int[]	m_effect_param;

	/// <summary>
	/// Column 0 is the id, 1 the name, 2 the explanation and 3 the effect type, followed by
	/// EFFECT_PARAM_NUM effect params at columns 4 to 7. A literal backslash followed by n in the
	/// explanation becomes a real line break, so text typed as Up\nDown shows on two lines.
	/// </summary>
	public FLeaderSkillData(string _line) {
		if(_line != null) {
			string[] _param = _line.Split('\t');
			m_id = ParseInt32(_param, 0);
			m_name = _param[1];
			m_explanation = _param[2].Replace("\\n", "\n");
			m_effect_type = ParseUInt16(_param, 3);
			m_effect_param = new int[EFFECT_PARAM_NUM];
			for(int i=0; i<EFFECT_PARAM_NUM; i++) {
				m_effect_param[i] = ParseInt32(_param, 4 + i);
			} // for
		} // if
	}

	/// <summary>
	/// Indices outside 0 to 3 return 0 instead of throwing; for example, index 4 gives 0.
	/// </summary>
	public int EffectParam(int _index) {
		if(_index < 0 || EFFECT_PARAM_NUM <= _index) { return 0; }
		return m_effect_param[_index];
	}

}

public class FArrayLeaderSkillData : FixArrayBase {

	public FArrayLeaderSkillData() : base() {}



	public FLeaderSkillData FindByID(int _id) {
		if(!m_htData.ContainsKey(_id)) {
			return null;
		} // if
		return m_htData[_id] as FLeaderSkillData;
	}

	public string GetName(int _id) {
		FLeaderSkillData _d = FindByID(_id);
		if(_d != null) {
			return _d.Name;
		} // if
		return string.Empty;
	}

	public string GetExplanation(int _id) {
		FLeaderSkillData _d = FindByID(_id);
		if(_d != null) {
			return _d.Explanation;
		} // if
		return string.Empty;
	}

	public LeaderSkillType GetEffectType(int _id) {
		FLeaderSkillData _d = FindByID(_id);
		if(_d != null) {
			return _d.EffectType;
		} // if
		return LeaderSkillType.LST_START;
	}

	public int GetEffectParam(int _id, int _index) {
		FLeaderSkillData _d = FindByID(_id);
		if(_d != null) {
			return _d.EffectParam(_index);
		} // if
		return 0;
	}
	

	protected override FixBase CreateData(string _line) {
		return new FLeaderSkillData(_line);
	}

}

/*
 * Holds per-level values for three growth curves, parsed from tab-separated lines of level,
 * straight, ahead and late. The table class exposes them by column or by GrowthType.
 */
using UnityEngine;

public class FLevelMitamaParamData : FixBase {

	public const int			PARAM_MAX			= 9996;
	/// <summary>
	/// PARAM_TYPE_NUM equals the number of growth columns held per level: m_straight, m_ahead and
	/// m_late.
	/// </summary>
	public const int			PARAM_TYPE_NUM		= 3;

	public int					Level				{ get { return m_id; } }
	public ushort				Straight			{ get { return m_straight; } }
	public ushort				Ahead				{ get { return m_ahead; } }
	public ushort				Late				{ get { return m_late; } }

	private ushort				m_straight;
	private ushort				m_ahead;
	private ushort				m_late;

	public FLevelMitamaParamData(string _line) {
		if(_line != null) {
			string[] _param = _line.Split('\t');
			m_id = ParseInt32(_param, 0);
			m_straight = ParseUInt16(_param, 1);
			m_ahead = ParseUInt16(_param, 2);
			m_late = ParseUInt16(_param, 3);
		} // if
	}

	/// <summary>
	/// GT_START selects the straight column, so the first GrowthType member stands for the straight
	/// curve. Any other unlisted value logs an error and falls through to return 0, the same value
	/// the table gives for a missing level.
	/// </summary>
	public ushort Param(GrowthType _type) {
		switch(_type) {
		case GrowthType.GT_START:	return m_straight;
		case GrowthType.GT_AHEAD:	return m_ahead;
		case GrowthType.GT_LATE:	return m_late;
		default: {
			Debug.LogError("unknown growth type :" + _type);
			break;
		} // default:
		} // switch
		return 0; 
	}

}

public class FArrayLevelMitamaParamData : FixArrayBase {

	public FArrayLevelMitamaParamData() : base() {}



	public FLevelMitamaParamData FindByID(int _id) {
		if(!m_htData.ContainsKey(_id)) {
			return null;
		} // if
		return m_htData[_id] as FLevelMitamaParamData;
	}

	public int GetLevel(int _id) {
		FLevelMitamaParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.Level;
		} // if
		return 0;
	}
	
	public ushort GetStraight(int _id) {
		FLevelMitamaParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.Straight;
		} // if
		return 0;
	}
	
	public ushort GetAhead(int _id) {
		FLevelMitamaParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.Ahead;
		} // if
		return 0;
	}
	
	public ushort GetLate(int _id) {
		FLevelMitamaParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.Late;
		} // if
		return 0;
	}
	
	/// <summary>
	/// Chains both lookups: an unknown level and an unknown growth type each yield 0, and only the
	/// second one logs an error.
	/// </summary>
	public ushort GetParam(int _id, GrowthType _type) {
		FLevelMitamaParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.Param(_type);
		} // if
		return 0;
	}

	protected override FixBase CreateData(string _line) {
		return new FLevelMitamaParamData(_line);
	}

}

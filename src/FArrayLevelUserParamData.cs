/*
 * Stores, for each user level, the PlaypointLimitUp, CostLimitUp and FriendLimitUp amounts from
 * tab-separated columns 1 to 3, with the level as id in column 0. The table lookups return 0 for
 * any level that is not loaded.
 */
using UnityEngine;

public class FLevelUserParamData : FixBase {

	public int					Level				{ get { return m_id; } }
	public ushort				PlaypointLimitUp	{ get { return m_playpoint_limit_up; } }
	public ushort				CostLimitUp			{ get { return m_cost_limit_up; } }
	public byte					FriendLimitUp		{ get { return m_friend_limit_up; } }

	private ushort				m_playpoint_limit_up;
	private ushort				m_cost_limit_up;
	private byte				m_friend_limit_up;

	public FLevelUserParamData(string _line) {
		if(_line != null) {
			string[] _param = _line.Split('\t');
			m_id = ParseInt32(_param, 0);
			m_playpoint_limit_up = ParseUInt16(_param, 1);
			m_cost_limit_up = ParseUInt16(_param, 2);
			// The friend value is parsed as a byte, so its range is 0 to 255, while the other two
			// columns are ushort.
			m_friend_limit_up = ParseByte(_param, 3);
		} // if
	}

}

public class FArrayLevelUserParamData : FixArrayBase {

	public FArrayLevelUserParamData() : base() {}



	public FLevelUserParamData FindByID(int _id) {
		if(!m_htData.ContainsKey(_id)) {
			return null;
		} // if
		return m_htData[_id] as FLevelUserParamData;
	}

	public int GetLevel(int _id) {
		FLevelUserParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.Level;
		} // if
		return 0;
	}
	
	public ushort GetPlaypointLimitUp(int _id) {
		FLevelUserParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.PlaypointLimitUp;
		} // if
		return (ushort)0;
	}
	
	public ushort GetCostLimitUp(int _id) {
		FLevelUserParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.CostLimitUp;
		} // if
		return (ushort)0;
	}
	
	public byte GetFriendLimitUp(int _id) {
		FLevelUserParamData _d = FindByID(_id);
		if(_d != null) {
			return _d.FriendLimitUp;
		} // if
		return (byte)0;
	}

	/// <summary>
	/// Each line given to the table becomes one FLevelUserParamData keyed by its level.
	/// </summary>
	protected override FixBase CreateData(string _line) {
		return new FLevelUserParamData(_line);
	}

}

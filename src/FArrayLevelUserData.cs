/*
 * Maps a user level to a uint experience figure. The level is the record id from column 0, the
 * experience comes from column 1, and lookups for absent levels return 0.
 */
using UnityEngine;

public class FLevelUserData : FixBase {

	public int			Level		{ get { return m_id; } }
	public uint			Experience	{ get { return m_experience; } }

	private uint		m_experience = (uint)0;

	public FLevelUserData(string _line) {
		if(_line != null) {
			string[] _param = _line.Split('\t');
			m_id = ParseInt32(_param, 0);
			m_experience = ParseUInt32(_param, 1);
		} // if
	}

}

public class FArrayLevelUserData : FixArrayBase {

	public FArrayLevelUserData() : base() {}



	public FLevelUserData FindByID(int _id) {
		if(!m_htData.ContainsKey(_id)) {
			return null;
		} // if
		return m_htData[_id] as FLevelUserData;
	}

	public int GetLevel(int _id) {
		FLevelUserData _d = FindByID(_id);
		if(_d != null) {
			return _d.Level;
		} // if
		return 0;
	}
	
	/// <summary>
	/// A result of 0 does not tell a missing level apart from one whose loaded experience is 0.
	/// </summary>
	public uint GetExperience(int _id) {
		FLevelUserData _d = FindByID(_id);
		if(_d != null) {
			return _d.Experience;
		} // if
		return (uint)0;
	}
	

	protected override FixBase CreateData(string _line) {
		return new FLevelUserData(_line);
	}

}

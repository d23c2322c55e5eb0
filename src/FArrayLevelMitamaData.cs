/*
 * Maps a mitama level to a uint experience figure. Column 0 holds the level, which doubles as the
 * record id, and column 1 holds the experience.
 */
using UnityEngine;

public class FLevelMitamaData : FixBase {

	/// <summary>
	/// Level is simply the id, so GetLevel(5) returns 5 when level 5 is loaded and 0 otherwise.
	/// </summary>
	public int			Level		{ get { return m_id; } }
	public uint			Experience	{ get { return m_experience; } }

	private uint		m_experience = (uint)0;

	public FLevelMitamaData(string _line) {
		if(_line != null) {
			string[] _param = _line.Split('\t');
			m_id = ParseInt32(_param, 0);
			m_experience = ParseUInt32(_param, 1);
		} // if
	}

}

public class FArrayLevelMitamaData : FixArrayBase {

	public FArrayLevelMitamaData() : base() {}



	public FLevelMitamaData FindByID(int _id) {
		if(!m_htData.ContainsKey(_id)) {
			return null;
		} // if
		return m_htData[_id] as FLevelMitamaData;
	}

	public int GetLevel(int _id) {
		FLevelMitamaData _d = FindByID(_id);
		if(_d != null) {
			return _d.Level;
		} // if
		return 0;
	}
	
	public uint GetExperience(int _id) {
		FLevelMitamaData _d = FindByID(_id);
		if(_d != null) {
			return _d.Experience;
		} // if
		return (uint)0;
	}
	

	protected override FixBase CreateData(string _line) {
		return new FLevelMitamaData(_line);
	}

}

/*
 * Parses login-bonus entries from tab-separated lines and serves them by id. Each entry holds a
 * day count, loop flag and parameter, a present type, parameter and count, start and end
 * timestamps, and an active flag. Timestamps use a fixed pattern under the invariant culture, so
 * parsing does not vary with the device locale. Missing ids return 0, false, PT_START or the
 * current time.
 */
using UnityEngine;
using System.Globalization;

public class FLoginBonusData : FixBase {

	public ushort				DaysCount		{ get { return m_days_count; } }
	public bool					LoopF			{ get { return m_loop_f; } }
	public ushort				LoopParam		{ get { return m_loop_param; } }
	public PresentType			PresentType		{ get { return (PresentType)m_present_type; } }
	public ushort				PresentParam	{ get { return m_present_param; } }
	public uint					PresentCount	{ get { return m_present_count; } }
	public System.DateTime		StartTime		{ get { return m_start_time; } }
	public System.DateTime		EndTime			{ get { return m_end_time; } }
	public bool					ActiveF			{ get { return m_active_f; } }

	private ushort	m_days_count;
	private bool	m_loop_f;
	private ushort	m_loop_param;
	private byte	m_present_type;
	private ushort	m_present_param;
	private uint	m_present_count;

	/// <summary>
	/// Both times default to DateTime.Now when the object is built, so a record made from a null
	/// line carries its creation time rather than DateTime.MinValue.
	/// </summary>
	private System.DateTime	m_start_time = System.DateTime.Now;
	private System.DateTime	m_end_time = System.DateTime.Now;
	private bool	m_active_f;

	public FLoginBonusData(string _line) {
		if(_line != null) {
			string[] _param = _line.Split('\t');
			m_id = ParseInt32(_param, 0);
			m_days_count = ParseUInt16(_param, 1);
			m_loop_f = ParseBool(_param, 2);
			m_loop_param = ParseUInt16(_param, 3);
			m_present_type = ParseByte(_param, 4);
			m_present_param = ParseUInt16(_param, 5);
			m_present_count = ParseUInt32(_param, 6);
			// Columns 7 and 8 must match the pattern exactly, with two-digit fields and 24-hour
			// hours. ParseExact throws FormatException on any other shape, including an empty
			// cell. The resulting DateTime has Kind Unspecified.
			m_start_time = System.DateTime.ParseExact(_param[7], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			m_end_time = System.DateTime.ParseExact(_param[8], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			m_active_f = ParseBool(_param, 9);
		} // if
	}

}

public class FArrayLoginBonusData : FixArrayBase {

	public FArrayLoginBonusData() : base() {}



	public FLoginBonusData FindByID(int _id) {
		if(!m_htData.ContainsKey(_id)) {
			return null;
		} // if
		return m_htData[_id] as FLoginBonusData;
	}

	public ushort GetDaysCount(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.DaysCount;
		} // if
		return (ushort)0;
	}
	
	public bool GetLoopF(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.LoopF;
		} // if
		return false;
	}
	
	public ushort GetLoopParam(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.LoopParam;
		} // if
		return (ushort)0;
	}
	
	public PresentType GetPresentType(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.PresentType;
		} // if
		return PresentType.PT_START;
	}
	
	public ushort GetPresentParam(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.PresentParam;
		} // if
		return (ushort)0;
	}
	
	public uint GetPresentCount(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.PresentCount;
		} // if
		return (uint)0;
	}
	
	/// <summary>
	/// For an absent id the fallback is the time of this call. Start and end fallbacks come from
	/// separate clock reads, so they may differ slightly.
	/// </summary>
	public System.DateTime GetStartTime(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.StartTime;
		} // if
		return System.DateTime.Now;
	}
	
	public System.DateTime GetEndTime(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.EndTime;
		} // if
		return System.DateTime.Now;
	}

	public bool GetActiveF(int _id) {
		FLoginBonusData _d = FindByID(_id);
		if(_d != null) {
			return _d.ActiveF;
		} // if
		return false;
	}


	protected override FixBase CreateData(string _line) {
		return new FLoginBonusData(_line);
	}

}

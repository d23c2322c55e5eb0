/*
 * Looks up FJobData records by integer id in the inherited m_htData map. Each getter calls
 * FindByID, then reads one property or indexed method of the record. When the id is absent, each
 * getter returns a fixed fallback: zero for numbers, an empty string for the name, false for
 * flags, and the *_START member for enum fields. CreateData fixes the record type, so each line
 * handed to it becomes one FJobData.
 */
using UnityEngine;

public class FArrayJobData : FixArrayBase {

	public FArrayJobData() : base() {}



	/// <summary>
	/// ContainsKey is checked first so a missing id returns null without reading the indexer. The
	/// as cast also yields null when the stored entry is not an FJobData, so callers see both cases
	/// the same way.
	/// </summary>
	public FJobData FindByID(int _id) {
		if(!m_htData.ContainsKey(_id)) {
			return null;
		} // if
		return m_htData[_id] as FJobData;
	}


	public string GetName(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.Name;
		} // if
		return string.Empty;
	}
	
	public byte GetPlaypointCost(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.PlaypointCost;
		} // if
		return (byte)0;
	}
	
	/// <summary>
	/// The doubled Get prefix comes from the record property itself being named GetHaku. An unknown
	/// id gives 0.
	/// </summary>
	public uint GetGetHaku(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.GetHaku;
		} // if
		return (uint)0;
	}
	
	public uint GetGetExperience(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.GetExperience;
		} // if
		return (uint)0;
	}

	public uint GetGetExperienceMitama(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.GetExperienceMitama;
		} // if
		return (uint)0;
	}

	/// <summary>
	/// An unknown id returns DT_START, so a caller cannot tell a missing job from one whose
	/// difficulty really is DT_START. The same holds for the other enum getters and their *_START
	/// fallbacks.
	/// </summary>
	public DifficultyType GetDifficultyType(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.DifficultyType;
		} // if
		return DifficultyType.DT_START;
	}

	public LimitCategory GetLimitCategory(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.LimitCategory;
		} // if
		return LimitCategory.LC_START;
	}
	
	public JobAttribute GetJobAttribute(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.JobAttribute;
		} // if
		return JobAttribute.JA_START;
	}
	
	public ushort GetBattleBgID(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.BattleBgID;
		} // if
		return (ushort)0;
	}
	
	public ushort GetStartEventID(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.StartEventID;
		} // if
		return (ushort)0;
	}
	
	public ushort GetEndEventID(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.EndEventID;
		} // if
		return (ushort)0;
	}
	
	public ushort GetBelongAreaID(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.BelongAreaID;
		} // if
		return (ushort)0;
	}
	
	public byte GetBattleCount(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.BattleCount;
		} // if
		return (byte)0;
	}
	
	/// <summary>
	/// This method guards only the id. _battle goes straight to FJobData.BattleOniType, so any
	/// range check on it happens there.
	/// </summary>
	public OniType GetBattleOniType(int _id, int _battle) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.BattleOniType(_battle);
		} // if
		return OniType.OT_START;
	}
	
	/// <summary>
	/// Both _battle and _index pass through unchecked. Only a missing job id produces the 0
	/// fallback here.
	/// </summary>
	public ushort GetBattleOniID(int _id, int _battle, int _index) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.BattleOniID(_battle, _index);
		} // if
		return (ushort)0;
	}
	
	public byte GetBattleOniLevel(int _id, int _battle, int _index) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.BattleOniLevel(_battle, _index);
		} // if
		return (byte)0;
	}

	/// <summary>
	/// The All variants read a single prize per job. The indexed getters below forward _index to
	/// the record for a list of prizes.
	/// </summary>
	public PresentType GetPrizeJobBonusAllType(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.PrizeJobBonusAllType;
		} // if
		return PresentType.PT_START;
	}
	
	public uint GetPrizeJobBonusAllParam(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.PrizeJobBonusAllParam;
		} // if
		return (uint)0;
	}
	
	public uint GetPrizeJobBonusAllCount(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.PrizeJobBonusAllCount;
		} // if
		return (uint)0;
	}
	
	public PresentType GetPrizeJobBonusType(int _id, int _index) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.PrizeJobBonusType(_index);
		} // if
		return PresentType.PT_START;
	}
	
	public uint GetPrizeJobBonusParam(int _id, int _index) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.PrizeJobBonusParam(_index);
		} // if
		return (uint)0;
	}
	
	public uint GetPrizeJobBonusCount(int _id, int _index) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.PrizeJobBonusCount(_index);
		} // if
		return (uint)0;
	}
	
	/// <summary>
	/// Flags fall back to false, so an unknown id reads the same as a loaded job whose flag is off.
	/// </summary>
	public bool GetFirstZeroF(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.FirstZeroF;
		} // if
		return false;
	}

	public bool GetActiveF(int _id) {
		FJobData _d = FindByID(_id);
		if(_d != null) {
			return _d.ActiveF;
		} // if
		return false;
	}



	/// <summary>
	/// Hands the raw line to the FJobData constructor; any parsing of the line happens there.
	/// </summary>
	protected override FixBase CreateData(string _line) {
		return new FJobData(_line);
	}

}

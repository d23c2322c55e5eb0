/*
 * Gives id-keyed read access to FMitamaData records held in the FixArrayBase collection. Every
 * getter goes through FindByID. When the id is absent, or maps to an object of another type, a
 * getter returns a fixed fallback instead of throwing: an empty string, 0, false, or the enum's
 * *_START member. The getters that take an index or a ParamKind pass that argument straight to
 * FMitamaData, so range handling for it lives there. Records are created by the CreateData
 * override, one FMitamaData per text line.
 */
using UnityEngine;

public class FArrayMitamaData : FixArrayBase
{
	public FArrayMitamaData()
	{
	}
	
	/// <summary>
	/// Checks ContainsKey before indexing, so a missing id returns null without going through the
	/// indexer. The 'as' cast also yields null if the stored object is not an FMitamaData. Each
	/// Get* method repeats this lookup, so a caller that needs several fields can call FindByID
	/// once and read the record's properties.
	/// </summary>
	public FMitamaData FindByID(int _id)
	{
		if(m_htData.ContainsKey(_id) == false){ return null; }
		return m_htData[_id] as FMitamaData;
	}

	/// <summary>
	/// A missing id gives string.Empty rather than null, so the result needs no null check, but it
	/// cannot tell a missing record from a blank name.
	/// </summary>
	public string GetName(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.Name; }
		return string.Empty;
	}
	
	public string GetRubi(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.Rubi; }
		return string.Empty;
	}
	
	public string GetTitle(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.Title; }
		return string.Empty;
	}
	
	/// <summary>
	/// Numeric getters return 0 for a missing id, which looks the same as a stored 0.
	/// </summary>
	public ushort GetCharaID(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.CharaID; }
		return 0;
	}
	
	public ushort GetStillID(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.StillID; }
		return 0;
	}
	
	/// <summary>
	/// Enum getters fall back to the type's *_START member when the id is missing, so that member
	/// is what a caller compares against to detect an absent record.
	/// </summary>
	public Attribute GetAttribute(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.Attribute; }
		return Attribute.ATT_START;
	}
	
	public Rarity GetRarity(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.Rarity; }
		return Rarity.RARITY_START;
	}
	
	public byte GetCost(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.Cost; }
		return 0;
	}
	
	public byte GetLevelMax(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.LevelMax; }
		return 0;
	}
	
	public MitamaType GetMitamaType(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.MitamaType; }
		return MitamaType.MT_START;
	}
	
	public Division GetDivision(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.Division; }
		return Division.DIV_START;
	}
	
	public BattleStyle GetBattleStyle(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.BattleStyle; }
		return BattleStyle.BS_START;
	}
	
	public GrowthType GetStaminaGrowthType(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.StaminaGrowthType; }
		return GrowthType.GT_START;
	}
	
	public uint GetStaminaMinLevel(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.StaminaMinLevel; }
		return 0;
	}
	
	public uint GetStaminaMaxLevel(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.StaminaMaxLevel; }
		return 0;
	}
	
	public GrowthType GetAttackGrowthType(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.AttackGrowthType; }
		return GrowthType.GT_START;
	}
	
	public uint GetAttackMinLevel(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.AttackMinLevel; }
		return 0;
	}
	
	public uint GetAttackMaxLevel(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.AttackMaxLevel; }
		return 0;
	}
	
	public ushort GetSpeed(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.Speed; }
		return 0;
	}
	
	public ushort GetLeaderSkillID(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.LeaderSkillID; }
		return 0;
	}
	
	public ushort GetSkillID(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.SkillID; }
		return 0;
	}
	
	public ushort GetAnswerSkillID(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.AnswerSkillID; }
		return 0;
	}
	
	public byte GetEvolutionRank(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.EvolutionRank; }
		return 0;
	}
	
	public byte GetEvolutionMax(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.EvolutionMax; }
		return 0;
	}
	
	public BaseExperienceType GetBaseExperienceType(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.BaseExperienceType; }
		return BaseExperienceType.BET_START;
	}
	
	public BasePriceType GetBasePriceType(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.BasePriceType; }
		return BasePriceType.BPT_START;
	}
	
	/// <summary>
	/// _index goes to FMitamaData.EvolutionMaterialID unchanged; this method only handles the
	/// missing-id case.
	/// </summary>
	public ushort GetEvolutionMaterialID(int _id, int _index)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.EvolutionMaterialID(_index); }
		return 0;
	}
	
	public ushort GetEvolutionMitamaID(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.EvolutionMitamaID; }
		return 0;
	}
	
	public EvolutionHakuType GetEvolutionHakuType(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.EvolutionHakuType; }
		return EvolutionHakuType.EHT_START;
	}
	
	public byte GetPassiveSkillNum(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.PassiveSkillNum; }
		return 0;
	}
	
	public ushort GetPassiveSkillID(int _id, int _index)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.PassiveSkillID(_index); }
		return 0;
	}
	
	/// <summary>
	/// Unlike the other numeric getters, a missing id returns 65535 (ushort.MaxValue) instead of 0,
	/// so a check for 0 will not detect an absent record here.
	/// </summary>
	public ushort GetAwakeCharaID(int _id, int _index)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.AwakeCharaID(_index); }
		return 65535;
	}
	
	public byte GetAwakeRate(int _id, int _index)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.AwakeRate(_index); }
		return 0;
	}
	
	public bool GetActiveF(int _id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.ActiveF; }
		return false;
	}

	/// <summary>
	/// _kind is forwarded to FMitamaData.GetGrowthType. The missing-id fallback, GT_START, matches
	/// the one in GetStaminaGrowthType and GetAttackGrowthType.
	/// </summary>
	public GrowthType GetGrowthType(int _id, ParamKind _kind)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.GetGrowthType(_kind); }
		return GrowthType.GT_START;
	}

	/// <summary>
	/// Returns 0 for a missing id; together with GetMaximumParam, a missing record reads as a range
	/// of 0 to 0.
	/// </summary>
	public uint GetMinimumParam(int _id, ParamKind _kind)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.GetMinimumParam(_kind); }
		return 0;
	}

	public uint GetMaximumParam(int _id, ParamKind _kind)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.GetMaximumParam(_kind); }
		return 0;
	}
	
	/// <summary>
	/// Delegates the rate computation for _chara_id to FMitamaData; an unknown mitama id gives 0
	/// rather than an error.
	/// </summary>
	public int CalcAwakeRate(int _id, ushort _chara_id)
	{
		FMitamaData data = FindByID(_id);
		if(data != null){ return data.CalcAwakeRate(_chara_id); }
		return 0;
	}
	
	public LimitCategory GetStrongCategory(int _id)
	{
		return LimitCategory.LC_START;
	}

	/// <summary>
	/// Override that builds one FMitamaData from a single text line; the FMitamaData constructor
	/// does the parsing.
	/// </summary>
	protected override FixBase CreateData(string _line)
	{
		return (new FMitamaData(_line));
	}
}

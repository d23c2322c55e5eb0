/*
 * Describes one mitama record parsed from columns 0 to 67 of a tab-separated line: names, ids,
 * byte type codes exposed as enums, stamina and attack growth settings, skills, evolution data and
 * two fixed-size awake tables. Indexed accessors guard their ranges, and the ParamKind helpers
 * choose stamina or attack values. The Calc methods pick a key for
 * DataManager.Instance.adjust_param from rarity and a type variant and return its value, except
 * where CalcAwakeRate reads the per-chara table instead.
 */
using UnityEngine;

public class FMitamaData : FixBase {

	/// <summary>
	/// These counts set the block widths: 5 evolution materials at 27 to 31, 16 passive skills at
	/// 36 to 51, 8 awake chara ids at 52 to 59 and 8 rates at 60 to 67. The start offsets in the
	/// constructor are literals, so changing a count without moving the offsets after it makes
	/// blocks overlap or leave gaps.
	/// </summary>
	public const int	EVOLUTION_MATERIAL_NUM = 5;
	public const int	PASSIVE_SKILL_NUM = 16;
	public const int	AWAKE_CHARA_NUM = 8;

	public string			Name			{ get { return m_name; } }
	public string			Rubi			{ get { return m_rubi; } }
	public string			Title			{ get { return m_title; } }
	public ushort			CharaID			{ get { return m_chara_id; } }
	public ushort			StillID			{ get { return m_still_id; } }
	/// <summary>
	/// Enum properties cast the stored byte directly, so a code with no matching enum member still
	/// comes through as that number.
	/// </summary>
	public Attribute		Attribute		{ get { return (Attribute)m_attribute; } }
	public Rarity			Rarity			{ get { return (Rarity)m_rarity; } }
	public byte				Cost			{ get { return m_cost; } }
	public byte				LevelMax		{ get { return m_level_max; } }
	public MitamaType		MitamaType		{ get { return (MitamaType)m_mitama_type; } }
	public Division			Division		{ get { return (Division)m_division; } }
	public BattleStyle		BattleStyle		{ get { return (BattleStyle)m_battle_style; } }
	public GrowthType		StaminaGrowthType	{ get { return (GrowthType)m_stamina_growth_type; } }
	public uint				StaminaMinLevel	{ get { return m_stamina_min_level; } }
	public uint				StaminaMaxLevel	{ get { return m_stamina_max_level; } }
	public GrowthType		AttackGrowthType	{ get { return (GrowthType)m_attack_growth_type; } }
	public uint				AttackMinLevel	{ get { return m_attack_min_level; } }
	public uint				AttackMaxLevel	{ get { return m_attack_max_level; } }
	public ushort			Speed			{ get { return m_speed; } }
	public ushort			LeaderSkillID	{ get { return m_leader_skill_id; } }
	public ushort			SkillID			{ get { return m_skill_id; } }
	public ushort			AnswerSkillID	{ get { return m_answer_skill_id; } }
	public byte				EvolutionRank	{ get { return m_evolution_rank; } }
	public byte				EvolutionMax	{ get { return m_evolution_max; } }
	public BaseExperienceType	BaseExperienceType	{ get { return (BaseExperienceType)m_base_experience_type; } }
	public BasePriceType	BasePriceType	{ get { return (BasePriceType)m_base_price_type; } }
	public ushort			EvolutionMitamaID	{ get { return m_evolution_mitama_id; } }
	public EvolutionHakuType EvolutionHakuType	{ get { return (EvolutionHakuType)m_evolution_haku_type; } }
	public byte				PassiveSkillNum	{ get { return m_passive_skill_num; } }
	public bool				ActiveF			{ get { return m_active_f; } }

	private string	m_name = string.Empty;
	private string	m_rubi = string.Empty;
	private string	m_title = string.Empty;
	private ushort	m_chara_id;
	private ushort	m_still_id;
	private byte	m_attribute;
	private byte	m_rarity;
	private byte	m_cost;
	private byte	m_level_max;
	private byte	m_mitama_type;
	private byte	m_division;
	private byte	m_battle_style;
	private byte	m_stamina_growth_type;
	private uint	m_stamina_min_level;
	private uint	m_stamina_max_level;
	private byte	m_attack_growth_type;
	private uint	m_attack_min_level;
	private uint	m_attack_max_level;
	private ushort	m_speed;
	private ushort	m_leader_skill_id;
	private ushort	m_skill_id;
	private ushort	m_answer_skill_id;
	private byte	m_evolution_rank;
	private byte	m_evolution_max;
	private byte	m_base_experience_type;
	private byte	m_base_price_type;

	private ushort[]	m_evolution_material_id;

	private ushort	m_evolution_mitama_id;
	private byte	m_evolution_haku_type;
	private byte	m_passive_skill_num;

	/// <summary>
	/// The passive skill array has PASSIVE_SKILL_NUM slots regardless of the PassiveSkillNum
	/// column, which this class does not use to bound PassiveSkillID.
	/// </summary>
	private ushort[]	m_passive_skill_id;
	private ushort[]	m_awake_chara_id;
	private byte[]		m_awake_rate;

	private bool		m_active_f;

	/// <summary>
	/// Columns 1 to 3 are kept as raw strings with no escape replacement, so any backslash
	/// sequences stay as typed.
	/// </summary>
	public FMitamaData(string _line) {
		if(_line != null) {
			string[] _param = _line.Split('\t');
			m_id = ParseInt32(_param, 0);
			m_name = _param[1];
			m_rubi = _param[2];
			m_title = _param[3];
			m_chara_id = ParseUInt16(_param, 4);
			m_still_id = ParseUInt16(_param, 5);
			m_attribute = ParseByte(_param, 6);
			m_rarity = ParseByte(_param, 7);
			m_cost = ParseByte(_param, 8);
			m_level_max = ParseByte(_param, 9);
			m_mitama_type = ParseByte(_param, 10);
			m_division = ParseByte(_param, 11);
			m_battle_style = ParseByte(_param, 12);
			m_stamina_growth_type = ParseByte(_param, 13);
			m_stamina_min_level = ParseUInt32(_param, 14);
			m_stamina_max_level = ParseUInt32(_param, 15);
			m_attack_growth_type = ParseByte(_param, 16);
			m_attack_min_level = ParseUInt32(_param, 17);
			m_attack_max_level = ParseUInt32(_param, 18);
			m_speed = ParseUInt16(_param, 19);
			m_leader_skill_id = ParseUInt16(_param, 20);
			m_skill_id = ParseUInt16(_param, 21);
			m_answer_skill_id = ParseUInt16(_param, 22);
			m_evolution_rank = ParseByte(_param, 23);
			m_evolution_max = ParseByte(_param, 24);
			m_base_experience_type = ParseByte(_param, 25);
			m_base_price_type = ParseByte(_param, 26);

			m_evolution_material_id = new ushort[EVOLUTION_MATERIAL_NUM];
			for(int i=0; i<EVOLUTION_MATERIAL_NUM; i++) {
				m_evolution_material_id[i] = ParseUInt16(_param, 27 + i);
			} // for

			m_evolution_mitama_id = ParseUInt16(_param, 32);
			m_evolution_haku_type = ParseByte(_param, 33);
			// Column order differs from field order here: the active flag is column 34, ahead of
			// the passive skill count at 35.
			m_active_f = ParseBool(_param, 34);
			m_passive_skill_num = ParseByte(_param, 35);
			m_passive_skill_id = new ushort[PASSIVE_SKILL_NUM];
			for(int i=0; i<PASSIVE_SKILL_NUM; i++) {
				m_passive_skill_id[i] = ParseUInt16(_param, 36 + i);
			} // for
			m_awake_chara_id = new ushort[AWAKE_CHARA_NUM];
			for(int i=0; i<AWAKE_CHARA_NUM; i++) {
				m_awake_chara_id[i] = ParseUInt16(_param, 52 + i);
			} // for
			m_awake_rate = new byte[AWAKE_CHARA_NUM];
			for(int i=0; i<AWAKE_CHARA_NUM; i++) {
				m_awake_rate[i] = ParseByte(_param, 60 + i);
			} // for
		} // if
	}

	/// <summary>
	/// Out-of-range indices give 0; for example, index 5 returns 0 instead of throwing.
	/// </summary>
	public ushort EvolutionMaterialID(int _index) {
		if(_index < 0 || EVOLUTION_MATERIAL_NUM <= _index) { return 0; }
		return m_evolution_material_id[_index];
	}

	public ushort PassiveSkillID(int _index) {
		if(_index < 0 || PASSIVE_SKILL_NUM <= _index) { return 0; }
		return m_passive_skill_id[_index];
	}

	/// <summary>
	/// Unlike the other accessors, an out-of-range index returns ushort.MaxValue. CalcAwakeRate
	/// treats that value as an empty slot, so a caller asking past the end gets no match rather
	/// than chara id 0.
	/// </summary>
	public ushort AwakeCharaID(int _index) {
		if(_index < 0 || AWAKE_CHARA_NUM <= _index) { return ushort.MaxValue; }
		return m_awake_chara_id[_index];
	}

	public byte AwakeRate(int _index) {
		if(_index < 0 || AWAKE_CHARA_NUM <= _index) { return 0; }
		return m_awake_rate[_index];
	}

	/// <summary>
	/// PK_START selects stamina. Any other kind except PK_ATTACK falls back to GT_START here, and
	/// GetMinimumParam and GetMaximumParam return 0 in the same case.
	/// </summary>
	public GrowthType GetGrowthType(ParamKind _kind) {
		switch(_kind) {
		case ParamKind.PK_START:	return StaminaGrowthType;
		case ParamKind.PK_ATTACK:	return AttackGrowthType;
		} // switch
		return GrowthType.GT_START;
	}

	public uint GetMinimumParam(ParamKind _kind) {
		switch(_kind) {
		case ParamKind.PK_START:	return StaminaMinLevel;
		case ParamKind.PK_ATTACK:	return AttackMinLevel;
		} // switch
		return (uint)0;
	}

	public uint GetMaximumParam(ParamKind _kind) {
		switch(_kind) {
		case ParamKind.PK_START:	return StaminaMaxLevel;
		case ParamKind.PK_ATTACK:	return AttackMaxLevel;
		} // switch
		return (uint)0;
	}


	/// <summary>
	/// Picks one of 14 adjust keys from rarity and whether BaseExperienceType is BET_SPECIAL. A
	/// RARITY_3 special mitama reads MITAMA_EXP_3_SP, and a non-special one reads MITAMA_EXP_3.
	/// BEGIN_ADJUST_PARAM marks that no key was picked, so an unknown rarity logs an error and
	/// returns 1 without reading the table.
	/// </summary>
	public int CalcRarityExperience() {
		// The DataManager singleton is dereferenced before the rarity switch, so it must exist
		// even when the rarity turns out invalid.
		AdjustParam _adjust = DataManager.Instance.adjust_param;
		E_PARAM _param = E_PARAM.BEGIN_ADJUST_PARAM;
		switch(this.Rarity) {
		case Rarity.RARITY_START:	_param = this.BaseExperienceType == BaseExperienceType.BET_SPECIAL ? E_PARAM.MITAMA_EXP_1_SP : E_PARAM.MITAMA_EXP_1;		break;
		case Rarity.RARITY_2:	_param = this.BaseExperienceType == BaseExperienceType.BET_SPECIAL ? E_PARAM.MITAMA_EXP_2_SP : E_PARAM.MITAMA_EXP_2;		break;
		case Rarity.RARITY_3:	_param = this.BaseExperienceType == BaseExperienceType.BET_SPECIAL ? E_PARAM.MITAMA_EXP_3_SP : E_PARAM.MITAMA_EXP_3;		break;
		case Rarity.RARITY_4:	_param = this.BaseExperienceType == BaseExperienceType.BET_SPECIAL ? E_PARAM.MITAMA_EXP_4_SP : E_PARAM.MITAMA_EXP_4;		break;
		case Rarity.RARITY_5:	_param = this.BaseExperienceType == BaseExperienceType.BET_SPECIAL ? E_PARAM.MITAMA_EXP_5_SP : E_PARAM.MITAMA_EXP_5;		break;
		case Rarity.RARITY_6:	_param = this.BaseExperienceType == BaseExperienceType.BET_SPECIAL ? E_PARAM.MITAMA_EXP_6_SP : E_PARAM.MITAMA_EXP_6;		break;
		case Rarity.RARITY_7:	_param = this.BaseExperienceType == BaseExperienceType.BET_SPECIAL ? E_PARAM.MITAMA_EXP_7_SP : E_PARAM.MITAMA_EXP_7;		break;
		default:	Debug.LogError("rarity invalid! mitama id:"+this.ID + " rarity:"+this.Rarity);	break;
		} // switch 
		return _param != E_PARAM.BEGIN_ADJUST_PARAM ? _adjust.GetValue(_param) : 1;
	}
	
	/// <summary>
	/// Uses the same selection as CalcRarityExperience but keyed on EvolutionHakuType:
	/// EHT_EXPENSIVE picks the _EX variant. For example, an expensive RARITY_5 mitama gives
	/// MITAMA_EVOLUTION_HAKU_5_EX, and an unknown rarity logs an error and returns 1.
	/// </summary>
	public int CalcEvolitionRarity() {
		AdjustParam _adjust = DataManager.Instance.adjust_param;
		E_PARAM _param = E_PARAM.BEGIN_ADJUST_PARAM;
		switch(this.Rarity) {
		case Rarity.RARITY_START:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_HAKU_1_EX : E_PARAM.MITAMA_EVOLUTION_HAKU_1;	break;
		case Rarity.RARITY_2:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_HAKU_2_EX : E_PARAM.MITAMA_EVOLUTION_HAKU_2;	break;
		case Rarity.RARITY_3:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_HAKU_3_EX : E_PARAM.MITAMA_EVOLUTION_HAKU_3;	break;
		case Rarity.RARITY_4:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_HAKU_4_EX : E_PARAM.MITAMA_EVOLUTION_HAKU_4;	break;
		case Rarity.RARITY_5:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_HAKU_5_EX : E_PARAM.MITAMA_EVOLUTION_HAKU_5;	break;
		case Rarity.RARITY_6:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_HAKU_6_EX : E_PARAM.MITAMA_EVOLUTION_HAKU_6;	break;
		case Rarity.RARITY_7:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_HAKU_7_EX : E_PARAM.MITAMA_EVOLUTION_HAKU_7;	break;
		default:	Debug.LogError("rarity invalid! mitama id:"+this.ID + " rarity:"+this.Rarity);	break;
		} // switch 
		return _param != E_PARAM.BEGIN_ADJUST_PARAM ? _adjust.GetValue(_param) : 1;
	}

	/// <summary>
	/// Mirrors CalcEvolitionRarity over the MITAMA_EVOLUTION_COST_* keys, with the same
	/// EHT_EXPENSIVE choice and the same fallback of 1.
	/// </summary>
	public int CalcEvolutionCost() {
		AdjustParam _adjust = DataManager.Instance.adjust_param;
		E_PARAM _param = E_PARAM.BEGIN_ADJUST_PARAM;
		switch(this.Rarity) {
		case Rarity.RARITY_START:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_COST_1_EX : E_PARAM.MITAMA_EVOLUTION_COST_1;	break;
		case Rarity.RARITY_2:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_COST_2_EX : E_PARAM.MITAMA_EVOLUTION_COST_2;	break;
		case Rarity.RARITY_3:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_COST_3_EX : E_PARAM.MITAMA_EVOLUTION_COST_3;	break;
		case Rarity.RARITY_4:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_COST_4_EX : E_PARAM.MITAMA_EVOLUTION_COST_4;	break;
		case Rarity.RARITY_5:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_COST_5_EX : E_PARAM.MITAMA_EVOLUTION_COST_5;	break;
		case Rarity.RARITY_6:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_COST_6_EX : E_PARAM.MITAMA_EVOLUTION_COST_6;	break;
		case Rarity.RARITY_7:	_param = this.EvolutionHakuType == EvolutionHakuType.EHT_EXPENSIVE ? E_PARAM.MITAMA_EVOLUTION_COST_7_EX : E_PARAM.MITAMA_EVOLUTION_COST_7;	break;
		default:	Debug.LogError("rarity invalid! mitama id:"+this.ID + " rarity:"+this.Rarity);	break;
		} // switch 
		return _param != E_PARAM.BEGIN_ADJUST_PARAM ? _adjust.GetValue(_param) : 1;
	}

	/// <summary>
	/// Start, collabo and evolution types return 0 at once, and awake types derive an adjust key
	/// from rarity. Limit-awake types break out to scan the per-chara table, and any MitamaType
	/// value not listed also falls through to that scan.
	/// </summary>
	public int CalcAwakeRate(ushort chara_id)
	{
		AdjustParam _adjust = DataManager.Instance.adjust_param;
		switch (this.MitamaType)
		{
			case MitamaType.MT_START:
			case MitamaType.MT_COLLABO:
			case MitamaType.MT_EVOLUTION:
				return 0;
			case MitamaType.MT_AWAKE:
				// The key is MITAMA_AWAKE_RATE_1 plus the rarity byte, so it relies on the
				// awake-rate keys being consecutive in E_PARAM and ordered like Rarity. For
				// example, a rarity byte of 2 lands two members after MITAMA_AWAKE_RATE_1.
				E_PARAM _param = (E_PARAM)((int)E_PARAM.MITAMA_AWAKE_RATE_1 + (byte)this.Rarity);
				return _adjust.GetValue(_param);
			case MitamaType.MT_LIMIT_AWAKE:
				break;
		}

		// Slots holding ushort.MaxValue are skipped as empty, and the first slot whose id equals
		// chara_id supplies its rate. A duplicate id in a later slot is never reached, and no
		// match returns 0.
		for (int i = 0; i < AWAKE_CHARA_NUM; ++i)
		{
			ushort _chara_id = AwakeCharaID(i);
			if (_chara_id == ushort.MaxValue)
			{
				continue;
			}
			if (_chara_id == chara_id)
			{
				return AwakeRate(i);
			}
		}
		return 0;
	}
}

// Stand-in for the game's server: the rules the stand-in computes from the master data (mitama stats and
// levels, prices and fusion as the game shows them, player levels, the map of territories, areas and jobs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class Master
	{
		/// <summary>The E_PARAM member <paramref name="offset"/> places after <paramref name="name"/> (the game's E_PARAM.X + rarity).</summary>
		public int Param(string name, int offset)
		{
			if (offset == 0) return Param(name);
			if (!Enum.IsDefined(typeof(E_PARAM), name)) return 0;
			string other = Enum.GetName(typeof(E_PARAM), (int)Enum.Parse(typeof(E_PARAM), name) + offset);
			return other == null ? 0 : Param(other);
		}

		// ---- T_MITAMA (FMitamaData columns) ----
		public Table MitamaTable { get { return T("T_MITAMA"); } }
		public bool MitamaExists(int id) { return MitamaTable.Has(id); }
		public int Attribute(int id) { return (int)MitamaTable[id, 6]; }
		public int Rarity(int id) { return (int)MitamaTable[id, 7]; }
		public int Cost(int id) { return (int)MitamaTable[id, 8]; }
		public int LevelMax(int id) { return (int)MitamaTable[id, 9]; }
		public int CharaId(int id) { return (int)MitamaTable[id, 4]; }
		public int BaseExpType(int id) { return (int)MitamaTable[id, 25]; }
		public int BasePriceType(int id) { return (int)MitamaTable[id, 26]; }
		public int EvolutionTo(int id) { return (int)MitamaTable[id, 32]; }
		public bool MitamaActive(int id) { return MitamaTable[id, 34] != 0; }

		/// <summary>The evolution materials (mitama ids, columns 27..31, zeros left out).</summary>
		public List<int> EvolutionMaterials(int id)
		{
			return Enumerable.Range(27, 5).Select(c => (int)MitamaTable[id, c]).Where(x => x != 0).ToList();
		}

		/// <summary>Stamina (0) or attack (1) at a (zero-based) level, as VMitama.CalcParam computes it.</summary>
		public uint MitamaStat(int id, int level, int kind)
		{
			int growth = (int)MitamaTable[id, kind == 0 ? 13 : 16];
			uint min = (uint)MitamaTable[id, kind == 0 ? 14 : 17];
			uint max = (uint)MitamaTable[id, kind == 0 ? 15 : 18];
			int levelMax = LevelMax(id);
			if (level == 0) return min;
			if (level >= levelMax) return max;
			Table curve = T("T_LEVEL_MITAMA_PARAM");
			uint diff = max - min;
			int rate = level * 98 / levelMax;
			float per = level * 98f / levelMax - rate;
			int left = (int)curve[rate, 1 + growth];
			int right = (int)curve[rate + 1, 1 + growth] - left;
			int temp = (int)(right * per + 0.5) + left;
			return (uint)((float)diff * temp / 9996f + 0.5) + min;
		}

		/// <summary>The (zero-based) level a mitama has with this much experience (VMitama.CalcLevel: T_LEVEL_MITAMA totals, up to the cap).</summary>
		public byte MitamaLevelFor(int id, uint experience)
		{
			int max = LevelMax(id);
			int level = 0;
			Table t = T("T_LEVEL_MITAMA");
			while (level < max && t.Has(level + 1) && experience >= (uint)t[level + 1, 1]) level++;
			return (byte)level;
		}

		/// <summary>Experience a mitama may hold at most (the total of its cap level).</summary>
		public uint MitamaExpCap(int id)
		{
			return (uint)T("T_LEVEL_MITAMA")[LevelMax(id), 1];
		}

		/// <summary>A new mitama of this id at level 0 with its stats.</summary>
		public Mitama NewMitama(int id, DateTime now)
		{
			Mitama m = new Mitama { Id = (ushort)id, Level = 0, Got = now };
			SetStats(m);
			return m;
		}

		public void SetStats(Mitama m)
		{
			m.Stamina = MitamaStat(m.Id, m.Level, 0);
			m.Attack = MitamaStat(m.Id, m.Level, 1);
		}

		/// <summary>The sale price the game shows (VMitama.CalcPrice).</summary>
		public int Price(Mitama m)
		{
			int rarity = Rarity(m.Id);
			bool basic = BasePriceType(m.Id) == 0;
			int baseValue = Param(basic ? "URI_BASE_BASIC_1" : "URI_BASE_OTHER_1", rarity);
			int levelValue = Param(basic ? "URI_LEVEL_BASIC_1" : "URI_LEVEL_OTHER_1", rarity);
			int costValue = Param(basic ? "URI_COST_BASIC_1" : "URI_COST_OTHER_1", rarity);
			return baseValue + ((m.Level + 1) * levelValue + Cost(m.Id) * costValue);
		}

		/// <summary>Haku a fusion costs (VMitamaData.CalcCollaboHaku, no campaign).</summary>
		public int CollaboHaku(Mitama baseMitama, int materials)
		{
			return materials * (baseMitama.Level + 1) * Param("MITAMA_KYOUKA_KIHONHAKU");
		}

		/// <summary>Experience a fusion gives (VMitamaData.CalcCollaboExperience, no campaign).</summary>
		public uint CollaboExperience(Mitama baseMitama, IEnumerable<Mitama> materials)
		{
			uint exp = 0;
			foreach (Mitama m in materials) {
				int rarity = Rarity(m.Id);
				int type = BaseExpType(m.Id);
				int baseExp = type == (int)BaseExperienceType.BET_START ? Param("MITAMA_KEIKENHI_NORMAL_N", rarity) : type == (int)BaseExperienceType.BET_SPECIAL ? Param("MITAMA_KEIKENHI_ARARE_N", rarity) : 0;
				int value = baseExp * (m.Level + 1);
				if (Attribute(m.Id) == Attribute(baseMitama.Id)) value = (int)((float)value * Param("MITAMA_ZOKUSEI_BONUS") / 100f + 0.5);
				exp += (uint)value;
			}
			return exp;
		}

		/// <summary>Haku an evolution costs (MitamaUtil.GetHakuForMitamaEvolution).</summary>
		public int EvolutionHaku(int id)
		{
			int next = EvolutionTo(id);
			int rarity = Rarity(next);
			int type = BaseExpType(id);
			int constant = type == (int)BaseExperienceType.BET_START ? Param("MITAMA_HAKU_RAR01_NORMAL", rarity) : type == (int)BaseExperienceType.BET_SPECIAL ? Param("MITAMA_HAKU_SP1_RAR01_NORMAL", rarity) : 0;
			int bonus = type == (int)BaseExperienceType.BET_START ? Param("MITAMA_HAKU_COST01_RAR01_NORMAL", rarity) : type == (int)BaseExperienceType.BET_SPECIAL ? Param("MITAMA_HAKU_COST01_SP1_RAR01_NORMAL", rarity) : 0;
			return constant + Cost(next) * bonus;
		}

		/// <summary>Awake chance of a material on a base: the base's awake chara columns (52..59) and rates (60..67).</summary>
		public int AwakeRate(int baseId, int materialId)
		{
			int chara = CharaId(materialId);
			for (int i = 0; i < FMitamaData.AWAKE_CHARA_NUM; i++) {
				long c = MitamaTable[baseId, 52 + i];
				if (c != 0 && c != LimitDefs.INVALID_CHARA_ID && c == chara) return (int)MitamaTable[baseId, 60 + i];
			}
			return 0;
		}

		// ---- players ----

		/// <summary>The (zero-based) player level for a total experience (T_LEVEL_USER: level, total to reach it).</summary>
		public ushort UserLevelFor(uint experience)
		{
			Table t = T("T_LEVEL_USER");
			int level = 0;
			while (t.Has(level + 1) && experience >= (uint)t[level + 1, 1]) level++;
			return (ushort)level;
		}

		/// <summary>Play point, cost and friend limits at a (zero-based) level: the starting limits and the T_LEVEL_USER_PARAM rises of levels 1..level.</summary>
		public void LevelLimits(int level, out int playpoint, out int cost, out int friend)
		{
			playpoint = GameServer.StartPlaypointLimit;
			cost = GameServer.StartCostLimit;
			friend = GameServer.StartFriendLimit;
			Table t = T("T_LEVEL_USER_PARAM");
			for (int l = 1; l <= level; l++) {
				playpoint += (int)t[l, 1];
				cost += (int)t[l, 2];
				friend += (int)t[l, 3];
			}
		}

		// ---- the map (JobType: 1 normal, 2 special, 3 event, 5 branch) ----

		static readonly string[] jobTables = { "", "T_JOB", "T_SPECIAL_JOB", "T_EVENT_JOB", "T_TRAINING_JOB", "T_BRANCH_JOB" };
		static readonly string[] areaTables = { "", "T_AREA", "T_SPECIAL_AREA", "T_EVENT_AREA", "", "T_BRANCH_AREA" };

		public Table Jobs(int jobType) { return T(jobTables[jobType]); }
		public Table Areas(int jobType) { return T(areaTables[jobType]); }

		public int JobArea(int jobType, int jobId) { return (int)Jobs(jobType)[jobId, 12]; }
		public int JobPlaypoint(int jobType, int jobId) { return (int)Jobs(jobType)[jobId, 2]; }
		public uint JobHaku(int jobType, int jobId) { return (uint)Jobs(jobType)[jobId, 3]; }
		public uint JobExperience(int jobType, int jobId) { return (uint)Jobs(jobType)[jobId, 4]; }
		public uint JobMitamaExperience(int jobType, int jobId) { return (uint)Jobs(jobType)[jobId, 5]; }

		public bool JobActive(int jobType, int jobId)
		{
			return Jobs(jobType)[jobId, jobType == (int)JobType.JT_BRANCH ? 19 : 124] != 0;
		}

		/// <summary>The jobs an area lists, in order (normal areas: columns 10, 11..18; the others: 8, 9..16).</summary>
		public List<int> AreaJobs(int jobType, int areaId)
		{
			Table t = Areas(jobType);
			int countCol = jobType == (int)JobType.JT_NORMAL ? 10 : 8;
			int n = (int)t[areaId, countCol];
			return Enumerable.Range(0, Math.Min(n, 8)).Select(i => (int)t[areaId, countCol + 1 + i]).Where(j => j != 0).ToList();
		}

		public bool AreaActive(int jobType, int areaId)
		{
			return Areas(jobType)[areaId, jobType == (int)JobType.JT_NORMAL ? 23 : 17] != 0;
		}

		public int AreaTerritory(int areaId) { return (int)T("T_AREA")[areaId, 9]; }

		/// <summary>The areas a territory lists, in order (columns 3, 4..19).</summary>
		public List<int> TerritoryAreas(int territoryId)
		{
			Table t = T("T_TERRITORY");
			int n = (int)t[territoryId, 3];
			return Enumerable.Range(0, Math.Min(n, 16)).Select(i => (int)t[territoryId, 4 + i]).Where(a => a != 0).ToList();
		}

		/// <summary>Active territories in id order.</summary>
		public List<int> TerritoryIds()
		{
			Table t = T("T_TERRITORY");
			return t.Ids.Where(id => t[id, 24] != 0).OrderBy(x => x).ToList();
		}
	}
}

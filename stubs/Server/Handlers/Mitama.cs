// Stand-in for the game's server: the mitama box (MITAMA_COMMAND, MITAMA_READ, MITAMA_FAVORITE, DECK_UPDATE,
// COLLABO, EVOLUTION, SALE_MITAMA, MITAMA_GET, MITAMA_LIMIT).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>The mitama menu's entry: the campaigns running (none here).</summary>
		[Handles(Proto.PROTO_MITAMA_COMMAND)]
		JSONPack MitamaCommand(Context c, S_SEND_MITAMA_COMMAND_DATA q)
		{
			return new S_RECV_MITAMA_COMMAND_DATA {
				m_campaign_num = 0, m_campaign_type = new byte[0], m_campaign_target = new byte[0], m_campaign_param = new ushort[0], m_campaign_time = new uint[0]
			};
		}

		[Handles(Proto.PROTO_MITAMA_READ)]
		JSONPack MitamaRead(Context c, S_SEND_MITAMA_READ_DATA q)
		{
			Mitama m = c.Player.FindMitama(q.m_mitama_uid);
			if (m == null) return Fail(ProtoResult.PRORES_MITAMA_SHORT);
			m.New = false;
			return new S_RECV_MITAMA_READ_DATA { m_mitama_uid = m.Uid };
		}

		/// <summary>Locks or unlocks (each call turns the lock over).</summary>
		[Handles(Proto.PROTO_MITAMA_FAVORITE)]
		JSONPack MitamaFavorite(Context c, S_SEND_MITAMA_FAVORITE_DATA q)
		{
			Mitama m = c.Player.FindMitama(q.m_mitama_uid);
			if (m == null) return Fail(ProtoResult.PRORES_MITAMA_SHORT);
			m.Favorite = !m.Favorite;
			return new S_RECV_MITAMA_FAVORITE_DATA { m_mitama_uid = m.Uid, m_favorite_f = (byte)(m.Favorite ? 1 : 0) };
		}

		/// <summary>The cost a mitama takes in a deck (its master cost less its cost minus).</summary>
		int DeckCost(Mitama m)
		{
			return Math.Max(0, Master.Cost(m.Id) - m.CostMinus);
		}

		/// <summary>A deck: four uids (0 empty), a leader first, each owned and once, within the player's cost limit.</summary>
		[Handles(Proto.PROTO_DECK_UPDATE)]
		JSONPack DeckUpdate(Context c, S_SEND_DECK_UPDATE_DATA q)
		{
			Player p = c.Player;
			ushort[] uids = q.m_mitama_uid;
			if (q.m_deck_id >= p.Decks.Length || uids == null || uids.Length < 4 || uids[0] == 0) return Fail(ProtoResult.PRORES_INVALID_DATA);
			List<ushort> set = uids.Take(4).Where(u => u != 0).ToList();
			if (set.Distinct().Count() != set.Count) return Fail(ProtoResult.PRORES_SAME_MITAMA);
			List<Mitama> ms = set.Select(p.FindMitama).ToList();
			if (ms.Any(m => m == null)) return Fail(ProtoResult.PRORES_MITAMA_SHORT);
			if (ms.Sum(m => DeckCost(m)) > p.CostLimit) return Fail(ProtoResult.PRORES_COST_OVER);
			for (int i = 0; i < 4; i++) p.Decks[q.m_deck_id][i] = uids[i];
			foreach (Mitama m in ms) m.New = false;
			return new S_RECV_DECK_UPDATE_DATA { m_deck_id = q.m_deck_id, m_mitama_uid = p.Decks[q.m_deck_id].ToArray() };
		}

		/// <summary>Materials that may be used up: owned, distinct, not the base, in no deck, not locked. Null with the error otherwise.</summary>
		List<Mitama> Materials(Player p, ushort baseUid, ushort[] uids, out ProtoResult error)
		{
			error = ProtoResult.PRORES_SUCCESS;
			List<ushort> set = (uids ?? new ushort[0]).Where(u => u != 0).ToList();
			if (set.Count == 0 || set.Count > 5 || set.Distinct().Count() != set.Count || set.Contains(baseUid)) { error = ProtoResult.PRORES_INVALID_DATA; return null; }
			List<Mitama> ms = set.Select(p.FindMitama).ToList();
			if (ms.Any(m => m == null)) { error = ProtoResult.PRORES_MITAMA_SHORT; return null; }
			if (ms.Any(m => p.InDeck(m.Uid))) { error = ProtoResult.PRORES_PROTECTED; return null; }
			if (ms.Any(m => m.Favorite)) { error = ProtoResult.PRORES_FAVORITE; return null; }
			return ms;
		}

		void UseUp(Player p, IEnumerable<Mitama> ms)
		{
			foreach (Mitama m in ms.ToList()) p.Mitama.Remove(m);
		}

		/// <summary>
		/// Strengthening: the materials' experience (what the game shows, times 1.5 on a big and 2 on a super success) goes to
		/// the base, their plus values add to its own, a material of an awake chara may awaken it; the haku the game shows is
		/// paid and the materials are used up.
		/// </summary>
		[Handles(Proto.PROTO_COLLABO)]
		JSONPack Collabo(Context c, S_SEND_COLLABO_DATA q)
		{
			Player p = c.Player;
			Mitama b = p.FindMitama(q.m_base_uid);
			if (b == null) return Fail(ProtoResult.PRORES_MITAMA_SHORT);
			ProtoResult error;
			List<Mitama> ms = Materials(p, b.Uid, q.m_material_uid, out error);
			if (ms == null) return Fail(error);
			int haku = Master.CollaboHaku(b, ms.Count);
			if (p.Haku < haku) return Fail(ProtoResult.PRORES_HAKU_SHORT);

			S_RECV_COLLABO_DATA r = new S_RECV_COLLABO_DATA { m_base_uid = b.Uid };
			r.m_before_haku = p.Haku;
			r.m_before_level = b.Level; r.m_before_experience = b.Experience; r.m_before_awake_count = b.AwakeCount;
			r.m_before_stamina = b.Stamina; r.m_before_attack = b.Attack;
			r.m_before_stamina_plus = b.StaminaPlus; r.m_before_attack_plus = b.AttackPlus; r.m_before_cost_minus = b.CostMinus;

			int roll = Roll(1, 100);
			r.m_success_type = (byte)(roll <= 5 ? SuccessType.SCT_SUPER : roll <= 20 ? SuccessType.SCT_BIG : SuccessType.SCT_NORMAL);
			uint exp = Master.CollaboExperience(b, ms);
			exp = r.m_success_type == (byte)SuccessType.SCT_SUPER ? exp * 2 : r.m_success_type == (byte)SuccessType.SCT_BIG ? exp * 3 / 2 : exp;
			p.Haku -= (uint)haku;
			b.Experience = Math.Min(b.Experience + exp, Master.MitamaExpCap(b.Id));
			b.Level = Master.MitamaLevelFor(b.Id, b.Experience);
			foreach (Mitama m in ms) {
				b.StaminaPlus = (byte)Math.Min(LimitDefs.MITAMA_PLUS_MAX, b.StaminaPlus + m.StaminaPlus);
				b.AttackPlus = (byte)Math.Min(LimitDefs.MITAMA_PLUS_MAX, b.AttackPlus + m.AttackPlus);
				b.CostMinus = (byte)Math.Min(Math.Max(0, Master.Cost(b.Id) - 1), b.CostMinus + m.CostMinus);
				int rate = Master.AwakeRate(b.Id, m.Id);
				if (rate > 0 && Roll(1, 100) <= rate && b.AwakeCount < 8) b.AwakeCount++;
			}
			b.CollaboCount++;
			b.New = false;
			Master.SetStats(b);
			UseUp(p, ms);
			if (q.m_inc_tutorial_counter != 0 && p.TutorialCounter < 255) p.TutorialCounter++;

			r.m_after_haku = p.Haku;
			r.m_after_level = b.Level; r.m_after_experience = b.Experience; r.m_after_awake_count = b.AwakeCount;
			r.m_after_stamina = b.Stamina; r.m_after_attack = b.Attack;
			r.m_after_stamina_plus = b.StaminaPlus; r.m_after_attack_plus = b.AttackPlus; r.m_after_cost_minus = b.CostMinus;
			r.m_collabo_count = b.CollaboCount;
			r.m_material_uid = Slots(q.m_material_uid);
			r.m_tutorial_counter = p.TutorialCounter;
			return r;
		}

		/// <summary>The five material slots as the request gave them (0 = empty).</summary>
		static ushort[] Slots(ushort[] uids)
		{
			ushort[] s = new ushort[5];
			for (int i = 0; i < 5 && uids != null && i < uids.Length; i++) s[i] = uids[i];
			return s;
		}

		/// <summary>
		/// Evolution: a base at its level cap with the materials its row names (T_MITAMA columns 27..31) becomes its evolution
		/// (column 32) at level 1, keeping awake and plus values; the haku the game shows is paid.
		/// </summary>
		[Handles(Proto.PROTO_EVOLUTION)]
		JSONPack Evolution(Context c, S_SEND_EVOLUTION_DATA q)
		{
			Player p = c.Player;
			Mitama b = p.FindMitama(q.m_base_uid);
			if (b == null) return Fail(ProtoResult.PRORES_MITAMA_SHORT);
			int next = Master.EvolutionTo(b.Id);
			if (next == 0 || !Master.MitamaExists(next)) return Fail(ProtoResult.PRORES_INVALID_DATA);
			if (b.Level < Master.LevelMax(b.Id)) return Fail(ProtoResult.PRORES_NO_LEVEL_MAX);
			ProtoResult error;
			List<Mitama> ms = Materials(p, b.Uid, q.m_material_uid, out error);
			if (ms == null) return Fail(error);
			List<int> need = Master.EvolutionMaterials(b.Id);
			List<int> have = ms.Select(m => (int)m.Id).ToList();
			foreach (int id in need) if (!have.Remove(id)) return Fail(ProtoResult.PRORES_MITAMA_SHORT);
			if (have.Count > 0) return Fail(ProtoResult.PRORES_INVALID_DATA);
			int haku = Master.EvolutionHaku(b.Id);
			if (p.Haku < haku) return Fail(ProtoResult.PRORES_HAKU_SHORT);

			S_RECV_EVOLUTION_DATA r = new S_RECV_EVOLUTION_DATA { m_base_uid = b.Uid };
			r.m_before_haku = p.Haku; r.m_before_mitama_id = b.Id; r.m_before_level = b.Level;
			r.m_before_experience = b.Experience; r.m_before_stamina = b.Stamina; r.m_before_attack = b.Attack;
			p.Haku -= (uint)haku;
			b.Id = (ushort)next;
			b.Level = 0;
			b.Experience = 0;
			b.New = true;
			Master.SetStats(b);
			p.Collection.Add(b.Id);
			UseUp(p, ms);
			r.m_after_haku = p.Haku; r.m_after_mitama_id = b.Id; r.m_after_level = b.Level;
			r.m_after_experience = b.Experience; r.m_after_stamina = b.Stamina; r.m_after_attack = b.Attack;
			r.m_awake_count = b.AwakeCount; r.m_stamina_plus = b.StaminaPlus; r.m_attack_plus = b.AttackPlus; r.m_cost_minus = b.CostMinus;
			r.m_material_uid = Slots(q.m_material_uid);
			return r;
		}

		/// <summary>Selling: each mitama pays the price the game shows (VMitama.CalcPrice); none in a deck or locked.</summary>
		[Handles(Proto.PROTO_SALE_MITAMA)]
		JSONPack SaleMitama(Context c, S_SEND_SALE_MITAMA_DATA q)
		{
			Player p = c.Player;
			if (q.m_mitama_uid == null || q.m_mitama_num == 0 || q.m_mitama_num > 10 || q.m_mitama_uid.Length < q.m_mitama_num) return Fail(ProtoResult.PRORES_INVALID_DATA);
			ushort[] uids = q.m_mitama_uid.Take(q.m_mitama_num).ToArray();
			if (uids.Distinct().Count() != uids.Length) return Fail(ProtoResult.PRORES_INVALID_DATA);
			List<Mitama> ms = uids.Select(p.FindMitama).ToList();
			if (ms.Any(m => m == null)) return Fail(ProtoResult.PRORES_MITAMA_SHORT);
			if (ms.Any(m => p.InDeck(m.Uid))) return Fail(ProtoResult.PRORES_PROTECTED);
			if (ms.Any(m => m.Favorite)) return Fail(ProtoResult.PRORES_FAVORITE);
			p.Haku += (uint)ms.Sum(m => Master.Price(m));
			UseUp(p, ms);
			return new S_RECV_SALE_MITAMA_DATA { m_haku = p.Haku, m_mitama_num = (ushort)uids.Length, m_mitama_uid = uids };
		}

		/// <summary>
		/// The collection (every mitama id ever owned) and the collection bonuses it earns now (T_COLLECTIONS_BONUS: a count
		/// reached gives its present once).
		/// </summary>
		[Handles(Proto.PROTO_MITAMA_GET)]
		JSONPack MitamaGet(Context c, S_SEND_MITAMA_GET_DATA q)
		{
			Player p = c.Player;
			List<ushort> earned = new List<ushort>();
			foreach (string[] row in Master.T("T_COLLECTIONS_BONUS").Rows) {
				ushort id = (ushort)Table.Num(row, 0);
				if (p.CollectionBonuses.Contains(id) || p.Collection.Count < Table.Num(row, 1)) continue;
				p.CollectionBonuses.Add(id);
				earned.Add(id);
				Grant(p, (int)Table.Num(row, 2), (int)Table.Num(row, 3), (uint)Table.Num(row, 4), ReasonType.RT_COLLECTIONS_BONUS, (int)Table.Num(row, 1), c.Now);
			}
			return new S_RECV_MITAMA_GET_DATA {
				m_presents_num = (ushort)p.Presents.Count,
				m_mitama_num = (ushort)p.Collection.Count, m_mitama_id = p.Collection.ToArray(),
				m_collections_bonus_num = (ushort)earned.Count, m_collections_bonus_id = earned.ToArray()
			};
		}

		/// <summary>A bigger box: each Hougyoku spent adds MITAMA_SYOJIJYOUGEN_HOUGYOKU places, up to MITAMA_SYOJIJYOUGEN_GENKAI.</summary>
		[Handles(Proto.PROTO_MITAMA_LIMIT)]
		JSONPack MitamaLimit(Context c, S_SEND_MITAMA_LIMIT_DATA q)
		{
			Player p = c.Player;
			if (q.m_hougyoku == 0 || q.m_command_uid != p.CommandUid) return Fail(ProtoResult.PRORES_INVALID_DATA);
			long limit = p.MitamaLimit + (long)q.m_hougyoku * Master.Param("MITAMA_SYOJIJYOUGEN_HOUGYOKU");
			if (limit > Master.Param("MITAMA_SYOJIJYOUGEN_GENKAI")) return Fail(ProtoResult.PRORES_MITAMA_LIMIT_OVER);
			if (!p.SpendHougyoku(q.m_hougyoku)) return Fail(ProtoResult.PRORES_HOUGYOKU_SHORT);
			TakeCommand(p, q.m_command_uid);
			p.MitamaLimit = (ushort)limit;
			return new S_RECV_MITAMA_LIMIT_DATA { m_hougyoku = p.Hougyoku, m_mitama_limit = p.MitamaLimit, m_command_uid = p.CommandUid };
		}
	}
}

/*
 * Represents one drawn mitama: its id and obtained flag are copied from one index of a received
 * lot packet, and the matching fixed data is fetched from DataManager by that id. The five
 * constructors do the same work for five packet types. Every getter, including those for the
 * copied id and flag, first checks that the fixed data was found and otherwise returns a default.
 * Stat and evolution getters read the fixed data directly, and CalcNextExperience reads
 * DataManager's level table.
 */
using UnityEngine;

///============================================================================
/// <summary>
/// 召喚クラス
/// <summary>
///============================================================================
public class VLot
{
		/// <summary>
		/// Keeps 0 when the packet is null, the same value a getter returns when fixed data is
		/// missing.
		/// </summary>
		private ushort		m_mitama_id;			// 御霊ID
		private bool		m_mitama_get_f;		// 取得フラグ

		// 固定データ
		private FMitamaData m_fix;		// データ

		///============================================================================
		///	<summary>
		///	コンストラクタ
		///	</summary>
		///============================================================================
		// 無料召喚
		public VLot(S_RECV_FREE_LOT_DATA _param, int _id)
		{
				// With a null packet nothing is set and m_fix stays null, so every getter returns
				// its default.
				if(_param != null){
						// _id indexes the packet arrays directly and must be below their length or
						// this throws; the byte flag becomes true for any value above 0.
						m_mitama_id		= _param.m_lot_mitama_id[_id];             // 御霊ID
						m_mitama_get_f	= (_param.m_mitama_get_f[_id] > 0 ? true : false);	// 取得フラグ

						// IsValidData tests only this field, so if the lookup gives null the
						// instance behaves as empty.
						m_fix = DataManager.GetMitama(m_mitama_id);		// 固定データ
				}
		}

		// 魂カリビユーム
		public VLot(S_RECV_CHARGE_LOT_DATA _param, int _id)
		{
				// Same steps as the free-lot constructor, for a different packet type.
				if(_param != null){
						m_mitama_id		= _param.m_lot_mitama_id[_id];             // 御霊ID
						m_mitama_get_f	= (_param.m_mitama_get_f[_id] > 0 ? true : false);	// 取得フラグ

						m_fix = DataManager.GetMitama(m_mitama_id);		// 固定データ
				}
		}

		// 合同召喚
		public VLot(S_RECV_UNITE_LOT_DATA _param, int _id)
		{
				if(_param != null){
						m_mitama_id		= _param.m_lot_mitama_id[_id];             // 御霊ID
						m_mitama_get_f	= (_param.m_mitama_get_f[_id] > 0 ? true : false);	// 取得フラグ

						m_fix = DataManager.GetMitama(m_mitama_id);		// 固定データ
				}
		}

		// イベントガチャ
		public VLot(S_RECV_EVENT_LOT_DATA _param, int _id)
		{
				if(_param != null){
						m_mitama_id		= _param.m_lot_mitama_id[_id];             // 御霊ID
						m_mitama_get_f	= (_param.m_mitama_get_f[_id] > 0 ? true : false);	// 取得フラグ

						m_fix = DataManager.GetMitama(m_mitama_id);		// 固定データ
				}
		}

		// カリビチケット
		public VLot(S_RECV_TICKET_LOT_DATA _param, int _id)
		{
				if(_param != null){
						m_mitama_id		= _param.m_lot_mitama_id[_id];						// 御霊ID
						m_mitama_get_f	= (_param.m_mitama_get_f[_id] > 0 ? true : false);	// 取得フラグ

						m_fix = DataManager.GetMitama(m_mitama_id);		// 固定データ
				}
		}

		//-----------------------------------
		// 読み取り専用プロパティ
		//-----------------------------------
		// 情報取得
		// 動的データ
		public ushort GetMitamaID(){ if(IsValidData()) return m_mitama_id; return 0; }				// 御霊ID
		/// <summary>
		/// Gated on m_fix like the fixed-data getters, so a stored id whose fixed data was not
		/// found still reads as 0 and false.
		/// </summary>
		public bool GetMitamaGetF(){ if(IsValidData()) return m_mitama_get_f; return false; }		// 取得フラグ

		// 固定データ
		public string GetName(){ if(IsValidData()) return m_fix.Name; return string.Empty; }					// 御霊名
		public string GetRubi(){ if(IsValidData()) return m_fix.Rubi; return string.Empty; }					// ルビ
		public string GetTitle(){ if(IsValidData()) return m_fix.Title; return string.Empty; }					// 称号
		public ushort GetCharaID(){ if(IsValidData()) return m_fix.CharaID; return 0; }						// キャラID
		public ushort GetStillID(){ if(IsValidData()) return m_fix.StillID; return 0; }						// 立ち絵ID
		public Attribute GetAttribute(){ if(IsValidData()) return m_fix.Attribute; return Attribute.ATT_START; }			// 属性
		public Rarity GetRarity(){ if(IsValidData()) return m_fix.Rarity; return Rarity.RARITY_START; }					// 希少度
		public byte GetCost(){ if(IsValidData()) return m_fix.Cost; return 0; }								// 御霊コスト
		public byte GetLevelMax(){ if(IsValidData()) return m_fix.LevelMax; return 0; }						// 最大レベル
		public MitamaType GetMitamaType(){ if(IsValidData()) return m_fix.MitamaType; return MitamaType.MT_START; }		// 御霊タイプ
		public Division GetDivision(){ if(IsValidData()) return m_fix.Division; return Division.DIV_START; }				// 兵種
		public BattleStyle GetBattleStyle(){ if(IsValidData()) return m_fix.BattleStyle; return BattleStyle.BS_START; }	// 戦闘スタイル

		// 体力
		public GrowthType GetStaminaGrowthType(){ if(IsValidData()) return m_fix.StaminaGrowthType; return GrowthType.GT_START; }		// 成長タイプ
		public uint GetStaminaMinLevel(){ if(IsValidData()) return m_fix.StaminaMinLevel; return 0; }	// 最小レベルの値
		public uint GetStaminaMaxLevel(){ if(IsValidData()) return m_fix.StaminaMaxLevel; return 0; }	// 最大レベルの値
		/// <summary>
		/// Returns the minimum-level stamina, the same value as GetStaminaMinLevel.
		/// </summary>
		public uint GetStamina(){ if(IsValidData()) return m_fix.StaminaMinLevel; return 0; }									// 値

		// 攻撃力
		public GrowthType GetAttackGrowthType(){ if(IsValidData()) return m_fix.AttackGrowthType; return GrowthType.GT_START; }		// 成長タイプ
		public uint GetAttackMinLevel(){ if(IsValidData()) return m_fix.AttackMinLevel; return 0; }		// 最小レベルの値
		public uint GetAttackMaxLevel(){ if(IsValidData()) return m_fix.AttackMaxLevel; return 0; }		// 最大レベルの値
		/// <summary>
		/// Returns the minimum-level attack, the same value as GetAttackMinLevel.
		/// </summary>
		public uint GetAttack(){ if(IsValidData()) return m_fix.AttackMinLevel; return 0; }											// 値

		// 移動速度
		public ushort GetSpeed(){ if(IsValidData()) return m_fix.Speed; return 0; }

		// リーダースキルID
		public ushort GetLeaderSkillID(){ if(IsValidData()) return m_fix.LeaderSkillID; return 0; }

		// スキルID
		public ushort GetSkill(){ if(IsValidData()) return m_fix.SkillID; return 0; }

		// 進化情報
		public byte GetEvolutionRank(){ if(IsValidData()) return m_fix.EvolutionRank; return 0; }
		public byte GetEvolutionMax(){ if(IsValidData()) return m_fix.EvolutionMax; return 0; }
		public BaseExperienceType GetBaseExperienceType(){ if(IsValidData()) return m_fix.BaseExperienceType; return BaseExperienceType.BET_START; }
		public BasePriceType GetBasePriceType(){ if(IsValidData()) return m_fix.BasePriceType; return BasePriceType.BPT_START; }
		/// <summary>
		/// _index is passed to the fixed data unchecked.
		/// </summary>
		public ushort GetEvolutionMaterialID(int _index){ if(IsValidData()) return m_fix.EvolutionMaterialID(_index); return 0; }
		public ushort GetEvolutionMitamaID(){ if(IsValidData()) return m_fix.EvolutionMitamaID; return 0; }
		public EvolutionHakuType GetEvolutionHakuType(){ if(IsValidData()) return m_fix.EvolutionHakuType; return EvolutionHakuType.EHT_START; }

		//=============================================
		// 御霊の次の経験値を計算
		//=============================================
		public uint CalcNextExperience()
		{
				if(IsValidData()){
						// Always reads the level 1 entry, so the result is the same for every
						// mitama that has fixed data; without fixed data it is 0.
						uint exp = DataManager.GetLevelMitama(1).Experience;
						return exp;
				}

				return 0;
		}

		//=============================================
		// データ妥当性
		//=============================================
		bool IsValidData()
		{
				// ヌルポ防止
				if(m_fix == null){ return false; }

				return true;
		}
}

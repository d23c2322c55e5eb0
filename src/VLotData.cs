/*
 * Holds the results of the latest summon draw as a list of VLot entries, plus the state around the
 * summon screen: presents and additional-summon flags, ticket ids, ticket and coupon counts and
 * two banner URLs. Each SetData overload refreshes only its own subset: the draw packets replace
 * the list and the presents flag, ticket-draw data also updates the counts, banner data sets the
 * URL, addition flag and ticket ids, and ticket-banner data sets its URL and the counts. Per-entry
 * getters check the index and forward to VLot, which applies its own default when fixed data is
 * missing, so a default can come from either layer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

///============================================================================
/// <summary>
/// 召喚データクラス
/// <summary>
///============================================================================
public class VLotData : VarBase
{
		// データ
		private List<VLot> m_arData;

		/// <summary>
		/// Written by every draw overload; the free-draw overload forces false instead of reading
		/// the packet.
		/// </summary>
		private bool m_presents_f;					// 贈り物フラグ
		/// <summary>
		/// Set only from banner data and kept across later draws.
		/// </summary>
		private bool m_lot_addition_f;				// 追加召喚フラグ
		/// <summary>
		/// Capacity of m_ticket_id; the banner overload copies at most this many ids.
		/// </summary>
		public const int LOT_TICKET_NUM = 4;
		/// <summary>
		/// Stored exactly as received, so TicketNum may exceed LOT_TICKET_NUM while only four ids
		/// are kept.
		/// </summary>
		private ushort m_ticket_num;				// カリビチケットの数
		private ushort[] m_ticket_id = new ushort[LOT_TICKET_NUM];	// カリビチケットID
		/// <summary>
		/// Both counts are overwritten by ticket-draw data and by ticket-banner data, so whichever
		/// packet arrived last wins.
		/// </summary>
		private ushort m_ticket_count;				// カリビチケットの所持数
		private ushort m_coupon_count;				// カリビクーポンの所持数
		/// <summary>
		/// Stays empty until banner data arrives; each banner packet replaces it with whatever the
		/// packet holds.
		/// </summary>
		private string m_banner_url = string.Empty;			// バナーURL
		private string m_ticket_banner_url = string.Empty;	// カリビチケット用バナーURL

		//=============================================
		// コンストラクタ
		//=============================================
		public VLotData()
		{
				// データ初期化
				m_arData = new List<VLot>();
		}

		//-----------------------------------
		// 読み取り専用プロパティ
		//-----------------------------------
		// データ数
		public int NUM{ get{ return m_arData.Count; } }
		public string BannerURL{ get{ return m_banner_url; } }
		public bool PresentF{ get{ return m_presents_f; } }					// 贈り物フラグ
		public bool LotAdditionF{ get{ return m_lot_addition_f; } }				// 追加召喚フラグ
		/// <summary>
		/// Raw received count; GetTicketID is the getter that limits reads to the filled slots.
		/// </summary>
		public ushort TicketNum{ get{ return m_ticket_num; } }				// カリビチケットの数
		public string TicketBannerURL{ get{ return m_ticket_banner_url; } }	// カリビチケット用バナーURL
		public ushort TicketCount{ get{ return m_ticket_count; } }				// カリビチケットの所持数
		public ushort CouponCount{ get{ return m_coupon_count; } }				// カリビクーポンの所持数

		// 情報取得
		public VLot GetData(int _id){ if(IsValidData(_id)) return m_arData[_id]; return null; }					// データ
		/// <summary>
		/// Index-checked forwarders: an _id outside 0..NUM-1 gives 0, false or null instead of
		/// throwing.
		/// </summary>
		public ushort GetMitamaID(int _id){ if(IsValidData(_id)) return m_arData[_id].GetMitamaID(); return 0; }				// 御霊ID
		public bool GetMitamaGetF(int _id){ if(IsValidData(_id)) return m_arData[_id].GetMitamaGetF(); return false; }			// 取得フラグ
		/// <summary>
		/// Bounded by m_ticket_num and by the array length.
		/// </summary>
		public ushort GetTicketID(int _index){ if(IsValidTicket(_index)) return m_ticket_id[_index]; return 0; }				// カリビチケットID

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// 無料召喚
		///========================================================================
		public void SetData(S_RECV_FREE_LOT_DATA _param)
		{
				// A null packet leaves the list and the flags untouched.
				if(_param != null){
						// 設定
						m_arData.Clear();
						// The list is rebuilt from scratch, one VLot per index below
						// m_lot_mitama_num; a count of 0 leaves it empty while the presents flag
						// is still reset.
						for(int i = 0; i < _param.m_lot_mitama_num; ++i){ m_arData.Add(new VLot(_param, i)); }

						// 無料召喚では常にfalse
						m_presents_f = false;
				}
		}

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// 魂カリビユーム召喚
		///========================================================================
		public void SetData(S_RECV_CHARGE_LOT_DATA _param)
		{
				if(_param != null){
						// 設定
						m_arData.Clear();
						// Same rebuild as the free draw, but the presents flag comes from the
						// packet, true for any byte above 0.
						for(int i = 0; i < _param.m_lot_mitama_num; ++i){ m_arData.Add(new VLot(_param, i)); }

						// 贈り物フラグ設定
						m_presents_f = (_param.m_presents_f > 0 ? true : false);
				}
		}

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// 合同召喚
		///========================================================================
		public void SetData(S_RECV_UNITE_LOT_DATA _param)
		{
				if(_param != null){
						// 設定
						m_arData.Clear();
						for(int i = 0; i < _param.m_lot_mitama_num; ++i){ m_arData.Add(new VLot(_param, i)); }

						// 贈り物フラグ設定
						m_presents_f = (_param.m_presents_f > 0 ? true : false);
				}
		}

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// イベント召喚
		///========================================================================
		public void SetData(S_RECV_EVENT_LOT_DATA _param)
		{
				if(_param != null){
						// 設定
						m_arData.Clear();
						for(int i = 0; i < _param.m_lot_mitama_num; ++i){ m_arData.Add(new VLot(_param, i)); }

						// 贈り物フラグ設定
						m_presents_f = (_param.m_presents_f > 0 ? true : false);
				}
		}

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// 召喚関連URL取得
		///========================================================================
		public void SetData(S_RECV_BANNER_URL_DATA _param)
		{
				// Leaves the drawn list and the counts untouched.
				if(_param != null){
						// 基本データ設定
						m_banner_url = _param.m_banner_url;
						m_lot_addition_f = (_param.m_lot_addition_f > 0 ? true : false);

						// 召喚チケット設定
						m_ticket_num = _param.m_ticket_num;
						// Every slot is cleared first so ids from an earlier banner packet cannot
						// survive: with m_ticket_num 2 and received ids 5 and 7 the array becomes
						// 5, 7, 0, 0; with m_ticket_num 6 only the first four received ids are
						// kept.
						for (int i = 0; i < LOT_TICKET_NUM; ++i)
						{
								m_ticket_id[i] = 0;
								// The packet's id array must hold at least min(m_ticket_num, 4)
								// entries.
								if (i < _param.m_ticket_num)	{ m_ticket_id[i] = _param.m_ticket_id[i]; }
						}
				}
		}

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// カリビチケット召喚
		///========================================================================
		public void SetData(S_RECV_TICKET_LOT_DATA _param)
		{
				if(_param != null){
						// 設定
						m_arData.Clear();
						// Rebuilt the same way as the other draws; this is the only draw overload
						// that also updates the held counts.
						for(int i = 0; i < _param.m_lot_mitama_num; ++i){ m_arData.Add(new VLot(_param, i)); }

						// 贈り物フラグ設定
						m_presents_f = (_param.m_presents_f > 0 ? true : false);

						// 各種所持数
						m_ticket_count = _param.m_ticket_count;
						m_coupon_count = _param.m_coupon_count;
				}
		}

		///========================================================================
		///	<summary>
		///	データ設定
		///	</summary>
		// カリビチケット用バナーURL取得
		///========================================================================
		public void SetData(S_RECV_TICKET_BANNER_URL_DATA _param)
		{
				// Unlike ticket-draw data, this keeps the drawn list and the presents flag.
				if(_param != null){
						// バナーURL設定
						m_ticket_banner_url = _param.m_ticket_banner_url;

						// 各種所持数
						m_ticket_count = _param.m_ticket_count;
						m_coupon_count = _param.m_coupon_count;
				}
		}

		//-----------------------------------
		// 情報取得
		//-----------------------------------
		// 固定データ
		public string GetName(int _id){ if(IsValidData(_id)) return m_arData[_id].GetName(); return string.Empty; }					// 御霊名
		public string GetRubi(int _id){ if(IsValidData(_id)) return m_arData[_id].GetRubi(); return string.Empty; }					// ルビ
		public string GetTitle(int _id){ if(IsValidData(_id)) return m_arData[_id].GetTitle(); return string.Empty; }					// 称号
		public ushort GetCharaID(int _id){ if(IsValidData(_id)) return m_arData[_id].GetCharaID(); return 0; }						// キャラID
		public ushort GetStillID(int _id){ if(IsValidData(_id)) return m_arData[_id].GetStillID(); return 0; }						// 立ち絵ID
		public Attribute GetAttribute(int _id){ if(IsValidData(_id)) return m_arData[_id].GetAttribute(); return Attribute.ATT_START; }			// 属性
		public Rarity GetRarity(int _id){ if(IsValidData(_id)) return m_arData[_id].GetRarity(); return Rarity.RARITY_START; }					// 希少度
		public byte GetCost(int _id){ if(IsValidData(_id)) return m_arData[_id].GetCost(); return 0; }								// 御霊コスト
		public byte GetLevelMax(int _id){ if(IsValidData(_id)) return m_arData[_id].GetLevelMax(); return 0; }						// 最大レベル
		public MitamaType GetMitamaType(int _id){ if(IsValidData(_id)) return m_arData[_id].GetMitamaType(); return MitamaType.MT_START; }		// 御霊タイプ
		public Division GetDivision(int _id){ if(IsValidData(_id)) return m_arData[_id].GetDivision(); return Division.DIV_START; }				// 兵種
		public BattleStyle GetBattleStyle(int _id){ if(IsValidData(_id)) return m_arData[_id].GetBattleStyle(); return BattleStyle.BS_START; }	// 戦闘スタイル

		// 体力
		public GrowthType GetStaminaGrowthType(int _id){ if(IsValidData(_id)) return m_arData[_id].GetStaminaGrowthType(); return GrowthType.GT_START; }		// 成長タイプ
		public uint GetStaminaMinLevel(int _id){ if(IsValidData(_id)) return m_arData[_id].GetStaminaMinLevel(); return 0; }	// 最小レベルの値
		public uint GetStaminaMaxLevel(int _id){ if(IsValidData(_id)) return m_arData[_id].GetStaminaMaxLevel(); return 0; }	// 最大レベルの値
		/// <summary>
		/// Forwards VLot.GetStamina, which is the minimum-level value.
		/// </summary>
		public uint GetStamina(int _id){ if(IsValidData(_id)) return m_arData[_id].GetStamina(); return 0; }									// 値

		// 攻撃力
		public GrowthType GetAttackGrowthType(int _id){ if(IsValidData(_id)) return m_arData[_id].GetAttackGrowthType(); return GrowthType.GT_START; }		// 成長タイプ
		public uint GetAttackMinLevel(int _id){ if(IsValidData(_id)) return m_arData[_id].GetAttackMinLevel(); return 0; }		// 最小レベルの値
		public uint GetAttackMaxLevel(int _id){ if(IsValidData(_id)) return m_arData[_id].GetAttackMaxLevel(); return 0; }		// 最大レベルの値
		public uint GetAttack(int _id){ if(IsValidData(_id)) return m_arData[_id].GetAttack(); return 0; }											// 値

		// 移動速度
		public ushort GetSpeed(int _id){ if(IsValidData(_id)) return m_arData[_id].GetSpeed(); return 0; }

		// リーダースキルID
		public ushort GetLeaderSkillID(int _id){ if(IsValidData(_id)) return m_arData[_id].GetLeaderSkillID(); return 0; }

		// スキルID
		public ushort GetSkill(int _id){ if(IsValidData(_id)) return m_arData[_id].GetSkill(); return 0; }

		// 進化情報
		public byte GetEvolutionRank(int _id){ if(IsValidData(_id)) return m_arData[_id].GetEvolutionRank(); return 0; }
		public byte GetEvolutionMax(int _id){ if(IsValidData(_id)) return m_arData[_id].GetEvolutionMax(); return 0; }
		public BaseExperienceType GetBaseExperienceType(int _id){ if(IsValidData(_id)) return m_arData[_id].GetBaseExperienceType(); return BaseExperienceType.BET_START; }
		public BasePriceType GetBasePriceType(int _id){ if(IsValidData(_id)) return m_arData[_id].GetBasePriceType(); return BasePriceType.BPT_START; }
		/// <summary>
		/// _index reaches the fixed data unchecked; only _id is tested here.
		/// </summary>
		public ushort GetEvolutionMaterialID(int _id, int _index){ if(IsValidData(_id)) return m_arData[_id].GetEvolutionMaterialID(_index); return 0; }
		public ushort GetEvolutionMitamaID(int _id){ if(IsValidData(_id)) return m_arData[_id].GetEvolutionMitamaID(); return 0; }
		public EvolutionHakuType GetEvolutionHakuType(int _id){ if(IsValidData(_id)) return m_arData[_id].GetEvolutionHakuType(); return EvolutionHakuType.EHT_START; }

		//=============================================
		// 御霊の次の経験値を計算
		//=============================================
		public uint CalcNextExperience(int _id){ if(IsValidData(_id)) return m_arData[_id].CalcNextExperience(); return 0; }

		//=============================================
		// 妥当な番号か
		//=============================================
		bool IsValidData(int _id)
		{
				// Valid indexes run from 0 to NUM-1; with an empty list every index fails.
				if(_id < 0 || NUM <= _id){ return false; }
				return true;
		}

		/// <summary>
		/// Limited by m_ticket_num and by the array length, even if the count exceeds four.
		/// </summary>
		bool IsValidTicket(int _index)
		{
			// With m_ticket_num 3 the valid indexes are 0 to 2; with 6 they are 0 to 3, the slots
			// the banner overload filled.
			if (_index < 0 || m_ticket_num <= _index || LOT_TICKET_NUM <= _index) { return false; }
			return true;
		}

}

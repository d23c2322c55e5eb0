/*
 * Wraps one owned Mitama card, pairing the per-card values sent by the server (m_mitama_ex) with
 * the fixed master record for its ID (m_fix). Each constructor copies entry _id from a different
 * server response whose fields are parallel arrays, then fetches the master record from
 * DataManager. Later server results overwrite the per-card values through the SetData overloads;
 * only the evolution overload also swaps the master record. Most getters are gated on IsValidData
 * and return a default when no master record is set. The calculation methods combine both parts
 * with DataManager level tables and AdjustParam tuning values.
 */
using System;
using UnityEngine;

public class VMitama
{
	// ----------------------------------------
	// 変数
	// ----------------------------------------

	// 固有データ
	private S_MITAMA_EX_DATA m_mitama_ex;
	/// <summary>
	/// Goes through GetUID, so it yields 0 while m_fix is unset, like the MitamaID and MitamaLevel
	/// properties below.
	/// </summary>
	public ushort MitamaUniqID { get { return GetUID(); } }

	// 固定データ
	private FMitamaData m_fix;
	///< ミタマID
	public ushort MitamaID { get { return GetMitamaID(); } }
	///< ミタマレベル
	public byte MitamaLevel { get { return GetLevel(); } }

	// ----------------------------------------
	// コンストラクタ
	// ----------------------------------------

	// カード生成・カードボックス操作
	public VMitama(S_RECV_CREATE_PLAYER_DATA _param, int _id)
	{
		// On a null response neither field is assigned, so IsValidData returns false and the
		// guarded getters fall back to their defaults.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			// Every response field is an array indexed by the same _id, so _id must be within the
			// bounds of all fourteen arrays read here or an IndexOutOfRangeException is thrown.
			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			// Flags arrive as numbers and any value above zero counts as set; 0 and negatives both
			// give false.
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			// The response gives seconds before now, turned here into a fixed local time; 3600
			// stores the moment one hour before this constructor ran, so GetTime does not drift
			// afterwards.
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			// Must follow the m_mitama_id assignment, since the lookup is keyed on it.
			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// ゲームスタート
	public VMitama(S_RECV_PLAYER_DATA _param, int _id)
	{
		// Same copy and lookup as the card-creation constructor, reading the game-start response.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// フリーロト
	public VMitama(S_RECV_FREE_LOT_DATA _param, int _id)
	{
		// Same copy and lookup, reading the free-lot response.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// チャージロト
	public VMitama(S_RECV_CHARGE_LOT_DATA _param, int _id)
	{
		// Same copy and lookup, reading the charge-lot response.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];
			
			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// プレゼント受け取り
	public VMitama(S_RECV_PRESENTS_RECEIVE_DATA _param, int _id)
	{
		// Same copy and lookup, reading a single-present response.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// プレゼント受け取り(概要用)
	public VMitama(S_RECV_PRESENTS_RECEIVE_ALL_DATA _param, int _id)
	{
		// Same copy and lookup, reading the all-presents response.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// 戦闘終了
	public VMitama(S_RECV_END_BATTLE_DATA _param, int _id)
	{
		// Same copy and lookup, reading the battle-end response; SetData with this type later
		// updates only four fields of an existing card.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// 修行終了
	public VMitama(S_RECV_END_TRAINING_DATA _param, int _id)
	{
		// Same copy and lookup, reading the training-end response.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// ミタマ情報覚醒・分離・進化・ポイント追加
	public VMitama(S_RECV_DB_MITAMA_PARTS_DATA _param, int _id)
	{
		// Same copy and lookup, reading the parts response used for awakening, separation,
		// evolution and point addition.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// ミタマ情報取得(カード概要用)
	public VMitama(S_RECV_DB_MITAMA_ALL_DATA _param, int _id)
	{
		// Same copy and lookup, reading the card-overview response.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// ミタマ情報実装(カード取得用)
	public VMitama(S_RECV_DB_MITAMA_GET_DATA _param, int _id)
	{
		// Same copy and lookup, reading the card-get response.
		if (_param != null)
		{
			m_mitama_ex = new S_MITAMA_EX_DATA();

			m_mitama_ex.m_unique_id = _param.m_unique_id[_id];
			m_mitama_ex.m_experience = _param.m_experience[_id];
			m_mitama_ex.m_collabo_count = _param.m_collabo_count[_id];
			m_mitama_ex.m_favorite_f = _param.m_favorite_f[_id] > 0 ? true : false;
			m_mitama_ex.m_new_f = _param.m_new_f[_id] > 0 ? true : false;
			m_mitama_ex.m_time = DateTime.Now.AddSeconds(-_param.m_time[_id]);
			m_mitama_ex.m_mitama_id = _param.m_mitama_id[_id];
			m_mitama_ex.m_level = _param.m_level[_id];
			m_mitama_ex.m_awake_count = _param.m_awake_count[_id];
			m_mitama_ex.m_stamina = _param.m_stamina[_id];
			m_mitama_ex.m_attack = _param.m_attack[_id];
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus[_id];
			m_mitama_ex.m_attack_plus = _param.m_attack_plus[_id];
			m_mitama_ex.m_cost_minus = _param.m_cost_minus[_id];

			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// ----------------------------------------
	// 関数
	// ----------------------------------------

	// ユニークID
	public ushort GetUID()
	{
		// Per-card getters follow this pattern: the value from m_mitama_ex when m_fix is set,
		// otherwise 0 or false.
		if (IsValidData())
			return m_mitama_ex.m_unique_id;

		return 0;
	}

	// 経験値ベース
	public uint GetExperienceBase()
	{
		if (IsValidData())
			return m_mitama_ex.m_experience;

		return 0;
	}

	// 合体回数
	public ushort GetCollaboCount()
	{
		if (IsValidData())
			return m_mitama_ex.m_collabo_count;

		return 0;
	}

	// 覚醒回数
	public byte GetAwakeCount()
	{
		if (IsValidData()) return m_mitama_ex.m_awake_count;
		return 0;
	}

	// 体力ベース
	public uint GetStaminaBase()
	{
		if (IsValidData()) return m_mitama_ex.m_stamina;
		return 0;
	}

	// 攻撃力ベース
	public uint GetAttackBase()
	{
		if (IsValidData()) return m_mitama_ex.m_attack;
		return 0;
	}

	// ミタマID
	public ushort GetMitamaID()
	{
		if (IsValidData()) return m_mitama_ex.m_mitama_id;
		return 0;
	}

	// レベル
	public byte GetLevel()
	{
		if (IsValidData()) return m_mitama_ex.m_level;
		return 0;
	}

	// 覚醒分増加プラス値
	public byte GetStaminaPlus()
	{
		if (IsValidData()) return m_mitama_ex.m_stamina_plus;
		return 0;
	}

	// 覚醒分増加プラス値
	public byte GetAttackPlus()
	{
		if (IsValidData()) return m_mitama_ex.m_attack_plus;
		return 0;
	}

	// コストマイナス値
	public byte GetCostMinus()
	{
		if (IsValidData()) return m_mitama_ex.m_cost_minus;
		return 0;
	}

	// お気に入りフラグ
	public bool GetFavoriteF()
	{
		if (IsValidData()) return m_mitama_ex.m_favorite_f;
		return false;
	}

	// お気に入りフラグ
	public void SetFavoriteF(bool _flag)
	{
		// Writes are dropped silently while m_fix is unset.
		if (IsValidData()) m_mitama_ex.m_favorite_f = _flag == true ? true : false;
	}

	// 新規フラグ
	public bool GetNewF()
	{
		if (IsValidData()) return m_mitama_ex.m_new_f;
		return false;
	}

	// 新規フラグ
	public void SetNewF(bool _flag)
	{
		if (IsValidData()) m_mitama_ex.m_new_f = _flag == true ? true : false;
	}

	// 時刻','初期化用(入手時刻)
	public DateTime GetTime()
	{
		if (IsValidData()) return m_mitama_ex.m_time;
		// The fallback is the current time, not a fixed value, so two calls on an unset card can
		// differ.
		return DateTime.Now;
	}

	// ----------------------------------------
	/// 固定パラメータ

	// ミタマ名
	public string GetName()
	{
		// Master-data getters read m_fix and fall back to an empty string, 0, or the enum's
		// *_START member.
		if (IsValidData()) return m_fix.Name;
		return string.Empty;
	}

	// ルビ
	public string GetRubi()
	{
		if (IsValidData()) return m_fix.Rubi;
		return string.Empty;
	}

	// 解説タイトル
	public string GetTitle()
	{
		if (IsValidData()) return m_fix.Title;
		return string.Empty;
	}

	// キャラID
	public ushort GetCharaID()
	{
		if (IsValidData()) return m_fix.CharaID;
		return 0;
	}

	// 立ち絵ID
	public ushort GetStillID()
	{
		if (IsValidData()) return m_fix.StillID;
		return 0;
	}

	// 属性
	public Attribute GetAttribute()
	{
		if (IsValidData()) return m_fix.Attribute;
		return Attribute.ATT_START;
	}

	// レアリティ
	public Rarity GetRarity()
	{
		if (IsValidData()) return m_fix.Rarity;
		return Rarity.RARITY_START;
	}

	// コストベース
	public byte GetCostBase()
	{
		if (IsValidData()) return m_fix.Cost;
		return 0;
	}

	// レベル上限
	public byte GetLevelMax()
	{
		if (IsValidData()) return m_fix.LevelMax;
		return 0;
	}

	// 種別
	public MitamaType GetMitamaType()
	{
		if (IsValidData()) return m_fix.MitamaType;
		return MitamaType.MT_START;
	}

	// 系統
	public Division GetDivision()
	{
		if (IsValidData()) return m_fix.Division;
		return Division.DIV_START;
	}

	// 性格
	public BattleStyle GetBattleStyle()
	{
		if (IsValidData()) return m_fix.BattleStyle;
		return BattleStyle.BS_START;
	}

	// 体力生長型
	public GrowthType GetStaminaGrowthType()
	{
		if (IsValidData()) return m_fix.StaminaGrowthType;
		return GrowthType.GT_START;
	}

	// 体力レベル1時
	public uint GetStaminaMinLevel()
	{
		if (IsValidData()) return m_fix.StaminaMinLevel;
		return 0;
	}

	// 体力レベルMAX時
	public uint GetStaminaMaxLevel()
	{
		if (IsValidData()) return m_fix.StaminaMaxLevel;
		return 0;
	}

	// 攻撃力生長型
	public GrowthType GetAttackGrowthType()
	{
		if (IsValidData()) return m_fix.AttackGrowthType;
		return GrowthType.GT_START;
	}

	// 攻撃力レベル1時
	public uint GetAttackMinLevel()
	{
		if (IsValidData()) return m_fix.AttackMinLevel;
		return 0;
	}

	// 攻撃力レベルMAX時
	public uint GetAttackMaxLevel()
	{
		if (IsValidData()) return m_fix.AttackMaxLevel;
		return 0;
	}

	// 素早さ
	public ushort GetSpeed()
	{
		if (IsValidData()) return m_fix.Speed;
		return 0;
	}

	// リーダースキルID
	public ushort GetLeaderSkillID()
	{
		if (IsValidData()) return m_fix.LeaderSkillID;
		return 0;
	}

	// スキルID
	public ushort GetSkill()
	{
		if (IsValidData()) return m_fix.SkillID;
		return 0;
	}

	// 進化段階
	public byte GetEvolutionRank()
	{
		if (IsValidData()) return m_fix.EvolutionRank;
		return 0;
	}

	// 進化段階MAX
	public byte GetEvolutionMax()
	{
		if (IsValidData()) return m_fix.EvolutionMax;
		return 0;
	}

	// 基礎経験値タイプ
	public BaseExperienceType GetBaseExperienceType()
	{
		if (IsValidData()) return m_fix.BaseExperienceType;
		return BaseExperienceType.BET_START;
	}

	// 基礎売却額タイプ
	public BasePriceType GetBasePriceType()
	{
		if (IsValidData()) return m_fix.BasePriceType;
		return BasePriceType.BPT_START;
	}

	// 進化素材0～2のミタマID
	public ushort GetEvolutionMaterialID(int _index)
	{
		// _index is forwarded to the master record unchanged; it returns 0 only when m_fix is
		// unset.
		if (IsValidData())
			return m_fix.EvolutionMaterialID(_index);

		return 0;
	}

	// 進化先のミタマID
	public ushort GetEvolutionMitamaID()
	{
		if (IsValidData()) return m_fix.EvolutionMitamaID;
		return 0;
	}

	// 進化魂タイプ
	public EvolutionHakuType GetEvolutionHakuType()
	{
		if (IsValidData()) return m_fix.EvolutionHakuType;
		return EvolutionHakuType.EHT_START;
	}

	// パッシブスキル数
	public byte GetPassiveSkillNum()
	{
		if (IsValidData()) return m_fix.PassiveSkillNum;
		return 0;
	}

	// 元のキャラのミタマID
	public ushort GetAwakeCharaID(int _index)
	{
		if (IsValidData())
			return m_fix.AwakeCharaID(_index);

		// Unlike the other getters, this falls back to ushort.MaxValue rather than 0.
		return ushort.MaxValue;
	}

	// 元のキャラの覚醒確率
	public byte GetAwakeRate(int _index)
	{
		if (IsValidData())
			return m_fix.AwakeRate(_index);

		return 0;
	}

	// 覚醒値
	public int CalcAwakeRate(ushort _chara_id)
	{
		// Delegates the rate calculation for _chara_id to the master record; 0 when unset.
		if (IsValidData())
			return m_fix.CalcAwakeRate(_chara_id);

		return 0;
	}

	// ----------------------------------------

	// 体力
	public uint GetStamina()
	{
		// Adds the awakening bonus count times a tuning value; stamina 500 with stamina_plus 3 and
		// a tuning value of 10 gives 530. This method does not call IsValidData.
		AdjustParam adjust = DataManager.Instance.adjust_param;
		uint val = (uint)adjust.GetValue(E_PARAM.MITAMA_TAIRYOKU_PLUS_KISO);

		return m_mitama_ex.m_stamina + m_mitama_ex.m_stamina_plus * val;
	}

	// 攻撃力
	public uint GetAttack()
	{
		// Same formula for attack, using the attack tuning entry.
		AdjustParam adjust = DataManager.Instance.adjust_param;
		uint val = (uint)adjust.GetValue(E_PARAM.MITAMA__KOUGEKI_PLUS_KISO);

		return m_mitama_ex.m_attack + m_mitama_ex.m_attack_plus * val;
	}

	// コスト
	public byte GetCost()
	{
		// Master cost less the per-card reduction, e.g. base 10 with cost_minus 2 gives 8; the int
		// result of the subtraction is cast back to byte.
		return (byte)(GetCostBase() - m_mitama_ex.m_cost_minus);
	}

	// 指定レベルの経験値を返します
	public static uint GetLevelExperience(int _level)
	{
		// Level 0 returns 0 without a table lookup; any other level reads the cumulative
		// experience stored for it.
		if (_level == 0) return 0;

		return DataManager.GetLevelMitama(_level).Experience;
	}

	// 経験値
	public uint GetExperience()
	{
		if (IsValidData())
		{
			// A card at or above LevelMax reports 0 progress.
			if (m_mitama_ex.m_level >= m_fix.LevelMax) return 0;

			// Progress is total experience minus the threshold of the current level; level 5 with
			// threshold 400 and total 450 gives 50.
			uint exp = GetLevelExperience(m_mitama_ex.m_level);
			return (m_mitama_ex.m_experience - exp);
		}
		return 0;
	}

	// 次のレベルまでの必要経験値
	public uint GetNextExperience()
	{
		if (IsValidData())
		{
			if (m_mitama_ex.m_level >= m_fix.LevelMax) return 0;

			// Threshold of the next level minus total experience; with the next threshold at 600
			// and total 450 this gives 150.
			uint exp = DataManager.GetLevelMitama(m_mitama_ex.m_level + 1).Experience;
			return (exp - m_mitama_ex.m_experience);
		}
		return 0;
	}

	// 各レベルの能力値取得関数
	public uint CalcParam(int _level, ParamKind _kind)
	{
		// Returns a stat for any level by interpolating a shared curve between the level-1 and
		// LevelMax values held in the master record.
		if (!IsValidData()) return 0;

		GrowthType grow_type = m_fix.GetGrowthType(_kind);
		uint min = m_fix.GetMinimumParam(_kind);   // レベル1のパラメータ
		uint max = m_fix.GetMaximumParam(_kind);   // レベルMAXのパラメータ
		int level_max = m_fix.LevelMax;

		// Level 0 returns the minimum and any level from LevelMax upward returns the maximum, so
		// the table lookups below only see levels inside that range.
		if (_level == 0) return min;
		if (_level >= m_fix.LevelMax) return max;

		// 関数テーブルを使い、計算する
		uint diff = max - min;
		// The level is mapped onto a 0..98 table scale; with LevelMax 50 and level 20, 1960/50
		// gives table index 39 and fraction 0.2.
		int level_rate = _level * 98 / level_max;
		float level_per = _level * 98f / level_max - level_rate;

		// Interpolates between table rows 39 and 40 for the growth type, adding 0.5 before
		// truncating to round the result.
		int param_left = DataManager.GetLevelMitamaParam(level_rate).Param(grow_type);
		int param_right = DataManager.GetLevelMitamaParam(level_rate + 1).Param(grow_type) - param_left;
		int param_temp = (int)(param_right * level_per + 0.5) + param_left;
		// The curve value is scaled against 9996, so a value of 9996 adds the whole max-min
		// difference and the result equals max; the 0.5 rounds again.
		uint param = (uint)((float)diff * param_temp / 9996f + 0.5) + min;

		return param;
	}

	// EXP計算式
	public int CalcLevel(uint _exp)
	{
		// テーブルの参照を得る
		FArrayLevelMitamaData table = DataManager.GetArrayLevelMitama();

		// Reads m_fix and m_mitama_ex directly, without the IsValidData guard the getters use.
		int level_max = m_fix.LevelMax;

		if (m_mitama_ex.m_level >= level_max) return level_max;

		int level = m_mitama_ex.m_level;              // 現在のレベルを取得する
		// Adds the gained experience to the stored cumulative total before walking the thresholds.
		uint next_exp = m_mitama_ex.m_experience + _exp;

		// レベル上限まで繰り返す。
		for (; level < level_max; ++level)
		{
			// 次レベルの必要経験値を取得する。
			uint exp = table.GetExperience(level + 1);

			// 次レベルに必要な経験値ならば、ループをぬける。
			if (next_exp < exp) break;
		}

		// Stops at the first level whose next threshold exceeds the total; from level 3 with 150
		// experience, next thresholds 120 and 200 give level 4. The result is capped at LevelMax.
		return level;
	}

	// 売却金算出
	public int CalcPrice()
	{
		// 元となる値を参照

		if (!IsValidData()) return 0;

		// Every term of the price comes from AdjustParam entries chosen by price type and rarity.
		AdjustParam adjust = DataManager.Instance.adjust_param;
		BasePriceType price_type = GetBasePriceType();
		Rarity rarity = GetRarity();

		// 売却基礎値
		E_PARAM base_type = price_type == 0 ? E_PARAM.URI_BASE_BASIC_1 + (int)rarity : E_PARAM.URI_BASE_OTHER_1 + (int)rarity;
		// Enum arithmetic picks the entry for this rarity: the BASIC set when the price type is 0,
		// otherwise the OTHER set, each offset from its *_1 member by the rarity value.
		int base_value = adjust.GetValue(base_type);

		// レベル加算
		int level = GetLevel() + 1;
		// The level term uses level + 1, so a level-4 card counts as 5.
		E_PARAM level_type = price_type == 0 ? E_PARAM.URI_LEVEL_BASIC_1 + (int)rarity : E_PARAM.URI_LEVEL_OTHER_1 + (int)rarity;
		int level_value = adjust.GetValue(level_type);

		// コスト加算
		int cost = GetCostBase();
		E_PARAM cost_type = price_type == 0 ? E_PARAM.URI_COST_BASIC_1 + (int)rarity : E_PARAM.URI_COST_OTHER_1 + (int)rarity;
		// Price is base + level term × level value + master cost × cost value; base 100, level 4
		// with value 10, cost 3 with value 20 gives 100 + 50 + 60 = 210.
		int cost_value = adjust.GetValue(cost_type);

		// 値段計算実行
		int price = base_value + ((level * level_value) + (cost * cost_value));

		// 値段を返す
		return price;
	}

	// ----------------------------------------

	// ミタマ情報 SetData()
	public void SetData(S_RECV_COLLABO_DATA _param)
	{
		// Applies a combination result: experience, level, awakening and stat values are replaced,
		// and the card is marked as not new.
		if (_param != null)
		{
			m_mitama_ex.m_experience = _param.m_after_experience;
			m_mitama_ex.m_collabo_count = _param.m_collabo_count;
			m_mitama_ex.m_new_f = false;
			m_mitama_ex.m_level = _param.m_after_level;
			m_mitama_ex.m_awake_count = _param.m_after_awake_count;
			m_mitama_ex.m_stamina = _param.m_after_stamina;
			m_mitama_ex.m_attack = _param.m_after_attack;
			m_mitama_ex.m_stamina_plus = _param.m_after_stamina_plus;
			m_mitama_ex.m_attack_plus = _param.m_after_attack_plus;
			m_mitama_ex.m_cost_minus = _param.m_after_cost_minus;
		}
	}

	// ミタマ情報 SetData()
	public void SetData(S_RECV_EVOLUTION_DATA _param)
	{
		// Applies an evolution, which changes the Mitama ID, and marks the card as new.
		if (_param != null)
		{
			m_mitama_ex.m_experience = _param.m_after_experience;
			m_mitama_ex.m_new_f = true;
			m_mitama_ex.m_mitama_id = _param.m_after_mitama_id;
			m_mitama_ex.m_level = _param.m_after_level;
			m_mitama_ex.m_awake_count = _param.m_awake_count;
			m_mitama_ex.m_stamina = _param.m_after_stamina;
			m_mitama_ex.m_attack = _param.m_after_attack;
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus;
			m_mitama_ex.m_attack_plus = _param.m_attack_plus;
			m_mitama_ex.m_cost_minus = _param.m_cost_minus;

			// 固定パラメータ set
			m_fix = DataManager.GetMitama(m_mitama_ex.m_mitama_id);
		}
	}

	// ミタマ情報 SetData()
	public void SetData(S_RECV_END_BATTLE_DATA _param, int _index)
	{
		// Updates only experience, level and base stats for slot _index of the battle-end
		// response; the bonus values and flags stay as they were.
		if (_param != null)
		{
			m_mitama_ex.m_experience = _param.m_after_experience[_index];
			m_mitama_ex.m_level = _param.m_after_level[_index];
			m_mitama_ex.m_stamina = _param.m_after_stamina[_index];
			m_mitama_ex.m_attack = _param.m_after_attack[_index];
		}
	}

	// ミタマ情報 SetData()
	public void SetData(S_RECV_END_TRAINING_DATA _param, int _index)
	{
		// Same partial update for slot _index of the training-end response.
		if (_param != null)
		{
			m_mitama_ex.m_experience = _param.m_after_experience[_index];
			m_mitama_ex.m_level = _param.m_after_level[_index];
			m_mitama_ex.m_stamina = _param.m_after_stamina[_index];
			m_mitama_ex.m_attack = _param.m_after_attack[_index];
		}
	}

	// ミタマ情報 SetData()
	public void SetData(S_RECV_DB_MITAMA_LEVEL_DATA _param)
	{
		// Replaces the eight growth-related values from a level response, leaving the ID, flags
		// and time unchanged.
		if (_param != null)
		{
			m_mitama_ex.m_experience = _param.m_experience;
			m_mitama_ex.m_level = _param.m_level;
			m_mitama_ex.m_awake_count = _param.m_awake_count;
			m_mitama_ex.m_stamina = _param.m_stamina;
			m_mitama_ex.m_attack = _param.m_attack;
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus;
			m_mitama_ex.m_attack_plus = _param.m_attack_plus;
			m_mitama_ex.m_cost_minus = _param.m_cost_minus;
		}
	}

	// ミタマ情報 SetData()
	public void SetData(S_RECV_DB_MITAMA_AWAKE_DATA _param)
	{
		// Same eight-value replacement from an awakening response.
		if (_param != null)
		{
			m_mitama_ex.m_experience = _param.m_experience;
			m_mitama_ex.m_level = _param.m_level;
			m_mitama_ex.m_awake_count = _param.m_awake_count;
			m_mitama_ex.m_stamina = _param.m_stamina;
			m_mitama_ex.m_attack = _param.m_attack;
			m_mitama_ex.m_stamina_plus = _param.m_stamina_plus;
			m_mitama_ex.m_attack_plus = _param.m_attack_plus;
			m_mitama_ex.m_cost_minus = _param.m_cost_minus;
		}
	}

	// ----------------------------------------
	// Private

	// 初期化済み判定
	private bool IsValidData()
	{
		// Only m_fix is checked; a record is valid once a constructor or the evolution SetData has
		// assigned it.
		if (m_fix == null)
			return false;

		return true;
	}
}

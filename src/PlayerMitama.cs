/*
 * Holds one soul's stats on the player's side, built from master data by ID, a server VMitama, a
 * friend's VFriend or a UnitPlayer. Each constructor copies the base values and takes type,
 * rarity, attribute or division from the master record where its source lacks them. It also sets
 * the skill point cost from the soul's SkillID. Passive bonuses are kept apart from base stats:
 * GetStamina and GetAttack return base plus passive, while the MitamaBase properties return base
 * only.
 */
using UnityEngine;
using System;					// DateTimeを使用するために追加

// プレイヤーの魂クラス
public class PlayerMitama
{
	ushort			mitamaUniqId;			// 個体ID
	int				mitamaId;				// 魂ID
	int				mitamaLevel;			// 魂レベル
	int				mitamaHitpoint;			// 魂基礎体力	
	/// <summary>
	/// Passive bonus added on top of mitamaHitpoint; it stays zero unless a SetPassiveSkill
	/// overload runs.
	/// </summary>
	int				mitamaHitpointPassive;	// 魂パッシブ体力
	int				mitamaAttack;			// 魂基礎攻撃力	
	int				mitamaAttackPassive;	// 魂パッシブ攻撃力
	int				mitamaSpeed;			// 魂各移動速度
	string			mitamaRubi = string.Empty;	// 魂名の読み仮名
	int				mitamaCost;				// 魂コスト
	MitamaType		mitamaType;				// 魂タイプ
	Rarity			mitamaRarity;			// 魂レアリティ
	Attribute		mitamaAttribute;		// 魂属性		
	Division		mitamaDivision = Division.INVALID_DIVISION;	// 魂分割
	DateTime		mitamaGetTime = new DateTime();	//入手時間		<defaultで" new DateTime()"を設定>
	int				awakeCount;				// 覚醒スキル段階数
	bool			favorite;				// お気に入りフラグ
	uint			compositeNum;			// 合成数

	int				_skillPoint;			// スキルポイント
	/// <summary>
	/// SkillPoint subtracts this from _skillPoint. Only the UnitPlayer path sets it, so other
	/// instances report the full cost.
	/// </summary>
	int				_skillPointMinus;		// マイナススキルポイント

	bool			_isFriendMitama;		// 友人から助っ人にきた魂

	bool			isRegisteredDictionary = false;	// 図鑑に登録されているか

	bool			isActuatePassiveSkill;	// パッシブスキル発動フラグ

	//-----------------------
	//		コンストラクタ
	//-----------------------

	/// <summary>
	/// インスタンス化　コンストラクタ　リソースから
	/// </summary>
	/// <param name="id">魂ID</param>
	/// <param name="isGetFlag">trueなら獲得後</param>
	public PlayerMitama(int id, bool isGetFlag)
	{
		mitamaId = id;
		mitamaLevel = 0;
		isRegisteredDictionary = isGetFlag;

		// A missing master record leaves every stat at its default, with only the ID, level 0 and
		// the dictionary flag set. No passive skill is applied on this path.
		FMitamaData data = DataManager.GetMitama(mitamaId);
		if (data != null)
		{
			mitamaHitpoint = (int)(data.StaminaMinLevel);
			mitamaAttack = (int)(data.AttackMinLevel);
			mitamaSpeed = data.Speed;
			mitamaRubi = data.Rubi;
			mitamaCost = data.Cost;
			mitamaType = data.MitamaType;
			mitamaRarity = data.Rarity;
			mitamaAttribute = data.Attribute;
			mitamaDivision = data.Division;
			awakeCount = 0;
			FMitamaData mitamaData = DataManager.GetMitama(mitamaId);
			int skillId = mitamaData.SkillID;
			FArraySkillData arraySkillData = DataManager.GetArraySkill();
			_skillPoint = arraySkillData.GetPointCost(skillId);
		}
	}

	/// <summary>
	/// インスタンス化　コンストラクタ　Vmitamaから
	/// </summary>
	/// <param name="mitama">Vmitama</param>
	public PlayerMitama(VMitama mitama)
	{
		if (mitama != null)
		{
			mitamaUniqId = mitama.GetUID();
			mitamaId = mitama.GetMitamaID();
			mitamaLevel = mitama.GetLevel();
			mitamaHitpoint = (int)(mitama.GetStamina());
			mitamaAttack = (int)(mitama.GetAttack());
			mitamaSpeed = mitama.GetSpeed();
			mitamaRubi = mitama.GetRubi();
			mitamaCost = mitama.GetCost();
			mitamaType = mitama.GetMitamaType();
			mitamaRarity = mitama.GetRarity();
			mitamaAttribute = mitama.GetAttribute();
			favorite = mitama.GetFavoriteF();
			compositeNum = mitama.GetCollaboCount();
			mitamaGetTime = mitama.GetTime();
			mitamaDivision = mitama.GetDivision();
			awakeCount = mitama.GetAwakeCount();
			isActuatePassiveSkill = true;	// 自分のプレイヤー魂は全てのパッシブスキルを保持
			_isFriendMitama = false;

			// Dereferenced without a null check, so the VMitama's ID must exist in master data.
			FMitamaData mitamaData = DataManager.GetMitama(mitamaId);
			int skillId = mitamaData.SkillID;
			FArraySkillData arraySkillData = DataManager.GetArraySkill();
			_skillPoint = arraySkillData.GetPointCost(skillId);

			// パッシブスキルセット
			SetPassiveSkill();
		}
	}

	/// <summary>
	/// インスタンス化　コンストラクタ　Friendから
	/// </summary>
	/// <param name="friend">Friend</param>
	public PlayerMitama(VFriend friend)
	{
		if (friend != null)
		{
			// Stats come from the friend record, but the reading, type, rarity, attribute,
			// division and skill ID come from the master record for the friend's soul ID. The
			// acquisition time is set to the current time.
			FMitamaData fMitamaData = DataManager.GetMitama(friend.GetFriendMitamaID());
			mitamaUniqId = 0;
			mitamaId = friend.GetFriendMitamaID();
			mitamaLevel = friend.GetFriendMitamaLevel();
			mitamaHitpoint = (int)(friend.GetFriendStamina());
			mitamaAttack = (int)(friend.GetFriendAttack());
			mitamaSpeed = friend.GetFriendSpeed();
			mitamaRubi = fMitamaData.Rubi;
			mitamaCost = friend.GetFriendCost();
			// 友人魂はEFormatFriendFormatから得られない変わりにMITAMA_LVをキーにしてマスタから代入
			mitamaType = fMitamaData.MitamaType;
			mitamaRarity = fMitamaData.Rarity;
			mitamaAttribute = fMitamaData.Attribute;
			favorite = friend.GetFavoriteF();
			compositeNum = 0;
			mitamaGetTime = System.DateTime.Now;
			mitamaDivision = fMitamaData.Division;
			awakeCount = friend.GetFriendAwakeCount();
			// SetPassiveSkill below applies bonuses whatever this flag holds.
			isActuatePassiveSkill = friend.GetFriendF();
			_isFriendMitama = true;

			int skillId = fMitamaData.SkillID;
			FArraySkillData arraySkillData = DataManager.GetArraySkill();
			_skillPoint = arraySkillData.GetPointCost(skillId);

			// パッシブスキルセット(精霊機能実装を行った為、全魂パッシブ効果の発動チェック処理を行うように修正)
			SetPassiveSkill();
		}
	}

	/// <summary>
	/// インスタンス化　コンストラクタ　UnitPlayerから
	/// </summary>
	/// <param name="_plyr">UnitPlayer</param>
	public PlayerMitama(UnitPlayer _plyr)
	{
		if (_plyr != null)
		{
			FMitamaData data = DataManager.GetMitama(_plyr.identify);
			if (data != null)
			{
				mitamaUniqId    = _plyr.MitamaUniqID;
				mitamaId        = _plyr.identify;
				mitamaLevel     = _plyr.Level;
				mitamaHitpoint  = _plyr.hitPointClear;
				mitamaAttack    = _plyr.powerClear;
				mitamaSpeed     = _plyr.speed;
				mitamaRubi = data.Rubi;
				mitamaCost      = _plyr.MitamaCost;
				mitamaType      = data.MitamaType;
				mitamaRarity    = data.Rarity;
				mitamaAttribute = data.Attribute;
				favorite        = _plyr.IsFavorite;
				compositeNum    = _plyr.CompositeNum;
				mitamaGetTime   = _plyr.MitamaGetTime;
				mitamaDivision  = data.Division;
				// The passive totals and skill point reduction are copied from the unit by
				// SetPassiveSkill(_plyr), not recomputed from master data.
				awakeCount      = _plyr.PassiveSkillNum;
				isActuatePassiveSkill = _plyr.IsPassiveActuateTargetFlag;
				_isFriendMitama = _plyr.IsFriendMitama;

				int skillId = data.SkillID;
				FArraySkillData arraySkillData = DataManager.GetArraySkill();
				_skillPoint = arraySkillData.GetPointCost(skillId);

				// パッシブスキルセット
				SetPassiveSkill(_plyr);
			}
		}
	}
	//------------

	public ushort MitamaUniqID
	{
		get
		{
			return mitamaUniqId;
		}
	}

	public int MitamaID
	{
		get
		{
			return mitamaId;
		}
	}

	public int MitamaLevel
	{
		get
		{
			return mitamaLevel;
		}
	}

	public int MitamaBaseHitPoint
	{
		get
		{
			return mitamaHitpoint;
		}
	}

	public int GetStamina()
	{
		return mitamaHitpoint + mitamaHitpointPassive;
	}

	public int GetStaminaPassive()
	{
		return mitamaHitpointPassive;
	}

	public int MitamaBaseAttackPoint
	{
		get
		{
			return mitamaAttack;
		}
	}

	public int GetAttack()
	{
		return mitamaAttack + mitamaAttackPassive;
	}

	public int GetAttackPassive()
	{
		return mitamaAttackPassive;
	}

	public int GetSpeed()
	{
		return mitamaSpeed;
	}

	public string GetRubi()
	{
		return mitamaRubi;
	}

	public int GetCost()
	{
		return mitamaCost;
	}

	public MitamaType GetMitamaType()
	{
		return mitamaType;
	}

	public Rarity GetRarity()
	{
		return mitamaRarity;
	}

	public Attribute GetAttribute()
	{
		return mitamaAttribute;
	}

	public int AwakeCount()
	{
		return awakeCount;
	}

	public bool GetFavoriteF()
	{
		return favorite;
	}

	public uint GetCollaboCount()
	{
		return compositeNum;
	}

	public Division GetDivision()
	{
		return mitamaDivision;
	}

	public DateTime GetTime()
	{
		return mitamaGetTime;
	}

	public int SkillPoint
	{
		get
		{
			// Example: a cost of 12 with a minus of 3 gives 9.
			return _skillPoint - _skillPointMinus;
		}
	}

	public int SkillPointMinus
	{
		get
		{
			return _skillPointMinus;
		}
	}

	public bool IsFriendMitama
	{
		get
		{
			return _isFriendMitama;
		}
	}

	public bool IsRegisteredDictionary
	{
		get
		{
			return isRegisteredDictionary;
		}
	}

	public bool IsActuatePassiveSkill
	{
		get
		{
			return isActuatePassiveSkill;
		}
	}

	/// <summary>
	/// パッシブスキルの効果を適用させる
	/// </summary>
	private void SetPassiveSkill()
	{
		FMitamaData data = DataManager.GetMitama(mitamaId);
		
		FArrayPassiveSkillData arrayPassiveSkillData = DataManager.GetArrayPassiveSkill();
		
		// Awakening stage n applies the master record's first n passive skills, skipping IDs of 0
		// or less. PST_TYPE_01 adds effect parameter 0 to attack and PST_TYPE_02 adds it to
		// stamina; other types add nothing. Totals accumulate with +=, so this runs once per
		// instance.
		for (int i = 0; i < awakeCount; i++)
		{
			int passiveSkillId = data.PassiveSkillID(i);
			if (passiveSkillId > 0)
			{
				PassiveSkillType effectType = arrayPassiveSkillData.GetEffectType(passiveSkillId);
				if (effectType == PassiveSkillType.PST_TYPE_01)
				{
					mitamaAttackPassive    += arrayPassiveSkillData.GetEffectParam(passiveSkillId, 0);
				}
				else if (effectType == PassiveSkillType.PST_TYPE_02)
				{
					mitamaHitpointPassive    += arrayPassiveSkillData.GetEffectParam(passiveSkillId, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// パッシブスキルの効果を適用させる
	/// </summary>
	/// <param name="_plyr">UnitPlayer</param>
	private void SetPassiveSkill(UnitPlayer _plyr)
	{
		if (_plyr != null)
		{
			// Replaces rather than adds, taking the unit's precomputed totals.
			mitamaAttackPassive = _plyr.PowerPassive;
			mitamaHitpointPassive = _plyr.HitPointPassive;
			_skillPointMinus = _plyr.skillPointMinus;
		}
	}

	private void InitFromVMitama(VMitama mitama)
	{
	}
}

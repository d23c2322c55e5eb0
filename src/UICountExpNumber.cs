/*
 * Drives an animated experience counter for either the player or a mitama, splitting a gain into
 * one counting segment per level crossed. InitPlayerExp or InitMitamaExp loads the level tables
 * and the starting experience, then SetExperience counts the level-ups with CalcLvUpCount and
 * hands a start and end value to the inherited SetNumber animation. Update watches that animation,
 * and when a segment reaches its end it calls InitLevelUpProcess. That method advances the level
 * and sets IsDoLevelUp, which freezes further updates until something clears the flag through its
 * setter. ReplaceString then feeds the carried-over restExp back into SetExperience to count the
 * next segment.
 */
using UnityEngine;

/// <summary>
/// UICountExpNumber
/// </summary>
public class UICountExpNumber : UICountNumber
{
	private int levelUpCount;										// 上がるレベルを調べる
	private bool isFirst = true;									// 最初かどうかの判別
	private bool isSkipMitamaExp = false;							// 御魂経験値をスキップするか

	enum E_EXP_TYPE { PLAYER, MITAMA, INVALID = -1 }			// 数える経験値の種類
	/// <summary>
	/// Stays INVALID until InitPlayerExp or InitMitamaExp sets it. While it is INVALID, UpdateExp
	/// and InitLevelUpProcess skip every branch, and the click-to-skip in Update only applies to
	/// MITAMA.
	/// </summary>
	E_EXP_TYPE type = E_EXP_TYPE.INVALID;

	private uint	restExp;										// 次のレベルで余ってしまう経験値
	/// <summary>
	/// In add mode this is the running total already counted, so each later segment starts where
	/// the last one stopped; a first segment of 100 leaves it at 100.
	/// </summary>
	private uint	nextFrom;										// 次のレベルからは何からスタートするか
	private bool	isDoLevelUp	= false;							// レベルアップ中かどうか
	private bool	isFinishExp = false;							// 経験値の加算終了フラグ
	private bool	isMaxLevel = false;								// 最大レベルか
	private uint	getExp;											// 加算経験値

	private int playerLevel;										// プレイヤーレベル。操作していくため現在のレベルではない
	private int mitamaLevel;
	private int playerRank;
	private uint nextExperience;									// 次のレベルアップまでの必要経験値
	FArrayLevelUserData		user_data;
	FArrayLevelMitamaData	mitamaLvData;

	private int addExp;
	private int mitamaID;
	uint afterExp;													// 戦闘後の御魂経験値
	uint nowExp;													// 今の経験値（現在のレベルにおいて）


	public int PlayerLevel
	{
		get{ return playerLevel; }
		set{ playerLevel = value; }
	}

	public int MitamaLevel
	{
		get { return mitamaLevel; }
		set { mitamaLevel = value; }
	}

	public int PlayerRank
	{
		get{ return playerRank; }
		set{ playerRank = value; }
	}

	///
	/// 
	/// <param name="_getExp">獲得経験値</param>
	/// <param name="_isAddNumber">経験値を足しこむか、引くか</param>
	/// <param name="isWait">待つフラグ:true待つ</param>
	public void SetExperience(uint _getExp, bool _isAddNumber, bool isWait)
	{
		// UpdateExp runs first so nextExperience reflects the level and nowExp left by any earlier
		// InitLevelUpProcess, rather than the gap of the previous segment.
		UpdateExp();

		uint fromNum = 0;
		uint toNum = 0;
		getExp = _getExp;

		// レベルアップ回数を求める
		levelUpCount = CalcLvUpCount();

		// 加算か減算か
		if (_isAddNumber)
		{
			// レベルアップ計算
			if (!isFirst)
			{
				// Later segments continue from the accumulated total; only the very first add-mode
				// call starts at 0.
				fromNum = nextFrom;
			}
			else
			{
				fromNum = 0;
				isFirst = false;
			}

			if (levelUpCount > 0)
			{
				// Worked case: with nextExperience 100 and getExp 150, restExp is 50 and the
				// segment runs 0→100, leaving nextFrom at 100 so ReplaceString can count the
				// remaining 50. Without a level-up, the whole gain is a single segment.
				restExp = getExp - nextExperience;
				toNum = nextExperience;
				nextFrom = fromNum + toNum;
			}
			else
			{
				toNum = getExp;
			}
		}
		else
		{
			// 初期化
			fromNum	= nextExperience;

			// Subtract mode counts down the experience still needed, starting at nextExperience.
			// On a level-up it runs to 0 and keeps the surplus in restExp; otherwise it stops at
			// nextExperience - getExp, so a need of 100 and a gain of 30 give 100→70.
			if( levelUpCount > 0 )
			{
				restExp = getExp - nextExperience;
				nextFrom = nextExperience;
				toNum = 0;
			}
			else
			{
				nextFrom = nextExperience;
				toNum = nextExperience - getExp;
			}
			
			// At max level both ends are 0, so Update can show the max-rank text as soon as the
			// count sits at 0.
			if (isMaxLevel)
			{
				fromNum = 0;
				toNum = 0;
			}
		}

		// SetNumber takes the target before the start value. In add mode it adds toNum onto the
		// previous target; in subtract mode it restarts the target from 0.
		SetNumber(toNum, fromNum, _isAddNumber, isWait);
	}


	/// <summary>
	/// 演出中に引きすぎて、経験値の計算値がおかしくなったら、
	/// 次のレベルに合わせて計算しなおす。
	/// </summary>
	public void ReplaceString()
	{
		// Re-runs SetExperience with the carried-over surplus, in the same direction and without
		// waiting. When no level was crossed there is nothing to carry, and the call does nothing.
		if( IsToPlus )
		{
			// レベルアップのステップ
			if (levelUpCount > 0)
			{
				SetExperience(restExp, true, false);
			}
		}
		else
		{
			// レベルアップのステップ
			if (levelUpCount > 0)
			{
				SetExperience(restExp, false, false);
			}
		}

	}

	/// <summary>
	/// 御魂のレベルアと処理。
	/// </summary>
	/// <param name="_mitamaID">御魂ID.</param>
	/// <param name="_beforeExp">Before exp.戦闘前の御魂経験値</param>
	/// <param name="_afterExp">After exp.戦闘後の御魂経験値</param>
	/// <param name="_getExp">Get exp.戦闘で獲得した経験値</param>
	public void InitMitamaExp( ushort _mitamaID, uint _beforeExp, uint _afterExp, uint _getExp, bool _isAddNumber, bool isWait )
	{
		// mitamaLvData and mitamaID must be set before CalcLevel and SetExperience, since both
		// read the level table and this mitama's maximum level.
		type		= E_EXP_TYPE.MITAMA;
		mitamaLvData= DataManager.GetArrayLevelMitama();
		mitamaID	= _mitamaID;
		afterExp	= _afterExp;

		// 現在レベルの箇所を探す
		int i = CalcLevel( _beforeExp );

		mitamaLevel = (int)i;

		// 現在レベルの累計経験値
		uint nowMaxExp		= DataManager.GetArrayLevelMitama().GetExperience(i);
		// 最大レベル
		int mitamaMaxLevel	= DataManager.GetArrayMitama().GetLevelMax(mitamaID);

		// 次のレベルの最大値を調べる
		int k = Mathf.Min(i + 1, mitamaMaxLevel);
		
		// 次の累計経験値
		uint nextMaxExp		= DataManager.GetArrayLevelMitama().GetExperience(k);
		
		// 次のレベルまでの必要経験値
		nextExperience		= nextMaxExp - nowMaxExp;

		// 今の経験値
		nowExp = _beforeExp;

		// 最大のレベルか
		isMaxLevel     = (nextExperience == 0) ? true:false;
		// A zero gap to the next level means max level, and the count is marked finished straight
		// away.
		isFinishExp	   = (isMaxLevel) ?	 true:false;

		// SetExperience first calls UpdateExp, which recomputes nextExperience as the next level's
		// cumulative total minus nowExp, so the count uses the distance still left from
		// _beforeExp.
		SetExperience( _getExp, _isAddNumber, isWait );
	}

	/// <summary>
	/// プレイヤー経験値アップ
	/// </summary>
	/// <param name="_getExp">獲得経験値</param>
	/// <param name="_isAddNumber">足しこむ場合true/引く場合false</param>
	/// <param name="isWait">待つ場合true/待たない場合false</param>
	public void InitPlayerExp(uint _getExp, bool _isAddNumber, bool isWait)
	{
		type			= E_EXP_TYPE.PLAYER;
		// Starts from the level and experience recorded before the battle. The next level's
		// cumulative total is looked up with the level clamped to 998.
		playerLevel		= DataManager.GetVBattle().LevelBefore;

		int i			= Mathf.Min(playerLevel + 1, 998);
		uint nextExp	= DataManager.GetArrayLevelUser().GetExperience(i);

		// When the stored experience already exceeds that total, the need is set to 0 instead of
		// letting the unsigned subtraction wrap.
		if (nextExp < DataManager.GetVBattle().ExperienceBefore)
		{
			nextExperience = 0;
		}
		else
		{
			nextExperience	= nextExp - DataManager.GetVBattle().ExperienceBefore;
		}

		isMaxLevel		= (playerLevel >= 998) ? true:false;
		nowExp			= DataManager.GetVBattle().ExperienceBefore;



		// user_data must be assigned before SetExperience, because CalcLvUpCount reads the player
		// level gaps from it.
		user_data = DataManager.GetArrayLevelUser();
		SetExperience(_getExp, _isAddNumber, isWait);
	}

	/// <summary>
	/// 御魂のトレーニングポイントは今は実装しない
	/// </summary>
	/// <param name="_getPoint">獲得ポイント</param>
	/// <param name="_isAddNumber">足す場合はtrue/引く場合はflase</param>
	/// <param name="isWait">演出が終わるまで待たせる場合は、true、そうでない場合false</param>
	public void InitPlayerTainingPoint(uint _getPoint, bool _isAddNumber, bool isWait)
	{
	}

	/// <summary>
	/// 経験値から、今のレベルを計算する。
	/// switch文で計算するより、ループで探すほうがましかな
	/// </summary>
	/// <returns>The level.</returns>
	/// <param name="_nowExp">Now exp.</param>
	private byte CalcLevel(uint _nowExp)
	{
		FArrayLevelMitamaData		mitamaLvData	= DataManager.GetArrayLevelMitama();
		byte i				= 0;

		// 最大レベルの確認
		byte mitamaMaxLevel = DataManager.GetArrayMitama().GetLevelMax( mitamaID );
		// 最大レベル時の経験値
		uint mitamaMaxExp	= mitamaLvData.GetExperience( mitamaMaxLevel );
		// Experience at or above the max level's cumulative total returns the max level directly.
		if( mitamaMaxExp <= _nowExp)
		{
			// 最大値をもう超えている。
			return mitamaMaxLevel;
		}

		// A linear scan finds i with table(i) <= exp < table(i+1); cumulative values 0, 100, 250
		// and an exp of 120 give level 1. If nothing matches, the loop ends with i equal to the
		// max level.
		for (; i < mitamaMaxLevel; ++i)
		{
			uint now	= mitamaLvData.GetExperience(i);
			uint next	= mitamaLvData.GetExperience(i+1);


			if(now <= _nowExp && next > _nowExp )
			{
				break;
			}
		}

		return i;
	}

	// 御魂の経験値を飛ばす
	public void SkipMitamaExperience()
	{
		// Marks counting as finished and snaps the display to the final remaining need through
		// NeedExpNextLv.
		isFinishExp = true;

		NeedExpNextLv();
	}

	// 次のレベルまで必要な経験値を算出
	public uint NeedExpNextLv()
	{
		uint gotExp = afterExp;

		// 現在レベルの箇所を探す
		int i = 0;
		FArrayLevelMitamaData	mitamaLvData = DataManager.GetArrayLevelMitama();
		int nowExp = 0;
		int nextExp = 0;
		for (; i < DataManager.GetArrayMitama().GetLevelMax( mitamaID ); ++i)
		{
			nowExp  = (int)mitamaLvData.GetExperience(i);
			nextExp = (int)mitamaLvData.GetExperience(i+1);

			if(nowExp <= gotExp && gotExp < nextExp )
			{
				break;
			}
		}

		// 最大レベルか
		int tMitamaMaxLV =  DataManager.GetArrayMitama().GetLevelMax( mitamaID );
		// The result depends only on afterExp, the post-battle total: CalcLevel gives its level,
		// and the need is the next level's cumulative total minus afterExp. For example, 300 after
		// the battle against a next total of 400 gives 100.
		byte tLevel = CalcLevel( afterExp );
		int tNextLv = Mathf.Min(tLevel + 1, tMitamaMaxLV);
		uint tNeedExp = (uint)DataManager.GetArrayLevelMitama().GetExperience(tNextLv) - afterExp;

		mitamaLevel = tLevel;

		// Setting the target and the current value to the same number leaves the base animation
		// with nothing to count. mitamaLevel also moves to the final level.
		DispNumber = tNeedExp;
		NowNumber	= tNeedExp;

		return tNeedExp;
	}

	/// <summary>
	/// 数字を表示(再生)するかどうか
	/// </summary>
	/// <param name="isDisp">Is disp.</param>
	public void SetIsDispNumber(bool isDisp)
	{
		isDispNumber = isDisp;
	}

	/// <summary>
	/// 数字をスキップできるかどうか
	/// </summary>
	/// <param name="isSkip">Is skip.</param>
	public void SetIsEnableSkip(bool isSkip)
	{
		IsEnableSkip = isSkip;
	}
	/// <summary>
	/// レベルアップ中かどうか
	/// </summary>
	/// <value><c>true</c> if this instance is do level up; otherwise, <c>false</c>.</value>
	public bool IsDoLevelUp
	{
		get{ return isDoLevelUp; }
		set{ isDoLevelUp = value; }
	}
	/// <summary>
	/// 経験値の加算終了
	/// </summary>
	/// <value><c>true</c> if this instance is finish exp; otherwise, <c>false</c>.</value>
	public bool IsFinishExp
	{
		get{ return isFinishExp; }
		set{ isFinishExp = value; }
	}

	public uint NextFrom
	{
		get { return nextFrom; }
		
	}

	/// <summary>
	/// レベルアップ回数。ワークex
	/// </summary>
	/// <value>The level up count.</value>
	public int LevelUpCount
	{
		get{ return levelUpCount; }
		set { levelUpCount = value; }
	}
	/// <summary>
	/// 獲得経験値。ワーク
	/// </summary>
	/// <value>The get exp.</value>
	public uint GetExp
	{
		get{ return getExp; }
	}
	/// <summary>
	/// 最後の加算経験値.
	/// </summary>
	/// <value>The experience of the add.</value>
	public int AddExp
	{
		get{ return addExp; }
		set{ addExp = value; }
	}
	/// <summary>
	/// 最大レベルかどうか
	/// </summary>
	/// <value><c>true</c> if this instance is max level; otherwise, <c>false</c>.</value>
	public bool IsMaxLevel
	{
		get { return isMaxLevel; }
	}
	public bool IsSkipMitamaExp
	{
		get{ return isSkipMitamaExp; }
	}

	private void Init(int lvUpCount)
	{
		levelUpCount = lvUpCount;
	}

	/// <summary>
	/// 更新最適な経験値を。
	/// </summary>
	private void UpdateExp()
	{
		// Player: the gap runs from nowExp to the next level's cumulative total (level capped at
		// 998) and is clamped to 0 if already past. Here max level means exactly 998.
		if (type == E_EXP_TYPE.PLAYER)
		{
			int i = Mathf.Min(playerLevel + 1, 998);
			uint nextExp	= DataManager.GetArrayLevelUser().GetExperience(i);

			// 次レベルへの経験値を求めるだけのようだ・・・
			if( nextExp < nowExp )
			{
				nextExperience = 0;
			}
			else
			{
				nextExperience = nextExp - nowExp;
			}

			// 最大レベルかどうか
			isMaxLevel = (playerLevel == 998) ? true:false;
		}
		// Mitama: the gap runs to the next level's cumulative total, with the level clamped to
		// this mitama's maximum. A zero gap marks max level and finishes the count.
		if (type == E_EXP_TYPE.MITAMA)
		{
			mitamaLvData = DataManager.GetArrayLevelMitama();
			// v1.0の最大レベル
			int mitamaMaxLevel = DataManager.GetArrayMitama().GetLevelMax( mitamaID );
			int nextLevel      = Mathf.Min(mitamaLevel + 1, mitamaMaxLevel);

			// 次の累計経験値
			uint nextMaxExp = DataManager.GetArrayLevelMitama().GetExperience( nextLevel );
			// レベルアップまで何Exp要求されているか
			nextExperience = nextMaxExp - nowExp;

			// 最大レベルかどうか
			isMaxLevel = (nextExperience == 0) ? true:false;
			isFinishExp	= (isMaxLevel) ?	 true:false;
		}
	}

	/// <summary>
	/// 加算分を経験値に足した時、レベルアップするかどうか
	/// </summary>
	/// <returns>The lv up count.</returns>
	private int CalcLvUpCount()
	{
		// Simulates spending getExp level by level without touching the real level fields.
		// Example: a need of 100, a gain of 250 and next gaps of 120 then 150 give 250-100=150
		// (one level), 150-120=30 (two levels), then 30<150 stops, returning 2.
		int lvUpCount	= 0;
		uint				upExp		= getExp;
		uint				nowExpValue	= nextExperience;
		// The mitama counter starts at the current level; the player path uses sumPlayerLv
		// instead.
		byte				mitamaCounter	= (type == E_EXP_TYPE.PLAYER) ? (byte)0 : (byte)mitamaLevel;
		int					sumPlayerLv		= playerLevel ;

		bool isOver = false;

		// 渡された経験値が閾値以下の場合は0を返却
		if (getExp < nextExperience)
		{
			return 0;
		}

		if (isMaxLevel)
		{
			return 0;
		}

		while(nowExpValue <= upExp)
		{
			lvUpCount++;
			upExp -= nowExpValue;

			//　レベルを進める
			if (type == E_EXP_TYPE.PLAYER)
			{
				// The next player gap is the difference between the cumulative totals of the two
				// following levels.
				nowExpValue = user_data.GetExperience(sumPlayerLv + 2) - user_data.GetExperience(sumPlayerLv + 1);
				sumPlayerLv++;
			}
			//　レベルを進める
			if (type == E_EXP_TYPE.MITAMA)
			{
				++mitamaCounter;
				
				// 最大レベルか
				int tMitamaMaxLV =  DataManager.GetArrayMitama().GetLevelMax( mitamaID );
				// Reaching this mitama's max level stops the loop after counting that level-up, so
				// surplus beyond the cap adds no further levels.
				if( mitamaCounter >= tMitamaMaxLV )
				{
					isOver = true;
				}
				else
				{
					nowExpValue    = mitamaLvData.GetExperience(mitamaCounter+1) - mitamaLvData.GetExperience(mitamaCounter);
				}
			} 

			if( isOver )
			{
				break;
			}
		}
		
		return lvUpCount;
	}

	/// <summary>
	/// Advances the level by one and resets nowExp to that level's cumulative start, so the next
	/// UpdateExp measures the gap from the start of the new level. isDoLevelUp freezes Update, and
	/// clearing isDispNumber stops the base animation during the level-up step.
	/// </summary>
	private void InitLevelUpProcess()
	{
		// 現在のレベルより、次のレベルにする
		if (type == E_EXP_TYPE.PLAYER)
		{
			playerLevel = Mathf.Min(playerLevel + 1, 998);

			nowExp = DataManager.GetArrayLevelUser().GetExperience(playerLevel);
		}
		else if (type == E_EXP_TYPE.MITAMA)
		{
			int mitamaMaxLevel	= DataManager.GetArrayMitama().GetLevelMax( mitamaID );
			mitamaLevel = Mathf.Min(mitamaLevel + 1, mitamaMaxLevel);
			nowExp = DataManager.GetArrayLevelMitama().GetExperience(mitamaLevel);
		}

		isDoLevelUp			= true;
		isDispNumber		= false;

		IsEnableSkip		= false;
	}

	public override void Update ()
	{
		// Nothing runs while a level-up step is pending, so the finished count stays where it is
		// until IsDoLevelUp is cleared.
		if (isDoLevelUp)
		{
			return;
		}

		// For mitama exp a click only records the skip request and returns before base.Update, so
		// the base class's click-to-jump does not also run in that frame.
		if (Input.GetMouseButtonDown(0) && type == E_EXP_TYPE.MITAMA)
		{
			isSkipMitamaExp = true;
			return;
		}

		// ベースの変更前の数字を取って、変更後の数字に足すシステム上、先にupdateを呼んで、数字を確定させないと、
		// 変更前に足してしまうので、処理の前に、updateを呼び出している
		base.Update();


		// This runs after base.Update has written the digit, so at max level in subtract mode the
		// max-rank text replaces the 0 every frame.
		if (isMaxLevel && NowNumber == 0 && !IsToPlus )
		{
			label.text = SysMsgManager.GetMsg( E_SYS_MSG.MAX_RANK );
		}

		/*経験値用加算領域*/
		if (AddNumber > 0)
		{
			// addExp keeps the size of the latest step, whichever direction the count runs.
			addExp = AddNumber;
		}
		else
		{
			addExp = -AddNumber;
		}
		/***************/
		if (!IsToPlus)
		{
			// Counting down: skipping stays enabled while the count is above 0 or waiting.
			// Reaching 0 starts the level-up step unless at max level.
			if (NowNumber > 0 || IsWait)
			{
				IsEnableSkip		= true;
			}
			else
			{
				if (!isMaxLevel)
				{
					InitLevelUpProcess();
				}
			}
		}

		if (IsToPlus)
		{
			// Counting up: reaching the target starts the level-up step unless at max level; until
			// then skipping stays allowed.
			if (NowNumber == DispNumber)
			{
				if (!isMaxLevel)
				{
					InitLevelUpProcess();
				}
			}
			else
			{
				IsEnableSkip		= true;
			}
		}

		// 加算を増やすともとに戻る経験値が1の補正がかかるので、0のときは、飛ばすしかないな。
		if (levelUpCount == 0 && !IsAnimating )
		{
			isFinishExp	 = true;
		}
	} 
}

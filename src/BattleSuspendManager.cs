/*
 * Saves and restores a snapshot of an interrupted battle as one encrypted JSON file under the
 * app's persistent data folder. SaveSuspendData builds a fresh suspend record from the
 * BattleController and DeckManager and fills it through a fixed series of Set helpers. It then
 * serializes the record with LitJson, encrypts it via DataManager and overwrites the file.
 * LoadSuspendData reads, decrypts and parses the file back into the shared btlSuspendData field,
 * which GetSuspendData returns. InvalidateSuspendData overwrites the file with an empty record
 * flagged invalid, so a later load reports no usable data. All public entry points go through the
 * lazily created singleton.
 */
using System.Collections.Generic;
using System.IO;						// ファイルの入出力に使う
using UnityEngine;

using LitJson;

public class BattleSuspendManager : MonoBehaviour
{
	/// <summary>
	/// The key and IV used both to encrypt on save and to decrypt on load, so both directions must
	/// share them.
	/// </summary>
	private const string c_key = "KEY_PLACEHOLDER_0000000000000000";
	private const string c_iv  = "IV_PLACEHOLDER_00000000000000000";

	/// <summary>
	/// Written into every save; a load accepts a file only when both numbers equal these, so
	/// changing either makes older files unusable.
	/// </summary>
	private	const int major_version = 1;
	private	const int minor_version = 10;

	private BtlSuspend.S_BATTLE_SUSPEND_DATA btlSuspendData = null;
	private string saveDataFile = "BattleSuspendData.txt";
	private string saveDataDir;

	private static BattleSuspendManager _instance = null;

	/// <summary>
	/// Reuses a scene instance if one exists, otherwise creates one under a "Managers" object. The
	/// Unity null check also treats a destroyed instance as missing, so it is found again or
	/// rebuilt on the next access.
	/// </summary>
	public static BattleSuspendManager Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(BattleSuspendManager)) as BattleSuspendManager;
				if (!_instance)
				{
					// 指定したクラスをコンポーネントとして持つゲームオブジェクトを作成する
					GameObject obj = new GameObject( typeof( BattleSuspendManager ).ToString() );
					_instance = obj.AddComponent<BattleSuspendManager>();

					// Managers オブジェクトの子供にする
					GameObject managerObj = GameObject.Find("Managers");
					if( managerObj == null )
					{
						managerObj = new GameObject("Managers");
					}
					// Only the Managers object is marked persistent; the instance stays across
					// scene loads as its child.
					DontDestroyOnLoad(managerObj);
					_instance.transform.parent = managerObj.transform;
				}
				// Runs whenever _instance had to be resolved, whether found or newly created, so
				// saveDataDir is set before any load or save.
				_instance.InitImpl();
			}
			return _instance;
		}
	}
	
	// 初期化
	private void InitImpl()
	{
		// Everything lives in one fixed file, BattleSuspend/BattleSuspendData.txt under
		// persistentDataPath, and each save replaces the previous one.
		saveDataDir = Application.persistentDataPath+"/BattleSuspend";

		// ディレクトリのチェック
		CheckDirectory();
		
		Debug.Log (saveDataDir + "/" + saveDataFile);
	}
	
	// ディレクトリのチェック
	private void CheckDirectory()
	{
		// ディレクトリがなければ作成する
		if (!Directory.Exists(saveDataDir))
		{
			Directory.CreateDirectory(saveDataDir);
		}
	}


	public void Init()
	{
	}


	// 中断したデータがあるかどうか
	private bool LoadSuspendDataImpl()
	{
		// Returns true only when the file exists, parses to a non-null record, is flagged valid
		// and has major version 1 and minor version 10; a file saved with minor version 9 yields
		// false. btlSuspendData is replaced by whatever was parsed even when the result is false,
		// and nothing here catches exceptions from reading, decrypting or parsing.
		bool ret = false;
		string loadDataPath = saveDataDir + "/" + saveDataFile;
		if( File.Exists( loadDataPath ) )
		{
			string readText = File.ReadAllText(loadDataPath);
			string outText = DataManager.DecryptTextAsset(readText, c_key, c_iv);
			btlSuspendData = JsonMapper.ToObject<BtlSuspend.S_BATTLE_SUSPEND_DATA>( outText );
			if( btlSuspendData != null )
			{
				ret = (btlSuspendData.isValid) &&
					  (btlSuspendData.m_major_version == major_version) &&
					  (minor_version == btlSuspendData.m_minor_version); //バージョン違いは無効
			}
		}

		return ret;
	}

	// 中断したデータがあるかどうか
	public static bool LoadSuspendData()
	{
		return Instance.LoadSuspendDataImpl();
	}

	// 中断したデータを返す
	public static BtlSuspend.S_BATTLE_SUSPEND_DATA GetSuspendData()
	{
		// Returns the record from the most recent load, save or invalidation on this instance; it
		// stays null until one of those assigns it.
		return Instance.btlSuspendData;
	}

	// セーブデータの保存実処理
	private void SaveSuspendDataImpl(BattleController btlCtrl,bool isTraining,bool isShiftTurn)
	{
		// ディレクトリのチェック
		CheckDirectory();
		
		// CheckDirectory runs again here, so a folder removed after InitImpl is recreated before
		// the write.
		string saveDataFilePath = saveDataDir + "/" + saveDataFile;

		// A new record every time, so nothing from an earlier load or save carries into this one;
		// the null guards in the helpers below cannot trigger here.
		btlSuspendData = new BtlSuspend.S_BATTLE_SUSPEND_DATA();

		// これを見てデータが生きているか判断してもらう、戦闘終了時にinvalid化する
		btlSuspendData.isValid = true;
		// バージョン情報
		btlSuspendData.m_major_version = major_version;
		btlSuspendData.m_minor_version = minor_version;

		// バトルNO
		btlSuspendData.battleNo = btlCtrl.BattleNo;

		// バトルNOチェック - 開発用
		Debug.Log("ZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZ");
		Debug.Log(btlSuspendData.battleNo);

		// クエストID 章ID 島ID
		btlSuspendData.questID       = DeckManager.Instance.questID;
		btlSuspendData.areaID        = DeckManager.Instance.areaID;
		btlSuspendData.territoryID   = DeckManager.Instance.territoryID;
		// 鍛錬情報
		btlSuspendData.jobType       = (int)DeckManager.Instance.JobType;

		// 4択での連続正解数
		btlSuspendData.contCorrectNum = btlCtrl.fourSelContinuousCorrectNum;

		// 最終戦闘かどうか
		btlSuspendData.isLastBattle = btlCtrl.IsBossBattle;

		// 戦闘クリアしたかどうか
		btlSuspendData.isBattleClear = btlCtrl.IsBattleClear;

		// 回答中に中断したかどうか
		btlSuspendData.isAnswering = btlCtrl.IsAnswering();

		// いくつ目の欠片を選択中だったか
		btlSuspendData.selectKindIndex = btlCtrl.SelectKindNo;

		///////////////////////////////////////////////////////////////
		// 各データを埋め込む
		///////////////////////////////////////////////////////////////
		SetDropDataFlags();
		SetUnitTurnData(btlCtrl,isShiftTurn);
		SetQuizData(btlCtrl);
		SetSubQuestData(btlCtrl);
		SetDeckData(btlCtrl);
		SetEnemyDeckData(btlCtrl);
		SetEnemyListIndex(btlCtrl);

		// The cast requires btlCtrl to be a TrainingBattleController whenever isTraining is true;
		// any other type throws InvalidCastException.
		if (isTraining)	// 討伐戦の場合のみ
		{
			SetTrainingData((TrainingBattleController)btlCtrl);
		}

		///////////////////////////////////////////////////////////////
		// 念のため暗号化して保存しておく
		string jsonDat = JsonMapper.ToJson(btlSuspendData);
		// The file is written only after every helper has filled the record, replacing any earlier
		// contents.
		string encryptStr = DataManager.EncryptTextAsset(jsonDat, c_key, c_iv);
		File.WriteAllText( saveDataFilePath, encryptStr );
	}

	void SetTrainingData(TrainingBattleController btlCtrl)
	{
		if (btlSuspendData == null)
			return;

		// Each statistics entry is copied in the order the dictionary enumerates its keys, and the
		// keys themselves are not saved. With no entries, trainingData keeps the default from the
		// new record, while the total defeat count is stored in both cases.
		var destroyData = btlCtrl.TrainingStatisticsList;
		int num = 0;

		if (destroyData.Count > 0)
		{
			btlSuspendData.trainingData = new BtlSuspend.S_BTL_TRAINING_DATA[destroyData.Count];

			foreach(var key in destroyData.Keys)
			{
				btlSuspendData.trainingData[num] = new BtlSuspend.S_BTL_TRAINING_DATA();
				btlSuspendData.trainingData[num].isCorrect      = destroyData[key].isCorrect;
				btlSuspendData.trainingData[num].supendTime     = destroyData[key].answerTime;
				btlSuspendData.trainingData[num].defeatNum      = destroyData[key].defeatNum;
				num++;
			}
		}

		btlSuspendData.trainingDefeatNum = btlCtrl.TotalDefeatNum;
		
		Debug.Log(string.Format("$$$$$$$$$$$$$$$$$$$$$$$$ save .. 総討伐数::{0}",btlSuspendData.trainingDefeatNum));
	}

	// 報酬データの取得
	private void SetDropDataFlags()
	{
		// For each drop-list index checked, marks whether any valid drop was a boss part
		// (partsBools) or anything else (bools), and totals the rewards. Every valid DRT_HAKU adds
		// its dropParam and every DRT_MITAMA appends its dropParam, so two valid haku drops of 50
		// and 30 give acquiredHaku 80.
		if (btlSuspendData == null)
			return;

		// ドロップ情報
		bool[] bools = new bool[minor_version];
		bool[] partsBools = new bool[minor_version];
		// 報酬
		int acquiredHaku = 0;
		List<int> acqMitamaList = new List<int>();

		// クエスト情報
		QuestData qData = DeckManager.Instance.GetQuestData();
		for(int i=0; i<minor_version; i++)
		{
			// ドロップ情報
			DropDataList dDataList = qData.GetDropDataList(i);
			if (dDataList != null)
			{
				// ドロップ情報
				List<DropDataList.DropData> dropDataList = dDataList.GetDropDataList();
				for(int j=0; j<dropDataList.Count; j++)
				{
					// ひとつひとつ見る
					DropDataList.DropData dData = dropDataList[j];
					if (dData.isValid)
					{
						if (dData.isBossParts)
							partsBools[i] = true ;
						else
							bools[i] = true ;
					
						switch(dData.dropType)
						{
						case DropType.DRT_HAKU:
							acquiredHaku += dData.dropParam;
							break;
						case DropType.DRT_MITAMA:
							acqMitamaList.Add ((int)dData.dropParam);
							break;
						default:
							break;
						}
					}
				}
			}
			else
			{
				bools[i]       = false;
				partsBools[i] = false;
			}
		}

		// 白玉
		btlSuspendData.acquiredHaku = acquiredHaku;
		// 御霊
		btlSuspendData.acquiredMitama = acqMitamaList.ToArray();
		// ドロップフラグ
		btlSuspendData.bossPartsBreakFlags1 = bools;
		// Flags for non-part drops go to bossPartsBreakFlags1 and flags for boss-part drops to
		// bossPartsBreakFlags2.
		btlSuspendData.bossPartsBreakFlags2 = partsBools;
	}

	// デッキデータの取得
	private void SetDeckData(BattleController btlCtrl)
	{
		if (btlSuspendData == null)
			return;

		// 土台
		var data = new BtlSuspend.S_BTL_DECK_DATA();
		data.hitPoint   = DeckManager.Instance.HitPoint;
		data.feverPoint = DeckManager.Instance.feverCounter;
		data.tamafuriPoint = btlCtrl.SpecialSkillPoint;
		// 募集フラグ
		data.isFriend   = DeckManager.Instance.isFriend;
		// ステータス
		data.status    = GetBattleStatusData(DeckManager.Instance.ValidStatus);
		data.badStatus = GetBattleStatusData(DeckManager.Instance.BadStatus);
		// デッキ全体
		BtlSuspend.S_BTL_UNIT_DATA[] unitDatas = new BtlSuspend.S_BTL_UNIT_DATA[5];
		// Always five entries, indexed like DeckManager's player slots. Empty slots are stored as
		// null so positions keep their meaning. GetUnitPlayer has to return an object for every
		// index, because IsValidID is called on it.
		for(int i=0; i<unitDatas.Length; i++)
		{
			UnitPlayer unit = DeckManager.Instance.GetUnitPlayer(i);
			// ユニットが存在していればユニット情報をいれる
			unitDatas[i] = (unit.IsValidID()) ? GetUnitData(unit) : null;
		}
		data.deckMember = unitDatas;

		// 埋め込み
		btlSuspendData.deckData = data;
	}

	// 敵情報
	private void SetEnemyListIndex(BattleController btlCtrl)
	{
		if (btlSuspendData == null)
			return;

		QuestData qData = DeckManager.Instance.GetQuestData();
		// Copies the quest's enemy list indices one for one, keeping the same length and order.
		btlSuspendData.enemyListIndex = new int[qData.EnemyListIndex.Count];
		for(int i=0; i<btlSuspendData.enemyListIndex.Length; i++)
		{
			btlSuspendData.enemyListIndex[i] = qData.EnemyListIndex[i];
		}
	}

	// 敵情報
	private void SetEnemyDeckData(BattleController btlCtrl)
	{
		if (btlSuspendData == null)
			return;

		var data = new BtlSuspend.S_BTL_ENEMY_DECK_DATA();

		// 敵マブリ
		UnitEnemy[] units = btlCtrl.UnitEnemys;
		// With no enemy array, eneDeckData is not assigned and keeps its default.
		if (units != null)
		{
			// 大ボスだったら敵データは1つ、他は複数
			if (btlCtrl.IsBigBossBattle)
			{
				// In the big-boss layout, units[0] is the body and units[1..] are parts, so 4
				// units give one enemy entry and three parts, with units[3] stored at pdata[2]. A
				// unit of the wrong type is logged and its slot left null.
				BtlSuspend.S_BTL_ENEMY_DATA[] edata = new BtlSuspend.S_BTL_ENEMY_DATA[1];
				BtlSuspend.S_BTL_BOSS_PARTS_DATA[] pdata = new BtlSuspend.S_BTL_BOSS_PARTS_DATA[units.Length-1];
				edata[0] = GetUnitEnemyData(units[0]);
				// 2つ目以降はすべてパーツのはずだけど…確認
				for(int i=1; i<units.Length; i++)
				{
					if (units[i].unitType == UnitBase.UnitType.UT_BOSS_P)
					{
						// パーツインデックスバンド+キャラクタ本体なので-1
						int targetNo = i-1;
						
						pdata[targetNo] = GetUnitBossPartsData(units[i]);
					}
					else
					{
						Debug.LogError(string.Format("unit type error !must be UT_BOSS_P but {0}",units[i].unitType));
					}
				}

				// 入力完了
				data.enemy = edata;
				data.parts = pdata;
			}
			else
			{
				// Ordinary battles keep one entry per unit at the same index; non-enemy units are
				// logged and their slot left null.
				BtlSuspend.S_BTL_ENEMY_DATA[] edata = new BtlSuspend.S_BTL_ENEMY_DATA[units.Length];
				for(int i=0; i<edata.Length; i++)
				{
					if (units[i].unitType == UnitBase.UnitType.UT_ENEMY)
					{
						edata[i] = GetUnitEnemyData(units[i]);
					}
					else
					{
						Debug.LogError(string.Format("unit type error !must be UT_ENEMY but {0}",units[i].unitType));
					}
				}
			
				// 入力完了
				data.enemy = edata;
				data.parts = null;
			}

			// 敵AP残量
			data.enemySkillPoint = btlCtrl.EnemySkillPoint;
			// 敵最初のスキル使用フラグ
			data.isUseFirstSkill = btlCtrl.IsUsedEnemyFirstSkill;
			// 大ボスかどうか
			data.isBossBattle = btlCtrl.IsBigBossBattle;

			///////////////////////////////////////////////////////////////
			// 入力の反映
			///////////////////////////////////////////////////////////////
			btlSuspendData.eneDeckData = data;
		}
	}

	// ステータスリストのコピー
	private BtlSuspend.S_BTL_STATUS[] GetBattleStatusData(List<BattleStatus> btlStatuses)
	{
		// An empty status list gives null rather than an empty array, so null stands for no
		// statuses in the saved data.
		BtlSuspend.S_BTL_STATUS[] ret = null;

		if (btlStatuses.Count > 0)
		{
			ret = new BtlSuspend.S_BTL_STATUS[btlStatuses.Count];

			for(int j=0; j<btlStatuses.Count; j++)
			{
				var tmpStatus = new BtlSuspend.S_BTL_STATUS();
				
				// ステータスIDとかターン数とか
				tmpStatus.statusID   = (int)btlStatuses[j].statusType;
				tmpStatus.statusTurn = btlStatuses[j].validTurn;
				tmpStatus.parameter1 = btlStatuses[j].parameter1;
				tmpStatus.parameter2 = btlStatuses[j].parameter2;
				tmpStatus.attribute  = (int)btlStatuses[j].attribute;
				
				// PLAYERユニットの順番(PLAYERでない場合は-1)
				tmpStatus.usePlayerID = DeckManager.Instance.GetPlayerSlot(btlStatuses[j].unitPlayer);
					
				// 使用したスキルID
				tmpStatus.skillID = btlStatuses[j].skillId;
				
				ret[j] = tmpStatus;
			}
		}

		return ret;
	}

	// ユニットのデータそのものでなくDECK可変データだけ
	private BtlSuspend.S_BTL_UNIT_DATA GetUnitData(UnitBase unit)
	{
		// Saves only the values that change during battle. Enemies take hitPoint, maxHitPoint and
		// power directly, while players take the ...Clear variants and their deck slot. The casts
		// rely on isEnemy matching the concrete unit class.
		var data = new BtlSuspend.S_BTL_UNIT_DATA();

		data.unitId    = unit.identify;
		data.level     = unit.Level;
		data.speed     = unit.speedClear;
		data.unitType  = (int)unit.unitType;

		// 敵キャラかプレイヤーキャラかによって変わる
		if (unit.isEnemy)
		{
			UnitEnemy uenemy = (UnitEnemy)unit;
			data.unitIndex = uenemy.enemyIndex;
			data.hitPoint  = uenemy.hitPoint;
			data.maxHitPoint = uenemy.maxHitPoint;
			data.attack    = uenemy.power;
		}
		else
		{
			UnitPlayer uplayer = (UnitPlayer)unit;
			// 独自コードでスロットIDをもらう
			data.unitIndex = DeckManager.Instance.GetPlayerSlot(uplayer);
			data.hitPoint  = uplayer.hitPointClear;
			data.maxHitPoint = uplayer.maxHitPointClear;
			data.attack    = uplayer.powerClear;
		}

		// ステータス
		var statList = unit.ValidStatus;
		data.status = GetBattleStatusData(statList);

		return data;
	}

	/// <summary>
	/// Returns null for a non-enemy unit; otherwise wraps the shared unit data from GetUnitData and
	/// adds the enemy-only flags.
	/// </summary>
	private BtlSuspend.S_BTL_ENEMY_DATA GetUnitEnemyData(UnitBase unit)
	{
		BtlSuspend.S_BTL_ENEMY_DATA data = null;
		if (unit.isEnemy)
		{
			// 青く抜けた部分
			data = new BtlSuspend.S_BTL_ENEMY_DATA(GetUnitData(unit));
			// 独自に追加のもの
			UnitEnemy uenemy = (UnitEnemy)unit;
			data.isBoss    = uenemy.isBoss;
			data.enableSkill = uenemy.isEnableSkill;
			data.isMitama  = uenemy.isEnemyMitama;
			data.isDead = uenemy.isDead;
		}

		return data;
	}

	/// <summary>
	/// Returns null unless the unit is a boss part. Otherwise it builds on the enemy record from
	/// GetUnitEnemyData and adds the part's weak-point flag, break turn, index and broken flag,
	/// giving three layers: unit data, enemy data, part data.
	/// </summary>
	private BtlSuspend.S_BTL_BOSS_PARTS_DATA GetUnitBossPartsData(UnitBase unit)
	{
		BtlSuspend.S_BTL_BOSS_PARTS_DATA data = null;
		if (unit.unitType == UnitBase.UnitType.UT_BOSS_P)
		{
			// 青く抜けた部分
			data = new BtlSuspend.S_BTL_BOSS_PARTS_DATA(GetUnitEnemyData(unit));
			// 独自に追加のもの
			UnitBossParts upartes = (UnitBossParts)unit;
			data.isWeakPoint = upartes.isWeakPoint;
			data.breakTurn   = upartes.breakTurn;
			data.partsIndex  = upartes.partsIndex;
			data.brokenFlag  = upartes.brokenFlag;
		}
		
		return data;
	}

	// 行動順情報
	private void SetUnitTurnData(BattleController btlCtrl,bool isShiftTurn)
	{
		if (btlSuspendData == null)
			return;
	
		// Nothing is written when there is no deck info or no active turn, leaving unitTurn at its
		// default.
		BattleDeckInfo deckInfo = btlCtrl.BtlDeckInfo;
		if (deckInfo != null && deckInfo.ActiveUnitTurn.Count > 0)
		{
			// コピー作業---------------------------------
			List<BattleDeckInfo.UnitTurn> unitTurnList = new List<BattleDeckInfo.UnitTurn>(deckInfo.ActiveUnitTurn);
			// Working on a copy leaves the controller's own turn list untouched. With isShiftTurn,
			// the first entry moves to the end, so [A, B, C] is saved as [B, C, A].
			if (isShiftTurn)
			{
				BattleDeckInfo.UnitTurn tmpData = unitTurnList[0];
				unitTurnList.RemoveAt(0);
				unitTurnList.Add(tmpData);
			}
			// コピー作業---------------------------------

			// アクティブなユニットとその行動順
			BtlSuspend.S_BTL_UNIT_DATA[] unitDatas = new BtlSuspend.S_BTL_UNIT_DATA[(int)unitTurnList.Count];
			for(int i=0; i<unitTurnList.Count; i++)
			{
				unitDatas[i] = GetUnitData(unitTurnList[i].unit);
			}

			btlSuspendData.unitTurn = unitDatas;
		}
	}


	// クイズ情報
	private void SetQuizData(BattleController btlCtrl)
	{
		if (btlSuspendData == null)
			return;
	
		// Stores only each quiz's category and ID, one entry per quiz in the same order; a null
		// quiz array leaves quizData unset.
		QuizData[] quizData = btlCtrl.GetQuizData();
		if (quizData != null)
		{
			//------------------------
			BtlSuspend.S_BTL_QUIZ_DATA[] bullData = new BtlSuspend.S_BTL_QUIZ_DATA[quizData.Length];
			for(int i=0; i<quizData.Length; i++)
			{
				BtlSuspend.S_BTL_QUIZ_DATA data = new BtlSuspend.S_BTL_QUIZ_DATA();
				
				data.quizCategory = (int)quizData[i].quizKind;
				data.quizID       = quizData[i].quizDataID;
				
				//------------
				bullData[i] = data;
			}

			btlSuspendData.quizData = bullData;
		}
	}

	// サブクエストの進行度
	private void SetSubQuestData(BattleController btlCtrl)
	{
		if (btlSuspendData == null)
			return;

		// Copies the four-choice quiz counters and the other sub-quest progress values as they
		// stand at save time.
		var subQuestprogress = new BtlSuspend.S_BTL_SUB_QUEST_DATA();

		subQuestprogress.correctNum  = btlCtrl.Quiz4SelCorrectNum;
		subQuestprogress.answerNum   = btlCtrl.Quiz4SelAnswerNum;
		subQuestprogress.supendTime  = btlCtrl.Quiz4SelSupendTime;
		subQuestprogress.biggestDamage = btlCtrl.BiggestDamage;
		subQuestprogress.allBreakPartsFlag = btlCtrl.AllBreakPartsFlag;
		
		subQuestprogress.maxContinuousCorrect = btlCtrl.MaxContinuousCorrectNum;

		btlSuspendData.subQuestData = subQuestprogress;
	}

	// 話の流れとして　つねにBattleで→BattleManagerに代入する
	public static void SaveSuspendData(BattleController btlCtrl,bool isTraining=false,bool isShiftTurn=false)
	{
		// isTraining adds the training statistics, and isShiftTurn rotates the saved turn order by
		// one.
		Instance.SaveSuspendDataImpl(btlCtrl,isTraining,isShiftTurn);
	}

	// データを無効化する
	private void InvalidateSuspendDataImpl()
	{
		// ディレクトリのチェック
		CheckDirectory();
		
		// Writes a record with isValid false over the file. The file still exists, but
		// LoadSuspendData returns false for it, and the in-memory record is replaced by this empty
		// one as well.
		string saveDataFilePath = saveDataDir + "/" + saveDataFile;

		btlSuspendData = new BtlSuspend.S_BATTLE_SUSPEND_DATA();
		
		// これを見てデータが生きているか判断してもらう、戦闘終了時にinvalid化する
		btlSuspendData.isValid = false;
		
		string jsonDat = JsonMapper.ToJson(btlSuspendData);
		string encryptStr = DataManager.EncryptTextAsset(jsonDat, c_key, c_iv);
		File.WriteAllText( saveDataFilePath, encryptStr );
	}

	public static void InvalidateSuspendData()
	{
		Instance.InvalidateSuspendDataImpl();
	}

}

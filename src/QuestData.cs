/*
 * Builds and keeps the ordered battles of one quest, each pairing an enemy list, a drop list and
 * an oni type read from master data through DataManager, DataUtil and the training tables. Init
 * loads a fresh run and reorders it, while InitFromSuspendData rebuilds a run in its saved order
 * and restores earned drops; both choose the normal or training route from the current VBattle job
 * type. The getters then index the list by battle position, and enemyListIndex records which
 * source battle sits at each position. Loading only appends to btlList, so ResetQuestData has to
 * clear a previous run first.
 */
using System.Collections.Generic;
using UnityEngine;
   

/// <summary>
/// クエストのデータ保持
/// </summary>
public class QuestData {

    /// <summary>
    /// Gold and experience rewards, set by the loaders and zeroed by ResetQuestData and by the
    /// introduction battle.
    /// </summary>
    private uint getGold = 0;
    public uint GetGold { get { return getGold; } }
    private uint getExp = 0;
    public uint GetExp { get { return getExp; } }

    /// <summary>
    /// Battle count from master data; in the training route btlList holds SETUP_BTL_NUM entries,
    /// which can differ from this count.
    /// </summary>
    private int battleCount = 0;
    /// <summary>戦闘回数</summary>
    public int BattleCount { get { return battleCount; } }

    int stageID = 0;
	/// <summary>ステージ番号</summary>
	public int StageID { get { return stageID; } }

    /// <summary>
    /// Stays INVALID_DIFFICULTY_TYPE until CreateQuestData loads a normal quest; the training
    /// loaders and ResetQuestData do not change it.
    /// </summary>
    private DifficultyType quizDifficultyType = DifficultyType.INVALID_DIFFICULTY_TYPE;
    public DifficultyType QuizDifficultyType { get { return quizDifficultyType; } }
    private bool isIntroductionBattle = false;
    public bool IsIntroductionBattle { get { return isIntroductionBattle; } }

    private string questName = string.Empty;
    public string QuestName { get { return questName; } }

    /// <summary>
    /// Set from the VBattle job type by both Init methods, and again by CreateQuestData.
    /// </summary>
    JobType jobType = JobType.INVALID_JOB_TYPE;

    /// <summary>戦闘データリスト</summary>
    List<BtlData> btlList = new List<BtlData>();

    /// <summary>ヴェネルビューリスト</summary>
    List<int> enemyListIndex = new List<int>();
    /// <summary>
    /// Source battle numbers in play order, one per btlList entry after a successful load, in the
    /// same shape the suspend loaders read from suspendData.enemyListIndex.
    /// </summary>
    public List<int> EnemyListIndex { get { return enemyListIndex; } }

    /// <summary>
    /// BTLデータ
    /// </summary>
    class BtlData
    {
        /// <summary>
        /// Keeps one battle's enemies, drops and oni type together, so that reordering btlList
        /// moves all three at once.
        /// </summary>
        public EnemyList enemyList;
        public DropDataList dropDataList;
        public OniType oniType;

        public BtlData(EnemyList ene , DropDataList drop , OniType type)
        {
           enemyList = ene;
           dropDataList = drop;
           oniType = type;
        }
    };

	//-----------------------------------------------------------------------------------------------------
	// public methods
	//-----------------------------------------------------------------------------------------------------

	/// <summary>
	/// 中断クエストのデータをクエストデータクラスに保存する
	/// </summary>
	/// <param name="suspendData">中断データ</param>
	public void InitFromSuspendData(BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData, int _questID, JobType _jobType = JobType.JT_NORMAL)
	{
		// The quest ID and the job type come from the current VBattle data, not from the
		// arguments.
		VBattleData vs = DataManager.GetVBattle();

		//-----------------------------------------------------------

		int questID = vs.JobID;
		jobType = vs.JobType;
		bool isTraining = (jobType == JobType.JT_TRAINING);

		//********************修練ルートか******************
		if(isTraining)
		{
			// Training battles are rebuilt directly in the saved order, so no sort step follows.
			CreateTrainingQuestDataFromSuspendData(suspendData);
		}
		//**************************************************
		else
		{
			// 修練ルート以外

			// クエストの読込
			CreateQuestData(questID, jobType);

			// 中断データの並び替え
			SortFromSuspendData(suspendData);
		}

		// Runs after either route, so SetDefeatEnemyIdx returns null for drops that were marked
		// before the suspend.
		SetValidateDropData(suspendData);
	}

	/// <summary>
	/// クエストの番号からクエストの説明を設定
	/// 
	/// _questID : 挑戦するクエストの番号
	/// </summary>
	/// <param name="_questID"></param>
	public void Init(int _questID, JobType _jobType = JobType.JT_NORMAL, bool _isTraining = false)
	{
		VBattleData vs = DataManager.GetVBattle();

		//-----------------------------------------------------------

		int questID = vs.JobID;
		jobType = vs.JobType;
		bool isTraining = (jobType == JobType.JT_TRAINING);
		
		//********************修練ルートか******************
		if(isTraining)
		{
			// The training loader orders its own battles, so the shuffle below is skipped.
			CreateTrainingQuestData(questID);
			return;
		}
		//**************************************************
		
		
		// 修練ルート以外

		// クエストの読込
		CreateQuestData(questID, _jobType);

		// 戦闘の並び替え
		ShuffleBattleData();
	}

    /// <summary>
    /// 一部リセット
    /// </summary>
	public void ResetQuestData()
	{
	    // btlList is emptied so that the next load starts from zero entries; questName, the
	    // difficulty and jobType keep their old values.
	    isIntroductionBattle = false;
        
	    getGold = 0;
	    getExp = 0;
	    battleCount = 0;

        btlList.Clear();
        if (enemyListIndex!=null)
        {
            enemyListIndex.Clear();
        }
	    stageID = 0;
	}

    /// <summary>
    /// 指定の戦闘回数のヴェネルビューを返す
    /// </summary>
    /// <param name="btlCount"></param>
    /// <returns></returns>
	public EnemyList GetEnemyList(int btlCount)
    {
        EnemyList _return = null;

        // A position that is out of range, including a negative one, returns null instead of
        // throwing.
        if (0 <= btlCount && btlCount < btlList.Count)
        {
            _return = btlList[btlCount].enemyList;
        }

        return _return;
    }

    /// <summary>
    /// 最後の戦闘の敵リストを取得
    /// </summary>
    /// <returns></returns>
    public EnemyList GetLastEnemyList()
    {
        // Needs at least one loaded battle: with an empty list count is -1 and the indexer throws.
        int count = (btlList.Count - 1);
        EnemyList last = btlList[count].enemyList;
        return last;
    }

    /// <summary>
    /// 指定の戦闘の有効な敵の数を返す
    /// </summary>
    /// <param name="btlCount"></param>
    /// <returns></returns>
    public int GetEnemyNum(int btlCount)
    {
        int num = 0;

        // Unlike the getters around it, btlCount is not range-checked here; each of the
        // MAX_ONI_COUNT slots whose id passes UnitBase.IsValidIdentify adds one.
        for (int in_col = 0; in_col < OniValues.MAX_ONI_COUNT; ++in_col)
        {
            if(UnitBase.IsValidIdentify(btlList[btlCount].enemyList.enemy[(int)in_col].id))
            {
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// ドロップデータリストを取得する
    /// </summary>
    /// <param name="btlCount"></param>
    /// <returns></returns>
    public DropDataList GetDropDataList(int btlCount)
    {
        DropDataList _return = null;

        if (0 <= btlCount && btlCount < btlList.Count)
        {
            _return = btlList[btlCount].dropDataList;
        }

        return _return;
    }

    /// <summary>
    /// 敵が敗北した時に、ドロップアイテムに敵のインデックスを入れる
    /// </summary>
    /// <param name="btlCount"></param>
    /// <param name="index"></param>
    public DropDataList.DropData SetDefeatEnemyIdx(int btlCount,int index, bool isBossParts)
    {
        DropDataList.DropData dropdata = null;

        if (0 <= btlCount && btlCount < btlList.Count)
        {
            // Forwards to the battle's drop list; null means the position is out of range, no drop
            // matched, or the drop was already valid.
            dropdata = btlList[btlCount].dropDataList.SetDefeatEnemyIdx(index, isBossParts);
        }

        return dropdata;
    }

    /// <summary>
    /// 指定の戦闘回数の鬼の種類を返す
    /// </summary>
    /// <param name="btlCount"></param>
    /// <returns></returns>
    public OniType GetOniType(int btlCount)
    {
        OniType _return = OniType.INVALID_ONI_TYPE;

        // A position that is out of range yields INVALID_ONI_TYPE.
        if (0 <= btlCount && btlCount < btlList.Count)
        {
            _return = btlList[btlCount].oniType;
        }

        return _return;
    }

    /// <summary>
    /// 導入戦データを設定
    /// </summary>
    void SetIntroductionBattle()
    {
        // Builds one fixed battle with no rewards: enemies 1, 2 and 3 at level 1 in the first
        // three slots, an empty drop list and OT_SMALL.
        questName = string.Empty;

        getGold = 0;
        getExp = 0;
        battleCount = 1;

        EnemyList enemyList = new EnemyList(EnemyType.ZAKO);
        EnemyList.Enemy[] enemyVal = new EnemyList.Enemy[OniValues.MAX_ONI_COUNT];

        for(int cnt = 0; cnt < OniValues.MAX_ONI_COUNT; ++cnt)
        {
            enemyVal[cnt] = new EnemyList.Enemy(0,0);
        }
		enemyVal[0].id = 1; enemyVal[0].lvl = 1;
		enemyVal[1].id = 2; enemyVal[1].lvl = 1;
		enemyVal[2].id = 3; enemyVal[2].lvl = 1;

        // Passes 0 and 1 to Set, as CreateQuestData does for its first battle.
        enemyList.Set(enemyVal , 0 , 1);

        DropDataList drop = new DropDataList();

        BtlData btlData = new BtlData(enemyList , drop, OniType.OT_SMALL);

        btlList.Add(btlData);

        // ResetQuestData clears isIntroductionBattle and stageID, but not the DeckManager flag.
        stageID = -1;
        isIntroductionBattle = true;
        DeckManager.Instance.IsIntroduction = true;
    }

    /// <summary>
    /// 式神の種類を返す
    /// </summary>
    /// <param name="oniType"></param>
    /// <returns></returns>
    public EnemyType GetJobEnemyType(OniType oniType)
    {
        EnemyType _return = EnemyType.INVALID;

        // Small oni map to ZAKO, every large variant to BOSS and mitama to MITAMA; any other
        // value, including INVALID_ONI_TYPE, returns EnemyType.INVALID.
        switch (oniType)
        {
            case OniType.OT_SMALL:
            case OniType.OT_SMALL_SKILL:
                _return = EnemyType.ZAKO;
                break;

            case OniType.OT_LARGE:
            case OniType.OT_LARGE_SKILL_1:
            case OniType.OT_LARGE_SKILL_2:
            case OniType.OT_LARGE_SKILL_3:
            case OniType.OT_LARGE_SKILL_4:
            case OniType.OT_LARGE_SKILL_5:
            case OniType.OT_LARGE_SKILL_6:
                _return = EnemyType.BOSS;
                break;

            case OniType.OT_MITAMA:
            case OniType.OT_MITAMA_SKILL:
                _return = EnemyType.MITAMA;
                break;

            default:
                break;
        }

        return _return;
    }

	/// <summary>
	/// クエストの読込み
	/// </summary>
	void CreateQuestData(int questID, JobType _jobType = JobType.JT_NORMAL)
	{
        // Quest ID 0 loads the built-in introduction battle instead of reading the tables.
        if (0 == questID)
        {
            SetIntroductionBattle();
            return;
        }

		// The _jobType argument is replaced here by the VBattle job type.
		jobType = DataManager.GetVBattle().JobType;

		// disposeIdを知る
		int disposeId = DataManager.GetVBattle().BranchDisposeID;

		// クエスト名、金・経験値の読込み
		questName = DataUtil.GetJobName(jobType, questID);
		getGold = DataUtil.GetJobGetHaku(jobType, questID);
		getExp = DataUtil.GetJobGetExperience(jobType, questID);

		// 戦闘数の読込み
		battleCount = DataUtil.GetJobBattleCount(jobType, questID, disposeId);
		
		// 難易度
		quizDifficultyType = DataUtil.GetJobDifficultyType(jobType, questID);

		// Each cnt appends one entry, so btlList stays in table order until Init shuffles it or
		// the suspend path sorts it.
		for( int cnt = 0; cnt < battleCount; ++cnt)
		{
			// 鬼のタイプを調べる
			OniType type = DataUtil.GetJobBattleOniType(jobType, questID, cnt, disposeId);

			// 敵のタイプを決定する
			EnemyType eneType = GetJobEnemyType(type);

			EnemyList enemyList = new EnemyList(eneType);
										
			EnemyList.Enemy[] enemyVal = new EnemyList.Enemy[OniValues.MAX_ONI_COUNT];
			
			for(int cnt2 = 0; cnt2 < OniValues.MAX_ONI_COUNT; ++cnt2)
			{
			    enemyVal[cnt2] = new EnemyList.Enemy(0,0);
			}
			
			// A boss battle fills only slot 0; other battles fill every slot but the last, which
			// keeps id 0 and level 0.
			if ( enemyList.isBoss == true )
			{
				// ボスの場合は、データシートのインデックスは特別な扱いで

				enemyVal[0].id = DataUtil.GetJobBattleOniID(jobType, questID, cnt, 0, disposeId);
				enemyVal[0].lvl = DataUtil.GetJobBattleOniLevel(jobType, questID, cnt, 0, disposeId);
			}
			else
			{
				// 通常敵は5体分のデータがある
				
				for(int num = 0; num < OniValues.MAX_ONI_COUNT - 1; ++num)
				{
					// IDとレベルは内部で保持

					enemyVal[num].id = DataUtil.GetJobBattleOniID(jobType, questID, cnt, num, disposeId);
					enemyVal[num].lvl = DataUtil.GetJobBattleOniLevel(jobType, questID, cnt, num, disposeId);
				}
			}

            // The training loaders pass their pass number fNum where this passes 1.
            enemyList.Set(enemyVal , cnt , 1);

            DropDataList dropList = new DropDataList();
            // Drops are looked up with the same battle index cnt.
            dropList.DecideDropData(questID, cnt, enemyList);

            BtlData btlData = new BtlData(enemyList , dropList , type);

            btlList.Add(btlData);
		}
		
		stageID = DataUtil.GetJobBattleBgID(jobType, questID);
	}

    /// <summary>
    /// バトルデータをシャッフル 
    /// </summary>
    void ShuffleBattleData()
    {
        // Keeps the first and last battles in place and shuffles those in between. With five
        // battles, battle 0 stays first, battles 1 to 3 are drawn at random without repeats and
        // battle 4 is appended, giving an order such as 0, 2, 3, 1, 4. Needs at least one battle,
        // because btlList[0] is read unconditionally.
        enemyListIndex.Clear();
        List<BtlData> tmp = new List<BtlData>();
    
        //最初の戦闘はそのまま
        tmp.Add(btlList[0]);
        enemyListIndex.Add(0);
        // With one or two battles there is no middle, so the loaded order is kept.
        if (btlList.Count >= 3)
        {
            //一回戦と最終回戦を除いた戦闘を配列に入れる
            List<BtlData> tmp2 = new List<BtlData>();
            for (int i = 1; i < btlList.Count - 1; ++i)
            {
                tmp2.Add(btlList[i]);
            }
            for (int i = 1; i < btlList.Count - 1; ++i)
            {
                // With int arguments Random.Range excludes the upper bound, so val is always a
                // valid index into the shrinking tmp2.
                int val = Random.Range(0, tmp2.Count);
                BtlData btl = tmp2[val];
                tmp.Add(btl);
                // Middle positions record enemyList.btlNo, while the first and last positions
                // record their list indices 0 and Count - 1.
                enemyListIndex.Add(btl.enemyList.btlNo);
                Debug.Log(string.Format("******************\n"+
                                        " BATTLE INDEX :: {0}",
                                        btl.enemyList.btlNo));

                //入れ終わったものは除外する
                tmp2.RemoveAt(val);
            }
        }


        // This check keeps a single battle from being added a second time as the last battle.
        if (btlList.Count > 1)
        {
            //一番最後の戦闘を最終戦闘として配列に入れる
            int num = (btlList.Count - 1);
            tmp.Add(btlList[num]);
            enemyListIndex.Add(num);
        }

        //並び替えた配列をコピーする
        btlList = tmp;
    }
 
	//--------------------------
	
	/// <summary>
	/// 有効なドロップデータを設定
	/// </summary>
	private void SetValidateDropData(BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData)
	{
		// The flag arrays are indexed by battle position; GetDropDataList returns null past the
		// end, so positions beyond the loaded battles are skipped.
		if(suspendData == null)
		{
			return;
		}
		
		bool[] bpBrokenFlags;
		
		// ボスパーツ1
		bpBrokenFlags = suspendData.bossPartsBreakFlags1;
		// A set flag in bossPartsBreakFlags1 validates the ordinary drops of that battle, those
		// with isBossParts false.
		if(bpBrokenFlags != null)
		{
			for(int i = 0; i < bpBrokenFlags.Length; ++i)
			{
				if(!bpBrokenFlags[i])
				{
					continue;
				}
				
				DropDataList drops = GetDropDataList(i);
				if(drops != null)
				{
					List<DropDataList.DropData> dropsInner = drops.GetDropDataList();
					foreach(DropDataList.DropData data in dropsInner)
					{
						if(!data.isBossParts)
						{
							data.isValid = true;
						}
					}
				}
			}
		}
		
		// ボスパーツ2
		bpBrokenFlags = suspendData.bossPartsBreakFlags2;
		// bossPartsBreakFlags2 does the same for the boss-parts drops.
		if(bpBrokenFlags != null)
		{
			for(int i = 0; i < bpBrokenFlags.Length; ++i)
			{
				if(!bpBrokenFlags[i])
				{
					continue;
				}
				
				DropDataList drops = GetDropDataList(i);
				if(drops != null)
				{
					List<DropDataList.DropData> dropsInner = drops.GetDropDataList();
					foreach(var data in dropsInner)
					{
						if(data.isBossParts)
						{
							data.isValid = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 中断データから戦闘データの並び替え
	/// </summary>
	private void SortFromSuspendData(BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData)
	{
		if(suspendData == null)
		{
			return;
		}
		
        // Cleared before the checks, so on any early exit it stays empty while btlList keeps its
        // table order.
        enemyListIndex.Clear();
		Debug.Log("戦闘データ長. :: " + suspendData.enemyListIndex.Length + ", / " + btlList.Count);
	
		// The saved order is applied only when it has exactly one entry per loaded battle.
		if(suspendData.enemyListIndex.Length == btlList.Count)
		{
			List<BtlData> retList = new List<BtlData>();
			for(int i = 0; i < suspendData.enemyListIndex.Length; ++i)
			{	
				// Any index at or past the count stops the method before btlList changes. Repeated
				// indices pass this check and place the same BtlData at several positions.
				if(suspendData.enemyListIndex[i] >= btlList.Count)
				{
					return;
				}
			}
			// For example, a saved order of 0, 2, 1 over three battles puts table battle 2 at
			// position 1 and table battle 1 at position 2.
			for(int index = 0; index < btlList.Count; ++index) 
			{
				int j = suspendData.enemyListIndex[index];
				retList.Add(btlList[j]);
				Debug.Log(j);
	            enemyListIndex.Add(j);
			}
			
			btlList = retList;
		}
	}
	
	//--------------------------
	
	/// <summary>
	/// 修練ルートのクエストの読込み
	/// </summary>
	void CreateTrainingQuestData(int questID)
	{
		// The training route fixes battle 0 first and battleCount - 1 last, shuffles the battles
		// between them, and then builds SETUP_BTL_NUM entries by cycling through that order.
		FArrayTrainingJobData trainingJobMaster = DataManager.GetArrayTrainingJob();
		FArrayTrainingRankData trainingRankList = DataManager.GetArrayTrainingRank();
		
		int belongTrainingRankID = trainingJobMaster.GetBelongTrainingRankID(questID);
		
		// クエスト名、金・経験値の読込み
		questName = trainingRankList.GetName(belongTrainingRankID);
		getGold = trainingJobMaster.GetGetHaku(questID);
		getExp = trainingJobMaster.GetGetExperience(questID);
		
		// 戦闘数の読込み
		battleCount = trainingJobMaster.GetBattleCount(questID);

		// Needs a battleCount of at least one: with zero, the last-slot write and the modulo below
		// both fail. With one, both writes hit slot 0 and nothing is shuffled.
		int[] battleList = new int[battleCount];

		// 2戦目以降 ～ 最終戦闘の前
		List<int> shuffledList = new List<int>();

		//最初と最後を除いた中間の戦闘
		for(int cnt = 1; cnt < battleCount - 1; ++cnt)
		{
			shuffledList.Add(cnt);
		}

		//まず最初と最後に決められた戦闘数をいれる
		battleList[0] = 0;
		battleList[battleCount - 1] = battleCount - 1;

		//中間の戦闘を入れる
		for (int i = 1; i < battleCount - 1; ++i)
		{
			int val = Random.Range(0, shuffledList.Count);
			battleList[i] = shuffledList[val];
			shuffledList.RemoveAt(val);
		}

		// Only enemyListIndex is cleared here; btlList is appended to, so it keeps any earlier
		// battles unless ResetQuestData ran first.
		enemyListIndex.Clear();

		// 戦闘のデータを設定
		int SETUP_BTL_NUM = DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_END_SAFETY);


        // SETUP_BTL_NUM comes from the adjust parameters and sets how many entries are built,
        // independent of battleCount. For example, with battleCount 4 and cnt 6, btlNo is
        // battleList[2] and fNum is 6 / 4 + 1 = 2, the second pass through the same shuffled
        // order.
        for (int cnt = 0; cnt < SETUP_BTL_NUM; ++cnt)
        {
            // 戦闘回数がどの順番目の戦闘データか
            int btlNo = battleList[cnt % battleCount];
            int fNum = (cnt / battleCount) + 1;

            // 情報の読込み・保存
            EnemyType enemyType = JobSelectUtil.GetTrainingEnemyType(questID, btlNo);

            EnemyList enemyList = new EnemyList(enemyType);

            EnemyList.Enemy[] enemyVal = new EnemyList.Enemy[OniValues.MAX_ONI_COUNT];

            for(int cnt2 = 0; cnt2 < OniValues.MAX_ONI_COUNT; ++cnt2)
			{
			    enemyVal[cnt2] = new EnemyList.Enemy(0,0);
			}

            if (enemyList.isBoss)
            {
                // ボスの場合は、データシートのインデックスは特別な扱い
                enemyVal[0].id = trainingJobMaster.GetBattleEnemyID(questID, btlNo, 0);
                enemyVal[0].lvl = trainingJobMaster.GetBattleEnemyLevel(questID, btlNo, 0);
            }
            else
            {
                // 通常敵は5体分のデータがある
                for (int num = 0; num < OniValues.MAX_ONI_COUNT - 1; ++num)
                {
                    enemyVal[num].id = trainingJobMaster.GetBattleEnemyID(questID, btlNo, num);
                    enemyVal[num].lvl = trainingJobMaster.GetBattleEnemyLevel(questID, btlNo, num);
                }
            }

            enemyList.Set(enemyVal , cnt , fNum);

            DropDataList drops = new DropDataList();
            // Drops are looked up by the running position cnt, not by btlNo.
            drops.DecideDropData(questID, cnt, enemyList);

            BtlData btlData = new BtlData(enemyList , drops, trainingJobMaster.GetBattleEnemyType(questID, btlNo));

            btlList.Add(btlData);

            // クエストで戦うバトルのIDを保存
            enemyListIndex.Add(btlNo);
        }

		// The background stage comes from the training table, not from DataUtil.
		stageID = trainingJobMaster.GetBattleBgID(questID);
	}

	/// <summary>
	/// 中断データから修練ルートのクエストの読込み
	/// </summary>
	void CreateTrainingQuestDataFromSuspendData(BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData)
	{
		// Without suspend data nothing is loaded and btlList is left as it was.
		if(suspendData == null)
		{
			return;
		}

		enemyListIndex.Clear();

		FArrayTrainingJobData trainingJobMaster = DataManager.GetArrayTrainingJob();
		FArrayTrainingRankData trainingRankList = DataManager.GetArrayTrainingRank();

		// Unlike the other loaders, this one takes the quest ID from the suspend data.
		int questID = suspendData.questID;
		int belongTrainingRankID = trainingJobMaster.GetBelongTrainingRankID(questID);

		// クエスト名、金・経験値の読込み
		questName = trainingRankList.GetName(belongTrainingRankID);
		getGold = trainingJobMaster.GetGetHaku(questID);
		getExp = trainingJobMaster.GetGetExperience(questID);

		// 戦闘数の読込み
		battleCount = trainingJobMaster.GetBattleCount(questID);

		// 戦闘のデータを設定
		int SETUP_BTL_NUM = DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_END_SAFETY);
		// The saved order is used as it is, so it must hold at least SETUP_BTL_NUM entries, each a
		// battle number the training tables accept.
		int[] battleList = suspendData.enemyListIndex;

		for (int cnt = 0; cnt < SETUP_BTL_NUM; ++cnt)
		{
			// 中断時の並び順の戦闘データ
			int btlNo = battleList[cnt];
			// Uses the same formula as CreateTrainingQuestData, so each position gets the same
			// pass number it had before the suspend.
			int fNum = (cnt / battleCount) + 1;

			// 情報の読込み・保存
			EnemyType enemyType = JobSelectUtil.GetTrainingEnemyType(questID, btlNo);

			EnemyList enemyList = new EnemyList(enemyType);

			EnemyList.Enemy[] enemyVal = new EnemyList.Enemy[OniValues.MAX_ONI_COUNT];

			for(int cnt2 = 0; cnt2 < OniValues.MAX_ONI_COUNT; ++cnt2)
			{
				enemyVal[cnt2] = new EnemyList.Enemy(0,0);
			}

			if (enemyList.isBoss)
			{
				// ボスの場合は、データシートのインデックスは特別な扱い
				enemyVal[0].id = trainingJobMaster.GetBattleEnemyID(questID, btlNo, 0);
				enemyVal[0].lvl = trainingJobMaster.GetBattleEnemyLevel(questID, btlNo, 0);
			}
			else
			{
				// 通常敵は5体分のデータがある
				for (int num = 0; num < OniValues.MAX_ONI_COUNT - 1; ++num)
				{
					enemyVal[num].id = trainingJobMaster.GetBattleEnemyID(questID, btlNo, num);
					enemyVal[num].lvl = trainingJobMaster.GetBattleEnemyLevel(questID, btlNo, num);
				}
			}

			enemyList.Set(enemyVal , cnt , fNum);

			DropDataList drops = new DropDataList();
			drops.DecideDropData(questID, cnt, enemyList);

			BtlData btlData = new BtlData(enemyList , drops, trainingJobMaster.GetBattleEnemyType(questID, btlNo));

			btlList.Add(btlData);

			// クエストで戦うバトルのIDを保存
			enemyListIndex.Add(btlNo);
		}

		stageID = trainingJobMaster.GetBattleBgID(questID);
	}
}

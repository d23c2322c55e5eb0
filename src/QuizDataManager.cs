/*
 * Picks quiz questions for battles and training: it asks DataManager to reserve question data by
 * difficulty mix, then draws questions at random from in-memory pools of category and index
 * entries and writes them into QuizData and OXQuizData records. Callers set the difficulty with
 * Init or a training id, wait until IsBuildQuizData is true, rebuild the pools with Reset4SelFlags
 * and Reset2SelFlags, then draw with Set4SelQuizData and Set2SelQuizData; each random draw removes
 * its entry. A static history of recently chosen four-choice QIDs, filled by SetSelectQuizID,
 * keeps those questions out of later four-choice pools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuizDataManager : MonoBehaviour {

	/// <summary>
	/// Bounds for percent after the stored rate is divided by 100; e.g. 4550 becomes 45.5, while 50
	/// gives 0.5 and is raised to 1.
	/// </summary>
	private const float MinCorrectRatio = 1.0f;
    private const float MaxCorrectRatio = 99.0f;
    private const int _2selQuizDataType = 2;
    private const int QuizGetNum = 10;
    
    /// <summary>
    /// Pool sizes at or below these count as short in IsNeedBuildQuizData.
    /// </summary>
    private const int MinReserveQuizDataNum = 6;
    private const int MinReserve2SelQuizDataNum = 10;

    //4択クイズデータ、2択クイズデータ
    private FArrayQuiz4SelData quiz4SelData = null;
    /// <summary>
    /// Reassigned to the table of the category being read before each use, so it holds no state
    /// between calls.
    /// </summary>
    private FArrayQuiz2SelData quiz2SelData = null;
    
    // ランダム用リストクラス
    private class QuizID
    {
        public QuizCategory category;
        /// <summary>
        /// Index into the category's question array, not the question's QID; GetQID converts one to
        /// the other.
        /// </summary>
        public int quizID;
        public QuizID(QuizCategory cate, int id)
        {
            category = cate;
            quizID = id;
        }
    }
    //4択リストインデックス、2択リストインデックス
    private List<QuizID> quiz4SelIDList = new List<QuizID>();
    /// <summary>
    /// Two-choice pools: the first serves QD_START, the second every other difficulty.
    /// </summary>
    private List<QuizID> quiz2SelBegIDList = new List<QuizID>();
    private List<QuizID> quiz2SelMedIDList = new List<QuizID>();
    /// <summary>
    /// Set by Init before the reserve reset, which reads it to choose the adjust-param block.
    /// </summary>
    private DifficultyType difficultyType = DifficultyType.INVALID_DIFFICULTY_TYPE;

    // 選択済み4択クイズデータ リストクラス
    public int MaxSelectedQuizIDNum = 100;//クイズマックス数
    /// <summary>
    /// History entries key on category plus the QID from GetQID, unlike QuizID, which keeps an
    /// array index.
    /// </summary>
    private class SelectedQuizID
    {
        public QuizCategory category;
        public uint quizID;
        public SelectedQuizID(QuizCategory cate, uint id)
        {
            category = cate;
            quizID = id;
        }
    }
    // 選択済み4択クイズデータ リスト
    static private List<SelectedQuizID> select4SelQuizIDList = new List<SelectedQuizID>();

    /// <summary>
    /// Any difficulty other than QD_START, including QD_HIGH, selects the medium pool.
    /// </summary>
    private List<QuizID> quiz2SelIDList(QuizDifficulty diffi)
    {
        return (diffi == QuizDifficulty.QD_START) ? quiz2SelBegIDList : quiz2SelMedIDList;
    }
    /// <summary>
    /// Appends to the recent-pick history, dropping the oldest entry once the count reaches
    /// MaxSelectedQuizIDNum. The list is static, so the history outlives this component, while the
    /// cap is read from whichever instance makes the call.
    /// </summary>
    public void SetSelectQuizID(QuizData quizData)
    {
        if (select4SelQuizIDList.Count >= MaxSelectedQuizIDNum)
        {
            select4SelQuizIDList.RemoveAt(0);
        }
        SelectedQuizID sqid = new SelectedQuizID(quizData.quizKind, quizData.quizDataID);
        select4SelQuizIDList.Add(sqid);
        Debug.Log(string.Format("++++++++++++ クイズ選択リスト ++++++++++++\n総数::{0}, クイズジャンル::{1}, クイズ ID::{2}, \n問題文::{3}",
                                select4SelQuizIDList.Count, quizData.quizKind, quizData.quizDataID, quizData.quizString));
    }
    // すでに選択されたクイズであるかどうかのチェック
    private bool isAlreadySelected(QuizCategory qc, uint id)
    {
        // A match needs both category and QID, so the same QID in another category is not
        // excluded.
        bool isAlready = false;
        for (int i = 0; i < select4SelQuizIDList.Count; ++i)
        {
            if (qc == select4SelQuizIDList[i].category && id == select4SelQuizIDList[i].quizID)
            {
                isAlready = true;
            }
        }
        return isAlready;
    }
    /// <summary>
    /// True when either two-choice pool is down to 10 or fewer entries; exactly 10 already counts
    /// as short.
    /// </summary>
    private bool IsNeedBuildQuiz2SelData()
    {
        // データ不足
        return (quiz2SelIDList(QuizDifficulty.QD_START).Count <= MinReserve2SelQuizDataNum
             || quiz2SelIDList(QuizDifficulty.QD_MEDIUM).Count <= MinReserve2SelQuizDataNum);
    }
    public bool IsNeedBuildQuizData()
    {
        // E.g. a four-choice pool of 6 entries, or either two-choice pool at 10, asks for a
        // rebuild.
        return (quiz4SelIDList.Count <= MinReserveQuizDataNum || IsNeedBuildQuiz2SelData());
    }
    public bool IsBuildQuizData()
    {
        // Stops at the first data type DataManager has not built yet; the coroutine below polls
        // this once per frame.
        bool flag = true;
        // Relies on the FixDataType values from FDT_QUIZ_4SEL_SPORTS to FDT_QUIZ_2SEL_EVENT being
        // contiguous.
        for (FixDataType type = FixDataType.FDT_QUIZ_4SEL_SPORTS; (int)type <= (int)FixDataType.FDT_QUIZ_2SEL_EVENT; type++)
        {
            if (!DataManager.Instance.IsBuild(type))
            {
                flag = false;
                break;
            }
        }
        return flag;
    }

    //++ BTS用
    public void InitForTraining(int trainingID) {
        // 探索予約領域リセット
        ResetReservedQuizBufForTraining(trainingID);
        // 脱出予約領域リセット
        ResetReserved2SelQuizBuf();
    }

    public void ResetReservedQuizBufForTraining(int id)
    {
        FArrayTrainingJobData arrayTraining = DataManager.GetArrayTrainingJob();
        SetDataOption setDataOption = new SetDataOption();

        // Each difficulty's reserve count is its rate times the weight; e.g. rates 2, 1 and 0 with
        // weight 3 give 6, 3 and 0 and a pickup of 9.
        byte weight = arrayTraining.GetQuestionWeight(id);
        // Sized to MAX_QUIZ_DIFFICULTY and indexed by each difficulty's numeric value.
        setDataOption.m_quiz_4sel_difficulty = new int[(int)QuizDifficulty.MAX_QUIZ_DIFFICULTY];
        // 難易度ごとの取得可能数
        int start = arrayTraining.GetQuestionBegginerRate(id) * weight;
        setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_START] = start;
        int middle = arrayTraining.GetQuestionMediumRate(id) * weight;
        setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_MEDIUM] = middle;
        int high = arrayTraining.GetQuestionHighRate(id) * weight;
        setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_HIGH] = high;
        // 一度に出すもの
        setDataOption.m_quiz_4sel_rate = weight;
        // プール内データ数は全部を加算
        setDataOption.m_quiz_4sel_pickup = start + middle + high;

        // 各ジャンル取得しない
        setDataOption.m_quiz_4sel_id = 0;
        setDataOption.m_quiz_2sel_id = 0;
        setDataOption.m_quiz_multi_id = 0;
        // データ設定
        DataManager.Instance.ResetQuiz4Sel(setDataOption);
    }
    //--

    public void Init(DifficultyType dt)
    {
        // Must be stored before the reset below, because ResetReserved4SelQuizBuf reads it to pick
        // the ratios.
        difficultyType = dt;
        // 探索予約領域リセット
        ResetReservedQuizBuf();
    }

    /// <summary>
    /// Coroutine that restores a suspended battle's four-choice quizzes. Each saved quiz is
    /// reserved alone by its ID, and once the data is built it is read at index 0 of its saved
    /// category, bypassing the pool. Afterwards the normal reserve and pools are rebuilt, the slot
    /// at selectKindIndex is redrawn at random, and the callback runs once ResourceManager is idle.
    /// quizData needs at least as many elements as the saved list, and more than selectKindIndex.
    /// </summary>
    public IEnumerator InitFromSuspendData(BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData, QuizData[] quizData, DifficultyType qDifficulty, FinishBuildQuizDataCallback func)
    {
        if (suspendData != null && suspendData.quizData != null)
        {
            BtlSuspend.S_BTL_QUIZ_DATA[] qData = suspendData.quizData;
            for (int i = 0; i < qData.Length; ++i)
            {
                SetDataOption option = new SetDataOption();

                // A one-question reserve limited to the saved ID.
                option.m_quiz_4sel_pickup = 1;
                option.m_quiz_4sel_rate = 1;

                option.m_quiz_4sel_id = (int)qData[i].quizID;
                DataManager.Instance.ResetQuiz4Sel(option);
                // Waits one frame at a time until every quiz table is built before reading the
                // data.
                while (!IsBuildQuizData()) { yield return null; }

                // isCheckBuffer false keeps an empty pool from triggering a fresh reserve in the
                // middle of the restore.
                Set4SelQuizData(quizData[i], false, 0, (QuizCategory)qData[i].quizCategory, false);
            }
        }

        // 探索の初期化
        Init(qDifficulty);
        // 取得可能な状態になるまで待つ
        while (!IsBuildQuizData()) { yield return null; }
        // クイズフラグリセット
        Reset4SelFlags();
        // Pools are rebuilt only after the new reserve is built, so they index the fresh data.
        Reset2SelFlags();
        if (suspendData != null)
        {
            // Only 0 to 3 are redrawn; any other value, such as a negative one, keeps all restored
            // quizzes.
            int idx = suspendData.selectKindIndex;  // 選択中の項目のインデックス
            if (0 <= idx && idx < 4)
            {
                // quizIndex -1 with the invalid category forces a random draw from the rebuilt
                // pool, replacing the restored quiz in that slot.
                Set4SelQuizData(quizData[idx], false, -1, QuizCategory.INVALID_GUIZ_CATEGORY, true);
            }
        }
        while (ResourceManager.Instance.IsBusy()) { yield return null; }
        // 処理終了通知
        if (func != null)
        {
            func();
            func = null;
        }
    }

    public void ResetReservedQuizBuf()
    {
        ResetReserved4SelQuizBuf();
        ResetReserved2SelQuizBuf();
    }

    public void ResetReserved4SelQuizBuf()
    {
        // Stays null outside introduction when the difficulty is outside BEGINNER to ETERNITY, and
        // that null is passed to ResetQuiz4Sel as is.
        SetDataOption setDataOption = null;
        if (DeckManager.Instance.IsIntroduction)
        {
            AdjustParam ap = DataManager.Instance.adjust_param;
            setDataOption = new SetDataOption();
            setDataOption.m_quiz_4sel_pickup = ap.GetValue(E_PARAM.BTL_FOUR_QUIZ_PICKUP);   // 取得数
            setDataOption.m_quiz_4sel_difficulty = new int[(int)QuizDifficulty.MAX_QUIZ_DIFFICULTY];
            setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_START] = setDataOption.m_quiz_4sel_pickup; // 初級詰め込む
            setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_MEDIUM] = 0;    // 中級 ゼロ
            setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_HIGH] = 0;      // 高級 ゼロ
            setDataOption.m_quiz_4sel_rate = 1; // 一度に出すものも一問になる
            setDataOption.m_quiz_4sel_id = 0;   // 指定なし
        }
        else if (DifficultyType.BEGINNER <= difficultyType && difficultyType <= DifficultyType.ETERNITY)  // ２択用データは省く
        {
            setDataOption = new SetDataOption();
            AdjustParam ap = DataManager.Instance.adjust_param;
            // The stride of four assumes each difficulty's start, middle, high and chance params
            // sit four entries after the previous difficulty's; a difficulty whose value is 1
            // reads the BEGINNER params directly.
            int offset = 4 * ((int)difficultyType - 1);
            setDataOption.m_quiz_4sel_difficulty = new int[(int)QuizDifficulty.MAX_QUIZ_DIFFICULTY];
            int start = ap.GetValue((E_PARAM)(E_PARAM.BEGINNER_START_QUIZ_RATIO + offset));
            int middle = ap.GetValue((E_PARAM)(E_PARAM.BEGINNER_MIDDLE_QUIZ_RATIO + offset));
            int high = ap.GetValue((E_PARAM)(E_PARAM.BEGINNER_HIGH_QUIZ_RATIO + offset));
            setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_START] = start;
            setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_MEDIUM] = middle;
            setDataOption.m_quiz_4sel_difficulty[(int)QuizDifficulty.QD_HIGH] = high;
            setDataOption.m_quiz_4sel_rate = ap.GetValue((E_PARAM)(E_PARAM.BEGINNER_QUIZ_CHANCE + offset));
            // Pickup is the ratio sum times the chance; e.g. ratios 3, 2 and 1 with chance 2 give
            // 12.
            setDataOption.m_quiz_4sel_pickup = start * setDataOption.m_quiz_4sel_rate + middle * setDataOption.m_quiz_4sel_rate + high * setDataOption.m_quiz_4sel_rate;
            setDataOption.m_quiz_4sel_id = 0;   // 指定なし

            // それ以外は予約なし
            setDataOption.m_quiz_2sel_id = 0;
            setDataOption.m_quiz_multi_id = 0;
        }
        DataManager.Instance.ResetQuiz4Sel(setDataOption);
    }
    public void ResetReserved2SelQuizBuf()
    {
        SetDataOption setDataOption = null;
        // Passes a null option every time, whatever the difficulty.
        DataManager.Instance.ResetQuiz2Sel(setDataOption);
    }
    public delegate void FinishBuildQuizDataCallback();
    /// <summary>
    /// Fills one QuizData with a four-choice question. An explicit index plus category is read
    /// directly and leaves the pool untouched; otherwise an entry is drawn at random and removed.
    /// The correct answer goes to a random slot and the three wrong answers are shuffled into the
    /// others, so isAnswer and ansString of every slot are overwritten, while isValid is not.
    /// </summary>
    public void Set4SelQuizData(QuizData quizData, bool isDifficultyEasy = false, int quizIndex = -1, QuizCategory quizCategory = QuizCategory.INVALID_GUIZ_CATEGORY, bool isCheckBuffer = true)
    {
        // Requests a new reserve from DataManager when the pool is empty; the pool itself is
        // rebuilt only by Reset4SelFlags.
        if (isCheckBuffer && Check4SelQuizData()) {
            //予約数不足
        }

        int quizID = -1;
        QuizCategory category = QuizCategory.INVALID_GUIZ_CATEGORY;
        // Both must be set; a valid index with the invalid category still takes the random path.
        if (quizIndex != -1 && quizCategory != QuizCategory.INVALID_GUIZ_CATEGORY)
        {
            quizID = quizIndex;
            category = quizCategory;
        }
        else
        {
            // 難易度指定
            if (isDifficultyEasy)
            {
				// Starting at QD_HIGH makes the loop below draw at least once.
				QuizDifficulty _qDifficult = QuizDifficulty.QD_HIGH;
				int cnt   = 0;
                int listNum = quiz4SelIDList.Count;

				int target = 0;
				// Redraws until a QD_START question turns up or as many draws have been made as
				// the pool has entries; draws repeat with replacement, so a pool holding beginner
				// questions can still end on a harder one.
				while(_qDifficult != QuizDifficulty.QD_START)
				{
	                target  = Random.Range(0,quiz4SelIDList.Count);
	                quizID  = quiz4SelIDList[target].quizID;
	                category= quiz4SelIDList[target].category;
	                quiz4SelData = DataManager.GetArrayQuiz4Sel(category);
	                _qDifficult = quiz4SelData.GetDifficulty( quizID );

	                ++cnt;
				    if( listNum <= cnt )
				    {
				        break;
				    }
				}
				// Only the last drawn entry is removed, whatever its difficulty.
				quiz4SelIDList.RemoveAt(target);

            }
            else
            {
                    int target = Random.Range(0,quiz4SelIDList.Count);
                    quizID = quiz4SelIDList[target].quizID;
                    category = quiz4SelIDList[target].category;
                quiz4SelIDList.RemoveAt(target);
            }
        }
        // Needed for the explicit-index path, which has not loaded the category table yet.
        quiz4SelData = DataManager.GetArrayQuiz4Sel(category);
        // 問題を取得
        quizData.quizDataID = quiz4SelData.GetQID( quizID );
        quizData.quizString = quiz4SelData.GetQuestion( quizID );
        // 回答をランダムで取得
        int selAnsID = Random.Range( 0, QuizData.quizAnswerNum );
        quizData.candidate[selAnsID].isAnswer = true;
        quizData.candidate[selAnsID].ansString = quiz4SelData.GetAnswer( quizID, 0 );
        // 不正解
        int num = QuizData.quizAnswerNum - 1;
        List<string> wrongList = new List<string>();
        // Answers 1 to 3 are the wrong ones; empty strings are dropped, and a shortfall is logged
        // and padded back to three with empty strings.
        for( int i = 0; i < num; i++ ) {
            string wrongStr = quiz4SelData.GetAnswer( quizID, i + 1 );
            if( wrongStr != string.Empty ) {
                wrongList.Add( wrongStr );
            }
        }
        if( wrongList.Count < 3 ) {
            Debug.LogError(string.Format("誤答数が少ないです!!::{0}", quizData.quizString));
            while( wrongList.Count < 3 ) {
                wrongList.Add( string.Empty );
            }
        }
        string quizLog = string.Format("Category :: {0}, QuizID :: {1}", category, quizID);
        Debug.Log(quizLog);
        int num0 = 0;
        int num1 = num;
        int seltgt = 0;
        // Three passes fill the slots in ascending order, stepping over the correct slot, each
        // taking a random remaining wrong answer; e.g. with the correct answer in slot 1 the wrong
        // ones go to slots 0, 2 and 3.
        while( num0 < num1 )
        {
            int wrongSel = Random.Range( 0, wrongList.Count );
            num0++;
            // A single step suffices because slots are visited in order, so the correct slot is
            // met at most once.
            seltgt = (seltgt == selAnsID) ? seltgt + 1 : seltgt;
            string wrongLog = string.Format("List1 size :: {0}, index :: {1}, List2 size :: {2}, index :: {3}",
                                                wrongList.Count, wrongSel, quizData.candidate.Length, seltgt);
            Debug.Log(wrongLog);
            quizData.candidate[seltgt].ansString = wrongList[wrongSel];
            quizData.candidate[seltgt].isAnswer = false;
            ++seltgt;
            // Removing the used string gives each wrong answer exactly one slot.
            wrongList.RemoveAt( wrongSel );
        }
        // クイズ詳細を設定
        // 難易度を取得
        quizData.quizDifficult = quiz4SelData.GetDifficulty( quizID );
        // クイズジャンルを取得
        quizData.quizKind = category;
        // 正解率を設定
        quizData.percent = Mathf.Clamp( quiz4SelData.GetCorrectRate( quizID ) / 100f, MinCorrectRatio, MaxCorrectRatio );
    }

    /// <summary>
    /// Draws and removes a random entry from the pool chosen by difficulty, then fills the record
    /// from the two-choice table for that category and difficulty.
    /// </summary>
    public void Set2SelQuizData(OXQuizData quizData, QuizDifficulty difficult)
    {
        // Requests a fresh two-choice reserve when a pool is empty; the pools themselves are
        // refilled only by Reset2SelFlags.
        if (Check2SelQuizData()) {
        }
        // ランダム取得
        int index = Random.Range( 0, quiz2SelIDList(difficult).Count );
        int quizID = quiz2SelIDList(difficult)[index].quizID;
        QuizCategory category = quiz2SelIDList(difficult)[index].category;
        quiz2SelIDList(difficult).RemoveAt(index);
        // データの格納
        quiz2SelData = DataManager.GetArrayQuiz2Sel(category);
        quizData.quizDataID = quiz2SelData.GetQID( difficult, quizID );
        quizData.isAnswerCircle = quiz2SelData.GetCorrect( difficult, quizID );
        quizData.quizString = quiz2SelData.GetQuestion( difficult, quizID );
        // 難易度を取得
        quizData.quizDifficult = quiz2SelData.GetDifficulty( difficult, quizID );
        // クイズジャンルを取得
        quizData.quizKind = category;
        // 正解率を設定
        quizData.percent = Mathf.Clamp( quiz2SelData.GetCorrectRate( difficult, quizID ) / 100f, MinCorrectRatio, MaxCorrectRatio );
    }
    
    /// <summary>
    /// Rebuilds the four-choice pool from every category's QUESTION_NUM entries, leaving out any
    /// whose QID is in the recent history; each entry keeps the array index, not the QID.
    /// </summary>
    public void Reset4SelFlags()
    {
        quiz4SelIDList.Clear();

        for (int i = 0; i < (int)QuizCategory.MAX_QUIZ_CATEGORY; ++i)
        {
            int quizNum = FArrayQuiz4SelData.QUESTION_NUM;
            QuizCategory category = (QuizCategory)i;
            quiz4SelData = DataManager.GetArrayQuiz4Sel(category);
            for (int j = 0; j < quizNum; j++)
            {
                uint quizID = quiz4SelData.GetQID(j);
                // クイズ選択リストに入っていないならば
                if (!isAlreadySelected(category, quizID))
                {
                    QuizID data = new QuizID(category, j);
                    quiz4SelIDList.Add(data);
                }
            }
        }
    }
    /// <summary>
    /// Refills both two-choice pools with indexes 0 to 7 of every category, with no history check.
    /// </summary>
    public void Reset2SelFlags()
    {
        quiz2SelIDList( QuizDifficulty.QD_START ).Clear();
        quiz2SelIDList( QuizDifficulty.QD_MEDIUM ).Clear();
        // それぞれの難易度のクイズをとってくるように
		for(int seek_level = 0; seek_level < 2; ++seek_level)
		{
			// Levels 0 and 1 are cast to QuizDifficulty, and quiz2SelIDList sends any level other
			// than QD_START to the medium pool.
			quiz2SelIDList((QuizDifficulty)seek_level).Clear();
			for(int j = 0; j < (int)QuizCategory.MAX_QUIZ_CATEGORY; ++j)
			{
				// Eight entries per category per level; e.g. with 10 categories each pool holds
				// 80.
				int quizNum = 8;
				for(int i = 0; i < quizNum; ++i)
				{
					QuizID data = new QuizID((QuizCategory)j, i);
					quiz2SelIDList((QuizDifficulty)seek_level).Add(data);
				}
			}
		}
	}
    /// <summary>
    /// Returns true when the pool was empty and a new reserve was requested.
    /// </summary>
    private bool Check4SelQuizData() {
        bool isReserved = false;
        // 取得できるデータが無くなったか確認
        if (quiz4SelIDList.Count == 0) {
            ResetReserved4SelQuizBuf();
            isReserved = true;
        }
        return isReserved;
    }
    private bool Check2SelQuizData() {
        bool isReserved = false;
        // Checks every difficulty but the last, and each one maps to one of the two pools.
        for (int q = 0; q < (int)QuizDifficulty.MAX_QUIZ_DIFFICULTY - 1; q++) {
            // 取得できるデータが無くなったか確認
            if (quiz2SelIDList((QuizDifficulty)q).Count == 0) {
                isReserved = true;
                break;
            }
        }
        if (isReserved) {
            ResetReserved2SelQuizBuf();
        }
        return isReserved;
    }
}

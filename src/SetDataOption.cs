

//*****************************************************************************
//  ユーザーセーブデータ
//*****************************************************************************
public class SetDataOption
{
    //クイズ4択問題抽出テーブル上書き
    public int                 m_quiz_4sel_pickup;
    public int                 m_quiz_4sel_rate;
    public int[]               m_quiz_4sel_difficulty;
    public int                 m_quiz_4sel_id;   //dbg
    public int                 m_quiz_2sel_id;   //dbg
    public int                 m_quiz_multi_id;  //dbg
    public SetDataOption()
    {
        // The constructor reads DataManager.Instance, so it needs the data manager and its tuning
        // values loaded first.
        AdjustParam adjustparam = DataManager.Instance.adjust_param;
        m_quiz_4sel_pickup		= adjustparam.GetValue(E_PARAM.BTL_FOUR_QUIZ_PICKUP);
        m_quiz_4sel_rate		= adjustparam.GetValue(E_PARAM.BTL_FOUR_QUIZ_RATE);
        // One difficulty slot is made per QuizDifficulty, so the array length follows that
        // enum's Num.
        m_quiz_4sel_difficulty = new int[(int)QuizDifficulty.MAX_QUIZ_DIFFICULTY];
        for(int i = 0; i < (int)QuizDifficulty.MAX_QUIZ_DIFFICULTY; i++)
        {
            // This relies on the difficulty parameters being consecutive in E_PARAM, starting at
            // DIFFICULTY1, one per QuizDifficulty.
            m_quiz_4sel_difficulty[i]	= adjustparam.GetValue(E_PARAM.BTL_FOUR_QUIZ_DIFFICULTY1 + i);		//難易度を抜き出し
        }
        // Zero means no fixed question ID is chosen.
        m_quiz_4sel_id					= 0;
        m_quiz_2sel_id					= 0;
        m_quiz_multi_id					= 0;
    }

};

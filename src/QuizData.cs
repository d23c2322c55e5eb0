/*
 * Four-choice quiz record built on QuizDataBase: it holds four answer candidates plus the action
 * type, skill factor, instant-death flag and skill effect tied to the question. Init clears all of
 * these back to defaults, while ResetSkillFactor clears only the skill state and re-enables every
 * candidate.
 */
using UnityEngine;

public class QuizData : QuizDataBase
{
    public enum ActionType
    {
		AT_ATTACK,
		AT_HEAL,
		AT_SPECIAL,
        MAX_ACTION_TYPE_NUM,
        INVALID_ACTION_TYPE = -1,
        /// <summary>
        /// AT_START shares AT_ATTACK's value 0, and MAX_ACTION_TYPE_NUM equals 3, the count of real
        /// action types.
        /// </summary>
        AT_START = AT_ATTACK,
	};

	public enum SkillEffect
	{
		ENFORCE,
		WHOLY_ATK,
		REMOVE_MISS,
		PANEL_ENFORCE,
		MAX_SKILL_EFFECT,
		INVALID = -1,
	}

    public ActionType actionType { get; set; }

	private bool _isInstantDeath = false;
    public bool isInstantDeath {
        get { return _isInstantDeath; }
        set { _isInstantDeath = value; }
    }

    // スキルによって係数が変わる項目に適応する
    // 現在プレイヤー攻撃とワード攻撃に適応する
    private float _skillFactor = 1f;
    public float SkillFactor
    {
        get { return _skillFactor; }
        set
        {
            // Zero or negative input is replaced by 1, so the stored factor is always positive.
            if( 0f < value)
            {
                _skillFactor = value;
            }
            else
            {
                _skillFactor = 1f;
            }
        }
    }
	// 4択クイズか結果パネルのスキルエフェクトを求める
	private SkillEffect _skillEffect = SkillEffect.INVALID;
	public SkillEffect skillEffect {
		get { return _skillEffect; }
		set { _skillEffect = value; }
	}

	// クイズが間違った時に入る
	public void ResetSkillFactor()
	{
		_skillFactor = 1f;
		_isInstantDeath = false;
		// 各スキルエフェクトのResetタイミングは他のクイズが間違っている時なので
		// PanelEnforceとかが予定外に消えることになる
		skillEffect = SkillEffect.INVALID;
		// Relies on all four candidates existing, as the constructor creates them.
		int arrayLen = candidate.Length;
		for(int i = 0; i < arrayLen; ++i)
		{
			candidate[i].isValid = true;
		}
	}

	public bool IsEnforcedSkill
	{
		get { return skillEffect == SkillEffect.ENFORCE; }
	}

	public override void Init()
	{
		base.Init();
        actionType = ActionType.INVALID_ACTION_TYPE;
		// Clears the answer text and flags of every slot; Set4SelQuizData later overwrites text
		// and isAnswer but leaves isValid as set here.
		int len = candidate.Length;
		for(int i = 0;i < len;++i)
		{
			candidate[i].ansString = string.Empty;
			candidate[i].isAnswer = false;
			candidate[i].isValid = true;
		}
		SkillFactor = 1f;
		_isInstantDeath = false;
		skillEffect = SkillEffect.INVALID;
	}

	public class AnsCandidate
	{
		public string ansString;
		public bool isAnswer;
		public bool isValid;
		public AnsCandidate() {
			ansString = string.Empty;
			isAnswer = false;
			isValid = true;
		}
	}

	public const int quizAnswerNum = 4;
    public AnsCandidate[] candidate = new AnsCandidate[quizAnswerNum];

	/// <summary>
	/// Creates all four slots up front, so candidate entries are non-null after construction.
	/// </summary>
	public QuizData()
	{
		for(int i = 0;i < quizAnswerNum; ++i) {
			candidate[i] = new AnsCandidate();
		}
	}
}

/*
 * Parses one tab-separated row per event area into FEventAreaData and serves its fields through
 * FArrayEventAreaData. That table's getters look the row up by id and fall back to 0, an empty
 * string, false, -1 or the *_START enum value when the id is absent. The parser reads columns 0 to
 * 20: id, name, explanation, still image, expression type, client name, two BGM ids, a job count,
 * eight job id slots, the active flag and three reward columns. Enum-typed values are kept as
 * bytes and cast on each read, so an unlisted number passes through unchecked.
 */
using System;
using UnityEngine;

// ライブ情報
public class FEventAreaData : FixBase
{
	// 敵を召喚できるライブの数
	public const int ENTRY_EVENT_JOB_NUM = 8;
	
	private string		m_name = string.Empty;					// 名前
	private string		m_explanation = string.Empty;			// 説明文
	private ushort		m_client_still_id;						// 一枚絵のID
	private byte		m_client_expression_type;				// 依頼人が喋れる表情のタイプ（ExpressionType）
	private string		m_client_name	= string.Empty;			// 依頼人の名前
	private byte		m_normal_bgm_id;						// 通常時のBGM
	private byte		m_boss_bgm_id;							// ボス出現時のBGM
	private byte		m_entry_event_job_count;				// 敵を召喚できるライブの数
	private ushort[]	m_entry_event_job_id;					// 敵を召喚できるライブのID（[ENTRY_EVENT_JOB_NUM]）
	private byte		m_reward_job_bonus_type;				// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽ（PresentType）
	private uint		m_reward_job_bonus_param;				// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽ報酬のアイテムの項目の値。スキルなら技ID、升スキルなら升ID。
	private uint		m_reward_job_bonus_count;				// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽの数
	private bool		m_active_f;								// アクティブフラグ

	// コンストラクタ
	public FEventAreaData(string _line)
	{
		// With a null line nothing is parsed: strings stay empty, numbers stay 0 and
		// m_entry_event_job_id stays null.
		if(_line != null)
		{
			string[] line = _line.Split('\t');

			// 文字情報
			m_id								= ParseInt32(line, 0);
			m_name								= line[1];
			// Turns each two-character backslash-n sequence in the text into a real line break.
			m_explanation						= line[2].Replace("\\n", "\n");
			m_client_still_id					= ParseUInt16(line, 3);
			m_client_expression_type			= ParseByte(line, 4);
			m_client_name						= line[5];
			m_normal_bgm_id						= ParseByte(line, 6);
			m_boss_bgm_id						= ParseByte(line, 7);
			m_entry_event_job_count				= ParseByte(line, 8);
			// All eight slots are always read from columns 9 to 16, whatever
			// m_entry_event_job_count says; the count only limits the search in GetEventJobIndex.
			m_entry_event_job_id				= new ushort[ENTRY_EVENT_JOB_NUM];
			for(int i = 0; i < ENTRY_EVENT_JOB_NUM; ++i)
			{
				m_entry_event_job_id[i]			= ParseUInt16(line, 9+i);
			}
			// Column order differs from field order: the active flag sits at 9+8=17, before the
			// reward columns 18, 19 and 20.
			m_active_f							= ParseBool(line, 9+ENTRY_EVENT_JOB_NUM);
			m_reward_job_bonus_type				= ParseByte(line, 10+ENTRY_EVENT_JOB_NUM);
			m_reward_job_bonus_param			= ParseUInt32(line, 11+ENTRY_EVENT_JOB_NUM);
			m_reward_job_bonus_count			= ParseUInt32(line, 12+ENTRY_EVENT_JOB_NUM);
		}
	}

	// 名前
	public string Name
	{
		get {return m_name;}
	}

	// 説明文
	public string Explanation
	{
		get {return m_explanation;}
	}

	// 一枚絵のID
	public ushort ClientStillID
	{
		get {return m_client_still_id;}
	}

	// 依頼人が喋れる表情のタイプ
	public ExpressionType ClientExpressionType
	{
		get {return (ExpressionType)m_client_expression_type;}
	}

	// 依頼人の名前
	public string ClientName
	{
		get {return m_client_name;}
	}

	// 通常時のBGM
	public byte NormalBGMID
	{
		get {return m_normal_bgm_id;}
	}

	// ボス出現時のBGM
	public byte BossBGMID
	{
		get {return m_boss_bgm_id;}
	}

	// 敵を召喚できるライブの数
	public byte EntryEventJobCount
	{
		get {return m_entry_event_job_count;}
	}

	// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽの種類
	public PresentType RewardJobBonusType
	{
		get { return (PresentType)m_reward_job_bonus_type;}
	}

	// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽ報酬のアイテムの項目の値。スキルなら技ID、升スキルなら升ID。
	public uint RewardJobBonusParam
	{
		get { return m_reward_job_bonus_param;}
	}

	// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽの数
	public uint RewardJobBonusCount
	{
		get { return m_reward_job_bonus_count;}
	}
	
	// アクティブフラグ取得
	public bool ActiveF
	{
        get { return m_active_f; }
	}

	// 敵を召喚できるライブのIDを返す
	public ushort EntryEventJobID(int _index)
	{
		// Bounds are the fixed slot count, not EntryEventJobCount, so slots past the count are
		// still readable; out-of-range indexes give 0.
		if(_index < 0 || ENTRY_EVENT_JOB_NUM <= _index)return 0;
		return m_entry_event_job_id[_index];
	}

	// エントリーできるイベントか？
	public int GetEventJobIndex(int _event_job_id)
	{
		// Returns the position of the first slot, among the first EntryEventJobCount slots, that
		// holds _event_job_id, or -1 if none does; e.g. with count 3 and ids 5, 7, 9, a search for
		// 9 returns 2 and a search for 11 returns -1.
		for(int i = 0; i < EntryEventJobCount; ++i)
		{
			if(EntryEventJobID(i) == _event_job_id)return i;
		}
		return -1;
	}
}

public class FArrayEventAreaData : FixArrayBase
{
	// コンストラクタ
	public FArrayEventAreaData()
	{
	}

	public FEventAreaData FindByID(int _id)
	{
		// Returns null both for an unknown id and for an entry that is not an FEventAreaData.
		if (!m_htData.ContainsKey(_id)) return null;
		return m_htData[_id] as FEventAreaData;
	}
	
	// 名前
	public string GetName(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.Name;
		return string.Empty;
	}

	// 説明文
	public string GetExplanation(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.Explanation;
		return string.Empty;
	}

	// 一枚絵のID
	public ushort GetClientStillID(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.ClientStillID;
		return 0;
	}

	// 依頼人が喋れる表情のタイプ
	public ExpressionType GetClientExpressionType(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.ClientExpressionType;
		// ET_START is the fallback for a missing id, so it cannot be told apart from a row whose
		// byte casts to ET_START.
		return ExpressionType.ET_START;
	}

	// 依頼人の名前
	public string GetClientName(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.ClientName;
		return string.Empty;
	}

	// 通常時のBGM
	public byte GetNormalBGMID(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.NormalBGMID;
		return 0;
	}

	// ボス出現時のBGM
	public byte GetBossBGMID(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.BossBGMID;
		return 0;
	}

	// 敵を召喚できるライブの数
	public byte GetEntryEventJobCount(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.EntryEventJobCount;
		return 0;
	}

	// 敵を召喚できるライブのID
	public ushort GetEntryEventJobID(int _id, int _index)
	{
		FEventAreaData data = FindByID(_id);
		// A valid id with an out-of-range index also yields 0, the same as a missing id.
		if(data != null)return data.EntryEventJobID(_index);
		return 0;
	}

	// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽの種類
	public PresentType GetRewardJobBonusType(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.RewardJobBonusType;
		return PresentType.PT_START;
	}

	// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽ報酬のアイテムの項目の値。スキルなら技ID、升スキルなら升ID。
	public uint GetRewardJobBonusParam(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.RewardJobBonusParam;
		return 0;
	}

	// 全ライブ制覇報酬のｼﾞｮﾌﾞﾎﾞｰﾅｽの数
	public uint GetRewardJobBonusCount(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.RewardJobBonusCount;
		return 0;
	}

	// アクティブフラグ取得
	public bool GetActiveF(int _id)
	{
		FEventAreaData data = FindByID(_id);
		if(data != null)return data.ActiveF;
		return false;
	}

	// エントリーできるイベントか？
	public int GetEventJobIndex(int _id, int _event_job_id)
	{
		FEventAreaData data = FindByID(_id);
		// -1 covers both an unknown area id and a job not listed in that area.
		if(data != null)return data.GetEventJobIndex(_event_job_id);
		return -1;
	}

	protected override FixBase CreateData(string _line)
	{
		return new FEventAreaData(_line);
	}
}

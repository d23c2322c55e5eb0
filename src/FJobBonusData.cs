/*
 * Parses one tab-separated row per job bonus into FJobBonusData: an id, an explanation with
 * backslash-n sequences turned into line breaks, a bonus type in column 2 and four signed integer
 * params in columns 3 to 6. FArrayJobBonusData finds rows by id and returns an empty string,
 * JBT_START or 0 when the id is missing.
 */
using System;
using UnityEngine;

// ジョブボーナス情報
public class FJobBonusData : FixBase
{
	public const int JOB_BONUS_PARAM_NUM = 4;
	
	private string	m_explanation = string.Empty;				// 説明
	private ushort	m_job_bonus_type;							// ジョブボーナス種類（JobBonusType）
	private int[]	m_job_bonus_param;							// ジョブボーナス値（[JOB_BONUS_PARAM_NUM]）

	// コンストラクタ
	public FJobBonusData(string _line)
	{
		if(_line != null)
		{
			string[] line = _line.Split('\t');

			// 文字情報
			m_id                    = ParseInt32(line, 0);
			m_explanation			= line[1].Replace("\\n", "\n");
			// Stored as ushort but exposed as JobBonusType by a plain cast, so any number in the
			// column passes through.
			m_job_bonus_type        = ParseUInt16(line, 2);
			m_job_bonus_param       = new int[JOB_BONUS_PARAM_NUM];
			for(int i = 0; i < JOB_BONUS_PARAM_NUM; ++i)
			{
				m_job_bonus_param[i]= ParseInt32(line, 3+i);
			}
		}
	}

	// 説明
	public string Explanation
	{
		get { return m_explanation; }
	}

	// ジョブボーナス種類を取得
	public JobBonusType JobBonusType
	{
        get { return (JobBonusType)m_job_bonus_type; }
	}

	// ジョブボーナス値を取得
	public int JobBonusParam(int _index)
	{
		// Params are signed, so negative values are kept; an index outside 0-3 returns 0, as does
		// an unknown id in GetJobBonusParam.
		if(_index < 0 || JOB_BONUS_PARAM_NUM <= _index)return 0;
		return m_job_bonus_param[_index];
	}
}

public class FArrayJobBonusData : FixArrayBase
{
	// コンストラクタ
	public FArrayJobBonusData()
	{
	}

	public FJobBonusData FindByID(int _id)
	{
		if (!m_htData.ContainsKey(_id)) return null;
		return m_htData[_id] as FJobBonusData;
	}
	
	// 説明文取得
	public string GetExplanation(int _id)
	{
		FJobBonusData data = FindByID(_id);
		if(data != null)return data.Explanation;
		return string.Empty;
	}

	// ジョブボーナスの種類取得
	public JobBonusType GetJobBonusType(int _id)
	{
		FJobBonusData data = FindByID(_id);
		if(data != null)return data.JobBonusType;
		return JobBonusType.JBT_START;
	}
	
	// ジョブボーナス値取得
	public int GetJobBonusParam(int _id, int _index)
	{
		FJobBonusData data = FindByID(_id);
		if(data != null)return data.JobBonusParam(_index);
		return 0;
	}

	// データ作成
	protected override FixBase CreateData(string _line)
	{
		return new FJobBonusData(_line);
	}
}

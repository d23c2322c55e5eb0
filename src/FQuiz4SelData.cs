/*
 * Parses four-choice quiz rows into a QID, a three-line question text, four answer strings and the
 * difficulty, category, order, rate and active fields. A copy constructor duplicates a record.
 * FQuiz4SelHeader parses a separate three-column line of counts named for easy, middle and hard
 * questions.
 */
using UnityEngine;
using System;

/// <summary>
/// 四者択一クイズデータ クラス
/// </summary>
public class FQuiz4SelData : FixBase
{
	//--------------------------------------------------------------
	// 定数
	//--------------------------------------------------------------
	public	const	int		ANSWER_NUM			= 4;

	//--------------------------------------------------------------
	// 変数(fix)
	//--------------------------------------------------------------
	private uint			m_qid;							// クイズID
	/// <summary>
	/// Holds ANSWER_NUM entries when built from a line or a copy, and is read through Answer with
	/// indices 0 to 3.
	/// </summary>
	private string[]		m_answer;						// 解答
	private	byte			m_difficulty;					// 難易度
	private	byte			m_sub_category;					// 出題科目
	private	uint			m_order_no;						// 掲載順
	private	ushort			m_correct_rate;					// 命中率
	private	bool			m_active_f;						// 有効フラグ

	// 文字列
	private	string			m_question					= string.Empty;					// 問題文
	
	// DateTime
	private	DateTime		m_start_time				= DateTime.Now;					// 表示期間（開始）
	private	DateTime		m_end_time					= DateTime.Now;					// 表示期間（終了）
	
	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FQuiz4SelData(string _line)
	{
		if (_line != null)
		{
			string[] ar		= _line.Split("\t"[0]);

			m_id			= 0;								// テキストからのインポート対象外
			m_qid			= ParseUInt32(ar, 0);
			// Columns 1 to 3 are joined with newlines, as in the two-choice format.
			m_question		= string.Format( "{0}\n{1}\n{2}", ar[1], ar[2], ar[3] );
			m_answer		= new string[ ANSWER_NUM ];

			// Answers come from columns 4 to 7, so Answer(2) returns column 6.
			for( int i=0; i<ANSWER_NUM; ++i ){
				m_answer[ i ]	= ar[ 4 + i ];
			}

			// Columns 8 and 9 are skipped, and the remaining fields come from columns 10 to 13 and
			// 16.
			m_difficulty	= ParseByte(ar, 10);
			m_sub_category	= ParseByte(ar, 11);
			m_order_no		= ParseUInt32(ar, 12);
			m_correct_rate	= ParseUInt16(ar, 13);
			m_active_f		= ParseBool(ar, 16);
		}
	}
	
	public	FQuiz4SelData(FQuiz4SelData _data)
	{
		if (_data != null)
		{
			m_id			= _data.m_id;
			m_qid			= _data.m_qid;
			m_question		= _data.m_question;
			// A fresh array is filled so that the copy does not share its answer array with the
			// source.
			m_answer		= new string[ ANSWER_NUM ];
			for( int i=0; i<ANSWER_NUM; ++i ){
				m_answer[ i ]	= _data.m_answer[ i ];
			}
			m_difficulty	= _data.m_difficulty;
			m_sub_category	= _data.m_sub_category;
			m_order_no		= _data.m_order_no;
			m_correct_rate	= _data.m_correct_rate;
			m_start_time	= _data.m_start_time;
			m_end_time		= _data.m_end_time;
			m_active_f		= _data.m_active_f;
		}
	}
	
	//--------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------
	public uint GetQID(string _line)
	{
		// Reads column 0 of the given line, independent of this instance's fields, and returns 0
		// for a null line.
		uint i	= 0;
		
		if (_line != null) {
			string[] ar	= _line.Split("\t"[0]);
			i = ParseUInt32(ar, 0);
		}
		
		return i;
	}	

	public uint QID
	{
		get
		{
			return m_qid;
		}
	}

	public string Question
	{
		get
		{
			return m_question;
		}
	}
	
	public QuizDifficulty Difficulty
	{
		get
		{
			return (QuizDifficulty)m_difficulty;
		}
	}

	public byte SubCategory
	{
		get
		{
			return m_sub_category;
		}
	}
	
	public uint OrderNo
	{
		get
		{
			return m_order_no;
		}
	}
	
	public ushort CorrectRate
	{
		get
		{
			return m_correct_rate;
		}
	}

	public bool ActiveF
	{
		get
		{
			return m_active_f;
		}
	}

	public string Answer( int _index )
	{
		// Out-of-range indices yield an empty string rather than throwing.
		if( _index < 0 || ANSWER_NUM <= _index ){
			return string.Empty;
		}
		
		return m_answer[ _index ];
	}
}


//##############################################################################
//
//								四者択一クイズヘッダ クラス
//
//##############################################################################
public class FQuiz4SelHeader : FixBase
{
	//--------------------------------------------------------------
	// 変数(fix)
	//--------------------------------------------------------------
	private uint			m_easy_num;
	private uint			m_middle_num;
	private uint			m_hard_num;
	
	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FQuiz4SelHeader(string _line)
	{
		if (_line != null)
		{
			// The three counts are columns 0, 1 and 2 of a single tab-separated line, and a null
			// line leaves all three at 0.
			string[] ar		= _line.Split("\t"[0]);

			m_easy_num		= ParseUInt32(ar, 0);
			m_middle_num	= ParseUInt32(ar, 1);
			m_hard_num		= ParseUInt32(ar, 2);
		}
	}

	//--------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------
	public uint EasyNum
	{
		get
		{
			return m_easy_num;
		}
	}

	public uint MiddleNum
	{
		get
		{
			return m_middle_num;
		}
	}

	public uint HardNum
	{
		get
		{
			return m_hard_num;
		}
	}
}

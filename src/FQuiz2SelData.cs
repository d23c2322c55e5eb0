/*
 * Parses two-choice quiz rows and builds a per-session question set from them.
 * FArrayQuiz2SelData.SetData takes either a TextAsset or a string array, skips the first line and
 * parses every other line into a dictionary keyed by QID. It then fills QUESTION_NUM slots for
 * each of two difficulty levels. It does this either by random draws that keep only active,
 * not-yet-chosen questions of the matching difficulty, or sequentially from the start QID given in
 * the option. Copies of the chosen records go into m_htData under keys 0 to 15, and every getter
 * turns a (difficulty, slot) pair into such a key through CalcID, so SetData must run before any
 * getter returns data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 二者択一クイズデータ クラス
/// </summary>
public class FQuiz2SelData : FixBase
{
	//--------------------------------------------------------------
	// 変数(fix)
	//--------------------------------------------------------------
	private uint			m_qid;							// クイズID
	private	bool			m_correct;						// 正解は○？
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
	public FQuiz2SelData(string _line)
	{
		if (_line != null)
		{
			string[] ar		= _line.Split("\t"[0]);

			m_id			= 0;								// テキストからのインポート対象外
			m_qid			= ParseUInt32(ar, 0);
			// Columns 1 to 3 are joined with newlines into one three-line question text.
			m_question		= string.Format( "{0}\n{1}\n{2}", ar[1], ar[2], ar[3] );
			m_correct		= ParseBool(ar, 4);
			m_difficulty	= ParseByte(ar, 5);
			m_sub_category	= ParseByte(ar, 6);
			m_order_no		= ParseUInt32(ar, 7);
			m_correct_rate	= ParseUInt16(ar, 8);
			// Columns 9 and 10 are not read, and the active flag comes from column 11.
			m_active_f		= ParseBool(ar, 11);
		}
	}
	
	/// <summary>
	/// Copy constructor used by SetData so that m_htData holds copies of the chosen records rather
	/// than the parsing dictionary's objects. A null source leaves every field at its default.
	/// </summary>
	public	FQuiz2SelData(FQuiz2SelData _data)
	{
		if (_data != null)
		{
			m_id			= _data.m_id;
			m_qid			= _data.m_qid;
			m_question		= _data.m_question;
			m_correct		= _data.m_correct;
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

	public bool Correct
	{
		get
		{
			return m_correct;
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
}


//##############################################################################
//
//								二者択一クイズデータ管理用クラス
//
//##############################################################################
public class FArrayQuiz2SelData : FixArrayBase
{
    /// <summary>
    /// Questions per difficulty band. With two bands, m_htData keys run 0 to 7 for the first band
    /// and 8 to 15 for the second.
    /// </summary>
    public const int QUESTION_NUM = 8;

	//--------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------
	public FArrayQuiz2SelData()
	{
	}
	
	//--------------------------------------------------------------
	// FixBase継承メソッド
	//--------------------------------------------------------------
	public FQuiz2SelData FindByID( int _id )
	{
		return ( m_htData.ContainsKey( _id ) ) ? ( m_htData[ _id ] as FQuiz2SelData ) : null;
	}

	public uint GetQID( QuizDifficulty _difficulty, int _id )
	{
		// The slot is turned into an m_htData key first, so (QD_MEDIUM, 3) becomes key 11, and the
		// other getters do the same.
		_id					= CalcID( _difficulty, _id );
		FQuiz2SelData data	= FindByID( _id );
		return ( data != null ) ? data.QID : (uint)0;
	}
	
	public string GetQuestion( QuizDifficulty _difficulty, int _id )
	{
		_id					= CalcID( _difficulty, _id );
		FQuiz2SelData data	= FindByID( _id );
		return ( data != null ) ? data.Question : "";
	}
	
	public bool GetCorrect( QuizDifficulty _difficulty, int _id )
	{
		_id					= CalcID( _difficulty, _id );
		FQuiz2SelData data	= FindByID( _id );
		return ( data != null ) ? data.Correct : false;
	}

	public QuizDifficulty GetDifficulty( QuizDifficulty _difficulty, int _id )
	{
		_id					= CalcID( _difficulty, _id );
		FQuiz2SelData data	= FindByID( _id );
		return ( data != null ) ? data.Difficulty : QuizDifficulty.QD_START;	
	}

	public byte GetSubCategory( QuizDifficulty _difficulty, int _id )
	{
		_id					= CalcID( _difficulty, _id );
		FQuiz2SelData data	= FindByID( _id );
		return ( data != null ) ? data.SubCategory : (byte)0;
	}
	
	public uint GetOrderNo( QuizDifficulty _difficulty, int _id )
	{
		_id					= CalcID( _difficulty, _id );
		FQuiz2SelData data	= FindByID( _id );
		return ( data != null ) ? data.OrderNo : 0;
	}
	
	public ushort GetCorrectRate( QuizDifficulty _difficulty, int _id )
	{
		_id					= CalcID( _difficulty, _id );
		FQuiz2SelData data	= FindByID( _id );
		return ( data != null ) ? data.CorrectRate : (ushort)0;
	}

	public bool GetActiveF( QuizDifficulty _difficulty, int _id )
	{
		_id					= CalcID( _difficulty, _id );
		FQuiz2SelData data	= FindByID( _id );
		return ( data != null ) ? data.ActiveF : false;
	}

	// テキストからデータを設定する
	public override void SetData(TextAsset _text, SetDataOption _option)
	{
		if (_option == null)
		{
			_option			= new SetDataOption();
		}

		// データを削除する
		m_htData.Clear();
		
		// データ作成用のDirectionaryを作る
		Dictionary<uint, FixBase> ht = new Dictionary<uint, FixBase>();
		
		string s            = string.Empty;
		StringReader sr		= new StringReader(_text.text);
		int counter			= 0;
		
		while ((s = sr.ReadLine()) != null)
		{
			// counter is only 0 before the first line, and decrementing it marks the header as
			// skipped, so exactly one line is dropped.
			if (counter == 0)
			{
				--counter;
				continue;
			}
				
			FQuiz2SelData	data			= CreateData(s) as FQuiz2SelData;
			// Dictionary.Add throws on a repeated QID, so every data row needs a distinct QID.
			ht.Add( data.QID, data );
		}

		int max_num			= ht.Count;

		if( 0 < max_num )
		{
			int question_num		= QUESTION_NUM;
			int	difficulty_max		= 2;
			int	alldeta_num			= ( question_num * difficulty_max );
			// Holds the selected QIDs in order: slots 0 to 7 for difficulty 0 and slots 8 to 15
			// for difficulty 1. A slot left at 0 means nothing was chosen for it.
			uint[]	AllData			= new uint[ alldeta_num ];
			int	data_counter		= 0;
			int	data_loop			= 0;
			int difficulty			= 0;
			uint	id;

			// ランダムで優先するIDのクエスチョンを探す
			for( difficulty=0; difficulty<difficulty_max; ++difficulty )
			{
				while (true)
				{
					if( _option.m_quiz_2sel_id == 0 ){
						// Unity's integer Random.Range excludes its upper bound, so draws span 1
						// to max_num. With 40 rows, QIDs 1 to 40 can be chosen and any QID above
						// 40 cannot.
						id					= (uint)UnityEngine.Random.Range(1, max_num+1);
						// A QID missing from the dictionary reads as difficulty 0 here, but
						// IsActiveF then rejects it, so it is not stored.
						int check_difficult	= GetDifficulty( ht, id );

						if (!IsEntriedQuestion( AllData, data_counter, id ) && IsActiveF( ht, id ) && IsTimeCheck( ht, id ) && check_difficult == difficulty )
						{
							AllData[ data_counter ]	= id;
							++data_counter;
						}
						
						// data_counter is cumulative across bands, so band 0 stops at 8 picks and
						// band 1 at 16.
						if( data_counter >= ( question_num * (difficulty+1) ) ){
							break;
						}
						
						++data_loop;
						
						// Each band gets at most 1001 draws. When too few rows qualify, the loop
						// gives up and leaves the remaining slots at 0.
						if ( data_loop > 1000 )
						{
							Debug.LogError( "FQuiz2SelData SetData() counter over!" );
							break;
						}
					} else {
						// With a fixed start QID, questions are taken consecutively without any
						// active or difficulty check, so start 5 fills slots 0 to 15 with QIDs 5
						// to 20.
						id					= (uint)( _option.m_quiz_2sel_id + data_counter );

						// 個数オーバーしてしまった場合は、Break
						if( id > max_num ){
							// Once the QID passes the row count, the band ends early and its
							// unfilled slots stay 0.
							break;
						}
						
						AllData[ data_counter ]	= id;
						++data_counter;

						// 各難易度のトータル数をオーバーした場合、Break
						if( data_counter >= ( question_num * (difficulty+1) ) ){
							break;
						}
					}
				}

				// The draw limit is reset so that each band gets its own budget.
				data_loop		= 0;
			}

			// 最終的に作成する用のHash
			for( difficulty=0; difficulty<difficulty_max; ++difficulty )
			{
				// 難易度中に何問セットするかのループ
				for( int i=0; i<question_num; ++i )
				{
					// Slot positions double as the final m_htData keys, which is the layout CalcID
					// expects.
					int index			= ( question_num * difficulty ) + i;
					id					= AllData[ index ];

					// Unfilled slots are logged and skipped, leaving that key absent so its
					// getters return defaults.
					if( id == 0 ){
						Debug.LogError( "FQuiz2SelData SetData() question Invalid!" );
						continue;
					}

					FQuiz2SelData			data2			= null;

					if (!ht.ContainsKey( id )) {
						Debug.LogError( "FQuiz2SelData SetData() question Invalid! :" + id );
						continue;
					}
					
					data2				= ht[ id ] as FQuiz2SelData;
					FixBase data3		= CreateData(data2);

					m_htData.Add(index, data3);
				}
			}
		}
	}

	// テキストからデータを設定する
	public override void SetData(string[] _arData, SetDataOption _option)
	{
		// A null array leaves the existing data in place; only non-null input clears m_htData
		// below.
		if (_arData == null)
		{
			return;
		}
		
		if (_option == null)
		{
			_option     = new SetDataOption();
		}
		
		// データを削除する
		m_htData.Clear();

		// データ作成用のDirectionaryを作る
		Dictionary<uint, FixBase> ht = new Dictionary<uint, FixBase>();
		
		// Follows the same flow as the TextAsset overload: index 0 is the header and is skipped,
		// and the selection below mirrors that overload step for step.
		for (uint i = 0; i < _arData.Length; ++i)
		{
			// 先頭行は読み込まない
			if (i == 0)
			{
				continue;
			}
			
			FQuiz2SelData	data			= CreateData(_arData[i]) as FQuiz2SelData;
			ht.Add( data.QID, data );
		}
		
		int max_num			= ht.Count;

		if( 0 < max_num )
		{
			int question_num		= QUESTION_NUM;
			int	difficulty_max		= 2;
			int	alldeta_num			= ( question_num * difficulty_max );
			uint[]	AllData			= new uint[ alldeta_num ];
			int	data_counter		= 0;
			int	data_loop			= 0;
			int difficulty			= 0;
			uint	id;

			// ランダムで優先するIDのクエスチョンを探す
			for( difficulty=0; difficulty<difficulty_max; ++difficulty )
			{
				while (true)
				{
					if( _option.m_quiz_2sel_id == 0 ){
						id					= (uint)UnityEngine.Random.Range(1, max_num+1);
						int check_difficult	= GetDifficulty( ht, id );

						if (!IsEntriedQuestion( AllData, data_counter, id ) && IsActiveF( ht, id ) && IsTimeCheck( ht, id ) && check_difficult == difficulty )
						{
							AllData[ data_counter ]	= id;
							++data_counter;
						}
						
						if( data_counter >= ( question_num * (difficulty+1) ) ){
							break;
						}
						
						++data_loop;
						
						if ( data_loop > 1000 )
						{
							Debug.LogError( "FQuiz2SelData SetData() counter over!" );
							break;
						}
					} else {
						id					= (uint)( _option.m_quiz_2sel_id + data_counter );

						// 個数オーバーしてしまった場合は、Break
						if( id > max_num ){
							break;
						}
						
						AllData[ data_counter ]	= id;
						++data_counter;

						// 各難易度のトータル数をオーバーした場合、Break
						if( data_counter >= ( question_num * (difficulty+1) ) ){
							break;
						}
					}
				}

				data_loop		= 0;
			}

			// 最終的に作成する用のHash
			for( difficulty=0; difficulty<difficulty_max; ++difficulty )
			{
				// 難易度中に何問セットするかのループ
				for( int i=0; i<question_num; ++i )
				{
					int index			= ( question_num * difficulty ) + i;
					id					= AllData[ index ];

					if( id == 0 ){
						Debug.LogError( "FQuiz2SelData SetData() question Invalid!" );
						continue;
					}

					FQuiz2SelData			data2			= null;

					if (!ht.ContainsKey( id )) {
						Debug.LogError( "FQuiz2SelData SetData() question Invalid! :" + id );
						continue;
					}
					
					data2				= ht[ id ] as FQuiz2SelData;
					FixBase data3		= CreateData(data2);

					m_htData.Add(index, data3);
				}
			}
		}
	}

	protected override FixBase CreateData(string _line)
	{
		return new FQuiz2SelData(_line);
	}
	
	private FixBase CreateData(FQuiz2SelData _data)
	{
		return new FQuiz2SelData(_data);
	}

	// 重複した問題かどうかをチェック
	private bool IsEntriedQuestion( uint[] _entried, int _num, uint _id )
	{
		// Only the first _num entries are scanned, which are the slots filled so far, so unfilled
		// zero slots do not count as duplicates.
		if( _entried == null ){
			return false;
		}

		for( int count=0; count<_num; ++count ){
			if( _entried[ count ] == _id ){
				return true;
			}
		}

		return false;
	}
	
	// 有効フラグが立っているかどうかチェック
	private bool IsActiveF( Dictionary<uint, FixBase> htData, uint _id )
	{
		FQuiz2SelData		data2		= null;

		if (htData.ContainsKey( _id )) {
			data2					= htData[ _id ] as FQuiz2SelData;
		}
		
		// A QID absent from the dictionary, or stored as another type, counts as inactive.
		if( data2 == null ){
			return false;
		}

		return data2.ActiveF;
	}
	
	// 表示期間かどうかチェック
	private bool IsTimeCheck( Dictionary<uint, FixBase> htData, uint _id )
	{
		return true;
	}
	
	// 難易度を取得
	private int GetDifficulty( Dictionary<uint, FixBase> htData, uint _id )
	{
		FQuiz2SelData		data2		= null;

		if (htData.ContainsKey( _id )) {
			data2					= htData[ _id ] as FQuiz2SelData;
		}
		
		if( data2 == null ){
			return 0;
		}

		return (int)data2.Difficulty;
	}
	
	/// <summary>
	/// For QD_START the key is the slot as given, and QD_MEDIUM adds QUESTION_NUM. QD_HIGH is
	/// logged and passed through unchanged, as is any other value.
	/// </summary>
	private int CalcID( QuizDifficulty _difficulty, int _id )
	{
		switch ( _difficulty )
		{
		case QuizDifficulty.QD_START:
			break;
		case QuizDifficulty.QD_MEDIUM:
			_id		+= QUESTION_NUM;
			break;
		case QuizDifficulty.QD_HIGH:
			Debug.LogError( "FArrayQuiz2SelData CalcID() difficulty invalid! :" + _difficulty );
			break;
		}

		return _id;
	}
}

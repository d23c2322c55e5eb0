/*
 * Parses one tab-separated quiz row into a question with four answers, and provides a copy
 * constructor that reproduces an existing record field by field. The array class builds records
 * from lines with the first constructor and stores copies made with the second. Accessors are
 * read-only, and Answer guards its index.
 */
using System;

using UnityEngine;

public class FQuizMultiData : FixBase
{
    public const int ANSWER_NUM = 4;    // 問題につき4つの解答を用意する

    uint m_qid;
    string m_question = string.Empty;
    byte m_string_count;
    string[] m_answer = new string[ ANSWER_NUM ];
    byte m_difficulty;
    byte m_sub_category;
    uint m_order_no;
    ushort m_correct_rate;
    /// <summary>
    /// Set to the construction time; neither constructor reads times from the row, so parsed
    /// records keep their creation moment and copies inherit it.
    /// </summary>
    System.DateTime m_start_time = System.DateTime.Now;
    System.DateTime m_end_time = System.DateTime.Now;

    bool m_active_f;

    public FQuizMultiData( string _line )
    {
        // A null line leaves every field at its default, such as QID 0 and inactive.
        if( _line == null )
        {
        	return;
        }
        
        // Columns are read by fixed position: 0 QID, 1-3 question text, 4 string count, 5-8
        // answers, 9 difficulty, 10 sub-category, 11 order, 12 correct rate and 15 active flag;
        // columns 13 and 14 are not read. Indexing arWord directly throws if the row has fewer
        // than nine columns.
        string[] arWord = _line.Split( '\t' );
        // The ID is fixed at 0, since the array class keys stored records by pick position.
        this.m_id = 0;
        
        this.m_qid = ParseUInt32( arWord, 0 );
        // The three text columns become one question joined by newlines; for example, A, B and C
        // become "A\nB\nC".
        this.m_question = string.Format("{0}\n{1}\n{2}",arWord[1],arWord[2],arWord[3]);
        this.m_string_count = ParseByte( arWord, 4 );
        for( int i = 0; i < ANSWER_NUM; i ++ )
        {
            this.m_answer[ i ] = arWord[ 5 + i ];
        }
        this.m_difficulty = ParseByte( arWord, 9 );
        this.m_sub_category = ParseByte( arWord, 10 );
        this.m_order_no = ParseUInt32( arWord, 11 );
        this.m_correct_rate = ParseUInt16( arWord, 12 );
        this.m_active_f = ParseBool( arWord, 15 );
    }

    public FQuizMultiData( FQuizMultiData _data )
    {
        if( _data == null )
        {
        	return;
        }
        
        this.m_id = _data.m_id;
        
        this.m_qid = _data.m_qid;
        this.m_question = _data.m_question;
        this.m_string_count = _data.m_string_count;
        for( int i = 0; i < ANSWER_NUM; i ++ )
        {
            // Answers are copied element by element into this instance's own array, so the copy
            // does not share the source's array.
            this.m_answer[ i ] = _data.m_answer[ i ];
        }
        this.m_difficulty = _data.m_difficulty;
        this.m_sub_category = _data.m_sub_category;
        this.m_order_no = _data.m_order_no;
        this.m_correct_rate = _data.m_correct_rate;
        this.m_start_time = _data.m_start_time;
        this.m_end_time = _data.m_end_time;
        this.m_active_f = _data.m_active_f;
    }

    public uint QID { get { return m_qid; } }
    public string Question { get { return m_question; } }
    public byte StringCount { get { return m_string_count; } }
    public QuizDifficulty Difficulty { get { return ( QuizDifficulty ) m_difficulty; } }
    public byte SubCategory { get { return m_sub_category; } }
    public uint OrderNo { get { return m_order_no; } }
    public ushort CorrectRate { get { return m_correct_rate; } }
    public bool ActiveF { get { return m_active_f; } }

    public string Answer( int _index )
    {
        // Indexes outside 0 to 3 return an empty string instead of throwing.
        if( _index < 0 || ANSWER_NUM <= _index ) return string.Empty;

        return m_answer[ _index ];
    }
}

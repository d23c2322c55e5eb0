/*
 * Keeps up to 50 multi-answer quiz questions chosen from tab-separated rows and offers
 * per-question getters with default values. Both SetData overloads clear m_htData and parse every
 * data row into a temporary table keyed by QID. They then pick IDs either at random among active
 * rows or consecutively from a starting ID, and store copies under keys 0 to 49 in pick order.
 * Getter arguments are therefore pick positions, not QIDs. Unlike the four-choice selector, this
 * class applies no difficulty quotas.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;

public class FArrayQuizMultiData : FixArrayBase 
{
    /// <summary>
    /// This fixed number of slots is filled by each SetData call and scanned in full by the final
    /// copy loop.
    /// </summary>
    public const int QUESTION_NUM = 50;

    public FArrayQuizMultiData()
    {
    }

    //--------------------
    //	データの検索関数
    //--------------------
    public FQuizMultiData FindByID( int _id )
    {
        // Keys are pick positions 0 to 49. A position that was never filled returns null, and the
        // getters fall back to 0, an empty string, false or QD_START.
        if( ! m_htData.ContainsKey( _id ) ) return null; //なければ返します。
        return m_htData[ _id ] as FQuizMultiData;
    }

    //--------------------
    //	ゲッター 
    //--------------------
    public uint GetQID( int _id )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.QID;
        return 0;
    }

    public string GetQuestion( int _id )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.Question;
        return string.Empty;
    }

    public byte GetStringCount( int _id )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.StringCount;
        return 0;
    }

    public string GetAnswer( int _id, int _index )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.Answer( _index );
        return string.Empty;
    }

    public QuizDifficulty GetDifficulty( int _id )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.Difficulty;
        return QuizDifficulty.QD_START;
    }

    public byte GetSubCategory( int _id )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.SubCategory;
        return 0;
    }

    public uint GetOrderNo( int _id )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.OrderNo;
        return 0;
    }

    public ushort GetCorrectRate( int _id )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.CorrectRate;
        return 0;
    }

    public bool GetActiveF( int _id )
    {
        FQuizMultiData data = FindByID( _id );
        if( data != null ) return data.ActiveF;
        return false;
    }

    //--------------------
    //	データのセット関数
    //--------------------
    // Resources.Loadで取得したファイルのテキスト
    // ※１行分込めておくこと
    override public void SetData( TextAsset _text, SetDataOption _option = null )
    {
        if( _option == null ) _option = new SetDataOption();

        // データの初期化	
        m_htData.Clear();

        Dictionary<uint, FixBase> htTmp = new Dictionary<uint, FixBase>();
        
        // All lines, heading included, are buffered first so the heading can be skipped by index.
        List<string> listData = new List<string>();
        // 行読み込み
        string line = string.Empty;
        StringReader tr_tsv = new StringReader( _text.text );
        while( ( line = tr_tsv.ReadLine() ) != null )
        {
            listData.Add( line );            
        }
        
        for( int i = 0; i < listData.Count; i ++ )
        {
            if( i == 0 ) continue; // 先頭行は見出しなのでスキップ

            FQuizMultiData data = CreateData( listData[ i ] ) as FQuizMultiData;
            // Dictionary.Add throws if two rows carry the same QID.
            htTmp.Add( data.QID, data );
        }

        // The row count bounds the random draw to 1 through this value, so only rows whose QID
        // lies in that range can be chosen. Nothing is stored for an empty table.
        int iMaxQuestion = htTmp.Count;
        if( iMaxQuestion > 0 )
        {
            uint[] arPickup = new uint[ QUESTION_NUM ];
            int iEntried = 0;
            int iCounter = 0;
            //ランダムに問題選択
            while( true )
            {
                if (_option.m_quiz_multi_id == 0)
				{
					// The upper bound of Random.Range is exclusive, so 30 rows give IDs 1 to 30.
					uint nRandomID = ( uint )UnityEngine.Random.Range( 1, iMaxQuestion + 1 );
					// A draw is accepted when it is not already picked and is active; the attempt
					// counter advances for rejected draws too.
					if( ! IsEntriedQuestion( arPickup, iEntried, nRandomID )
	                 && IsActiveF( htTmp, nRandomID )
	                 && IsTimeCheck( htTmp, nRandomID ) )
					{
						arPickup[ iEntried ] = nRandomID;
						iEntried ++;
					}
					
					if( iEntried >= QUESTION_NUM ) break;
					
					iCounter ++;
					// Stops after 1001 attempts so that too few active rows cannot hang the load.
					// Earlier picks are kept, and later slots stay 0.
					if( iCounter > 1000 )
					{
	                	Debug.LogError( "FQuizMultiData SetData() counter over!" );
						break;
					}
				}
				else
				{
					// Takes consecutive IDs from the start ID without checking activity. For
					// example, start 45 with 48 rows gives 45, 46, 47 and 48, then stops.
					uint nLoop = ( uint ) ( _option.m_quiz_multi_id + iEntried );
					if( nLoop > iMaxQuestion ) break;
					arPickup[ iEntried ] = nLoop;
					iEntried ++;
					if( iEntried >= QUESTION_NUM ) break;
				}
            }

            //取得した値を参照して、問題プロパティを取り出す
            for( int i = 0; i < QUESTION_NUM; i ++ )
            {
                // Every one of the 50 slots is visited; a slot still at 0 is logged and produces
                // no entry, so its key is absent.
                uint nPickup = arPickup[ i ];
                if( nPickup == 0 )
                {
                    Debug.LogError( "FQuizMultiData SetData() question Invalid!" );
                }
                else
                {
                    FQuizMultiData data = null;
                    // A sequential ID that is not a real QID is logged and skipped.
                    if( ! htTmp.ContainsKey( nPickup ) )
                    {
                        Debug.LogError( "FQuizMultiData SetData() question Invalid! :" + nPickup );
                    }
                    else
                    {
                        data = htTmp[ nPickup ] as FQuizMultiData;
                        // Stores a new copy made by the copy constructor, keyed by slot index i.
                        FixBase dataNew = CreateData( data );
                        m_htData.Add( i, dataNew );
                    }
                }
            }
        }
    }

    // Resources.Loadで取得したファイルのテキストを1行ずつに追加しておく
    // ※0行目には見出しを入れておく
    override public void SetData( string[] _arData, SetDataOption _option = null )
    {
        if( _option == null ) _option = new SetDataOption();

        // データの初期化	
        m_htData.Clear();


        Dictionary<uint, FixBase> htTmp = new Dictionary<uint, FixBase>();

        // Selection works as in the TextAsset overload, but the rows arrive already split, with
        // the heading at index 0.
        for( uint i = 0; i < _arData.Length; i ++ )
        {
            if( i == 0 ) continue; // 先頭行は見出しなのでスキップ

            FQuizMultiData data = CreateData( _arData[ i ] ) as FQuizMultiData;
            htTmp.Add( data.QID, data );
        }

        int iMaxQuestion = htTmp.Count;
        if( iMaxQuestion > 0 )
        {
            uint[] arPickup = new uint[ QUESTION_NUM ];
            int iEntried = 0;
            int iCounter = 0;
            //ランダムに問題選択
            while( true )
            {
                if (_option.m_quiz_multi_id == 0)
				{
					uint nRandomID = ( uint )UnityEngine.Random.Range( 1, iMaxQuestion + 1 );
					if( ! IsEntriedQuestion( arPickup, iEntried, nRandomID )
	                 && IsActiveF( htTmp, nRandomID )
	                 && IsTimeCheck( htTmp, nRandomID ) )
					{
						arPickup[ iEntried ] = nRandomID;
						iEntried ++;
					}
					
					if( iEntried >= QUESTION_NUM ) break;
					
					iCounter ++;
					if( iCounter > 1000 )
					{
	                	Debug.LogError( "FQuizMultiData SetData() counter over!" );
						break;
					}
				}
				else
				{
					uint nLoop = ( uint ) ( _option.m_quiz_multi_id + iEntried );
					if( nLoop > iMaxQuestion ) break;
					arPickup[ iEntried ] = nLoop;
					iEntried ++;
					if( iEntried >= QUESTION_NUM ) break;
				}
            }

            //取得した値を参照して、問題プロパティを取り出す
            for( int i = 0; i < QUESTION_NUM; i ++ )
            {
                uint nPickup = arPickup[ i ];
                if( nPickup == 0 )
                {
                    Debug.LogError( "FQuizMultiData SetData() question Invalid!" );
                }
                else
                {
                    FQuizMultiData data = null;
                    if( ! htTmp.ContainsKey( nPickup ) )
                    {
                        Debug.LogError( "FQuizMultiData SetData() question Invalid! :" + nPickup );
                    }
                    else
                    {
                        data = htTmp[ nPickup ] as FQuizMultiData;
                        FixBase dataNew = CreateData( data );
                        m_htData.Add( i, dataNew );
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Parses one row; both overloads use it to fill the temporary table.
    /// </summary>
    protected override FixBase CreateData( string _line )
    {
        return new FQuizMultiData( _line );
    }

    /// <summary>
    /// Produces the separate instance that is stored in m_htData, copied field by field.
    /// </summary>
    private FixBase CreateData( FQuizMultiData _data )
    {
        return new FQuizMultiData( _data );
    }

    /// <summary>
    /// Scans only the first _num filled slots, so unfilled zeros are never compared.
    /// </summary>
    private bool IsEntriedQuestion( uint[] _entried, int _num, uint _id )
    {
        if( _entried == null ) return false;
        for( int i = 0; i < _num; i ++ )
        {
            if( _entried[ i ] == _id ) return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false for missing IDs and inactive rows alike, so gaps in the QID sequence are never
    /// picked.
    /// </summary>
    private bool IsActiveF( Dictionary<uint, FixBase> htData, uint _id )
    {
        FQuizMultiData data = null;
        if( htData.ContainsKey( _id ) )
            data = htData[ _id ] as FQuizMultiData;

        if( data == null ) return false;

        return data.ActiveF;
    }

    private bool IsTimeCheck( Dictionary<uint, FixBase> htData, uint _id )
    {
        return true;
    }
}

/*
 * Holds a chosen subset of four-choice quiz questions parsed from tab-separated rows, and offers
 * per-question getters that return defaults when an entry is absent. Either SetData overload
 * clears m_htData, parses rows into a temporary table keyed by QID, decides which QIDs to keep,
 * and stores fresh copies under keys 0, 1, 2 in pick order. Every getter's _id is therefore a pick
 * position, not a QID. Selection follows per-difficulty quotas from SetDataOption. The
 * string-array overload splits rows into easy, middle and hard tiers using header counts, and
 * falls back to the whole-table random draw if anything inside it throws. The static QUESTION_NUM
 * is shared by all instances and overwritten by each call.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class FArrayQuiz4SelData : FixArrayBase 
{
	/// <summary>
	/// Set by every SetData call: in the TextAsset path and the fallback it is the requested pickup
	/// count, and in the tiered path it is the sum of the difficulty quotas.
	/// </summary>
	public static int QUESTION_NUM = 0;

    public FArrayQuiz4SelData()
    {
    }

    //--------------------
    //	データの検索関数
    //--------------------
    public FQuiz4SelData FindByID( int _id )
    {
        // Keys are pick positions assigned by SetData starting at 0, so a position that was never
        // filled, or whose pick was rejected, yields null here and the getters' defaults.
        if( ! m_htData.ContainsKey( _id ) ) return null; //なければ返します。
        return m_htData[ _id ] as FQuiz4SelData;
		
    }

    //--------------------
    //	ゲッター 
    //--------------------
    public uint GetQID( int _id )
    {
        // Each getter below follows the same pattern: look the record up by pick position and
        // return one field, or return 0, an empty string, false or QD_START when nothing is
        // stored.
        FQuiz4SelData data = FindByID( _id );
        if( data != null ) return data.QID;
        return 0;
    }

    public string GetQuestion( int _id )
    {
        FQuiz4SelData data = FindByID( _id );
        if( data != null ) return data.Question;
        return string.Empty;
    }

    public string GetAnswer( int _id, int _index )
    {
        FQuiz4SelData data = FindByID( _id );
        if( data != null ) return data.Answer( _index );
        return string.Empty;
    }

    public QuizDifficulty GetDifficulty( int _id )
    {
        FQuiz4SelData data = FindByID( _id );
        if( data != null ) return data.Difficulty;
        return QuizDifficulty.QD_START;
    }

    public byte GetSubCategory( int _id )
    {
        FQuiz4SelData data = FindByID( _id );
        if( data != null ) return data.SubCategory;
        return 0;
    }

    public uint GetOrderNo( int _id )
    {
        FQuiz4SelData data = FindByID( _id );
        if( data != null ) return data.OrderNo;
        return 0;
    }

    public ushort GetCorrectRate( int _id )
    {
        FQuiz4SelData data = FindByID( _id );
        if( data != null ) return data.CorrectRate;
        return 0;
    }

    public bool GetActiveF( int _id )
    {
        FQuiz4SelData data = FindByID( _id );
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
        // A default SetDataOption lets the quota, rate and ID fields below be read without null
        // checks.
        if( _option == null ) _option = new SetDataOption();

        // データの初期化	
        m_htData.Clear();

        // Temporary table of every parsed row keyed by QID; Dictionary.Add throws if two rows
        // share a QID.
        Dictionary<uint, FixBase> htTmp = new Dictionary<uint, FixBase>();


        // 行読み込み
        string line = string.Empty;
        StringReader tr_tsv = new StringReader( _text.text );
        int iCount = 0;
        while( ( line = tr_tsv.ReadLine() ) != null )
        {
            if( iCount == 0 )
            {//1行目は見出しなのでスキップ
                iCount ++;
                continue;
            }

            iCount ++;
            FQuiz4SelData data = CreateData( line ) as FQuiz4SelData;
            htTmp.Add( data.QID, data );
        }


        // This is the row count, not the largest QID. Random IDs are drawn from 1 to this number,
        // so a row whose QID lies outside that range can never be drawn. Nothing is stored when
        // the table is empty.
        int iMaxQuestion = htTmp.Count;
        if( iMaxQuestion > 0 )
        {
        	QUESTION_NUM = _option.m_quiz_4sel_pickup;
			// Slots stay 0 until filled, and 0 is never drawn, so 0 marks an empty slot for the
			// final loop.
			uint[] arPickup = new uint[ QUESTION_NUM ];
			int[] ar_sp_difficulty = new int[ 3 ];
			
            int iEntried = 0;
			int iCounter = 0;


			//難易度別取得数の決定
            int iQuestionRate = _option.m_quiz_4sel_rate;
			for (int i=0; i<3; i++)
			{
				// Each quota is the option's weight times the rate; for example, weights {2, 2, 1}
				// with rate 2 give quotas {4, 4, 2}. Here the quotas are independent of
				// QUESTION_NUM, so if they sum to less than it, the loop ends only through the
				// attempt limit.
				ar_sp_difficulty[i] = _option.m_quiz_4sel_difficulty[i]*iQuestionRate;
			}
			
			
			//IDとしてエントリーする数字は1～MAXQIDの値　0を使うととおかしくなるので気を付ける！
			while( true )
			{//ランダムに問題選択
				
				if (_option.m_quiz_4sel_id == 0) //IDをランダムで決定する
				{
		            // Random.Range with int arguments excludes the upper bound, so with 20 rows
		            // this draws 1 to 20.
		            uint nRandomID = ( uint )UnityEngine.Random.Range( 1, iMaxQuestion + 1 );
	                // The difficulty value indexes the three-element quota array, so it has to be
	                // 0, 1 or 2. An ID missing from htTmp reports 0, but IsActiveF rejects it
	                // anyway.
	                int iDifficulty = GetDifficulty( htTmp, nRandomID );
					// A draw is accepted only if it is not already picked, is active, and its
					// difficulty still has quota left. Rejected draws still count toward the
					// attempt limit.
					if( ! IsEntriedQuestion( arPickup, iEntried, nRandomID )
	                 && IsActiveF( htTmp, nRandomID )
	                 && IsTimeCheck( htTmp, nRandomID )
	                 && ar_sp_difficulty[iDifficulty] > 0)//選択した難易度の残り枠がある
					{
						arPickup[ iEntried ] = nRandomID;
						ar_sp_difficulty[iDifficulty] --;
						iEntried++;
					}
					
					if( iEntried >= QUESTION_NUM )
					{//必要数に達したらループを抜ける
						break;//問題取得完了
					}
					
					iCounter ++;
					// Caps the loop at 1001 draws so a table with too few eligible rows cannot
					// loop forever; the picks gathered so far are kept.
					if( iCounter > 1000 )
					{
						Debug.Log( "FQuiz4SelData SetData() count=" + iEntried );
	                	Debug.LogError( "FQuiz4SelData SetData() counter over!" );
						break;
					}
				}
				else //指定IDから連番で取得する
				{
					// Sequential mode takes consecutive IDs from the given one without checking
					// activity or quotas. For example, ID 5 with QUESTION_NUM 3 picks 5, 6 and 7,
					// stopping early once an ID passes the row count.
					uint nLoop = ( uint ) ( _option.m_quiz_4sel_id + iEntried );
					if( nLoop > iMaxQuestion ) break;
					arPickup[ iEntried ] = nLoop;
					iEntried ++;
					if( iEntried >= QUESTION_NUM ) break;
				}
			}
            
            //取得した値を参照して、問題プロパティを取り出す
            for( int i = 0; i < iEntried; i ++ )
            {
                uint nPickup = arPickup[ i ];
                // A zero QID is logged and gets no entry, which leaves a gap in the keys of
                // m_htData.
                if( nPickup == 0 )
                {
                    Debug.LogError( "FQuiz4SelData SetData() question Invalid!" );
                }
                else
                {
                    FQuiz4SelData data = null;
                    // Sequential IDs are only range-checked, so one may not exist as a QID; such
                    // picks are logged and skipped.
                    if( ! htTmp.ContainsKey( nPickup ) )
                    {
                        Debug.LogError( "FQuiz4SelData SetData() question Invalid! :" + nPickup );
                    }
                    else
                    {
                        data = htTmp[ nPickup ] as FQuiz4SelData;
                        // The stored object is a new instance built from the parsed row by the
                        // copy overload of CreateData, keyed by pick position i.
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

		try
		{
			// Counts the entries written into arQID and doubles as the index of the next free
			// slot.
			int nRandomEntryCount = 0;
	        int[] ar_sp_difficulty = new int[ 3 ];
			//難易度別取得数の決定
	        int iQuestionRate = _option.m_quiz_4sel_rate;
			QUESTION_NUM = 0;
			for (int i=0; i<3; i++)
			{
				ar_sp_difficulty[i] = _option.m_quiz_4sel_difficulty[i]*iQuestionRate;
				// Here QUESTION_NUM becomes the total of the three quotas, so weights {2, 2, 1}
				// with rate 2 make it 10, and arQID gets 10 slots.
				QUESTION_NUM += ar_sp_difficulty[i];
			}
			
	        uint[] arQID = new uint[ QUESTION_NUM ];
	        // The list keeps the rows so any row can be re-read later by its original line number.
	        List<string> listData = new List<string>( _arData );

            // The heading line is parsed into a header whose EasyNum and MiddleNum give the row
            // counts of the first two tiers.
            FQuiz4SelHeader Header = CreateHeader( _arData[ 0 ] ) as FQuiz4SelHeader;
	    
			List<int> easy_key_list = new List<int>();
			List<int> mid_key_list = new List<int>();
			List<int> hard_key_list = new List<int>();
		
			for (int n = 1; n < _arData.Length; n++)//先頭行は見出しなのでスキップ
			{
				if (easy_key_list.Count < Header.EasyNum)
				{
					easy_key_list.Add(n);
				}
				else if (mid_key_list.Count < Header.MiddleNum)
				{
					mid_key_list.Add(n);
				}
				else
				{
					hard_key_list.Add(n);
				}
			}
			
			List<uint> questionIdList = new List<uint>();
			if (_option.m_quiz_4sel_id != 0)
			{//先にリストアップ
				for (int i = 1; i < _arData.Length; i++)
				{
					// With a fixed ID, every row's QID is extracted up front in row order through
					// a blank record's GetQID, so list index i corresponds to line i + 1.
					FQuiz4SelData _QData = new FQuiz4SelData( (FQuiz4SelData)null );
					questionIdList.Add(_QData.GetQID(_arData[i]));
					_QData = null;
				}
			}

            // Selection runs only when at least one data row follows the heading.
            if( listData.Count > 1 )   //ヘッダーを除く
            {

				// The tier lists are indexed 0 easy, 1 middle and 2 hard, matching the order of
				// the quota array.
				List<int>[] ar_key_list = {easy_key_list, mid_key_list, hard_key_list};
				bool bFlag = false;
				// Single-question mode applies only when an ID is set and exactly one pickup is
				// requested; any other combination goes straight to the tiered random draw.
				if (_option.m_quiz_4sel_id != 0 && _option.m_quiz_4sel_pickup == 1)
				{//指定IDの一問だけを取得するモード
					int jump = -1;
					for (int i=0; i<questionIdList.Count; i++) 
					{
						if (questionIdList[i] == _option.m_quiz_4sel_id)
						{
							// Adding 1 converts the list index back to a line number, since the
							// list has no entry for the heading.
							jump = i+1;
							break;
						}
					}
					if (jump > 0)
					{
						FQuiz4SelData data = CreateData( listData[ jump ] ) as FQuiz4SelData;
						// An absent or inactive target leaves bFlag false, so the call falls
						// through to the tiered random draw rather than storing nothing.
						if (data.ActiveF)
						{
							htTmp.Add(data.QID, data );
							arQID[ nRandomEntryCount ] = data.QID;
							nRandomEntryCount++;
							bFlag = true;
						}
					}
				}
				
				if (!bFlag)
				{
					for (int j=0; j<3; j++)
					{
						int entryCount = 0;
						// i advances only when an active row is accepted, so inactive rows can be
						// drawn again while the quota is still unmet.
						for (int i=0; i<ar_sp_difficulty[j]; )
						{
			                // Draws a position within the tier's remaining lines. If the list is
			                // empty, the indexing below throws, and control moves to the catch
			                // fallback.
			                int nIndex = UnityEngine.Random.Range( 0, ar_key_list[j].Count );
			                int nRandomLine = ar_key_list[j][ nIndex ];
			
			                FQuiz4SelData data = CreateData( listData[ nRandomLine ] ) as FQuiz4SelData;
			                if( data.ActiveF )
			                {
			                    // Adding a QID that is already present throws, which also diverts
			                    // control to the catch fallback.
			                    htTmp.Add( data.QID, data );
								// Removing the accepted line stops it from being drawn twice;
								// inactive lines stay in the list.
								ar_key_list[j].RemoveAt( nIndex );
			                    arQID[ nRandomEntryCount ] = data.QID;
			                    nRandomEntryCount ++;
			                    i ++;
			                }
							entryCount ++;
							// Each tier gets at most 1001 attempts, counting accepted and rejected
							// draws alike, after which the next tier starts.
							if( entryCount > 1000 )
							{
								Debug.Log( "FQuiz4SelData SetData() count=" + nRandomEntryCount );
			                	Debug.LogError( "FQuiz4SelData SetData() counter over!" );
								break;
							}
						}
					}
				}
				
	            // Copies the picks into m_htData under keys 0 upward in draw order: easy picks
	            // first, then middle, then hard.
	            for( int i = 0; i < nRandomEntryCount; i ++ )
	            {
	                uint nRandom = arQID[ i ];
	                if( nRandom == 0 )
	                {
	                    Debug.LogError( "FQuiz4SelData SetData() question Invalid!" );
	                }
	                else
	                {
	                    FQuiz4SelData data = null;
	                    if( ! htTmp.ContainsKey( nRandom ) )
	                    {
	                        Debug.LogError( "FQuiz4SelData SetData() question Invalid! :" + nRandom );
	                    }
	                    else
	                    {
	                        data = htTmp[ nRandom ] as FQuiz4SelData;
	                        FixBase dataNew = CreateData( data );
	                        m_htData.Add( i, dataNew );
	                    }
	                }	                
	            }
            }            
		}
		catch (Exception)
		{
			// Any exception in the tiered path lands here. The temporary table is emptied, and the
			// same whole-table random draw as the TextAsset overload runs over the same rows.
			htTmp.Clear();
			for( uint i = 0; i < _arData.Length; i ++ )
	        {
	            if( i == 0 ) continue; // 先頭行は見出しなのでスキップ
	
	            FQuiz4SelData data = CreateData( _arData[ i ] ) as FQuiz4SelData;
	            htTmp.Add( data.QID, data );
	        }

	        int iMaxQuestion = htTmp.Count;
	        if( iMaxQuestion > 0 )
	        {
	        	// The count reverts to the pickup option, replacing the quota total set at the
	        	// start of the try block.
	        	QUESTION_NUM = _option.m_quiz_4sel_pickup;
				uint[] arPickup = new uint[ QUESTION_NUM ];
				int[] ar_sp_difficulty = new int[ 3 ];
				
	            int iEntried = 0;
				int iCounter = 0;


				//難易度別取得数の決定
	            int iQuestionRate = _option.m_quiz_4sel_rate;
				for (int i=0; i<3; i++)
				{
					ar_sp_difficulty[i] = _option.m_quiz_4sel_difficulty[i]*iQuestionRate;
				}
				
				
				//IDとしてエントリーする数字は1～MAXQIDの値　0を使うととおかしくなるので気を付ける！
				while( true )
				{//ランダムに問題選択
					
					if (_option.m_quiz_4sel_id == 0) //IDをランダムで決定する
					{
			            // Uses the same rules as the TextAsset overload: IDs from 1 to the row
			            // count, not yet picked, active, and with quota left for their difficulty.
			            uint nRandomID = ( uint )UnityEngine.Random.Range( 1, iMaxQuestion + 1 );
		                int iDifficulty = GetDifficulty( htTmp, nRandomID );
						if( ! IsEntriedQuestion( arPickup, iEntried, nRandomID )
		                 && IsActiveF( htTmp, nRandomID )
		                 && IsTimeCheck( htTmp, nRandomID )
		                 && ar_sp_difficulty[iDifficulty] > 0)//選択した難易度の残り枠がある
						{
							arPickup[ iEntried ] = nRandomID;
							ar_sp_difficulty[iDifficulty] --;
							iEntried++;
						}
						
						if( iEntried >= QUESTION_NUM )
						{//必要数に達したらループを抜ける
							break;//問題取得完了
						}
						
						iCounter ++;
						if( iCounter > 1000 )
						{
							Debug.Log( "FQuiz4SelData SetData() count=" + iEntried );
		                	Debug.LogError( "FQuiz4SelData SetData() counter over!" );
							break;
						}
					}
					else //指定IDから連番で取得する
					{
						uint nLoop = ( uint ) ( _option.m_quiz_4sel_id + iEntried );
						if( nLoop > iMaxQuestion ) break;
						arPickup[ iEntried ] = nLoop;
						iEntried ++;
						if( iEntried >= QUESTION_NUM ) break;
					}
				}
	            
	            //取得した値を参照して、問題プロパティを取り出す
	            for( int i = 0; i < iEntried; i ++ )
	            {
	                uint nPickup = arPickup[ i ];
	                if( nPickup == 0 )
	                {
	                    Debug.LogError( "FQuiz4SelData SetData() question Invalid!" );
	                }
	                else
	                {
	                    FQuiz4SelData data = null;
	                    if( ! htTmp.ContainsKey( nPickup ) )
	                    {
	                        Debug.LogError( "FQuiz4SelData SetData() question Invalid! :" + nPickup );
	                    }
	                    else
	                    {
	                        data = htTmp[ nPickup ] as FQuiz4SelData;
	                        FixBase dataNew = CreateData( data );
	                        m_htData.Add( i, dataNew );
	                    }
	                }
	            }
	        }
		}
    }	    

    /// <summary>
    /// Builds a record from one tab-separated line; both overloads use it for every row they parse.
    /// </summary>
    protected override FixBase CreateData( string _line )
    {
        return new FQuiz4SelData( _line );
    }

    /// <summary>
    /// Makes the separate instance that is actually stored, so m_htData never holds the objects
    /// from the temporary table.
    /// </summary>
    private FixBase CreateData( FQuiz4SelData _data )
    {
        return new FQuiz4SelData( _data );
    }

    /// <summary>
    /// Parses the heading line into the header type that carries the tier sizes.
    /// </summary>
    private FixBase CreateHeader( string _line )
    {
        return new FQuiz4SelHeader( _line );
    }

    /// <summary>
    /// Scans only the first _num slots, so unfilled zero slots are never compared; the cost grows
    /// with the number of picks made so far.
    /// </summary>
    private bool IsEntriedQuestion( uint[] _entried, int _num, uint _id )
    {
        if( _entried == null ) return false;
        for( int i = 0; i < _num; i++ )
        {
            if( _entried[ i ] == _id ) return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false both for IDs missing from the table and for inactive rows, so a missing ID can
    /// never be picked.
    /// </summary>
    private bool IsActiveF( Dictionary<uint, FixBase> htData, uint _id )
    {
        FQuiz4SelData data = null;
        if( htData.ContainsKey( _id ) )
            data = htData[ _id ] as FQuiz4SelData;

        if( data == null ) return false;

        return data.ActiveF;
    }

    private bool IsTimeCheck( Dictionary<uint, FixBase> htData, uint _id )
    {
        return true;
    }

    /// <summary>
    /// Returns 0 for a missing ID. Callers index the quota array with the result, so defined
    /// difficulty values must fit in 0 to 2.
    /// </summary>
    private int GetDifficulty( Dictionary<uint, FixBase> htData, uint _id )
    {
        FQuiz4SelData data = null;
        if( htData.ContainsKey( _id ) )
            data = htData[ _id ] as FQuiz4SelData;
    
        if( data == null ) return 0;
        
        return ( int ) data.Difficulty;    
    }
}

/*
 * Stores parsed rows in a dictionary keyed by each row's ID. Both SetData overloads skip the first
 * entry as a header and pass every later line to CreateData, which subclasses override to build
 * their own row type. The option argument is not read here. Subclasses add a typed FindByID that
 * casts the stored base object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// カードアーケードのFIXデータを保存する配列
/// </summary>
public class FixArrayBase
{
    /// <summary>
    /// FIXデータを保存する配列
    /// </summary>
    protected Dictionary<int, FixBase> m_htData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FixArrayBase()
    {
		m_htData = new Dictionary<int, FixBase>();
    }
	
	/// <summary>
	/// Yields rows in the dictionary's enumeration order, which is not guaranteed to follow ID
	/// order.
	/// </summary>
	public IEnumerator<FixBase> GetEnumerator() {
		foreach(KeyValuePair<int, FixBase> rPair in m_htData) {
			yield return rPair.Value;
		}
	}
	
    /// <summary>
    /// 現在のデータ数を取得する
    /// </summary>
    public int NUM
    {
        get { return m_htData.Count; }
    }

    /// <summary>
    /// ID指定のデータを取得する
    /// </summary>
    public FixBase FindByID(int _id)
    {
		if ( m_htData.ContainsKey( _id ) ) {
            return m_htData[ _id ];
        } else {
	        return null;
		}
    }
	
	/// <summary>
    /// 各行にデータが書かれたTextAssetより、データを設定する
    /// </summary>
	public virtual void SetData( TextAsset _text, SetDataOption _option )
	{
		// Clearing first makes each load replace the earlier set rather than merge into it.
		m_htData.Clear();
		
		List<string> lines = new List<string>();
        string line = string.Empty;
        System.IO.StringReader reader = new System.IO.StringReader( _text.text );
        while( (line = reader.ReadLine()) != null ) {
            lines.Add( line );
        }
        
        for ( int i = 0; i < lines.Count; i++ ) {
            if ( i == 0 ) { continue; }

            FixBase card_case = CreateData( lines[ i ] );
            // Dictionary.Add throws if two rows share an ID, so IDs must be unique within one
            // load.
            m_htData.Add( card_case.ID, card_case );
        }
	}
	
	/// <summary>
    /// 各データが書かれたStringArrayより、データを設定する
    /// </summary>
    public virtual void SetData( string[] _arData, SetDataOption _option )
    {
        // A null array returns before Clear, so the rows already loaded stay in place.
        if ( _arData == null ) {
            return;
        }

        m_htData.Clear();

        for ( uint i = 0; i < _arData.Length; i++ ) {
            if ( i == 0 ) { continue; }

            FixBase card_case = CreateData( _arData[ i ] );
            m_htData.Add( card_case.ID, card_case );
        }
    }

	
	/// <summary>
	/// 一行からデータを作成する
	/// </summary>
	protected virtual FixBase CreateData( string _line )
	{
		Debug.LogError( "You have to override this function." );
		
		return null;
	}
}

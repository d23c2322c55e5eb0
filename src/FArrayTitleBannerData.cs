/*
 * Keeps title banner rows keyed by ID and offers per-field lookups that return a default instead
 * of failing when the ID is unknown. The base loader passes each text line after the first to
 * CreateData here to build the rows.
 */
using UnityEngine;
using System;

public class FArrayTitleBannerData : FixArrayBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FArrayTitleBannerData()
    {
    }
	
    /// <summary>
    /// ID指定のデータを取得
    /// </summary>
    public FTitleBannerData FindByID( int _id )
    {
        if ( !m_htData.ContainsKey( _id ) ) {
            return null;
        }

        // The as-cast gives null if the entry under this ID is not a title banner row, so callers
        // get the same result as for a missing ID.
        return m_htData[ _id ] as FTitleBannerData;
    }
    
    public string GetURL_iOS(int _id)
    {
        FTitleBannerData fix = FindByID(_id);
        if (fix != null) {
            return fix.URL_iOS;
        }
        return string.Empty;
    }
    
    public string GetURL_Android(int _id)
    {
        FTitleBannerData fix = FindByID(_id);
        if (fix != null) {
            return fix.URL_Android;
        }
        return string.Empty;
    }
    
    public DateTime GetStartTime(int _id)
    {
        FTitleBannerData fix = FindByID(_id);
        if (fix != null) {
            return fix.StartTime;
        }
        // A missing ID yields the current time, read fresh on each call, for both the start and
        // the end.
        return DateTime.Now;
    }
    
    public DateTime GetEndTime(int _id)
    {
        FTitleBannerData fix = FindByID(_id);
        if (fix != null) {
            return fix.EndTime;
        }
        return DateTime.Now;
    }
    
    public bool GetActiveF(int _id)
    {
        FTitleBannerData fix = FindByID(_id);
        if (fix != null) {
            return fix.ActiveF;
        }
        return false;
    }

    /// <summary>
    /// データを作成する
    /// </summary>
    protected override FixBase CreateData( string _line )
    {
        return new FTitleBannerData( _line );
    }
}

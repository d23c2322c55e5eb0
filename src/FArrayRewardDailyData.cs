/*
 * Wraps daily reward rows for lookup. Each getter fetches an FRewardDailyData by key and returns
 * its competition ID, its rank bounds, or the type, parameter or count of one of its 16 reward
 * slots. An absent key yields 0 or PT_START instead of null, and CreateData tells the base class
 * how to parse each line.
 */
using UnityEngine;


public class FArrayRewardDailyData : FixArrayBase 
{
    public FArrayRewardDailyData()
    {
    }

    //--------------------
    //	データの検索関数
    //--------------------
    public FRewardDailyData FindByID( int _id )
    {
        if( ! m_htData.ContainsKey( _id ) ) return null; //なければ返します。
        return m_htData[ _id ] as FRewardDailyData;
    }

    //--------------------
    //	ゲッター 
    //--------------------
    public ushort GetBelongCompetitionID( int _id )
    {
        FRewardDailyData data = FindByID( _id );
        if( data != null ) return data.BelongCompetitionID;
        return 0;
    }

    public uint GetLowerRank( int _id )
    {
        FRewardDailyData data = FindByID( _id );
        if( data != null ) return data.LowerRank;
        return 0;
    }

    public uint GetUpperRank( int _id )
    {
        FRewardDailyData data = FindByID( _id );
        if( data != null ) return data.UpperRank;
        return 0;
    }

    public PresentType GetRewardType( int _id, int _index )
    {
        FRewardDailyData data = FindByID( _id );
        // The record itself returns PT_START for slot indexes outside 0 to 15, so an absent key
        // and a bad slot give the same result.
        if( data != null ) return data.RewardType( _index );
        return PresentType.PT_START;
    }

    public uint GetRewardParam( int _id, int _index )
    {
        FRewardDailyData data = FindByID( _id );
        // An out-of-range slot index returns 0 from the record, just as an absent key does here.
        if( data != null ) return data.RewardParam( _index );
        return 0;
    }

    public uint GetRewardCount( int _id, int _index )
    {
        FRewardDailyData data = FindByID( _id );
        if( data != null ) return data.RewardCount( _index );
        return 0;
    }

    protected override FixBase CreateData( string _line )
    {
        return new FRewardDailyData( _line );
    }
}

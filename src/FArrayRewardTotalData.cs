/// <summary>
/// Wraps total reward rows for lookup. Each row carries a competition ID, a lower and upper rank,
/// and 16 reward slots. Getters fetch the FRewardTotalData by key and return one field or one slot
/// value. An absent key yields 0 or PT_START, and CreateData supplies the per-line parser used by
/// the base class.
/// </summary>
public class FArrayRewardTotalData : FixArrayBase 
{
    public FArrayRewardTotalData()
    {
    }

    //--------------------
    //	データの検索関数
    //--------------------
    public FRewardTotalData FindByID( int _id )
    {
        if( ! m_htData.ContainsKey( _id ) ) return null; //なければ返します。
        return m_htData[ _id ] as FRewardTotalData;
    }

    //--------------------
    //	ゲッター 
    //--------------------
    public ushort GetBelongCompetitionID( int _id )
    {
        FRewardTotalData data = FindByID( _id );
        if( data != null ) return data.BelongCompetitionID;
        return 0;
    }

    public uint GetLowerRank( int _id )
    {
        FRewardTotalData data = FindByID( _id );
        if( data != null ) return data.LowerRank;
        return 0;
    }

    public uint GetUpperRank( int _id )
    {
        FRewardTotalData data = FindByID( _id );
        if( data != null ) return data.UpperRank;
        return 0;
    }

    public PresentType GetRewardType( int _id, int _index )
    {
        FRewardTotalData data = FindByID( _id );
        // Slot indexes outside 0 to 15 are caught by FRewardTotalData.RewardType, which returns
        // the same PT_START default as an absent key.
        if( data != null ) return data.RewardType( _index );
        return PresentType.PT_START;
    }

    public uint GetRewardParam( int _id, int _index )
    {
        FRewardTotalData data = FindByID( _id );
        // Out-of-range slots return 0 from the record, matching the absent-key default.
        if( data != null ) return data.RewardParam( _index );
        return 0;
    }

    public uint GetRewardCount( int _id, int _index )
    {
        FRewardTotalData data = FindByID( _id );
        if( data != null ) return data.RewardCount( _index );
        return 0;
    }

    protected override FixBase CreateData( string _line )
    {
        return new FRewardTotalData( _line );
    }
}

/// <summary>
/// Wraps point-threshold reward rows for lookup. Each row holds a competition ID, the competition
/// points needed, and one reward given as a type, a parameter and a count. Every getter fetches the
/// record by key and returns one field, falling back to 0 or PT_START when the key is absent;
/// CreateData supplies the line parser.
/// </summary>
public class FArrayRewardPointData : FixArrayBase 
{
    public FArrayRewardPointData()
    {
    }

    //--------------------
    //	データの検索関数
    //--------------------
    public FRewardPointData FindByID( int _id )
    {
        if( ! m_htData.ContainsKey( _id ) ) return null; //なければ返します。
        return m_htData[ _id ] as FRewardPointData;
    }

    //--------------------
    //	ゲッター 
    //--------------------
    public ushort GetBelongCompetitionID( int _id )
    {
        FRewardPointData data = FindByID( _id );
        if( data != null ) return data.BelongCompetitionID;
        return 0;
    }

    public uint GetNeedCompePoint( int _id )
    {
        FRewardPointData data = FindByID( _id );
        if( data != null ) return data.NeedCompePoint;
        return 0;
    }

    public PresentType GetRewardType( int _id )
    {
        FRewardPointData data = FindByID( _id );
        // PT_START also serves as the result for an absent record, so callers cannot tell that
        // case apart from a stored type that maps to PT_START.
        if( data != null ) return data.RewardType;
        return PresentType.PT_START;
    }

    public uint GetRewardParam( int _id )
    {
        FRewardPointData data = FindByID( _id );
        if( data != null ) return data.RewardParam;
        return 0;
    }

    public uint GetRewardCount( int _id )
    {
        FRewardPointData data = FindByID( _id );
        if( data != null ) return data.RewardCount;
        return 0;
    }

    protected override FixBase CreateData( string _line )
    {
        return new FRewardPointData( _line );
    }
}

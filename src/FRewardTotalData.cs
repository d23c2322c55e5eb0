/*
 * Parses one tab-separated total reward row into an ID, a competition ID, a lower and upper rank,
 * and 16 reward slots. Each slot's type, parameter and count come from three column blocks of 16.
 * The accessors return 0 or PT_START for slot indexes outside 0 to 15.
 */
using System;

using UnityEngine;

public class FRewardTotalData : FixBase
{
    public const int REWARD_NUM = 16;

    ushort m_belong_competition_id;
    uint m_lower_rank;
    uint m_upper_rank;
    byte[] m_reward_type = new byte[ REWARD_NUM ];
    uint[] m_reward_param = new uint[ REWARD_NUM ];
    uint[] m_reward_count = new uint[ REWARD_NUM ];

    public FRewardTotalData( string _line )
    {
        if( _line == null )
        {
            // A null line leaves every field at 0, including all 16 slots.
            return;
        }

        // The row needs 52 columns: 0 ID, 1 competition, 2-3 ranks, 4-19 types, 20-35 parameters
        // and 36-51 counts. Slot 0 reads columns 4, 20 and 36, and slot 15 reads 19, 35 and 51.
        string[] arWord = _line.Split( '\t' );
        this.m_id = ParseInt32( arWord, 0 );

        this.m_belong_competition_id = ParseUInt16( arWord, 1 );
        this.m_lower_rank = ParseUInt32( arWord, 2 );
        this.m_upper_rank = ParseUInt32( arWord, 3 );
        for( int i = 0; i < REWARD_NUM; i ++ )
        {
            this.m_reward_type[ i ] = ParseByte( arWord, 4 + i );
        }
        for( int i = 0; i < REWARD_NUM; i ++ )
        {
            this.m_reward_param[ i ] = ParseUInt32( arWord, 20 + i );
        }
        for( int i = 0; i < REWARD_NUM; i ++ )
        {
            this.m_reward_count[ i ] = ParseUInt32( arWord, 36 + i );
        }
    }

    public ushort BelongCompetitionID { get { return m_belong_competition_id; } }
    public uint LowerRank { get { return m_lower_rank; } }
    public uint UpperRank { get { return m_upper_rank; } }

    public PresentType RewardType( int _index )
    {
        if( _index < 0 || REWARD_NUM <= _index ) return PresentType.PT_START;
        // The stored byte is cast to PresentType on each read.
        return ( PresentType ) m_reward_type[ _index ];
    }
    public uint RewardParam( int _index )
    {
        if( _index < 0 || REWARD_NUM <= _index ) return 0;
        return m_reward_param[ _index ];
    }
    public uint RewardCount( int _index )
    {
        if( _index < 0 || REWARD_NUM <= _index ) return 0;
        return m_reward_count[ _index ];
    }
}

/*
 * Parses one tab-separated point reward row into an ID, a competition ID, the points needed, and a
 * single reward's type, parameter and count, read from columns 0 to 5 in that order.
 */
using System;

using UnityEngine;

public class FRewardPointData : FixBase
{
    ushort m_belong_competition_id;
    uint m_need_compe_point;
    byte m_reward_type;
    uint m_reward_param;
    uint m_reward_count;

    public FRewardPointData( string _line )
    {
        // A null line leaves every field at 0.
        if( _line == null )
        {
            return;
        }

        string[] arWord = _line.Split( '\t' );
        this.m_id = ParseInt32( arWord, 0 );

        this.m_belong_competition_id = ParseUInt16( arWord, 1 );
        this.m_need_compe_point = ParseUInt32( arWord, 2 );
        this.m_reward_type = ParseByte( arWord, 3 );
        this.m_reward_param = ParseUInt32( arWord, 4 );
        this.m_reward_count = ParseUInt32( arWord, 5 );
    }

    public ushort BelongCompetitionID { get { return m_belong_competition_id; } }
    public uint NeedCompePoint { get { return m_need_compe_point; } }
    /// <summary>
    /// The stored byte is cast to PresentType on each read.
    /// </summary>
    public PresentType RewardType { get { return ( PresentType ) m_reward_type; } }
    public uint RewardParam { get { return m_reward_param; } }
    public uint RewardCount { get { return m_reward_count; } }
}

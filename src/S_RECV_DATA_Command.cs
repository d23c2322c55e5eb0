/*
 * Declares two reply types derived from JSONPack. S_RECV_JOB_COMMAND_DATA is mostly single
 * counters and flags, with a few groups that pair a count field with arrays.
 * S_RECV_SPECIAL_COMMAND_DATA repeats one layout three times, for special, event and branch areas:
 * a count, then parallel per-area arrays named in the key lists. Neither type has methods or
 * checks any array length against its count.
 */
using UnityEngine;

public class S_RECV_JOB_COMMAND_DATA : JSONPack
{
    public uint m_playpoint_time;
    public uint m_friendship;
    
    public uint m_help_friend_num;
    public uint m_help_other_num;
    public uint m_help_friendship;
    public ushort m_presents_num;
    public byte m_friend_request_num;
    /// <summary>
    /// m_login_bonus_num goes with m_login_bonus_id, while m_login_bonus_count is a separate scalar
    /// that nothing here links to that array.
    /// </summary>
    public ushort m_login_bonus_num;
    public ushort[] m_login_bonus_id;
    public ushort m_login_bonus_count;
    /// <summary>
    /// m_territory_num goes with the five m_territory_ arrays that follow, which share one index
    /// per territory; each *_f array holds one byte flag per entry.
    /// </summary>
    public ushort m_territory_num;
    public ushort[] m_territory_id;
    public byte[] m_territory_status;
    public byte[] m_territory_playpoint_f;
    public byte[] m_territory_haku_f;
    public byte[] m_territory_drop_f;
    public byte[] m_territory_experience_f;
    /// <summary>
    /// These m_special_ fields reuse the territory flag names but are single bytes, one set for the
    /// whole reply rather than one per territory.
    /// </summary>
    public byte m_special_status; 
    public byte m_special_guerrilla_f;
    public byte m_special_playpoint_f;
    public byte m_special_haku_f;
    public byte m_special_drop_f;
    public byte m_special_experience_f;
    public ushort m_territory_banner_id;
    public byte m_territory_banner_type;
    public uint m_territory_banner_param;
    public string m_territory_banner_url;
    public uint m_command_uid; 
    /// <summary>
    /// m_reward_daily_num counts the three daily reward arrays; m_reward_daily_days is a string
    /// array, so its entries are text, not numbers.
    /// </summary>
    public byte m_reward_daily_num; 
    public ushort[] m_reward_daily_competition_id; 
    public string[] m_reward_daily_days; 
    public uint[] m_reward_daily_order;
    /// <summary>
    /// The total reward is one competition id and one order, kept as scalars unlike the daily
    /// group.
    /// </summary>
    public ushort m_reward_total_competition_id;
    public uint m_reward_total_order;
    public ushort m_competition_id; 
    public byte m_increase_f;
    public byte m_lot_collection_f;
    public byte m_guerrilla_type;
    public uint m_asset_version;
}

/// <summary>
/// 遠征特殊コマンド結果
/// </summary>
public class S_RECV_SPECIAL_COMMAND_DATA : JSONPack
{
   // param[""friend_request_num""]
   public byte m_friend_request_num;

    //     param[""special_area_num""]
    public ushort m_special_area_num;

/*
     param[""special_area_id""][]
     param[""special_area_status""][]
     param[""special_area_bonus_status""][]
     param[""special_campaign_type_1""][]
     param[""special_campaign_type_2""][]
     param[""special_campaign_type_3""][]
     param[""special_campaign_param_1""][]
     param[""special_campaign_param_2""][]
     param[""special_campaign_param_3""][]
     param[""special_campaign_time_1""][]
     param[""special_campaign_time_2""][]
     param[""special_campaign_time_3""][]
     param[""special_playable_time""][]
*/

    public ushort[] m_special_area_id;
    /// <summary>
    /// Each special area array shares its index with m_special_area_id, so one area's values are
    /// the thirteen keys listed above, all read at that same index.
    /// </summary>
    public byte[] m_special_area_status;
    public byte[] m_special_area_bonus_status;
    /// <summary>
    /// Campaigns fill three numbered slots: at area index 2, the second campaign is
    /// m_special_campaign_type_2[2], m_special_campaign_param_2[2] and
    /// m_special_campaign_time_2[2].
    /// </summary>
    public byte[] m_special_campaign_type_1;
    public byte[] m_special_campaign_type_2;
    public byte[] m_special_campaign_type_3;
    public ushort[] m_special_campaign_param_1;
    public ushort[] m_special_campaign_param_2;
    public ushort[] m_special_campaign_param_3;
    public uint[] m_special_campaign_time_1;
    public uint[] m_special_campaign_time_2;
    public uint[] m_special_campaign_time_3;
    public uint[] m_special_playable_time;

    /// <summary>
    /// Event areas repeat the special area layout exactly, with this field as their count.
    /// </summary>
    public ushort m_event_area_num;

    /*
        param[""event_area_id""][]
        param[""event_area_status""][]
        param[""event_area_bonus_status""][]
        param[""event_campaign_type_1""][]
        param[""event_campaign_type_2""][]
        param[""event_campaign_type_3""][]
        param[""event_campaign_param_1""][]
        param[""event_campaign_param_2""][]
        param[""event_campaign_param_3""][]
	    param[""event_campaign_time_1""][]
	    param[""event_campaign_time_2""][]
	    param[""event_campaign_time_3""][]
	    param[""event_playable_time""][]
    */
    public ushort[] m_event_area_id;
    public byte[] m_event_area_status;
    public byte[] m_event_area_bonus_status;
    public byte[] m_event_campaign_type_1;
    public byte[] m_event_campaign_type_2;
    public byte[] m_event_campaign_type_3;
    public ushort[] m_event_campaign_param_1;
    public ushort[] m_event_campaign_param_2;
    public ushort[] m_event_campaign_param_3;
    public uint[] m_event_campaign_time_1;
    public uint[] m_event_campaign_time_2;
    public uint[] m_event_campaign_time_3;
    public uint[] m_event_playable_time;

    // param[""branch_area_num""]
    public ushort m_branch_area_num;

    /*
        param[""branch_area_id""][]
        param[""branch_area_status""][]
        param[""branch_area_bonus_status""][]
        param[""branch_campaign_type_1""][]
        param[""branch_campaign_type_2""][]
        param[""branch_campaign_type_3""][]
        param[""branch_campaign_param_1""][]
        param[""branch_campaign_param_2""][]
        param[""branch_campaign_param_3""][]
        param[""branch_campaign_time_1""][]
        param[""branch_campaign_time_2""][]
	    param[""branch_campaign_time_3""][]
	    param[""branch_playable_time""][]
    */
    public ushort[] m_branch_area_id;
    /// <summary>
    /// Branch areas use the same thirteen-array layout again, counted by m_branch_area_num.
    /// </summary>
    public byte[] m_branch_area_status;
    public byte[] m_branch_area_bonus_status;
    public byte[] m_branch_campaign_type_1;
    public byte[] m_branch_campaign_type_2;
    public byte[] m_branch_campaign_type_3;
    public ushort[] m_branch_campaign_param_1;
    public ushort[] m_branch_campaign_param_2;
    public ushort[] m_branch_campaign_param_3;
    public uint[] m_branch_campaign_time_1;
    public uint[] m_branch_campaign_time_2;
    public uint[] m_branch_campaign_time_3;
    public uint[] m_branch_playable_time;


}

/*
 * Holds one special area's job list: m_special_job_num next to seven per-job arrays that share an
 * index, plus a single area-wide playable time.
 */
using UnityEngine;

/// <summary>
/// 遠征特殊エリアデータ
/// </summary>
public class S_RECV_SPECIAL_AREA_DATA : JSONPack
{

    //     param[""special_job_num""]
    public ushort m_special_job_num;

    public ushort[] m_special_job_id;
    public byte[] m_special_job_status;
    /// <summary>
    /// Unlike the area and event area data, there is no job event status array, so these arrays
    /// skip straight from status to bonus status.
    /// </summary>
    public byte[] m_special_job_bonus_status;
    public uint[] m_special_job_counter;
    public byte[] m_special_campaign_type;
    public ushort[] m_special_campaign_param;
    public uint[] m_special_campaign_time;

    public uint m_special_playable_time;
    /*	     param[""special_job_num""]
	       param[""special_job_id""][]
	       param[""special_job_status""][]
           param[""special_job_bonus_status""][]
           param[""special_job_counter""][]
           param[""special_campaign_type""][]
           param[""special_campaign_param""][]
           param[""special_campaign_time""][]
	       param[""special_playable_time""]
*/
}

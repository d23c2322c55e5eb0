/*
 * Holds one event area's job list: m_event_job_num next to eight per-job arrays that share an
 * index, plus a single area-wide playable time.
 */
using UnityEngine;

/// <summary>
/// 遠征イベントエリアデータ 
/// </summary>
public class S_RECV_EVENT_AREA_DATA : JSONPack
{

    //     param[""event_job_num""]
    public ushort m_event_job_num;

    public ushort[] m_event_job_id;
    public byte[] m_event_job_status;
    public byte[] m_event_job_event_status;
    public byte[] m_event_job_bonus_status;
    public uint[] m_event_job_counter;
    public byte[] m_event_campaign_type;
    public ushort[] m_event_campaign_param;
    public uint[] m_event_campaign_time;

    /// <summary>
    /// m_event_playable_time is one uint for the whole area, since its key has no [] in the list,
    /// unlike the per-job m_event_campaign_time.
    /// </summary>
    public uint m_event_playable_time;
    /*	     param[""event_job_num""]
	       param[""event_job_id""][]
	       param[""event_job_status""][]
           param[""event_job_event_status""][]
           param[""event_job_bonus_status""][]
           param[""event_job_counter""][]
           param[""event_campaign_type""][]
           param[""event_campaign_param""][]
           param[""event_campaign_time""][]
	       param[""event_playable_time""]
*/
}

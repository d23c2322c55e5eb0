/*
 * Holds a per-area job list: the count m_job_num sits beside eight arrays, one per key in the list
 * above, where one index across all of them gives one job's values.
 */
using UnityEngine;

/// <summary>
/// 遠征エリアデータ
/// </summary>
public class S_RECV_AREA_DATA : JSONPack
{


/*	     param[""job_num""]
	      param[""job_id""][]
	      param[""job_status""][]
	      param[""job_event_status""][]
	      param[""job_bonus_status""][]
	      param[""job_counter""][]
	      param[""campaign_type""][]
	      param[""campaign_param""][]
	      param[""campaign_time""][]
*/


    public ushort m_job_num;
    public ushort[] m_job_id;
    public byte[] m_job_status;
    public byte[] m_job_event_status;
    public byte[] m_job_bonus_status;
    public uint[] m_job_counter;
    public byte[] m_campaign_type;
    public ushort[] m_campaign_param;
    public uint[] m_campaign_time;


}

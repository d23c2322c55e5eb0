using UnityEngine;

/// <summary>
/// 遠征イベント参加結果
/// </summary>
public class S_RECV_EVENT_DATA : JSONPack
{
	/*	param[""job_type""]
		param[""job_id""]
            param[""event_status""]
	 */
    //     param[""job_type""]
    public byte m_job_type;

    //     param[""job_id""]
    public ushort m_job_id;
    //     param[""event_status""]
    public byte m_event_status;

}

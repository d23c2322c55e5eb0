using UnityEngine;

/// <summary>
/// 遠征依頼データ
/// </summary>
public class S_RECV_JOB_DATA : S_RECV_FRIEND_DATA_BASE
{
	/*	param[""limit_time""][]
		param[""already_f""][]
		param[""friend_f""][]
		param[""playpoint_time""]
		param[""hougyoku""]
         */

    //     param[""limit_time""][]
    public uint[] m_limit_time;

    //     param[""already_f""][]
    public byte[] m_already_f;
    //     param[""friend_f""][]
    public byte[] m_friend_f;
    //     param[""playpoint_time""]
    public uint m_playpoint_time;
    //     param[""hougyoku""]
    public uint m_hougyoku;
}

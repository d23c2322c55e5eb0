using UnityEngine;

/// <summary>
/// 遠征イベントクエストデータ
/// </summary>
public class S_RECV_EVENT_JOB_DATA : S_RECV_JOB_DATA
{

	/*	      limit_time        limit_time
		       already_f          already_f      0x05:取得不可
		       friend_f            friend_f
		      playpoint_time    playpoint_time
		       hougyoku            hougyoku
		   */
}

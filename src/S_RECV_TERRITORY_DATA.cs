/*
 * Holds the map's area list: m_area_num next to twelve per-area arrays that share an index, plus a
 * separate friend request count.
 */
using UnityEngine;

/// <summary>
/// 遠征マップデータ
/// </summary>
public class S_RECV_TERRITORY_DATA : JSONPack
{
    //     param[""friend_request_num""]
    public byte m_friend_request_num;

/*	    param[""area_num""]
	    param[""area_id""][]
	    param[""area_status""][]
	    param[""area_bonus_status""][]
	    param[""campaign_type_1""][]
	    param[""campaign_type_2""][]
	    param[""campaign_type_3""][]
	    param[""campaign_param_1""][]
	    param[""campaign_param_2""][]
        param[""campaign_param_3""][]
        param[""campaign_time_1""][]
        param[""campaign_time_2""][]
        param[""campaign_time_3""][]
*/


    public ushort m_area_num;
    public ushort[] m_area_id;
    public byte[] m_area_status;
    public byte[] m_area_bonus_status;
    /// <summary>
    /// Each area has three campaign slots; slot n is campaign_type_n, campaign_param_n and
    /// campaign_time_n, all read at the area's index.
    /// </summary>
    public byte[] m_campaign_type_1;
    public byte[] m_campaign_type_2;
    public byte[] m_campaign_type_3;
    public ushort[] m_campaign_param_1;
    public ushort[] m_campaign_param_2;
    public ushort[] m_campaign_param_3;
    public uint[] m_campaign_time_1;
    public uint[] m_campaign_time_2;
    public uint[] m_campaign_time_3;
}

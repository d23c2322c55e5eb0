/*
 * Declares reply types for the present box. The parts variant derives from the gain type, so it
 * carries the full list plus three currency totals. The receive type derives from
 * S_RECV_MITAMA_DATA_BASE and declares the same list fields again, so it cannot stand in for a
 * gain reply. Receive-all extends receive with a warning flag.
 */
using UnityEngine;

public class S_RECV_PRESENTS_GAIN_DATA : JSONPack
{
    public ushort m_top_id;
    /// <summary>
    /// Two counts exist, m_presents_list_num here and m_presents_num at the end, and nothing here
    /// ties either one to the array lengths.
    /// </summary>
    public ushort m_presents_list_num;         

    public ushort[] m_present_uid;
    public byte[] m_present_type;
    public ushort[] m_present_param;
    public byte[] m_present_reason;
    public ushort[] m_present_reason_param;
    public string[] m_present_reason_string;
    public uint[] m_present_count;
    public uint[] m_present_time;
    
    public ushort m_presents_num;
}

public class S_RECV_PRESENTS_RECEIVE_DATA : S_RECV_MITAMA_DATA_BASE
{
    public ushort m_top_id;
    public ushort m_presents_list_num;        

    public ushort[] m_present_uid;
    public byte[] m_present_type;
    public ushort[] m_present_param;
    public byte[] m_present_reason;
    public ushort[] m_present_reason_param;
    public string[] m_present_reason_string;
    public uint[] m_present_count;
    public uint[] m_present_time;


    // プレゼントボックスにて現掻等に変換されると変わる値。
    public uint m_haku;
    public uint m_hougyoku;
    public uint m_friendship;
    
    public ushort m_presents_num;
}

/// <summary>
/// プレゼント受け取り(パーツ交換用)
/// </summary>
public class S_RECV_PRESENTS_RECEIVE_PARTS_DATA : S_RECV_PRESENTS_GAIN_DATA
{
    // プレゼントボックスにて現掻等に変換されると変わる値。
    public uint m_haku;
    public uint m_hougyoku;
    public uint m_friendship;
}

/// <summary>
/// プレゼント受け取り(プレゼントボックス以外の全受け取り)
/// 
///  [warning_f]
///   //プレゼントボックスが満杯になるので受け取りきれない
///   0x00 正常
///   0x01 プレゼントボックスに受け取りきれないものが存在する可能性あり
/// 
/// </summary>
public class S_RECV_PRESENTS_RECEIVE_ALL_DATA : S_RECV_PRESENTS_RECEIVE_DATA
{
    public byte m_warning_f;
}

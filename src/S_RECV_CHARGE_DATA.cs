
/// <summary>
/// 
/// 魂献金（申請）
/// 
/// </summary>
public class S_RECV_CHARGE_DATA : JSONPack
{
    // 所持している魂
    public uint m_hougyoku;
    // 今月の献金額
    public uint m_month_charges;
    // プレゼント件数
    public ushort m_presents_num;
}


/// <summary>
/// 
/// 魂献金（準備）
/// 
/// </summary>
public class S_RECV_CHARGE_PREPARE_DATA : JSONPack
{
    // 年齢
    public byte m_age;
    // 今月の献金額
    public uint m_month_charges;
    // アイテム番号
    public byte m_addition_type;
    // アイテム有効期間
    public string m_addition_time;
    // 献金リスト数
    public byte m_charge_num;
    // 献金リストID
    public byte []m_charge_id;
    // 献金可能フラグ
    public byte m_charge_f;
}


/// <summary>
/// 
/// 魂ゲージ査定
/// 
/// </summary>
public class S_RECV_CHARGE_STATUS_DATA : JSONPack
{
    // 無料保有魂数
    public uint m_hougyoku_free;
    // 献金保有魂数
    public uint m_hougyoku_charges;

}


/// <summary>
/// 
/// 御霊の売却
/// 
/// </summary>
public class S_RECV_SALE_MITAMA_DATA : JSONPack
{
    // 売却した白
    public uint m_haku;
    // 御霊数
    public ushort m_mitama_num;
    // 御霊のユーザ内ID
    public ushort []m_mitama_uid;

}

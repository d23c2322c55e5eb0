
/// <summary>
/// 
/// 御霊の新着を解除
/// 
/// </summary>
public class S_RECV_MITAMA_READ_DATA : JSONPack
{
    // 御霊のユーザ内ID
    public ushort m_mitama_uid;

}

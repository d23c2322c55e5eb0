
/// <summary>
/// 
/// お気に入りを設定
/// 
/// </summary>
public class S_RECV_MITAMA_FAVORITE_DATA : JSONPack
{
    // 御霊のユーザ内ID
    public ushort m_mitama_uid;
    // お気に入りフラグ
    public byte m_favorite_f;

}

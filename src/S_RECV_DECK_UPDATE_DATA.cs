
/// <summary>
/// 
/// デッキ編成
/// 
/// </summary>
public class S_RECV_DECK_UPDATE_DATA : JSONPack
{
    // デッキ番号
    public byte m_deck_id;
    // 御霊のユーザ内ID
    public ushort []m_mitama_uid;
}

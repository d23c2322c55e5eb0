
/// <summary>
/// 
/// 新着友人フラグを下げる専用
/// 
/// </summary>
public class S_RECV_FRIEND_READ_DATA : JSONPack
{
    // プレイヤID
    public uint m_player_id;

}

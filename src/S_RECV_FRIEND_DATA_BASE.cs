
/// <summary>
/// Adds a friend count and per-entry favorite, new and time arrays to the inherited player-list
/// arrays.
/// </summary>
public class S_RECV_FRIEND_DATA_BASE : S_RECV_PLAYER_DATA_BASE
{
    // 友人数
    public byte m_friend_num;
    // お気に入りフラグ
    public byte []m_favorite_f;
    // 新着フラグ
    public byte []m_new_f;
    // 登録日時
    public uint []m_time;

}

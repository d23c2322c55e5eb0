
/// <summary>
/// 
/// 新着友人フラグを下げる
/// 
/// </summary>
public class S_RECV_FRIEND_REMOVE_DATA : S_RECV_FRIEND_DATA_BASE
{
    // 新着友人数
    public byte m_new_friend_num;
}

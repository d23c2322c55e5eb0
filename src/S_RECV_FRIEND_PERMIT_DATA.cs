
/// <summary>
/// 
/// フレンド申請を許可
/// 
/// </summary>
public class S_RECV_FRIEND_PERMIT_DATA : S_RECV_FRIEND_DATA_BASE
{
    // 現在友人数
    public byte m_now_friend_num;
}

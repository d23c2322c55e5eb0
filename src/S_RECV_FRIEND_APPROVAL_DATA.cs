
/// <summary>
/// 
/// フレンド申請中一覧情報の取得
/// 
/// </summary>
public class S_RECV_FRIEND_APPROVAL_DATA : S_RECV_FRIEND_DATA_BASE
{
    // 現在友人数
    public byte m_now_friend_num;
}

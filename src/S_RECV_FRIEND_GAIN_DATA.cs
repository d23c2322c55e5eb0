
/// <summary>
/// 
/// 新着友人一覧情報の取得
/// 
/// </summary>
public class S_RECV_FRIEND_GAIN_DATA : S_RECV_FRIEND_DATA_BASE
{
    // 新着友人数
    public byte m_new_friend_num;
}

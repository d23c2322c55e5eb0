
/// <summary>
/// 
/// 友人を絞り込んで検索
/// 
/// </summary>
public class S_RECV_FRIEND_SEARCH_DATA : S_RECV_FRIEND_DATA_BASE
{
    // 友人フラグ
    public byte []m_friend_f;
    // 友人申請フラグ
    public byte []m_request_f;
    // 認証中フラグ
    public byte []m_approval_f;
}


/// <summary>
/// 
/// フレンド申請を拒否
/// 
/// </summary>
public class S_RECV_FRIEND_REFUSE_DATA : S_RECV_FRIEND_DATA_BASE
{
}

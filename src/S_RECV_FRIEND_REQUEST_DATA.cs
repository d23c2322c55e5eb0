
/// <summary>
/// 
/// フレンド申請
/// 
/// </summary>
public class S_RECV_FRIEND_REQUEST_DATA : JSONPack
{
}

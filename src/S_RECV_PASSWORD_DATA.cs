
/// <summary>
/// 
/// パスワード設定
/// 
/// </summary>
public class S_RECV_PASSWORD_DATA : JSONPack
{
}

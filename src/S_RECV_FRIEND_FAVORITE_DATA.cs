
/// <summary>
/// 
/// フレンドのお気に入り設定
/// 
/// </summary>
public class S_RECV_FRIEND_FAVORITE_DATA : JSONPack
{
    // プレイヤID
    public uint m_player_id;
    // お気に入りフラグ
    public byte m_favorite_f;

}

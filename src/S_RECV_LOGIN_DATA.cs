
/// <summary>
/// 
/// ログイン情報の取得
/// 
/// </summary>
public class S_RECV_LOGIN_DATA : JSONPack
{
    // セッションID
    public string m_session_id;
    // プレイヤID
    public uint m_player_id;
    // バトル情報
    public byte m_battle_f;
    // 修行情報
    public byte m_training_f;
    // アセットバージョン
    public uint m_asset_version;
    // サービスフラグ
    public byte m_service_f;
    // 献金保有魂数
    public uint m_hougyoku_charges;

}

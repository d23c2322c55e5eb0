
/// <summary>
/// Adds per-player ID, name, level and login-time arrays to the inherited mitama stat arrays.
/// </summary>
public class S_RECV_PLAYER_DATA_BASE : S_RECV_MITAMA_BASE_DATA_BASE
{
    // プレイヤID
    public uint []m_player_id;
    // プレイヤー名（ニックネーム）
    public string []m_player_name;
    // プレイヤーレベル
    public ushort []m_player_level;
    // ログイン日時
    public uint []m_login_time;

}

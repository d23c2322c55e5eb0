
/// <summary>
/// Adds a held-mitama count and per-entry unique ID, experience, collaboration count, flag and time
/// arrays to the inherited stat arrays; the lottery and player replies inherit it.
/// </summary>
public class S_RECV_MITAMA_DATA_BASE : S_RECV_MITAMA_BASE_DATA_BASE
{
    // 保有御霊数
    public ushort m_mitama_num;
    // 御霊のユーザ内でのユニークなID
    public ushort []m_unique_id;
    // 御霊経験値
    public uint []m_experience;
    // 協力の累積回数
    public ushort []m_collabo_count;
    // お気に入りフラグ
    public byte []m_favorite_f;
    // 新着フラグ
    public byte []m_new_f;
    // 取得日時
    public uint []m_time;

}

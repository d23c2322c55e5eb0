
/// <summary>
/// Parallel arrays: entry i of every array describes the same spirit, so all arrays must have equal
/// length.
/// </summary>
public class S_RECV_MITAMA_BASE_DATA_BASE : JSONPack
{
    // 御霊基盤ID
    public ushort []m_mitama_id;
    // レベル
    public byte []m_level;
    // 調伏回数
    public byte []m_awake_count;
    // 耐久
    public uint []m_stamina;
    // 攻撃
    public uint []m_attack;
    // 耐久加算値
    public byte []m_stamina_plus;
    // 攻撃加算値
    public byte []m_attack_plus;
    // 降魔コスト減算値
    public byte []m_cost_minus;
}

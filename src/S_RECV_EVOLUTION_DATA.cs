
/// <summary>
/// 
/// 調伏
/// 
/// </summary>
public class S_RECV_EVOLUTION_DATA : JSONPack
{
    // 基底御霊のユーザ内ID
    public ushort m_base_uid;
    // 保有している白
    public uint m_before_haku;
    // mitama_id
    public ushort m_before_mitama_id;
    // レベル
    public byte m_before_level;
    // 御霊の累積経験値
    public uint m_before_experience;
    // 耐久
    public uint m_before_stamina;
    // 攻撃
    public uint m_before_attack;
    // 保有している白
    public uint m_after_haku;
    // mitama_id
    public ushort m_after_mitama_id;
    // レベル
    public byte m_after_level;
    // 御霊の累積経験値
    public uint m_after_experience;
    // 耐久
    public uint m_after_stamina;
    // 攻撃
    public uint m_after_attack;
    // 調伏回数
    public byte m_awake_count;
    // 耐久加算値
    public byte m_stamina_plus;
    // 攻撃加算値
    public byte m_attack_plus;
    // 降魔コスト減算値
    public byte m_cost_minus;
    // 素材御霊のユーザ内ID
    public ushort []m_material_uid;

}

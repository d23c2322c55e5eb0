
/// <summary>
/// 
/// 降魔
/// 
/// </summary>
public class S_RECV_COLLABO_DATA : JSONPack
{
    // 基底御霊のユーザ内ID
    public ushort m_base_uid;
    // 協力の累積回数
    public ushort m_collabo_count;
    // 降魔実行前後_調伏回数
    public byte m_before_awake_count;
    // 降魔実行前後_保有している白
    public uint m_before_haku;
    // 降魔実行前後_レベル
    public byte m_before_level;
    // 降魔実行前後_御霊の累積経験値
    public uint m_before_experience;
    // 降魔実行前後_耐久
    public uint m_before_stamina;
    // 降魔実行前後_攻撃
    public uint m_before_attack;
    // 降魔実行前後_耐久加算値
    public byte m_before_stamina_plus;
    // 降魔実行前後_攻撃加算値
    public byte m_before_attack_plus;
    // 降魔実行前後_降魔コスト減算値
    public byte m_before_cost_minus;
    // 降魔実行前後_調伏回数
    public byte m_after_awake_count;
    // 降魔実行前後_保有している白
    public uint m_after_haku;
    // 降魔実行前後_レベル
    public byte m_after_level;
    // 降魔実行前後_御霊の累積経験値
    public uint m_after_experience;
    // 降魔実行前後_耐久
    public uint m_after_stamina;
    // 降魔実行前後_攻撃
    public uint m_after_attack;
    // 降魔実行前後_耐久加算値
    public byte m_after_stamina_plus;
    // 降魔実行前後_攻撃加算値
    public byte m_after_attack_plus;
    // 降魔実行前後_降魔コスト減算値
    public byte m_after_cost_minus;
    // 降魔成功種類
    public byte m_success_type;
    // 素材御霊のユーザ内ID
    public ushort []m_material_uid;
    // チュートリアルカウンタ
    public byte m_tutorial_counter;
}

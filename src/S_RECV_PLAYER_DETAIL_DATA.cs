
/// <summary>
/// 
/// プレイヤー詳細情報の取得
/// 
/// </summary>
public class S_RECV_PLAYER_DETAIL_DATA : JSONPack
{
    // プレイヤID
    public uint m_player_id;
    // プレイヤー名（ニックネーム）
    public string m_player_name;
    // プレイヤーレベル
    public ushort m_player_level;
    // リーダー御霊マスタID
    public ushort m_leader_mitama_id;
    // リーダー御霊レベル
    public byte m_leader_level;
    // リーダー御霊調伏回数
    public byte m_leader_awake_count;
    // リーダー御霊耐久
    public uint m_leader_stamina;
    // リーダー御霊攻撃
    public uint m_leader_attack;
    // リーダー御霊耐久加算値
    public byte m_leader_stamina_plus;
    // リーダー御霊攻撃加算値
    public byte m_leader_attack_plus;
    // リーダー御霊降魔コスト減算値
    public byte m_leader_cost_minus;
    // プレイヤー経験値
    public uint m_player_experience;
    // クイズ累積挑戦回数
    public uint []m_quiz_total_count;
    // クイズ累積正解数
    public uint []m_quiz_correct_count;


}

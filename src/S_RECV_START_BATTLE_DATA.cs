using UnityEngine;

/// <summary>
/// 遠征開始結果
/// </summary>
public class S_RECV_START_BATTLE_DATA : JSONPack
{
    //    param[""job_type""]
    public byte m_job_type;

    //     param[""job_id""]
    public ushort m_job_id;

    //     param[""branch_dispose_id""]
    public ushort m_branch_dispose_id;

    //     param[""drop_type1""][]
    public byte[] m_drop_type1;
    //     param[""drop_type2""][]
    public byte[] m_drop_type2;
    //     param[""drop_param1""][]
    public ushort[] m_drop_param1;
    //     param[""drop_param2""][]
    public ushort[] m_drop_param2;
    //     param[""drop_target1""][]
    public byte[] m_drop_target1;
    //     param[""drop_target2""][]
    public byte[] m_drop_target2;
    //     param[""member_mitama_id""][]
    public ushort[] m_member_mitama_id;
    //     param[""member_level""][]
    public byte[] m_member_level;
    //     param[""member_awake_count""][]
    public byte[] m_member_awake_count;
    //     param[""member_stamina""][]
    public uint[] m_member_stamina;
    //     param[""member_attack""][]
    public uint[] m_member_attack;

    //     param[""member_stamina_plus""][]
    public byte[] m_member_stamina_plus;
    //     param[""member_attack_plus""][]
    public byte[] m_member_attack_plus;
    //     param[""member_cost_minus""][]
    public byte[] m_member_cost_minus;
    //     param[""help_player_id""]
    public uint m_help_player_id;
    //     param[""help_player_name""]
    public string m_help_player_name;
    //     param[""help_player_level""]
    public ushort m_help_player_level;
    //     param[""help_login_time""]
    public uint m_help_login_time;
    //     param[""help_mitama_id""]
    public ushort m_help_mitama_id;
    //     param[""help_level""]
    public byte m_help_level;
    //     param[""help_awake_count""]
    public byte m_help_awake_count;
    //     param[""help_stamina""]
    public uint m_help_stamina;
    //     param[""help_attack""]
    public uint m_help_attack;

    //     param[""help_stamina_plus""]
    public byte m_help_stamina_plus;
    //     param[""help_attack_plus""]
    public byte m_help_attack_plus;
    //     param[""help_cost_minus""]
    public byte m_help_cost_minus;
    //     param[""help_friend_f""]
    public byte m_help_friend_f;
}

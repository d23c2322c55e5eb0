
/// <summary>
/// 
/// プレイヤーの作成
/// 
/// </summary>
public class S_RECV_CREATE_PLAYER_DATA : S_RECV_MITAMA_DATA_BASE
{
    // セッションID
    public string m_session_id;
    // プレイヤID
    public uint m_player_id;
    // プレイヤー名（ニックネーム）
    public string m_player_name;
    // ポイント回復上限値
    public byte m_playpoint_limit;
    // ポイント回復残り時間
    public uint m_playpoint_time;
    // 白
    public uint m_haku;
    // 魂
    public uint m_hougyoku;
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
    // 修行ランク
    public byte m_training_rank;
    // 修行ポイント
    public uint m_training_point;
    // 友好度
    public uint m_friendship;
    // 御霊保有制限
    public ushort m_mitama_limit;
    // コスト上限値
    public ushort m_cost_limit;
    // フレンド上限値
    public byte m_friend_limit;
    // 誕生日（8）
    public string m_birth_date;
    // 裏コード（16）
    public string m_secret_code;
    // 最終出撃デッキID
    public byte m_last_used_deck_id;
    // 最終到達クエスト
    public ushort m_cleared_job_id;
    // 裏コード入力フラグ
    public byte m_serial_code_f;
    // 裏コード極入力フラグ
    public byte m_serial_code_kiwami_f;
    // 友人招待ダイアログ表示フラグ
    public byte m_friend_invite_f;
    // デッキ番号
    public byte []m_deck_id;
    // デッキ御霊1のユーザ内ID
    public ushort []m_mitama_1_uid;
    // デッキ御霊2のユーザ内ID
    public ushort []m_mitama_2_uid;
    // デッキ御霊3のユーザ内ID
    public ushort []m_mitama_3_uid;
    // デッキ御霊4のユーザ内ID
    public ushort []m_mitama_4_uid;
    // コマンドユニークID
    public uint m_command_uid;
    // 協力者コードコンペティション参加ID
    public ushort m_competition_id;
    // 降魔コスト増加フラグ
    public byte m_increase_f;
    // ロット撃破抽選フラグ
    public byte m_lot_collection_f;
    // ゲリラ種類
    public byte m_guerrilla_type;
    // アセットバージョン
    public uint m_asset_version;

}

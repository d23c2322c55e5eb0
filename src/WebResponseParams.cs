//
// HTTPで受け取るパケット情報
//

using UnityEngine;

//------------------------------------------------------------------------
//		バトル終了パケット情報
//------------------------------------------------------------------------

/// <summary>
/// バトル終了パケット情報
/// </summary>
public class S_RECV_END_BATTLE_DATA : S_RECV_MITAMA_DATA_BASE
{
  /// <summary>
  /// Fields have no initializers, so until filled, numbers are 0 and arrays and strings are null.
  /// Check arrays for null before indexing them.
  /// </summary>
  public byte m_job_type;       /* ジョブ種別 */
  public ushort m_job_id;       /* ジョブID */
  public ushort m_branch_dispose_id;    /* 分岐クエスト消滅フラグ */

  public uint m_get_haku;       /* 獲得ハク */
  public uint m_get_experience;   /* 獲得経験値 */
  public uint m_get_experience_mitama;    /* 獲得魂経験値 */

  /// <summary>
  /// m_reward_num is a byte, so it can announce at most 255 rewards. The four m_reward_* arrays
  /// below are sized by this count.
  /// </summary>
  public byte m_reward_num;       /* 戦利品回数 */
  public byte m_reward_times;       /* 戦利品消化回数 */
  public byte[] m_reward_type;        /* 戦利品種別 */
  public uint[] m_reward_param;       /* 戦利品パラメータ */
  public string[] m_reward_string;      /* 戦利品文字列 */
  public uint[] m_reward_count;       /* 戦利品個数 */

  /// <summary>
  /// The area, area-clear and boss rewards are single values. They sit outside both reward counts
  /// and are not entries in any array.
  /// </summary>
  public byte m_area_reward_type;     /* エリア戦利品種別 */
  public uint m_area_reward_param;      /* エリア戦利品パラメータ */
  public string m_area_reward_string;   /* エリア戦利品文字列 */
  public uint m_area_reward_count;      /* エリア戦利品個数 */

  public byte m_reward_bonus_area_type;     /* エリアクリア戦利品種別 */
  public uint m_reward_bonus_area_param;      /* エリアクリア戦利品パラメータ */
  public string m_reward_bonus_area_string;   /* エリアクリア戦利品文字列 */
  public uint m_reward_bonus_area_count;      /* エリアクリア戦利品個数 */

  public byte m_reward_bonus_job_type;      /* ボス撃破報酬種別 */
  public uint m_reward_bonus_job_param;     /* ボス撃破報酬パラメーター */
  public string m_reward_bonus_job_string;  /* ボス撃破報酬文字化パラメーター */
  public uint m_reward_bonus_job_count;     /* ボス撃破報酬個数 */

  /// <summary>
  /// m_reward_bonus_num sizes the m_reward_bonus_* arrays and is independent of m_reward_num, so
  /// the two lists can differ in length.
  /// </summary>
  public byte m_reward_bonus_num;              /* クリア報酬回数 */
  public byte[] m_reward_bonus_type;           /* クリア報酬種別 */
  public uint[] m_reward_bonus_param;          /* クリア報酬パラメータ */
  public string[] m_reward_bonus_string;       /* クリア報酬文字列 */
  public uint[] m_reward_bonus_count;          /* クリア報酬個数 */

  /// <summary>
  /// A uint of milliseconds tops out at 4,294,967,295 ms, about 49.7 days. A longer wait cannot be
  /// expressed in this field.
  /// </summary>
  public uint m_playpoint_time;   /* プレイポイント回復までのミリ秒 */
  public uint m_hougyoku;       /* ジェム */
  public uint m_friendship;     /* 絆ポイント */
  public byte m_last_used_deck_id;      /* 最後に使用したデッキ番号 */

  /// <summary>
  /// Before and after values let a result screen show the change. For example, m_level_before 9 and
  /// m_level_after 11 mean two levels gained.
  /// </summary>
  public uint m_haku_before;      /* 報酬受取前ハク */
  public uint m_haku_after;       /* 報酬受取後ハク */
  public ushort m_level_before;   /* 報酬受取前レベル */
  public ushort m_level_after;    /* 報酬受取後レベル */
  public uint m_experience_before;    /* 報酬受取前経験値 */
  public uint m_experience_after;   /* 報酬受取後経験値 */

  public byte m_playpoint_limit_before;   /* 報酬受取前プレイポイント上限 */
  public byte m_playpoint_limit_after;    /* 報酬受取後プレイポイント上限 */
  public ushort m_cost_limit_before;    /* 報酬受取前コスト上限 */
  public ushort m_cost_limit_after;   /* 報酬受取後コスト上限 */
  public byte m_friend_limit_before;      /* 報酬受取前助っ人枠上限 */
  public byte m_friend_limit_after;     /* 報酬受取後助っ人枠上限 */
  public byte m_bonus_status_before;    /* ボーナスステータス（報酬受取前）*/
  public byte m_bonus_status_after;     /* ボーナスステータス（報酬受取後）*/

  /// <summary>
  /// These per-mitama arrays hold mitama levels as bytes (at most 255). The player level above is a
  /// ushort.
  /// </summary>
  public byte[] m_before_level;             /* 報酬受取前レベル */
  public uint[] m_before_experience;            /* 報酬受取前経験値 */
  public uint[] m_before_stamina;             /* 報酬受取前耐久 */
  public uint[] m_before_attack;              /* 報酬受取前攻撃 */
  public byte[] m_after_level;              /* 報酬受取後レベル */
  public uint[] m_after_experience;             /* 報酬受取後経験値 */
  public uint[] m_after_stamina;              /* 報酬受取後耐久 */
  public uint[] m_after_attack;               /* 報酬受取後攻撃 */
  public ushort[] m_after_mitama_id;            /* 報酬受取後魂ID */
  public ushort[] m_after_mitama_uid;           /* 報酬受取後魂UID */
  public byte[] m_mitama_get_f;               /* 魂入手フラグ */

  /// <summary>
  /// The m_help_* fields describe a single helper, not a list.
  /// </summary>
  public uint m_help_player_id;               /* 助っ人プレイヤーID */
  public byte m_help_friend_f;                /* お友達フラグ */
  public byte m_help_friend_request_f;          /* お友達リクエストフラグ */
  public byte m_help_already_f;               /* リクエスト済みフラグ */

  public ushort m_open_territory_id;            /* 開放領地ID */
  public ushort m_open_area_id;               /* 開放エリアID */
  public ushort m_open_job_id;                /* 開放ジョブID */
  public ushort m_open_event_area_id;           /* オープンイベントエリアID */
  public ushort m_open_event_job_id;            /* オープンイベントジョブID */
  public ushort m_open_branch_area_id;            /* オープン分岐エリアID */
  public ushort m_open_branch_job_id;             /* オープン分岐ジョブID */
  public ushort m_cleared_job_id;               /* クリア済みのジョブID */
  public ushort m_presents_num;                 /* プレゼント未開封通知数 */
  public byte m_tutorial_counter;               /* チュートリアルカウンタ */
  public uint m_area_clear_hougyoku;              /* エリアクリア報酬ジェム */
}

/// <summary>
/// クエスト中断パケット情報
/// </summary>
public class S_RECV_RESTART_BATTLE_DATA : S_RECV_START_BATTLE_DATA
{
  /// <summary>
  /// Adds resume state on top of the start-battle layout. A resumed quest is read like a fresh
  /// start plus these four values.
  /// </summary>
  public byte m_status;                     /* エリアクエスト状況 */
  public byte m_event_status;               /* イベントクエスト状況 */
  public byte m_bonus_status;               /* ボーナスステータス */
  public uint m_counter;                    /* 中断カウンタ */
}

//------------------------------------------------------------------------
//		招待関連パケット情報
//------------------------------------------------------------------------

/// <summary>
/// 招待情報取得パケット情報
/// </summary>
public class S_RECV_INVITE_INFO_DATA : JSONPack
{
  public string m_invite_code;  /* 招待コード */
  /// <summary>
  /// A ushort, so the count caps at 65,535.
  /// </summary>
  public ushort m_invite_count;   /* 招待人数 */
  public byte m_invite_f;     /* 招待報酬受け取りフラグ追加 */
}

/// <summary>
/// 招待受領パケット情報
/// </summary>
public class S_RECV_INVITE_DATA : JSONPack
{
  public uint m_invite_hougyoku;  /* 報酬ジェム */
  public ushort m_presents_num;   /* プレゼント未開封通知数 */
  public string m_invite_username;/* 招待元ユーザー */
}

//------------------------------------------------------------------------
//		シリアルコード関連パケット情報
//------------------------------------------------------------------------

/// <summary>
/// シリアルコードレスポンス
/// </summary>
public class S_RECV_SERIAL_DATA : JSONPack
{
  public ushort m_presents_num;       /* プレゼント未開封通知数 */
}

public class S_RECV_SERIAL_KIWAMI_DATA : S_RECV_SERIAL_DATA
{
  /// <summary>
  /// A byte count that sizes both arrays. Times arrive as text, not DateTime, so any parsing is
  /// left to the reader.
  /// </summary>
  public byte m_serial_code_num;        /* シリアルの数 */
  public string[] m_serial_code;        /* シリアルコード */
  public string[] m_serial_time;        /* シリアルコードを受けた時間 */
}

//------------------------------------------------------------------------
//		その他のパケット情報
//------------------------------------------------------------------------

/// <summary>
/// ゲストのセッションを引き継ぐ時のレスポンス構造体
/// </summary>
public class S_RECV_CHANGE_DATA : JSONPack
{
  public string m_session_id;         /* セッションID */
  public uint m_player_id;        /* プレイヤーID */
}

/// <summary>
/// ジェムを消費して回復するレスポンス構造体
/// </summary>
public class S_RECV_RECOVERY_DATA : JSONPack
{
  public uint m_playpoint_time;   /* プレイポイント回復までのミリ秒 */
  public uint m_hougyoku;       /* ジェム */
}

/// <summary>
/// ジェムを消費してサポートバトルを続行するレスポンス構造体
/// </summary>
public class S_RECV_CONTINUE_DATA : JSONPack
{
  public uint m_hougyoku;       /* ジェム */
  /// <summary>
  /// Uses the same uint type as m_command_uid in the outgoing lottery packets.
  /// </summary>
  public uint m_command_uid;      /* 冪等性を担保したユニークなID */
}

/// <summary>
/// 魂所持数を追加して所持魂カウントを増やすレスポンス構造体
/// </summary>
public class S_RECV_MITAMA_LIMIT_DATA : JSONPack
{
  public uint m_hougyoku;       /* ジェム */
  public ushort m_mitama_limit;   /* 魂所持数 */
  public uint m_command_uid;      /* 冪等性を担保したユニークなID */
}

/// <summary>
/// 助っ人追加のレスポンス構造体
/// </summary>
public class S_RECV_FRIEND_LIMIT_DATA : JSONPack
{
  public uint m_hougyoku;       /* ジェム */
  public byte m_friend_limit;       /* 助っ人枠上限 */
  public uint m_command_uid;      /* 冪等性を担保したユニークなID */
}

//------------------------------------------------------------------------
//		トレーニング関連パケット情報
//------------------------------------------------------------------------

/// <summary>
/// 訓練所トップのパケット情報
/// </summary>
public class S_RECV_TRAINING_DATA : JSONPack
{
  public uint m_playpoint_time;             /* プレイポイント回復までのミリ秒 */
  public byte m_ranking_history_f;          /* ランキング履歴フラグ */
  /// <summary>
  /// A byte count that sizes all three m_training_rank_* arrays.
  /// </summary>
  public byte m_training_rank_num;        /* 訓練所階級数 */
  public byte[] m_training_rank_id;       /* 訓練所階級ID */
  public byte[] m_training_rank_rankup_f;     /* 訓練所ランクアップフラグ */
  public byte[] m_training_rank_master_f;     /* 訓練所マスターフラグ */
  public uint m_compe_point_daily;        /* 日替わりレースポイント */
  public uint m_compe_order_daily;        /* 日替わり順位 */
  public uint m_compe_time_daily;         /* 日替わり順位確定時間 */
  public uint m_compe_point_total;        /* トータルレースポイント */
  public uint m_compe_order_total;        /* トータル順位 */
}

/// <summary>
/// 訓練所実行（訓練ジョブ候補）のパケット情報
/// </summary>
public class S_RECV_EXEC_TRAINING_DATA : JSONPack
{
  public byte m_training_job_num;       /* 訓練ジョブ候補数 */
  public byte[] m_training_job_id;      /* 訓練ジョブ候補ID */
}

/// <summary>
/// 訓練ジョブ開始のパケット情報
/// </summary>
public class S_RECV_START_TRAINING_DATA : S_RECV_PLAYER_DATA_BASE
{
  /// <summary>
  /// Counts both sides. Each question has its own array, so the field names fix the count at ten.
  /// An eleventh question needs new fields, not longer arrays.
  /// </summary>
  public byte m_player_num;     /* 敵味方の数 */

  public ushort[] m_question_1_time;        /* 第1問制限時間 */
  public ushort[] m_question_2_time;        /* 第2問制限時間 */
  public ushort[] m_question_3_time;        /* 第3問制限時間 */
  public ushort[] m_question_4_time;        /* 第4問制限時間 */
  public ushort[] m_question_5_time;        /* 第5問制限時間 */
  public ushort[] m_question_6_time;        /* 第6問制限時間 */
  public ushort[] m_question_7_time;        /* 第7問制限時間 */
  public ushort[] m_question_8_time;        /* 第8問制限時間 */
  public ushort[] m_question_9_time;        /* 第9問制限時間 */
  public ushort[] m_question_10_time;       /* 第10問制限時間 */

  /// <summary>
  /// Correctness is a 0/1 byte here, whereas S_QUIZ_DATA stores it as bool.
  /// </summary>
  public byte[] m_question_correct_1_f;     /* 第1問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_2_f;     /* 第2問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_3_f;     /* 第3問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_4_f;     /* 第4問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_5_f;     /* 第5問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_6_f;     /* 第6問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_7_f;     /* 第7問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_8_f;     /* 第8問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_9_f;     /* 第9問正解フラグ　(0：不正解、1：正解) */
  public byte[] m_question_correct_10_f;    /* 第10問正解フラグ　(0：不正解、1：正解) */

  public byte[] m_question_defeat_count_1;    /* 第1問敗北カウント */
  public byte[] m_question_defeat_count_2;    /* 第2問敗北カウント */
  public byte[] m_question_defeat_count_3;    /* 第3問敗北カウント */
  public byte[] m_question_defeat_count_4;    /* 第4問敗北カウント */
  public byte[] m_question_defeat_count_5;    /* 第5問敗北カウント */
  public byte[] m_question_defeat_count_6;    /* 第6問敗北カウント */
  public byte[] m_question_defeat_count_7;    /* 第7問敗北カウント */
  public byte[] m_question_defeat_count_8;    /* 第8問敗北カウント */
  public byte[] m_question_defeat_count_9;    /* 第9問敗北カウント */
  public byte[] m_question_defeat_count_10;   /* 第10問敗北カウント */

  public uint m_playpoint_time;   /* プレイポイント回復までのミリ秒 */
  public uint m_hougyoku;       /* ジェム */

  public byte m_job_type;       /* ジョブ種別 */
  public ushort m_job_id;       /* ジョブID */

  /// <summary>
  /// Drop params are ushort, while reward params elsewhere are uint, so values above 65,535 cannot
  /// travel in these arrays.
  /// </summary>
  public byte[] m_drop_type1;       /* ドロップ1種別 */
  public byte[] m_drop_type2;       /* ドロップ2種別 */
  public ushort[] m_drop_param1;        /* ドロップ1パラメータ */
  public ushort[] m_drop_param2;        /* ドロップ2パラメータ */
  public byte[] m_drop_target1;       /* ドロップ1対象 */
  public byte[] m_drop_target2;       /* ドロップ2対象 */

  /// <summary>
  /// These arrays mirror the S_MITAMA_DATA fields and widths, with one array per field.
  /// </summary>
  public ushort[] m_member_mitama_id;       /* メンバーID */
  public byte[] m_member_level;       /* レベル */
  public byte[] m_member_awake_count;       /* 醒魂回数 */
  public uint[] m_member_stamina;       /* 耐久 */
  public uint[] m_member_attack;        /* 攻撃 */
  public byte[] m_member_stamina_plus;      /* 耐久＋値 */
  public byte[] m_member_attack_plus;       /* 攻撃＋値 */
  public byte[] m_member_cost_minus;        /* コスト−値 */
}

/// <summary>
/// 訓練ジョブ終了のパケット情報
/// </summary>
public class S_RECV_END_TRAINING_DATA : S_RECV_MITAMA_DATA_BASE
{
  public byte m_job_type;       /* ジョブ種別 */
  public ushort m_job_id;       /* ジョブID */

  public uint m_get_haku;       /* 獲得ハク */
  public uint m_get_experience;   /* 獲得経験値 */
  public uint m_get_experience_mitama;    /* 獲得魂経験値 */

  public byte m_last_used_deck_id;      /* 最後に使用したデッキ番号 */

  public uint m_playpoint_time;   /* プレイポイント回復までのミリ秒 */
  public uint m_hougyoku;       /* ジェム */

  public uint m_haku_before;      /* 報酬受取前ハク */
  public uint m_haku_after;       /* 報酬受取後ハク */
  public ushort m_level_before;   /* 報酬受取前レベル */
  public ushort m_level_after;    /* 報酬受取後レベル */
  public uint m_experience_before;    /* 報酬受取前経験値 */
  public uint m_experience_after;   /* 報酬受取後経験値 */
  /// <summary>
  /// Comparing the before and after ranks shows whether a rank-up happened.
  /// </summary>
  public byte m_training_rank_before;   /* 訓練所階級　報酬受取前 */
  public byte m_training_rank_after;    /* 訓練所階級　報酬受取後 */
  public uint m_training_point_before;    /* 訓練ポイント　報酬受取前 */
  public uint m_training_point_after;   /* 訓練ポイント　報酬受取後 */

  public byte m_playpoint_limit_before;   /* 報酬受取前プレイポイント上限 */
  public byte m_playpoint_limit_after;    /* 報酬受取後プレイポイント上限 */
  public ushort m_cost_limit_before;    /* 報酬受取前コスト上限 */
  public ushort m_cost_limit_after;   /* 報酬受取後コスト上限 */
  public byte m_friend_limit_before;      /* 報酬受取前助っ人枠上限 */
  public byte m_friend_limit_after;     /* 報酬受取後助っ人枠上限 */

  public byte[] m_before_level;             /* 報酬受取前レベル */
  public uint[] m_before_experience;            /* 報酬受取前経験値 */
  public uint[] m_before_stamina;             /* 報酬受取前耐久 */
  public uint[] m_before_attack;              /* 報酬受取前攻撃 */
  public byte[] m_after_level;              /* 報酬受取後レベル */
  public uint[] m_after_experience;             /* 報酬受取後経験値 */
  public uint[] m_after_stamina;              /* 報酬受取後耐久 */
  public uint[] m_after_attack;               /* 報酬受取後攻撃 */
  public ushort[] m_after_mitama_id;            /* 報酬受取後魂ID */
  public ushort[] m_after_mitama_uid;           /* 報酬受取後魂UID */
  public byte[] m_mitama_get_f;               /* 魂入手フラグ */

  /// <summary>
  /// Points and orders are unsigned, and a better order is a smaller number. Computing after minus
  /// before can wrap: 3u - 5u gives 4294967294. Cast to a signed type before subtracting.
  /// </summary>
  public uint m_compe_point_daily_before;     /* 訓練所レース得点（日替わり）報酬受取前 */
  public uint m_compe_point_daily_after;      /* 訓練所レース得点（日替わり）報酬受取後 */
  public uint m_compe_order_daily_before;     /* 訓練所レース順位（日替わり）報酬受取前 */
  public uint m_compe_order_daily_after;      /* 訓練所レース順位（日替わり）報酬受取後 */
  public uint m_compe_time_daily;         /* 訓練所レース得点確定日（日替わり） */
  public uint m_compe_point_total_before;     /* 訓練所レース得点（トータル）報酬受取前 */
  public uint m_compe_point_total_after;      /* 訓練所レース得点（トータル）報酬受取後 */
  public uint m_compe_order_total_before;     /* 訓練所レース順位（トータル）報酬受取前 */
  public uint m_compe_order_total_after;      /* 訓練所レース順位（トータル）報酬受取後 */

  /// <summary>
  /// The rank-up and master prizes are single values. The point rewards below form a list.
  /// </summary>
  public byte m_reward_rankup_type;       /* 訓練所ランクアップ賞品タイプ */
  public uint m_reward_rankup_param;      /* 訓練所ランクアップ賞品パラメータ */
  public uint m_reward_rankup_count;      /* 訓練所ランクアップ賞品個数 */
  public byte m_reward_master_type;       /* 訓練所マスター賞品タイプ */
  public uint m_reward_master_param;      /* 訓練所マスター賞品パラメータ */
  public uint m_reward_master_count;      /* 訓練所マスター賞品個数 */
  /// <summary>
  /// A byte count that sizes all four m_reward_point* arrays, so at most 255 entries.
  /// </summary>
  public byte m_reward_point_num;         /* 訓練ポイント獲得報酬数 */
  public uint[] m_reward_point;           /* 訓練ポイント獲得報酬ポイント */
  public byte[] m_reward_point_type;        /* 訓練ポイント獲得報酬賞品タイプ */
  public uint[] m_reward_point_param;       /* 訓練ポイント獲得報酬賞品パラメータ */
  public uint[] m_reward_point_count;       /* 訓練ポイント獲得報酬賞品個数 */

  public ushort m_presents_num;                   /* プレゼント未開封通知数 */
  /// <summary>
  /// Two separate ids; one does not stand in for the other.
  /// </summary>
  public ushort m_training_competition_id;        /* 訓練所レースID */
  public ushort m_competition_id;                 /* 限定レースID */
}

/// <summary>
/// 訓練所中断パケット情報
/// </summary>
public class S_RECV_RESTART_TRAINING_DATA : S_RECV_START_TRAINING_DATA
{
}

/// <summary>
/// 訓練所レース成績履歴
/// </summary>
public class S_RECV_RANKING_HISTORY_DATA : JSONPack
{
  /// <summary>
  /// A ushort count that sizes all five history arrays.
  /// </summary>
  public ushort m_history_num;          /* 履歴数 */
  public ushort[] m_competition_id;       /* コンペティションID */
  public uint[] m_compe_point;          /* 訓練所競争得点 */
  public uint[] m_order;            /* 順位 */
  /// <summary>
  /// Kept as text. The pattern in the comment is informal: in .NET format strings "mm" means
  /// minutes, so a parse pattern needs "MM" for the month.
  /// </summary>
  public string[] m_date;           /* 更新日時yyyy/mm/dd hh:mm:ss */
  public byte[] m_total_f;          /* トータルランキング表示フラグ */
}

/// <summary>
/// トータルランキング転送構造体
/// </summary>
public class S_RECV_RANKING_TOTAL_DATA : JSONPack
{
  /// <summary>
  /// The target player's figures are single values, separate from both lists below.
  /// </summary>
  public uint m_target_order;           /* 対象のプレイヤーのトータル順位 */
  public uint m_target_compe_point;       /* 対象のプレイヤーのトータルレースポイント */
  /// <summary>
  /// The top list is sized by m_top_num and the middle list by m_num. Both counts are bytes and
  /// independent of each other. S_RECV_RANKING_DAILY_DATA inherits this whole layout unchanged.
  /// </summary>
  public byte m_top_num;            /* 上位プレイヤーリストの数 */
  public uint[] m_top_order;          /* 順位 */
  public uint[] m_top_compe_point;        /* プレイヤーのトータルレースポイント */
  public string[] m_top_player_name;        /* プレイヤー名 */
  public ushort[] m_top_player_level;       /* プレイヤーレベル */
  public ushort[] m_top_mitama_id;        /* 魂ID */
  public byte[] m_top_level;          /* 魂レベル */
  public byte[] m_top_awake_count;        /* 覚醒回数 */
  public uint[] m_top_stamina;          /* 耐久 */
  public uint[] m_top_attack;         /* 攻撃 */
  public byte[] m_top_stamina_plus;       /* 耐久＋値 */
  public byte[] m_top_attack_plus;        /* 攻撃＋値 */
  public byte[] m_top_cost_minus;       /* コスト−値 */
  public byte[] m_top_user_f;         /* UserTypeデータ */

  /// <summary>
  /// Sizes the middle list only; these arrays repeat the top list's fields without the m_top_
  /// prefix.
  /// </summary>
  public byte m_num;                  /* 中間プレイヤーリストの数 */
  public uint[] m_order;                /* 順位 */
  public uint[] m_compe_point;          /* プレイヤーのトータルレースポイント */
  public string[] m_player_name;        /* プレイヤー名 */
  public ushort[] m_player_level;       /* プレイヤーレベル */
  public ushort[] m_mitama_id;        /* 魂ID */
  public byte[] m_level;            /* 魂レベル */
  public byte[] m_awake_count;        /* 覚醒回数 */
  public uint[] m_stamina;          /* 耐久 */
  public uint[] m_attack;             /* 攻撃 */
  public byte[] m_stamina_plus;         /* 耐久＋値 */
  public byte[] m_attack_plus;          /* 攻撃＋値 */
  public byte[] m_cost_minus;         /* コスト−値 */
  public byte[] m_user_f;             /* UserTypeデータ */
}

/// <summary>
/// 日替わりランキング転送構造体
/// </summary>
public class S_RECV_RANKING_DAILY_DATA : S_RECV_RANKING_TOTAL_DATA
{
}

//------------------------------------------------------------------------
//		バナー情報取得関連情報
//------------------------------------------------------------------------

/// <summary>
/// バナー情報取得（抽選確率アップに使用される魂チケットID)
/// </summary>
public class S_RECV_BANNER_URL_DATA : JSONPack
{
  public string m_banner_url;     /* バナーURL先 */
  public byte m_lot_addition_f;   /* 魂ガチャ確率アップフラグ */
  /// <summary>
  /// Sizes m_ticket_id.
  /// </summary>
  public ushort m_ticket_num;     /* 確率アップ魂チケット数 */
  public ushort[] m_ticket_id;    /* 確率アップ魂チケットID */
}

//------------------------------------------------------------------------
//		分岐ジョブ情報取得関連情報
//------------------------------------------------------------------------
/// <summary>
/// 開始分岐クエスト情報
/// </summary>
public class S_RECV_BRANCH_AREA_DATA : JSONPack
{
  /// <summary>
  /// This count is a ushort, while most counts here are bytes. It sizes every m_branch_* array.
  /// </summary>
  public ushort m_branch_job_num;         /* 開始分岐クエスト情報数 */
  public ushort[] m_branch_job_id;          /* 開始分岐クエスト情報ID */
  public byte[] m_branch_job_status;          /* 開始分岐クエスト情報状況 */
  public byte[] m_branch_job_event_status;      /* 開始分岐クエスト情報イベント状況 */
  public byte[] m_branch_job_bonus_status;      /* ボーナスステータス */
  public uint[] m_branch_job_counter;       /* 開始分岐クエスト情報中断カウンタ */
  public byte[] m_branch_campaign_type;       /* 開始分岐クエスト情報キャンペーン種別（報酬倍率0：なし、1：魂：2：エール）*/
  public ushort[] m_branch_campaign_param;      /* 開始分岐クエスト情報キャンペーンパラメータ */
  /// <summary>
  /// Per-quest milliseconds, subject to the same uint cap of about 49.7 days.
  /// </summary>
  public uint[] m_branch_campaign_time;       /* 開始分岐クエスト情報キャンペーン終了までのミリ秒 */
  /// <summary>
  /// One value for all branch quests, not per entry.
  /// </summary>
  public uint m_branch_playable_time;       /* 分岐クエストプレイ可能終了までのミリ秒 */

}

/// <summary>
/// 分岐ジョブ挑戦情報転送構造体
/// </summary>
public class S_RECV_BRANCH_JOB_DATA : S_RECV_JOB_DATA
{
}
//------------------------------------------------------------------------
//		タイトルバナー挑戦情報転送構造体
//------------------------------------------------------------------------
public class S_RECV_TITLE_BANNER_DATA : JSONPack
{
}

//------------------------------------------------------------------------
//		魂ガチャチケット複数枚
//------------------------------------------------------------------------

/// <summary>
/// 魂ガチャ情報転送構造体
/// </summary>
public class S_RECV_TICKET_LOT_DATA : S_RECV_CHARGE_LOT_DATA
{
  /// <summary>
  /// Adds ticket and coupon counts to the paid lottery reply. The ticket banner reply carries the
  /// same pair.
  /// </summary>
  public ushort m_ticket_count;
  public ushort m_coupon_count;
}

//------------------------------------------------------------------------
//		魂ガチャチケット複数枚バナー取得
//------------------------------------------------------------------------
/// <summary>
/// 魂ガチャ情報転送構造体
/// </summary>
public class S_RECV_TICKET_BANNER_URL_DATA : JSONPack
{
  public string m_ticket_banner_url;  /* 魂ガチャ用バナーURL先 */
  public ushort m_ticket_count;     /* 魂の福袋を含むガチャチケットの枚数 */
  public ushort m_coupon_count;     /* 魂のクーポンを含むガチャチケットの枚数 */
}

//------------------------------------------------------------------------
//		プッシュ通知転送構造体
//------------------------------------------------------------------------
/// <summary>
/// プッシュ通知情報転送構造体
/// </summary>
public class S_RECV_PUSH_NOTICE_DATA : JSONPack
{
}

//------------------------------------------------------------------------
//		シリアルリンク用情報
//------------------------------------------------------------------------
public class S_RECV_SERIAL_LINK_DATA : JSONPack
{
  /// <summary>
  /// A ushort count that sizes both arrays.
  /// </summary>
  public ushort m_serial_link_num;        /* 情報保存されているの数 */
  public ushort[] m_serial_info_id;     /* 情報保存のID */
  public string[] m_serial_link_code;     /* シリアルリンクのコード */
}
//------------------------------------------------------------------------
//		復帰時タイトルバナー再取得
//------------------------------------------------------------------------
public class S_RECV_TITLE_BANNER_DISP_DATA : JSONPack
{
}

//------------------------------------------------------------------------
//		個別データ更新
//------------------------------------------------------------------------

/// <summary>
/// リセット時個別データ更新
/// </summary>
public class S_RECV_DB_RESET_DATA : JSONPack
{
}

/// <summary>
/// プレイヤーレベル転送構造体
/// </summary>
public class S_RECV_DB_PLAYER_LEVEL_DATA : JSONPack
{
  /// <summary>
  /// Player level is a ushort, the play-point limit a byte and the cost limit a ushort, the same
  /// widths as the matching before/after fields in the battle results.
  /// </summary>
  public ushort m_player_level;     /* プレイヤーレベル */
  public uint m_player_experience;  /* プレイヤー経験値 */
  public byte m_playpoint_limit;    /* プレイポイント上限 */
  public ushort m_cost_limit;       /* コスト上限 */
  public byte m_friend_limit;       /* 助っ人枠上限 */
}

/// <summary>
/// ハク転送構造体
/// </summary>
public class S_RECV_DB_PLAYER_HAKU_DATA : JSONPack
{
  public uint m_haku;   /* ハク */
}

/// <summary>
/// ジェム転送構造体
/// </summary>
public class S_RECV_DB_PLAYER_HOUGYOKU_DATA : JSONPack
{
  public uint m_hougyoku;   /* ジェム */
}

/// <summary>
/// 絆ポイント転送構造体
/// </summary>
public class S_RECV_DB_PLAYER_FRIENDSHIP_DATA : JSONPack
{
  public uint m_friendship; /* 絆ポイント */
}

/// <summary>
/// 魂レベル情報転送構造体
/// </summary>
public class S_RECV_DB_MITAMA_LEVEL_DATA : JSONPack
{
  /// <summary>
  /// Same fields and widths as S_RECV_DB_MITAMA_AWAKE_DATA, kept as a separate type.
  /// </summary>
  public ushort m_mitama_uid;    /* 魂UID */
  public byte m_level;       /* 魂レベル */
  public uint m_experience;    /* 魂経験値 */
  public byte m_awake_count;   /* 覚醒回数 */
  public uint m_stamina;     /* 耐久 */
  public uint m_attack;      /* 攻撃 */
  public byte m_stamina_plus;    /* 耐久＋値 */
  public byte m_attack_plus;     /* 攻撃＋値 */
  public byte m_cost_minus;    /* コスト−値 */
}

/// <summary>
/// 魂調合情報転送構造体
/// </summary>
public class S_RECV_DB_MITAMA_PARTS_DATA : S_RECV_MITAMA_DATA_BASE
{
}

/// <summary>
/// 個別魂情報転送構造体
/// </summary>
public class S_RECV_DB_MITAMA_ALL_DATA : S_RECV_MITAMA_DATA_BASE
{
}

/// <summary>
/// ジョブ解放関連情報転送構造体
/// </summary>
public class S_RECV_DB_JOB_OPEN_DATA : S_RECV_JOB_COMMAND_DATA
{
  public byte m_tutorial_counter;     /* チュートリアルカウンタ */
}

/// <summary>
/// 所持訓練所解放関連情報転送構造体
/// </summary>
public class S_RECV_DB_TRAINING_OPEN_DATA : JSONPack
{
  public byte m_training_rank;    /* 訓練所階級 */
  public uint m_training_point;   /* 訓練ポイント */
}

/// <summary>
/// 魂覚醒情報転送構造体
/// </summary>
public class S_RECV_DB_MITAMA_AWAKE_DATA : JSONPack
{
  public ushort m_mitama_uid;   /* 魂UID */
  public byte m_level;      /* 魂レベル */
  public uint m_experience;   /* 魂経験値 */
  public byte m_awake_count;  /* 覚醒回数 */
  public uint m_stamina;      /* 耐久 */
  public uint m_attack;     /* 攻撃 */
  public byte m_stamina_plus;   /* 耐久＋値 */
  public byte m_attack_plus;    /* 攻撃＋値 */
  public byte m_cost_minus;   /* コスト−値 */
}

//------------------------------------------------------------------------
//		魂入手データ
//------------------------------------------------------------------------

/// <summary>
/// 魂入手
/// 処理として入手(ガチャ、進化)やコラボレーション、福袋開封により倉庫に新規魂を追加する際に、
/// 新規魂追加情報をセットするパケット
/// </summary>
public class S_RECV_DB_MITAMA_GET_DATA : S_RECV_MITAMA_DATA_BASE
{
}

//------------------------------------------------------------------------
//		福袋一括開封情報転送構造体
//------------------------------------------------------------------------

/// <summary>
/// 福袋一括開封情報転送構造体
/// </summary>
public class S_RECV_DB_LOT_DATA : JSONPack
{
  /// <summary>
  /// A ushort count that sizes m_mitama_id.
  /// </summary>
  public ushort m_mitama_num;             /* 魂の数 */
  public ushort[] m_mitama_id;                /* 魂ID */
}

//------------------------------------------------------------------------
//		魂ガチャチケット所持数情報転送構造体
//------------------------------------------------------------------------
/// <summary>
/// 魂ガチャチケット所持数情報転送構造体
/// </summary>
public class S_RECV_DB_TICKET_GET_DATA : JSONPack
{
  public ushort m_ticket_count;  /* 魂ガチャチケット数 */
}

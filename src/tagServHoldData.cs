using UnityEngine;

//####################################################################
/// <summary>
/// <para> イベントジョブ開始 </para>
/// </summary>
public class S_SEND_EVENT_JOB_DATA : JSONPack
{
	///<summary>種目ID</summary>
	public ushort		m_event_job_id;
	///<summary>リカバリ購入済みフラグ</summary>
	public byte			m_recovery_f;
}

//####################################################################
/// <summary>
/// <para> チュートリアル終了 </para>
/// </summary>
public class S_SEND_TUTORIAL_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> イベント開始 </para>
/// </summary>
public class S_SEND_EVENT_DATA : JSONPack
{
	///<summary>フェーズ</summary>
	public byte			m_job_type;
	///<summary>ジョブID（ジョブ進行中を継続）</summary>
	public ushort		m_job_id;
	///<summary>イベント制御ステータス(0:以降、イベント遷移情報を返却する 1:その場でストーリー終了（イベント中断する）)</summary>
	public byte			m_event_status;
}

//####################################################################
/// <summary>
/// <para> 対戦開始 </para>
/// </summary>
public class S_SEND_START_BATTLE_DATA : JSONPack
{
	///<summary>フェーズ</summary>
	public byte			m_job_type;
	///<summary>ジョブID（ジョブ進行中を継続）</summary>
	public ushort		m_job_id;
	///<summary>デッキ番号</summary>
	public byte			m_deck_id;
	///<summary>ヘルプ格神プレイヤーID</summary>
	public uint			m_help_player_id;
	///<summary>ヘルプ格神格神ID</summary>
	public ushort		m_help_mitama_id;
	///<summary>ヘルプ格神格神現在レベル</summary>
	public byte			m_help_level;
	///<summary>ヘルプ格神格神現在覚醒回数</summary>
	public byte			m_help_awake_count;
	///<summary>ヘルプ格神格神ステータス・体力情報</summary>
	public uint			m_help_stamina;
	///<summary>ヘルプ格神格神ステータス・攻撃力情報</summary>
	public uint			m_help_attack;
	///<summary>ヘルプ格神格神独自ステータス加算率・体力</summary>
	public byte			m_help_stamina_plus;
	///<summary>ヘルプ格神格神独自ステータス加算率・攻撃力</summary>
	public byte			m_help_attack_plus;
	///<summary>ヘルプ格神格神独自ステータス加算率・費用</summary>
	public byte			m_help_cost_minus;
	///<summary>ヘルプ格神友達か否か</summary>
	public byte			m_help_friend_f;
	///<summary>回答済みフラグ</summary>
	public byte			m_already_f;
}

//####################################################################
/// <summary>
/// <para> 中間報告 </para>
/// </summary>
public class S_SEND_MIDDLE_BATTLE_DATA : JSONPack
{
	///<summary>回答・4択数</summary>
	public uint			m_4sel_quiz_num;
	///<summary>回答・4択ジャンル</summary>
	public byte[]		m_4sel_category;
	///<summary>回答・4択問題ID群</summary>
	public uint[]		m_4sel_quiz_id;
	///<summary>回答・4択正解ID</summary>
	public bool[]		m_4sel_correct_f;
	///<summary>回答・2択数</summary>
	public uint			m_2sel_quiz_num;
	///<summary>回答・2択ジャンル</summary>
	public byte[]		m_2sel_category;
	///<summary>回答・2択問題ID群</summary>
	public uint[]		m_2sel_quiz_id;
	///<summary>回答・2択正解ID</summary>
	public bool[]		m_2sel_correct_f;
}

//####################################################################
/// <summary>
/// <para> 戦闘結果 </para>
/// </summary>
public class S_SEND_END_BATTLE_DATA : JSONPack
{
	///<summary>フェーズ</summary>
	public byte			m_job_type;
	///<summary>ジョブID（ジョブ進行中を継続）</summary>
	public ushort		m_job_id;
	///<summary>戦闘結果 -1:敗北 1:完全勝利 2:勝利</summary>
	public byte			m_battle_result;
	///<summary>戦闘結果・破壊パーツの有無 [0:破壊有 1:破壊無]</summary>
	public byte[]		m_destroy_parts;
	///<summary>戦闘結果・ヤメエールボーナスステータス</summary>
	public byte			m_bonus_status;
	///<summary>回答・4択数</summary>
	public uint			m_4sel_quiz_num;
	///<summary>回答・4択ジャンル</summary>
	public byte[]		m_4sel_category;
	///<summary>回答・4択問題ID群</summary>
	public uint[]		m_4sel_quiz_id;
	///<summary>回答・4択正解ID</summary>
	public bool[]		m_4sel_correct_f;
	///<summary>回答・2択数</summary>
	public uint			m_2sel_quiz_num;
	///<summary>回答・2択ジャンル</summary>
	public byte[]		m_2sel_category;
	///<summary>回答・2択問題ID群</summary>
	public uint[]		m_2sel_quiz_id;
	///<summary>回答・2択正解ID</summary>
	public bool[]		m_2sel_correct_f;
	///<summary>チュートリアルカウンターを進めるか</summary>
	public byte			m_inc_tutorial_counter;
}

//####################################################################
/// <summary>
/// <para> 戦闘コンティニュー </para>
/// </summary>
public class S_SEND_RESTART_BATTLE_DATA : JSONPack
{
}

//####################################################################
// 友達
//####################################################################

//####################################################################
/// <summary>
/// <para> 友達招待情報取得 </para>
/// </summary>
public class S_SEND_INVITE_INFO_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 友達招待値送信 </para>
/// </summary>
public class S_SEND_INVITE_DATA : JSONPack
{
	///<summary>招待コード</summary>
	public string		m_invite_code;
}

//####################################################################
/// <summary>
/// <para> 引継ぎ・シリアル発行 </para>
/// </summary>
public class S_SEND_SERIAL_DATA : JSONPack
{
	///<summary>引継ぎコード</summary>
	public string		m_serial_code;
}

//####################################################################
/// <summary>
/// <para> 引継ぎ・極・シリアル発行 </para>
/// </summary>
public class S_SEND_SERIAL_KIWAMI_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 引継ぎ実行 </para>
/// </summary>
public class S_SEND_CHANGE_DATA : JSONPack
{
	///<summary>引き継ぎ番号（シークレットコード）</summary>
	public string		m_secret_code;
	///<summary>パスワード</summary>
	public string		m_password;
	///<summary>端末ID</summary>
	public string		m_uuid;
	///<summary>端末モデル名</summary>
	public string		m_model;
	///<summary>OSバージョン</summary>
	public string		m_os;
	///<summary>OS種別</summary>
	public byte			m_os_kind;
}

//####################################################################
/// <summary>
/// <para> リカバリ購入 </para>
/// </summary>
public class S_SEND_RECOVERY_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 通信断機能 </para>
/// </summary>
public class S_SEND_CONTINUE_DATA : JSONPack
{
	///<summary>コマンドID</summary>
	public uint		m_command_uid;
}

//####################################################################
/// <summary>
/// <para> 格神リミットアップ </para>
/// </summary>
public class S_SEND_MITAMA_LIMIT_DATA : JSONPack
{
	///<summary>宝玉払い戻し</summary>
	public uint		m_hougyoku;
	///<summary>コマンドID</summary>
	public uint		m_command_uid;
}

//####################################################################
/// <summary>
/// <para> 友達リミットアップ </para>
/// </summary>
public class S_SEND_FRIEND_LIMIT_DATA : JSONPack
{
	///<summary>コマンドID</summary>
	public uint		m_command_uid;
}

//####################################################################
// 修業
//####################################################################

//####################################################################
/// <summary>
/// <para> 修行開始 </para>
/// </summary>
public class S_SEND_TRAINING_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 修行実行 </para>
/// </summary>
public class S_SEND_EXEC_TRAINING_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 修行対戦開始 </para>
/// </summary>
public class S_SEND_START_TRAINING_DATA : JSONPack
{
	///<summary>フェーズ</summary>
	public byte		m_job_type;
	///<summary>ジョブID（ジョブ進行中を継続）</summary>
	public ushort	m_job_id;
	///<summary>デッキ番号</summary>
	public byte		m_deck_id;
	///<summary>リカバリ購入フラグ</summary>
	public byte		m_recovery_f;
}

//####################################################################
/// <summary>
/// <para> 修行対戦終了 </para>
/// </summary>
public class S_SEND_END_TRAINING_DATA : JSONPack
{
	///<summary>フェーズ</summary>
	public byte		m_job_type;
	///<summary>ジョブID（ジョブ進行中を継続）</summary>
	public ushort	m_job_id;
	///<summary>ステージ</summary>
	public byte		m_stage;
	///<summary>オーダー</summary>
	public byte		m_order;
	///<summary>格神撃破総数</summary>
	public byte		m_defeat_total;
	///<summary>格神HPL1人格神1体目撃破フラグ</summary>
	public byte[]	m_drop_1_defeat_f;
	///<summary>格神HPL1人格神2体目撃破フラグ</summary>
	public byte[]	m_drop_2_defeat_f;
	///<summary>回答・問題回答時間</summary>
	public ushort[]	m_question_time;
	///<summary>回答・格神撃破数</summary>
	public byte[]	m_defeat_count;
	///<summary>回答・4択数</summary>
	public uint		m_4sel_quiz_num;
	///<summary>回答・4択ジャンル</summary>
	public byte[]	m_4sel_category;
	///<summary>回答・4択問題ID群</summary>
	public uint[]	m_4sel_quiz_id;
	///<summary>回答・4択正解ID</summary>
	public bool[]	m_4sel_correct_f;
}

//####################################################################
/// <summary>
/// <para> 修行戦闘コンティニュー </para>
/// </summary>
public class S_SEND_RESTART_TRAINING_DATA : JSONPack
{
}

//####################################################################
// ランキング
//####################################################################

//####################################################################
/// <summary>
/// <para> ランキング・歴代 </para>
/// </summary>
public class S_SEND_RANKING_HISTORY_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> ランキング・総合 </para>
/// </summary>
public class S_SEND_RANKING_TOTAL_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> ランキング・日別 </para>
/// </summary>
public class S_SEND_RANKING_DAILY_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> ライストドロ管理画面用、バナー遷移URL </para>
/// </summary>
public class S_SEND_BANNER_URL_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 支局ダンジョン開始 </para>
/// </summary>
public class S_SEND_BRANCH_AREA_DATA : JSONPack
{
	///<summary>種目ID</summary>
	public ushort		m_branch_area_id;
}

//####################################################################
/// <summary>
/// <para> 支局対戦開始 </para>
/// </summary>
public class S_SEND_BRANCH_JOB_DATA : JSONPack
{
	///<summary>危急ID</summary>
	public ushort		m_branch_job_id;
	///<summary>リカバリ購入</summary>
	public byte		m_recovery_f;
}

//####################################################################
/// <summary>
/// <para> 信託画面、バナー表示 </para>
/// </summary>
public class S_SEND_TITLE_BANNER_DATA : JSONPack
{
	///<summary>バナーID</summary>
	public ushort m_title_banner_id;
	///<summary>OS種別</summary>
	public byte m_os_kind;
}

//####################################################################
/// <summary>
/// <para> チケット抽選 </para>
/// </summary>
public class S_SEND_TICKET_LOT_DATA : JSONPack
{
	///<summary>チケットID</summary>
	public ushort		m_ticket_id;
	///<summary>コマンドID</summary>
	public uint		m_command_uid;
}

//####################################################################
/// <summary>
/// <para> ライストドロ管理、チケットバナー遷移URL </para>
/// </summary>
public class S_SEND_TICKET_BANNER_URL_DATA : JSONPack
{
	///<summary>チケットID</summary>
	public ushort		m_ticket_id;
}

//####################################################################
/// <summary>
/// <para> プッシュ通知設定 </para>
/// </summary>
public class S_SEND_PUSH_NOTICE_DATA : JSONPack
{
	///<summary>設定フラグ(0:停止　1:有効　※クール時間)</summary>
	public byte		m_set_f;
	///<summary>OS種別</summary>
	public byte		m_os_kind;
	///<summary>プッシュ通知用ID</summary>
	public string		m_device_id;
}

//####################################################################
/// <summary>
/// <para> シリアル用リンク先取得 </para>
/// </summary>
public class S_SEND_SERIAL_LINK_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> バナー表示フラグを取得 </para>
/// </summary>
public class S_SEND_TITLE_BANNER_DISP_DATA : JSONPack
{
	///<summary>バナーID</summary>
	public ushort		m_title_banner_id;
}

//####################################################################
// テスト用
//####################################################################

//####################################################################
/// <summary>
/// <para> データリセット </para>
/// </summary>
public class S_SEND_DB_RESET_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> プレイヤーレベル変更 </para>
/// </summary>
public class S_SEND_DB_PLAYER_LEVEL_DATA : JSONPack
{
	///<summary>レベル</summary>
	public ushort		m_up_level;
}

//####################################################################
/// <summary>
/// <para> プレイヤー宝玉変更 </para>
/// </summary>
public class S_SEND_DB_PLAYER_HAKU_DATA : JSONPack
{
	///<summary>獲得額</summary>
	public uint		m_get_haku;
}

//####################################################################
/// <summary>
/// <para> プレイヤー宝玉変更 </para>
/// </summary>
public class S_SEND_DB_PLAYER_HOUGYOKU_DATA : JSONPack
{
	///<summary>獲得額</summary>
	public uint		m_get_hougyoku;
}

//####################################################################
/// <summary>
/// <para> プレイヤー友霊ポイント変更 </para>
/// </summary>
public class S_SEND_DB_PLAYER_FRIENDSHIP_DATA : JSONPack
{
	///<summary>獲得額</summary>
	public uint		m_get_friendship;
}

//####################################################################
/// <summary>
/// <para> 格神レベル変更 </para>
/// </summary>
public class S_SEND_DB_MITMA_LEVEL_DATA : JSONPack
{
	///<summary>格神管理ID</summary>
	public ushort		m_mitama_uid;
}

//####################################################################
/// <summary>
/// <para> 格神パーツコンプ </para>
/// </summary>
public class S_SEND_DB_MITAMA_PARTS_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 格神全種PKT </para>
/// </summary>
public class S_SEND_DB_MITAMA_ALL_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> ステージ解放 </para>
/// </summary>
public class S_SEND_DB_JOB_OPEN_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 修行開放 </para>
/// </summary>
public class S_SEND_DB_TRAINING_OPEN_DATA : JSONPack
{
}

//####################################################################
/// <summary>
/// <para> 格神覚醒PKT </para>
/// </summary>
public class S_SEND_DB_MITAMA_AWAKE_DATA : JSONPack
{
	///<summary>格神管理ID</summary>
	public ushort		m_mitama_uid;
}

//####################################################################
/// <summary>
/// <para> (デバッグ用)格神一覧へ追加 </para>
/// </summary>
public class S_SEND_DB_MITAMA_GET_DATA : JSONPack
{
	///<summary>格神ID</summary>
	public ushort		m_mitama_id;
}

//####################################################################
/// <summary>
/// <para> デバッグ用、ライストドロ操作コマンド </para>
/// </summary>
public class S_SEND_DB_LOT_DATA : JSONPack
{
	///<summary>ライストドロID</summary>
	public byte		m_lot_id;
	///<summary>コマンド番号</summary>
	public byte		m_command;
	///<summary>キャンペーン期間の場合、入力する時刻</summary>
	public string	m_time;
}

//####################################################################
/// <summary>
/// <para> チケット追加 </para>
/// </summary>
public class S_SEND_DB_TICKET_GET_DATA : JSONPack
{
	///<summary>チケットID</summary>
	public ushort		m_ticket_id;
}

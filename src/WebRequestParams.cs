//
// HTTPで送るパケット情報
//

using UnityEngine;

//------------------------------------------------------------------------
//		JSONデータ構造体
//------------------------------------------------------------------------

/// <summary>
/// HTTPパケット基本情報
/// </summary>
[System.Serializable]
public class JSONPack
{
  /// <summary>
  /// These defaults are field initializers, so every packet class built on this base starts with
  /// this version triple and a zero result unless a caller overwrites them.
  /// </summary>
  public int m_major_version = 1;
  public int m_minor_version = 1;
  public int m_revision = 2;
  public int m_result = 0;
}

/// <summary>
/// 魂データ構造体
/// </summary>
public class S_MITAMA_DATA
{
  public ushort m_mitama_id;    /* ID */
  public byte m_level;      /* レベル */
  public byte m_awake_count;    /* 覚醒回数 */
  public uint m_stamina;      /* 耐久 */
  public uint m_attack;       /* 攻撃 */
  public byte m_stamina_plus;   /* 耐久＋値 */
  public byte m_attack_plus;    /* 攻撃＋値 */
  public byte m_cost_minus;   /* コスト−値 */

  /// <summary>
  /// Each field is set to zero explicitly, though C# already zeroes numeric fields, so the result
  /// matches an uninitialized instance.
  /// </summary>
  public S_MITAMA_DATA()
  {
    m_mitama_id = 0;
    m_level = 0;
    m_awake_count = 0;
    m_stamina = 0;
    m_attack = 0;
    m_stamina_plus = 0;
    m_attack_plus = 0;
    m_cost_minus = 0;
  }

  /// <summary>
  /// Copies every field by value from the source, so the new instance shares nothing with it; with
  /// a null source all fields keep their zero defaults.
  /// </summary>
  public S_MITAMA_DATA(S_MITAMA_DATA _param)
  {
    if (_param != null)
    {
      m_mitama_id = _param.m_mitama_id;
      m_level = _param.m_level;
      m_awake_count = _param.m_awake_count;
      m_stamina = _param.m_stamina;
      m_attack = _param.m_attack;
      m_stamina_plus = _param.m_stamina_plus;
      m_attack_plus = _param.m_attack_plus;
      m_cost_minus = _param.m_cost_minus;
    }
  }

  /// <summary>
  /// Overwrites this instance in place rather than creating a new one, so any holder of this
  /// reference sees the new values; a null argument leaves the current values untouched.
  /// </summary>
  public void SetData(S_MITAMA_DATA _param)
  {
    if (_param != null)
    {
      m_mitama_id = _param.m_mitama_id;
      m_level = _param.m_level;
      m_awake_count = _param.m_awake_count;
      m_stamina = _param.m_stamina;
      m_attack = _param.m_attack;
      m_stamina_plus = _param.m_stamina_plus;
      m_attack_plus = _param.m_attack_plus;
      m_cost_minus = _param.m_cost_minus;
    }
  }
}

/// <summary>
/// 魂拡張データ構造体(ゲーム上で使用する)
/// </summary>
public class S_MITAMA_EX_DATA : S_MITAMA_DATA
{
  /// <summary>
  /// Same ushort width as the unique-ID arrays in the deck, sale, collabo and evolution send
  /// packets, which carry these values.
  /// </summary>
  public ushort m_unique_id;          /* 魂ユニークID */
  public uint m_experience;       /* 魂経験値 */
  public ushort m_collabo_count;      /* コラボした回数 */
  public bool m_favorite_f;       /* お気に入りフラグ */
  public bool m_new_f;            /* 新規追加フラグ */
  public System.DateTime m_time;      /* 新規追加日時 */


  /// <summary>
  /// The parameterless base constructor runs first and zeroes the inherited fields, then these
  /// extension fields are set; m_time records the local clock at construction.
  /// </summary>
  public S_MITAMA_EX_DATA()
  {
    m_unique_id = 0;
    m_experience = 0;
    m_collabo_count = 0;
    m_favorite_f = false;
    m_new_f = false;
    m_time = System.DateTime.Now;
  }

  /// <summary>
  /// The base constructor copies the inherited fields first; with a null source both levels skip
  /// copying, and m_time is left as default DateTime instead of the current time the parameterless
  /// constructor gives.
  /// </summary>
  public S_MITAMA_EX_DATA(S_MITAMA_EX_DATA _param)
    : base(_param)
  {
    if (_param != null)
    {
      m_unique_id = _param.m_unique_id;
      m_experience = _param.m_experience;
      m_collabo_count = _param.m_collabo_count;
      m_favorite_f = _param.m_favorite_f;
      m_new_f = _param.m_new_f;
      m_time = _param.m_time;
    }
  }

  /// <summary>
  /// This is an overload, not an override: an argument typed as S_MITAMA_DATA binds to the base
  /// version and copies only the base fields, even if the object is an extended one.
  /// </summary>
  public void SetData(S_MITAMA_EX_DATA _param)
  {
    if (_param != null)
    {
      m_unique_id = _param.m_unique_id;
      m_experience = _param.m_experience;
      m_collabo_count = _param.m_collabo_count;
      m_favorite_f = _param.m_favorite_f;
      m_new_f = _param.m_new_f;
      m_time = _param.m_time;
      // The base copy touches a disjoint set of fields, so running it after the extension fields
      // gives the same result as running it first.
      base.SetData(_param);
    }
  }
}

/// <summary>
/// プレイヤーデータ構造体
/// </summary>
public class S_PLAYER_DATA
{
  public uint m_player_id;    /* プレイヤーID */
  public string m_player_name;    /* プレイヤー名 */
  public ushort m_player_level;   /* プレイヤーレベル */
  public System.DateTime m_login_time;    /* ログイン日時 */
  public S_MITAMA_DATA m_mitama;  /* プレイヤー魂 */

  public S_PLAYER_DATA()
  {
    m_player_id = 0;
    m_player_name = System.String.Empty;
    m_player_level = 0;
    m_login_time = System.DateTime.Now;
    // Allocating the soul here lets SetData call m_mitama.SetData without a null check on
    // instances made by this constructor.
    m_mitama = new S_MITAMA_DATA();
  }

  /// <summary>
  /// With a null source nothing is assigned, so m_player_name and m_mitama stay null rather than
  /// the empty string and zeroed soul of the parameterless constructor.
  /// </summary>
  public S_PLAYER_DATA(S_PLAYER_DATA _param)
  {
    if (_param != null)
    {
      m_player_id = _param.m_player_id;
      m_player_name = _param.m_player_name;
      m_player_level = _param.m_player_level;
      m_login_time = _param.m_login_time;
      // A new soul object is built from the source's, so later edits to either player's soul stay
      // separate; a null source soul yields a zeroed copy.
      m_mitama = new S_MITAMA_DATA(_param.m_mitama);
    }
  }

  public void SetData(S_PLAYER_DATA _param)
  {
    if (_param != null)
    {
      m_player_id = _param.m_player_id;
      m_player_name = _param.m_player_name;
      m_player_level = _param.m_player_level;
      m_login_time = _param.m_login_time;
      // The soul is updated inside the existing object rather than replaced, so a null source soul
      // leaves this player's soul unchanged.
      m_mitama.SetData(_param.m_mitama);
    }
  }
};

/// <summary>
/// プレイヤー拡張データ構造体(ゲーム上で使用する)
/// </summary>
public class S_PLAYER_EX_DATA : S_PLAYER_DATA
{
  public bool m_favorite_f;
  public bool m_new_f;
  public System.DateTime m_time;

  /// <summary>
  /// The base constructor runs implicitly before this body, so the player fields and the embedded
  /// soul are already initialized here.
  /// </summary>
  public S_PLAYER_EX_DATA()
  {
    m_favorite_f = false;
    m_new_f = false;
    m_time = System.DateTime.Now;
  }

  /// <summary>
  /// Copying happens in two stages: the base constructor copies the player fields and deep-copies
  /// the soul, then this body copies the three extension fields.
  /// </summary>
  public S_PLAYER_EX_DATA(S_PLAYER_EX_DATA _param)
    : base(_param)
  {
    if (_param != null)
    {
      m_favorite_f = _param.m_favorite_f;
      m_new_f = _param.m_new_f;
      m_time = _param.m_time;
    }
  }

  /// <summary>
  /// The argument type decides the overload, so the extension flags and time are copied only when
  /// the caller's argument is typed as S_PLAYER_EX_DATA.
  /// </summary>
  public void SetData(S_PLAYER_EX_DATA _param)
  {
    if (_param != null)
    {
      m_favorite_f = _param.m_favorite_f;
      m_new_f = _param.m_new_f;
      m_time = _param.m_time;
      base.SetData(_param);
    }
  }
};

/// <summary>
/// クイズ成績データ
/// </summary>
public class S_QUIZ_DATA
{
  public byte m_category;           /* クイズカテゴリー */
  public uint m_quiz_id;            /* クイズID */
  public bool m_correct_f;          /* 成績(True:正解、False:不正解)*/

  public S_QUIZ_DATA()
  {
    m_category = 0;
    m_quiz_id = 0;
    m_correct_f = false;
  }

  /// <summary>
  /// The category enum is stored as a byte; if its underlying value were above 255, the unchecked
  /// cast would keep only the low eight bits.
  /// </summary>
  public void SetData(QuizCategory _category, uint _quiz_id, bool _correct_f)
  {
    m_category = (byte)_category;
    m_quiz_id = _quiz_id;
    m_correct_f = _correct_f;
  }
}

/// <summary>
/// ログインパケットでサーバーに渡すプレイヤー情報
/// </summary>
public class S_SEND_LOGIN_DATA : JSONPack
{
  public string m_uuid;           /* UUID */
}

/// <summary>
/// プレイヤー生成パケットでサーバーに渡すプレイヤー情報
/// </summary>
public class S_SEND_CREATE_PLAYER_DATA : JSONPack
{
  public string m_uuid;           /* ユーザーID(UUID) */
  public string m_model;          /* デバイスモデル */
  public string m_os;           /* OSバージョン */
  public string m_name;           /* ニックネーム */
  /// <summary>
  /// Flags in these packets are bytes rather than bools, so callers pass numeric values.
  /// </summary>
  public byte m_init;           /* 自動初期化するかフラグ */
  public ushort m_birth_year;         /* 誕生年 */
  public byte m_birth_month;          /* 誕生月 */
  public byte m_birth_day;          /* 誕生日 */
  public byte m_set_f;            /* アカウントチェック */
  /// <summary>
  /// Also present in S_SEND_PLAYER_DATA and S_SEND_CHARGE_DATA, so the same numbering must be used
  /// in all three.
  /// </summary>
  public byte m_os_kind;          /* 基本OS種別 */
  public string m_device_id;          /* デバイスID */
}

/// <summary>
/// プレイヤー初期化パケットでサーバーに渡すプレイヤー情報
/// </summary>
public class S_SEND_PLAYER_DATA : JSONPack
{
  public byte m_set_f;
  public byte m_os_kind;          /* 基本OS種別 */
  public string m_device_id;          /* デバイスID */
}

/// <summary>
/// プレイヤー詳細情報
/// </summary>
public class S_SEND_PLAYER_DETAIL_DATA : JSONPack
{
}

/// <summary>
/// 課金経緯情報
/// </summary>
public class S_SEND_CHARGE_STATUS : JSONPack
{
}

/// <summary>
/// アカウントコードパケットでサーバーに渡すプレイヤー情報
/// </summary>
public class S_SEND_ACCOUNT_DATA : JSONPack
{
  public string m_secret_code;      /* 引継ぎコード */
  public string m_password;       /* 任意パスワード */
  public byte m_question_type;      /* 秘密の質問番号 */
  public string m_answer;         /* 任意回答 */
}

/// <summary>
/// アカウントコードパケットでサーバーに渡すパスワード情報
/// </summary>
public class S_SEND_PASSWORD_DATA : JSONPack
{
  public string m_old_password;     /* 以前に設定したパスワード */
  public string m_new_password;     /* 新しく設定するパスワード */
}

/// <summary>
/// パスワードリマインダーパケットでサーバーに渡す情報
/// </summary>
public class S_SEND_QUESTION_DATA : JSONPack
{
  public byte m_question_type;      /* 秘密の質問番号 */
  public string m_answer;         /* 任意回答 */
}

/// <summary>
/// デッキ編成パケットでサーバーに渡すデッキ情報
/// </summary>
public class S_SEND_DECK_UPDATE_DATA : JSONPack
{
  public byte m_deck_id;          /*   デッキID */
  /// <summary>
  /// Holds unique IDs, not the soul IDs stored in m_mitama_id, so values come from
  /// S_MITAMA_EX_DATA.m_unique_id.
  /// </summary>
  public ushort[] m_mitama_uid;     /*   魂ユニークID */
}

/// <summary>
/// 魂操作パケットで送信する基底パケット情報
/// </summary>
public class S_SEND_MITAMA_COMMAND_DATA : JSONPack
{
}

/// <summary>
/// 魂売却パケットでサーバーに渡す情報
/// </summary>
public class S_SEND_SALE_MITAMA_DATA : JSONPack
{
  /// <summary>
  /// The count is set separately from the array, and nothing in this class keeps the two equal, so
  /// the caller must fill both consistently.
  /// </summary>
  public ushort m_mitama_num;       /* 魂の数 */
  public ushort[] m_mitama_uid;       /* 魂ユニークID */
}

/// <summary>
/// 魂入手パケットでサーバーに渡す識別情報
/// </summary>
public class S_SEND_MITAMA_GET_DATA : JSONPack
{
}

/// <summary>
/// 魂強化パケットでサーバーに渡す情報
/// </summary>
public class S_SEND_COLLABO_DATA : JSONPack
{
  public ushort m_base_uid;           /* ベース魂ユニークID */
  /// <summary>
  /// Material souls are listed by unique ID; the base soul is sent separately in m_base_uid.
  /// </summary>
  public ushort[] m_material_uid;       /* 素材魂ユニークID */
  public byte m_inc_tutorial_counter;     /* チュートリアルカウンタ更新フラグ */
}

/// <summary>
/// 魂進化パケットでサーバーに渡す情報
/// </summary>
public class S_SEND_EVOLUTION_DATA : JSONPack
{
  public ushort m_base_uid;           /* ベース魂ユニークID */
  public ushort[] m_material_uid;       /* 素材魂ユニークID */
}

/// <summary>
/// 魂本読みパケットでサーバーに渡す情報
/// </summary>
public class S_SEND_MITAMA_READ_DATA : JSONPack
{
  public ushort m_mitama_uid;         /* 魂ユニークID */
}

/// <summary>
/// 魂お気に入りパケットでサーバーに渡す情報
/// </summary>
public class S_SEND_MITAMA_FAVORITE_DATA : JSONPack
{
  public ushort m_mitama_uid;         /* 魂ユニークID */
}

/// <summary>
/// フリー魂ガチャ情報
/// </summary>
public class S_SEND_FREE_LOT_DATA : JSONPack
{
  public byte m_times;          /* 抽選回数(1or11) */
  /// <summary>
  /// Because this ID guarantees idempotency, a resend of the same request should reuse its value
  /// rather than generate a new one.
  /// </summary>
  public uint m_command_uid;          /* 冪等性を担保したユニークなID */
}

/// <summary>
/// チャージからの魂ガチャ情報
/// </summary>
public class S_SEND_CHARGE_LOT_DATA : JSONPack
{
  public byte m_command;          /* 魂ガチャ抽選種別 */
  public byte m_inc_tutorial_counter;       /* チュートリアルカウンタ更新フラグ */
  public uint m_command_uid;          /* 冪等性を担保したユニークなID */
}

/// <summary>
/// 合体魂ガチャ情報
/// </summary>
public class S_SEND_UNITE_LOT_DATA : JSONPack
{
  public byte m_command;          /* 魂ガチャ抽選種別 */
  public uint m_command_uid;          /* 冪等性を担保したユニークなID */
}

/// <summary>
/// 魂イベントガチャ情報
/// </summary>
public class S_SEND_EVENT_LOT_DATA : JSONPack
{
  public byte m_command;          /* 魂ガチャ抽選種別 */
  public uint m_command_uid;          /* 冪等性を担保したユニークなID */
}

/// <summary>
/// 課金事前処理情報
/// </summary>
public class S_SEND_CHARGE_PREPARE_DATA : JSONPack
{
}

/// <summary>
/// 買い切り課金情報
/// </summary>
public class S_SEND_CHARGE_DATA : JSONPack
{
  /// <summary>
  /// The receipt and signature strings come from the purchase on the platform given by m_os_kind,
  /// so the two must match.
  /// </summary>
  public byte m_charge_id;          /* 課金ID */
  public byte m_os_kind;          /* 課金機種 OS種別 */
  public string m_receipt;          /* 課金機種 レシート情報 */
  public string m_signature;          /* 課金機種 署名情報 */
  public byte m_addition_type;        /* 課金に付与するセットボーナス */
}

/// <summary>
/// 絆ポイント増加情報
/// </summary>
public class S_SEND_FRIEND_GAIN_DATA : JSONPack
{
}

/*
 * Represents one received message with a snapshot of its sender and the sender's mitama, copied
 * from one index of a message list packet. The three constructors copy identical fields from the
 * gain, remove and remove-all packets. Elapsed seconds in the packet become absolute times by
 * subtracting them from DateTime.Now at construction. Derived getters combine the stored mitama
 * numbers with an adjust parameter or with the fixed mitama table, while the protect and new flags
 * are the only fields changed after construction.
 */
using UnityEngine;
using System;

///============================================================================
/// <summary>
/// メッセージクラス
/// <summary>
///============================================================================
public class VMessage
{
	// データ
	private ushort			m_uid;								// メッセージID
	private S_PLAYER_DATA	m_send_player;						// 送信プレイヤー情報
	private bool			m_protect_f;						// 保護フラグ
	private bool			m_new_f;							// 新規フラグ
	private string			m_message	= string.Empty;		// メッセージ
	/// <summary>
	/// Field default used only when the packet is null; otherwise replaced by the computed receive
	/// time.
	/// </summary>
	private DateTime		m_time		= DateTime.Now;		// 受信日時

	//=============================================
	// コンストラクタ
	//=============================================
	// メッセージ受信
	public VMessage(S_RECV_MESSAGE_GAIN_DATA _param, int _id)
	{
		// A null packet keeps the field defaults.
		if( _param != null ){
			// _id indexes every packet array directly and must be below their length.
			m_uid							= _param.m_unique_id[_id];			// メッセージID
			m_send_player					= new S_PLAYER_DATA();				// 送信プレイヤー情報
			m_send_player.m_player_id		= _param.m_player_id[_id];
			m_send_player.m_player_name		= _param.m_player_name[_id];
			m_send_player.m_player_level	= _param.m_player_level[_id];
			// Received as seconds before now: a value of 3600 gives the clock time one hour before
			// construction. The value is fixed at that moment and does not move with later calls.
			m_send_player.m_login_time		= DateTime.Now.AddSeconds(-_param.m_login_time[_id]);
			m_send_player.m_mitama.m_mitama_id = _param.m_mitama_id[_id];
			m_send_player.m_mitama.m_level         = _param.m_level[_id];
			m_send_player.m_mitama.m_awake_count   = _param.m_awake_count[_id];
			m_send_player.m_mitama.m_stamina       = _param.m_stamina[_id];
			m_send_player.m_mitama.m_attack        = _param.m_attack[_id];
			m_send_player.m_mitama.m_stamina_plus  = _param.m_stamina_plus[_id];
			m_send_player.m_mitama.m_attack_plus   = _param.m_attack_plus[_id];
			m_send_player.m_mitama.m_cost_minus    = _param.m_cost_minus[_id];
			m_message						= _param.m_message[_id];			// メッセージ
			// Byte flags become true for any value above 0.
			m_protect_f						= (_param.m_protect_f[_id] > 0 ? true : false);		// 保護フラグ
			m_new_f							= (_param.m_new_f[_id] > 0 ? true : false);			// 新規フラグ
			// Receive time uses the same seconds-ago conversion as the login time.
			m_time							= DateTime.Now.AddSeconds(-_param.m_time[_id]);		// 受信日時
		}
	}

	// メッセージ削除
	public VMessage(S_RECV_MESSAGE_REMOVE_DATA _param, int _id)
	{
		if( _param != null ){
			// Identical copy to the gain constructor, for the remove packet.
			m_uid							= _param.m_unique_id[_id];			// メッセージID
			m_send_player					= new S_PLAYER_DATA();				// 送信プレイヤー情報
			m_send_player.m_player_id		= _param.m_player_id[_id];
			m_send_player.m_player_name		= _param.m_player_name[_id];
			m_send_player.m_player_level	= _param.m_player_level[_id];
			m_send_player.m_login_time		= DateTime.Now.AddSeconds(-_param.m_login_time[_id]);
			m_send_player.m_mitama.m_mitama_id = _param.m_mitama_id[_id];
			m_send_player.m_mitama.m_level         = _param.m_level[_id];
			m_send_player.m_mitama.m_awake_count   = _param.m_awake_count[_id];
			m_send_player.m_mitama.m_stamina       = _param.m_stamina[_id];
			m_send_player.m_mitama.m_attack        = _param.m_attack[_id];
			m_send_player.m_mitama.m_stamina_plus  = _param.m_stamina_plus[_id];
			m_send_player.m_mitama.m_attack_plus   = _param.m_attack_plus[_id];
			m_send_player.m_mitama.m_cost_minus    = _param.m_cost_minus[_id];
			m_message						= _param.m_message[_id];			// メッセージ
			m_protect_f						= (_param.m_protect_f[_id] > 0 ? true : false);		// 保護フラグ
			m_new_f							= (_param.m_new_f[_id] > 0 ? true : false);			// 新規フラグ
			m_time							= DateTime.Now.AddSeconds(-_param.m_time[_id]);		// 受信日時
		}
	}

	// メッセージ全削除
	public VMessage(S_RECV_MESSAGE_REMOVE_ALL_DATA _param, int _id)
	{
		if( _param != null ){
			// Identical copy again, for the remove-all packet.
			m_uid							= _param.m_unique_id[_id];			// メッセージID
			m_send_player					= new S_PLAYER_DATA();				// 送信プレイヤー情報
			m_send_player.m_player_id		= _param.m_player_id[_id];
			m_send_player.m_player_name		= _param.m_player_name[_id];
			m_send_player.m_player_level	= _param.m_player_level[_id];
			m_send_player.m_login_time		= DateTime.Now.AddSeconds(-_param.m_login_time[_id]);
			m_send_player.m_mitama.m_mitama_id = _param.m_mitama_id[_id];
			m_send_player.m_mitama.m_level         = _param.m_level[_id];
			m_send_player.m_mitama.m_awake_count   = _param.m_awake_count[_id];
			m_send_player.m_mitama.m_stamina       = _param.m_stamina[_id];
			m_send_player.m_mitama.m_attack        = _param.m_attack[_id];
			m_send_player.m_mitama.m_stamina_plus  = _param.m_stamina_plus[_id];
			m_send_player.m_mitama.m_attack_plus   = _param.m_attack_plus[_id];
			m_send_player.m_mitama.m_cost_minus    = _param.m_cost_minus[_id];
			m_message						= _param.m_message[_id];			// メッセージ
			m_protect_f						= (_param.m_protect_f[_id] > 0 ? true : false);		// 保護フラグ
			m_new_f							= (_param.m_new_f[_id] > 0 ? true : false);			// 新規フラグ
			m_time							= DateTime.Now.AddSeconds(-_param.m_time[_id]);		// 受信日時
		}
	}
	//-----------------------------------
	// 読み取り専用プロパティ
	//-----------------------------------
	// 情報取得
	// メッセージ
	public ushort	GetUID()				{ return m_uid;							}	// メッセージID
	/// <summary>
	/// These read the stored snapshot directly with no validity check.
	/// </summary>
	public string	GetSendPlayerName()		{ return m_send_player.m_player_name;	}	// 送信プレイヤー名
	public ushort	GetSendPlayerLevel()	{ return m_send_player.m_player_level;	}	// 送信プレイヤーレベル
	public DateTime		GetSendPlayerPlayTime()	{ return m_send_player.m_login_time;	}	// 送信プレイヤーのプレイ時間
	public ushort	GetSendPlayerMitamaID()	{ return m_send_player.m_mitama.m_mitama_id;	}	// 送信プレイヤーの御霊ID

	public byte		GetSendPlayerMitamaLevel()	{ return m_send_player.m_mitama.m_level;		}	// 送信プレイヤーの御霊レベル
	public byte		GetSendPlayerAwakeCount()	{ return m_send_player.m_mitama.m_awake_count;	}	// 送信プレイヤーの御霊の覚醒回数
	public uint		GetSendPlayerStaminaBase()	{ return m_send_player.m_mitama.m_stamina;		}	// 送信プレイヤーの御霊の体力_基礎値
	public uint		GetSendPlayerAttackBase()	{ return m_send_player.m_mitama.m_attack;		}	// 送信プレイヤーの御霊の攻撃力_基礎値
	public byte		GetSendPlayerStaminaPlus()	{ return m_send_player.m_mitama.m_stamina_plus;	}	// 送信プレイヤーの御霊の体力_加算分
	public byte		GetSendPlayerAttackPlus()	{ return m_send_player.m_mitama.m_attack_plus;	}	// 送信プレイヤーの御霊の攻撃力_加算分
	public byte		GetSendPlayerCostMinus()	{ return m_send_player.m_mitama.m_cost_minus;	}	// 送信プレイヤーの御霊のコスト_減算分

	public string	GetMessage()			{ return m_message;						}	// メッセージ
	public bool		GetProtectF()			{ return m_protect_f;					}	// 保護フラグ
	/// <summary>
	/// SetProtectF and SetNewF are the only mutators, changing only the stored flag.
	/// </summary>
	public void		SetProtectF(bool _flag)	{ m_protect_f = (_flag ? true : false);	}
	public bool		GetNewF()				{ return m_new_f;						}	// 新規フラグ
	public void		SetNewF(bool _flag)		{ m_new_f = (_flag ? true : false);				}
	public DateTime		GetTime()				{ return m_time;						}	// 受信日時

	// 派生情報
	public uint	GetSendPlayerStamina()
	{
		// Total stamina is base plus the plus count times a per-point value from the adjust
		// parameters, computed in uint: base 1000, plus 3 and value 10 give 1030.
		AdjustParam param = DataManager.Instance.adjust_param;
		uint plus = (uint)param.GetValue(E_PARAM.MITAMA_TAIRYOKU_PLUS_KISO);
		return ( m_send_player.m_mitama.m_stamina + m_send_player.m_mitama.m_stamina_plus * plus );
	}

	public uint	GetSendPlayerAttack()
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		// Same formula for attack with its own adjust parameter: base 500, plus 2 and value 5 give
		// 510.
		uint plus = (uint)param.GetValue(E_PARAM.MITAMA__KOUGEKI_PLUS_KISO);
		return ( m_send_player.m_mitama.m_attack + m_send_player.m_mitama.m_attack_plus * plus );
	}

	public ushort	GetSendPlayerSpeed()
	{
		// Speed comes from the fixed mitama table by the sender's mitama id; 0 when the table is
		// not available.
		FArrayMitamaData fix = DataManager.GetArrayMitama();
		if(fix != null){ return fix.GetSpeed(m_send_player.m_mitama.m_mitama_id); }
		return 0;
	}

	public byte	GetSendPlayerCost()
	{
		FArrayMitamaData fix = DataManager.GetArrayMitama();
		// Cost is the table cost minus the stored reduction, cast to byte: 12 − 2 gives 10. If the
		// reduction exceeds the cost, the difference wraps when cast to byte in an unchecked
		// context, so 2 − 3 gives 255.
		if(fix != null){ return (byte)(fix.GetCost(m_send_player.m_mitama.m_mitama_id) - m_send_player.m_mitama.m_cost_minus ); }
		return 0;
	}
}

/*
 * Wraps each server request in a static sender and each reply in a matching CB_*_SUCCESS handler.
 * Most senders first check TQNetManager.IsLogin, then validate their arguments, register the
 * caller's success and error callbacks for their Proto id with TQProtocolManager.RegistCallBack,
 * fill an S_SEND_* record and pass it to TQProtocolManager.Send. A failed check logs and returns
 * false, or simply returns in the void senders, before anything is registered or sent. Most
 * handlers cast the reply with `as` to its S_RECV_* type and hand it to the DataManager stores
 * that should see it. Login, CreatePlayer and Change are the only senders refused while a session
 * exists; their handlers store the session and player ids in TQNetManager.SID and PID, and
 * CB_PROTO_FAILED can clear SID again.
 */
using System.Text;
/// <summary>
/// Holds no fields of its own. Every piece of state it reads or writes lives in TQNetManager,
/// TQProtocolManager, DataManager, VConfigData or Unity's SystemInfo, so the methods can be called
/// in any order the session rules allow.
/// </summary>
public class NetUtil
{
	/// <summary>
	/// Sends the login request with the device UUID from VConfigData. It returns false without
	/// registering anything when a session is already active, and true once the request has been
	/// handed to Send. The server's answer arrives later through the registered callbacks, not
	/// through this return value, so true only means the request was issued.
	/// </summary>
	public static bool Login( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == true )
		{
			UnityEngine.Debug.Log("NetUtil.Login already login successed!");
			return false;
		}
		// Registration comes before Send, so the callback pair is already bound to PROTO_LOGIN
		// when the request is issued.
		TQProtocolManager.RegistCallBack( Proto.PROTO_LOGIN , _callback , _error );
		S_SEND_LOGIN_DATA sendData = new S_SEND_LOGIN_DATA();
		sendData.m_uuid			= VConfigData.GetUUID();
		TQProtocolManager.Send( Proto.PROTO_LOGIN , sendData );
		return true;
	}
	/// <summary>
	/// Reply handler for PROTO_LOGIN. With the `as` cast, a reply of another type leaves data null
	/// and the next line throws NullReferenceException; CB_CREATE_PLAYER_SUCCESS and
	/// CB_CHANGE_SUCCESS behave the same way.
	/// </summary>
	public static bool CB_LOGIN_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_LOGIN_DATA data = _param as S_RECV_LOGIN_DATA;
		// Removes every NUL character, not only trailing ones: an id of "ab12" followed by two
		// NULs is stored as "ab12". The cleaned string is written back into the reply, so
		// VPlayer.SetData below sees the cleaned id as well.
		data.m_session_id = data.m_session_id.Replace("\0",string.Empty);
		// SID and PID are set before the player store is filled, so SetData already runs with the
		// new session values in place.
		TQNetManager.SID = data.m_session_id;
		TQNetManager.PID = data.m_player_id;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Returns whether _day exists in the given month of the given year, using the Gregorian
	/// leap-year rule. A month outside 1 to 12 matches no case, leaves maxday at 0 and so rejects
	/// every day. _year itself is not range-checked here; CreatePlayer checks it before calling.
	/// </summary>
	public static bool IsCheckBirthDay( int _year , int _month , int _day )
	{
		int maxday = 0;
		switch( _month )
		{
		case 1:
		case 3:
		case 5:
		case 7:
		case 8:
		case 10:
		case 12:
			maxday = 31;
			break;
		case 4:
		case 6:
		case 9:
		case 11:
			maxday = 30;
			break;
		// February has 28 days, or 29 in leap years. Worked: 2024 is divisible by 4, so 29; 1900
		// is divisible by 100 but not by 400, so back to 28; 2000 is divisible by 400, so it stays
		// 29.
		case 2:
			maxday = 28;
			if( (_year %4) == 0 )
			{
				maxday = 29;
				if( ((_year %100) == 0) && ((_year%400) != 0) )
				{
					maxday = 28;
				}
			}
			break;
		}
		
		// Day 0 and negative days fail the lower bound. For example (2023, 4, 31) fails because
		// April's maxday is 30, and (2023, 2, 29) fails because 2023 is not divisible by 4.
		if( 1 <= _day && _day <= maxday )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Creates a new player for this device and, on success, receives the first session. It is
	/// refused while a session exists. The checks run in the order name, year, month, day, OS kind,
	/// and the first failure logs and returns false before any callback is registered, so a
	/// rejected call leaves the PROTO_CREATE_PLAYER registration untouched.
	/// </summary>
	public static bool CreatePlayer( string _name , int _init , int _year , int _month , int _day , bool _set_f , OSKind _os , string _dev_id , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == true )
		{
			UnityEngine.Debug.Log("NetUtil.CreatePlayer already login execute!");
			return false;
		}
		// Length is counted in code page 932 bytes, not characters: single-byte characters count 1
		// and double-byte ones 2. So ten double-byte characters (20 bytes) pass, eleven (22 bytes)
		// fail, and twenty single-byte characters pass. A null name is counted as 0 and rejected
		// by the check below, as is an empty string.
		int byte_length = _name == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_name);
		if( byte_length <= 0 || 20 < byte_length )
		{
			UnityEngine.Debug.Log("NetUtil.CreatePlayer player name length over! [length="+byte_length+"]");
			return false;
		}
		// The earliest year that passes is 1901; the ushort cast further down keeps any such year
		// below 65536 unchanged.
		if( _year <= 1900 )
		{
			UnityEngine.Debug.Log("NetUtil.CreatePlayer birth year invalid! [_year="+_year+"]");
			return false;
		}
		// Checked on its own so a bad month gets its own log line; IsCheckBirthDay would also
		// reject it, because an unknown month leaves maxday at 0.
		if( _month <  1 || 12 < _month )
		{
			UnityEngine.Debug.Log("NetUtil.CreatePlayer birth month invalid! [_month="+_month+"]");
			return false;
		}
		if( IsCheckBirthDay(_year,_month,_day) == false )
		{
			UnityEngine.Debug.Log("NetUtil.CreatePlayer birth day invalid! [birthday="+_year+"/"+_month+"/"+_day+"]");
			return false;
		}
		// MAX_OS_KIND is exclusive; any value from OSK_START up to but not including MAX_OS_KIND is sent.
		if( _os < OSKind.OSK_START || OSKind.MAX_OS_KIND <= _os )
		{
			UnityEngine.Debug.Log("NetUtil.CreatePlayer os kind invalid! [os="+_os+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_CREATE_PLAYER , _callback , _error );
		S_SEND_CREATE_PLAYER_DATA sendData	= new S_SEND_CREATE_PLAYER_DATA();
		// Device details come from VConfigData and Unity's SystemInfo, not from the caller, so the
		// request always describes the device running this code.
		sendData.m_uuid			= VConfigData.GetUUID();
		sendData.m_model		= UnityEngine.SystemInfo.deviceModel;
		sendData.m_os			= UnityEngine.SystemInfo.operatingSystem;
		sendData.m_name			= _name;
		// _init is not range-checked, so in the default unchecked context the byte cast keeps only
		// its low 8 bits, e.g. 300 becomes 44. Month and day already fit a byte after the checks
		// above.
		sendData.m_init			= (byte)_init;
		sendData.m_birth_year	= (ushort)_year;
		sendData.m_birth_month	= (byte)_month;
		sendData.m_birth_day	= (byte)_day;
		// A bool is sent as a byte 1 or 0; every bool parameter sent below uses the same mapping.
		sendData.m_set_f		= (byte)(_set_f==true?1:0);
		sendData.m_os_kind		= (byte)_os;
		sendData.m_device_id	= _dev_id;
		TQProtocolManager.Send( Proto.PROTO_CREATE_PLAYER , sendData );
		return true;
	}
	/// <summary>
	/// Same session handling as CB_LOGIN_SUCCESS, but the reply also seeds the deck and mitama
	/// stores, so all three stores are filled from the creation reply without a separate request.
	/// </summary>
	public static bool CB_CREATE_PLAYER_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_CREATE_PLAYER_DATA data	= _param as S_RECV_CREATE_PLAYER_DATA;
		data.m_session_id = data.m_session_id.Replace("\0",string.Empty);
		TQNetManager.SID = data.m_session_id;		//SID
		TQNetManager.PID = data.m_player_id;		//PID
		//vplayer
		DataManager.GetVPlayer().SetData( data );
		//vdeck
		DataManager.GetVDeck().SetData( data );
		//vmitama
		DataManager.GetVMitama().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends the flag, OS kind and device id under the current session, and its reply refreshes the
	/// player, deck and mitama stores. Unlike CreatePlayer it sends no UUID, name or birth data,
	/// and _dev_id is forwarded as given, null included.
	/// </summary>
	public static bool Player( bool _set_f , OSKind _os , string _dev_id , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Player not login execute! : "+TQNetManager.SID);
			return false;
		}
		// Same OS-kind range as in CreatePlayer.
		if( _os < OSKind.OSK_START || OSKind.MAX_OS_KIND <= _os )
		{
			UnityEngine.Debug.Log("NetUtil.Player os kind invalid! [os="+_os+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PLAYER , _callback , _error );
		S_SEND_PLAYER_DATA sendData = new S_SEND_PLAYER_DATA();
		sendData.m_set_f		= (byte)(_set_f==true?1:0);
		sendData.m_os_kind		= (byte)_os;
		sendData.m_device_id	= _dev_id;
		TQProtocolManager.Send( Proto.PROTO_PLAYER , sendData );
		return true;
	}
	/// <summary>
	/// Leaves SID and PID untouched; only the three data stores receive the reply.
	/// </summary>
	public static bool CB_PLAYER_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_PLAYER_DATA data = _param as S_RECV_PLAYER_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVDeck().SetData( data );
		DataManager.GetVMitama().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Void sender: when refused it only logs, so the caller gets no signal that nothing was
	/// registered or sent. The request record is sent with no fields set by this method.
	/// </summary>
	public static void PlayerDetail( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.PlayerDetail not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PLAYER_DETAIL , _callback , _error );
		S_SEND_PLAYER_DETAIL_DATA sendData = new S_SEND_PLAYER_DETAIL_DATA();
		TQProtocolManager.Send( Proto.PROTO_PLAYER_DETAIL , sendData );
		return;
	}
	/// <summary>
	/// Only the player store receives this reply.
	/// </summary>
	public static bool CB_PLAYER_DETAIL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_PLAYER_DETAIL_DATA data	= _param as S_RECV_PLAYER_DETAIL_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request under the current session. Like the other void senders, a refusal is
	/// visible only in the log.
	/// </summary>
	public static void ChargeStatus( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.ChargeStatus not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_CHARGE_STATUS , _callback , _error );
		S_SEND_CHARGE_STATUS sendData = new S_SEND_CHARGE_STATUS();
		TQProtocolManager.Send( Proto.PROTO_CHARGE_STATUS , sendData );
		return;
	}
	/// <summary>
	/// The charge status reply goes to the player store alone; VCharge is not touched here.
	/// </summary>
	public static bool CB_CHARGE_STATUS_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_CHARGE_STATUS_DATA data	= _param as S_RECV_CHARGE_STATUS_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Registers the account-transfer credentials: secret code, password and security question. All
	/// three strings must be non-empty in code page 932 bytes, and the question type must lie in
	/// [0, MAX_QUESTION_TYPE).
	/// </summary>
	public static bool Account( string _sec , string _passwd , QuestionType _type , string _answer , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		// Session check first: without a session none of the string checks run and the log names
		// only the missing login.
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Account not login execute!");
			return false;
		}
		// Each string check counts code page 932 bytes, so null and "" both fail, while a single
		// space still counts as one byte and passes. No upper length limit is applied to any of
		// the three strings.
		int byte_length = _sec == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_sec);
		if( _sec == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Account _sec is null or empty!");
			return false;
		}
		byte_length = _passwd == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_passwd);
		if( _passwd == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Account _passwd is null or empty!");
			return false;
		}
		if( _type < 0 || QuestionType.MAX_QUESTION_TYPE <= _type )
		{
			UnityEngine.Debug.Log("NetUtil.Account _type invalid! _type:"+_type);
			return false;
		}
		byte_length = _answer == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_answer);
		if( _answer == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Account _answer is null or empty!");
			return false;
		}
		// All inputs are validated before registration, so a rejected call does not touch the
		// callbacks for PROTO_ACCOUNT.
		TQProtocolManager.RegistCallBack( Proto.PROTO_ACCOUNT , _callback , _error );
		S_SEND_ACCOUNT_DATA sendData = new S_SEND_ACCOUNT_DATA();
		sendData.m_secret_code		= _sec;
		sendData.m_password			= _passwd;
		sendData.m_question_type	= (byte)_type;
		sendData.m_answer			= _answer;
		TQProtocolManager.Send( Proto.PROTO_ACCOUNT , sendData );
		return true;
	}
	/// <summary>
	/// Only the player store receives the account reply.
	/// </summary>
	public static bool CB_ACCOUNT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_ACCOUNT_DATA data	= _param as S_RECV_ACCOUNT_DATA;
		//vPlayer
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends the old and the new password. Both must encode to at least one code page 932 byte;
	/// neither has an upper length limit, and the two values are not compared with each other here.
	/// </summary>
	public static bool Password( string _old , string _new , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Password not login execute!");
			return false;
		}
		int byte_length = _old == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_old);
		if( _old == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Password _old is null or empty!");
			return false;
		}
		byte_length = _new == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_new);
		if( _new == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Password _new is null or empty!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PASSWORD , _callback , _error );
		S_SEND_PASSWORD_DATA sendData = new S_SEND_PASSWORD_DATA();
		sendData.m_old_password	= _old;
		sendData.m_new_password	= _new;
		TQProtocolManager.Send( Proto.PROTO_PASSWORD , sendData );
		return true;
	}
	/// <summary>
	/// _param is not read; the reply is only logged before returning true.
	/// </summary>
	public static bool CB_PASSWORD_SUCCESS( Proto _proto , object _param )
	{
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Changes the security question. _type is bounded by MAX_QUESTION_TYPE, and the answer must be non-empty
	/// in code page 932 bytes.
	/// </summary>
	public static bool Question( QuestionType _type , string _answer , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Question not login execute!");
			return false;
		}
		// Checked before the answer, so an out-of-range type is reported even when the answer is
		// also empty.
		if( _type < 0 || QuestionType.MAX_QUESTION_TYPE <= _type )
		{
			UnityEngine.Debug.Log("NetUtil.Question _type invalid! _type:"+_type);
			return false;
		}
		int byte_length = _answer == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_answer);
		if( _answer == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Password _answer is null or empty!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_QUESTION , _callback , _error );
		S_SEND_QUESTION_DATA sendData = new S_SEND_QUESTION_DATA();
		sendData.m_question_type	= (byte)_type;
		sendData.m_answer			= _answer;
		TQProtocolManager.Send( Proto.PROTO_QUESTION , sendData );
		return true;
	}
	/// <summary>
	/// Nothing from this reply is stored; _param is not read.
	/// </summary>
	public static bool CB_QUESTION_SUCCESS( Proto _proto , object _param )
	{
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Replaces the mitama in one deck. Deck ids 0 through 5 are accepted and 6 or more is refused.
	/// _uid must be non-null, but its length and contents are passed to the server as given.
	/// </summary>
	public static bool DeckUpdate( byte _did , ushort[] _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.DeckUpdate not login execute!");
			return false;
		}
		if( _did < 0 || 6 <= _did )
		{
			UnityEngine.Debug.Log("NetUtil.DeckUpdate deck id invalid! [_did="+_did+"]");
			return false;
		}
		if( _uid == null )
		{
			UnityEngine.Debug.Log("NetUtil.DeckUpdate _uid is null!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_DECK_UPDATE , _callback , _error );
		S_SEND_DECK_UPDATE_DATA sendData = new S_SEND_DECK_UPDATE_DATA();
		sendData.m_deck_id			= _did;
		sendData.m_mitama_uid		= _uid;
		TQProtocolManager.Send( Proto.PROTO_DECK_UPDATE , sendData );
		return true;
	}
	/// <summary>
	/// The mitama store is updated before the deck store from the same reply.
	/// </summary>
	public static bool CB_DECK_UPDATE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_DECK_UPDATE_DATA data	= _param as S_RECV_DECK_UPDATE_DATA;
		//vmitama
		DataManager.GetVMitama().SetData( data );
		//vdeck
		DataManager.GetVDeck().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply goes only to the mitama store.
	/// </summary>
	public static void MitamaCommand( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MitamaCommand not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MITAMA_COMMAND , _callback , _error );
		S_SEND_MITAMA_COMMAND_DATA sendData = new S_SEND_MITAMA_COMMAND_DATA();
		TQProtocolManager.Send( Proto.PROTO_MITAMA_COMMAND , sendData );
		return;
	}
	public static bool CB_MITAMA_COMMAND_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MITAMA_COMMAND_DATA data	= _param as S_RECV_MITAMA_COMMAND_DATA;
		DataManager.GetVMitama().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sells between 1 and 10 mitama: _num 0 or 11 is refused. _num is sent as the count next to
	/// _uid, and only a null array is rejected, so the array's length is not compared with _num
	/// here.
	/// </summary>
	public static bool SaleMitama( ushort _num , ushort[] _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.SaleMitama not login execute!");
			return false;
		}
		if( _num <= 0 || 10 < _num )
		{
			UnityEngine.Debug.Log("NetUtil.SaleMitama _num invalid! [_num="+_num+"]");
			return false;
		}
		if( _uid == null )
		{
			UnityEngine.Debug.Log("NetUtil.SaleMitama _uid is null!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_SALE_MITAMA , _callback , _error );
		S_SEND_SALE_MITAMA_DATA sendData = new S_SEND_SALE_MITAMA_DATA();
		sendData.m_mitama_num			= _num;
		sendData.m_mitama_uid			= _uid;
		TQProtocolManager.Send( Proto.PROTO_SALE_MITAMA , sendData );
		return true;
	}
	/// <summary>
	/// Both the player store and the mitama store receive the sale reply.
	/// </summary>
	public static bool CB_SALE_MITAMA_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_SALE_MITAMA_DATA data	= _param as S_RECV_SALE_MITAMA_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMitama().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request. Its reply goes to VPlayer and to a separate VMitamaGet store, not to
	/// VMitama.
	/// </summary>
	public static void MitamaGet( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MitamaGet not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MITAMA_GET , _callback , _error );
		S_SEND_MITAMA_GET_DATA sendData = new S_SEND_MITAMA_GET_DATA();
		TQProtocolManager.Send( Proto.PROTO_MITAMA_GET , sendData );
		return;
	}
	public static bool CB_MITAMA_GET_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MITAMA_GET_DATA data	= _param as S_RECV_MITAMA_GET_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMitamaGet().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends a base unique id and an array of material ids. _base is forwarded unchecked, 0
	/// included; only a null _uid is refused. _flag becomes the tutorial-counter byte, 1 or 0.
	/// </summary>
	public static bool Collabo( ushort _base , ushort[] _uid , bool _flag , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Collabo not login execute!");
			return false;
		}
		if( _uid == null )
		{
			UnityEngine.Debug.Log("NetUtil.Collabo _uid is null!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_COLLABO , _callback , _error );
		S_SEND_COLLABO_DATA sendData = new S_SEND_COLLABO_DATA();
		sendData.m_base_uid			= _base;
		sendData.m_material_uid		= _uid;
		sendData.m_inc_tutorial_counter	= (byte)(_flag==true?1:0);
		TQProtocolManager.Send( Proto.PROTO_COLLABO , sendData );
		return true;
	}
	/// <summary>
	/// Player and mitama stores both receive the reply.
	/// </summary>
	public static bool CB_COLLABO_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_COLLABO_DATA data	= _param as S_RECV_COLLABO_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMitama().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Same shape as Collabo without the tutorial flag: _base is unchecked and only a null material
	/// array is refused.
	/// </summary>
	public static bool Evolution( ushort _base , ushort[] _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Evolution not login execute!");
			return false;
		}
		if( _uid == null )
		{
			UnityEngine.Debug.Log("NetUtil.Evolution _uid is null!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_EVOLUTION , _callback , _error );
		S_SEND_EVOLUTION_DATA sendData = new S_SEND_EVOLUTION_DATA();
		sendData.m_base_uid			= _base;
		sendData.m_material_uid		= _uid;
		TQProtocolManager.Send( Proto.PROTO_EVOLUTION , sendData );
		return true;
	}
	public static bool CB_EVOLUTION_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_EVOLUTION_DATA data	= _param as S_RECV_EVOLUTION_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMitama().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Unique id 0 is refused; any other ushort value is sent.
	/// </summary>
	public static bool MitamaRead( ushort _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MitamaRead not login execute!");
			return false;
		}
		if( _uid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.MitamaRead unique id invalid! [_uid="+_uid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MITAMA_READ , _callback , _error );
		S_SEND_MITAMA_READ_DATA sendData = new S_SEND_MITAMA_READ_DATA();
		sendData.m_mitama_uid			= _uid;
		TQProtocolManager.Send( Proto.PROTO_MITAMA_READ , sendData );
		return true;
	}
	/// <summary>
	/// Only the mitama store receives this reply.
	/// </summary>
	public static bool CB_MITAMA_READ_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MITAMA_READ_DATA data	= _param as S_RECV_MITAMA_READ_DATA;
		DataManager.GetVMitama().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Same session and id-0 checks as MitamaRead, sent under PROTO_MITAMA_FAVORITE.
	/// </summary>
	public static bool MitamaFavorite( ushort _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MitamaRead not login execute!");
			return false;
		}
		if( _uid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.MitamaRead unique id invalid! [_uid="+_uid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MITAMA_FAVORITE , _callback , _error );
		S_SEND_MITAMA_FAVORITE_DATA sendData = new S_SEND_MITAMA_FAVORITE_DATA();
		sendData.m_mitama_uid			= _uid;
		TQProtocolManager.Send( Proto.PROTO_MITAMA_FAVORITE , sendData );
		return true;
	}
	/// <summary>
	/// Only the mitama store receives this reply.
	/// </summary>
	public static bool CB_MITAMA_FAVORITE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MITAMA_FAVORITE_DATA data	= _param as S_RECV_MITAMA_FAVORITE_DATA;
		DataManager.GetVMitama().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// _cnt is accepted from 1 to 10, so the byte cast at m_times keeps its value exactly, e.g. 10
	/// is sent as 10.
	/// </summary>
	public static bool FreeLot( int _cnt , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FreeLot not login execute!");
			return false;
		}
		if( _cnt <= 0 || 10 < _cnt )
		{
			UnityEngine.Debug.Log("NetUtil.FreeLot free lot count invalid! [_cnt="+_cnt+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FREE_LOT , _callback , _error );
		S_SEND_FREE_LOT_DATA sendData = new S_SEND_FREE_LOT_DATA();
		sendData.m_times				= (byte)_cnt;
		// CommandUID is read from the player store at the moment of sending and is not cached by
		// this class; ChargeLot, UniteLot, EventLot, TicketLot, Continue, MitamaLimit and
		// FriendLimit read it the same way.
		sendData.m_command_uid			= DataManager.GetVPlayer().CommandUID;
		TQProtocolManager.Send( Proto.PROTO_FREE_LOT , sendData );
		return true;
	}
	/// <summary>
	/// One reply feeds three stores in the order player, mitama, lot.
	/// </summary>
	public static bool CB_FREE_LOT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FREE_LOT_DATA data	= _param as S_RECV_FREE_LOT_DATA;
		//vplayer
		DataManager.GetVPlayer().SetData( data );
		//vmitama
		DataManager.GetVMitama().SetData( data );
		//vlot
		DataManager.GetVLot().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// _cmd must lie in [0, MAX_LOT_COMMAND). _flag rides along as the tutorial-counter increment.
	/// </summary>
	public static bool ChargeLot( LotCommand _cmd , bool _flag , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.ChargeLot not login execute!");
			return false;
		}
		// The enum is compared against 0 and MAX_LOT_COMMAND, so its byte cast below only sees
		// values inside that range.
		if( _cmd < 0 || LotCommand.MAX_LOT_COMMAND <= _cmd )
		{
			UnityEngine.Debug.Log("NetUtil.ChargeLot lot command invalid! [_cmd="+_cmd+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_CHARGE_LOT , _callback , _error );
		S_SEND_CHARGE_LOT_DATA sendData = new S_SEND_CHARGE_LOT_DATA();
		sendData.m_command				= (byte)_cmd;
		sendData.m_inc_tutorial_counter	= (byte)(_flag==true?1:0);
		sendData.m_command_uid			= DataManager.GetVPlayer().CommandUID;
		TQProtocolManager.Send( Proto.PROTO_CHARGE_LOT , sendData );
		return true;
	}
	/// <summary>
	/// Same three-store update as CB_FREE_LOT_SUCCESS, each store taking the reply as
	/// S_RECV_CHARGE_LOT_DATA.
	/// </summary>
	public static bool CB_CHARGE_LOT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_CHARGE_LOT_DATA data	= _param as S_RECV_CHARGE_LOT_DATA;
		//vplayer
		DataManager.GetVPlayer().SetData( data );
		//vmitama
		DataManager.GetVMitama().SetData( data );
		//vlot
		DataManager.GetVLot().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Same command range check as ChargeLot, without the tutorial flag; the current CommandUID is
	/// attached as well.
	/// </summary>
	public static bool UniteLot( LotCommand _cmd , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.UniteLot not login execute!");
			return false;
		}
		if( _cmd < 0 || LotCommand.MAX_LOT_COMMAND <= _cmd )
		{
			UnityEngine.Debug.Log("NetUtil.UniteLot lot command invalid! [_cmd="+_cmd+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_UNITE_LOT , _callback , _error );
		S_SEND_UNITE_LOT_DATA sendData = new S_SEND_UNITE_LOT_DATA();
		sendData.m_command			= (byte)_cmd;
		sendData.m_command_uid		= DataManager.GetVPlayer().CommandUID;
		TQProtocolManager.Send( Proto.PROTO_UNITE_LOT , sendData );
		return true;
	}
	/// <summary>
	/// The mitama store receives the reply cast to S_RECV_CHARGE_LOT_DATA, which selects that
	/// SetData overload; the player and lot stores receive it as S_RECV_UNITE_LOT_DATA.
	/// </summary>
	public static bool CB_UNITE_LOT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_UNITE_LOT_DATA data	= _param as S_RECV_UNITE_LOT_DATA;
		//vplayer
		DataManager.GetVPlayer().SetData( data );
		//vmitama
		DataManager.GetVMitama().SetData( (S_RECV_CHARGE_LOT_DATA)data );
		//vlot
		DataManager.GetVLot().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Same checks and fields as UniteLot, sent under PROTO_EVENT_LOT.
	/// </summary>
	public static bool EventLot( LotCommand _cmd , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.EventLot not login execute!");
			return false;
		}
		if( _cmd < 0 || LotCommand.MAX_LOT_COMMAND <= _cmd )
		{
			UnityEngine.Debug.Log("NetUtil.EventLot lot command invalid! [_cmd="+_cmd+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_EVENT_LOT , _callback , _error );
		S_SEND_EVENT_LOT_DATA sendData = new S_SEND_EVENT_LOT_DATA();
		sendData.m_command			= (byte)_cmd;
		sendData.m_command_uid		= DataManager.GetVPlayer().CommandUID;
		TQProtocolManager.Send( Proto.PROTO_EVENT_LOT , sendData );
		return true;
	}
	/// <summary>
	/// As in CB_UNITE_LOT_SUCCESS, only the mitama store receives the reply cast to
	/// S_RECV_CHARGE_LOT_DATA.
	/// </summary>
	public static bool CB_EVENT_LOT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_EVENT_LOT_DATA data	= _param as S_RECV_EVENT_LOT_DATA;
		//vplayer
		DataManager.GetVPlayer().SetData( data );
		//vmitama
		DataManager.GetVMitama().SetData( (S_RECV_CHARGE_LOT_DATA)data );
		//vlot
		DataManager.GetVLot().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request. Its handler is the only code in this class that passes data to
	/// VCharge, the store from which Charge later reads AdditionType.
	/// </summary>
	public static void ChargePrepare( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.ChargePrepare not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_CHARGE_PREPARE , _callback , _error );
		S_SEND_CHARGE_PREPARE_DATA sendData = new S_SEND_CHARGE_PREPARE_DATA();
		TQProtocolManager.Send( Proto.PROTO_CHARGE_PREPARE , sendData );
		return;
	}
	/// <summary>
	/// Player store first, then the charge store.
	/// </summary>
	public static bool CB_CHARGE_PREPARE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_CHARGE_PREPARE_DATA data	= _param as S_RECV_CHARGE_PREPARE_DATA;
		//vplayer
		DataManager.GetVPlayer().SetData( data );
		//vcharge
		DataManager.GetVCharge().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Charge id 0 is refused. Unlike the other senders, the OS kind is bounded below by 0 rather
	/// than OSK_START.
	/// </summary>
	public static bool Charge( byte _cid , OSKind _kind , string _receipt , string _sig , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Charge not login execute!");
			return false;
		}
		// Charge id 0 is refused; any id from 1 to 255 passes.
		if( _cid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Charge charge id invalid! [_cid="+_cid+"]");
			return false;
		}
		if( _kind < 0 || OSKind.MAX_OS_KIND <= _kind )
		{
			UnityEngine.Debug.Log("NetUtil.Charge os kind invalid! [_kind="+_kind+"]");
			return false;
		}
		// Only the empty string is refused; a null _receipt is not equal to string.Empty and
		// passes this check.
		if( _receipt == string.Empty )
		{
			UnityEngine.Debug.Log("NetUtil.Charge _receipt is empty!");
			return false;
		}
		// The signature is required only for OSK_ANDROID; for other kinds _sig is sent as given,
		// empty or null.
		if( _kind == OSKind.OSK_ANDROID && _sig == string.Empty )
		{
			UnityEngine.Debug.Log("NetUtil.Charge _sig is empty!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_CHARGE , _callback , _error );
		S_SEND_CHARGE_DATA sendData = new S_SEND_CHARGE_DATA();
		sendData.m_charge_id	= _cid;
		sendData.m_os_kind		= (byte)_kind;
		sendData.m_receipt		= _receipt;
		sendData.m_signature	= _sig;
		// AdditionType is cast to a byte from the VCharge store, which CB_CHARGE_PREPARE_SUCCESS
		// fills with its reply.
		sendData.m_addition_type = (byte)DataManager.GetVCharge().AdditionType;
		TQProtocolManager.Send( Proto.PROTO_CHARGE , sendData );
		return true;
	}
	/// <summary>
	/// Only the player store receives the charge reply.
	/// </summary>
	public static bool CB_CHARGE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_CHARGE_DATA data	= _param as S_RECV_CHARGE_DATA;
		//vplayer
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply updates both the player store and the friend store.
	/// </summary>
	public static void FriendGain( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendGain not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_GAIN , _callback , _error );
		S_SEND_FRIEND_GAIN_DATA sendData = new S_SEND_FRIEND_GAIN_DATA();
		TQProtocolManager.Send( Proto.PROTO_FRIEND_GAIN , sendData );
		return;
	}
	public static bool CB_FRIEND_GAIN_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_GAIN_DATA data	= _param as S_RECV_FRIEND_GAIN_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Player id 0 is refused. The reply to this request is handled by CB_FRIEND_SUCCESS.
	/// </summary>
	public static bool FriendRemove( uint _pid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendRemove not login execute!");
			return false;
		}
		if( _pid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.FriendRemove player id invalid! [_pid="+_pid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_REMOVE , _callback , _error );
		S_SEND_FRIEND_REMOVE_DATA sendData = new S_SEND_FRIEND_REMOVE_DATA();
		sendData.m_player_id		= _pid;
		TQProtocolManager.Send( Proto.PROTO_FRIEND_REMOVE , sendData );
		return true;
	}
	/// <summary>
	/// Reply handler for PROTO_FRIEND_REMOVE, casting to S_RECV_FRIEND_REMOVE_DATA; player and
	/// friend stores both take it.
	/// </summary>
	public static bool CB_FRIEND_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_REMOVE_DATA data	= _param as S_RECV_FRIEND_REMOVE_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; player and friend stores take the reply.
	/// </summary>
	public static void FriendApproval( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendApproval not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_APPROVAL , _callback , _error );
		S_SEND_FRIEND_APPROVAL_DATA sendData = new S_SEND_FRIEND_APPROVAL_DATA();
		TQProtocolManager.Send( Proto.PROTO_FRIEND_APPROVAL , sendData );
		return;
	}
	public static bool CB_FRIEND_APPROVAL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_APPROVAL_DATA data	= _param as S_RECV_FRIEND_APPROVAL_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Player id 0 is refused; any other id is sent for lookup.
	/// </summary>
	public static bool FriendSearch( uint _pid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendSearch not login execute!");
			return false;
		}
		if( _pid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.FriendSearch player id invalid! [_pid="+_pid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_SEARCH , _callback , _error );
		S_SEND_FRIEND_SEARCH_DATA sendData = new S_SEND_FRIEND_SEARCH_DATA();
		sendData.m_player_id		= _pid;
		TQProtocolManager.Send( Proto.PROTO_FRIEND_SEARCH , sendData );
		return true;
	}
	/// <summary>
	/// Only the friend store is updated; the player store is not touched.
	/// </summary>
	public static bool CB_FRIEND_SEARCH_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_SEARCH_DATA data	= _param as S_RECV_FRIEND_SEARCH_DATA;
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Player id 0 is refused.
	/// </summary>
	public static bool FriendRequest( uint _pid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendRequest not login execute!");
			return false;
		}
		if( _pid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.FriendRequest player id invalid! [_pid="+_pid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_REQUEST , _callback , _error );
		S_SEND_FRIEND_REQUEST_DATA sendData = new S_SEND_FRIEND_REQUEST_DATA();
		sendData.m_player_id		= _pid;
		TQProtocolManager.Send( Proto.PROTO_FRIEND_REQUEST , sendData );
		return true;
	}
	/// <summary>
	/// _param is not read; nothing from the reply is stored.
	/// </summary>
	public static bool CB_FRIEND_REQUEST_SUCCESS( Proto _proto , object _param )
	{
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Player id 0 is refused; the reply updates both player and friend stores.
	/// </summary>
	public static bool FriendPermit( uint _pid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendPermit not login execute!");
			return false;
		}
		if( _pid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.FriendPermit player id invalid! [_pid="+_pid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_PERMIT , _callback , _error );
		S_SEND_FRIEND_PERMIT_DATA sendData = new S_SEND_FRIEND_PERMIT_DATA();
		sendData.m_player_id		= _pid;
		TQProtocolManager.Send( Proto.PROTO_FRIEND_PERMIT , sendData );
		return true;
	}
	public static bool CB_FRIEND_PERMIT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_PERMIT_DATA data	= _param as S_RECV_FRIEND_PERMIT_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Same checks as FriendPermit, sent under PROTO_FRIEND_REFUSE.
	/// </summary>
	public static bool FriendRefuse( uint _pid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendRefuse not login execute!");
			return false;
		}
		if( _pid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.FriendRefuse player id invalid! [_pid="+_pid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_REFUSE , _callback , _error );
		S_SEND_FRIEND_REFUSE_DATA sendData = new S_SEND_FRIEND_REFUSE_DATA();
		sendData.m_player_id		= _pid;
		TQProtocolManager.Send( Proto.PROTO_FRIEND_REFUSE , sendData );
		return true;
	}
	public static bool CB_FRIEND_REFUSE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_REFUSE_DATA data	= _param as S_RECV_FRIEND_REFUSE_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Player id 0 is refused; the request is sent under Proto.PROTO_PRIEND_READ.
	/// </summary>
	public static bool FriendRead( uint _pid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendRead not login execute!");
			return false;
		}
		if( _pid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.FriendRead player id invalid! [_pid="+_pid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PRIEND_READ , _callback , _error );
		S_SEND_FRIEND_READ_DATA sendData = new S_SEND_FRIEND_READ_DATA();
		sendData.m_player_id		= _pid;
		TQProtocolManager.Send( Proto.PROTO_PRIEND_READ , sendData );
		return true;
	}
	/// <summary>
	/// Only the friend store receives this reply.
	/// </summary>
	public static bool CB_FRIEND_READ_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_READ_DATA data	= _param as S_RECV_FRIEND_READ_DATA;
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Player id 0 is refused; only the friend store receives the reply.
	/// </summary>
	public static bool FriendFavorite( uint _pid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendFavorite not login execute!");
			return false;
		}
		if( _pid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.FriendFavorite player id invalid! [_pid="+_pid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_FAVORITE , _callback , _error );
		S_SEND_FRIEND_FAVORITE_DATA sendData = new S_SEND_FRIEND_FAVORITE_DATA();
		sendData.m_player_id		= _pid;
		TQProtocolManager.Send( Proto.PROTO_FRIEND_FAVORITE , sendData );
		return true;
	}
	public static bool CB_FRIEND_FAVORITE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_FAVORITE_DATA data	= _param as S_RECV_FRIEND_FAVORITE_DATA;
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// _top and _lnum are forwarded without any checks, 0 included; being void, a refusal shows
	/// only in the log.
	/// </summary>
	public static void PresentsGain( ushort _top , ushort _lnum , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsGain not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PRESENTS_GAIN , _callback , _error );
		S_SEND_PRESENTS_GAIN_DATA sendData = new S_SEND_PRESENTS_GAIN_DATA();
		sendData.m_top_id				= _top;
		sendData.m_presents_list_num	= _lnum;
		TQProtocolManager.Send( Proto.PROTO_PRESENTS_GAIN , sendData );
		return;
	}
	/// <summary>
	/// Player store first, then the presents store.
	/// </summary>
	public static bool CB_PRESENTS_GAIN_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_PRESENTS_GAIN_DATA data	= _param as S_RECV_PRESENTS_GAIN_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVPresents().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Unique id 0 is refused; _top and _lnum are forwarded unchecked.
	/// </summary>
	public static bool PresentsReceive( ushort _top , ushort _lnum , ushort _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsReceive not login execute!");
			return false;
		}
		if( _uid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsReceive unique id invalid! [_uid="+_uid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PRESENTS_RECEIVE , _callback , _error );
		S_SEND_PRESENTS_RECEIVE_DATA sendData = new S_SEND_PRESENTS_RECEIVE_DATA();
		sendData.m_top_id				= _top;
		sendData.m_presents_list_num	= _lnum;
		sendData.m_unique_id			= _uid;
		TQProtocolManager.Send( Proto.PROTO_PRESENTS_RECEIVE , sendData );
		return true;
	}
	/// <summary>
	/// One reply feeds the player, mitama and presents stores.
	/// </summary>
	public static bool CB_PRESENTS_RECEIVE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_PRESENTS_RECEIVE_DATA data	= _param as S_RECV_PRESENTS_RECEIVE_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMitama().SetData( data );
		DataManager.GetVPresents().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// _num must be nonzero and _uid non-null; the array's length is not compared with _num here.
	/// </summary>
	public static bool PresentsReceiveParts( ushort _top , ushort _lnum , ushort _num , ushort[] _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsReceiveParts not login execute!");
			return false;
		}
		if( _num == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsReceiveParts _num invalid! [_num="+_num+"]");
			return false;
		}
		if( _uid == null )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsReceiveParts _uid is null!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PRESENTS_RECEIVE_PARTS , _callback , _error );
		S_SEND_PRESENTS_RECEIVE_PARTS_DATA sendData = new S_SEND_PRESENTS_RECEIVE_PARTS_DATA();
		sendData.m_top_id				= _top;
		sendData.m_presents_list_num	= _lnum;
		sendData.m_presents_num			= _num;
		sendData.m_unique_id			= _uid;
		TQProtocolManager.Send( Proto.PROTO_PRESENTS_RECEIVE_PARTS , sendData );
		return true;
	}
	/// <summary>
	/// Unlike the single and receive-all handlers, this one does not pass the reply to VMitama.
	/// </summary>
	public static bool CB_PRESENTS_RECEIVE_PARTS_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_PRESENTS_RECEIVE_PARTS_DATA data	= _param as S_RECV_PRESENTS_RECEIVE_PARTS_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVPresents().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Same checks and fields as PresentsReceiveParts, sent under PROTO_PRESENTS_RECEIVE_ALL.
	/// </summary>
	public static bool PresentsReceiveAll( ushort _top , ushort _lnum , ushort _num , ushort[] _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsReceiveAll not login execute!");
			return false;
		}
		if( _num == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsReceiveAll _num invalid! [_num="+_num+"]");
			return false;
		}
		if( _uid == null )
		{
			UnityEngine.Debug.Log("NetUtil.PresentsReceiveAll _uid is null!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PRESENTS_RECEIVE_ALL , _callback , _error );
		S_SEND_PRESENTS_RECEIVE_ALL_DATA sendData = new S_SEND_PRESENTS_RECEIVE_ALL_DATA();
		sendData.m_top_id				= _top;
		sendData.m_presents_list_num	= _lnum;
		sendData.m_presents_num			= _num;
		sendData.m_unique_id			= _uid;
		TQProtocolManager.Send( Proto.PROTO_PRESENTS_RECEIVE_ALL , sendData );
		return true;
	}
	/// <summary>
	/// Player, mitama and presents stores all receive this reply.
	/// </summary>
	public static bool CB_PRESENTS_RECEIVE_ALL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_PRESENTS_RECEIVE_ALL_DATA data	= _param as S_RECV_PRESENTS_RECEIVE_ALL_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMitama().SetData( data );
		DataManager.GetVPresents().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// On refusal the current SID is written into the log line, which is the only trace of the
	/// skipped request.
	/// </summary>
	public static void MessageGain( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MessageGain not login execute! : "+TQNetManager.SID);
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MESSAGE_GAIN , _callback , _error );
		S_SEND_MESSAGE_GAIN_DATA sendData = new S_SEND_MESSAGE_GAIN_DATA();
		TQProtocolManager.Send( Proto.PROTO_MESSAGE_GAIN , sendData );
		return;
	}
	/// <summary>
	/// Player and message stores both receive the reply.
	/// </summary>
	public static bool CB_MESSAGE_GAIN_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MESSAGE_GAIN_DATA data	= _param as S_RECV_MESSAGE_GAIN_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMessage().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Unique id 0 is refused.
	/// </summary>
	public static bool MessageRemove( ushort _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MessageRemove not login execute!");
			return false;
		}
		if( _uid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.MessageRemove unique id invalid! [_uid="+_uid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MESSAGE_REMOVE , _callback , _error );
		S_SEND_MESSAGE_REMOVE_DATA sendData = new S_SEND_MESSAGE_REMOVE_DATA();
		sendData.m_unique_id		= _uid;
		TQProtocolManager.Send( Proto.PROTO_MESSAGE_REMOVE , sendData );
		return true;
	}
	/// <summary>
	/// Player and message stores both receive the reply.
	/// </summary>
	public static bool CB_MESSAGE_REMOVE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MESSAGE_REMOVE_DATA data	= _param as S_RECV_MESSAGE_REMOVE_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMessage().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the refusal log includes the current SID.
	/// </summary>
	public static void MessageRemoveAll( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MessageRemoveAll not login execute! : "+TQNetManager.SID);
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MESSAGE_REMOVE_ALL , _callback , _error );
		S_SEND_MESSAGE_REMOVE_ALL_DATA sendData = new S_SEND_MESSAGE_REMOVE_ALL_DATA();
		TQProtocolManager.Send( Proto.PROTO_MESSAGE_REMOVE_ALL , sendData );
		return;
	}
	public static bool CB_MESSAGE_REMOVE_ALL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MESSAGE_REMOVE_ALL_DATA data	= _param as S_RECV_MESSAGE_REMOVE_ALL_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMessage().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Unique id 0 is refused; the reply updates only the message store.
	/// </summary>
	public static bool MessageProtect( ushort _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MessageProtect not login execute!");
			return false;
		}
		if( _uid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.MessageProtect unique id invalid! [_uid="+_uid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MESSAGE_PROTECT , _callback , _error );
		S_SEND_MESSAGE_PROTECT_DATA sendData = new S_SEND_MESSAGE_PROTECT_DATA();
		sendData.m_unique_id		= _uid;
		TQProtocolManager.Send( Proto.PROTO_MESSAGE_PROTECT , sendData );
		return true;
	}
	public static bool CB_MESSAGE_PROTECT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MESSAGE_PROTECT_DATA data	= _param as S_RECV_MESSAGE_PROTECT_DATA;
		DataManager.GetVMessage().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Unique id 0 is refused; the reply updates only the message store.
	/// </summary>
	public static bool MessageRead( ushort _uid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MessageRead not login execute!");
			return false;
		}
		if( _uid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.MessageRead unique id invalid! [_uid="+_uid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MESSAGE_READ , _callback , _error );
		S_SEND_MESSAGE_READ_DATA sendData = new S_SEND_MESSAGE_READ_DATA();
		sendData.m_unique_id		= _uid;
		TQProtocolManager.Send( Proto.PROTO_MESSAGE_READ , sendData );
		return true;
	}
	public static bool CB_MESSAGE_READ_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MESSAGE_READ_DATA data	= _param as S_RECV_MESSAGE_READ_DATA;
		DataManager.GetVMessage().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends a text message to player _pid. No session check is made in this method; id 0 and a
	/// null message are refused, then the text must take 1 to 512 code page 932 bytes.
	/// </summary>
	public static bool MessageSend( uint _pid , string _message , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( _pid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.MessageSend player id invalid! [_pid="+_pid+"]");
			return false;
		}
		if( _message == null )
		{
			UnityEngine.Debug.Log("NetUtil.MessageSend _message is null!");
			return false;
		}
		// Worked: 256 double-byte characters are 512 bytes and pass, 257 are 514 bytes and fail;
		// 512 single-byte characters also pass, and an empty string is 0 bytes and fails.
		int byte_length = Encoding.GetEncoding (932).GetByteCount (_message);
		if( byte_length <= 0 || 512 < byte_length )
		{
			UnityEngine.Debug.Log("NetUtil.MessageSend message length over! [length="+byte_length+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MESSAGE_SEND , _callback , _error );
		S_SEND_MESSAGE_SEND_DATA sendData = new S_SEND_MESSAGE_SEND_DATA();
		sendData.m_player_id		= _pid;
		sendData.m_message			= _message;
		TQProtocolManager.Send( Proto.PROTO_MESSAGE_SEND , sendData );
		return true;
	}
	/// <summary>
	/// _param is not read; nothing from the reply is stored.
	/// </summary>
	public static bool CB_MESSAGE_SEND_SUCCESS( Proto _proto , object _param )
	{
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply goes to VPlayer and VTerritory.
	/// </summary>
	public static void JobCommand( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.JobCommand not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_JOB_COMMAND , _callback , _error );
		S_SEND_JOB_COMMAND_DATA sendData = new S_SEND_JOB_COMMAND_DATA();
		TQProtocolManager.Send( Proto.PROTO_JOB_COMMAND , sendData );
		return;
	}
	public static bool CB_JOB_COMMAND_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_JOB_COMMAND_DATA data	= _param as S_RECV_JOB_COMMAND_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVTerritory().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request whose reply feeds four stores.
	/// </summary>
	public static void SpecialCommand( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.SpecialCommand not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_SPECIAL_COMMAND , _callback , _error );
		S_SEND_SPECIAL_COMMAND_DATA sendData = new S_SEND_SPECIAL_COMMAND_DATA();
		TQProtocolManager.Send( Proto.PROTO_SPECIAL_COMMAND , sendData );
		return;
	}
	/// <summary>
	/// One reply fills the player, special area, event area and branch area stores in that order.
	/// </summary>
	public static bool CB_SPECIAL_COMMAND_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_SPECIAL_COMMAND_DATA data	= _param as S_RECV_SPECIAL_COMMAND_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVSpecialArea().SetData( data );
		//EventArea
		DataManager.GetVEventArea().SetData( data );
		//BranchArea
		DataManager.GetVBranchArea().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Territory id 0 is refused; the reply goes to the player and area stores.
	/// </summary>
	public static bool Territory( ushort _tid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Territory not login execute!");
			return false;
		}
		if( _tid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Territory territory id invalid! [_tid="+_tid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_TERRITORY , _callback , _error );
		S_SEND_TERRITORY_DATA sendData = new S_SEND_TERRITORY_DATA();
		sendData.m_territory_id		= _tid;
		TQProtocolManager.Send( Proto.PROTO_TERRITORY , sendData );
		return true;
	}
	public static bool CB_TERRITORY_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_TERRITORY_DATA data	= _param as S_RECV_TERRITORY_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVArea().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Area id 0 is refused. The reply goes to VJob, not to an area store.
	/// </summary>
	public static bool Area( ushort _aid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Area not login execute!");
			return false;
		}
		if( _aid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Area area id invalid! [_aid="+_aid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_AREA , _callback , _error );
		S_SEND_AREA_DATA sendData = new S_SEND_AREA_DATA();
		sendData.m_area_id		= _aid;
		TQProtocolManager.Send( Proto.PROTO_AREA , sendData );
		return true;
	}
	public static bool CB_AREA_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_AREA_DATA data	= _param as S_RECV_AREA_DATA;
		DataManager.GetVJob().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Job id 0 is refused; _rec_f is sent as m_recovery_f, 1 or 0.
	/// </summary>
	public static bool Job( ushort _jid , bool _rec_f , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Job not login execute!");
			return false;
		}
		if( _jid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Job job id invalid! [_jid="+_jid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_JOB , _callback , _error );
		S_SEND_JOB_DATA sendData = new S_SEND_JOB_DATA();
		sendData.m_job_id		= _jid;
		sendData.m_recovery_f	= (byte)(_rec_f==true?1:0);
		TQProtocolManager.Send( Proto.PROTO_JOB , sendData );
		return true;
	}
	/// <summary>
	/// Job replies refresh the friend store as well as the player store.
	/// </summary>
	public static bool CB_JOB_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_JOB_DATA data	= _param as S_RECV_JOB_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// SpecialArea/SpecialJob, EventArea/EventJob and BranchArea/BranchJob follow the Area/Job
	/// pattern: each area request fills its matching job store, and each job request refreshes the
	/// player and friend stores.
	/// </summary>
	public static bool SpecialArea( ushort _said , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.SpecialArea not login execute!");
			return false;
		}
		if( _said == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.SpecialArea special area id invalid! [_said="+_said+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_SPECIAL_AREA , _callback , _error );
		S_SEND_SPECIAL_AREA_DATA sendData = new S_SEND_SPECIAL_AREA_DATA();
		sendData.m_special_area_id		= _said;
		TQProtocolManager.Send( Proto.PROTO_SPECIAL_AREA , sendData );
		return true;
	}
	/// <summary>
	/// Only the special job store receives this reply.
	/// </summary>
	public static bool CB_SPECIAL_AREA_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_SPECIAL_AREA_DATA data	= _param as S_RECV_SPECIAL_AREA_DATA;
		DataManager.GetVSpecialJob().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Special job id 0 is refused; _rec_f is sent as 1 or 0.
	/// </summary>
	public static bool SpecialJob( ushort _sjid , bool _rec_f , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.SpecialJob not login execute!");
			return false;
		}
		if( _sjid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.SpecialJob special job id invalid! [_sjid="+_sjid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_SPECIAL_JOB , _callback , _error );
		S_SEND_SPECIAL_JOB_DATA sendData = new S_SEND_SPECIAL_JOB_DATA();
		sendData.m_special_job_id	= _sjid;
		sendData.m_recovery_f		= (byte)(_rec_f==true?1:0);
		TQProtocolManager.Send( Proto.PROTO_SPECIAL_JOB , sendData );
		return true;
	}
	public static bool CB_SPECIAL_JOB_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_SPECIAL_JOB_DATA data	= _param as S_RECV_SPECIAL_JOB_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Event area id 0 is refused.
	/// </summary>
	public static bool EventArea( ushort _eaid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.EventArea not login execute!");
			return false;
		}
		if( _eaid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.EventArea event area id invalid! [_eaid="+_eaid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_EVENT_AREA , _callback , _error );
		S_SEND_EVENT_AREA_DATA sendData = new S_SEND_EVENT_AREA_DATA();
		sendData.m_event_area_id		= _eaid;
		TQProtocolManager.Send( Proto.PROTO_EVENT_AREA , sendData );
		return true;
	}
	/// <summary>
	/// Only the event job store receives this reply.
	/// </summary>
	public static bool CB_EVENT_AREA_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_EVENT_AREA_DATA data	= _param as S_RECV_EVENT_AREA_DATA;
		DataManager.GetVEventJob().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Event job id 0 is refused; _rec_f is sent as 1 or 0.
	/// </summary>
	public static bool EventJob( ushort _ejid , bool _rec_f , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.EventJob not login execute!");
			return false;
		}
		if( _ejid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.EventJob event job id invalid! [_ejid="+_ejid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_EVENT_JOB , _callback , _error );
		S_SEND_EVENT_JOB_DATA sendData = new S_SEND_EVENT_JOB_DATA();
		sendData.m_event_job_id	= _ejid;
		sendData.m_recovery_f		= (byte)(_rec_f==true?1:0);
		TQProtocolManager.Send( Proto.PROTO_EVENT_JOB , sendData );
		return true;
	}
	public static bool CB_EVENT_JOB_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_EVENT_JOB_DATA data	= _param as S_RECV_EVENT_JOB_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; only the player store receives the reply.
	/// </summary>
	public static void Tutorial( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Tutorial not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_TUTORIAL , _callback , _error );
		S_SEND_TUTORIAL_DATA sendData = new S_SEND_TUTORIAL_DATA();
		TQProtocolManager.Send( Proto.PROTO_TUTORIAL , sendData );
		return;
	}
	public static bool CB_TUTORIAL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_TUTORIAL_DATA data	= _param as S_RECV_TUTORIAL_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// The job type must lie in [0, MAX_JOB_TYPE) and the job id must be nonzero; _status is
	/// forwarded unchecked.
	/// </summary>
	public static bool Event( JobType _type , ushort _jid , byte _status , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Event not login execute!");
			return false;
		}
		if( _type < 0 || JobType.MAX_JOB_TYPE <= _type )
		{
			UnityEngine.Debug.Log("NetUtil.Event job type invalid! [_type="+_type+"]");
			return false;
		}
		if( _jid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Event job id invalid! [_jid="+_jid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_EVENT , _callback , _error );
		S_SEND_EVENT_DATA sendData	= new S_SEND_EVENT_DATA();
		sendData.m_job_type			= (byte)_type;
		sendData.m_job_id			= _jid;
		sendData.m_event_status		= _status;
		TQProtocolManager.Send( Proto.PROTO_EVENT , sendData );
		return true;
	}
	/// <summary>
	/// One reply updates both VJob and VEventJob.
	/// </summary>
	public static bool CB_EVENT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_EVENT_DATA data	= _param as S_RECV_EVENT_DATA;
		DataManager.GetVJob().SetData( data );
		DataManager.GetVEventJob().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Starts a battle on job _jid of type _type with deck _did, optionally with a helper player.
	/// _jid and _did are not checked here. When _pid is nonzero the helper's mitama stats are
	/// copied from that player's entry in VFriend, so the player must already be in the friend
	/// store; otherwise the call returns false.
	/// </summary>
	public static bool StartBattle( JobType _type , ushort _jid , byte _did , uint _pid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.StartBattle not login execute!");
			return false;
		}
		if( _type < 0 || JobType.MAX_JOB_TYPE <= _type )
		{
			UnityEngine.Debug.Log("NetUtil.StartBattle job type invalid! [_type="+_type+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_START_BATTLE , _callback , _error );
		S_SEND_START_BATTLE_DATA sendData	= new S_SEND_START_BATTLE_DATA();
		sendData.m_job_type					= (byte)_type;
		sendData.m_job_id					= _jid;
		sendData.m_deck_id					= _did;
		sendData.m_help_player_id			= _pid;
		// A helper id of 0 means no helper, and every help field is sent as 0 in the else branch.
		if( _pid != 0 )
		{
			VFriend vFriend = DataManager.GetVFriend().FindByPlayerID( _pid );
			if( vFriend == null )
			{
				UnityEngine.Debug.Log("NetUtil.StartBattle _pid invalid! [_pid="+_pid+"]");
				return false;
			}
			sendData.m_help_mitama_id			= vFriend.GetFriendMitamaID();
			sendData.m_help_level				= vFriend.GetFriendMitamaLevel();
			sendData.m_help_awake_count			= vFriend.GetFriendAwakeCount();
			sendData.m_help_stamina				= vFriend.GetFriendStaminaBase();
			sendData.m_help_attack				= vFriend.GetFriendAttackBase();
			sendData.m_help_stamina_plus		= vFriend.GetFriendStaminaPlus();
			sendData.m_help_attack_plus			= vFriend.GetFriendAttackPlus();
			sendData.m_help_cost_minus			= vFriend.GetFriendCostMinus();
			// Both helper flags are sent as 1 or 0.
			sendData.m_help_friend_f			= (byte)(vFriend.GetFriendF()==true?1:0);
			sendData.m_already_f				= (byte)(vFriend.GetAlreadyF()==true?1:0);
		}
		else
		{
			sendData.m_help_mitama_id			= 0;
			sendData.m_help_level				= 0;
			sendData.m_help_awake_count			= 0;
			sendData.m_help_stamina				= 0;
			sendData.m_help_attack				= 0;
			sendData.m_help_stamina_plus		= 0;
			sendData.m_help_attack_plus			= 0;
			sendData.m_help_cost_minus			= 0;
			sendData.m_help_friend_f			= 0;
			sendData.m_already_f				= 0;
		}
		TQProtocolManager.Send( Proto.PROTO_START_BATTLE , sendData );
		return true;
	}
	/// <summary>
	/// Only the battle store receives this reply.
	/// </summary>
	public static bool CB_START_BATTLE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_START_BATTLE_DATA data	= _param as S_RECV_START_BATTLE_DATA;
		DataManager.GetVBattle().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Reports quiz results during a battle. The counts, not the arrays' lengths, decide how many
	/// entries are copied. Worked: _num_4sel 3, _num_2sel 0 with _2sel null passes, and sends three
	/// 4-choice entries and empty 2-choice arrays.
	/// </summary>
	public static bool MiddleBattle( uint _num_4sel , S_QUIZ_DATA[] _4sel , uint _num_2sel , S_QUIZ_DATA[] _2sel , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MiddleBattle not login execute!");
			return false;
		}
		// Both counts are uint; only the case where their sum is 0 is refused.
		if( (_num_4sel+_num_2sel) == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.MiddleBattle num invalid! [_num_4sel:"+_num_4sel+", _num_2sel:"+_num_2sel+"]");
			return false;
		}
		// Only both arrays null is refused. One null array is fine when its count is 0, but a null
		// array with a nonzero count makes its copy loop throw NullReferenceException.
		if( _4sel == null && _2sel == null )
		{
			UnityEngine.Debug.Log("NetUtil.MiddleBattle _4sel and _2sel is null!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MIDDLE_BATTLE , _callback , _error );
		S_SEND_MIDDLE_BATTLE_DATA sendData	= new S_SEND_MIDDLE_BATTLE_DATA();
		sendData.m_4sel_quiz_num			= _num_4sel;
		// The arrays are sized from the count, so the source array needs at least that many
		// elements or the loop throws IndexOutOfRangeException.
		sendData.m_4sel_category			= new byte[_num_4sel];
		sendData.m_4sel_quiz_id				= new uint[_num_4sel];
		sendData.m_4sel_correct_f			= new bool[_num_4sel];
		for( int i = 0 ; i < _num_4sel ; ++i )
		{
			sendData.m_4sel_category[i]		= _4sel[i].m_category;
			sendData.m_4sel_quiz_id[i]		= _4sel[i].m_quiz_id;
			sendData.m_4sel_correct_f[i]	= _4sel[i].m_correct_f;
		}
		sendData.m_2sel_quiz_num			= _num_2sel;
		sendData.m_2sel_category			= new byte[_num_2sel];
		sendData.m_2sel_quiz_id				= new uint[_num_2sel];
		sendData.m_2sel_correct_f			= new bool[_num_2sel];
		for( int i = 0 ; i < _num_2sel ; ++i )
		{
			sendData.m_2sel_category[i]		= _2sel[i].m_category;
			sendData.m_2sel_quiz_id[i]		= _2sel[i].m_quiz_id;
			sendData.m_2sel_correct_f[i]	= _2sel[i].m_correct_f;
		}
		TQProtocolManager.Send( Proto.PROTO_MIDDLE_BATTLE , sendData );
		return true;
	}
	/// <summary>
	/// _param is not read; nothing from the reply is stored.
	/// </summary>
	public static bool CB_MIDDLE_BATTLE_SUCCESS( Proto _proto , object _param )
	{
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Reports the battle outcome. Beyond the checks, _destroy must hold at least 10 entries and
	/// _bonus at least 3, because both are indexed without length checks; the quiz arrays follow
	/// the same count rules as in MiddleBattle.
	/// </summary>
	public static bool EndBattle( JobType _type , ushort _job_id , BattleResult _result , bool[] _destroy , bool[] _bonus , uint _num_4sel , S_QUIZ_DATA[] _4sel , uint _num_2sel , S_QUIZ_DATA[] _2sel , bool _flag , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.EndBattle not login execute!");
			return false;
		}
		if( _type < 0 || JobType.MAX_JOB_TYPE <= _type )
		{
			UnityEngine.Debug.Log("NetUtil.EndBattle job type invalid! [_type="+_type+"]");
			return false;
		}
		if( _job_id == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.EndBattle job id invalid! [_job_id="+_job_id+"]");
			return false;
		}
		// The result must lie in [0, BR_MAX) before it is narrowed to a byte.
		if( _result < 0 || BattleResult.BR_MAX <= _result )
		{
			UnityEngine.Debug.Log("NetUtil.EndBattle battle result invalid! [_result="+_result+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_END_BATTLE , _callback , _error );
		S_SEND_END_BATTLE_DATA sendData	= new S_SEND_END_BATTLE_DATA();
		sendData.m_job_type				= (byte)_type;
		sendData.m_job_id				= _job_id;
		sendData.m_battle_result		= (byte)_result;
		// Ten destroy flags become ten 1/0 bytes; entries past index 9 in _destroy are ignored.
		sendData.m_destroy_parts		= new byte[10];
		for( int i = 0 ; i < 10 ; ++i )
		{
			sendData.m_destroy_parts[i]	= (byte)(_destroy[i]==true?1:0);
		}
		// Bonus flags are packed into bits 0 to 2. For example {true, false, true} sets bits 0 and
		// 2, giving 1 | 4 = 5.
		sendData.m_bonus_status			= 0;
		for( int i = 0 ; i < 3 ; ++i )
		{
			if( _bonus[i] == true )
			{
				byte wk_bit = (byte)(1<<i);
				sendData.m_bonus_status |= wk_bit;
			}
		}
		sendData.m_4sel_quiz_num			= _num_4sel;
		sendData.m_4sel_category			= new byte[_num_4sel];
		sendData.m_4sel_quiz_id				= new uint[_num_4sel];
		sendData.m_4sel_correct_f			= new bool[_num_4sel];
		for( int i = 0 ; i < _num_4sel ; ++i )
		{
			sendData.m_4sel_category[i]		= _4sel[i].m_category;
			sendData.m_4sel_quiz_id[i]		= _4sel[i].m_quiz_id;
			sendData.m_4sel_correct_f[i]	= _4sel[i].m_correct_f;
		}
		sendData.m_2sel_quiz_num			= _num_2sel;
		sendData.m_2sel_category			= new byte[_num_2sel];
		sendData.m_2sel_quiz_id				= new uint[_num_2sel];
		sendData.m_2sel_correct_f			= new bool[_num_2sel];
		for( int i = 0 ; i < _num_2sel ; ++i )
		{
			sendData.m_2sel_category[i]		= _2sel[i].m_category;
			sendData.m_2sel_quiz_id[i]		= _2sel[i].m_quiz_id;
			sendData.m_2sel_correct_f[i]	= _2sel[i].m_correct_f;
		}
		sendData.m_inc_tutorial_counter		= (byte)(_flag==true?1:0);
		TQProtocolManager.Send( Proto.PROTO_END_BATTLE , sendData );
		return true;
	}
	/// <summary>
	/// Player, mitama and battle stores all receive the end-of-battle reply.
	/// </summary>
	public static bool CB_END_BATTLE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_END_BATTLE_DATA data	= _param as S_RECV_END_BATTLE_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMitama().SetData( data );
		DataManager.GetVBattle().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply restores four job stores and the battle store.
	/// </summary>
	public static void RestartBattle( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.RestartBattle not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_RESTART_BATTLE , _callback , _error );
		S_SEND_RESTART_BATTLE_DATA sendData = new S_SEND_RESTART_BATTLE_DATA();
		TQProtocolManager.Send( Proto.PROTO_RESTART_BATTLE , sendData );
		return;
	}
	/// <summary>
	/// One reply feeds VJob, VSpecialJob, VEventJob, VBranchJob and then VBattle.
	/// </summary>
	public static bool CB_RESTART_BATTLE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_RESTART_BATTLE_DATA data	= _param as S_RECV_RESTART_BATTLE_DATA;
		//Job
		DataManager.GetVJob().SetData( data );
		//SpecialJob
		DataManager.GetVSpecialJob().SetData( data );
		//EventJob
		DataManager.GetVEventJob().SetData( data );
		//BranchJob
		DataManager.GetVBranchJob().SetData( data );
		DataManager.GetVBattle().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the refusal log includes the current SID.
	/// </summary>
	public static void InviteInfo( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.InviteInfo not login execute! : "+TQNetManager.SID);
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_INVITE_INFO , _callback , _error );
		S_SEND_INVITE_INFO_DATA sendData = new S_SEND_INVITE_INFO_DATA();
		TQProtocolManager.Send( Proto.PROTO_INVITE_INFO , sendData );
		return;
	}
	public static bool CB_INVITE_INFO_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_INVITE_INFO_DATA data	= _param as S_RECV_INVITE_INFO_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// The invite code must encode to at least one code page 932 byte; no upper length limit is
	/// applied.
	/// </summary>
	public static bool Invite( string _code , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Invite not login execute! : "+TQNetManager.SID);
			return false;
		}
		int byte_length = _code == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_code);
		if( _code == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Invite _code is null or empty!");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_INVITE , _callback , _error );
		S_SEND_INVITE_DATA sendData = new S_SEND_INVITE_DATA();
		sendData.m_invite_code		= _code;
		TQProtocolManager.Send( Proto.PROTO_INVITE , sendData );
		return true;
	}
	/// <summary>
	/// Only the player store receives this reply.
	/// </summary>
	public static bool CB_INVITE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_INVITE_DATA data	= _param as S_RECV_INVITE_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Unlike Invite, _code is sent without any null or length check.
	/// </summary>
	public static void Serial( string _code , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Serial not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_SERIAL , _callback , _error );
		S_SEND_SERIAL_DATA sendData = new S_SEND_SERIAL_DATA();
		sendData.m_serial_code		= _code;
		TQProtocolManager.Send( Proto.PROTO_SERIAL , sendData );
		return;
	}
	public static bool CB_SERIAL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_SERIAL_DATA data	= _param as S_RECV_SERIAL_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; only the player store receives the reply.
	/// </summary>
	public static void SerialKiwami( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.SerialKiwami not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_SERIAL_KIWAMI , _callback , _error );
		S_SEND_SERIAL_KIWAMI_DATA sendData = new S_SEND_SERIAL_KIWAMI_DATA();
		TQProtocolManager.Send( Proto.PROTO_SERIAL_KIWAMI , sendData );
		return;
	}
	public static bool CB_SERIAL_KIWAMI_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_SERIAL_KIWAMI_DATA data	= _param as S_RECV_SERIAL_KIWAMI_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends the secret code and password together with this device's UUID, model and OS string,
	/// and is refused while a session exists. OS kind is accepted from 0 up to MAX_OS_KIND
	/// exclusive.
	/// </summary>
	public static bool Change( string _sec , string _passwd , OSKind _os , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == true )
		{
			UnityEngine.Debug.Log("NetUtil.Change already login execute!");
			return false;
		}
		int byte_length = _sec == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_sec);
		if( _sec == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Change _sec is null or empty!");
			return false;
		}
		byte_length = _passwd == null ? 0 : Encoding.GetEncoding (932).GetByteCount (_passwd);
		if( _passwd == null || byte_length == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.Change _passwd is null or empty!");
			return false;
		}
		if( _os < 0 || OSKind.MAX_OS_KIND <= _os )
		{
			UnityEngine.Debug.Log("NetUtil.Change _os invalid! _os:"+_os);
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_CHANGE , _callback , _error );
		S_SEND_CHANGE_DATA sendData = new S_SEND_CHANGE_DATA();
		sendData.m_secret_code		= _sec;
		sendData.m_password			= _passwd;
		sendData.m_uuid				= VConfigData.GetUUID();
		sendData.m_model			= UnityEngine.SystemInfo.deviceModel;
		sendData.m_os				= UnityEngine.SystemInfo.operatingSystem;
		sendData.m_os_kind			= (byte)_os;
		TQProtocolManager.Send( Proto.PROTO_CHANGE , sendData );
		return true;
	}
	/// <summary>
	/// Stores the new SID and PID after stripping NUL characters as CB_LOGIN_SUCCESS does, but
	/// passes nothing to the data stores.
	/// </summary>
	public static bool CB_CHANGE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_CHANGE_DATA data	= _param as S_RECV_CHANGE_DATA;
		data.m_session_id = data.m_session_id.Replace("\0",string.Empty);
		TQNetManager.SID = data.m_session_id;
		TQNetManager.PID = data.m_player_id;
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; only the player store receives the reply.
	/// </summary>
	public static void Recovery( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Recovery not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_RECOVERY , _callback , _error );
		S_SEND_RECOVERY_DATA sendData = new S_SEND_RECOVERY_DATA();
		TQProtocolManager.Send( Proto.PROTO_RECOVERY , sendData );
		return;
	}
	public static bool CB_RECOVERY_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_RECOVERY_DATA data	= _param as S_RECV_RECOVERY_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends only the current CommandUID from the player store.
	/// </summary>
	public static void Continue( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Continue not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_CONTINUE , _callback , _error );
		S_SEND_CONTINUE_DATA sendData = new S_SEND_CONTINUE_DATA();
		sendData.m_command_uid		= DataManager.GetVPlayer().CommandUID;
		TQProtocolManager.Send( Proto.PROTO_CONTINUE , sendData );
		return;
	}
	public static bool CB_CONTINUE_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_CONTINUE_DATA data	= _param as S_RECV_CONTINUE_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// _hougyoku is forwarded unchecked, 0 included, together with the current CommandUID.
	/// </summary>
	public static void MitamaLimit( uint _hougyoku , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.MitamaLimit not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_MITAMA_LIMIT , _callback , _error );
		S_SEND_MITAMA_LIMIT_DATA sendData = new S_SEND_MITAMA_LIMIT_DATA();
		sendData.m_hougyoku			= _hougyoku;
		sendData.m_command_uid		= DataManager.GetVPlayer().CommandUID;
		TQProtocolManager.Send( Proto.PROTO_MITAMA_LIMIT , sendData );
		return;
	}
	public static bool CB_MITAMA_LIMIT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_MITAMA_LIMIT_DATA data	= _param as S_RECV_MITAMA_LIMIT_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends only the current CommandUID.
	/// </summary>
	public static void FriendLimit( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.FriendLimit not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_FRIEND_LIMIT , _callback , _error );
		S_SEND_FRIEND_LIMIT_DATA sendData = new S_SEND_FRIEND_LIMIT_DATA();
		sendData.m_command_uid		= DataManager.GetVPlayer().CommandUID;
		TQProtocolManager.Send( Proto.PROTO_FRIEND_LIMIT , sendData );
		return;
	}
	public static bool CB_FRIEND_LIMIT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_FRIEND_LIMIT_DATA data	= _param as S_RECV_FRIEND_LIMIT_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply goes to VPlayer and VTrainingRank.
	/// </summary>
	public static void Training( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.Training not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_TRAINING , _callback , _error );
		S_SEND_TRAINING_DATA sendData = new S_SEND_TRAINING_DATA();
		TQProtocolManager.Send( Proto.PROTO_TRAINING , sendData );
		return;
	}
	public static bool CB_TRAINING_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_TRAINING_DATA data	= _param as S_RECV_TRAINING_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVTrainingRank().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply fills VTrainingJob.
	/// </summary>
	public static void ExecTraining( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.ExecTraining not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_EXEC_TRAINING , _callback , _error );
		S_SEND_EXEC_TRAINING_DATA sendData = new S_SEND_EXEC_TRAINING_DATA();
		TQProtocolManager.Send( Proto.PROTO_EXEC_TRAINING , sendData );
		return;
	}
	public static bool CB_EXEC_TRAINING_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_EXEC_TRAINING_DATA data	= _param as S_RECV_EXEC_TRAINING_DATA;
		DataManager.GetVTrainingJob().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// The job type is fixed to JT_TRAINING, whatever the caller has. _jid and _did are sent
	/// unchecked, and being void the method gives the caller no result.
	/// </summary>
	public static void StartTraining( ushort _jid , byte _did , bool _rec_f , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.StartTraining not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_START_TRAINING , _callback , _error );
		S_SEND_START_TRAINING_DATA sendData = new S_SEND_START_TRAINING_DATA();
		sendData.m_job_type			= (byte)JobType.JT_TRAINING;
		sendData.m_job_id			= _jid;
		sendData.m_deck_id			= _did;
		sendData.m_recovery_f		= (byte)(_rec_f==true?1:0);
		TQProtocolManager.Send( Proto.PROTO_START_TRAINING , sendData );
		return;
	}
	/// <summary>
	/// Player, training play and battle stores all receive the reply.
	/// </summary>
	public static bool CB_START_TRAINING_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_START_TRAINING_DATA data	= _param as S_RECV_START_TRAINING_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVTrainingPlay().SetData( data );
		DataManager.GetVBattle().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Reports a finished training run. Stage, order and array contents are not validated. The drop
	/// flags are laid out as 20 entries and the quiz data as 10, so the record has fixed sizes
	/// whatever the inputs.
	/// </summary>
	public static bool EndTraining( JobType _type , ushort _job_id , byte _stage , TrainingOrder _order , ushort[] _time , byte[] _defeat , bool[] _def_1_f , bool[] _def_2_f , uint _num_4sel , S_QUIZ_DATA[] _4sel , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.EndTraining not login execute!");
			return false;
		}
		if( _type < 0 || JobType.MAX_JOB_TYPE <= _type )
		{
			UnityEngine.Debug.Log("NetUtil.EndTraining job type invalid! [_type="+_type+"]");
			return false;
		}
		if( _job_id == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.EndTraining job id invalid! [_job_id="+_job_id+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_END_TRAINING , _callback , _error );
		S_SEND_END_TRAINING_DATA sendData	= new S_SEND_END_TRAINING_DATA();
		sendData.m_job_type				= (byte)_type;
		sendData.m_job_id				= _job_id;
		sendData.m_stage				= _stage;
		sendData.m_order				= (byte)_order;
		sendData.m_drop_1_defeat_f		= new byte[20];
		sendData.m_drop_2_defeat_f		= new byte[20];
		System.Array.Clear( sendData.m_drop_1_defeat_f , 0 , sendData.m_drop_1_defeat_f.Length );
		System.Array.Clear( sendData.m_drop_2_defeat_f , 0 , sendData.m_drop_2_defeat_f.Length );
		// Flag arrays shorter than 20 leave the remaining bytes 0, and entries past index 19 are
		// dropped; e.g. a 5-entry _def_1_f fills bytes 0 to 4. Both arrays must be non-null,
		// because their Length is read.
		for( int loop = 0 ; loop < 20 ; ++loop )
		{
			if( loop < _def_1_f.Length )
			{
				sendData.m_drop_1_defeat_f[loop]	= (byte)(_def_1_f[loop]==true?1:0);
			}
			if( loop < _def_2_f.Length )
			{
				sendData.m_drop_2_defeat_f[loop]	= (byte)(_def_2_f[loop]==true?1:0);
			}
		}
		sendData.m_4sel_quiz_num		= _num_4sel;
		sendData.m_question_time		= new ushort[10];
		sendData.m_defeat_count			= new byte[10];
		sendData.m_4sel_category		= new byte[10];
		sendData.m_4sel_quiz_id			= new uint[10];
		sendData.m_4sel_correct_f		= new bool[10];
		sendData.m_question_time		= new ushort[10];
		sendData.m_defeat_count			= new byte[10];
		byte defeat_total = 0;
		// Slots at or beyond _num_4sel are zero-filled. Below it, _time, _defeat and _4sel are
		// indexed directly, so each needs at least min(_num_4sel, 10) elements.
		for( int i = 0 ; i < 10 ; ++i )
		{
			if( _num_4sel <= i )
			{
				sendData.m_question_time[i]	= 0;
				sendData.m_defeat_count[i]	= 0;
				sendData.m_4sel_category[i]	= 0;
				sendData.m_4sel_quiz_id[i]	= 0;
				sendData.m_4sel_correct_f[i]= false;
			}
			else
			{
				sendData.m_question_time[i] = _time[i];
				sendData.m_defeat_count[i]	= _defeat[i];
				sendData.m_4sel_category[i]	= _4sel[i].m_category;
				sendData.m_4sel_quiz_id[i]	= _4sel[i].m_quiz_id;
				sendData.m_4sel_correct_f[i]= _4sel[i].m_correct_f;
				// defeat_total is a byte, so in the default unchecked context the sum wraps modulo
				// 256: defeats 3, 5, 2 give 10, but 200 and 100 give 44.
				defeat_total += _defeat[i];
			}
		}
		sendData.m_defeat_total			= defeat_total;
		TQProtocolManager.Send( Proto.PROTO_END_TRAINING , sendData );
		return true;
	}
	/// <summary>
	/// Player, mitama and battle stores all receive the reply.
	/// </summary>
	public static bool CB_END_TRAINING_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_END_TRAINING_DATA data	= _param as S_RECV_END_TRAINING_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVMitama().SetData( data );
		DataManager.GetVBattle().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply rebuilds the training play state.
	/// </summary>
	public static void RestartTraining( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.RestartTraining not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_RESTART_TRAINING , _callback , _error );
		S_SEND_RESTART_TRAINING_DATA sendData = new S_SEND_RESTART_TRAINING_DATA();
		TQProtocolManager.Send( Proto.PROTO_RESTART_TRAINING , sendData );
		return;
	}
	public static bool CB_RESTART_TRAINING_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_RESTART_TRAINING_DATA data	= _param as S_RECV_RESTART_TRAINING_DATA;
		// The reply is cast to S_RECV_START_TRAINING_DATA for the player and battle stores,
		// selecting the SetData overloads that CB_START_TRAINING_SUCCESS uses, while VTrainingPlay
		// receives it as its own type.
		DataManager.GetVPlayer().SetData( (S_RECV_START_TRAINING_DATA)data );
		DataManager.GetVTrainingPlay().SetData( data );
		DataManager.GetVBattle().SetData( (S_RECV_START_TRAINING_DATA)data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply fills VRankingHistory.
	/// </summary>
	public static void RankingHistory( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.RankingHistory not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_RANKING_HISTORY , _callback , _error );
		S_SEND_RANKING_HISTORY_DATA sendData = new S_SEND_RANKING_HISTORY_DATA();
		TQProtocolManager.Send( Proto.PROTO_RANKING_HISTORY , sendData );
		return;
	}
	public static bool CB_RANKING_HISTORY_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_RANKING_HISTORY_DATA data	= _param as S_RECV_RANKING_HISTORY_DATA;
		DataManager.GetVRankingHistory().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	public static void RankingTotal( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.RankingTotal not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_RANKING_TOTAL , _callback , _error );
		S_SEND_RANKING_TOTAL_DATA sendData = new S_SEND_RANKING_TOTAL_DATA();
		TQProtocolManager.Send( Proto.PROTO_RANKING_TOTAL , sendData );
		return;
	}
	/// <summary>
	/// Total and daily ranking replies both feed the same VRanking store.
	/// </summary>
	public static bool CB_RANKING_TOTAL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_RANKING_TOTAL_DATA data	= _param as S_RECV_RANKING_TOTAL_DATA;
		DataManager.GetVRanking().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	public static void RankingDaily( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.RankingDaily not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_RANKING_DAILY , _callback , _error );
		S_SEND_RANKING_DAILY_DATA sendData = new S_SEND_RANKING_DAILY_DATA();
		TQProtocolManager.Send( Proto.PROTO_RANKING_DAILY , sendData );
		return;
	}
	public static bool CB_RANKING_DAILY_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_RANKING_DAILY_DATA data	= _param as S_RECV_RANKING_DAILY_DATA;
		DataManager.GetVRanking().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; the reply goes to VLot, not to a banner store.
	/// </summary>
	public static void BannerURL( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.BannerURL not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_BANNER_URL , _callback , _error );
		S_SEND_BANNER_URL_DATA sendData = new S_SEND_BANNER_URL_DATA();
		TQProtocolManager.Send( Proto.PROTO_BANNER_URL , sendData );
		return;
	}
	public static bool CB_BANNER_URL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_BANNER_URL_DATA data	= _param as S_RECV_BANNER_URL_DATA;
		DataManager.GetVLot().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Branch area id 0 is refused.
	/// </summary>
	public static bool BranchArea( ushort _baid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.BranchArea not login execute!");
			return false;
		}
		if( _baid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.BranchArea branch area id invalid! [_baid="+_baid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_BRANCH_AREA , _callback , _error );
		S_SEND_BRANCH_AREA_DATA sendData = new S_SEND_BRANCH_AREA_DATA();
		sendData.m_branch_area_id		= _baid;
		TQProtocolManager.Send( Proto.PROTO_BRANCH_AREA , sendData );
		return true;
	}
	/// <summary>
	/// Only the branch job store receives this reply.
	/// </summary>
	public static bool CB_BRANCH_AREA_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_BRANCH_AREA_DATA data	= _param as S_RECV_BRANCH_AREA_DATA;
		DataManager.GetVBranchJob().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Branch job id 0 is refused; _rec_f is sent as 1 or 0.
	/// </summary>
	public static bool BranchJob( ushort _bjid , bool _rec_f , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.BranchJob not login execute!");
			return false;
		}
		if( _bjid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.BranchJob branch job id invalid! [_bjid="+_bjid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_BRANCH_JOB , _callback , _error );
		S_SEND_BRANCH_JOB_DATA sendData = new S_SEND_BRANCH_JOB_DATA();
		sendData.m_branch_job_id		= _bjid;
		sendData.m_recovery_f			= (byte)(_rec_f==true?1:0);
		TQProtocolManager.Send( Proto.PROTO_BRANCH_JOB , sendData );
		return true;
	}
	public static bool CB_BRANCH_JOB_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_BRANCH_JOB_DATA data	= _param as S_RECV_BRANCH_JOB_DATA;
		DataManager.GetVPlayer().SetData( data );
		DataManager.GetVFriend().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Needs no session. Banner id 0 is refused, and OS kind is accepted from 0 up to MAX_OS_KIND
	/// exclusive.
	/// </summary>
	public static bool TitleBanner( ushort _tbid , OSKind _os , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( _tbid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.TitleBanner title banner id invalid! [_tbid="+_tbid+"]");
			return false;
		}
		if( _os < 0 || OSKind.MAX_OS_KIND <= _os )
		{
			UnityEngine.Debug.Log("NetUtil.PushNotice _os invalid! _os:"+_os);
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_TITLE_BANNER , _callback , _error );
		S_SEND_TITLE_BANNER_DATA sendData = new S_SEND_TITLE_BANNER_DATA();
		sendData.m_title_banner_id	= _tbid;
		sendData.m_os_kind			= (byte)_os;
		TQProtocolManager.Send( Proto.PROTO_TITLE_BANNER , sendData );
		return true;
	}
	/// <summary>
	/// _param is not read; nothing from the reply is stored.
	/// </summary>
	public static bool CB_TITLE_BANNER_SUCCESS( Proto _proto , object _param )
	{
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Ticket id 0 is refused; the current CommandUID is sent with it.
	/// </summary>
	public static bool TicketLot( ushort _tid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.TicketLot not login execute!");
			return false;
		}
		if( _tid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.TicketLot ticket id invalid! [_tid="+_tid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_TICKET_LOT , _callback , _error );
		S_SEND_TICKET_LOT_DATA sendData = new S_SEND_TICKET_LOT_DATA();
		sendData.m_ticket_id		= _tid;
		sendData.m_command_uid		= DataManager.GetVPlayer().CommandUID;
		TQProtocolManager.Send( Proto.PROTO_TICKET_LOT , sendData );
		return true;
	}
	/// <summary>
	/// As in CB_UNITE_LOT_SUCCESS, only the mitama store receives the reply cast to
	/// S_RECV_CHARGE_LOT_DATA.
	/// </summary>
	public static bool CB_TICKET_LOT_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_TICKET_LOT_DATA data	= _param as S_RECV_TICKET_LOT_DATA;
		//vplayer
		DataManager.GetVPlayer().SetData( data );
		//vmitama
		DataManager.GetVMitama().SetData( (S_RECV_CHARGE_LOT_DATA)data );
		//vlot
		DataManager.GetVLot().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Ticket id 0 is refused; the reply goes to VLot.
	/// </summary>
	public static bool TicketBannerURL( ushort _tid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.TicketBannerURL not login execute!");
			return false;
		}
		if( _tid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.TicketBannerURL ticket id invalid! [_tid="+_tid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_TICKET_BANNER_URL , _callback , _error );
		S_SEND_TICKET_BANNER_URL_DATA sendData = new S_SEND_TICKET_BANNER_URL_DATA();
		sendData.m_ticket_id		= _tid;
		TQProtocolManager.Send( Proto.PROTO_TICKET_BANNER_URL , sendData );
		return true;
	}
	public static bool CB_TICKET_BANNER_URL_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_TICKET_BANNER_URL_DATA data	= _param as S_RECV_TICKET_BANNER_URL_DATA;
		DataManager.GetVLot().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends the flag, OS kind and device id under the current session. OS kind is accepted from 0
	/// up to MAX_OS_KIND exclusive, and _dev_id is forwarded as given.
	/// </summary>
	public static bool PushNotice( bool _set_f , OSKind _os , string _dev_id , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.PushNotice not login execute!");
			return false;
		}
		if( _os < 0 || OSKind.MAX_OS_KIND <= _os )
		{
			UnityEngine.Debug.Log("NetUtil.PushNotice _os invalid! _os:"+_os);
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_PUSH_NOTICE , _callback , _error );
		S_SEND_PUSH_NOTICE_DATA sendData = new S_SEND_PUSH_NOTICE_DATA();
		sendData.m_set_f		= (byte)(_set_f==true?1:0);
		sendData.m_os_kind		= (byte)_os;
		sendData.m_device_id	= _dev_id;
		TQProtocolManager.Send( Proto.PROTO_PUSH_NOTICE , sendData );
		return true;
	}
	/// <summary>
	/// _param is not read; nothing from the reply is stored.
	/// </summary>
	public static bool CB_PUSH_NOTICE_SUCCESS( Proto _proto , object _param )
	{
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Sends an empty request; only the player store receives the reply.
	/// </summary>
	public static void SerialLink( TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( TQNetManager.IsLogin() == false )
		{
			UnityEngine.Debug.Log("NetUtil.SerialLink not login execute!");
			return;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_SERIAL_LINK , _callback , _error );
		S_SEND_SERIAL_LINK_DATA sendData = new S_SEND_SERIAL_LINK_DATA();
		TQProtocolManager.Send( Proto.PROTO_SERIAL_LINK , sendData );
		return;
	}
	public static bool CB_SERIAL_LINK_SUCCESS( Proto _proto , object _param )
	{
		S_RECV_SERIAL_LINK_DATA data	= _param as S_RECV_SERIAL_LINK_DATA;
		DataManager.GetVPlayer().SetData( data );
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Needs no session; only banner id 0 is refused.
	/// </summary>
	public static bool TitleBannerDisp( ushort _tbid , TQProtocolManager.CallBackProtocol _callback , TQProtocolManager.CallBackProtocol _error )
	{
		if( _tbid == 0 )
		{
			UnityEngine.Debug.Log("NetUtil.TitleBannerDisp title banner id invalid! [_tbid="+_tbid+"]");
			return false;
		}
		TQProtocolManager.RegistCallBack( Proto.PROTO_TITLE_BANNER_DISP , _callback , _error );
		S_SEND_TITLE_BANNER_DISP_DATA sendData = new S_SEND_TITLE_BANNER_DISP_DATA();
		sendData.m_title_banner_id	= _tbid;
		TQProtocolManager.Send( Proto.PROTO_TITLE_BANNER_DISP , sendData );
		return true;
	}
	/// <summary>
	/// _param is not read; nothing from the reply is stored.
	/// </summary>
	public static bool CB_TITLE_BANNER_DISP_SUCCESS( Proto _proto , object _param )
	{
		UnityEngine.Debug.Log("success protocol. => "+_proto);
		return true;
	}
	/// <summary>
	/// Failure handler with the same signature as the success handlers. The cast is a hard cast, so
	/// a non-null _param of another type throws InvalidCastException, while null passes both the
	/// cast and the null check. A result code of 42 clears SID; any other code, or a null pack,
	/// leaves the session alone, and the method returns true in every case that does not throw.
	/// </summary>
	public static bool CB_PROTO_FAILED( Proto _proto , object _param )
	{
		JSONPack pack = (JSONPack)_param;
		if( pack != null && pack.m_result == 42 )
		{
			TQNetManager.SID = string.Empty;
		}
		UnityEngine.Debug.Log("failure protocol. => "+_proto);
		return true;
	}
    /// <summary>
    /// Shows or hides the loading indicator and passes the opposite value to SetEventNotification:
    /// PutConnecting(true) shows loading and passes false, PutConnecting(false) hides it and passes
    /// true.
    /// </summary>
    public static void PutConnecting( bool bDisp ) {
        UIManager.Instance.SetDispNowLoading( bDisp );
        UIManager.SetEventNotification( !bDisp );
    }
}

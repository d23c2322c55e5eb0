/*
 * Sends one game-server request per call and turns the reply into a typed response object. Send
 * serializes the request object to JSON, chooses a per-protocol request type, and encrypts the
 * JSON for every protocol except five. It posts the JSON to one of two base addresses held by
 * TQNetManager and keeps the request and its protocol in fields. The caller then polls IsDone
 * until it returns true and calls GetJSONPack. GetJSONPack trims any text before the first brace
 * and parses the rest into the response type paired with the stored protocol.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds at most one request at a time: each Send overwrites both fields, so a second Send before
/// the first reply is read loses the first request.
/// </summary>
public class TQWebProtocol
{
	/// <summary>
	/// Protocol of the last Send, kept so GetJSONPack can pick the matching response type. The
	/// reply carries no protocol of its own.
	/// </summary>
	private Proto m_proto;
	/// <summary>
	/// The in-flight or finished request. It stays null until the first Send, which is what IsDone
	/// and GetJSONPack test for.
	/// </summary>
	private WWW m_www;

	public TQWebProtocol()
	{
	}

	/// <summary>
	/// Builds and starts a POST request. The order matters: serialize, then encrypt if needed, then
	/// choose the base address, then fill the form. The request starts when the WWW is created, so
	/// nothing after the last line can change what is sent.
	/// </summary>
	public void Send(Proto _proto, object _param)
	{
		// Stored before anything else so a later GetJSONPack decodes with the protocol of this
		// call.
		m_proto = _proto;
		// A parameter that is not a JSONPack only produces an error log here. Execution goes on
		// with a null pack.
		JSONPack pack = _param as JSONPack;
		if (pack == null) {
			Debug.LogError(m_proto.ToString() + ": is null.");
		}

		// The protocol picks the concrete request type the pack is serialized as.
		string param = DataToJSON(_proto, pack);
		Debug.Log("param=" + param);

		// These five protocols are neither encrypted nor sent to TQNetManager.URL. They go as
		// readable JSON to the TQNetManager.SSL address. Every other protocol is encrypted and
		// sent to URL.
		bool isPlain = _proto == Proto.PROTO_LOGIN
			|| _proto == Proto.PROTO_CREATE_PLAYER
			|| _proto == Proto.PROTO_CHANGE
			|| _proto == Proto.PROTO_TITLE_BANNER
			|| _proto == Proto.PROTO_TITLE_BANNER_DISP;

		if (!isPlain) {
			// The IV is the last 32 characters of the session id. For a 40-character SID,
			// Substring(8) keeps characters 8 to 39. This needs SID to hold at least 32
			// characters; a shorter one makes Substring throw. For that reason, encrypted
			// protocols can only be sent once a session id exists.
			string iv = TQNetManager.SID.Substring(TQNetManager.SID.Length - 32);
			// The JSON text is replaced by the result of DataManager.EncryptTextAsset, using the
			// shared TQNetManager.KEY and the SID-derived IV. Only that result is posted and
			// logged.
			param = DataManager.EncryptTextAsset(param, TQNetManager.KEY, iv);
		}

		// Base address choice follows the same isPlain split as encryption, so a protocol is plain
		// on both counts or on neither.
		string url = string.Empty;
		if (isPlain) {
			url += TQNetManager.SSL;
		} else {
			url += TQNetManager.URL;
		}

		// The body has three form fields, posted in the same request to the chosen base address.
		WWWForm form = new WWWForm();
		// The protocol goes as its integer enum value, so the server tells requests apart by
		// number, not name.
		form.AddField("proto", (int)_proto);
		if (param != null) {
			form.AddField("param", param);
		}
		// The session id is posted for every protocol, plain ones included, even though only
		// encrypted ones derive their IV from it.
		form.AddField("sid", TQNetManager.SID);

		// For the log only, '+' is shown as %2B, since a raw '+' in a query string reads as a
		// space. The posted form field keeps the original text.
		string escapedParam = param.Replace("+", "%2B");
		// The logged line looks like a GET query string but hides the session id. The real request
		// is a POST with the same three fields.
		Debug.Log(url + "?proto=" + (int)_proto + "&param=" + escapedParam + "&sid=(hidden)");

		m_www = new WWW(url, form);
	}

	/// <summary>
	/// Returns false before any Send, and afterwards reports whether the current request has
	/// finished. A caller should wait for true before calling GetJSONPack.
	/// </summary>
	public bool IsDone()
	{
		if (m_www != null) {
			return m_www.isDone;
		}
		return false;
	}

	/// <summary>
	/// Empty; progress is read through IsDone instead.
	/// </summary>
	public void Update()
	{
	}

	/// <summary>
	/// Turns the finished reply into a response object, or null. Null comes back when no request
	/// was sent, the request reported an error, or the protocol has no response type in JSONToData.
	/// </summary>
	public JSONPack GetJSONPack()
	{
		if (m_www == null) {
			return null;
		}

		// Any transport error ends here with null after two error logs. The second log is a fixed
		// diagnostic message naming crossdomain.xml and the proxy environment variable.
		if (m_www.error != null) {
			Debug.LogError(m_www.error);
			Debug.LogError("crossdomain.xmlもしくは環境変数proxyが悪さをしています.");
			return null;
		}

		string text = m_www.text;
		text.Trim();
		// Drops anything before the first '{' so leading output does not break the parser. For
		// "ok\n{\"a\":1}", start is 3 and the text becomes "{\"a\":1}". With no '{' at all, start
		// is -1 and the text is parsed unchanged.
		int start = text.IndexOf("{");
		if (start >= 0) {
			text = text.Substring(start);
		}
		Debug.Log(text);
		
		// Uses m_proto from the most recent Send. Calling Send again before reading would decode
		// the old reply's text only if it were still stored, which it is not.
		return JSONToData(m_proto, text);
	}
	
	/// <summary>
	/// Maps each protocol to its request class and serializes the parameter through that class with
	/// LitJson. The parameter is cast with 'as', so a parameter of another type reaches ToJson as
	/// null instead of throwing a cast error. Protocols with no case here are serialized as a plain
	/// JSONPack.
	/// </summary>
	private string DataToJSON(Proto _proto, object _param)
	{
		switch (_proto) {
		case Proto.PROTO_LOGIN:			return JsonMapper.ToJson(_param as S_SEND_LOGIN_DATA);
		case Proto.PROTO_CREATE_PLAYER: return JsonMapper.ToJson(_param as S_SEND_CREATE_PLAYER_DATA);
		case Proto.PROTO_PLAYER:		return JsonMapper.ToJson(_param as S_SEND_PLAYER_DATA);
		case Proto.PROTO_PLAYER_DETAIL:	return JsonMapper.ToJson(_param as S_SEND_PLAYER_DETAIL_DATA);
		case Proto.PROTO_CHARGE_STATUS: return JsonMapper.ToJson(_param as S_SEND_CHARGE_STATUS);
		case Proto.PROTO_ACCOUNT:		return JsonMapper.ToJson(_param as S_SEND_ACCOUNT_DATA);
		case Proto.PROTO_PASSWORD:		return JsonMapper.ToJson(_param as S_SEND_PASSWORD_DATA);
		case Proto.PROTO_QUESTION:		return JsonMapper.ToJson(_param as S_SEND_QUESTION_DATA);
		case Proto.PROTO_DECK_UPDATE:	return JsonMapper.ToJson(_param as S_SEND_DECK_UPDATE_DATA);
		case Proto.PROTO_MITAMA_COMMAND:return JsonMapper.ToJson(_param as S_SEND_MITAMA_COMMAND_DATA);
		case Proto.PROTO_SALE_MITAMA:	return JsonMapper.ToJson(_param as S_SEND_SALE_MITAMA_DATA);
		case Proto.PROTO_MITAMA_GET:	return JsonMapper.ToJson(_param as S_SEND_MITAMA_GET_DATA);
		case Proto.PROTO_COLLABO:		return JsonMapper.ToJson(_param as S_SEND_COLLABO_DATA);
		case Proto.PROTO_EVOLUTION:		return JsonMapper.ToJson(_param as S_SEND_EVOLUTION_DATA);
		case Proto.PROTO_MITAMA_READ:	return JsonMapper.ToJson(_param as S_SEND_MITAMA_READ_DATA);
		case Proto.PROTO_MITAMA_FAVORITE:return JsonMapper.ToJson(_param as S_SEND_MITAMA_FAVORITE_DATA);
		case Proto.PROTO_FREE_LOT:		return JsonMapper.ToJson(_param as S_SEND_FREE_LOT_DATA);
		case Proto.PROTO_CHARGE_LOT:	return JsonMapper.ToJson(_param as S_SEND_CHARGE_LOT_DATA);
		case Proto.PROTO_UNITE_LOT:		return JsonMapper.ToJson(_param as S_SEND_UNITE_LOT_DATA);
		case Proto.PROTO_EVENT_LOT:		return JsonMapper.ToJson(_param as S_SEND_EVENT_LOT_DATA);
		case Proto.PROTO_CHARGE_PREPARE:return JsonMapper.ToJson(_param as S_SEND_CHARGE_PREPARE_DATA);
		case Proto.PROTO_CHARGE:		return JsonMapper.ToJson(_param as S_SEND_CHARGE_DATA);
		case Proto.PROTO_FRIEND_GAIN:	return JsonMapper.ToJson(_param as S_SEND_FRIEND_GAIN_DATA);
		case Proto.PROTO_FRIEND_REMOVE:	return JsonMapper.ToJson(_param as S_SEND_FRIEND_REMOVE_DATA);
		case Proto.PROTO_FRIEND_APPROVAL:return JsonMapper.ToJson(_param as S_SEND_FRIEND_APPROVAL_DATA);
		case Proto.PROTO_FRIEND_SEARCH:	return JsonMapper.ToJson(_param as S_SEND_FRIEND_SEARCH_DATA);
		case Proto.PROTO_FRIEND_REQUEST:return JsonMapper.ToJson(_param as S_SEND_FRIEND_REQUEST_DATA);
		case Proto.PROTO_FRIEND_PERMIT:	return JsonMapper.ToJson(_param as S_SEND_FRIEND_PERMIT_DATA);
		case Proto.PROTO_FRIEND_REFUSE:	return JsonMapper.ToJson(_param as S_SEND_FRIEND_REFUSE_DATA);
		case Proto.PROTO_PRIEND_READ:	return JsonMapper.ToJson(_param as S_SEND_FRIEND_READ_DATA);
		case Proto.PROTO_FRIEND_FAVORITE:return JsonMapper.ToJson(_param as S_SEND_FRIEND_FAVORITE_DATA);
		case Proto.PROTO_PRESENTS_GAIN:	return JsonMapper.ToJson(_param as S_SEND_PRESENTS_GAIN_DATA);
		case Proto.PROTO_PRESENTS_RECEIVE:		return JsonMapper.ToJson(_param as S_SEND_PRESENTS_RECEIVE_DATA);
		case Proto.PROTO_PRESENTS_RECEIVE_PARTS:return JsonMapper.ToJson(_param as S_SEND_PRESENTS_RECEIVE_PARTS_DATA);
		case Proto.PROTO_PRESENTS_RECEIVE_ALL:	return JsonMapper.ToJson(_param as S_SEND_PRESENTS_RECEIVE_ALL_DATA);
		case Proto.PROTO_MESSAGE_GAIN:	return JsonMapper.ToJson(_param as S_SEND_MESSAGE_GAIN_DATA);
		case Proto.PROTO_MESSAGE_REMOVE:return JsonMapper.ToJson(_param as S_SEND_MESSAGE_REMOVE_DATA);
		case Proto.PROTO_MESSAGE_REMOVE_ALL:return JsonMapper.ToJson(_param as S_SEND_MESSAGE_REMOVE_ALL_DATA);
		case Proto.PROTO_MESSAGE_PROTECT:	return JsonMapper.ToJson(_param as S_SEND_MESSAGE_PROTECT_DATA);
		case Proto.PROTO_MESSAGE_READ:	return JsonMapper.ToJson(_param as S_SEND_MESSAGE_READ_DATA);
		case Proto.PROTO_MESSAGE_SEND:	return JsonMapper.ToJson(_param as S_SEND_MESSAGE_SEND_DATA);
		case Proto.PROTO_JOB_COMMAND:	return JsonMapper.ToJson(_param as S_SEND_JOB_COMMAND_DATA);
		case Proto.PROTO_SPECIAL_COMMAND: return JsonMapper.ToJson(_param as S_SEND_SPECIAL_COMMAND_DATA);
		case Proto.PROTO_TERRITORY:		return JsonMapper.ToJson(_param as S_SEND_TERRITORY_DATA);
		case Proto.PROTO_AREA:			return JsonMapper.ToJson(_param as S_SEND_AREA_DATA);
		case Proto.PROTO_JOB:			return JsonMapper.ToJson(_param as S_SEND_JOB_DATA);
		case Proto.PROTO_SPECIAL_AREA:	return JsonMapper.ToJson(_param as S_SEND_SPECIAL_AREA_DATA);
		case Proto.PROTO_SPECIAL_JOB:	return JsonMapper.ToJson(_param as S_SEND_SPECIAL_JOB_DATA);
		case Proto.PROTO_EVENT_AREA:	return JsonMapper.ToJson(_param as S_SEND_EVENT_AREA_DATA);
		case Proto.PROTO_EVENT_JOB:		return JsonMapper.ToJson(_param as S_SEND_EVENT_JOB_DATA);
		case Proto.PROTO_TUTORIAL:		return JsonMapper.ToJson(_param as S_SEND_TUTORIAL_DATA);
		case Proto.PROTO_EVENT:			return JsonMapper.ToJson(_param as S_SEND_EVENT_DATA);
		case Proto.PROTO_START_BATTLE:	return JsonMapper.ToJson(_param as S_SEND_START_BATTLE_DATA);
		case Proto.PROTO_MIDDLE_BATTLE:	return JsonMapper.ToJson(_param as S_SEND_MIDDLE_BATTLE_DATA);
		case Proto.PROTO_END_BATTLE:	return JsonMapper.ToJson(_param as S_SEND_END_BATTLE_DATA);
		case Proto.PROTO_RESTART_BATTLE:return JsonMapper.ToJson(_param as S_SEND_RESTART_BATTLE_DATA);
		case Proto.PROTO_INVITE_INFO:	return JsonMapper.ToJson(_param as S_SEND_INVITE_INFO_DATA);
		case Proto.PROTO_INVITE:		return JsonMapper.ToJson(_param as S_SEND_INVITE_DATA);
		case Proto.PROTO_SERIAL:		return JsonMapper.ToJson(_param as S_SEND_SERIAL_DATA);
		case Proto.PROTO_SERIAL_KIWAMI:	return JsonMapper.ToJson(_param as S_SEND_SERIAL_KIWAMI_DATA);
		case Proto.PROTO_CHANGE:		return JsonMapper.ToJson(_param as S_SEND_CHANGE_DATA);
		case Proto.PROTO_RECOVERY:		return JsonMapper.ToJson(_param as S_SEND_RECOVERY_DATA);
		case Proto.PROTO_CONTINUE:		return JsonMapper.ToJson(_param as S_SEND_CONTINUE_DATA);
		case Proto.PROTO_MITAMA_LIMIT:	return JsonMapper.ToJson(_param as S_SEND_MITAMA_LIMIT_DATA);
		case Proto.PROTO_FRIEND_LIMIT:	return JsonMapper.ToJson(_param as S_SEND_FRIEND_LIMIT_DATA);
		case Proto.PROTO_TRAINING:		return JsonMapper.ToJson(_param as S_SEND_TRAINING_DATA);
		case Proto.PROTO_EXEC_TRAINING:	return JsonMapper.ToJson(_param as S_SEND_EXEC_TRAINING_DATA);
		case Proto.PROTO_START_TRAINING:return JsonMapper.ToJson(_param as S_SEND_START_TRAINING_DATA);
		case Proto.PROTO_END_TRAINING:	return JsonMapper.ToJson(_param as S_SEND_END_TRAINING_DATA);
		case Proto.PROTO_RESTART_TRAINING:return JsonMapper.ToJson(_param as S_SEND_RESTART_TRAINING_DATA);
		case Proto.PROTO_RANKING_HISTORY:return JsonMapper.ToJson(_param as S_SEND_RANKING_HISTORY_DATA);
		case Proto.PROTO_RANKING_TOTAL: return JsonMapper.ToJson(_param as S_SEND_RANKING_TOTAL_DATA);
		case Proto.PROTO_RANKING_DAILY: return JsonMapper.ToJson(_param as S_SEND_RANKING_DAILY_DATA);
		case Proto.PROTO_BANNER_URL:	return JsonMapper.ToJson(_param as S_SEND_BANNER_URL_DATA);
		case Proto.PROTO_BRANCH_AREA:	return JsonMapper.ToJson(_param as S_SEND_BRANCH_AREA_DATA);								
		case Proto.PROTO_BRANCH_JOB:	return JsonMapper.ToJson(_param as S_SEND_BRANCH_JOB_DATA);								
		case Proto.PROTO_TITLE_BANNER:	return JsonMapper.ToJson(_param as S_SEND_TITLE_BANNER_DATA);
		case Proto.PROTO_TICKET_LOT:	return JsonMapper.ToJson(_param as S_SEND_TICKET_LOT_DATA);
		case Proto.PROTO_TICKET_BANNER_URL: return JsonMapper.ToJson(_param as S_SEND_TICKET_BANNER_URL_DATA);		
		case Proto.PROTO_PUSH_NOTICE:	return JsonMapper.ToJson(_param as S_SEND_PUSH_NOTICE_DATA);								
		case Proto.PROTO_SERIAL_LINK:	return JsonMapper.ToJson(_param as S_SEND_SERIAL_LINK_DATA);		
		case Proto.PROTO_TITLE_BANNER_DISP:	return JsonMapper.ToJson(_param as S_SEND_TITLE_BANNER_DISP_DATA);
		case Proto.PROTO_DB_RESET:			return JsonMapper.ToJson(_param as S_SEND_DB_RESET_DATA);
		case Proto.PROTO_DB_PLAYER_LEVEL:	return JsonMapper.ToJson(_param as S_SEND_DB_PLAYER_LEVEL_DATA);
		case Proto.PROTO_DB_PLAYER_HAKU:	return JsonMapper.ToJson(_param as S_SEND_DB_PLAYER_HAKU_DATA);
		case Proto.PROTO_DB_PLAYER_HOUGYOKU:	return JsonMapper.ToJson(_param as S_SEND_DB_PLAYER_HOUGYOKU_DATA);
		case Proto.PROTO_DB_PLAYER_FRIENDSHIP:	return JsonMapper.ToJson(_param as S_SEND_DB_PLAYER_FRIENDSHIP_DATA);
		case Proto.PROTO_DB_MITAMA_LEVEL:	return JsonMapper.ToJson(_param as S_SEND_DB_MITMA_LEVEL_DATA);
		case Proto.PROTO_DB_MITAMA_PARTS:	return JsonMapper.ToJson(_param as S_SEND_DB_MITAMA_PARTS_DATA);
		case Proto.PROTO_DB_MITAMA_ALL:		return JsonMapper.ToJson(_param as S_SEND_DB_MITAMA_ALL_DATA);
		case Proto.PROTO_DB_JOB_OPEN:		return JsonMapper.ToJson(_param as S_SEND_DB_JOB_OPEN_DATA);
		case Proto.PROTO_DB_TRAINING_OPEN:	return JsonMapper.ToJson(_param as S_SEND_DB_TRAINING_OPEN_DATA);
		case Proto.PROTO_DB_MITAMA_AWAKE:	return JsonMapper.ToJson(_param as S_SEND_DB_MITAMA_AWAKE_DATA);
		case Proto.PROTO_DB_MITAMA_GET:		return JsonMapper.ToJson(_param as S_SEND_DB_MITAMA_GET_DATA);
		case Proto.PROTO_DB_LOT:			return JsonMapper.ToJson(_param as S_SEND_DB_LOT_DATA);
		case Proto.PROTO_DB_TICKET_GET:		return JsonMapper.ToJson(_param as S_SEND_DB_TICKET_GET_DATA);
		// Fallback for any protocol not listed: it serializes with the base JSONPack type.
		default:						return JsonMapper.ToJson(_param as JSONPack);
		}
	}
	
	/// <summary>
	/// Mirror of DataToJSON. It parses the reply text into the response class paired with the
	/// protocol, so every S_RECV type here must derive from JSONPack to match the return type.
	/// Adding a protocol means adding a case in both switches; otherwise the request still goes
	/// out, but its reply comes back as null.
	/// </summary>
	private JSONPack JSONToData(Proto _proto, string _text)
	{
		switch (_proto) {
		case Proto.PROTO_LOGIN:			return JsonMapper.ToObject<S_RECV_LOGIN_DATA>(_text);
		case Proto.PROTO_CREATE_PLAYER: return JsonMapper.ToObject<S_RECV_CREATE_PLAYER_DATA>(_text);
		case Proto.PROTO_PLAYER:		return JsonMapper.ToObject<S_RECV_PLAYER_DATA>(_text);
		case Proto.PROTO_PLAYER_DETAIL:	return JsonMapper.ToObject<S_RECV_PLAYER_DETAIL_DATA>(_text);
		case Proto.PROTO_CHARGE_STATUS:	return JsonMapper.ToObject<S_RECV_CHARGE_STATUS_DATA>(_text);
		case Proto.PROTO_ACCOUNT:		return JsonMapper.ToObject<S_RECV_ACCOUNT_DATA>(_text);
		case Proto.PROTO_PASSWORD:		return JsonMapper.ToObject<S_RECV_PASSWORD_DATA>(_text);
		case Proto.PROTO_QUESTION:		return JsonMapper.ToObject<S_RECV_QUESTION_DATA>(_text);
		case Proto.PROTO_DECK_UPDATE:	return JsonMapper.ToObject<S_RECV_DECK_UPDATE_DATA>(_text);
		case Proto.PROTO_MITAMA_COMMAND:return JsonMapper.ToObject<S_RECV_MITAMA_COMMAND_DATA>(_text);
		case Proto.PROTO_SALE_MITAMA:	return JsonMapper.ToObject<S_RECV_SALE_MITAMA_DATA>(_text);
		case Proto.PROTO_MITAMA_GET:	return JsonMapper.ToObject<S_RECV_MITAMA_GET_DATA>(_text);
		case Proto.PROTO_COLLABO:		return JsonMapper.ToObject<S_RECV_COLLABO_DATA>(_text);
		case Proto.PROTO_EVOLUTION:		return JsonMapper.ToObject<S_RECV_EVOLUTION_DATA>(_text);
		case Proto.PROTO_MITAMA_READ:	return JsonMapper.ToObject<S_RECV_MITAMA_READ_DATA>(_text);
		case Proto.PROTO_MITAMA_FAVORITE:return JsonMapper.ToObject<S_RECV_MITAMA_FAVORITE_DATA>(_text);
		case Proto.PROTO_FREE_LOT:		return JsonMapper.ToObject<S_RECV_FREE_LOT_DATA>(_text);
		case Proto.PROTO_CHARGE_LOT:	return JsonMapper.ToObject<S_RECV_CHARGE_LOT_DATA>(_text);
		case Proto.PROTO_UNITE_LOT:		return JsonMapper.ToObject<S_RECV_UNITE_LOT_DATA>(_text);
		case Proto.PROTO_EVENT_LOT:		return JsonMapper.ToObject<S_RECV_EVENT_LOT_DATA>(_text);
		case Proto.PROTO_CHARGE_PREPARE:return JsonMapper.ToObject<S_RECV_CHARGE_PREPARE_DATA>(_text);
		case Proto.PROTO_CHARGE:		return JsonMapper.ToObject<S_RECV_CHARGE_DATA>(_text);
		case Proto.PROTO_FRIEND_GAIN:	return JsonMapper.ToObject<S_RECV_FRIEND_GAIN_DATA>(_text);
		case Proto.PROTO_FRIEND_REMOVE:	return JsonMapper.ToObject<S_RECV_FRIEND_REMOVE_DATA>(_text);
		case Proto.PROTO_FRIEND_APPROVAL:return JsonMapper.ToObject<S_RECV_FRIEND_APPROVAL_DATA>(_text);
		case Proto.PROTO_FRIEND_SEARCH:	return JsonMapper.ToObject<S_RECV_FRIEND_SEARCH_DATA>(_text);
		case Proto.PROTO_FRIEND_REQUEST:return JsonMapper.ToObject<S_RECV_FRIEND_REQUEST_DATA>(_text);
		case Proto.PROTO_FRIEND_PERMIT:	return JsonMapper.ToObject<S_RECV_FRIEND_PERMIT_DATA>(_text);
		case Proto.PROTO_FRIEND_REFUSE:	return JsonMapper.ToObject<S_RECV_FRIEND_REFUSE_DATA>(_text);
		case Proto.PROTO_PRIEND_READ:	return JsonMapper.ToObject<S_RECV_FRIEND_READ_DATA>(_text);
		case Proto.PROTO_FRIEND_FAVORITE:return JsonMapper.ToObject<S_RECV_FRIEND_FAVORITE_DATA>(_text);
		case Proto.PROTO_PRESENTS_GAIN:	return JsonMapper.ToObject<S_RECV_PRESENTS_GAIN_DATA>(_text);
		case Proto.PROTO_PRESENTS_RECEIVE:		return JsonMapper.ToObject<S_RECV_PRESENTS_RECEIVE_DATA>(_text);
		case Proto.PROTO_PRESENTS_RECEIVE_PARTS:return JsonMapper.ToObject<S_RECV_PRESENTS_RECEIVE_PARTS_DATA>(_text);
		case Proto.PROTO_PRESENTS_RECEIVE_ALL:	return JsonMapper.ToObject<S_RECV_PRESENTS_RECEIVE_ALL_DATA>(_text);
		case Proto.PROTO_MESSAGE_GAIN:	return JsonMapper.ToObject<S_RECV_MESSAGE_GAIN_DATA>(_text);
		case Proto.PROTO_MESSAGE_REMOVE:return JsonMapper.ToObject<S_RECV_MESSAGE_REMOVE_DATA>(_text);
		case Proto.PROTO_MESSAGE_REMOVE_ALL:return JsonMapper.ToObject<S_RECV_MESSAGE_REMOVE_ALL_DATA>(_text);
		case Proto.PROTO_MESSAGE_PROTECT:	return JsonMapper.ToObject<S_RECV_MESSAGE_PROTECT_DATA>(_text);
		case Proto.PROTO_MESSAGE_READ:	return JsonMapper.ToObject<S_RECV_MESSAGE_READ_DATA>(_text);
		case Proto.PROTO_MESSAGE_SEND:	return JsonMapper.ToObject<S_RECV_MESSAGE_SEND_DATA>(_text);
		case Proto.PROTO_JOB_COMMAND:	return JsonMapper.ToObject<S_RECV_JOB_COMMAND_DATA>(_text);
		case Proto.PROTO_SPECIAL_COMMAND: return JsonMapper.ToObject<S_RECV_SPECIAL_COMMAND_DATA>(_text);
		case Proto.PROTO_TERRITORY:		return JsonMapper.ToObject<S_RECV_TERRITORY_DATA>(_text);
		case Proto.PROTO_AREA:			return JsonMapper.ToObject<S_RECV_AREA_DATA>(_text);
		case Proto.PROTO_JOB:			return JsonMapper.ToObject<S_RECV_JOB_DATA>(_text);
		case Proto.PROTO_SPECIAL_AREA:	return JsonMapper.ToObject<S_RECV_SPECIAL_AREA_DATA>(_text);
		case Proto.PROTO_SPECIAL_JOB:	return JsonMapper.ToObject<S_RECV_SPECIAL_JOB_DATA>(_text);
		case Proto.PROTO_EVENT_AREA:	return JsonMapper.ToObject<S_RECV_EVENT_AREA_DATA>(_text);
		case Proto.PROTO_EVENT_JOB:		return JsonMapper.ToObject<S_RECV_EVENT_JOB_DATA>(_text);
		case Proto.PROTO_TUTORIAL:		return JsonMapper.ToObject<S_RECV_TUTORIAL_DATA>(_text);
		case Proto.PROTO_EVENT:			return JsonMapper.ToObject<S_RECV_EVENT_DATA>(_text);
		case Proto.PROTO_START_BATTLE:	return JsonMapper.ToObject<S_RECV_START_BATTLE_DATA>(_text);
		case Proto.PROTO_MIDDLE_BATTLE: return JsonMapper.ToObject<S_RECV_MIDDLE_BATTLE_DATA>(_text);
		case Proto.PROTO_END_BATTLE:	return JsonMapper.ToObject<S_RECV_END_BATTLE_DATA>(_text);
		case Proto.PROTO_RESTART_BATTLE:return JsonMapper.ToObject<S_RECV_RESTART_BATTLE_DATA>(_text);
		case Proto.PROTO_INVITE_INFO:	return JsonMapper.ToObject<S_RECV_INVITE_INFO_DATA>(_text);
		case Proto.PROTO_INVITE:		return JsonMapper.ToObject<S_RECV_INVITE_DATA>(_text);
		case Proto.PROTO_SERIAL:		return JsonMapper.ToObject<S_RECV_SERIAL_DATA>(_text);
		case Proto.PROTO_SERIAL_KIWAMI:	return JsonMapper.ToObject<S_RECV_SERIAL_KIWAMI_DATA>(_text);
		case Proto.PROTO_CHANGE:		return JsonMapper.ToObject<S_RECV_CHANGE_DATA>(_text);
		case Proto.PROTO_RECOVERY:		return JsonMapper.ToObject<S_RECV_RECOVERY_DATA>(_text);
		case Proto.PROTO_CONTINUE:		return JsonMapper.ToObject<S_RECV_CONTINUE_DATA>(_text);
		case Proto.PROTO_MITAMA_LIMIT:	return JsonMapper.ToObject<S_RECV_MITAMA_LIMIT_DATA>(_text);
		case Proto.PROTO_FRIEND_LIMIT:	return JsonMapper.ToObject<S_RECV_FRIEND_LIMIT_DATA>(_text);
		case Proto.PROTO_TRAINING:		return JsonMapper.ToObject<S_RECV_TRAINING_DATA>(_text);
		case Proto.PROTO_EXEC_TRAINING:	return JsonMapper.ToObject<S_RECV_EXEC_TRAINING_DATA>(_text);
		case Proto.PROTO_START_TRAINING:return JsonMapper.ToObject<S_RECV_START_TRAINING_DATA>(_text);
		case Proto.PROTO_END_TRAINING:	return JsonMapper.ToObject<S_RECV_END_TRAINING_DATA>(_text);
		case Proto.PROTO_RESTART_TRAINING:return JsonMapper.ToObject<S_RECV_RESTART_TRAINING_DATA>(_text);
		case Proto.PROTO_RANKING_HISTORY:return JsonMapper.ToObject<S_RECV_RANKING_HISTORY_DATA>(_text);
		case Proto.PROTO_RANKING_TOTAL: return JsonMapper.ToObject<S_RECV_RANKING_TOTAL_DATA>(_text);
		case Proto.PROTO_RANKING_DAILY: return JsonMapper.ToObject<S_RECV_RANKING_DAILY_DATA>(_text);
		case Proto.PROTO_BANNER_URL:	return JsonMapper.ToObject<S_RECV_BANNER_URL_DATA>(_text);		
		case Proto.PROTO_BRANCH_AREA:	return JsonMapper.ToObject<S_RECV_BRANCH_AREA_DATA>(_text);								
		case Proto.PROTO_BRANCH_JOB:	return JsonMapper.ToObject<S_RECV_BRANCH_JOB_DATA>(_text);								
		case Proto.PROTO_TITLE_BANNER:	return JsonMapper.ToObject<S_RECV_TITLE_BANNER_DATA>(_text);
		case Proto.PROTO_TICKET_LOT:	return JsonMapper.ToObject<S_RECV_TICKET_LOT_DATA>(_text);
		case Proto.PROTO_TICKET_BANNER_URL:	return JsonMapper.ToObject<S_RECV_TICKET_BANNER_URL_DATA>(_text);		
		case Proto.PROTO_PUSH_NOTICE:	return JsonMapper.ToObject<S_RECV_PUSH_NOTICE_DATA>(_text);								
		case Proto.PROTO_SERIAL_LINK:	return JsonMapper.ToObject<S_RECV_SERIAL_LINK_DATA>(_text);	
		case Proto.PROTO_TITLE_BANNER_DISP:	return JsonMapper.ToObject<S_RECV_TITLE_BANNER_DISP_DATA>(_text);
		case Proto.PROTO_DB_RESET:			return JsonMapper.ToObject<S_RECV_DB_RESET_DATA>(_text);
		case Proto.PROTO_DB_PLAYER_LEVEL:	return JsonMapper.ToObject<S_RECV_DB_PLAYER_LEVEL_DATA>(_text);
		case Proto.PROTO_DB_PLAYER_HAKU:	return JsonMapper.ToObject<S_RECV_DB_PLAYER_HAKU_DATA>(_text);
		case Proto.PROTO_DB_PLAYER_HOUGYOKU:	return JsonMapper.ToObject<S_RECV_DB_PLAYER_HOUGYOKU_DATA>(_text);
		case Proto.PROTO_DB_PLAYER_FRIENDSHIP:	return JsonMapper.ToObject<S_RECV_DB_PLAYER_FRIENDSHIP_DATA>(_text);
		case Proto.PROTO_DB_MITAMA_LEVEL:	return JsonMapper.ToObject<S_RECV_DB_MITAMA_LEVEL_DATA>(_text);
		case Proto.PROTO_DB_MITAMA_PARTS:	return JsonMapper.ToObject<S_RECV_DB_MITAMA_PARTS_DATA>(_text);
		case Proto.PROTO_DB_MITAMA_ALL:		return JsonMapper.ToObject<S_RECV_DB_MITAMA_ALL_DATA>(_text);
		case Proto.PROTO_DB_JOB_OPEN:		return JsonMapper.ToObject<S_RECV_DB_JOB_OPEN_DATA>(_text);
		case Proto.PROTO_DB_TRAINING_OPEN:	return JsonMapper.ToObject<S_RECV_DB_TRAINING_OPEN_DATA>(_text);
		case Proto.PROTO_DB_MITAMA_AWAKE:	return JsonMapper.ToObject<S_RECV_DB_MITAMA_AWAKE_DATA>(_text);
		case Proto.PROTO_DB_MITAMA_GET:		return JsonMapper.ToObject<S_RECV_DB_MITAMA_GET_DATA>(_text);
		case Proto.PROTO_DB_LOT:			return JsonMapper.ToObject<S_RECV_DB_LOT_DATA>(_text);
		case Proto.PROTO_DB_TICKET_GET:		return JsonMapper.ToObject<S_RECV_DB_TICKET_GET_DATA>(_text);
		// A protocol missing from this switch yields null even when the server replied
		// successfully, which looks the same to callers as a failed request.
		default:						return null;
		}
	}
}

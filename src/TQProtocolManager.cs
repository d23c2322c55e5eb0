/*
 * Sends one server protocol at a time and routes each reply to handlers registered for that
 * protocol. Callers register a success and an error handler, then call Send, which stores the
 * protocol and parameter and enters the sending state. On the next Update the state's coroutine
 * name is looked up and CoSending starts; it hands the request to TQWebProtocol, waits for it,
 * returns to idle, removes both handlers and calls one of them. The web object and handler tables
 * are created only in Init, which the singleton accessor never calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TQProtocolManager : MonoBehaviour
{
	/**************************************************************************
	**	サブステートリスト
	**************************************************************************/
	public enum State{
		/// <summary>
		/// Values double as indices into s_coroutine, so each state needs an entry there in the
		/// same order; STATE_NONE shares 0 with STATE_START, and STATE_SENDING is 1, which selects
		/// CoSending.
		/// </summary>
		STATE_START,
		STATE_NONE = STATE_START,
		STATE_SENDING,		// HTTP通信
	};
	
	/**************************************************************************
	**	コールバック関数リスト
	**************************************************************************/
	public delegate bool CallBackProtocol( Proto _proto, System.Object _param );
	
	/**************************************************************************
	** 定数
	**************************************************************************/
	public static string[] s_coroutine =
	{
		string.Empty,										// 何もしない
		"CoSending",										// 送信
	};
	
	
	//////////////////////////////////////////////////////////////////////////////
	/// シングルトン
	////////////////////////////////////////////////////////////////////////////
	private static TQProtocolManager _instance = null;
	/// <summary>
	/// Uses an existing component first, then a prefab loaded from prefab/script/TQProtocolManager,
	/// then a bare GameObject; a newly made one is parented under a persistent Managers object,
	/// created if absent.
	/// </summary>
	public static TQProtocolManager Instance{
		get{
			if ( _instance == null ) {
				_instance = FindObjectOfType( typeof(TQProtocolManager) ) as TQProtocolManager;
				if ( _instance == null ) {
					string wPath = "prefab/script/" + typeof(TQProtocolManager).ToString();
					UnityEngine.Object wPrefab = Resources.Load( wPath );
					GameObject wObject = ( wPrefab != null ) ? Instantiate( wPrefab ) as GameObject : null;
					if( wObject != null ){
						_instance = wObject.GetComponent<TQProtocolManager>();
					}
					if( _instance == null ){
						wObject = new GameObject( typeof(TQProtocolManager).ToString() );
						_instance = wObject.AddComponent<TQProtocolManager>();
					}
					GameObject Managers = GameObject.Find( "Managers" );
					if( Managers == null ) {
						Managers = new GameObject( "Managers" );
					}
					DontDestroyOnLoad( Managers );
					_instance.transform.parent = Managers.transform;
				}
				_instance.InitImpl();
			}
			return _instance;
		}
	}
	
	///<summary>サブステート</summary>
	private State m_state = State.STATE_START;
	/// <summary>
	/// Name of the coroutine Update last started; it begins as null and ChangeState resets it to
	/// empty.
	/// </summary>
	private string m_coroutine;
	///<summary>通信サーバーインスタンス</summary>
	private TQWebProtocol m_web;
	///<summary>送信中のプロトコル</summary>
	private Proto m_protocol;
	///<summary>送信パラメータ</summary>
	private System.Object m_object;
	///<summary>コールバック関数テーブル</summary>
	private Dictionary<Proto, CallBackProtocol> m_callback;
	///<summary>エラー時用コールバック関数テーブル</summary>
	private Dictionary<Proto, CallBackProtocol> m_callback_error;
	
	/*************************************************************************/
	///*
	///	初期化
	///*/
	/*************************************************************************/
	public void Init()
	{
		// Must run before RegistCallBack, Send or the first Update, since all of them use these
		// objects.
		m_web		= new TQWebProtocol();
		m_callback		= new Dictionary<Proto, CallBackProtocol>();
		m_callback_error	= new Dictionary<Proto, CallBackProtocol>();
	}
	
	/*************************************************************************/
	///*
	///	プロトコル返却時コールバック関数をセット
	///*/
	/*************************************************************************/
	public static void RegistCallBack( Proto _proto, CallBackProtocol _callback, CallBackProtocol _error )
	{
		Instance.RegistCallBackInternal( _proto, _callback, _error );
	}
	
	/*************************************************************************/
	///*
	///	プロトコル送信予約
	///*/
	/*************************************************************************/
	public static void Send( Proto _proto, System.Object _param )
	{
		Instance.SendInternal( _proto, _param );
	}
	
	/*************************************************************************/
	///*
	///	通信中か
	///*/
	/*************************************************************************/
	public bool IsConnecting()
	{
		// True from the moment Send is accepted, including the frame before CoSending starts,
		// until the reply arrives.
		if( m_state != State.STATE_SENDING ) {
			return false;
		} else {
			return true;
		}
	}
	
	/*************************************************************************/
	///*
	///	初期化・コルーチン
	///*/
	/*************************************************************************/
	// Use this for initialization
	void Start ()
	{
	}
	
	/*************************************************************************/
	///*
	///	ステートからコルーチン呼び出し
	///*/
	/*************************************************************************/
	// Update is called once per frame
	void Update ()
	{
		// Drives the web request every frame in every state; CoSending only polls its IsDone.
		m_web.Update();
		
		// ステート推移
		string wCoroutine = s_coroutine[(int)m_state];
		// Starts a coroutine only when the state names one that differs from the last started,
		// e.g. after Send: state 1 gives CoSending, m_coroutine is empty, so it starts once and
		// later frames skip it.
		if ( wCoroutine != string.Empty && wCoroutine != m_coroutine ) {
			StopCoroutine( m_coroutine );
			StartCoroutine( wCoroutine );
			m_coroutine = wCoroutine;
		}
	}
	
	/*************************************************************************/
	///*
	///	コントローラ初期設定を行う
	///*/
	/*************************************************************************/
	void InitImpl()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	/*************************************************************************/
	///*
	///	プロトコルCallBack関数をすべてセットする
	///*/
	/*************************************************************************/
	void RegistCallBackInternal( Proto _proto, CallBackProtocol _callback, CallBackProtocol _error )
	{
		// Dictionary.Add throws on an existing key, so the old pair is removed first; both tables
		// change together, so checking one is enough.
		if( m_callback.ContainsKey( _proto ) ){
			m_callback.Remove( _proto );
			m_callback_error.Remove( _proto );
			Debug.Log( "Over write callback ... done. " + _proto.ToString() );
		}

		m_callback.Add( _proto, _callback );
		m_callback_error.Add( _proto, _error );
	}

	/*************************************************************************/
	///*
	///	プロトコル送信予約
	///*/
	/*************************************************************************/
	void SendInternal( Proto _proto, System.Object _param )
	{
		// The protocol and parameter live in single fields, so a second Send, even in the same
		// frame as the first, is logged and dropped.
		if( m_state == State.STATE_SENDING ){
			Debug.LogError( "送信中です、プロトコルが破棄されました:"+_proto );
			return;
		}
		m_protocol = _proto;
		m_object = _param;
		ChangeState( State.STATE_SENDING );
	}

	/*************************************************************************/
	///*
	///	ステート変遷
	///*/
	/*************************************************************************/
	void ChangeState( State _state )
	{
		m_state = _state;
		if ( m_coroutine != string.Empty ) {
			StopCoroutine( m_coroutine );
		}	//**!_state 初期状態で毎フレームUpdateが呼び出されるまでコルーチンを呼ばないようにする
		// Clearing the name makes the next Update see a mismatch, so the new state's coroutine
		// starts on that frame, not inside this call.
		m_coroutine = string.Empty;
	}
	
	/*************************************************************************/
	///*
	///	プロトコル送信待ち
	///*/
	/*************************************************************************/
	IEnumerator CoSending()
	{
		Proto wProto = m_protocol;
		m_web.Send( wProto, m_object );
		while( m_web.IsDone() == false ){
			yield return null;
		}
		Debug.Log( "done protocol. => " + wProto );
		
		JSONPack pack = m_web.GetJSONPack();
		// Returning to idle before the handlers run lets a handler call Send straight away; that
		// request then starts on the following Update.
		ChangeState( State.STATE_START );
		// Handlers are one-shot: both are removed after each reply, so a protocol must be
		// registered again before every Send.
		CallBackProtocol wCallback = m_callback[wProto];
		CallBackProtocol wError = m_callback_error[wProto];
		// ハンドラテーブルから破棄
		m_callback.Remove( wProto );
		m_callback_error.Remove( wProto );
		Debug.Log( "Remove callback ... done. " + wProto.ToString() );
	  	if( pack != null && pack.m_result == 0 ){
		  		// Handlers must be registered before Send. A missing entry throws at the lookup above,
		  		// and for a null pack or a non-zero result the error handler is called instead.
		  		wCallback( wProto, pack );
	  	} else {
 			if( pack == null ){
				Debug.Log( "pack is null" );
			} else {
					Debug.Log( "Protocol Error => Proto[" + wProto + "] Result[" + (ProtoResult)pack.m_result + "]" );
			}
			// The error handler must cope with a null pack.
			wError( wProto, pack );
	  	}
		
		yield return null;
	}
}

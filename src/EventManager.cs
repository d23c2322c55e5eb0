/*
 * Drives a scripted event: a lazily created singleton owns the event GameObject, loads each
 * event's message and script text from asset bundles into static data that other controllers read,
 * and steps through the script's commands. Loading coroutines hand data over through the static
 * fields and a shared completion flag. RequestResourceLoad does nothing until a requested build is
 * complete (IsFinishBuild true). EventStart begins execution, and Update then advances commands
 * each frame until IsEventFinish. SendEventEnd reports the finished event to the server, and the
 * network callbacks move NetState, which is public for callers to read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventManager : MonoBehaviour
{
	/// <summary>
	/// Progress of the end-of-event server notification. SendEventEnd sets RUNNING while a reply is
	/// awaited, success callbacks set FINISH, and the retry dialog sets READY or RETURN_TITLE.
	/// </summary>
	public enum E_NET_STATE
	{
		NONE = 0,
		READY,
		RUNNING,
		FINISH,
		RETURN_TITLE,
		WAIT,
	}

	//////////////////////////////
	// シングルトンの定義
	//////////////////////////////
	private static EventManager m_Instance = null;
	/// <summary>
	/// Host object for the manager and its controller components. Init and RequestResourceLoad
	/// attach controllers here, and DestroyAll destroys it and clears the reference.
	/// </summary>
	private static GameObject m_objEventManager = null;

	//////////////////////////////////////////////////
	// ゲームオブジェクトの取得
	//////////////////////////////////////////////////
	public GameObject GameObjectEventManager
	{
		get { return m_objEventManager; }
	}
	//////////////////////////////////////////////////
	// シングルトンの取得
	//////////////////////////////////////////////////
	public static EventManager Instance
	{
		// Creates the host object on first use, then reuses any EventManager already in the scene,
		// and only if none exists adds one to the host object. After DestroyAll clears both
		// statics, the next access builds a fresh pair.
		get {
			if (m_objEventManager == null) {
				// ゲームオブジェクトが生成されていなかったら生成する
				m_objEventManager = new GameObject(typeof(EventManager).ToString());
			}
			if (m_Instance == null) {
				// インスタンスが空だったらシーンをくまなく検索して取得する
				m_Instance = FindObjectOfType(typeof(EventManager)) as EventManager;
				if (m_Instance == null) {
					// シーン上に存在しなかったらEventManagerコンポーネントをアタッチして取得する
					m_Instance = m_objEventManager.AddComponent<EventManager>();
				}
			}
			return m_Instance;
		}
	}

	//////////////////////////////
	// データ管理
	//////////////////////////////
	public static FArrayEventMsgData m_MsgData;
	/// <summary>
	/// Static so that EventStillController and other code can read the current event's script
	/// through the class. The loader coroutines write these fields, and ReserveEventDataImpl
	/// briefly borrows them.
	/// </summary>
	public static FArrayEventScriptData m_ScriptData;

	/// <summary>
	/// Holds the message and script data of one event so that a reserved event can later be
	/// restored into the static fields.
	/// </summary>
	private class EventDataPacker
	{
		public FArrayEventMsgData msgData;
		public FArrayEventScriptData scrData;

		public EventDataPacker()
		{

		}

		public void Set( FArrayEventMsgData msg, FArrayEventScriptData scr )
		{
			this.msgData = msg;
			this.scrData = scr;
		}
	}

	// チャラ管理
	public EventCharaController m_CharaCtrl;
	// 背景管理
	public EventBgController m_BgCtrl;
	// ミニカードイラスト
	public EventStillController m_StillCtrl;
	// イベントメッセージウィンドウ制御
	public EventMsgWindow m_winMessage;
	// コマンド制御
	public EventCommand m_Command;
	// 予約中のイベントID
	ushort nowEventID = 0;

	// コマンド位置
	private int m_nCurrentCmdIndex = -1;
	/// <summary>
	/// -1 means no event is running, which makes Update return at once. EventStart sets the next
	/// index to 0, and Update copies next into current when a new command begins.
	/// </summary>
	private int m_nNextCmdIndex = -1;

	// イベント進行状態
	E_NET_STATE m_eNetState = E_NET_STATE.NONE;
	public E_NET_STATE NetState
	{
		get { return m_eNetState; }
		set { m_eNetState = value; }
	}

	//////////////////////////////
	// 破棄チェッカー
	// DontDestroyを用いているため特定の地点でDestroyされた
	// かを検出するにはフラグを用いて処理するしかない
	//////////////////////////////
	static bool isDestroyFlag = true;

	//////////////////////////////
	// イベントの初期化
	// 制御に使うコンポーネント群を初期化する
	//////////////////////////////
	public void Init(ushort _unEventID)
	{
		// Clears the destroy flag and takes reserved data if the static fields are empty, then
		// gets or adds each controller on the host object and initializes it. LoadEventData is
		// empty, so data only comes from the reserve dictionary or a later BuildEventData.
		isDestroyFlag = false;
		nowEventID = _unEventID;

		this.LoadEventData(_unEventID);
		// When either static field is null, both are replaced with the reserved pair; a complete
		// pair already in place is kept.
		if (reserveEventData.ContainsKey(_unEventID)) {
			// 予約リストに見つかった
			if (m_MsgData == null || m_ScriptData == null) {
				// 念のためにデータがなかったら使う
				m_MsgData = reserveEventData[_unEventID].msgData;
				m_ScriptData = reserveEventData[_unEventID].scrData;
			}
		}

		m_CharaCtrl = m_objEventManager.GetComponent<EventCharaController>();
		if (m_CharaCtrl == null) {
			m_CharaCtrl = m_objEventManager.AddComponent<EventCharaController>();
		}
		m_CharaCtrl.Init();

		m_BgCtrl = m_objEventManager.GetComponent<EventBgController>();
		if (m_BgCtrl == null) {
			m_BgCtrl = m_objEventManager.AddComponent<EventBgController>();
		}
		m_BgCtrl.Init();

		m_StillCtrl = m_objEventManager.GetComponent<EventStillController>();
		if (m_StillCtrl == null) {
			m_StillCtrl = m_objEventManager.AddComponent<EventStillController>();
		}
		m_StillCtrl.Init();


		m_winMessage = m_objEventManager.GetComponent<EventMsgWindow>();
		if (m_winMessage == null) {
			m_winMessage = m_objEventManager.AddComponent<EventMsgWindow>();
		}
		m_winMessage.Init();


		m_Command = m_objEventManager.GetComponent<EventCommand>();
		if (m_Command == null) {
			m_Command = m_objEventManager.AddComponent<EventCommand>();
		}
		m_Command.Init();

		// Resetting both flags makes IsFinishBuild report true until a new build is requested.
		this.isReuqestEventBuild = false;
		this._isDataBuild = false;
	}

	/// <summary>
	/// Loaded data keyed by event ID. UnloadEventData only logs its keys, so entries stay until the
	/// manager itself is destroyed.
	/// </summary>
	private Dictionary<ushort, EventDataPacker> reserveEventData =
		new Dictionary<ushort, EventDataPacker>();
	/// <summary>
	/// _isDataBuild marks a requested build as complete, _isDataBuildImpl is the handshake between
	/// a loader coroutine and the coroutine waiting on it, and isReuqestEventBuild marks that a
	/// build was requested at all.
	/// </summary>
	private bool _isDataBuild = false;
	private bool _isDataBuildImpl = false;
	private bool isReuqestEventBuild = false;

	/// <summary>
	/// A reserved event is restored into the static fields at once and marked built. Any other ID
	/// starts LoadEventDataImpl, and IsFinishBuild stays false until that coroutine finishes.
	/// </summary>
	public void BuildEventData( ushort _unEventID )
	{
		this.isReuqestEventBuild = true;

		if (this.reserveEventData.ContainsKey(_unEventID))
		{
			m_MsgData = this.reserveEventData[_unEventID].msgData;
			m_ScriptData = this.reserveEventData[_unEventID].scrData;
			this._isDataBuild = true;
		}
		else
		{
			this._isDataBuild = false;
			StartCoroutine( this.LoadEventDataImpl(_unEventID) );
		}
	}

	// 指定したイベントのデータを予め読んで辞書に置いておく
	public void ReserveEventData( ushort[] evendIDs )
	{
		// A null array is ignored and leaves the build flags untouched.
		if (evendIDs != null) {
			this.isReuqestEventBuild = true;
			this._isDataBuild = false;
			StartCoroutine( this.ReserveEventDataImpl(evendIDs) );
		}
	}

	private IEnumerator ReserveEventDataImpl( ushort[] evendIDs )
	{
		int i = 0;
		for (i = 0 ; i < evendIDs.Length ; i ++)
		{
			// IDs already reserved are skipped, including a repeat later in the same array,
			// because the entry is added within the same pass.
			var _unEventID = evendIDs[i];
			// 読み込み済み
			if (this.reserveEventData.ContainsKey(_unEventID)) { continue; }

			{
				// msg
				var msgBundleName = string.Format("T_EV_MSG_{0:00000}", _unEventID);
				// {0:00000} pads the ID to five digits, so event 42 gives T_EV_MSG_00042 and
				// EV_SCRIPT_00042.
				int _version = DataManager.GetAssetBundleVersion( msgBundleName );
				// The flag is cleared before the loader starts and polled once per frame, so the
				// message and script bundles load one after the other.
				this._isDataBuildImpl = false;
				StartCoroutine(this.LoadEventDataFromAB(msgBundleName, true, _version));
				while (!this._isDataBuildImpl) { yield return null; }
			}

			{
				// scr
				var strFileName = string.Format("EV_SCRIPT_{0:00000}", _unEventID);
				int _version = DataManager.GetAssetBundleVersion( strFileName );
				this._isDataBuildImpl = false;
				StartCoroutine(this.LoadEventDataFromAB(strFileName, false, _version));
				while (!this._isDataBuildImpl) { yield return null; }
			}

			{
				// store
				var edp = new EventDataPacker();
				// The pair is taken from the static fields the two loads just wrote.
				edp.Set( m_MsgData, m_ScriptData );
				this.reserveEventData.Add( _unEventID, edp );
			}
		}
		// Once every ID is stored, the static fields are cleared, so BuildEventData must restore
		// them before the event can run.
		this._isDataBuild = true;
		// 念のためにグローバル変数の解放
		m_MsgData = null;
		m_ScriptData = null;
		yield return null;
	}

	public bool IsFinishBuild()
	{
		// With no build requested this returns true, so callers that never request one are not
		// blocked.
		return (this.isReuqestEventBuild == true)
			? this._isDataBuild : true;
	}

	public void RequestResourceLoad()
	{
		// Does nothing until a requested build has finished, because the controllers read
		// EventManager.m_ScriptData to decide what to load.
		if (this.isReuqestEventBuild == true && _isDataBuild == true) {
			m_CharaCtrl = m_objEventManager.GetComponent<EventCharaController>();
			if (m_CharaCtrl == null) {
				m_CharaCtrl = m_objEventManager.AddComponent<EventCharaController>();
			}
			m_CharaCtrl.ReqeustResourceLoad();

			m_BgCtrl = m_objEventManager.GetComponent<EventBgController>();
			if (m_BgCtrl == null) {
				m_BgCtrl = m_objEventManager.AddComponent<EventBgController>();
			}
			m_BgCtrl.ReqeustResourceLoad();

			m_StillCtrl = m_objEventManager.GetComponent<EventStillController>();
			if (m_StillCtrl == null) {
				m_StillCtrl = m_objEventManager.AddComponent<EventStillController>();
			}
			m_StillCtrl.ReqeustResourceLoad();
		}
	}

	/// <summary>
	/// Waits for the bundle, registering an async download if it isn't loaded yet. It then reads
	/// the TextAsset named like the bundle and parses it into the message or script static field.
	/// Finally it unloads the bundle and sets _isDataBuildImpl for the waiting caller.
	/// </summary>
	private IEnumerator LoadEventDataFromAB( string _bundleName, bool isMsgBuild ,int _ver)
	{
		string strExt = ".unity3d";

		// AssetBundleの取得
		AssetBundle _bundle = AssetBundleManager.GetAssetBundle(_bundleName ,_ver);
		// ロードされていない場合
		if (_bundle == null)
		{
			// ダウンロード＆ロードリクエストを入れる
			AssetBundleManager.RegDLRequest(_bundleName, _ver, strExt, AssetBundleManager.E_AB_REQUEST.ASYNC);
			// Polls once per frame, with no timeout, until the manager reports the bundle loaded.
			while (_bundle == null)
			{
				yield return null;
				_bundle = AssetBundleManager.GetAssetBundle(_bundleName,_ver);
			}
		}

		AssetBundleRequest _request = _bundle.LoadAsync(_bundleName, typeof(TextAsset));
		while (!_request.isDone)
		{
			yield return _request;
		}

		TextAsset _text = _request.asset as TextAsset;

		// データ作成
		if (isMsgBuild == true)
		{
			m_MsgData = new FArrayEventMsgData();
			m_MsgData.SetData(_text);
		}
		else
		{
			m_ScriptData = new FArrayEventScriptData();
			m_ScriptData.SetData(_text);
		}

		// 解放
		AssetBundleManager.Unload(_bundleName,_ver, false);

		// Set only after the data object is built, so the waiting caller can read the static field
		// at once.
		this._isDataBuildImpl = true;
		yield return null;
	}

	/// <summary>
	/// Loads one event's message bundle, then its script bundle, and marks the build complete.
	/// Unlike ReserveEventDataImpl, it leaves the data in the static fields and stores nothing in
	/// the dictionary.
	/// </summary>
	private IEnumerator LoadEventDataImpl(ushort _unEventID)
	{
		// msg
		{
			var msgBundleName = string.Format("T_EV_MSG_{0:00000}", _unEventID);
			int _version = DataManager.GetAssetBundleVersion( msgBundleName );
			this._isDataBuildImpl = false;
			StartCoroutine(this.LoadEventDataFromAB(msgBundleName, true, _version));
			while (!this._isDataBuildImpl) { yield return null; }
		}
		// scr
		{
			var strFileName = string.Format("EV_SCRIPT_{0:00000}", _unEventID);
			int _version = DataManager.GetAssetBundleVersion( strFileName );
			this._isDataBuildImpl = false;
			StartCoroutine(this.LoadEventDataFromAB(strFileName, false, _version));
			while (!this._isDataBuildImpl) { yield return null; }
		}
		// 完了フラグ
		this._isDataBuild = true;
	}

	private void LoadEventData(ushort _unEventID)
	{
	}

	void OnDestroy()
	{
		Debug.Log ("Call destroy");
	}

	private void UnloadEventData()
	{
		//////////////////////////////////////////////////
		//
		// 使用したデータの破棄
		//
		//////////////////////////////////////////////////
		//解放時にDictionaryの中身をログ出力する
		foreach (ushort p in this.reserveEventData.Keys) {
			Debug.Log(p);
		}
		Debug.Log("================================");
		// Resetting both indices to -1 stops Update from running commands.
		m_nCurrentCmdIndex = -1;
		m_nNextCmdIndex = -1;
		this.nowEventID = 0;
		m_MsgData = null;
		m_ScriptData = null;
	}

	//////////////////////////////////////////////////
	//
	// 指定されたイベントの実行開始
	// 
	//////////////////////////////////////////////////
	public void EventStart()
	{
		// イベント開始（コマンド位置をセットしてイベント進行を開始させる）
		m_nNextCmdIndex = 0;
		// Calling Update directly runs the first command, and any that finish at once, in this
		// same call rather than on the next frame.
		Update();
	}

	//////////////////////////////////////////////////
	//
	// イベント終了判定処理
	//
	//////////////////////////////////////////////////
	public bool IsEventFinish()
	{
		// 単純にコマンドのインデックス位置がコマンドの数を越えたら終了としている
		return (m_ScriptData != null) ?
			(m_ScriptData.NUM <= m_nNextCmdIndex) : true;
	}

	//////////////////////////////////////////////////
	//
	// Event.csから破棄されたかを呼び出すかフラグ処理
	//
	//////////////////////////////////////////////////
	public static bool IsDestroy()
	{
		// True from startup until Init, and again after DestroyParts.
		return isDestroyFlag;
	}

	//////////////////////////////
	// 
	// 指定インデックスのコマンドが存在するかを判定します
	// 
	//////////////////////////////
	private bool IsValidCommendIndex( int _nIndex )
	{
		// The valid range is 0 to NUM-1, so -1, the not-started value, is always invalid.
		// m_ScriptData must be non-null here.
		return ( (0 <= _nIndex) && (_nIndex < m_ScriptData.NUM) );
	}

	/// <summary>
	/// Setting the next index to NUM makes IsEventFinish true. For example, with a 10-command
	/// script next becomes 10, and the Update loop stops at its next check.
	/// </summary>
	public void ForcedTerminate()
	{
		// コマンド最大数でイベントが強制的に終了する
		m_nNextCmdIndex = m_ScriptData.NUM;
	}

	//////////////////////////////////////////////////
	//
	// 指定されたインデックスのコマンドを実行する
	// コマンドが無い場合は無視し、エラーログを表示する
	//
	//////////////////////////////////////////////////
	public void ExecuteCommand()
	{
		// An out-of-range index only logs an error; the index is still passed to the command.
		if (IsValidCommendIndex(m_nCurrentCmdIndex) == false)
		{
			Debug.LogError("EventManager.ExecuteCommand() : 終了コマンドがありません");
		}
		m_Command.Execute(m_nCurrentCmdIndex);
	}

	//////////////////////////////
	// 
	// 現在実行中のコマンドを取得します
	// 
	//////////////////////////////
	public EventCommand.eEventCommand GetCurrentCommand()
	{
		// Returns Invalid before the event starts or after it runs past the end, which keeps
		// EventMsgWindow.Update idle.
		EventCommand.eEventCommand eCmd = EventCommand.eEventCommand.Invalid;

		if (IsValidCommendIndex(m_nCurrentCmdIndex) == true)
		{
			eCmd = m_ScriptData.GetCommandID(m_nCurrentCmdIndex);
		}
		return eCmd;
	}

	//////////////////////////////////////////////////
	//
	// 主要処理
	// 現在実行中のコマンドの終了チェックの処理
	// 指定インデックスのコマンドの実行
	//
	//////////////////////////////////////////////////
	public void Update()
	{
		// -1 means EventStart has not run or the event was unloaded.
		if (m_nNextCmdIndex == -1)
		{
			return;
		}

		if(m_Command != null)
		{
			m_Command.WaitTimeUpdate();
		}

		// Each pass starts a new command when the index changed, then checks whether it has
		// finished. Finished commands chain directly, so several instant commands can run in one
		// frame, and the loop breaks on the first command still in progress.
		while (IsEventFinish() == false)
		{
			if (m_nCurrentCmdIndex != m_nNextCmdIndex)
			{
				// 新コマンド
				m_nCurrentCmdIndex = m_nNextCmdIndex;

				// コマンド実行：コマンドの初期化処理として動作する
				ExecuteCommand();
			}

			// 終了チェック
			if(m_Command.IsFinish(m_nCurrentCmdIndex) == true)
			{
				// コマンド実行：現在のコマンドの終了時の処理として動作する
				m_nNextCmdIndex = m_Command.GetNextCommandIndex(m_nCurrentCmdIndex);
				// The next index was read above, before OnFinish runs for the command that just
				// ended.
				m_Command.OnFinish(m_nCurrentCmdIndex);

			}
			else
			{
				// 終了する
				break;
			};
		}
	}

	//////////////////////////////
	// 
	// イベントの終了
	// 指定の画面へ遷移する
	// 
	//////////////////////////////
	public void ChangeScene(SceneType eNextScene)
	{
		// INVALID_SCENE_TYPE means no scene change is requested.
		if (eNextScene == SceneType.INVALID_SCENE_TYPE)
		{
			return;
		}

		SceneManager.Instance.RequestChangeScene(eNextScene, false);
	}

	//////////////////////////////
	// 
	// Eventを全て破棄する
	// DontDestroyで動作するものなので見えなくしても
	// ゲームオブジェクトを削除しない限りは内容が抵触
	// するため全て破棄する
	// 
	//////////////////////////////
	public void DestroyAll()
	{
		// Parts are torn down first because DestroyParts still needs the controller references.
		// Then the host object, the command's object, the instance and this component are
		// destroyed, and the statics are cleared so Instance rebuilds on next access.
		DestroyParts();

		// 解放
		GameObject.Destroy(m_objEventManager.gameObject);
		m_objEventManager = null;
		GameObject.Destroy(m_Command.gameObject);
		m_Command = null;
		GameObject.Destroy(m_Instance);
		m_Instance = null;
		GameObject.Destroy(this);
	}

	// 途中で破棄しても、DontDestroyされたものが復活するので
	// 破棄するためのフラグが必要になる
	public void DestroyParts()
	{
		// Set first so IsDestroy reports true while the parts are torn down. The command component
		// is not destroyed here.
		isDestroyFlag = true;
		//////////////////////////////////////////////////
		//
		// 各パーツ破棄
		//
		//////////////////////////////////////////////////
		m_CharaCtrl.Destroy();
		m_CharaCtrl = null;

		m_BgCtrl.Destroy();
		m_BgCtrl = null;

		m_StillCtrl.Destroy();
		m_StillCtrl = null;

		m_winMessage.Destroy();
		m_winMessage = null;

		this.UnloadEventData();
	}

	//////////////////////////////
	// 
	// イベント終了をサーバーへ通知します
	// チュートリアルイベントの通知も行いますが
	// チュートリアルが破棄されるまでは通知回数が０なので
	// 常に通知コマンドが送られてきます
	// 
	//////////////////////////////
	public void SendEventEnd()
	{
		// Special jobs finish at once without any server call.
		JobType eJobType = DeckManager.Instance.JobType;
		int nQuestID = DeckManager.Instance.questID;

		if(eJobType == JobType.JT_SPECIAL)
		{
			m_eNetState = E_NET_STATE.FINISH;
			return;
		}
		//////////////////////////////////////////////////
		// 
		// チュートリアル中はイベントの通知処理は無し
		// 
		//////////////////////////////////////////////////
		if (DataManager.GetVPlayer().TutorialCounter == 0)
		{
			// A tutorial counter of 0 sends the tutorial notification instead of the event one.
			NetUtil.Tutorial(CB_TUTORIAL_SUCCESS, CB_TUTORIAL_FAILED);
		}
		else
		{
			//////////////////////////////////////////////////
			// 
			// ジョブ（イベント）開始・終了通知
			// 
			//////////////////////////////////////////////////
			EventStatusType esType = EventStatusType.EST_START;
			// Only the job's start and end events are reported; any other event ID finishes
			// locally without a request.
			if(nowEventID == DataUtil.GetJobStartEventID(eJobType, nQuestID))
			{
				esType = EventStatusType.EST_OCCURRED_START;
			}
			else if(nowEventID == DataUtil.GetJobEndEventID(eJobType, nQuestID))
			{
				esType = EventStatusType.EST_OCCURRED_END;
			}
			else
			{
				m_eNetState = E_NET_STATE.FINISH;
				return;
			}
			// A false return opens a dialog offering a return to the title, and the code below
			// still runs.
			if(!NetUtil.Event(eJobType, (ushort)nQuestID, (byte)esType,
				CB_EVENT_SUCCESS, CB_EVENT_FAILED))
			{
				// ローカルデータ不正エラー はタイトルへ戻す
				UIManager.Instance.CreateYesNoDialog(NetErrorDialog.GetReturnTitleMessage(), CB_RETURN_TITLE, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
			}
		}
		// 通知結果が返ってくる前に画面をクリックしないようにする
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification( false );

		// RUNNING holds until a callback sets FINISH or a retry dialog answer sets READY or
		// RETURN_TITLE.
		m_eNetState = E_NET_STATE.RUNNING;
	}

	private bool CB_TUTORIAL_SUCCESS(Proto _proto, System.Object _param)
	{
		// Success ends the wait, removes the loading display and re-enables event notification
		// before the shared NetUtil callback runs.
		m_eNetState = E_NET_STATE.FINISH;
		//クリックできるようになる
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );

		// 基本のコールバックを呼ぶ
		return NetUtil.CB_TUTORIAL_SUCCESS(_proto, _param);
	}

	private bool CB_TUTORIAL_FAILED(Proto _proto, System.Object _param)
	{
		// Failure leaves the state at RUNNING and opens a retry dialog whose answer reaches
		// CB_RETRY. _param is cast to JSONPack with no check.
		JSONPack _json = (JSONPack)_param;
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );
		NetErrorDialog.RetryYesNoDialog(_json, this.CB_RETRY);

		// 基本のコールバックを呼ぶ
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	private bool CB_EVENT_SUCCESS(Proto _proto, System.Object _param)
	{
		m_eNetState = E_NET_STATE.FINISH;

		//クリックできるようになる
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );

		// 基本のコールバックを呼ぶ
		return NetUtil.CB_EVENT_SUCCESS(_proto, _param);
	}

	private bool CB_EVENT_FAILED(Proto _proto, System.Object _param)
	{
		JSONPack _json = (JSONPack)_param;

		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );
		NetErrorDialog.RetryYesNoDialog(_json, this.CB_RETRY);
		// 基本のコールバックを呼ぶ
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	void CB_RETRY(bool isYes)
	{
		// Yes sets READY, and No sets RETURN_TITLE.
		m_eNetState = (isYes) ? E_NET_STATE.READY : E_NET_STATE.RETURN_TITLE;
	}

	void CB_RETURN_TITLE(bool isYes)
	{
		// Inverts the answer, so Yes in the return-to-title dialog gives RETURN_TITLE and No gives
		// READY.
		CB_RETRY(!isYes);
	}
}

/*
 * Runs first-time user setup as a two-level state machine, advanced one step per OnUpdate call.
 * ePhase moves through an opening event, name entry, birthday entry, the SelectGosanke choice,
 * player creation and a closing event. eState moves each phase through loading, ready, running and
 * finish. Initialize must run first, because both fields start INVALID and OnUpdate has no case
 * for that. The collected name, date and index are sent together by CreatePlayerData. The network
 * callbacks then move the state to FINISH or back to READY, and reaching END requests the battle
 * scene.
 */
using UnityEngine;

//ユーザー設定のマネージャ
public class UserSettingManager : MonoBehaviour {

    //
	//	Type Define	
	//

	private enum ePhase
	{
		INVALID = -1,

		/// <summary>
		/// START and EV_OPENING_1 are both 0, so the switches use START. NextPhase increments this
		/// enum, so the declaration order is the phase order: 0 opening, 1 name, 2 birthday, 3
		/// EV_OPENING_2, 4 SEL_GOSANKE, 5 CREATE_USER_DATA, 6 EV_OPENING_3, 7 END.
		/// </summary>
		START = 0,
		EV_OPENING_1 = 0,				//起動時の最初のイベント
		NAME_INPUT = 1,				//名前入力
		BIRTHDAY_INPUT,				//生年月日
        EV_OPENING_2,					//三傑選択前のイベント
        SEL_GOSANKE,					//三傑選択
        CREATE_USER_DATA,				//ユーザーデータの送信
        EV_OPENING_3,					//三傑選択後のイベント
		
		END,
	}

	private enum eState
	{
		INVALID = -1,

		/// <summary>
		/// NextState increments this enum, so READY, RUNNING and FINISH must stay consecutive. The
		/// LOAD states are used only by the event phases.
		/// </summary>
		LOAD_FIRST = 0,
		WAIT_LOAD_FIRST = 1,
		LOAD,
		WAIT_LOAD,

		READY,
		RUNNING,
		FINISH,
	}

	//
	// Member Variables
	//
	//ユーザー設定の管理用
	private ePhase		m_ePhase = ePhase.INVALID;

	//ユーザー設定時の管理用ステート
	private eState		m_eState = eState.INVALID;

	//プレイヤー名
	string              m_strPlayerName = string.Empty;

	//誕生年
	private	int			m_nYear;

	//誕生月
	private	int			m_nMonth;

	//誕生日
	private	int			m_nDay;

	//三傑のインデックス
	private	int			m_nGosankeIndex = -1;

	//背景
	GameObject          m_objBG;

	//名前入力クラス
	InputName			m_InputName;

	//生年月日設定クラス
	InputBirthday		m_InputBirthDay;

	//
	// Member Functions
	//


	//
	// Interfaces
	//

	//初期化処理
	//bResume=再開フラグ(レジューム時=true,通常時=false)
	public void Initialize( bool bResume )
	{
		// Resume skips name, birthday, the SelectGosanke choice and creation, and plays only the
		// closing event.
		if ( bResume )	m_ePhase = ePhase.EV_OPENING_3;
		else			m_ePhase = ePhase.START;

		m_eState = eState.LOAD_FIRST;
	}

	//リソースのロードを始める
	public void RequestResourceLoad()
	{
		// Uses the same SCRIPT_ID that CreateBG later reads its background atlas with.
		const int	SCRIPT_ID = 9999;//スクリプトのID
		string		szPath    = EventUtil.GetEventBgAtlasName(SCRIPT_ID);
		AtlasManager.Instance.RequestResourceLoadAsync(szPath, AtlasManager.ResourceType.ATLAS,  null);
	}

	//イベントのIDを得る
	ushort GetEventID()
	{
        // Maps START to 1, EV_OPENING_2 to 2 and EV_OPENING_3 to 3, and every other phase to 0.
        // NextPhase relies on 0 to choose the starting state.
        ushort  unEventID = 0;

        switch ( m_ePhase )
		{
            case ePhase.START:			unEventID = 1;	break;
            case ePhase.EV_OPENING_2:	    unEventID = 2;	break;
            case ePhase.EV_OPENING_3:	    unEventID = 3;	break;
		}

		return unEventID;
	}

	//次のフェーズへ
	void NextPhase()
	{
		m_ePhase++;
		// Event phases restart at LOAD_FIRST and input phases at READY. For example, leaving the
		// opening event gives NAME_INPUT, whose ID is 0, so it starts at READY. END also gets
		// READY, but OnUpdate has no END case, so nothing runs after the scene request.
		m_eState = ( GetEventID() > 0 )? eState.LOAD_FIRST : eState.READY ;
		if ( m_ePhase == ePhase.END )
		{
			//ゲーム本編へシーン遷移
			SceneManager.Instance.RequestChangeScene(SceneType.ST_BATTLE);
		}
	}

	//次のステートへ
	void NextState()
	{
		m_eState++;
	}

	//背景生成
	void CreateBG()
	{
		const int	SCRIPT_ID = 9999;//スクリプトのID
        // The background sprite is centered at half the image size. A full-screen black fade mask
        // is made its child, so destroying m_objBG in DestroyBG also removes the mask.
        UIAtlas     uiAtlas = AtlasManager.Instance.GetEventBgAtlas(SCRIPT_ID);
        string      szName  = EventUtil.GetEventBgName(SCRIPT_ID);

		//背景生成
        UILayoutSprite uiBGLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, szName, UIManager.Instance.ImageWidth/2, UIManager.Instance.ImageHeight/2, false);
		uiBGLayout.uiAtlas = uiAtlas;
		m_objBG    = UIManager.Instance.CreateSprite(uiBGLayout);

		//フェード用マスク生成
        UILayoutSprite uiFadeMaskLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", UIManager.Instance.ImageWidth/2, UIManager.Instance.ImageHeight/2, UIManager.Instance.ImageWidth, UIManager.Instance.ImageHeight);
		GameObject objFadeMask = UIManager.Instance.CreateSprite(uiFadeMaskLayout);
		UISprite   fadeMask    = objFadeMask.GetComponent<UISprite>();
        fadeMask.color         = Color.black;
        fadeMask.alpha         = UIManager.Instance.DisableMaskAlpha;
        UIManager.RelateParentChild(m_objBG, objFadeMask);
	}

	//背景の削除
	void DestroyBG()
	{
		// Nulling the field makes a second call a no-op.
		if( m_objBG )
		{
			GameObject.Destroy(m_objBG);
			m_objBG = null;
		}
	}

	//毎フレームのアップデート
	public void OnUpdate()
	{
		switch( m_ePhase )
		{
		case ePhase.START:
        case ePhase.EV_OPENING_2:
        case ePhase.EV_OPENING_3:
			OnEventUpdate();
			break;


		case ePhase.NAME_INPUT:
			OnNameInputUpdate();
			break;

		case ePhase.BIRTHDAY_INPUT:
			OnInputBirthdayUpdate();
			break;
 
        case ePhase.SEL_GOSANKE:
			OnSelectGosankeUpdate();
			break;

        case ePhase.CREATE_USER_DATA:
			OnCreateUserData();
			break;
		}
	}


	//イベント関連のアップデート
	void OnEventUpdate()
	{
		// Each case advances at most one state per frame. It builds the event, waits, requests
		// resources, starts the load, waits until ResourceManager is idle, starts the event, waits
		// for it to end, then destroys it and moves on.
		switch( m_eState )
		{
		case eState.LOAD_FIRST:
		{
			//スクリプト登録
			ushort unEventID = GetEventID();
			EventManager.Instance.BuildEventData( unEventID );
			m_eState = eState.WAIT_LOAD_FIRST;
		} break;

		case eState.WAIT_LOAD_FIRST:
			if( EventManager.Instance.IsFinishBuild() )
			{
				m_eState = eState.LOAD;
			}
			break;

		case eState.LOAD:
			EventManager.Instance.RequestResourceLoad();	//イベントで使うリソースリクエスト

			ResourceManager.Instance.StartLoad(false);	//リソース読み込み開始(非同期ロードはしない)
			m_eState = eState.WAIT_LOAD;
			
			break;

		case eState.WAIT_LOAD:
			if( ResourceManager.Instance.IsBusy() == false )
			{
				m_eState = eState.READY;
			}
			break;

		case eState.READY:
			{
				ushort unEventID = GetEventID();
				EventManager.Instance.Init( unEventID );
				EventManager.Instance.EventStart();
				NextState();
			} break;

		case eState.RUNNING:
			if( EventManager.Instance.IsEventFinish() )
			{
				NextState();
			}
			break;

		case eState.FINISH:
			EventManager.Instance.DestroyAll();
			NextPhase();
			break;
		}
	}

	//名前入力
	void OnNameInputUpdate()
	{
		switch( m_eState )
		{
		case eState.READY:
			CreateBG();
			// The background made here lasts through the birthday phase and is destroyed only at
			// its FINISH.
			m_InputName = gameObject.AddComponent<InputName>();
			NextState();
			break;

		case eState.RUNNING:
			if( m_InputName.IsDecide )
			{
				m_strPlayerName = m_InputName.PlayerName;
				NextState();
			}
			break;

		case eState.FINISH:
			// The input component is removed only after its name has been copied in RUNNING.
			Destroy( m_InputName );
			m_InputName = null;
			NextPhase();
			break;
		}
	}

	//ポップアップのコールバック
	private void ConfirmCallbackFunc(ConfirmDialog.E_BTN btn)
	{
		NextState();
	}

	//生年月日の設定
	void OnInputBirthdayUpdate()
	{
		switch( m_eState )
		{
		case eState.READY:
			m_InputBirthDay = gameObject.AddComponent<InputBirthday>();
			NextState();
			break;

		case eState.RUNNING:
			if( m_InputBirthDay.IsDecide )
			{
				m_nYear  = m_InputBirthDay.Year;
				m_nMonth = m_InputBirthDay.Month;
				m_nDay   = m_InputBirthDay.Day;
				NextState();
			}
			break;

		case eState.FINISH:
			DestroyBG();
			Destroy( m_InputBirthDay );
			m_InputBirthDay = null;
			NextPhase();
			break;
		}
	}

	//三傑選択
	void OnSelectGosankeUpdate()
	{
		switch( m_eState )
		{
		case eState.READY:
			//フェードアウト
			UIManager.Instance.FadeOut(1.0f / 30.0f, 1.0f, true);
			SelectGosanke.Instance.CreateLayout();
			NextState();
			break;

		case eState.RUNNING:
			if( SelectGosanke.Instance.IsDecision )
			{
				NextState();
			}
			break;

		case eState.FINISH:
			// The index is read before DestroyAll, because that call tears the selection down.
			m_nGosankeIndex = SelectGosanke.Instance.Index;
			SelectGosanke.Instance.DestroyAll();
			NextPhase();
			break;
		}
	}

	//
	//ユーザー作成
	//
	void OnCreateUserData()
	{
		switch( m_eState )
		{
		case eState.READY:
			// Waits while any yes/no dialog is open, so a request is not sent again while a retry
			// prompt is still showing.
			if( ! UIManager.Instance.IsActiveYesNoDialog() )
			{
				CreatePlayerData();
				NextState();
			}
			break;

		case eState.RUNNING:
			// This state is left only by the network callbacks or the retry dialogs, which set
			// FINISH or READY.
			break;

		case eState.FINISH:
			NextPhase();
			break;
		}
	}

	//
	//ユーザーデータの作成
	//
	void CreatePlayerData()
	{
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);

		OSKind os = DataManager.Instance.GetOSKind();
		string token = NotificationManager.Instance.GetDevToken();
		// Notification is requested only when a device token was obtained.
		bool notify = token != string.Empty ? true : false;
		// A false return shows a retry dialog; answering yes returns the state to READY, which
		// sends the request again.
		if( ! NetUtil.CreatePlayer(
					m_strPlayerName,
					m_nGosankeIndex,
					m_nYear,
					m_nMonth,
					m_nDay,
					notify,
					os,
					token,
					CB_CREATE_PLAYER_SUCCESS,
					CB_CREATE_PLAYER_FAILED) )
		{
			string strMsg = NetErrorString.GetString(NetErrorStringDefs.ERROR_CREATE_PLAYER);
			strMsg += NetErrorString.GetString(NetErrorStringDefs.CONFIRM_RETRY);

			UIManager.Instance.CreateYesNoDialog(strMsg, this.CB_RetryCreatePlayer, false, E_SE.JOB_END);
			UIManager.Instance.SetDispNowLoading(false);
			UIManager.SetEventNotification(true);
		}
	}

	void CB_RetryCreatePlayer( bool isYes )
	{
		// READY makes OnCreateUserData send the request again once the dialog has closed.
		if ( isYes )
		{
			m_eState = eState.READY;
		}
		else
		{
			NetErrorDialog.ReturnTitleDialog();
		}
	}

	bool CB_CREATE_PLAYER_SUCCESS( Proto _proto, object _param )
	{
		// FINISH makes the next OnUpdate call NextPhase, which moves to EV_OPENING_3.
		m_eState = eState.FINISH;
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		bool result = NetUtil.CB_CREATE_PLAYER_SUCCESS( _proto, _param );

        // Runs after NetUtil has handled the response; RequestSetGuid still skips if PlayerID is
        // 0.
        NoahHandler.Instance.RequestSetGuid();

		return result;
	}

	bool CB_CREATE_PLAYER_FAILED( Proto _proto, object _param )
	{
		// The cast throws InvalidCastException if _param is not a JSONPack.
		JSONPack jsonPack = (JSONPack)_param;
		NetErrorDialog.RetryYesNoDialog( jsonPack, this.CB_RetryDialog );
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	void CB_RetryDialog(bool isYes)
	{
		if(isYes)
		{
			m_eState = eState.READY;
		}
		else
		{
			NetErrorDialog.ReturnTitleDialog();
		}
	}
}

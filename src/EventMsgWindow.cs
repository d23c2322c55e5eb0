/*
 * Builds and drives the event message UI. Init creates the window, text label, speaker name,
 * key-wait cursor, skip button and two choice buttons, all hidden, and the Show and Hide methods
 * toggle them as commands run. Each frame during a MsgShow command, once the text has finished
 * typing, the cursor bobs and a mouse release sends EndMessageSend to the event manager's object.
 * The choice and skip buttons feed back into EventManager through the command's JumpIndex and
 * ForcedTerminate.
 */
using UnityEngine;

//////////////////////////////////////////////////
//
// メッセージウィンドウを使用したいパーツのコンポーネント
//
//////////////////////////////////////////////////
public class EventMsgWindow : MonoBehaviour {

	private GameObject m_objSpeakerName;
	private GameObject m_objSpeakerNameBG;
	private GameObject m_objMsgWindow;
	private GameObject m_objKeyWait;
	private GameObject m_objMsgLabel;
	private GameObject m_objBtnSkip;
	private GameObject[] m_objChoice;
	private UISendMessage m_uiMsg;

	/// <summary>
	/// Screen-space layout values passed to UIManager. m_rcChoice holds top-left rectangles that
	/// Init converts to centers in place.
	/// </summary>
	private RECTS16 m_rcSpeakerName		= new RECTS16(142, 652, 192, 24);
	private POINTS16 m_ptSpeakerNameBG	= new POINTS16(  0, 619);
	private RECTS16 m_ptMsgRect			= new RECTS16( 30, 693, 510, 807);
	private POINTS16 m_ptMsgWindow		= new POINTS16(  0, 616);
	private POINTS16 m_ptKeyWait		= new POINTS16(506, 810);
	private RECTS16[] m_rcChoice		= new RECTS16[2]{ new RECTS16( 59, 535, 128, 92), new RECTS16(353, 535, 128, 92) };

	void Update()
	{
		//////////////////////////////
		// Show Message's current command
		//////////////////////////////
		if (EventManager.Instance.GetCurrentCommand() == EventCommand.eEventCommand.MsgShow)
		{
			// m_uiMsg is null until ShowMessage and again after HideMessage, which keeps the
			// cursor logic idle between messages.
			if (!m_uiMsg) {
				return;
			}

			if (m_uiMsg.IsMessageSending)
			{
				return;
			}

			// 送り終えてからキー入力待ちマークを表示させる処理
			Vector3 tmp = UIManager.ScreenToWorldPoint(m_ptKeyWait.x, m_ptKeyWait.y); 
			// PingPong moves the cursor up and down between 0 and 10 units. At 25 units per
			// second, one full 20-unit cycle takes 0.8 seconds.
			tmp.y += Mathf.PingPong(Time.time * 25f, 10f);
			// Keeps the cursor's current z in place of the converted point's.
			tmp.z = m_objKeyWait.transform.localPosition.z;
			m_objKeyWait.transform.localPosition = tmp;
			m_objKeyWait.SetActive( true );

			if (Input.GetMouseButtonUp(0))
			{
				GameObject obj = EventManager.Instance.GameObjectEventManager;
				// SendMessage delivers this to every component on the event manager's object that
				// defines EndMessageSend.
				obj.SendMessage("EndMessageSend");
				SoundManager.Instance.PlaySE(E_SE.CMN_TALK, 0.5f);
				m_objKeyWait.SetActive(false);
			}
		}
	}

	//////////////////////////////////////////////////
	//
	// メッセージウィンドウの初期化
	//
	//////////////////////////////////////////////////
	public void Init()
	{
		// メッセージイベント時に表示するメッセージウィンドウ描画
		UILayoutSprite link = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_prt_messagebase", m_ptMsgWindow, true);
		link.uiPivot = UIWidget.Pivot.TopLeft;
		this.m_objMsgWindow = UIManager.Instance.CreateSprite(link);
		this.m_objMsgWindow.name = "EvMsgBaseWindow";
		this.m_objMsgWindow.SetActive( false );

		// キー入力待ちマークの作成
		link = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_prt_messagecursor", m_ptKeyWait, true);
		link.uiPivot = UIWidget.Pivot.TopLeft;
		this.m_objKeyWait = UIManager.Instance.CreateSprite(link);
		this.m_objKeyWait.name = "EvMsgCursor";
		this.m_objKeyWait.SetActive( false );

		// 表示メッセージの作成
		var _dmy = new string[1];
		// The label is created with a single empty line; the text is set later through
		// UISendMessage in ShowMessage.
		_dmy[0] = string.Empty;
		UILayoutMessageLabel linkMLB = new UILayoutMessageLabel(
			UILayer.LAYER_FOREFRONT, _dmy, 24, true,
			(int)m_ptMsgRect.x, (int)m_ptMsgRect.y, (int)m_ptMsgRect.w, (int)m_ptMsgRect.h);
		linkMLB.uiPivot = UIWidget.Pivot.TopLeft;
		m_objMsgLabel = UIManager.Instance.CreateMessageLabel( linkMLB );
		m_objMsgLabel.name = "EvMsgLabel";
		m_objMsgLabel.SetActive( false );

		// 発言者名の表示枠描画
		link = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_prt_messagename", m_ptSpeakerNameBG, true);
		link.uiPivot = UIWidget.Pivot.TopLeft;
		this.m_objSpeakerNameBG = UIManager.Instance.CreateSprite(link);
		this.m_objSpeakerNameBG.name = "EvMsgSpeakerBG";
		this.m_objSpeakerNameBG.SetActive( false );

		// 発言者名の表示
		string _msg = string.Empty;
		UILayoutLabel linkLB = new UILayoutLabel(UILayer.LAYER_FOREFRONT, _msg, 24, m_rcSpeakerName);
		linkLB.uiPivot = UIWidget.Pivot.Center;
		this.m_objSpeakerName = UIManager.Instance.CreateLabel(linkLB);
		this.m_objSpeakerName.name = "EvSpeakerLabel";
		this.m_objSpeakerName.SetActive( false );

		UILabel label = m_objSpeakerName.GetComponent<UILabel>();
		label.color = new Color(242.0f/ 255, 196.0f/255, 36.0f/255);


		//////////////////////////////////////////////////
		//
		// 通常スキップ
		//
		//////////////////////////////////////////////////
		var skipButtonRect =  new RECTS16(
			(short)479,
			(short)24,
			(short)118,
			(short)48);
		// The button calls PushSkipButton on this component's object, and its text label is made
		// the button's child below.
		var _linkB = new UILayoutButton(UILayer.LAYER_FOREFRONT, "com_btn_ys_00", this.gameObject, "PushSkipButton",
		                               skipButtonRect, true, E_SE.COMMON_END, string.Empty);
		this.m_objBtnSkip = UIManager.Instance.CreateButton(_linkB, null, UISprite.Type.Sliced);
		string txt = SysMsgManager.GetMsg(E_SYS_MSG.BTN_TALK_SKIP);
		var _linkL = new UILayoutLabel(UILayer.LAYER_FOREFRONT, 
		                              txt,20,
		                              (int)skipButtonRect.x,
		                              (int)skipButtonRect.y,
		                              UILabelEffect.OUTLINE, Color.black);
		GameObject _objL = UIManager.Instance.CreateLabel( _linkL );
		UILabel _uiL = _objL.GetComponent<UILabel>();
		_uiL.color = Color.white;
		UIManager.RelateParentChild(
			this.m_objBtnSkip, _objL, false);


		//////////////////////////////////////////////////
		//
		// 選択肢ボタン
		//
		//////////////////////////////////////////////////
		m_objChoice = new GameObject[2];
		for (int i = 0 ; i < 2 ; i ++)
		{
			// Converted in place, so the stored rectangle stays in center form after this call.
			// The sprite names come out as com_prt_messagebase_num1 and com_prt_messagebase_num2.
			m_rcChoice[i].ConvTopLeftToCenter();
			var _rc = m_rcChoice[i];
			var _link = new UILayoutButton(UILayer.LAYER_FOREFRONT, "com_prt_messagebase_num" + string.Format("{0:0}",(i+1)), this.gameObject, "PushChoicesButton",
			                              _rc, true, E_SE.COMMON_END, string.Empty);
			this.m_objChoice[i] = UIManager.Instance.CreateButton(_link);
			this.m_objChoice[i].name = "EvChoices_" + i;
			this.m_objChoice[i].SetActive( false );

			// コンポーネント追加
			var _objBtnA = this.m_objChoice[i].AddComponent<EventChoiceComponent>();
			// The component lets PushChoicesButton read the jump target from the clicked button.
			_objBtnA.Index = i;
		}
	}

	//////////////////////////////
	// 
	// メッセージウィンドウを見せる
	// 
	//////////////////////////////
	public void ShowMessageWindow()
	{
		// Opens only the window frame; the name and cursor wait for ShowMessage and Update.
		this.m_objMsgWindow.SetActive( true );
		this.m_objSpeakerName.SetActive( false );
		this.m_objKeyWait.SetActive( false );
	}

	//////////////////////////////
	// 
	// メッセージウィンドウを隠す
	// 
	//////////////////////////////
	public void HideMessageWindow()
	{
		this.m_objMsgWindow.SetActive( false );
		this.m_objSpeakerName.SetActive( false );
		this.m_objKeyWait.SetActive( false );
		m_objSpeakerNameBG.SetActive(false);
	}

	//////////////////////////////
	// 
	// イベントのメッセージを表示する
	// 
	//////////////////////////////
	public void ShowMessage(
		int _nSpeaker,
		EventDefs.eDispSpakerName _eDispSpekerName, string _strMessage)
	{
		this.m_objKeyWait.SetActive( false );

		// メッセージ描画
		this.m_objMsgLabel.SetActive( true );

		// 発言者名の描画
		this.m_objSpeakerName.SetActive( true );
		var _label = this.m_objSpeakerName.GetComponent<UILabel>();

		// Other display modes leave the previous name text in place.
		switch (_eDispSpekerName)
		{
		case EventDefs.eDispSpakerName.NAME:
			_label.text = GameString.GetNPCName(_nSpeaker);
			break;
		case EventDefs.eDispSpakerName.UNKNOWN:
			_label.text = "？？？";
			break;
		case EventDefs.eDispSpakerName.ALIAS:
			_label.text = GameString.GetNPCAlias(_nSpeaker);
			break;
		}
		// 主人公の場合はメッセージの色を変える
		var _uiMLabel = m_objMsgLabel.GetComponent<UILabel>();
		// Speaker 0 gets colored text and no name background. Any other speaker gets black text
		// with the background shown.
		if (_nSpeaker == 0)
		{
			_uiMLabel.color = new Color(0.06666667f, 0.3137255f, 0.36862746f);
			this.m_objSpeakerNameBG.SetActive( false );
		}
		else
		{
			_uiMLabel.color = Color.black;
			this.m_objSpeakerNameBG.SetActive( true );
		}

		var isSkip = false;
		// Assigning m_uiMsg here is what lets Update start watching the typing and show the cursor
		// once it completes.
		this.m_uiMsg = this.m_objMsgLabel.GetComponentInChildren<UISendMessage>();
		this.m_uiMsg.SetMessage(_strMessage, isSkip);

	}


	//////////////////////////////
	// 
	// メッセージの表示を終了する
	// 
	//////////////////////////////
	public void HideMessage()
	{
		// Clearing the reference makes Update return early until the next ShowMessage.
		m_uiMsg = null;
		this.m_objMsgLabel.SetActive(false);
		this.m_objSpeakerNameBG.SetActive(false);
	}

	//////////////////////////////
	// 
	// 選択肢を見せる
	// 
	//////////////////////////////
	public void ShowChoices( int[] nJump, string _strMessage )
	{
		// nJump must have at least two entries. Each is stored on its button for
		// PushChoicesButton.
		for (int i = 0 ; i < 2 ; i ++)
		{
			var _obj = this.m_objChoice[i];
			var _comp = _obj.GetComponent<EventChoiceComponent>();
			_comp.JumpIndex = nJump[i];
			_obj.SetActive( true );
		}

		// 選択肢のメッセージ描画
		ShowMessage(0, EventDefs.eDispSpakerName.NAME, _strMessage);
	}

	//////////////////////////////
	// 
	// 選択肢が押された
	// 
	//////////////////////////////
	public void PushChoicesButton(GameObject obj)
	{
		// クリックしたコンポーネントからジャンプ先を取得した処理
		var _comp = obj.GetComponent<EventChoiceComponent>();
		// The chosen button's jump target is written to the command, and both buttons are hidden
		// whichever was pressed.
		if (_comp != null) {
			EventManager.Instance.m_Command.JumpIndex = _comp.JumpIndex;
		}

		for (int i = 0 ; i < 2 ; i ++)
		{
			var _obj = this.m_objChoice[i];
			_obj.SetActive( false );
		}
	}

	//////////////////////////////
	// 
	// スキップボタン
	// 
	//////////////////////////////
	public void PushSkipButton()
	{
		// Sets the next command index past the end, so the event manager's Update loop ends the
		// event.
		EventManager.Instance.ForcedTerminate();
	}
	//////////////////////////////
	// 
	// 破棄
	// 
	//////////////////////////////
	public void Destroy()
	{
		// Destroys each created object, then removes this component itself through Object.Destroy.
		GameObject.Destroy(this.m_objBtnSkip.gameObject);
		this.m_objBtnSkip = null;
		for (int i = 0 ; i < 2 ; i ++)
		{
			GameObject.Destroy(this.m_objChoice[i].gameObject);
			this.m_objChoice[i] = null;
		}
		this.m_objChoice = null;
		GameObject.Destroy(this.m_objSpeakerName.gameObject);
		this.m_objSpeakerName = null;
		GameObject.Destroy(this.m_objSpeakerNameBG.gameObject);
		this.m_objSpeakerNameBG = null;
		GameObject.Destroy(this.m_objMsgWindow.gameObject);
		this.m_objMsgWindow = null;
		GameObject.Destroy(this.m_objKeyWait.gameObject);
		this.m_objKeyWait = null;
		GameObject.Destroy(this.m_objMsgLabel.gameObject);
		this.m_objMsgLabel = null;
		if (this.m_uiMsg != null)
		{
			GameObject.Destroy(this.m_uiMsg.gameObject);
			this.m_uiMsg = null;
		}

		Destroy(this);
	}
}

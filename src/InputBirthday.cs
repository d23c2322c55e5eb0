/*
 * Builds a birthday entry screen and reports the date the user confirms. Start creates a root
 * object, and SetLayout puts a window, labels, three numeric input forms, a confirm button and a
 * caution panel under it. The forms are pre-filled from m_nInput (1980/1/1). Pressing the button
 * calls PushDecisionButton, which copies the typed values back into m_nInput and range-checks
 * them. It then shows either a yes/no confirmation or an error dialog. IsDecide turns true only
 * after the user answers yes, so the owner should poll it and then read Year, Month and Day.
 * OnDestroy tears down the forms and the root.
 */
using UnityEngine;
using System;

/// <summary>
/// 誕生日登録画面
/// </summary>
public class InputBirthday : MonoBehaviour
{
	/// <summary>
	/// Indexes into m_nInput and m_objInputForm. NUM is 3, which sizes both arrays and bounds the
	/// loops in PushDecisionButton and OnDestroy.
	/// </summary>
	private enum E_INPUT {
		YEAR = 0,
		MONTH,
		DAY,
		NUM,
	}

	private GameObject			m_objRoot;
	private GameObject[]		m_objInputForm = new GameObject[(int)E_INPUT.NUM];
	/// <summary>
	/// Default values shown in the forms when the screen opens. PushDecisionButton overwrites these
	/// on every press, even one that fails validation. Until IsDecide is true, Year/Month/Day may
	/// therefore hold 0 or out-of-range numbers.
	/// </summary>
	private int[]				m_nInput = { 1980, 1, 1, };
	/// <summary>
	/// Set once by SelectNameYesNoDialog on a yes answer and never cleared, so a confirmed date
	/// stays confirmed for this component's lifetime.
	/// </summary>
	private bool				m_bDecide;

	/// <summary>
	/// 年
	/// </summary>
	public int Year
	{
		get { return m_nInput[(int)E_INPUT.YEAR]; }
	}

	/// <summary>
	/// 月
	/// </summary>
	public int Month
	{
		get { return m_nInput[(int)E_INPUT.MONTH]; }
	}

	/// <summary>
	/// 日
	/// </summary>
	public int Day
	{
		get { return m_nInput[(int)E_INPUT.DAY]; }
	}

	/// <summary>
	/// 決定ボタンを押したか
	/// </summary>
	public bool IsDecide
	{
		// Poll this before trusting Year, Month and Day. Only when it is true have those values
		// passed every check in PushDecisionButton and been confirmed by the user.
		get { return m_bDecide; }
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
		// Created before SetLayout because every widget built there is attached under this root.
		// OnDestroy removes the whole screen by destroying it.
		m_objRoot = new GameObject("InputBirthdayRoot");

		SetLayout();
	}

	/// <summary>
	/// 各種オブジェクト生成
	/// </summary>
	void SetLayout()
	{
		// ウィンドウ
		RECTS16	rects = new RECTS16(
			0,
			238,
			540,
			223
		);
		// 矩形情報をセットする(センター基準)
		rects.ConvTopLeftToCenter();
		
		UILayoutSprite _layoutWinSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE,
		                                                     "com_win_agreement",
		                                                     rects,
		                                                     true);
		
		// The window sprite is created first so its parent can serve as the anchor for the root
		// object.
		GameObject _logo = UIManager.Instance.CreateSprite(_layoutWinSprite,
		                                                   null,
		                                                   UISprite.Type.Sliced);
		
		// The root becomes a sibling of the window, under the same parent that UIManager chose for
		// it.
		m_objRoot.transform.parent = _logo.transform.parent;
		
		// Assigning transform.parent keeps the world transform in Unity. Resetting local position
		// and scale places the root exactly at the new parent's origin with unit scale, so child
		// coordinates are not offset.
		m_objRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		m_objRoot.transform.localScale = new Vector3 (1.0f,1.0f,1.0f);
		
		// The window is then moved under the root, so it is destroyed along with everything else
		// in OnDestroy.
		UIManager.RelateParentChild(m_objRoot, _logo);

		// 年月入力を促す
		string _message = SysMsgManager.GetMsg(E_SYS_MSG.SHP_AGE_INPUT);
		POINTS16 pos = new POINTS16(198, 266);
		
		UILayoutLabel _layoutUnderHeaderButton = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                                           _message,
		                                                           24,
		                                                           pos);
		
		// A top-left pivot makes the label's POINTS16 position mark its top-left corner rather
		// than its center.
		_layoutUnderHeaderButton.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject _labelCenter = UIManager.Instance.CreateLabel(_layoutUnderHeaderButton,
		                                                         null);

		UIManager.RelateParentChild(m_objRoot, _labelCenter);






		// 年
		rects = new RECTS16(
			26,
			300,
			149,
			54
		);
		// 矩形情報をセットする(センター基準)
		rects.ConvTopLeftToCenter();

		// The form's initial text comes from m_nInput, so the screen opens showing the defaults
		// 1980, 1 and 1.
		UILayoutInputForm _layoutInputForm = new UILayoutInputForm(UILayer.LAYER_MIDDLE,
		                                                           m_nInput[(int)E_INPUT.YEAR].ToString(),
		                                                           24,
		                                                           "com_win_hanyou_midasi",
		                                                           rects,
		                                                           true);
		
		// The year form is passed 4 while the month and day forms are passed 2. It uses a number
		// pad keyboard and integer validation, as all three forms do, so typed text is expected to
		// parse as an int.
		m_objInputForm[(int)E_INPUT.YEAR] = UIManager.Instance.CreateInputForm(_layoutInputForm,
		                                                                       null,
		                                                                       4,
		                                                                       UIInput.KeyboardType.NumberPad,
		                                                                       UIInput.Validation.Integer,
		                                                                       UISprite.Type.Sliced);
		
		UIManager.RelateParentChild(m_objRoot, m_objInputForm[(int)E_INPUT.YEAR]);


		// 年入力を促す
		_message = SysMsgManager.GetMsg(E_SYS_MSG.SHP_YEAR_INPUT);
		pos = new POINTS16(178, 313);
		
		_layoutUnderHeaderButton = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                             _message,
		                                             24,
		                                             pos);
		
		_layoutUnderHeaderButton.uiPivot = UIWidget.Pivot.TopLeft;
		
		_labelCenter = UIManager.Instance.CreateLabel(_layoutUnderHeaderButton,
		                                              null);
		
		UIManager.RelateParentChild(m_objRoot, _labelCenter);











		// 月
		rects = new RECTS16(
			206,
			300,
			129,
			54
		);
		// 矩形情報をセットする(センター基準)
		rects.ConvTopLeftToCenter();

		_layoutInputForm = new UILayoutInputForm(UILayer.LAYER_MIDDLE,
		                                         m_nInput[(int)E_INPUT.MONTH].ToString(),
		                                         24,
		                                         "com_win_hanyou_midasi",
		                                         rects,
		                                         true);
		
		m_objInputForm[(int)E_INPUT.MONTH] = UIManager.Instance.CreateInputForm(_layoutInputForm,
		                                                                        null,
		                                                                        2,
		                                                                        UIInput.KeyboardType.NumberPad,
		                                                                        UIInput.Validation.Integer,
		                                                                        UISprite.Type.Sliced);
		
		UIManager.RelateParentChild(m_objRoot, m_objInputForm[(int)E_INPUT.MONTH]);

		
		// 月入力を促す
		_message = SysMsgManager.GetMsg(E_SYS_MSG.SHP_MONTH_INPUT);
		pos = new POINTS16(338, 313);
		
		_layoutUnderHeaderButton = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                             _message,
		                                             24,
		                                             pos);
		
		_layoutUnderHeaderButton.uiPivot = UIWidget.Pivot.TopLeft;
		
		_labelCenter = UIManager.Instance.CreateLabel(_layoutUnderHeaderButton,
		                                              null);

		UIManager.RelateParentChild(m_objRoot, _labelCenter);




		// 日
		rects = new RECTS16(
			366,
			300,
			129,
			54
		);
		// 矩形情報をセットする(センター基準)
		rects.ConvTopLeftToCenter();

		_layoutInputForm = new UILayoutInputForm(UILayer.LAYER_MIDDLE,
		                                         m_nInput[(int)E_INPUT.DAY].ToString(),
		                                         24,
		                                         "com_win_hanyou_midasi",
		                                         rects,
		                                         true);
		
		m_objInputForm[(int)E_INPUT.DAY] = UIManager.Instance.CreateInputForm(_layoutInputForm,
		                                                                      null,
		                                                                      2,
		                                                                      UIInput.KeyboardType.NumberPad,
		                                                                      UIInput.Validation.Integer,
		                                                                      UISprite.Type.Sliced);
		
		UIManager.RelateParentChild(m_objRoot, m_objInputForm[(int)E_INPUT.DAY]);
	
		
		
		// 日入力を促す
		_message = SysMsgManager.GetMsg(E_SYS_MSG.SHP_DAY_INPUT);
		pos = new POINTS16(499, 313);
		
		_layoutUnderHeaderButton = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                             _message,
		                                             24,
		                                             pos);
		
		_layoutUnderHeaderButton.uiPivot = UIWidget.Pivot.TopLeft;
		
		_labelCenter = UIManager.Instance.CreateLabel(_layoutUnderHeaderButton,
		                                              null);
		
		UIManager.RelateParentChild(m_objRoot, _labelCenter);






		// 決定
		rects = new RECTS16(
			192,
			375,
			156,
			64
		);
		// 矩形情報をセットする(センター基準)
		rects.ConvTopLeftToCenter();
		
		// The method name string and this.gameObject tell the button which handler to call.
		// PushDecisionButton is private and referenced only through this string, so renaming it
		// would disconnect the button without a compile error.
		UILayoutButton _layoutWarningButton = new UILayoutButton(UILayer.LAYER_MIDDLE,
		                                                         "com_btn_ys_00",
		                                                         this.gameObject,
		                                                         "PushDecisionButton",
		                                                         rects,
		                                                         true);
		
		// The button sprite is taken from the common atlas rather than whatever atlas the layout
		// would use by default.
		_layoutWarningButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		
		// The button caption is the shared confirm message at size 28.
		_logo = UIManager.Instance.CreateButtonWithLabel(_layoutWarningButton,
		                                                 SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM),
		                                                 null,
		                                                 28,
		                                                 UISprite.Type.Sliced);
		
		UIManager.RelateParentChild(m_objRoot, _logo);







		
		
		
		
		// 注意事項のウィンドウ
		rects = new RECTS16(
			16,
			491,
			508,
			240
		);
		// 矩形情報をセットする(センター基準)
		rects.ConvTopLeftToCenter();
		
		// A second window, below the input area, frames the caution text.
		UILayoutSprite _layoutWinDesc = new UILayoutSprite(UILayer.LAYER_MIDDLE,
		                                                   "com_win_hanyou",
		                                                   rects,
                                                           true);
		
		GameObject _logoDesc = UIManager.Instance.CreateSprite(_layoutWinDesc,
		                                                       null,
		                                                       UISprite.Type.Sliced);

		UIManager.RelateParentChild(m_objRoot, _logoDesc);
		
		// 注意事項を表示する
		_message = SysMsgManager.GetMsg(E_SYS_MSG.SHP_AGE_CAUTION);
		
		rects = new RECTS16(
			70,
			529,
			400,
			188
		);
		// 矩形情報をセットする(センター基準)
		rects.ConvTopLeftToCenter();
		
		// 注意事項の中身
		UILayoutLabel _layoutWinDescLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE,
		                                                      _message,
		                                                      20, rects);
		
		// The caution label is laid out in a rectangle inside the caution window and attached to
		// the root like the other widgets.
		GameObject _logoDescLabel = UIManager.Instance.CreateLabel( _layoutWinDescLabel, null);
		UIManager.RelateParentChild(m_objRoot, _logoDescLabel);
	}

	/// <summary>
	/// 決定ボタンが押下されたら
	/// </summary>
	private void PushDecisionButton()
	{
		// 値を取得
		for( int i = 0; i < ( int )E_INPUT.NUM; i++) {
			// The value is read from the UILabel under each form's UIInput, so it reflects the
			// text currently displayed.
			UIInput _input = m_objInputForm[ i].GetComponentInChildren< UIInput>();
			UILabel _lbl = _input.GetComponentInChildren< UILabel>();
			int value;
			// Empty or unparsable text becomes 0, which always fails a later check. For example, a
			// 0 year fails the year > 1900 test and a 0 month fails the 1–12 test.
			if( int.TryParse( _lbl.text, out value) == false) {
				value = 0;
			}
			// Stored even if validation fails below, so the public getters follow the last press.
			m_nInput[ i] = value;
		}

		// 範囲内に収まっているか
		bool	bCheckOk	= true;

		// The checks run in order and stop at the first failure: year must exceed 1900 (1900 is
		// rejected, 1901 passes), month must be 1–12, and the day is judged by
		// NetUtil.IsCheckBirthDay against that year and month.
		if( m_nInput[ ( int )E_INPUT.YEAR] <= 1900) {
			// 年に不備
			bCheckOk		= false;
		}else if( m_nInput[ ( int )E_INPUT.MONTH] < 1 ||
				  12 < m_nInput[ ( int )E_INPUT.MONTH]) {
			// 月に不備
			bCheckOk		= false;
		}else if( NetUtil.IsCheckBirthDay( m_nInput[ ( int )E_INPUT.YEAR],
						   				   m_nInput[ ( int )E_INPUT.MONTH],
						   				   m_nInput[ ( int )E_INPUT.DAY]) == false) {
			// 日に不備
			bCheckOk		= false;
		}else{
			// Built only after all three checks pass, so the constructor receives only values
			// NetUtil.IsCheckBirthDay accepted.
			DateTime	dt	= new DateTime(
				m_nInput[ ( int )E_INPUT.YEAR],
				m_nInput[ ( int )E_INPUT.MONTH],
				m_nInput[ ( int )E_INPUT.DAY]
			);
			// DateTime.Today has no time part, so a birthday equal to today is accepted and only
			// later dates are rejected.
			if(DateTime.Today < dt) {
				// 未来の日付
				bCheckOk		= false;
			}
		}

		if( bCheckOk == true) {
			// The confirmation text is filled with year, month and day as format arguments 0, 1
			// and 2.
			string	sYesNoMsg	= string.Format(
				SysMsgManager.GetMsg(E_SYS_MSG.CMN_CONFIRM_BIRTHDAY),
				m_nInput[ ( int )E_INPUT.YEAR],
				m_nInput[ ( int )E_INPUT.MONTH],
				m_nInput[ ( int )E_INPUT.DAY]
			);
			// The user's choice comes back through SelectNameYesNoDialog. IsDecide stays false
			// until that callback gets a yes.
			UIManager.Instance.CreateYesNoDialog(
				sYesNoMsg,
				SelectNameYesNoDialog,
				false,
				E_SE.JOB_END,
				MenuBase.ANIME.SPREAD
			);
		}else{
			// On any failed check an error dialog is shown with no callback. m_bDecide is
			// untouched, so the user can correct the fields and press again.
			string _message = SysMsgManager.GetMsg(E_SYS_MSG.SHP_AGE_INPUT_NG);
			UIManager.Instance.CreateConfirmDialog(_message, null);
		}
	}

	/// <summary>
	/// 確認ダイアログの選択結果
	/// </summary>
	/// <param name="bYes">Yesを選択したか</param>
	private void SelectNameYesNoDialog(bool bYes)
	{
		// A no answer changes nothing, leaving the screen open for editing.
		if(bYes == true) {
			m_bDecide	= true;
		}
	}

	/// <summary>
	/// 終了
	/// </summary>
	void OnDestroy()
	{
		// The input forms are destroyed and their references cleared before the root that also
		// holds them is destroyed.
		for(int i = 0; i < ( int )E_INPUT.NUM; i++) {
			Destroy(m_objInputForm[i]);
			m_objInputForm[i] = null;
		}
		
		Destroy(m_objRoot);
		m_objRoot = null;
	}
}

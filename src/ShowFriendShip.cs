/*
 * Shows a centred popup with the bond points gained from the helper player, the running bond
 * total, a card describing that helper, and either a yes/no prompt to send them a friend request
 * or a single confirm button. Create builds the whole widget tree under two roots made by
 * DecidePutInfo and then starts the spread-open animation. Button clicks arrive by method name at
 * ClickedFriendPtConfirmBtn or ClickedFriendOK. A friend request goes out through NetUtil, and its
 * success or failure callback decides whether to close or show a dialog. The owner must poll
 * OnUpdate each frame; once the base state reaches CLOSE, DeactiveMenu destroys both roots and
 * fires the callback registered with SetFinishFriendShipPtAnimationCallbackFunc.
 */
using System;
using UnityEngine;

public class ShowFriendShip : MenuBase
{

	public ShowFriendShip()
	{
	}

	/// <summary>
	/// Stores the single listener that DeactiveMenu invokes after teardown; a later call replaces
	/// it, and null leaves teardown without a notification.
	/// </summary>
	public void SetFinishFriendShipPtAnimationCallbackFunc(ShowFriendShip.FinishFriendShipPtAnimationCallbackFunc func)
	{
		this.callbackFunc = func;
	}

	/// <summary>
	/// Makes two roots: menuRoot, anchored at half the image size, and animeRoot as its child.
	/// Create puts the full-screen mask under menuRoot and every window element under animeRoot, so
	/// the two can be handled apart. The title argument is not used here.
	/// </summary>
	protected override void DecidePutInfo(string title, UILayer lyr)
	{
		UIManager instance = UIManager.Instance;
		UILayoutBase _baseLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, instance.ImageWidth / 2, instance.ImageHeight / 2, 4, 4, false);
		_baseLayout.uiPivot = UIWidget.Pivot.Center;
		this.menuRoot = instance.CreateUIWidget(_baseLayout, null);
		this.menuRoot.name = "FriendPtBase";
		UILayoutBase _baseLayout2 = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false);
		_baseLayout2.uiPivot = UIWidget.Pivot.Center;
		this.animeRoot = instance.CreateUIWidget(_baseLayout2, this.menuRoot);
		this.animeRoot.name = "MenuAnimeRoot";
		this.SetDefaultTransform();
	}

	public void Create()
	{
		// Guards against building the popup twice. Unity's overloaded null check also treats a
		// destroyed menuRoot as null, so after DeactiveMenu has run, Create can build a fresh
		// popup.
		if (this.menuRoot != null)
		{
			return;
		}
		this.DecidePutInfo(string.Empty, UILayer.LAYER_MIDDLE);
		// A 540x960 black mask from the top-left corner at the UI manager's disabled-mask alpha
		// covers the screen behind the window; it is parented to menuRoot, not animeRoot.
		UILayoutActiveSprite _baseLayout = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "fadeMask", 0, 0, 540, 960);
		_baseLayout.uiPivot = UIWidget.Pivot.TopLeft;
		_baseLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		GameObject gameObject = UIManager.Instance.CreateActiveSprite(_baseLayout, null, UISprite.Type.Simple);
		UISprite component = gameObject.GetComponent<UISprite>();
		component.color = Color.black;
		component.alpha = UIManager.Instance.DisableMaskAlpha;
		UIManager.RelateParentChild(this.menuRoot, gameObject, false);
		int uiClickX = 4;
		int uiClickY = 279;
		int uiClickWidth = 532;
		int uiClickHeight = 403;
		// Sliced window frame spanning x 4..536 and y 279..682; later elements are laid out inside
		// this box.
		UILayoutSprite _baseLayout2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", uiClickX, uiClickY, uiClickWidth, uiClickHeight, true);
		_baseLayout2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject2 = UIManager.Instance.CreateSprite(_baseLayout2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(this.animeRoot, gameObject2, false);
		int uiClickX2 = 36;
		int uiClickY2 = 303;
		int uiClickWidth2 = 468;
		int uiClickHeight2 = 44;
		UILayoutSprite _baseLayout3 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_midasi", uiClickX2, uiClickY2, uiClickWidth2, uiClickHeight2, true);
		_baseLayout3.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject3 = UIManager.Instance.CreateSprite(_baseLayout3, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(this.animeRoot, gameObject3, false);
		int uiClickX3 = 270;
		int uiClickY3 = 323;
		// Red heading centred at x 270, the horizontal middle of the frame (4 + 532 / 2).
		UILayoutLabel _baseLayout4 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.FRIEND_GET_KIZUNA_POINT), 24, uiClickX3, uiClickY3);
		_baseLayout4.uiPivot = UIWidget.Pivot.Center;
		GameObject gameObject4 = UIManager.Instance.CreateLabel(_baseLayout4, null);
		UILabel component2 = gameObject4.GetComponent<UILabel>();
		component2.color = Color.red;
		UIManager.RelateParentChild(this.animeRoot, gameObject4, false);
		int uiClickX4 = 270;
		int uiClickY4 = 367;
		// The subtitle text depends only on DeckManager's isFriend flag, which the points row
		// further down also checks.
		string msg = (!DeckManager.Instance.isFriend) ? SysMsgManager.GetMsg(E_SYS_MSG.NINMU_FRIENDSHIP_NON_FRIEND_LABEL) : SysMsgManager.GetMsg(E_SYS_MSG.NINMU_FRIENDSHIP_FRIEND_LABEL);
		UILayoutLabel _baseLayout5 = new UILayoutLabel(UILayer.LAYER_MIDDLE, msg, 20, uiClickX4, uiClickY4);
		_baseLayout5.uiPivot = UIWidget.Pivot.Center;
		GameObject gameObject5 = UIManager.Instance.CreateLabel(_baseLayout5, null);
		UIManager.RelateParentChild(this.animeRoot, gameObject5, false);
		// The helper card fills y 389..497, between the subtitle at 367 and the points rows
		// starting at 524.
		this.CreateFriendInfo();
		string msg2 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT);
		int uiClickX5 = 66;
		int uiClickY5 = 524;
		UILayoutLabel _baseLayout6 = new UILayoutLabel(UILayer.LAYER_MIDDLE, msg2, 24, uiClickX5, uiClickY5);
		_baseLayout6.uiPivot = UIWidget.Pivot.Left;
		GameObject gameObject6 = UIManager.Instance.CreateLabel(_baseLayout6, null);
		UILabel component3 = gameObject6.GetComponent<UILabel>();
		component3.color = Color.red;
		UIManager.RelateParentChild(this.animeRoot, gameObject6, false);
		string msg3 = string.Empty;
		int uiClickX6 = 474;
		int uiClickY6 = 524;
		// The gained amount is read from adjust_param with a key picked by isFriend, then has the
		// FRIEND_GET message appended by string concatenation, so a value of 10 becomes "10"
		// followed by that message.
		if (DeckManager.Instance.isFriend)
		{
			int value = DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_FRIEND);
			msg3 = value + SysMsgManager.GetMsg(E_SYS_MSG.FRIEND_GET);
		}
		else
		{
			int value2 = DataManager.Instance.adjust_param.GetValue(E_PARAM.NINMU_SUKETTO_KIZUNA_TANIN);
			msg3 = value2 + SysMsgManager.GetMsg(E_SYS_MSG.FRIEND_GET);
		}
		UILayoutLabel _baseLayout7 = new UILayoutLabel(UILayer.LAYER_MIDDLE, msg3, 24, uiClickX6, uiClickY6);
		// A right pivot at x 474 makes the number end flush with the right side, while the
		// matching caption at x 66 uses a left pivot.
		_baseLayout7.uiPivot = UIWidget.Pivot.Right;
		GameObject gameObject7 = UIManager.Instance.CreateLabel(_baseLayout7, null);
		UIManager.RelateParentChild(this.animeRoot, gameObject7, false);
		int uiClickX7 = 66;
		int uiClickY7 = 554;
		UILayoutLabel _baseLayout8 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.FRIEND_NOW_KIZUNA_POINT), 24, uiClickX7, uiClickY7);
		_baseLayout8.uiPivot = UIWidget.Pivot.Left;
		GameObject gameObject8 = UIManager.Instance.CreateLabel(_baseLayout8, null);
		UILabel component4 = gameObject8.GetComponent<UILabel>();
		component4.color = Color.red;
		UIManager.RelateParentChild(this.animeRoot, gameObject8, false);
		int uiClickX8 = 474;
		int uiClickY8 = 554;
		uint friendship = DataManager.GetVPlayer().Friendship;
		int num = 99999;
		// The player's current bond is printed over a fixed 99999; for example, a Friendship of
		// 1200 shows "1200/99999".
		string msg4 = friendship + "/" + num;
		UILayoutLabel _baseLayout9 = new UILayoutLabel(UILayer.LAYER_MIDDLE, msg4, 24, uiClickX8, uiClickY8);
		_baseLayout9.uiPivot = UIWidget.Pivot.Right;
		GameObject gameObject9 = UIManager.Instance.CreateLabel(_baseLayout9, null);
		UIManager.RelateParentChild(this.animeRoot, gameObject9, false);
		// The yes/no prompt appears only when both HelpFriendF and HelpFriendRequestF are false;
		// if either is set, only the confirm button is built.
		if (!DataManager.GetVBattle().HelpFriendF && !DataManager.GetVBattle().HelpFriendRequestF)
		{
			int uiClickX9 = 270;
			int uiClickY9 = 585;
			string msg5 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_FRIENDTOUROKU_YN);
			UILayoutLabel _baseLayout10 = new UILayoutLabel(UILayer.LAYER_MIDDLE, msg5, 18, uiClickX9, uiClickY9);
			_baseLayout10.uiPivot = UIWidget.Pivot.Center;
			GameObject gameObject10 = UIManager.Instance.CreateLabel(_baseLayout10, null);
			UIManager.RelateParentChild(this.animeRoot, gameObject10, false);
			int uiClickX10 = 151;
			int uiClickY10 = 630;
			int uiClickWidth3 = 156;
			int uiClickHeight3 = 64;
			// The step between button centres is 73 + 156 = 229, so the two buttons sit at x 151
			// and 380, leaving a 73-pixel gap between their edges.
			int d = 73 + uiClickWidth3;
			GameObject gameObject11 = null;
			string[] array = new string[]
			{
				SysMsgManager.GetMsg(E_SYS_MSG.BTN_YES),
				SysMsgManager.GetMsg(E_SYS_MSG.BTN_NO)
			};
			for (int i = 0; i < 2; i++)
			{
				// Both buttons call ClickedFriendPtConfirmBtn on this component, so the handler
				// tells them apart only by the GameObject name set below.
				UILayoutButton _baseLayout11 = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", base.gameObject, "ClickedFriendPtConfirmBtn", uiClickX10 + i * d, uiClickY10, uiClickWidth3, uiClickHeight3, E_SE.CMN_CHOICE, string.Empty);
				_baseLayout11.uiPivot = UIWidget.Pivot.Center;
				_baseLayout11.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
				gameObject11 = UIManager.Instance.CreateButton(_baseLayout11, null, UISprite.Type.Sliced);
				// The name becomes "0" for the first entry of array (BTN_YES) and "1" for BTN_NO;
				// the handler parses it back with int.Parse.
				gameObject11.name = i.ToString();
				UIManager.RelateParentChild(this.animeRoot, gameObject11, false);
				UILayoutLabel _baseLayout12 = new UILayoutLabel(UILayer.LAYER_MIDDLE, array[i], 28, uiClickX10 + i * d, uiClickY10, UILabelEffect.OUTLINE, Color.black);
				_baseLayout12.uiPivot = UIWidget.Pivot.Center;
				GameObject gameObject12 = UIManager.Instance.CreateLabel(_baseLayout12, null);
				UILabel component5 = gameObject12.GetComponent<UILabel>();
				component5.color = Color.white;
				// Parenting the caption to the button rather than to animeRoot keeps it attached
				// to that button.
				UIManager.RelateParentChild(gameObject11, gameObject12, false);
			}
		}
		else
		{
			int uiClickX11 = 270;
			int uiClickY11 = 630;
			int uiClickWidth4 = 156;
			int uiClickHeight4 = 64;
			GameObject gameObject13 = null;
			// The single button is centred at x 270 and routes to ClickedFriendOK.
			UILayoutButton _baseLayout13 = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", base.gameObject, "ClickedFriendOK", uiClickX11, uiClickY11, uiClickWidth4, uiClickHeight4, E_SE.CMN_CHOICE, string.Empty);
			_baseLayout13.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			_baseLayout13.uiPivot = UIWidget.Pivot.Center;
			gameObject13 = UIManager.Instance.CreateButton(_baseLayout13, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(this.animeRoot, gameObject13, false);
			UILayoutLabel _baseLayout14 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM), 28, uiClickX11, uiClickY11, UILabelEffect.OUTLINE, Color.black);
			_baseLayout14.uiPivot = UIWidget.Pivot.Center;
			GameObject gameObject14 = UIManager.Instance.CreateLabel(_baseLayout14, null);
			UILabel component6 = gameObject14.GetComponent<UILabel>();
			component6.color = Color.white;
			UIManager.RelateParentChild(gameObject13, gameObject14, false);
		}
		// The spread-open animation starts only after every widget exists.
		base.OnOpen(MenuBase.ANIME.SPREAD);
	}

	private void ClickedFriendPtConfirmBtn(GameObject obj)
	{
		// The index comes from the button name set in Create; 0 means yes, and any other value
		// closes the popup without sending anything.
		int num = int.Parse(obj.name);
		if (num == 0)
		{
			// The loading display is shown and event notification is switched off before the
			// request. One of the two callbacks, or the immediate-failure branch below, turns them
			// back.
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			// A false return means the request was never sent, so neither callback will run. The
			// UI is restored here and the return-to-title dialog is shown.
			if (!NetUtil.FriendRequest(DataManager.GetVBattle().HelpPlayerID, new TQProtocolManager.CallBackProtocol(this.CB_FRIEND_REQUEST_SUCCESS), new TQProtocolManager.CallBackProtocol(this.CB_FRIEND_REQUEST_FAILED)))
			{
				UIManager.Instance.SetDispNowLoading(false);
				UIManager.SetEventNotification(true);
				NetErrorDialog.ReturnTitleDialog();
			}
		}
		else
		{
			this.OnClose(MenuBase.ANIME.SPREAD, "CloseAnimeEnd");
		}
	}

	/// <summary>
	/// Restores loading and event state, hands the response to NetUtil's shared success handler,
	/// and then starts the close animation. It returns true, whereas the failure callback returns
	/// false.
	/// </summary>
	private bool CB_FRIEND_REQUEST_SUCCESS(Proto _proto, object _param)
	{
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		NetUtil.CB_FRIEND_REQUEST_SUCCESS(_proto, _param);
		this.OnClose(MenuBase.ANIME.SPREAD, "CloseAnimeEnd");
		return true;
	}

	private bool CB_FRIEND_REQUEST_FAILED(Proto _proto, object _param)
	{
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		// This is a direct cast, so a non-null param of another type would throw. A null param
		// skips every code check below and goes to the retry dialog.
		JSONPack jsonPack = (JSONPack)_param;
		// Result codes 20 and 21 share one message, while 14 and 15 each have their own. Each of
		// these shows a confirm dialog whose button runs FinishFriendShip and closes the popup.
		if (jsonPack != null && (jsonPack.m_result == 20 || jsonPack.m_result == 21))
		{
			string msg = SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_REQUEST_DONE_ERROR);
			UIManager.Instance.CreateConfirmDialog(msg, new ConfirmDialog.ConfirmDialogCallbackFunc(this.FinishFriendShip));
		}
		else if (jsonPack != null && jsonPack.m_result == 14)
		{
			string msg2 = SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_01);
			UIManager.Instance.CreateConfirmDialog(msg2, new ConfirmDialog.ConfirmDialogCallbackFunc(this.FinishFriendShip));
		}
		else if (jsonPack != null && jsonPack.m_result == 15)
		{
			string msg3 = SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_02);
			UIManager.Instance.CreateConfirmDialog(msg3, new ConfirmDialog.ConfirmDialogCallbackFunc(this.FinishFriendShip));
		}
		else
		{
			// Every other failure, including a null pack, offers a retry through
			// ResultNetErrorFriendRequest.
			NetErrorDialog.RetryYesNoDialog(jsonPack, new YesNoDialog.YesNoDialogCallbackFunc(this.ResultNetErrorFriendRequest));
		}
		return false;
	}

	private void ResultNetErrorFriendRequest(bool isYes)
	{
		// Yes sends the same request again with the same two callbacks, so a further failure comes
		// back here. No sends nothing and starts no close from this method.
		if (isYes)
		{
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			// A retry shows the loading lock again. If the send fails immediately, no callback
			// runs, so the lock is undone here as in the first attempt.
			if (!NetUtil.FriendRequest(DataManager.GetVBattle().HelpPlayerID, new TQProtocolManager.CallBackProtocol(this.CB_FRIEND_REQUEST_SUCCESS), new TQProtocolManager.CallBackProtocol(this.CB_FRIEND_REQUEST_FAILED)))
			{
				UIManager.Instance.SetDispNowLoading(false);
				UIManager.SetEventNotification(true);
				NetErrorDialog.ReturnTitleDialog();
			}
		}
	}

	/// <summary>
	/// The pressed button is ignored. The close uses the inherited animeType rather than the SPREAD
	/// type used by the other close paths.
	/// </summary>
	private void FinishFriendShip(ConfirmDialog.E_BTN btn)
	{
		this.OnClose(this.animeType, "CloseAnimeEnd");
	}

	/// <summary>
	/// Builds the helper card from the battle data: a base tinted by FriendUtil's attribute colour
	/// for HelpMitamaID, a header strip, the helper name, level and last-play labels on translucent
	/// strips, then a portrait with its frame, a rarity mark and a level tag.
	/// </summary>
	private void CreateFriendInfo()
	{
		int uiClickX = 20;
		int uiClickY = 389;
		int uiClickWidth = 500;
		int uiClickHeight = 108;
		UILayoutSprite _baseLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base", uiClickX, uiClickY, uiClickWidth, uiClickHeight, true);
		_baseLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject = UIManager.Instance.CreateSprite(_baseLayout, null, UISprite.Type.Sliced);
		UISprite component = gameObject.GetComponent<UISprite>();
		component.color = FriendUtil.GetAttrColor((int)DataManager.GetVBattle().HelpMitamaID);
		UIManager.RelateParentChild(this.animeRoot, gameObject, false);
		int uiClickX2 = 32;
		int uiClickY2 = 401;
		int uiClickWidth2 = 476;
		int uiClickHeight2 = 50;
		UILayoutSprite _baseLayout2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", uiClickX2, uiClickY2, uiClickWidth2, uiClickHeight2, true);
		_baseLayout2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject2 = UIManager.Instance.CreateSprite(_baseLayout2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(this.animeRoot, gameObject2, false);
		int uiClickX3 = 131;
		int uiClickY3 = 427;
		UILayoutLabel _baseLayout3 = new UILayoutLabel(UILayer.LAYER_MIDDLE, DataManager.GetVBattle().HelpPlayerName, 24, uiClickX3, uiClickY3);
		_baseLayout3.uiPivot = UIWidget.Pivot.Left;
		GameObject gameObject3 = UIManager.Instance.CreateLabel(_baseLayout3, null);
		UILabel component2 = gameObject3.GetComponent<UILabel>();
		component2.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.animeRoot, gameObject3, false);
		int uiClickX4 = 126;
		int uiClickY4 = 458;
		int uiClickWidth3 = 100;
		int uiClickHeight3 = 26;
		UILayoutSprite _baseLayout4 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", uiClickX4, uiClickY4, uiClickWidth3, uiClickHeight3, true);
		_baseLayout4.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject4 = UIManager.Instance.CreateSprite(_baseLayout4, null, UISprite.Type.Simple);
		UISprite component3 = gameObject4.GetComponent<UISprite>();
		// At alpha 0.15 the mask sprite becomes a faint strip behind the white level text.
		component3.alpha = 0.15f;
		UIManager.RelateParentChild(this.animeRoot, gameObject4, false);
		int uiClickX5 = 131;
		int uiClickY5 = 471;
		// The stored level is shown plus one, so a HelpPlayerLevel of 9 is printed through the
		// format as 10.
		UILayoutLabel _baseLayout5 = new UILayoutLabel(UILayer.LAYER_MIDDLE, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEVEL), DataManager.GetVBattle().HelpPlayerLevel + 1), 18, uiClickX5, uiClickY5);
		_baseLayout5.uiPivot = UIWidget.Pivot.Left;
		GameObject gameObject5 = UIManager.Instance.CreateLabel(_baseLayout5, null);
		UILabel component4 = gameObject5.GetComponent<UILabel>();
		component4.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild(this.animeRoot, gameObject5, false);
		int uiClickX6 = 230;
		int uiClickY6 = 458;
		int uiClickWidth4 = 271;
		int uiClickHeight4 = 26;
		UILayoutSprite _baseLayout6 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", uiClickX6, uiClickY6, uiClickWidth4, uiClickHeight4, true);
		_baseLayout6.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject6 = UIManager.Instance.CreateSprite(_baseLayout6, null, UISprite.Type.Simple);
		UISprite component5 = gameObject6.GetComponent<UISprite>();
		component5.alpha = 0.15f;
		UIManager.RelateParentChild(this.animeRoot, gameObject6, false);
		int uiClickX7 = 235;
		int uiClickY7 = 471;
		// The text comes from GetLastPlayTimeStr and is placed on the second strip, which spans x
		// 230..501.
		string lastPlayTimeStr = this.GetLastPlayTimeStr();
		UILayoutLabel _baseLayout7 = new UILayoutLabel(UILayer.LAYER_MIDDLE, lastPlayTimeStr, 18, uiClickX7, uiClickY7);
		_baseLayout7.uiPivot = UIWidget.Pivot.Left;
		GameObject gameObject7 = UIManager.Instance.CreateLabel(_baseLayout7, null);
		UILabel component6 = gameObject7.GetComponent<UILabel>();
		component6.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild(this.animeRoot, gameObject7, false);
		int uiClickX8 = 31;
		int uiClickY8 = 396;
		int uiClickWidth5 = 94;
		int uiClickHeight5 = 94;
		// The same file name both selects the sprite and picks the atlas that holds it, so the two
		// must stay in step.
		string mitama_S_FileName = MitamaUtil.GetMitama_S_FileName(DataManager.GetVBattle().HelpMitamaID);
		UILayoutSprite _baseLayout8 = new UILayoutSprite(UILayer.LAYER_MIDDLE, mitama_S_FileName, uiClickX8, uiClickY8, uiClickWidth5, uiClickHeight5, false);
		_baseLayout8.uiPivot = UIWidget.Pivot.TopLeft;
		_baseLayout8.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(mitama_S_FileName);
		GameObject gameObject8 = UIManager.Instance.CreateSprite(_baseLayout8, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.animeRoot, gameObject8, false);
		int uiClickX9 = 26;
		int uiClickY9 = 391;
		int uiClickWidth6 = 104;
		int uiClickHeight6 = 104;
		string mitamaAttributeFrame = MitamaUtil.GetMitamaAttributeFrame((int)DataManager.GetVBattle().HelpMitamaID);
		// The 104-pixel frame is 5 pixels larger than the 94-pixel portrait on every side: 26 + 5
		// = 31 and 391 + 5 = 396.
		UILayoutSprite _baseLayout9 = new UILayoutSprite(UILayer.LAYER_MIDDLE, mitamaAttributeFrame, uiClickX9, uiClickY9, uiClickWidth6, uiClickHeight6, true);
		_baseLayout9.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject9 = UIManager.Instance.CreateSprite(_baseLayout9, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.animeRoot, gameObject9, false);
		int uiClickX10 = 31;
		int uiClickY10 = 396;
		string rarityMarkSpriteName = MitamaUtil.GetRarityMarkSpriteName(DataManager.GetVBattle().HelpMitamaID);
		// The 28x28 rarity mark sits one pixel inside the portrait's top-left corner, at (32,
		// 397).
		UILayoutSprite _baseLayout10 = new UILayoutSprite(UILayer.LAYER_MIDDLE, rarityMarkSpriteName, uiClickX10 + 1, uiClickY10 + 1, 28, 28, true);
		_baseLayout10.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject10 = UIManager.Instance.CreateSprite(_baseLayout10, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.animeRoot, gameObject10, false);
		int uiClickX11 = 99;
		int uiClickY11 = 483;
		string text = string.Empty;
		int helpMitamaID = DataManager.GetVBattle().HelpMitamaID;
		int helpMitamaLevel = DataManager.GetVBattle().HelpMitamaLevel;
		int levelMax = DataManager.GetArrayMitama().GetLevelMax(helpMitamaID);
		bool flag = false;
		text = MitamaUtil.GetLevelString((MitamaLevel)helpMitamaLevel);
		// At the level maximum, the MAX message replaces the number and is shown without the level
		// prefix. Otherwise the MITAMA_SORT_LV message is prefixed to the level string.
		if (helpMitamaLevel == levelMax)
		{
			flag = true;
			text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_LV_MAX);
		}
		UILayoutLabel _baseLayout11 = new UILayoutLabel(UILayer.LAYER_MIDDLE, (!flag) ? (SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) + text) : text, 16, uiClickX11, uiClickY11, UILabelEffect.OUTLINE, Color.black);
		_baseLayout11.uiPivot = UIWidget.Pivot.Right;
		GameObject gameObject11 = UIManager.Instance.CreateLabel(_baseLayout11, null);
		UILabel component7 = gameObject11.GetComponent<UILabel>();
		component7.color = UIManager.Instance.defaultWhite;
		Vector3 localScale = gameObject11.transform.localScale;
		// Scaling only x by 0.8 narrows the text; with the right pivot at x 99, the label keeps
		// its right end there.
		gameObject11.transform.localScale = new Vector3(localScale.x * 0.8f, localScale.y, localScale.z);
		UIManager.RelateParentChild(this.animeRoot, gameObject11, false);
	}

	private string GetLastPlayTimeStr()
	{
		string result = string.Empty;
		// Measured against local DateTime.Now. Because Days is checked first, the Hours and
		// Minutes components never need to exceed one day.
		TimeSpan timeSpan = DateTime.Now - DataManager.GetVBattle().HelpPlayerPlayTime;
		// A gap of 30 days or more shows a message with no number. From 1 to 29 days, the day
		// count is shown, so 2 days 5 hours prints 2. Under a day, whole hours are shown, so 3 h
		// 40 min prints 3. Under an hour, minutes are shown, so 45 min prints 45. A play time
		// later than now gives zero or negative parts and falls into the minutes branch.
		if (timeSpan.Days >= 30)
		{
			result = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_00);
		}
		else if (timeSpan.Days >= 1)
		{
			result = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_01), timeSpan.Days);
		}
		else if (timeSpan.Hours >= 1)
		{
			result = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_02), timeSpan.Hours);
		}
		else
		{
			result = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_03), timeSpan.Minutes);
		}
		return result;
	}

	private void ClickedFriendOK()
	{
		// The confirm button's handler closes with the inherited animeType.
		this.OnClose(animeType, "CloseAnimeEnd");
	}

	public override void DeactiveMenu()
	{
		// The base teardown runs first. Both roots are then destroyed, and Unity performs the
		// actual destruction at the end of the frame, before the listener is notified.
		base.DeactiveMenu();
		UnityEngine.Object.Destroy(this.menuRoot);
		UnityEngine.Object.Destroy(this.animeRoot);
		// The callback fires every time DeactiveMenu runs, so the listener sees each teardown
		// call.
		if (this.callbackFunc != null)
		{
			this.callbackFunc.Invoke();
		}
	}

	public MenuBase.RETCODE OnUpdate()
	{
		// The return value is START in every case, so the caller learns that the popup finished
		// only through the registered callback, not from this value.
		MenuBase.RETCODE result = MenuBase.RETCODE.START;
		MenuBase.STATE state = base.menuState;
		// Teardown is driven by polling: nothing is destroyed until the base state becomes CLOSE
		// and the owner calls this method.
		if (state == MenuBase.STATE.CLOSE)
		{
			this.DeactiveMenu();
		}
		return result;
	}

	/// <summary>
	/// Set only through SetFinishFriendShipPtAnimationCallbackFunc and read only in DeactiveMenu.
	/// </summary>
	private ShowFriendShip.FinishFriendShipPtAnimationCallbackFunc callbackFunc;

	/// <summary>
	/// Takes no arguments; the listener receives only the fact that teardown has run.
	/// </summary>
	public delegate void FinishFriendShipPtAnimationCallbackFunc();
}

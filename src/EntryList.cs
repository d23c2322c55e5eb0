/*
 * Builds and refreshes the entry list shown in reception: the local player first, then each
 * participant held in VTrainingPlay. Creating and refreshing both take two steps. CreateLayout and
 * UpdateLayout only set flags, and Update runs CreateLayoutImpl or UpdateLayoutImpl once
 * AtlasManager reports no pending atlas loads. CreateLayoutImpl builds eight fixed rows filled
 * with the local player's data and keeps their labels and sprites in four parallel lists;
 * UpdateLayoutImpl rebuilds entryList and writes entry i into row i. The buttons only set
 * receptionMgr.NextScene.
 */
using UnityEngine;
using System.Collections.Generic;

//
// 入場待ち
//
public class EntryList : ReceptionUIBase
{
	// ルートオブジェクト
	private GameObject rootObj;
	// 受付マネージャー
	private ReceptionManager receptionMgr;
	// 現在の情報
	private List<EntryListInfo> entryList;
	// スクロールリスト
	private UIScrollList scroll;
	// 起動初期化処理を呼び出し済みか
	private bool isStartInit;
	// レイアウト作成処理を呼び出し中か
	private bool isReqCreate;
	// 一覧更新処理を呼び出し中か
	private bool isUpdateGoastList;
	// ユーザー名
	private List<UILabel> userNameLabel;
	// レベル表示ラベル
	private List<UILabel> levelLabel;
	// 御霊の画像
	private List<UISprite> mitamaStill;
	// 属性枠
	private List<UISprite> attrFrame;
	
	
	// 表示状態設定
	public void SetActive(bool active)
	{
		// rootObj is created by CreateLayout, so this needs that call first. CreateLayoutImpl
		// moves the title bar and the rows under rootObj, so toggling it shows or hides the whole
		// screen.
		rootObj.SetActive(active);
	}
	
	// レイアウトデータ破棄
	public void Destroy()
	{
		// Destroying rootObj also removes every object parented under it.
		Object.Destroy(rootObj);
	}
	
	//
	// 初期化処理
	//
	public void Initialize()
	{
		// ReceptionManager must sit on the same GameObject; GetLeaderMitamaID and both button
		// handlers read receptionMgr.
		receptionMgr = gameObject.GetComponent<ReceptionManager>();
	}
	
	//
	// レイアウト作成要求
	//
	public void CreateLayout()
	{
		rootObj = new GameObject("EntryListRoot");
		// The four lists start empty here and CreateListLayout appends exactly one element per row
		// to each, so index i in every list refers to the same row.
		userNameLabel = new List<UILabel>();
		levelLabel = new List<UILabel>();
		mitamaStill = new List<UISprite>();
		attrFrame = new List<UISprite>();
		
		// Clearing isStartInit and setting isReqCreate makes Update call CreateLayoutImpl once, on
		// the first frame with no pending atlas loads.
		isStartInit = false;
		isReqCreate = true;
	}
	
	// 入場者一覧更新要求
	public void UpdateLayout()
	{
		// This is only a request: Update runs UpdateLayoutImpl on a later frame once atlas loads
		// finish, and repeated calls before then still give a single refresh.
		isUpdateGoastList = true;
	}
	
	//
	// レイアウト更新　実処理
	//
	private void UpdateLayoutImpl()
	{
		// Clears entryList first, so each UpdateLayoutImpl run rebuilds it from the local
		// player plus every VTrainingPlay entry.
		entryList.Clear();
		CreateEntryList();
		
		// Row i shows entry i. There are always eight rows, so with fewer entries the remaining
		// rows keep whatever they showed before.
		for(int i=0; i<entryList.Count; i++)
		{
			userNameLabel[i].text = entryList[i].UserName;
			// The stored level is shown plus one, so a PlayerLevel of 0 appears as 1 through the
			// NINMU_KYOUTOUSYA_LEVEL format.
			levelLabel[i].text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEVEL), entryList[i].Level+1);
			// Row 0 is the local player, whose still is looked up again through GetLeaderMitamaID;
			// other rows use the mitama ID stored with the entry.
			string name = string.Empty;
			
			// 所持デッキIDから先頭の御霊を取得
			if(i != 0)
				name = MitamaUtil.GetMitama_S_FileName(entryList[i].MitamaID);
			else
				name = MitamaUtil.GetMitama_S_FileName(GetLeaderMitamaID());
			
			// The atlas is looked up from the file name, and this code only runs after Update has
			// seen the atlas request queue empty.
			mitamaStill[i].atlas = AtlasManager.Instance.GetMitama_S_StillAtlas(name);
			mitamaStill[i].spriteName = name;
			
			// The attribute frame always uses the entry's stored MitamaID, which for row 0 is the
			// same leader ID that CreateEntryList stored.
			attrFrame[i].spriteName = MitamaUtil.GetMitamaAttributeFrame(entryList[i].MitamaID);
		}
		
		// The slide-in is replayed on every refresh.
		scroll.SlideIn();
	}
	
	//
	// 終了処理
	//
	public void OnFinalize()
	{
	}
	
	//
	// 首領御霊IDを取得
	//
	private int GetLeaderMitamaID()
	{
		// Stays 0 when no owned mitama matches the deck's first UID.
		int mitamaID = 0;
		
		// 所持デッキIDから先頭の御霊を取得
		VDeck vDeck = DataManager.GetVDeck().GetData(receptionMgr.DeckID);
		// Slot 0 of the deck selected in receptionMgr is treated as the leader. The value there is
		// a per-user UID, not a mitama ID, hence the scan below.
		int uid     = vDeck.GetUserMitamaID(0); // 先頭
		// Linear scan over all owned mitama with no break, so if UIDs repeat the last match wins.
		for (int j = 0; j < DataManager.GetVMitama().NUM; j++)
		{
			if (DataManager.GetVMitama().GetUID(j) == uid)
			{
				mitamaID = DataManager.GetVMitama().GetMitamaID(j);
			}
		}
		
		return mitamaID;
	}
	
	//
	// レイアウト作成　実処理
	//
	private void CreateLayoutImpl()
	{
		// entryList is created here, so UpdateLayoutImpl must not run before this. Update checks
		// the create flag before the update flag, so when both are pending in one frame the layout
		// is built first.
		entryList = new List<EntryListInfo>();
		
		GameObject titleBar = CreateTitle(SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_SANKASYA), UILayer.LAYER_MIDDLE);
		// rootObj takes the title bar's place in the hierarchy and the bar moves under it, so
		// SetActive and Destroy on rootObj also cover the title.
		rootObj.transform.parent = titleBar.transform.parent;
		// Position and scale are reset after reparenting so rootObj sits at its parent's origin
		// with no scaling.
		rootObj.transform.localPosition = Vector3.zero;
		rootObj.transform.localScale    = Vector3.one;
		titleBar.transform.parent = rootObj.transform;
		
		// 枠
		int posX     = 0;
		int posY     = 884;
		int width    = 540;
		int height   = 88;
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_slot", 
			posX, posY, width, height, true);
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject obj = UIManager.Instance.CreateSprite(layout, null);
		UIManager.RelateParentChild(rootObj, obj, false);
		
		// リスト作成
		CreateListLayout();
		
		// 決定ボタン
		int posX2      = 270;
		int posY2      = 925;
		int width2     = 156;
		int height2    = 64;
		GameObject btn = null;
		// The handler is named by string on this GameObject, so renaming ClickedNextBtn means
		// changing this argument too.
		UILayoutButton layout2 = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", gameObject, "ClickedNextBtn",
			posX2, posY2, width2, height2, E_SE.CMN_CHOICE);
		layout2.uiAtlas    = UIManager.Instance.UICommonAtlas;
		btn = UIManager.Instance.CreateButton(layout2, null);
		UIManager.RelateParentChild(rootObj, btn, false);
		
		// The caption uses the button's own coordinates and is then parented to btn, so it sits on
		// the button.
		UILayoutLabel layout3 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_NEXT_BTN), 
			28, posX2, posY2, UILabelEffect.OUTLINE, Color.black);
		GameObject nextLabel = UIManager.Instance.CreateLabel(layout3, null);
		UILabel label = nextLabel.GetComponent<UILabel>();
		label.color = Color.white;
		UIManager.RelateParentChild(btn, nextLabel, false);
	}
	
	// 入場者リスト作成
	private void CreateEntryList()
	{
		// The local player is always entry 0, built from the deck leader and the VPlayer name and
		// level; VTrainingPlay entries follow in their stored order.
		int mitamaID = GetLeaderMitamaID();
		
		string userName = DataManager.GetVPlayer().Name;
		int level = DataManager.GetVPlayer().PlayerLevel;
		
		EntryListInfo entryInfo = new EntryListInfo(mitamaID, userName, level);
		entryList.Add(entryInfo);
		
		// 入場者リスト作成
		for(int i=0; i<DataManager.GetVTrainingPlay().NUM; i++)
		{
			// VTrainingPlayから入場者を取得
			VTrainingPlay info = DataManager.GetVTrainingPlay().GetData(i);
			
			// 首領御霊ID
			int tmpMitamaID = info.GetPlayerMitamaID();
			// プレイヤー名
			string tmpName = info.GetPlayerName();
			// プレイヤーレベル
			int tmpLevel = info.GetPlayerLevel();
			
			EntryListInfo entryInfo2 = new EntryListInfo(tmpMitamaID, tmpName, tmpLevel);
			entryList.Add(entryInfo2);
		}
	}
	
	// リストレイアウト作成
	private void CreateListLayout()
	{
		int posX       = 18;
		int posY       = 160;
		int width      = 558;
		int height     = 674;
		
		// Always eight rows, whatever the number of entries.
		const int MITAMA_FRIEND_NUM   = 8; // 8固定
		const int LIST_ROW_WIDTH  = 505;
		const int LIST_ROW_HEIGHT = 109;
		
		GameObject row      = null;
		GameObject tmpObj   = null;
		UILayoutSprite layout;
		
		UILayoutScrollList layoutScrollList = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, 
			posX, posY, width, height, LIST_ROW_WIDTH, LIST_ROW_HEIGHT, true, -47);
		layoutScrollList.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject listObj        = UIManager.Instance.CreateScrollList(layoutScrollList, null);
		scroll                    = listObj.GetComponent<UIScrollList>();
		UIManager.RelateParentChild(rootObj, listObj, false);

		// 入場者
		for (int i=0; i<MITAMA_FRIEND_NUM; i++)
		{
			// 背景
			int bgColumn = 0;
			// Row 0 uses background sprite com_win_runking_01 and the others _00; ToString("00")
			// pads the number to two digits.
			if(i == 0) bgColumn = 1;
			
			posX     = 18;
			// Rows are 109 high but stacked every 104 pixels, overlapping by 5: row 0 at 160, row
			// 1 at 264, row 2 at 368. Each part of the row adds the same 104*i offset.
			posY     = 160 + (LIST_ROW_HEIGHT-5)*i;
			width    = 505;
			height   = LIST_ROW_HEIGHT;
			layout   = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_runking_"+bgColumn.ToString("00"), posX, posY, width, height, true);
			layout.uiAtlas = UIManager.Instance.UICommonAtlas;
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			row            = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(rootObj, row, false);
			
			// バー
			posX     = 32;
			posY     = 173 + (LIST_ROW_HEIGHT-5)*i;
			width    = 476;
			height   = 50;
			layout   = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", posX, posY, width, height, true);
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			tmpObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(row, tmpObj, false);

			// アイコン
			posX     = 31;
			posY     = 168 + (LIST_ROW_HEIGHT-5)*i;
			// Every row starts with the local player's icon, frame, name and level as
			// placeholders, which UpdateLayoutImpl replaces per entry.
			string name = MitamaUtil.GetMitama_S_FileName(DataManager.GetVPlayer().MitamaID);
			layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, name, posX, posY, false);
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			layout.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(name);
			tmpObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
			UISprite mitamaSptite = tmpObj.GetComponent<UISprite>();
			// Each row adds one item to mitamaStill, attrFrame, userNameLabel and levelLabel,
			// keeping the four lists aligned by row index.
			mitamaStill.Add(mitamaSptite);
			UIManager.RelateParentChild(row, tmpObj, false);
			
			// 属性枠
			posX     = 26;
			posY     = 163 + (LIST_ROW_HEIGHT-5)*i;
			layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, MitamaUtil.GetMitamaAttributeFrame((int)DataManager.GetVPlayer().MitamaID), 
				posX, posY, true);
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			tmpObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
			UISprite sf = tmpObj.GetComponent<UISprite>();
			attrFrame.Add(sf);
			UIManager.RelateParentChild(row, tmpObj, false);
			
			// ユーザー名
			posX     = 131;
			posY     = 199 + (LIST_ROW_HEIGHT-5)*i;
			UILayoutLabel layout2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, DataManager.GetVPlayer().Name, 24, posX, posY);
			layout2.uiPivot = UIWidget.Pivot.Left;
			tmpObj    = UIManager.Instance.CreateLabel(layout2, null);
			UILabel userName = tmpObj.GetComponent<UILabel>();
			userNameLabel.Add(userName);
			UIManager.RelateParentChild(row, tmpObj, false);
			
			// フェード
			posX     = 126;
			posY     = 230 + (LIST_ROW_HEIGHT-5)*i;
			width    = 100;
			height   = 26;
			layout   = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", posX, posY, width, height, true);
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			tmpObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
			UISprite fade = tmpObj.GetComponent<UISprite>();
			fade.color = Color.white;
			// The fade mask is a plain white strip at 15% opacity behind the level text.
			fade.alpha = 0.15f;
			UIManager.RelateParentChild(row, tmpObj, false);
		
			// レベル
			posX     = 131;
			posY     = 243 + ((LIST_ROW_HEIGHT-5)*i);
			UILayoutLabel layout3 = new UILayoutLabel(UILayer.LAYER_MIDDLE, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEVEL), 
				DataManager.GetVPlayer().PlayerLevel+1), 18, posX, posY);
			layout3.uiPivot = UIWidget.Pivot.Left;
			tmpObj = UIManager.Instance.CreateLabel(layout3, null);
			UILabel level = tmpObj.GetComponent<UILabel>();
			level.color    = Color.white;
			levelLabel.Add(level);
			UIManager.RelateParentChild(row, tmpObj, false);
						
			// リストに追加
			scroll.AddItem(row);
		}
		scroll.BuildList();
		
		// The layout starts hidden and appears only when SetActive(true) is called.
		rootObj.SetActive(false);
	}
	
	// 戻るボタン
	private void ClickedEntryListBackBtn()
	{
		// Only sets NextScene on receptionMgr; nothing on this screen is torn down here.
		receptionMgr.NextScene = ReceptionManager.E_SCENE.DECK_SELECT;
	}
	
	// 決定ボタン
	private void ClickedNextBtn()
	{
		receptionMgr.NextScene = ReceptionManager.E_SCENE.TRAINING_BATTLE;
	}
	
	/// <summary>
	/// Polled every frame, and both jobs wait for IsRequestLoadEmpty. isStartInit keeps the layout
	/// from being built twice, while isUpdateGoastList is cleared before each refresh so one
	/// request gives one refresh.
	/// </summary>
	void Update()
	{
		// アトラスのロードが終わっていたら起動初期化処理を呼び出す
		if (isReqCreate && !isStartInit)
		{
			if(AtlasManager.Instance.IsRequestLoadEmpty())
			{
				isStartInit = true;
				CreateLayoutImpl();
			}
		}
		
		// 入場者一覧更新
		if (isUpdateGoastList)
		{
			if(AtlasManager.Instance.IsRequestLoadEmpty())
			{
				isUpdateGoastList = false;
				UpdateLayoutImpl();
			}
		}
	}
	
	// デストロイ
	private void OnDesttroy()
	{
		// Calls Destroy, which removes rootObj and its children.
		Destroy();
	}
	
	// 入場者リスト
	class EntryListInfo
	{
		// 首領御霊ID
		private int mitamaID;
		// プレイヤー名
		private string userName = string.Empty;
		// プレイヤーレベル
		private int level;
		
		/// <summary>
		/// Values are set only here and exposed read-only, so an entry never changes after
		/// CreateEntryList adds it.
		/// </summary>
		public EntryListInfo(int _mitamaID, string _userName, int _level)
		{
			mitamaID = _mitamaID;
			userName = _userName;
			level = _level;
		}
		
		// 首領御霊ID
		public int MitamaID
		{
			get { return mitamaID; }
		}
		
		// プレイヤー名
		public string UserName
		{
			get { return userName; }
		}
		
		// プレイヤーレベル
		public int Level
		{
			get { return level; }
		}
	}
}

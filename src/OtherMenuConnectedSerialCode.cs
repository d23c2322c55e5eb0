/*
 * Builds a menu that lists the player's linked serial codes, one card per entry, and downloads a
 * banner image for each. OnCreate first fills serialCodeInfoList from DataManager and sorts it by
 * descending ID, then builds the title, the back button and the cards; every card builder reads
 * its entry from that list by index. Each card's elements sit at a fixed vertical step per index,
 * and their draw depths are banded by element kind. Tapping back starts the close animation, and
 * OnUpdate reports RETCODE.CLOSE once menuState reaches CLOSE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OtherMenuConnectedSerialCode : OtherMenuUIBase
{
	private const int MAX_NON_SCROLL_NUM	= 1;
	/// <summary>
	/// Vertical distance between cards; every element of entry i is offset by i * 430, so entry 2
	/// sits 860 units below entry 0.
	/// </summary>
	private const int LIST_ITEM_STEP_Y		= 430;
	private List<SerialCodeInfo> serialCodeInfoList;
	/// <summary>
	/// Texture made by the most recent banner download; OnDestroy destroys it.
	/// </summary>
	private Texture2D bannerTexture;

	/// <summary>
	/// Plain data for one card, filled in GetSerialCodeData from the player's link data and the
	/// serial info table.
	/// </summary>
	public class SerialCodeInfo
	{
		public int	dataID			= 0;
		public string titleName		= string.Empty;
		public string itemName		= string.Empty;
		public System.DateTime limitTime	= System.DateTime.Now;
		public string serialCode	= string.Empty;
		public string bannerURL		= string.Empty;
		public string androidURL	= string.Empty;
		public string iOSURL		= string.Empty;
		/// <summary>
		/// True when the player's serial code for this entry is non-empty; CreateSerialCode shows
		/// the code only in that case.
		/// </summary>
		public bool isObtain        = false;

		public SerialCodeInfo(int _dataID,
			string _titleName, 
			string _itemName, 
			System.DateTime _limitTime, 
			string _serialCode, 
			string _bannerURL,
			string _androidURL,
			string _iOSURL,
			bool _isObtain)
		{
			dataID			= _dataID;
			titleName		= _titleName;
			itemName		= _itemName;
			limitTime		= _limitTime;
			serialCode		= _serialCode;
			bannerURL		= _bannerURL;
			androidURL		= _androidURL;
			iOSURL			= _iOSURL;
			isObtain		= _isObtain;
		}
	}

	/// <summary>
	/// Each value is multiplied by the entry count to get a depth band per element kind, so all
	/// bases draw below all titles, and so on up to the banner.
	/// </summary>
	private enum E_OBJECT
	{
		BASE				= 0,
		SERIAL_CODE_BASE	,
		LIMIT_TIME_BASE		,
		TITLE				,
		ITEM_NAME			,
		SERIAL_CODE_TITLE	,
		SERIAL_CODE			,
		LIMIT_TIME_TITLE	,
		LIMIT_TIME			,
		BANNER				,
	};

	/// <summary>
	/// The list must be filled before the card builders run, because they index it and use its
	/// Count for depths.
	/// </summary>
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
	{
		// Clearing stops a repeated OnCreate from appending duplicate entries.
		if (serialCodeInfoList == null) { serialCodeInfoList = new List<SerialCodeInfo>(); }
		serialCodeInfoList.Clear();
		GetSerialCodeData();

		DecidePutInfo(title, lyr);

		menuRoot.name = "ConnectedSerialRoot";
		CreateTitle(lyr);
		CreateConnectedSerialCodeBackBtn(lyr);
		CreateSerialCodeDetailList(lyr);
	}

	/// <summary>
	/// Collects per-entry values into parallel arrays of SerialLinkNum length, then builds one
	/// SerialCodeInfo per index. A size of zero gives an empty list and no cards.
	/// </summary>
	private void GetSerialCodeData()
	{
		int size = DataManager.GetVPlayer().SerialLinkNum;

		int[] dataids = new int[size] ;
		string[] titlenames = new string[size];
		string[] itemnames = new string[size];
		System.DateTime[] limittimes = new System.DateTime[size];
		string[] serialcodes = new string[size];
		string[] bannerurls = new string[size];
		string[] ios_urls = new string[size];
		string[] android_urls = new string[size];
		bool[] isobtain = new bool[size];

		for (int i = 0; i < size; ++i)
		{
			// The ID comes from the player's link slot i; title, item, end time and URLs are then
			// looked up in the serial info table by that ID.
			dataids[i]		= DataManager.GetVPlayer().SerialInfoID(i);
			titlenames[i]	= DataManager.GetArraySerialInfo().GetTitle(dataids[i]);
			itemnames[i]	= DataManager.GetArraySerialInfo().GetItem(dataids[i]);
			limittimes[i]	= DataManager.GetArraySerialInfo().GetEndTime(dataids[i]);
			serialcodes[i]	= DataManager.GetVPlayer().SerialLinkCode(i);
			bannerurls[i]	= DataManager.GetArraySerialInfo().GetBannerURL(dataids[i]);
			ios_urls[i]		= DataManager.GetArraySerialInfo().GetBanneriOSURL(dataids[i]);
			android_urls[i]	= DataManager.GetArraySerialInfo().GetBannerAndroidURL(dataids[i]);
			isobtain[i]		= !string.IsNullOrEmpty(serialcodes[i]);
		}

		for (int i = 0; i < dataids.Length; ++i)
		{
			SerialCodeInfo scInfo = new SerialCodeInfo(dataids[i],
				titlenames[i],
				itemnames[i],
				limittimes[i],
				serialcodes[i],
				bannerurls[i],
				android_urls[i],
				ios_urls[i],
				isobtain[i]);

			serialCodeInfoList.Add(scInfo);
		}

		// Puts the highest IDs first: IDs 3, 7, 5 become 7, 5, 3.
		serialCodeInfoList.Sort(new System.Comparison<SerialCodeInfo>(SortByID));
	}

	/// <summary>
	/// Returns -1 when a has the larger ID and 1 otherwise, giving descending order by dataID.
	/// </summary>
	private int SortByID(SerialCodeInfo a, SerialCodeInfo b)
	{
		if (a.dataID > b.dataID) 
		{
			return -1;
		}
		
		return 1;
	}

	private void CreateTitle(UILayer layer)
	{
		int x = 62;
		int y = 99 - 0;
		int width = 416;
		int height = 66;
		UILayoutSprite setTitle = new UILayoutSprite(layer, "com_prt_title_base", x, y, width, height);
		setTitle.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject title = UIManager.Instance.CreateSprite(setTitle, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.menuRoot, title);

		int label_x = 270;
		int label_y = 110 + 14;
		UILayoutLabel setText = new UILayoutLabel(
			layer,
			SysMsgManager.GetMsg(E_SYS_MSG.CMD_SERIAL_RENDO),
			24,
			label_x, label_y,
			UILabelEffect.OUTLINE,
			Color.white);
		GameObject text = UIManager.Instance.CreateLabel(setText, null);
		UIManager.RelateParentChild(this.menuRoot, text);
	}

	private void CreateConnectedSerialCodeBackBtn(UILayer layer)
	{
		int x = 42;
		int y = 126 - 0;
		int width = 84;
		int height = 60;
		UILayoutButton setPur = new UILayoutButton(layer, "com_btn_back", this.gameObject,
			"TapConnectedSerialCodeBackBtn", x, y, width, height, E_SE.CMN_CHOICE, string.Empty);
		setPur.uiAtlas = UIManager.Instance.UICommonAtlas;
		GameObject button = UIManager.Instance.CreateButton(setPur, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.menuRoot, button);
	}

	private void CreateSerialCodeDetailList(UILayer layer)
	{
		// A scroll list is made only for two or more entries; with zero or one entry, the cards
		// stay under menuRoot alone.
		bool needScroll = 1 < serialCodeInfoList.Count;

		UIScrollList scroll = null;
		if (needScroll)
		{
			int posX = UIManager.Instance.ImageWidth / 2;
			int posY = 395 + 117;
			int width = UIManager.Instance.ImageWidth;
			int height = 678;
			int itemW = 508;
			int itemH = 415;
			UILayoutScrollList setList = new UILayoutScrollList(layer
				, UIDirection.VERTICAL, posX, posY, width, height, itemW, itemH, false, -5, false, true);
			GameObject scrollList = UIManager.Instance.CreateScrollList(setList, null);
			scroll = scrollList.GetComponent<UIScrollList>();
			UIManager.RelateParentChild(this.menuRoot, scrollList);
		}

		// Stays 0 for the first base, then takes that base sprite's depth as the reference for
		// every element that follows.
		int depth = 0;
		for (int idx = 0; idx < serialCodeInfoList.Count; ++idx)
		{
			GameObject parent = CreateBase(layer, idx, depth);

			// Only the first base keeps the depth it was created with; its value becomes the
			// offset for all other depths.
			if (idx == 0)
			{
				UISprite base_sp = parent.GetComponent<UISprite>();
				depth = base_sp.depth;
			}

			CreateSerialCodeBase(layer, idx, depth, parent);

			CreateLimitTimeBase(layer, idx, depth, parent);

			CreateTitleName(layer, idx, depth, parent);

			CreateItemName(layer, idx, depth, parent);

			CreateSerialCode(layer, idx, depth, parent);

			CreateLimitTime(layer, idx, depth, parent);

			CreateBanner(layer, idx, depth, parent);

			// Each finished card is handed to the scroll list so it scrolls as one item.
			if (scroll != null) { scroll.AddItem(parent); }
		}

		if (scroll != null)
		{
			// Started once, after every card has been added.
			scroll.DispStart();
		}
	}

	/// <summary>
	/// Creates the card background at y = 380 + index * 430 (index 1 gives 810). For index &gt; 0
	/// the depth is reference + index, since BASE is 0.
	/// </summary>
	private GameObject CreateBase(UILayer layer, int index, int depth)
	{
		int posX = UIManager.Instance.ImageWidth / 2;
		int posY = 512 - 132;
		int width = 508;
		int height = 415;
		int init_pos = posY;
		int pos_step = LIST_ITEM_STEP_Y;
		UILayoutSprite setSprite = new UILayoutSprite(layer, 
			"com_win_hanyou", posX, init_pos + (index * pos_step), width, height);
		GameObject obj = UIManager.Instance.CreateSprite(setSprite, null, UISprite.Type.Sliced);

		if (index != 0) 
		{
			UISprite sprite = obj.GetComponent<UISprite>();
			sprite.depth = depth + index + ((int)E_OBJECT.BASE * serialCodeInfoList.Count);
		}

		UIManager.RelateParentChild(this.menuRoot, obj);
		return obj;
	}

	private void CreateSerialCodeBase(UILayer layer, int index, int depth, GameObject parentObj = null)
	{
		int pos_step = LIST_ITEM_STEP_Y;
		int x = 46;
		int y = 428;
		int width = 428 + 20;
		int height = 44;
		UILayoutSprite setSerialCodeBase = new UILayoutSprite(layer, 
			"com_win_textarea_1", x,  y + (index * pos_step), width, height);
		setSerialCodeBase.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject serialCodeBase = UIManager.Instance.CreateSprite(setSerialCodeBase, null, UISprite.Type.Sliced);
		UISprite sprite = serialCodeBase.GetComponent<UISprite>();
		// Example with 3 entries and reference depth 10: entry 1's serial base gets 10 + 1 + 1 * 3
		// = 14.
		sprite.depth = depth + index + ((int)E_OBJECT.SERIAL_CODE_BASE * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, serialCodeBase); }
	}

	private void CreateLimitTimeBase(UILayer layer, int index, int depth, GameObject parentObj = null)
	{
		int pos_step = LIST_ITEM_STEP_Y;
		int x = 46;
		int Y = 508;
		int y = Y;
		int width = 428 + 20;
		int height = 44;
		UILayoutSprite setLimitTimeBase = new UILayoutSprite(layer,
			"com_win_textarea_1", x,  y + (index * pos_step), width, height);
		setLimitTimeBase.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject limitTimeBase = UIManager.Instance.CreateSprite(setLimitTimeBase, null, UISprite.Type.Sliced);
		UISprite sprite = limitTimeBase.GetComponent<UISprite>();
		sprite.depth = depth + index + ((int)E_OBJECT.LIMIT_TIME_BASE * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, limitTimeBase); }
	}

	private void CreateTitleName(UILayer layer, int index, int depth, GameObject parentObj = null)
	{
		int posX = 264;
		int posY = 224;
		int pos_step = LIST_ITEM_STEP_Y;
		UILayoutLabel setName = new UILayoutLabel(
			layer,
			serialCodeInfoList[index].titleName,
			20, 
			posX, posY + (pos_step * index));
		GameObject name = UIManager.Instance.CreateLabel(setName, null);
		UILabel label = name.GetComponent<UILabel>();
		label.color = UIManager.Instance.defaultBlack;
		label.depth = depth + index + ((int)E_OBJECT.TITLE * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, name); }
	}

	private void CreateItemName(UILayer layer, int index, int depth, GameObject parentObj = null)
	{
		int posX = 264;
		int posY = 366;
		int pos_step = LIST_ITEM_STEP_Y;
		UILayoutLabel setDesc = new UILayoutLabel(
			layer,
			serialCodeInfoList[index].itemName,
			20, 
			posX, posY + (index * pos_step));
		GameObject desc = UIManager.Instance.CreateLabel(setDesc, null);
		UILabel label = desc.GetComponent<UILabel>();
		label.color = UIManager.Instance.defaultBlack;
		label.depth = depth + index + ((int)E_OBJECT.ITEM_NAME * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, desc); }
	}
	
	private void CreateSerialCode(UILayer layer, int index, int depth, GameObject parentObj = null)
	{
		int pos_step = LIST_ITEM_STEP_Y;
		int serialCodeTitleX = UIManager.Instance.ImageWidth / 2;
		int serialCodeTitleY = 412 + (index * pos_step);
		UILayoutLabel setSerialCodeTitle = new UILayoutLabel(
			layer,
			SysMsgManager.GetMsg(E_SYS_MSG.SERIAL_RENDO_LABEL),
			20,
			serialCodeTitleX, serialCodeTitleY,
			UILabelEffect.OUTLINE,
			UIManager.GetColorFromRGB(63, 53, 48));
		GameObject serialCodeTitle = UIManager.Instance.CreateLabel(setSerialCodeTitle, null);
		UILabel labelTitle = serialCodeTitle.GetComponent<UILabel>();
		labelTitle.color = UIManager.GetColorFromRGB(255, 192, 0);
		labelTitle.depth = depth + index + ((int)E_OBJECT.SERIAL_CODE_TITLE * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, serialCodeTitle); }

		int serialCodeX = UIManager.Instance.ImageWidth / 2;
		int serialCodeY = 450 + (index * pos_step);
		int adjustEndParam = DataManager.Instance.adjust_param.GetValue( E_PARAM.END_ADJUST_PARAM );
		// The tuning value is held to 14–20, so 12 becomes 14 and 25 becomes 20.
		int fontSize = Mathf.Clamp( adjustEndParam, 14, 20 );
		string serialCode = string.Empty;
		// Without a code, the card shows the system error message at font size 20 instead.
		if (serialCodeInfoList[index].isObtain) 
		{
			serialCode = serialCodeInfoList[index].serialCode;
		}
		else
		{
			serialCode = SysMsgManager.GetMsg(E_SYS_MSG.SERIAL_RENDO_ERROR);
			fontSize = 20;
		}
		UILayoutLabel setSerialCode = new UILayoutLabel(
			layer,
			serialCode,
			fontSize,
			serialCodeX, serialCodeY);
		GameObject description = UIManager.Instance.CreateLabel(setSerialCode, null);
		UILabel label = description.GetComponent<UILabel>();
		label.color = UIManager.Instance.defaultBlack;
		label.depth = depth + index + ((int)E_OBJECT.SERIAL_CODE * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, description); }
	}

	private void CreateLimitTime(UILayer layer, int index, int depth, GameObject parentObj = null)
	{
		int pos_step = LIST_ITEM_STEP_Y;
		int limitTimeTitleX = UIManager.Instance.ImageWidth / 2;
		int limitTimeTitleY = 492 + (index * pos_step);
		UILayoutLabel setlimitTimeTitle = new UILayoutLabel(
			layer, 
			SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SERIAL_KIWAMI_LIMIT),
			20,
			limitTimeTitleX, limitTimeTitleY,
			UILabelEffect.OUTLINE,
			UIManager.GetColorFromRGB(63, 53, 48));
		GameObject limitTimeTitle = UIManager.Instance.CreateLabel(setlimitTimeTitle, null);
		UILabel label = limitTimeTitle.GetComponent<UILabel>();
		label.color = UIManager.GetColorFromRGB(255, 192, 0);
		label.depth = depth + index + ((int)E_OBJECT.LIMIT_TIME_TITLE * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, limitTimeTitle); }

		int limitTimeX = UIManager.Instance.ImageWidth / 2;
		int limitTimeY = 530 + (index * pos_step);
		// The end time is shown as date only, year/month/day.
		string limitTimeText = serialCodeInfoList[index].limitTime.ToString("yyyy/MM/dd");
		UILayoutLabel setLimitTime = new UILayoutLabel(
			layer,
			limitTimeText,
			20,
			limitTimeX, limitTimeY);
		GameObject description = UIManager.Instance.CreateLabel(setLimitTime, null);
		UILabel labelTime = description.GetComponent<UILabel>();
		labelTime.color = UIManager.Instance.defaultBlack;
		labelTime.depth = depth + index + ((int)E_OBJECT.LIMIT_TIME * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, description); }
	}

	/// <summary>
	/// Builds the banner as a texture that first shows the atlas's fadeMask region, kept invisible
	/// until its image arrives. It then starts the download coroutine for this entry.
	/// </summary>
	private void CreateBanner(UILayer layer, int index, int depth, GameObject parentObj = null)
	{
		UIAtlas atlas = UIManager.Instance.UICommonAtlas;
		Texture tex = atlas.texture;
		int texWid = tex.width;
		int texHei = tex.height;
		UISpriteData sprite = atlas.GetSprite("fadeMask");
		Rect drawRect = new Rect( 0, 0, 1, 1 );
		if( sprite != null )
		{
			// Turns the sprite's pixel rectangle into 0–1 UV fractions of the atlas texture.
			float wid = (float)sprite.width  / (float)texWid;
			float hei = (float)sprite.height / (float)texHei;
			float x   = (float)sprite.x / (float)texWid;
			// Atlas y counts from the top and UV y from the bottom, so it is flipped: a 1024-high
			// atlas with sprite y 0 and height 16 gives 1 - 0 - 0.015625 = 0.984375.
			float y   = 1f - ( (float)sprite.y / (float)texHei ) - hei;
			drawRect = new Rect( x, y, wid, hei );
			Debug.Log(string.Format("texWid :: {0}, texHei :: {1}, uv0 :: {2}, uv1 :: {3}, uv2 :: {4}, uv3 :: {5}",
				texWid,
				texHei,
				drawRect.xMin,
				drawRect.yMin,
				drawRect.xMax,
				drawRect.yMax));
		}
		else
		{
			Debug.LogError("sprite data is null");
		}

		int pos_step = LIST_ITEM_STEP_Y;
		RECTS16 rect = new RECTS16((short)66, (short)(245 + index * pos_step), (short)408, (short)100);
		UILayoutTexture setBanner = new UILayoutTexture(
			UILayer.LAYER_MIDDLE, tex,
			rect.x, rect.y, rect.w, rect.h, drawRect);
		setBanner.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject banner = UIManager.Instance.CreateTexture(setBanner, null, true);
		banner.name = "BannerTexture";
		UITexture bannerTex = banner.GetComponent<UITexture>();
		// Alpha 0 hides the placeholder; BannerTexDL sets it to 1 only after a successful
		// download.
		bannerTex.alpha = 0;
		bannerTex.depth = depth + index + ((int)E_OBJECT.BANNER * serialCodeInfoList.Count);

		if (parentObj != null) { UIManager.RelateParentChild(parentObj, banner); }

		StartCoroutine(BannerTexDL(bannerTex, index, 0));
	}

	/// <summary>
	/// Downloads HTML root + bannerURL for one entry. An empty bannerURL skips the request. On
	/// success the image replaces the placeholder with full UVs and gets a tap handler with the
	/// store URLs; on error the texture and banner object are destroyed.
	/// </summary>
	private IEnumerator BannerTexDL(UITexture tex, int index, int depth)
	{
		string urlRoot = TQNetManager.HTML;
		string bannerURL = serialCodeInfoList[index].bannerURL;
		string url = urlRoot + bannerURL;

		bool isURLValid = !string.IsNullOrEmpty(bannerURL);
		Debug.Log(string.Format("Gacha banner URL is {0}", url));

		if (isURLValid)
		{
			using (WWW www = new WWW(url))
			{
				// Polls each frame until done, leaving early as soon as an error string appears.
				while (!www.isDone)
				{
					if (!string.IsNullOrEmpty(www.error))
					{
						Debug.LogError(www.error);
						break;
					}

					yield return null;
				}

				// A 1x1 texture is enough as a target, because LoadImageIntoTexture resizes it to
				// the image.
				bannerTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				if (string.IsNullOrEmpty(www.error))
				{
					www.LoadImageIntoTexture(bannerTexture);
					tex.alpha = 1.0f;
					tex.mainTexture = bannerTexture;
					tex.uvRect = new Rect(0, 0, 1, 1);
					tex.color = Color.white;

					// Only banners that loaded get the interaction component, so failed ones are
					// not tappable.
					SerialCodeBannerInteract interact = tex.gameObject.AddComponent<SerialCodeBannerInteract>();
					interact.Init(serialCodeInfoList[index].androidURL, serialCodeInfoList[index].iOSURL);
				}
				else
				{
					Destroy(bannerTexture);
					Destroy(tex.gameObject);
				}

				// Runs on every path once the request ends, including when no URL was given.
				Resources.UnloadUnusedAssets();
			}
		}
		else
		{
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Named as the back button's message target in CreateConnectedSerialCodeBackBtn.
	/// </summary>
	void TapConnectedSerialCodeBackBtn()
	{
		this.OnClose(ANIME.START, "CloseAnimeEnd");
	}

	/// <summary>
	/// Removes the whole menu tree and the last downloaded banner texture with this component.
	/// </summary>
	private void OnDestroy()
	{
		GameObject.Destroy(this.menuRoot);
		GameObject.Destroy(this.bannerTexture);
	}

	/// <summary>
	/// Resets to START and drops the root reference so a later OnCreate starts fresh.
	/// </summary>
	public override void DeactiveMenu()
	{
		this.menuState = STATE.START;
		GameObject.Destroy(this.menuRoot);
		this.menuRoot = null;
	}

	/// <summary>
	/// Polled by the owner; only the CLOSE state yields RETCODE.CLOSE, and every other state yields
	/// START.
	/// </summary>
	public RETCODE OnUpdate()
	{
		RETCODE result = RETCODE.START;

		switch (this.menuState) 
		{
		case STATE.START:
			break;
		case STATE.NORMAL:
			break;
		case STATE.CLOSE:
			result = RETCODE.CLOSE;
			break;
		}

		return result;
	}
}

/*
 * Drives a native web view through WebMediator and builds the addresses of its pages. Instance
 * finds or creates the single component, parents a created one under a persistent Managers object,
 * and then runs InitImpl, which installs WebMediator and fills the path tables; the table
 * accessors and the event flags need that first Instance access. While the view is visible, Update
 * drains WebMediator's messages and raises a flag for each known path. The URL builders take their
 * root lazily from TQNetManager.HTML, append table entries and index.html, and fall back to entry
 * 0 for out-of-range indexes.
 */
using UnityEngine;

public class WebViewManager : MonoBehaviour
{
	//■URL定義
	public enum E_DIC_TYPE
	{
		/// <summary>
		/// Selects the dictionary section: getURLString reads it from unParam and getDicURLString
		/// takes it directly; e_NUM is the count of sections.
		/// </summary>
		e_START,
		e_DIC_TYPE_ONI_SMALL = e_START,
		e_DIC_TYPE_ONI_LARGE,
		e_DIC_TYPE_WORD,
		e_DIC_TYPE_SYNOPSIS,
		
		e_NUM
	};
	
	
	public enum E_URL_TYPE
	{
		e_START,
		e_TYPE_INFO = e_START,
		e_TYPE_DIC,
		e_TYPE_LECTURE,
		e_TYPE_ETC,
		e_TYPE_GACHA,
		e_TYPE_KIWAMI,
		e_TYPE_COMPE,
		e_TYPE_INQUIRY,
		e_TYPE_CLOSE_SERVICE,
	};

	/// <summary>
	/// Final segment of every table-based page address.
	/// </summary>
	const string strIndex = "index.html";
	
	//■先に置いておく
	private string[] strLectureCategory = null;
	/// <summary>
	/// These path tables stay null until InitImpl runs, so the count properties below throw if read
	/// before Instance is first accessed. Each entry ends in a slash so segments concatenate
	/// directly.
	/// </summary>
	private string[] strSortieFlow = null;
	private string[] strBattle = null;
	private string[] strMitama = null;
	private string[] strGatya = null;
	private string[] strFriend = null;
	private string[] strStatus = null;
	private string[] strTraining = null;
	private string[] strWordCategory = null;
	private string[] strSmallOniCategory = null;
	private string[] strLargeOniCategory = null;
	private string[] strSynopsisCategory = null;
	
	/// <summary>
	/// Filled from TQNetManager.HTML by the first public URL builder that runs; the private
	/// builders read it as it is.
	/// </summary>
	private string strURLRoot = string.Empty;
	//■インスタンス関係
	// シングルトンインスタンスの参照用
	private static WebViewManager _instance = null;

	private event WebViewHandler WebViewEvent = null ;
	/// <summary>
	/// Number of AddEvent calls minus DelEvent calls.
	/// </summary>
	int nEventCounter = 0;

	//■遊び方のカテゴリ（strLectureCategory の並び）
	public enum E_LECTURE_PAGE {
		E_SORTIE_FLOW = 0,
		E_BATTLE,
		E_MITAMA,
		E_GATYA,
		E_FREND,
		E_STATUS,
		E_TRAINING,
	};

	//■イベントメッセージからもらう情報を処理するフラグ
	public enum E_WEB_EVENT {
		eStart = 0,
		eGotoGacha = eStart,
		eGotoJob,
		eGotoMitama,
		eGotoHougyoku,
		eGotoUnity,
		eGotoOther,
		eOpenBrowser,

		eMax,
	};
	//■アクセッサ
	public int nLectureCategoryNum
	{
		get{ return strLectureCategory.Length; }
	}
	
	/// <summary>
	/// E_TRAINING has no case here, so it returns 0 like an unknown index.
	/// </summary>
	public int nGetLecturePageNum( int Idx )
	{
		switch( Idx ){
		case (int)E_LECTURE_PAGE.E_SORTIE_FLOW:
			return nLectureSortieFlowPageNum;
		case (int)E_LECTURE_PAGE.E_BATTLE:
			return nLectureBattlePageNum;
		case (int)E_LECTURE_PAGE.E_MITAMA:
			return nLectureMitamaPageNum;
		case (int)E_LECTURE_PAGE.E_GATYA:
			return nLectureGatyaPageNum;
		case (int)E_LECTURE_PAGE.E_FREND:
			return nLectureFriendPageNum;
		case (int)E_LECTURE_PAGE.E_STATUS:
			return nLectureStatusPageNum;
		default:
			break;
		}

		return 0;
	}
	
	public int nLectureSortieFlowPageNum
	{
		get{ return strSortieFlow.Length; }
	}
	
	public int nLectureBattlePageNum
	{
		get{ return strBattle.Length; }
	}
	
	public int nLectureMitamaPageNum
	{
		get{ return strMitama.Length; }
	}
	
	public int nLectureGatyaPageNum
	{
		get{ return strGatya.Length; }
	}
	
	public int nLectureFriendPageNum
	{
		get{ return strFriend.Length; }
	}
	
	public int nLectureStatusPageNum
	{
		get{ return strStatus.Length; }
	}
	
	public int nLectureTrainingPageNum
	{
		get{ return strTraining.Length; }
	}
	
	public int nWordCategoryNum
	{
		get
		{
			return strWordCategory.Length; 
		}
	}
	
	public int nSmallOniCategoryNum
	{
		get
		{
			return strSmallOniCategory.Length; 
		}
	}
	
	public int nLargeOniCategoryNum
	{
		get
		{
			return strLargeOniCategory.Length; 
		}
	}
	
	public int nSynopsisCategoryNum
	{
		get
		{
			return strSynopsisCategory.Length; 
		}
	}


	private void InitImpl()
	{
		WebMediator.Install();
		// Webmediatorからのイベントを受けられるように
		abEventActive = new bool[(int)E_WEB_EVENT.eMax];
		// CleanEventFlag writes every slot, so the flag array above must be allocated first.
		CleanEventFlag();
		// Order must match E_WEB_EVENT, since ProcessMessages sets the flag at the same index as
		// the matching path.
		astrEventString = new string[] {
			"/gacha",
			"/Job",
			"/mitama",
			"/hougyoku",
			"/unity",
			"/other",
			"/browse",
		};
		
		//------------
		strLectureCategory = new string[] {
			"0_sortieflow/",
			"1_battle/",
			"2_mitama/",
			"3_gatya/",
			"4_friend/",
			"5_status/",
			"6_training/",
		};
		
		// Per-category page tables. Their lengths are what the page-count properties report and
		// the bounds getLessonURLString checks page indexes against.
		strSortieFlow = new string[] {
			"0_territory/",
			"1_job/",
			"2_friendselect/",
			"3_sortie/",
		};
		
		strBattle = new string[] {
			"0_outline/",
			"1_order/",
			"2_tamahuri/",
			"3_hayahuri/",
			"4_continualattack/",
			"5_attribute/",
			"6_selectenemy/",
			"7_musuhi/",
		};
		
		strMitama = new string[] {
			"0_outline/",
			"1_formation/",
			"2_strengthen/",
			"3_evolution/",
			"4_exchange/",
			"5_mitamadictionary/",
		};
		
		strGatya = new string[] {
			"0_friendgatya/",
			"1_hougyokugatya/",
		};
		
		strFriend = new string[] {
			"0_outline/",
			"1_list/",
			"2_consent/",
		};
		
		strStatus = new string[] {
			"0_level/",
			"1_haku/",
			"2_hougyoku/",
			"3_actionpoint/",
			"4_mitamacost/",
			"5_friendpoint/",
		};
		
		strTraining = new string[] {
			"0_outline/",
			"1_battle/",
			"2_result/",
		};
		
		
		strWordCategory = new string[] { //HTML作ってくれた人に怒られるから修正しないように^ｙ^
			"0_ikai/",
			"1_utakata/",
			"2_oomagadoki/",
			"3_oni/",
			"4_oniwoutsuoni/",
			"5_kamigakinomiko/",
			"6_kinganyotsume/",
			"7_kekkai/",
			"8_kekkaishi/",
			"9_syouki/",
			"10_sinboku/",
			"11_tamafuri/",
			"12_tenko/",
			"13_nakatsukuni/",
			"14_haku/",
			"15_mitama/",
			"16_musuhi/",
			"17_mononofu_0/",
			"18_mononofu_1/",
			"19_reizan/",
			"20_ryoiki/",
		};
		
		
		// Indexed by unParam2 in getURLString's dictionary case, like the large-oni and synopsis
		// tables below.
		strSmallOniCategory = new string[] {
			"0_gaki_0/",
			"1_gaki_1/",
			"2_gaki_2/",
			"3_onibi_0/",
			"4_onibi_1/",
			"5_onibi_2/",
			"6_sasagani_0/",
			"7_sasagani_1/",
			"8_sasagani_2/",
			"9_onmoraki_0/",
			"10_onmoraki_1/",
			"11_onmoraki_2/",
			"12_doryu_0/",
			"13_doryu_1/",
			"14_doryu_2/",
			"15_nozuchi_0/",
			"16_nozuchi_1/",
			"17_nozuchi_2/",
			"18_kinki_0/",
			"19_kinki_1/",
			"20_kinki_2/",
			"21_nakisawa_0/",
			"22_nakisawa_1/",
			"23_nakisawa_2/",
			"24_monoiwa_0/",
			"25_monoiwa_1/",
			"26_monoiwa_2/",
			"27_nue_0/",
			"28_nue_1/",
			"29_nue_2/",
			"30_waira_0/",
			"31_waira_1/",
			"32_waira_2/",
			"33_mafu_0/",
			"34_mafu_1/",
			"35_mafu_2/",
		};
		
		
		strLargeOniCategory = new string[] {
			"0_mifuchi/",
			"1_mafuchi/",
			"2_kazekiri/",
			"3_amakiri/", 
			"4_kueyama/",
			"5_wadatsumi/",
			"6_hinomagatori/",
			"7_amenokagatori/",
			"8_tsuchikaduki/",
			"9_homurakaduki/",
			"10_takeikusa/",
			"11_magatsuikusa/",
			"12_mizuchime/",
			"13_kagachime/",
			"14_daimaen/",
			"15_inkarura/",
			"16_gouenma/",
			"17_daitenma/",
			"18_kunatosae/",
			"19_yomitosae/",
			"20_yatononushi/",
			"21_okaminushi/",
			"22_tokoyonoou/",
			"23_tokoyonoookimi/",
		};
		
		strSynopsisCategory = new string[] {
			"0_inishie_0/",
			"1_miyabi_0/",
			"2_sen_0/",
			"3_an_0/",
			"4_bu_0/",
			"5_ran_0/",
		};
		
	}

	/// <summary>
	/// Runs at the start of every ProcessMessages, so a flag is true only if its path arrived
	/// during that call.
	/// </summary>
	private void CleanEventFlag()
	{
		for (int i = 0; i < (int)E_WEB_EVENT.eMax; i++) {
			this.abEventActive[i] = false;
		}
	}

	/// <summary>
	/// Does nothing; all setup happens when Instance first resolves.
	/// </summary>
	public void Init()
	{
	}

	//■
	#region Properties
	public static WebViewManager Instance
	{
		get
		{
			// Resolution order is the cached reference, then any WebViewManager in the scene, then
			// a new GameObject. A component found in the scene keeps its parent and its scene
			// lifetime.
			if (_instance == null)
			{
				// インスタンスが生成済みかどうか
				_instance = FindObjectOfType(typeof(WebViewManager)) as WebViewManager;
				if (_instance == null)
				{
					if (_instance == null)
					{
						// 一時的なオブジェクトを生成
						GameObject temp = new GameObject(typeof(WebViewManager).ToString());
						// 動的にインスタンスを生成
						_instance = temp.AddComponent<WebViewManager>();
					}
					
					// グローバルなオブジェクトに設定
					GameObject obj = GameObject.Find ("Managers");
					
					if (obj == null) {
						obj = new GameObject( "Managers" );
					}
					// Keeps the Managers object, and with it the created instance, across scene
					// loads.
					DontDestroyOnLoad (obj);
					_instance.transform.parent = obj.transform;
				}
				
				// Runs on every resolution, whether the component was found or created, so the
				// tables exist before Instance returns.
				_instance.InitImpl ();
			}
			return _instance;
		}
	}
	#endregion
	public void AddEvent(WebViewHandler hdlr)
	{
		this.WebViewEvent += hdlr;
		nEventCounter++;
	}
	
	public void DelEvent(WebViewHandler hdlr)
	{
		this.WebViewEvent -= hdlr;
		nEventCounter--;
	}


	/// <summary>
	/// Margins are distances from each screen edge; the URL is loaded before the margins are set
	/// and the view is shown.
	/// </summary>
	public void ActivateWebView(string url,
								int left, int top, int right, int bottom)
	{
		WebMediator.LoadUrl(url);
		WebMediator.SetMargin(left, top, right, bottom);
		WebMediator.Show();
	}

	public void DeactiveWebView()
	{
		WebMediator.Hide();
		WebMediator.LoadUrl("about:blank");
	}

	public bool IsGetErrorPageFlag() 
	{
		return WebMediator.bGetErrorPageFlag ();
	}

	public bool IsVisible()
	{
		return WebMediator.IsVisible();
	}

	/// <summary>
	/// Out-of-range indexes read as false.
	/// </summary>
	public bool bGetEventActive( int nIdx )
	{
		if( nIdx >= 0 && nIdx < (int)E_WEB_EVENT.eMax ) {
			return abEventActive[nIdx];
		}
		return false;
	}
	
	public WebMediator.WebMediatorMessage cGetWebMes()
	{
		return this.WebMediatorMes;
	}
	
	string WebEventMes = null;
	WebMediator.WebMediatorMessage WebMediatorMes = null;
	bool[] abEventActive = null;
	string[] astrEventString = null;

	public void ProcessMessages()
	{
		CleanEventFlag();
		
		// Drains the queue until PollMessage returns null. Every message is parsed, counted in
		// nCount and kept in WebMediatorMes, so cGetWebMes returns the last message of the call;
		// several messages can set several flags at once.
		while (true) {
			WebEventMes = WebMediator.PollMessage ();
			if (WebEventMes == null) {
				break;
			}
			WebMediatorMes = new WebMediator.WebMediatorMessage (WebEventMes);
			nCount++;
			
			// Paths must match exactly, including case.
			for (int i = 0; i < (int)E_WEB_EVENT.eMax; i++ ) {
				if ( WebMediatorMes.path == astrEventString[i] ) {
					abEventActive[i] = true;
				}
			}
		}
	}
	
	int nCount = 0;
	public int getCount()
	
	{
		return nCount;
	}

	/// <summary>
	/// There is no polling while the view is hidden, so the flags keep their last values until it
	/// is visible again.
	/// </summary>
	void Update() {
		if( IsVisible() )
		{
			ProcessMessages ();
		}
	}

	/// <summary>
	/// Converts a right and bottom coordinate into margins. Example: a 1080x1920 screen with right
	/// 1000 and bottom 1800 gives a right margin of 80 and a bottom margin of 120; left and top
	/// pass through unchanged.
	/// </summary>
	public void StartWebView(string url, int left, int top, int right, int bottom)
	{
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		int lMargin = left;
		int tMargin = top;
		int rMargin = screenWidth - right;
		int bMargin = screenHeight - bottom;
			
		this.StartWebViewByMargin(url, lMargin, tMargin, rMargin, bMargin);
		
		return;
	}
	

	public void StartWebViewByMargin(string url, int lMargin, int tMargin, int rMargin, int bMargin)
	{
		// An already visible view keeps its page; call EndWebView before starting a new address.
		if( Instance.IsVisible() ) {
			return;
		}

		Instance.ActivateWebView (url, lMargin, tMargin, rMargin, bMargin);
	}

	public void EndWebView()
	{
		if( Instance.IsVisible() ) {
			Instance.DeactiveWebView();
		}
		else {
		}
	}

	
	/// <summary>
	/// Builds a lesson address from category unParam and page unParam2. Example: 1 and 3 give root
	/// + 1_lecture/0_lesson/1_battle/3_hayahuri/index.html. An out-of-range page logs and uses page
	/// 0; an unknown category logs and uses category entry 0 followed by the status table's entry
	/// 0.
	/// </summary>
	string getLessonURLString( uint unParam, uint unParam2 )
	{
		string ResString = strURLRoot;
		ResString += "1_lecture/0_lesson/";
		
		switch( unParam ){
		case (uint)E_LECTURE_PAGE.E_SORTIE_FLOW:
			ResString += strLectureCategory[unParam];
			if( unParam2 < strSortieFlow.Length ){
				ResString += strSortieFlow[unParam2];
			}
			else{
				Debug.Log( "Invalid Page on SortieFlow!! :" + unParam2 );
				ResString += strSortieFlow[0];
			}
			break;
		case (uint)E_LECTURE_PAGE.E_BATTLE:
			ResString += strLectureCategory[unParam];
			if( unParam2 < strBattle.Length ){
				ResString += strBattle[unParam2];
			}
			else{
				Debug.Log( "Invalid Page on SortieFlow!! :" + unParam2 );
				ResString += strBattle[0];
			}
			break;
		case (uint)E_LECTURE_PAGE.E_MITAMA:
			ResString += strLectureCategory[unParam];
			if( unParam2 < strMitama.Length ){
				ResString += strMitama[unParam2];
			}
			else{
				Debug.Log( "Invalid Page on SortieFlow!! :" + unParam2 );
				ResString += strMitama[0];
			}
			break;
		case (uint)E_LECTURE_PAGE.E_GATYA:
			ResString += strLectureCategory[unParam];
			if( unParam2 < strGatya.Length ){
				ResString += strGatya[unParam2];
			}
			else{
				Debug.Log( "Invalid Page on SortieFlow!! :" + unParam2 );
				ResString += strGatya[0];
			}
			break;
		case (uint)E_LECTURE_PAGE.E_FREND:
			ResString += strLectureCategory[unParam];
			if( unParam2 < strFriend.Length ){
				ResString += strFriend[unParam2];
			}
			else{
				Debug.Log( "Invalid Page on SortieFlow!! :" + unParam2 );
				ResString += strFriend[0];
			}
			break;
		case (uint)E_LECTURE_PAGE.E_STATUS:
			ResString += strLectureCategory[unParam];
			if( unParam2 < strStatus.Length ){
				ResString += strStatus[unParam2];
			}
			else{
				Debug.Log( "Invalid Page on SortieFlow!! :" + unParam2 );
				ResString += strStatus[0];
			}
			break;
		case (uint)E_LECTURE_PAGE.E_TRAINING:
			ResString += strLectureCategory[unParam];
			if( unParam2 < strTraining.Length ){
				ResString += strTraining[unParam2];
			}
			else{
				Debug.Log( "Invalid Page on SortieFlow!! :" + unParam2 );
				ResString += strTraining[0];
			}
			break;
		default:
			Debug.Log( "Invalid Lecture Category!! : " + unParam + " / " + unParam2 );
			ResString += strLectureCategory[0] + strStatus[0];
			break;
		}
		
		ResString += strIndex;
		
		return ResString;
	}
	
	string getWordURLString( uint unParam )
	{
		string ResString = strURLRoot;
		ResString += "1_lecture/2_dictionary/";
		
		// Out-of-range indexes fall back to entry 0, as in the three builders below.
		if( unParam < nWordCategoryNum ){
			ResString += strWordCategory[unParam];
		}
		else{
			ResString += strWordCategory[0];
		}
		
		ResString += strIndex;
		
		return ResString;
	}
	
	string getSmallOniURLString( uint unParam )
	{
		string ResString = strURLRoot;
		ResString += "1_lecture/1_oni/0_small/";
		
		if( unParam < nSmallOniCategoryNum ){
			ResString += strSmallOniCategory[unParam];
		}
		else{
			ResString += strSmallOniCategory[0];
		}
		
		ResString += strIndex;
		
		return ResString;
	}
	
	string getLargeOniURLString( uint unParam )
	{
		string ResString = strURLRoot;
		ResString += "1_lecture/1_oni/1_large/";
		
		if( unParam < nLargeOniCategoryNum ){
			ResString += strLargeOniCategory[unParam];
		}
		else{
			ResString += strLargeOniCategory[0];
		}
		
		ResString += strIndex;
		
		return ResString;
	}
	
	string getSynopsisURLString( uint unParam )
	{
		string ResString = strURLRoot;
		ResString += "1_lecture/3_scenario/";
		
		if( unParam < nSynopsisCategoryNum ){
			ResString += strSynopsisCategory[unParam];
		}
		else{
			ResString += strSynopsisCategory[0];
		}
		
		ResString += strIndex;
		
		return ResString;
	}

	/// <summary>
	/// Word and any other type ignore strFolder and return the first word page. The oni and
	/// synopsis types use the caller's folder name instead of a table entry; for synopsis, bParam
	/// picks clear.html over not_clear.html.
	/// </summary>
	public string getDicURLString( E_DIC_TYPE eType, string strFolder, bool bParam = false )
	{
		string ResString = string.Empty;
		if (this.strURLRoot == string.Empty) {
			this.strURLRoot = TQNetManager.HTML;
		}

		if ((eType != E_DIC_TYPE.e_DIC_TYPE_ONI_LARGE)
			&& (eType != E_DIC_TYPE.e_DIC_TYPE_ONI_SMALL)
			&& (eType != E_DIC_TYPE.e_DIC_TYPE_SYNOPSIS)
			) {
			return getURLString (E_URL_TYPE.e_TYPE_DIC, (uint)E_DIC_TYPE.e_DIC_TYPE_WORD, 0);
		}

		switch (eType) {
		case E_DIC_TYPE.e_DIC_TYPE_ONI_LARGE:
			ResString = strURLRoot + "1_lecture/1_oni/1_large/"
				+ strFolder + "/index.html";
			break;
		case E_DIC_TYPE.e_DIC_TYPE_ONI_SMALL:
			ResString = strURLRoot + "1_lecture/1_oni/0_small/"
				+ strFolder + "/index.html";
			break;
		case E_DIC_TYPE.e_DIC_TYPE_SYNOPSIS:
			ResString = strURLRoot + "1_lecture/3_scenario/"
				+ strFolder + "/" + (bParam ? "clear.html" : "not_clear.html");
			break;
		}

		Debug.Log ("Making DIC URL string: " + ResString);
		return ResString;
	}


	/// <summary>
	/// Any button other than DAILY_ORDER gets the total ranking address.
	/// </summary>
	public string GetCompeURLString(CompetitionRewardMenu.E_BTN _eType)
	{
		string ResString = string.Empty;
		if (this.strURLRoot == string.Empty) {
			this.strURLRoot = TQNetManager.HTML;
		}

		int cid = DataManager.GetVPlayer ().CompetitionID;

		switch (_eType) {
		case CompetitionRewardMenu.E_BTN.DAILY_ORDER:
				ResString = strURLRoot + "5_reward/index.php?cid=" + cid + "&rtype=daily";
			break;
		case CompetitionRewardMenu.E_BTN.TOTAL_ORDER:
				ResString = strURLRoot + "5_reward/index.php?cid=" + cid + "&rtype=total";
			break;
		default:
				ResString = strURLRoot + "5_reward/index.php?cid=" + cid + "&rtype=total";
			break;
		}
		
		return ResString;
	}


	
	/// <summary>
	/// unParam means something different for each type, and only the dictionary and lecture
	/// branches use unParam2. Types without a case here, such as e_TYPE_COMPE, and unknown
	/// dictionary types return an empty string.
	/// </summary>
	public string getURLString( E_URL_TYPE eType, uint unParam = (uint)0, uint unParam2 = 0 )
	{
		
		string ResString = "";
		if (this.strURLRoot == string.Empty) {
			this.strURLRoot = TQNetManager.HTML;
		}
		
		
		switch( eType ){
		case E_URL_TYPE.e_TYPE_INFO:
			// 1 selects the tutorial page; any other value selects the information index.
			if( unParam == 1 ){
				ResString = strURLRoot + "0_information/00000000_tutorial/index.html";
			}
			else{
				ResString = strURLRoot + "0_information/index.php?g_type=" + DataManager.GetVPlayer().GuerrillaType;
			}
			break;
		case E_URL_TYPE.e_TYPE_DIC:
			E_DIC_TYPE eDicType = (E_DIC_TYPE)unParam;
			switch( eDicType ){
			case E_DIC_TYPE.e_DIC_TYPE_WORD:
				ResString = getWordURLString( unParam2 );
				break;
			case E_DIC_TYPE.e_DIC_TYPE_ONI_LARGE:
				ResString = getLargeOniURLString( unParam2 );
				break;
			case E_DIC_TYPE.e_DIC_TYPE_ONI_SMALL:
				ResString = getSmallOniURLString( unParam2 );
				break;
			case E_DIC_TYPE.e_DIC_TYPE_SYNOPSIS:
				ResString = getSynopsisURLString( unParam2 );
				break;
			default:
				break;
			}
			break;
		case E_URL_TYPE.e_TYPE_LECTURE:
			ResString = getLessonURLString( unParam, unParam2 );
			break;
		case E_URL_TYPE.e_TYPE_ETC:
			string[] strUrl = new string[] {
				"2_etc/0_agreement/",
				"2_etc/2_Privacy/",
				"2_etc/1_AoSCT/",
			};
			// Out-of-range indexes fall back to entry 0.
			if( unParam >= strUrl.Length ){
				ResString = strURLRoot + strUrl[0]+ "index.html";
			}
			else{
				ResString = strURLRoot + strUrl[unParam]+ "index.html";
			} 
			break;
		
		case E_URL_TYPE.e_TYPE_GACHA:
			// 0 gives the on-sale list; any other value is placed in the path as the gacha ID.
			if( unParam == 0 ){
				ResString = strURLRoot + "3_gatya/now_on_sale/index.php";
			}
			else{	// ガチャID
				ResString = strURLRoot + "7_ticketgatya/" + unParam+ "/index.php";
			}
			break;
		case E_URL_TYPE.e_TYPE_INQUIRY:
			// An absolute address not built on strURLRoot. The OS string and player name are
			// URL-escaped, while the device model and player ID are appended as they are.
			ResString = string.Empty;
			ResString += "https://www.support-desk.example/inquiry/android/olg/ja/Form";
			ResString += "?class=5";
			ResString += "&d_=uni1";
			ResString += "&d_model=";
			ResString += SystemInfo.deviceModel;
			ResString += "&d_os=";
			string osIngo = WWW.EscapeURL(SystemInfo.operatingSystem);
			ResString += osIngo;
			ResString += "&d_userid=";
			ResString += DataManager.GetVPlayer().PlayerID.ToString();
			ResString += "&d_username=";
			string playerName = WWW.EscapeURL(DataManager.GetVPlayer().Name);
			ResString += playerName;
			break;
		case E_URL_TYPE.e_TYPE_KIWAMI:
			// uint.MaxValue marks the caution page, which also keeps unParam+1 from wrapping to 0.
			// Any other value n gives 4_kiwami/1_item/n_clear_n+1/index.html; for example, 2 gives
			// 2_clear_3.
			if( unParam == uint.MaxValue ){
				ResString = strURLRoot + "4_kiwami/0_caution/index.html";
			}
			else{
				ResString = strURLRoot + "4_kiwami/1_item/" + unParam.ToString() + "_clear_" + (unParam+1).ToString() + "/index.html";
			}
			break;
		
		case E_URL_TYPE.e_TYPE_CLOSE_SERVICE:
			// Appends the player ID and the hougyoku charge count as query values.
			ResString = strURLRoot + "98_close/index.php?player_id=";
			ResString += TQNetManager.PID;
			ResString += "&hougyoku=";
			ResString += DataManager.GetVPlayer ().HougyokuCharges;

			break;
		}
		
		Debug.Log( "Making URL string: " + ResString );
		return ResString;
	}

}

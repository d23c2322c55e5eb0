/*
 * Connects the game to the NoahUnity.Noah singleton and receives its results. It implements
 * NoahUnity.NoahHandlerInterface, and each On… callback decodes a JSON string into a Hashtable and
 * switches on its numeric "result" code. Instance finds, loads or creates one handler and parents
 * it under a persistent "Managers" object. The bConnected flag gates ShowBanner, CloseBanner and
 * ShowOffer: it is set only by a successful OnConnect and cleared on pause. After a successful
 * connect, RequestSetGuid sends the player ID as the GUID. UserSettingManager calls it again after
 * player creation, because it does nothing while the ID is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoahHandler : MonoBehaviour, NoahUnity.NoahHandlerInterface {

	#region Propertys

	/// <summary>
	/// One size value is used both to measure and to show the banner, so the centering math in
	/// ShowBanner matches the banner that is drawn.
	/// </summary>
	NoahUnity.Noah.BannerSize BannerSizeType = NoahUnity.Noah.BannerSize.NORMAL_480_64;

	#endregion

	/// <summary>
	/// True only between an OnConnect that reports SUCCESS and the next pause; while it is false,
	/// the banner and offer calls below do nothing.
	/// </summary>
	private bool bConnected = false;

    /// <summary>
    /// The same three static values are passed to Connect both in Start and on resume.
    /// </summary>
    public static string consumer_key = "YOUR_CONSUMER_KEY";
    public static string secret_key = "YOUR_SECRET_KEY";
    public static string action_id = "YOUR_ACTION_ID";

	private static NoahHandler _instance;
	private static Dictionary<string, int> js;

	/// <summary>
	/// Lookup order is the cached field, then a scene search, then a prefab under Resources, then a
	/// new "Noah" GameObject. Only the last three paths are reparented under "Managers"; a handler
	/// already found in the scene keeps its own parent.
	/// </summary>
	public static NoahHandler Instance
	{
		get {
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(NoahHandler)) as NoahHandler;
				if (_instance == null)
				{
					// Check for prefab version
					string strPath = "prefab/script/" + typeof(NoahHandler).ToString();
                    // typeof(NoahHandler).ToString() gives "NoahHandler", so the load path is
                    // "prefab/script/NoahHandler".
                    Object prefab = Resources.Load(strPath);
                    // Instantiate returns an Object, so "as GameObject" yields null if the
                    // resource is not a GameObject; the fallback below then runs.
                    GameObject obj = (prefab != null) ? Instantiate(prefab) as GameObject : null;
					if(obj != null)
					{
						_instance = obj.GetComponent<NoahHandler>();
						obj.name = "Noah";
					}

					// Doesn't exist, create it
					if (_instance == null)
					{
						// Reached when there is no prefab, or when the prefab has no NoahHandler
						// component.
						obj = new GameObject("Noah");
						_instance = obj.AddComponent<NoahHandler>();
					}

					GameObject managers = GameObject.Find("Managers");
					if(managers == null)
					{
                        managers = new GameObject("Managers");
					}
                    // The parent is made persistent so that the handler, as its child, survives
                    // scene loads.
                    DontDestroyOnLoad(managers);
					_instance.transform.parent = managers.transform;
				}
			}
			return _instance;
		}
	}
	
	public void Init()
	{
	}

	public void Start()
	{
		// Connects only when TYPE is "82" or "122", and debug mode is on only for "82". Any other
		// TYPE never connects, so bConnected stays false and every show or close call is skipped.
		switch(TQNetManager.TYPE)
		{
		case "82":
		case "122":
			bool debug = TQNetManager.TYPE == "82" ? true : false;
			NoahUnity.Noah.Instance.SetDebugMode(debug);

			NoahUnity.Noah.Instance.Connect(consumer_key, secret_key, action_id);
			break;
		}
		this.enabled = false;
	}

	//Application状態変更によるポーズフラグ
	public void OnApplicationPause(bool flag)
	{
		//非同期解決するならIDなどを使ってあげて
		//IDがないならイベントに登録して終わったら消すとか
		//Interstitialとか使うなら必ずCloseしないとダメな物に注意(禁止)
		//今回はBannerのみ

		//ポーズの時
		if(flag)
		{
			//CloseBanner
			NoahUnity.Noah.Instance.CloseBanner();
			//Noah.Suspend
			NoahUnity.Noah.Instance.Suspend();
			// Cleared before the SDK can report again, so banner and offer calls stop until
			// OnConnect reports success after resume.
			bConnected = false;
			Debug.Log("NoahHandler Suspend");
		}
		//ポーズ解除時
		else
		{
			//Noah.Resume
			NoahUnity.Noah.Instance.Resume();
			//再接続
			if(TQNetManager.TYPE == "82" || TQNetManager.TYPE == "122")
			{
				// The same TYPE check as Start; a successful reconnect sets bConnected again and
				// re-sends the GUID through OnConnect.
				NoahUnity.Noah.Instance.Connect(consumer_key, secret_key, action_id);
			}
			Debug.Log("NoahHandler Resume");
		}
	}

	//OnDestroy
	public void OnDestroy()
	{
		// Suspend is issued before Close, the same order used when pausing.
		NoahUnity.Noah.Instance.Suspend();
		NoahUnity.Noah.Instance.Close();
	}

	// On15minutes コールバック
	public void On15minutes()
	{
	}

	//OnCommit コールバック
	public void OnCommit(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		// A string that does not decode to a JSON object is dropped silently; the same guard opens
		// every callback below.
		if(h == null)
		{
			return;
		}
		// The result text is parsed with Int32.Parse and mapped by ConvertResultState; only the
		// mapped state is logged.
		string result = h["result"].ToString();
		string commitaction_id = h["action_id"].ToString();
		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
		//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;
			
		//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
		case NoahUnity.Noah.ResultState.BANNER_CLICK:
			break;
		}
		Debug.Log("Noah OnCommit:" + NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)));
	}

	// OnConnect コールバック
	public void OnConnect(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();

		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
		//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;
			
		//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
			// The flag is set before the GUID request, so the banner and offer calls work even if
			// no GUID is sent.
			bConnected = true;
            // Does nothing while the player ID is 0, for example before the player has been
            // created.
            RequestSetGuid();
			break;
		}
		Debug.Log("Noah OnConnect:" + NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)));
	}



	// OnDelete コールバック
	public void OnDelete(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();

		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
		//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;
			
		//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
		}
	}


	// OnGetPoint コールバック
	public void OnGetPoint(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		string point = h["point"].ToString();
		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
		//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;

		//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
		}
	}

	// OnGUID コールバック
	public void OnGUID(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		//エラー
		case NoahUnity.Noah.ResultState.ERROR:
        // Both failure states only log. The GUID is sent again on the next successful OnConnect,
        // or after player creation.
        case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
            Debug.Log("Noah Set GUID Retry");
			break;
			
		//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
            Debug.Log("Noah Set GUID");
			break;
		}

		Debug.Log("Noah OnGUID:" + NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)));
	}

	// OnPurchased コールバック
	public void OnPurchased(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		string goods_count = h["goods_count"].ToString();

		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
		//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;
			
		//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
		}
	}

	// OnUsedPoint コールバック
	public void OnUsedPoint(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		string point = h["point"].ToString();

		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
		//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;
			
		//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
			
		//消費ポイント不足
		case NoahUnity.Noah.ResultState.NOT_ENOUGH_BALANCE:
			break;
			
		//消費上限エラー
		case NoahUnity.Noah.ResultState.EXCEED_CONSUME_USER_USABLE_LIMIT:
			break;
		}
	}

	// OnBannerView コールバック
	public void OnBannerView(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		// Every listed state is a no-op here; only the log line after the switch has an effect.
		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
			//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
			//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;
			
			//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
			
			//オファーがない
		case NoahUnity.Noah.ResultState.NO_TARGET_OFFER:
			break;
			
			//クラスが見つからない
		case NoahUnity.Noah.ResultState.NO_VIEW_CONTROLLER:
			break;
			
			//RootViewが設定されていない
		case NoahUnity.Noah.ResultState.HAS_NO_ROOT_VIEW_CONTROLLER:
			break;
		}

		Debug.Log("Noah OnBannerView:" + NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)));
	}
	
	// OnReview コールバック
	public void OnReview(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
			//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
			//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;
			
			//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
			
			//オファーがない
		case NoahUnity.Noah.ResultState.NO_TARGET_OFFER:
			break;
			
			//クラスが見つからない
		case NoahUnity.Noah.ResultState.NO_VIEW_CONTROLLER:
			break;
		}
	}
	
	// OnRewardView コールバック
	public void OnRewardView(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
			//エラー
		case NoahUnity.Noah.ResultState.ERROR:
			break;
			
			//ネットワーク未接続
		case NoahUnity.Noah.ResultState.NETWORK_NOT_REACHABLE:
			break;
			
			//成功
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
		}
	}

	// Offerのコールバック
	public void OnOffer(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
			
		//クラスが見つからない
		case NoahUnity.Noah.ResultState.NO_VIEW_CONTROLLER:
			break;
		}
		Debug.Log("Noah OnOffer:" + NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)));
	}

	// OnShop コールバック
	public void OnShop(string arg)
	{
		//パース
		Hashtable h = NewJSON.JsonDecode(arg) as Hashtable;
		if(h == null)
		{
			return;
		}
		string result = h["result"].ToString();
		switch(NoahUnity.Noah.ConvertResultState(System.Int32.Parse(result)))
		{
		case NoahUnity.Noah.ResultState.SUCCESS:
			break;
			
		//クラスが見つからない
		case NoahUnity.Noah.ResultState.NO_VIEW_CONTROLLER:
			break;
		}
	}

	/*** BANNERWALL ***/
	//バナーウォール画面を閉じた時の処理
	public void NoahBannerWallViewControllerDidFnish(string arg)
	{
	}
	
	/*** OFFER ***/
	public void NoahOfferViewControllerDidDisappear(string arg)
	{
	}

    /// <summary>
    /// A PlayerID of 0 counts as no player, and the call returns without contacting the SDK.
    /// Otherwise the ID is sent as its decimal string, for example 12345 becomes "12345".
    /// </summary>
    public void RequestSetGuid()
    {
        uint playerId = DataManager.GetVPlayer().PlayerID;
        if (playerId == 0)
        {
            Debug.Log("Noah GUID None...");
            return;
        }
        NoahUnity.Noah.Instance.SetGUID(playerId.ToString());
        Debug.Log("Noah Setting GUID");
    }

	#region Banner

	/// <summary>
	/// 表示可能なバナーがあるか
	/// </summary>
	/// <returns></returns>
	public bool GetBannerFlag()
	{
		return NoahUnity.Noah.Instance.GetBannerFlag();
	}

	public Vector2 GetBannerSize()
	{
		Vector2 size = NoahUnity.Noah.Instance.GetBannerSize(BannerSizeType);
		return size;
	}
	
	public void ShowBanner()
	{
		// Both the connection flag and the SDK's banner availability must be true; otherwise
		// nothing is shown or logged.
		if(bConnected && NoahUnity.Noah.Instance.GetBannerFlag())
		{
			// The x position is (Screen.width - size.x) / 2, which centers the banner. For
			// example, a 1080-wide screen and a 480-wide banner give x = 300. The y value is 0,
			// which the comment treats as the bottom edge.
			Vector2 size = GetBannerSize();
			//バナー展開時のエフェクトを「下から」に指定
			NoahUnity.Noah.Instance.SetBannerEffect(NoahUnity.Noah.BannerEffect.BOTTOM);

			//画面下に指定サイズのバナーを表示
			NoahUnity.Noah.Instance.ShowBannerView(BannerSizeType, (Screen.width - size.x) / 2, 0);
            Debug.Log("NoahHandler ShowBanner Banner w:" + size.x + " h:" + size.y);
		}
	}
	
	public void CloseBanner()
	{
		// Uses the same gate as ShowBanner, so the SDK's CloseBanner is not called when no banner
		// is reported available.
		if(bConnected && NoahUnity.Noah.Instance.GetBannerFlag())
		{
			//CloseBanner
			NoahUnity.Noah.Instance.CloseBanner();
			Debug.Log("NoahHandler CloseBanner");
		}
	}

	#endregion

	#region Offer

	/// <summary>
	/// 表示可能なオファーがあるか
	/// </summary>
	/// <returns></returns>
	public bool GetOfferFlag()
	{
		return NoahUnity.Noah.Instance.GetOfferFlag();
	}

	public void ShowOffer()
	{
		// Unlike RequestSetGuid, this does not check for a PlayerID of 0 before building the guid
		// string.
		if(bConnected && NoahUnity.Noah.Instance.GetOfferFlag())
		{
			string guid = DataManager.GetVPlayer().PlayerID.ToString();
			//オファー表示
			NoahUnity.Noah.Instance.Offer(guid, NoahUnity.Noah.Orientation.PORTRAIT);
			Debug.Log("NoahHandler ShowOffer");
		}
	}

	#endregion
}

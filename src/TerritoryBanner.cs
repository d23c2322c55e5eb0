/*
 * Handles taps on the territory banner, using the banner type and parameter saved in the player
 * data. Depending on the type, a tap opens a special, event or branch area through two chained
 * network requests, switches scene, opens the purchase menu, or shows a web view. For area banners
 * the screen fades to black, the special command runs, and then the area request follows. On
 * success, DeckManager receives the job type and area; with a JobSelectManager set, the territory
 * view is replaced by an asynchronously loaded background and the job select screen. OnFinalize
 * clears the stored state and re-enables taps.
 */
using UnityEngine;

/// <summary>
/// 地方バナー関連の処理を記述するクラス
/// 地方バナータップ時の処理を追加するには、
/// enum TerritoryBannerTypeとTapProc()を修正する。
/// </summary>
public class TerritoryBanner : MonoBehaviour
{
	private TerritoryBannerType bannerType = TerritoryBannerType.INVALID_TERRITORY_BANNER_TYPE;
	/// <summary>
	/// Area ID for area banners, copied from the player data on each tap.
	/// </summary>
	private uint param = 0;
	/// <summary>
	/// Used only to name the area in the expired-term error message.
	/// </summary>
	private JobType jobType = JobType.INVALID_JOB_TYPE;
	/// <summary>
	/// When null, a successful area request resets the DeckManager IDs instead of building the job
	/// select screen.
	/// </summary>
	private JobSelectManager jobMgr = null;
	/// <summary>
	/// Set on tap and cleared only in OnFinalize, which the dialog and network callbacks reach.
	/// </summary>
	private bool isRunTerritoeyBannerProc = false;

	public void SetJobMgrInstance(JobSelectManager mgr)
	{
		jobMgr = mgr;
	}

	//バナー表示の可否判定
	//表示できるならtrue、表示できないならfalse
	public static bool IsDispTerritoryBanner()
	{
		//チュートリアル中は不可
		return !TutorialManager.IsTutorial();
	}

	/// <summary>
	/// OnClick
	/// </summary>
	private void OnClick()
	{
		// 処理中はボタン無効化
		if (!isRunTerritoeyBannerProc)
		{
			isRunTerritoeyBannerProc = true;
			// Banner data is re-read on every tap, so it follows the current save.
			Init ();
			TapProc();
		}
	}

	private void Init()
	{
		//セーブデータのPlayerDataからバナー情報を取得する
		bannerType = DataManager.GetVPlayer().TerritoryBannerType;
		param = DataManager.GetVPlayer().TerritoryBannerParam;
		// Only the three area banner types map to a job type; every other type gets
		// INVALID_JOB_TYPE.
		switch(bannerType)
		{
		case TerritoryBannerType.TBT_SPECIAL_AREA:
			jobType = JobType.JT_SPECIAL;
			break;
		case TerritoryBannerType.TBT_EVENT_AREA:
			jobType = JobType.JT_EVENT;
			break;
		case TerritoryBannerType.TBT_BRANCH_AREA:
			jobType = JobType.JT_BRANCH;
			break;
		default:
			jobType = JobType.INVALID_JOB_TYPE;
			break;
		}
	}
	
	/// <summary>
	/// 地方バナータップ時の処理
	/// </summary>
	private void TapProc()
	{
		switch (bannerType)
		{
			case TerritoryBannerType.TBT_SPECIAL_AREA:
			case TerritoryBannerType.TBT_EVENT_AREA:
			// The screen fades out before the special command so the background can be rebuilt
			// behind black; both failure callbacks fade back in.
			case TerritoryBannerType.TBT_BRANCH_AREA:
			{
				//背景のアトラスを削除して、次の演出で再生成させる（メモリ圧迫対策）
				AtlasManager.Instance.DeleteAtlas(AtlasManager.AtlasType.Type.AT_TERRITORY_BG);
				//先に黒フェードしておく
				UIManager.Instance.FadeOut(-1.0f, 1.0f, false);
				//通信実行
				NetUtil.SpecialCommand(new TQProtocolManager.CallBackProtocol(CB_SPECIAL_COMMAND_SUCCESS),
                        new TQProtocolManager.CallBackProtocol(CB_SPECIAL_COMMAND_FAILED));
				
				break;
			}
			case TerritoryBannerType.TBT_HOUGYOKU:
			{
				SceneManager.Instance.RequestChangeScene(SceneType.ST_SHOP, false);
				break;
			}
			case TerritoryBannerType.TBT_HOUGYOKU_BUY:
			{
				//専用のポップアップを開く
				UIManager.Instance.CreatePurchaseMenu(null, FinishHougyokuMenuFromBanner);
				break;
			}
			case TerritoryBannerType.TBT_LOT:
			{
				SceneManager.Instance.RequestChangeScene(SceneType.ST_GACHA, false);
				break;
			}
			case TerritoryBannerType.TBT_CHARGE_LOT:
			{
				//バナーから遷移する特別なフラグをONにして画面遷移
				SceneManager.Instance.BannerType = TerritoryBannerType.TBT_CHARGE_LOT;
				SceneManager.Instance.RequestChangeScene(SceneType.ST_GACHA, false);
				break;
			}
			case TerritoryBannerType.TBT_TICKECT_LOT:
			{
				//バナーから遷移する特別なフラグをONにして画面遷移
				SceneManager.Instance.BannerType = TerritoryBannerType.TBT_TICKECT_LOT;
				SceneManager.Instance.RequestChangeScene(SceneType.ST_GACHA, false);
				break;
			}
			case TerritoryBannerType.TBT_COMPETITION:
			{
				//バナーから遷移する特別なフラグをONにして画面遷移
				SceneManager.Instance.BannerType = TerritoryBannerType.TBT_COMPETITION;
				SceneManager.Instance.RequestChangeScene(SceneType.ST_RECEPTION, false);
				break;
			}
			case TerritoryBannerType.TBT_ANNOUNCE:
			{
				// The announcement dialog opens the start URL with zero parameters and closes
				// through FinishAnnounceDlg.
				string url = WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_START, 0, 0);
				string msg = SysMsgManager.GetMsg (E_SYS_MSG.CMD_SONOTA_NEWS);
				UIManager.Instance.CreateWebViewDialog(url, msg, 
				                                       FinishAnnounceDlg, null, 
				                                       UILayer.LAYER_FRONT, true);
				break;
			}
			default:
			{
				break;
			}
		}
	}
	

	/// <summary>
	/// 特殊エリアかイベントエリアが開放されている場合に呼ばれるコールバック関数
	/// </summary>
	/// <param name="_proto"></param>
	/// <param name="_param"></param>
	/// <returns></returns>
	private bool CB_SPECIAL_COMMAND_SUCCESS(Proto _proto, object _param)
	{
		// The shared NetUtil handler runs first, then the area request matching the banner type is
		// sent with param narrowed to ushort.
		NetUtil.CB_SPECIAL_COMMAND_SUCCESS(_proto, _param);
		
		switch(bannerType)
		{
		case TerritoryBannerType.TBT_SPECIAL_AREA:
			NetUtil.SpecialArea((ushort)this.param, new TQProtocolManager.CallBackProtocol(CB_AREA_SELECT_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_AREA_SELECT_FAILED));
			break;
		case TerritoryBannerType.TBT_EVENT_AREA:
			NetUtil.EventArea((ushort)this.param, new TQProtocolManager.CallBackProtocol(CB_AREA_SELECT_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_AREA_SELECT_FAILED));
			break;
		case TerritoryBannerType.TBT_BRANCH_AREA:
			NetUtil.BranchArea((ushort)this.param, new TQProtocolManager.CallBackProtocol(CB_AREA_SELECT_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_AREA_SELECT_FAILED));
			break;
		default:
			break;
		}
		
		return true;
	}
	
	private bool CB_SPECIAL_COMMAND_FAILED(Proto _proto, object _param)
	{
		// クリア演出後のフェードインが実行されていない場合の対策
		UIManager.Instance.FadeIn(-1.0f);

		// Closing the error dialog reaches OnFinalize through FinishErrDlg.
		NetErrorDialog.NotifyDialog((JSONPack)_param, FinishErrDlg);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	private bool CB_AREA_SELECT_SUCCESS(Proto _proto, object _param)
	{
		//各地方バナータップ時の処理 
		switch(bannerType)
		{
		case TerritoryBannerType.TBT_SPECIAL_AREA:
			NetUtil.CB_SPECIAL_AREA_SUCCESS(_proto, _param);
			DeckManager.Instance.JobType = JobType.JT_SPECIAL;
			break;
		case TerritoryBannerType.TBT_EVENT_AREA:
			NetUtil.CB_EVENT_AREA_SUCCESS(_proto, _param);
			DeckManager.Instance.JobType = JobType.JT_EVENT;
			break;
		case TerritoryBannerType.TBT_BRANCH_AREA:
			NetUtil.CB_BRANCH_AREA_SUCCESS(_proto, _param);
			DeckManager.Instance.JobType = JobType.JT_BRANCH;
			break;
		default:
		break;
		}
		
		// Territory ID 1000 marks a banner area; the background code uses 1000 as the still ID
		// instead of a territory lookup.
		DeckManager.Instance.territoryID = 1000;
		DeckManager.Instance.areaID = (int)this.param;
		
		//共通処理
		FinishNetCommand();
		
		return true;
	}
	
	private bool CB_AREA_SELECT_FAILED(Proto _proto, object _param)
	{
		UIManager.Instance.FadeIn(-1.0f);
		
		JSONPack jpack = (JSONPack)_param;
		if(jpack != null)
		{
			// An expired term shows a confirm dialog with the area name inserted into the message;
			// any other result, or a null pack, gets the generic network error dialog.
			ProtoResult result = (ProtoResult)jpack.m_result;
			
			if(result == ProtoResult.PRORES_EXPIRATION_TERM)
			{
				string areaName = JobSelectUtil.GetAreaName((int)param, jobType);
				string msg = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_ERR_TIME_END) ;
				UIManager.Instance.CreateConfirmDialog(string.Format(msg, areaName), FinishErrDlg);
				return NetUtil.CB_PROTO_FAILED(_proto, _param);
			}
		}
		
		NetErrorDialog.NotifyDialog(jpack, FinishErrDlg);
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	//以下指定アナウンスが終わったあとのコールバック関数

	//宝玉購入ポップアップが出た場合のコールバック
	private void FinishHougyokuMenuFromBanner()
	{
		OnFinalize();
	}
	
	//エラー発生時のダイアログ
	private void FinishErrDlg(ConfirmDialog.E_BTN btn)
	{
		OnFinalize();
	}
	
	//アナウンスダイアログの後始末
	private void FinishAnnounceDlg()
	{
		OnFinalize();
	}

    private void FinishNetCommand()
	{
		if (jobMgr != null)
		{
			TerritorySelect territory = jobMgr.TerritorySelect;
			//背景のクラウド移動アニメを消す
			territory.IsCloudAnime = false;
			// Stops the cloud animation and removes the territory view before the new background
			// loads.
			territory.DestroyObject();
			
			PrepareTerritoryBG();
		}
		else
		{
			// Without a JobSelectManager nothing is drawn, so the area selection is reset to -1
			// and the state is cleared.
			DeckManager.Instance.territoryID = -1;
			DeckManager.Instance.areaID = -1;
			OnFinalize();
		}
	}
	
	//背景を作る
	//背景を用意するには、
	//1.背景画像の取得
	//2.背景atlasの取得
	//で2つを用意し、背景に貼り付けるSpriteにatlasを設定するとよい
	private void PrepareTerritoryBG()
	{
		LoadTerritoryBG();
	}
	
	//背景画像の読み込みリクエストを送る
	private void LoadTerritoryBG()
	{
		FArrayTerritoryData array = DataManager.GetArrayTerritory();
		int territoryID = DeckManager.Instance.territoryID;
		int stillID = array.GetStillID(territoryID);
		if (territoryID == 1000)
		{
			stillID = 1000;
		}
		// The still ID is zero-padded to four digits; for example, 12 gives bg_territory_0012 and
		// the banner value 1000 gives bg_territory_1000.
		string atlas = string.Format("bg_territory_{0:0000}", stillID);
		// CreateTerritoryBG is passed as the completion callback, and StartLoad starts the queued
		// load.
		AtlasManager.Instance.RequestResourceLoadAsync(atlas, AtlasManager.ResourceType.ATLAS, CreateTerritoryBG);
		ResourceManager.Instance.StartLoad(false, false);
	}
	
	//背景
	//目的の背景サムネイルを切り取って表示
	private void CreateTerritoryBG()
	{
		int territoryID = DeckManager.Instance.territoryID;
		FArrayTerritoryData array = DataManager.GetArrayTerritory();
		//地方ごとのatlas
		UIAtlas atlas = AtlasManager.Instance.GetTerritoryBGAtlas(territoryID);
		//スクリーン用背景サイズ
		int width = UIManager.Instance.ImageWidth;
		int height = UIManager.Instance.ImageHeight;
		//座標
		int x = width / 2;
		int y = height / 2;
		int stillID = 0;
		if (territoryID != 1000)
		{
			stillID = array.GetStillID(territoryID);
		}
		else
		{
			stillID = 1000;
		}

		string spriteName = string.Format("bg_qst_{0:0000}", stillID);
		// A full-screen sprite centred at half the image size on the rearmost layer.
		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_REARMOST, spriteName, x, y, width, height, false);
		layoutSprite.uiAtlas = atlas;
		// jobMgr is non-null here because this path starts only from the non-null branch of
		// FinishNetCommand.
		jobMgr.ObjectBG = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Simple);

		//地方遷移のエフェクト
		RequestUIEffect();
	}
	
	//ジョブ選択画面への遷移エフェクト再生開始
	private void RequestUIEffect()
	{
		jobMgr.RequestUIEffect();
		// The buttons and job list are shown right after the effect is requested, not when it
		// ends.
		CreateJobSelect();
	}
	
	//遷移完了後に出現するボタン類を出現
	private void CreateJobSelect()
	{
		//戻るボタン
		jobMgr.SetBackBtnActive(true);
		//JOB表示
		jobMgr.SetTitleActive(true);
		//ID表示
		jobMgr.JobSelect.Initialize();

		OnFinalize();
	}

	//使用したメンバ変数を初期化
	private void OnFinalize()
	{
		// Resets the tap guard and the banner data so that the next tap starts again from Init.
		isRunTerritoeyBannerProc = false;
		jobType = JobType.INVALID_JOB_TYPE;
		param = 0;
		bannerType = TerritoryBannerType.INVALID_TERRITORY_BANNER_TYPE;
	}
}

/*
 * Plays a timed sequence that reveals a newly released territory. The optional first stage shows a
 * clear mark on the previous territory. The territory group then shakes, the new territory icon
 * pops in using two scaling layers, its name plate stretches open, a short pause follows, and a
 * NEW mark appears. RequestReleaseTerritoryEffect caches the inputs, builds the temporary sprites
 * under one root object and starts the sequence. After that, Update runs one step function per
 * frame from dispFunc, and each step or its completion callback moves funcIdx forward. The final
 * callback turns input back on, destroys the temporary objects and this component, and notifies
 * the caller.
 */
using UnityEngine;

public class ReleaseNewTerritoryEffect : MonoBehaviour
{
	// 1フレームの経過時間
	private const float SEC_PER_FRAME = 0.033333335f;

	//地震時の移動ドット数
	private const int QUAKE_MOVE_DOT = 5;

	//地震時間
	private const float QUAKE_ANIME_TIME = SEC_PER_FRAME * 30;

	//地域アイコンアニメ時間
	private const float FIRST_ICON_ANIME_TIME = SEC_PER_FRAME * 8.0f; //1段目
	/// <summary>
	/// The second icon layer starts 4 frames in, so both layers animate together from frame 4 to
	/// frame 8, after which the first layer holds at full size.
	/// </summary>
	private const float SECOND_ICON_START_TIME = SEC_PER_FRAME * 4.0f; //2段目開始時間
	/// <summary>
	/// Total icon step length of 12 frames; the second layer shrinks over the 8 frames between
	/// SECOND_ICON_START_TIME and this value.
	/// </summary>
	private const float ICON_ANIME_TIME = SEC_PER_FRAME * 12.0f; //アニメ終了時間

	//地域名アニメ時間
	private const float NAME_ANIME_TIME = SEC_PER_FRAME * 4.0f;

	//NEWマーク待機時間
	private const float NEW_MRK_WAIT_TIME = SEC_PER_FRAME * 2.0f;

	//NEWマーク出現アニメ時間
	private const float NEW_MRK_FIRST_ANIME_TIME = SEC_PER_FRAME * 5.0f; //1段目
	private const float NEW_MRK_SECOND_ANIME_TIME = SEC_PER_FRAME * 7.0f; //2段目終了時間

	//解放待機マーク出現アニメ時間
	private const float WAIT_MRK_WAIT_TIME = SEC_PER_FRAME * 2.0f; //解放待機マーク出現待機時間
	private const float WAIT_MRK_FIRST_ANIME_TIME = SEC_PER_FRAME * 5.0f; //解放待機マーク1段目
	private const float WAIT_MRK_SECOND_ANIME_TIME = SEC_PER_FRAME * 7.0f; //解放待機マーク2段目

	/// <summary>
	/// Signature of each step in dispFunc. Steps take no arguments and share their state through
	/// the fields.
	/// </summary>
	private delegate void DispEffectFunc();//演出管理

	/// <summary>
	/// Invoked from FinishNewMrkAnimation after input is turned back on and the temporary objects
	/// are queued for destruction.
	/// </summary>
	public delegate void FinishReleaseTerritory();

	private FinishReleaseTerritory callbackFunc = null;     //解放演出完了通知用コールバック
	private GameObject rootObj = null;                      //ルートオブジェクト
	/// <summary>
	/// Used only as the anchor for the effect requested in FinishClearMrk.
	/// </summary>
	private POINTS16 releaseTerrPos = new POINTS16(0, 0);   //解放地域の座標
	private int releaseID = 0;                              //解放する地域ID
	/// <summary>
	/// -1 means there is no previous territory to mark as cleared: no clear-mark sprites are built
	/// and the sequence starts at the earthquake step.
	/// </summary>
	private int preLatestID = 0;                            //解放直近地域ID
	/// <summary>
	/// Once this is set, Update stops calling steps, so funcIdx can move past the last array entry
	/// without being read.
	/// </summary>
	private bool isFinish = false;                          //完了フラグ

	//clear関連
	private GameObject clearTerrObj = null;         //クリア地域
	private GameObject parentBtn = null;            //戦場ボタン
	private GameObject clearMrkObj = null;          //クリアマーク

	//地震関連
	private GameObject parentObj = null;            //戦場群オブジェクト
	/// <summary>
	/// Restored when the shake ends, so the group returns to its position from before the effect.
	/// </summary>
	private Vector3 parentDefPos = Vector3.zero;    //戦場群オブジェクトデフォルトポジション
	private Vector3 quakeRightPos = Vector3.zero;   //地震右側ポジション
	private Vector3 quakeLeftPos = Vector3.zero;    //地震左側ポジション
	private float quakeTimer = 0;                   //地震アニメ用タイマー
	/// <summary>
	/// Flipped on every shake frame, so the group changes position once per Update call rather than
	/// at a fixed time interval.
	/// </summary>
	private bool isToRight = true;                  //右に動く？

	//地域アイコン関連
	private GameObject newTerrIconObj1 = null;      //新規地域アイコン(1段目)
	private GameObject newTerrIconObj2 = null;      //新規地域アイコン(2段目)
	/// <summary>
	/// Full size for both icon layers; the scaling formulas in AppearTerritory interpolate relative
	/// to this value.
	/// </summary>
	private Vector3 iconDefScale = Vector3.one;     //アイコンのデフォルトスケール
	private float iconTimer = 0;                    //アイコン用アニメタイマー

	//地域名関連
	private GameObject territoryNameObj = null;     //地域名
	private Vector3 nameDefScale = Vector3.one;     //デフォルトのスケール
	private Vector3 nameInitScale = Vector3.one;    //初期のスケール
	private float nameTimer = 1.0f;                 //名前アニメ用タイマー

	//NEWマーク関連
	private float waitTimer = 0;                    //NEWマーク用待機タイマー
	private GameObject newMrkObj = null;            //NEWマーク
	/// <summary>
	/// Guards DispNewMrk so that the NewMrkEffect component is added only on its first call.
	/// </summary>
	private bool isStartNewMrkAnime = false;        //新規マークアニメーション開始フラグ

	//アニメ処理用
	private DispEffectFunc[] dispFunc = null;       //演出管理
	/// <summary>
	/// Index into dispFunc. Only the steps and their completion callbacks advance it, one entry at
	/// a time.
	/// </summary>
	private int funcIdx = 0;                        //演出実行関数番号
	private bool isStart = false;                   //演出開始フラグ

	//他演出連携用
	private bool isReqReleaseSE = false;     //解放SEリクエストフラグ


	/// <summary>
	/// Can be set before or after the request, because the callback is read only when the sequence
	/// ends.
	/// </summary>
	public void SetFinishReleaseTerritoryCallbackFunc(FinishReleaseTerritory func)
	{
		callbackFunc = func;
	}

	/// <summary>
	/// Call once to start the sequence. _parentObj and _newMrkObj must be valid, since their
	/// transform and UISprite are read here and in CreateUIParts. A _releaseID of 0 uses a fixed
	/// coordinate instead of a table lookup.
	/// </summary>
	public void RequestReleaseTerritoryEffect(int _releaseID, GameObject _parentObj, GameObject _newMrkObj, int _preLatestID = -1)
	{
		parentObj = _parentObj;//戦場群オブジェクトをキャッシュ

		releaseID = _releaseID;		//解放IDキャッシュ
		preLatestID = _preLatestID;	//解放直近IDキャッシュ
		newMrkObj = _newMrkObj;		//newマークキャッシュ

		//解放座標取得
		if(releaseID != 0)
		{
			releaseTerrPos = new POINTS16(
				DataManager.GetArrayTerritory().GetPosX(releaseID),
				DataManager.GetArrayTerritory().GetPosY(releaseID));
		}
		else
		{
			//まだ見ぬ新地域
			releaseTerrPos = new POINTS16(45,515);
		}


		//戦場群デフォルト座標取得
		parentDefPos = parentObj.transform.localPosition;

		//地震
		quakeRightPos = UIManager.ScreenToWorldPoint(0.0f, 0.0f);
		// The two shake positions differ by 5 screen units horizontally. The group is snapped
		// between these absolute positions, not offset from its default position.
		quakeLeftPos = UIManager.ScreenToWorldPoint(-5.0f, 0.0f);

		//演出
		dispFunc = new DispEffectFunc[]{
			DispClearMrk,           //クリアマーク表示
			EarthQuakeEffect,       //地震演出開始
			AppearTerritory,        //地域出現演出開始
			DispNameTerritoryName,  //地域名表示
			Wait,                   //    待機
			DispNewMrk              //NEWマーク出現
			};


		// Sprites are built before the skip check below; CreateUIParts reads preLatestID itself to
		// decide whether the clear-mark sprites exist.
		CreateUIParts();
		//clear演出スキップ
		if(_releaseID == 1 || preLatestID == -1 || _releaseID == 0)
		{
			// Starting at index 1 bypasses DispClearMrk, which reads clearMrkObj; when preLatestID
			// is -1 that object is never created.
			funcIdx = 1;
		}

		isStart = true;//演出開始
		// Turned back on only in FinishNewMrkAnimation, so input stays off for the whole sequence.
		UIManager.SetEventNotification(false);//入力通知受取オフ

		// Makes EarthQuakeEffect play the release SE on its first frame only.
		isReqReleaseSE = true;
	}

	/// <summary>
	/// Builds every temporary sprite under rootObj and puts each animated object in its starting
	/// state: the clear mark transparent, the icon layers inactive at half and double size, and the
	/// name inactive and squashed horizontally.
	/// </summary>
	private void CreateUIParts()
	{
		//ルートオブジェクト作成
		rootObj = new GameObject("TerritoryReleaseRoot");

		//解放直近地域座標取得
		POINTS16 preLatestPos = new POINTS16(DataManager.GetArrayTerritory().GetPosX(releaseID - 1),
		                                     DataManager.GetArrayTerritory().GetPosY(releaseID - 1));

		//解放座標取得
		POINTS16 releasePos = new POINTS16(
			DataManager.GetArrayTerritory().GetPosX(releaseID),
			DataManager.GetArrayTerritory().GetPosY(releaseID));

		//まだ見ぬ新地域
		if(releaseID == 0)
		{
			releasePos.x = 45;
			releasePos.y = 515;
		}

		//解放演出までの演出スキップ
		if(preLatestID != -1)
		{
			//クリア地域生成
			int terrSizeX       = DataManager.GetArrayTerritory().GetSizeX(preLatestID);
			int terrSizeY       = DataManager.GetArrayTerritory().GetSizeY(preLatestID);
			int terrClearOffsetX = 19;
			int terrClearOffsetY = 0;

			// Sprite names use a two-digit ID, so preLatestID 3 gives "qst_btn_area_03". The
			// sprite is placed with a TopLeft pivot, 19 to the right of preLatestPos. Note that
			// preLatestPos comes from releaseID - 1, not from preLatestID.
			UILayoutSprite clearSpr = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_btn_area_" + preLatestID.ToString("D2"),
			                                             (preLatestPos.x + terrClearOffsetX), (preLatestPos.y + terrClearOffsetY),
			                                             terrSizeX, terrSizeY, false);
			clearSpr.uiPivot = UIWidget.Pivot.TopLeft;

			clearTerrObj = UIManager.Instance.CreateSprite(clearSpr);

			//ルートオブジェクトと設定
			rootObj.transform.parent = clearTerrObj.transform.parent;
			rootObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			rootObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			clearTerrObj.transform.parent = rootObj.transform;

			//地域名ベース作成
			int nameBaseOffsetX = 0;
			int clearNameBaseOffsetY = 102;

			UILayoutSprite nameBaseSpr = new UILayoutSprite(UILayer.LAYER_MIDDLE,
			                                                "qst_btn_area_name_base_" + (string.Format("{0:00}",preLatestID)),
			                                                (preLatestPos.x + nameBaseOffsetX), (preLatestPos.y + clearNameBaseOffsetY),
			                                                false);
			nameBaseSpr.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject nameBase = UIManager.Instance.CreateSprite(nameBaseSpr);
			UIManager.RelateParentChild(clearTerrObj, nameBase);

			//クリアマーク作成
			int clearMrkOffsetX = 0;
			// The +24 on both axes below is half of the 48-pixel mark size that DispClearMrk uses
			// for its area.
			int clearMrkOffsetY = 54;

			UILayoutSprite clearMrkSpr = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_icon_clear",
			                                                (preLatestPos.x + clearMrkOffsetX + 24),
			                                                (preLatestPos.y + clearMrkOffsetY + 24),
			                                                true);

			clearMrkObj = UIManager.Instance.CreateSprite(clearMrkSpr);
			UIManager.RelateParentChild(clearTerrObj, clearMrkObj);

			UISprite clearMrkSprite = clearMrkObj.GetComponent<UISprite>();
			// Stays hidden until FinishClearMrk makes it visible once ClearMrkEffect finishes.
			clearMrkSprite.alpha = 0.0f;
		}


		//解放地域アイコン生成
		int newTerrIconSizeX       = 114;
		int newTerrIconSizeY       = 114;
		int newTerrIconOffsetX     = 19;

		//1段目
		UILayoutSprite newTerrIconSpr1 = new UILayoutSprite(UILayer.LAYER_MIDDLE,
		                                                   "qst_btn_area_" + (string.Format("{0:00}", releaseID)),
		                                                   (releasePos.x + newTerrIconSizeX / 2 + newTerrIconOffsetX),
		                                                   (releasePos.y + newTerrIconSizeY / 2),
		                                                   newTerrIconSizeX, newTerrIconSizeY, false);
		// Placement adds half the 114 size plus the 19 shift: for a releasePos.x of 100 the x
		// passed is 100 + 57 + 19 = 176.
		newTerrIconObj1 = UIManager.Instance.CreateSprite(newTerrIconSpr1);

		// In the cases that skip the clear-mark stage, the root is placed under the icon's parent
		// here; otherwise the icon is simply attached to the root, which already sits beside the
		// clear sprite.
		if(releaseID == 1 || releaseID == 0 || preLatestID == -1)
		{
			//ルートオブジェクトと設定
			rootObj.transform.parent = newTerrIconObj1.transform.parent;
			rootObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			rootObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			newTerrIconObj1.transform.parent = rootObj.transform;
		}
		else
		{
			UIManager.RelateParentChild(rootObj, newTerrIconObj1);
		}

		// Read before the half-size scale is applied at the end of this method, so it holds the
		// full size.
		iconDefScale = newTerrIconObj1.transform.localScale;       //スプライトのデフォルトスケールを取っておく
		newTerrIconObj1.SetActive(false);

		//2段目
		UILayoutSprite newTerrIconSpr2 = new UILayoutSprite(UILayer.LAYER_MIDDLE,
		                                                   "qst_btn_area_" + (string.Format("{0:00}", releaseID)),
		                                                   (releasePos.x + newTerrIconSizeX / 2 + newTerrIconOffsetX),
		                                                   (releasePos.y + newTerrIconSizeY / 2),
		                                                   newTerrIconSizeX, newTerrIconSizeY, false);
		newTerrIconObj2 = UIManager.Instance.CreateSprite(newTerrIconSpr2);

		UIManager.RelateParentChild(rootObj, newTerrIconObj2);

		newTerrIconObj2.SetActive(false);

		//地域名作成
		int terrNameOffsetX     = 152;
		int terrNameOffsetY     = 46;
		int nameBaseOffsetY     = 102;

		// Placed at x + 76 and y + 102 + 23, which is half of a 152 by 46 area offset 102 below
		// the territory position.
		UILayoutSprite nameSpr = new UILayoutSprite(UILayer.LAYER_MIDDLE,
		                                            "qst_btn_area_name_base_" + (string.Format("{0:00}",releaseID)),
		                                            (releasePos.x + terrNameOffsetX/2),
		                                            (releasePos.y + nameBaseOffsetY + terrNameOffsetY/2),
		                                            false);

		territoryNameObj = UIManager.Instance.CreateSprite(nameSpr);

		UIManager.RelateParentChild(rootObj, territoryNameObj);

		nameDefScale = territoryNameObj.transform.localScale;
		territoryNameObj.SetActive(false);

		//newマーク非表示
		UISprite newMrkSprite = newMrkObj.GetComponent<UISprite>();
		newMrkSprite.alpha = 0.0f;

		//タイマー用
		newTerrIconObj1.transform.localScale = new Vector3(iconDefScale.x * 0.5f, iconDefScale.y * 0.5f, iconDefScale.z);
		Vector3 iconScale2 = newTerrIconObj2.transform.localScale;
		// The second layer starts at double its created scale; AppearTerritory then sizes it from
		// iconDefScale, which was taken from the first layer.
		newTerrIconObj2.transform.localScale = new Vector3(iconScale2.x * 2.0f, iconScale2.y * 2.0f, iconScale2.z);
		// The name starts at 1% width and full height.
		territoryNameObj.transform.localScale = new Vector3(nameDefScale.x * 0.01f, nameDefScale.y, nameDefScale.z);
	}

	//========================================================================
	//      アニメーション関連
	//========================================================================
	/// <summary>
	/// クリアマーク表示
	/// </summary>
	private void DispClearMrk()
	{
		// The GetComponent check limits setup to the first frame; on later frames the component
		// already exists and this step does nothing while it animates.
		ClearMrkEffect clearMrk = gameObject.GetComponent<ClearMrkEffect>();
		if (clearMrk == null)
		{
			//クリアマークコンポーネント取得
			clearMrk = gameObject.AddComponent<ClearMrkEffect>();

			//解放直近地域座標取得
			int posX = DataManager.GetArrayTerritory().GetPosX(releaseID - 1);
			// Same previous-territory position as in CreateUIParts, taken from releaseID - 1.
			int posY = DataManager.GetArrayTerritory().GetPosY(releaseID - 1);

			int sizeX = 48;
			int sizeY = 48;
			int offsetX = 0;
			int offsetY = 54;
			// A 48 by 48 area, 54 below the territory position, cast to short for RECTS16.
			RECTS16 area = new RECTS16((short)(posX + offsetX), (short)(posY + offsetY), (short)sizeX, (short)sizeY);


			//クリアマーク演出完了通知
			ClearMrkEffect.FinishClearMrkAnimationCallbackFunc testfunc = FinishClearMrk;
			
			clearMrk.SetFinishClearMrkAnimationCallbackFunc(testfunc);

			Vector3 clearMrkPos = clearMrkObj.transform.position;

			clearMrk.StartClearMrkAnimation(UILayer.LAYER_MIDDLE, area, parentBtn, clearMrkPos);
		}
	}
	
	/// <summary>
	/// Completion callback from ClearMrkEffect; it advances the sequence to the earthquake step.
	/// </summary>
	void FinishClearMrk()
	{
		funcIdx++;
		//クリアマーク演出アニメ終了演出
		EffectRequestParam param = new EffectRequestParam(EffectID.EFF_AREA_APPEAR_NEW_AREA, releaseTerrPos.x + 76, releaseTerrPos.y + 74, 0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
		EffectManager.Instance.RequestEffect(param);
		
		UISprite clearMrkSprite = clearMrkObj.GetComponent<UISprite>();
		clearMrkSprite.alpha = 1.0f;
		
		// Moves the clear sprite out of rootObj into the territory group; FinishNewMrkAnimation
		// moves it back before destroying the root.
		UIManager.RelateParentChild(parentObj, clearTerrObj);//親を2d戦場ボタンオブジェクトに戻す
	}
	



	/// <summary>
	/// 地震演出
	/// </summary>
	private void EarthQuakeEffect()
	{
		//地震演出開始
		if(isReqReleaseSE)
		{
			isReqReleaseSE = false;
			// Played once per request, because the flag is cleared first.
			SoundManager.Instance.PlaySE(E_SE.NINMU_RELEASE,0.5f);//解放SE
		}

		// The total shake length is measured in seconds, but the number of left/right swaps
		// depends on how many frames fit into that time.
		quakeTimer += Time.deltaTime;

		//地震アニメ終了
		if(quakeTimer > QUAKE_ANIME_TIME)
		{
			// Restores the exact default position and resets the timer, then shows the first icon
			// layer so that AppearTerritory starts with it visible.
			parentObj.transform.localPosition = parentDefPos;
			quakeTimer = 0;

			funcIdx++;
			newTerrIconObj1.SetActive(true);
		}
		else
		{
			if(isToRight)
			{
				isToRight = !isToRight;
				parentObj.transform.localPosition = new Vector3(quakeRightPos.x,
				                                                quakeRightPos.y,
			                                                    quakeRightPos.z);
			}
			else
			{
				isToRight = !isToRight;
				parentObj.transform.localPosition = new Vector3(quakeLeftPos.x,
				                                                quakeLeftPos.y,
				                                                quakeLeftPos.z);
			}
		}
	}


	/// <summary>
	/// 地域出現演出
	/// </summary>
	private void AppearTerritory()
	{
		iconTimer += Time.deltaTime;

		//アイコンアニメ終了
		if(iconTimer > ICON_ANIME_TIME)
		{
			iconTimer = 0;
			funcIdx++;

			//ローカルスケール変更
			newTerrIconObj1.transform.localScale = new Vector3(iconDefScale.x,
			                                                   iconDefScale.y,
			                                                   iconDefScale.z);

			// The second layer has reached full size and coincides with the first layer, so it is
			// removed; the name is shown for DispNameTerritoryName.
			Destroy(newTerrIconObj2);
			territoryNameObj.SetActive(true);
		}
		else
		{
			//1段目演出
			if(iconTimer <= FIRST_ICON_ANIME_TIME)
			{
				//ローカルスケール変更
				newTerrIconObj1.transform.localScale = new Vector3(iconDefScale.x * 0.5f * (iconTimer / FIRST_ICON_ANIME_TIME) + 0.5f * iconDefScale.x,
				                                                 iconDefScale.y * 0.5f * (iconTimer / FIRST_ICON_ANIME_TIME) + 0.5f * iconDefScale.y,
				                                                 iconDefScale.z);
			}
			else
			{
				// Clamped to full size for the rest of the step.
				newTerrIconObj1.transform.localScale = new Vector3(iconDefScale.x,
				                                                   iconDefScale.y,
				                                                   iconDefScale.z);
			}

			//2段目演出
			if(iconTimer >= SECOND_ICON_START_TIME)
			{
				newTerrIconObj2.SetActive(true);
				//ローカルスケール変更
				newTerrIconObj2.transform.localScale = new Vector3(iconDefScale.x * -1.0f * ((iconTimer - SECOND_ICON_START_TIME) / (ICON_ANIME_TIME-SECOND_ICON_START_TIME))
				                                                   + 2.0f * iconDefScale.x,
				                                                   iconDefScale.y * -1.0f * ((iconTimer - SECOND_ICON_START_TIME) / (ICON_ANIME_TIME-SECOND_ICON_START_TIME))
				                                                   + 2.0f * iconDefScale.y,
				                                                   iconDefScale.z);
			}
		}
	}

	/// <summary>
	/// 待機
	/// </summary>
	private void Wait()
	{
		waitTimer += Time.deltaTime;
		// A 2-frame pause between the name plate and the NEW mark.
		if(waitTimer > NEW_MRK_WAIT_TIME)
		{
			funcIdx++;
			waitTimer = 0;
		}
	}

	
	/// <summary>
	/// NEWマーク表示
	/// </summary>
	private void DispNewMrk()
	{
		//NEWマーク表示開始
		UISprite newMrkSprite = newMrkObj.GetComponent<UISprite>();
		// Set on every frame this step runs, while the flag below limits the effect setup to the
		// first call.
		newMrkSprite.alpha = 1.0f;

		if(isStartNewMrkAnime == false)
		{
			isStartNewMrkAnime = true;

			NewMrkEffect newMrkEffect = gameObject.AddComponent<NewMrkEffect>();

			//解放地域取得
			int posX = DataManager.GetArrayTerritory().GetPosX(releaseID);
			int posY = DataManager.GetArrayTerritory().GetPosY(releaseID);

			//まだ見ぬ新地域
			if(releaseID == 0)
			{
				posX = 45;
				posY = 515;
			}

			int sizeX = 48;
			int sizeY = 48;
			int offsetY = 54;
			// Unlike DispClearMrk, no x offset is applied; only y is shifted by 54.
			RECTS16 area = new RECTS16((short)posX, (short)(posY + offsetY), (short)sizeX, (short)sizeY);


			NewMrkEffect.FinishNewMrkAnimationCallbackFunc testFunc = FinishNewMrkAnimation;

			newMrkEffect.SetFinishNewMrkAnimationCallbackFunc(testFunc);
			// NewMrkEffect calls FinishNewMrkAnimation when it is done, which ends the sequence.
			newMrkEffect.StartNewMrkAnimation(UILayer.LAYER_MIDDLE, area, newTerrIconObj1, newMrkObj);

		}
	}

	/// <summary>
	/// newマーク動作終了
	/// </summary>
	private void FinishNewMrkAnimation()
	{
		// isFinish keeps Update from indexing dispFunc at 6, one past its last entry.
		funcIdx++;

		isFinish = true;		//完了フラグ
		UIManager.SetEventNotification(true);//入力通知受取オン

		UISprite newMrkSprite = newMrkObj.GetComponent<UISprite>();
		newMrkSprite.alpha = 1.0f;

		// Moves the clear sprite back under the root so that destroying the root removes it
		// together with the icons and the name plate.
		UIManager.RelateParentChild(rootObj, clearTerrObj);
		Destroy(rootObj);//演出用オブジェクト破棄
		// Unity destroys objects at the end of the frame, so the callback below still runs on this
		// instance.
		Destroy(gameObject.GetComponent<ReleaseNewTerritoryEffect>());//コンポーネント破棄

		if(callbackFunc != null)
		{
			callbackFunc();
		}
	}


	/// <summary>
	/// 地域名生成
	/// </summary>
	private void DispNameTerritoryName()
	{
		nameTimer += Time.deltaTime;
		if(nameTimer > NAME_ANIME_TIME)
		{
			nameTimer = 0;
			funcIdx++;

			//ローカルスケール
			territoryNameObj.transform.localScale = new Vector3(nameDefScale.x,
			                                                nameDefScale.y,
			                                                 nameDefScale.z);

			//地域名を1段目アイコンの子にする。
			UIManager.RelateParentChild(newTerrIconObj1, territoryNameObj);
		}
		else
		{
			float compensationNum = (float)100.0f;

			// Fraction of the step that has elapsed, from 0 to 1.
			float easingVal = nameTimer/NAME_ANIME_TIME;
			
			//ローカルスケール
			territoryNameObj.transform.localScale = new Vector3(nameInitScale.x * compensationNum * easingVal,
			                                                    nameDefScale.y,
			                                                    nameDefScale.z);
		}
	}




	/// <summary>
	/// 演出制御
	/// </summary>
	private void Update()
	{
		// Steps pause while a UI fade is in progress; their timers advance only when a step runs,
		// so time spent fading is not counted.
		if(isStart && UIManager.Instance.IsFading() == false && !isFinish)
		{
			// Exactly one step runs per frame.
			dispFunc[funcIdx]();//演出
		}
	}
}

/*
 * Builds the training-rank reward list in one synchronous call. It creates a background, a title,
 * a count of ranks whose master flag is set, and a scroll list with one row per rank from 1 up to
 * one below the SYUREN_KAIKYU_NEXT parameter. Each row pairs the rank's data from
 * DataManager.GetTrainingRank with the player's VTrainingRank record to choose the reward text, an
 * icon and a clear mark. Initialize and then CreateLayout must run before SetActive or Destroy,
 * and the back button only sets receptionMgr.NextScene.
 */
using UnityEngine;

public class MastershipReward : ReceptionUIBase
{
	private GameObject rootObj;
	private ReceptionManager receptionMgr;
	
	private UIScrollList scrollList;
	/// <summary>
	/// Unity colours take 0 to 1 floats, so the 0 to 255 RGB values are divided by 255. colorBase
	/// tints each row background and colorCount colours the mastery count label.
	/// </summary>
	private Color colorBase = new Color(144.0f / 255.0f, 99.0f / 255.0f, 54.0f / 255.0f);
	private Color colorCount = new Color(224.0f / 255.0f, 188.0f / 255.0f, 131.0f / 255.0f);
	
	/*
	 *   表示状態設定
	 */
	public void SetActive(bool active)
	{
		rootObj.SetActive(active);
	}
	
	/*
	 *   レイアウトデータ破棄
	 */
	public void Destroy()
	{
		Object.Destroy(rootObj);
	}
	
	/*
	 *   初期化処理
	 */
	public void Initialize()
	{
		receptionMgr = gameObject.GetComponent<ReceptionManager>();
	}
	
	/*
	 *   レイアウト作成要求
	 */
	public void CreateLayout()
	{
		// i later holds the title sprite's depth, which every later depth builds on.
		int i = 0;
		int posX   = 0;
		int posY   = 0;
		int width  = 0;
		int height = 0;
		
		// 全体のレイアウト
		UILayoutActiveSprite rootObjLayout = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "bg_jit_0000",posX, posY);
		rootObjLayout.uiPivot = UIWidget.Pivot.TopLeft;
		// The background sprite itself becomes rootObj, so everything parented to it is shown,
		// hidden and destroyed with it.
		rootObj = UIManager.Instance.CreateActiveSprite(rootObjLayout, null, UISprite.Type.Simple);
		
		// タイトルバー
		posX = 62;
		posY = 99;
		UILayoutSprite titleLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base",posX, posY, true);
		titleLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject titleObj = UIManager.Instance.CreateSprite(titleLayout, null, UISprite.Type.Simple);

		UISprite titleSprite = titleObj.GetComponent<UISprite>();
		i = titleSprite.depth;
		UIManager.RelateParentChild(rootObj, titleObj, false);
		
		// タイトルラベル
		posX = 270;
		posY = 124;
		UILayoutLabel label1 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_KAIDENHOUSYU), 24, posX, posY, UILabelEffect.OUTLINE, Color.white);
		GameObject titleLabel = UIManager.Instance.CreateLabel(label1, null);
		UIManager.RelateParentChild(rootObj, titleLabel, false);
		
		// 囲み
		int bgWidth = 464; // 上部差分38
		int bgHeight = 94;
		// Worked through: tmpWidth = 464 + 38 = 502 and tmpHeight = 94*6 + 24 + 94 - 20 = 662.
		// With a centre pivot the box centre is (20 + 251, 196 + 331) = (271, 527), which puts its
		// top-left at (20, 196).
		int tmpWidth = bgWidth + 38;
		int tmpHeight = bgHeight * 6 + 24 + bgHeight - 20;
		posX = 20 + (tmpWidth / 2);
		posY = 196 + (tmpHeight / 2);
		
		UILayoutScrollList layout = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, posX, posY, tmpWidth, tmpHeight, bgWidth, bgHeight, false, 14);
		layout.uiPivot = UIWidget.Pivot.Center;
		GameObject rankingListObj = UIManager.Instance.CreateScrollList(layout, null, UISprite.Type.Sliced);
		scrollList = rankingListObj.GetComponent<UIScrollList>();
		UIManager.RelateParentChild(rootObj, rankingListObj, false);
		
		width = 267;
		height = 32;
		posX = -24;
		posY = 157;
		UILayoutSprite lineLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_line_b", posX, posY, width, height, true);
		lineLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject lineObj = UIManager.Instance.CreateSprite(lineLayout, null, UISprite.Type.Sliced);

		UISprite sprite = lineObj.GetComponent<UISprite>();
		// The line sprite shares the title's depth and the count label goes one above it, so the
		// label draws over the line.
		sprite.depth = i;
		UIManager.RelateParentChild(rootObj, lineObj, false);
		
		// 皆伝済みの数
		int rankNum = DataManager.GetVTrainingRank().NUM;
		int masterCount = 0;
		for (int k = 0; k < rankNum; k++)
		{
			if (DataManager.GetVTrainingRank(k).GetMasterF())
			{
				masterCount++;
			}
		}
		
		// The displayed total is SYUREN_KAIKYU_NEXT minus one, matching the loop below, which
		// lists ranks 1 to that value minus one. With a parameter of 5, four ranks are checked and
		// the label shows masterCount against 4.
		int trainingRank = DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 1;
		string masterRank = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_SYOUKYU_HOUSYU_KAKUTOKUSU),
			masterCount, trainingRank);
		posX = 34;
		posY = 158;
		UILayoutLabel masteryRankLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, masterRank, 20, posX, posY);
		masteryRankLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject masteryRankLabel = UIManager.Instance.CreateLabel(masteryRankLayout, null);
		UILabel label = masteryRankLabel.GetComponent<UILabel>();
		label.depth = i + 1;
		label.color = colorCount;
		
		UIManager.RelateParentChild(rootObj, masteryRankLabel, false);
		
		// count runs from 1 to j - 1; j stays fixed and otherwise only feeds the depth formulas.
		for (int j = DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT), count = 1; count < j; count++)
		{
			FTrainingRankData data = DataManager.GetTrainingRank(count);
			VTrainingRank rankData = null;
			// Finds the player's record for this rank by scanning all VTrainingRank entries. With
			// no break the last match wins, and rankData stays null if there is none.
			for (int k = 0; k < DataManager.GetVTrainingRank().NUM; k++)
			{
				if (DataManager.GetVTrainingRank().GetTrainingRankID(k) == count)
				{
					rankData = DataManager.GetVTrainingRank().GetData(k);
				}
			}
			// Ranks with no master data are skipped and produce no row.
			if (data != null)
			{
				GameObject wk = null;
				
				width = 464;
				height = 94;
				// Every row is built at the same coordinates, a 464 by 94 box centred at (270,
				// 243), before being handed to scrollList.AddItem.
				posX = 38 + (width / 2);
				posY = 196 + (height / 2);
				
				UILayoutSprite layout2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base", posX, posY, width, height, true);
				layout2.uiPivot = UIWidget.Pivot.Center;
				wk = UIManager.Instance.CreateSprite(layout2, null, UISprite.Type.Sliced);
				
				UISprite wkSprite = wk.GetComponent<UISprite>();
				wkSprite.color = colorBase;
				// Depths grow with count, so later rows sit higher, and the j multipliers from 0
				// to 5 lift each layer above the one before. For example, with i = 10, j = 5 and
				// count = 2 the background is 12 and the inner bar 17.
				wkSprite.depth = i + (j * 0) + count;
				
				UIManager.RelateParentChild(rootObj, wk, false);

				width = 436;
				height = 30;
				posX = 51 + (width / 2);
				posY = 205 + (height / 2);
				
				UILayoutSprite layoutW = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", posX, posY, width, height, true);
				layoutW.uiPivot = UIWidget.Pivot.Center;
				GameObject wk2 = UIManager.Instance.CreateSprite(layoutW, null, UISprite.Type.Sliced);

				UISprite wkSprite2 = wk2.GetComponent<UISprite>();
				wkSprite2.depth = i + (j * 1) + count;

				UIManager.RelateParentChild(wk, wk2, false);
				
				// 報酬テキスト
				string rewardText = string.Empty;
				// Reward types not handled here leave rewardText empty, giving a blank reward
				// label.
				switch (data.RewardMasterType)
				{
				case PresentType.PT_HAKU:
					rewardText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HAKU), data.RewardMasterCount);
					break;
					
				case PresentType.PT_MITAMA:
					rewardText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_MITAMA), 
						OtherMenuUtil.strGetItemName(PresentType.PT_MITAMA, 0, (int)data.RewardMasterCount));
					break;
					
				case PresentType.PT_HOUGYOKU:
					rewardText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HOUGYOKU), data.RewardMasterCount);
					break;

				case PresentType.PT_POINT:
					rewardText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_KIZUNA), data.RewardMasterCount);
					break;

				case PresentType.PT_ITEM:
					rewardText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_ITEM), data.RewardMasterCount);
					break;

				case PresentType.PT_TICKET:
					// For tickets, RewardMasterParam selects the name from the ticket table and
					// RewardMasterCount is the amount; both go into the label format.
					string ticketName = DataManager.GetArrayTicket().GetName((int)data.RewardMasterParam);
					rewardText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TICKETGATYA_LABEL), ticketName, data.RewardMasterCount);
					break;
				}
				
				posX = 134;
				posY = 203;
				UILayoutLabel layout5 = new UILayoutLabel(UILayer.LAYER_MIDDLE, rewardText, 22, posX, posY);
				layout5.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject wk4 = UIManager.Instance.CreateLabel(layout5, null);
				
				UILabel wkLabel = wk4.GetComponent<UILabel>();
				wkLabel.color = UIManager.Instance.defaultBlack;
				wkLabel.depth = i + (j * 2) + count;

				UIManager.RelateParentChild(wk, wk4, false);
				
				string name = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_KAIDEN_HOUSYU_JYOUKEN), data.Name);
				
				posX = 134;
				posY = 242;
				UILayoutLabel layout6 = new UILayoutLabel(UILayer.LAYER_MIDDLE, name, 22, posX, posY);
				layout6.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject wk5 = UIManager.Instance.CreateLabel(layout6, null);
				
				UILabel label2 = wk5.GetComponent<UILabel>();
				label2.color = UIManager.Instance.defaultWhite;
				// The condition label shares the reward label's depth and differs only in colour
				// and its y position, 242 against 203.
				label2.depth = i + (j * 2) + count;

				UIManager.RelateParentChild(wk, wk5, false);
				
				// 御霊
				if(data.RewardMasterType == PresentType.PT_MITAMA)
				{
					string stlName = OtherMenuUtil.strGetGiftStlName(data.RewardMasterType, (int)data.RewardMasterParam);
					
					posX = 86;
					posY = 242;
					UILayoutActiveSprite layout7 = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, stlName, posX, posY, 80, 80);
					layout7.uiAtlas = UIManager.Instance.UICommonAtlas;
					layout7.uiPivot = UIWidget.Pivot.Center;
					layout7.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(stlName);
					GameObject wk3 = UIManager.Instance.CreateActiveSprite(layout7, null, UISprite.Type.Simple);
					
					UISprite wkSprite3 = wk3.GetComponentInChildren<UISprite>();
					wkSprite3.depth = i + (j * 3) + count;

					UIManager.RelateParentChild(wk, wk3, false);
					
					// 属性枠
					RECTS16 rect = new RECTS16(
						86,
						242,
						88,
						88
					);
					
					FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
					Attribute att = arrayMitama.GetAttribute((int)data.RewardMasterParam);
					
					UILayoutSprite layout8 = null;
					
					// The attribute of the rewarded mitama, read from the mitama table by
					// RewardMasterParam, picks one of three circle sprites.
					switch(att)
					{
					case Attribute.ATT_START:
						// 属性枠
						layout8 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_00", rect, true);
						break;
					case Attribute.ATT_TOTSU:
						// 属性枠
						layout8 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_01", rect, true);
						break;
					case Attribute.ATT_SAI:
						// 属性枠
						layout8 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_02", rect, true);
						break;
					default:
						Debug.LogError("Attribute Value Error");
						break;
					}
					
					layout8.uiPivot = UIWidget.Pivot.Center;
					GameObject wk6 = UIManager.Instance.CreateSprite(layout8, null, UISprite.Type.Simple);
					UISprite wkSprite4 = wk6.GetComponentInChildren<UISprite>();
					wkSprite4.depth = i + (j * 4) + count;

					UIManager.RelateParentChild(wk, wk6, false);
					
					// The rarity mark shows only while the rank is not mastered, including when no
					// record exists. The clear mark below uses the opposite test, so a mitama row
					// shows one or the other.
					if (rankData == null || !rankData.GetMasterF())
					{
						// レアリティ
						string wk7 = MitamaUtil.GetRarityMarkSpriteName((int)data.RewardMasterParam);
						
						posX = 61;
						posY = 217;
						UILayoutSprite layout9 = new UILayoutSprite(UILayer.LAYER_MIDDLE, wk7, posX, posY, 28, 28, true);
						layout9.uiPivot = UIWidget.Pivot.Center;
						GameObject wk8 = UIManager.Instance.CreateSprite(layout9, null, UISprite.Type.Simple);

						UISprite wkSprite8 = wk8.GetComponentInChildren<UISprite>();
						wkSprite8.depth = i + (j * 5) + count;

						UIManager.RelateParentChild(wk, wk8, false);
						
					}
					
				}
				// 御霊以外
				else
				{
					// アイテム
					string stlName = OtherMenuUtil.strGetGiftStlName(data.RewardMasterType, 0);

					width = 88;
					height = 88;
					// Centre is (42 + 44, 198 + 44) = (86, 242), the same point as the mitama
					// icon.
					posX = 42 + (width / 2);
					posY = 198 + (height / 2);
					
					UILayoutSprite layout7 = new UILayoutSprite(UILayer.LAYER_MIDDLE, stlName, posX, posY, width, height, true);
					layout7.uiPivot = UIWidget.Pivot.Center;
					GameObject wk3 = UIManager.Instance.CreateSprite(layout7, null, UISprite.Type.Sliced);

					UISprite wkSprite3 = wk3.GetComponent<UISprite>();
					wkSprite3.depth = i + (j * 3) + count;
					
					UIManager.RelateParentChild(wk, wk3, false);
				}
				
				// Clear mark for mastered ranks only; its centre is (24 + 24, 188 + 24) = (48,
				// 212).
				if(rankData != null && rankData.GetMasterF())
				{
					// クリア
					width = 48;
					height = 48;
					posX = 24 + (width / 2);
					posY = 188 + (height / 2);
					
					UILayoutSprite layout7 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_icon_clear", posX, posY, width, height, true);
					layout7.uiPivot = UIWidget.Pivot.Center;
					GameObject wk3 = UIManager.Instance.CreateSprite(layout7, null, UISprite.Type.Sliced);

					UISprite wkSprite3 = wk3.GetComponent<UISprite>();
					wkSprite3.depth = i + (j * 4) + count;
					
					UIManager.RelateParentChild(wk, wk3, false);
				}
				
				scrollList.AddItem(wk);
			}
		}
		
		// Called once, after every row has been added.
		scrollList.DispStart();
		
		// The back button names its handler by string, so renaming ClickedMastershipRewardBackBtn
		// means changing this argument too.
		CreateBackBtn("ClickedMastershipRewardBackBtn", UILayer.LAYER_MIDDLE, rootObj);
	}

	/*
	 *   終了処理
 	 */
	public void OnFinalize()
	{
	}

	// 戻るボタン
	private void ClickedMastershipRewardBackBtn()
	{
		// Only sets NextScene on receptionMgr; nothing on this screen is torn down here.
		receptionMgr.NextScene = ReceptionManager.E_SCENE.TOP;
	}
	
	
	/*
	 *   デストロイ
	 */
	private void OnDestroy()
	{
		// Unity calls OnDestroy when this component is destroyed, which takes rootObj and its
		// children with it.
		Destroy();
	}

}

/*
 * Builds a reception screen that lists the rank-up reward for each training rank from 2 up to, but
 * not including, the adjust parameter SYUREN_KAIKYU_NEXT. Initialize must run first to fetch the
 * ReceptionManager, and CreateLayout then builds every widget under one root sprite. The count
 * header and the scroll-list rows both read the same training rank data, so their totals match.
 * SetActive, Destroy and OnDestroy act only through the root, and the back button hands control
 * back by setting the manager's next scene to TOP.
 */
using System;
using UnityEngine;

public class RankupReward : ReceptionUIBase
{
	/// <summary>
	/// Root of every widget built in CreateLayout. It is null until CreateLayout runs, so SetActive
	/// and Destroy need that call first.
	/// </summary>
	private GameObject rootObj;

	/// <summary>
	/// Taken from the same GameObject in Initialize and used only by the back-button handler.
	/// </summary>
	private ReceptionManager receptionMgr;

	private UIScrollList scrollList;

	/// <summary>
	/// Tint applied to each row's outer base sprite.
	/// </summary>
	private Color colorBase = new Color(0.5647059f, 0.3882353f, 0.21176471f);

	/// <summary>
	/// Colour of the "earned / total" count label.
	/// </summary>
	private Color colorCount = new Color(0.8784314f, 0.7372549f, 0.5137255f);

	public void SetActive(bool active)
	{
		this.rootObj.SetActive(active);
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(this.rootObj);
	}

	public void Initialize()
	{
		this.receptionMgr = base.gameObject.GetComponent<ReceptionManager>();
	}

	public void CreateLayout()
	{
		// Depth of the title base sprite, captured below. Every later depth is an offset from it.
		int num = 0;
		int x = 0;
		int y = 0;
		// The root sits at (0,0) with a top-left pivot. Everything else is parented to it, so
		// hiding or destroying the root covers the whole screen.
		UILayoutActiveSprite uILayoutActiveSprite = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "bg_jit_0000", x, y);
		uILayoutActiveSprite.uiPivot = UIWidget.Pivot.TopLeft;
		this.rootObj = UIManager.Instance.CreateActiveSprite(uILayoutActiveSprite, null, UISprite.Type.Simple);
		int x2 = 62;
		int y2 = 99;
		UILayoutSprite uILayoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", x2, y2, true);
		uILayoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject = UIManager.Instance.CreateSprite(uILayoutSprite, null, UISprite.Type.Simple);
		UISprite component = gameObject.GetComponent<UISprite>();
		num = component.depth;
		UIManager.RelateParentChild(this.rootObj, gameObject, false);
		int x3 = 270;
		int y3 = 124;
		UILayoutLabel uILayoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_SYOUKYUHOUSYU), 24, x3, y3, UILabelEffect.OUTLINE, Color.white);
		GameObject gameObject2 = UIManager.Instance.CreateLabel(uILayoutLabel, null);
		UIManager.RelateParentChild(this.rootObj, gameObject2, false);
		// Each item is 464 by 94, and the list's outer size is derived from these values.
		int num2 = 464;
		int num3 = 94;
		int num4 = num2 + 38;
		// Six item heights plus 24, plus one more item height less 20: 564 + 24 + 74 = 662.
		int num5 = num3 * 6 + 24 + num3 - 20;
		int x4 = 20;
		int y4 = 196;
		// The pivot is centred, so the position is the top-left (20,196) plus half the size: (20 +
		// 251, 196 + 331) = (271, 527).
		UILayoutScrollList uILayoutScrollList = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, x4 + num4 / 2, y4 + num5 / 2, num4, num5, num2, num3, false, 14, false, true);
		uILayoutScrollList.uiPivot = UIWidget.Pivot.Center;
		GameObject gameObject3 = UIManager.Instance.CreateScrollList(uILayoutScrollList, null, UISprite.Type.Sliced);
		this.scrollList = gameObject3.GetComponent<UIScrollList>();
		UIManager.RelateParentChild(this.rootObj, gameObject3, false);
		int x5 = 267;
		int y5 = 32;
		int x6 = -24;
		int y6 = 157;
		UILayoutSprite uILayoutSprite2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_line_b", x6, y6, x5, y5, true);
		uILayoutSprite2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject4 = UIManager.Instance.CreateSprite(uILayoutSprite2, null, UISprite.Type.Sliced);
		UISprite component2 = gameObject4.GetComponent<UISprite>();
		// The divider line shares the title base depth, so both sit under the count label at num +
		// 1.
		component2.depth = num;
		UIManager.RelateParentChild(this.rootObj, gameObject4, false);
		int num6 = DataManager.GetVTrainingRank().NUM;
		int num7 = 0;
		// Counts view entries already ranked up, excluding rank ID 1, which has no reward row.
		for (int i = 0; i < num6; i++)
		{
			int trainingRankID = DataManager.GetVTrainingRank(i).GetTrainingRankID();
			bool rankupF = DataManager.GetVTrainingRank(i).GetRankupF();
			if (trainingRankID != 1 && rankupF)
			{
				num7++;
			}
		}
		// Minus 2 because rows run from rank 2 up to the parameter exclusive. For example, a
		// parameter of 10 gives ranks 2 to 9, which is 8 rows.
		int num8 = DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT) - 2;
		string name = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_SYOUKYU_HOUSYU_KAKUTOKUSU), num7, num8);
		int x7 = 34;
		int y7 = 158;
		UILayoutLabel uILayoutLabel2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, name, 20, x7, y7);
		uILayoutLabel2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject5 = UIManager.Instance.CreateLabel(uILayoutLabel2, null);
		UILabel component3 = gameObject5.GetComponent<UILabel>();
		component3.depth = num + 1;
		component3.color = this.colorCount;
		UIManager.RelateParentChild(this.rootObj, gameObject5, false);
		int num9 = DataManager.Instance.adjust_param.GetValue(E_PARAM.SYUREN_KAIKYU_NEXT);
		// Rank keys, not view indices. Each row's widgets are laid out at the same fixed
		// coordinates and handed to the scroll list as one item.
		for (int j = 2; j < num9; j++)
		{
			FTrainingRankData trainingRank = DataManager.GetTrainingRank(j);
			// The view entry is looked up by the rank key j, the master data ID, so a rank missing
			// from the master data is skipped below. Both the rarity mark and the clear mark depend
			// on its rankup flag.
			int i2 = DataManager.GetVTrainingRank().FindByID(j);
			VTrainingRank vTrainingRank = DataManager.GetVTrainingRank(i2);
			if (trainingRank != null)
			{
				GameObject go = null;
				int num10 = 464;
				int num11 = 94;
				int x8 = 38 + num10 / 2;
				int y8 = 196 + num11 / 2;
				UILayoutSprite uILayoutSprite3 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base", x8, y8, num10, num11, true);
				uILayoutSprite3.uiPivot = UIWidget.Pivot.Center;
				go = UIManager.Instance.CreateSprite(uILayoutSprite3, null, UISprite.Type.Sliced);
				UISprite component4 = go.GetComponent<UISprite>();
				component4.color = this.colorBase;
				// Depth is num + num9 * band + j. A band covers num9 values and j stays below
				// num9, so bands never overlap. With num = 5 and num9 = 10, band 0 spans 7 to 14
				// and band 1 spans 17 to 24. Every row's band k therefore lies under every row's
				// band k + 1.
				component4.depth = num + num9 * 0 + j;
				UIManager.RelateParentChild(this.rootObj, go, false);
				int num12 = 436;
				int num13 = 30;
				int x9 = 51 + num12 / 2;
				int y9 = 205 + num13 / 2;
				UILayoutSprite uILayoutSprite4 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", x9, y9, num12, num13, true);
				uILayoutSprite4.uiPivot = UIWidget.Pivot.Center;
				GameObject gameObject6 = UIManager.Instance.CreateSprite(uILayoutSprite4, null, UISprite.Type.Sliced);
				UISprite component5 = gameObject6.GetComponent<UISprite>();
				component5.depth = num + num9 * 1 + j;
				UIManager.RelateParentChild(go, gameObject6, false);
				string empty = string.Empty;
				// Reward types not listed here leave the label text empty. MITAMA and TICKET read
				// the reward parameter as an ID, and the other types show RewardRankupCount.
				switch (trainingRank.RewardRankupType)
				{
				case PresentType.PT_HAKU:
					empty = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HAKU), trainingRank.RewardRankupCount);
					break;
				case PresentType.PT_MITAMA:
					empty = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_MITAMA), OtherMenuUtil.strGetItemName(PresentType.PT_MITAMA, 0, (int)trainingRank.RewardRankupParam));
					break;
				case PresentType.PT_HOUGYOKU:
					empty = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HOUGYOKU), trainingRank.RewardRankupCount);
					break;
				case PresentType.PT_POINT:
					empty = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_KIZUNA), trainingRank.RewardRankupCount);
					break;
				case PresentType.PT_ITEM:
					empty = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_ITEM), trainingRank.RewardRankupCount);
					break;
				case PresentType.PT_TICKET:
				{
					string name2 = DataManager.GetArrayTicket().GetName((int)trainingRank.RewardRankupParam);
					empty = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TICKETGATYA_LABEL), name2, trainingRank.RewardRankupCount);
					break;
				}
				}
				int x10 = 134;
				int y10 = 203;
				UILayoutLabel uILayoutLabel3 = new UILayoutLabel(UILayer.LAYER_MIDDLE, empty, 22, x10, y10);
				uILayoutLabel3.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject gameObject7 = UIManager.Instance.CreateLabel(uILayoutLabel3, null);
				UILabel component6 = gameObject7.GetComponent<UILabel>();
				component6.color = UIManager.Instance.defaultBlack;
				// The reward text and the rank name share band 2, above both base sprites.
				component6.depth = num + num9 * 2 + j;
				UIManager.RelateParentChild(go, gameObject7, false);
				string text = trainingRank.Name;
				int x11 = 134;
				int y11 = 242;
				UILayoutLabel uILayoutLabel4 = new UILayoutLabel(UILayer.LAYER_MIDDLE, text, 22, x11, y11);
				uILayoutLabel4.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject gameObject8 = UIManager.Instance.CreateLabel(uILayoutLabel4, null);
				UILabel component7 = gameObject8.GetComponent<UILabel>();
				component7.color = UIManager.Instance.defaultWhite;
				component7.depth = num + num9 * 2 + j;
				UIManager.RelateParentChild(go, gameObject8, false);
				if (trainingRank.RewardRankupType == PresentType.PT_MITAMA)
				{
					// The icon's atlas comes from AtlasManager for this still name. That later
					// assignment replaces the common atlas set just before it.
					string mitama_S_StillAtlasName = OtherMenuUtil.strGetGiftStlName(trainingRank.RewardRankupType, (int)trainingRank.RewardRankupParam);
					UILayoutActiveSprite uILayoutActiveSprite2 = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, mitama_S_StillAtlasName, 86, 242, 80, 80);
					uILayoutActiveSprite2.uiAtlas = UIManager.Instance.UICommonAtlas;
					uILayoutActiveSprite2.uiPivot = UIWidget.Pivot.Center;
					uILayoutActiveSprite2.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(mitama_S_StillAtlasName);
					GameObject gameObject9 = UIManager.Instance.CreateActiveSprite(uILayoutActiveSprite2, null, UISprite.Type.Simple);
					UISprite componentInChildren = gameObject9.GetComponentInChildren<UISprite>();
					componentInChildren.depth = num + num9 * 3 + j;
					UIManager.RelateParentChild(go, gameObject9, false);
					// The frame is 88 by 88, centred on the same point (86,242) as the 80 by 80
					// icon, so it surrounds the icon.
					RECTS16 baseInfo = new RECTS16(86, 242, 88, 88);
					FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
					Attribute attribute = arrayMitama.GetAttribute((int)trainingRank.RewardRankupParam);
					UILayoutSprite uILayoutSprite5 = null;
					// Frame sprite is chosen by the mitama's attribute: START gives circle_00,
					// TOTSU gives circle_01 and SAI gives circle_02.
					switch (attribute)
					{
					case Attribute.ATT_START:
						uILayoutSprite5 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_00", baseInfo, true);
						break;
					case Attribute.ATT_TOTSU:
						uILayoutSprite5 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_01", baseInfo, true);
						break;
					case Attribute.ATT_SAI:
						uILayoutSprite5 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_02", baseInfo, true);
						break;
					default:
						Debug.LogError("Attribute Value Error");
						break;
					}
					uILayoutSprite5.uiPivot = UIWidget.Pivot.Center;
					GameObject gameObject10 = UIManager.Instance.CreateSprite(uILayoutSprite5, null, UISprite.Type.Simple);
					UISprite componentInChildren2 = gameObject10.GetComponentInChildren<UISprite>();
					componentInChildren2.depth = num + num9 * 4 + j;
					UIManager.RelateParentChild(go, gameObject10, false);
					// The rarity mark appears only while the rank is not yet ranked up. Once it
					// is, the clear icon below takes its place. Without a view entry, neither
					// appears.
					if (vTrainingRank != null && !vTrainingRank.GetRankupF())
					{
						string rarityMarkSpriteName = MitamaUtil.GetRarityMarkSpriteName((int)trainingRank.RewardRankupParam);
						UILayoutSprite uILayoutSprite6 = new UILayoutSprite(UILayer.LAYER_MIDDLE, rarityMarkSpriteName, 61, 217, 28, 28, true);
						uILayoutSprite6.uiPivot = UIWidget.Pivot.Center;
						GameObject gameObject11 = UIManager.Instance.CreateSprite(uILayoutSprite6, null, UISprite.Type.Simple);
						UISprite componentInChildren3 = gameObject11.GetComponentInChildren<UISprite>();
						componentInChildren3.depth = num + num9 * 5 + j;
						UIManager.RelateParentChild(go, gameObject11, false);
					}
				}
				else
				{
					// Non-mitama rewards use a still looked up by type alone. The centre is (42 +
					// 44, 198 + 44) = (86,242), the same spot as the mitama icon.
					string stillSpriteName = OtherMenuUtil.strGetGiftStlName(trainingRank.RewardRankupType, 0);
					int inWidth = 88;
					int inHeight = 88;
					int x12 = 42 + inWidth / 2;
					int y12 = 198 + inHeight / 2;
					UILayoutSprite uILayoutSprite7 = new UILayoutSprite(UILayer.LAYER_MIDDLE, stillSpriteName, x12, y12, inWidth, inHeight, true);
					uILayoutSprite7.uiPivot = UIWidget.Pivot.Center;
					GameObject gameObject12 = UIManager.Instance.CreateSprite(uILayoutSprite7, null, UISprite.Type.Sliced);
					UISprite component8 = gameObject12.GetComponent<UISprite>();
					component8.depth = num + num9 * 3 + j;
					UIManager.RelateParentChild(go, gameObject12, false);
				}
				if (vTrainingRank != null && vTrainingRank.GetRankupF())
				{
					int inWidth2 = 48;
					int inHeight2 = 48;
					int x13 = 24 + inWidth2 / 2;
					int y13 = 188 + inHeight2 / 2;
					UILayoutSprite uILayoutSprite8 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_icon_clear", x13, y13, inWidth2, inHeight2, true);
					uILayoutSprite8.uiPivot = UIWidget.Pivot.Center;
					GameObject gameObject13 = UIManager.Instance.CreateSprite(uILayoutSprite8, null, UISprite.Type.Sliced);
					UISprite component9 = gameObject13.GetComponent<UISprite>();
					// Shares band 4 with the mitama frame, so the clear icon draws above the
					// reward icon in band 3.
					component9.depth = num + num9 * 4 + j;
					UIManager.RelateParentChild(go, gameObject13, false);
				}
				// Only the row's base sprite is added. Its children were parented to it above, so
				// they come along with it.
				this.scrollList.AddItem(go);
			}
		}
		// Called once, after every row is added.
		this.scrollList.DispStart();
		// The string names the private handler below, which has no other caller in this class.
		// Renaming one without the other breaks the button.
		base.CreateBackBtn("ClickedRankupRewardBackBtn", UILayer.LAYER_MIDDLE, this.rootObj);
	}

	public void OnFinalize()
	{
	}

	private void ClickedRankupRewardBackBtn()
	{
		// Returns to the reception top scene through the manager fetched in Initialize.
		this.receptionMgr.NextScene = ReceptionManager.E_SCENE.TOP;
	}

	private void OnDestroy()
	{
		// Destroys the root and every widget parented to it when this component is destroyed.
		this.Destroy();
	}
}

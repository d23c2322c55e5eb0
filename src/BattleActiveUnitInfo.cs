/*
 * Builds a hidden panel on the foremost UI layer that shows one player unit at a time: its name,
 * power, two skill names with explanations, a point figure and up to seven passive-skill icons.
 * Create must run first: it replaces any earlier root and builds a full-screen black mask, window
 * frames, a close button, one portrait button per unit, icons and empty labels, then leaves the
 * root at alpha 0. UpdateMitamaTurn stores the unit array, refreshes portraits and attribute
 * rings, then shows unit 0, so it must run before the panel is shown. The portrait buttons call
 * ChangeMitamaInfo0 to ChangeMitamaInfo4 by name, and each one funnels into ChangeMitamaInfoBase.
 * SetVisibleAnimation fades the root in or out over 0.25 seconds, and the close button fades it
 * out through HideWindow.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleActiveUnitInfo : MonoBehaviour
{
    //----------------------------------------------------------------
    // フィールド
    //----------------------------------------------------------------
	private UIAtlas mitamaCardUIAtlas = null;
	private GameObject xBtnObject = null;
    private int currentMitamaIndex = 0;	//現在表示中の兵情報index
    private GameObject rootObj = null;
	private UISprite arrowSprite = null;

    private UILabel nameLabel = null;
	private UILabel attackLabel = null;
	private UILabel hayafuriLabel = null;
	private UILabel hayafuriDetailLabel = null;
	private UILabel tamafuriLabel = null;
	private UILabel tamafuriPointLabel = null;
	private UILabel tamafuriDetailLabel = null;

	/// <summary>
	/// Assigned only in UpdateMitamaTurn; ChangeMitamaInfoBase indexes it directly, so no unit can
	/// be shown before that call.
	/// </summary>
	private UnitPlayer[] players = null;

	/// <summary>
	/// Filled by CreateMitamaSprites in the order of the non-empty units; empty slots stay null and
	/// are skipped wherever buttons are enabled or renamed.
	/// </summary>
	private UIButton[] plyrButton = new UIButton[5];
	/// <summary>
	/// One ring sprite per portrait button, with the same slot index; UpdateMitamaTurn renames it
	/// to match the unit's attribute.
	/// </summary>
	private UISprite[] attrSprites = new UISprite[5];

	/// <summary>
	/// Read once when this component is constructed, so UIManager.Instance must already exist at
	/// that point.
	/// </summary>
	private UIManager uiMgr = UIManager.Instance;

	/// <summary>
	/// Size used for the skill and power labels; the name label uses 28 instead.
	/// </summary>
	private const int fontSize = 20;

	//パッシブスキルアイコンリスト
	private List<UISprite> passiveSkillIconList = new List<UISprite>();
	//実際に上画面上に表示出来るパッシブスキルの最大個数
	private const int MaxPassiveSkillNum = 7;
    //----------------------------------------------------------------
    // Unityフック関数
    //----------------------------------------------------------------
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

	private enum UNIT_INFO_ITEM
	{
		UNIT_INFO_ITEM_LV = 0,
		UNIT_INFO_ITEM_ATTR,
		UNIT_INFO_ITEM_ATTACK,
		UNIT_INFO_ITEM_SPEED,

		/// <summary>
		/// Equals 4, the number of entries above it.
		/// </summary>
		UNIT_INFO_ITEM_NUM,		// アイテム数

	};

	/// <summary>
	/// Covers the screen with a 5-pixel margin on every side: it starts at (-5,-5) and is 10 pixels
	/// wider and taller than the image size, tinted black at the manager's disabled-mask alpha.
	/// </summary>
	private void CreateCollision(UILayer lyr)
	{
		UILayoutActiveSprite l = new UILayoutActiveSprite(lyr, "fadeMask", -5, -5, uiMgr.ImageWidth+10, uiMgr.ImageHeight+10);
		l.uiPivot = UIWidget.Pivot.TopLeft;
		l.uiAtlas = uiMgr.UICommonAtlas;
		GameObject g = UIManager.Instance.CreateActiveSprite(l, null, UISprite.Type.Simple);
		g.GetComponent<UISprite>().color = Color.black;
		g.GetComponent<UISprite>().alpha = UIManager.Instance.DisableMaskAlpha;
		UIManager.RelateParentChild(rootObj, g, false);
	}

	private void CreateSprite(UILayer lyr)
	{
		// Each RECTS16 here is a top-left point plus a size, matching the TopLeft pivot set below;
		// this 88×28 sprite at (340,686) sits left of where the right-pivoted power label ends at
		// x 482.
		RECTS16 r = new RECTS16((short)340, (short)686, (short)88, (short)28);
		UILayoutSprite l = new UILayoutSprite(
				lyr,
				"com_status_03",
				(int)r.x,
				(int)r.y,
				(int)r.w,
				(int)r.h,
				true);
		l.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject g = uiMgr.CreateSprite(l, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, g, false);

		// Two rows, at y 718 and 810, each pair a 28-pixel icon at x 27 with a 456-pixel bar from
		// x 48; the skill labels built later at x 64 are drawn over these bars.
		RECTS16 r1 = new RECTS16((short)27, (short)718, (short)28, (short)28);
		UILayoutSprite l1 = new UILayoutSprite(
				lyr,
				"com_icon_hayafuri",
				(int)r1.x,			//x座標
				(int)r1.y,			//y座標
				(int)r1.w,
				(int)r1.h,
				true);
		l1.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject g1 = uiMgr.CreateSprite(l1, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, g1, false);

		RECTS16 r2 = new RECTS16((short)48, (short)723, (short)456, (short)28);
		UILayoutSprite l2 = new UILayoutSprite(
				lyr,
				"com_win_tamafuri",
				(int)r2.x,			//x座標
				(int)r2.y,			//y座標
				(int)r2.w,
				(int)r2.h,
				true);
		l2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject g2 = uiMgr.CreateSprite(l2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, g2, false);

		RECTS16 r3 = new RECTS16((short)27, (short)810, (short)28, (short)28);
		UILayoutSprite l3 = new UILayoutSprite(
				lyr,
				"com_icon_tamafuri",
				(int)r3.x,			//x座標
				(int)r3.y,			//y座標
				(int)r3.w,
				(int)r3.h,
				true);
		l3.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject g3 = uiMgr.CreateSprite(l3, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, g3, false);

		RECTS16 r4 = new RECTS16((short)48, (short)815, (short)456, (short)28);
		UILayoutSprite l4 = new UILayoutSprite(
				lyr,
				"com_win_tamafuri",
				(int)r4.x,			//x座標
				(int)r4.y,			//y座標
				(int)r4.w,
				(int)r4.h,
				true);
		l4.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject g4 = uiMgr.CreateSprite(l4, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, g4, false);

		// Top-pivoted at (244,628); ChangeMitamaInfoBase later moves only its x to sit under the
		// selected portrait.
		UILayoutSprite la = new UILayoutSprite(
				lyr,
				"com_prt_leaderskill_arrow",
				244,
				628,
				true);
		la.uiPivot = UIWidget.Pivot.Top;
		GameObject ga = UIManager.Instance.CreateSprite(la, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObj, ga, false);
		arrowSprite = ga.GetComponent<UISprite>();

	}

	/// <summary>
	/// ベースの生成
	/// </summary>
	private void CreateBase(UILayer lyr)
	{
		// The layout takes a centre point, so the rect's top-left is shifted by half its size: x
		// 0+540/2 = 270, y 546+400/2 = 746.
		RECTS16 rects = new RECTS16((short)0, (short)546, (short)540, (short)400);
		UILayoutSprite l = new UILayoutSprite(
				lyr,				//LAYER
                "com_win_hanyou",	//ファイル名
                rects.x + rects.w / 2,	//x座標
                rects.y + rects.h / 2,	//y座標
                (int)(rects.w),
                (int)(rects.h),
                true);
		GameObject g = uiMgr.CreateSprite(l, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, g, false);

		// The same centring gives the skill frame a centre of 17+502/2 = 268 and 663+264/2 = 795.
		RECTS16 rects2 = new RECTS16((short)17, (short)663, (short)502, (short)264);
		UILayoutSprite l2 = new UILayoutSprite(
				lyr,				//LAYER
                "com_win_skill",	//ファイル名
                rects2.x + rects2.w / 2,	//x座標
                rects2.y + rects2.h / 2,	//y座標
                (int)(rects2.w),
                (int)(rects2.h),
                true);
		GameObject g2 = uiMgr.CreateSprite(l2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, g2, false);
	}

	/// <summary>
	/// ボタンの生成
	/// </summary>
	private void CreateButton(UILayer lyr)
	{
        // Top-left of the 72-pixel close button; its centre becomes -12+36 = 24 and 516+36 = 552.
        int xBtn = -12;
        int yBtn = 516;

        UILayoutButton l;

		// The button invokes HideWindow by name on this GameObject, so renaming that method would
		// silently break the close button.
		l = new UILayoutButton(
				lyr,				//LAYER
				"com_btn_batu",		//ファイル名
				this.gameObject,	//オブジェクト
				"HideWindow",		//コールメソッド
				xBtn + 72 / 2,	//x座標
				yBtn + 72 / 2,	//y座標
				72,	//サイズ
				72,	//サイズ
				E_SE.COMMON_END,
				string.Empty);

		l.uiAtlas = uiMgr.UICommonAtlas;

		// Kept so SetVisibleAnimation can show or hide the close button on its own.
		xBtnObject = uiMgr.CreateButton(l, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObj, xBtnObject, false);
	}

	public void Create(UIAtlas atlas, UnitPlayer[] plyrs)
	{
		// Removes the tree of any earlier Create call before a new root is built, so Create can be
		// called again.
		Destroy(rootObj);

		//UI木ベースの生成
		UILayoutBase l = new UILayoutBase(UILayer.LAYER_FOREFRONT,
                UIType.UI_SPRITE,
                UILayoutBase.ScaleType.SCALE_ROOT, 0, 0, 4, 4, false);
        l.uiPivot = UIWidget.Pivot.Center;
		rootObj = uiMgr.CreateUIWidget(l, null);

		rootObj.name = "BattleActiveMitamaInfo";

		rootObj.AddComponent<UIWidget>();

		// Must be stored before CreateMitamaSprites runs, because that method reads this field
		// rather than taking the atlas as a parameter.
		this.mitamaCardUIAtlas = atlas;

		// 当たり判定枠の生成
		CreateCollision(UILayer.LAYER_FOREFRONT);

		//ベース画像、ボタン画像、テキストなどの作成
		CreateBase(UILayer.LAYER_FOREFRONT);
		CreateButton(UILayer.LAYER_FOREFRONT);

		//操作兵の作成
		CreateMitamaSprites(UILayer.LAYER_FOREFRONT, plyrs);

		//画像の作成
		CreateSprite(UILayer.LAYER_FOREFRONT);

		//テキストの作成
		CreateLabel(UILayer.LAYER_FOREFRONT);

		CreatePassiveSkillSprite(UILayer.LAYER_FOREFRONT);

		//非表示に設定
		UIWidget rootWidget = rootObj.GetComponent<UIWidget>();
		if (rootWidget != null)
		{
			// The panel stays invisible after building until SetVisibleAnimation(true) fades it
			// in.
			rootWidget.alpha = 0.0f;
		}
	}

	private void CreatePassiveSkillSprite(UILayer lyr)
	{
		// Drops icons from an earlier Create so that slot i in the list is always the i-th icon of
		// the current tree.
		passiveSkillIconList.Clear();

		// Icons are laid out right to left in 32-pixel steps at y 894: 488, 456, 424, 392, 360,
		// 328, 296.
		int defaultXpos = 488;

		for(int i=0;i<MaxPassiveSkillNum;++i)
	 	{
			UILayoutSprite l = new UILayoutSprite(lyr, "com_mrk_bltskill_00", defaultXpos, 894, 32, 32, true);

			l.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject g = UIManager.Instance.CreateSprite(l, null, UISprite.Type.Simple);

			UIManager.RelateParentChild(rootObj, g, false);

			UISprite uis = g.GetComponent<UISprite>();

			passiveSkillIconList.Add(uis);


			g.SetActive(false);

			defaultXpos += -32;
		}
	}

	//----------------------------------------------
	//操作兵UIの生成
	//----------------------------------------------
	private void CreateMitamaSprites(UILayer lyr, UnitPlayer[] plyrs)
	{
		// Null units and units with identify 0 get no slot: xpos and index advance only for shown
		// units, so portraits pack left from x 33 in 94-pixel steps (33, 127, 221 and so on).
		int xpos = 33;
		// A single UnitAtlas is reused, its fields overwritten for each unit before the button
		// layout copies them.
		UnitAtlas mitamaAtlas= new UnitAtlas();

		int index = 0;

		foreach(UnitPlayer plyr in plyrs)
		{
			if (plyr != null && plyr.identify != 0)
			{
				mitamaAtlas.uiAtlas = this.mitamaCardUIAtlas;
				mitamaAtlas.turnSpriteName = MitamaUtil.GetMitama_S_FileName(plyr.identify);
				mitamaAtlas.stillSpriteName = mitamaAtlas.turnSpriteName;

				//---------------
				// ボタン
				//---------------
				UILayoutButton b = new UILayoutButton(
						lyr,						//Layer
						mitamaAtlas.stillSpriteName,				//Sprite名
						this.gameObject,	//コールGameObject
						"ChangeMitamaInfo"+index,	//コールMethod
                        xpos + 89 / 2 + 3,    //x座標
                        608,                 //y座標
						89,						//サイズ
						89,						//サイズ
						E_SE.CMN_CHOICE,
						string.Empty);
				// Each button calls "ChangeMitamaInfo" plus its slot number, matching the five
				// wrapper methods below; the centre x is xpos+44+3, for example 80 for the first
				// slot.
				b.uiAtlas = mitamaAtlas.uiAtlas;

				GameObject g = UIManager.Instance.CreateButton(b, null, UISprite.Type.Simple);

				UIButtonEffect be = g.GetComponent<UIButtonEffect>();

				be.SetEffectType(UIButtonEffect.EffectType.NONE);

				//デッキ選択兵装備武器選択UI脱着時に必要
				DeckSelectMitamaInfo dsmi = g.AddComponent<DeckSelectMitamaInfo>();
				if (dsmi == null)
				{
					Debug.LogError("dsmi = null");
				}

				UIButton ub = g.GetComponent<UIButton>();
				if (ub != null)
			 	{
					// Every sprite state uses the portrait, so when ChangeMitamaInfoBase disables
					// the selected unit's button it still looks the same.
					plyrButton[index] = ub.GetComponent<UIButton>();

					ub.disabledSprite = mitamaAtlas.stillSpriteName;
					ub.hoverSprite = mitamaAtlas.stillSpriteName;
					ub.pressedSprite = mitamaAtlas.stillSpriteName;
				}
				UIManager.RelateParentChild(rootObj, g, false);


				//-----------------------
				// カードの収まり置き場
				//-----------------------
                RECTS16 rects = new RECTS16((short)(xpos), (short)561,
						(short)94,
						(short)94);

				// The ring uses the 94×94 rect at the portrait's top-left corner, y 561, slightly
				// larger than the 89-pixel button.
				UILayoutSprite ls = new UILayoutSprite(lyr, "com_prt_circle_00", rects, true);
				ls.uiPivot = UIWidget.Pivot.TopLeft;
				
				GameObject go = UIManager.Instance.CreateSprite(ls, null, UISprite.Type.Simple);
				attrSprites[index] = go.GetComponent<UISprite>();
				// Parented to the button rather than to rootObj, so the ring moves with its
				// portrait.
				go.transform.parent = g.transform;		
				
				
				xpos += 94;

				++index;
			}
		}
	}

	/// <summary>
	/// The labels start empty and are filled by ChangeMitamaInfoBase: the first skill title at y
	/// 721 and its explanation at y 753, the second skill title at y 813 with the point text at x
	/// 412 on that row, and its explanation at y 845.
	/// </summary>
	private void CreateSkillLabel(UILayer lyr)
	{
		UILayoutLabel l;

        l = new UILayoutLabel(
                lyr,				//Layer
                "",
                fontSize,
                64,
                721);
		l.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject gHayafuri = uiMgr.CreateLabel(l, null);
		hayafuriLabel = gHayafuri.GetComponent<UILabel>();
		UIManager.RelateParentChild(rootObj, gHayafuri, false);

		hayafuriLabel.color = uiMgr.defaultMidashiColor;

		UILayoutLabel l1;

		l1 = new UILayoutLabel(
				lyr,				//Layer
				"",
				fontSize,
                64,
                753);
		l1.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject gHayafuriDetail = uiMgr.CreateLabel(l1, null);
		hayafuriDetailLabel = gHayafuriDetail.GetComponent<UILabel>();
		UIManager.RelateParentChild(rootObj, gHayafuriDetail, false);

		hayafuriDetailLabel.color = uiMgr.defaultBlack;

		UILayoutLabel l2;


		l2 = new UILayoutLabel(
				lyr,				//Layer
				"",
				fontSize,
                64,
                813);
		l2.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject gTamafuri = uiMgr.CreateLabel(l2, null);
		tamafuriLabel = gTamafuri.GetComponent<UILabel>();

		UIManager.RelateParentChild(rootObj, gTamafuri, false);

		tamafuriLabel.color = uiMgr.defaultMidashiColor;


		UILayoutLabel l3;


		l3 = new UILayoutLabel(
				lyr,				//Layer
				"",
				fontSize,
				412,
                813);
		l3.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject gTamafuriPoint = uiMgr.CreateLabel(l3, null);
		tamafuriPointLabel = gTamafuriPoint.GetComponent<UILabel>();

		UIManager.RelateParentChild(rootObj, gTamafuriPoint, false);

		tamafuriPointLabel.color = uiMgr.defaultMidashiColor;


		UILayoutLabel l4;

		l4 = new UILayoutLabel(
				lyr,				//Layer
				"",
				fontSize,
                64,
                845);
		l4.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject gTamafuriDetail = uiMgr.CreateLabel(l4, null);
		tamafuriDetailLabel = gTamafuriDetail.GetComponent<UILabel>();
		UIManager.RelateParentChild(rootObj, gTamafuriDetail, false);

		tamafuriDetailLabel.color = uiMgr.defaultBlack;
	}

	private void CreateLabel(UILayer lyr)
	{
		UILayoutLabel l = new UILayoutLabel(
				lyr,				//Layer
				"",
				28,
				64,
                712);
		// Bottom-left pivot at y 712 makes the name grow upward from that line, above the first
		// skill bar.
		l.uiPivot = UIWidget.Pivot.BottomLeft;

		GameObject g = uiMgr.CreateLabel(l, null);
		nameLabel = g.GetComponent<UILabel>();
		UIManager.RelateParentChild(rootObj, g, false);

		nameLabel.color = uiMgr.defaultBlack;

		UILayoutLabel l1 = new UILayoutLabel(
				lyr,				//Layer
				"",
				fontSize,
				482,
                684,
				90,
				18,
				UILabelEffect.OUTLINE,
				MitamaInformation.GetMitamaInfoOutlineColor());
		// Right pivot at x 482 keeps the power number right-aligned whatever its digit count.
		l1.uiPivot = UIWidget.Pivot.TopRight;

		GameObject g1 = uiMgr.CreateLabel(l1, null);
		attackLabel = g1.GetComponent<UILabel>();
		UIManager.RelateParentChild(rootObj, g1, false);

		attackLabel.color = uiMgr.defaultWhite;
		attackLabel.effectDistance = new Vector2(0.7f, 0.7f);
		attackLabel.alignment = NGUIText.Alignment.Right;
		attackLabel.color = MitamaInformation.GetMitamaInfoMainColor();

		// Skill labels are built here, so Create obtains them only through CreateLabel.
		CreateSkillLabel(lyr);
	}

	/// <summary>
	/// Draws a 166×26 black line sprite at (x,y), with an 88×28 caption sprite named spriteName at
	/// the same x and 2 pixels higher.
	/// </summary>
	private void CreateCaption(int x, int y, string spriteName, UILayer lyr)
	{
		UILayoutSprite l = new UILayoutSprite(
				lyr,
				"com_win_hanyou_line",
				x,
				y,
				166,
				26,
				true);
		l.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject g = uiMgr.CreateSprite(l, null, UISprite.Type.Sliced);
		UISprite us = g.GetComponent<UISprite>();
		UIManager.RelateParentChild(rootObj, g, false);
		if (us != null)
		{
			us.color = Color.black;
		}

		UILayoutSprite l1 = new UILayoutSprite(
				lyr,
				spriteName,
				x,
				y - 2,
				88,
				28,
				true);
		l1.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject g1 = uiMgr.CreateSprite(l1, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, g1, false);

	}

	public void UpdateMitamaTurn(UnitPlayer[] plyrs)
	{
		// Kept for later button presses, which look units up by slot.
		players = plyrs;

		for(int i = 0; i < plyrs.Length; ++i)
		{
			UnitPlayer plyr = players[i];

			if( plyr != null && plyr.identify != 0 && plyrButton[i] != null)
			{
				UIButton b = plyrButton[i];
				b.normalSprite = MitamaUtil.GetMitama_S_FileName(plyr.identify);
				b.disabledSprite = b.normalSprite;
				b.hoverSprite = b.normalSprite;
				b.pressedSprite = b.normalSprite;

				// The attribute value is appended to the base name, so attribute 2 gives
				// "com_prt_circle_02".
				attrSprites[i].spriteName = "com_prt_circle_0" + (int)plyr.attribute;
			}
		}

		// After every refresh the panel jumps back to the first slot.
		ChangeMitamaInfo0();
	}


	/// <summary>
	/// 操作兵の情報を更新
	/// </summary>
	/// <param name="index">インデックス</param>
	private void ChangeMitamaInfoBase(int index)
	{
		// Indexes outside 0 to 4, and null units, change nothing, so the labels keep the previous
		// unit's text.
		if( 0 <= index && index < 5)
		{
			UnitPlayer plyr = players[index];

			if (plyr != null)
			{
				//兵名称
				FArrayMitamaData m = DataManager.GetArrayMitama();
				// Each data table is checked separately; if one is missing, only its labels keep
				// their previous text.
				if (m != null)
				{
					nameLabel.text = m.GetName(plyr.identify);
				}

				int power = plyr.power;
				attackLabel.text = power.ToString();

				//早振
				FArrayAnswerSkillData answerSkillTable = DataManager.GetArrayAnswerSkill();
				if (answerSkillTable != null)
				{
					hayafuriLabel.text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HAYAFURI_SKILL),
						answerSkillTable.GetName(plyr.leaderSkillID));

					hayafuriDetailLabel.text = answerSkillTable.GetExplanation(plyr.leaderSkillID);
				}

				//魂振
				FArraySkillData skillTable = DataManager.GetArraySkill();
				if (skillTable != null)
				{
					tamafuriLabel.text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_TAMAFURI_SKILL),
						skillTable.GetName(plyr.specialSkillID));

					tamafuriDetailLabel.text = skillTable.GetExplanation(plyr.specialSkillID);

					// The point label is refreshed only when the skill table exists, together with
					// the second skill's name and explanation.
					tamafuriPointLabel.text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.BTL_SPECIAL_POINT), plyr.needSkillPoint);
				}

				// Moves the arrow in world space, taking only x from the selected button and
				// keeping the arrow's own y and z.
				Vector3 arrowPos = new Vector3(plyrButton[index].transform.position.x, arrowSprite.transform.position.y, arrowSprite.transform.position.z);
				arrowSprite.transform.position = arrowPos;

				if( currentMitamaIndex != index)
				{
					currentMitamaIndex = index;
				}

				// Disables the shown unit's button and re-enables all others, so the current unit
				// cannot be pressed again.
				for(int i=0;i<plyrButton.Length;++i)
			 	{
					if(plyrButton[i] != null) {
						plyrButton[i].isEnabled = (i == index) ? false : true;
					}
				}

				// All icons are hidden first so that a unit with fewer passive skills leaves no
				// icons from the previous unit.
				for(int i=0;i<MaxPassiveSkillNum;++i)
			 	{
					passiveSkillIconList[i].gameObject.SetActive(false);
				}

				// Counts the icons shown, which fill from slot 0 at x 488 toward the left.
				int num=0;

				List<PassiveSkill> lst = plyr.PassiveSkillList;
				foreach(PassiveSkill p in lst)
			 	{
					//ステータスバッドでないならとりあえずアイコン表示をさせる
					bool skillDisable = false;
					string iconName = string.Empty;

					// Only three types get an icon: PST_TYPE_03 uses _00 when param1 is 0 and _01
					// otherwise, PST_TYPE_04 uses _03 and PST_TYPE_08 uses _02; the flag named
					// skillDisable is set true exactly when an icon is chosen.
					switch( p.skillType )
				   	{
					//進化ステータスアップ
					case (int)PassiveSkillType.PST_TYPE_03:
						skillDisable = true;
						iconName = (p.param1 == 0) ? "com_mrk_bltskill_00" : "com_mrk_bltskill_01";
						break;
					//弱体無効
					case (int)PassiveSkillType.PST_TYPE_04:
						skillDisable = true;
						iconName = "com_mrk_bltskill_03";
						break;
					//比翼効果UP
					case (int)PassiveSkillType.PST_TYPE_08:
						skillDisable = true;
						iconName = "com_mrk_bltskill_02";
						break;
					default:
						break;
					}

					if( skillDisable )
				   	{
						passiveSkillIconList[num].gameObject.SetActive(true);
						passiveSkillIconList[num].spriteName = iconName;
						++num;

				   	}
				}


			}
		}
	}

	/// <summary>
	/// The buttons name their callback as a string with no argument, so each slot has its own
	/// wrapper that passes a fixed index.
	/// </summary>
	private void ChangeMitamaInfo0()
	{
		ChangeMitamaInfoBase(0);
	}

	private void ChangeMitamaInfo1()
	{
		ChangeMitamaInfoBase(1);
	}

	private void ChangeMitamaInfo2()
	{
		ChangeMitamaInfoBase(2);
	}

	private void ChangeMitamaInfo3()
	{
		ChangeMitamaInfoBase(3);
	}

	private void ChangeMitamaInfo4()
	{
		ChangeMitamaInfoBase(4);
	}

    /// <summary>
    /// 案内画面を閉じる
    /// </summary>
    private void HideWindow()
    {
        //アニメーション設定
        SetVisibleAnimation(false);
    }

    /// <summary>
    /// Needs Create to have built rootObj and, when showing, UpdateMitamaTurn to have set players;
    /// any UITweener is set to factor 1 before a 0.25-second alpha animation toward 1 or 0 is
    /// requested.
    /// </summary>
    public void SetVisibleAnimation(bool isVisible)
    {
        UIWidget rootWidget = rootObj.GetComponent<UIWidget>();
        if (rootWidget != null)
        {
            if (isVisible)
            {
                // Showing always fades in from fully transparent and resets the panel to the first
                // unit, whatever was selected before.
                rootWidget.alpha = 0.0f;

                //情報ページを初期化する（一番左を表示）
                currentMitamaIndex = 0;
                ChangeMitamaInfoBase(currentMitamaIndex);
            }

            // The close button is switched at once rather than after the fade, so it is gone as
            // soon as hiding starts.
            xBtnObject.SetActive(isVisible);

            UITweener tweener = rootWidget.gameObject.GetComponent<UITweener>();
            if (tweener != null)
            {
                tweener.tweenFactor = 1.0f;
            }

            UIAnimeRequestParamFloat anime = new UIAnimeRequestParamFloat(
                UIAnimeType.UAT_ALPHA,
                0.25f,
                isVisible ? 1.0f : 0.0f);
            UIAnimeManager.Instance.RequestAnime(rootWidget.gameObject, anime);
        }
    }
}

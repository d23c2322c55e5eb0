/*
 * Builds and runs a battle HUD overlay with four parts: a bar that counts collected mitama and
 * haku, a consecutive-correct counter, a battle-progress announcement with route icons and sliding
 * decorations, and a tips panel. OnCreate must run first, because CreateMenuBar creates
 * battleAnnounceRoot and the progress and tips groups are parented under it, so OnFinalize can
 * destroy everything through that one root. AddDrop and SetAcquiredDataFromSuspendData feed the
 * counters and the public totals. StartBattleNumAnnounce starts a slide whose completion callback
 * hides the progress group, while Update blinks the current route icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleAnnounce : MonoBehaviour {
	/// <summary>
	/// Sizes btlNumDeco: slot 0 is the left decoration and slot 1 is the rotated right one, both
	/// filled by CreateNumDeco.
	/// </summary>
	const int MaxBlinkIndex = 2;

	/// <summary>
	/// Parent of every object this class creates; OnFinalize destroys only this object, relying on
	/// the hierarchy to take the children with it.
	/// </summary>
	protected GameObject battleAnnounceRoot;

	// ドロップ情報部表示関連
	UICountNumber hakuGetNum;		// 総獲得絆.
	/// <summary>
	/// Both counters are the UICountNumber components found on the counter labels in CreateMenuBar,
	/// so they are null until OnCreate has run.
	/// </summary>
	UICountNumber mitamaGetNum;		// 総獲得御霊.

	/// <summary>
	/// Shows the chain count clamped to 99 by UpdateContCorrectNum; continuousCorrectPlus is
	/// switched on only when the raw count was above 99.
	/// </summary>
	UILabel continuousCorrectNum;	// 連続正解数.
	UILabel continuousCorrectPlus;	// 連続正解数プラス表示用.
	/// <summary>
	/// Hidden at creation and shown by UpdateContCorrectNum only for counts of 2 or more, so a
	/// single correct answer shows no chain panel.
	/// </summary>
	GameObject continuousCorrectRoot;
	/// <summary>
	/// Additive-atlas copy of the chain base sprite at the same position, kept at alpha 0 except
	/// while a flash coroutine animates it.
	/// </summary>
	UISprite		additiveSprite;	// 連続正解数フラッシュ用スプライト

	/// <summary>
	/// Additive copies of the card and haku icons, created at alpha 0; the drop flash coroutines
	/// animate their alpha and scale.
	/// </summary>
	UISprite		sprMitAdd;		// 御霊加算表示用スプライト
	UISprite		sprHakAdd;		// 絆加算表示用スプライト

	/// <summary>
	/// Peak alpha that every flash animates up to before fading back to 0.
	/// </summary>
	float			additiveSpriteAlpha = 0.5f;
	/// <summary>
	/// Scale factor requested on the icon flashes; the follow-up request uses its reciprocal, 1/1.1
	/// ≈ 0.909.
	/// </summary>
	float			addiviveSpriteScale = 1.1f;

	/// <summary>
	/// Set by StartBattleNumAnnounce and cleared by FinishDecoAnime; while it is true, Update
	/// blinks the current route icon.
	/// </summary>
	protected bool		isBlinkPlayingAnime;
	protected GameObject btlNumAnnounceRoot;

	/// <summary>
	/// Each entry is one dropped mitama ID; AddDrop appends one per drop, and the mitama counter is
	/// driven from the number of entries.
	/// </summary>
	List<int>		mitamaGetID = new List<int>();
	public List<int> MitamaGetID {
		get { return this.mitamaGetID; }
	}

	/// <summary>
	/// Running haku total; AddDrop adds each drop's dropParam to it, and it is restored from
	/// suspend data with negatives clamped to 0.
	/// </summary>
	uint getHakuNum;
	public uint GetHakuNum {
		get { return this.getHakuNum; }
	}

	// 進行情報関連
	AnimationObject[] btlNumDeco = new AnimationObject[MaxBlinkIndex];
	/// <summary>
	/// Atlas passed to OnCreate; CreateTips reads it for the mitama image and labels, so it is
	/// stored before any create step runs.
	/// </summary>
	protected UIAtlas mitamaAtlas;

	/// <summary>
	/// Digit sprite whose spriteName StartBattleNumAnnounce rewrites from the battle index.
	/// </summary>
	UISprite btlNoSprite;	// テクスチャ番号指定用スプライト
	/// <summary>
	/// The three route arrays have one slot per battle, all allocated in CreateBattleNumber.
	/// baseRoute is the static underlay, btlRoute shows passed/current state, and btlRouteAdditive
	/// is the blinking overlay.
	/// </summary>
	UISprite[] btlRoute;
	UISprite[] baseRoute;
	UISprite[] btlRouteAdditive;	// 点滅用のスプライト

	GameObject tipsRoot;
	GameObject tipsMitamaRoot;
	GameObject tipsAdviceRoot;
	UILabel adviceTipsLabel;
	/// <summary>
	/// True from DispTips until the OK button handler runs; PushTipsOkButton ignores presses while
	/// it is false.
	/// </summary>
	bool isDispTips = false;

	/// <summary>
	/// Zero-based index of the current battle, used by Update to pick which overlay to blink; the
	/// bounds check there tolerates values outside the route arrays.
	/// </summary>
	int btlNumber;

	/// <summary>
	/// Updates both the stored totals and the on-screen counter for one drop. Haku adds dropParam
	/// to the total; mitama appends dropParam as an ID and advances its counter by exactly 1. Both
	/// branches then start the matching icon flash coroutine.
	/// </summary>
	public void AddDrop (DropDataList.DropData dp)
	{
		switch (dp.dropType) {
			case DropType.DRT_HAKU:
				// Reads the counter's displayed value before the change, so SetNumber receives the
				// increment together with the starting point.
				uint oldHaku = this.hakuGetNum.NowNumber;
				this.getHakuNum += (uint)dp.dropParam;
				this.hakuGetNum.SetNumber( (uint)dp.dropParam, oldHaku, true, false );
				AdditiveHakuSpriteStart();
				break;
			case DropType.DRT_MITAMA:
				uint oldMitama = mitamaGetNum.NowNumber;
				// For mitama, dropParam is treated as an ID, not an amount, so each drop counts as
				// one regardless of its value.
				mitamaGetID.Add( (int)dp.dropParam);
				mitamaGetNum.SetNumber(1, oldMitama, true, false);
				AdditiveMitamaSpriteStart();
				break;

			// Any other drop type only logs an error; neither total nor counter changes.
			default:
				Debug.LogError( "Unknow drop data type!" );
				break;
		}
	}

	// 追加DROPデータをセットする.
	public void SetAcquiredDataFromSuspendData( BtlSuspend.S_BATTLE_SUSPEND_DATA btlSuspendData )
	{
		// With data present, saved IDs are appended to whatever mitamaGetID already holds, without
		// clearing it first, and the counters are set directly to the totals starting from 0.
		// Example: acquiredHaku = -5 stores 0, and three saved IDs on an empty list set the mitama
		// counter to 3.
		if ( btlSuspendData != null ) {
			int[] mitamaIDs = btlSuspendData.acquiredMitama;
			// A null acquiredMitama array just adds nothing; the counter still shows the current
			// list size.
			if ( mitamaIDs != null ) {
				for ( int mitamaCount = 0; mitamaCount < mitamaIDs.Length; mitamaCount++ ) {
					this.mitamaGetID.Add( mitamaIDs[mitamaCount] );
				}
			}
			int acquiredHaku = btlSuspendData.acquiredHaku;
			this.getHakuNum = (uint) ( ( acquiredHaku >= 0 ) ? acquiredHaku : 0 );
			this.hakuGetNum.SetNumber( this.getHakuNum, 0, true, false );
			this.mitamaGetNum.SetNumber( (uint)this.mitamaGetID.Count, 0, true, false );
		} else {
			this.getHakuNum = 0;
			this.mitamaGetID.Clear();
			this.hakuGetNum.SetNumber( this.getHakuNum, 0, true, false );
			this.mitamaGetNum.SetNumber( (uint)this.mitamaGetID.Count, 0, true, false );
		}
	}

	// 生成.
	public virtual void OnCreate (UILayer layer, UIAtlas atlas, int btlNum)
	{
		// The order matters: mitamaAtlas must be set before CreateTips reads it, and CreateMenuBar
		// must create battleAnnounceRoot before the other two create steps parent their roots
		// under it.
		mitamaAtlas = atlas;
		CreateMenuBar (layer);
		CreateBattleNumber (layer, btlNum);
		CreateTips (layer);
	}

	// TIPS生成.
	protected void CreateTips (UILayer layer)
	{
		UIManager ui = UIManager.Instance;

		tipsRoot = new GameObject("TipsRoot");
		UIManager.RelateParentChild(battleAnnounceRoot, tipsRoot, false);
		tipsRoot.transform.localPosition = Vector3.zero;
		tipsRoot.transform.localScale = Vector3.one;

		int backX = 0; int backY = 0;
		int backW = ui.ImageWidth; int backH = ui.ImageHeight;
		// Mask covers the whole UI image size from the top-left, drawn black at the UIManager
		// disabled-mask alpha, so content behind the tips is dimmed.
		UILayoutActiveSprite backSprite = new UILayoutActiveSprite(layer, "fadeMask", backX, backY, backW, backH);
		backSprite.uiAtlas = ui.UICommonAtlas;
		backSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject backObj = ui.CreateActiveSprite(backSprite, null, UISprite.Type.Simple);
		UIManager.RelateParentChild (tipsRoot, backObj, false);
		UISprite backSpr = backObj.GetComponent<UISprite>();
		backSpr.color = Color.black;
		backSpr.alpha = UIManager.Instance.DisableMaskAlpha;

		// 選択したユニットの中からランダムでピックアップする.
		List<UnitPlayer> tmpPlayer = new List<UnitPlayer> ();
		// Scans deck slots 0 to 4 and keeps only units whose IsValidID is true.
		for ( int i = 0; i < 5; ++i ) {
			UnitPlayer tmpUnit = DeckManager.Instance.GetUnitPlayer (i);
			if ( tmpUnit.IsValidID () == true ) {
				tmpPlayer.Add (tmpUnit);
			}
		}

		// Random.Range with int arguments excludes the upper bound, so with 3 valid units
		// targetIdx is 0, 1 or 2; the list needs at least one unit for the indexing below.
		int targetIdx = Random.Range (0, (int)tmpPlayer.Count);
		UnitPlayer targetPlayer = tmpPlayer[targetIdx];

		// 御霊メッセージWindow生成
		tipsMitamaRoot = new GameObject("TipsMitamaRoot");
		UIManager.RelateParentChild(tipsRoot, tipsMitamaRoot, false);
		tipsMitamaRoot.transform.localPosition = Vector3.zero;
		tipsMitamaRoot.transform.localScale = Vector3.one;

		// ベースWindow
		int mitamaWindowX = 49;
		// Written as 273-76, so with the top-left pivot the window's lower edge sits at 273.
		int mitamaWindowY = 273-76;
		int mitamaWindowW = 438;
		int mitamaWindowH = 76;
		UILayoutSprite mitamaWindow = new UILayoutSprite(layer, "btl_win_talk", mitamaWindowX, mitamaWindowY, mitamaWindowW, mitamaWindowH, false);
		mitamaWindow.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject mitamaWindowObj  = UIManager.Instance.CreateSprite(mitamaWindow, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild (tipsMitamaRoot, mitamaWindowObj, false);

		// 御霊画像
		int mitamaImageX = 272;
		int mitamaImageY = 147;
		int mitamaImageW = 94;
		int mitamaImageH = 94;
		string mitamaName = MitamaUtil.GetMitama_S_FileName( targetPlayer.identify);
		UILayoutSprite mitamaWindowImage = new UILayoutSprite (layer, mitamaName, mitamaImageX, mitamaImageY, mitamaImageW, mitamaImageH, false);
		mitamaWindowImage.uiAtlas = mitamaAtlas;
		mitamaWindowImage.uiPivot = UIWidget.Pivot.Center;
		GameObject mitamaWindowImageObj = ui.CreateSprite (mitamaWindowImage, null, UISprite.Type.Simple);
		UIManager.RelateParentChild (tipsMitamaRoot, mitamaWindowImageObj, false);

		int mitamaEffX = 272;
		// Offset 10 above the mitama image centre (147 versus 137), with a 126-pixel effect around
		// the 94-pixel image.
		int mitamaEffY = 147-10;
		int mitamaEffW = 126;
		int mitamaEffH = 126;
		UILayoutSprite mitamaWindowEff = new UILayoutSprite (layer, "mtm_eff_s_0_00", mitamaEffX, mitamaEffY, mitamaEffW, mitamaEffH, false);
		mitamaWindowEff.uiAtlas = AtlasManager.Instance.GetMitamaEffectAtlas();
		mitamaWindowEff.uiPivot = UIWidget.Pivot.Center;
		GameObject mitamaWindowEffObj = ui.CreateSprite(mitamaWindowEff, null, UISprite.Type.Simple);
		// The effect component gets its attribute colour from the chosen unit before it is made
		// active.
		MitamaEffect mitamaWindowEffCmp = mitamaWindowEffObj.AddComponent<MitamaEffect> ();
		mitamaWindowEffCmp.Init(null, null);
		mitamaWindowEffCmp.SetAttribute( targetPlayer.attribute );
		UIManager.RelateParentChild (tipsMitamaRoot, mitamaWindowEffObj, false);
		mitamaWindowEffCmp.SetActivePlayer( true );

		// 矢印
		int mitamaWindowArrowX = 260;
		int mitamaWindowArrowY = 180;
		int mitamaWindowArrowW = 20;
		int mitamaWindowArrowH = 24;
		UILayoutSprite mitamaWindowArrow = new UILayoutSprite(layer, "btl_win_talk_arrow", mitamaWindowArrowX, mitamaWindowArrowY, mitamaWindowArrowW, mitamaWindowArrowH, false);
		mitamaWindowArrow.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject mitamaWindowArrowObj  = UIManager.Instance.CreateSprite(mitamaWindowArrow, null, UISprite.Type.Simple);
		UIManager.RelateParentChild (tipsMitamaRoot, mitamaWindowArrowObj, false);

		// 御霊名
		int mitamaNameFont = 20;
		FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();

		// 文字の表示位置が下に寄るので、調整
		int mitamaNameX = 70;
		// With font 20 this is 210 + 10 = 220.
		int mitamaNameY = 210 + mitamaNameFont/2;
		string mitamaNameStr = arrayMitama.GetName(targetPlayer.identify);
		UILayoutLabel mitamaNameLabel = new UILayoutLabel(layer, mitamaNameStr, mitamaNameFont, mitamaNameX, mitamaNameY );
		mitamaNameLabel.uiAtlas = mitamaAtlas;
		mitamaNameLabel.uiPivot = UIWidget.Pivot.Left;
		GameObject mitamaNameObj = ui.CreateLabel(mitamaNameLabel, null);
		UIManager.RelateParentChild (tipsMitamaRoot, mitamaNameObj, false);
		UILabel mitamaNamePnl = mitamaNameObj.GetComponent<UILabel>();
		mitamaNamePnl.color = UIManager.GetColorFromRGB(209, 118, 0);

		// 御霊メッセージ

		// 御霊IDからキャラIDを拾って、戦闘敗北時のセリフを持ってくる.
		int mitamaCharaID = arrayMitama.GetCharaID( targetPlayer.identify );
		FArrayCharaData arrayChara = DataManager.GetArrayChara();

		int mitamaMessageX = 270;
		// Offset by mitamaNameFont/2 rather than its own font size; both are 20, so Y is 250.
		int mitamaMessageY = 240 + mitamaNameFont/2;
		int mitamaMessageFont = 20;
		string mitamaMessageStr = arrayChara.GetDefeatComment( mitamaCharaID );
		UILayoutLabel mitamaMessageLabel = new UILayoutLabel(layer, mitamaMessageStr, mitamaMessageFont, mitamaMessageX, mitamaMessageY );
		mitamaMessageLabel.uiAtlas = mitamaAtlas;
		GameObject mitamaMessageObj = ui.CreateLabel(mitamaMessageLabel, null);
		UIManager.RelateParentChild (tipsMitamaRoot, mitamaMessageObj, false);
		UILabel mitamaMessagePnl = mitamaMessageObj.GetComponent<UILabel>();
		mitamaMessagePnl.color = UIManager.Instance.defaultBlack;

		// The mitama window is hidden separately from tipsRoot; only DispTips(true) turns it back
		// on.
		tipsMitamaRoot.SetActive (false);

		// 助言ウィンドウ生成
		tipsAdviceRoot = new GameObject("TipsAdviceRoot");
		UIManager.RelateParentChild(tipsRoot, tipsAdviceRoot, false);
		tipsAdviceRoot.transform.localPosition = Vector3.zero;
		tipsAdviceRoot.transform.localScale = Vector3.one;

		int tipsWinX = 15;
		int tipsWinY = 348;
		int tipsWinW = 507;
		int tipsWinH = 268;
		// The advice window and heading are laid out from top-left numbers converted to centres,
		// so x + w/2 is 15 + 253 = 268 for the window.
		UILayoutSprite tipsWin = new UILayoutSprite(layer, "com_win_hanyou", tipsWinX + tipsWinW/2, tipsWinY + tipsWinH/2, tipsWinW, tipsWinH, true);
		GameObject tipsWinObj  = UIManager.Instance.CreateSprite(tipsWin, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild (tipsAdviceRoot, tipsWinObj, false);

		// TIPS 見出し
		int midasiX = 36;
		int midasiY = 372;
		int midasiW = 468;
		int midasiH = 44;
		UILayoutSprite tipsMidasi = new UILayoutSprite(layer, "com_win_hanyou_midasi", midasiX + midasiW/2, midasiY + midasiH/2, midasiW, midasiH, true);
		GameObject tipsMidasiObj  = UIManager.Instance.CreateSprite(tipsMidasi, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild (tipsAdviceRoot, tipsMidasiObj, false);

		int tipsMidasiFont = 28;
		int tipsMidasiLablX = midasiX + midasiW/2;
		int tipsMidasiLablY = midasiY + midasiH/2;
		string tipsMidasiStr = SysMsgManager.GetMsg( E_SYS_MSG.INDEX_BATTLE_TIPS );
		UILayoutLabel tipsMidasiLabel = new UILayoutLabel(layer, tipsMidasiStr, tipsMidasiFont, tipsMidasiLablX, tipsMidasiLablY );
		GameObject tipsMidasiLablObj = ui.CreateLabel(tipsMidasiLabel, null);
		UILabel tipsMidasiLablCmp = tipsMidasiLablObj.GetComponent<UILabel>();
		tipsMidasiLablCmp.color = UIManager.Instance.defaultGeneralHeaderColor;
		UIManager.RelateParentChild (tipsAdviceRoot, tipsMidasiLablObj, false);

		// TIPSメッセージ
		E_SYS_MSG randomTipsIdx = (E_SYS_MSG)Random.Range( (int)E_SYS_MSG.BTL_TIPS_WIN_0, (int)E_SYS_MSG.BTL_TIPS_WIN_ED );
		string randomTipsMessage = SysMsgManager.GetMsg( randomTipsIdx );

		int tipsCommentX = 54;
		int tipsCommentY = 428;
		int tipsCommentFont = 24;
		UILayoutLabel tipsCommentLabel = new UILayoutLabel(layer, randomTipsMessage, tipsCommentFont, tipsCommentX, tipsCommentY);
		tipsCommentLabel.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject tipsCommentObj = ui.CreateLabel ( tipsCommentLabel, null);
		UIManager.RelateParentChild (tipsAdviceRoot, tipsCommentObj, false);

		// Kept so DispTips can swap in a lose tip without rebuilding the label.
		adviceTipsLabel = tipsCommentObj.GetComponent< UILabel >();

		// お知らせのOKボタン.
		mitamaNameFont = 28;
		int tipsOkButtonX = 192;
		int tipsOkButtonY = 533;
		int tipsOkButtonW = 156;
		int tipsOkButtonH = 63;
		// The button targets this component's GameObject and names PushTipsOkButton as a string,
		// so renaming that method breaks the button.
		UILayoutButton okButton = new UILayoutButton( layer, "com_btn_ys_00", base.gameObject, "PushTipsOkButton", tipsOkButtonX + tipsOkButtonW/2, tipsOkButtonY + tipsOkButtonH/2, tipsOkButtonW, tipsOkButtonH, E_SE.COMMON_END);
		okButton.uiAtlas = ui.UICommonAtlas;
		GameObject okButtobObj = ui.CreateButton(okButton, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild (tipsAdviceRoot, okButtobObj, false);

		string okButtonCaption = SysMsgManager.GetMsg (E_SYS_MSG.BTN_CONFIRM);
		UILayoutLabel okLabel = new UILayoutLabel( layer, okButtonCaption, mitamaNameFont, tipsOkButtonX+tipsOkButtonW/2, tipsOkButtonY+tipsOkButtonH/2, UILabelEffect.OUTLINE, Color.black );
		GameObject okLabelObj = ui.CreateLabel( okLabel, null );
		UIManager.RelateParentChild (tipsAdviceRoot, okLabelObj, false);
		UILabel okLabelCmp = okLabelObj.GetComponent<UILabel>();
		okLabelCmp.color = ui.defaultWhite;

		tipsAdviceRoot.SetActive (false);
		// tipsRoot is hidden last, so the whole overlay starts invisible even though its child
		// roots were set up individually.
		tipsRoot.SetActive (false);
	}

	// TIPSウィンドウのOKボタン押下時のアクション.
	void PushTipsOkButton() {
		// The flag guard makes presses while no tips are shown do nothing. Only tipsRoot is
		// hidden, so the child roots keep their last active state.
		if (isDispTips == true) {
			isDispTips = false;
			tipsRoot.SetActive (false);

			Debug.Log ("PushTipsOkButton");
		}
	}

	// TIPSを表示する.
	public void DispTips(bool isClear) {
		isDispTips = true;
		tipsRoot.SetActive (true);
		tipsAdviceRoot.SetActive (true);

		if ( isClear ) {
			tipsMitamaRoot.SetActive (true);
		} else {
			// TIPS情報のメッセージを持ってきて設定.
			E_SYS_MSG randomTipsIdx = (E_SYS_MSG)Random.Range( (int)E_SYS_MSG.BTL_TIPS_LOSE_0, (int)E_SYS_MSG.BTL_TIPS_LOSE_ED );
			string randomTipsMessage = SysMsgManager.GetMsg( randomTipsIdx );
			adviceTipsLabel.text = randomTipsMessage;
		}
	}
    /// <summary>
    /// Lets callers wait until the player has dismissed the tips with OK.
    /// </summary>
    public bool IsDispTips()
    {
        return isDispTips;
    }

	// 連続正解ボーナスの説明文を生成.
	string GetContCorrectExp( int num ) {
		num = Mathf.Min( 10, num );
		string ret = string.Empty;
		switch ( num ) {
			default:							break;
			case 2: ret = "攻110%";	break;
			case 3: ret = "攻115%";	break;
			case 4: ret = "攻120%";	break;
			case 5: ret = "攻125%";	break;
			case 6: ret = "攻130%";	break;
			case 7: ret = "攻135%";	break;
			case 8: ret = "攻140%";	break;
			case 9: ret = "攻145%";	break;
			case 10: ret = "攻150%";break;
		}
		return ret;
	}

	// 連続正解数を更新.
	public void UpdateContCorrectNum( int num ) {
		// The plus mark is decided before the clamp, because after Min(num, 99) the value can
		// never exceed 99. Example: 150 shows "+", displays 99 and keeps the panel visible.
		continuousCorrectPlus.gameObject.SetActive( num > 99 ? true : false );
		num = Mathf.Min( num, 99 );
		continuousCorrectNum.text = num.ToString();
		// Uses the clamped value, so counts of 1 or less hide the chain panel.
		continuousCorrectRoot.SetActive( num > 1 );
	}

	/// <summary>
	/// Creates battleAnnounceRoot and the top bar. It holds the card and haku icons with their
	/// hidden additive flash copies and counter labels, the chain counter panel, and a circular
	/// logo placed under the bar.
	/// </summary>
	protected void CreateMenuBar (UILayer layer) {
		UIManager ui = UIManager.Instance;

		battleAnnounceRoot = new GameObject("MenuBarRoot");

		// 獲得情報系.
		int originBarX = -10;
		int originBarY = 24;
		// Three times the image width starting at x = -10 with a left pivot, so the bar runs well
		// past the right edge of the screen.
		int originBarW = ui.ImageWidth*3;
		int originBarH = 52;
		{
			// ベースになるバー画像.
			UILayoutSprite originSpr = new UILayoutSprite( layer, "btl_prt_kakutokubase", originBarX, originBarY, originBarW, originBarH, false );
			originSpr.uiPivot = UIWidget.Pivot.Left;
			GameObject originBar = ui.CreateSprite( originSpr, null, UISprite.Type.Simple );
			// The root borrows the parent that CreateSprite gave the bar, joining the same UI
			// hierarchy, and only then takes the bar as its child.
			battleAnnounceRoot.transform.parent = originBar.transform.parent;
			battleAnnounceRoot.transform.localPosition = Vector3.zero;
			battleAnnounceRoot.transform.localScale = Vector3.one;
			UIManager.RelateParentChild( battleAnnounceRoot, originBar, false );

			// 御霊獲得数.
			int gotMitamaSprX = 9;
			int gotMitamaSprY = 2;
			int gotMitamaSprW = 28;
			int gotMitamaSprH = 28;
			{
				UILayoutSprite drawSpr = new UILayoutSprite( layer, "com_mrk_card", gotMitamaSprX, gotMitamaSprY, gotMitamaSprW, gotMitamaSprH, false );
				drawSpr.uiPivot = UIWidget.Pivot.TopLeft;
				drawSpr.uiAtlas = ui.UICommonAtlas;
				GameObject drawObj = UIManager.Instance.CreateSprite( drawSpr, null, UISprite.Type.Simple );
				UIManager.RelateParentChild( battleAnnounceRoot, drawObj, false );

				// 効果演出用の同上し
				UILayoutSprite additiveSpr = new UILayoutSprite( layer, "com_mrk_card", gotMitamaSprX, gotMitamaSprY, gotMitamaSprW, gotMitamaSprH, false );
				additiveSpr.uiPivot = UIWidget.Pivot.TopLeft;
				UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas ( UIManager.Instance.UICommonAtlas );
				additiveSpr.uiAtlas = additiveAtlas;
				GameObject additveObj = UIManager.Instance.CreateSprite( additiveSpr, null, UISprite.Type.Simple );
				UIManager.RelateParentChild( battleAnnounceRoot, additveObj, false );
				sprMitAdd = additveObj.GetComponent< UISprite >();
				sprMitAdd.alpha = 0.0f;

				int gotMitamaCounterFont = 28;
				UILayoutCounterLabel gotMitamaLabel = new UILayoutCounterLabel( layer, 0, gotMitamaCounterFont, false, false, 37, 16, UILabelEffect.OUTLINE, Color.black ); // 桁位置がてきとー.
				gotMitamaLabel.uiPivot = UIWidget.Pivot.Left;
				GameObject gotMitamaLabelObj = ui.CreateCounterLabel( gotMitamaLabel, null );
				mitamaGetNum = gotMitamaLabelObj.GetComponent< UICountNumber >();
				UIManager.RelateParentChild( battleAnnounceRoot, gotMitamaLabelObj, false );
				// The counter starts at 0; AddDrop and the suspend restore move it afterwards.
				mitamaGetNum.SetNumber( 0, false );
				gotMitamaLabelObj.GetComponent< UILabel >().color = Color.white;
			} // 御霊獲得数

			// 絆獲得数.
			int gotHakuSpr = 68;
			int gotHakuSprY = 2;
			int gotHakuSprSize = 28;
			{
				UILayoutSprite drawSpr = new UILayoutSprite( layer, "cmn_mrk_haku", gotHakuSpr, gotHakuSprY, gotHakuSprSize, gotHakuSprSize, false );
				drawSpr.uiPivot = UIWidget.Pivot.TopLeft;
				drawSpr.uiAtlas = ui.UICommonAtlas;
				GameObject drawObj = UIManager.Instance.CreateSprite( drawSpr, null, UISprite.Type.Simple );
				UIManager.RelateParentChild( battleAnnounceRoot, drawObj, false );

				// 効果演出用の同上し
				UILayoutSprite additiveSpr = new UILayoutSprite( layer, "cmn_mrk_haku", gotHakuSpr, gotHakuSprY, gotHakuSprSize, gotHakuSprSize, false );
				additiveSpr.uiPivot = UIWidget.Pivot.TopLeft;
				UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas ( UIManager.Instance.UICommonAtlas );
				additiveSpr.uiAtlas = additiveAtlas;
				GameObject additveObj = UIManager.Instance.CreateSprite( additiveSpr, null, UISprite.Type.Simple );
				UIManager.RelateParentChild( battleAnnounceRoot, additveObj, false );
				sprHakAdd = additveObj.GetComponent< UISprite >();
				sprHakAdd.alpha = 0.0f;

				int gotHakuSprFont = 28;
				UILayoutCounterLabel gotMitamaLabel = new UILayoutCounterLabel( layer, 0, gotHakuSprFont, false, false, 96, 16, UILabelEffect.OUTLINE, Color.black ); // 桁位置がてきとー.
				gotMitamaLabel.uiPivot = UIWidget.Pivot.Left;
				GameObject gotMitamaLabelObj = ui.CreateCounterLabel( gotMitamaLabel, null );
				UIManager.RelateParentChild( battleAnnounceRoot, gotMitamaLabelObj, false );
				hakuGetNum = gotMitamaLabelObj.GetComponent< UICountNumber >();
				hakuGetNum.SetNumber( 0, false );
				gotMitamaLabelObj.GetComponent< UILabel >().color = Color.white;
			} // 絆獲得数
		} // 獲得情報系

		// 連続正解数.
		int combooBaseSprY = 103;
		int combooNumFont = 24;
		continuousCorrectRoot = new GameObject("ContCorrectRoot");
		UIManager.RelateParentChild(battleAnnounceRoot, continuousCorrectRoot, false);
		continuousCorrectRoot.transform.localPosition = Vector3.zero;
		continuousCorrectRoot.transform.localScale = Vector3.one;
		{
			int baseX = 6;
			int baseY = combooBaseSprY;
			int baseW = 66;
			int baseH = 52;
			UILayoutSprite combo = new UILayoutSprite( layer, "btl_prt_chain_base", baseX, baseY, baseW, baseH, false );
			combo.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject comboBarObj = ui.CreateSprite( combo, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( continuousCorrectRoot, comboBarObj, false );

			// 連続正解数.
			UILayoutLabel numLabel = new UILayoutLabel( layer, "0", combooNumFont, 48, 113+combooNumFont/2, UILabelEffect.OUTLINE, Color.black );
			numLabel.uiPivot = UIWidget.Pivot.Right;
			GameObject numObj = ui.CreateLabel( numLabel, null );
			continuousCorrectNum = numObj.GetComponent< UILabel >();
			continuousCorrectNum.color = UIManager.GetColorFromRGB( 239, 182, 58 );
			UIManager.RelateParentChild(continuousCorrectRoot, numObj, false);

			// 連続正解数プラスの記号..
			int plusFont = 10;
			// The small "+" sits above the digits at 107 + 10/2 = 112 and starts inactive until a
			// count over 99 arrives.
			UILayoutLabel numPlus = new UILayoutLabel( layer, "+", plusFont, 44, 107+plusFont/2, UILabelEffect.OUTLINE, Color.black );
			GameObject numPlusObj = ui.CreateLabel( numPlus, null );
			continuousCorrectPlus = numPlusObj.GetComponent< UILabel >();
			continuousCorrectPlus.color = UIManager.GetColorFromRGB( 239, 182, 58 );
			numPlusObj.SetActive( false );
			UIManager.RelateParentChild(continuousCorrectRoot, numPlusObj, false);

			// 連続正解数のフラッシュ.
			UILayoutSprite additveComboBase = new UILayoutSprite( layer, "btl_prt_chain_base", baseX, baseY, baseW, baseH, false );
			// This flash copy uses the additive version of the scene atlas, while the drop icons
			// above use the common atlas.
			UIAtlas additveAtlas = AtlasManager.Instance.GetAdditiveAtlas( UIManager.Instance.UISceneAtlas );
			additveComboBase.uiAtlas = additveAtlas;
			additveComboBase.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject comboBarObjAdd = UIManager.Instance.CreateSprite( additveComboBase, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( continuousCorrectRoot, comboBarObjAdd, false );
			additiveSprite = comboBarObjAdd.GetComponent< UISprite >();
			additiveSprite.alpha = 0.0f;
		}

		// 絆→連続正解数非表示時はまだ1文字しか入らない.
		continuousCorrectRoot.SetActive(false);

		// 獲得情報の下に潜り込ませるロゴ
		int logoSpriteX = 5;
		int logoSpriteY = 39;
		int logoSpriteW = 68;
		int logoSpriteH = 64;
		{
			UILayoutSprite combo = new UILayoutSprite( layer, "btl_mrk_circle", logoSpriteX, logoSpriteY, logoSpriteW, logoSpriteH, false );
			combo.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject comboBarObj = ui.CreateSprite( combo, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( battleAnnounceRoot, comboBarObj, false );
		}
	}

	// 戦闘回数表示部盛り込み
	protected void CreateNumDeco (UILayer layer) {
		UIManager ui = UIManager.Instance;

		// 回数のバーについてるデコ左側
		int moveLeftX = 103;
		int moveLeftY = 119;
		int moveLeftW = 168;
		int moveLeftH = 68;
		UILayoutSprite numLeft = new UILayoutSprite (layer, "btl_prt_route_deco", moveLeftX + moveLeftW/2, moveLeftY + moveLeftH/2, moveLeftW, moveLeftH, false);
		GameObject numLeftObj = ui.CreateSprite( numLeft, null, UISprite.Type.Simple );
		UIManager.RelateParentChild (btlNumAnnounceRoot, numLeftObj, false);
		btlNumDeco [0] = new AnimationObject ();
		btlNumDeco [0].Init (numLeftObj);

		// 右側
		int moveRightX = 270;
		int moveRightY = 170;
		int moveRightW = 168;
		int moveRightH = 68;
		UILayoutSprite numRight = new UILayoutSprite (layer, "btl_prt_route_deco", moveRightX + moveRightW/2, moveRightY + moveRightH/2, moveRightW, moveRightH, false);
		GameObject numRightObj = ui.CreateSprite (numRight, null, UISprite.Type.Simple);
		// The right piece reuses the left texture turned 180 degrees around Z.
		numRightObj.transform.localRotation = Quaternion.Euler(0,0,180);// 裏返し.
		UIManager.RelateParentChild (btlNumAnnounceRoot, numRightObj, false);
		btlNumDeco [1] = new AnimationObject ();
		btlNumDeco [1].Init (numRightObj);
	}

	// 戦闘回数表示部盛り込み
	void CreateBattleNumber (UILayer layer, int btlNum) {
		UIManager ui = UIManager.Instance;

		btlNumAnnounceRoot = new GameObject("BtlNumAnnounce");
		UIManager.RelateParentChild (battleAnnounceRoot, btlNumAnnounceRoot, false);
		btlNumAnnounceRoot.transform.localPosition = Vector3.zero;
		btlNumAnnounceRoot.transform.localScale = Vector3.one;

		// デコレーション盛り込み
		CreateNumDeco (layer);

		// その〇/5の文字.
		int soneX = 182;
		int soneY = 139;
		int soneW = 116;
		int soneH = 76;
		UILayoutSprite sono = new UILayoutSprite (layer, "btl_prt_route_sono", soneX + soneW/2, soneY + soneH/2, soneW, soneH, false);
		GameObject sonoObj = ui.CreateSprite (sono, null, UISprite.Type.Simple);
		UIManager.RelateParentChild (btlNumAnnounceRoot, sonoObj, false);
	
		// その番号（疲れるから一枚絵）
		int btlNoX = 291;
		int btlNoY = 139;
		int btlNoW = 76;
		int btlNoH = 76;
		UILayoutSprite btlNumNo = new UILayoutSprite (layer, "btl_prt_route_num_01", btlNoX + btlNoW/2, btlNoY + btlNoH/2, btlNoW, btlNoH, false);
		GameObject btlNumNoObj = ui.CreateSprite (btlNumNo, null, UISprite.Type.Simple);
		UIManager.RelateParentChild (btlNumAnnounceRoot, btlNumNoObj, false);
		btlNoSprite = btlNumNoObj.GetComponent< UISprite > ();

		// 経路路盛り込み
		btlRoute = new UISprite[btlNum];
		baseRoute = new UISprite[btlNum];
		btlRouteAdditive = new UISprite [btlNum];

		int btlSkinW = 36;
		int btlSkinH = 36;
		int btlSkinX = 30;
		int btlSkinY = 259;
		// Icons are spaced 30 apart but drawn 36 wide. For btlNum = 5: addY = -15 and the start is
		// W/2 - 60 - 15 = W/2 - 75. For btlNum = 4: addY = 0 and the start is W/2 - 60.
		int addY = btlNum % 2 == 1 ? -(btlSkinX/2) : 0;
		int initialBtlSkinX = (UIManager.Instance.ImageWidth / 2) - ((btlNum / 2) * btlSkinX) + addY;

		const string initialTexName = "btl_prt_route_00";
		// Base sprites are created before route sprites in each step, so the route layer stacks
		// over the base for the same battle.
		for ( int i = 0; i < btlNum; ++i ) {
			int x = initialBtlSkinX + i * btlSkinX + btlSkinW/2;
			int y = btlSkinY+btlSkinH/2;
			// ベース
			UILayoutSprite baseSpr = new UILayoutSprite(layer, initialTexName, x, y, btlSkinW, btlSkinH, false); 
			GameObject baseObj = ui.CreateSprite (baseSpr, null, UISprite.Type.Simple);
			UIManager.RelateParentChild (btlNumAnnounceRoot, baseObj, false);
			baseRoute [i] = baseObj.GetComponent< UISprite > ();
			// 経路
			UILayoutSprite routeSpr = new UILayoutSprite(layer, initialTexName, x, y, btlSkinW, btlSkinH, false); 
			GameObject routeObj = ui.CreateSprite (routeSpr, null, UISprite.Type.Simple);
			UIManager.RelateParentChild (btlNumAnnounceRoot, routeObj, false);
			btlRoute [i] = routeObj.GetComponent< UISprite > ();
		}

		// 進行状態の点滅部分作成;
		UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas (ui.UISceneAtlas);
		for (int i = 0; i < btlNum; ++i) {
			int x = initialBtlSkinX + i * btlSkinX + btlSkinW/2;
			int y = btlSkinY+btlSkinH/2;
			UILayoutSprite routeSpr = new UILayoutSprite(layer, initialTexName, x, y, btlSkinW, btlSkinH, false); 
			routeSpr.uiAtlas = additiveAtlas;
			GameObject routeObj = ui.CreateSprite (routeSpr, null, UISprite.Type.Simple);
			UIManager.RelateParentChild (btlNumAnnounceRoot, routeObj, false);
			btlRouteAdditive [i] = routeObj.GetComponent< UISprite > ();
			btlRouteAdditive [i].alpha = 0.0f;
			btlRouteAdditive [i].gameObject.SetActive( false );
		}

		btlNumAnnounceRoot.SetActive (false);
	}

	// Destroy.
	public void OnFinalize () {
		// Destroying the root also removes the tips, progress and counter objects parented beneath
		// it; the component itself is left in place.
		GameObject.Destroy(battleAnnounceRoot);
	}

	// 戦闘番号の演出スタート.
	public void StartBattleNumAnnounce( int btlNo ) {
		btlNumber = btlNo;
		btlNumAnnounceRoot.SetActive (true);
		btlNoSprite.spriteName = string.Format ("btl_prt_route_num_{0:00}", btlNo + 1);

		for (int i = 0; i < btlRoute.Length; ++i) {
			btlRoute [i].color = Color.white;
			btlRoute [i].gameObject.SetActive (true);
			if (i < btlNo) {
				btlRoute [i].spriteName = "btl_prt_route_01";
			} else if (i == btlNo) {
				btlRoute [i].spriteName = "btl_prt_route_02";
			} else {
				btlRoute [i].gameObject.SetActive (false);
			}
		}

		// Set before the animation starts so Update begins blinking on the next frame;
		// FinishDecoAnime clears it when the slide ends.
		isBlinkPlayingAnime = true;
		StartDecoAnime ();

		SoundManager.Instance.PlaySE (E_SE.SE_CMN_BTLCHANGE, 0.5f);
	}

	// おしゃれアニメーション開始.
	protected void StartDecoAnime() {
		int decoSizeW = 168;
		int decoSizeH = 68;

		// 左から右に開く動き.
		float leftOpenSec = 2.5f;
		{
			int drawToX = 73;
			int drawToY = 119;
			UnityEngine.Vector2 drawVec = new Vector2( drawToX + decoSizeW/2, drawToY + decoSizeH/2 );
			UIAnimeRequestParamVector2D dr = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, leftOpenSec, drawVec );
			UIAnimeManager.Instance.RequestAnime( this.btlNumDeco[0].AnimeObject, dr);
		}

		// 右から左に開く動き.
		{
			int drawToX = 300;
			int drawToY = 170;
			UnityEngine.Vector2 drawVec = new Vector2( drawToX + decoSizeW/2, drawToY + decoSizeH/2 );
			UIAnimeRequestParamVector2D dr = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, leftOpenSec, drawVec, this, "FinishDecoAnime" );
			UIAnimeManager.Instance.RequestAnime( this.btlNumDeco[1].AnimeObject, dr);
		}
	}

	void Update() {
		// The btlRoute.Length check keeps btlNumber inside the overlay array.
		// Mathf.PingPong(Time.time, 1) makes the alpha rise from 0 to 1 and fall back over each 2
		// seconds.
		if (isBlinkPlayingAnime == true && btlNumber >= 0 && btlNumber < btlRoute.Length) {
			btlRouteAdditive [btlNumber].gameObject.SetActive (true);
			float alpha = Mathf.PingPong (Time.time, 1);
			btlRouteAdditive [btlNumber].alpha = alpha;
		}
	}

	// デコアニメ終了.
	protected virtual void FinishDecoAnime() {
		btlNumAnnounceRoot.SetActive (false);

		isBlinkPlayingAnime = false;
		for (int i = 0; i < btlRouteAdditive.Length; ++i) {
			btlRouteAdditive[i].gameObject.SetActive(false);
		}
		ResetDecoSprite ();
	}

	// おしゃれスプライトを初期化する.
	protected void ResetDecoSprite() {
		for ( int i = 0; i < this.btlNumDeco.Length; ++i ) {
			this.btlNumDeco[i].ResetTransform();
		}
	}

	// 連続正解数のフラッシュ開始.
	public void AdditiveContinuousCorrectSpriteStart() {
		StartCoroutine( AdditiveContinuousCorrectSpriteImpl() );
	}

	// 連続正解数フラッシュ.
	IEnumerator AdditiveContinuousCorrectSpriteImpl() {
		additiveSprite.alpha = 0.0f;
		{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.2f, additiveSpriteAlpha );
			UIAnimeManager.Instance.RequestAnime(additiveSprite.gameObject, param);
		}
		yield return new WaitForSeconds( 0.2f+0.01f );
		{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.2f, 0.0f );
			UIAnimeManager.Instance.RequestAnime(additiveSprite.gameObject, param);
		}
	}

	// 絆獲得時のフラッシュ開始.
	public void AdditiveHakuSpriteStart() {
		StartCoroutine( AdditiveHakuSpriteImpl() );
	}

	// 絆獲得時のフラッシュ演出
	IEnumerator AdditiveHakuSpriteImpl() {
		additiveSprite.alpha = 0.0f;
		{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.2f, additiveSpriteAlpha );
			UIAnimeManager.Instance.RequestAnime(sprHakAdd.gameObject, param);
		}
		Vector3 toScl = new Vector3( addiviveSpriteScale, addiviveSpriteScale, addiviveSpriteScale );
		{ 
			UIAnimeRequestParamVector paramScale = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.2f, toScl );
			UIAnimeManager.Instance.RequestAnime(sprHakAdd.gameObject, paramScale);
		}
		yield return new WaitForSeconds( 0.2f+0.01f );
		{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.2f, 0.0f );
			UIAnimeManager.Instance.RequestAnime(sprHakAdd.gameObject, param);
		}
		Vector3 imevelocs= new Vector3( 1/addiviveSpriteScale, 1/addiviveSpriteScale, 1/addiviveSpriteScale );
		{ 
			UIAnimeRequestParamVector paramScale = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.2f, imevelocs );
			UIAnimeManager.Instance.RequestAnime(sprHakAdd.gameObject, paramScale);
		}
	}

	// 御霊獲得時のフラッシュ開始.
	void AdditiveMitamaSpriteStart() {
		StartCoroutine( AdditiveMitamaSpriteImpl() );
	}

	// 御霊獲得時のフラッシュ演出
	IEnumerator AdditiveMitamaSpriteImpl() {
		additiveSprite.alpha = 0.0f;
		{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.2f, additiveSpriteAlpha );
			UIAnimeManager.Instance.RequestAnime(sprMitAdd.gameObject, param);
		}
		Vector3 toScl = new Vector3( addiviveSpriteScale, addiviveSpriteScale, addiviveSpriteScale );
		{ 
			UIAnimeRequestParamVector paramScale = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.2f, toScl );
			UIAnimeManager.Instance.RequestAnime(sprMitAdd.gameObject, paramScale);
		}
		yield return new WaitForSeconds( 0.2f+0.01f );
		{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.2f, 0.0f );
			UIAnimeManager.Instance.RequestAnime(sprMitAdd.gameObject, param);
		}
		Vector3 imevelocs= new Vector3( 1/addiviveSpriteScale, 1/addiviveSpriteScale, 1/addiviveSpriteScale );
		{ 
			UIAnimeRequestParamVector paramScale = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.2f, imevelocs );
			UIAnimeManager.Instance.RequestAnime(sprMitAdd.gameObject, paramScale);
		}
	}
}

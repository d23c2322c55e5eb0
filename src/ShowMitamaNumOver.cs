/*
 * Handles held mitama exceeding the holding limit. If the limit can still be raised, Create builds
 * a centred window over a dark mask with a message and two buttons: one opens the limit-increase
 * dialog and one goes to the mitama scene. At the cap, Create shows a confirm dialog that goes to
 * the mitama scene instead. After an increase, BackFromLimitUp either closes the window and calls
 * the callback or sets isRepaint. OnUpdate then rebuilds through Create once the increase dialog
 * is gone.
 */
using UnityEngine;

// メニューベース
public class ShowMitamaNumOver : MenuBase
{
	//コールバック
	public delegate void FinishMitamaNumOverCallbackFunc();
	/// <summary>
	/// Called when a limit increase brings the limit up to the held count.
	/// </summary>
	FinishMitamaNumOverCallbackFunc callbackFunc = null;
	/// <summary>
	/// These values match the button index that Create writes into each button's name.
	/// </summary>
	enum E_CMD{
		LIMIT_UP,
		GO_MITAMA,
	}

	/// <summary>
	/// True when the limit has reached the cap and cannot be raised. In that case Create shows the
	/// confirm dialog instead of the window.
	/// </summary>
	bool isMax = false;
	/// <summary>
	/// Set when the held count still exceeds the limit after an increase; OnUpdate then rebuilds
	/// the window.
	/// </summary>
	bool isRepaint = false;

	GameObject maskObj = null;
	/// <summary>
	/// Picks the message texts and the window's height and vertical positions.
	/// </summary>
	public enum E_TYPE
	{
		NINMU,
		GACHA,
	}

	E_TYPE type;

	public void SetFinishMitamaNumOverCallbackFunc(FinishMitamaNumOverCallbackFunc func)
	{
		this.callbackFunc = func;
	}

	//(オーバーライド専用)アンカー位置、及び拡大スケーリング基点を変更する
	protected override void DecidePutInfo(string title, UILayer lyr)
	{
		UIManager instance = UIManager.Instance;
		UILayoutBase rootConfig = new UILayoutBase(
			lyr,
			UIType.UI_SPRITE,
			UILayoutBase.ScaleType.SCALE_ROOT,
			instance.ImageWidth/2,
			instance.ImageHeight/2,
			4,
			4
		);
		rootConfig.uiPivot = UIWidget.Pivot.Center;
		this.menuRoot = instance.CreateUIWidget(rootConfig);
		this.menuRoot.name = "MitamaNumOver";
		UILayoutBase animeConfig = new UILayoutBase(
			lyr,
			UIType.UI_SPRITE,
			UILayoutBase.ScaleType.SCALE_ROOT,
			2,
			2,
			4,
			4
		);
		animeConfig.uiPivot = UIWidget.Pivot.Center;
		this.animeRoot = instance.CreateUIWidget(animeConfig, this.menuRoot);
		this.animeRoot.name = "MenuAnimeRoot";
		this.SetDefaultTransform();
	}

	//呼び出しに必要なデータを引数
	public void Create(bool _isMax,E_TYPE _type=E_TYPE.NINMU)
	{
		this.isMax = _isMax;
		this.type = _type;
		if (!this.isMax)
		{
			// Returns at once if the window already exists, so repeated calls do not stack copies.
			if (this.menuRoot != null) { return; }
			this.DecidePutInfo(string.Empty, UILayer.LAYER_FRONT);
			int x = 0;
			int y = 0;
			int width = UIManager.Instance.ImageWidth;
			int height = UIManager.Instance.ImageHeight;
			UILayoutActiveSprite bgConfig = new UILayoutActiveSprite(
				UILayer.LAYER_FRONT,
				"fadeMask",
				x,
				y,
				width,
				height
			);
			bgConfig.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			bgConfig.uiPivot = UIWidget.Pivot.TopLeft;
			this.maskObj = UIManager.Instance.CreateActiveSprite(
				bgConfig,null,UISprite.Type.Simple);
			UISprite bgSprite = this.maskObj.GetComponent<UISprite>();
			bgSprite.color = Color.black;
			// A full-screen black mask at the UI's disabled alpha sits behind the window.
			bgSprite.alpha = UIManager.Instance.DisableMaskAlpha;

			//メインウインドウ
			//中央大枠
			int mainX = 270;
			int mainY = 480;
			int mainWidth = 508;
			// NINMU uses a 500-high window and other types 448. The message and button Y values
			// shift to match.
			int mainHeight = ((int)this.type==(int)E_TYPE.NINMU) ? 500:448;
			UILayoutActiveSprite mainConfig = new UILayoutActiveSprite(
				UILayer.LAYER_FRONT,
				"com_win_hanyou",
				mainX,
				mainY,
				mainWidth,
				mainHeight
			);
			mainConfig.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			GameObject main = UIManager.Instance.CreateActiveSprite(
				mainConfig,
				null,
				UISprite.Type.Sliced
			);
			UIManager.RelateParentChild(
				this.animeRoot,
				main,
				true
			);

			//'所持限界をあげて成果を上げよう！
			int labelX = 66; //notation
			int labelY = ((int)this.type == (int)E_TYPE.NINMU) ? 275:301;
			//anchor = Top ⇒ label Top or Topleft
			string msg = ((int)this.type == (int)E_TYPE.NINMU) ?
			SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ERR_JYOUGEN_OVER) :
			SysMsgManager.GetMsg(E_SYS_MSG.GTY_ERR_JYOUGEN_OVER);
			UILayoutLabel messageConfig = new UILayoutLabel(
				UILayer.LAYER_FRONT,
				msg,
				24,
				labelX,
				labelY
			);
			messageConfig.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject message = UIManager.Instance.CreateLabel(
				messageConfig
			);
			UIManager.RelateParentChild(
				this.animeRoot,
				message
			);

			//'数を減らして成果を上げよう！
			string[] upMitama = new string[] {
			    SysMsgManager.GetMsg(E_SYS_MSG.BTN_SHOJIJOUGEN_UP),
			 SysMsgManager.GetMsg(E_SYS_MSG.BTN_GO_MITAMA_CMD)};

			//選択肢登録
			for (int i = 0; i < upMitama.Length; i++)
			{
				GameObject selectObj = null;
				//ボタン

				int selectX = 270;
				int selectY = ((int)this.type == (int)E_TYPE.NINMU) ? 600: 574;
				int selectWidth = 300;
				int selectHeight = 64;
				int selectMargin = 70;
				UILayoutButton selectConfig = new UILayoutButton(
					UILayer.LAYER_FRONT,
					"com_btn_ys_00",
					this.gameObject,
					"ClickedSelectMenuBtn",
					selectX,
					selectY + (selectMargin * i),
					selectWidth,
					selectHeight,
					E_SE.CMN_CHOICE);
				selectConfig.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
				selectObj = UIManager.Instance.CreateButton(
					selectConfig,
					null,
					UISprite.Type.Sliced
				);
				// The button's name is its index, which ClickedSelectMenuBtn parses back into an
				// E_CMD. Each later button sits 70 below the previous one.
				selectObj.name = i.ToString();
				UIManager.RelateParentChild(
					this.animeRoot,
					selectObj);

				//選択肢
				UILayoutLabel indexConfig = new UILayoutLabel(
					UILayer.LAYER_FRONT,
					upMitama[i],
					24,
					selectX,
					selectY + (selectMargin * i),
					UILabelEffect.OUTLINE,
					Color.black);
				GameObject selectText = UIManager.Instance.CreateLabel(indexConfig);
				UILabel label =
					selectText.GetComponent<UILabel>();
				label.color = UIManager.Instance.defaultWhite;

				UIManager.RelateParentChild(
					selectObj,
					selectText);
			}
			this.OnOpen(MenuBase.ANIME.SPREAD);

		}
		//汎用でダイアログ停止
		else
		{
			// At the cap, only a confirm dialog is shown, with a message picked by type.
			string msg  = ((int)this.type == (int)E_TYPE.NINMU) ?
			SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ERR_GAMEJYOUGEN_OVER) :
			SysMsgManager.GetMsg(E_SYS_MSG.GTY_ERR_JYOUGEN_OVER_2);
			UIManager.Instance.CreateConfirmDialog(
				msg,
				new ConfirmDialog.ConfirmDialogCallbackFunc(
					this.ClickedMitamaNumOverDlgBtn));
		}
	}

	/// <summary>
	/// Any button on the confirm dialog leads to the mitama scene.
	/// </summary>
	void ClickedMitamaNumOverDlgBtn(ConfirmDialog.E_BTN btn)
	{
		//御魂画面への遷移
		SceneManager.Instance.RequestChangeScene(
			SceneType.ST_MITAMA
		);
	}

	void ClickedSelectMenuBtn(GameObject obj)
	{
		int cmd = int.Parse(obj.name);
		if(cmd==(int)E_CMD.LIMIT_UP)
		{
			// animeRoot is hidden while the increase dialog is open; BackFromLimitUp shows it
			// again.
			this.animeRoot.SetActive(false);
			UIManager.Instance.CreateIncreasePossessMitama(
				new IncreasePossessMitamaNumDialog.PushDecideBtnCallbackFunc(
					this.BackFromLimitUp
				)
			);
		}
		else if(cmd == (int)E_CMD.GO_MITAMA)
		{
			SceneManager.Instance.RequestChangeScene(
				SceneType.ST_MITAMA
				//本当なら戻りが他行ける場合もありだけど…
			);
		}
	}

	void BackFromLimitUp()
	{
		//アニメーションルートを再表示
		this.animeRoot.SetActive(true);
		//限界数が現所持数を超えていたら再描画
		if (DataManager.GetVPlayer().MitamaLimit < DataManager.GetVMitama().NUM)
		{
			isRepaint = true;
		}
		//＋ボタンで超えた場合は再選択させない
		else {
			if (this.callbackFunc != null)
			{
				//animeTypeを元にアニメ始動
				OnClose(this.animeType, "CloseCallback");
				UnityEngine.Object.Destroy(this.menuRoot);
				UnityEngine.Object.Destroy(this.maskObj);
				this.callbackFunc();
			}
		}
	}
		//外部からのコード
	#region DeactiveCode
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();
		UnityEngine.Object.Destroy(animeRoot);
		UnityEngine.Object.Destroy(menuRoot);
		UnityEngine.Object.Destroy(this.maskObj);
	}
	#endregion DeactiveCode

	//===================================================
	//動確用メソッド
	//===================================================
	public MenuBase.RETCODE OnUpdate()
	{
		// Always returns START. The CLOSE state tears down the window objects.
		RETCODE ret = RETCODE.START;
		switch (menuState)
		{
			case STATE.CLOSE:
				this.DeactiveMenu();
				break;

			default:
				break;
		}
		//メニューを閉じた場合は何もしない
		if (this.isRepaint&&(!UIManager.Instance.IsActiveIncreasePossessMitamaMenu()))
		{
			this.isRepaint = false;
			// The cap check compares the limit with the adjust parameter
			// MITAMA_SYOJIJYOUGEN_GENKAI, and the rebuild always uses NINMU. If isMax is false and
			// menuRoot still exists, Create returns at once and the re-shown window stays as it
			// is.
			this.isMax
			= DataManager.GetVPlayer().MitamaLimit >= 
			DataManager.Instance.adjust_param.GetValue(
			E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
			this.Create(isMax,E_TYPE.NINMU);
		}
		return ret;
	}

	void CloseCallback()
	{
		// Named in the OnClose call in BackFromLimitUp, and runs when the close animation ends.
		UnityEngine.Object.Destroy(this.animeRoot);
	}
}

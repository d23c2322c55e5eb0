/*
 * Shows the player status screen. It asks the server for player details, then builds a layout with
 * the player ID, a radar chart of correct-answer ratios per category drawn as a coloured mesh, a
 * random tenko message, and a button that fetches charge status. OnCreate starts the
 * CreateWithConnection coroutine, which waits on eStateCreation until one of the detail callbacks
 * changes it; on success OnCreateAfterConnection builds the hidden UI and sets menuState to START.
 * OnUpdate, polled by the caller, then replaces the message, sets up SceneTenkoManager and
 * requests the open animation, or reports CLOSE on failure. PushBack only acts once OpenAnimeEnd
 * has set NORMAL.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class OtherMenuPlayerStatus : OtherMenuUIBase
{
	private GameObject objBase;
	private GameObject objHex;
	private GameObject objBack;

	/// <summary>
	/// Set only after a successful charge-status request, and cleared by PushBack; read through
	/// bUserInfo.
	/// </summary>
	private bool bModePlayerInfo = false;

	private GameObject objTenkoSpr;
	private GameObject objTenkoLabel;
	private SceneTenkoManager tenkoMgr = null;

	/// <summary>
	/// Creation progress shared by the coroutine, the two detail callbacks and OnUpdate: BEFORE
	/// while waiting, NOW once details arrived, FAIL on error, CREATED after the layout is built.
	/// </summary>
	private E_STATE_CREATION eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;
	private enum E_STATE_CREATION
	{
		E_STATE_BEFORE,
		E_STATE_NOW,
		E_STATE_FAIL,
		E_STATE_CREATED
	}

	private Color colorCode = new Color((float)(0xe6 / 255.0f), (float)(0xe0 / 255.0f), (float)(0xbc / 255.0f), 1);
	private Color colorCodeOutline = new Color((float)(0x40 / 255.0f), (float)(0x3b / 255.0f), (float)(0x26 / 255.0f), 1);
	/// <summary>
	/// Semi-transparent tint (alpha 0.75) for the radar polygon material.
	/// </summary>
	private Color colorCodeGraph = new Color(1.0f, (float)(0xB3 / 255.0f), (float)(0x2C / 255.0f), 0.75f);
	/// <summary>
	/// Text colour of the accuracy-rate heading.
	/// </summary>
	private Color colorCodeaAns = new Color((float)(0x93 / 255.0f), (float)(0x31 / 255.0f), 0, 1);
	private string strTitle = string.Empty;
	private UILayer slyr = UILayer.INVALID_LAYER;
	/// <summary>
	/// Correct-answer ratio per quiz category, indexed by the QuizCategory value; 0 when a category
	/// has no answered quizzes, otherwise correct divided by total.
	/// </summary>
	private float[] m_fTrueAnsPer = new float[7];

	IEnumerator CreateWithConnection()
	{
		eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;

		NetUtil.PlayerDetail(CB_PLAYER_INFO_DETAIL_SUCCESS, CB_PLAYER_INFO_DETAIL_ERROR);

		// Polls once per frame, and only the detail callbacks move the state out of BEFORE, so
		// without a callback the coroutine keeps waiting.
		while (eStateCreation == E_STATE_CREATION.E_STATE_BEFORE)
		{
			Debug.Log("Now Waiting. @ OtherMenuPlayerStatus");
			yield return null; // 応答処理まち.
		}

		// On failure the error callback has already restored the loading display and input and
		// shown the dialog; OnUpdate turns FAIL into CLOSE.
		if (eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
		{
			Debug.Log("State Fail. @ OtherMenuPlayerStatus");
			yield break; // 応答できていない.
		}

		if (eStateCreation == E_STATE_CREATION.E_STATE_NOW)
		{
			Debug.Log("StartCreation.");

			OnCreateAfterConnection();

			// CREATED is what OnUpdate waits for in START before opening the menu.
			eStateCreation = E_STATE_CREATION.E_STATE_CREATED;
		}
		else
		{
			Debug.Log("Invalid State. @ OtherMenuPlayerStatus");
		}

		yield return null;
	}

	public bool CB_PLAYER_INFO_DETAIL_SUCCESS(Proto _proto, object _param)
	{
		// NetUtil's handler runs before the state change, so by the time the coroutine resumes on
		// NOW that handling has already been done.
		NetUtil.CB_PLAYER_DETAIL_SUCCESS(_proto, _param);

		eStateCreation = E_STATE_CREATION.E_STATE_NOW;

		return true;
	}

	public bool CB_PLAYER_INFO_DETAIL_ERROR(Proto _proto, object _param)
	{
		eStateCreation = E_STATE_CREATION.E_STATE_FAIL;

		// Undoes the loading display and input block set by OnCreate, since no open animation will
		// follow to do it.
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		// The error parameter must be a JSONPack, or the cast throws before the dialog is shown.
		JSONPack jsonPack = (JSONPack)_param;
		// No dialog callback here: closing is left to OnUpdate, which sees FAIL.
		NetErrorDialog.NotifyDialog(jsonPack, null);

		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_REARMOST)
	{
		// Reset before the coroutine starts, so a CREATED or FAIL left from an earlier call is not
		// read by OnUpdate.
		eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;

		slyr = lyr;
		strTitle = title;

		// Loading display on and input off until OpenAnimeEnd or an error callback turns them
		// back.
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);

		Debug.Log("Start Coroutine @ OtherMenuPlayerStatus::OnCreate.");
		StartCoroutine(CreateWithConnection());
	}

	protected void OnCreateAfterConnection()
	{
		//レイヤ配置位置分け.
		UILayer eLyr = slyr;
		string strName = strTitle;
		DecidePutInfo(strName, eLyr);

		//ソートスタート.
		UIManager uiMgr = UIManager.Instance;


		// 正解率算出. The chart's seven categories are the ones before QC_EVENT.
		for (int i = 0; i < (int)QuizCategory.QC_EVENT; i++)
		{
			// A total of zero leaves the ratio at 0 and skips the division; for example, 30
			// correct of 40 gives 0.75.
			m_fTrueAnsPer[i] = 0.0f;

			uint nTotalCnt = DataManager.GetVPlayer().QuizTotalCount((QuizCategory)i);
			uint nCorrectCnt = 0;
			if (nTotalCnt > 0)
			{
				nCorrectCnt = DataManager.GetVPlayer().QuizCorrectCount((QuizCategory)i);
				m_fTrueAnsPer[i] = (float)nCorrectCnt / (float)nTotalCnt; ;
			}

			Debug.Log(string.Format("Ans Total:{0}, Correct:{1}, Per:{2}", nTotalCnt, nCorrectCnt, m_fTrueAnsPer[i]));
		}

		UILayoutSprite uiLayoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false);
		uiLayoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objSprite = UIManager.Instance.CreateSprite(uiLayoutSprite);

		// The menu root takes the background's parent, then the background becomes its child, so
		// the whole screen hangs under menuRoot.
		menuRoot.transform.parent = objSprite.transform.parent;
		menuRoot.transform.localPosition = new Vector3(0, 0, 0);
		menuRoot.transform.localScale = new Vector3(1, 1, 1);

		UIManager.RelateParentChild(menuRoot, objSprite);

		//タイトル.
		int nTitlePsX = 62;
		int nTitlePsY = 99;
		UILayoutSprite uiLayoutSpritePartsTitle = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", nTitlePsX, nTitlePsY, true);
		uiLayoutSpritePartsTitle.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objSpritePartsTitle = UIManager.Instance.CreateSprite(uiLayoutSpritePartsTitle);
		UIManager.RelateParentChild(menuRoot, objSpritePartsTitle);

		int nTitleLblX = 270;
		int nTitleLblY = 124;
		UILayoutLabel uiLayoutLabelTitle = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_STATUS), 24, nTitleLblX, nTitleLblY, UILabelEffect.OUTLINE, Color.white);
		GameObject objLblTitle = UIManager.Instance.CreateLabel(uiLayoutLabelTitle);
		UIManager.RelateParentChild(menuRoot, objLblTitle);


		//IDグラフ親(_hanyou).
		int nIDBasePsX = 95;
		int nIDBasePsY = 165;
		int nIDBaseW = 347;
		int nIDBaseH = 78;
		// Sliced sprites are placed by their centre, left/top plus half the size: 95 + 347/2 = 268
		// and 165 + 78/2 = 204 with integer division.
		UILayoutSprite uiIDBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", nIDBasePsX + (nIDBaseW / 2), nIDBasePsY + (nIDBaseH / 2), nIDBaseW, nIDBaseH);
		uiIDBase.uiAtlas = uiMgr.UICommonAtlas;
		// objBase is reassigned for each panel below and ends up holding the graph base sprite.
		objBase = UIManager.Instance.CreateSprite(uiIDBase, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objBase);

		//ID表示(ラベル).
		int nIDLblPsX = 166;
		int nIDLblPsY = 188;
		int nIDLblW = 40;
		int nIDLblH = 20;
		UILayoutLabel uiLayoutLabelID0 = new UILayoutLabel(UILayer.LAYER_MIDDLE, string.Format("ID"), 20, nIDLblPsX, nIDLblPsY, nIDLblW, nIDLblH);
		uiLayoutLabelID0.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objLblID0 = UIManager.Instance.CreateLabel(uiLayoutLabelID0);
		UILabel lblID0 = objLblID0.GetComponent<UILabel>();
		lblID0.color = UIManager.Instance.defaultBlack;
		lblID0.effectDistance = new Vector2(0.6f, 0.6f);
		UIManager.RelateParentChild(animeRoot, objLblID0);

		int nIDLblPsX1 = 231;
		int nIDLblPsY1 = 188;
		int nIDLblW1 = 120;
		int nIDLblH1 = 20;
		UILayoutLabel uiLayoutLabelID1 = new UILayoutLabel(UILayer.LAYER_MIDDLE, DataManager.GetVPlayer().PlayerID.ToString(), 20, nIDLblPsX1, nIDLblPsY1, nIDLblW1, nIDLblH1);
		uiLayoutLabelID1.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objLblID1 = UIManager.Instance.CreateLabel(uiLayoutLabelID1);
		UILabel lblID1 = objLblID1.GetComponent<UILabel>();
		lblID1.color = UIManager.Instance.defaultBlack;
		lblID1.effectDistance = new Vector2(0.6f, 0.6f);
		Debug.Log("ID Number Label Effect Distance:\n" + lblID1.effectDistance);
		UIManager.RelateParentChild(animeRoot, objLblID1);

		//やっほー 持ち込み(入れ物).
		int nYappoCasePsX = 15;
		int nYappoCasePsY = 342;
		int nYappoCaseW = 507;
		int nYappoCaseH = 448;
		UILayoutSprite uiYappoCase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", nYappoCasePsX + (nYappoCaseW / 2), nYappoCasePsY + (nYappoCaseH / 2), nYappoCaseW, nYappoCaseH);
		uiYappoCase.uiAtlas = uiMgr.UICommonAtlas;
		objBase = UIManager.Instance.CreateSprite(uiYappoCase, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objBase);

		//やっほー 持ち込み(見出し).
		int nYappoMidasiPsX = 36;
		int nYappoMidasiPsY = 367;
		int nYappoMidasiW = 466;
		int nYappoMidasiH = 44;
		UILayoutSprite uiYappoMidashi = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_midasi", nYappoMidasiPsX + (nYappoMidasiW / 2), nYappoMidasiPsY + (nYappoMidasiH / 2), nYappoMidasiW, nYappoMidasiH);
		uiYappoMidashi.uiAtlas = uiMgr.UICommonAtlas;
		objBase = UIManager.Instance.CreateSprite(uiYappoMidashi, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objBase);

		//正解率(ラベル).
		int nTrueLblPsX = 73;
		int nTrueLblPsY = 375;
		int nTrueLblW = 392;
		int nTrueLblH = 28;
		UILayoutLabel uiLayoutLabelTrue = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_ACCURACY_RATE), 28, nTrueLblPsX + (nTrueLblW / 2), nTrueLblPsY + (nTrueLblH / 2), nTrueLblW, nTrueLblH);
		uiLayoutLabelTrue.uiPivot = UIWidget.Pivot.Center;
		GameObject objLblTrue = UIManager.Instance.CreateLabel(uiLayoutLabelTrue);
		UILabel lblTrue = objLblTrue.GetComponent<UILabel>();
		lblTrue.color = colorCodeaAns;
		UIManager.RelateParentChild(animeRoot, objLblTrue);

		//てんこ持つやっほー.
		int nTenkoPsX = 57;
		int nTenkoPsY = 261;
		int nTenkoW = 368;
		int nTenkoH = 72;
		UILayoutSprite uiLayoutSpriteTenko = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_tenko_message", nTenkoPsX, nTenkoPsY, nTenkoW, nTenkoH, true);
		uiLayoutSpriteTenko.uiPivot = UIWidget.Pivot.TopLeft;
		// Only the frame is built here; the message text inside it is made by CreateTenkoMes.
		objTenkoSpr = UIManager.Instance.CreateSprite(uiLayoutSpriteTenko, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objTenkoSpr);

		{
			// First message; OnUpdate replaces it with a fresh random one before opening.
			CreateTenkoMes();
		}


		//ユーザー情報ボタン.
		int nYBtnPsX = 180;
		int nYBtnPsY = 792;
		int nYBtnW = 180;
		int nYBtnH = 64;
		GameObject objUIYBtn = null;
		// Pressing the button sends PushUserInfo to this object.
		UILayoutButton uiLayoutButtonY = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", gameObject, "PushUserInfo", nYBtnPsX + (nYBtnW / 2), nYBtnPsY + (nYBtnH / 2), nYBtnW, nYBtnH, E_SE.CMN_CHOICE);
		uiLayoutButtonY.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objUIYBtn = UIManager.Instance.CreateButton(uiLayoutButtonY, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objUIYBtn);

		int nLblYPsX = 0;
		int nLblYPsY = 0;
		string strLblY = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_STATUS_USERINFO);
		int nLblYSize = 24;
		UILayoutLabel uiLayoutLabelY = new UILayoutLabel(UILayer.LAYER_MIDDLE, strLblY, nLblYSize, nLblYPsX, nLblYPsY, UILabelEffect.OUTLINE, Color.black);
		uiLayoutLabelY.uiPivot = UIWidget.Pivot.Center;
		GameObject objLblY = UIManager.Instance.CreateLabel(uiLayoutLabelY, objUIYBtn);
		UILabel lblY = objLblY.GetComponent<UILabel>();
		lblY.color = UIManager.Instance.defaultWhite;


		//通常の戻るボタン:PushBack().
		objBack = CreateBackBtn("PushBack", menuRoot);

		//ラーダーチャート.
		int nBasePsX = 32;
		int nBasePsY = 430;
		int nBaseW = 480;
		int nBaseH = 320;
		// The graph base sits at 32,430, the same offset that nZeroPosX/Y add to every chart
		// point.
		UILayoutSprite uiLayoutSpriteBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_prt_graph", nBasePsX, nBasePsY, nBaseW, nBaseH);
		uiLayoutSpriteBase.uiPivot = UIWidget.Pivot.TopLeft;
		uiLayoutSpriteBase.uiAtlas = AtlasManager.Instance.GetGraphAtlas();
		objBase = UIManager.Instance.CreateSprite(uiLayoutSpriteBase, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objBase);

		Vector3[] tblVecPos = new Vector3[(int)QuizCategory.QC_EVENT];
		// Position of each chart slot at a 100% ratio, in graph-local coordinates, arranged around
		// the centre 237,167.
		int[,] nChartPos = new int[,]{
				{ 238, 37 },
				{ 338, 87 },
				{ 363, 196 },
				{ 295, 287 },
				{ 184, 287 },
				{ 113, 198 },
				{ 137, 88 }
			};
		// Category plotted in each chart slot; slot i takes its full-ratio position from row i of
		// nChartPos.
		QuizCategory[] qcTbl = new QuizCategory[]{
				QuizCategory.QC_LITERARY,
				QuizCategory.QC_SCIENCE,
				QuizCategory.QC_ENTERTAINMENT,
				QuizCategory.QC_START,
				QuizCategory.QC_LIFE,
				QuizCategory.QC_HISTORY,
				QuizCategory.QC_SOCIETY
			};

		int nZeroPosX = 32;
		int nZeroPosY = 430;
		int nStartChartPosX = 237;
		int nStartChartPosY = 167;

		for (int i = 0; i < (int)QuizCategory.QC_EVENT; i++)
		{
			int nQC = (int)qcTbl[i];
			float fTrue = m_fTrueAnsPer[nQC];

			// Ratios at or below 1% are drawn as 1%, so that vertex sits just off the centre
			// instead of on it.
			if (fTrue <= 0.01f)
			{
				fTrue = 0.01f;
			}

			// Moves from the centre toward the slot's full position by the ratio, then shifts by
			// the graph origin; slot 0 at 0.5 gives x = (int)(237 + 1*0.5) + 32 = 269 and y =
			// (int)(167 - 130*0.5) + 430 = 532.
			int nX = (int)(nStartChartPosX + (nChartPos[i, 0] - nStartChartPosX) * fTrue) + nZeroPosX;
			int nY = (int)(nStartChartPosY + (nChartPos[i, 1] - nStartChartPosY) * fTrue) + nZeroPosY;
			// A blank label at the layout position lets the UI manager convert layout coordinates
			// into a world position, which is read and the label then destroyed.
			UILayoutLabel uiLayoutLabelChart = new UILayoutLabel(UILayer.LAYER_MIDDLE, string.Format(""), 20, nX, nY);
			uiLayoutLabelChart.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject objLblChart = UIManager.Instance.CreateLabel(uiLayoutLabelChart);
			tblVecPos[i] = objLblChart.transform.position;

			// 無くす.
			Destroy(objLblChart);
		}

		// グラフ用オブジェクト生成.
		{
			int nVert = (int)QuizCategory.QC_EVENT;
			string strObjName = "Polygon";

			Mesh msh = new Mesh();
			Vector3[] vecPos = new Vector3[nVert];
			for (int i = 0; i < nVert; ++i)
			{
				vecPos[i] = tblVecPos[i];
			}
			msh.vertices = vecPos;

			Vector2[] v2Pos = new Vector2[nVert];
			for (int i = 0; i < nVert; ++i)
			{
				Vector3 v3Pos = tblVecPos[i];
				v2Pos[i] = new Vector2(v3Pos.x, v3Pos.y);
			}

			// Triangulates the x,y of the same points in the same order, so the returned indices
			// refer to vecPos.
			var Triangulator = new Triangulator(v2Pos, uiMgr.RootCamera.transform.position);

			int[] tblTriangulator = Triangulator.Triangulate();
			msh.triangles = tblTriangulator;

			// Unity requires the uv array length to match the vertex count when it is assigned.
			msh.uv = new Vector2[nVert];

			msh.RecalculateNormals();
			msh.RecalculateBounds();
			msh.Optimize();

			objHex = new GameObject(strObjName);
			Vector3 v3WorkHex = objHex.transform.position;
			// The polygon takes the back button's z depth and a z scale of 1.
			v3WorkHex.z = objBack.transform.position.z;
			objHex.transform.position = v3WorkHex;
			Vector3 v3WorkHexSc = objHex.transform.localScale;
			v3WorkHexSc.z = 1;
			objHex.transform.localScale = v3WorkHexSc;

			MeshRenderer meshrenderer = objHex.AddComponent<MeshRenderer>();
			// The shader is looked up by name at run time; its _Color property receives the graph
			// tint.
			meshrenderer.material = new Material(Shader.Find("Custom/Graph"));
			meshrenderer.material.SetColor("_Color", colorCodeGraph);

			Debug.Log(colorCodeGraph);
			Debug.Log(meshrenderer.material.GetColor("_Color"));

			MeshFilter filter = objHex.AddComponent<MeshFilter>();
			filter.mesh = msh;

			// A blank anchor label at the chart centre becomes the polygon's parent under
			// menuRoot.
			UILayoutLabel uiLayoutLabelBase = new UILayoutLabel(UILayer.LAYER_MIDDLE, string.Format(""), 0, nStartChartPosX, nStartChartPosY);
			uiLayoutLabelBase.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject objLblBase = UIManager.Instance.CreateLabel(uiLayoutLabelBase);

			UIManager.RelateParentChild(menuRoot, objLblBase);
			UIManager.RelateParentChild(objLblBase, objHex);

			Vector3 v3Work = objHex.transform.position;
			v3Work.z = objBack.transform.position.z;
			objHex.transform.position = v3Work;
			Vector3 v3WorkSc = objHex.transform.localScale;
			v3WorkSc.z = 1;
			objHex.transform.localScale = v3WorkSc;
		}

		//ユーザ情報とがめんです.
		menuRoot.SetActive(false);
		// Hands control to OnUpdate, which waits in START for the CREATED state the coroutine sets
		// after this method returns.
		menuState = STATE.START;
	}

	//てんこ持つやっほー.
	private void CreateTenkoMes()
	{
		// Called from both OnCreateAfterConnection and OnUpdate; removing the previous label keeps
		// only one message on screen.
		if (objTenkoLabel != null)
		{
			Destroy(objTenkoLabel);
		}

		// 重む.
		E_SYS_MSG nMes = E_SYS_MSG.CMD_NONE;

		// Range(0,3) yields 0, 1 or 2: 2 uses a lowest-ratio category, 1 a highest-ratio one, and
		// 0 one of five fixed messages.
		int nRand = UnityEngine.Random.Range(0, 3);

		if (nRand == 2)
		{
			// 最低値.
			float fLower = 1.0f;
			// Starts at 1.0, so a category only lowers it when its ratio is below 100%.
			for (int i = 0; i < 7; i++)
			{
				if (m_fTrueAnsPer[i] < fLower)
				{
					fLower = m_fTrueAnsPer[i];
				}
			}
			Debug.Log("Lower:" + fLower);

			// 同率配列.
			List<int> tblSameRaito = new List<int>();
			for (int i = 0; i < 7; i++)
			{
				if (m_fTrueAnsPer[i] == fLower)
				{
					tblSameRaito.Add(i);
				}
			}

			int nTblLen = 0;
			// With ties, a random tied category is chosen; with a single entry, index 0 is used.
			if (tblSameRaito.Count > 1)
			{
				nTblLen = UnityEngine.Random.Range(0, tblSameRaito.Count);
			}
			Debug.Log("Rand:" + nTblLen);

			// Message ID is 483 plus the chosen category index; for example, index 3 gives 486.
			nMes = (E_SYS_MSG)(483 + (int)tblSameRaito[nTblLen]);
		}
		else if (nRand == 1)
		{
			// Starts at 0, and the counts are unsigned so no ratio is negative, so at least one
			// category matches below and the list is never empty; if all ratios are 0, every
			// category ties.
			float fHigher = 0.0f;
			for (int i = 0; i < 7; i++)
			{
				if (m_fTrueAnsPer[i] > fHigher)
				{
					fHigher = m_fTrueAnsPer[i];
				}
			}
			Debug.Log("Higher:" + fHigher);

			List<int> tblSameRaito = new List<int>();
			for (int i = 0; i < 7; i++)
			{
				if (m_fTrueAnsPer[i] == fHigher)
				{
					tblSameRaito.Add(i);
				}
			}

			int nTblLen = 0;
			if (tblSameRaito.Count > 1)
			{
				nTblLen = UnityEngine.Random.Range(0, tblSameRaito.Count);
			}
			Debug.Log("Rand:" + nTblLen);

			// Same scheme with base 476: index 0 gives 476 and index 6 gives 482.
			nMes = (E_SYS_MSG)(476 + (int)tblSameRaito[nTblLen]);
		}
		else
		{
			// Range(0,5) gives 0 to 4, so the ID is one of 496 to 500.
			int nFixedRand = UnityEngine.Random.Range(0, 5);

			nMes = (E_SYS_MSG)(496 + nFixedRand);
		}

		int nTenkoLabelPosX = 91;
		int nTenkoLabelPosY = 295;
		string strTenkoLabel = SysMsgManager.GetMsg(nMes);
		UILayoutLabel uiLayoutLabelTitle = new UILayoutLabel(UILayer.LAYER_MIDDLE, strTenkoLabel, 20, nTenkoLabelPosX, nTenkoLabelPosY);
		uiLayoutLabelTitle.uiPivot = UIWidget.Pivot.Left;
		// Kept in objTenkoLabel so the next call can remove it.
		objTenkoLabel = UIManager.Instance.CreateLabel(uiLayoutLabelTitle);
		UILabel lblLabel = objTenkoLabel.GetComponent<UILabel>();
		lblLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(animeRoot, objTenkoLabel);
	}

	//戻る.
	private void PushBack()
	{
		// Ignores presses until OpenAnimeEnd has set NORMAL, and again once closing has begun.
		if (menuState == STATE.NORMAL)
		{
			// CloseAnimeEnd, which sets CLOSE for OnUpdate to report, is named as the handler for
			// the end of the close.
			OnClose(ANIME.INVALID, "CloseAnimeEnd");

			if (tenkoMgr != null)
			{
				tenkoMgr.SetActive(false);
			}

			bModePlayerInfo = false;
		}
	}

	//ユーザー情報ボタン.
	private void PushUserInfo()
	{
		// Input stays blocked until one of the charge-status callbacks restores it.
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);
		NetUtil.ChargeStatus(CB_PLAYER_INFO_CHARGE_DETAIL_SUCCESS, CB_PLAYER_INFO_CHARGE_DETAIL_ERROR);
	}

	public bool CB_PLAYER_INFO_CHARGE_DETAIL_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.CB_CHARGE_STATUS_SUCCESS(_proto, _param);

		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		// PushBack clears bModePlayerInfo, so the flag has to be set after it; PushBack only
		// closes the menu when it is in NORMAL.
		PushBack();
		bModePlayerInfo = true;

		return true;
	}

	public bool CB_PLAYER_INFO_CHARGE_DETAIL_ERROR(Proto _proto, object _param)
	{
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		JSONPack jsonPack = (JSONPack)_param;
		// The error dialog's button closes this menu through CallBackPushBack.
		NetErrorDialog.NotifyDialog(jsonPack, CallBackPushBack);

		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	/// <summary>
	/// The pressed button is ignored; any choice closes the menu.
	/// </summary>
	private void CallBackPushBack(ConfirmDialog.E_BTN btn)
	{
		PushBack();
	}

	private void ActivateTenko()
	{
		int nTenkoBasePosZ = 478;
		int nTenkoBasePosX = 341;

		// Reuses a SceneTenkoManager already on this object or adds one, and clears its earlier
		// objects before Init, so repeated calls don't stack them.
		tenkoMgr = gameObject.GetComponent<SceneTenkoManager>();
		if (tenkoMgr == null)
		{
			tenkoMgr = gameObject.AddComponent<SceneTenkoManager>();
		}
		tenkoMgr.DestroyObject();
		tenkoMgr.Init(nTenkoBasePosZ, nTenkoBasePosX);
	}

	/// <summary>
	/// True after a successful charge-status request has closed this menu.
	/// </summary>
	public bool bUserInfo()
	{
		return bModePlayerInfo;
	}

	//強制に消す.
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();

		Destroy(menuRoot);
		menuRoot = null;

		if (tenkoMgr != null)
		{
			tenkoMgr.DestroyObject();
		}

		Destroy(objHex);
		objHex = null;
	}

	////モジュールのオープンアニメが完了したコールバック.
	protected override void OpenAnimeEnd()
	{
		UIManager.SetEventNotification(true);
		// NORMAL is the state PushBack requires.
		menuState = STATE.NORMAL;

		objHex.SetActive(false);

		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		objHex.SetActive(true);
	}
	// モジュールのクローズアニメが完了したコールバック.
	//※インスタンスの解放自体はMenu管理マネージャで行っているので、運用上Destroy()する必要は無い.
	//※同じようにMenuROOTの親解放もDestroyしてはいけない.
	protected override void CloseAnimeEnd()
	{
		UIManager.SetEventNotification(true);
		menuState = STATE.CLOSE;
	}

	//毎フレーム処理.
	public RETCODE OnUpdate()
	{
		// Defaults to START; only a failed creation or a finished close yields CLOSE.
		RETCODE retCode = RETCODE.START;

		switch (menuState)
		{
		case STATE.INVALID:
			// Before OnCreateAfterConnection has set START, a failed request is reported as CLOSE.
			if (eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
			{
				retCode = RETCODE.CLOSE;
			}
			break;
		case STATE.START:
			//OnCreate()実行時にロードの段階で待たされている間に誰かに辞めさせる要求があるので、その処理.
			if (eStateCreation == E_STATE_CREATION.E_STATE_CREATED)
			{
				// This runs on each poll that finds START and CREATED, replacing the message and
				// reinitialising the tenko manager every time.
				CreateTenkoMes();

				ActivateTenko();

				// アニメをスタートさせる.
				OnOpen(ANIME.START);
			}
			else if (eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
			{
				OnClose(ANIME.INVALID, "CloseAnimeEnd");
				retCode = RETCODE.CLOSE;
			}
			break;
		case STATE.NORMAL:
			// While UIManager reports a blackout, the polygon is forced active on every poll.
			if (UIManager.Instance.IsBlackOut())
			{
				objHex.SetActive(true);
			}
			break;
		case STATE.CLOSE:
			retCode = RETCODE.CLOSE;
			break;
		default:
			break;
		}

		return retCode;
	}

	private void OnDestroy()
	{
		// Repeats the tenko and polygon cleanup, so both go even when DeactiveMenu was not called.
		if (tenkoMgr != null)
		{
			tenkoMgr.DestroyObject();
		}

		Destroy(objHex);
	}
}

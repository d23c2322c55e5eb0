/*
 * Runs the looping background effect for the selection screens: two rows of three sprites, one
 * sliding right to left and the other left to right, each fading in and out. Init builds the
 * sprites from the current territory's atlas, records their starting positions and starts one
 * coroutine per row. Each coroutine requests a slide and four alpha steps, waits through them,
 * snaps its row back to the recorded positions and repeats forever. DestroyObject removes the
 * sprites.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 魂選択、陰陽陣選択におけるBG処理
/// </summary>
public class JobSelectUIEffect : SceneBGEffectBase 
{
	/// <summary>
	/// Parallel arrays indexed 0 to conectNum - 1: the sprites, the x each slide is measured from,
	/// and the localPosition restored after each cycle.
	/// </summary>
	GameObject[] effectRightToLeft;
	GameObject[] effectLeftToRight;

	Vector3[] defaultPositionR;
	int[] defaultPosXR;

	Vector3[] defaultPositionL;
	int[] defaultPosXL;

	/// <summary>
	/// Number of tiles per row; Init sizes every array from it.
	/// </summary>
	int conectNum = 3;


	/// <summary>
	/// Seconds per alpha step; four steps make one cycle, 16 seconds on the right-to-left row and 8
	/// on the other.
	/// </summary>
	int timeStepR = 4;
	int timeStepL = 2;


	public override void Init()
	{
		effectRightToLeft = new GameObject[conectNum];
		effectLeftToRight = new GameObject[conectNum];
		defaultPosXR = new int[conectNum];
		defaultPositionR = new Vector3[conectNum];
		defaultPosXL = new int[conectNum];
		defaultPositionL = new Vector3[conectNum];


		// Both rows take sprites from the atlas for DeckManager's current territory.
		UIAtlas territoryAtlas = AtlasManager.Instance.GetTerritoryBGAtlas(DeckManager.Instance.territoryID);

		FArrayTerritoryData territoryData = DataManager.GetArrayTerritory();
		int territoryStillID = territoryData.GetStillID(DeckManager.Instance.territoryID);


		for (int i = 0; i < conectNum; i++)
		{
			// The sprite name is the territory still ID padded to four digits, so ID 7 gives
			// bg_qst_eff1_0007; tiles start at x = i * 540 - i, which is 0, 539 and 1078,
			// overlapping by one pixel each.
			UILayoutSprite _layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "bg_qst_eff1_" + string.Format("{0:0000}", territoryStillID),
												(int)(0 + i * 540 - i), 683, 540, 265);
			_layout.uiPivot = UIWidget.Pivot.TopLeft;
			_layout.uiAtlas = territoryAtlas;
			effectRightToLeft[i] = UIManager.Instance.CreateSprite(_layout, null, UISprite.Type.Simple);
			UISprite sprite = effectRightToLeft[i].GetComponent<UISprite>();
			sprite.alpha = 0.5f;
			// The slide target is measured from i * 540, without the one-pixel shift.
			defaultPosXR[i] = i * 540;
			// The localPosition after creation is stored so each reset restores exactly this
			// placement.
			defaultPositionR[i] = effectRightToLeft[i].transform.localPosition;
		}

		for (int i = 0; i < conectNum; i++)
		{
			// The second row uses a fixed sprite name, is laid out leftwards at 0, -540 and -1080,
			// and starts with alpha 0.
			UILayoutSprite _layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "bg_qst_eff2_0000", (int)(0 - i * 540), 683, 540, 265);
			_layout.uiPivot = UIWidget.Pivot.TopLeft;
			_layout.uiAtlas = territoryAtlas;
			effectLeftToRight[i] = UIManager.Instance.CreateSprite(_layout, null, UISprite.Type.Simple);
			UISprite sprite = effectLeftToRight[i].GetComponent<UISprite>();
			sprite.alpha = 0.0f;
			defaultPosXL[i] = -(int)(i * 540);
			defaultPositionL[i] = effectLeftToRight[i].transform.localPosition;
		}


		StartCoroutine(StartUIEffectR());
		StartCoroutine(StartUIEffectL());
	}

	public System.Collections.IEnumerator StartUIEffectR()
	{
		while (true)
		{
			for (int i = 0; i < effectRightToLeft.Length; i++)
			{
				// Each tile is asked to move 1080 left of its base x, for example tile 1 from 540
				// to -540, with 16 passed as the animation length.
				UIAnimeRequestParamVector2D paramV2 = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN,
																		16, new Vector2(defaultPosXR[i] - 1080, 683));
				UIAnimeManager.Instance.RequestAnime(effectRightToLeft[i], paramV2);

			}

			// Four alpha steps alternate targets 0, 0.5, 0, 0.5, each followed by a timeStepR
			// wait, so the row resets only after 16 seconds.
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < effectRightToLeft.Length; j++)
				{
					UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, timeStepR, (i % 2) * 0.5f);
					UIAnimeManager.Instance.RequestAnime(effectRightToLeft[j], paramF);
				}
				yield return new WaitForSeconds(timeStepR);
			}

			// Snapping back puts the tiles at their start so the next slide repeats the same path.
			ResetPositionR();
		}
	}

	public System.Collections.IEnumerator StartUIEffectL()
	{
		while (true)
		{
			for (int i = 0; i < effectLeftToRight.Length; i++)
			{
				// Mirror of the other row: tiles move 1080 right with 8 passed as the length, and
				// alpha targets run 0.5, 0, 0.5, 0 over four 2-second waits.
				UIAnimeRequestParamVector2D paramV2 = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN,
																		8, new Vector2(defaultPosXL[i] + 1080, 683));
				UIAnimeManager.Instance.RequestAnime(effectLeftToRight[i], paramV2);

			}

			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < effectLeftToRight.Length; j++)
				{
					UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, timeStepL, ((i + 1) % 2) * 0.5f);
					UIAnimeManager.Instance.RequestAnime(effectLeftToRight[j], paramF);
				}
				yield return new WaitForSeconds(timeStepL);
			}

			ResetPositionL();
		}
	}
	

	public void DestroyObject()
	{
		// Destroys every tile in both rows.
		for (int i = 0; i < effectLeftToRight.Length; i++)
		{
			Destroy(effectLeftToRight[i]);
		}
		for (int i = 0; i < effectRightToLeft.Length; i++)
		{
			Destroy(effectRightToLeft[i]);
		}
	}


	/// <summary>
	/// BGを初期のスクリーン位置に戻す
	/// </summary>
	private void ResetPositionR()
	{
		for (int i = 0; i < effectRightToLeft.Length; i++)
		{
			effectRightToLeft[i].transform.localPosition = defaultPositionR[i];
		}
	}

	private void ResetPositionL()
	{
		for (int i = 0; i < effectLeftToRight.Length; i++)
		{
			effectLeftToRight[i].transform.localPosition = defaultPositionL[i];
		}
	}



	/// <summary>
	/// Loads the atlas prefab from Resources by a path built from the four-digit padded still ID;
	/// when the prefab is missing it logs an error and returns null.
	/// </summary>
	private UIAtlas GetTerritoryAtlas()
	{
		FArrayTerritoryData territoryData = DataManager.GetArrayTerritory();
		
		UIAtlas territoryAtlas = null;

		int territoryStillID = territoryData.GetStillID(DeckManager.Instance.territoryID);

		// 新アトラス用
		GameObject temp = Resources.Load("atlas/job_select/bg_territory/bg_territory_" + string.Format("{0:0000}", territoryStillID), typeof(GameObject)) as GameObject;
		if (temp != null)
		{
			territoryAtlas = temp.GetComponent<UIAtlas>();
		}
		else
		{
			Debug.LogError("can not Load");
		}

		return territoryAtlas;
	}




	void Start()
	{
	}

	public override void Update()
	{
	}



}

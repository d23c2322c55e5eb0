/*
 * Builds and animates the background of a training battle stage. Init creates a root under the
 * rearmost 3D panel layer, two enlarged far-background sprites chosen by the stage's territory,
 * three additive effect sprites and, when the stage data names one, a stage effect; it then sets
 * isInitialized so that Update begins running. Update drives every sprite from a single clock,
 * Time.time wrapped to animeLoopTime, fading the second far sprite and fading and sliding the
 * effect sprites. OnFinalize removes the effect and destroys the root, while the other stage
 * overrides do nothing here.
 */
using System;
using UnityEngine;

public class TrainingBattleStage : BattleStage
{
	private const int effSpriteNum = 3;

	/// <summary>
	/// The length in seconds of the shared animation cycle. Every branch chain in Update ends
	/// exactly at 16, so a larger value would leave each sprite at its last alpha for the extra
	/// time.
	/// </summary>
	private float animeLoopTime = 16f;

	/// <summary>
	/// Stays false until Init finishes, because Update indexes effAlphaAnimeSprite and would fail
	/// before Init allocates it.
	/// </summary>
	private bool isInitialized;

	private UISprite farAlphaAnimeSprite;

	private UISprite[] effAlphaAnimeSprite;

	/// <summary>
	/// Each effect sprite's local position right after it is placed in the 3D scene. Update moves
	/// effect sprites 0 and 1 between entries 0 and 1.
	/// </summary>
	private Vector3[] effectSpritePosition;

	public override void Init(QuestData questData)
	{
		this.effMgr = EffectManager.Instance;
		UILayer layer = UILayer.LAYER_REARMOST;
		this.stageRoot = new GameObject("StageRoot");
		GameObject parent = CameraManager.Instance.Get3DPanelLayer(layer);
		this.stageRoot.transform.parent = parent.transform;
		this.stageRoot.transform.localPosition = Vector3.zero;
		this.stageRoot.transform.localScale = Vector3.one;
		FArrayBattleBgData arrayBattleBg = DataManager.GetArrayBattleBg();
		UIManager uIManager = UIManager.Instance;
		// The background is drawn 15 percent larger than the image width and centred. With
		// ImageWidth 640, the size is 736 and posX = posY = -48.
		float sizeRate = 1.15f;
		int imageWidthHeight = (int)(uIManager.ImageWidth * sizeRate);
		int posX = (uIManager.ImageWidth - imageWidthHeight) / 2;
		int posY = posX;
		int territoryID = arrayBattleBg.GetTerritoryID(questData.StageID);
		int kind = arrayBattleBg.GetKind(questData.StageID);
		int effectID = arrayBattleBg.GetEffectID(questData.StageID);
		UnitAtlas stageAtlas = AtlasManager.Instance.GetStageAtlas(territoryID, kind);
		string spriteName = this.stgHeaderName + "far" + string.Format("_{0:0000}", territoryID) + "_00";
		UILayoutSprite spriteLayout = new UILayoutSprite(layer, spriteName, posX, posY, imageWidthHeight, imageWidthHeight, false)
		{
			uiPivot = UIWidget.Pivot.TopLeft,
			uiAtlas = stageAtlas.uiAtlas
		};
		GameObject gameObject = UIManager.Instance.CreateSprite(spriteLayout, null, UISprite.Type.Simple);
		gameObject.name = "BackgroundBase";
		UIManager.Instance.Put3DScene(gameObject, spriteLayout);
		gameObject.transform.parent = this.stageRoot.transform;
		this.bgSprites.Add(gameObject.GetComponent<UISprite>());
		string spriteName2 = this.stgHeaderName + "far" + string.Format("_{0:0000}", territoryID) + "_01";
		UILayoutSprite spriteLayout2 = new UILayoutSprite(layer, spriteName2, posX, posY, imageWidthHeight, imageWidthHeight, false)
		{
			uiPivot = UIWidget.Pivot.TopLeft,
			uiAtlas = stageAtlas.uiAtlas
		};
		GameObject gameObject2 = UIManager.Instance.CreateSprite(spriteLayout2, null, UISprite.Type.Simple);
		gameObject2.name = "BackgroundAnime";
		UIManager.Instance.Put3DScene(gameObject2, spriteLayout2);
		gameObject2.transform.parent = this.stageRoot.transform;
		this.farAlphaAnimeSprite = gameObject2.GetComponent<UISprite>();
		// The effect sprites are scaled by 638/510 of the image width and then by sizeRate. With
		// ImageWidth 640 the width is 920 and x = (640 - 920) / 2 = -140.
		int effectWidth = (int)(638f * uIManager.ImageWidth / 510f * sizeRate);
		int x = (uIManager.ImageWidth - effectWidth) / 2;
		this.effAlphaAnimeSprite = new UISprite[3];
		this.effectSpritePosition = new Vector3[3];
		// The middle sprite starts 11.5 pixels to the right (10 * 1.15), truncated to an int. This
		// gap between positions 0 and 1 is the distance Update slides sprites 0 and 1.
		int[] array = new int[]
		{
			x,
			(int)(x + 10f * sizeRate),
			x
		};
		for (int i = 0; i < 3; i++)
		{
			string spriteName3 = this.stgHeaderName + "eff" + string.Format("_{0:0000}", territoryID) + string.Format("_{0:00}", i);
			UILayoutSprite spriteLayout3 = new UILayoutSprite(layer, spriteName3, array[i], posY, effectWidth, imageWidthHeight, false)
			{
				uiPivot = UIWidget.Pivot.TopLeft,
				uiAtlas = AtlasManager.Instance.GetAdditiveAtlas(stageAtlas.uiAtlas)
			};
			GameObject gameObject3 = UIManager.Instance.CreateSprite(spriteLayout3, null, UISprite.Type.Simple);
			gameObject3.name = "BackgroundEff" + i.ToString();
			UIManager.Instance.Put3DScene(gameObject3, spriteLayout3);
			gameObject3.transform.parent = this.stageRoot.transform;
			this.effAlphaAnimeSprite[i] = gameObject3.GetComponent<UISprite>();
			Vector3 localPosition = gameObject3.transform.localPosition;
			// Read after Put3DScene and parenting, so it records the position the sprite really
			// has inside the stage root.
			this.effectSpritePosition[i] = new Vector3(localPosition.x, localPosition.y, localPosition.z);
		}
		EffectID stageEffectID = GetStageEffectID(effectID);
		// The effect is requested only when the ID is neither end value; the handle is kept so
		// OnFinalize can remove it.
		if (stageEffectID != EffectID.EFF_BTL_EFF_END && stageEffectID != EffectID.EFF_STG_EFFECT_END)
		{
			EffectRequestParam effectRequestParam = new EffectRequestParam(stageEffectID, new Vector3(0f, 0f, 1000.5f), 0f, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
			this.bgEffectHandle = this.effMgr.RequestEffect(effectRequestParam);
		}
		this.isInitialized = true;
	}

	public override void OnFinalize()
	{
		if (this.effMgr != null)
		{
			this.effMgr.RemoveEffectObject(this.bgEffectHandle);
		}
		// Destroying stageRoot also destroys every background and effect sprite parented to it.
		UnityEngine.Object.Destroy(this.nearSprite);
		UnityEngine.Object.Destroy(this.stageRoot);
	}

	/// <summary>
	/// These overrides are intentionally empty for the training stage, so colour changes,
	/// near-background toggling, boss transitions and texture updates have no effect.
	/// </summary>
	public override void ChangeBgColor(BattleStage.BG_COLOR_TYPE type)
	{
	}

	public override void SetActiveNearBg(bool isActive)
	{
	}

	public override void StartBossBattle()
	{
	}

	public override void UpdateStageTexture()
	{
	}

	private void Update()
	{
		if (!this.isInitialized)
		{
			return;
		}
		// One clock in [0, 16) drives every sprite, so all the sprites stay in step across loops.
		float num = Mathf.Repeat(Time.time, this.animeLoopTime);
		if (this.farAlphaAnimeSprite != null)
		{
			// In 4-second steps, the second far sprite fades in, out, in and out again over the
			// 16-second cycle, so it is fully visible at 4 s and 12 s.
			float num2 = 4f;
			UISprite alphaAnimeSprite = this.farAlphaAnimeSprite;
			if (num < num2)
			{
				float alpha = num / num2;
				alphaAnimeSprite.alpha = alpha;
			}
			else if (num < 2f * num2)
			{
				float alpha2 = 1f - (num - num2) / num2;
				alphaAnimeSprite.alpha = alpha2;
			}
			else if (num < 3f * num2)
			{
				float alpha3 = (num - 2f * num2) / num2;
				alphaAnimeSprite.alpha = alpha3;
			}
			else if (num < 4f * num2)
			{
				float alpha4 = 1f - (num - 3f * num2) / num2;
				alphaAnimeSprite.alpha = alpha4;
			}
		}
		if (this.effAlphaAnimeSprite[0] != null)
		{
			// In 2-second steps, sprite 0 goes through eight segments with alpha capped at 0.5. It
			// is at position 0 with alpha 0.5 at the start of each odd segment, and at position 1
			// with alpha 0 at every even boundary. At t = 1, the weight is 0.5, so alpha is 0.25
			// and the sprite sits midway.
			float num3 = 2f;
			UISprite uISprite = this.effAlphaAnimeSprite[0];
			Vector3 a = this.effectSpritePosition[0];
			Vector3 a2 = this.effectSpritePosition[1];
			if (num < num3)
			{
				float num4 = 1f - num / num3;
				uISprite.alpha = num4 / 2f;
				Vector3 v = num4 * a + (1f - num4) * a2;
				uISprite.transform.localPosition = v;
			}
			else if (num < 2f * num3)
			{
				float num5 = (num - num3) / num3;
				uISprite.alpha = num5 / 2f;
				Vector3 v2 = num5 * a + (1f - num5) * a2;
				uISprite.transform.localPosition = v2;
			}
			else if (num < 3f * num3)
			{
				float num6 = 1f - (num - 2f * num3) / num3;
				uISprite.alpha = num6 / 2f;
				Vector3 v3 = num6 * a + (1f - num6) * a2;
				uISprite.transform.localPosition = v3;
			}
			else if (num < 4f * num3)
			{
				float num7 = (num - 3f * num3) / num3;
				uISprite.alpha = num7 / 2f;
				Vector3 v4 = num7 * a + (1f - num7) * a2;
				uISprite.transform.localPosition = v4;
			}
			else if (num < 5f * num3)
			{
				float num8 = 1f - (num - 4f * num3) / num3;
				uISprite.alpha = num8 / 2f;
				Vector3 v5 = num8 * a + (1f - num8) * a2;
				uISprite.transform.localPosition = v5;
			}
			else if (num < 6f * num3)
			{
				float num9 = (num - 5f * num3) / num3;
				uISprite.alpha = num9 / 2f;
				Vector3 v6 = num9 * a + (1f - num9) * a2;
				uISprite.transform.localPosition = v6;
			}
			else if (num < 7f * num3)
			{
				float num10 = 1f - (num - 6f * num3) / num3;
				uISprite.alpha = num10 / 2f;
				Vector3 v7 = num10 * a + (1f - num10) * a2;
				uISprite.transform.localPosition = v7;
			}
			else if (num < 8f * num3)
			{
				float num11 = (num - 7f * num3) / num3;
				uISprite.alpha = num11 / 2f;
				Vector3 v8 = num11 * a + (1f - num11) * a2;
				uISprite.transform.localPosition = v8;
			}
		}
		if (this.effAlphaAnimeSprite[1] != null)
		{
			UISprite uISprite2 = this.effAlphaAnimeSprite[1];
			Vector3 a3 = this.effectSpritePosition[0];
			Vector3 a4 = this.effectSpritePosition[1];
			// Sprite 1 uses 3-second segments up to 9 s and 2-second segments from 9 s to 16 s. It
			// starts at position 1 with alpha 0 and moves toward position 0 as it brightens to
			// 0.5.
			if (num < 3f)
			{
				float num12 = 3f;
				float num13 = num / num12;
				uISprite2.alpha = num13 / 2f;
				Vector3 v9 = num13 * a3 + (1f - num13) * a4;
				uISprite2.transform.localPosition = v9;
			}
			else if (num < 6f)
			{
				float num14 = 3f;
				float num15 = 1f - (num - 3f) / num14;
				uISprite2.alpha = num15 / 2f;
				Vector3 v10 = num15 * a3 + (1f - num15) * a4;
				uISprite2.transform.localPosition = v10;
			}
			else if (num < 9f)
			{
				float num16 = 3f;
				float num17 = (num - 6f) / num16;
				uISprite2.alpha = num17 / 2f;
				Vector3 v11 = num17 * a3 + (1f - num17) * a4;
				uISprite2.transform.localPosition = v11;
			}
			else if (num < 12f)
			{
				float num18 = 2f;
				float num19 = 1f - (num - 9f) / num18;
				uISprite2.alpha = num19 / 2f;
				Vector3 v12 = num19 * a3 + (1f - num19) * a4;
				uISprite2.transform.localPosition = v12;
			}
			else if (num < 14f)
			{
				float num20 = 2f;
				float num21 = (num - 12f) / num20;
				uISprite2.alpha = num21 / 2f;
				Vector3 v13 = num21 * a3 + (1f - num21) * a4;
				uISprite2.transform.localPosition = v13;
			}
			else if (num < 16f)
			{
				float num22 = 2f;
				float num23 = 1f - (num - 14f) / num22;
				uISprite2.alpha = num23 / 2f;
				Vector3 v14 = num23 * a3 + (1f - num23) * a4;
				uISprite2.transform.localPosition = v14;
			}
		}
		if (this.effAlphaAnimeSprite[2] != null)
		{
			UISprite uISprite3 = this.effAlphaAnimeSprite[2];
			// Sprite 2 follows the same alpha timing as sprite 1 but never moves from where Init
			// placed it.
			if (num < 3f)
			{
				float num24 = 3f;
				float num25 = num / num24;
				uISprite3.alpha = num25 / 2f;
			}
			else if (num < 6f)
			{
				float num26 = 3f;
				float num27 = 1f - (num - 3f) / num26;
				uISprite3.alpha = num27 / 2f;
			}
			else if (num < 9f)
			{
				float num28 = 3f;
				float num29 = (num - 6f) / num28;
				uISprite3.alpha = num29 / 2f;
			}
			else if (num < 12f)
			{
				float num30 = 2f;
				float num31 = 1f - (num - 9f) / num30;
				uISprite3.alpha = num31 / 2f;
			}
			else if (num < 14f)
			{
				float num32 = 2f;
				float num33 = (num - 12f) / num32;
				uISprite3.alpha = num33 / 2f;
			}
			else if (num < 16f)
			{
				float num34 = 2f;
				float num35 = 1f - (num - 14f) / num34;
				uISprite3.alpha = num35 / 2f;
			}
		}
	}
}

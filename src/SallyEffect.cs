/*
 * Plays a short sortie animation on the front UI layer. A black mask fades in, two base sprites
 * stretch open, two further sprites scale down into place, and an additive copy of a base sprite
 * flashes before everything fades. RequestSallyAnimation builds all sprites under a new root
 * object and wraps each in a KeyManager holding time, scale and alpha keys counted in frames at 30
 * per second. Update advances one shared timer and lets every KeyManager interpolate its sprite.
 * Once all of them sit on their last key, the root is destroyed and the finish callback runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SallyEffect : MonoBehaviour
{
    /// <summary>
    /// Called with no arguments after the root object has been destroyed.
    /// </summary>
    public delegate void FinishSallyAnimationCallbackFunc();

    // レイヤー
    const UILayer layer = UILayer.LAYER_FRONT;

    // アニメのチェック用
    const float TIME_PER_FRAME = (1f / 30f);

    // 終了時のコールバック
    private FinishSallyAnimationCallbackFunc callbackFunc;

    // 各アニメーション
    private List<KeyManager> keyManager;
    /// <summary>
    /// Parent of every sprite in the effect, so destroying it at the end removes them all.
    /// </summary>
    private GameObject rootObj;

    // 時間管理
    private float timer                                 = 0.0f;

    // 出撃許可が出たか
    private bool isReqAnime                             = false;

	//**********-----------------------------------
	// PUBLIC
	//**********-----------------------------------

    // コールバック関数のセット
    public void SetFinishSallyAnimationCalbackFunc(FinishSallyAnimationCallbackFunc func)
    {
        // Can be set any time before the effect ends, since the callback is read only then.
        callbackFunc = func;
    }

    public void RequestSallyAnimation()
    {
        // Each request builds a fresh root and track list, and the timer restarts from 0.
        rootObj = new GameObject("SallyAnimatinoRoot");
        keyManager = new List<KeyManager>();

        // マスクの作成
        CreateMask();

        // 出撃用アニメーション作成
        CreateSallyBase00();
        // These calls run after CreateMask, which places rootObj under the mask's parent; each
        // then parents its sprite to rootObj.
        CreateSallyBase01();
        CreateAdditiveSallyBase00();
        CreateSally00();
        CreateSally01();

        timer = 0.0f;
        isReqAnime = true;
    }

    private void CreateMask()
    {
        // エフェクトマスク
        int x = UIManager.Instance.ImageWidth / 2;
        // The mask is centred on the screen at twice its width and height, so it covers the whole
        // view with margin.
        int y = UIManager.Instance.ImageHeight / 2;
        int width = UIManager.Instance.ImageWidth * 2;
        int height = UIManager.Instance.ImageHeight * 2;
        UILayoutActiveSprite layoutMask = new UILayoutActiveSprite(UILayer.LAYER_FRONT, "fadeMask", x, y, width, height);
        layoutMask.uiAtlas = UIManager.Instance.UICommonAtlas;
        GameObject objMask = UIManager.Instance.CreateActiveSprite(layoutMask, null, UISprite.Type.Sliced);
        // rootObj takes the mask's parent with zero position and unit scale, then the mask moves
        // under rootObj, so every later sprite shares that parent space.
        rootObj.transform.parent = objMask.transform.parent;
        rootObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        rootObj.transform.localScale = new Vector3(1f, 1f, 1f);
        objMask.transform.parent = rootObj.transform;
        UISprite sprite = objMask.GetComponent<UISprite>();
        sprite.color = Color.black;
        // Starts invisible; its track raises alpha to 0.9 over 6 frames (0.2 s) and holds it
        // there, with scale staying at 1.
        sprite.alpha = 0f;

        float[] keyTime = new float[] { 0.0f, (6f * TIME_PER_FRAME) };
        float[] keyScale = new float[] { 1.0f, 1.0f };
        float[] keyAlpha = new float[] { 0.0f, 0.9f };

        KeyManager m = new KeyManager(objMask, keyTime, keyScale, keyAlpha);
        keyManager.Add(m);
    }

    private void CreateSallyBase00()
    {
        // 出撃用スプライト左
        int x = -2;
        int y = 478;
        UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_FRONT, "qst_prt_syutugeki_base_00", x, y, false);
        // With a left pivot, the scale grows the sprite out from its left edge.
        layoutSprite.uiPivot = UIWidget.Pivot.Left;
        GameObject obj = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Simple);

        // 移動用の親オブジェクトを作成して割り当てる
        UIManager.RelateParentChild(rootObj, obj, false);

        // Scale stays 0 for 5 frames, opens to full size by frame 9, holds until frame 47 and
        // fades out by frame 53 (about 1.77 s). That is the latest key time of any track, so it
        // decides when the effect ends.
        float[]     keyTime                 = new float[] { 0.0f, (5f * TIME_PER_FRAME), (9f * TIME_PER_FRAME), (47f * TIME_PER_FRAME), (53f * TIME_PER_FRAME) };
        float[]     keyScale                = new float[] { 0.0f, 0.0f, 1.0f, 1.0f, 1.0f };
        float[]     keyAlpha                = new float[] { 1.0f, 1.0f, 1.0f, 1.0f, 0.0f };
        KeyManager  m                       = new KeyManager (obj, keyTime, keyScale, keyAlpha);
        keyManager.Add(m);
    }

    private void CreateAdditiveSallyBase00()
    {
        // 加算用のスプライトの作成
        int x = -2;
        int y = 478;
        UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_FRONT, "qst_prt_syutugeki_base_00", x, y, false);
        layoutSprite.uiPivot = UIWidget.Pivot.Left;

        // 加算用アトラスの追加
        UIAtlas atlas = AtlasManager.Instance.GetAdditiveAtlas(UIManager.Instance.UISceneAtlas);
        Material material = atlas.spriteMaterial;
        Shader shader = Shader.Find("Custom/CustomAdditiveColored");
        material.shader = shader;
        layoutSprite.uiAtlas = atlas;

        GameObject obj = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Simple);
        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.alpha = 0f;

        // 移動用の親オブジェクトを作成して割り当てる
        UIManager.RelateParentChild(rootObj, obj, false);

        // Shares the base sprite's position and opening scale but stays transparent until frame
        // 19, rises to full alpha at 29 and falls back to 0 by 40, giving a flash over the base.
        float[]     keyTime                 = new float[] { 0.0f, (5f * TIME_PER_FRAME), (9f * TIME_PER_FRAME), (19f * TIME_PER_FRAME), (29f * TIME_PER_FRAME), (40f * TIME_PER_FRAME) };
        float[]     keyScale                = new float[] { 0.0f, 0.0f, 1.0f, 1.0f, 1.0f, 1.0f };
        float[]     keyAlpha                = new float[] { 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 0.0f };
        KeyManager  m                       = new KeyManager (obj, keyTime, keyScale, keyAlpha);
        keyManager.Add(m);
    }

    private void CreateSallyBase01()
    {
        // 出撃用スプライト中央
        int x = -2;
        int y = 478;
        UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_FRONT, "qst_prt_syutugeki_base_01", x, y, false);
        layoutSprite.uiPivot = UIWidget.Pivot.Left;
        GameObject obj = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Simple);

        // 移動用の親オブジェクトを作成して割り当てる
        UIManager.RelateParentChild(rootObj, obj, false);

        // Same keys as the first base sprite, so both open and fade together.
        float[]     keyTime                 = new float[] { 0.0f, (5f * TIME_PER_FRAME), (9f * TIME_PER_FRAME), (47f * TIME_PER_FRAME), (53f * TIME_PER_FRAME) };
        float[]     keyScale                = new float[] { 0.0f, 0.0f, 1.0f, 1.0f, 1.0f };
        float[]     keyAlpha                = new float[] { 1.0f, 1.0f, 1.0f, 1.0f, 0.0f };
        KeyManager  m                       = new KeyManager(obj, keyTime, keyScale, keyAlpha);
        keyManager.Add(m);
    }

    private void CreateSally00()
    {
        // 出撃スプライト左
        int x = 187;
        int y = 475;
        UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_FRONT, "qst_prt_syutugeki_00", x, y, false);
        GameObject obj = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Simple);
        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.alpha = 0f;

        // 移動用の親オブジェクトを作成して割り当てる
        UIManager.RelateParentChild(rootObj, obj, false);

        // Starts invisible at 1.75 times size, then from frame 10 to 14 shrinks to 1 while fading
        // in; at frame 12 the scale is (2/30)*(1.0-1.75)/(4/30)+1.75 = 1.375.
        float[]     keyTime                 = new float[] { 0.0f, (10f * TIME_PER_FRAME), (14f * TIME_PER_FRAME), (47f * TIME_PER_FRAME), (53f * TIME_PER_FRAME) };
        float[]     keyScale                = new float[] { 1.75f, 1.75f, 1.0f, 1.0f, 1.0f };
        float[]     keyAlpha                = new float[] { 0.0f, 0.0f, 1.0f, 1.0f, 0.0f };
        KeyManager  m                       = new KeyManager (obj, keyTime, keyScale, keyAlpha);
        keyManager.Add(m);
    }

    private void CreateSally01()
    {
        // 出撃スプライト右
        int x = 312;
        int y = 475;
        UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_FRONT, "qst_prt_syutugeki_01", x, y, false);
        GameObject obj = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Simple);
        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.alpha = 0f;

        // 移動用の親オブジェクトを作成して割り当てる
        UIManager.RelateParentChild(rootObj, obj, false);

        // Same motion as CreateSally00 but starting at frame 14 and settling by frame 19, so this
        // sprite lands after the first.
        float[]     keyTime                 = new float[] { 0.0f, (14f * TIME_PER_FRAME), (19f * TIME_PER_FRAME), (47f * TIME_PER_FRAME), (53f * TIME_PER_FRAME) };
        float[]     keyScale                = new float[] { 1.75f, 1.75f, 1.0f, 1.0f, 1.0f };
        float[]     keyAlpha                = new float[] { 0.0f, 0.0f, 1.0f, 1.0f, 0.0f };
        KeyManager  m                       = new KeyManager (obj, keyTime, keyScale, keyAlpha);
        keyManager.Add(m);
    }

    private void Update()
    {
        // アニメーションのリクエストをチェック
        if (isReqAnime)
        {
            // タイマーの更新
            timer += Time.deltaTime;

			// Every track receives the same time accumulated since the request.
			int completeCount = 0;
			for (int i = 0; i < keyManager.Count; ++i)
			{
				if(keyManager[i].UpdateAnimation(timer))
				{
					completeCount++;
				}
			}

			// The effect ends only on a frame where every track reports its last key; the mask's
			// 6-frame track finishes early and then waits for the 53-frame ones.
			if (completeCount == keyManager.Count)
			{
				// 演出終了
				Destroy(rootObj);
				isReqAnime = false;

				//コールバック関数が指定されていたら実行
				if (callbackFunc != null)
				{
					callbackFunc();
				}
			}
        }
    }

    // キーフレーム管理
    private class KeyManager
    {
        /// <summary>
        /// Holds the sprite and its default scale; the animated scale multiplies that default
        /// rather than replacing it.
        /// </summary>
        AnimationObject                         animationObj;
        float[]                                 keyTime;
        float[]                                 keyScale;
        float[]                                 keyAlpha;
        /// <summary>
        /// Index of the key segment the current time lies in; the last index means the track has
        /// finished.
        /// </summary>
        int                                     keyIndex;

        /// <summary>
        /// The three arrays are parallel and need the same length, with increasing times so that no
        /// segment divides by zero.
        /// </summary>
        public KeyManager(GameObject _obj, float[] _keyTime, float[] _keyScale, float[] _keyAlpha)
        {
            animationObj = new AnimationObject();
            animationObj.Init(_obj);
            keyTime     = _keyTime;
            keyScale    = _keyScale;
            keyAlpha    = _keyAlpha;
            keyIndex    = 0;
        }

        // アニメーションのアップデート
        public bool UpdateAnimation(float time)
        {
            // 次のKeyTimeに行くかチェック
            if (keyIndex != keyTime.Length - 1 && keyTime[keyIndex + 1] <= time)
            {
                // Moves at most one key per call, so after a long frame the index can trail the
                // timer until later calls catch up.
                keyIndex++;
            }

            UpdateScale(time);
            UpdateAlpha(time);

			//終了していたらtrueを返す
			return keyIndex == (keyTime.Length - 1);
        }

        // スケールの更新
        private void UpdateScale(float time)
        {
            GameObject animeObj     = animationObj.AnimeObject;
            Vector3 defScale        = animationObj.DefaultScale;

            // 最後は最終値を設定する
            if (keyIndex == keyTime.Length - 1)
            {
                float calcScale = keyScale[keyScale.Length - 1];
                // On the last key the final value is set exactly; z keeps its default because only
                // x and y animate.
                animeObj.transform.localScale = new Vector3(defScale.x * calcScale, defScale.y * calcScale, defScale.z);
            }
            else
            {
                float prevScale     = keyScale[keyIndex];
                float nextScale     = keyScale[keyIndex + 1];

                float prevTime      = keyTime[keyIndex];
                float nextTime      = keyTime[keyIndex + 1];

                // Linear interpolation between the current key and the next key.
                float calcScale     = ((time - prevTime) * (nextScale - prevScale) / (nextTime - prevTime)) + prevScale;
                animeObj.transform.localScale = new Vector3(defScale.x * calcScale, defScale.y * calcScale, defScale.z);
            }
        }

        // アルファ値の更新
        private void UpdateAlpha(float time)
        {
            GameObject animeObj     = animationObj.AnimeObject;
            UISprite sprite         = animeObj.GetComponent<UISprite>();

            // 最後は最終値を設定する
            if (keyIndex == keyTime.Length - 1)
            {
                float calcAlpha = keyAlpha[keyAlpha.Length - 1];
                sprite.alpha = calcAlpha;
            }
            else
            {
                float prevAlpha = keyAlpha[keyIndex];
                float nextAlpha = keyAlpha[keyIndex + 1];

                float prevTime  = keyTime[keyIndex];
                float nextTime  = keyTime[keyIndex + 1];

                // Alpha uses the same interpolation; for example, the mask at t=0.1 gets
                // 0.1*(0.9-0)/0.2 = 0.45.
                float calcAlpha = ((time - prevTime) * (nextAlpha - prevAlpha) / (nextTime - prevTime)) + prevAlpha;
                sprite.alpha = calcAlpha;
            }
        }
    }
}

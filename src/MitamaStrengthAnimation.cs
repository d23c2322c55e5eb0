/*
 * Plays a soul strengthening sequence with a 3D card, soul models, effects, sounds and a result
 * UI, then hands control back through callbacks. Init hides the UI layers, queues texture loads
 * and sets the state to REQ_LOAD. Update then moves through REQ_LOAD, WAIT_LOAD, INIT, INIT_WAIT
 * and UPDATE, and the INIT step calls InitUI once. InitUI instantiates the prefabs under rootObj
 * and starts three timed coroutines. The coroutines, the tap-to-skip path in UpdateNormal and
 * RequestLoopEffect all add their effect handles to the shared effectHandles list, which
 * DestroyEffectObj and DestoryObject use to remove the effects. When the base class fires its
 * finish callback, FinishStrengthAnimation restores the UI layers, calls the callback registered
 * here and stops the coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MitamaStrengthAnimation : MitamaAnimationBase
{
	// 魂宿り演出で使うマテリアル用の魂の数
	private int mitamaNum = 0;

	// 魂宿りベースカードオブジェクト
	private GameObject baseCardObject = null;


	// アニメーション終了コールバック
	AnimationCameraBase.FinishAnimeCallbackFunc callback2;

	// 合成魂カードを真っ白にする用オブジェクト
	GameObject alphaObj = null;
	/// <summary>
	/// Both objects come from the BLACK_IDX prefab. Each frame UpdateNormal reads alphaObj's local
	/// z and writes the result as blackObj's alpha.
	/// </summary>
	GameObject blackObj = null;

	// UI演出コンポーネント
	MitamaStrengthUIAnimation strengthUIAnimation = null;

	// Animator管理用のリスト
	List<Animator> animatorList;

	// 獲得経験値
	uint getExp;


	// 演出用プレハブのパス
	string urlHeader = "prefab/animation/camera/composition/KyoukaGousei/";

	// 共通コンポーネント
	string[] cmnPrefab = {
		"KyoukaGousei_camera", 
		"KyoukaGousei_Card01_A", 
		"KyoukaGousei_text", 
		"KyoukaGousei_Black_Mat", 
	};

	// 共通コンポーネント識別用idx
	int CARD_IDX = 1;
	/// <summary>
	/// Indices into cmnPrefab that LoadCmnPrefab checks to give special setup to the card, text and
	/// black-plane prefabs. Index 0 is the camera prefab and is the only one parented with true.
	/// </summary>
	int TEXT_IDX = 2;
	int BLACK_IDX = 3;

	// マテリアル用コンポーネント
	string[,] mitamaPrefab = {
		{ "KyoukaGousei_mitama_01", string.Empty, string.Empty, string.Empty, string.Empty },
		{ "KyoukaGousei_mitama_02", "KyoukaGousei_mitama_03", string.Empty, string.Empty, string.Empty },
		{ "KyoukaGousei_mitama_01", "KyoukaGousei_mitama_04", "KyoukaGousei_mitama_05", string.Empty, string.Empty },
		{ "KyoukaGousei_mitama_02", "KyoukaGousei_mitama_03", "KyoukaGousei_mitama_04", "KyoukaGousei_mitama_05", string.Empty },
		{ "KyoukaGousei_mitama_01", "KyoukaGousei_mitama_02", "KyoukaGousei_mitama_03", "KyoukaGousei_mitama_04", "KyoukaGousei_mitama_05" }
	};

	// 属性用コンポーネント
	string[,] mitamaAttrPrefab = {
		{ "KyoukaGousei_mitama_effects_01", string.Empty, string.Empty, string.Empty, string.Empty },
		{ "KyoukaGousei_mitama_effects_02", "KyoukaGousei_mitama_effects_03", string.Empty, string.Empty, string.Empty },
		{ "KyoukaGousei_mitama_effects_01", "KyoukaGousei_mitama_effects_04", "KyoukaGousei_mitama_effects_05", string.Empty, string.Empty },
		{ "KyoukaGousei_mitama_effects_02", "KyoukaGousei_mitama_effects_03", "KyoukaGousei_mitama_effects_04", "KyoukaGousei_mitama_effects_05", string.Empty },
		{ "KyoukaGousei_mitama_effects_01", "KyoukaGousei_mitama_effects_02", "KyoukaGousei_mitama_effects_03", "KyoukaGousei_mitama_effects_04", "KyoukaGousei_mitama_effects_05" }
	};

	// 強化成功テキスト テクスチャ名のフォーマット
	string mitamaStrengthSuccessTexNameFormat = "bundle/texture/mitama/mtm_prt_ita_success_{0:00}";



	/// <summary>
	/// Collects the handle of every effect requested in this class so they can be removed together.
	/// </summary>
	List<int> effectHandles = new List<int>();

    // エフェクトビルボード化させるマテリアル魂GameObject
    List<GameObject> materialMitamaList = new List<GameObject>();


    // ステート管理
    enum STATE
    {
        /// <summary>
        /// Update advances through these states in the order they are declared. Each wait state
        /// polls once per frame until its condition holds.
        /// </summary>
        REQ_LOAD,		// リソースロードリクエスト
        WAIT_LOAD,		// ロード完了待ち

        INIT,			// 初期化
        INIT_WAIT,		// 初期化処理完了待ち

        UPDATE,			// 更新

        MAX_STATE,		// 最大ステート数
        INVALID = -1,	// 無効
    }
    /// <summary>
    /// Starts as INVALID, so Update falls to its default case and does nothing until Init sets
    /// REQ_LOAD.
    /// </summary>
    STATE mitamaStrState = STATE.INVALID;


    // 成功タイプ
    SuccessType successType = DataManager.GetVMitama().SuccessType;

    // ---------- 設定関連 ---------- //
	//リファレンスの設定.
	public void SetFinishAnimeCallbackFunc(AnimationCameraBase.FinishAnimeCallbackFunc _func)
	{
		// Stored separately from the callback registered on the base class in InitUI, and invoked
		// from FinishStrengthAnimation.
		callback2 = _func;
	}

    // --------------------------------------------------
    // 合成演出タイプ
    // --------------------------------------------------
    public enum E_STRENGTH_BONUS
    {
        /// <summary>
        /// START and NORMAL share the value 0, so NUM comes out as 3 and INVALID as 4.
        /// </summary>
        START           = 0,	// 開始

		NORMAL			= 0,	// 通常
		SUCCESS			= 1,	// 成功
		SUPER_SUCCESS	= 2,	// 大成功

        NUM,					// 合成演出タイプ総数

		INVALID,				// 不正な値
    }

    // 初期化.
    public void Init(
        int[] _materialMitama,
        VMitama _baseMitama,
        uint _getExp,
        E_STRENGTH_BONUS _bonus
    )
    {
        // 非表示に
        for (int i = 0; (int)i < (int)(UILayer.MAX_LAYER_TYPE); i++)
        {
            // LAYER_FOREFRONT (the status window) stays enabled during the sequence. FinishStrengthAnimation re-enables every
            // layer, including this one.
            if (i != (int)UILayer.LAYER_FOREFRONT)
            {
                UIManager.Instance.SetEnablePanel(false, (UILayer)i);
            }
        }

        // 選択魂の属性用テクスチャ
        attrAura = new AttributeAura[_materialMitama.Length];
        // One aura entry per material soul, created before InitAttrAuraTexture runs.
        for (int i = 0; i < attrAura.Length; i++)
        {
            attrAura[i] = new AttributeAura();
        }
        InitAttrAuraTexture();

        // オブジェクト ロード
        animatorList = new List<Animator>();
        // Stays false until FinishStrengthUIAnimation sets it once the UI sequence completes.
        isStartAnime = false;

        base.Init();

        // mitamaNum, materialMitama and baseMitamaID must be set before RequestResourceLoad,
        // because it reads all three.
        mitamaNum = _materialMitama.Length;
        materialMitama = _materialMitama;
        baseMitama = _baseMitama;

        baseMitamaID = baseMitama.MitamaID;

        
        getExp = _getExp;

        SoundManager.Instance.PlayBGM(E_BGM.COMPOSITION);

        // Setting the state before queuing the requests means the next Update calls
        // ResourceManager.StartLoad and then waits until IsBusy is false. Only after that does
        // InitUI read the textures.
        mitamaStrState = STATE.REQ_LOAD;
        RequestResourceLoad();
    }

    /// <summary>
    /// アセットのリクエスト読み込み
    /// </summary>
    private void RequestResourceLoad()
    {
        // ベース魂カード テクスチャ
        string mitamaPath = MitamaUtil.GetMitamaCard_Path() + MitamaUtil.GetMitamaCardFileName(baseMitamaID);
        // Card texture for the base soul, looked up by its MitamaID.
        AtlasManager.Instance.RequestResourceLoadAsync(mitamaPath, AtlasManager.ResourceType.TEXTURE, null);

        // 合成魂 テクスチャ
        for (int i = 0; i < materialMitama.Length; i++)
        {
            // Small texture for each material soul ID. Repeated IDs are requested again.
            string mitamaSPath = MitamaUtil.GetMitama_S_FilePath() + MitamaUtil.GetMitama_S_FileName(materialMitama[i]);
            AtlasManager.Instance.RequestResourceLoadAsync(mitamaSPath, AtlasManager.ResourceType.TEXTURE, null);
        }

        // ベース魂カード裏テクスチャ
        string baseCardBackTextureName = GetBaseCardBackTextureName(baseMitamaID);
        // Back-face texture for the base card.
        AtlasManager.Instance.RequestResourceLoadAsync(
            baseCardBackTextureName, 
            AtlasManager.ResourceType.TEXTURE, 
            null
        );

        // 強化成功テキスト　テクスチャ
        for(int i = 0; i < (int)SuccessType.MAX_SUCCESS_TYPE; ++i)
        {
            // Indices 0 .. MAX_SUCCESS_TYPE-1 are formatted as two digits, so all grade texts are loaded up
            // front. SetTextTexture can then pick any grade without another load.
            string path = string.Format(mitamaStrengthSuccessTexNameFormat, i);
            AtlasManager.Instance.RequestResourceLoadAsync(
                path,
                AtlasManager.ResourceType.TEXTURE,
                null
            );
        }
    }

    /// <summary>
    /// UI初期化
    /// </summary>
    private void InitUI()
    {
        // アニメーションロード
        LoadCmnPrefab();		// 汎用

        // Both prefab loads must come before the coroutines below start. StartCoroutine runs
        // PlayStrengthAnimationEffect up to its first yield at once, and that step iterates
        // materialMitamaList, which LoadMitamaPrefab fills.
        LoadMitamaPrefab();		// 魂専用

        // If the scene already has a SceneMitama component, its background model is reused and
        // shown. Otherwise a background is loaded and parented under rootObj.
        SceneMitama scnMitama = base.gameObject.GetComponent<SceneMitama>();
        if (scnMitama != null)
        {
            bgObj = scnMitama.Bg3DModel;
            bgObj.SetActive(true);
        }
        else
        {
            bgObj = LoadBGModel();
            UIManager.RelateParentChild(rootObj, bgObj, false);
        }

        // 3Dカメラセットアップ
        Set3DCamera();

        //リファレンスの設定.
        base.SetFinishAnimeCallbackFunc(this.FinishStrengthAnimation);

#region エフェクト制御
        // The three coroutines run in parallel and are started by name, so StopCoroutine with the
        // same strings can stop them in FinishStrengthAnimation and on tap.
        StartCoroutine("PlayStrengthAnimationSE");
        StartCoroutine("PlayStrengthAnimationEffect");
        StartCoroutine("PlayStrengthAnimationCardEffect");
#endregion

        // UI演出クラス
        strengthUIAnimation = base.gameObject.GetComponent<MitamaStrengthUIAnimation>();
        // Reuses an existing UI animation component on this GameObject, or adds one if there is
        // none.
        if (strengthUIAnimation == null)
        {
            strengthUIAnimation = base.gameObject.AddComponent<MitamaStrengthUIAnimation>();
        }

        // 演出完了コールバック登録
        strengthUIAnimation.SetFinishStrengthUIAnimation(this.FinishStrengthUIAnimation);

        // UI初期化
        strengthUIAnimation.Create(baseMitama, getExp, E_STRENGTH_BONUS.SUCCESS);

        // Hides the loading indicator only after every object and coroutine is in place.
        UIManager.Instance.SetDispNowLoading(false);
    }

    /// <summary>
    /// オブジェクトを破棄
    /// </summary>
    public void DestoryObject()
    {
		// Removes every recorded effect and clears the list. It then resets the camera and
		// destroys rootObj, which every prefab and the loaded background were parented to.
		materialMitamaList.Clear();

		foreach (int i in effectHandles)
		{
			EffectManager.Instance.RemoveEffectObject(i);
		}

		effectHandles.Clear();

		// カメラリセット
		ResetCamera();

		// 演出用オブジェクトを破棄
		Destroy(rootObj);
    }

    // 演出共通コンポーネントのロード.
    void LoadCmnPrefab()
    {
        for (int i = 0; i < cmnPrefab.Length; i++)
        {
            // Path is urlHeader followed by the prefab name, for example
            // "prefab/animation/camera/composition/KyoukaGousei/KyoukaGousei_camera" for index 0.
            Object obj = Resources.Load(urlHeader + cmnPrefab[i]);

            var fbxObj = Instantiate(obj) as GameObject;

            // Animators are collected so the tap skip can send "isTouch" to every one of them.
            Animator anim = fbxObj.GetComponent<Animator>();

            if (anim != null)
            {
                animatorList.Add(anim);
            }

            // Base魂カード テクスチャセット
            if (CARD_IDX == i)
            {
                // Kept as the parent for the cover and frame effects that the coroutines and
                // RequestLoopEffect attach to the base card.
                baseCardObject = fbxObj;

                // 魂カード
                SetCardTexture(fbxObj, baseMitamaID);

                // ベース魂カードアニメコンポーネントにコールバックを登録
                StrengthAnimationCtrl strCtrl = fbxObj.AddComponent<StrengthAnimationCtrl>();

                // When the card's main motion ends, FinishStrengthCardMainMotion opens the result
                // UI.
                strCtrl.SetFinishCardMainMotionCallbackFunc(this.FinishStrengthCardMainMotion);
            }

            if (TEXT_IDX == i)
            {
                SetTextTexture(fbxObj);
            }

            if (i == BLACK_IDX)
            {
                // Child names must match the prefab exactly. FindChild returns null otherwise, and
                // the .gameObject access fails.
                alphaObj = fbxObj.transform.FindChild("Black_Mat").gameObject;
                blackObj = fbxObj.transform.FindChild("Plane_Black").gameObject;
                // The black plane starts fully transparent. From then on UpdateNormal drives its
                // alpha.
                blackObj.renderer.material.color = new Color(0, 0, 0, 0);

                if (anim == null)
                {
                    Debug.LogError("===========Black Animator = NULL========");
                }
            }

            // Root へセット
            if (i == 0)
            {
                UIManager.RelateParentChild(rootObj, fbxObj, true);
            }
            else
            {
                UIManager.RelateParentChild(rootObj, fbxObj, false);
            }
        }
    }

    // マテリアル用prefabのロード.
    void LoadMitamaPrefab()
    {
        for (int i = 0; i < mitamaNum; i++)
        {
            // Row mitamaNum - 1 lists one prefab per soul slot, and the empty strings past the
            // count are never read. With 3 materials, row 2 gives mitama_01, mitama_04 and
            // mitama_05.
            Object magObj = Resources.Load(urlHeader + mitamaPrefab[mitamaNum - 1, i]);

            var fbxMagObj = Instantiate(magObj) as GameObject;

            Animator animMaterial = fbxMagObj.GetComponent<Animator>();

            if (animMaterial != null)
            {
                animatorList.Add(animMaterial);
            }

            UIManager.RelateParentChild(rootObj, fbxMagObj, false);

            // カードテクスチャ変更
            SetMaterialCardTexture(fbxMagObj, i);

            // 再生するためのオブジェクトをリスト加算
            materialMitamaList.Add(fbxMagObj);
        }


        // Second pass with the same row and slot layout, for the attribute effect prefabs.
        for (int i = 0; i < mitamaNum; i++)
        {
            Object magObj = Resources.Load(urlHeader + mitamaAttrPrefab[mitamaNum - 1, i]);

            var fbxMagObj = Instantiate(magObj) as GameObject;

            Animator animMaterial = fbxMagObj.GetComponent<Animator>();

            if (animMaterial != null)
            {
                animatorList.Add(animMaterial);
            }

            // Root へセット
            UIManager.RelateParentChild(rootObj, fbxMagObj, false);

            // The aura texture comes from the material soul ID at the same slot i as the prefab.
            SetAttrAuraTexture(fbxMagObj, materialMitama[i]);
        }
    }

    /// <summary>
    /// テキストテクスチャ セット
    /// </summary>
    /// <param name="fbxobj">FBXデータ</param>
    void SetTextTexture(GameObject fbxobj)
    {
        // Reads the success type fresh from DataManager, which shadows the field initialized when
        // the object was created.
        SuccessType successType = DataManager.GetVMitama().SuccessType;


        // The enum value is formatted as two digits, so a value of 2 gives
        // ".../mtm_prt_ita_success_02". RequestResourceLoad queued every grade from 0 to
        // MAX_SUCCESS_TYPE - 1.
        string fileName = string.Format(mitamaStrengthSuccessTexNameFormat, (int)successType);


		GameObject textObj = fbxobj.transform.Find("TEXT").gameObject;
		textObj.renderer.material.color = Color.white;

		string texturePath = fileName;
		// Fetches the already loaded texture and assigns it to the TEXT child, whose color was
		// reset to white so the texture is not tinted.
		textObj.renderer.material.mainTexture = ResourceManager.Instance.GetLoadedContentsObject(texturePath, false, ResourceManager.E_TYPE.PREFAB) as Texture2D;
    }

    // ベースカード演出モーションのアニメ終了
    void FinishStrengthCardMainMotion()
    {
        // UI のアニメーションを開始
        strengthUIAnimation.OnOpen(MenuBase.ANIME.SPREAD);
    }

    // 演出完了
    void FinishStrengthUIAnimation()
    {
        // Registered with the UI animation component in InitUI as its completion callback.
        isStartAnime = true;
    }
	
	/// <summary>
    /// ループモーション開始
    /// </summary>
    void ExecLoopMotion()
    {
    }

    // 魂宿りSE.
    IEnumerator PlayStrengthAnimationSE()
    {
        // Times are absolute seconds from the coroutine start. The loop waits for each difference,
        // so the waits are 0, 2.2 and 1.85 seconds.
        float[] playTiming = { 0.0f, 2.2f, 4.05f };
        E_SE[] label = { E_SE.TITLE_END, E_SE.MTM_GOUSEI_02, E_SE.MTM_GOUSEI_04 };

        for (int i = 0; i < playTiming.Length; ++i)
        {
            if (i == 0)
            {
                yield return new WaitForSeconds(playTiming[i]);
                SoundManager.Instance.PlaySE(label[i], 0.5f);
            }
            else
            {
                yield return new WaitForSeconds(playTiming[i] - playTiming[i - 1]);
                SoundManager.Instance.PlaySE(label[i], 0.5f);
            }
        }

        yield break;
    }

    /// <summary>
    /// 魂宿り演出カードエフェクト
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayStrengthAnimationCardEffect()
    {
        // Handle of the cover effect currently attached to the base card. Each step removes it
        // before requesting the next cover.
        int loopEffHandle = -1;

        int effPosX = 270;
        int effPosY = 380;

		EffectManager effMgr = EffectManager.Instance;

        // Timeline from start: bronze cover at 3.0 s, silver change effect at 4.26 s, and silver
        // cover at 4.46 s.
        yield return new WaitForSeconds(3.0f);

		// 威力強弱エフェクト
		effMgr.RemoveEffectObject(loopEffHandle);

		{
			// Attached to baseCardObject, so the effect follows the base card.
			EffectRequestParam param = new EffectRequestParam(EffectID.EFF_MTM_COVER_BRONZE, Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, baseCardObject);
			loopEffHandle = effMgr.RequestEffect(param);
		}

		{
			// スケール調整
			GameObject effObj = effMgr.GetEffectObject(loopEffHandle);
			// Scale is reset to one after the effect spawns under the card.
			effObj.transform.localScale = Vector3.one;
		}

		effectHandles.Add(loopEffHandle);

        yield return new WaitForSeconds(1.26f);

        // 成功小成功
        SuccessType type = SuccessType.SCT_START;
        {
            // UI-space effect at the fixed position (270, 380), requested with the SCT_START id.
            EffectRequestParam param = new EffectRequestParam(GetCompSuccessTypeChangeEffectID(type), effPosX, effPosY, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
            int temp = effMgr.RequestEffect(param);
            effectHandles.Add(temp);
        }

        yield return new WaitForSeconds(0.2f);

		// 威力強弱エフェクト削除
		effMgr.RemoveEffectObject(loopEffHandle);
        {
            //  威力強弱エフェクト
            {
                EffectRequestParam param = new EffectRequestParam(GetCompSuccessTypeCoverEffectID(type), Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, baseCardObject);
                loopEffHandle = effMgr.RequestEffect(param);
            }

            {
                // スケール調整
                GameObject effObj = effMgr.GetEffectObject(loopEffHandle);
                effObj.transform.localScale = Vector3.one;
            }

            effectHandles.Add(loopEffHandle);
        }

        yield return new WaitForSeconds(1.0f);

        // 成功大成功
        if (successType >= SuccessType.SCT_BIG)
        {
            // 大
            SuccessType bigType = SuccessType.SCT_BIG;

            {
                EffectRequestParam param = new EffectRequestParam(GetCompSuccessTypeChangeEffectID(bigType), effPosX, effPosY, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
                int temp = effMgr.RequestEffect(param);
                effectHandles.Add(temp);
            }

            yield return new WaitForSeconds(0.2f);

			// 威力強弱エフェクト削除
			effMgr.RemoveEffectObject(loopEffHandle);

            {
                // 虹カバーエフェクト
                EffectRequestParam param = new EffectRequestParam(GetCompSuccessTypeCoverEffectID(bigType), Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, baseCardObject);
                loopEffHandle = effMgr.RequestEffect(param);

                // スケール調整
                GameObject effObj = effMgr.GetEffectObject(loopEffHandle);
                effObj.transform.localScale = Vector3.one;
            }

            effectHandles.Add(loopEffHandle);
        }


        // The last cover is removed at about 6.46 s, or about 6.66 s with the gold step. That is
        // before PlayStrengthAnimationEffect attaches the final cover at about 6.7 s.
        yield return new WaitForSeconds(1.0f);

		// 威力強弱エフェクト削除
		effMgr.RemoveEffectObject(loopEffHandle);

		yield break;
    }

    // 魂宿りエフェクト.
    IEnumerator PlayStrengthAnimationEffect()
    {
        // Card Bang
        {
			// Runs as soon as InitUI starts the coroutine and puts an appear effect on every
			// material soul object.
			foreach(GameObject obj in materialMitamaList)
			{
				EffectRequestParam param = new EffectRequestParam(EffectID.EFF_MTM_APPEAR_MITAMA_SHORT, Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, obj);
				int handle0 = EffectManager.Instance.RequestEffect(param);
				effectHandles.Add(handle0);
			}
        }

        // After 2.5 s a light effect is added to each material soul.
        yield return new WaitForSeconds(2.5f);

        //Light
        {
            foreach (GameObject obj in materialMitamaList)
            {
                EffectRequestParam param = new EffectRequestParam(EffectID.EFF_MTM_MATERIAL_LIGHT, Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, obj);
                int handle0 = EffectManager.Instance.RequestEffect(param);
                effectHandles.Add(handle0);
            }
        }

        // Evolution effect centered horizontally and 100 units above the vertical center in UI
        // coordinates.
        int posX = UIManager.Instance.ImageWidth / 2;
        int posY = UIManager.Instance.ImageHeight / 2 - 100;

		EffectRequestParam param0 = new EffectRequestParam(EffectID.EFF_MTM_EVOLUTION, posX, posY, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
		int handle = EffectManager.Instance.RequestEffect(param0);
		effectHandles.Add(handle);

		GameObject effObj = EffectManager.Instance.GetEffectObject(handle);
		// Adds a QT_AlphaLifeTime component with a lifetime of 1.1 seconds to the spawned effect.
		QT_AlphaLifeTime qalt = effObj.AddComponent<QT_AlphaLifeTime>();
        if (qalt != null)
        {
            qalt.SetLifeTime(1.1f);
        }


        // At about 6.5 s from start the final-grade effects are requested.
        yield return new WaitForSeconds(4.0f);

        int loopEffHandle = 0;

        int effPosX = 270;
        int effPosY = 380;

        // 成功威力強弱
        {
            // isLast is true, so GetCompSuccessTypeChangeEffectID returns the EffectID member that
            // follows the grade's small variant.
            EffectRequestParam param = new EffectRequestParam(GetCompSuccessTypeChangeEffectID(successType, true), effPosX, effPosY, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
            int temp = EffectManager.Instance.RequestEffect(param);
            effectHandles.Add(temp);
        }

        yield return new WaitForSeconds(0.2f);

        //  威力強弱エフェクト
        {
            {
                // 虹カバーエフェクト
                EffectRequestParam param = new EffectRequestParam(GetCompSuccessTypeCoverEffectID(successType), Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, baseCardObject);
                // Cover for the final grade. It appears at about 6.7 s, after
                // PlayStrengthAnimationCardEffect has removed its own cover.
                loopEffHandle = EffectManager.Instance.RequestEffect(param);

                // スケール調整
                GameObject effObj2 = EffectManager.Instance.GetEffectObject(loopEffHandle);
                effObj2.transform.localScale = Vector3.one;
            }

            effectHandles.Add(loopEffHandle);
        }

        {
            // Frame effect chosen by rarity for the final grade, also attached to the base card.
            EffectRequestParam param = new EffectRequestParam(GetCardFrameRarityEffectId(successType), Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, baseCardObject);
            handle = EffectManager.Instance.RequestEffect(param);
            GameObject effObj2 = EffectManager.Instance.GetEffectObject(handle);
            effObj2.transform.localScale = Vector3.one;

            effectHandles.Add(handle);
		}

		yield return null;
    }

    /// <summary>
    /// 合成成功タイプ用カバーエフェクトID取得
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private EffectID GetCompSuccessTypeCoverEffectID( SuccessType type )
	{
		// Maps SCT_START to silver, SCT_BIG to gold and SCT_SUPER to rainbow. Any other value logs
		// an error and falls back to silver.
		EffectID effId = EffectID.EFF_MTM_COVER_SILVER;
		
		switch ( type )
		{
		case SuccessType.SCT_START:
			effId = EffectID.EFF_MTM_COVER_SILVER;
			break;
		case SuccessType.SCT_BIG:
			effId = EffectID.EFF_MTM_COVER_GOLD;
			break;
		case SuccessType.SCT_SUPER:
			effId = EffectID.EFF_MTM_COVER_RAINBOW;
			break;
		default:
			Debug.LogError( "Unknown success type :: " + type + "!!" );
			effId = EffectID.EFF_MTM_COVER_SILVER;
			break;
		}

		return effId;
	}

    /// <summary>
    /// 合成成功タイプ用威力強弱エフェクトID取得
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
	private EffectID GetCompSuccessTypeChangeEffectID( SuccessType type, bool isLast = false )
	{
		// Same grade mapping as the cover lookup, but with small variants. The default case logs
		// an error and uses RAINBOW_L.
		EffectID effId = EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_SILVER_S;
		
		switch ( type )
		{
		case SuccessType.SCT_START:
			effId = EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_SILVER_S;
			break;
		case SuccessType.SCT_BIG:
			effId = EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_GOLD_S;
			break;
		case SuccessType.SCT_SUPER:
			effId = EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_S;
			break;
		default:
			Debug.LogError( "Unknown success type :: " + type + "!!" );
			effId = EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_L;
			break;
		}

        if (isLast)
        {
            // Adds one to the enum value, so this depends on the EffectID declaration order. For
            // SCT_BIG it yields the member declared right after GOLD_S.
            effId = effId + 1;
        }

		return effId;
	}

    /// <summary>
    /// 魂宿り演出終了
    /// </summary>
	void FinishStrengthAnimation()
	{
        // Called through the base class callback registered in InitUI. It switches the BGM back to
        // main and re-enables every UI layer, including LAYER_FOREFRONT.
        SoundManager.Instance.PlayBGM(E_BGM.MAIN);

        // UIを再表示
		for (int i = 0; (int)i < (int)(UILayer.MAX_LAYER_TYPE); i++)
		{
			UIManager.Instance.SetEnablePanel(true, (UILayer)i);
		}

		//アニメ
		if(callback2 != null)
		{
			// The external callback runs before the UI component is destroyed and the coroutines
			// are stopped.
			callback2();
		}

		// コンポーネント破棄
		strengthUIAnimation.DestroyObject();
		// Destroys the component found on this GameObject, which InitUI either reused or added as
		// strengthUIAnimation.
		Destroy(base.gameObject.GetComponent<MitamaStrengthUIAnimation>());
		
		// コルーチンストップ
		StopCoroutine("PlayStrengthAnimationSE");
		StopCoroutine("PlayStrengthAnimationEffect");
		StopCoroutine("PlayStrengthAnimationCardEffect");
	}

	/// <summary>
	/// エフェクトオブジェクト破棄
	/// </summary>
	void DestroyEffectObj()
	{
		// エフェクト削除
		for(int i = 0;i< effectHandles.Count;i++)
		{
			// Removes every recorded effect but leaves the handles in the list.
			EffectManager.Instance.RemoveEffectObject(effectHandles[i]);
		}
	}

	/// <summary>
	/// 常時表示するエフェクトを発生させる
    /// 盛り上がった後のエフェクト再生
	/// </summary>
	void RequestLoopEffect()
	{

		// 威力強弱エフェクト
		int handle0 = -1;

		// Recreates the end state of PlayStrengthAnimationEffect at once: the cover and frame
		// effects for the final grade.
		int loopEffHandle = 0;

		// (虹)カバーエフェクトの再生
		{
			EffectRequestParam param = new EffectRequestParam(GetCompSuccessTypeCoverEffectID(successType), Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, baseCardObject);
			loopEffHandle = EffectManager.Instance.RequestEffect(param);
			
			// スケール調整
			GameObject effObj = EffectManager.Instance.GetEffectObject(loopEffHandle);
			effObj.transform.localScale = Vector3.one;

			effectHandles.Add(loopEffHandle);
		}

		{
			EffectRequestParam param = new EffectRequestParam(GetCardFrameRarityEffectId(successType), Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, baseCardObject);
			handle0 = EffectManager.Instance.RequestEffect(param);
			GameObject effObj = EffectManager.Instance.GetEffectObject(handle0);
			effObj.transform.localScale = Vector3.one;
			
			effectHandles.Add(handle0);
		}
	}

	//========================================================
	// Monobehaviour methods
	//--------------------------------------------------------
	/// <summary>
	/// MB.Start
	/// 開始時に一回だけ呼ばれる
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// MB.Update
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update()
	{
        // Does nothing while the state is INVALID. The UPDATE state is the only one that runs
        // base.Update and UpdateNormal.
        switch (mitamaStrState)
        {
            case STATE.REQ_LOAD:
                // Retried every frame until StartLoad returns true.
                if (ResourceManager.Instance.StartLoad(false, false) == true)
                {
                    mitamaStrState = STATE.WAIT_LOAD;
                }
                break;

            case STATE.WAIT_LOAD:
                if (ResourceManager.Instance.IsBusy() == false)
                {
                    mitamaStrState = STATE.INIT;
                }
                break;

            case STATE.INIT:
                // InitUI runs exactly once, because the state moves on in the same frame.
                InitUI();
                mitamaStrState = STATE.INIT_WAIT;
                break;

            case STATE.INIT_WAIT:
                // The sequence only becomes interactive after the screen fade ends.
                if (UIManager.Instance.IsFading() == false)
                {
                    mitamaStrState = STATE.UPDATE;
                }
                break;

            case STATE.UPDATE:
                base.Update();
                UpdateNormal();
                break;

            default:
                break;
        }
    }

    private void UpdateNormal()
    {
        if (alphaObj != null)
        {
            // Alpha is 1 minus alphaObj's local z, capped at 0.5. A z of -0.2 gives 1.2, which is
            // capped to 0.5, and a z of 0.8 gives 0.2.
            float a = -alphaObj.transform.localPosition.z + 1f;

            if (a > 0.5f)
            {
                a = 0.5f;
            }

            Color color = new Color(0, 0, 0, a);

            blackObj.renderer.material.color = color;
        }

        if (strengthUIAnimation != null)
        {
            // Advances the UI animation once per frame.
            strengthUIAnimation.OnUpdate();
        }

        //--タッチイベント-------------------------------
        if (Input.GetMouseButtonDown(0))
        {
            // A tap skips only while the result UI is not yet shown and not animating. Otherwise
            // the tap is ignored.
            if (strengthUIAnimation != null && strengthUIAnimation.IsDispUI == false && strengthUIAnimation.IsAnimating() == false)
            {
                // UIアニメーションを強制終了させる
                strengthUIAnimation.ForceFinish = true;

                // 開いて終わりの状態にする
                strengthUIAnimation.OnOpen(MenuBase.ANIME.SPREAD);

                // コルーチンストップ
                StopCoroutine("PlayStrengthAnimationEffect");
                // Coroutines are stopped before the effects are destroyed, so no effect requested
                // afterward by the coroutines can survive the cleanup.
                StopCoroutine("PlayStrengthAnimationSE");
                StopCoroutine("PlayStrengthAnimationCardEffect");

                // エフェクトを破棄.
                DestroyEffectObj();

                // ループエフェクト再生
                RequestLoopEffect();

                // Every collected animator gets the "isTouch" trigger. Entries that compare equal
                // to null, such as destroyed ones, are skipped.
                for (int i = 0; i < animatorList.Count; i++)
                {
                    if (animatorList[i] != null)
                    {
                        animatorList[i].SetTrigger("isTouch");
                    }
                }
            }
        }
    }
}

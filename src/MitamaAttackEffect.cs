/*
 * Drives one attack effect in two timed stages, using Update and Time.time measured from
 * startTime. StartEffect aims the effect, starts an attribute decoration effect as a child, and
 * switches child particles to local simulation. After a 0.4 s delay, Update moves the effect to an
 * off-screen launch point and restores the saved simulation spaces. StartFinalEffect then restarts
 * the clock, and Update flies the effect from that point to the target over 0.2 s. On the
 * following frame, Update removes both effects and clears the playing flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class MitamaAttackEffect : MonoBehaviour {
	private const float moveTime1 = 0.4f;		// 移動時間
	private const float stateTime = 0.4f;		// 状態時間

	private int effectHandle = -1;					// エフェクトハンドル
	private int effectHandleDeco = -1;					// エフェクトハンドル
	private Vector3 moveVec1 = Vector3.zero;		// エフェクト移動ベクトル
	private Vector3 screenOutPos = Vector3.zero;	// 画面外位置

	private bool isPlayingEffect = false;			// エフェクト再生中か
	private bool isPlayingEffectImpl = false;		// エフェクト再生中フラグ
	private bool isPlayingEffectFinal = false;		// エフェクト再生中(10面)
	private GameObject effectDecoObject = null;		// エフェクト装飾用オブジェクト
	private float startTime = 0.0f;					// 開始時刻
	private bool isEffect2Phase = false;			// エフェクト phase 2

	/// <summary>
	/// Holds one saved simulation space per child ParticleSystem, in GetComponentsInChildren order.
	/// Update restores them by the same index, so the set of children must not change between
	/// StartEffect and the restore.
	/// </summary>
	private List<ParticleSystemSimulationSpace> psSimSPace = new List<ParticleSystemSimulationSpace>();
	private bool isChangeSpace = false;
	/// <summary>
	/// Divides stateTime. 0.4 / 3.2 gives a launch move of 0.125 s.
	/// </summary>
	private float animeFactor = 3.2f;

	public float offsetZ = 0.1f;					// Z位置オフセット
	private Vector3 attackTargetPos = Vector3.zero;	// 攻撃対象の座標

	public int EffectHandle {
		get { return effectHandle; }
	}

	/// <summary>
	/// エフェクトID取得
	/// </summary>
	public static EffectID GetEffectID(Attribute attr, bool isSmall)
	{
		// Attributes with no case here return INVALID_EFFECT_ID.
		EffectID effID = EffectID.INVALID_EFFECT_ID;

		switch (attr) {
		case Attribute.ATT_START:
			effID = (isSmall) ? EffectID.EFF_EMBODY_ZAN_S : EffectID.EFF_EMBODY_ZAN;
			break;
		case Attribute.ATT_TOTSU:
			effID = (isSmall) ? EffectID.EFF_EMBODY_TOTSU_S : EffectID.EFF_EMBODY_TOTSU;
			break;
		case Attribute.ATT_SAI:
			effID = (isSmall) ? EffectID.EFF_EMBODY_SAI_S : EffectID.EFF_EMBODY_SAI;
			break;
		}
		return effID;
	}

	/// <summary>
	/// エフェクトID取得
	/// </summary>
	private EffectID GetDecoEffectID(Attribute attr)
	{
		EffectID effID = EffectID.INVALID_EFFECT_ID;

		switch (attr) {
		case Attribute.ATT_START:
			effID = EffectID.EFF_ATK_ZAN_DECO;
			break;
		case Attribute.ATT_TOTSU:
			effID = EffectID.EFF_ATK_TOTSU_DECO;
			break;
		case Attribute.ATT_SAI:
			effID = EffectID.EFF_ATK_SAI_DECO;
			break;
		}
		return effID;
	}

	/// <summary>	
	/// 攻撃対象座標をセットして最終エフェクト開始
	/// </summary>
	/// <param name="isOverride">True: toPosで上書き</param>
	/// <param name="toPos">攻撃対象座標</param>
	public void StartFinalEffect(bool isOverride, Vector3 toPos)
	{
		if (isOverride) {
			attackTargetPos = toPos;
		}
		startTime = Time.time;
		isPlayingEffectFinal = true;
	}

	/// <summary>
	/// 飛び出す座標取得
	/// 
	/// 手元に飛び出す場合は、
	/// 0 - 0
	/// 1 - 0
	/// 2 - 1
	/// 3 - 2
	/// 4 - 3
	/// </summary>
	private Vector3 GetEffectJumpPos(int index)
	{
		// Launch points are viewport coordinates with z = 2 world units in front of the 3D camera.
		// Indices outside 0 to 4 give the origin.
		switch (index) {
		case 0:	return new Vector3(-0.37f, 1.15f, 2.0f);
		case 1:	return new Vector3(0.1f, 1.89f, 2.0f);
		case 2:	return new Vector3(0.8f, 1.8f, 2.0f);
		case 3:	return new Vector3(1.4f, 1.8f, 2.0f);
		case 4:	return new Vector3(1.9f, 1.8f, 2.0f);
		default:
			return new Vector3(0.0f, 0.0f, 0.0f);
		}
	}

	/// <summary>
	/// エフェクト開始
	/// </summary>
	public void StartEffect(Attribute attr, Vector3 fromPos, Vector3 toPos, int _effectHandle, int index)
	{
		var canvasObj = CameraManager.Instance.Get3DPanelLayer(UILayer.LAYER_FG_EFFECT);		// UIのカメラ
		var camera3d = CameraManager.Instance.Get3DSceneCamera;								// 3Dシーンのカメラ
		var pos = GetEffectJumpPos(index);

		// The launch point is made relative to the foreground effect layer, so it can be added to
		// this object's local position.
		screenOutPos = camera3d.ViewportToWorldPoint(pos) - canvasObj.transform.position;
		effectDecoObject = null;
		isPlayingEffect = true;
		isEffect2Phase = true;
		isPlayingEffectImpl = true;
		psSimSPace.Clear();

		// エフェクト生成
		effectHandle = _effectHandle;
		
		// 装飾用エフェクト開始
		EffectID decoEffID = GetDecoEffectID(attr);
		if (decoEffID != EffectID.INVALID_EFFECT_ID) {
			var paramDeco = new EffectRequestParam(
				decoEffID,
				fromPos, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, null);
			effectHandleDeco = EffectManager.Instance.RequestEffect(paramDeco);
			effectDecoObject = EffectManager.Instance.GetEffectObject(effectHandleDeco);
			effectDecoObject.transform.parent = gameObject.transform;
			effectDecoObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.14f);
			// Only the effect at index 0 shows its decoration.
			if (index > 0) {
				effectDecoObject.SetActive(false);
			}
		}

		// 配下のパーティクルのsimulationSpace値を保存して、ローカルを設定
		foreach (var ps in gameObject.GetComponentsInChildren<ParticleSystem>()) {
			psSimSPace.Add(ps.simulationSpace);
			// Local simulation makes the particles follow the transform while it is rotated and
			// moved.
			ps.simulationSpace = ParticleSystemSimulationSpace.Local;
		}

		startTime = Time.time;
		moveVec1 = screenOutPos - fromPos;
		attackTargetPos = toPos;

		// エフェクト回転して、移動方向にに向く
		if (gameObject != null) {
			// Turns the effect so its forward axis points along the launch direction.
			gameObject.transform.localRotation *= Quaternion.FromToRotation(gameObject.transform.forward, moveVec1);
		}
	}
	
	/// <summary>
	/// エフェクト終了チェック
	/// </summary>
	public bool IsPlayingEffect()
	{
		return isPlayingEffect;
	}

	/// <summary>
	/// 最初のエフェクトアニメ中のチェック
	/// </summary>
	public bool IsPlayingEffectFirst()
	{
		float dt = Time.time - startTime;
		// This is true during the 0.4 s delay plus the 0.125 s launch, so up to dt = 0.525 s.
		return isPlayingEffectImpl && (dt < (MitamaAttackEffect.moveTime1 + 0.4f / animeFactor));
	}

	/// <summary>
	/// エフェクト終了
	/// </summary>
	public void DestroyEffect()
	{
		EffectManager.Instance.RemoveEffectObject(effectHandle);
		EffectManager.Instance.RemoveEffectObject(effectHandleDeco);
	}

	private void Update()
	{
		if (!isPlayingEffectImpl) {
			return;
		}

		float nowTime = Time.time;
		float dt = nowTime - startTime;
		const float effectDuration2 = 0.2f;			// エフェクト時間2

		// エフェクト終了待ち
		if (isPlayingEffectFinal) {
			if (isEffect2Phase) {
				// Interpolates in a straight line from the launch point to the target. For
				// example, at dt = 0.1 s, t = 0.5 and the effect sits halfway.
				if (dt < effectDuration2) {
					float t = dt / effectDuration2;
					Vector3 _attackTargetPos = attackTargetPos;
					Vector3 _screenOutPos = screenOutPos;
					var q = Quaternion.LookRotation(_attackTargetPos - _screenOutPos);
					gameObject.transform.localPosition = (1.0f - t) * _screenOutPos + t * _attackTargetPos;
					gameObject.transform.localRotation = q;

					// フェーズ遷移
					if (t > 1.0f) {
						isEffect2Phase = false;
					}
				}
				else {
					// Once 0.2 s have passed, the next frame takes the branch below and removes
					// both effects.
					isEffect2Phase = false;
				}
			}
			else {
				isPlayingEffectImpl = false;
				isPlayingEffect = false;

				// エフェクト消去
				EffectManager.Instance.RemoveEffectObject(effectHandle);
				EffectManager.Instance.RemoveEffectObject(effectHandleDeco);
			}
		}
		// 指定座標から出てくるエフェクト
		else {
			// During the first 0.4 s the effect stays where it is.
			if (dt < moveTime1) {
				isChangeSpace = false;
			}
			else if (dt < (moveTime1 + stateTime / animeFactor)) {
				if (!isChangeSpace) {
					// 設定しなおし
					isChangeSpace = true;
					var particles = gameObject.GetComponentsInChildren<ParticleSystem>();
					for (int i = 0; i < particles.Length; i++) {
						// The saved simulation spaces are restored once, at the start of the
						// launch.
						particles[i].simulationSpace = psSimSPace[i];
					}
				}

				// エフェクト移動
				float deltaTime = Time.deltaTime / (stateTime / animeFactor);
				var vec = moveVec1 * deltaTime;
				gameObject.transform.localPosition += vec;
			}
		}
	}
}

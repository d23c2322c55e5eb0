/*
 * Plays the break and revive presentation for one boss part shown as an NGUI sprite, using the
 * BossPartsCtrl passed to Init for the sprite and its sprite names. Init must run first, because
 * it sets the controller and wraps this object in an AnimationObject that every animation request
 * targets. BreakPartsEffect starts a coroutine that chains effects, a sound, a fly-off tween and a
 * fade-in. It may end by destroying the part. RivivePartsEffect restores the normal sprite and
 * fades it in. The two public flags report whether either sequence is still running.
 */
using System.Collections;
using UnityEngine;

public class BossPartsManager : MonoBehaviour {
	
	private BossPartsCtrl bossPartsCtrl;

	private AnimationObject partsObject;

	/// <summary>
	/// Length in seconds of the fly-off tween. It also sets the waits that follow it.
	/// </summary>
	public float destroyAnimeTime = 0.3f;

	private bool isPlayBreakPartsEffect = false;
	public bool IsPlayBreakPartsEffect{
		get{ return isPlayBreakPartsEffect; }
	}
	private bool isPlayRevivePartsEffect = false;
	public bool IsPlayRevivePartsEffect{
		get{ return isPlayRevivePartsEffect; }
	}
	
	public void Init(bool isRevive,BossPartsCtrl bpc){
		bossPartsCtrl = bpc;
		partsObject = new AnimationObject();
		partsObject.Init (gameObject);
	}
	
	/// <summary>
	/// Starts the break coroutine only if one is not already running. A repeated call during the
	/// sequence does nothing. isDestroy makes the part destroy itself after the final fade.
	/// </summary>
	public void BreakPartsEffect(bool isDestroy = false){
		if (!isPlayBreakPartsEffect) {
			isPlayBreakPartsEffect = true;
			StartCoroutine(BreakPartsEffectImpl(isDestroy));
		}
	}
	
	public void RivivePartsEffect(){
		// The sprite is reset to the normal sprite and set to alpha 0, so it stays invisible until
		// ReviveParts fades it in.
		bossPartsCtrl.uiSprite.spriteName = bossPartsCtrl.partsSpriteName;		// スプライト再生成
		var paramEff = new EffectRequestParam(
			EffectID.EFF_PARTS_RECOVER,
			(int)bossPartsCtrl.spritePosition.x, (int)bossPartsCtrl.spritePosition.y,
			0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
		EffectManager.Instance.RequestEffect(paramEff);
		partsObject.ResetTransform();
		bossPartsCtrl.uiSprite.alpha = 0;
		
		isPlayRevivePartsEffect = true;
		StartCoroutine(ReviveParts());
	}
	
	private IEnumerator ReviveParts(){
		// Fades the part sprite to alpha 1 over 1 second. "EndReviveAnime" is passed by name with
		// this as its owner, so renaming that method breaks the link and the revive flag would
		// stay set.
		UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat(
			UIAnimeType.UAT_ALPHA, 1.0f, 1, this, "EndReviveAnime");
		
		// アニメの再生リクエスト
		UIAnimeManager.Instance.RequestAnime(bossPartsCtrl.uiSprite.gameObject, param);

		yield return null;
	}
	
	// パーツ再生完了
	private void EndReviveAnime()
	{
		isPlayRevivePartsEffect = false;
	}

	//演出して　削除するところ
	private IEnumerator BreakPartsEffectImpl(bool isDestroy)
	{

		// 攻撃を受けてるエフェクト
		var paramEffIndication = new EffectRequestParam(
			EffectID.EFF_BROKEN_PARTS_INDICATION,
			(int)bossPartsCtrl.spritePosition.x, (int)bossPartsCtrl.spritePosition.y,
			0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
		// The handle is kept so the loop below can wait until this effect finishes playing.
		int handle = EffectManager.Instance.RequestEffect(paramEffIndication);
		
		// エフェクトが終了するまで待つ
		while (EffectManager.Instance.IsPlayingEffect(handle)) {
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		
		// ひびが入ったエフェクト
		var paramEff = new EffectRequestParam(
			EffectID.EFF_PARTS_BREAK,
			(int)bossPartsCtrl.spritePosition.x, (int)bossPartsCtrl.spritePosition.y,
			0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
		EffectManager.Instance.RequestEffect(paramEff);

		E_SE seLabel = E_SE.BTL_ENM_CRASH;
		// The crash sound is skipped if it is already playing, so several parts breaking together
		// do not stack it.
		if (!SoundManager.Instance.IsPlayingSE(seLabel)) {
			SoundManager.Instance.PlaySE(seLabel, 0.5f);
		}


		Camera cam3d = CameraManager.Instance.Get3DSceneCamera;	// 3Dシーンのカメラ取得

		// 移動先座標算出
		Vector3 viewPos = cam3d.WorldToViewportPoint (transform.position);
		Vector3 toPosViewport = Vector3.zero;
		// The part flies off past the nearer top corner of the view. A part on the right half
		// (viewport x > 0.5) goes to (1.3, 1.3), just beyond the top-right corner. Otherwise it
		// goes to (-0.3, 1.3), beyond the top-left corner.
		if (viewPos.x > 0.5f) {
			toPosViewport = new Vector3(1.3f, 1.3f, transform.position.z);
		}
		else {
			toPosViewport = new Vector3(-0.3f, 1.3f, transform.position.z);
		}

		Vector3 toPos = cam3d.ViewportToWorldPoint (toPosViewport);			// ViewからWorld変換
		// The world target becomes an offset from the parent, and the current local z is kept, so
		// the position tween only moves the part in x and y.
		if (transform.parent != null) {
			toPos -= transform.parent.position;
		}
		toPos.z = transform.localPosition.z;

		// 吹き飛ぶアニメ
		float animeTime = destroyAnimeTime;
		var param = new UIAnimeRequestParamVector (UIAnimeType.UAT_POSITION_3D, animeTime, toPos);
		UIAnimeManager.Instance.RequestAnime (partsObject.AnimeObject, param);
		// Over the same time the part moves, grows to three times its size and fades to alpha 0.
		Vector3 toScl = new Vector3(3.0f, 3.0f, 1.0f);
		var paramS = new UIAnimeRequestParamVector (UIAnimeType.UAT_SCALE, animeTime, toScl);
		UIAnimeManager.Instance.RequestAnime (partsObject.AnimeObject, paramS);
		var paramF = new UIAnimeRequestParamFloat (UIAnimeType.UAT_ALPHA, animeTime, 0.0f);
		UIAnimeManager.Instance.RequestAnime (partsObject.AnimeObject, paramF);
		//アニメが完了するだいぶ前に周囲に飛ぶエフェクト再生開始
		yield return new WaitForSeconds(0.2f);
		
		EffectRequestParam paramEff2 = new EffectRequestParam (
			EffectID.EFF_BROKEN_PARTS_SPLASH,
			UIManager.Instance.ImageWidth / 2, UIManager.Instance.ImageHeight / 2,
			0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null
			);
		EffectManager.Instance.RequestEffect (paramEff2);
		
		// アニメ完了まで待つ
		float restTime = animeTime - 0.2f + 0.05f;	// 少し遅れて再生開始
		yield return new WaitForSeconds(restTime);	// アニメーション完了
		
		// The transform tweened by the fly-off goes back to its starting state before the broken
		// sprite fades in.
		partsObject.ResetTransform ();
		
		// アニメーションさせるのでここでスプライト更新
		UISprite sprite = bossPartsCtrl.uiSprite;
		sprite.spriteName = bossPartsCtrl.breakSpriteName;
		sprite.alpha = 0.0f;
		
		// The part object fades in over 1 s (animeTime2 * 2), and the sprite fades in over 0.5 s.
		float animeTime2 = 0.5f;
		// 実体を現す
		if (isDestroy) {		// 最後のパーツの場合
			// アニメの再生リクエスト
			var paramF1 = new UIAnimeRequestParamFloat (UIAnimeType.UAT_ALPHA, animeTime2 * 2, 1.0f, this, "FinishBreakPartsAnime");
			UIAnimeManager.Instance.RequestAnime(partsObject.AnimeObject, paramF1);
		}
		else {
			// アニメの再生リクエスト
			var paramF1 = new UIAnimeRequestParamFloat (UIAnimeType.UAT_ALPHA, animeTime2 * 2, 1.0f);
			UIAnimeManager.Instance.RequestAnime(partsObject.AnimeObject, paramF1);
		}

		// アニメの再生リクエスト
		var paramF2 = new UIAnimeRequestParamFloat (UIAnimeType.UAT_ALPHA, animeTime2, 1.0f);
		UIAnimeManager.Instance.RequestAnime (sprite.gameObject, paramF2);

		// The flag is cleared as soon as the fades are requested, before they finish.
		isPlayBreakPartsEffect = false;
		yield return null;
	}
	
	private void FinishBreakPartsAnime()
	{
		GameObject.Destroy (gameObject);
	}

}

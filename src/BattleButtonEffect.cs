/*
 * Plays a fading flash on a separate additive sprite each time this button is pressed while the
 * component is enabled. SetAdditiveSprite must be called before any press or
 * ChangeAdditiveSpriteName call, because both of those use the stored sprite without checking it
 * for null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleButtonEffect : MonoBehaviour {

	// 加算ボタンのアルファ用定数(画像)
	private const float toAlphaDefault = 0.2f;
	// 変化後のアルファ値
	private float toAlpha;

	// 加算ボタンスプライト(画像)
	private UISprite additiveSprite;

	// アニメ時間(画像)
	float duration = 0.66f;

	//	加算スプライトのアルファ設定
	public void SetAdditiveSpriteAlpha( float alpha )
	{
		if( additiveSprite != null ) {
			additiveSprite.alpha = alpha;
		}
	}
	//	加算スプライトと変化後のアルファ値を設定
	public void SetAdditiveSprite( UISprite spr, float alphaDst = toAlphaDefault )
	{
        additiveSprite = spr;
		toAlpha = alphaDst;
	}

	//	加算スプライトの画像変更
	public void ChangeAdditiveSpriteName( string spriteName ) {
		additiveSprite.spriteName = spriteName;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//	ボタン押下
	void OnPress( bool isPressed )
	{
		if( enabled && isPressed ) {
			// Each press starts a new coroutine, so rapid presses overlap and each one restarts
			// the flash.
			StartCoroutine( AlphaAnime1st() );
		}
	}
	//	アルファアニメ処理(画像)
	IEnumerator AlphaAnime1st( )
	{
		// Waits one frame before showing the flash.
		yield return null;

		additiveSprite.alpha = toAlpha;
		additiveSprite.gameObject.SetActive( true );

		// Asks UIAnimeManager for an alpha animation on the sprite that lasts duration seconds
		// (0.66).
		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, duration, 0.0f);
		UIAnimeManager.Instance.RequestAnime( additiveSprite.gameObject, paramF );

		yield return null;
	}
}

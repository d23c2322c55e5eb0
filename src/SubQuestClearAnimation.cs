/*
 * Plays a clear stamp: a hand object and an achievement object are enlarged fivefold and then
 * scaled in short frame-timed steps. The coroutine also swaps the hand's sprite name during the
 * sequence. An optional callback runs when the sequence ends.
 */
using UnityEngine;
using System.Collections;

public class SubQuestClearAnimation : MonoBehaviour 
{
	/// <summary>
	/// Durations are counted in 60 fps frames; for example, 10 frames is 10 / 60 ≈ 0.167 s.
	/// </summary>
	private const float SECOND_PER_FRAME = 1.0f / 60.0f;

	public delegate void	FinishSubQuestClearAnimation();

	private 	FinishSubQuestClearAnimation callbackFunc;

	private		GameObject			defHandObj;
	private		UISprite			animationHandUISpr;

	private		GameObject			attainObj;

	public void StartSubQuestClearAnimation( GameObject _defHandObj, GameObject _attainObj, FinishSubQuestClearAnimation func = null )
	{
		callbackFunc = func;
		defHandObj = _defHandObj;
		attainObj = _attainObj;
		// The sprite swaps later in the coroutine change the passed-in hand object itself.
		animationHandUISpr = defHandObj.GetComponent<UISprite>();

		// Both objects start five times larger in X and Y, with Z kept, before the scale-down
		// animations.
		Vector3 defHandScale = defHandObj.transform.localScale;
		defHandObj.transform.localScale = new Vector3( defHandScale.x * 5.0f, defHandScale.y * 5.0f, defHandScale.z );

		Vector3 attainScale = attainObj.transform.localScale;
		attainObj.transform.localScale = new Vector3( attainScale.x * 5.0f, attainScale.y * 5.0f, attainScale.z );

		StartCoroutine( StartSubQuestClearAnimationImpl() );
	}

	private void	CreateAnimationHandObj()
	{
		int posX = 59;
		int posY = 248;
		
		int sizeX = 84;
		int sizeY = 72;
		
		UILayoutSprite layout = new UILayoutSprite
			(
				UILayer.LAYER_MIDDLE,
				"res_prt_hand_01_0",
				posX, posY, sizeX, sizeY
			);
		
		GameObject obj = UIManager.Instance.CreateSprite
			(
				layout,
				null,
				UISprite.Type.Simple
				);

		animationHandUISpr = obj.GetComponent<UISprite>();
	}

	private IEnumerator StartSubQuestClearAnimationImpl()
	{
		Vector3 toScale = new Vector3( 0.2f, 0.2f, 1.0f );

		UIAnimeRequestParamVector param0 = new UIAnimeRequestParamVector
			(
				UIAnimeType.UAT_SCALE,
				SECOND_PER_FRAME * 10.0f,
				toScale
			);
		// The animation is requested before the object is activated, so it appears already
		// animating.
		UIAnimeManager.Instance.RequestAnime( defHandObj, param0 );
		defHandObj.SetActive( true );

		yield return new WaitForSeconds( SECOND_PER_FRAME * 10.0f  );

		// 达成の拡大
		UIAnimeRequestParamVector param1 = new UIAnimeRequestParamVector
			(
				UIAnimeType.UAT_SCALE,
				SECOND_PER_FRAME * 10.0f,
				toScale
			);
		// This 10-frame scale is covered by the 6- and 4-frame waits that follow, so the next
		// request on attainObj starts as it ends.
		UIAnimeManager.Instance.RequestAnime( attainObj, param1 );
		attainObj.SetActive( true );

		// 手のスケール拡大
		Vector3 toHandScale = new Vector3( 0.2f * 6.0f, 0.2f * 6.0f, 1.0f );

		UIAnimeRequestParamVector param2 = new UIAnimeRequestParamVector
			(
				UIAnimeType.UAT_SCALE,
				SECOND_PER_FRAME * 6.0f,
				toHandScale
			);
		UIAnimeManager.Instance.RequestAnime( defHandObj, param2 );

		yield return new WaitForSeconds( SECOND_PER_FRAME * 6.0f );

		// 手のスケール縮小
		toHandScale = new Vector3( 0.8333333f, 0.8333333f, 1.0f );
		param2 = new UIAnimeRequestParamVector
			(
				UIAnimeType.UAT_SCALE,
				SECOND_PER_FRAME * 4.0f,
				toHandScale
			);
		UIAnimeManager.Instance.RequestAnime( defHandObj, param2 );

		yield return new WaitForSeconds( SECOND_PER_FRAME * 4.0f );

		// 達成のスケール拡大
		toHandScale = new Vector3( 0.2f * 6.0f, 0.2f * 6.0f, 1.0f );
		param2 = new UIAnimeRequestParamVector
			(
				UIAnimeType.UAT_SCALE,
				SECOND_PER_FRAME * 6.0f,
				toHandScale
			);
		// The 4- and 2-frame waits that follow add up to this 6-frame scale before attainObj gets
		// its next request.
		UIAnimeManager.Instance.RequestAnime( attainObj, param2 );


		// 手の拡大後
		animationHandUISpr.spriteName = "res_prt_hand_01_0";

		yield return new WaitForSeconds( SECOND_PER_FRAME * 4.0f );
		
		
		// 不透明になる
		animationHandUISpr.spriteName = "res_prt_hand_01_2";
		
		yield return new WaitForSeconds( SECOND_PER_FRAME * 2.0f );

		// 達成のアニメーション
		toScale = new Vector3( 0.8333333f, 0.8333333f, 1.0f );

		param1 = new UIAnimeRequestParamVector
		(
			UIAnimeType.UAT_SCALE,
			SECOND_PER_FRAME * 2.0f,
			toScale
		);
		UIAnimeManager.Instance.RequestAnime( attainObj, param1 );

		yield return new WaitForSeconds( SECOND_PER_FRAME * 2.0f );

		// 透明になる
		animationHandUISpr.spriteName = "res_prt_hand_01_3";

		yield return new WaitForSeconds( SECOND_PER_FRAME * 4.0f );

		// アニメーション終了
		if( callbackFunc != null )
		{
			callbackFunc();
		}
	}

}

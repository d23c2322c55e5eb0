/*
 * Draws a pointing-hand arrow and a pulse effect on the foreground UI layer for tutorials.
 * OnCreate builds both sprites hidden and rotates the hand to the requested direction.
 * SetArrowPosition places the effect at a screen point and derives an animation start point 10
 * units off along the direction. While enabled, Update slides the hand between that start point
 * and the target, and each time it nearly reaches the target it starts a coroutine that scales and
 * fades the effect. OnCreate must run before other calls, which use the created sprites without
 * null checks.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// チュートリアルなどの矢印処理
/// </summary>
public class TutorialArrow : MonoBehaviour 
{
	// 矢印の動きタイプ
	public enum AnimeType
	{
		LT2RB = 0,	// 左上→右下
		RT2LB,		// 右上→左下
		LB2RT,		// 左下→右上
		RB2LT,		// 右下→左上

		MAX_ANIME_TYPE,

		DEFAULT = LT2RB,
		INVALID = -1
	}

	// 矢印の方向
	public enum ArrowDirection
	{
		UP = 0,
		DOWN,
		LEFT,
		RIGHT,
		
		MAX_DIRECTION,
		INVALID = -1
	}

	private GameObject arrowObject      = null;	// 矢印オブジェクト
	private UISprite   arrowEffectSprite   = null;	// 矢印エフェクトオブジェクト
	/// <summary>
	/// Holds the effect's transform as captured at creation; its DefaultScale is the size each
	/// pulse restarts from.
	/// </summary>
	private AnimationObject arrowEffectObject = null;
	private bool       isDispArrow      = false;	// 矢印を表示するかどうか

	private bool       isOnlyEffect     = false;	// エフェクトのみ表示するかどうか

	private ArrowDirection dirType;	// 矢印方向

	// 矢印のアニメーションパターン
	private Vector2 arrowPosition   = Vector2.zero;	// 矢印座標
	private Vector2 animeStartPos   = Vector2.zero;	// 差分アニメ開始位置
	
	public bool IsDispArrow {get{return isDispArrow;}}
	
	
	public void SetOnlyEffect(bool b)
	{
		isOnlyEffect = b;
	}

	public void SetArrowAnimeType( AnimeType anmType )
	{
		// 座標をセットし直す
		SetArrowPosition();
	}

	public void SetArrowPosition( Vector2 pos )
	{
		arrowPosition = pos;

		// 座標をセットし直す
		SetArrowPosition();
	}

	public void SetEffect3DPos(Vector3 pos)
	{
		arrowEffectSprite.transform.position = pos;
	}

	
	/// <summary>
	/// Disabling hides both sprites immediately, while enabling only sets the flag, and Update
	/// activates the sprites on the next frame.
	/// </summary>
	public void SetEnable( bool isEnable )
	{
		if( !isEnable )
		{
			arrowObject.SetActive( isEnable ); 
			arrowEffectSprite.gameObject.SetActive( isEnable ); 
		}
		
		isDispArrow = isEnable;
	}

	/// <summary>
	/// The hand sprite points up by default; DOWN rotates it 180 degrees about Z, LEFT 90 and RIGHT
	/// -90.
	/// </summary>
	public void OnCreate( ArrowDirection dir=ArrowDirection.UP )
	{
		// 矢印スプライト生成
		UILayoutSprite cLayout = new UILayoutSprite( UILayer.LAYER_FOREFRONT,
		                                            "com_prt_hand", 0, 0, 128, 128, true );
		
		cLayout.uiPivot = UIWidget.Pivot.Top;
		arrowObject = UIManager.Instance.CreateSprite( cLayout );
		
		arrowObject.name = "TutorialArrow";
		arrowObject.SetActive( false ); 
		
		dirType = dir;
		
		switch( dir )
		{
		case ArrowDirection.DOWN:
			arrowObject.transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 180);
			break;
		case ArrowDirection.LEFT:
			arrowObject.transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, 90);
			break;
		case ArrowDirection.RIGHT:
			arrowObject.transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, -90);
			break;
		}
		

		// 矢印エフェクトスプライト生成
		UILayoutSprite cEffectLayout = new UILayoutSprite( UILayer.LAYER_FOREFRONT,
		                                                  "com_prt_hand_eff", 0, 0, 128, 128, true );
		GameObject obj = UIManager.Instance.CreateSprite( cEffectLayout );

		obj.name = "TutorialArrowEffect";
		arrowEffectSprite = obj.GetComponent<UISprite>();
		arrowEffectSprite.alpha = 0.0f ; 

		arrowEffectObject = new AnimationObject();
		// Init runs while the sprite is still at its created scale, which becomes the reset scale
		// for every pulse.
		arrowEffectObject.Init(obj);
		
		obj.SetActive( false ); 
		
	}
	
	// 基準座標をセットする
	private void SetArrowPosition()
	{
		// セットする矢印座標をスクリーン座標系で算出
		float x = arrowPosition.x ;
		float y = arrowPosition.y  ;
		// Keeps the effect's current z, so only x and y come from arrowPosition before conversion
		// to world space.
		float z = arrowEffectSprite.transform.localPosition.z ;
		Vector3	screenPoint = new Vector3(x , y , z);
		
		// ワールド座標系に変換
		arrowEffectSprite.transform.localPosition = UIManager.ScreenToWorldPoint(screenPoint);

		//------------------------------
		// アニメの差し引き起点となる座標を設定
		int animeParamA = 0;
		int animeParamS = 0;
		
		switch( dirType )
		{
		case ArrowDirection.UP:
			animeParamS = 10;
			break;
		case ArrowDirection.DOWN:
			animeParamS = -10;
			break;
		case ArrowDirection.LEFT:
			animeParamA = 10;
			break;
		case ArrowDirection.RIGHT:
			animeParamA = -10;
			break;
		}
		
		// The offset is 10 units in y for UP (+) and DOWN (−) and in x for LEFT (+) and RIGHT (−);
		// for UP with target (200, 300) the start is (200, 310), and the hand moves from there to
		// the target.
		animeStartPos = new Vector2( arrowPosition.x + animeParamA, arrowPosition.y + animeParamS );
	}
	
	// エフェクト開始
	private IEnumerator StartDispArrowEffect()
	{
		// Each pulse restarts from the default scale at alpha 0. It grows to 1.2 over 0.2 s while
		// fading in over about 0.067 s, and after 0.1 s it fades out over 0.2 s.
		Vector3 nowScale = arrowEffectObject.DefaultScale;
		arrowEffectSprite.gameObject.transform.localScale = nowScale;
		arrowEffectSprite.alpha = 0 ; 

		float animeTime = 0.2f;

		//--------------------
		Vector3 toScl = new Vector3( 1.2f, 1.2f, 1 );
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, animeTime, toScl);
		UIAnimeManager.Instance.RequestAnime(arrowEffectSprite.gameObject, param);
		
		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, animeTime/3, 1.0f);
		UIAnimeManager.Instance.RequestAnime(arrowEffectSprite.gameObject, paramF);

		yield return new WaitForSeconds( animeTime/2);


		// FinishDispArrowEffect is named here together with this. It is the only place that clears
		// isRequestArrowEffect, so no new pulse starts until it runs.
		UIAnimeRequestParamFloat paramF2 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, animeTime, 0.0f, this, "FinishDispArrowEffect");
		UIAnimeManager.Instance.RequestAnime(arrowEffectSprite.gameObject, paramF2);

		yield return null; 
	}

	// エフェクトを表示するかどうか
	private bool isRequestArrowEffect = false ;
	
	
	// エフェクトの表示終わり
	private void FinishDispArrowEffect()
	{
		isRequestArrowEffect = false;
	}
	
	private void Update()
	{
		if( isDispArrow )
		{
			if( !arrowObject.activeSelf )
			{
				arrowObject.SetActive( true );
			}
			
			
			// In effect-only mode, the hand is switched back off in the same frame it was
			// activated, so only the effect shows.
			if( isOnlyEffect  )
			{
				arrowObject.SetActive( false );
			}
			
			//====================
			// エフェクト表示
			if( !arrowEffectSprite.gameObject.activeSelf )
			{
				arrowEffectSprite.gameObject.SetActive( true ); 
			}
			
			//====================
			// 差分アニメ
			float t = Mathf.PingPong( ( Time.time*2 ) , 1.0f );
			float x = arrowPosition.x * t + (1.0f-t) * animeStartPos.x;
			float y = arrowPosition.y * t + (1.0f-t) * animeStartPos.y;
			// zの値を変更しない
			float z = arrowObject.transform.localPosition.z ;

			Vector3	screenPoint = new Vector3( x, y, z );
			
			// A pulse is requested only near the target (t above 0.95) and only while no earlier
			// pulse is pending.
			if( t > 0.95f && !isRequestArrowEffect )
			{
				isRequestArrowEffect = true;
				StartCoroutine( StartDispArrowEffect() ); 
			}
			
			//--------------------
			// worldPointへ座標系変換
			arrowObject.transform.localPosition = UIManager.ScreenToWorldPoint(screenPoint);
		}
	}
}

/*
 * Drives an HP gauge slider toward a target ratio at a fixed rate and recolors it by how full it
 * is. Init sets the start and target values together. UpdateGaugeValue sets a new clamped target
 * and takes the gauge's current value as the start. FixedUpdate then moves the slider a constant
 * step until it reaches the target. Color changes happen only after SetColorChangeType has been
 * given a type other than TYPE_INVALID.
 */
using UnityEngine;

public class BattleHpGauge : MonoBehaviour {

	//	体力ゲージの種類
	public enum ColorChangeType
	{
		TYPE_INVALID = -1,
		TYPE_PLAYER,
		MAX_TYPE,
	}

	//	基本は4色判定
	private enum GaugeColorType
	{
		COLOR_0,
		COLOR_1,
		COLOR_2,
		COLOR_3,

		MAX_COLOR_TYPE
	}

	//	体力ゲージ
	private UISlider hpGauge = null;

	//	体力ゲージの色
	private Color[] GaugeColor = new Color[]{
		UIManager.GetColorFromRGB( 75 , 204 , 252 ),
		UIManager.GetColorFromRGB( 245 , 255 , 86 ),
		UIManager.GetColorFromRGB( 255 , 175 , 36 ),
		UIManager.GetColorFromRGB( 255 , 52 , 52 )
	};

	//	ゲージの値操作用
	private float toValue = 1.0f;
	private float nowValue = 1.0f;

	//	アニメーションにかかる時間(秒で指定)
	private float animeTime =  0.35f;

	//	ゲージの種類
	private ColorChangeType colorChangeType = ColorChangeType.TYPE_INVALID;

	//	初期化
	public void Init( UISlider gauge, float defVal = 1.0f )
	{
		hpGauge = gauge;

		if( hpGauge != null ) {
			toValue = defVal;
			nowValue = defVal;
			hpGauge.value = defVal;
		}
	}

	//	ゲージの値を更新する
	//	val: 0.0 ~ 1.0
	public void UpdateGaugeValue( float val )
	{
		if( hpGauge != null ) {
			val = Mathf.Clamp (val, 0, 1);
			//		この時点ではまだ変化前の値
			nowValue = hpGauge.value;

			//		ここから数値を変更する
			toValue = val;
		}
	}

	//	毎フレーム処理(値可変)
	void FixedUpdate()
	{
		if( hpGauge != null ) {
			float diff = toValue - hpGauge.value;
			if( diff < 0.0f || 0.0f < diff ) {
				// The step is proportional to the whole change, so any change takes about
				// animeTime. For example, going from 1.0 to 0.5 with fixedDeltaTime 0.02 gives a
				// step of about -0.0286, roughly 18 steps.
				float addVal = ((float)(toValue - nowValue) * Time.fixedDeltaTime / animeTime);

				// Clamping at toValue keeps the value from overshooting the target, so diff
				// reaches 0 and the animation stops.
				hpGauge.value	 = ( addVal < 0.0f ) ? Mathf.Clamp( (float)(hpGauge.value + addVal), toValue, 1.0f ) : 
					Mathf.Clamp( (float)(hpGauge.value + addVal), 0.0f, toValue );

				UpdateColor( hpGauge.value );
			}
		}
	}

	//	ゲージの色を更新する
	void UpdateColor( float ratio )
	{
		if( null == hpGauge ) {
			return;
		}

		//	色変化のタイプ未定の場合は処理しない
		if( colorChangeType == ColorChangeType.TYPE_INVALID ) {
			return;
		}

		if( ratio < 0.0f || 1.0f < ratio ) {
			return;
		}

		//	ゲージの色
		GaugeColorType type = GaugeColorType.COLOR_0;
		// The bands are quarters of the gauge, so a ratio of 0.3 picks COLOR_2.
		if( ratio < 0.25f ) {
			type = GaugeColorType.COLOR_3;
		} else if( ratio < 0.5f ) {
			type = GaugeColorType.COLOR_2;
		} else if( ratio < 0.75f ) {
			type = GaugeColorType.COLOR_1;
		} else {
			type = GaugeColorType.COLOR_0;
		}

		Color col = GaugeColor[(int)type];

		UIManager.SetGaugeColor( hpGauge.gameObject, col );
	}

	//	色変化のタイプ指定
	public void SetColorChangeType( ColorChangeType type )
	{
		colorChangeType = type;
	}
}

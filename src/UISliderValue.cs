/*
 * Animates a UISlider toward an integer target at a pace set by MAX_ANIME_TIMER. Init sets the
 * range and the start value. The add, subtract and set calls only choose a target, and Update
 * steps the current value toward it each frame; ResetValue jumps there at once. The slider shows
 * the value divided by maxValue.
 */
using UnityEngine;

public class UISliderValue : MonoBehaviour {

	private int aimValue;
	/// <summary>
	/// Distance to the target at the moment it was set; keeping it fixed keeps the per-frame step
	/// the same for the whole animation.
	/// </summary>
	private int diffValue;
	
	private UISlider uiSlider;
	
	private const float MAX_ANIME_TIMER = 0.5f;// アニメーションに使う時間
	
	// 属性
	public int minValue { get; protected set; }
	public int maxValue { get; protected set; }
	public int nowValue { get; protected set; }
	
	public void Init(int now, int min, int max)
	{
		this.uiSlider = gameObject.GetComponent<UISlider>();
		
		this.nowValue = now;
		this.minValue = min;
		this.maxValue = max;
		
		// Example: min 5 and max 3 become max 6.
		if(this.maxValue <= 0 || this.minValue > this.maxValue) {
			Debug.LogError ("最大値が最小値よりも小さい、もしくは最大値が負の値のため");
			this.maxValue = this.minValue + 1;
		}
		
		if(this.minValue > this.nowValue || this.nowValue > this.maxValue) {
			Debug.LogError(string.Empty);
			this.nowValue = this.maxValue;
		}
		
		this.aimValue = this.nowValue; 
	}
	
	
	public void AddValue(int value)
	{
		if(value < 0) {
			Debug.LogWarning("引き数が負のため何もせずに抜けます");
			return;
		}
		
		this.aimValue = Mathf.Clamp(this.nowValue + value, this.minValue, this.maxValue);
		this.diffValue = this.aimValue - this.nowValue;
	}
	
	public void SubValue(int value)
	{
		if(value < 0) {
			Debug.LogWarning("引き数が負のため何もせずに抜けます");
			return;
		}
		
		this.aimValue = Mathf.Clamp(this.nowValue - value, this.minValue, this.maxValue);
		this.diffValue = this.aimValue - this.nowValue;
	}
	
	// 外部から値をセットする
	public void SetValue(int value)
	{
		this.aimValue = Mathf.Clamp(value, this.minValue, this.maxValue);
		this.diffValue = this.aimValue - this.nowValue;
	}

	public void ResetValue(int value)
	{
		this.nowValue = Mathf.Clamp(value, this.minValue, this.maxValue);
		this.aimValue = this.nowValue;
		this.diffValue = 0;
		this.uiSlider.value = (float)this.nowValue / this.maxValue;
	}
	
	void Update () 
	{
		// 何もすることが無い場合は即抜け
		if(this.aimValue == this.nowValue) {
			return;
		}
		
		//RealTimeなのでTime.deltaTimeを利用する
		float addVal = (Time.deltaTime / MAX_ANIME_TIMER) * this.diffValue;
		
		// Example: diffValue 100 with a 0.016 s frame gives addVal 3.2, so the slider shows the
		// unrounded position and the value then moves 3.
		float slideVal = ( this.nowValue + addVal ) / this.maxValue;
		// 更新
		this.uiSlider.value = slideVal;
		
		int step = (int)addVal;
		// Steps smaller than 1 are raised to plus or minus 1, so the value always reaches the
		// target.
		if(step == 0) {
			step = (this.aimValue > this.nowValue) ? 1 : -1;
		}
		this.nowValue += step;
		if((step > 0 && this.nowValue > this.aimValue) || (step < 0 && this.nowValue < this.aimValue)) {
			this.nowValue = this.aimValue;
		}
		if(this.nowValue == this.aimValue) {
			this.uiSlider.value = (float)this.nowValue / this.maxValue;
		}
	}
}

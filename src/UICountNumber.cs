/*
 * Animates a UILabel from a start value toward a target, stepping at most once every delay
 * seconds, with optional click-to-jump and fade-out. SetNumber fixes the start (nowNumber and
 * toNumber) and the target (dispNumber) and picks the direction. The virtual Update then moves
 * nowNumber toward dispNumber and writes it to the label. With auto-fade on, reaching the target
 * chains two alpha requests through UIAnimeManager, ending in EndDisp, which resets the number to
 * 0 and clears IsAnimating.
 */
using UnityEngine;

/// <summary>
/// 生の数字を徐々に流す
/// </summary>
public class UICountNumber : MonoBehaviour
{
	uint				dispNumber;
	uint				nowNumber;				// 変更される保険の値。
	
	/// <summary>
	/// Start value of the current run. The step is proportional to dispNumber minus this, so it
	/// stays constant throughout the run.
	/// </summary>
	int					toNumber;				// 補正用
	float				nextTime;				// 次の数字に変わるタイミング	
	protected UILabel label;					// 動かしたい番号

	private float		delay					= 0.01f;
	private bool		isEnableSkip			= true;				// スキップ可能かどうか
	private float		MaxAnimeTime			= 0.5f;				// 経験値アニメーションが終わるまで、waitしてくれないので、自分で作る。
	
	private bool		isEnableAutoFade;								// 表示完了時、フェードさせる
	private bool		isFadeStart;									// フェードしたか
	private bool		isToPlus				= true;					// 今から、増やすか、減らすか　
	private int			addNumber;										// 足しとく数
	private bool		isAnimating				 = false;				// 動いている最中にtrue;

	public void Init(UILabel lbl, int num, float animeTime, bool isSkip, bool isFade )
	{
		label = lbl;
		dispNumber = (uint)num;
		nowNumber = dispNumber;
		toNumber	= (int)nowNumber;
		isEnableSkip = isSkip;
		isEnableAutoFade = isFade;

		//dispNumberの値をlabelに反映させる。
		label.text = dispNumber.ToString();
		// 元の値に戻しておく。0の状態になっていてほしい。10を基準にしているので
		label.alpha = 0;

		MaxAnimeTime = animeTime;
	}

	public void SetNumber(uint toNo, uint fromNo, bool _isAddNumber, bool isWait)
	{
		// A subtract run, or a target that reads negative as an int, restarts the target from 0.
		// An add run piles toNo onto the previous target, so 100 and then 50 give a target of 150.
		if( (int)dispNumber < 0 || !_isAddNumber )
		{
			dispNumber = 0;
			label.text = dispNumber.ToString();
		}

		nowNumber = fromNo;
		toNumber	= (int)nowNumber;
		dispNumber = dispNumber + toNo;
		IsWait = isWait;
		
		isDispNumber = true;
		nextTime = 0.0f;
		isFadeStart = false;
		isAnimating = true;
		label.alpha = 1;

		// Direction comes from the signed difference: a target of 100 from 0 counts up, and an
		// equal start and target count as down.
		if((int)(dispNumber - nowNumber) > 0)
		{
			isToPlus = true;
		}
		else
		{
			isToPlus = false;
		}
	}

	public void SetNumber(uint num, bool isAddNumber, bool isWait)
	{
		SetNumber(num, 0, isAddNumber, isWait);
	}

	public void SetNumber(uint num, bool isWait = false)
	{
		SetNumber(num, true, isWait);
	}

	// 数を初期化
	public void ResetCount()
	{
		dispNumber = 0;
		label.text = dispNumber.ToString();
		nowNumber = 0;
		toNumber	= (int)nowNumber;
		label.alpha = 0;
	}
	/// <summary>
	/// 現在の演出が終わるまで、次の処理を移動させないフラグ。trueなら、次の演出が始まるのをとめる。
	/// </summary>
	/// <value><c>true</c> if this instance is l; otherwise, <c>false</c>.</value>
	public bool IsWait
	{
		get;
		set;
	}
	/// <summary>
	/// 演出中かどうかのフラグ
	/// </summary>
	/// <value><c>true</c> if this instance is l; otherwise, <c>false</c>.</value>
	public bool IsAnimating
	{
		get{ return isAnimating; }
	}
	/// <summary>
	/// UILabel.
	/// </summary>
	/// <value>The ui label.</value>
	public UILabel uiLabel {
		get { return label; }
	}
	/// <summary>
	/// 数字を表示(再生)するかどうか
	/// </summary>
	/// <value>The is disp number.</value>
	public bool isDispNumber{
		get;
		protected set;
	}

	public uint NowNumber
	{
		get{ return nowNumber; }
		set{ nowNumber = value; }
	}
	/// <summary>
	/// 足していくかどうか、falseはマイナスになっていくほうのフラグ
	/// </summary>
	/// <value><c>true</c> if this instance is to plus; otherwise, <c>false</c>.</value>
	public bool IsToPlus
	{
		get{ return isToPlus; }
	}
	/// <summary>
	/// 数字をスキップ可能かどうか
	/// </summary>
	/// <value><c>true</c> if this instance is skip; otherwise, <c>false</c>.</value>
	public bool IsEnableSkip
	{
		get{ return isEnableSkip; }
		protected set{ isEnableSkip = value; }
	}
	/// <summary>
	/// 足す値の数字
	/// </summary>
	/// <value>The add number.</value>
	public int AddNumber
	{
		get{ return addNumber; }
	}
	/// <summary>
	/// ワーク
	/// </summary>
	/// <value>The disp number.</value>
	public uint DispNumber
	{
		get
		{
			return dispNumber;
		}
		protected set
		{
			dispNumber = value;
		}
	}
	/// <summary>
	/// 表示の最後。
	/// </summary>
	void EndPreDisp()
	{
		// Second stage of auto-fade: requests alpha 0 over MaxAnimeTime, passing this component
		// and the name EndDisp. The guard drops the request once the run has ended.
		if(!isAnimating)
		{
			return;
		}

		UIAnimeRequestParamFloat	requestParam
		= new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, MaxAnimeTime, 0.0f, this, "EndDisp");
		
		UIAnimeManager.Instance.RequestAnime(uiLabel.gameObject, requestParam);
	}

	void EndDisp()
	{
		if(!isAnimating)
		{
			return;
		}

		// 表示完了からフェードする場合、完了処理
		if(isFadeStart)
		{
			// Only a run that started its fade reaches this reset. Clearing isDispNumber stops
			// Update, and clearing isAnimating lets IsAnimating report the end.
			dispNumber = 0;
			nowNumber = 0;
			toNumber	= (int)nowNumber;
			label.text	= dispNumber.ToString();
			isDispNumber = false;
			isAnimating = false;
		}
	}

	bool IsEnableAddValue()
	{
		bool result = false;
		if (isToPlus)
		{
			// True while the count has not yet reached the target in its direction; false once
			// they are equal.
			result = (nowNumber < dispNumber);
		}
		else
		{
			result = (nowNumber > dispNumber);
		}

		return result;
	}


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (!isDispNumber || IsWait)
		{
			return;
		}
		
		// A click while still counting jumps straight to the target if skipping is enabled.
		if (Input.GetMouseButtonDown(0) && IsEnableAddValue() && isEnableSkip )
		{
			nowNumber = dispNumber;
		}
		
		if (Time.time > nextTime)
		{
			if (IsEnableAddValue())
			{
				if (isToPlus)
				{
					// Step = (target - start) × deltaTime / MaxAnimeTime, at least 1 upward or -1
					// downward. Example: 0→100 with MaxAnimeTime 0.5 and a 0.016 s frame gives
					// 3.2, truncated to 3; 100→70 gives -0.96, which is clamped to -1.
					addNumber = (int)Mathf.Max( ((dispNumber - toNumber) * Time.deltaTime / MaxAnimeTime), 1.0f );
				}
				else
				{
					addNumber = (int)Mathf.Min( ((dispNumber - toNumber) * Time.deltaTime / MaxAnimeTime), -1.0f );
				}
				
				if (addNumber > 0)
				{
					// Both branches clamp to the target so the last step never overshoots it.
					nowNumber = (uint)Mathf.Min( (nowNumber + addNumber), dispNumber );
				}
				else
				{
					nowNumber = (uint)Mathf.Max( (float)( nowNumber + addNumber), dispNumber );
				}
			}

			// Auto-fade requests alpha 1 over twice MaxAnimeTime, passing the name EndPreDisp.
			// isFadeStart keeps the request from repeating on later ticks.
			if (isEnableAutoFade && !isFadeStart && nowNumber == dispNumber )
			{
				isFadeStart	= true;
				
				UIAnimeRequestParamFloat	requestParam
				= new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, MaxAnimeTime*2.0f, 1.0f, this, "EndPreDisp");
				
				UIAnimeManager.Instance.RequestAnime(uiLabel.gameObject, requestParam);
			}
			else if (!isEnableAutoFade && nowNumber == dispNumber )
			{
				// Without auto-fade, the run simply ends once the target is shown.
				isAnimating = false;
			}

			label.alpha = 1.0f;
			label.text = nowNumber.ToString();
			nextTime = Time.time + delay;
		}		
	}
}

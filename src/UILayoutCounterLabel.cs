/*
 * Holds creation parameters for a counting label: it extends UILayoutLabel, passing empty text
 * plus any size, position, box, effect and color to the matching base constructor. It keeps the
 * count number, a skip flag, an auto-fade flag and a counting duration. Every constructor ends in
 * InitImpl, the only place the number and both flags are set, while AnimeTime alone can be changed
 * afterwards.
 */
using UnityEngine;

/// <summary>
/// カウントラベル用UIレイアウトを扱っているクラス
/// </summary>
public class UILayoutCounterLabel : UILayoutLabel
{
	/// <summary>
	/// Placeholder -1 that every constructor overwrites through InitImpl.
	/// </summary>
	private int countNumber = -1;
	private bool isEnableSkip = true;
	private bool isEnableAutoFade;		// 後半でAutoFadeさせるかどうか
	/// <summary>
	/// Seconds spent adding up the number, defaulting to 0.2 and changed only through AnimeTime.
	/// </summary>
	private float animeTime = 0.2f;

    /// <summary>
    /// 初期化用のデフォルトコンストラクタ
    /// </summary>
    /// <param name="lyr">UIのレイヤー情報</param>
    /// <param name="lblMsg">ラベルに表示する数値</param> 
    public UILayoutCounterLabel(UILayer lyr, int lblMsg )
		: base(lyr, string.Empty )
	{
		// The base label gets empty text, since the number is kept here in countNumber; the two
		// shortest constructors default to skip enabled and auto-fade disabled.
		InitImpl(lblMsg,true, false);
	}

    /// <summary>
    /// 初期化用のコンストラクタ
    /// </summary>
    /// <param name="lyr">UIのレイヤー情報</param>
    /// <param name="lblMsg">ラベルに表示する数値</param>
    /// <param name="size">文字のフォントサイズ</param>
    public UILayoutCounterLabel(UILayer lyr, int lblMsg, int size )
		: base(lyr, string.Empty, size )
	{
		InitImpl(lblMsg, true, false);
	}

	public UILayoutCounterLabel(UILayer lyr, int lblMsg, int size, bool skip, bool autoFade)
		: base(lyr, string.Empty, size )
	{
		InitImpl(lblMsg, skip, autoFade);
	}

    public UILayoutCounterLabel(UILayer lyr, int lblMsg, int size, bool skip, bool autoFade, int x, int y)
		: base(lyr, string.Empty, size, x, y)
    {
		InitImpl(lblMsg, skip, autoFade);
    }

    public UILayoutCounterLabel(UILayer lyr, int lblMsg, int size, bool skip, bool autoFade, int x, int y, int w, int h)
		: base(lyr, string.Empty, size, x, y, w, h)
    {
		InitImpl(lblMsg, skip, autoFade);
    }

	public UILayoutCounterLabel(UILayer lyr, int lblMsg, int size, bool skip, bool autoFade, int x, int y, UILabelEffect eff, Color col)
		: base(lyr, string.Empty, size, x, y, eff, col)
	{
		InitImpl(lblMsg, skip, autoFade);
	}

	public UILayoutCounterLabel(UILayer lyr, int lblMsg, int size, bool skip, bool autoFade, int x, int y, int w, int h, UILabelEffect eff, Color col)
		: base(lyr, string.Empty, size, x, y, w, h, eff, col)
	{
		InitImpl(lblMsg, skip, autoFade);
	}

	/// <summary>
	/// ラベル内に設定されたカウント用数値情報
	/// </summary>
	/// <value>The count number.</value>
	public int CountNumber
	{
		get {
			return this.countNumber;
		}
	}

	/// <summary>
	/// 途中で強制的にカウント数値を飛ばすことができるかどうか
	/// </summary>
	public bool IsEnableSkip
	{
		get {
			return this.isEnableSkip;
		}
	}	
	public bool IsEnableAutoFade
	{
		get {
			return this.isEnableAutoFade;
		}
	}

	/// <summary>
	/// 数値加算にかける時間.アニメーション全体にかかる時間ではない。
	/// </summary>
	/// <value>The animation time.</value>
	public float AnimeTime
	{
		get {
			return this.animeTime;
		}
		set {
			this.animeTime = value;
		}
	}
    
    /// <summary>
    /// 初期化用
    /// </summary>
    /// <param name="num">表示する数値.</param>
    /// <param name="skip">数値表示の強制停止ができるかどうか.</param>
    /// <param name="fade">フェードアニメ付きま数値表示.</param>
    private void InitImpl(int num, bool skip, bool fade)
	{
		this.countNumber = num;
		this.isEnableSkip = skip;
		this.isEnableAutoFade = fade;
	}
};

using UnityEngine;

/// <summary>
/// 公開済みのプロパティ(SetMessageは別物だが)
/// UISendMessage.IsWait,UISendMessage.IsLastPage,UISendMessage.IsMessageSending
/// </summary>
/// <description>
/// テキストを順番に表示する
/// </description>
public class UISendMessage : MonoBehaviour
{
	/// <summary>
	/// Seconds between typing steps; each step adds two characters.
	/// </summary>
	float delay = 0.01f;
	
	string[] messages = null;
	int nowMsgLength = 0;
	float nextTime = 0.0f;
	UILabel label;
	int nowPage = 0;
	bool isEnableSkip = true;
	
	
	/// <summary>
	/// 表示対象コンポーネントを初期化する
	/// </summary>
	public void Init(UILabel lbl, string[] msg, bool isSkip)
	{
		this.label = lbl;
		this.messages = msg;
		this.isEnableSkip = isSkip;
		this.nowPage = 0;
	}
	
	/// <summary>
	/// 表示するメッセージを変更する
	/// </summary>
	/// <param name="msg">変更するメッセージ</param>
	/// <param name="isWait">メッセージの表示完了まで操作させるか</param>
	public void SetMessage(string[] msg, bool isWait)
	{
		this.messages = msg;
		// While IsWait is true, Update returns at once, so typing and page turns pause until the
		// caller clears it.
		this.IsWait = isWait;
		this.SetMessageImpl();
	}
	
	/// <summary>
	/// 表示するメッセージを変更する
	/// </summary>
	/// <param name="msg">変更するメッセージ</param>
	/// <param name="isWait">メッセージの表示完了まで操作させるか</param>
	public void SetMessage(string msg, bool isWait)
	{
		this.messages = new string[]{msg};
		this.IsWait = isWait;
		this.SetMessageImpl();
	}
	
	/// <summary>
	/// タッチを受け付けているか
	/// </summary>
	/// <value>キーの状態。trueの場合はタッチを受け付けない</value>
	/// <remarks>SetMessage呼び出し時に切り替わる</remarks>
	public bool IsWait { get;set;}
	
	/// <summary>
	/// 最後のメッセージページか
	/// </summary>
	public bool IsLastPage
	{
		get 
		{
			// Throws while messages is null; with an empty array it compares against -1 and is
			// false.
			return this.nowPage == this.messages.Length - 1;
		}
	}
	
	/// <summary>
	/// 現在のページのメッセージ送り中か
	/// </summary>
	/// <value><c>true</c> if this instance is message sending; otherwise, <c>false</c>.</value>
	public bool IsMessageSending
	{
		get
		{
			return this.nowMsgLength < this.messages[nowPage].Length;	
		}
	}
	
	/// <summary>
	/// メッセージを設定する実装
	/// </summary>
	void SetMessageImpl()
	{
		this.nextTime = 0.0f;
		this.nowMsgLength = 0;
		this.nowPage = 0;
		// Starts the label empty so no text from the previous message shows before the first tick.
		this.label.text = string.Empty;
	}
	
	void Start()
	{
		this.nextTime = 0.0f;
		this.nowMsgLength = 0;
		this.nowPage = 0;
	}
	
	
	void Update()
	{
		if (this.messages == null || this.IsWait)
		{
			return;
		}
		
		// クリックされた時に強制的に全文表示
		if (Input.GetMouseButtonDown(0) )
		{
			// 表示中
			if (this.nowMsgLength < this.messages[this.nowPage].Length )
			{
				// 全表示
				if (this.isEnableSkip)
				{
					// A tap while typing jumps to the full page only when skipping is enabled;
					// otherwise the tap is ignored.
					this.nowMsgLength = this.messages[this.nowPage].Length;
				}
			}
			// 表示完了済み
			else
			{
				// ページ送り
				if (this.nowPage + 1 < this.messages.Length)
				{
					this.nowPage += 1;
					this.nextTime = 0.0f;
					this.nowMsgLength = 0;
				}
			}
		}
		
		// timer
		if(Time.time > this.nextTime) {
			// 表示
			if (this.nowMsgLength < this.messages[this.nowPage].Length) {
				// Example: a 5-character page shows 2, 4, then 5 characters, clamped so Substring
				// stays in range.
				this.nowMsgLength = Mathf.Min(this.nowMsgLength + 2, this.messages[this.nowPage].Length);
			}
			this.label.text = messages[this.nowPage].Substring(0, this.nowMsgLength);
			this.nextTime = Time.time + this.delay;
		}
	}
}

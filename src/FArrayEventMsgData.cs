using UnityEngine;

/// <summary>
/// イベントメッセージの1行
/// </summary>
public class FEventMsgData : FixBase
{
	private string m_message = string.Empty;		// メッセージ

	public FEventMsgData(string _line)
	{
		if (_line != null)
		{
			string[] line = _line.Split('\t');
			m_id = ParseInt32(line, 0);
			m_message = line[1].Replace("\\n", "\n");
		}
	}

	public string Message
	{
		get { return m_message; }
	}
}

/// <summary>
/// イベントメッセージ (bundle T_EV_MSG_nnnnn, text asset of the same name)
/// UTF-8 text, TAB separated, one message a line; line 0 is a header and is skipped:
///   id	message
/// id:      the MSG_ID the event script (FArrayEventScriptData) gives to MsgShow and Choices.
/// message: the text; a backslash followed by n becomes a line break.
/// </summary>
public class FArrayEventMsgData : FixArrayBase
{
	public FArrayEventMsgData()
	{
	}

	public void SetData(TextAsset _text)
	{
		SetData(_text, null);
	}

	/// <summary>
	/// An unknown ID gives an empty message.
	/// </summary>
	public string GetMessage(int _id)
	{
		FEventMsgData data = FindByID(_id) as FEventMsgData;
		if (data != null) return data.Message;
		return string.Empty;
	}

	protected override FixBase CreateData(string _line)
	{
		return new FEventMsgData(_line);
	}
}

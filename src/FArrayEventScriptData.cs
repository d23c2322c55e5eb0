using UnityEngine;
using System;

/// <summary>
/// イベントスクリプトの1コマンド
/// </summary>
public class FEventScriptData : FixBase
{
	private EventCommand.eEventCommand	m_command = EventCommand.eEventCommand.Invalid;	// コマンド
	private int[]						m_args = new int[0];							// 引数

	public FEventScriptData(string _line)
	{
		if (_line != null)
		{
			string[] line = _line.Split('\t');
			m_id = ParseInt32(line, 0);
			m_command = (EventCommand.eEventCommand)Enum.Parse(typeof(EventCommand.eEventCommand), line[1], true);
			m_args = new int[line.Length - 2];
			for (int i = 0; i < m_args.Length; ++i)
			{
				m_args[i] = ParseInt32(line, i + 2);
			}
		}
	}

	public EventCommand.eEventCommand CommandID
	{
		get { return m_command; }
	}

	/// <summary>
	/// An argument past the end of the row reads as -1, the script's "none".
	/// </summary>
	public int GetArgument(int _n)
	{
		return (0 <= _n && _n < m_args.Length) ? m_args[_n] : -1;
	}
}

/// <summary>
/// イベントスクリプト (bundle EV_SCRIPT_nnnnn, text asset of the same name)
/// UTF-8 text, TAB separated, one command a line; line 0 is a header and is skipped:
///   index	command	arg0	arg1	arg2	arg3
/// index:   the command's position, 0 to N-1 with no gaps; EventManager runs them in this order.
///          Jump and Choices targets count commands from 1: target T continues at index T - 1.
/// command: an EventCommand.eEventCommand name (MsgShow) or its number (2).
/// args:    integers, as many as the command takes; -1 means none (no background, no BGM).
///   Init          BG_ID BGM_ID              MsgShow       CHARA_ID MSG_ID SPEAKER(EventDefs.eDispSpakerName)
///   MsgHide       -                         CharaShow     POS CHARA_ID(T_NPC) FACE_ID ANIME
///   CharaHide     POS ANIME                 Wait          TIME(ms)
///   BGM           BGM_ID(E_BGM)             SE            SE_ID(E_SE)
///   Shake         EventDefs.eScreenEffect   BG            BG_ID
///   Choices       JUMP_1 JUMP_2 MSG_ID      Jump          JUMP_INDEX
///   TutorialStill STILL_ID                  MiniStillShow MINI_STILL_ID
///   MiniStillHide -                         EffectPlay    EFFECT_ID POS_X POS_Y
///   EffectRemove  EFFECT_ID                 End           -
/// MSG_ID is a row ID of the event's message table (FArrayEventMsgData).
/// </summary>
public class FArrayEventScriptData : FixArrayBase
{
	public FArrayEventScriptData()
	{
	}

	public void SetData(TextAsset _text)
	{
		SetData(_text, null);
	}

	public new FEventScriptData FindByID(int _id)
	{
		return base.FindByID(_id) as FEventScriptData;
	}

	/// <summary>
	/// A missing index gives Invalid, which EventCommand treats as finished at once.
	/// </summary>
	public EventCommand.eEventCommand GetCommandID(int _index)
	{
		FEventScriptData data = FindByID(_index);
		if (data != null) return data.CommandID;
		return EventCommand.eEventCommand.Invalid;
	}

	public int GetArgument(int _index, int _n)
	{
		FEventScriptData data = FindByID(_index);
		if (data != null) return data.GetArgument(_n);
		return -1;
	}

	protected override FixBase CreateData(string _line)
	{
		return new FEventScriptData(_line);
	}
}

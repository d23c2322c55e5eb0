/*
 * Holds, for one event choice button, its slot number and the command index to jump to, which
 * EventMsgWindow copies into the command on click.
 */
using UnityEngine;

public class EventChoiceComponent : MonoBehaviour {

	//===============================
	// Variable(Private)
	//===============================
	private int m_nIndex = 0;					// コンポーネント自信の登録数
	private int m_nJumpIndex = 0;				// 選択肢にした場合にジャンプする場所

	//===============================
	// Property
	//===============================
	public int Index
	{
		get { return this.m_nIndex; }
		set { this.m_nIndex = value; }
	}

	public int JumpIndex
	{
		get { return m_nJumpIndex; }
		set { m_nJumpIndex = value; }
	}
}

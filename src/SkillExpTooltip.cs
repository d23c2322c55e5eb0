/*
 * Holds the skill id, experience text and sprite name for one skill icon. Presses and releases go
 * to the shared SkillExpTooltipManager, which Init must set before any press. The manager polls
 * IsPressedBtn to learn which icon the pointer is over.
 */
using UnityEngine;

public class SkillExpTooltip : MonoBehaviour
{
	private SkillExpTooltipManager	skillExpTooltipMgr;

	private	int			_skillID	= -1;
	private	string		skillExpLabel = string.Empty;
	private	string		_spriteName	= string.Empty;

	public void Init(SkillExpTooltipManager tooltipMgr)
	{
		this.skillExpTooltipMgr	= tooltipMgr;
	}

	public string SkillExp
	{
		get { return this.skillExpLabel; }
		set { this.skillExpLabel = value; }
	}

	public int SkillID
	{
		get { return this._skillID; }
		set { this._skillID = value;}
	}

	public string SpriteName
	{
		get { return this._spriteName; }
		set { this._spriteName = value; }
	}

	/// <summary>
	/// Only toggles the manager's pressed state. The manager finds the icon under the pointer
	/// itself, so a press on one icon covers dragging to another.
	/// </summary>
	private void OnPress(bool isPress)
	{
		if(isPress)
		{
			this.skillExpTooltipMgr.OnTap();
	    	return;
		}
		this.skillExpTooltipMgr.OnRelease();
	}

	/// <summary>
	/// Raycasts from the root UI camera through the mouse position and matches any hit against this
	/// object.
	/// </summary>
	public bool IsPressedBtn()
	{
		bool isTouch = false;
		Camera cam = UIManager.Instance.RootCamera;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		for (int i = 0; i < hits.Length; ++i)
		{
			if( gameObject == hits[i].collider.gameObject )
			{
				isTouch = true;
				break;
			}
		}
		return isTouch;
	}
}

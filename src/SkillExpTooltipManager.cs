/*
 * While a skill icon is held, shows a tooltip for the first icon under the pointer and places that
 * icon's sprite beside the tooltip text. Icons set and clear isPressed, and Update polls them each
 * frame. If the pointer leaves every icon while still held, a 0.5-second grace period starts. When
 * it runs out, the tooltip hides and the press is dropped. Moving back onto an icon cancels the
 * countdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillExpTooltipManager : MonoBehaviour
{
	private const float DefaultDisableTime = 0.5f;

	private bool	isPressed			= false;
	private bool	disableCountupStart	= false;
	/// <summary>
	/// -1 until a countdown starts. It is then set to DefaultDisableTime and counts down by frame
	/// time.
	/// </summary>
	private float	disableTimer		= -1f;
	private UISprite	sprite = null;
	private Camera	cam		= null;

	private List<SkillExpTooltip> skillIcons = new List<SkillExpTooltip>();

	public UISprite IconSprite
	{
		get{return this.sprite;}
		set{this.sprite = value;}
	}

	public void Init(List<SkillExpTooltip> icons)
	{
		this.skillIcons	= icons;
	}

	public void OnTap()
	{
		this.isPressed = true;
	}

	public void OnRelease()
	{
		this.isPressed = false;
	}

	private bool IsValidIndex(int idx)
	{
		return (0 <= idx && idx < this.skillIcons.Count);
	}
	
	private void Update()
	{
		if(this.isPressed)
		{
			int spIdx = -1;
			// The first icon in list order that the ray hits wins.
			for(int i = 0; i < this.skillIcons.Count; i++)
			{
				if(this.skillIcons[i].IsPressedBtn())
				{
					spIdx = i;
					break;
				}

			}
			if(IsValidIndex(spIdx))
			{
				// The message id is offset by the icon's list index, so the icon order must match
				// the enum order starting at MITAMA_TAMAFURI_SKILL_1.
				string str = string.Format(
					"{0}　{1}\n{2}",
					SysMsgManager.GetMsg((E_SYS_MSG)((int)E_SYS_MSG.MITAMA_TAMAFURI_SKILL_1 + spIdx)),
					DataManager.GetArraySkill().GetName(this.skillIcons[spIdx].SkillID),
					this.skillIcons[spIdx].SkillExp
				);
				UITooltip.ShowText(str);
				// IconSprite must be assigned before any icon is matched.
				this.IconSprite.spriteName = this.skillIcons[spIdx].SpriteName;

				if((UITooltip.GetText() != null) && (UITooltip.GetTrans() != null))
				{
					this.IconSprite.alpha = UITooltip.GetText().alpha;
					this.IconSprite.transform.localScale = UITooltip.GetText().transform.localScale;
					if(this.cam == null)
					{
						this.cam = UIManager.Instance.UIFgEffectCamera.GetComponent<Camera>();
					}
					Vector3 pos = this.cam.WorldToScreenPoint(UITooltip.GetText().transform.position);
					// Moves the icon left by however far the text is wider than 118.8 image units,
					// scaled to screen pixels. For example, width 218.8 with scale 1 and ratio 1
					// gives 100 pixels.
					float xOffset = ((float)UITooltip.GetText().width - 118.8f) * UITooltip.GetTrans().localScale.x * UIManager.Instance.ImageToScreenRatio;
					pos.x -= xOffset;

					// Raises the icon by half the text height left over after the icon height and
					// 5 units. For example, text 40 and icon 30 gives (40 - 30 - 5) / 2 = 2.5,
					// times the ratio.
					float yOffset = ((float)UITooltip.GetText().height - (float)this.IconSprite.height - 5f) / 2f * UIManager.Instance.ImageToScreenRatio;
					pos.y += yOffset;

					this.IconSprite.transform.position = this.cam.ScreenToWorldPoint(pos);
				}

				this.disableCountupStart = false;
				return;
			}

			// The first frame off every icon only starts the countdown, without subtracting any
			// time.
			if(!this.disableCountupStart)
			{
				this.disableCountupStart	= true;
				this.disableTimer			= DefaultDisableTime;
				return;
			}
			// With 0.5 seconds at 60 frames per second, the timer goes negative after about 31
			// frames.
			if(this.disableTimer < 0f)
			{
				this.disableCountupStart = false;
				this.isPressed = false;
				UITooltip.ShowText(null);
				this.IconSprite.alpha = 0;
				return;
			}

			this.disableTimer -= Time.deltaTime;
			return;
		}

		// With no press, the tooltip and icon are cleared every frame.
		UITooltip.ShowText(null);
		if(this.IconSprite != null)
		{
			this.IconSprite.alpha = 0;
		}
	}
}

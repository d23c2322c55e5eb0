/*
 * Shows a mitama's attribute sprites with NGUI and flips through 8 numbered frames every 0.1 s
 * while an animation flag is set. Init must run first. SetAttribute picks the sprite names.
 * SetActivePlayer and SetAttributeActive turn the frame animation on the main sprite and on the
 * attribute effect sprite on or off.
 */
using UnityEngine;

public class MitamaEffect : MonoBehaviour {
	//------------------------------------------------
	private const int effectSpriteNum = 8;
	//------------------------------------------------

	private UISprite	effectSprite;
	private int			spriteIndex = 0;
	private float		animeTimer = 0.0f;
	private float		spriteChangeTime = 0.1f;
	
	private Attribute	attribute = Attribute.INVALID_ATTRIBUTE;

	private UISprite	attrSprite;
	private bool	isAttrAnime = false;
	
	private UISprite	attrEffSprite;		// 属性エフェクトのスプライト(通常時非表示)
	private bool		isAttrEffectAnime = false;

	/// <summary>
	/// This overload does not check attrSprite or attrEffSprite for null, so both must have been
	/// given to Init.
	/// </summary>
	public void SetPriority(int prio1, int prio2)
	{
		attrSprite.depth = prio1;
		attrEffSprite.depth = prio1;
		effectSprite.depth = prio2;
	}


	public void Init(UISprite attrSpr = null, UISprite attrEffSpr = null)
	{
		effectSprite = GetComponent<UISprite>();
		spriteIndex = 0;
		attrSprite = attrSpr;
		attrEffSprite = attrEffSpr;
	}

	public void SetPriority(int prio)
	{
		// The attribute mark is drawn one depth above the effect sprite.
		effectSprite.depth = prio+2;
		if (attrSprite != null) {
			attrSprite.depth = prio+3;
		}
	}

	public void SetAttribute(Attribute attr)
	{
		attribute = attr;
		if (effectSprite != null) {
			effectSprite.spriteName = string.Format("mtm_eff_ss_{0}", (int)attribute);
		}
		if (attrSprite != null) {
			// Example: attribute 3 gives "com_mrk_circle_03".
			attrSprite.spriteName = string.Format ("com_mrk_circle_{0:00}", (int)attribute);
		}
		if (attrEffSprite != null) {
			attrEffSprite.spriteName = string.Format("mtm_eff_ss_{0}", (int)attribute);
			// The attribute effect sprite starts hidden, and SetAttributeActive makes it visible.
			attrEffSprite.alpha = 0.0f;
		}
	}

	//色のアニメーションするかしないか
	public void SetActivePlayer(bool isActive)
	{
		if (attrSprite != null)
		{
			attrSprite.gameObject.SetActive(isActive);
		}
		if (effectSprite != null) {
			if (isActive) {
				// The animation resumes from the current spriteIndex. For example, attribute 2 at
				// index 5 gives "mtm_eff_s_2_05".
				string sprite = string.Format ("mtm_eff_s_{0}_{1:00}",
					(int)attribute, spriteIndex);
				effectSprite.spriteName = sprite;
				animeTimer = 0.0f;
				isAttrAnime = true;
			}
			else {
				effectSprite.spriteName = string.Format("mtm_eff_ss_{0}", (int)attribute);
				isAttrAnime = false;
			}
		}
	}

	//色をつける、つけない。　自分の場所がなくて配置なしにする色をつけない
	public void SetEnable(bool isEnable)
	{
		// The object is always made active. Disabling only sets alpha to 0, so the sprite keeps
		// its place.
		effectSprite.gameObject.SetActive (true);	// 表示けすの表示
		float alpha = (isEnable) ? 1.0f : 0.0f;
		effectSprite.alpha = alpha;
		if (attrSprite != null) {
			attrSprite.alpha = alpha;
		}
	}

	//何か特定の状態で読んで、アニメーションをONにする場所
	public void SetAttributeActive(bool isEnable)
	{
		if (attrEffSprite != null) {
			attrEffSprite.gameObject.SetActive(isEnable);
			attrEffSprite.alpha = 1.0f;
			isAttrEffectAnime = isEnable;
			// animeTimer is shared with the main sprite animation, so this call also restarts that
			// animation's frame timing.
			animeTimer = 0.0f;
		}
	}


	public void Update()
	{
		// 再生速度調節

		if (isAttrAnime || isAttrEffectAnime) {

			animeTimer += Time.deltaTime;
			
			if (animeTimer >= spriteChangeTime) {
				
				animeTimer = 0.0f;

				// スプライトのインデックスを変更
				spriteIndex = MathUtil.iLoopAdd (spriteIndex, 1, effectSpriteNum);

				string sprite = string.Format ("mtm_eff_s_{0}_{1:00}",
				                                (int)attribute, spriteIndex);
				
				// スプライト名を変更
				if (effectSprite != null && isAttrAnime) {
					effectSprite.spriteName = sprite;
				}
				if (attrEffSprite != null && isAttrEffectAnime) {
					attrEffSprite.spriteName = sprite;
				}
			}
			
		}
	}
}
